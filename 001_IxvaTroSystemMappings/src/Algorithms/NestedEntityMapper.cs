using System;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;

namespace IxvaTro.SystemMappings.Algorithms
{
	/// <summary>
	/// Maps by name like SimpleNameFieldMapper, after the complex type of the mapping has been
	/// populated with the fields of its nested types by the given function.
	/// </summary>
	public class NestedEntityMapper : SimpleNameFieldMapper
	{
		private readonly Func<IComplexTypeField, IComplexTypeField> populate;

		public NestedEntityMapper(Func<IComplexTypeField, IComplexTypeField> aPopulateFunction)
		{
			populate = aPopulateFunction;
		}

		/// <summary>
		/// The populated type replaces the type side of the mapping (its destination for a query
		/// to type mapping, its source for a type to query mapping), and the field mappings it
		/// already holds are looked up again in it, before the fields are paired.
		/// </summary>
		public override void AutoMap(IEntityMapping entityMapping)
		{
			IQueryToComplexType queryToType = entityMapping as IQueryToComplexType;
			if (queryToType != null)
				queryToType.DestinationComplexType = populate(queryToType.DestinationComplexType);

			IComplexTypeToQuery typeToQuery = entityMapping as IComplexTypeToQuery;
			if (typeToQuery != null)
				typeToQuery.SourceComplexType = populate(typeToQuery.SourceComplexType);

			entityMapping.RemapFields();

			base.AutoMap(entityMapping);
		}
	}
}

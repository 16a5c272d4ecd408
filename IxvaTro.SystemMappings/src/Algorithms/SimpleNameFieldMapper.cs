/*
 * Automatically pairs the fields of a mapping's source entity with destination fields by name and
 * registers a field mapping for each usable pair. AutoMap walks every mappable source field,
 * ScanFields searches the destination for a name match, and MapField checks type compatibility,
 * builds the concrete mapping through CreateFieldMapping and hands it to the entity mapping for
 * validation and storage. A source field is left unmapped, with no error, when it has no match,
 * its type is incompatible, its kind pairing is unsupported or validation rejects the mapping.
 */
using System;
using Common.Utilities;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Exceptions;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;

namespace IxvaTro.SystemMappings.Algorithms
{
	public class SimpleNameFieldMapper : IAutoFieldMapper
	{
		#region IAutoFieldMapper Members

		public virtual void AutoMap(IEntityMapping entityMapping)
		{
			foreach (IMappableField sourceField in entityMapping.Source.GetAllMappableFields())
			{
				IMappableField sourceMappableField = (IMappableField)sourceField;

				IMappableField destinationField = this.ScanFields(entityMapping.Destination, sourceMappableField);

				this.MapField(entityMapping, sourceMappableField, destinationField);
			}
		}
		
		#endregion

		#region Scan Destination Fields
		/// <summary>
		/// Searches depth-first: a nested entity is searched fully before any later sibling field,
		/// and the first match wins, so duplicate names resolve to the earliest one in GetAllFields
		/// order; null means nothing matched.
		/// </summary>
		protected IMappableField ScanFields(IMappableEntity destinationEntity, IMappableField sourceMappableField)
		{
			foreach (IField field in destinationEntity.GetAllFields())
			{
				if (field is IMappableField)
				{
					if (this.DoCompare(sourceMappableField, field))
						return field as IMappableField;
				}
				else if (field is IMappableEntity)
				{
					IMappableField destMappableField = this.ScanFields((IMappableEntity)field, sourceMappableField);
					if (destMappableField != null)
						return destMappableField;
				}
			}

			return null;
		}

		/// <summary>
		/// Only the source name goes through ReplaceChars, and both names are lower-cased, so the
		/// destination name must equal the adjusted source name ignoring case.
		/// </summary>
		protected virtual bool DoCompare(IField source, IField destination)
		{
			string sourceFieldName = StringUtil.ReplaceChars(source.FieldName);
			return destination.FieldName.ToLower().Equals(sourceFieldName.ToLower());
		}
		#endregion

		#region Map Fields
		protected void MapField(IEntityMapping entityMapping, IMappableField sourceMappableField, IMappableField destinationField)
		{
			if (destinationField != null && TypeConverterUtils.CheckTypeCompatible(((ISimpleTypeField)sourceMappableField).FieldType, ((ISimpleTypeField)destinationField).FieldType))
			{
				IFieldMapping fieldMapping = this.CreateFieldMapping(sourceMappableField, destinationField);

				try
				{
					if (fieldMapping != null)
					{
						// Validation runs before the add, and an InvalidMappingException from
						// either call is swallowed, so that pair is skipped and AutoMap moves on
						// to the next source field.
						entityMapping.ValidateFieldMapping(fieldMapping);
						entityMapping.AddFieldMapping(fieldMapping);
					}
				}
				catch (InvalidMappingException)
				{
				}
			}
		}

		protected IFieldMapping CreateFieldMapping(IMappableField source, IMappableField destination)
		{
			// A mapping is built for only three kind pairings: query column to simple property,
			// query column to simple member field, and simple property to query parameter; every
			// other pairing returns null.
			switch (source.MappableFieldType)
			{
				case MappableFieldType.QueryColumn:
					if (destination.MappableFieldType == MappableFieldType.SimpleTypeProperty)
					{
						return new ColumnToSimpleProperty(source as IColumnField, destination as ISimplePropertyField);
					}
					if (destination.MappableFieldType == MappableFieldType.SimpleTypeMemberfield)
					{
						return new ColumnToSimpleMember(source as IColumnField, destination as ISimpleMemberField);
					}
					break;
				case MappableFieldType.QueryParameter:
					break;
				case MappableFieldType.SimpleTypeProperty:
					if (destination.MappableFieldType == MappableFieldType.QueryParameter)
					{
						return new SimplePropertyToDatabaseParameter(source as ISimplePropertyField, destination as IDatabaseParameterField);
					}
					break;
				case MappableFieldType.SimpleTypeMemberfield:
					break;
			}

			return null;
		}
		#endregion
	}
}

using System;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Mapping.Interfaces
{
	/// <summary>
	/// Represents a mapping between a column field and a simple property field
	/// </summary>
	public interface IColumnToSimpleProperty : IFieldMapping, IEquatable<IFieldMapping>, ICloneable, IEquatable<IColumnToSimpleProperty>
	{
		/// <summary>
		/// Maps one query column to a simple property field.
		/// </summary>
		IColumnField SourceColumnField { get; set; }
		ISimplePropertyField DestinationPropertyField { get; set; }
	} // IColumnToSimpleProperty
}

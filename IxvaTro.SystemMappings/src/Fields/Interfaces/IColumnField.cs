using System;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a column of a query's result set
	/// </summary>
    public interface IColumnField : ISimpleTypeField, IMappableField, IField, IEquatable<IField>, IEquatable<IMappableField>, ICloneable, IEquatable<IColumnField>
	{
	} // IColumnField
}

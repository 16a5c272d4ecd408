using System;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a type field consisting as a single type - a property is called simple
	/// </summary>
    public interface ISimplePropertyField : IPropertyField, ISimpleTypeField, IMappableField, IField, IEquatable<IField>, IEquatable<IMappableField>, ICloneable, IEquatable<IPropertyField>
	{
        /// <summary>
        /// An alternate name for the property, separate from PropertyName.
        /// </summary>
        string AliasName { get; set; }
	} // ISimplePropertyField
}

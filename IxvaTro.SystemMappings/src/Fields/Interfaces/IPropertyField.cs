using System;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a .Net property field
	/// </summary>
    public interface IPropertyField : IField, ICloneable, IEquatable<IField>
	{
        /// <summary>
        /// The name of the .NET property this field stands for.
        /// </summary>
        string PropertyName { get; set;}
	} // IPropertyField
}

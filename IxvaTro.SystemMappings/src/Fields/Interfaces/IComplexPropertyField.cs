using System;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a .Net property whose type is itself a complex type
	/// </summary>
    public interface IComplexPropertyField : IComplexTypeField, IPropertyField, IField, IEquatable<IField>, ICloneable, IEquatable<IComplexPropertyField>
	{
	} // IComplexPropertyField
}

using System;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a .Net member field whose type is itself a complex type
	/// </summary>
    public interface IComplexMemberField : IComplexTypeField, IMemberField, IField, IEquatable<IField>, ICloneable, IEquatable<IComplexMemberField>
	{
	} // IComplexMemberField
}

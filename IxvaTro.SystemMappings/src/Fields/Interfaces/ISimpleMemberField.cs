using System;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a type field consisting as a single type - a member is called simple
	/// </summary>
    public interface ISimpleMemberField : IMemberField, ISimpleTypeField, IMappableField, IField, IEquatable<IField>, IEquatable<IMappableField>, ICloneable, IEquatable<ISimpleMemberField>
	{
	} // ISimpleMemberField
}

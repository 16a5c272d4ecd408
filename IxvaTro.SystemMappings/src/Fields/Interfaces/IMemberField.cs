using System;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a .Net member field
	/// </summary>
    public interface IMemberField : IField, ICloneable, IEquatable<IField>
	{
        /// <summary>
        /// The name of the .NET member this field stands for.
        /// </summary>
        string MemberName { get; set; }
	} // IMemberField
}

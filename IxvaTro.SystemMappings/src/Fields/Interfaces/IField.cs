using System;
using Common.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a general interface that all fields should support
	/// </summary>
    public interface IField : ICloneable, IEquatable<IField>
	{
        /// <summary>
        /// The ID is separate from the name, so a renamed field can still be found by
        /// FindFieldByID.
        /// </summary>
        IFieldID IdField { get; set;}
        string FieldName { get; set;}
        /// <summary>
        /// The dotted path locates this field inside nested types.
        /// </summary>
        IPathedField<IPathSegment, DotPathDelimeter> Path { get; set;}
	} // IField
}

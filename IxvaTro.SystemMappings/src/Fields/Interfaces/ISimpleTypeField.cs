using System;
using Common.Types;
using Common.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a single primitive type field or a field that can not be decomposed any more
	/// </summary>
    public interface ISimpleTypeField : IMappableField, IField, IEquatable<IField>, ICloneable, IEquatable<IMappableField>
	{
        /// <summary>
        /// The primitive type, which cannot be broken down further.
        /// </summary>
        BasicType FieldType { get; set;}
	} // ISimpleTypeField
}

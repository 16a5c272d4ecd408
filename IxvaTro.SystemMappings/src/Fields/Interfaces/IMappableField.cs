using System;
using Common.Types;
using Common.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Fields.Interfaces
{
	/// <summary>
	/// Represents a basic interface that supports all mappable fields or close related
	/// </summary>
    public interface IMappableField :  IField, IEquatable<IField>, ICloneable, IEquatable<IMappableField>
	{
        string GetEnumTypeString();
        /// <summary>
        /// Nullability and Value hold what the field carries at run time.
        /// </summary>
        MappableFieldType MappableFieldType { get; set;}
        bool IsNullable { get; set; }
        string RelativePathName { get; set;}
        /// <summary>
        /// Read-only here, so implementations derive it.
        /// </summary>
        string MappingName { get; }
        Object Value { get; set;}
	} // IMappableField
}

using System;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common.Types;

namespace IxvaTro.SystemMappings.Mapping.Interfaces
{
    /// <summary>
    /// What is bound to a MappingField between a dataset and managed type field.  This structure is used with all mapping
    /// types.
    /// </summary>
    public interface IFieldMapping : ICloneable, IEquatable<IFieldMapping>
    {
        /// <summary>
        /// Key that references a field name.
        /// </summary>
        string SourceFieldKey { get; }

        /// <summary>
        /// Key that references a field name.
        /// </summary>
        string DestinationFieldKey { get; }

        /// <summary>
        /// Mapping destination and client field mappings reference Fields
        /// </summary>
        FieldMappingType FieldMappingType { get;  }

        /// <summary>
        /// Source Mapping used to read both Client and Database Fields in derived Interfaces.
        /// </summary>
        ISimpleTypeField Source { get; }

        /// <summary>
        /// Destination Mapping used to read both Client and Database Fields in derived Interfaces.
        /// </summary>
        ISimpleTypeField Destination { get; }
        
    }
}

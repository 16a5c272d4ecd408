using IxvaTro.SystemMappings.Mapping.Interfaces;

namespace IxvaTro.SystemMappings.Algorithms
{
    /// <summary>
    /// An automapping implementation should implement this interface.  It automatically generates
    /// field mappings from field names.
    /// </summary>
    public interface IAutoFieldMapper
    {
        /// <summary>
        /// Does the magic of automapping
        /// </summary>
        void AutoMap(IEntityMapping entityMapping);
    }
}

/*
 * Declares a mapping from a query entity to a complex type field. It extends the general entity
 * mapping contract with typed operations for two kinds of field mapping: column to simple property
 * and column to simple member. Each kind has its own add, remove, get-all and clear methods, plus
 * its own cleared event.
 */
using System;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Mapping.Interfaces
{
    /// <summary>
    /// Used to map a data access container to a managed Complex type.
    /// </summary>
    public interface IQueryToComplexType : IEntityMapping, IEquatable<IQueryToComplexType>
    {
        /// <summary>
        /// Database source of the mapping.
        /// </summary>
        IQueryEntity SourceQuery { get; set; }
        /// <summary>
        /// Destination .NET Class.
        /// </summary>
        IComplexTypeField DestinationComplexType { get; set; }
        
        void AddColumnToSimplePropertyFieldMapping(IColumnToSimpleProperty aColumnToSimplePropertyFieldMapping);

        void AddColumnToSimpleMemberFieldMapping(IColumnToSimpleMember aColumnToSimpleMemberFieldMapping);

        /// <summary>
        /// The get-all methods return arrays typed to one mapping kind, unlike the inherited
        /// GetAllFieldMappings, which returns IFieldMapping.
        /// </summary>
        IColumnToSimpleMember[] GetAllColumnToSimpleMemberFieldMappings();

        void ClearAllColumnToSimpleMemberFieldMappings();

        IColumnToSimpleProperty[] GetAllColumnToSimplePropertyFieldMappings();

        void ClearAllColumnToSimplePropertyFieldMappings();

        void RemoveColumnToSimplePropertyFieldMapping(IColumnToSimpleProperty aColumnToSimplePropertyFieldMapping);

        void RemoveColumnToSimpleMemberFieldMapping(IColumnToSimpleMember aColumnToSimpleMemberFieldMapping);

        event EventHandler ColumnToSimplePropertyFieldMappingsCleared;

        event EventHandler ColumnToSimpleMemberFieldMappingsCleared;
    }
}

using System;
using IxvaTro.SystemMappings.Events;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Collections.Interfaces;
using Common.Exceptions;
using Common.Types;
using EventFramework.IxvaTro.InProcessEvents;

namespace IxvaTro.SystemMappings.Mapping.Interfaces
{
    /// <summary>
    /// Used as a mapping declaration between a defined type, like a .NET CLS class, and a 
    /// source field.
    /// </summary>
    public interface IEntityMapping : IField, IEquatable<IEntityMapping>
    {
        /// <summary>
        /// Returns a Get or Set enum string for each type of EntityMapping
        /// </summary>
        string GetEnumTypeString();

        /// <summary>
        /// Gets the type of this mapping without using Reflection.
        /// </summary>
        EntityMappingType EntityMappingType { get; }

        /// <summary>
        /// Retrieves the List of Mapping Types supported by EntityMappingType
        /// </summary>
        FieldMappingType[] SupportedFieldMappingTypes { get; }

        #region FieldMapping Management
        /// <summary>
        /// Adds an aFieldMapping to the list of representative fields.  
        /// </summary>
        /// <param name="aFieldMapping">The FieldMapping to add.</param>
        void AddFieldMapping(IFieldMapping aFieldMapping);

        /// <summary>
        /// Removes a representative field from the mapping.
        /// </summary>
        /// <param name="aFieldMapping">The representative field to remove.</param>
        void RemoveFieldMapping(IFieldMapping aFieldMapping);

        /// <summary>
        /// Clears all Representative Field mappings.
        /// </summary>
        void ClearAllFieldMappings();

        /// <summary>
        /// Retrieves all field mappings.
        /// </summary>
        /// <returns>Collection of IFieldMapping</returns>
        IFieldMapping[] GetAllFieldMappings();

        #endregion

        
        #region Properties
        /// <summary>
        /// Source entity if EntityMappingType = DbToCMapping.
        /// </summary>
        IMappableEntity Source { get; }

        /// <summary>
        /// Destination entity if EntityMappingType = CToDbMapping.
        /// </summary>
        IMappableEntity Destination { get; }


        #endregion

        #region Events
        /// <summary>
        /// Event for when a field mapping is added.
        /// </summary>
        event EventHandler<FieldMappingCollectionEventArgs<IFieldMapping>> FieldMappingAdded;

        /// <summary>
        /// Event for when a field mapping is removed.
        /// </summary>
        event EventHandler<FieldMappingCollectionEventArgs<IFieldMapping>> FieldMappingRemoved;

        /// <summary>
        /// Event for when field mappings are cleared.
        /// </summary>
        event EventHandler FieldMappingsCleared;
        #endregion

        /// <summary>
        /// Retrieves the MethodSetting that this mapping is attached to.
        /// </summary>
        IMethodSettings GetMethodSettings();

        /// <summary>
        /// Validates the given FieldMapping for casting to the generic constraint.
        /// </summary>
        /// <param name="fieldMapping">An existing FieldMapping.</param>
        /// <exception cref="MappingException">The field mapping must be of type {EntityMappingType.ToString()}.</exception>
        void ValidateFieldMapping(IFieldMapping fieldMapping);

        /// <summary>
        /// Rebuilds this mapping's field mappings. No ordering against AddFieldMapping or
        /// ClearAllFieldMappings is set by this interface, so callers should not rely on added
        /// entries surviving a remap.
        /// </summary>
        void RemapFields();
    }
}

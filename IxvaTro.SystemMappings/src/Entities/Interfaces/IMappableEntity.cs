/*
 * Declares the common surface of an entity whose fields can be mapped: its kind, the field types
 * it accepts, field lookups, and events for mappable fields being added and removed.
 */
using System;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Events;
using Common.Interfaces;

namespace IxvaTro.SystemMappings.Entities.Interfaces
{
	/// <summary>
	/// Entity that shares common behavior and properties of mappable entities
	/// </summary>
    public interface IMappableEntity : ICloneable, IEquatable<IMappableEntity>
	{
        string GetEnumTypeString();
        MappableEntityType EntityType { get;}
        MappableFieldType[] SupportedMappableFieldTypes { get;}
        IMappableField[] GetAllMappableFields();
        IMappableField FindMappableField(string aFieldName);
        /// <summary>
        /// Matches against IMappableField.MappingName, a get-only value separate from the FieldName
        /// that FindMappableField searches by.
        /// </summary>
        IMappableField FindMappableFieldByMappingName(string aMappingName);
        IField FindFieldbyId(IFieldID aFieldId);
        IField[] GetAllFields();
        event EventHandler<MappableEntityEventArgs> MappableFieldAdded;
        event EventHandler<MappableEntityEventArgs> MappableFieldRemoved;
	} // IMappableEntity
}

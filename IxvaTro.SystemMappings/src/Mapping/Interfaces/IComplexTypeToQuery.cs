/*
 * Declares a mapping from a complex type to a query that also acts as a field. It holds two lists
 * of field mappings into the query's database parameters, one from simple properties and one from
 * simple members. Each list has add, remove, get-all and clear members, and the only events this
 * interface declares are for clearing.
 */
using System;
using IxvaTro.SystemMappings.Algorithms;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;

namespace IxvaTro.SystemMappings.Mapping.Interfaces
{
	/// <summary>
	/// Represents a mapping between a ComplexTypeField and a QueryEntity
	/// </summary>
	public interface IComplexTypeToQuery : IEntityMapping, IField, IEquatable<IField>, IEquatable<IEntityMapping>, ICloneable, IEquatable<IComplexTypeToQuery>
	{
        /// <summary>
        /// As an IField, its FieldName is what DatabaseProjectSettings.RemoveMapping compares
        /// against the mapping name.
        /// </summary>
        IQueryEntity DestinationQuery { get; set; }
        IComplexTypeField SourceComplexType { get; set; }
        void AddSimplePropertyToDatabaseParameterFieldMapping(ISimplePropertyToDatabaseParameter aSimplePropertyToDatabaseParameter);
        void AddSimpleMemberToDatabaseParameterFieldMapping(ISimpleMemberToDatabaseParameter aSimpleMemberToDatabaseParameter);
        ISimpleMemberToDatabaseParameter[] GetAllSimpleMemberToDatabaseParameterFieldMappings();
        void ClearAllSimpleMemberToDatabaseParameterFieldMappings();
        ISimplePropertyToDatabaseParameter[] GetAllSimplePropertyToDatabaseParameterFieldMapping();
        void ClearAllSimplePropertyToDatabaseParameterFieldMappings();
        void RemoveSimplePropertyToDatabaseParameterFieldMapping(ISimplePropertyToDatabaseParameter aSimplePropertyToDatabaseParameter);
        void RemoveSimpleMemberToDatabaseParameterFieldMapping(ISimpleMemberToDatabaseParameter aSimpleMemberToDatabaseParameter);

        /// <summary>
        /// Plain EventHandler, so subscribers get no count or list of the cleared mappings.
        /// </summary>
        event EventHandler SimplePropertyToDatabaseParameterFieldMappingsCleared;
        event EventHandler SimpleMemberToDatabaseParameterFieldMappingsCleared;
	} // IComplexTypeToQuery
}

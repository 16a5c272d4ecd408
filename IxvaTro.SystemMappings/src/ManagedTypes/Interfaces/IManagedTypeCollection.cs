/*
 * Declares a positional collection of managed types built from an entity mapping collection. It
 * also exposes the project settings and the output and compilation paths used when writing,
 * building and compiling code for those types. Most operations receive the mapping collection as
 * an argument, and a mapping ID selects a single mapping for the per-mapping methods.
 */
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common.Types;
using EventFramework.EventsUtil;
namespace IxvaTro.SystemMappings.ManagedTypes.Interfaces
{
	/// <summary>
	/// Collection of IManagedType implementations
	/// </summary>
	public interface IManagedTypeCollection<T> where T : IEntityMapping
    {
        /// <summary>
        /// Elements are IManagedType, not T; T only types the mapping collections the methods
        /// accept.
        /// </summary>
        IManagedType this[int index] { get;set;}
        int Count { get;}
        IProjectSettings ProjectSettings { get; set;}
        string OutputPath { get; set; }
        string CompilationPath { get; set; }

        void InitializeFromMappings(IEntityMappingCollection<T> aMappingCollection);
        void AddManagedType(IManagedType aManagedType);
        bool RemoveManagedType(IManagedType aManagedType);
        void WriteSourceFilesFromSource();
        void WriteSourceFilesFromDestination();
        IComplexTypeField CreateComplexTypeForMapping(IEntityMappingCollection<T> aMappingCollection, string aMappingID);
        IComplexTypeField[] BuildAllComplexTypes(IEntityMappingCollection<T> aMappingCollection);

        /// <summary>
        /// Unlike the other builders, this takes a query entity, language, class name and mapping
        /// type directly rather than a mapping collection.
        /// </summary>
        IComplexTypeField BuildComplexType(IQueryEntity aQueryEntity, LanguageType aLanguageType, string aClassName, EntityMappingType anEntityMappingType);
        void CreateCodeFilesForAllManagedTypes(IEntityMappingCollection<T> aMappingCollection);
        bool CompileAllManagedTypes(IEntityMappingCollection<T> aMappingCollection);
        // compile source code for specific mapping id
        void CompileCodeForMapping(IEntityMappingCollection<T> aMappingCollection, string aMappingID);
        void ModifyManagedTypeRuntimes(IEntityMappingCollection<T> aMappingCollection);

        EventManager EventManagerLog { get;}
	} // IManagedTypeCollection
}

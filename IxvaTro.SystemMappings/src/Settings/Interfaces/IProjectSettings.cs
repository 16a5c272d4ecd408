using System;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using System.IO;
using Common.Exceptions;
using Common.Interfaces;
using IxvaTro.SystemMappings.Collections.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// A settings container describing a project.
    /// </summary>
    public interface IProjectSettings : ISettings, IEquatable<IProjectSettings>
    {
        /// <summary>
        /// Every class generated under this VS project is intended to contain this namespace path.
        /// </summary>
        string NameSpace { get; set; }

        /// <summary>
        /// Determines whether or not to leverage System.Generic classes for creation.
        /// </summary>
        bool UseGenerics { get; set; }

        /// <summary>
        /// Location to locally inspect for .Types to be used for operations and composition.
        /// </summary>
        IDllSettings LibrarySettings { get; set; }

        /// <summary>
        /// Read-only collection. Use RemoveClassSettings or the collection's own methods to change
        /// it, not replacement.
        /// </summary>
        ISettingsCollection<IClassSettings> ClassSettingsCollection { get; }
            
        string Path { get; set; }

        ProjectType ProjectSettingsType { get; set; }

        LanguageType Language { get; set; }

        /// <summary>
        /// Read-only. OutputPath and BinPath are supplied by the implementation rather than set,
        /// and BinPath is the base passed to IDllSettings.GetAbsoluteReferences.
        /// </summary>
        string OutputPath { get; }

        string BinPath { get; }

        IManagedTypeSettings ManagedTypeManagement { get; set; }

        /// <summary>
        /// Set when settings change and the project needs saving. It is independent of
        /// IsProjectBuildDirty, which marks a rebuild as required.
        /// </summary>
        bool IsProjectModified { get; set; }

        bool IsProjectBuildDirty { get; set; }

        #region Mapping Operations        
        /// <summary>
        /// Collects the mappings of every type held by the project into one flat array.
        /// </summary>
        IEntityMapping[] GetAllMappings();

        /// <summary>
        /// Returns only the mappings whose methods belong to the given class settings.
        /// </summary>
        IEntityMappingCollection<IEntityMapping> GetMappings(IClassSettings c);

        /// <summary>
        /// Matches a class by the path of its code file, as held in
        /// ICodeFileSettings.CodeFileDiskAttribute.
        /// </summary>
        IClassSettings FindClassSettingByClassFile(string filePath);

        /// <summary>
        /// Finds a Class Setting by the exact name.
        /// </summary>
        /// <param name="name">Name of the IClassSettings.</param>
        /// <returns>IClassSettings containing a match, NULL if not found.</returns>
        IClassSettings FindClassSettingByName(string name);

        /// <summary>
        /// Finds a class by FieldID. Other lookups use a Guid, as in RemoveClassSettings, or a
        /// string, as in FindMappingById.
        /// </summary>
        IClassSettings FindClassSettingById(FieldID id);

        /// <summary>
        /// Searches across all mappings in the project by name.
        /// </summary>
        IEntityMapping FindMappingByName(string mappingName);
        
        /// <summary>
        /// Takes the id as a string, unlike the Guid used by ISettings.ID.
        /// </summary>
        IEntityMapping FindMappingById(string Id);
        
        /// <summary>
        /// Finds the method whose MappingReference has the given mapping id.
        /// </summary>
        IMethodSettings FindMethodForMapping(string aMappingId);

        /// <summary>
        /// Find a method by matching the name.
        /// </summary>
        /// <param name="aMethodName">Name of the method.</param>
        /// <returns>IMethodSettings with matching name.</returns>
        IMethodSettings FindMethodByName(string aMethodName);

        /// <summary>
        /// Find a class settings using a method name.
        /// </summary>
        /// <param name="methodName">method name</param>
        /// <returns>IClassSettings or null.</returns>
        IClassSettings FindClassSettingByMethodName(string methodName);
        #endregion Mapping Operations

        #region Remove Settings.
        /// <summary>
        /// Removes class settings by ID.
        /// </summary>
        /// <param name="classId">Class ID to find.</param>
        /// <returns>True if removed.</returns>
        bool RemoveClassSettings(System.Guid classId);

        /// <summary>
        /// Remove Class Settings.
        /// </summary>
        /// <param name="settings">Settings to remove.</param>
        /// <returns>True if removed, false otherwise.</returns>
        bool RemoveClassSettings(IClassSettings settings);

        #endregion Remove Settings.

        /// <summary>
        /// Used to flag when the project needs to be updated to conform to new setting changes.
        /// </summary>
        bool UpdateRequired { get; set; }

    }
}

using System;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using Common.Types;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Used to store the meta information for a given .Class.  This is the managed class that is 
    /// to be used for accessing said data.
    /// </summary>
    public interface IClassSettings : ISettings, IEquatable<IClassSettings>
    {
        #region Class Information
        /// <summary>
        /// IMethodSettings for all managed classes.
        /// </summary>
        ISettingsCollection<IMethodSettings> Methods { get; }

        /// <summary>
        /// Retrieves all of the Methods based on the EntityMappingType.
        /// </summary>
        /// <param name="aMappingType">EntityMappingType.</param>
        /// <returns>ISettingsCollection with ONLY the types specified.</returns>
        ISettingsCollection<IMethodSettings> GetMethodsByMappingType(EntityMappingType aMappingType);

        /// <summary>
        /// The code file that holds the generated class source.
        /// </summary>
        ICodeFileSettings ClassCodeFileSettings { get; set; }

        string Namespace { get; set; }

        /// <summary>
        /// Read-only. It is derived from Namespace and Name, so changing either one changes
        /// FullName.
        /// </summary>
        string FullName { get; }
        #endregion Class Information
    }
}

using Common.Exceptions;
using System;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Used to abstractly define a .NET managed type and all of it's characteristics that developers can self inspect
    /// and read to define meta information for easy and consistent management.
    /// </summary>
    public interface IManagedTypeSettings : ISettings, IEquatable<IManagedTypeSettings>
    {
        /// <summary>
        /// Path to the dll in the file system.
        /// </summary>
        IDllSettings TypesLibrary { get; set; }

        /// <summary>
        /// Namespace of this type node.
        /// </summary>
        string Namespace { get; set; }
    }
}

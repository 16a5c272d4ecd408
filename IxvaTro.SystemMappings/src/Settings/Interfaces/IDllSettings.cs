using System;
using System.Collections.Generic;
using Common.Types;

namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    /// <summary>
    /// Settings for a dll, its references and its debug symbols.
    /// </summary>
    public interface IDllSettings : ISettings, IEquatable<IDllSettings>
    {
        /// <summary>
        /// References are stored as given and turned into absolute paths against binPath when this
        /// is called. Pass the project's BinPath.
        /// </summary>
        IList<string> GetAbsoluteReferences(string binPath);

        List<string> References { get; set; }

        /// <summary>
        /// Controls whether debug symbols are produced along with the dll.
        /// </summary>
        bool DebugSymbols { get; set; }

        VsOutputVersion VsOutputVersion { get; set; }
    }
}

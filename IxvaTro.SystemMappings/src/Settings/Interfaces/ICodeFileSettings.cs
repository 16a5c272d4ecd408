namespace IxvaTro.SystemMappings.Settings.Interfaces
{
    using System;
    using System.IO;

    /// <summary>
    /// Settings for a file that represents a coding section of a FileClass.
    /// </summary>
    public interface ICodeFileSettings : ISettings, IEquatable<ICodeFileSettings>
    {
        /// <summary>
        /// The string contents of the file.
        /// </summary>
        string FileContent { get; set; }

        /// <summary>
        /// Which file (same as name)
        /// </summary>
        string FileSubscript { get; }

        /// <summary>
        /// The path to this file from the folder location for it's FileClass object.
        /// </summary>
        FileInfo CodeFileDiskAttribute { get; set; }

        /// <summary>
        /// Indicates whether this file should be modified in any way.
        /// </summary>
        bool ReadOnly { get; set; }
        #region Operations

        /// <summary>
        /// Reads the contents of the file on disk and populates the FileContent string representing the contents of this file.
        /// </summary>
        void ReadFile();
        /// <summary>
        /// Writes the FileContent to the file located at CodeFileDiskAttribute.
        /// </summary>
        void WriteFile();

        #endregion
    }
}

using System;
using System.IO;

namespace Common.Utilities
{
    public class FileUtils
    {
        #region Methods
        /// <summary>
        /// Gives the path of a file relative to a folder, or the full path when the file lies on
        /// another root.
        /// </summary>
        public static string GetRelativePath(string filePath, string baseDirectory)
        {
            string fullPath = Path.GetFullPath(filePath);
            string basePath = Path.GetFullPath(baseDirectory).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            Uri fileUri = new Uri(fullPath);
            Uri baseUri = new Uri(basePath);
            if (fileUri.Scheme != baseUri.Scheme || Path.GetPathRoot(fullPath) != Path.GetPathRoot(basePath))
                return fullPath;
            return Uri.UnescapeDataString(baseUri.MakeRelativeUri(fileUri).ToString()).Replace('/', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// The file of an assembly in a project's bin folder; ".dll" is added to a bare assembly name.
        /// </summary>
        public static string BuildProjectAssemblyPath(string binPath, string assemblyName)
        {
            string extension = Path.GetExtension(assemblyName).ToLower();
            string fileName = (extension == ".dll" || extension == ".exe") ? assemblyName : assemblyName + ".dll";
            return Path.Combine(binPath, fileName);
        }
        #endregion
    }
}

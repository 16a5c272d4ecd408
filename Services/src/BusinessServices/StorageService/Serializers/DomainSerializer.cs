/*
 * Abstract base for settings serializers, with every member left to subclasses. Project settings
 * can be written to a file path, a string or an XmlDocument, solution settings only to a path, and
 * both are read back only from paths.
 */
using System.Xml;

using BusinessServices.StorageService.Serializers.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Settings;

namespace BusinessServices.StorageService.Serializers
{
    public abstract class DomainSerializer : IDomainSerializer
    {
        #region IDomainSerializer Members

        public abstract void Serialize(string path, IProjectSettings settings);

        public abstract void Serialize(string path, ISolutionSettings settings);

        public abstract void Serialize(IProjectSettings settings, out string xml);

        public abstract void Serialize(IProjectSettings settings, out XmlDocument xml);

        public abstract void Deserialize(string path, out ISolutionSettings settings);

        public abstract void Deserialize(string path, out IProjectSettings settings);

        #endregion
    }
}

/*
 * Contract for the serializer of one storage format. It writes projects and solutions to a path,
 * can also write a project to an XML string or an XmlDocument through out parameters, and reads
 * either kind back from a path.
 */
using System.Xml;

using IxvaTro.SystemMappings.Settings.Interfaces;

namespace BusinessServices.StorageService.Serializers.Interfaces
{
    /// <summary>
    /// Writes and reads solutions and projects in one storage format.
    /// </summary>
    public interface IDomainSerializer
    {
        void Serialize(string path, IProjectSettings settings);

        void Serialize(string path, ISolutionSettings settings);

        void Serialize(IProjectSettings settings, out string xml);

        void Serialize(IProjectSettings settings, out XmlDocument xml);

        void Deserialize(string path, out ISolutionSettings settings);

        void Deserialize(string path, out IProjectSettings settings);
    }
}

/*
 * Declares two CreateCsProj overloads that turn project settings into XML. One returns it through
 * an out string, the other, for a given VsOutputVersion, through an out XmlDocument.
 */
using System.Xml;
using Common.Types;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.Interfaces;

namespace Services.XsltServices.Interfaces
{
    public interface IXsltServices : IBusinessApplicationService
    {
        void CreateCsProj(IProjectSettings settings, out string xml);
        void CreateCsProj(IProjectSettings settings, VsOutputVersion version, out XmlDocument xml);
    }
}

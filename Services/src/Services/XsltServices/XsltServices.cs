/*
 * Produces Visual Studio project and solution text for a mapping project. Project files are made
 * by serializing settings to XML and running an XSLT stylesheet over that XML; the stylesheet is
 * embedded as a manifest resource in this assembly. The result comes back as an XmlDocument or as
 * a string without an XML declaration. Solution files are not transformed: a String.Format
 * template is built for the chosen Visual Studio version and filled with project IDs, names and
 * the language's project extension.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.IO;
using BusinessServices;
using System.Windows.Forms;
using Common.Exceptions;
using Common;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common.Types;
using Services.Interfaces;
using Services.ManagedTypeService;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using System.Diagnostics;
using BusinessServices.StorageService.Serializers;
using Common.Interfaces;
using EventFramework.IxvaTro;
using System.Text;
using System.Reflection;
using EventFramework.IxvaTro;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Fields;
using Services.XsltServices.Interfaces;

namespace Services.XsltServices
{
    /// <summary>
    /// This service uses Xslt stylesheets to generate the neccessary Visual Studio project and solution files.
    /// To accomplish this, we serialize the Settings to Xml objects and apply xslt
    /// stylesheets to them.
    /// </summary>
    public class XsltServices : BusinessApplicationService, IXsltServices
    {

        public void CreateCsProj(IProjectSettings settings, out string xml)
        {
            XmlDocument doc;
            // Uses the version from the project's library settings, then flattens the resulting
            // document with CreateXmlString.
            CreateCsProj(settings, settings.LibrarySettings.VsOutputVersion, out doc);
            xml = CreateXmlString(doc);
        }

        public void CreateCsProj(IProjectSettings settings, Common.Types.VsOutputVersion version, out XmlDocument doc)
        {
            XmlSerializer serializer = new XmlSerializer();
            XmlDocument xmlInput;
            serializer.Serialize(settings, out xmlInput);
            string xslName = GetCsProjXslName(version);
            PerformTransformation(xslName, xmlInput, out doc);            
        }
        public void CreateCsProj(IManagedTypeSettings managedTypeSettings, Common.Types.VsOutputVersion version, out string xmlOut)
        {
            ManagedTypeService.ManagedTypeService mtService = ServiceManager.GetService<ManagedTypeService.ManagedTypeService>("ManagedTypeService");
            MappingProjectManager mappingProjectManager = ServiceManager.GetService<MappingProjectManager>("MappingProjectManager");
            ISettingsCollection<IClassSettings> createMappings = new SettingsCollection<IClassSettings>();
            // Builds one class setting per complex type from the managed types. FindSetting is
            // checked first, so a setting already in the collection is not added a second time.
            foreach (IComplexTypeField type in mtService.CreateComplexTypeForAllManagedTypes())
            {
                IClassSettings setting = mappingProjectManager.CreateClassSettings(type);
                if (createMappings.FindSetting(setting) == null)
                    createMappings.AddSetting(setting);
            }

            XmlSerializer serializer = new XmlSerializer();
            XmlDocument xmlInput;
            // This Serialize overload also receives the class settings and the current project's
            // language, so the stylesheet sees them alongside the managed-type settings.
            serializer.Serialize(managedTypeSettings, createMappings, mappingProjectManager.CurrentProject.Language, out xmlInput);

            string xslName = GetCsProjXslName(version);
            XmlDocument xmlOutput;
            PerformTransformation(xslName, xmlInput, out xmlOutput);
            xmlOut =  CreateXmlString(xmlOutput);            
        }


        public void CreateSln(IProjectSettings projectSettings, out string xmlOut)
        {
            ManagedTypeService.ManagedTypeService managedTypeService = ServiceManager.GetService<ManagedTypeService.ManagedTypeService>("ManagedTypeService");
            // The project-type GUID for the language, wrapped in braces; it fills the Project("{0}") slot of
            // every project entry.
            string projectTypeID = (projectSettings.Language == LanguageType.CSharp) ? "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}" : "{F184B08F-C81C-45F6-A57F-5ABD9991F28F}"; 
            // csproj for C#, vbproj for any other language, matching the project-type choice
            // above.
            string ext = (projectSettings.Language == LanguageType.CSharp)? "csproj": "vbproj";
            // The template gets a second project entry and its configuration lines only when
            // managed types exist.
            string sln = GetSlnString(projectSettings.LibrarySettings.VsOutputVersion, managedTypeService.HasManagedTypes());
            // Placeholders: {0} is the project-type GUID, {1} the project ID, {2} the managed-type project
            // ID, {3} the project name, {4} the types library name up to its first dot
            // ("Shop.Types" gives "Shop"), and {5} the extension. All arguments are evaluated even
            // when there are no managed types, so ManagedTypeManagement and its TypesLibrary must
            // be set.
            xmlOut = String.Format(sln,
                                    projectTypeID,
                                    "{" + projectSettings.ID + "}",
                                    "{" + projectSettings.ManagedTypeManagement.ID + "}",
                                    projectSettings.Name,
                                    projectSettings.ManagedTypeManagement.TypesLibrary.Name.Split('.')[0],
                                    ext);
        }

        private string GetCsProjXslName(Common.Types.VsOutputVersion version)
        {
            // Returns the same embedded resource name for every version.
            return "Services.XsltServices.Xsl.vsproj.xsl";
        }
        /// <summary>
        /// The result is a String.Format template, so any literal brace added to it must be doubled
        /// or Format throws. Only ThreeFive and TwoZero are handled; other values throw
        /// ArgumentException.
        /// </summary>
        private string GetSlnString(VsOutputVersion version, bool hasManagedTypes)
        {
            StringBuilder sb = new StringBuilder();
            switch (version)
            {
                case VsOutputVersion.ThreeFive:
                    sb.AppendLine("Microsoft Visual Studio Solution File, Format Version 10.00\r\n# Visual Studio 2008");
                    break;
                case VsOutputVersion.TwoZero:
                    sb.AppendLine("Microsoft Visual Studio Solution File, Format Version 9.00\r\n# Visual Studio 2005");
                    break;
                default:
                    throw new ArgumentException("Unsupported VsOutputVersion value '" + version.ToString() + "'");
            }

            // Main project entry. Once formatted with name Shop and extension csproj, it reads
            // "Shop", "Shop.csproj" followed by the project ID in braces.
            sb.AppendLine("Project(\"{0}\") = \"{3}\", \"{3}.{5}\", \"{1}\"\r\nEndProject");
            if (hasManagedTypes)
            {
                // Second entry for the managed-type project, named by the types library prefix {4}
                // and identified by {2}.
                sb.AppendLine("Project(\"{0}\") = \"{4}\", \"{4}.{5}\", \"{2}\"\r\nEndProject");
            }
            // Verbatim string, so its indentation is written as is. Debug and Release for Any CPU
            // are the only configurations emitted, and each is marked to build.
            sb.AppendLine(@"Global
    GlobalSection(SolutionConfigurationPlatforms) = preSolution
        Debug|Any CPU = Debug|Any CPU
        Release|Any CPU = Release|Any CPU
    EndGlobalSection
    GlobalSection(ProjectConfigurationPlatforms) = postSolution
        {1}.Debug|Any CPU.ActiveCfg = Debug|Any CPU
        {1}.Debug|Any CPU.Build.0 = Debug|Any CPU
        {1}.Release|Any CPU.ActiveCfg = Release|Any CPU
        {1}.Release|Any CPU.Build.0 = Release|Any CPU");
          
            if(hasManagedTypes)
            {                
                // The managed-type project gets the same four configuration lines, keyed by {2}.
                sb.AppendLine(@"{2}.Debug|Any CPU.ActiveCfg = Debug|Any CPU
{2}.Debug|Any CPU.Build.0 = Debug|Any CPU
{2}.Release|Any CPU.ActiveCfg = Release|Any CPU
{2}.Release|Any CPU.Build.0 = Release|Any CPU");
            }

            sb.AppendLine(@"EndGlobalSection
    GlobalSection(SolutionProperties) = preSolution
        HideSolutionNode = FALSE
    EndGlobalSection
EndGlobal");
            return sb.ToString();
        }

        private string CreateXmlString(XmlDocument doc)
        {
            // OmitXmlDeclaration drops the XML header, so the string starts at the root element.
            // The writer is flushed before sb is read, so no buffered output is lost.
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.OmitXmlDeclaration = true;
            XmlWriter writer = XmlWriter.Create(sb, xmlSettings);
            doc.WriteTo(writer);
            writer.Flush();
            return sb.ToString();
        }
        private void PerformTransformation(string xslName, XmlDocument xmlIn, out XmlDocument xmlOut)
        {
            // If no resource has this name, the stream is null, xmlOut stays an empty XmlDocument
            // and nothing is thrown.
            xmlOut = new XmlDocument();
            XslCompiledTransform xslTransform = new XslCompiledTransform();
            using (Stream xslStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(xslName))
            {
                if (xslStream != null)
                {
                    xslTransform.Load(XmlReader.Create(xslStream));

                    // The input is first written to text as a fragment without a declaration, then
                    // read back through a StringReader, so the transform reads from an XmlReader
                    // over that text.
                    StringBuilder sb = new StringBuilder();
                    XmlWriterSettings xmlSettings = new XmlWriterSettings();
                    xmlSettings.OmitXmlDeclaration = true;
                    xmlSettings.ConformanceLevel = ConformanceLevel.Fragment;
                    XmlWriter writer = XmlWriter.Create(sb, xmlSettings);
                    xmlIn.WriteTo(writer);
                    writer.Flush();
                    StringReader reader = new StringReader(sb.ToString());

                    //Apply the XSL transformation
                    StringWriter writer2 = new StringWriter(new StringBuilder());
                    xslTransform.Transform(
                        XmlReader.Create(reader), 
                        XmlWriter.Create(writer2)
                    );
                    writer2.Flush();
                    // The transform output is parsed back with LoadXml, so the stylesheet must
                    // produce a single well-formed document or LoadXml throws.
                    xmlOut.LoadXml(writer2.GetStringBuilder().ToString());
                    
                }
            }
        }
    }
}

using System;
using System.IO;
using Common.Types;
using IxvaTro.SystemMappings.Algorithms;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Services.ManagedTypeService.Interfaces;
using Services.QueryParserService;

namespace Studio.Tests.Services
{
    /// <summary>
    /// Builds a database project on the test database the way the studio does: created by the
    /// project manager, with classes and query-to-type mappings added through it.
    /// </summary>
    internal static class TestProject
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "studio-tests");

        /// <summary>
        /// The projects of an earlier run are removed first.
        /// </summary>
        static TestProject()
        {
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }

        public static MappingProjectManager Manager
        {
            get { return ServiceManager.GetService<MappingProjectManager>("MappingProjectManager"); }
        }

        /// <summary>
        /// Creates a project in a new folder under the temporary directory.
        /// </summary>
        public static IDatabaseProjectSettings Create(string name)
        {
            string folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));

            Directory.CreateDirectory(folder);
            DatabaseProjectSettings project = new DatabaseProjectSettings(name, TestDatabase.ConnectionInfo());
            project.Path = Path.Combine(folder, name + ".xmp");
            project.NameSpace = "Studio.Tests.Generated";
            project.LibrarySettings.Name = name + ".dll";
            project.ManagedTypeManagement = new ManagedTypeSettings();
            project.ManagedTypeManagement.Namespace = "Studio.Tests.Generated.Types";
            project.ManagedTypeManagement.TypesLibrary = new DllSettings(new string[0], false, name + "Types.dll", string.Empty);

            Manager.CreateNewProject(project);
            return project;
        }

        /// <summary>
        /// Adds a class holding one method that reads the SELECT into a type generated from its
        /// columns, its fields mapped by name.
        /// </summary>
        public static IQueryToComplexType AddQueryMapping(string className, string mappingName, string typeName, string sql)
        {
            string errors;

            QueryEntity query;
            using (QueryParser parser = QueryParser.GetQueryParser(QueryParserType.Select))
                query = parser.ParseQuery(sql, out errors);
            IManagedTypeService managedTypes = ServiceManager.GetService("ManagedTypeService") as IManagedTypeService;
            IComplexTypeField type = managedTypes.CreateComplexType(query, typeName, EntityMappingType.QueryToType);

            return (IQueryToComplexType)AddMapping(className, new QueryToComplexType(mappingName, query, type));
        }

        /// <summary>
        /// Adds a class holding one method that writes the type through the persist query, its
        /// fields mapped to the query's parameters by name.
        /// </summary>
        public static IComplexTypeToQuery AddPersistMapping(string className, string mappingName, IComplexTypeField type, string sql)
        {
            string errors;
            QueryEntity query;
            using (QueryParser parser = QueryParser.GetQueryParser(QueryParserType.Persist))
                query = parser.ParseQuery(sql, out errors);

            return (IComplexTypeToQuery)AddMapping(className, new ComplexTypeToQuery(mappingName, query, type));
        }

        private static IEntityMapping AddMapping(string className, IEntityMapping mapping)
        {
            if (Manager.CurrentProject.ClassSettingsCollection.FindSettingByName(className) == null)
                Manager.AddClassToProject(Manager.CreateNewClass(className), Manager.CurrentProject);
            new SimpleNameFieldMapper().AutoMap(mapping);
            Manager.AddMappingToProject(mapping, mapping.GetMethodSettings(), className);
            return mapping;
        }

    }
}

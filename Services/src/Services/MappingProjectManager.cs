/*
 * Holds the one open database mapping project and carries out every operation on it: creating,
 * loading, saving and closing it; managing its reference assemblies and bin folder; adding,
 * renaming and deleting classes, methods and mappings; validating names, queries and field
 * mappings; and generating and compiling code. The shared state is the current project settings, a
 * list of assembly names treated as always present, and two modified/build flags. Almost every
 * method dereferences CurrentProject, so CreateNewProject or LoadProjectFromFile must run first.
 * Most changes end by publishing a named SystemEvent through PublishSubscribeManager so other
 * parts can react, while failures reach the user as MessageBox dialogs or "Error" events.
 */
using System;
using System.IO;
using DBCommon.Common;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Algorithms;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Exceptions;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.CodeGenerationService;
using Services.CodeGenerationService.CodeGenerator;
using Services.Interfaces;
using Services.QueryParserService;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using BusinessServices.StorageService;
using BusinessServices.StorageService.Interfaces;
using DbCommon.Interfaces;
using Common.Utilities;
using Common;
using Common.Interfaces;
using Common.Types;
using Services.ManagedTypeService.Interfaces;
using BusinessServices.CrossDomainService;
using BusinessServices.CrossDomainService.Interfaces;
using System.Reflection;
using log4net;

namespace Services
{
    /// <summary>
    /// Reports itself as a singleton through IsSingleton, and all of its fields describe whichever
    /// project is currently open.
    /// </summary>
    public class MappingProjectManager : BusinessApplicationService
    {
        private string currentFileName = string.Empty;
        private const string DefaultProjectName = "NewProject";
        /// <summary>
        /// Tracks unsaved changes at manager level, next to the project's own IsProjectModified
        /// flag. SaveProject clears both flags together, and only when the store succeeds.
        /// </summary>
        private bool isProjectModified = false;
        /// <summary>
        /// Assembly names that are always available to a project. Reference cleanup, refresh, add
        /// and remove all compare file names against this list and skip or refuse entries found in
        /// it.
        /// </summary>
        private AutomaticImportList automaticImports;
        private IDatabaseProjectSettings currentProject;
        /// <summary>
        /// ChangeMethodName sets this to true, and nothing in this class sets it back to false.
        /// </summary>
        private bool requiresBuild = false;

        public bool RequiresBuild
        {
            get { return requiresBuild; }
            set { requiresBuild = value; }
        }

        /// <summary>
        /// The service is looked up again on every access, with no caching, so each use of this
        /// property repeats the ServiceManager lookup.
        /// </summary>
        private IDatabaseConnectionService DatabaseConnectionService
        {
            get { return ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService"); }
        }

        protected IManagedTypeService ManagedTypeService
        {
            get { return ServiceManager.GetService("ManagedTypeService") as IManagedTypeService; }
        }

        /// <summary>
        /// Seeds the always-available list with five framework names, then adds the simple name of
        /// every database provider assembly named in the application configuration. For example, a
        /// display name "Provider.Data, Version=..., Culture=neutral" contributes "Provider.Data".
        /// </summary>
        public MappingProjectManager ()
        {
            automaticImports = new AutomaticImportList();
            automaticImports.Add("System");
            automaticImports.Add("System.Collections");
            automaticImports.Add("mscorlib");
            automaticImports.Add("System.Collections.Generic");
            automaticImports.Add("Microsoft.VisualBasic");

            AppConfigService appConfigService = ServiceManager.GetService<AppConfigService>("AppConfigService");
            IList<IDbMetadata> dbMetadatas = appConfigService.GetProviderMetadata();

            AssemblyName assemblyName;
            foreach (IDbMetadata metadata in dbMetadatas)
            {
                assemblyName = new AssemblyName(metadata.AssemblyName);
                // Several providers can share an assembly, and this check keeps a name from being
                // added twice.
                if (!automaticImports.Contains(assemblyName.Name))
                {
                    automaticImports.Add(assemblyName.Name);
                }
            }
        }
        public override bool IsSingleton
        {
            get { return true; }
        }


        /// <summary>
        /// Reads through CurrentProject, so the property needs an open project.
        /// </summary>
        public string ProjectBinPath
        {
            get
            {
                return CurrentProject.BinPath;
            }
        }

        public string ProjectOutputPath
        {
            get
            {
                return CurrentProject.OutputPath;
            }
        }

        /// <summary>
        /// Publishes "Project.Set" on every assignment, including the null that CloseProject
        /// assigns, so subscribers must allow a null ProjectSettings argument.
        /// </summary>
        public IDatabaseProjectSettings CurrentProject
        {
            get { return currentProject; }
            set
            {
                currentProject = value;
                SystemEvent evt = new SystemEvent("Project.Set");
                evt.AddArgument("ProjectSettings", value);
                PublishSubscribeManager.GetService().Publish(evt);

            }
        }

        public bool IsProjectModified
        {
            get { return isProjectModified; }
            set
            {
                isProjectModified = value;
            }
        }

        public void InitializeProject()
        {
            if (!Directory.Exists(CurrentProject.OutputPath))
            {
                Directory.CreateDirectory(CurrentProject.OutputPath);
            }
            if (!Directory.Exists(CurrentProject.BinPath))
            {
                Directory.CreateDirectory(CurrentProject.BinPath);
            }
            if (!Directory.Exists(CurrentProject.OutputPath + "\\Objects"))
            {
                Directory.CreateDirectory(CurrentProject.OutputPath + "\\Objects");
            }
            CopyReferencesToBin();
        }

        /// <summary>
        /// Returns false when no project is open, the project is not a database project, the
        /// connection service is missing, or the settings are not the concrete
        /// DatabaseProjectSettings. Otherwise the result comes from the service's out parameter.
        /// </summary>
        public bool ConnectToDatabase()
        {
            bool isConnected = false;
            if (CurrentProject != null && CurrentProject.ProjectSettingsType == ProjectType.DatabaseProject)
            {
                // The concrete type is needed because DatabaseProperties is read from
                // DatabaseProjectSettings, not from the interface. Any other implementation makes
                // the cast fail, and the method then returns false.
                DatabaseProjectSettings databaseProjectSettings = CurrentProject as DatabaseProjectSettings;
                if (DatabaseConnectionService != null && databaseProjectSettings != null)
                {
                    DatabaseConnectionService.Connect(databaseProjectSettings.DatabaseProperties, out isConnected);
                }
            }
            return isConnected;
        }

        /// <summary>
        /// Picks the complex-type side of the mapping: Destination for QueryToType, Source for any
        /// other kind. Only when that side is a ComplexTypeField does it run a NestedEntityMapper
        /// fed by the cross-domain service's PopulateComplexType. Otherwise the call does nothing.
        /// </summary>
        public void AutoMap(IEntityMapping mapping)
        {
            IMappableEntity to = mapping.EntityMappingType == EntityMappingType.QueryToType ? mapping.Destination : mapping.Source;
            if(to is ComplexTypeField)
            {
                ICrossDomainService crossDomainService = ServiceManager.GetService<ICrossDomainService>("CrossDomainService");
                AutoMap(mapping, new NestedEntityMapper(crossDomainService.PopulateComplexType));
            }
        }

        /// <summary>
        /// Lets callers supply their own field-matching strategy, and the AutoMap(mapping) overload
        /// above routes through it.
        /// </summary>
        public void AutoMap(IEntityMapping mapping, IAutoFieldMapper mapper)
        {
           mapper.AutoMap(mapping);
        }

        /// <summary>
        /// Asks ManagedTypeService to build a new complex type from the mapping's query side, named
        /// after the complex type the mapping already holds. It returns null when the mapping is
        /// neither QueryToType nor TypeToQuery, or when the query side is not an IQueryEntity. The
        /// id must belong to a mapping in the current project.
        /// </summary>
        public IComplexTypeField GenerateManagedType(string mappingId)
        {
            IEntityMapping mapping = CurrentProject.FindMappingById(mappingId);
            IComplexTypeField newManagedType=null;

            IQueryEntity complexQuery;

            if (mapping.EntityMappingType == EntityMappingType.QueryToType)
            {
                complexQuery = mapping.Source as IQueryEntity;
                if (complexQuery != null)
                {
                    newManagedType = ManagedTypeService.CreateComplexType(complexQuery, ((QueryToComplexType)mapping).DestinationComplexType.FieldName, EntityMappingType.QueryToType);
                }
            }
            else if (mapping.EntityMappingType == EntityMappingType.TypeToQuery)
            {
                complexQuery = mapping.Destination as IQueryEntity;
                if (complexQuery != null)
                {
                    newManagedType = ManagedTypeService.CreateComplexType(complexQuery, ((ComplexTypeToQuery)mapping).SourceComplexType.FieldName, EntityMappingType.TypeToQuery);
                }
            }

            // AssignTypeToMapping already remaps and auto-maps the fields. Clearing all field
            // mappings afterwards means the final set comes only from the SimpleNameFieldMapper
            // pass below.
            if (newManagedType != null)
            {
                AssignTypeToMapping(newManagedType, mappingId);

                mapping.ClearAllFieldMappings();
                
                IAutoFieldMapper mapper = new SimpleNameFieldMapper();
                mapper.AutoMap(mapping);
            }

            return newManagedType;
        }

        /// <summary>
        /// Steps, in order: retrieve the settings, publish "Project.Loaded", create folders and
        /// copy references, connect, and, when the stored project says an update is required, back
        /// it up and re-parse its queries. The re-parse does nothing unless the connection
        /// succeeded.
        /// </summary>
        public void LoadProjectFromFile(string filePath)
        {
            String projectPath = filePath;

            //Load Project Setting from file...
            IStorageService storage = ServiceManager.GetService<IStorageService>("StorageService");
            if (storage != null)
            {
                CurrentProject = storage.RetrieveDatabaseProject(projectPath) as IDatabaseProjectSettings;

                SystemEvent evt = new SystemEvent("Project.Loaded");
                evt.AddArgument("ProjectSettings", CurrentProject);
                PublishSubscribeManager.GetService().Publish(evt);
            }

            //Initialize the project ...
            InitializeProject();

            // Connect to database ...
            bool isConnected = ConnectToDatabase();

            //Triage any changes needed to deal with a mapping version issue...
            if (CurrentProject.UpdateRequired)
            {
                IStorageService storageService = ServiceManager.GetService<IStorageService>("StorageService");
                if (storage != null)
                {
                    // BackupProject runs before TriageDomainChanges, because triage ends by saving
                    // the re-parsed project over the stored one.
                    try
                    {
                        storageService.BackupProject(CurrentProject); //backup...
                        TriageDomainChanges(isConnected);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the backup or the triage is shown in a dialog titled
                        // with the exception type. Loading still counts as finished and the
                        // project stays open.
                        MessageBox.Show(string.Format("{0}\n\nPlease contact your Administrator.", ex.Message), ex.GetType().Name, MessageBoxButtons.OK);
                    }
                }
            }
        }

        /// <summary>
        /// Re-parses every mapping's query text with the parser for its query type and stores the
        /// parsed entity back on the mapping. Each parse error is published as an "Error" event
        /// carrying the mapping name. The project is then saved. Nothing happens without a database
        /// connection.
        /// </summary>
        private void TriageDomainChanges(bool isConnected)
        {
            if (!isConnected) return;

            foreach (IEntityMapping m in CurrentProject.GetAllMappings())
            {
                string error = "";

                if (m.EntityMappingType == EntityMappingType.QueryToType)
                {
                    IQueryToComplexType mapping = m as IQueryToComplexType;
                    //Parse Query...
                    using (QueryParser qp = QueryParser.GetQueryParser(mapping.SourceQuery.QueryType))
                    {
                        // The parsed entity replaces the stored query even when the parser also
                        // returned an error text.
                        mapping.SourceQuery = (IQueryEntity)qp.ParseQuery(mapping.SourceQuery.QueryText, out error);
                    }
                }
                else if (m.EntityMappingType == EntityMappingType.TypeToQuery)
                {
                    IComplexTypeToQuery mapping = m as IComplexTypeToQuery;
                    //Parse Query...
                    using (QueryParser qp = QueryParser.GetQueryParser(mapping.DestinationQuery.QueryType))
                    {
                        mapping.DestinationQuery = (IQueryEntity)qp.ParseQuery(mapping.DestinationQuery.QueryText, out error);
                    }
                }

                //Display errors...
                if (error.Length > 0)
                {
                    SystemEvent se = new SystemEvent("Error");
                    ErrorMessage errorMessage = new ErrorMessage("", error, 0, 0, m.FieldName);
                    se.AddArgument("ErrorMessage", errorMessage);
                    PublishSubscribeManager.GetService().Publish(se);
                }
            }
            SaveProject();
        }

        /// <summary>
        /// Clearing CurrentProject first publishes "Project.Set" with null. The connection is then
        /// closed and "Project.Closed" announces the end.
        /// </summary>
        public void CloseProject()
        {
            CurrentProject = null;
            DatabaseConnectionService.CloseConnection();
            PublishSubscribeManager.GetService().Publish(new SystemEvent("Project.Closed"));
        }

        /// <summary>
        /// Resolves each stored reference against the project file's folder and copies it into bin
        /// under its file name, overwriting an older copy. A reference whose file does not exist is
        /// skipped without any message.
        /// </summary>
        private void CopyReferencesToBin()
        {
            foreach (string reference in CurrentProject.LibrarySettings.References)
            {
                string fileReferenceInfo = GetReferencePath(reference);
                if (File.Exists(fileReferenceInfo))
                {
                    File.Copy(fileReferenceInfo, ProjectBinPath + "\\" + new FileInfo(fileReferenceInfo).Name, true);
                }
            }
        }

        /// <summary>
        /// The path argument is not used. Saving goes through the parameterless overload and
        /// whatever location the storage service uses for CurrentProject.
        /// </summary>
        public void SaveProject(string filePath)
        {
            SaveProject();
        }

        /// <summary>
        /// Stores the project through the storage service. On failure the dialog is shown and both
        /// modified flags keep their values, so the project still counts as unsaved.
        /// </summary>
        public void SaveProject()
        {
            IStorageService storageService = ServiceManager.GetService<IStorageService>("StorageService");
            if (storageService != null)
            {
                try
                {
                    storageService.StoreProject(CurrentProject);
                    IsProjectModified  = false;
                    CurrentProject.IsProjectModified = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("{0}\n\nPlease contact your Administrator.", ex.Message), ex.GetType().Name, MessageBoxButtons.OK);
                }
            }
        }

        /// <summary>
        /// Uses the open project's namespace, output folder and language.
        /// </summary>
        public IClassSettings CreateNewClass(string className)
        {
            return CreateNewClass(className, CurrentProject.NameSpace, CurrentProject.OutputPath, CurrentProject.Language);
        }

        /// <summary>
        /// Returns null after showing the validation message when the name is rejected. Otherwise
        /// it creates an empty code file, truncating any existing one, and the stream is closed in
        /// finally. For className "Order" in C#, the file is outputPath + "\Order.cs". A language
        /// other than CSharp or VB creates no file and leaves ClassCodeFileSettings unset. The
        /// returned settings are not added to any project, which is AddClassToProject's job.
        /// </summary>
        public IClassSettings CreateNewClass(string className, string ns, string outputPath, LanguageType language)
        {
            string msg;
            if (!ValidateClassName(className,out msg))
            {
                MessageBox.Show(msg);
                return null;
            }
            
            FileStream stream = null;
            try
            {
                IClassSettings newSetting = new ClassSettings();
                newSetting.Name = className;
                newSetting.Namespace = ns;
                
                FileInfo info;
                if (language == Common.Types.LanguageType.CSharp)
                {
                    info = new FileInfo(outputPath + "\\" + newSetting.Name + ".cs");
                    stream = info.Create();
                    newSetting.ClassCodeFileSettings = new CodeFileSettings(newSetting.Name, string.Empty, string.Empty, "cs", info, false);
                }
                else if (language == Common.Types.LanguageType.VB)
                {
                    info = new FileInfo(outputPath + "\\" + newSetting.Name + ".vb");
                    stream = info.Create();
                    newSetting.ClassCodeFileSettings = new CodeFileSettings(newSetting.Name, string.Empty, string.Empty, "vb", info, false);
                }

                return newSetting;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// The class goes into the project passed in, but the event's ProjectSettings argument is
        /// always CurrentProject.
        /// </summary>
        public void AddClassToProject(IClassSettings classSetting, IProjectSettings project)
        {
            project.ClassSettingsCollection.AddSetting(classSetting);

            SystemEvent evt = new SystemEvent("Project.Class.Added");
            evt.AddArgument("ClassSettings", classSetting);
            evt.AddArgument("ProjectSettings", CurrentProject);
            PublishSubscribeManager.GetService().Publish(evt);

        }

        /// <summary>
        /// Adds the method to the class's settings collection and announces it with
        /// "Project.Class.Method.Added".
        /// </summary>
        public void AddMethodToClass(IMethodSettings methodSettings, IClassSettings parentClass)
        {
            parentClass.Methods.AddSetting(methodSettings);

            SystemEvent evt = new SystemEvent("Project.Class.Method.Added");
            evt.AddArgument("ClassSettings", parentClass);
            evt.AddArgument("MethodSetting", methodSettings);
            PublishSubscribeManager.GetService().Publish(evt);
        }

        /// <summary>
        /// Returns the complex-type side of a mapping, or null for a mapping that is neither
        /// QueryToType nor TypeToQuery.
        /// </summary>
        private IComplexTypeField GetComplexType(IEntityMapping m)
        {
            if (m.EntityMappingType == EntityMappingType.QueryToType)
            {
                return ((QueryToComplexType) m).DestinationComplexType;
            }
            else if (m.EntityMappingType == EntityMappingType.TypeToQuery)
            {
                return ((ComplexTypeToQuery)m).SourceComplexType;
            }
            return null;
        }

        public void CleanReferences()
        {
            ICrossDomainService crossDomainService = ServiceManager.GetService<ICrossDomainService>("CrossDomainService");
            IList<string> files = new List<string>();
           
            //get all managed types
            foreach(IEntityMapping m in CurrentProject.GetAllMappings())
            {
                IComplexTypeField complexTypeField = GetComplexType(m);
                if (!complexTypeField.IsAutogenerated)
                {
                    FileInfo fi = new FileInfo(complexTypeField.FieldRuntimeInfo.AssemblyName);
                    files.Add(fi.Name);

                    foreach (string df in crossDomainService.GetDependencies(fi.Name, true))
                    {
                        files.Add(new FileInfo(df).Name);
                    }
                }
            }

            //cleanup assemblies
            string[] references = CurrentProject.LibrarySettings.References.ToArray();
            FileInfo refFileb;
            foreach (string r in references)
            {
                refFileb = new FileInfo(r);
                // Both lookups are plain List.Contains on file names, so the match is exact and
                // case-sensitive.
                if (!files.Contains(refFileb.Name) && !automaticImports.Contains(refFileb.Name))
                {
                    RemoveReference(r);
                    if (File.Exists(CurrentProject.BinPath + "\\" + refFileb.Name)) File.Delete(CurrentProject.BinPath + "\\" + refFileb.Name);
                }
            }
        }

        /// <summary>
        /// Finds a stored reference with the same file name as the given assembly (ignoring case)
        /// whose resolved source file exists and is not the bin copy itself. It then deletes the
        /// bin copy and re-adds the reference from its source, which copies a fresh file into bin.
        /// </summary>
        public void RefreshReference(string assemblyName)
        {
          
            string abslutePath = ProjectBinPath + "\\" + new FileInfo(assemblyName).Name;
            FileInfo newR = new FileInfo(abslutePath);

            //cleanup assemblies
            string[] references = CurrentProject.LibrarySettings.References.ToArray();
            foreach (string r in references)
            {
                FileInfo refFileb = new FileInfo(GetReferencePath(r));
                if (refFileb.Name.Equals(newR.Name,StringComparison.InvariantCultureIgnoreCase))
                {
                    if (!refFileb.FullName.Equals(newR.FullName) && refFileb.Exists)
                    {
                        if (!automaticImports.Contains(refFileb.Name))
                        {
                            // Because RemoveReference runs before AddReferenceToProject, the
                            // reference is no longer present, so it is added back and
                            // "Project.Reference.Added" is published. The bin copy is deleted
                            // first so the copy made during the re-add is the one that stays.
                            newR.Delete();
                            RemoveReference(refFileb.FullName);
                            AddReferenceToProject(refFileb.FullName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stores references relative to the project file's folder. The file is copied into bin,
        /// overwriting, unless it is missing, its name is always available, or the path already is
        /// the bin copy. The relative path is added only when no existing reference has the same
        /// file name (ignoring case). When the given path already equals the bin path, nothing is
        /// copied or added.
        /// </summary>
        public void AddReferenceToProject(string assemblyName)
        {
            string relativePath = FileUtils.GetRelativePath(assemblyName, new FileInfo(CurrentProject.Path).DirectoryName);
            bool isAlreadyReferenced = false;
            foreach (string reference in CurrentProject.LibrarySettings.References)
            {
                FileInfo refFileInfo = new FileInfo(reference);
                FileInfo asmbFileInfo = new FileInfo(assemblyName);
                if (refFileInfo.Name.Equals(asmbFileInfo.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    isAlreadyReferenced = true;
                }
            }

            if (!Directory.Exists(ProjectBinPath))
            {
                Directory.CreateDirectory(ProjectBinPath);
            }

            string absolutePath = ProjectBinPath + "\\" + new FileInfo(assemblyName).Name;

            if (File.Exists(assemblyName) && !automaticImports.Contains(new FileInfo(assemblyName).Name))
            {
                // This is an exact, case-sensitive string comparison, so any other spelling of the
                // bin path counts as a different file and triggers the copy.
                if (!assemblyName.Equals(absolutePath))
                {
                    File.Copy(assemblyName, absolutePath, true);
                    if (!isAlreadyReferenced)
                    {
                        CurrentProject.LibrarySettings.References.Add(relativePath);
                        SystemEvent evt = new SystemEvent("Project.Reference.Added");
                        evt.AddArgument("ProjectSettings", CurrentProject);
                        evt.AddArgument("FileName", new FileInfo(assemblyName).FullName);
                        PublishSubscribeManager.GetService().Publish(evt);
                    }
                }
            }
        }

        public void AddMappingToProject(IEntityMapping aMapping, IMethodSettings aMethodSettings, string className)
        {
            if (CurrentProject.FindMappingByName(aMapping.FieldName) == null)
            {
                if (aMapping.EntityMappingType == EntityMappingType.QueryToType)
                {
                    CurrentProject.QueryToComplexTypeMappings.Add(aMapping as IQueryToComplexType);
                    if (!((IQueryToComplexType)aMapping).DestinationComplexType.IsAutogenerated)
                    {
                        AddReferenceToProject(((IQueryToComplexType)aMapping).DestinationComplexType.FieldRuntimeInfo.AssemblyName);
                    }
                }
                else if (aMapping.EntityMappingType == EntityMappingType.TypeToQuery)
                {
                    CurrentProject.ComplexTypeToQueryMappings.Add(aMapping as IComplexTypeToQuery);
                    if (!((IComplexTypeToQuery)aMapping).SourceComplexType.IsAutogenerated)
                    {
                        AddReferenceToProject(((IComplexTypeToQuery)aMapping).SourceComplexType.FieldRuntimeInfo.AssemblyName);
                    }
                }

                IClassSettings classSettings = CurrentProject.ClassSettingsCollection.FindSettingByName(className);
                if (classSettings != null)
                {
                    classSettings.Methods.AddSetting(aMethodSettings);

                    SystemEvent evt = new SystemEvent("Project.Mapping.Added");
                    evt.AddArgument("Mapping", aMapping);
                    evt.AddArgument("MethodSetting", aMethodSettings);
                    evt.AddArgument("ProjectSettings", CurrentProject);
                    PublishSubscribeManager.GetService().Publish(evt);
                }
                else
                {
                    throw new DesignTimeException("The class to add the method was not found: " + className); 
                }
            }
            else
            {
                throw new KeyExistsException("A mapping with the name '" + aMapping.FieldName + "' already exits."); 
            }

        }

        /// <summary>
        /// Deletes each of the class's mappings, which also removes their methods, then the class
        /// settings, then its code file on disk. If removing the class or deleting the file fails,
        /// the user is told, RollBack restores what it can, and no "Project.Class.Removed" event is
        /// sent.
        /// </summary>
        public void DeleteClassFromProject(IClassSettings classSettingsModel)
        {
            // A clone is needed because DeleteMappingFromProject removes methods from this same
            // collection, and the clone is also what RollBack uses to restore them.
            ISettingsCollection<IMethodSettings> methods = classSettingsModel.Methods.Clone() as ISettingsCollection<IMethodSettings>;

            foreach (IMethodSettings methodSetting in methods)
            {
                DeleteMappingFromProject(methodSetting.MappingReference);
            }

            if (CurrentProject.RemoveClassSettings(classSettingsModel.ID))
            {
                try
                {
                    FileInfo file = classSettingsModel.ClassCodeFileSettings.CodeFileDiskAttribute;
                    if (file != null)
                    {
                        string filePath = file.FullName;
                        if (File.Exists(filePath)) File.Delete(filePath);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Failed to delete file {0}.  Messages:\n{1}",
                                        classSettingsModel.ClassCodeFileSettings.CodeFileDiskAttribute.FullName, ex.Message));

                    RollBack(methods, classSettingsModel);
                    return;
                }
            }
            else
            {
                MessageBox.Show(string.Format("Failed to delete class {0}.", classSettingsModel.Name));

                RollBack(methods, classSettingsModel);
                return;
            }

            SystemEvent ev = new SystemEvent("Project.Class.Removed");
            ev.AddArgument("ClassSettings", classSettingsModel);
            PublishSubscribeManager.GetService().Publish(ev);

            MessageBox.Show(string.Format("Class {0} successfully deleted.", classSettingsModel.Name));

        }

        /// <summary>
        /// Re-adds the class when no class of that name remains, then re-adds each method's mapping
        /// that can no longer be found by id. AddMappingToProject puts the method back into the
        /// class and throws if a mapping of the same name already exists.
        /// </summary>
        private void RollBack(ISettingsCollection<IMethodSettings> methods, IClassSettings classSettings)
        {
            // Let try to restore the state of the removed class.
            if (CurrentProject.FindClassSettingByName(classSettings.Name) == null)
            {
                AddClassToProject(classSettings, CurrentProject);
            }

            foreach(IMethodSettings methodSetting in methods)
            {
                if (CurrentProject.FindMappingById(methodSetting.MappingReference.IdField.Value) == null)
                {
                    AddMappingToProject(methodSetting.MappingReference, methodSetting, classSettings.Name);
                }
            }
        }

        /// <summary>
        /// The id lookup only decides which list to remove from, and the instance passed in is what
        /// gets removed. Then, in every class, the first method whose mapping reference has the
        /// same id is dropped. "Project.Mapping.Deleted" is published even when the id was not
        /// found.
        /// </summary>
        public void DeleteMappingFromProject(IEntityMapping aMapping)
        {
            IEntityMapping mapping = CurrentProject.FindMappingById(aMapping.IdField.Value);
            if (mapping != null)
            {
                if (mapping.EntityMappingType == EntityMappingType.QueryToType)
                {
                    CurrentProject.QueryToComplexTypeMappings.Remove(aMapping as IQueryToComplexType);
                }
                else if (mapping.EntityMappingType == EntityMappingType.TypeToQuery)
                {
                    CurrentProject.ComplexTypeToQueryMappings.Remove(aMapping as IComplexTypeToQuery);
                }
            }

            //remove methods from containing class...
            foreach(IClassSettings classSetting in CurrentProject.ClassSettingsCollection)
            {
                IMethodSettings cachedMethodSetting = null;
                // The match is only remembered here and removed after the loop, because removing
                // inside a foreach over the same collection would break its enumerator. At most
                // one method per class is removed.
                foreach (IMethodSettings methodSettings in classSetting.Methods)
                {
                    if (methodSettings.MappingReference.IdField.Value == aMapping.IdField.Value)
                    {
                        cachedMethodSetting = methodSettings;
                        break;
                    }
                }

                if (cachedMethodSetting != null)
                {
                    classSetting.Methods.RemoveSetting(cachedMethodSetting);
                }
            }

            SystemEvent evt = new SystemEvent("Project.Mapping.Deleted");
            evt.AddArgument("Mapping", aMapping);
            evt.AddArgument("ProjectSettings", CurrentProject);
            PublishSubscribeManager.GetService().Publish(evt);
        }

        /// <summary>
        /// Rejects an empty name, any of the characters @ . , space !, and a name already used by a
        /// mapping in the open project. With no project open, uniqueness is not checked.
        /// </summary>
        public bool ValidateMappingName(string mappingName, out string errorMessage)
        {
            if (mappingName.Length == 0)
            {
                errorMessage = StringMessages.MappingNameRequiredError;
                return false;
            }

            if (mappingName.IndexOfAny(new char[] {  '@', '.', ',', ' ', '!' }) > -1)
            {
                errorMessage = StringMessages.InvalidMappingNameError;
                return false;
            }

            if (CurrentProject != null)
            {
                if (CurrentProject.FindMappingByName(mappingName) != null)
                {
                    errorMessage = StringMessages.MappingNameExistsError;
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Checks every mapping, publishing one "Error" event per broken mapping, then asks once
        /// whether to remap them all. Names are listed with a line break before the 1st, 4th, 7th
        /// and later names (j = 0, 3, 6, …): A, B, C, D gives "\n'A','B','C',\n'D'". If the user
        /// answers Yes, the result is true only when every remapped mapping now validates. If the
        /// user answers No, it is false.
        /// </summary>
        public bool ValidateFieldMappings()
        {
            bool validationResult = true;
            IEntityMapping[] mappings = CurrentProject.GetAllMappings();
            IList<IEntityMapping> brokenMappings = new List<IEntityMapping>();
            foreach (IEntityMapping m in mappings)
            {
                if (!ValidateFieldMapping(m))
                {
                    brokenMappings.Add(m);
                    SystemEvent evt = new SystemEvent("Error");
                    ErrorMessage mesg = new ErrorMessage("", string.Format("Mapping '{0}' Broken! Try to Refresh Type from Query.", m.FieldName), 0, 0, m.FieldName);
                    evt.AddArgument("ErrorMessage", mesg);
                    PublishSubscribeManager.GetService().Publish(evt);
                    validationResult = false;
                }
            }

            if (!validationResult)
            {
                //DisplayMessage
                bool plural = brokenMappings.Count > 1 ? false : true;
                StringBuilder mappingsList = new StringBuilder();
                int j = 0;

                foreach(IEntityMapping mapping in brokenMappings)
                {
                    mappingsList.Append(string.Format("{1}'{0}',",mapping.FieldName,j++ % 3 == 0 ? "\n" : ""));
                }
                // Drops the trailing comma. The builder cannot be empty here, because a false
                // result means at least one mapping was added to brokenMappings.
                mappingsList.Remove(mappingsList.Length - 1, 1);

                DialogResult response = MessageBox.Show(string.Format("Broken mapping{0}! {1}.\n\nRemap from {2} now?",plural ? "" : "s",mappingsList.ToString(), plural ? "query" : "queries"), string.Empty, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (response == DialogResult.Yes)
                {
                    validationResult = true;
                    foreach(IEntityMapping mapping in brokenMappings)
                    {
                        mapping.RemapFields();
                        if (!ValidateFieldMapping(mapping)) validationResult = false;
                    }
                    MessageBox.Show("Remapping complete");
                }
                else
                {
                    validationResult = false;
                }
            }

            return validationResult;
        }

        /// <summary>
        /// A mapping is broken when any of its field mappings lacks a source or a destination
        /// field. A mapping with no field mappings passes.
        /// </summary>
        public bool ValidateFieldMapping(IEntityMapping em)
        {
            IFieldMapping[] fms = em.GetAllFieldMappings();

            foreach (IFieldMapping fm in fms)
            {
                IMappableField from = fm.Source;
                IMappableField to = fm.Destination;

                if (from == null || to == null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rules, in order: not empty; none of @ . , space !; no leading digit; no punctuation or
        /// symbol character; not already a method name in the open project. The underscore counts
        /// as connector punctuation for char.IsPunctuation, so "get_Name" is rejected.
        /// </summary>
        public bool ValidateMethodName(string name, out string errorMessage)
        {
            if (name.Length == 0)
            {
                errorMessage = Common.Properties.Resources.MethodNameRequired;
                return false;
            }

            if (name.IndexOfAny(new char[] { '@', '.', ',', ' ', '!' }) > -1)
            {
                errorMessage = string.Format(Common.Properties.Resources.MethodNameInvalid, name);
                return false;
            }

            if (char.IsDigit(name[0]))
            {
                errorMessage = string.Format(Common.Properties.Resources.MethodNameInvalid, name);
                return false;
            }

            foreach (char c in name.ToCharArray())
            {
                if (char.IsPunctuation(c) || char.IsSymbol(c))
                {
                    errorMessage = string.Format(Common.Properties.Resources.MethodNameInvalid, name);
                    return false;
                }
            }

            if (CurrentProject != null)
            {
                if (CurrentProject.FindMethodByName(name) != null)
                {
                    errorMessage = StringMessages.MethodNameExistsError;
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// Dots are allowed only as separators: no leading dot and no "..". Every other character
        /// must be free of punctuation and symbols. So "My.Data" passes, while "My..Data", "1Data",
        /// ".Data" and "My-Data" all fail. Null or empty fails before any indexing.
        /// </summary>
        public bool ValidateNamespace(string ns, out string errorMessage)
        {
            if (string.IsNullOrEmpty(ns))
            {
                errorMessage = string.Format(Common.Properties.Resources.NamespaceInvalid, ns);
                return false;
            }

            if (ns.IndexOfAny(new char[] { '@', ',', ' ', '!' }) > -1)
            {
                errorMessage = string.Format(Common.Properties.Resources.NamespaceInvalid, ns);
                return false;
            }

            if (char.IsDigit(ns[0]) || Object.Equals('.', ns[0]))
            {
                errorMessage = string.Format(Common.Properties.Resources.NamespaceInvalid, ns);
                return false;
            }
            if (ns.Contains(".."))
            {
                errorMessage = string.Format(Common.Properties.Resources.NamespaceInvalid, ns);
                return false;
            }
            foreach (char c in ns.Replace(".",string.Empty).ToCharArray())
            {
                if (char.IsPunctuation(c) || char.IsSymbol(c))
                {
                    errorMessage = string.Format(Common.Properties.Resources.NamespaceInvalid, ns);
                    return false;
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// A trailing ".dll" is removed before checking, case-sensitively, so "Lib.dll" becomes
        /// "Lib" but "Lib.DLL" and "Lib.dll.bak" are kept. The input ".dll" becomes empty and gets
        /// the required-name message. After that, dots and other punctuation are allowed, apart
        /// from @ , space ! and "..".
        /// </summary>
        public bool ValidateAssemblyName(string name, out string errorMessage)
        {
            //fix for bug#876 pick up raw DLL name from Project file
            if (name.Contains(".dll"))
            {
                int ind = name.LastIndexOf(".dll");
                //strip the file extension only when it ends the name...
                if (ind >= name.Length - 4) name = name.Substring(0, ind);
            }

            if (string.IsNullOrEmpty(name))
            {
                errorMessage = Common.Properties.Resources.AssemblyNameRequired;
                return false;
            }

            if (name.IndexOfAny(new char[] { '@', ',', ' ', '!' }) > -1)
            {
                errorMessage = string.Format(Common.Properties.Resources.AssemblyNameInvalid, name);
                return false;
            }

            if (char.IsDigit(name[0]))
            {
                errorMessage = string.Format(Common.Properties.Resources.AssemblyNameInvalid, name);
                return false;
            }
            if (name.Contains(".."))
            {
                errorMessage = string.Format(Common.Properties.Resources.AssemblyNameInvalid, name);
                return false;
            }
            errorMessage = "";
            return true;
        }

        public bool ValidateClassName(string className, out string errorMessage)
        {
            if (className.Length == 0)
            {
                errorMessage = StringMessages.ClassNameRequired;
                return false;
            }

            if (className.IndexOfAny(new char[] { '@', '.', ',', ' ', '!' }) > -1)
            {
                errorMessage = StringMessages.InvalidClassNameError;
                return false;
            }

            if (char.IsDigit(className[0]))
            {
                errorMessage = StringMessages.InvalidClassNameError;
                return false;
            }

            foreach (char c in className.ToCharArray())
            {
                if (char.IsPunctuation(c) || char.IsSymbol(c))
                {
                    errorMessage = StringMessages.InvalidClassNameError;
                    return false;
                }
            }

            MappingProjectManager manager = ServiceManager.GetService("MappingProjectManager") as MappingProjectManager;
            IComplexTypeField field;

            if (CurrentProject != null)
            {
                foreach (IEntityMapping m in CurrentProject.GetAllMappings())
                {
                    if (IsManagedComplexType(m, out field))
                    {
                        if (field != null)
                        {
                            if (field.FieldName.Equals(className))
                            {
                                errorMessage = StringMessages.ClassNameExistsError;
                                return false;
                            }
                        }
                    }
                }

                foreach (IClassSettings settings in CurrentProject.ClassSettingsCollection)
                {
                    if (settings.Name.ToLower().Equals(className.ToLower()))
                    {
                        errorMessage = StringMessages.ClassNameExistsError;
                        return false;
                    }
                }
            }

            errorMessage = "";
            return true;
        }

        /// <summary>
        /// The settings become current first, because InitializeProject and ConnectToDatabase read
        /// them. The connection result is not used, so the project is created and "Project.Created"
        /// is published even when connecting fails.
        /// </summary>
        public void CreateNewProject(IDatabaseProjectSettings projectSettings)
        {
            CurrentProject = projectSettings;

            //Perform Project Initialization..
            InitializeProject();
            ConnectToDatabase();

            SystemEvent evt = new SystemEvent("Project.Created");
            evt.AddArgument("ProjectSettings", CurrentProject);
            PublishSubscribeManager.GetService().Publish(evt);
        }

        /// <summary>
        /// Three stages: field-mapping validation, query validation, then generation of database
        /// code and managed-type code files. Each failed validation returns false. A security or
        /// access-denied error during generation is shown and reported, yet the method still
        /// returns true. Other exceptions pass to the caller.
        /// </summary>
        public bool GenerateCode()
        {
            InfoMessage("Validating Field Mappings...");
            if (!ValidateFieldMappings())
            {
                InfoMessage("Field Mapping validation failed!");
                return false;
            }
            InfoMessage("Field Mapping validation successful");
            InfoMessage("Validating Queries...");
            if (ValidateQueries()) 
            {
                try
                {
                    DatabaseToTypeCodeGenerator dbGenerator = new DatabaseToTypeCodeGenerator(CurrentProject);
                    dbGenerator.GenerateCode();
                    ManagedTypeService.CreateCodeFilesForAllManagedTypes();
                }
                catch (System.Security.SecurityException ex)
                {
                    MessageBox.Show(string.Format("{0}\n\nPlease contact your Administrator.", ex.Message), ex.GetType().Name, MessageBoxButtons.OK);
                    InfoMessage("Code generation failed.");
                }
                catch (UnauthorizedAccessException ex)
                {
                    MessageBox.Show(string.Format("{0}\n\nPlease contact your Administrator.", ex.Message), ex.GetType().Name, MessageBoxButtons.OK);
                    InfoMessage("Code generation failed.");
                }
            }
            else
            {
                InfoMessage("Query validation failed.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Status text goes out as an "Info" event with a "Message" argument, and GenerateCode and
        /// ValidateQueries report their progress this way.
        /// </summary>
        protected void InfoMessage(string message)
        {
            SystemEvent ev = new SystemEvent("Info");
            ev.AddArgument("Message",message);
            PublishSubscribeManager.GetService().Publish(ev);
        }
        
        /// <summary>
        /// Parses each mapping's query without storing the result, unlike TriageDomainChanges. It
        /// keeps going after an error so every failing query gets its own "Error" event, and
        /// returns false if any query failed.
        /// </summary>
        public bool ValidateQueries()
        {
            bool retVal = true;
            foreach (IEntityMapping m in CurrentProject.GetAllMappings())
            {
                string error="";
                
                if (m.EntityMappingType == EntityMappingType.QueryToType)
                {
                    IQueryToComplexType mapping = m as IQueryToComplexType;
                    //Parse Query...
                    using (QueryParser qp = QueryParser.GetQueryParser(mapping.SourceQuery.QueryType))
                    {
                        qp.ParseQuery(mapping.SourceQuery.QueryText, out error);
                        if (error.Length > 0)
                        {
                            retVal = false;
                            SystemEvent evt = new SystemEvent("Error");
                            ErrorMessage em = new ErrorMessage("", error, 0, 0, mapping.FieldName);
                            evt.AddArgument("ErrorMessage", em);
                            PublishSubscribeManager.GetService().Publish(evt);
                        }
                    }
                }
                else if (m.EntityMappingType == EntityMappingType.TypeToQuery)
                {
                    IComplexTypeToQuery mapping = m as IComplexTypeToQuery;
                    //Parse Query...
                    using (QueryParser qp = QueryParser.GetQueryParser(mapping.DestinationQuery.QueryType))
                    {
                        qp.ParseQuery(mapping.DestinationQuery.QueryText, out error);
                        if (error.Length > 0)
                        {
                            retVal = false;
                            SystemEvent evt = new SystemEvent("Error");
                            ErrorMessage em = new ErrorMessage("", error, 0, 0, mapping.FieldName);
                            evt.AddArgument("ErrorMessage", em);
                            PublishSubscribeManager.GetService().Publish(evt);
                        }
                    }
                }
            }

            InfoMessage("Query Validation Completed.");
            return retVal;
        }

        /// <summary>
        /// Returns true when there are no managed types, so a project without them never fails this
        /// step.
        /// </summary>
        public bool CompileCodeForManagedTypes()
        {
            if (ManagedTypeService.HasManagedTypes())
                return ManagedTypeService.CompileManagedTypes();

            return true;
        }

        /// <summary>
        /// Managed types are compiled first, and the generated database code is compiled only if
        /// that succeeded. The first check always passes, because the flag starts as true.
        /// </summary>
        public bool CompileCode()
        {
            bool compileResult = true;
            if (compileResult)
            {
                compileResult = CompileCodeForManagedTypes();
            }
            if (compileResult)
            {
                DatabaseToTypeCodeGenerator dbGenerator = new DatabaseToTypeCodeGenerator(CurrentProject);
                compileResult = dbGenerator.CompileCode();
            }
            return compileResult;
        }

        /// <summary>
        /// Sets the namespace on every class, skipping null entries, with no validation and no
        /// event.
        /// </summary>
        public void ChangeClassNameSpace(string aNamespace)
        {
            foreach (IClassSettings classSettings in CurrentProject.ClassSettingsCollection.GetAllSettings())
            {
                if (classSettings != null)
                {
                    classSettings.Namespace = aNamespace;
                }
            }
        }


        /// <summary>
        /// Validation includes the uniqueness check, so renaming a mapping to its current name
        /// throws DesignTimeException. Every mapping with the id is renamed, and a single
        /// "Project.Mapping.Renamed" event carries the last one matched. An unknown id changes
        /// nothing and publishes nothing.
        /// </summary>
        public void ChangeMappingName(string mappingId, string newName, bool renameMethodAlso)
        {
            string errMsg = string.Empty;
            if (!ValidateMappingName(newName, out errMsg))
            {
                throw new DesignTimeException(errMsg);
            }
            
            IEntityMapping mapping = null;

            foreach(IEntityMapping m in CurrentProject.GetAllMappings())
            {
                if (m.IdField.Value == mappingId)
                {
                    mapping = m;
                    m.FieldName = newName;
                }
            }

            //Inform subscribers of name change..
            if (mapping != null)
            {
                SystemEvent ev = new SystemEvent("Project.Mapping.Renamed");
                ev.AddArgument("ProjectSettings", CurrentProject);
                ev.AddArgument("Mapping", mapping);
                PublishSubscribeManager.GetService().Publish(ev);
            }
        }

        /// <summary>
        /// Renames only the first method, across all classes, whose mapping reference has this id.
        /// It also points that reference at the project's own mapping instance and marks the
        /// project as needing a build. It returns false, with msg holding the reason, for an
        /// invalid name; it also returns false when the id or the method is not found.
        /// </summary>
        public bool ChangeMethodName(string mappingId, string newName, out string msg)
        {
            if (ValidateMethodName(newName, out msg))
            {
                IEntityMapping mapping = CurrentProject.FindMappingById(mappingId);

                if (mapping != null)
                {
                    foreach (IClassSettings settings in CurrentProject.ClassSettingsCollection.GetAllSettings())
                    {
                        if (settings != null)
                        {
                            foreach (IMethodSettings methodSettings in settings.Methods)
                            {
                                if (methodSettings.MappingReference != null && methodSettings.MappingReference.IdField.Value == mappingId)
                                {
                                    //This method setting is the one for the changed mapping...
                                    methodSettings.MappingReference = mapping;
                                    methodSettings.Name = newName;

                                    RequiresBuild = true;

                                    SystemEvent evt = new SystemEvent("Project.Method.Renamed");
                                    evt.AddArgument("MethodSetting", methodSettings);
                                    PublishSubscribeManager.GetService().Publish(evt);

                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
            
        }


        private bool IsManagedComplexType(IEntityMapping e, out IComplexTypeField complexType)
        {
            complexType = null;
            if (e.EntityMappingType == EntityMappingType.QueryToType)
            {
                complexType = ((QueryToComplexType)e).DestinationComplexType;
            }
            else if (e.EntityMappingType == EntityMappingType.TypeToQuery)
            {
                complexType = ((ComplexTypeToQuery)e).SourceComplexType;
            }

            if (complexType != null)
            {
                return complexType.IsAutogenerated;
            }

            return false;
        }

        public IClassSettings CreateClassSettings(IComplexTypeField complexType)
        {
            if (complexType == null) return null;
            if (CurrentProject != null)
            {
                IDotNetRuntime rt = complexType.FieldRuntimeInfo;
                string codeFileSubscript = CurrentProject.Language == LanguageType.CSharp ? "cs" : "vb";
                FileInfo codeFile = new FileInfo(
                    CurrentProject.OutputPath + "\\" + (complexType.IsAutogenerated ? "Objects\\": String.Empty) + complexType.FieldName + "." + codeFileSubscript);
                CodeFileSettings settings = new CodeFileSettings(complexType.FieldName, string.Empty, string.Empty, codeFileSubscript, codeFile, true);
                return new ClassSettings(complexType.FieldName, String.Empty, rt.NameSpace, settings);
            }
            return null;
        }

        /// <summary>
        /// "A.B.C" gives "C". A name with no dot, or whose first dot is at index 0 (such as ".C"),
        /// is returned unchanged.
        /// </summary>
        internal string GetLastNameInPath(string aDottedName)
        {
            if (aDottedName.IndexOf('.') > 0)
            {
                string[] temp = aDottedName.Split('.');
                return temp[temp.Length - 1];
            }
            return aDottedName;
        }

        /// <summary>
        /// Considers only the mappings that use the old type. A mapping counts as broken as soon as
        /// one of its complex-side field keys, reduced to its last dotted segment, matches no field
        /// name of the new type (case-sensitive). For example, the key "Order.Total" needs a field
        /// named "Total". The break keeps a mapping from being listed twice.
        /// </summary>
        public IList<IEntityMapping> GetAllMappingsThatBreakOnComplexType(IComplexTypeField oldComplexType, IComplexTypeField newComplexTypeField)
        {
            IList<IEntityMapping> entityMappings = new List<IEntityMapping>();
            IList<IEntityMapping> mappingsToCheck = GetAllMappingsThatContainComplexType(oldComplexType);
            foreach (IEntityMapping mapping in mappingsToCheck)
            {
                IFieldMapping[] fieldMappings = mapping.GetAllFieldMappings();
                foreach (IFieldMapping fieldMapping in fieldMappings)
                {
                    bool found = false;
                    // The key on the complex-type side is the destination key for QueryToType and
                    // the source key otherwise.
                    string fieldKey = mapping.EntityMappingType == EntityMappingType.QueryToType ? fieldMapping.DestinationFieldKey : fieldMapping.SourceFieldKey;
                    IMappableField[] fields = newComplexTypeField.GetAllMappableFields();
                    foreach (IMappableField field in fields)
                    {
                        if (field.FieldName.Equals(GetLastNameInPath(fieldKey)))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        entityMappings.Add(mapping);
                        break;
                    }
                }
            }

            return entityMappings;
        }

        /// <summary>
        /// Two complex types count as the same when their FieldRuntimeInfo objects are equal, using
        /// whatever Equals that runtime-info type defines.
        /// </summary>
        public IList<IEntityMapping> GetAllMappingsThatContainComplexType(IComplexTypeField aComplexType)
        {
            IEntityMapping[] allMappings = CurrentProject.GetAllMappings();

            IList<IEntityMapping> Mappings = new List<IEntityMapping>();
            
            foreach(IEntityMapping m in allMappings)
            {
                IComplexTypeField ctf = null;
                if (m.EntityMappingType == EntityMappingType.QueryToType)
                {
                    ctf = ((QueryToComplexType) m).DestinationComplexType;
                }
                else if (m.EntityMappingType == EntityMappingType.TypeToQuery)
                {
                    ctf = ((ComplexTypeToQuery) m).SourceComplexType;
                }

                if (ctf != null)
                {
                    if (ctf.FieldRuntimeInfo.Equals(aComplexType.FieldRuntimeInfo))
                        Mappings.Add(m);
                }

            }

            return Mappings;
        }

        /// <summary>
        /// Returns false when the mapping is unknown, has no complex side, the name fails
        /// class-name validation (its message is shown), or the user declines. The user is asked
        /// only when more than one mapping uses the type, and the list is comma-joined with no
        /// trailing comma.
        /// </summary>
        public bool ChangeTypeName(string mappingId, string newName)
        {
            string errMsg = string.Empty;
            IEntityMapping m = CurrentProject.FindMappingById(mappingId);
            if (m != null)
            {
                IComplexTypeField ct = null;
                if (m.EntityMappingType == EntityMappingType.QueryToType)
                {
                    ct = ((QueryToComplexType) m).DestinationComplexType;
                }
                else if (m.EntityMappingType == EntityMappingType.TypeToQuery)
                {
                    ct = ((ComplexTypeToQuery) m).SourceComplexType;
                }

                if (ct != null)
                {
                    if (!ValidateClassName(newName, out errMsg))
                    {
                        MessageBox.Show(errMsg);
                        return false;
                    }

                    IList<IEntityMapping> mappings = GetAllMappingsThatContainComplexType(ct);
                    if (mappings.Count > 1)
                    {
                        StringBuilder builder = new StringBuilder();
                        int i = 0;
                        foreach(IEntityMapping em in mappings)
                        {
                            builder.Append(em.FieldName);
                            i++;
                            if (i < mappings.Count) builder.Append(",");
                        }
                        var res = MessageBox.Show("The Mappings: " + builder.ToString() + " Will be affected", "Do you want to proceed?", MessageBoxButtons.YesNo);
                        if (res == DialogResult.No)
                            return false;
                    }

                    ct.FieldName = newName;
                    // The full class name is the runtime namespace plus the new name:
                    // "Shop.Models" and "Invoice" give "Shop.Models.Invoice".
                    ct.FieldRuntimeInfo.ClassName = ct.FieldRuntimeInfo.NameSpace + "." + newName;
                    IClassSettings cs = CreateClassSettings(ct);

                    SystemEvent ev = new SystemEvent("Project.Type.Name.Changed");
                    ev.AddArgument("ComplexTypeField", ct);
                    PublishSubscribeManager.GetService().Publish(ev);

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Refuses always-available assemblies with an error dialog. Any other reference whose file
        /// name matches, ignoring case, is removed, with one "Project.Reference.Removed" event per
        /// removal, so duplicates under different folders all go. Only the file name of the
        /// computed relative path takes part in the match.
        /// </summary>
        internal void RemoveReference(string aReferenceFileName)
        {
            FileInfo fInfo = new FileInfo(aReferenceFileName);
            if (automaticImports.Contains(fInfo.Name))
            {
                MessageBox.Show(fInfo.Name + " is a required assembly.", "Cannot remove", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            string relativePath = FileUtils.GetRelativePath(fInfo.FullName, new FileInfo(CurrentProject.Path).DirectoryName);
            FileInfo refFileInfo = new FileInfo(relativePath);
            // A snapshot array is used because matching entries are removed from References inside
            // the loop.
            string[] refs =  CurrentProject.LibrarySettings.References.ToArray();
            foreach (string reference in refs)
            {
                FileInfo refFileInfob = new FileInfo(reference);
                
                if (refFileInfob.Name.Equals(refFileInfo.Name, StringComparison.InvariantCultureIgnoreCase))
                {
                    //remove any reference that is in the library set...
                    CurrentProject.LibrarySettings.References.Remove(reference);
                    SystemEvent evt = new SystemEvent("Project.Reference.Removed");
                    evt.AddArgument("ProjectSettings", CurrentProject);
                    evt.AddArgument("FileName", refFileInfob.FullName);
                    PublishSubscribeManager.GetService().Publish(evt);
                    
                    
                }
            }
        }

        /// <summary>
        /// Replaces the query on the mapping's query side and rebuilds its field mappings. The
        /// event name embeds the mapping id, so id "42" publishes
        /// "Project.Mapping.42.Query.Comitted", spelled exactly so, which lets subscribers listen
        /// to one mapping. An unknown id returns without publishing.
        /// </summary>
        public void CommitQuery(IQueryEntity iQueryEntity, string mappingId)
        {
            IEntityMapping mapping = CurrentProject.FindMappingById(mappingId);
            if (mapping == null) return;
            if(mapping.EntityMappingType == EntityMappingType.QueryToType)
            {
                IQueryToComplexType qtc = (IQueryToComplexType)mapping;
                qtc.SourceQuery = iQueryEntity;
            }
            else if (mapping.EntityMappingType == EntityMappingType.TypeToQuery)
            {
                IComplexTypeToQuery ctq = (IComplexTypeToQuery) mapping;
                ctq.DestinationQuery = iQueryEntity;
            }

            if(mapping!=null)mapping.RemapFields();

            SystemEvent ev = new SystemEvent(string.Format("Project.Mapping.{0}.Query.Comitted", mappingId));
            ev.AddArgument("ProjectSettings", CurrentProject);
            ev.AddArgument("QueryEntity", iQueryEntity);
            ev.AddArgument("Mapping",mapping);
            PublishSubscribeManager.GetService().Publish(ev);

        }

        /// <summary>
        /// Renames the connection info passed in and publishes "Project.DatabaseConnection.Renamed"
        /// with the current project.
        /// </summary>
        internal void ChangeDatabaseConnectionName(IDatabaseConnectionInfo iDbconnectionInfo, string newName)
        {
            iDbconnectionInfo.ConnectionName = newName;

            SystemEvent evt = new SystemEvent("Project.DatabaseConnection.Renamed");
            evt.AddArgument("ProjectSettings", CurrentProject);
            evt.AddArgument("DatabaseConnectionInfo", iDbconnectionInfo);
            PublishSubscribeManager.GetService().Publish(evt);
        }

        /// <summary>
        /// Updates the class name, its code-file name and the code-file path, which becomes
        /// ProjectOutputPath + "\" + name + "." + its extension. There is no name validation.
        /// </summary>
        public void ChangeClassName(IClassSettings iClassSettings, string newName)
        {
            iClassSettings.Name = newName;
            iClassSettings.ClassCodeFileSettings.Name = newName;
            iClassSettings.ClassCodeFileSettings.CodeFileDiskAttribute =
                new FileInfo(ProjectOutputPath + "\\" + iClassSettings.ClassCodeFileSettings.Name + "." + iClassSettings.ClassCodeFileSettings.FileSubscript);
            
            SystemEvent evt = new SystemEvent("Project.Class.Renamed");
            evt.AddArgument("ProjectSettings", CurrentProject);
            evt.AddArgument("ClassSettings", iClassSettings);
            PublishSubscribeManager.GetService().Publish(evt);
        }

        public void ChangeProjectName(string value)
        {
            CurrentProject.Name = value;
            FileInfo fi = new FileInfo(new FileInfo(CurrentProject.Path).Directory + "\\" + value + ".xmp");
            CurrentProject.Path = fi.FullName;

            InitializeProject();

            SystemEvent evt = new SystemEvent("Project.Renamed");
            evt.AddArgument("ProjectSettings", CurrentProject);
            PublishSubscribeManager.GetService().Publish(evt);
        }

        /// <summary>
        /// The file a stored reference names: references are kept relative to the project file's
        /// folder; a rooted one stays as it is.
        /// </summary>
        public string GetReferencePath(string reference)
        {
            return Path.Combine(new FileInfo(CurrentProject.Path).DirectoryName, reference);
        }

        /// <summary>
        /// A relative reference is looked up by file name alone in the project file's folder, so
        /// any folder part of the reference is dropped. If that file does not exist, whether rooted
        /// or not, the bin location from BuildProjectAssemblyPath is used, and the result may still
        /// not exist.
        /// </summary>
        public FileInfo GetResolvedPath(string reference)
        {
            FileInfo result = new FileInfo(reference);
            if (!Path.IsPathRooted(reference))
            {
                result = new FileInfo(Path.GetFullPath(Path.Combine(new FileInfo(CurrentProject.Path).DirectoryName, result.Name)));
            }
            // try the bin folder if not found...
            if (!result.Exists)
            {
                result = new FileInfo(FileUtils.BuildProjectAssemblyPath(CurrentProject.BinPath, result.Name));
            }
            return result;
        }

        /// <summary>
        /// Sets the mapping's complex side. For QueryToType it also updates the return type of the
        /// mapping's method and publishes a destination event; TypeToQuery publishes a source
        /// event. CleanReferences then drops assemblies that no mapping still needs. The fields are
        /// rebuilt and auto-mapped against the new type, and "Project.ManagedType.Reassigned"
        /// follows. It returns false only when the id is unknown.
        /// </summary>
        public bool AssignTypeToMapping(IComplexTypeField ct, string mappingId)
        {
            IEntityMapping mapping = CurrentProject.FindMappingById(mappingId);
            if(mapping == null) return false;
            
            if (mapping.EntityMappingType == EntityMappingType.QueryToType)
            {
                ((IQueryToComplexType)mapping).DestinationComplexType = ct;
                IMethodSettings ms = CurrentProject.FindMethodForMapping(mappingId);
                ms.ReturnType = new ReturnTypeSettings(ct.FieldName, String.Empty, ct.FieldRuntimeInfo);
                SystemEvent ev = new SystemEvent("Project.Mapping.Destination.Assigned");
                ev.AddArgument("MappingId", mappingId);
                ev.AddArgument("ComplexTypeField", ct);
                PublishSubscribeManager.GetService().Publish(ev);
            }
            else if (mapping.EntityMappingType == EntityMappingType.TypeToQuery)
            {
                ((IComplexTypeToQuery) mapping).SourceComplexType = ct;
                SystemEvent ev = new SystemEvent("Project.Mapping.Source.Assigned");
                ev.AddArgument("MappingId", mappingId);
                ev.AddArgument("ComplexTypeField", ct);
                PublishSubscribeManager.GetService().Publish(ev);
            }
            
            CleanReferences();

            mapping.RemapFields();
            AutoMap(mapping);

            SystemEvent sev = new SystemEvent("Project.ManagedType.Reassigned");
            PublishSubscribeManager.GetService().Publish(sev);
            return true;
        }

        /// <summary>
        /// Reassigns the type to every mapping whose complex side has equal runtime info. Any
        /// mapping that is not QueryToType is treated as an IComplexTypeToQuery. A failed
        /// assignment is reported as an "Info" message and does not stop the loop.
        /// </summary>
        public void AssignTypeToMapping(IComplexTypeField aComplexType)
        {
            if (aComplexType == null) throw new ArgumentNullException("aComplexType");
            IEntityMapping[] mappings = CurrentProject.GetAllMappings();

            foreach (IEntityMapping m in mappings)
            {
                bool isToBeChanged = false;
                if (m.EntityMappingType == EntityMappingType.QueryToType)
                {
                    if(((IQueryToComplexType)m).DestinationComplexType.FieldRuntimeInfo.Equals(aComplexType.FieldRuntimeInfo)) isToBeChanged = true;
                }
                else
                {
                    if (((IComplexTypeToQuery)m).SourceComplexType.FieldRuntimeInfo.Equals(aComplexType.FieldRuntimeInfo)) isToBeChanged = true;
                }

                if (isToBeChanged)
                {
                    bool ret = AssignTypeToMapping(aComplexType, m.IdField.Value);
                    if(!ret) InfoMessage("Failed to assign type to mapping with Name " +m.FieldName);
                }
            }
           
        }

        /// <summary>
        /// Matches ValidateMappingName's signature, so that method can be handed to other code as a
        /// name validator.
        /// </summary>
        public delegate bool ValidateMappingNameDelegate(string MappingName, out string errorMessage);
    }
}

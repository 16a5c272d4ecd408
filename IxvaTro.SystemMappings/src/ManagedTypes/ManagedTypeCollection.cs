using System;
using System.CodeDom.Compiler;
using System.CodeDom;
using System.Collections.Generic;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.EventsUtil;
using Common;
using IxvaTro.SystemMappings.Collections.Interfaces;
using Common.Types;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Common.Interfaces;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using System.IO;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Exceptions;
using System.Reflection;
using System.Collections;
using System.Runtime.CompilerServices;

namespace IxvaTro.SystemMappings.ManagedTypes
{
    /// <summary>
    /// Used to store a set of mappings that consist of complex types and queries
    /// </summary>
    /// <remarks>
    /// This collection is used either at runtime or design time. The design time iterates through a collection of mappings 
    /// and adds a query to managed type maping for each. The run time builds the assembly from the design time method and reproduces the 
    /// managed type collection for the matching mappings.
    /// </remarks>
    public class ManagedTypeCollection<T> : IManagedTypeCollection<T> where T : IEntityMapping
    {
        /// <summary>
        /// Used to describe the method signature for performing an action on a managed type
        /// </summary>
        /// <param name="aManagedType">
        /// The managed type to perform the action on
        /// </param>
        /// <param name="anEntityMapping">
        /// The entity mapping that is associated with the managed type
        /// </param>
        /// <param name="aLanguageType">
        /// The language that the managed type code will be
        /// </param>
        /// <param name="anyVar">
        /// A user defined helper variable
        /// </param>
        /// <returns>
        /// True: End iteration
        /// False: Continue iteration.
        /// </returns>
        /// <remarks>
        /// This delegated method is used to iterate through a series of mappings and apply a delegate to each mapping.
        /// The delegate determine what to do with each mapping
        /// which allows us to share common code logic while determining the output for the database or MCS when we 
        /// iterate over the mapping set
        /// </remarks>
        protected delegate bool ProcessComplexManagedType(IQueryEntityToComplexManagedType aManagedType,
                                                             IEntityMapping anEntityMapping, LanguageType aLanguageType, Object anyVar);

        protected delegate void ProcessComplexTypeField(IComplexTypeField ctf);


        private IProjectSettings projectSettings;    
        private string outputPath;
        private string compilationPath;
        private IList<IManagedType> managedTypes = new List<IManagedType>();
        private IQueryEntityToComplexManagedType currentManagedType = null;
        private EventManager eventManager = new EventManager();

        /// <summary>
        /// Delegate called when creating a collection of managed types from the mappings.
        /// </summary>
        /// <param name="aManagedType">
        /// The type that will be Marshaled to complex type
        /// </param>
        /// <param name="anEntityMapping">
        /// The mapping
        /// </param>
        /// <param name="aLanguageType">
        /// The language code will be written in
        /// </param>
        /// <param name="anyVar"></param>
        /// <returns>
        /// False continue iteration.
        /// </returns>
        protected bool AddQueryEntityToComplexManagedType( IQueryEntityToComplexManagedType aManagedType,
            IEntityMapping anEntityMapping, LanguageType aLanguageType, Object anyVar)
        {
            ManagedTypes.Add(aManagedType);
            CurrentManagedType = aManagedType;
            CurrentManagedType.Language = aLanguageType;
            return false;
        }

        protected bool BuildAllComplexTypeFieldsDel(IQueryEntityToComplexManagedType aManagedType,
            IEntityMapping anEntityMapping, LanguageType aLanguageType, Object anyVar)
        {
            // anyVar must be the list passed in by BuildAllComplexTypes; with any other caller the
            // cast yields null and the Add below throws.
            IList<IComplexTypeField> complexTypes = anyVar as IList<IComplexTypeField>;

            // The namespace and language come from the project settings here, overriding the
            // language the iteration passed in.
            aManagedType.ClassInformation.Namespace = ProjectSettings.ManagedTypeManagement.Namespace;
            aManagedType.Language = ProjectSettings.Language;

            IComplexTypeField ctf = aManagedType.BuildComplexType();
            if (ctf != null)
                complexTypes.Add(ctf);
            
            return false;
        }

        /// <summary>
        /// Used to look through a set of mappings and find the appropriate mapping to use in building a complex type field
        /// </summary>
        protected bool SetComplexManagedType(IQueryEntityToComplexManagedType aManagedType,
            IEntityMapping anEntityMapping, LanguageType aLanguageType, Object anyVar)
        {
            //reset
            CurrentManagedType = null;

            // anyVar must be a non-null mapping id string, otherwise the Equals call below throws
            // a NullReferenceException.
            String mappingID = anyVar as string;

            // Returning true stops IterateMappingCollection at the first matching mapping, so
            // CurrentManagedType holds that match; when nothing matches it stays null because of
            // the reset above.
            if (mappingID.Equals(anEntityMapping.IdField.Value))
            {
                CurrentManagedType = aManagedType;
                CurrentManagedType.Language = aLanguageType;
                CurrentManagedType.ClassInformation.Namespace = ProjectSettings.ManagedTypeManagement.Namespace;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Iterates through a mapping collection and finds the mapping that corresponds to the aMappingID variable
        /// variable it will build the managed type for that mapping
        /// </summary>
        protected void IterateMappingCollection(ProcessComplexManagedType aDelegate,
            IEntityMappingCollection<T> aMappingCollection, Object aVar)
        {
            // Only query-to-complex-type and complex-type-to-query mappings are considered; other
            // mapping types leave both values null and are skipped.
            T[] mappings = aMappingCollection.GetAllMappings();
            foreach (T mapping in mappings)
            {
                IComplexTypeField complexType = null;
                IQueryEntity query = null;
                if (mapping.EntityMappingType == EntityMappingType.QueryToType)
                {
                    // The as casts assume the mapping type flag matches the interface; a mismatch
                    // gives null and the property read throws.
                    IQueryToComplexType complexType2Entity = mapping as IQueryToComplexType;
          
                    complexType = complexType2Entity.DestinationComplexType;
                    query = complexType2Entity.SourceQuery;
                }
                else if (mapping.EntityMappingType == EntityMappingType.TypeToQuery)
                {
                    IComplexTypeToQuery complexType2Entity = mapping as IComplexTypeToQuery;

                    complexType = complexType2Entity.SourceComplexType;
                    query = complexType2Entity.DestinationQuery;
                }

                if (complexType != null && query != null)
                {
                    //Only auto generated types get a managed type built for them
                    if (complexType.IsAutogenerated)
                    {
                        /*************************************************************************************
                         * The complex type field built from the Query containes syntax to help it determine 
                         * the actual type of generated complex type class inhereted from the original class that was use to 
                         * instantiate the complex type in the diagram
                         **************************************************************************************/
                        IDotNetRuntime implementedType = complexType.FieldRuntimeInfo;

                        // Any language other than CSHARP is written with a "vb" extension.
                        string extension = (ProjectSettings.Language == LanguageType.CSharp) ? "cs" : "vb";

                        // The file path is OutputPath plus the field name, for example
                        // "C:\Proj\Objects\Order.cs", so two mappings with the same field name
                        // share one source file.
                        CodeFileSettings info = new CodeFileSettings(complexType.FieldName, string.Empty, 
                            string.Empty, extension, new FileInfo(OutputPath + "\\" + complexType.FieldName + "." + extension), true); ;

                        ClassSettings classInfo = new ClassSettings(complexType.FieldName,
                            string.Empty, ProjectSettings.ManagedTypeManagement.Namespace, info);


                        /*****************************************************************************
                         * Create a new type to represent the managed type with the same fields as the 
                         * implemented type
                         *****************************************************************************/
                        IQueryEntityToComplexManagedType destination3 =
                            new QueryEntityToComplexManagedType( query, classInfo,
                            ProjectSettings.Language, ProjectSettings.ManagedTypeManagement.TypesLibrary.Name, 
                            complexType, mapping.EntityMappingType, mapping.IdField.Value);
                        
                        //do something with this new type...
                        if (aDelegate(destination3, mapping, ProjectSettings.Language, aVar))
                            break; 
                    }
                }
            }
        }



        /// <summary>
        /// The directory to place the compiled source code into.
        /// </summary>
        public String OutputPath
        {
            get { return outputPath; }
            // The setter appends "\Objects", so assigning "C:\Proj" stores "C:\Proj\Objects";
            // assigning the value read back from the getter nests a second "\Objects".
            set { outputPath = value + "\\Objects"; ; }
        }

        /// <summary>
        /// The directory to place the compiled source code into.
        /// </summary>
        public String CompilationPath
        {
            get { return compilationPath; }
            set { compilationPath = value;}
        }

        /// <summary>
        /// The complext type marshaled from the last mapping being parsed
        /// </summary>
        public IQueryEntityToComplexManagedType CurrentManagedType
        {
            get { return currentManagedType; }
            set { currentManagedType = value; }
        }

        /// <summary>
        /// Gets the specified Managed Types by index
        /// </summary>
        public IManagedType this[int index]
        {
            // Out-of-range indexes return null rather than throwing, and the setter silently
            // ignores them.
            get { if (index < managedTypes.Count && index >= 0) return managedTypes[index]; return null; }
            set { if (index < managedTypes.Count && index >= 0) managedTypes[index] = value; }

        }

        /// <summary>
        /// Gets the number of ManagedTypes in collection
        /// </summary>
        public int Count
        {
            get { return managedTypes.Count; }
        }

        /// <summary>
        /// Initializes a managed type collection from the mapping collection
        /// </summary>
        public void InitializeFromMappings(IEntityMappingCollection<T> aMappingCollection)
        {
            //first clear the managed types
            ManagedTypes.Clear();

            IterateMappingCollection(new ProcessComplexManagedType(AddQueryEntityToComplexManagedType), aMappingCollection, null);
        }

        /// <summary>
        /// Finds the Mapping in the collection that corresponds to the mapping id parameter and 
        /// build the complex typ marshaler for the mapping
        /// </summary>
        public IComplexTypeField CreateComplexTypeForMapping(IEntityMappingCollection<T> aMappingCollection, String aMappingID)
        {
            // The search also leaves CurrentManagedType set for later callers; it is null when no
            // mapping with this id was found.
            IterateMappingCollection(new ProcessComplexManagedType(SetComplexManagedType), aMappingCollection, aMappingID);

            if (CurrentManagedType != null)
            {
                CurrentManagedType.ClassInformation.Namespace = ProjectSettings.ManagedTypeManagement.Namespace;
                CurrentManagedType.Language = ProjectSettings.Language;
                return CurrentManagedType.BuildComplexType();
            }
            return null;
        }

        /// <summary>
        /// Only call this method after you have called initialize from mappings.  This loops through 
        /// and call the build complext type on each mapping.
        /// </summary>
        public IComplexTypeField[] BuildAllComplexTypes(IEntityMappingCollection<T> aMappingCollection)
        {
            IList<IComplexTypeField> complextTypes = new List<IComplexTypeField>();
            // Each complex type is appended in mapping order, and nulls returned by
            // BuildComplexType are left out, so the array can be shorter than the mapping count.
            IterateMappingCollection(new ProcessComplexManagedType(this.BuildAllComplexTypeFieldsDel), aMappingCollection, complextTypes);
            IComplexTypeField[] retval = new IComplexTypeField[complextTypes.Count];
            int i = 0;
            foreach (IComplexTypeField field in complextTypes)
            {
                retval[i++] = field;
            }
            return retval;
            
        }

        protected void ChangeRuntime(IComplexTypeField ctf) {
            if (ctf != null && ctf.IsAutogenerated)
            {
                DotNetRuntime implementedType = new DotNetRuntime(ProjectSettings.ManagedTypeManagement.TypesLibrary.Name,
                                                                    ProjectSettings.ManagedTypeManagement.Namespace + "." + ctf.FieldName);
                ctf.FieldRuntimeInfo = implementedType;
            }
        }

        protected void ProcessComplexTypes(IEntityMappingCollection<T> aMappingCollection, ProcessComplexTypeField del)
        {
            T[] mappings = aMappingCollection.GetAllMappings();
            foreach (T mapping in mappings)
            {
                IComplexTypeField complexType = null;
                IQueryEntity query = null;
                if (mapping.EntityMappingType == EntityMappingType.QueryToType)
                {
                    IQueryToComplexType complexType2Entity = mapping as IQueryToComplexType;

                    complexType = complexType2Entity.DestinationComplexType;
                    query = complexType2Entity.SourceQuery;
                }
                else if (mapping.EntityMappingType == EntityMappingType.TypeToQuery)
                {
                    IComplexTypeToQuery complexType2Entity = mapping as IComplexTypeToQuery;
                    complexType = complexType2Entity.SourceComplexType;
                    query = complexType2Entity.DestinationQuery;
                }
                // The delegate is called for every mapping, including ones of other types where
                // complexType is null, so it must handle a null argument.
                del(complexType);
            }
        }


        /// <summary>
        /// Similar to BuildAllComplexTypes, but rather than returning a set of complex types, it changes the runtime of the 
        /// complex type.  Generally used in conjunction when you know that all the mappings already have a complex type
        /// in the collection and just need to change the runtime for this collection to what they should be.
        /// to reference the projects managed type.
        /// </summary>
        public void ModifyManagedTypeRuntimes(IEntityMappingCollection<T> aMappingCollection)
        {
            ProcessComplexTypes(aMappingCollection, new ProcessComplexTypeField(this.ChangeRuntime));
        }


        /// <summary>
        /// Add a ManagedType
        /// </summary>
        public void AddManagedType(IManagedType aManagedType)
        {
            managedTypes.Add(aManagedType);
        }

        /// <summary>
        /// Remove a selectedManagedType
        /// </summary>
        public bool RemoveManagedType(IManagedType aManagedType)
        {
            return managedTypes.Remove(aManagedType);
        }


        /// <summary>
        /// Compiles the managed types in this collection to the compilation dir in the project directory setting
        /// </summary>
        public bool CompileAllManagedTypes(IEntityMappingCollection<T> aMappingCollection)
        {
            bool retval = true;
            try
            {
                bool debugSymbols = ProjectSettings.ManagedTypeManagement.TypesLibrary.DebugSymbols;
                string dllName = ProjectSettings.ManagedTypeManagement.TypesLibrary.Name;
                // ".dll" is appended only when missing, so "Types" and "Types.dll" both produce
                // "Types.dll".
                dllName = (dllName.EndsWith(".dll") ? dllName : dllName + ".dll");

                // The provider is looked up by the enum member's name, so each LanguageType name
                // must be a language name CodeDom recognises.
                CodeDomProvider provider = CodeDomProvider.CreateProvider(Enum.GetName(typeof(LanguageType), ProjectSettings.Language));

                CompilerParameters compilerParams = new CompilerParameters();

                //The generated dll will have debugging symbols embedded into it.
                compilerParams.IncludeDebugInformation = debugSymbols;

                // Set the assembly file name to generate.
                compilerParams.OutputAssembly = this.CompilationPath + "\\" + dllName;


                //Generate in memory
                compilerParams.GenerateInMemory = true;

                InfoMessage("Building " + compilerParams.OutputAssembly);

                //Delete the Assembly if it exists
                if (File.Exists(compilerParams.OutputAssembly))
                {
                    File.Delete(compilerParams.OutputAssembly);
                }
                
                /***********************************************************
                 * Get all the file names in question
                 ***********************************************************/
                IList<String> filenames = BuildFilesToCompile(aMappingCollection);
                // remove any un matching source files
                DeleteDangledFiles(filenames);

                CompilerResults results = provider.CompileAssemblyFromFile(compilerParams,
                    ((List<String>)filenames).ToArray());

                // Errors also holds warnings; only errors fail the build.
                if (results.Errors.HasErrors)
                {
                    InfoMessage("Build Failed");
                    retval = false;

                    
                    foreach (CompilerError ce in results.Errors)
                    {
                        ErrorMessage(ce);                         
                    }
                }
                else
                {
                    InfoMessage( "Managed Types Build Succeeded" );
                }

                // The provider is disposed only on the success path; if an exception is thrown it
                // is not disposed.
                provider.Dispose();
                provider = null;
            }
            catch (Exception e)
            {
                // Any exception becomes one error message with no file or position, and the method
                // returns false instead of throwing.
                ErrorMessage( new CompilerError("", 0, 0, "", e.Message) );
                retval = false;
            }

            return retval;
        }

        /// <summary>
        /// This methods checks all managed types to determine if they have been modified from the source
        /// code files. If this has occured it writes the changes to the source code.
        /// </summary>
        public void WriteSourceFilesFromSource()
        {
            int count = managedTypes.Count;
            // The count is read once, so managed types added during the loop are not written.
            for (int i = 0; i < count; ++i)
            {
                this[i].WriteSourceFileFromSource();
            }
        }

        /// <summary>
        /// This methods checks all managed types to determine if they have been modified from the destination code
        /// code. If this has occured it overwrites this information to the source code file.
        /// </summary>
        public void WriteSourceFilesFromDestination()
        {
            int count = managedTypes.Count;
            for (int i = 0; i < count; ++i)
            {
                this[i].WriteSourceFileFromDestination();
            }
        }

        /// <summary>
        /// Writes out the Complex Managed type field from a query entity with only its Data members.
        /// </summary>
        /// <param name="aQueryEntity">
        /// The QueryEntity to base the the code on.
        /// </param>
        /// <param name="aLanguageType">
        /// The language this code is writtin in.
        /// </param>
        /// <param name="aClassName">
        /// The name of the class.
        /// </param>
        /// <returns>
        /// A complet complex type field
        /// </returns>
        public IComplexTypeField BuildComplexType(IQueryEntity aQueryEntity, LanguageType aLanguageType, 
            String aClassName, EntityMappingType anEntityMappingType)
        {
        	
            IDotNetRuntime runtime = new DotNetRuntime(ProjectSettings.ManagedTypeManagement.TypesLibrary.Name,
                                                                    ProjectSettings.ManagedTypeManagement.Namespace + "." + aClassName);

            string extension = (aLanguageType == LanguageType.CSharp) ? "cs" : "vb";
            CodeFileSettings cfs = new CodeFileSettings(aClassName, string.Empty, string.Empty, extension, new FileInfo(OutputPath + "\\" + aClassName + "." + extension), true);
            IClassSettings classInfo = new ClassSettings(aClassName, "", ProjectSettings.ManagedTypeManagement.Namespace, cfs);
                        
            // The managed type is built with no complex type and no mapping id, so only the
            // query's data members shape the class.
            IQueryEntityToComplexManagedType ectomt = new QueryEntityToComplexManagedType(aQueryEntity, classInfo, 
                aLanguageType, ProjectSettings.ManagedTypeManagement.TypesLibrary.Name, null, anEntityMappingType, null);

            return ectomt.BuildComplexType();
        }

        /// <summary>
        /// This method create all the code for the managed types based on there
        /// source code information
        /// </summary>
        public void CreateCodeFilesForAllManagedTypes(IEntityMappingCollection<T> aMappingCollection)
        {
            // The collection is rebuilt from the mappings first, so managed types that were added
            // by hand are discarded.
            InitializeFromMappings(aMappingCollection);
            foreach (IManagedType type in ManagedTypes)
            {
                try
                {
                    type.WriteSourceFileFromDestination();
                }
                catch (ManagedTypeCodeCreationException e)
                {
                    SystemEvent se = new SystemEvent("CodeGenerator.NotCompileCode", GetType().Name);
                    se.AddArgument("ManagedTypeException", e);
                    PublishSubscribeManager.GetService().Publish(se);
                }
            }
        }


        /// <summary>
        /// This method creates the code for the mapping with the matching id
        /// </summary>
        /// <remarks>An exeption is thrown if the mapping id is not found</remarks>
        public void CompileCodeForMapping(IEntityMappingCollection<T> aMappingCollection, string aMappingID)
        {
            // This relies on SetComplexManagedType resetting CurrentManagedType, so a stale value
            // from earlier calls cannot be written.
            IterateMappingCollection(new ProcessComplexManagedType(SetComplexManagedType), aMappingCollection, aMappingID);

            if (CurrentManagedType != null)
                CurrentManagedType.WriteSourceFileFromDestination();
            else
            {
                throw new ManagedTypeException("Cannot find mapping to generate code for");
            }
        }

        #region Used for testing

        protected void InfoMessage(string message)
        {
            SystemEvent info = new SystemEvent("Info", GetType().Name);
            info.AddArgument("Message", message);
            EventManagerLog.AddInfoEvent(info);
        }

        protected void ErrorMessage(CompilerError message)
        {
            SystemEvent info = new SystemEvent("Error", GetType().Name);
            ErrorMessage msg = new ErrorMessage(message.ErrorNumber, message.ErrorText, message.Line, message.Column, message.FileName);
            msg.IsWarning = message.IsWarning;
            info.AddArgument("ErrorMessage", msg);
            EventManagerLog.AddErrorEvent(info);
        }

        protected void DeleteDangledFiles(IList<string> files)
        {

            try
            {
                // Every file directly in OutputPath whose full path is not in the list is removed,
                // whatever its extension.
                DirectoryInfo info = new DirectoryInfo(OutputPath);
                FileInfo[] fileInfos = info.GetFiles();
                IList<FileInfo> notInProject = new List<FileInfo>();
                foreach (FileInfo fi in fileInfos)
                {
                    bool found = false;
                    foreach (String file in files)
                    {
                        // The comparison is exact and case-sensitive, so a path that differs only
                        // in case is treated as unknown and deleted.
                        if (file.Equals(fi.FullName))
                        {
                            found = true;
                            break;
                        }
                    }

                    // if we don't recognize the file delete it
                    if (!found)
                    {
                        notInProject.Add(fi);
                    }
                }

                // Files are collected first and deleted afterwards so the directory listing is not
                // changed while it is being scanned.
                foreach (FileInfo fi in notInProject)
                {
                    fi.Delete();
                }
            }
            catch (Exception)
            {
                this.InfoMessage("Failed to remove unused file(s)..");
            }

        }

        /// <summary>
        /// Return all the files for this set of managed types
        /// </summary>
        /// <returns></returns>
        protected IList<string> BuildFilesToCompile(IEntityMappingCollection<T> aMappingCollection)
        {
            InitializeFromMappings(aMappingCollection);
            IList<String> retval = new List<String>(ManagedTypes.Count);

            // Types that share a file path (same field name) are listed once, because passing a
            // file twice to the compiler would duplicate its classes.
            IDictionary<string, bool> uniqueFile = new Dictionary<string, bool>();
            foreach (IManagedType aType in ManagedTypes)
            {
                // get the full name
                string fileName = aType.ClassInformation.ClassCodeFileSettings.CodeFileDiskAttribute.FullName;
                if (!uniqueFile.ContainsKey(fileName))
                {
                    retval.Add(fileName);
                    uniqueFile.Add(fileName, true);
                }
            }
            uniqueFile.Clear();
            return retval;
        }

        protected IList<CodeTypeDeclaration> BuildClassesCodeFromSource()
        {
            int count = managedTypes.Count;
            IList<CodeTypeDeclaration> retval = new List<CodeTypeDeclaration>(count);
            for (int i = 0; i < count; ++i)
            {
                retval.Add(this[i].BuildClassCodeFromSource());
            }
            return retval;
        }
        #endregion


        #region properties

        /// <summary>
        /// Gets a list of ManagedTypes
        /// </summary>
        protected IList<IManagedType> ManagedTypes
        {
            get { return managedTypes; }
            set { managedTypes = value; }
        }

        /// <summary>
        /// Gets the event manager responsible for event handlers.
        /// </summary>
        public EventManager EventManagerLog
        {
            get { return eventManager; }
            set { eventManager = value; }
        }

        public IProjectSettings ProjectSettings
        {
            get { return projectSettings; }
            set { projectSettings = value; }
        }

        #endregion
	}
}

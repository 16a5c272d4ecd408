/*
 * Turns project settings into generated source files, Visual Studio project and solution files,
 * and a compiled assembly, using CodeDOM. GenerateCode walks every class setting: it builds a
 * compile unit, namespace and partial class, adds the property hook, one method per method setting
 * and a connection property, then writes one source file per class. It then writes the project
 * files. CompileCode runs afterwards and rebuilds the same source file paths from OutputPath,
 * class name and language, so it only finds files that GenerateCode has already written. Progress
 * and errors become events that are stored in the event manager and also published.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;
using Common;
using Common.Interfaces;
using Common.Types;
using DBCommon;
using EventFramework.EventsUtil;

using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;


using System.Reflection;
using Services.CodeGenerationService.CodeGenerator.Interfaces;

using System.Data;
using System.Windows.Forms;

#endregion


namespace Services.CodeGenerationService.CodeGenerator
{
    /// <summary>
    /// Base service that generates, writes and compiles code from project settings.
    /// </summary>
    public abstract class CodeGenerator : BusinessApplicationService, ISystemCodeGenerator
    {
        /// <summary>
        /// Every Info and Error event that InfoMessage and ErrorMessage raise is stored here.
        /// EventManagerLog can swap it out.
        /// </summary>
        private EventManager eventManager = new EventManager();

        /// <summary>
        /// Constructor 
        /// </summary>
        public CodeGenerator(IProjectSettings projectSettings)
            : base()
        {

        }

        #region "Properties"

        /// <summary>
        /// IManagedTypeService
        /// </summary>
        protected Services.ManagedTypeService.Interfaces.IManagedTypeService ManagedTypeService
        {
            get
            {
                // The service is looked up again on each access. The `as` cast yields null if the
                // registered service does not implement the interface.
                return ServiceManager.GetService("ManagedTypeService") as Services.ManagedTypeService.Interfaces.IManagedTypeService;
            }
        }

        /// <summary>
        /// The base returns null, so GenerateCode does nothing and CompileCode returns false unless
        /// a subclass supplies settings. Every other member reads language, paths and names from
        /// here.
        /// </summary>
        protected virtual IProjectSettings SystemProjectSettings
        {
            get { return null; }
        }

        #endregion

        #region "BusinessApplicationService Interface"

        public override void InitService()
        {
            // noop
        }

        public override void StopService()
        {
        }

        #endregion

        #region "Code Generation Implementation"

        protected virtual CodeNamespace GenerateCodeForNamespace(string namespaceName)
        {
            CodeNamespace targetNamespace = new CodeNamespace(namespaceName);
            return targetNamespace;
        }

        /// <summary>
        /// The list is keyed by namespace, so imports come out sorted by key. A duplicate key in
        /// Add would throw, which is why AddImport checks ContainsKey first.
        /// </summary>
        protected virtual SortedList<string, string> GenerateImportStatements(IClassSettings cs)
        {
            SortedList<string, string> codeImports = new SortedList<string, string>();

            codeImports.Add("System", "System");
            codeImports.Add("System.Data", "System.Data");
            codeImports.Add("System.Collections", "System.Collections");

            // The generics namespace is imported only when the project asks for generics, and the
            // VisualBasic namespace only for VB output.
            if (SystemProjectSettings.UseGenerics)
            {
                codeImports.Add("System.Collections.Generic", "System.Collections.Generic");
            }

            if (SystemProjectSettings.Language == LanguageType.VB)
            {
                codeImports.Add("Microsoft.VisualBasic", "Microsoft.VisualBasic");
            }

            return codeImports;
        }

        protected virtual CodeCompileUnit GenerateCodeForCompileUnit(IClassSettings cs)
        {
            CodeCompileUnit targetUnit = new CodeCompileUnit();
            return targetUnit;
        }

        protected virtual CodeTypeDeclaration GenerateCodeForInterface(IClassSettings cs)
        {
            // The interface name is the class name with an "I" prefix, so a class setting named
            // "Customer" gives "ICustomer". The three comment lines wrap the setting's comment in
            // a doc-comment summary.
            CodeTypeDeclaration interfaceClass = new CodeTypeDeclaration("I" + cs.Name);
            interfaceClass.IsInterface = true;
            interfaceClass.Comments.Add(new CodeCommentStatement("<summary>", true));
            interfaceClass.Comments.Add(new CodeCommentStatement(cs.Comment, true));
            interfaceClass.Comments.Add(new CodeCommentStatement("</summary>", true));
            return interfaceClass;
        }

        protected virtual CodeTypeDeclaration GenerateCodeForClass(IClassSettings cs)
        {
            CodeTypeDeclaration targetClass = new CodeTypeDeclaration(cs.Name);
            // The class is emitted as partial.
            targetClass.IsPartial = true;
            targetClass.Comments.Add(new CodeCommentStatement("<summary>", true));
            targetClass.Comments.Add(new CodeCommentStatement(cs.Comment, true));
            targetClass.Comments.Add(new CodeCommentStatement("</summary>", true));
            return targetClass;
        }

        public virtual void AddMembers(CodeTypeDeclaration targetClass, IClassSettings cs)
        {
            ISettingsCollection<IMethodSettings> methodSettings = cs.Methods;
        }


        #endregion

        #region "ICodeGenerationEngine Members"

        public virtual void GenerateCode()
        {

            if (SystemProjectSettings == null) return;

            InfoMessage("Generating Code...");

            // Each class setting goes through the same pipeline. The namespace is created anew for
            // each unit, so every written file has exactly one namespace. WriteCodeToFile depends
            // on that when it adds VB imports to Namespaces[0].
            ISettingsCollection<IClassSettings> classSettings = SystemProjectSettings.ClassSettingsCollection;

            foreach (IClassSettings cs in classSettings)
            {
                CodeCompileUnit targetUnit = GenerateCodeForCompileUnit(cs);
                CodeNamespace targetNamespace = GenerateCodeForNamespace(SystemProjectSettings.NameSpace);
                targetUnit.Namespaces.Add(targetNamespace);

                CodeTypeDeclaration targetClass = GenerateCodeForClass(cs);
                targetNamespace.Types.Add(targetClass);

                // This is an overridable hook and is empty in the base. It runs before the methods
                // are added, so properties come first in the generated class.
                GenerateCodeForProperties(targetClass);

                foreach (IMethodSettings ms in cs.Methods.GetAllSettings())
                {
                    targetClass.Members.Add(GenerateCodeForMethod(ms));
                }

                // The connection field and property are added last, after the methods, and just
                // before the unit is written.
                GenerateConnectionProperty(targetClass);

                WriteCodeToFile(targetUnit, cs);
            }

            // Project and solution files are written once, after all class files.
            GenerateStudioProject();

            InfoMessage("Code Generation Complete.");
        }

        protected CodeMemberProperty CreateMemberProperty(string aPropertyName, Type propertyType, bool hasGet, bool hasSet, string aFieldName)
        {
            // The accessors read and write this.<aFieldName>. The caller must add a field with
            // that name, as GenerateConnectionProperty does before calling here.
            CodeMemberProperty memberProp = new CodeMemberProperty();
            memberProp.Name = aPropertyName;
            memberProp.Attributes = MemberAttributes.Public;

            memberProp.Type = new CodeTypeReference(propertyType);

            memberProp.HasGet = hasGet;
            memberProp.HasSet = hasSet;

            // A statement would turn its accessor on again, so only the accessors asked for get a
            // body.
            if (hasGet)
                memberProp.GetStatements.Add(new CodeMethodReturnStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), aFieldName)));
            if (hasSet)
                memberProp.SetStatements.Add(new CodeAssignStatement(new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), aFieldName), new CodePropertySetValueReferenceExpression()));

            return memberProp;
        }

        protected void GenerateConnectionProperty(CodeTypeDeclaration aTargetClass)
        {
            var memberField = new CodeMemberField();
            string connectionFieldName = "connection";
            // The field type is given as the bare name "IDbConnection". It resolves in generated
            // code through the System.Data import that GenerateImportStatements always adds.
            memberField.Type = new CodeTypeReference("IDbConnection");
            memberField.Name = connectionFieldName;
            memberField.Attributes = MemberAttributes.Private;
            aTargetClass.Members.Add(memberField);

            string connectionPropertyName = "DBConnection";
            CodeMemberProperty memberProp = CreateMemberProperty(connectionPropertyName, typeof(System.Data.IDbConnection), true, true, connectionFieldName);
            aTargetClass.Members.Add(memberProp);
        }


        protected void GenerateStudioProject()
        {
            var studioProj = new XsltServices.XsltServices();
            string studioProjXml = "";
            // The extension is "csproj" for C# and "vbproj" for every other language. The same
            // extension is used for the managed-types project below.
            string extension = (SystemProjectSettings.Language == LanguageType.CSharp) ? "csproj" : "vbproj";
            studioProj.CreateCsProj(SystemProjectSettings, out studioProjXml);
            using (var sw = new StreamWriter(SystemProjectSettings.OutputPath + "\\" + SystemProjectSettings.Name + "." + extension))
            {
                sw.WriteLine(studioProjXml);
            }

            // generate a separate .csproj if there are managed types
            if (ManagedTypeService.HasManagedTypes())
            {
                string managedTypeStudioProjXml = "";
                studioProj.CreateCsProj(SystemProjectSettings.ManagedTypeManagement, SystemProjectSettings.LibrarySettings.VsOutputVersion, out managedTypeStudioProjXml);
                // The managed-types project is named after the library name up to its first dot,
                // so a library "Types.dll" gives "Types.csproj".
                string managedTypeLib = SystemProjectSettings.ManagedTypeManagement.TypesLibrary.Name.Split(('.'))[0];
                using (var mt_sw = new StreamWriter(SystemProjectSettings.OutputPath + "\\" + managedTypeLib + "." + extension))
                {
                    mt_sw.WriteLine(managedTypeStudioProjXml);
                }

            }

            // generate an .sln
            string solutionXml = "";
            // The solution file is named after the project, the same as the main project file.
            studioProj.CreateSln(SystemProjectSettings, out solutionXml);
            using (var sw = new StreamWriter(SystemProjectSettings.OutputPath + "\\" + SystemProjectSettings.Name + ".sln"))
            {
                sw.WriteLine(solutionXml);
            }
        }

        protected virtual void GenerateCodeForProperties(CodeTypeDeclaration classDeclaration)
        {

        }

        /// <summary>
        /// Each method gets only a doc-comment summary, a name and its modifiers, and no body
        /// statements.
        /// </summary>
        protected virtual CodeMemberMethod GenerateCodeForMethod(IMethodSettings ms)
        {
            var retVal = new CodeMemberMethod();
            retVal.Comments.Add(new CodeCommentStatement("<summary>", true));
            retVal.Comments.Add(new CodeCommentStatement(ms.Comment, true));
            retVal.Comments.Add(new CodeCommentStatement("</summary>", true));
            retVal.Name = ms.Name;
            // CodeDOM emits a public instance method as virtual unless Final is set. So instance
            // methods get Final and come out non-virtual, while static methods get Static.
            if (ms.IsStatic)
                retVal.Attributes = MemberAttributes.Public | MemberAttributes.Static;
            else
                retVal.Attributes = MemberAttributes.Public | MemberAttributes.Final;

            return retVal;
        }

        /// <summary>
        /// Writes the compile unit to a source file in the output path.
        /// </summary>
        /// <param name="targetCodeCompileUnit"></param>
        /// <param name="classSettings"></param>
        public virtual void WriteCodeToFile(CodeCompileUnit targetCodeCompileUnit, IClassSettings classSettings)
        {
            // The provider is chosen by the enum member's name, for example "CSharp" or "VB".
            // Those same names pick the file extension below.
            var provider = CodeDomProvider.CreateProvider(Enum.GetName(typeof(LanguageType), SystemProjectSettings.Language));
            var options = new CodeGeneratorOptions();
            options.BracingStyle = "C";

            string extension = string.Empty;
            if (SystemProjectSettings.Language == LanguageType.CSharp)
            {
                extension = "cs";
            }
            else if (SystemProjectSettings.Language == LanguageType.VB)
            {
                extension = "vb";
            }

            // create the directory
            if (!Directory.Exists(SystemProjectSettings.OutputPath))
            {
                // The output directory is created here, on the first class file. Later writers in
                // this class that use OutputPath rely on that.
                Directory.CreateDirectory(SystemProjectSettings.OutputPath);
            }

            using (var sw = new StreamWriter(SystemProjectSettings.OutputPath + "\\" + classSettings.Name + "." + extension))
            {

                // Generate using statements for the file
                foreach (string importStatement in GenerateImportStatements(classSettings).Values)
                {
                    // C# using lines are written straight into the stream ahead of the provider
                    // output. For VB, the imports are added to the unit's first namespace instead,
                    // so the VB provider emits them itself.
                    if (SystemProjectSettings.Language == LanguageType.CSharp)
                    {
                        sw.WriteLine("using " + importStatement + ";");
                    }
                    else
                    {
                        targetCodeCompileUnit.Namespaces[0].Imports.Add(new CodeNamespaceImport(importStatement));
                    }
                }

                provider.GenerateCodeFromCompileUnit(targetCodeCompileUnit, sw, options);
            }

            // The written file's path is recorded on the class setting. It is the same path that
            // CompileCode rebuilds later.
            classSettings.ClassCodeFileSettings = new CodeFileSettings();
            classSettings.ClassCodeFileSettings.CodeFileDiskAttribute = new FileInfo(SystemProjectSettings.OutputPath + "\\" + classSettings.Name + "." + extension);

        }

        #endregion 

        #region "Logging"
        /// <summary>
        /// Replacing the manager sends every later Info and Error event to the new instance. Events
        /// stored earlier stay with the old one.
        /// </summary>
        public EventManager EventManagerLog
        {
            get { return eventManager; }
            set { eventManager = value; }
        }


        #endregion

        #region Code Building Utility Functions
        /// <summary>
        /// 
        /// </summary>
        /// <param name="codeImports"></param>
        /// <param name="complexFl"></param>
        protected void WalkComplexGraphAndAddImports(SortedList<string, string> codeImports, IComplexTypeField complexFl)
        {
            // Imports are added for the field's own runtime type and for its derived instance. The
            // walk then recurses into every nested complex field. Duplicates are dropped by
            // AddImport.
            IDotNetRuntime runTimeInfo = complexFl.FieldRuntimeInfo as IDotNetRuntime;

            AddImport(codeImports, runTimeInfo);

            // if the concrete instance is defined, add a reference
            if (complexFl.DerivedInstanceRuntimeInfo != null && !string.IsNullOrEmpty(complexFl.DerivedInstanceRuntimeInfo.AssemblyName) && !string.IsNullOrEmpty(complexFl.DerivedInstanceRuntimeInfo.Class))
            {
                AddImport(codeImports, complexFl.DerivedInstanceRuntimeInfo);
            }

            IMappableField[] mappableFields = complexFl.GetAllMappableFields();
            foreach (IMappableField aMappableField in mappableFields)
            {
                if (aMappableField is IComplexTypeField)
                {
                    IComplexTypeField nestedComplexTypeDef = aMappableField as IComplexTypeField;
                    WalkComplexGraphAndAddImports(codeImports, nestedComplexTypeDef);
                }
            }
        }

        protected void AddImport(SortedList<string, string> importsList, IDotNetRuntime aRunTime)
        {
            // A namespace is added only once. An empty namespace is skipped.
            if (!importsList.ContainsKey(aRunTime.NameSpace) && !string.IsNullOrEmpty(aRunTime.NameSpace))
            {
                importsList.Add(aRunTime.NameSpace, aRunTime.NameSpace);
            }
        }

        /// <summary>
        /// 
        /// Adds any library references (in the rare case that the
        /// current assembly being published references a custom assembly)
        /// 
        /// </summary>
        public virtual void BuildReferences(CompilerParameters compileParams)
        {
            // References whose name starts with "system", ignoring case, are added as given. Any
            // other reference is resolved to a full path through the mapping project manager.
            MappingProjectManager mgr = ServiceManager.GetService<MappingProjectManager>("MappingProjectManager");
            foreach (string reference in SystemProjectSettings.LibrarySettings.References)
            {

                // XXX - hack for dll refs that reference system namespaces
                if (!reference.StartsWith("system", StringComparison.InvariantCultureIgnoreCase))
                {
                    FileInfo inputFileInfo = mgr.GetResolvedPath(reference);

                    bool refExists = false;
                    // This is a duplicate check by file name only, ignoring case. If an entry such
                    // as "Lib.dll" is already referenced, a second "Lib.dll" from a different
                    // folder is not added.
                    foreach (string ca in compileParams.ReferencedAssemblies)
                    {
                        FileInfo refFileInfo = new FileInfo(reference);
                        FileInfo caFileInfo = new FileInfo(ca);
                        if (refFileInfo.Name.Equals(caFileInfo.Name, StringComparison.InvariantCultureIgnoreCase))
                        {
                            refExists = true;
                        }
                    }

                    if (!refExists)
                    {
                        compileParams.ReferencedAssemblies.Add(inputFileInfo.FullName);
                    }
                }
                else
                {
                    compileParams.ReferencedAssemblies.Add(reference);
                }
            }

            // add the managed types lib to ensure that it is loaded at runtime also
            if (ManagedTypeService.HasManagedTypes())
            {
                // The managed types library is referenced from BinPath. CompileCode's copy loop
                // then treats it like any other referenced assembly.
                compileParams.ReferencedAssemblies.Add(SystemProjectSettings.BinPath + "\\" + SystemProjectSettings.ManagedTypeManagement.TypesLibrary.Name);
            }
        }

        public virtual bool CompileCode()
        {
            bool result = true;

            // Without settings there is nothing to build, so it reports failure.
            if (SystemProjectSettings == null) return false;

            try
            {
                CodeDomProvider compiler = CodeDomProvider.CreateProvider(SystemProjectSettings.Language.ToString());

                CompilerParameters compileParams = new CompilerParameters();
                compileParams.IncludeDebugInformation = SystemProjectSettings.LibrarySettings.DebugSymbols;
                // The output assembly lands in BinPath under the library name. Any existing file
                // there is deleted before the build.
                compileParams.OutputAssembly = SystemProjectSettings.BinPath + "\\" + SystemProjectSettings.LibrarySettings.Name;
                compileParams.GenerateInMemory = true;
                compileParams.TreatWarningsAsErrors = false;

                #region Compiler References

                InfoMessage("Building " + compileParams.OutputAssembly);

                // Delete old file
                if (File.Exists(compileParams.OutputAssembly))
                {
                    File.Delete(compileParams.OutputAssembly);
                }

                // References are collected before the copy loop below, which walks the same
                // ReferencedAssemblies list.
                BuildReferences(compileParams);
                #endregion

                #region Source Files
                List<string> sourceFiles = new List<string>();
                // Source paths are rebuilt from OutputPath, class name and language, matching the
                // names WriteCodeToFile used. Each class yields one file.
                foreach (var cs in SystemProjectSettings.ClassSettingsCollection.GetAllSettings())
                {
                    FileInfo csFile = null;

                    #region VB.NET
                    if (SystemProjectSettings.Language == LanguageType.VB)
                    {
                        {
                            csFile = new FileInfo(SystemProjectSettings.OutputPath + "\\" + cs.Name + ".vb");
                        }
                    }
                    #endregion

                    #region C#
                    else if (SystemProjectSettings.Language == LanguageType.CSharp)
                    {
                        csFile = new FileInfo(SystemProjectSettings.OutputPath + "\\" + cs.Name + ".cs");

                    }
                    #endregion

                    sourceFiles.Add(csFile.FullName);
                }
                #endregion

                // copy the referenced assemblies into the bin path so they resolve at runtime
                var mgr = ServiceManager.GetService<MappingProjectManager>("MappingProjectManager");
                // Every referenced assembly whose path does not contain "System" is resolved and
                // copied into BinPath, overwriting any earlier copy. This check is case-sensitive,
                // unlike the check in BuildReferences.
                foreach (string assmb in compileParams.ReferencedAssemblies)
                {
                    // XXX - hack for dll refs that reference system namespaces
                    if (!assmb.Contains("System"))
                    {
                        FileInfo assmbFileInfo = mgr.GetResolvedPath(assmb);
                        string newPath = SystemProjectSettings.BinPath + "\\" + assmbFileInfo.Name;

                        // A copy is skipped when the resolved file already sits at the destination
                        // path, since copying a file onto itself would fail.
                        if (!assmbFileInfo.FullName.Equals(new FileInfo(newPath).FullName))
                            File.Copy(assmbFileInfo.FullName, newPath, true);
                    }
                }

                CompilerResults cr = compiler.CompileAssemblyFromFile(compileParams, sourceFiles.ToArray());
                // Errors also holds warnings; only errors fail the build.
                if (cr.Errors.HasErrors)
                {
                    InfoMessage("Build Failed");
                    result = false;

                    var compileErrors = new List<string>();
                    // Once there is any error, every entry is reported, warnings included.
                    // ErrorMessage keeps each entry's IsWarning flag.
                    foreach (CompilerError ce in cr.Errors)
                    {
                        this.ErrorMessage(ce);
                    }
                }
                else
                {
                    InfoMessage("Build Succeeded");
                }

                compiler.Dispose();
                compiler = null;

            }
            catch (Exception exc)
            {
                this.ErrorMessage(new CompilerError("", 0, 0, "", exc.Message));
                result = false;
            }

            return result;
        }

        protected void InfoMessage(string message)
        {
            // The event is stored locally and then published, so subscribers and EventManagerLog
            // both see each message.
            EventFramework.IxvaTro.SystemEvents.SystemEvent se = new EventFramework.IxvaTro.SystemEvents.SystemEvent("Info");
            se.AddArgument("Message", message);

            eventManager.AddInfoEvent(se);

            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(se);
        }

        protected void ErrorMessage(CompilerError message)
        {
            EventFramework.IxvaTro.SystemEvents.SystemEvent se = new EventFramework.IxvaTro.SystemEvents.SystemEvent("Error");
            // The error is copied into an ErrorMessage carrying number, text, position, file and
            // warning flag. It travels as the event's "ErrorMessage" argument.
            Common.ErrorMessage er = new Common.ErrorMessage(message.ErrorNumber, message.ErrorText, message.Line, message.Column, message.FileName);
            er.IsWarning = message.IsWarning;

            se.AddArgument("ErrorMessage", er);

            this.eventManager.AddErrorEvent(se);

            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(se);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {

        }
        #endregion
    }
}

/*
 * Runs reflection, mapping execution, name formatting and file copying through an
 * ICrossDomainManager that owns named app domains, here TEMP and REFLECTION. Most public methods
 * pack their inputs into an object array in a fixed order. They then hand that array and a private
 * worker to manager.ExecuteMethod for the TEMP domain. Each worker reads the array by position,
 * loads the target assembly through manager.Load (by name) or manager.LoadFrom (by path), and
 * builds a model from it. Workers publish a "CrossDomain.InvocationException" system event before
 * throwing on a short array or a missing file. The mapping workers capture console output and
 * store it, with the invocation time, in the data of the app domain that runs them.
 * PopulateComplexType creates the REFLECTION domain, rebuilds a complex field tree through it and
 * destroys it again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Text;
using System.Runtime.Remoting;

using BusinessServices.CrossDomainService.Interfaces;

using Common.Interfaces;
using Common.Utilities;

using log4net;

using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Settings.Runtime.Interface;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Exceptions;
using IxvaTro.SystemMappings.Fields;

using IxvaTro.EnterpriseTranformationServer.Data.Fields;

using Services;
using Services.Interfaces;
using Services.CrossDomainService.Interfaces;
using Services.TypeSelectorServices;
using Services.TypeSelectorServices.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;
using Services.CrossDomainService;

using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using System.Data;


namespace BusinessServices.CrossDomainService
{
    /// <summary>
    /// Marked serializable because the instance is the target of every worker delegate handed to
    /// the manager, so it may be copied along with such a delegate.
    /// </summary>
    [Serializable()]
    public class CrossDomainService : BusinessApplicationService, ICrossDomainService
    {
        #region members
        /// <summary>
        /// Created once in the constructor and shared by every method. It creates and destroys the
        /// app domains and performs all assembly loading for the workers.
        /// </summary>
        private ICrossDomainManager manager;
        /// <summary>
        /// Lets one worker use either loading strategy: manager.Load resolves an assembly name,
        /// while manager.LoadFrom takes a file path. An instance travels as the last element of the
        /// argument array and is called with DynamicInvoke.
        /// </summary>
        private delegate Assembly AssemblyLoader(string assembly);
        #endregion

        #region accessors
        private MappingProjectManager MappingProjectService
        {
            // Looked up by name on each access. The "as" cast yields null if the registered
            // service is not a MappingProjectManager. It is only read to get ProjectBinPath in
            // ReflectType(IComplexTypeField, ITypeFilter).
            get { return ServiceManager.GetService("MappingProjectManager") as MappingProjectManager; }
        }
        #endregion

        #region Constructors
        public CrossDomainService()
        {
            this.manager = new CrossDomainManager();
        }
        public override bool IsSingleton { get { return true; } }
        #endregion

        #region public methods

        /// <summary>
        /// Maps the selector to a fresh context object. Any value other than AsyncMappingContext,
        /// including undefined enum values, falls to the default branch and gets a plain
        /// AsyncContext. FireReadMapping uses this when the caller passed no context.
        /// </summary>
        public static AsyncContext GetAsyncContext(AsyncContextType t)
        {
            switch (t)
            {
                case AsyncContextType.AsyncMappingContext: return new AsyncMappingContext();
                case AsyncContextType.AsyncContext:
                default: return new AsyncContext();
            }
        }
        /// <summary>
        /// Any exception from Destroy is caught and discarded, so this call returns normally
        /// whether or not the domain was torn down.
        /// </summary>
        public void KillAppDomain(CrossDomainManager.SupportedAppDomains d)
        {
            
            try
            {
                this.manager.Destroy(d);
            }
            catch
            {
            }
        }
        #region Reflection
        /// <summary>
        /// The reflected type supplies a file path, so the worker is given LoadFrom to load the
        /// assembly from that file.
        /// </summary>
        public IComplexTypeField ReflectType(IReflectedType r, string fieldName, ITypeFilter filter)
        {
            return this.ReflectComplexTypeField(
                r.AssemblyPath,
                r.FullName,
                fieldName,
                filter,
                this.manager.LoadFrom);
        }

        /// <summary>
        /// The runtime supplies an assembly name rather than a path, so the worker is given Load to
        /// resolve it by name.
        /// </summary>
        public IComplexTypeField ReflectType(IDotNetRuntime runtime, string fieldName, ITypeFilter filter)
        {
            return this.ReflectComplexTypeField(
                runtime.AssemblyName,
                runtime.ClassName,
                fieldName,
                filter,
                this.manager.Load);
        }
        /// <summary>
        /// Wraps the worker of the same name. A null filter becomes a default TypeSelectionFilter.
        /// A null result from the manager is replaced with an empty ComplexTypeField, so callers of
        /// both public ReflectType overloads that return IComplexTypeField never receive null.
        /// </summary>
        private IComplexTypeField ReflectComplexTypeField
            (
                string assemblyName,
                string classFullName,
                string fieldName,
                ITypeFilter filter,
                AssemblyLoader loader
            )
        {
            ITypeFilter f = (filter != null) ? filter : new TypeSelectionFilter();
     

            // The order is a contract with the worker: 0 assembly name or path, 1 class full name,
            // 2 field name, 3 filter, 4 loader. The worker rejects arrays with fewer than five
            // elements.
            object[] args = new object[5] { assemblyName, classFullName, fieldName, f, loader };
            
       
            // The method group binds to the one-parameter overload below, because that is the only
            // overload that fits a worker taking the argument array.
            IComplexTypeField result = (IComplexTypeField)this.manager
                    .ExecuteMethod(
                        CrossDomainManager.SupportedAppDomains.TEMP,
                        this.ReflectComplexTypeField,
                        args,
                        false);


            if (result == null) result = new ComplexTypeField();
            
            return result;
        }
        /// <summary>
        /// Runs wherever the manager executes it. It needs at least five elements, otherwise it
        /// publishes an ArgumentException as a system event and throws it. A null filter slot is
        /// replaced by a default TypeSelectionFilter.
        /// </summary>
        private IComplexTypeField ReflectComplexTypeField(object[] args)
        {
            if (args.Length > 4)
            {
                string assemblyName = args[0] as string;
                string classFullName = args[1] as string;
                string fieldName = args[2] as string;
                ITypeFilter f = (args[3] != null) ? args[3] as ITypeFilter : new TypeSelectionFilter(); ;
                AssemblyLoader loader = args[4] as AssemblyLoader;


        
                try
                {
                    // Calls whichever loader the caller chose, passing the name or path from slot
                    // 0.
                    Assembly assembly = loader.DynamicInvoke(assemblyName) as Assembly;
                    // The throw flag makes an absent class raise TypeLoadException instead of
                    // returning null. Only FileNotFoundException is caught below, so that error
                    // reaches the caller unchanged.
                    Type type = assembly.GetType(classFullName, true);
                    ITypeParser parser = new TypeParser(f);

                    


                    IComplexTypeField r = null;
                    // The parser fills the result through the out parameter, filtered by f and
                    // rooted at fieldName.
                    parser.ParseType(type, fieldName, out r);
                    return r;
                    
                }
                catch (FileNotFoundException eNotFound)
                {
                    SystemEvent ex = new SystemEvent("CrossDomain.InvocationException");
                    ex.SetArgument("InvocationException", eNotFound);
                    PublishSubscribeManager.GetService().Publish(ex);
                    throw eNotFound;
                }

            }
            else
            {
                ArgumentException eArg = new ArgumentException("Invalid argument for ReflectComplexTypeField");
                SystemEvent ex = new SystemEvent("CrossDomain.InvocationException");
                ex.SetArgument("InvocationException", eArg);
                PublishSubscribeManager.GetService().Publish(ex);
                throw eArg;
            }
        }
        /// <summary>
        /// Sends the field's runtime assembly name, class name and field name to IsValidImpl and
        /// asks the filter whether that class passes. The boxed result is unboxed to bool.
        /// </summary>
        public bool IsValid(IComplexTypeField type, ITypeFilter filter)
        {
            ITypeFilter f = (filter != null) ? filter : new TypeSelectionFilter();
            object[] args = new object[4] { 
                type.FieldRuntimeInfo.AssemblyName, 
                type.FieldRuntimeInfo.ClassName,
                ((IField)type).FieldName,
                f };

            return (bool)this.manager
                .ExecuteMethod(
                    CrossDomainManager.SupportedAppDomains.TEMP,
                    this.IsValidImpl,
                    args,
                    false);
        }
        /// <summary>
        /// Loads by assembly name with Load. The assembly name, class name, field name and filter
        /// come in slots 0 to 3.
        /// </summary>
        private object IsValidImpl(object[] args)
        {
            if (args.Length >= 3)
            {
                string assemblyName = args[0] as string;
                string classFullName = args[1] as string;
                string fieldName = args[2] as string;
                ITypeFilter f = (args[3] != null) ? args[3] as ITypeFilter : new TypeSelectionFilter();
                try
                {
                    Assembly assembly = this.manager.Load(assemblyName) as Assembly;
                    // Without the throw flag, GetType returns null when the class is absent, and
                    // that null is what the filter receives.
                    Type type = assembly.GetType(classFullName);

                    return f.IsValid(type);
                }
                catch (FileNotFoundException eNotFound)
                {
                    SystemEvent ex = new SystemEvent("CrossDomain.InvocationException");
                    ex.SetArgument("InvocationException", eNotFound);
                    PublishSubscribeManager.GetService().Publish(ex);
                    throw eNotFound;
                }
            }
            else
            {
                ArgumentException e = new ArgumentException("Invalid argument for IsValid");
                SystemEvent ex = new SystemEvent("CrossDomain.InvocationException");
                ex.SetArgument("InvocationException", e);
                PublishSubscribeManager.GetService().Publish(ex);
                throw e;
            }
        }

        /// <summary>
        /// The reflected type's Text is sent as the field name, and the worker loads the assembly
        /// from the type's AssemblyPath.
        /// </summary>
        public IReflectedType ReflectType(IReflectedType type, ITypeFilter filter)
        {
            ITypeFilter f = (filter != null) ? filter : new TypeSelectionFilter();
            object[] args = new object[4] { type.AssemblyPath, type.FullName,type.Text,f };
            return (IReflectedType)this.manager
                .ExecuteMethod(
                    CrossDomainManager.SupportedAppDomains.TEMP,
                    this.ReflectReflectedType,
                    args,
                    false);
        }
        public IReflectedType ReflectType(IComplexTypeField type, ITypeFilter filter)
        {
            // Builds the assembly file path from the project's bin folder and the field's assembly
            // name, so ReflectReflectedType can load it by path.
            string assemblyFile = FileUtils.BuildProjectAssemblyPath(MappingProjectService.ProjectBinPath, type.FieldRuntimeInfo.AssemblyName);
            ITypeFilter f = (filter != null) ? filter : new TypeSelectionFilter();
            object[] args = new object[4] { assemblyFile, type.FieldRuntimeInfo.ClassName, ((IField)type).FieldName, f };
            return (IReflectedType)this.manager
                .ExecuteMethod(
                    CrossDomainManager.SupportedAppDomains.TEMP,
                    this.ReflectReflectedType,
                    args,
                    false);
        }
        /// <summary>
        /// Shared worker for both ReflectType overloads that return IReflectedType. It loads from a
        /// file path (slot 0), finds the class in slot 1 and parses it as the field named in slot
        /// 2.
        /// </summary>
        private IReflectedType ReflectReflectedType(object[] args)
        {
            if (args.Length >= 3)
            {
                string assemblyPath = args[0] as string;
                string fieldType = args[1] as string;
                string fieldName = args[2] as string;
                ITypeFilter f = (args[3] != null) ? args[3] as ITypeFilter : new TypeSelectionFilter();

                try
                {
                    Assembly assembly = this.manager.LoadFrom(assemblyPath);
                    // Without the throw flag, a class that is not in the assembly yields null,
                    // which is then handed to the parser.
                    Type type = assembly.GetType(fieldType);
                    ITypeParser parser = new TypeParser(f);

                    IReflectedType r = null;
                    parser.ParseType(type, fieldName, out r);
                    return r;
                }
                catch (FileNotFoundException eNotFound)
                {
                    SystemEvent ex = new SystemEvent("CrossDomain.InvocationException");
                    ex.SetArgument("InvocationException", eNotFound);
                    PublishSubscribeManager.GetService().Publish(ex);
                    throw eNotFound;
                }
            }
            else
            {
                ArgumentException e = new ArgumentException("Invalid argument for ReflectReflectedType");
                SystemEvent ex = new SystemEvent("CrossDomain.InvocationException");
                ex.SetArgument("InvocationException", e);
                PublishSubscribeManager.GetService().Publish(ex);
                throw e;
            }
        }


        public IReflectedAssembly ReflectProjectBinAssembly(string assemblyName)
        {
            return this.ReflectProjectBinAssembly(assemblyName, new TypeSelectionFilter());
        }
        /// <summary>
        /// Goes through CreateAssemblyViewModel, which loads with Load, so assemblyName is resolved
        /// as an assembly name and not as a file path.
        /// </summary>
        public IReflectedAssembly ReflectProjectBinAssembly(string assemblyName, ITypeFilter filter)
        {
            ITypeFilter f = (filter != null) ? filter : new TypeSelectionFilter();
            object[] args = new object[2] { assemblyName, f };

            IReflectedAssembly model = (IReflectedAssembly)this.manager
                .ExecuteMethod(
                CrossDomainManager.SupportedAppDomains.TEMP,
                this.CreateAssemblyViewModel,
                args,
                false);

            return model;
        }
        /// <summary>
        /// Returns null for an empty array or when slot 0 is not a string. Otherwise it loads the
        /// assembly by name and returns the parser's model of the whole assembly under filter f.
        /// </summary>
        private IReflectedAssembly CreateAssemblyViewModel(object[] args)
        {
            if (args.Length < 1) return null;

            string assemblyPath = args[0] as string;
            ITypeFilter f = (args[1] != null) ? args[1] as ITypeFilter : new TypeSelectionFilter();

            if (assemblyPath != null)
            {
                ITypeParser parser = new TypeParser(f);
                Assembly assembly = this.manager.Load(assemblyPath);
                return parser.ParseAssembly(assembly);
            }
            else return null;
        }
            
        /// <summary>
        /// Sends the reflected type's assembly path. The worker accepts either a path or a name.
        /// </summary>
        public IList<string> GetDependencies(IReflectedType t, bool allLevels)
        {
            object[] args = new object[2] { t.AssemblyPath, allLevels };

            IList<string> dependencies = (IList<string>)this.manager
                .ExecuteMethod(
                CrossDomainManager.SupportedAppDomains.TEMP,
                this.GetDependencies,
                args,
                false);
            return dependencies;
        }
        public IList<string> GetDependencies(string assemblyPath,bool allLevels)
        {
            object[] args = new object[2] { assemblyPath, allLevels };

            IList<string> dependencies = (IList<string>)this.manager
                .ExecuteMethod(
                CrossDomainManager.SupportedAppDomains.TEMP,
                this.GetDependencies,
                args,
                false);
            return dependencies;
        }
        /// <summary>
        /// Slot 0 is an assembly name or path, and slot 1 must be a boxed bool. Any other type
        /// there makes the unboxing throw InvalidCastException.
        /// </summary>
        private IList<string> GetDependencies(object[] args)
        {
            IList<string> dependencies = null;
            
            if (args.Length > 1)
            {
                string assemblyPath = args[0] as string;
                bool allLevels = (bool)args[1];

                Assembly assembly = null;
                // Load is tried first. Any failure falls back to LoadFrom, so the same string
                // works as an assembly name or a file path. An exception from LoadFrom is not
                // caught.
                try
                {
                    assembly = this.manager.Load(assemblyPath);
                }
                catch (Exception)
                {
                    assembly = this.manager.LoadFrom(assemblyPath);
                }
                TypeParser parser = new TypeParser(new TypeSelectionFilter());
                // allLevels is passed to the parser unchanged, with the default filter.
                dependencies = parser.GetReferences(assembly, allLevels);
            }

            // An array with fewer than two elements, or a null list from the parser, both become
            // an empty list, so callers never receive null.
            if (dependencies == null) dependencies = new List<string>();
            return dependencies;
        }
        public IReflectedAssembly ReflectAssemblyFrom(string assemblyFile)
        {
            return this.ReflectAssemblyFrom(assemblyFile, new TypeSelectionFilter());
        }
        /// <summary>
        /// Unlike ReflectProjectBinAssembly, this loads from a file path through
        /// CreateAssemblyViewModelFrom.
        /// </summary>
        public IReflectedAssembly ReflectAssemblyFrom(string assemblyFile, ITypeFilter filter)
        {
            ITypeFilter f = (filter != null) ? filter : new TypeSelectionFilter();
            object[] args = new object[2] { assemblyFile, f };

            IReflectedAssembly model = (IReflectedAssembly)this.manager
                .ExecuteMethod(
                CrossDomainManager.SupportedAppDomains.TEMP,
                this.CreateAssemblyViewModelFrom,
                args,
                false);

            return model;
        }
        /// <summary>
        /// Outcomes by input: an empty string gives null. An existing file gives the parsed model.
        /// A path with no file throws FileNotFoundException. A file that is not a loadable assembly
        /// shows a message box and gives null. A null path passes the empty-string check, and
        /// File.Exists(null) is false, so it also ends in FileNotFoundException.
        /// </summary>
        private object CreateAssemblyViewModelFrom(object[] args)
        {
            if (args.Length < 1) return null;

            string assemblyPath = args[0] as string;
            ITypeFilter f = (args[1] != null) ? args[1] as ITypeFilter : new TypeSelectionFilter();

            if (assemblyPath != "")
            {
                if (File.Exists(assemblyPath))
                {
                    try
                    {
                        ITypeParser parser = new TypeParser(f);
                        Assembly assm = this.manager.LoadFrom(assemblyPath);
                        return parser.ParseAssembly(assm);
                    }
                    catch (BadImageFormatException e)
                    {
                        // The message box is shown by the code running this worker. Control then
                        // falls through to return null.
                        System.Windows.Forms.MessageBox.Show(e.Message);
                    }
                }
                else
                {
                    throw new FileNotFoundException("Assembly not found. Path='" + assemblyPath + "'");
                }
                return null;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// The flag is set on the filter object itself, so a filter passed in by the caller keeps
        /// DbProviderOnly set after this call. The worker loads the assembly by name.
        /// </summary>
        public IReflectedAssembly ReflectDbProvider(string assemblyName, ITypeFilter filter)
        {
            ITypeFilter f = (filter != null) ? filter : new TypeSelectionFilter();
            f.DbProviderOnly = true; //  IDbProviderFactory only
            object[] args = new object[2] { assemblyName, f };

            IReflectedAssembly model = (IReflectedAssembly)this.manager
                .ExecuteMethod(
                CrossDomainManager.SupportedAppDomains.TEMP,
                this.CreateAssemblyViewModel,
                args,
                false);

            return model;
        }
        #endregion

        #region Mapping
        /// <summary>
        /// The timing covers the whole round trip through the manager, including domain work and
        /// the update call itself. A null result becomes 0. Otherwise the result is unboxed as int.
        /// </summary>
        public int ExecuteMapping(IUpdateSettings updateSettings)
        {
            DateTime start = DateTime.Now;
            object[] args = new object[1] { updateSettings };
            object count = this.manager
                .ExecuteMethod(
                    CrossDomainManager.SupportedAppDomains.TEMP,
                    this.FireUpdateSetting,
                    args,
                    false);
            DateTime end = DateTime.Now;
            TimeSpan time = end - start;
            this.Log.Info("ExecuteMappingsFrom(...). Rows affected='" + count + "'  Milliseconds='" + time.TotalMilliseconds + "'");
            if (count == null) return 0;
            else return (int)count;
        }
        /// <summary>
        /// Runs an update method on a single model object. It creates the model instance, sets its
        /// values, wraps it in a List of its runtime type and invokes the configured method with
        /// that list. Every exception is caught, shown in a message box with the innermost message
        /// and not rethrown, so the caller only sees the affected count. That count stays 0 if the
        /// failure happens before the invoke.
        /// </summary>
        private object FireUpdateSetting(object[] args)
        {
            // Console output from here on goes into this writer, so anything the update method
            // writes is captured for the OUTPUT entry stored below.
            StringWriter logWriter = new StringWriter(new StringBuilder());
            Console.SetOut(logWriter);
        

            int affected = 0;
            try
            {

                if (args.Length > 0)
                {
                    IUpdateSettings updateSettings = args[0] as IUpdateSettings;
                       

                    // The model object's assembly is loaded from its file, and the object is
                    // created by class name with a parameterless constructor.
                    Assembly updateModelAssembly = this.manager.LoadFrom(updateSettings.ModelObjectSettings.AssemblyFile);

                    object updateModelObject = updateModelAssembly.CreateInstance(updateSettings.ModelObjectSettings.ObjectRuntime.ClassName);

                    PropertyReflector PR = new PropertyReflector();

                    // Each stored name/value pair is assigned to the member of that name on the
                    // new model object.
                    foreach (IValueNamePair obj in updateSettings.ModelObjectSettings.ObjectValues.getAllValueNamePairs())
                    {
                        PR.SetValue(updateModelObject, obj.Name, obj.Value);
                    }

                    // The list type is only known at run time. For example, a model class Customer
                    // gives List<Customer>, and Add is called through reflection to insert the one
                    // model object.
                    Type listType = typeof(List<>);
                    Type constructedClass = listType.MakeGenericType(updateModelObject.GetType());

                    object o = Activator.CreateInstance(constructedClass);
                    constructedClass.InvokeMember("Add",
                    BindingFlags.InvokeMethod,
                    null,
                    o,
                    new object[] { updateModelObject });

                    // The update method must declare exactly one parameter of this closed List
                    // type. GetMethod matches only public methods with that exact signature.
                    Type[] methodParms = new Type[1] { constructedClass };

                    // the update method can be executed in any application domain that has reference
                    // to the update method
                    Assembly updateAssembly = this.manager.LoadFrom(updateSettings.InvokableMethodAssemblyFile);
                    if (updateAssembly == null)
                        throw new CrossDomainException(string.Format("Assembly '{0}' could not be loaded.", updateSettings.InvokableMethodAssemblyFile));


                    // CreateInstance returns null when the class name is not found in the
                    // assembly, which the next check turns into a CrossDomainException.
                    object updateObject = updateAssembly.CreateInstance(updateSettings.InvokableMethodClassName);
                    if (updateObject == null)
                        throw new CrossDomainException(string.Format("Instance of class '{0}' could not created from Assembly '{1}'", updateSettings.InvokableMethodClassName, updateSettings.InvokableMethodAssemblyFile));


                    MethodInfo method = updateAssembly.GetType(updateSettings.InvokableMethodClassName).GetMethod(updateSettings.InvokableMethodName, methodParms);

                    if (method == null)
                    {
                        StringBuilder builder = new StringBuilder();
                        builder.Append("Failed to execute method '");
                        builder.Append(updateSettings.InvokableMethodName);
                        builder.Append("' with parameters ['");

                        builder.Append(updateSettings
                                        .ModelObjectSettings
                                        .GetType().FullName);
                        builder.Append("'].");

                        throw new ArgumentException(builder.ToString());
                    }

                    //ADd fields for param object
                    object[] methodArgs = new object[1] { o };

                    DateTime startTime = DateTime.Now;
                    // The return value is unboxed as int, so the update method must return an int.
                    // Any other return type raises InvalidCastException, which the catch below
                    // reports.
                    affected = (int)method.Invoke(updateObject, methodArgs);
                    DateTime endTime = DateTime.Now;
                    TimeSpan executionTime = endTime - startTime;

                    // The execution time covers only the invoke and is stored in the data of the
                    // app domain running this worker.
                    AppDomain.CurrentDomain.SetData(CrossDomainKeys.EXECUTION_TIME, executionTime);

                    // Flushed before the writer is read, so buffered output is included in the
                    // stored text.
                    Console.Out.Flush();
                    AppDomain.CurrentDomain.SetData(CrossDomainKeys.OUTPUT, new string[] { logWriter.ToString() });
                }
                else
                {
                    // This ArgumentException is also caught by the handler below, so the event is
                    // published, the message is shown and 0 is returned.
                    ArgumentException e = new ArgumentException("Invalid argument for FireMapping");
                    SystemEvent ex = new SystemEvent("CrossDomain.InvocationException");
                    ex.SetArgument("InvocationException", e);
                    PublishSubscribeManager.GetService().Publish(ex);
                    throw e;
                }
            }
            catch (Exception e)
            {
                // GetBaseException unwraps to the innermost exception, so a
                // TargetInvocationException from Invoke shows the update method's own error.
                System.Windows.Forms.MessageBox
                    .Show(GetBaseException(e).Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            return affected;
        }
        /// <summary>
        /// Returns the worker's result unchanged. That result is null when the method returns
        /// nothing or an empty list, or when the work is cancelled.
        /// </summary>
        public MappingExecutionResultData ExecuteMapping(IReadSettings settings, AsyncMappingContext context)
        {
            DateTime start = DateTime.Now;
            object[] args = new object[2] { settings, context };
            MappingExecutionResultData results = (MappingExecutionResultData)this.manager
                .ExecuteMethod(
                    CrossDomainManager.SupportedAppDomains.TEMP,
                    this.FireReadMapping,
                    args,
                    false);
            DateTime end = DateTime.Now;
            TimeSpan time = end - start;
            this.Log.Info("ExecuteMappingsFrom(...). Milliseconds='" + time.TotalMilliseconds + "'");
            return results;
        }
        /// <summary>
        /// Runs a read mapping. It derives parameter types from the settings, loads the assembly,
        /// creates the object and finds the method by name and those types. It then reads the
        /// argument values, invokes the method and turns up to 500 returned items into result nodes
        /// while reporting status and progress on the context. Any exception is shown in a message
        /// box and its innermost cause is rethrown.
        /// </summary>
        private MappingExecutionResultData FireReadMapping(object[] args)
        {
            IList<IReflectedMappingResult> resultsView = new List<IReflectedMappingResult>();
            MappingExecutionResultData results = null;
            try
            {
                StringWriter logWriter = new StringWriter(new StringBuilder());
                Console.SetOut(logWriter);

                object o = null;
            
                if (args.Length > 0)
                {
                    IReadSettings settings = args[0] as IReadSettings;
                    // Reads slot 1, so the array needs two elements. The public ExecuteMapping
                    // always sends two.
                    AsyncMappingContext c = args[1] as AsyncMappingContext;
                    if (c == null)
                    {
                        c = GetAsyncContext(AsyncContextType.AsyncMappingContext) as AsyncMappingContext;
                    }
                    // The enumeration order of ParameterFields defines the parameter order. The
                    // value loop below enumerates the same collection, so types and values line up
                    // by position.
                    Type[] methodParmTypes = new Type[settings.ParameterFields.Size];

                    int j = 0;
                    foreach (IParameterSettings obj in settings.ParameterFields)
                    {
                        IParameterSettings ps = obj as IParameterSettings;
                        // Each parameter's field reference must be an ISimpleTypeField. Its basic
                        // type is converted to the CLR Type used in the method lookup.
                        methodParmTypes[j] = EnumConversionUtils.ConvertBasicTypeToType(((ISimpleTypeField)ps.ParameterFieldReference).FieldType);
                        j++;

                    }

                    #region assembly loading
                    if (c != null)
                    {
                        c.Status = "Loading assembly";
                    }
                    Assembly mappingAssembly = this.manager.LoadFrom(settings.AssemblyFile);

                    if (mappingAssembly == null)
                        throw new CrossDomainException(string.Format("Assembly '{0}' could not be loaded.", settings.AssemblyFile));


                    // CreateInstance needs a parameterless constructor and returns null when the
                    // class name is not in the assembly.
                    object mappingObject = mappingAssembly.CreateInstance(settings.ClassFullName);
                    if (mappingObject == null)
                        throw new CrossDomainException(string.Format("Instance of class '{0}' could not created from Assembly '{1}'", settings.ClassFullName, settings.AssemblyFile));
                    #endregion


                    // Only a public method whose parameter types match exactly is found. Otherwise
                    // the error message below lists the expected field types.
                    MethodInfo mappingMethod = mappingObject.GetType().GetMethod(settings.MethodName, methodParmTypes);

                    if (mappingMethod == null)
                    {
                        StringBuilder builder = new StringBuilder();
                        builder.Append("Failed to execute method '");
                        builder.Append(settings.MethodName);
                        builder.Append("' with parameters ['");
                        foreach (IParameterSettings ps in settings.ParameterFields)
                        {
                            builder.Append(((ISimpleTypeField)ps.ParameterFieldReference).FieldType);
                            builder.Append(", ");
                        }
                    
                        // Trims the trailing separator. With two parameters, for example, the loop
                        // writes "A, B, " and this leaves "A, B". With no parameters there is
                        // nothing to trim.
                        if (methodParmTypes.Length > 0) builder.Remove(builder.Length - 2, 2);
                        builder.Append("'].");

                        throw new ArgumentException(builder.ToString());
                    }
                    
                   
                    object[] methodArgs = new object[settings.ParameterFields.Size];
                    int i = 0;
                    foreach (IParameterSettings obj in settings.ParameterFields)
                    {
                        IParameterSettings input = obj as IParameterSettings;
                        // Each parameter's field reference must also be an IMappableField, whose
                        // current Value becomes the argument.
                        methodArgs[i] = ((IMappableField)input.ParameterFieldReference).Value;
                        i++;
                    }

                    // Cancellation is checked before the invoke. Returning here skips the method
                    // call, and no console output is stored.
                    if (c == null || c.IsCancelling)
                    {
                        return null;
                    }

                    if (c != null)
                    {
                        c.Status = "Executing Method";
                    }
                    DateTime startTime = DateTime.Now;
                    // Exceptions thrown by the mapping method arrive wrapped in
                    // TargetInvocationException and are unwrapped in the catch below.
                    o = mappingMethod.Invoke(mappingObject, methodArgs);
                    DateTime endTime = DateTime.Now;
                    TimeSpan executionTime = endTime - startTime;
                    AppDomain.CurrentDomain.SetData(CrossDomainKeys.EXECUTION_TIME, executionTime);

                    // The returned value must be an IList, or the cast throws. A null or empty
                    // list leaves results null.
                    if (o != null)
                    {
                        IList list = (IList)o;
                        if (list.Count > 0)
                        {
                            // The first item's runtime type is parsed once and reused as the type
                            // model for every item.
                            Type resultType = list[0].GetType();
                            TypeParser parser = new TypeParser(null);
                            IReflectedType reflectedType;
                            parser.ParseType(resultType, "", out reflectedType);
                            int progress = 0;
                            // At most 500 nodes are built, but the full count is kept. A list of
                            // 1200 items gives 500 nodes and 1200 as the count.
                            int maxResults = 500;
                            if (c != null)
                            {
                                c.Status = "Building results model";
                            }
                            for (int k = 0; k < list.Count && k < maxResults; k++)
                            {
                                object item = list[k];
                                IReflectedMappingResult node = CreateReflectedMappingResult(ref reflectedType, item, parser, settings.PathFields);
                                node.Text = node.Text + "[" + k + "]";
                                resultsView.Add(node);
                                if (c != null)
                                {
                                    // Progress is the truncated percentage, and only multiples of
                                    // 5 are published. With 40 items, k=2 gives 5 and is
                                    // published, while k=3 gives 7 and is skipped. The loop ends
                                    // before k reaches Count, so it never publishes 100.
                                    progress = (int)((float)k / (float)list.Count * 100f);
                                    if (progress % 5 == 0) c.Progress = progress;
                                }
                                // Cancellation is checked after every item. The nodes built so far
                                // are discarded and null is returned.
                                if (c == null || c.IsCancelling)
                                {
                                    return null;
                                }
                            }
                            results = new MappingExecutionResultData(resultsView, list.Count);
                            if (c != null)
                            {
                                c.Status = "Building results tree";
                            }
                        }
                    }
                }
                else
                {
                    ArgumentException e = new ArgumentException("Invalid argument for FireMapping");
                    SystemEvent ex = new SystemEvent("CrossDomain.InvocationException");
                    ex.SetArgument("InvocationException", e);
                    PublishSubscribeManager.GetService().Publish(ex);
                    throw e;
                }
                // Console output is stored only when the work finished without cancellation. A
                // result of null or an empty list still stores it.
                Console.Out.Flush();
                AppDomain.CurrentDomain.SetData(CrossDomainKeys.OUTPUT, new string[] { logWriter.ToString() });
            }
            catch (Exception e)
            {
                // The innermost exception is both shown and rethrown, so callers see the mapping
                // method's own error instead of the reflection wrapper. This also covers the
                // ArgumentException thrown for a short array.
                Exception be = GetBaseException(e);
                System.Windows.Forms.MessageBox
                    .Show(be.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                throw be;
            }
            return results;

        }
        public string FormatTypeName(IDotNetRuntime runtime)
        {
            return (string)this.manager.ExecuteMethod(
                CrossDomainManager.SupportedAppDomains.TEMP,
                this.FireFormatTypeName,
                new object[]{runtime},
                false);
        }
        /// <summary>
        /// Returns an empty string for an empty array.
        /// </summary>
        private string FireFormatTypeName(object[] args)
        {
            if (args.Length < 1) return string.Empty;

            IDotNetRuntime runtime = args[0] as IDotNetRuntime;
            DisplayFormatter formatter = new DisplayFormatter();

            // Type.GetType finds a type by its plain name only in the calling assembly or
            // mscorlib. Any other type is looked up in the runtime's assembly.
            Type type = Type.GetType(runtime.ClassName);
            // If the name alone does not resolve, the class is looked up in the runtime's assembly
            // by name. The throw flag makes a missing class raise TypeLoadException.
            if (type == null) type = this.manager.Load(runtime.AssemblyName).GetType(runtime.ClassName, true);
            return formatter.FormatTypeName(type.Name, type);
        }
        public string FormatMethodName(IDotNetRuntime runtime, string methodName)
        {
            return (string)this.manager.ExecuteMethod(
                CrossDomainManager.SupportedAppDomains.TEMP,
                this.FireFormatMethodName,
                new object[] { runtime,methodName },
                false);
        }
        /// <summary>
        /// Returns an empty string for an empty array, and needs a second element for the method
        /// name.
        /// </summary>
        private string FireFormatMethodName(object[] args)
        {
            if (args.Length < 1) return string.Empty;

            IDotNetRuntime runtime = args[0] as IDotNetRuntime;
            string methodName = args[1] as string;
            DisplayFormatter formatter = new DisplayFormatter();

            Type type = Type.GetType(runtime.ClassName);
            if (type == null) type = this.manager.Load(runtime.AssemblyName).GetType(runtime.ClassName, true);
            // The first public method of that name is taken, so overloads of that name do not
            // cause an ambiguous match.
            MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == methodName);
            // If no public method has that name, method is null and the formatter receives null.
            return formatter.FormatMethodName(methodName, method);
        }
        #endregion 

        /// <summary>
        /// The copy itself runs in the worker. The source path, destination path and overwrite flag
        /// travel in that order.
        /// </summary>
        public void CopyFile(string sourceFile, string destinationFile, bool overwrite)
        {
            object[] args = new object[3] { sourceFile, destinationFile, overwrite };
            this.manager
             .ExecuteMethod(
             CrossDomainManager.SupportedAppDomains.TEMP,
             this.FireCopyFile,
             args,
             false);
        }
        /// <summary>
        /// With fewer than three elements nothing is copied. The worker always returns null.
        /// File.Copy throws if the destination exists and the overwrite flag is false.
        /// </summary>
        private object FireCopyFile(object[] args)
        {
            if (args.Length > 2)
            {
                string sourceFile = args[0] as string;
                string destinationFile = args[1] as string;
                bool overWrite = (bool)args[2];

                File.Copy(sourceFile, destinationFile, overWrite);
            }
            return null;
        }
        #endregion

        #region Service
        public override void InitService()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void StopService()
        {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion

        #region private
        /// <summary>
        /// Follows InnerException down to the last link. A TargetInvocationException wrapping an
        /// InvalidOperationException that wraps an IOException returns the IOException.
        /// </summary>
        private Exception GetBaseException(Exception e)
        {
            if (e.InnerException == null)
            {
                return e;
            }
            else
            {
                return GetBaseException(e.InnerException);
            }
        }
        /// <summary>
        /// A failing field read yields the text "Exception: " plus the message instead of throwing,
        /// so one bad member does not stop a listing.
        /// </summary>
        private Object GetMemberValue(FieldInfo info, Object parent)
        {
            try
            {
                return info.GetValue(parent);
            }
            catch (Exception e)
            {
                return "Exception: " + e.Message;
            }
        }
        /// <summary>
        /// Reads the property with no index arguments. An indexed property or a throwing getter
        /// yields "Exception: " plus the message as its value.
        /// </summary>
        private Object GetMemberValue(PropertyInfo info, Object parent)
        {
            try
            {
                return info.GetValue(parent, new Object[0]);
            }
            catch (Exception e)
            {
                return "Exception: " + e.Message;
            }
        }
        /// <summary>
        /// Builds one flat level of nodes: first every public field, then every public property,
        /// each with its value's ToString or the text "null". It does not recurse into the values.
        /// </summary>
        private IList<IReflectedMappingResult> ProcessChildren(object o, TypeParser parser)
        {
            List<IReflectedMappingResult> children = new List<IReflectedMappingResult>();
            FieldInfo[] fis = o.GetType().GetFields();
            for (int i = 0; i < fis.Length; i++)
            {
                FieldInfo fi = fis[i];
                System.Type type = o.GetType();
                IReflectedMember r;
                parser.ParseField(fi, out r);

                object obj = GetMemberValue(fi, o);
                IReflectedMappingResult rf;
                if (obj != null)
                {
                    rf = new ReflectedMappingResult(r, obj.ToString());
                }
                else
                {
                    rf = new ReflectedMappingResult(r, "null");
                }
                children.Add(rf);

                
            }
            PropertyInfo[] pis = o.GetType().GetProperties();
            for (int i = 0; i < pis.Length; i++)
            {
                PropertyInfo pi = pis[i];
                System.Type type = o.GetType();
                IReflectedMember r;
                parser.ParseProperty(pi, out r);
                object obj = GetMemberValue(pi, o);
                IReflectedMappingResult rf;
                if (obj != null)
                {
                    rf = new ReflectedMappingResult(r, obj.ToString());
                }
                else
                {
                    rf = new ReflectedMappingResult(r, "null");
                }
                children.Add(rf);
            }

            return children;
        }
        /// <summary>
        /// Creates the item's root node, then adds a branch for each path whose first segment
        /// equals the item's short type name. Paths that start with another name are ignored. The
        /// Contains check keeps an equal child from being added twice.
        /// </summary>
        private IReflectedMappingResult CreateReflectedMappingResult(ref IReflectedType objType, object o, TypeParser parser, IPathedField<IPathSegment, DotPathDelimeter>[] paths)
        {
            IReflectedMappingResult node = new ReflectedMappingResult(objType, o.ToString());
          
            foreach (IPathedField<IPathSegment, DotPathDelimeter> pd in paths)
            {
                Stack<string> sd = new Stack<string>();

                // Pushes from the leaf segment up through its parents, so the root segment ends on
                // top. A path Order.Customer.Name stacks as Order, Customer, Name from top to
                // bottom.
                this.PushPath(ref sd, pd.Path);
                System.Type type = o.GetType();

                string first = sd.Peek();
                if (type.Name.Equals(first))
                {
                  

                    IReflectedMappingResult child = BuildChild(ref node, sd, o, parser);
                    if (child != null)
                    {
                        if (node.Children.Contains(child) == false)
                        {
                            node.Children.Add(child);
                        }
                    }
                }
            }
            return node;
        }
        /// <summary>
        /// Recurses through Parent links until a segment has no parent. Each call pushes one
        /// segment, so the deepest ancestor is pushed last.
        /// </summary>
        private void PushPath(ref Stack<string> stack, IPathSegment path)
        {
            stack.Push(path.Value);
            if (path.Parent != null)
            {
                PushPath(ref stack, path.Parent);
            }
        }
        /// <summary>
        /// Public properties are tried before public fields with the same name. When neither
        /// exists, both the value and mi are null.
        /// </summary>
        private object GetObjectMember(object parent, string memberName, out MemberInfo mi)
        {
            Type type = parent.GetType();

            PropertyInfo pi = type.GetProperty(memberName);
            if (pi != null)
            {
                mi = pi;
                return pi.GetValue(parent, new Object[] { });
            }
            else
            {
                FieldInfo fi = type.GetField(memberName);
                if (fi != null)
                {
                    mi = fi;
                    return fi.GetValue(parent);
                }
                else
                {
                    mi = null;
                    return null;
                }
            }
        }
        /// <summary>
        /// Pops this level's segment and resolves the next one on the object. If the node already
        /// has a child with that name, it descends into that child, adds any new grandchild there,
        /// and returns null so the caller adds nothing. Otherwise it makes a node from the member's
        /// metadata and value text, and recurses while further segments remain. Starting from Order
        /// with Customer and Name left, it builds a Customer node that holds a Name node.
        /// </summary>
        private IReflectedMappingResult BuildChild(ref IReflectedMappingResult node, Stack<string> path, object o, TypeParser parser)
        {
            System.Type type = o.GetType();
            string head = path.Pop();
            MemberInfo mi = null;
            IReflectedMappingResult child = null;
            object nextObj = null;


            if (node.Name.Equals(head))
            {
                for (int i = 0; i < node.Children.Count; i++)
                {
                    IReflectedMappingResult c = node.Children[i];
                    if (c.Name.Equals(path.Peek()))
                    {
                        nextObj = this.GetObjectMember(o, path.Peek(), out mi);
                        if (nextObj != null) child = this.BuildChild(ref c, path, nextObj, parser);
                        if (child != null)
                        {
                            c.Children.Add(child);
                        }
                        return null;
                    }
                }
            }

            // Skipped when the existing-child branch already resolved the member. That branch
            // returns earlier, though, so here mi is normally still null.
            if(mi==null)nextObj = this.GetObjectMember(o, path.Peek(), out mi);

            IReflectedMember member = null;
            if (child == null)
            {
                if (mi is PropertyInfo)
                {
                    PropertyInfo pi = mi as PropertyInfo;
                    parser.ParseProperty(pi, out member);
                    if (nextObj != null)
                    {
                        child = new ReflectedMappingResult(member, nextObj.ToString());
                    }
                }
                else if (mi is FieldInfo)
                {
                    FieldInfo fi = mi as FieldInfo;
                    parser.ParseField(fi, out member);
                    if (nextObj != null)
                    {
                        child = new ReflectedMappingResult(member, nextObj.ToString());
                    }
                }
            }
            // Count is the number of segments left after the pop. More than one means the member
            // just resolved has a member of its own to follow. With Customer and Name left, the
            // call recurses into the Customer value, which then pops Customer and resolves Name.
            if (path.Count > 1 && nextObj != null)
            {
                IReflectedMappingResult tmp = BuildChild(ref child, path, nextObj, parser);
                if (child != null) child.Children.Add(tmp);
            }

            // A null member value, or a name matching neither a property nor a field, still yields
            // a node, with empty text. In the second case the node also has no member metadata.
            if (child == null) child = new ReflectedMappingResult(member, string.Empty);
            return child;
        }

        /// <summary>
        /// Gives a node for one item, with the index appended as "[index]" when it is zero or more.
        /// Its children come from ProcessChildren, one level of public fields and properties.
        /// </summary>
        private IReflectedMappingResult CreateReflectedMappingResult(ref IReflectedType objType, object o, int index, TypeParser parser)
        {
            ReflectedMappingResult rf = new ReflectedMappingResult(objType, o.ToString());
            rf.Text += index > -1 ? "[" + index + "]" : "";
            rf.Children = this.ProcessChildren(o,parser);
            return rf;
        }

        /// <summary>
        /// Runs the ComplexTypeField worker on the REFLECTION domain through
        /// ExecuteMethodUnmanaged, always loading by assembly name. Unlike the managed wrapper, a
        /// null result is returned as is.
        /// </summary>
        private IComplexTypeField ReflectTypeUnmanaged
            (
                CrossDomainManager.SupportedAppDomains domain,
                IDotNetRuntime runtime,
                string fieldName,
                ITypeFilter filter
            )
        {

            ITypeFilter f = (filter != null) ? filter : new TypeSelectionFilter();
            object[] args = new object[5] { 
                runtime.AssemblyName, 
                runtime.ClassName, 
                fieldName, 
                f, 
                new AssemblyLoader(this.manager.Load) };
            IComplexTypeField result = (IComplexTypeField)this.manager
                    .ExecuteMethodUnmanaged(
                        CrossDomainManager.SupportedAppDomains.REFLECTION,
                        new CrossDomainManager.CrossDomainMethod(this.ReflectComplexTypeField),
                        args);

            return result;
        }
        /// <summary>
        /// The REFLECTION domain is created first because every BuildComplexType level reflects
        /// through it. The finally block destroys it whether the build succeeds or throws.
        /// MappableTypeFilter decides which members are reflected.
        /// </summary>
        public IComplexTypeField PopulateComplexType(IComplexTypeField field)
        {
            AppDomain d =  this.manager.Create(CrossDomainManager.SupportedAppDomains.REFLECTION);
            try
            {
                ITypeFilter f = new MappableTypeFilter();
                IComplexTypeField model = this.BuildComplexType(field, null, f, true);
                return model;
            }
            finally
            {
                this.manager.Destroy(CrossDomainManager.SupportedAppDomains.REFLECTION);
            }
        }
        /// <summary>
        /// Re-reflects the reference field's runtime class to get a fresh copy and carries over the
        /// reference field's mappable settings. It then replaces complex children with rebuilt ones
        /// and rebases every path onto the copy's own path. At the root, every complex child is
        /// rebuilt. Below the root, only children with RequiresInstantiation set are rebuilt, so
        /// the tree stops where instantiation is not required.
        /// </summary>
        private IComplexTypeField BuildComplexType
            (
                IComplexTypeField referenceField,
                IComplexTypeField parent,
                ITypeFilter filter,
                bool isRoot
            )
        {
            IComplexTypeField copy = this.ReflectTypeUnmanaged(
                        CrossDomainManager.SupportedAppDomains.REFLECTION,
                        referenceField.FieldRuntimeInfo,
                        ((IField)referenceField).FieldName,
                        filter);

            //copy the mapable settings
            copy.RequiresInstantiation       = referenceField.RequiresInstantiation;
            copy.FieldRuntimeInfo            = referenceField.FieldRuntimeInfo;
            copy.DerivedInstanceRuntimeInfo  = referenceField.DerivedInstanceRuntimeInfo;
            ((IField)copy).Path = new PathField(new PathSegment(
                                                    ((IField)copy).IdField,
                                                    ((IField)copy).FieldName,
                                                    (parent != null) ? ((IField)parent).Path.Path : null, isRoot));

            // Iterates the reference field's children, not the copy's. That way, the reference
            // field's mappable settings decide which children are rebuilt.
            IField[] cfArray = referenceField.GetAllFields();
            for (int i = 0; i < cfArray.Length; i++)
            {
                IField f = cfArray[i];
                if (f is IComplexTypeField)
                {
                    IComplexTypeField field = f as IComplexTypeField;
                    if (field.RequiresInstantiation || isRoot)
                    {
                        // The child is rebuilt recursively with this copy as its parent, so its
                        // path hangs under the copy's path.
                        IComplexTypeField complexTypeField = BuildComplexType(field, copy,filter,false);

                        if (field is IComplexPropertyField)
                        {
                            // Wraps the rebuilt type in a property field that keeps the original
                            // field name and settings. It then replaces the same-named property
                            // field on the copy.
                            IComplexPropertyField complexProperty =
                                        new ComplexPropertyField(f.FieldName, complexTypeField, referenceField);

                            complexProperty.RequiresInstantiation       = field.RequiresInstantiation;
                            complexProperty.FieldRuntimeInfo            = field.FieldRuntimeInfo;
                            complexProperty.DerivedInstanceRuntimeInfo  = field.DerivedInstanceRuntimeInfo;
                            ((IField)complexProperty).Path = new PathField(new PathSegment(
                                                                            ((IField)complexProperty).IdField,
                                                                            ((IField)complexProperty).FieldName, 
                                                                            ((IField)copy).Path.Path,false));

                            if (complexProperty != null)
                            {
                                copy.ReplacePropertyFieldByName(
                                    f.FieldName,
                                    ((IPropertyField)complexProperty));
                            }
                        }
                        else if (field is IComplexMemberField)
                        {
                            // Same as the property case, but for a member field, which replaces
                            // the same-named member field on the copy.
                            IComplexMemberField complexMember =
                                        new ComplexMemberField(f.FieldName, complexTypeField, referenceField);

                            complexMember.RequiresInstantiation         = field.RequiresInstantiation;
                            complexMember.FieldRuntimeInfo              = field.FieldRuntimeInfo;
                            complexMember.DerivedInstanceRuntimeInfo    = field.DerivedInstanceRuntimeInfo;

                            ((IField)complexMember).Path = new PathField(new PathSegment(
                                                                          ((IField)complexMember).IdField,
                                                                          ((IField)complexMember).FieldName, 
                                                                          ((IField)copy).Path.Path,false));
                      

                            
                            if (complexMember != null)
                            {
                                copy.ReplaceMemberFieldByName(
                                    f.FieldName,
                                    ((IMemberField)complexMember));
                            }
                        }
                    }
                }
            }


            // Simple property fields come straight from reflection, so their paths are reset here
            // to sit under the copy's path.
            IPropertyField[] cf2Array = copy.GetAllPropertyFields();
            for (int i = 0; i < cf2Array.Length; i++)
            {
                IPropertyField field = cf2Array[i];
                if (field is ISimplePropertyField)
                {
                    ((IField)field).Path = new PathField(new PathSegment(
                                                            ((IField)field).IdField,
                                                            ((IField)field).FieldName, 
                                                            ((IField)copy).Path.Path,false));
                }
            }

            // Likewise for simple member fields, so every simple child path continues from the
            // copy's path.
            IMemberField[] cf2MArray = copy.GetAllMemberFields();
            for (int i = 0; i < cf2MArray.Length; i++)
            {
                IMemberField field = cf2MArray[i];
                if (field is ISimpleMemberField)
                {
                    ((IField)field).Path = new PathField(new PathSegment(
                                                            ((IField)field).IdField,
                                                            ((IField)field).FieldName, 
                                                            ((IField)copy).Path.Path,false));
                }
            }
            return copy;
        }
        #endregion

        #region Delegates and Enums
        /// <summary>
        /// Selector for GetAsyncContext. AsyncMappingContext gives the context type that
        /// FireReadMapping reports status, progress and cancellation through.
        /// </summary>
        public enum AsyncContextType
        {
            AsyncContext,
            AsyncMappingContext
        }
        #endregion
    }
}

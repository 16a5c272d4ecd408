using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Lifetime;
using System.Security.Policy;
using System.Threading;
using System.Security;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Settings;
using BusinessServices.CrossDomainService.Interfaces;
using Services.CrossDomainService;
using Services.Exceptions;
using Services.TypeSelectorServices;

namespace BusinessServices.CrossDomainService
{
    /// <summary>
    /// Supports CrossAppDomain communications through services provided. 
    /// Also provides limited access to supporting classes for additional flexibility.
    /// Term Definitions
    ///		- AppDomain: Abstracted object which represents a scope within the system. 
    ///		  The AppDomain provides isolation between like and typed objects. Classes 
    ///		  within an AppDomain are party to the delegates within that AppDomain and 
    ///		  are not directly accessible by outside classes. The isolation which the 
    ///		  AppDomain provides allows for assemblies to be loaded and unloaded with 
    ///		  greater efficiency.
    ///		
    ///		- AppDomainAttributes: Attribute types and descriptors which decorate 
    ///		  assemblies, classes, methods, and parameters. These bits of information 
    ///		  are used within the process of creating and maintaining the container 
    ///		  information, which is then used for maintaining the wrapping and unwrapping 
    ///		  of objects for transport. They can also be used to provide simple mechanism 
    ///		  for the exchange of information between domains or from within the solution 
    ///		  as a whole. The attributes may be used to limit the way in which the class 
    ///		  may be accessed.
    ///		
    ///		- CrossDomain: The process of marshalling data between Application Domains 
    ///		  as a means to encapsulate (marshall-by-value) the state of the data and then 
    ///		  to reproduce (unmashall-by-value) the data on the target Application Domain. 
    ///		  This is a slight contrast to the remoting services provided by the SandCell 
    ///		  which typically marshalls by reference.
    ///		  
    ///		- Marshalled: Applied to objects which are sent across appdomain boundaries, 
    ///		  an object is marshalled Marshal-by-Reference when its state remains on the 
    ///		  originating AppDomain and the target AppDomain views the originating object 
    ///		  through a proxy wrapper.
    ///		  
    ///		- Serializable: Applied to class definitions or instances of objects which 
    ///		  are cloned from one AppDomain into another. Serializable objects are 
    ///		  disassembled into their respective parts and the parts are encapsulated into 
    /// 	  a container which is marshalled-by-value.
    /// </summary>
    [Serializable]
    
    public class CrossDomainManager : ICrossDomainManager
    {
        /// <summary>
        /// Every value needs an entry in DomainDirectories, or Create throws
        /// CrossDomainServiceException for it.
        /// </summary>
        public enum SupportedAppDomains
        { DEFAULT, TEMP, REFLECTION };
        /// <summary>
        /// AppDomain data key under which a temporary domain is given an empty List&lt;string&gt;
        /// before it runs a delegate.
        /// </summary>
        public const string MESSAGE_LIST = "MessageList";
        private IDictionary<SupportedAppDomains, AppDomainData> domainDirectories;
        private IDictionary<SupportedAppDomains, AppDomain> activeDomains;

        /// <summary>
        /// Maps each supported domain to its folder name, and hooks the resolve handlers on the
        /// current domain as well as on each domain created later.
        /// </summary>
        internal CrossDomainManager()
        {
            DomainDirectories = new Dictionary<SupportedAppDomains, AppDomainData>();
            ActiveDomains = new Dictionary<SupportedAppDomains, AppDomain>();
            DomainDirectories.Add(SupportedAppDomains.DEFAULT, new AppDomainData("binId", "bin"));
            DomainDirectories.Add(SupportedAppDomains.TEMP, new AppDomainData("tempId", "temp"));
            DomainDirectories.Add(SupportedAppDomains.REFLECTION, new AppDomainData("reflId", "refl"));
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
            AppDomain.CurrentDomain.TypeResolve += new ResolveEventHandler(ResolveType);
        }
        [Serializable]
        private class AppDomainData
        {
            private string id;
            private string dir;

            public AppDomainData(string id, string dir)
            {
                Id = id;
                Dir = dir;
            }

            public string Id { get { return id; } set { id = value; } }
            public string Dir { get { return dir; } set { dir = value; } }
        }


        #region --- General Assembly Loading Operations ---
        /// <summary>
        /// Loads an assembly dynamically into the current AppDomain.
        /// </summary>
        /// <param name="assemblyName"></param>
        public Assembly Load(string assemblyName)
        {
            return Assembly.Load(assemblyName);
        }

        public Assembly Load(AssemblyName assemblyName)
        {
            return Assembly.Load(assemblyName);
        }

        /// <summary>
        /// Attempst to find and load a dynamic assembly from the current AppDomain
        /// using the provided assembly file path.
        /// </summary>
        /// <param name="assemblyFile"></param>
        public Assembly LoadFrom(string assemblyFile)
        {
            return Assembly.LoadFrom(assemblyFile);
        }
        #endregion

        #region --- General AppDomain Methods ---
        //Managing.AppDomain
        /// <summary>
        /// Create specified AppDomain and track state.
        /// </summary>
        /// <param name="domain"></param>
        public AppDomain Create(SupportedAppDomains domain)
        {
            AppDomain appDomain;
            // At most one live AppDomain per supported value; an already tracked domain is
            // returned as is.
            if (!ActiveDomains.TryGetValue(domain, out appDomain))
            {
                AppDomainSetup setup = CreateSystemAppDomainSetup(domain);
                Evidence evidence = CreateSystemAppDomainEvidence();
                // A leftover folder from an earlier domain of the same kind is deleted with its
                // contents, so each new domain starts with an empty folder.
                if (Directory.Exists(setup.ApplicationBase + setup.ApplicationName))
                {
                    Directory.Delete(setup.ApplicationBase + setup.ApplicationName, true);
                }
                Directory.CreateDirectory(setup.ApplicationBase + setup.ApplicationName);
                // The folder name doubles as the domain's friendly name.
                appDomain = System.AppDomain.CreateDomain(setup.ApplicationName, evidence, setup);
                appDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
                appDomain.TypeResolve += new ResolveEventHandler(ResolveType);
                appDomain.UnhandledException += new UnhandledExceptionEventHandler(HandleUnhandledException);
                ActiveDomains.Add(domain, appDomain);
            }
            return appDomain;
        }

        /// <summary>
        /// Unloads the specified AppDomain from the CLR's hosting AppDomain environment.
        /// </summary>
        /// <param name="domain">AppDomain to be unloaded from the hosting environment.</param>
        public void Destroy(SupportedAppDomains domain)
        {
            AppDomain appDomain;
            if (ActiveDomains.TryGetValue(domain, out appDomain))
            {
                // The entry is removed before unloading, so even if Unload throws, the next Create
                // builds a fresh domain instead of returning the dead one.
                ActiveDomains.Remove(domain);
                try
                {
                    AppDomain.Unload(appDomain);
                }
                catch (System.Threading.ThreadAbortException)
                {
                    // If unloading aborts the calling thread, ResetAbort cancels the abort so the
                    // caller keeps running.
                    System.Threading.Thread.ResetAbort();
                }
            }
        }

        /// <summary>
        /// The recreated domain can be of a different kind than the one destroyed.
        /// </summary>
        public AppDomain Reinitialize(SupportedAppDomains domain, SupportedAppDomains asDomain)
        {
            Destroy(domain);
            return Create(asDomain);
        }

        /// <summary>
        /// Creates an instance in the named AppDomain and invokes the provided method
        /// delegate passing in parameters. 
        /// </summary>
        /// <param name="name">Name of the application domain in which the method 
        /// is to be executed. If the AppDomain is not currently active, it will be
        /// created and executed.</param>
        /// <param name="method">Delegate method to be invoked within the AppDomain 
        /// context.</param>
        /// <param name="methodParams">Parameters which are supplied to the 
        /// method when invoked.</param>
        /// <returns>Object returned by the method invocation.</returns>
        public object ExecuteMethodUnmanaged(SupportedAppDomains name, Delegate method, params object[] methodParams)
        {
            AppDomain appDomain;
            if (!ActiveDomains.TryGetValue(name, out appDomain))
            {
                appDomain = Create(name);
            }
            // methodParams is wrapped in a one-element array so DynamicInvoke passes the whole
            // array as the delegate's single argument. The result slot name is RETURN plus the
            // delegate's hash code: a hash of 42 gives "102442". The domain stays loaded after the
            // call.
            CrossDomainInvoker.CrossDomainTransport cdt = 
                new CrossDomainInvoker.CrossDomainTransport(method, new object[] { methodParams }, method.GetHashCode());
            appDomain.DoCallBack(new CrossAppDomainDelegate(cdt.Invoke));
            return appDomain.GetData(CrossDomainKeys.RETURN + method.GetHashCode());
        }

        /// <summary>
        /// Creates an instance in the named AppDomain and invokes the provided method
        /// delegate passing in parameters. 
        /// 
        /// The AppDomain will be terminated based on the specified flag.
        /// </summary>
        /// <param name="domain">Name of the application domain in which the method 
        /// is to be executed. If the AppDomain is not currently active, it will be
        /// created and executed. </param>
        /// <param name="method">Delegate method to be invoked within the AppDomain 
        /// context.</param>
        /// <param name="methodParams">Parameters which are supplied to the 
        /// method when invoked.</param>
        /// <param name="keepAlive">flag indicating whether to hold the appdomain open for future use
        /// or terminate it after method execution. Useful for manual control over the state of the AppDomain.</param>
        /// <returns>Object returned by the method invocation.</returns>
        public object ExecuteMethod(SupportedAppDomains domain, CrossDomainMethod method, object[] methodParams, bool keepAlive)
        {
            AppDomain appDomain;
            if (!ActiveDomains.TryGetValue(domain, out appDomain))
            {
                appDomain = Create(domain);
            }
            object returnObject = null;
            try
            {
                // The slot is reset to zero first; a non-zero value afterwards means the invoked
                // code recorded a time, and only then is the timing event published.
                appDomain.SetData(CrossDomainKeys.EXECUTION_TIME, new TimeSpan());
                returnObject = CrossDomainInvoker.ExecuteInAppDomain(method, appDomain, new object[] { methodParams });
                TimeSpan ts = (TimeSpan)appDomain.GetData(CrossDomainKeys.EXECUTION_TIME);
                if (ts != new TimeSpan())
                {
                    SystemEvent se = new SystemEvent("CrossDomain.Execution.Method");
                    se.AddArgument("ExecutionTime", ts);
                    PublishSubscribeManager.GetService().Publish(se);
                }
                // The OUTPUT slot must hold a string[] or be empty; any other type throws
                // InvalidCastException here.
                string[] strOut = (string[])appDomain.GetData(CrossDomainKeys.OUTPUT);
                if (strOut != null)
                {
                    SystemEvent se = new SystemEvent("CrossDomain.Messages");
                    // The output is copied into a new array before it is attached to the event.
                    string[] tmpTransport = new string[strOut.Length];
                    for (int i = 0; i < tmpTransport.Length; i++)
                    {
                        tmpTransport[i] = strOut[i];
                    }
                    se.AddArgument("OutputToString", tmpTransport);
                    PublishSubscribeManager.GetService().Publish(se);
                }
            }
            finally
            {
                // Runs even when the invocation throws, so a domain not kept alive is always
                // unloaded.
                if (!keepAlive) Destroy(domain);
            }
            // Null when the invoked method threw; the exception has then already been published as
            // events.
            return returnObject;
        }
        #endregion

        #region --- General AppDomain Events ---
        protected void DomainUnloaded(object sender, EventArgs e)
        {
            Console.WriteLine("Domain {0} killed.", AppDomain.CurrentDomain.FriendlyName);
        }

        /// <summary>
        /// Looks first in the calling domain's PrivateBinPathProbe folder, adding ".dll" unless the
        /// name already contains it, so "Foo" is looked up as "Foo.dll" there. Otherwise it loads
        /// the assembly's simple name plus ".dll" from PrivateBinPath.
        /// </summary>
        protected Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            string DIR = AppDomain.CurrentDomain.SetupInformation.PrivateBinPathProbe + "\\" + e.Name +
                 (e.Name.Contains(".dll") ? "" : ".dll");
            if (File.Exists(DIR))
                return Assembly.LoadFrom(DIR);
            else
            {
                AssemblyName assemblyName = new AssemblyName(e.Name);
                assemblyName.CodeBase = AppDomain.CurrentDomain.SetupInformation.PrivateBinPath;
                return Assembly.LoadFrom(assemblyName.CodeBase + "\\" + assemblyName.Name + ".dll");
            }
        }

        /// <summary>
        /// Every type resolution request is answered with the assembly that defines System.Object.
        /// </summary>
        protected Assembly ResolveType(object sender, ResolveEventArgs e)
        {
            return typeof(object).Assembly;
        }

        protected void HandleUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region --- Services ---
        /// <summary>
        /// The service is looked up by name on each access.
        /// </summary>
        protected Services.MappingProjectManager MappingProjectService
        {
            get { return Services.ServiceManager.GetService<Services.MappingProjectManager>(
                "MappingProjectManager"); }
        }
        #endregion

        #region --- Properties ---
        private IDictionary<SupportedAppDomains, AppDomainData> DomainDirectories
        { get { return domainDirectories; } set { domainDirectories = value; } }
        private IDictionary<SupportedAppDomains, AppDomain> ActiveDomains
        { get { return activeDomains; } set { activeDomains = value; } }
        #endregion

        #region --- Utility methods ---
        /// <summary>
        /// PrivateBinPathProbe carries the project bin path into the new domain, where
        /// ResolveAssembly reads it back. Shadow copying is off, so assemblies load straight from
        /// their folders.
        /// </summary>
        private AppDomainSetup CreateSystemAppDomainSetup(SupportedAppDomains domain)
        {
            AppDomainSetup adSetup = new AppDomainSetup();
            adSetup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            adSetup.PrivateBinPath = AppDomain.CurrentDomain.BaseDirectory;
            adSetup.PrivateBinPathProbe = MappingProjectService.ProjectBinPath;
            adSetup.ShadowCopyFiles = "false";
            AppDomainData data;
            if(DomainDirectories.TryGetValue(domain, out data))
            {
                adSetup.ApplicationName = data.Dir;
                // ApplicationName is the folder name, so Create works in the base directory plus,
                // for example, "temp".
                adSetup.DynamicBase = AppDomain.CurrentDomain.BaseDirectory + "\\" + data.Dir + "\\";
            }
            else
            {
                throw new CrossDomainServiceException("Unsupported domain.");
            }
            return adSetup;
        }

        private Evidence CreateSystemAppDomainEvidence()
        {
            // The new domain gets a copy of the current domain's evidence.
            return new Evidence(AppDomain.CurrentDomain.Evidence);
        }
        #endregion

        /// <summary>
        /// Executes a type method which is part of the specified assembly and within 
        /// the specified type.
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="typeName"></param>
        /// <param name="methodName"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        #region --- Experimental ---
        internal static object ExecuteMethod(string assemblyName, string typeName, string methodName, object[] args)
        {
            object returnObject;
            try
            {
                Assembly assembly = Assembly.Load(assemblyName);
                Type type = assembly.GetType(typeName);
                object inst = Activator.CreateInstance(type);
                MethodInfo mi = type.GetMethod(methodName);
                returnObject = mi.Invoke(inst, args);
            }
            catch (Exception e)
            {
                throw new CrossDomainServiceException(
                    "ExecuteMethod(" + assemblyName + ", " + typeName + ", " + 
                    methodName + ", object[] args ) failed.", e);
            }
            return returnObject;
        }
        #endregion

        [Serializable]
        public delegate object CrossDomainMethod(object[] args);
        [Serializable]
        internal class CrossDomainInvoker
        {
            #region --- Cross App Domain ---
            /// <summary>
            /// Results and exceptions are read from slots keyed by the delegate's hash code. When
            /// the delegate threw, null is returned and the exception message, the exception and
            /// the domain's OUTPUT data are published as events.
            /// </summary>
            internal static object ExecuteInAppDomain(Delegate delg, AppDomain targetDomain, params object[] args)
            {
                object rValue = null;
                CrossDomainTransport dt = new CrossDomainTransport(delg, args, delg.GetHashCode());
                targetDomain.SetData(CrossDomainKeys.EXCEPTION + delg.GetHashCode(), null);
                targetDomain.DoCallBack(new CrossAppDomainDelegate(dt.Invoke));
                Exception e = (Exception)targetDomain.GetData(CrossDomainKeys.EXCEPTION + delg.GetHashCode());
                if (e == null)
                    rValue = targetDomain.GetData(CrossDomainKeys.RETURN + delg.GetHashCode());
                else
                {
                    SystemEvent se = new SystemEvent("Info");
                    se.AddArgument("Message", e.Message);
                    PublishSubscribeManager.GetService().Publish(se);
                    se = new SystemEvent("CrossDomain.InvocationException");
                    se.AddArgument("InvocationException", e);
                    se.AddArgument("OutputToString", targetDomain.GetData(CrossDomainKeys.OUTPUT));
                    PublishSubscribeManager.GetService().Publish(se);
                }
                return rValue;
            }

            /// <summary>
            /// Execute the method delegate within an AppDomain that is created and 
            /// unloaded as a temporary effect.
            /// </summary>
            /// <param name="delg"></param>
            /// <param name="args"></param>
            /// <returns></returns>
            internal static object ExecuteInAppDomain(Delegate delg, params object[] args)
            {
                // This domain is named "TEMP" plus the delegate hash code, is not tracked in
                // ActiveDomains, and is unloaded in the finally block even when the call fails.
                AppDomain appDomain = AppDomain.CreateDomain(
                    SupportedAppDomains.TEMP.ToString() + delg.GetHashCode());
                appDomain.SetData(MESSAGE_LIST, new List<string>());
                object rV = null;
                try
                {
                    rV = ExecuteInAppDomain(delg, appDomain, args);
                }
                finally
                {
                    AppDomain.Unload(appDomain);
                }
                return rV;
            }

            /// <summary>
            /// Serializable so that DoCallBack on Invoke copies this object into the target domain;
            /// the delegate and its arguments must therefore cross the boundary too. Invoke runs
            /// inside the target domain, so SetData writes to the slots the caller reads with
            /// GetData.
            /// </summary>
            [Serializable]
            internal class CrossDomainTransport
            {
                private Delegate crossDomainDelegate;
                private object[] args;

                public int hashCode = 0;
                public CrossDomainTransport(Delegate delg, object[] args, int hash)
                {
                    this.crossDomainDelegate = delg;
                    this.args = args;
                    this.hashCode = hash;
                }

                public void Invoke()
                {
                    // With a null delegate no slot is written and the caller reads null.
                    if (crossDomainDelegate != null)
                    {
                        try
                        {
                            AppDomain.CurrentDomain.SetData(CrossDomainKeys.RETURN + hashCode,
                                crossDomainDelegate.DynamicInvoke(this.args));
                        }
                        catch (Exception e)
                        {
                            // DynamicInvoke wraps the method's exception in
                            // TargetInvocationException; storing the innermost exception passes on
                            // the method's own error.
                            AppDomain.CurrentDomain.SetData(CrossDomainKeys.EXCEPTION + hashCode,
                                GetBaseException(e));
                        }
                    }
                }

                /// <summary>
                /// Follows InnerException down to the last exception in the chain.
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
            }
            #endregion
        }
    }
}

using System;
using System.Reflection;

namespace BusinessServices.CrossDomainService.Interfaces
{
    /// <summary>
    /// Creates and destroys the application domains the cross domain service works in, loads
    /// assemblies and runs methods there.
    /// </summary>
    public interface ICrossDomainManager
    {
        Assembly Load(string assemblyName);

        Assembly Load(AssemblyName assemblyName);

        Assembly LoadFrom(string assemblyFile);

        AppDomain Create(CrossDomainManager.SupportedAppDomains domain);

        void Destroy(CrossDomainManager.SupportedAppDomains domain);

        AppDomain Reinitialize(CrossDomainManager.SupportedAppDomains domain, CrossDomainManager.SupportedAppDomains asDomain);

        object ExecuteMethodUnmanaged(CrossDomainManager.SupportedAppDomains name, Delegate method, params object[] methodParams);

        object ExecuteMethod(CrossDomainManager.SupportedAppDomains domain, CrossDomainManager.CrossDomainMethod method, object[] methodParams, bool keepAlive);
    }
}

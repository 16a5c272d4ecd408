/*
 * Contract for a business service that reflects types, project assemblies, assembly files and
 * database providers, runs update and read mappings, formats runtime type and method names, copies
 * files and fills in complex types. An application domain can be killed by its SupportedAppDomains
 * value. Most reflection methods come in pairs, one with and one without an ITypeFilter.
 */
using System.Collections.Generic;

using Common.Interfaces;

using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Settings.Runtime.Interface;

using Services.Interfaces;
using Services.TypeSelectorServices.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace BusinessServices.CrossDomainService.Interfaces
{
    /// <summary>
    /// Reflects types and assemblies and runs mappings in a separate application domain.
    /// </summary>
    public interface ICrossDomainService : IBusinessApplicationService
    {
        void KillAppDomain(CrossDomainManager.SupportedAppDomains d);

        /// <summary>
        /// ReflectType converts both ways: into an IComplexTypeField from a reflected type or a
        /// runtime, and into an IReflectedType from either a reflected type or a complex type
        /// field.
        /// </summary>
        IComplexTypeField ReflectType(IReflectedType r, string fieldName, ITypeFilter filter);

        IComplexTypeField ReflectType(IDotNetRuntime runtime, string fieldName, ITypeFilter filter);

        bool IsValid(IComplexTypeField type, ITypeFilter filter);

        IReflectedType ReflectType(IReflectedType type, ITypeFilter filter);

        IReflectedType ReflectType(IComplexTypeField type, ITypeFilter filter);

        IReflectedAssembly ReflectProjectBinAssembly(string assemblyName);

        IReflectedAssembly ReflectProjectBinAssembly(string assemblyName, ITypeFilter filter);

        IList<string> GetDependencies(IReflectedType t, bool allLevels);

        IList<string> GetDependencies(string assemblyPath, bool allLevels);

        IReflectedAssembly ReflectAssemblyFrom(string assemblyFile);

        IReflectedAssembly ReflectAssemblyFrom(string assemblyFile, ITypeFilter filter);

        IReflectedAssembly ReflectDbProvider(string assemblyName, ITypeFilter filter);

        /// <summary>
        /// Update mappings return an int, while read mappings take an AsyncMappingContext and
        /// return MappingExecutionResultData.
        /// </summary>
        int ExecuteMapping(IUpdateSettings updateSettings);

        MappingExecutionResultData ExecuteMapping(IReadSettings settings, AsyncMappingContext context);

        string FormatTypeName(IDotNetRuntime runtime);

        string FormatMethodName(IDotNetRuntime runtime, string methodName);

        void CopyFile(string sourceFile, string destinationFile, bool overwrite);

        IComplexTypeField PopulateComplexType(IComplexTypeField field);
    }
}

/*
 * Builds tree view models of assemblies for type selection. Two methods reflect a real assembly
 * through the cross-domain service, which is looked up by name in ServiceManager. The third builds
 * a reflected assembly by hand from the current mapping project's types library and a list of
 * managed types. All three pass their result to TypeSelectorViewModel. The static IsMappable and
 * IsMappableChild decide from a complex field's flags whether it can be mapped.
 */
using System;
using System.Collections.Generic;
using BusinessServices.CrossDomainService.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.DomainViewModel.TypeSelectorViewModel;
using Services.TypeSelectorServices.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.TypeSelectorServices
{
    public class TypeSelectorServices : BusinessApplicationService, ITypeSelectorServices
    {
        #region Properties
        /// <summary>
        /// Looked up by name on every access. If the registered service is not a
        /// MappingProjectManager, the cast yields null.
        /// </summary>
        private MappingProjectManager MappingProjectService
        {
            get
            {
                return ServiceManager.GetService("MappingProjectManager") as MappingProjectManager;
            }
        }
        #endregion

        #region ITypeSelectorServices Members

        /// <summary>
        /// Uses reflection to get the metadata info of an Assembly and returns a TrreeViewModel
        /// with the Model being an AssemblyViewModel..
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public ITreeViewModel CreateAssemblyViewModel(string assemblyName, ITypeFilter filter)
        {
            // Reflects the named project bin assembly with the filter applied and passes the
            // result to TypeSelectorViewModel as it is returned.
            var crossDomainService = 
                ServiceManager.GetService<ICrossDomainService>("CrossDomainService");
            var reflectedAssembly = crossDomainService.ReflectProjectBinAssembly(assemblyName,filter);
            var model = new TypeSelectorViewModel(reflectedAssembly);
            return model; 
        }

        /// <summary>
        /// Create a view model using an assembly file without loading the assembly. Useful in 
        /// processing assemblies that are not loaded in the current domain.
        /// </summary>
        /// <param name="assemblyFile"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public ITreeViewModel CreateAssemblyViewModelFrom(string assemblyFile,ITypeFilter filter)
        {
            var crossDomainService = ServiceManager.GetService<ICrossDomainService>("CrossDomainService");
            var reflectedAssembly = crossDomainService.ReflectAssemblyFrom(assemblyFile,filter);
            // A null reflection result gives a null view model rather than an empty tree.
            if(reflectedAssembly!=null)
                return new TypeSelectorViewModel(reflectedAssembly);
            return null;
        }


        public ITreeViewModel CreateAssemblyViewModel(IList<IManagedType> managedTypes)
        {
            // The assembly's name, full name and references all come from the project's types
            // library. Each reference string is parsed as an assembly name.
            var managedTypeSettings = MappingProjectService.CurrentProject.ManagedTypeManagement;
            IReflectedAssembly assembly = new ReflectedAssembly();
            assembly.FullName = managedTypeSettings.TypesLibrary.Name;
            assembly.Name = managedTypeSettings.TypesLibrary.Name;
            IList<IReflectedReference> references = new List<IReflectedReference>();
            foreach(var reference in managedTypeSettings.TypesLibrary.References)
            {
                assembly.References.Add(new ReflectedReference(new System.Reflection.AssemblyName(reference)));
            }


            assembly.Summary = string.Empty;
            foreach(var managedType in managedTypes)
            {
                // Each managed type becomes a public class with no members, and its class name is
                // used for both name arguments.
                var reflectedType = new ReflectedType(managedType.ClassInformation.Name, managedType.ClassInformation.Name, managedType.ClassInformation.FullName, managedType.ClassInformation.Namespace, new List<IReflectedMember>(), ReflectedMemberType.Class, ReflectedMembers.Visibility.Public);
                if(reflectedType != null)
                {
                    // Types are grouped by namespace, and a null namespace goes under "Default
                    // namespace". The list for a namespace is created the first time that
                    // namespace is seen.
                    var namespaceName = managedType.ClassInformation.Namespace == null ? "Default namespace" : managedType.ClassInformation.Namespace;
                    IList<IReflectedType> reflectedTypes;
                    if(!assembly.NamespaceDictionary.TryGetValue(namespaceName, out reflectedTypes))
                    {
                        reflectedTypes = new List<IReflectedType>();
                        assembly.NamespaceDictionary.Add(namespaceName, reflectedTypes);
                    }
                    reflectedTypes.Add(reflectedType);
                }
            }
            var model = new TypeSelectorViewModel(assembly);
            return model;
        }

        public static bool IsMappable(IComplexTypeField field)
        {
            if (field == null)
                return false;
            if (field.HasDefaultConstructor && !field.IsNotConcrete || field.IsAutogenerated)
                return true;
            else
                return false;
        }

        public static bool IsMappableChild(IComplexTypeField field)
        {
            if (field == null)
                return false;
            if (field.IsNotConcrete)
                return true;
            if (field.HasDefaultConstructor && !field.IsNotConcrete || field.IsAutogenerated)
                return true;
            else
                return false;
        }

        #endregion

        #region IService Members

        public override void InitService()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void StopService()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}

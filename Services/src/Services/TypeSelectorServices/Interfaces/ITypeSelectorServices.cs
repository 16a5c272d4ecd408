/*
 * Declares builders of assembly tree view models. The tree can come from an assembly name or an
 * assembly file, each narrowed by an ITypeFilter, or from a list of managed types.
 */
using System.Collections.Generic;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using Services.Interfaces;

namespace Services.TypeSelectorServices.Interfaces
{
    public interface ITypeSelectorServices : IBusinessApplicationService
    {
        ITreeViewModel CreateAssemblyViewModel(string assemblyName, ITypeFilter filter);
        ITreeViewModel CreateAssemblyViewModelFrom(string assemblyFile, ITypeFilter filter);
        ITreeViewModel CreateAssemblyViewModel(IList<IManagedType> managedTypes);
    }
}

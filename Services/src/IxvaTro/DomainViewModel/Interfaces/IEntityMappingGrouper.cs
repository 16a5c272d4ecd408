using Services.DomainViewModel.SolutionViewModel;
using Services.DomainViewModel.SolutionViewModel.GroupNodes;

namespace IxvaTro.DomainViewModel.Interfaces
{
    /// <summary>
    /// Picks the group node a mapping node belongs under; TreeViewModel.Group merges the groups it
    /// returns by their Text.
    /// </summary>
    public interface IEntityMappingGrouper<S> where S : EntityMappingViewModel
    {
        EntityMappingGroupViewModel<S> GetGroup(S x);
    }
}

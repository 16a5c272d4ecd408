using System;
using System.Collections;
using System.Collections.Generic;
using IxvaTro.DomainViewModel.Interfaces;
using Services.DomainViewModel.SolutionViewModel.GroupNodes;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using Services.DomainViewModel.SolutionViewModel;

namespace IxvaTro.DomainViewModel
{
    /// <summary>
    /// Generic class to group EntityMappingViewModelObjects by object name 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class EntityMappingViewModelObjectGrouper<T> : IEntityMappingGrouper<EntityMappingViewModel> where T : EntityMappingViewModel
    {
        public EntityMappingGroupViewModel<EntityMappingViewModel> GetGroup(EntityMappingViewModel x)
        {
            // because we're using a grouper it requires an object so we need a 
            // way to get an object that the query and the mapping share 
            IEntityMapping entMap = x.Data as IEntityMapping;
            return new ObjectGroupViewModel<EntityMappingViewModel>(entMap);
        }
    }

    public class EntityMappingQueryGrouper<T> : IEntityMappingGrouper<EntityMappingViewModel>
    {
        public EntityMappingGroupViewModel<EntityMappingViewModel> GetGroup(EntityMappingViewModel x)
        {
            IEntityMapping entMap = x.Data as IEntityMapping;
            return new QueryGroupViewModel<EntityMappingViewModel>(entMap); 
        }
    }
 
    // Tree view model comparer: sort by text label, nulls first. 
    public class TreeViewModelTextLabelComparer : IComparer<ITreeViewModel>
    {
        public int Compare(ITreeViewModel x, ITreeViewModel y)
        {
            if (x == null && y == null) return 0;
            else if (x == null && y != null) return -1;
            else if (x != null && y == null) return 1;
            else return x.Text.CompareTo(y.Text);
        }
    }


}

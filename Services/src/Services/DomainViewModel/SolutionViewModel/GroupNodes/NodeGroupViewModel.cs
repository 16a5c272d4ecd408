/*
 * Builds a bold, expanded folder node for the tree, optionally labelled and filled with entity
 * mapping view models.
 */
using System.Collections.Generic;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;

namespace Services.DomainViewModel.SolutionViewModel.GroupNodes
{
    public class NodeGroupViewModel<S> : TreeViewModel where S : EntityMappingViewModel
    {
        public NodeGroupViewModel()
        {
            IconIndex = 4;
            SelectedIconIndex = 13;
            ModelType = ViewModelType.FOLDER;
            Bold = true;
            IsExpanded = true;
        }

        public NodeGroupViewModel(string text)
            : this()
        {
            Text = text;
        }

        /// <summary>
        /// Chains through both other constructors, then adds each node as a child in list order.
        /// </summary>
        public NodeGroupViewModel(string text, List<S> nodes)
            : this(text)
        {
            foreach (S ne in nodes)
            {
                ITreeViewModel item = ne;
                AddChild(item);
            }
        }
    }
}

/*
 * Declares a view model node that forms a tree and is tied to a Windows Forms TreeNode. Each node
 * holds a parent, children and an expanded flag, and raises events when a child is added or
 * removed. Permission queries tell the UI which edits, drags, deletions and expansions a node
 * accepts. Hierarchy queries relate two nodes by ancestry or a shared root. Nodes can be walked
 * depth-first through a visitor delegate, or enumerated depth-first or breadth-first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxvaTro.DomainViewModel.SystemEvents;

namespace IxvaTro.DomainViewModel.Interfaces
{
    // ITreeViewModel
    public interface ITreeViewModel : IViewModel, IPresentableViewModel
    {
        event EventHandler<ChildAlteredEvent> ChildAdded;
        event EventHandler<ChildAlteredEvent> ChildRemoved;

        TreeNode TreeNodeContainer { get; set; }

        #region Presentation Modifiers

            bool AllowEdit();
            bool AllowExpand();
            bool AllowDelete();
            bool AllowDrag();
            bool AllowChildren();
            bool AllowRemoveChild();

            void AddChild(ITreeViewModel aModel);
            void RemoveChild(ITreeViewModel aModel);
            /// <summary>
            /// Takes the parent as an argument, while RemoveChild removes one given node.
            /// </summary>
            void RemoveAllChildren(ITreeViewModel parent);
            IMenuItemsViewModel MenuItems { get; }
            void ConstructMenuOptions();

        #endregion 
        
        #region Node Hierarchy
            
            bool IsExpanded { get; set; }
            ITreeViewModel Parent { get; set; }
            ViewModelTreeNodeChildren Children { get; }
            ITreeViewModel Root { get; } 
            bool DoesShareHierarchyWith(ITreeViewModel rhs);
            bool IsAncestorOf(ITreeViewModel rhs);
            bool IsDescendantOf(ITreeViewModel rhs);

        #endregion 
        
        #region Tree Visitors

            void VisitDepthFirst(TreeViewModel.NodeVisited aVisitorDelegate);
        
            IEnumerator<ITreeViewModel> GetDepthFirstEnumerator();
            IEnumerator<ITreeViewModel> GetBreadthFirstEnumerator();

        #endregion
   
        void SortByLabel();
    }
}

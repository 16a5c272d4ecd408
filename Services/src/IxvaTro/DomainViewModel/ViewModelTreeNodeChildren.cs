/*
 * Holds one tree node's children and keeps each child's Parent pointing at the owner. Add links a
 * node only after the owner's hierarchy check passes, Remove and Clear unlink, and SortByTextLabel
 * reorders the list in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel
{
    [Serializable()]
    public class ViewModelTreeNodeChildren : IEnumerable<ITreeViewModel>
    {
        private List<ITreeViewModel> viewModelNodes = new List<ITreeViewModel>();
        private ITreeViewModel ownerNode = null;

        /// <summary>
        /// Every Add assigns this owner as the child's Parent, so a null owner is rejected up
        /// front.
        /// </summary>
        internal ViewModelTreeNodeChildren(ITreeViewModel owner)
        {
            if (null == owner) throw new ArgumentNullException("owner");
            ownerNode = owner;
        }

        public void Add(ITreeViewModel rhs)
        {
            // Rejecting ancestors and descendants keeps the tree free of cycles; the check runs
            // before the list changes, so a rejected node leaves nothing behind.
            if (ownerNode.DoesShareHierarchyWith(rhs))
                throw new InvalidOperationException(
                    "Cannot add an ancestor or descendant.");

            viewModelNodes.Add(rhs);
            rhs.Parent = ownerNode;
        }

        public void Remove(ITreeViewModel rhs)
        {
            viewModelNodes.Remove(rhs);
            // Parent is cleared even when rhs was not in the list.
            rhs.Parent = null;
        }

        public bool Contains(ITreeViewModel rhs)
        {
            return viewModelNodes.Contains(rhs);
        }

        public void Clear()
        {
            // Parents are unlinked before the list is emptied, because afterwards the children can
            // no longer be reached.
            foreach (ITreeViewModel node in this)
                node.Parent = null;

            viewModelNodes.Clear();
        }

        public int Count
        {
            get { return viewModelNodes.Count; }
        }

        public ITreeViewModel Owner
        {
            get { return ownerNode; }
        }

        public ITreeViewModel this[int index]
        {
            get { return viewModelNodes[index]; }
        }

        public void SortByTextLabel()
        {
            TreeViewModelTextLabelComparer comparer = new TreeViewModelTextLabelComparer();
            // List.Sort is not stable, so children with equal labels may swap places; null
            // children sort first.
            viewModelNodes.Sort(comparer);
        }

        #region IEnumerable<ITreeViewModel> Members

        public IEnumerator<ITreeViewModel> GetEnumerator()
        {
            return viewModelNodes.GetEnumerator();
        }

        #endregion


        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return viewModelNodes.GetEnumerator();
        }

        #endregion
    }
}

using System;
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel.SystemEvents
{
    /// <summary>
    /// Represents the event that is triggers when a parent node alters one of it's children.
    /// i.e) Add/Remove... etc in the case of a tree. 
    /// </summary>
    public class ChildAlteredEvent : EventArgs
    {
        /// <summary>
        /// The child tree node
        /// </summary>
        private ITreeViewModel childTreeNode;

        /// <summary>
        /// The parent tree node
        /// </summary>
        private ITreeViewModel parentTreeNode;

        /// <summary>
        /// Crates a new instance of the <see cref="ChildAlteredEvent"/> class.
        /// </summary>
        /// <param name="aParentNode">The parent node that triggered this child altered event.</param>
        /// <param name="aChildNode">The child node that cause the event.</param>
        public ChildAlteredEvent(ITreeViewModel aParentNode, ITreeViewModel aChildNode)
        {
            // Both nodes are stored exactly as passed in. Nothing here rejects null.
            ParentTreeNode = aParentNode;
            ChildTreeNode = aChildNode;
        }

        #region Properties

        /// <summary>
        /// The child tree node
        /// </summary>
        public ITreeViewModel ChildTreeNode
        {
            get { return childTreeNode; }
            set { childTreeNode = value; }
        }

        /// <summary>
        /// The parent tree node
        /// </summary>
        public ITreeViewModel ParentTreeNode
        {
            get { return parentTreeNode; }
            set { parentTreeNode = value; }
        }
        #endregion
    }
}

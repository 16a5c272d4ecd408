/*
 * Implements a serializable view-model node that forms a tree through a parent link and an owned
 * children collection, and mirrors that tree into a WinForms TreeNode held in TreeNodeContainer.
 * AddChild and RemoveChild change the collection and then raise ChildAdded or ChildRemoved. The
 * traversal methods walk the tree depth-first or breadth-first. Sort, SortGroupNodes and Group
 * rebuild both the view-model children and the matching TreeNode collection between BeginUpdate
 * and EndUpdate. They need TreeNodeContainer and its TreeView to be set on this node and on every
 * node they touch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using log4net;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.DomainViewModel.SystemEvents;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using Services.DomainViewModel.SolutionViewModel;
using Services.DomainViewModel.SolutionViewModel.GroupNodes;

namespace IxvaTro.DomainViewModel
{
    [Serializable]
    public class TreeViewModel : ViewModel, ITreeViewModel
    {
        /// <summary>
        /// Excluded from serialization, so a deserialized node has no tree node until this is
        /// assigned again, and the sort and group methods need it.
        /// </summary>
        [NonSerialized]
        private TreeNode containerNode;

        #region ChildAdded Wiring
        
        /// <summary>
        /// Backing delegate for the explicit event, so AddChild can check it for null and invoke it
        /// directly.
        /// </summary>
        EventHandler<ChildAlteredEvent> m_ChildAdded;
        public event EventHandler<ChildAlteredEvent> ChildAdded
        {
            add { m_ChildAdded += value; }
            remove { m_ChildAdded -= value; }
        }

        #endregion ChildAdded Wiring

        #region ChildRemoved Wiring
        
        EventHandler<ChildAlteredEvent> m_ChildRemoved;
        public event EventHandler<ChildAlteredEvent> ChildRemoved
        {
            add { m_ChildRemoved += value; }
            remove { m_ChildRemoved -= value; }
        }

        #endregion ChildRemoved Wiring

        [Browsable(false)]
        public ILog Log
        {
            get { return log; }
        }

        private ViewModelTreeNodeChildren modelNodeChildren = null;
        private ITreeViewModel modelNodeParent = null;
        private IMenuItemsViewModel menuItems = new MenuItemsViewModel();

        /// <summary>
        /// Excluded from serialization; Log exposes it and it is hidden from property grids like
        /// the other tree members.
        /// </summary>
        [NonSerialized]
        private readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType );

        bool isExpanded = false;

        #region Overrides of Object

        /// <summary>
        /// Adds the parent's hash, which itself includes its own parent, so the result depends on
        /// the whole ancestor chain. Re-parenting a node changes its hash, so a node used as a hash
        /// key must not be moved while stored.
        /// </summary>
        public override int  GetHashCode()
        {
            var hc = 0;

            if (Parent != null)
                hc += Parent.GetHashCode();
            
            return hc + base.GetHashCode();
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Disposes the base first, then calls Dispose on each child, which cascades through
        /// TreeViewModel children. Children stay in the collection and the parent link is left as
        /// it is.
        /// </summary>
        public sealed override void Dispose()
        {
            base.Dispose();
            
            foreach(var tmp in modelNodeChildren)
                tmp.Dispose();
        }

        #endregion

        public TreeViewModel()
            : base()
        {
            // The collection is given this node as its owner, so the children are bound to it from
            // construction.
            modelNodeChildren = new ViewModelTreeNodeChildren(this);
            IconIndex = 4;
            SelectedIconIndex = 13;
        }

        #region Treelike Interface

        [Browsable(false)]
        public ITreeViewModel Parent
        {
            get { return modelNodeParent;}
            // Only stores the link; it does not add this node to the new parent's Children.
            set { modelNodeParent = value;}
        }
        
        [Browsable( false )]
        public ViewModelTreeNodeChildren Children
        {
            get{ return modelNodeChildren; }
        }

        [Browsable( false )]
        public ITreeViewModel Root
        {
            get
            {
                // A node without a parent is its own root; otherwise the call recurses up until it
                // reaches a parentless node.
                if( null == modelNodeParent ) return this;
                return modelNodeParent.Root;
            }
        }

        [Browsable( false )]
        public bool IsAncestorOf( ITreeViewModel rhs )
        {
            // Checks direct children first, then recurses into each one, so in the worst case the
            // whole subtree is searched. A node is never its own ancestor. Each child is cast to
            // TreeViewModel, so a child of another type throws InvalidCastException.
            if( modelNodeChildren.Contains( rhs ) ) return true;

            foreach( TreeViewModel my_tree_node in modelNodeChildren )
                if(  my_tree_node.IsAncestorOf( rhs ) ) return true;

            return false;
        }

        [Browsable( false )]
        public bool IsDescendantOf( ITreeViewModel rhs )
        {
            // Walks up the parent chain comparing references, so the cost grows with depth rather
            // than subtree size.
            if( null == modelNodeParent ) return false;
            if( modelNodeParent == rhs ) return true;

            return modelNodeParent.IsDescendantOf( rhs );
        }

        [Browsable( false )]
        public bool DoesShareHierarchyWith( ITreeViewModel rhs )
        {
            // True for the node itself, any ancestor or any descendant; siblings and cousins
            // return false even though they share a root.
            if( rhs == this ) return true;
            if( IsAncestorOf( rhs ) ) return true;
            if( IsDescendantOf( rhs ) ) return true;

            return false;
        }

        #endregion Treelike Interface

        #region Graph Navigation and Evaluation

        /// <summary>
        /// Receives the node the walk started from as parent, or null for the starting node itself.
        /// </summary>
        public delegate void NodeVisited( ITreeViewModel parent, ITreeViewModel child );

        /// <summary>
        /// Pre-order walk through nested iterators: root A with children B (which holds C) and D
        /// yields A, B, C, D.
        /// </summary>
        public IEnumerator<ITreeViewModel> GetDepthFirstEnumerator()
        {
            yield return this;

            foreach( TreeViewModel my_node in modelNodeChildren )
            {
                var my_local_enumerator = my_node.GetDepthFirstEnumerator();
                while( my_local_enumerator.MoveNext() )
                    yield return my_local_enumerator.Current;
            }
        }
       /// <summary>
       /// The visitor gets (null, this) first. Every descendant at any depth is then reported with
       /// this node as parent, not its real parent: for A→B→C the calls are (null,A), (A,B), (A,C).
       /// </summary>
       public void VisitDepthFirst( NodeVisited aVisitorDelegate )
        {
            aVisitorDelegate( null, this );//Visit self

            foreach( TreeViewModel my_node in modelNodeChildren )//Visit children
            {
                var my_local_enumerator = my_node.GetDepthFirstEnumerator();
                while( my_local_enumerator.MoveNext() )
                    aVisitorDelegate( this, my_local_enumerator.Current );
            }
        }

        /// <summary>
        /// Level-order walk: a node's children are queued before the node is yielded. For A with
        /// children B(C) and D, the order is A, B, D, C.
        /// </summary>
        public IEnumerator<ITreeViewModel> GetBreadthFirstEnumerator()
        {
            var my_que = new Queue<TreeViewModel>();
            my_que.Enqueue( this );

            while( 0 < my_que.Count )
            {
                var my_front = my_que.Dequeue();

                foreach( TreeViewModel my_node in my_front.modelNodeChildren )
                    my_que.Enqueue( my_node );

                yield return my_front;
            }
        }        

        #endregion Graph Navigation and Evaluation

        #region General Tree Behaviour Methods

        /// <summary>
        /// The Allow methods all default to true, and subclasses override them to restrict editing,
        /// dragging and similar actions.
        /// </summary>
        public virtual bool AllowRemoveChild()
        {
            return true;
        }

        public virtual bool AllowEdit()
        {
            return true;
        }

        public virtual bool AllowExpand()
        {
            return true;
        }

        public virtual bool AllowDelete()
        {
            return true;
        }

        public virtual bool AllowDrag()
        {
            return true;
        }

        public virtual bool AllowChildren()
        {
            return true;
        }

        /// <summary>
        /// The event is raised after the child is in the collection, with this node as sender; the
        /// child's Parent is not set here.
        /// </summary>
        public virtual void AddChild( ITreeViewModel aChildModel )
        {
            Children.Add( aChildModel );

            //Fire ChildAdded Event
            if (m_ChildAdded != null)
                m_ChildAdded(this, new ChildAlteredEvent(this, aChildModel));
        }
        
        /// <summary>
        /// The event is raised whether or not the child was present, because the result of Remove
        /// is ignored.
        /// </summary>
        public virtual void RemoveChild( ITreeViewModel aChildModel )
        {
            Children.Remove( aChildModel );

            //Fire ChildRemoved Event
            if (m_ChildRemoved != null)
                m_ChildRemoved(this, new ChildAlteredEvent(this, aChildModel));
        }

        /// <summary>
        /// Removes this node's children but routes each removal through the given parent's
        /// RemoveChild, so that node's override and ChildRemoved event apply.
        /// </summary>
        public virtual void RemoveAllChildren(ITreeViewModel parent)
        {
            if (Children.Count < 1) return;

            // The children are copied to an array first so the removals do not change the
            // collection being walked. The array's runtime type is TreeViewModel[], so a child of
            // another ITreeViewModel type throws ArrayTypeMismatchException.
            ITreeViewModel[] targets = new TreeViewModel[Children.Count];

            for (var i = 0; i < Children.Count; i++)
            {
                targets[i] = Children[i];
            }

            foreach (var victim in targets)
            {
                parent.RemoveChild( victim );
                // Each removed child also has its subscriptions detached after it leaves the
                // parent.
                victim.DetachSubscriptions();
            }
        }
        #endregion General Tree Behaviour Methods

        #region MenuItems Interface

        [Browsable(false )]
        public IMenuItemsViewModel MenuItems
        {
            get { return menuItems; }
        }
        
        public virtual void ConstructMenuOptions()
        {}

        #endregion MenuItems Interface

        #region Sort Methods

        /// <summary>
        /// Event-handler form of the label sort. Passing this selects the node overload of Sort,
        /// because a TreeViewModel is an ITreeViewModel, not an IList, so it reorders both the
        /// children and their tree nodes.
        /// </summary>
        public void OnSortByLabel( object sender, EventArgs e )
        { 
            var textLabelComparer = new TreeViewModelTextLabelComparer();

            this.Sort<ITreeViewModel>(textLabelComparer,this);
        }
        
        [Browsable( false )]
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; }
        }

        public void SortByLabel()
        {
            // Orders only the view-model collection; the TreeNode collection is not touched.
            if( Children != null )
                Children.SortByTextLabel();
        }

        #endregion Sort Methods

        #region Updating the TreeView Masking Indicies

        [Browsable(false)]
        public TreeNode TreeNodeContainer
        {
            get { return containerNode; }
            set { containerNode = value; }
        }

        /// <summary>
        /// Sorts an ITreeViewModel's children using the given comparer.
        /// </summary>
        /// <typeparam name="T">The node type for the children.</typeparam>
        /// <param name="comparer">Comparer used to determine the order of the resulting children.</param>
        /// <param name="list">List of ITreeViewModel nodes to be sorted.</param>
        /// <returns>A list of sorted nodes.</returns>
        public List<T> Sort<T>(IComparer<T> comparer, IList<T> list)
        {
            var sortedList = new List<T>(list);

            sortedList.Sort(comparer);

            return sortedList;
        }

        /// <summary>
        /// Sorts an ITreeViewModel's children as well as updates the resulting TreeNode's masking indicies.
        /// </summary>
        /// <typeparam name="T">The node type for the children.</typeparam>
        /// <param name="comparer">Comparer used to determine the order of the resulting children.</param>
        /// <param name="node">ITreeViewModel node to be sorted. All visible children will be sorted.</param>
        public void Sort<T>(IComparer<T> comparer,T node ) where T : ITreeViewModel
        {
            if (node == null) return;

            // The TreeView of this node is suspended, but the children and tree nodes that are
            // rebuilt belong to node.
            var childList = new List<T>(node.Children.Count);

            TreeNodeContainer.TreeView.SuspendLayout();
            TreeNodeContainer.TreeView.BeginUpdate();
            
            foreach (var child in node.Children)
            {
                // Every child and flattened grandchild is cast to T, so all of them must be of
                // that type.
                var treeNode = (T) child;

                // EntityMappingViewModel's held in a NodeGroupViewModel are sorted as direct children.
                if (treeNode is NodeGroupViewModel<EntityMappingViewModel>)
                {
                    foreach (var tmp in treeNode.Children)
                    {
                        var emvm = (T)tmp;
                        childList.Add(emvm);
                    }
                }
                else
                    childList.Add(treeNode);
            }

            // After flattening, the group node itself is no longer in the list: children [G(x, y),
            // z] become the sorted set {x, y, z} and G is dropped from both collections.
            childList.Sort(comparer);

            // Both collections are cleared and refilled in the same order, which keeps view-model
            // index i matched with tree node i.
            node.Children.Clear();
            node.TreeNodeContainer.Nodes.Clear();
            foreach (var tmp in childList)
            {
                var treeNode = tmp;

                node.Children.Add(treeNode);
                node.TreeNodeContainer.Nodes.Add(treeNode.TreeNodeContainer);
            }

            TreeNodeContainer.TreeView.EndUpdate();
            TreeNodeContainer.TreeView.ResumeLayout(false);
        }

        /// <summary>
        /// Sorts the group nodes, list of connection managers in this case.
        /// </summary>
        public void SortGroupNodes<T>(IComparer<T> comparer, T node) where T : ITreeViewModel
        {
            if (node == null) return;

            var childList = new List<T>(node.Children.Count);

            TreeNodeContainer.TreeView.SuspendLayout();
            TreeNodeContainer.TreeView.BeginUpdate();

            foreach (var child in node.Children)
            {
                var treeNode = (T)child;
                childList.Add(treeNode);
            }

            childList.Sort(comparer);

            node.Children.Clear();
            node.TreeNodeContainer.Nodes.Clear();
            foreach (var tmp in childList)
            {
                var treeNode = tmp;

                node.Children.Add(treeNode);
                node.TreeNodeContainer.Nodes.Add(treeNode.TreeNodeContainer);
            }

            TreeNodeContainer.TreeView.EndUpdate();
            TreeNodeContainer.TreeView.ResumeLayout(false);
        }

        /// <summary>
        /// Dynamically groups the children of a given ITreeViewModel using the given IEntityMappingGrouper.
        /// Is also sorted.
        /// </summary>
        /// <typeparam name="S">Type of the child (ActivityMapping, EntityMapping, ConnectionMapping etc)</typeparam>
        /// <typeparam name="T">Type of the given ITreeViewModel parent.</typeparam>
        /// <param name="grouper">Mechanism for grouping children.</param>
        /// <param name="node">ITreeViewModel to group.</param>
        public void Group<S,T>(IEntityMappingGrouper<S> grouper, T node )
            where S : EntityMappingViewModel
            where T : ITreeViewModel
        {
            if (node == null) return;

            // Grouped children are flattened back into leaf mappings so that regrouping starts
            // from the ungrouped set each time. A child that is not an S is added as null.
            var childList = new List<S>();
            
            foreach (var child in node.Children)
            {
                // Handles the case when the children have already been grouped.
                if (child is EntityMappingGroupViewModel<S>)
                {
                    foreach(var grandChild in child.Children)
                    {
                        var treeNode = (S)grandChild;
                        childList.Add(treeNode);
                    }
                }
                else
                    childList.Add(child as S);
            }

            // Maps group text to the group kept for it. Keys use the default string comparer, so
            // "X" and "x" make separate groups.
            var prettyController = new Dictionary<string, EntityMappingGroupViewModel<S>>();

            TreeNodeContainer.TreeView.SuspendLayout();
            TreeNodeContainer.TreeView.BeginUpdate();
            foreach (var child in childList)
            {
                var group = grouper.GetGroup(child);

                // The grouper returns a new group object for every child. The first one seen for a
                // text is kept, and later ones are disposed once their child has been added to the
                // kept group: a(X), b(Y), c(X) give X{a, c} and Y{b}, and one surplus X is
                // disposed.
                if (prettyController.ContainsKey(group.Text))
                {
                    EntityMappingGroupViewModel<S> emgvm = null;

                    if (prettyController.TryGetValue(group.Text, out emgvm))
                    {
                        group.Dispose(); // as the group already exists we dispose of it
                        
                        emgvm.AddEntityMapping(child.Data as IEntityMapping);
                        emgvm.AddChild(child);
                    }
                }
                else
                {
                    group.AddChild(child);
                    prettyController.Add(group.Text, group);
                }
            }

            // The view-model children of node are cleared, but the tree nodes cleared are those of
            // this node; SortGroupNodes later refills the tree nodes of node.
            node.Children.Clear();
            TreeNodeContainer.Nodes.Clear();

            var tvmtComparer = new TreeViewModelTextLabelComparer();
            
            foreach (var mist in prettyController)
            {
                var group = mist.Value;

                // Each group's members are sorted by label, and AddChild then raises ChildAdded
                // once for each group.
                Sort<ITreeViewModel>(tvmtComparer, group);
                node.AddChild(group);
            }

            // Dictionary order is not defined, so the groups are sorted by label here, which also
            // attaches their tree nodes under node's tree node. The nested sorts make their own
            // matching BeginUpdate and EndUpdate calls.
            SortGroupNodes<ITreeViewModel>(tvmtComparer, node);

            TreeNodeContainer.TreeView.EndUpdate();
            TreeNodeContainer.TreeView.ResumeLayout(false);
        }

        #endregion Updating the TreeView Masking Indicies
    }
}

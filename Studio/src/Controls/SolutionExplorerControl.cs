using System;
using System.Drawing;
using System.Windows.Forms;
using Controls.ImageLists;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.DomainViewModel.SystemEvents;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Services.DomainViewModel.SystemEvents;
using Services.SolutionServices.Interfaces;
using Studio.Controls.Base;

namespace Studio.Controls
{
    /// <summary>
    /// The Project Explorer: the tree of the open project, built by the solution service when a
    /// project is created or loaded and emptied when it is closed. Each tree node holds its view
    /// model in Tag and is the model's TreeNodeContainer; clicks, menus, label edits, the Delete
    /// key and drag and drop go to the view model, and the model's child and presentation events
    /// keep the tree current.
    /// </summary>
    public class SolutionExplorerControl : BaseControl
    {
        private readonly TreeView tree = new TreeView();
        private readonly SystemEvent projectLoaded = new SystemEvent(EventSubjectNames.ProjectLoaded);
        private readonly SystemEvent projectCreated = new SystemEvent(EventSubjectNames.ProjectCreated);
        private readonly SystemEvent projectClosed = new SystemEvent(EventSubjectNames.ProjectClosed);
        private readonly Timer renameTimer = new Timer();
        private TreeNode nodeToRename;

        public SolutionExplorerControl(string explorerName)
        {
            ExplorerName = explorerName;
            tree.Dock = DockStyle.Fill;
            tree.ImageList = SolutionExplorerControlImageList.GetImageList();
            tree.LabelEdit = true;
            tree.HideSelection = false;
            tree.ShowNodeToolTips = true;
            tree.AllowDrop = true;
            tree.AfterSelect += delegate(object sender, TreeViewEventArgs e) { if (e.Node != null) ModelOf(e.Node).OnClicked(); };
            tree.NodeMouseClick += Tree_NodeMouseClick;
            tree.NodeMouseDoubleClick += delegate(object sender, TreeNodeMouseClickEventArgs e) { renameTimer.Stop(); ModelOf(e.Node).OnDoubleClick(); };
            tree.BeforeLabelEdit += Tree_BeforeLabelEdit;
            tree.AfterLabelEdit += Tree_AfterLabelEdit;
            tree.KeyDown += Tree_KeyDown;
            tree.ItemDrag += Tree_ItemDrag;
            tree.DragOver += Tree_DragOver;
            tree.DragDrop += Tree_DragDrop;
            Controls.Add(tree);
            renameTimer.Interval = SystemInformation.DoubleClickTime;
            renameTimer.Tick += RenameTimer_Tick;

            EnterpriseEventDelegate.ProcessEnterpriseEvent showProject = ShowProject;
            PublishSubscribeManager.GetService().Subscribe(projectLoaded, showProject);
            PublishSubscribeManager.GetService().Subscribe(projectCreated, showProject);
            PublishSubscribeManager.GetService().Subscribe(projectClosed, delegate { ClearControl(); });
        }

        /// <summary>
        /// The name the explorer was created with; every view model it shows carries it as
        /// UserTrackingInfo.
        /// </summary>
        public string ExplorerName { get; private set; }

        /// <summary>
        /// The root of the tree shown, null when no project is open.
        /// </summary>
        public ITreeViewModel Root
        {
            get { return View as ITreeViewModel; }
        }

        /// <summary>
        /// Shows the tree of the project the event carries.
        /// </summary>
        protected virtual void ShowProject(SystemEvent anEvent)
        {
            IProjectSettings project = anEvent.GetArgument(Arguments.ProjectSettings) as IProjectSettings;
            ISolutionService solutionService = ServiceManager.GetService<ISolutionService>("SolutionService");
            solutionService.UserTrackingInfo = ExplorerName;
            ShowTree(solutionService.BuildMappingViewFromSettings(project));
        }

        /// <summary>
        /// Replaces the tree shown by the given one.
        /// </summary>
        public void ShowTree(ITreeViewModel root)
        {
            ClearControl();
            View = root;
            tree.BeginUpdate();
            tree.Nodes.Add(CreateNode(root));
            tree.EndUpdate();
        }

        /// <summary>
        /// The context menu of the node: its view model's menu items, with their sub-menus.
        /// </summary>
        public ContextMenuStrip CreateContextMenu(TreeNode node)
        {
            ITreeViewModel model = ModelOf(node);
            model.ConstructMenuOptions();
            model.MenuItems.PreprocessMenuHandlers(model);
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (string option in model.MenuItems.GetMenuOptions())
            {
                menu.Items.Add(CreateMenuItem(model.MenuItems[option]));
            }
            return menu;
        }

        private static ToolStripMenuItem CreateMenuItem(MenuHandler handler)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(handler.MenuOption, handler.MenuImage);
            item.Enabled = handler.EnableMenuItem;
            if (handler.MenuCallBack != null)
            {
                item.Click += new EventHandler(handler.MenuCallBack);
            }
            foreach (MenuHandler subMenu in handler.GetSubMenus())
            {
                item.DropDownItems.Add(CreateMenuItem(subMenu));
            }
            return item;
        }

        /// <summary>
        /// Disposes the view models (which detaches their subscriptions) and empties the tree.
        /// </summary>
        public override void ClearControl()
        {
            ITreeViewModel root = Root;
            if (root != null)
            {
                Unbind(root);
                root.Dispose();
            }
            tree.Nodes.Clear();
            base.ClearControl();
        }

        #region Binding

        private static ITreeViewModel ModelOf(TreeNode node)
        {
            return (ITreeViewModel)node.Tag;
        }

        /// <summary>
        /// Makes the tree node of the model and of all its children, and follows their changes.
        /// </summary>
        private TreeNode CreateNode(ITreeViewModel model)
        {
            TreeNode node = new TreeNode();
            node.Tag = model;
            model.TreeNodeContainer = node;
            Present(node, model);
            foreach (ITreeViewModel child in model.Children)
            {
                node.Nodes.Add(CreateNode(child));
            }
            if (model.IsExpanded)
            {
                node.Expand();
            }
            model.ChildAdded += Model_ChildAdded;
            model.ChildRemoved += Model_ChildRemoved;
            model.PresentationModified += Model_PresentationModified;
            return node;
        }

        private void Unbind(ITreeViewModel model)
        {
            model.ChildAdded -= Model_ChildAdded;
            model.ChildRemoved -= Model_ChildRemoved;
            model.PresentationModified -= Model_PresentationModified;
            foreach (ITreeViewModel child in model.Children)
            {
                Unbind(child);
            }
        }

        private void Present(TreeNode node, IViewModel model)
        {
            node.Text = model.Text;
            node.ImageIndex = model.IconIndex;
            node.SelectedImageIndex = model.SelectedIconIndex;
            node.ToolTipText = model.TooltipText;
            node.ForeColor = model.FontColor == 0 ? Color.Empty : Color.FromArgb(model.FontColor);
            FontStyle style = (model.Bold ? FontStyle.Bold : FontStyle.Regular) | (model.Italic ? FontStyle.Italic : FontStyle.Regular);
            node.NodeFont = style == FontStyle.Regular ? null : new Font(tree.Font, style);
        }

        private void Model_ChildAdded(object sender, ChildAlteredEvent e)
        {
            TreeNode parent = e.ParentTreeNode.TreeNodeContainer;
            if (parent != null)
            {
                parent.Nodes.Add(CreateNode(e.ChildTreeNode));
                parent.Expand();
            }
        }

        private void Model_ChildRemoved(object sender, ChildAlteredEvent e)
        {
            Unbind(e.ChildTreeNode);
            if (e.ChildTreeNode.TreeNodeContainer != null)
            {
                e.ChildTreeNode.TreeNodeContainer.Remove();
            }
        }

        private void Model_PresentationModified(object sender, PresentationAlteredEvent e)
        {
            ITreeViewModel model = e.TreeNodeViewModel as ITreeViewModel;
            if (model != null && model.TreeNodeContainer != null)
            {
                Present(model.TreeNodeContainer, model);
            }
        }

        #endregion

        #region Tree events

        /// <summary>
        /// A click on the selected node shows it again (selecting a node already shows it); a
        /// right-click selects the node and opens its context menu.
        /// </summary>
        private void Tree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            tree.Focus();
            if (tree.SelectedNode == e.Node)
            {
                ModelOf(e.Node).OnClicked();
            }
            else
            {
                tree.SelectedNode = e.Node;
            }
            if (e.Button == MouseButtons.Right)
            {
                CreateContextMenu(e.Node).Show(tree, e.Location);
            }
        }

        /// <summary>
        /// A click on the selected node begins its rename at once under Mono, and the edit box
        /// would take the second click of a double-click; that rename waits for the double-click
        /// time instead, and a double-click stops it. F2 renames at once.
        /// </summary>
        private void Tree_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (Control.MouseButtons == MouseButtons.Left)
            {
                e.CancelEdit = true;
                nodeToRename = e.Node;
                renameTimer.Start();
            }
            else
            {
                e.CancelEdit = !ModelOf(e.Node).AllowEdit();
            }
        }

        private void RenameTimer_Tick(object sender, EventArgs e)
        {
            renameTimer.Stop();
            if (tree.SelectedNode == nodeToRename)
            {
                nodeToRename.BeginEdit();
            }
        }

        private void Tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null label means the edit ended without a change.
            if (e.Label == null)
            {
                return;
            }
            bool cancel = false;
            ModelOf(e.Node).OnLabelEdited(ref cancel, e.Label);
            e.CancelEdit = cancel;
        }

        private void Tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete && tree.SelectedNode != null && ModelOf(tree.SelectedNode).AllowDelete())
            {
                ModelOf(tree.SelectedNode).OnDeleted();
            }
            else if (e.KeyCode == Keys.F2 && tree.SelectedNode != null)
            {
                tree.SelectedNode.BeginEdit();
            }
        }

        private void Tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item;
            if (ModelOf(node).AllowDrag())
            {
                ModelOf(node).OnDrag();
                tree.DoDragDrop(node, DragDropEffects.Move);
            }
        }

        private void Tree_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(TreeNode)) ? DragDropEffects.Move : DragDropEffects.None;
        }

        private void Tree_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode source = (TreeNode)e.Data.GetData(typeof(TreeNode));
            TreeNode target = tree.GetNodeAt(tree.PointToClient(new Point(e.X, e.Y)));
            if (source != null && target != null && source != target)
            {
                ModelOf(target).OnDrop(ModelOf(source));
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                ClearControl();
                PublishSubscribeManager.GetService().UnSubscribe(projectLoaded);
                PublishSubscribeManager.GetService().UnSubscribe(projectCreated);
                PublishSubscribeManager.GetService().UnSubscribe(projectClosed);
            }
            base.Dispose(disposing);
        }
    }
}

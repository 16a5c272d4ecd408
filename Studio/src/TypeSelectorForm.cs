/*
 * Lets the user pick a type from the project's referenced assemblies and assigns it to one
 * mapping. The constructor asks the type selector service for a view-model tree per reference and
 * mirrors each tree into TreeNodes, so every node carries its view model in Tag and every view
 * model gets its node back. OK is enabled only while the selected node's model is a TypeViewModel.
 * OK, or a double-click on such a node, converts the type and hands it to the project manager
 * under the mapping id, then closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Controls.ImageLists;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services;
using Services.DomainViewModel.TypeSelectorViewModel;
using Services.TypeSelectorServices.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Studio.Forms
{
    /// <summary>
    /// The type selector: the types of the project's referenced assemblies, reflected by the type
    /// selector service. OK assigns the chosen type to the mapping.
    /// </summary>
    public class TypeSelectorForm : Form
    {
        /// <summary>
        /// The mapping that AssignSelectedType gives the chosen type to.
        /// </summary>
        private readonly string mappingId;
        private readonly TreeView types = new TreeView();
        private readonly Button ok = new Button();

        public TypeSelectorForm(string aMappingId)
        {
            mappingId = aMappingId;
            Text = "Select Type";
            ClientSize = new System.Drawing.Size(420, 480);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;

            types.Dock = DockStyle.Fill;
            types.ImageList = TypeSelectorImageList.GetImageList();
            types.HideSelection = false;
            // Any node whose Tag is not a TypeViewModel makes SelectedType null, which disables
            // OK.
            types.AfterSelect += delegate { ok.Enabled = SelectedType != null; };
            // A double-click on a type node takes the same path as OK; a double-click on any other
            // node does nothing.
            types.NodeMouseDoubleClick += delegate { if (SelectedType != null) ok.PerformClick(); };

            ok.Text = "OK";
            ok.Enabled = false;
            // The type is assigned before DialogResult is set, because setting DialogResult closes
            // the modal dialog.
            ok.Click += delegate
            {
                AssignSelectedType();
                DialogResult = DialogResult.OK;
            };
            Button cancel = new Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.AutoSize = true;
            // Laid out right to left, so Cancel sits at the right edge and OK sits to its left.
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            AcceptButton = ok;
            CancelButton = cancel;

            // The tree is added first, so it is docked last and fills only the space the bottom
            // button panel leaves.
            Controls.Add(types);
            Controls.Add(buttons);

            ITypeSelectorServices typeSelector = ServiceManager.GetService<ITypeSelectorServices>("TypeSelectorService");
            // Each reference is passed by file name without folder or extension; for example
            // "lib\Shop.Data.dll" gives "Shop.Data". A reference for which the service returns
            // null gets no node.
            foreach (string reference in ProjectManager.CurrentProject.LibrarySettings.References)
            {
                ITreeViewModel assembly = typeSelector.CreateAssemblyViewModel(Path.GetFileNameWithoutExtension(reference), null);
                if (assembly != null)
                {
                    types.Nodes.Add(CreateNode(assembly));
                }
            }
        }

        /// <summary>
        /// The tree of the referenced assemblies, each node holding its view model in Tag.
        /// </summary>
        public TreeView Types
        {
            get { return types; }
        }

        /// <summary>
        /// The type of the chosen node, null when the node is not a type.
        /// </summary>
        public IReflectedType SelectedType
        {
            get
            {
                // Either no selection or a node of another kind yields null.
                TypeViewModel node = types.SelectedNode == null ? null : types.SelectedNode.Tag as TypeViewModel;
                return node == null ? null : node.ReflectedType;
            }
        }

        /// <summary>
        /// Makes the chosen type the mapping's type.
        /// </summary>
        public void AssignSelectedType()
        {
            // Needs a type node to be selected, since SelectedType is null otherwise; the OK
            // button is enabled only in that case.
            IComplexTypeField complexType = SelectedType.ToComplexTypeField();
            ProjectManager.AssignTypeToMapping(complexType, mappingId);
        }

        private static MappingProjectManager ProjectManager
        {
            get { return ServiceManager.GetService<MappingProjectManager>("MappingProjectManager"); }
        }

        /// <summary>
        /// Builds the node and its whole subtree recursively, one TreeNode per view model. Each
        /// model's TreeNodeContainer is pointed at its node, and the node is expanded when its
        /// model is marked as expanded.
        /// </summary>
        private static TreeNode CreateNode(ITreeViewModel model)
        {
            TreeNode node = new TreeNode(model.Text, model.IconIndex, model.SelectedIconIndex);
            node.Tag = model;
            model.TreeNodeContainer = node;
            foreach (ITreeViewModel child in model.Children)
            {
                node.Nodes.Add(CreateNode(child));
            }
            if (model.IsExpanded)
            {
                node.Expand();
            }
            return node;
        }
    }
}

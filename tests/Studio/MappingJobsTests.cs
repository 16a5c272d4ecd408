/*
 * Drives the mapping and type jobs through the project tree's view models: Auto Map from an
 * EntityMappingViewModel's menu, a type assigned through TypeSelectorForm, and the Types
 * Explorer's answer to a newly added mapping. Each test creates a new project first, and its
 * mappings come from TestProject.AddQueryMapping, which already pairs fields by name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.Sample.DataAccess.Objects;
using Services.DomainViewModel.SolutionViewModel;
using Studio.Controls;
using Studio.Forms;
using Studio.Tests.Services;
using Xunit;

namespace Studio.Tests.Studio
{
    /// <summary>
    /// The mapping and type jobs as the project tree's menus start them. Auto Map runs twice: the
    /// second run pairs fields that are paired already.
    /// </summary>
    public class MappingJobsTests
    {
        [Fact]
        public void AutoMapOnAMappingOpensItsEditorAndPairsTheFieldsByName()
        {
            TestProject.Create("AutoMap");
            IQueryToComplexType mapping = TestProject.AddQueryMapping("Customers", "GetCustomer", "Customer", "SELECT id, name, city FROM customers WHERE id = @id");
            // The pairs AddQueryMapping made are cleared, so Auto Map starts from none.
            mapping.ClearAllFieldMappings();
            using (MainForm form = new MainForm())
            using (EntityMappingViewModel node = new EntityMappingViewModel(mapping, TestProject.Manager.CurrentProject.FindMethodForMapping(mapping.IdField.Value), "Test"))
            {
                // The handler isn't stored; the test relies on it opening the mapping editor when
                // Auto Map runs.
                new FormCommandsHandler(form);
                // The menu items are looked up by label below, so they must be built first.
                node.ConstructMenuOptions();

                node.MenuItems["Auto Map"].MenuCallBack(node, EventArgs.Empty);
                // The second run goes over fields already paired; the assertions below still
                // expect three pairs, not six.
                node.MenuItems["Auto Map"].MenuCallBack(node, EventArgs.Empty);

                // The editor document is keyed "Mapping." plus the mapping's id.
                MappingEditorControl editor = (MappingEditorControl)form.DockManager.DocumentWindows["Mapping." + mapping.IdField.Value].Controls[0];
                Assert.Equal(new[] { "id id", "name name", "city city" },
                    editor.FieldMappings.Items.Cast<ListViewItem>().Select(row => row.SubItems[0].Text + " " + row.SubItems[1].Text));
                // The tree node's count must agree with the editor's three rows.
                Assert.Equal(3, node.Children.OfType<FieldMappingsViewModel>().Single().MappingCount);
            }
        }

        [Fact]
        public void ATypeChosenFromAReferencedAssemblyBecomesTheMappingsType()
        {
            TestProject.Create("AssignType");
            // The aliases make the columns ShipperID and CompanyName, so they match Shipper's
            // properties by name.
            IQueryToComplexType mapping = TestProject.AddQueryMapping("Shippers", "GetShipper", "ShipperRow", "SELECT id AS ShipperID, name AS CompanyName FROM customers WHERE id = @id");
            // The reference is added before the selector form is built; Shipper must then appear
            // in its tree.
            TestProject.Manager.AddReferenceToProject(typeof(Shipper).Assembly.Location);
            using (ComplexTypeViewModel typeNode = new ComplexTypeViewModel(mapping.DestinationComplexType, mapping.IdField.Value, "Test"))
            using (TypeSelectorForm typeSelector = new TypeSelectorForm(mapping.IdField.Value))
            {
                // Nodes are searched at every depth; Single fails if no node or more than one node
                // reads "Shipper".
                typeSelector.Types.SelectedNode = Descendants(typeSelector.Types.Nodes).Single(node => node.Text == "Shipper");

                typeSelector.AssignSelectedType();

                // The mapping's type must take the chosen class's full name, and the open type
                // node must show its short name.
                Assert.Equal(typeof(Shipper).FullName, mapping.DestinationComplexType.FieldRuntimeInfo.ClassName);
                Assert.Equal("Shipper", typeNode.Text);
                // The pairs must point at the Shipper properties, in column order.
                Assert.Equal(new[] { "ShipperID", "CompanyName" }, mapping.GetAllFieldMappings().Select(m => m.DestinationFieldKey));
            }
        }

        [Fact]
        public void TheTypesExplorerListsTheGeneratedTypeOfAnAddedMappingAndAClickShowsItInProperties()
        {
            using (MainForm form = new MainForm())
            {
                new FormCommandsHandler(form);
                TypesControl types = form.ToolWindowTypesExplorer.Controls.OfType<TypesControl>().Single();
                // The form and its Types Explorer exist before the project does, so the explorer
                // has to follow both the new project and the mapping added next.
                TestProject.Create("TypesExplorer");

                TestProject.AddQueryMapping("Orders", "GetOrders", "Order", "SELECT id, amount FROM orders WHERE customer_id = @customer");

                // Only one type must be listed: the one generated from the query, named Order.
                ITreeViewModel type = types.Root.Children.Single();
                Assert.Equal("Order", type.Text);
                Assert.Equal(new[] { "id", "amount" }, type.Children.Select(property => property.Text));
                type.OnClicked();
                // Clicking the type node must put that same node into the properties window.
                Assert.Same(type, form.ToolWindowProperties.Controls.OfType<PropertyViewControl>().Single().SelectedObject);
            }
        }

        private static System.Collections.Generic.IEnumerable<TreeNode> Descendants(TreeNodeCollection nodes)
        {
            // Flattens the tree depth-first: each node comes before all of its descendants,
            // children in collection order.
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Descendants(node.Nodes)));
        }
    }
}


/*
 * Checks the tree view model that the solution service builds for a project. One test checks the
 * full layout for a project loaded from file. Another checks that the Mappings node follows
 * mappings added to and deleted from the current project. Render writes the tree depth first as
 * one "Text ModelType" line per node, indented two spaces per level.
 */
using System.Linq;
using System.Text;
using BusinessServices.StorageService.Interfaces;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Services.SolutionServices.Interfaces;
using Xunit;

namespace Studio.Tests.Services
{
    public class SolutionServiceTests
    {
        private readonly ISolutionService solutions = ServiceManager.GetService<ISolutionService>("SolutionService");

        [Fact]
        public void BuildsTheProjectTreeOfALoadedProject()
        {
            IDatabaseProjectSettings project = TestProject.Create("Tree");
            TestProject.AddQueryMapping("Customers", "GetCustomer", "Customer", "SELECT id, name, city FROM customers WHERE id = @id");
            // The project is stored and then loaded back, so the tree is built from the manager's
            // current project as read from file.
            ServiceManager.GetService<IStorageService>("StorageService").StoreProject(project);
            TestProject.Manager.LoadProjectFromFile(project.Path);

            ITreeViewModel tree = solutions.BuildMappingViewFromSettings(TestProject.Manager.CurrentProject);

            // The empty last item ends the expected text with a newline, matching the newline that
            // Render writes after every node.
            Assert.Equal(string.Join("\n",
                "Tree PROJECT",
                "  Database NONE",
                "    StudioTest DATABASE",
                "  Mappings MAPPINGS",
                "    GetCustomer ENTITYMAPPING",
                "      Field Mappings NONE",
                "      Customer COMPLEXTYPE",
                "      Query QUERY",
                "  References REFERENCES",
                "  Generated Code OUTPUT",
                "    Data Access Classes CLASSES",
                "      Customers CLASS",
                "        GetCustomer METHOD",
                "    Managed Type Classes CLASSES",
                "      Customer CLASS", ""), Render(tree));
        }

        [Fact]
        public void TheMappingsNodeFollowsMappingsAddedToAndDeletedFromTheProject()
        {
            TestProject.Create("Follow");
            // The Mappings node is taken once, before any mapping exists; the assertions below
            // read its Children later, so that same node must update.
            ITreeViewModel mappings = solutions.BuildMappingViewFromSettings(TestProject.Manager.CurrentProject)
                .Children.First(node => node.Text == "Mappings");

            IEntityMapping mapping = TestProject.AddQueryMapping("Orders", "GetOrders", "Order", "SELECT id, amount FROM orders WHERE customer_id = @customer");
            Assert.Equal("GetOrders", mappings.Children.Single().Text);

            // Deleting through the manager must remove the child from the node taken above.
            TestProject.Manager.DeleteMappingFromProject(mapping);
            Assert.Empty(mappings.Children);
        }

        private static string Render(ITreeViewModel node)
        {
            StringBuilder text = new StringBuilder();
            Render(node, "", text);
            return text.ToString();
        }

        private static void Render(ITreeViewModel node, string indent, StringBuilder text)
        {
            text.Append(indent + node.Text + " " + node.ModelType + "\n");
            foreach (ITreeViewModel child in node.Children)
                Render(child, indent + "  ", text);
        }
    }
}

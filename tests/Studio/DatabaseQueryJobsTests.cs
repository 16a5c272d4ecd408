/*
 * Runs the database and query jobs against the seeded test database. The explorer test connects
 * through the shared connection service and reads the tree it fills. The mapping tests fill
 * NewMappingForm through CreateMapping and check the mapping, its generated type and the class
 * method it lands in. The query editor tests open a QueryViewModel's document in a shown MainForm
 * and publish toolbar events. The connection service and event subscriptions come from
 * ServiceManager and PublishSubscribeManager, so tests restore what they change in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Services.DomainViewModel.SolutionViewModel;
using Services.Interfaces;
using Studio.Controls;
using Studio.Forms;
using Studio.Tests.Services;
using Xunit;

namespace Studio.Tests.Studio
{
    /// <summary>
    /// The database and query jobs against the test database: the Database Explorer, a new
    /// mapping from SQL, and the query editor run from the main window.
    /// </summary>
    public class DatabaseQueryJobsTests
    {
        [Fact]
        public void ConnectingFillsTheDatabaseExplorerAndClosingEmptiesIt()
        {
            using (DatabaseExplorerControl explorer = new DatabaseExplorerControl())
            {
                // The explorer is built before Connect is called, and the assertions expect
                // connecting alone to fill its tree.
                TreeView tree = explorer.Controls.OfType<TreeView>().Single();
                IDatabaseConnectionService service = TestDatabase.Connect();
                try
                {
                    // There must be exactly one database node, named after the ConnectionName set
                    // in TestDatabase.ConnectionInfo.
                    TreeNode database = tree.Nodes.Cast<TreeNode>().Single();
                    Assert.Equal("StudioTest", database.Text);
                    TreeNode customers = database.Nodes.Cast<TreeNode>().Single(node => node.Text == "customers");
                    // Columns come in table order with CLR type names: INT shows as Int32, VARCHAR
                    // as String.
                    Assert.Equal(new[] { "id (Int32)", "name (String)", "city (String)" }, customers.Nodes.Cast<TreeNode>().Select(node => node.Text));
                    Assert.Contains(database.Nodes.Cast<TreeNode>(), node => node.Text == "orders");

                    service.CloseConnection();
                    Assert.Empty(tree.Nodes);
                }
                finally
                {
                    // Reconnects in finally, so later tests that use the shared service find it
                    // connected even if an assertion above failed.
                    TestDatabase.Connect();
                }
            }
        }

        [Fact]
        public void NewMappingFromASelectWithAParameterReadsIntoATypeOfTheSelectedColumns()
        {
            IDatabaseProjectSettings project = TestProject.Create("NewSelectMapping");

            // The @city parameter becomes a parameter of the query, not a column of the generated
            // type.
            IEntityMapping mapping = CreateMapping("CustomersInCity", "SELECT id, name FROM customers WHERE city = @city", "CustomerQueries", "GetCustomersInCity");

            IQueryToComplexType read = Assert.IsAssignableFrom<IQueryToComplexType>(mapping);
            Assert.Same(mapping, project.FindMappingByName("CustomersInCity"));
            // The generated type has one property per selected column, in SELECT order, and each
            // is paired, giving two field mappings.
            Assert.Equal(new[] { "id", "name" }, read.DestinationComplexType.GetAllPropertyFields().Select(p => p.FieldName));
            Assert.Equal(2, read.GetAllFieldMappings().Length);
            IMethodSettings method = project.ClassSettingsCollection.FindSettingByName("CustomerQueries").Methods.FindSettingByName("GetCustomersInCity");
            // The method created in class CustomerQueries must refer back to the very same mapping
            // object.
            Assert.Same(mapping, method.MappingReference);
            Assert.Equal("city", read.SourceQuery.GetAllDatabaseParameterFields().Single().FieldName);
        }

        [Fact]
        public void NewMappingFromAnInsertWritesATypeOfItsParameters()
        {
            TestProject.Create("NewInsertMapping");

            IEntityMapping mapping = CreateMapping("AddOrder", "INSERT INTO orders (id, customer_id, amount) VALUES (@id, @customer_id, @amount)", "OrderCommands", "AddOrder");

            IComplexTypeToQuery write = Assert.IsAssignableFrom<IComplexTypeToQuery>(mapping);
            // For an INSERT the type is built from the parameters, named without the @, in VALUES
            // order.
            Assert.Equal(new[] { "id", "customer_id", "amount" }, write.SourceComplexType.GetAllPropertyFields().Select(p => p.FieldName));
            Assert.Equal(3, write.GetAllFieldMappings().Length);
        }

        [Fact]
        public void AnInvalidStatementIsReportedNotThrown()
        {
            IDatabaseProjectSettings project = TestProject.Create("InvalidMapping");
            List<SystemEvent> errors = new List<SystemEvent>();
            SystemEvent subscription = new SystemEvent("Error");
            // Every Error event is collected while the mapping is created; unsubscribing in
            // finally stops the list from receiving events after this test.
            PublishSubscribeManager.GetService().Subscribe(subscription, errors.Add);
            try
            {
                // "nme" is not a column of customers; the failure must come back as null, not as
                // an exception.
                Assert.Null(CreateMapping("Broken", "SELECT id, nme FROM customers", "Broken", "Broken"));
            }
            finally
            {
                PublishSubscribeManager.GetService().UnSubscribe(subscription);
            }

            // Exactly one Error event must be published, and its message must name the unknown
            // column.
            Assert.Contains("nme", ((ErrorMessage)errors.Single().GetArgument("ErrorMessage")).Message);
            // A failed statement must leave no mapping of that name in the project.
            Assert.Null(project.FindMappingByName("Broken"));
        }

        [Fact]
        public void ExecutingAQueryShowsItsRowsInQueryResults()
        {
            TestProject.Create("ExecuteQuery");
            IQueryToComplexType mapping = TestProject.AddQueryMapping("Customers", "AllCustomers", "Customer", "SELECT id, name FROM customers ORDER BY id");
            using (MainForm form = ShowMainForm())
            {
                QueryViewModel node = OpenQueryEditor(form, mapping);
                // The event carries no arguments; the query run is the one in the editor opened
                // just above.
                PublishSubscribeManager.GetService().Publish(new SystemEvent("MainForm.ExecuteQuery.Clicked"));

                DataGridView grid = form.ToolWindowQueryResults.Controls.OfType<QueryResultsGridControl>().Single().Controls.OfType<DataGridView>().Single();
                // Results reach the grid later, so the message loop is pumped until rows appear or
                // 20 seconds pass; an empty grid then fails the next assertion.
                DateTime timeout = DateTime.Now.AddSeconds(20);
                while (grid.Rows.Count == 0 && DateTime.Now < timeout)
                {
                    Application.DoEvents();
                }
                // ORDER BY id gives the two seeded names in id order.
                Assert.Equal(new[] { "Ada", "Grace" }, grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["name"].Value));
                Assert.True(form.ToolWindowQueryResults.Visible);
                node.Dispose();
            }
        }

        [Fact]
        public void SavingTheQueryEditorCommitsTheQueryToItsMapping()
        {
            TestProject.Create("CommitQuery");
            IQueryToComplexType mapping = TestProject.AddQueryMapping("Customers", "CustomerById", "Customer", "SELECT id, name FROM customers WHERE id = @id");
            using (MainForm form = ShowMainForm())
            {
                QueryViewModel node = OpenQueryEditor(form, mapping);
                // The editor document is keyed "Query." plus the mapping's id, the key
                // OpenQueryEditor checks.
                TextBox editor = form.DockManager.DocumentWindows["Query." + mapping.IdField.Value].Controls[0].Controls.OfType<TextBox>().Single();
                editor.Text = "SELECT id, name, city FROM customers WHERE id = @id";

                // Save must parse the edited text and replace the mapping's source query with it.
                PublishSubscribeManager.GetService().Publish(new SystemEvent("MainForm.Save.Clicked"));

                Assert.Equal(editor.Text, mapping.SourceQuery.QueryText);
                // The tree node must hold the new query object, not the one it was built with.
                Assert.Same(mapping.SourceQuery, node.QueryEntity);
                // The new query's columns include city, added by the edit.
                Assert.Equal(new[] { "id", "name", "city" }, mapping.SourceQuery.GetAllColumnFields().Select(c => c.FieldName));
                node.Dispose();
            }
        }

        private static IEntityMapping CreateMapping(string mappingName, string sql, string className, string methodName)
        {
            using (NewMappingForm form = new NewMappingForm())
            {
                form.MappingName = mappingName;
                form.Statement = sql;
                form.ClassName = className;
                form.MethodName = methodName;
                // The form is never shown; the four values are set as a user would fill them
                // before CreateMapping runs.
                return form.CreateMapping();
            }
        }

        private static QueryViewModel OpenQueryEditor(MainForm form, IQueryToComplexType mapping)
        {
            // Double-clicking the node is what opens the query editor document; the assertion
            // checks its window under the "Query." key.
            QueryViewModel node = new QueryViewModel(mapping.SourceQuery, mapping.IdField.Value, mapping.FieldName);
            node.OnDoubleClick();
            Assert.NotNull(form.DockManager.DocumentWindows["Query." + mapping.IdField.Value]);
            return node;
        }

        private static MainForm ShowMainForm()
        {
            // Shown rather than only constructed, so that its Load runs.
            MainForm form = new MainForm();
            form.Show();
            return form;
        }
    }
}

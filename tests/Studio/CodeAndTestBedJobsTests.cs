/*
 * Drives two studio jobs through published system events, answered by a FormCommandsHandler
 * attached to a main window: opening a class's generated code and running a compiled method in the
 * test bed. Each test first builds its own project with BuildProject, which adds one query mapping
 * and requires generation and compilation to succeed. The form is not shown; the tests read its
 * dock manager's document windows directly.
 */
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Studio.Controls;
using Studio.Forms;
using Studio.Tests.Services;
using Xunit;

namespace Studio.Tests.Studio
{
    /// <summary>
    /// View Code and Test as the project tree publishes them, answered by the main window's command
    /// handler; the project is built as Build Project builds it.
    /// </summary>
    public class CodeAndTestBedJobsTests
    {
        [Fact]
        public void ViewCodeShowsTheClassFileUntilItsDocumentIsDeleted()
        {
            IDatabaseProjectSettings project = BuildProject("ViewCode");
            IClassSettings customerData = project.ClassSettingsCollection.FindSettingByName("CustomerData");
            using (MainForm form = new MainForm())
            {
                // The handler isn't stored; the test relies on it answering the events published
                // on the shared service below.
                new FormCommandsHandler(form);
                SystemEvent viewCode = new SystemEvent("MainForm.LaunchCodeFileEditor");
                viewCode.AddArgument("ClassSettings", customerData);
                PublishSubscribeManager.GetService().Publish(viewCode);

                // The code document is keyed by the class's full name, the same key the
                // DocumentDeleted event uses below.
                CodeFileControl code = (CodeFileControl)form.DockManager.DocumentWindows[customerData.FullName].Controls[0];
                // The generated class must hold the method from BuildProject's mapping, its @id
                // parameter typed as int.
                Assert.Contains("GetCustomersFrom(int id)", code.Code);

                SystemEvent deleted = new SystemEvent("DocumentDeleted");
                deleted.AddArgument("DocumentKey", customerData.FullName);
                PublishSubscribeManager.GetService().Publish(deleted);
                // After DocumentDeleted the same key must resolve to null, so the window has to be
                // gone, not merely hidden.
                Assert.Null(form.DockManager.DocumentWindows[customerData.FullName]);
            }
        }

        [Fact]
        public void TheTestBedShowsTheRowsTheCompiledMethodReadsInQueryResults()
        {
            IDatabaseProjectSettings project = BuildProject("TestBed");
            IMethodSettings method = project.ClassSettingsCollection.FindSettingByName("CustomerData").Methods.GetAllSettings().Single();
            using (MainForm form = new MainForm())
            {
                new FormCommandsHandler(form);
                SystemEvent test = new SystemEvent("MainForm.RunTester.Clicked");
                test.AddArgument("MethodSetting", method);
                PublishSubscribeManager.GetService().Publish(test);
                // The test bed window is found by the type of its control rather than by a key;
                // Single fails if more than one test bed is open.
                TestBedControl testBed = (TestBedControl)form.DockManager.DocumentWindows.Single(w => w.Controls[0] is TestBedControl).Controls[0];
                // Cells[2] of the first row is set as the id parameter's value; with the query's
                // id >= @id and id 2, only the second seeded customer matches, hence one row
                // below.
                testBed.Values.Rows[0].Cells[2].Value = "2";

                // A failure shows a message box; on its own thread it cannot hold the tests up.
                Thread run = new Thread(testBed.Run);
                run.IsBackground = true;
                run.Start();
                // Join waits at most 60 seconds; if the run hasn't ended, the test bed's status
                // becomes the failure message.
                Assert.True(run.Join(60000), testBed.Status);

                Assert.Equal("1 row(s) read.", testBed.Status);
                DataTable rows = (DataTable)((QueryResultsGridControl)form.ToolWindowQueryResults.Controls[0]).View;
                // Expects the id and name of the seeded customer with id 2.
                Assert.Equal("2 Grace", string.Join(" ", rows.Rows[0]["id"], rows.Rows[0]["name"]));
            }
        }

        private static IDatabaseProjectSettings BuildProject(string name)
        {
            IDatabaseProjectSettings project = TestProject.Create(name);
            TestProject.AddQueryMapping("CustomerData", "GetCustomersFrom", "Customer", "SELECT id, name, city FROM customers WHERE id >= @id");
            // Both steps must return true; with && a failed generation skips compilation and fails
            // the assertion.
            Assert.True(TestProject.Manager.GenerateCode() && TestProject.Manager.CompileCode());
            return project;
        }
    }
}

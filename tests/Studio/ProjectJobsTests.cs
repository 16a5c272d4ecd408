/*
 * Tests drive the main window the way its menus do: they publish subjects on the
 * PublishSubscribeManager, click items of the menus that SolutionExplorerControl.CreateContextMenu
 * builds, and then read the results from TestProject.Manager.CurrentProject and the explorer's
 * TreeView. Render flattens a tree into indented text, so one string comparison checks a whole
 * layout, and Find searches it depth first. The tests share one current project through
 * TestProject.Manager, and they rely on the work a published subject triggers being done by the
 * time Publish returns, since each test asserts right after publishing.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BusinessServices.StorageService.Interfaces;
using Common.Types;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.Sample.DataAccess.Objects;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Studio.Controls;
using Studio.Forms;
using Studio.Tests.Services;
using Xunit;

namespace Studio.Tests.Studio
{
    /// <summary>
    /// The project jobs of the main window as a user starts them: the menu subjects, the project
    /// form, the Project Explorer's tree and context menus and the Properties window.
    /// </summary>
    public class ProjectJobsTests
    {
        [Fact]
        public void NewProjectFormCreatesAndSavesTheProjectTheExplorerShows()
        {
            // A fresh GUID folder under the temp path keeps runs from finding each other's files.
            string folder = Path.Combine(Path.GetTempPath(), "studio-project-jobs", Guid.NewGuid().ToString("N"));
            using (MainForm form = ShowMainForm())
            using (ProjectForm projectForm = new ProjectForm(null))
            {
                projectForm.Show();
                projectForm.ProjectName = "Shop";
                projectForm.Folder = folder;
                projectForm.Namespace = "Shop.Data";
                projectForm.Language = LanguageType.CSharp;
                projectForm.DatabaseType = DatabaseType.MySql;
                projectForm.ConnectionString = TestDatabase.ConnectionString;
                // Clicking the form's AcceptButton submits the values set above, as the OK button
                // would.
                projectForm.AcceptButton.PerformClick();

                // An empty Error means the form accepted every value.
                Assert.Equal("", projectForm.Error);
                // The project file goes into a subfolder named after the project, with the .xmp
                // extension: folder/Shop/Shop.xmp.
                string projectFile = Path.Combine(folder, "Shop", "Shop.xmp");
                Assert.True(File.Exists(projectFile));
                Assert.Equal(projectFile, TestProject.Manager.CurrentProject.Path);
                Assert.Equal("Shop", Explorer(form).Nodes[0].Text);
            }
        }

        [Fact]
        public void ProjectFormOnTheOpenProjectRenamesItAndChangesItsNamespace()
        {
            // TestProject.Create makes a project called "Edited", and the form is opened on it to
            // edit rather than create.
            IDatabaseProjectSettings project = TestProject.Create("Edited");
            using (ProjectForm projectForm = new ProjectForm(project))
            {
                projectForm.Show();
                // The form starts out filled from the project it was given.
                Assert.Equal(TestDatabase.ConnectionString, projectForm.ConnectionString);
                projectForm.ProjectName = "Renamed";
                projectForm.Namespace = "Renamed.Data";
                projectForm.AcceptButton.PerformClick();

                Assert.Equal("", projectForm.Error);
                // The rename reaches the file name too, so the path now ends in "Renamed.xmp". The
                // three values are compared as one array so a single failure shows all of them.
                Assert.Equal(new[] { "Renamed", "Renamed.xmp", "Renamed.Data" },
                    new[] { project.Name, Path.GetFileName(project.Path), project.NameSpace });
            }
        }

        [Fact]
        public void OpeningASavedProjectFillsTheProjectExplorer()
        {
            IDatabaseProjectSettings project = TestProject.Create("Opened");
            // Adds the query mapping "GetCustomer" with data access class "Customers" and type
            // "Customer"; the tree below shows where each name appears.
            TestProject.AddQueryMapping("Customers", "GetCustomer", "Customer", "SELECT id, name FROM customers WHERE id = @id");
            // StoreProject(settings) writes XML to the project's own Path.
            ServiceManager.GetService<IStorageService>("StorageService").StoreProject(project);
            // Closing first means the open below has to read the project back from the file.
            TestProject.Manager.CloseProject();

            using (MainForm form = ShowMainForm())
            {
                OpenProjectFile(project.Path);

                // Render puts two spaces of indent per level and ends every line with "\n", which
                // is why the joined list ends with an empty string.
                Assert.Equal(string.Join("\n",
                    "Opened",
                    "  Database",
                    "    StudioTest",
                    "  Mappings",
                    "    GetCustomer",
                    "      Field Mappings",
                    "      Customer",
                    "      Query",
                    "  References",
                    "  Generated Code",
                    "    Data Access Classes",
                    "      Customers",
                    "        GetCustomer",
                    "    Managed Type Classes",
                    "      Customer", ""), Render(Explorer(form).Nodes[0], ""));

                // A file of an older schema is backed up beside it, and the project stays at its
                // own path.
                TestProject.Manager.CloseProject();
                // The replacement text includes the "<" of the closing tag, so only the exact
                // SchemaVersion value is changed.
                File.WriteAllText(project.Path, File.ReadAllText(project.Path).Replace("<SchemaVersion>1.0.4<", "<SchemaVersion>1.0.2<"));
                OpenProjectFile(project.Path);
                Assert.Equal(project.Path, TestProject.Manager.CurrentProject.Path);
                // The backup name is the project path plus the StorageService's ".back" postfix.
                Assert.True(File.Exists(project.Path + ".back"));
            }
        }

        [Fact]
        public void AddClassFromTheContextMenuAddsAClassNodeAndAClass()
        {
            using (MainForm form = ShowMainForm())
            {
                TestProject.Create("AddClass");
                TreeNode classes = Find(Explorer(form).Nodes, "Data Access Classes");
                // Builds the menu that node would show and clicks its "Add Class" item.
                ClickMenu(form, classes, "Add Class");

                // Single also checks that exactly one class was added under Data Access Classes.
                Assert.Equal("NewClass", classes.Nodes.Cast<TreeNode>().Single().Text);
                // The class is added to the project settings as well as to the tree.
                Assert.NotNull(TestProject.Manager.CurrentProject.FindClassSettingByName("NewClass"));
            }
        }

        [Fact]
        public void SelectingANodeShowsItsViewModelInTheProperties()
        {
            using (MainForm form = ShowMainForm())
            {
                TestProject.Create("Clicked");
                TreeView explorer = Explorer(form);
                TreeNode database = Find(explorer.Nodes, "StudioTest");
                // Setting SelectedNode in code raises the same selection change a click would.
                explorer.SelectedNode = database;

                // The Properties tool window holds the PropertyViewControl as its first control.
                PropertyViewControl properties = (PropertyViewControl)form.ToolWindowProperties.Controls[0];
                // The node's Tag is the very object shown, not a copy of it.
                Assert.Same(database.Tag, properties.SelectedObject);
            }
        }

        [Fact]
        public void SaveCloseAndOpenGiveBackTheProject()
        {
            using (MainForm form = ShowMainForm())
            {
                IDatabaseProjectSettings project = TestProject.Create("Saved");
                ClickMenu(form, Find(Explorer(form).Nodes, "Data Access Classes"), "Add Class");
                Publish(new SystemEvent(EventSubjectNames.MainFormSaveClicked));
                Publish(new SystemEvent(EventSubjectNames.MainFormCloseProjectClicked));
                // After closing there is no current project and the explorer has no nodes left.
                Assert.Null(TestProject.Manager.CurrentProject);
                Assert.Empty(Explorer(form).Nodes);

                OpenProjectFile(project.Path);

                IDatabaseProjectSettings opened = TestProject.Manager.CurrentProject;
                // NotSame shows the project was loaded again from the file and is not the instance
                // still in memory.
                Assert.NotSame(project, opened);
                // The class added before the save must come back as the only class setting.
                Assert.Equal(new object[] { "Saved", project.NameSpace, project.Language, project.DatabaseProperties.ConnectionString, "NewClass" },
                    new object[] { opened.Name, opened.NameSpace, opened.Language, opened.DatabaseProperties.ConnectionString,
                        opened.ClassSettingsCollection.GetAllSettings().Single().Name });
                Assert.Equal("NewClass", Find(Explorer(form).Nodes, "Data Access Classes").Nodes[0].Text);
            }
        }

        [Fact]
        public void SaveAsIntoAnotherFolderKeepsAReferenceOutsideTheProjectThatRefreshCopiesAgain()
        {
            string folder = Path.Combine(Path.GetTempPath(), "studio-project-jobs", Guid.NewGuid().ToString("N"));
            // A copy of the assembly that defines Shipper, placed in a lib folder outside the
            // project, serves as the reference.
            string library = Path.Combine(folder, "lib", Path.GetFileName(typeof(Shipper).Assembly.Location));
            // Saving two folders deeper than lib leaves the reference outside the new project
            // folder.
            string savedAs = Path.Combine(folder, "moved", "deeper", "Moved.xmp");
            Directory.CreateDirectory(Path.GetDirectoryName(library));
            Directory.CreateDirectory(Path.GetDirectoryName(savedAs));
            File.Copy(typeof(Shipper).Assembly.Location, library);
            // Kept so the finally block can restore the working directory for later tests.
            string workingDirectory = Environment.CurrentDirectory;
            using (MainForm form = ShowMainForm())
            using (Timer saveAsDialog = AnswerSaveAsDialog(savedAs))
            {
                try
                {
                    IDatabaseProjectSettings project = TestProject.Create("Referencing");
                    TestProject.Manager.AddReferenceToProject(library);
                    // The working directory is moved to the temp folder, away from the one the
                    // test started in, before the save.
                    Environment.CurrentDirectory = Path.GetTempPath();

                    // The dialog is modal, so the timer fills it in while this call is still
                    // waiting.
                    Publish(new SystemEvent(EventSubjectNames.MainFormSaveAsClicked));
                    // The save copies the referenced library into the project's BinPath.
                    string binCopy = Path.Combine(project.BinPath, Path.GetFileName(library));
                    Assert.Equal(savedAs, project.Path);
                    Assert.True(File.Exists(binCopy));

                    // Deleting the copy and refreshing by file name checks that RefreshReference
                    // copies it in again from the lib folder.
                    File.Delete(binCopy);
                    TestProject.Manager.RefreshReference(Path.GetFileName(library));
                    Assert.True(File.Exists(binCopy));
                }
                finally
                {
                    Environment.CurrentDirectory = workingDirectory;
                }
            }
        }

        [Fact]
        public void DeletingAMappingRemovesItsNodesFromTheExplorer()
        {
            using (MainForm form = ShowMainForm())
            {
                TestProject.Create("Deleted");
                IEntityMapping mapping = TestProject.AddQueryMapping("Customers", "GetCustomer", "Customer", "SELECT id, name FROM customers WHERE id = @id");
                // The mapping's node is checked before the delete so the assertion below can't
                // pass on a tree that never had it.
                Assert.NotNull(Find(Explorer(form).Nodes, "GetCustomer"));

                TestProject.Manager.DeleteMappingFromProject(mapping);

                // After the delete, Mappings is empty and the managed Customer type is gone, but
                // the Customers class node stays and only its GetCustomer child is removed.
                Assert.Equal(string.Join("\n",
                    "Deleted",
                    "  Database",
                    "    StudioTest",
                    "  Mappings",
                    "  References",
                    "  Generated Code",
                    "    Data Access Classes",
                    "      Customers",
                    "    Managed Type Classes", ""), Render(Explorer(form).Nodes[0], ""));
            }
        }

        [Fact]
        public void ClosingTheProjectClosesItsDocumentsButTheStartPage()
        {
            using (MainForm form = ShowMainForm())
            {
                TestProject.Create("Closed");
                TestProject.AddQueryMapping("Customers", "GetCustomer", "Customer", "SELECT id, name FROM customers WHERE id = @id");
                // Edit and Test each open a document window, which together with the Start Page
                // makes three.
                ClickMenu(form, Find(Explorer(form).Nodes, "GetCustomer"), "Edit");
                ClickMenu(form, Find(Explorer(form).Nodes, "GetCustomer"), "Test");
                Assert.Equal(3, form.DockManager.DocumentWindows.Count);

                Publish(new SystemEvent(EventSubjectNames.MainFormCloseProjectClicked));

                // Closing the project closes both mapping documents and keeps the Start Page.
                Assert.Equal(new[] { "Start Page" }, form.DockManager.DocumentWindows.Select(window => window.Text));
            }
        }

        /// <summary>
        /// The form is shown before it is returned, and each caller disposes it with a using block.
        /// </summary>
        private static MainForm ShowMainForm()
        {
            MainForm form = new MainForm();
            form.Show();
            return form;
        }

        /// <summary>
        /// Answers the next Save As dialog with the file name, as a user types it and clicks Save.
        /// </summary>
        private static Timer AnswerSaveAsDialog(string fileName)
        {
            // A Windows Forms Timer ticks through the message loop, which a modal dialog keeps
            // running, so its ticks fire while the dialog is open.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save As");
                if (dialog != null)
                {
                    // Stopped first, so the dialog is answered only once.
                    timer.Stop();
                    // The file name box is found by its default text, the name of the project
                    // called "Referencing", so this helper only fits that test.
                    dialog.Controls.OfType<ComboBox>().Single(box => box.Text == "Referencing.xmp").Text = fileName;
                    dialog.Controls.OfType<Button>().Single(button => button.Text == "Save").PerformClick();
                }
            };
            timer.Start();
            // The caller owns the timer and disposes it.
            return timer;
        }

        private static TreeView Explorer(MainForm form)
        {
            // Single throws unless the explorer control holds exactly one TreeView.
            return form.SolutionExplorerControl.Controls.OfType<TreeView>().Single();
        }

        private static void ClickMenu(MainForm form, TreeNode node, string option)
        {
            ContextMenuStrip menu = form.SolutionExplorerControl.CreateContextMenu(node);
            // Single throws if no item, or more than one, has that text.
            menu.Items.Cast<ToolStripItem>().Single(item => item.Text == option).PerformClick();
        }

        private static void OpenProjectFile(string fileName)
        {
            // Opens a file through the same OpenProjectFile subject the main window handles, with
            // the path as the FileName argument.
            SystemEvent open = new SystemEvent(EventSubjectNames.OpenProjectFile);
            open.AddArgument(Arguments.FileName, fileName);
            Publish(open);
        }

        private static void Publish(SystemEvent anEvent)
        {
            PublishSubscribeManager.GetService().Publish(anEvent);
        }

        private static TreeNode Find(TreeNodeCollection nodes, string text)
        {
            foreach (TreeNode node in nodes)
            {
                // A node is checked before its children, so the first match in tree order wins: in
                // the tree of the opened project, "Customer" finds the type under GetCustomer
                // before the one under Managed Type Classes.
                TreeNode found = node.Text == text ? node : Find(node.Nodes, text);
                if (found != null)
                    return found;
            }
            // Returns null when no node in the whole subtree has the text.
            return null;
        }

        private static string Render(TreeNode node, string indent)
        {
            // Each call writes its own line and then its children's at two more spaces, so the
            // root's children get "  " and theirs "    ".
            StringBuilder text = new StringBuilder(indent + node.Text + "\n");
            foreach (TreeNode child in node.Nodes)
                text.Append(Render(child, indent + "  "));
            return text.ToString();
        }
    }
}

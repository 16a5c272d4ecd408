using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using BusinessServices.StorageService;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Studio.Controls;

namespace Studio.Forms
{
    /// <summary>
    /// Answers the main window's commands that need nothing but the window: the start page, the View
    /// menu (each item brings its window to the front) and Exit. It stays subscribed until the main
    /// window is disposed.
    /// </summary>
    public class FormCommandsHandler
    {
        private const string StartPageKey = "StartPage";
        private const string ProjectFileFilter = "Project files (*.xmp)|*.xmp|All files (*.*)|*.*";

        private readonly MainForm mainForm;
        private readonly List<SystemEvent> subscriptions = new List<SystemEvent>();

        public FormCommandsHandler(MainForm mainForm)
        {
            this.mainForm = mainForm;
            Subscribe(EventSubjectNames.LaunchStartPage, LaunchStartPage);
            Subscribe(EventSubjectNames.ViewMenuDatabaseExplorerClicked, delegate { mainForm.ActivateDatabaseExplorer(); });
            Subscribe(EventSubjectNames.ViewMenuTypesExplorerWindowClicked, delegate { mainForm.ToolWindowTypesExplorer.Activate(); });
            Subscribe(EventSubjectNames.ViewMenuMappingExplorerClicked, delegate { mainForm.ToolWindowMappingExplorer.Activate(); });
            Subscribe(EventSubjectNames.ViewMenuPropertiesWindowClicked, delegate { mainForm.ToolWindowProperties.Activate(); });
            Subscribe(EventSubjectNames.MainFormShowQueryResultsWindowClicked, delegate { mainForm.ToolWindowQueryResults.Activate(); });
            Subscribe(EventSubjectNames.ViewMenuEventsWindowClicked, delegate { mainForm.ToolWindowOuptut.Activate(); });
            Subscribe(EventSubjectNames.ApplicationExitSubject, delegate { mainForm.Close(); });
            // Project jobs: new, properties, open (by dialog or by file), save, save as, close.
            Subscribe(EventSubjectNames.LaunchNewProjectWizard, LaunchNewProjectWizard);
            Subscribe(EventSubjectNames.LaunchEditProjectWizard, LaunchEditProjectWizard);
            Subscribe(EventSubjectNames.LaunchProjectOpenSubject, LaunchProjectOpen);
            Subscribe(EventSubjectNames.OpenProjectFile, OpenProjectFile);
            Subscribe(EventSubjectNames.MainFormSaveClicked, SaveProject);
            Subscribe(EventSubjectNames.MainFormSaveAsClicked, SaveProjectAs);
            Subscribe(EventSubjectNames.MainFormCloseProjectClicked, CloseProject);
            // View code and test jobs: code files open as documents and close by key, a mapping's
            // method opens in a test bed.
            Subscribe(EventSubjectNames.LaunchCodeFileEditor, LaunchCodeFileEditor);
            Subscribe(EventSubjectNames.DocumentDeleted, CloseDocument);
            Subscribe(EventSubjectNames.RunTesterClicked, RunTester);
            mainForm.Disposed += delegate
            {
                foreach (SystemEvent subscription in subscriptions)
                {
                    PublishSubscribeManager.GetService().UnSubscribe(subscription);
                }
            };
        }

        /// <summary>
        /// Opens the start page as a document, or brings it to the front when it is open.
        /// </summary>
        public void LaunchStartPage(SystemEvent anEvent)
        {
            DocumentWindow startPage = mainForm.DockManager.DocumentWindows[StartPageKey];
            if (startPage == null)
            {
                startPage = new DocumentWindow(mainForm.DockManager, StartPageKey, "Start Page");
                StartPageControl control = new StartPageControl();
                control.Dock = DockStyle.Fill;
                startPage.Controls.Add(control);
            }
            startPage.Activate();
        }

        #region Project jobs

        private static MappingProjectManager ProjectManager
        {
            get { return ServiceManager.GetService<MappingProjectManager>("MappingProjectManager"); }
        }

        private void LaunchNewProjectWizard(SystemEvent anEvent)
        {
            using (ProjectForm form = new ProjectForm(null))
            {
                if (form.ShowDialog(mainForm) == DialogResult.OK)
                {
                    ShowRecentProjects();
                }
            }
        }

        /// <summary>
        /// The project form on the project the event carries.
        /// </summary>
        private void LaunchEditProjectWizard(SystemEvent anEvent)
        {
            IDatabaseProjectSettings project = anEvent.GetArgument(Arguments.DatabaseProjectSettings) as IDatabaseProjectSettings;
            using (ProjectForm form = new ProjectForm(project))
            {
                form.ShowDialog(mainForm);
            }
        }

        private void LaunchProjectOpen(SystemEvent anEvent)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = ProjectFileFilter;
                if (dialog.ShowDialog(mainForm) == DialogResult.OK)
                {
                    OpenProject(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Opens the project file the event names (argument "FileName").
        /// </summary>
        private void OpenProjectFile(SystemEvent anEvent)
        {
            OpenProject(anEvent.GetArgument(Arguments.FileName) as string);
        }

        /// <summary>
        /// Loads the project (the Project Explorer shows it on "Project.Loaded") and puts it first
        /// among the recent projects; a file that cannot be loaded is reported.
        /// </summary>
        private void OpenProject(string fileName)
        {
            try
            {
                ProjectManager.LoadProjectFromFile(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(mainForm, "Cannot open the project " + fileName + ":\n" + ex.Message, "Open Project",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            new AppConfigService().UpdateRecentProjects(ProjectManager.CurrentProject);
            ShowRecentProjects();
        }

        private void SaveProject(SystemEvent anEvent)
        {
            if (ProjectManager.CurrentProject != null)
            {
                ProjectManager.SaveProject();
            }
        }

        /// <summary>
        /// Saves the project to the file chosen, which becomes the project's file: its Output and
        /// Bin folders are made beside it.
        /// </summary>
        private void SaveProjectAs(SystemEvent anEvent)
        {
            IDatabaseProjectSettings project = ProjectManager.CurrentProject;
            if (project == null)
            {
                return;
            }
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = ProjectFileFilter;
                dialog.FileName = Path.GetFileName(project.Path);
                dialog.InitialDirectory = Path.GetDirectoryName(project.Path);
                if (dialog.ShowDialog(mainForm) == DialogResult.OK)
                {
                    project.Path = dialog.FileName;
                    ProjectManager.InitializeProject();
                    ProjectManager.SaveProject();
                    new AppConfigService().UpdateRecentProjects(project);
                    ShowRecentProjects();
                }
            }
        }

        private void CloseProject(SystemEvent anEvent)
        {
            if (ProjectManager.CurrentProject != null)
            {
                ProjectManager.CloseProject();
            }
        }

        /// <summary>
        /// Lists the recent projects again on the start page when it is open.
        /// </summary>
        private void ShowRecentProjects()
        {
            DocumentWindow startPage = mainForm.DockManager.DocumentWindows[StartPageKey];
            if (startPage != null)
            {
                ((StartPageControl)startPage.Controls[0]).ShowRecentProjects();
            }
        }

        #endregion

        #region Build, view code and test jobs

        /// <summary>
        /// Shows the code file of the class the event carries (argument "ClassSettings") as a
        /// document keyed by the class's full name, its text read again when it is open.
        /// </summary>
        private void LaunchCodeFileEditor(SystemEvent anEvent)
        {
            IClassSettings classSettings = anEvent.GetArgument(Arguments.ClassSettings) as IClassSettings;
            FileInfo file = classSettings.ClassCodeFileSettings.CodeFileDiskAttribute;
            if (!file.Exists)
            {
                MessageBox.Show(mainForm, "The code file " + file.FullName + " does not exist: build the project first.", "View Code",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DocumentWindow document = mainForm.DockManager.DocumentWindows[classSettings.FullName];
            if (document == null)
            {
                document = new DocumentWindow(mainForm.DockManager, classSettings.FullName, file.Name);
                CodeFileControl control = new CodeFileControl();
                control.Dock = DockStyle.Fill;
                document.Controls.Add(control);
            }
            ((CodeFileControl)document.Controls[0]).ShowFile(file);
            document.Activate();
        }

        /// <summary>
        /// Closes the document with the key the event carries (argument "DocumentKey").
        /// </summary>
        private void CloseDocument(SystemEvent anEvent)
        {
            DocumentWindow document = mainForm.DockManager.DocumentWindows[anEvent.GetArgument(Arguments.DocumentKey) as string];
            if (document != null)
            {
                document.Close();
            }
        }

        /// <summary>
        /// Opens the test bed of the method the event carries (argument "MethodSetting"); the rows
        /// it reads go to Query Results.
        /// </summary>
        private void RunTester(SystemEvent anEvent)
        {
            IMethodSettings method = anEvent.GetArgument(Arguments.MethodSetting) as IMethodSettings;
            string key = "TestBed " + method.MappingReference.IdField.Value;
            DocumentWindow document = mainForm.DockManager.DocumentWindows[key];
            if (document == null)
            {
                document = new DocumentWindow(mainForm.DockManager, key, "Test " + method.Name);
                TestBedControl control = new TestBedControl(method);
                control.Dock = DockStyle.Fill;
                control.RowsRead += delegate(DataTable rows)
                {
                    ((QueryResultsGridControl)mainForm.ToolWindowQueryResults.Controls[0]).ShowResult(rows);
                    mainForm.ToolWindowQueryResults.Activate();
                };
                document.Controls.Add(control);
            }
            document.Activate();
        }

        #endregion

        private void Subscribe(string subject, EnterpriseEventDelegate.ProcessEnterpriseEvent callBack)
        {
            SystemEvent subscription = new SystemEvent(subject);
            PublishSubscribeManager.GetService().Subscribe(subscription, callBack);
            subscriptions.Add(subscription);
        }
    }
}

using System;
using System.Collections.Generic;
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

        private void Subscribe(string subject, EnterpriseEventDelegate.ProcessEnterpriseEvent callBack)
        {
            SystemEvent subscription = new SystemEvent(subject);
            PublishSubscribeManager.GetService().Subscribe(subscription, callBack);
            subscriptions.Add(subscription);
        }
    }
}

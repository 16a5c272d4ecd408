using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using BusinessServices.StorageService;
using Common.Utilities;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.ArgumentNames;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Services.DomainViewModel.SolutionViewModel;
using Studio.Controls;

namespace Studio.Forms
{
    /// <summary>
    /// Answers the main window's commands: the start page, the View menu (each item brings its window
    /// to the front), Exit, and the project, database, query, mapping, type, code and test jobs, most
    /// of them in documents or dialogs. It stays subscribed until the main window is disposed.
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
            // Project jobs: new, properties, open (by dialog or by file), save, save as, close; the
            // documents of a project close with it.
            Subscribe(EventSubjectNames.LaunchNewProjectWizard, LaunchNewProjectWizard);
            Subscribe(EventSubjectNames.LaunchEditProjectWizard, LaunchEditProjectWizard);
            Subscribe(EventSubjectNames.LaunchProjectOpenSubject, LaunchProjectOpen);
            Subscribe(EventSubjectNames.OpenProjectFile, OpenProjectFile);
            Subscribe(EventSubjectNames.MainFormSaveClicked, SaveProject);
            Subscribe(EventSubjectNames.MainFormSaveAsClicked, SaveProjectAs);
            Subscribe(EventSubjectNames.MainFormCloseProjectClicked, CloseProject);
            Subscribe(EventSubjectNames.ProjectSet, CloseProjectDocuments);
            // Database and query jobs: connection form, new mapping, query editor and its commands.
            Subscribe(EventSubjectNames.LaunchDbConnectionStringForm, LaunchDbConnectionStringForm);
            Subscribe(EventSubjectNames.CreateNewMapping, CreateNewMapping);
            Subscribe(EventSubjectNames.LaunchQueryEditorSubject, LaunchQueryEditor);
            Subscribe(EventSubjectNames.MainFormCheckQueryClicked, CheckQuery);
            Subscribe(EventSubjectNames.ExecuteQueryClicked, ExecuteQuery);
            Subscribe(EventSubjectNames.CancelQueryClicked, CancelQuery);
            Subscribe(EventSubjectNames.MainFormSaveClicked, SaveQuery);
            // Mapping and type jobs: the mapping editor, the type selector, the complex type panel, and
            // the Types Explorer's clicks shown in Properties.
            Subscribe(EventSubjectNames.LaunchMappingEditor, LaunchMappingEditor);
            Subscribe(EventSubjectNames.LaunchTypeSelector, LaunchTypeSelector);
            Subscribe(EventSubjectNames.LaunchComplexTypePanel, LaunchComplexTypePanel);
            Subscribe(EventSubjectNames.TypesTreeItemClickedSubject + ".*", ShowTypeInProperties);
            // View code and test jobs: code files open as documents and close by key or with their
            // class, a mapping's method opens in a test bed; a mapping's documents close with it.
            Subscribe(EventSubjectNames.LaunchCodeFileEditor, LaunchCodeFileEditor);
            Subscribe(EventSubjectNames.DocumentDeleted, CloseDocument);
            Subscribe(EventSubjectNames.ProjectClassRemoved, CloseClassDocument);
            Subscribe(EventSubjectNames.ProjectMappingDeleted, CloseMappingDocuments);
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
            ShowDocument(StartPageKey, "Start Page", delegate { return new StartPageControl(); });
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
                    // The references are kept relative to the project file's folder: they are
                    // pointed from the new folder at the same files, which go into the new Bin.
                    List<string> references = project.LibrarySettings.References;
                    for (int i = 0; i < references.Count; i++)
                    {
                        references[i] = FileUtils.GetRelativePath(ProjectManager.GetReferencePath(references[i]), Path.GetDirectoryName(dialog.FileName));
                    }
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
        /// The documents but the Start Page belong to the project that was open: they close when
        /// another is set or the project is closed.
        /// </summary>
        private void CloseProjectDocuments(SystemEvent anEvent)
        {
            foreach (DocumentWindow document in new List<DocumentWindow>(mainForm.DockManager.DocumentWindows))
            {
                if (document.Key != StartPageKey)
                {
                    document.Close();
                }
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

        #region Mapping and type jobs

        /// <summary>
        /// Opens the mapping editor of the event's Mapping as a document, or brings it to the front
        /// when it is open.
        /// </summary>
        public void LaunchMappingEditor(SystemEvent anEvent)
        {
            IEntityMapping mapping = (IEntityMapping)anEvent.GetArgument("Mapping");
            ShowDocument("Mapping." + mapping.IdField.Value, mapping.FieldName + " [Mapping]", delegate { return new MappingEditorControl(mapping); });
        }

        /// <summary>
        /// Shows the type selector for the event's MappingId; OK assigns the chosen type.
        /// </summary>
        public void LaunchTypeSelector(SystemEvent anEvent)
        {
            using (TypeSelectorForm typeSelector = new TypeSelectorForm((string)anEvent.GetArgument("MappingId")))
            {
                typeSelector.ShowDialog(mainForm);
            }
        }

        /// <summary>
        /// Opens the panel of the event's ComplexTypeField as a document named "Type [Type]" (the
        /// name a managed type's View Code closes), or brings it to the front when it is open.
        /// </summary>
        public void LaunchComplexTypePanel(SystemEvent anEvent)
        {
            IComplexTypeField complexType = (IComplexTypeField)anEvent.GetArgument("ComplexTypeField");
            string key = complexType.FieldName + " [Type]";
            ShowDocument(key, key, delegate { return new ComplexTypePanelControl(complexType); });
        }

        /// <summary>
        /// Shows the node clicked in the Types Explorer in Properties.
        /// </summary>
        private void ShowTypeInProperties(SystemEvent anEvent)
        {
            mainForm.ToolWindowProperties.Controls.OfType<PropertyViewControl>().Single().ItemClicked(anEvent);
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
            DocumentWindow document = ShowDocument(classSettings.FullName, file.Name, delegate { return new CodeFileControl(); });
            ((CodeFileControl)document.Controls[0]).ShowFile(file);
        }

        /// <summary>
        /// Closes the document with the key the event carries (argument "DocumentKey").
        /// </summary>
        private void CloseDocument(SystemEvent anEvent)
        {
            CloseDocument(anEvent.GetArgument(Arguments.DocumentKey) as string);
        }

        /// <summary>
        /// Closes the code file of the class the event carries (argument "ClassSettings").
        /// </summary>
        private void CloseClassDocument(SystemEvent anEvent)
        {
            CloseDocument(((IClassSettings)anEvent.GetArgument(Arguments.ClassSettings)).FullName);
        }

        /// <summary>
        /// Closes the query editor, mapping editor, type panel and test bed of the mapping the
        /// event carries (argument "Mapping").
        /// </summary>
        private void CloseMappingDocuments(SystemEvent anEvent)
        {
            IEntityMapping mapping = (IEntityMapping)anEvent.GetArgument("Mapping");
            IComplexTypeField complexType = (mapping.Destination as IComplexTypeField) ?? (mapping.Source as IComplexTypeField);
            string id = mapping.IdField.Value;
            foreach (string key in new[] { "Query." + id, "Mapping." + id, "TestBed " + id, complexType.FieldName + " [Type]" })
            {
                CloseDocument(key);
            }
        }

        private void CloseDocument(string key)
        {
            DocumentWindow document = mainForm.DockManager.DocumentWindows[key];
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
            ShowDocument(key, "Test " + method.Name, delegate
            {
                TestBedControl control = new TestBedControl(method);
                control.RowsRead += delegate(DataTable rows)
                {
                    ((QueryResultsGridControl)mainForm.ToolWindowQueryResults.Controls[0]).ShowResult(rows);
                    mainForm.ToolWindowQueryResults.Activate();
                };
                return control;
            });
        }

        #endregion

        /// <summary>
        /// Brings the document with the key to the front, first opening it with a new control when
        /// it is not open.
        /// </summary>
        private DocumentWindow ShowDocument(string key, string title, Func<Control> createControl)
        {
            DocumentWindow document = mainForm.DockManager.DocumentWindows[key];
            if (document == null)
            {
                document = new DocumentWindow(mainForm.DockManager, key, title);
                Control control = createControl();
                control.Dock = DockStyle.Fill;
                document.Controls.Add(control);
            }
            document.Activate();
            return document;
        }

        private void Subscribe(string subject, EnterpriseEventDelegate.ProcessEnterpriseEvent callBack)
        {
            SystemEvent subscription = new SystemEvent(subject);
            PublishSubscribeManager.GetService().Subscribe(subscription, callBack);
            subscriptions.Add(subscription);
        }

        #region Database and query jobs

        /// <summary>
        /// The query editors of the open documents.
        /// </summary>
        private IEnumerable<QueryEditorControl> QueryEditors
        {
            get
            {
                foreach (DocumentWindow document in mainForm.DockManager.DocumentWindows)
                {
                    foreach (Control control in document.Controls)
                    {
                        if (control is QueryEditorControl)
                        {
                            yield return (QueryEditorControl)control;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The query editor of the document in front, or null.
        /// </summary>
        private QueryEditorControl ActiveQueryEditor
        {
            get
            {
                foreach (QueryEditorControl editor in QueryEditors)
                {
                    if (editor.Visible)
                    {
                        return editor;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Edits the open project's database connection, then connects to it.
        /// </summary>
        private void LaunchDbConnectionStringForm(SystemEvent anEvent)
        {
            IDatabaseProjectSettings project = ProjectManager.CurrentProject;
            if (project == null)
            {
                return;
            }
            using (DatabaseConnectionForm form = new DatabaseConnectionForm(project.DatabaseProperties))
            {
                if (form.ShowDialog(mainForm) == DialogResult.OK)
                {
                    using (new HourGlass())
                    {
                        ProjectManager.ConnectToDatabase();
                    }
                }
            }
        }

        private void CreateNewMapping(SystemEvent anEvent)
        {
            if (ProjectManager.CurrentProject == null)
            {
                PublishInfo("Open or create a project before adding a mapping.");
                return;
            }
            using (NewMappingForm form = new NewMappingForm())
            {
                if (form.ShowDialog(mainForm) == DialogResult.OK)
                {
                    using (new HourGlass())
                    {
                        if (form.CreateMapping() == null)
                        {
                            mainForm.ToolWindowErrors.Activate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the query of the node as a document, or brings its open document to the front.
        /// </summary>
        private void LaunchQueryEditor(SystemEvent anEvent)
        {
            QueryViewModel query = anEvent.GetArgument(Arguments.ViewModelInstance) as QueryViewModel;
            if (query == null)
            {
                return;
            }
            string key = "Query." + query.MappingId;
            ShowDocument(key, query.MappingName + " [Query]", delegate { return new QueryEditorControl(query); });
        }

        private void CheckQuery(SystemEvent anEvent)
        {
            QueryEditorControl editor = ActiveQueryEditor;
            if (editor == null)
            {
                return;
            }
            if (editor.CheckQuery() != null)
            {
                PublishInfo("The query has no errors.");
                mainForm.ToolWindowOuptut.Activate();
            }
            else
            {
                mainForm.ToolWindowErrors.Activate();
            }
        }

        /// <summary>
        /// Runs the query in front, with the parameter values the user enters, and shows its rows
        /// in Query Results. One query runs at a time.
        /// </summary>
        private void ExecuteQuery(SystemEvent anEvent)
        {
            QueryEditorControl editor = ActiveQueryEditor;
            if (editor == null)
            {
                return;
            }
            foreach (QueryEditorControl other in QueryEditors)
            {
                if (other.IsRunning)
                {
                    PublishInfo("A query is running.");
                    return;
                }
            }
            QueryEntity query = editor.CheckQuery();
            if (query == null)
            {
                mainForm.ToolWindowErrors.Activate();
                return;
            }
            IDictionary<string, object> values = new Dictionary<string, object>();
            IDatabaseParameterField[] parameters = query.GetAllDatabaseParameterFields();
            if (parameters.Length > 0)
            {
                using (QueryParametersForm form = new QueryParametersForm(parameters))
                {
                    if (form.ShowDialog(mainForm) != DialogResult.OK)
                    {
                        return;
                    }
                    values = form.Values;
                }
            }
            PublishSubscribeManager.GetService().Publish(new SystemEvent(EventSubjectNames.ClearQueryResults));
            editor.Execute(values, ShowQueryResults);
        }

        private void ShowQueryResults(DataTable result)
        {
            foreach (Control control in mainForm.ToolWindowQueryResults.Controls)
            {
                if (control is QueryResultsGridControl)
                {
                    ((QueryResultsGridControl)control).ShowResult(result);
                }
            }
            PublishSubscribeManager.GetService().Publish(new SystemEvent(EventSubjectNames.ActivateQueryResults));
        }

        private void CancelQuery(SystemEvent anEvent)
        {
            foreach (QueryEditorControl editor in QueryEditors)
            {
                editor.Cancel();
            }
        }

        /// <summary>
        /// Saving with a changed query in front commits the query to its mapping and saves the
        /// project with it.
        /// </summary>
        private void SaveQuery(SystemEvent anEvent)
        {
            QueryEditorControl editor = ActiveQueryEditor;
            if (editor == null || !editor.IsModified)
            {
                return;
            }
            if (editor.Commit())
            {
                ProjectManager.SaveProject();
            }
            else
            {
                mainForm.ToolWindowErrors.Activate();
            }
        }

        private static void PublishInfo(string message)
        {
            SystemEvent info = new SystemEvent(EventSubjectNames.Info);
            info.AddArgument(Arguments.Message, message);
            PublishSubscribeManager.GetService().Publish(info);
        }

        #endregion
    }
}

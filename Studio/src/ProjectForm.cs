/*
 * Serves both as the New Project dialog and the Project Properties dialog: a null project means a
 * new project, otherwise the given project's settings are shown and edited. The constructor stacks
 * labelled rows down the form with a shared vertical cursor, then places the connection control,
 * an error label and the buttons below them. OK runs CheckValues first, then either CreateProject
 * or ChangeProject. Any message ends up in the error label and keeps the dialog open; an empty one
 * sets DialogResult to OK.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BusinessServices.StorageService;
using Common.Types;
using DbCommon;
using DbCommon.Interfaces;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SubjectNames;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services;
using Studio.Controls;

namespace Studio.Forms
{
    /// <summary>
    /// New Project and Project Properties: the project's name, folder, namespace and language and
    /// its database connection (engine, provider, connection name and string). New makes the
    /// project in a folder of its name under the folder given, saves it and lists it among the
    /// recent projects; Properties changes the open project. A value the project manager refuses
    /// is shown on the form, which then stays open.
    /// </summary>
    public class ProjectForm : Form
    {
        /// <summary>
        /// Null in new-project mode. It decides the title, the folder label, whether the folder can
        /// be edited, and which of CreateProject or ChangeProject runs on OK.
        /// </summary>
        private readonly IDatabaseProjectSettings project;
        private readonly TextBox nameBox = new TextBox();
        private readonly TextBox folderBox = new TextBox();
        private readonly Button browseButton = new Button();
        private readonly TextBox namespaceBox = new TextBox();
        private readonly ComboBox languageBox = new ComboBox();
        private readonly DatabaseConnectionControl connection = new DatabaseConnectionControl();
        private readonly Label errorLabel = new Label();
        private readonly Button okButton = new Button();
        /// <summary>
        /// Vertical position of the next row. It is passed by reference to AddRow so each row lands
        /// below the last, and it is moved past the connection control so the error label sits
        /// under it.
        /// </summary>
        private int top = 12;

        /// <summary>
        /// The form for a new project when project is null, else for the properties of project.
        /// </summary>
        public ProjectForm(IDatabaseProjectSettings project)
        {
            this.project = project;
            Text = project == null ? "New Project" : "Project Properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 330);

            DatabaseConnectionControl.AddRow(this, ref top, "Project name:", nameBox);
            DatabaseConnectionControl.AddRow(this, ref top, project == null ? "Location:" : "Folder:", folderBox);
            // Shortens the folder box by 85 pixels to leave room for the 75-pixel Browse button
            // beside it.
            folderBox.Width -= 85;
            browseButton.Text = "Browse...";
            // One pixel above the box so the button lines up with it.
            browseButton.SetBounds(395, folderBox.Top - 1, 75, 23);
            browseButton.Click += BrowseButton_Click;
            Controls.Add(browseButton);
            DatabaseConnectionControl.AddRow(this, ref top, "Namespace:", namespaceBox);
            DatabaseConnectionControl.AddRow(this, ref top, "Language:", languageBox);
            // The connection control takes the next free position, and the cursor then moves down
            // by its full height.
            connection.Top = top;
            Controls.Add(connection);
            top += connection.Height;

            languageBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // The items are the enum values themselves, so the Language getter can cast
            // SelectedItem straight back to LanguageType.
            languageBox.Items.AddRange(new object[] { LanguageType.CSharp, LanguageType.VB });

            errorLabel.ForeColor = Color.Firebrick;
            // Spans the form's width below the connection control, with room for a message longer
            // than one line.
            errorLabel.SetBounds(12, top + 4, 456, 36);
            Controls.Add(errorLabel);
            okButton.Text = "OK";
            okButton.SetBounds(314, 295, 75, 23);
            okButton.Click += OkButton_Click;
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.SetBounds(395, 295, 75, 23);
            Controls.AddRange(new Control[] { okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;

            if (project == null)
            {
                nameBox.Text = "NewProject";
                // A new project is proposed under a "Studio Projects" folder in the user's
                // documents folder.
                folderBox.Text = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Studio Projects");
                namespaceBox.Text = "NewProject";
                // An item must always be selected: the Language getter unboxes SelectedItem and
                // throws when it is null. ShowProject makes this selection in properties mode.
                languageBox.SelectedItem = LanguageType.CSharp;
            }
            else
            {
                ShowProject();
            }
        }

        #region Fields

        public string ProjectName
        {
            get { return nameBox.Text.Trim(); }
            set { nameBox.Text = value; }
        }

        /// <summary>
        /// For a new project the folder under which its own folder is made.
        /// </summary>
        public string Folder
        {
            get { return folderBox.Text.Trim(); }
            set { folderBox.Text = value; }
        }

        public string Namespace
        {
            get { return namespaceBox.Text.Trim(); }
            set { namespaceBox.Text = value; }
        }

        public LanguageType Language
        {
            // Throws when no language is selected; the constructor always selects one.
            get { return (LanguageType)languageBox.SelectedItem; }
            set { languageBox.SelectedItem = value; }
        }

        /// <summary>
        /// Selects the engine of the database type; null when none is selected.
        /// </summary>
        public DatabaseType? DatabaseType
        {
            get { return connection.DatabaseType; }
            set { connection.DatabaseType = value; }
        }

        public string ConnectionString
        {
            get { return connection.ConnectionString; }
            set { connection.ConnectionString = value; }
        }

        /// <summary>
        /// Why the values were refused, empty when they were not.
        /// </summary>
        public string Error
        {
            get { return errorLabel.Text; }
        }

        #endregion

        private static MappingProjectManager ProjectManager
        {
            get { return ServiceManager.GetService<MappingProjectManager>("MappingProjectManager"); }
        }

        private void ShowProject()
        {
            ProjectName = project.Name;
            // Shows the folder that holds the project file. It is then made read-only with Browse
            // disabled, so properties mode can't move the project to another folder.
            Folder = Path.GetDirectoryName(project.Path);
            folderBox.ReadOnly = true;
            browseButton.Enabled = false;
            Namespace = project.NameSpace;
            Language = project.Language;
            connection.ShowConnection(project.DatabaseProperties);
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The browser opens on the folder currently typed. Cancelling it keeps that
                // folder.
                dialog.SelectedPath = Folder;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Folder = dialog.SelectedPath;
            }
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The project is created or changed only after every check passes. ChangeProject
            // reports nothing, so in properties mode a successful check always closes the dialog.
            string error = CheckValues(ProjectName, Namespace);
            if (error.Length == 0)
            {
                if (project == null)
                    error = CreateProject();
                else
                    ChangeProject();
            }
            // An empty string clears an earlier message from the label, and only then does the
            // dialog close.
            errorLabel.Text = error;
            if (error.Length == 0)
                DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The checks run in this order, and only the first failure is reported. The name and
        /// namespace go through the project manager's rules; the folder, provider and connection
        /// string only have to be present.
        /// </summary>
        private string CheckValues(string name, string ns)
        {
            string error;
            if (!ProjectManager.ValidateAssemblyName(name, out error))
                return error;
            if (!ProjectManager.ValidateNamespace(ns, out error))
                return error;
            if (Folder.Length == 0)
                return "Choose the folder of the project.";
            if (!connection.HasProvider)
                return "Choose the database engine and its provider.";
            if (ConnectionString.Length == 0)
                return "Enter the connection string of the database.";
            return string.Empty;
        }

        /// <summary>
        /// Makes, saves and lists the project at Folder\Name\Name.xmp; refuses a folder that
        /// already holds that project file.
        /// </summary>
        private string CreateProject()
        {
            // Example: Folder "Projects" and name "Shop" give "Projects\Shop\Shop.xmp", a folder
            // named after the project holding a file of the same name.
            string projectFile = Path.Combine(Path.Combine(Folder, ProjectName), ProjectName + ".xmp");
            if (File.Exists(projectFile))
                return "The project " + projectFile + " exists already.";
            // Creates the project's folder, along with any missing parent folders; a folder that
            // already exists is fine as long as it holds no project file.
            Directory.CreateDirectory(Path.GetDirectoryName(projectFile));

            IDatabaseConnectionInfo connectionInfo = new DatabaseConnectionInfo();
            // The new connection info is filled from the connection control, with the project name
            // passed along.
            connection.WriteConnection(connectionInfo, ProjectName);
            DatabaseProjectSettings settings = new DatabaseProjectSettings(ProjectName, connectionInfo);
            settings.Path = projectFile;
            settings.NameSpace = Namespace;
            settings.Language = Language;
            // Example: a project "Shop" with namespace "Shop" gets the library Shop.dll, types in
            // the namespace Shop.Types and a types library ShopTypes.dll.
            settings.LibrarySettings.Name = ProjectName + ".dll";
            settings.ManagedTypeManagement = new ManagedTypeSettings();
            settings.ManagedTypeManagement.Namespace = Namespace + ".Types";
            settings.ManagedTypeManagement.TypesLibrary = new DllSettings(new string[0], false, ProjectName + "Types.dll", string.Empty);

            // The project goes to the manager before the save and before it is added to the recent
            // projects list.
            ProjectManager.CreateNewProject(settings);
            ProjectManager.SaveProject();
            new AppConfigService().UpdateRecentProjects(settings);
            return string.Empty;
        }

        /// <summary>
        /// Changes what differs in the open project: its name (which moves the project file),
        /// namespace, language (the class nodes follow "LanguageChanged") and database connection,
        /// to which it connects again.
        /// </summary>
        private void ChangeProject()
        {
            // Compared after trimming, so a name that differs only in surrounding spaces causes no
            // rename.
            if (ProjectName != project.Name)
                ProjectManager.ChangeProjectName(ProjectName);
            if (Namespace != project.NameSpace)
            {
                // The settings take the new namespace before the manager is asked to change the
                // classes' namespace.
                project.NameSpace = Namespace;
                ProjectManager.ChangeClassNameSpace(Namespace);
            }
            if (Language != project.Language)
            {
                // The language is set before the event is published, so subscribers see the new
                // value.
                project.Language = Language;
                PublishSubscribeManager.GetService().Publish(new SystemEvent(EventSubjectNames.LanguageChanged));
            }
            // Reconnects only when WriteConnection returns true after writing the form's values
            // into the project's connection settings.
            if (connection.WriteConnection(project.DatabaseProperties, ProjectName))
                ProjectManager.ConnectToDatabase();
        }
    }
}

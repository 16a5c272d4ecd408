/*
 * Supplies the tree-view models for a mapping project's solution tree: assembly references,
 * database connections, code-file settings, the data-access classes folder and managed classes.
 * Each model sets its ModelType, display Text and icon indexes in its constructor and adds
 * context-menu entries in ConstructMenuOptions. Those menu callbacks pass the work to
 * MappingProjectService, the MappingProjectManager or the publish/subscribe event service.
 * ClassesViewModel keeps its children in step with the project by subscribing to class added,
 * removed and renamed events and to language changes. Several handlers run their work inside a
 * using block on Services.HourGlass, which is disposed whether the work returns or throws.
 */
using System;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.DomainViewModel.SolutionViewModel;
using IxvaTro.SystemMappings.Settings;
using System.Windows.Forms;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Fields.Interfaces;
using System.ComponentModel;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using IxvaTro.SystemMappings.Fields;
using log4net;
using Common.Interfaces;
using Common.Types;
using Common;


namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Tree node for one assembly reference. Data keeps the reference string exactly as it was
    /// given, and RemoveReference passes that string back to MappingProjectService.
    /// </summary>
    public class ReferenceViewModel : TreeViewModel
    {

        /// <summary>
        /// Always returns false, so a reference node reports itself as not editable.
        /// </summary>
        public override bool AllowEdit()
        {
            return false;
        }
        /// <summary>
        /// Backing field for both ReferenceFileName and FileName. For paths that are not system
        /// references, the constructor first stores the full string here and then overwrites it
        /// with the file's short name.
        /// </summary>
        private string referenceFileName = string.Empty;
        [Browsable(false)]
        public string ReferenceFileName
        {
            get { return referenceFileName; }
            set { referenceFileName = value; }
        }
        /// <summary>
        /// Backing field for FilePath. It stays empty for names starting with System, because that
        /// branch returns before FilePath is set.
        /// </summary>
        private string referenceFileDirectory = string.Empty;
        /// <summary>
        /// A null name throws at StartsWith. For names outside the System branch, FileInfo throws
        /// on an empty or malformed path.
        /// </summary>
        public ReferenceViewModel(string aReferenceFileName)
        {
            Data = aReferenceFileName;
            ReferenceFileName = aReferenceFileName;
            // The match ignores case, so "System.Data" and "system.xml" both take this branch
            // without touching the disk. Text, FileName and ReferenceFileName all keep the full
            // string.
            if(aReferenceFileName.StartsWith("System",StringComparison.InvariantCultureIgnoreCase))
            {
                IconIndex = 7;//Stays the same when unselected
                SelectedIconIndex = 7;//Stays the same when selected
                FileName = aReferenceFileName;
                Text = aReferenceFileName;
                this.ModelType = ViewModelType.REFERENCE;
                return;
            }
            // The file's existence only picks the icon; the name and directory come from the path
            // itself. For example, C:\libs\Foo.dll shows as Foo.dll with FilePath C:\libs whether
            // or not the file is there.
            System.IO.FileInfo fi = new System.IO.FileInfo(aReferenceFileName);
            if (!fi.Exists)
            {
                //This will happen when we are reading an xml file
                //we will not parse the actual assemblies as this will take
                //to much time
                IconIndex = 6;//Stays the same when unselected
                SelectedIconIndex = 6;//Stays the same when selected
            }
            else
            {
                IconIndex = 7;//Stays the same when unselected
                SelectedIconIndex = 7;//Stays the same when selected
            }
            this.Text = fi.Name;
            FileName = fi.Name;
            FilePath  = fi.DirectoryName;
        }

        /// <summary>
        /// Shown as Full Path, but it holds only the directory part that the constructor takes from
        /// FileInfo.DirectoryName.
        /// </summary>
        [DisplayName("Full Path")]
        public string FilePath
        {
            get { return referenceFileDirectory; }
            set { referenceFileDirectory = value; }
        }
        /// <summary>
        /// Shares referenceFileName with ReferenceFileName, so setting one changes what the other
        /// returns.
        /// </summary>
        [DisplayName("File Name")]
        public string FileName
        {
            get { return referenceFileName; }
            set { referenceFileName = value; }
        }

        /// <summary>
        /// Constructs the MenuItems associated with this Model.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            // The base entries are added first, so Remove is appended after them.
            base.ConstructMenuOptions();
            this.MenuItems.AddMenuHandler(
                new MenuHandler("Remove", new MenuHandler.MenuClick(RemoveReference)));
        }
        /// <summary>
        /// Data still holds the constructor's original argument. So the full path, not the
        /// shortened FileName, is what gets removed.
        /// </summary>
        protected void RemoveReference(object sender, EventArgs e)
        {
            MappingProjectService.RemoveReference(this.Data as string);            
        }
    }
    /// <summary>
    /// Tree node for one database connection. It wraps an IDatabaseConnectionInfo and turns
    /// property-grid edits, label edits and menu actions into calls on that object, on
    /// MappingProjectService or on the event service.
    /// </summary>
    public class DatabaseViewModel : TreeViewModel
    {
        private DbCommon.Interfaces.IDatabaseConnectionInfo databaseConnectionInfoModel;

        /// <summary>
        /// Gets the MappingProjectManager.
        /// </summary>
        [Browsable(false)]
        private Services.MappingProjectManager MappingProjectManager
        {
            get
            {
                // Looked up by name through ServiceManager on every read instead of being stored
                // in a field.
                return Services.ServiceManager.GetService<Services.MappingProjectManager>("MappingProjectManager");
            }
        }
        [Browsable(false)]
        private Services.DatabaseServices.DatabaseConnectionService DatabaseConnectionService
        {
            get
            {
                return Services.ServiceManager.GetService<Services.DatabaseServices.DatabaseConnectionService>("DatabaseConnectionService");
            }
        }
        /// <summary>
        /// Gets the DatabaseInfo model.
        /// </summary>
        [Browsable(false)]
        public DbCommon.Interfaces.IDatabaseConnectionInfo DatabaseConnectionInfoModel
        {
            get { return databaseConnectionInfoModel; }
            set { databaseConnectionInfoModel = value; }
        }
        /// <summary>
        /// The argument must be non-null, because its ConnectionName is read here to set Text. Icon
        /// index 12 is used whether the node is selected or not.
        /// </summary>
        public DatabaseViewModel(DbCommon.Interfaces.IDatabaseConnectionInfo aDatabaseConnectionInfo)
        {
            this.DatabaseConnectionInfoModel = aDatabaseConnectionInfo;
            this.ModelType = ViewModelType.DATABASE;
            this.Text = this.DatabaseConnectionInfoModel.ConnectionName;
            this.IconIndex = 12;
            this.SelectedIconIndex = 12;
        }

        [Description("The Connection name")]
        [DisplayName("Connection Name")]
        public string ConnectionName
        {
            // Both accessors require DatabaseConnectionInfoModel to be non-null.
            get { return DatabaseConnectionInfoModel.ConnectionName; }
            set
            {
                // The order of steps is: update the connection object, tell MappingProjectService
                // the new name, then relabel the tree node. This keeps the node text equal to the
                // stored name.
                DatabaseConnectionInfoModel.ConnectionName = value;
                MappingProjectService.ChangeDatabaseConnectionName(DatabaseConnectionInfoModel, value);
                this.Text = value;
            }
        }
        [DisplayName("Database Type")]
        [Description("The Database Engine Type")]
        public string DbType
        {
            get
            {
                if (DatabaseConnectionInfoModel != null)
                {
                    // Enum.GetName turns the stored DatabaseType value into its member name. A
                    // value with no named member gives null.
                    return Enum.GetName(typeof(DatabaseType), DatabaseConnectionInfoModel.DatabaseType);
                }
                // With no connection info, the name of DatabaseType.None is shown.
                return Enum.GetName(typeof(DatabaseType), DatabaseType.None);
            }
        }
        /// <summary>
        /// The Editor attribute lets a property grid edit the connection string in a multi-line
        /// text box.
        /// </summary>
        [Description("The Connection String used to connect to the databse")]
        [DisplayName("Connection String")]
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string ConnectionString
        {
            get
            {
                if (DatabaseConnectionInfoModel != null)
                {
                    return DatabaseConnectionInfoModel.ConnectionString;
                }
                // Returns an empty string, not null, when there is no connection info. In that
                // case the setter drops the value.
                return "";
            }
            set
            {
                if (DatabaseConnectionInfoModel != null)
                {
                    DatabaseConnectionInfoModel.ConnectionString = value;
                }
            }
        }
        [Description("The Database Provider used to connect to the databse")]
        public string Provider
        {
            get
            {
                // Reads through ConnectionProvider and DbMetadata without null checks, so both
                // must be set before this property is read.
                return DatabaseConnectionInfoModel.ConnectionProvider.DbMetadata.ProviderId;
            }
        }

        /// <summary>
        /// Constructs the Context Menu options for this View.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            // Edit and Connect are appended after the base entries.
            base.ConstructMenuOptions();
            this.MenuItems.AddMenuHandler(new MenuHandler("Edit", new MenuHandler.MenuClick(EditConnection)));
            this.MenuItems.AddMenuHandler(new MenuHandler("Connect", new MenuHandler.MenuClick(ConnectToDb)));
        }
        protected void ConnectToDb(object sender, EventArgs e)
        {
            using(new Services.HourGlass())
            {
                // Takes no connection argument, so MappingProjectManager decides which connection
                // to open.
                this.MappingProjectManager.ConnectToDatabase();
            }
        }
        /// <summary>
        /// Event Handler used for when we want to edit the connection string.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void EditConnection(object sender, EventArgs e)
        {
            // The editor is not opened here. A LaunchDbConnectionStringForm event is published,
            // and subscribers to that event act on it.
            SystemEvent systemEvent = new SystemEvent("LaunchDbConnectionStringForm");
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(systemEvent);
        }

        public override void OnLabelEdited(ref bool cancel, string label)
        {
            base.OnLabelEdited(ref cancel, label);
            // After the base label handling, the new label and the connection info are passed to
            // MappingProjectService.
            MappingProjectService.ChangeDatabaseConnectionName(DatabaseConnectionInfoModel, label);
        }

        public override void OnDoubleClick()
        {
            base.OnDoubleClick();
            // A double-click does the same as the Edit menu entry.
            this.EditConnection(this, new EventArgs());
        }
    }

}
namespace Services.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Tree node for one code-file setting. Its text is the file name from CodeFileDiskAttribute,
    /// so both the setting and that attribute must be non-null.
    /// </summary>
    public class SourceFileSettingViewModel : TreeViewModel
    {
        private ICodeFileSettings codeFileSettingsModel;

        public ICodeFileSettings CodeFileSettingsModel
        {
            get { return codeFileSettingsModel; }
            set { codeFileSettingsModel = value; }
        }

        public SourceFileSettingViewModel(ICodeFileSettings aCodeFlSetting)
        {
            this.CodeFileSettingsModel = aCodeFlSetting;
            this.Text = this.CodeFileSettingsModel.CodeFileDiskAttribute.Name;
            this.ModelType = ViewModelType.CODEFILE;
        }
    }
}
namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Folder node listing one ClassViewModel per class setting of the project. The constructor
    /// calls AttachSubscriptions, so DetachSubscriptions must be called before the node is
    /// discarded to release the four event handlers.
    /// </summary>
    public class ClassesViewModel : TreeViewModel
    {
        /// <summary>
        /// These event objects are kept so DetachSubscriptions can unsubscribe the same objects
        /// that were subscribed.
        /// </summary>
        private EventFramework.IxvaTro.SystemEvents.SystemEvent projectClassAddedEvent;
        private EventFramework.IxvaTro.SystemEvents.SystemEvent projectClassRemovedEvent;
        private EventFramework.IxvaTro.SystemEvents.SystemEvent projectClassRenamedEvent;
        protected EventFramework.IxvaTro.SystemEvents.SystemEvent languageChanged;

        /// <summary>
        /// The children are added first, then the four event subscriptions are made.
        /// </summary>
        public ClassesViewModel(IProjectSettings projectSettings)
        {
            this.ModelType = ViewModelType.CLASSES;
            this.Text = "Data Access Classes";
            AddClassChildren(projectSettings);
            AttachSubscriptions();
        }

        protected void AddClassChildren(IProjectSettings projectSettings)
        {
            using (new Services.HourGlass())
            {
                // Each child gets a Sort Methods entry bound to that child's own OnSortByLabel.
                // The whole list is sorted by label once, after every child has been added.
                foreach (IClassSettings classSettings in projectSettings.ClassSettingsCollection.GetAllSettings())
                {
                    ClassViewModel vm = new ClassViewModel(classSettings);
                    vm.MenuItems.AddMenuHandler(new MenuHandler("Sort Methods", new MenuHandler.MenuClick(vm.OnSortByLabel)));
                    AddChild(vm);
                }
                SortByLabel();
            }
        }

        /// <summary>
        /// Does not call base.ConstructMenuOptions, so this method adds only Add Class and Sort
        /// Classes.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            this.MenuItems.AddMenuHandler(new MenuHandler("Add Class", new MenuHandler.MenuClick(AddClass)));
            this.MenuItems.AddMenuHandler(new MenuHandler("Sort Classes", new MenuHandler.MenuClick(OnSortByLabel)));
        }

        /// <summary>
        /// Each event name gets a fresh SystemEvent stored in a field. The delegates point at this
        /// instance's virtual handlers, so subclass overrides receive the events.
        /// </summary>
        public void AttachSubscriptions()
        {
            //Subscribe to ProjectClassAdded events
            projectClassAddedEvent = new EventFramework.IxvaTro.SystemEvents.SystemEvent("Project.Class.Added");
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Subscribe(
                projectClassAddedEvent, new EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate.ProcessEnterpriseEvent(ProjectClassAdded));

            //Subscribe to ProjectClass Removed events
            projectClassRemovedEvent = new EventFramework.IxvaTro.SystemEvents.SystemEvent("Project.Class.Removed");
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Subscribe(
                projectClassRemovedEvent, new EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate.ProcessEnterpriseEvent(ProjectClassRemoved));

            //Subscribe to ProjectClass Renamed events
            projectClassRenamedEvent = new EventFramework.IxvaTro.SystemEvents.SystemEvent("Project.Class.Renamed");
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Subscribe(
                projectClassRenamedEvent, new EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate.ProcessEnterpriseEvent(ProjectClassRenamed));

            //Subscribe to LanguageChanged events
            languageChanged = new EventFramework.IxvaTro.SystemEvents.SystemEvent("LanguageChanged");
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Subscribe(
                languageChanged, new EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate.ProcessEnterpriseEvent(LanguageChanged));
        }

        public override void DetachSubscriptions()
        {
            // Base subscriptions are released first, then the four stored by AttachSubscriptions.
            base.DetachSubscriptions();
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().UnSubscribe(projectClassAddedEvent);
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().UnSubscribe(projectClassRemovedEvent);
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().UnSubscribe(projectClassRenamedEvent);
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().UnSubscribe(languageChanged);
        }
        public override bool AllowEdit()
        {
            return false;
        }

        protected void AddClass(object sender, EventArgs e)
        {
            using (new Services.HourGlass())
            {
                // The new class is named NewClass, and a null result means nothing is added. No
                // child is created here; ProjectClassAdded creates one when a Project.Class.Added
                // event arrives.
                IClassSettings classSettings = MappingProjectService.CreateNewClass("NewClass");
                if (classSettings != null)
                {
                    MappingProjectService.AddClassToProject(classSettings, MappingProjectService.CurrentProject);
                }
            }
        }

        public virtual void LanguageChanged(SystemEvent se)
        {
            using (new Services.HourGlass())
            {
                // Rebuilds every child from the current project, so each ClassViewModel is
                // recreated with its Sort Methods entry and the list is sorted again.
                this.RemoveAllChildren(this);
                this.AddClassChildren(MappingProjectService.CurrentProject);
            }
        }

        public virtual void ProjectClassAdded(SystemEvent se)
        {
            using (new Services.HourGlass())
            {
                // The as cast yields null if the argument is missing or is not an IClassSettings.
                // The child added here is not sorted into place.
                IClassSettings classSettings = se.GetArgument("ClassSettings") as IClassSettings;
                AddChild(new ClassViewModel(classSettings));
            }
        }
        public virtual void ProjectClassRemoved(SystemEvent se)
        {
            using (new Services.HourGlass())
            {
                // Removes the first child whose class setting has the same ID and then stops, so
                // the shifted indexes are never used. Every child's Data must be an IClassSettings
                // for the cast to succeed.
                IClassSettings classSettings = se.GetArgument("ClassSettings") as IClassSettings;
                for (int i = 0; i < this.Children.Count; i++)
                {
                    if (((IClassSettings)this.Children[i].Data).ID == classSettings.ID)
                    {
                        this.RemoveChild(this.Children[i]);
                        break;
                    }
                }
            }
        }

        public virtual void ProjectClassRenamed(SystemEvent se)
        {
            using (new Services.HourGlass())
            {
                IClassSettings classSettings = se.GetArgument("ClassSettings") as IClassSettings;
                //Change the Cs file name in our Source Tree
                for (int i = 0; i < this.Children.Count; i++)
                {
                    // Children with null Data are skipped. The first child whose ID matches takes
                    // the new class name as its Text, and the loop ends.
                    if (this.Children[i].Data == null)
                        continue;
                    if (((IClassSettings)this.Children[i].Data).ID == classSettings.ID)
                    {
                        this.Children[i].Text = classSettings.Name;
                        break;
                    }
                }
            }
        }
    }

}
namespace Services.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Tree node for a managed type shown as a class. The base receives the type's DestinationType
    /// cast to IComplexTypeField, along with its MappingID.
    /// </summary>
    public class ManagedClassViewModel : ManagedTypeViewModel
    {
        protected EventFramework.IxvaTro.SystemEvents.SystemEvent projectMappingRenamed;

        public ManagedClassViewModel(IManagedType type, string aUserTypeInfo)
            : base(type.DestinationType as IComplexTypeField, type.MappingID, aUserTypeInfo)
        {
            this.ModelType = ViewModelType.CLASS;
            // Icon 10 is used for C# projects and 11 for VB. For any other language the icon
            // indexes are not set here.
            if (MappingProjectService.CurrentProject.Language == LanguageType.CSharp)
            {
                this.IconIndex = 10;
                this.SelectedIconIndex = 10;
            }
            else if (MappingProjectService.CurrentProject.Language == LanguageType.VB)
            {
                this.IconIndex = 11;
                this.SelectedIconIndex = 11;
            }
        }

        /// <summary>
        /// When the User DoubleClicks on this ClassViewModel, we will open a File View on the page.
        /// </summary>
        public override void OnDoubleClick()
        {
            base.OnDoubleClick();
            // Runs the base handling, then OpenFile with this node as the sender.
            OpenFile(this, new EventArgs());
        }

    }
}

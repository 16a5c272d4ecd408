using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Common.Types;

using IxvaTro.DomainViewModel;

using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;

using Services;

namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// View Model For The Class Settings Object
    /// </summary>
    public class ClassViewModel : TreeViewModel
    {
        /// <summary>
        /// The class settings this node shows. Initialize sets it, and every menu action, property
        /// and handler here reads it.
        /// </summary>
        private IClassSettings classSettingsModel;
        /// <summary>
        /// Kept so DetachSubscriptions can unsubscribe the same event instance the constructor
        /// subscribed.
        /// </summary>
        private SystemEvent mappingAdded;

        #region Framework Protected Methods

        /// <summary>
        /// Constructs the menu items for this element.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            MenuItems.AddMenuHandler(new MenuHandler("View Code", OpenFile));
            MenuItems.AddMenuHandler(new MenuHandler("Delete", DeleteClass));
        }

        /// <summary>
        /// Detaches any subscriptions attached to this view model.
        /// </summary>
        public override void DetachSubscriptions()
        {
            // Base subscriptions are released first, then this node's own mapping subscription.
            base.DetachSubscriptions();

            // The null check covers a node whose constructor did not reach the Subscribe call.
            if (mappingAdded != null) { PublishSubscribeManager.GetService().UnSubscribe(mappingAdded); }
        }
        #endregion

        #region Framework Events

        /// <summary>
        /// Handles the event that is triggered when a field is mapped to a method.
        /// </summary>
        /// <param name="se">The system event that is triggered as a result of a field
        /// being mapped to a method.</param>
        protected void ProjectMappingAdded(SystemEvent se)
        {
            // A missing argument, or one of another type, gives null here, and the event is then
            // ignored.
            IMethodSettings method = se.GetArgument("MethodSetting") as IMethodSettings;

            if (method == null) { return; }

            // Every class node receives this event. Only a method whose own settings object is
            // held by this class gets a child node, so nodes for other classes ignore it.
            if (Object.ReferenceEquals(classSettingsModel.Methods.FindSettingByName(method.Name), method))
            {
                AddChild(new MethodViewModel(method));
            }
        }
        #endregion

        #region Class Protected Methods

        /// <summary>
        /// Handles the event that is triggered when the class being viewed should be opened
        /// in the code editor.
        /// </summary>
        /// <param name="sender">The object the triggered the event.</param>
        /// <param name="e">The event arguments for this operation.</param>
        protected void OpenFile(object sender, EventArgs e)
        {
            // The menu click and the double click share one path. The SystemEvent argument is not
            // read by OpenFile.
            OpenFile(null);
        }

        /// <summary>
        /// Handles the event that triggered when the class being viewed is deleted.
        /// </summary>
        /// <param name="sender">The object the triggered this event.</param>
        /// <param name="e">The event arguments for this operation.</param>
        protected void DeleteClass(object sender, EventArgs e)
        {
            // A class with no mappings is deleted without asking. For example, a Size of 1 shows
            // "There is 1 mapping" and a Size of 3 shows "There are 3 mappings".
            if (classSettingsModel.Methods.Size > 0)
            {
                if (MessageBox.Show(
                    String.Format("Are you sure? \nThere {0} {1} {2} contained within this class.",
                    classSettingsModel.Methods.Size == 1 ? "is" : "are",
                    classSettingsModel.Methods.Size,
                    classSettingsModel.Methods.Size == 1 ? "mapping" : "mappings"),
                    "Delete Class",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
            }

            // Reached when the user answers Yes or when the class has no mappings.
            MappingProjectService.DeleteClassFromProject(classSettingsModel);
        }

        /// <summary>
        /// Initializes this class.
        /// </summary>
        /// <param name="cls">The class settings object.</param>
        protected void Initialize(IClassSettings cls)
        {
            // The wait cursor is released when the using block exits, including on an exception.
            using (new HourGlass())
            {
                // Data and the typed model are set even when cls is null. In that case the node
                // keeps its earlier text and children.
                Data = cls; 
                ClassSettingsModel = cls;

                if (cls != null)
                {
                    Text = cls.Name;            // The Name of the class

                    // Clears earlier children so that calling this again does not duplicate the
                    // method nodes.
                    RemoveAllChildren(this);    // Ensure there are no children

                    foreach (IMethodSettings m in cls.Methods)
                    {
                        MethodViewModel method = new MethodViewModel(m);
                        AddChild(method);
                    }

                    // Sorting runs once after all children are added, so the display order follows
                    // the labels rather than the settings order.
                    SortByLabel();
                }
            }
        }
        #endregion

        #region Class Public Methods

        /// <summary>
        /// Creates a new instance of the <see cref="ClassViewModel"/>.
        /// </summary>
        /// <param name="aClassSettingsModel">The class settings object.</param>
        public ClassViewModel(IClassSettings aClassSettingsModel)
        {
            // C# classes use icon 10 and VB.NET classes use icon 11. Any other language keeps the
            // default icon.
            ModelType = ViewModelType.CLASS;

            if (MappingProjectService.CurrentProject.Language == LanguageType.CSharp)
            {
                IconIndex = 10;
                SelectedIconIndex = 10;
            }
            else if (MappingProjectService.CurrentProject.Language == LanguageType.VB)
            {
                IconIndex = 11;
                SelectedIconIndex = 11;
            }

            // Every class node subscribes to this event, and ProjectMappingAdded filters by method
            // name.
            mappingAdded = new SystemEvent("Project.Mapping.Added");
            PublishSubscribeManager.GetService().Subscribe(mappingAdded, ProjectMappingAdded);

            Initialize(aClassSettingsModel);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets/sets the class name.
        /// </summary>
        [DisplayName("Class Name")]
        public String ClassName
        {
            // The name is read from the model. Setting it goes through the service instead of
            // writing to the model directly.
            get { return ClassSettingsModel.Name; }
            set
            {
                MappingProjectService.ChangeClassName(ClassSettingsModel, value);
            }
        }

        /// <summary>
        /// Gets the file path for this class. (Read only)
        /// </summary>
        [DisplayName("File Path")]
        public String FilePath
        {
            get
            {
                FileInfo fileInfo = null;

                // The path is OutputPath + "\" + Name + extension. For example, OutputPath C:\out
                // and class Customer give C:\out\Customer.cs, and this property returns C:\out.
                if (MappingProjectService.CurrentProject.Language == LanguageType.CSharp)
                {
                    fileInfo = new FileInfo(
                        MappingProjectService.CurrentProject.OutputPath + "\\" + ClassSettingsModel.Name + ".cs");
                }
                else if (MappingProjectService.CurrentProject.Language == LanguageType.VB)
                {
                    fileInfo = new FileInfo(
                        MappingProjectService.CurrentProject.OutputPath + "\\" + ClassSettingsModel.Name + ".vb");
                }

                return fileInfo.DirectoryName;
            }
        }

        /// <summary>
        /// Gets the file name for this class. (Read only)
        /// </summary>
        [DisplayName("File Name")]
        public String FileName
        {
            get
            {
                FileInfo fileInfo = null;

                // This builds the same path as FilePath but returns only the file part, for
                // example Customer.cs.
                if (MappingProjectService.CurrentProject.Language == LanguageType.CSharp)
                {
                    fileInfo = new FileInfo(
                        MappingProjectService.CurrentProject.OutputPath + "\\" + ClassSettingsModel.Name + ".cs");
                }
                else if (MappingProjectService.CurrentProject.Language == LanguageType.VB)
                {
                    fileInfo = new FileInfo(
                        MappingProjectService.CurrentProject.OutputPath + "\\" + ClassSettingsModel.Name + ".vb");
                }

                return fileInfo.Name;
            }
        }

        /// <summary>
        /// Gets/Sets the Class Settings Model for this view
        /// </summary>
        [Browsable(false)]
        public IClassSettings ClassSettingsModel
        {
            get { return classSettingsModel; }
            // Internal setter, so only this assembly can replace the model.
            internal set { this.classSettingsModel = value; }
        }

        #endregion


        #region Element Callback Methods

        /// <summary>
        /// Handles the ability to trigger the double click event.
        /// </summary>
        public override void OnDoubleClick()
        {
            base.OnDoubleClick();
            OpenFile(null);
        }

        /// <summary>
        /// Invoked when the label for this item is edited in the user-interface.
        /// </summary>
        /// <param name="label">The label tht has just been edited.</param>
        /// <param name="cancel">Indicates whether or not to cancel this operation.</param>
        public override void OnLabelEdited(ref Boolean cancel, string label)
        {
            // Setting cancel to true keeps the old label in the tree. Only a name that passes
            // validation reaches ChangeClassName.
            base.OnLabelEdited(ref cancel, label);

            String message;

            // Validated the name is valid
            if (!MappingProjectService.ValidateClassName(label, out message))
            {
                MessageBox.Show(message);
                cancel = true;
            }
            else
            {
                MappingProjectService.ChangeClassName(ClassSettingsModel, label);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Opens this class file for editing in the code editor.
        /// </summary>
        /// <param name="openClickEvent">The event arguments for this operation.</param>
        internal virtual void OpenFile(SystemEvent openClickEvent)
        {
            // The step is to see if this code needs to be recompiled
            // to the physical dll.

            if (MappingProjectService.RequiresBuild)
            {
                DialogResult result = MessageBox.Show(
                    "Build project now?", 
                    "Project Modified", 
                    MessageBoxButtons.YesNo, 
                    MessageBoxIcon.Question);

                // Answering No leaves RequiresBuild set, so the question comes back on the next
                // open.
                if (result == DialogResult.Yes)
                {
                    using (new HourGlass())
                    {
                        // Compiling and clearing the flag happen only when code generation
                        // succeeds.
                        if (MappingProjectService.GenerateCode())
                        {
                            MappingProjectService.CompileCode();
                            MappingProjectService.RequiresBuild = false;
                        }
                    }
                }
            }

            using (new HourGlass())
            {
                CodeFileSettings codeFileSettings = null;

                // Check the physical file exists... if it doesnt... generate
                // the corresponding code.

                if (MappingProjectService.CurrentProject.Language == LanguageType.CSharp)
                {
                    FileInfo fileInfo = new FileInfo(
                        MappingProjectService.CurrentProject.OutputPath + "\\" + ClassSettingsModel.Name + ".cs");

                    codeFileSettings = new CodeFileSettings(
                        ClassSettingsModel.Name, String.Empty, String.Empty, "cs", fileInfo, false);
                }
                else if (MappingProjectService.CurrentProject.Language == LanguageType.VB)
                {
                    FileInfo fileInfo = new FileInfo(
                            MappingProjectService.CurrentProject.OutputPath + "\\" + ClassSettingsModel.Name + ".vb");

                    codeFileSettings = new CodeFileSettings(
                        ClassSettingsModel.Name, String.Empty, String.Empty, "vb", fileInfo, false);
                }

                // When the class file is missing on disk, code is generated for the whole project.
                // Nothing is compiled at this step.
                if (!File.Exists(codeFileSettings.CodeFileDiskAttribute.FullName))
                {
                    MappingProjectService.GenerateCode();
                }

                // Launch the editor
                classSettingsModel.ClassCodeFileSettings = codeFileSettings;

                // The editor receives the class settings together with the file settings just
                // assigned to them.
                SystemEvent openViewer = new SystemEvent("MainForm.LaunchCodeFileEditor");
                openViewer.AddArgument("ClassSettings", ClassSettingsModel);
                PublishSubscribeManager.GetService().Publish(openViewer);
            }
        }
        #endregion
    }
}

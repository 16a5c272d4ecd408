/*
 * Wraps solution settings as a tree node and exposes the name, project count and file path, with
 * empty or zero fallbacks when there are no settings. When it is built with settings, it
 * subscribes to project-creation and main-form save events. A save with no known path first asks
 * the user for a file, then hands the settings to the storage service. Its context menu handlers
 * publish events that carry this view model under the argument key "ViewModel.Instance", so other
 * subscribers can act on the solution. DetachSubscriptions releases both subscriptions.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BusinessServices.StorageService;
using BusinessServices.StorageService.Exceptions;
using BusinessServices.StorageService.Interfaces;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Settings.Interfaces;
using log4net;

namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    public class SolutionViewModel : TreeViewModel
    {
        /// <summary>
        /// Backing field for ModelSolutionSettings; it stays null when the constructor receives
        /// null settings, and the property getters below check for that case.
        /// </summary>
        private ISolutionSettings modelSolutionSettings;
        /// <summary>
        /// These event descriptors are kept so DetachSubscriptions can unsubscribe the same
        /// instances that InitModel created.
        /// </summary>
        private SystemEvent newProjectCreated;
        private SystemEvent processSaveClickEvent;

        public ISolutionSettings ModelSolutionSettings
        {
            get { return modelSolutionSettings; }
            // Assigning the settings also assigns the base Data, which keeps both pointing at the
            // same object.
            internal set
            {
                modelSolutionSettings = value;
                Data = modelSolutionSettings;
            }
        }

        public int NumberOfProjects
        {
            get
            {
                if (ModelSolutionSettings != null && ModelSolutionSettings.Projects != null)
                    return ModelSolutionSettings.Projects.Size;
                return 0;
            }
        }

        public string SolutionName
        {
            get
            {
                if (ModelSolutionSettings != null)
                    return ModelSolutionSettings.Name;
                return "";
            }
            // Writes are dropped when there are no settings. Text is not updated here, so the tree
            // label keeps the name set in the constructor.
            set
            {
                if (ModelSolutionSettings != null)
                    ModelSolutionSettings.Name = value;
            }
        }

        /// <summary>
        /// Full path of the solution file, or an empty string when no path has been assigned yet,
        /// for example before the first save.
        /// </summary>
        public string FileName
        {
            get
            {
                if (ModelSolutionSettings != null && ModelSolutionSettings.SolutionPath != null)
                    return ModelSolutionSettings.SolutionPath.FullName;
                return "";
            }
        }

        /// <summary>
        /// Called only from the constructor when settings are present, so a solution without
        /// settings never receives save or project-created events.
        /// </summary>
        private void InitModel()
        {
            ModelType = ViewModelType.SOLUTION;
            newProjectCreated = new SystemEvent("NewProjectCreated");
            PublishSubscribeManager.GetService().Subscribe(newProjectCreated, ProcessProjectCreationEvent);

            processSaveClickEvent = new SystemEvent("MainForm.Save.Clicked");
            PublishSubscribeManager.GetService().Subscribe(processSaveClickEvent, ProcessSaveClickEvent);
        }

        /// <summary>
        /// Handles the main form's save click. Without a path, a save dialog filtered to .xmp files
        /// is shown; cancelling abandons the save. ModelSolutionSettings is used without a null
        /// check, which relies on this handler being subscribed only when settings were supplied.
        /// </summary>
        public void ProcessSaveClickEvent(SystemEvent saveClickEvent)
        {
            if (ModelSolutionSettings.SolutionPath == null || String.IsNullOrEmpty(ModelSolutionSettings.SolutionPath.FullName))
            {

                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Project files (*.xmp)|*.xmp|All files (*.*)|*.*";
                
                if (sfd.ShowDialog() == DialogResult.OK)
                {                      
                    // Storing the chosen path makes FileName report it and lets later saves skip
                    // the dialog.
                    ModelSolutionSettings.SolutionPath = new FileInfo(sfd.FileName);
                }
                else
                {
                    return;
                }
            }
           
            // Storage failures are logged and reported to the user in a message box.
            try
            {
                IStorageService iss = new StorageService();
                iss.StoreSolution(ModelSolutionSettings);
            }
            catch (StorageException ex)
            {
                Log.Error(ex);
                MessageBox.Show("The solution could not be saved: " + ex.Message, "Save Solution", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// With settings, the label becomes the solution name and the events are subscribed. With
        /// null, only the label "Default Solution" is set, and ModelType and the subscriptions stay
        /// unset.
        /// </summary>
        public SolutionViewModel(ISolutionSettings settings)
        {
            if (settings != null)
            {
                ModelSolutionSettings = settings;
                Text = ModelSolutionSettings.Name;
                InitModel();
            }
            else
            {
                Text = "Default Solution";
            }
        }

        /// <summary>
        /// Subscribed to the NewProjectCreated event but has an empty body, so receiving the event
        /// changes nothing here.
        /// </summary>
        private void ProcessProjectCreationEvent(SystemEvent anEvent)
        {
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Runs the base cleanup first, then removes the two subscriptions made in InitModel.
        /// </summary>
        public override void DetachSubscriptions()
        {
            base.DetachSubscriptions();

            PublishSubscribeManager.GetService().UnSubscribe(newProjectCreated);
            PublishSubscribeManager.GetService().UnSubscribe(processSaveClickEvent);
        }

        /// <summary>
        /// Each entry binds a label to one of the handlers below. The Add entry has no handler of
        /// its own and only groups its two sub-entries.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            MenuHandler addMenu = new MenuHandler("Add", null);
            addMenu.AddSubMenu(new MenuHandler("Create Project...", new MenuHandler.MenuClick(CreateProject)));
            addMenu.AddSubMenu(new MenuHandler("Add Existing Project...", new MenuHandler.MenuClick(AddExistingProject)));
            MenuItems.AddMenuHandler(addMenu);
            MenuItems.AddMenuHandler(new MenuHandler("Build Solution", new MenuHandler.MenuClick(BuildSolution)));
            MenuItems.AddMenuHandler(new MenuHandler("Rename", new MenuHandler.MenuClick(RenameSolution)));
            MenuItems.AddMenuHandler(new MenuHandler("Properties", new MenuHandler.MenuClick(ShowProperties)));
        }

        /// <summary>
        /// Handler for the Properties entry; its body is empty, so clicking it does nothing.
        /// </summary>
        protected void ShowProperties(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The create, build and rename handlers do no work themselves: each publishes a named
        /// event with this node attached, so a subscriber elsewhere can perform the action on this
        /// solution.
        /// </summary>
        protected void CreateProject(object sender, EventArgs e)
        {
            var anEvent = new SystemEvent("CreateNewProject");
            anEvent.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(anEvent);
        }

        protected void BuildSolution(object sender, EventArgs e)
        {
            var anEvent = new SystemEvent("BuildSolution");
            anEvent.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(anEvent);
        }

        protected void RenameSolution(object sender, EventArgs e)
        {
            var anEvent = new SystemEvent("RenameSolution");
            anEvent.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(anEvent);
        }

        /// <summary>
        /// Tries to load a project in XML format through the storage service. A StorageException is
        /// only logged, and the AddExistingProject event is published whether or not loading
        /// succeeded.
        /// </summary>
        protected void AddExistingProject(object sender, EventArgs e)
        {
            try
            {
                IStorageService iss = new StorageService();
                String filename = @" d:\source\AlletoMapper\Domain\sampleProject.xml";
                IProjectSettings ps = iss.RetrieveDatabaseProject(filename, StorageService.StorageFormat.XML);
            }
            catch (StorageException ex)
            {
                Log.Error(ex);
            }

            var anEvent = new SystemEvent("AddExistingProject");
            anEvent.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(anEvent);
        }
    }
}

using System;
using System.Windows.Forms;


using BusinessServices.StorageService.Exceptions;
using BusinessServices.StorageService.Interfaces;

using IxvaTro.DomainViewModel;


using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Settings.Interfaces;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;

namespace Services.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Represents the view model for accodiation with storage projects.
    /// </summary>
    public class ProjectsViewModel : TreeViewModel
    {
        /// <summary>
        /// Creates a new instance of the <see cref="ProjectsViewModel"/> class.
        /// </summary>
        public ProjectsViewModel()
        {
            // This is the root node of the projects tree, and its label is fixed.
            ModelType = ViewModelType.PROJECT;
            Text = "Projects";
        }

        #region Framework Public Methods

        /// <summary>
        /// Constructs the menu items for this element.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            // Add child question
            MenuHandler add = new MenuHandler("Add", null);
            // The "Add" parent has no handler of its own and only holds these two submenus.
            add.AddSubMenu(new MenuHandler("Create Project...", CreateProject));
            add.AddSubMenu(new MenuHandler("Add Existing Project...", AddExistingProject));

            MenuItems.AddMenuHandler(add);
            MenuItems.AddMenuHandler(new MenuHandler("Build Projects", BuildProject));
            

        }
        #endregion

        #region Framework Protected Methods
        
        /// <summary>
        /// Handles the event triggered when to <see cref="CreateProject"/> option is selected
        /// </summary>
        /// <param name="sender">The object the initiated the event.</param>
        /// <param name="e">The event arguments for this operation.</param>
        protected void CreateProject(object sender, EventArgs e)
        {
            SystemEvent newProject = new SystemEvent("CreateNewProject");
            // This node is passed along so the handlers of the event can attach the new project
            // under it.
            newProject.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(newProject);
        }

        /// <summary>
        /// Handles the event trigger when to <see cref="BuildProject"/> option is selected
        /// </summary>
        /// <param name="sender">The object the initiated the event.</param>
        /// <param name="e">The event arguments for this operation.</param>
        protected void BuildProject(object sender, EventArgs e)
        {
            // One event requests a build of all projects, with this node as context.
            SystemEvent buildProjects = new SystemEvent("BuildProjects");
            buildProjects.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(buildProjects);
        }

        /// <summary>
        /// Handles the event that occurs when adding an existing project.
        /// </summary>
        /// <param name="sender">Object initiating the event.</param>
        /// <param name="e">Arguments for this eventy.</param>
        protected void AddExistingProject(Object sender, EventArgs e)
        {
            IStorageService service = null;

            // A StorageException is logged and swallowed. Other exception types propagate to the
            // caller.
            try
            {
                // Find the settings externally
                service = ServiceManager.GetService<IStorageService>("StorageService");

                String file = " D:\\source\\AlletoMapper\\Domain\\sampleProject.xml";

                IProjectSettings settings = service.RetrieveDatabaseProject(file);
            }
            catch (StorageException se)
            {
                // Log the error
                Log.Error(se);
            }
            
            // This event is published whether or not the retrieval above succeeded.
            SystemEvent assignProject = new SystemEvent("AddExistingProject");
            assignProject.AddArgument("ViewModel.Instance", this);
            PublishSubscribeManager.GetService().Publish(assignProject);
        }
        #endregion
    }
}

/*
 * Tree node for a project that shows the project's name, offers Edit and Build Project menu
 * entries, and exposes the name and folder as properties. Edits and builds go out as published
 * system events or as calls to MappingProjectService. A subscription to Project.Renamed brings
 * renames back into the node's label. The subscription is made in the constructor, so every node
 * created listens for every rename and filters by project itself.
 */
using System;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    public class ProjectViewModel : TreeViewModel
    {
        //The current project
        private IProjectSettings modelProjectSettings;

        EventFramework.IxvaTro.SystemEvents.SystemEvent sysEventProjectNameChanged;
        /// <summary>
        /// prSettings must be non-null because its Name is read for the label; the field is set
        /// directly, so Data is not updated here as the ModelProjectSettings setter would do.
        /// </summary>
        public ProjectViewModel(IProjectSettings prSettings) : base()
        {
            modelProjectSettings = prSettings;
            ModelType = ViewModelType.PROJECT;
            Text = prSettings.Name;
            SelectedIconIndex = 0;
            IconIndex = 0;

            sysEventProjectNameChanged = new EventFramework.IxvaTro.SystemEvents.SystemEvent("Project.Renamed");
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Subscribe(sysEventProjectNameChanged, new EventFramework.IxvaTro.InProcessEvents.Interfaces.EnterpriseEventDelegate.ProcessEnterpriseEvent(this.ProjectRenamed));
       }
        public override void ConstructMenuOptions()
        {
            MenuItems.AddMenuHandler(new MenuHandler("Edit", new MenuHandler.MenuClick(EditProject)));

            MenuItems.AddMenuHandler(new MenuHandler("Build Project", new MenuHandler.MenuClick(BuildProject)));
            
        }

        public void EditProject(object sender, EventArgs e)
        {
            OnClicked();
            // Hands the project to the edit wizard through the published event; the argument is
            // null when the project is not an IDatabaseProjectSettings.
            EventFramework.IxvaTro.SystemEvents.SystemEvent eventEditProject = new EventFramework.IxvaTro.SystemEvents.SystemEvent("LaunchEditProjectWizard");

            eventEditProject.SetArgument("DatabaseProjectSettings", modelProjectSettings as IDatabaseProjectSettings);
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(eventEditProject);
        }

        protected void BuildProject(object sender, EventArgs e)
        {
            // The compile event is published only after the build returns; nothing is compiled
            // when code generation fails.
            if (MappingProjectService.GenerateCode())
            {
                MappingProjectService.CompileCode();
                // Cleared only after both generation and compilation have been run.
                MappingProjectService.RequiresBuild = false;
            }

            // Published on every call, whether or not generation succeeded.
            EventFramework.IxvaTro.SystemEvents.SystemEvent sysBuildManagedTypes = new EventFramework.IxvaTro.SystemEvents.SystemEvent("CodeGenerator.CompileCode");
            EventFramework.IxvaTro.PublishSubscribeManager.GetService().Publish(sysBuildManagedTypes);
        }


        [System.ComponentModel.Browsable(false)]
        public IProjectSettings ModelProjectSettings
        {
            // The getter reads the field that the setter writes.
            // The setter changes only the field and Data.
            get { return modelProjectSettings; }
            internal set 
            { 
                modelProjectSettings = value;
                base.Data = modelProjectSettings;
            }

        }

        [System.ComponentModel.DisplayName("Name")]
        public string ProjectName
        {
            get
            {
                return (ModelProjectSettings !=null)?ModelProjectSettings.Name:"";
            }
            set
            {
                // The setter stores nothing; the rename goes through the service, and the label
                // changes only if a Project.Renamed event later reaches ProjectRenamed.
                MappingProjectService.ChangeProjectName(value);
            }
        }
        [System.ComponentModel.DisplayName("Project Folder")]
        public string ProjectPath
        {
            get
            {
                // Path is treated as a file path and the folder is its directory, so a Path of
                // C:\Work\Demo.proj gives C:\Work.
                return (ModelProjectSettings!=null)?(new System.IO.FileInfo(ModelProjectSettings.Path).DirectoryName):"";
            }
        }
        public override void OnLabelEdited(ref bool cancel, string label)
        {
            base.OnLabelEdited(ref cancel, label);
            // An empty or null label is not sent to the service, but the base handler has already
            // run.
            if (!string.IsNullOrEmpty(label))
                MappingProjectService.ChangeProjectName(label);
        }

        public void ProjectRenamed(EventFramework.IxvaTro.SystemEvents.SystemEvent aProjectRenamedEvent)
        {
            // Only this node's own project is relabelled; a missing or wrongly typed argument is
            // ignored.
            IProjectSettings prSettings = aProjectRenamedEvent.GetArgument("ProjectSettings") as IProjectSettings;
            // Reference comparison: a different settings object with the same name is ignored.
            if (prSettings != modelProjectSettings)
                return;
            base.Data = prSettings;
            Text = prSettings.Name;
        }
    }

}

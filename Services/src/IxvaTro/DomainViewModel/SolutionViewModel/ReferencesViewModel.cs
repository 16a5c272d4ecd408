/*
 * Builds the "References" tree node and keeps its list of assembly references current. At
 * construction it adds one child per path in the DLL settings, resolved through the
 * MappingProjectManager service. After that it follows published "Project.Reference.Added" and
 * "Project.Reference.Removed" events, adding a child for a new path or removing the child whose
 * file name matches. The "Add Reference" menu item only passes the chosen file to the project
 * manager, so any new child comes from the added-event handler. DetachSubscriptions must run to
 * release the two subscriptions this node holds.
 */
using System;
using System.IO;
using IxvaTro.SystemMappings.Settings.Interfaces;
using EventFramework;
using EventFramework.IxvaTro;
using Services.Interfaces;
using Services;


namespace IxvaTro.DomainViewModel.SolutionViewModel
{   
    public class ReferencesViewModel : TreeViewModel
    {
        private EventFramework.IxvaTro.SystemEvents.SystemEvent referenceAdded;
        private EventFramework.IxvaTro.SystemEvents.SystemEvent referenceRemoved;

        public ReferencesViewModel(IDllSettings dllSettings)
            : base()
        {
            this.Text = "References";
            this.ModelType = ViewModelType.REFERENCES;

            this.IconIndex = 8;
            this.SelectedIconIndex = 9;
            // The cast yields null if the named service is not a MappingProjectManager, and
            // GetReferencePath would then throw.
            MappingProjectManager projectService = ServiceManager.GetService("MappingProjectManager") as MappingProjectManager;
            foreach (string file in dllSettings.References)
            {
                // ReferenceExists and ProjectReferenceRemoved later read each child's Data as a
                // path string.
                ReferenceViewModel aFile = new ReferenceViewModel(projectService.GetReferencePath(file));
                this.Children.Add(aFile);
            }
            // Each event object is kept in a field so that DetachSubscriptions can pass the same
            // instance to UnSubscribe.
            referenceAdded = new EventFramework.IxvaTro.SystemEvents.SystemEvent("Project.Reference.Added");
            PublishSubscribeManager.GetService().Subscribe(referenceAdded, ProjectReferenceAdded);
            referenceRemoved = new EventFramework.IxvaTro.SystemEvents.SystemEvent("Project.Reference.Removed");
            PublishSubscribeManager.GetService().Subscribe(referenceRemoved, ProjectReferenceRemoved);
        }

        public override void DetachSubscriptions()
        {
            base.DetachSubscriptions();
            PublishSubscribeManager.GetService().UnSubscribe(referenceAdded);
            PublishSubscribeManager.GetService().UnSubscribe(referenceRemoved);
        }

        public void ProjectReferenceAdded(EventFramework.IxvaTro.SystemEvents.SystemEvent aReferenceAddedEvent)
        {
            // A new child is added only when no existing child resolves to the same full path, so
            // a repeated event does not create a duplicate node.
            string @file = aReferenceAddedEvent.GetArgument("FileName") as string;
            if(!ReferenceExists(@file))
                this.AddChild(new ReferenceViewModel(file));
        }

        private bool ReferenceExists(string @file)
        {
            // FullName resolves a relative path against the current directory, so "lib\a.dll"
            // matches "C:\proj\lib\a.dll" when the current directory is C:\proj; string Equals
            // makes the comparison case-sensitive.
            FileInfo aFileInfo = new FileInfo(@file);
            foreach(ReferenceViewModel aReferenceViewModel in Children)
            {
                string aFilename = (string)aReferenceViewModel.Data;
                if(aFileInfo.FullName.Equals(new FileInfo(aFilename).FullName))
                    return true;
            }
            return false;
        }

        public void ProjectReferenceRemoved(EventFramework.IxvaTro.SystemEvents.SystemEvent aReferenceRemovedEvent)
        {
            string @file = aReferenceRemovedEvent.GetArgument("FileName") as string;
            for (int i = 0; i < Children.Count; i++)
            {
                // Matching uses the file name only, so removing "C:\x\a.dll" drops the first child
                // named a.dll, even if it is in another folder; the break stops the loop before
                // the shifted indexes matter.
                FileInfo dllInfo = new FileInfo((string)Children[i].Data);
                if (dllInfo.Name == new FileInfo(@file).Name)
                {
                    RemoveChild(Children[i]);
                    break;
                }
            }
        }

        public override bool AllowEdit()
        {
            return false;
        }

        public override void ConstructMenuOptions()
        {
            // The base menu items come first, and "Add Reference" is appended after them.
            base.ConstructMenuOptions();
            // Add items to node context menu
            this.MenuItems.AddMenuHandler(new MenuHandler("Add Reference", new MenuHandler.MenuClick(AddReference)));
        }

        protected void AddReference(object sender, EventArgs e)
        {
            System.Windows.Forms.FileDialog fileStream = new System.Windows.Forms.OpenFileDialog();
            fileStream.Filter = "DLL Assemblies(*.dll)|*.dll|EXE Assemblies(*.exe)|*.exe|All files (*.*)|*.*";
            // Nothing happens when the dialog is cancelled.
            if (fileStream.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                MappingProjectManager projectService = ServiceManager.GetService("MappingProjectManager") as MappingProjectManager;
                projectService.AddReferenceToProject(fileStream.FileName);
            }
        }
    }
}

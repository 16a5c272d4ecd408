/*
 * Shows every managed type as a child of a non-editable "Managed Type Classes" tree node, sorted
 * by label when first built. It subscribes to four events, and each one clears the children and
 * rebuilds them from the managed-type service's unique types. A mapping addition skips any type
 * whose label already appears in the tree. A mapping deletion, a language change and a type
 * reassignment all use the deletion handler, which adds every type. DetachSubscriptions removes
 * all four subscriptions along with the base ones.
 */
using System;
using System.Collections.Generic;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.InProcessEvents.Interfaces;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.ManagedTypes.Interfaces;
using IxvaTro.SystemMappings.Settings;
using log4net;
using System.Windows.Forms;
using IxvaTro.SystemMappings.Mapping;
using IxvaTro.SystemMappings.Entities;
using Services;
using Services.ManagedTypeService;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class ManagedClassesViewModel : TreeViewModel
    {
        private delegate void Perspective(object sender, EventArgs e);
        protected SystemEvent projectMappingAdded;
        protected SystemEvent projectMappingDeleted;
        protected SystemEvent languageChanged;
        protected SystemEvent typeReassigned;
       
        readonly Perspective currentPerspective;
        
        /// <summary>
        /// Creates one child per supplied type. Sorting and subscribing happen after all children
        /// are added, so a null list throws before any subscription exists.
        /// </summary>
        public ManagedClassesViewModel(IList<IManagedType> types, String aUserTrackingInfo)
        {
            UserTrackingInfo = aUserTrackingInfo;
            ModelType = ViewModelType.CLASSES;
            Text = "Managed Type Classes";
            currentPerspective = OnSortByLabel;
            
            foreach (IManagedType managedType in types)
            {
                    ManagedTypeViewModel managedClassViewModel = new ManagedClassViewModel(managedType, aUserTrackingInfo); 
                    AddChild(managedClassViewModel);
            }
            SortByLabel();
            AttachSubscriptions();
        }

        /// <summary>
        /// Each event gets its own descriptor field so DetachSubscriptions can later unsubscribe
        /// it; the last three events are routed to ProjectMappingDeleted.
        /// </summary>
        public void AttachSubscriptions()
        {
            projectMappingAdded = new SystemEvent("Project.Mapping.Added");
            PublishSubscribeManager.GetService().Subscribe(this.projectMappingAdded, new EnterpriseEventDelegate.ProcessEnterpriseEvent(ProjectMappingAdded));

            projectMappingDeleted = new SystemEvent("Project.Mapping.Deleted");
            PublishSubscribeManager.GetService().Subscribe(this.projectMappingDeleted, new EnterpriseEventDelegate.ProcessEnterpriseEvent(ProjectMappingDeleted));

            languageChanged = new SystemEvent("LanguageChanged");
            PublishSubscribeManager.GetService().Subscribe(this.languageChanged, new EnterpriseEventDelegate.ProcessEnterpriseEvent(ProjectMappingDeleted));

            typeReassigned = new SystemEvent("Project.ManagedType.Reassigned");
            PublishSubscribeManager.GetService().Subscribe(this.typeReassigned, new EnterpriseEventDelegate.ProcessEnterpriseEvent(ProjectMappingDeleted));
        }

        public override void DetachSubscriptions()
        {
            base.DetachSubscriptions();
            PublishSubscribeManager.GetService().UnSubscribe(this.projectMappingAdded);
            PublishSubscribeManager.GetService().UnSubscribe(this.projectMappingDeleted);
            PublishSubscribeManager.GetService().UnSubscribe(this.languageChanged);
            PublishSubscribeManager.GetService().UnSubscribe(this.typeReassigned);
        }

        /// <summary>
        /// The single menu entry re-sorts the children through OnSortByLabel.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            MenuItems.AddMenuHandler(new MenuHandler("Sort Types", new MenuHandler.MenuClick(OnSortByLabel)));
        }

        

        /// <summary>
        /// Returns false, so this node reports itself as not editable.
        /// </summary>
        public override bool AllowEdit()
        {
            return false;
        }

        /// <summary>
        /// Rebuilds the children from the service and disposes any new child whose Text matches a
        /// node already found by the breadth-first walk. For example, if two unique types both
        /// yield the label "Order", the first is added and the second is disposed. The HourGlass is
        /// disposed when the block exits, including on an exception. The rebuilt children are not
        /// re-sorted.
        /// </summary>
        private void ProjectMappingAdded(SystemEvent se)
        {
            ManagedTypeService.ManagedTypeService mts = ServiceManager.GetService<ManagedTypeService.ManagedTypeService>("ManagedTypeService");
            using (HourGlass hg = new HourGlass())
            {
                RemoveAllChildren(this);
                foreach (IManagedType managedType in mts.GetAllUniqueManagedTypes())
                {
                    ManagedClassViewModel child = new ManagedClassViewModel(managedType, UserTrackingInfo);
                    bool alreadyExists = false;
                    IEnumerator<ITreeViewModel> enumerator = GetBreadthFirstEnumerator();
                    while (enumerator.MoveNext())
                    {
                        ITreeViewModel tvm = enumerator.Current;
                        if (tvm.Text.Equals(child.Text))
                        {
                            alreadyExists = true;
                            break;
                        }
                    }
                    if (alreadyExists == false)
                    {
                        AddChild(child);
                    }
                    else
                    {
                        child.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the children and re-adds one for every unique type without a label check, so
        /// equal labels can appear twice. It serves deletion, language change and type reassignment
        /// alike, and the new children are left in service order.
        /// </summary>
        private void ProjectMappingDeleted(SystemEvent se)
        {
            using (HourGlass hg = new HourGlass())
            {
                RemoveAllChildren(this);
                ManagedTypeService.ManagedTypeService mts = ServiceManager.GetService<ManagedTypeService.ManagedTypeService>("ManagedTypeService");
                foreach (IManagedType managedType in mts.GetAllUniqueManagedTypes())
                {
                    ManagedClassViewModel child = new ManagedClassViewModel(managedType, UserTrackingInfo);
                    AddChild(child);
                }
            }
        }
    }
}

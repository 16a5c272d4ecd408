using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.DomainViewModel.Interfaces;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;
using Services.DomainViewModel.SolutionViewModel;

namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// The mappings node. Under a project it follows the project: it adds a mapping node for each
    /// mapping added and removes the node of each mapping deleted.
    /// </summary>
    public class MappingsViewModel : TreeViewModel
    {
        /// <summary>
        /// Kept so DetachSubscriptions can unsubscribe the same event instances.
        /// </summary>
        private SystemEvent mappingAdded;
        private SystemEvent mappingDeleted;

        public MappingsViewModel()
        {
            Text = "Mappings";
            ModelType = ViewModelType.MAPPINGS;
            IconIndex = 5;
            SelectedIconIndex = 5;

            mappingAdded = new SystemEvent("Project.Mapping.Added");
            PublishSubscribeManager.GetService().Subscribe(mappingAdded, ProjectMappingAdded);
            mappingDeleted = new SystemEvent("Project.Mapping.Deleted");
            PublishSubscribeManager.GetService().Subscribe(mappingDeleted, ProjectMappingDeleted);
        }

        public override void DetachSubscriptions()
        {
            base.DetachSubscriptions();
            PublishSubscribeManager.GetService().UnSubscribe(mappingAdded);
            PublishSubscribeManager.GetService().UnSubscribe(mappingDeleted);
        }

        /// <summary>
        /// Only the node under a project lists the project's mappings; the Source and Destination
        /// nodes of a method's mapping ignore the event.
        /// </summary>
        protected void ProjectMappingAdded(SystemEvent se)
        {
            IEntityMapping mapping = se.GetArgument("Mapping") as IEntityMapping;
            if (mapping == null || !(Parent is ProjectViewModel)) { return; }

            AddChild(new EntityMappingViewModel(mapping, se.GetArgument("MethodSetting") as IMethodSettings, UserTrackingInfo));
        }

        protected void ProjectMappingDeleted(SystemEvent se)
        {
            IEntityMapping mapping = se.GetArgument("Mapping") as IEntityMapping;
            if (mapping == null) { return; }

            foreach (ITreeViewModel child in Children)
            {
                EntityMappingViewModel mappingNode = child as EntityMappingViewModel;
                if (mappingNode != null && mappingNode.EntityMappingModel.IdField.Value == mapping.IdField.Value)
                {
                    RemoveChild(mappingNode);
                    mappingNode.DetachSubscriptions();
                    return;
                }
            }
        }
    }
}

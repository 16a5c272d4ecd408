using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Tree node for one method setting of a class; its Text follows the method's renames, and it
    /// leaves its class node when the method's mapping is deleted (which removes the method).
    /// </summary>
    public class MethodViewModel : TreeViewModel
    {
        /// <summary>
        /// Kept so DetachSubscriptions can unsubscribe the same event instance.
        /// </summary>
        private SystemEvent methodRenamed;
        private SystemEvent mappingDeleted;

        /// <summary>
        /// Class Constructor for MethodViewModel
        /// </summary>
        /// <param name="aMethodSettings">MethodSettings Model</param>
        public MethodViewModel(IMethodSettings aMethodSettings)
        {
            ModelType = ViewModelType.METHOD;
            Text = aMethodSettings.Name;
            Data = aMethodSettings;
            IconIndex = 16;
            SelectedIconIndex = 16;

            methodRenamed = new SystemEvent("Project.Method.Renamed");
            PublishSubscribeManager.GetService().Subscribe(methodRenamed, ProjectMethodRenamed);
            mappingDeleted = new SystemEvent("Project.Mapping.Deleted");
            PublishSubscribeManager.GetService().Subscribe(mappingDeleted, ProjectMappingDeleted);
        }

        public override void DetachSubscriptions()
        {
            base.DetachSubscriptions();
            PublishSubscribeManager.GetService().UnSubscribe(methodRenamed);
            PublishSubscribeManager.GetService().UnSubscribe(mappingDeleted);
        }

        /// <summary>
        /// Every method node receives the event; only the node of the renamed method changes.
        /// </summary>
        protected void ProjectMethodRenamed(SystemEvent se)
        {
            IMethodSettings method = se.GetArgument("MethodSetting") as IMethodSettings;
            if (method != null && ReferenceEquals(method, Data))
            {
                Text = method.Name;
            }
        }

        protected void ProjectMappingDeleted(SystemEvent se)
        {
            IEntityMapping mapping = se.GetArgument("Mapping") as IEntityMapping;
            IMethodSettings method = (IMethodSettings)Data;
            if (mapping != null && Parent != null && method.MappingReference != null
                && method.MappingReference.IdField.Value == mapping.IdField.Value)
            {
                Parent.RemoveChild(this);
                DetachSubscriptions();
            }
        }
    }
}

/*
 * Group node for an entity mapping, labelled with the name of the complex type taken from the
 * mapping. It subscribes to type-rename and mapping-deleted events. A rename of one of its complex
 * types updates the label. A deletion of one of its mappings removes that mapping from the group,
 * and the node leaves its parent when it has no child nodes at that moment.
 */
using System;
using System.Linq;
using EventFramework.IxvaTro;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Mapping.Interfaces;
using EventFramework.IxvaTro.SystemEvents;

namespace Services.DomainViewModel.SolutionViewModel.GroupNodes
{
    public class ObjectGroupViewModel<S> : EntityMappingGroupViewModel<S> where S : EntityMappingViewModel
    {
        private SystemEvent typeRenamedEvent;
        private SystemEvent mappingDeletedEvent;

        public ObjectGroupViewModel(IEntityMapping mapping) : base(mapping)
        {
            IComplexTypeField destinationType;
            // QueryToType mappings take their name from the destination, all others from the
            // source, the ends the base tracks; a field that is not an IComplexTypeField throws a
            // null reference on the next line.
            if (mapping.EntityMappingType == Common.Types.EntityMappingType.QueryToType)
            {
                destinationType = mapping.Destination as IComplexTypeField;
            }
            else
            {
                destinationType = mapping.Source as IComplexTypeField;
            }
            Text = destinationType.FieldName;

            AttachEvents();
        }

        /// <summary>
        /// Called by the constructor; the fields keep the event objects that DetachSubscriptions
        /// later passes to UnSubscribe.
        /// </summary>
        public void AttachEvents()
        {
            typeRenamedEvent = new SystemEvent("Project.Type.Name.Changed");
            PublishSubscribeManager.GetService().Subscribe(typeRenamedEvent, OnTypeRenamed);

            mappingDeletedEvent = new SystemEvent("Project.Mapping.Deleted");
            PublishSubscribeManager.GetService().Subscribe(mappingDeletedEvent, OnMappingDeleted);
        }

        public override void DetachSubscriptions()
        {
            base.DetachSubscriptions();
            PublishSubscribeManager.GetService().UnSubscribe(typeRenamedEvent);
            PublishSubscribeManager.GetService().UnSubscribe(mappingDeletedEvent);
        }

        protected void OnTypeRenamed(SystemEvent aMappingRenamedEvent)
        {
            IComplexTypeField updatedComplexTypeField = aMappingRenamedEvent.GetArgument("ComplexTypeField") as IComplexTypeField;
            // The label changes only when the renamed field belongs to this group's ComplexTypes;
            // renames of other types are ignored.
            if (ComplexTypes.Contains(updatedComplexTypeField))
                Text = updatedComplexTypeField.FieldName;
        }

        protected void OnMappingDeleted(SystemEvent aMappingDeletedEvent)
        {
            IEntityMapping deletedMapping = aMappingDeletedEvent.GetArgument("Mapping") as IEntityMapping;
            if (EntityMappings.Contains(deletedMapping))
            {
                // The child count is read before RemoveEntityMapping runs, and a node that has no
                // parent only loses the mapping and stays in place.
                if (Children.Count == 0 && this.Parent != null)
                {
                    RemoveEntityMapping(deletedMapping);
                    Parent.RemoveChild(this);
                }
                else
                {
                    RemoveEntityMapping(deletedMapping);
                }
            }
        }
    }
}

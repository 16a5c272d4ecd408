/*
 * Wraps a mappable entity as a tree node of type MAPPABLEENTITY, labelled with the entity's
 * GetEnumTypeString result.
 */
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Entities.Interfaces;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class MappableEntityViewModel : TreeViewModel
    {
        private IMappableEntity entityMappingModel;

        #region Constructors
        public MappableEntityViewModel(IMappableEntity anEntityMappingModel)
        {
            EntityMappingModel = anEntityMappingModel;
            // The label is set only here, so reassigning EntityMappingModel later leaves the node
            // text showing the original entity.
            Text = anEntityMappingModel.GetEnumTypeString();           
            ModelType = ViewModelType.MAPPABLEENTITY;
        }
        #endregion

        #region Properties
        public IMappableEntity EntityMappingModel
        {
            get { return entityMappingModel; }
            set { entityMappingModel = value; }
        }
        #endregion
    }
}

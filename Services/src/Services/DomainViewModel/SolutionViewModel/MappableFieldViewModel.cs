/*
 * Wraps a mappable field as a tree node of type MAPPEDFIELD whose label is the field's name.
 */
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Fields.Interfaces;

namespace Services.DomainViewModel.SolutionViewModel
{   
    public class MappableFieldViewModel:TreeViewModel 
    {
        private IMappableField mappableFieldModel;

        public IMappableField MappableFieldModel
        {
            get { return mappableFieldModel; }
            set { mappableFieldModel = value; }
        }

        /// <summary>
        /// The label is taken once here, so later changes to MappableFieldModel don't update Text.
        /// </summary>
        public MappableFieldViewModel(IMappableField aMappableField):base()
        {
            MappableFieldModel = aMappableField;
            ModelType = ViewModelType.MAPPEDFIELD;
            Text = aMappableField.FieldName;
        }
               
    }
}

/*
 * A tree node with the fixed label "MappedFields" and model type MAPPEDFIELDS.
 */
using IxvaTro.DomainViewModel;
namespace Services.DomainViewModel.SolutionViewModel
{
    public class MappableFieldsViewModel : TreeViewModel
    {
        public MappableFieldsViewModel()
            : base()
        {
            Text = "MappedFields";
            ModelType = ViewModelType.MAPPEDFIELDS;
        }
    }
}

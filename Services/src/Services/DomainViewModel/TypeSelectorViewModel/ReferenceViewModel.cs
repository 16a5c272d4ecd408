/*
 * Shows a reflected reference as a read-only tree node that uses its TypeIndex for both icons and
 * its ToString for the label, and stores the reference itself as the node's Data.
 */
using IxvaTro.DomainViewModel;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    public class ReferenceViewModel : TreeViewModel
    {

        public ReferenceViewModel(IReflectedReference reference)
            : base()
        {
            ModelType = ViewModelType.REFERENCE;
            IconIndex = reference.TypeIndex;
            SelectedIconIndex = reference.TypeIndex;
            Text = reference.ToString();
            base.Data = reference;
        }

        public override bool AllowEdit()
        {
            return false;
        }
    }
}

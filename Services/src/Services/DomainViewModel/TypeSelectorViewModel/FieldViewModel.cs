/*
 * View model for a reflected field: marks itself as FIELD and takes both its normal and selected
 * icon from the member's TypeIndex.
 */
using IxvaTro.DomainViewModel;

using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    public class FieldViewModel : MemberViewModel
    {
        public FieldViewModel(IReflectedMember field) : base(field)
        {
            ModelType = ViewModelType.FIELD;
            this.IconIndex = field.TypeIndex;
            this.SelectedIconIndex = field.TypeIndex;
        }
    }
}

/*
 * Wraps a reflected member as a tree node. The member supplies the node's text and both icon
 * indices, and it is kept as the node's Data, which ReflectedMember casts back. InterfaceViewModel
 * reuses that setup and only switches the model type to INTERFACE.
 */
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Fields;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;
using Common.Types;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    public class MemberViewModel : TreeViewModel
    {
        public MemberViewModel(IReflectedMember field)
        {
            this.ModelType = ViewModelType.MEMBER;
            int typeByIndex = (int)field.ReflectedMemberType * (int)field.Visibility;
            this.IconIndex = field.TypeIndex;
            this.SelectedIconIndex = field.TypeIndex;
            this.Text = field.Text;
            this.Data = field;
        }

        public IReflectedMember ReflectedMember
        {
            // The cast relies on Data still holding the member that the constructor stored.
            get { return (IReflectedMember)this.Data; }
        }
       
        public override bool AllowEdit()
        {
            return false;
        }

    }

    public class InterfaceViewModel : MemberViewModel
    {
        public InterfaceViewModel(IReflectedMember iface)
            : base(iface)
        {
            // Runs after the base constructor, so it replaces the MEMBER type set there.
            this.ModelType = ViewModelType.INTERFACE;
            int index = 32 * (int)iface.Visibility;
            this.IconIndex = iface.TypeIndex;
            this.SelectedIconIndex = iface.TypeIndex;
        }

    }

}

using System.Windows.Forms;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    /// <summary>
    /// Represents a am public,protected,internal property or field in a class (public,protecetd members only).
    /// </summary>
    public class PropertyViewModel : MemberViewModel
    {
        #region ConstructorInitializations
        /// <param name="property"></param>
        public PropertyViewModel(IReflectedMember property)
            : base(property)
        {
            // Marks this node as a property node.
            ModelType = ViewModelType.PROPERTY;
            
            var typeIndex = (int) ((int) property.ReflectedMemberType*(int) property.Visibility);
            // The icon comes from the reflected member's TypeIndex. The same index is used for the
            // selected state, so the icon does not change on selection.
            IconIndex = property.TypeIndex;
            SelectedIconIndex = property.TypeIndex;
        }
        #endregion

    }
}

/*
 * Tree node for one reflected method in the type selector: it marks itself as METHOD, takes its
 * icon and text from the method, keeps the method as Data and refuses editing.
 */
using IxvaTro.DomainViewModel;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    /// <summary>
    /// ViewModel for a Method
    /// </summary>
    public class MethodViewModel : TreeViewModel
    {
        public MethodViewModel(IReflectedMethod method)
            : base()
        {
            this.ModelType = ViewModelType.METHOD;
            int icon = (int)method.ReflectedMemberType * (int)method.Visibility;
            // Normal and selected icons both come from TypeIndex, so the icon does not change when
            // the node is selected.
            this.IconIndex = method.TypeIndex;
            this.SelectedIconIndex = method.TypeIndex;
            this.Text = method.Text;
            // Keeps the reflected method on the node so consumers can reach it from the selection.
            this.Data = method;
        }

        /// <summary>
        /// Not allowed
        /// </summary>
        /// <returns></returns>
        public override bool AllowEdit()
        {
            return false;
        }
    }
}

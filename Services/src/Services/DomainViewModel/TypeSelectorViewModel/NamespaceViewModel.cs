/*
 * Builds a read-only namespace tree node with fixed icon index 7. It can hold one TypeViewModel
 * child per reflected type, each created with false as its second argument.
 */
using System.Collections.Generic;

using IxvaTro.DomainViewModel;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    public class NamespaceViewModel : TreeViewModel
    {
        #region Constructors
        public NamespaceViewModel(string name)
        {
            ModelType = ViewModelType.NAMESPACE;
            IconIndex = 7;
            SelectedIconIndex = 7;
            this.Text = name;
        }

        public NamespaceViewModel(string name, IList<IReflectedType> reflectedTypes)
            : this(name)
        {
            // A null list gives a namespace node with no children rather than an error, just as an
            // empty list does.
            if (reflectedTypes != null)
            {
                foreach (IReflectedType reflectedType in reflectedTypes)
                {
                    TypeViewModel nameSpaceChild = new TypeViewModel(reflectedType, false);
                    AddChild(nameSpaceChild);
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Namespace nodes are never editable in the tree.
        /// </summary>
        public override bool AllowEdit()
        {
            return false;
        }
        #endregion
    }
}

/*
 * Creates folder nodes for the type selector tree: a plain folder, a folder holding one type, or a
 * references folder with one child per assembly reference. Each kind gets its own icon pair and
 * model type, and no folder allows editing.
 */
using System.Collections.Generic;
using Services.TypeSelectorServices.ReflectedMembers;
using Services.TypeSelectorServices.ReflectedMembers.Interfaces;
using IxvaTro.DomainViewModel;

namespace Services.DomainViewModel.TypeSelectorViewModel
{
    public class FolderViewModel : TreeViewModel
    {
        #region ConstructorInitializations
        public FolderViewModel(string text)
        {
            Text = text;
            IconIndex = 3;
            SelectedIconIndex = 17;
            ModelType = ViewModelType.FOLDER;
        }
        /// <summary>
        /// Reuses the plain folder setup from the first constructor, then adds the given type as
        /// the folder's only child.
        /// </summary>
        public FolderViewModel(string text,IReflectedType type)
            : this(text)
        {
            Children.Add(new TypeViewModel(type, false));
        }

        /// <summary>
        /// Does not chain to the plain constructor and sets its own icons and model type. An empty
        /// list gives a references folder with no children.
        /// </summary>
        public FolderViewModel(string text,IList<IReflectedReference> references)
        {
            Text = text;
            IconIndex = 15;
            SelectedIconIndex = 16;
            ModelType = ViewModelType.REFERENCES;


            foreach (var reference in references)
            {

                Children.Add(new ReferenceViewModel(reference));
            }
        }

        #endregion

        #region Overriden methods
        /// <summary>
        /// All folders cannot be edited
        /// </summary>
        /// <returns></returns>
        public override bool AllowEdit()
        {
            return false;
        } 
        #endregion
    }
}

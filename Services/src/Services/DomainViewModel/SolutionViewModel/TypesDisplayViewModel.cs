/*
 * Tree node heading the types display: it sets its label and TYPESDISPLAY model type, adds no menu
 * options and refuses editing.
 */
using System;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Fields;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class TypesDisplayViewModel : TreeViewModel
    {

        public TypesDisplayViewModel()
        {
            Text = "Types";
            this.ModelType = ViewModelType.TYPESDISPLAY;
        }

        #region Public Methods

        #region Menus

        /// <summary>
        /// Left empty, so this node offers no menu options of its own.
        /// </summary>
        public override void ConstructMenuOptions()
        {
            
        }

        #endregion

        #region Action Handlers

        public override bool AllowEdit()
        {
            return false;
        }



        #endregion

        #endregion
    }
}

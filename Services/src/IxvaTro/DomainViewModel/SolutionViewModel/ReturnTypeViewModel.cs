/*
 * Wraps a return-type settings model as a tree node of type RETURNTYPE, labelled with the class
 * name of the model's runtime return type, and keeps the model for later use.
 */
using IxvaTro.DomainViewModel;
using Services.DomainViewModel.SolutionViewModel;


using IxvaTro.SystemMappings.Settings;
using IxvaTro.SystemMappings.Entities.Interfaces;
using IxvaTro.SystemMappings.Settings.Interfaces;


namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    public class ReturnTypeViewModel : TreeViewModel
    {
        #region Fields
        private IReturnTypeSettings returnTypeSettings;
        #endregion

        #region Properties
        public IReturnTypeSettings ModelReturnTypeSettings
        {
            get { return returnTypeSettings; }
            set { returnTypeSettings = value; }
        }
        #endregion
        /// <summary>
        /// Class Constructor for ReturnTypeViewModel
        /// </summary>
        /// <param name="aReturnType">ReturnTypeSettings Model</param>
        public ReturnTypeViewModel(IReturnTypeSettings aReturnType)
        {
            ModelType = ViewModelType.RETURNTYPE;

            // This reads ReturnTypeRuntime.ClassName directly, so a null settings object or a null
            // ReturnTypeRuntime throws here before anything is stored.
            Text = aReturnType.ReturnTypeRuntime.ClassName;

            ModelReturnTypeSettings = aReturnType;
        }
    }
}

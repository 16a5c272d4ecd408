using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Tree node for one method setting of a class.
    /// </summary>
    public class MethodViewModel : TreeViewModel
    {
        /// <summary>
        /// Class Constructor for MethodViewModel
        /// </summary>
        /// <param name="aMethodSettings">MethodSettings Model</param>
        public MethodViewModel(IMethodSettings aMethodSettings)
        {
            ModelType = ViewModelType.METHOD;
            Text = aMethodSettings.Name;
            Data = aMethodSettings;
            IconIndex = 16;
            SelectedIconIndex = 16;
        }
    }
}

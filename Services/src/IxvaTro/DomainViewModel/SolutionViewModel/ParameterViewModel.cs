/*
 * Tree node for one parameter's settings: the constructor keeps the settings, labels the node with
 * their Name and tags it as a PARAMETER node.
 */
using System.Windows.Forms;
using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings;
using IxvaTro.SystemMappings.Settings.Interfaces;

namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    public class ParameterViewModel : TreeViewModel
    {
        private IParameterSettings parameterSettingsModel;
        public IParameterSettings ParameterSettingsModel
        {
            get { return parameterSettingsModel; }
            set
            {
                parameterSettingsModel = value;
            }
        }

        public ParameterViewModel(IParameterSettings aParameterSettings) : base()
        {
            // The settings must not be null, since Name is read from them on the next line.
            ParameterSettingsModel = aParameterSettings;
            Text               = ParameterSettingsModel.Name;
            ModelType = ViewModelType.PARAMETER;
        }
    }
}

/*
 * A fixed tree node typed as the parameters kind and labelled "Parameters", with no behaviour of
 * its own.
 */
using IxvaTro.DomainViewModel;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class ParametersViewModel : TreeViewModel
    {
        public ParametersViewModel()
        {
            Text = "Parameters";
            ModelType = ViewModelType.PARAMETERS;
        }
    }
}

using IxvaTro.DomainViewModel;

namespace Services.DomainViewModel.SolutionViewModel
{
    /// <summary>
    /// Fixed header node for the methods of a class.
    /// </summary>
    public class MethodsViewModel : TreeViewModel
    {
        public MethodsViewModel()
        {
            Text = "Methods";
            ModelType = ViewModelType.METHODS;
        }
    }
}

/*
 * Tree node for the source files group, labelled "Source Files" with model type FILES.
 */
namespace IxvaTro.DomainViewModel.SolutionViewModel
{
    public class SourceFilesViewModel : TreeViewModel
    {
        public SourceFilesViewModel()
        {
            ModelType = ViewModelType.FILES;
            this.Text = "Source Files";
        }
    }
}

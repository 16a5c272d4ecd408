/*
 * A tree node labelled "Generated Code" of type OUTPUT that refuses label edits and adds no menu
 * options, not even the base class's.
 */
using IxvaTro.DomainViewModel;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class OutputsViewModel:TreeViewModel

    {
        public OutputsViewModel():base()
        {
            Text = "Generated Code";
            ModelType = ViewModelType.OUTPUT;
        }

        public override void ConstructMenuOptions()
        {
            
        }

        public override bool AllowEdit()
        {
            return false;
        }

    }
}

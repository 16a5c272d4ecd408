/*
 * A fixed tree node typed as the return-type header and labelled "Return Type"; it has no other
 * state or behaviour.
 */
using System;
using IxvaTro.DomainViewModel;

namespace Services.DomainViewModel.SolutionViewModel
{
    public class ReturnTypeHeaderViewModel : TreeViewModel
    {
        public ReturnTypeHeaderViewModel()
        {
            ModelType = ViewModelType.RETURNTYPEHEADER;
            Text = "Return Type";
        }
    }
}

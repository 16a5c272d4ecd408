using IxvaTro.DomainViewModel;
using IxvaTro.SystemMappings.Entities.Interfaces;

using Services.DomainViewModel.ListViewModel.Interfaces;
using Services.DomainViewModel.SolutionViewModel;

namespace Services.DomainViewModel.ListViewModel
{
    /// <summary>
    /// View Model for retrieval columns on the Query
    /// </summary>
    public class ColumnViewModel:ViewModel,IColumnViewModel 
    {
        /// <summary>
        /// Holds no state of its own; all behaviour comes from the base view model.
        /// </summary>
        public ColumnViewModel()
            : base()
        {
        }
    }
}

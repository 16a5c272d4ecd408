/*
 * Declares one row of a list view model: a settable list of column view models, a row menu, and
 * settable flags for edit, drag, drop and delete.
 */
using System.Collections.Generic;
using IxvaTro.DomainViewModel.Interfaces;

namespace Services.DomainViewModel.ListViewModel.Interfaces
{
	public interface IRowViewModel : IxvaTro.DomainViewModel.Interfaces.IViewModel
    {
        IList<IColumnViewModel> Columns { get; set; }
        IMenuItemsViewModel MenuItems { get; }
        void ConstructMenuOptions();

        bool AllowEdit { get; set; }
        bool AllowDrag { get; set; }
        bool AllowDrop { get; set; }
        bool AllowDelete { get; set; }
    }
}

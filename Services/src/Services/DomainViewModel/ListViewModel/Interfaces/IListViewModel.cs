/*
 * Declares a list view model with column names and a row collection, events for added and removed
 * rows, and a menu that ConstructMenuOptions builds.
 */
using System.Collections.Generic;

namespace Services.DomainViewModel.ListViewModel.Interfaces
{

	///////////////////////////////////////////////////////////////// 
	//
	//
	//  ListViewModel
	//
	//
    /////////////////////////////////////////////////////////////////
	public interface IListViewModel : IxvaTro.DomainViewModel.Interfaces.IViewModel
    {
        string[] ColumnNames { get; set; }
        /// <summary>
        /// Rows has no setter, so callers change rows through AddRow and RemoveRow instead of
        /// replacing the list.
        /// </summary>
        IList<IRowViewModel> Rows { get;  }
        event System.EventHandler<Services.DomainViewModel.SystemEvents.ListViewRowEventArgs> RowAdded;
        event System.EventHandler<Services.DomainViewModel.SystemEvents.ListViewRowEventArgs> RowRemoved;

        IxvaTro.DomainViewModel.Interfaces.IMenuItemsViewModel MenuItems { get; }
        void ConstructMenuOptions();
        void AddRow(IRowViewModel aModel);
        void RemoveRow(IRowViewModel aModel);
    }
}

/*
 * Event arguments carrying the row view model that a list-view event concerns. The constructor
 * sets the row, and callers can replace it later through the property.
 */
using System;
using Services.DomainViewModel.ListViewModel.Interfaces;

namespace Services.DomainViewModel.SystemEvents
{
    public class ListViewRowEventArgs : EventArgs
    {
        private IRowViewModel viewModel;

        public IRowViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; }
        }
        public ListViewRowEventArgs(IRowViewModel aRowViewModel)
        {
            ViewModel = aRowViewModel;
        }
    }
}

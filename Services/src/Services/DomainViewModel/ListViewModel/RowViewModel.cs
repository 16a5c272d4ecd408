/*
 * Describes one row of a list view: its columns, its context-menu model, and four permission flags
 * for drag, drop, edit and delete, all false until set. Most members are virtual so derived rows
 * can compute them. ConstructMenuOptions is an empty hook for subclasses to fill MenuItems.
 */
using System.Collections.Generic;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;

using Services.DomainViewModel.ListViewModel.Interfaces;

namespace Services.DomainViewModel.ListViewModel
{
    public class RowViewModel : ViewModel, IRowViewModel
    {
        private bool allowDrag;
        private bool allowDrop;
        private bool allowEdit;
        private bool allowDelete;
        private IList<IColumnViewModel> columns = new List<IColumnViewModel>();
        /// <summary>
        /// Created along with the row and exposed without a setter, so menu handlers are added to
        /// this instance rather than replacing it.
        /// </summary>
        private IMenuItemsViewModel menuItems = new MenuItemsViewModel();

        public virtual IList<IColumnViewModel> Columns
        {
            get { return columns; }
            set { columns = value; }
        }

        public IMenuItemsViewModel MenuItems
        {
            get { return menuItems; }
        }

        public virtual void ConstructMenuOptions()
        {
        }

        public virtual bool AllowEdit
        {
            get { return allowEdit; }
            set { allowEdit = value; }
        }

        public virtual bool AllowDrag
        {
            get { return allowDrag; }
            set { allowDrag = value; }
        }

        public virtual bool AllowDrop
        {
            get { return allowDrop; }
            set { allowDrop = value; }
        }

        public virtual bool AllowDelete
        {
            get { return allowDelete; }
            set { allowDelete = value; }
        }
    }
}

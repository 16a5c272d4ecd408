/*
 * Keeps view models in a BindingList so they can be data-bound, and exposes the same list as an
 * IList, an array copy, a count and an indexer that tolerates out-of-range reads.
 */
using System.Collections.Generic;
using System.ComponentModel;
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel
{
    public class ViewModelList<T> : IViewModelList<T>
        where T : IViewModel
    {
        private BindingList<T> bindingList = new BindingList<T>();

        public ViewModelList()
        {
        }

        /// <summary>
        /// Items are added in enumeration order; a null collection throws when the loop enumerates
        /// it.
        /// </summary>
        public ViewModelList(IEnumerable<T> aCollection)
            : this()
        {
            foreach (T viewModel in aCollection)
            {
                BindingList.Add(viewModel);
            }
        }

        /// <summary>
        /// Reading outside 0..Count-1 returns default(T), which is null for reference types,
        /// instead of throwing; for example, index 5 on a 3-item list returns default. Writing has
        /// no such check, so an out-of-range set throws from the list.
        /// </summary>
        public T this[int anIndex]
        {
            get
            {
                if (anIndex < ViewModels.Count && anIndex >= 0)
                {
                    return ViewModels[anIndex];
                }
                return default(T);
            }
            set { ViewModels[anIndex] = value; }
        }

        /// <summary>
        /// Copies the items into a new array, so later changes to the list do not affect the
        /// returned array.
        /// </summary>
        public T[] GetAll()
        {
            var values = new T[ViewModels.Count];
            int index = 0;
            foreach (T viewModel in BindingList)
            {
                values[index++] = viewModel;
            }
            return values;
        }

        public int Size
        {
            get { return BindingList.Count; }
        }

        public void AddViewModel(T aViewModel)
        {
            BindingList.Add(aViewModel);
        }

        public IList<T> ViewModels
        {
            get { return BindingList; }
        }

        /// <summary>
        /// Gets or sets the binding list that contains the data for this view model list.
        /// </summary>
        public BindingList<T> BindingList
        {
            get { return bindingList; }
            // Replacing the list changes what Size, ViewModels and GetAll see, because they all
            // read through this property.
            set { bindingList = value; }
        }

        public void RemoveViewModel(T aViewModel)
        {
            BindingList.Remove(aViewModel);
        }
    }
}

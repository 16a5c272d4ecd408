using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace IxvaTro.DomainViewModel.Interfaces
{

	///////////////////////////////////////////////////////////////// 
	//
	//
	//  IViewModelList: 
	//
	//
    /////////////////////////////////////////////////////////////////

    public interface IViewModelList<T> where T : IViewModel
    {
        /// <summary>
        /// Binding list for data-bound controls; ViewModels is the general list view over the same
        /// models.
        /// </summary>
        BindingList<T> BindingList { get; set; }

        /// <summary>
        /// An Array notation shortcut. Example:
        /// 
        ///     firstRef = view.ReferenceViewModels[0];
        /// 
        /// </summary>

        T this[int anIndex] { get; set; }

        /// <summary>
        /// 
        /// GetAll
        /// 
        /// </summary>

        T[] GetAll();

        /// <summary>
        /// 
        /// Size
        /// 
        /// </summary>

        int Size { get; }

        /// <summary>
        /// 
        /// ViewModels
        /// 
        /// </summary>

        IList<T> ViewModels { get; }


        /// <summary>
        /// 
        /// AddViewModel
        /// 
        /// </summary>
        /// <param name="aViewModel"></param>

        void AddViewModel(T aViewModel);


        /// <summary>
        /// 
        /// RemoveViewModel
        /// 
        /// </summary>
        /// <param name="aViewModel"></param>

        void RemoveViewModel(T aViewModel);
    }
}

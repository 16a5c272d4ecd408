/*
 * Declares a wizard page view model that links to its next and previous pages and has a settable
 * flag for whether Finish is allowed.
 */
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel.Interfaces
{
	///////////////////////////////////////////////////////////////// 
	//
	//
	//  IWizardPageViewModel
	//
	//
    /////////////////////////////////////////////////////////////////
	public interface IWizardPageViewModel : IViewModel
    {
        IWizardPageViewModel NextPage { get; set; }
        IWizardPageViewModel PreviousPage { get; set; }
        bool AllowFinish { get; set; }

    }
}

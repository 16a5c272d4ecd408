/*
 * A fixed tree node tagged with the library model type and labelled "Library", adding no behaviour
 * beyond its base.
 */
using IxvaTro.SystemMappings.Settings.Interfaces;
using IxvaTro.SystemMappings.Settings;
using IxvaTro.DomainViewModel;
using IxvaTro;

namespace IxvaTro.DomainViewModel.SolutionViewModel
{
	public class LibraryViewModel : TreeViewModel
	{
		public LibraryViewModel()
		{
			ModelType = ViewModelType.LIBRARY;
			Text = "Library";
		}
	}
}

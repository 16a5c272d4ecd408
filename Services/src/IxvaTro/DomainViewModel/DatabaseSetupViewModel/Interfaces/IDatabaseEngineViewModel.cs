/*
 * Describes a view model for choosing a database engine: a name, a description, a database type,
 * the selected provider, and a list of provider view models to pick from.
 */
using Common.Types;
using DBCommon.Common;
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel.DatabaseSetupViewModel.Interfaces
{
    public interface IDatabaseEngineViewModel : IViewModel
    {
        string DatabaseName { get; set; }
        string DatabaseDescription { get; set; }
        DatabaseType DatabaseType { get; set; }
        IDbProvider SelectedDbProvider { get; set; } 
        IViewModelList<IDatabaseProvidersViewModel> Providers { get; set; }
    }
}

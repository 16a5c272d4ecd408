/*
 * Describes one selectable provider entry, pairing a display name and description with the
 * provider object it stands for.
 */
using DBCommon.Common;
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel.DatabaseSetupViewModel.Interfaces
{
    public interface IDatabaseProvidersViewModel : IViewModel
    {
        string ProviderName { get; set; }
        string ProviderDescription { get; set; }
        IDbProvider DBProvider { get; set; }
    }
}

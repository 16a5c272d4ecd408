/*
 * Declares a view model whose only added member is database connection info that callers can read
 * and replace.
 */
using DbCommon.Interfaces;
using IxvaTro.DomainViewModel.Interfaces;

namespace IxvaTro.DomainViewModel.DatabaseSetupViewModel.Interfaces
{
    public interface IDatabaseConnectionViewModel : IViewModel
    {
        IDatabaseConnectionInfo DbConnectionInfo { get; set; }
    }
}

/*
 * Declares a database connection service that describes the available database engines and their
 * providers, lists saved connections, opens and closes one connection, and runs SQL against it,
 * returning results as DataTable objects. It also exposes Active Query Builder metadata and syntax
 * providers and a metadata container next to the open DbConnection.
 */
using System.Data;
using System.Data.Common;
using ActiveDatabaseSoftware.ActiveQueryBuilder;
using DbCommon.Interfaces;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.DatabaseSetupViewModel;
using IxvaTro.DomainViewModel.DatabaseSetupViewModel.Interfaces;
using IxvaTro.DomainViewModel.Interfaces;

namespace Services.Interfaces
{
    public interface IDatabaseConnectionService : IBusinessApplicationService
    {
        IDatabaseConnectionInfo DbConnectionInfo { get; set; }
        IViewModelList<DatabaseEngineViewModel> GetSupportedDatabaseEngines();
        IViewModelList<DatabaseProvidersViewModel> GetSupportedProvidersForDatabaseEngine(IDatabaseEngineViewModel databaseEngine);
        IViewModelList<DatabaseConnectionViewModel> GetDatabaseConnections();
        System.Collections.Generic.IList<IDatabaseConnectionInfo> GetDatabaseConnectionsList();
        /// <summary>
        /// The outcome of the attempt comes back through the out flag isConnected rather than
        /// through a return value.
        /// </summary>
        void Connect( IDatabaseConnectionInfo dbConnectionInfo, out bool isConnected );
        void CloseConnection();
        BaseMetadataProvider MetadataProvider { get; }
        BaseSyntaxProvider SyntaxProvider { get; }
        MetadataContainer MetadataContainer { get;}
        DbConnection DbConnection { get; }
        DataTable GetResultTable(string sqlQuery);
        DataTable ExecuteQuery( IDbCommand command );
        DataTable GetSchemaTable(string sqlText);
        DataTable GetSchema(string schemaCollectionName);
        IDbCommand CreateCommand();
    }
}

using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.OracleClient;

using Common;
using Common.Types;

using ActiveDatabaseSoftware.ActiveQueryBuilder;

using IxvaTro.DomainViewModel.DatabaseSetupViewModel;
using IxvaTro.DomainViewModel.DatabaseSetupViewModel.Interfaces;
using IxvaTro.DomainViewModel;
using IxvaTro.DomainViewModel.Interfaces;
using DbCommon;
using DbCommon.Interfaces;
using DBCommon;
using DBCommon.Common;
using BusinessServices;
using EventFramework.IxvaTro;
using EventFramework.IxvaTro.SystemEvents;
using EventFramework.IxvaTro.InProcessEvents;

using MySql.Data.MySqlClient;


using BusinessServices.StorageService.Interfaces;

using Services.Interfaces;

namespace Services.DatabaseServices
{
    /// <summary>
    /// This is the core Database service.  Provides all services to connect to a database
    /// load meta data, produce result schema, produce result set, and to enumerate the database providers
    /// that are supported.
    /// </summary>
    public class DatabaseConnectionService : BusinessApplicationService, IDatabaseConnectionService
    {
        /// <summary>
        /// The dbConnectionInfo contains the database connection information from our connection dialogs.
        /// </summary>
        private IDatabaseConnectionInfo dbConnectionInfo;

        /// <summary>
        /// The interface to a DbConnection
        /// </summary>
        private DbConnection dbConnection;

        /// <summary>
        /// The member object of Metadata we are to use for this ApplicationService instance
        /// </summary>
        private BaseMetadataProvider metaDataProvider;

        /// <summary>
        /// The member object of SyntaxProvider we are to use for this ApplicationService instance
        /// </summary>
        private BaseSyntaxProvider syntaxDataProvider;

        /// <summary>
        /// The reference to our metadataContainer that holds all of our data base 
        /// metadata information.  (table, colums, types, etc.)
        /// </summary>
        private MetadataContainer metadataContainer;

        /// <summary>
        /// Holds the reference to the dbProvider we will use for creating database information.
        /// </summary>
        private IDbProvider databaseProvider;

        /// <summary>
        /// A public accessor to the IDbProvider for this Database service.
        /// </summary>
        public IDbProvider DatabaseProvider
        {
            get { return databaseProvider; }
            set { databaseProvider = value; }
        }

        /// <summary>
        /// A public accessor to the MetaDataContainer we will use.
        /// </summary>
        public MetadataContainer MetadataContainer
        {
            get { return metadataContainer; }
            set { metadataContainer = value; }
        }

        /// <summary>
        /// Accessor and MutatorMethod for new maximum record count for Query Result sets.
        /// </summary>
        public static int QUERY_MAX_RECORDS = 1000;

        /// <summary>
        /// Holds the list of column names in resultTable, used to keep track of column names that would be doubles
        /// in the result set. 
        /// Example:  If we had a query with this select statement: SELECT ID, NAME, STATUS, QUANTITY, 
        /// PARTS.NAME, and we did not alias Parts.Name as something else, we would
        /// have two columns with NAME returned in the DataTable and this would cause an error because the Columns collection 
        /// would not be allow to be "unique".
        /// </summary>
        private Dictionary<string, int> columnNameDictionary = new Dictionary<string, int>();

        /// <summary>
        /// The Class Constructor:  Creates a new instance of DatabaseConnectionService
        /// </summary>
        public DatabaseConnectionService() : base("DatabaseConnectionService")
        {
        }

        #region IApplicationService Members

        /// <see cref="BusinessServices.ApplicationService.IsSingleton">see ApplicationService.IsSingleton</see>
        public override bool IsSingleton
        {
            get { return true; }
        }

        /// <see cref="BusinessServices.ApplicationService.InitService">see ApplicationService.InitService</see>
        public override void InitService()
        {
        }

        /// <see cref="BusinessServices.ApplicationService.StopService">see ApplicationService.StopService</see>
        public override void StopService()
        {
        }

        #endregion

        #region IDatabaseConnection Members

        /// <summary>
        /// Accessor-Mutator Method for the DbConnection.
        /// </summary>
        /// <value></value>
        public DbConnection DbConnection
        {
            get { return dbConnection; }
            set { dbConnection = value; }
        }

        /// <summary>
        /// Accessor-Mutator Method for the database metadataProvider
        /// </summary>
        /// <value></value>
        public BaseMetadataProvider MetadataProvider
        {
            get { return metaDataProvider; }
            private set { metaDataProvider = value; }
        }

        /// <summary>
        /// Accessor-Mutator Method for the database SyntaxProvider.
        /// </summary>
        /// <value></value>
        public BaseSyntaxProvider SyntaxProvider
        {
            get { return syntaxDataProvider; }
            private set { syntaxDataProvider = value; }
        }

        /// <summary>
        /// Connects to the database described by dbConnectionInfo.  isConnected is true on success, otherwise false.
        /// </summary>
        /// <param name="dbConnectionInfo">the connection details, including connection string, database type and provider.</param>
        /// <param name="isConnected">The boolean, by reference, that is returned to indicate the success of the operation.</param>
        public void Connect(IDatabaseConnectionInfo dbConnectionInfo, out bool isConnected)
        {
            try
            {
                // Set first so that every successful path ends with true; only the catch below
                // turns it to false.
                isConnected = true;

                SystemEvent setStatusMessageEvent = new SystemEvent("Info");
                setStatusMessageEvent.AddArgument("Message", "Connecting to Database...");
                // The wait cursor is reset only on the success path, so after a failure it stays
                // as is until something else changes it.
                Cursor.Current = Cursors.WaitCursor;
                PublishSubscribeManager.GetService().Publish(setStatusMessageEvent);

                DbConnectionInfo = dbConnectionInfo;
    
                // The provider has to be set before dispatch, because the SQL Server and Oracle
                // branches instantiate their connection type from DatabaseProvider.DbMetadata.
                DatabaseProvider = dbConnectionInfo.ConnectionProvider;

                // A database type not listed here opens no new connection, and the previous
                // MetadataProvider, or null, is then used below.
                if (dbConnectionInfo.DatabaseType == DatabaseType.MSSql)
                {
                    ConnectToMSSQL(dbConnectionInfo.ConnectionString);
                }
                else if (dbConnectionInfo.DatabaseType == DatabaseType.MSAccess)
                {
                    ConnectToAccess(dbConnectionInfo.ConnectionString);
                }
                else if (dbConnectionInfo.DatabaseType == DatabaseType.Oracle)
                {
                    ConnectToOracleMS(dbConnectionInfo.ConnectionString);
                }
                else if (dbConnectionInfo.DatabaseType == DatabaseType.MySql)
                {
                    ConnectToMySql(dbConnectionInfo.ConnectionString);
                }
                else if (dbConnectionInfo.DatabaseType == DatabaseType.OleDb)
                {
                    ConnectToOleDb(dbConnectionInfo.ConnectionString);
                }
                else if (dbConnectionInfo.DatabaseType == DatabaseType.Odbc)
                {
                    ConnectToOdbc(dbConnectionInfo.ConnectionString);
                }

                // Each ConnectToXXX method opens DbConnection and sets MetadataProvider and
                // SyntaxProvider, so this call depends on that dispatch having run.
                MetadataProvider.Connect();

                // The previous container is disposed before it is replaced, so reconnecting does
                // not keep the old metadata alive.
                if (MetadataContainer != null)
                {
                    MetadataContainer.Dispose();
                }

                MetadataContainer = new MetadataContainer(null, new BaseSQLContext(null));
                // The relation-loading setting must be applied before LoadMetadataByFilter, which
                // reads it.
                MetadataContainer.LoadMetadataRelations = !DbConnectionInfo.DisableLoadMetadataRelations;
                MetadataContainer.SQLContext.MetadataProvider = MetadataProvider;
                MetadataContainer.SQLContext.SyntaxProvider = SyntaxProvider;

                setStatusMessageEvent = new SystemEvent("Info");
                setStatusMessageEvent.AddArgument("Message", "Loading Database Metadata...");
                PublishSubscribeManager.GetService().Publish(setStatusMessageEvent);

                // An empty filter loads metadata for every object the provider reports, which can
                // be slow on large databases.
                MetadataContainer.LoadMetadataByFilter(new MetadataFilter(), null);

                // Subscribers receive the open DbConnection itself along with the connection
                // details.
                DatabaseConnectionSystemEvent dbConnectionEvent = new DatabaseConnectionSystemEvent("Database.Connected", dbConnectionInfo.ConnectionString, dbConnectionInfo.ConnectionName, dbConnectionInfo.DatabaseType, DbConnection, dbConnectionInfo.ConnectionProvider, dbConnectionInfo.DisableLoadMetadataRelations);
                dbConnectionEvent.ApplicationSenderID = this.Name;

                PublishSubscribeManager.GetService().Publish(dbConnectionEvent);

                Cursor.Current = Cursors.Default;

                setStatusMessageEvent = new SystemEvent("Info");
                setStatusMessageEvent.AddArgument("Message", "Ready");
                PublishSubscribeManager.GetService().Publish(setStatusMessageEvent);

        	}
			catch(Exception exception)
			{
                // Every exception, including one from opening the connection or loading metadata,
                // is reported only through isConnected and an info message; none is rethrown.
                isConnected = false;
                WriteInfoMessage("Connection failed: " + exception.Message);
			}
        }

        #region connectToXXX methods
        private void ConnectToOdbc(string connectionString)
        {
            DbConnection = new OdbcConnection(connectionString);

            DbConnection.Open();

            MetadataProvider = new ODBCMetadataProvider();
            ((ODBCMetadataProvider)MetadataProvider).Connection = (OdbcConnection)DbConnection;

            SyntaxProvider = new SQL92SyntaxProvider();

        }
        private void ConnectToOleDb(string connectionString)
        {
            DbConnection = new OleDbConnection(connectionString);

            DbConnection.Open();

            MetadataProvider = new OLEDBMetadataProvider();
            ((OLEDBMetadataProvider)MetadataProvider).Connection = (OleDbConnection)DbConnection;

            SyntaxProvider = new SQL92SyntaxProvider();
        }

        /// <summary>
        /// Access opens through OLE DB like ConnectToOleDb; only the syntax provider differs.
        /// </summary>
        private void ConnectToAccess(string connectionString)
        {
            DbConnection = new OleDbConnection(connectionString);

            DbConnection.Open();

            MetadataProvider = new OLEDBMetadataProvider();
            ((OLEDBMetadataProvider)MetadataProvider).Connection = (OleDbConnection)DbConnection;

            SyntaxProvider = new MSAccessSyntaxProvider();
        }

        private void ConnectToMSSQL(string connectionString)
        {
            // The SQL Server connection type comes from provider configuration; the cast below
            // needs an SqlConnection, otherwise it throws and Connect reports failure.
            DbConnection = Activator.CreateInstance(DatabaseProvider.DbMetadata.ConnectionType) as DbConnection;
            DbConnection.ConnectionString = connectionString;
            DbConnection.Open();

            MetadataProvider = new MSSQLMetadataProvider();
            ((MSSQLMetadataProvider)MetadataProvider).Connection = (SqlConnection)DbConnection;

            SyntaxProvider = new MSSQLSyntaxProvider();
        }

        private void ConnectToOracleMS(string connectionString)
        {
            // The Oracle connection type also comes from provider configuration and must be
            // System.Data.OracleClient's OracleConnection for the cast below to succeed.
            DbConnection = Activator.CreateInstance(DatabaseProvider.DbMetadata.ConnectionType) as DbConnection;

            DbConnection.ConnectionString = connectionString;
            DbConnection.Open();

            MetadataProvider = new OracleMetadataProvider();
            ((OracleMetadataProvider)MetadataProvider).Connection = (OracleConnection)DbConnection;

            SyntaxProvider = new OracleSyntaxProvider();
        }

        private void ConnectToMySql(string connectionString)
        {
            DbConnection = new MySqlConnection(connectionString);

            DbConnection.Open();

            MetadataProvider = new MySQLMetadataProvider();
            ((MySQLMetadataProvider)MetadataProvider).Connection = (MySqlConnection)DbConnection;

            SyntaxProvider = new MySQLSyntaxProvider();
        }
        #endregion

        /// <summary>
        /// Gets the Supported Database Engines.
        /// </summary>
        /// <returns></returns>
        public IViewModelList<DatabaseEngineViewModel> GetSupportedDatabaseEngines()
        {
            IViewModelList<DatabaseEngineViewModel> supportedList = new ViewModelList<DatabaseEngineViewModel>();

            DatabaseEngineViewModel supportedOracle = new DatabaseEngineViewModel();
            supportedOracle.DatabaseName = "Oracle";
            supportedOracle.DatabaseType = DatabaseType.Oracle;
            supportedOracle.DatabaseDescription = "Oracle 8i, 9i, 10g, 11g";
            supportedList.AddViewModel(supportedOracle);

            DatabaseEngineViewModel supportedSqlServer = new DatabaseEngineViewModel();
            supportedSqlServer.DatabaseName = "MS SQL Server";
            supportedSqlServer.DatabaseType = DatabaseType.MSSql;
            supportedSqlServer.DatabaseDescription = "SQL Server 2000 and 2005";
            supportedList.AddViewModel(supportedSqlServer);

            DatabaseEngineViewModel supportedAccess = new DatabaseEngineViewModel();
            supportedAccess.DatabaseName = "MS Access";
            supportedAccess.DatabaseDescription = "MS Access";
            supportedAccess.DatabaseType = DatabaseType.MSAccess;
            supportedList.AddViewModel(supportedAccess);

            DatabaseEngineViewModel supportedMySql = new DatabaseEngineViewModel();
            supportedMySql.DatabaseName = "MySql";
            supportedMySql.DatabaseType = DatabaseType.MySql;
            supportedMySql.DatabaseDescription = "MySql 6.0";
            supportedList.AddViewModel(supportedMySql);

            DatabaseEngineViewModel supportedOleDb = new DatabaseEngineViewModel();
            supportedOleDb.DatabaseName = "OleDb";
            supportedOleDb.DatabaseType = DatabaseType.OleDb;
            supportedOleDb.DatabaseDescription = "OleDb Data Source";
            supportedList.AddViewModel(supportedOleDb);

            DatabaseEngineViewModel supportedSqlOdbc = new DatabaseEngineViewModel();
            supportedSqlOdbc.DatabaseName = "Odbc";
            supportedSqlOdbc.DatabaseType = DatabaseType.Odbc;
            supportedSqlOdbc.DatabaseDescription = "Odbc Data Source";
            supportedList.AddViewModel(supportedSqlOdbc);

            return supportedList;
        }

        /// <summary>
        /// Gets the Supported Providers for the passed in DatabaseType
        /// </summary>
        /// <returns></returns>
        public IViewModelList<DatabaseProvidersViewModel> GetSupportedProvidersForDatabaseEngine(IDatabaseEngineViewModel databaseEngine)
        {
            IViewModelList<DatabaseProvidersViewModel> supportedList = new ViewModelList<DatabaseProvidersViewModel>();
          
            // A null engine gives an empty list rather than an exception.
            if (databaseEngine == null)
                return supportedList;

            IList<IDbProvider> providerList = DbProviderConfigurationManager.GetDbProvidersForDb(databaseEngine.DatabaseType);

            foreach (IDbProvider dbProvider in providerList)
            {
                DatabaseProvidersViewModel entry = new DatabaseProvidersViewModel();
                entry.ProviderName = dbProvider.DbMetadata.ProductName;
                entry.DBProvider = dbProvider;
                // The provider is stored both as DBProvider and as the generic Data slot.
                entry.Data = dbProvider;
                supportedList.AddViewModel(entry);
            }

            return supportedList;
        }

        /// <summary>
        /// Gets the Database Connections.
        /// </summary>
        /// <returns></returns>
        public IViewModelList<DatabaseConnectionViewModel> GetDatabaseConnections()
        {
            // Always returns an empty list.
            IViewModelList<DatabaseConnectionViewModel> dbConnectionViewModel = new ViewModelList<DatabaseConnectionViewModel>();

            return dbConnectionViewModel;
        }

        /// <summary>
        /// Tells the Database Service to add the database connection with above information
        /// </summary>
        /// <param name="connectionName"></param>
        /// <param name="connectionString"></param>
        /// <param name="dbType"></param>
        /// <param name="providerId"></param>
        public void AddDatabaseConnection(string connectionName, string connectionString, DatabaseType dbType, string providerId)
        {
            DatabaseConnectionInfo dbConnectionInfo = new DatabaseConnectionInfo();
            dbConnectionInfo.ConnectionName = connectionName;
            dbConnectionInfo.ConnectionString = connectionString;
            dbConnectionInfo.DatabaseType = dbType;
            dbConnectionInfo.ConnectionProvider = DbProviderConfigurationManager.GetDbProvider(providerId);

            // The view model is built and then dropped; no connection is stored anywhere.
            DatabaseConnectionViewModel dbConnectionViewModel = new DatabaseConnectionViewModel();
            dbConnectionViewModel.DbConnectionInfo = dbConnectionInfo;
        }

        /// <summary>
        /// Creates a new DbCommand object and returns that to the caller.
        /// </summary>
        /// <returns></returns>
        public IDbCommand CreateCommand()
        {
            return DatabaseProvider.CreateCommand();
        }

        /// <summary>
        /// Creates a new DbDataAdapter object and returns that to the caller.
        /// </summary>
        public IDbDataAdapter CreateDataAdapter()
        {
            return DatabaseProvider.CreateDataAdapter();
        }

        /// <summary>
        /// Gets the Command for the db connection given the sqlTextString
        /// </summary>
        /// <param name="sqlText">the query from SQL statement or stored procedure name</param>
        /// <param name="schemaOnly">if true, we load only schema</param>
        /// <returns></returns>
        public IDbCommand GetCommand(string sqlText, bool schemaOnly)
        {
            // The schemaOnly argument does not change the command that is built.
            IDbCommand command = null;

            if (string.IsNullOrEmpty(sqlText))
                return null;

                command = CreateCommand();
                command.Connection = DbConnection;
                // Timeout is fixed at 30 seconds, whatever the provider's default.
                command.CommandTimeout = 30;
                command.CommandText = sqlText;

                return command;
        }

        /// <summary>
        /// Gets the result table for a given query and returns it to the caller
        /// </summary>
        /// <param name="sqlQuery"></param>
        /// <returns></returns>
        public DataTable GetResultTable(string sqlQuery)
        {
            DataTable resultTable = new DataTable();
            // Cleared on each call so duplicate-name suffixes restart at _1 for every query.
            columnNameDictionary.Clear();

            if (string.IsNullOrEmpty(sqlQuery))
                return new DataTable();
          
            IDataReader reader = null;
            IDbCommand sqlCommand = null;

            #region Schema Table
            // Columns come from a schema-only run first, so the table has typed columns before any
            // row is read.
            DataTable schemaTable = GetSchemaTable(sqlQuery);

            if(schemaTable != null)
            {
                try
                {
                    foreach (DataRow resultRow in schemaTable.Rows)
                    {
                        AddColumnToResultTable(resultTable, (string)resultRow["COLUMNNAME"], (Type)resultRow["DATATYPE"]);
                    }

                    // The query is executed a second time here, this time to read rows; this read
                    // has no row limit, unlike ExecuteQuery.
                    sqlCommand = GetCommand(sqlQuery, false);

                    reader = sqlCommand.ExecuteReader();

                    while (reader.Read())
                    {
                        DataRow resultRow = resultTable.NewRow();

                        // Values are copied by position, which relies on the reader returning
                        // columns in schema-table order.
                        for (int index = 0; index < resultTable.Columns.Count; index++)
                            resultRow[index] = reader[index];

                        resultTable.Rows.Add(resultRow);
                    }
                }
                finally
                {
                    if(!(reader == null))
                    {
                        reader.Close();
                        reader.Dispose();
                    }
                }
            }
            #endregion

            return resultTable;
        }

        private void AddColumnToResultTable(DataTable resultTable, string columnName, Type dataType)
        {
            string uniqueColumnName = columnName;
           
            if (columnNameDictionary.ContainsKey(uniqueColumnName))
            {
                // The counter counts earlier duplicates, so the names NAME, NAME and NAME become
                // NAME, NAME_1 and NAME_2.
                columnNameDictionary[columnName]++;

                uniqueColumnName = columnName + "_" + columnNameDictionary[columnName];
            }
            else
            {
                // The first occurrence keeps its own name and starts the counter at 0.
                columnNameDictionary.Add(columnName, 0);
            }

            DataColumn column = resultTable.Columns.Add(uniqueColumnName);
            column.DataType = dataType;        
        }

        /// <summary>
        /// Gets the schema table for a given query and returns it to the caller.
        /// </summary>
        /// <param name="sqlText"></param>
        /// <returns></returns>
        public DataTable GetSchemaTable(string sqlText)
        {
            DataTable dataSchema = null; 
            IDataReader reader = null;

            if (string.IsNullOrEmpty(sqlText))
                return new DataTable();

            try
            {
                // SchemaOnly returns column metadata without fetching rows.
                reader = GetCommand(sqlText, true).ExecuteReader(CommandBehavior.SchemaOnly);

                if (reader != null)
                {
                    dataSchema = reader.GetSchemaTable();
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
            return dataSchema;
        }

        /// <summary>
        /// Gets the named schema collection of the connection and returns it to the caller.
        /// </summary>
        /// <param name="schemaCollectionName"></param>
        /// <returns></returns>
        public DataTable GetSchema(string schemaCollectionName)
        {
            DataTable dataSchema = null;

            if (string.IsNullOrEmpty(schemaCollectionName))
                return new DataTable();

            // Throws if no connection has been made yet.
            dataSchema = DbConnection.GetSchema(schemaCollectionName);
  
            return dataSchema;
        }

        /// <summary>
        /// Returns a list of IDatabaseConnectionInfo objects
        /// </summary>
        public IList<IDatabaseConnectionInfo> GetDatabaseConnectionsList()
        {
            IAppConfigService configService = ServiceManager.GetService<IAppConfigService>("AppConfigService");

            IList<IDatabaseConnectionInfo> dbConnectionInfo = configService.GetRecentDatabaseConnections();

            return dbConnectionInfo;
        }

        /// <summary>
        /// Closes the current database connection.
        /// </summary>
        public void CloseConnection()
        {
            if (DbConnection != null && DbConnection.State != ConnectionState.Closed)
                DbConnection.Close();

            if (MetadataContainer != null)
                MetadataContainer.Clear();

            if (SyntaxProvider != null)
                SyntaxProvider.Dispose();

            // The check is on MetadataContainer, yet the call is on MetadataProvider; both are set
            // together by Connect.
            if (MetadataContainer != null)
                MetadataProvider.Disconnect();

            SystemEvent databaseClosedEvent = new SystemEvent("Database.Closed", this.GetType().Name);
            PublishSubscribeManager.GetService().Publish(databaseClosedEvent);
        }

        /// <summary>
        /// Runs the given command and returns a DataTable containing the result.
        /// </summary>
        /// <param name="command">the command holding the SQL statement or stored procedure name</param>
        /// <returns></returns>
        public DataTable ExecuteQuery(IDbCommand command)
        {
            DbDataAdapter dataAdapter = DatabaseProvider.CreateDataAdapter() as DbDataAdapter;

            // Row-level fill errors are reported as status messages through this handler.
            dataAdapter.FillError += new FillErrorEventHandler(dataAdapter_FillError);

            DataTable resultTable = new DataTable();

            try
            {
                SystemEvent setStatusMessageEvent = new SystemEvent("Info");
                setStatusMessageEvent.AddArgument("Message", "Executing Query");
                PublishSubscribeManager.GetService().Publish(setStatusMessageEvent);

                // The connection is reopened here if it was closed, even when the command turns
                // out to be null.
                if (DbConnection.State != ConnectionState.Open)
                    DbConnection.Open();

                if (command == null)
                    return new DataTable();

                dataAdapter.SelectCommand = command as DbCommand;
                dataAdapter.SelectCommand.CommandTimeout = 30;
                dataAdapter.SelectCommand.Connection = this.DbConnection;

                // Reads at most QUERY_MAX_RECORDS rows, 1000 by default, starting at record 0.
                dataAdapter.Fill(0, DatabaseConnectionService.QUERY_MAX_RECORDS, resultTable);

                setStatusMessageEvent = new SystemEvent("Info");
                setStatusMessageEvent.AddArgument("Message", "Query Succeeded");
                PublishSubscribeManager.GetService().Publish(setStatusMessageEvent);
            }
            catch (Exception exception)
            {
                SystemEvent setStatusMessageEvent = new SystemEvent("Error");
                ErrorMessage message = new ErrorMessage(string.Empty, exception.Message, 0, 0, string.Empty);
                setStatusMessageEvent.AddArgument("ErrorMessage", message);
                PublishSubscribeManager.GetService().Publish(setStatusMessageEvent);
            }
            finally
            {
                // "Ready" is published on every path, including the early return for a null
                // command.
                SystemEvent setStatusMessageEvent = new SystemEvent("Info");
                setStatusMessageEvent.AddArgument("Message", "Ready");
                PublishSubscribeManager.GetService().Publish(setStatusMessageEvent);

                dataAdapter.Dispose();
            }
            return resultTable;
        }

        private void dataAdapter_FillError(object sender, FillErrorEventArgs e)
        {
            SystemEvent setStatusMessageEvent = new SystemEvent("Info");
            setStatusMessageEvent.AddArgument("Message", "Query Failed: " + e.Errors.Message);
            PublishSubscribeManager.GetService().Publish(setStatusMessageEvent);
        }
        #endregion

        public IDatabaseConnectionInfo DbConnectionInfo
        {
            get { return dbConnectionInfo; }
            set { dbConnectionInfo = value; }
        }
    }
}

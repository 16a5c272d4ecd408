/*
 * Builds a fixed registry of five ADO.NET providers once, in the static constructor, and answers
 * lookups against it. Each registration wraps a DbMetadata in a DbProvider and records the
 * database engines it serves, so the providers list and the engines dictionary hold the same
 * providers. Nothing outside the static constructor adds or removes entries, so after type
 * initialization both collections are only read. Lookups go by stored id or by engine, or return
 * the whole list in registration order.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;

using Common.Types;
using DBCommon.Common;

namespace DbCommon
{
    /// <summary>
    /// The ADO.NET providers the studio connects through, one entry each, found by the stable id a
    /// project file stores or by the database engines they serve.
    /// </summary>
    public class DbProviderConfigurationManager
    {
        #region Fields
        private const string MySqlAssembly = "MySql.Data";

        /// <summary>
        /// Registration order is kept: SqlClient, OleDb, Odbc, OracleClient, MySQL; every lookup
        /// returns matches in this order.
        /// </summary>
        private static readonly List<IDbProvider> providers = new List<IDbProvider>();

        /// <summary>
        /// Keyed by provider instance; DbProvider does not override Equals, so keys match by
        /// reference, and only the instances in providers are ever keys.
        /// </summary>
        private static readonly Dictionary<IDbProvider, DatabaseType[]> engines = new Dictionary<IDbProvider, DatabaseType[]>();
        #endregion

        #region Constructors
        static DbProviderConfigurationManager()
        {
            Add(new DbMetadata("System.Data.SqlClient", "SqlClient Data Provider", typeof(SqlConnection).Assembly.FullName,
                typeof(SqlConnection), typeof(SqlCommand), typeof(SqlParameter), typeof(SqlDataAdapter), typeof(SqlCommandBuilder),
                "DeriveParameters", typeof(System.Data.SqlDbType), "SqlDbType", "IsNullable", "@", typeof(SqlException),
                true, true, "Number", null, DatabaseType.MSSql), DatabaseType.MSSql);
            // The OleDb provider is registered for two engines, so lookups for OleDb and for
            // MSAccess both return it.
            Add(new DbMetadata("System.Data.OleDb", "OleDb Data Provider", typeof(OleDbConnection).Assembly.FullName,
                typeof(OleDbConnection), typeof(OleDbCommand), typeof(OleDbParameter), typeof(OleDbDataAdapter), typeof(OleDbCommandBuilder),
                "DeriveParameters", typeof(OleDbType), "OleDbType", "IsNullable", "?", typeof(OleDbException),
                false, false, "ErrorCode", null, DatabaseType.OleDb), DatabaseType.OleDb, DatabaseType.MSAccess);
            Add(new DbMetadata("System.Data.Odbc", "Odbc Data Provider", typeof(OdbcConnection).Assembly.FullName,
                typeof(OdbcConnection), typeof(OdbcCommand), typeof(OdbcParameter), typeof(OdbcDataAdapter), typeof(OdbcCommandBuilder),
                "DeriveParameters", typeof(OdbcType), "OdbcType", "IsNullable", "?", typeof(OdbcException),
                false, false, "Errors[0].SQLState", null, DatabaseType.Odbc), DatabaseType.Odbc);
            Add(new DbMetadata("System.Data.OracleClient", "OracleClient Data Provider", typeof(OracleConnection).Assembly.FullName,
                typeof(OracleConnection), typeof(OracleCommand), typeof(OracleParameter), typeof(OracleDataAdapter), typeof(OracleCommandBuilder),
                "DeriveParameters", typeof(OracleType), "OracleType", "IsNullable", ":", typeof(OracleException),
                false, true, "Code", null, DatabaseType.Oracle), DatabaseType.Oracle);
            // The MySQL entry is registered even when MySql.Data cannot be found; its types are
            // then null, and its AssemblyName is the short name rather than a full assembly name
            // as the other entries hold.
            Add(new DbMetadata("MySql.Data.MySqlClient", "MySQL Connector/NET", MySqlAssembly,
                MySqlType("MySqlConnection"), MySqlType("MySqlCommand"), MySqlType("MySqlParameter"), MySqlType("MySqlDataAdapter"),
                MySqlType("MySqlCommandBuilder"), "DeriveParameters", MySqlType("MySqlDbType"), "MySqlDbType", "IsNullable", "@",
                MySqlType("MySqlException"), true, true, "Number", null, DatabaseType.MySql), DatabaseType.MySql);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Every configured provider.
        /// </summary>
        public IList<IDbProvider> GetAllDbProviders()
        {
            // Returns a copy, so callers may change the list without touching the registry; the
            // provider objects themselves are shared.
            return new List<IDbProvider>(providers);
        }

        /// <summary>
        /// The provider stored under the id, or null when no provider has that id.
        /// </summary>
        public static IDbProvider GetDbProvider(string providerId)
        {
            // List.Find returns the first match or null; ids are compared ordinally and
            // case-sensitively, so "system.data.sqlclient" finds nothing.
            return providers.Find(provider => provider.DbMetadata.ProviderId == providerId);
        }

        /// <summary>
        /// The providers that connect to the database engine.
        /// </summary>
        public static IList<IDbProvider> GetDbProvidersForDb(DatabaseType databaseType)
        {
            // Every provider gets its engines entry beside it in Add, so the indexer finds one
            // each time. E.g. MSAccess yields only the OleDb provider; an engine that no provider
            // lists yields an empty list, not null.
            return providers.FindAll(provider => Array.IndexOf(engines[provider], databaseType) >= 0);
        }

        /// <summary>
        /// Adds to both collections together; a provider in providers without an engines entry
        /// would make GetDbProvidersForDb throw KeyNotFoundException.
        /// </summary>
        private static void Add(IDbMetadata metadata, params DatabaseType[] databaseTypes)
        {
            IDbProvider provider = new DbProvider(metadata);
            providers.Add(provider);
            engines.Add(provider, databaseTypes);
        }

        /// <summary>
        /// MySQL's types live in MySql.Data, which the parts that connect reference; they are
        /// found by name so that this library does not depend on it.
        /// </summary>
        private static Type MySqlType(string name)
        {
            // With throwOnError false, a type or assembly that cannot be found gives null instead
            // of an exception; e.g. "MySqlCommand" becomes "MySql.Data.MySqlClient.MySqlCommand,
            // MySql.Data".
            return Type.GetType("MySql.Data.MySqlClient." + name + ", " + MySqlAssembly, false);
        }
        #endregion
    }
}

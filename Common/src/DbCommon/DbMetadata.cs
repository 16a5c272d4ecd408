/*
 * Holds one ADO.NET provider's description as values fixed at construction: its id and names, the
 * types of its connection, command, parameter, adapter, command builder and exception, and its
 * rules for parameter names and error codes. The configuration manager builds one per provider and
 * wraps it in a DbProvider, which creates commands and adapters from the types held here.
 */
using System;

using Common.Types;

namespace DBCommon.Common
{
    /// <summary>
    /// The metadata of one ADO.NET provider, as the provider configuration declares it.
    /// </summary>
    [Serializable()]
    public class DbMetadata : IDbMetadata
    {
        #region Constructors
        /// <summary>
        /// No argument is checked: any Type may be null, as the MySQL entry's types are when
        /// MySql.Data cannot be found, and the problem shows only when a DbProvider instantiates
        /// it.
        /// </summary>
        public DbMetadata(string providerId, string productName, string assemblyName, Type connectionType,
            Type commandType, Type parameterType, Type dataAdapterType, Type commandBuilderType,
            string commandBuilderDeriveParametersMethod, Type parameterDbType, string parameterDbTypeProperty,
            string parameterIsNullableProperty, string parameterNamePrefix, Type exceptionType,
            bool useParameterNamePrefixInParameterCollection, bool useParameterPrefixInSql,
            string errorCodeExceptionExpression, string[] errorCodes, DatabaseType databaseType)
        {
            ProviderId = providerId;
            ProductName = productName;
            AssemblyName = assemblyName;
            ConnectionType = connectionType;
            CommandType = commandType;
            ParameterType = parameterType;
            DataAdapterType = dataAdapterType;
            CommandBuilderType = commandBuilderType;
            CommandBuilderDeriveParametersMethod = commandBuilderDeriveParametersMethod;
            ParameterDbType = parameterDbType;
            ParameterDbTypeProperty = parameterDbTypeProperty;
            ParameterIsNullableProperty = parameterIsNullableProperty;
            ParameterNamePrefix = parameterNamePrefix;
            ExceptionType = exceptionType;
            UseParameterNamePrefixInParameterCollection = useParameterNamePrefixInParameterCollection;
            UseParameterPrefixInSql = useParameterPrefixInSql;
            ErrorCodeExceptionExpression = errorCodeExceptionExpression;
            // The array is stored as given, not copied; the configuration manager passes null for
            // every provider.
            ErrorCodes = errorCodes;
            DatabaseType = databaseType;
        }
        #endregion

        #region Properties
        public string ProviderId { get; private set; }

        public string ProductName { get; private set; }

        public string AssemblyName { get; private set; }

        public Type ConnectionType { get; private set; }

        public Type CommandType { get; private set; }

        public Type ParameterType { get; private set; }

        public Type DataAdapterType { get; private set; }

        public Type CommandBuilderType { get; private set; }

        /// <summary>
        /// A method name, not a delegate: "DeriveParameters" for every provider the configuration
        /// manager registers.
        /// </summary>
        public string CommandBuilderDeriveParametersMethod { get; private set; }

        public Type ParameterDbType { get; private set; }

        /// <summary>
        /// The name of the property on ParameterType that takes a value of ParameterDbType, e.g.
        /// "SqlDbType" with System.Data.SqlDbType for SqlClient.
        /// </summary>
        public string ParameterDbTypeProperty { get; private set; }

        public string ParameterIsNullableProperty { get; private set; }

        public string ParameterNamePrefix { get; private set; }

        public Type ExceptionType { get; private set; }

        /// <summary>
        /// True for SqlClient and MySQL, false for OleDb, Odbc and OracleClient as the
        /// configuration manager registers them.
        /// </summary>
        public bool UseParameterNamePrefixInParameterCollection { get; private set; }

        /// <summary>
        /// True for SqlClient, OracleClient and MySQL; false for OleDb and Odbc, whose prefix is
        /// "?".
        /// </summary>
        public bool UseParameterPrefixInSql { get; private set; }

        /// <summary>
        /// A member path on ExceptionType, such as "Number" for SqlClient, "Code" for OracleClient
        /// or "Errors[0].SQLState" for Odbc.
        /// </summary>
        public string ErrorCodeExceptionExpression { get; private set; }

        public string[] ErrorCodes { get; private set; }

        public DatabaseType DatabaseType { get; private set; }
        #endregion
    }
}

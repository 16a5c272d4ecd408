using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using ActiveDatabaseSoftware.ActiveQueryBuilder;
using Common.Types;
using Common.Utilities;
using DBCommon.Common;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.Interfaces;

namespace Services.QueryParserService
{
    /// <summary>
    /// Parses a stored procedure name: its parameters come from the procedure's metadata on the
    /// current connection, its columns from a schema-only run of the procedure.
    /// </summary>
    public class StoredProcQueryParser : QueryParser
    {
        private IList<IDatabaseParameterField> parameterFields = new List<IDatabaseParameterField>();

        private IDatabaseConnectionService DbConnectionService
        {
            get
            {
                return ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService");
            }
        }

        public StoredProcQueryParser()
        {
        }

        public StoredProcQueryParser(TryGetQuery del) : this()
        {
            GetExistingQuery = del;
        }

        /// <summary>
        /// The parameters found by the last ParseQuery.
        /// </summary>
        protected override IList<IDatabaseParameterField> GetParameterFields()
        {
            return parameterFields;
        }

        /// <summary>
        /// Builds the query entity of the procedure named by sqlQuery; errors are reported through
        /// errorMessages and the partly filled entity is returned.
        /// </summary>
        public override QueryEntity ParseQuery(string sqlQuery, out string errorMessages)
        {
            QueryEntity entity = new QueryEntity();
            errorMessages = "";
            if (string.IsNullOrEmpty(sqlQuery))
                return null;

            entity.QueryText = sqlQuery;
            entity.QueryType = QueryType.StoredProcedure;

            try
            {
                parameterFields.Clear();
                string prefix = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.ParameterNamePrefix;
                int orderIndex = 0;
                foreach (IDataParameter param in GetCommand(sqlQuery, true).Parameters)
                {
                    // The procedure's return value is not a parameter the caller passes.
                    if (param.Direction == ParameterDirection.ReturnValue)
                        continue;

                    DatabaseParameterField fld = new DatabaseParameterField();
                    fld.FieldName = param.ParameterName.StartsWith(prefix) ? param.ParameterName.Substring(prefix.Length) : param.ParameterName;
                    fld.Delimiter = prefix;
                    fld.Direction = param.Direction;
                    fld.FieldType = EnumConversionUtils.ConvertTypeToBasicType(Helpers.DbTypeToType(param.DbType));
                    fld.DbMetadataType = fld.FieldType;
                    fld.OrderIndex = orderIndex++;
                    parameterFields.Add(fld);
                }

                // A procedure that returns no rows has no schema table and so no columns.
                DataTable tbl = GetSchemaTable(sqlQuery);
                if (tbl != null)
                {
                    foreach (DataRow row in tbl.Rows)
                    {
                        string fieldName = row["ColumnName"].ToString();
                        if (entity.FindColumnFieldByName(fieldName) == null)
                        {
                            ColumnField cf = new ColumnField();
                            cf.FieldName = fieldName;
                            cf.FieldType = EnumConversionUtils.ConvertTypeToBasicType(row["DataType"] as Type);
                            cf.IsNullable = (bool)row["AllowDBNull"];
                            entity.AddColumnField(cf);
                        }
                    }
                }

                LoadQueryParameters(entity);
            }
            catch (Exception ex)
            {
                // The command builder is called by reflection, which wraps what it throws.
                errorMessages += string.Format("\nParsing exception: {0}. \n", (ex is TargetInvocationException ? ex.InnerException : ex).Message);
            }
            return entity;
        }

        /// <summary>
        /// A stored procedure command on the current connection, holding the procedure's parameters
        /// as the provider's command builder reads them from the database, each with a null value.
        /// </summary>
        public override IDbCommand GetCommand(string sqlText, bool schemaOnly)
        {
            if (string.IsNullOrEmpty(sqlText))
                return null;

            IDbMetadata metadata = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata;
            IDbCommand command = DbConnectionService.CreateCommand();
            command.Connection = DbConnectionService.DbConnection;
            command.CommandType = CommandType.StoredProcedure;
            command.CommandTimeout = 30;
            command.CommandText = sqlText;

            metadata.CommandBuilderType.GetMethod(metadata.CommandBuilderDeriveParametersMethod, new Type[] { metadata.CommandType })
                .Invoke(null, new object[] { command });
            foreach (IDataParameter param in command.Parameters)
                param.Value = DBNull.Value;

            return command;
        }

        /// <summary>
        /// The schema of the procedure's result, from a schema-only run.
        /// </summary>
        public override DataTable GetSchemaTable(string sqlText)
        {
            IDataReader reader = null;
            try
            {
                reader = GetCommand(sqlText, true).ExecuteReader(CommandBehavior.SchemaOnly);
                return reader.GetSchemaTable();
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }
    }
}

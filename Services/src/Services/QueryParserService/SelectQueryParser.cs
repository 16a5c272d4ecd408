using System;
using System.Collections.Generic;
using System.Linq;
using ActiveDatabaseSoftware.ActiveQueryBuilder;
using System.Data;
using Common.Types;
using Common.Utilities;
using System.Data.Common;
using IxvaTro.SystemMappings.Fields.Interfaces;
using IxvaTro.SystemMappings.Entities;
using Services.Interfaces;

using IxvaTro.SystemMappings.Fields;

namespace Services.QueryParserService
{
    /// <summary>
    /// Parses a SELECT statement against the connection service's metadata and builds column fields
    /// from the query's schema and parameter fields from the parameters the query builder finds.
    /// </summary>
    public class SelectQueryParser : QueryParser
    {
        private QueryBuilder queryParser;
        private Dictionary<string, int> columnNameDictionary = new Dictionary<string, int>();
        private IDatabaseConnectionService DbConnectionService
        {
            get
            {
                return ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService");
            }
        }
        
        public SelectQueryParser()
        {
            // With no registered connection service the query builder is never created, so any
            // later parse, command or dispose call on this instance dereferences null.
            if(DbConnectionService != null)
            {
                this.QueryParser = new QueryBuilder(true);
                this.QueryParser.SQLContext.MetadataProvider = DbConnectionService.MetadataProvider;
                this.QueryParser.SQLContext.SyntaxProvider = DbConnectionService.SyntaxProvider;
                this.QueryParser.SQLContext.MetadataContainer = DbConnectionService.MetadataContainer;

            }
        }
        /// <summary>
        /// Runs the parameterless constructor first, so the query builder is already wired to the
        /// connection's metadata before the delegate is stored.
        /// </summary>
        public SelectQueryParser(TryGetQuery del) : this()
        {
            GetExistingQuery = del;
        }

        public QueryBuilder QueryParser
        {
            get{return queryParser;}
            set{queryParser = value;}
        }

        public override BaseStatement SqlStatement
        {
            get
            {
                return base.SqlStatement;
            }
            set
            {
                base.SqlStatement = value;
            }
        }


        /// <summary>
        /// Reads the parameters found by the last assignment to QueryParser.SQL, so ParseQuery must
        /// set the SQL before this runs.
        /// </summary>
        protected override IList<IDatabaseParameterField> GetParameterFields()
        {
            IList<IDatabaseParameterField> fields = new List<IDatabaseParameterField>();

            foreach(Parameter param in QueryParser.Parameters.Values)
            {
                DatabaseParameterField fld = new DatabaseParameterField();
                fld.FieldName = param.Name;
                fld.FieldType = Common.Utilities.EnumConversionUtils.ConvertTypeToBasicType(Helpers.DbTypeToType(param.DataType));
                // The metadata type is set equal to the converted field type rather than taken
                // from the database separately.
                fld.DbMetadataType = fld.FieldType;
                fld.ComparedObject = param.ComparedObject;
                fld.CompareOperator = param.CompareOperator;
                fld.ComparedField = param.ComparedField;
                fields.Add(fld);
            }
            return fields;
        }
        /// <summary>
        /// Parse the SQL query and generate collection of column fields and parameter fields. If there are errors
        /// display them using the error messages out variable.
        /// 
        /// </summary>
        /// <param name="sqlQuery">The string containing the sql query to parse</param>
        /// <param name="errorMessages">The string storing any errors when the method is cvalled</param>
        /// <returns>A query entity containing all the fields (columns and parameters)</returns>
        public override IxvaTro.SystemMappings.Entities.QueryEntity ParseQuery(string sqlQuery, out string errorMessages)
        {
            QueryEntity entity = new QueryEntity();
            errorMessages = "";
            // An empty query returns null instead of an entity, so callers must handle both a null
            // result and a result carrying error messages.
            if (string.IsNullOrEmpty(sqlQuery))
                return null;


            entity.QueryText = sqlQuery;
            entity.QueryType = Common.Types.QueryType.Select;

            try 
            { 
                // Setting SQL makes the query builder parse the text and collect its parameters,
                // which GetCommand and LoadQueryParameters read afterwards.
                QueryParser.SQL = sqlQuery;
                DataTable tbl = GetSchemaTable(sqlQuery);

                if (tbl != null)
                 {
                     string fieldName;
                     Type fieldType;
                     bool nullable;


                     foreach (DataRow row in tbl.Rows)
                     {
                         fieldName = row["ColumnName"].ToString();
                         fieldType = row["DataType"] as Type;
                         nullable = (bool)row["AllowDBNull"];
                         // make sure the field is not already being added
                         if (entity.FindColumnFieldByName(fieldName) == null)
                         {
                             ColumnField cf = new ColumnField();
                             cf.FieldName = fieldName;
                             cf.FieldType = EnumConversionUtils.ConvertTypeToBasicType(fieldType);
                             cf.IsNullable = nullable;
                             entity.AddColumnField(cf);
                         }
                     } 
                 }
                 else
                 {
                     throw new Exception("Schema table not found.");
                 }

                 LoadQueryParameters(entity);
            }
            catch (Exception ex)
            {
                // Any failure, including a lost connection, is reported through errorMessages and
                // the partly filled entity is still returned, never thrown.
                errorMessages += string.Format("\nParsing exception: {0}. \n", ex.Message);
            }
            return entity;
        }




        /// <summary>
        /// Generate a correct command depending on the database type
        ///  oracle supported types OracleType, OdbcType, DbType, OleDbType
        ///  sql server supported types SqlDbType, OdbcType, DbType, OleDbType
        ///  ODBC supported types  OdbcType, DbType,
        ///  Oledb OleDbType,  DbType
        /// </summary>
        /// <param name="sqlText"></param>
        /// <param name="schemaOnly">If true, the parameters values will not be added to the command, because we're trying simply to get the query schema</param>
        /// <returns></returns>
        public override IDbCommand GetCommand(string sqlText, bool schemaOnly)
        {   
            IDbCommand command = null;


            if (string.IsNullOrEmpty(sqlText))
                return null;

            // connect to the database first
            if (!QueryParser.SQLContext.MetadataProvider.Connected)
                QueryParser.SQLContext.MetadataProvider.Connect();

            // initialize the command depending on the type of metadata provider used
            if (QueryParser.SQLContext.MetadataProvider is MSSQLMetadataProvider)
            {
                command = ((MSSQLMetadataProvider)QueryParser.SQLContext.MetadataProvider).Connection.CreateCommand();
            }
            else if (QueryParser.SQLContext.MetadataProvider is OracleMetadataProvider)
            {
                command = ((OracleMetadataProvider)QueryParser.SQLContext.MetadataProvider).Connection.CreateCommand();
            }
            else if (QueryParser.SQLContext.MetadataProvider is OLEDBMetadataProvider)
            {
                command = ((OLEDBMetadataProvider)QueryParser.SQLContext.MetadataProvider).Connection.CreateCommand();
            }
            else if (QueryParser.SQLContext.MetadataProvider is ODBCMetadataProvider)
            {
                command = ((ODBCMetadataProvider)QueryParser.SQLContext.MetadataProvider).Connection.CreateCommand();
            }
            else if (QueryParser.SQLContext.MetadataProvider is MySQLMetadataProvider)
            {
                command = ((MySQLMetadataProvider)QueryParser.SQLContext.MetadataProvider).Connection.CreateCommand();
            }
            
            // Stays null if the metadata provider is none of the five types above, and this line
            // then throws a NullReferenceException.
            command.CommandTimeout = 30;
            command.CommandText = sqlText;

            // For an OLE DB schema-only request no parameters are added; every other provider gets
            // the parameters even when only the schema is wanted.
            if (!(QueryParser.MetadataProvider is OLEDBMetadataProvider && schemaOnly))
            {
                if (QueryParser.Parameters.Count > 0)
                {
                    foreach (Parameter param in QueryParser.Parameters.Values)
                    {
                        IDbDataParameter dbParam = command.CreateParameter();

                        dbParam.ParameterName = param.Name;
                        dbParam.DbType = param.DataType;

                        // Example: compared object "Orders", field "Id" and operator "=" give the
                        // source column "Orders.Id =".
                        string sourceColumn = "";
                        if (param.ComparedObject != "")
                        {
                            sourceColumn += param.ComparedObject + ".";
                        }
                        if (param.ComparedField != "")
                        {
                            sourceColumn += param.ComparedField + " ";
                        }

                        sourceColumn += param.CompareOperator;        
                        dbParam.SourceColumn = sourceColumn;

                        dbParam.Value = param.Value;
                        command.Parameters.Add(dbParam);
                    }
                }
            }

            return command;
        }

        /// <summary>
        /// Obtain a schema table given a SQL query
        /// </summary>
        /// <param name="sqlText"></param>
        /// <returns>Schema table</returns>
        public override DataTable GetSchemaTable(string sqlText)
        {
            DataTable tbl = null;
            IDataReader reader = null;

            if (string.IsNullOrEmpty(sqlText))
                return new DataTable();

            try 
            { 

                // SchemaOnly returns column metadata without running the query for rows.
                reader = this.GetCommand(sqlText, true).ExecuteReader(CommandBehavior.SchemaOnly);
                if (reader != null)
                {
                    tbl = reader.GetSchemaTable();
                }
            }
            finally
            {
                if(reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }

            return tbl;
        }
        
        /// <summary>
        /// Returns a DataTable that represents the query result from the database
        /// </summary>
        /// <param name="sqlQuery"></param>
        /// <returns></returns>
        public override DataTable GetResultTable(string sqlQuery)
        {
            DataTable resultTable = new DataTable();
            if (string.IsNullOrEmpty(sqlQuery))
                return new DataTable();

            // The duplicate-name counters apply to one result table only, so they are reset on
            // every call.
            columnNameDictionary.Clear();

            IDataReader reader =  null;
            IDbCommand cmd =  null;
            try 
            { 
                // first get the schema
                foreach(DataRow row in GetSchemaTable(sqlQuery).Rows)
                {
                    
                    // remove duplicates from schema
                    AddColumnToResultTable(resultTable, (string)row["COLUMNNAME"], (Type)row["DATATYPE"]);
                }


                cmd = GetCommand(sqlQuery, false);
                reader = cmd.ExecuteReader();

                
                // add the rows
                while (reader.Read())
                {
                    DataRow row = resultTable.NewRow();
                    int colIdx;
                    for (colIdx = 0; colIdx < resultTable.Columns.Count; colIdx++)
                    {
                        // Copies by index because renamed duplicate columns no longer match the
                        // names the reader returns.
                        row[colIdx] = reader[colIdx];
                    }
                    resultTable.Rows.Add(row);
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
            return resultTable;
        }

        /// <summary>
        /// Create a valid column and add it to the resulting datatable
        /// A garanteed of unique column names in the table is made. 
        /// </summary>
        /// <param name="resultTable"></param>
        /// <param name="columnName"></param>
        /// <param name="dataType"></param>
        private void AddColumnToResultTable(DataTable resultTable, string columnName, Type dataType)
        {
            // create a unique column name
            string colName = columnName;
            // a column with the same name exists so change this name to be unique
            if (columnNameDictionary.ContainsKey(colName))
            {
                columnNameDictionary[columnName]++;
                colName = columnName + "_" + columnNameDictionary[columnName];
            }
            else
            {
                columnNameDictionary.Add(columnName, 0);
            }

            DataColumn col = resultTable.Columns.Add(colName);
            col.DataType = dataType;

            
        }

        /// <summary>
        /// Disposes the query builder after the base resources; this throws if the constructor
        /// never created it.
        /// </summary>
        protected override void DisposeResources()
        {
            base.DisposeResources();
            this.QueryParser.Dispose();
        }

    }
}

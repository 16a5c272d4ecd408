/*
 * Parses SQL text for update, insert or delete statements and exposes the resulting statement's
 * table, selected fields and parameters. The constructor picks a TGSqlParser dialect from the
 * current database connection's type. ParseQuery clears the previous results, parses the text and
 * wraps each recognised write statement, then copies that statement's details into the parser's
 * properties. Problems never escape ParseQuery; they are appended to errorMessages.
 * GetParameterFields reads the stored statement, so it depends on a ParseQuery call that found
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ActiveQueryBuilder = ActiveDatabaseSoftware.ActiveQueryBuilder;
using gudusoft.gsqlparser;
using IxvaTro.SystemMappings.Entities;
using IxvaTro.SystemMappings.Fields;
using Common.Types;
using Common.Exceptions;
using System.Security.Cryptography;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.Interfaces;

namespace Services.QueryParserService
{
    public class PersistQueryParser : QueryParser
    {
        private ActiveQueryBuilder.MetadataTable table = null;
        private IList<ActiveDatabaseSoftware.ActiveQueryBuilder.MetadataField> selectedFields = new List<ActiveQueryBuilder.MetadataField>();
        private TGSqlParser queryParser = null;
        private BaseStatement persistStatement = null;

        /// <summary>
        /// The service is looked up on every access, so the constructor resolves it up to four
        /// times.
        /// </summary>
        private IDatabaseConnectionService DbConnectionService
        {
            get
            {
                return ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService");
            }
        }

        public ActiveQueryBuilder.MetadataTable Table
        {
            get { return table; }
            set { table = value; }
        }

        public IList<ActiveQueryBuilder.MetadataField> SelectedFields
        {
            get { return selectedFields; }
            set { selectedFields = value; }
        }
        
        public TGSqlParser QueryParser
        {
            get { return queryParser; }
            set { queryParser = value; }
        }

        protected override void DisposeResources()
        {
            // The base resources are released first, then the SQL parser created in the
            // constructor.
            base.DisposeResources();
            QueryParser.Dispose();
        }
        /// <summary>
        /// Each connection type maps to one dialect: MSSql and Oracle use their own, an OleDb
        /// connection is parsed as Access SQL, Odbc as MySQL, and any other type as general SQL.
        /// </summary>
        public PersistQueryParser()
        {
            if (DbConnectionService.DbConnectionInfo.DatabaseType == DatabaseType.MSSql)
            {
                this.QueryParser = new TGSqlParser(TDbVendor.DbVMssql);
            }
            else if (DbConnectionService.DbConnectionInfo.DatabaseType == DatabaseType.Oracle)
            {
                this.QueryParser = new TGSqlParser(TDbVendor.DbVOracle);
            }
            else if (DbConnectionService.DbConnectionInfo.DatabaseType == DatabaseType.OleDb)
            {
                this.QueryParser = new TGSqlParser(TDbVendor.DbVAccess);
            }
            else if (DbConnectionService.DbConnectionInfo.DatabaseType == DatabaseType.Odbc)
            {
                this.QueryParser = new TGSqlParser(TDbVendor.DbVMysql);
            }
            else
            {
                this.QueryParser = new TGSqlParser(TDbVendor.DbVGeneralSql);
            }
        }

        public PersistQueryParser(TryGetQuery del)
            : this()
        {
            // The default constructor has already chosen the parser; this overload only adds the
            // existing-query callback.
            this.GetExistingQuery = del;
        }

        protected override IList<IDatabaseParameterField> GetParameterFields()
        {
            // This stays null until ParseQuery recognises a write statement, so a call before then
            // throws NullReferenceException.
            return persistStatement.Parameters;
        }

        public override IxvaTro.SystemMappings.Entities.QueryEntity ParseQuery(string sqlQuery,out string errorMessages)
        {
            QueryEntity queryEntity = new QueryEntity();
            errorMessages = string.Empty;

            // Clearing the state first keeps the results of a previous query from surviving a
            // failed parse.
            SelectedFields.Clear();
            Table = null;
            persistStatement = null;

            queryEntity.QueryText = sqlQuery;
            try
            {
                QueryParser.SqlText.Text = queryEntity.QueryText;
                QueryParser.Parse();

                for (int i = 0; i < QueryParser.SqlStatements.Count(); i++)
                {
                    if (QueryParser.SqlStatements[i].SqlStatementType == TSqlStatementType.sstUpdate)
                    {
                        TUpdateSqlStatement aSqlUpdateStatement = QueryParser.SqlStatements[i] as TUpdateSqlStatement;
                        persistStatement = new SQLUpdateStatement(aSqlUpdateStatement);
                        queryEntity.QueryType = QueryType.Update;
                    }
                    else if (QueryParser.SqlStatements[i].SqlStatementType == TSqlStatementType.sstInsert)
                    {
                        TInsertSqlStatement aSqlInsertStatement = QueryParser.SqlStatements[i] as TInsertSqlStatement;
                        persistStatement = new SQLInsertStatement(aSqlInsertStatement);
                        queryEntity.QueryType = QueryType.Insert;
                    }
                    else if (QueryParser.SqlStatements[i].SqlStatementType == TSqlStatementType.sstDelete)
                    {
                        TDeleteSqlStatement aSqlDeleteStatement = QueryParser.SqlStatements[i] as TDeleteSqlStatement;
                        persistStatement = new SQLDeleteStatement(aSqlDeleteStatement);
                        queryEntity.QueryType = QueryType.Delete;
                    }

                    // The check runs for each statement. "SELECT ...; UPDATE ..." throws at the
                    // SELECT before the UPDATE is reached, while "UPDATE ...; SELECT ..." keeps
                    // the UPDATE through both passes.
                    if (persistStatement == null)
                        throw new SqlStatementNotFoundException("Persist SQL statement not found.");
                                        
                    LoadQueryParameters(queryEntity);
                    // The warning is appended once per pass, so two statements without parameters
                    // add it twice.
                    if(persistStatement.Parameters.Count==0)
                    {
                        errorMessages += "The Query does not contain any parameters for mapping to Objects.";
                    }
                    
                    // With several write statements, the last one overwrites these properties and
                    // wins.
                    this.SqlStatement = persistStatement;
                    SelectedFields = persistStatement.SelectedFields;
                    Table = persistStatement.Table;
                }
                // Parser errors are reported even when a statement was recognised.
                if (QueryParser.ErrorCount > 0)
                {
                    errorMessages += string.Format("\nQuery Parsing Error: \n{0}.", QueryParser.ErrorMessages);
                }
            }
            catch (Exception ex)
            {
                // The format includes errorMessages itself, so any text gathered before the
                // exception appears twice in the result.
                errorMessages += string.Format("\nParsing exception: {0}.\n{1}\n{2}\n", GetType().Name, ex.Message, errorMessages);
            }

            // The entity is always returned; its QueryType keeps its default when no write
            // statement was recognised.
            return queryEntity;
        }
    }
}

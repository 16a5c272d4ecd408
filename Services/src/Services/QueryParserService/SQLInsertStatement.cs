/*
 * Wraps a parser insert statement and keeps it in step with table and column selections. One
 * constructor starts an empty statement for a database type with a blank table. The other reads an
 * already parsed statement, collecting its errors, table, known fields, and the parameters found
 * in its values, SQL variables and parameter list. Selecting a field appends a column and a
 * prefixed placeholder value. Unselecting removes both at one position, and removing the table
 * clears every column and value. The tree visitor turns leaf tokens that name variables into typed
 * parameters.
 */
using System;
using System.Collections.Generic;
using gudusoft.gsqlparser;
using ActiveDatabaseSoftware.ActiveQueryBuilder;
using System.Windows.Forms;

namespace Services.QueryParserService
{
    public class SQLInsertStatement : BaseStatement
    {
        #region DataMembers

        /// <summary>
        /// Backing store for both SqlStatement and InsertStatement, so the base class and this
        /// class work on one statement object.
        /// </summary>
        TInsertSqlStatement insertStatement;

        #endregion

        public override TCustomSqlStatement SqlStatement
        {
            get
            {
                return this.insertStatement;
            }
        }

        public TInsertSqlStatement InsertStatement
        {
            get
            {
                return this.insertStatement;
            }
            set
            {
                this.insertStatement = value;
            }
        }

        /// <summary>
        /// Walks the expression tree in order with treenodevisitor as the callback; a null
        /// expression does nothing.
        /// </summary>
        public void visitbinaryexprtree(TLzCustomExpression pExpr)
        {
            if (pExpr != null)
            {
                pExpr.InOrderTraverse(treenodevisitor);
            }
        }

        /// <summary>
        /// Compares the text with the source text of each parameter, then of each SQL variable; an
        /// exact match means the text names a variable. The first loop counts through SqlStatement
        /// and reads through InsertStatement, which are the same object.
        /// </summary>
        private bool IsExpressionVariable(string expression)
        {
            
            for (int i = 0; i < SqlStatement.Params.Count(); i++)
            {
                if (expression == this.InsertStatement.Params.get_Values(i).SourceToken.SourceCode)
                {
                    return true;
                }
            }

            for (int i = 0; i < this.SqlStatement.SqlVars.Count(); i++)
            {
                if (expression == this.SqlStatement.SqlVars.get_Values(i).SourceToken.SourceCode)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only leaf nodes whose text names a variable produce a parameter; every other node is
        /// passed over, and true is returned for each node.
        /// </summary>
        public bool treenodevisitor(TLz_Node pnode, bool pIsLeafNode)
        {
            if (pIsLeafNode)
            {
                if (IsExpressionVariable(pnode.AsText))
                {
                    IxvaTro.SystemMappings.Fields.DatabaseParameterField parameter = new IxvaTro.SystemMappings.Fields.DatabaseParameterField();
                    // The first character is taken as the delimiter and the rest as the name, so
                    // ':id' gives name 'id' and delimiter ':'.
                    parameter.FieldName = pnode.AsText.Substring(1, pnode.AsText.Length - 1);
                    // The parent expression's left side is read as the column, and that column's
                    // type becomes the parameter type.
                    TLzCustomExpression node = pnode.parentNode as TLzCustomExpression;
                    string fieldName = node.lexpr.AsText;
                    parameter.FieldType = GetFieldType(fieldName);
                    parameter.Delimiter = pnode.AsText.Substring(0, 1);
                    this.Parameters.Add(parameter);
                }
            }
            return true;
        }

        #region Constructors

        /// <summary>
        /// Starts an empty insert for the given database type, with a table named by a single
        /// space, the same placeholder that RemoveTable restores.
        /// </summary>
        public SQLInsertStatement(Common.Types.DatabaseType dbType)
        {
            this.InsertStatement = new TInsertSqlStatement(Common.Utilities.EnumConversionUtils.ConvertDbTypeToTDbVendor(dbType));
            this.InsertStatement.Table = new TLzTable(this.InsertStatement);
            this.InsertStatement.Table.TableName = " ";
        }

        public SQLInsertStatement(TInsertSqlStatement insertStatement)
        {
            this.InsertStatement = insertStatement;
            // Parser errors are kept in errorMessageList, but the rest of the load still runs.
            if (insertStatement.ErrorCount > 0)
            {
                this.errorMessageList.Add(insertStatement.ErrorMessages);
            }
            if (this.InsertStatement.Table != null)
            {
                this.TableName = this.InsertStatement.Table.AsText;
                this.Table = this.GetTable(this.TableName);
            }
            // i walks Values in step with Fields, so the nth value pairs with the nth column:
            // INSERT INTO t (a, b) VALUES (:x, 5) makes :x a parameter named x, typed from column
            // a.
            int i = 0;
            foreach (TLzField field in insertStatement.Fields)
            {
                string fieldName = field.AsText;
                MetadataField metadataField = this.CheckFieldName(fieldName);
                if (metadataField != null)
                {
                    this.SelectedFields.Add(metadataField);
                }
                // When the statement has no values, only the matched field is recorded for that
                // column.
                if (this.InsertStatement.Values.Count() > 0)
                {
                    string value = this.InsertStatement.Values.get_Fields(i).AsText;
                    if (this.IsExpressionVariable(value))
                    {
                        IxvaTro.SystemMappings.Fields.DatabaseParameterField parameter = new IxvaTro.SystemMappings.Fields.DatabaseParameterField();
                        parameter.FieldName = value.Remove(0, 1);
                        // Unlike treenodevisitor, the delimiter comes from the connection's
                        // parameter prefix rather than from the token.
                        parameter.Delimiter = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.ParameterNamePrefix;
                        parameter.FieldType = GetFieldType(fieldName);
                        this.Parameters.Add(parameter);
                    }
                }
                i++;
            }
            // SQL variables not already found among the values are added as string parameters,
            // with OrderIndex set to their position in the variable list.
            for (int j = 0; j < insertStatement.SqlVars.Count(); j++)
            {
                if (this.Parameters.FindFieldByName(insertStatement.SqlVars.get_Values(j).ValueName) == null)
                {
                    IxvaTro.SystemMappings.Fields.DatabaseParameterField parameter = new IxvaTro.SystemMappings.Fields.DatabaseParameterField();
                    parameter.FieldName = insertStatement.SqlVars.get_Values(j).ValueName;
                    parameter.Delimiter = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.ParameterNamePrefix;
                    parameter.FieldType = Common.Types.BasicType.String;
                    parameter.OrderIndex = j;
                    this.Parameters.Add(parameter);
                }
            }
            // Parameters not added yet are typed by looking up their own name as a field, and
            // ordered by their position in the parameter list.
            for (int j = 0; j < insertStatement.Params.Count(); j++)
            {
                if (this.Parameters.FindFieldByName(SqlStatement.Params.get_Values(j).ValueName) == null)
                {
                    IxvaTro.SystemMappings.Fields.DatabaseParameterField parameter = new IxvaTro.SystemMappings.Fields.DatabaseParameterField();
                    parameter.FieldName = SqlStatement.Params.get_Values(j).ValueName;
                    parameter.Delimiter = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.ParameterNamePrefix;
                    parameter.FieldType = GetFieldType(parameter.FieldName);
                    parameter.OrderIndex = j;
                    this.Parameters.Add(parameter);
                }
            }
        }

        #endregion

        #region Public Methods

        #region Action Handling

        public override void SelectField(string fieldName)
        {
            base.SelectField(fieldName);
            try
            {
                TLzField outputField = new TLzField(this.SqlStatement);
                outputField.FieldExpr = new TLzCustomExpression(SqlStatement);
                outputField.AsText = fieldName;
                if (this.InsertStatement.Fields.GetFieldIndexByName(outputField.AsText) < 0)
                    this.InsertStatement.Fields.Add(outputField);
                TLzField valueField = new TLzField(this.InsertStatement);
                valueField.FieldExpr = new TLzCustomExpression(this.InsertStatement);
                valueField.AsText = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.ParameterNamePrefix + fieldName;
                if (this.InsertStatement.Values.GetFieldIndexByName(valueField.AsText) < 0)
                    this.InsertStatement.Values.Add(valueField);
            }
            catch
            {
            }
        }

        /// <summary>
        /// If the name occurs more than once, only the last index is removed from both lists;
        /// earlier matches just have their text blanked.
        /// </summary>
        public override void UnSelectField(string fieldName)
        {
            base.UnSelectField(fieldName);
            int index = -1;
            for (int i = 0; i < this.SqlStatement.Fields.Count(); i++)
            {
                TLzField field = this.SqlStatement.Fields.get_Fields(i);

                // Matches the whole column name; the match is removed together with the value at
                // the same position.
                if (field.AsText == fieldName)
                {
                    index = i;
                    field.AsText = "";
                }
            }
            if (index > -1)
            {
                this.SqlStatement.Fields.Remove(index);
                this.InsertStatement.Values.Remove(index);
            }
        }

        /// <summary>
        /// Replaces any existing table with a new one of the given name; columns and values are
        /// left unchanged.
        /// </summary>
        public override void AddTable(string tableName)
        {
            base.AddTable(tableName);
            TLzTable table = new TLzTable(this.SqlStatement);
            table.TableName = tableName;
            this.InsertStatement.Table = table;
        }

        /// <summary>
        /// Restores the single-space placeholder table and clears columns and values, as in a newly
        /// built empty statement; the table name argument is used only by the base class.
        /// </summary>
        public override void RemoveTable(string tableName)
        {
            base.RemoveTable(tableName);
            this.InsertStatement.Table = new TLzTable(this.InsertStatement);
            this.InsertStatement.Table.TableName = " ";
            this.InsertStatement.Fields.Clear();
            this.InsertStatement.Values.Clear();
        }

        #endregion

        #endregion
    }
}

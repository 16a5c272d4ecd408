/*
 * Wraps a parsed SQL UPDATE so it can be inspected and edited. The parsing constructor reads the
 * target table, the SET columns and the parameters, while SelectField, UnSelectField, AddTable and
 * RemoveTable rewrite the underlying statement. Parameters are gathered in passes: SET right-hand
 * sides, then the WHERE tree through treenodevisitor, then Params, then any leftover SqlVars. Each
 * pass adds only names that are not yet present, so the earliest pass decides a parameter's type.
 * GetSetFieldName gives SelectField and UnSelectField a bare column name, so their matching
 * ignores qualifiers, quotes and case.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using Common.Utilities;
using gudusoft.gsqlparser;
using IxvaTro.SystemMappings.Fields;

namespace Services.QueryParserService
{
    public class SQLUpdateStatement : BaseStatement
    {
        #region Fields 
        TUpdateSqlStatement updateStatement; 
        #endregion

        #region Properties

        /// <summary>
        /// Exposes the same object as UpdateStatement through the base statement type, so
        /// base-class code and the Fields and UpdateTables edits below act on one statement.
        /// </summary>
        public override TCustomSqlStatement SqlStatement
        {
            get
            {
                return updateStatement;
            }
        }

        /// <summary>
        /// Gets or sets the update statement.
        /// </summary>
        /// <value>The update statement.</value>
        public TUpdateSqlStatement UpdateStatement
        {
            get { return updateStatement; }
            set { updateStatement = value; }
        }

        #endregion

        #region Private methods for recursive search of updated fields

        /// <summary>
        /// Walks the expression in order and calls treenodevisitor on each node; a null expression
        /// is skipped.
        /// </summary>
        public void visitbinaryexprtree(TLzCustomExpression pExpr)
        {
            if (pExpr != null)
            {
                pExpr.InOrderTraverse(treenodevisitor);
            }
        }

        /// <summary>
        /// Returns true when the text equals the source text of any SQL variable or parameter token
        /// in the statement. The comparison is exact and case-sensitive.
        /// </summary>
        private bool IsExpressionVariable(String expression)
        {
            for (int i = 0; i < UpdateStatement.SqlVars.Count(); i++)
                if (expression == UpdateStatement.SqlVars.get_Values(i).SourceToken.SourceCode)
                {
                    return true;
                }
            for (int i = 0; i < UpdateStatement.Params.Count(); i++)
                if (expression == UpdateStatement.Params.get_Values(i).SourceToken.SourceCode)
                {
                    return true;
                }
            return false;
        }

        /// <summary>
        /// Acts only on leaf nodes and returns true for every node. A leaf that names a variable
        /// becomes a parameter typed from the other operand of its parent, so in "Id = :id" the :id
        /// leaf takes the type of Id.
        /// </summary>
        public bool treenodevisitor(TLz_Node pnode, bool pIsLeafNode)
        {
            if (pIsLeafNode)
            {
                if (IsExpressionVariable(pnode.AsText))
                {
                    // we found a parameter in a comparison (ie = ), add it unless it has already been added.
                    // Its type is taken from the other side of the comparison.

                    DatabaseParameterField parameterField = new DatabaseParameterField();
                    // Drops the first character, which becomes the delimiter below, so ":id" gives
                    // the name "id" and the delimiter ":".
                    parameterField.FieldName = pnode.AsText.Substring(1, pnode.AsText.Length -1);


                    TLzCustomExpression parentNode = pnode.parentNode as TLzCustomExpression;
                    string otherExpressionValue = string.Empty;

                    // Picks the operand that is not the variable, comparing by text.
                    if (pnode.AsText == parentNode.lexpr.AsText)
                    {
                        otherExpressionValue = parentNode.rexpr.AsText;
                    }
                    else
                    {
                        otherExpressionValue = parentNode.lexpr.AsText;
                    }


                    parameterField.FieldType = GetFieldType(otherExpressionValue);
                    parameterField.Delimiter = pnode.AsText.Substring(0, 1);

                    
                    // A name that is already present, for example from a SET assignment, keeps its
                    // earlier type.
                    if (Parameters.FindFieldByName(parameterField.FieldName) == null)
                        Parameters.AddField(parameterField);
                }
                
            }
            return true;

        } 
        #endregion

        #region ConstructorInitializations
        /// <summary>
        /// Builds an empty UPDATE for the given database vendor and attaches a table object, so
        /// later table and field edits have one to work on.
        /// </summary>
        public SQLUpdateStatement(DatabaseType dbType):base()
        {
            updateStatement = new TUpdateSqlStatement(EnumConversionUtils.ConvertDbTypeToTDbVendor(dbType));
            updateStatement.Table = new TLzTable(updateStatement);
            updateStatement.Table.TableName = " ";
        }

        /// <summary>
        /// Resolves the table and loads its fields before the field and parameter passes below run.
        /// </summary>
        public SQLUpdateStatement(TUpdateSqlStatement updateStatement)
            : base()
        {
            UpdateStatement = updateStatement;

            // Parse errors are recorded but do not stop the constructor.
            if (updateStatement.ErrorCount > 0)
                errorMessageList.Add(updateStatement.ErrorMessages);

            if (UpdateStatement.Table != null)
            {
                TableName = UpdateStatement.Table.AsText;
                Table = GetTable(TableName);
            }

            // Fields are loaded only once; a table whose fields are already loaded is left alone.
            if (Table != null && !Table.Fields.Loaded)
                Table.LoadFields();

            foreach (TLzField updatedField in UpdateStatement.Fields)
            {
                // The left side of each SET assignment is the column. It is added to
                // SelectedFields only when CheckFieldName returns a field.
                string lvalue = updatedField.FieldExpr.lexpr.AsText;
                var selectedField = CheckFieldName(lvalue);
                if (selectedField != null)
                {
                    SelectedFields.Add(selectedField);
                }

                string rvalue = updatedField.FieldExpr.rexpr.AsText;
                // A SQL variable whose source text equals the right side becomes a parameter named
                // by its ValueName and typed from the assigned column, so in "Price = :p" it gets
                // Price's type. OrderIndex is its position in SqlVars.
                for (int i = 0; i < UpdateStatement.SqlVars.Count(); i++)
                    if (rvalue == UpdateStatement.SqlVars.get_Values(i).SourceToken.SourceCode)
                    {
                        DatabaseParameterField parameterField = new DatabaseParameterField();
                        parameterField.FieldName = UpdateStatement.SqlVars.get_Values(i).ValueName;
                        parameterField.Delimiter = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.
                                                   ParameterNamePrefix;
                        parameterField.FieldType = GetFieldType(lvalue);
                        parameterField.OrderIndex = i;
                        if (Parameters.FindFieldByName(parameterField.FieldName) == null)
                            Parameters.AddField(parameterField);
                    }
            }

            //++ BEGIN VISIT WHERE CONDITIONS
            visitbinaryexprtree(UpdateStatement.WhereClause);
  
            // Params not already added from SET or WHERE are typed by looking up their own name
            // with GetFieldType. OrderIndex is the position in Params.
            for (int i = 0; i < UpdateStatement.Params.Count(); i++)
            {

                var parameterField = new DatabaseParameterField();
                parameterField.FieldName = UpdateStatement.Params.get_Values(i).ValueName;
                parameterField.Delimiter = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.
                                           ParameterNamePrefix;
                parameterField.FieldType = GetFieldType(parameterField.FieldName);
                parameterField.OrderIndex = i;
                if (Parameters.FindFieldByName(parameterField.FieldName) == null)
                    Parameters.AddField(parameterField);
            }

            // Any SQL variable whose name is still absent after the earlier passes is added with
            // type Object, so each variable name ends up in Parameters.
            for (int i = 0; i < UpdateStatement.SqlVars.Count(); i++)
            {
                //If the variable has not been checkded then add it.
                if (Parameters.FindFieldByName(UpdateStatement.SqlVars.get_Values(i).ValueName) == null)
                {

                    var parameterField = new DatabaseParameterField();
                    parameterField.FieldName = UpdateStatement.SqlVars.get_Values(i).ValueName;
                    parameterField.Delimiter = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.
                                               ParameterNamePrefix;
                    parameterField.FieldType = BasicType.Object;
                    parameterField.OrderIndex = i;
                    if (Parameters.FindFieldByName(parameterField.FieldName) == null)
                        Parameters.AddField(parameterField);
                }
            }
        } 
        #endregion

        #region Virtual methods overriden

        /// <summary>
        /// Builds "name = &lt;prefix&gt;name". For example, a prefix ":" and the field Price give
        /// "Price = :Price". The field is added only if no SET field already assigns a column of
        /// that name, compared case-insensitively.
        /// </summary>
        public override void SelectField(string fieldName)
        {
            base.SelectField(fieldName);
            var selectField = new TLzField(updateStatement);
            selectField.FieldExpr = new TLzCustomExpression(SqlStatement);
            selectField.AsText = fieldName + " = " + DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.ParameterNamePrefix + fieldName;
            
            bool alreadySet = false;
            // Scans every SET field instead of stopping at the first match. The new field object
            // is built even when it is not added.
            for (int i = 0; i < UpdateStatement.Fields.Count(); i++)
                if (string.Equals(GetSetFieldName(UpdateStatement.Fields.get_Fields(i)), fieldName, StringComparison.OrdinalIgnoreCase))
                    alreadySet = true;

            if(!alreadySet)
                UpdateStatement.Fields.Add(selectField);
        }
        /// <summary>
        /// The first field whose column name matches, compared case-insensitively, has its text
        /// cleared and is removed from the list.
        /// </summary>
        public override void UnSelectField(string fieldName)
        {
            base.UnSelectField(fieldName);
            // -1 marks no match, and in that case the list is left unchanged.
            int index=-1;
            for (int i = 0; i < SqlStatement.Fields.Count(); i++)
            {

                TLzField selectField = SqlStatement.Fields.get_Fields(i);
                
                if(string.Equals(GetSetFieldName(selectField), fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    index = i;
                    // Only the first matching field is removed, and its text is emptied before it
                    // leaves the list.
                    selectField.AsText = "";
                    break;
                }
            }

            if(index >-1)
                SqlStatement.Fields.Remove(index);

        }

        /// <summary>
        /// Returns the column name on the left of a SET assignment, without qualifier or quotes.
        /// </summary>
        private static string GetSetFieldName(TLzField field)
        {
            // For example, "dbo.[Price] = :Price" gives "dbo.[Price]" before the '=', then
            // "[Price]" after the last dot, then "Price" after trimming. Text without '=' is used
            // whole, and null text gives an empty name.
            string text = field.AsText ?? string.Empty;
            int equalsIndex = text.IndexOf('=');
            string name = (equalsIndex >= 0 ? text.Substring(0, equalsIndex) : text).Trim();
            int dotIndex = name.LastIndexOf('.');
            if (dotIndex >= 0)
                name = name.Substring(dotIndex + 1);
            return name.Trim('[', ']', '"', '`', ' ');
        }

        public override void RemoveTable(string tableName)
        {
            // Clears every SET field and every update table, so the statement no longer refers to
            // the removed table or its columns.
            base.RemoveTable(tableName);
            //clear all the fields in the update statement
            (updateStatement as TUpdateSqlStatement).Fields.Clear();
            (SqlStatement as TUpdateSqlStatement).UpdateTables.Clear();
        }
        public override void AddTable(string tableName)
        {
            base.AddTable(tableName);
            //replace the update tables with the given table
            UpdateStatement.UpdateTables.Clear();
            var table = new TLzJoin(SqlStatement);
            table.JoinTable = new TLzTable(SqlStatement);
            table.JoinTable.TableName = tableName;
            UpdateStatement.UpdateTables.Add(table);
            
        } 
        #endregion
    }
}

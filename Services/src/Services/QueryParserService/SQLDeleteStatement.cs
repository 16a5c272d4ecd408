/*
 * Wraps a parsed SQL DELETE statement and derives its table and parameter list. The constructor
 * that takes a parsed statement records parser errors and resolves the target table. It then
 * collects parameters from three sources in order: variables found while walking the WHERE
 * expression tree, the statement's parameter list, and any statement variables not already added
 * by name. The dialect constructor instead starts an empty statement for the vendor matching the
 * database type. Table edits go through AddTable, and field selection does nothing for a delete.
 */
using System;
using System.Linq;
using gudusoft.gsqlparser;
using IxvaTro.SystemMappings.Fields;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Common;
using Common.Types;
using Common.Utilities;

namespace Services.QueryParserService
{
   public class SQLDeleteStatement : BaseStatement
    {
        TDeleteSqlStatement deleteStatement;
        public TDeleteSqlStatement DeleteStatement { get { return deleteStatement; } set { deleteStatement = value; } }
        public override TCustomSqlStatement SqlStatement { get { return deleteStatement; } }
        public void visitbinaryexprtree(TLzCustomExpression pExpr)
        {
            if (pExpr != null)
            {
                //traverse binary expression tree in order
                pExpr.InOrderTraverse(new TLzExprVisitFunc(treenodevisitor));
            }
        }

        private bool IsExpressionVariable(string expression)
        {
            // Compares the exact, case-sensitive text against each variable's source token.
            for (int i = 0; i < DeleteStatement.SqlVars.Count(); i++)
            {
                if (expression == DeleteStatement.SqlVars[i].SourceToken.SourceCode)
                {
                    return true;
                }
            }
            return false;
        }

        public bool treenodevisitor(TLz_Node pnode, bool pIsLeafNode)
        {
            if (pIsLeafNode)
            {
                // A leaf matching a variable becomes a parameter: for "@id" the name is "id" and
                // the delimiter is "@". Its type comes from the text of the left operand of the
                // enclosing expression, so in "Id = @id" the lookup uses "Id".
                if (IsExpressionVariable(pnode.AsText))
                {
                    DatabaseParameterField param = new DatabaseParameterField();
                    param.FieldName = pnode.AsText.Substring(1, pnode.AsText.Length - 1); ;
                    TLz_Node parentExpr = pnode.parentNode;
                    TLzCustomExpression expr = parentExpr as TLzCustomExpression;
                    string lExpr = expr.lexpr.AsText;

                    param.FieldType = GetFieldType(lExpr);
                    param.Delimiter = pnode.AsText.Substring(0, 1);
                    Parameters.Add(param);
                }

            }
            return true;
        }

        public SQLDeleteStatement(DatabaseType dbType)
        {
            DeleteStatement = new TDeleteSqlStatement((EnumConversionUtils.ConvertDbTypeToTDbVendor(dbType)));
        }

        public SQLDeleteStatement(TDeleteSqlStatement deleteStatement)
        {
            DeleteStatement = deleteStatement;
            if (deleteStatement.ErrorCount > 0)
            {
                errorMessageList.Add(deleteStatement.ErrorMessages);
            }

            if (DeleteStatement.Table != null)
            {
                TableName = DeleteStatement.Table.AsText;
                Table = GetTable(TableName);
            }

            //create parameter fields
            visitbinaryexprtree(DeleteStatement.WhereClause);
            TCustomSqlStatement customStatement=DeleteStatement;
            for (int i = 0; i < customStatement.Params.Count(); i++)
            {
                DatabaseParameterField paramField = new DatabaseParameterField();
                paramField.FieldName = customStatement.Params[i].ValueName;
                // These parameters take their delimiter from the active connection provider's
                // metadata rather than from the token text, and their OrderIndex follows their
                // position in Params.
                paramField.Delimiter = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.ParameterNamePrefix;
                paramField.FieldType = GetFieldType(paramField.FieldName);
                paramField.OrderIndex = i;
                Parameters.Add(paramField);
            }

            for (int i = 0; i < DeleteStatement.SqlVars.Count(); i++)
            {
                // Skipping names already present keeps a name added above from being added twice.
                // OrderIndex here is the variable's position in SqlVars.
                if (Parameters.FindFieldByName(DeleteStatement.SqlVars[i].ValueName) == null)
                {
                    DatabaseParameterField paramField = new DatabaseParameterField();
                    paramField.FieldName = DeleteStatement.SqlVars[i].ValueName;
                    paramField.Delimiter = DbConnectionService.DbConnectionInfo.ConnectionProvider.DbMetadata.ParameterNamePrefix;
                    paramField.FieldType = GetFieldType(paramField.FieldName);
                    paramField.OrderIndex = i;
                    Parameters.Add(paramField);
                }
            }
        }
        public override void AddTable(string tableName)
        {
            base.AddTable(tableName);
            // The new table object is bound to this statement and replaces any existing DELETE
            // target.
            TLzTable a_table = new TLzTable(SqlStatement);
            a_table.TableName = tableName;
            ((TDeleteSqlStatement)SqlStatement).Table = a_table;
        }

        public override void RemoveTable(string tableName)
        {
            base.RemoveTable(tableName);
        }
        public override void SelectField(string fieldName)
        {
        }

        public override void UnSelectField(string fieldName)
        {
        }
    }
}

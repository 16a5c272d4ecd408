/*
 * Holds the parse state shared by SQL statement wrappers: the metadata table the statement
 * targets, the fields picked from it, its parameters and a running list of error messages.
 * Subclasses supply the parser statement by overriding SqlStatement, which is null here; AddTable,
 * RemoveTable and Text work on that statement. Table and field lookups go to the database
 * connection service's metadata container. Failed lookups add a message to the error list instead
 * of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ActiveDatabaseSoftware.ActiveQueryBuilder;
using Common.Types;
using Common.Utilities;
using gudusoft.gsqlparser;
using IxvaTro.SystemMappings.Collections;
using IxvaTro.SystemMappings.Fields.Interfaces;
using Services.Interfaces;

namespace Services.QueryParserService
{
    public class BaseStatement
    {
        private IList<MetadataField> selectedFields = new List<MetadataField>();
        protected MetadataTable table = null;
        protected MappableFieldCollection<IDatabaseParameterField> parameters = new MappableFieldCollection<IDatabaseParameterField>();
        protected string tableName = string.Empty;
        /// <summary>
        /// Within this class only GetTable and CheckFieldName add messages, and nothing here clears
        /// them, so errors build up across calls.
        /// </summary>
        protected IList<string> errorMessageList = new List<string>();

        public IList<MetadataField> SelectedFields
        {
            get { return selectedFields; }
            set { selectedFields = value; }
        }
        public virtual TCustomSqlStatement SqlStatement
        {
            get { return null; }
        }
        public MetadataTable Table
        {
            get { return table; }
            set { table = value; }
        }
        public string ErrorMessages
        {
            get 
            {
                // Each message is followed by CRLF, so messages "a" and "b" give "a\r\nb\r\n"; an
                // empty list gives an empty string.
                StringBuilder sb = new StringBuilder();
                foreach(string message in errorMessageList)
                {
                    sb.Append(message);
                    sb.Append("\r\n");
                }
                return sb.ToString();
            }
        }
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        public MappableFieldCollection<IDatabaseParameterField> Parameters
        {
            get { return parameters; }
            set { parameters = value;}
        }

        protected IDatabaseConnectionService DbConnectionService
        {
            get { return ServiceManager.GetService<IDatabaseConnectionService>("DatabaseConnectionService"); }
        }

        public virtual void SelectField(string fieldName)
        {
            // Adds every field of Table whose name matches, ignoring case. Nothing happens without
            // a Table, and calling twice with the same name adds the field twice.
            if (Table != null)
            {
                for (int i = 0; i < Table.Fields.Count; i++)
                {
                    MetadataField f = Table.Fields[i];
                    if (f.NameStr.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        SelectedFields.Add(f);
                    }
                }
            }
        }
        public virtual void UnSelectField(string fieldName)
        {
            // Removes only the first matching entry and stops, so a field selected twice needs two
            // calls.
            for (int i = 0; i < SelectedFields.Count; i++)
            {
                MetadataField f = SelectedFields[i];
                if (f.NameStr.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase))
                {
                    SelectedFields.Remove(f);
                    return;
                }
            }
        }

        protected string FixFieldName(string fieldName, MetadataTable table)
        {
            // Strips the table, then schema, then database prefix, each followed by a dot,
            // wherever they occur; the replace is case-sensitive. For table Orders and schema dbo,
            // "dbo.Orders.Id" becomes "dbo.Id" and then "Id".
            if (!String.IsNullOrEmpty(table.NameStrNotQuoted))
            {
                fieldName = fieldName.Replace(table.NameStrNotQuoted + ".", "");
            }
            if (!String.IsNullOrEmpty(table.SchemaStrNotQuoted))
            {
                fieldName = fieldName.Replace(table.SchemaStrNotQuoted + ".", "");
            }
            if (!String.IsNullOrEmpty(table.DatabaseStrNotQuoted))
            {
                fieldName = fieldName.Replace(table.DatabaseStrNotQuoted + ".", "");
            }
            return fieldName;
        }
        protected BasicType GetFieldType(string fieldName)
        {
            try
            {
                // A missing Table, no matching field, or any exception during lookup or type
                // conversion all give BasicType.Undefined.
                if (Table != null)
                {
                    MetadataField foundField = null;
                    fieldName = FixFieldName(fieldName, Table);
                    for (int i = 0; i < Table.Fields.Count; i++)
                    {
                        // There is no break, so if several fields match, the last one wins.
                        if (Table.Fields[i].NameStr.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            foundField = Table.Fields[i];
                        }
                    }
                    if (foundField != null)
                    {
                        return EnumConversionUtils.ConvertTypeToBasicType(Helpers.DbTypeToType(foundField.FieldType));
                    }
                }
            }
            catch { }

            return BasicType.Undefined;
        }

        protected MetadataTable GetTable(string tableName)
        {
            for (int i = 0; i < DbConnectionService.MetadataContainer.Count; i++)
            {
                // A table matches on its plain name or its schema-qualified name, ignoring case.
                // Non-table entries are skipped, and the first match in the container is returned.
                if (DbConnectionService.MetadataContainer[i] is MetadataTable &&
                    (DbConnectionService.MetadataContainer[i].NameStr.Equals(tableName, StringComparison.InvariantCultureIgnoreCase) ||
                    DbConnectionService.MetadataContainer[i].SchemedNameStr.Equals(tableName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return DbConnectionService.MetadataContainer[i] as MetadataTable; 
                }
            }
            // A miss records an error and returns null, so callers must check before using the
            // table.
            errorMessageList.Add("Table: " + tableName + " does not exist");
            return null;
        }

        protected MetadataField CheckFieldName(string fieldName)
        {
            bool foundField = false;
            MetadataField foundMetadataField = null;
            // Table must be set; its fields are loaded on demand before the search.
            if (!Table.Fields.Loaded) Table.LoadFields();

            for (int i = 0; i < Table.Fields.Count; i++)
            {
                if (Table.Fields[i].NameStr.Equals(fieldName, StringComparison.InvariantCultureIgnoreCase))
                {
                    foundField = true;
                    foundMetadataField = Table.Fields[i];
                }
            }
            // The message names the tableName field, not Table's own name. As in GetFieldType, the
            // last matching field is returned, or null when none matches.
            if (!foundField) errorMessageList.Add(string.Format("Field {0} does not exist in table {1}", fieldName, tableName));
            return foundMetadataField;
        }

        public virtual void RemoveTable(string tableName)
        {
            this.Table = null;
            // Leaves TableName as a single space rather than empty. The parser statement's table
            // and table list are cleared only when a statement exists.
            TableName = " ";
            if (SqlStatement != null)
            {
                if (SqlStatement.Table != null) SqlStatement.Table.clear();
                if (SqlStatement.Tables != null) SqlStatement.Tables.Clear();
            }
        }
        public virtual void AddTable(string tableName)
        {
            // Needs a non-null SqlStatement, which only an overriding subclass provides. The
            // parser table is set even when GetTable finds no metadata; then Table becomes null
            // and an error is recorded.
            this.SqlStatement.Tables.Clear();
            this.SqlStatement.Table = new TLzTable(this.SqlStatement);
            this.SqlStatement.Table.TableName = tableName;
            this.Table = GetTable(tableName);
        }
        public virtual string Text
        {
            get
            {
                try
                {
                    // Any failure reading the text, including a null SqlStatement, gives an empty
                    // string.
                    return SqlStatement.AsText;
                }
                catch 
                {
                    return "";
                }
            }
        }
    }
}

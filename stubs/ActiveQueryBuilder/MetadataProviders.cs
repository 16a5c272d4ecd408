// Stand-in for the commercial query builder ActiveDatabaseSoftware.ActiveQueryBuilder (not served by
// any registry): the metadata providers. One base class reads tables and columns through any
// DbConnection: its GetSchema collections, or INFORMATION_SCHEMA where the provider has none.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;
using System.Text;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    /// <summary>
    /// Reads a database's tables and their columns through the connection it holds.
    /// </summary>
    public abstract class BaseMetadataProvider
    {
        public DbConnection Connection { get; set; }

        public bool Connected
        {
            get { return Connection != null && Connection.State == ConnectionState.Open; }
        }

        /// <summary>
        /// Opens the connection unless it is open already.
        /// </summary>
        public void Connect()
        {
            if (Connection == null) throw new InvalidOperationException("The metadata provider has no connection.");
            if (!Connected) Connection.Open();
        }

        public void Disconnect()
        {
            if (Connection != null && Connection.State != ConnectionState.Closed) Connection.Close();
        }

        /// <summary>
        /// The user tables and views of the connection's database (all databases' when the
        /// schema does not tell them apart), without their fields.
        /// </summary>
        internal List<MetadataTable> LoadTables(MetadataContainer container)
        {
            Connect();
            DataTable schema = ReadSchema("Tables", "SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, TABLE_TYPE FROM INFORMATION_SCHEMA.TABLES");
            List<DataRow> rows = schema.Rows.Cast<DataRow>().ToList();
            string database = Connection.Database;
            List<DataRow> own = rows.FindAll(row => string.Equals(Catalog(row), database, StringComparison.OrdinalIgnoreCase) ||
                                                    string.Equals(Schema(row), database, StringComparison.OrdinalIgnoreCase));
            if (!string.IsNullOrEmpty(database) && own.Count > 0) rows = own;

            List<MetadataTable> tables = new List<MetadataTable>();
            foreach (DataRow row in rows)
            {
                if (Value(row, "TABLE_TYPE", "TYPE").IndexOf("SYSTEM", StringComparison.OrdinalIgnoreCase) >= 0) continue;
                tables.Add(new MetadataTable(container, Catalog(row), Schema(row), Value(row, "TABLE_NAME")));
            }
            return tables;
        }

        /// <summary>
        /// Fills the fields of the given tables, in column order, from one read of the columns.
        /// </summary>
        internal void LoadFields(IList<MetadataTable> tables)
        {
            Connect();
            DataTable schema = ReadSchema("Columns", "SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME, COLUMN_NAME, DATA_TYPE, " +
                                                     "ORDINAL_POSITION FROM INFORMATION_SCHEMA.COLUMNS");
            Dictionary<string, MetadataTable> byName = new Dictionary<string, MetadataTable>();
            foreach (MetadataTable table in tables)
            {
                table.Fields.Clear();
                byName[table.SchemaStrNotQuoted + "." + table.NameStrNotQuoted] = table;
            }
            DataRow[] rows = schema.Columns.Contains("ORDINAL_POSITION") ? schema.Select("", "ORDINAL_POSITION") : schema.Select();
            foreach (DataRow row in rows)
            {
                MetadataTable table;
                if (byName.TryGetValue(Schema(row) + "." + Value(row, "TABLE_NAME"), out table))
                    table.Fields.Add(new MetadataField(table, Value(row, "COLUMN_NAME"), ToDbType(row)));
            }
            foreach (MetadataTable table in tables)
            {
                table.Fields.Loaded = true;
            }
        }

        /// <summary>
        /// The DbType of a row of the Columns collection, from its type name.
        /// </summary>
        protected virtual DbType ToDbType(DataRow column)
        {
            return Helpers.TypeNameToDbType(Value(column, "TYPE_NAME", "DATA_TYPE", "DATATYPE"));
        }

        /// <summary>
        /// The value of the first of the named columns the row has, as text; empty when none.
        /// </summary>
        protected static string Value(DataRow row, params string[] columns)
        {
            foreach (string column in columns)
            {
                if (!row.Table.Columns.Contains(column)) continue;
                object value = row[column];
                if (value is byte[]) return Encoding.UTF8.GetString((byte[])value);
                return value == DBNull.Value ? string.Empty : Convert.ToString(value);
            }
            return string.Empty;
        }

        private static string Catalog(DataRow row)
        {
            return Value(row, "TABLE_CATALOG", "TABLE_CAT");
        }

        private static string Schema(DataRow row)
        {
            return Value(row, "TABLE_SCHEMA", "TABLE_SCHEM", "OWNER");
        }

        private DataTable ReadSchema(string collection, string query)
        {
            try
            {
                return Connection.GetSchema(collection);
            }
            catch (Exception e) when (e is NotSupportedException || e is NotImplementedException || e is ArgumentException)
            {
                using (DbCommand command = Connection.CreateCommand())
                {
                    command.CommandText = query;
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        DataTable table = new DataTable(collection);
                        table.Load(reader);
                        return table;
                    }
                }
            }
        }
    }

    public class MSSQLMetadataProvider : BaseMetadataProvider
    {
    }

    public class OracleMetadataProvider : BaseMetadataProvider
    {
    }

    public class MySQLMetadataProvider : BaseMetadataProvider
    {
    }

    public class ODBCMetadataProvider : BaseMetadataProvider
    {
    }

    /// <summary>
    /// OLE DB reports a column's type as an OleDbType number.
    /// </summary>
    public class OLEDBMetadataProvider : BaseMetadataProvider
    {
        protected override DbType ToDbType(DataRow column)
        {
            int code;
            if (!int.TryParse(Value(column, "DATA_TYPE"), out code)) return base.ToDbType(column);
            return Helpers.TypeNameToDbType(Enum.GetName(typeof(OleDbType), code));
        }
    }
}

/*
 * Holds one remembered database connection as four settable values and compares by value.
 * List-based removal such as RecentItemList.Remove goes through Equals, so a new item with the
 * same four values finds and removes a stored one even though it is a different object.
 */
using System;

namespace Common.Types
{
    /// <summary>
    /// A recently used database connection; DbProvider is the id of its provider. Two items are
    /// equal when all four values are.
    /// </summary>
    [Serializable()]
    public class RecentConnectionItem
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild an item; the property
        /// setters then fill it.
        /// </summary>
        public RecentConnectionItem() { }

        public RecentConnectionItem(DatabaseType databaseType, string connectionName, string connectionString, string dbProvider)
        {
            DatabaseType = databaseType;
            ConnectionName = connectionName;
            ConnectionString = connectionString;
            DbProvider = dbProvider;
        }

        public DatabaseType DatabaseType { get; set; }

        public string ConnectionName { get; set; }

        public string ConnectionString { get; set; }

        public string DbProvider { get; set; }

        public override bool Equals(object obj)
        {
            RecentConnectionItem other = obj as RecentConnectionItem;
            // The strings are compared with ==, which is ordinal and case-sensitive, so names
            // "Sales" and "sales" differ; a null or a different type gives false.
            return other != null && other.DatabaseType == DatabaseType && other.ConnectionName == ConnectionName
                && other.ConnectionString == ConnectionString && other.DbProvider == DbProvider;
        }

        public override int GetHashCode()
        {
            // Joins the four values, the enum as its name, with "|", so equal items give the same
            // text and the same hash. A null string joins as empty, so null and "" hash alike
            // while Equals still tells them apart.
            return (DatabaseType + "|" + ConnectionName + "|" + ConnectionString + "|" + DbProvider).GetHashCode();
        }
    }
}

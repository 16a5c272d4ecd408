/*
 * Holds one project database connection as settable properties, copies it shallowly and compares
 * it by value.
 */
using System;

using Common.Types;
using DbCommon.Interfaces;
using DBCommon.Common;

namespace DbCommon
{
    /// <summary>
    /// A project's database connection. Two connections are equal when their name, connection
    /// string, database type and provider are.
    /// </summary>
    [Serializable()]
    public class DatabaseConnectionInfo : IDatabaseConnectionInfo, ICloneable
    {
        #region Properties
        public string ConnectionName { get; set; }

        public string ConnectionString { get; set; }

        public DatabaseType DatabaseType { get; set; }

        public IDbProvider ConnectionProvider { get; set; }

        public bool DisableLoadMetadataRelations { get; set; }
        #endregion

        #region Methods
        public object Clone()
        {
            // MemberwiseClone copies the fields only: the clone shares the same ConnectionProvider
            // object, while setting a string or flag on the clone leaves the original unchanged.
            return MemberwiseClone();
        }

        public override bool Equals(object obj)
        {
            DatabaseConnectionInfo other = obj as DatabaseConnectionInfo;
            // Providers go through object.Equals, which for a DbProvider, having no Equals of its
            // own, means the same instance; the metadata-relations flag must match too.
            return other != null && other.ConnectionName == ConnectionName && other.ConnectionString == ConnectionString
                && other.DatabaseType == DatabaseType && Equals(other.ConnectionProvider, ConnectionProvider)
                && other.DisableLoadMetadataRelations == DisableLoadMetadataRelations;
        }

        public override int GetHashCode()
        {
            // Only name, string and type feed the hash, so objects equal under Equals always hash
            // alike.
            return (ConnectionName + "|" + ConnectionString + "|" + DatabaseType).GetHashCode();
        }
        #endregion
    }
}

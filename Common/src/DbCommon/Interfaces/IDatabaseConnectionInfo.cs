using Common.Types;
using DBCommon.Common;

namespace DbCommon.Interfaces
{
    /// <summary>
    /// The database connection of a project: its name, the connection string, the kind of database
    /// and the provider it connects through.
    /// </summary>
    public interface IDatabaseConnectionInfo
    {
        string ConnectionName { get; set; }

        string ConnectionString { get; set; }

        DatabaseType DatabaseType { get; set; }

        IDbProvider ConnectionProvider { get; set; }

        /// <summary>
        /// True when the metadata of the connection is loaded without the relations between tables.
        /// </summary>
        bool DisableLoadMetadataRelations { get; set; }
    }
}

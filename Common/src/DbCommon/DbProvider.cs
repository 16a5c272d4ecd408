/*
 * Wraps one provider's metadata and creates new commands and data adapters by instantiating the
 * types it names.
 */
using System;
using System.Data;

namespace DBCommon.Common
{
    /// <summary>
    /// Creates the commands and adapters of the provider its metadata describes.
    /// </summary>
    [Serializable()]
    public class DbProvider : IDbProvider
    {
        #region Constructors
        public DbProvider(IDbMetadata dbMetadata)
        {
            DbMetadata = dbMetadata;
        }
        #endregion

        #region Properties
        public IDbMetadata DbMetadata { get; private set; }
        #endregion

        #region Methods
        public IDbCommand CreateCommand()
        {
            // Activator needs a public parameterless constructor; a null CommandType throws
            // ArgumentNullException, and each call returns a new object.
            return (IDbCommand)Activator.CreateInstance(DbMetadata.CommandType);
        }

        public IDbDataAdapter CreateDataAdapter()
        {
            return (IDbDataAdapter)Activator.CreateInstance(DbMetadata.DataAdapterType);
        }
        #endregion
    }
}

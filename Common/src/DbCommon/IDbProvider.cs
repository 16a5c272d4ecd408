using System.Data;

namespace DBCommon.Common
{
    /// <summary>
    /// An ADO.NET provider that the studio connects through: its connections, commands and
    /// adapters, and the metadata that names it.
    /// </summary>
    public interface IDbProvider
    {
        /// <summary>
        /// The metadata that names the provider and its ADO.NET types.
        /// </summary>
        IDbMetadata DbMetadata { get; }

        /// <summary>
        /// Creates a new command of the provider's command type.
        /// </summary>
        IDbCommand CreateCommand();

        /// <summary>
        /// Creates a new data adapter of the provider's adapter type.
        /// </summary>
        IDbDataAdapter CreateDataAdapter();
    }
}

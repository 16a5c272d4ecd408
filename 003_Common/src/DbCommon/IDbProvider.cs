namespace DBCommon.Common
{
    /// <summary>
    /// An ADO.NET provider that the studio connects through: its connections, commands and
    /// adapters, and the metadata that names it.
    /// </summary>
    public interface IDbProvider
    {
    }
}

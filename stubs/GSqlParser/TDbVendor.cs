// Stand-in for the commercial SQL parser gudusoft.gsqlparser (not served by any registry): the SQL
// dialects the project names.
namespace gudusoft.gsqlparser
{
    /// <summary>
    /// The SQL dialect a parser reads.
    /// </summary>
    public enum TDbVendor
    {
        DbVGeneric,
        DbVGeneralSql,
        DbVMssql,
        DbVOracle,
        DbVMysql,
        DbVAccess
    }
}

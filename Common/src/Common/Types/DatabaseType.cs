/*
 * Names the database providers, with None (the default 0) and Other.
 */
using System;

namespace Common.Types
{
    [Serializable()]
    public enum DatabaseType
    {
        None,
        Oracle,
        MSSql,
        MSAccess,
        OleDb,
        MySql,
        Odbc,
        Other
    }
}

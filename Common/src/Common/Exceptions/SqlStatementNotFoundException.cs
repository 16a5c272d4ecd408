using System;

namespace Common.Exceptions
{
    /// <summary>
    /// Thrown when a text holds no SQL statement of the kind a parser reads.
    /// </summary>
    [Serializable()]
    public class SqlStatementNotFoundException : Exception
    {
        public SqlStatementNotFoundException(string message) : base(message) { }
    }
}

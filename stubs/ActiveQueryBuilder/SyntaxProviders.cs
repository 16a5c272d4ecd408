// Stand-in for the commercial query builder ActiveDatabaseSoftware.ActiveQueryBuilder (not served by
// any registry): the SQL dialects, which here decide how a name that needs quoting is quoted.
using System;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    /// <summary>
    /// A SQL dialect. Names that are not plain identifiers, or are reserved words, are written
    /// between the dialect's quotes.
    /// </summary>
    public abstract class BaseSyntaxProvider : IDisposable
    {
        private static readonly string[] ReservedWords =
        {
            "ADD", "ALL", "AND", "AS", "BY", "COLUMN", "CREATE", "DELETE", "DESC", "FROM", "GROUP", "INDEX",
            "INSERT", "JOIN", "KEY", "NOT", "NULL", "OR", "ORDER", "SELECT", "SET", "TABLE", "UPDATE", "USER",
            "VALUES", "VIEW", "WHERE"
        };

        protected abstract string QuoteBegin { get; }

        protected abstract string QuoteEnd { get; }

        /// <summary>
        /// The name as it is written in SQL of this dialect.
        /// </summary>
        internal string QuoteIfNeeded(string name)
        {
            bool plain = name.Length > 0 && (char.IsLetter(name[0]) || name[0] == '_') &&
                Array.TrueForAll(name.ToCharArray(), c => char.IsLetterOrDigit(c) || c == '_') &&
                Array.IndexOf(ReservedWords, name.ToUpperInvariant()) < 0;
            return plain ? name : QuoteBegin + name.Replace(QuoteEnd, QuoteEnd + QuoteEnd) + QuoteEnd;
        }

        /// <summary>
        /// A dialect holds no resources; there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class SQL92SyntaxProvider : BaseSyntaxProvider
    {
        protected override string QuoteBegin { get { return "\""; } }
        protected override string QuoteEnd { get { return "\""; } }
    }

    public class OracleSyntaxProvider : BaseSyntaxProvider
    {
        protected override string QuoteBegin { get { return "\""; } }
        protected override string QuoteEnd { get { return "\""; } }
    }

    public class MSSQLSyntaxProvider : BaseSyntaxProvider
    {
        protected override string QuoteBegin { get { return "["; } }
        protected override string QuoteEnd { get { return "]"; } }
    }

    public class MSAccessSyntaxProvider : BaseSyntaxProvider
    {
        protected override string QuoteBegin { get { return "["; } }
        protected override string QuoteEnd { get { return "]"; } }
    }

    public class MySQLSyntaxProvider : BaseSyntaxProvider
    {
        protected override string QuoteBegin { get { return "`"; } }
        protected override string QuoteEnd { get { return "`"; } }
    }
}

// Stand-in for the commercial SQL parser gudusoft.gsqlparser (not served by any registry): the
// parsed statements. INSERT, UPDATE and DELETE are broken into their parts and written out
// again from those parts, so changes to the table or the fields show in AsText.
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace gudusoft.gsqlparser
{
    public enum TSqlStatementType
    {
        sstInsert,
        sstUpdate,
        sstDelete,
        sstUnknown
    }

    /// <summary>
    /// A statement; one that is not an INSERT, UPDATE or DELETE keeps only its text.
    /// </summary>
    public class TCustomSqlStatement
    {
        private readonly TLzFieldList fields = new TLzFieldList();
        private readonly List<TLzTable> tables = new List<TLzTable>();
        private readonly TLzVarList sqlVars = new TLzVarList();
        private readonly TLzVarList parameters = new TLzVarList();
        private readonly List<string> errors = new List<string>();

        protected internal TCustomSqlStatement(TDbVendor dbVendor)
        {
            DbVendor = dbVendor;
            SourceText = string.Empty;
            Tail = string.Empty;
        }

        public virtual TSqlStatementType SqlStatementType
        {
            get { return TSqlStatementType.sstUnknown; }
        }

        /// <summary>
        /// The target table.
        /// </summary>
        public TLzTable Table { get; set; }

        /// <summary>
        /// Every table the statement names before its WHERE clause.
        /// </summary>
        public List<TLzTable> Tables
        {
            get { return tables; }
        }

        /// <summary>
        /// The column list of an INSERT or the assignments of an UPDATE.
        /// </summary>
        public TLzFieldList Fields
        {
            get { return fields; }
        }

        /// <summary>
        /// The @name variables.
        /// </summary>
        public TLzVarList SqlVars
        {
            get { return sqlVars; }
        }

        /// <summary>
        /// The :name bind parameters.
        /// </summary>
        public TLzVarList Params
        {
            get { return parameters; }
        }

        public TLzCustomExpression WhereClause { get; internal set; }

        public int ErrorCount
        {
            get { return errors.Count; }
        }

        public string ErrorMessages
        {
            get { return string.Join("\r\n", errors); }
        }

        public virtual string AsText
        {
            get { return SourceText; }
        }

        internal TDbVendor DbVendor { get; private set; }

        internal string SourceText { get; set; }

        /// <summary>
        /// The text after the parts this parser breaks down (WHERE clause and what follows),
        /// written out unchanged.
        /// </summary>
        internal string Tail { get; set; }

        internal IList<string> Errors
        {
            get { return errors; }
        }

        /// <summary>
        /// Appends " " and the tail when there is one.
        /// </summary>
        protected string WithTail(StringBuilder sb)
        {
            if (Tail.Length > 0) sb.Append(' ').Append(Tail);
            return sb.ToString();
        }
    }

    /// <summary>
    /// INSERT INTO table (fields) VALUES (values), or with a SELECT in place of VALUES.
    /// </summary>
    public class TInsertSqlStatement : TCustomSqlStatement
    {
        private readonly TLzFieldList values = new TLzFieldList();

        public TInsertSqlStatement(TDbVendor dbVendor)
            : base(dbVendor)
        {
        }

        public override TSqlStatementType SqlStatementType
        {
            get { return TSqlStatementType.sstInsert; }
        }

        public TLzFieldList Values
        {
            get { return values; }
        }

        internal bool HasValuesClause { get; set; }

        public override string AsText
        {
            get
            {
                StringBuilder sb = new StringBuilder("INSERT INTO ");
                sb.Append(Table != null ? Table.AsText : string.Empty);
                if (Fields.Join().Length > 0) sb.Append(" (").Append(Fields.Join()).Append(')');
                if (HasValuesClause || Values.Count() > 0) sb.Append(" VALUES (").Append(Values.Join()).Append(')');
                return WithTail(sb);
            }
        }
    }

    /// <summary>
    /// UPDATE tables SET assignments, followed by its WHERE clause.
    /// </summary>
    public class TUpdateSqlStatement : TCustomSqlStatement
    {
        private readonly List<TLzJoin> updateTables = new List<TLzJoin>();

        public TUpdateSqlStatement(TDbVendor dbVendor)
            : base(dbVendor)
        {
        }

        public override TSqlStatementType SqlStatementType
        {
            get { return TSqlStatementType.sstUpdate; }
        }

        public List<TLzJoin> UpdateTables
        {
            get { return updateTables; }
        }

        public override string AsText
        {
            get
            {
                StringBuilder sb = new StringBuilder("UPDATE ");
                if (UpdateTables.Count > 0)
                    sb.Append(string.Join(", ", UpdateTables.ConvertAll(t => t.AsText)));
                else if (Table != null)
                    sb.Append(Table.Reference);
                sb.Append(" SET ").Append(Fields.Join());
                return WithTail(sb);
            }
        }
    }

    /// <summary>
    /// DELETE FROM table, followed by its WHERE clause.
    /// </summary>
    public class TDeleteSqlStatement : TCustomSqlStatement
    {
        public TDeleteSqlStatement(TDbVendor dbVendor)
            : base(dbVendor)
        {
        }

        public override TSqlStatementType SqlStatementType
        {
            get { return TSqlStatementType.sstDelete; }
        }

        public override string AsText
        {
            get
            {
                StringBuilder sb = new StringBuilder("DELETE FROM ");
                sb.Append(Table != null ? Table.Reference : string.Empty);
                return WithTail(sb);
            }
        }
    }

    /// <summary>
    /// The statements of a parsed text in order.
    /// </summary>
    public class TSqlStatementList : IEnumerable<TCustomSqlStatement>
    {
        private readonly List<TCustomSqlStatement> statements = new List<TCustomSqlStatement>();

        public int Count()
        {
            return statements.Count;
        }

        public TCustomSqlStatement this[int index]
        {
            get { return statements[index]; }
        }

        internal void Add(TCustomSqlStatement statement)
        {
            statements.Add(statement);
        }

        internal void Clear()
        {
            statements.Clear();
        }

        public IEnumerator<TCustomSqlStatement> GetEnumerator()
        {
            return statements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

// Stand-in for the commercial SQL parser gudusoft.gsqlparser (not served by any registry): the
// nodes of a parsed statement (expressions, fields, tables) and their lists.
using System.Collections;
using System.Collections.Generic;

namespace gudusoft.gsqlparser
{
    /// <summary>
    /// Called for each node of an expression tree; returning false stops the walk.
    /// </summary>
    public delegate bool TLzExprVisitFunc(TLz_Node pnode, bool pIsLeafNode);

    /// <summary>
    /// A node of a parsed statement, with its SQL text and the node that holds it.
    /// </summary>
    public class TLz_Node
    {
        private string text = string.Empty;

        public TLz_Node parentNode { get; internal set; }

        public virtual string AsText
        {
            get { return text; }
            set { text = value ?? string.Empty; }
        }
    }

    /// <summary>
    /// An expression: a leaf (column, literal, variable, call) or an operator node whose operands
    /// are lexpr and rexpr (a unary operator has only rexpr).
    /// </summary>
    public class TLzCustomExpression : TLz_Node
    {
        private TLzCustomExpression left;
        private TLzCustomExpression right;

        public TLzCustomExpression(TCustomSqlStatement statement)
        {
        }

        internal TLzCustomExpression(string text, TLzCustomExpression left, TLzCustomExpression right)
        {
            AsText = text;
            lexpr = left;
            rexpr = right;
        }

        internal int StartPosition { get; set; }
        internal int EndPosition { get; set; }

        public TLzCustomExpression lexpr
        {
            get { return left; }
            set { left = value; if (value != null) value.parentNode = this; }
        }

        public TLzCustomExpression rexpr
        {
            get { return right; }
            set { right = value; if (value != null) value.parentNode = this; }
        }

        /// <summary>
        /// Visits the left subtree, this node, then the right subtree. Returns false when the
        /// visitor stopped the walk.
        /// </summary>
        public bool InOrderTraverse(TLzExprVisitFunc visitFunc)
        {
            if (lexpr != null && !lexpr.InOrderTraverse(visitFunc)) return false;
            if (!visitFunc(this, lexpr == null && rexpr == null)) return false;
            return rexpr == null || rexpr.InOrderTraverse(visitFunc);
        }
    }

    /// <summary>
    /// An entry of a field list: a column of an INSERT, a value of its VALUES list or an
    /// assignment of an UPDATE's SET list. Setting AsText replaces the text the expression gives.
    /// </summary>
    public class TLzField : TLz_Node
    {
        private string text;

        public TLzField(TCustomSqlStatement statement)
        {
        }

        public TLzCustomExpression FieldExpr { get; set; }

        public override string AsText
        {
            get { return text ?? (FieldExpr != null ? FieldExpr.AsText : string.Empty); }
            set { text = value ?? string.Empty; }
        }
    }

    /// <summary>
    /// A list of fields in statement order.
    /// </summary>
    public class TLzFieldList : IEnumerable<TLzField>
    {
        private readonly List<TLzField> fields = new List<TLzField>();

        public int Count()
        {
            return fields.Count;
        }

        public TLzField get_Fields(int index)
        {
            return fields[index];
        }

        public void Add(TLzField field)
        {
            fields.Add(field);
        }

        public void Remove(int index)
        {
            fields.RemoveAt(index);
        }

        public void Clear()
        {
            fields.Clear();
        }

        /// <summary>
        /// The index of the first field whose text is the name (ignoring case and surrounding
        /// blanks), or -1.
        /// </summary>
        public int GetFieldIndexByName(string name)
        {
            return fields.FindIndex(f => string.Equals(f.AsText.Trim(), (name ?? "").Trim(), System.StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The texts of the fields that are not blank, joined by commas.
        /// </summary>
        internal string Join()
        {
            List<string> texts = new List<string>();
            foreach (TLzField field in fields)
            {
                if (field.AsText.Trim().Length > 0) texts.Add(field.AsText.Trim());
            }
            return string.Join(", ", texts);
        }

        public IEnumerator<TLzField> GetEnumerator()
        {
            return fields.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A table a statement names; AsText is the name as written, without the alias.
    /// </summary>
    public class TLzTable : TLz_Node
    {
        public TLzTable(TCustomSqlStatement statement)
        {
            TableName = string.Empty;
            TableAlias = string.Empty;
        }

        public string TableName { get; set; }

        internal string TableAlias { get; set; }

        public override string AsText
        {
            get { return TableName; }
            set { TableName = value ?? string.Empty; }
        }

        /// <summary>
        /// Empties the table's name and alias.
        /// </summary>
        public void clear()
        {
            TableName = string.Empty;
            TableAlias = string.Empty;
        }

        /// <summary>
        /// The name followed by the alias, as a statement writes it.
        /// </summary>
        internal string Reference
        {
            get { return TableAlias.Length > 0 ? TableName + " " + TableAlias : TableName; }
        }
    }

    /// <summary>
    /// A table entry of an UPDATE's table list.
    /// </summary>
    public class TLzJoin : TLz_Node
    {
        public TLzJoin(TCustomSqlStatement statement)
        {
        }

        public TLzTable JoinTable { get; set; }

        public override string AsText
        {
            get { return JoinTable != null ? JoinTable.Reference : string.Empty; }
        }
    }

    /// <summary>
    /// A variable (@name) or bind parameter (:name) of a statement: its token and its name
    /// without the leading character.
    /// </summary>
    public class TLzVar
    {
        internal TLzVar(TSourceToken token)
        {
            SourceToken = token;
            ValueName = token.SourceCode.Substring(1);
        }

        public TSourceToken SourceToken { get; private set; }

        public string ValueName { get; private set; }
    }

    /// <summary>
    /// The distinct variables of a statement in the order they first appear.
    /// </summary>
    public class TLzVarList : IEnumerable<TLzVar>
    {
        private readonly List<TLzVar> vars = new List<TLzVar>();

        public int Count()
        {
            return vars.Count;
        }

        public TLzVar get_Values(int index)
        {
            return vars[index];
        }

        public TLzVar this[int index]
        {
            get { return vars[index]; }
        }

        internal void Add(TSourceToken token)
        {
            if (!vars.Exists(v => string.Equals(v.SourceToken.SourceCode, token.SourceCode, System.StringComparison.OrdinalIgnoreCase)))
                vars.Add(new TLzVar(token));
        }

        public IEnumerator<TLzVar> GetEnumerator()
        {
            return vars.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

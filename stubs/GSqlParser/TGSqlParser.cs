// Stand-in for the commercial SQL parser gudusoft.gsqlparser (not served by any registry): the
// parser. It splits a text into statements at semicolons and breaks INSERT, UPDATE and DELETE
// statements into table, fields, values, assignments and WHERE expression tree; syntax errors
// are counted with their line and column.
using System;
using System.Collections.Generic;

namespace gudusoft.gsqlparser
{
    /// <summary>
    /// The text a parser reads.
    /// </summary>
    public class TSqlText
    {
        private string text = string.Empty;

        public string Text
        {
            get { return text; }
            set { text = value ?? string.Empty; }
        }
    }

    public class TGSqlParser : IDisposable
    {
        private readonly TDbVendor dbVendor;
        private readonly TSqlText sqlText = new TSqlText();
        private readonly TSqlStatementList sqlStatements = new TSqlStatementList();
        private readonly List<string> errors = new List<string>();

        public TGSqlParser(TDbVendor dbVendor)
        {
            this.dbVendor = dbVendor;
        }

        public TSqlText SqlText
        {
            get { return sqlText; }
        }

        public TSqlStatementList SqlStatements
        {
            get { return sqlStatements; }
        }

        public int ErrorCount
        {
            get { return errors.Count; }
        }

        public string ErrorMessages
        {
            get { return string.Join("\r\n", errors); }
        }

        /// <summary>
        /// Parses SqlText.Text into SqlStatements, replacing the result of an earlier call.
        /// Returns the number of errors.
        /// </summary>
        public int Parse()
        {
            sqlStatements.Clear();
            errors.Clear();
            string text = sqlText.Text;
            List<TSourceToken> tokens = SqlLexer.Tokenize(text, dbVendor, errors);
            int start = 0;
            // This stub splits statements only at ";" tokens, so two statements without a
            // semicolon between them become one statement. The library also finds statement
            // boundaries without separators, for example in T-SQL batches.
            for (int i = 0; i <= tokens.Count; i++)
            {
                if (i < tokens.Count && !tokens[i].Is(";")) continue;
                if (i > start)
                {
                    // Here, anything other than INSERT, UPDATE or DELETE becomes a plain
                    // TCustomSqlStatement of type sstUnknown that keeps only its text. The library
                    // parses SELECT and other statements into their own statement classes, with
                    // their own types.
                    TCustomSqlStatement statement = new StatementParser(text, tokens.GetRange(start, i - start), dbVendor).Parse();
                    errors.AddRange(statement.Errors);
                    sqlStatements.Add(statement);
                }
                start = i + 1;
            }
            return errors.Count;
        }

        public void Dispose()
        {
            sqlStatements.Clear();
            errors.Clear();
        }
    }

    /// <summary>
    /// Recursive-descent parser for one statement's tokens. A syntax error stops the statement's
    /// parse; the parts read before it stay filled in.
    /// </summary>
    internal class StatementParser
    {
        private static readonly string[] ClauseWords =
        {
            "SET", "VALUES", "SELECT", "DEFAULT", "WHERE", "FROM", "ORDER", "LIMIT", "RETURNING",
            "OUTPUT", "OPTION", "USING", "WITH"
        };

        private static readonly string[] StatementWords =
        {
            "SELECT", "WITH", "(", "CREATE", "ALTER", "DROP", "TRUNCATE", "MERGE", "EXEC", "EXECUTE", "CALL",
            "DECLARE", "SET", "IF", "BEGIN", "COMMIT", "ROLLBACK", "GRANT", "REVOKE", "USE", "SHOW", "PRINT"
        };

        private readonly string text;
        private readonly List<TSourceToken> tokens;
        private readonly TDbVendor dbVendor;
        private int pos;

        private class SyntaxError : Exception
        {
            public SyntaxError(string message) : base(message) { }
        }

        internal StatementParser(string text, List<TSourceToken> tokens, TDbVendor dbVendor)
        {
            this.text = text;
            this.tokens = tokens;
            this.dbVendor = dbVendor;
        }

        private TSourceToken Current
        {
            get { return pos < tokens.Count ? tokens[pos] : null; }
        }

        private bool At(string word)
        {
            return Current != null && Current.Is(word);
        }

        private bool Accept(string word)
        {
            if (!At(word)) return false;
            pos++;
            return true;
        }

        private TSourceToken Expect(string word)
        {
            if (!At(word)) throw Error("\"" + word + "\" expected");
            return tokens[pos++];
        }

        private SyntaxError Error(string expected)
        {
            TSourceToken at = Current ?? tokens[tokens.Count - 1];
            string near = Current == null ? "end of statement" : "\"" + at.SourceCode + "\"";
            return new SyntaxError(SqlLexer.Message(at.Line, at.Column, expected + " near " + near));
        }

        private string Source(int start, int end)
        {
            return text.Substring(start, end - start);
        }

        internal TCustomSqlStatement Parse()
        {
            string sourceText = Source(tokens[0].Position, tokens[tokens.Count - 1].EndPosition);
            TCustomSqlStatement statement;
            if (At("INSERT")) statement = new TInsertSqlStatement(dbVendor);
            else if (At("UPDATE")) statement = new TUpdateSqlStatement(dbVendor);
            else if (At("DELETE")) statement = new TDeleteSqlStatement(dbVendor);
            else statement = new TCustomSqlStatement(dbVendor);
            statement.SourceText = sourceText;

            foreach (TSourceToken token in tokens)
            {
                if (token.Kind == TokenKind.Variable) statement.SqlVars.Add(token);
                if (token.Kind == TokenKind.BindParameter) statement.Params.Add(token);
            }
            try
            {
                if (statement is TInsertSqlStatement) ParseInsert((TInsertSqlStatement)statement);
                else if (statement is TUpdateSqlStatement) ParseUpdate((TUpdateSqlStatement)statement);
                else if (statement is TDeleteSqlStatement) ParseDelete((TDeleteSqlStatement)statement);
                else if (Array.FindIndex(StatementWords, w => At(w)) < 0) throw Error("statement expected");
            }
            catch (SyntaxError error)
            {
                statement.Errors.Add(error.Message);
            }
            return statement;
        }

        #region Statements

        private void ParseInsert(TInsertSqlStatement statement)
        {
            Expect("INSERT");
            Accept("INTO");
            statement.Table = ParseTable(statement, false);
            if (At("(") && !(pos + 1 < tokens.Count && (tokens[pos + 1].Is("SELECT") || tokens[pos + 1].Is("WITH"))))
            {
                Expect("(");
                do
                {
                    TLzField field = new TLzField(statement);
                    field.FieldExpr = ParseName();
                    statement.Fields.Add(field);
                } while (Accept(","));
                Expect(")");
            }
            if (Accept("VALUES"))
            {
                statement.HasValuesClause = true;
                Expect("(");
                do
                {
                    TLzField value = new TLzField(statement);
                    value.FieldExpr = ParseExpression();
                    statement.Values.Add(value);
                } while (Accept(","));
                Expect(")");
                if (Current != null && !At(",") && !At("ON") && !At("RETURNING")) throw Error("end of statement expected");
            }
            else if (!At("SELECT") && !At("WITH") && !At("(") && !At("DEFAULT"))
            {
                throw Error("VALUES or SELECT expected");
            }
            statement.Tail = Current == null ? string.Empty : Source(Current.Position, tokens[tokens.Count - 1].EndPosition);
        }

        private void ParseUpdate(TUpdateSqlStatement statement)
        {
            Expect("UPDATE");
            do
            {
                TLzJoin join = new TLzJoin(statement);
                join.JoinTable = ParseTable(statement, true);
                statement.UpdateTables.Add(join);
                if (statement.Table == null) statement.Table = join.JoinTable;
            } while (Accept(","));
            Expect("SET");
            do
            {
                TLzCustomExpression column = ParseName();
                Expect("=");
                TLzCustomExpression value = ParseExpression();
                TLzField field = new TLzField(statement);
                field.FieldExpr = Node(column, value);
                statement.Fields.Add(field);
            } while (Accept(","));
            ParseTail(statement, "WHERE", "FROM", "ORDER", "LIMIT", "RETURNING", "OUTPUT", "OPTION");
        }

        private void ParseDelete(TDeleteSqlStatement statement)
        {
            Expect("DELETE");
            Accept("FROM");
            statement.Table = ParseTable(statement, true);
            ParseTail(statement, "WHERE", "FROM", "USING", "ORDER", "LIMIT", "RETURNING", "OUTPUT", "OPTION");
        }

        /// <summary>
        /// Keeps the rest of the statement as its tail, which must be empty or start with one of
        /// the given clauses, and parses the WHERE clause found in it outside parentheses.
        /// </summary>
        private void ParseTail(TCustomSqlStatement statement, params string[] clauses)
        {
            if (Current == null) return;
            if (Array.FindIndex(clauses, c => At(c)) < 0) throw Error("end of statement or WHERE expected");
            statement.Tail = Source(Current.Position, tokens[tokens.Count - 1].EndPosition);
            for (int depth = 0; pos < tokens.Count; pos++)
            {
                if (At("(")) depth++;
                else if (At(")")) depth--;
                else if (depth == 0 && At("WHERE")) break;
            }
            if (!Accept("WHERE")) return;
            statement.WhereClause = ParseExpression();
            if (Current != null && !At("ORDER") && !At("LIMIT") && !At("RETURNING") && !At("OPTION"))
                throw Error("end of statement expected");
        }

        /// <summary>
        /// A table name (name.name... as written) and, where allowed, its alias.
        /// </summary>
        private TLzTable ParseTable(TCustomSqlStatement statement, bool withAlias)
        {
            TLzTable table = new TLzTable(statement);
            table.TableName = ParseName().AsText;
            if (withAlias && (Accept("AS") || (Current != null && IsIdentifier(Current) && !IsClauseWord(Current))))
            {
                if (Current == null || !IsIdentifier(Current)) throw Error("alias expected");
                table.TableAlias = tokens[pos++].SourceCode;
            }
            statement.Tables.Add(table);
            return table;
        }

        #endregion

        #region Expressions

        private static bool IsIdentifier(TSourceToken token)
        {
            return token.Kind == TokenKind.Word || token.Kind == TokenKind.QuotedIdentifier;
        }

        private static bool IsClauseWord(TSourceToken token)
        {
            return Array.FindIndex(ClauseWords, w => token.Is(w)) >= 0;
        }

        private TLzCustomExpression Leaf(int start, int end)
        {
            TLzCustomExpression leaf = new TLzCustomExpression(Source(start, end), null, null);
            leaf.StartPosition = start;
            leaf.EndPosition = end;
            return leaf;
        }

        private TLzCustomExpression Node(TLzCustomExpression left, TLzCustomExpression right)
        {
            int start = left != null ? left.StartPosition : right.StartPosition;
            TLzCustomExpression node = new TLzCustomExpression(Source(start, right.EndPosition), left, right);
            node.StartPosition = start;
            node.EndPosition = right.EndPosition;
            return node;
        }

        /// <summary>
        /// name, name.name or name.name.name (each part a word or quoted identifier).
        /// </summary>
        private TLzCustomExpression ParseName()
        {
            if (Current == null || !IsIdentifier(Current) || IsClauseWord(Current)) throw Error("name expected");
            int start = Current.Position;
            pos++;
            while (At("."))
            {
                int next = pos;
                while (next < tokens.Count && tokens[next].Is(".")) next++;
                if (next == tokens.Count || !IsIdentifier(tokens[next])) break;
                pos = next + 1;
            }
            return Leaf(start, tokens[pos - 1].EndPosition);
        }

        private TLzCustomExpression ParseExpression()
        {
            TLzCustomExpression left = ParseAnd();
            while (Accept("OR")) left = Node(left, ParseAnd());
            return left;
        }

        private TLzCustomExpression ParseAnd()
        {
            TLzCustomExpression left = ParseNot();
            while (Accept("AND")) left = Node(left, ParseNot());
            return left;
        }

        private TLzCustomExpression ParseNot()
        {
            if (At("NOT") || At("EXISTS"))
            {
                int start = tokens[pos++].Position;
                TLzCustomExpression operand = ParseNot();
                TLzCustomExpression node = Node(null, operand);
                node.StartPosition = start;
                node.AsText = Source(start, operand.EndPosition);
                return node;
            }
            return ParsePredicate();
        }

        private TLzCustomExpression ParsePredicate()
        {
            TLzCustomExpression left = ParseAdditive();
            if (At("=") || At("<>") || At("!=") || At("<") || At(">") || At("<=") || At(">="))
            {
                pos++;
                return Node(left, ParseAdditive());
            }
            if (At("IS"))
            {
                pos++;
                Accept("NOT");
                int start = Expect("NULL").Position;
                return Node(left, Leaf(start, start + 4));
            }
            bool not = Accept("NOT");
            if (Accept("LIKE"))
            {
                TLzCustomExpression node = Node(left, ParseAdditive());
                return Accept("ESCAPE") ? Node(node, ParseAdditive()) : node;
            }
            if (Accept("BETWEEN"))
            {
                TLzCustomExpression low = ParseAdditive();
                Expect("AND");
                return Node(left, Node(low, ParseAdditive()));
            }
            if (Accept("IN"))
            {
                return Node(left, ParsePrimary());
            }
            if (not) throw Error("LIKE, BETWEEN or IN expected");
            return left;
        }

        private TLzCustomExpression ParseAdditive()
        {
            TLzCustomExpression left = ParseMultiplicative();
            while (At("+") || At("-") || At("||"))
            {
                pos++;
                left = Node(left, ParseMultiplicative());
            }
            return left;
        }

        private TLzCustomExpression ParseMultiplicative()
        {
            TLzCustomExpression left = ParseUnary();
            while (At("*") || At("/") || At("%"))
            {
                pos++;
                left = Node(left, ParseUnary());
            }
            return left;
        }

        private TLzCustomExpression ParseUnary()
        {
            if (At("-") || At("+"))
            {
                int start = tokens[pos++].Position;
                TLzCustomExpression operand = ParseUnary();
                TLzCustomExpression node = Node(null, operand);
                node.StartPosition = start;
                node.AsText = Source(start, operand.EndPosition);
                return node;
            }
            return ParsePrimary();
        }

        /// <summary>
        /// A literal, variable, column, function call, CASE expression, parenthesised expression
        /// or list, or subquery. Calls, CASE and subqueries are leaves holding their whole text;
        /// a list (a, b, c) is a chain of "," nodes.
        /// </summary>
        private TLzCustomExpression ParsePrimary()
        {
            TSourceToken token = Current;
            if (token == null) throw Error("expression expected");
            if (token.Is("("))
            {
                // In this stub a subquery in parentheses becomes one leaf holding its whole text,
                // with no subtree. The library parses the inner SELECT into its own statement with
                // tables, fields and expressions.
                if (pos + 1 < tokens.Count && (tokens[pos + 1].Is("SELECT") || tokens[pos + 1].Is("WITH")))
                    return Leaf(token.Position, SkipBalanced("(", ")"));
                pos++;
                TLzCustomExpression inner = ParseExpression();
                while (Accept(",")) inner = Node(inner, ParseExpression());
                inner.StartPosition = token.Position;
                inner.EndPosition = Expect(")").EndPosition;
                inner.AsText = Source(inner.StartPosition, inner.EndPosition);
                return inner;
            }
            if (token.Is("CASE"))
                return Leaf(token.Position, SkipBalanced("CASE", "END"));
            if (token.Kind == TokenKind.Number || token.Kind == TokenKind.String || token.Kind == TokenKind.Variable ||
                token.Kind == TokenKind.BindParameter || token.Is("?") || token.Is("*"))
            {
                pos++;
                return Leaf(token.Position, token.EndPosition);
            }
            if (IsIdentifier(token) && !IsClauseWord(token))
            {
                TLzCustomExpression name = ParseName();
                if (!At("(")) return name;
                // In this stub a function call becomes one leaf covering the name through the
                // closing parenthesis, and its arguments are never parsed. A visitor sees the call
                // only as text, whereas the library gives calls their own node with the arguments
                // as expressions.
                return Leaf(name.StartPosition, SkipBalanced("(", ")"));
            }
            throw Error("expression expected");
        }

        /// <summary>
        /// Moves past the open word at the current token and its matching close; returns the end
        /// position of the close.
        /// </summary>
        private int SkipBalanced(string open, string close)
        {
            int depth = 0;
            do
            {
                if (Current == null) throw Error("\"" + close + "\" expected");
                if (At(open)) depth++;
                else if (At(close)) depth--;
                pos++;
            } while (depth > 0);
            return tokens[pos - 1].EndPosition;
        }

        #endregion
    }
}

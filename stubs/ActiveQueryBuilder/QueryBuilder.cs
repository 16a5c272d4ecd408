// Stand-in for the commercial query builder ActiveDatabaseSoftware.ActiveQueryBuilder (not served by
// any registry): the query builder, reduced to reading a SELECT statement and finding its
// parameters with the column each is compared with, and that column's type from the metadata.
using System;
using System.Collections.Generic;
using System.Data;

namespace ActiveDatabaseSoftware.ActiveQueryBuilder
{
    /// <summary>
    /// A parameter (@name or :name) of the query, the column it is compared with and how.
    /// </summary>
    public class Parameter
    {
        internal Parameter(string name)
        {
            Name = name;
            DataType = DbType.Object;
            ComparedObject = string.Empty;
            ComparedField = string.Empty;
            CompareOperator = string.Empty;
            Value = DBNull.Value;
        }

        /// <summary>
        /// The name without its leading @ or :.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// The type of the compared column; DbType.Object when there is none.
        /// </summary>
        public DbType DataType { get; set; }

        /// <summary>
        /// The table (or alias) of the compared column; empty when there is none.
        /// </summary>
        public string ComparedObject { get; internal set; }

        public string ComparedField { get; internal set; }

        /// <summary>
        /// =, &lt;&gt;, &lt;, &gt;, &lt;=, &gt;=, LIKE, NOT LIKE, IN, NOT IN or BETWEEN, read as
        /// "column operator parameter".
        /// </summary>
        public string CompareOperator { get; internal set; }

        public object Value { get; set; }
    }

    public class QueryBuilder : IDisposable
    {
        private static readonly string[] NotAliases =
        {
            "WHERE", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "NATURAL", "JOIN", "ON", "USING", "GROUP",
            "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "LIMIT", "OFFSET", "FETCH", "FOR", "WINDOW"
        };

        private readonly BaseSQLContext sqlContext;
        private readonly bool raiseErrors;
        private readonly Dictionary<string, Parameter> parameters = new Dictionary<string, Parameter>(StringComparer.OrdinalIgnoreCase);
        private string sql = string.Empty;

        /// <param name="raiseErrors">Whether setting SQL to text that is not a SELECT statement throws a FormatException.</param>
        public QueryBuilder(bool raiseErrors)
        {
            this.raiseErrors = raiseErrors;
            sqlContext = new BaseSQLContext(this);
        }

        public BaseSQLContext SQLContext
        {
            get { return sqlContext; }
        }

        public BaseMetadataProvider MetadataProvider
        {
            get { return sqlContext.MetadataProvider; }
        }

        /// <summary>
        /// The parameters of the SQL, by name, in the order they first appear.
        /// </summary>
        public Dictionary<string, Parameter> Parameters
        {
            get { return parameters; }
        }

        /// <summary>
        /// The query text. Setting it reads the statement and fills Parameters.
        /// </summary>
        public string SQL
        {
            get { return sql; }
            set
            {
                sql = value ?? string.Empty;
                parameters.Clear();
                string error;
                List<Token> tokens = Token.Split(sql, out error);
                if (error == null) error = CheckSelect(tokens);
                if (error != null)
                {
                    if (raiseErrors) throw new FormatException(error);
                    return;
                }
                Dictionary<string, string> tables = FindTables(tokens);
                for (int i = 0; i < tokens.Count; i++)
                {
                    if (!tokens[i].IsParameter || parameters.ContainsKey(tokens[i].Text.Substring(1))) continue;
                    Parameter parameter = new Parameter(tokens[i].Text.Substring(1));
                    FindComparison(tokens, i, parameter);
                    ResolveColumn(tables, parameter);
                    parameters.Add(parameter.Name, parameter);
                }
            }
        }

        public void Dispose()
        {
            parameters.Clear();
            sqlContext.MetadataProvider = null;
            sqlContext.SyntaxProvider = null;
            sqlContext.MetadataContainer = null;
        }

        private static string CheckSelect(List<Token> tokens)
        {
            int first = 0;
            while (first < tokens.Count && tokens[first].Is("(")) first++;
            if (first == tokens.Count || !(tokens[first].Is("SELECT") || tokens[first].Is("WITH")))
                return "The query is not a SELECT statement.";
            int depth = 0;
            foreach (Token token in tokens)
            {
                if (token.Is("(")) depth++;
                if (token.Is(")") && --depth < 0) break;
            }
            return depth == 0 ? null : "The query's parentheses do not match.";
        }

        /// <summary>
        /// The tables after FROM and JOIN (and commas of a FROM list): alias or name as written,
        /// unquoted, to the table name.
        /// </summary>
        private static Dictionary<string, string> FindTables(List<Token> tokens)
        {
            Dictionary<string, string> tables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < tokens.Count; i++)
            {
                if (!tokens[i].Is("FROM") && !tokens[i].Is("JOIN")) continue;
                do
                {
                    i++;
                    int end;
                    string name = ReadName(tokens, i, out end);
                    if (name == null) break;
                    i = end;
                    tables[name] = name;
                    if (i < tokens.Count && tokens[i].Is("AS")) i++;
                    if (i < tokens.Count && tokens[i].IsName && Array.FindIndex(NotAliases, w => tokens[i].Is(w)) < 0)
                        tables[tokens[i++].Unquoted] = name;
                } while (i < tokens.Count && tokens[i].Is(",") && tokens[i - 1].IsName);
                i--;
            }
            return tables;
        }

        /// <summary>
        /// Reads name(.name)* starting at index; returns the unquoted parts joined by dots, or null
        /// when no name starts there. end is the index after the name.
        /// </summary>
        private static string ReadName(List<Token> tokens, int index, out int end)
        {
            end = index;
            if (index >= tokens.Count || !tokens[index].IsName || tokens[index].Is("SELECT")) return null;
            string name = tokens[end++].Unquoted;
            while (end + 1 < tokens.Count && tokens[end].Is(".") && tokens[end + 1].IsName)
            {
                name += "." + tokens[end + 1].Unquoted;
                end += 2;
            }
            return name;
        }

        /// <summary>
        /// Reads the column name that ends just before index, walking backwards; returns its start
        /// index or -1.
        /// </summary>
        private static int ColumnBefore(List<Token> tokens, int index)
        {
            int start = index - 1;
            if (start < 0 || !tokens[start].IsName) return -1;
            while (start >= 2 && tokens[start - 1].Is(".") && tokens[start - 2].IsName) start -= 2;
            return start;
        }

        /// <summary>
        /// Finds "column op parameter", "parameter op column", "column [NOT] LIKE parameter",
        /// "column [NOT] IN (..., parameter, ...)" and "column BETWEEN parameter AND parameter".
        /// </summary>
        private static void FindComparison(List<Token> tokens, int index, Parameter parameter)
        {
            int op = index - 1;
            string opText = op >= 0 ? tokens[op].Text.ToUpperInvariant() : string.Empty;
            if (opText == "AND" && op >= 2 && tokens[op - 2].Is("BETWEEN"))
            {
                op -= 2;
                opText = "BETWEEN";
            }
            if (opText == "," || opText == "(")
            {
                for (int depth = 0; op >= 0; op--)
                {
                    if (tokens[op].Is(")")) depth++;
                    else if (tokens[op].Is("(") && depth-- == 0) break;
                }
                op--;
                opText = op >= 0 && tokens[op].Is("IN") ? "IN" : string.Empty;
            }
            if (opText == "LIKE" || opText == "IN")
            {
                if (op >= 1 && tokens[op - 1].Is("NOT"))
                {
                    op--;
                    opText = "NOT " + opText;
                }
            }
            else if (!(opText == "BETWEEN" || IsComparison(opText)))
            {
                // "parameter op column": read it as "column op' parameter".
                op = index + 1;
                int end;
                if (op + 1 >= tokens.Count || !IsComparison(tokens[op].Text) || ReadName(tokens, op + 1, out end) == null) return;
                SetColumn(parameter, tokens, op + 1, end);
                parameter.CompareOperator = Mirror(tokens[op].Text);
                return;
            }
            int start = ColumnBefore(tokens, op);
            if (start < 0) return;
            SetColumn(parameter, tokens, start, op);
            parameter.CompareOperator = opText;
        }

        private static bool IsComparison(string text)
        {
            return text == "=" || text == "<>" || text == "!=" || text == "<" || text == ">" || text == "<=" || text == ">=";
        }

        private static string Mirror(string op)
        {
            switch (op)
            {
                case "<": return ">";
                case ">": return "<";
                case "<=": return ">=";
                case ">=": return "<=";
                default: return op;
            }
        }

        private static void SetColumn(Parameter parameter, List<Token> tokens, int start, int end)
        {
            int ignored;
            string name = ReadName(tokens, start, out ignored);
            int dot = name.LastIndexOf('.');
            parameter.ComparedObject = dot < 0 ? string.Empty : name.Substring(0, dot);
            parameter.ComparedField = name.Substring(dot + 1);
        }

        /// <summary>
        /// Sets DataType from the compared column's metadata field; for a column written without
        /// its table, the first table of the query that has it becomes ComparedObject.
        /// </summary>
        private void ResolveColumn(Dictionary<string, string> tables, Parameter parameter)
        {
            MetadataContainer container = sqlContext.MetadataContainer;
            if (container == null || parameter.ComparedField.Length == 0) return;
            List<string> candidates = new List<string>();
            string table;
            if (parameter.ComparedObject.Length > 0)
                candidates.Add(tables.TryGetValue(parameter.ComparedObject, out table) ? table : parameter.ComparedObject);
            else
                candidates.AddRange(tables.Keys);
            foreach (string candidate in candidates)
            {
                MetadataTable metadataTable = FindTable(container, tables.TryGetValue(candidate, out table) ? table : candidate);
                if (metadataTable == null) continue;
                if (!metadataTable.Fields.Loaded) metadataTable.LoadFields();
                for (int i = 0; i < metadataTable.Fields.Count; i++)
                {
                    if (!string.Equals(metadataTable.Fields[i].NameStrNotQuoted, parameter.ComparedField, StringComparison.OrdinalIgnoreCase)) continue;
                    parameter.DataType = metadataTable.Fields[i].FieldType;
                    if (parameter.ComparedObject.Length == 0) parameter.ComparedObject = candidate;
                    return;
                }
            }
        }

        /// <summary>
        /// The table named name, schema.name or database.schema.name (unquoted, ignoring case).
        /// </summary>
        private static MetadataTable FindTable(MetadataContainer container, string name)
        {
            string[] parts = name.Split('.');
            for (int i = 0; i < container.Count; i++)
            {
                MetadataTable table = container[i] as MetadataTable;
                if (table != null && string.Equals(table.NameStrNotQuoted, parts[parts.Length - 1], StringComparison.OrdinalIgnoreCase) &&
                    (parts.Length < 2 || string.Equals(table.SchemaStrNotQuoted, parts[parts.Length - 2], StringComparison.OrdinalIgnoreCase)))
                    return table;
            }
            return null;
        }

        /// <summary>
        /// A token of the query: a name (word or quoted identifier), parameter, string, number or
        /// symbol. Comments and white space are dropped.
        /// </summary>
        private class Token
        {
            private Token(string text, bool isName, bool isParameter)
            {
                Text = text;
                IsName = isName;
                IsParameter = isParameter;
            }

            public string Text { get; private set; }
            public bool IsName { get; private set; }
            public bool IsParameter { get; private set; }

            public string Unquoted
            {
                get
                {
                    char first = Text[0];
                    if (first != '"' && first != '`' && first != '[') return Text;
                    string close = first == '[' ? "]" : first.ToString();
                    return Text.Substring(1, Text.Length - 2).Replace(close + close, close);
                }
            }

            public bool Is(string text)
            {
                return !IsParameter && string.Equals(Text, text, StringComparison.OrdinalIgnoreCase);
            }

            public static List<Token> Split(string sql, out string error)
            {
                List<Token> tokens = new List<Token>();
                error = null;
                int i = 0;
                while (i < sql.Length)
                {
                    char c = sql[i], next = i + 1 < sql.Length ? sql[i + 1] : '\0';
                    int start = i;
                    bool isName = false, isParameter = false;
                    if (char.IsWhiteSpace(c))
                    {
                        i++;
                        continue;
                    }
                    if (c == '-' && next == '-')
                    {
                        while (i < sql.Length && sql[i] != '\n') i++;
                        continue;
                    }
                    if (c == '/' && next == '*')
                    {
                        int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                        i = end < 0 ? sql.Length : end + 2;
                        continue;
                    }
                    if (c == '\'' || c == '"' || c == '`' || c == '[')
                    {
                        char close = c == '[' ? ']' : c;
                        // A doubled closing quote stays inside.
                        for (i++; i < sql.Length && (sql[i] != close || (i + 1 < sql.Length && sql[i + 1] == close)); i++)
                        {
                            if (sql[i] == close) i++;
                        }
                        if (i == sql.Length)
                        {
                            error = "Unterminated " + (c == '\'' ? "string" : "quoted name") + " in the query.";
                            return tokens;
                        }
                        i++;
                        isName = c != '\'';
                    }
                    else if ((c == '@' || c == ':') && (char.IsLetter(next) || next == '_') && (start == 0 || sql[start - 1] != ':'))
                    {
                        i = WordEnd(sql, i + 1);
                        isParameter = true;
                    }
                    else if (char.IsDigit(c))
                    {
                        while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
                    }
                    else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#' || c == '$')
                    {
                        i = WordEnd(sql, i + 1);
                        isName = true;
                    }
                    else
                    {
                        string pair = i + 1 < sql.Length ? sql.Substring(i, 2) : string.Empty;
                        i += (pair == "<=" || pair == ">=" || pair == "<>" || pair == "!=" || pair == "::" || pair == "||") ? 2 : 1;
                    }
                    tokens.Add(new Token(sql.Substring(start, i - start), isName, isParameter));
                }
                return tokens;
            }

            private static int WordEnd(string sql, int i)
            {
                while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '$' || sql[i] == '@' || sql[i] == '#')) i++;
                return i;
            }
        }
    }
}

// Stand-in for the commercial SQL parser gudusoft.gsqlparser (not served by any registry): the
// tokens of a SQL text and the lexer that cuts them.
using System.Collections.Generic;

namespace gudusoft.gsqlparser
{
    internal enum TokenKind
    {
        Word,
        QuotedIdentifier,
        Number,
        String,
        Variable,
        BindParameter,
        Symbol
    }

    /// <summary>
    /// One token of the SQL text, as written.
    /// </summary>
    public class TSourceToken
    {
        internal TSourceToken(TokenKind kind, string sourceCode, int position, int line, int column)
        {
            Kind = kind;
            SourceCode = sourceCode;
            Position = position;
            Line = line;
            Column = column;
        }

        public string SourceCode { get; private set; }

        internal TokenKind Kind { get; private set; }
        internal int Position { get; private set; }
        internal int EndPosition { get { return Position + SourceCode.Length; } }
        internal int Line { get; private set; }
        internal int Column { get; private set; }

        /// <summary>
        /// True when the token is the given keyword or symbol, ignoring case.
        /// </summary>
        internal bool Is(string text)
        {
            return (Kind == TokenKind.Word || Kind == TokenKind.Symbol) &&
                string.Equals(SourceCode, text, System.StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>
    /// Cuts SQL text into tokens: words, quoted identifiers ("x", [x], `x`), numbers, strings,
    /// @variables, :bind parameters and symbols. Comments and white space are skipped.
    /// </summary>
    internal static class SqlLexer
    {
        internal static List<TSourceToken> Tokenize(string text, TDbVendor vendor, IList<string> errors)
        {
            List<TSourceToken> tokens = new List<TSourceToken>();
            int i = 0, line = 1, lineStart = 0;
            while (i < text.Length)
            {
                char c = text[i];
                int start = i, column = i - lineStart + 1;
                char next = i + 1 < text.Length ? text[i + 1] : '\0';
                TokenKind kind;
                if (c == '\n')
                {
                    i++;
                    line++;
                    lineStart = i;
                    continue;
                }
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if ((c == '-' && next == '-') || (c == '#' && vendor == TDbVendor.DbVMysql))
                {
                    while (i < text.Length && text[i] != '\n') i++;
                    continue;
                }
                if (c == '/' && next == '*')
                {
                    int end = text.IndexOf("*/", i + 2, System.StringComparison.Ordinal);
                    if (end < 0) errors.Add(Message(line, column, "unterminated comment"));
                    i = end < 0 ? text.Length : end + 2;
                    CountLines(text, start, i, ref line, ref lineStart);
                    continue;
                }
                if (c == '\'' || ((c == 'N' || c == 'n') && next == '\''))
                {
                    i = ReadQuoted(text, c == '\'' ? i : i + 1, '\'');
                    kind = TokenKind.String;
                }
                else if (c == '"' || c == '`' || c == '[')
                {
                    i = ReadQuoted(text, i, c == '[' ? ']' : c);
                    kind = TokenKind.QuotedIdentifier;
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(next)))
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '.')) i++;
                    kind = TokenKind.Number;
                }
                else if ((c == '@' && next == '@') || IsWordStart(c))
                {
                    i = ReadWord(text, c == '@' ? i + 2 : i);
                    kind = TokenKind.Word;
                }
                else if (c == '@' && IsWordStart(next))
                {
                    i = ReadWord(text, i + 1);
                    kind = TokenKind.Variable;
                }
                else if (c == ':' && IsWordStart(next) && (start == 0 || text[start - 1] != ':'))
                {
                    i = ReadWord(text, i + 1);
                    kind = TokenKind.BindParameter;
                }
                else
                {
                    string pair = text.Substring(i, next == '\0' ? 1 : 2);
                    i += (pair == "<=" || pair == ">=" || pair == "<>" || pair == "!=" || pair == "||" || pair == "::") ? 2 : 1;
                    kind = TokenKind.Symbol;
                }
                if (i > text.Length)
                {
                    errors.Add(Message(line, column, "unterminated " + (kind == TokenKind.String ? "string" : "identifier")));
                    i = text.Length;
                }
                tokens.Add(new TSourceToken(kind, text.Substring(start, i - start), start, line, column));
                CountLines(text, start, i, ref line, ref lineStart);
            }
            return tokens;
        }

        internal static string Message(int line, int column, string text)
        {
            return string.Format("Syntax error at line {0}, column {1}: {2}", line, column, text);
        }

        private static bool IsWordStart(char c)
        {
            return char.IsLetter(c) || c == '_' || c == '$';
        }

        private static int ReadWord(string text, int i)
        {
            while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '$')) i++;
            return i;
        }

        /// <summary>
        /// Returns the index after the closing quote (a doubled quote stays inside), or one past the
        /// end of the text when the quote is never closed.
        /// </summary>
        private static int ReadQuoted(string text, int i, char close)
        {
            for (i++; i < text.Length; i++)
            {
                if (text[i] != close) continue;
                if (i + 1 < text.Length && text[i + 1] == close)
                    i++;
                else
                    return i + 1;
            }
            return text.Length + 1;
        }

        private static void CountLines(string text, int from, int to, ref int line, ref int lineStart)
        {
            for (int k = from; k < to && k < text.Length; k++)
            {
                if (text[k] == '\n')
                {
                    line++;
                    lineStart = k + 1;
                }
            }
        }
    }
}

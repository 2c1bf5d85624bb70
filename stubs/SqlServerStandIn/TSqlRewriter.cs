// Stand-in for Microsoft SQL Server, which can't be had here: an ADO.NET provider that
// rewrites the T-SQL the pages send into SQLite's dialect and hands it on to Mono.Data.Sqlite.
// This file: the rewrite of the statement text. What text can't do is left to the SQL
// functions in TSqlFunctions.cs (CONVERT, DATEADD, DATEDIFF, YEAR, LIKE, ...).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// Rewrites one T-SQL statement into SQLite's dialect:
    /// TOP n becomes LIMIT n at the end of its own SELECT; ISNULL becomes IFNULL, SUBSTRING substr,
    /// RIGHT TSQL_RIGHT, GETDATE() datetime('now','localtime'); the first argument of CONVERT,
    /// DATEADD and DATEDIFF becomes a string literal for the registered function; string + becomes ||;
    /// qualified targets of UPDATE ... SET lose their qualifier; a function's value that is compared
    /// or sorted on gets COLLATE NOCASE; a bare ORDER BY name that the select list has as table.name
    /// takes that column; date-time literals lose the white space around date and time and get
    /// their seconds (' yyyy-MM-dd  HH:mm ' to 'yyyy-MM-dd HH:mm:00'); a 'yyyyMMdd' literal that
    /// UPDATE writes to a *_date column becomes 'yyyy-MM-dd'; the stored procedure call
    /// geokon.up_geo_ext_appl_version_current 'appl', 'version', 'registered' becomes
    /// INSERT OR REPLACE INTO geo_ext_appl_version_current.
    /// </summary>
    public static class TSqlRewriter
    {
        private enum Kind { Space, Str, Num, Word, Punct, Group }

        private sealed class Node
        {
            public Kind Kind;
            public string Text;
            public List<Node> Children;

            public Node(Kind kind, string text)
            {
                Kind = kind;
                Text = text;
            }

            public bool Is(string word)
            {
                return Kind == Kind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
            }

            public bool IsPunct(string p)
            {
                return Kind == Kind.Punct && Text == p;
            }
        }

        // The keywords the statements use, as sent and as rewritten.
        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "THEN", "ELSE", "WHEN", "CASE", "AS", "ON",
            "IN", "IS", "LIKE", "BETWEEN", "JOIN", "INNER", "LEFT", "OUTER", "ORDER", "BY", "SET", "VALUES",
            "INTO", "ASC", "DESC", "LIMIT", "TOP", "EXISTS", "COLLATE", "UPDATE", "INSERT", "NOCASE"
        };

        private static readonly Regex DateTimeLiteral = new Regex(@"^'\s*(\d{4}-\d{2}-\d{2})\s+(\d{1,2}):(\d{2})(?::(\d{2}))?\s*'$");
        private static readonly Regex DateColumn = new Regex(@"(^|_)date(_|$)", RegexOptions.IgnoreCase);

        /// <summary>Rewrites a T-SQL statement into SQLite's dialect.</summary>
        public static string Rewrite(string tsql)
        {
            try
            {
                return RewriteStatement(BuildTree(Tokenize(tsql)));
            }
            catch (Exception)
            {
                return tsql; // SQLite will then say what it can't take
            }
        }

        private static string RewriteStatement(List<Node> seq)
        {
            string procedureCall = RewriteProcedureCall(seq);
            if (procedureCall != null)
            {
                return procedureCall;
            }

            ProcessSequence(seq);
            Node first = FirstSig(seq);
            if (first != null && first.Is("UPDATE"))
            {
                RewriteUpdateSet(seq);
            }
            return Write(seq);
        }

        // geokon.up_geo_ext_appl_version_current 'appl', 'version', 'registered'
        private static string RewriteProcedureCall(List<Node> seq)
        {
            List<int> sig = SigIndexes(seq);
            if (sig.Count < 3 || !seq[sig[2]].Is("up_geo_ext_appl_version_current"))
            {
                return null;
            }

            List<string> args = new List<string>();
            foreach (List<Node> arg in SplitTopLevel(seq.GetRange(sig[2] + 1, seq.Count - sig[2] - 1), ","))
            {
                args.Add(Write(arg).Trim());
            }
            return "INSERT OR REPLACE INTO geo_ext_appl_version_current (appl_id, version_number, registered, changed) VALUES ("
                + args[0] + ", " + args[1] + ", " + args[2] + ", datetime('now','localtime'))";
        }

        // Rewrites one level (a statement or the inside of a parenthesis) and, first, every level below it.
        private static void ProcessSequence(List<Node> seq)
        {
            for (int i = 0; i < seq.Count; i++)
            {
                Node node = seq[i];
                if (node.Kind == Kind.Str)
                {
                    node.Text = NormalizeDateTimeLiteral(node.Text);
                }
                else if (node.Kind == Kind.Word)
                {
                    int g = NextSig(seq, i);
                    if (g > 0 && seq[g].Kind == Kind.Group)
                    {
                        RewriteCall(node, seq[g]);
                    }
                }
            }

            foreach (Node node in seq)
            {
                if (node.Kind == Kind.Group)
                {
                    ProcessSequence(node.Children);
                }
            }

            RewriteTop(seq);
            RewriteConcatenation(seq);
            RewriteOrderByNames(seq);
            RewriteComparedCalls(seq);
        }

        // COALESCE(a, '') = 'x': a function's value has no collation in SQLite, so it would compare
        // case-sensitively; SQL Server's collation is case-insensitive.
        private static void RewriteComparedCalls(List<Node> seq)
        {
            for (int i = 0; i < seq.Count; i++)
            {
                Node op = seq[i];
                if (op.Kind != Kind.Punct || !(op.Text == "=" || op.Text == "<" || op.Text == ">" || op.Text == "<=" || op.Text == ">="))
                {
                    continue;
                }
                int group = PreviousSig(seq, i);
                int name = group < 0 ? -1 : PreviousSig(seq, group);
                if (name >= 0 && seq[group].Kind == Kind.Group && seq[name].Kind == Kind.Word && !Keywords.Contains(seq[name].Text))
                {
                    // SQLite's NOCASE folds only the ASCII letters A to Z, so non-ASCII letters
                    // such as æ, ø and å still compare by case here, unlike SQL Server's
                    // case-insensitive collations, which fold them as well.
                    seq.InsertRange(group + 1, new[] { new Node(Kind.Space, " "), new Node(Kind.Word, "COLLATE"), new Node(Kind.Space, " "), new Node(Kind.Word, "NOCASE") });
                    i += 4;
                }
            }
        }

        private static void RewriteCall(Node name, Node args)
        {
            switch (name.Text.ToUpperInvariant())
            {
                case "ISNULL":
                    // IFNULL takes its result type from whichever argument it returns, unlike SQL
                    // Server's ISNULL, whose result always has the type of its first argument, so
                    // a longer replacement value is not cut to fit.
                    name.Text = "IFNULL";
                    break;
                case "SUBSTRING":
                    // A negative start counts from the end of the string in SQLite's substr,
                    // unlike SQL Server's SUBSTRING, which counts positions before the first
                    // character; SQLite also allows the length to be left out, where SQL Server
                    // requires it.
                    name.Text = "substr";
                    break;
                case "RIGHT":
                    name.Text = "TSQL_RIGHT";
                    break;
                case "GETDATE":
                    // SQLite's datetime gives text to the whole second, unlike SQL Server's
                    // GETDATE, which returns a datetime value with fractions of a second.
                    name.Text = "datetime";
                    args.Children = new List<Node> { new Node(Kind.Str, "'now'"), new Node(Kind.Punct, ","), new Node(Kind.Str, "'localtime'") };
                    break;
                case "DATEADD":
                case "DATEDIFF":
                    {
                        int first = NextSig(args.Children, -1);
                        args.Children[first] = new Node(Kind.Str, "'" + args.Children[first].Text + "'");
                        break;
                    }
                case "CONVERT":
                    {
                        int comma = args.Children.FindIndex(n => n.IsPunct(","));
                        string type = Write(args.Children.GetRange(0, comma)).Trim();
                        args.Children.RemoveRange(0, comma);
                        args.Children.Insert(0, new Node(Kind.Str, "'" + type + "'"));
                        break;
                    }
            }
        }

        // SELECT TOP n ... -> SELECT ... LIMIT n, at the end of this level
        private static void RewriteTop(List<Node> seq)
        {
            for (int i = 0; i < seq.Count; i++)
            {
                if (!seq[i].Is("SELECT"))
                {
                    continue;
                }
                int t = NextSig(seq, i);
                if (t < 0 || !seq[t].Is("TOP"))
                {
                    // Only the first SELECT of each level is looked at, so a TOP on a later SELECT
                    // at the same level, such as one after UNION, stays as it is, unlike SQL
                    // Server, which takes TOP on any SELECT.
                    return;
                }
                int n = NextSig(seq, t);
                string count = seq[n].Text;
                seq.RemoveRange(t, NextSig(seq, n) - t);

                int last = seq.Count - 1;
                while (last >= 0 && seq[last].Kind == Kind.Space)
                {
                    last--;
                }
                seq.InsertRange(last + 1, new[] { new Node(Kind.Space, " "), new Node(Kind.Word, "LIMIT"), new Node(Kind.Space, " "), new Node(Kind.Num, count) });
                return;
            }
        }

        // 'a' + b + 'c' -> 'a' || b || 'c': every + of a chain that holds a string literal
        private static void RewriteConcatenation(List<Node> seq)
        {
            List<Node> pluses = new List<Node>();
            bool hasString = false;
            Node previous = null;
            foreach (Node node in seq)
            {
                if (node.Kind == Kind.Space)
                {
                    continue;
                }
                if (node.IsPunct("+"))
                {
                    if (previous != null && IsOperand(previous))
                    {
                        pluses.Add(node);
                    }
                }
                else if (IsOperand(node) || node.IsPunct("."))
                {
                    hasString |= node.Kind == Kind.Str;
                }
                else
                {
                    CloseChain(pluses, ref hasString);
                }
                previous = node;
            }
            CloseChain(pluses, ref hasString);
        }

        private static void CloseChain(List<Node> pluses, ref bool hasString)
        {
            // A chain whose operands are all columns or numbers keeps +, which SQLite always reads
            // as arithmetic, unlike SQL Server, where + between two string columns concatenates
            // them.
            if (hasString)
            {
                foreach (Node plus in pluses)
                {
                    plus.Text = "||";
                }
            }
            pluses.Clear();
            hasString = false;
        }

        private static bool IsOperand(Node node)
        {
            switch (node.Kind)
            {
                case Kind.Str:
                case Kind.Num:
                case Kind.Group:
                    return true;
                case Kind.Word:
                    return !Keywords.Contains(node.Text);
                default:
                    return false;
            }
        }

        // UPDATE t SET t.a = 1, t.b = '20260131' -> UPDATE t SET a = 1, b = '2026-01-31' (for *_date columns)
        private static void RewriteUpdateSet(List<Node> seq)
        {
            int set = seq.FindIndex(n => n.Is("SET"));
            int end = seq.FindIndex(set, n => n.Is("WHERE"));
            if (end < 0)
            {
                end = seq.Count;
            }

            foreach (List<Node> assignment in SplitTopLevel(seq.GetRange(set + 1, end - set - 1), ","))
            {
                int equals = assignment.FindIndex(n => n.IsPunct("="));
                List<Node> target = assignment.GetRange(0, equals).FindAll(n => n.Kind != Kind.Space);
                if (target.Count == 3)
                {
                    target[0].Text = "";
                    target[1].Text = "";
                }
                NormalizeDateValue(target[target.Count - 1].Text, assignment.GetRange(equals + 1, assignment.Count - equals - 1));
            }
        }

        private static void NormalizeDateValue(string column, List<Node> value)
        {
            if (!DateColumn.IsMatch(column))
            {
                return;
            }
            List<Node> sig = value.FindAll(n => n.Kind != Kind.Space);
            if (sig.Count != 1 || sig[0].Kind != Kind.Str)
            {
                return;
            }
            DateTime date;
            string text = sig[0].Text;
            // SQL Server reads 'yyyyMMdd' text as a date in any place, but here it becomes
            // 'yyyy-MM-dd' only as the value of an UPDATE SET on a column matched by DateColumn;
            // elsewhere it stays as eight digits. The length of 10 covers the eight digits plus
            // both quotes.
            if (text.Length == 10 && DateTime.TryParseExact(text.Substring(1, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                sig[0].Text = "'" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
            }
        }

        private static string NormalizeDateTimeLiteral(string literal)
        {
            Match m = DateTimeLiteral.Match(literal);
            if (!m.Success)
            {
                return literal;
            }
            string seconds = m.Groups[4].Success ? m.Groups[4].Value : "00";
            return "'" + m.Groups[1].Value + " " + m.Groups[2].Value.PadLeft(2, '0') + ":" + m.Groups[3].Value + ":" + seconds + "'";
        }

        // ORDER BY name, where the select list has t.name and no alias "name": SQL Server takes the
        // select list's column; SQLite would call the name ambiguous when more tables have it.
        private static void RewriteOrderByNames(List<Node> seq)
        {
            int select = NextSig(seq, -1);
            if (select < 0 || !seq[select].Is("SELECT"))
            {
                return;
            }
            int from = seq.FindIndex(select, n => n.Is("FROM"));
            int orderBy = seq.FindLastIndex(n => n.Is("ORDER"));
            if (from < 0 || orderBy < from)
            {
                return;
            }
            int by = NextSig(seq, orderBy);

            HashSet<string> aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> qualified = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (List<Node> item in SplitTopLevel(seq.GetRange(select + 1, from - select - 1), ","))
            {
                List<Node> sig = item.FindAll(n => n.Kind != Kind.Space);
                if (sig.Count >= 2 && sig[sig.Count - 1].Kind == Kind.Word && !Keywords.Contains(sig[sig.Count - 1].Text)
                    && (sig[sig.Count - 2].Is("AS") || IsOperand(sig[sig.Count - 2])))
                {
                    aliases.Add(sig[sig.Count - 1].Text);
                }
                else if (sig.Count == 3 && sig[0].Kind == Kind.Word && sig[1].IsPunct(".") && sig[2].Kind == Kind.Word
                    && !qualified.ContainsKey(sig[2].Text))
                {
                    qualified[sig[2].Text] = sig[0].Text + "." + sig[2].Text;
                }
            }

            int limit = seq.FindIndex(by, n => n.Is("LIMIT"));
            List<Node> terms = seq.GetRange(by + 1, (limit < 0 ? seq.Count : limit) - by - 1);
            foreach (List<Node> term in SplitTopLevel(terms, ","))
            {
                List<Node> sig = term.FindAll(n => n.Kind != Kind.Space);
                if (sig.Count >= 2 && sig.Count <= 3 && sig[0].Kind == Kind.Word && !Keywords.Contains(sig[0].Text) && sig[1].Kind == Kind.Group
                    && (sig.Count == 2 || sig[2].Is("ASC") || sig[2].Is("DESC")))
                {
                    // ORDER BY COALESCE(a, b): sort without regard to case, as SQL Server does
                    int at = seq.IndexOf(sig[1]);
                    seq.InsertRange(at + 1, new[] { new Node(Kind.Space, " "), new Node(Kind.Word, "COLLATE"), new Node(Kind.Space, " "), new Node(Kind.Word, "NOCASE") });
                    continue;
                }
                string column;
                if (sig.Count == 1 && sig[0].Kind == Kind.Word && !aliases.Contains(sig[0].Text) && qualified.TryGetValue(sig[0].Text, out column))
                {
                    sig[0].Text = column;
                }
            }
        }

        private static List<List<Node>> SplitTopLevel(List<Node> seq, string separator)
        {
            List<List<Node>> parts = new List<List<Node>>();
            List<Node> current = new List<Node>();
            foreach (Node node in seq)
            {
                if (node.IsPunct(separator))
                {
                    parts.Add(current);
                    current = new List<Node>();
                }
                else
                {
                    current.Add(node);
                }
            }
            parts.Add(current);
            return parts;
        }

        private static Node FirstSig(List<Node> seq)
        {
            int i = NextSig(seq, -1);
            return i < 0 ? null : seq[i];
        }

        private static int NextSig(List<Node> seq, int from)
        {
            for (int i = from + 1; i < seq.Count; i++)
            {
                if (seq[i].Kind != Kind.Space)
                {
                    return i;
                }
            }
            return -1;
        }

        private static int PreviousSig(List<Node> seq, int from)
        {
            for (int i = from - 1; i >= 0; i--)
            {
                if (seq[i].Kind != Kind.Space)
                {
                    return i;
                }
            }
            return -1;
        }

        private static List<int> SigIndexes(List<Node> seq)
        {
            List<int> result = new List<int>();
            for (int i = 0; i < seq.Count; i++)
            {
                if (seq[i].Kind != Kind.Space)
                {
                    result.Add(i);
                }
            }
            return result;
        }

        private static string Write(List<Node> seq)
        {
            StringBuilder sb = new StringBuilder();
            Write(seq, sb);
            return sb.ToString();
        }

        private static void Write(List<Node> seq, StringBuilder sb)
        {
            foreach (Node node in seq)
            {
                if (node.Kind == Kind.Group)
                {
                    sb.Append('(');
                    Write(node.Children, sb);
                    sb.Append(')');
                }
                else
                {
                    sb.Append(node.Text);
                }
            }
        }

        private static List<Node> BuildTree(List<Node> tokens)
        {
            List<Node> root = new List<Node>();
            Stack<List<Node>> open = new Stack<List<Node>>();
            List<Node> current = root;
            foreach (Node token in tokens)
            {
                if (token.IsPunct("("))
                {
                    Node group = new Node(Kind.Group, null) { Children = new List<Node>() };
                    current.Add(group);
                    open.Push(current);
                    current = group.Children;
                }
                else if (token.IsPunct(")"))
                {
                    current = open.Pop();
                }
                else
                {
                    current.Add(token);
                }
            }
            return root;
        }

        private static List<Node> Tokenize(string s)
        {
            List<Node> tokens = new List<Node>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                    tokens.Add(new Node(Kind.Space, s.Substring(start, i - start)));
                }
                else if (c == '\'')
                {
                    i++;
                    while (i < s.Length)
                    {
                        if (s[i] == '\'')
                        {
                            if (i + 1 < s.Length && s[i + 1] == '\'')
                            {
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        i++;
                    }
                    tokens.Add(new Node(Kind.Str, s.Substring(start, i - start)));
                }
                else if (char.IsDigit(c))
                {
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    tokens.Add(new Node(Kind.Num, s.Substring(start, i - start)));
                }
                else if (char.IsLetter(c))
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                    tokens.Add(new Node(Kind.Word, s.Substring(start, i - start)));
                }
                else
                {
                    string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                    if (two == "<>" || two == "<=" || two == ">=")
                    {
                        i += 2;
                        tokens.Add(new Node(Kind.Punct, two));
                    }
                    else
                    {
                        i++;
                        tokens.Add(new Node(Kind.Punct, c.ToString()));
                    }
                }
            }
            return tokens;
        }
    }
}

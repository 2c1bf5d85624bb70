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
    /// Rewrites one T-SQL batch into SQLite's dialect:
    /// TOP n becomes LIMIT n at the end of its own SELECT; ISNULL becomes IFNULL, SUBSTRING substr,
    /// LEFT/RIGHT TSQL_LEFT/TSQL_RIGHT, GETDATE() datetime('now','localtime'); the first argument of
    /// CONVERT, DATEADD, DATEDIFF and DATEPART becomes a string literal for the registered function;
    /// CAST(x AS datetime) becomes CONVERT('datetime', x); string + becomes ||; qualified targets
    /// of UPDATE ... SET lose their qualifier; [names] become "names"; the schemas dbo. and geokon.
    /// are dropped; a function's value that is compared or sorted on gets COLLATE NOCASE; a bare
    /// ORDER BY name that the select list has as table.name takes that column; date-time literals
    /// get their seconds ('yyyy-MM-dd HH:mm' to 'yyyy-MM-dd HH:mm:00'); a 'yyyyMMdd' literal written
    /// to a *_date column becomes 'yyyy-MM-dd'; the stored procedure call
    /// geokon.up_geo_ext_appl_version_current 'appl', 'version', 'registered' becomes
    /// INSERT OR REPLACE INTO geo_ext_appl_version_current.
    /// </summary>
    public static class TSqlRewriter
    {
        private enum Kind { Space, Comment, Str, Num, Word, Quoted, Punct, Group }

        private sealed class Node
        {
            public Kind Kind;
            public string Text;
            public List<Node> Children;
            public bool Closed;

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

        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "THEN", "ELSE", "WHEN", "CASE", "AS", "ON",
            "IN", "IS", "LIKE", "GLOB", "BETWEEN", "JOIN", "INNER", "LEFT", "RIGHT", "OUTER", "CROSS",
            "FULL", "ORDER", "GROUP", "BY", "HAVING", "SET", "VALUES", "INTO", "UNION", "ALL", "ASC",
            "DESC", "LIMIT", "DISTINCT", "TOP", "EXISTS", "ESCAPE", "COLLATE", "UPDATE", "INSERT",
            "DELETE", "WITH", "OFFSET", "NOCASE"
        };

        private static readonly HashSet<string> TextFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "TSQL_LEFT", "TSQL_RIGHT", "substr", "REPLACE", "UPPER", "LOWER", "LTRIM", "RTRIM", "TRIM"
        };

        private static readonly HashSet<string> DateTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "date", "datetime", "smalldatetime", "datetime2", "time"
        };

        private static readonly Regex DateTimeLiteral = new Regex(@"^(\d{4}-\d{2}-\d{2})[ T](\d{1,2}):(\d{2})(?::(\d{2}))?$");
        private static readonly Regex DateColumn = new Regex(@"(^|_)date(_|$)", RegexOptions.IgnoreCase);

        /// <summary>Rewrites a T-SQL batch into SQLite's dialect.</summary>
        public static string Rewrite(string tsql)
        {
            if (string.IsNullOrEmpty(tsql))
            {
                return tsql;
            }

            try
            {
                return RewriteBatch(tsql);
            }
            catch (Exception)
            {
                return tsql; // SQLite will then say what it can't take
            }
        }

        private static string RewriteBatch(string tsql)
        {
            List<Node> tree = BuildTree(Tokenize(tsql));
            StringBuilder result = new StringBuilder();
            List<Node> statement = new List<Node>();
            foreach (Node node in tree)
            {
                if (node.IsPunct(";"))
                {
                    result.Append(RewriteStatement(statement)).Append(';');
                    statement = new List<Node>();
                }
                else
                {
                    statement.Add(node);
                }
            }
            result.Append(RewriteStatement(statement));
            return result.ToString();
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
            else if (first != null && first.Is("INSERT"))
            {
                RewriteInsertDates(seq);
            }
            return Write(seq);
        }

        // geokon.up_geo_ext_appl_version_current 'appl', 'version', 'registered'
        private static string RewriteProcedureCall(List<Node> seq)
        {
            List<int> sig = SigIndexes(seq);
            int p = 0;
            if (p < sig.Count && (seq[sig[p]].Is("EXEC") || seq[sig[p]].Is("EXECUTE")))
            {
                p++;
            }
            while (p + 2 < sig.Count && seq[sig[p]].Kind == Kind.Word && seq[sig[p + 1]].IsPunct("."))
            {
                p += 2;
            }
            if (p >= sig.Count || !seq[sig[p]].Is("up_geo_ext_appl_version_current"))
            {
                return null;
            }

            List<string> args = new List<string>();
            foreach (List<Node> arg in SplitTopLevel(seq.GetRange(sig[p] + 1, seq.Count - sig[p] - 1), ","))
            {
                string text = Write(arg).Trim();
                args.Add(text.Length == 0 ? "NULL" : text);
            }
            while (args.Count < 3)
            {
                args.Add("NULL");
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
                else if (node.Kind == Kind.Word || node.Kind == Kind.Quoted)
                {
                    // schema prefixes
                    string bare = node.Text.Trim('"');
                    if ((bare.Equals("dbo", StringComparison.OrdinalIgnoreCase) || bare.Equals("geokon", StringComparison.OrdinalIgnoreCase))
                        && i + 2 < seq.Count && seq[i + 1].IsPunct(".")
                        && (seq[i + 2].Kind == Kind.Word || seq[i + 2].Kind == Kind.Quoted))
                    {
                        seq.RemoveRange(i, 2);
                        i--;
                        continue;
                    }
                    int g = NextSig(seq, i);
                    if (node.Kind == Kind.Word && g > 0 && seq[g].Kind == Kind.Group && (i == 0 || !seq[i - 1].IsPunct(".")))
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
                if (op.Kind != Kind.Punct || !(op.Text == "=" || op.Text == "<>" || op.Text == "!=" || op.Text == "<" || op.Text == ">" || op.Text == "<=" || op.Text == ">="))
                {
                    continue;
                }
                int group = PreviousSig(seq, i);
                int name = group < 0 ? -1 : PreviousSig(seq, group);
                if (name >= 0 && seq[group].Kind == Kind.Group && seq[name].Kind == Kind.Word && !Keywords.Contains(seq[name].Text))
                {
                    seq.InsertRange(group + 1, new[] { new Node(Kind.Space, " "), new Node(Kind.Word, "COLLATE"), new Node(Kind.Space, " "), new Node(Kind.Word, "NOCASE") });
                    i += 4;
                }
            }
        }

        private static void RewriteCall(Node name, Node args)
        {
            string upper = name.Text.ToUpperInvariant();
            switch (upper)
            {
                case "ISNULL":
                    name.Text = "IFNULL";
                    break;
                case "SUBSTRING":
                    name.Text = "substr";
                    break;
                case "LEFT":
                case "RIGHT":
                    name.Text = "TSQL_" + upper;
                    break;
                case "GETDATE":
                case "SYSDATETIME":
                    name.Text = "datetime";
                    args.Children = new List<Node> { new Node(Kind.Str, "'now'"), new Node(Kind.Punct, ","), new Node(Kind.Str, "'localtime'") };
                    break;
                case "GETUTCDATE":
                    name.Text = "datetime";
                    args.Children = new List<Node> { new Node(Kind.Str, "'now'") };
                    break;
                case "DATEADD":
                case "DATEDIFF":
                case "DATEPART":
                case "DATENAME":
                    {
                        int first = NextSig(args.Children, -1);
                        if (first >= 0 && args.Children[first].Kind == Kind.Word)
                        {
                            args.Children[first] = new Node(Kind.Str, Quote(args.Children[first].Text));
                        }
                        break;
                    }
                case "CONVERT":
                case "TRY_CONVERT":
                    {
                        name.Text = "CONVERT";
                        List<List<Node>> parts = SplitTopLevel(args.Children, ",");
                        if (parts.Count >= 2)
                        {
                            int typeLength = parts[0].Count;
                            args.Children.RemoveRange(0, typeLength);
                            args.Children.Insert(0, new Node(Kind.Str, Quote(Write(parts[0]).Trim())));
                        }
                        break;
                    }
                case "CAST":
                    {
                        // CAST(x AS datetime) -> CONVERT('datetime', x): SQLite would make a number of it
                        List<Node> children = args.Children;
                        for (int i = children.Count - 1; i >= 0; i--)
                        {
                            if (children[i].Is("AS"))
                            {
                                int t = NextSig(children, i);
                                if (t > 0 && children[t].Kind == Kind.Word && DateTypes.Contains(children[t].Text))
                                {
                                    string type = Write(children.GetRange(t, children.Count - t)).Trim();
                                    List<Node> expression = children.GetRange(0, i);
                                    name.Text = "CONVERT";
                                    args.Children = new List<Node> { new Node(Kind.Str, Quote(type)), new Node(Kind.Punct, ","), new Node(Kind.Space, " ") };
                                    args.Children.AddRange(expression);
                                }
                                break;
                            }
                        }
                        break;
                    }
            }
        }

        // SELECT [DISTINCT] TOP n ... -> SELECT [DISTINCT] ... LIMIT n, at the end of this level
        private static void RewriteTop(List<Node> seq)
        {
            for (int i = 0; i < seq.Count; i++)
            {
                if (!seq[i].Is("SELECT"))
                {
                    continue;
                }
                int t = NextSig(seq, i);
                if (t > 0 && (seq[t].Is("DISTINCT") || seq[t].Is("ALL")))
                {
                    t = NextSig(seq, t);
                }
                if (t < 0 || !seq[t].Is("TOP"))
                {
                    return;
                }
                int n = NextSig(seq, t);
                if (n < 0)
                {
                    return;
                }
                string count;
                if (seq[n].Kind == Kind.Num)
                {
                    count = seq[n].Text;
                }
                else if (seq[n].Kind == Kind.Group)
                {
                    count = Write(seq[n].Children).Trim();
                }
                else
                {
                    return;
                }
                int end = n + 1;
                while (end < seq.Count && (seq[end].Kind == Kind.Space || seq[end].Kind == Kind.Comment))
                {
                    end++;
                }
                seq.RemoveRange(t, end - t);

                int last = seq.Count - 1;
                while (last >= 0 && (seq[last].Kind == Kind.Space || seq[last].Kind == Kind.Comment))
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
                if (node.Kind == Kind.Space || node.Kind == Kind.Comment)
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
                    hasString |= node.Kind == Kind.Str || (node.Kind == Kind.Group && previous != null && ReturnsText(previous, node));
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

        // A call of a function that gives text: TSQL_RIGHT(...), CONVERT('varchar(7)', ...), ...
        private static bool ReturnsText(Node name, Node args)
        {
            if (name.Kind != Kind.Word)
            {
                return false;
            }
            if (name.Is("CONVERT"))
            {
                Node type = FirstSig(args.Children);
                return type != null && type.Kind == Kind.Str && Regex.IsMatch(type.Text, @"^'n?(var)?char", RegexOptions.IgnoreCase);
            }
            return TextFunctions.Contains(name.Text);
        }

        private static bool IsOperand(Node node)
        {
            switch (node.Kind)
            {
                case Kind.Str:
                case Kind.Num:
                case Kind.Quoted:
                case Kind.Group:
                    return true;
                case Kind.Word:
                    return !Keywords.Contains(node.Text) || node.Is("END");
                default:
                    return false;
            }
        }

        // UPDATE t SET t.a = 1, t.b = '20260131' -> UPDATE t SET a = 1, b = '2026-01-31' (for *_date columns)
        private static void RewriteUpdateSet(List<Node> seq)
        {
            int set = -1;
            for (int i = 0; i < seq.Count; i++)
            {
                if (seq[i].Is("SET"))
                {
                    set = i;
                    break;
                }
            }
            if (set < 0)
            {
                return;
            }
            int end = seq.Count;
            for (int i = set + 1; i < seq.Count; i++)
            {
                if (seq[i].Is("WHERE") || seq[i].Is("FROM") || seq[i].Is("OUTPUT") || seq[i].Is("OPTION"))
                {
                    end = i;
                    break;
                }
            }

            List<Node> assignments = seq.GetRange(set + 1, end - set - 1);
            foreach (List<Node> assignment in SplitTopLevel(assignments, ","))
            {
                int equals = assignment.FindIndex(n => n.IsPunct("="));
                if (equals < 0)
                {
                    continue;
                }
                List<Node> target = assignment.GetRange(0, equals).FindAll(n => n.Kind != Kind.Space && n.Kind != Kind.Comment);
                if (target.Count == 0)
                {
                    continue;
                }
                if (target.Count >= 3 && target[target.Count - 2].IsPunct("."))
                {
                    for (int k = 0; k < target.Count - 1; k++)
                    {
                        target[k].Text = "";
                    }
                }
                NormalizeDateValue(target[target.Count - 1].Text, assignment.GetRange(equals + 1, assignment.Count - equals - 1));
            }
        }

        // INSERT INTO t (a_date, ...) VALUES ('20260131', ...) | SELECT '20260131', ...
        private static void RewriteInsertDates(List<Node> seq)
        {
            int columns = seq.FindIndex(n => n.Kind == Kind.Group);
            if (columns < 0)
            {
                return;
            }
            int next = NextSig(seq, columns);
            if (next < 0)
            {
                return;
            }
            List<List<Node>> values;
            if (seq[next].Is("VALUES"))
            {
                int group = NextSig(seq, next);
                if (group < 0 || seq[group].Kind != Kind.Group)
                {
                    return;
                }
                values = SplitTopLevel(seq[group].Children, ",");
            }
            else if (seq[next].Is("SELECT"))
            {
                int end = seq.FindIndex(next, n => n.Is("FROM") || n.Is("WHERE") || n.Is("ORDER") || n.Is("LIMIT"));
                values = SplitTopLevel(seq.GetRange(next + 1, (end < 0 ? seq.Count : end) - next - 1), ",");
            }
            else
            {
                return;
            }

            List<List<Node>> names = SplitTopLevel(seq[columns].Children, ",");
            for (int i = 0; i < names.Count && i < values.Count; i++)
            {
                NormalizeDateValue(Write(names[i]).Trim(), values[i]);
            }
        }

        private static void NormalizeDateValue(string column, List<Node> value)
        {
            if (!DateColumn.IsMatch(column))
            {
                return;
            }
            List<Node> sig = value.FindAll(n => n.Kind != Kind.Space && n.Kind != Kind.Comment);
            if (sig.Count != 1 || sig[0].Kind != Kind.Str)
            {
                return;
            }
            DateTime date;
            string text = sig[0].Text;
            if (text.Length == 10 && DateTime.TryParseExact(text.Substring(1, 8), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                sig[0].Text = "'" + date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + "'";
            }
        }

        private static string NormalizeDateTimeLiteral(string literal)
        {
            if (literal.Length < 12 || literal.Length > 23)
            {
                return literal;
            }
            Match m = DateTimeLiteral.Match(literal.Substring(1, literal.Length - 2));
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
            int orderBy = -1;
            for (int i = seq.Count - 1; i > select; i--)
            {
                if (seq[i].Is("ORDER"))
                {
                    orderBy = i;
                    break;
                }
            }
            if (from < 0 || orderBy < from)
            {
                return;
            }
            int by = NextSig(seq, orderBy);
            if (by < 0 || !seq[by].Is("BY"))
            {
                return;
            }

            HashSet<string> aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> qualified = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (List<Node> item in SplitTopLevel(seq.GetRange(select + 1, from - select - 1), ","))
            {
                List<Node> sig = item.FindAll(n => n.Kind != Kind.Space && n.Kind != Kind.Comment);
                if (sig.Count >= 2 && sig[sig.Count - 1].Kind == Kind.Word && !Keywords.Contains(sig[sig.Count - 1].Text)
                    && (sig[sig.Count - 2].Is("AS") || (IsOperand(sig[sig.Count - 2]) && !sig[sig.Count - 2].IsPunct("."))))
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
                List<Node> sig = term.FindAll(n => n.Kind != Kind.Space && n.Kind != Kind.Comment);
                if (sig.Count >= 2 && sig.Count <= 3 && sig[0].Kind == Kind.Word && !Keywords.Contains(sig[0].Text) && sig[1].Kind == Kind.Group
                    && (sig.Count == 2 || sig[2].Is("ASC") || sig[2].Is("DESC")))
                {
                    // ORDER BY COALESCE(a, b): sort without regard to case, as SQL Server does
                    int at = seq.IndexOf(sig[1]);
                    seq.InsertRange(at + 1, new[] { new Node(Kind.Space, " "), new Node(Kind.Word, "COLLATE"), new Node(Kind.Space, " "), new Node(Kind.Word, "NOCASE") });
                    continue;
                }
                string column;
                if (sig.Count >= 1 && sig.Count <= 2 && sig[0].Kind == Kind.Word && !Keywords.Contains(sig[0].Text)
                    && (sig.Count == 1 || sig[1].Is("ASC") || sig[1].Is("DESC"))
                    && !aliases.Contains(sig[0].Text) && qualified.TryGetValue(sig[0].Text, out column))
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
                if (seq[i].Kind != Kind.Space && seq[i].Kind != Kind.Comment)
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
                if (seq[i].Kind != Kind.Space && seq[i].Kind != Kind.Comment)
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
                if (seq[i].Kind != Kind.Space && seq[i].Kind != Kind.Comment)
                {
                    result.Add(i);
                }
            }
            return result;
        }

        private static string Quote(string text)
        {
            return "'" + text.Replace("'", "''") + "'";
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
                    if (node.Closed)
                    {
                        sb.Append(')');
                    }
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
            Stack<Node> groups = new Stack<Node>();
            List<Node> current = root;
            foreach (Node token in tokens)
            {
                if (token.IsPunct("("))
                {
                    Node group = new Node(Kind.Group, null) { Children = new List<Node>() };
                    current.Add(group);
                    open.Push(current);
                    groups.Push(group);
                    current = group.Children;
                }
                else if (token.IsPunct(")") && groups.Count > 0)
                {
                    groups.Pop().Closed = true;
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
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
                {
                    while (i < s.Length && s[i] != '\n') i++;
                    tokens.Add(new Node(Kind.Comment, s.Substring(start, i - start)));
                }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
                {
                    int close = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = close < 0 ? s.Length : close + 2;
                    tokens.Add(new Node(Kind.Comment, s.Substring(start, i - start)));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\''))
                {
                    if (c != '\'')
                    {
                        i++;
                        start = i;
                    }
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
                else if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1])))
                {
                    while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < s.Length && (s[i] == 'e' || s[i] == 'E') && i + 1 < s.Length && (char.IsDigit(s[i + 1]) || s[i + 1] == '-' || s[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < s.Length && char.IsDigit(s[i])) i++;
                    }
                    tokens.Add(new Node(Kind.Num, s.Substring(start, i - start)));
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    tokens.Add(new Node(Kind.Word, s.Substring(start, i - start)));
                }
                else if (c == '[' || c == '"' || c == '`')
                {
                    char close = c == '[' ? ']' : c;
                    int end = s.IndexOf(close, i + 1);
                    i = end < 0 ? s.Length : end + 1;
                    string name = s.Substring(start + 1, Math.Max(0, i - start - 2));
                    tokens.Add(new Node(Kind.Quoted, "\"" + name.Replace("\"", "\"\"") + "\""));
                }
                else
                {
                    string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                    if (two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "||" || two == "==")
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

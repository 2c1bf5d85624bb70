// Stand-in for Microsoft SQL Server, which can't be had here: an ADO.NET provider that
// rewrites the T-SQL the pages send into SQLite's dialect and hands it on to Mono.Data.Sqlite.
// This file: the T-SQL functions that SQLite lacks, registered with Mono.Data.Sqlite's SqliteFunction.
// Dates are TEXT: 'yyyy-MM-dd' for a date, 'yyyy-MM-dd HH:mm:ss' for a date with a time.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// CONVERT('type', x[, style]), DATEADD('dd', n, d), DATEDIFF('dd'|'day', a, b), YEAR, MONTH, TSQL_RIGHT,
    /// and LIKE with T-SQL's rules ([0-9], case-insensitive also for æøå). An integer date is a day
    /// number from 1900-01-01, as in T-SQL (DATEDIFF(dd, 0, x)).
    /// </summary>
    public static class TSqlFunctions
    {
        private static readonly object Sync = new object();
        private static bool registered;

        private static readonly DateTime Zero = new DateTime(1900, 1, 1);
        private static readonly string[] DateFormats = { "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "HH:mm:ss", "HH:mm" };

        /// <summary>Registers the functions with Mono.Data.Sqlite (for every connection opened afterwards).</summary>
        public static void Register()
        {
            lock (Sync)
            {
                if (registered)
                {
                    return;
                }
                foreach (Type type in new[] { typeof(ConvertFunction), typeof(DateAddFunction), typeof(DateDiffFunction),
                    typeof(YearFunction), typeof(MonthFunction), typeof(RightFunction), typeof(LikeFunction) })
                {
                    SqliteFunction.RegisterFunction(type);
                }
                registered = true;
            }
        }

        private static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        private static string Text(object value)
        {
            return IsNull(value) ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Reads a date: a day number, or text in one of DateFormats (a time alone is also read).</summary>
        private static bool TryParseDate(object value, out DateTime date)
        {
            date = DateTime.MinValue;
            if (IsNull(value))
            {
                return false;
            }
            if (value is long)
            {
                date = Zero.AddDays((long)value);
                return true;
            }
            return DateTime.TryParseExact(Text(value), DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        private static string StyleFormat(int style)
        {
            switch (style)
            {
                case 102: return "yyyy.MM.dd";
                case 105: return "dd-MM-yyyy";
                case 108: return "HH:mm:ss";
                default: return null;
            }
        }

        /// <summary>T-SQL CONVERT(type, value[, style]) to varchar[(n)] (date styles 102, 105, 108) and to integer.</summary>
        private static object ConvertValue(string type, object value, object style)
        {
            if (IsNull(value))
            {
                return DBNull.Value;
            }
            string t = type.ToLowerInvariant();
            if (t == "integer")
            {
                long number;
                if (long.TryParse(Text(value), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return number;
                }
                return new ArgumentException("Conversion failed when converting the value '" + Text(value) + "' to data type " + t + ".");
            }

            string result = Text(value);
            string format = IsNull(style) ? null : StyleFormat(Convert.ToInt32(style, CultureInfo.InvariantCulture));
            DateTime date;
            if (format != null && TryParseDate(value, out date))
            {
                result = date.ToString(format, CultureInfo.InvariantCulture);
            }
            int paren = t.IndexOf('(');
            if (paren >= 0)
            {
                int length = int.Parse(t.Substring(paren + 1, t.Length - paren - 2), CultureInfo.InvariantCulture);
                return result.Length > length ? result.Substring(0, length) : result;
            }
            return result;
        }

        /// <summary>T-SQL DATEADD(dd, number, date): days are the only part the pages add.</summary>
        private static object DateAdd(object number, object value)
        {
            DateTime date;
            if (!TryParseDate(value, out date))
            {
                return DBNull.Value;
            }
            return date.AddDays(Convert.ToInt64(number, CultureInfo.InvariantCulture)).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>T-SQL DATEDIFF(dd, start, end): the day boundaries crossed; days are the only part the pages count.</summary>
        private static object DateDiff(object startValue, object endValue)
        {
            DateTime a, b;
            if (!TryParseDate(startValue, out a) || !TryParseDate(endValue, out b))
            {
                return DBNull.Value;
            }
            return (long)(b.Date - a.Date).TotalDays;
        }

        /// <summary>T-SQL YEAR(date) and MONTH(date).</summary>
        private static object DatePart(bool year, object value)
        {
            DateTime date;
            if (!TryParseDate(value, out date))
            {
                return DBNull.Value;
            }
            return (long)(year ? date.Year : date.Month);
        }

        /// <summary>T-SQL LIKE: % _ [0-9], case-insensitive.</summary>
        private static object Like(object pattern, object value)
        {
            if (IsNull(value))
            {
                return DBNull.Value;
            }
            return Regex.IsMatch(Text(value), LikeToRegex(Text(pattern)), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline) ? 1L : 0L;
        }

        private static string LikeToRegex(string pattern)
        {
            StringBuilder sb = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (c == '%')
                {
                    sb.Append(".*");
                }
                else if (c == '_')
                {
                    sb.Append('.');
                }
                else if (c == '[' && pattern.IndexOf(']', i + 1) > i)
                {
                    int close = pattern.IndexOf(']', i + 1);
                    sb.Append('[');
                    foreach (char s in pattern.Substring(i + 1, close - i - 1))
                    {
                        sb.Append(s == '-' ? "-" : Regex.Escape(s.ToString()));
                    }
                    sb.Append(']');
                    i = close;
                }
                else
                {
                    sb.Append(Regex.Escape(c.ToString()));
                }
            }
            return sb.Append('$').ToString();
        }

        // Each function hands back an exception as its value; Mono.Data.Sqlite reports it as an SQL error.
        private static object Guard(Func<object> body)
        {
            try
            {
                return body() ?? DBNull.Value;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        [SqliteFunction(Name = "CONVERT", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class ConvertFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => ConvertValue(Text(args[0]), args[1], args.Length > 2 ? args[2] : null));
            }
        }

        [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateAddFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DateAdd(args[1], args[2]));
            }
        }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateDiffFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DateDiff(args[1], args[2]));
            }
        }

        [SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class YearFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DatePart(true, args[0]));
            }
        }

        [SqliteFunction(Name = "MONTH", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class MonthFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DatePart(false, args[0]));
            }
        }

        [SqliteFunction(Name = "TSQL_RIGHT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class RightFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() =>
                {
                    string s = Text(args[0]);
                    int n = Math.Min(Convert.ToInt32(args[1], CultureInfo.InvariantCulture), s.Length);
                    return s.Substring(s.Length - n);
                });
            }
        }

        // Replaces SQLite's LIKE: x LIKE p calls like(p, x).
        [SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class LikeFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => Like(args[0], args[1]));
            }
        }
    }
}

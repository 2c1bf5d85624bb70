// Stand-in for Microsoft SQL Server, which can't be had here: an ADO.NET provider that
// rewrites the T-SQL the pages send into SQLite's dialect and hands it on to Mono.Data.Sqlite.
// This file: the T-SQL functions that SQLite lacks, registered with Mono.Data.Sqlite's SqliteFunction.
// Dates are TEXT: 'yyyy-MM-dd' for a date, 'yyyy-MM-dd HH:mm:ss' for a date with a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// CONVERT('type', x[, style]), DATEADD('part', n, d), DATEDIFF('part', a, b), DATEPART('part', d),
    /// YEAR, MONTH, DAY, TSQL_LEFT, TSQL_RIGHT, LEN, CHARINDEX, ISNUMERIC, and LIKE with T-SQL's
    /// rules ([0-9], [^a], case-insensitive also for æøå). An integer date is a day number from
    /// 1900-01-01, as in T-SQL (DATEDIFF(dd, 0, x)).
    /// </summary>
    public static class TSqlFunctions
    {
        private static readonly object Sync = new object();
        private static bool registered;

        private static readonly DateTime Zero = new DateTime(1900, 1, 1);
        private static readonly string[] DateFormats = { "yyyy-MM-dd", "yyyyMMdd", "yyyy.MM.dd", "yyyy/MM/dd", "dd-MM-yyyy", "dd.MM.yyyy", "dd/MM/yyyy" };
        private static readonly string[] TimeFormats = { "HH:mm:ss.FFFFFFF", "HH:mm:ss", "H:mm:ss", "HH:mm", "H:mm" };
        private static readonly string[] AllFormats = BuildFormats();

        /// <summary>Registers the functions with Mono.Data.Sqlite (for every connection opened afterwards).</summary>
        public static void Register()
        {
            lock (Sync)
            {
                if (registered)
                {
                    return;
                }
                foreach (Type type in new[] { typeof(ConvertFunction), typeof(DateAddFunction), typeof(DateDiffFunction), typeof(DatePartFunction),
                    typeof(YearFunction), typeof(MonthFunction), typeof(DayFunction), typeof(LeftFunction), typeof(RightFunction),
                    typeof(LenFunction), typeof(CharIndexFunction), typeof(IsNumericFunction), typeof(LikeFunction) })
                {
                    SqliteFunction.RegisterFunction(type);
                }
                registered = true;
            }
        }

        private static string[] BuildFormats()
        {
            List<string> formats = new List<string>();
            foreach (string date in DateFormats)
            {
                foreach (string time in TimeFormats)
                {
                    formats.Add(date + " " + time);
                    formats.Add(date + "'T'" + time);
                }
                formats.Add(date);
            }
            formats.AddRange(TimeFormats);
            return formats.ToArray();
        }

        private static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }

        private static string Text(object value)
        {
            if (IsNull(value))
            {
                return null;
            }
            if (value is double)
            {
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Reads a date; hasTime tells whether it carries a time of day ('yyyy-MM-dd' does not).</summary>
        public static bool TryParseDate(object value, out DateTime date, out bool hasTime)
        {
            date = DateTime.MinValue;
            hasTime = false;
            if (IsNull(value))
            {
                return false;
            }
            if (value is long || value is int)
            {
                date = Zero.AddDays(Convert.ToInt64(value));
                return true;
            }
            if (value is double)
            {
                date = Zero.AddDays((double)value);
                hasTime = date.TimeOfDay != TimeSpan.Zero;
                return true;
            }
            if (value is DateTime)
            {
                date = (DateTime)value;
                hasTime = date.TimeOfDay != TimeSpan.Zero;
                return true;
            }
            string text = Text(value).Trim();
            if (!DateTime.TryParseExact(text, AllFormats, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out date))
            {
                return false;
            }
            if (date.Date == DateTime.MinValue.Date)
            {
                date = Zero.Add(date.TimeOfDay); // a time alone is on 1900-01-01, as in T-SQL
            }
            hasTime = text.IndexOf(':') >= 0;
            return true;
        }

        /// <summary>'yyyy-MM-dd HH:mm:ss', or 'yyyy-MM-dd' for a date without a time.</summary>
        public static string FormatDate(DateTime date, bool hasTime)
        {
            return date.ToString(hasTime || date.TimeOfDay != TimeSpan.Zero ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        private static string StyleFormat(int style)
        {
            switch (style)
            {
                case 1: return "MM/dd/yy";
                case 101: return "MM/dd/yyyy";
                case 2: return "yy.MM.dd";
                case 102: return "yyyy.MM.dd";
                case 3: return "dd/MM/yy";
                case 103: return "dd/MM/yyyy";
                case 4: return "dd.MM.yy";
                case 104: return "dd.MM.yyyy";
                case 5: return "dd-MM-yy";
                case 105: return "dd-MM-yyyy";
                case 10: return "MM-dd-yy";
                case 110: return "MM-dd-yyyy";
                case 11: return "yy/MM/dd";
                case 111: return "yyyy/MM/dd";
                case 12: return "yyMMdd";
                case 112: return "yyyyMMdd";
                case 8:
                case 108: return "HH:mm:ss";
                case 20:
                case 120: return "yyyy-MM-dd HH:mm:ss";
                case 21:
                case 121: return "yyyy-MM-dd HH:mm:ss.fff";
                case 23: return "yyyy-MM-dd";
                case 126: return "yyyy-MM-ddTHH:mm:ss";
                default: return null;
            }
        }

        /// <summary>T-SQL CONVERT(type, value[, style]) for the character, integer, decimal and date types.</summary>
        public static object ConvertValue(string type, object value, object style)
        {
            if (IsNull(value))
            {
                return DBNull.Value;
            }
            string t = (type ?? "").Trim().ToLowerInvariant();
            int length = -1;
            int paren = t.IndexOf('(');
            if (paren >= 0)
            {
                int.TryParse(t.Substring(paren + 1).TrimEnd(')').Split(',')[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out length);
                t = t.Substring(0, paren).Trim();
            }
            int styleNumber = IsNull(style) ? -1 : Convert.ToInt32(style, CultureInfo.InvariantCulture);
            DateTime date = DateTime.MinValue;
            bool hasTime;

            switch (t)
            {
                case "varchar":
                case "nvarchar":
                case "char":
                case "nchar":
                case "text":
                case "ntext":
                    {
                        string result;
                        string format = StyleFormat(styleNumber);
                        if (format != null && value is string && TryParseDate(value, out date, out hasTime))
                        {
                            result = date.ToString(format, CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            result = Text(value);
                        }
                        if (length < 0 && paren < 0)
                        {
                            length = 30; // T-SQL's length of CONVERT(VARCHAR, ...)
                        }
                        return length > 0 && result.Length > length ? result.Substring(0, length) : result;
                    }
                case "int":
                case "integer":
                case "bigint":
                case "smallint":
                case "tinyint":
                case "bit":
                    {
                        if (value is long)
                        {
                            return value;
                        }
                        decimal number;
                        if (value is double)
                        {
                            return (long)Math.Truncate((double)value);
                        }
                        if (decimal.TryParse(Text(value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                        {
                            return (long)decimal.Truncate(number);
                        }
                        return new ArgumentException("Conversion failed when converting the value '" + Text(value) + "' to data type " + t + ".");
                    }
                case "decimal":
                case "numeric":
                case "float":
                case "real":
                case "money":
                    {
                        double number;
                        if (value is long || value is double)
                        {
                            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
                        }
                        if (double.TryParse(Text(value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                        {
                            return number;
                        }
                        return new ArgumentException("Error converting data type varchar to " + t + ".");
                    }
                case "date":
                case "datetime":
                case "smalldatetime":
                case "datetime2":
                case "time":
                    {
                        string format = StyleFormat(styleNumber);
                        string text = Text(value).Trim();
                        bool parsed = format != null && value is string
                            && DateTime.TryParseExact(text, new[] { format, format + " HH:mm:ss", format + " HH:mm" }, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out date);
                        if (parsed && date.Date == DateTime.MinValue.Date)
                        {
                            date = Zero.Add(date.TimeOfDay);
                        }
                        if (!parsed && !TryParseDate(value, out date, out hasTime))
                        {
                            return new ArgumentException("Conversion failed when converting date and/or time from character string.");
                        }
                        hasTime = text.IndexOf(':') >= 0 || date.TimeOfDay != TimeSpan.Zero;
                        if (t == "date")
                        {
                            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        }
                        if (t == "time")
                        {
                            return date.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                        }
                        return FormatDate(date, hasTime);
                    }
                default:
                    return value;
            }
        }

        private static string Part(object part)
        {
            string p = (Text(part) ?? "").Trim().ToLowerInvariant();
            switch (p)
            {
                case "yy": case "yyyy": case "year": return "year";
                case "qq": case "q": case "quarter": return "quarter";
                case "mm": case "m": case "month": return "month";
                case "dy": case "y": case "dayofyear": return "dayofyear";
                case "dd": case "d": case "day": return "day";
                case "wk": case "ww": case "week": return "week";
                case "dw": case "w": case "weekday": return "weekday";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                case "ss": case "s": case "second": return "second";
                case "ms": case "millisecond": return "millisecond";
                default: return p;
            }
        }

        /// <summary>T-SQL DATEADD(part, number, date).</summary>
        public static object DateAdd(object part, object number, object value)
        {
            DateTime date;
            bool hasTime;
            if (IsNull(number) || !TryParseDate(value, out date, out hasTime))
            {
                return DBNull.Value;
            }
            long n = (long)Math.Truncate(Convert.ToDouble(number, CultureInfo.InvariantCulture));
            switch (Part(part))
            {
                case "year": date = date.AddYears((int)n); break;
                case "quarter": date = date.AddMonths((int)n * 3); break;
                case "month": date = date.AddMonths((int)n); break;
                case "dayofyear":
                case "day":
                case "weekday": date = date.AddDays(n); break;
                case "week": date = date.AddDays(n * 7); break;
                case "hour": date = date.AddHours(n); break;
                case "minute": date = date.AddMinutes(n); break;
                case "second": date = date.AddSeconds(n); break;
                case "millisecond": date = date.AddMilliseconds(n); break;
                default: return new ArgumentException("DATEADD: unknown date part " + Text(part));
            }
            return FormatDate(date, hasTime);
        }

        /// <summary>T-SQL DATEDIFF(part, start, end): the number of part boundaries crossed.</summary>
        public static object DateDiff(object part, object startValue, object endValue)
        {
            DateTime a, b;
            bool hasTime;
            if (!TryParseDate(startValue, out a, out hasTime) || !TryParseDate(endValue, out b, out hasTime))
            {
                return DBNull.Value;
            }
            switch (Part(part))
            {
                case "year": return (long)(b.Year - a.Year);
                case "quarter": return (long)((b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3);
                case "month": return (long)((b.Year - a.Year) * 12 + b.Month - a.Month);
                case "dayofyear":
                case "day":
                case "weekday": return (long)(b.Date - a.Date).TotalDays;
                case "week": return (long)((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7);
                case "hour": return (long)(Floor(b, TimeSpan.TicksPerHour) - Floor(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "minute": return (long)(Floor(b, TimeSpan.TicksPerMinute) - Floor(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                case "second": return (long)(Floor(b, TimeSpan.TicksPerSecond) - Floor(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                case "millisecond": return (long)(Floor(b, TimeSpan.TicksPerMillisecond) - Floor(a, TimeSpan.TicksPerMillisecond)) / TimeSpan.TicksPerMillisecond;
                default: return new ArgumentException("DATEDIFF: unknown date part " + Text(part));
            }
        }

        private static long Floor(DateTime date, long unit)
        {
            return date.Ticks - date.Ticks % unit;
        }

        /// <summary>T-SQL DATEPART(part, date), also YEAR, MONTH and DAY.</summary>
        public static object DatePart(object part, object value)
        {
            DateTime date;
            bool hasTime;
            if (!TryParseDate(value, out date, out hasTime))
            {
                return DBNull.Value;
            }
            switch (Part(part))
            {
                case "year": return (long)date.Year;
                case "quarter": return (long)((date.Month - 1) / 3 + 1);
                case "month": return (long)date.Month;
                case "dayofyear": return (long)date.DayOfYear;
                case "day": return (long)date.Day;
                case "week": return (long)((date.DayOfYear + (int)new DateTime(date.Year, 1, 1).DayOfWeek - 1) / 7 + 1);
                case "weekday": return (long)date.DayOfWeek + 1;
                case "hour": return (long)date.Hour;
                case "minute": return (long)date.Minute;
                case "second": return (long)date.Second;
                case "millisecond": return (long)date.Millisecond;
                default: return new ArgumentException("DATEPART: unknown date part " + Text(part));
            }
        }

        private static readonly Dictionary<string, Regex> LikeCache = new Dictionary<string, Regex>();

        /// <summary>T-SQL LIKE: % _ [abc] [a-z] [^a], case-insensitive; escape is an optional character.</summary>
        public static object Like(object pattern, object value, object escape)
        {
            if (IsNull(pattern) || IsNull(value))
            {
                return DBNull.Value;
            }
            string p = Text(pattern);
            string e = IsNull(escape) ? "" : Text(escape);
            string key = e + "\u0001" + p;
            Regex regex;
            lock (LikeCache)
            {
                if (!LikeCache.TryGetValue(key, out regex))
                {
                    regex = new Regex(LikeToRegex(p, e.Length > 0 ? e[0] : '\0'), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline);
                    if (LikeCache.Count > 1000)
                    {
                        LikeCache.Clear();
                    }
                    LikeCache[key] = regex;
                }
            }
            return regex.IsMatch(Text(value)) ? 1L : 0L;
        }

        private static string LikeToRegex(string pattern, char escape)
        {
            StringBuilder sb = new StringBuilder("^");
            for (int i = 0; i < pattern.Length; i++)
            {
                char c = pattern[i];
                if (escape != '\0' && c == escape && i + 1 < pattern.Length)
                {
                    sb.Append(Regex.Escape(pattern[++i].ToString()));
                }
                else if (c == '%')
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
                    string set = pattern.Substring(i + 1, close - i - 1);
                    bool negate = set.StartsWith("^", StringComparison.Ordinal);
                    if (negate)
                    {
                        set = set.Substring(1);
                    }
                    sb.Append(negate ? "[^" : "[");
                    foreach (char s in set)
                    {
                        sb.Append(s == '-' ? "-" : Regex.Escape(s.ToString()).Replace("]", "\\]").Replace("[", "\\["));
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

        private static object Arg(object[] args, int i)
        {
            return i < args.Length ? args[i] : DBNull.Value;
        }

        [SqliteFunction(Name = "CONVERT", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class ConvertFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => ConvertValue(Text(Arg(args, 0)), Arg(args, 1), Arg(args, 2)));
            }
        }

        [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateAddFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DateAdd(args[0], args[1], args[2]));
            }
        }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        private sealed class DateDiffFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DateDiff(args[0], args[1], args[2]));
            }
        }

        [SqliteFunction(Name = "DATEPART", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class DatePartFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DatePart(args[0], args[1]));
            }
        }

        [SqliteFunction(Name = "YEAR", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class YearFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DatePart("year", args[0]));
            }
        }

        [SqliteFunction(Name = "MONTH", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class MonthFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DatePart("month", args[0]));
            }
        }

        [SqliteFunction(Name = "DAY", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class DayFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => DatePart("day", args[0]));
            }
        }

        [SqliteFunction(Name = "TSQL_LEFT", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class LeftFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() =>
                {
                    string s = Text(args[0]);
                    if (s == null || IsNull(args[1]))
                    {
                        return null;
                    }
                    int n = Convert.ToInt32(args[1], CultureInfo.InvariantCulture);
                    return s.Substring(0, Math.Max(0, Math.Min(n, s.Length)));
                });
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
                    if (s == null || IsNull(args[1]))
                    {
                        return null;
                    }
                    int n = Math.Max(0, Math.Min(Convert.ToInt32(args[1], CultureInfo.InvariantCulture), s.Length));
                    return s.Substring(s.Length - n);
                });
            }
        }

        [SqliteFunction(Name = "LEN", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class LenFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() =>
                {
                    string s = Text(args[0]);
                    return s == null ? (object)null : (long)s.TrimEnd(' ').Length;
                });
            }
        }

        [SqliteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class CharIndexFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() =>
                {
                    string find = Text(Arg(args, 0));
                    string s = Text(Arg(args, 1));
                    if (find == null || s == null)
                    {
                        return null;
                    }
                    int start = IsNull(Arg(args, 2)) ? 0 : Math.Max(0, Convert.ToInt32(args[2], CultureInfo.InvariantCulture) - 1);
                    if (start > s.Length)
                    {
                        return 0L;
                    }
                    return (long)CultureInfo.InvariantCulture.CompareInfo.IndexOf(s, find, start, CompareOptions.IgnoreCase) + 1;
                });
            }
        }

        [SqliteFunction(Name = "ISNUMERIC", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class IsNumericFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() =>
                {
                    double number;
                    if (args[0] is long || args[0] is double)
                    {
                        return 1L;
                    }
                    string s = Text(args[0]);
                    return s != null && double.TryParse(s.Trim(), NumberStyles.Any, CultureInfo.InvariantCulture, out number) ? 1L : 0L;
                });
            }
        }

        // Replaces SQLite's LIKE: x LIKE p [ESCAPE e] calls like(p, x[, e]).
        [SqliteFunction(Name = "like", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class LikeFunction : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                return Guard(() => Like(Arg(args, 0), Arg(args, 1), Arg(args, 2)));
            }
        }
    }
}

/*
 * Part of the SQL Server Compact stand-in (see SqlCeConnection.cs): turns the few T-SQL forms that
 * LINQ to SQL's Compact mode and the application's own SQL send into SQLite's.
 *   CREATE TABLE: "x BigInt NOT NULL IDENTITY" becomes "x INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL"
 *     and the table's "CONSTRAINT … PRIMARY KEY (x)" goes; text columns get COLLATE NOCASE, since
 *     SQL Server Compact compares text without case. Other type names stay: SQLite takes them, and
 *     Mono.Data.Sqlite reads BigInt, Int, bit, DateTime, NVarChar and numeric back as the same types.
 *   SELECT [DISTINCT] TOP (n) …  becomes  SELECT [DISTINCT] … LIMIT n (at the end of that SELECT).
 *   @@IDENTITY and SCOPE_IDENTITY() become last_insert_rowid().
 *   CONVERT(type, e[, style]) becomes CAST(e AS INTEGER|TEXT|REAL|NUMERIC); CONVERT(DateTime, e) and
 *     CONVERT(DATE, e) (midnight) become strftime(…) in the text form SqlCeCommand stores DateTimes in.
 *   DATEADD(unit, n, e) becomes strftime(…, e, n || ' units'); DATEPART(unit, e) becomes
 *     CAST(strftime('%H', e) AS INTEGER) and the like (LINQ to SQL's Compact mode writes d.Date so).
 *   N'…' becomes '…'.
 * ALTER TABLE … ADD … FOREIGN KEY, which SQLite lacks, is done by SqlCeCommand (RebuildSql below).
 * String literals, [names], "names" and comments are set aside first, so nothing inside them changes.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlServerCe
{
    internal static class TSqlToSqlite
    {
        /// <summary>
        /// How DateTime values are stored (as text): sortable, read back by Mono.Data.Sqlite, and
        /// the same as SQLite's strftime(SqliteDateTime, …) gives, so that date arithmetic done in
        /// SQL compares equal to parameters. Milliseconds are finer than SQL Server Compact keeps (1/300 s).
        /// </summary>
        internal const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private const string SqliteDateTime = "'%Y-%m-%d %H:%M:%f'";

        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
        private static readonly Regex Masked = new Regex("\u0001(\\d+)\u0002");
        private static readonly Regex Identity = new Regex(@"@@IDENTITY\b|\bSCOPE_IDENTITY\s*\(\s*\)", Options);
        private static readonly Regex Call = new Regex(@"\b(CONVERT|DATEADD|DATEPART)\s*\(", Options);
        private static readonly Regex Top = new Regex(@"\bSELECT(\s+DISTINCT)?\s+TOP\s*(?:\(\s*(\d+|@\w+)\s*\)|(\d+))", Options);
        private static readonly Regex CreateTable = new Regex(@"^\s*CREATE\s+TABLE\s+[^(]+\(", Options);
        private static readonly Regex Column = new Regex(@"^\s*(\S+)\s+(\w+)(\s*\(\s*[\w\s,]*\))?(.*)$", Options | RegexOptions.Singleline);
        private static readonly Regex IdentitySpec = new Regex(@"\bIDENTITY\b(\s*\(\s*\d+\s*,\s*\d+\s*\))?|\bPRIMARY\s+KEY\b", Options);
        private static readonly Regex TableConstraint = new Regex(@"^\s*(CONSTRAINT\s+\S+\s+)?(PRIMARY\s+KEY|UNIQUE|FOREIGN\s+KEY|CHECK)\b", Options);
        private static readonly Regex PrimaryKeyOn = new Regex(@"^\s*(CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY\s*\(\s*(\S+?)\s*\)\s*$", Options);
        private static readonly Regex TextType = new Regex(@"^N?(VAR)?CHAR$|^N?TEXT$", Options);
        private static readonly Regex AddForeignKey = new Regex(@"^\s*ALTER\s+TABLE\s+(\S+)\s+ADD\s+((?:CONSTRAINT\s+\S+\s+)?FOREIGN\s+KEY\b.*?);?\s*$", Options | RegexOptions.Singleline);

        public static string Translate(string sql)
        {
            var literals = new List<string>();
            string code = Mask(sql, literals);
            code = Identity.Replace(code, "last_insert_rowid()");
            code = RewriteCalls(code);
            code = RewriteTops(code);
            if (CreateTable.IsMatch(code))
                code = RewriteCreateTable(code, literals);
            return Unmask(code, literals);
        }

        /// <summary>
        /// For "ALTER TABLE t ADD [CONSTRAINT n] FOREIGN KEY …": the table name and the constraint
        /// text, else null. SQLite can only declare a foreign key in CREATE TABLE, so the caller
        /// rebuilds the table with RebuildSql.
        /// </summary>
        public static string[] ForeignKeyToAdd(string sql)
        {
            var literals = new List<string>();
            Match m = AddForeignKey.Match(Mask(sql, literals));
            if (!m.Success)
                return null;
            return new[] { Unquote(Unmask(m.Groups[1].Value, literals)), Unmask(m.Groups[2].Value, literals) };
        }

        /// <summary>
        /// Statements that remake table <paramref name="table"/>, whose CREATE TABLE text SQLite
        /// keeps, with <paramref name="constraint"/> added, and copy its rows across.
        /// </summary>
        public static string RebuildSql(string table, string createSql, string constraint)
        {
            string copy = "[" + table.Replace("]", "]]") + "_rebuild]";
            string original = "[" + table.Replace("]", "]]") + "]";
            int open = createSql.IndexOf('(');
            int close = createSql.LastIndexOf(')');
            return "CREATE TABLE " + copy + createSql.Substring(open, close - open).TrimEnd() + ",\n  " + constraint + "\n  );\n"
                + "INSERT INTO " + copy + " SELECT * FROM " + original + ";\n"
                + "DROP TABLE " + original + ";\n"
                + "ALTER TABLE " + copy + " RENAME TO " + original + ";";
        }

        private static string Unquote(string name)
        {
            name = name.Trim();
            if (name.StartsWith("[") && name.EndsWith("]"))
                return name.Substring(1, name.Length - 2).Replace("]]", "]");
            if (name.StartsWith("\"") && name.EndsWith("\""))
                return name.Substring(1, name.Length - 2).Replace("\"\"", "\"");
            return name;
        }

        // Sets aside '…' literals (dropping a leading N), [..] and "…" names and comments as \u0001i\u0002.
        private static string Mask(string sql, List<string> literals)
        {
            var code = new StringBuilder(sql.Length);
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                int end;
                if (c == '\'' || c == '"' || c == '[')
                {
                    char closer = c == '[' ? ']' : c;
                    end = i + 1;
                    while (end < sql.Length)
                    {
                        if (sql[end] != closer) { end++; continue; }
                        if (end + 1 < sql.Length && sql[end + 1] == closer) { end += 2; continue; }   // '' ]] ""
                        break;
                    }
                    if (c == '\'' && code.Length > 0 && char.ToUpperInvariant(code[code.Length - 1]) == 'N'
                        && (code.Length == 1 || !(char.IsLetterOrDigit(code[code.Length - 2]) || code[code.Length - 2] == '_' || code[code.Length - 2] == '@')))
                        code.Length--;
                }
                else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
                {
                    end = sql.IndexOf('\n', i);
                    if (end < 0) end = sql.Length - 1;
                }
                else if (c == '/' && i + 1 < sql.Length && sql[i + 1] == '*')
                {
                    end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? sql.Length - 1 : end + 1;
                }
                else
                {
                    code.Append(c);
                    i++;
                    continue;
                }
                end = Math.Min(end, sql.Length - 1);
                code.Append('\u0001').Append(literals.Count).Append('\u0002');
                literals.Add(sql.Substring(i, end - i + 1));
                i = end + 1;
            }
            return code.ToString();
        }

        private static string Unmask(string code, List<string> literals)
        {
            return Masked.Replace(code, m => literals[int.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)]);
        }

        /// <summary>Index of the ')' that closes the '(' at <paramref name="open"/>, or -1.</summary>
        private static int Closing(string code, int open)
        {
            int depth = 0;
            for (int i = open; i < code.Length; i++)
            {
                if (code[i] == '(') depth++;
                else if (code[i] == ')' && --depth == 0) return i;
            }
            return -1;
        }

        /// <summary>The parts of code[start, end) split at commas outside parentheses.</summary>
        private static List<string> SplitTopLevel(string code, int start, int end)
        {
            var parts = new List<string>();
            int depth = 0, from = start;
            for (int i = start; i < end; i++)
            {
                if (code[i] == '(') depth++;
                else if (code[i] == ')') depth--;
                else if (code[i] == ',' && depth == 0)
                {
                    parts.Add(code.Substring(from, i - from));
                    from = i + 1;
                }
            }
            parts.Add(code.Substring(from, end - from));
            return parts;
        }

        private static string RewriteCalls(string code)
        {
            // The last call first, so that any call inside its arguments is already done.
            MatchCollection matches;
            while ((matches = Call.Matches(code)).Count > 0)
            {
                Match m = matches[matches.Count - 1];
                int open = m.Index + m.Length - 1;
                int close = Closing(code, open);
                if (close < 0)
                    break;
                List<string> args = SplitTopLevel(code, open + 1, close);
                string function = m.Groups[1].Value.ToUpperInvariant();
                string sqlite = function == "CONVERT" ? ConvertCall(args) : function == "DATEADD" ? DateAddCall(args) : DatePartCall(args);
                if (sqlite == null)
                    throw new NotSupportedException("SQL Server Compact stand-in: cannot translate " + code.Substring(m.Index, close + 1 - m.Index));
                code = code.Substring(0, m.Index) + sqlite + code.Substring(close + 1);
            }
            return code;
        }

        // CONVERT(type, e[, style]); the style is not used.
        private static string ConvertCall(List<string> args)
        {
            if (args.Count < 2)
                return null;
            string type = Regex.Replace(args[0], @"\s*\(.*$", "").Trim().ToUpperInvariant();
            string e = args[1].Trim();
            switch (type)
            {
                case "INT": case "BIGINT": case "SMALLINT": case "TINYINT": case "BIT":
                    return "CAST(" + e + " AS INTEGER)";
                case "FLOAT": case "REAL":
                    return "CAST(" + e + " AS REAL)";
                case "DECIMAL": case "NUMERIC": case "MONEY":
                    return "CAST(" + e + " AS NUMERIC)";
                case "DATETIME":
                    return "strftime(" + SqliteDateTime + ", " + e + ")";
                case "DATE":
                    return "strftime('%Y-%m-%d 00:00:00.000', " + e + ")";
                default:
                    return "CAST(" + e + " AS TEXT)";
            }
        }

        // DATEADD(unit, n, e): SQLite's date modifiers.
        private static string DateAddCall(List<string> args)
        {
            if (args.Count != 3)
                return null;
            string n = "(" + args[1].Trim() + ")";
            string modifier;
            switch (args[0].Trim().ToUpperInvariant())
            {
                case "YEAR": case "YY": case "YYYY": modifier = n + " || ' years'"; break;
                case "MONTH": case "MM": case "M": modifier = n + " || ' months'"; break;
                case "DAY": case "DD": case "D": case "DAYOFYEAR": case "DY": case "Y": modifier = n + " || ' days'"; break;
                case "WEEK": case "WK": case "WW": modifier = "(" + n + " * 7) || ' days'"; break;
                case "HOUR": case "HH": modifier = n + " || ' hours'"; break;
                case "MINUTE": case "MI": case "N": modifier = n + " || ' minutes'"; break;
                case "SECOND": case "SS": case "S": modifier = n + " || ' seconds'"; break;
                case "MILLISECOND": case "MS": modifier = "(" + n + " / 1000.0) || ' seconds'"; break;
                default: return null;
            }
            return "strftime(" + SqliteDateTime + ", " + args[2].Trim() + ", " + modifier + ")";
        }

        // DATEPART(unit, e) as an integer; weekday counts from Sunday = 1, as SQL Server's default.
        private static string DatePartCall(List<string> args)
        {
            if (args.Count != 2)
                return null;
            string e = args[1].Trim();
            string format;
            switch (args[0].Trim().ToUpperInvariant())
            {
                case "YEAR": case "YY": case "YYYY": format = "%Y"; break;
                case "MONTH": case "MM": case "M": format = "%m"; break;
                case "DAY": case "DD": case "D": format = "%d"; break;
                case "DAYOFYEAR": case "DY": case "Y": format = "%j"; break;
                case "HOUR": case "HH": format = "%H"; break;
                case "MINUTE": case "MI": case "N": format = "%M"; break;
                case "SECOND": case "SS": case "S": format = "%S"; break;
                case "MILLISECOND": case "MS": return "CAST(substr(strftime('%f', " + e + "), 4) AS INTEGER)";
                case "WEEKDAY": case "DW": return "(CAST(strftime('%w', " + e + ") AS INTEGER) + 1)";
                default: return null;
            }
            return "CAST(strftime('" + format + "', " + e + ") AS INTEGER)";
        }

        private static string RewriteTops(string code)
        {
            MatchCollection matches;
            while ((matches = Top.Matches(code)).Count > 0)
            {
                Match m = matches[matches.Count - 1];
                string count = m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value;
                // This SELECT ends where its enclosing parenthesis closes, or at the end of the text.
                int end = m.Index + m.Length, depth = 0;
                for (; end < code.Length; end++)
                {
                    if (code[end] == '(') depth++;
                    else if (code[end] == ')' && --depth < 0) break;
                    else if (code[end] == ';' && depth == 0) break;
                }
                int limitAt = end;
                while (limitAt > 0 && char.IsWhiteSpace(code[limitAt - 1]))
                    limitAt--;
                code = code.Substring(0, m.Index) + "SELECT" + m.Groups[1].Value
                    + code.Substring(m.Index + m.Length, limitAt - (m.Index + m.Length))
                    + " LIMIT " + count + code.Substring(limitAt);
            }
            return code;
        }

        private static string RewriteCreateTable(string code, List<string> literals)
        {
            Match head = CreateTable.Match(code);
            int open = head.Index + head.Length - 1;
            int close = Closing(code, open);
            if (close < 0)
                return code;
            List<string> items = SplitTopLevel(code, open + 1, close);
            string identityColumn = null;
            for (int i = 0; i < items.Count; i++)
            {
                if (TableConstraint.IsMatch(items[i]))
                    continue;
                Match col = Column.Match(items[i]);
                if (!col.Success)
                    continue;
                string rest = col.Groups[4].Value;
                if (Regex.IsMatch(rest, @"\bIDENTITY\b", Options))
                {
                    identityColumn = Unquote(Unmask(col.Groups[1].Value, literals));
                    items[i] = col.Groups[1].Value + " INTEGER PRIMARY KEY AUTOINCREMENT" + IdentitySpec.Replace(rest, "");
                }
                else if (TextType.IsMatch(col.Groups[2].Value))
                {
                    items[i] = col.Groups[1].Value + " " + col.Groups[2].Value + col.Groups[3].Value + " COLLATE NOCASE" + rest;
                }
            }
            if (identityColumn != null)
                items.RemoveAll(item =>
                {
                    Match pk = PrimaryKeyOn.Match(item);
                    return pk.Success && Unquote(Unmask(pk.Groups[2].Value, literals)) == identityColumn;
                });
            for (int i = 0; i < items.Count; i++)
                items[i] = "\n  " + Regex.Replace(items[i].Trim(), @"\s+", " ");
            return code.Substring(0, open + 1) + string.Join(",", items) + "\n  " + code.Substring(close);
        }
    }
}

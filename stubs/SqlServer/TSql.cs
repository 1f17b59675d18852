// Stand-in for Microsoft SQL Server: the T-SQL tokenizer and the plain rewrite of T-SQL forms into
// SQLite SQL (names, TOP, functions, CAST/CONVERT, string '+', alias = expr, table hints, DDL types).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    enum TK { Word, Ident, Str, Num, Var, Op }

    class Tok
    {
        public TK K; public string V; public int Pos, End;
        public Tok(TK k, string v, int pos = -1, int end = -1) { K = k; V = v; Pos = pos; End = end; }
        public bool Is(string w) => (K == TK.Word || K == TK.Op) && string.Equals(V, w, StringComparison.OrdinalIgnoreCase);
        public bool IsName => K == TK.Word || K == TK.Ident;
        public string U => V.ToUpperInvariant();
        public override string ToString() => K switch
        {
            TK.Str => "'" + V.Replace("'", "''") + "'",
            TK.Ident => "[" + V.Replace("]", "]]") + "]",
            _ => V
        };
        public static Tok W(string v) => new Tok(TK.Word, v);
        public static Tok O(string v) => new Tok(TK.Op, v);
        public static Tok S(string v) => new Tok(TK.Str, v);
    }

    static class TSql
    {
        public static List<Tok> Tokenize(string s)
        {
            var l = new List<Tok>(); int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int depth = 0;
                    do { if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { depth++; i += 2; } else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { depth--; i += 2; } else i++; } while (i < n && depth > 0);
                    continue;
                }
                int st = i;
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'')
                {
                    var sb = new StringBuilder(); i++;
                    while (i < n) { if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; } sb.Append(s[i++]); }
                    l.Add(new Tok(TK.Str, sb.ToString(), st, i)); continue;
                }
                // Text in double quotes is always read as a quoted name here. SQL Server reads it
                // as a string literal when QUOTED_IDENTIFIER is OFF.
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"'; var sb = new StringBuilder(); i++;
                    while (i < n) { if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; } sb.Append(s[i++]); }
                    l.Add(new Tok(TK.Ident, sb.ToString(), st, i)); continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X')) { i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++; l.Add(new Tok(TK.Num, s.Substring(st, i - st), st, i)); continue; }
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2])))) { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                    l.Add(new Tok(TK.Num, s.Substring(st, i - st), st, i)); continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    var v = s.Substring(st, i - st);
                    l.Add(new Tok(v[0] == '@' && !v.StartsWith("@@") ? TK.Var : TK.Word, v, st, i)); continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>" || two == "+=" || two == "-=" || two == "*=" || two == "/=" || two == "||")
                { l.Add(new Tok(TK.Op, two, st, i + 2)); i += 2; continue; }
                l.Add(new Tok(TK.Op, c.ToString(), st, i + 1)); i++;
            }
            return l;
        }

        public static string Join(IEnumerable<Tok> toks)
        {
            var sb = new StringBuilder(); Tok prev = null;
            foreach (var t in toks)
            {
                if (prev != null && !(t.Is(".") || prev.Is(".") || (t.Is("(") && prev.K == TK.Word && !Keywords.Contains(prev.U)))) sb.Append(' ');
                sb.Append(t.ToString()); prev = t;
            }
            return sb.ToString();
        }

        public static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT","FROM","WHERE","AND","OR","NOT","AS","ON","JOIN","INNER","LEFT","RIGHT","OUTER","FULL","CROSS","BY","GROUP","ORDER",
            "HAVING","SET","VALUES","WHEN","THEN","ELSE","END","CASE","IS","IN","LIKE","BETWEEN","UNION","ALL","DISTINCT","LIMIT","INTO",
            "INSERT","UPDATE","DELETE","EXISTS","ASC","DESC","ESCAPE","OVER","PARTITION","RETURN","IF","PRINT","EXCEPT","INTERSECT","WITH","TOP","APPLY","OFFSET"};

        /// <summary>Index after the parenthesised group that opens at i (i is "(").</summary>
        public static int Close(List<Tok> t, int i)
        {
            int d = 0;
            for (; i < t.Count; i++) { if (t[i].Is("(")) d++; else if (t[i].Is(")")) { d--; if (d == 0) return i + 1; } }
            return t.Count;
        }

        /// <summary>Splits t[s..e) at commas of depth 0.</summary>
        public static List<List<Tok>> SplitCommas(List<Tok> t, int s, int e)
        {
            var r = new List<List<Tok>>(); var cur = new List<Tok>(); int d = 0;
            for (int i = s; i < e; i++)
            {
                if (t[i].Is("(")) d++; else if (t[i].Is(")")) d--;
                if (d == 0 && t[i].Is(",")) { r.Add(cur); cur = new List<Tok>(); } else cur.Add(t[i]);
            }
            if (cur.Count > 0 || r.Count > 0) r.Add(cur);
            return r;
        }

        static readonly HashSet<string> Hints = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "NOLOCK","ROWLOCK","UPDLOCK","HOLDLOCK","READPAST","XLOCK","TABLOCK","TABLOCKX","PAGLOCK","READUNCOMMITTED","READCOMMITTED","SERIALIZABLE","REPEATABLEREAD","NOWAIT","FASTFIRSTROW" };

        /// <summary>
        /// Some renames are looser than the T-SQL functions they replace. SQL Server's ISNULL
        /// returns the type of its first argument, so a longer replacement value is cut to that
        /// type; IFNULL returns the value as it is. JSON_VALUE gives NULL for an object or array in
        /// lax mode, while json_extract returns their JSON text.
        /// </summary>
        static readonly Dictionary<string, string> Renames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            { "ISNULL", "IFNULL" }, { "LEN", "tsql_len" }, { "LEFT", "tsql_left" }, { "RIGHT", "tsql_right" }, { "GETUTCDATE", "getutcdate" },
            { "SYSDATETIME", "getdate" }, { "SYSUTCDATETIME", "getutcdate" }, { "CURRENT_TIMESTAMP", "getdate()" }, { "CEILING", "tsql_ceiling" }, { "FLOOR", "tsql_floor" }, {"POWER","tsql_power"},
            { "SUSER_SNAME", "tsql_user" }, { "SUSER_NAME", "tsql_user" }, { "USER_NAME", "tsql_user" }, {"ROUND","tsql_round"}, {"CONCAT","tsql_concat"}, {"STR", "tsql_str"}, {"ERROR_MESSAGE", "tsql_error_message"},
            { "COUNT_BIG", "count" }, { "JSON_VALUE", "json_extract" }, { "ISJSON", "json_valid" } };

        /// <summary>Plain rewrite of one T-SQL statement into SQLite SQL.</summary>
        public static List<Tok> Rewrite(List<Tok> src, Func<string, Tok[]> inlineFunction = null)
        {
            var t = XmlMethods.Rewrite(new List<Tok>(src));
            // names: db.dbo.x, db..x, dbo.x, sys.x, INFORMATION_SCHEMA.x
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].IsName) continue;
                // The database part of a three-part name is dropped when the schema is dbo or sys,
                // and in db..x just below. So a name that points at another database resolves to
                // the table of the same name in the current one, unlike SQL Server.
                if (i + 4 < t.Count && t[i + 1].Is(".") && t[i + 2].IsName && t[i + 3].Is(".") && t[i + 4].IsName && !(i > 0 && t[i - 1].Is(".")))
                { if (t[i + 2].V.Equals("dbo", StringComparison.OrdinalIgnoreCase) || t[i + 2].V.Equals("sys", StringComparison.OrdinalIgnoreCase)) { t.RemoveRange(i, 2); } }
                if (i + 3 < t.Count && t[i + 1].Is(".") && t[i + 2].Is(".") && t[i + 3].IsName) { t.RemoveRange(i, 3); continue; }
                if (i + 2 < t.Count && t[i + 1].Is(".") && t[i + 2].IsName && !(i > 0 && t[i - 1].Is(".")))
                {
                    var q = t[i].V.ToLowerInvariant();
                    if (q == "dbo") { t.RemoveRange(i, 2); continue; }
                    if (q == "sys" || q == "information_schema") { t[i] = new Tok(TK.Word, q + "_" + t[i + 2].V.ToLowerInvariant()); t.RemoveRange(i + 1, 2); continue; }
                }
            }
            for (int i = 0; i < t.Count; i++)
            {
                var k = t[i];
                // names that SQLite reads as its own words (a column NotNull, Using, Limit)
                if (k.K == TK.Word && SqliteWords.Contains(k.V) && !(i + 1 < t.Count && t[i + 1].Is("("))) { t[i] = new Tok(TK.Ident, k.V); continue; }
                // query hints: OPTION (RECOMPILE, MAXDOP 1)
                if (k.Is("OPTION") && i + 1 < t.Count && t[i + 1].Is("(") && i > 0) { t.RemoveRange(i, Close(t, i + 1) - i); i--; continue; }
                // table hints
                if (k.Is("WITH") && i + 2 < t.Count && t[i + 1].Is("(") && Hints.Contains(t[i + 2].V)) { t.RemoveRange(i, Close(t, i + 1) - i); i--; continue; }
                // Table hints are dropped, whether written as WITH (NOLOCK) or as a bare (UPDLOCK)
                // after a table name, and so are OPTION (...) query hints. No dirty read, lock or
                // READPAST skipping follows from them, as it would in SQL Server.
                if (k.Is("(") && i + 1 < t.Count && Hints.Contains(t[i + 1].V) && i > 0 && t[i - 1].IsName) { t.RemoveRange(i, Close(t, i) - i); i--; continue; }
                if (k.K == TK.Word && k.V.StartsWith("#")) { t[i] = new Tok(TK.Ident, k.V); continue; }
                if (k.K == TK.Word && Renames.TryGetValue(k.V, out var rn) && (i + 1 < t.Count && t[i + 1].Is("(") || k.Is("CURRENT_TIMESTAMP")) && !(i > 0 && t[i - 1].Is(".")))
                { t[i] = Tok.W(rn); continue; }
                if (k.Is("SCOPE_IDENTITY") || k.Is("IDENT_CURRENT") && false) { }
                // DATEADD(day, ...) and friends: the part name becomes a string
                if ((k.Is("DATEADD") || k.Is("DATEDIFF") || k.Is("DATEPART") || k.Is("DATENAME")) && i + 2 < t.Count && t[i + 1].Is("(") && t[i + 2].K == TK.Word)
                { t[i + 2] = Tok.S(t[i + 2].V.ToLowerInvariant()); continue; }
                if ((k.Is("CAST") || k.Is("TRY_CAST")) && i + 1 < t.Count && t[i + 1].Is("("))
                {
                    int e = Close(t, i + 1), d = 0, asAt = -1;
                    for (int j = i + 2; j < e - 1; j++) { if (t[j].Is("(")) d++; else if (t[j].Is(")")) d--; else if (d == 0 && t[j].Is("AS")) asAt = j; }
                    if (asAt > 0)
                    {
                        var type = TSql.Join(t.GetRange(asAt + 1, e - 1 - asAt - 1));
                        t.RemoveRange(asAt, e - 1 - asAt);
                        t.Insert(asAt, Tok.O(",")); t.Insert(asAt + 1, Tok.S(type));
                        t[i] = Tok.W(k.Is("TRY_CAST") ? "tsql_try_cast" : "tsql_cast");
                    }
                    continue;
                }
                if ((k.Is("CONVERT") || k.Is("TRY_CONVERT")) && i + 2 < t.Count && t[i + 1].Is("(") && t[i + 2].IsName)
                {
                    int j = i + 3; if (j < t.Count && t[j].Is("(")) j = Close(t, j);
                    var type = TSql.Join(t.GetRange(i + 2, j - i - 2));
                    t.RemoveRange(i + 2, j - i - 2); t.Insert(i + 2, Tok.S(type));
                    t[i] = Tok.W(k.Is("TRY_CONVERT") ? "tsql_try_convert" : "tsql_convert"); continue;
                }
                if (inlineFunction != null && k.IsName && i > 0 && (t[i - 1].Is("FROM") || t[i - 1].Is("JOIN") || t[i - 1].Is("APPLY")) && i + 1 < t.Count && t[i + 1].Is("("))
                {
                    var body = inlineFunction(k.V);
                    if (body != null)
                    {
                        int e = Close(t, i + 1);
                        var args = SplitCommas(t, i + 2, e - 1);
                        var sub = new List<Tok> { Tok.O("(") };
                        foreach (var b in body)
                        {
                            if (b.K == TK.Var && b.V.StartsWith("@") && int.TryParse(b.V.Substring(1), out int ai) && ai < args.Count) { sub.Add(Tok.O("(")); sub.AddRange(args[ai]); sub.Add(Tok.O(")")); }
                            else sub.Add(b);
                        }
                        sub.Add(Tok.O(")"));
                        t.RemoveRange(i, e - i); t.InsertRange(i, Rewrite(sub, inlineFunction)); i += sub.Count - 1; continue;
                    }
                }
            }
            // (VALUES (..), (..)) [AS] x(a, b)  ->  (SELECT column1 AS a, column2 AS b FROM (VALUES ...)) AS x
            for (int i = 0; i + 1 < t.Count; i++)
            {
                if (!(t[i].Is("(") && t[i + 1].Is("VALUES"))) continue;
                int e = Close(t, i);
                if (e + 1 < t.Count && t[e].IsName && !Keywords.Contains(t[e].V) && t[e + 1].Is("(")) t.Insert(e, Tok.W("AS"));
                if (e + 2 < t.Count && t[e].Is("AS") && t[e + 1].IsName && t[e + 2].Is("("))
                {
                    int ce = Close(t, e + 2); var names = SplitCommas(t, e + 3, ce - 1);
                    var sel = new List<Tok> { Tok.O("("), Tok.W("SELECT") };
                    for (int k = 0; k < names.Count; k++) { if (k > 0) sel.Add(Tok.O(",")); sel.AddRange(new[] { Tok.W("column" + (k + 1)), Tok.W("AS"), names[k][0] }); }
                    sel.Add(Tok.W("FROM")); sel.AddRange(t.GetRange(i, e - i)); sel.Add(Tok.O(")"));
                    t.RemoveRange(e + 2, ce - e - 2); t.RemoveRange(i, e - i); t.InsertRange(i, sel);
                }
            }
            // ORDER BY ... OFFSET n ROWS [FETCH NEXT m ROWS ONLY]  ->  LIMIT m OFFSET n
            for (int i = 0; i < t.Count; i++)
            {
                // SQL Server rejects OFFSET ... ROWS in a query without ORDER BY. This rewrite
                // makes no such check and returns rows in whatever order SQLite yields.
                if (!t[i].Is("OFFSET") || i == 0 || t[i - 1].Is(".")) continue;
                int r = i + 1, d = 0;
                for (; r < t.Count; r++) { if (t[r].Is("(")) d++; else if (t[r].Is(")")) d--; else if (d == 0 && (t[r].Is("ROWS") || t[r].Is("ROW"))) break; }
                if (r >= t.Count) continue;
                var off = t.GetRange(i + 1, r - i - 1); var lim = new List<Tok> { new Tok(TK.Num, "-1") }; int e = r + 1;
                if (e + 1 < t.Count && t[e].Is("FETCH") && (t[e + 1].Is("NEXT") || t[e + 1].Is("FIRST")))
                {
                    int q = e + 2; d = 0;
                    for (; q < t.Count; q++) { if (t[q].Is("(")) d++; else if (t[q].Is(")")) d--; else if (d == 0 && (t[q].Is("ROWS") || t[q].Is("ROW"))) break; }
                    lim = t.GetRange(e + 2, q - e - 2); e = q + 1; if (e < t.Count && t[e].Is("ONLY")) e++;
                }
                var rep = new List<Tok> { Tok.W("LIMIT"), Tok.O("(") }; rep.AddRange(lim); rep.AddRange(new[] { Tok.O(")"), Tok.W("OFFSET"), Tok.O("(") }); rep.AddRange(off); rep.Add(Tok.O(")"));
                t.RemoveRange(i, e - i); t.InsertRange(i, rep); i += rep.Count - 1;
            }
            // (SELECT x FROM ... FOR XML PATH('')) -> (SELECT group_concat(x, '') FROM (SELECT x AS __x FROM ...)): the values joined
            for (int i = 0; i + 4 < t.Count; i++)
            {
                if (!(t[i].Is("FOR") && t[i + 1].Is("XML") && t[i + 2].Is("PATH") && t[i + 3].Is("("))) continue;
                // The PATH argument is never read, so PATH('row') acts like PATH(''). SQL Server
                // would wrap each row in a row element.
                int pe = Close(t, i + 3), d = 0, open = i - 1;
                for (; open >= 0; open--) { if (t[open].Is(")")) d++; else if (t[open].Is("(")) { if (d == 0) break; d--; } }
                if (open < 0 || !t[open + 1].Is("SELECT") || pe >= t.Count || !t[pe].Is(")")) continue;
                int j = open + 2; if (t[j].Is("DISTINCT") || t[j].Is("ALL")) j++;
                int le = ListEnd(t, j); var item = t.GetRange(j, le - j); string tag = null;
                // A column is wrapped in an element only when it has an AS name, and the text is
                // escaped only for the three characters &, < and >. SQL Server also wraps a bare
                // column reference in an element of its own name, as in <name>a</name>, and also
                // entitizes carriage returns.
                if (item.Count > 2 && item[item.Count - 2].Is("AS")) { tag = item[item.Count - 1].V; item.RemoveRange(item.Count - 2, 2); }
                var x = new List<Tok> { Tok.W("replace"), Tok.O("("), Tok.W("replace"), Tok.O("("), Tok.W("replace"), Tok.O("(") }; x.AddRange(item);
                x.AddRange(new[] { Tok.O(","), Tok.S("&"), Tok.O(","), Tok.S("&amp;"), Tok.O(")"), Tok.O(","), Tok.S("<"), Tok.O(","), Tok.S("&lt;"), Tok.O(")"), Tok.O(","), Tok.S(">"), Tok.O(","), Tok.S("&gt;"), Tok.O(")") });
                if (!string.IsNullOrEmpty(tag) && !tag.EndsWith("()")) { x.Insert(0, Tok.O("||")); x.Insert(0, Tok.S("<" + tag + ">")); x.Add(Tok.O("||")); x.Add(Tok.S("</" + tag + ">")); }
                var inner = new List<Tok> { Tok.W("SELECT") }; inner.AddRange(t.GetRange(open + 2, j - open - 2)); inner.AddRange(x); inner.AddRange(new[] { Tok.W("AS"), Tok.W("__x") });
                inner.AddRange(t.GetRange(le, i - le));
                var rep = new List<Tok> { Tok.W("SELECT"), Tok.W("group_concat"), Tok.O("("), Tok.W("__x"), Tok.O(","), Tok.S(""), Tok.O(")"), Tok.W("FROM"), Tok.O("(") };
                rep.AddRange(inner); rep.Add(Tok.O(")"));
                t.RemoveRange(open + 1, pe - open - 1); t.InsertRange(open + 1, rep); i = open;
            }
            // SELECT lists: TOP n, alias = expr
            for (int i = t.Count - 1; i >= 0; i--)
            {
                if (!t[i].Is("SELECT")) continue;
                int j = i + 1; List<Tok> ties = null;
                if (j < t.Count && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) j++;
                if (j < t.Count && t[j].Is("TOP"))
                {
                    int e = j + 1; List<Tok> n;
                    if (t[e].Is("(")) { int c = Close(t, e); n = t.GetRange(e, c - e); e = c; } else { n = new List<Tok> { t[e] }; e++; }
                    // PERCENT is skipped, so TOP 10 PERCENT returns at most 10 rows here. SQL
                    // Server returns a tenth of the rows.
                    if (e < t.Count && t[e].Is("PERCENT")) e++;
                    // WITH TIES is kept only when no DISTINCT or ALL comes before TOP and the
                    // SELECT is not a member of a UNION, EXCEPT or INTERSECT. In every other case
                    // it becomes a plain LIMIT, and rows that tie with the last one are lost.
                    if (e + 1 < t.Count && t[e].Is("WITH") && t[e + 1].Is("TIES")) { e += 2; if (j == i + 1) ties = n; }
                    t.RemoveRange(j, e - j);
                    int end = ScopeEnd(t, j);
                    bool member = i > 0 && (t[i - 1].Is("UNION") || t[i - 1].Is("ALL") || t[i - 1].Is("EXCEPT") || t[i - 1].Is("INTERSECT"));
                    bool first = end < t.Count && (t[end].Is("UNION") || t[end].Is("EXCEPT") || t[end].Is("INTERSECT"));
                    if (member || first)
                    {
                        // a member of UNION keeps its own LIMIT inside SELECT * FROM (...); the last one leaves the ORDER BY to the whole
                        ties = null; int d = 0;
                        if (!first) for (int k = j; k < end; k++) { if (t[k].Is("(")) d++; else if (t[k].Is(")")) d--; else if (d == 0 && t[k].Is("ORDER") && k + 1 < end && t[k + 1].Is("BY")) { end = k; break; } }
                        t.InsertRange(end, new[] { Tok.W("LIMIT") }.Concat(n)); end += n.Count + 1;
                        t.Insert(end, Tok.O(")")); t.InsertRange(i, new[] { Tok.W("SELECT"), Tok.O("*"), Tok.W("FROM"), Tok.O("(") }); j += 4;
                    }
                    else if (ties == null) t.InsertRange(end, new[] { Tok.W("LIMIT") }.Concat(n));
                }
                int le = ListEnd(t, j);
                var items = SplitCommas(t, j, le);
                bool changed = false;
                var outl = new List<Tok>();
                foreach (var it in items)
                {
                    if (outl.Count > 0) outl.Add(Tok.O(","));
                    if (it.Count > 2 && (it[0].K == TK.Word || it[0].K == TK.Ident || it[0].K == TK.Str) && it[1].Is("=") && !Keywords.Contains(it[0].V))
                    { outl.AddRange(it.Skip(2)); outl.Add(Tok.W("AS")); outl.Add(new Tok(TK.Ident, it[0].V)); changed = true; }
                    else outl.AddRange(it);
                }
                if (changed) { t.RemoveRange(j, le - j); t.InsertRange(j, outl); }
                if (ties != null) WithTies(t, i, ties);
            }
            return Plus(t);
        }

        /// <summary>SELECT TOP (n) WITH TIES items ... ORDER BY o  ->  SELECT names FROM (SELECT items, RANK() OVER (ORDER BY o) AS __rank ...)
        /// WHERE __rank &lt;= n ORDER BY __rank: the rows that tie with the last one stay.</summary>
        static void WithTies(List<Tok> t, int i, List<Tok> n)
        {
            int j = i + 1, le = ListEnd(t, j), end = ScopeEnd(t, j), ob = -1, d = 0;
            for (int k = le; k < end; k++) { if (t[k].Is("(")) d++; else if (t[k].Is(")")) d--; else if (d == 0 && t[k].Is("ORDER") && k + 1 < end && t[k + 1].Is("BY")) ob = k; }
            var names = SplitCommas(t, j, le).Select(it => it.Count > 0 && it[it.Count - 1].IsName && !it[it.Count - 1].Is("*") ? it[it.Count - 1] : null).ToList();
            // Without an ORDER BY this falls back to a plain LIMIT. SQL Server raises an error for
            // TOP WITH TIES without ORDER BY.
            if (ob < 0 || names.Any(x => x == null)) { t.InsertRange(end, new[] { Tok.W("LIMIT") }.Concat(n)); return; }
            var q = new List<Tok> { Tok.W("SELECT") };
            for (int k = 0; k < names.Count; k++) { if (k > 0) q.Add(Tok.O(",")); q.Add(new Tok(TK.Ident, names[k].V)); }
            q.AddRange(new[] { Tok.W("FROM"), Tok.O("(") }); q.AddRange(t.GetRange(i, le - i));
            q.AddRange(new[] { Tok.O(","), Tok.W("RANK"), Tok.O("("), Tok.O(")"), Tok.W("OVER"), Tok.O("(") }); q.AddRange(t.GetRange(ob, end - ob));
            q.AddRange(new[] { Tok.O(")"), Tok.W("AS"), Tok.W("__rank") }); q.AddRange(t.GetRange(le, ob - le));
            q.AddRange(new[] { Tok.O(")"), Tok.W("WHERE"), Tok.W("__rank"), Tok.O("<=") }); q.AddRange(n); q.AddRange(new[] { Tok.W("ORDER"), Tok.W("BY"), Tok.W("__rank") });
            t.RemoveRange(i, end - i); t.InsertRange(i, q);
        }

        static readonly HashSet<string> ListEnders = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "FROM", "INTO", "WHERE", "GROUP", "ORDER", "UNION", "EXCEPT", "INTERSECT", "HAVING", "LIMIT", "OPTION", "FOR" };

        static int ListEnd(List<Tok> t, int j)
        {
            int d = 0;
            for (int i = j; i < t.Count; i++)
            {
                if (t[i].Is("(")) d++; else if (t[i].Is(")")) { if (d == 0) return i; d--; }
                else if (d == 0 && (t[i].K == TK.Word && ListEnders.Contains(t[i].V) || t[i].Is(";"))) return i;
            }
            return t.Count;
        }

        static int ScopeEnd(List<Tok> t, int j)
        {
            int d = 0;
            for (int i = j; i < t.Count; i++)
            {
                if (t[i].Is("(")) d++; else if (t[i].Is(")")) { if (d == 0) return i; d--; }
                else if (d == 0 && (t[i].Is("UNION") || t[i].Is("EXCEPT") || t[i].Is("INTERSECT") || t[i].Is(";"))) return i;
            }
            return t.Count;
        }

        static readonly HashSet<string> PlusBounds = new HashSet<string> { ",", ";", "=", "<", ">", "<=", ">=", "<>", "!=", "!<", "!>", "+=", "-=" };

        /// <summary>Rewrites "a + b + c" into tsql_add(tsql_add(a, b), c): the operator adds numbers and joins strings.</summary>
        static List<Tok> Plus(List<Tok> t)
        {
            // items at this level: single tokens or whole groups, groups rewritten inside
            var items = new List<List<Tok>>();
            for (int i = 0; i < t.Count;)
            {
                if (t[i].Is("("))
                {
                    int e = Close(t, i);
                    var inner = Plus(t.GetRange(i + 1, Math.Max(0, e - i - 2)));
                    var g = new List<Tok> { t[i] }; g.AddRange(inner); if (e - 1 > i && t[e - 1].Is(")")) g.Add(t[e - 1]);
                    items.Add(g); i = e;
                }
                else if (t[i].Is("CASE"))
                {
                    // CASE ... END is one operand of +; its parts are rewritten inside
                    int e = i + 1, d = 0, c = 1;
                    for (; e < t.Count; e++) { if (t[e].Is("(")) d++; else if (t[e].Is(")")) d--; else if (d == 0 && t[e].Is("CASE")) c++; else if (d == 0 && t[e].Is("END") && --c == 0) break; }
                    if (e >= t.Count) { items.Add(new List<Tok> { t[i] }); i++; continue; }
                    var g = new List<Tok> { t[i] }; g.AddRange(Plus(t.GetRange(i + 1, e - i - 1))); g.Add(t[e]);
                    items.Add(g); i = e + 1;
                }
                else { items.Add(new List<Tok> { t[i] }); i++; }
            }
            if (!t.Any(x => x.Is("+"))) return items.SelectMany(x => x).ToList();
            var result = new List<Tok>(); var seg = new List<List<Tok>>();
            void FlushSeg()
            {
                var ops = new List<List<Tok>>(); var cur = new List<Tok>();
                for (int i = 0; i < seg.Count; i++)
                {
                    if (seg[i].Count == 1 && seg[i][0].Is("+") && cur.Count > 0 && !(cur[cur.Count - 1].K == TK.Op && !cur[cur.Count - 1].Is(")")))
                    { ops.Add(cur); cur = new List<Tok>(); }
                    else cur.AddRange(seg[i]);
                }
                ops.Add(cur);
                if (ops.Count == 1) { result.AddRange(ops[0]); seg.Clear(); return; }
                var acc = ops[0];
                for (int i = 1; i < ops.Count; i++)
                {
                    var n = new List<Tok> { Tok.W("tsql_add"), Tok.O("(") }; n.AddRange(acc); n.Add(Tok.O(",")); n.AddRange(ops[i]); n.Add(Tok.O(")")); acc = n;
                }
                result.AddRange(acc); seg.Clear();
            }
            for (int n = 0; n < items.Count; n++)
            {
                var it = items[n]; var k = it[0];
                bool bound = it.Count == 1 && ((k.K == TK.Op && PlusBounds.Contains(k.V)) || (k.K == TK.Word && Keywords.Contains(k.V)));
                // a name right after an operand, not called and not qualified, is an alias without AS: "a + b ym"
                var prev = seg.Count > 0 ? seg[seg.Count - 1] : null;
                bool alias = !bound && it.Count == 1 && (k.IsName || k.K == TK.Str) && prev != null && (prev.Count > 1 || prev[0].K != TK.Op)
                    && !(n + 1 < items.Count && (items[n + 1][0].Is("(") || items[n + 1][0].Is(".")));
                if (bound || alias) { FlushSeg(); result.Add(k); } else seg.Add(it);
            }
            FlushSeg();
            return result;
        }

        public static string TypeBase(string type)
        {
            if (type == null) return "";
            int p = type.IndexOf('('); var b = (p >= 0 ? type.Substring(0, p) : type).Trim().ToLowerInvariant();
            if (b.EndsWith(" real") && b != "real" || b.EndsWith(" text") && b != "text") b = b.Substring(0, b.Length - 5).TrimEnd();
            return b.Trim('[', ']', '"');
        }

        static readonly HashSet<string> SqliteWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "NOTNULL", "NOTHING", "DEFERRABLE", "RAISE", "USING", "RETURNING", "LIMIT", "GLOB", "REGEXP", "MATCH" };

        static readonly HashSet<string> DecimalTypes = new HashSet<string> { "decimal", "numeric", "money", "smallmoney" };

        static readonly HashSet<string> DateTypes = new HashSet<string> { "datetime", "date", "smalldatetime", "datetime2", "datetimeoffset" };

        public static readonly HashSet<string> TextTypes = new HashSet<string> { "nvarchar", "varchar", "char", "nchar", "text", "ntext", "sysname", "xml" };

        /// <summary>CREATE TABLE body: T-SQL column and constraint forms into SQLite ones. Returns the identity column.</summary>
        public static (List<Tok> sql, string identity, string identityType, bool rowid) CreateTable(List<Tok> t, int open)
        {
            int close = Close(t, open);
            var defs = SplitCommas(t, open + 1, close - 1);
            string ident = null, identType = null; bool rowid = false; string pkCol = null;
            var cols = new List<List<Tok>>();
            foreach (var d0 in defs)
            {
                var d = new List<Tok>(d0);
                if (d.Count == 0) continue;
                for (int i = 0; i < d.Count; i++)
                {
                    if (d[i].Is("CLUSTERED") || d[i].Is("NONCLUSTERED") || d[i].Is("ROWGUIDCOL") || d[i].Is("SPARSE")) { d.RemoveAt(i--); continue; }
                    if (d[i].Is("NOT") && i + 2 < d.Count && d[i + 1].Is("FOR") && d[i + 2].Is("REPLICATION")) { d.RemoveRange(i, 3); i--; continue; }
                    if (d[i].Is("WITH") && i + 1 < d.Count && d[i + 1].Is("(")) { d.RemoveRange(i, Close(d, i + 1) - i); i--; continue; }
                    if (d[i].Is("ON") && i + 1 < d.Count && (d[i + 1].Is("PRIMARY") && d[i + 1].K == TK.Ident || d[i + 1].Is("PRIMARY") && i + 2 >= d.Count)) { d.RemoveRange(i, 2); i--; continue; }
                    if (d[i].Is("(") && i + 2 < d.Count && d[i + 1].Is("MAX") && d[i + 2].Is(")")) { d[i + 1] = new Tok(TK.Num, "-1"); continue; }
                }
                var first = d[0];
                if (first.Is("CONSTRAINT") || first.Is("PRIMARY") || first.Is("UNIQUE") || first.Is("FOREIGN") || first.Is("CHECK") || first.Is("INDEX"))
                {
                    // An inline INDEX definition is dropped entirely, including one marked UNIQUE.
                    // SQL Server would build that index and enforce its uniqueness.
                    if (first.Is("INDEX")) continue;
                    int pk = d.FindIndex(x => x.Is("PRIMARY"));
                    if (pk >= 0 && pk + 2 < d.Count && d[pk + 2].Is("("))
                    {
                        var pcols = SplitCommas(d, pk + 3, Close(d, pk + 2) - 1);
                        if (pcols.Count == 1) pkCol = pcols[0][0].V;
                        else pkCol = "*";
                    }
                    cols.Add(d); continue;
                }
                // column: name type ...
                if (d.Count > 1 && d[1].Is("AS")) { var g = new List<Tok> { d[0], Tok.W("AS"), Tok.O("(") }; g.AddRange(d.Skip(2).Where(x => !x.Is("PERSISTED"))); g.Add(Tok.O(")")); cols.Add(g); continue; }
                string type = d.Count > 1 ? d[1].V : "";
                int ti = d.FindIndex(x => x.Is("IDENTITY"));
                if (ti >= 0)
                {
                    int e = ti + 1; if (e < d.Count && d[e].Is("(")) e = Close(d, e);
                    d.RemoveRange(ti, e - ti); ident = first.V; identType = TypeBase(type);
                    int nn = d.FindIndex(x => x.Is("NOT")); if (nn >= 0 && nn + 1 < d.Count && d[nn + 1].Is("NULL")) d.RemoveRange(nn, 2);
                }
                if (d.FindIndex(x => x.Is("PRIMARY")) >= 0) pkCol = pkCol == null ? first.V : "*";
                // A decimal or money column is stored below as REAL with no precision or scale.
                // Inserting 2.345 into decimal(10,2) keeps 2.345 here, where SQL Server stores
                // 2.35. Sums can also drift in binary floating point where decimal arithmetic is
                // exact.
                int typeEnd = 2; if (typeEnd < d.Count && d[typeEnd].Is("(")) typeEnd = Close(d, typeEnd);
                // decimal and money columns keep their values as SQLite REAL (type name "decimal real"), so that
                // expressions over them (SUM, MAX, CASE) come back as numbers with a fraction, as decimal does
                if (DecimalTypes.Contains(TypeBase(type))) d[1] = Tok.W(TypeBase(type) + " real");
                // An explicit COLLATE clause is dropped, and every text column gets NOCASE just
                // below. So a case-sensitive collation named in the table compares
                // case-insensitively here. NOCASE also folds only ASCII letters, while SQL
                // Server's case-insensitive collations also match é with É.
                int col = d.FindIndex(x => x.Is("COLLATE"));
                if (col >= 0) d.RemoveRange(col, 2);
                // The declared length is not enforced. SQLite stores a longer string in
                // nvarchar(10), where SQL Server with its default settings raises a truncation
                // error.
                if (TextTypes.Contains(TypeBase(type))) d.InsertRange(typeEnd, new[] { Tok.W("COLLATE"), Tok.W("NOCASE") });
                // date and time columns keep text (type name "datetime text", so that '20240501' stays a string), compare
                // by value (collation TSQLDATE) and take their default as the stand-in keeps a datetime
                if (DateTypes.Contains(TypeBase(type)))
                {
                    d[1] = Tok.W(TypeBase(type) + " text"); d.InsertRange(typeEnd, new[] { Tok.W("COLLATE"), Tok.W("TSQLDATE") });
                    int df = d.FindIndex(x => x.Is("DEFAULT")), dv = df + 1; while (dv > 0 && dv < d.Count && d[dv].Is("(")) dv++;
                    if (df >= 0 && dv < d.Count && d[dv].K == TK.Str) try { d[dv] = Tok.S(Values.DateText(Values.Date(d[dv].V).Value)); } catch (SqlError) { }
                }
                for (int i = 0; i + 1 < d.Count; i++)
                    if (d[i].Is("DEFAULT") && !d[i + 1].Is("(") && i + 2 < d.Count && d[i + 2].Is("("))
                    { int e = Close(d, i + 2); d.Insert(e, Tok.O(")")); d.Insert(i + 1, Tok.O("(")); }
                cols.Add(d);
            }
            if (ident != null && (identType == "int" || identType == "integer") && (pkCol == null || pkCol.Equals(ident, StringComparison.OrdinalIgnoreCase)))
            {
                rowid = true;
                for (int c = 0; c < cols.Count; c++)
                {
                    var d = cols[c];
                    if (d[0].V.Equals(ident, StringComparison.OrdinalIgnoreCase) && d[0].IsName && !d[0].Is("CONSTRAINT") && !d[0].Is("PRIMARY"))
                    {
                        int pk = d.FindIndex(x => x.Is("PRIMARY")); if (pk >= 0) { d.RemoveRange(pk, 2); if (pk < d.Count && (d[pk].Is("ASC") || d[pk].Is("DESC"))) d.RemoveAt(pk); }
                        int cn = d.FindIndex(x => x.Is("CONSTRAINT")); if (cn >= 0 && cn + 2 >= d.Count) d.RemoveRange(cn, d.Count - cn);
                        d[1] = Tok.W("INTEGER"); d.InsertRange(2, new[] { Tok.W("PRIMARY"), Tok.W("KEY"), Tok.W("AUTOINCREMENT") });
                        if (d.Count > 5 && d[5].Is("(")) d.RemoveRange(5, Close(d, 5) - 5);
                    }
                    else if (d.Any(x => x.Is("PRIMARY")) && (d[0].Is("CONSTRAINT") || d[0].Is("PRIMARY"))) { cols.RemoveAt(c--); }
                }
            }
            var r = new List<Tok>(); r.AddRange(t.GetRange(0, open)); r.Add(Tok.O("("));
            for (int c = 0; c < cols.Count; c++) { if (c > 0) r.Add(Tok.O(",")); r.AddRange(cols[c]); }
            r.Add(Tok.O(")"));
            return (r, ident, identType, rowid);
        }
    }
}

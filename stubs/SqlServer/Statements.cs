// Stand-in for Microsoft SQL Server: the T-SQL statements one by one (queries, DML, DECLARE/SET, EXEC of
// procedures, DDL kept in SQLite or in the stand-in's catalog, server-level statements).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    partial class Session
    {
        void Simple(SimpleS s, Frame f)
        {
            var t = s.T; if (t.Count == 0) return;
            if (tranPending && !ReadOnly(t)) Write();
            switch (t[0].U)
            {
                case "SELECT": Select(t, f); break;
                case "WITH": case "INSERT": case "UPDATE": case "DELETE": Dml(t, f); break;
                case "DECLARE": Declare(t, f); break;
                case "SET": Set(t, f); break;
                case "EXEC": case "EXECUTE": ExecProc(t, f); break;
                case "RETURN": throw new ReturnSignal { Value = t.Count > 1 ? Scalar(t.GetRange(1, t.Count - 1), f) : null };
                case "BREAK": throw new LoopSignal { Break = true };
                case "CONTINUE": throw new LoopSignal();
                case "PRINT": W.Message(false, 0, 0, Values.Text(Scalar(t.GetRange(1, t.Count - 1), f))); break;
                case "RAISERROR": RaisError(t, f); break;
                case "THROW":
                    if (t.Count == 1) throw LastError ?? new SqlError(10704, "THROW without parameters must be inside a CATCH block.");
                    {
                        var a = TSql.SplitCommas(t, 1, t.Count);
                        // THROW takes any error number in this stub, while SQL Server requires an
                        // error number of at least 50000 and fails for a lower one.
                        throw new SqlError(Convert.ToInt32(Scalar(a[0], f)), Values.Text(Scalar(a[1], f))) { State = (byte)Convert.ToInt32(Scalar(a[2], f)) };
                    }
                case "BEGIN": BeginTran(); break;
                case "COMMIT": Commit(); break;
                case "ROLLBACK": Rollback(t.Count > 2 ? t[2].V : t.Count == 2 && !t[1].Is("TRAN") && !t[1].Is("TRANSACTION") && !t[1].Is("WORK") ? t[1].V : null); break;
                case "SAVE": { var n = t[t.Count - 1].V; Exec($"SAVEPOINT [{n}]"); savepoints.Add(n); break; }
                case "CREATE": case "ALTER": Create(s, f); break;
                case "DROP": Drop(t, f); break;
                case "TRUNCATE":
                    {
                        var n = t[t.Count - 1].V; Exec($"DELETE FROM [{n}]");
                        try { Exec($"DELETE FROM sqlite_sequence WHERE name = '{n.Replace("'", "''")}'"); } catch { }
                        break;
                    }
                case "USE":
                    {
                        var n = t[1].V; if (!Srv.Exists(n)) throw new SqlError(911, $"Database '{n}' does not exist. Make sure that the name is entered correctly.");
                        var old = Db.Name; Use(n); W.EnvChange(1, Db.Name, old); W.Message(false, 5701, 0, $"Changed database context to '{Db.Name}'."); break;
                    }
                case "BACKUP": Backup(t, f); break;
                case "RESTORE": Restore(t, f); break;
                // GRANT, DENY, REVOKE, DBCC and CHECKPOINT change and report nothing in this stub,
                // and WAITFOR returns at once. SQL Server applies the permissions, runs the check,
                // flushes the pages or waits for the delay or time. GO is also taken here as a
                // statement that does nothing, while SQL Server itself rejects GO as incorrect
                // syntax, since only client tools treat it as a batch separator.
                case "GRANT": case "DENY": case "REVOKE": case "WAITFOR": case "DBCC": case "CHECKPOINT": case "GO": break;
                case "MERGE": Merge(t, f); break;
                default: throw new SqlError(102, $"Incorrect syntax near '{t[0].V}'.", 15);
            }
        }

        /// <summary>Statements that write nothing themselves (a procedure's statements are looked at one by one).</summary>
        static bool ReadOnly(List<Tok> t) => t[0].U switch
        {
            "SELECT" => !t.Any(x => x.Is("INTO")),
            "DECLARE" or "SET" or "EXEC" or "EXECUTE" or "PRINT" or "RAISERROR" or "THROW" or "RETURN" or "BREAK" or "CONTINUE" or "BEGIN" or "COMMIT" or "ROLLBACK" => true,
            _ => false
        };

        static int AfterTop(List<Tok> t, int j)
        {
            if (j < t.Count && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) j++;
            if (j < t.Count && t[j].Is("TOP")) { j++; j = t[j].Is("(") ? TSql.Close(t, j) : j + 1; if (j < t.Count && t[j].Is("PERCENT")) j++; }
            return j;
        }

        static int ListEnd(List<Tok> t, int j)
        {
            int d = 0;
            for (int i = j; i < t.Count; i++)
            {
                if (t[i].Is("(")) d++; else if (t[i].Is(")")) { if (d == 0) return i; d--; }
                else if (d == 0 && t[i].K == TK.Word && (t[i].Is("FROM") || t[i].Is("INTO") || t[i].Is("WHERE") || t[i].Is("GROUP") || t[i].Is("ORDER") || t[i].Is("UNION") || t[i].Is("HAVING") || t[i].Is("OPTION") || t[i].Is("FOR"))) return i;
            }
            return t.Count;
        }

        void Select(List<Tok> t, Frame f)
        {
            int j = AfterTop(t, 1), le = ListEnd(t, j);
            if (j + 1 < t.Count && t[j].K == TK.Var && (t[j + 1].Is("=") || t[j + 1].Is("+=") || t[j + 1].Is("-=")))
            {
                var items = TSql.SplitCommas(t, j, le);
                var q = t.GetRange(0, j); var vars = new List<string>();
                // each row assigns in turn (SELECT @s = @s + x FROM t joins all rows): tsql_setvar / tsql_getvar
                var assigned = new HashSet<string>(items.Select(it => it[0].V), StringComparer.OrdinalIgnoreCase);
                List<Tok> Read(IEnumerable<Tok> e) => e.SelectMany(x => x.K == TK.Var && assigned.Contains(x.V) ? new[] { Tok.W("tsql_getvar"), Tok.O("("), Tok.S(x.V), Tok.O(")") } : new[] { x }).ToList();
                foreach (var it in items)
                {
                    if (q.Count > j) q.Add(Tok.O(","));
                    vars.Add(it[0].V);
                    if (!f.Vars.ContainsKey(it[0].V)) throw new SqlError(137, $"Must declare the scalar variable \"{it[0].V}\".", 15);
                    q.AddRange(new[] { Tok.W("tsql_setvar"), Tok.O("("), Tok.S(it[0].V), Tok.O(",") });
                    if (it[1].Is("=")) q.AddRange(Read(it.Skip(2)));
                    else { q.AddRange(Read(new[] { it[0] })); q.Add(Tok.O(it[1].V.Substring(0, 1))); q.Add(Tok.O("(")); q.AddRange(Read(it.Skip(2))); q.Add(Tok.O(")")); }
                    q.Add(Tok.O(")"));
                }
                q.AddRange(t.Skip(le));
                if (!items.Any(it => !it[1].Is("=") || it.Skip(2).Any(x => x.K == TK.Var && assigned.Contains(x.V))))
                {
                    // no item reads an assigned variable: the last row (after ORDER BY and TOP) gives the values
                    q = t.GetRange(0, j); foreach (var it in items) { if (q.Count > j) q.Add(Tok.O(",")); q.AddRange(it.Skip(2)); }
                    q.AddRange(t.Skip(le));
                    var r = Query(q, f);
                    if (r.rows.Count > 0) { var last = r.rows[r.rows.Count - 1]; for (int i = 0; i < vars.Count; i++) Assign(f, vars[i], last[i]); }
                    rowcount = r.rows.Count; return;
                }
                var saved = varFrame; varFrame = f;
                try { var r = Query(q, f); rowcount = r.rows.Count; }
                finally { varFrame = saved; }
                return;
            }
            if (le < t.Count && t[le].Is("INTO") && le + 1 < t.Count && t[le + 1].K != TK.Var)
            {
                // the new table's columns take the declared types of the selected ones (CREATE TABLE AS keeps only their affinity),
                // and a selected column keeps its NOT NULL, as on SQL Server
                var name = t[le + 1]; bool temp = name.V.StartsWith("#");
                var sel = Prep(t.Take(le).Concat(t.Skip(le + 2)).ToList(), f); var cols = new List<string>();
                using (var c = Command(sel, f)) using (var r = c.ExecuteReader(System.Data.CommandBehavior.SchemaOnly))
                {
                    var st = r.GetSchemaTable();
                    foreach (var (d, k) in FullDecls(r).Select((d, k) => (d, k)))
                    {
                        var ci = Values.FromDecl("", d);
                        bool notNull = st.Rows[k]["BaseColumnName"] is string && st.Rows[k]["AllowDBNull"] is bool an && !an;
                        cols.Add($"[{r.GetName(k).Replace("]", "]]")}] {d}" + (ci?.T == WT.DateTime ? " COLLATE TSQLDATE" : ci?.T == WT.NVarChar && TSql.TextTypes.Contains(TSql.TypeBase(d)) ? " COLLATE NOCASE" : "") + (notNull ? " NOT NULL" : ""));
                    }
                }
                Exec($"CREATE {(temp ? "TEMP " : "")}TABLE [{name.V}] ({string.Join(", ", cols)})");
                var ins = new List<Tok> { Tok.W("INSERT"), Tok.W("INTO"), new Tok(TK.Ident, name.V) }; ins.AddRange(sel);
                using (var c = Command(ins, f)) c.ExecuteNonQuery();
                Affected(CountRows(name.V), f); return;
            }
            var res = Query(t, f);
            Send(res.names, res.decls, res.rows, f);
        }

        /// <summary>src [AS] a PIVOT (agg(v) FOR c IN ([x], [y])) AS p  ->  (SELECT rest, agg(CASE WHEN c = 'x' THEN v END) AS [x], ...
        /// FROM src AS a GROUP BY rest) AS p, where rest = the source's other columns (read from SQLite).</summary>
        List<Tok> Pivots(List<Tok> t, Frame f)
        {
            for (int p = 1; p + 1 < t.Count; p++)
            {
                if (!(t[p].K == TK.Word && t[p].Is("PIVOT") && t[p + 1].Is("("))) continue;
                int k = p - 1; Tok alias = null;
                if (t[k].IsName && k > 0 && (t[k - 1].Is(")") || t[k - 1].Is("AS") || t[k - 1].IsName && !TSql.Keywords.Contains(t[k - 1].V))) { alias = t[k]; k--; if (t[k].Is("AS")) k--; }
                int st = k;
                if (t[k].Is(")")) { for (int d = 0; st >= 0; st--) { if (t[st].Is(")")) d++; else if (t[st].Is("(") && --d == 0) break; } }
                var src = t.GetRange(st, k + 1 - st);
                int close = TSql.Close(t, p + 1), forAt = DepthIndex(t, x => x.Is("FOR"), p + 2);
                int inAt = DepthIndex(t, x => x.Is("IN"), forAt);
                if (forAt < 0 || forAt > close || inAt < 0 || inAt > close || !t[inAt + 1].Is("(")) throw new SqlError(102, "Incorrect syntax near 'PIVOT'.", 15);
                var agg = t.GetRange(p + 2, forAt - p - 2); int ao = agg.FindIndex(x => x.Is("("));
                var val = agg.GetRange(ao + 1, agg.Count - ao - 2); var pcol = t.GetRange(forAt + 1, inAt - forAt - 1);
                var items = TSql.SplitCommas(t, inAt + 2, TSql.Close(t, inAt + 1) - 1);
                int end = close; Tok palias = Tok.W("__pivot");
                if (end < t.Count && t[end].Is("AS")) end++;
                if (end < t.Count && t[end].IsName && !TSql.Keywords.Contains(t[end].V)) palias = t[end++];
                var cols = Columns(t, st, src, f);
                var used = new HashSet<string>(val.Concat(pcol).Where(x => x.IsName).Select(x => x.V), StringComparer.OrdinalIgnoreCase);
                var rest = cols.Where(c => !used.Contains(c)).Select(c => new Tok(TK.Ident, c)).ToList();
                var q = new List<Tok> { Tok.O("("), Tok.W("SELECT") };
                foreach (var c in rest) { q.Add(c); q.Add(Tok.O(",")); }
                for (int i = 0; i < items.Count; i++)
                {
                    var v = items[i][0]; bool num = double.TryParse(v.V, System.Globalization.NumberStyles.Float, Values.Inv, out _);
                    if (i > 0) q.Add(Tok.O(","));
                    q.AddRange(agg.Take(ao + 1)); q.AddRange(new[] { Tok.W("CASE"), Tok.W("WHEN") }); q.AddRange(pcol); q.Add(Tok.O("="));
                    q.Add(num ? new Tok(TK.Num, v.V) : Tok.S(v.V)); if (!num) q.AddRange(new[] { Tok.W("COLLATE"), Tok.W("NOCASE") });
                    q.Add(Tok.W("THEN")); q.AddRange(val); q.AddRange(new[] { Tok.W("END"), Tok.O(")"), Tok.W("AS"), new Tok(TK.Ident, v.V) });
                }
                q.Add(Tok.W("FROM")); q.AddRange(src); q.Add(Tok.W("AS")); q.Add(alias ?? Tok.W("__src"));
                if (rest.Count > 0) { q.AddRange(new[] { Tok.W("GROUP"), Tok.W("BY") }); for (int i = 0; i < rest.Count; i++) { if (i > 0) q.Add(Tok.O(",")); q.Add(rest[i]); } }
                q.AddRange(new[] { Tok.O(")"), Tok.W("AS"), palias });
                t.RemoveRange(st, end - st); t.InsertRange(st, q); p = st;
            }
            return t;
        }

        /// <summary>The columns of a table source at t[st..] (a WITH statement's earlier common table expressions stay in front).</summary>
        List<string> Columns(List<Tok> t, int st, List<Tok> src, Frame f)
        {
            var probe = new List<Tok>();
            if (t[0].Is("WITH"))
            {
                int i = 1, last = 1; if (t[i].Is("RECURSIVE")) i++;
                while (i < st)
                {
                    int a = DepthIndex(t, x => x.Is("AS"), i); if (a < 0 || a + 1 >= t.Count || !t[a + 1].Is("(")) break;
                    int e = TSql.Close(t, a + 1); if (e > st) break;
                    last = e; i = e < t.Count && t[e].Is(",") ? e + 1 : e; if (i == e) break;
                }
                if (last > 1) probe.AddRange(t.GetRange(0, last));
            }
            probe.AddRange(new[] { Tok.W("SELECT"), Tok.O("*"), Tok.W("FROM") }); probe.AddRange(src); probe.AddRange(new[] { Tok.W("AS"), Tok.W("__src"), Tok.W("LIMIT"), new Tok(TK.Num, "0") });
            var cols = new List<string>();
            using (var cmd = Command(probe, f)) using (var r = cmd.ExecuteReader()) for (int i = 0; i < r.FieldCount; i++) cols.Add(r.GetName(i));
            return cols;
        }

        /// <summary>CROSS/OUTER APPLY (subquery) a: a subquery that stands alone becomes a join ON 1; one that reads the
        /// outer row (one row: TOP 1 or an aggregate) is read per row, each a.col as (SELECT col FROM (subquery) LIMIT 1).</summary>
        List<Tok> Applies(List<Tok> t, Frame f)
        {
            for (int p = 1; p + 2 < t.Count; p++)
            {
                if (!((t[p].Is("CROSS") || t[p].Is("OUTER")) && t[p + 1].Is("APPLY") && t[p + 2].Is("("))) continue;
                bool outer = t[p].Is("OUTER"); int se = TSql.Close(t, p + 2), end = se;
                var sub = t.GetRange(p + 2, se - p - 2);
                if (end < t.Count && t[end].Is("AS")) end++;
                Tok alias = end < t.Count && t[end].IsName && !TSql.Keywords.Contains(t[end].V) ? t[end++] : Tok.W("__apply");
                List<string> cols = null;
                try { cols = Columns(t, p, sub, f); }
                catch (Microsoft.Data.Sqlite.SqliteException ex) when (ex.Message.Contains("no such column")) { }
                catch (Microsoft.Data.Sqlite.SqliteException) { cols = new List<string>(); }
                if (cols != null)
                {
                    var j = new List<Tok>(); if (outer) j.Add(Tok.W("LEFT")); j.Add(Tok.W("JOIN")); j.AddRange(sub); j.AddRange(new[] { Tok.W("AS"), alias, Tok.W("ON"), new Tok(TK.Num, "1") });
                    t.RemoveRange(p, end - p); t.InsertRange(p, j); p += j.Count - 1; continue;
                }
                // the subquery reads the outer row
                int open = p, d = 0;
                for (; open >= 0; open--) { if (t[open].Is(")")) d++; else if (t[open].Is("(")) { if (d == 0) break; d--; } }
                int close = open < 0 ? t.Count : TSql.Close(t, open) - 1;
                int body = 2; if (sub[body].Is("DISTINCT")) body++;
                var names = TSql.SplitCommas(sub, body, ListEndOf(sub, body)).Select(it => it.Count > 0 && it[it.Count - 1].IsName ? it[it.Count - 1].V : null).ToList();
                bool oneRow = DepthIndex(sub, x => x.Is("FROM"), 1) < 0
                    || DepthIndex(sub, x => x.Is("LIMIT"), 1) > 0 && DepthIndex(sub, x => x.Is("GROUP"), 1) < 0
                    || DepthIndex(sub, x => x.Is("GROUP"), 1) < 0 && sub.Skip(body).Take(ListEndOf(sub, body) - body).Any(x => x.K == TK.Word && Aggregates.Contains(x.V));
                // SQL Server runs CROSS and OUTER APPLY of any subquery that reads the outer row,
                // giving each outer row as many rows as the subquery returns. This stub accepts
                // only the subqueries it can tell return at most one row, and it throws for the
                // rest.
                if (!oneRow || names.Any(n => n == null)) throw new SqlError(50000, $"{(outer ? "OUTER" : "CROSS")} APPLY of a subquery that reads the outer row and may give several rows is not supported by the SQL Server stand-in.");
                // SQLite resolves no outer column in a subquery's ORDER BY: each term (but a position or a name of the list)
                // becomes a column of the subquery's own list, __ob1.., which the ORDER BY names instead
                int ob = DepthIndex(sub, x => x.Is("ORDER"), 1);
                if (ob > 0 && body == 2)
                {
                    int obEnd = DepthIndex(sub, x => x.Is("LIMIT") || x.Is("OFFSET"), ob); if (obEnd < 0) obEnd = sub.Count - 1;
                    var order = new List<Tok>(); var added = new List<Tok>(); int n = 0;
                    foreach (var it in TSql.SplitCommas(sub, ob + 2, obEnd))
                    {
                        int e = it.Count > 1 && (it[it.Count - 1].Is("ASC") || it[it.Count - 1].Is("DESC")) ? it.Count - 1 : it.Count;
                        if (order.Count > 0) order.Add(Tok.O(","));
                        if (e == 1 && (it[0].K == TK.Num || names.Any(x => x.Equals(it[0].V, StringComparison.OrdinalIgnoreCase)))) { order.AddRange(it); continue; }
                        var name = new Tok(TK.Ident, "__ob" + ++n);
                        added.Add(Tok.O(",")); added.AddRange(it.Take(e)); added.Add(Tok.W("AS")); added.Add(name);
                        order.Add(name); order.AddRange(it.Skip(e));
                    }
                    sub.RemoveRange(ob + 2, obEnd - ob - 2); sub.InsertRange(ob + 2, order);
                    sub.InsertRange(ListEndOf(sub, body), added);
                }
                t.RemoveRange(p, end - p); close -= end - p;
                if (!outer && DepthIndex(sub, x => x.Is("LIMIT"), 1) > 0)
                {
                    var ex = new List<Tok> { Tok.W("EXISTS") }; ex.AddRange(sub);
                    int w = -1; d = 0;
                    for (int i = p; i < close; i++) { if (t[i].Is("(")) d++; else if (t[i].Is(")")) d--; else if (d == 0 && (t[i].Is("WHERE") || t[i].Is("GROUP") || t[i].Is("ORDER") || t[i].Is("LIMIT") || t[i].Is("UNION") || t[i].Is("HAVING") || t[i].Is(";"))) { w = i; break; } }
                    if (w >= 0 && t[w].Is("WHERE")) { ex.Add(Tok.W("AND")); t.InsertRange(w + 1, ex); }
                    else { ex.Insert(0, Tok.W("WHERE")); t.InsertRange(w < 0 ? close : w, ex); }
                    close += ex.Count;
                }
                int sel = DepthIndex(t, x => x.Is("SELECT"), open + 1), selEnd = sel < 0 ? -1 : ListEnd(t, AfterTop(t, sel + 1));
                for (int i = Math.Max(0, open), depth = open < 0 ? 0 : -1; i + 2 < close; i++)
                {
                    if (t[i].Is("(")) depth++; else if (t[i].Is(")")) depth--;
                    if (!(t[i].V.Equals(alias.V, StringComparison.OrdinalIgnoreCase) && t[i].IsName && t[i + 1].Is(".") && t[i + 2].IsName) || i > 0 && t[i - 1].Is(".")) continue;
                    int k = names.FindIndex(n => n.Equals(t[i + 2].V, StringComparison.OrdinalIgnoreCase));
                    if (k < 0) continue;
                    var v = new List<Tok> { Tok.O("("), Tok.W("SELECT"), new Tok(TK.Ident, names[k]), Tok.W("FROM") }; v.AddRange(sub); v.AddRange(new[] { Tok.W("AS"), alias, Tok.W("LIMIT"), new Tok(TK.Num, "1"), Tok.O(")") });
                    // a whole select item keeps the column's name
                    if (depth == 0 && i > sel && i < selEnd && (t[i - 1].Is(",") || t[i - 1].Is("SELECT") || t[i - 1].Is("DISTINCT")) && (i + 3 == selEnd || t[i + 3].Is(",")))
                    { v.Add(Tok.W("AS")); v.Add(new Tok(TK.Ident, names[k])); selEnd += v.Count - 3; }
                    else if (i < selEnd) selEnd += v.Count - 3;
                    t.RemoveRange(i, 3); t.InsertRange(i, v); i += v.Count - 1; close += v.Count - 3;
                }
                p--;
            }
            return t;
        }

        static readonly HashSet<string> Aggregates = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "SUM", "COUNT", "MAX", "MIN", "AVG", "TOTAL", "group_concat" };

        static int ListEndOf(List<Tok> t, int j) => ListEnd(t, j) is int e && e < t.Count ? e : t.Count - 1;

        Frame varFrame;
        public object SetVar(string name, object v) { Assign(varFrame, name, v); return varFrame.Vars[name]; }
        public object GetVar(string name) => varFrame.Vars.TryGetValue(name, out var v) ? v : null;

        int CountRows(string table) { using var c = Conn.CreateCommand(); c.CommandText = $"SELECT COUNT(*) FROM [{table}]"; return Convert.ToInt32(c.ExecuteScalar()); }

        void Assign(Frame f, string name, object v)
        {
            if (!f.Vars.ContainsKey(name)) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".", 15);
            f.Types.TryGetValue(name, out var type);
            f.Vars[name] = Values.Coerce(type, v);
        }

        /// <summary>INSERT/UPDATE/DELETE and WITH: T-SQL forms (OUTPUT, UPDATE ... FROM, DELETE a FROM ...) into SQLite ones.
        /// alone: false for the statements that a MERGE runs (no DONE of their own); gives the rows affected.</summary>
        int Dml(List<Tok> t0, Frame f, bool alone = true)
        {
            if (fmtOnly) { Affected(0, f); return 0; }
            // INSERT [INTO] t [(cols)] EXEC proc ...: the procedure runs, then each row it returns is inserted as VALUES
            int ex = t0[0].Is("INSERT") ? t0.FindIndex(x => x.Is("EXEC") || x.Is("EXECUTE")) : -1;
            if (ex > 0 && !t0.Take(ex).Any(x => x.Is("SELECT") || x.Is("VALUES")))
            {
                var saved = captured; var rows = captured = new List<object[]>();
                try { ExecProc(t0.GetRange(ex, t0.Count - ex), f); } finally { captured = saved; }
                var w = W; W = new TokenWriter();
                try
                {
                    foreach (var row in rows)
                    {
                        var ins = t0.GetRange(0, ex); ins.Add(Tok.W("VALUES")); ins.Add(Tok.O("("));
                        for (int i = 0; i < row.Length; i++) { var v = "@__ie" + i; f.Vars[v] = row[i]; if (i > 0) ins.Add(Tok.O(",")); ins.Add(new Tok(TK.Var, v)); }
                        ins.Add(Tok.O(")")); Dml(ins, f);
                    }
                }
                finally { W = w; }
                Affected(rows.Count, f); return rows.Count;
            }
            var all = Prep(t0, f);
            // WITH cte AS (...) UPDATE/DELETE/INSERT ...: the statement after the common table expressions is rewritten, the WITH part stays in front
            int k = 0;
            if (all[0].Is("WITH")) k = DepthIndex(all, x => x.Is("SELECT") || x.Is("INSERT") || x.Is("UPDATE") || x.Is("DELETE"), 1);
            if (k < 0) k = 0;
            var prefix = all.GetRange(0, k); var t = all.GetRange(k, all.Count - k);
            string verb = t[0].U;
            if (verb == "INSERT" && !t[1].Is("INTO")) t.Insert(1, Tok.W("INTO"));
            if (verb == "DELETE" && !t[1].Is("FROM")) t.Insert(1, Tok.W("FROM"));
            // INSERT INTO x VALUES (...) / SELECT without a column list: the identity column takes no value
            if (verb == "INSERT" && t.Count > 3 && (t[3].Is("VALUES") || t[3].Is("SELECT")) && Db.Identity.TryGetValue(t[2].V, out var idc))
            {
                var cols = new List<Tok>();
                using (var c = Conn.CreateCommand())
                {
                    c.CommandText = "SELECT name FROM pragma_table_info(@t) WHERE name <> @c COLLATE NOCASE ORDER BY cid"; c.Parameters.AddWithValue("@t", t[2].V); c.Parameters.AddWithValue("@c", idc);
                    using var cr = c.ExecuteReader(); while (cr.Read()) { if (cols.Count > 0) cols.Add(Tok.O(",")); cols.Add(new Tok(TK.Ident, cr.GetString(0))); }
                }
                cols.Insert(0, Tok.O("(")); cols.Add(Tok.O(")")); t.InsertRange(3, cols);
            }
            // OUTPUT inserted.x  ->  RETURNING x
            int o = DepthIndex(t, x => x.Is("OUTPUT"));
            if (o > 0)
            {
                int e = o + 1; while (e < t.Count && !(t[e].Is("VALUES") || t[e].Is("SELECT") || t[e].Is("DEFAULT") || t[e].Is("FROM") || t[e].Is("WHERE") || t[e].Is("INTO"))) e++;
                // OUTPUT ... INTO fails in this stub, unlike SQL Server, which writes the output
                // rows into the named table or table variable.
                if (e < t.Count && t[e].Is("INTO")) throw new SqlError(50000, "OUTPUT ... INTO is not supported by the SQL Server stand-in.");
                var items = t.GetRange(o + 1, e - o - 1).Where((x, i) => true).ToList();
                var ret = new List<Tok> { Tok.W("RETURNING") };
                for (int i = 0; i < items.Count; i++)
                {
                    if ((items[i].Is("INSERTED") || items[i].Is("DELETED")) && i + 1 < items.Count && items[i + 1].Is(".")) { i++; continue; }
                    ret.Add(items[i]);
                }
                t.RemoveRange(o, e - o); t.AddRange(ret);
            }
            if (verb == "UPDATE" || verb == "DELETE") t = JoinedDml(t, verb);
            if (verb == "INSERT" || verb == "UPDATE") t = DateWrites(t, verb);
            var r = Query(prefix.Concat(t).ToList(), f, true);
            if (verb == "INSERT" && r.affected > 0)
            {
                int at = 2; var table = t[at].V;
                if (Db.Identity.TryGetValue(table, out var col))
                {
                    using var c = Conn.CreateCommand(); c.CommandText = $"SELECT [{col}] FROM [{table}] WHERE _rowid_ = last_insert_rowid()";
                    identity = c.ExecuteScalar();
                }
            }
            if (!alone) return r.affected;
            if (r.names.Count > 0) Send(r.names, r.decls, r.rows, f);
            else Affected(r.affected, f, verb);
            return r.affected;
        }

        /// <summary>Values written to date and datetime columns are converted to the column's type, as SQL Server does
        /// ('20250320', '2025-03-20T10:00:00' are kept as the stand-in keeps a datetime): tsql_cast(value, 'type').</summary>
        List<Tok> DateWrites(List<Tok> t, string verb)
        {
            int at = verb == "INSERT" ? 2 : 1;
            var dates = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); var all = new List<string>();
            using (var c = Conn.CreateCommand())
            {
                c.CommandText = "SELECT name, type FROM pragma_table_info(@t) ORDER BY cid"; c.Parameters.AddWithValue("@t", t[at].V);
                using var r = c.ExecuteReader();
                while (r.Read()) { all.Add(r.GetString(0)); var ty = r.IsDBNull(1) ? "" : r.GetString(1); if (Values.FromDecl("", ty)?.T == WT.DateTime) dates[r.GetString(0)] = TSql.TypeBase(ty); }
            }
            if (dates.Count == 0) return t;
            List<Tok> Wrap(List<Tok> e, string col) => !dates.TryGetValue(col ?? "", out var ty) || e.Count == 0 || e.Count == 1 && (e[0].Is("NULL") || e[0].Is("DEFAULT")) ? e
                : new[] { Tok.W("tsql_cast"), Tok.O("(") }.Concat(e).Concat(new[] { Tok.O(","), Tok.S(ty), Tok.O(")") }).ToList();
            var r2 = new List<Tok>();
            if (verb == "UPDATE")
            {
                int set = DepthIndex(t, x => x.Is("SET")); if (set < 0) return t;
                int end = DepthIndex(t, x => x.Is("FROM") || x.Is("WHERE") || x.Is("RETURNING"), set + 1); if (end < 0) end = t.Count;
                r2.AddRange(t.Take(set + 1));
                foreach (var it in TSql.SplitCommas(t, set + 1, end))
                {
                    if (r2.Count > set + 1) r2.Add(Tok.O(","));
                    int eq = it.FindIndex(x => x.Is("="));
                    if (eq < 1 || it[0].K == TK.Var) { r2.AddRange(it); continue; }
                    r2.AddRange(it.Take(eq + 1)); r2.AddRange(Wrap(it.Skip(eq + 1).ToList(), it[eq - 1].V));
                }
                r2.AddRange(t.Skip(end)); return r2;
            }
            int i = at + 1; var cols = all;
            if (i < t.Count && t[i].Is("(")) { int ce = TSql.Close(t, i); cols = TSql.SplitCommas(t, i + 1, ce - 1).Select(c => c.Count > 0 ? c[c.Count - 1].V : null).ToList(); i = ce; }
            if (i >= t.Count) return t;
            r2.AddRange(t.Take(i + 1));
            if (t[i].Is("VALUES"))
            {
                int j = i + 1;
                for (; j < t.Count && t[j].Is("("); j++)
                {
                    int e = TSql.Close(t, j); var items = TSql.SplitCommas(t, j + 1, e - 1);
                    r2.Add(Tok.O("("));
                    for (int k = 0; k < items.Count; k++) { if (k > 0) r2.Add(Tok.O(",")); r2.AddRange(Wrap(items[k], k < cols.Count ? cols[k] : null)); }
                    r2.Add(Tok.O(")")); j = e;
                    if (j < t.Count && t[j].Is(",")) r2.Add(t[j]); else break;
                }
                r2.AddRange(t.Skip(j)); return r2;
            }
            if (!t[i].Is("SELECT")) return t;
            // INSERT ... SELECT: WITH __ins(c0, c1, ..) AS (SELECT ...) SELECT c0, tsql_cast(c1, 'date'), .. FROM __ins
            int se = DepthIndex(t, x => x.Is("RETURNING"), i); if (se < 0) se = t.Count;
            r2.RemoveAt(r2.Count - 1);
            r2.AddRange(new[] { Tok.W("WITH"), Tok.W("__ins"), Tok.O("(") });
            for (int k = 0; k < cols.Count; k++) { if (k > 0) r2.Add(Tok.O(",")); r2.Add(Tok.W("c" + k)); }
            r2.AddRange(new[] { Tok.O(")"), Tok.W("AS"), Tok.O("(") }); r2.AddRange(t.GetRange(i, se - i)); r2.AddRange(new[] { Tok.O(")"), Tok.W("SELECT") });
            for (int k = 0; k < cols.Count; k++) { if (k > 0) r2.Add(Tok.O(",")); r2.AddRange(Wrap(new List<Tok> { Tok.W("c" + k) }, cols[k])); }
            r2.AddRange(new[] { Tok.W("FROM"), Tok.W("__ins") }); r2.AddRange(t.Skip(se));
            return r2;
        }

        static int DepthIndex(List<Tok> t, Func<Tok, bool> p, int from = 0)
        {
            int d = 0;
            for (int i = from; i < t.Count; i++) { if (t[i].Is("(")) d++; else if (t[i].Is(")")) d--; else if (d == 0 && p(t[i])) return i; }
            return -1;
        }

        /// <summary>UPDATE x SET ... FROM tbl x JOIN ... / DELETE x FROM tbl x JOIN ...: joined through rowid.</summary>
        List<Tok> JoinedDml(List<Tok> t, string verb)
        {
            int target = verb == "UPDATE" ? 1 : 2;
            int from = DepthIndex(t, x => x.Is("FROM"), verb == "UPDATE" ? DepthIndex(t, x => x.Is("SET")) : target + 1);
            if (from < 0) return t;
            int where = DepthIndex(t, x => x.Is("WHERE"), from);
            int end = DepthIndex(t, x => x.Is("RETURNING"), from); if (end < 0) end = t.Count;
            var fromClause = t.GetRange(from + 1, (where > 0 ? where : end) - from - 1);
            var cond = where > 0 ? t.GetRange(where + 1, end - where - 1) : new List<Tok>();
            var alias = t[target].V; string real = alias; bool found = false;
            // UPDATE t SET ... FROM t WHERE ...: the FROM names the target alone
            if (fromClause.Count == 1 && fromClause[0].V.Equals(alias, StringComparison.OrdinalIgnoreCase))
            {
                var plain = new List<Tok>(t); plain.RemoveRange(from, (where > 0 ? where : end) - from);
                return plain;
            }
            for (int i = 0; i < fromClause.Count; i++)
            {
                if (!fromClause[i].IsName) continue;
                int a = i + 1; if (a < fromClause.Count && fromClause[a].Is("AS")) a++;
                if (a < fromClause.Count && fromClause[a].IsName && fromClause[a].V.Equals(alias, StringComparison.OrdinalIgnoreCase) && !(i > 0 && fromClause[i - 1].Is("."))
                    && !TSql.Keywords.Contains(fromClause[i].V) && !(a + 1 < fromClause.Count && fromClause[a + 1].Is("."))) { real = fromClause[i].V; found = true; break; }
            }
            // UPDATE tbl SET ... FROM tbl x JOIN ...: the target is the table's one instance in FROM, under its alias
            for (int i = 0; i < fromClause.Count && !found; i++)
            {
                if (!fromClause[i].IsName || !fromClause[i].V.Equals(alias, StringComparison.OrdinalIgnoreCase) || i > 0 && fromClause[i - 1].Is(".")) continue;
                int a = i + 1; if (a < fromClause.Count && fromClause[a].Is("AS")) a++;
                if (a < fromClause.Count && fromClause[a].IsName && !TSql.Keywords.Contains(fromClause[a].V)) { alias = fromClause[a].V; found = true; }
                else break;
            }
            var r = new List<Tok>();
            if (verb == "UPDATE")
            {
                int set = DepthIndex(t, x => x.Is("SET"));
                var sets = t.GetRange(set + 1, from - set - 1);
                for (int i = 0; i + 2 < sets.Count; i++) if (sets[i].IsName && sets[i + 1].Is(".") && (i == 0 || sets[i - 1].Is(",")) && sets[i + 3 < sets.Count ? i + 3 : i].Is("=")) { sets.RemoveRange(i, 2); }
                // the target's columns named alone are read from its instance in FROM (SQLite would find them twice)
                var own = TableColumns(real); var others = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < fromClause.Count; i++)
                    if (fromClause[i].IsName && !fromClause[i].V.Equals(real, StringComparison.OrdinalIgnoreCase) && (i == 0 || fromClause[i - 1].Is("JOIN") || fromClause[i - 1].Is(","))) others.UnionWith(TableColumns(fromClause[i].V));
                own.ExceptWith(others);
                var sq = new List<Tok>();
                foreach (var it in TSql.SplitCommas(sets, 0, sets.Count))
                {
                    if (sq.Count > 0) sq.Add(Tok.O(","));
                    int eq = it.FindIndex(x => x.Is("=") || x.Is("+=") || x.Is("-="));
                    sq.AddRange(it.Take(eq + 1)); sq.AddRange(Qualify(it.Skip(eq + 1).ToList(), own, alias));
                }
                r.AddRange(new[] { Tok.W("UPDATE"), new Tok(TK.Ident, real), Tok.W("AS"), Tok.W("__u"), Tok.W("SET") });
                r.AddRange(sq); r.Add(Tok.W("FROM")); r.AddRange(Qualify(fromClause, own, alias)); cond = Qualify(cond, own, alias);
                r.AddRange(new[] { Tok.W("WHERE"), new Tok(TK.Ident, alias), Tok.O("."), Tok.W("_rowid_"), Tok.O("="), Tok.W("__u"), Tok.O("."), Tok.W("_rowid_") });
                if (cond.Count > 0) { r.Add(Tok.W("AND")); r.Add(Tok.O("(")); r.AddRange(cond); r.Add(Tok.O(")")); }
            }
            else
            {
                r.AddRange(new[] { Tok.W("DELETE"), Tok.W("FROM"), new Tok(TK.Ident, real), Tok.W("WHERE"), Tok.W("_rowid_"), Tok.W("IN"), Tok.O("("), Tok.W("SELECT"), new Tok(TK.Ident, alias), Tok.O("."), Tok.W("_rowid_"), Tok.W("FROM") });
                r.AddRange(fromClause);
                if (cond.Count > 0) { r.Add(Tok.W("WHERE")); r.AddRange(cond); }
                r.Add(Tok.O(")"));
            }
            r.AddRange(t.Skip(end));
            return r;
        }

        HashSet<string> TableColumns(string table)
        {
            var l = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using var c = Conn.CreateCommand(); c.CommandText = "SELECT name FROM pragma_table_info(@t)"; c.Parameters.AddWithValue("@t", table);
            using var r = c.ExecuteReader(); while (r.Read()) l.Add(r.GetString(0));
            return l;
        }

        /// <summary>Names in cols standing alone (not in a subquery) become alias.name.</summary>
        static List<Tok> Qualify(List<Tok> t, HashSet<string> cols, string alias)
        {
            var r = new List<Tok>(); var sub = new Stack<bool>(); int inSub = 0;
            for (int i = 0; i < t.Count; i++)
            {
                var x = t[i];
                if (x.Is("(")) { bool s = i + 1 < t.Count && t[i + 1].Is("SELECT"); sub.Push(s); if (s) inSub++; }
                else if (x.Is(")") && sub.Count > 0) { if (sub.Pop()) inSub--; }
                else if (inSub == 0 && x.IsName && cols.Contains(x.V) && !TSql.Keywords.Contains(x.V) && !(i > 0 && (t[i - 1].Is(".") || t[i - 1].Is("AS")))
                    && !(i + 1 < t.Count && (t[i + 1].Is(".") || t[i + 1].Is("("))))
                { r.Add(new Tok(TK.Ident, alias)); r.Add(Tok.O(".")); r.Add(new Tok(TK.Ident, x.V)); continue; }
                r.Add(x);
            }
            return r;
        }

        /// <summary>MERGE: the source's rows (a derived table is read first into a temporary table) are paired with the
        /// target's before any action; each pair takes the first WHEN MATCHED clause whose condition holds, each unpaired
        /// target row the first WHEN NOT MATCHED BY SOURCE clause. Their UPDATE/DELETE run, then the INSERT of the unpaired
        /// source rows, in one transaction, as SQL Server's MERGE.</summary>
        void Merge(List<Tok> t, Frame f)
        {
            if (fmtOnly) { Affected(0, f); return; }
            int i = 1; if (t[i].Is("INTO")) i++;
            var target = LastName(t, ref i);
            if (t[i].Is("WITH") && t[i + 1].Is("(")) i = TSql.Close(t, i + 1);
            if (t[i].Is("AS")) i++;
            var ta = t[i].Is("USING") ? target : t[i++].V;
            if (!t[i].Is("USING")) throw new SqlError(102, $"Incorrect syntax near '{t[i].V}'.", 15);
            int s0 = ++i; if (t[i].Is("(")) i = TSql.Close(t, i); else LastName(t, ref i);
            var src = t.GetRange(s0, i - s0);
            if (t[i].Is("AS")) i++;
            var sa = t[i].Is("ON") ? src[src.Count - 1].V : t[i++].V;
            if (!t[i].Is("ON")) throw new SqlError(102, $"Incorrect syntax near '{t[i].V}'.", 15);
            // ON ... WHEN ... WHEN ...: split at the WHENs that are not in a CASE
            var parts = new List<List<Tok>> { new List<Tok>() };
            // MERGE with an OUTPUT clause fails in this stub, unlike SQL Server, which returns a
            // row for each row inserted, updated or deleted, with the $action column.
            for (int j = i + 1, d = 0, cs = 0; j < t.Count; j++)
            {
                var x = t[j];
                if (x.Is("(")) d++; else if (x.Is(")")) d--;
                else if (d == 0 && x.Is("CASE")) cs++; else if (d == 0 && x.Is("END")) cs--;
                else if (d == 0 && cs == 0 && x.Is("WHEN")) { parts.Add(new List<Tok>()); continue; }
                else if (d == 0 && cs == 0 && x.Is("OUTPUT")) throw new SqlError(50000, "MERGE ... OUTPUT is not supported by the SQL Server stand-in.");
                else if (d == 0 && cs == 0 && x.Is("OPTION")) break;
                parts[parts.Count - 1].Add(x);
            }
            var matched = new List<(List<Tok> cond, List<Tok> act)>(); var bySource = new List<(List<Tok> cond, List<Tok> act)>(); (List<Tok> cond, List<Tok> act) insert = (null, null);
            foreach (var c in parts.Skip(1))
            {
                int th = DepthIndex(c, x => x.Is("THEN")); int a = c[0].Is("NOT") ? 2 : 1;
                bool source = c[0].Is("NOT") && c[a].Is("BY") && c[a + 1].Is("SOURCE");
                if (c[a].Is("BY")) a += 2;
                var cl = (a < th && c[a].Is("AND") ? c.GetRange(a + 1, th - a - 1) : null, c.GetRange(th + 1, c.Count - th - 1));
                if (!c[0].Is("NOT")) matched.Add(cl); else if (source) bySource.Add(cl); else insert = cl;
            }
            Tok I(string n) => new Tok(TK.Ident, n);
            List<Tok> Acts(List<(List<Tok> cond, List<Tok> act)> l)
            {
                var r = new List<Tok>(); if (l.Count == 0) { r.Add(new Tok(TK.Num, "0")); return r; }
                r.Add(Tok.W("CASE"));
                for (int k = 0; k < l.Count; k++) { r.Add(Tok.W("WHEN")); if (l[k].cond == null) r.Add(new Tok(TK.Num, "1")); else { r.Add(Tok.O("(")); r.AddRange(l[k].cond); r.Add(Tok.O(")")); } r.AddRange(new[] { Tok.W("THEN"), new Tok(TK.Num, (k + 1).ToString()) }); }
                r.AddRange(new[] { Tok.W("ELSE"), new Tok(TK.Num, "0"), Tok.W("END") }); return r;
            }
            int Run(List<(List<Tok> cond, List<Tok> act)> l, string pairs, List<Tok> join)
            {
                int n = 0;
                for (int k = 0; k < l.Count; k++)
                {
                    var act = l[k].act; var q = new List<Tok>();
                    if (act[0].Is("DELETE")) q.AddRange(new[] { Tok.W("DELETE"), Tok.W("FROM"), I(target), Tok.W("WHERE"), Tok.W("_rowid_"), Tok.W("IN"), Tok.O("("), Tok.W("SELECT"), Tok.W("trow"), Tok.W("FROM"), I(pairs), Tok.W("WHERE"), Tok.W("act"), Tok.O("="), new Tok(TK.Num, (k + 1).ToString()), Tok.O(")") });
                    else
                    {
                        q.AddRange(new[] { Tok.W("UPDATE"), I(ta) }); q.AddRange(act.Skip(1));
                        q.AddRange(new[] { Tok.W("FROM"), I(target), Tok.W("AS"), I(ta), Tok.W("JOIN"), I(pairs), Tok.W("AS"), I("__m"), Tok.W("ON"), I("__m"), Tok.O("."), Tok.W("trow"), Tok.O("="), I(ta), Tok.O("."), Tok.W("_rowid_"), Tok.W("AND"), I("__m"), Tok.O("."), Tok.W("act"), Tok.O("="), new Tok(TK.Num, (k + 1).ToString()) });
                        q.AddRange(join);
                    }
                    n += Dml(q, f, false);
                }
                return n;
            }
            bool tran = tranCount == 0; int total = 0;
            Exec(tran ? "BEGIN IMMEDIATE" : "SAVEPOINT __merge");
            try
            {
                Exec("DROP TABLE IF EXISTS temp.__ms; DROP TABLE IF EXISTS temp.__mm; DROP TABLE IF EXISTS temp.__mt");
                var q = new List<Tok> { Tok.W("CREATE"), Tok.W("TEMP"), Tok.W("TABLE"), I("__ms"), Tok.W("AS"), Tok.W("SELECT"), Tok.O("*"), Tok.W("FROM") };
                if (src[0].Is("(")) { q.AddRange(src); q.AddRange(new[] { Tok.W("AS"), I(sa) }); Query(q, f); src = new List<Tok> { I("__ms") }; }
                q = new List<Tok> { Tok.W("CREATE"), Tok.W("TEMP"), Tok.W("TABLE"), I("__mm"), Tok.W("AS"), Tok.W("SELECT"), I(ta), Tok.O("."), Tok.W("_rowid_"), Tok.W("AS"), Tok.W("trow"), Tok.O(","), I(sa), Tok.O("."), Tok.W("_rowid_"), Tok.W("AS"), Tok.W("srow"), Tok.O(",") };
                q.AddRange(Acts(matched)); q.AddRange(new[] { Tok.W("AS"), Tok.W("act"), Tok.W("FROM"), I(target), Tok.W("AS"), I(ta), Tok.W("JOIN") }); q.AddRange(src); q.AddRange(new[] { Tok.W("AS"), I(sa), Tok.W("ON") }); q.AddRange(parts[0]);
                Query(q, f);
                if (bySource.Count > 0)
                {
                    q = new List<Tok> { Tok.W("CREATE"), Tok.W("TEMP"), Tok.W("TABLE"), I("__mt"), Tok.W("AS"), Tok.W("SELECT"), I(ta), Tok.O("."), Tok.W("_rowid_"), Tok.W("AS"), Tok.W("trow"), Tok.O(",") };
                    q.AddRange(Acts(bySource)); q.AddRange(new[] { Tok.W("AS"), Tok.W("act"), Tok.W("FROM"), I(target), Tok.W("AS"), I(ta), Tok.W("WHERE"), I(ta), Tok.O("."), Tok.W("_rowid_"), Tok.W("NOT"), Tok.W("IN"), Tok.O("("), Tok.W("SELECT"), Tok.W("trow"), Tok.W("FROM"), I("__mm"), Tok.O(")") });
                    Query(q, f);
                }
                var bySrc = new List<Tok> { Tok.W("JOIN") }; bySrc.AddRange(src); bySrc.AddRange(new[] { Tok.W("AS"), I(sa), Tok.W("ON"), I(sa), Tok.O("."), Tok.W("_rowid_"), Tok.O("="), I("__m"), Tok.O("."), Tok.W("srow") });
                total += Run(matched, "__mm", bySrc) + Run(bySource, "__mt", new List<Tok>());
                if (insert.act != null)
                {
                    var act = insert.act; int v = DepthIndex(act, x => x.Is("VALUES"));
                    // WHEN NOT MATCHED THEN INSERT DEFAULT VALUES fails in this stub, while SQL
                    // Server inserts a row of default values for each unmatched source row.
                    if (v < 0) throw new SqlError(50000, "MERGE ... INSERT DEFAULT VALUES is not supported by the SQL Server stand-in.");
                    q = new List<Tok> { Tok.W("INSERT"), Tok.W("INTO"), I(target) }; q.AddRange(act.GetRange(1, v - 1)); q.Add(Tok.W("SELECT"));
                    q.AddRange(act.GetRange(v + 2, TSql.Close(act, v + 1) - v - 3)); q.Add(Tok.W("FROM")); q.AddRange(src);
                    q.AddRange(new[] { Tok.W("AS"), I(sa), Tok.W("WHERE"), I(sa), Tok.O("."), Tok.W("_rowid_"), Tok.W("NOT"), Tok.W("IN"), Tok.O("("), Tok.W("SELECT"), Tok.W("srow"), Tok.W("FROM"), I("__mm"), Tok.O(")") });
                    if (insert.cond != null) { q.AddRange(new[] { Tok.W("AND"), Tok.O("(") }); q.AddRange(insert.cond); q.Add(Tok.O(")")); }
                    total += Dml(q, f, false);
                }
                Exec("DROP TABLE IF EXISTS temp.__ms; DROP TABLE IF EXISTS temp.__mm; DROP TABLE IF EXISTS temp.__mt");
                Exec(tran ? "COMMIT" : "RELEASE __merge");
            }
            catch
            {
                try { Exec(tran ? "ROLLBACK" : "ROLLBACK TO __merge; RELEASE __merge"); } catch { }
                throw;
            }
            Affected(total, f);
        }

        void Declare(List<Tok> t, Frame f)
        {
            foreach (var it in TSql.SplitCommas(t, 1, t.Count))
            {
                if (it.Count < 2 || it[0].K != TK.Var) throw new SqlError(102, "Incorrect syntax near 'DECLARE'.", 15);
                var name = it[0].V; int i = 1; if (it[i].Is("AS")) i++;
                // DECLARE ... CURSOR always fails in this stub, while SQL Server creates the
                // cursor for OPEN, FETCH and CLOSE.
                if (it[i].Is("CURSOR")) throw new SqlError(50000, "Cursors are not supported by the SQL Server stand-in.");
                if (it[i].Is("TABLE"))
                {
                    var ct = new List<Tok> { Tok.W("CREATE"), Tok.W("TEMP"), Tok.W("TABLE"), new Tok(TK.Ident, name) }; ct.AddRange(it.Skip(i + 1));
                    var (sql, _, _, _) = TSql.CreateTable(ct, 4);
                    Exec($"DROP TABLE IF EXISTS temp.[{name}]");
                    Exec(TSql.Join(TSql.Rewrite(sql)));
                    f.TableVars.Add(name); continue;
                }
                if (TableTypeBody(TSql.Join(it.Skip(i).TakeWhile(x => !x.Is("=")))) is List<Tok> tt) { CreateTableVar(name, tt); f.TableVars.Add(name); continue; }
                int eq = it.FindIndex(x => x.Is("="));
                var type = TSql.Join(it.GetRange(i, (eq < 0 ? it.Count : eq) - i));
                f.Types[name] = type;
                f.Vars[name] = eq < 0 ? null : Values.Coerce(type, Scalar(it.GetRange(eq + 1, it.Count - eq - 1), f));
            }
        }

        void Set(List<Tok> t, Frame f)
        {
            if (t.Count > 2 && t[1].K == TK.Var)
            {
                var name = t[1].V; var op = t[2].V; var expr = t.GetRange(3, t.Count - 3);
                if (op != "=")
                {
                    var e = new List<Tok> { t[1], Tok.O(op.Substring(0, 1)), Tok.O("(") }; e.AddRange(expr); e.Add(Tok.O(")")); expr = e;
                }
                Assign(f, name, Scalar(expr, f)); return;
            }
            if (t.Count > 2 && t[1].Is("NOCOUNT")) { nocount = t[2].Is("ON"); return; }
            if (t.Count > 2 && t[1].Is("NO_BROWSETABLE")) { browse = t[2].Is("ON"); return; }
            if (t.Count > 2 && t[1].Is("FMTONLY")) { fmtOnly = t[2].Is("ON"); return; }
            // SET ANSI_NULLS, QUOTED_IDENTIFIER, XACT_ABORT, DATEFORMAT, TRANSACTION ISOLATION LEVEL, IDENTITY_INSERT ...: nothing to do here
        }

        void RaisError(List<Tok> t, Frame f)
        {
            int open = t.FindIndex(x => x.Is("(")); var a = TSql.SplitCommas(t, open + 1, TSql.Close(t, open) - 1);
            var msg = Values.Text(Scalar(a[0], f)) ?? ""; int sev = Convert.ToInt32(Scalar(a[1], f)); int state = a.Count > 2 ? Convert.ToInt32(Scalar(a[2], f)) : 1;
            var args = a.Skip(3).Select(x => Scalar(x, f)).ToList(); int k = 0;
            // Each format specification is replaced by the plain text of its argument, so width,
            // precision and flags such as %5d or %-10s have no effect here. SQL Server pads and
            // truncates each argument as its specification says.
            msg = Regex.Replace(msg, "%[-+ 0#]*\\d*(?:\\.\\d+)?(?:I64|h|l)?[sdiuxXoS]", m => k < args.Count ? Values.Text(args[k++]) : m.Value);
            // The error number is always 50000 in this stub, even when RAISERROR gives a message
            // number, and a severity above 18 is lowered to 18. SQL Server raises the numbered
            // message from sys.messages, and it keeps severities 19 to 25, which need WITH LOG.
            if (sev > 10) throw new SqlError(50000, msg, (byte)Math.Min(sev, 18)) { State = (byte)state };
            W.Message(false, 50000, (byte)sev, msg);
        }

        // ---------------- procedures and functions ----------------

        void ExecProc(List<Tok> t, Frame f)
        {
            int i = 1; string retVar = null;
            if (i + 1 < t.Count && t[i].K == TK.Var && t[i + 1].Is("=")) { retVar = t[i].V; i += 2; }
            if (t[i].Is("("))
            {
                var sql = Values.Text(Scalar(t.GetRange(i + 1, TSql.Close(t, i) - i - 2), f));
                var inner = new Frame { InProc = f.InProc, Depth = f.Depth + 1 };
                try { foreach (var s in Parser.Batch(sql)) ExecStmt(s, inner); } catch (ReturnSignal) { }
                return;
            }
            string name;
            if (t[i].K == TK.Var) { name = Values.Text(f.Vars[t[i].V]); i++; }
            else { name = t[i].V; i++; while (i + 1 < t.Count && t[i].Is(".")) { if (t[i + 1].Is(".")) { i++; continue; } name = t[i + 1].V; i += 2; } }
            var args = new List<Arg>();
            foreach (var it in TSql.SplitCommas(t, i, t.Count))
            {
                if (it.Count == 0) continue;
                var a = new Arg(); int s = 0;
                if (it.Count > 2 && it[0].K == TK.Var && it[1].Is("=")) { a.Name = it[0].V; s = 2; }
                int e = it.Count;
                if (it[e - 1].Is("OUTPUT") || it[e - 1].Is("OUT")) { a.Output = true; e--; }
                var v = it.GetRange(s, e - s);
                if (v.Count == 1 && v[0].Is("DEFAULT")) a.Default = true;
                else if (v.Count == 1 && v[0].K == TK.Var && f.TableVars.Contains(v[0].V)) a.Value = TableVarValue(v[0].V);
                else if (v.Count == 1 && v[0].K == TK.Var) { if (!f.Vars.TryGetValue(v[0].V, out a.Value)) throw new SqlError(137, $"Must declare the scalar variable \"{v[0].V}\".", 15); if (a.Output) a.OutVar = v[0].V; }
                else if (v.Count == 1 && v[0].K == TK.Word && !v[0].Is("NULL") && !v[0].V.StartsWith("@@")) a.Value = v[0].V; // a bare word is that word's text, as SQL Server takes it
                else a.Value = Scalar(v, f);
                args.Add(a);
            }
            var r = CallProc(name, args, f);
            foreach (var a in args.Where(x => x.OutVar != null))
            {
                if (r.outs.TryGetValue(a.Name ?? "", out var ov) || r.outsByPos.TryGetValue(args.IndexOf(a), out ov)) Assign(f, a.OutVar, ov);
            }
            if (retVar != null) Assign(f, retVar, (long)r.ret);
        }

        (int ret, Dictionary<string, object> outs, Dictionary<int, object> outsByPos) CallProc(string name, List<Arg> args, Frame caller)
        {
            var outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); var byPos = new Dictionary<int, object>();
            string A(string pname, int pos) { var a = args.FirstOrDefault(x => pname.Equals(x.Name, StringComparison.OrdinalIgnoreCase)) ?? (pos < args.Count && args[pos].Name == null ? args[pos] : null); return a == null || a.Default ? null : Values.Text(a.Value); }
            switch (name.ToLowerInvariant())
            {
                case "sp_executesql":
                    {
                        var f = new Frame { InProc = true, Depth = caller.Depth + 1 };
                        var rest = args.Skip(2).ToList();
                        var decl = args.Count > 1 ? Values.Text(args[1].Value) : null;
                        RunSql(Values.Text(args[0].Value), decl, rest, f, outs);
                        for (int i = 0; i < rest.Count; i++) if (rest[i].Name != null && outs.TryGetValue(rest[i].Name, out var v)) byPos[i + 2] = v;
                        if (decl != null) { var defs = Parser.Params(TSql.Tokenize(decl), 0, TSql.Tokenize(decl).Count); for (int i = 0; i < defs.Count && i < rest.Count; i++) if (rest[i].Name == null && outs.TryGetValue(defs[i].Name, out var v)) byPos[i + 2] = v; }
                        return (0, outs, byPos);
                    }
                case "sp_getapplock":
                    {
                        var owner = A("@LockOwner", 2) ?? "Transaction"; bool tran = owner.Equals("Transaction", StringComparison.OrdinalIgnoreCase);
                        if (tran && tranCount == 0) { W.Message(true, 1223, 16, "Cannot obtain a lock on resource because the lock owner is 'Transaction' and there is no open transaction."); return (-999, outs, byPos); }
                        var to = A("@LockTimeout", 3);
                        return (Srv.GetAppLock(this, A("@Resource", 0), tran, to == null ? -1 : int.Parse(to)), outs, byPos);
                    }
                case "sp_releaseapplock": return (Srv.ReleaseAppLock(this, A("@Resource", 0)), outs, byPos);
                case "sp_tablecollations_100": TableCollations(A("@object", 0)); return (0, outs, byPos);
                case "sp_rename":
                    {
                        Write(); var old = A("@objname", 0); var nn = A("@newname", 1); var type = A("@objtype", 2);
                        // Only an object type of COLUMN is handled on its own. Any other type,
                        // such as INDEX, renames a table of that name in this stub, and no message
                        // is printed. SQL Server renames the index or other object and warns that
                        // changing any part of an object name could break scripts and stored
                        // procedures.
                        if (type != null && type.Equals("COLUMN", StringComparison.OrdinalIgnoreCase)) { var p = old.Split('.'); Exec($"ALTER TABLE [{p[p.Length - 2]}] RENAME COLUMN [{p[p.Length - 1]}] TO [{nn}]"); }
                        else Exec($"ALTER TABLE [{old.Split('.').Last()}] RENAME TO [{nn}]");
                        Db.Reload(Conn); return (0, outs, byPos);
                    }
                case "sp_detach_db":
                    {
                        var n = A("@dbname", 0);
                        if (n == null || !Srv.Exists(n) || n.Equals("master", StringComparison.OrdinalIgnoreCase) || n.Equals("tempdb", StringComparison.OrdinalIgnoreCase))
                            throw new SqlError(15010, $"The database '{n}' does not exist. Supply a valid database name. To see available databases, use sys.databases.");
                        if (n.Equals(Db.Name, StringComparison.OrdinalIgnoreCase)) throw new SqlError(3703, $"Cannot detach the database '{n}' because it is currently in use.");
                        if (conns.TryGetValue(n, out var cc)) { cc.c.Dispose(); conns.Remove(n); }
                        Srv.Detach(n); return (0, outs, byPos);
                    }
                case "sp_attach_single_file_db":
                    {
                        var n = A("@dbname", 0); var file = A("@physname", 1);
                        if (string.IsNullOrEmpty(n)) throw new SqlError(15600, "An invalid parameter or option was specified for procedure 'sys.sp_attach_single_file_db'.");
                        AttachFile(n, file); return (0, outs, byPos);
                    }
            }
            if (!Db.Modules.TryGetValue(name, out var m) || m.Type != "P") throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
            Parser.Module(m);
            if (caller.Depth > 30) throw new SqlError(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).");
            var fr = new Frame { InProc = true, Depth = caller.Depth + 1 };
            for (int i = 0; i < m.Params.Count; i++)
            {
                var d = m.Params[i];
                var a = args.FirstOrDefault(x => d.Name.Equals(x.Name, StringComparison.OrdinalIgnoreCase)) ?? (i < args.Count && args[i].Name == null ? args[i] : null);
                fr.Types[d.Name] = d.Type;
                if (BindTable(fr, d.Name, d.Type, a == null || a.Default ? null : a.Value)) continue;
                if (a == null || a.Default)
                {
                    if (d.Default == null && !d.Output) throw new SqlError(201, $"Procedure or function '{m.Name}' expects parameter '{d.Name}', which was not supplied.");
                    fr.Vars[d.Name] = d.Default == null ? null : Values.Coerce(d.Type, Scalar(d.Default, fr));
                }
                else fr.Vars[d.Name] = Values.Coerce(d.Type, a.Value);
            }
            var unknown = args.FirstOrDefault(a => a.Name != null && !m.Params.Any(d => d.Name.Equals(a.Name, StringComparison.OrdinalIgnoreCase)));
            if (unknown != null) throw new SqlError(8145, $"{unknown.Name} is not a parameter for procedure {m.Name}.");
            int ret = 0; var savedSet = (nocount, browse, fmtOnly); // SET options of a procedure end with it
            var temps = TempTables(); // and so do the #temp tables that it creates
            try { foreach (var s in m.Body) ExecStmt(s, fr); }
            catch (ReturnSignal rs) { ret = rs.Value == null ? 0 : Convert.ToInt32(Values.Num(rs.Value, true)); }
            finally
            {
                (nocount, browse, fmtOnly) = savedSet;
                foreach (var n in TempTables().Where(n => n.StartsWith("#") && !temps.Contains(n))) Exec($"DROP TABLE temp.[{n}]");
            }
            for (int i = 0; i < m.Params.Count; i++)
                if (m.Params[i].Output) { outs[m.Params[i].Name] = fr.Vars[m.Params[i].Name]; byPos[i] = fr.Vars[m.Params[i].Name]; }
            return (ret, outs, byPos);
        }

        static int tvfCount; readonly List<string> tvfTables = new List<string>(); // named across sessions: a NOLOCK read makes its own on the writer's connection

        /// <summary>FROM/JOIN f(args) of a function RETURNS @t TABLE: the function runs first (its arguments are values) and
        /// its rows are read from a temporary table. CROSS/OUTER APPLY f(args) a: the function runs once for each set of
        /// arguments that the outer rows give, its rows are kept with those arguments and the APPLY becomes a [LEFT] JOIN on them.</summary>
        List<Tok> TableFunctions(List<Tok> t, Frame f)
        {
            for (int i = 1; i + 1 < t.Count; i++)
            {
                if (!(t[i - 1].Is("FROM") || t[i - 1].Is("JOIN") || t[i - 1].Is("APPLY")) || !t[i].IsName) continue;
                int n = i; while (n + 2 < t.Count && t[n + 1].Is(".") && t[n + 2].IsName) n += 2;
                if (n + 1 >= t.Count || !t[n + 1].Is("(") || !Db.Modules.TryGetValue(t[n].V, out var m) || m.Type != "TF") continue;
                Parser.Module(m);
                int e = TSql.Close(t, n + 1);
                bool apply = t[i - 1].Is("APPLY") && i >= 2;
                var argx = TSql.SplitCommas(t, n + 2, e - 1).Where(a => a.Count > 0).Select(a => apply && a.Count == 1 && a[0].Is("DEFAULT") ? new List<Tok> { Tok.W("NULL") } : a).ToList();
                int ae = e; if (apply && ae < t.Count && t[ae].Is("AS")) ae++;
                var alias = apply && ae < t.Count && t[ae].IsName && !TSql.Keywords.Contains(t[ae].V) ? t[ae++] : new Tok(TK.Ident, m.Name);
                var calls = apply ? ApplyArgs(t, i - 2, ae, alias.V, argx, f) : new List<object[]> { argx.Select(a => a.Count == 1 && a[0].Is("DEFAULT") ? null : Scalar(a, f)).ToArray() };
                if (f.Depth > 30) throw new SqlError(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).");
                var name = "__tvf" + System.Threading.Interlocked.Increment(ref tvfCount);
                var ct = new List<Tok> { Tok.W("CREATE"), Tok.W("TEMP"), Tok.W("TABLE"), new Tok(TK.Ident, name) }; ct.AddRange(m.ReturnTable);
                Exec(TSql.Join(TSql.Rewrite(TSql.CreateTable(ct, 4).sql)));
                tvfTables.Add(name);
                for (int k = 0; apply && k < argx.Count; k++) Exec($"ALTER TABLE temp.[{name}] ADD COLUMN __a{k}");
                foreach (var args in calls)
                {
                    var fr = new Frame { InProc = true, Depth = f.Depth + 1 };
                    for (int k = 0; k < m.Params.Count; k++)
                    {
                        var d = m.Params[k]; fr.Types[d.Name] = d.Type;
                        fr.Vars[d.Name] = k < args.Length && args[k] != null ? Values.Coerce(d.Type, args[k]) : d.Default == null ? null : Values.Coerce(d.Type, Scalar(d.Default, fr));
                    }
                    var decl = new List<Tok> { Tok.W("DECLARE"), new Tok(TK.Var, m.ReturnType), Tok.W("TABLE") }; decl.AddRange(m.ReturnTable);
                    Declare(decl, fr);
                    var saved = W; W = new TokenWriter();
                    try { foreach (var st in m.Body) ExecStmt(st, fr); }
                    catch (ReturnSignal) { }
                    finally { W = saved; }
                    using (var ins = Conn.CreateCommand())
                    {
                        ins.CommandText = $"INSERT INTO temp.[{name}] SELECT *{string.Concat(Enumerable.Range(0, apply ? argx.Count : 0).Select(k => ", @__a" + k))} FROM temp.[{m.ReturnType}]";
                        for (int k = 0; apply && k < argx.Count; k++) ins.Parameters.AddWithValue("@__a" + k, args[k] ?? DBNull.Value);
                        ins.ExecuteNonQuery();
                    }
                    Exec($"DROP TABLE temp.[{m.ReturnType}]");
                }
                if (!apply) { t.RemoveRange(i, e - i); t.Insert(i, new Tok(TK.Ident, name)); continue; }
                var j = new List<Tok>(); if (t[i - 2].Is("OUTER")) j.Add(Tok.W("LEFT"));
                j.AddRange(new[] { Tok.W("JOIN"), new Tok(TK.Ident, name), Tok.W("AS"), alias, Tok.W("ON") });
                if (argx.Count == 0) j.Add(new Tok(TK.Num, "1"));
                for (int k = 0; k < argx.Count; k++)
                {
                    if (k > 0) j.Add(Tok.W("AND"));
                    j.AddRange(new[] { alias, Tok.O("."), Tok.W("__a" + k), Tok.W("IS"), Tok.O("(") }); j.AddRange(argx[k]); j.Add(Tok.O(")"));
                }
                t.RemoveRange(i - 2, ae - i + 2); t.InsertRange(i - 2, j); i += j.Count - 3;
            }
            return t;
        }

        /// <summary>The distinct arguments of CROSS/OUTER APPLY f(args) (at p) over the rows of the FROM before it, narrowed by
        /// the conditions of the WHERE that do not read the function's rows (when SQLite takes them so).</summary>
        List<object[]> ApplyArgs(List<Tok> t, int p, int e, string alias, List<List<Tok>> argx, Frame f)
        {
            if (argx.Count == 0) return new List<object[]> { new object[0] };
            int from = p - 1;
            for (int d = 0; from >= 0; from--) { if (t[from].Is(")")) d++; else if (t[from].Is("(")) { if (--d < 0) break; } else if (d == 0 && t[from].Is("FROM")) break; }
            if (from < 0 || !t[from].Is("FROM")) throw new SqlError(102, "Incorrect syntax near 'APPLY'.", 15);
            var q = new List<Tok> { Tok.W("SELECT"), Tok.W("DISTINCT") };
            for (int k = 0; k < argx.Count; k++) { if (k > 0) q.Add(Tok.O(",")); q.Add(Tok.O("(")); q.AddRange(argx[k]); q.Add(Tok.O(")")); }
            q.Add(Tok.W("FROM")); q.AddRange(t.GetRange(from + 1, p - from - 1));
            bool Stop(Tok x) => x.Is("GROUP") || x.Is("ORDER") || x.Is("UNION") || x.Is("EXCEPT") || x.Is("INTERSECT") || x.Is("OPTION") || x.Is(";") || x.Is("LIMIT");
            int w = e;
            for (int d = 0; w < t.Count; w++) { if (t[w].Is("(")) d++; else if (t[w].Is(")")) { if (--d < 0) break; } else if (d == 0 && (t[w].Is("WHERE") || Stop(t[w]))) break; }
            var where = new List<Tok>();
            if (w < t.Count && t[w].Is("WHERE"))
            {
                int we = w + 1;
                for (int d = 0; we < t.Count; we++) { if (t[we].Is("(")) d++; else if (t[we].Is(")")) { if (--d < 0) break; } else if (d == 0 && Stop(t[we])) break; }
                var all = t.GetRange(w + 1, we - w - 1);
                var conj = new List<List<Tok>> { new List<Tok>() };
                if (DepthIndex(all, x => x.Is("OR")) >= 0) conj[0] = all;
                else for (int k = 0, d = 0, between = 0; k < all.Count; k++)
                    {
                        if (all[k].Is("(")) d++; else if (all[k].Is(")")) d--;
                        else if (d == 0 && all[k].Is("BETWEEN")) between++;
                        else if (d == 0 && all[k].Is("AND") && between > 0) between--;
                        else if (d == 0 && all[k].Is("AND")) { conj.Add(new List<Tok>()); continue; }
                        conj[conj.Count - 1].Add(all[k]);
                    }
                foreach (var c in conj.Where(c => c.Count > 0 && !c.Where((x, k) => x.V.Equals(alias, StringComparison.OrdinalIgnoreCase) && k + 1 < c.Count && c[k + 1].Is(".")).Any()))
                { where.Add(Tok.W(where.Count == 0 ? "WHERE" : "AND")); where.Add(Tok.O("(")); where.AddRange(c); where.Add(Tok.O(")")); }
            }
            if (where.Count > 0)
                try { return Query(q.Concat(where).ToList(), f).rows; }
                catch (Microsoft.Data.Sqlite.SqliteException) { }
            return Query(q, f).rows;
        }

        void DropTableFunctions()
        {
            foreach (var n in tvfTables) { try { Exec($"DROP TABLE IF EXISTS temp.[{n}]"); } catch { } }
            tvfTables.Clear();
        }

        object CallScalar(Module m, object[] args)
        {
            Parser.Module(m);
            var fr = new Frame { InProc = true, Depth = 1 };
            for (int i = 0; i < m.Params.Count; i++)
            {
                var d = m.Params[i]; fr.Types[d.Name] = d.Type;
                fr.Vars[d.Name] = i < args.Length ? Values.Coerce(d.Type, args[i]) : d.Default == null ? null : Scalar(d.Default, fr);
            }
            var saved = W; W = new TokenWriter();
            try { foreach (var s in m.Body) ExecStmt(s, fr); }
            catch (ReturnSignal rs) { return Values.Coerce(m.ReturnType, rs.Value); }
            finally { W = saved; }
            return null;
        }

        // ---------------- DDL ----------------

        static string LastName(List<Tok> t, ref int i) { string n = t[i].V; i++; while (i + 1 < t.Count && t[i].Is(".")) { n = t[i + 1].V; i += 2; } return n; }

        void Create(SimpleS s, Frame f)
        {
            var t = s.T; bool alter = t[0].Is("ALTER"); int i = 1;
            if (t[i].Is("OR") && t[i + 1].Is("ALTER")) { alter = true; i += 2; }
            var kind = t[i].U; i++;
            if (kind == "UNIQUE" || kind == "CLUSTERED" || kind == "NONCLUSTERED")
            {
                bool unique = kind == "UNIQUE"; while (!t[i].Is("INDEX")) i++;
                i++; var ix = t[i].V; i += 2; var tbl = LastName(t, ref i);
                CreateIndex(unique, ix, tbl, t, i); return;
            }
            switch (kind)
            {
                case "TABLE":
                    {
                        if (alter) { AlterTable(t, f); return; }
                        var nameTok = t[i]; var name = LastName(t, ref i);
                        bool temp = name.StartsWith("#");
                        var (sql, ident, identType, rowid) = TSql.CreateTable(t, i);
                        var q = TSql.Rewrite(sql);
                        if (temp) q.Insert(1, Tok.W("TEMP"));
                        if (temp) { int ni = q.FindIndex(x => x.V == name); if (ni >= 0) q[ni] = new Tok(TK.Ident, name); }
                        Exec(TSql.Join(q));
                        if (ident != null)
                        {
                            using (var c = Conn.CreateCommand()) { c.CommandText = "INSERT OR REPLACE INTO __identity VALUES (@t, @c)"; c.Parameters.AddWithValue("@t", name); c.Parameters.AddWithValue("@c", ident); c.ExecuteNonQuery(); }
                            // A row inserted without a value gets the column's current maximum
                            // plus one. The numbering therefore starts at 1 and steps by 1
                            // whatever seed and increment the column declares, and it reuses the
                            // values of deleted top rows. SQL Server's identity keeps its own
                            // counter, which deletes do not lower.
                            if (!rowid) Exec($"CREATE {(temp ? "TEMP " : "")}TRIGGER [__ident_{name}] AFTER INSERT ON [{name}] FOR EACH ROW WHEN NEW.[{ident}] IS NULL BEGIN UPDATE [{name}] SET [{ident}] = (SELECT IFNULL(MAX([{ident}]), 0) + 1 FROM [{name}]) WHERE _rowid_ = NEW._rowid_; END");
                        }
                        Changed(); return;
                    }
                case "INDEX": { var ix = t[i].V; i += 2; var tbl = LastName(t, ref i); CreateIndex(false, ix, tbl, t, i); return; }
                case "VIEW":
                    {
                        var name = LastName(t, ref i);
                        while (!t[i].Is("AS")) i++;
                        var body = Prep(t.GetRange(i + 1, t.Count - i - 1), f);
                        if (alter) Exec($"DROP VIEW IF EXISTS [{name}]");
                        else if (Db.ObjectTypes.ContainsKey(name)) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
                        Exec($"CREATE VIEW [{name}] AS " + TSql.Join(body));
                        Changed(); return;
                    }
                case "PROCEDURE": case "PROC": case "FUNCTION": case "TRIGGER":
                    {
                        var name = LastName(t, ref i);
                        int rt = t.FindIndex(x => x.Is("RETURNS"));
                        string type = kind == "TRIGGER" ? "TR" : kind == "FUNCTION" ? (rt > 0 && t[rt + 1].Is("TABLE") ? "IF" : rt > 0 && t[rt + 1].K == TK.Var && t[rt + 2].Is("TABLE") ? "TF" : "FN") : "P";
                        if (!alter && Db.Modules.ContainsKey(name)) throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
                        var src = s.Src ?? TSql.Join(t);
                        var m = new Module { Name = name, Type = type, Source = src };
                        if (type != "TR") Parser.Module(m); // syntax check now, as SQL Server does
                        using (var c = Conn.CreateCommand()) { c.CommandText = "INSERT OR REPLACE INTO __procs VALUES (@n, @t, @s)"; c.Parameters.AddWithValue("@n", name); c.Parameters.AddWithValue("@t", type); c.Parameters.AddWithValue("@s", src); c.ExecuteNonQuery(); }
                        // Triggers are stored but never fire in this stub, while SQL Server runs
                        // them on each INSERT, UPDATE or DELETE of their table.
                        if (type == "TR") W.Message(false, 0, 0, $"Trigger '{name}' is kept but not run by the SQL Server stand-in.");
                        Changed(); return;
                    }
                case "DATABASE":
                    {
                        if (alter) { AlterDatabase(t, i, f); return; }
                        var name = t[i].V;
                        if (Srv.Exists(name)) throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
                        if (CreateDatabaseOn(t, name)) return;
                        Srv.Get(name); return;
                    }
                case "TYPE": CreateType(t, i); return;
                // SQL Server creates these objects, so they can be used and later dropped. In this
                // stub the statement succeeds with no effect, and the matching DROP does nothing
                // either, since Drop has no case for these kinds.
                default: return; // SCHEMA, USER, LOGIN, ROLE, STATISTICS, SYNONYM: nothing to keep
            }
        }

        void CreateIndex(bool unique, string ix, string tbl, List<Tok> t, int i)
        {
            int e = TSql.Close(t, i);
            var cols = t.GetRange(i, e - i);
            var q = new List<Tok> { Tok.W("CREATE") }; if (unique) q.Add(Tok.W("UNIQUE"));
            q.AddRange(new[] { Tok.W("INDEX"), Tok.W("IF"), Tok.W("NOT"), Tok.W("EXISTS"), new Tok(TK.Ident, tbl + "__" + ix), Tok.W("ON"), new Tok(TK.Ident, tbl) });
            q.AddRange(cols);
            int w = t.FindIndex(e, x => x.Is("WHERE"));
            if (w > 0) { int we = w + 1; while (we < t.Count && !t[we].Is("WITH") && !t[we].Is("ON")) we++; q.AddRange(t.GetRange(w, we - w)); }
            Exec(TSql.Join(TSql.Rewrite(q))); Changed();
        }

        void AlterTable(List<Tok> t, Frame f)
        {
            int i = 2; var name = LastName(t, ref i);
            if (i >= t.Count) return;
            // ALTER TABLE ... WITH CHECK, WITH NOCHECK, CHECK CONSTRAINT and NOCHECK CONSTRAINT
            // return without effect in this stub, while SQL Server validates, enables or disables
            // the constraints.
            if (t[i].Is("WITH") || t[i].Is("NOCHECK") || t[i].Is("CHECK")) return;
            if (t[i].Is("ADD"))
            {
                foreach (var def in TSql.SplitCommas(t, i + 1, t.Count))
                {
                    // Table constraints in an ADD list are skipped, so an added CONSTRAINT,
                    // PRIMARY KEY, FOREIGN KEY, UNIQUE or CHECK enforces nothing in this stub. SQL
                    // Server creates and enforces the constraint.
                    if (def.Count == 0 || def[0].Is("CONSTRAINT") || def[0].Is("PRIMARY") || def[0].Is("FOREIGN") || def[0].Is("UNIQUE") || def[0].Is("CHECK")) continue;
                    var ct = new List<Tok> { Tok.W("CREATE"), Tok.W("TABLE"), Tok.W("x"), Tok.O("(") }; ct.AddRange(def); ct.Add(Tok.O(")"));
                    var (sql, ident, _, _) = TSql.CreateTable(ct, 3);
                    var col = TSql.Rewrite(sql.GetRange(4, sql.Count - 5));
                    int d = col.FindIndex(x => x.Is("DEFAULT"));
                    if (d >= 0 && d + 1 < col.Count && col[d + 1].Is("(") && col.Skip(d + 2).Any(x => x.K == TK.Word && !x.Is("NULL")))
                    {
                        int de = TSql.Close(col, d + 1);
                        var dv = Scalar(col.GetRange(d + 2, de - d - 3), f);
                        // A default that is not a constant is evaluated once, when the column is
                        // added, and then stored as a constant, so every later insert gets that
                        // same value in this stub. SQL Server evaluates a default such as
                        // GETDATE() or NEWID() again for each inserted row.
                        col.RemoveRange(d + 1, de - d - 1); col.Insert(d + 1, dv == null ? Tok.W("NULL") : dv is string ds ? Tok.S(ds) : new Tok(TK.Num, Values.Text(dv)));
                    }
                    if (ident != null) { int nn = col.FindIndex(x => x.Is("NOT")); if (nn >= 0) col.RemoveRange(nn, 2); col.RemoveAll(x => x.Is("PRIMARY") || x.Is("KEY") || x.Is("AUTOINCREMENT")); }
                    Exec($"ALTER TABLE [{name}] ADD COLUMN " + TSql.Join(col));
                    if (ident != null)
                    {
                        Exec($"UPDATE [{name}] SET [{ident}] = _rowid_");
                        using (var c = Conn.CreateCommand()) { c.CommandText = "INSERT OR REPLACE INTO __identity VALUES (@t, @c)"; c.Parameters.AddWithValue("@t", name); c.Parameters.AddWithValue("@c", ident); c.ExecuteNonQuery(); }
                        Exec($"CREATE TRIGGER IF NOT EXISTS [__ident_{name}] AFTER INSERT ON [{name}] FOR EACH ROW WHEN NEW.[{ident}] IS NULL BEGIN UPDATE [{name}] SET [{ident}] = (SELECT IFNULL(MAX([{ident}]), 0) + 1 FROM [{name}]) WHERE _rowid_ = NEW._rowid_; END");
                    }
                }
                Changed(); return;
            }
            if (t[i].Is("DROP") && t[i + 1].Is("COLUMN"))
            {
                foreach (var c in TSql.SplitCommas(t, i + 2, t.Count)) Exec($"ALTER TABLE [{name}] DROP COLUMN [{c[c.Count - 1].V}]");
                Changed(); return;
            }
            // ALTER COLUMN (SQLite keeps any value in any column), DROP CONSTRAINT, ENABLE/DISABLE TRIGGER: nothing to do
        }

        void Drop(List<Tok> t, Frame f)
        {
            var kind = t[1].U; int i = 2; bool ifExists = false;
            if (i + 1 < t.Count && t[i].Is("IF") && t[i + 1].Is("EXISTS")) { ifExists = true; i += 2; }
            var names = new List<(string name, string table)>();
            foreach (var it in TSql.SplitCommas(t, i, t.Count))
            {
                int k = 0; var n = LastName(it, ref k); string tbl = null;
                if (kind == "INDEX")
                {
                    if (k < it.Count && it[k].Is("ON")) { k++; tbl = LastName(it, ref k); }
                    else if (it.Count >= 3 && it[it.Count - 2].Is(".")) { tbl = it[it.Count - 3].V; }
                }
                names.Add((n, tbl));
            }
            foreach (var (n, tbl) in names)
            {
                switch (kind)
                {
                    case "TABLE":
                        if (!ifExists && !Exists("table", n)) throw new SqlError(3701, $"Cannot drop the table '{n}', because it does not exist or you do not have permission.");
                        Exec($"DROP TABLE IF EXISTS [{n}]"); Exec($"DELETE FROM __identity WHERE tbl = '{n.Replace("'", "''")}'"); break;
                    case "VIEW":
                        if (!ifExists && !Exists("view", n)) throw new SqlError(3701, $"Cannot drop the view '{n}', because it does not exist or you do not have permission.");
                        Exec($"DROP VIEW IF EXISTS [{n}]"); break;
                    case "PROCEDURE": case "PROC": case "FUNCTION": case "TRIGGER":
                        // Any module of that name is removed whatever its kind, so DROP FUNCTION
                        // also removes a procedure of that name in this stub. SQL Server drops
                        // only an object of the kind the statement names.
                        if (!ifExists && !Db.Modules.ContainsKey(n)) throw new SqlError(3701, $"Cannot drop the {kind.ToLowerInvariant()} '{n}', because it does not exist or you do not have permission.");
                        using (var c = Conn.CreateCommand()) { c.CommandText = "DELETE FROM __procs WHERE name = @n"; c.Parameters.AddWithValue("@n", n); c.ExecuteNonQuery(); }
                        break;
                    case "INDEX": Exec($"DROP INDEX IF EXISTS [{tbl}__{n}]"); break;
                    case "TYPE": DropType(n, ifExists); break;
                    case "DATABASE":
                        if (!Srv.Exists(n)) { if (ifExists) break; throw new SqlError(3701, $"Cannot drop the database '{n}', because it does not exist or you do not have permission."); }
                        if (n.Equals(Db.Name, StringComparison.OrdinalIgnoreCase)) throw new SqlError(3702, $"Cannot drop database \"{n}\" because it is currently in use.");
                        if (conns.TryGetValue(n, out var cc)) { cc.c.Dispose(); conns.Remove(n); }
                        Srv.Drop(n); break;
                }
            }
            Changed();
        }

        bool Exists(string type, string name)
        {
            using var c = Conn.CreateCommand();
            c.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = @t AND name = @n COLLATE NOCASE UNION ALL SELECT COUNT(*) FROM temp.sqlite_master WHERE type = @t AND name = @n COLLATE NOCASE";
            c.Parameters.AddWithValue("@t", type); c.Parameters.AddWithValue("@n", name);
            using var r = c.ExecuteReader(); long n = 0; while (r.Read()) n += r.GetInt64(0); return n > 0;
        }

        void Changed() { Db.Reload(Conn); EnsureUdfs(); }

        /// <summary>A name or path of BACKUP/RESTORE: a literal, a name or a variable.</summary>
        static string Operand(Tok x, Frame f) => x.K != TK.Var ? x.V : f.Vars.TryGetValue(x.V, out var v) ? Values.Text(v) : throw new SqlError(137, $"Must declare the scalar variable \"{x.V}\".", 15);

        /// <summary>The file after DISK = (the first device).</summary>
        static string Disk(List<Tok> t, Frame f) { int i = t.FindIndex(x => x.Is("DISK")); return i > 0 && i + 2 < t.Count && t[i + 1].Is("=") ? Operand(t[i + 2], f) : null; }

        void Backup(List<Tok> t, Frame f)
        {
            var db = Operand(t[2], f); var path = Disk(t, f);
            if (path == null) throw new SqlError(3201, "BACKUP needs TO DISK = 'path'.");
            if (!Srv.Exists(db)) throw new SqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
            // An existing backup file is deleted first, so each BACKUP overwrites it in this stub.
            // SQL Server's default, NOINIT, appends the new backup set to the existing media.
            if (File.Exists(path)) File.Delete(path);
            var old = Db.Name; Use(db);
            try { using var c = Conn.CreateCommand(); c.CommandText = "VACUUM INTO @p"; c.Parameters.AddWithValue("@p", path); c.ExecuteNonQuery(); }
            catch (Exception ex) { throw new SqlError(3201, $"Cannot open backup device '{path}'. {ex.Message}"); }
            finally { Use(old); }
            // This message has fixed text in this stub, while SQL Server's message 3014 also gives
            // the number of pages processed, the time taken and the speed.
            W.Message(false, 3014, 0, $"BACKUP DATABASE successfully processed.");
        }

        /// <summary>RESTORE DATABASE x FROM DISK = … [WITH MOVE 'logical' TO 'file' …]: the backup becomes the database's file,
        /// at the file that MOVE gives for its data file, else in the data folder. RESTORE FILELISTONLY: the backup's files.</summary>
        void Restore(List<Tok> t, Frame f)
        {
            var path = Disk(t, f);
            if (path == null || !File.Exists(path)) throw new SqlError(3201, $"Cannot open backup device '{path}'. Operating system error 2(The system cannot find the file specified.).");
            var files = BackupFiles(path);
            if (t[1].Is("FILELISTONLY"))
            {
                var rows = files.Select(x => new object[] { x.name, x.type == 0 ? path : "", x.type == 0 ? "D" : "L", x.type == 0 ? "PRIMARY" : null, x.type == 0 ? new FileInfo(path).Length : 0L, x.id }).ToList();
                Send(new List<string> { "LogicalName", "PhysicalName", "Type", "FileGroupName", "Size", "FileId" },
                    new List<string> { "nvarchar(128)", "nvarchar(260)", "char(1)", "nvarchar(128)", "bigint", "bigint" }, rows, f);
                return;
            }
            var db = Operand(t[2], f); string target = null;
            for (int i = 0; i + 3 < t.Count; i++)
                if (t[i].Is("MOVE") && t[i + 2].Is("TO") && files.Any(x => x.type == 0 && x.name.Equals(Operand(t[i + 1], f), StringComparison.OrdinalIgnoreCase))) target = Operand(t[i + 3], f);
            if (db.Equals(Db.Name, StringComparison.OrdinalIgnoreCase)) throw new SqlError(3101, "Exclusive access could not be obtained because the database is in use.");
            if (conns.TryGetValue(db, out var cc)) { cc.c.Dispose(); conns.Remove(db); }
            Srv.Drop(db);
            if (target == null) File.Copy(path, Srv.FileOf(db));
            else { File.Copy(path, target, true); Srv.Attach(db, target); }
            Srv.Get(db);
            W.Message(false, 3014, 0, "RESTORE DATABASE successfully processed.");
        }

        /// <summary>The files of a backup (file_id, type 0 data / 1 log, logical name); a backup without them has the names
        /// of its file.</summary>
        static List<(long id, long type, string name)> BackupFiles(string path)
        {
            var l = new List<(long, long, string)>();
            try
            {
                using var c = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + path + ";Mode=ReadOnly;Pooling=False"); c.Open();
                using var cmd = c.CreateCommand(); cmd.CommandText = "SELECT file_id, type, name FROM __files ORDER BY file_id";
                using var r = cmd.ExecuteReader(); while (r.Read()) l.Add((r.GetInt64(0), r.GetInt64(1), r.GetString(2)));
            }
            catch (Microsoft.Data.Sqlite.SqliteException ex) when (ex.SqliteErrorCode == 1) { }
            catch (Microsoft.Data.Sqlite.SqliteException) { throw new SqlError(3241, $"The media family on device '{path}' is incorrectly formed. SQL Server cannot process this media family."); }
            if (l.Count == 0) { var n = Path.GetFileNameWithoutExtension(path); l.Add((1, 0, n)); l.Add((2, 1, n + "_log")); }
            return l;
        }

        /// <summary>sp_attach_single_file_db, CREATE DATABASE … FOR ATTACH: the database of an existing file, which stays where it is.</summary>
        void AttachFile(string name, string file)
        {
            if (Srv.Exists(name)) throw new SqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
            if (string.IsNullOrEmpty(file) || !File.Exists(file)) throw new SqlError(5120, $"Unable to open the physical file \"{file}\". Operating system error 2: \"2(The system cannot find the file specified.)\".");
            var head = new byte[16];
            using (var fs = File.OpenRead(file)) fs.Read(head, 0, 16);
            if (System.Text.Encoding.ASCII.GetString(head) != "SQLite format 3\0") throw new SqlError(5172, $"The header for file '{file}' is not a valid database file header.");
            Srv.Attach(name, file); Srv.Get(name);
        }

        /// <summary>CREATE DATABASE x ON [PRIMARY] (… FILENAME = 'file' …) [FOR ATTACH]: the database's file is that file, a new one
        /// or (FOR ATTACH) the existing one.</summary>
        bool CreateDatabaseOn(List<Tok> t, string name)
        {
            int fn = t.FindIndex(x => x.Is("FILENAME"));
            if (fn < 0 || fn + 2 >= t.Count || !t[fn + 1].Is("=") || t[fn + 2].K != TK.Str) return false;
            var file = t[fn + 2].V;
            if (t.Any(x => x.Is("ATTACH"))) { AttachFile(name, file); return true; }
            if (File.Exists(file)) throw new SqlError(5170, $"Cannot create file '{file}' because it already exists. Change the file path or the file name, and retry the operation.");
            File.WriteAllBytes(file, new byte[0]); Srv.Attach(name, file); Srv.Get(name);
            return true;
        }

        /// <summary>ALTER DATABASE x MODIFY NAME = y, MODIFY FILE (NAME = a, NEWNAME = b); other options (SET …) change nothing here.</summary>
        void AlterDatabase(List<Tok> t, int i, Frame f)
        {
            var name = Operand(t[i], f);
            if (!Srv.Exists(name)) throw new SqlError(5011, $"User does not have permission to alter database '{name}', the database does not exist, or the database is not in a state that allows access checks.");
            if (!(i + 2 < t.Count && t[i + 1].Is("MODIFY"))) return;
            if (t[i + 2].Is("NAME") && i + 4 < t.Count)
            {
                var nn = Operand(t[i + 4], f);
                if (Srv.Exists(nn)) throw new SqlError(1801, $"Database '{nn}' already exists. Choose a different database name.");
                if (name.Equals(Db.Name, StringComparison.OrdinalIgnoreCase) || name.Equals("master", StringComparison.OrdinalIgnoreCase) || name.Equals("tempdb", StringComparison.OrdinalIgnoreCase))
                    throw new SqlError(5030, "The database could not be exclusively locked to perform the operation.");
                if (conns.TryGetValue(name, out var cc)) { cc.c.Dispose(); conns.Remove(name); }
                Srv.Rename(name, nn); Srv.Get(nn);
                W.Message(false, 5022, 0, $"The database name '{nn}' has been set.");
                return;
            }
            if (!t[i + 2].Is("FILE")) return;
            int o = t.FindIndex(x => x.Is("NAME")), nw = t.FindIndex(x => x.Is("NEWNAME"));
            if (o < 0 || nw < 0) return;
            string oldName = Operand(t[o + 2], f), newName = Operand(t[nw + 2], f), cur = Db.Name;
            Use(name);
            try
            {
                using var c = Conn.CreateCommand(); c.CommandText = "UPDATE __files SET name = @n WHERE name = @o";
                c.Parameters.AddWithValue("@n", newName); c.Parameters.AddWithValue("@o", oldName);
                if (c.ExecuteNonQuery() == 0) throw new SqlError(5041, $"MODIFY FILE failed. File '{oldName}' does not exist.");
            }
            finally { Use(cur); }
            W.Message(false, 5021, 0, $"The file name '{newName}' has been set.");
        }

        // ---------------- functions of the SQLite connection that read the session ----------------

        public object ObjectId(string name, string type)
        {
            if (name == null) return null;
            var n = name.Replace("[", "").Replace("]", "");
            if (n.StartsWith("tempdb..") || n.StartsWith("tempdb.dbo.")) { n = n.Substring(n.LastIndexOf('.') + 1); return Exists("table", n) ? (object)(long)Database.ObjectId(n) : null; }
            n = n.Split('.').Last();
            if (!Db.ObjectTypes.TryGetValue(n, out var ot)) return null;
            if (type != null && !type.Trim().Equals(ot, StringComparison.OrdinalIgnoreCase) && !(type.Trim() == "P" && ot == "P")) return null;
            return (long)Database.ObjectId(n);
        }

        public object ColLength(string table, string col)
        {
            if (table == null || col == null) return null;
            var tn = table.Replace("[", "").Replace("]", "").Split('.').Last();
            using var c = Conn.CreateCommand(); c.CommandText = "SELECT type FROM pragma_table_info(@t) WHERE name = @c COLLATE NOCASE";
            c.Parameters.AddWithValue("@t", tn); c.Parameters.AddWithValue("@c", col);
            var type = c.ExecuteScalar() as string;
            if (type == null) return null;
            var ci = Values.FromDecl("", type);
            if (ci == null) return 8L;
            // In this stub a decimal or numeric column always gives 9 whatever its precision, and
            // every date or time type gives 8. SQL Server's COL_LENGTH gives 5, 9, 13 or 17 bytes
            // depending on precision, and, for example, 3 for date.
            return ci.T switch { WT.Int => 4L, WT.BigInt => 8L, WT.Bit => 1L, WT.SmallInt => 2L, WT.TinyInt => 1L, WT.Guid => 16L, WT.DateTime => 8L, WT.Decimal => 9L, WT.Float => 8L, _ => ci.Max ? -1L : (long)(TSql.TypeBase(type).StartsWith("n") ? ci.Prec * 2 : ci.Prec) };
        }

        public string AppLockMode(string resource) => resource == null ? null : Srv.AppLockMode(this, resource);

        public object ColName(object id, object col)
        {
            if (id == null || col == null) return null;
            var tn = Db.ObjectTypes.Keys.FirstOrDefault(k => Database.ObjectId(k) == Convert.ToInt32(id));
            if (tn == null) return null;
            using var c = Conn.CreateCommand(); c.CommandText = "SELECT name FROM pragma_table_info(@t) WHERE cid = @c - 1";
            c.Parameters.AddWithValue("@t", tn); c.Parameters.AddWithValue("@c", Convert.ToInt64(col)); return c.ExecuteScalar();
        }

        public object IdentCurrent(string table)
        {
            var tn = table?.Replace("[", "").Replace("]", "").Split('.').Last();
            if (tn == null || !Db.Identity.TryGetValue(tn, out var col)) return null;
            // The current maximum of the identity column is returned. After the top rows are
            // deleted, or on an empty table (null here), this differs from SQL Server's
            // IDENT_CURRENT, which returns the last value generated, or the seed if none has been.
            using var c = Conn.CreateCommand(); c.CommandText = $"SELECT MAX([{col}]) FROM [{tn}]"; return c.ExecuteScalar();
        }
    }
}

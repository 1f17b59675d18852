// Stand-in for Microsoft SQL Server: one client connection. Answers the TDS requests and runs the
// T-SQL statements on the SQLite file of the current database (variables, procedures, functions,
// transactions, catalog and server-level statements).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves one client connection. Run answers prelogin and login, then loops reading TDS
    /// messages and dispatches SQL batches, RPC calls, transaction-manager and bulk-load requests
    /// under Gate. Statements from Parser run through ExecStmt against a Frame of variables: Prep
    /// rewrites the tokens for SQLite, Command binds variables and server values as parameters,
    /// Query runs them, and Send or Affected write the result and done tokens into W, which Flush
    /// sends. Transactions are counted in tranCount and take SQLite's write lock only at the first
    /// write; a reset, a rollback or the end of the connection releases them.
    /// </summary>
    class Frame
    {
        public Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> TableVars = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public bool InProc; public int Depth;
    }

    class ReturnSignal : Exception { public object Value; }
    class LoopSignal : Exception { public bool Break; }

    class Arg { public string Name; public object Value; public bool Default; public string OutVar; public bool Output; }

    partial class Session
    {
        readonly Server Srv; readonly TdsConnection Tds;
        public Database Db; public SqliteConnection Conn; public string User = "sa", App = "";
        public SqlError LastError;
        readonly Dictionary<string, (SqliteConnection c, int ver)> conns = new Dictionary<string, (SqliteConnection, int)>(StringComparer.OrdinalIgnoreCase);
        int tranCount; bool tranPending; Database tranDb; long tranId; object identity; long rowcount; bool nocount, browse, fmtOnly; string loginDb;
        TokenWriter W = new TokenWriter();
        readonly Dictionary<int, (string decl, string sql)> prepared = new Dictionary<int, (string, string)>();
        int nextHandle = 1;
        static readonly bool Verbose = Environment.GetEnvironmentVariable("SQLSTUB_LOG") == "1";

        /// <summary>Held while a request runs; a NOLOCK read of another session runs on this session's connection under it.</summary>
        public readonly object Gate = new object();

        public Session(Server srv, Stream s) { Srv = srv; Tds = new TdsConnection(s); }
        public List<string> Names() => Srv.Names();

        void Flush() { Tds.Send(4, W.ToArray()); W = new TokenWriter(); }

        public void Run()
        {
            try
            {
                var m = Tds.Read();
                if (m.Type == 0x12) { Tds.Send(4, SqlServerStandIn.Tds.PreLoginResponse()); m = Tds.Read(); }
                if (m.Type != 0x10) return;
                var (db, user, app, ps) = SqlServerStandIn.Tds.ParseLogin(m.Data);
                if (string.IsNullOrEmpty(db)) db = "master";
                User = string.IsNullOrEmpty(user) ? "sa" : user; App = app;
                if (!Srv.Exists(db) && !Srv.AutoCreate)
                {
                    W.Message(true, 4060, 11, $"Cannot open database \"{db}\" requested by the login. The login failed.");
                    W.Message(true, 18456, 14, $"Login failed for user '{User}'.");
                    W.Done(0xFD, TokenWriter.Error, 0); Flush(); return;
                }
                loginDb = db; Use(db);
                W.EnvChange(1, Db.Name, "master");
                W.Message(false, 5701, 0, $"Changed database context to '{Db.Name}'.");
                W.EnvChangeBytes(7, SqlServerStandIn.Tds.Collation, new byte[0]);
                W.EnvChange(2, "us_english", "");
                W.LoginAck();
                ps = Math.Max(512, Math.Min(32767, ps == 0 ? 4096 : ps));
                W.EnvChange(4, ps.ToString(), "4096");
                W.Done(0xFD, 0, 0, 0); Flush();
                Tds.PacketSize = ps;
                Log($"login {User} to {Db.Name} ({App})");
                while (true)
                {
                    m = Tds.Read();
                    if ((m.Status & 0x08) != 0) Reset();
                    lock (Gate) switch (m.Type)
                    {
                        case 0x01:
                            {
                                var r = new TdsReader(m.Data); r.SkipAllHeaders();
                                Batch(Encoding.Unicode.GetString(m.Data, r.P, m.Data.Length - r.P)); break;
                            }
                        case 0x03: Rpc(SqlServerStandIn.Tds.ParseRpc(m.Data)); break;
                        case 0x0E: TransactionManager(m.Data); break;
                        case 0x07: BulkLoad(m.Data); break;
                        case 0x06: W.Done(0xFD, TokenWriter.Attn, 0); Flush(); break;
                        default: W.Message(true, 50000, 16, $"Request type {m.Type} is not supported by the stand-in."); W.Done(0xFD, TokenWriter.Error, 0); Flush(); break;
                    }
                }
            }
            catch (EndOfStreamException) { }
            catch (IOException) { }
            catch (Exception ex) { Console.Error.WriteLine("session: " + ex); }
            finally
            {
                try { if (tranCount > 0) Exec("ROLLBACK"); } catch { }
                EndTran();
                Srv.ReleaseAll(this, false);
                foreach (var c in conns.Values) c.c.Dispose();
            }
        }

        static void Log(string s) { if (Verbose) Console.Error.WriteLine(s); }

        void Reset()
        {
            if (tranCount > 0) { try { Exec("ROLLBACK"); } catch { } tranCount = 0; EndTran(); }
            Srv.ReleaseAll(this, false); nocount = browse = fmtOnly = false; LastError = null;
            if (!Db.Name.Equals(loginDb, StringComparison.OrdinalIgnoreCase)) Use(loginDb);
            try { Exec("SELECT 1"); foreach (var n in TempTables()) Exec($"DROP TABLE temp.[{n}]"); } catch { }
        }

        List<string> TempTables()
        {
            var l = new List<string>();
            using var cmd = Conn.CreateCommand(); cmd.CommandText = "SELECT name FROM temp.sqlite_master WHERE type = 'table' AND name <> '__databases'";
            using var r = cmd.ExecuteReader(); while (r.Read()) l.Add(r.GetString(0));
            return l;
        }

        void Use(string name)
        {
            Db = Srv.Get(name);
            if (!conns.TryGetValue(name, out var c))
            {
                var conn = new SqliteConnection("Data Source=" + Db.Path + ";Pooling=False;Default Timeout=30");
                conn.Open();
                using (var cmd = conn.CreateCommand()) { cmd.CommandText = "PRAGMA busy_timeout=30000; PRAGMA foreign_keys=ON;"; cmd.ExecuteNonQuery(); }
                Builtins.Register(conn, this);
                using (var cmd = conn.CreateCommand()) { cmd.CommandText = Builtins.CatalogViews; cmd.ExecuteNonQuery(); }
                c = (conn, -1); conns[name] = c;
            }
            Conn = c.c;
            EnsureUdfs();
        }

        /// <summary>Registers the scalar functions of the database on this connection when the catalog changed,
        /// also by another session: each batch and call checks first.</summary>
        void EnsureUdfs()
        {
            if (Db == null || !conns.TryGetValue(Db.Name, out var c) || c.ver == Db.Version) return;
            foreach (var m in Db.Modules.Values.Where(x => x.Type == "FN").ToList())
            {
                var mod = m; Conn.CreateFunction(mod.Name, (object[] a) => CallScalar(mod, a), false);
            }
            conns[Db.Name] = (c.c, Db.Version);
        }

        void Exec(string sql) { using var cmd = Conn.CreateCommand(); cmd.CommandText = sql; cmd.ExecuteNonQuery(); }

        // ---------------- requests ----------------

        void Batch(string sql)
        {
            if (InsertBulk(sql)) return;
            Log("batch: " + sql);
            DropTableFunctions(); EnsureUdfs();
            var f = new Frame(); bool err = false;
            try { foreach (var s in Parser.Batch(sql)) ExecStmt(s, f); }
            catch (ReturnSignal) { }
            catch (Exception ex) { err = true; ReportError(ex, sql); }
            W.Final(0xFD, err); Flush();
        }

        void ReportError(Exception ex, string sql)
        {
            var e = SqlError.From(ex is LoopSignal ? new SqlError(135, "Cannot use a BREAK statement outside the scope of a WHILE statement.") : ex);
            LastError = e;
            W.Message(true, e.Number, e.Class, e.Message, "", 1, e.State);
            Console.Error.WriteLine($"error {e.Number}: {e.Message}\n   in: {Shorten(sql)}");
        }

        static string Shorten(string s) { s = (s ?? "").Replace("\r", " ").Replace("\n", " "); return s.Length > 400 ? s.Substring(0, 400) + "..." : s; }

        void Rpc(List<RpcRequest> reqs)
        {
            DropTableFunctions(); EnsureUdfs();
            for (int k = 0; k < reqs.Count; k++)
            {
                if (k > 0) W.MoreAfterLast();
                var q = reqs[k]; bool err = false; int ret = 0;
                var outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                string name = q.Proc ?? q.ProcId switch { 10 => "sp_executesql", 11 => "sp_prepare", 12 => "sp_execute", 13 => "sp_prepexec", 15 => "sp_unprepare", _ => "proc" + q.ProcId };
                Log($"rpc: {name} " + string.Join(", ", q.Params.Select(p => $"{p.Name}={Values.Text(p.Value)}")));
                try
                {
                    var ps = q.Params; string pn(int i) => ps.Count > i ? Values.Text(ps[i].Value) : null;
                    var f = new Frame { InProc = true };
                    switch (name.ToLowerInvariant().Replace("sys.", "").Replace("dbo.", ""))
                    {
                        case "sp_executesql":
                            RunSql(pn(0), pn(1), ps.Skip(2).Select(ToArg).ToList(), f, outs); break;
                        case "sp_prepexec":
                            { int h = nextHandle++; prepared[h] = (pn(1), pn(2)); outs[ps[0].Name] = h; RunSql(pn(2), pn(1), ps.Skip(3).Select(ToArg).ToList(), f, outs); break; }
                        case "sp_prepare":
                            { int h = nextHandle++; prepared[h] = (pn(1), pn(2)); outs[ps[0].Name] = h; break; }
                        case "sp_execute":
                            { var pr = prepared[Convert.ToInt32(ps[0].Value)]; RunSql(pr.sql, pr.decl, ps.Skip(1).Select(ToArg).ToList(), f, outs); break; }
                        case "sp_unprepare": prepared.Remove(Convert.ToInt32(ps[0].Value)); break;
                        default:
                            {
                                var r = CallProc(name, ps.Select(ToArg).ToList(), f);
                                ret = r.ret; foreach (var o in r.outs) outs[o.Key] = o.Value; break;
                            }
                    }
                }
                catch (Exception ex) { err = true; ReportError(ex, name == "sp_executesql" && q.Params.Count > 0 ? Values.Text(q.Params[0].Value) : name); }
                if (!err)
                {
                    W.ReturnStatus(ret);
                    for (int i = 0; i < q.Params.Count; i++)
                    {
                        var p = q.Params[i]; if (!p.Output) continue;
                        outs.TryGetValue(p.Name, out var v);
                        var ci = Values.FromDecl(p.Name, p.SqlType) ?? new ColInfo(p.Name, WT.NVarChar) { Max = true };
                        W.ReturnValue(i, p.Name, ci, v);
                    }
                }
                W.Final(0xFE, err);
            }
            Flush();
        }

        // A parameter name matches as SQL Server compares names: trailing blanks ('@Ngay ') do not count.
        static Arg ToArg(RpcParam p) => new Arg { Name = string.IsNullOrEmpty(p.Name) ? null : p.Name.TrimEnd(), Value = Values.ToSqlite(p.Value), Default = p.Default, Output = p.Output };

        /// <summary>sp_executesql: the statement runs with the declared parameters as its variables.</summary>
        void RunSql(string sql, string decl, List<Arg> args, Frame f, Dictionary<string, object> outs)
        {
            var defs = string.IsNullOrWhiteSpace(decl) ? new List<ParamDef>() : Parser.Params(TSql.Tokenize(decl), 0, TSql.Tokenize(decl).Count);
            for (int i = 0; i < defs.Count; i++)
            {
                var d = defs[i];
                var a = args.FirstOrDefault(x => d.Name.Equals(x.Name, StringComparison.OrdinalIgnoreCase)) ?? (i < args.Count && args[i].Name == null ? args[i] : null);
                f.Types[d.Name] = d.Type;
                if (BindTable(f, d.Name, d.Type, a == null || a.Default ? null : a.Value)) continue;
                f.Vars[d.Name] = a == null || a.Default ? (d.Default != null ? Scalar(d.Default, f) : null) : Values.Coerce(d.Type, a.Value);
            }
            var savedSet = (nocount, browse, fmtOnly); // SET options of the call end with it, as SQL Server's do
            try { foreach (var s in Parser.Batch(sql ?? "")) ExecStmt(s, f); }
            catch (ReturnSignal) { }
            finally { (nocount, browse, fmtOnly) = savedSet; }
            foreach (var d in defs.Where(x => x.Output)) outs[d.Name] = f.Vars[d.Name];
        }

        void TransactionManager(byte[] data)
        {
            var r = new TdsReader(data); r.SkipAllHeaders(); int type = r.U16(); bool err = false;
            try
            {
                switch (type)
                {
                    case 5: r.U8(); if (!r.End) r.BVarChar(); BeginTran(); break;
                    case 7: { var n = r.End ? "" : r.BVarChar(); byte fl = r.End ? (byte)0 : r.U8(); if (tranCount > 1) tranCount = 1; Commit(); if ((fl & 1) != 0) BeginTran(); break; }
                    case 8: { var n = r.End ? "" : r.BVarChar(); byte fl = r.End ? (byte)0 : r.U8(); Rollback(string.IsNullOrEmpty(n) ? null : n); if ((fl & 1) != 0) BeginTran(); break; }
                    case 9: Write(); Exec($"SAVEPOINT [{r.BVarChar()}]"); break;
                    // Only begin, commit, rollback and save requests are handled here; the other
                    // transaction-manager requests, which SQL Server uses for distributed
                    // transactions, give error 50000.
                    default: throw new SqlError(50000, "Distributed transactions are not supported by the stand-in.");
                }
            }
            catch (Exception ex) { err = true; ReportError(ex, "transaction request " + type); }
            W.Final(0xFD, err); Flush();
        }

        // ---------------- transactions ----------------

        byte[] Descriptor => BitConverter.GetBytes(tranId);

        void BeginTran()
        {
            // SQLite locks the whole file: a transaction takes the write lock before its first write (Write) and
            // waits for it, so two transactions that read and then write cannot dead-lock (SQL Server locks rows);
            // reads before it do not wait for another session's writer, as SQL Server's committed reads do not.
            if (tranCount == 0) { tranPending = true; tranId++; W.EnvChangeBytes(8, Descriptor, new byte[0]); }
            tranCount++;
        }

        /// <summary>Before a statement that writes: the open transaction takes SQLite's write lock.</summary>
        void Write()
        {
            if (tranPending) { tranPending = false; Exec("BEGIN IMMEDIATE"); (tranDb = Db).Writer = this; }
        }

        void Commit()
        {
            if (tranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--tranCount == 0) { if (!tranPending) Exec("COMMIT"); EndTran(); W.EnvChangeBytes(9, new byte[0], Descriptor); Srv.ReleaseAll(this, true); }
        }

        void EndTran()
        {
            tranPending = false;
            if (tranDb != null && tranDb.Writer == this) tranDb.Writer = null;
            tranDb = null;
        }

        readonly HashSet<string> savepoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        void Rollback(string name)
        {
            if (name != null && savepoints.Contains(name)) { Exec($"ROLLBACK TO [{name}]"); return; }
            if (tranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (!tranPending) Exec("ROLLBACK"); tranCount = 0; EndTran(); savepoints.Clear();
            W.EnvChangeBytes(10, new byte[0], Descriptor); Srv.ReleaseAll(this, true);
        }

        // ---------------- statements ----------------

        void ExecStmt(Stmt s, Frame f)
        {
            switch (s)
            {
                case BlockS b: foreach (var x in b.Body) ExecStmt(x, f); break;
                case IfS i:
                    if (Truth(i.Cond, f)) ExecStmt(i.Then, f); else if (i.Else != null) ExecStmt(i.Else, f);
                    break;
                case WhileS w:
                    for (int guard = 0; Truth(w.Cond, f); guard++)
                    {
                        // The loop stops with error 50000 after ten million iterations, whereas
                        // SQL Server sets no such limit on a WHILE loop.
                        if (guard > 10_000_000) throw new SqlError(50000, "WHILE loop runs too long.");
                        try { ExecStmt(w.Body, f); } catch (LoopSignal ls) { if (ls.Break) break; }
                    }
                    break;
                case TryS t:
                    try { ExecStmt(t.Try, f); }
                    catch (Exception ex) when (!(ex is ReturnSignal) && !(ex is LoopSignal))
                    {
                        LastError = SqlError.From(ex);
                        if (tranCount > 0 && ex is SqliteException) { }
                        ExecStmt(t.Catch, f);
                    }
                    break;
                case SimpleS ss: Simple(ss, f); break;
            }
        }

        bool Truth(List<Tok> cond, Frame f)
        {
            var t = new List<Tok> { Tok.W("CASE"), Tok.W("WHEN") }; t.AddRange(cond); t.AddRange(new[] { Tok.W("THEN"), new Tok(TK.Num, "1"), Tok.W("ELSE"), new Tok(TK.Num, "0"), Tok.W("END") });
            return Convert.ToInt64(Scalar(t, f) ?? 0L) == 1;
        }

        object Scalar(List<Tok> expr, Frame f)
        {
            var t = new List<Tok> { Tok.W("SELECT") }; t.AddRange(expr);
            var r = Query(t, f);
            return r.rows.Count > 0 && r.rows[0].Length > 0 ? r.rows[0][0] : null;
        }

        /// <summary>Tokens ready for SQLite: server variables, table variables, then the T-SQL rewrite.</summary>
        List<Tok> Prep(List<Tok> src, Frame f)
        {
            src = TableFunctions(new List<Tok>(src), f);
            var t = new List<Tok>(src.Count);
            for (int i = 0; i < src.Count; i++)
            {
                var x = src[i];
                if (x.K == TK.Word && x.V.StartsWith("@@"))
                {
                    switch (x.U)
                    {
                        case "@@ROWCOUNT": t.Add(new Tok(TK.Var, "@__rowcount")); break;
                        case "@@IDENTITY": t.Add(new Tok(TK.Var, "@__identity")); break;
                        case "@@ERROR": t.Add(new Tok(TK.Var, "@__error")); break;
                        case "@@TRANCOUNT": t.Add(new Tok(TK.Num, tranCount.ToString())); break;
                        case "@@VERSION": t.Add(Tok.S("Microsoft SQL Server 2017 (RTM) - 14.0.3100.1 (X64) - stand-in over SQLite")); break;
                        case "@@SERVERNAME": t.Add(Tok.S(Environment.MachineName)); break;
                        case "@@LANGUAGE": t.Add(Tok.S("us_english")); break;
                        // These are fixed: @@SPID is always 51, @@FETCH_STATUS always -1 and
                        // @@LANGUAGE always us_english, and any other @@ function not listed gives
                        // 0. In SQL Server, @@SPID is the session's own id and @@FETCH_STATUS
                        // reports the last cursor fetch.
                        case "@@SPID": t.Add(new Tok(TK.Num, "51")); break;
                        case "@@DATEFIRST": t.Add(new Tok(TK.Num, "7")); break;
                        case "@@FETCH_STATUS": t.Add(new Tok(TK.Num, "-1")); break;
                        default: t.Add(new Tok(TK.Num, "0")); break;
                    }
                    continue;
                }
                // SCOPE_IDENTITY() reads the same last identity as @@IDENTITY here, whereas in SQL
                // Server it leaves out values inserted in other scopes, such as triggers.
                if ((x.Is("SCOPE_IDENTITY") || x.Is("DB_NAME")) && i + 2 < src.Count && src[i + 1].Is("(") && src[i + 2].Is(")"))
                { t.Add(x.Is("DB_NAME") ? Tok.S(Db.Name) : new Tok(TK.Var, "@__identity")); i += 2; continue; }
                if (x.K == TK.Var && f.TableVars.Contains(x.V)) { t.Add(new Tok(TK.Ident, x.V)); continue; }
                t.Add(x);
            }
            return Applies(Pivots(TSql.Rewrite(t, InlineFunction), f), f);
        }

        Tok[] InlineFunction(string name)
        {
            if (!Db.Modules.TryGetValue(name, out var m) || m.Type != "IF") return null;
            Parser.Module(m); return m.Inline.ToArray();
        }

        SqliteCommand Command(List<Tok> t, Frame f)
        {
            var cmd = Conn.CreateCommand();
            cmd.CommandText = TSql.Join(t);
            foreach (var v in t.Where(x => x.K == TK.Var).Select(x => x.V).Distinct())
            {
                object val;
                switch (v.ToLowerInvariant())
                {
                    case "@__rowcount": val = rowcount; break;
                    case "@__identity": val = identity; break;
                    case "@__error": val = (long)(LastError?.Number ?? 0); break;
                    default:
                        if (!f.Vars.TryGetValue(v, out val)) throw new SqlError(137, $"Must declare the scalar variable \"{v}\".", 15);
                        break;
                }
                cmd.Parameters.AddWithValue(v, val ?? DBNull.Value);
            }
            if (t.Any(x => x.K == TK.Word && (x.Is("sys_databases") || x.Is("sysdatabases") || x.Is("__databases")))) RefreshDatabases();
            Log("  sqlite: " + cmd.CommandText);
            return cmd;
        }

        void RefreshDatabases()
        {
            Exec("DELETE FROM temp.__databases");
            var names = Names();
            for (int i = 0; i < names.Count; i++)
            {
                using var cmd = Conn.CreateCommand();
                // Every database row gets the same fixed creation date, ONLINE state and
                // compatibility level 140, whereas SQL Server reports each database's own values.
                cmd.CommandText = "INSERT INTO temp.__databases VALUES (@n, @i, @i, 'ONLINE', 0, '2000-01-01 00:00:00.000', '2000-01-01 00:00:00.000', @p, 140)";
                cmd.Parameters.AddWithValue("@n", names[i]); cmd.Parameters.AddWithValue("@i", i + 1); cmd.Parameters.AddWithValue("@p", Srv.PhysicalOf(names[i]));
                cmd.ExecuteNonQuery();
            }
        }

        List<(string table, string column, bool key, bool identity, bool nullable)> lastSchema;

        (List<string> names, List<string> decls, List<object[]> rows, int affected) Query(List<Tok> src, Frame f, bool prepped = false)
        {
            // A NOLOCK read sees the rows of the transaction that writes, as SQL Server's READ UNCOMMITTED does: it runs on
            // that session's connection. A write (prepped, its function tables made on this connection) stays on its own.
            if (!prepped && Db.Writer is Session w && w.Conn != Conn && w.Db == Db && src.Any(x => x.Is("NOLOCK")))
                lock (w.Gate) { var own = Conn; Conn = w.Conn; try { return Query(src, f, prepped); } finally { Conn = own; } }
            var t = prepped ? src : Prep(src, f);
            using var cmd = Command(t, f);
            using var r = cmd.ExecuteReader();
            var rows = new List<object[]>(); var names = new List<string>(); var decls = new List<string>();
            int n = r.FieldCount;
            lastSchema = null; List<string> full = null;
            if ((browse || fmtOnly) && n > 0) // identity and nullability: browse mode, and SqlBulkCopy's FMTONLY query
            {
                try { full = FullDecls(r); } catch (Exception ex) { Log("decls: " + ex.Message); }
                try
                {
                    lastSchema = new List<(string, string, bool, bool, bool)>();
                    foreach (System.Data.DataRow sr in r.GetSchemaTable().Rows)
                    {
                        string tbl = sr["BaseTableName"] as string, col = sr["BaseColumnName"] as string;
                        bool key = sr["IsKey"] is bool k && k, nul = !(sr["AllowDBNull"] is bool an) || an;
                        bool ident = tbl != null && col != null && Db.Identity.TryGetValue(tbl, out var ic) && ic.Equals(col, StringComparison.OrdinalIgnoreCase);
                        lastSchema.Add((tbl, col, key, ident, nul)); Log($"  schema {tbl}.{col} key={key} ident={ident} null={nul}");
                    }
                }
                catch (Exception ex) { Log("schema: " + ex.Message); lastSchema = null; }
            }
            var unnamed = Unnamed(t);
            for (int i = 0; i < n; i++) names.Add(unnamed != null && i < unnamed.Count && unnamed[i] ? "" : r.GetName(i));
            while (r.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                if (rows.Count == 0) for (int i = 0; i < n; i++) decls.Add(SafeDecl(r, i));
                rows.Add(row);
            }
            if (decls.Count == 0) for (int i = 0; i < n; i++) decls.Add(SafeDecl(r, i));
            if (full != null) decls = full;
            var hints = TypeHints(t);
            for (int i = 0; i < n && i < hints.Count; i++)
                if (hints[i] != null && (decls[i] == "" || decls[i] == "INTEGER" || decls[i] == "REAL" || decls[i] == "TEXT" || decls[i] == "BLOB")) decls[i] = hints[i];
            int affected = r.RecordsAffected;
            r.Close();
            return (names, decls, rows, n > 0 ? rows.Count : affected);
        }

        /// <summary>Types of select items that are a CAST or CONVERT (SQLite keeps no type for expressions).</summary>
        static List<string> TypeHints(List<Tok> t)
        {
            var l = new List<string>();
            int j = 0, d0 = 0;
            for (; j < t.Count; j++) { if (t[j].Is("(")) d0++; else if (t[j].Is(")")) d0--; else if (d0 == 0 && t[j].Is("SELECT")) break; }
            if (j >= t.Count) return l;
            j++; if (j < t.Count && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) j++;
            int d = 0, e = j;
            for (; e < t.Count; e++) { if (t[e].Is("(")) d++; else if (t[e].Is(")")) d--; else if (d == 0 && (t[e].Is("FROM") || t[e].Is("WHERE") || t[e].Is("UNION") || t[e].Is("ORDER") || t[e].Is("GROUP") || t[e].Is("LIMIT"))) break; }
            foreach (var it0 in TSql.SplitCommas(t, j, e))
            {
                var it = it0; if (it.Count > 2 && it[it.Count - 2].Is("AS")) it = it.GetRange(0, it.Count - 2);
                else if (it.Count > 2 && it[it.Count - 1].IsName && it[it.Count - 2].Is(")")) it = it.GetRange(0, it.Count - 1);
                string h = null;
                if (it.Count > 3 && it[1].Is("(") && TSql.Close(it, 1) == it.Count)
                {
                    if ((it[0].Is("tsql_convert") || it[0].Is("tsql_try_convert")) && it[2].K == TK.Str) h = it[2].V;
                    else if ((it[0].Is("tsql_cast") || it[0].Is("tsql_try_cast")) && it[it.Count - 2].K == TK.Str) h = it[it.Count - 2].V;
                }
                l.Add(h);
            }
            return l;
        }

        /// <summary>Select items with no name of their own (expressions without AS, literals, variables): SQL Server
        /// sends them with an empty name, where SQLite names them by their text. Null when the list has a *.</summary>
        static List<bool> Unnamed(List<Tok> t)
        {
            int j = 0, d0 = 0;
            for (; j < t.Count; j++) { if (t[j].Is("(")) d0++; else if (t[j].Is(")")) d0--; else if (d0 == 0 && t[j].Is("SELECT")) break; }
            if (j >= t.Count) return null;
            j++; if (j < t.Count && (t[j].Is("DISTINCT") || t[j].Is("ALL"))) j++;
            int d = 0, e = j;
            for (; e < t.Count; e++) { if (t[e].Is("(")) d++; else if (t[e].Is(")")) { if (d == 0) break; d--; } else if (d == 0 && (t[e].Is("FROM") || t[e].Is("WHERE") || t[e].Is("UNION") || t[e].Is("ORDER") || t[e].Is("GROUP") || t[e].Is("LIMIT") || t[e].Is(";"))) break; }
            var l = new List<bool>();
            foreach (var it in TSql.SplitCommas(t, j, e))
            {
                if (it.Count == 0 || it[it.Count - 1].Is("*")) return null;
                bool named = it.Count >= 2 && it[it.Count - 2].Is("AS") || it.Count == 1 && it[0].IsName || it.Count == 3 && it[0].IsName && it[1].Is(".") && it[2].IsName
                    || it.Count >= 2 && it[it.Count - 1].IsName && !TSql.Keywords.Contains(it[it.Count - 1].V) && !it[it.Count - 1].Is("NULL")
                       && !(it[it.Count - 2].K == TK.Op && !it[it.Count - 2].Is(")"));
                l.Add(!named);
            }
            return l;
        }

        static string SafeDecl(SqliteDataReader r, int i) { try { return r.GetDataTypeName(i); } catch { return ""; } }

        byte DoneToken(Frame f) => (byte)(f.InProc ? 0xFF : 0xFD);

        List<object[]> captured; // INSERT ... EXEC: the procedure's result rows go to the table, not to the client

        void Send(List<string> names, List<string> decls, List<object[]> rows, Frame f)
        {
            if (captured != null) { captured.AddRange(rows); rowcount = rows.Count; return; }
            var cols = names.Select((n, i) => Values.Column(n, decls[i], rows, i)).ToList();
            var schema = lastSchema;
            if (schema != null && schema.Count == cols.Count)
                for (int i = 0; i < cols.Count; i++)
                {
                    var sc = schema[i]; var c = cols[i];
                    c.BaseTable = sc.table; c.BaseColumn = sc.column; c.Key = sc.key;
                    c.Flags = (ushort)(sc.identity ? 0x10 : (sc.nullable ? 0x01 : 0) | (sc.table != null ? 0x08 : 0));
                }
            W.ColMetadata(cols);
            if (browse && schema != null && schema.Count == cols.Count) W.BrowseInfo(cols);
            if (fmtOnly) rows = new List<object[]>();
            foreach (var row in rows) W.Row(cols, row);
            W.Done(DoneToken(f), (ushort)(TokenWriter.More | (nocount ? 0 : TokenWriter.Count)), rows.Count);
            rowcount = rows.Count;
        }

        void Affected(int n, Frame f, string verb = "INSERT")
        {
            rowcount = Math.Max(0, n);
            ushort cur = verb switch { "UPDATE" => 0xC5, "DELETE" => 0xC4, "SELECT" => 0xC1, _ => 0xC3 };
            W.Done(DoneToken(f), (ushort)(TokenWriter.More | (nocount ? 0 : TokenWriter.Count)), rowcount, cur);
        }
    }
}

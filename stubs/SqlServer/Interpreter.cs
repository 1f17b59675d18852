// Stand-in for Microsoft SQL Server: T-SQL batches split into statements (IF/ELSE, BEGIN/END, WHILE,
// TRY/CATCH), and the statement parser for stored procedures and functions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServerStandIn
{
    abstract class Stmt { }
    class SimpleS : Stmt { public List<Tok> T; public string Src; public override string ToString() => TSql.Join(T); }
    class IfS : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
    class WhileS : Stmt { public List<Tok> Cond; public Stmt Body; }
    class BlockS : Stmt { public List<Stmt> Body = new List<Stmt>(); }
    class TryS : Stmt { public BlockS Try, Catch; }

    class Parser
    {
        readonly List<Tok> t; readonly string src; int p;
        public Parser(List<Tok> toks, string source) { t = toks; src = source; }

        /// <summary>A batch; a procedure's name as its first word runs the procedure (as EXEC does).</summary>
        public static List<Stmt> Batch(string sql)
        {
            var l = new Parser(TSql.Tokenize(sql), sql).All();
            if (l.Count > 0 && l[0] is SimpleS s && s.T.Count > 0 && s.T[0].IsName && !s.T[0].V.StartsWith("@") && !Starters.Contains(s.T[0].V) && !Verbs.Contains(s.T[0].V))
                s.T.Insert(0, Tok.W("EXEC"));
            return l;
        }

        static readonly HashSet<string> Verbs = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "WITH","SAVE","BACKUP","RESTORE","DENY","REVOKE","DBCC","CHECKPOINT","OPEN","FETCH","CLOSE","DEALLOCATE","KILL","SHUTDOWN","RECONFIGURE" };
        public static List<Stmt> Batch(List<Tok> toks, string sql) => new Parser(toks, sql).All();

        List<Stmt> All()
        {
            var l = new List<Stmt>();
            // GO is skipped here as a separator between statements, unlike SQL Server, where GO is
            // a client tool's batch separator that the server rejects as a syntax error.
            while (p < t.Count) { if (t[p].Is(";")) { p++; continue; } if (t[p].Is("GO")) { p++; continue; } l.Add(Statement()); }
            return l;
        }

        bool At(string w, int o = 0) => p + o < t.Count && t[p + o].Is(w);

        static readonly HashSet<string> Starters = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT","INSERT","UPDATE","DELETE","SET","DECLARE","IF","ELSE","BEGIN","END","WHILE","RETURN","EXEC","EXECUTE","PRINT","CREATE",
            "ALTER","DROP","TRUNCATE","USE","COMMIT","ROLLBACK","RAISERROR","THROW","MERGE","BREAK","CONTINUE","GRANT","WAITFOR","GO","BACKUP","RESTORE" };

        Stmt Statement()
        {
            if (At("BEGIN"))
            {
                if (At("TRAN", 1) || At("TRANSACTION", 1) || At("DISTRIBUTED", 1)) return Simple();
                if (At("TRY", 1))
                {
                    p += 2; var tr = new TryS { Try = BlockUntil("TRY") };
                    // A TRY block with no CATCH block after it gets an empty catch here, while SQL
                    // Server rejects a BEGIN TRY that is not followed at once by BEGIN CATCH as a
                    // syntax error.
                    if (At("BEGIN") && At("CATCH", 1)) { p += 2; tr.Catch = BlockUntil("CATCH"); } else tr.Catch = new BlockS();
                    return tr;
                }
                p++; return BlockUntil(null);
            }
            if (At("IF"))
            {
                p++; var s = new IfS { Cond = Condition() };
                s.Then = Statement();
                while (At(";")) p++;
                if (At("ELSE")) { p++; s.Else = Statement(); }
                return s;
            }
            if (At("WHILE")) { p++; var w = new WhileS { Cond = Condition() }; w.Body = Statement(); return w; }
            // A CREATE or ALTER of a procedure, function, view or trigger is accepted at any place
            // in the batch and takes all remaining tokens as its body, whereas SQL Server requires
            // it to be the first statement of its batch.
            if ((At("CREATE") || At("ALTER")) && IsModule())
            {
                var s = new SimpleS { T = t.GetRange(p, t.Count - p), Src = src?.Substring(t[p].Pos) };
                p = t.Count; return s;
            }
            return Simple();
        }

        bool IsModule()
        {
            int q = 1; if (At("OR", 1)) q = 3;
            return At("PROCEDURE", q) || At("PROC", q) || At("FUNCTION", q) || At("VIEW", q) || At("TRIGGER", q);
        }

        BlockS BlockUntil(string second)
        {
            var b = new BlockS();
            while (p < t.Count && !(At("END") && (second == null || At(second, 1)))) { if (At(";")) { p++; continue; } b.Body.Add(Statement()); }
            p += second == null ? 1 : 2;
            return b;
        }

        List<Tok> Condition()
        {
            int s = p, d = 0, cs = 0;
            while (p < t.Count)
            {
                var x = t[p];
                if (x.Is("(")) d++; else if (x.Is(")")) d--;
                else if (d == 0)
                {
                    if (x.Is("CASE")) cs++;
                    else if (x.Is("END") && cs > 0) cs--;
                    else if (cs == 0 && x.K == TK.Word && Starters.Contains(x.V)) break;
                }
                p++;
            }
            return t.GetRange(s, p - s);
        }

        SimpleS Simple()
        {
            int s = p; var verb = t[p].U; p++;
            bool setSeen = false, bodySeen = false; int d = 0, cs = 0;
            while (p < t.Count)
            {
                var x = t[p]; var prev = t[p - 1];
                if (x.Is("(")) d++;
                else if (x.Is(")")) d--;
                else if (d == 0)
                {
                    if (x.Is(";")) { var r0 = new SimpleS { T = t.GetRange(s, p - s) }; p++; return r0; }
                    if (x.Is("CASE")) cs++;
                    else if (x.Is("END")) { if (cs > 0) cs--; else break; }
                    else if (x.Is("ELSE") && cs > 0) { }
                    else if (x.K == TK.Word && Starters.Contains(x.V))
                    {
                        var u = x.U; bool cont = false;
                        if (verb == "ALTER" && t[s + 1].Is("DATABASE") && (u == "SET" || u == "ROLLBACK")) cont = true; // SET … WITH ROLLBACK IMMEDIATE
                        else if (u == "SELECT") cont = prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT") || prev.Is("FOR") || ((verb == "INSERT" || verb == "WITH") && !bodySeen);
                        else if (u == "INSERT" || u == "UPDATE" || u == "DELETE") cont = verb == "MERGE" || prev.Is("ON") || (verb == "WITH" && !bodySeen);
                        else if (u == "SET") cont = (verb == "UPDATE" || (verb == "WITH" && bodySeen)) && !setSeen || verb == "MERGE";
                        else if (u == "EXEC" || u == "EXECUTE") cont = verb == "INSERT" && !bodySeen;
                        else if (u == "IF") cont = prev.Is("TABLE") || prev.Is("VIEW") || prev.Is("PROCEDURE") || prev.Is("PROC") || prev.Is("FUNCTION") || prev.Is("INDEX") || prev.Is("TRIGGER") || prev.Is("DATABASE") || prev.Is("TYPE");
                        if (!cont) break;
                        if (u == "SET") setSeen = true;
                        if (u == "SELECT" || u == "EXEC" || u == "EXECUTE" || u == "INSERT" || u == "UPDATE" || u == "DELETE") bodySeen = true;
                        if (u == "UPDATE" && verb == "WITH") verb = "WITH";
                        if (u == "INSERT" && verb == "WITH") { verb = "INSERT"; bodySeen = false; } // WITH ... INSERT INTO x SELECT ...
                    }
                    else if (x.Is("VALUES")) bodySeen = true;
                }
                p++;
            }
            return new SimpleS { T = t.GetRange(s, p - s) };
        }

        /// <summary>Parameter list of a procedure or function: "@a int = 1, @b nvarchar(10) OUTPUT".</summary>
        public static List<ParamDef> Params(List<Tok> t, int s, int e)
        {
            var l = new List<ParamDef>();
            foreach (var it in TSql.SplitCommas(t, s, e))
            {
                if (it.Count == 0 || it[0].K != TK.Var) continue;
                var pd = new ParamDef { Name = it[0].V };
                int i = 1; if (i < it.Count && it[i].Is("AS")) i++;
                int ts = i; i++; while (i + 1 < it.Count && it[i].Is(".")) i += 2; // schema.type (a table type)
                if (i < it.Count && it[i].Is("(")) i = TSql.Close(it, i);
                pd.Type = TSql.Join(it.GetRange(ts, Math.Min(i, it.Count) - ts));
                for (; i < it.Count; i++)
                {
                    if (it[i].Is("=")) { int ds = i + 1; int de = ds; while (de < it.Count && !(it[de].Is("OUTPUT") || it[de].Is("OUT") || it[de].Is("READONLY"))) de++; pd.Default = it.GetRange(ds, de - ds); i = de - 1; }
                    else if (it[i].Is("OUTPUT") || it[i].Is("OUT")) pd.Output = true;
                }
                l.Add(pd);
            }
            return l;
        }

        /// <summary>Parses CREATE/ALTER PROCEDURE or FUNCTION source into the module.</summary>
        public static void Module(Module m)
        {
            if (m.Body != null || m.Inline != null) return;
            var t = TSql.Tokenize(m.Source);
            int i = 1; if (t[i].Is("OR")) i += 2;
            bool isFunc = t[i].Is("FUNCTION"); i++;
            while (i + 1 < t.Count && t[i + 1].Is(".")) i += 2;
            i++;
            if (!isFunc)
            {
                int s = i, d = 0;
                while (i < t.Count && !(d == 0 && (t[i].Is("AS") || t[i].Is("WITH")))) { if (t[i].Is("(")) d++; else if (t[i].Is(")")) d--; i++; }
                int e = i;
                if (s < e && t[s].Is("(") && t[e - 1].Is(")")) { s++; e--; }
                m.Params = Params(t, s, e);
                while (i < t.Count && !t[i].Is("AS")) i++;
                i++;
                m.Body = Batch(t.GetRange(i, t.Count - i), m.Source);
                return;
            }
            int close = TSql.Close(t, i);
            m.Params = Params(t, i + 1, close - 1);
            i = close; if (t[i].Is("RETURNS")) i++;
            if (t[i].Is("TABLE"))
            {
                while (!t[i].Is("RETURN")) i++;
                i++;
                var body = t.GetRange(i, t.Count - i);
                while (body.Count > 0 && body[body.Count - 1].Is(";")) body.RemoveAt(body.Count - 1);
                if (body.Count > 1 && body[0].Is("(") && TSql.Close(body, 0) == body.Count) body = body.GetRange(1, body.Count - 2);
                // parameters become @0, @1, ... for the rewrite of the caller
                m.Inline = body.Select(x => x.K == TK.Var && m.Params.FindIndex(pp => pp.Name.Equals(x.V, StringComparison.OrdinalIgnoreCase)) is int k && k >= 0 ? new Tok(TK.Var, "@" + k) : x).ToList();
                return;
            }
            if (t[i].K == TK.Var && t[i + 1].Is("TABLE"))
            {
                // RETURNS @t TABLE (...) AS BEGIN ... RETURN END
                m.ReturnType = t[i].V; int ce = TSql.Close(t, i + 2); m.ReturnTable = t.GetRange(i + 2, ce - i - 2); i = ce;
                while (i < t.Count && !t[i].Is("BEGIN")) i++;
                m.Body = Batch(t.GetRange(i, t.Count - i), m.Source);
                return;
            }
            int ts = i; i++; if (i < t.Count && t[i].Is("(")) i = TSql.Close(t, i);
            m.ReturnType = TSql.Join(t.GetRange(ts, i - ts));
            while (i < t.Count && !t[i].Is("BEGIN") && !t[i].Is("RETURN")) i++;
            m.Body = Batch(t.GetRange(i, t.Count - i), m.Source);
        }
    }
}

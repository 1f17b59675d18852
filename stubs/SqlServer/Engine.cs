// Stand-in for Microsoft SQL Server: server state (databases as SQLite files, application locks),
// value and type mapping between SQLite, the wire and T-SQL, and the T-SQL built-in functions
// registered on each SQLite connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>An error as SQL Server reports it (number, severity, state).</summary>
    class SqlError : Exception
    {
        public int Number; public byte Class; public byte State = 1;
        public SqlError(int number, string message, byte cls = 16) : base(message) { Number = number; Class = cls; }

        public static SqlError From(Exception ex)
        {
            if (ex is SqlError se) return se;
            var m = ex.Message; var sq = ex as SqliteException;
            if (sq != null && m.StartsWith("SQLite Error ")) { int c = m.IndexOf(": '"); if (c > 0) m = m.Substring(c + 3).TrimEnd('.', '\''); }
            string Tail(string p) => m.Substring(m.IndexOf(p) + p.Length).Trim();
            if (m.Contains("no such table: ")) return new SqlError(208, $"Invalid object name '{Tail("no such table: ").Replace("main.", "")}'.");
            if (m.Contains("no such column: ")) return new SqlError(207, $"Invalid column name '{Tail("no such column: ")}'.");
            if (m.Contains("no such function: ")) return new SqlError(195, $"'{Tail("no such function: ")}' is not a recognized built-in function name.");
            if (m.Contains("UNIQUE constraint failed")) return new SqlError(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key ({Tail("failed:")}).", 14);
            if (m.Contains("NOT NULL constraint failed")) return new SqlError(515, $"Cannot insert the value NULL into column '{Tail("failed:")}'; column does not allow nulls. INSERT fails.");
            if (m.Contains("FOREIGN KEY constraint failed")) return new SqlError(547, "The statement conflicted with a FOREIGN KEY constraint.");
            if (m.StartsWith("Conversion failed when converting date")) return new SqlError(241, m);
            if (m.StartsWith("Conversion failed")) return new SqlError(245, m);
            if (m.Contains("syntax error") || m.Contains("incomplete input")) return new SqlError(102, "Incorrect syntax: " + m, 15);
            var ae = System.Text.RegularExpressions.Regex.Match(m, @"(?:table|view|index|trigger) (\S+) already exists");
            if (ae.Success) return new SqlError(2714, $"There is already an object named '{ae.Groups[1].Value.Trim('\"', '[', ']')}' in the database.");
            return new SqlError(50000, m);
        }
    }

    static class Values
    {
        public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>A date and time at the precision of SQL Server's datetime (1/300 s), as text.</summary>
        public static string DateText(DateTime d)
        {
            var t300 = Math.Round(d.TimeOfDay.Ticks / 10000.0 * 0.3);
            var r = d.Date.AddTicks((long)Math.Round(t300 / 0.3 * 10000));
            return r.ToString(DateFormat, Inv);
        }

        /// <summary>A value of the client or of T-SQL into what SQLite stores.</summary>
        public static object ToSqlite(object v) => v switch
        {
            null => null,
            DBNull _ => null,
            bool b => b ? 1L : 0L,
            DateTime d => DateText(d),
            Guid g => g.ToString("D").ToUpperInvariant(),
            decimal m => (double)m,
            float f => (double)f,
            int or short or byte or sbyte or ushort or uint => Convert.ToInt64(v),
            ulong u => (long)u,
            char c => c.ToString(),
            _ => v
        };

        public static ColInfo FromDecl(string name, string decl)
        {
            var b = TSql.TypeBase(decl);
            int prec = 38, scale = -1; bool max = false;
            int p = decl?.IndexOf('(') ?? -1;
            if (p >= 0)
            {
                var args = decl.Substring(p + 1).TrimEnd(')', ' ').Split(',');
                if (args[0].Trim().Equals("max", StringComparison.OrdinalIgnoreCase) || args[0].Trim() == "-1") max = true;
                else if (int.TryParse(args[0], out int a0)) { prec = a0; if (a0 > 4000) max = true; }
                if (args.Length > 1 && int.TryParse(args[1], out int a1)) scale = a1;
            }
            ColInfo c(WT t) => new ColInfo(name, t);
            switch (b)
            {
                case "int": case "integer": return c(WT.Int);
                case "bigint": return c(WT.BigInt);
                case "smallint": return c(WT.SmallInt);
                case "tinyint": return c(WT.TinyInt);
                case "bit": case "boolean": return c(WT.Bit);
                case "decimal": case "numeric": return new ColInfo(name, WT.Decimal) { Prec = (byte)Math.Min(38, Math.Max(1, p >= 0 ? prec : 18)), Scale = (byte)Math.Max(0, scale) };
                case "money": case "smallmoney": return new ColInfo(name, WT.Decimal) { Prec = 19, Scale = 4 };
                case "float": case "real": case "double": return c(WT.Float);
                case "datetime": case "date": case "smalldatetime": case "datetime2": case "datetimeoffset": return c(WT.DateTime);
                case "uniqueidentifier": return c(WT.Guid);
                case "varbinary": case "binary": case "image": case "blob": case "timestamp": case "rowversion": return new ColInfo(name, WT.VarBinary) { Max = max || b == "image" || b == "blob" };
                case "nvarchar": case "varchar": case "char": case "nchar": case "sysname": case "time": return new ColInfo(name, WT.NVarChar) { Max = max };
                case "text": case "ntext": case "xml": return new ColInfo(name, WT.NVarChar) { Max = true };
                default: return null;
            }
        }

        static bool LooksLikeDate(string s) => s.Length >= 19 && s.Length <= 23 && s[4] == '-' && s[7] == '-' && (s[10] == ' ' || s[10] == 'T') && s[13] == ':' && char.IsDigit(s[0]);

        /// <summary>Column type: from the declared type, or from the values when there is none.</summary>
        public static ColInfo Column(string name, string decl, List<object[]> rows, int i)
        {
            var d = (decl ?? "").ToUpperInvariant();
            ColInfo c = d == "" || d == "TEXT" || d == "REAL" || d == "BLOB" || d == "NUMERIC" ? null : FromDecl(name, decl);
            if (c != null)
            {
                if (c.T == WT.Int && rows.Any(r => r[i] is long l && (l > int.MaxValue || l < int.MinValue))) c.T = WT.BigInt;
                if (c.T == WT.Decimal && d.IndexOf('(') < 0 && !d.Contains("MONEY")) c.Scale = Scale(rows, i);
                if (c.T == WT.NVarChar && !c.Max && rows.Any(r => r[i] is string s && s.Length > 4000)) c.Max = true;
                if (c.T == WT.VarBinary && !c.Max && rows.Any(r => r[i] is byte[] b && b.Length > 8000)) c.Max = true;
                return c;
            }
            var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
            if (vals.Count == 0) return d == "INTEGER" ? new ColInfo(name, WT.Int) : d == "REAL" ? new ColInfo(name, WT.Decimal) { Prec = 28, Scale = 4 } : new ColInfo(name, WT.NVarChar);
            if (vals.All(v => v is long)) return new ColInfo(name, vals.All(v => (long)v >= int.MinValue && (long)v <= int.MaxValue) ? WT.Int : WT.BigInt);
            // A computed decimal holds a double's digits: sent as decimal(28, s), which the program reads as a
            // decimal (it keeps precision above 28 as SqlDecimal, which its grids and reports do not sum).
            if (vals.All(v => v is long || v is double)) return new ColInfo(name, WT.Decimal) { Prec = 28, Scale = Scale(rows, i) };
            if (vals.All(v => v is byte[])) return new ColInfo(name, WT.VarBinary) { Max = vals.Any(v => ((byte[])v).Length > 8000) };
            if (vals.All(v => v is string s && LooksLikeDate(s))) return new ColInfo(name, WT.DateTime);
            return new ColInfo(name, WT.NVarChar) { Max = vals.Any(v => v.ToString().Length > 4000) };
        }

        static byte Scale(List<object[]> rows, int i)
        {
            int s = 0;
            foreach (var r in rows) if (r[i] is double dv && !double.IsInfinity(dv) && Math.Abs(dv) < 1e27) s = Math.Max(s, (decimal.GetBits((decimal)dv)[3] >> 16) & 0xFF);
            return (byte)Math.Min(s, 10);
        }

        /// <summary>A date kept as text, in the form the stand-in keeps a datetime (text that is no date stays as it is).</summary>
        public static string DateKey(string s)
        {
            if (s == null || s.Length == 23 && s[4] == '-' && s[10] == ' ' && s[19] == '.') return s;
            try { return Date(s) is DateTime d ? DateText(d) : s; } catch (SqlError) { return s; }
        }

        public static DateTime? Date(object v)
        {
            switch (v)
            {
                case null: return null;
                case DateTime d: return d;
                case long l: return new DateTime(1900, 1, 1).AddDays(l);
                case double dd: return new DateTime(1900, 1, 1).AddDays(dd);
                case string s:
                    s = s.Trim();
                    if (s.Length == 0) return new DateTime(1900, 1, 1);
                    if (s.Length == 8 && s.All(char.IsDigit)) return DateTime.ParseExact(s, "yyyyMMdd", Inv);
                    if (DateTime.TryParseExact(s, new[] { "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.FFFFFFF", "yyyyMMdd HH:mm", "yyyyMMdd'T'HH:mm:ss", "yyyyMMdd'T'HH:mm:ss.FFFFFFF" }, Inv, DateTimeStyles.None, out var r)) return r;
                    if (DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out r)) return r;
                    if (DateTime.TryParseExact(s, new[] { "dd/MM/yyyy", "dd/MM/yyyy HH:mm:ss", "d/M/yyyy" }, Inv, DateTimeStyles.None, out r)) return r;
                    throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
                default: return null;
            }
        }

        public static object Num(object v, bool integer)
        {
            switch (v)
            {
                case null: return null;
                case long l: return l;
                case double d: return integer ? (object)(long)Math.Truncate(d) : d;
                case byte[] _: return 0L;
                default:
                    var s = v.ToString().Trim();
                    if (long.TryParse(s, NumberStyles.Integer, Inv, out var li)) return li;
                    if (double.TryParse(s, NumberStyles.Float, Inv, out var dd)) { if (integer) throw new SqlError(245, $"Conversion failed when converting the varchar value '{s}' to data type int."); return dd; }
                    throw new SqlError(245, $"Conversion failed when converting the varchar value '{s}' to data type {(integer ? "int" : "numeric")}.");
            }
        }

        /// <summary>A SQLite or T-SQL value into the .NET type that the wire type carries.</summary>
        public static object To(ColInfo c, object v)
        {
            if (v == null || v is DBNull) return null;
            try
            {
                switch (c.T)
                {
                    case WT.Int: return Convert.ToInt32(Num(v is bool b0 ? (b0 ? 1L : 0L) : v is decimal ? (double)(decimal)v : ToSqlite(v), true));
                    case WT.BigInt: return Convert.ToInt64(Num(ToSqlite(v), true));
                    case WT.SmallInt: return Convert.ToInt16(Num(ToSqlite(v), true));
                    case WT.TinyInt: return Convert.ToByte(Num(ToSqlite(v), true));
                    case WT.Bit: { var n = Num(ToSqlite(v is string s && (s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("false", StringComparison.OrdinalIgnoreCase)) ? (s.Length == 4 ? 1L : 0L) : v), false); return Convert.ToDouble(n) != 0; }
                    case WT.Float: return Convert.ToDouble(Num(ToSqlite(v), false));
                    case WT.Decimal: return v is decimal m ? m : Convert.ToDecimal(Num(ToSqlite(v), false));
                    case WT.DateTime: return Date(v);
                    case WT.Guid: return v is Guid g ? g : v is byte[] gb && gb.Length == 16 ? new Guid(gb) : Guid.Parse(v.ToString());
                    case WT.VarBinary: return v is byte[] bb ? bb : v is Guid gg ? gg.ToByteArray() : Encoding.UTF8.GetBytes(v.ToString());
                    default: return Text(v);
                }
            }
            catch (SqlError) { throw; }
            catch (Exception) { return null; }
        }

        public static string Text(object v) => v switch
        {
            null => null,
            string s => s,
            double d => d.ToString("0.############", Inv),
            DateTime dt => dt.ToString(DateFormat, Inv),
            bool b => b ? "1" : "0",
            decimal m => m.ToString(Inv),
            byte[] bb => "0x" + Convert.ToHexString(bb),
            Guid g => g.ToString("D").ToUpperInvariant(),
            _ => Convert.ToString(v, Inv)
        };

        /// <summary>A value converted to a T-SQL declared type (variables, parameters), as SQLite stores it.</summary>
        public static object Coerce(string type, object v)
        {
            v = ToSqlite(v);
            if (v == null || type == null) return v;
            var c = FromDecl("", type);
            if (c == null) return v;
            switch (c.T)
            {
                case WT.Int: case WT.BigInt: case WT.SmallInt: case WT.TinyInt: return Convert.ToInt64(Num(v, true));
                case WT.Bit: return Convert.ToDouble(Num(v, false)) != 0 ? 1L : 0L;
                case WT.Float: return Convert.ToDouble(Num(v, false));
                case WT.Decimal: { var d = Convert.ToDouble(Num(v, false)); return c.Scale < 38 && TSql.TypeBase(type) != "decimal" || type.Contains(',') ? Math.Round(d, c.Scale) : d; }
                case WT.DateTime: return Date(v) is DateTime dtv ? DateText(dtv) : null;
                case WT.Guid: return v is byte[] b ? new Guid(b).ToString("D").ToUpperInvariant() : v.ToString().ToUpperInvariant();
                case WT.NVarChar:
                    {
                        var s = Text(v);
                        if (TSql.TypeBase(type) == "xml") return XmlMethods.Check(s);
                        int p = type.IndexOf('(');
                        if (p > 0 && int.TryParse(type.Substring(p + 1).TrimEnd(')', ' '), out int n) && n > 0 && s.Length > n) s = s.Substring(0, n);
                        return s;
                    }
                default: return v;
            }
        }
    }

    /// <summary>One database: its SQLite file, its stored procedures and functions, identity columns.</summary>
    class Database
    {
        public readonly string Name, Path;
        public int Version;
        public readonly object Lock = new object();
        /// <summary>The session whose transaction holds the database's write lock, if any.</summary>
        public Session Writer;
        public Dictionary<string, Module> Modules = new Dictionary<string, Module>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Identity = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> ObjectTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Database(string name, string path) { Name = name; Path = path; }

        /// <summary>Reloads the catalog after a change of schema (from any session).</summary>
        public void Reload(SqliteConnection c)
        {
            lock (Lock)
            {
                var mods = new Dictionary<string, Module>(StringComparer.OrdinalIgnoreCase);
                var ids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using (var cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT name, type, src FROM __procs";
                    using (var r = cmd.ExecuteReader()) while (r.Read()) { var n = r.GetString(0); mods[n] = Modules.TryGetValue(n, out var old) && old.Source == r.GetString(2) ? old : new Module { Name = n, Type = r.GetString(1), Source = r.GetString(2) }; types[n] = r.GetString(1); }
                    cmd.CommandText = "SELECT tbl, col FROM __identity";
                    using (var r = cmd.ExecuteReader()) while (r.Read()) ids[r.GetString(0)] = r.GetString(1);
                    cmd.CommandText = "SELECT name, type FROM sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite_%' AND name NOT LIKE '\\_\\_%' ESCAPE '\\'";
                    using (var r = cmd.ExecuteReader()) while (r.Read()) types[r.GetString(0)] = r.GetString(1) == "table" ? "U" : "V";
                }
                Modules = mods; Identity = ids; ObjectTypes = types; Version++;
            }
        }

        public static int ObjectId(string name) { unchecked { int h = 17; foreach (var ch in name.ToLowerInvariant()) h = h * 31 + ch; return (h & 0x3FFFFFFF) + 1000; } }
    }

    /// <summary>A stored procedure or function: source kept, parsed on first use.</summary>
    class Module
    {
        public string Name, Type, Source;
        public List<ParamDef> Params; public List<Stmt> Body; public List<Tok> Inline; public string ReturnType;
        public List<Tok> ReturnTable; // RETURNS @t TABLE (...): the columns of @t
    }

    class ParamDef { public string Name, Type; public List<Tok> Default; public bool Output; }

    class Server
    {
        public readonly string DataDir; public readonly bool AutoCreate;
        readonly Dictionary<string, Database> dbs = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);
        public Server(string dataDir, bool autoCreate) { DataDir = dataDir; AutoCreate = autoCreate; Directory.CreateDirectory(dataDir); }

        // The file's name keeps no path characters of the database's name (a database may be named by a file's path).
        static string FileName(string name) => name.ToLowerInvariant().Replace("%", "%25").Replace("/", "%2f").Replace("\\", "%5c").Replace(":", "%3a");
        static string NameOf(string file) => file.Replace("%3a", ":").Replace("%5c", "\\").Replace("%2f", "/").Replace("%25", "%");
        public string FileOf(string name) => System.IO.Path.Combine(DataDir, FileName(name) + ".db");
        /// <summary>The database's file: its file in the data folder, or the one that its link there points to.</summary>
        public string PhysicalOf(string name) { var f = FileOf(name); return new FileInfo(f).LinkTarget ?? f; }
        public bool Exists(string name) => name.Equals("master", StringComparison.OrdinalIgnoreCase) || name.Equals("tempdb", StringComparison.OrdinalIgnoreCase) || File.Exists(FileOf(name));
        public List<string> Names()
        {
            var names = new List<string> { "master", "tempdb" };
            lock (dbs) foreach (var f in Directory.GetFiles(DataDir, "*.db"))
                {
                    var n = NameOf(System.IO.Path.GetFileNameWithoutExtension(f));
                    if (n == "master" || n == "tempdb") continue;
                    names.Add(dbs.TryGetValue(n, out var d) ? d.Name : n);
                }
            return names;
        }

        public Database Get(string name)
        {
            lock (dbs)
            {
                if (dbs.TryGetValue(name, out var d)) return d;
                bool isNew = !File.Exists(FileOf(name));
                d = new Database(name, FileOf(name));
                using (var c = new SqliteConnection("Data Source=" + d.Path))
                {
                    c.Open();
                    using var cmd = c.CreateCommand();
                    cmd.CommandText = "PRAGMA journal_mode=WAL; CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, type TEXT, src TEXT);" +
                                      "CREATE TABLE IF NOT EXISTS __identity(tbl TEXT PRIMARY KEY COLLATE NOCASE, col TEXT);" +
                                      "CREATE TABLE IF NOT EXISTS __types(name TEXT PRIMARY KEY COLLATE NOCASE, src TEXT);";
                    // A new database of the program comes from its template database, which holds
                    // DbUp's journal table (the migration reads it before its first script runs).
                    if (isNew && !name.Equals("master", StringComparison.OrdinalIgnoreCase) && !name.Equals("tempdb", StringComparison.OrdinalIgnoreCase))
                        cmd.CommandText += "CREATE TABLE SchemaVersions([Id] INTEGER PRIMARY KEY, [ScriptName] nvarchar(255) NOT NULL, [Applied] datetime NOT NULL);" +
                                           "INSERT INTO __identity VALUES ('SchemaVersions', 'Id');";
                    cmd.ExecuteNonQuery();
                    // the logical names of the database's files (sys.database_files, RESTORE FILELISTONLY, MODIFY FILE)
                    cmd.CommandText = "CREATE TABLE IF NOT EXISTS __files(file_id INTEGER PRIMARY KEY, type INTEGER, name TEXT COLLATE NOCASE);" +
                                      "INSERT INTO __files SELECT 1, 0, @n WHERE NOT EXISTS (SELECT 1 FROM __files); INSERT INTO __files SELECT 2, 1, @n || '_log' WHERE (SELECT COUNT(*) FROM __files) = 1;";
                    cmd.Parameters.AddWithValue("@n", name); cmd.ExecuteNonQuery();
                    d.Reload(c);
                }
                dbs[name] = d;
                return d;
            }
        }

        public void Drop(string name)
        {
            lock (dbs)
            {
                dbs.Remove(name); SqliteConnection.ClearAllPools();
                var target = new FileInfo(FileOf(name)).LinkTarget; // a linked file goes too, as SQL Server deletes the files
                foreach (var f in target == null ? new[] { FileOf(name) } : new[] { FileOf(name), target })
                    foreach (var ext in new[] { "", "-wal", "-shm" }) { try { File.Delete(f + ext); } catch { } }
            }
        }

        /// <summary>A database whose file lies elsewhere (attached, restored or created with a file name): its entry in the
        /// data folder is a symbolic link to that file.</summary>
        public void Attach(string name, string file)
        {
            lock (dbs) { dbs.Remove(name); File.CreateSymbolicLink(FileOf(name), System.IO.Path.GetFullPath(file)); }
        }

        /// <summary>Takes the database off the server and leaves its file with its data: a linked file where it is, a file
        /// of the data folder there as name.mdf. Gives the file.</summary>
        public string Detach(string name)
        {
            lock (dbs)
            {
                var f = FileOf(name); Checkpoint(f); dbs.Remove(name);
                var target = new FileInfo(f).LinkTarget;
                if (target != null) { File.Delete(f); return target; }
                var mdf = System.IO.Path.ChangeExtension(f, ".mdf");
                File.Move(f, mdf); Sides(f, null); return mdf;
            }
        }

        /// <summary>ALTER DATABASE … MODIFY NAME: the file (or the link) takes the new name.</summary>
        public void Rename(string name, string newName)
        {
            lock (dbs) { var f = FileOf(name); Checkpoint(f); dbs.Remove(name); File.Move(f, FileOf(newName)); Sides(f, FileOf(newName)); }
        }

        // the WAL written into the file, before the file is moved or left
        static void Checkpoint(string f)
        {
            SqliteConnection.ClearAllPools();
            using var c = new SqliteConnection("Data Source=" + f + ";Pooling=False"); c.Open();
            using var cmd = c.CreateCommand(); cmd.CommandText = "PRAGMA wal_checkpoint(TRUNCATE)"; cmd.ExecuteNonQuery();
        }

        static void Sides(string f, string to)
        {
            foreach (var ext in new[] { "-wal", "-shm" }) if (File.Exists(f + ext)) { if (to == null) File.Delete(f + ext); else File.Move(f + ext, to + ext); }
        }

        // Application locks (sp_getapplock / sp_releaseapplock)
        readonly Dictionary<string, (Session owner, int count, bool tran)> locks = new Dictionary<string, (Session, int, bool)>(StringComparer.OrdinalIgnoreCase);

        public int GetAppLock(Session s, string resource, bool tran, int timeoutMs)
        {
            var key = s.Db.Name + ":" + resource; var until = DateTime.UtcNow.AddMilliseconds(timeoutMs < 0 ? int.MaxValue : timeoutMs);
            lock (locks)
            {
                bool waited = false;
                while (locks.TryGetValue(key, out var l) && l.owner != s)
                {
                    var left = until - DateTime.UtcNow;
                    if (timeoutMs >= 0 && left <= TimeSpan.Zero) return -1;
                    Monitor.Wait(locks, timeoutMs < 0 ? 1000 : (int)Math.Min(left.TotalMilliseconds + 1, 1000)); waited = true;
                }
                locks[key] = locks.TryGetValue(key, out var own) ? (s, own.count + 1, tran) : (s, 1, tran);
                return waited ? 1 : 0;
            }
        }

        public string AppLockMode(Session s, string resource)
        {
            lock (locks) return locks.TryGetValue(s.Db.Name + ":" + resource, out var l) && l.owner == s ? "Exclusive" : "NoLock";
        }

        public int ReleaseAppLock(Session s, string resource)
        {
            var key = s.Db.Name + ":" + resource;
            lock (locks)
            {
                if (!locks.TryGetValue(key, out var l) || l.owner != s) return -999;
                if (l.count > 1) locks[key] = (s, l.count - 1, l.tran); else locks.Remove(key);
                Monitor.PulseAll(locks); return 0;
            }
        }

        public void ReleaseAll(Session s, bool tranOnly)
        {
            lock (locks)
            {
                foreach (var k in locks.Where(x => x.Value.owner == s && (!tranOnly || x.Value.tran)).Select(x => x.Key).ToList()) locks.Remove(k);
                Monitor.PulseAll(locks);
            }
        }
    }

    /// <summary>T-SQL built-in functions as SQLite functions.</summary>
    static class Builtins
    {
        static string DS(DateTime d) => Values.DateText(d);

        /// <summary>A module's parameters for sys.parameters, as JSON: [["@a", 0], ["@b", 1]] (name, is_output).</summary>
        static string ParamsJson(Module m)
        {
            try { Parser.Module(m); } catch (Exception) { return "[]"; }
            return "[" + string.Join(",", (m.Params ?? new List<ParamDef>()).Select(p => "[\"" + p.Name.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"," + (p.Output ? 1 : 0) + "]")) + "]";
        }

        static DateTime Add(string part, long n, DateTime d) => part switch
        {
            "year" or "yy" or "yyyy" => d.AddYears((int)n),
            "quarter" or "qq" or "q" => d.AddMonths((int)n * 3),
            "month" or "mm" or "m" => d.AddMonths((int)n),
            "day" or "dd" or "d" or "dayofyear" or "dy" or "y" or "weekday" or "dw" => d.AddDays(n),
            "week" or "wk" or "ww" => d.AddDays(7 * n),
            "hour" or "hh" => d.AddHours(n),
            "minute" or "mi" or "n" => d.AddMinutes(n),
            "second" or "ss" or "s" => d.AddSeconds(n),
            "millisecond" or "ms" => d.AddMilliseconds(n),
            _ => throw new SqlError(155, $"'{part}' is not a recognized dateadd option.")
        };

        static long Diff(string part, DateTime a, DateTime b) => part switch
        {
            "year" or "yy" or "yyyy" => b.Year - a.Year,
            "quarter" or "qq" or "q" => (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3,
            "month" or "mm" or "m" => (b.Year - a.Year) * 12 + b.Month - a.Month,
            "day" or "dd" or "d" or "dayofyear" or "dy" or "y" => (long)(b.Date - a.Date).TotalDays,
            "week" or "wk" or "ww" => (long)((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7),
            "hour" or "hh" => (long)(new DateTime(b.Year, b.Month, b.Day, b.Hour, 0, 0) - new DateTime(a.Year, a.Month, a.Day, a.Hour, 0, 0)).TotalHours,
            "minute" or "mi" or "n" => (long)(b.AddSeconds(-b.Second).AddMilliseconds(-b.Millisecond) - a.AddSeconds(-a.Second).AddMilliseconds(-a.Millisecond)).TotalMinutes,
            "second" or "ss" or "s" => (long)(b.AddMilliseconds(-b.Millisecond) - a.AddMilliseconds(-a.Millisecond)).TotalSeconds,
            "millisecond" or "ms" => (long)(b - a).TotalMilliseconds,
            _ => throw new SqlError(155, $"'{part}' is not a recognized datediff option.")
        };

        static long Part(string part, DateTime d) => part switch
        {
            "year" or "yy" or "yyyy" => d.Year,
            "quarter" or "qq" or "q" => (d.Month - 1) / 3 + 1,
            "month" or "mm" or "m" => d.Month,
            "day" or "dd" or "d" => d.Day,
            "dayofyear" or "dy" or "y" => d.DayOfYear,
            "weekday" or "dw" => (int)d.DayOfWeek + 1,
            "week" or "wk" or "ww" => CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
            "hour" or "hh" => d.Hour,
            "minute" or "mi" or "n" => d.Minute,
            "second" or "ss" or "s" => d.Second,
            "millisecond" or "ms" => d.Millisecond,
            _ => throw new SqlError(155, $"'{part}' is not a recognized datepart option.")
        };

        public static object Cast(object v, string type, long style = -1)
        {
            if (v == null) return null;
            var b = TSql.TypeBase(type);
            if (TSql.TextTypes.Contains(b))
            {
                string s;
                if (v is string vs && style >= 0 && style != 0 && LooksDate(vs)) v = Values.Date(vs);
                if (v is DateTime d || (v is string ds && style > 0 && LooksDate(ds) && (d = Values.Date(ds).Value) != default))
                {
                    d = v is DateTime dd ? dd : Values.Date(v).Value;
                    s = style switch
                    {
                        101 => d.ToString("MM/dd/yyyy"), 103 => d.ToString("dd/MM/yyyy"), 104 => d.ToString("dd.MM.yyyy"), 105 => d.ToString("dd-MM-yyyy"),
                        108 => d.ToString("HH:mm:ss"), 111 => d.ToString("yyyy/MM/dd"), 112 => d.ToString("yyyyMMdd"), 23 => d.ToString("yyyy-MM-dd"),
                        120 => d.ToString("yyyy-MM-dd HH:mm:ss"), 126 => d.ToString("yyyy-MM-ddTHH:mm:ss.fff"), 121 => DS(d), 3 => d.ToString("dd/MM/yy"),
                        1 => d.ToString("MM/dd/yy"), 110 => d.ToString("MM-dd-yyyy"), 102 => d.ToString("yyyy.MM.dd"), 106 => d.ToString("dd MMM yyyy", Values.Inv),
                        _ => d.ToString("MMM dd yyyy  h:mmtt", Values.Inv)
                    };
                }
                else s = Values.Text(v);
                if (b == "xml") return XmlMethods.Check(s);
                int p = type.IndexOf('(');
                if (p > 0 && int.TryParse(type.Substring(p + 1).TrimEnd(')', ' '), out int n) && n > 0 && s.Length > n) s = s.Substring(0, n);
                return s;
            }
            if ((b == "datetime" || b == "date" || b == "smalldatetime" || b == "datetime2") && v is string sd && (style == 103 || style == 3 || style == 104 || style == 105))
            {
                var fmts = new[] { "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm:ss", "dd.MM.yyyy", "dd-MM-yyyy", "dd/MM/yy" };
                if (DateTime.TryParseExact(sd.Trim(), fmts, Values.Inv, DateTimeStyles.None, out var pd)) v = pd;
            }
            var r = Values.Coerce(type, v);
            if (b == "date" && r is string ds2) r = ds2.Substring(0, 10) + " 00:00:00.000";
            return r;
        }

        static bool LooksDate(string s) => s.Length >= 10 && s[4] == '-' && s[7] == '-' && char.IsDigit(s[0]);

        public static object AddValues(object a, object b)
        {
            if (a == null || b == null) return null;
            if (a is string sa && b is string sb) return sa + sb;
            if (a is string || b is string)
            {
                var s = a as string ?? (string)b; var o = a is string ? b : a;
                if (o is byte[]) return null;
                if (LooksDate(s) && (o is long || o is double)) return DS(Values.Date(s).Value.AddDays(Convert.ToDouble(o)));
                if (double.TryParse(s, NumberStyles.Float, Values.Inv, out var dv)) { if (o is long lo && long.TryParse(s, out var ls)) return lo + ls; return dv + Convert.ToDouble(o); }
                return a is string ? s + Values.Text(o) : Values.Text(o) + s;
            }
            if (a is byte[] ba && b is byte[] bb) return ba.Concat(bb).ToArray();
            if (a is long x && b is long y) return x + y;
            return Convert.ToDouble(a) + Convert.ToDouble(b);
        }

        static readonly System.Collections.Concurrent.ConcurrentDictionary<(string, string), System.Text.RegularExpressions.Regex> likes = new();

        /// <summary>T-SQL LIKE (case-insensitive for all letters, with [set] and [^set]).</summary>
        public static bool Like(string pattern, string value, string escape)
        {
            var re = likes.GetOrAdd((pattern, escape), k =>
            {
                var sb = new StringBuilder("^"); var p = k.Item1; char esc = string.IsNullOrEmpty(k.Item2) ? '\0' : k.Item2[0];
                for (int i = 0; i < p.Length; i++)
                {
                    char ch = p[i];
                    if (ch == esc && i + 1 < p.Length) { sb.Append(System.Text.RegularExpressions.Regex.Escape(p[++i].ToString())); continue; }
                    if (ch == '%') sb.Append(".*");
                    else if (ch == '_') sb.Append('.');
                    else if (ch == '[' && p.IndexOf(']', i + 1) > i + 1)
                    {
                        int e = p.IndexOf(']', i + 1); var set = p.Substring(i + 1, e - i - 1); bool neg = set.StartsWith("^"); if (neg) set = set.Substring(1);
                        sb.Append('[').Append(neg ? "^" : "").Append(set.Replace("\\", "\\\\")).Append(']'); i = e;
                    }
                    else sb.Append(System.Text.RegularExpressions.Regex.Escape(ch.ToString()));
                }
                return new System.Text.RegularExpressions.Regex(sb.Append('$').ToString(), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
            });
            return re.IsMatch(value);
        }

        public static void Register(SqliteConnection c, Session s)
        {
            c.CreateCollation("NOCASE", (a, b) => string.Compare(a, b, StringComparison.OrdinalIgnoreCase));
            c.CreateCollation("TSQLDATE", (a, b) => string.CompareOrdinal(Values.DateKey(a), Values.DateKey(b)));
            c.CreateFunction("like", (object p, object v) => p == null || v == null ? (long?)null : Like(Values.Text(p), Values.Text(v), null) ? 1L : 0L, true);
            c.CreateFunction("like", (object p, object v, string e) => p == null || v == null ? (long?)null : Like(Values.Text(p), Values.Text(v), e) ? 1L : 0L, true);
            c.CreateFunction("getdate", () => DS(DateTime.Now), false);
            c.CreateFunction("getutcdate", () => DS(DateTime.UtcNow), false);
            c.CreateFunction("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant(), false);
            c.CreateFunction("tsql_add", (object a, object b) => AddValues(a, b), true);
            c.CreateFunction("tsql_cast", (object v, string t) => Cast(v, t), true);
            c.CreateFunction("tsql_convert", (object[] a) => Cast(a[1], (string)a[0], a.Length > 2 && a[2] != null ? Convert.ToInt64(a[2]) : -1), true);
            c.CreateFunction("tsql_try_cast", (object v, string t) => { try { return Cast(v, t); } catch (SqlError) { return null; } }, true);
            c.CreateFunction("tsql_try_convert", (object[] a) => { try { return Cast(a[1], (string)a[0], a.Length > 2 && a[2] != null ? Convert.ToInt64(a[2]) : -1); } catch (SqlError) { return null; } }, true);
            c.CreateFunction("tsql_xml_nodes", (object x, string p) => XmlMethods.Nodes(x, p), true);
            c.CreateFunction("tsql_xml_value", (object x, string p, string t) => XmlMethods.Value(x, p, t), true);
            c.CreateFunction("tsql_len", (object v) => v == null ? (long?)null : Values.Text(v).TrimEnd(' ').Length, true);
            c.CreateFunction("datalength", (object v) => v == null ? (long?)null : v is byte[] b ? b.Length : v is string st ? st.Length * 2 : 8, true);
            c.CreateFunction("quotename", (string v) => v == null ? null : "[" + v.Replace("]", "]]") + "]", true);
            c.CreateFunction("tsql_left", (string v, long n) => v == null ? null : v.Substring(0, (int)Math.Min(Math.Max(0, n), v.Length)), true);
            c.CreateFunction("tsql_right", (string v, long n) => v == null ? null : v.Substring(v.Length - (int)Math.Min(Math.Max(0, n), v.Length)), true);
            c.CreateFunction("charindex", (object[] a) => a[0] == null || a[1] == null ? (object)null : (long)(Values.Text(a[1]).IndexOf(Values.Text(a[0]), a.Length > 2 && a[2] != null ? (int)Math.Max(0, Convert.ToInt64(a[2]) - 1) : 0, StringComparison.OrdinalIgnoreCase) + 1), true);
            c.CreateFunction("tsql_ceiling", (double? v) => v == null ? (double?)null : Math.Ceiling(v.Value), true);
            c.CreateFunction("tsql_floor", (double? v) => v == null ? (double?)null : Math.Floor(v.Value), true);
            c.CreateFunction("tsql_power", (double? a, double? b) => a == null || b == null ? (double?)null : Math.Pow(a.Value, b.Value), true);
            c.CreateFunction("tsql_round", (object[] a) => a[0] == null ? (object)null : a.Length > 2 && a[2] != null && Convert.ToInt64(a[2]) != 0
                ? Math.Truncate(Convert.ToDouble(a[0]) * Math.Pow(10, Convert.ToDouble(a[1]))) / Math.Pow(10, Convert.ToDouble(a[1]))
                : a[0] is long l && Convert.ToInt64(a[1]) >= 0 ? l : (object)(double)Math.Round((decimal)Convert.ToDouble(a[0]), (int)Math.Max(0, Convert.ToInt64(a[1])), MidpointRounding.AwayFromZero), true);
            c.CreateFunction("tsql_concat", (object[] a) => string.Concat(a.Select(Values.Text)), true);
            c.CreateFunction("tsql_str", (object[] a) => a[0] == null ? null : Convert.ToDouble(a[0]).ToString("F" + (a.Length > 2 ? Convert.ToInt32(a[2]) : 0), Values.Inv).PadLeft(a.Length > 1 ? Convert.ToInt32(a[1]) : 10), true);
            c.CreateFunction("tsql_setvar", (string n, object v) => s.SetVar(n, v), false);
            c.CreateFunction("tsql_getvar", (string n) => s.GetVar(n), false);
            c.CreateFunction("nchar", (long? n) => n == null ? null : char.ConvertFromUtf32((int)n.Value), true);
            c.CreateFunction("upper", (string v) => v?.ToUpperInvariant(), true);
            c.CreateFunction("lower", (string v) => v?.ToLowerInvariant(), true);
            c.CreateFunction("type_id", (string n) => s.TypeId(n), false);
            c.CreateFunction("replicate", (string v, long n) => v == null ? null : string.Concat(Enumerable.Repeat(v, (int)Math.Max(0, n))), true);
            c.CreateFunction("space", (long n) => new string(' ', (int)Math.Max(0, n)), true);
            c.CreateFunction("reverse", (string v) => v == null ? null : new string(v.Reverse().ToArray()), true);
            c.CreateFunction("stuff", (string v, long st, long n, string ins) => v == null || st < 1 || st > v.Length ? null : v.Remove((int)st - 1, (int)Math.Min(n, v.Length - st + 1)).Insert((int)st - 1, ins ?? ""), true);
            c.CreateFunction("isnumeric", (object v) => v is long || v is double ? 1L : v is string s2 && double.TryParse(s2, NumberStyles.Float, Values.Inv, out _) ? 1L : 0L, true);
            c.CreateFunction("dateadd", (string p, object n, object d) => d == null || n == null ? null : DS(Add(p, Convert.ToInt64(Values.Num(n, true)), Values.Date(d).Value)), true);
            c.CreateFunction("datediff", (string p, object a, object b) => a == null || b == null ? (long?)null : Diff(p, Values.Date(a).Value, Values.Date(b).Value), true);
            c.CreateFunction("datepart", (string p, object d) => d == null ? (long?)null : Part(p, Values.Date(d).Value), true);
            c.CreateFunction("datename", (string p, object d) => d == null ? null : p == "month" || p == "mm" || p == "m" ? Values.Date(d).Value.ToString("MMMM", Values.Inv) : p == "weekday" || p == "dw" ? Values.Date(d).Value.DayOfWeek.ToString() : Part(p, Values.Date(d).Value).ToString(), true);
            c.CreateFunction("year", (object d) => d == null ? (long?)null : Values.Date(d).Value.Year, true);
            c.CreateFunction("month", (object d) => d == null ? (long?)null : Values.Date(d).Value.Month, true);
            c.CreateFunction("day", (object d) => d == null ? (long?)null : Values.Date(d).Value.Day, true);
            c.CreateFunction("eomonth", (object d) => { if (d == null) return null; var x = Values.Date(d).Value; return DS(new DateTime(x.Year, x.Month, 1).AddMonths(1).AddDays(-1)); }, true);
            c.CreateFunction("datefromparts", (long? y, long? m, long? d) => y == null || m == null || d == null ? null : DS(new DateTime((int)y, (int)m, (int)d)), true);
            c.CreateFunction("object_schema_name", (object id) => id == null ? null : "dbo", true);
            c.CreateFunction("applock_mode", (string p, string r, string o) => s.AppLockMode(r), false);
            c.CreateFunction("format", (object[] a) => a[0] == null ? null : a[0] is string fs && LooksDate(fs) ? Values.Date(fs).Value.ToString((string)a[1], Values.Inv) : a[0] is long fl ? fl.ToString((string)a[1], Values.Inv) : Convert.ToDouble(a[0]).ToString((string)a[1], Values.Inv), true);
            c.CreateFunction("tsql_user", () => s.User, false);
            c.CreateFunction("host_name", () => Environment.MachineName, true);
            c.CreateFunction("app_name", () => s.App, true);
            c.CreateFunction("serverproperty", (string p) => p?.ToLowerInvariant() switch
            {
                "productversion" => "14.0.3100.1", "productlevel" => "RTM", "edition" => "Express Edition (64-bit)", "engineedition" => (object)4L,
                "machinename" or "servername" => Environment.MachineName, "collation" => "Latin1_General_CI_AS", "isclustered" => 0L, "isintegratedsecurityonly" => 0L,
                "productmajorversion" => "14", _ => null
            }, true);
            c.CreateFunction("db_id", (object[] a) => (long)(a.Length == 0 || a[0] == null ? s.Names().IndexOf(s.Db.Name) + 1 : s.Names().FindIndex(n => n.Equals(a[0].ToString(), StringComparison.OrdinalIgnoreCase)) + 1) is long i && i > 0 ? i : (object)null, false);
            c.CreateFunction("db_name", (object[] a) => a.Length == 0 || a[0] == null ? s.Db.Name : Convert.ToInt32(a[0]) is int i && i >= 1 && i <= s.Names().Count ? s.Names()[i - 1] : null, false);
            c.CreateFunction("object_id", (object[] a) => s.ObjectId(a[0] as string, a.Length > 1 ? a[1] as string : null), false);
            c.CreateFunction("object_name", (object[] a) => a[0] == null ? null : s.Db.ObjectTypes.Keys.FirstOrDefault(k => Database.ObjectId(k) == Convert.ToInt32(a[0])), false);
            c.CreateFunction("col_name", (object id, object col) => s.ColName(id, col), false);
            c.CreateFunction("objid", (string n) => n == null ? (long?)null : Database.ObjectId(n), true);
            c.CreateFunction("proc_params", (string n) => n != null && s.Db.Modules.TryGetValue(n, out var m) && m.Type != "TR" ? ParamsJson(m) : "[]", false);
            c.CreateFunction("col_length", (string t, string col) => s.ColLength(t, col), false);
            c.CreateFunction("ident_current", (string t) => s.IdentCurrent(t), false);
            c.CreateFunction("tsql_error_message", () => s.LastError?.Message, false);
            c.CreateFunction<long?>("error_number", () => (long?)s.LastError?.Number, false);
            c.CreateFunction<long?>("error_severity", () => (long?)s.LastError?.Class, false);
            c.CreateFunction<long?>("error_state", () => (long?)s.LastError?.State, false);
            c.CreateFunction<long?>("error_line", () => s.LastError == null ? (long?)null : 1L, false);
            c.CreateFunction<string>("error_procedure", () => (string)null, false);
            c.CreateFunction("tsql_typeof", (string t) => t, true);
            c.CreateFunction("quotename", (string v, string q) => Quote(v, q), true);
        }

        /// <summary>QUOTENAME: the name between the quote and its closing one, which is doubled inside; null for other quotes.</summary>
        static string Quote(string v, string q)
        {
            if (v == null || string.IsNullOrEmpty(q)) return null;
            string close = q[0] switch { '[' or ']' => "]", '(' or ')' => ")", '<' or '>' => ">", '{' or '}' => "}", '\'' => "'", '"' => "\"", '`' => "`", _ => null };
            if (close == null) return null;
            string open = close switch { "]" => "[", ")" => "(", ">" => "<", "}" => "{", _ => close };
            return open + v.Replace(close, close + close) + close;
        }

        /// <summary>Catalog views (sys.*, INFORMATION_SCHEMA.*) as temporary views of the SQLite catalog.</summary>
        public const string CatalogViews = @"
CREATE TEMP VIEW IF NOT EXISTS __objects AS
  SELECT name, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type, CASE type WHEN 'table' THEN 'USER_TABLE' ELSE 'VIEW' END AS type_desc, sql AS definition
  FROM main.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE 'sqlite\_%' ESCAPE '\' AND name NOT LIKE '\_\_%' ESCAPE '\'
  UNION ALL SELECT name, type, CASE type WHEN 'P' THEN 'SQL_STORED_PROCEDURE' WHEN 'FN' THEN 'SQL_SCALAR_FUNCTION' WHEN 'IF' THEN 'SQL_INLINE_TABLE_VALUED_FUNCTION' WHEN 'TF' THEN 'SQL_TABLE_VALUED_FUNCTION' ELSE 'SQL_TRIGGER' END, src FROM main.__procs;
CREATE TEMP VIEW IF NOT EXISTS sys_objects AS SELECT name, objid(name) AS object_id, type, type_desc, 1 AS schema_id, 0 AS parent_object_id, 0 AS is_ms_shipped, '2000-01-01 00:00:00.000' AS create_date, '2000-01-01 00:00:00.000' AS modify_date FROM __objects;
CREATE TEMP VIEW IF NOT EXISTS sys_all_objects AS SELECT * FROM sys_objects;
CREATE TEMP VIEW IF NOT EXISTS sysobjects AS SELECT name, objid(name) AS id, type AS xtype, type, 1 AS uid, 0 AS parent_obj, '2000-01-01 00:00:00.000' AS crdate FROM __objects;
CREATE TEMP VIEW IF NOT EXISTS sys_tables AS SELECT name, object_id, schema_id, type, type_desc, create_date, modify_date FROM sys_objects WHERE type = 'U';
CREATE TEMP VIEW IF NOT EXISTS sys_views AS SELECT name, object_id, schema_id, type, type_desc FROM sys_objects WHERE type = 'V';
CREATE TEMP VIEW IF NOT EXISTS sys_procedures AS SELECT name, object_id, schema_id, type, type_desc FROM sys_objects WHERE type = 'P';
CREATE TEMP VIEW IF NOT EXISTS sys_schemas AS SELECT 'dbo' AS name, 1 AS schema_id, 1 AS principal_id;
CREATE TEMP VIEW IF NOT EXISTS sys_sql_modules AS SELECT objid(name) AS object_id, src AS definition FROM main.__procs UNION ALL SELECT objid(name), sql FROM main.sqlite_master WHERE type = 'view';
CREATE TEMP VIEW IF NOT EXISTS sys_types AS SELECT column1 AS name, column2 AS system_type_id, column3 AS user_type_id, column4 AS prec, column5 AS max_length FROM (VALUES
  ('int', 56, 56, 10, 4), ('integer', 56, 56, 10, 4), ('bigint', 127, 127, 19, 8), ('smallint', 52, 52, 5, 2), ('tinyint', 48, 48, 3, 1), ('bit', 104, 104, 1, 1),
  ('decimal', 106, 106, 18, 9), ('numeric', 108, 108, 18, 9), ('money', 60, 60, 19, 8), ('float', 62, 62, 53, 8), ('real', 59, 59, 24, 4), ('datetime', 61, 61, 23, 8),
  ('date', 40, 40, 10, 3), ('datetime2', 42, 42, 27, 8), ('smalldatetime', 58, 58, 16, 4), ('time', 41, 41, 16, 5), ('uniqueidentifier', 36, 36, 0, 16),
  ('nvarchar', 231, 231, 0, 8000), ('varchar', 167, 167, 0, 8000), ('nchar', 239, 239, 0, 8000), ('char', 175, 175, 0, 8000), ('ntext', 99, 99, 0, 16),
  ('text', 35, 35, 0, 16), ('varbinary', 165, 165, 0, 8000), ('binary', 173, 173, 0, 8000), ('image', 34, 34, 0, 16), ('xml', 241, 241, 0, -1), ('sysname', 231, 256, 0, 256));
CREATE TEMP VIEW IF NOT EXISTS sys_columns AS SELECT objid(m.name) AS object_id, p.name AS name, p.cid + 1 AS column_id, CASE WHEN p.""notnull"" THEN 0 ELSE 1 END AS is_nullable,
  CASE WHEN p.pk AND lower(p.type) = 'integer' OR i.col IS NOT NULL THEN 1 ELSE 0 END AS is_identity, replace(replace(p.type, ' real', ''), ' text', '') AS type_name, 0 AS is_computed,
  CASE WHEN lower(p.type) LIKE '%(max)%' OR p.type LIKE '%(-1)%' THEN -1 WHEN ty.system_type_id IN (231, 239) AND instr(p.type, '(') > 0 THEN 2 * CAST(substr(p.type, instr(p.type, '(') + 1) AS INTEGER)
    WHEN ty.system_type_id IN (167, 175, 165, 173) AND instr(p.type, '(') > 0 THEN CAST(substr(p.type, instr(p.type, '(') + 1) AS INTEGER) ELSE IFNULL(ty.max_length, -1) END AS max_length,
  IFNULL(ty.user_type_id, 0) AS user_type_id, IFNULL(ty.system_type_id, 0) AS system_type_id,
  CASE WHEN instr(p.type, ',') > 0 THEN CAST(substr(p.type, instr(p.type, '(') + 1) AS INTEGER) ELSE IFNULL(ty.prec, 0) END AS precision,
  CASE WHEN instr(p.type, ',') > 0 THEN CAST(substr(p.type, instr(p.type, ',') + 1) AS INTEGER) ELSE 0 END AS scale
  FROM main.sqlite_master m JOIN pragma_table_info(m.name) p
  LEFT JOIN sys_types ty ON ty.name = lower(trim(replace(replace(CASE WHEN instr(p.type, '(') > 0 THEN substr(p.type, 1, instr(p.type, '(') - 1) ELSE p.type END, ' real', ''), ' text', ''))) LEFT JOIN main.__identity i ON i.tbl = m.name AND i.col = p.name
  WHERE m.type IN ('table','view') AND m.name NOT LIKE '\_\_%' ESCAPE '\';
CREATE TEMP VIEW IF NOT EXISTS syscolumns AS SELECT object_id AS id, name, column_id AS colid, is_nullable AS isnullable FROM sys_columns;
CREATE TEMP VIEW IF NOT EXISTS sys_identity_columns AS SELECT * FROM sys_columns WHERE is_identity = 1;
CREATE TEMP VIEW IF NOT EXISTS sys_parameters AS SELECT objid(p.name) AS object_id, json_extract(j.value, '$[0]') AS name, j.key + 1 AS parameter_id, json_extract(j.value, '$[1]') AS is_output
  FROM main.__procs p, json_each(proc_params(p.name)) j;
CREATE TEMP VIEW IF NOT EXISTS sys_triggers AS SELECT name, objid(name) AS object_id, 0 AS parent_id, 1 AS parent_class, 0 AS is_disabled FROM main.__procs WHERE type = 'TR';
CREATE TEMP VIEW IF NOT EXISTS sys_indexes AS SELECT objid(tbl_name) AS object_id, name, 0 AS index_id, 2 AS type, 0 AS is_primary_key, 0 AS is_unique FROM main.sqlite_master WHERE type = 'index';
CREATE TEMP VIEW IF NOT EXISTS sys_index_columns AS SELECT 0 AS object_id, 0 AS index_id, 0 AS column_id, 0 AS index_column_id, 0 AS key_ordinal, 0 AS is_included_column, 0 AS is_descending_key WHERE 0;
CREATE TEMP VIEW IF NOT EXISTS sys_sql_expression_dependencies AS SELECT 0 AS referencing_id, 0 AS referenced_id, '' AS referenced_entity_name WHERE 0;
CREATE TEMP VIEW IF NOT EXISTS information_schema_tables AS SELECT NULL AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, CASE type WHEN 'U' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM __objects WHERE type IN ('U','V');
CREATE TEMP VIEW IF NOT EXISTS information_schema_columns AS SELECT NULL AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION,
  p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.""notnull"" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE,
  lower(replace(replace(CASE WHEN instr(p.type, '(') > 0 THEN substr(p.type, 1, instr(p.type, '(') - 1) ELSE p.type END, ' real', ''), ' text', '')) AS DATA_TYPE,
  CASE WHEN instr(p.type, '(') > 0 AND lower(p.type) LIKE '%char%' THEN CAST(substr(p.type, instr(p.type, '(') + 1) AS INTEGER) END AS CHARACTER_MAXIMUM_LENGTH,
  NULL AS NUMERIC_PRECISION, NULL AS NUMERIC_SCALE
  FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view') AND m.name NOT LIKE '\_\_%' ESCAPE '\' AND m.name NOT LIKE 'sqlite\_%' ESCAPE '\';
CREATE TEMP VIEW IF NOT EXISTS information_schema_routines AS SELECT name AS ROUTINE_NAME, 'dbo' AS ROUTINE_SCHEMA, CASE type WHEN 'P' THEN 'PROCEDURE' ELSE 'FUNCTION' END AS ROUTINE_TYPE, src AS ROUTINE_DEFINITION FROM main.__procs WHERE type IN ('P','FN','IF','TF');
CREATE TEMP VIEW IF NOT EXISTS information_schema_views AS SELECT NULL AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, sql AS VIEW_DEFINITION FROM main.sqlite_master WHERE type = 'view';
CREATE TEMP TABLE IF NOT EXISTS __databases(name TEXT COLLATE NOCASE, database_id INTEGER, dbid INTEGER, state_desc TEXT, state INTEGER, create_date TEXT, crdate TEXT, filename TEXT, compatibility_level INTEGER);
CREATE TEMP VIEW IF NOT EXISTS sys_database_files AS SELECT file_id, type, CASE type WHEN 0 THEN 'ROWS' ELSE 'LOG' END AS type_desc, 1 - type AS data_space_id, name,
  CASE type WHEN 0 THEN (SELECT file FROM pragma_database_list WHERE name = 'main') ELSE '' END AS physical_name, 'ONLINE' AS state_desc FROM main.__files;
CREATE TEMP VIEW IF NOT EXISTS sys_filegroups AS SELECT 'PRIMARY' AS name, 1 AS data_space_id, 'FG' AS type, 'ROWS_FILEGROUP' AS type_desc, 1 AS is_default;
CREATE TEMP VIEW IF NOT EXISTS sys_databases AS SELECT * FROM __databases;
CREATE TEMP VIEW IF NOT EXISTS sysdatabases AS SELECT * FROM __databases;
";
    }
}

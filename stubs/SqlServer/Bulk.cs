// Stand-in for Microsoft SQL Server: the bulk load of SqlBulkCopy (the table's collations that it asks
// for, INSERT BULK, then the rows of a bulk load request), user-defined table types (CREATE TYPE … AS
// TABLE, DECLARE @t <type>) and table-valued parameters, whose rows the procedure reads as a table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServerStandIn
{
    partial class Session
    {
        string bulkTable; bool bulkKeepNulls;

        /// <summary>INSERT BULK t (columns) [WITH (options)]: the table that the next bulk load request fills.</summary>
        bool InsertBulk(string sql)
        {
            if (!System.Text.RegularExpressions.Regex.IsMatch(sql, @"^\s*insert\s+bulk\s", System.Text.RegularExpressions.RegexOptions.IgnoreCase)) return false;
            var t = TSql.Tokenize(sql);
            Log("batch: " + sql);
            bool err = false;
            try
            {
                int i = 2; var name = LastName(t, ref i);
                if (!Exists("table", name)) throw new SqlError(208, $"Invalid object name '{name}'.");
                int w = i < t.Count && t[i].Is("(") ? TSql.Close(t, i) : i;
                bulkTable = name;
                bulkKeepNulls = w < t.Count && t[w].Is("WITH") && t.Skip(w).Any(x => x.Is("KEEP_NULLS"));
            }
            catch (Exception ex) { err = true; bulkTable = null; ReportError(ex, sql); }
            W.Final(0xFD, err); Flush();
            return true;
        }

        /// <summary>The rows of a bulk load request go into the table of the INSERT BULK before it, each by its column
        /// name; a null takes the column's default unless the options keep nulls (as SqlBulkCopyOptions.KeepNulls).</summary>
        void BulkLoad(byte[] data)
        {
            bool err = false; int n = 0;
            try
            {
                if (bulkTable == null) throw new SqlError(4804, "While reading current row from host, a premature end-of-message was encountered.");
                var (cols, rows) = SqlServerStandIn.Tds.ParseBulkLoad(data);
                Log($"bulk load: {rows.Count} rows into {bulkTable} ({string.Join(", ", cols.Select(c => c.name))})");
                var types = ColumnTypes(bulkTable);
                foreach (var row in rows)
                {
                    var use = Enumerable.Range(0, cols.Count).Where(k => bulkKeepNulls || row[k] != null).ToList();
                    using var cmd = Conn.CreateCommand();
                    cmd.CommandText = use.Count == 0 ? $"INSERT INTO [{bulkTable}] DEFAULT VALUES"
                        : $"INSERT INTO [{bulkTable}] ({string.Join(", ", use.Select(k => "[" + cols[k].name + "]"))}) VALUES ({string.Join(", ", use.Select(k => "@p" + k))})";
                    foreach (var k in use)
                    {
                        types.TryGetValue(cols[k].name, out var decl);
                        cmd.Parameters.AddWithValue("@p" + k, Values.Coerce(decl, row[k]) ?? DBNull.Value);
                    }
                    cmd.ExecuteNonQuery(); n++;
                }
                rowcount = n;
            }
            catch (Exception ex) { err = true; ReportError(ex, "bulk load into " + bulkTable); }
            bulkTable = null;
            if (!err) W.Done(0xFD, TokenWriter.Count, n, 0xF0);
            W.Final(0xFD, err); Flush();
        }

        /// <summary>Declared types of a table's columns (a temporary table first, as names resolve).</summary>
        Dictionary<string, string> ColumnTypes(string table)
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using var cmd = Conn.CreateCommand();
            cmd.CommandText = "SELECT name, type FROM pragma_table_info(@t, 'temp') UNION ALL SELECT name, type FROM pragma_table_info(@t, 'main') WHERE NOT EXISTS (SELECT 1 FROM pragma_table_info(@t, 'temp'))";
            cmd.Parameters.AddWithValue("@t", table);
            using var r = cmd.ExecuteReader();
            while (r.Read()) d[r.GetString(0)] = r.IsDBNull(1) ? "" : r.GetString(1);
            return d;
        }

        /// <summary>Declared types of a reader's columns with their length, precision and scale (the reader's type names
        /// stop at the parenthesis), from the base column where there is one.</summary>
        List<string> FullDecls(Microsoft.Data.Sqlite.SqliteDataReader r)
        {
            var l = new List<string>(); var st = r.GetSchemaTable();
            var tables = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < r.FieldCount; i++)
            {
                string tbl = st.Rows[i]["BaseTableName"] as string, col = st.Rows[i]["BaseColumnName"] as string, d = null;
                if (!string.IsNullOrEmpty(tbl) && !string.IsNullOrEmpty(col))
                {
                    if (!tables.TryGetValue(tbl, out var ct)) tables[tbl] = ct = ColumnTypes(tbl);
                    ct.TryGetValue(col, out d);
                }
                l.Add(d ?? SafeDecl(r, i));
            }
            return l;
        }

        /// <summary>sp_tablecollations_100 N'schema.[table]': per column its id, name and collation (null for a column that
        /// is no text), which SqlBulkCopy reads before it writes INSERT BULK.</summary>
        void TableCollations(string obj)
        {
            var t = TSql.Tokenize(obj ?? "").Where(x => x.IsName).ToList();
            var name = t.Count > 0 ? t[t.Count - 1].V : "";
            var types = ColumnTypes(name);
            var rows = types.Select((c, i) => new object[] { (long)(i + 1), c.Key, TSql.TextTypes.Contains(TSql.TypeBase(c.Value)) ? SqlServerStandIn.Tds.Collation : null,
                TSql.TextTypes.Contains(TSql.TypeBase(c.Value)) ? "Latin1_General_CI_AS" : null }).ToList();
            lastSchema = null;
            Send(new List<string> { "colid", "name", "tds_collation_100", "collation_100" }, new List<string> { "int", "nvarchar(128)", "varbinary(5)", "nvarchar(128)" }, rows, new Frame { InProc = true });
        }

        // ---------------- table types and table-valued parameters ----------------

        static string TypeName(string type) => type?.Replace("[", "").Replace("]", "").Split('.').Last().Trim();

        /// <summary>CREATE TYPE name AS TABLE (columns) [WITH (...)]: kept with its column list; CREATE TYPE name FROM type
        /// (an alias of a base type) keeps nothing.</summary>
        void CreateType(List<Tok> t, int i)
        {
            var name = LastName(t, ref i);
            if (!(i + 1 < t.Count && t[i].Is("AS") && t[i + 1].Is("TABLE"))) return;
            if (TableTypeBody(name) != null) throw new SqlError(219, $"The type '{name}' already exists, or you do not have permission to create it.");
            int open = i + 2, close = TSql.Close(t, open);
            using (var c = Conn.CreateCommand())
            {
                c.CommandText = "INSERT INTO __types VALUES (@n, @s)";
                c.Parameters.AddWithValue("@n", name); c.Parameters.AddWithValue("@s", TSql.Join(t.GetRange(open, close - open)));
                c.ExecuteNonQuery();
            }
            Changed();
        }

        void DropType(string name, bool ifExists)
        {
            using var c = Conn.CreateCommand();
            c.CommandText = "DELETE FROM __types WHERE name = @n"; c.Parameters.AddWithValue("@n", name);
            if (c.ExecuteNonQuery() == 0 && !ifExists) throw new SqlError(218, $"Could not find the type '{name}'. Either it does not exist or you do not have the necessary permission.");
        }

        /// <summary>The column list "( … )" of a table type, or null when the name is no table type.</summary>
        List<Tok> TableTypeBody(string type)
        {
            var n = TypeName(type);
            if (string.IsNullOrEmpty(n) || n.StartsWith("@") || Values.FromDecl("", n) != null) return null;
            using var c = Conn.CreateCommand();
            c.CommandText = "SELECT src FROM main.__types WHERE name = @n"; c.Parameters.AddWithValue("@n", n);
            return c.ExecuteScalar() is string src ? TSql.Tokenize(src) : null;
        }

        public object TypeId(string n)
        {
            if (n == null) return null;
            var b = TypeName(n);
            return Values.FromDecl("", b) != null || TableTypeBody(b) != null ? (long?)Database.ObjectId(b) : null;
        }

        /// <summary>A table variable: a temporary table of the given column list.</summary>
        void CreateTableVar(string name, List<Tok> body)
        {
            var ct = new List<Tok> { Tok.W("CREATE"), Tok.W("TEMP"), Tok.W("TABLE"), new Tok(TK.Ident, name) }; ct.AddRange(body);
            var (sql, _, _, _) = TSql.CreateTable(ct, 4);
            Exec($"DROP TABLE IF EXISTS temp.[{name}]");
            Exec(TSql.Join(TSql.Rewrite(sql)));
        }

        /// <summary>A parameter whose type is a table type becomes a table variable holding the rows passed (a
        /// table-valued parameter from the client, or a table variable of the caller); none passed: an empty table.
        /// False when the type is no table type.</summary>
        bool BindTable(Frame f, string name, string type, object value)
        {
            var body = TableTypeBody(type);
            if (body == null)
            {
                if (value is TableValue) throw new SqlError(206, $"Operand type clash: table type is incompatible with {type}.");
                return false;
            }
            var tv = value as TableValue;
            if (tv != null && tv.Type == null && name.Equals(tv.Source, StringComparison.OrdinalIgnoreCase)) { f.TableVars.Add(name); return true; }
            CreateTableVar(name, body);
            f.TableVars.Add(name);
            if (tv == null || tv.Rows.Count == 0) return true;
            var cols = new List<(string name, string type)>();
            using (var c = Conn.CreateCommand())
            {
                c.CommandText = "SELECT name, type FROM pragma_table_info(@t, 'temp')"; c.Parameters.AddWithValue("@t", name);
                using var r = c.ExecuteReader(); while (r.Read()) cols.Add((r.GetString(0), r.IsDBNull(1) ? "" : r.GetString(1)));
            }
            int width = tv.Rows[0].Length;
            if (width != cols.Count) throw new SqlError(8047, $"The table-valued parameter {name} has {width} columns where its type {TypeName(type)} has {cols.Count}.");
            var use = Enumerable.Range(0, width).Where(k => tv.Type == null || !tv.Type.Columns[k].Default).ToList();
            using var cmd = Conn.CreateCommand();
            cmd.CommandText = $"INSERT INTO temp.[{name}] ({string.Join(", ", use.Select(k => "[" + cols[k].name + "]"))}) VALUES ({string.Join(", ", use.Select(k => "@p" + k))})";
            foreach (var row in tv.Rows)
            {
                cmd.Parameters.Clear();
                foreach (var k in use) cmd.Parameters.AddWithValue("@p" + k, Values.Coerce(cols[k].type, row[k]) ?? DBNull.Value);
                cmd.ExecuteNonQuery();
            }
            return true;
        }

        /// <summary>A table variable of the caller passed as an argument: its rows.</summary>
        TableValue TableVarValue(string name)
        {
            var rows = new List<object[]>();
            using var c = Conn.CreateCommand(); c.CommandText = $"SELECT * FROM temp.[{name}]";
            using var r = c.ExecuteReader();
            while (r.Read()) { var row = new object[r.FieldCount]; for (int i = 0; i < row.Length; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i); rows.Add(row); }
            return new TableValue { Rows = rows, Source = name };
        }
    }
}

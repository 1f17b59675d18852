// Stand-in for Microsoft SQL Server: the bulk load of SqlBulkCopy (the table's collations that it asks
// for, INSERT BULK, then the rows of a bulk load request).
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
    }
}

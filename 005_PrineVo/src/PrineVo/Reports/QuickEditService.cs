/*
 * Supports editing a single cell of a report grid in place. Resolve checks the requested column
 * against the report's QuickEditDef and then against either a custom field entry or the table's
 * SQL Server catalog schema, and maps the column's SQL type to one of four editor kinds. Save then
 * writes the value, either through the resolved field's custom saver or through a one-row
 * parameterized UPDATE. Both read schema from a per-table cache that lasts until ClearCache, and
 * Save expects a QuickEditField produced by Resolve for the same def.
 */
using WelteRex;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrineVo.Reports
{
    // Dò schema + Resolve + Save dùng chung cho kiểu văn bản/ số/ ngày/ bit.
    // Ghi 1 lần: UPDATE [t] SET [c] = @Value WHERE [khoa] = @Key, giá trị luôn đi qua tham số SQL - không nối chuỗi giá trị.
    public static class QuickEditService
    {
        private const string SqlTableColumns = @"select c.name as ColumnName, t.name as TypeName, c.max_length as MaxLength,
    c.precision as [Precision], c.scale as Scale, c.is_nullable as IsNullable, c.is_identity as IsIdentity,
    c.is_computed as IsComputed,
    cast(case when exists (select 1 from sys.index_columns ic
            inner join sys.indexes i on i.object_id = ic.object_id and i.index_id = ic.index_id
            where i.is_primary_key = 1 and ic.object_id = c.object_id and ic.column_id = c.column_id)
        then 1 else 0 end as bit) as IsPrimaryKey
from sys.columns c
inner join sys.types t on t.user_type_id = c.system_type_id
where c.object_id = object_id(@Table)";
        /// <summary>Lấy toàn bộ cột bảng, cache theo tên bảng. Trả dictionary.</summary>
        public static Dictionary<string, QuickEditColumnInfo> GetTableColumns(string table)
        {
            // The returned dictionary is the cached instance that every caller shares, keyed
            // case-insensitively by table and then by column name. A table that does not exist is
            // cached as an empty map until ClearCache runs. If several threads ask for the same
            // table at once, the factory may run more than once, but only one result is kept.
            return columnCache.GetOrAdd(table, t => {
                List<QuickEditColumnInfo> list = Db.Query<QuickEditColumnInfo>(SqlTableColumns, new { Table = t });
                Dictionary<string, QuickEditColumnInfo> map = new Dictionary<string, QuickEditColumnInfo>(StringComparer.OrdinalIgnoreCase);
                foreach (QuickEditColumnInfo info in list) {
                    map[info.ColumnName] = info;
                }
                return map;
            });
        }

        /// <summary>Xóa cache schema; lần sau sẽ đọc lại schema từ DB.</summary>
        public static void ClearCache()
        {
            // Cached entries are never refreshed, so this must be called after a table's columns
            // change for the new schema to be read.
            columnCache.Clear();
        }

        /// <summary>Phân giải cột sửa: cột Custom lấy type từ def hoặc từ kiểu dữ liệu của grid. Ngược lại tra db schema (bắt buộc Table).
        /// PK/identity/computed cấm sửa; kiểu chưa hỗ trợ trả lý do tường minh.</summary>
        public static QuickEditField Resolve(QuickEditDef def, string keyColumn, string column, Type gridDataType, out string error)
        {
            error = null;
            // Checks run in a fixed order. The first one that fails sets error and returns null,
            // and every non-null result comes back with error left null.
            if (def == null || string.IsNullOrEmpty(column)) { error = "Bảng kê này chưa bật sửa nhanh."; return null; }
            // The key column is refused by name, ignoring case, before any schema lookup.
            if (string.Equals(column, keyColumn, StringComparison.OrdinalIgnoreCase)) { error = "Không sửa nhanh được cột khóa."; return null; }
            if (def.ExcludeCols.Contains(column)) { error = "Cột này không cho sửa nhanh."; return null; }
            QuickEditCustomField custom;
            // Custom fields are checked before the Table requirement, so a report with no Table
            // can still edit its custom columns.
            if (def.CustomFields.TryGetValue(column, out custom))
            {
                // cột custom: type từ grid->CLR, AllowNull=true (Save tự xử lý rỗng=null).
                Type clr = gridDataType ?? typeof(string);
                // The editor kind comes from custom.Type when it is set, otherwise from the grid's
                // CLR type. With no grid type, the column is treated as text.
                return new QuickEditField { Column = column, Type = custom.Type.HasValue ? custom.Type.Value : FromClrType(clr), AllowNull = true, IsInteger = IsIntegerClr(clr), Custom = custom };
            }
            if (string.IsNullOrEmpty(def.Table)) { error = "Bảng kê này chưa khai báo bảng dữ liệu để sửa nhanh."; return null; }
            Dictionary<string, QuickEditColumnInfo> schema = GetTableColumns(def.Table);
            // A null keyColumn is looked up as an empty string, so the check fails with a message
            // instead of throwing.
            if (!schema.ContainsKey(keyColumn ?? "")) { error = string.Format("Bảng {0} không có cột khóa {1}.", def.Table, keyColumn); return null; }
            QuickEditColumnInfo info;
            if (!schema.TryGetValue(column, out info)) { error = "Cột này không thuộc bảng dữ liệu, không sửa nhanh được."; return null; }
            if (info.IsPrimaryKey || info.IsIdentity || info.IsComputed) { error = "Cột này là khóa hoặc cột tự tính, không sửa nhanh được."; return null; }
            // Column is taken from the schema row, so the UPDATE uses the database's own spelling
            // of the name rather than the grid's.
            QuickEditField f = new QuickEditField { Column = info.ColumnName, AllowNull = info.IsNullable, Info = info };
            switch ((info.TypeName ?? "").ToLowerInvariant())
            {
                // max_length is -1 for varchar(max), which is stored here as 0.
                case "char": case "varchar": f.Type = QuickEditType.Text; f.MaxLength = info.MaxLength < 0 ? 0 : info.MaxLength; break;
                // For nchar and nvarchar, max_length counts bytes at two per character. So
                // nvarchar(50) reports 100 and gets MaxLength 50, while nvarchar(max) reports -1
                // and gets 0.
                case "nchar": case "nvarchar": f.Type = QuickEditType.Text; f.MaxLength = info.MaxLength > 0 ? info.MaxLength / 2 : 0; break;
                case "text": case "ntext": f.Type = QuickEditType.Text; break;
                // Only these four types set IsInteger. decimal and numeric stay non-integer even
                // with scale 0.
                case "tinyint": case "smallint": case "int": case "bigint": f.Type = QuickEditType.Number; f.IsInteger = true; break;
                case "decimal": case "numeric": case "money": case "smallmoney": case "float": case "real": f.Type = QuickEditType.Number; break;
                case "date": case "datetime": case "datetime2": case "smalldatetime": f.Type = QuickEditType.Date; break;
                case "bit": f.Type = QuickEditType.Bool; break;
                // Any other SQL type, such as uniqueidentifier or varbinary, is rejected with its
                // type name in the message.
                default: error = string.Format("Kiểu dữ liệu {0} chưa hỗ trợ sửa nhanh.", info.TypeName); return null;
            }
            return f;
        }

        public static void Save(QuickEditDef def, QuickEditField field, QuickEditArgs args)
        {
            // ghi 1 lần: cột custom tự Save; ngược lại UPDATE + báo lỗi khi không tìm thấy hàng.
            Db.ExecTran(db => {
                // Custom savers receive the same db handle and args, and the delegate returns
                // before touching any schema or SQL.
                if (field.Custom != null) { field.Custom.Save(db, args); return; }
                Dictionary<string, QuickEditColumnInfo> schema = GetTableColumns(def.Table);
                // Indexing throws if args.KeyColumn is not a column of the table. Resolve checks
                // its key column against the same cached schema.
                QuickEditColumnInfo keyInfo = schema[args.KeyColumn];
                // Only identifiers are built into the SQL text, each bracket-quoted by QuoteName;
                // the new value and the key go in as typed parameters.
                string sql = "update " + QuoteName(def.Table) + " set " + QuoteName(field.Column) + " = @Value where " + QuoteName(keyInfo.ColumnName) + " = @Key";
                // Each parameter takes its SqlDbType from the column it targets. For example, @Key
                // is typed int for an int key column, and @Value matches the edited column.
                int rows = db.ExecNonQuery(sql, new SqlParameter[] { CreateParameter("@Value", field.Info, args.NewValue), CreateParameter("@Key", keyInfo, args.Key) });
                // An UPDATE that matches no row is turned into an exception, so the edit is
                // reported as failed rather than dropped silently.
                if (rows <= 0) throw new InvalidOperationException(string.Format("Không tìm thấy {0} = {1} trong bảng {2}.", args.KeyColumn, args.Key, def.Table));
            },
            ex => log.ErrorException(string.Format("Quick edit {0}.{1} key {2} failed: {3}", def.Table, args.Column, args.Key, ex.Message), ex),
            null);
        }

        /// <summary>
        /// Nullable types are unwrapped first, so int? and int both give Number. Anything that is
        /// not bool, DateTime or a numeric type, such as Guid, falls through to Text.
        /// </summary>
        public static QuickEditType FromClrType(Type type)
        {
            // loại bỏ ?
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t == typeof(bool)) return QuickEditType.Bool;
            if (t == typeof(DateTime)) return QuickEditType.Date;
            if (t == typeof(decimal) || t == typeof(double) || t == typeof(float) || IsIntegerClr(t)) return QuickEditType.Number;
            return QuickEditType.Text;
        }

        /// <summary>
        /// Only int, long, short and byte count as integers, whether nullable or not.
        /// </summary>
        private static bool IsIntegerClr(Type type)
        {
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte);
        }

        private static SqlParameter CreateParameter(string name, QuickEditColumnInfo info, object value)
        {
            // The parameter's type is derived from the schema type name through ToSqlDbType.
            SqlParameter parameter = new SqlParameter(name, ToSqlDbType(info.TypeName));
            // Precision and scale are copied only for decimal and numeric. A decimal(18,2) column
            // therefore gets a parameter declared with precision 18 and scale 2.
            if (parameter.SqlDbType == SqlDbType.Decimal) {
                parameter.Precision = info.Precision;
                parameter.Scale = info.Scale;
            }
            // A null value is sent as DBNull, which writes SQL NULL.
            parameter.Value = value ?? (object)DBNull.Value;
            return parameter;
        }

        private static SqlDbType ToSqlDbType(string typeName)
        {
            string name = (typeName ?? "").ToLowerInvariant();
            // numeric has no SqlDbType member, so it is mapped to Decimal by hand. Other names are
            // parsed ignoring case, for example datetime2 to DateTime2, and names that fail to
            // parse fall back to NVarChar.
            if (name == "numeric") return SqlDbType.Decimal;
            SqlDbType type;
            return Enum.TryParse(name, true, out type) ? type : SqlDbType.NVarChar;
        }

        private static string QuoteName(string name)
        {
            // Each dot-separated part is trimmed, stripped of outer brackets, has every ] doubled
            // and is wrapped in brackets again. For example, dbo.Orders gives [dbo].[Orders] and
            // a]b gives [a]]b].
            return string.Join(".", name.Split('.').Select(part => "[" + part.Trim().Trim('[', ']').Replace("]", "]]") + "]"));
        }

        // private fields
        private static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>Schema cache theo bảng.</summary>
        private static readonly ConcurrentDictionary<string, Dictionary<string, QuickEditColumnInfo>> columnCache = new ConcurrentDictionary<string, Dictionary<string, QuickEditColumnInfo>>(StringComparer.OrdinalIgnoreCase);
    }
}

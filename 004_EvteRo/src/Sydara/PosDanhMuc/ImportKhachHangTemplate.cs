/*
 * Imports rows from a spreadsheet template into S00T_KhachHang and its two lookup tables.
 * DoImportRows collects distinct group codes, department codes and row codes, then upserts groups,
 * then departments, then the main rows. Each upsert uses the same pattern: create an empty temp
 * table shaped like the target, bulk-copy a DataTable into it on the same connection and
 * transaction, and MERGE it into the target. Each step commits on its own, so an error in a later
 * step leaves earlier ones in place. The two subclasses change the grid name, add header labels
 * and override SetLoaiKhachHang.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.ImportExport;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using NLog;

namespace Sydara.PosDanhMuc
{
    public class ImportKhachHangTemplate : ImportTableTemplate
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public override string GridName => "S00F_BK_KhachHang.g";
        public override string RequiredCodeColumn => "MaKH";
        public override string RequiredCodeDisplayName => "mã khách hàng";
        public override Dictionary<string, string> GetTextColumns()
        {
            // Reads the captions of the columns in the grid named by the virtual GridName, so each
            // subclass gets the captions of its own grid.
            var headers = Db.Query<CodeNameItem>(@"
  select Code=c.ColName,Name=l.I18nCaption
  from sys_ModuleGrid c
  inner join sys_ModuleGrid g on c.GridID = g.ID and g.ColName = @GridName
  inner join sys_I18n l on c.ColName = l.I18nCode and l.I18nForm=g.ColName", "@GridName", SqlDbType.NVarChar, GridName);

            // Fixed header labels, with and without diacritics; lookups are case-sensitive because
            // the default comparer is used, and grid captions added afterwards replace any fixed
            // label with the same text.
            var dc = new Dictionary<string, string>
            {
                { "Mã", "MaKH" },
                { "Ma", "MaKH" },
                { "Khách hàng", "MaKH" },
                { "Mã khách", "MaKH" },
                { "Mã khách hàng", "MaKH" },
                { "Tên", "TenKH_V" },
                { "Ten", "TenKH_V" },
                { "Tên khách", "TenKH_V" },
                { "Tên khách hàng", "TenKH_V" },
                { "Ten khach hang", "TenKH_V" },
                { "Mô tả", "MoTa" },
                { "Mo ta", "MoTa" },
                { "Nhóm", "NhomKH" },
                { "Nhóm hàng", "NhomKH" },
                { "Nhom", "NhomKH" },
                { "Nhom hang", "NhomKH" },
                { "Tên nhóm", "TenNhomKH" },
                { "Tên nhóm hàng", "TenNhomKH" },
                { "Ten nhom", "TenNhomKH" },
                { "Ten nhom hang", "TenNhomKH" },
            };
            // Nhãn người dùng nhìn thấy trên template Excel → tên cột trong CoreData,
            // lấy từ mô hình hiển thị của grid nhập.
            foreach (var item in headers)
                dc[item.Name] = item.Code;
            return dc;
        }

        public override DataTable LoadEmpty()
        {
            // TOP 0 returns only the schema: the table's columns plus three bit flags and two
            // empty-string name columns that exist only in the template.
            return Db.QueryReturnTable("Select top 0 *,NhanVien = convert(bit,0),NguoiMua = convert(bit,0), NguoiBan = convert(bit,0),TenNhomKH = '',TenBoPhan = '' from S00T_KhachHang");
        }

        protected override void DoImportRows(DataTable dataSource, DataRow[] rows)
        {
            // All three maps ignore case, so codes that differ only in case collapse into one
            // entry.
            var dicNhom = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var dicBoPhan = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var dicKhachHang = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);

            foreach (var row in rows)
            {
                var maKH = StringUtils.ChuanHoaMa(CoreCols.GetString("MaKH", row));
                // Rows whose normalized code is empty are skipped entirely, including their group
                // and department values.
                if (string.IsNullOrEmpty(maKH))
                    continue;

                // For duplicate codes, the indexer keeps the key as first inserted but replaces
                // the row. Example: "kh01" then "KH01" leave one entry keyed "kh01" that holds the
                // second row.
                dicKhachHang[maKH] = row;

                // Group and department codes are upper-cased after normalization; the row code is
                // only normalized.
                var maNhom = StringUtils.ChuanHoaMa(CoreCols.GetString("NhomKH", row)).ToUpper();
                if (!string.IsNullOrEmpty(maNhom))
                    dicNhom[maNhom] = Fields.ToRowText(row, "TenNhomKH", Fields.ToRowText(row, "TenNhom", maNhom));

                var maBo = StringUtils.ChuanHoaMa(CoreCols.GetString("MaBoPhan", row)).ToUpper();
                if (!string.IsNullOrEmpty(maBo))
                    dicBoPhan[maBo] = Fields.ToRowText(row, "TenBoPhan", maBo);
            }

            // Groups and departments are merged before the main rows; an empty map skips its step
            // and opens no connection.
            if (dicNhom.Count > 0)
                MergeNhomKH(dicNhom);
            if (dicBoPhan.Count > 0)
                MergeBoPhan(dicBoPhan);
            if (dicKhachHang.Count > 0)
                MergeKhachHang(dicKhachHang);
        }

        /// <summary>
        /// An empty name is replaced by the code here. The MERGE repeats that rule for inserts, and
        /// on a match it keeps the existing name when the incoming one is empty.
        /// </summary>
        private void MergeNhomKH(Dictionary<string, string> dicNhom)
        {
            log.Info("Bulk upserting {0} NhomKH", dicNhom.Count);

            var dt = new DataTable();
            dt.Columns.Add("MaNhom", typeof(string));
            dt.Columns.Add("TenNhom_V", typeof(string));
            foreach (var kvp in dicNhom)
            {
                var row = dt.NewRow();
                row["MaNhom"] = kvp.Key;
                row["TenNhom_V"] = !string.IsNullOrEmpty(kvp.Value) ? kvp.Value : kvp.Key;
                dt.Rows.Add(row);
            }

            // SELECT TOP 0 INTO copies the target's column types into a session temp table, which
            // only the connection that created it can see; the bulk copy therefore runs on
            // db.Connection inside db.Transaction.
            var createTemp = @"SELECT TOP 0 MaNhom, TenNhom_V INTO #ImportNhomKH FROM dbo.S00T_NhomKH";

            // HOLDLOCK keeps the key range locked from the match to the insert, so two concurrent
            // imports of the same code cannot both take the insert branch.
            var mergeSql = @"
MERGE dbo.S00T_NhomKH WITH (HOLDLOCK) AS t
USING #ImportNhomKH AS s ON t.[MaNhom] = s.[MaNhom]
WHEN MATCHED THEN UPDATE SET
    t.[TenNhom_V] = CASE WHEN s.[TenNhom_V] IS NOT NULL AND s.[TenNhom_V] <> '' THEN s.[TenNhom_V] ELSE t.[TenNhom_V] END
WHEN NOT MATCHED BY TARGET THEN INSERT
(
    [MaNhom], [TenNhom_V]
)
VALUES
(
    s.[MaNhom], ISNULL(NULLIF(s.[TenNhom_V], ''), s.[MaNhom])
);";

            using (var db = Db.Executor())
            {
                try
                {
                    db.BeginTransaction();
                    db.ExecNonQuery(createTemp);
                    using (var bulkCopy = new SqlBulkCopy(db.Connection, SqlBulkCopyOptions.Default, db.Transaction))
                    {
                        bulkCopy.DestinationTableName = "#ImportNhomKH";
                        // Columns are mapped by name, so the column order of dt need not match the
                        // temp table.
                        foreach (DataColumn col in dt.Columns)
                            bulkCopy.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                        bulkCopy.WriteToServer(dt);
                    }
                    db.ExecNonQuery(mergeSql);
                    db.Commit();
                }
                catch
                {
                    // The rollback undoes the temp table load and the merge together, and then the
                    // exception is rethrown to the caller.
                    db.Rollback();
                    throw;
                }
            }
        }

        /// <summary>
        /// Same steps as MergeNhomKH, applied to departments with the same name fallbacks.
        /// </summary>
        private void MergeBoPhan(Dictionary<string, string> dicBoPhan)
        {
            log.Info("Bulk upserting {0} BoPhan", dicBoPhan.Count);

            var dt = new DataTable();
            dt.Columns.Add("MaBoPhan", typeof(string));
            dt.Columns.Add("TenBoPhan_V", typeof(string));
            foreach (var kvp in dicBoPhan)
            {
                var row = dt.NewRow();
                row["MaBoPhan"] = kvp.Key;
                row["TenBoPhan_V"] = !string.IsNullOrEmpty(kvp.Value) ? kvp.Value : kvp.Key;
                dt.Rows.Add(row);
            }

            var createTemp = @"SELECT TOP 0 MaBoPhan, TenBoPhan_V INTO #ImportBoPhan FROM dbo.S00T_BoPhan";

            var mergeSql = @"
MERGE dbo.S00T_BoPhan WITH (HOLDLOCK) AS t
USING #ImportBoPhan AS s ON t.[MaBoPhan] = s.[MaBoPhan]
WHEN MATCHED THEN UPDATE SET
    t.[TenBoPhan_V] = CASE WHEN s.[TenBoPhan_V] IS NOT NULL AND s.[TenBoPhan_V] <> '' THEN s.[TenBoPhan_V] ELSE t.[TenBoPhan_V] END
WHEN NOT MATCHED BY TARGET THEN INSERT
(
    [MaBoPhan], [TenBoPhan_V]
)
VALUES
(
    s.[MaBoPhan], ISNULL(NULLIF(s.[TenBoPhan_V], ''), s.[MaBoPhan])
);";

            using (var db = Db.Executor())
            {
                try
                {
                    db.BeginTransaction();
                    db.ExecNonQuery(createTemp);
                    using (var bulkCopy = new SqlBulkCopy(db.Connection, SqlBulkCopyOptions.Default, db.Transaction))
                    {
                        bulkCopy.DestinationTableName = "#ImportBoPhan";
                        foreach (DataColumn col in dt.Columns)
                            bulkCopy.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                        bulkCopy.WriteToServer(dt);
                    }
                    db.ExecNonQuery(mergeSql);
                    db.Commit();
                }
                catch
                {
                    db.Rollback();
                    throw;
                }
            }
        }

        private void MergeKhachHang(Dictionary<string, DataRow> dicKhachHang)
        {
            log.Info("Bulk upserting {0} KhachHang", dicKhachHang.Count);

            // Rows are built against the target's full schema and trimmed to the written columns
            // further down.
            var dt = Db.QueryReturnTable("select top 0 * from S00T_KhachHang");
            var keys = Lists.Of("MaKH", "TenKH_V", "DiaChi", "DienThoai", "MST", "Email", "Fax", "NhomKH", "MaBoPhan", "MoTa");
            // One timestamp is shared by every row of the batch.
            var ngay = DateTime.Now;

            foreach (var kvp in dicKhachHang)
            {
                var newRow = dt.NewRow();
                DataUtil.CopyRow(kvp.Value, newRow, keys);
                SetLoaiKhachHang(kvp.Value, newRow);
                // MaKH is overwritten with the normalized map key, which keeps the casing of the
                // first duplicate seen.
                newRow["MaKH"] = kvp.Key;
                newRow["NgayTao"] = ngay;
                // SuDung is in the update list, so existing rows are also set to 1.
                newRow["SuDung"] = 1;
                dt.Rows.Add(newRow);
            }

            // Lists the table's writable columns, leaving out computed columns, identity columns
            // and one excluded type id.
            var tableColumnsDt = Db.ReadTable(@"
SELECT c.name
FROM sys.columns c
WHERE c.object_id = OBJECT_ID(N'dbo.S00T_KhachHang')
    AND c.is_computed = 0
    AND c.is_identity = 0
    AND c.system_type_id <> 189
ORDER BY c.column_id");
            var tableColumns = new HashSet<string>(tableColumnsDt.Rows.Cast<DataRow>().Select(row => row["name"].ToString()), StringComparer.OrdinalIgnoreCase);
            // Only columns that the table actually has and that the import fills are kept, so
            // template-only columns such as TenNhomKH are dropped and other columns keep their data.
            var writtenColumns = new HashSet<string>(keys, StringComparer.OrdinalIgnoreCase) { "LoaiKH", "IsNV", "IsKH", "IsNCC", "NgayTao", "SuDung" };
            // Keeps dt's column order but only columns the table has and the import writes.
            // Example: if the table has no Fax column, Fax is dropped from the temp table, the
            // insert and the update.
            var columns = dt.Columns.Cast<DataColumn>().Select(col => col.ColumnName).Where(col => tableColumns.Contains(col) && writtenColumns.Contains(col)).ToList();
            // MaKH is the merge key, so the statement cannot be built without it.
            if (!columns.Contains("MaKH", StringComparer.OrdinalIgnoreCase))
                throw new InvalidOperationException("S00T_KhachHang merge requires MaKH column.");

            // A trimmed copy, so the name mappings below match the temp table column for column
            // while dt keeps its full schema.
            var dtForBulk = dt.Copy();
            foreach (var colName in dtForBulk.Columns.Cast<DataColumn>().Select(col => col.ColumnName).ToList())
            {
                if (!columns.Contains(colName, StringComparer.OrdinalIgnoreCase))
                    dtForBulk.Columns.Remove(colName);
            }

            var columnList = string.Join(",", columns.Select(col => "[" + col + "]"));
            // Matched rows update every written column except the key and NgayTao, so an existing
            // row keeps its creation date.
            var updateColumns = columns.Where(col => !col.Equals("MaKH", StringComparison.OrdinalIgnoreCase) && !col.Equals("NgayTao", StringComparison.OrdinalIgnoreCase)).ToList();
            var updateSet = string.Join(",", updateColumns.Select(col => $"t.[{col}] = s.[{col}]"));
            var insertSource = string.Join(",", columns.Select(col => $"s.[{col}]"));

            // The temp table holds only the written columns, in the same order as columnList and
            // insertSource.
            var createTemp = "SELECT TOP 0 " + columnList + " INTO #ImportKhachHang FROM dbo.S00T_KhachHang";
            var mergeSql = @"
MERGE dbo.S00T_KhachHang WITH (HOLDLOCK) AS t
USING #ImportKhachHang AS s ON t.[MaKH] = s.[MaKH]
WHEN MATCHED THEN UPDATE SET
    " + updateSet + @"
WHEN NOT MATCHED BY TARGET THEN INSERT
(
    " + columnList + @"
)
VALUES
(
    " + insertSource + @"
);";

            using (var db = Db.Executor())
            {
                try
                {
                    db.BeginTransaction();
                    db.ExecNonQuery(createTemp);
                    using (var bulkCopy = new SqlBulkCopy(db.Connection, SqlBulkCopyOptions.Default, db.Transaction))
                    {
                        bulkCopy.DestinationTableName = "#ImportKhachHang";
                        foreach (DataColumn col in dtForBulk.Columns)
                            bulkCopy.ColumnMappings.Add(col.ColumnName, col.ColumnName);
                        bulkCopy.WriteToServer(dtForBulk);
                    }
                    db.ExecNonQuery(mergeSql);
                    db.Commit();
                }
                catch
                {
                    db.Rollback();
                    throw;
                }
            }
        }

        /// <summary>Mặc định gắn là Khách Hàng khi dòng không có cờ loại nào. Lớp con (HR / NCC) override để gắn đúng loại.</summary>
        protected virtual void SetLoaiKhachHang(DataRow srcRow, DataRow row)
        {
            // Each flag is read with false as the default.
            bool isNV = CoreCols.GetBool("IsNV", srcRow, false);
            bool isKH = CoreCols.GetBool("IsKH", srcRow, false);
            bool isNCC = CoreCols.GetBool("IsNCC", srcRow, false);
            if (!isNV && !isNCC && !isKH)
                isKH = true;
            // The flags combine as bits: NV 1, NCC 2, KH 4. Example: IsNV and IsKH set gives 1 + 4
            // = 5, and a row with no flag falls back to KH alone, giving 4.
            var type = (isNV ? 1 : 0) + (isKH ? 4 : 0) + (isNCC ? 2 : 0);
            row["LoaiKH"] = type;
            row["IsNV"] = isNV;
            row["IsKH"] = isKH;
            row["IsNCC"] = isNCC;
        }
    }

    /// <summary>
    /// Employee import: same pipeline, but with this grid's captions, extra labels and a type rule
    /// that defaults to NV.
    /// </summary>
    public class ImportNhanVienTemplate : ImportKhachHangTemplate
    {
        public override string GridName => "S00F_BK_NhanVien.g";
        public override string RequiredCodeColumn => "MaKH";
        public override string RequiredCodeDisplayName => "mã nhân viên";

        public override Dictionary<string, string> GetTextColumns()
        {
            // Labels set after the base call replace any grid caption or fixed label with the same
            // text.
            var dc = base.GetTextColumns();
            dc["Mã nhân viên"] = "MaKH";
            dc["Mã NV"] = "MaKH";
            dc["Ma NV"] = "MaKH";
            dc["Tên nhân viên"] = "TenKH_V";
            dc["Tên NV"] = "TenKH_V";
            dc["Ten NV"] = "TenKH_V";
            dc["Nhân viên"] = "MaKH";
            return dc;
        }

        protected override void SetLoaiKhachHang(DataRow srcRow, DataRow row)
        {
            // IsNV counts as true unless the source has the column with a non-null value. There is
            // no KH fallback, so an explicit false with no other flag gives LoaiKH 0.
            bool isNV = true;
            if (srcRow.Table.Columns.Contains("IsNV") && !(srcRow["IsNV"] == DBNull.Value))
                isNV = CoreCols.GetBool("IsNV", srcRow, false);
            bool isKH = CoreCols.GetBool("IsKH", srcRow, false);
            bool isNCC = CoreCols.GetBool("IsNCC", srcRow, false);
            var type = (isNV ? 1 : 0) + (isKH ? 4 : 0) + (isNCC ? 2 : 0);
            row["LoaiKH"] = type;
            row["IsNV"] = isNV;
            row["IsKH"] = isKH;
            row["IsNCC"] = isNCC;
        }
    }

    /// <summary>
    /// Supplier import: same pipeline, but with this grid's captions, extra labels and a type rule
    /// that defaults to NCC.
    /// </summary>
    public class ImportNhaCungCapTemplate : ImportKhachHangTemplate
    {
        public override string GridName => "S00F_BK_NhaCungCap.g";
        public override string RequiredCodeColumn => "MaKH";
        public override string RequiredCodeDisplayName => "mã nhà cung cấp";

        public override Dictionary<string, string> GetTextColumns()
        {
            var dc = base.GetTextColumns();
            dc["Mã nhà cung cấp"] = "MaKH";
            dc["Mã NCC"] = "MaKH";
            dc["Ma NCC"] = "MaKH";
            dc["Tên nhà cung cấp"] = "TenKH_V";
            dc["Tên NCC"] = "TenKH_V";
            dc["Ten NCC"] = "TenKH_V";
            dc["Nhà cung cấp"] = "MaKH";
            dc["Mã nhà CC"] = "MaKH";
            dc["Tên nhà CC"] = "TenKH_V";
            return dc;
        }

        protected override void SetLoaiKhachHang(DataRow srcRow, DataRow row)
        {
            // IsNCC counts as true unless the source has the column with a non-null value, so a
            // row without flags gets LoaiKH 2, or 3 when IsNV is also set.
            bool isNCC = true;
            if (srcRow.Table.Columns.Contains("IsNCC") && !(srcRow["IsNCC"] == DBNull.Value))
                isNCC = CoreCols.GetBool("IsNCC", srcRow, false);
            bool isNV = CoreCols.GetBool("IsNV", srcRow, false);
            bool isKH = CoreCols.GetBool("IsKH", srcRow, false);
            var type = (isNV ? 1 : 0) + (isKH ? 4 : 0) + (isNCC ? 2 : 0);
            row["LoaiKH"] = type;
            row["IsNV"] = isNV;
            row["IsKH"] = isKH;
            row["IsNCC"] = isNCC;
        }
    }
}

/*
 * Imports price-list lines into table S00T_DMGiaBan_ITEM for the one target list named by MaBG,
 * which must be set before import. LoadEmpty gives the import grid its empty schema, and
 * GetTextColumns maps incoming header text to that grid's column names. DoImportRows loads the
 * target list's existing lines once and indexes them by goods code and unit. It then updates
 * matching lines or appends new ones, saves only the changed rows, and queues a sync for the
 * price-list line entity.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.ImportExport;
using PrineVo.Sync;

namespace Sydara.PosDanhMuc
{
    // Template import bảng giá (S00T_DMGiaBan_ITEM). Khác template item:
    // required col là MaHang (không phải Code), và bắt buộc có MaBG là bảng giá đích khi import.
    public class ImportBangGiaTemplate : ImportTableTemplate
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public override string GridName { get { return "S00F_ImportBangGia.g"; } }
        public override string RequiredCodeColumn { get { return "MaHang"; } }
        public override string RequiredCodeDisplayName { get { return "mã hàng"; } }

        /// <summary>
        /// Mã bảng giá đích (bắt buộc). Import ghi giá vào bảng giá này.
        /// </summary>
        public string MaBG { get; set; }

        /// <summary>
        /// The FROM clause only supplies a source for the query; the result's columns come from the
        /// literal expressions, not from the table's own columns.
        /// </summary>
        public override DataTable LoadEmpty()
        {
            // Schema rỗng cho lưới import: MaBG, MaHang, TenHang, DVT, Gia1..Gia5, Status.
            return Db.QueryReturnTable(
                "SELECT TOP 0 " +
                "MaBG='', MaHang='', TenHang='', DVT='', " +
                "Gia1=0.0, Gia2=0.0, Gia3=0.0, Gia4=0.0, Gia5=0.0, Status=0 " +
                "FROM S00T_DMGiaBan_ITEM"
            );
        }

        public override Dictionary<string, string> GetTextColumns()
        {
            // Keys compare ignoring case, so "gia1" and "GIA1" both reach Gia1, but accented and
            // unaccented spellings are different keys, hence both forms are listed. Several
            // headers can feed one column: "Giá", "Giá bán" and "GiaBan" all map to Gia1.
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            d["MaHang"] = "MaHang";
            d["Mã"] = "MaHang";
            d["Ma"] = "MaHang";
            d["Mã hàng"] = "MaHang";
            d["Ma hang"] = "MaHang";
            d["TenHang"] = "TenHang";
            d["Tên"] = "TenHang";
            d["Tên hàng"] = "TenHang";
            d["Ten hang"] = "TenHang";
            d["ĐVT"] = "DVT";
            d["DVT"] = "DVT";
            d["Đơn vị tính"] = "DVT";
            d["Giá"] = "Gia1";
            d["Giá bán"] = "Gia1";
            d["GiaBan"] = "Gia1";
            d["Gia1"] = "Gia1";
            d["Giá 1"] = "Gia1";
            d["Gia2"] = "Gia2";
            d["Giá 2"] = "Gia2";
            d["Gia3"] = "Gia3";
            d["Giá 3"] = "Gia3";
            d["Gia4"] = "Gia4";
            d["Giá 4"] = "Gia4";
            d["Gia5"] = "Gia5";
            d["Giá 5"] = "Gia5";
            return d;
        }

        protected override void DoImportRows(DataTable dataSource, DataRow[] rows)
        {
            // Without a target list nothing is read or written; the exception reaches the caller.
            if (string.IsNullOrWhiteSpace(MaBG))
            {
                throw new InvalidOperationException("Chưa chọn Mã Bảng Giá để import.");
            }

            // Collect MaHang keys từ rows (uppercase để normalize).
            var hangSet = new List<string>();
            // This first pass only establishes whether any row has a non-empty normalized code;
            // only the list's count is used afterwards.
            foreach (DataRow row in rows)
            {
                string mh = StringUtils.ChuanHoaMa(CoreCols.GetString("MaHang", row)).ToUpper();
                if (!string.IsNullOrEmpty(mh)) hangSet.Add(mh);
            }
            // With no usable code the method returns before any database call, so neither the save
            // nor the sync request below happens.
            if (hangSet.Count == 0) return;

            // Load giá hiện có của bảng giá MaBG.
            DataTable dt = Db.FetchTable("S0S_GetDataItem_BangGia",
                "@MaBG", SqlDbType.NVarChar, MaBG,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language);

            // Build lookup MaHang|MaDVT -> row để upsert nhanh.
            var byKey = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
            // Key is the trimmed, upper-cased goods code and unit joined by '|', e.g. "SP01|HOP";
            // if two stored lines share a key, the later one in the result wins.
            foreach (DataRow existing in dt.Rows)
            {
                string key = CoreCols.GetString("MaHang", existing).Trim().ToUpper() + "|" +
                             CoreCols.GetString("MaDVT", existing).Trim().ToUpper();
                byKey[key] = existing;
            }

            foreach (DataRow row in rows)
            {
                // The code goes through the same ChuanHoaMa and ToUpper as in the first pass, so
                // blank codes are skipped here too. The unit is upper-cased only for the key; a
                // new line stores it trimmed but with its original casing.
                string maHang = StringUtils.ChuanHoaMa(CoreCols.GetString("MaHang", row)).ToUpper();
                if (string.IsNullOrEmpty(maHang)) continue;

                string dvt = CoreCols.GetString("DVT", row).Trim();
                string key = maHang + "|" + dvt.ToUpper();

                double gia1 = CoreCols.GetDouble("Gia1", row);
                // A Gia1 of zero or less falls back to a GiaBan column when the imported table has
                // one, e.g. Gia1 0 and GiaBan 15000 gives 15000.
                if (gia1 <= 0 && row.Table.Columns.Contains("GiaBan"))
                {
                    gia1 = CoreCols.GetDouble("GiaBan", row);
                }
                double gia2 = CoreCols.GetDouble("Gia2", row);
                double gia3 = CoreCols.GetDouble("Gia3", row);
                double gia4 = CoreCols.GetDouble("Gia4", row);
                double gia5 = CoreCols.GetDouble("Gia5", row);

                DataRow target;
                // For example, a row with Gia1 12000 and Gia2 0 against a stored line of
                // 10000/9000 leaves 12000/9000. Several import rows with the same key as a stored
                // line all write to that one DataRow, so the last one wins.
                if (byKey.TryGetValue(key, out target))
                {
                    // Đã có: cập nhật Gia1, các giá còn lại chỉ ghi khi > 0.
                    target["Gia1"] = gia1;
                    if (gia2 > 0) target["Gia2"] = gia2;
                    if (gia3 > 0) target["Gia3"] = gia3;
                    if (gia4 > 0) target["Gia4"] = gia4;
                    if (gia5 > 0) target["Gia5"] = gia5;
                }
                else
                {
                    // A new line gets the target MaBG and the code in both MaHang and
                    // MaHangPrimary, and all five prices are stored as read, including zeros.
                    DataRow newRow = dt.NewRow();
                    newRow["MaBG"] = MaBG;
                    newRow["MaHangPrimary"] = maHang;
                    newRow["MaHang"] = maHang;
                    newRow["TenHang"] = CoreCols.GetString("TenHang", row);
                    newRow["MaDVT"] = dvt;
                    newRow["Gia1"] = gia1;
                    newRow["Gia2"] = gia2;
                    newRow["Gia3"] = gia3;
                    newRow["Gia4"] = gia4;
                    newRow["Gia5"] = gia5;
                    dt.Rows.Add(newRow);
                }
            }

            // GetChanges returns only added and modified rows, or null when nothing changed; in
            // that case no update is sent, but the sync below is still queued.
            DataTable changes = dt.GetChanges();
            if (changes != null)
            {
                log.Info("Updating price list {0} for {1} items", MaBG, changes.Rows.Count);
                // The lines' own columns only: the TenHang that S0S_GetDataItem_BangGia returns is the
                // goods' name, not the stored one, and the update's concurrency check compares each column.
                Db.UpdateTran("SELECT RowID, MaBG, MaHang, MaHangPrimary, MaDVT, Gia1, Gia2, Gia3, Gia4, Gia5 FROM S00T_DMGiaBan_ITEM", changes);
            }

            SyncManager.Processor.AddSync(PrineVo.EntityTableType.S00T_DMGiaBan_Item);
        }
    }
}

/*
 * Imports rows of a spreadsheet into one selected price list (MaBG), matching each row by item
 * code and unit against the list's existing items. LoadEmpty gives the empty grid layout, and
 * GetTextColumns maps the sheet's headers onto those columns. DoImportRows then reads the current
 * list through the S0S_GetDataItem_BangGia procedure and edits that table in memory, updating
 * matched rows and adding new ones. It writes only the changed rows back to S00T_DMGiaBan_ITEM,
 * then queues a DMGiaBanVOP sync.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using TalriRo;
using PrineVo;
using PrineVo.ImportExport;
using PrineVo.Sync;
using NLog;

#endregion

namespace Sydara.PosDanhMuc
{
    public class ImportBangGiaTemplate : ImportTableTemplate
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        public override string GridName => "S00F_ImportBangGia.g";

        public override string RequiredCodeColumn => "MaHang";
        public override string RequiredCodeDisplayName => "mã hàng";
        /// <summary>
        /// Target price-list code; it must be set before import, or DoImportRows throws.
        /// </summary>
        public string MaBG { get; set; }

        public override DataTable LoadEmpty()
        {
            // TOP 0 returns no rows, only the column layout. Each alias fixes a column type
            // (string, double, int) for the import grid, and the grid lists MaBG but no MaDVT.
            return Db.QueryReturnTable(@"SELECT TOP 0 MaBG='', MaHang='', TenHang='', DVT='', Gia1=0.0, Gia2=0.0, Gia3=0.0, Gia4=0.0, Gia5=0.0, Status=0 FROM S00T_DMGiaBan_ITEM");
        }

        public override Dictionary<string, string> GetTextColumns()
        {
            // Header lookup ignores case, so "gia bán" and "GIÁ BÁN" both map to Gia1; accented
            // and unaccented spellings are listed separately.
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Mã", "MaHang" },
                { "Ma", "MaHang" },
                { "Mã hàng", "MaHang" },
                { "Ma hang", "MaHang" },
                { "Tên", "TenHang" },
                { "Tên hàng", "TenHang" },
                { "Ten hang", "TenHang" },
                { "ĐVT", "DVT" },
                { "DVT", "DVT" },
                { "Đơn vị tính", "DVT" },
                { "Giá", "Gia1" },
                { "Giá bán", "Gia1" },
                { "Gia1", "Gia1" },
                { "Giá 1", "Gia1" },
                { "Gia2", "Gia2" },
                { "Giá 2", "Gia2" },
                { "Gia3", "Gia3" },
                { "Giá 3", "Gia3" },
                { "Gia4", "Gia4" },
                { "Giá 4", "Gia4" },
                { "Gia5", "Gia5" },
                { "Giá 5", "Gia5" }
            };
        }

        protected override void DoImportRows(DataTable dataSource, DataRow[] rows)
        {
            if (string.IsNullOrWhiteSpace(MaBG))
            {
                throw new InvalidOperationException("Chưa chọn Mã Bảng Giá để import.");
            }

            // Used only to test whether any row has a non-empty code after normalization.
            var dtMaHang = new List<string>();
            foreach (var dr in rows)
            {
                var maHang = StringUtils.ChuanHoaMa(CoreCols.GetString("MaHang", dr)).ToUpper();
                if (!string.IsNullOrEmpty(maHang))
                {
                    dtMaHang.Add(maHang);
                }
            }

            if (dtMaHang.Count == 0)
            {
                return;
            }

            // Fetch existing price table for the code
            var dtPrice = Db.FetchTable("S0S_GetDataItem_BangGia",
                                        "@MaBG", SqlDbType.NVarChar, this.MaBG,
                                        "@lang", SqlDbType.NVarChar, PrineVo.CurrentUser.Language);

            var dictPrice = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow drPrice in dtPrice.Rows)
            {
                // Existing rows are keyed as "MAHANG|MADVT", trimmed and upper-cased, so item
                // "ab01" in unit "Hop" gives "AB01|HOP"; a later duplicate key replaces the
                // earlier row.
                var key = $"{CoreCols.GetString("MaHang", drPrice).Trim().ToUpper()}|{CoreCols.GetString("MaDVT", drPrice).Trim().ToUpper()}";
                dictPrice[key] = drPrice;
            }

            foreach (DataRow dr in rows)
            {
                var maHang = StringUtils.ChuanHoaMa(CoreCols.GetString("MaHang", dr)).ToUpper();
                if (string.IsNullOrEmpty(maHang))
                    continue;

                var dvt = CoreCols.GetString("DVT", dr).Trim();
                // The unit is matched against MaDVT, not its display name, so the sheet's DVT must
                // hold the unit code for a row to match.
                var key = $"{maHang}|{dvt.ToUpper()}";

                double g1 = CoreCols.GetDouble("Gia1", dr);
                
                // Fallback to the "GiaBan" column when Gia1 is not set
                if (g1 <= 0 && dr.Table.Columns.Contains("GiaBan"))
                {
                    // A Gia1 of 0 or below is replaced by GiaBan when the sheet has that column;
                    // if the column is missing, g1 stays as read.
                    g1 = CoreCols.GetDouble("GiaBan", dr);
                }

                double g2 = CoreCols.GetDouble("Gia2", dr);
                double g3 = CoreCols.GetDouble("Gia3", dr);
                double g4 = CoreCols.GetDouble("Gia4", dr);
                double g5 = CoreCols.GetDouble("Gia5", dr);

                if (dictPrice.TryGetValue(key, out var drP))
                {
                    // Gia1 is always overwritten, even with 0, while Gia2–Gia5 change only when
                    // above 0. So an import with Gia1=0 and Gia2=0 onto a row holding 100/50 gives
                    // 0/50.
                    drP["Gia1"] = g1;
                    if (g2 > 0) drP["Gia2"] = g2;
                    if (g3 > 0) drP["Gia3"] = g3;
                    if (g4 > 0) drP["Gia4"] = g4;
                    if (g5 > 0) drP["Gia5"] = g5;
                }
                else
                {
                    // New rows are not added to dictPrice, so two sheet rows with the same code
                    // and unit both insert here.
                    var newPr = dtPrice.NewRow();
                    newPr["MaBG"] = this.MaBG;
                    // MaHangPrimary and MaHang both take the normalized code.
                    newPr["MaHangPrimary"] = maHang;
                    newPr["MaHang"] = maHang;
                    newPr["TenHang"] = CoreCols.GetString("TenHang", dr);
                    newPr["MaDVT"] = dvt;
                    newPr["Gia1"] = g1;
                    newPr["Gia2"] = g2;
                    newPr["Gia3"] = g3;
                    newPr["Gia4"] = g4;
                    newPr["Gia5"] = g5;
                    dtPrice.Rows.Add(newPr);
                }
            }

            // Save changes
            var dt2 = dtPrice.GetChanges();
            // GetChanges returns null when nothing was edited or added, so no write is done.
            if (dt2 != null)
            {
                log.Info("Updating price list {0} for {1} items", MaBG, dt2.Rows.Count);
                Db.UpdateTran("SELECT * FROM S00T_DMGiaBan_ITEM", dt2);
            }

            // Runs even when nothing changed or was written.
            SyncManager.Processor.AddSync(EntityTableType.DMGiaBanVOP);
        }
    }
}

/*
 * Fills a sales grid row from a chosen goods row and keeps its line price in step with the
 * customer and quantity. When an item is bound, the wholesale price GiaBanSi seeds the price
 * fields. CapNhatGia then asks the stored procedure S00S_GetGiaBan for a price, writes it to the
 * price column and re-evaluates ThanhTien. GetKhachHangRow supplies the customer data row, caching
 * a database lookup in the customer combo's Tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;
using NLog;

namespace EvteRo
{
    /// <summary>
    /// Binder cho dữ liệu hàng hóa trên bán hàng.
    /// Tách logic giá bán và giá theo khách hàng để form chỉ gọi binder tập trung.
    /// </summary>
    public class HangHoaBanRowBinder : HangHoaRowBinder
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Customer combo; stays null when none is passed and none is found on the form, so every
        /// use checks for null.
        /// </summary>
        protected readonly SydaraComboBox _cboMaKH;

        /// <summary>
        /// Ctor chính cho grid bán hàng.
        /// cboMaKH có thể truyền từ form; nếu null binder tự tìm cboMaKH/txtMaKH trên form.
        /// </summary>
        public HangHoaBanRowBinder(IGridData g, SydaraComboBox cboKho, SydaraComboBox cboMaKH,
            string colGia = "GiaBan", string colSoLuong = null)
            : base(g, cboKho, colGia, colSoLuong)
        {
            // Falls back to form combos named cboMaKH, then txtMaKH.
            _cboMaKH = cboMaKH ?? g?.FindFormCombo("cboMaKH") ?? g?.FindFormCombo("txtMaKH");
        }

        public HangHoaBanRowBinder(IGridData g, SydaraComboBox cboKho = null, string colGia = "GiaBan", string colSoLuong = null)
            : this(g, cboKho, null, colGia, colSoLuong) { }

        /// <summary>
        /// Passes no warehouse combo and fixes the price column to GiaBan.
        /// </summary>
        public HangHoaBanRowBinder(IGridData g, SydaraComboBox cboMaKH)
            : this(g, null, cboMaKH, "GiaBan") { }

        protected override string GetBoundMaHang(DataRow dr) => PosUIHelper.GetMaHangGoc(dr);

        /// <summary>
        /// A null ColGia falls back to GiaBan.
        /// </summary>
        protected override string ResolvePriceColumn(IGridData g) => ColGia ?? "GiaBan";

        protected override void BindModuleFields(IGridData g, DataRow dr, string colGia)
        {
            // Resets SoLuongCW to 0 before the unit data is rebound.
            CoreCols.SetValue("SoLuongCW", g, 0);
            BindDVTCW(g.Row, dr);

            double giaBanSi = CoreCols.GetDouble("GiaBanSi", dr);
            // GiaTruoc and DonGiaNet always take GiaBanSi, even when it is 0.
            CoreCols.SetValue("GiaTruoc", g, giaBanSi);
            CoreCols.SetValue("DonGiaNet", g, giaBanSi);

            // The price column is overwritten only by a positive GiaBanSi, so a zero or missing
            // value keeps the existing price.
            if (giaBanSi > 0)
                g.SetValue(g.Row, colGia, giaBanSi);

            BindHangHoaItemFields(dr);
        }

        /// <summary>
        /// Bán hàng luôn binder DVT CW dùng PriceMode = false.
        /// </summary>
        public virtual void BindDVTCW(int row, DataRow dr)
        {
            BindDVTCW(_g, row, dr, false);
        }

        /// <summary>
        /// Tính giá bán theo S00S_GetGiaBan.
        /// colSetDk: cột dùng để truyền số lượng vào SP (mặc định SoLuong; MoHinhGia=2 → SoLuongCW; MoHinhGia=3 → SoLuongM2).
        /// </summary>
        public virtual void CapNhatGia(string colGia = null, string colSetDk = "SoLuong")
        {
            // With no combo, maKH is null and is still sent to the procedure.
            string maKH = _cboMaKH?.SelectedValue;
            CapNhatGia(maKH, colGia, colSetDk);
        }

        public virtual void CapNhatGia(string maKH, string colGia = null, string colSetDk = "SoLuong")
        {
            // When the setting is off, neither the price nor ThanhTien is touched.
            if (!PosThietLap.UpdateGiaBanKhiDoiSoLuong) return;

            string colGiaResolved = colGia ?? ColGia ?? "GiaBan";
            string colSetDkResolved = colSetDk ?? "SoLuong";

            // MoHinhGia replaces the caller's colSetDk. For example, 2 reads the quantity from
            // SoLuongCW and sends "SoLuongCW" as @ColApDungGT, while 0 or any other value uses
            // SoLuong.
            int moHinhGia = CoreCols.GetInt("MoHinhGia", _g);
            if (moHinhGia == 2)
                colSetDkResolved = "SoLuongCW";
            else if (moHinhGia == 3)
                colSetDkResolved = "SoLuongM2";
            else
                colSetDkResolved = "SoLuong";

            var spData = Db.FetchTable("S00S_GetGiaBan",
                "@MaKH", SqlDbType.NVarChar, maKH,
                "@MaHang", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaBienThe, _g),
                "@MaDVT", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaDVT, _g),
                "@MaMau", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaMau, _g),
                "@MaSize", SqlDbType.NVarChar, CoreCols.GetString(Cols.MaSize, _g),
                "@SoLuong", SqlDbType.Float, CoreCols.GetDouble(colSetDkResolved, _g),
                "@LoaiGC", SqlDbType.NVarChar, CoreCols.GetString("LoaiGC", _g),
                "@ColApDungGT", SqlDbType.NVarChar, colSetDkResolved);

            // Only the first result row is used; with no rows the price stays as it was, but
            // ThanhTien is still re-evaluated.
            if (spData.Rows.Count > 0)
            {
                CoreCols.SetValue(colGiaResolved, _g, Fields.ToDouble(spData.Rows[0]["GiaBan"], 0d));
            }
            _g.EvalCell(_g.Row, "ThanhTien");
        }

        protected override DataRow GetKhachHangRow(IEnumerable<string> requiredColumns)
        {
            // Resolved again on each call in case the constructor found no combo.
            var cboMaKH = _cboMaKH ?? _g?.FindFormCombo("cboMaKH") ?? _g?.FindFormCombo("txtMaKH");
            if (cboMaKH == null || string.IsNullOrEmpty(cboMaKH.SelectedValue)) return null;

            // Sources are tried in order: the selected row, then a row cached in Tag, then a
            // database fetch.
            DataRow row = cboMaKH.SelectedRow;
            if (HasCustomerColumns(row, cboMaKH.SelectedValue, requiredColumns)) return row;

            if (cboMaKH.Tag is DataRow tagRow && HasCustomerColumns(tagRow, cboMaKH.SelectedValue, requiredColumns))
                return tagRow;

            var data = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue);
            if (data != null && data.Rows.Count > 0)
            {
                row = data.Rows[0];
                // Caching the fetched row lets the next call be served from Tag.
                cboMaKH.Tag = row;
                return row;
            }

            return null;
        }

        private static bool HasCustomerColumns(DataRow row, string customerCode, IEnumerable<string> requiredColumns)
        {
            if (row?.Table == null) return false;

            // The code is read from MaKH when that column exists, else from Code. The match
            // ignores case, so "kh01" matches "KH01", and every required column must be present.
            string rowCustomerCode = row.Table.Columns.Contains("MaKH") ? CoreCols.GetString("MaKH", row) : CoreCols.GetString("Code", row);
            return String.Equals(rowCustomerCode, customerCode, StringComparison.OrdinalIgnoreCase)
                && requiredColumns.All(column => row.Table.Columns.Contains(column));
        }
    }
}

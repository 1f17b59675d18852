using System.Data;
using TalriRo;
using PrineVo;
using NLog;

namespace EvteRo
{
    /// <summary>
    /// Binder cho dữ liệu hàng hóa trên mua hàng.
    /// Giữ mua hàng riêng, giống cách HangHoaBanRowBinder tách logic bán hàng.
    /// </summary>
    public class HangHoaMuaRowBinder : HangHoaRowBinder
    {
        public HangHoaMuaRowBinder(IGridData g, SydaraComboBox cboKho = null, string colGia = "DonGia", string colSoLuong = null)
            : base(g, cboKho, colGia, colSoLuong) { }

        protected override string ResolvePriceColumn(IGridData g) => ColGia ?? "DonGia";

        protected override string GetBoundMaHang(DataRow dr) => CoreCols.GetString("MaHang", dr);

        protected override void BindModuleFields(IGridData g, DataRow dr, string colGia)
        {
            CoreCols.SetValue("MaHang", g, CoreCols.GetString("MaHang", dr));
            CoreCols.SetValue("TenHang2", g, CoreCols.GetString("Name", dr));
            CoreCols.SetValue("MaHang2", g, CoreCols.GetString("MaBarCode", dr));
            CoreCols.SetValue("ViTriKho", g, CoreCols.GetString("ViTriKho", dr));
            // SoLuongCW is reset to 0 before the unit binding, so a previous item's catch weight
            // is not carried over.
            CoreCols.SetValue("SoLuongCW", g, 0);
            BindDVTCW(g.Row, dr);

            // The purchase unit price starts from the product's wholesale price. It is set only
            // when that price is positive, otherwise the existing value stays.
            double donGia = CoreCols.GetDouble("GiaBanSi", dr);
            if (donGia > 0)
                g.SetValue(g.Row, colGia, donGia);

            BindHangHoaItemFields(dr);
        }

        /// <summary>
        /// Mua hàng luôn binder DVT CW dùng PriceMode = true.
        /// </summary>
        public virtual void BindDVTCW(int row, DataRow dr)
        {
            BindDVTCW(_g, row, dr, true);
        }
    }
}

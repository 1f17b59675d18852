/*
 * Declares the purchases-by-supplier report for its menu entry. ReportDef binds
 * S10S_BC_NhapMuaNhomTheoNCC and subtotals SoLuong, ChiPhi and ThanhTien. It groups rows on MaKH,
 * with TenKH placed in TenHang on each group row. It sends a hidden Type of 1 and offers supplier,
 * warehouse and item filters.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Purchases grouped by supplier; the group row shows the supplier name in TenHang.
    /// </summary>
    [MenuForm("lblS311_BCMuaHangNhomNCC", "S10F_BC_NhapMuaNhomTheoNCC")]
    public class BcMuaHangNhomNccLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_NhapMuaNhomTheoNCC")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoLuong", "ChiPhi", "ThanhTien")
                .WithGroupBy("MaKH")
                .WithShowOnGroup("TenHang", "TenKH", 1)
                .AddHidden("Type", SqlDbType.Int, 1)
                .ComboNCC("MaKH", "Nhà cung cấp", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Hàng hóa", "");
        }
    }
}

/*
 * Declares the sales-per-customer summary. ReportDef binds S10S_TongHopDoanhSoKhachHang with two
 * system-parameter flags and subtotals SoTien. It sends a hidden Type of 0 along with the customer
 * (MaKH), customer group (NhomKH) and item group (NhomHang) filters.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Sales totals per customer, filtered by customer, customer group or item group.
    /// </summary>
    [MenuForm("lblS227_BCTongHopDoanhSoKH", "S10F_BC_TongHopDoanhSoKH")]
    public class BcTongHopDsKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_TongHopDoanhSoKhachHang")
                .WithSystemParam(true, true)
                .WithSubTotalCols("SoTien")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng hóa", "")
                .AddHidden("Type", SqlDbType.Int, 0);
        }
    }
}

/*
 * Declares the sales profit report. ReportDef binds AR_RP_Detail with a hidden Type of 2 and
 * subtotals SoLuong, DoanhThu, LaiGop and TienVon. It keeps the customer, warehouse, item group,
 * item and department filters of the other AR_RP_Detail variants, which differ from it only by
 * Type and subtotals.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Sales detail with gross profit per line (AR_RP_Detail, Type 2).
    /// </summary>
    [MenuForm("lblS211_BCChiTietHangPTLaiLo", "S10F_BC_ChiTietBanHangPTLaiLo")]
    public class BcChiTietLaiLoLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("AR_RP_Detail")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SoLuong", "DoanhThu", "LaiGop", "TienVon")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.Int, 2);
        }
    }
}

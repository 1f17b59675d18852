/*
 * Declares the sales detail report without cost, opened by its own menu entry. ReportDef shares
 * AR_RP_Detail, the four system-parameter flags and the customer, warehouse, item group, item and
 * department filters with the other AR_RP_Detail loaders. Only the hidden Type and the subtotal
 * list tell these variants apart.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Sales detail without cost: same query as BcChiTietHangBanGiaVonLoader with Type 0, and
    /// TienVon is not subtotalled.
    /// </summary>
    [MenuForm("lblS210_BCChiTietHangBanKhongGiaVon", "S10F_BC_ChiTietHangBanKhongGiaVon")]
    public class BcChiTietHangBanKoGiaVonLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("AR_RP_Detail")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "ThueGTGT", "TongTien")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.Int, 0);
        }
    }
}

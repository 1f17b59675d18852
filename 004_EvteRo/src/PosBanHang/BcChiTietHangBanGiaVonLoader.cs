/*
 * Declares the sales detail report with cost. ReportDef binds AR_RP_Detail with four
 * system-parameter flags and subtotals quantity, revenue, both discounts, VAT, TienVon and
 * TongTien. It offers customer, warehouse, item group, item and department filters. Against
 * BcChiTietHangBanKoGiaVonLoader, only the hidden Type and the TienVon subtotal differ.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Sales detail with cost. AR_RP_Detail serves several reports; the hidden Type 1 selects
    /// the variant with TienVon.
    /// </summary>
    [MenuForm("lblS210_BCChiTietHangBan", "S10F_BC_ChiTietHangBanCoGiaVon")]
    public class BcChiTietHangBanGiaVonLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("AR_RP_Detail")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "ThueGTGT", "TienVon", "TongTien")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .AddHidden("Type", SqlDbType.Int, 1);
        }
    }
}

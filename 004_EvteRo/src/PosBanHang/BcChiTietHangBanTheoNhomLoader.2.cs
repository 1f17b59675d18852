/*
 * Defines the sales-detail-by-item-group report over AR_RP_Detail. Rows are grouped by NhomHang
 * with per-group subtotals, and the report filters by customer, item group, item, warehouse and
 * department.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    // Báo cáo chi tiết hàng bán theo nhom hang
    // Có bổ sung thêm khách hàng
    [MenuForm("lblS211_BCChiTietHangBanTheoNhomHang", "S10F_BCChiTietHangBanTheoNhomHang")]
    public class BcChiTietHangBanTheoNhomLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The hidden parameter type is always sent as the Int value 3 and cannot be changed by
            // the user.
            report
                .WithStore("AR_RP_Detail") // Special report store.
                .WithSystemParam()
                .WithGroupBy("NhomHang")
                .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "ThueGTGT", "TongTien")
                .WithShowOnGroup("TenHang", "TenNhom", 1)
                .ComboMaKH()
                .ComboNhomHang("NhomHang", "nhóm hàng")
                .ComboMaHang("MaHang", "Mã hàng")
                .ComboKhoHang()
                .ComboBoPhan()
                .AddHidden("type", SqlDbType.Int, 3);
        }
    }
}

/*
 * Defines the detailed sales report grouped by product group on AR_RP_Detail. It sums quantity,
 * revenue, discounts, tax and total per group, shows TenNhom on group rows, and offers customer,
 * product group, product, warehouse and department filters.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS211_BCChiTietHangBanTheoNhomHang", "S10F_BCChiTietHangBanTheoNhomHang")]
    public class BcChiTietHangBanTheoNhomLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("AR_RP_Detail")
                .WithSystemParam(true, true, true, true)
                .WithGroupBy("NhomHang")
                .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "ThueGTGT", "TongTien")
                .WithShowOnGroup("TenHang", "TenNhom", 1)
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNhomHang("NhomHang", "nhóm hàng")
                .ComboMaHang("MaHang", "Mã hàng")
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboBoPhan("MaBP", "Bộ phận")
                .AddHidden("type", System.Data.SqlDbType.Int, 3)
                ;
        }
    }
}

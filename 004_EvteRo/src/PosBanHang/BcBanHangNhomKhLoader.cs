/*
 * Defines the sales report by customer group. It groups rows first by NhomKH and then by MaKH,
 * sums the quantity, money, discount and tax columns for each group, and offers customer, product,
 * warehouse and customer-group filters.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS212_BCBanHangNhomKH", "S10F_BC_BanHangNhomTheoKH")]
    public class BcBanHangNhomKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_BanHangNhomTheoKH")
                .WithSystemParam(true, true, true, false)
                .WithGroupBy("NhomKH", "MaKH")
                .WithSubTotalCols("SoLuong", "DoanhThu", "ChietKhau", "ChietKhau2", "TienCKHoaDon", "ThueGTGT", "TongTien")
                .WithShowOnGroup("TenHang", "TenNhom", 1)
                .WithShowOnGroup("TenHang", "TenKH", 2)

                .ComboMaKH("MaKH", "Khách hàng")
                .ComboMaHang("MaHang", "Hàng hóa")
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboNhomKH("MaNhom", "Nhóm khách hàng")
                .AddComboInt("Type", "Xem theo đơn vị tính",
                        () => DbFuncs.DtCodeName("0", "ĐVT Cơ bản",
                        "1", "ĐVT Xuất bán"), System.Data.SqlDbType.Int);
        }
    }
}

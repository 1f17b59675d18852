/*
 * Registers a menu report that runs S10S_BC_CongNoPhaiThuTheoNhomKH, groups its rows by MaNhom and
 * opens a detail report on double-click.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.CongNo
{
    [MenuFormAttribute("lblS222_CongNoPhaiThuNhomKH", "S10F_BC_CongNoPhaiThuTheoNhomKH")]
    public class BcCongNoPhaiThuNhomKhLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The double-click reuses OnShowCongNoPhaiThuChiTiet, which reads MaKH from the
            // clicked row and the date range from this report's form.
            report
                .WithStore("S10S_BC_CongNoPhaiThuTheoNhomKH")
                .WithGroupBy("MaNhom")
                .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK") //chỉ ra những cột nào được tổng cộng cuối grid
                .WithShowOnGroup("TenKH", "TenNhom", 1)
                .WithSystemParam(true, true)
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTiet)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "", true);
        }
    }
}

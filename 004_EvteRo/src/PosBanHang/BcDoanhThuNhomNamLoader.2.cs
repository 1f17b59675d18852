/*
 * Defines the yearly group revenue report, reducing the user's date range to whole years passed to
 * the store as TuNam and DenNam.
 */
using PrineVo;
using PrineVo.Menus;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    // Báo cáo doanh thu nhóm theo năm
    [MenuForm("lblS226_BCDoanhThuNhomTheoNam", "S10F_BCDoanhThuNhomTheoNam")]
    public class BcDoanhThuNhomNamLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Only the year part of each date reaches the store, so any two dates falling in the
            // same pair of years give the same result.
            report
                .WithStore("S10S_BCDoanhThuNhomTheoNam") // Special report store.
                .WithSystemParam(false, false, false, false)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
                .AddParam("TuNam", SqlDbType.Int, rp => rp.getTuNgay().Year)
                .AddParam("DenNam", SqlDbType.Int, rp => rp.getDenNgay().Year);
        }
    }
}

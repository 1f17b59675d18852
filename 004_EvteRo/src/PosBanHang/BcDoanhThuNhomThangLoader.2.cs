/*
 * Defines the monthly group revenue report, turning the user's date range into month and year
 * pairs.
 */
using PrineVo;
using PrineVo.Menus;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Báo cáo doanh thu nhóm theo tháng
    /// </summary>
    [MenuForm("lblS225_BCDoanhThuNhomTheoThang", "S10F_BCDoanhThuNhomTheoThang")]
    public class BcDoanhThuNhomThangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // All four system-parameter flags are false, and the range is sent instead as
            // TuThang/TuNam and DenThang/DenNam. For example, a range from mid-March of one year
            // to early February of the next sends months 3 and 2, with DenNam one above TuNam; the
            // days within those months are dropped.
            report
                .WithStore("S10S_BCDoanhThuNhomTheoThang") // Special report store.
                .WithSystemParam(false, false, false, false)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
                .AddParam("TuThang", System.Data.SqlDbType.Int, rp => rp.getTuNgay().Month)
                .AddParam("TuNam", System.Data.SqlDbType.Int, rp => rp.getTuNgay().Year)
                .AddParam("DenThang", System.Data.SqlDbType.Int, rp => rp.getDenNgay().Month)
                .AddParam("DenNam", System.Data.SqlDbType.Int, rp => rp.getDenNgay().Year);
        }
    }
}

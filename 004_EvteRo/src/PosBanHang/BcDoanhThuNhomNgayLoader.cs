/*
 * Defines the daily revenue-by-group report: its stored procedure, the first two system-parameter
 * flags set, and subtotals over the goods, tax, discount and total columns.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS224_BCDoanhThuNhomTheoNgay", "S10F_BCDoanhThuNhomTheoNgay")]
    public class BcDoanhThuNhomNgayLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BCDoanhThuNhomTheoNgay")
                .WithSystemParam(true, true, false, false)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien");
        }
    }
}

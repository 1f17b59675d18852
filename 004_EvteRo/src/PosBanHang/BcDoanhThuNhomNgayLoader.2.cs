/*
 * Defines the daily group revenue report over S10S_BCDoanhThuNhomTheoNgay. It uses the system date
 * parameters with the flags true, true, false, false and subtotals goods, tax, discount and total
 * amounts.
 */
using PrineVo;
using PrineVo.Menus;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    // Báo cáo doanh thu nhóm theo ngày
    [MenuForm("lblS224_BCDoanhThuNhomTheoNgay", "S10F_BCDoanhThuNhomTheoNgay")]
    public class BcDoanhThuNhomNgayLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BCDoanhThuNhomTheoNgay") // Special report store.
                .WithSystemParam(true,true,false,false)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien");
        }
    }
}

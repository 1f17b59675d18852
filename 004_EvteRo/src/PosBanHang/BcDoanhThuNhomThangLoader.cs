/*
 * Defines the monthly revenue-by-group report, subtotalling goods, tax, discount and total
 * columns.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS225_BCDoanhThuNhomTheoThang", "S10F_BCDoanhThuNhomTheoThang")]
    public class BcDoanhThuNhomThangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BCDoanhThuNhomTheoThang")
                .WithSystemParam(false, false, false, false)
                .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
                .AddParam("TuThang", System.Data.SqlDbType.Int, rp => rp.getTuNgay().Month)
                .AddParam("TuNam", System.Data.SqlDbType.Int, rp => rp.getTuNgay().Year)
                .AddParam("DenThang", System.Data.SqlDbType.Int, rp => rp.getDenNgay().Month)
                    .AddParam("DenNam", System.Data.SqlDbType.Int, rp => rp.getDenNgay().Year)
                ;
        }
    }
}

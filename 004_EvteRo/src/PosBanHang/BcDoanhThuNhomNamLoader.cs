/*
 * Defines the yearly revenue-by-group report, subtotalling goods, tax, discount and total columns.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS226_BCDoanhThuNhomTheoNam", "S10F_BCDoanhThuNhomTheoNam")]
    public class BcDoanhThuNhomNamLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BCDoanhThuNhomTheoNam")
                .WithSystemParam(false, false, false, false)
                  .WithSubTotalCols("TienHang", "TienThue", "TienCK", "TongTien")
                .AddParam("TuNam", System.Data.SqlDbType.Int, rp => rp.getTuNgay().Year)
                    .AddParam("DenNam", System.Data.SqlDbType.Int, rp => rp.getDenNgay().Year)
                ;
        }
    }
}

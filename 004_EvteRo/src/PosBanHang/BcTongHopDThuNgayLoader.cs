/*
 * Defines the daily revenue summary report, subtotalling the goods, tax, discount, receivable and
 * payable columns, with no extra filter controls.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS225_BCTongHopDoanhThuNgay", "S10F_BC_TongHopDoanhThuNgay")]
    public class BcTongHopDThuNgayLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_TongHopDoanhThuNgay")
                .WithSystemParam(true, true, true, false)
                .WithSubTotalCols("TienHang","TienThue","TienCK","PhaiThu", "PhaiTra")
                ;
        }
    }
}

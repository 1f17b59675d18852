/*
 * Defines the fund summary report from S05R_BaoCaoTongQuy. It subtotals the five balance and
 * movement columns and lets the user pick several payment methods at once.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosThuChi
{
    [MenuForm("S05R_BaoCaoTongQuy", "S05R_BaoCaoTongQuy")]
    public class BcTongQuyLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S05R_BaoCaoTongQuy")
                  .WithSystemParam(true, true, true, true)
                  .WithSubTotalCols("SoDuDK", "PSTang", "PSGiam", "SoDuTK", "SoDuCK")
                  .MultiComboHinhThucTT("HinhThuc", "Hình thức thanh toán", "");
        }
    }
}

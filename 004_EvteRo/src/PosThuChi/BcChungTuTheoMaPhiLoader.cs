/*
 * Defines a menu report listing vouchers by fee code from S10S_BC_BKChungTuTheoMaPhi, with a
 * single cost filter.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS704_BKChungTuTheoMaPhi", "S10F_BC_BKChungTuTheoMaPhi")]
    public class BcChungTuTheoMaPhiLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_BKChungTuTheoMaPhi")
                  .WithSystemParam(true, true, true, false)
                  .ComboChiPhi("MaPhi", "Chi phí", "", true);
        }
    }
}

/*
 * Registers a menu report over S10S_BCCN_PhaiTra_CongTrinh that totals TienNo, hides both date
 * pickers and filters by MaKH and MaDA.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.CongNo
{
    [MenuFormAttribute("S10F_BCCN_PhaiTra_CongTrinh", "S10F_BCCN_PhaiTra_CongTrinh")] //Báo_cáo_công_nợ_phải_trả_công_trình
    public class BcCongNoPhaiTraCongTrinhLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // All four system parameter flags are off, and no double-click drill-down is attached.
            report
                .WithStore("S10S_BCCN_PhaiTra_CongTrinh")
                .WithSubTotalCols("TienNo")
                .WithVisibleFromDate(false)
                .WithVisibleToDate(false)
                .WithSystemParam(false, false, false, false)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ComboDuAn("MaDA", "Dự án");
        }
    }
}

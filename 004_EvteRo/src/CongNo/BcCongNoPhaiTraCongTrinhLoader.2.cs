/*
 * Defines the project-based payables report. It hides both date pickers and passes false to all
 * four WithSystemParam options. It filters by customer and project and subtotals TienNo.
 */
using PrineVo;

namespace EvteRo.CongNo
{
    [MenuForm("S10F_BCCN_PhaiTra_CongTrinh", "S10F_BCCN_PhaiTra_CongTrinh")]
    public class BcCongNoPhaiTraCongTrinhLoader : BaoCaoLoader
    {
        protected override void ReportDef(Reports.ReportDef report)
        {
            report
                .WithStore("S10S_BCCN_PhaiTra_CongTrinh")
                .WithSubTotalCols("TienNo")
                .WithVisibleFromDate(false)//an tu ngay
                .WithVisibleToDate(false)//an den ngay
                .WithSystemParam(false, false, false, false)
                .ComboMaKH("MaKH", "Khách hàng", "", first: true)
                .ComboDuAn("MaDA","Dự án")
                ;
        }
    }
}

/*
 * Defines the cash-flow report on S05R_BaoCaoDongTien. It lays rows out with the named grid file,
 * takes row colours from the Color column and filters by department.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosThuChi
{
    [MenuForm("S05R_BaoCaoDongTien", "S05R_BaoCaoDongTien")]
    public class BcDongTienLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S05R_BaoCaoDongTien")
                  .WithSystemParam(true, true, true, true)
                  .WithColor("Color")
                  .WithGrid("S05R_BaoCaoDongTien.g")
                  .ComboBoPhan("MaBP", "Bộ phận", "");
        }
    }
}

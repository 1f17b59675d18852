/*
 * Defines two menu-registered report loaders; each overrides ReportDef to configure the passed
 * ReportDef through one fluent chain. The chain names the store, turns on all four
 * system-parameter flags and adds filters, with colour and grid settings for the first and
 * subtotal columns for the second.
 */
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    using System.Windows.Forms;
    using PrineVo;
    using WelteRex;
    using PrineVo.Reports;
    using EvteRo;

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

    [MenuForm("S05R_BaoCaoTongQuy", "S05R_BaoCaoTongQuy")]
    public class BcTongQuyLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The five names given to WithSubTotalCols are subtotalled, and HinhThuc is a
            // multi-select combo, unlike the single-value ComboBoPhan in the report above.
            report.WithStore("S05R_BaoCaoTongQuy")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("SoDuDK", "PSTang", "PSGiam", "SoDuTK", "SoDuCK")
                .MultiComboHinhThucTT("HinhThuc", "Hình thức thanh toán", "");
        }
    }
}

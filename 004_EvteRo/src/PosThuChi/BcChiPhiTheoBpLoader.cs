/*
 * Defines a menu report of costs from S10S_BC_ChiPhiTheoPhongBan. It groups by MaPhongBan,
 * subtotals ThanhTien, and filters by a department combo and a cost combo.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS701_BCChiPhiTheoBP", "S10F_BC_ChiPhiNhomTheoPB")]
    public class BcChiPhiTheoBpLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_ChiPhiTheoPhongBan")
                  .WithSystemParam(true, true, true, false)
                  .WithGroupBy("MaPhongBan")
                  .WithSubTotalCols("ThanhTien")
                  .ComboBoPhan("PhongBan", "Phòng ban", "")
                  .ComboChiPhi("MaPhi", "Chi phí", "", true);
        }
    }
}

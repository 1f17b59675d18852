/*
 * Defines the company cost summary report on S10S_BC_THChiPhiCuaDN. It filters by fee, contract
 * and project, and subtotals ThanhTien.
 */
using System;
using System.Data;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS703_THChiPhiDoanhNghiep", "S10F_BC_THChiPhiCuaDN")]
    public class BcChiPhiCuaDNLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_THChiPhiCuaDN")
                  .WithSystemParam(true, true, true, false)
                  .WithSubTotalCols("ThanhTien")
                  .ComboChiPhi("MaPhi", "Mã phí", "", true)
                  .ComboHopDong("MaHopDong", "Hợp đồng", "")
                  .ComboDuAn("MaDA", "Dự án")
                  .AddComboInt("Type", "Nhóm theo", () => DbFuncs.DtCodeName("0", "Không Group", "1", "Group theo hợp đồng", "2", "Group theo dự án"), SqlDbType.Int);
        }
    }
}

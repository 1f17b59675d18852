/*
 * Defines the company cost detail report. It reuses the summary procedure S10S_BC_THChiPhiCuaDN
 * with the same fee, contract and project filters.
 */
using System;
using System.Data;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosThuChi
{
    [MenuForm("S05R_ChiTietCPDoanhNghiep", "S05R_ChiTietCPDoanhNghiep")]
    public class BcChiTietChiPhiCuaDNLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_THChiPhiCuaDN")
                  .WithSystemParam(true, true, true, false)
                  .WithSubTotalCols("ThanhTien")
                  .ComboChiPhi("MaPhi", "Mã phí", "", true)
                  .ComboHopDong("MaHopDong", "Hợp đồng", "")
                  .ComboDuAn("MaDA", "Dự án")
                  .AddHidden("Type", SqlDbType.SmallInt, 4);
        }
    }
}

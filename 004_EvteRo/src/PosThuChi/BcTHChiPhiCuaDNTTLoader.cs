/*
 * Defines a summary report on the S10S_BC_THChiPhiCuaDNTT store, with system parameters at their
 * defaults and a MaPhi lookup backed by LookupChiPhi as its only extra filter.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi;
using FontAwesome.Sharp;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS704_THChiPhiDoanhNghiepTT", "S10F_BC_THChiPhiCuaDNTT")]
    public class BcTHChiPhiCuaDNTTLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_THChiPhiCuaDNTT")
             .WithSystemParam()
            .AddLookupKey("MaPhi", "Mã phí", typeof(LookupChiPhi));
        }
        
    }
}

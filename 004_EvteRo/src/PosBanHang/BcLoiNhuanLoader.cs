using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Profit by day. The dates are sent without language or user parameters.
    /// </summary>
    [MenuForm("S04R_LoiNhuan", "S04R_LoiNhuan")]
    public class BcLoiNhuanLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S04R_LoiNhuan")
                .WithSystemParam(true, true, false)
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .AddHidden("type", SqlDbType.Int, 0);
        }
    }
}

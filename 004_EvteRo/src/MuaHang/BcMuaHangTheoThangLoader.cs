using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Purchases with one column per month. S10S_ReportColForMonth serves several month
    /// reports; SourceType 3 selects purchases.
    /// </summary>
    [MenuForm("lblS315_BCMuaHangTT", "S10F_BC_NhapHangTheoThang")]
    public class BcMuaHangTheoThangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_ReportColForMonth")
                .WithSystemParam(true, true)
                .AddHidden("SourceType", SqlDbType.NVarChar, "3")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNCC("MaKH", "Nhà cung cấp", "");
        }
    }
}

using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Restocking forecast from the sales of the last chosen number of days; shown in tabs.
    /// </summary>
    [MenuForm("lblS305_DuBaoMuaHang", "AP_DuBaoNhapHang")]
    public class BcDuBaoNhapHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("AP_DuBaoNhapHang")
                .WithSystemParam(true, true, true)
                .ViewMode(ReportShowMode.Tab)
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .AddComboInt("SoNgayBanTT", "Nhập hàng bán trong", () => DbFuncs.DtCodeName("5", "5 ngày", "10", "10 ngày", "15", "15 ngày", "20", "20 ngày", "30", "30 ngày"), SqlDbType.Int);
        }
    }
}

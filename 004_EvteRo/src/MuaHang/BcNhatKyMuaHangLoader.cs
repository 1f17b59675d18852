using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Purchase journal, one row per purchase document. The document and invoice number filters
    /// are sent empty.
    /// </summary>
    [MenuForm("lblS312_BCSoChiTietMuaHang", "S10F_BC_NhatKyMuaHang")]
    public class BcNhatKyMuaHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_NhatKyMuaHang")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("TienHang", "Thue", "ChiPhi", "TongTien")
                .ComboNCC("MaKH", "Nhà cung cấp", "")
                .AddHidden("SoPhieu", SqlDbType.NVarChar, "")
                .AddHidden("SoHoaDon", SqlDbType.NVarChar, "");
        }
    }
}

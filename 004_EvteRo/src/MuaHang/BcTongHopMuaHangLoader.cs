/*
 * Declares the purchased-goods summary. ReportDef binds S10S_BC_TongHopHangNhapMua and subtotals
 * SoLuong, ThanhTien, ChiPhi and TongTien. It sends a hidden Type of 1 alongside supplier,
 * warehouse and item filters keyed MaKH, MaKho and MaHang.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Purchased goods totalled per item, with purchase costs.
    /// </summary>
    [MenuForm("lblS310_BCTHHangNhapMua", "S10F_BC_TongHopHangNhapMua")]
    public class BcTongHopMuaHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_TongHopHangNhapMua")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoLuong", "ThanhTien", "ChiPhi", "TongTien")
                .AddHidden("Type", SqlDbType.Int, 1)
                .ComboNCC("MaKH", "Nhà cung cấp", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Hàng hóa", "");
        }
    }
}

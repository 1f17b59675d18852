/*
 * Declares the report of goods returned to suppliers. ReportDef binds
 * S10S_BC_TongHopHangXuatTraNCC, subtotals SoLuong and ThanhTien, and sends a hidden Type of 1
 * with the user's choices. Those choices are the supplier (MaKH), warehouse (MaKho) and item
 * (MaHang) filters.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// Goods returned to suppliers, totalled per item.
    /// </summary>
    [MenuForm("lblS313_THHangXuatTra", "S10F_BC_TongHopHangXuatTraNCC")]
    public class BcTongHopHangXuatTraNCCLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_TongHopHangXuatTraNCC")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("SoLuong", "ThanhTien")
                .AddHidden("Type", SqlDbType.Int, 1)
                .ComboNCC("MaKH", "Nhà cung cấp", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Hàng hóa", "");
        }
    }
}

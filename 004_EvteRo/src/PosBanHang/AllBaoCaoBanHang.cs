/*
 * Sets up a summary sales report by invoice that runs the stored procedure S00S_BaoCaoTongHop,
 * subtotals the quantity, amount, discount, tax and total columns, and groups rows by cashier and
 * then by invoice number. The user picks a date range and an employee, while the time-of-day
 * filter is sent as hidden parameters that are off and zero by default.
 */
#region BcTrichXuatCaTay
using PrineVo;
using System.Data;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    internal class AllBaoCaoBanHangLoaders
    {
    }

	[MenuForm("lblS231_BCTongHopTheoHoaDon", "S10F_BCTongHopNhaHang")]
    public class BcTongHopHoaDonLoader : BaoCaoLoader
    {
		protected override void ReportDef(ReportDef report)
        {
            // Group order matters: cashier is the outer group and ID2 the inner one.
            report.WithStore("S00S_BaoCaoTongHop")
			.WithSystemParam(false, false, true, false)
            .WithSubTotalCols("SoLuong", "ThanhTien", "CK", "CKTienHang", "CKHoaDon", "TienThue", "Total")
            .WithGroupBy("TenThuNgan", "ID2")
            .AddSystemDate("FromDate", true).AddSystemDate("ToDate", false, true)
            .ComboNhanVien("MaNV", "Nhân viên")
            .AddHidden("TimKiemTheoGio", SqlDbType.BigInt, false)
            .AddHidden("GioTu", SqlDbType.Int, 0)
            .AddHidden("PhutTu", SqlDbType.Int, 0)
            .AddHidden("GioDen", SqlDbType.Int, 0)
            .AddHidden("PhutDen", SqlDbType.Int, 0)
                ;
        }
    }
}
#endregion

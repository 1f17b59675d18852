/*
 * Declares one menu report whose only code is the ReportDef override, which fills in the report
 * definition that the BaoCaoLoader base is given.
 */
using PrineVo;
using PrineVo.Reports;
using System.Data;
using C1.Win.C1FlexGrid;

namespace EvteRo.MuaHang
{
    /// <summary>
    /// How far each purchase order has been invoiced. Rows are grouped by order number; the
    /// earliest delivery date shows on the group row.
    /// </summary>
    [MenuForm("lblS314_BCTinhHinhTHDDH", "S10F_BC_TinhHinhTH_DonHangMua")]
    public class BcTinhHinhTHDonHangMuaLoader : BaoCaoLoader
    {
        /// <summary>
        /// Everything is set in one fluent chain on the passed report, and nothing else runs here.
        /// </summary>
        protected override void ReportDef(ReportDef report)
        {
            // Twelve quantity and amount columns get subtotals. The Type combo sends an int from 0
            // to 3: detail, grouped by item code, grouped by item attributes, or totals per order.
            // The supplier, item, item group and order combos each start empty.
            report.WithStore("S10S_BC_TinhHinhTH_DonHangMua")
                .WithSystemParam(true, true, true, true)
                .WithGroupBy("ID2")
                .WithSubTotalCols("SLDat", "TienDat", "TienCoc", "SoLuongM2HDM", "SoLuongCWHDM", "SoLuongHDM", "SoLuongM2CL", "SoLuongCWCL", "SoLuongCL", "SoLuongM2", "SoLuongCW", "SoLuong")
                .WithAggCol("NgayGiao", AggregateEnum.Min)
                .WithShowOnGroup("TenHang", "TenHD", 1)
                .ComboNCC("MaKH", "Nhà cung cấp", "")
                .ComboMaHang("MaHang", "Hàng hóa", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboHopDong("MaDDH", "Đơn hàng", "")
                .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Chi tiết", "1", "Nhóm theo mã hàng", "2", "Nhóm theo yếu tố mặt hàng", "3", "Tổng hợp theo đơn"), SqlDbType.Int);
        }
    }
}

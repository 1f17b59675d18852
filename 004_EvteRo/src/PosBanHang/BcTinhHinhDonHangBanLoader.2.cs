/*
 * Defines the sales-order progress report and adds an action to close an order. The report groups
 * rows by ID2 and subtotals the ordered amount, deposit and quantity columns. The user can filter
 * by customer, item, item group and order number, and choose one of four view types.
 */
using PrineVo;
using PrineVo.Reports;
using C1.Win.C1FlexGrid;
using System.Data;
using System;
using TalriRo;
using PrineVo.UForms;
using PrineVo.Menus;
using EvteRo.Pos_BanHang;

namespace EvteRo.PosBanHang
{
    //Tình hình thực hiện đơn hàng bán.
    [MenuForm("lblS215_BCTinhHinhTHDDH", "S10F_BC_TinhHinhTH_DonHangBan")]
    public class BcTinhHinhDonHangBanLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Group rows show the earliest NgayGiao through the Min aggregate. Type sends the
            // chosen view code, 0 to 3, as an Int, where 0 is Chi tiết and 3 is Tổng hợp theo đơn.
            report
                .WithStore("S10S_BC_TinhHinhTH_DonHangBan")
                .WithSystemParam()
                .WithGroupBy("ID2")
                .WithSubTotalCols("SLDat", "TienDat", "TienCoc","SoLuongM2HDB", "SoLuongCWHDB", "SoLuongHDB", "SoLuongM2CL", "SoLuongCWCL", "SoLuongCL", "SoLuongM2", "SoLuongCW", "SoLuong")
                .WithAggCol("NgayGiao", AggregateEnum.Min)
                .WithShowOnGroup("TenHang", "TenHD", 1)
                .ComboMaKH()
                .ComboMaHang("MaHang", "Hàng hóa")
                .ComboNhomHang("NhomHang", "Nhóm hàng")
                .AddTextbox("MaDDH", "Số Đơn hàng")
                .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName("0", "Chi tiết", "1", "Nhóm theo mã hàng", "2", "Nhóm theo yếu tố mặt hàng", "3", "Tổng hợp theo đơn"), SqlDbType.Int)
                ;

        }
        /// <summary>
        /// Registers an action labelled Đóng đơn hàng that passes the context grid's ID1 value to
        /// PosBanHangs.AR_CloseOrder.
        /// </summary>
        public override void WithEvents()
        {
            base.Event("Đóng đơn hàng", (ctx) =>
            {
                PosBanHangs.AR_CloseOrder(ctx.g.ID1);
            });
        }
    }
}

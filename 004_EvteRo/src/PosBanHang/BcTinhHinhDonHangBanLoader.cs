/*
 * Defines the sales order fulfilment report. Rows are grouped by ID2, and the ordered-amount,
 * deposit and quantity columns are summed per group while NgayGiao is aggregated separately.
 * Filters cover customer, product, product group and order number, and a Type combo picks the
 * view. A report event closes an order through PosBanHangs.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using EvteRo.Pos_BanHang;
using C1.Win.C1FlexGrid;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS215_BCTinhHinhTHDDH", "S10F_BC_TinhHinhTH_DonHangBan")]
    public class BcTinhHinhDonHangBanLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_TinhHinhTH_DonHangBan")
                .WithSystemParam(true, true, true, true)
                .WithGroupBy("ID2")
                .WithSubTotalCols(
                    "SLDat",
                    "TienDat",
                    "TienCoc",
                    "SoLuongM2HDB",
                    "SoLuongCWHDB",
                    "SoLuongHDB",
                    "SoLuongM2CL",
                    "SoLuongCWCL",
                    "SoLuongCL",
                    "SoLuongM2",
                    "SoLuongCW",
                    "SoLuong")
                .WithAggCol("NgayGiao", AggregateEnum.Min)
                .WithShowOnGroup("TenHang", "TenHD", 1)
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboMaHang("MaHang", "Hàng hóa")
                .ComboNhomHang("NhomHang", "Nhóm hàng")
                .AddTextbox("MaDDH", "Số Đơn hàng", SqlDbType.NVarChar, "")
                .AddComboInt("Type", "Chọn loại xem",
             () => DbFuncs.DtCodeName("0", "Chi tiết", "1", "Nhóm theo mã hàng","2","Nhóm theo yếu tố mặt hàng", "3","Tổng hợp theo đơn"),
             SqlDbType.Int);
        }
        /// <summary>
        /// Registers the close-order action, which passes the event context's ID1 to
        /// PosBanHangs.AR_CloseOrder.
        /// </summary>
        public override void WithEvents()
        {
            Event("Đóng đơn hàng", ctx => PosBanHangs.AR_CloseOrder(ctx.ID1));
        }
    }
}

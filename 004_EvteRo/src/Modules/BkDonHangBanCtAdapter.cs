/*
 * Lists sales order lines one row per item through the detail stored procedure, with item, lot,
 * colour and size filters added to the customer ones. Row actions open the sales order form or
 * create a production order from the focused line. Closing an order is offered only when
 * AR_CloseOrder is set.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.Pos_BanHang;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS205_BKDonDatHangCT", "S04F_BK_DonDatHangCT")]
    public class BkDonHangBanCtAdapter : BangKeAdapter
    {
        public BkDonHangBanCtAdapter()
        {

        }
        /// <summary>
        /// Only ThanhTien and SoLuong are subtotalled. The Type combo's codes reach the store as an
        /// int.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Detail")
        .WithSystemParam(true, true, true, true)
        .WithSubTotalCols(new[] { "ThanhTien", "SoLuong" })
        .ComboMaKH("MaKH", "Khách hàng", "")
        .ComboNhomKH("NhomKH", "Nhóm KH", "")
        .ComboMaHang("MaHang", "Mã hàng", "")
        .ComboNhomHang("NhomHang", "Nhóm hàng", "")
        .ComboKhoHang("MaKho", "Kho nhập", "")
        .ComboNhanVien("NVKD", "NV kinh doanh", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboLotDate("IdLot", "Số lô", "")
        .ComboMauSac("MaMau", "Màu sắc", "")
        .ComboSize("MaSize", "Size", "")
        .ComboChiNhanh("MaCN", "Chi nhánh", "")
        .ComboBoPhan("MaBP", "Bộ phận", "")
        .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
        .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
        .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName(
            "1",
            "Xem theo ngày giao hàng",
            "0",
            "Xem theo ngày lập đơn hàng"
        ), SqlDbType.Int);
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_DonHang("", false);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_DonHang(ctx.ID1, false);
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_DonHang(ctx.g.ID1, true);
        public override void WithEvents()
        {
            Event("Tạo lệnh sản xuất", TaoLenhSanXuat);
            if (PosThietLap.AR_CloseOrder)
                Event("Đóng đơn hàng ", ctx => { PosBanHangs.AR_CloseOrder(ctx.ID1); ctx.btnF6_Click(); });

        }

        /// <summary>
        /// Checks run in a fixed order: focused row, then finished-goods flag, then an existing
        /// production order. A non-finished item therefore warns even when an order exists. A new
        /// production order form loads from the sales order ID1, ID2 and the line's integer ID
        /// column.
        /// </summary>
        private void TaoLenhSanXuat(ActionArgs ctx)
        {
            string ID1DHB = ctx.g.ID1;
            if (string.IsNullOrEmpty(ID1DHB))
                return;
            // Finds a production order already referring to this sales order. An empty result is
            // what leads to opening a new form.
            string ID1 = DataUtil.getDataFrmID1Reft("S06T_LenhSX_INFO", "ID2", ID1DHB);
            // ISNULL treats a missing flag as 0, and false is passed as the fallback to ToBool.
            // The item code is quoted by doubling single quotes.
            bool isTP = Fields.ToBool(Db.QueryScalar(@"SELECT TOP(1) ISNULL(IsTP,0) istp FROM dbo.S00T_HangHoa WHERE MaHang = '" + (CoreCols.GetString(Cols.MaHang, ctx.g) ?? "").Replace("'", "''") + "'"), false);
            if (!isTP)
            {
                Msg.Warning("mã hàng " + CoreCols.GetString(Cols.MaHang, ctx.g) + " không phải là thành phẩm, vui lòng kiểm tra lại");
                return;
            }
            if (string.IsNullOrEmpty(ID1))
            {
                var frm = new S06F_LenhSanXuat("", false)
                {
                    OnLoadRef = f => f.FromDHB(ID1DHB, ctx.g.ID2, CoreCols.GetInt("ID", ctx.g))
                };
                MainUI.ShowChungTu(frm);
                return;
            }
            else
                Msg.Warning("đã có lệnh sản xuất " + ID1 + ", vui lòng kiểm tra lại");
        }
    }
}

/*
 * Lists sales orders one row per document through the shared master stored procedure, with the
 * filters, subtotals and sync adapter declared in ReportDef. New, edit and copy all open the same
 * sales order form, and delete passes the selection to PosBanHangs. WithEvents adds row actions
 * that mostly read the focused row or the selection from ctx.g. Two of those actions appear only
 * when their PosThietLap settings are on.
 */
using TalriRo;
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.DataSync;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_ThuChi;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS205_BKDonDatHang", "S04F_BK_DonDatHang")]
    public class BkDonHangBanAdapter : BangKeAdapter
    {
        public BkDonHangBanAdapter()
        {

        }
        /// <summary>
        /// This property is expression-bodied, so each read builds a new definition. The Type
        /// combo's code/name table is passed as a delegate, and the chosen code goes to the store
        /// as an int.
        /// </summary>
        public override ReportDef ReportDef => new ReportDef().WithStore("sp_GetList_Master")
        .WithSyncAdapter(typeof(SyncDonHangBan))
        .WithSystemParam(true, true, true, true)
        .WithSubTotalCols(new[] { "SoLuong", "TienHang", "TienThue", "TienCoc", "TongTien" })
        .AddComboInt("Type", "Chọn loại xem", () => DbFuncs.DtCodeName(
             "12",
             "Xem theo ngày giao hàng",
             "2",
             "Xem theo ngày lập đơn hàng"
        ), SqlDbType.Int)
        .ComboMaKH("MaKH", "Khách hàng", "")
        .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
        .ComboKhoHang("MaKho", "Kho hàng", "")
        .ComboNhanVien("NVLP", "NV Lập phiếu", "")
        .ComboNhanVien("NVKD", "NV mua", "")
        .ComboBoPhan("MaBP", "Bộ phận", "")
        .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
        .AddHidden("LoaiCT", SqlDbType.NVarChar, "")
        .AddHidden("MaCN", SqlDbType.NVarChar, "");
        protected override Form OnNewForm(ActionArgs ctx) => PosForm.BanHang_DonHang("", false);
        protected override Form OnEditForm(ActionArgs ctx) => PosForm.BanHang_DonHang(ctx.g.ID1, false);
        protected override Form OnCopyForm(ActionArgs ctx) => PosForm.BanHang_DonHang(ctx.g.ID1, true);
        /// <summary>
        /// Passes the ID1 and ID2 lists of every selected row, so one call deletes a multi-row
        /// selection.
        /// </summary>
        public override void OnDelete(ActionArgs ctx) => PosBanHangs.DeleteDonHangBan(ctx.g.ID1List, ctx.g.ID2List, null);
        public override void WithEvents()
        {
            Event("Truy vấn phiếu thu cọc", TruyVanPhieuThuCoc);
            Event("Truy vấn phiếu giao hàng/hóa đơn sỉ", TruyVanHDS);
            if (PosThietLap.TaoDHMTuDHB)
            {
                Event("Tạo đơn hàng mua", TaoDonHangMua);
            }
            Event("Truy vấn đơn hàng mua", TruyVanDonHangMua);
            // Opens a blank order form. Once it loads, the form splits the order from the focused
            // ID1 using the ID2 list of the selection.
            Event("Tách đơn hàng bán với SL chưa giao", ctx => ctx.ShowForm(new EvteRo.BanHang.S04F_DonDatHangBan("", false)
            {
                OnLoadDHB = f => f.TachDonHangBan(ctx.ID1, ctx.g.ID2List)
            }));
            Event("Kiểm tra tổng tiền chứng từ", ctx => PosBanHangs.UpdateTongTien_Info(3, ""));
            // Closing is offered only when AR_CloseOrder is set as WithEvents runs. After closing
            // the focused order, the context's btnF6_Click handler runs.
            if (PosThietLap.AR_CloseOrder)
                Event("Đóng đơn hàng ", ctx => { PosBanHangs.AR_CloseOrder(ctx.ID1); ctx.btnF6_Click(); });
        }

        /// <summary>
        /// Asks before creating another purchase order from sales orders that already have one. It
        /// then opens a blank purchase order form that FromDHBan fills from the selection's ID
        /// lists and the focused ID1.
        /// </summary>
        private void TaoDonHangMua(ActionArgs ctx)
        {
            // The ';'-separated ID1 list is placed inside an SQL literal, so null becomes empty
            // and each quote is doubled, e.g. O'1 becomes O''1. top(1) is enough because only
            // existence matters.
            string sql = @"select top(1) ID1 as ID2 from S03T_DonDatHangMua_ITEM 
where ID1Ref IN (SELECT * FROM dbo.S00F_XuLyCatChuoi('" + (ctx.g.ID1List ?? "").Replace("'", "''") + @"',';'))";
            string ID1 = DataUtil.QueryValueList(sql);
            if (!string.IsNullOrEmpty(ID1))
            {
                if (Msg.Question("Đơn hàng bán đã tạo ra 1 đơn hàng mua rồi, bạn có muốn tiếp tục tạo từ đơn này không ? ", "") == System.Windows.Forms.DialogResult.No)
                    return;
            }
            var frm = new S03F_DonDatHangMua("", false)
            {
                OnLoadDHB = f => f.FromDHBan(ctx.g.ID1List, ctx.g.ID2List, ctx.ID1)
            };
            ctx.ShowForm(frm);
        }

        /// <summary>
        /// Shows a FormRef keyed on the focused row's ID1 and ID2, then starts it with the row
        /// context and the purchase order form name.
        /// </summary>
        private void TruyVanDonHangMua(ActionArgs ctx)
        {

            FormRef frmRef = new FormRef { Code = ctx.g.ID1, Name = ctx.g.ID2 };
            frmRef.Show();
            frmRef.Start(ctx.g, "S03F_DonDatHangMua");
        }

        /// <summary>
        /// Returns silently when no row is focused. Otherwise it opens the linked deposit receipt
        /// in read-only mode, or warns when the order has none.
        /// </summary>
        private void TruyVanPhieuThuCoc(ActionArgs ctx)
        {
            string ID1 = ctx.g.ID1;
            if (string.IsNullOrEmpty(ID1)) return;
            PairID sql = PosThuChis.GetPhieuThuOfDonHang(ID1);
            if (!string.IsNullOrEmpty(sql.ID1))
            {
                var frm = new EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TTH(sql.ID1, "TM", false);
                frm.PTMode = Pos_ThuChi.PTMode.ReadOnly;
                MainUI.OpenForm(frm, false);
                return;
            }
            else
            {
                Msg.Warning("Không có phiếu thu tiền cọc nào cho đơn hàng này.");
            }
        }
        private void TruyVanHDS(ActionArgs ctx)
        {
            FormRef frmRef = new FormRef();
            frmRef.Code = ctx.g.ID1;
            frmRef.Name = ctx.g.ID2;
            frmRef.Show();
            frmRef.Start(ctx.g, "S04F_HoaDonBanSi");

        }
    }
}

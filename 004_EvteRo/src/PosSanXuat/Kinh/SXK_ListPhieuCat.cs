/*
 * Lists glass cutting slips from S06S_SXK_ListPhieuCat, filterable by status and glass item. It
 * opens S06F_PhieuCatKinh for new or edit, and copying is disabled. Delete branches on the row's
 * status: a draft is removed, and any other status goes through cancellation with the current
 * user.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Bảng kê Phiếu cắt kính.
    /// </summary>
    [PrineVo.MenuForm("SXK_ListPhieuCat", "SXK_ListPhieuCat")]
    public class SXK_ListPhieuCat : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Status codes: 0 is draft, 1 is posted to stock and 9 is cancelled; -1 means all and
            // is the default.
            report
                .WithStore("S06S_SXK_ListPhieuCat")
                .WithSystemParam(true, true, false, false)
                .AddComboInt("TrangThai", "Trạng thái", -1, () => DbFuncs.DtCodeName("-1", "Tất cả", "0", "Nháp", "1", "Đã ghi kho", "9", "Đã hủy"))
                .AddLookupKey("MaHang", "Loại kính", typeof(Lookup.Handlers.LookupHangHoa));
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S06F_PhieuCatKinh("");
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S06F_PhieuCatKinh(CoreCols.GetString("ID", ctx.Grid));
        }

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return null;
        }

        public override void OnDelete(ActionArgs ctx)
        {
            long id = CoreCols.GetLong("ID", ctx.Grid);
            string soPhieu = CoreCols.GetString("SoPhieu", ctx.Grid);
            //phiếu nháp thì xóa hẳn, đã ghi kho thì hủy
            bool nhap = CoreCols.GetInt("TrangThai", ctx.Grid) == 0;
            // A zero or negative ID, or any answer but Yes, stops here. The prompt says delete for
            // a draft and cancel otherwise, so a row with TrangThai 1 asks to cancel.
            if (id <= 0 || Msg.Question((nhap ? "Xóa phiếu cắt nháp " : "Hủy phiếu cắt ") + soPhieu + "?", "") != DialogResult.Yes) return;

            try
            {
                Db.ExecTran(db =>
                {
                    if (nhap) PhieuCatRepository.XoaNhap(db, id);
                    else PhieuCatRepository.Huy(db, id, CurrentUser.User);
                });
                // The list reloads only when the repository call did not throw, and an
                // InvalidOperationException is shown with its own message.
                ctx.btnF6_Click();
            }
            catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
        }
    }
}

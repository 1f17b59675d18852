/*
 * Builds a menu-registered list of leave requests, loaded through a stored procedure and filtered
 * by status, leave type and employee. New and edit both open the same detail form, copying is
 * disabled, and rows can be deleted or approved, rejected or unapproved. After each change
 * succeeds, the grid reloads through btnF6_Click.
 */
using TalriRo;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("NS_ListDonNghi", "NS_ListDonNghi")]
    public class NS_ListDonNghi : BangKeLoader
    {
        protected override void ReportDef(ReportDef report) =>
            report.WithStore("S13S_ListDonNghi")
                  .WithSystemParam(true, true, false, false)
                  .AddComboInt("TrangThai", "Trạng thái", -1, () => DbFuncs.DtCodeName("-1", "Tất cả", "0", "Chờ duyệt", "1", "Đã duyệt", "2", "Từ chối"), SqlDbType.Int)
                  .AddLookupKey("KyHieu", "Loại nghỉ", typeof(LookupNsLoaiNghi))
                  .ComboNhanVien("MaNV", "Nhân viên", "", true);
        /// <summary>
        /// An empty ID opens the form for a new request.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) => new S13F_DonNghi("");
        protected override Form OnEditForm(ActionArgs ctx) => new S13F_DonNghi(CoreCols.GetString("ID", ctx.Grid));
        /// <summary>
        /// Returning null leaves no copy form.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => null;

        public override void OnDelete(ActionArgs ctx)
        {
            var id = CoreCols.GetLong("ID", ctx.Grid);
            var so = CoreCols.GetString("SoDon", ctx.Grid);
            // A row with no positive ID, or a declined confirmation, stops before anything is
            // deleted.
            if (id <= 0 || Msg.ConfirmDelete(so) != DialogResult.Yes) return;
            // Only InvalidOperationException turns into a warning, and any other exception
            // propagates.
            try { ChamCongRepository.XoaDon(id); Msg.DeleteOk(null); ctx.btnF6_Click(); }
            catch (InvalidOperationException ex) { Msg.Warning(ex.Message, null); }
        }

        public override void WithEvents()
        {
            Event("Duyệt đơn", ctx => { if (DonNghiThaoTac.Duyet(CoreCols.GetLong("ID", ctx.Grid), CoreCols.GetString("SoDon", ctx.Grid))) ctx.btnF6_Click(); });
            // Reject gets the owner window and a refresh callback rather than returning a result.
            Event("Từ chối đơn", ctx => DonNghiThaoTac.TuChoi(ctx.Owner, CoreCols.GetLong("ID", ctx.Grid), CoreCols.GetString("SoDon", ctx.Grid), () => ctx.btnF6_Click()));
            Event("Hủy duyệt đơn", ctx => { if (DonNghiThaoTac.HuyDuyet(CoreCols.GetLong("ID", ctx.Grid), CoreCols.GetString("SoDon", ctx.Grid))) ctx.btnF6_Click(); });
        }
    }
}

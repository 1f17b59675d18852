/*
 * A decision list from S13S_ListQuyetDinh, filtered by status, decision type, department and
 * employee. The row's TrangThai decides what delete does. A draft (0) is removed with XoaNhap, and
 * any other status is cancelled with Huy. An extra event issues the selected decision. Every
 * change runs inside Db.ExecTran, and an InvalidOperationException from the repository turns into
 * a warning instead of a reload.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Crm;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("NS_ListQuyetDinh", "NS_ListQuyetDinh")]
    public class NS_ListQuyetDinh : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The TrangThai codes are -1 all, 0 draft, 1 issued and 9 cancelled, and the default
            // -1 shows every status.
            report.WithStore("S13S_ListQuyetDinh")
                .WithSystemParam(true, true, false, false)
                .AddComboInt("TrangThai", "Trạng thái", -1, () => DbFuncs.DtCodeName("-1", "Tất cả", "0", "Nháp", "1", "Đã ban hành", "9", "Đã hủy"))
                .AddLookupKey("MaLoai", "Loại quyết định", typeof(LookupNsLoaiQuyetDinh))
                .ComboBoPhan("MaBP")
                .ComboNhanVien("MaNV");
        }

        protected override Form OnNewForm(ActionArgs ctx) { return new S13F_QuyetDinh(""); }
        protected override Form OnEditForm(ActionArgs ctx) { return new S13F_QuyetDinh(CoreCols.GetString("ID", ctx.Grid)); }
        protected override Form OnCopyForm(ActionArgs ctx) { return null; }

        public override void OnDelete(ActionArgs ctx)
        {
            long id = CoreCols.GetLong("ID", ctx.Grid);
            string so = CoreCols.GetString("SoQD", ctx.Grid);
            // Only TrangThai exactly 0 counts as a draft. Statuses 1 and 9 both go down the Huy
            // path, with a "cancel" prompt.
            bool nhap = CoreCols.GetInt("TrangThai", ctx.Grid) == 0;
            if (id <= 0 || Msg.Question((nhap ? "Xóa quyết định nháp " : "Hủy quyết định ") + so + "?") != DialogResult.Yes) { return; }
            try
            {
                Db.ExecTran(db =>
                {
                    // XoaNhap takes no user, while Huy records CurrentUser.User.
                    if (nhap) { QuyetDinhRepository.XoaNhap(db, id); }
                    else { QuyetDinhRepository.Huy(db, id, CurrentUser.User); }
                });
                ctx.btnF6_Click();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
        }

        public override void WithEvents()
        {
            // Issuing passes CurrentUser.User to BanHanh, after a confirmation that names SoQD.
            base.Event("Ban hành quyết định", ctx =>
            {
                long id = CoreCols.GetLong("ID", ctx.Grid);
                if (id <= 0 || Msg.Question("Ban hành quyết định " + CoreCols.GetString("SoQD", ctx.Grid) + "?")
                    != DialogResult.Yes) { return; }
                try
                {
                    Db.ExecTran(db => QuyetDinhRepository.BanHanh(db, id, CurrentUser.User));
                    ctx.btnF6_Click();
                }
                catch (InvalidOperationException ex)
                {
                    Msg.Warning(ex.Message);
                }
            });
        }
    }
}

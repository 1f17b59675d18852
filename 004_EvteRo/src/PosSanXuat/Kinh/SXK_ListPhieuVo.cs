/*
 * Lists glass breakage slips from S06S_SXK_ListPhieuVo, filterable by breakage stage and cause. It
 * opens S06F_PhieuVoKinh for new or edit, and copying is disabled. Rows are identified by the
 * string column ID1, and ID2 serves as the slip number in the delete prompt.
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

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Bảng kê Phiếu vỡ kính.
    /// </summary>
    [PrineVo.MenuForm("SXK_ListPhieuVo", "SXK_ListPhieuVo")]
    public class SXK_ListPhieuVo : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The cause combo lists only causes with SuDung = 1, ordered like the catalog form: by
            // STT with NULL sorted as 9999, then by MaNN.
            report
                .WithStore("S06S_SXK_ListPhieuVo")
                .WithSystemParam(true, true, false, false)
                .AddCombo("CongDoanVo", "Công đoạn vỡ", () => PhieuVoRepository.DsCongDoanVo(), SqlDbType.VarChar)
                .AddCombo("MaNN", "Nguyên nhân", () => Db.QueryReturnTable(
                    "SELECT Code = MaNN, Name = TenNN FROM dbo.S06T_SXK_NguyenNhanVo WHERE SuDung = 1 ORDER BY ISNULL(STT, 9999), MaNN"));
        }

        protected override Form OnNewForm(ActionArgs ctx)
        {
            return new S06F_PhieuVoKinh("", false);
        }

        protected override Form OnEditForm(ActionArgs ctx)
        {
            return new S06F_PhieuVoKinh(CoreCols.GetString("ID1", ctx.Grid), false);
        }

        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return null;
        }

        public override void OnDelete(ActionArgs ctx)
        {
            string id = CoreCols.GetString("ID1", ctx.Grid);
            string soPhieu = CoreCols.GetString("ID2", ctx.Grid);
            // An empty ID1 or a non-Yes answer stops here. The prompt warns that broken sheets
            // return to production and uncut redo sheets are deleted.
            if (string.IsNullOrEmpty(id) || Msg.Question("Xóa phiếu vỡ " + soPhieu + "? Tấm vỡ trở lại sản xuất, tấm làm lại (chưa cắt) bị xóa.", "") != DialogResult.Yes) return;

            try
            {
                Db.ExecTran(db => PhieuVoRepository.Xoa(db, id, CurrentUser.User));
                ctx.btnF6_Click();
            }
            catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
        }
    }
}

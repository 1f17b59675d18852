/*
 * A filtered list of payout batches from S13S_ListChiTra. Adding opens an empty S13F_ChiTra,
 * editing opens it on the row's ID, and copying yields no form. Delete and the two status events
 * share one pattern. Each reads the row's ID, asks the user to confirm, and runs the repository
 * call inside Db.ExecTran. It then calls ctx.btnF6_Click only if no exception escaped. An
 * InvalidOperationException from the repository becomes a warning message, and any other exception
 * type propagates.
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
    [MenuForm("NS_ListChiTra", "NS_ListChiTra")]
    public class NS_ListChiTra : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The filters are Loai from LookupNsLoaiChiTra, TrangThai (-1 all, 0 draft, 1 paid;
            // default -1), and an employee combo on MaNV.
            report.WithStore("S13S_ListChiTra")
                .WithSystemParam(true, true, false, false)
                .AddLookupKey("Loai", "Loại chi", typeof(LookupNsLoaiChiTra))
                .AddComboInt("TrangThai", "Trạng thái", -1, () => DbFuncs.DtCodeName("-1", "Tất cả", "0", "Nháp", "1", "Đã chi"))
                .ComboNhanVien("MaNV");
        }

        /// <summary>
        /// ID 0 signals a new batch to S13F_ChiTra.
        /// </summary>
        protected override Form OnNewForm(ActionArgs ctx) { return new S13F_ChiTra(0); }
        protected override Form OnEditForm(ActionArgs ctx) { return new S13F_ChiTra(CoreCols.GetLong("ID", ctx.Grid)); }
        protected override Form OnCopyForm(ActionArgs ctx) { return null; }

        public override void OnDelete(ActionArgs ctx)
        {
            long id = CoreCols.GetLong("ID", ctx.Grid);
            // A missing or non-positive ID, or any answer other than Yes, leaves the batch
            // untouched.
            if (id <= 0 || Msg.ConfirmDelete(CoreCols.GetString("SoChiTra", ctx.Grid)) != DialogResult.Yes) { return; }
            try
            {
                // The repository may reject the delete by throwing InvalidOperationException, and
                // its message is what the user sees.
                Db.ExecTran(db => ChiTraRepository.Xoa(db, id));
                ctx.btnF6_Click();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
        }

        public override void WithEvents()
        {
            // Both events share DoiGhiNhan, and the bool picks between recording and undoing the
            // paid status.
            base.Event("Ghi nhận đã chi", ctx => DoiGhiNhan(ctx, true));
            base.Event("Bỏ ghi nhận đã chi", ctx => DoiGhiNhan(ctx, false));
        }

        /// <summary>
        /// The ghiNhan flag selects ChiTraRepository.GhiNhan or BoGhiNhan, and both receive
        /// CurrentUser.User. The confirmation text also switches on the flag and appends SoChiTra.
        /// </summary>
        private static void DoiGhiNhan(ActionArgs ctx, bool ghiNhan)
        {
            long id = CoreCols.GetLong("ID", ctx.Grid);
            string so = CoreCols.GetString("SoChiTra", ctx.Grid);
            if (id <= 0 || Msg.Question((ghiNhan ? "Ghi nhận đã chi đợt " : "Bỏ ghi nhận đã chi đợt ") + so + "?")
                != DialogResult.Yes) { return; }
            try
            {
                Db.ExecTran(db =>
                {
                    if (ghiNhan) { ChiTraRepository.GhiNhan(db, id, CurrentUser.User); }
                    else { ChiTraRepository.BoGhiNhan(db, id, CurrentUser.User); }
                });
                ctx.btnF6_Click();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
        }
    }
}

/*
 * Lists records from the S05S_GetList_NganQuy store, filtered by payment method. It opens
 * S05F_QuanLyNganQuy for the new, copy and edit actions and soft-deletes the selected entry.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi;
using PrineVo.Core;
using static PrineVo.Views;

namespace EvteRo.PosThuChi
{
    [MenuForm("lblS110_BK_NganQuy", "S05F_BK_NganQuy")]
    public class BkNganQuyLoader : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report
                .WithStore("S05S_GetList_NganQuy")
                .WithSystemParam(true, true, false, false)
                .AddHidden("MaPhieu", SqlDbType.NVarChar, "")
                .AddLookupKey("HinhThuc", "Ngân quỹ", typeof(LookupHinhThucTT))
            ;
        }
        /// <summary>
        /// Copy and New both pass an empty ID; only Edit loads the selected row by ID1.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => new S05F_QuanLyNganQuy("");

        protected override Form OnEditForm(ActionArgs ctx) => new S05F_QuanLyNganQuy(ctx.ID1) ;

        protected override Form OnNewForm(ActionArgs ctx) => new S05F_QuanLyNganQuy("");

        public override void OnDelete(ActionArgs ctx)
        {
            Db.ExecTran(db =>
            {
                // Marks the row with Huy=1 rather than removing it; no user or time is recorded
                // here.
                db.ExecNonQuery("Update S05T_QuanLyNganQuy set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
            },
            ex => Msg.DeleteError(ex),
            () => {
                Msg.DeleteOk();
            });
        }
    }

}

/*
 * Lists records from the S05S_GetData_KhauHaoTS store, filtered by department and a hidden TenTS
 * parameter. It opens S05F_ChiPhiTraTruoc for the new, copy and edit actions and soft-deletes the
 * selected record.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.Pos_ThuChi;
using PrineVo.Core;
using static PrineVo.Views;

namespace EvteRo.PosThuChi
{
    [MenuForm("S05F_BK_ChiPhiTraTruoc", "S05F_BK_ChiPhiTraTruoc")]
    public class BkChiPhiTraTruocLoader : BangKeLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report
                .WithStore("S05S_GetData_KhauHaoTS")
                .WithSystemParam(true, true, true, false)
                .ComboBoPhan("BoPhan", "Bộ phận", "")
                .AddHidden("TenTS", SqlDbType.NVarChar, "")
            ;
        }
        /// <summary>
        /// Copy passes an empty ID just as New does, so neither one loads the selected row; only
        /// Edit passes ID1.
        /// </summary>
        protected override Form OnCopyForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc("");

        protected override Form OnEditForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc(ctx.ID1) ;

        protected override Form OnNewForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc("");

        public override void OnDelete(ActionArgs ctx)
        {

            Db.ExecTran(db =>
            {
                // Sets Huy to 1 instead of removing the row, and records the current user (empty
                // when null) and the server time from GETDATE(). This runs inside ExecTran; errors
                // go to Msg.DeleteError and success goes to Msg.DeleteOk.
                db.ExecNonQuery("Update S05T_KhauHaoTS set Huy=1,UserHuy = @UserHuy, NgayHuy = GETDATE() where ID1=@ID1", "@UserHuy", SqlDbType.NVarChar, CurrentUser.User ?? "", "@ID1", SqlDbType.NVarChar, ctx.ID1);
            },
            ex => Msg.DeleteError(ex),
            () => {
                Msg.DeleteOk();
            });
        }
    }
}

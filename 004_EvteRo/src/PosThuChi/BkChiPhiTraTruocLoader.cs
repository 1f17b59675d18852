/*
 * Lists prepaid-expense records from S05S_GetData_KhauHaoTS, filtered by department, with TenTS
 * hidden and empty. Copy and new both open an empty S05F_ChiPhiTraTruoc; only edit passes the
 * row's ID1. Delete flags the record as cancelled.
 */
using TalriRo;
using WelteRex;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;
using static PrineVo.Views;
using PrineVo.Views.DanhMucControls;
using EvteRo.Pos_ThuChi;
using FontAwesome.Sharp;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
    [MenuForm("S05F_BK_ChiPhiTraTruoc", "S05F_BK_ChiPhiTraTruoc")]
    public class BkChiPhiTraTruocLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S05S_GetData_KhauHaoTS")
                .WithSystemParam()
                .ComboBoPhan("BoPhan", "Bộ phận", "")
                .AddHidden("TenTS", SqlDbType.NVarChar, "");
        }

        protected override Form OnCopyForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc("");

        protected override Form OnEditForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc(ctx.ID1);

        protected override Form OnNewForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc("");

        public override void OnDelete(ActionArgs ctx)
        {
            Db.ExecTran(db =>
            {
                // Besides setting Huy=1, the update records the current user in UserHuy and the
                // database server's clock in NgayHuy.
                db.ExecNonQuery("Update S05T_KhauHaoTS set Huy=1,UserHuy = @UserHuy, NgayHuy = GETDATE() where ID1=@ID1", "@UserHuy", SqlDbType.NVarChar, CurrentUser.User, "@ID1", SqlDbType.NVarChar, ctx.ID1);
      
            }, ex => Msg.DeleteError(ex), () => { Msg.DeleteOk(); });
        }

    }
}

/*
 * Lists entries from the S05S_GetData_KhauHaoTS store, filtered by BoPhan with a hidden TenTS
 * parameter, and opens S05F_ChiPhiTraTruoc for new, copy and edit. New and copy both open it with
 * an empty ID; only edit passes the selected ID1.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_ThuChi;
using FastReport.Utils;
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
				.AddHidden("TenTS", SqlDbType.NVarChar);
		}

		protected override Form OnCopyForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc("");

		protected override Form OnEditForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc(ctx.ID1);

		protected override Form OnNewForm(ActionArgs ctx) => new S05F_ChiPhiTraTruoc("");

		public override void OnDelete(ActionArgs ctx)
		{
			Db.ExecTran(
				db =>
				{
					// Deletion only sets a flag: the S05T_KhauHaoTS row keeps its data, with
					// Huy=1, the current user and the server time from GETDATE().
					db.ExecNonQuery("Update S05T_KhauHaoTS set Huy=1,UserHuy = @UserHuy, NgayHuy = GETDATE() where ID1=@ID1", "@UserHuy", SqlDbType.NVarChar, CurrentUser.User, "@ID1", SqlDbType.NVarChar, ctx.ID1);
				},
				ex => Msg.DeleteError(ex),
				() =>
				{
					Msg.DeleteOk();
				});
		}
	}
}

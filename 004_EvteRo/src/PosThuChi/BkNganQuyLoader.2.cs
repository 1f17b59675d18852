/*
 * Lists records from the S05S_GetList_NganQuy store, filtered by a hidden MaPhieu and a HinhThuc
 * lookup, and opens S05F_QuanLyNganQuy for new, copy and edit. Copy opens it with an empty ID as
 * new does; edit passes the selected ID1.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.PosThuChi
{
	[MenuForm("lblS110_BK_NganQuy", "S05F_BK_NganQuy")]
	public class BkNganQuyLoader : BangKeLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report.WithStore("S05S_GetList_NganQuy")
				.WithSystemParam(true, true, false, false)
				.AddHidden("MaPhieu", SqlDbType.NVarChar)
				.AddLookupKey("HinhThuc", "Ngân quỹ", typeof(EvteRo.Lookup.Handlers.LookupHinhThucTT));
		}

		protected override Form OnCopyForm(ActionArgs ctx) => new S05F_QuanLyNganQuy("");

		protected override Form OnEditForm(ActionArgs ctx) => new S05F_QuanLyNganQuy(ctx.ID1);

		protected override Form OnNewForm(ActionArgs ctx) => new S05F_QuanLyNganQuy("");

		public override void OnDelete(ActionArgs ctx)
		{
			Db.ExecTran(
				db =>
				{
					// The row is flagged with Huy=1 rather than removed. The outcome is reported
					// through Msg.DeleteError or Msg.DeleteOk.
					db.ExecNonQuery("Update S05T_QuanLyNganQuy set Huy=1 where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ctx.ID1);
				},
				ex => Msg.DeleteError(ex),
				() =>
				{
					Msg.DeleteOk();
				});
		}
	}
}

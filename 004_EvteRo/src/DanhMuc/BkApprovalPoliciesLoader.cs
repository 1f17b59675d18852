/*
 * Defines a report-style list of approval policies: rows come from the
 * sys_getlist_ApprovalPolicies stored procedure, filtered by an integer approval-status combo and
 * a free-text document-type box.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Reports;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblsys_ApprovalPolicies", "sys_ApprovalPolicies")]
	public class BkApprovalPoliciesLoader : BangKeLoader
	{
		protected override void ReportDef(ReportDef report)
		{
			report.WithStore("sys_getlist_ApprovalPolicies")
				.WithSystemParam(true, true, true, true)
                .AddComboInt("type", "Tình trạng duyệt", SysList.GetListTrangThaiDuyet, SqlDbType.Int)
				.AddTextbox("loaict", "Loại chứng từ", SqlDbType.NVarChar, "");
		}

		/// <summary>
		/// Copy, edit and new all return null instead of a form.
		/// </summary>
		protected override Form OnCopyForm(ActionArgs ctx) => null;
        protected override Form OnEditForm(ActionArgs ctx) => null;
        protected override Form OnNewForm(ActionArgs ctx) => null;
    }
}

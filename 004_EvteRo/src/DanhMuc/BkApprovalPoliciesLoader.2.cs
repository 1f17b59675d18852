/*
 * Defines the approval-policy list screen. The report definition binds it to the
 * sys_getlist_ApprovalPolicies stored procedure with the standard system parameters plus two
 * filters. The copy, edit and new hooks each return null instead of building a form.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core.Mvvm;
using PrineVo.Core.MvvmV2;
using PrineVo.Reports;
using static PrineVo.Views;
using PrineVo.Views.Forms;
using PrineVo.Views.Util;
using PrineVo.Views.Util.Search;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using FastReport.Utils;
using MetroFramework;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblsys_ApprovalPolicies", "sys_ApprovalPolicies")]
    public class BkApprovalPoliciesLoader : BangKeLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Both filters are sent as procedure parameters: "type" is an int picked from the
            // approval-status list, and "loaict" is free nvarchar text that defaults to an empty
            // string.
            report.WithStore("sys_getlist_ApprovalPolicies")
                .WithSystemParam(true, true, true, true)
                .AddComboInt("type", "Tình trạng duyệt", () => DataFuncs.SysList.GetListTrangThaiDuyet(), SqlDbType.Int)
                .AddTextbox("loaict", "Loại chứng từ", SqlDbType.NVarChar, "");
        }
        protected override Form OnCopyForm(ActionArgs ctx)
        {
            return null;
        }
        protected override Form OnEditForm(ActionArgs ctx)
        {
            return null; 
        }
        protected override Form OnNewForm(ActionArgs ctx)
        {

            return null; 
        }
    }
}

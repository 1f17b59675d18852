/*
 * Opens the sys_ReportConfig records whose ReportID equals the current list form's name. CanAttach
 * returns false for every context, so this plugin declines each menu, but ShowReportConfig is
 * public and static and can be called directly.
 */
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using System;
using System.Windows.Forms;

namespace EvteRo.PosPlugin
{
    public class ReportConfig : IBKeMenuPlugin
    {
        public string Id => "ThietLapBaoCao";
        public string Text => "Thiết lập báo cáo";

        public bool CanAttach(ActionArgs context) => false;

        public void Execute(ActionArgs ctx)
        {
            string? fName = ctx.FormBangKe?.Name;
            // A missing or blank form name ends with a warning instead of a query.
            if (string.IsNullOrEmpty(fName) || string.IsNullOrWhiteSpace(fName))
            {
                Msg.Warning("Không có dữ liệu");
                return;
            }
            ShowReportConfig(fName);
        }

        public static void ShowReportConfig(string fName)
        {
            // Single quotes in the name are doubled before it is spliced into the WHERE clause,
            // and ID is used as the key column.
            var dm = PrineVo.DmSingleLoader.SingleItem("sys_ReportConfig", "sys_ReportConfig", "Báo cáo")
             .WithSQL("SELECT * FROM dbo.sys_ReportConfig WHERE ReportID ='" + fName?.Replace("'", "''") + "'")
             .WithColID("ID");
            TalriRo.MainUI.Show(PrineVo.DmSingleLoader.NewForm(dm));
        }
    }
}

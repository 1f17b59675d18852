/*
 * Defines a summary report of net balances per customer. The opening block nets receivables
 * against payables for the chosen customer and start date, and the closing block adds the increase
 * total and subtracts the decrease total. Unlike the payables reports, there are no export or find
 * hooks.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using FontAwesome.Sharp;
using PrineVo.Reports;

namespace EvteRo.CongNo
{
    [MenuForm("lblS322_BCCongNoTHCTietHH", "S10F_BC_CongNoTongHopChiTietHH")]
    public class BcCongNoTongHopChiTietHHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10F_BC_CongNoTongHopChiTietHH")
                .WithSystemParam()
                .ComboMaKH("MaKH", "Khách hàng")
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect)
                .WithSummaryBlock(
                "Đầu kỳ",
                "Blue",
                form =>
                {
                    var maKh = form.pnlFilter.Controls.ContainsKey("cboMaKH")
                        ? form.pnlFilter.Controls["cboMaKH"].GetValue() as string
                        : "";
                   // The same start date and customer code are used for both balance queries.
                   var tuNgay = report.getTuNgay().ToString("yyyy-MM-dd");
                   var value_phai_thu =   PosCongNo.GetValueNoDK_PhaiThu(tuNgay, maKh); ;
                   var value_phai_tra = PosCongNo.GetValueNoDK_PhaiTra(tuNgay, maKh);
                    // Payables are subtracted from receivables, so a customer owed more than they
                    // owe shows a negative net. Example: 2,000,000 receivable minus 500,000
                    // payable gives 1,500,000.
                    return value_phai_thu - value_phai_tra;
                },
                format: "N0",
                icon: IconChar.Calendar)
                .WithSummaryBlock(
                  "PS tăng",
                  "Green",
                  form => (form.g.DataSource as DataTable).Sum_Col("PSTang"),
                  format: "N0",
                  icon: IconChar.Download)
                .WithSummaryBlock(
                  "PS giảm",
                  "Orange",
                  form => (form.g.DataSource as DataTable).Sum_Col("PSGiam"),
                  format: "N0",
                  icon: IconChar.Upload)
                .WithSummaryBlock(
                    "Cuối kỳ",
                    "Green",
                    form =>
                    {
                        // These block names must match the titles registered above exactly.
                        var dauKy = (double)form.GetSummaryValue("Đầu kỳ");
                        var ps_Tang = (double)form.GetSummaryValue("PS tăng");
                        var ps_Giam = (double)form.GetSummaryValue("PS giảm");
                        return dauKy + ps_Tang - ps_Giam;
                    },
                    format: "N0",
                    icon: IconChar.Box)
                ;


        }
    }
}

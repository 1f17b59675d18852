/*
 * Defines the cash-book report. It uses the same S10S_SoQuyTienNH store and S10F_TonTien_SoQuy
 * opening function as the bank cash book, but the payment-method filter defaults to "TM". Four
 * summary blocks show the opening figure for the start date, total receipts (PSNo), total payments
 * (PSCo), and the closing figure, which is opening + receipts − payments. The export and find
 * hooks pull the first and fourth blocks by position onto the first row of their data. Unlike the
 * bank report, they add no bank code or name.
 */
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.AdaGridNs;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo.Core;
using FastReport.Data;
using static EvteRo.Pos_ThuChi.PosThuChis;
using static PrineVo.Services.Analytics;

namespace EvteRo.PosThuChi
{
    //sổ quỹ tiền mặt


    [MenuForm("lblS110_SoQuyTienMat", "S10F_BC_SoQuyTienMat")]
    public class BcSoQuyTienMatLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_SoQuyTienNH")
                .WithSystemParam(true, true, true, false)
                .AddLookupKey("HinhThuc", "Hình thức", typeof(LookupHinhThucTT))
                .WithDefaultValue("HinhThuc", "TM")
                .WithSubTotalCols(new[] { "PSNo", "PSCo" })
                .WithSummaryBlock("Đầu kỳ", "Black",
                    c =>
                    {
                        // If the filter panel has no direct child named cboHinhThuc, or its value
                        // is not a string, an empty method is sent as @Loai.
                        var loai = c.pnlFilter.Controls.ContainsKey("cboHinhThuc") ?
                        UIForms.GetValue(c.pnlFilter.Controls["cboHinhThuc"]) as string : "";
                        var sql = "select dbo.S10F_TonTien_SoQuy('" + report.getTuNgay().ToString("yyyy-MM-dd") + "', @Loai)";
                        DataTable dt = Db.QueryReturnTable(sql, "@Loai", SqlDbType.NVarChar, loai ?? "");
                        // Returns the first cell of the first row, or 0 when the function gives
                        // back no row.
                        if (dt.Rows.Count > 0) return dt.Rows[0][0].ToDouble(0);
                        return 0d;
                    },
                    "N0", FontAwesome.Sharp.IconChar.Calendar)
                .WithSummaryBlock("Tổng thu", "Black",
                    c => (c.g.DataSource as DataTable).Sum_Col("PSNo"),
                    "N0", FontAwesome.Sharp.IconChar.Download)
                .WithSummaryBlock("Tổng chi", "Black",
                    c => (c.g.DataSource as DataTable).Sum_Col("PSCo"),
                    "N0", FontAwesome.Sharp.IconChar.Upload
                    )
                .WithSummaryBlock("Cuối kỳ", "Green",
                    c =>
                    {
                        // Runs the opening query again rather than reusing block 0.
                        var loai = c.pnlFilter.Controls.ContainsKey("cboHinhThuc") ?
                        UIForms.GetValue(c.pnlFilter.Controls["cboHinhThuc"]) as string : "";
                        var sql = "select dbo.S10F_TonTien_SoQuy('" + report.getTuNgay().ToString("yyyy-MM-dd") + "', @Loai)";
                        DataTable dt = Db.QueryReturnTable(sql, "@Loai", SqlDbType.NVarChar, loai ?? "");
                        double db = 0;
                        if (dt.Rows.Count > 0) db = dt.Rows[0][0].ToDouble(0);
                        double a = (c.g.DataSource as DataTable).Sum_Col("PSNo");
                        double b = (c.g.DataSource as DataTable).Sum_Col("PSCo");
                        // For example, an opening of 2,000,000 with receipts of 300,000 and
                        // payments of 800,000 closes at 1,500,000.
                        return db + a - b;
                    },
                    "N0", FontAwesome.Sharp.IconChar.Coins)
                .WithOnExport(g => g.Table.Copy(),
                (form, dt) =>
                {
                    var f = form as SydaraFormBaoCao;
                    double TienDK = 0;
                    if (report.SummaryBlocks.Count > 0)
                    {
                        // Block 0 is "Đầu kỳ" by registration order; a missing GetValue delegate
                        // converts null to 0.
                        TienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(f));
                    }
                    DataUtil.AddColumn(dt, "TienDK", typeof(double));
                    // Only the first row of the copied table gets TienDK.
                    CoreCols.SetValue("TienDK", dt.Rows[0], TienDK);
                })
                .WithOnDtFind((form, dtFind) =>
                {
                    var f = form as SydaraFormBaoCao;
                    double TienDK = 0;
                    double tienck = 0;
                    if (report.SummaryBlocks.Count > 0)
                    {
                        TienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(f));
                    }
                    if (report.SummaryBlocks.Count > 3)
                    {
                        // Block 3 is "Cuối kỳ"; without at least four blocks TienCK stays 0.
                        tienck = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(f));
                    }
                    DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                    DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
                    var dataRow = dtFind.Rows[0];
                    dataRow["TienDK"] = TienDK;
                    dataRow["TienCK"] = tienck;
                });
        }
    }
}

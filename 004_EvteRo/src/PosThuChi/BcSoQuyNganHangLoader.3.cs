/*
 * Defines the bank cash-book report. It reads rows from the S10S_SoQuyTienNH store, filtered by
 * the chosen payment method, subtotals the receipt (PSNo) and payment (PSCo) columns, and shows
 * four summary figures above the grid. The opening figure comes from the S10F_TonTien_SoQuy
 * database function for the report's start date and the selected method. The closing figure adds
 * receipts to it and subtracts payments. The export and find hooks call the first and fourth
 * summary blocks back by position, then write those balances and the selected bank onto the first
 * row of the data they hand on.
 */
using WelteRex;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.AdaGridNs;
using PrineVo.Core;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using FastReport.Data;
using static EvteRo.Pos_ThuChi.PosThuChis;
using static PrineVo.Services.Analytics;

namespace EvteRo.PosThuChi
{
    //sổ quỹ ngân hàng


    [MenuForm("lblS111_SoQuyNganHang", "S10F_BC_SoQuyTienNH")]
    public class BcSoQuyNganHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_SoQuyTienNH")
                .WithSystemParam(true, true, true, false)
                .AddLookupKey("HinhThuc", "Ngân hàng", typeof(LookupHinhThucTT))
                .WithSubTotalCols(new[] { "PSNo", "PSCo" })
                .WithSummaryBlock("Đầu kỳ", "Black",
                    c =>
                    {
                        // Only a direct child of the filter panel named cboHinhThuc is checked. If
                        // it is missing, the method is an empty string; if its value is not a
                        // string, the ?? below also turns it into an empty string.
                        var loai = c.pnlFilter.Controls.ContainsKey("cboHinhThuc") ?
                        UIForms.GetValue(c.pnlFilter.Controls["cboHinhThuc"]) as string : "";
                        // The start date goes into the SQL text as yyyy-MM-dd, while the method
                        // travels as the @Loai parameter; the function's scalar result is used as
                        // the opening figure.
                        var sql = "select dbo.S10F_TonTien_SoQuy('" + report.getTuNgay().ToString("yyyy-MM-dd") + "', @Loai)";
                        DataTable dt = Db.QueryReturnTable(sql, "@Loai", SqlDbType.NVarChar, loai ?? "");
                        // Reads the first cell of the first row, and returns 0 when the function
                        // gives back no row.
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
                        // Runs the opening query again instead of reading the first block, so this
                        // block does not depend on the first one having run.
                        var loai = c.pnlFilter.Controls.ContainsKey("cboHinhThuc") ?
                        UIForms.GetValue(c.pnlFilter.Controls["cboHinhThuc"]) as string : "";
                        var sql = "select dbo.S10F_TonTien_SoQuy('" + report.getTuNgay().ToString("yyyy-MM-dd") + "', @Loai)";
                        DataTable dt = Db.QueryReturnTable(sql, "@Loai", SqlDbType.NVarChar, loai ?? "");
                        double db = 0;
                        if (dt.Rows.Count > 0) db = dt.Rows[0][0].ToDouble(0);
                        double a = (c.g.DataSource as DataTable).Sum_Col("PSNo");
                        double b = (c.g.DataSource as DataTable).Sum_Col("PSCo");
                        // Closing = opening + receipts − payments; for example 1,000,000 + 500,000
                        // − 200,000 = 1,300,000.
                        return db + a - b;
                    },
                    "N0", FontAwesome.Sharp.IconChar.Coins)
                .WithOnExport(g => g.Table.Copy(),
                (form, dt) =>
                {
                    var f = form as SydaraFormBaoCao;
                    // Find with true as its second argument also searches nested containers,
                    // unlike the ContainsKey check in the summary blocks; a form of another type
                    // or a missing combo leaves cbo null.
                    SydaraComboBox cbo = f != null ? f.pnlFilter.Controls.Find("cboHinhThuc", true).FirstOrDefault() as SydaraComboBox : null;
                    double TienDK = 0;
                    if (report.SummaryBlocks.Count > 0)
                    {
                        TienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(f));
                    }
                    DataUtil.AddColumn(dt, "TienDK", typeof(double));
                    // The balance and the bank name are written only to the first row of the
                    // exported copy.
                    var dtr = dt.Rows[0];
                    CoreCols.SetValue("TienDK", dtr, TienDK);

                    DataUtil.AddColumn(dt, "TenNganHang", null);
                    if (cbo != null)
                    {
                        // Stored as "code - name", built from the combo's SelectedValue and
                        // aaValueName.
                        CoreCols.SetValue("TenNganHang", dtr, cbo.SelectedValue + " - " + cbo.aaValueName);
                    }
                })
                .WithOnDtFind((form, dtFind) =>
                {
                    var f = form as SydaraFormBaoCao;
                    SydaraComboBox cbo = f != null ? f.pnlFilter.Controls.Find("cboHinhThuc", true).FirstOrDefault() as SydaraComboBox : null;
                    double TienDK = 0;
                    double tienck = 0;
                    if (report.SummaryBlocks.Count > 0)
                    {
                        TienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(f));
                    }
                    if (report.SummaryBlocks.Count > 3)
                    {
                        // Index 3 is the "Cuối kỳ" block. Reordering or removing WithSummaryBlock
                        // calls shifts what these indexes read, and with fewer than four blocks
                        // TienCK stays 0.
                        tienck = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(f));
                    }
                    DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                    DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
                    // MaNH and TenNH are added even when no combo is found, and are then left
                    // unset.
                    DataUtil.AddColumn(dtFind, "MaNH", null);
                    DataUtil.AddColumn(dtFind, "TenNH", null);
                    var dataRow = dtFind.Rows[0];
                    dataRow["TienDK"] = TienDK;
                    dataRow["TienCK"] = tienck;
                    if (cbo != null)
                    {
                        dataRow["MaNH"] = cbo.SelectedValue;
                        // The name here comes from SelectedName, whereas the export hook uses
                        // aaValueName.
                        dataRow["TenNH"] = cbo.SelectedName;
                    }
                });
        }
    }
}

/*
 * Defines the detailed payables report for one supplier. A stored procedure fills the grid, and
 * the supplier filter feeds both that query and the opening balance. Four summary blocks show the
 * opening, increase, decrease and closing totals. The closing block reads the other blocks by
 * display name, while the export and find hooks read blocks 0 and 3 by position, so names and
 * order must stay in step.
 */
using System;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using FontAwesome.Sharp;
using System.Linq;
using PrineVo.Reports;

namespace EvteRo.CongNo
{
    [MenuForm("lblS321_BCCongNoPhaiTraCTietHH", "S10F_BC_CongNoPhaiTraChiTietHH")]
    public class BcCongNoPhaiTraChiTietHHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiTraChiTietHH")
                .WithSystemParam()
                .ComboNCC("MaKH", "Nhà cung cấp", "", true)
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect)
                .WithSummaryBlock(
                    name: "Đầu kỳ",
                    color: "Blue",
                    getValue: form =>
                    {
                        // ContainsKey only checks direct children of the filter panel. If the
                        // combo is absent, the code is an empty string, and a non-string value
                        // becomes null through the as cast.
                        var maKh = form.pnlFilter.Controls.ContainsKey("cboMaKH")
                            ? form.pnlFilter.Controls["cboMaKH"].GetValue() as string
                            : "";
                        // The opening balance is taken from the report start date (formatted
                        // yyyy-MM-dd) and the supplier code, not from the grid rows.
                        return PosCongNo.GetValueNoDK_PhaiTra(report.getTuNgay().ToString("yyyy-MM-dd"), maKh);
                    },
                    format: "N0",
                    icon: IconChar.Calendar
                )
                .WithSummaryBlock(
                    "PS tăng",
                    "Green",
                    form => (form.g.DataSource as DataTable).Sum_Col("PSTang"),
                    format: "N0",
                    icon: IconChar.Download
                )
                .WithSummaryBlock(
                    "PS giảm",
                    "Orange",
                    form => (form.g.DataSource as DataTable).Sum_Col("PSGiam"),
                    format: "N0",
                    icon: IconChar.Upload
                )
                .WithSummaryBlock(
                    "Cuối kỳ",
                    "Green",
                    form =>
                    {
                        // These unboxing casts need each named block to hold a double. Example: an
                        // opening of 1,000,000 plus 300,000 in increases minus 500,000 in
                        // decreases gives a closing of 800,000.
                        var dauKy = (double)form.GetSummaryValue("Đầu kỳ");
                        var ps_Tang = (double)form.GetSummaryValue("PS tăng");
                        var ps_Giam = (double)form.GetSummaryValue("PS giảm");
                        return dauKy + ps_Tang - ps_Giam;
                    },
                    format: "N0",
                    icon: IconChar.Box
                )
                .WithOnExport(
                    exportDataFactory: g => g.Table.Copy(),
                    extraAction: (form, dt) =>
                    {
                        double tienDk = 0;
                        double tienCk = 0;

                        var baseForm = form as SydaraFormBaoCao;
                        // With searchAllChildren set to true, Find also searches nested panels. A
                        // null form or a missing combo leaves cbo null.
                        var cbo = baseForm?.pnlFilter.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;

                        if (report.SummaryBlocks.Count > 0)
                        {
                            tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(baseForm));
                        }
                        if (report.SummaryBlocks.Count > 3)
                        {
                            tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(baseForm));
                        }
                        dt.AddColumn("TenKH");
                        dt.AddColumn("TienDK", typeof(double));
                        dt.AddColumn("TienCK", typeof(double));
                        // The values go only on the first row, so the exported table needs at
                        // least one row. The name is blank if no combo was found.
                        CoreCols.SetValue("TenKH", dt.Rows[0], cbo != null ? cbo.aaValueName : "");
                        CoreCols.SetValue("TienDK", dt.Rows[0], tienDk);
                        CoreCols.SetValue("TienCK", dt.Rows[0], tienCk);
                        if (cbo != null)
                        {


                            // The selected partner's details are appended only when the combo was
                            // found.
                            var dataInfo = DanhMucs.GetDataInfo_KhachHang(cbo.SelectedValue);
                            dt.AppendTable(dataInfo);
                        }


                    } // kết thúc extraAction
                )

                .WithOnDtFind((baseForm, dtFind) =>
                {
                    double tienDk = 0;
                    double tienCk = 0;

                    var form = baseForm as SydaraFormBaoCao;
                    var cbo = form?.pnlFilter.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;

                    if (report.SummaryBlocks.Count > 0)
                    {
                        tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(form));
                    }
                    if (report.SummaryBlocks.Count > 3)
                    {
                        tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(form));
                    }
                    // The find table gets only the two balance columns, written straight onto its
                    // first row, without TenKH.
                    dtFind.AddColumn("TienDK", typeof(double));
                    dtFind.AddColumn("TienCK", typeof(double));

                    var row = dtFind.Rows[0];
                    row["TienDK"] = tienDk;
                    row["TienCK"] = tienCk;

                    if (cbo != null)
                    {
                        var dataInfo = DanhMucs.GetDataInfo_KhachHang(cbo.SelectedValue);
                        dtFind.AppendTable(dataInfo);
                    }
                });
        }
    }
}

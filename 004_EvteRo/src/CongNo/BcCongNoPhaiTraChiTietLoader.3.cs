/*
 * Defines the detailed payables report, where the partner filter depends on a system setting and a
 * project filter is added. The opening balance comes from the partner code and start date, and the
 * increase and decrease blocks total grid columns. The closing block combines the other three by
 * display name. The export and find hooks read blocks 0 and 3 by position and attach both balances
 * and the partner details, so block order matters.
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
    [MenuForm("lblS321_BCCongNoPhaiTraCTiet", "S10F_BC_CongNoPhaiTraChiTiet")]
    public class BcCongNoPhaiTraChiTietLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiTraChiTiet")
                .WithSystemParam()
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect);
            // Both branches add the filter under the field name MaKH with the label "Khách hàng",
            // so everything after this works the same for either branch. Only the list of partners
            // offered changes.
            if(ThamSoHeThong.IsQLVanChuyen == true)
                report.ComboDoiTuong("MaKH", "Khách hàng", "", true);
            else
                report.ComboNCC("MaKH", "Khách hàng", "", true);
            // The chain resumes on the same report object, so the project combo and the summary
            // blocks are added after the partner filter.
            report
                .ComboDuAn()
                .WithSummaryBlock(
                    name: "Đầu kỳ",
                    color: "Blue",
                    getValue: form =>
                    {
                        // Only direct children of the filter panel are checked. If the combo is
                        // absent, the partner code is empty, and a non-string value becomes null.
                        var maKh = form.pnlFilter.Controls.ContainsKey("cboMaKH")
                            ? form.pnlFilter.Controls["cboMaKH"].GetValue() as string
                            : "";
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
                        // Each named block must hold a double for these casts to succeed. Example:
                        // 2,000,000 opening plus 400,000 in increases minus 100,000 in decreases
                        // gives 2,300,000.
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
                        // The recursive Find also reaches nested controls. If the form or the
                        // combo is missing, cbo is null, which skips the partner lookup and leaves
                        // TenKH blank.
                        var cbo = baseForm?.pnlFilter.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;

                        if (report.SummaryBlocks.Count > 0)
                        {
                            // Block 0 is the opening balance and block 3 the closing. A null
                            // result converts to 0.
                            tienDk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(baseForm));
                        }
                        if (report.SummaryBlocks.Count > 3)
                        {
                            tienCk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(baseForm));
                        }
                        dt.AddColumn("TenKH");
                        dt.AddColumn("TienDK", typeof(double));
                        dt.AddColumn("TienCK", typeof(double));
                        // All three values land on the first row only, so export needs at least
                        // one row.
                        CoreCols.SetValue("TenKH", dt.Rows[0], cbo != null ? cbo.aaValueName : "");
                        CoreCols.SetValue("TienDK", dt.Rows[0], tienDk);
                        CoreCols.SetValue("TienCK", dt.Rows[0], tienCk);
                        if (cbo != null)
                        {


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
                    dtFind.AddColumn("TienDK", typeof(double));
                    dtFind.AddColumn("TienCK", typeof(double));

                    // Both balances go straight onto the first row of the find table, with no
                    // TenKH column.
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

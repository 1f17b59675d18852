/*
 * Builds a receivables detail report for one customer. It has the same four summary blocks as the
 * contract report, but the opening balance comes from PosCongNo.GetValueNoDK_PhaiThu. The export
 * hook and the find hook both run the opening and closing blocks again, using their position in
 * the list. They write the results into the first row of the outgoing table. When the customer
 * combo is found, they also append that customer's details. Export works on a copy of the grid
 * table and also stores the customer's name.
 */
using System.Windows.Forms;
using EvteRo.Core;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Linq;

namespace EvteRo.CongNo
{
    [MenuForm("lblS224_BCCongNoPhaiThuCTietHH", "S10F_BC_CongNoPhaiThuChiTietHH")]
    public class BcCongNoPhaiThuChiTietHHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiThuChiTietHH")
                .WithSystemParam()
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithSummaryBlock("Đầu kỳ", "Blue", form =>
                {
                    // If the combo is missing, the customer is empty text. A value that is not a
                    // string becomes null and goes to the lookup as null.
                    string MaKH = form.pnlFilter.Controls.ContainsKey("cboMaKH") ? 
                                                UIForms.GetValue(form.pnlFilter.Controls["cboMaKH"]) as string : "";
                    string NgayCT = report.getTuNgay().ToString("yyyy-MM-dd");
					// The lookup takes the date first and the customer second.
					return PosCongNo.GetValueNoDK_PhaiThu(NgayCT, MaKH);
                }, "N0", IconChar.Calendar, true)
                .WithSummaryBlock("PS tăng", "Green", form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSTang"), "N0", IconChar.Download, true)
                .WithSummaryBlock("PS giảm", "Orange", form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSGiam"), "N0", IconChar.Upload, true)
                .WithSummaryBlock("Cuối kỳ", "Green", form =>
                {
                    double dauKy = (double)form.GetSummaryValue("Đầu kỳ");
                    double phatSinhTang = (double)form.GetSummaryValue("PS tăng");
                    double phatSinhGiam = (double)form.GetSummaryValue("PS giảm");
                    return dauKy + phatSinhTang - phatSinhGiam;
                }, "N0", IconChar.Box, true)
                .WithOnExport(
                    g => g.Table.Copy(),
                    (form, dt) =>
                    {
                        // The combo is searched for recursively inside the filter panel. If the
                        // form is not a SydaraFormBaoCao, f is null, cbo ends up null, and the
                        // customer name is left empty.
                        var f = form as SydaraFormBaoCao;
                        var cbo = f?.pnlFilter.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;
                        double tienDK = 0, tienCK = 0;
                        if (report.SummaryBlocks.Count > 0)
                        {
                            tienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(f));
                        }
                        if (report.SummaryBlocks.Count > 3)
                        {
                            tienCK = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(f));
                        }
                        // The columns are added before the writes, and all values go into row 0.
                        // The table must therefore hold at least one row.
                        DataUtil.AddColumn(dt, "TenKH");
                        DataUtil.AddColumn(dt, "TienDK", typeof(double));
                        DataUtil.AddColumn(dt, "TienCK", typeof(double));
                        CoreCols.SetValue("TenKH", dt.Rows[0], cbo?.aaValueName ?? "");
                        CoreCols.SetValue("TienDK", dt.Rows[0], tienDK);
                        CoreCols.SetValue("TienCK", dt.Rows[0], tienCK);
						if(cbo != null)
						{
                        	// The details of the selected customer are appended to the same table
                        	// that the export receives.
                        	DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(cbo.SelectedValue);
							DataUtil.AppendTable(dt, dtKH);
						}
                    }
                )
                .WithOnDtFind(
                        (form, dtFind) =>
                        {
                            var f = form as SydaraFormBaoCao;
                            var cbo = f?.pnlFilter.Controls.Find("cboMaKH", true).FirstOrDefault() as SydaraComboBox;
                            double tienDK = 0, tienCK = 0;
                            if (report.SummaryBlocks.Count > 0)
                            {
                                tienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(f));
                            }

                            if (report.SummaryBlocks.Count > 3)
                            {
                                tienCK = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(f));
                            }

                            DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                            DataUtil.AddColumn(dtFind, "TienCK", typeof(double));

                            // Only the first row carries the balances, as in export. Other rows
                            // keep the new columns empty.
                            DataRow rowHeader = dtFind.Rows[0];
                            rowHeader["TienDK"] = tienDK;
                            rowHeader["TienCK"] = tienCK;
							if(cbo != null)
							{
								DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(cbo.SelectedValue);
								DataUtil.AppendTable(dtFind, dtKH);
							}
                        }
                    );
        }
    }
}

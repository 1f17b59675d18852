/*
 * Builds the payable-detail report for one supplier. It is a stored-procedure grid with subtotals,
 * four summary blocks, and hooks that add balance data for export and search. The opening balance
 * comes from a query at the report's start date, the two movement blocks sum grid columns, and the
 * closing block combines the other three. The export and find hooks look up blocks by position, so
 * the order in which blocks are declared is part of their contract.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using EvteRo;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.CongNo
{
    [MenuForm("lblS321_BCCongNoPhaiTraCTietHH", "S10F_BC_CongNoPhaiTraChiTietHH")]
    public class BcCongNoPhaiTraChiTietHHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiTraChiTietHH")
                .WithSystemParam(true, true, true, false)
                .ComboNCC("MaKH", "Nhà cung cấp", "", true)
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect)
                .WithSummaryBlock("Đầu kỳ", "Blue", form =>
                {
                    string maKH = form.GetFilterString("MaKH");
                    // The opening balance is taken as of the report's start date, formatted as
                    // yyyy-MM-dd, and an empty supplier filter is passed through unchanged.
                    return PosCongNo.GetValueNoDK_PhaiTra(report.getTuNgay().ToString("yyyy-MM-dd"), maKH, 0, "");
                }, "N0", FontAwesome.Sharp.IconChar.Calendar, true)
                .WithSummaryBlock("PS tăng", "Green", form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSTang", ""), "N0", FontAwesome.Sharp.IconChar.Download, true)
                .WithSummaryBlock("PS giảm", "Orange", form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSGiam", ""), "N0", FontAwesome.Sharp.IconChar.Upload, true)
                .WithSummaryBlock("Cuối kỳ", "Green", form =>
                {
                    // Reads the three earlier blocks by their titles, so renaming one of them
                    // breaks this lookup, and the casts expect each value to be a double. For
                    // example, 1,000,000 opening plus 500,000 increase minus 200,000 decrease
                    // gives 1,300,000.
                    double dk = (double)form.GetSummaryValue("Đầu kỳ"), tang = (double)form.GetSummaryValue("PS tăng"), giam = (double)form.GetSummaryValue("PS giảm");
                    return dk + tang - giam;
                }, "N0", FontAwesome.Sharp.IconChar.Box, true)
                .WithOnExport(g => g.Table.Copy(), (form, dt) =>
                {
                    SydaraFormBaoCao form_bc = form as SydaraFormBaoCao;
                    string maKH = form_bc?.GetFilterString("MaKH") ?? "";
                    double djdk = 0, ckdk = 0;
                    // Index 0 is the opening block and index 3 the closing block only because of
                    // the declaration order above, and the count checks leave 0 when a block is
                    // absent. The values are recomputed by invoking each block's delegate.
                    if (report.SummaryBlocks.Count > 0)
                    {
                        djdk = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(form_bc));

                    }
                    if (report.SummaryBlocks.Count > 3)
                    {
                        ckdk = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(form_bc));
                    }
                    DataUtil.AddColumn(dt, "TenKH", null);
                    DataUtil.AddColumn(dt, "TienDK", typeof(double));
                    DataUtil.AddColumn(dt, "TienCK", typeof(double));
                    // Supplier name and balances are written to the first row only, so the
                    // exported table must have at least one row.
                    CoreCols.SetValue("TenKH", dt.Rows[0], form_bc?.GetFilterText("MaKH") ?? "");
                    CoreCols.SetValue("TienDK", dt.Rows[0], djdk);
                    CoreCols.SetValue("TienCK", dt.Rows[0], ckdk);
                    // Customer details are appended only when a supplier is selected.
                    if (!string.IsNullOrEmpty(maKH))
                    {
                        var dtkh = DanhMucs.GetDataInfo_KhachHang(maKH);
                        DataUtil.AppendTable(dt, dtkh);
                    }
                })
                .WithOnDtFind((form, dtFind) =>
                {
                    // Uses the same positional balance lookup as the export hook, but adds only
                    // the two amount columns to the search table.
                    SydaraFormBaoCao form_bc = form as SydaraFormBaoCao;
                    string maKH = form_bc?.GetFilterString("MaKH") ?? "";
                    double deu_ky = 0, cuoi_ky = 0;
                    if (report.SummaryBlocks.Count > 0)
                    {
                        deu_ky = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(form_bc));

                    }
                    if (report.SummaryBlocks.Count > 3)
                    {
                        cuoi_ky = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(form_bc));
                    }

                    DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                    DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
                    DataRow dr = dtFind.Rows[0];
                    dr["TienDK"] = deu_ky;
                    dr["TienCK"] = cuoi_ky;
                    if (!string.IsNullOrEmpty(maKH))
                    {
                        var dtkh = DanhMucs.GetDataInfo_KhachHang(maKH);
                        DataUtil.AppendTable(dtFind, dtkh);
                    }
                });
        }
    }
}

/*
 * Defines the detailed receivables report per customer and goods on procedure
 * S10S_BC_CongNoPhaiThuChiTietHH. A customer must be picked before the report runs, and four
 * summary blocks are shown above the grid. The opening balance comes from PosCongNo for the
 * period's start date, the two movement blocks sum the grid's PSTang and PSGiam columns, and the
 * closing block combines the other three. The export and find hooks both re-evaluate the first and
 * fourth blocks and attach those totals, plus customer info, to the data they pass on. Those hooks
 * depend on the blocks keeping their declared order.
 */
using TalriRo;
using TalriRo.Dynamics;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Pos_BanHang;
using FastReport;
using FontAwesome.Sharp;
using MetroFramework.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.CongNo
{
    [MenuForm("lblS224_BCCongNoPhaiThuCTietHH", "S10F_BC_CongNoPhaiThuChiTietHH")]
    public class BcCongNoPhaiThuChiTietHHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_CongNoPhaiThuChiTietHH")
                .WithSystemParam()
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .ShowBeforeBtnF6()
                .WithRequiredSelection("MaKH")
                .WithSubTotalCols("PSTang", "PSGiam")
                    .WithSummaryBlock("Đầu kỳ", "Blue", form => {

                        // Each block first reads the selected customer code and shows 0 when none
                        // is chosen, rather than querying or summing.
                        string MaKH = form.GetFilterString("MaKH");

                        if (string.IsNullOrEmpty(MaKH))
                        {
                            return 0;
                        }
                        else
                        {
                            // The opening balance is requested as of the report's start date,
                            // passed as a yyyy-MM-dd string for this one customer, with the 0 and
                            // empty-string arguments passed unchanged.
                            DateTime getTuNgay = report.getTuNgay();

                            return PosCongNo.GetValueNoDK_PhaiThu(getTuNgay.ToString("yyyy-MM-dd"), MaKH, 0, "");
                        }
                    }, N0: true, icon: IconChar.Calendar)
                    .WithSummaryBlock("PS tăng", "Green", form => {

                        string MaKH = form.GetFilterString("MaKH");

                        if (string.IsNullOrEmpty(MaKH))
                        {
                            return 0;
                        }
                        else
                        {
                            // Sums the rows currently loaded in the grid, so the figure follows
                            // whatever the stored procedure returned for the active filters.
                            return DataUtil.Sum_Col(form.Grid.Table, "PSTang");
                        }
               }, N0: true, icon: IconChar.Download)
                    .WithSummaryBlock("PS giảm", "Orange", form => {

                        string MaKH = form.GetFilterString("MaKH");

                        if (string.IsNullOrEmpty(MaKH))
                        {
                            return 0;
                        }
                        else
                        {
                            return DataUtil.Sum_Col(form.Grid.Table, "PSGiam");
                        }
               }, N0: true, icon: IconChar.Upload)
                    .WithSummaryBlock("Cuối kỳ", "Green", form => {

                        string MaKH = form.GetFilterString("MaKH");

                        if (string.IsNullOrEmpty(MaKH))
                        {
                            return 0;
                        }
                        else
                        {
                            // Reuses the values already produced by the three earlier blocks
                            // instead of recomputing them; for example, an opening 1,000,000 plus
                            // a 500,000 increase minus a 200,000 decrease gives 1,300,000.
                            double dauKy = (double)form.GetSummaryValue("Đầu kỳ");
                            double phatSinhTang = (double)form.GetSummaryValue("PS tăng");
                            double phatSinhGiam = (double)form.GetSummaryValue("PS giảm");
                            return dauKy + phatSinhTang - phatSinhGiam;
                        }
                    }, N0: true, icon: IconChar.Box)
                    .WithGridExport(g => g.Table.Copy(),
                    onDtExport: (form, dt) =>
                    {
                        // The export works on a copy of the grid table; when the form is not an
                        // IBaoCaoForm, the customer code falls back to an empty string.
                        IBaoCaoForm frm = form as IBaoCaoForm;
                        string MaKH = frm?.GetFilterString("MaKH") ?? "";
                        double TienDK = 0;
                        double TienCK = 0;
                        if (report.SummaryBlocks.Count > 0)
                        {
                            // Index 0 is the opening-balance block and index 3 the closing one
                            // because of the order the blocks are added above; the count checks
                            // leave a total at 0 if there are too few blocks.
                            TienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(frm));
                        }

                        if(report.SummaryBlocks.Count > 3)
                        {
                            TienCK = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(frm));
                        }

                        DataUtil.AddColumn(dt, "TenKH");
                        DataUtil.AddColumn(dt, "TienDK", typeof(double));
                        DataUtil.AddColumn(dt, "TienCK", typeof(double));
                        // Customer name and both balances are written only onto the first row, so
                        // the exported table is expected to hold at least one row.
                        CoreCols.SetValue("TenKH", dt.Rows[0], frm?.GetFilterText("MaKH") ?? "");
                        CoreCols.SetValue("TienDK", dt.Rows[0], TienDK);
                        CoreCols.SetValue("TienCK", dt.Rows[0], TienCK);
                        if (!string.IsNullOrEmpty(MaKH))
                        {
                            // Customer master data is appended only when a customer code is known.
                            DataTable dtRef = DanhMucs.GetDataInfo_KhachHang(MaKH);
                            DataUtil.AppendTable(dt, dtRef);
                        }
                    })
                .WithOnDtFind((form, dtFind) => {
                    // Repeats the export hook's balance lookup, but stores the totals on the find
                    // result's first row and adds no customer-name column.
                    IBaoCaoForm frm = form as IBaoCaoForm;
                    string MaKH = frm?.GetFilterString("MaKH") ?? "";
                    double TienDK = 0;
                    double TienCK = 0;
                    if (report.SummaryBlocks.Count > 0)
                    {
                        TienDK = Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(frm));
                    }

                    if (report.SummaryBlocks.Count > 3)
                    {
                        TienCK = Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(frm));
                    }

                    DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                    DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
                    dtFind.Rows[0]["TienDK"] = TienDK;
                    dtFind.Rows[0]["TienCK"] = TienCK;
                    if (!string.IsNullOrEmpty(MaKH))
                    {
                        DataTable dtRef = DanhMucs.GetDataInfo_KhachHang(MaKH);
                        DataUtil.AppendTable(dtFind, dtRef);
                    }
                });
        }
    }
}

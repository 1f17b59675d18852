/*
 * Defines a supplier payables detail report. It binds a stored procedure, requires a supplier to
 * be chosen, and shows four summary blocks: the opening balance, the sums of increases and
 * decreases from the loaded grid, and a closing balance built from those three. The export and
 * find hooks both recompute the opening and closing balances by invoking the blocks at positions 0
 * and 3. Because of that, the order in which the blocks are registered below is part of the
 * contract.
 */
#pragma warning disable CS0618
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using EvteRo.Lookup.Handlers;

namespace EvteRo.CongNo
{
    /// <summary>
    /// [2026-07-21] BC Công nợ phải trả chi tiết hàng hóa.
    /// Données gốc: sp_S10S_BC_CongNoPhaiTraChiTietHH.
    /// </summary>
    [MenuForm("lblS321_BCCongNoPhaiTraCTietHH", "S10F_BC_CongNoPhaiTraChiTietHH")]
    public class BcCongNoPhaiTraChiTietHHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_CongNoPhaiTraChiTietHH");
            report.WithSystemParam(true, true, true, false);
            report.ComboNCC("MaKH", "Nhà cung cấp", "", true);
            report.ShowBeforeBtnF6();
            report.WithRequiredSelection("MaKH");
            // These subtotal columns are the same two that the "PS tăng" and "PS giảm" blocks sum,
            // so the grid subtotals and the summary cards agree.
            report.WithSubTotalCols("PSTang", "PSGiam");
            report.WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect);

            report.WithSummaryBlock("Đầu kỳ", "Blue",
                form => {
                    // The supplier code and the report start date, as a year-month-day string, are
                    // handed to the opening payable balance lookup.
                    string maKH = form.GetFilterString("MaKH");
                    return PosCongNo.GetValueNoDK_PhaiTra(
                        report.getTuNgay().ToString("yyyy-MM-dd"), maKH, 0, "");
                },
                "N0", FontAwesome.Sharp.IconChar.MoneyBill);

            report.WithSummaryBlock("PS tăng", "Green",
                form => DataUtil.Sum_Col(form.Grid.Table, "PSTang", ""),
                "N0", FontAwesome.Sharp.IconChar.Download);

            report.WithSummaryBlock("PS giảm", "Orange",
                form => DataUtil.Sum_Col(form.Grid.Table, "PSGiam", ""),
                "N0", FontAwesome.Sharp.IconChar.Upload);

            report.WithSummaryBlock("Cuối kỳ", "Green",
                form => {
                    // Reads the other three cards by their exact titles, so renaming a title above
                    // breaks this lookup. For example, an opening of 1,000, increases of 500 and
                    // decreases of 200 give 1,300.
                    double dk = (double)form.GetSummaryValue("Đầu kỳ");
                    double pst = (double)form.GetSummaryValue("PS tăng");
                    double psg = (double)form.GetSummaryValue("PS giảm");
                    return dk + pst - psg;
                },
                "N0", FontAwesome.Sharp.IconChar.Box);

            // The export works on a copy of the grid table, so the header columns added below do
            // not appear in the on-screen grid.
            report.WithGridExport(
                g => g.Table.Copy(),
                (form, dt) => {
                    var frm = form as IBaoCaoForm;
                    string maKH = frm?.GetFilterString("MaKH") ?? "";
                    double dauKy = 0;
                    double cuoiKy = 0;
                    if (report.SummaryBlocks.Count > 0)
                        dauKy = System.Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(frm));
                    if (report.SummaryBlocks.Count > 3)
                        cuoiKy = System.Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(frm));

                    DataUtil.AddColumn(dt, "TenKH");
                    DataUtil.AddColumn(dt, "TienDK", typeof(double));
                    DataUtil.AddColumn(dt, "TienCK", typeof(double));
                    // The supplier name comes from the combo's display text, not its code. All
                    // three header values go only into the first row.
                    CoreCols.SetValue("TenKH", dt.Rows[0], frm?.GetFilterText("MaKH") ?? "");
                    CoreCols.SetValue("TienDK", dt.Rows[0], dauKy);
                    CoreCols.SetValue("TienCK", dt.Rows[0], cuoiKy);
                    // When a supplier is selected, its info rows are appended to the exported
                    // table.
                    if (!string.IsNullOrEmpty(maKH))
                    {
                        var dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);
                        DataUtil.AppendTable(dt, dtKH);
                    }
                }
            );

            // Repeats the export's balance logic for the find table, but writes through the row
            // indexer and adds no TenKH column.
            report.WithOnDtFind(
                (form, dtFind) => {
                    var frm = form as IBaoCaoForm;
                    string maKH = frm?.GetFilterString("MaKH") ?? "";
                    double dauKy = 0;
                    double cuoiKy = 0;
                    if (report.SummaryBlocks.Count > 0)
                        dauKy = System.Convert.ToDouble(report.SummaryBlocks[0].GetValue?.Invoke(frm));
                    if (report.SummaryBlocks.Count > 3)
                        cuoiKy = System.Convert.ToDouble(report.SummaryBlocks[3].GetValue?.Invoke(frm));
                    DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
                    DataUtil.AddColumn(dtFind, "TienCK", typeof(double));
                    var row = dtFind.Rows[0];
                    row["TienDK"] = dauKy;
                    row["TienCK"] = cuoiKy;
                    if (!string.IsNullOrEmpty(maKH))
                    {
                        var dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);
                        DataUtil.AppendTable(dtFind, dtKH);
                    }
                }
            );
        }
    }
}

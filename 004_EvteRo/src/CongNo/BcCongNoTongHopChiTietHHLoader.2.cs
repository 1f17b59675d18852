/*
 * Builds the combined receivable and payable detail report for one customer, with the same grid
 * setup and four summary blocks as the payable report. Every block returns 0 until a customer is
 * chosen, and the closing block derives its value from the other three by their titles.
 */
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.CongNo
{
    [MenuForm("lblS322_BCCongNoTHCTietHH", "S10F_BC_CongNoTongHopChiTietHH")]
    public class BcCongNoTongHopChiTietHHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10F_BC_CongNoTongHopChiTietHH")
                .WithSystemParam(true, true, true, false)
                .ComboMaKH("MaKH", "Khách hàng", "", true)
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect)
                .WithSummaryBlock("Đầu kỳ", "Blue", form =>
                {
                    string maKH = form.GetFilterString("MaKH");
                    // With no customer selected, no balance query runs and the block shows 0.
                    if (string.IsNullOrEmpty(maKH)) return 0;
                    var dk_phai_thu = PosCongNo.GetValueNoDK_PhaiThu(report.getTuNgay().ToString("yyyy-MM-dd"), maKH, 0, "");
                    var dk_phai_tra = PosCongNo.GetValueNoDK_PhaiTra(report.getTuNgay().ToString("yyyy-MM-dd"), maKH, 0, "");
                    // The net opening balance is receivable minus payable at the start date. For
                    // example, 800,000 receivable and 300,000 payable give 500,000.
                    return dk_phai_thu - dk_phai_tra;
                }, "N0", FontAwesome.Sharp.IconChar.Calendar, true)
                .WithSummaryBlock("PS tăng", "Green", form => {
                    string maKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(maKH)) return 0;
                    return DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSTang", "");
                }, "N0", FontAwesome.Sharp.IconChar.Download, true)
                .WithSummaryBlock("PS giảm", "Orange", form =>
                {
                    string maKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(maKH)) return 0;
                    return DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSGiam", "");
                }, "N0", FontAwesome.Sharp.IconChar.Upload, true)
                .WithSummaryBlock("Cuối kỳ", "Green", form => {
                    string maKH = form.GetFilterString("MaKH");
                    // The empty-customer check comes before the casts, so the zeros the other
                    // blocks return in that case are never read here.
                    if (string.IsNullOrEmpty(maKH)) return 0;
                    double dk = (double)form.GetSummaryValue("Đầu kỳ"), tang = (double)form.GetSummaryValue("PS tăng"), giam = (double)form.GetSummaryValue("PS giảm");
                    return dk + tang - giam;
                }, "N0", FontAwesome.Sharp.IconChar.Box, true);
        }
    }
}

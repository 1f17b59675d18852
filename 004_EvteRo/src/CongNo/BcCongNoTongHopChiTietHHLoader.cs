/*
 * Defines a customer debt detail report that nets what the customer owes against what is owed to
 * them. Every summary block returns 0 when no customer is selected. The closing block is computed
 * from the other three cards.
 */
using PrineVo;
using PrineVo.Reports;
using EvteRo.Lookup.Handlers;

namespace EvteRo.CongNo
{
    /// <summary>
    /// [2026-07-21] BC Công nợ tổng hợp chi tiết hàng hóa.
    /// Données gốc: sp_S10F_BC_CongNoTongHopChiTietHH.
    /// </summary>
    [MenuForm("lblS322_BCCongNoTHCTietHH", "S10F_BC_CongNoTongHopChiTietHH")]
    public class BcCongNoTongHopChiTietHHLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10F_BC_CongNoTongHopChiTietHH");
            report.WithSystemParam(true, true, true, false);
            report.ComboMaKH("MaKH", "Khách hàng", "", true);
            report.ShowBeforeBtnF6();
            report.WithRequiredSelection("MaKH");
            report.WithSubTotalCols("PSTang", "PSGiam");
            report.WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowChungTuDirect);

            report.WithSummaryBlock("Đầu kỳ", "Blue",
                form => {
                    string maKH = form.GetFilterString("MaKH");
                    // An empty customer code skips both balance lookups and yields 0.
                    if (string.IsNullOrEmpty(maKH)) return 0;
                    string tu = report.getTuNgay().ToString("yyyy-MM-dd");
                    double noDKPhaiThu = PosCongNo.GetValueNoDK_PhaiThu(tu, maKH, 0, "");
                    double noDKPhaiTra = PosCongNo.GetValueNoDK_PhaiTra(tu, maKH, 0, "");
                    // The opening balance is receivables minus payables, so it is positive when
                    // receivables exceed payables. For example, 5,000 − 2,000 = 3,000.
                    return noDKPhaiThu - noDKPhaiTra;
                },
                "N0", FontAwesome.Sharp.IconChar.MoneyBill);

            report.WithSummaryBlock("PS tăng", "Green",
                form => {
                    string maKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(maKH)) return 0;
                    // Sums the PSTang column over the loaded grid rows.
                    return DataUtil.Sum_Col(form.Grid.Table, "PSTang", "");
                },
                "N0", FontAwesome.Sharp.IconChar.Download);

            report.WithSummaryBlock("PS giảm", "Orange",
                form => {
                    string maKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(maKH)) return 0;
                    return DataUtil.Sum_Col(form.Grid.Table, "PSGiam", "");
                },
                "N0", FontAwesome.Sharp.IconChar.Upload);

            report.WithSummaryBlock("Cuối kỳ", "Green",
                form => {
                    string maKH = form.GetFilterString("MaKH");
                    if (string.IsNullOrEmpty(maKH)) return 0;
                    // Reads the other cards by title. For example, 3,000 + 800 − 300 gives a
                    // closing balance of 3,500.
                    double dk = (double)form.GetSummaryValue("Đầu kỳ");
                    double pst = (double)form.GetSummaryValue("PS tăng");
                    double psg = (double)form.GetSummaryValue("PS giảm");
                    return dk + pst - psg;
                },
                "N0", FontAwesome.Sharp.IconChar.Box);
        }
    }
}

/*
 * Defines the stock-card report: its stored procedure, warehouse and item filters, and summary
 * blocks shown above the grid. The opening-balance block calls a second procedure, returns the
 * quantity and stores the catch-weight opening amount in a captured local. The catch-weight
 * blocks, added only when that setting is on, read that local. The remaining-balance block looks
 * up other blocks by their titles.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosKho
{
    // Giao diện lọc cho báo cáo thẻ kho
    [MenuForm("lblS409_TheKho", "S10F_BC_TheKho")]
    public class BcTheKhoLoader : BaoCaoLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            // Shared between closures: the "Đầu kỳ" block writes it and the "Đầu kỳ cw" block
            // returns whatever value it last stored.
            double slDauKyCw = 0;

            report
                .WithStore("S10S_BC_TheKho")
                .WithSystemParam(isMaHang: true, isKho: true, isNgayCt: true)
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboMaHang()
                .WithSelectedFilterSummary("MaHang", "MaKho")
                .WithSummaryBlock(
                    "Đầu kỳ",
                    "Blue",
                    form =>
                    {
                        double slDauKy = 0;
                        // Reset on each run so that a missing row or column gives 0 rather than
                        // the previous filter's amount.
                        slDauKyCw = 0;
                        string maHang = form.GetFilterString("MaHang");
                        string maKho = form.GetFilterString("MaKho");

                        // Gọi Stored Procedure tính tồn đầu kỳ
                        string tuNgay = form.dtpTuNgay.Value.ToString("yyyy-MM-dd");
                        // The period's start date is passed as @DenNgay, so the balance covers
                        // movements before the selected range.
                        DataTable dtDauKy = Db.FetchTable(
                            "S10S_LayTonKhoDauKy2",
                            "@DenNgay", SqlDbType.NVarChar, tuNgay,
                            "@MaHang", SqlDbType.NVarChar, maHang,
                            "@MaKho", SqlDbType.NVarChar, maKho,
                            "@Type", SqlDbType.NVarChar, 0
                        );

                        // With no rows returned, both opening amounts stay 0.
                        if (dtDauKy.Rows.Count > 0)
                        {
                            slDauKy = Fields.ToDouble(dtDauKy.Rows[0]["SLTon"]);
                            // The catch-weight column is optional in the result, so it is read
                            // only when present.
                            if (dtDauKy.Columns.Contains("SoLuongCW"))
                                slDauKyCw = Fields.ToDouble(dtDauKy.Rows[0]["SoLuongCW"]);
                        }

                        return slDauKy;
                    },
                    "N0",
                    FontAwesome.Sharp.IconChar.Calendar,
                    true);

            // "Tồn CW" below reads "Đầu kỳ cw" by title, so both are guarded by the same flag.
            if (PosThietLap.IsQLCatchWeight)
            {
                report
                    .WithSummaryBlock(
                        "Đầu kỳ cw",
                        "Blue",
                        form => slDauKyCw,
                        "N0",
                        FontAwesome.Sharp.IconChar.Calendar,
                        true);
            }

            // Totals come from the grid's current DataTable, so they follow whatever rows the
            // report procedure returned.
            report.WithSummaryBlock(
                    "Tổng nhập",
                    "Green",
                    form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "SLNhap", ""),
                    "N0",
                    FontAwesome.Sharp.IconChar.Download,
                    true)

                .WithSummaryBlock(
                    "Tổng xuất",
                    "Orange",
                    form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "SLXuat", ""),
                    "N0",
                    FontAwesome.Sharp.IconChar.Upload,
                    true)

                .WithSummaryBlock(
                    "Còn lại",
                    "Green",
                    form =>
                    {
                        // Titles must match the registered blocks exactly. For example, opening
                        // 100, received 40 and issued 25 give 100 + 40 − 25 = 115.
                        double dauKy = (double)form.GetSummaryValue("Đầu kỳ");
                        double tongNhap = (double)form.GetSummaryValue("Tổng nhập");
                        double tongXuat = (double)form.GetSummaryValue("Tổng xuất");
                        return dauKy + tongNhap - tongXuat;
                    },
                    "N0",
                    FontAwesome.Sharp.IconChar.Box,
                    true);

            if (PosThietLap.IsQLCatchWeight)
            {
                report.WithSummaryBlock(
                    "Tồn CW",
                    "Green",
                    form =>
                    {
                        double dauKyCw = (double)form.GetSummaryValue("Đầu kỳ cw");
                        // Adds the sum of the grid's SoLuongCW column to the catch-weight opening
                        // amount.
                        return dauKyCw + DataUtil.Sum_Col(form.g.DataSource as DataTable, "SoLuongCW", "");
                    },
                    "N0",
                    FontAwesome.Sharp.IconChar.Box,
                    true);
            }
        }
    }
}

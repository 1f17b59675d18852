/*
 * Defines a stock-card report: it runs the S10S_BC_TheKho procedure with a date range and optional
 * warehouse and item filters, then adds labelled summary blocks above the grid. The
 * opening-balance block queries S10S_LayTonKhoDauKy2 and also stores a catch-weight opening amount
 * in a shared local. When PosThietLap.IsQLCatchWeight is set, the catch-weight blocks read that
 * local, so they depend on the opening-balance block running first.
 */
using System;
using System.Data;
using FontAwesome.Sharp;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;

namespace EvteRo.PosKho {
    [MenuForm("lblS409_TheKho", "S10F_BC_TheKho")]
    public class BcTheKhoLoader: BaoCaoLoader {
        protected override void ReportDef(ReportDef report) {
            double slDauKyCw = 0;
            report.WithStore("S10S_BC_TheKho").WithSystemParam(TuNgay: true, DenNgay: true).ComboKhoHang().ComboMaHang()
                .WithSummaryBlock("Đầu kỳ", "Blue", form => {
                    double duKy = 0;
                    slDauKyCw = 0;
                    // A missing combo or a non-string value becomes an empty string.
                    var maHang = form.pnlFilter.Controls.ContainsKey("cboMaHang") ? UIForms.GetValue(form.pnlFilter.Controls["cboMaHang"]) as string ?? "" : "";
                    var maKho = form.pnlFilter.Controls.ContainsKey("cboMaKho") ? UIForms.GetValue(form.pnlFilter.Controls["cboMaKho"]) as string ?? "" : "";
                    // The range start is sent as @DenNgay, so the balance is the one in force when
                    // the period begins.
                    var DenNgay = form.dtpTuNgay.Value.ToString("yyyy-MM-dd");
                    var dt = Db.FetchTable("S10S_LayTonKhoDauKy2", "@DenNgay", SqlDbType.NVarChar, DenNgay, "@MaHang", SqlDbType.NVarChar,
                        maHang, "@MaKho", SqlDbType.NVarChar,
                        maKho,"@Type", SqlDbType.NVarChar, 0);
                    if (dt.Rows.Count > 0) {
                        duKy = Fields.ToDouble(dt.Rows[0]["SLTon"]);
                        // SoLuongCW is optional; without it the catch-weight opening stays 0.
                        if (dt.Columns.Contains("SoLuongCW")) {
                            slDauKyCw = Fields.ToDouble(dt.Rows[0]["SoLuongCW"]);
                        }
                    }
                    return duKy;
                }, format: "N0",
                    icon: IconChar.Calendar);

            if (PosThietLap.IsQLCatchWeight) {
                report.WithSummaryBlock("Đầu kỳ cw", "Blue", form => slDauKyCw, format: "N0",
                    icon: IconChar.Calendar);
            }

            report.WithSummaryBlock("Tổng nhập", "Green",
                    form => DataUtil.Sum_Col(form.g.DataSource as System.Data.DataTable, "SLNhap"), format: "N0",
                    icon: IconChar.Download)
                .WithSummaryBlock("Tổng xuất", "Orange",
                    form => DataUtil.Sum_Col(form.g.DataSource as System.Data.DataTable, "SLXuat"), format: "N0",
                    icon: IconChar.Upload)
                .WithSummaryBlock("Còn lại", "Green", form => {
                    // Values are looked up by label, and the casts need those blocks to return
                    // double; e.g. 100 + 30 − 20 = 110.
                    var duKy = (double)form.GetSummaryValue("Đầu kỳ");
                    var nhap = (double)form.GetSummaryValue("Tổng nhập");
                    var xuat = (double)form.GetSummaryValue("Tổng xuất");
                    return duKy+nhap-xuat;
                }, format: "N0",
                    icon: IconChar.Box);

            if (PosThietLap.IsQLCatchWeight) {
                report.WithSummaryBlock("Tồn CW", "Green", form => {
                    var duKyCw = (double)form.GetSummaryValue("Đầu kỳ cw");
                    // Catch-weight closing is the opening plus the grid's SoLuongCW total.
                    return duKyCw + DataUtil.Sum_Col(form.g.DataSource as System.Data.DataTable, "SoLuongCW");
                }, format: "N0",
                    icon: IconChar.Box);
            }
        }
    }
}

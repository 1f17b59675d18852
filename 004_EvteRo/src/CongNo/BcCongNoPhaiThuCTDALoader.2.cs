/*
 * Builds a receivables detail report for one customer and contract. It reads a stored procedure
 * and filters by a customer combo and a contract combo. The increase and decrease columns get
 * subtotals. Four summary blocks sit on top. The opening balance comes from a scalar SQL function,
 * using the two filter values and the report's start date. The increase and decrease blocks sum
 * grid columns. The closing block adds and subtracts the other three values, looking them up by
 * caption.
 */
using System.Windows.Forms;
using EvteRo.Core;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using FontAwesome.Sharp;
using System.Data;

namespace EvteRo.CongNo
{
    [MenuForm("lbl3_CongNoPhaiThuCTDA", "S10F_BC_CongNoPhaiThuChiTietDA")]
    public class BcCongNoPhaiThuCTDALoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("S10S_BC_CongNoPhaiThuChiTiet_HopDong")
                .WithSystemParam()
                .ComboDoiTuong("MaKH", "Khách hàng", "", true)
                .ComboHopDong("MaHopDong", "Hợp đồng", "")
                .WithSubTotalCols("PSTang", "PSGiam")
                .WithSummaryBlock("Đầu kỳ", "Blue", form =>
                {
                    // If the combo is missing, this gives an empty string. A value that is not a
                    // string becomes null through `as`, and the `?? ""` in the call turns it into
                    // empty text.
                    string MaKH = form.pnlFilter.Controls.ContainsKey("cboMaKH") ? 
                                             UIForms.GetValue(form.pnlFilter.Controls["cboMaKH"]) as string : "";
                    string MaHopDong = form.pnlFilter.Controls.ContainsKey("cboMaHopDong") ?
                                            UIForms.GetValue(form.pnlFilter.Controls["cboMaHopDong"]) as string : "";
                    // The start date goes to the function as NVarChar text in year-month-day form,
                    // not as a date parameter.
                    string NgayCT = report.getTuNgay().ToString("yyyy-MM-dd");
                    string procedure = "select dbo.S10F_LayCongNoDK_PhaiThu_HopDong(@MaKH, @MaHopDong, @NgayCT)";
                    DataTable dt = Db.QueryReturnTable(procedure,
                        "@MaKH", SqlDbType.NVarChar, MaKH ?? "",
                        "@MaHopDong", SqlDbType.NVarChar, MaHopDong ?? "",
                        "@NgayCT", SqlDbType.NVarChar, NgayCT);
                    // An empty result gives 0. Otherwise the first cell is converted, and a value
                    // that cannot be converted falls back to 0.
                    if(dt.Rows.Count > 0)
                        return Fields.ToDouble(dt.Rows[0][0], 0);
                    else
                        return 0d;
                }, "N0", IconChar.Calendar, true)
                .WithSummaryBlock("PS tăng", "Green", form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSTang"), "N0", IconChar.Download, true)
                .WithSummaryBlock("PS giảm", "Orange", form => DataUtil.Sum_Col(form.g.DataSource as DataTable, "PSGiam"), "N0", IconChar.Upload, true)
                .WithSummaryBlock("Cuối kỳ", "Green", form =>
                {
                    // Each unboxing cast needs the block to return exactly a double. For example,
                    // 1,000 + 500 − 200 gives a closing balance of 1,300.
                    double dauKy = (double)form.GetSummaryValue("Đầu kỳ");
                    double phatSinhTang = (double)form.GetSummaryValue("PS tăng");
                    double phatSinhGiam = (double)form.GetSummaryValue("PS giảm");
                    return dauKy + phatSinhTang - phatSinhGiam;
                }, "N0", IconChar.Box, true);
        }
    }
}

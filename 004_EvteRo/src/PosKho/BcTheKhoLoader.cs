using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using FastReport;
using LiveCharts;
using Newtonsoft.Json;
using FontAwesome.Sharp;
using System;
using System.Data;
using System.Linq;

namespace EvteRo.PosKho
{
    //Hiển thị chi tiết xuất nhập tồn của từng mã hàng theo từng kho, tra cứu hàng đang theo dõi trong một khoảng thời gian.
    [MenuForm("lblS409_TheKho", "S10F_BC_TheKho")]
    public class BcTheKhoLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // Shared by the "Đầu kỳ" and "Đầu kỳ cw" blocks, so the CW block relies on "Đầu kỳ"
            // being computed first on each refresh.
            double slDauKyCw = 0;

            // The opening stock of the chosen goods and warehouse. The opening balance is queried
            // up to the start of the range, not its end.
            Func<IBaoCaoForm, DataTable> tonDauKy = form => Db.FetchTable("S10S_LayTonKhoDauKy2", new object[]
                    {
                        "@DenNgay",SqlDbType.NVarChar,form.TuNgay.ToString("yyyy-MM-dd"),
                        "@MaHang",SqlDbType.NVarChar,form.GetFilterString("MaHang"),
                        "@MaKho",SqlDbType.NVarChar,form.GetFilterString("MaKho"),
                        "@Type",SqlDbType.NVarChar,0
                    });

            report.WithStore("S10S_BC_TheKho")
                .WithSystemParam(true, true, true)
                .ComboKhoHang("MaKho", "Kho hàng", "", true)
                .ComboMaHang()
                // The store's running balance SLTon starts from the opening stock (@SLDK).
                .AddParam("SLDK", SqlDbType.Float, rp =>
                {
                    var form = rp.Parameters.OfType<ReportParamBase>().Select(p => p.form).OfType<IBaoCaoForm>().FirstOrDefault();
                    var tbl = form == null ? null : tonDauKy(form);
                    return tbl != null && tbl.Rows.Count > 0 ? Fields.ToDouble(tbl.Rows[0]["SLTon"]) : 0d;
                })
                .WithSelectedFilterSummary("MaHang", "MaKho")
                .WithSummaryBlock("Đầu kỳ", "Blue", form =>
                {
                    double slDauKy = 0;
                    // Reset on every run so an empty result or a missing CW column gives 0, not
                    // the previous refresh's value.
                    slDauKyCw = 0;
                    var tbl = tonDauKy(form);
                    if (tbl.Rows.Count > 0)
                    {
                        slDauKy = Fields.ToDouble(tbl.Rows[0]["SLTon"]);
                        // The CW column may be absent, in which case the CW opening stays 0.
                        if (tbl.Columns.Contains("SoLuongCW"))
                        {
                            slDauKyCw = Fields.ToDouble(tbl.Rows[0]["SoLuongCW"]);
                        }
                    }
                    return slDauKy;
                }, "N0", IconChar.Calendar);

            if (PosThietLap.IsQLCatchWeight)
            {
                // Đầu kỳ CW đã được lấy cùng lúc với block Đầu kỳ.
                report.WithSummaryBlock("Đầu kỳ cw", "Blue", form =>
                {
                    return slDauKyCw;
                }, "N0", IconChar.Calendar);
            }

            report.WithSummaryBlock("Tổng nhập", "Green", form =>
                {
                    return DataUtil.Sum_Col(form.Grid.Table, "SLNhap");
                }, "N0", IconChar.Download)
                .WithSummaryBlock("Tổng xuất", "Orange", form =>
                {
                    return DataUtil.Sum_Col(form.Grid.Table, "SLXuat");
                }, "N0", IconChar.Upload)
                .WithSummaryBlock("Còn lại", "Green", form =>
                {
                    // The titles must match the block titles exactly. For example, 100 opening +
                    // 40 received − 25 issued = 75.
                    double DauKy = (double)form.GetSummaryValue("Đầu kỳ");
                    double Nhap = (double)form.GetSummaryValue("Tổng nhập");
                    double Xuat = (double)form.GetSummaryValue("Tổng xuất");
                    return DauKy + Nhap - Xuat;
                }, "N0", IconChar.Box);

            if (PosThietLap.IsQLCatchWeight)
            {
                // Tồn CW = Đầu kỳ CW + tổng SoLuongCW trong kỳ báo cáo.
                report.WithSummaryBlock("Tồn CW", "Green", form =>
                {
                    // This block exists only under the same catch-weight flag that registers "Đầu
                    // kỳ cw".
                    double dauKyCw = (double)form.GetSummaryValue("Đầu kỳ cw");
                    return dauKyCw + DataUtil.Sum_Col(form.Grid.Table, "SoLuongCW");
                }, "N0", IconChar.Box);
            }
        }
    }
}

using PrineVo;
using PrineVo.Reports;
using EvteRo.Lookup.Handlers;
using System.Windows.Forms;

namespace EvteRo.CongNo
{
    /// <summary>
    /// [2026-07-21] BC Tổng hợp công nợ đã thu theo hợp đồng.
    /// Données gốc: sp_S10F_BC_THHopDongDaTT.
    /// Tổng hợp theo hợp đồng: giá trị HĐ, quyết toán, đã TT, chênh lệch.
    /// </summary>
    [MenuForm("lbl3_S10F_BC_THHopDongDaTT", "S10F_BC_THHopDongDaTT")]
    public class BcTHHopDongDaTTLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10F_BC_THHopDongDaTT");
            report.WithSystemParam(true, true, true, false);
            report.AddLookupKey("MaKH", "Khách hàng", typeof(LookupDoiTuong));
            report.AddCombo("MaHopDong", "Hợp đồng", cbo =>
            {
                cbo.LookupKey = typeof(LookupHopDong);
                // The contract list is filled from the selected customer, so it follows the MaKH
                // choice.
                cbo.FillOnSelect("MaKH", null);
            });
            report.WithSubTotalCols("GiaTriHD", "GiaTriQT", "GiaTriDaTT", "GiaTriCL");
            // Opens receivable detail for the clicked customer and contract over the same date
            // range.
            report.WithGridDoubleClick(g =>
            {
                string maKH = g.GetValueString("MaKH", "");
                var frm = (g as Control)?.FindForm() as IBaoCaoForm;
                // Nothing happens when the row has no customer or the grid is not inside a report
                // form.
                if (string.IsNullOrEmpty(maKH) || frm == null) return;
                AllBaoCaoCongNoLoaders.ShowCongNoPhaiThuChiTietDA(
                    maKH, g.GetValueString("MaHopDong", ""), frm.TuNgay, frm.DenNgay);
            });
        }
    }
}

/*
 * Declares the sales-per-employee report. ReportDef binds S10S_BC_DoanhSoTheoNVKD, subtotals only
 * TongTien and offers a single filter, the employee MaNV. Unlike most loaders here, it sends no
 * hidden Type.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Sales totals per sales employee (NVKD).
    /// </summary>
    [MenuForm("lblS215_BCDoanhSoNVKD", "S10F_BC_DoanhSoTheoNVKD")]
    public class BcDsNvKdLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_DoanhSoTheoNVKD")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("TongTien")
                .ComboNhanVien("MaNV", "Nhân viên", "");
        }
    }
}

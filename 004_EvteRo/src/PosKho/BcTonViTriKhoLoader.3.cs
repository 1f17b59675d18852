/*
 * Defines the stock-by-warehouse-and-location report. Its filter inputs are warehouse, item,
 * location and two units of measure, and it runs the S10S_BCTK_TheoViTriKho store under the same
 * menu key.
 */
using PrineVo;
using EvteRo.Pos_Kho;

namespace EvteRo.PosKho
{
    /// <summary>
    /// Báo cáo tồn kho theo kho + vị trí kho.
    /// </summary>
    [MenuForm("lblS421_BCTonKhoViTriKho", "S10S_BCTK_TheoViTriKho")]
    public class BcTonViTriKhoLoader : BaoCaoLoader
    {
        protected override void ReportDef(PrineVo.Reports.ReportDef report)
        {
            report
                .WithStore("S10S_BCTK_TheoViTriKho")
                .WithSystemParam(false, true, true, false)
                .ComboKhoHang("MaKho", "Kho hàng", "", true)
                .ComboMaHang("MaHang", "Mã hàng", "", true)
                .ComboViTriKho("MaViTri", "Vị trí kho", new[] { "MaKho" })
                .ComboDVT("MaDVT", "Đơn vị tính", "", true)
                .ComboDVT("MaDVTCW", "Đơn vị tính CW", "", true);
        }
    }
}

/*
 * Declares a stock-by-warehouse-location report as a menu form, binding it to the stored procedure
 * S10S_BCTK_TheoViTriKho with filters for warehouse, item, location, unit and catch-weight unit.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosKho
{
    /// <summary>Báo cáo tồn kho theo vị trí kho.</summary>
    [MenuForm("lblS421_BCTonKhoViTriKho", "S10S_BCTK_TheoViTriKho")]
    public class BcTonViTriKhoLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BCTK_TheoViTriKho")
                  .WithSystemParam(false, true, true, false)
                  .ComboKhoHang("MaKho", "Kho hàng", "", true)
                  .ComboMaHang("MaHang", "Mã hàng", "", true)
                  .ComboViTriKho("MaViTri", "Vị trí kho", new string[] { "MaKho" })
                  .ComboDVT("MaDVT", "Đơn vị tính", "", true)
                  .ComboDVT("MaDVTCW", "Đơn vị tính CW", "", true);
        }
    }
}

/*
 * Defines the stock-by-warehouse-location report. It is registered under a menu entry, and
 * ReportDef binds it to the S10S_BCTK_TheoViTriKho procedure. The report gets filter combos for
 * warehouse, item, location and two units of measure.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosKho
{

    [MenuForm("lblS421_BCTonKhoViTriKho", "S10S_BCTK_TheoViTriKho")]//Báo cáo tồn kho theo vị trí kho
    public class BcTonViTriKhoLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BCTK_TheoViTriKho")
                .WithSystemParam(false, true, true, false)
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboMaHang("MaHang", "Mã hàng")
                .ComboViTriKho("MaViTri", "Vị trí kho", "MaKho")
                .ComboDVT("MaDVT", "Đơn vị tính")
                .ComboDVT("MaDVTCW", "Đơn vị tính CW");
        }
    }
}

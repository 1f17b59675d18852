using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Expected revenue from ordered and on-hand stock, as of the end date only (the from-date
    /// picker is hidden). Same query as BcHangKoBanDuocLoader with type 1.
    /// </summary>
    [MenuForm("S04R_DoanhThuTon", "S04R_DoanhThuTon")]
    public class BcDThuTonLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("DoanhThuTon", "SLDK", "TienDK")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", SqlDbType.Int, 1)
                .WithVisibleFromDate(false);
        }
    }
}

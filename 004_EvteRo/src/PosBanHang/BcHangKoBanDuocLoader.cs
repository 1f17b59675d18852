using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Items that did not sell over the period. S04S_MatHangKhongBanDuoc also serves
    /// BcDThuTonLoader; the hidden type 0 selects this view.
    /// </summary>
    [MenuForm("S04R_MatHangKhongBanDuoc", "S04R_MatHangKhongBanDuoc")]
    public class BcHangKoBanDuocLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S04S_MatHangKhongBanDuoc")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("TienTon", "SLDK", "TienDK", "SLNhap", "SLCWNhap", "TienNhap", "SLXuat", "SLCWXuat", "TienXuat", "SLTon", "SLDKCW", "SLCWTon")
                .ComboBoPhan("MaBP", "Bộ phận", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .MultiComboKhoHang("MaKho", "Kho hàng", "")
                .AddHidden("type", SqlDbType.Int, 0);
        }
    }
}

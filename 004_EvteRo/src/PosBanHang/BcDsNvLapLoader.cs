using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Sales totals per employee who drew up the invoice. The query takes no language
    /// parameter.
    /// </summary>
    [MenuForm("lblS229_BCDoanhSoNVLap", "S10F_BC_DoanhSoNhanVienLapPhieu")]
    public class BcDsNvLapLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_DoanhSoNhanVienLapPhieu")
                .WithSystemParam(true, true)
                .WithSubTotalCols("TienHang", "TienCK", "TongTien")
                .ComboNhanVien("MaNV", "Nhân viên", "");
        }
    }
}

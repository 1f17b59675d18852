using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Daily revenue detail; the summary is BcTongHopDThuNgayLoader. The hidden Type 1 asks the
    /// query for the detail rows.
    /// </summary>
    [MenuForm("lblS226_BCChiTietDoanhThuNgay", "S10F_BC_ChiTietDoanhThuNgay")]
    public class BcChiTietDThuNgayLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_BC_ChiTietDoanhThuNgay")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("TienThue", "TienCK", "PhaiThu", "CKHoaDon", "PhaiTra")
                .AddHidden("Type", SqlDbType.Int, 1);
        }
    }
}

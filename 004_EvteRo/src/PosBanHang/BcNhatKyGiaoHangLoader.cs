using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Delivery log: delivered invoices with their delivery staff; the view combo reads its
    /// choices from the cboTypeNKGH list.
    /// </summary>
    [MenuForm("lblS233_NhatKyGiaoHang", "S10S_NhatKyGiaoHang")]
    public class BcNhatKyGiaoHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("S10S_NhatKyGiaoHang")
                .WithSystemParam(true, true, true)
                .WithSubTotalCols("TongTien", "TienCoc")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboNhanVien("NVKD", "NV kinh doanh", "")
                .ComboNhanVien("NVLP", "NV lập phiếu", "")
                .ComboNhanVien("NVGiaoHang", "NV giao hàng", "")
                .ComboLoaiXem("Type", "Loại xem", "cboTypeNKGH");
        }
    }
}

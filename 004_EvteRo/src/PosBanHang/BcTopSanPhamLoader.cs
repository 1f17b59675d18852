using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Best-selling items over the period; the top combo sets how many rows the query returns.
    /// </summary>
    [MenuForm("lblS010_DSTopSanPham", "AR_TopSanPham")]
    public class BcTopSanPhamLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("AR_TopSanPham")
                .WithSystemParam(true, true, true)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaKH("MaKH", "Khách hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .AddComboInt("top", "Top sản phẩm", () => DbFuncs.DtCodeName("30", "Top 30", "60", "Top 60", "90", "Top 90", "120", "Top 120", "150", "Top 150"), SqlDbType.Int);
        }
    }
}

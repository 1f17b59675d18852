using PrineVo;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Best customers over the period; the top combo sets how many rows the query returns.
    /// </summary>
    [MenuForm("lblS010_DSTopDoiTac", "AR_TopKhachHang")]
    public class BcTopKhachHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report.WithStore("AR_TopKhachHang")
                .WithSystemParam(true, true, true)
                .ComboKhoHang("MaKho", "Kho hàng", "")
                .ComboMaHang("MaHang", "Mã hàng", "")
                .ComboNhomHang("NhomHang", "Nhóm hàng", "")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng", "")
                .AddComboInt("top", "Top khách hàng", () => DbFuncs.DtCodeName("15", "Top 15", "30", "Top 30", "45", "Top 45", "60", "Top 60", "100", "Top 100"), SqlDbType.Int);
        }
    }
}

/*
 * Home widget groups; the aliases reuse values without initializers.
 */
namespace PrineVo.Home.Models
{
    public enum WidgetCategory
    {
        BanHang,
        KhoHang,
        ThuChi,
        CongNo,
        HeThong,
        TongQuan,
        MuaHang,
        KhuyenMai,
        Crm,
        // names the widgets use
        Sales = BanHang, TonKho = KhoHang, Finance = ThuChi,
        /// <summary>
        /// Admin follows Finance (2), so it is 3, equal to CongNo, and PosModule is 9.
        /// </summary>
        Admin, KinhDoanh, CommerceStats, CongViec, FinanceReporting, Operations, PosModule
    }
}

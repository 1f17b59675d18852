/*
 * Defines the sales journal report on AR_RP_Master, with subtotals of goods, tax, discount and
 * total. It has filters for customer, creating staff, sales staff and department.
 */
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS213_SoChiTietHangBan", "S10F_BC_NhatKyBanHang")]
    public class BcNhatKybanHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
                .WithStore("AR_RP_Master")
                .WithSystemParam(true, true, true, true)
                .WithSubTotalCols("TienHang", "Thue", "TienCK", "TongTien")
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNhanVien("MaNVLap", "Nhân viên lập")
                .ComboNhanVien("MaNVKD", "Nhân viên kinh doanh")
                .ComboBoPhan("MaBP", "Bộ phận")
                .AddHidden("type", System.Data.SqlDbType.SmallInt, 0);

        }
    }
}

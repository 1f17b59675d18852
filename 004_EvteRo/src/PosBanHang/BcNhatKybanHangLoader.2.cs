/*
 * Defines the sales journal report over AR_RP_Master, with subtotals on goods, tax, discount and
 * total. It filters by customer, by MaNVLap, by MaNVKD and by department.
 */
using TalriRo;
using PrineVo;
using PrineVo.Menus;
using PrineVo.Reports;
using System.Data;

namespace EvteRo.PosBanHang
{
    [MenuForm("lblS213_SoChiTietHangBan", "S10F_BC_NhatKyBanHang")]
    public class BcNhatKybanHangLoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            // The hidden parameter type is fixed at 0 and declared SmallInt, unlike the Int type
            // parameter in BcChiTietHangBanTheoNhomLoader.
            report
                .WithStore("AR_RP_Master") // Special report store.
                .WithSystemParam()
                .WithSubTotalCols("TienHang", "Thue", "TienCK", "TongTien")
                .ComboMaKH()
                .ComboNhanVien("MaNVLap", "Nhân viên lập")
                .ComboNhanVien("MaNVKD", "Nhân viên kinh doanh")
                .ComboBoPhan()
                .AddHidden("type", SqlDbType.SmallInt, 0);
        }
    }
}

/*
 * Registers the receivables-by-contract report on procedure S10S_BC_CongNoPhaiThu_HopDong, with
 * subtotals on the opening, increase, decrease and closing columns, customer and contract filters,
 * and a double-click that opens the per-contract detail.
 */
using PrineVo;
using PrineVo.Reports;
using PrineVo.Utils;

namespace EvteRo.CongNo
{
    [MenuForm("lbl3_CongNoPhaiThuTHDA", "S10F_BC_CongNoPhaiThuChoDA")]
    public class BcCongNoPhaiThuChoDALoader : BaoCaoLoader
    {
        protected override void ReportDef(ReportDef report)
        {
            report
            .WithStore("S10S_BC_CongNoPhaiThu_HopDong")
            .WithSubTotalCols("DuDK", "PSTang", "PSGiam", "DuCK")
                .WithSystemParam()
                .WithGridDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTietDA)
                .ComboDoiTuong("MaKH", "Khách hàng", "", true)
                .ComboHopDong("MaHopDong", "Hợp đồng", "");
        }
    }
}

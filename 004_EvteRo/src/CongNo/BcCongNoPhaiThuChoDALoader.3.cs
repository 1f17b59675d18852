/*
 * Builds a receivables summary per customer and contract. Four balance columns get subtotals.
 * Double-clicking a row opens the contract detail report through
 * AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTietDA.
 */
using System.Windows.Forms;
using PrineVo;
using PrineVo.Reports;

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
                .WithDoubleClick(AllBaoCaoCongNoLoaders.OnShowCongNoPhaiThuChiTietDA)
                .ComboDoiTuong("MaKH", "Khách hàng", "", true)
                .ComboHopDong("MaHopDong", "Hợp đồng", "");

        }
    }
}

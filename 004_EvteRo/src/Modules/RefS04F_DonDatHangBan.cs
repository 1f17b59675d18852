/*
 * Sets up the sales-order reference lookup (LoaiCT DHB), loading rows through
 * RefDataService.GetDonDatHangBan.
 */
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Reports;
using EvteRo.BanHang;

namespace EvteRo.Modules
{
    public class RefS04F_DonDatHangBan : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx) => Refs.Show(ctx, new RefS04F_DonDatHangBan());

        public RefInfo GetInfo()
        {
            // The caption key and the grid layout key here are the same "S04F_BK_DonDatHang.g"
            // string.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S04F_BK_DonDatHang.g"))
                .WithRefs(
                    Refs.RefItem("Danh sách đơn hàng bán", "S04F_BK_DonDatHang.g",LoadRefs.LoaiCT.DHB)
                        .WithGetData(RefDataService.GetDonDatHangBan)
                );
        }
    }
}

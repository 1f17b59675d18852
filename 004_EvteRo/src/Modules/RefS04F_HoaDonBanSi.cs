/*
 * Sets up the wholesale invoice/delivery note reference lookup (LoaiCT HDBH), with rows from
 * RefDataService.GetHoaDonBanSi.
 */
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Reports;
using EvteRo.BanHang;
using EvteRo.Pos_Common;

namespace EvteRo.Modules
{
    public class RefS04F_HoaDonBanSi : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx) => Refs.Show(ctx, new RefS04F_HoaDonBanSi());

        public RefInfo GetInfo()
        {
            // The title uses the caption key without ".g", while the RefItem layout key includes
            // it.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S04F_BK_HoaDonBanSi"))
                .WithRefs(
                    Refs.RefItem("Hóa đơn bán/Phiếu giao hàng", "S04F_BK_HoaDonBanSi.g", LoadRefs.LoaiCT.HDBH)
                        .WithGetData(RefDataService.GetHoaDonBanSi)
                );
        }
    }
}

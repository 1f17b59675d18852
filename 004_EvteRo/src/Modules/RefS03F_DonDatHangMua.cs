/*
 * Sets up a reference lookup for purchase orders (LoaiCT DHM). The title comes from the form
 * caption, and rows come from RefDataService.GetDonDatHangMua.
 */
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.Modules
{
    public class RefS03F_DonDatHangMua: IRefInfoLoader
    {
        /// <summary>
        /// Each call builds a fresh loader and passes it to Refs.Show.
        /// </summary>
        public static void Show(ActionArgs ctx) => Refs.Show(ctx, new RefS03F_DonDatHangMua());

        public RefInfo GetInfo()
        {
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S03F_BK_DonDatHang"))
                .WithRefs(
                    Refs.RefItem("Đơn hàng mua", "S03F_BK_DonDatHang.g",LoadRefs.LoaiCT.DHM)
                .WithGetData(RefDataService.GetDonDatHangMua)
                );
        }
    }
}

/*
 * Sets up the receipt reference lookup for LoaiCT TCN, with rows from
 * RefDataService.GetPhieuThuTien.
 */
using TalriRo.DataFuncs;
using PrineVo;
using PrineVo.Reports;

namespace EvteRo.Modules
{
    public class RefS05F_PhieuThuTien_TCN : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx) => Refs.Show(ctx, new RefS05F_PhieuThuTien_TCN());

        public RefInfo GetInfo()
        {
            // The title uses the S05F_PhieuThuTien_TCN caption, but the grid layout key is
            // S05F_BK_PhieuThuTien_TM.g.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S05F_PhieuThuTien_TCN"))
                .WithRefs(
                    Refs.RefItem("Danh sách phiếu thu", "S05F_BK_PhieuThuTien_TM.g",LoadRefs.LoaiCT.TCN)
                .WithGetData(RefDataService.GetPhieuThuTien)
                );
        }
    }
}

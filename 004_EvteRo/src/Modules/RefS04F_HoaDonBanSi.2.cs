/*
 * Show passes a new instance to Refs.Show; GetInfo gives the caption of S04F_BK_HoaDonBanSi and
 * one reference list.
 */
using System.Data;
using TalriRo.DataFuncs;
using PrineVo;

namespace EvteRo.Modules
{
    public class RefS04F_HoaDonBanSi : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            Refs.Show(ctx, new RefS04F_HoaDonBanSi());
        }

        public RefInfo GetInfo()
        {
            // Lists each distinct S04T_HOADONBAN_INFO header that has at least one item whose
            // ID1Ref is the given id. Headers with a non-zero huy are skipped, and a null huy
            // counts as zero.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S04F_BK_HoaDonBanSi"))
                .WithRefs(
                    Refs.RefItem("Hóa đơn bán/Phiếu giao hàng", "S04F_BK_HoaDonBanSi.g", TalriRo.DataFuncs.LoadRefs.LoaiCT.HDBH)
                        .WithGetData((id) => Db.QueryReturnTable(@"SELECT DISTINCT a.* FROM dbo.S04T_HOADONBAN_INFO a WITH(NOLOCK) INNER  JOIN dbo.S04T_HOADONBAN_ITEM b WITH(NOLOCK) ON a.ID1 = b.ID1 WHERE b.ID1Ref=@ID1 and isnull(a.huy,0) = 0", "@ID1", SqlDbType.NVarChar, id))
                );
        }
    }
}

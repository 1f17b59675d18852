/*
 * Show passes a new instance to Refs.Show; GetInfo supplies the caption of S03F_BK_DonDatHang and
 * one reference list.
 */
using TalriRo.DataFuncs;
using PrineVo;

namespace EvteRo.Modules
{
    public class RefS03F_DonDatHangMua : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            Refs.Show(ctx, new RefS03F_DonDatHangMua());
        }

        public RefInfo GetInfo()
        {
            // The list holds each distinct S03T_DonDatHangMua_INFO header that has an item whose
            // ID1Ref equals the given id; headers with a non-zero huy are left out, and a null huy
            // counts as zero.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S03F_BK_DonDatHang"))
                .WithRefs(
                    Refs.RefItem("Đơn hàng mua", "S03F_BK_DonDatHang.g", TalriRo.DataFuncs.LoadRefs.LoaiCT.DHM)
                        .WithGetData((id) => Db.QueryReturnTable(@"SELECT DISTINCT a.* FROM dbo.S03T_DonDatHangMua_INFO a WITH(NOLOCK) INNER JOIN dbo.S03T_DonDatHangMua_ITEM b WITH(NOLOCK) ON a.ID1 = b.ID1 WHERE b.ID1Ref=@ID1 and isnull(a.huy,0) = 0", "@ID1", System.Data.SqlDbType.NVarChar, id))
                );
        }
    }
}

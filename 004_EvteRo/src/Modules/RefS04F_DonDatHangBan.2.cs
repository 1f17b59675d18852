/*
 * Show passes a new instance to Refs.Show; GetInfo gives the caption of S04F_BK_DonDatHang.g and
 * one list of S04T_DonDatHangBan_INFO headers.
 */
using System.Data;
using TalriRo.DataFuncs;
using PrineVo;

namespace EvteRo.Modules
{
    public class RefS04F_DonDatHangBan : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            Refs.Show(ctx, new RefS04F_DonDatHangBan());
        }

        public RefInfo GetInfo()
        {
            // This query runs the other way from the other loaders: it takes the ID1Ref values
            // from items of invoice ID1 = id and applies no filter on huy.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S04F_BK_DonDatHang.g"))
                .WithRefs(
                    Refs.RefItem("Danh sách đơn hàng bán", "S04F_BK_DonDatHang.g", TalriRo.DataFuncs.LoadRefs.LoaiCT.DHB)
                        .WithGetData((id) => Db.QueryReturnTable(@"SELECT DISTINCT  a.* FROM dbo.S04T_DonDatHangBan_INFO a WITH(NOLOCK) WHERE ID1 IN ( SELECT ID1Ref FROM dbo.S04T_HOADONBAN_ITEM WITH(NOLOCK) WHERE ID1 = @ID1)", "@ID1", SqlDbType.NVarChar, id))
                );
        }
    }
}

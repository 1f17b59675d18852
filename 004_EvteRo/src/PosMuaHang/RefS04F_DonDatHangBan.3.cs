/*
 * Builds reference lookups for sales orders. Show reads two values from ctx.g and passes them,
 * with a new loader instance, to Refs.Show. GetInfo supplies the form caption and one reference
 * item whose data query runs against dbo.S04T_DonDatHangBan_INFO.
 */
using TalriRo;
using TalriRo.DataFuncs;
using PrineVo;
using System.Data;

namespace EvteRo.PosMuaHang
{
    public class RefS04F_DonDatHangBan : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            Refs.Show(ctx, CoreCols.GetString("ID1Ref", ctx.g), CoreCols.GetString("ID2Ref", ctx.g), new RefS04F_DonDatHangBan());
        }

        public RefInfo GetInfo()
        {
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S04F_BK_DonDatHang"))
                .WithRefs(Refs.RefItem("Đơn hàng bán", "S04F_BK_DonDatHang.g", LoadRefs.LoaiCT.DHB)
                    .WithGetData(id => Db.QueryReturnTable($"SELECT * FROM dbo.S04T_DonDatHangBan_INFO WHERE ID1 IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1,';')) and isnull(huy,0) = 0", "@ID1", SqlDbType.NVarChar, id))
                );
        }
    }
}

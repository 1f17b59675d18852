/*
 * Opens a sales-order reference lookup: Show reads ID1Ref and ID2Ref from ctx.g and hands them,
 * with a new loader, to Refs.Show; GetInfo supplies the caption and one queried reference item.
 */
using TalriRo;
using TalriRo.DataFuncs;
using PrineVo;
using System.Data;

namespace EvteRo.PosMuaHang
{
    public class RefS04F_DonDatHangBan : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx) =>
        Refs.Show(ctx, CoreCols.GetString("ID1Ref", ctx.g), CoreCols.GetString("ID2Ref", ctx.g), new RefS04F_DonDatHangBan());

        public RefInfo GetInfo() => new RefInfo()
                                .WithOnTitle(g => I18n.GetFormCaption("S04F_BK_DonDatHang"))
                                .WithRefs(

                                             Refs.RefItem("Đơn hàng bán", "S04F_BK_DonDatHang.g", TalriRo.DataFuncs.LoadRefs.LoaiCT.DHB)
                                                 .WithGetData(id => Db.QueryReturnTable("SELECT * FROM dbo.S04T_DonDatHangBan_INFO WHERE ID1 IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1,';')) and isnull(huy,0) = 0", "@ID1", SqlDbType.NVarChar, id))
                                          );
    }
}

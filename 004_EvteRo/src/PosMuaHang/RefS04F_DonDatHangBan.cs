/*
 * Shows the sales orders that the selected grid row refers to. Show reads the row's ID1Ref and
 * ID2Ref values and passes them, with a new instance of this class, to Refs.Show. That call takes
 * the title and data source from GetInfo.
 */
using TalriRo;
using TalriRo.DataFuncs;
using TalriRo.Dialogs;
using TalriRo.Ribbon;
using TalriRo.Xml;
using PrineVo;
using PrineVo.Reports;
using FastReport;
using System.Data;

namespace EvteRo.PosMuaHang
{
    public class RefS04F_DonDatHangBan : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            Refs.Show(ctx, CoreCols.GetString("ID1Ref", ctx.Grid), CoreCols.GetString("ID2Ref", ctx.Grid), new RefS04F_DonDatHangBan());
        }

        public RefInfo GetInfo()
        {
            // The id string and ';' are passed to dbo.S00F_XuLyCatChuoi to select the ID1 values.
            // Only rows whose huy is null or 0 are kept.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S04F_BK_DonDatHang"))
                .WithRefs(Refs.RefItem("Đơn hàng bán", "S04F_BK_DonDatHang.g", LoadRefs.LoaiCT.DHB).WithGetData(id => Db.QueryReturnTable("SELECT * FROM dbo.S04T_DonDatHangBan_INFO WHERE ID1 IN (SELECT * FROM dbo.S00F_XuLyCatChuoi(@ID1,';')) and isnull(huy,0) = 0", "@ID1", SqlDbType.NVarChar, id)));
        }
    }
}

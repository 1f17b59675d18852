/*
 * Defines a reference lookup, shown through Refs, that lists non-cancelled S01T_PhieuNXCKho_INFO
 * headers whose ID1Ref equals the id passed in.
 */
using System.Data;
using System.Windows.Forms;
using TalriRo;
using TalriRo.DataFuncs;
using WelteRex;
using PrineVo;

namespace EvteRo.PosSanXuat
{
    public class RefS01F_PhieuNhapKho : IRefInfoLoader
    {
        public static void Show(ActionArgs ctx)
        {
            Refs.Show(ctx, new RefS01F_PhieuNhapKho());
        }

        public RefInfo GetInfo()
        {
            // The title and the list both use the "S01F_BK_PhieuXuatKho.g" key, and the id is
            // bound as an NVarChar @ID1 parameter.
            return new RefInfo()
                .WithOnTitle(g => I18n.GetFormCaption("S01F_BK_PhieuXuatKho.g"))
                .WithRefs(
                    Refs.RefItem(
                        "Danh sách phiếu xuất kho",
                        "S01F_BK_PhieuXuatKho.g",
                        LoadRefs.LoaiCT.XNVL)
                    .WithGetData(id => Db.QueryReturnTable(
                        "SELECT  a.* " +
                        "FROM dbo.S01T_PhieuNXCKho_INFO a WITH(NOLOCK) " +
                                "WHERE ID1Ref = @ID1 and isnull(a.huy,0) = 0",
                        new object[]{ "@ID1", SqlDbType.NVarChar, id }))
                );
        }
    }
}

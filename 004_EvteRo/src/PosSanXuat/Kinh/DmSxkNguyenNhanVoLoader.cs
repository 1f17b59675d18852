/*
 * Registers the catalog form for glass-breakage causes (S06T_SXK_NguyenNhanVo). MaNN is the ID and
 * existence-check column, SuDung defaults to True, and a NULL STT sorts as 9999.
 */
using PrineVo;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>DANH MỤC NGUYÊN NHÂN VỠ KÍNH (bảng S06T_SXK_NguyenNhanVo).</summary>
    [PrineVo.MenuForm("S06F_SXKNguyenNhanVo", "S06F_SXKNguyenNhanVo")]
    public class DmSxkNguyenNhanVoLoader : DmSingleLoader
    {
        protected override ActionDMItem Item => Single("S06F_SXKNguyenNhanVo", "S06T_SXK_NguyenNhanVo", "Nguyên nhân vỡ kính")
            .WithSQL("select * from dbo.S06T_SXK_NguyenNhanVo order by isnull(STT, 9999), MaNN")
            .WithColID("MaNN").WithColCheckExists("MaNN")
            .WithDfValue("SuDung", "True");
    }
}

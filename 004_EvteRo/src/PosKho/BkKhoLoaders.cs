using System.Windows.Forms;
using PrineVo;

namespace EvteRo.PosKho
{
    // Stock listings of the warehouse module (ModuleKho). The listings themselves are defined
    // once, either by a BangKeAdapter carrying the same menu key (BkPhieuXuatKhoAdapter, ...) or by
    // a BangKeOption registered under the form name (BKKho: S01BK_DeNghiNK, BKS06_TinhDinhLuong,
    // ...). These loaders put them on the module menu and open them through MenuForms.Get, which
    // prefers the adapter of the menu key and falls back to the option of the form name.

    /// <summary>
    /// Menu entry that opens the listing screen of its MenuForm (menu key, form name).
    /// </summary>
    public abstract class BangKeMenuLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }

    [MenuForm("lblS407_TinhXuatNVL", "BKS06_TinhDinhLuong")]
    public class BkTinhDinhLuongLoader : BangKeMenuLoader
    {
        /// <summary>
        /// The detail lines of the selected calculation (ID1), in the shared S06T_TinhDinhLuong_ITEM
        /// view; the ID is passed as a parameter (a second call replaces it).
        /// </summary>
        public static void ShowDsTinhDinhLuong(ActionArgs ctx)
        {
            DMChung.GetSingle("S06T_TinhDinhLuong_ITEM")?.WithSQL("select * from S06T_TinhDinhLuong_ITEM where ID1=@ID1")
                .AddParam("@ID1", System.Data.SqlDbType.NVarChar, ctx.ID1 ?? "");
            ctx.ShowForm(DMChung.Show("S06T_TinhDinhLuong_ITEM"));
        }
    }

    [MenuForm("lbl01BK_DeNghiNK", "S01BK_DeNghiNK")]
    public class BkDeNghiNkLoader : BangKeMenuLoader { }

    [MenuForm("lbl01BK_DeNghiXK", "S01BK_DeNghiXK")]
    public class BkDeNghiXkLoader : BangKeMenuLoader { }

    [MenuForm("lblS404_BKPhieuNhapKho", "S01F_BK_PhieuNhapKho_PNK")]
    public class BkPhieuNhapKhoLoader : BangKeMenuLoader { }

    [MenuForm("lblS404_BKCTPhieuNhapKho", "S01F_BK_PhieuNhapKhoCT_PNK")]
    public class BkPhieuNhapKhoCtLoader : BangKeMenuLoader { }

    [MenuForm("lblS404_BKPhieuNhapTP", "S01F_BK_PhieuNhapKho_NTP")]
    public class BkPhieuNkThanhPhamLoader : BangKeMenuLoader { }

    [MenuForm("lblS404_BKCTPhieuNhapTP", "S01F_BK_PhieuNhapKhoCT_NTP")]
    public class BkPhieuNkThanhPhamCtLoader : BangKeMenuLoader { }

    [MenuForm("lblS405_BKPhieuXuatKho", "S01F_BK_PhieuXuatKho")]
    public class BkPhieuXkLoader : BangKeMenuLoader { }

    [MenuForm("lblS405_BKCTPhieuXuatKho", "S01F_BK_PhieuXuatKhoCT")]
    public class BkPhieuXkCtLoader : BangKeMenuLoader { }

    [MenuForm("lblS406_BKPhieuChuyenKho", "S01F_BK_PhieuChuyenKho")]
    public class BkPhieuCkLoader : BangKeMenuLoader { }

    [MenuForm("lblS406_BKCTPhieuChuyenKho", "S01F_BK_PhieuChuyenKhoCT")]
    public class BkPhieuCkCtLoader : BangKeMenuLoader { }

    [MenuForm("lblS4041_BKPhieuCKhoCMa", "S01F_BKPhieuCKhoCMa_CKCM")]
    public class BkPhieuCkCmLoader : BangKeMenuLoader { }
}

/*
 * Three menu-registered loaders each build a price-list form through S00F_BangGia, passing an
 * empty string. The two retail loaders both call EditBGLe and differ only in the first MenuForm
 * argument.
 */
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [PrineVo.MenuForm("lblS205_1BangGiaSi", "S00F_BangGia")]
    public class BangGiaSiLoader()
       : PrineVo.BaseFormLoader
    {
        public override Form CreateForm() => Pos_DanhMuc.S00F_BangGia.EditBGSi("");

    }

    [PrineVo.MenuForm("lblS205_1BangGiaLe", "S00F_BangGia")]
    public class BangGiaLeLoader()
       : PrineVo.BaseFormLoader
    {
        public override Form CreateForm() => Pos_DanhMuc.S00F_BangGia.EditBGLe("");
    }

    [PrineVo.MenuForm("lblS209_DSBangGiaLe", "S00F_BangGia")]
    public class DsBangGiaLeLoader()
           : PrineVo.BaseFormLoader
    {
        public override Form CreateForm() => Pos_DanhMuc.S00F_BangGia.EditBGLe("");
    }
}

/*
 * Menu entry that opens S00F_NhanVien through its parameterless constructor.
 */
using PrineVo;
using System.Windows.Forms;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS002_1NhanVien", "S00F_NhanVien")]
    public class FormNhanVienLoader : BaseFormLoader
    {
        public override Form CreateForm() => new Pos_DanhMuc.S00F_NhanVien();
    }
}

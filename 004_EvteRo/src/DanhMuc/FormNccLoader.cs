/*
 * Menu entry that opens S00F_KhachHang in NhaCungCap mode with an empty code.
 */
using PrineVo;
using System.Windows.Forms;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS002_2NhaCungCap", "S00F_KhachHang_NCC")]
    public class FormNccLoader : BaseFormLoader
    {
        public override Form CreateForm() => new Pos_DanhMuc.S00F_KhachHang(DoiTuong.NhaCungCap, "");
    }
}

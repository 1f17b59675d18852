/*
 * Menu entry that opens S00F_KhachHang in KhachHang mode with an empty code.
 */
using PrineVo;
using System.Windows.Forms;

namespace EvteRo.DanhMuc
{
    [MenuForm("lblS002_DoiTac", "S00F_KhachHang")]
    public class FormKhachHangLoader : BaseFormLoader
    {
        public override Form CreateForm() => new Pos_DanhMuc.S00F_KhachHang(DoiTuong.KhachHang, "");
    }
}

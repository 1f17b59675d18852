using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_HoaDonMuaHang_HDMH. The listing itself is BkHoaDonMuaAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS305_BKHoaDonMua", "S03F_BK_HoaDonMuaHang_HDMH")]
    public class BkHoaDonMuaLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

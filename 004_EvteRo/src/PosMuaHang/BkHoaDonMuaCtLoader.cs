using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_HoaDonMuaHangCT_HDMH. The listing itself is BkHoaDonMuaCtAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS305_BKCTHoaDonMua", "S03F_BK_HoaDonMuaHangCT_HDMH")]
    public class BkHoaDonMuaCtLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

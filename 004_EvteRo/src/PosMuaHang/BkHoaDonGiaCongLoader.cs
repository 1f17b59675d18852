using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_HoaDonMuaHang_HDGC. The listing itself is BkHoaDonGiaCongAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS305_BKHoaDonGC", "S03F_BK_HoaDonMuaHang_HDGC")]
    public class BkHoaDonGiaCongLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

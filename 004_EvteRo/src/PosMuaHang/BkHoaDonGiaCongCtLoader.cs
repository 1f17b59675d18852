using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_HoaDonMuaHangCT_HDGC. The listing itself is BkHoaDonGiaCongCtAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS305_BKCTHoaDonGC", "S03F_BK_HoaDonMuaHangCT_HDGC")]
    public class BkHoaDonGiaCongCtLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

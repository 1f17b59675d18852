using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_YCMuaHangCT. The listing itself is BkYeuCauMuaHangCtAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS03F_BK_YCMuaHangCT", "S03F_BK_YCMuaHangCT")]
    public class BkYcMuaHangCtLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_PhieuTraHangNCCCT. The listing itself is BkTraHangNccCtAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS306_BKCTTraHangNCC", "S03F_BK_PhieuTraHangNCCCT")]
    public class BkTraHangNccCtLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_PhieuTraHangNCC. The listing itself is BkTraHangNccAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS306_BKTraHangNCC", "S03F_BK_PhieuTraHangNCC")]
    public class BkTraHangNccLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

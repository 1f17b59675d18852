using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Menu entry for S04F_BK_PhieuTraHangKHCT. The listing itself is BkTraHangKhCtAdapter in EvteRo.Modules, found by MenuForms
    /// under the same menu name.
    /// </summary>
    [MenuForm("lblS209_BKPhieuTraHangCT", "S04F_BK_PhieuTraHangKHCT")]
    public class BkTraHangKhCtLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

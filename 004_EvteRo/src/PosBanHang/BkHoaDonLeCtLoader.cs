using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Menu entry for S04F_BK_HoaDonBanLeCT. The listing itself is BkHoaDonLeCtAdapter in EvteRo.Modules, found by MenuForms
    /// under the same menu name.
    /// </summary>
    [MenuForm("lblS208_BKHoaDonLeCT", "S04F_BK_HoaDonBanLeCT")]
    public class BkHoaDonLeCtLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

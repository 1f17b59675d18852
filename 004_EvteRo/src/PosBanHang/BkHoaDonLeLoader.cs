using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Menu entry for S04F_BK_HoaDonBanLe. The listing itself is BkHoaDonLeAdapter in EvteRo.Modules, found by MenuForms
    /// under the same menu name.
    /// </summary>
    [MenuForm("lblS208_BKHoaDonLe", "S04F_BK_HoaDonBanLe")]
    public class BkHoaDonLeLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

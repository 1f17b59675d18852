using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Menu entry for S04F_BK_HoaDonBanSiCT. The listing itself is BkHoaDonSiCtAdapter in EvteRo.Modules, found by MenuForms
    /// under the same menu name.
    /// </summary>
    [MenuForm("lblS206_BKHoaDonSiCT", "S04F_BK_HoaDonBanSiCT")]
    public class BkHoaDonSiCtLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Menu entry for S04F_BK_HoaDonBanSi. The listing itself is BkHoaDonSiAdapter in EvteRo.Modules, found by MenuForms
    /// under the same menu name.
    /// </summary>
    [MenuForm("lblS206_BKHoaDonSi", "S04F_BK_HoaDonBanSi")]
    public class BkHoaDonSiLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosBanHang
{
    /// <summary>
    /// Menu entry for S04F_BK_HoaDonDichVu. The listing itself is BkHoaDonDvAdapter in EvteRo.Modules, found by MenuForms
    /// under the same menu name.
    /// </summary>
    [MenuForm("S04F_BK_HoaDonDichVu", "S04F_BK_HoaDonDichVu")]
    public class BkHoaDonDvLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

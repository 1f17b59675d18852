/*
 * Menu loader whose form comes from PosForm.BanHang_HDBanSi, called with an empty string and
 * false.
 */
using PrineVo;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS202_HoaDonBanSi", "S04F_HoaDonBanSi")]
    public class HoaDonBanSiLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return PosForm.BanHang_HDBanSi("", false);
        }
    }
}

using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_DonDatHang. The listing itself is BkDonHangMuaAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS304_BKDonDathang", "S03F_BK_DonDatHang")]
    public class BkDhMuaLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

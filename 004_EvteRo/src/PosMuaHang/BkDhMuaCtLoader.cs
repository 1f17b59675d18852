using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Menu entry for S03F_BK_DonDatHangCT. The listing itself is BkDonHangMuaCtAdapter, found by MenuForms under the same menu
    /// name.
    /// </summary>
    [MenuForm("lblS304_BKCTDonDathang", "S03F_BK_DonDatHangCT")]
    public class BkDhMuaCtLoader : BaseFormLoader
    {
        public override Form CreateForm() => MenuForms.Get(MenuName, FormName);
    }
}

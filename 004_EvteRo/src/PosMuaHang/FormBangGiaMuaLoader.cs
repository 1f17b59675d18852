using PrineVo;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Opens a new purchase price list. It shares grid S00F_BangGia with the retail and
    /// wholesale price-list loaders; the listing is BkGiaMuaLoader.
    /// </summary>
    [MenuForm("lblS305_BangGiaMua", "S00F_BangGia")]
    public class FormBangGiaMuaLoader : BaseFormLoader
    {
        public override Form CreateForm() => Modules.PosChungTuProvider.EditBGMua("");
    }
}

using PrineVo;
using EvteRo.Pos_MuaHang;
using System.Windows.Forms;

namespace EvteRo.PosMuaHang
{
    /// <summary>
    /// Opens a new processing (HDGC) purchase invoice: the purchase invoice form with the HDGC
    /// document type. ModuleMuaHang hides this entry when processing is off or production is
    /// on.
    /// </summary>
    [MenuForm("lblS302_HoaDonGC", "S03F_HoaDonMuaHang")]
    public class FormHoaDonMuaGiaCongLoader : BaseFormLoader
    {
        public override Form CreateForm() => S03F_HoaDonMuaHang.HDGC("", false);
    }
}

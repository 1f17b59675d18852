/*
 * Menu entry that opens a new retail sales invoice form from the document provider.
 */
using System.Windows.Forms;

namespace EvteRo.Modules
{
  [PrineVo.MenuForm("lblS203_HoaDonBanLe", "S04F_HoaDonBanLe")]
  public class HoaDonBanLeLoader : PrineVo.BaseFormLoader
  {
    public override Form CreateForm() => PosChungTuProvider.NewHoaDonLe();
  }
}

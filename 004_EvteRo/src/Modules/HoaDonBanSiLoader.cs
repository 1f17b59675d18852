/*
 * Menu entry that opens a new wholesale sales invoice form from the document provider.
 */
using System.Windows.Forms;

namespace EvteRo.Modules
{
  [PrineVo.MenuForm("lblS202_HoaDonBanSi", "S04F_HoaDonBanSi")]
  public class HoaDonBanSiLoader : PrineVo.BaseFormLoader
  {
    public override Form CreateForm() => PosChungTuProvider.NewHoaDonSi();
  }
}

/*
 * Menu entry that opens the wholesale price-list editor with an empty identifier.
 */
using System.Windows.Forms;

namespace EvteRo.Modules
{
  [PrineVo.MenuForm("lblS205_1BangGiaSi", "S00F_BangGia")]
  public class BangGiaSiLoader : PrineVo.BaseFormLoader
  {
    public override Form CreateForm() => PosChungTuProvider.EditBGSi("");
  }
}

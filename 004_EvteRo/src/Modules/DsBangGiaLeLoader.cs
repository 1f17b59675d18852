/*
 * Menu entry for the retail price-list list, opening the retail price-list editor with an empty
 * identifier.
 */
using System.Windows.Forms;

namespace EvteRo.Modules
{
  [PrineVo.MenuForm("lblS209_DSBangGiaLe", "S00F_BangGia")]
  public class DsBangGiaLeLoader : PrineVo.BaseFormLoader
  {
    public override Form CreateForm() => PosChungTuProvider.EditBGLe("");
  }
}

/*
 * Menu entry that opens the retail price-list editor with an empty identifier.
 */
using System.Windows.Forms;

namespace EvteRo.Modules
{
  [PrineVo.MenuForm("lblS205_1BangGiaLe", "S00F_BangGia")]
  public class BangGiaLeLoader : PrineVo.BaseFormLoader
  {
    public override Form CreateForm() => PosChungTuProvider.EditBGLe("");
  }
}

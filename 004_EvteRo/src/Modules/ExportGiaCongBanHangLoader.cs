/*
 * Menu entry that builds the cutting-machine export form and titles it from its registered menu
 * entry, falling back to a fixed caption.
 */
using PrineVo;
using PrineVo.Menus;
using EvteRo.PosSanXuat.ExportGiaCong;

namespace EvteRo.Modules
{
  [MenuForm("S04F_ExportGiaCong", "S06F_ExportGiaCong")]
  public class ExportGiaCongBanHangLoader : PrineVo.BaseFormLoader
  {
    public const string TieuDe = "Xuất Dữ liệu Máy Cắt";

    public override System.Windows.Forms.Form CreateForm()
    {
      var form = new S06F_ExportGiaCong();
      var menu = ModuleRegistry.GetMenu("S04F_ExportGiaCong");
      // The fallback caption is used when the menu is missing, empty or has a blank title; the
      // chosen text goes to both Text and Tag.
      var title = menu != null && !menu.IsEmpty && !string.IsNullOrEmpty(menu.Title) ? menu.Title : TieuDe;
      form.Text = title;
      form.Tag = title;
      return form;
    }
  }
}

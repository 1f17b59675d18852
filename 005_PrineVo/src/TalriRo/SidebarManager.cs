using System.Windows.Forms;
using PrineVo;

namespace TalriRo
{
    /// <summary>
    /// What the sidebar shows now, as MainHandler, MainSidebarHandler,
    /// UIForms, FormFactory and PermissionFactory read and set it. CurrentScreen is the
    /// screen shown in the center pane (hidden when another one slides in), CurrentModule the
    /// module whose menu is open (None until one is chosen).
    /// </summary>
    public static class SidebarManager
    {
        public static Control CurrentScreen;

        public static ModuleType CurrentModule = ModuleType.None;
    }
}

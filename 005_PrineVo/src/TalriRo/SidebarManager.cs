using System.Windows.Forms;
using PrineVo;

namespace TalriRo
{
    /// <summary>
    /// Missing class of the program, written from its callers (MainHandler, MainSidebarHandler,
    /// UIForms, FormFactory, PermissionFactory): what the sidebar shows now. CurrentScreen is the
    /// screen shown in the center pane (hidden when another one slides in), CurrentModule the
    /// module whose menu is open (None until one is chosen).
    /// </summary>
    public static class SidebarManager
    {
        public static Control CurrentScreen;

        public static ModuleType CurrentModule = ModuleType.None;
    }
}

/*
 * Host that switches the navigation between home and a chosen module.
 */
using PrineVo.Menus;

namespace PrineVo.Controls.Panels
{
    public interface IModuleNavigationHost
    {
        bool IsHomeNavigationActive { get; }

        void SelectHomeNavigation();

        void SelectModuleNavigation(ModuleItem module);
    }
}

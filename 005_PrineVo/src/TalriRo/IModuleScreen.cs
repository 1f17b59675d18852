/*
 * Contract for a screen that can reload its menus.
 */
namespace TalriRo
{
    public interface IModuleScreen
    {
        void ReloadMenus();
    }
}

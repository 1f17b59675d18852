/*
 * Declares a screen that reloads its menus, and mail security protocol choices.
 */
using System.Windows.Forms;

namespace TalriRo
{
    public interface IModuleScreen
    {
        void ReloadMenus();
    }

    public enum MailProtocol
    {
        SSL = 0,
        TLS = 1,
        NONE = 2
    }
}

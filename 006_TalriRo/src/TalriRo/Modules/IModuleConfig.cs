/*
 * Declares what a module provides: a system-settings form and a Load step.
 */
using System.Windows.Forms;

namespace TalriRo.Modules
{
    public interface IModuleConfig
    {
        Form ShowSystemSetting();
        void Load();
    }
}

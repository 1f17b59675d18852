/*
 * Template base for module configuration: Load delegates to the subclass's OnLoad, and
 * ShowSystemSetting returns GetSystemSettingForm, which yields a blank Form unless overridden.
 */
using TalriRo.Modules;
using System.Windows.Forms;

namespace TalriRo
{
    public abstract class BaseModuleConfig : IModuleConfig
    {
        protected BaseModuleConfig()
        {
        }

        public void Load()
        {
            OnLoad();
        }

        protected abstract void OnLoad();

        public Form ShowSystemSetting()
        {
            return GetSystemSettingForm();
        }

        protected virtual Form GetSystemSettingForm()
        {
            return new Form();
        }
    }
}

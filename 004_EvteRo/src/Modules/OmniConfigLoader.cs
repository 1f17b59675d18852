/*
 * Menu loader that returns whatever form OmniManager.ShowConfig gives back, registered under the
 * label and key in MenuForm.
 */
using EvteRo.PosOmni;
using PrineVo;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS209_OmniConfig", "SydaraOmniConfig")]
    public class OmniConfigLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return OmniManager.ShowConfig();
        }
    }
}

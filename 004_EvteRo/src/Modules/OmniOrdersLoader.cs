/*
 * Menu loader whose CreateForm just returns the form produced by OmniManager.ShowOrders.
 */
using EvteRo.PosOmni;
using PrineVo;
using System.Windows.Forms;

namespace EvteRo.Modules
{
    [MenuForm("lblS209_OmniOrders", "SydaraOmniMain")]
    public class OmniOrdersLoader : BaseFormLoader
    {
        public override Form CreateForm()
        {
            return OmniManager.ShowOrders();
        }
    }
}

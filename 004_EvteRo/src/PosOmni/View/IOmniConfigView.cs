/*
 * Contract for a provider settings control that can refill its inputs through LoadConfig.
 */
using System.Windows.Forms;

namespace EvteRo.PosOmni.View
{
    internal interface IOmniConfigView : IContainerControl
    {
        void LoadConfig();
    }
}

/*
 * Grid line choice valued as bits, so Both equals Vertical | Horizontal.
 */
using System.Security.Policy;
using System.Windows.Forms;

namespace PrineVo.Custom.SydaraDropdown
{
    public enum GridLines
    {
        None = 0x0, Vertical = 0x1, Horizontal = 0x2, Both = 0x3
    }
}

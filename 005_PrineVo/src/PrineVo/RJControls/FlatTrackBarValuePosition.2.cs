/*
 * Places a track bar's value can be shown: Left, Right, Center, Sliding, or None.
 */
using System.Windows.Forms;

namespace PrineVo.RJControls
{
    public enum FlatTrackBarValuePosition
    {
        Left,
        Right,
        Center,

        Sliding,
        None
    }
}

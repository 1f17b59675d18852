/*
 * Four placements for a flat context menu.
 */
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public enum FlatContextMenuPosition
    {
        TopRight,
        BottomRight,
        LeftTop,
        LeftBottom,
    }
}

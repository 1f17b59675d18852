/*
 * Corner or side where a flat context menu opens; TopRight default.
 */
namespace PrineVo.Controls
{
    public enum FlatContextMenuPosition
    {
        TopRight,
        BottomRight,
        LeftTop,
        LeftBottom
    }
}

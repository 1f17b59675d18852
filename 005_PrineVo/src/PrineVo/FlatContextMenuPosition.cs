/*
 * Names the four positions where a flat context menu can open.
 */
namespace PrineVo
{
    public enum FlatContextMenuPosition
    {
        TopRight,
        BottomRight,
        LeftTop,
        LeftBottom
    }
}

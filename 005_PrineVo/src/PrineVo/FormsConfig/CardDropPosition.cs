/*
 * Where a dragged card lands relative to another; None is default.
 */
namespace PrineVo.FormsConfig
{
    public enum CardDropPosition
    {
        None,
        Top,
        Bottom
    }
}

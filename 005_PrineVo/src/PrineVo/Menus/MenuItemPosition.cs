/*
 * Menu item placement; Top is 0, so it is the default.
 */
namespace PrineVo.Menus
{
    public enum MenuItemPosition
    {
        Top,
        Bottom,
        Right
    }
}

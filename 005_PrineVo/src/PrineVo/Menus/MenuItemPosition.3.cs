/*
 * Where a menu item is placed: top, bottom or right.
 */
namespace PrineVo.Menus
{
    public enum MenuItemPosition
    {
        Top, Bottom, Right
    }
}

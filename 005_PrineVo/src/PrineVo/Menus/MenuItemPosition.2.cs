/*
 * Menu item placements with fixed values: Top 0, Bottom 1, Right 2.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrineVo.Menus
{
    public enum MenuItemPosition
    {
        Top = 0,
        Bottom = 1,
        Right = 2
    }
}

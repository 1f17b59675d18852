/*
 * Light or dark flat theme; Light is 0, so it is default.
 */
namespace PrineVo.Controls
{
    public enum FlatTheme
    {
        Light,
        Dark
    }
}

/*
 * Fill styles for flat controls; Glass is 0, so it is default.
 */
namespace PrineVo.Controls
{
    public enum FlatFillStyle
    {
        Glass,
        Solid,
        Outline,
        Light,
        Hollow
    }
}

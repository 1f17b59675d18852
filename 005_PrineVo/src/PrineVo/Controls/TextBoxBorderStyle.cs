/*
 * Text box border drawing styles; MatteBorder is 0, the default.
 */
namespace PrineVo.Controls
{
    public enum TextBoxBorderStyle
    {
        MatteBorder,
        FlaringBorder,
        MatteLine,
        FlaringLine
    }
}

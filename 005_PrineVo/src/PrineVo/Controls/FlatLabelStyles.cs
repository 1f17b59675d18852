/*
 * Preset text styles for flat labels; Custom sits last at 7.
 */
namespace PrineVo.Controls
{
    public enum FlatLabelStyles
    {
        Normal,
        Description,
        Subtitle,
        Title,
        Title2,
        BarCaption,
        BarText,
        Custom
    }
}

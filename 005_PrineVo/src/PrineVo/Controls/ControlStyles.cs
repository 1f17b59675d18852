/*
 * Enums choosing card layout, date range focus, menu position, fill, label style, theme, colour
 * style and text box border for the flat custom controls.
 */
namespace PrineVo.Controls
{
    public enum CardLayoutMode
    {
        SingleRow, MultiRow
    }

    public enum DateRangeCalendarFocus
    {
        Start, End
    }

    public enum FlatContextMenuPosition
    {
        TopRight, BottomRight, LeftTop, LeftBottom
    }

    public enum FlatFillStyle
    {
        Glass, Solid
    }

    public enum FlatLabelStyles
    {
        Normal, Description, Subtitle, Title, Title2,
        BarCaption, BarText, Custom
    }

    public enum FlatTheme
    {
        Light, Dark
    }

    /// <summary>
    /// Nineteen colour styles; members take default values from 0 in declaration order, so
    /// reordering changes each member's number.
    /// </summary>
    public enum FlatThemeStyle
    {
        Black, Purple, Blue, Pink, Violet, Indigo, Orange, Teal, Bronze, Mint,
        Axolotl, FireOpal, Forest, Lisianthus, Neptune, Petunia, Sky, Spinel, Supernova
    }

    public enum TextBoxBorderStyle
    {
        MatteBorder, FlaringBorder, MatteLine, FlaringLine
    }
}

/*
 * Display enums for flat controls: single-row or multi-row card layout, a light or dark theme, and
 * a named colour style.
 */
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public enum CardLayoutMode
    {
        SingleRow,
        MultiRow
    }
    public enum FlatTheme
    {
        Light,
        Dark
    }
    public enum FlatThemeStyle
    {
        Black,
        Purple,
        Blue,
        Pink,
        Violet,
        Indigo,
        Orange,
        Teal,
        Bronze,
        Mint,
        Axolotl,
        FireOpal,
        Forest,
        Lisianthus,
        Neptune,
        Petunia,
        Sky,
        Spinel,
        Supernova,
    }
}

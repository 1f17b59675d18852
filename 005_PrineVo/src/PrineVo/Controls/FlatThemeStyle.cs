/*
 * Accent colour palettes for flat controls, stored by implicit integer value.
 */
namespace PrineVo.Controls
{
    /// <summary>
    /// Implicit values from 0; Black (0) is the default.
    /// </summary>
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
        Ruby,
        /// <summary>
        /// White is the last member, at 20; adding a member before it shifts every later value.
        /// </summary>
        White
    }
}

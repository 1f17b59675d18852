/*
 * Theme settings: a light or dark mode, plus ten named styles.
 */
namespace PrineVo.Settings
{
    public enum FlatTheme
    {
        /// <summary>
        /// Light is the zero value, so it is the default FlatTheme.
        /// </summary>
        Light,
        Dark
    }

    public enum FlatThemeStyle
    {
        Axolotl,
        FireOpal,
        Forest,
        Lisianthus,
        Neptune,
        Petunia,
        Ruby,
        Sky,
        Spinel,
        Supernova
    }
}

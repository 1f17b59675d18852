namespace PrineVo.Controls
{
    /// <summary>
    /// Twenty implicit values, 0 to 19; Black (0) is the default.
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
        Ruby
    }
}

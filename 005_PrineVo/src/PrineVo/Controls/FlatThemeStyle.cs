namespace PrineVo.Controls
{
    /// <summary>
    /// Nineteen implicit values, 0 to 18; Black (0) is the default.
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
        Supernova
    }
}

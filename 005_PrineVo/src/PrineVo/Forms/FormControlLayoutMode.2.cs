namespace PrineVo.Forms
{
    /// <summary>
    /// Auto is 0 and therefore the default layout mode.
    /// </summary>
    public enum FormControlLayoutMode
    {
        Auto = 0,
        Designer = 1,
        DeclaredPanels = 2
    }
}

namespace PrineVo.Forms
{
    /// <summary>
    /// Auto is 0 and therefore the default layout mode.
    /// </summary>
    public enum FormControlLayoutMode
    {
        Auto = 0,
        Designer = 1,
        DeclaredPanels = 2,
        /// <summary>Fields declared on the two top sides (FieldTLeft / FieldTRight).</summary>
        TwoSides = DeclaredPanels,
        /// <summary>Designer layout in the office style; handled like Auto.</summary>
        Office1 = 3
    }
}

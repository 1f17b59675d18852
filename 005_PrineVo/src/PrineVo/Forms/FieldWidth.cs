namespace PrineVo.Forms
{
    /// <summary>
    /// na (0) is the default, and custom is 5.
    /// </summary>
    public enum FieldWidth { na, half, full, oneThird, twoThird, custom, Half = half, Full = full, Double = full }
}

namespace PrineVo.Forms
{
    /// <summary>
    /// na (0) is the default, and custom is 5.
    /// </summary>
    public enum FieldWidth { na, half, full, oneThird, twoThird, custom, Half = half, Full = full, Double = full,
        // names the forms use: the first of each pair is the narrow width, the second the wide one
        Single = half, One = half, Two = full, _2 = full, W1 = half, W2 = full, W100 = half, W200 = full,
        Normal1 = half, Normal2 = full, Columns_1 = half, Columns_2 = full, Normal = half, Wide = full,
        xLarge = half, XXLarge = full, Third = oneThird,
        Small, Mini, Narrow, Long, x2, x3, Col3, Col4, Auto }
}

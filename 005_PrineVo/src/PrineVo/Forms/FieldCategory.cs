/*
 * Form panel slots for fields, with many aliases that share each slot's value. Since aliases are
 * equal, comparisons and switches treat them as one, and ToString on such a value may return any
 * of its names.
 */
namespace PrineVo.Forms
{
    /// <summary>
    /// Base values: na 0, viewOnly 1, topLeft 2, topRight 3, bottomLeft 4, bottomRight 5, footer 6,
    /// footerLeft 7.
    /// </summary>
    public enum FieldCategory { na, viewOnly, topLeft, topRight, bottomLeft, bottomRight, footer, footerLeft,
        // names the forms use in GetPanels() and field settings, by the panel they stand for
        TLeft = topLeft, T_Left = topLeft, TopLeft = topLeft, topLeftPanel = topLeft, InfoTLeft = topLeft, FieldTLeft = topLeft,
        TRight = topRight, T_Right = topRight, TopRight = topRight, topRightPanel = topRight, InfoTRight = topRight, FieldTRight = topRight,
        BLeft = bottomLeft, B_Left = bottomLeft, BottomLeft = bottomLeft, Bottom_Left = bottomLeft, bottomLeftPanel = bottomLeft, InfoBLeft = bottomLeft, FieldBLeft = bottomLeft,
        BRight = bottomRight, B_Right = bottomRight, BottomRight = bottomRight, Bottom_Right = bottomRight, bottomRightPanel = bottomRight, InfoBRight = bottomRight, FieldBRight = bottomRight,
        Footer = footer,
        Left = topLeft, Right = topRight, Top = topLeft, Bottom = bottomLeft, CenterLeft = topLeft, CenterRight = topRight,
        LeftPanel = topLeft, RightPanel = topRight, LinePanel = bottomLeft, TopRightPanel = bottomRight,
        General = topLeft, BottomOnlyRight = topRight, Master = topLeft, Info = topRight, More = topLeft, MoreInfo = bottomLeft, MoreInfoRight = bottomRight,
        A = topLeft, B = topRight, E = bottomLeft, F = bottomRight, Extra = bottomRight,
        InfoCategory = topLeft, InfoCategory2 = topRight, InfoCategory3 = bottomLeft, InfoCategory4 = bottomRight,
        Parameter = topLeft, InfoMain = topRight, InfoMore = bottomLeft, Grid = bottomRight,
        /// <summary>
        /// Barcode has no initializer, so it takes the previous member plus one: Grid is
        /// bottomRight (5), so Barcode is 6, the same value as footer.
        /// </summary>
        Barcode }
}

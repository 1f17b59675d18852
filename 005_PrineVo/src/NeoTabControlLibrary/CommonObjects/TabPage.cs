namespace NeoTabControlLibrary.CommonObjects
{

    /// <summary>
    /// The style of the items
    /// </summary>
    public enum TabPageItemStyle
    {
        /// <summary>
        /// Values run 0 to 6 in this order; changing them shifts what stored numbers mean.
        /// </summary>
        OnlyText = 0,
        TextAnd16x16_Image = 1,
        TextAnd32x32_Image = 2,
        TextAnd48x48_Image = 3,
        Only16x16_Image = 4,
        Only32x32_Image = 5,
        Only48x48_Image = 6
    }

    /// <summary>
    /// The Layout of the items
    /// </summary>
    public enum TabPageLayout
    {
        /// <summary>
        /// Values run clockwise from Top, 0 to 3.
        /// </summary>
        Top = 0,
        Left = 1,
        Bottom = 2,
        Right = 3
    }
}

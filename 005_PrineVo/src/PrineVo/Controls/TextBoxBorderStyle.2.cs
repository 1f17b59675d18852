namespace PrineVo.Controls
{
    /// <summary>
    /// MatteBorder is 0 and the default; members take 0 to 3 in declared order.
    /// </summary>
    public enum TextBoxBorderStyle
    {
        /// <summary>
        /// MatteBorder
        /// </summary>
        MatteBorder,
        /// <summary>
        /// FlaringBorder
        /// </summary>
        FlaringBorder,
        /// <summary>
        /// MatteLine
        /// </summary>
        MatteLine,
        /// <summary>
        /// FlaringLine
        /// </summary>
        FlaringLine,
    }
}

namespace PrineVo
{
    /// <summary>
    /// Defines how corner border is drawn.
    /// </summary>
    public enum SydaraPictureBoxBorderType
    {
        /// <summary>
        /// Sharp borders.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Rounded borders.
        /// </summary>
        Rounded = 1,
    }
}

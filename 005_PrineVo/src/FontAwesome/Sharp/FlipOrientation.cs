namespace FontAwesome.Sharp
{
    /// <summary>
    /// Normal is 0, so the default is no flip.
    /// </summary>
    public enum FlipOrientation
    {
        /// <summary>
        /// No flip.
        /// </summary>
        Normal,
        /// <summary>
        /// Horizontal flip.
        /// </summary>
        Horizontal,
        /// <summary>
        /// Vertical flip.
        /// </summary>
        Vertical
    }
}

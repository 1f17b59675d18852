namespace NeoTabControlLibrary.CommonObjects
{

    /// <summary>
    /// State of a button
    /// </summary>
    public enum ButtonState
    {
        /// <summary>
        /// Hover is 0, so a default value reads as Hover, not Normal.
        /// </summary>
        Hover = 0,
        Normal = 1,
        Pressed = 2,
        Disabled = 3
    }
}

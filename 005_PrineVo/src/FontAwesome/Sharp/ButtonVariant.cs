namespace FontAwesome.Sharp
{
    /// <summary>
    /// Set style cho nút dong bo.
    /// Auto tu nhan dien den EditButton
    /// </summary>
    public enum ButtonVariant
    {
        /// <summary>
        /// Classic is 0, so an unset variant is Classic, not Auto.
        /// </summary>
        Classic,
        Auto,
        Primary,
        Outline,
        Neutral,
        Danger,
        Ghost,
        Secondary,
        Tertiary,
        Plain,
        Subtle,
        Borderless,
        Chip,
        Outlined,
        DangerOutline,
        BorderedCopy,
        Normal,
        Default,
        Solid,
        TonalFilled,
        Soft,
        Light,
        Mint,
        Info,
        Success,
        Warning,
        WarnSoft
    }
}

namespace PrineVo
{
    public static partial class SydaraTheme
    {
        /// <summary>
        /// The same colour as a WPF colour (for the WPF chart hosts), with the given alpha in
        /// place of the colour's own. Needs the PresentationCore reference.
        /// </summary>
        public static System.Windows.Media.Color ToWpf(System.Drawing.Color color, byte alpha = 255)
        {
            return System.Windows.Media.Color.FromArgb(alpha, color.R, color.G, color.B);
        }
    }
}

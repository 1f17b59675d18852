using System.Drawing;

namespace PrineVo.Home.Services
{
    /// <summary>
    /// Home subset of the application theme colors. Kept as a facade over
    /// <see cref="SydaraTheme"/> so the Home framework's public API stays
    /// source-compatible with existing widget code.
    /// </summary>
    public static class HomeTheme
    {
        public static Color PrimaryColor        { get { return SydaraTheme.Primary; } }

        /// <summary>
        /// Delegates to SydaraTheme.BlendWithWhite, so the meaning and valid range of opacity are
        /// whatever that method accepts.
        /// </summary>
        public static Color BlendWithWhite(Color c, double opacity)
        {
            return SydaraTheme.BlendWithWhite(c, opacity);
        }

        public static Color LightHoverBg        { get { return SydaraTheme.LightHoverBg; } }
        public static Color SoftBadgeBg         { get { return SydaraTheme.SoftBadgeBg;  } }

        public static Color DarkActiveColor     { get { return SydaraTheme.DarkActive; } }
    }
}

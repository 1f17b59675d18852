using System;
using System.Drawing;

namespace PrineVo.Controls
{
    /// <summary>
    /// Shades of the flat theme's colours. Lighten mixes a colour toward white and Darken toward
    /// black by the given percentage (0 keeps the colour, 100 gives white / black); alpha is kept.
    /// The other names are the spellings the theme code uses for the same two operations:
    /// FromRGB, GetColorBright and gegeagge lighten (light-theme tints, brighter text), hgfhfg and
    /// GetColorBrighter darken (dark-theme shades).
    /// </summary>
    public static class ColorsConverter
    {
        public static Color Lighten(Color color, int percent)
        {
            return Mix(color, Color.White, percent);
        }

        public static Color Darken(Color color, int percent)
        {
            return Mix(color, Color.Black, percent);
        }

        /// <summary>Tint of color toward white by percent.</summary>
        public static Color FromRGB(Color color, int percent) => Lighten(color, percent);

        public static Color GetColorBright(Color color, int percent) => Lighten(color, percent);

        public static Color GetColorBrighter(Color color, int percent) => Darken(color, percent);

        public static Color gegeagge(Color color, int percent) => Lighten(color, percent);

        public static Color hgfhfg(Color color, int percent) => Darken(color, percent);

        static Color Mix(Color color, Color target, int percent)
        {
            double t = Math.Max(0, Math.Min(100, percent)) / 100.0;
            int Channel(int from, int to) => (int)Math.Round(from + (to - from) * t);
            return Color.FromArgb(color.A, Channel(color.R, target.R), Channel(color.G, target.G), Channel(color.B, target.B));
        }
    }
}

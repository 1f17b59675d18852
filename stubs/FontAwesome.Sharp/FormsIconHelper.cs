// Stand-in for FontAwesome.Sharp's FormsIconHelper (WinForms side): font lookup and icon bitmaps.
// The icon font is not available here, so every icon bitmap is a transparent placeholder of the
// requested size, and every icon maps to the same fallback font family.
using System;
using System.Drawing;

namespace FontAwesome.Sharp
{
    public static class FormsIconHelper
    {
        public const int DefaultSize = 48;

        private static readonly object Sync = new object();
        private static FontFamily _fallbackFamily;
        private static bool _fallbackTried;

        public static FontFamily FontFamilyFor(IconChar iconChar)
        {
            return FontFamilyFor(iconChar, IconFont.Auto);
        }

        /// <summary>
        /// The family an icon would be drawn with. Without the icon font this is the generic
        /// sans-serif family, or null when the machine has no font at all.
        /// </summary>
        public static FontFamily FontFamilyFor(IconChar iconChar, IconFont iconFont)
        {
            lock (Sync)
            {
                if (!_fallbackTried)
                {
                    _fallbackTried = true;
                    try { _fallbackFamily = FontFamily.GenericSansSerif; }
                    catch (Exception) { _fallbackFamily = null; }
                }
                return _fallbackFamily;
            }
        }

        public static Bitmap ToBitmap(this IconChar icon, Color iconColor, int iconSize = DefaultSize,
            double rotation = 0.0, Enum flip = null)
        {
            return ToBitmap(icon, IconFont.Auto, iconSize, iconColor, rotation, flip);
        }

        /// <summary>
        /// A transparent bitmap of iconSize x iconSize (at least 1 x 1). flip takes the program's
        /// FlipOrientation value (Normal, Horizontal or Vertical); on a blank glyph neither the
        /// flip nor the rotation changes any pixel.
        /// </summary>
        public static Bitmap ToBitmap(this IconChar icon, IconFont iconFont, int iconSize, Color iconColor,
            double rotation = 0.0, Enum flip = null)
        {
            return Placeholder(iconSize);
        }

        /// <summary>The image of an icon control: null when no icon is set, else the placeholder.</summary>
        internal static Bitmap ImageFor(int iconValue, int iconSize)
        {
            return iconValue == 0 ? null : Placeholder(iconSize);
        }

        private static Bitmap Placeholder(int iconSize)
        {
            int size = Math.Max(1, iconSize);
            var bitmap = new Bitmap(size, size, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.Transparent);
            }
            return bitmap;
        }
    }
}

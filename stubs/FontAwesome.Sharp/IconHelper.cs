// Stand-in for FontAwesome.Sharp's IconHelper (WPF side), used by the program's vendored WPF markup
// classes (IconSource, ToText, ToGeometry, IconToImageConverter). The icon font is not available:
// image sources are transparent placeholders of the requested size, and each icon is given a
// Private Use Area character (U+E000 + its IconChar value) as its text.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace FontAwesome.Sharp
{
    public static class IconHelper
    {
        public const int DefaultSize = 48;

        private const int PrivateUseAreaStart = 0xE000;

        public static readonly Brush DefaultBrush = CreateDefaultBrush();

        private static Brush CreateDefaultBrush()
        {
            var brush = new SolidColorBrush(Colors.Black);
            brush.Freeze();
            return brush;
        }

        public static string ToChar<TEnum>(this TEnum icon) where TEnum : struct, IConvertible
        {
            return char.ConvertFromUtf32(PrivateUseAreaStart + icon.ToInt32(null));
        }

        public static Typeface TypefaceFor(IconChar iconChar, IconFont iconFont)
        {
            FontWeight weight = iconFont == IconFont.Solid ? FontWeights.Black : FontWeights.Normal;
            return new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, weight, FontStretches.Normal);
        }

        /// <summary>A transparent size x size image (at least 1 x 1); null for IconChar.None.</summary>
        public static ImageSource ToImageSource(this IconChar icon, IconFont iconFont, Brush foregroundBrush = null,
            double size = DefaultSize)
        {
            if (icon == IconChar.None) return null;
            int px = Math.Max(1, (int)Math.Round(size));
            int stride = px * 4;
            var source = BitmapSource.Create(px, px, 96, 96, PixelFormats.Pbgra32, null, new byte[stride * px], stride);
            source.Freeze();
            return source;
        }
    }
}

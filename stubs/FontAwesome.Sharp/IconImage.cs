// Stand-in for FontAwesome.Sharp's IconImage (WPF): an Image whose Source is the icon (a transparent
// placeholder here), rebuilt when Icon, IconFont or Foreground change.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace FontAwesome.Sharp
{
    /// <summary>
    /// Rebuilds Source whenever Icon, IconFont or Foreground changes; in this stub Source is a
    /// transparent 48-pixel square, or null for IconChar.None, instead of the drawn glyph.
    /// </summary>
    public class IconImage : Image
    {
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon), typeof(IconChar), typeof(IconImage),
            new PropertyMetadata(IconChar.None, (d, e) => ((IconImage)d).UpdateSource()));

        public static readonly DependencyProperty IconFontProperty = DependencyProperty.Register(
            nameof(IconFont), typeof(IconFont), typeof(IconImage),
            new PropertyMetadata(IconFont.Auto, (d, e) => ((IconImage)d).UpdateSource()));

        public static readonly DependencyProperty ForegroundProperty = DependencyProperty.Register(
            nameof(Foreground), typeof(Brush), typeof(IconImage),
            new PropertyMetadata(IconHelper.DefaultBrush, (d, e) => ((IconImage)d).UpdateSource()));

        public IconChar Icon
        {
            get => (IconChar)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public IconFont IconFont
        {
            get => (IconFont)GetValue(IconFontProperty);
            set => SetValue(IconFontProperty, value);
        }

        public Brush Foreground
        {
            get => (Brush)GetValue(ForegroundProperty);
            set => SetValue(ForegroundProperty, value);
        }

        private void UpdateSource()
        {
            Source = Icon.ToImageSource(IconFont, Foreground, IconHelper.DefaultSize);
        }
    }
}

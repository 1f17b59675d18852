/*
 * Binding converter that builds a new IconImage element for every bound IconChar and copies the
 * converter's font into it. It applies the brush and style only when they are set, so unset ones
 * keep the IconImage defaults. Converting back always yields null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace FontAwesome.Sharp
{
    [ValueConversion(typeof(IconChar), typeof(Image))]
    public class IconToImageConverter : IValueConverter, IHaveIconFont
    {
        public IconFont IconFont { get; set; } = IconFont.Auto;

        public Brush Foreground { get; set; }

        public Style ImageStyle { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The direct cast throws when the bound value is null or is not a boxed IconChar.
            var icon = (IconChar) value;
            var iconImage = new IconImage {Icon = icon, IconFont = IconFont};
            if (Foreground != null) iconImage.Foreground = Foreground;

            if (ImageStyle != null) iconImage.Style = ImageStyle;

            return iconImage;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}

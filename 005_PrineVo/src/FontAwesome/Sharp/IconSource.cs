/*
 * Markup extension that renders an IconChar as an ImageSource, adding a font choice to the
 * inherited foreground and size settings; each effective change to any of them redraws the image
 * through IconHelper.ToImageSource.
 */
using System;
using System.Windows.Media;
using System.Windows.Markup;

namespace FontAwesome.Sharp
{
    public class IconSource : IconSourceBase<IconChar>, IHaveIconFont
    {
        private IconFont _iconFont = IconFont.Auto;

        public IconSource(IconChar icon) : base(icon)
        {
        }

        protected override void UpdateImageSource()
        {
            ImageSource = IconHelper.ToImageSource(Icon, IconFont, Foreground, Size);
        }

        public IconFont IconFont
        {
            get => _iconFont;
            set
            {
                if (_iconFont.Equals(value)) return;

                _iconFont = value;
                UpdateImageSource();
            }
        }
    }
}

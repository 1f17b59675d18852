/*
 * Base for markup extensions that give XAML an image drawn from an icon enum value. The
 * constructor and every setter call the derived UpdateImageSource, which stores its result in
 * ImageSource. ProvideValue only returns whatever was last stored there.
 */
using System;
using System.Windows.Media;
using System.Windows.Markup;

namespace FontAwesome.Sharp
{
    [MarkupExtensionReturnType(typeof(ImageSource))]
    public abstract class IconSourceBase<TEnum> : MarkupExtension
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        protected readonly TEnum Icon;
        protected ImageSource ImageSource;

        protected IconSourceBase(TEnum icon)
        {
            Icon = icon;
            // This runs before any derived constructor body, so the first image uses the default
            // brush and size plus any derived field initializers.
            UpdateImageSource();
        }

        protected abstract void UpdateImageSource();

        private Brush _foreground = IconHelper.DefaultBrush;

        public Brush Foreground
        {
            get => _foreground;
            set
            {
                if (_foreground.Equals(value)) return;

                _foreground = value;
                UpdateImageSource();
            }
        }

        private double _size = 22.0;

        public double Size
        {
            get => _size;
            set
            {
                // Changes under half a unit are ignored. For example, 22.0 to 22.4 keeps the old
                // image, while 22.0 to 22.5 redraws it.
                if (Math.Abs(_size - value) < 0.5) return;

                _size = value;
                UpdateImageSource();
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ImageSource;
        }
    }
}

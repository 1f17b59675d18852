// Stand-in for FontAwesome.Sharp's ToGeometryBase<TEnum> (WPF markup extension), the base of the
// program's vendored ToGeometry. It provides the icon's outline geometry; without the icon font
// there is no outline, so the geometry is empty.
using System;
using System.Windows.Markup;
using System.Windows.Media;

namespace FontAwesome.Sharp
{
    [MarkupExtensionReturnType(typeof(Geometry))]
    public abstract class ToGeometryBase<TEnum> : MarkupExtension
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        protected readonly TEnum Icon;
        protected Geometry Geometry = Geometry.Empty;
        protected Typeface Typeface;

        protected ToGeometryBase(TEnum icon)
        {
            Icon = icon;
            UpdateGeometry();
        }

        protected abstract Typeface TypefaceFor(TEnum icon);

        protected void UpdateGeometry()
        {
            Typeface = TypefaceFor(Icon);
            Geometry = Geometry.Empty;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Geometry;
        }
    }
}

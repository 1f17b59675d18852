/*
 * Markup extension that converts an icon enum value to its character string once, in the
 * constructor through IconHelper.ToChar, and returns that same cached string on every
 * ProvideValue.
 */
using System;
using System.Windows.Markup;

namespace FontAwesome.Sharp
{
    [MarkupExtensionReturnType(typeof(string))]
    public class ToTextBase<TEnum> : MarkupExtension
        where TEnum : struct, IConvertible, IComparable, IFormattable
    {
        private readonly string _text;

        public ToTextBase(TEnum icon)
        {
            _text = IconHelper.ToChar(icon);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return _text;
        }
    }
}

/*
 * Wraps a caller-supplied function as an IFormattable, so formatting the object runs that function
 * on the format string and optionally the provider.
 */
using System;

namespace SmartFormat.Utilities
{
        public class FormatDelegate : IFormattable
        {
            readonly Func<string, string> getFormat1;
            readonly Func<string, IFormatProvider, string> getFormat2;

            public FormatDelegate(Func<string, string> getFormat)
            {
                getFormat1 = getFormat;
            }

            public FormatDelegate(Func<string, IFormatProvider, string> getFormat)
            {
                getFormat2 = getFormat;
            }

            public string ToString(string format, IFormatProvider formatProvider)
            {
                // Each constructor sets only one delegate; the one-argument form never sees the
                // provider.
                return getFormat1 != null ? getFormat1(format) : getFormat2(format, formatProvider);
            }
        }
}

/*
 * Formats doubles for display as whole numbers with thousands separators.
 */
namespace Sydara.Analytics.Dashboard
{
    public static class NumUtils
    {
        public static string FormatNumber(this double num)
        {
            // Uses the current culture; in en-US, 1234.6 gives "1,235" and 0 gives "0".
            return string.Format("{0:#,###0}", num);
        }
    }
}

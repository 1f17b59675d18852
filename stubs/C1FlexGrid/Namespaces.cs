// Stand-in for C1.Win.C1FlexGrid (outside grid library): the further namespaces the program names in
// using directives (C1.Win.C1FlexGrid.Util, C1.Win.C1FlexGrid.Classic, C1.Win.FlexGrid). The program takes
// no types from them; each holds one small type so that the namespace exists.
namespace C1.Win.C1FlexGrid.Util
{
    /// <summary>Helpers of the Util namespace: text for a value with a .NET format string.</summary>
    public static class StringUtil
    {
        public static string Format(object value, string format)
            => value is System.IFormattable f && !string.IsNullOrEmpty(format) ? f.ToString(format, System.Globalization.CultureInfo.CurrentCulture) : System.Convert.ToString(value);
    }
}

namespace C1.Win.C1FlexGrid.Classic
{
    /// <summary>The "classic" (VSFlexGrid-style) grid: the same control here.</summary>
    public class C1FlexGridClassic : C1.Win.C1FlexGrid.C1FlexGrid { }
}

namespace C1.Win.FlexGrid
{
    /// <summary>The newer namespace of the same grid: the same control here.</summary>
    public class FlexGrid : C1.Win.C1FlexGrid.C1FlexGrid { }
}

/*
 * Formats chart values as text, returning an empty string for zero or negative values.
 */
using static TalriRo.NumUtils;
using LiveCharts;

namespace Sydara.Analytics.Charts;

public static class Formatters
{
    public static string FormatChartPoint(ChartPoint point)
    {
        return FormatTien(point.Y);
    }

    public static string FormatTien(double point)
    {
        if (point <= 0)
        {
            return "";
        }

        if (point < 1000000)
        {
            // For example, 500000 gives FormatNumber(5) followed by " trăm".
            return FormatNumber(point / 100000) + " trăm"; // vẫn để number format
        }

        // For example, 2500000 gives FormatNumber(2.5) followed by " triệu".
        return FormatNumber(point / 1000000) + " triệu";
    }

    public static string FormatSo(double point)
    {
        return point <= 0 ? "" : FormatNumber(point) ?? "";
    }
}

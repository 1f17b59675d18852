using System;
using TalriRo;

namespace PrineVo
{
    /// <summary>
    /// The cell reads called on the grid itself, g.GetDouble("GiaBan", row) and g.GetDateTime("NgayLap"),
    /// in the same way as CoreCols' column-first forms ("GiaBan".GetDouble(g, row)), which they call.
    /// </summary>
    public static class GridDataReadForms
    {
        public static double GetDouble(this IGridData g, string col, int row) => col.GetDouble(g, row);

        public static DateTime GetDateTime(this IGridData g, string col) => col.GetDateTime(g);
    }
}

using System;
using TalriRo;

namespace PrineVo
{
    /// <summary>
    /// The cell reads called on the grid itself, g.GetDouble("GiaBan", row) and g.GetDateTime("NgayLap"),
    /// read as CoreCols' column-first forms read them, and SumGrid over the data rows of any grid
    /// (DataUtil.SumGrid takes an AdaGrid only).
    /// </summary>
    public static class GridDataReadForms
    {
        public static double GetDouble(this IGridData g, string col, int row) => g.GetValue(row, col).ToDouble();

        public static DateTime GetDateTime(this IGridData g, string col) => g.GetValue(col).ToDateTime();

        /// <summary>The current row's cell as text, as GetValueString reads it.</summary>
        public static string GetString(this IGridData g, string col) => g.GetValueString(col);

        /// <summary>Sum of a column over the data rows (group/subtotal rows are not data rows).</summary>
        public static double SumGrid(this IGridData g, string colName)
        {
            double s = 0d;
            for (int r = g.FirstDataRow; r < g.RowCount; r++)
            {
                if (g.IsDataRow(r)) s += g.GetValue(r, colName).ToDouble();
            }
            return s;
        }
    }
}

using System.Collections.Generic;

namespace PrineVo
{
    /// <summary>
    /// Registers a system formula of a column on a grid view name (or on several), written as
    /// gridName.SystemExpr(col, expr, triggerCols...); forwards to GridExpr.SystemExpr.
    /// </summary>
    public static class GridExprExtensions
    {
        public static void SystemExpr(this string gridName, string colName, string expr, params string[] triggerOnCols)
            => GridExpr.SystemExpr(gridName, colName, expr, triggerOnCols);

        public static void SystemExpr(this List<string> gridNames, string colName, string expr, params string[] triggerOnCols)
            => GridExpr.SystemExpr(gridNames, colName, expr, triggerOnCols);
    }
}

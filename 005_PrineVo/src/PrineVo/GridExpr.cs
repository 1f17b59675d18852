/*
 * Tracks which grid columns are computed from others, so that an edit to one cell can report the
 * dependent columns to refresh. Expressions come from the column views passed to WithExprs and
 * from a static registry filled per grid name by SystemExpr, which WithExprs merges in after the
 * views. Row functions registered with SystemExpression take a row and a column name and return
 * more trigger columns. GetExprCols runs every row function and widens the dependency search with
 * their results.
 */
using PrineVo.Controls.Grid;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrineVo
{
    public class GridExpr
    {
        /// <summary>
        /// Shared by every GridExpr instance: grid name to a map of column name to expression.
        /// Registrations must come before WithExprs reads a grid.
        /// </summary>
        private static HashMap<Dictionary<string, ColExpression>> SYSTEM_EXPR = new HashMap<Dictionary<string, ColExpression>>();
        internal HashMap<Func<object, string, HashSet<string>>> RowFuncCache = new HashMap<Func<object, string, HashSet<string>>>();
        internal HashMap<ColExpression> ExpressionCache = new HashMap<ColExpression>();

        /// <summary>
        /// Registers one expression on each listed grid, with the same body as the single-grid
        /// overload.
        /// </summary>
        public static void SystemExpr(List<string> gridNames, string colName, string expr, params string[] triggerOnCols)
        {
            gridNames.ForEach(gridName =>
            {
                Dictionary<string, ColExpression> exprs = null;
                if (!SYSTEM_EXPR.Exists(gridName))
                {
                    exprs = new Dictionary<string, ColExpression>();
                    SYSTEM_EXPR.AddOrUpdate(gridName, exprs);
                }
                else
                {
                    exprs = SYSTEM_EXPR.Get(gridName);
                }
                // An empty expr still creates the grid's map, but leaves any expression already
                // registered for colName in place.
                if (!string.IsNullOrEmpty(expr))
                {
                    exprs[colName] = new ColExpression { Expression = expr, ExpressionOnCols = new List<string>(triggerOnCols) };
                }
            });
        }

        public static void SystemExpr(string gridName, string colName, string expr, params string[] triggerOnCols)
        {
            Dictionary<string, ColExpression> exprs = null;
            if (!SYSTEM_EXPR.Exists(gridName))
            {
                exprs = new Dictionary<string, ColExpression>();
                SYSTEM_EXPR.AddOrUpdate(gridName, exprs);
            }
            else
            {
                exprs = SYSTEM_EXPR.Get(gridName);
            }
            if (!string.IsNullOrEmpty(expr))
            {
                exprs[colName] = new ColExpression { Expression = expr, ExpressionOnCols = new List<string>(triggerOnCols) };
            }
        }

        public static Dictionary<string, ColExpression> GetExprs(string gridName)
        {
            var exprs = SYSTEM_EXPR.Get(gridName);
            return exprs == null ? new Dictionary<string, ColExpression>() : exprs;
        }
        public bool HasExpressionCols { get => !ExpressionCache.IsEmpty; }
        public bool HasExpressionCol(string colName)
        {
            return ExpressionCache.Exists(colName);
        }
        public void WithExprs(string gridName, List<ColView> cols)
        {
            cols.ForEach(col =>
            {
                // A column that already has a row function gets no cached expression from its
                // view.
                if (!string.IsNullOrEmpty(col.Expression) && !RowFuncCache.Exists(col.ColName))
                {
                    ExpressionCache.AddOrUpdate(col.ColName, new ColExpression { Expression = col.Expression, ExpressionOnCols = col.ExpressionOnCols });
                }
            });
            // Registry entries are written after the view expressions, so they are the last
            // written for a shared column name.
            var sysExpr = GetExprs(gridName);
            if (sysExpr != null)
            {
                foreach (var kp in sysExpr)
                {
                    ExpressionCache.AddOrUpdate(kp.Key, kp.Value);
                }
            }
        }

        /// <summary>
        /// Suppose a row function returns {"SoLuong"} and ThanhTien's expression contains SoLuong.
        /// Editing DonGia then also returns ThanhTien, as if SoLuong had been edited. The edited
        /// column is never in the result.
        /// </summary>
        public List<string> GetExprCols(object row, string currentCol)
        {
            List<string> cols = new List<string>();
            foreach (var kp in RowFuncCache.Entries)
            {
                var sub = kp.Value.Invoke(row, currentCol);
                cols.AddRange(sub);
            }

            if (cols.Count <= 0)
            {
                return ExpressionCache.Entries.Where(c => !c.Key.Equals(currentCol)).Where(c => c.Value.Contains(currentCol)).Select(c => c.Key).ToList();
            }
            return ExpressionCache.Entries.Where(c => !c.Key.Equals(currentCol)).Where(c => c.Value.Contains(currentCol) || cols.Any(sc => c.Value.Contains(sc))).Select(c => c.Key).ToList();
        }

      
        public string GetExpr(string colName)
        {
            return ExpressionCache.Get(colName)?.Expression;
        }

        public bool HasRowFunc(string colName)
        {
            return RowFuncCache.Exists(colName);
        }

        /// <summary>
        /// Returns null when no function is registered for colName.
        /// </summary>
        public HashSet<string> ApplyRowFunc(object row, string colName)
        {
            RowFuncCache.TryGet(colName, out Func<object, string, HashSet<string>> func);
            return func?.Invoke(row, colName);
        }
        /// <summary>
        /// Func(rowData,thisColName): triggerCols
        /// </summary>
        public GridExpr SystemExpression(string colName, Func<object, string, HashSet<string>> func, params string[] triggerCols)
        {
            // Only the first function registered for a column is kept; later calls for that column
            // change nothing.
            if (!RowFuncCache.Exists(colName))
            {
                RowFuncCache.AddOrUpdate(colName, func);
            }
            return this;
        }
    }
}

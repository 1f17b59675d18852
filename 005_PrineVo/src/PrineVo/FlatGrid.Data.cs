/*
 * Holds FlatGrid's data-side work: writing values into the bound DataRow or virtual source,
 * joining column values, column formulas, footer totals, columns built from the data source, data
 * errors, row numbers, arrow keys while editing and a loading overlay. SetValue converts through
 * WriteDataRowValue. EvalOn finds the formula columns that depend on a changed column
 * breadth-first, orders them and hands each to EvalCore, which runs a row function or
 * TryComputeExpression and writes back through IFlatRowAccess. That interface lets one formula
 * path serve both DataRow-backed rows and unbound cell rows. The formulas share expressionCache,
 * rowFuncCache and the evalDepth counter, and the totals read aggCols through ShownValues.
 * OnDataSourceChanged adds the missing columns and reapplies the check layout before it attaches
 * the ListChanged handler that keeps the footer current.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using PrineVo.Controls.Grid;

namespace PrineVo
{
    // Values, column formulas, totals, columns from the data source, loading overlay and the
    // editing-control key hook of FlatGrid.
    public partial class FlatGrid
    {
        /// <summary>Lookup key (registry key or type) → whether its lookup has a KeyDown trigger.</summary>
        private static readonly ConcurrentDictionary<string, bool> lookupKeyDownCache =
            new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Created by the first ShowLoading and kept as a child control; HideLoading only hides it,
        /// so later calls reuse the same label.
        /// </summary>
        private Label loadingLabel;

        // ── Values ───────────────────────────────────────────────────────────
        /// <summary>
        /// Writes a value of a row by column name (or virtual field); a bound row gets it in its
        /// DataRow, a name that is not a grid column is written to the DataRow when it has it.
        /// </summary>
        public void SetValue(int row, string field, object value)
        {
            // An out-of-range row or an empty field is ignored; null is stored as DBNull, so
            // neither the DataRow nor the virtual source gets a plain null.
            if (row < 0 || row >= Rows.Count || string.IsNullOrEmpty(field)) return;
            object stored = value ?? DBNull.Value;

            // In virtual mode the name is tried first as a virtual field and then as a column of
            // the virtual source; when neither matches, nothing is written. Only that row is
            // repainted.
            if (IsVirtual)
            {
                string vf = VirtualFieldOf(field) ?? (virtualSource.HasColumn(field) ? field : null);
                if (vf == null) return;
                virtualSource.SetValue(row, vf, stored);
                InvalidateRow(row);
                return;
            }

            DataRow dr = GetDataRow(row);
            // A grid column writes to its DataPropertyName, e.g. SetValue(0, "Gia", 5) on a column
            // Gia bound to "DonGia" writes dr["DonGia"]; any other name is tried as a DataRow
            // column directly.
            string boundField = Columns.Contains(field) ? Columns[field].DataPropertyName : null;
            if (string.IsNullOrEmpty(boundField)) boundField = field;
            // A deleted DataRow cannot be written, so it falls through to the cell path below.
            if (dr != null && dr.RowState != DataRowState.Deleted && dr.Table.Columns.Contains(boundField))
            {
                WriteDataRowValue(dr, boundField, stored);
                // Only a name that is also a grid column has a cell to repaint.
                if (Columns.Contains(field)) InvalidateCell(Columns[field].Index, row);
                return;
            }
            // A bound column of the new-row placeholder has no record behind it, so nothing is
            // written there (Mono's cell write throws on it).
            if (Columns.Contains(field) && !(Rows[row].IsNewRow && Columns[field].IsDataBound))
                Rows[row].Cells[field].Value = stored;
        }

        /// <summary>Stores the value converted to the column type; a value that does not convert is logged.</summary>
        private void WriteDataRowValue(DataRow dr, string column, object value)
        {
            DataColumn dc = dr.Table.Columns[column];
            // Nulls, DBNull and values already of the column's type are stored as they are, with
            // no conversion.
            if (value == null || value == DBNull.Value || dc.DataType.IsInstanceOfType(value))
            {
                dr[dc] = value ?? DBNull.Value;
                return;
            }
            try
            {
                string text = value as string;
                // An empty text means "no value" and becomes DBNull, rather than failing to
                // convert to a number or date column.
                if (text != null && text.Length == 0) { dr[dc] = DBNull.Value; return; }
                // Conversion follows the current culture, so "1,5" becomes 1.5 in a double column
                // under a culture whose decimal mark is a comma.
                dr[dc] = Convert.ChangeType(value, dc.DataType, CultureInfo.CurrentCulture);
            }
            catch (Exception ex)
            {
                // A value that does not convert leaves the stored value unchanged; the caller is
                // not told, the failure is only logged.
                log.Debug("FlatGrid.SetValue {0}: {1}", column, ex.Message);
            }
        }

        /// <summary>
        /// Lazily yields, in row order, the indexes that IsDataRowIndex accepts; Rows is read at
        /// each step of the enumeration.
        /// </summary>
        private IEnumerable<int> DataRowIndexes()
        {
            for (int i = 0; i < Rows.Count; i++)
                if (IsDataRowIndex(i)) yield return i;
        }

        private List<int> ChosenRowIndexes()
        {
            var list = new List<int>();
            // GetSelectedRowIndexes reports each chosen index through the callback, in the order
            // it finds them.
            GetSelectedRowIndexes(list.Add);
            return list;
        }

        private string JoinColumnValues(IEnumerable<int> rows, string col, string separator, bool whereInSql)
        {
            // Empty values are dropped and duplicates removed, keeping the first occurrence's
            // position; comparison is case-sensitive.
            IEnumerable<string> values = rows.Select(r => GetValueString(r, col, "")).Where(s => s.Length > 0).Distinct();
            // For SQL each value is quoted with inner quotes doubled: rows A, "", A, O'Hara with
            // separator "," give 'A','O''Hara'. A null separator falls back to ";".
            if (whereInSql) values = values.Select(s => "'" + s.Replace("'", "''") + "'");
            return string.Join(separator ?? ";", values);
        }

        /// <summary>Values of a column over the ticked (Chon) or selected rows, e.g. A;B ('A','B' for SQL).</summary>
        public string colList(string col, string ktphancach = ";", bool whereinsql = false)
        {
            return JoinColumnValues(ChosenRowIndexes(), col, ktphancach, whereinsql);
        }

        /// <summary>Values of a column over all data rows.</summary>
        public string colListAll(string col, string ktphancach = ";", bool whereinsql = false)
        {
            return JoinColumnValues(DataRowIndexes(), col, ktphancach, whereinsql);
        }

        /// <summary>Number of distinct non-empty values of a column (chosen rows only when chon).</summary>
        public int CountListAll(string col, string ktphancach = ";", bool chon = false)
        {
            IEnumerable<int> rows = chon ? (IEnumerable<int>)ChosenRowIndexes() : DataRowIndexes();
            // Distinct uses case-sensitive string equality, so "a" and "A" count as two values.
            return rows.Select(r => GetValueString(r, col, "")).Where(s => s.Length > 0).Distinct().Count();
        }

        // ── Column formulas ──────────────────────────────────────────────────
        /// <summary>Sets (or with an empty text removes) the formula of a column, e.g. "SoLuong*DonGia".</summary>
        public void ColExpression(string colName, string expr)
        {
            if (string.IsNullOrEmpty(colName)) return;
            // An empty or whitespace-only expression removes the column's formula; otherwise the
            // new formula replaces any earlier one.
            if (string.IsNullOrWhiteSpace(expr)) expressionCache.Remove(colName);
            else expressionCache.AddOrUpdate(colName, new PrineVo.Controls.Grid.ColExpression { Expression = expr });
        }

        /// <summary>
        /// Registers the formulas of the layout columns and the system formulas of the grid name;
        /// a column driven by a row function keeps it.
        /// </summary>
        public void WithExprs(Form form, string gridName, List<ColView> cols)
        {
            if (cols != null)
            {
                foreach (ColView col in cols)
                {
                    if (col == null || string.IsNullOrEmpty(col.ColName) || string.IsNullOrEmpty(col.Expression)) continue;
                    // A column driven by a row function keeps it; the layout formula would never
                    // run, because EvalCore tries row functions first.
                    if (rowFuncCache.ContainsKey(col.ColName)) continue;
                    expressionCache.AddOrUpdate(col.ColName, new PrineVo.Controls.Grid.ColExpression { Expression = col.Expression, ExpressionOnCols = col.ExpressionOnCols });
                }
            }
            // The grid's system formulas are added after the layout's, so for the same column the
            // GridExpr entry is the one left registered, and these are not skipped for
            // row-function columns.
            if (!string.IsNullOrEmpty(gridName))
            {
                foreach (var kp in GridExpr.GetExprs(gridName))
                    expressionCache.AddOrUpdate(kp.Key, kp.Value);
            }
        }

        /// <summary>Func(rowData, thisColName) computes the column itself and returns the columns it changed.</summary>
        public FlatGrid SystemExpression(string colName, Func<object, string, HashSet<string>> func)
        {
            // The first registration wins: a later row function for the same column is ignored.
            // Returns the grid so calls can be chained.
            if (!string.IsNullOrEmpty(colName) && func != null && !rowFuncCache.ContainsKey(colName))
                rowFuncCache[colName] = func;
            return this;
        }

        public bool HasExpression(params string[] colNames)
        {
            // True when any of the named columns has a formula or a row function; a null array
            // gives false.
            return colNames != null && colNames.Any(c => !string.IsNullOrEmpty(c) && (expressionCache.Exists(c) || rowFuncCache.ContainsKey(c)));
        }

        public void Eval(DataGridViewRow row, string col)
        {
            // The new-row placeholder and rows not yet in the grid are skipped; a bound row is
            // evaluated on its DataRow, any other row on its cells.
            if (row == null || row.Index < 0 || row.IsNewRow) return;
            DataRow dr = GetDataRow(row.Index);
            if (dr != null) Eval(dr, col);
            else EvalCore(new FlatCellRowAccess(this, row.Index), col);
        }

        public void Eval(DataRow row, string col)
        {
            // Deleted and detached rows are skipped because their values cannot be read.
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return;
            EvalCore(new FlatDataRowAccess(this, row), col);
        }

        /// <summary>The column changed: recomputes the formula columns depending on it, dependencies first.</summary>
        public void EvalOn(DataGridViewRow row, string col)
        {
            if (row == null || row.Index < 0 || row.IsNewRow) return;
            DataRow dr = GetDataRow(row.Index);
            if (dr != null) EvalOn(dr, col);
            else EvalOnCore(new FlatCellRowAccess(this, row.Index), col);
        }

        public void EvalOn(DataRow row, string col)
        {
            if (row == null || row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached) return;
            EvalOnCore(new FlatDataRowAccess(this, row), col);
        }

        /// <summary>Computes the column itself, then the columns depending on it.</summary>
        public void EvalAll(DataGridViewRow row, string col)
        {
            // The column itself is computed first, so the columns depending on it read its new
            // value.
            Eval(row, col);
            EvalOn(row, col);
        }

        public void EvalAll(DataRow row, string col)
        {
            Eval(row, col);
            EvalOn(row, col);
        }

        private void EvalOnCore(IFlatRowAccess row, string col)
        {
            // Nothing to do without formulas or row functions.
            if (string.IsNullOrEmpty(col) || (expressionCache.IsEmpty && rowFuncCache.Count == 0)) return;
            // evalDepth counts the EvalOnCore calls in progress on this grid; once MaxEvalDepth
            // are nested a further call returns at once, so a write that leads back here cannot
            // recurse without end.
            if (evalDepth >= MaxEvalDepth) return;
            evalDepth++;
            try
            {
                // Breadth-first from the changed column finds the formula columns to compute (the
                // columns a row function reports count as changed too); each is then computed once,
                // after the columns it reads among them (two that read each other, as TienCK and
                // CK, keep the order they were found in).
                var done = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { col };
                var queue = new Queue<string>();
                queue.Enqueue(col);
                // Every row function is told which column changed; the columns it reports having
                // changed are queued as changed sources and marked done, so no formula overwrites
                // them afterwards. A function that throws is logged and its result ignored. The
                // ToList copy keeps the loop independent of later cache changes.
                foreach (var kv in rowFuncCache.ToList())
                {
                    HashSet<string> more = null;
                    try { more = kv.Value(row.Context, col); }
                    catch (Exception ex) { log.Debug("FlatGrid row function {0}: {1}", kv.Key, ex.Message); }
                    if (more == null) continue;
                    foreach (string c in more)
                        if (!string.IsNullOrEmpty(c) && done.Add(c)) queue.Enqueue(c);
                }
                var order = new List<string>();
                // Each dequeued column adds, once, every formula that mentions it, and queues that
                // formula's column so its own dependents follow. Example: SoLuong changes,
                // ThanhTien = SoLuong*DonGia and Tong = ThanhTien+Thue give order [ThanhTien,
                // Tong].
                while (queue.Count > 0)
                {
                    string changed = queue.Dequeue();
                    foreach (var kv in expressionCache.Entries.ToList())
                    {
                        if (kv.Value == null || done.Contains(kv.Key) || !kv.Value.Contains(changed)) continue;
                        done.Add(kv.Key);
                        order.Add(kv.Key);
                        queue.Enqueue(kv.Key);
                    }
                }
                // reads(a, b): a's formula mentions b, and a column never counts as reading
                // itself.
                Func<string, string, bool> reads = (a, b) => a != b && expressionCache.Get(a)?.Contains(b) == true;
                while (order.Count > 0)
                {
                    // Picks the first pending column that reads no other pending column, except
                    // one that reads it back, so a mutual pair such as TienCK and CK keeps its
                    // found order. With order [Tong, ThanhTien], ThanhTien goes first. When every
                    // column is blocked, FindIndex gives -1 and Math.Max takes index 0, so a
                    // longer cycle still progresses in found order.
                    int next = Math.Max(0, order.FindIndex(c => !order.Any(o => reads(c, o) && !reads(o, c))));
                    EvalCore(row, order[next]);
                    order.RemoveAt(next);
                }
            }
            finally
            {
                // Decremented in finally, so an exception inside a computation does not leave the
                // depth raised.
                evalDepth--;
            }
        }

        private void EvalCore(IFlatRowAccess row, string col)
        {
            if (string.IsNullOrEmpty(col)) return;
            // A row function replaces any formula for its column; the set it returns is ignored
            // here and used only by EvalOnCore.
            if (rowFuncCache.TryGetValue(col, out Func<object, string, HashSet<string>> func))
            {
                try { func(row.Context, col); }
                catch (Exception ex) { log.Debug("FlatGrid row function {0}: {1}", col, ex.Message); }
                return;
            }
            PrineVo.Controls.Grid.ColExpression expr = expressionCache.Get(col);
            if (expr == null || string.IsNullOrWhiteSpace(expr.Expression)) return;
            // When the formula cannot be computed the column keeps its value; a result is written
            // as a double, and FlatDataRowAccess converts it to the column's type.
            if (TryComputeExpression(expr.Expression, row, out double value))
                row.Set(col, value);
        }

        /// <summary>
        /// Group 1 takes a bracketed name such as [Don Gia]; group 2 takes a bare identifier
        /// bounded by word breaks.
        /// </summary>
        private static readonly Regex ExprIdentifier = new Regex(@"\[([^\]]+)\]|\b([A-Za-z_][A-Za-z0-9_]*)\b");

        /// <summary>Computes a formula such as SoLuong*DonGia*(1-CK/100): column names become their numeric values.</summary>
        private bool TryComputeExpression(string expression, IFlatRowAccess row, out double result)
        {
            result = 0;
            // A leading "=" is dropped. Names the row has are replaced by their numbers in
            // round-trip invariant form, so the decimal mark is always "." whatever the culture;
            // other names, such as functions or AND, stay as written for DataTable.Compute.
            // Example: SoLuong*[Don Gia] with 3 and 12000.5 becomes "3*12000.5", giving 36001.5.
            string text = ExprIdentifier.Replace(expression.Trim().TrimStart('='), m =>
            {
                string name = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                if (!row.Has(name)) return m.Value;
                return ToNumber(row.Get(name)).ToString("R", CultureInfo.InvariantCulture);
            });
            try
            {
                // A throwaway empty DataTable supplies the expression evaluator; the empty filter
                // means the expression is evaluated without rows.
                using (var scratch = new DataTable())
                {
                    object v = scratch.Compute(text, string.Empty);
                    // A null or DBNull result counts as failure, and the column keeps its value.
                    if (v == null || v == DBNull.Value) return false;
                    result = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                    // A NaN or infinite result is stored as 0 rather than rejected.
                    if (double.IsNaN(result) || double.IsInfinity(result)) result = 0;
                    return true;
                }
            }
            catch (Exception ex)
            {
                // A parse or evaluation error, such as a name left unreplaced, is logged together
                // with the substituted text, and the column keeps its value.
                log.Debug("FlatGrid formula '{0}' ({1}): {2}", expression, text, ex.Message);
                return false;
            }
        }

        private static double ToNumber(object v)
        {
            if (v == null || v == DBNull.Value) return 0;
            // True and false count as 1 and 0.
            if (v is bool b) return b ? 1 : 0;
            // Non-text values that convert, such as numbers, are read invariantly; one that
            // refuses, such as a DateTime, gives 0.
            if (v is IConvertible && !(v is string))
            {
                try { return Convert.ToDouble(v, CultureInfo.InvariantCulture); } catch { return 0; }
            }
            string s = Convert.ToString(v, CultureInfo.CurrentCulture);
            // Text is parsed in the current culture with NumberStyles.Any, so "1.234,5" gives
            // 1234.5 under a comma-decimal culture; text that does not parse gives 0.
            return double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out double d) ? d : 0;
        }

        /// <summary>
        /// Lets the same formula code read and write either a DataRow or an unbound grid row;
        /// Context is what row functions receive.
        /// </summary>
        private interface IFlatRowAccess
        {
            bool Has(string col);
            object Get(string col);
            void Set(string col, object value);
            object Context { get; }
        }

        private sealed class FlatDataRowAccess : IFlatRowAccess
        {
            private readonly FlatGrid grid;
            private readonly DataRow row;
            public FlatDataRowAccess(FlatGrid grid, DataRow row) { this.grid = grid; this.row = row; }
            public bool Has(string col) => row.Table.Columns.Contains(col);
            public object Get(string col) => row[col];
            public void Set(string col, object value)
            {
                // A column the table lacks is not written; values go through WriteDataRowValue for
                // type conversion.
                if (row.Table.Columns.Contains(col)) grid.WriteDataRowValue(row, col, value);
            }
            public object Context => row;
        }

        private sealed class FlatCellRowAccess : IFlatRowAccess
        {
            private readonly FlatGrid grid;
            private readonly int rowIndex;
            public FlatCellRowAccess(FlatGrid grid, int rowIndex) { this.grid = grid; this.rowIndex = rowIndex; }
            public bool Has(string col) => grid.Columns.Contains(col);
            public object Get(string col) => grid.GetValue(rowIndex, col);
            public void Set(string col, object value) => grid.SetValue(rowIndex, col, value);
            /// <summary>
            /// Row functions receive the DataRow when the grid row has one, otherwise the boxed row
            /// index, so they must accept both.
            /// </summary>
            public object Context => (object)grid.GetDataRow(rowIndex) ?? rowIndex;
        }

        // ── Totals ───────────────────────────────────────────────────────────
        /// <summary>Sums these columns in the footer and the group rows.</summary>
        public void WithSubTotalCols(params string[] cols)
        {
            if (cols == null) return;
            // Each named column is summed; a later call replaces an earlier aggregate for the same
            // column. Totals are invalidated and the footer repainted.
            foreach (string c in cols)
                if (!string.IsNullOrEmpty(c)) aggCols[c] = FlatAggregate.Sum;
            InvalidateVirtualTotals();
            Footer?.Invalidate();
        }

        public void WithAggCols(IDictionary<string, FlatAggregate> cols)
        {
            if (cols == null) return;
            foreach (var kv in cols)
                if (!string.IsNullOrEmpty(kv.Key)) aggCols[kv.Key] = kv.Value;
            InvalidateVirtualTotals();
            Footer?.Invalidate();
        }

        /// <summary>One column's aggregate, as WithAggCols sets it.</summary>
        public void WithAggCol(string col, FlatAggregate agg) => WithAggCols(new Dictionary<string, FlatAggregate> { [col] = agg });

        /// <summary>True when the column has a total (any aggregate other than None / Clear).</summary>
        public bool IsAggCol(string colName)
        {
            // None and Clear both mean the column has no total.
            return !string.IsNullOrEmpty(colName) && aggCols.TryGetValue(colName, out FlatAggregate agg)
                && agg != FlatAggregate.None && agg != FlatAggregate.Clear;
        }

        /// <summary>The column's aggregate (Sum by default) over the rows the grid shows.</summary>
        public double GetSubTotal(string col)
        {
            if (string.IsNullOrEmpty(col)) return 0;
            string expression = GetGroupExpression(col);
            IEnumerable<object> values = ShownValues(col);
            // A group expression takes precedence when it evaluates; it gets ShownValues so it can
            // read other columns' values.
            if (expression != null && FlatGroupExpression.TryEvaluate(expression, ShownValues, out double byExpression))
                return byExpression;
            // An unset, None or Clear aggregate falls back to Sum.
            if (!aggCols.TryGetValue(col, out FlatAggregate agg) || agg == FlatAggregate.None || agg == FlatAggregate.Clear)
                agg = FlatAggregate.Sum;
            // Percent needs the grand sum of the same shown values, computed first and passed in;
            // other aggregates get 0.
            double grand = agg == FlatAggregate.Percent ? FlatAggregateCalculator.Compute(FlatAggregate.Sum, ShownValues(col), 0) : 0;
            return FlatAggregateCalculator.Compute(agg, values, grand);
        }

        /// <summary>Values of a column over the rows the grid shows (filtered view, or the grouped rows).</summary>
        private IEnumerable<object> ShownValues(string col)
        {
            if (IsVirtual)
            {
                // The count is capped by both RowCount and the source size, so neither is read
                // past its end.
                int count = Math.Min(RowCount, virtualSource.Count);
                string vf = VirtualFieldOf(col) ?? col;
                if (!virtualSource.HasColumn(vf)) yield break;
                for (int i = 0; i < count; i++) yield return virtualSource.GetValue(i, vf);
                yield break;
            }
            // While grouped, values come from the DataRows kept in groupAllRows rather than from
            // grid rows; deleted ones are skipped.
            if (groupAllRows != null && groupRowItems != null)
            {
                foreach (DataRow dr in groupAllRows)
                    if (dr.RowState != DataRowState.Deleted && dr.Table.Columns.Contains(col)) yield return dr[col];
                yield break;
            }
            // Iterating the bound DataView counts only the rows that pass its filter, read through
            // the column's DataPropertyName.
            DataView view = PlainBoundView();
            if (view != null && view.Table != null)
            {
                string field = Columns.Contains(col) && !string.IsNullOrEmpty(Columns[col].DataPropertyName) ? Columns[col].DataPropertyName : col;
                if (!view.Table.Columns.Contains(field)) yield break;
                foreach (DataRowView drv in view)
                    yield return drv.Row[field];
                yield break;
            }
            // Unbound grid: the cell values of the data rows.
            if (!Columns.Contains(col)) yield break;
            int index = Columns[col].Index;
            for (int i = 0; i < Rows.Count; i++)
                if (IsDataRowIndex(i)) yield return Rows[i].Cells[index].Value;
        }

        /// <summary>Rebuilds the group rows (when grouped) and refreshes the totals.</summary>
        public void LoadSubTotals()
        {
            // While rebuilds are suspended, only a pending rebuild is recorded.
            if (groupRebuildSuspendCount > 0)
            {
                groupRebuildPending = true;
                return;
            }
            // Group rows are rebuilt only outside virtual mode, with active group columns and a
            // source table.
            if (!IsVirtual && GetActiveGroupColumns().Count > 0 && (Table != null || groupedSourceTable != null))
                BuildGroupRows();
            InvalidateVirtualTotals();
            Footer?.Invalidate();
            Invalidate();
        }

        /// <summary>Removes the grouping: group rows go, the plain rows of the table come back.</summary>
        public void ClearSubtotals()
        {
            groupCols.Clear();
            subtotalCaptions.Clear();
            groupGrandSums.Clear();
            // Columns hidden for the grouping become visible again before the list is cleared.
            foreach (string hiddenName in hiddenGroupCols)
                if (Columns.Contains(hiddenName)) Columns[hiddenName].Visible = true;
            hiddenGroupCols.Clear();

            if (groupRowItems != null || groupedSourceTable != null)
            {
                // The grouped source table is saved before ExitGroupVirtualMode and the reset,
                // then bound again so the plain rows return.
                DataTable dt = groupedSourceTable;
                ExitGroupVirtualMode();
                groupAllRows = null;
                if (!IsVirtual)
                {
                    Rows.Clear();
                    groupedSourceTable = null;
                    if (dt != null)
                    {
                        DataSource = dt;
                        // Columns set to Programmatic sorting while grouped return to Automatic;
                        // the check column is left as its layout sets it.
                        foreach (DataGridViewColumn col in Columns)
                            if (col.SortMode == DataGridViewColumnSortMode.Programmatic && !IsCheckColumn(col))
                                col.SortMode = DataGridViewColumnSortMode.Automatic;
                    }
                }
            }
            Footer?.Invalidate();
            Invalidate();
        }

        /// <summary>Totals computed by the server (first row of <paramref name="summary"/>) shown in the footer.</summary>
        public void ApplyServerSummaryFooter(DataTable summary, IEnumerable<string> columns)
        {
            serverSummary = summary;
            // Empty names are dropped and duplicates removed ignoring case; null columns leave a
            // null list.
            serverSummaryColumns = columns?.Where(c => !string.IsNullOrEmpty(c)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            Footer?.Invalidate();
        }

        public void ClearServerSummaryFooter()
        {
            serverSummary = null;
            serverSummaryColumns = null;
            Footer?.Invalidate();
        }

        // ── Columns from the data source ─────────────────────────────────────
        protected override void OnDataSourceChanged(EventArgs e)
        {
            // The old view's handler is removed first, so a replaced source no longer repaints
            // this grid.
            DetachDataView();
            // While group rows are being built, the columns and view handler are not touched.
            if (!isBuildingGroupRows && base.DataSource != null)
            {
                EnsureColumnsFromDataSource();
                ApplyCheckColumnLayout();
                AttachDataView();
            }
            base.OnDataSourceChanged(e);
            // The check header state is marked for recomputation even when the source was cleared.
            MarkCheckHeaderDirty();
            LayoutQuickFilterEditors();
            Footer?.Invalidate();
        }

        private void AttachDataView()
        {
            // The view is the DataView itself or the table's DefaultView, directly or inside a
            // BindingSource; any other source gets no handler.
            DataView view = base.DataSource as DataView ?? (base.DataSource as DataTable)?.DefaultView;
            if (view == null && base.DataSource is BindingSource bs)
                view = bs.DataSource as DataView ?? (bs.DataSource as DataTable)?.DefaultView;
            if (view == null) return;
            attachedDataView = view;
            attachedDataView.ListChanged += AttachedDataView_ListChanged;
        }

        private void DetachDataView()
        {
            if (attachedDataView == null) return;
            attachedDataView.ListChanged -= AttachedDataView_ListChanged;
            attachedDataView = null;
        }

        // Row edits, adds and deletes change the totals and the check header.
        private void AttachedDataView_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only marks the header state; the footer is repainted only when the change arrives on
            // the UI thread.
            if (IsDisposed || Disposing) return;
            checkHeaderStateDirty = true;
            if (Footer != null && !InvokeRequired) Footer.Invalidate();
        }

        /// <summary>
        /// Adds a grid column for every column of the data source the grid lacks (bools as tick
        /// boxes); columns listed in ColsToHide start hidden.
        /// </summary>
        private void EnsureColumnsFromDataSource()
        {
            DataTable dt = Table;
            if (dt == null) return;
            foreach (DataColumn dc in dt.Columns)
                AddSourceColumn(dc);
            // The check layout is reapplied because columns added here may sit in front of it.
            if (HasCheckColumn) ApplyCheckColumnLayout();
        }

        /// <summary>Adds the layout's columns that the data source has, in layout order.</summary>
        private void EnsureColumnsFromCols(List<ColView> cols)
        {
            DataTable dt = Table;
            if (dt == null || cols == null) return;
            // Layout columns are added in DisplayIndex order; ones the table lacks are skipped.
            foreach (ColView cv in cols.Where(c => c != null && !string.IsNullOrEmpty(c.ColName)).OrderBy(c => c.DisplayIndex))
            {
                if (dt.Columns.Contains(cv.ColName))
                    AddSourceColumn(dt.Columns[cv.ColName]);
            }
        }

        private void AddSourceColumn(DataColumn dc)
        {
            // A grid column with the same name is kept as it is, so repeated calls add only new
            // columns.
            if (dc == null || Columns.Contains(dc.ColumnName)) return;
            DataGridViewColumn col;
            if (dc.DataType == typeof(bool))
                col = new DataGridViewCheckBoxColumn { ThreeState = false };
            else
                col = new DataGridViewTextBoxColumn { CellTemplate = new ParsingCell() };
            col.Name = dc.ColumnName;
            col.DataPropertyName = dc.ColumnName;
            col.HeaderText = string.IsNullOrEmpty(dc.Caption) ? dc.ColumnName : dc.Caption;
            col.ValueType = dc.DataType;
            // In virtual or grouped mode a header click does not sort the grid by itself.
            col.SortMode = IsVirtual || groupRowItems != null ? DataGridViewColumnSortMode.Programmatic : DataGridViewColumnSortMode.Automatic;
            // A date column gets the system date format only when it has none.
            if (dc.DataType == typeof(DateTime) && string.IsNullOrEmpty(col.DefaultCellStyle.Format))
                col.DefaultCellStyle.Format = ThamSoHeThong.FormatDate;
            if (IsNumericType(dc.DataType))
                col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            if (ColsToHide.Contains(dc.ColumnName)) col.Visible = false;
            // Tagged with CheckColumnMarker, which IsCheckColumn also accepts.
            if (HasCheckColumn && string.Equals(dc.ColumnName, checkColumnName, StringComparison.OrdinalIgnoreCase))
                col.Tag = CheckColumnMarker;
            Columns.Add(col);
        }

        // ── Errors, row numbers and editing keys ─────────────────────────────
        /// <summary>A value the cell cannot take is reported on the cell instead of a dialog.</summary>
        private void FlatGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // No exception dialog; commit and parsing errors are cancelled so the bad value is not
            // committed, other contexts are not cancelled.
            e.ThrowException = false;
            e.Cancel = (e.Context & DataGridViewDataErrorContexts.Commit) != 0
                || (e.Context & DataGridViewDataErrorContexts.Parsing) != 0;
            log.Debug("FlatGrid data error at {0},{1} ({2}): {3}", e.RowIndex, e.ColumnIndex, e.Context, e.Exception?.Message);
            if (e.RowIndex >= 0 && e.RowIndex < Rows.Count && e.ColumnIndex >= 0 && e.ColumnIndex < Columns.Count)
            {
                // Setting the error text can itself throw; that is logged and ignored.
                try { Rows[e.RowIndex].Cells[e.ColumnIndex].ErrorText = e.Exception?.Message ?? string.Empty; }
                catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
            }
        }

        /// <summary>Writes the row number (plus RowNumberOffset) in the row header.</summary>
        private void FlatGrid_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            if (!RowHeadersVisible || e.RowIndex < 0 || e.RowIndex >= Rows.Count) return;
            // The new-row placeholder and group rows (Tag FlatGroupRowInfo) get no number;
            // SharedRow reads the Tag without unsharing the row.
            if (Rows[e.RowIndex].IsNewRow) return;
            if (!IsVirtual && Rows.SharedRow(e.RowIndex).Tag is FlatGroupRowInfo) return;

            int number;
            // While grouped only DataRow items up to this row are counted, so group rows take no
            // number: items [group, row, row, group, row] give the last row 3.
            if (groupRowItems != null)
            {
                number = 0;
                for (int i = 0; i <= e.RowIndex; i++)
                    if (GroupItemAt(i) is DataRow) number++;
            }
            else
            {
                number = e.RowIndex + 1;
            }
            string text = (number + RowNumberOffset).ToString(CultureInfo.InvariantCulture);
            // Shrinking the width by 4 leaves a right margin for right-aligned text.
            var bounds = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, RowHeadersWidth - 4, e.RowBounds.Height);
            Font font = RowHeadersDefaultCellStyle?.Font ?? Font;
            // Without a row-header fore colour, a fixed grey is used.
            Color color = RowHeadersDefaultCellStyle != null && !RowHeadersDefaultCellStyle.ForeColor.IsEmpty
                ? RowHeadersDefaultCellStyle.ForeColor
                : Color.FromArgb(100, 116, 139);
            TextRenderer.DrawText(e.Graphics, text, font, bounds, color,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
        }

        /// <summary>Keys pressed inside the cell's editing control reach the KeyDownEdit subscribers.</summary>
        private void AttachedEditingControl_KeyDown(object sender, KeyEventArgs e)
        {
            // A key already handled is not forwarded.
            if (e.Handled) return;
            RaiseKeyDownEditEvent(e);
        }

        /// <summary>
        /// While a text cell is edited: Left at the start or Right at the end of the text, and Up
        /// or Down, commit the edit and move to the next cell; otherwise the caret moves.
        /// </summary>
        private bool HandleEditArrowKey(Keys key)
        {
            if (!IsCurrentCellInEditMode || CurrentCell == null) return false;
            if (activeComboEditor != null && activeComboEditor.Visible) return false;
            // Only plain text editors, with no open combo editor, take part; a multiline box keeps
            // Up and Down for its own lines.
            if (!(EditingControl is TextBox box)) return false;
            if (box.Multiline && (key == Keys.Up || key == Keys.Down)) return false;

            // Left moves to another cell only with the caret at the start or all text selected,
            // Right only at the end or all selected; in empty text both hold. With "abc" and the
            // caret at 1, Left just moves the caret.
            bool atStart = box.SelectionStart == 0 && box.SelectionLength == 0;
            bool atEnd = box.SelectionStart >= box.TextLength && box.SelectionLength == 0;
            bool allSelected = box.TextLength > 0 && box.SelectionLength == box.TextLength;
            if (key == Keys.Left && !atStart && !allSelected) return false;
            if (key == Keys.Right && !atEnd && !allSelected) return false;

            int row = CurrentCell.RowIndex, col = CurrentCell.ColumnIndex;
            // When the edit cannot be ended, the key is consumed and the cell stays.
            if (!EndEdit()) return true;

            int targetRow = row, targetCol = col;
            if (key == Keys.Up) targetRow = row - 1;
            else if (key == Keys.Down) targetRow = row + 1;
            else if (key == Keys.Left) targetCol = AdjacentVisibleColumn(col, false);
            else targetCol = AdjacentVisibleColumn(col, true);

            // A target outside the grid leaves the current cell, but the key is still consumed.
            if (targetRow < 0 || targetRow >= Rows.Count || targetCol < 0 || targetCol >= Columns.Count) return true;
            // Moving the current cell can throw; the error is logged and the key still counts as
            // handled.
            try { CurrentCell = Rows[targetRow].Cells[targetCol]; }
            catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
            return true;
        }

        /// <summary>
        /// A combo key hook took the key: the character that follows is dropped and a text edit in
        /// progress is closed without running the end-edit work (the overlay takes over the cell).
        /// </summary>
        private void LeaveTextEditForComboHook()
        {
            // The next character is dropped even when no edit is open.
            swallowCharForComboHook = true;
            if (!IsCurrentCellInEditMode) return;
            // The skip flag holds only for this EndEdit and is reset in finally, even when EndEdit
            // throws.
            skipCellEndEditForComboHook = true;
            try
            {
                EndEdit();
            }
            catch (Exception ex)
            {
                log.Debug("FlatGrid: ignored error: {0}", ex);
            }
            finally
            {
                skipCellEndEditForComboHook = false;
            }
        }

        // ── Loading overlay ──────────────────────────────────────────────────
        /// <summary>Shows a message over the grid while its data loads (HideLoading removes it).</summary>
        public void ShowLoading(string message = "Đang tải dữ liệu...")
        {
            if (IsDisposed) return;
            if (loadingLabel == null)
            {
                loadingLabel = new Label
                {
                    AutoSize = false,
                    TextAlign = ContentAlignment.MiddleCenter,
                    BackColor = Color.FromArgb(248, 250, 252),
                    ForeColor = Color.FromArgb(71, 85, 105),
                    BorderStyle = BorderStyle.FixedSingle,
                    Font = new Font(Font.FontFamily, Font.Size, FontStyle.Italic)
                };
                Controls.Add(loadingLabel);
            }
            loadingLabel.Text = message ?? string.Empty;
            Size size = TextRenderer.MeasureText(loadingLabel.Text, loadingLabel.Font);
            // Width is the text width plus 40, at least 160 and at most the client width minus 20
            // (but never below 160); e.g. 200-pixel text in a 600-pixel grid gives 240.
            loadingLabel.Size = new Size(Math.Min(Math.Max(160, size.Width + 40), Math.Max(160, ClientSize.Width - 20)), size.Height + 20);
            // Centred in the grid, but never above the column headers.
            loadingLabel.Location = new Point(Math.Max(0, (ClientSize.Width - loadingLabel.Width) / 2),
                Math.Max(ColumnHeadersVisible ? ColumnHeadersHeight : 0, (ClientSize.Height - loadingLabel.Height) / 2));
            loadingLabel.Visible = true;
            loadingLabel.BringToFront();
            Cursor = Cursors.WaitCursor;
            // Refresh paints the label at once, so it is visible before a blocking load starts.
            loadingLabel.Refresh();
        }

        public void HideLoading()
        {
            // The label stays as a child, only hidden, and the cursor goes back to default.
            if (loadingLabel != null) loadingLabel.Visible = false;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// A null list reaches WithSubTotalCols as null, which it ignores.
        /// </summary>
        public void WithSubTotals(IEnumerable<string> cols) => WithSubTotalCols(cols?.ToArray());
    }
}

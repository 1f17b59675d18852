/*
 * Supplies the small types FlatGrid hands to its callers: cancelable event arguments for sorting,
 * editing, key handling and validation, plus group-check and combo-editor setup arguments. Column
 * access goes through FlatColCollection. On every lookup it builds a fresh FlatColInfo around a
 * DataGridViewColumn, or around null when the name or index is unknown, so callers never receive a
 * null wrapper. FlatGridOptionsProxy forwards option calls to the grid. A group formula is
 * evaluated in two steps: each aggregate call is replaced with the number FlatAggregateCalculator
 * computes over that column's values, and DataTable.Compute then evaluates the remaining plain
 * arithmetic.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo {
/// <summary>
/// Cancelable; a handler sets Cancel to stop the sort on the column given by index and name.
/// </summary>
public class FlatSortEventArgs : CancelEventArgs {
    public FlatSortEventArgs(int col, string colName) { Col = col; ColName = colName; }
    public int Col { get; }
    public string ColName { get; }
}

public class FlatEditEventArgs : CancelEventArgs {
    public FlatEditEventArgs(int row, int col, string colName) { Row = row; Col = col; ColName = colName; }
    public int Row { get; }
    public int Col { get; }
    public string ColName { get; }
}

public class FlatValidateEditEventArgs : FlatEditEventArgs {
    public FlatValidateEditEventArgs(int row, int col, string colName, string editorText) : base(row, col, colName) {
        // A null editor text becomes an empty string, so handlers can test or parse EditorText
        // without a null check.
        EditorText = editorText ?? string.Empty;
    }
    public string EditorText { get; }
}

public class FlatGroupCheckEventArgs : EventArgs {
    /// <summary>
    /// Rows is stored as passed, so handlers see the caller's list of data rows affected by the
    /// group check.
    /// </summary>
    public FlatGroupCheckEventArgs(string colName, bool value, IReadOnlyList<DataRow> rows) {
        ColName = colName;
        Value   = value;
        Rows    = rows;
    }
    public string         ColName { get; }
    public bool           Value   { get; }
    public IReadOnlyList<DataRow> Rows { get; }
}

public class FlatKeyEditEventArgs : FlatEditEventArgs {
    public FlatKeyEditEventArgs(int row, int col, string colName, System.Windows.Forms.KeyEventArgs key) : base(row, col, colName) { Key = key; }
    public System.Windows.Forms.KeyEventArgs Key { get; }
    /// <summary>
    /// When no key event was supplied, this yields 0, which is Keys.None.
    /// </summary>
    public Keys KeyCode => (Keys)(int)(Key?.KeyCode ?? 0);
}

public sealed class FlatColCollection : System.Collections.Generic.IEnumerable<FlatColInfo> {
    private readonly FlatGrid grid;

    internal FlatColCollection(FlatGrid grid) { this.grid = grid; }

    public int Fixed => 0;                       // FlatGrid currently has no frozen-column model.
    public int Count => grid.Columns.Count;
    /// <summary>
    /// Null or empty names return false without asking the grid, which also keeps the name indexer
    /// from looking them up.
    /// </summary>
    public bool Contains(string colName) { return !string.IsNullOrEmpty(colName) && grid.Columns.Contains(colName); }

    /// <summary>
    /// An unknown name yields a wrapper whose Column is null; its getters then return defaults
    /// (empty text, -1, false, 0) and its setters do nothing.
    /// </summary>
    public FlatColInfo this[string colName] => new FlatColInfo(grid, Contains(colName) ? grid.Columns[colName] : null);
    /// <summary>
    /// Negative or too-large indexes give the same null-column wrapper as an unknown name.
    /// </summary>
    public FlatColInfo this[int index] => new FlatColInfo(grid, index < 0 || index >= grid.Columns.Count ? null : grid.Columns[index]);

    public System.Collections.Generic.IEnumerator<FlatColInfo> GetEnumerator() {
        // A null grid makes the enumeration empty instead of throwing.
        if (grid != null)
            foreach (DataGridViewColumn col in grid.Columns)
                yield return new FlatColInfo(grid, col);
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>
/// Wraps one DataGridViewColumn that may be null; every member checks for null first, so a wrapper
/// for a missing column is inert.
/// </summary>
public sealed class FlatColInfo {
    private readonly FlatGrid grid;

    internal FlatColInfo(FlatGrid grid, DataGridViewColumn column) {
        this.grid = grid;
        Column = column;
    }

    public DataGridViewColumn Column { get; }
    public string Name { get => Column?.Name ?? string.Empty; set { if (Column != null) Column.Name = value; } }
    public int Index => Column?.Index ?? -1;
    public bool Visible { get => Column != null && Column.Visible; set { if (Column != null) Column.Visible = value; } }
    public bool IsVisible => Visible;
    /// <summary>
    /// Editing is stored inverted as the column's ReadOnly flag.
    /// </summary>
    public bool AllowEditing { get => Column != null && !Column.ReadOnly; set { if (Column != null) Column.ReadOnly = !value; } }
    public string Caption { get => Column?.HeaderText ?? string.Empty; set { if (Column != null) Column.HeaderText = value; } }

    /// <summary>Moves this column's display position; <paramref name="newIndex"/> is a display index (out-of-range values are ignored).</summary>
    public void Move(int newIndex) {
        if (Column != null && newIndex >= 0 && newIndex < grid.Columns.Count) Column.DisplayIndex = newIndex;
    }

    /// <summary>
    /// Without a column, a new throwaway style is returned, so changes made to it reach no grid.
    /// </summary>
    public DataGridViewCellStyle StyleNew => Column?.DefaultCellStyle ?? new DataGridViewCellStyle();
    public bool AllowMerging {
        // The grid keeps the merge setting by column name, while the setter passes the column
        // index.
        get { return Column != null && grid.IsColumnMergeable(Column.Name); }
        set { if (Column != null) grid.SetColAllowMerging(Column.Index, value); }
    }
    public object UserData { get => Column?.Tag; set { if (Column != null) Column.Tag = value; } }
    public int WidthDisplay => Column?.Width ?? 0;    // FlatGrid has no measured/auto width distinction here.
    /// <summary>
    /// Zero or negative widths are ignored.
    /// </summary>
    public int Width { get => Column?.Width ?? 0; set { if (Column != null && value > 0) Column.Width = value; } }
    public string Format { get => Column?.DefaultCellStyle.Format ?? string.Empty; set { if (Column != null) Column.DefaultCellStyle.Format = value; } }
    public Type DataType => ResolveDataType();

    /// <summary>
    /// Looks up the bound table column by DataPropertyName, falling back to the grid column Name
    /// when that is empty. For example, a grid column "colQty" bound to "Qty" returns the table's
    /// "Qty" DataType. If the grid has no table or the table lacks the key, the column's own
    /// ValueType is used.
    /// </summary>
    private Type ResolveDataType() {
        if (Column == null) return null;
        // Prefer the bound source column's type.
        DataTable table = grid.Table;
        string key = string.IsNullOrEmpty(Column.DataPropertyName) ? Column.Name : Column.DataPropertyName;
        if (table != null && table.Columns.Contains(key)) return table.Columns[key].DataType;
        return Column.ValueType;
    }

    public TextAlignEnum TextAlign {
        get {
            if (Column == null) return TextAlignEnum.LeftCenter;
            // Only the horizontal part is reported: MiddleRight and MiddleCenter map across, and
            // every other alignment, including TopRight or BottomCenter, reads back as LeftCenter.
            switch (Column.DefaultCellStyle.Alignment) {
                case DataGridViewContentAlignment.MiddleRight: return TextAlignEnum.RightCenter;
                case DataGridViewContentAlignment.MiddleCenter: return TextAlignEnum.CenterCenter;
                default: return TextAlignEnum.LeftCenter;
            }
        }
        set {
            if (Column == null) return;
            // The vertical part of the value is dropped and the style is always set to a Middle
            // alignment. For example, RightTop is stored as MiddleRight and then reads back as
            // RightCenter.
            switch (value) {
                case TextAlignEnum.CenterTop:
                case TextAlignEnum.CenterCenter:
                case TextAlignEnum.CenterBottom:
                    Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    break;
                case TextAlignEnum.RightTop:
                case TextAlignEnum.RightCenter:
                case TextAlignEnum.RightBottom:
                    Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    break;
                default:
                    Column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                    break;
            }
        }
    }
}

public sealed class FlatHitTestInfo {
    private readonly DataGridView.HitTestInfo info;

    internal FlatHitTestInfo(DataGridView.HitTestInfo info) {
        this.info = info;
    }

    /// <summary>
    /// A missing hit-test result reports -1 for both row and column.
    /// </summary>
    public int Row => info?.RowIndex ?? -1;
    public int Column => info?.ColumnIndex ?? -1;
    public int RowIndex => Row;
    public int ColumnIndex => Column;
    public HitTestTypeEnum Type {
        get {
            if (info == null) return HitTestTypeEnum.None;
            // Hit types other than cell, column header and row header, such as the top-left header
            // or empty space, map to None.
            switch (info.Type) {
                case DataGridViewHitTestType.Cell: return HitTestTypeEnum.Cell;
                case DataGridViewHitTestType.ColumnHeader: return HitTestTypeEnum.ColumnHeader;
                case DataGridViewHitTestType.RowHeader: return HitTestTypeEnum.RowHeader;
                default: return HitTestTypeEnum.None;
            }
        }
    }
}

public sealed class FlatGridOptionsProxy {
    private readonly FlatGrid grid;

    internal FlatGridOptionsProxy(FlatGrid grid) { this.grid = grid; }

    public string GridName { get => grid.GridViewName; set => grid.GridViewName = value; }
    public string ColID { get => grid.ColID; set => grid.ColID = value; }
    public string ColID2 { get => grid.ColID2; set => grid.ColID2 = value; }

    /// <summary>Sets the expression of <paramref name="colName"/> on the grid.</summary>
    public void ColExpression(string gridView, string colName, string expr) {
        grid.ColExpression(colName, expr);                       // gridView is unused by FlatGrid
    }

    /// <summary>Replaces the grid's column views with the supplied definitions.</summary>
    public void ReplaceColViews(params ColView[] colViews) {
        // A null or empty argument returns early, leaving the grid's current column views
        // unchanged.
        if (colViews == null || colViews.Length == 0) return;
        grid.FormatGridViewFromDb(new System.Collections.Generic.List<ColView>(colViews));
    }

    /// <summary>Applies the given column views to the grid.</summary>
    public FlatGridOptionsProxy WithCols(System.Collections.Generic.List<ColView> cols) {
        grid.WithCols(cols);
        // Returns the proxy itself so option calls can be chained.
        return this;
    }

    /// <summary>Chainable alias for <see cref="WithCols"/> on the FlatGrid options proxy.</summary>
    public FlatGridOptionsProxy WithColViews(params ColView[] cols) {
        grid.WithColViews(cols);
        return this;
    }

    /// <summary>Returns the column definition for <paramref name="colName"/>, or null.</summary>
    public ColView GetCol(string colName) => grid.GetCol(colName);

    /// <summary>Returns all current column view definitions.</summary>
    public System.Collections.Generic.IEnumerable<ColView> GetCols() => grid.GetCols();
    /// <summary>Convenience alias: hides the given columns by name.</summary>
    public FlatGridOptionsProxy HideColumns(params string[] cols) {
        if (cols == null) return this;
        foreach (var c in cols) {
            if (string.IsNullOrEmpty(c)) continue;
            // The name is added to the grid's ColsToHide whether or not the column exists yet;
            // Visible is switched off only for a column that is already present.
            grid.ColsToHide.Add(c);
            if (grid.Columns.Contains(c)) grid.Columns[c].Visible = false;
        }
        return this;
    }
}

/// <summary>Lightweight parser/evaluator for aggregate expressions like =Sum([Col])+Sum([Col2]).</summary>
internal static class FlatGroupExpression {
    /// <summary>
    /// Group 1 captures the function name and group 2 the column name, with optional square
    /// brackets. "Sum([Qty])" gives Sum and Qty, and "Count( Price )" gives Count and Price once
    /// trimmed. When "Count" cannot be followed by "(", the regex backtracks, so "CountDistinct("
    /// still matches.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex AggCall =
        new System.Text.RegularExpressions.Regex(
            @"\b(Sum|Count|CountDistinct|Avg|Average|Min|Max|Std|Var|StdPop|VarPop)\s*\(\s*\[?([^\]\)]+?)\]?\s*\)",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    /// <summary>
    /// After substitution, only numbers, whitespace, decimal points, + - * /, parentheses and an
    /// exponent E may remain. A leftover column name or unknown function fails here, before
    /// DataTable.Compute sees it.
    /// </summary>
    private static readonly System.Text.RegularExpressions.Regex Arithmetic =
        new System.Text.RegularExpressions.Regex(@"^[\d\s\.\+\-\*/\(\)E]*$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

    public static bool TryEvaluate(string expression, System.Func<string, System.Collections.Generic.IEnumerable<object>> valuesOf, out double result) {
        result = 0;
        if (string.IsNullOrWhiteSpace(expression)) return false;
        // Surrounding spaces and a leading '=' are removed: "=Sum([A])+1" becomes "Sum([A])+1".
        string expr = expression.Trim().TrimStart('=');
        bool failed = false;

        expr = AggCall.Replace(expr, m => {
            string aggName = m.Groups[1].Value;
            // "Avg" is renamed so it parses as the Average enum member; any other name the enum
            // does not define sets failed.
            if (aggName.Equals("Avg", StringComparison.OrdinalIgnoreCase)) aggName = "Average";
            FlatAggregate agg;
            if (!Enum.TryParse(aggName, true, out agg)) { failed = true; return "0"; }
            // The trimmed column name from group 2 is passed to valuesOf to fetch that column's
            // values. grandSum is 0 here.
            double value = FlatAggregateCalculator.Compute(agg, valuesOf(m.Groups[2].Value.Trim()), 0);
            // Round-trip format with the invariant culture always writes '.' as the decimal
            // separator, so the Arithmetic check and Compute can read it back. For example, with A
            // = {1, 2} and B = {3}, "Sum([A])+Sum([B])" becomes "3+3".
            return value.ToString("R", CultureInfo.InvariantCulture);
        });
        // On failure the method returns false and result stays 0.
        if (failed || !Arithmetic.IsMatch(expr)) return false;

        try {
            using (DataTable scratch = new DataTable()) {
                // A throwaway DataTable is used only for its expression engine; the empty filter
                // means no rows are involved. For the example above it returns 6.
                object value = scratch.Compute(expr, string.Empty);
                if (value == null || value == DBNull.Value) return false;
                result = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                return !double.IsNaN(result) && !double.IsInfinity(result);
            }
        } catch (Exception ex) {
            // Malformed arithmetic such as unbalanced parentheses lands here and is reported as
            // false.
            Debug.WriteLine($"[FlatGrid] Group expression failed: {ex.Message}");
            return false;
        }
    }
}

/// <summary>Aggregate math; Std/Var use sample formulas, StdPop/VarPop population formulas, Percent uses grand sum.</summary>
internal static class FlatAggregateCalculator {
    /// <summary>
    /// One pass over the values accumulates the count, distinct set, sum, sum of squares, min and
    /// max; the switch then picks the statistic.
    /// </summary>
    public static double Compute(FlatAggregate agg, System.Collections.Generic.IEnumerable<object> values, double grandSum) {
        double sum = 0, sumSq = 0;
        int count = 0, numericCount = 0;
        double min = double.MaxValue, max = double.MinValue;
        System.Collections.Generic.HashSet<string> distinctValues = agg == FlatAggregate.CountDistinct
            ? new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase)
            : null;

        foreach (object v in values) {
            // Null, DBNull and empty strings are skipped completely and are not counted.
            if (v == null || v == DBNull.Value) continue;
            string text = v as string;
            if (text != null && text.Length == 0) continue;
            // Count includes non-numeric text, while the numeric statistics skip it. For example,
            // {"5", "abc", null, 3} gives count 3, numericCount 2, sum 8 and Average 4.
            count++;
            // Distinct values are compared as strings ignoring case, so "A" and "a" count once.
            distinctValues?.Add(Convert.ToString(v));
            double d;
            // Strings go through FlatGrid.TryGetNumericValue; other objects are converted with the
            // current culture, and values that fail to convert are skipped after being counted.
            if (text != null) { if (!FlatGrid.TryGetNumericValue(text, out d)) continue; }
            else {
                try { d = Convert.ToDouble(v, CultureInfo.CurrentCulture); } catch (Exception ex) { Debug.WriteLine($"[FlatGrid] Aggregate value conversion failed: {ex.Message}"); continue; }
            }
            numericCount++;
            sum += d;
            sumSq += d * d;
            if (d < min) min = d;
            if (d > max) max = d;
        }

        switch (agg) {
            case FlatAggregate.Count: return count;
            case FlatAggregate.CountDistinct: return distinctValues.Count;
            // With no numeric values, Average, Min and Max return 0 instead of a division by zero
            // or the MaxValue/MinValue starting points.
            case FlatAggregate.Average: return numericCount > 0 ? sum / numericCount : 0;
            case FlatAggregate.Min: return numericCount > 0 ? min : 0;
            case FlatAggregate.Max: return numericCount > 0 ? max : 0;
            case FlatAggregate.Std:
            case FlatAggregate.Var:
            case FlatAggregate.StdPop:
            case FlatAggregate.VarPop: {
                // Population formulas divide by n and sample formulas by n - 1. For 2, 4, 6: sum
                // 12, sumSq 56, mean 4, so the sample variance is (56 - 48) / 2 = 4 (Std 2) and
                // the population variance is 8 / 3 ≈ 2.67.
                int degrees = agg == FlatAggregate.VarPop || agg == FlatAggregate.StdPop ? numericCount : numericCount - 1;
                if (degrees <= 0) return 0;
                double mean = sum / numericCount;
                // Clamps to zero because rounding in sumSq - n·mean² can dip slightly below zero
                // when all values are equal.
                double variance = Math.Max(0, (sumSq - numericCount * mean * mean) / degrees);
                return agg == FlatAggregate.Var || agg == FlatAggregate.VarPop ? variance : Math.Sqrt(variance);
            }
            // Percent is the sum as a share of grandSum; for example, 25 of 200 gives 12.5. A zero
            // grandSum returns 0.
            case FlatAggregate.Percent: return grandSum != 0 ? (sum / grandSum) * 100 : 0;
            // Sum, and any aggregate not handled above, returns the plain numeric sum.
            default: return sum;
        }
    }
}

/// <summary>Zero-based row/column cell-range snapshot.</summary>
public struct FlatCellRange {
    /// <summary>
    /// Start and end may come in either order; the Top/Bottom/Left/Right properties normalize them.
    /// For example, (startRow 5, startCol 3, endRow 2, endCol 1) gives TopRow 2, BottomRow 5,
    /// RowCount 4, ColCount 3, CellCount 12.
    /// </summary>
    public int StartRow, EndRow, StartCol, EndCol;
    public FlatCellRange(int startRow, int startCol, int endRow, int endCol) { StartRow = startRow; EndRow = endRow; StartCol = startCol; EndCol = endCol; }
    public int TopRow    => Math.Min(StartRow, EndRow);
    public int BottomRow => Math.Max(StartRow, EndRow);
    public int LeftCol   => Math.Min(StartCol, EndCol);
    public int RightCol  => Math.Max(StartCol, EndCol);
    public int RowCount  => IsValid ? BottomRow - TopRow + 1 : 0;
    public int ColCount  => IsValid ? RightCol  - LeftCol + 1 : 0;
    public int CellCount => RowCount * ColCount;
    /// <summary>
    /// A negative coordinate anywhere makes the range invalid, and the counts and Contains then
    /// return zero or false. default(FlatCellRange) is all zeros, so it is a valid single cell at
    /// 0,0; Empty is the no-range value.
    /// </summary>
    public bool IsValid  => StartRow >= 0 && EndRow >= 0 && StartCol >= 0 && EndCol >= 0;
    public bool IsSingleCell => IsValid && StartRow == EndRow && StartCol == EndCol;
    public bool Contains(int row, int col) => IsValid && row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol;
    public static readonly FlatCellRange Empty = new FlatCellRange(-1, -1, -1, -1);
}

/// <summary>
/// Arguments for configuring a FlatGrid combo editor.
/// </summary>
public class FlatInitComboEditorEventArgs : EventArgs {
    public string ColName { get; set; }
    public System.Type LookupKey { get; set; }
    public string LookupRegistryKey { get; set; }
    public Action<FlatGridComboEditor> Setup { get; set; }
    public Action<System.Data.DataRow> OnSelect { get; set; }
    public Action<FlatGridComboEditor> OnStartEdit { get; set; }
    /// <summary>
    /// Internal, so only code in the same assembly can read or set it; the other properties are
    /// open to any handler.
    /// </summary>
    internal FlatGridComboItem PendingEditor { get; set; }
}

} // namespace PrineVo

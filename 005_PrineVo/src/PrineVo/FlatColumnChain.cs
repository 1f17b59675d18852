/*
 * Wraps one DataGridViewColumn in a chainable API: each setter checks for a null column, applies
 * its change and returns the same chain. Progress-bar display, merging and row auto-sizing reach
 * through Col.DataGridView to a FlatGrid and have no effect when the column belongs to another
 * grid or to none.
 */
using System.Windows.Forms;

namespace PrineVo {

/// <summary>Single-column DataGridView chain helpers delegating to FlatGrid column APIs.</summary>
public class FlatColumnChain {
    public DataGridViewColumn Col { get; }

    public FlatColumnChain(DataGridViewColumn col) { Col = col; }

    public FlatColumnChain ProgressBar(double maximum = 100) {
        // Applies only when the column sits in a FlatGrid; otherwise the call does nothing.
        if (Col?.DataGridView is FlatGrid fg) fg.WithProgressBar(Col.Name, maximum);
        return this;
    }

    public FlatColumnChain AllowEdit(bool allow = true) {
        if (Col != null) Col.ReadOnly = !allow;
        return this;
    }

    public FlatColumnChain Width(int width) {
        if (Col != null) Col.Width = width;
        return this;
    }

    public FlatColumnChain Visible(bool visible) {
        if (Col != null) Col.Visible = visible;
        return this;
    }

    /// <summary>
    /// Same effect as Visible.
    /// </summary>
    public FlatColumnChain Display(bool visible) {
        if (Col != null) Col.Visible = visible;
        return this;
    }

    public FlatColumnChain Format(string format) {
        if (Col != null) Col.DefaultCellStyle.Format = format;
        return this;
    }

    /// <summary>
    /// The parameterless overload reads the format, returning an empty string when there is no
    /// column.
    /// </summary>
    public string Format() {
        return Col?.DefaultCellStyle.Format ?? "";
    }

    public bool IsVisible => Col != null && Col.Visible;
    public bool IsExists => Col != null;
    public bool IsAllowEdit => Col != null && !Col.ReadOnly;

    public FlatColumnChain DataType(System.Type type) {
        if (Col != null) Col.ValueType = type;
        return this;
    }

    public FlatColumnChain Caption(string title) {
        if (Col != null) Col.HeaderText = title;
        return this;
    }

    /// <summary>Moves the column to a display index; out-of-range indexes are ignored.</summary>
    public FlatColumnChain Move(int displayIndex) {
        // The column must belong to a grid, and the index must fall within that grid's column
        // count.
        if (Col != null && Col.DataGridView != null && displayIndex >= 0 && displayIndex < Col.DataGridView.Columns.Count)
            Col.DisplayIndex = displayIndex;
        return this;
    }

    public FlatColumnChain Frozen(bool frozen = true) {
        if (Col != null) Col.Frozen = frozen;
        return this;
    }

    public FlatColumnChain WordWrap(bool wrap = true) {
        if (Col != null) {
            Col.DefaultCellStyle.WrapMode = wrap ? DataGridViewTriState.True : DataGridViewTriState.False;
            (Col.DataGridView as FlatGrid)?.AutoSizeRows();
        }
        return this;
    }

    public FlatColumnChain AllowMerging(bool allow = true) {
        if (Col?.DataGridView is FlatGrid fg) {
            // Passing false leaves the grid's merge setting as it is.
            if (allow) fg.WithMergeColumns(Col.Name);
        }
        return this;
    }
}
}

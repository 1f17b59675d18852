/*
 * Exposes the rows of a live DataView by position to FlatGrid's virtual-source interface, so
 * indexes follow the view's current sort and filter. Reads and writes go straight to the
 * underlying DataRow, with values converted to the column's type on write. The view's ListChanged
 * notifications become RowChanged for single-item edits and Reset for adds, deletes, moves and
 * resets. Dispose detaches the handler and drops the view; afterwards Count is 0 and lookups
 * return null or -1.
 */
using System;
using System.ComponentModel;
using System.Data;

namespace PrineVo {

/// <summary>
/// Adapts a live <see cref="DataView"/> into FlatGrid's virtual source contract.
///
/// The source deliberately stays thin: DataView owns indexing/filtering/sorting,
/// and this adapter exposes those rows by index without copying the view.
/// </summary>
public class DataViewVirtualSource : IFlatVirtualSource, IDisposable {
    /// <summary>
    /// Becomes null only through Dispose; every member checks for that.
    /// </summary>
    DataView view;

    /// <summary>
    /// A null table passes a null view on, so the other constructor throws ArgumentNullException.
    /// </summary>
    public DataViewVirtualSource(DataTable table) : this(table?.DefaultView) { }

    public DataViewVirtualSource(DataView view) {
        this.view = view ?? throw new ArgumentNullException(nameof(view));
        this.view.ListChanged += View_ListChanged;
    }

    public event EventHandler Reset;
    public event EventHandler<FlatVirtualRowEventArgs> RowChanged;

    public DataView View { get => view; }
    public DataTable Table { get => view?.Table; }
    public int Count { get => view?.Count ?? 0; }
    /// <summary>
    /// Null is stored as an empty string, which clears the view's sort (or filter, below).
    /// </summary>
    public string Sort { get => view?.Sort ?? string.Empty; set { if (view != null) view.Sort = value ?? string.Empty; } }
    public string RowFilter { get => view?.RowFilter ?? string.Empty; set { if (view != null) view.RowFilter = value ?? string.Empty; } }

    public bool HasColumn(string column) => !string.IsNullOrEmpty(column) && Table != null && Table.Columns.Contains(column);

    /// <summary>
    /// The index is a position in the sorted and filtered view, not in Table.Rows.
    /// </summary>
    public DataRow GetRow(int index) => view != null && index >= 0 && index < view.Count ? view[index].Row : null;

    public object GetValue(int index, string column) {
        DataRow row = GetRow(index);
        if (row == null || !row.Table.Columns.Contains(column)) return null;
        // A deleted row can be read only through its Original version; reading the current version
        // of a deleted row throws in ADO.NET.
        return row.RowState == DataRowState.Deleted ? row[column, DataRowVersion.Original] : row[column];
    }

    public void SetValue(int index, string column, object value) {
        DataRow row = GetRow(index);
        // Writes to missing indexes or columns, deleted rows or read-only columns are dropped
        // without notice.
        if (row == null || !row.Table.Columns.Contains(column) || row.RowState == DataRowState.Deleted) return;
        DataColumn col = row.Table.Columns[column];
        if (col.ReadOnly) return;
        row[column] = ConvertValue(value, col.DataType);
    }

    public int IndexOf(DataRow row) {
        if (view == null || row == null) return -1;
        // A linear scan comparing references, so a different row with equal values is not found.
        for (int i = 0; i < view.Count; i++) if (ReferenceEquals(view[i].Row, row)) return i;
        return -1;
    }

    /// <summary>
    /// Null and DBNull become DBNull, and values already of the target type pass through unchanged.
    /// Blank text becomes DBNull for non-string types, for example "  " for int. Other text goes
    /// through the type's converter with the current culture ("12" to int gives 12), and everything
    /// else goes through Convert.ChangeType, which throws when no conversion exists.
    /// </summary>
    internal static object ConvertValue(object value, Type type) {
        if (value == null || value == DBNull.Value) return DBNull.Value;
        if (type.IsInstanceOfType(value)) return value;
        string text = value as string;
        if (text != null) {
            if (string.IsNullOrWhiteSpace(text) && type != typeof(string)) return DBNull.Value;
            TypeConverter tc = TypeDescriptor.GetConverter(type);
            if (tc != null && tc.CanConvertFrom(typeof(string)))
                return tc.ConvertFromString(null, System.Globalization.CultureInfo.CurrentCulture, text);
        }
        return Convert.ChangeType(value, type, System.Globalization.CultureInfo.CurrentCulture);
    }

    void View_ListChanged(object sender, ListChangedEventArgs e) {
        // Other change types, such as property-descriptor changes, raise neither event.
        if (e.ListChangedType == ListChangedType.ItemChanged)
            RowChanged?.Invoke(this, new FlatVirtualRowEventArgs(e.NewIndex));
        else if (e.ListChangedType == ListChangedType.Reset
                 || e.ListChangedType == ListChangedType.ItemAdded
                 || e.ListChangedType == ListChangedType.ItemDeleted
                 || e.ListChangedType == ListChangedType.ItemMoved)
            Reset?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A second call does nothing because the view is already null.
    /// </summary>
    public void Dispose() {
        if (view != null) {
            view.ListChanged -= View_ListChanged;
            view = null;
        }
    }
}
}

/*
 * Handles row-level work for the grid: committing edits, row height and density, deleting, copying
 * and bulk-changing rows, fitting rows and columns, exporting visible rows, the usage filter and
 * the find bar. Row height comes from a user setting that is read through static properties.
 * SetRowDensity changes it and raises a static event, and each grid reapplies the height through
 * BeginInvoke. Deletion follows one of four paths: a bound DataRowView, a virtual-mode lookup, a
 * group-mapped DataRow, or direct removal from Rows. The CSV, HTML and Excel exports share one
 * column list and one visible-row walk, so all three produce the same columns in on-screen order.
 * Most data-changing methods end by invalidating Footer so it repaints with the new values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using C1.Win.C1FlexGrid;
using Dapper;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        /// <summary>
        /// Runs when a cell edit ends. For an unbound row whose Tag holds a DataRow, it copies the
        /// cell value into that DataRow. Rows with a DataBoundItem are left to data binding. It
        /// then runs EvalAll for the column, resizes wrapped rows and raises the after-edit event.
        /// </summary>
        private void FlatGrid_InternalCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Hides the indicator before any early return, so it disappears even when the rest of
            // the handler is skipped.
            HideComboKeyDownEditorIndicator();
            // While this flag is set, every later step is skipped, including the after-edit event
            // and the footer repaint.
            if (skipCellEndEditForComboHook)
            {
                return;
            }

            // Guards against header cells (index -1) and against indexes that no longer exist
            // after rows or columns change.
            if (e.RowIndex < 0 || e.RowIndex >= Rows.Count || e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count)
                return;

            var row = Rows[e.RowIndex];
            // The new-row placeholder and group header rows (Tag is FlatGroupRowInfo) carry no
            // data to commit.
            if (row.IsNewRow || row.Tag is FlatGroupRowInfo)
                return;

            try
            {
                var colName = Columns[e.ColumnIndex].Name;
                DataRow dr;

                if (row.DataBoundItem == null)
                {
                    dr = row.Tag as DataRow;
                    // Writing to a Deleted DataRow throws, and a column missing from the table
                    // would throw too, so both cases are filtered out here.
                    if (dr != null && dr.Table != null && dr.RowState != DataRowState.Deleted && dr.Table.Columns.Contains(colName))
                    {
                        // A DataRow stores a missing value as DBNull, not null, so an emptied cell
                        // is converted.
                        dr[colName] = row.Cells[e.ColumnIndex].Value ?? DBNull.Value;
                    }
                }

                // Runs for bound and unbound rows alike, after the value has reached the DataRow.
                EvalAll(row, colName);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the row resize, the after-edit event and the footer
                // repaint below still happen.
                log.Error("Error: {0}: {1}", ex.Message, ex);
            }

            // Only a column with wrapping can change the row's needed height, and only this one
            // row is re-measured.
            if (Columns[e.ColumnIndex].DefaultCellStyle.WrapMode == DataGridViewTriState.True)
            {
                AutoSizeRows(e.RowIndex, e.RowIndex);
            }

            RaiseAfterEditEvent(e.RowIndex, e.ColumnIndex);
            Footer?.Invalidate();
        }
        /// <summary>
        /// A static event shared by all grids. SetRowDensity raises it with a null sender.
        /// Instances handle it in FlatGrid_RowDensityChanged and detach in OnHandleDestroyed.
        /// </summary>
        public static event EventHandler RowDensityChanged;

        /// <summary>
        /// Parses the stored setting on every read. Text that does not parse, or a settings read
        /// that throws, falls back to Normal.
        /// </summary>
        public static FlatRowDensity RowDensity
        {
            get
            {
                try
                {
                    FlatRowDensity mode;
                    if (Enum.TryParse<FlatRowDensity>(UserSetting.Instance.GridRowDensity, out mode))
                    {
                        return mode;
                    }
                }
                catch (Exception)
                {

                }
                return FlatRowDensity.Normal;
            }
        }

        /// <summary>
        /// Returns 0 when the setting cannot be read. ComputeRowHeight treats 0 as no custom
        /// height.
        /// </summary>
        public static int CustomRowHeight
        {
            get
            {
                try
                {
                    return UserSetting.Instance.GridRowHeight;
                }
                catch (Exception)
                {

                }
                return 0;
            }
        }

        /// <summary>
        /// For Custom, the height is clamped into MinRowHeight..MaxRowHeight. Every other density
        /// stores 0. The event fires after the setting is saved, so handlers read the new value.
        /// </summary>
        public static void SetRowDensity(FlatRowDensity density, int customHeight = 0)
        {
            customHeight = density == FlatRowDensity.Custom ? Math.Max(MinRowHeight, Math.Min(MaxRowHeight, customHeight)) : 0;
            UserSetting.SetGridRowDensity(density.ToString(), customHeight);
            RowDensityChanged?.Invoke(null, EventArgs.Empty);
        }
        /// <summary>
        /// Starts at 28 px and adds 2.2 px per font point above DefaultGridFontSize, rounded up.
        /// Two points larger gives 4.4, which rounds up to 5, so the base is 33. One point smaller
        /// gives -2.2, which rounds up to -2, so the base is 26.
        /// </summary>
        private int BaseRowHeight()
        {
            return 28 + (int)Math.Ceiling((gridFontSize - DefaultGridFontSize) * 2.2f);
        }
        /// <summary>
        /// A value of 0 or less resets the override to 0, which hands control back to the user
        /// density. Any other value is clamped to MinRowHeight..MaxRowHeight and applied at once.
        /// </summary>
        [Category("Sydara"), DefaultValue(0), Description("Độ cao hàng cố định (px ở 100% DPI); 0 = theo thiết lập Độ cao hàng của người dùng")]
        public int RowHeightOverride
        {
            get => rowHeightOverride;
            set
            {
                rowHeightOverride = value <= 0 ? 0 : Math.Max(MinRowHeight, Math.Min(MaxRowHeight, value));
                ApplyRowHeight();
            }
        }

        /// <summary>
        /// A per-grid override takes precedence and is only scaled by Dpi, with MinRowHeight as a
        /// floor. Otherwise the base height gets a density offset and is clamped before scaling.
        /// For example, a base of 28 with Tall gives 40, and a Dpi of 1.5 turns that into 60,
        /// provided 40 lies within the clamp range.
        /// </summary>
        private int ComputeRowHeight()
        {
            if (rowHeightOverride > 0)
            {
                return Math.Max(MinRowHeight, (int)(rowHeightOverride * Dpi));
            }
            int base_ = BaseRowHeight();
            int rows;
            switch (RowDensity)
            {
                case FlatRowDensity.Compact: rows = base_ - 2; break;
                case FlatRowDensity.Tall: rows = base_ + 12; break;
                // Custom with no stored height behaves exactly like Normal.
                case FlatRowDensity.Custom: rows = CustomRowHeight > 0 ? CustomRowHeight : base_ + 4; break;
                default: rows = base_ + 4; break;
            }
            rows = Math.Max(MinRowHeight, Math.Min(MaxRowHeight, rows));
            // Scaling happens after the clamp, so the final pixel height can exceed MaxRowHeight.
            // The cast truncates any fraction.
            return Math.Max(MinRowHeight, (int)(rows * Dpi));
        }
        /// <summary>
        /// Updates the template so new rows get the new height. Virtual grids reset their row count
        /// instead of touching each row. Group header rows keep their own height.
        /// </summary>
        public void ApplyRowHeight()
        {
            int h = ComputeRowHeight();
            RowTemplate.Height = h;
            if (IsVirtual)
            {
                ResetVirtualRowCount(true);
            }
            else
            {
                for (int i = 0; i < Rows.Count; i++)
                {
                    // SharedRow reads the height without unsharing the row, so Rows[i] (which
                    // unshares) is touched only when the height really changes.
                    if (!IsGroupRowIndex(i) && Rows.SharedRow(i).Height != h) Rows[i].Height = h;
                }
            }
            if (Footer != null)
                Footer.Height = Math.Max(28, h);
            Invalidate();
        }

        private void FlatGrid_RowDensityChanged(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle, and the static event can fire for grids that have
            // none or are already disposed.
            if (IsDisposed || !IsHandleCreated) return;
            BeginInvoke((MethodInvoker)delegate
            {
                // The grid can be disposed between queuing the delegate and running it.
                if (IsDisposed) return;
                ApplyRowHeight();
                AdjustLastColumnWidth();
            });
        }

        /// <summary>
        /// The static events hold a delegate pointing at this grid, so they are detached here to
        /// release it once its handle goes away.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            RowDensityChanged -= FlatGrid_RowDensityChanged;
            UserStyleModeChanged -= FlatGrid_UserStyleModeChanged;
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Does nothing without a real current row or when the user does not answer Yes. onOk runs
        /// only after the deletion.
        /// </summary>
        public void CallDeleteRows(Action onOk = null)
        {
            if (this.CurrentRow == null || this.CurrentRow.IsNewRow)
                return;
            if (Views.Msg.Question("Bạn có chắc muốn xóa các dòng đang chọn?") != DialogResult.Yes)
                return;
            DeleteSelectedRows();
            onOk?.Invoke();
        }

        /// <summary>
        /// Collects the selected row indexes through the callback, then deletes them in one batch.
        /// </summary>
        public void DeleteSelectedRows()
        {
            List<int> indexes = new List<int>();
            GetSelectionRowIndexes(idx => indexes.Add(idx));
            DeleteRowIndexes(indexes);
        }
        /// <summary>
        /// Deletes rows by grid index. When rows are grouped, rebuilding is suspended for the whole
        /// batch and the grouping is rebuilt at most once at the end.
        /// </summary>
        private void DeleteRowIndexes(List<int> indexes)
        {
            if (indexes == null || indexes.Count == 0)
                return;
            var grouped = groupRowItems != null;
            bool needRebuild = false;
            if (grouped) SuspendGroupRebuild();
            try
            {
            // Highest index first, so removing a row does not shift the indexes still waiting to
            // be processed.
            foreach (var rowIndex in indexes.OrderByDescending(i => i))
            {
                if (rowIndex < 0 || rowIndex >= Rows.Count)
                {
                    continue;
                }
                var row = Rows[rowIndex];
                if (row.IsNewRow || row.Tag is FlatGroupRowInfo)
                {
                    continue;
                }

                // DeleteRow fires before the row is removed and DeletedRow fires after it. Both
                // receive the same DataGridViewRow object.
                DeleteRow?.Invoke(this, row);
                if (row.DataBoundItem is DataRowView drv)
                {
                    // Marks the bound DataRow as Deleted and lets the binding remove the grid row.
                    drv.Row.Delete();
                }
                else if (IsVirtual)
                {
                    // In virtual mode there is no per-row object, so GetDataRow maps the grid
                    // index to its DataRow.
                    GetDataRow(rowIndex)?.Delete();
                }
                else if (grouped)
                {
                    var mapped = GroupDataRowAt(rowIndex);
                    // Rows already Deleted or Detached are skipped, so a rebuild is requested only
                    // when something actually changed.
                    if (mapped != null && mapped.RowState != DataRowState.Deleted && mapped.RowState != DataRowState.Detached)
                    {
                        mapped.Delete();
                        needRebuild = true;
                    }
                }
                else
                {
                    Rows.Remove(row);
                }
                DeletedRow?.Invoke(this, row);
            }
            }
            finally
            {
                // Runs in finally so grouping is resumed even when a delete handler throws.
                if (grouped)
                {
                    if (needRebuild) groupRebuildPending = true;
                    ResumeGroupRebuild();
                }
            }
            Footer?.Invalidate();
        }


        /// <summary>
        /// Deletes from the last row backwards. A row that fails is logged at debug level and
        /// skipped, so the remaining rows are still processed.
        /// </summary>
        public void DeleteRows(DataTable dtItem)
        {
            if (dtItem == null || dtItem.Rows.Count == 0)
                return;
            for (int i = dtItem.Rows.Count - 1; i >= 0; i--)
            {
                try
                {
                    if (DataUtil.CanAccess(dtItem.Rows[i]))
                    {
                        dtItem.Rows[i].Delete();
                    }
                }
                catch (Exception ex)
                {
                    log.Debug("FlatGrid: ignored error: {0}", ex);
                }
            }

            Footer?.Invalidate();
        }

        /// <summary>
        /// A row counts as empty when every column is DBNull or whitespace text. Matching rows are
        /// collected first, because removing from Rows while enumerating it throws. Rows.Remove
        /// drops a row outright instead of leaving it in the Deleted state. The same table instance
        /// is returned, and null input gives null.
        /// </summary>
        public DataTable RemoveEmptyRows(DataTable dt)
        {
            if (dt == null)
            {
                return null;
            }
            var emptyRows = new List<DataRow>();
            foreach (DataRow row in dt.Rows)
            {
                if (!DataUtil.CanAccess(row))
                {
                    continue;
                }
                int numColEmpty = 0;
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (row[i] == DBNull.Value || string.IsNullOrWhiteSpace(row[i].ToString()))
                    {
                        numColEmpty += 1;
                    }
                }
                if (numColEmpty == dt.Columns.Count)
                {
                    emptyRows.Add(row);
                }
            }
            foreach (DataRow row in emptyRows)
            {
                dt.Rows.Remove(row);
            }
            return dt;
        }

        /// <summary>
        /// A bound table has its accessible rows marked Deleted, walking backwards. An unbound grid
        /// clears its Rows collection directly.
        /// </summary>
        public void ClearRows()
        {
            var dt = Table;
            if (dt != null)
            {
                for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                    if (DataUtil.CanAccess(dt.Rows[i]))
                    {
                        dt.Rows[i].Delete();
                    }
                }
            }
            else
            {
                Rows.Clear();
            }
            Footer?.Invalidate();
        }

        /// <summary>
        /// Inserts numRow rows right after the current row. With copy set, each new row duplicates
        /// the source data with ID and IDItemReft reset to 0. Without copy, the new rows are blank.
        /// Afterwards RowOrder is renumbered 1..n over all accessible rows.
        /// </summary>
        public void CopyRows(bool copy = true, int numRow = 1)
        {
            var dt = Table;
            if (dt == null || CurrentRow == null || CurrentRow.IsNewRow) return;
            var source = ExtractDataRow(CurrentRow);
            if (source == null) return;
            // A source row that is not in the table gives -1 here, so the copies are appended at
            // the end instead.
            int index = dt.Rows.IndexOf(source);
            if (index < 0)
            {
                index = dt.Rows.Count - 1;
            }
            // Uses the source's RowOrder when it is positive, otherwise the grid position plus
            // one. For a source with RowOrder 4 and numRow 2, the copies get 5 and 6 before the
            // final renumbering.
            int rowOrder = dt.Columns.Contains("RowOrder") && CoreCols.GetInt("RowOrder", source, 0) > 0 ? CoreCols.GetInt("RowOrder", source, 0) : CurrentRow.Index + 1;
            for (int i = 0; i < numRow; i++)
            {
                var newRow = dt.NewRow();
                if (copy)
                {
                    DataUtil.CopyRow(source, newRow, DataUtil.GetColumns(dt));
                    if (dt.Columns.Contains("ID"))
                        newRow["ID"] = 0;
                    if (dt.Columns.Contains("IDItemReft"))
                        newRow["IDItemReft"] = 0;
                    if (dt.Columns.Contains("RowOrder"))
                        newRow["RowOrder"] = ++rowOrder;
                }
                // Each copy goes after the previous one. InsertAt at exactly Count appends, and
                // the else branch covers positions beyond Count.
                index += 1;
                if (index <= dt.Rows.Count)
                {
                    dt.Rows.InsertAt(newRow, index);
                }
                else
                {
                    dt.Rows.Add(newRow);
                }
                // EvalOn runs only after the row has been added to the table.
                if (copy && dt.Columns.Contains("MaBienThe"))
                {
                    EvalOn(newRow, "MaBienThe");
                }
            }
            // Renumbering overwrites the values set in the loop and shifts the later rows down by
            // numRow.
            if (dt.Columns.Contains("RowOrder"))
            {
                int order = 0;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (DataUtil.CanAccess(dt.Rows[i]))
                    {
                        dt.Rows[i]["RowOrder"] = ++order;
                    }
                }
            }
            AfterFormat();
            AfterCopyRows?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Sets one column to a value on every row or only on the selected rows. A null value or an
        /// empty name returns without any change. DBNull.Value, however, passes the check.
        /// </summary>
        public void MassChange(string colName, object value, bool changeAll = true)
        {
            if (string.IsNullOrEmpty(colName) || value == null)
                return;
            var dt = Table;
            if (dt != null && dt.Columns.Contains(colName))
            {
                if (changeAll)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (DataUtil.CanAccess(row))
                        {
                            CoreCols.SetValue(colName, row, value);
                        }
                    }
                }
                else
                {
                    // Selected rows are taken from SelectedRowsList as DataRows, so this path only
                    // applies to table-backed grids.
                    foreach (DataRow row in SelectedRowsList)
                    {
                        if (DataUtil.CanAccess(row))
                        {
                            CoreCols.SetValue(colName, row, value);
                        }
                    }
                }
                Footer?.Invalidate();
                return;
            }
            // For unbound grids, grid cells are written directly instead, skipping the new-row
            // placeholder and group header rows.
            if (Columns.Contains(colName))
            {
                var rows = changeAll ? Rows.Cast<DataGridViewRow>() : SelectedRows.Cast<DataGridViewRow>();
                foreach (var row in rows)
                {
                    if (!row.IsNewRow && !(row.Tag is FlatGroupRowInfo))
                        row.Cells[colName].Value = value;
                }
                Footer?.Invalidate();
            }
        }

        /// <summary>
        /// Turns on wrapping for the named columns, silently ignoring empty or unknown names. It
        /// then re-measures every row and returns the grid so calls can be chained.
        /// </summary>
        public FlatGrid WithWordWrap(params string[] cols)
        {
            foreach (var col in cols ?? new string[0])
            {
                if (!string.IsNullOrEmpty(col) && Columns.Contains(col))
                {
                    Columns[col].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                }
            }
            AutoSizeRows();
            return this;
        }

        /// <summary>
        /// Only visible columns count, so a hidden wrap column does not enlarge rows.
        /// </summary>
        private bool HasWrapColumns()
        {
            return Columns.Cast<DataGridViewColumn>()
                .Any(c => c.Visible && c.DefaultCellStyle.WrapMode == DataGridViewTriState.True);
        }

        public void AutoSizeRows()
        {
            AutoSizeRows(0, Rows.Count - 1);
        }

        /// <summary>
        /// The start index is clamped to 0 and the loop stops at the last row, so out-of-range
        /// bounds are accepted. With no wrap column, rows are reset to the template height.
        /// Otherwise each row takes its preferred height, but never less than the template height.
        /// </summary>
        public void AutoSizeRows(int fromRow, int toRow)
        {
            int rowHeight = RowTemplate.Height;
            bool wrap = HasWrapColumns();
            for (int i = Math.Max(0, fromRow); i <= toRow && i < Rows.Count; i++)
            {
                var row = Rows[i];
                if (row.IsNewRow || !row.Visible || row.Tag is FlatGroupRowInfo)
                    continue;
                int height = wrap
                    ? row.GetPreferredHeight(i, DataGridViewAutoSizeRowMode.AllCellsExceptHeader, true)
                    : rowHeight;
                row.Height = Math.Max(rowHeight, height);
            }
        }

        /// <summary>
        /// Fits each visible column to its content, clamped between MinimumWidth and maxWidth. Each
        /// width is recorded through SetOriginalColumnWidth, and the last column is adjusted to
        /// fill the remaining space.
        /// </summary>
        public void AutoSizeCols(int maxWidth = 400)
        {
            foreach (DataGridViewColumn col in Columns)
            {
                if (!col.Visible)
                    continue;
                int preferred = col.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true);
                int width = Math.Max(col.MinimumWidth, Math.Min(maxWidth, preferred));
                col.Width = width;
                SetOriginalColumnWidth(col.Name, width);
            }
            AdjustLastColumnWidth();
        }
        /// <summary>
        /// Lazily yields one text array per visible data row, with cells in the same order as cols,
        /// taken from CellTextAt.
        /// </summary>
        private IEnumerable<string[]> GetExportRows(List<DataGridViewColumn> cols)
        {
            foreach (int rowIndex in VisibleDataRowIndexes())
            {
                yield return cols.Select(c => CellTextAt(rowIndex, c)).ToArray();
            }
        }
        /// <summary>
        /// Uses DisplayIndex order so exports follow the on-screen column order, not the collection
        /// order. Check columns are left out.
        /// </summary>
        private List<DataGridViewColumn> GetExportColumns()
        {
            return Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && !IsCheckColumn(c))
                .OrderBy(c => c.DisplayIndex)
                .ToList();
        }

        /// <summary>
        /// Quotes a field only when it contains the separator, a quote or a line break, doubling
        /// any inner quotes. For example, a"b becomes "a""b". The whole file is built in memory and
        /// written as UTF-8 with a byte-order mark.
        /// </summary>
        public void SaveToCsv(string filePath, char separator = ',')
        {
            var cols = GetExportColumns();
            var sb = new StringBuilder();
            Func<string, string> q = v => v.IndexOfAny(new[] { separator, '"', '\r', '\n' }) >= 0
                ? "\"" + v.Replace("\"", "\"\"") + "\"" : v;

            sb.AppendLine(string.Join(separator.ToString(), cols.Select(c => q(c.HeaderText ?? string.Empty))));
            foreach (var row in GetExportRows(cols))
            {
                sb.AppendLine(string.Join(separator.ToString(), row.Select(q)));
            }

            File.WriteAllText(filePath, sb.ToString(), new UTF8Encoding(true));
        }

        /// <summary>
        /// Writes a standalone HTML table. The title falls back from title to GridViewName to
        /// "Grid". Every header and cell is HTML-encoded. Columns whose ValueType is numeric get
        /// the class n, which the embedded style right-aligns.
        /// </summary>
        public void SaveToHtml(string filePath, string title = null)
        {
            var cols = GetExportColumns();
            var sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html><html><head><meta charset=\"utf-8\">");
            sb.AppendLine("<title>" + System.Net.WebUtility.HtmlEncode(title ?? GridViewName ?? "Grid") + "</title>");
            sb.AppendLine("<style>body{font-family:'Segoe UI',sans-serif;font-size:13px}" +
                          "table{border-collapse:collapse}th,td{border:1px solid #cbd5e1;padding:4px 8px}" +
                          "th{background:#f1f5f9;text-align:left}td.n{text-align:right}</style>");
            sb.AppendLine("</head><body><table><thead><tr>");
            foreach (var c in cols)
                sb.Append("<th>").Append(System.Net.WebUtility.HtmlEncode(c.HeaderText ?? string.Empty)).Append("</th>");
            sb.AppendLine("</tr></thead><tbody>");
            bool[] numeric = cols.Select(c => IsNumericType(c.ValueType)).ToArray();
            foreach (var row in GetExportRows(cols))
            {
                sb.Append("<tr>");
                for (int i = 0; i < row.Length; i++)
                    sb.Append(numeric[i] ? "<td class=\"n\">" : "<td>")
                      .Append(System.Net.WebUtility.HtmlEncode(row[i])).Append("</td>");
                sb.AppendLine("</tr>");
            }
            sb.AppendLine("</tbody></table></body></html>");
            File.WriteAllText(filePath, sb.ToString(), new UTF8Encoding(true));
        }

        /// <summary>
        /// Turns a .NET format string into an Excel number format. "{0:N2}" is first reduced to
        /// "N2". N, F and P with up to two digits map as follows: N2 becomes #,##0.00, F0 becomes
        /// 0, P1 becomes 0.0%, and a bare N defaults to 2 decimals. Other single letters give the
        /// fallback, and longer custom patterns such as dd/MM/yyyy pass through unchanged.
        /// </summary>
        private static string ExcelNumberFormat(string fmt, string fallback)
        {
            if (string.IsNullOrWhiteSpace(fmt))
            {
                return fallback;
            }
            fmt = fmt.Trim();
            int placeholder = fmt.IndexOf("{0:", StringComparison.Ordinal);
            if (placeholder >= 0)
            {
                int end = fmt.IndexOf('}', placeholder);
                // A missing closing brace makes end -1, and "{0:}" has nothing inside it. Both
                // leave an empty string, which gives the fallback.
                fmt = end > placeholder + 3 ? fmt.Substring(placeholder + 3, end - placeholder - 3) : string.Empty;
                if (fmt.Length == 0)
                {
                    return fallback;
                }
            }
            char c = char.ToUpperInvariant(fmt[0]);
            if (fmt.Length <= 3 && "NFP".IndexOf(c) >= 0 && (fmt.Length == 1 || int.TryParse(fmt.Substring(1), out _)))
            {
                int decimals = fmt.Length == 1 ? 2 : int.Parse(fmt.Substring(1));
                string zeros = decimals > 0 ? "." + new string('0', decimals) : string.Empty;
                if (c == 'N')
                {
                    return "#,##0" + zeros;
                }
                if (c == 'F')
                {
                    return "0" + zeros;
                }
                return "0" + zeros + "%";
            }
            if (fmt.Length == 1)
            {
                return fallback;
            }
            return fmt;
        }

        /// <summary>
        /// Builds one sheet in memory with the OfficeOpenXml package. Styled headers go in row 1
        /// and visible data rows start at row 2. The outcome is reported to the user: success with
        /// the path, or failure with the error message, which is also logged.
        /// </summary>
        public void ExportToExcel(string filePath)
        {
            try
            {
                using (var p = new OfficeOpenXml.ExcelPackage())
                {
                    var worksheet = p.Workbook.Worksheets.Add("Sheet1");
                    worksheet.View.ShowGridLines = true;
                    var cols = GetExportColumns();
                    for (int i = 0; i < cols.Count; i++)
                    {
                        var cell = worksheet.Cells[1, i + 1];
                        cell.Value = cols[i].HeaderText;
                        cell.Style.Font.Bold = true;
                        cell.Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                        cell.Style.Fill.BackgroundColor.SetColor(Color.FromArgb(0xF0, 0xF7, 0xFF));
                        cell.Style.Border.BorderAround(OfficeOpenXml.Style.ExcelBorderStyle.Thin, Color.FromArgb(0xAD, 0xD8, 0xE6));
                    }
                    int r = 2;
                    foreach (int rowIndex in VisibleDataRowIndexes())
                    {
                        for (int i = 0; i < cols.Count; i++)
                        {
                            var cell = worksheet.Cells[r, i + 1];
                            object v = CellValueAt(rowIndex, cols[i]);
                            // Null and DBNull cells stay empty but still get a border.
                            if (v != null && v != DBNull.Value)
                            {
                                // double, decimal, float, int and long are stored as numbers with
                                // the column's money-aware format. Any other value type, short
                                // included, is written as text by the final branch.
                                if (v is double || v is decimal || v is float || v is int || v is long)
                                {
                                    cell.Value = Convert.ToDouble(v);
                                    cell.Style.Numberformat.Format = ExcelNumberFormat(ResolveMoneyFormat(cols[i], cols[i].DefaultCellStyle.Format), "#,##0.##");
                                }
                                else if (v is DateTime dt)
                                {
                                    cell.Value = dt;
                                    cell.Style.Numberformat.Format = ExcelNumberFormat(cols[i].DefaultCellStyle.Format, "dd/MM/yyyy");
                                }
                                else
                                {
                                    cell.Value = v.ToString();
                                }
                            }
                            cell.Style.Border.BorderAround(OfficeOpenXml.Style.ExcelBorderStyle.Thin, Color.FromArgb(0xE0, 0xE0, 0xE0));
                        }
                        r++;
                    }
                    if (cols.Count > 0)
                    {
                        // Math.Max keeps the range valid when there are no data rows and only the
                        // header exists.
                        worksheet.Cells[1, 1, Math.Max(1, r - 1), cols.Count].AutoFitColumns();
                    }
                    p.SaveAs(new FileInfo(filePath));
                }
                Views.Msg.Info("Xuất file Excel thành công!\n" + filePath);
            }
            catch (Exception ex)
            {
                log.Error("ExportToExcel error: {0}", ex.Message);
                Views.Msg.Error("Lỗi xuất Excel: " + ex.Message);
            }
        }

        /// <summary>
        /// Reuses an existing file at the destination path and generates the template only when
        /// none exists. A failure to open the file is only logged, and the path is still returned.
        /// </summary>
        public string ExportTemplate(string template = "Import.xlsx", string title = "Import")
        {
            string dest = ImportExport.ExportUtils.GetDestFile(template);
            if (!File.Exists(dest))
            {
                dest = ImportExport.ExportUtils.GenerateTemplate(this, template, title);
            }
            try
            {
                Process.Start(dest);
            }
            catch (Exception ex)
            {
                log.Error("ExportTemplate error: {0}", ex.Message);
            }
            return dest;
        }
        /// <summary>
        /// Checked keeps rows where the field is 1, Indeterminate keeps rows where it is 0, and
        /// Unchecked removes this filter. The filter is merged with the others in ApplyAllFilters.
        /// Without a table or the column, the current filter is left unchanged.
        /// </summary>
        public void FilterSuDung(CheckState state, string field = "SuDung")
        {
            var dt = Table;
            if (dt == null || !dt.Columns.Contains(field))
            {
                return;
            }
            suDungField = field;
            if (state == CheckState.Checked)
            {
                suDungRowFilter = FilterColumnExpr(field) + " = 1";
            }
            else if (state == CheckState.Indeterminate)
            {
                suDungRowFilter = FilterColumnExpr(field) + " = 0";
            }
            else
            {
                suDungRowFilter = string.Empty;
            }
            ApplyAllFilters();
            Invalidate();
            Footer?.Invalidate();
        }
        /// <summary>
        /// Prefers a visible, enabled SydaraSearch on the same form that resolves to this grid.
        /// Otherwise it creates the built-in find bar on first use, positions it and reruns the
        /// search with the current text.
        /// </summary>
        public void ShowFindBar()
        {
            var linkedSearch = FindLinkedSearchBox();
            if (linkedSearch != null)
            {
                linkedSearch.Focus();
                linkedSearch.SelectAll();
                return;
            }
            if (findBarPanel == null)
                CreateFindBar();
            PositionFindBar();
            findBarPanel.Visible = true;
            findBarPanel.BringToFront();
            txtFind.Focus();
            txtFind.SelectAll();
            PerformFind(txtFind.Text, true);
        }

        private SydaraSearch FindLinkedSearchBox()
        {
            var frm = FindForm();
            return frm == null ? null : FindLinkedSearchBox(frm.Controls);
        }

        /// <summary>
        /// A depth-first search of the control tree. A SydaraSearch that belongs to another grid is
        /// not searched inside.
        /// </summary>
        private SydaraSearch FindLinkedSearchBox(Control.ControlCollection controls)
        {
            foreach (Control ctrl in controls)
            {
                if (ctrl is SydaraSearch search)
                {
                    if (search.Visible && search.Enabled && search.ResolveFlatGrid() == this)
                    {
                        return search;
                    }
                    continue;
                }
                if (ctrl.HasChildren)
                {
                    var nested = FindLinkedSearchBox(ctrl.Controls);
                    if (nested != null)
                    {
                        return nested;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the results and resets the index to -1 before repainting, then returns focus to
        /// the grid.
        /// </summary>
        public void HideFindBar()
        {
            if (findBarPanel != null)
            {
                findBarPanel.Visible = false;
            }
            findResults.Clear();
            currentFindIndex = -1;
            Invalidate();
            this.Focus();
        }
        /// <summary>
        /// Pins the bar 25 px in from the right edge and 4 px from the top. On a narrow grid, x
        /// stops at 10 so the bar stays visible.
        /// </summary>
        private void PositionFindBar()
        {
            if (findBarPanel == null)
                return;
            int x = this.ClientSize.Width - findBarPanel.Width - 25;
            int y = 4;
            findBarPanel.Location = new Point(Math.Max(10, x), y);
        }
        /// <summary>
        /// Builds the bar once. Typing reruns the search, Enter moves to the next match,
        /// Shift+Enter to the previous one, and Escape hides the bar. The tooltip is created with
        /// the components container.
        /// </summary>
        private void CreateFindBar()
        {
            findBarPanel = new Panel
            {
                Size = new Size(270, 32),
                BackColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                Anchor = AnchorStyles.Top | AnchorStyles.Right
            };
            txtFind = new TextBox
            {
                Location = new Point(6, 5),
                Size = new Size(110, DateGlyphWidth),
                BorderStyle = BorderStyle.None,
                Font = new Font("Segoe UI", 9.5F)
            };
            txtFind.TextChanged += (s, ev) => PerformFind(txtFind.Text, true);
            findToolTip = new ToolTip(components)
            {
                AutoPopDelay = 30000,
                InitialDelay = 400,
                ToolTipTitle = "Tìm kiếm & lọc"
            };
            findToolTip.SetToolTip(txtFind, FindFilterHelpText);
            txtFind.KeyDown += (s, ev) =>
            {
                if (ev.KeyCode == Keys.Return)
                {
                    FindNext(!ev.Shift);
                    ev.Handled = true;
                    // SuppressKeyPress keeps the Enter key press from reaching the text box.
                    ev.SuppressKeyPress = true;
                }
                else if (ev.KeyCode == Keys.Escape)
                {
                    HideFindBar();
                    ev.Handled = true;
                }
            };
            lblFindCount = new Label
            {
                Location = new Point(118, 7),
                Size = new Size(60, 18),
                Text = "0/0",
                ForeColor = Color.FromArgb(100, 116, 139),
                Font = new Font("Segoe UI", 8.5F),
                TextAlign = ContentAlignment.MiddleCenter
            };
            btnFindPrev = new Button
            {
                Location = new Point(182, 3),
                Size = new Size(24, 24),
                Text = "▲",
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 7.5F)
            };
            btnFindPrev.FlatAppearance.BorderSize = 0;
            btnFindPrev.Click += (s, ev) => FindNext(false);
            btnFindNext = new Button
            {
                Location = new Point(208, 3),
                Size = new Size(24, 24),
                Text = "▼",
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 7.5F)
            };
            btnFindNext.FlatAppearance.BorderSize = 0;
            btnFindNext.Click += (s, ev) => FindNext(true);
            btnFindClose = new Button
            {
                Location = new Point(236, 3),
                Size = new Size(24, 24),
                Text = "✕",
                FlatStyle = FlatStyle.Flat,
                Font = new Font("Segoe UI", 8F),
                ForeColor = Color.FromArgb(148, 163, 184)
            };
            btnFindClose.FlatAppearance.BorderSize = 0;
            btnFindClose.Click += (s, ev) => HideFindBar();
            findBarPanel.Controls.Add(txtFind);
            findBarPanel.Controls.Add(lblFindCount);
            findBarPanel.Controls.Add(btnFindPrev);
            findBarPanel.Controls.Add(btnFindNext);
            findBarPanel.Controls.Add(btnFindClose);
            this.Controls.Add(findBarPanel);
        }

        /// <summary>
        /// Returns the filter columns when there are any, otherwise the data source columns.
        /// </summary>
        public List<string> SearchColumns()
        {
            var filter_columns = FilterColumns();
            return filter_columns.Count > 0 ? filter_columns : DataSourceColumns;
        }
    }
}

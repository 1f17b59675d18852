/*
 * Adds a tick-box column, sorting, redraw suspension, edit events and cell formatting to a
 * DataGridView subclass. Check marks live in the bound DataRows. Every change goes through
 * WriteCheck and then AfterCheckChange, which marks the cached header state dirty, repaints, and
 * raises CheckedChanged. Sorting takes one of two paths: grouped views sort the source table's
 * DefaultView and rebuild the group rows, while plain views use the control's own Sort. Redraw is
 * a nesting counter around WM_SETREDRAW, so each suspend needs a matching resume. The IGridData
 * members, the forwarding properties and the parsing helpers connect the grid to callers and to
 * row-filter text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TalriRo;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        #region Flat public API
        /// <summary>
        /// The row scope that CheckAll and the header state work on: the rows from AllDataRows,
        /// minus nulls and rows that are Deleted or Detached.
        /// </summary>
        private IEnumerable<DataRow> CheckScopeRows()
        {
            return AllDataRows().Where(r => r != null &&
                                            r.RowState != DataRowState.Deleted &&
                                            r.RowState != DataRowState.Detached);
        }

        [Browsable(false)]
        public List<DataRow> CheckedRows
        {
            get
            {
                // A new list is built on every read, so callers get a copy that they may change
                // freely.
                List<DataRow> result = new List<DataRow>();
                DataTable table = Table;
                // Returns an empty list when there is no check column, no table, or the table has
                // no column named checkColumnName.
                if (!HasCheckColumn || table == null || !table.Columns.Contains(checkColumnName)) return result;
                // The grid-visible scope first, then the remainder of the
                // backing table.
                HashSet<DataRow> seen = new HashSet<DataRow>();
                foreach (DataRow row in CheckScopeRows())
                {
                    // HashSet.Add returns false for a row already seen, so a row that is both in
                    // the scope and in the table is listed once. Example: scope A, B both checked;
                    // table A, B, C with C checked gives the list A, B, C.
                    if (IsCheckedRow(row) && seen.Add(row)) result.Add(row);
                }
                foreach (DataRow row in table.Rows)
                {
                    if (IsCheckedRow(row) && seen.Add(row)) result.Add(row);
                }
                return result;
            }
        }

        [Browsable(false)]
        public int CheckedCount
        {
            // Rebuilds the whole CheckedRows list on every read, so the cost grows with the row
            // count. Read it once rather than inside a loop.
            get { return CheckedRows.Count; }
        }

        public bool IsChecked(int rowIndex)
        {
            // Maps the grid row index to its DataRow with GetDataRow before reading the check.
            return HasCheckColumn && IsCheckedRow(GetDataRow(rowIndex));
        }

        public void SetChecked(int rowIndex, bool value)
        {
            if (!HasCheckColumn) return;

            // Runs the repaint and CheckedChanged only when WriteCheck reports a change, so
            // setting the value a row already has raises nothing.
            if (WriteCheck(GetDataRow(rowIndex), value))
                AfterCheckChange();
        }

        public void CheckAll(bool value)
        {
            if (!HasCheckColumn) return;

            // The query is turned into a list first, so the writes run over a fixed set of rows
            // and not over a live enumeration.
            UpdateChecks(CheckScopeRows().ToList(), value);
        }

        public void ClearChecks()
        {
            DataTable table = Table;
            // Unlike CheckAll(false), this needs the backing table and goes past the visible
            // scope.
            if (!HasCheckColumn || table == null) return;

            // Reset every row of the table, not only the grid-visible scope.
            UpdateChecks(table.Rows.Cast<DataRow>().ToList(), false);
        }

        /// <summary>
        /// Writes one value to many rows as a single batch and raises at most one AfterCheckChange,
        /// even when several rows change.
        /// </summary>
        private void UpdateChecks(List<DataRow> rows, bool value)
        {
            // An empty or null list returns before redraw is suspended, so no repaint or event
            // happens.
            if (rows == null || rows.Count == 0) return;

            bool changed = false;

            // The counter stays raised for the whole loop, so code that reads checkBulkUpdate can
            // tell that a batch write is running.
            checkBulkUpdate++;
            // Setting Redraw to false suspends painting, which stops each row write from
            // repainting on its own. It must be balanced by the Redraw = true in the finally
            // block.
            Redraw = false;
            try
            {
                foreach (DataRow row in rows)
                {
                    // Uses a non-short-circuit OR, so every row is written even after one of them
                    // has already changed.
                    changed |= WriteCheck(row, value);
                }
            }
            finally
            {
                // The finally block restores the counter and redraw even if WriteCheck throws. In
                // that case the exception skips AfterCheckChange.
                checkBulkUpdate--;
                Redraw = true;
                Invalidate();
            }

            if (changed)
                AfterCheckChange();
        }

        private void AfterCheckChange()
        {
            // Clears the cache first, so a CheckedChanged handler that calls GetHeaderCheckState
            // gets a freshly computed state.
            checkHeaderStateDirty = true;
            InvalidateCheckHeader();

            if (Columns.Contains(checkColumnName))
                InvalidateColumn(Columns[checkColumnName].Index);

            if (Footer != null)
                Footer.Invalidate();

            // The event is raised last, after the header, the column and the Footer have been
            // invalidated.
            if (CheckedChanged != null)
                CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Tri-state value of the header box. No rows or none checked gives Unchecked, all checked
        /// gives Checked, and a mix gives Indeterminate. Example: three rows with two checked gives
        /// Indeterminate.
        /// </summary>
        public CheckState GetHeaderCheckState()
        {
            if (!HasCheckColumn)
                return CheckState.Unchecked;
            // The cached value is reused until checkHeaderStateDirty is set again, which
            // AfterCheckChange does.
            if (!checkHeaderStateDirty)
                return checkHeaderState;

            bool hasChecked = false;
            bool hasUnchecked = false;
            bool hasRows = false;

            foreach (DataRow row in CheckScopeRows())
            {
                hasRows = true;
                if (IsCheckedRow(row))
                    hasChecked = true;
                else
                    hasUnchecked = true;

                // Once both kinds have been seen the answer can only be Indeterminate, so the scan
                // stops early.
                if (hasChecked && hasUnchecked)
                    break;
            }

            checkHeaderState = !hasRows || !hasChecked
                ? CheckState.Unchecked
                : hasUnchecked ? CheckState.Indeterminate : CheckState.Checked;
            checkHeaderStateDirty = false;
            return checkHeaderState;
        }
        #endregion

        // Toggles the check of a plain data row. Returns false when the cell is
        // not a check cell of a data row, so callers can fall through to normal
        // handling.
        private bool TryToggleCheckColumnRow(int rowIndex, int colIndex)
        {
            if (!IsCheckColumnIndex(colIndex) || !IsDataRowIndex(rowIndex)) return false;

            DataRow row = GetDataRow(rowIndex);
            // A null row or a read-only row or cell still returns true: the click is taken but
            // nothing is toggled.
            if (row == null || IsKeptReadOnlyRow(rowIndex) || IsKeptReadOnly(rowIndex, colIndex)) return true;

            // The check cell becomes the current cell before toggling. If it can't be made
            // current, the click is taken without a toggle.
            if ((CurrentCell == null || CurrentCell.RowIndex != rowIndex || CurrentCell.ColumnIndex != colIndex) &&
                !TrySetCurrentCell(rowIndex, colIndex)) return true;

            // BeforeEdit or StartEdit subscribers can veto the toggle by setting Cancel.
            if (!RaiseBeginEditEvents(rowIndex, Columns[colIndex].Name, true)) return true;
            // An open editor is discarded and closed, so its pending value does not replace the
            // toggled value.
            if (IsCurrentCellInEditMode) { CancelEdit(); EndEdit(); }

            if (WriteCheck(row, !IsCheckedRow(row)))
            {
                InvalidateCell(colIndex, rowIndex);
                // Calls OnCellEndEdit by hand, so CellEndEdit subscribers react to the toggle as
                // if it were a finished edit.
                OnCellEndEdit(new DataGridViewCellEventArgs(colIndex, rowIndex));
                AfterCheckChange();
            }
            return true;
        }

        /// <summary>
        /// Returns false outside the row range and in virtual mode. GetRowState reads the flags
        /// without unsharing the row.
        /// </summary>
        private bool IsKeptReadOnlyRow(int rowIndex)
        {
            if (rowIndex < 0 || rowIndex >= Rows.Count || IsVirtual)
                return false;

            return (Rows.GetRowState(rowIndex) & DataGridViewElementStates.ReadOnly) != 0;
        }

        // Keyboard toggle on the check cell: toggles the row or the whole group.
        private bool TryToggleCheckColumnByKey()
        {
            if (CurrentCell == null || !IsCheckColumnIndex(CurrentCell.ColumnIndex)) return false;

            int rowIndex = CurrentCell.RowIndex;
            // Group and subtotal rows are recognised by a FlatGroupRowInfo in the shared row's
            // Tag. SharedRow avoids unsharing, and virtual mode never checks for one.
            FlatGroupRowInfo info = rowIndex >= 0 && rowIndex < Rows.Count && !IsVirtual ? Rows.SharedRow(rowIndex).Tag as FlatGroupRowInfo : null;
            if (info != null)
            {
                // On a subtotal row the key is still taken (true) but nothing is toggled. On a
                // group row the whole group is toggled.
                if (!info.IsSubtotalRow) ToggleGroupCheck(info, checkColumnName);
                return true;
            }

            return TryToggleCheckColumnRow(rowIndex, CurrentCell.ColumnIndex);
        }

        // Header of the check column = select/deselect all rows in scope.
        private bool HandleCheckColumnHeaderClick(DataGridViewCellMouseEventArgs e)
        {
            // Returns false for any other button or column, so normal header handling, such as
            // sorting, can run.
            if (e.Button != MouseButtons.Left || !IsCheckColumnIndex(e.ColumnIndex)) return false;

            // Clicks on the quick-filter part of the header are swallowed.
            if (QuickFilterRowVisible)
            {
                // Cell mouse coordinates are relative to the cell, so e.Y is compared with the
                // height of the header cell.
                Rectangle headerBounds = GetCellDisplayRectangle(e.ColumnIndex, -1, false);
                // The bottom GetQuickFilterRowHeight pixels belong to the filter. Example: a
                // header 48 high with a 22-pixel filter row takes clicks at Y 26 and below as
                // filter clicks.
                if (e.Y >= headerBounds.Height - GetQuickFilterRowHeight()) return true;
            }

            // A fully checked header unchecks every row in scope. Unchecked or Indeterminate
            // checks them all.
            CheckAll(GetHeaderCheckState() != CheckState.Checked);
            return true;
        }

        // Paints the check box in the header of the check column.
        private bool PaintCheckColumnHeader(DataGridViewCellPaintingEventArgs e, Color headerBg,
            int headerContentHeight, bool isHovered)
        {
            if (e.RowIndex != -1 || !IsCheckColumnIndex(e.ColumnIndex)) return false;

            // The box is placed in a rectangle only headerContentHeight tall, not the full header
            // cell.
            Rectangle headerRect = new Rectangle(e.CellBounds.Left, e.CellBounds.Top, e.CellBounds.Width, headerContentHeight);
            DrawFlatCheckBox(e.Graphics, headerRect, GetHeaderCheckState(), headerBg, isHovered);
            // Returning true tells the caller that this cell has been painted.
            return true;
        }

        // ---- BeforeSort event (FlexGrid compatible) ----
        public event EventHandler<FlatSortEventArgs> BeforeSort;

        private bool RaiseBeforeSort(DataGridViewCellMouseEventArgs e)
        {
            // The handler is copied into a local first, so an unsubscribe between the null check
            // and the call can't leave it null.
            EventHandler<FlatSortEventArgs> handler = BeforeSort;
            // Returns false, meaning do not cancel, when there is no subscriber, the column index
            // is out of range, or the button is not the left one.
            if (handler == null || e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count ||
                e.Button != MouseButtons.Left) return false;

            DataGridViewColumn column = Columns[e.ColumnIndex];
            if (column.SortMode == DataGridViewColumnSortMode.NotSortable) return false;

            FlatSortEventArgs args = new FlatSortEventArgs(e.ColumnIndex, column.Name);
            handler(this, args);
            // The return value is the subscriber's Cancel flag, and a true value cancels the sort.
            return args.Cancel;
        }
        #region Grouped-table full sort
        private bool IsGroupedView
        {
            // In grouped mode the grid has no DataSource: its rows are built from
            // groupedSourceTable by BuildGroupRows.
            get { return !IsVirtual && groupedSourceTable != null && base.DataSource == null; }
        }

        // Sorts grouped/subtotal tables over the WHOLE source rather than only the
        // rows inside already-loaded groups. Uses the source table's DefaultView so
        // DataRow state (Added marks, original values) is untouched.
        public void SortByColumn(string colName, ListSortDirection direction)
        {
            // Unknown column names return quietly. AllowUserSort also blocks sorts made from code.
            if (string.IsNullOrEmpty(colName) || !Columns.Contains(colName)) return;
            if (!AllowUserSort) return;

            DataGridViewColumn column = Columns[colName];
            if (IsGroupedView)
            {
                DataTable source = groupedSourceTable;
                // DataPropertyName is preferred as the source column, and the grid column's Name
                // is used when it is empty.
                string sourceColumn = string.IsNullOrEmpty(column.DataPropertyName) ? column.Name : column.DataPropertyName;
                if (!source.Columns.Contains(sourceColumn)) return;
                // The brackets let column names contain spaces. Example: Amount, descending gives
                // the sort string "[Amount] DESC".
                source.DefaultView.Sort = string.Format("[{0}] {1}",
                    source.Columns[sourceColumn].ColumnName,
                    direction == ListSortDirection.Descending ? "DESC" : "ASC");
                // The grouped rows are built from the source, so they have to be rebuilt before
                // the new order shows.
                BuildGroupRows();
            }
            else
            {
                if (IsVirtual) return;
                if (column.SortMode == DataGridViewColumnSortMode.NotSortable) return;
                // The plain path leaves out virtual mode and NotSortable columns before calling
                // the control's own Sort.
                Sort(column, direction);
            }
        }

        // Header click handler for grouped tables: flips the direction of the
        // current sort on that column (matching System.Windows.Forms click cycling).
        private bool SortGroupedByHeaderClick(DataGridViewCellMouseEventArgs e)
        {
            if (!IsGroupedView || e.Button != MouseButtons.Left || e.ColumnIndex < 0 ||
                e.ColumnIndex >= Columns.Count) return false;

            DataGridViewColumn column = Columns[e.ColumnIndex];
            // An Ascending glyph switches to descending. None or Descending switches to ascending.
            bool descending = column.HeaderCell.SortGlyphDirection == SortOrder.Ascending;
            SortByColumn(column.Name, descending ? ListSortDirection.Descending : ListSortDirection.Ascending);
            // Returns true even when SortByColumn exits early, so the click never falls through to
            // the control's own sorting.
            return true;
        }

        /// <summary>
        /// Reads the first key of the DefaultView sort string and shows its glyph. An empty sort
        /// clears every glyph.
        /// </summary>
        private void SyncGroupSortGlyph(DataTable dt)
        {
            string sort = dt?.DefaultView.Sort;
            if (string.IsNullOrWhiteSpace(sort))
            {
                foreach (DataGridViewColumn col in Columns) col.HeaderCell.SortGlyphDirection = SortOrder.None;
                return;
            }
            // Example: "[Amount] DESC, [Name]" gives the token "[Amount] DESC", so it is
            // descending with the name "Amount". Keys after the first are ignored.
            string token = sort.Split(',')[0].Trim();
            bool descending = token.EndsWith(" DESC", StringComparison.OrdinalIgnoreCase);
            string name = token;
            int lastSpace = token.LastIndexOf(' ');
            // The suffix is removed only when it is really ASC or DESC. A token such as "[Unit
            // Price]" keeps its whole text as the name and counts as ascending.
            if (lastSpace > 0 && (descending || token.EndsWith(" ASC", StringComparison.OrdinalIgnoreCase)))
                name = token.Substring(0, lastSpace);
            ShowSortGlyph(name.Trim().TrimStart('[').TrimEnd(']'), descending);
        }
        #endregion
        // Switches programmatically sorted columns back to Automatic so default
        // sorting resumes.
        private void RestoreAutomaticSort()
        {
            // Virtual mode is left alone. Only Programmatic columns are switched, so NotSortable
            // columns stay as they are.
            if (IsVirtual) return;
            foreach (DataGridViewColumn col in Columns)
            {
                if (col.SortMode == DataGridViewColumnSortMode.Programmatic)
                    col.SortMode = DataGridViewColumnSortMode.Automatic;
            }
        }

        // Null-safe, type-smart comparer for subtotal group keys. Numbers compare
        // numerically (so 1 < 10 < 100, not the string order), strings
        // case-insensitively; mixed types fall back to text comparison.
        internal static int CompareGroupValues(object a, object b)
        {
            bool aNull = a == null || a is DBNull;
            bool bNull = b == null || b is DBNull;
            if (aNull || bNull) return aNull == bNull ? 0 : (aNull ? -1 : 1);

            string aText = a as string;
            string bText = b as string;
            // Two strings are compared before the numeric check, so numeric-looking text such as
            // "10" and "9" is still compared as text.
            if (aText != null && bText != null) return string.Compare(aText, bText, StringComparison.CurrentCultureIgnoreCase);

            if (IsNumericType(a.GetType()) && IsNumericType(b.GetType()))
                return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));

            // Values of the same type that both implement IComparable, such as two DateTimes, use
            // their own ordering.
            if (a.GetType() == b.GetType() && a is IComparable ac)
                return ac.CompareTo(b);

            // Any other pair is compared by the text Fields.ToText gives for each value, ignoring
            // case.
            return string.Compare(Fields.ToText(a, ""), Fields.ToText(b, ""), StringComparison.CurrentCultureIgnoreCase);
        }

        public void ShowSortGlyph(string colName, bool descending)
        {
            foreach (DataGridViewColumn col in Columns)
            {
                // The name is matched ignoring case. Every other column's glyph is cleared, so an
                // unknown name clears all the glyphs.
                col.HeaderCell.SortGlyphDirection =
                    string.Equals(col.Name, colName, StringComparison.OrdinalIgnoreCase)
                        ? (descending ? SortOrder.Descending : SortOrder.Ascending)
                        : SortOrder.None;
            }
            // Only the header strip is invalidated, not the whole grid.
            if (ColumnHeadersVisible)
                Invalidate(new Rectangle(0, 0, ClientSize.Width, ColumnHeadersHeight));
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Redraw
        {
            // True only when no suspension is open. Suspensions nest.
            get { return redrawSuspendCount == 0; }
            set
            {
                if (!value)
                {
                    // Only the first suspension sends WM_SETREDRAW. The count still rises when
                    // there is no handle yet. Example: false, false, true leaves the count at 1
                    // and painting still off.
                    if (redrawSuspendCount++ == 0 && IsHandleCreated)
                        SendRedrawMessage(this.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
                    return;
                }

                // Each true undoes one false. Setting true when nothing is suspended does nothing.
                ResumeRedraw(true);
            }
        }

        private void ResumeRedraw(bool invalidateChildren)
        {
            // A resume without a matching suspend is ignored, so the count never goes below zero.
            if (redrawSuspendCount == 0) return;
            if (--redrawSuspendCount == 0)
            {
                if (IsHandleCreated)
                {
                    // Turning WM_SETREDRAW back on does not repaint by itself, so the pending
                    // layout is flushed and the grid and Footer are invalidated here.
                    SendRedrawMessage(this.Handle, WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
                    FlushPendingQuickFilterLayout();
                    Invalidate(invalidateChildren);
                    if (Footer != null) Footer.Invalidate();
                }
            }
        }

        public void ResetRedraw()
        {
            // Drops any nesting to a single level and then resumes, so painting comes back
            // whatever the count was. Example: a count of 3 becomes 1 and then 0.
            if (redrawSuspendCount > 1) redrawSuspendCount = 1;
            ResumeRedraw(true);
        }

        /// <summary>
        /// Column names currently configured for subtotal/totals (any non-Clear and
        /// non-None aggregate).
        /// </summary>
        public IEnumerable<string> GetSubTotalColNames()
        {
            // ToList returns a snapshot, so later changes to aggCols don't alter a list already
            // handed out.
            return aggCols
                .Where(kv => kv.Value != FlatAggregate.None && kv.Value != FlatAggregate.Clear)
                .Select(kv => kv.Key)
                .ToList();
        }

        /// <summary>
        /// The calculation interface treats grid row 0 as the first data row. A row counts as data
        /// when GetDataRow finds a DataRow for it.
        /// </summary>
        int IGridData.FirstDataRow { get { return 0; } }
        int IGridData.RowCount { get { return this.RowCount; } }
        bool IGridData.IsDataRow(int row) { return GetDataRow(row) != null; }
        /// <summary>
        /// The calculation context of a row is its DataRow, which is null for rows without one.
        /// </summary>
        object IGridData.GetCalcContext(int row) { return GetDataRow(row); }
        bool IGridData.ContainsCol(string col)
        {
            return !string.IsNullOrEmpty(col) && this.Columns.Contains(col);
        }
        string IGridData.CurrentColName
        {
            get { return (this.CurrentCell != null && this.CurrentCell.OwningColumn != null) ? this.CurrentCell.OwningColumn.Name : string.Empty; }
        }
        bool IGridData.AllowEditing { get { return !this.ReadOnly; } }
        bool IGridData.IsColVisible(string col)
        {
            return !string.IsNullOrEmpty(col) && this.Columns.Contains(col) && this.Columns[col].Visible;
        }

        void IGridData.EvalCell(int row, string column)
        {
            DataRow data = GetDataRow(row);
            if (data != null) Eval(data, column);
        }
        void IGridData.EvalDataRow(DataRow row, string column) { Eval(row, column); }
        void IGridData.EvalOnDataRow(DataRow row, string column) { EvalOn(row, column); }
        bool IGridData.HasDefaultValue(string col)
        {
            ColView cs;
            // False for empty or unknown names. Otherwise the value comes from the column's
            // ColView entry.
            return !string.IsNullOrEmpty(col) && colViewMap.TryGetValue(col, out cs) && cs.HasDefaultValue;
        }

        bool IGridData.ColumnsLoaded { get { return colViewMap.Count > 0; } }
        /// <summary>
        /// The version number is the number of ColView entries.
        /// </summary>
        int IGridData.ColumnsVersion { get { return colViewMap.Count; } }
        /// <summary>
        /// Returns a copied list of the column settings.
        /// </summary>
        IEnumerable<ColView> IGridData.GetColSettings() { return colViewMap.Values.ToList(); }
        #region ---- Edit events ----
        public event EventHandler<FlatEditEventArgs> BeforeEdit;     // cancellable
        public event EventHandler<FlatEditEventArgs> StartEdit;      // cancellable
        public event EventHandler<FlatValidateEditEventArgs> ValidateEdit;  // Cancel = reject the value
        public event EventHandler<FlatEditEventArgs> AfterEdit;      // notification
        public event EventHandler<FlatEditEventArgs> AfterAddRow;    // notification

        public event EventHandler<FlatGroupCheckEventArgs> AfterGroupCheck;  // notification

        private void RaiseAfterGroupCheckEvent(string colName, bool value, IReadOnlyList<System.Data.DataRow> rows)
        {
            // The ?. operator makes raising the event with no subscribers a no-op.
            AfterGroupCheck?.Invoke(this, new FlatGroupCheckEventArgs(colName, value, rows));
        }

        public event EventHandler<FlatKeyEditEventArgs> KeyDownEdit;
        private string ColNameAt(int col)
        {
            // Indexes out of range give an empty name rather than throwing.
            return col >= 0 && col < Columns.Count ? Columns[col].Name : string.Empty;
        }

        private int ColIndexOf(string colName)
        {
            // Returns -1 for empty or unknown names, and event args carry that value.
            return !string.IsNullOrEmpty(colName) && Columns.Contains(colName) ? Columns[colName].Index : -1;
        }

        /// <summary>
        /// BeforeEdit runs first, and a cancel there stops StartEdit from being raised. Each event
        /// gets its own args object, so a Cancel from one is not carried into the other.
        /// </summary>
        private bool RaiseBeginEditEvents(int row, string colName, bool raiseStartEdit)
        {
            int col = ColIndexOf(colName);
            FlatEditEventArgs beforeArgs = new FlatEditEventArgs(row, col, colName);
            if (BeforeEdit != null)
            {
                BeforeEdit(this, beforeArgs);
                if (beforeArgs.Cancel) return false;
            }

            if (!raiseStartEdit) return true;

            FlatEditEventArgs startArgs = new FlatEditEventArgs(row, col, colName);
            if (StartEdit != null)
            {
                StartEdit(this, startArgs);
                if (startArgs.Cancel) return false;
            }

            return true;
        }

        private bool RaiseValidateEditEvent(int row, string colName, string text)
        {
            EventHandler<FlatValidateEditEventArgs> handler = ValidateEdit;
            // With no subscriber the value is accepted. Otherwise the result is the inverse of the
            // subscriber's Cancel.
            if (handler == null) return true;

            FlatValidateEditEventArgs args = new FlatValidateEditEventArgs(row, ColIndexOf(colName), colName, text);
            handler(this, args);
            return !args.Cancel;
        }

        private void RaiseAfterEditEvent(int row, int col)
        {
            // The column name comes from ColNameAt, so an out-of-range column gives an empty name.
            if (AfterEdit != null) AfterEdit(this, new FlatEditEventArgs(row, col, ColNameAt(col)));
        }

        internal void RaiseAfterAddRowEvent(int row)
        {
            // The column reported is the current cell's column, or -1 when there is no current
            // cell.
            int col = this.CurrentCell != null ? this.CurrentCell.ColumnIndex : -1;
            int previous = addingRowIndex;
            // addingRowIndex holds the new row only while handlers run. The finally block puts
            // back the earlier value, even if a handler throws or the call is nested.
            addingRowIndex = row;
            try
            {
                if (AfterAddRow != null) AfterAddRow(this, new FlatEditEventArgs(row, col, ColNameAt(col)));
            }
            finally
            {
                addingRowIndex = previous;
            }
        }

        // Returns true when a subscriber handled the key; the key press is then
        // suppressed.
        private bool RaiseKeyDownEditEvent(KeyEventArgs key)
        {
            EventHandler<FlatKeyEditEventArgs> handler = KeyDownEdit;
            if (handler == null || CurrentCell == null) return false;

            int col = CurrentCell.ColumnIndex;
            FlatKeyEditEventArgs args = new FlatKeyEditEventArgs(CurrentCell.RowIndex, col, ColNameAt(col), key);
            handler(this, args);
            if (!key.Handled) return false;

            // SuppressKeyPress also stops the KeyPress that would follow, so the key does not
            // reach the cell.
            key.SuppressKeyPress = true;
            return true;
        }
        #endregion
        #region ---- Misc legacy members ----

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlatGridOptionsProxy Options { get { return optionsCompat ?? (optionsCompat = new FlatGridOptionsProxy(this)); } }
        /// <summary>
        /// Both events forward to SelectionChanged, so adding or removing a handler through either
        /// changes the same list.
        /// </summary>
        public event EventHandler AfterRowColChange
        {
            add { SelectionChanged += value; }
            remove { SelectionChanged -= value; }
        }
        public event EventHandler RowColChange
        {
            add { SelectionChanged += value; }
            remove { SelectionChanged -= value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowEditing { get { return !ReadOnly; } set { ReadOnly = !value; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int MouseRow
        {
            get
            {
                // Converts the screen cursor position to client coordinates before the hit test.
                // The result is -1 when the cursor is not over a row.
                Point p = this.PointToClient(Cursor.Position);
                return this.HitTest(p.X, p.Y).RowIndex;
            }
        }

        public void FormatGridView()
        {
            SetFormatGrid(GridViewName, 0);
        }

        public void Clear()
        {
            // A bound DataTable has its rows cleared. Any other data source is unbound. An unbound
            // grid clears its own rows.
            DataTable dt = this.DataSource as DataTable;
            if (dt != null) dt.Rows.Clear();
            else if (this.DataSource != null) this.DataSource = null;
            else Rows.Clear();
        }

        public void RemoveItem(int index)
        {
            // Indexes out of range are ignored.
            if (index < 0 || index >= Rows.Count) return;
            DataTable dt = this.DataSource as DataTable;
            if (dt != null)
            {
                DataRow data = ExtractDataRow(Rows[index]);
                // A row bound to a DataTable is marked with Delete rather than removed, so the
                // table's RowState change tracking applies.
                if (data != null) { data.Delete(); return; }
            }
            // The uncommitted new row can't be removed from the collection, so it is skipped.
            if (!Rows[index].IsNewRow) Rows.RemoveAt(index);
        }

        public void AddItem(object item = null)
        {
            try
            {
                DataTable dt = this.DataSource as DataTable;
                // A DataTable gets a new blank row, and a BindingSource gets AddNew. An unbound
                // grid adds a grid row, and any other data source gets nothing.
                if (dt != null) { dt.Rows.Add(dt.NewRow()); return; }
                BindingSource bs = this.DataSource as BindingSource;
                if (bs != null) { bs.AddNew(); return; }
                if (DataSource == null) Rows.Add();
            }
            catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FlatColCollection Cols { get { return colsCompat ?? (colsCompat = new FlatColCollection(this)); } }

        public void Select(int row, int col)
        {
            // Coordinates out of range leave the current cell unchanged.
            if (row >= 0 && row < Rows.Count && col >= 0 && col < Columns.Count)
                CurrentCell = Rows[row].Cells[col];
        }

        public void Select(int row, int col, bool show)
        {
            Select(row, col);
        }

        public FlatHitTestInfo HitTest(Point pt)
        {
            // Wraps the control's own hit test result in a FlatHitTestInfo.
            return new FlatHitTestInfo(base.HitTest(pt.X, pt.Y));
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowAddNew { get { return AllowUserToAddRows; } set { AllowUserToAddRows = value; } }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowDelete { get { return AllowUserToDeleteRows; } set { AllowUserToDeleteRows = value; } }

        public void StartEditing(int row, int col)
        {
            // '\0' starts editing without a typed key.
            StartEdittingGrid(row, col, '\0');
        }

        public void StartEditing(int row, int col, char key)
        {
            StartEdittingGrid(row, col, key);
        }
        #endregion

        #region Cell formatting and parsing
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            // The base class formats first. The helpers that follow adjust colours and styles on
            // the same CellStyle.
            base.OnCellFormatting(e);
            ApplyVirtualCellColor(e);
            ApplyKeptRowStyle(e);
            ApplySelectionKeepsRowStyle(e);
            // Default padding is added only when the style has none, so padding set explicitly is
            // kept.
            if (e.CellStyle != null && e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.CellStyle.Padding == Padding.Empty)
                e.CellStyle.Padding = CellTextPadding;

            // Leave room for the date glyph on the current cell.
            if (e.CellStyle != null && e.RowIndex == CurrentCellAddress.Y && e.ColumnIndex == CurrentCellAddress.X &&
                ShowsDateGlyph(e.RowIndex, e.ColumnIndex))
            {
                Padding padding = e.CellStyle.Padding;
                // Only the right padding is widened, by DateGlyphWidth.
                e.CellStyle.Padding = new Padding(padding.Left, padding.Top, padding.Right + DateGlyphWidth, padding.Bottom);
            }

            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= Rows.Count || e.ColumnIndex >= Columns.Count) return;
            // The new row and null or DBNull values stay unformatted.
            if (e.RowIndex == NewRowIndex) return;

            object value = e.Value;
            if (value == null || value == DBNull.Value) return;

            DataGridViewColumn column = Columns[e.ColumnIndex];
            string format = GetEffectiveFormat(column);
            bool numeric = IsNumericType(column.ValueType);
            // Strings and DateTimes skip this branch. A format containing "{0" is used as a
            // composite format, and any other format as a format string. Example: "N2" turns
            // 1234.5 into "1,234.50" in an English culture.
            if (!string.IsNullOrEmpty(format) && !(value is string) && value is IFormattable && !(value is DateTime))
            {
                try
                {
                    e.Value = format.Contains("{0")
                        ? string.Format(CultureInfo.CurrentCulture, format, value)
                        : ((IFormattable)value).ToString(format, CultureInfo.CurrentCulture);
                    e.FormattingApplied = true;
                }
                catch (FormatException)
                {
                    // Unusable format: the raw value is shown.
                }
            }
            else if (value is DateTime)
            {
                // With no column format, DateTime uses ThamSoHeThong.FormatDate, or "dd/MM/yyyy"
                // when that is null.
                if (string.IsNullOrEmpty(format)) format = ThamSoHeThong.FormatDate ?? "dd/MM/yyyy";
                try
                {
                    e.Value = ((DateTime)value).ToString(format);
                    e.FormattingApplied = true;
                }
                catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
            }

            // This changes the column's default alignment as a side effect of formatting: numbers
            // go to the right and DateTime columns to the centre.
            if (numeric && column.DefaultCellStyle.Alignment != DataGridViewContentAlignment.MiddleRight)
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            else if (column.ValueType == typeof(DateTime) && column.DefaultCellStyle.Alignment != DataGridViewContentAlignment.MiddleCenter)
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
        }

        protected override void OnCellParsing(DataGridViewCellParsingEventArgs e)
        {
            // A ValidateEdit rejection runs before the base class parses anything.
            if (RejectedByValidateEdit(e)) return;

            base.OnCellParsing(e);
            // Leaves the value alone when the base class or a CellParsing handler has already
            // parsed it.
            if (e.ParsingApplied || e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= Rows.Count || e.ColumnIndex >= Columns.Count) return;

            DataGridViewColumn column = Columns[e.ColumnIndex];
            Type type = e.DesiredType ?? column.ValueType;
            if (e.Value == null || type == null) return;

            string text = e.Value.ToString().Trim();
            if (IsNumericType(type))
            {
                // Empty numeric input becomes DBNull rather than zero.
                if (string.IsNullOrEmpty(text))
                {
                    e.Value = DBNull.Value;
                    e.ParsingApplied = true;
                    return;
                }
                // Text from the column's format is removed before converting, so a value typed as
                // it is displayed can still parse.
                text = StripFormatAffixes(text, column.DefaultCellStyle.Format);
                object number;
                if (TryConvertNumber(text, type, out number))
                {
                    // When MoneyFormat.IsZeroDecimal is true for the column's name or data
                    // property, the number goes through MoneyFormat.RoundValue.
                    if (MoneyFormat.IsZeroDecimal(column.Name, column.DataPropertyName))
                        number = MoneyFormat.RoundValue(number);
                    e.Value = number;
                }
                else
                {
                    // Unparsable input keeps the cell's previous value.
                    e.Value = Rows[e.RowIndex].Cells[e.ColumnIndex].Value ?? DBNull.Value;
                }
                e.ParsingApplied = true;
            }
            else if (type == typeof(DateTime))
            {
                if (string.IsNullOrEmpty(text))
                {
                    e.Value = DBNull.Value;
                    e.ParsingApplied = true;
                    return;
                }
                DateTime date;
                // DayFirstDateFormats are tried first, so text that fits them is read with the day
                // first. Current culture parsing and then invariant parsing are the fallbacks.
                if (DateTime.TryParseExact(text, DayFirstDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date) ||
                    DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out date) ||
                    DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                {
                    e.Value = date;
                }
                else
                {
                    e.Value = Rows[e.RowIndex].Cells[e.ColumnIndex].Value ?? DBNull.Value;
                }
                e.ParsingApplied = true;
            }
        }
        #endregion

        /// <summary>
        /// Literal for a value in a row-filter expression.
        /// </summary>
        private static string FilterLiteral(Type type, string value)
        {
            if (IsNumericType(type))
            {
                if (TryParseFilterNumber(value, out decimal number)) return number.ToString(CultureInfo.InvariantCulture);
            }
            else if (type == typeof(DateTime))
            {
                if (DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date) || TryParseDayFirstDate(value, out date))
                {
                    // The invariant pattern inside # marks means the DataView expression reads the
                    // date the same way whatever the current culture is.
                    return "#" + date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "#";
                }
            }

            // Single quotes are doubled: it's becomes 'it''s'. A null value gives ''.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        private static bool TryParseFilterNumber(string text, out decimal value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(text) || !TryGetNumericValue(text.Trim(), out double number)) return false;

            try
            {
                // Convert.ToDecimal throws OverflowException for doubles outside decimal's range,
                // such as 1e30, and for NaN. Both return false here.
                value = Convert.ToDecimal(number);
                return true;
            }
            catch (OverflowException)
            {
                return false;
            }
        }
    }
}

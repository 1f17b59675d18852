/*
 * Overlays a FlatGridComboEditor control on a grid cell for every column registered in
 * comboEditors, instead of using the grid's own text editor. The overlay opens from a click, a
 * begin-edit or a key, and its value is written back with SetValue. activeComboEditor,
 * activeComboRow and activeComboCol record which editor is showing and on which cell. The show,
 * commit and hide paths, the current-cell override and the scroll and selection handlers all read
 * that state, and EditorText carries raw typed text into the commit. A commit can turn the phantom
 * new row into a real table row, then hides the editor and may move the current cell. The rest
 * adds rows to the bound table, handles Mono's new-row and validation behaviour, forwards
 * row-binding calls to a binder, and sets up the right-click menu.
 */
using TalriRo;
using PrineVo.Controls.Grid;
using PrineVo.Custom;
using PrineVo.Custom.SydaraDropdown;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using FontAwesome.Sharp;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.ComponentModel.Design;
using Sydara.Lookups;

namespace PrineVo
{
    #region Flat ComboBox and Grid

    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        #region Combo Editors

        /// <summary>
        /// Does nothing unless the column already has a combo registration, so register the combo
        /// before calling this. It returns the grid so calls can be chained.
        /// </summary>
        public FlatGrid WithKeyDownAction(string col, Func<KeyEventArgs, bool> action)
        {
            // The action's bool result is later stored in item.ShowEditor by
            // InvokeComboKeyDownHook; false suppresses the next open.
            if (!string.IsNullOrEmpty(col) && comboEditors.TryGetValue(col, out FlatGridComboItem item)) item.OnKeyDown = action;
            return this;
        }
        /// <summary>
        /// Returns null both for an unregistered column and for a registered one whose editor has
        /// not been built yet (ShowComboEditorForCell queues that case for lazy initialization).
        /// </summary>
        public FlatGridComboEditor FindComboByColName(string colName)
        {
            if (string.IsNullOrEmpty(colName)) return null;
            return comboEditors.TryGetValue(colName, out FlatGridComboItem item) && item.Editor != null
                ? item.Editor
                : null;
        }
        /// <summary>
        /// Answers whether a lookup declares a key-down trigger, without building the column's
        /// editor. This method is static, so the cache is shared by every grid. Each key is probed
        /// once by creating a sample lookup.
        /// </summary>
        private static bool LookupHasKeyDownTrigger(
            string lookupRegistryKey,
            Type lookupKey)
        {
            // A registry key wins over a type when both are given. The "key:" and "type:" prefixes
            // keep a registry key and a type's full name from colliding in the same cache.
            var cacheKey = !string.IsNullOrEmpty(lookupRegistryKey)
                ? "key:" + lookupRegistryKey
                : lookupKey != null
                    ? "type:" + lookupKey.FullName
                    : null;
            if (string.IsNullOrEmpty(cacheKey)) return false;

            return lookupKeyDownCache.GetOrAdd(cacheKey, _ =>
            {
                try
                {
                    // Creating a throwaway lookup is the only way shown to read HasKeyDownTrigger.
                    var sample = !string.IsNullOrEmpty(lookupRegistryKey)
                        ? Sydara.Lookups.LookupRegistry.Create(lookupRegistryKey)
                        : Sydara.Lookups.LookupRegistry.Create(lookupKey);
                    return sample != null && sample.HasKeyDownTrigger;
                }
                catch
                {
                    // A lookup that fails to construct is cached as having no trigger, so it is
                    // not retried for that key.
                    return false;
                }
            });
        }
        /// <summary>
        /// An explicit OnKeyDown action always counts as a hook. Otherwise the lookup is probed
        /// only while the editor is still unbuilt. Once the editor exists and has no action, the
        /// answer is false.
        /// </summary>
        public bool HasComboKeyDownHook(string colName)
        {
            if (string.IsNullOrEmpty(colName)) return false;
            if (!comboEditors.TryGetValue(colName, out FlatGridComboItem item)) return false;

            if (item.OnKeyDown != null) return true;

            if (item.Editor == null
                && (!string.IsNullOrEmpty(item.LookupRegistryKey) || item.LookupKey != null))
            {
                return LookupHasKeyDownTrigger(item.LookupRegistryKey, item.LookupKey);
            }

            return false;
        }
        /// <summary>
        /// Raw access to the column's key-down action; returns null for an empty name, an
        /// unregistered column or no action.
        /// </summary>
        internal Func<KeyEventArgs, bool> GetComboKeyDownAction(string colName)
        {
            if (!string.IsNullOrEmpty(colName)
                && comboEditors.TryGetValue(colName, out FlatGridComboItem item))
            {
                return item.OnKeyDown;
            }
            return null;
        }
        /// <summary>
        /// Returning true means "go ahead and show the editor". That is the result for an
        /// unregistered column or a column without an action.
        /// </summary>
        private bool InvokeComboKeyDownHook(string colName, KeyEventArgs e)
        {
            if (!comboEditors.TryGetValue(colName, out FlatGridComboItem item)) return true;
            if (item.OnKeyDown != null)
            {
                // Storing the result makes it a one-shot flag: the next ShowComboEditorForCell
                // sees ShowEditor false, sets it back to true and returns without opening.
                item.ShowEditor = item.OnKeyDown(e);
                return item.ShowEditor;
            }
            return true;
        }
        public bool HasComboEditor(string colName)
        {
            if (string.IsNullOrEmpty(colName)) return false;
            return comboEditors.ContainsKey(colName);
        }
        private void FlatGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (index -1) and a read-only grid never open an editor.
            if (!(e.RowIndex >= 0 && e.ColumnIndex >= 0) || ReadOnly) return;

            // Tổng cộng nhóm là footer system-only, không cho thao tác tương tác.
            if (Rows[e.RowIndex].Tag is FlatGroupRowInfo) return;

            var col = Columns[e.ColumnIndex];
            if (col.ReadOnly) return;

            // Click-to-open is opt-in through comboClickOnCurrentCell. Otherwise combos open
            // through CellBeginEdit or the keyboard.
            if (!comboClickOnCurrentCell) return;

            // Columns with a key-down hook are opened by their key handling, not by a click.
            if (HasComboEditor(col.Name) && !HasComboKeyDownHook(col.Name))
                ShowComboEditorForCell(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Đánh dấu rằng chuỗi handler hiện tại đến từ mouse click.
        /// </summary>
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            // CellBeginEdit can be raised from inside the base click handling, and reads this flag
            // to know the edit started from a mouse click. The finally resets it even if a handler
            // throws.
            inCellMouseClick = true;
            try { base.OnCellMouseClick(e); }
            finally { inCellMouseClick = false; }
        }

        /// <summary>
        /// Capture focus state ngay tại WM_LBUTTONDOWN.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Read before base processing because the base handling of the button-down can move
            // focus into the grid, after which ContainsFocus is always true.
            if (m.Msg == WM_LBUTTONDOWN)
                hadFocusAtMouseDown = this.ContainsFocus;
            base.WndProc(ref m);
        }

        private void FlatGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            // Header cells carry negative indices and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            // Tổng cộng nhóm là footer system-only, cấm mọi thao tác edit.
            if (Rows[e.RowIndex].Tag is FlatGroupRowInfo) { e.Cancel = true; return; }

            var col = Columns[e.ColumnIndex];
            // For a plain combo column the grid's built-in text editor is always cancelled. Only
            // the overlay edits the value.
            if (HasComboEditor(col.Name) && !HasComboKeyDownHook(col.Name))
            {
                e.Cancel = true;

                // A mouse-started edit opens nothing unless click-to-open is enabled, which
                // mirrors the check in FlatGrid_CellClick.
                if (inCellMouseClick && !comboClickOnCurrentCell) return;
                // Deferred so the overlay is shown after the grid has finished the begin-edit and
                // any cell change. The lambda re-checks IsDisposed because the grid may be closed
                // by then.
                BeginInvoke((MethodInvoker)(() =>
                {
                    // Nếu editor đang visible đúng cell này thì bỏ qua để tránh recreate.
                    if (IsDisposed) return;
                    // When CellClick has already opened the overlay on this cell, opening it again
                    // would rebuild the editor and lose what the user had started.
                    if (activeComboEditor != null
                        && activeComboEditor.Visible
                        && activeComboRow == e.RowIndex
                        && activeComboCol == e.ColumnIndex)
                        return;
                    ShowComboEditorForCell(e.RowIndex, e.ColumnIndex);
                }));
            }
            else if (!RaiseBeginEditEvents(e.RowIndex, col.Name, !HasComboEditor(col.Name)))
                e.Cancel = true;
        }

        /// <summary>
        /// Returns true when the host's validate-edit event rejects the parsed text. Out-of-range
        /// cells and group footers are never rejected.
        /// </summary>
        private bool RejectedByValidateEdit(DataGridViewCellParsingEventArgs e)
        {
            // Footer tổng cộng (Tag = FlatGroupRowInfo) không phải data row — bỏ qua validate.
            if (!(e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.RowIndex < Rows.Count)
                || Rows[e.RowIndex].Tag is FlatGroupRowInfo)
                return false;

            // A true result from RaiseValidateEditEvent means the value is accepted, so parsing
            // continues as normal.
            if (RaiseValidateEditEvent(e.RowIndex, Columns[e.ColumnIndex].Name, Convert.ToString(e.Value)))
                return false;

            // Restore ô về giá trị hiện tại và đánh dấu parsing đã được xử lý.
            e.Value = Rows[e.RowIndex].Cells[e.ColumnIndex].Value ?? DBNull.Value;
            // Setting ParsingApplied stops the grid's own parsing, so the restored value (DBNull
            // when the cell was null) is what stays in the cell.
            e.ParsingApplied = true;
            return true;
        }

        /// <summary>
        /// The overlay is placed over one cell and would be left in the wrong place after a scroll,
        /// so it is closed.
        /// </summary>
        private void FlatGrid_ComboScroll(object sender, ScrollEventArgs e)
        {
            // Scroll grid → commit giá trị đang hiển thị trên editor về cell rồi ẩn editor.
            CommitActiveComboEditor();
            // Hiding comes after the commit because HideActiveComboEditor resets activeComboRow
            // and activeComboCol to -1, which the commit path uses to find the target cell.
            HideActiveComboEditor();
        }

        /// <summary>
        /// Commit giá trị hiện tại của active combo editor về cell grid. Bỏ qua nếu
        /// editor không visible hoặc đang trong commit-close cycle.
        /// </summary>
        public void CommitActiveComboEditor()
        {
            // Held in a local because the commit can hide or replace activeComboEditor while it
            // runs.
            var editor = activeComboEditor;
            if (editor == null || editor.IsDisposed || !editor.Visible) return;
            // Skipping an editor already committing or closing prevents the same value from being
            // written twice when a commit triggers another commit.
            if (editor.IsCommittingOrClosing) return;
            try
            {
                editor.CommitPendingEdit();
            }
            catch (Exception ex)
            {
                // Commit lỗi → ẩn editor để không giữ tham chiếu cũ.
                log.Error("FlatGrid: commit of combo [{0}] failed: {1}", editor.EditingColName, ex);
                // After a failed commit the editor is hidden and its row and column reset. The
                // value it showed is dropped.
                HideActiveComboEditor();
            }
        }

        /// <summary>
        /// Moving the current cell away from an open overlay commits the overlay's value first, so
        /// a click or arrow key onto another cell saves the edit.
        /// </summary>
        protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex,
            bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick)
        {
            // Đổi current cell khi combo editor đang mở ở cell khác → commit editor trước.
            // Nếu sau commit toạ độ đích không còn hợp lệ thì huỷ việc đổi cell.
            FlatGridComboEditor comboSetCurrentCell = activeComboEditor;
            // committingComboOnCellChange guards re-entry, because the commit can itself set
            // CurrentCell and come back through this override. Negative indices (clearing the
            // current cell) and moves within the same cell skip the commit.
            if (!committingComboOnCellChange
                && comboSetCurrentCell != null
                && comboSetCurrentCell.Visible
                && !comboSetCurrentCell.IsCommittingOrClosing
                && rowIndex >= 0
                && columnIndex >= 0
                && (rowIndex != activeComboRow || columnIndex != activeComboCol))
            {
                committingComboOnCellChange = true;
                try { CommitActiveComboEditor(); }
                finally { committingComboOnCellChange = false; }

                // The commit can change the row or column counts, for example by materializing the
                // new row or by host handlers. When the requested cell no longer exists, false
                // cancels the move.
                if (rowIndex >= Rows.Count || columnIndex >= Columns.Count)
                    return false;
            }

            return base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
        }

        private void FlatGrid_ComboSelectionChanged(object sender, EventArgs e)
        {
            // Closes without committing when the current cell is cleared or moves off the editor's
            // cell. Moves made through SetCurrentCellAddressCore have already committed by this
            // point.
            if (activeComboEditor != null && activeComboEditor.Visible
                && (CurrentCell == null || CurrentCell.RowIndex != activeComboRow
                    || CurrentCell.ColumnIndex != activeComboCol))
                HideActiveComboEditor();
        }

        /// <summary>
        /// Hiển thị FlatGridComboEditor overlay trên cell tại (rowIndex, colIndex).
        /// </summary>
        /// <param name="initialKeyChar">
        /// Ký tự được gõ để mở editor; null khi mở từ click/Enter.
        /// </param>
        public void ShowComboEditorForCell(
            int rowIndex, int colIndex, bool openDropdown = true,
            char? initialKeyChar = null, bool clearOnShow = false)
        {
            // Silently ignores coordinates outside the grid. Group footer rows and read-only rows
            // never get an editor.
            if (!(rowIndex >= 0 && rowIndex < Rows.Count && colIndex >= 0 && colIndex < Columns.Count)) return;
            if (Rows[rowIndex].Tag is FlatGroupRowInfo || Rows[rowIndex].ReadOnly) return;

            if (IsKeptReadOnly(rowIndex, colIndex)) return;

            var col = Columns[colIndex];
            if (col.ReadOnly || ReadOnly) return;
            // The host's begin-edit event can veto the edit. raiseStartEdit is false because
            // ShowEditor handling and OnStartEdit below take that role for combos.
            if (!RaiseBeginEditEvents(rowIndex, col.Name, raiseStartEdit: false)) return;

            FlatGridComboEditor editor;
            // Columns with a key-down hook always open cleared, so the first keystroke replaces
            // the old value rather than appending to it.
            var keyDownCommits = clearOnShow || HasComboKeyDownHook(col.Name);

            if (comboEditors.TryGetValue(col.Name, out FlatGridComboItem item))
            {
                // Consumes a one-shot suppression set by InvokeComboKeyDownHook. This call re-arms
                // the flag and shows nothing.
                if (!item.ShowEditor)
                {
                    item.ShowEditor = true;
                    return;
                }

                // The editor is built lazily. The request's arguments are stored on the item as
                // pending and initialization is scheduled, instead of opening now.
                if (item.Editor == null)
                {
                    item.HasPendingOpen = true;
                    item.PendingRowIndex = rowIndex;
                    item.PendingColIndex = colIndex;
                    item.PendingOpenDropdown = openDropdown;
                    item.PendingInitialKeyChar = initialKeyChar;
                    item.PendingClearOnShow = clearOnShow;
                    ScheduleFlatComboEditorInitialization();
                    return;
                }

                editor = item.Editor;
                // OnStartEdit may configure the editor or set ShowEditor to false, which cancels
                // this open the same way as a key-down suppression.
                item.OnStartEdit?.Invoke(editor);
                if (!item.ShowEditor)
                {
                    item.ShowEditor = true;
                    return;
                }
            }
            else
            {
                // A column without a combo registration never gets an overlay.
                return;
            }

            if (editor == null)
                return;

            // Only one overlay is visible at a time. A different editor is closed without
            // committing its value.
            if (activeComboEditor != null && !ReferenceEquals(activeComboEditor, editor))
                HideActiveComboEditor();

            // The editor is moved into the grid's Controls so that it paints above the cells and
            // its coordinates are relative to the grid.
            if (!ReferenceEquals(editor.Parent, this))
            {
                editor.Parent?.Controls.Remove(editor);
                Controls.Add(editor);
            }

            // Clears typed text left over from a previous edit, so a commit uses this editor's own
            // value.
            EditorText = null;
            activeComboEditor = editor;
            activeComboRow = rowIndex;
            // The active coordinates are set before BeginCellEdit so that callbacks raised while
            // the editor opens can resolve the target cell.
            activeComboCol = colIndex;

            // A null or DBNull cell is shown as an empty string.
            var cellValue = Rows[rowIndex].Cells[colIndex].Value?.ToString() ?? string.Empty;
            editor.BeginCellEdit(this, rowIndex, colIndex, cellValue,
                openDropdown: openDropdown,
                initialKeyChar: initialKeyChar,
                clearOnShow: keyDownCommits);
        }

        // Thêm một data row mới vào Table, trả về chỉ số dòng trên grid (-1 nếu không tìm thấy).
        internal int AppendNewDataRow()
        {
            // Returns -1 when the grid is not bound to a table.
            var table = Table;
            if (table == null) return -1;

            var newRow = table.NewRow();
            table.Rows.Add(newRow);

            // The new table row may appear anywhere in the grid if the view is sorted or filtered.
            // The search runs from the bottom and skips the phantom new-row line, and finds
            // nothing if a filter hides the row.
            int newIndex = -1;
            for (int i = Rows.Count - 1; i >= 0; i--)
            {
                if (i != NewRowIndex && ReferenceEquals(GetDataRow(i), newRow))
                {
                    newIndex = i;
                    break;
                }
            }
            if (newIndex < 0) return -1;

            // Defaults and the after-add event run only for a row the grid actually shows.
            ApplyDefaultValuesToNewRow(Rows[newIndex]);
            RaiseAfterAddRowEvent(newIndex);
            return newIndex;
        }

        public int AddDataRow(bool makeCurrent = true)
        {
            // Pending cell text is committed first, so it is not lost when the table changes under
            // the editing control.
            if (IsCurrentCellInEditMode)
                EndEdit();

            int newIndex = AppendNewDataRow();
            if (newIndex >= 0 && makeCurrent)
            {
                int colIdx;
                // Keeps the user's current column when it is visible. Otherwise it uses the first
                // visible column, and with no visible column the row is added but the current cell
                // stays where it was.
                if (CurrentCell == null || !Columns[CurrentCell.ColumnIndex].Visible)
                {
                    var firstCol = Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                    colIdx = firstCol == null ? -1 : firstCol.Index;
                }
                else
                    colIdx = CurrentCell.ColumnIndex;

                if (colIdx >= 0)
                    CurrentCell = Rows[newIndex].Cells[colIdx];
            }
            return newIndex;
        }

        // The key of the UserAddedRow event in Mono's DataGridView; .NET's has no such field.
        private static readonly object MonoUserAddedRowKey = typeof(DataGridView)
            .GetField("UserAddedRowEvent", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.GetValue(null);

        /// <summary>
        /// Under Mono the DataGridView's own new row undoes itself: it removes its new-row line and
        /// calls AddNew while the current cell is still on that line, and the move off the removed
        /// line cancels the new row and adds another (a blank row is committed, the typed one stays
        /// pending, and deleting the blank row ends in a NullReferenceException in CancelEdit).
        /// There, when the user has moved onto the new-row line, a row is added to the table, as
        /// .NET's grid adds one, once the move is over (a move made by a removal or a rebinding adds
        /// nothing). The move sets the binding's position on the new-row line, which the list takes as its
        /// last row: from another row that takes the current cell onto the last row, and the row is added then too.
        /// </summary>
        protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
        {
            // Under .NET the field lookup returns null and the base behaviour is kept. Under Mono
            // the base event is not raised here but later, from AddRowOnNewRowLine.
            if (MonoUserAddedRowKey == null)
                base.OnUserAddedRow(e);
            else if (ContainsFocus && !deletingNullRows)
            {
                // The new-row index is captured now so the deferred call can tell whether the
                // new-row line has since moved, which happens after a removal or a rebinding.
                int newRow = NewRowIndex;
                BeginInvoke((MethodInvoker)(() => AddRowOnNewRowLine(newRow)));
            }
        }

        // Set while aaDeleteRowNull drops blank rows: the move onto the new-row line that the drop of the
        // current row makes is no user's, so it adds no row (one added then was saved blank).
        private bool deletingNullRows;

        private void AddRowOnNewRowLine(int newRow)
        {
            DataTable table = Table;
            // The current row must be the new-row line or the row just above it. For example, with
            // newRow 5, row 4 or 5 proceeds but row 3 adds nothing. PlainBoundView returning null
            // also stops it.
            if (table == null || CurrentCell == null || NewRowIndex != newRow || CurrentCell.RowIndex < newRow - 1 || PlainBoundView() == null) return;
            int col = CurrentCell.ColumnIndex;
            DataRow row = table.NewRow();
            table.Rows.Add(row);
            // The current cell follows the added row and keeps its column.
            for (int i = 0; i < Rows.Count; i++)
                if (ReferenceEquals(GetDataRow(i), row)) { CurrentCell = Rows[i].Cells[col]; break; }
            (Events[MonoUserAddedRowKey] as DataGridViewRowEventHandler)?.Invoke(this, new DataGridViewRowEventArgs(Rows[NewRowIndex]));
        }

        /// <summary>
        /// Leaving the grid commits the edited cell and its row to the data source, as .NET's
        /// DataGridView does when it is validated; Mono's only ends the cell edit, so the row stayed
        /// in edit and a save that followed found no change.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            // A cancelled validation and an unbound grid are left as the base left them.
            base.OnValidating(e);
            if (e.Cancel || base.DataSource == null || BindingContext == null) return;
            // The cell edit must end before the currency manager's EndCurrentEdit, or the typed
            // value would not be in the row being committed.
            if (IsCurrentCellInEditMode) EndEdit();
            BindingContext[base.DataSource, DataMember].EndCurrentEdit();
        }

        // Dòng mới đang chờ (AddNew) của CurrencyManager thuộc Table hiện tại, hoặc null.
        private DataRowView PendingNewRowView()
        {
            object source = base.DataSource;
            if (source == null || BindingContext == null) return null;

            var manager = BindingContext[source, DataMember] as CurrencyManager;
            // An empty list or a position outside the list means there is no current row.
            if (manager == null || manager.Position < 0 || manager.Position >= manager.Count) return null;

            var view = manager.Current as DataRowView;
            // Only an uncommitted AddNew row of this grid's Table qualifies. Rows from other
            // tables or committed rows return null.
            return view != null && view.IsNew && ReferenceEquals(view.Row.Table, Table) ? view : null;
        }

        // Materializes the phantom add-new row into a real data row for the active combo.
        internal void EnsureEditingRowMaterialized(FlatGridComboEditor editor)
        {
            if (editor == null) return;

            // Prefers the active coordinates over the editor's own, as CommitCellComboEditor does.
            var startRow = activeComboRow >= 0 ? activeComboRow : editor.EditingRowIndex;
            // Only acts when the target is the phantom new row. On any other row only EditorText
            // is cleared.
            if (startRow >= 0 && startRow < Rows.Count && Rows[startRow].IsNewRow && Table != null)
            {
                DataRow materialized;
                var pendingView = PendingNewRowView();
                // When the currency manager already holds an AddNew row, it is committed with
                // EndEdit rather than adding a second row.
                if (pendingView != null)
                {
                    materialized = pendingView.Row;
                    pendingView.EndEdit();
                }
                else
                {
                    materialized = Table.NewRow();
                    Table.Rows.Add(materialized);
                }

                // If the new row cannot be found (for example, a filter hides it), startRow keeps
                // its old value.
                for (int i = 0; i < Rows.Count; i++)
                {
                    if (i != NewRowIndex && ReferenceEquals(GetDataRow(i), materialized))
                    {
                        startRow = i;
                        break;
                    }
                }

                // activeComboRow is updated before CurrentCell changes, so
                // SetCurrentCellAddressCore sees the move as staying on the editor's cell and does
                // not commit again.
                activeComboRow = startRow;
                editor.UpdateEditingRowIndex(startRow);

                int colIdx = activeComboCol >= 0 ? activeComboCol : editor.EditingColIndex;
                if (startRow >= 0 && startRow < Rows.Count && colIdx >= 0 && colIdx < Columns.Count
                    && (CurrentCell == null || CurrentCell.RowIndex != startRow))
                {
                    CurrentCell = Rows[startRow].Cells[colIdx];
                }

                if (startRow >= 0 && startRow < Rows.Count)
                {
                    ApplyDefaultValuesToNewRow(Rows[startRow]);
                    RaiseAfterAddRowEvent(startRow);
                }
            }

            // This also clears the typed text. CommitCellComboEditor has already read it into val
            // before calling here.
            EditorText = null;
        }

        public void CommitCellComboEditor(FlatGridComboEditor editor, FlatComboMoveDirection moveDirection)
        {
            // A null editor just closes whatever overlay is active.
            if (editor == null)
            {
                HideActiveComboEditor();
                return;
            }

            // The editor's own fields reflect the cell it was opened on — CurrentCell may
            // have already moved past it.
            var isActive = ReferenceEquals(editor, activeComboEditor);
            var rowIndex = isActive && activeComboRow >= 0 ? activeComboRow : editor.EditingRowIndex;
            var colIndex = isActive && activeComboCol >= 0 ? activeComboCol : editor.EditingColIndex;
            // A stale position, such as a row removed while the overlay was open, closes the
            // editor without writing anything.
            if (!(rowIndex >= 0 && rowIndex < Rows.Count
                && colIndex >= 0 && colIndex < Columns.Count))
            {
                HideComboEditor(editor);
                return;
            }

            var colName = Columns[colIndex].Name;
            var changed = true;
            // Prefer raw typed text over the SelectedValue path.
            string val;
            // Typed text wins. With ClearOnShow and nothing typed, the initial cell value is kept
            // and changed is false, so Enter on a cleared editor showing "A" leaves "A" unwritten.
            // Otherwise the selected value is used, or an empty string.
            if (EditorText != null)
            {
                val = EditorText;
            }
            else if (editor.ClearOnShow)
            {
                // Clear-on-show editor + user committed without typing: treat as "no change".
                val = editor.InitialCellValue;
                changed = false;
            }
            else
            {
                val = editor.SelectedValue ?? string.Empty;
            }

            // Validate trước khi commit vào grid — host có thể block khi chọn giá trị sai.
            if (changed && !Rows[rowIndex].IsNewRow)
            {
                if (!RaiseValidateEditEvent(rowIndex, colName, val))
                    changed = false;
            }

            if (changed)
            {
                // Phantom add-new row: materialize row trước khi ghi giá trị.
                if (Rows[rowIndex].IsNewRow && !string.IsNullOrEmpty(val) && Table != null)
                {
                    EnsureEditingRowMaterialized(editor);
                    rowIndex = activeComboRow;
                }

                // Không ghi vào dòng vẫn còn là phantom new row.
                if (rowIndex >= 0 && rowIndex < Rows.Count && !Rows[rowIndex].IsNewRow)
                {
                    SetValue(rowIndex, colName, val);
                    // The grid's own editor was bypassed, so CellEndEdit is raised by hand for
                    // listeners that react to finished edits.
                    OnCellEndEdit(new DataGridViewCellEventArgs(colIndex, rowIndex));
                }
            }

            EditorText = null;

            // Focus is read before hiding, because hiding the editor moves focus away from it.
            var editorHadFocus = editor.ContainsFocus;
            HideComboEditor(editor);
            if (moveDirection != FlatComboMoveDirection.None || editorHadFocus)
                Focus();

            // Navigation uses the committed cell, not CurrentCell, which may already have moved.
            if (moveDirection != FlatComboMoveDirection.None && rowIndex >= 0 && rowIndex < Rows.Count
                && colIndex >= 0 && colIndex < Columns.Count)
            {
                if (moveDirection == FlatComboMoveDirection.Next)
                {
                    // Tab đi theo NextEditCol; fallback: cột có thể sửa kế tiếp.
                    ColView col = GetCol(colName);
                    // The declared NextEditCol is used only when it exists, is visible and is
                    // editable. Otherwise Tab goes to the next editable cell.
                    if (col != null && col.HasNextEditCol && Columns.Contains(col.NextEditCol)
                        && Columns[col.NextEditCol].Visible && !Columns[col.NextEditCol].ReadOnly)
                    {
                        CurrentCell = Rows[rowIndex].Cells[col.NextEditCol];
                    }
                    else
                    {
                        MoveToAdjacentEditableCell(rowIndex, colIndex, forward: true);
                    }
                }
                else if (moveDirection == FlatComboMoveDirection.Previous)
                    MoveToAdjacentEditableCell(rowIndex, colIndex, forward: false);
                else if (moveDirection == FlatComboMoveDirection.Down)
                {
                    // Down stops at the phantom new-row line. From the last data row it appends a
                    // new table row when adding is allowed.
                    if (rowIndex + 1 < Rows.Count && !Rows[rowIndex + 1].IsNewRow)
                        CurrentCell = Rows[rowIndex + 1].Cells[colIndex];
                    else if (AllowUserToAddRows && !ReadOnly && !Rows[rowIndex].IsNewRow)
                    {
                        int newRowIndex = AppendNewDataRow();
                        if (newRowIndex >= 0)
                            CurrentCell = Rows[newRowIndex].Cells[colIndex];
                    }
                }
                else if (moveDirection == FlatComboMoveDirection.Up)
                {
                    // Up on the first row does nothing, but OnGridComboSelectNext still fires
                    // below.
                    if (rowIndex - 1 >= 0)
                        CurrentCell = Rows[rowIndex - 1].Cells[colIndex];
                }

                // Fires for every move direction, whether or not the current cell actually
                // changed.
                OnGridComboSelectNext?.Invoke(this, editor);
            }
        }

        /// <summary>
        /// Hides the active overlay whatever editor is passed, and writes nothing to the cell.
        /// </summary>
        public void CancelCellComboEditor(FlatGridComboEditor editor)
        {
            EditorText = null;
            HideActiveComboEditor();
            Focus();
        }

        internal void HideComboEditor(FlatGridComboEditor editor)
        {
            // A null or active editor goes through the full hide, which also resets the active
            // coordinates. Any other editor is only closed, and the active state is left alone.
            if (editor == null || ReferenceEquals(editor, activeComboEditor))
            {
                HideActiveComboEditor();
                return;
            }

            editor.CloseDropdownOnly();
            editor.Visible = false;
        }

        /// <summary>
        /// Keeps the activeComboEditor reference and only resets the coordinates, so other code
        /// uses Visible, not null, to tell whether an overlay is open.
        /// </summary>
        public void HideActiveComboEditor()
        {
            if (activeComboEditor != null)
            {
                activeComboEditor.CloseDropdownOnly();
                activeComboEditor.Visible = false;
                activeComboRow = -1;
                activeComboCol = -1;
            }
        }

        private void DisposeComboEditors()
        {
            // The helpers are torn down first, and the active overlay is hidden before the editors
            // are disposed.
            DisposeComboKeyDownIndicator();
            DisposeDateEditor();
            DetachDataView();
            DetachEditingControlKeyHook();
            HideActiveComboEditor();
            foreach (var item in comboEditors)
            {
                if (item.Value?.Editor != null && !item.Value.Editor.IsDisposed)
                    item.Value.Editor.Dispose();
            }
            // Clearing the map means later lookups find no combo for any column, so show calls
            // return without opening anything.
            comboEditors.Clear();
        }

        #endregion

        #region Row Binding Delegations
        // Thin delegations from the grid-side API to IHangHoaRowBinder.

        public void BindRow(DataRow drHangHoa, int? rowIndex = null, double? soLuong = null)
        {
            // Without an explicit row it uses RowForBinding. A negative index is passed to the
            // binder as null, and a missing binder makes the call do nothing.
            int idx = rowIndex ?? RowForBinding();
            var binder = EnsureRowBinder();
            if (binder == null) return;
            binder.Bind(drHangHoa, idx < 0 ? (int?)null : idx, soLuong);
        }

        public void BindCKVAT_AfterNewRow(double TyLeVAT = 0, double TyLeCK = 0)
        {
            // The following delegations do nothing when there is no binder. CW_GridAfterEdit
            // returns false and SetDvt returns null in that case.
            EnsureRowBinder()?.BindCKVAT_AfterNewRow(TyLeVAT, TyLeCK);
        }

        public bool CW_GridAfterEdit(string colName)
        {
            return EnsureRowBinder()?.CW_GridAfterEdit(colName) ?? false;
        }

        public string SetDvt(DataRow rowSrc, string colSrc = "DVT")
        {
            return EnsureRowBinder()?.SetDvt(rowSrc, colSrc);
        }

        public void BindDVTCW(int row, DataRow dr, bool mua)
        {
            EnsureRowBinder()?.BindDVTCW(row, dr, mua);
        }

        public void BindGiaVonTamTinh(DateTime denNgay, string fieldSet = "GiaVon", bool khongApLaiGiaVon = false)
        {
            EnsureRowBinder()?.BindGiaVonTamTinh(denNgay, fieldSet, khongApLaiGiaVon);
        }

        public void BindHangHoaItemFields(DataRow drHangHoa, DataRow drItem = null)
        {
            EnsureRowBinder()?.BindHangHoaItemFields(drHangHoa, drItem);
        }

        #endregion

        #region Grid Features

        /// <summary>
        /// Xác định cột data đích cho action context menu. Thứ tự ưu tiên:
        /// 1. contextMenuColIndex — cột tại vị trí mở menu
        /// 2. Cột của <see cref="DataGridView.CurrentCell"/>
        /// Trả -1 nếu không resolve được cột hợp lệ.
        /// </summary>
        private int ResolveTargetColumnIndex()
        {
            // contextMenuColIndex comes from the hit test in ctmToolBox_Opening and is -1 when the
            // menu opened off a column.
            if (contextMenuColIndex >= 0 && contextMenuColIndex < Columns.Count)
                return contextMenuColIndex;
            if (CurrentCell != null)
                return CurrentCell.ColumnIndex;
            return -1;
        }

        private void ctmToolBox_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

            // The mouse position is hit-tested when the menu opens, so the actions know which cell
            // or header was right-clicked.
            var p = this.PointToClient(Control.MousePosition);
            var h = this.HitTest(p.X, p.Y);
            contextMenuColIndex = h.ColumnIndex;
            contextMenuRowIndex = h.RowIndex;
            bool isColHeader = h.Type == DataGridViewHitTestType.ColumnHeader;
            bool isCellClick = h.Type == DataGridViewHitTestType.Cell
                            || h.Type == DataGridViewHitTestType.RowHeader;

            if (isCellClick && h.RowIndex >= 0 && h.RowIndex < Rows.Count
                && h.ColumnIndex >= 0 && h.ColumnIndex < Columns.Count)
            {
                // Right-clicking inside the current selection block (matched by display index) or
                // on one of several selected cells keeps the selection, so "copy block" acts on
                // the whole block.
                bool pointInRange = currentCellRange.Contains(h.RowIndex, Columns[h.ColumnIndex].DisplayIndex)
                                 || (SelectedCells.Count > 1 && Rows[h.RowIndex].Cells[h.ColumnIndex].Selected);
                if (Columns[h.ColumnIndex].Visible && !IsCurrentCellInEditMode && !pointInRange)
                {
                    // Moving the current cell can be refused, for example by validation. The error
                    // is only logged and the menu still opens.
                    try
                    {
                        CurrentCell = Rows[h.RowIndex].Cells[h.ColumnIndex];
                    }
                    catch (Exception ex)
                    {
                        log.Debug("FlatGrid: ignored error: {0}", ex);
                    }
                }
            }


            ApplyContextMenuSpacing();

            bool isGridBody = !isColHeader && !isCellClick;
            bool hasDataCol = isColHeader && contextMenuColIndex >= 0;
            bool canAddRow = !ReadOnly && AllowUserToAddRows;

            // The copy label shows the block's rows by visible columns, counting only visible
            // columns within the display range.
            tlsCoppyDataCell.Visible     = isCellClick;
            if (currentCellRange.IsValid && currentCellRange.CellCount > 1)
                tlsCoppyDataCell.Text    = $"Sao chép khối {currentCellRange.RowCount}x{VisibleColumnsInDisplayRange(currentCellRange.LeftCol, currentCellRange.RightCol).Count} ô";
            else
                tlsCoppyDataCell.Text    = "Sao chép ô";
            tlsPasteDataFromExcel.Visible = (isCellClick || isGridBody) && !ReadOnly;
            tlsAddRow.Visible            = (isCellClick || isGridBody) && canAddRow;
            tlsCopyRow.Visible           = isCellClick && canAddRow;
            tlsCopyMultiRows.Visible     = isCellClick && canAddRow;
            // Delete is offered whenever a DeleteRowAction is set, even on a read-only grid.
            tlsDeleteRow.Visible         = isCellClick && (DeleteRowAction != null || (!ReadOnly && AllowUserToDeleteRows));
            tlsEditColumn.Visible        = hasDataCol;
            tlsAnCot.Visible             = hasDataCol;
            tlsFreezeCol.Visible         = hasDataCol;
            tlsUnfreezeCol.Visible       = isColHeader && FixedCols > 0;
            tlsSetSumCol.Visible         = hasDataCol;
            tlsAdvancedFilter.Visible    = isColHeader || isCellClick;
            tlsFilterHelp.Visible        = isColHeader;

            // Thu gọn / mở rộng một nhóm — hiện khi right-click lên dòng nhóm không phải dòng tổng.
            bool collapseRowAvailable = false;
            if (h.RowIndex >= 0 && h.RowIndex < Rows.Count
                && Rows[h.RowIndex].Tag is FlatGroupRowInfo rowInfo
                && !rowInfo.IsSubtotalRow)
            {
                collapseRowAvailable = true;
                tlsCollapseSingle.Text = rowInfo.IsCollapsed ? "Mở rộng nhóm" : "Thu gọn nhóm";
                tlsCollapseSingle.IconChar = rowInfo.IsCollapsed
                    ? IconChar.Plus : IconChar.Minus;
            }
            // Collapse-all is offered whenever grouping exists, either as a grouped source table
            // or as active group columns.
            bool hasGrouping = groupedSourceTable != null || GetActiveGroupColumns().Count > 0;
            tlsCollapseSingle.Visible = isCellClick && collapseRowAvailable;
            tlsCollapseAll.Visible    = hasGrouping;
            tlsCollapseAll.Text       = allCollapsed ? "Mở rộng tất cả" : "Thu gọn tất cả";

            tlsGroupColumns.Visible      = isColHeader || isGridBody || hasGrouping;
            tlsClearGroups.Visible       = hasGrouping && !isCellClick;
            tlsGridOptions.Visible       = isColHeader || isGridBody;
            tlsShowGridSetting.Visible   = AllowGridSetting;
            tlsSaveGridSetting.Visible   = AllowGridSetting;
            tlsQuickFilterRow.Visible    = QuickFilterRowEnabled;
            tlsQuickFilterRow.Checked    = QuickFilterRowVisible;
            UpdateRowHeightMenu();

            // Separators are fixed up after every item's visibility is set, so their state matches
            // this opening.
            UpdateMenuSeparators(ctmToolBox.Items);
            UpdateMenuSeparators(tlsGridOptions.DropDownItems);
        }

        private void ApplyContextMenuSpacing()
        {
            // Runs once per grid, so the padding is not applied again on every opening.
            if (contextMenuSpacingApplied) return;

            contextMenuSpacingApplied = true;
            // Four logical units, scaled to the control's DPI, above and below each item.
            int itemPadding = ControlDpi.LogicalToDeviceUnits(this, 4);
            ApplyMenuItemPadding(ctmToolBox.Items, new Padding(0, itemPadding, 0, itemPadding));
        }

        /// <summary>
        /// Recurses into submenus so nested items get the same padding. Non-menu items such as text
        /// boxes are left unchanged.
        /// </summary>
        private static void ApplyMenuItemPadding(ToolStripItemCollection items, Padding padding)
        {
            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripMenuItem menuItem)
                {
                    menuItem.Padding = padding;
                    if (menuItem.HasDropDownItems)
                        ApplyMenuItemPadding(menuItem.DropDownItems, padding);
                }
            }
        }

        /// <summary>
        /// Uses Available rather than Visible, because Visible reads false while the menu is not
        /// yet shown. Every separator is hidden first, and one is shown only between two available
        /// items. For the run A, sep1, (B hidden), sep2, C, only sep2 shows, so separators never
        /// lead, trail or appear in a row.
        /// </summary>
        private static void UpdateMenuSeparators(ToolStripItemCollection items)
        {
            ToolStripItem trailingSeparator = null;
            bool hasVisibleItemBeforeTrailingSeparator = false;

            foreach (ToolStripItem item in items)
            {
                if (item is ToolStripSeparator)
                {
                    item.Available = false;

                    // Chỉ hiện separator khi có item hiện trước nó và sau nó.
                    if (hasVisibleItemBeforeTrailingSeparator)
                        trailingSeparator = item;
                    continue;
                }

                if (!item.Available) continue;
                if (trailingSeparator != null)
                {
                    trailingSeparator.Available = true;
                    trailingSeparator = null;
                }
                hasVisibleItemBeforeTrailingSeparator = true;
            }
        }

        private void tlsGroupColumns_Click(object sender, EventArgs e)
        {
            ShowGroupDialog();
        }

        private void tlsClearGroups_Click(object sender, EventArgs e)
        {
            ClearGroups();
        }

        private void tlsColumns_Click(object sender, EventArgs e)
        {
            // The columns popup opens at the mouse position.
            var cbxPopup = new GridColumnsPopup(this);
            var popup = new PopupEditor(cbxPopup);
            popup.Show(this, this.PointToClient(Control.MousePosition));
        }

        private void tlsEditColumn_Click(object sender, EventArgs e)
        {
            int colIdx = ResolveTargetColumnIndex();
            if (colIdx < 0 || colIdx >= Columns.Count) return;
            var tCol = Columns[colIdx];

            // Lookup declared ColView; nếu cột không có declared def, synthesize
            // từ runtime DataGridViewColumn state.
            ColView colDef = GetCol(tCol.Name);
            // Columns without a declared ColView get a definition built from their current state,
            // so the popup always has something to edit.
            if (colDef == null)
            {
                colDef                = new ColView();
                colDef.ColName        = tCol.Name;
                colDef.Title          = tCol.HeaderText;
                colDef.ColSize        = tCol.Width;
                colDef.Visible        = tCol.Visible;
                colDef.AllowEdit      = ColumnAllowsEdit(tCol);
                colDef.Format         = tCol.DefaultCellStyle.Format;
                colDef.DisplayIndex   = tCol.DisplayIndex;
            }

            var col         = colDef;
            var cbxPopup    = new GridEditColumnPopup { GridName = ReduceGridName(null), Column = col };
            PopupEditor popup  = new PopupEditor(cbxPopup);
            // OnColumnChange runs each time the popup closes, whether or not anything changed,
            // unless the grid has been disposed.
            popup.Closed   += new ToolStripDropDownClosedEventHandler(
                (s,ev) => { if (!this.IsDisposed) OnColumnChange(col); });

            popup.Show(this, this.PointToClient(Control.MousePosition));
        }

        private void tlsAddRow_Click(object sender, EventArgs e)
        {
            if (Table == null) return;
            // On a data row the add action copies one row through CopyRows. On the new-row line or
            // with no current row it appends a blank row and raises AfterCopyRows itself.
            if (CurrentRow != null && !CurrentRow.IsNewRow)
                CopyRows(false, numRow: 1);
            else
            {
                AppendNewDataRow();
                AfterCopyRows?.Invoke(this, EventArgs.Empty);
            }
        }

        private void tlsCopyRow_Click(object sender, EventArgs e)
        {
            CopyRows(true, numRow: 1);
        }

        private void tlsCopyMultiRows_DropDownOpened(object sender, EventArgs e)
        {
            // Focus ô nhập số dòng và chọn toàn bộ nội dung.
            var tb = txtCopyMultiRowsNumRow.TextBox;
            // The text box may not exist or may already be disposed, in which case nothing is
            // focused.
            if (tb == null || tb.IsDisposed) return;
            tb.Focus();
            tb.SelectAll();
        }

        private void txtCopyMultiRowsNumRow_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // At least one row is copied. Text that does not parse as a number gives 0 and so
                // copies 1 row.
                int count = Math.Max(1, TalriRo.Fields.ToInt(txtCopyMultiRowsNumRow.Text, 0));
                CopyRows(true, numRow: count);
                // Closing the menu can fail, and the error is only logged, since the rows are
                // already copied.
                try { ctmToolBox.Close(); } catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
            }
        }

        private void tlsDeleteRow_Click(object sender, EventArgs e)
        {
            // When DeleteRowAction is set it replaces the built-in confirmation and delete
            // entirely.
            if (DeleteRowAction != null)
            {
                // Subscriber owns the delete flow.
                DeleteRowAction();
                return;
            }
            if (CurrentRow == null || CurrentRow.IsNewRow) return;
            if (CurrentRow.Tag is FlatGroupRowInfo) return; // chặn xóa dòng tổng cộng
            // The confirmation names the row by its first visible column's value, or by an empty
            // string when no column is visible.
            int firstColIdx = GetFirstVisibleColumnIndex();
            string desc = (firstColIdx >= 0 && firstColIdx < Columns.Count)
                ? GetValueString(CurrentRow.Index, Columns[firstColIdx].Name, "")
                : string.Empty;
            // The index is read before the dialog, since the current row could change while the
            // dialog is open.
            int idx = CurrentRow.Index;
            if (Views.Msg.Question($"Xác nhận xóa dòng [{desc}]?", "") == DialogResult.Yes)
                DeleteRowIndexes(new List<int> { idx });
        }

        private void tlsAnCol_Click(object sender, EventArgs e)
        {
            int colIdx = ResolveTargetColumnIndex();
            if (colIdx < 0 || colIdx >= Columns.Count) return;

            string gridName = ReduceGridName(null);
            var col = Columns[colIdx];

            // Columns the grid definition marks as not hideable are left as they are.
            if (GridDefDb.IsNotAllowHideCol(gridName, col.Name)) return;

            col.Visible = false;
            var colView = GetCol(col.Name);
            // The declared definition is updated as well, so a later save or reload keeps the
            // column hidden.
            if (colView != null) colView.Visible = false;

            // Chưa có dòng nào được cập nhật trong DB → lưu lại toàn bộ định dạng grid.
            if (!string.IsNullOrEmpty(gridName) && GridDefDb.VisibleCol(gridName, col.Name, false) == 0)
            {
                // A result of 0 from VisibleCol means no stored column row was updated, so the
                // whole grid format is saved instead.
                SaveFormatGrid(gridName);
            }

            // The footer is repainted so its cells line up with the remaining columns.
            Footer?.Invalidate();
        }

        private void tlsSetSumCol_Click(object sender, EventArgs e)
        {
            int colIdx = ResolveTargetColumnIndex();
            if (colIdx < 0 || colIdx >= Columns.Count) return;

            string colName = Columns[colIdx].Name;
            // The column is added to the subtotal set in memory. It is saved only when the grid
            // has a name, and the totals are then reloaded and the footer repainted.
            WithSubTotalCols(new[] { colName });
            string gridName = ReduceGridName(null);
            if (!string.IsNullOrEmpty(gridName))
                GridDefDb.SetSumCol(gridName, colName);
            LoadSubTotals();
            Footer?.Invalidate();
        }

        #endregion
    }

    #endregion
}

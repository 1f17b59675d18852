/*
 * Handles the grid's keyboard input across the WinForms key pipeline: ProcessKeyPreview,
 * ProcessCmdKey, ProcessDialogKey, OnKeyDown and OnKeyPress. Each key is either consumed to start
 * or commit an edit, move the cursor, toggle a check, open the combo overlay, or run clipboard,
 * find, filter and group commands, or it is passed on to the base grid. These handlers share a few
 * fields: activeComboEditor, which takes Tab, Enter and Escape while it is visible;
 * pendingNumpadDecimal, set on key-down and read when the typed character arrives;
 * swallowCharForComboHook; and the range anchor and end points. Cursor movement goes through
 * MoveToAdjacentEditableCell and TrySetCurrentCell, and copying builds tab-separated text from the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class FlatGrid
    {
        /// <summary>
        /// Global key router. DGV fires ProcessCmdKey BEFORE the focused cell's editing
        /// control sees the key — so we can interpret Enter/Tab/Arrows consistently and
        /// decide when to commit an edit and move the cursor.
        /// Order:
        ///   1. Combo-editor popup keys (Tab/Enter/Esc)
        ///   2. Range selection (Shift+arrows)
        ///   3. Arrow navigation while editing (text box end/start)
        ///   4. Enter (start edit / tick checkbox / commit / advance)
        ///   5. Tab (commit / advance)
        ///   6. Ctrl+C, Ctrl+V, Ctrl+F, F3
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The modifiers are removed here and tested separately below, so Shift+Tab gives key
            // == Tab with shift true.
            var key = keyData & Keys.KeyCode;
            var ctrl = (keyData & Keys.Control) == Keys.Control;
            var shift = (keyData & Keys.Shift) == Keys.Shift;
            var alt = (keyData & Keys.Alt) == Keys.Alt;

            // The flag notes whether the key before a possible edit was the numpad decimal key,
            // because the KeyPress that follows only carries the character. It is refreshed only
            // outside edit mode, so keys pressed while editing never change it.
            if (!IsCurrentCellInEditMode)
                pendingNumpadDecimal = key == Keys.Decimal;

            // While the overlay is shown, it gets Tab, Enter and Escape before any other branch,
            // and each of them is consumed. Shift+Tab commits and moves to the previous cell.
            if (activeComboEditor != null && activeComboEditor.Visible)
            {
                if (key == Keys.Tab)
                {
                    activeComboEditor.CommitFromGrid(shift
                        ? FlatComboMoveDirection.Previous
                        : FlatComboMoveDirection.Next, byTab: true);
                    return true;
                }
                if (key == Keys.Enter || key == Keys.Return)
                {
                    activeComboEditor.CommitFromGrid(FlatComboMoveDirection.Next, byTab: false);
                    return true;
                }
                if (key == Keys.Escape) { CancelCellComboEditor(activeComboEditor); return true; }
            }

            // cell range selection extension
            if (allowCellRangeSelection && shift && !ctrl && !alt
                && !IsCurrentCellInEditMode
                && (key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right))
            {
                // Negative coordinates mean no range is in progress, so the first Shift+arrow
                // anchors at the current cell and the range starts as that single cell.
                if (rangeAnchorCell.X < 0 || rangeAnchorCell.Y < 0)
                {
                    rangeAnchorCell = new Point(CurrentCellAddress.X, CurrentCellAddress.Y);
                    rangeEndCell = rangeAnchorCell;
                }
                // Each step moves the range end while the anchor stays fixed. Example: anchor and
                // end at (2,5); two Shift+Down presses put the end at (2,7), so rows 5 to 7 of
                // column 2 are selected. Vertical steps are clamped to row 0 and Rows.Count - 1.
                int rr = rangeEndCell.Y, cc = rangeEndCell.X;
                if (key == Keys.Up) rr = Math.Max(0, rr - 1);
                else if (key == Keys.Down) rr = Math.Min(Rows.Count - 1, rr + 1);
                else if (key == Keys.Left) cc = AdjacentVisibleColumn(cc, false);
                else if (key == Keys.Right) cc = AdjacentVisibleColumn(cc, true);
                rangeEndCell = new Point(cc, rr);
                ApplyCellRange(rangeAnchorCell, rangeEndCell);
                // Moving CurrentCell can throw inside WinForms; the error is logged and the range
                // already applied stays in place.
                try
                {
                    if (rr >= 0 && rr < Rows.Count && cc >= 0 && cc < Columns.Count)
                        CurrentCell = Rows[rr].Cells[cc];
                }
                catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
                // The key is consumed even when the cursor did not move, so the base grid's own
                // Shift+arrow selection does not also run.
                return true;
            }

            // arrow keys while editing inside the cell's text box (no range)
            if (!ctrl && !alt && !shift
                && (key == Keys.Up || key == Keys.Down || key == Keys.Left || key == Keys.Right)
                && HandleEditArrowKey(key))
            {
                // The arrow is consumed only when HandleEditArrowKey reports it handled; otherwise
                // Left can still reach the row-start check and then the base grid.
                return true;
            }

            // left at start of row → move to previous editable cell
            if (!ctrl && !alt && !shift && key == Keys.Left && HandleLeftAtRowStart())
                return true;

            if (key == Keys.Enter || key == Keys.Return)
            {
                // Enter first tries to open an edit. When that does not happen, for example
                // because the cell is already editing, HandleEnterKey commits and advances
                // instead.
                if (BeginEditCurrentCellByEnter()) return true;
                if (HandleEnterKey()) return true;
            }
            else if (key == Keys.Space && !ctrl && !alt && !shift)
            {
                // Space toggles a check column only when no editing control exists; otherwise it
                // tries to start an edit.
                if (EditingControl == null && TryToggleCheckColumnByKey()) return true;
                if (BeginEditCurrentCellBySpace()) return true;
            }
            else if (key == Keys.Tab && !ctrl && !alt)
            {
                // The Shift state chooses the direction, so Shift+Tab moves backward.
                if (HandleTabKey(shift)) return true;
            }
            else if (ctrl && !alt && (key == Keys.C || key == Keys.Insert)
                && !IsCurrentCellInEditMode && this.Focused)
            {
                // Copy runs only when the grid itself has focus and is not editing, so Ctrl+C
                // inside a cell's text box keeps its normal text copy.
                CopySelectionToClipboard(); return true;
            }
            else if ((ctrl && !alt && !shift && key == Keys.V) || (shift && !ctrl && !alt && key == Keys.Insert))
            {
                // When a condition fails, the else-if chain ends and the key falls to the base
                // handling at the end.
                if (!IsCurrentCellInEditMode && this.Focused && !ReadOnly)
                {
                    PasteFromClipboard();
                    return true;
                }
            }
            else if (ctrl && !shift && key == Keys.F)
            {
                ShowFindBar();
                return true;
            }
            else if (key == Keys.F3)
            {
                // F3 searches forward; Shift+F3 passes false and searches backward.
                FindNext(!shift);
                return true;
            }
            else if (key == Keys.Escape)
            {
                // Each Escape press closes one panel, the help panel before the find bar.
                if (helpPanel != null && helpPanel.Visible) { HideFilterHelpPanel(); return true; }
                if (findBarPanel != null && findBarPanel.Visible) { HideFindBar(); return true; }
            }

            // Any key not consumed above gets the standard DataGridView processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// DGV routes most keys to the focused control first; combo editors must receive Tab/Enter
        /// so focus manager cannot jump to the next grid control e.g. search box
        /// </summary>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (activeComboEditor != null && activeComboEditor.Visible)
            {
                // When the key comes from the overlay or one of its child controls, returning
                // false skips the grid's preview, so the overlay's own key handling receives Tab
                // and Enter.
                var origin = Control.FromChildHandle(m.HWnd);
                if (origin != null && (origin == activeComboEditor || activeComboEditor.Contains(origin)))
                    return false;
            }
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>Excel-like: Enter starts editing the focused cell (combo columns open their overlay).</summary>
        private bool BeginEditCurrentCellByEnter()
        {
            // Returning false lets HandleEnterKey run, so Enter on a cell that is already editing
            // commits it instead of restarting it.
            if (!EnterStartsEdit || ReadOnly || CurrentCell == null) return false;
            if (IsCurrentCellInEditMode) return false;

            int r = CurrentCell.RowIndex;
            int c = CurrentCell.ColumnIndex;
            if (r < 0 || c < 0) return false;
            // Group rows (tagged FlatGroupRowInfo) never enter text edit.
            if (Rows[r].Tag is FlatGroupRowInfo) return false;
            if (CurrentCell.ReadOnly) return false;
            var column = Columns[c];
            if (!column.Visible) return false;
            // Checkbox columns are excluded so that HandleEnterKey can toggle them.
            if (column is DataGridViewCheckBoxColumn) return false;

            // Combo columns without a key-down hook open their overlay. The result reports whether
            // the overlay actually became visible, so a failed open lets HandleEnterKey advance.
            // Columns with a hook fall through to a plain BeginEdit.
            if (HasComboEditor(column.Name) && !HasComboKeyDownHook(column.Name))
            {
                ShowComboEditorForCell(r, c, openDropdown: true);
                return activeComboEditor != null && activeComboEditor.Visible;
            }

            // selectAll: true selects the existing text, so typing replaces it.
            return BeginEdit(selectAll: true);
        }

        /// <summary>
        /// Excel semantics: Space while the focused cell is active starts editing.
        /// Custom combo cells open their overlay instead.
        /// </summary>
        private bool BeginEditCurrentCellBySpace()
        {
            // Unlike the Enter path, this path does not depend on EnterStartsEdit, requires the
            // grid to have focus, and also honours IsKeptReadOnly.
            if (ReadOnly || CurrentCell == null || IsCurrentCellInEditMode || !this.Focused) return false;
            if (activeComboEditor != null && activeComboEditor.Visible) return false;

            int r = CurrentCell.RowIndex;
            int c = CurrentCell.ColumnIndex;
            if (r < 0 || c < 0) return false;
            if (Rows[r].Tag is FlatGroupRowInfo) return false;
            if (CurrentCell.ReadOnly || IsKeptReadOnly(r, c)) return false;

            var column = Columns[c];
            if (!column.Visible) return false;
            if (column is DataGridViewCheckBoxColumn) return false;

            if (HasComboEditor(column.Name) && !HasComboKeyDownHook(column.Name))
            {
                ShowComboEditorForCell(r, c, openDropdown: true);
                return activeComboEditor != null && activeComboEditor.Visible;
            }

            return BeginEdit(selectAll: true);
        }

        /// <summary>When sitting on text cell (not editing), any printable char starts edit with that char as seed.</summary>
        private bool TryBeginEditByTypedChar(char keyChar)
        {
            // Control characters such as Enter, Backspace and Escape never seed an edit.
            if (char.IsControl(keyChar)) return false;
            if (ReadOnly || CurrentCell == null || IsCurrentCellInEditMode) return false;
            if (activeComboEditor != null && activeComboEditor.Visible) return false;
            int r = CurrentCell.RowIndex, c = CurrentCell.ColumnIndex;
            if (r < 0 || c < 0) return false;
            if (Rows[r].Tag is FlatGroupRowInfo) return false;
            if (CurrentCell.ReadOnly || IsKeptReadOnly(r, c)) return false;
            var col = Columns[c];
            if (!col.Visible) return false;
            if (col is DataGridViewCheckBoxColumn) return false;
            // Combo columns without a hook are handled earlier in OnKeyPress, so here they are
            // left alone.
            if (HasComboEditor(col.Name) && !HasComboKeyDownHook(col.Name)) return false;

            // The numpad decimal key on a numeric column is replaced by the separator that
            // DecimalSeparatorChar derives from the current culture's number format. This uses the
            // flag set on key-down.
            if (pendingNumpadDecimal && IsNumericType(col.ValueType))
                keyChar = DecimalSeparatorChar(CultureInfo.CurrentCulture.NumberFormat);

            // selectAll is false because the editor text is overwritten just below anyway.
            if (!BeginEdit(selectAll: false)) return false;
            if (EditingControl is TextBox tb)
            {
                // The number-mask editor is cleared and then given the character through
                // ApplyNumberMaskToEditor, so its masking rules apply. A plain text box gets the
                // character with the caret after it: typing '7' on a cell showing "123" leaves "7"
                // with the caret at position 1.
                if (numberMaskEditor != null && ReferenceEquals(numberMaskEditor, tb))
                {
                    tb.Text = string.Empty;
                    ApplyNumberMaskToEditor(FlatNumberMaskKey.Char, keyChar);
                }
                else
                {
                    tb.Text = keyChar.ToString();
                    tb.SelectionStart = tb.Text.Length;
                }
            }
            return true;
        }

        /// <summary>
        /// Left arrow on an editable cell whose visible column is the leftmost: move
        /// to the next earlier editable cell (previous row, last editable column)
        /// instead of just doing nothing.
        /// </summary>
        private bool HandleLeftAtRowStart()
        {
            if (CurrentCell == null || IsCurrentCellInEditMode) return false;
            if (activeComboEditor != null && activeComboEditor.Visible) return false;
            int r = CurrentCell.RowIndex, c = CurrentCell.ColumnIndex;
            // Row 0 has no previous row, so Left there is left to the base grid.
            if (r <= 0 || c < 0) return false;

            // only engage at the very first visible column so normal Left still works
            var curDisplay = Columns[c].DisplayIndex;
            // This check uses display order, not column index, because columns can be reordered.
            // Any visible column displayed to the left means Left is an ordinary move within the
            // row.
            bool anyLeftVisible = Columns.Cast<DataGridViewColumn>()
                .Any(col => col.Visible && col.DisplayIndex < curDisplay);
            if (anyLeftVisible) return false;

            // This moves to the last editable column of the previous row.
            return MoveToAdjacentEditableCell(r, c, forward: false);
        }

        /// <summary>
        /// While the combo overlay is open, Tab/Enter/Esc are routed to it
        /// before the focused editing control handles them.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            var key = keyData & Keys.KeyCode;
            bool shift = (keyData & Keys.Shift) == Keys.Shift;
            bool alt = (keyData & Keys.Alt) == Keys.Alt;

            if (!IsCurrentCellInEditMode)
                pendingNumpadDecimal = key == Keys.Decimal;

            // Keys that reach the grid through the dialog-key path get the same overlay routing as
            // in ProcessCmdKey, and each of them is consumed here too.
            if (activeComboEditor != null && activeComboEditor.Visible)
            {
                if (key == Keys.Tab)
                {
                    activeComboEditor.CommitFromGrid(shift
                        ? FlatComboMoveDirection.Previous
                        : FlatComboMoveDirection.Next, byTab: true);
                    return true;
                }
                if (key == Keys.Enter || key == Keys.Return)
                {
                    activeComboEditor.CommitFromGrid(FlatComboMoveDirection.Next, byTab: false);
                    return true;
                }
                if (key == Keys.Escape) { CancelCellComboEditor(activeComboEditor); return true; }
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (!IsCurrentCellInEditMode)
                pendingNumpadDecimal = e.KeyCode == Keys.Decimal;

            // A key that opens the date picker ends the key-down handling.
            if (TryOpenDatePickerByKey(e))
                return;

            // Space toggles the selected checks on a grouped parent row
            if (e.KeyCode == Keys.Space && CurrentCell != null && CurrentCell.RowIndex >= 0 && CurrentCell.ColumnIndex >= 0)
            {
                var r = CurrentCell.RowIndex; var c = CurrentCell.ColumnIndex;
                var gInfo = Rows[r].Tag as FlatGroupRowInfo;
                // On a group parent row, subtotal rows excepted, Space toggles the check for the
                // whole group. SuppressKeyPress stops the space from reaching OnKeyPress and
                // starting an edit.
                if (gInfo != null && !gInfo.IsSubtotalRow && Columns[c] is DataGridViewCheckBoxColumn)
                {
                    ToggleGroupCheck(gInfo, Columns[c].Name);
                    e.Handled = true; e.SuppressKeyPress = true; return;
                }
            }

            if (CurrentCell != null && !ReadOnly && CurrentCell.RowIndex >= 0 && CurrentCell.ColumnIndex >= 0)
            {
                var col = Columns[CurrentCell.ColumnIndex];
                if (!col.ReadOnly && HasComboEditor(col.Name))
                {
                    // if a KeyDownHook is attached, let the hook drive (it owns the overlay)
                    if (HasComboKeyDownHook(col.Name))
                    {
                        // Ctrl and Alt combinations bypass the hook and continue to the checks
                        // below.
                        if (!e.Control && !e.Alt)
                        {
                            bool handled = InvokeComboKeyDownHook(col.Name, e);
                            if (handled)
                            {
                                // The cell position is captured now because the overlay opens
                                // later, in a deferred callback.
                                int rIdx = CurrentCell.RowIndex, cIdx = CurrentCell.ColumnIndex;
                                e.Handled = true; e.SuppressKeyPress = true;
                                LeaveTextEditForComboHook();
                                // BeginInvoke defers opening until the current key message has
                                // finished. The callback clears the flag that makes OnKeyPress
                                // drop one character, and opens the overlay only if the grid still
                                // exists and the cursor is still on the same cell.
                                this.BeginInvoke(new MethodInvoker(() =>
                                {
                                    swallowCharForComboHook = false;
                                    if (!this.IsDisposed && CurrentCell != null
                                        && CurrentCell.RowIndex == rIdx && CurrentCell.ColumnIndex == cIdx)
                                    {
                                        ShowComboEditorForCell(rIdx, cIdx, true, null, true);
                                    }
                                }));
                                return;
                            }
                        }
                    }
                    else if (e.KeyCode == Keys.F2 || e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
                    {
                        // fallback behavior (no hook): F2, F4 or Alt+Down opens the list
                        ShowComboEditorForCell(CurrentCell.RowIndex, CurrentCell.ColumnIndex, openDropdown: true);
                        e.Handled = true; e.SuppressKeyPress = true; return;
                    }
                }

                // Excel-parity: Delete empties the current cell (no MessageBox).
                if (e.KeyCode == Keys.Delete && !IsCurrentCellInEditMode && SelectionMode != DataGridViewSelectionMode.FullRowSelect)
                {
                    int r = CurrentCell.RowIndex; int c = CurrentCell.ColumnIndex;
                    // New rows, group rows and read-only cells skip this branch, so Delete reaches
                    // the base grid for them.
                    if (!Rows[r].IsNewRow && !(Rows[r].Tag is FlatGroupRowInfo) && !CurrentCell.ReadOnly && !IsKeptReadOnly(r, c))
                    {
                        // Delete is marked handled before the events run, so it is consumed even
                        // if an event vetoes the clear.
                        e.Handled = true;
                        // Both the begin-edit event and validation of an empty string must accept
                        // the change. OnCellEndEdit is then raised by hand, so end-of-edit logic
                        // runs as if the user had typed the change.
                        if (RaiseBeginEditEvents(r, col.Name, false) && RaiseValidateEditEvent(r, col.Name, string.Empty))
                        {
                            CurrentCell.Value = DBNull.Value;
                            OnCellEndEdit(new DataGridViewCellEventArgs(c, r));
                        }
                        return;
                    }
                }
            }

            // Plain Ctrl+F is taken in ProcessCmdKey, whose branch requires no Shift, so
            // Ctrl+Shift+F arrives here. The current column's name, possibly null, is passed to
            // the dialog.
            if (e.Control && e.Shift && e.KeyCode == Keys.F)
            {
                var bs = CurrentCell?.OwningColumn?.Name;
                ShowAdvancedFilterDialog(bs);
                e.Handled = true; e.SuppressKeyPress = true;
            }
            else if (e.Control && e.KeyCode == Keys.G)
            {
                // Ctrl+G opens the group dialog; every other key goes to the base handler.
                ShowGroupDialog();
                e.Handled = true; e.SuppressKeyPress = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // After a hook handled the key-down, exactly one printable character is dropped and
            // the flag is cleared; control characters pass through.
            if (swallowCharForComboHook && !char.IsControl(e.KeyChar))
            {
                swallowCharForComboHook = false;
                e.Handled = true;
                return;
            }

            // Normal cell (custom combo overlay): first printable char goes to the filter
            // instead of starting a plain text edit.
            if (!ReadOnly && CurrentCell != null && CurrentCell.RowIndex >= 0 && CurrentCell.ColumnIndex >= 0
                && !char.IsControl(e.KeyChar)
                && (activeComboEditor == null || !activeComboEditor.Visible))
            {
                var col = Columns[CurrentCell.ColumnIndex];
                if (!col.ReadOnly && HasComboEditor(col.Name) && !HasComboKeyDownHook(col.Name))
                {
                    // On a combo column without a hook, the first printable character opens the
                    // overlay and is passed on as its initial filter character.
                    ShowComboEditorForCell(CurrentCell.RowIndex, CurrentCell.ColumnIndex,
                        openDropdown: true, initialKeyChar: e.KeyChar);
                    e.Handled = true;
                    return;
                }
            }

            // Other columns turn the character into the seed of a plain text edit.
            if (TryBeginEditByTypedChar(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// FlatGrid's own clipboard routine, complementary to DGV's built-in Ctrl+C copy.
        /// Uses the same range model as <see cref="ApplyCellRange"/> / selection when more than one cell is selected.
        /// </summary>
        public void CopySelectionToClipboard()
        {
            try
            {
                // determine range
                int r1 = -1, r2 = -1, c1 = -1, c2 = -1;
                // The range comes from the first source that applies: the custom cell range, then
                // a row-header selection across all columns, then the bounding box of the selected
                // cells, then the current cell alone. Column bounds are display indices.
                if (currentCellRange.IsValid)
                {
                    r1 = currentCellRange.TopRow;
                    r2 = currentCellRange.BottomRow;
                    c1 = currentCellRange.LeftCol;
                    c2 = currentCellRange.RightCol;
                }
                else if (rowHeaderSelectionActive && SelectedRows.Count > 0)
                {
                    r1 = SelectedRows.Cast<DataGridViewRow>().Min(r => r.Index);
                    r2 = SelectedRows.Cast<DataGridViewRow>().Max(r => r.Index);
                    c1 = 0;
                    c2 = Columns.Count - 1;
                }
                else if (SelectionMode != DataGridViewSelectionMode.FullRowSelect && SelectedCells.Count > 1)
                {
                    // Scattered selections are copied as their bounding box, so unselected cells
                    // inside it are copied too.
                    r1 = SelectedCells.Cast<DataGridViewCell>().Min(c => c.RowIndex);
                    r2 = SelectedCells.Cast<DataGridViewCell>().Max(c => c.RowIndex);
                    c1 = SelectedCells.Cast<DataGridViewCell>().Min(c => c.OwningColumn.DisplayIndex);
                    c2 = SelectedCells.Cast<DataGridViewCell>().Max(c => c.OwningColumn.DisplayIndex);
                }
                else if (CurrentCell != null)
                {
                    r1 = r2 = CurrentCell.RowIndex;
                    c1 = c2 = CurrentCell.OwningColumn.DisplayIndex;
                }

                // With no range source at all, nothing is copied.
                if (r1 < 0 || r2 < 0 || c1 < 0 || c2 < 0) return;
                var cols = VisibleColumnsInDisplayRange(c1, c2);
                var sb = new StringBuilder();
                int copiedRowsCount = 0;
                for (int r = r1; r <= r2; r++)
                {
                    // Hidden rows, the new-row placeholder and indices outside the grid are
                    // skipped.
                    if (r < 0 || r >= Rows.Count || !Rows[r].Visible || Rows[r].IsNewRow) continue;
                    // Group rows are copied only when the range is a single row.
                    if (Rows[r].Tag is FlatGroupRowInfo && r1 != r2) continue;

                    var values = new List<string>();
                    foreach (var col in cols)
                    {
                        var v = this[col.Index, r].FormattedValue?.ToString() ?? "";
                        // A single cell is copied as it stands. In larger copies, values that
                        // contain a tab, CR, LF or quote are wrapped in quotes with inner quotes
                        // doubled, so a"b becomes "a""b".
                        if (r1 != r2 || cols.Count != 1)
                        {
                            if (v.IndexOfAny(new[] { '\t', '\r', '\n', '"' }) >= 0)
                                v = "\"" + v.Replace("\"", "\"\"") + "\"";
                        }
                        values.Add(v);
                    }
                    // A row with no visible columns in range adds neither a line nor a count.
                    if (values.Count > 0)
                    {
                        sb.AppendLine(string.Join("\t", values));
                        copiedRowsCount++;
                    }
                }

                string textToCopy = sb.ToString();
                // For a single cell the trailing line break is removed, so pasting it into a text
                // field adds no newline.
                if (copiedRowsCount == 1 && cols.Count == 1)
                    textToCopy = textToCopy.TrimEnd('\r', '\n');

                if (!string.IsNullOrEmpty(textToCopy))
                {
                    // The text is stored in both Unicode and plain text formats. With copy set to
                    // true, the clipboard keeps the data after the application exits, and a locked
                    // clipboard is retried 5 times, 100 ms apart.
                    DataObject data = new DataObject();
                    data.SetData(DataFormats.UnicodeText, textToCopy);
                    data.SetData(DataFormats.Text, textToCopy);
                    Clipboard.SetDataObject(data, true, 5, 100);
                }
            }
            catch (Exception ex) { log.Warn("CopySelectionToClipboard error: {0}", ex.Message); }
        }

        /// <summary>Enter belongs to the grid (commit + move to next editable column/row).</summary>
        private bool HandleEnterKey()
        {
            if (CurrentCell == null) return false;
            if (IsCurrentCellInEditMode)
            {
                // When EndEdit fails, the value was rejected; returning true consumes Enter and
                // keeps the cursor on the cell.
                if (!EndEdit()) return true;
            }

            int row = CurrentCell.RowIndex;
            int col = CurrentCell.ColumnIndex;

            // Enter toggles a check column cell before moving on
            if (EnterTogglesCheckBox && IsCheckColumnIndex(col))
            {
                TryToggleCheckColumnByKey();
            }
            else if (EnterTogglesCheckBox && !ReadOnly && !Columns[col].ReadOnly
                && Columns[col] is DataGridViewCheckBoxColumn && !Rows[row].IsNewRow)
            {
                // grouped parent rows toggle the whole group
                var gInfo = Rows[row].Tag as FlatGroupRowInfo;
                if (gInfo != null && !gInfo.IsSubtotalRow)
                {
                    ToggleGroupCheck(gInfo, Columns[col].Name);
                }
                else
                {
                    object oldV = CurrentCell.Value;
                    // Null and DBNull count as unchecked, so the first toggle sets true.
                    bool wasChecked = oldV != null && oldV != DBNull.Value && Convert.ToBoolean(oldV);
                    CurrentCell.Value = !wasChecked;
                    // The end-edit event is raised by hand because the value was set without an
                    // edit session.
                    OnCellEndEdit(new DataGridViewCellEventArgs(col, row));
                }
            }

            // per-column explicit jump
            var columnName = Columns[col].Name;
            // A column's NextEditCol target takes precedence over display order, but only when
            // that column exists, is visible and is not read-only; otherwise the normal adjacent
            // move applies.
            var gridColumn = GetCol(columnName);
            if (gridColumn != null && gridColumn.HasNextEditCol
                && Columns.Contains(gridColumn.NextEditCol))
            {
                var nextCol = Columns[gridColumn.NextEditCol];
                if (nextCol.Visible && !nextCol.ReadOnly)
                {
                    TrySetCurrentCell(row, nextCol.Index);
                    return true;
                }
            }

            return MoveToAdjacentEditableCell(row, col, forward: true);
        }

        /// <summary>Handle Tab via grid navigation (commit current, move to next/previous editable cell).</summary>
        private bool HandleTabKey(bool backward)
        {
            if (CurrentCell == null) return false;
            if (IsCurrentCellInEditMode)
            {
                if (!EndEdit()) return true; // validation cancelled move
            }
            // The cell is read again after EndEdit, because committing may have moved it.
            // Shift+Tab passes backward and moves to the previous cell.
            return MoveToAdjacentEditableCell(CurrentCell.RowIndex, CurrentCell.ColumnIndex, forward: !backward);
        }

        /// <summary>Single place for grid cursor movement: guards missing row/cell and logs if WinForms rejects a move.</summary>
        private bool TrySetCurrentCell(int row, int col)
        {
            // Out-of-range indices return false without touching CurrentCell. The
            // InvalidOperationException that WinForms raises when it refuses a cell change is
            // logged and turned into false.
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Columns.Count) return false;
            try
            {
                CurrentCell = Rows[row].Cells[col];
                return true;
            }
            catch (InvalidOperationException ex)
            {
                log.Debug("FlatGrid: current cell not moved to ({0},{1}): {2}", row, col, ex.Message);
                return false;
            }
        }

        /// <summary>Walk visible, non-ReadOnly columns; wrap to next/previous row, appending a new row at the end when allowed.</summary>
        public bool MoveToAdjacentEditableCell(int curRow, int curCol, bool forward)
        {
            if (Columns.Count == 0 || Rows.Count == 0) return false;
            // When the whole grid is ReadOnly, read-only columns are included, so navigation still
            // walks every visible column.
            var visibleEditable = Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && (!c.ReadOnly || ReadOnly))
                .OrderBy(c => c.DisplayIndex).ToList();
            if (visibleEditable.Count == 0) return false;
            int curDispOrder = Columns[curCol].DisplayIndex;
            if (forward)
            {
                // The next column is the first editable one further right in display order.
                // Example: editable columns at display 0, 2 and 3; moving forward from display 2
                // in row 4 lands on display 3, and moving forward from there goes to display 0 of
                // row 5.
                var next = visibleEditable.FirstOrDefault(c => c.DisplayIndex > curDispOrder && c.Index != curCol);
                if (next != null) { TrySetCurrentCell(curRow, next.Index); return true; }
                int nextR = curRow + 1;
                var firstCol = visibleEditable[0];
                // The new-row placeholder is never entered this way; appending is handled below
                // instead.
                if (nextR < Rows.Count && !Rows[nextR].IsNewRow) { TrySetCurrentCell(nextR, firstCol.Index); return true; }
                if (AllowUserToAddRows && !ReadOnly)
                {
                    // On the last data row, a data row is appended when the grid allows it. If the
                    // cursor cannot be placed on the new row, that row is deleted again. The
                    // method returns true in both cases.
                    int newListIndex = AppendNewDataRow();
                    if (newListIndex >= 0)
                    {
                        if (!TrySetCurrentCell(newListIndex, firstCol.Index))
                            GetDataRow(newListIndex)?.Delete();
                        return true;
                    }
                }
            }
            else
            {
                // Backward movement never appends a row; at the first editable column of row 0 it
                // returns false.
                var prev = visibleEditable.LastOrDefault(c => c.DisplayIndex < curDispOrder && c.Index != curCol);
                if (prev != null) { TrySetCurrentCell(curRow, prev.Index); return true; }
                int prevR = curRow - 1;
                var lastCol = visibleEditable[visibleEditable.Count - 1];
                if (prevR >= 0 && prevR < Rows.Count) { TrySetCurrentCell(prevR, lastCol.Index); return true; }
            }
            return false;
        }

        /// <summary>Position the cursor onto the given column & start edit; combo columns open the filter overlay.</summary>
        public void StartEditCol(string col)
        {
            // An unknown column, an empty name or the lack of a current row ends the call without
            // any effect.
            if (string.IsNullOrEmpty(col) || !Columns.Contains(col) || CurrentRow == null) return;
            var column = Columns[col];
            if (!column.Visible) return;
            int r = CurrentRow.Index;
            // The cursor moves even onto a read-only column; an edit or the overlay opens only
            // when the cell is editable.
            CurrentCell = Rows[r].Cells[column.Index];
            if (!ReadOnly && !column.ReadOnly)
            {
                if (HasComboEditor(col) && !HasComboKeyDownHook(col))
                    ShowComboEditorForCell(r, column.Index, openDropdown: true);
                else
                    BeginEdit(true);
            }
        }

        /// <summary>Move to first visible editable cell and start editing it.</summary>
        public void StartEditFirstCell(char k = '\0')
        {
            if (Rows.Count == 0) return;
            // Unlike MoveToAdjacentEditableCell, read-only columns are excluded here even when the
            // grid is ReadOnly. The edit always starts on row 0.
            var displayOrder = Columns.Cast<DataGridViewColumn>()
                .Where(c => c.Visible && !c.ReadOnly)
                .OrderBy(c => c.DisplayIndex).ToList();
            var startCol = displayOrder.FirstOrDefault();
            if (startCol == null) return;
            StartEdittingGrid(0, startCol.Index, k);
        }

        /// <summary>Move to given row/column and start edit; combo columns open the filter overlay, seeded with <paramref name="k"/> when set.</summary>
        public void StartEdittingGrid(int row = 0, int col = 0, char k = '\0')
        {
            if (row < 0 || row >= Rows.Count || col < 0 || col >= Columns.Count) return;
            if (!Columns[col].Visible) return;
            CurrentCell = Rows[row].Cells[col];
            if (!ReadOnly && !Columns[col].ReadOnly)
            {
                if (HasComboEditor(Columns[col].Name) && !HasComboKeyDownHook(Columns[col].Name))
                    ShowComboEditorForCell(row, col, openDropdown: true, initialKeyChar: k == '\0' ? (char?)null : k);
                else
                    BeginEdit(true);
            }
        }

        /// <summary>True when the mouse is over a data cell that is neither the new row nor a group row.</summary>
        public bool CanDrillDown()
        {
            // The pointer's current screen position is converted to client coordinates, so the
            // answer reflects where the mouse is now, not the last click.
            Point cp = this.PointToClient(Control.MousePosition);
            DataGridView.HitTestInfo hit = this.HitTest(cp.X, cp.Y);
            if (hit.Type != DataGridViewHitTestType.Cell) return false;
            if (hit.RowIndex < 0 || hit.RowIndex >= Rows.Count) return false;
            DataGridViewRow row = Rows[hit.RowIndex];
            if (row.IsNewRow || row.Tag is FlatGroupRowInfo) return false;
            return true;
        }

        /// <summary>Applies default values to a user-added row and raises the after-add event.</summary>
        private void FlatGrid_InternalUserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            // Defaults are applied to CurrentRow, not e.Row, and before the after-add event, so
            // its handlers see the defaults.
            if (CurrentRow != null)
            {
                ApplyDefaultValuesToNewRow(CurrentRow);
                RaiseAfterAddRowEvent(CurrentRow.Index);
            }
        }
    }
}

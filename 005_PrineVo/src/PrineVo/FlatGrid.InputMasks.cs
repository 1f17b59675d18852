/*
 * Adds column settings, a popup date picker for date cells, a painted top and left outline, a
 * numeric typing mask and virtual binding to the grid. Column settings live in colViewMap: the
 * With* methods and OnColumnChange fill it, OnColumnChange also copies a setting onto the matching
 * bound column, and ApplyDefaultValuesToNewRow reads it. A date pick starts from a glyph click or
 * F4/Alt+Down and goes through ShowDatePickerForCell to a shared popup, whose DatePicked callback
 * writes the value back to the cell saved in datePopupRow/datePopupCol. The number mask hooks
 * KeyDown/KeyPress on the editing TextBox and runs each key through the UI-free
 * ApplyNumberMaskKey, using limits that TryGetNumberMask reads from the column format.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using FontAwesome.Sharp;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrineVo.Controls.Grid;
using NLog;
using PrineVo.GridDatePicker;

namespace PrineVo {
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData {

        /// <summary>
        /// Fluent registration keyed by ColName. Null entries and entries without a name are
        /// skipped, a later entry with the same name replaces an earlier one, and DisplayIndex is
        /// left as each ColView already has it.
        /// </summary>
        public FlatGrid WithCols(List<ColView> cols) {
            if (cols != null) {
                foreach (var c in cols) {
                    if (c == null || string.IsNullOrEmpty(c.ColName)) continue;
                    colViewMap[c.ColName] = c;
                }
            }
            return this;
        }

        /// <summary>
        /// Like WithCols, but it numbers DisplayIndex in argument order and counts only accepted
        /// entries: for (a, null, b), a gets 0 and b gets 1.
        /// </summary>
        public FlatGrid WithColViews(params ColView[] cols) {
            if (cols != null) {
                int i = 0;
                foreach (var c in cols) {
                    if (c == null || string.IsNullOrEmpty(c.ColName)) continue;
                    c.DisplayIndex = i++;
                    colViewMap[c.ColName] = c;
                }
            }
            return this;
        }

        /// <summary>
        /// Returns null both for an empty name and for a name that has no registered setting.
        /// </summary>
        public ColView GetCol(string colName) {
            if (string.IsNullOrEmpty(colName)) return null;
            ColView col;
            return colViewMap.TryGetValue(colName, out col) ? col : null;
        }

        /// <summary>
        /// Without registered settings this builds new ColView objects from the bound columns on
        /// every call, in Columns order, and does not store them in colViewMap. Otherwise the
        /// registered settings come back sorted by DisplayIndex.
        /// </summary>
        public IEnumerable<ColView> GetCols() {
            // No explicit setup: synthesize the column list from the bound columns.
            if (colViewMap.Count == 0 && this.Columns.Count > 0) {
                var cols = new List<ColView>();
                for (int i = 0; i < this.Columns.Count; i++) {
                    var dc = this.Columns[i];
                    cols.Add(new ColView() {
                        ColName = dc.Name,
                        Title = dc.HeaderText,
                        ColSize = dc.Width,
                        Visible = dc.Visible,
                        AllowEdit = ColumnAllowsEdit(dc),
                        Format = dc.DefaultCellStyle.Format,
                        DisplayIndex = dc.DisplayIndex
                    });
                }
                return cols;
            }
            return colViewMap.Values.OrderBy(c => c.DisplayIndex);
        }

        /// <summary>
        /// Only settings whose HasSetting is true are returned; ApplyDefaultValuesToNewRow walks
        /// this list.
        /// </summary>
        public List<ColView> ColsSetting() {
            return colViewMap.Values.Where(c => c.HasSetting).ToList();
        }

        /// <summary>
        /// The setting is stored first, even when no bound column has that name yet, so a setting
        /// stays in the map and GetCol returns it before any column by that name exists.
        /// </summary>
        public void OnColumnChange(ColView col) {
            if (col == null || string.IsNullOrEmpty(col.ColName)) return;
            colViewMap[col.ColName] = col;

            if (Columns.Contains(col.ColName)) {
                var dc = Columns[col.ColName];
                dc.Visible = col.Visible;
                // Changing ReadOnly on a bound column can throw. The failure is only logged, so
                // the remaining properties are still applied.
                try { dc.ReadOnly = !col.AllowEdit; } catch (Exception ex) {
                    log.Warn("FlatGrid.WithCol: unable to set ReadOnly on column {0}: {1}", dc.Name, ex.Message);
                }
                // An empty Title, a ColSize of 0 or less and an empty Format leave the column's
                // current header, width and format unchanged.
                if (!string.IsNullOrEmpty(col.Title)) dc.HeaderText = col.Title;
                // A positive size is raised to at least MinRowHeight pixels before it is applied.
                if (col.ColSize > 0) dc.Width = Math.Max(MinRowHeight, col.ColSize);
                if (!string.IsNullOrEmpty(col.Format)) dc.DefaultCellStyle.Format = col.Format;
            }
            // The footer is redrawn because visibility or width changes can move its cells.
            Footer?.Invalidate();
        }

        internal void ApplyDefaultValuesToNewRow(DataGridViewRow dgvRow) {
            // The placeholder new row has no data row behind it, so defaults are applied only once
            // it has become a real row.
            if (dgvRow == null || dgvRow.IsNewRow) return;
            foreach (var col in ColsSetting()) {
                if (string.IsNullOrEmpty(col.DefaultValue)) continue;
                // A setting whose default resolves to null, such as an unknown @ token, writes
                // nothing and leaves the cell as it is.
                object resolved = ResolveDefaultValue(col);
                if (resolved != null) {
                    SetValue(dgvRow.Index, col.ColName, resolved);
                }
            }
        }

        private static object ResolveDefaultValue(ColView col) {
            if (col == null || string.IsNullOrEmpty(col.DefaultValue)) return null;
            // A value with no '@' is used as a literal string: "0" gives the string "0", not a
            // number.
            if (!col.DefaultValue.Contains("@")) return col.DefaultValue;
            // Tokens are matched case-insensitively against the whole value, so "@NOW" resolves
            // but "x@now" falls through to null.
            if ("@user".Equals(col.DefaultValue, StringComparison.OrdinalIgnoreCase)) return CurrentUser.User;
            if ("@now".Equals(col.DefaultValue, StringComparison.OrdinalIgnoreCase)) return DateTime.Now;
            if ("@macnbp".Equals(col.DefaultValue, StringComparison.OrdinalIgnoreCase)) return CurrentUser.MaCNBP;
            if ("@manvlap".Equals(col.DefaultValue, StringComparison.OrdinalIgnoreCase)) return CurrentUser.EmpID;
            // Any other value containing '@' is not recognised and produces no default.
            return null;
        }

        #region Date picker (date cells)

        // Picker chỉ mở khi cột kiểu ngày, đang hiển thị, không ReadOnly,
        // hàng không phải group, và cột không bị gán combo editor.
        public bool CanPickDate(int rowIndex, int colIndex) {
            // Grid-level refusals come first, and the bounds checks guard the Columns/Rows
            // indexers used below against -1 indices such as the ones DatePopupContent_DatePicked
            // stores after a pick.
            if (!ShowDatePickerInCell || ReadOnly
                || rowIndex < 0 || rowIndex >= Rows.Count
                || colIndex < 0 || colIndex >= Columns.Count) return false;
            var col = Columns[colIndex];
            var row = Rows[rowIndex];
            // The new-row placeholder can only be picked into when the grid allows adding rows,
            // because picking there appends a real row first.
            return col.ValueType == typeof(DateTime)
                && col.Visible
                && !col.ReadOnly
                && !row.ReadOnly
                && !(row.Tag is FlatGroupRowInfo)
                && !HasComboEditor(col.Name)
                && (!row.IsNewRow || AllowUserToAddRows);
        }

        // Glyph chỉ hiện khi cột đủ rộng để text mẫu (dd/MM/yyyy) + glyph
        // vừa — không thì giữ layout nguyên trạng.
        internal bool ShowsDateGlyph(int rowIndex, int colIndex) {
            // The glyph is shown only on cells where a date can be picked, and only when the
            // column is wide enough for it.
            if (!CanPickDate(rowIndex, colIndex)) return false;
            // The measuring font falls back from the row style to the default cell style to the
            // control font, because a style can leave Font unset.
            Font font = RowsDefaultCellStyle.Font ?? DefaultCellStyle.Font ?? this.Font;
            // The required width is a sample date's measured width, plus the glyph band, plus 12
            // pixels of padding. With text measuring 64 and a 20-pixel glyph, the column must be
            // at least 96 pixels wide.
            int sample = TextRenderer.MeasureText("00/00/0000", font).Width
                         + DateGlyphWidth + 12;
            return Columns[colIndex].Width >= sample;
        }

        /// <summary>
        /// Opens the shared popup under the cell, preloaded with the cell's date, and remembers
        /// which cell it serves.
        /// </summary>
        public void ShowDatePickerForCell(int rowIndex, int colIndex) {
            if (!CanPickDate(rowIndex, colIndex)) return;

            // Any open text edit is committed first so the popup starts from the cell's stored
            // value.
            if (IsCurrentCellInEditMode) EndEdit();
            // For existing rows a false result from RaiseBeginEditEvents cancels the popup. The
            // new-row placeholder skips this check because it has no data row yet.
            if (!Rows[rowIndex].IsNewRow
                && !RaiseBeginEditEvents(rowIndex, Columns[colIndex].Name, true)) return;

            EnsureDatePopup();
            object cur = Rows[rowIndex].Cells[colIndex].Value;
            // Values at year 1900 or earlier, and values that are not DateTime (DBNull, for
            // example), open the calendar on today instead.
            datePopupContent.SetDate((cur is DateTime && ((DateTime)cur).Year > 1900)
                ? (DateTime)cur : DateTime.Today);
            datePopupRow = rowIndex;
            datePopupCol = colIndex;

            // The popup is anchored at the cell's bottom-left corner, converted to screen
            // coordinates.
            Rectangle rect = GetCellDisplayRectangle(colIndex, rowIndex, true);
            Point p = PointToScreen(new Point(rect.Left, rect.Bottom));
            Rectangle wa = Screen.FromControl(this).WorkingArea;
            // Shifts the popup left so its right edge stays inside the screen's working area.
            if (p.X + datePopup.Width > wa.Right)
                p.X = wa.Right - datePopup.Width;
            // If the popup would run past the bottom, it opens above the cell instead. With a
            // working-area bottom of 1040, a 300-pixel-tall popup and a cell bottom at 900, it is
            // placed at the cell top minus 300.
            if (p.Y + datePopup.Height > wa.Bottom)
                p.Y = PointToScreen(new Point(rect.Left, rect.Top)).Y - datePopup.Height;
            datePopup.Show(p);
        }

        /// <summary>
        /// The popup and its content are created lazily once and reused. Handlers are attached only
        /// when a new pair is built, so they are not added twice; DisposeDateEditor resets this.
        /// </summary>
        void EnsureDatePopup() {
            if (datePopup != null && !datePopup.IsDisposed) return;
            datePopupContent = new FlatGridDatePopup();
            datePopupContent.DatePicked += DatePopupContent_DatePicked;
            datePopup = new PrineVo.Custom.SydaraDropdown.PopupEditor(datePopupContent) {
                AutoClose = true
            };
            datePopup.ForwardKeyDown += DatePopup_ForwardKeyDown;
        }

        /// <summary>
        /// Escape closes the popup and returns focus to the grid. Any other key is offered to the
        /// calendar content, and the event is marked handled only if the content used it.
        /// </summary>
        void DatePopup_ForwardKeyDown(object sender, KeyEventArgs e) {
            if ((e.KeyData & Keys.KeyCode) == Keys.Escape) {
                datePopup.Close();
                this.Focus();
                e.Handled = true;
                return;
            }
            if (datePopupContent.HandleKey(e.KeyData)) e.Handled = true;
        }

        /// <summary>
        /// Runs when the calendar reports a choice; a null choice clears the cell.
        /// </summary>
        void DatePopupContent_DatePicked(object sender, DateTime? picked) {
            // The target cell is copied and the stored indices are reset to -1 before closing, so
            // a second callback cannot write to the same cell again.
            int rIdx = datePopupRow, cIdx = datePopupCol;
            datePopupRow = -1;
            datePopupCol = -1;
            datePopup?.Close();
            this.Focus();
            // Checked again because the grid may have changed while the popup was open; stale
            // indices stop here.
            if (!CanPickDate(rIdx, cIdx)) return;

            string colName = Columns[cIdx].Name;
            // A null pick writes DBNull and passes empty text to validation, which clears the
            // cell.
            object newValue = DBNull.Value;
            string newText = string.Empty;
            if (picked != null) {
                object cur = Rows[rIdx].Cells[cIdx].Value;
                // A time already held in the cell is kept: a cell at 14:30 on one day gets the
                // picked day at 14:30.
                newValue = cur is DateTime time
                    ? (object)(picked.Value.Date + time.TimeOfDay)
                    : picked.Value.Date;
                // Validation receives the date as dd/MM/yyyy text, the same shape as the glyph's
                // width sample.
                newText = picked.Value.ToString("dd/MM/yyyy");
            }
            // New row: append a real data row first and continue with its index.
            if (Rows[rIdx].IsNewRow) {
                // AppendNewDataRow gives the index of the real row to write into; a negative
                // result means no row was added, and the pick is dropped.
                rIdx = AppendNewDataRow();
                if (rIdx < 0) return;
            }
            // The value is written only after the validate-edit event accepts the text.
            if (!RaiseValidateEditEvent(rIdx, colName, newText)) return;
            SetValue(rIdx, colName, newValue);
            // No editing control took part, so the end-edit notification is raised by hand so that
            // code listening for edits still runs.
            OnCellEndEdit(new DataGridViewCellEventArgs(cIdx, rIdx));
            // Reselecting the cell moves the grid's focus back to the cell that was just written.
            CurrentCell = Rows[rIdx].Cells[cIdx];
        }

        /// <summary>
        /// Handles F4 or Alt+Down on a date cell; any other key returns false and the caller
        /// carries on with it.
        /// </summary>
        bool TryOpenDatePickerByKey(KeyEventArgs e) {
            if (CurrentCell == null
                || (e.KeyCode != Keys.F4
                    && !(e.Alt && e.KeyCode == Keys.Down))) return false;
            // The indices are captured now so the deferred call opens the cell that had focus when
            // the key was pressed.
            int rIdx = CurrentCell.RowIndex, cIdx = CurrentCell.ColumnIndex;
            if (!CanPickDate(rIdx, cIdx)) return false;
            // The key is consumed so the grid does not also act on it, for example by moving down
            // a row on Alt+Down.
            e.Handled = true;
            e.SuppressKeyPress = true;
            // Post-message: let the new current cell to be committed/drawn
            // before opening the popup (which takes focus).
            this.BeginInvoke(new MethodInvoker(() => {
                // The grid may be disposed before the posted call runs, so it checks first.
                if (!IsDisposed) ShowDatePickerForCell(rIdx, cIdx);
            }));
            return true;
        }

        /// <summary>
        /// A left click opens the picker only on cells that show the glyph.
        /// </summary>
        private void FlatGrid_DateCellMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0
                || !ShowsDateGlyph(e.RowIndex, e.ColumnIndex)) return;
            Rectangle cellRect = GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            // Event X is relative to the cell, so only clicks within the rightmost DateGlyphWidth
            // pixels count. For a 100-pixel cell with a 20-pixel glyph, X must be at least 80.
            if (e.X < cellRect.Width - DateGlyphWidth) return;
            ShowDatePickerForCell(e.RowIndex, e.ColumnIndex);
        }

        // Base draws selection/background under the calendar glyph (not a
        // button); we paint the single icon image on top.
        protected override void OnPaint(PaintEventArgs e) {
            // Extra painting happens after the base paint so it is drawn on top: first the quick
            // filter row, then the outline, then the glyph.
            base.OnPaint(e);
            PaintSuspendedQuickFilterRow(e.Graphics);
            PaintOuterTopLeftBorder(e.Graphics);
            var cell = CurrentCell;
            // The glyph is drawn only on the current cell and is hidden while that cell is being
            // edited.
            if (cell == null || IsCurrentCellInEditMode || !ShowsDateGlyph(cell.RowIndex, cell.ColumnIndex)) return;
            Rectangle cellRect = GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
            if (cellRect.Width <= DateGlyphWidth || cellRect.Height <= 0) return;
            // The bitmap is built once in ThemeColor at size 14 and reused until DisposeDateEditor
            // releases it.
            if (dateGlyph == null) {
                dateGlyph = FontAwesome.Sharp.FormsIconHelper.ToBitmap(
                    FontAwesome.Sharp.IconChar.CalendarAlt, ThemeColor, 14);
            }
            // Centers the bitmap in the band of the DateGlyphWidth rightmost pixels and centers it
            // vertically in the cell.
            int glyphX = cellRect.Right - DateGlyphWidth
                         + (DateGlyphWidth - dateGlyph.Width) / 2;
            int glyphY = cellRect.Top + (cellRect.Height - dateGlyph.Height) / 2;
            e.Graphics.DrawImage(dateGlyph, glyphX, glyphY);
        }

        // WinForms does not paint an outer border; enhance only the top-left
        // block so it matches the themed grid outline without turning every
        // internal column boundary into a heavier line. Keep it scoped to the
        // occupied header/data area so blank grid space does not gain a border.
        Color OuterTopBorderColor {
            // Each channel of GridColor is scaled to 75% and truncated: a GridColor of
            // (200,200,200) gives (150,150,150).
            get => Color.FromArgb(
                (int)(GridColor.R * 0.75),
                (int)(GridColor.G * 0.75),
                (int)(GridColor.B * 0.75));
        }

        /// <summary>
        /// Draws a 2-pixel band along the top and a 1-pixel line down the left edge, covering only
        /// the area that headers and rows occupy.
        /// </summary>
        void PaintOuterTopLeftBorder(Graphics g) {
            // Both extents start from the row-header width and column-header height, or 0 when
            // those headers are hidden.
            int borderWidth = RowHeadersVisible ? RowHeadersWidth : 0;
            int borderHeight = ColumnHeadersVisible ? ColumnHeadersHeight : 0;
            const int lastPaintedRowBorderStart = 1;

            // The width grows to the rightmost edge of any visible column that is on screen.
            foreach (DataGridViewColumn col in Columns) {
                if (!col.Visible) continue;
                Rectangle colRect = GetColumnDisplayRectangle(col.Index, false);
                if (colRect.Width <= 0) continue;
                // The first visible column may be scrolled, making its left
                // edge negative; count only its visible width.
                borderWidth = Math.Max(borderWidth, colRect.Right);
            }

            // If no column added width, for example when none is displayed, the total width of all
            // visible columns is added instead.
            if (borderWidth <= (RowHeadersVisible ? RowHeadersWidth : 0)) {
                int columnsWidth = Columns.GetColumnsWidth(DataGridViewElementStates.Visible);
                if (columnsWidth > 0) borderWidth += columnsWidth;
            }
            // Both extents are clamped to the client area so the lines never extend past the
            // control.
            borderWidth = Math.Min(borderWidth, ClientSize.Width);

            // The height reaches the bottom of the last displayed row; with no rows it stays at
            // the header height.
            int lastDisplayedRow = Rows.GetLastRow(DataGridViewElementStates.Displayed);
            if (lastDisplayedRow >= 0) {
                Rectangle lastRowRect = GetRowDisplayRectangle(lastDisplayedRow, false);
                borderHeight = Math.Max(borderHeight, lastRowRect.Bottom);
            }
            borderHeight = Math.Min(borderHeight, ClientSize.Height);

            // The top band uses the darker derived color, while the left line uses GridColor
            // itself.
            using (SolidBrush backBrush = new SolidBrush(OuterTopBorderColor))
            using (Pen left = new Pen(GridColor, 1f)) {
                if (borderWidth > 0) {
                    // The top band is a 2-pixel-high filled rectangle rather than a line.
                    g.FillRectangle(backBrush, 0, 0, borderWidth, 2);
                }
                if (borderHeight > 0) {
                    int x = 0;
                    // The left line stops one pixel short of the computed height.
                    g.DrawLine(left, x, 0, x, borderHeight - lastPaintedRowBorderStart);
                }
            }
        }

        /// <summary>
        /// Releases the popup and glyph and sets the fields to null, so EnsureDatePopup and OnPaint
        /// build new ones on their next use.
        /// </summary>
        void DisposeDateEditor() {
            if (datePopup != null && !datePopup.IsDisposed) datePopup.Dispose();
            datePopup = null;
            datePopupContent = null;
            dateGlyph?.Dispose();
            dateGlyph = null;
        }
        #endregion

        #region Numeric input mask

        /// <summary>
        /// The mask reads the same effective format that GetEffectiveFormat gives for the column.
        /// </summary>
        string GetColumnDisplayFormat(DataGridViewColumn col) {
            return GetEffectiveFormat(col);
        }

        // Only for numeric cells whose display format can be masked.
        void AttachNumberMask(TextBox editBox) {
            // Any earlier hookup is removed first, so a TextBox is never hooked twice or left
            // hooked to an old editor.
            DetachNumberMask();
            var cur = CurrentCell;
            if (editBox == null || cur == null || cur.ColumnIndex < 0) return;
            var col = Columns[cur.ColumnIndex];
            // Non-numeric columns, and formats that TryGetNumberMask refuses (percent, for
            // example), get no mask and type freely.
            if (!IsNumericType(col.ValueType)) return;
            int maxDec;
            bool grouping;
            int minDec;
            if (!TryGetNumberMask(GetColumnDisplayFormat(col), col.ValueType,
                out maxDec, out grouping, out minDec)) return;

            // These fields hold the active limits that the key handlers read for every key until
            // the mask is detached.
            numberMaskEditor = editBox;
            numberMaskMaxDecimals = maxDec;
            numberMaskMinDecimals = minDec;
            numberMaskGrouping = grouping;
            // A numpad decimal flag recorded before the editor existed is moved onto this editor
            // and cleared, so it applies only once.
            numberMaskNumpadDecimal = pendingNumpadDecimal;
            pendingNumpadDecimal = false;
            editBox.KeyDown += NumberMask_KeyDown;
            editBox.KeyPress += NumberMask_KeyPress;
        }

        /// <summary>
        /// Safe to call repeatedly: with no editor attached it does nothing.
        /// </summary>
        void DetachNumberMask() {
            if (numberMaskEditor == null) return;
            try {
                numberMaskEditor.KeyDown -= NumberMask_KeyDown;
                numberMaskEditor.KeyPress -= NumberMask_KeyPress;
            } catch (Exception ex) {
                log.Debug("FlatGrid: ignored error: {0}", ex);
            }
            // numberMaskEditor is set to null so NumberMaskActive fails for any event that still
            // arrives.
            numberMaskEditor = null;
            numberMaskNumpadDecimal = false;
        }

        /// <summary>
        /// Keys are masked only when they come from the attached box while it is the grid's
        /// current, writable editing control in edit mode.
        /// </summary>
        bool NumberMaskActive(object sender) {
            return numberMaskEditor != null
                && sender == numberMaskEditor
                && ReferenceEquals(EditingControl, numberMaskEditor)
                && !numberMaskEditor.ReadOnly
                && IsCurrentCellInEditMode;
        }

        // KeyDown handles Backspace/Delete; KeyPress handles the other keys.
        private void NumberMask_KeyDown(object sender, KeyEventArgs e) {
            // Recorded before every early return so the following KeyPress knows whether the key
            // was the numpad decimal.
            numberMaskNumpadDecimal = e.KeyCode == Keys.Decimal;
            // Keys already handled and Ctrl/Alt shortcuts such as copy and paste go through
            // untouched.
            if (e.Handled || e.SuppressKeyPress || e.Control || e.Alt) return;
            if (!NumberMaskActive(sender)) return;
            // Only Backspace and Delete are handled here because they produce no reliable KeyPress
            // character.
            if (e.KeyCode != Keys.Back && e.KeyCode != Keys.Delete) return;
            FlatNumberMaskKey kind = e.KeyCode == Keys.Back
                ? FlatNumberMaskKey.Backspace : FlatNumberMaskKey.Delete;
            // Default key handling is suppressed only when the engine applied the key; otherwise
            // the TextBox behaves normally.
            if (ApplyNumberMaskToEditor(kind, '\0')) {
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void NumberMask_KeyPress(object sender, KeyPressEventArgs e) {
            // The numpad decimal key always types the culture's decimal separator.
            bool numpad = numberMaskNumpadDecimal;
            // The flag is cleared right away so it affects only this one character.
            numberMaskNumpadDecimal = false;
            if (e.Handled || char.IsControl(e.KeyChar)) return;
            if (!NumberMaskActive(sender)) return;
            char key = e.KeyChar;
            if (numpad) key = DecimalSeparatorChar(CultureInfo.CurrentCulture.NumberFormat);
            if (ApplyNumberMaskToEditor(FlatNumberMaskKey.Char, key)) e.Handled = true;
        }

        /// <summary>
        /// Runs the pure engine on the editor's text and selection, then writes the result and
        /// caret back.
        /// </summary>
        bool ApplyNumberMaskToEditor(FlatNumberMaskKey kind, char ch) {
            var edit = numberMaskEditor;
            string result;
            int caret;
            bool applied;
            try {
                applied = ApplyNumberMaskKey(edit.Text, edit.SelectionStart, edit.SelectionLength,
                    kind, ch, numberMaskMaxDecimals, numberMaskMinDecimals, numberMaskGrouping,
                    CultureInfo.CurrentCulture.NumberFormat, out result, out caret);
            } catch (Exception ex) {
                // Mask failure must never block normal editing.
                log.Warn("FlatGrid: number mask failed, key typed as is: {0}", ex);
                return false;
            }
            if (!applied) return false;
            // Text is assigned only when it changed, which skips a needless Text assignment for
            // keys that only move the caret or are swallowed.
            if (result != edit.Text) edit.Text = result;
            // The caret from the engine is clamped to the current text length before it is
            // applied.
            edit.SelectionStart = Math.Max(0, Math.Min(caret, edit.TextLength));
            edit.SelectionLength = 0;
            return true;
        }

        // Analyzes a .NET numeric format string: how many decimals the user may
        // type and whether grouping separators should be shown. Percent formats
        // are not masked.
        public static bool TryGetNumberMaskDecimals(string format, Type valueType,
                out int maxDecimals) {
            // Convenience overload that discards the grouping result.
            bool grouping;
            return TryGetNumberMask(format, valueType, out maxDecimals, out grouping);
        }

        /// <summary>
        /// Convenience overload that discards the minimum-decimals result.
        /// </summary>
        public static bool TryGetNumberMask(string format, Type valueType,
                out int maxDecimals, out bool grouping) {
            int minDecimals;
            return TryGetNumberMask(format, valueType, out maxDecimals, out grouping, out minDecimals);
        }

        // minDecimals: number of decimal places the format always shows
        // ("0.00#" -> 2, "F2" -> 2). Always 0 for integer cell types.
        public static bool TryGetNumberMask(string format, Type valueType,
                out int maxDecimals, out bool grouping, out int minDecimals) {
            // Defaults: no grouping and no forced decimals. Integer types allow 0 decimals and
            // other types allow unlimited (-1).
            grouping = false;
            minDecimals = 0;
            // Only int, long, short and byte count as integers; float, double and decimal use the
            // format's decimal limits.
            bool isInteger = valueType == typeof(int) || valueType == typeof(long)
                || valueType == typeof(short) || valueType == typeof(byte);
            maxDecimals = isInteger ? 0 : -1;          // float/decimal: unlimited
            string f = (format ?? string.Empty).Trim();
            if (f.Length == 0) return true;            // plain number: default masking
            // Both the percent sign and the per-mille sign disable masking.
            if (f.Contains("%") || f.Contains("‰")) return false;  // percent: no masking

            // Composite format string ("{0:0,0.00}") — extract the numeric
            // part between the first ':' and the '}'.
            int ph = f.IndexOf("{0", StringComparison.Ordinal);
            // "{0:N2}" reduces to "N2". "{0}" has no ':' inside the braces, so it reduces to empty
            // and is treated as a plain number.
            if (ph >= 0) {
                int close = f.IndexOf('}', ph);
                if (close < 0) return false;
                int colon = f.IndexOf(':', ph);
                f = (colon > ph && colon < close)
                    ? f.Substring(colon + 1, close - colon - 1).Trim() : string.Empty;
                if (f.Length == 0) return true;
            }

            int decimals = -1;
            int minDec = 0;
            // A standard format is one letter optionally followed by digits: "N2" and "F" qualify,
            // but "N2x" falls through to custom parsing.
            char type = char.ToUpperInvariant(f[0]);
            bool standard = char.IsLetter(f[0])
                && (f.Length == 1 || IsAllDigits(f.Substring(1)));
            if (standard) {
                int prec = 0;
                // An explicit precision such as the 3 in "F3" overrides the culture's default
                // digit count.
                bool hasPrec = f.Length > 1 && int.TryParse(
                    f.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out prec);
                switch (type) {
                    case 'F': case 'N':
                        // "N2" gives 2 decimals, 2 forced zeros and grouping; "F" uses the
                        // culture's NumberDecimalDigits without grouping.
                        decimals = hasPrec
                            ? prec : CultureInfo.CurrentCulture.NumberFormat.NumberDecimalDigits;
                        grouping = type == 'N';
                        minDec = decimals;             // fixed precision: zeros shown
                        break;
                    case 'C':
                        decimals = hasPrec
                            ? prec : CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalDigits;
                        grouping = true;
                        minDec = decimals;             // fixed precision: zeros shown
                        break;
                    case 'D':
                        decimals = 0;
                        break;
                    case 'G': case 'R':
                        decimals = -1;        // general format: free-form
                        break;
                    default:
                        return false;                  // P/X/E etc: no masking
                }
            } else {
                // For "#,##0.00;(#,##0.00)" only the positive section "#,##0.00" is analysed.
                string section = f.Split(';')[0];      // positive section of the format
                // Formats with exponents or quoted literals are not masked because their text
                // cannot be treated as a plain number.
                if (section.IndexOf('E') >= 0 || section.IndexOf('e') >= 0
                    || section.IndexOf('\'') >= 0 || section.IndexOf('"') >= 0) return false;
                int dotIndex = section.IndexOf('.');
                // Trailing commas are trimmed before the grouping check, so a scaling comma in
                // "0," does not turn on grouping.
                string intPart = (dotIndex < 0 ? section : section.Substring(0, dotIndex))
                    .TrimEnd(',');
                grouping = intPart.IndexOf(',') >= 0;
                if (dotIndex < 0) {
                    decimals = 0;
                } else {
                    decimals = 0;
                    // Counts the '0'/'#' placeholders after the dot; minDec is the position of the
                    // last '0'. "0.00#" gives 3 maximum and 2 minimum decimals.
                    for (int d = dotIndex + 1; d < section.Length
                            && (section[d] == '0' || section[d] == '#'); d++) {
                        decimals++;
                        if (section[d] == '0') minDec = decimals;
                    }
                }
            }

            // Integer cell types keep 0 decimals whatever the format, though grouping from the
            // format still applies.
            if (!isInteger) {
                maxDecimals = decimals;
                minDecimals = Math.Max(0, minDec);
            }
            return true;
        }

        /// <summary>
        /// Only ASCII digits count; the caller passes only non-empty strings here.
        /// </summary>
        static bool IsAllDigits(string s) {
            foreach (char c in s) if (c < '0' || c > '9') return false;
            return true;
        }

        /// <summary>
        /// Falls back to '.' when the culture defines no decimal separator.
        /// </summary>
        static char DecimalSeparatorChar(NumberFormatInfo nfi) {
            string sep = nfi.NumberDecimalSeparator;
            return string.IsNullOrEmpty(sep) ? '.' : sep[0];
        }

        /// <summary>
        /// Overload with grouping on and no forced decimals.
        /// </summary>
        public static bool ApplyNumberMaskKey(string text, int selStart, int selLength,
                FlatNumberMaskKey kind, char ch, int maxDecimals, NumberFormatInfo nfi,
                out string newText, out int caret) {
            return ApplyNumberMaskKey(text, selStart, selLength, kind, ch, maxDecimals,
                true, nfi, out newText, out caret);
        }

        /// <summary>
        /// Overload with no forced decimals.
        /// </summary>
        public static bool ApplyNumberMaskKey(string text, int selStart, int selLength,
                FlatNumberMaskKey kind, char ch, int maxDecimals, bool grouping,
                NumberFormatInfo nfi, out string newText, out int caret) {
            return ApplyNumberMaskKey(text, selStart, selLength, kind, ch, maxDecimals,
                0, grouping, nfi, out newText, out caret);
        }

        // Clean-text editing engine (pure, no UI): the current text must hold
        // only digits, a leading '-', one decimal separator and group
        // separators, otherwise it is left untouched. The key is applied to the
        // clean (ungrouped) text, checked against maxDecimals and re-grouped if
        // grouping is on. A typed group separator is swallowed. maxDecimals:
        // -1 = unlimited, 0 = integer, >0 = decimal capacity (typing beyond it
        // is blocked). minDecimals: decimal places kept padded with zeros while
        // editing; deleting every digit clears them again.
        public static bool ApplyNumberMaskKey(string text, int selStart, int selLength,
                FlatNumberMaskKey kind, char ch, int maxDecimals, int minDecimals,
                bool grouping, NumberFormatInfo nfi, out string newText, out int caret) {
            // minDecimals is capped at maxDecimals so padding never needs more decimals than
            // typing allows; unlimited (-1) caps nothing.
            text = text ?? string.Empty;
            if (maxDecimals >= 0 && minDecimals > maxDecimals) minDecimals = maxDecimals;
            bool padDec = minDecimals > 0;
            newText = text;
            caret = selStart;

            // The engine works only with single-character separators, the ASCII minus sign and
            // distinct separators; otherwise it returns false and the key is typed as is.
            string decSep = nfi.NumberDecimalSeparator;
            string grpSep = nfi.NumberGroupSeparator ?? string.Empty;
            string neg = nfi.NegativeSign;
            if (string.IsNullOrEmpty(decSep) || decSep.Length != 1
                || grpSep.Length > 1 || neg != "-" || grpSep == decSep) return false;

            char dec = decSep[0];
            bool hasGrp = grpSep.Length == 1;
            char grp = hasGrp ? grpSep[0] : '\0';

            // Parse mode: only clean chars allowed; nothing parseable -> untouched.
            int sep = -1;
            // Validates the current text: digits, a '-' only at position 0, one decimal separator,
            // and group separators only before it. Anything else leaves the key to the TextBox.
            for (int i = 0; i < text.Length; i++) {
                char c = text[i];
                if (c >= '0' && c <= '9') continue;
                if (c == '-' && i == 0) continue;
                if (c == dec && sep < 0) { sep = i; continue; }
                if (hasGrp && c == grp && sep < 0) continue;   // -> cleaned by formatter
                return false;
            }

            // The selection is clamped into the text so the index maps below cannot run out of
            // range.
            selStart = Math.Max(0, Math.Min(selStart, text.Length));
            selLength = Math.Max(0, Math.Min(selLength, text.Length - selStart));

            // Pure-clean text (for caret mapping and capacity checks).
            string ins;
            // Builds the text without group separators; all editing below works on this clean
            // form.
            var cleanSb = new StringBuilder(text.Length);
            foreach (char c in text) {
                if (hasGrp && c == grp) continue;
                cleanSb.Append(c);
            }
            // Selection bounds are converted to clean positions: in "12,345", display index 4 maps
            // to clean index 3.
            int selS = CleanIndex(text, selStart, hasGrp, grp);
            int selE = CleanIndex(text, selStart + selLength, hasGrp, grp);

            // Maps the typed character: digits stay as they are, both minus characters become '-',
            // and '.' or ',' becomes the culture separator unless it is the group character.
            if (kind == FlatNumberMaskKey.Char) {
                // With invariant separators, ',' is the group character, so typing it is swallowed
                // (returns true with no change) rather than starting decimals.
                if (ch >= '0' && ch <= '9') {
                    ins = ch.ToString();
                } else if (ch == '-' || ch == '−') {
                    ins = "-";
                } else if (ch == dec || ((ch == '.' || ch == ',') && ch != grp)) {
                    ins = dec.ToString();
                } else if (hasGrp && ch == grp) {
                    return true;                 // group separators are display-only
                } else {
                    return false;
                }

                // typingInsideFraction means the selection covers the existing decimal separator,
                // so the key replaces it.
                int cleanDecIdx = cleanSb.ToString().IndexOf(dec);
                bool typingInsideFraction = cleanDecIdx >= 0 && selS <= cleanDecIdx && cleanDecIdx < selE;
                // This branch applies only when decimals are padded, a separator already exists
                // and the selection does not cover it.
                if (padDec && cleanDecIdx >= 0 && !typingInsideFraction) {
                    if (ins == dec.ToString()) {
                        // Already has the minimum decimals in the user's sense:
                        // skip past the separator instead of duplicating it.
                        caret = DisplayIndex(text, cleanDecIdx + 1, hasGrp, grp);
                        return true;
                    }
                    // With "5.00" and the caret right after the dot, typing 7 replaces the next
                    // zero and gives "5.70", so the forced zeros work as overwrite slots.
                    if (ins != "-" && selE == selS && selS > cleanDecIdx && selS < cleanSb.Length) {
                        selE = selS + 1;         // typing over a forced zero overwrites it
                    }
                }

                // mid is the clean text with the selection removed; the capacity checks below test
                // it.
                string mid = cleanSb.ToString(0, selS) + cleanSb.ToString(selE, cleanSb.Length - selE);
                // A minus is allowed only at position 0 in text that has no minus yet; otherwise
                // it is swallowed.
                if (ins == "-") {
                    if (selS != 0 || mid.IndexOf('-') >= 0) return true;
                } else {
                    // A digit typed in front of the minus is moved to just after it.
                    if (selS == 0 && mid.StartsWith("-", StringComparison.Ordinal)) { selS = selE = 1; }
                    int dotIdx = mid.IndexOf(dec);
                    if (ins == dec.ToString()) {
                        // A separator is refused for integers, when one already exists, or when it
                        // would leave too many digits after it: in "12345" with the caret at 2 and
                        // maxDecimals 2, three digits would follow.
                        if (maxDecimals == 0 || (dotIdx >= 0) || (maxDecimals > 0 && mid.Length - selS > maxDecimals)) return true;
                    } else if (dotIdx >= 0 && selS > dotIdx && maxDecimals >= 0
                               && mid.Length - dotIdx - 1 >= maxDecimals) {
                        return true;             // beyond the per-format decimal capacity
                    }
                }
                // A lone leading 0 right after the caret is replaced by the typed digit.
                if (ins[0] >= '0' && ins[0] <= '9' && selE == selS && IsLoneZeroBefore(cleanSb, selS, dec)) {
                    // In "0.50" with the caret at 0, typing 7 replaces the 0 and gives "7.50"
                    // rather than "70.50".
                    selE = selS + 1;
                }
                // The selection is replaced by the inserted text and the clean caret moves past
                // it.
                cleanSb.Remove(selS, selE - selS);
                cleanSb.Insert(selS, ins);
                selS += ins.Length;
            } else {
                // Backspace and Delete: a selection is removed whole; otherwise one character next
                // to the caret is removed.
                int sepNow = cleanSb.ToString().IndexOf(dec);
                // Clearing a selection across "5.00" keeps the separator while padding is on, so
                // the decimal template survives.
                if (selE > selS) {
                    cleanSb.Remove(selS, selE - selS);
                    // Keep the forced decimal separator when the selection spans it.
                    if (padDec && sepNow >= selS && sepNow < selE) cleanSb.Insert(selS, dec);
                } else if (kind == FlatNumberMaskKey.Backspace) {
                    // Backspace at the start does nothing but still counts as handled.
                    if (selS == 0) return true;
                    if (padDec && selS - 1 == sepNow) {
                        // Do not erase the decimal separator "00." at the
                        // integer/decimal boundary; position the caret before it.
                        caret = DisplayIndex(text, sepNow, hasGrp, grp);
                        return true;
                    }
                    // Removes the character before the caret and moves the clean caret back by
                    // one.
                    cleanSb.Remove(selS - 1, 1);
                    selS -= 1;
                } else { // Delete
                    // Delete at the end does nothing but still counts as handled.
                    if (selS >= cleanSb.Length) return true;
                    if (padDec && selS == sepNow) {
                        // Delete from the separator itself should place the
                        // caret after it and leave the minimum decimal band.
                        caret = DisplayIndex(text, sepNow + 1, hasGrp, grp);
                        return true;
                    }
                    // Removes the character at the caret; the caret stays where it is.
                    cleanSb.Remove(selS, 1);
                }
            }

            // Keep the minimum decimal band so editing doesn't drop the grid's
            // decimal template. Do this before regrouping so display caret maps
            // into the padded string.
            if (padDec) {
                // Deletions pass clearIfNoDigit as true, so removing the last digit blanks the
                // field; typed characters never trigger clearing.
                PadDecimals(cleanSb, dec, minDecimals, kind != FlatNumberMaskKey.Char);
                selS = Math.Min(selS, cleanSb.Length);
            }

            // Regroup into display text and map caret back to display index.
            newText = RegroupNumber(cleanSb.ToString(), dec, hasGrp && grouping, grp, ref selS);
            // The clean caret is converted back to a display index in the regrouped text: clean 5
            // in "12,345" becomes 6.
            caret = DisplayIndex(newText, selS, hasGrp, grp);
            return true;
        }

        /// <summary>
        /// Pads the clean text to minDecimals: "5" with 2 minimum decimals becomes "5.00". A field
        /// without digits is cleared when clearIfNoDigit is set.
        /// </summary>
        static void PadDecimals(StringBuilder clean, char dec, int minDecimals, bool clearIfNoDigit) {
            // Empty text and a lone minus sign are valid half-typed states and are left unpadded.
            if (clean.Length == 0 || clean.ToString() == "-") return; // leave blanks alone
            bool nonEmpty = false;
            for (int i = 0; i < clean.Length; i++) {
                if (clean[i] >= '0' && clean[i] <= '9') { nonEmpty = true; break; }
            }
            // "." left after deleting the last digit becomes empty, and "-." becomes "-".
            if (!nonEmpty && clearIfNoDigit) {
                bool wasNeg = clean.Length > 0 && clean[0] == '-';
                clean.Clear();
                if (wasNeg) clean.Append('-');   // "-" alone is a half-typed state
                return;
            }
            string s = clean.ToString();
            int intEnd = s.IndexOf(dec);
            // A separator is appended when there is none, so the zeros have a place to go.
            if (intEnd < 0) { intEnd = clean.Length; clean.Append(dec); }
            int decDigits = clean.Length - intEnd - 1;
            for (int i = decDigits; i < minDecimals; i++) clean.Append('0');
        }

        // True when pos is the start of the integer part (after any '-') and
        // that integer part is a single 0.
        static bool IsLoneZeroBefore(StringBuilder clean, int pos, char dec) {
            // The integer part starts after the minus sign: in "-0.5", position 1 is the lone
            // zero.
            int min = clean.Length > 0 && clean[0] == '-' ? 1 : 0;
            if (pos != min || pos >= clean.Length || clean[pos] != '0') return false;
            // True only when that 0 is the whole integer part, ending at the text end or at the
            // separator.
            return pos + 1 == clean.Length || clean[pos + 1] == dec;
        }

        // Display index (with grouping chars) -> clean (without grouping chars).
        static int CleanIndex(string text, int pos, bool hasGrp, char grp) {
            // Counts the characters before pos that are not group separators: ("12,345", 4) gives
            // 3.
            int n = 0;
            for (int i = 0; i < pos && i < text.Length; i++) {
                if (!hasGrp || text[i] != grp) n++;
            }
            return n;
        }

        // Clean index -> display index (grouping chars included).
        static int DisplayIndex(string text, int cleanPos, bool hasGrp, char grp) {
            // Returns the position just after the cleanPos-th character that is not a separator;
            // counts beyond the text give the text length.
            if (cleanPos <= 0) return 0;
            int count = 0;
            for (int i = 0; i < text.Length; i++) {
                if (!hasGrp || text[i] != grp) {
                    count++;
                    if (count == cleanPos) return i + 1;
                }
            }
            return text.Length;
        }

        // Re-insert grouping separators. Mutates cleanCaret so it stays valid in
        // the regrouped (stripped) clean string.
        static string RegroupNumber(string clean, char dec, bool hasGrp, char grp, ref int cleanCaret) {
            // The sign is split off so only the digits of the integer part are regrouped.
            int sign = clean.StartsWith("-", StringComparison.Ordinal) ? 1 : 0;
            int sep = clean.IndexOf(dec);
            string intPart = sep >= 0 ? clean.Substring(sign, sep - sign) : clean.Substring(sign);
            string frac = sep >= 0 ? clean.Substring(sep) : string.Empty;

            // Strip leading integer zeros, shifting the caret back with them.
            int zeros = 0;
            while (zeros < intPart.Length - 1 && intPart[zeros] == '0') zeros++;
            // "007" with the caret at 3 becomes "7" with the caret at 1. A single zero is never
            // stripped, so "0" stays "0".
            if (zeros > 0) {
                intPart = intPart.Substring(zeros);
                cleanCaret = cleanCaret - Math.Min(zeros, Math.Max(0, cleanCaret - sign));
            }
            if (intPart.Length == 0 && frac.Length > 0) {
                // Empty integer part: show a 0 and shift the caret past it.
                intPart = "0";
                if (cleanCaret > sign) cleanCaret += 1;
            }

            // Inserts a separator before every digit whose count of remaining digits is a multiple
            // of three: "12345" becomes "12,345".
            var sb = new StringBuilder(clean.Length + intPart.Length / 3 + 1);
            if (sign == 1) sb.Append('-');
            for (int i = 0; i < intPart.Length; i++) {
                // The fraction is appended without group separators.
                if (hasGrp && i > 0 && (intPart.Length - i) % 3 == 0) sb.Append(grp);
                sb.Append(intPart[i]);
            }
            sb.Append(frac);
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Hidden from the designer property grid; true while a virtual source is bound.
        /// </summary>
        [Browsable(false)]
        public bool IsVirtual {
            get => virtualSource != null;
        }

        [Browsable(false)]
        public IFlatVirtualSource VirtualSource {
            get => virtualSource;
        }

        /// <summary>
        /// A null table unbinds. Otherwise the check column is ensured on the table before it is
        /// wrapped in a DataViewVirtualSource and bound.
        /// </summary>
        public void BindVirtual(DataTable table) {
            if (table == null) {
                UnbindVirtual();
                return;
            }
            EnsureCheckDataColumn(table);
            BindVirtual(new DataViewVirtualSource(table));
        }
    }
}

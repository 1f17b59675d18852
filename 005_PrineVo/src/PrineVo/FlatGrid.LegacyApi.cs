using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using NLog;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Sydara.Menus;
using TalriRo;
using System.Runtime.InteropServices;
using PrineVo.Controls.Grid;
using PrineVo.ImportExport;
using Newtonsoft.Json;
using Win32Interop.Methods;

namespace PrineVo
{
    public partial class FlatGrid : DataGridView, ISupportInitialize, IGridData
    {
        #region ------- API aliases for legacy FlatGrid -------

        [Browsable(false)]
        public new object DataSource
        {
            // While the grid shows group rows, base.DataSource is null and the grouped table
            // stands in for it.
            get { return base.DataSource ?? groupedSourceTable; }
            set
            {
                // The grouped table is kept only while group rows are being built; any other
                // assignment, including null, drops it.
                if (!isBuildingGroupRows)
                    groupedSourceTable = null;
                if (value != null)
                {
                    // Virtual binding and group virtual mode are left, and the check column added
                    // to the source table, before the base binding sees the new source.
                    UnbindVirtual();
                    ExitGroupVirtualMode();
                    EnsureCheckDataColumn(TableOfSource(value));
                }
                base.DataSource = value;
            }
        }

        [Browsable(false)]
        public DataTable Table
        {
            get
            {
                // DataSource mang DataTable hoac DataView()
                DataTable dt0 = DataSource as DataTable;
                // Lookup order is DataTable, DataView, BindingSource over either, the grouped
                // table, then the virtual source; null when none of them applies.
                if (dt0 != null) return dt0;

                DataView dv0 = DataSource as DataView;
                if (dv0 != null) return dv0.Table;

                // DataSource mang BindingSource bao DataTable hoac DataView
                BindingSource bs0 = DataSource as BindingSource;
                if (bs0 != null)
                {
                    DataTable dt = bs0.DataSource as DataTable;
                    if (dt != null) return dt;

                    DataView dv = bs0.DataSource as DataView;
                    if (dv != null) return dv.Table;
                }

                // Grid nhom giu du lieu nhom ben trong DataGridView.
                if (groupedSourceTable != null) return groupedSourceTable;

                // Grid ao (IsVirtual / BindVirtual)
                return virtualSource?.Table;
            }
        }

        /// <summary>
        /// Read/write one cell value by row index and column name.
        /// </summary>
        public object this[int rowIndex, string colName]
        {
            get
            {
                if (IsVirtual)
                    return GetValue(rowIndex, colName);
                if (rowIndex >= 0 && rowIndex < Rows.Count && Columns.Contains(colName))
                    return Rows[rowIndex].Cells[colName].Value;
                return null;
            }
            set
            {
                if (IsVirtual)
                {
                    SetValue(rowIndex, colName, value);
                    return;
                }
                if (rowIndex >= 0 && rowIndex < Rows.Count && Columns.Contains(colName))
                    Rows[rowIndex].Cells[colName].Value = value;
            }
        }

        #endregion

        #region ------- IGridData (1D: index by column position / name) -------

        /// <summary>By column position.</summary>
        public object GetData(int rowIndex, int colIndex)
        {
            if (rowIndex >= 0 && rowIndex < Rows.Count && colIndex >= 0 && colIndex < Columns.Count)
                return Rows[rowIndex].Cells[colIndex].Value;
            return null;
        }

        public void SetData(int rowIndex, int colIndex, object value)
        {
            if (rowIndex >= 0 && rowIndex < Rows.Count && colIndex >= 0 && colIndex < Columns.Count)
                Rows[rowIndex].Cells[colIndex].Value = value;
        }

        public object GetData(int rowIndex, string colName)
        {
            if (rowIndex >= 0 && rowIndex < Rows.Count && Columns.Contains(colName))
                return Rows[rowIndex].Cells[colName].Value;
            return null;
        }

        public void SetData(int rowIndex, string colName, object value)
        {
            if (rowIndex >= 0 && rowIndex < Rows.Count && Columns.Contains(colName))
                Rows[rowIndex].Cells[colName].Value = value;
        }

        #endregion
        #region ------- API Grid chung config.Grid cac form da dung -------

        /// <summary>Current row index: the row being added, the current cell's row, the current row, or -1.</summary>
        private int ApiCurrentRowIndex
        {
            get
            {
                // A row being added takes priority over the current cell.
                if (addingRowIndex >= 0 && addingRowIndex < Rows.Count)
                    return addingRowIndex;
                var cell = CurrentCell;
                return cell != null ? cell.RowIndex : (CurrentRow != null ? CurrentRow.Index : -1);
            }
        }

        [Browsable(false)]
        public int Row
        {
            get { return ApiCurrentRowIndex; }
            set
            {
                // The pending add-row index is cleared even when the value turns out to be invalid
                // or hidden.
                addingRowIndex = -1;
                if (value >= 0 && value < Rows.Count && Rows[value].Visible)
                {
                    int colIndex = CurrentCell != null ? CurrentCell.ColumnIndex : -1;
                    if (colIndex < 0 || colIndex >= Columns.Count || !Columns[colIndex].Visible)
                        colIndex = GetFirstVisibleColumnIndex();
                    if (colIndex >= 0 && colIndex < Columns.Count && Columns[colIndex].Visible)
                    {
                        // Moving the current cell can throw from the grid's own handlers; the
                        // error is logged and the row stays unchanged.
                        try { CurrentCell = Rows[value].Cells[colIndex]; }
                        catch (Exception ex) { log.Debug("FlatGrid: ignored error: {0}", ex); }
                    }
                }
            }
        }

        [Browsable(false)]
        public int Col
        {
            get
            {
                var cell = CurrentCell;
                return cell != null ? cell.ColumnIndex : -1;
            }
            set
            {
                if (value >= 0 && value < Columns.Count && Columns[value].Visible)
                {
                    // With no current cell or row, row 0 is used; if that row is hidden, nothing
                    // changes.
                    int rowIndex = CurrentCell != null ? CurrentCell.RowIndex : (CurrentRow != null ? CurrentRow.Index : 0);
                    if (rowIndex >= 0 && rowIndex < Rows.Count && Rows[rowIndex].Visible)
                        CurrentCell = Rows[rowIndex].Cells[value];
                }
            }
        }

        /// <summary>The grid's own row; null when the row is not a FlatGridRow or out of range.</summary>
        public FlatGridRow GetRow(int rowIndex)
        {
            // Null also for rows that exist but were not created as FlatGridRow.
            return rowIndex >= 0 && rowIndex < Rows.Count ? Rows[rowIndex] as FlatGridRow : null;
        }

        /// <summary>Group/node row (row Tag is FlatGroupRowInfo and not a subtotal).</summary>
        public bool IsNode(int rowIndex)
        {
            return rowIndex >= 0 && rowIndex < Rows.Count
                && Rows[rowIndex].Tag is FlatGroupRowInfo info && !info.IsSubtotalRow;
        }

        /// <summary>Subtotal row (row Tag is FlatGroupRowInfo with IsSubtotalRow).</summary>
        public bool IsSubtotal(int rowIndex)
        {
            return rowIndex >= 0 && rowIndex < Rows.Count
                && Rows[rowIndex].Tag is FlatGroupRowInfo info && info.IsSubtotalRow;
        }

        /// <summary>FlatGridNode info of the group row; null for a data row.</summary>
        public FlatGridNode GetNode(int rowIndex)
        {
            if (rowIndex >= 0 && rowIndex < Rows.Count
                && Rows[rowIndex].Tag is FlatGroupRowInfo info)
            {
                return info.Node;
            }
            return null;
        }

        /// <summary>
        /// Grouping configuration of the grid, created on first use.
        /// </summary>
        [Browsable(false)]
        public FlatGridTreeConfig Tree
        {
            // Created lazily and kept for the grid's lifetime.
            get { return treeConfig ?? (treeConfig = new FlatGridTreeConfig(this)); }
        }

        /// <summary>Candidate grouping columns: string columns of the source table other than STT.</summary>
        [Browsable(false)]
        public List<string> DataSourceColumns
        {
            get
            {
                var result = new List<string>();
                DataTable dt = Table;
                if (dt == null) return result;
                foreach (DataColumn col in dt.Columns)
                {
                    // STT is excluded in any letter case; only string-typed columns qualify.
                    if (string.Equals("STT", col.ColumnName, StringComparison.OrdinalIgnoreCase)) continue;
                    if (col.DataType == typeof(string)) result.Add(col.ColumnName);
                }
                return result;
            }
        }

        [Browsable(false)]
        public bool IsEmpty
        {
            get
            {
                // A grid holding only the new-row placeholder counts as empty.
                if (Rows.Count == 0
                    || (Rows.Count == 1 && Rows[0].IsNewRow))
                    return true;

                DataTable dt = Table;
                // A bound table with no rows also counts as empty, whatever rows the grid itself
                // shows.
                if (dt != null && dt.Rows.Count == 0) return true;

                return false;
            }
        }

        /// <summary>DataRow for a grid row: from the bound DataRowView, the row Tag, or the group path.</summary>
        private DataRow ExtractDataRow(DataGridViewRow row)
        {
            // Group and subtotal rows and the new-row placeholder never map to a DataRow.
            if (row == null || row.IsNewRow || row.Tag is FlatGroupRowInfo)
                return null;
            if (row.DataBoundItem is DataRowView drv)
                return drv.Row;
            if (row.Tag as DataRow is DataRow tagRow)
                return tagRow;
            // Unbound grouped data rows are resolved through the group path.
            return GroupDataRowAt(row.Index);
        }

        /// <summary>
        /// Iterates selected grid rows for checker columns and API callers.
        /// Returns row indexes that currently exist in <see cref="Rows"/>.
        /// If a “Chon” column exists, rows with Chon == true are selected first.
        /// Otherwise falls back to grid selection.
        /// </summary>
        public void GetSelectedRowIndexes(Action<int> consumer)
        {
            if (consumer == null || Rows.Count == 0) return;

            // Ticked Chon rows win over grid selection; when the column exists but nothing is
            // ticked, grid selection is used instead.
            if (Columns.Contains("Chon"))
            {
                var selected = new List<int>();
                for (int i = 0; i < Rows.Count; i++)
                {
                    if (!IsDataRowIndex(i)) continue;
                    // In virtual mode the value is read through the virtual source rather than the
                    // grid cell.
                    object chon = IsVirtual ? GetValue(i, "Chon") : Rows[i].Cells["Chon"].Value;
                    // DBNull and unconvertible values count as not ticked.
                    if (chon != null && chon != DBNull.Value && TalriRo.Fields.ToBool(chon, false))
                        selected.Add(i);
                }
                if (selected.Count > 0)
                {
                    foreach (int idx in selected)
                        consumer(idx);
                    return;
                }
            }

            GetSelectionRowIndexes(consumer);
        }

        /// <summary>
        /// All selected data rows in the grid (Rows selection → Cells selection → current row).
        /// Prefer this for menus and toolbar actions; use <see cref="GetSelectedRowIndexes"/> when <c>Chon</c> must win.
        /// </summary>
        internal void GetSelectionRowIndexes(Action<int> consumer)
        {
            if (consumer == null || Rows.Count == 0) return;

            if (SelectedRows.Count > 0)
            {
                // Indexes are handed out in ascending order whatever order the user selected in;
                // group rows and the new-row placeholder are skipped.
                var indexes = SelectedRows.Cast<DataGridViewRow>()
                    .Where(r => !r.IsNewRow && !(r.Tag is FlatGroupRowInfo))
                    .OrderBy(r => r.Index)
                    .Select(r => r.Index)
                    .ToList();
                foreach (int idx in indexes)
                    consumer(idx);
                return;
            }

            if (SelectedCells.Count > 0)
            {
                // Several selected cells in one row yield that row once.
                var indexes = SelectedCells.Cast<DataGridViewCell>()
                    .Select(c => c.RowIndex)
                    .Distinct()
                    .Where(idx => idx >= 0 && idx < Rows.Count && !Rows[idx].IsNewRow && !(Rows[idx].Tag is FlatGroupRowInfo))
                    .OrderBy(idx => idx)
                    .ToList();
                foreach (int idx in indexes)
                    consumer(idx);
                return;
            }

            // With nothing selected, only the current row is reported, and only when it is a data
            // row.
            if (CurrentRow != null && !CurrentRow.IsNewRow && !(CurrentRow.Tag is FlatGroupRowInfo))
                consumer(CurrentRow.Index);
        }

        [Browsable(false)]
        public List<DataRow> SelectedRowsList
        {
            get
            {
                var list = new List<DataRow>();
                GetSelectedRowIndexes(idx =>
                {
                    DataRow dr = ExtractDataRow(Rows[idx]);
                    // Rows without a backing DataRow are left out, so the list can be shorter than
                    // the selection.
                    if (dr != null) list.Add(dr);
                });
                return list;
            }
        }

        /// <summary>
        /// Identity reads (ID/ID1 → ColID; ID2 → ColID2).
        /// Empty strings when the column is missing — never throws.
        /// </summary>
        [Browsable(false)]
        public string ID => GetValueString(string.IsNullOrEmpty(ColID) ? "ID1" : ColID, "");

        /// <summary>
        /// Same value as ID; both read ColID, falling back to a column named ID1.
        /// </summary>
        [Browsable(false)]
        public string ID1 => GetValueString(string.IsNullOrEmpty(ColID) ? "ID1" : ColID, "");

        [Browsable(false)]
        public string ID2 => GetValueString(string.IsNullOrEmpty(ColID2) ? "ID2" : ColID2, "");

        [Browsable(false)]
        public string ID1List
        {
            get
            {
                // The key column is resolved once before iterating the selection.
                string colKey = string.IsNullOrEmpty(ColID) ? "ID1" : ColID;
                var ids = new List<string>();
                GetSelectedRowIndexes(idx =>
                {
                    string s = GetValueString(idx, colKey, "");
                    // Empty and DBNull values are left out, so the result holds no empty entries.
                    if (!string.IsNullOrEmpty(s)) ids.Add(s);
                });
                // For example, rows with A, empty and B give "A;B"; no selection gives an empty
                // string.
                return string.Join(";", ids);
            }
        }

        [Browsable(false)]
        public string ID2List
        {
            get
            {
                string colKey = string.IsNullOrEmpty(ColID2) ? "ID2" : ColID2;
                var ids = new List<string>();
                GetSelectedRowIndexes(idx =>
                {
                    string s = GetValueString(idx, colKey, "");
                    if (!string.IsNullOrEmpty(s)) ids.Add(s);
                });
                return string.Join(";", ids);
            }
        }

        /// <summary>
        /// Read the cell value of the grid's current row by column name (or virtual field when virtual).
        /// Returns null when there is no current row or the field is empty.
        /// </summary>
        public object GetValue(string field)
        {
            int rowIndex = ApiCurrentRowIndex;
            // A null or empty field name returns null rather than throwing.
            if (rowIndex < 0 || string.IsNullOrEmpty(field)) return null;
            return GetValue(rowIndex, field);
        }

        /// <summary>
        /// Read the cell value of a row by column name or virtual field (missing → null).
        /// </summary>
        public object GetValue(int row, string field)
        {
            if (row < 0 || row >= Rows.Count || string.IsNullOrEmpty(field)) return null;

            if (IsVirtual)
            {
                // Virtual fields are looked up by mapped name; a field with no mapping reads as
                // null.
                string vf = VirtualFieldOf(field);
                return vf != null ? virtualSource.GetValue(row, vf) : null;
            }

            if (Columns.Contains(field))
                return Rows[row].Cells[field].Value;

            // A name that is not a grid column can still be read from the row's DataRow, such as a
            // source column the grid does not show.
            DataRow dr = ExtractDataRow(Rows[row]);
            if (dr != null && dr.Table.Columns.Contains(field))
                return dr[field];
            return null;
        }

        /// <summary>Text of a field in the current row ("" when empty).</summary>
        public string GetString(string field) => GetValueString(field, "");

        /// <summary>
        /// Read a cell value as a NULL-safe string (no exceptions, defValue when missing/empty).
        /// </summary>
        public string GetValueString(string field, string defValue = "")
        {
            object obj = GetValue(field);
            if (obj == null || obj == DBNull.Value) return defValue;
            string s = obj.ToString();
            // A value whose text is empty also yields defValue.
            return string.IsNullOrEmpty(s) ? defValue : s;
        }

        /// <summary>
        /// Read a cell value as a NULL-safe string by explicit row (no exceptions).
        /// </summary>
        public string GetValueString(int row, string field, string defValue = "")
        {
            object obj = GetValue(row, field);
            if (obj == null || obj == DBNull.Value) return defValue;
            string s = obj.ToString();
            return string.IsNullOrEmpty(s) ? defValue : s;
        }

        /// <summary>
        /// Write a cell value on the grid's current row by column name (or virtual field).
        /// </summary>
        public void SetValue(string field, object value)
        {
            int rowIndex = ApiCurrentRowIndex;
            // Without a current row the write is dropped silently.
            if (rowIndex < 0) return;
            SetValue(rowIndex, field, value);
        }

        #endregion
        #region ------- Context menu -------

        private void tlsCollapseSingle_Click(object sender, EventArgs e)
        {
            if (contextMenuRowIndex >= 0 && contextMenuRowIndex < Rows.Count
                && Rows[contextMenuRowIndex].Tag is FlatGroupRowInfo rowInfo
                && !rowInfo.IsSubtotalRow)
            {
                // The right-clicked group row is used first; the current row is the fallback.
                ToggleGroup(rowInfo);
            }
            else if (CurrentRow?.Tag is FlatGroupRowInfo current && !current.IsSubtotalRow)
            {
                ToggleGroup(current);
            }
        }

        private void tlsCollapseAll_Click(object sender, EventArgs e)
        {
            // Each click alternates between expanding and collapsing every group.
            if (allCollapsed) { ExpandAll(); allCollapsed = false; }
            else { CollapseAll(); allCollapsed = true; }
        }

        private void tlsSaveGridSetting_Click(object sender, EventArgs e)
        {
            // The name is reduced before saving so the saved layout and later loads use the same
            // key.
            var name = ReduceGridName(GridViewName);
            GridViewName = name;
            SaveFormatGrid(GridViewName);
            Views.Msg.SaveOk();
        }

        private void tlsShowGridSetting_Click(object sender, EventArgs e)
        {
            var form = FindForm();
            var name = ReduceGridName(GridViewName);
            GridViewName = name;
            FormSettingGrid.ShowSetting(form, this);
            // The layout is re-applied after the settings dialog closes so changes show at once.
            SetFormatGrid(GridViewName);
        }

        private void tlsCoppyDataCell_Click(object sender, EventArgs e)
        {
            CopySelectionToClipboard();
        }

        private void tlsPasteDataFromExcel_Click(object sender, EventArgs e)
        {
            PasteFromClipboard();
        }

        /// <summary>
        /// Excel-style paste into the grid. A single clipboard value fills every editable cell of the
        /// selected range (<see cref="FillCellRange"/>) or, with one cell selected, goes into the current
        /// cell (<see cref="PasteIntoCurrentCell"/>). A TSV block pastes starting at the current cell (or
        /// at the top-left visible cell of a selected range), one line per data row; when rows run out
        /// and the grid allows adding rows, new rows are appended.
        /// Block values are written through <see cref="SetValue"/>(row, col) plus EvalAll.
        /// </summary>
        public void PasteFromClipboard()
        {
            // Paste does nothing on a read-only grid or with no current cell; every later step
            // depends on CurrentCell as the anchor.
            if (ReadOnly || CurrentCell == null) return;
            if (IsCurrentCellInEditMode) return;   // never hijack ctrl+v while an editor is active
            try
            {
                string content = null;
                // Clipboard.GetText throws ExternalException when another process holds the
                // clipboard; that case is logged and treated as an empty clipboard.
                try { content = Clipboard.GetText(); }
                catch (ExternalException ex) { log.Warn("Paste: clipboard busy: {0}", ex.Message); }
                if (string.IsNullOrEmpty(content) || CurrentCell == null) return;

                // The trailing line break that Excel adds is trimmed first, so "a\tb\r\nc\td\r\n"
                // gives two lines, not three. A CRLF pair splits once, and line breaks inside a
                // quoted cell stay within that cell.
                string[] lines = SplitPasteLines(content.TrimEnd('\r', '\n'));
                if (lines.Length == 0 || (lines.Length == 1 && lines[0].Length == 0)) return;

                // One value: fill the selected range, or paste into the current cell.
                if (lines.Length == 1 && lines[0].IndexOf('\t') < 0)
                {
                    // A single value over a multi-cell range fills every cell it can, as Excel
                    // does.
                    if (currentCellRange.IsValid && currentCellRange.CellCount > 1)
                        FillCellRange(lines[0]);
                    else
                        PasteIntoCurrentCell(lines[0]);
                    return;
                }

                // A block with a range selected: start the paste at the range's top row and first
                // visible column.
                if (currentCellRange.IsValid && currentCellRange.CellCount > 1)
                {
                    // Moving CurrentCell here is a visible side effect: after a block paste over a
                    // range, the current cell is the range's top-left visible cell.
                    var firstVisible = VisibleColumnsInDisplayRange(currentCellRange.LeftCol, currentCellRange.RightCol)
                        .FirstOrDefault();
                    if (firstVisible != null && currentCellRange.TopRow < Rows.Count)
                        CurrentCell = Rows[currentCellRange.TopRow].Cells[firstVisible.Index];
                }

                int anchorRow = CurrentCell.RowIndex;
                // Column positions follow DisplayIndex, not Index, so the paste lands in the order
                // the user sees even after columns are reordered.
                int startDisplayIndex = Columns[CurrentCell.ColumnIndex].DisplayIndex;
                // Visible columns from the anchor to the right, in display order.
                var rowCells = Columns.Cast<DataGridViewColumn>()
                    .Where(c => c.Visible && c.DisplayIndex >= startDisplayIndex)
                    .OrderBy(c => c.DisplayIndex)
                    .ToList();
                DataTable dt = Table;
                // Starting one above the anchor lets the first NextPasteRow(lastAffected + 1) land
                // on the anchor row itself.
                int lastAffected = anchorRow - 1;   // rebased through the loop for strict sequential fill

                for (int li = 0; li < lines.Length; li++)
                {
                    // NextPasteRow skips hidden rows and group or subtotal rows, so consecutive
                    // clipboard lines can land on non-adjacent grid rows.
                    lastAffected = NextPasteRow(lastAffected + 1);

                    // New rows are appended only for a table-backed grid that allows adding rows;
                    // otherwise reaching the end or the new-row placeholder ends the paste.
                    if (dt != null && AllowUserToAddRows && (lastAffected < 0
                        || lastAffected >= Rows.Count || Rows[lastAffected].IsNewRow))
                        lastAffected = AppendNewDataRow();

                    // No fillable (data) row left to paste into — stop, never overwrite group/header rows.
                    if (lastAffected < 0 || lastAffected >= Rows.Count || Rows[lastAffected].IsNewRow)
                        break;

                    string[] cells = lines[li].Split(new[] { '\t' });
                    // Clipboard columns beyond the last visible grid column are dropped; grid
                    // columns beyond the clipboard line keep their values.
                    int max = Math.Min(cells.Length, rowCells.Count);
                    for (int ci = 0; ci < max; ci++)
                    {
                        DataGridViewColumn col = rowCells[ci];
                        if (col.ReadOnly || Rows[lastAffected].ReadOnly || IsKeptReadOnly(lastAffected, col.Index))
                            continue;
                        // Text is converted to the column's value type; text that doesn't convert skips the cell.
                        if (!TryParsePastedValue(col, cells[ci], out object value))
                        {
                            log.Debug("Paste: skip [{0}] for column {1}", cells[ci], col.Name);
                            continue;
                        }
                        try
                        {
                            SetValue(lastAffected, col.Name, value);
                            EvalAll(Rows[lastAffected], col.Name);   // controls / column evaluate hooks
                        }
                        catch (Exception ex) { log.Warn("Paste: column {0}, row {1}: {2}", col.Name, lastAffected, ex.Message); }
                    }
                }
                // The footer is redrawn and AfterCopyDataExcel raised once per paste, not once per
                // cell.
                Footer?.Invalidate();
                AfterCopyDataExcel?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex) { log.Error("Paste from Excel error: {0}", ex.Message); }
        }

        /// <summary>
        /// True when a paste value can land on the cell: a visible, editable data cell, not a
        /// group row. Read-only/locked cells are skipped, never overwritten.
        /// </summary>
        private bool CanPasteInto(int row, int colIndex)
        {
            // Out-of-range positions are rejected here, so callers need not check bounds first.
            if (row < 0 || row >= Rows.Count || colIndex < 0 || colIndex >= Columns.Count) return false;
            DataGridViewColumn col = Columns[colIndex];
            // Hidden columns, the new-row placeholder, group rows and kept read-only cells never
            // take a pasted value.
            return col.Visible && !col.ReadOnly && !Rows[row].ReadOnly && !Rows[row].IsNewRow
                && !(Rows[row].Tag is FlatGroupRowInfo) && !IsKeptReadOnly(row, colIndex);
        }

        /// <summary>
        /// Single-value paste into the current cell. Editor-backed columns route through the combo
        /// editor; check box columns are set directly; other columns go through
        /// BeginEdit → EditingControl.Text → EndEdit.
        /// </summary>
        private void PasteIntoCurrentCell(string value)
        {
            DataGridViewCell cell = CurrentCell;
            if (cell == null) return;
            int r = cell.RowIndex;
            int colIndex = cell.ColumnIndex;
            DataGridViewColumn col = Columns[colIndex];
            if (col.ReadOnly || Rows[r].ReadOnly
                || Rows[r].Tag is FlatGroupRowInfo || IsKeptReadOnly(r, colIndex))
                return;

            // Surrounding whitespace is trimmed before the value reaches any editor.
            value = (value ?? string.Empty).Trim();

            // Columns with a combo editor, and no key-down hook of their own, accept only a value
            // the editor can match; anything else cancels the editor and leaves the cell
            // unchanged.
            if (HasComboEditor(col.Name) && !HasComboKeyDownHook(col.Name))
            {
                ShowComboEditorForCell(r, colIndex, openDropdown: false);
                FlatGridComboEditor editor = activeComboEditor;
                if (editor == null || !editor.Visible) return;
                if (editor.TryCommitLoadedValue(value))
                    CommitCellComboEditor(editor, FlatComboMoveDirection.None);
                else
                {
                    log.Debug("Paste: [{0}] is not a code of column {1}", value, col.Name);
                    CancelCellComboEditor(editor);
                }
                return;
            }

            // Check box cells are written directly; OnCellEndEdit is raised by hand because no
            // edit session runs.
            if (col is DataGridViewCheckBoxColumn)
            {
                if (TryParsePastedValue(col, value, out object typed))
                {
                    SetValue(r, col.Name, typed);
                    OnCellEndEdit(new DataGridViewCellEventArgs(colIndex, r));
                }
                return;
            }

            if (!BeginEdit(selectAll: true)) return;
            // Only a TextBox editor can take pasted text; any other editor is cancelled.
            if (!(EditingControl is TextBox tb)) { CancelEdit(); EndEdit(); return; }
            tb.Text = value;
            tb.SelectionStart = tb.Text.Length;
            NotifyCurrentCellDirty(true);
            // If the grid rejects the value on commit, the edit is cancelled so the cell keeps its
            // old value.
            if (!EndEdit()) { CancelEdit(); EndEdit(); }
        }

        /// <summary>
        /// Excel-style fill of one clipboard value across the selected range: every visible row and
        /// every visible column of the range that can take a paste gets the value. Writes through
        /// SetValue plus EvalAll for control/column evaluate hooks.
        /// </summary>
        private void FillCellRange(string value)
        {
            FlatCellRange range = currentCellRange;
            List<DataGridViewColumn> cols = VisibleColumnsInDisplayRange(range.LeftCol, range.RightCol);
            // Rows past the end of the grid are ignored even if the range extends further.
            for (int r = range.TopRow; r <= range.BottomRow && r < Rows.Count; r++)
            {
                if (!Rows[r].Visible) continue;
                foreach (DataGridViewColumn col in cols)
                {
                    if (!CanPasteInto(r, col.Index)) continue;
                    // The value is parsed per column because the columns in a range can have
                    // different types.
                    if (!TryParsePastedValue(col, value, out object typed)) continue;
                    try
                    {
                        SetValue(r, col.Name, typed);
                        EvalAll(Rows[r], col.Name);
                    }
                    catch (Exception ex) { log.Warn("Fill: column {0}, row {1}: {2}", col.Name, r, ex.Message); }
                }
            }
            Footer?.Invalidate();
            Invalidate();
            AfterCopyDataExcel?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Strip the column's display-format affixes before numeric parsing, so clipboard text
        /// copied as the grid displayed it still parses into the underlying numeric value.
        /// </summary>
        private static string StripPasteFormatAffixes(string text, DataGridViewColumn col)
        {
            return StripFormatAffixes(text, col.DefaultCellStyle.Format);
        }

        /// <summary>
        /// Split clipboard text into lines, keeping line breaks inside a quoted cell in that cell.
        /// </summary>
        private static string[] SplitPasteLines(string content)
        {
            var lines = new List<string>();
            var sb = new System.Text.StringBuilder();
            bool inQuotes = false;
            bool atFieldStart = true;
            for (int i = 0; i < content.Length; i++)
            {
                char c = content[i];
                if (inQuotes)
                {
                    sb.Append(c);
                    if (c == '"')
                    {
                        if (i + 1 < content.Length && content[i + 1] == '"') { sb.Append('"'); i++; }
                        else inQuotes = false;
                    }
                    continue;
                }
                if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < content.Length && content[i + 1] == '\n') i++;
                    lines.Add(sb.ToString());
                    sb.Clear();
                    atFieldStart = true;
                    continue;
                }
                if (c == '"' && atFieldStart) inQuotes = true;
                sb.Append(c);
                atFieldStart = c == '\t';
            }
            lines.Add(sb.ToString());
            return lines.ToArray();
        }

        private int NextPasteRow(int rowIndex)
        {
            // A negative start is clamped to row 0; the result is Rows.Count or the new-row index
            // when no data row is left.
            int clamped = Math.Max(0, rowIndex);
            while (clamped < Rows.Count && !Rows[clamped].IsNewRow
                && (!Rows[clamped].Visible || Rows[clamped].Tag is FlatGroupRowInfo))
                clamped++;
            return clamped;
        }

        /// <summary>
        /// Parse clipboard text into the column's value type. Strings pass through; empty text becomes
        /// DBNull; numbers are converted after stripping the column format's affixes; bool is true for
        /// a true value, "1" or "x"; dates try the day-first formats (invariant culture) and then the
        /// current culture. Returns false when the text is not a valid value so the paste cell is
        /// skipped rather than overwritten with garbage.
        /// </summary>
        private bool TryParsePastedValue(DataGridViewColumn col, string text, out object value)
        {
            string s = (text ?? string.Empty).Trim();
            // Excel quotes multi-line cells ("a\nb"); unwrap the quotes and unescape doubled quotes.
            if (s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"')
                s = s.Substring(1, s.Length - 2).Replace("\"\"", "\"");
            value = s;

            Type t = col.ValueType;
            // Text columns take the text as is, including an empty string.
            if (t == null || t == typeof(string) || t == typeof(object)) return true;   // raw string path

            // For non-text columns, empty text clears the cell to DBNull.
            if (s.Length == 0) { value = DBNull.Value; return true; }

            if (IsNumericType(t))
                return TryConvertNumber(StripPasteFormatAffixes(s, col), t, out value);

            if (t == typeof(bool))
            {
                // Bool text never fails: anything not recognised as true, "1" or "x" becomes false
                // and overwrites the cell.
                value = TalriRo.Fields.ToBool(s, false) || s == "1" || s.Equals("x", StringComparison.OrdinalIgnoreCase);
                return true;
            }

            if (t == typeof(DateTime))
            {
                // The day-first formats are tried before the current culture, so an ambiguous date
                // such as 03/04 is read with the day first.
                if (DateTime.TryParseExact(s, DayFirstDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out DateTime d)
                    || DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out d))
                {
                    value = d;
                    return true;
                }
                return false;
            }

            // Other value types get the text unchanged, relying on the cell's own conversion.
            return true;   // other value types: pass the text through
        }

        private void tlsExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // The file name is the form name, or Export when there is no form, plus a
                // yyyyMMdd_HHmmss timestamp.
                using (var dlg = new SaveFileDialog { Filter = "Excel Files (*.xlsx)|*.xlsx", FileName = (FindForm()?.Name ?? "Export") + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".xlsx" })
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                        ExportToExcel(dlg.FileName);
                }
            }
            catch (Exception ex) { log.Error("Export Excel error: {0}", ex.Message); }
        }

        private void tlsEditExcel_Click(object sender, EventArgs e)
        {
            Form form = FindForm();
            // Templates are keyed by form name, so a grid outside a form has none.
            if (form == null) return;
            ExportUtils.OpenTemplate(form.Name);
        }

        private void tlsFreezeCol_Click(object sender, EventArgs e)
        {
            int colIndex = ResolveTargetColumnIndex();
            if (colIndex >= 0 && colIndex < Columns.Count)
                FreezeToColumn(Columns[colIndex].Name);
        }

        private void tlsUnfreezeCol_Click(object sender, EventArgs e)
        {
            UnfreezeAllColumns();
        }

        private void tlsAdvancedFilter_Click(object sender, EventArgs e)
        {
            string colName = null;
            // The filter opens for the target column when one resolves, otherwise with no column.
            int colIndex = ResolveTargetColumnIndex();
            if (colIndex >= 0 && colIndex < Columns.Count)
                colName = Columns[colIndex].Name;
            ShowAdvancedFilterDialog(colName);
        }

        private void tlsFindOnGrid_Click(object sender, EventArgs e)
        {
            ShowFindBar();
        }

        private void tlsRowHeightCompact_Click(object sender, EventArgs e)
        {
            SetRowDensity(FlatRowDensity.Compact);
        }

        private void tlsRowHeightNormal_Click(object sender, EventArgs e)
        {
            SetRowDensity(FlatRowDensity.Normal);
        }

        private void tlsRowHeightTall_Click(object sender, EventArgs e)
        {
            SetRowDensity(FlatRowDensity.Tall);
        }

        private void txtRowHeightCustom_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            // Enter is consumed so it neither beeps nor reaches the grid.
            e.Handled = true;
            e.SuppressKeyPress = true;
            // Heights from MinRowHeight to MaxRowHeight inclusive are accepted; anything else
            // restores the previous value and shows the range in the label.
            if (!int.TryParse(txtRowHeightCustom.Text.Trim(), out int px) || px < MinRowHeight || px > MaxRowHeight)
            {
                txtRowHeightCustom.Text = CustomRowHeight > 0 ? CustomRowHeight.ToString() : string.Empty;
                lblRowHeightCustom.Text = $"Tùy chỉnh ({MinRowHeight}-{MaxRowHeight} px, Enter để áp dụng):";
                return;
            }
            SetRowDensity(FlatRowDensity.Custom, px);
            // The menu closes only after a valid height is applied.
            ctmToolBox.Close();
        }

        private void UpdateRowHeightMenu()
        {
            FlatRowDensity density = RowDensity;
            tlsRowHeightCompact.Checked = density == FlatRowDensity.Compact;
            tlsRowHeightNormal.Checked = density == FlatRowDensity.Normal;
            tlsRowHeightTall.Checked = density == FlatRowDensity.Tall;
            lblRowHeightCustom.Checked = density == FlatRowDensity.Custom;
            // The label is reset here, dropping any range hint left by a rejected entry.
            lblRowHeightCustom.Text = "Tùy chỉnh (px, Enter để áp dụng):";
            txtRowHeightCustom.Text = (density == FlatRowDensity.Custom && CustomRowHeight > 0)
                ? CustomRowHeight.ToString()
                : ((int)Math.Round(RowTemplate.Height / Math.Max(0.1, Dpi))).ToString();
        }

        private void tlsFilterHelp_Click(object sender, EventArgs e)
        {
            ShowFilterHelpPanel();
        }

        #endregion
    }
}

// The program's own data grid over C1FlexGrid. It shares many members with FlatGrid, the
// DataGridView successor: Table, GetValue/SetValue, SetFormatGrid, EditorText, aaColNotNull, ID1,
// GroupBy, combo editors ...
// Columns are addressed by name (Cols[...].Name); data rows are rows >= Rows.Fixed that are neither
// subtotal/group rows (nodes) nor the new-row template.
using C1.Win.C1FlexGrid;
using PrineVo.Controls.Grid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PrineVo
{
    public partial class AdaGrid : C1FlexGrid, IGridData
    {
        /// <summary>
        /// Shared by all grids; SetValue, layout loading, SetupGrid, formula evaluation and
        /// ExportTemplate log their failures here instead of throwing, so a failed step leaves the
        /// grid as it was and only the log shows why.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>Creates the row binder of a grid that has none (set once at start-up).</summary>
        public static Func<AdaGrid, IHangHoaRowBinder> DefaultRowBinderFactory { get; set; }
        /// <summary>Called after a grid combo has committed its pick (moves on to the next cell).</summary>
        public static Action<AdaGrid, Control> OnGridComboSelectNext { get; set; }

        /// <summary>
        /// Created on first read of Options and kept for the grid's lifetime, so Options and
        /// ColumnOptions never return null and always return the same instance.
        /// </summary>
        private AdaGridOptions options;
        /// <summary>
        /// Filled on first read of RowBinder from DefaultRowBinderFactory; while both are null,
        /// every Bind... wrapper at the end of the class does nothing and CW_GridAfterEdit returns
        /// false.
        /// </summary>
        private IHangHoaRowBinder rowBinder;
        /// <summary>
        /// Holds the last value given to EditorText; the getter returns it only while no cell
        /// editor is open.
        /// </summary>
        private string editorText = string.Empty;
        /// <summary>
        /// Column definitions keyed by column name, case-insensitive, filled by ApplyColViews,
        /// OnColumnChange and CopyOptions. Besides styling, the map decides which columns a
        /// replacing layout hides, which columns ApplyAutoFormats leaves alone, which ColView
        /// objects SaveFormatGrid updates, and the IGridData ColumnsLoaded/ColumnsVersion values.
        /// </summary>
        private readonly Dictionary<string, ColView> colViewMap = new Dictionary<string, ColView>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Both flags are set true by OnKeyDown only around its own StartEditing call; OnBeforeEdit
        /// reads and clears keyHookEdit, OnStartEdit reads and clears startByKeyHook, so they mark
        /// a single edit opened by a lookup's key-down hook.
        /// </summary>
        private bool keyHookEdit, startByKeyHook;
        /// <summary>
        /// One drop-down editor per column name; RegisterComboGrid reuses the stored control unless
        /// it has been disposed.
        /// </summary>
        private readonly Dictionary<string, FlatGridComboEditor> comboEditors = new Dictionary<string, FlatGridComboEditor>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The onSelect given at registration, stored per column even when null.
        /// </summary>
        private readonly Dictionary<string, Action<DataRow>> comboOnSelect = new Dictionary<string, Action<DataRow>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set by WithFilterColumns; null or empty makes FilterColumns fall back to the table's
        /// string columns.
        /// </summary>
        private List<string> filterColumns;
        /// <summary>
        /// The extra bottom row holding server totals. IsDataRowIndex excludes it, so totals,
        /// deletes, colouring and value lists never touch it; only ClearServerSummaryFooter removes
        /// it.
        /// </summary>
        private Row summaryRow;
        /// <summary>
        /// Created by the first ShowLoading and kept as a child control; later calls only change
        /// its text, size and visibility.
        /// </summary>
        private Label loadingLabel;

        /// <summary>
        /// The four helpers are created here and exposed through get-only properties, so each grid
        /// keeps the same Expr, Lookups, RowTemplate and Footers objects for its whole life.
        /// </summary>
        public AdaGrid()
        {
            Expr = new GridExpr();
            Lookups = new AdaGridLookups(this);
            RowTemplate = new AdaGridRowTemplate(this);
            Footers = new AdaGridFooters();
        }

        #region Properties
        /// <summary>
        /// Hidden from the designer and not serialized, so options are set only in code at run
        /// time.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AdaGridOptions Options => options ?? (options = new AdaGridOptions(this));
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AdaGridOptions ColumnOptions => Options;

        /// <summary>The bound table: DataSource as DataTable, DataView or BindingSource over either.</summary>
        [Browsable(false)]
        public DataTable Table
        {
            // Unwraps a BindingSource first, then accepts a DataTable, a DataView (returning its
            // whole underlying table, not the filtered view) or the DataSet table named by
            // DataMember. Any other source gives null, which the rest of the class treats as an
            // unbound grid, e.g. aaDeleteRowNull and ClearRows then work on grid rows instead.
            get
            {
                object src = DataSource;
                if (src is BindingSource bs) src = bs.DataSource;
                if (src is DataTable dt) return dt;
                if (src is DataView dv) return dv.Table;
                // A DataSet counts only when DataMember names one of its tables; an empty or
                // unknown DataMember gives null.
                if (src is DataSet ds && !string.IsNullOrEmpty(DataMember) && ds.Tables.Contains(DataMember)) return ds.Tables[DataMember];
                return null;
            }
        }

        /// <summary>Text of the cell editor; setting it while a cell is edited replaces the editor's text.</summary>
        [DefaultValue("")]
        public string EditorText
        {
            // While a cell editor is open its live text wins over the stored value.
            get => IsEditing && Editor != null ? Editor.Text : editorText;
            set
            {
                // Null is stored as empty; the value is kept even when no editor is open, and the
                // getter then returns it.
                editorText = value ?? string.Empty;
                if (IsEditing && Editor != null) Editor.Text = editorText;
            }
        }

        /// <summary>Columns (comma, semicolon or bar separated) that a row must fill, or aaDeleteRowNull drops it.</summary>
        [DefaultValue("")]
        public string aaColNotNull { get; set; } = string.Empty;
        /// <summary>Grey hint painted in the new-row template.</summary>
        [DefaultValue("")]
        public string NewRowWatermark { get; set; } = string.Empty;
        /// <summary>Hide the columns the grid is grouped on.</summary>
        [DefaultValue(true)]
        public bool HideGroupedColumns { get; set; } = true;
        /// <summary>An edit that leaves a cell empty stores null (DBNull) rather than "".</summary>
        [DefaultValue(false)]
        public bool EmptyAsNull { get; set; }
        /// <summary>Cell editors accept digits, sign and separators only.</summary>
        [DefaultValue(false)]
        public bool aaOnlyNumber { get; set; }
        /// <summary>
        /// No field of its own: it is just the inverse of AllowFiltering.
        /// </summary>
        [DefaultValue(false)]
        public bool HideFilter { get => !AllowFiltering; set => AllowFiltering = !value; }
        /// <summary>Added to the row numbers painted in the row header (paged lists).</summary>
        [DefaultValue(0)]
        public int RowNumberOffset { get; set; }
        /// <summary>Run instead of deleting when the user presses Delete on a row.</summary>
        [Browsable(false)]
        public Action DeleteRowAction { get; set; }

        /// <summary>
        /// Holds the formulas and row functions that Eval, EvalOn and the layout loading use.
        /// </summary>
        [Browsable(false)] public GridExpr Expr { get; }
        [Browsable(false)] public AdaGridLookups Lookups { get; }
        [Browsable(false)] public AdaGridRowTemplate RowTemplate { get; }
        [Browsable(false)] public AdaGridFooters Footers { get; }

        /// <summary>
        /// Raised by DeleteSelectedRows once per row, before that row is deleted.
        /// </summary>
        public event DeleteRowEvent DeleteRow;
        public event EventHandler AfterCopyRows;
        public event EventHandler AfterCopyDataExcel;

        /// <summary>
        /// Setting a binder replaces the lazily created one; setting null lets the factory run
        /// again on the next read.
        /// </summary>
        [Browsable(false)]
        public IHangHoaRowBinder RowBinder
        {
            get
            {
                // When the factory returns null, the field stays null and the factory is called
                // again on the next read.
                if (rowBinder == null && DefaultRowBinderFactory != null) rowBinder = DefaultRowBinderFactory(this);
                return rowBinder;
            }
            set => rowBinder = value;
        }

        /// <summary>
        /// Only data rows count: a grid holding just group rows, the new-row template or the server
        /// total row is empty.
        /// </summary>
        [Browsable(false)]
        public bool IsEmpty => !DataRowIndexes().Any();

        /// <summary>
        /// Reads the current row's column named by Options.ColID, or "ID1" when none is set; gives
        /// "" with no current row or an empty value. ID1 is the same value.
        /// </summary>
        [Browsable(false)] public string ID => GetValueString(string.IsNullOrEmpty(Options.ColID) ? "ID1" : Options.ColID, "");
        [Browsable(false)] public string ID1 => ID;
        [Browsable(false)] public string ID2 => GetValueString(string.IsNullOrEmpty(Options.ColID2) ? "ID2" : Options.ColID2, "");
        /// <summary>IDs of the selected rows: A;B (empty values left out).</summary>
        [Browsable(false)] public string ID1List => string.Join(";", SelectedRowIndexes().Select(r => GetValueString(r, string.IsNullOrEmpty(Options.ColID) ? "ID1" : Options.ColID, "")).Where(s => s.Length > 0).Distinct());
        [Browsable(false)] public string ID2List => string.Join(";", SelectedRowIndexes().Select(r => GetValueString(r, string.IsNullOrEmpty(Options.ColID2) ? "ID2" : Options.ColID2, "")).Where(s => s.Length > 0).Distinct());

        /// <summary>Rows ticked in a "Chon" column when the grid has one, else the rows of the selection.</summary>
        [Browsable(false)]
        public List<DataRow> SelectedRows => SelectedRowIndexes().Select(GetDataRow).Where(dr => dr != null).ToList();

        /// <summary>String columns of the bound table (STT left out): the columns a quick search looks in.</summary>
        [Browsable(false)]
        public List<string> DataSourceColumns
        {
            get
            {
                // An unbound grid gives an empty list; the STT column is skipped whatever its
                // type.
                var result = new List<string>();
                var dt = Table;
                if (dt == null) return result;
                foreach (DataColumn c in dt.Columns)
                    if (c.DataType == typeof(string) && !string.Equals(c.ColumnName, "STT", StringComparison.OrdinalIgnoreCase)) result.Add(c.ColumnName);
                return result;
            }
        }
        #endregion

        #region Rows
        /// <summary>
        /// The single test for a data row used by the whole class: below Rows.Fixed (headers),
        /// group/subtotal nodes, the new-row template and the server total row are all excluded,
        /// and an out-of-range index gives false instead of throwing.
        /// </summary>
        internal bool IsDataRowIndex(int row) => row >= Rows.Fixed && row < Rows.Count && !Rows[row].IsNode && !Rows[row].IsNew && !ReferenceEquals(Rows[row], summaryRow);

        internal IEnumerable<int> DataRowIndexes()
        {
            // Lazily yields indexes; callers that change rows while walking them take a ToList
            // snapshot first, as MassChange does.
            for (int r = Rows.Fixed; r < Rows.Count; r++) if (IsDataRowIndex(r)) yield return r;
        }

        private IEnumerable<int> SelectedRowIndexes()
        {
            // A "Chon" column overrides the highlighted selection: only ticked rows count,
            // whatever is highlighted; the result is materialized so it does not change if rows
            // change later.
            int chon = Cols.IndexOf("Chon");
            if (chon >= 0) return DataRowIndexes().Where(r => ToBool(GetData(r, chon))).ToList();
            // Without Chon: rows of the selection range first, then rows picked through
            // Rows.Selected that are not already in the list, keeping only data rows.
            var sel = Selection;
            var list = new List<int>();
            for (int r = sel.TopRow; r <= sel.BottomRow; r++) if (IsDataRowIndex(r)) list.Add(r);
            foreach (var row in Rows.Selected) { int i = row.Index; if (IsDataRowIndex(i) && !list.Contains(i)) list.Add(i); }
            return list;
        }

        /// <summary>The bound DataRow of a grid row (null for unbound, group and new rows).</summary>
        public DataRow GetDataRow(int row)
        {
            // Header, group, new-row and out-of-range indexes all give null.
            if (row < 0 || row >= Rows.Count || !IsDataRowIndex(row)) return null;
            // Bound rows carry a DataRowView; an unbound row's DataSource is not one, so the
            // result is null.
            var drv = Rows[row].DataSource as DataRowView;
            return drv?.Row;
        }

        /// <summary>
        /// -1 when the cursor is on a header row or outside the rows; unlike IsDataRowIndex it
        /// accepts group rows and the new row, so the field overloads can read or write the current
        /// group row's cells.
        /// </summary>
        private int CurrentDataRow => Row >= Rows.Fixed && Row < Rows.Count ? Row : -1;
        #endregion

        #region Values
        /// <summary>
        /// Null when there is no current row.
        /// </summary>
        public object GetValue(string field) => CurrentDataRow < 0 ? null : GetValue(CurrentDataRow, field);

        /// <summary>Cell value by column name; a name that is not a grid column is read from the bound row.</summary>
        public object GetValue(int row, string field)
        {
            // A negative or too large row, or an empty name, gives null rather than an exception.
            if (row < 0 || row >= Rows.Count || string.IsNullOrEmpty(field)) return null;
            // A grid column wins; only a name that is not a grid column is looked up in the bound
            // DataRow, so callers can read table fields that are not shown.
            int c = Cols.IndexOf(field);
            if (c >= 0) return GetData(row, c);
            // The fallback is null for unbound rows, deleted DataRows and names missing from the
            // table, and DBNull becomes null.
            var dr = GetDataRow(row);
            if (dr != null && dr.Table.Columns.Contains(field) && dr.RowState != DataRowState.Deleted) return dr[field] is DBNull ? null : dr[field];
            return null;
        }

        public string GetValueString(string field, string defValue = "") => AsString(GetValue(field), defValue);
        public string GetValueString(int row, string field, string defValue = "") => AsString(GetValue(row, field), defValue);
        public int GetValueInt(string field, int defValue = 0) => ToInt(GetValue(field), defValue);

        public string GetString(string field) => GetValueString(field, "");
        public string GetString(string field, int row) => GetValueString(row, field, "");
        public int GetInt(string field) => ToInt(GetValue(field), 0);
        public bool GetBool(string field) => ToBool(GetValue(field));
        public double GetDouble(string field) => ToDouble(GetValue(field));

        /// <summary>
        /// Nothing is written when the cursor is not on a row.
        /// </summary>
        public void SetValue(string field, object value) { if (CurrentDataRow >= 0) SetValue(CurrentDataRow, field, value); }

        /// <summary>Writes a cell by column name; a name that is only in the bound table is written to the DataRow.</summary>
        public void SetValue(int row, string field, object value)
        {
            // Out-of-range rows and empty names are ignored silently.
            if (row < 0 || row >= Rows.Count || string.IsNullOrEmpty(field)) return;
            int c = Cols.IndexOf(field);
            // DBNull is stored in a grid column as null.
            if (c >= 0) { SetData(row, c, value is DBNull ? null : value); return; }
            // Falls back to the bound DataRow only for names that are not grid columns; unbound
            // rows and unknown names are ignored.
            var dr = GetDataRow(row);
            if (dr != null && dr.Table.Columns.Contains(field))
            {
                // Null is written as DBNull; a rejected value (wrong type, read-only or
                // constraint) is logged and swallowed, leaving the old value in place.
                try { dr[field] = value ?? DBNull.Value; }
                catch (Exception ex) { log.Error("AdaGrid.SetValue {0}: {1}", field, ex.Message); }
            }
        }

        /// <summary>
        /// Formats with the current culture; null, DBNull and values whose text is empty all give
        /// def.
        /// </summary>
        private static string AsString(object v, string def)
        {
            if (v == null || v is DBNull) return def;
            // E.g. 1234.5 gives "1234,5" under a culture whose decimal separator is a comma.
            string s = Convert.ToString(v, CultureInfo.CurrentCulture);
            return string.IsNullOrEmpty(s) ? def : s;
        }
        /// <summary>
        /// Never throws: null, DBNull, unparsable text and failed conversions all give 0.
        /// </summary>
        internal static double ToDouble(object v)
        {
            if (v == null || v is DBNull) return 0;
            // Text is parsed with the current culture first and the invariant culture only when
            // that fails.
            if (v is string s) return double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var d) || double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out d) ? d : 0;
            // Non-string values go through Convert; any conversion error gives 0.
            try { return Convert.ToDouble(v, CultureInfo.CurrentCulture); } catch (Exception) { return 0; }
        }
        /// <summary>
        /// Def is returned for null and DBNull; text that does not parse still gives 0 because
        /// strings are IConvertible. Math.Round rounds halves to even, so "3.6" gives 4 and 2.5
        /// gives 2.
        /// </summary>
        private static int ToInt(object v, int def) { if (v == null || v is DBNull) return def; double d = ToDouble(v); return d == 0 && !(v is IConvertible) ? def : (int)Math.Round(d); }
        /// <summary>
        /// Bools are returned as they are; other values are trimmed text where "1", "true" in any
        /// case, or any nonzero number parsed with the current culture means true. E.g. "-1" is
        /// true; "false", "" and "abc" are false.
        /// </summary>
        private static bool ToBool(object v)
        {
            if (v == null || v is DBNull) return false;
            if (v is bool b) return b;
            string s = Convert.ToString(v).Trim();
            // The double parse makes "2" and "0.5" true and "0" false.
            return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || (double.TryParse(s, out var d) && d != 0);
        }

        /// <summary>Values of a column over the ticked/selected rows, e.g. A;B;C ('A';'B' for SQL).</summary>
        public string colList(string col, string ktphancach = ";", bool whereinsql = false) => JoinValues(SelectedRowIndexes(), col, ktphancach, whereinsql);
        /// <summary>Values of a column over all data rows.</summary>
        public string colListAll(string col, string ktphancach = ";", bool whereinsql = false) => JoinValues(DataRowIndexes(), col, ktphancach, whereinsql);
        /// <summary>
        /// Counts distinct non-empty values over the ticked/selected rows when chon is true, else
        /// over all data rows; e.g. A, A, "", B gives 2.
        /// </summary>
        public int CountListAll(string col, string ktphancach = ";", bool chon = false)
            => (chon ? SelectedRowIndexes() : DataRowIndexes()).Select(r => GetValueString(r, col, "")).Where(s => s.Length > 0).Distinct().Count();

        /// <summary>
        /// Shared by colList and colListAll: empty values are dropped, duplicates removed with
        /// ordinal comparison (so "a" and "A" both stay), then optionally quoted and joined.
        /// </summary>
        private string JoinValues(IEnumerable<int> rows, string col, string sep, bool sql)
        {
            var vals = rows.Select(r => GetValueString(r, col, "")).Where(s => s.Length > 0).Distinct();
            // Quoting comes after Distinct and doubles embedded single quotes, e.g. O'Ha becomes
            // 'O''Ha'; values A, b, A with sql give 'A';'b'.
            if (sql) vals = vals.Select(s => "'" + s.Replace("'", "''") + "'");
            // A null separator falls back to ";".
            return string.Join(sep ?? ";", vals);
        }

        /// <summary>Sets a column on all data rows (skipEll true) or on the selected rows only.</summary>
        public void MassChange(string colName, object value, bool skipEll = true)
        {
            // A null value or empty column name makes the call do nothing, so this method never
            // clears a column.
            if (string.IsNullOrEmpty(colName) || value == null) return;
            // BeginUpdate/EndUpdate suspend repainting for the whole loop; the finally resumes it
            // even when a write throws.
            BeginUpdate();
            // skipEll true means every data row, false the ticked/selected rows; the row list is
            // snapshotted before any write.
            try { foreach (int r in (skipEll ? DataRowIndexes() : SelectedRowIndexes()).ToList()) SetValue(r, colName, value); }
            finally { EndUpdate(); }
        }

        /// <summary>Checkbox column: set it on every row; other columns: show or hide the column.</summary>
        public void ToggleColumn(string column, bool value)
        {
            // Unknown column names are ignored.
            int c = Cols.IndexOf(column);
            if (c < 0) return;
            // The type comes from the grid column, else from the bound table's column; with
            // neither known it counts as a non-bool column.
            var t = Cols[c].DataType ?? Table?.Columns[column]?.DataType;
            // Bool columns are ticked or cleared on every data row; any other column is shown or
            // hidden instead.
            if (t == typeof(bool)) MassChange(column, value, true);
            else Cols[c].Visible = value;
        }

        /// <summary>Makes the rows whose column equals the value read-only.</summary>
        public void LockRow(string col, string value)
        {
            // Compares the row's text to value case-insensitively, with null matching empty cells;
            // matching rows are only ever made read-only, never unlocked here.
            foreach (int r in DataRowIndexes())
                if (string.Equals(GetValueString(r, col, ""), value ?? "", StringComparison.OrdinalIgnoreCase)) Rows[r].AllowEditing = false;
        }
        #endregion

        #region Deleting rows
        /// <summary>Drops the rows where a column of aaColNotNull is empty.</summary>
        public void aaDeleteRowNull()
        {
            // Split on comma, semicolon or bar, trimmed, empties dropped; e.g. "MaHH, SoLuong;|"
            // gives [MaHH, SoLuong].
            var names = (aaColNotNull ?? "").Split(new[] { ',', ';', '|' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
            if (names.Count == 0) return;
            // Bound grids are checked on the table itself, so rows hidden by a view filter are
            // dropped too.
            var dt = Table;
            if (dt != null)
            {
                // Only names that are columns of the table count; with none left nothing is
                // dropped.
                var cols = names.Where(dt.Columns.Contains).ToList();
                if (cols.Count == 0) return;
                // Walks backwards because deleting an added DataRow removes it from Rows, which
                // would shift the indexes still to be visited.
                for (int i = dt.Rows.Count - 1; i >= 0; i--)
                {
                    var dr = dt.Rows[i];
                    // Deleted and detached rows are skipped because their values can no longer be
                    // read as current.
                    if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) continue;
                    // One empty or whitespace listed column is enough to delete the row; DBNull
                    // converts to "" and so counts as empty.
                    if (cols.Any(c => string.IsNullOrWhiteSpace(Convert.ToString(dr[c])))) dr.Delete();
                }
                return;
            }
            // Unbound grids use only the names that are grid columns, removing rows bottom-up for
            // the same index reason.
            var present = names.Where(n => Cols.IndexOf(n) >= 0).ToList();
            if (present.Count == 0) return;
            for (int r = Rows.Count - 1; r >= Rows.Fixed; r--)
                if (IsDataRowIndex(r) && present.Any(n => string.IsNullOrWhiteSpace(GetValueString(r, n, "")))) Rows.Remove(r);
        }

        /// <summary>Before saving: commit the edit and drop incomplete rows.</summary>
        public void BeginSave()
        {
            // false commits the open cell edit, so its value is in the row before the not-null
            // check runs.
            FinishEditing(false);
            // Rows missing an aaColNotNull value are dropped before the caller saves.
            aaDeleteRowNull();
        }

        /// <summary>Asks, then deletes the selected rows and runs onOk.</summary>
        public void CallDeleteRows(Action onOk = null)
        {
            // Returns without asking when the cursor is on a header, group, total or new row.
            if (!IsDataRowIndex(Row)) return;
            // A Yes/No question with the grid's Text as caption; any other answer leaves the rows
            // and skips onOk.
            if (MessageBox.Show(FindForm(), "Bạn có chắc muốn xóa các dòng đang chọn?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
            DeleteSelectedRows();
            // Runs only after Yes and after the rows are gone.
            onOk?.Invoke();
        }

        /// <summary>Deletes the selected data rows (DeleteRow is raised for each first).</summary>
        public void DeleteSelectedRows()
        {
            // Ignores any Chon column: only the highlighted range and Rows.Selected are used,
            // collected before editing ends.
            var sel = Selection;
            var rows = new List<int>();
            for (int r = sel.TopRow; r <= sel.BottomRow; r++) if (IsDataRowIndex(r)) rows.Add(r);
            // Adds rows picked through Rows.Selected that are outside the range, without
            // duplicates.
            foreach (var row in Rows.Selected) if (IsDataRowIndex(row.Index) && !rows.Contains(row.Index)) rows.Add(row.Index);
            // true discards any open edit so it is not committed into a row about to disappear.
            FinishEditing(true);
            // Highest index first, so removing a row never shifts the indexes still waiting to be
            // processed.
            foreach (int r in rows.OrderByDescending(i => i))
            {
                // Handlers get the grid Row before it is deleted, while its values can still be
                // read.
                DeleteRow?.Invoke(Rows[r]);
                var dr = GetDataRow(r);
                // Bound rows are deleted in the table (added rows vanish, others are marked
                // Deleted for the save); unbound rows are removed from the grid.
                if (dr != null) dr.Delete(); else Rows.Remove(r);
            }
            Invalidate();
        }

        /// <summary>Removes every data row (bound rows are deleted in the table).</summary>
        public void ClearRows()
        {
            // Discards any open edit before rows disappear.
            FinishEditing(true);
            var dt = Table;
            if (dt != null)
            {
                // Bound: every table row not already deleted is deleted, including rows a view
                // filter hides; walked backwards because added rows leave the collection.
                for (int i = dt.Rows.Count - 1; i >= 0; i--) if (dt.Rows[i].RowState != DataRowState.Deleted) dt.Rows[i].Delete();
                return;
            }
            // Unbound: only data rows go, so group rows and the server total row are left in
            // place.
            for (int r = Rows.Count - 1; r >= Rows.Fixed; r--) if (IsDataRowIndex(r)) Rows.Remove(r);
        }

        /// <summary>Deletes the rows of the table whose cells are all empty.</summary>
        public void RemoveEmptyRows(DataTable dt)
        {
            // Works on any table passed in, not necessarily this grid's.
            if (dt == null) return;
            for (int i = dt.Rows.Count - 1; i >= 0; i--)
            {
                var dr = dt.Rows[i];
                if (dr.RowState == DataRowState.Deleted) continue;
                // A row is empty only when every field is null, DBNull or whitespace text; a
                // numeric 0 gives "0" and keeps the row.
                if (dr.ItemArray.All(v => v == null || v is DBNull || string.IsNullOrWhiteSpace(Convert.ToString(v)))) dr.Delete();
            }
        }
        #endregion

        #region Layout (SetFormatGrid / SaveFormatGrid)
        /// <summary>The layout key: the given name, else the Options.GridName, else Form.Name + "." + grid name.</summary>
        public string ReduceGridName(string gridViewName = null)
        {
            // An explicit name wins, then Options.GridName.
            if (!string.IsNullOrEmpty(gridViewName)) return gridViewName;
            if (!string.IsNullOrEmpty(Options.GridName)) return Options.GridName;
            var form = FindForm();
            // E.g. grid gItems on form frmSale gives "frmSale.gItems"; an unnamed grid gives
            // "frmSale.g"; with no form, the grid's own name or "".
            if (form != null) return form.Name + "." + (string.IsNullOrEmpty(Name) ? "g" : Name);
            return Name ?? string.Empty;
        }

        /// <summary>Loads the saved column layout of the grid (GridDefDb) and applies it; then subtotals and AfterFormat.</summary>
        public void SetFormatGrid(string gridViewName = "", int maxWidth = 0)
        {
            // The resolved key is stored in Options.GridName so a later SaveFormatGrid without a
            // name saves under the same key.
            string view = ReduceGridName(gridViewName);
            Options.GridName = view;
            // Drawing is off for the whole rebuild and turned back on in the finally, even when a
            // step throws.
            Redraw = false;
            try
            {
                List<ColView> cols = null;
                if (!string.IsNullOrEmpty(view))
                {
                    // A failed read is logged and treated like a grid with no saved layout.
                    try { cols = GridDefDb.DoGetDtFormatInDb(view); }
                    catch (Exception ex) { log.Warn("AdaGrid layout {0}: {1}", view, ex.Message); }
                }
                // A saved layout replaces the column definitions (unlisted columns get hidden) and
                // supplies the formulas; without one, Expr is given an empty list for the view
                // name.
                if (cols != null && cols.Count > 0)
                {
                    ApplyColViews(cols, true);
                    Expr.WithExprs(view, cols);
                }
                else Expr.WithExprs(view, new List<ColView>());
                // Re-applied after the layout, so a saved layout cannot show a column hidden in
                // code.
                foreach (var h in Options.ColsToHide) { int c = Cols.IndexOf(h); if (c >= 0) Cols[c].Visible = false; }
                // Runs after the layout so that columns defined in it keep their own format.
                ApplyAutoFormats();
                // Failures of the shared view setup are logged and do not stop the remaining
                // steps.
                try { PrineVo.Forms.ViewProvider.Instance?.SetupGrid(this); }
                catch (Exception ex) { log.Warn("SetupGrid {0}: {1}", view, ex.Message); }
                // Group rows and totals are rebuilt only after the columns and their order are
                // final.
                LoadSubTotals();
                // The binder resolves its columns last, against the finished layout.
                RowBinder?.ResolveColumns();
            }
            finally { Redraw = true; }
        }

        /// <summary>
        /// Matches T1..T12 or Thang1..Thang12, case-insensitive, with an optional leading zero;
        /// group 2 is the month without the zero, e.g. "T03" gives 3, while "T13" does not match.
        /// </summary>
        private static readonly Regex MonthCol = new Regex(@"^(T|Thang)0?([1-9]|1[0-2])$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Formats columns the layout left open; the column type comes from the grid column, else
        /// the bound table's column.
        /// </summary>
        private void ApplyAutoFormats()
        {
            var dt = Table;
            for (int c = Cols.Fixed; c < Cols.Count; c++)
            {
                var col = Cols[c];
                // A column that is neither typed nor in the table has no type and gets no number
                // format.
                var type = col.DataType ?? (dt != null && col.Name != null && dt.Columns.Contains(col.Name) ? dt.Columns[col.Name].DataType : null);
                // Only with AutoFormatNumCol on, a numeric type, no format yet, and no layout
                // definition for the column.
                if (Options.AutoFormatNumCol && type != null && string.IsNullOrEmpty(col.Format) && !colViewMap.ContainsKey(col.Name ?? "")
                    && (type == typeof(decimal) || type == typeof(double) || type == typeof(float) || type == typeof(long) || type == typeof(int)))
                {
                    col.Format = "#,##0.##";
                    col.TextAlign = TextAlignEnum.RightCenter;
                }
                // With AutoFormatMonthCol on, a matching name replaces the caption, e.g. T3 shows
                // "Tháng 3", overriding any caption from the layout.
                if (Options.AutoFormatMonthCol && col.Name != null)
                {
                    var m = MonthCol.Match(col.Name);
                    if (m.Success) col.Caption = "Tháng " + m.Groups[2].Value;
                }
            }
        }

        /// <summary>Applies column definitions: caption, width, visibility, editing, format, order, subtotal, group, not-null.</summary>
        internal void ApplyColViews(IEnumerable<ColView> cols, bool replace)
        {
            // replace (SetFormatGrid) drops the old definitions first; WithCols passes false so
            // code definitions add to or override the loaded ones.
            if (replace) colViewMap.Clear();
            var list = cols.Where(c => c != null && !string.IsNullOrEmpty(c.ColName)).ToList();
            // Only unbound grids get missing columns created, so a layout can define their
            // columns; on bound grids absent columns are skipped.
            if (DataSource == null)
                foreach (var cv in list) if (Cols.IndexOf(cv.ColName) < 0) Cols.Add(cv.ColName);
            var notNull = new List<string>();
            foreach (var cv in list)
            {
                // The map is updated before the column is styled, and a later definition of the
                // same name replaces an earlier one.
                colViewMap[cv.ColName] = cv;
                ApplyColView(cv);
                if (cv.NotNull) notNull.Add(cv.ColName);
                // Subtotal settings from the layout are added to AggCols; existing entries are
                // never removed here.
                if (cv.HasSubTotal) Options.AggCols[cv.ColName] = cv.SubTotal;
            }
            // Order: the listed columns in DisplayIndex order after the fixed columns; others after them.
            int pos = Cols.Fixed;
            // Packs the listed columns right after the fixed ones in DisplayIndex order (stable
            // for ties); e.g. B(1), A(2) over [fixed, A, B, C] gives [fixed, B, A, C]. Missing
            // columns take no position.
            foreach (var cv in list.OrderBy(c => c.DisplayIndex))
            {
                int c = Cols.IndexOf(cv.ColName);
                if (c < 0) continue;
                // Moving only when needed leaves the order alone when it already matches.
                if (c != pos) Cols.Move(c, pos);
                pos++;
            }
            // A replacing, non-empty layout hides every column it does not list, so the layout
            // alone decides what shows.
            if (replace && list.Count > 0)
                for (int c = Cols.Fixed; c < Cols.Count; c++) if (!colViewMap.ContainsKey(Cols[c].Name ?? "")) Cols[c].Visible = false;
            // Group columns come in GroupLevel order; they replace GroupCols only when the layout
            // flags at least one, so a layout without groups keeps the groups set in code.
            var groups = list.Where(c => c.IsGroup).OrderBy(c => c.GroupLevel).Select(c => c.ColName).ToList();
            if (groups.Count > 0) { Options.GroupCols.Clear(); Options.GroupCols.AddRange(groups); }
            // Filled from the layout only while aaColNotNull is empty, so a value set in code
            // wins.
            if (notNull.Count > 0 && string.IsNullOrEmpty(aaColNotNull)) aaColNotNull = string.Join(",", notNull);
        }

        /// <summary>
        /// Unknown column names are ignored.
        /// </summary>
        private void ApplyColView(ColView cv)
        {
            int c = Cols.IndexOf(cv.ColName);
            if (c < 0) return;
            var col = Cols[c];
            if (!string.IsNullOrEmpty(cv.Title)) col.Caption = cv.Title;
            if (cv.ColSize > 0) col.Width = cv.ColSize;
            // Shown only when the definition is visible, its width is unset or above 3, it is not
            // in ColsToHide, and a bound table has the column; e.g. ColSize 3 hides the column
            // even with Visible true.
            col.Visible = cv.Visible && (cv.ColSize <= 0 || cv.ColSize > 3) && !Options.ColsToHide.Contains(cv.ColName)
                          && (Table == null || Table.Columns.Contains(cv.ColName) || DataSource == null);
            // Copied as it is, so a definition with AllowEdit false makes the column read-only.
            col.AllowEditing = cv.AllowEdit;
            // An explicit format wins; an existing column format is kept; only then the type
            // format applies.
            if (!string.IsNullOrEmpty(cv.Format)) col.Format = cv.Format;
            // A layout column without a format takes its type's, as FlatGrid.ReduceFormat gives it.
            else if (string.IsNullOrEmpty(col.Format)) col.Format = TypeFormat(col.DataType ?? (Table != null && Table.Columns.Contains(cv.ColName) ? Table.Columns[cv.ColName].DataType : null));
        }

        /// <summary>
        /// Date and number formats come from ThamSoHeThong by type; int, string and other types
        /// give null, leaving the column unformatted.
        /// </summary>
        private static string TypeFormat(Type type)
        {
            if (type == typeof(DateTime)) return ThamSoHeThong.FormatDate;
            if (type == typeof(double) || type == typeof(long) || type == typeof(float)) return ThamSoHeThong.FormatNumSoLuong;
            if (type == typeof(decimal)) return ThamSoHeThong.FormatNumReport;
            return null;
        }

        /// <summary>One column's definition changed (column chooser): apply it.</summary>
        public void OnColumnChange(ColView col)
        {
            // Null or unnamed definitions are ignored; the new one replaces the stored one and is
            // applied at once.
            if (col == null || string.IsNullOrEmpty(col.ColName)) return;
            colViewMap[col.ColName] = col;
            ApplyColView(col);
            Invalidate();
        }

        /// <summary>Re-applies the loaded column definitions and colours.</summary>
        public void RefreshStyleInfo()
        {
            // Re-applies every stored definition, undoing manual changes to those columns, then
            // recolours the rows.
            foreach (var cv in colViewMap.Values.ToList()) ApplyColView(cv);
            ApplyColor();
            Invalidate();
        }

        /// <summary>Saves the current columns (caption, width, visibility, order, group level) as the grid's layout.</summary>
        public void SaveFormatGrid(string gridViewName = null)
        {
            // With no key to save under, nothing is written.
            string view = ReduceGridName(gridViewName);
            if (string.IsNullOrEmpty(view)) return;
            // Saves every named column as it is shown now, as built by CurrentColViews.
            GridDefDb.SaveGridView(view, CurrentColViews(), false);
        }

        /// <summary>
        /// Walks the scrolling columns in their current order and builds one definition per named
        /// column; unnamed columns are skipped.
        /// </summary>
        private List<ColView> CurrentColViews()
        {
            var list = new List<ColView>();
            for (int c = Cols.Fixed; c < Cols.Count; c++)
            {
                var col = Cols[c];
                if (string.IsNullOrEmpty(col.Name)) continue;
                // Stored definitions are updated in place, so saving also changes the in-memory
                // definitions other code holds.
                if (!colViewMap.TryGetValue(col.Name, out var cv)) cv = new ColView { ColName = col.Name };
                cv.Title = col.Caption;
                // The explicit width when set, else the displayed width.
                cv.ColSize = col.Width > 0 ? col.Width : col.WidthDisplay;
                // Columns hidden through ColsToHide keep their stored Visible, so code-side hiding
                // is not saved into the layout.
                if (!Options.ColsToHide.Contains(col.Name)) cv.Visible = col.Visible;
                cv.AllowEdit = col.AllowEditing;
                cv.Format = col.Format ?? "";
                // 1-based position after the fixed columns; e.g. with one fixed column, the column
                // at index 3 is saved as 3.
                cv.DisplayIndex = c - Cols.Fixed + 1;
                int g = Options.GroupCols.IndexOf(col.Name);
                // 1-based position in GroupCols, 0 when not grouped; e.g. GroupCols [MaKho, MaHH]
                // gives MaHH level 2.
                cv.GroupLevel = g >= 0 ? g + 1 : 0;
                list.Add(cv);
            }
            return list;
        }

        /// <summary>
        /// Null for a null name or a column without a stored definition.
        /// </summary>
        internal ColView GetColView(string col) => col != null && colViewMap.TryGetValue(col, out var cv) ? cv : null;
        internal IEnumerable<ColView> ColViews => colViewMap.Values;

        /// <summary>After the data or the layout changed: hides grouped/hidden columns, merges, tree, colours; drawing resumes.</summary>
        public void AfterFormat()
        {
            // Code-hidden columns are hidden again after every data or layout change.
            foreach (var h in Options.ColsToHide) { int c = Cols.IndexOf(h); if (c >= 0) Cols[c].Visible = false; }
            // Grouped columns are hidden only when an outline tree column is set; the tree column
            // itself stays visible because it carries the group captions.
            if (HideGroupedColumns && Options.GroupCols.Count > 0 && Tree.Column >= 0)
                foreach (var g in Options.GroupCols) { int c = Cols.IndexOf(g); if (c >= 0 && c != Tree.Column) Cols[c].Visible = false; }
            // MergeAllCell only switches free merging on; it never turns merging off.
            if (Options.MergeAllCell) AllowMerging = AllowMergingEnum.Free;
            ApplyColor();
            // Also ends any Redraw=false a caller set before loading data.
            Redraw = true;
            Invalidate();
        }

        /// <summary>Colours each row from the column named by Options.ColColor (a colour name, #hex or ARGB number).</summary>
        public void ApplyColor()
        {
            // Does nothing without a colour column, or when it is neither a grid column nor a
            // bound table field.
            string colColor = Options.ColColor;
            if (string.IsNullOrEmpty(colColor)) return;
            // The column may exist only in the table; GetValueString then reads it from the bound
            // row.
            bool inGrid = Cols.IndexOf(colColor) >= 0, inTable = Table?.Columns.Contains(colColor) == true;
            if (!inGrid && !inTable) return;
            foreach (int r in DataRowIndexes())
            {
                var color = ParseColor(GetValueString(r, colColor, ""));
                // With no colour, only an unnamed row style is cleared; named styles stay on the
                // row.
                if (color.IsEmpty) { if (Rows[r].Style != null && Rows[r].Style.Name == null) Rows[r].Style = null; continue; }
                // One named style per colour, "row_" plus the 8 hex ARGB digits, e.g. opaque red
                // gives "row_FFFF0000", so rows of the same colour share a style.
                var st = Styles.Add("row_" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture));
                st.BackColor = color;
                Rows[r].Style = st;
            }
        }

        /// <summary>
        /// Never throws: blank text, unknown names and parse errors give Color.Empty, which
        /// ApplyColor reads as no colour.
        /// </summary>
        private static Color ParseColor(string s)
        {
            if (string.IsNullOrWhiteSpace(s)) return Color.Empty;
            s = s.Trim();
            try
            {
                // Integer text is a packed ARGB value, e.g. "-65536" is opaque red (0xFFFF0000);
                // "0" gives transparent black, which is not Empty and so is applied.
                if (int.TryParse(s, out int argb)) return Color.FromArgb(argb);
                // Hex text goes through ColorTranslator.FromHtml, e.g. "#FF0000".
                if (s.StartsWith("#")) return ColorTranslator.FromHtml(s);
                // Other text must be a known colour name such as Red; anything else is treated as
                // no colour.
                var c = Color.FromName(s);
                return c.IsKnownColor ? c : Color.Empty;
            }
            catch (Exception) { return Color.Empty; }
        }

        /// <summary>Takes over the options of another grid (import preview of a document grid).</summary>
        public void CopyOptions(AdaGrid source)
        {
            // Options.CopyFrom copies only part of the options; definitions are then merged into
            // this grid's map and applied.
            if (source == null) return;
            Options.CopyFrom(source.Options);
            aaColNotNull = source.aaColNotNull;
            HideGroupedColumns = source.HideGroupedColumns;
            // The same ColView instances are then held by both grids, so a later change to one
            // definition shows in both.
            foreach (var cv in source.colViewMap.Values) colViewMap[cv.ColName] = cv;
            foreach (var cv in colViewMap.Values.ToList()) ApplyColView(cv);
        }

        /// <summary>
        /// An unknown name gives a chain with a null column, on which every setter does nothing.
        /// </summary>
        public AdaColumnChain Column(string col) => new AdaColumnChain(this, Cols.IndexOf(col) >= 0 ? Cols[Cols.IndexOf(col)] : null);

        /// <summary>
        /// Empty names are dropped; passing null clears the list so FilterColumns falls back to the
        /// table's string columns.
        /// </summary>
        public void WithFilterColumns(params string[] cols) { filterColumns = cols?.Where(c => !string.IsNullOrEmpty(c)).ToList(); }
        /// <summary>The columns a search filters on: WithFilterColumns, else the string columns of the table.</summary>
        public List<string> FilterColumns() => filterColumns != null && filterColumns.Count > 0 ? new List<string>(filterColumns) : DataSourceColumns;
        #endregion

        #region Grouping and subtotals
        /// <summary>
        /// Replaces the group columns; rows are regrouped at once only when there is data,
        /// otherwise a later SetFormatGrid or LoadSubTotals does it.
        /// </summary>
        public AdaGrid GroupBy(params string[] cols)
        {
            Options.GroupOns(cols);
            if (DataSource != null || Rows.Count > Rows.Fixed) LoadSubTotals();
            return this;
        }

        /// <summary>Shows the outline tree in this column.</summary>
        public AdaGrid TreeOn(string col)
        {
            // An unknown name sets Tree.Column to -1, so AfterFormat no longer hides grouped
            // columns.
            int c = Cols.IndexOf(col);
            Tree.Column = c;
            Options.TreeCol = col;
            return this;
        }

        /// <summary>On group rows of the level, column colSet shows the value of colGet of the group's first row.</summary>
        public AdaGrid WithShowOnGroup(string colSet, string colGet, int level = 1)
        {
            // Stored by the options keyed on colGet, so a second call with the same colGet
            // replaces the first.
            Options.WithShowOnGroup(colSet, colGet, level);
            return this;
        }

        public void ShowOnGroups(IDictionary<string, GridShowOnGroupOption> items)
        {
            if (items == null) return;
            foreach (var o in items.Values) Options.WithShowOnGroup(o.ColToSet, o.ColToGet, o.Level);
        }

        public void WithSubTotalCols(params string[] cols)
        {
            if (cols == null) return;
            // Every named column becomes a Sum, overriding any aggregate set earlier for it; empty
            // names are skipped.
            foreach (var c in cols) if (!string.IsNullOrEmpty(c)) Options.AggCols[c] = AggregateEnum.Sum;
        }
        public void WithSubTotals(IEnumerable<string> cols) => WithSubTotalCols(cols?.ToArray());
        public void WithAggCols(IDictionary<string, AggregateEnum> aggCols)
        {
            if (aggCols == null) return;
            foreach (var kv in aggCols) Options.AggCols[kv.Key] = kv.Value;
        }

        /// <summary>Sum of a column over the data rows.</summary>
        public double GetSubTotal(string col)
        {
            // Data rows only, so group rows and the server total row are never counted twice;
            // non-numeric cells add 0.
            double s = 0;
            foreach (int r in DataRowIndexes()) s += ToDouble(GetValue(r, col));
            return s;
        }

        /// <summary>Rebuilds the group rows (GroupCols, sorted) and the totals of Options.AggCols, then the group captions.</summary>
        public void LoadSubTotals()
        {
            // The server total row is removed before sorting and grouping so it is not moved or
            // totalled with the data; Clear removes the old group rows.
            ClearServerSummaryFooter();
            Subtotal(AggregateEnum.Clear);
            // Group and aggregate names that are not grid columns are dropped silently, as are
            // None and Clear aggregates.
            var groups = Options.GroupCols.Select(g => Cols.IndexOf(g)).Where(c => c >= 0).ToList();
            var aggs = Options.AggCols.Where(kv => kv.Value != AggregateEnum.None && kv.Value != AggregateEnum.Clear)
                                      .Select(kv => new { Col = Cols.IndexOf(kv.Key), Agg = kv.Value }).Where(a => a.Col >= 0).ToList();
            // A deeper level that no row fills would only repeat the totals row of the level above it.
            while (groups.Count > 1 && DataRowIndexes().All(r => string.IsNullOrEmpty(Convert.ToString(GetData(r, groups[groups.Count - 1])))))
                groups.RemoveAt(groups.Count - 1);
            // The trimming above always keeps at least one level; e.g. groups [MaKho, MaLo] with
            // MaLo empty everywhere keep only MaKho. Without groups the method ends here, skipping
            // AfterFormat.
            if (groups.Count == 0) return;
            BeginUpdate();
            try
            {
                // Sorts on each group column, innermost first, so the outermost group column is
                // sorted last.
                for (int i = groups.Count - 1; i >= 0; i--) Sort(SortFlags.Ascending, groups[i]);
                for (int level = 0; level < groups.Count; level++)
                {
                    // With no aggregate columns a Count subtotal on column -1 still creates the
                    // group rows of each level.
                    if (aggs.Count == 0) Subtotal(AggregateEnum.Count, level, groups[level], -1, null);
                    foreach (var a in aggs) Subtotal(a.Agg, level, groups[level], a.Col, null);
                }
                // Copies a detail value into group rows; a ShowOnGroup Level of 1 matches node
                // level 0, the outermost groups.
                foreach (var o in Options.ShowOnGroup.Values)
                {
                    int set = Cols.IndexOf(o.ColToSet), get = Cols.IndexOf(o.ColToGet);
                    if (set < 0 || get < 0) continue;
                    for (int r = Rows.Fixed; r < Rows.Count; r++)
                    {
                        // Only group rows of the option's level are filled.
                        if (!Rows[r].IsNode || Rows[r].Node.Level != o.Level - 1) continue;
                        // The value comes from the first non-group row below; e.g. a group row at
                        // 5 with an inner group row at 6 and data at 7 takes row 7's value.
                        int first = r + 1; while (first < Rows.Count && Rows[first].IsNode) first++;
                        // A group row with no detail row below it is left unchanged.
                        if (first < Rows.Count) Rows[r][set] = GetData(first, get);
                    }
                }
            }
            finally { EndUpdate(); }
            // Hides grouped columns, merges, colours and turns drawing back on after the rebuild.
            AfterFormat();
        }

        /// <summary>Puts totals computed by the server (first row of summary) in a total row at the bottom.</summary>
        public void ApplyServerSummaryFooter(DataTable summary, IEnumerable<string> columns)
        {
            // Any previous server total row is removed first; a missing summary, empty summary or
            // null column list leaves the grid without one.
            ClearServerSummaryFooter();
            if (summary == null || summary.Rows.Count == 0 || columns == null) return;
            var dr = summary.Rows[0];
            // Added at the bottom, read-only and in the GrandTotal style; IsDataRowIndex then
            // excludes it everywhere.
            summaryRow = Rows.Add();
            summaryRow.AllowEditing = false;
            summaryRow.Style = Styles.GrandTotal;
            foreach (var name in columns)
            {
                int c = Cols.IndexOf(name);
                // Only columns present in both the grid and the summary are filled; DBNull is
                // shown as empty.
                if (c >= 0 && summary.Columns.Contains(name)) SetData(summaryRow.Index, c, dr[name] is DBNull ? null : dr[name], false);
            }
        }

        public void ClearServerSummaryFooter()
        {
            // Nothing to do when no server total row is shown.
            if (summaryRow == null) return;
            // The index is looked up afresh because the row may have moved since it was added; a
            // row already gone gives -1 and is not removed.
            int i = Rows.IndexOf(summaryRow);
            summaryRow = null;
            if (i >= 0) Rows.Remove(i);
        }

        /// <summary>A detail (not group/total) row is current, so the document behind it can be opened.</summary>
        public bool CanDrillDown() => IsDataRowIndex(Row);

        /// <summary>
        /// Out-of-range columns are ignored instead of passed to Sort.
        /// </summary>
        public void ShowSortAt(SortFlags order, int col)
        {
            if (col < 0 || col >= Cols.Count) return;
            Sort(order, col);
        }
        #endregion

        #region Expressions
        /// <summary>True when any of the columns has a formula or a row function.</summary>
        public bool HasExpression(params string[] colNames) => colNames != null && colNames.Any(c => Expr.HasExpressionCol(c) || Expr.HasRowFunc(c));

        /// <summary>
        /// Computes only the named column: grid rows that are not data rows are skipped, and the
        /// DataRow overload skips deleted rows.
        /// </summary>
        public void Eval(int row, string col) { if (IsDataRowIndex(row)) EvalCore(new GridRowAccess(this, row), col); }
        public void Eval(Row row, string col) { if (row != null) Eval(row.Index, col); }
        public void Eval(DataRow row, string col) { if (row != null && row.RowState != DataRowState.Deleted) EvalCore(new DataRowAccess(row), col); }
        /// <summary>
        /// Runs on every table row; deleted rows are skipped by the DataRow overload.
        /// </summary>
        public void Eval(DataTable table, string col) { if (table != null) foreach (DataRow dr in table.Rows) Eval(dr, col); }

        /// <summary>The column changed: recomputes the formula columns that depend on it, dependencies first.</summary>
        public void EvalOn(int row, string col) { if (IsDataRowIndex(row)) EvalOnCore(new GridRowAccess(this, row), col); }
        /// <summary>
        /// Same guards as Eval: non-data grid rows and deleted DataRows are skipped, and the table
        /// overload visits every row.
        /// </summary>
        public void EvalOn(Row row, string col) { if (row != null) EvalOn(row.Index, col); }
        public void EvalOn(DataRow row, string col) { if (row != null && row.RowState != DataRowState.Deleted) EvalOnCore(new DataRowAccess(row), col); }
        public void EvalOn(DataTable table, string col) { if (table != null) foreach (DataRow dr in table.Rows) EvalOn(dr, col); }

        /// <summary>Computes the column itself, then everything that depends on it.</summary>
        public void EvalAll(Row row, string col) { Eval(row, col); EvalOn(row, col); }
        /// <summary>
        /// The column itself first, so its dependents read its new value.
        /// </summary>
        public void EvalAll(int row, string col) { Eval(row, col); EvalOn(row, col); }

        /// <summary>
        /// Breadth-first finds the columns depending on col, then those depending on them; each is
        /// computed once, after the columns it reads among them (two that read each other, as
        /// TienCK and CK, keep the order they were found in).
        /// </summary>
        private void EvalOnCore(IRowAccess row, string col)
        {
            // col is marked done up front, so it is never recomputed itself, even when it appears
            // among its own dependents.
            var done = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { col };
            var queue = new Queue<string>();
            queue.Enqueue(col);
            var order = new List<string>();
            while (queue.Count > 0)
            {
                string changed = queue.Dequeue();
                // Each column found is queued once, so its own dependents are found too; e.g.
                // SoLuong finds ThanhTien, ThanhTien finds TienCK, giving [ThanhTien, TienCK].
                foreach (var c in Expr.GetExprCols(row.Context, changed))
                {
                    if (!done.Add(c)) continue;
                    order.Add(c);
                    queue.Enqueue(c);
                }
            }
            // True when a's cached formula entry reports b; a column never counts as reading
            // itself.
            Func<string, string, bool> reads = (a, b) => a != b && Expr.ExpressionCache.Get(a)?.Contains(b) == true;
            while (order.Count > 0)
            {
                // Takes the first column that reads no other remaining column one-way; e.g.
                // [TienCK, ThanhTien] where TienCK reads ThanhTien computes ThanhTien first. If
                // none qualifies FindIndex gives -1 and Max picks the first, so each pass removes
                // one column and the loop always ends.
                int next = Math.Max(0, order.FindIndex(c => !order.Any(o => reads(c, o) && !reads(o, c))));
                EvalCore(row, order[next]);
                order.RemoveAt(next);
            }
        }

        private void EvalCore(IRowAccess row, string col)
        {
            if (string.IsNullOrEmpty(col)) return;
            // A row function replaces the formula for that column completely.
            if (Expr.HasRowFunc(col)) { Expr.ApplyRowFunc(row.Context, col); return; }
            string expr = Expr.GetExpr(col);
            if (string.IsNullOrEmpty(expr)) return;
            // A formula that cannot be computed leaves the cell unchanged.
            if (TryCompute(expr, row, out double value)) row.Set(col, value);
        }

        /// <summary>
        /// Group 1 is a bracketed name, which may contain spaces; group 2 a bare identifier
        /// starting with a letter or underscore, so number literals are not matched.
        /// </summary>
        private static readonly Regex Identifier = new Regex(@"\[([^\]]+)\]|\b([A-Za-z_][A-Za-z0-9_]*)\b");

        /// <summary>Computes a formula such as SoLuong*DonGia*(1-CK/100): column names become their numeric values.</summary>
        private static bool TryCompute(string expr, IRowAccess row, out double result)
        {
            result = 0;
            // Strips a leading "=", then replaces each name the row has with its value; e.g.
            // SoLuong*DonGia with 2 and 1500.5 becomes "2*1500.5", which computes to 3001. Other
            // identifiers, such as functions or AND, stay for DataTable.Compute.
            string text = Identifier.Replace(expr.TrimStart('='), m =>
            {
                string name = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value;
                // Names the row does not have are left as written, so Compute sees them.
                if (!row.Has(name)) return m.Value;
                // Empty cells become 0; the invariant round-trip format keeps a dot decimal and
                // full precision whatever the current culture.
                return ToDouble(row.Get(name)).ToString("R", CultureInfo.InvariantCulture);
            });
            try
            {
                // A throwaway DataTable used only for its expression engine, with no filter.
                using (var scratch = new DataTable())
                {
                    object v = scratch.Compute(text, string.Empty);
                    // A null or DBNull result means no value, and the cell is left as it was.
                    if (v == null || v is DBNull) return false;
                    result = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                    // NaN and infinity become 0 but still count as success, so the cell is set to
                    // 0.
                    if (double.IsNaN(result) || double.IsInfinity(result)) result = 0;
                    return true;
                }
            }
            catch (Exception ex) { log.Debug("AdaGrid formula '{0}' ({1}): {2}", expr, text, ex.Message); return false; }
        }

        /// <summary>
        /// Lets the same formula code run on a grid row or on a plain DataRow; Context is what Expr
        /// receives for the row.
        /// </summary>
        private interface IRowAccess { bool Has(string col); object Get(string col); void Set(string col, object v); object Context { get; } }
        /// <summary>
        /// Reads and writes through GetValue/SetValue, so grid columns win over table fields.
        /// </summary>
        private sealed class GridRowAccess : IRowAccess
        {
            readonly AdaGrid g; readonly int r;
            public GridRowAccess(AdaGrid g, int r) { this.g = g; this.r = r; }
            /// <summary>
            /// Either a grid column or a field of the bound row counts.
            /// </summary>
            public bool Has(string col) => g.Cols.IndexOf(col) >= 0 || g.GetDataRow(r)?.Table.Columns.Contains(col) == true;
            public object Get(string col) => g.GetValue(r, col);
            public void Set(string col, object v) => g.SetValue(r, col, v);
            /// <summary>
            /// The bound DataRow when there is one, else the boxed grid row index.
            /// </summary>
            public object Context => (object)g.GetDataRow(r) ?? r;
        }
        /// <summary>
        /// Works on the DataRow alone, for rows of a table whether shown or not.
        /// </summary>
        private sealed class DataRowAccess : IRowAccess
        {
            readonly DataRow dr;
            public DataRowAccess(DataRow dr) { this.dr = dr; }
            public bool Has(string col) => dr.Table.Columns.Contains(col);
            public object Get(string col) => dr[col];
            public void Set(string col, object v) { try { dr[col] = v ?? DBNull.Value; } catch (Exception ex) { log.Debug("AdaGrid formula result {0}: {1}", col, ex.Message); } }
            public object Context => dr;
        }
        #endregion

        #region Editing and combo editors
        /// <summary>Selects the cell and starts editing it; row/col 0 mean the current row / first editable column.</summary>
        public void StartEdittingGrid(int row = 0, int col = 0, char k = '\0')
        {
            // A row outside the data area falls back to the cursor row, so the default 0 means the
            // current row when Rows.Fixed is at least 1.
            if (row < Rows.Fixed || row >= Rows.Count) row = Row;
            // A fixed, out-of-range, hidden or read-only column is replaced by the first visible
            // editable scrolling column.
            if (col < Cols.Fixed || col >= Cols.Count || !Cols[col].Visible || !Cols[col].AllowEditing)
            {
                col = -1;
                for (int c = Cols.Fixed; c < Cols.Count; c++) if (Cols[c].Visible && Cols[c].AllowEditing) { col = c; break; }
            }
            // Nothing happens when the cursor is on a header row or no column can be edited.
            if (row < Rows.Fixed || col < 0) return;
            Focus();
            Select(row, col);
            // k is passed on as the key that starts the edit; '\0' passes none.
            StartEditing(row, col, k);
        }

        public void StartEditCol(string col)
        {
            // Works on the current row; unknown columns and header rows are ignored.
            int c = Cols.IndexOf(col);
            if (c < 0 || Row < Rows.Fixed) return;
            Select(Row, c);
            StartEditing(Row, c);
        }

        /// <summary>Edit mode on/off for a document form: editing, adding and deleting rows.</summary>
        public void EnableControl(bool isEnable)
        {
            // Turning editing off first discards any open edit.
            if (!isEnable) FinishEditing(true);
            AllowEditing = isEnable;
            AllowAddNew = isEnable;
            AllowDelete = isEnable;
        }

        /// <summary>
        /// FromCursor searches onward from the cursor as the user types; None turns it off.
        /// </summary>
        public void EnableAutoSearch(bool enable) => AutoSearch = enable ? AutoSearchEnum.FromCursor : AutoSearchEnum.None;

        /// <summary>Registers a lookup (by LookupRegistry key) as the combo editor of a column.</summary>
        public AdaGrid RegisterComboEditor(string colName, string lookupKey, Action<FlatGridComboEditor> setup = null,
                                           Action<DataRow> onSelect = null, Action<FlatGridComboEditor> onStartEdit = null)
        {
            // Blank column names or keys make the call do nothing; the grid is still returned for
            // chaining.
            if (string.IsNullOrWhiteSpace(colName) || string.IsNullOrWhiteSpace(lookupKey)) return this;
            // Replaces any GridCombo already recorded for the column, so FindCombo later resolves
            // the lookup from this key.
            Options.ComboEditors[colName] = new GridCombo { LookupRegistryKey = lookupKey };
            RegisterComboGrid(colName, ed => { ed.Lookup = Sydara.Lookups.LookupRegistry.Create(lookupKey); setup?.Invoke(ed); }, onStartEdit, onSelect);
            return this;
        }

        /// <summary>Registers a lookup class as the combo editor of a column.</summary>
        public AdaGrid RegisterComboEditor(string colName, Type lookupKey, Action<FlatGridComboEditor> setup = null,
                                           Action<DataRow> onSelect = null, Action<FlatGridComboEditor> onStartEdit = null)
        {
            // Same as the string overload, but records and sets the lookup class instead of a
            // registry key.
            if (string.IsNullOrWhiteSpace(colName) || lookupKey == null) return this;
            Options.ComboEditors[colName] = new GridCombo { LookupKey = lookupKey };
            RegisterComboGrid(colName, ed => { ed.LookupKey = lookupKey; setup?.Invoke(ed); }, onStartEdit, onSelect);
            return this;
        }

        /// <summary>Creates (or reuses) the drop-down editor of a column; a pick writes its value into the cell unless onSelect says otherwise.</summary>
        public FlatGridComboEditor RegisterComboGrid(string colName, Action<FlatGridComboEditor> action,
                                                     Action<FlatGridComboEditor> onStartEdit = null, Action<DataRow> onSelect = null)
        {
            // A blank column name returns null.
            if (string.IsNullOrWhiteSpace(colName)) return null;
            // The stored editor is reused unless disposed, so registering again reconfigures the
            // same control.
            if (!comboEditors.TryGetValue(colName, out var editor) || editor.IsDisposed)
            {
                editor = new FlatGridComboEditor { Name = "ada_cbo_" + colName, Visible = false, CurrentAdaGrid = this };
                comboEditors[colName] = editor;
            }
            // A GridCombo entry is created only when the column has none yet.
            if (!Options.ComboEditors.TryGetValue(colName, out var item)) Options.ComboEditors[colName] = item = new GridCombo();
            var ed0 = editor;
            // Default pick handler: writes the picked row's ValueField into EditorText, the open
            // editor's text. It is set before action, so action may replace it.
            editor.OnSelectedItem = dr => EditorText = TalriRo.CoreCols.GetString(ed0.ValueField, dr);
            // The caller's setup runs after the default handler is in place.
            action?.Invoke(editor);
            // An explicit onSelect wins over both the default and anything action set.
            if (onSelect != null) editor.OnSelectedItem = onSelect;
            // Stored even when null, replacing an earlier one.
            comboOnSelect[colName] = onSelect;
            // A null onStartEdit removes any start action already set for the column, so
            // WithStartAction has to come after the last registration.
            Lookups.SetStartAction(colName, onStartEdit);
            int c = Cols.IndexOf(colName);
            // Attached now only when the column exists; OnBeforeEdit looks the editor up by name
            // on every edit anyway.
            if (c >= 0) Cols[c].Editor = editor;
            return editor;
        }

        public FlatGridComboEditor RegisterComboGridSelect(string colName, Action<FlatGridComboEditor> action, Action<DataRow> onSelect)
            => RegisterComboGrid(colName, action, null, onSelect);

        /// <summary>Action run on a combo column's editor each time editing of that column starts.</summary>
        public AdaGrid WithStartAction(string col, Action<FlatGridComboEditor> action) { Lookups.SetStartAction(col, action); return this; }

        public SydaraComboBox FindFormCombo(string cboName) => GridDataExtensions.FindFormCombo(this, cboName);
        public AdaCheckBox FindFormCheckbox(string chkName) => GridDataExtensions.FindFormCheckbox(this, chkName);

        public FlatGridComboEditor WithEditor(string colName, Action<FlatGridComboEditor> action) => RegisterComboGrid(colName, action);

        /// <summary>
        /// Null for a null name, an unregistered column or a disposed editor.
        /// </summary>
        internal FlatGridComboEditor ComboEditorOf(string colName) => colName != null && comboEditors.TryGetValue(colName, out var e) && !e.IsDisposed ? e : null;

        /// <summary>The SydaraComboBox tied to a column (Options.ComboEditors), else the form's combo cbo + name.</summary>
        public SydaraComboBox FindCombo(string name)
        {
            // Looks in three places in turn: the combo recorded in Options.ComboEditors, then the
            // form's combo, then a hidden combo created inside the grid.
            if (string.IsNullOrEmpty(name)) return null;
            // gc is still set by TryGetValue even when it has no combo yet; later steps use it.
            if (Options.ComboEditors.TryGetValue(name, out var gc) && gc.Combo != null) return gc.Combo;
            var form = FindForm();
            if (form == null) return null;
            // Names starting with "cbo" are used as they are; others get the prefix, e.g. MaKho
            // looks for cboMaKho anywhere in the form.
            string target = name.StartsWith("cbo", StringComparison.OrdinalIgnoreCase) ? name : "cbo" + name;
            var cbo = form.Controls.Find(target, true).FirstOrDefault() as SydaraComboBox;
            // A form combo found, an unregistered column, or an entry whose IsLoaded() is false
            // all end here.
            if (cbo != null || gc == null || !gc.IsLoaded()) return cbo;
            // A column with a lookup and no form combo gets its own (hidden, in the grid) with the lookup's list.
            Controls.Add(gc.Combo = new SydaraComboBox { Name = "ada_cbo2_" + name, Visible = false, CurrentGridData = this,
                LookupKey = gc.LookupKey ?? Sydara.Lookups.LookupRegistry.Resolve(gc.LookupRegistryKey) });
            // The data is loaded once when the hidden combo is created; later calls return the
            // stored combo from the first check.
            gc.Combo.LoadData();
            return gc.Combo;
        }

        /// <summary>The item list of the MaBienThe column's combo (null when it has none loaded).</summary>
        public DataTable FindComboMaBienTheData() => ComboEditorOf("MaBienThe")?.DataSource ?? FindCombo("MaBienThe")?.DataSource as DataTable;

        /// <summary>
        /// Chooses the editor for each edit: the combo when the lookup has no key-down hook, or
        /// when this edit was opened by that hook; otherwise null, so the plain text editor is
        /// used.
        /// </summary>
        protected override void OnBeforeEdit(RowColEventArgs e)
        {
            // Base runs first so handlers can cancel; a cancelled edit keeps the previous editor
            // choice.
            base.OnBeforeEdit(e);
            if (e.Cancel || e.Col < 0 || e.Col >= Cols.Count) return;
            var ed = ComboEditorOf(Cols[e.Col].Name);
            // A lookup with a key-down hook opens only when its hook took the key (as in FlatGrid);
            // other edits of the cell use the plain text editor.
            if (ed != null) Cols[e.Col].Editor = ed.Lookup?.OnFlatGridKeyDown == null || keyHookEdit ? ed : null;
            // Cleared on every edit that gets this far, so the flag applies to one edit only.
            keyHookEdit = false;
        }

        /// <summary>
        /// Base runs first; cancelled edits and columns without a combo editor get no combo start.
        /// </summary>
        protected override void OnStartEdit(RowColEventArgs e)
        {
            base.OnStartEdit(e);
            if (e.Cancel || e.Col < 0 || e.Col >= Cols.Count) return;
            string name = Cols[e.Col].Name;
            var ed = ComboEditorOf(name);
            if (ed == null) return;
            // As FlatGrid: the grid's own start action, else the lookup's (the unit list's goods code).
            (Lookups.StartActionOf(name) ?? ed.Lookup?.OnFlatGridStartEdit)?.Invoke(ed);
            // The editor starts on this cell with the cell's current text; startByKeyHook is
            // passed twice as the call requires.
            ed.StartEditAdaGrid(this, e.Row, e.Col, Convert.ToString(GetData(e.Row, e.Col)), startByKeyHook, startByKeyHook);
            // Cleared so the next edit does not inherit it.
            startByKeyHook = false;
        }

        /// <summary>
        /// Base runs first, so a key it already handled is left alone.
        /// </summary>
        protected override void OnKeyPressEdit(KeyPressEditEventArgs e)
        {
            base.OnKeyPressEdit(e);
            // With aaOnlyNumber on, anything other than control characters, digits and + - . , is
            // swallowed; letters and spaces never reach the editor.
            if (aaOnlyNumber && !e.Handled && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar)
                && "+-.,".IndexOf(e.KeyChar) < 0) e.Handled = true;
        }

        /// <summary>
        /// Runs before the base so AfterEdit handlers see the final value.
        /// </summary>
        protected override void OnAfterEdit(RowColEventArgs e)
        {
            // With EmptyAsNull on, an empty string left by the edit is stored as null.
            if (EmptyAsNull && e.Row >= 0 && e.Row < Rows.Count && e.Col >= 0 && e.Col < Cols.Count
                && GetData(e.Row, e.Col) is string s && s.Length == 0) SetData(e.Row, e.Col, null, false);
            // The line formulas depending on the edited column are recomputed before the form's
            // AfterEdit reads the line (the layout's formulas, as FlatGrid does when an edit ends).
            if (e.Col >= 0 && e.Col < Cols.Count) EvalOn(e.Row, Cols[e.Col].Name);
            // Raised last, after formulas were recomputed by EvalOn.
            base.OnAfterEdit(e);
        }

        /// <summary>
        /// Handles a custom row delete and the lookup key hooks before the grid's own key handling.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Only a plain Delete outside editing on a data row, and only when DeleteRowAction is
            // set; the action replaces the default delete and base is not called.
            if (!IsEditing && e.KeyCode == Keys.Delete && e.Modifiers == Keys.None && DeleteRowAction != null && IsDataRowIndex(Row))
            {
                DeleteRowAction();
                e.Handled = true;
                return;
            }
            // Outside editing and without Ctrl or Alt, the current column's combo editor may claim
            // the key.
            var hook = !IsEditing && !e.Control && !e.Alt && Col >= 0 && Col < Cols.Count ? ComboEditorOf(Cols[Col].Name) : null;
            // A hook that returns true has taken the key; returning false falls through to the
            // normal handling.
            if (hook?.Lookup?.OnFlatGridKeyDown != null && hook.Lookup.OnFlatGridKeyDown(hook, e))
            {
                // The key is consumed so neither the grid nor the editor receives it again.
                e.Handled = true; e.SuppressKeyPress = true;
                // Both flags tell OnBeforeEdit and OnStartEdit that this edit came from the hook.
                keyHookEdit = startByKeyHook = true;
                StartEditing(Row, Col);
                // Reset here as well because a cancelled edit returns from OnBeforeEdit before it
                // clears its flag.
                keyHookEdit = startByKeyHook = false;
                return;
            }
            // Base runs for every key not taken above.
            base.OnKeyDown(e);
            // Ctrl+V outside editing raises AfterCopyDataExcel after the base handling, unless it
            // was handled.
            if (!e.Handled && e.Control && e.KeyCode == Keys.V && !IsEditing) AfterCopyDataExcel?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Raised by callers that copied rows into the grid.</summary>
        protected void OnAfterCopyRows() => AfterCopyRows?.Invoke(this, EventArgs.Empty);
        #endregion

        #region Loading overlay and painting
        /// <summary>
        /// Shows a centred message over the grid, creating the label on first use.
        /// </summary>
        public void ShowLoading(string text)
        {
            // The label is made once and kept among the grid's child controls.
            if (loadingLabel == null)
            {
                loadingLabel = new Label { AutoSize = false, TextAlign = ContentAlignment.MiddleCenter, BackColor = Color.FromArgb(240, 240, 240), BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle };
                Controls.Add(loadingLabel);
            }
            loadingLabel.Text = text ?? string.Empty;
            // Width is the client width minus 20, clamped to 120..320, height 36; e.g. 500 wide
            // gives 320, 100 wide gives 120.
            loadingLabel.Size = new Size(Math.Min(Math.Max(120, ClientSize.Width - 20), 320), 36);
            // Centred, never at a negative position; e.g. a label of 120 on a 100-wide grid gives
            // x = max(0, -10) = 0.
            loadingLabel.Location = new Point(Math.Max(0, (ClientSize.Width - loadingLabel.Width) / 2), Math.Max(0, (ClientSize.Height - loadingLabel.Height) / 2));
            loadingLabel.Visible = true;
            loadingLabel.BringToFront();
            // Paints at once, so the text shows even when the caller keeps the UI thread busy
            // right after.
            loadingLabel.Refresh();
        }

        /// <summary>
        /// Only hides the label; it is kept for the next ShowLoading.
        /// </summary>
        public void HideLoading() { if (loadingLabel != null) loadingLabel.Visible = false; }

        /// <summary>
        /// Draws the watermark over the new-row template after the base has painted the grid.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Only with a watermark text, adding allowed and at least one non-fixed row.
            if (string.IsNullOrEmpty(NewRowWatermark) || !AllowAddNew || Rows.Count <= Rows.Fixed) return;
            int last = Rows.Count - 1;
            // Drawn only when the last row is the new-row template.
            if (!Rows[last].IsNew) return;
            // Starts at the first scrolling column; Math.Min keeps the index valid when every
            // column is fixed.
            var rc = GetCellRect(last, Math.Min(Cols.Fixed, Cols.Count - 1));
            // Stretched to the right edge so the hint may run across several columns before it is
            // cut with an ellipsis.
            rc.Width = ClientSize.Width - rc.X;
            TextRenderer.DrawText(e.Graphics, NewRowWatermark, Font, rc, SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
        #endregion

        #region Row binder (items of a document)
        /// <summary>
        /// These wrappers hand document-line work to RowBinder; without a binder they do nothing,
        /// and the returning ones give null or false.
        /// </summary>
        public void BindRow(DataRow drHangHoa, int? rowIndex = null, double? soLuong = null) => RowBinder?.Bind(drHangHoa, rowIndex, soLuong);
        public void BindCKVAT_AfterNewRow(double TyLeVAT = 0, double TyLeCK = 0) => RowBinder?.BindCKVAT_AfterNewRow(TyLeVAT, TyLeCK);
        /// <summary>
        /// False when there is no binder.
        /// </summary>
        public bool CW_GridAfterEdit(string colName) => RowBinder != null && RowBinder.CW_GridAfterEdit(colName);
        public string SetDvt(DataRow rowSrc, string colSrc = "DVT") => RowBinder?.SetDvt(rowSrc, colSrc);
        public void BindDVTCW(int row, DataRow dr, bool mua) => RowBinder?.BindDVTCW(row, dr, mua);
        public void BindGiaVonTamTinh(DateTime denNgay, string fieldSet = "GiaVon", bool khongApLaiGiaVon = false) => RowBinder?.BindGiaVonTamTinh(denNgay, fieldSet, khongApLaiGiaVon);
        public void BindHangHoaItemFields(DataRow drHangHoa, DataRow drItem = null) => RowBinder?.BindHangHoaItemFields(drHangHoa, drItem);
        #endregion

        #region IGridData
        /// <summary>
        /// Other code sees the rows from Rows.Fixed up; RowCount includes non-data rows, so
        /// IsDataRow must filter them.
        /// </summary>
        int IGridData.FirstDataRow => Rows.Fixed;
        /// <summary>
        /// Counts every grid row, including header, group, new and total rows.
        /// </summary>
        int IGridData.RowCount => Rows.Count;
        bool IGridData.IsDataRow(int row) => IsDataRowIndex(row);
        /// <summary>
        /// The bound DataRow, or null for unbound and non-data rows.
        /// </summary>
        object IGridData.GetCalcContext(int row) => GetDataRow(row);
        public bool ContainsCol(string col) => Cols.IndexOf(col) >= 0;
        /// <summary>
        /// Empty when the cursor is outside the columns or the column has no name.
        /// </summary>
        string IGridData.CurrentColName => Col >= 0 && Col < Cols.Count ? Cols[Col].Name ?? string.Empty : string.Empty;
        bool IGridData.AllowEditing => AllowEditing;
        public bool IsColVisible(string col) { int c = Cols.IndexOf(col); return c >= 0 && Cols[c].Visible; }
        public void EvalCell(int row, string column) => Eval(row, column);
        void IGridData.EvalDataRow(DataRow row, string column) => Eval(row, column);
        void IGridData.EvalOnDataRow(DataRow row, string column) => EvalOn(row, column);
        public bool HasDefaultValue(string col) => GetColView(col)?.HasDefaultValue == true;
        /// <summary>
        /// True once any column definition is stored.
        /// </summary>
        bool IGridData.ColumnsLoaded => colViewMap.Count > 0;
        /// <summary>
        /// Just the number of stored definitions, so it changes when definitions are added but not
        /// when one is replaced.
        /// </summary>
        int IGridData.ColumnsVersion => colViewMap.Count;
        IEnumerable<ColView> IGridData.GetColSettings() => colViewMap.Values.ToList();
        #endregion

        /// <summary>
        /// Same as FlatGrid.ExportTemplate: an existing template file is reused and one is
        /// generated from the grid's columns only when missing; then it is opened.
        /// </summary>
        public string ExportTemplate(string template = "Import.xlsx", string title = "Import")
        {
            // The destination path comes from the template file name.
            string dest = ImportExport.ExportUtils.GetDestFile(template);
            // An existing file is reused unchanged; one is generated from the grid's columns only
            // when missing.
            if (!System.IO.File.Exists(dest))
            {
                dest = ImportExport.ExportUtils.GenerateTemplate(this, template, title);
            }
            try
            {
                // Opens the file with the program the shell links to it; a failure is logged.
                System.Diagnostics.Process.Start(dest);
            }
            catch (Exception ex)
            {
                log.Error("ExportTemplate error: {0}", ex.Message);
            }
            // The path is returned even when opening failed.
            return dest;
        }

        /// <summary>The row filter of the bound table's view; empty without a filter.</summary>
        public string FilterDefinition => Table?.DefaultView.RowFilter ?? string.Empty;
    }

    /// <summary>Settings of an AdaGrid: identity columns, layout name, grouping, totals, order, colours, combo editors.</summary>
    public class AdaGridOptions
    {
        /// <summary>
        /// Back-reference used by the methods that act on the grid at once, such as HideColumns,
        /// WithOrder, GroupBy and TreeOn.
        /// </summary>
        private readonly AdaGrid grid;
        internal AdaGridOptions(AdaGrid grid) { this.grid = grid; }

        public string GridName { get; set; }
        public string ColID { get; set; }
        public string ColID2 { get; set; }
        public string OrderBy { get; set; }
        /// <summary>
        /// Ascending unless WithOrder or CopyFrom sets another order.
        /// </summary>
        public GridSortOrder SortOrder { get; set; } = GridSortOrder.Asc;
        public bool MergeAllCell { get; set; }
        /// <summary>Layout read afresh on every SetFormatGrid (GridDefDb reads the database each time, so this is always so here).</summary>
        public bool DisableCache { get; set; }
        /// <summary>Numeric columns without a format get a thousands format (#,##0.##), right aligned.</summary>
        public bool AutoFormatNumCol { get; set; }
        /// <summary>Month columns (T1..T12, Thang1..Thang12) get the caption "Tháng n".</summary>
        public bool AutoFormatMonthCol { get; set; }
        /// <summary>
        /// Name of the grid or table column whose text gives each row's background colour in
        /// ApplyColor.
        /// </summary>
        public string ColColor { get; set; }
        /// <summary>
        /// Recorded by TreeOn only.
        /// </summary>
        internal string TreeCol { get; set; }
        /// <summary>
        /// Column name to aggregate, case-insensitive; None and Clear entries are ignored by
        /// LoadSubTotals and GetSubTotalCols.
        /// </summary>
        public Dictionary<string, AggregateEnum> AggCols { get; } = new Dictionary<string, AggregateEnum>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Re-hidden on every SetFormatGrid and AfterFormat and checked by ApplyColView, so no
        /// layout can show these columns.
        /// </summary>
        public HashSet<string> ColsToHide { get; } = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Order is nesting: the first column is the outermost group; LoadSubTotals drops names
        /// that are not grid columns.
        /// </summary>
        public List<string> GroupCols { get; } = new List<string>();
        /// <summary>
        /// Keyed by the column read from the detail row (ColToGet).
        /// </summary>
        public Dictionary<string, GridShowOnGroupOption> ShowOnGroup { get; } = new Dictionary<string, GridShowOnGroupOption>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Per column the lookup key and, once created, the combo FindCombo returns.
        /// </summary>
        public Dictionary<string, GridCombo> ComboEditors { get; } = new Dictionary<string, GridCombo>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Columns with a Sum total.</summary>
        public List<string> ColsToSum => AggCols.Where(kv => kv.Value == AggregateEnum.Sum).Select(kv => kv.Key).ToList();
        /// <summary>The loaded column definitions.</summary>
        public IEnumerable<ColView> Cols => grid.ColViews.ToList();
        /// <summary>
        /// False when there is no row binder.
        /// </summary>
        public bool HasBindColumn => grid.RowBinder?.HasBindColumn == true;

        /// <summary>
        /// Replaces the group columns, skipping empty names and exact duplicates, e.g. ("MaKho",
        /// "", "MaKho", "MaHH") gives [MaKho, MaHH]; unlike GroupBy it does not regroup the rows.
        /// </summary>
        public AdaGridOptions GroupOns(params string[] cols)
        {
            GroupCols.Clear();
            // List.Contains is case-sensitive, so names differing only in case are both kept.
            if (cols != null) foreach (var c in cols) if (!string.IsNullOrEmpty(c) && !GroupCols.Contains(c)) GroupCols.Add(c);
            return this;
        }
        /// <summary>
        /// Regroups the rows through the grid, unlike GroupOns.
        /// </summary>
        public AdaGridOptions GroupBy(params string[] cols) { grid.GroupBy(cols); return this; }
        public AdaGridOptions TreeOn(string col) { grid.TreeOn(col); return this; }

        /// <summary>
        /// Null arrays and empty names are ignored.
        /// </summary>
        public AdaGridOptions HideColumns(params string[] cols)
        {
            if (cols == null) return this;
            foreach (var c in cols)
            {
                if (string.IsNullOrEmpty(c)) continue;
                // Recorded even when the column does not exist yet, so it is hidden once it
                // appears, at the next SetFormatGrid or AfterFormat.
                ColsToHide.Add(c);
                int i = grid.Cols.IndexOf(c);
                if (i >= 0) grid.Cols[i].Visible = false;
            }
            return this;
        }

        /// <summary>
        /// The order is stored whether or not the column exists.
        /// </summary>
        public AdaGridOptions WithOrder(string orderBy, GridSortOrder sortOrder)
        {
            OrderBy = orderBy; SortOrder = sortOrder;
            int c = grid.Cols.IndexOf(orderBy);
            // Sorts at once when the column exists; any order other than Desc sorts ascending.
            if (c >= 0) grid.Sort(sortOrder == GridSortOrder.Desc ? SortFlags.Descending : SortFlags.Ascending, c);
            return this;
        }

        /// <summary>
        /// Ignored when either name is empty.
        /// </summary>
        public AdaGridOptions WithShowOnGroup(string colSet, string colGet, int level = 1)
        {
            if (!string.IsNullOrEmpty(colSet) && !string.IsNullOrEmpty(colGet))
                ShowOnGroup[colGet] = new GridShowOnGroupOption { ColToSet = colSet, ColToGet = colGet, Level = level };
            return this;
        }

        /// <summary>Applies column definitions given in code (on top of any loaded layout).</summary>
        public AdaGridOptions WithCols(List<ColView> cols) { if (cols != null) grid.ApplyColViews(cols, false); return this; }
        /// <summary>
        /// A null array passes null on, which does nothing.
        /// </summary>
        public AdaGridOptions WithColViews(params ColView[] cols) => WithCols(cols?.ToList());
        public ColView GetCol(string colName) => grid.GetColView(colName);
        public IEnumerable<ColView> GetCols() => grid.ColViews.ToList();
        /// <summary>
        /// Columns without a loaded definition get a bare ColView holding only the name.
        /// </summary>
        public IEnumerable<ColView> GetSubTotalCols() => AggCols.Where(kv => kv.Value != AggregateEnum.None && kv.Value != AggregateEnum.Clear)
                                                                .Select(kv => grid.GetColView(kv.Key) ?? new ColView { ColName = kv.Key }).ToList();
        public bool HasDefaultValue(string col) => grid.HasDefaultValue(col);

        /// <summary>Formula of a column for this grid (gridView names the layout it belongs to).</summary>
        public void ColExpression(string gridView, string colName, string expr)
        {
            // Empty column names are ignored.
            if (string.IsNullOrEmpty(colName)) return;
            // An empty expression removes the column's formula.
            if (string.IsNullOrEmpty(expr)) { grid.Expr.ExpressionCache.Remove(colName); return; }
            // The formula is stored by column name, replacing any earlier one for it.
            grid.Expr.ExpressionCache.AddOrUpdate(colName, new ColExpression { Expression = expr, ExpressionOnCols = new List<string>() });
        }

        /// <summary>A computed column given as code: func(row, col) returns the columns it changed.</summary>
        public GridExpr SystemExpression(string colName, Func<object, string, HashSet<string>> func, params string[] triggerCols)
            => grid.Expr.SystemExpression(colName, func, triggerCols);

        /// <summary>
        /// Merges AggCols, ColsToHide and ShowOnGroup into what is already here, while GroupCols
        /// are replaced; auto-format flags, DisableCache, TreeCol and ComboEditors are not copied.
        /// </summary>
        internal void CopyFrom(AdaGridOptions o)
        {
            GridName = o.GridName; ColID = o.ColID; ColID2 = o.ColID2; OrderBy = o.OrderBy; SortOrder = o.SortOrder;
            MergeAllCell = o.MergeAllCell; ColColor = o.ColColor;
            // Entries already present keep their key but take the source's aggregate.
            foreach (var kv in o.AggCols) AggCols[kv.Key] = kv.Value;
            foreach (var c in o.ColsToHide) ColsToHide.Add(c);
            // Replaces this grid's groups with the source's, using the same skipping as GroupOns.
            GroupOns(o.GroupCols.ToArray());
            foreach (var kv in o.ShowOnGroup) ShowOnGroup[kv.Key] = kv.Value;
        }
    }

    /// <summary>Fluent settings of one column: g.Column("X").Caption("..").Width(80).AllowEdit(false).</summary>
    public class AdaColumnChain
    {
        private readonly AdaGrid grid;
        /// <summary>
        /// Null when the column was not found; every setter then does nothing.
        /// </summary>
        public Column Col { get; }
        internal AdaColumnChain(AdaGrid grid, Column col) { this.grid = grid; Col = col; }

        public bool IsExists => Col != null;
        public bool IsVisible => Col != null && Col.Visible;
        public AdaColumnChain Caption(string title) { if (Col != null) Col.Caption = title; return this; }
        /// <summary>
        /// Widths of 0 or less are ignored.
        /// </summary>
        public AdaColumnChain Width(int width) { if (Col != null && width > 0) Col.Width = width; return this; }
        public bool IsAllowEdit => Col != null && Col.AllowEditing;
        public AdaColumnChain Display(bool visible = true) { if (Col != null) Col.Visible = visible; return this; }
        public AdaColumnChain Visible(bool visible = true) => Display(visible);
        public AdaColumnChain AllowEdit(bool allow = true) { if (Col != null) Col.AllowEditing = allow; return this; }
        public AdaColumnChain Format(string format) { if (Col != null) Col.Format = format; return this; }
        public string Format() => Col?.Format ?? "";
        public AdaColumnChain DataType(Type type) { if (Col != null) Col.DataType = type; return this; }
        /// <summary>
        /// The target index must lie inside the grid's columns.
        /// </summary>
        public AdaColumnChain Move(int index) { if (Col != null && index >= 0 && index < grid.Cols.Count) Col.Move(index); return this; }
        /// <summary>Binds the grid column to another field of the data source (same name by default).</summary>
        public AdaColumnChain Bind(string field = null)
        {
            // Nothing happens on a chain without a column.
            if (Col == null) return this;
            string f = string.IsNullOrEmpty(field) ? Col.Name : field;
            // The column takes the table field's type when the field exists; otherwise its type is
            // kept.
            var t = grid.Table?.Columns[f]?.DataType;
            if (t != null) Col.DataType = t;
            // The field name is stored in UserData; the column's Name stays the same.
            Col.UserData = f;
            return this;
        }
        public AdaColumnChain BindColumn(string field) => Bind(field);
        /// <summary>Ends the chain: applies the changes to the layout.</summary>
        public AdaGrid Build() { grid.Invalidate(); return grid; }
    }

    /// <summary>Start-edit actions of the grid's combo columns (g.Lookups.WithStartAction("MaHuyen", cb => ...)).</summary>
    public class AdaGridLookups
    {
        private readonly AdaGrid grid;
        /// <summary>
        /// Start actions keyed by column name, case-insensitive.
        /// </summary>
        private readonly Dictionary<string, Action<FlatGridComboEditor>> startActions = new Dictionary<string, Action<FlatGridComboEditor>>(StringComparer.OrdinalIgnoreCase);
        internal AdaGridLookups(AdaGrid grid) { this.grid = grid; }

        public AdaGridLookups WithStartAction(string col, Action<FlatGridComboEditor> action) { SetStartAction(col, action); return this; }
        /// <summary>
        /// A null action removes the column's entry; empty names are ignored.
        /// </summary>
        internal void SetStartAction(string col, Action<FlatGridComboEditor> action)
        {
            if (string.IsNullOrEmpty(col)) return;
            if (action == null) startActions.Remove(col); else startActions[col] = action;
        }
        /// <summary>
        /// Null when none is set, so OnStartEdit falls back to the lookup's own start action.
        /// </summary>
        internal Action<FlatGridComboEditor> StartActionOf(string col) => col != null && startActions.TryGetValue(col, out var a) ? a : null;
    }

    /// <summary>Row defaults (Height sets the grid's default row height).</summary>
    public class AdaGridRowTemplate
    {
        private readonly AdaGrid grid;
        internal AdaGridRowTemplate(AdaGrid grid) { this.grid = grid; }
        /// <summary>
        /// Reads and writes Rows.DefaultSize directly; no separate value is kept.
        /// </summary>
        public int Height { get => grid.Rows.DefaultSize; set => grid.Rows.DefaultSize = value; }
    }

    /// <summary>Footer lines under the grid (none are added as rows here).</summary>
    public class AdaGridFooters
    {
        /// <summary>
        /// A plain list of text lines; nothing in this class reads or shows it.
        /// </summary>
        public List<string> Descriptions { get; } = new List<string>();
    }
}

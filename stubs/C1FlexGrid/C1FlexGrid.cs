// Stand-in for C1.Win.C1FlexGrid (outside grid library): the C1FlexGrid control - data, binding,
// selection, sorting, subtotals, tree and saving. Painting, mouse/keys and editing are in
// C1FlexGrid.View.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    [Flags]
    public enum FileFlags { None = 0, IncludeFixedCells = 1, VisibleOnly = 2, SelectedRowsOnly = 4, AsDisplayed = 8, IncludeMergedRanges = 16, SaveMergedRanges = 16, NoFreezing = 32 }
    public enum FileFormatEnum { TextComma, TextTab, TextCustom, Excel, Xml }

    [ToolboxItem(true)]
    public partial class C1FlexGrid : ScrollableControl, ISupportInitialize
    {
        readonly RowCollection _rows;
        readonly ColumnCollection _cols;
        readonly CellStyleCollection _styles;
        readonly GridTree _tree;
        object _dataSource; string _dataMember = "";
        DataView _view; CurrencyManager _cm;
        int _row = -1, _col = -1, _rowSel = -1, _colSel = -1;
        int _redrawLock;
        bool _allowAddNew;

        public C1FlexGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor, true);
            _styles = new CellStyleCollection(this);
            _rows = new RowCollection(this);
            _cols = new ColumnCollection(this);
            _tree = new GridTree(this);
            AutoScroll = true;
            BackColor = SystemColors.Window;
            _rows.Count = 50; _rows.Fixed = 1;
            _cols.Count = 10; _cols.Fixed = 1;
            _row = _rowSel = 1; _col = _colSel = 1;
        }

        // ---------- structure ----------
        public RowCollection Rows => _rows;
        public ColumnCollection Cols => _cols;
        public CellStyleCollection Styles => _styles;
        public GridTree Tree => _tree;

        public void BeginInit() { }
        public void EndInit() { LayoutChanged(); }

        /// <summary>Designer column layout: "count,fixed,...,Columns:index{Key:Value;...}\t...".</summary>
        [Browsable(false)]
        public string ColumnInfo
        {
            get
            {
                var sb = new StringBuilder(); sb.Append(Cols.Count).Append(',').Append(Cols.Fixed).Append(",0,0,0,").Append(Cols.DefaultSize).Append(",Columns:");
                for (int c = 0; c < Cols.Count; c++)
                {
                    var col = Cols[c]; var parts = new List<string>();
                    if (col.Width >= 0) parts.Add("Width:" + col.Width);
                    if (col.Name != null) parts.Add("Name:\"" + col.Name + "\"");
                    if (!string.IsNullOrEmpty(col.Caption)) parts.Add("Caption:\"" + col.Caption + "\"");
                    if (!col.AllowEditing) parts.Add("AllowEditing:False");
                    if (!col.Visible) parts.Add("Visible:False");
                    if (col.Style != null) parts.Add("Style:\"" + col.Style.BuildString() + "\"");
                    if (parts.Count > 0) sb.Append(c).Append('{').Append(string.Join(";", parts)).Append(";}\t");
                }
                return sb.ToString();
            }
            set
            {
                if (string.IsNullOrEmpty(value)) return;
                int k = value.IndexOf("Columns:", StringComparison.Ordinal);
                var head = (k >= 0 ? value.Substring(0, k) : value).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                if (head.Length > 0 && int.TryParse(head[0], out int n)) Cols.Count = n;
                if (head.Length > 1 && int.TryParse(head[1], out int f)) Cols.Fixed = f;
                if (k < 0) return;
                foreach (var entry in value.Substring(k + 8).Split('\t'))
                {
                    int b = entry.IndexOf('{'); if (b <= 0 || !int.TryParse(entry.Substring(0, b), out int ci) || ci >= Cols.Count) continue;
                    var col = Cols[ci];
                    foreach (var kv in SplitInfo(entry.Substring(b + 1).TrimEnd('}')))
                    {
                        string v = kv.Value;
                        switch (kv.Key)
                        {
                            case "Width": if (int.TryParse(v, out int w)) col.Width = w; break;
                            case "Name": col.Name = v; break;
                            case "Caption": col.Caption = v; break;
                            case "AllowEditing": col.AllowEditing = !v.Equals("False", StringComparison.OrdinalIgnoreCase); break;
                            case "AllowDragging": col.AllowDragging = !v.Equals("False", StringComparison.OrdinalIgnoreCase); break;
                            case "AllowSorting": col.AllowSorting = !v.Equals("False", StringComparison.OrdinalIgnoreCase); break;
                            case "Visible": col.Visible = !v.Equals("False", StringComparison.OrdinalIgnoreCase); break;
                            case "Format": col.Format = v; break;
                            case "Style": col.StyleNew.ParseString(v); if (v.Contains("TextAlign:")) col._align = col.Style.TextAlign; break;
                        }
                    }
                }
            }
        }

        static IEnumerable<KeyValuePair<string, string>> SplitInfo(string s)
        {
            int i = 0;
            while (i < s.Length)
            {
                int c = s.IndexOf(':', i); if (c < 0) yield break;
                string key = s.Substring(i, c - i).Trim(); i = c + 1; string val;
                if (i < s.Length && s[i] == '"') { int e = s.IndexOf('"', i + 1); if (e < 0) e = s.Length; val = s.Substring(i + 1, e - i - 1); i = e + 1; if (i < s.Length && s[i] == ';') i++; }
                else { int e = s.IndexOf(';', i); if (e < 0) e = s.Length; val = s.Substring(i, e - i); i = e + 1; }
                yield return new KeyValuePair<string, string>(key, val);
            }
        }

        [Browsable(false)]
        public string StyleInfo { get => Styles.BuildString(); set => Styles.ParseString(value); }

        // ---------- cell data ----------
        public object this[int row, int col] { get => GetData(row, col); set => SetData(row, col, value); }
        public object this[int row, string colName] { get => GetData(row, colName); set => SetData(row, colName, value); }

        int ColIndex(string name) { int c = Cols.IndexOf(name); if (c < 0) throw new ArgumentException("Column not found: " + name); return c; }

        public object GetData(int row, string colName) => GetData(row, ColIndex(colName));
        public object GetData(int row, int col)
        {
            var r = Rows[row]; var c = Cols[col];
            if (row == 0 && Rows.Fixed > 0 && !r.Cells.ContainsKey(c)) return c.Caption;
            if (c.BoundName != null && r.DataSource is DataRowView drv && !r.IsSubtotalRow)
            {
                if (drv.Row.RowState == DataRowState.Detached && drv.DataView != null && !drv.IsNew) return null;
                var v = drv.Row.RowState == DataRowState.Deleted ? null : drv[c.BoundName];
                return v is DBNull ? null : v;
            }
            return r.Cells.TryGetValue(c, out var o) ? o : null;
        }

        public bool SetData(int row, string colName, object value) => SetData(row, ColIndex(colName), value, true);
        public bool SetData(int row, int col, object value) => SetData(row, col, value, true);
        public bool SetData(int row, string colName, object value, bool coerce) => SetData(row, ColIndex(colName), value, coerce);
        public bool SetData(int row, int col, object value, bool coerce)
        {
            var r = Rows[row]; var c = Cols[col];
            if (value is DBNull) value = null;
            var type = c.DataType;
            if (coerce && value != null && type != null && row >= Rows.Fixed && !r.IsSubtotalRow)
            {
                if (!TryConvert(value, type, out value)) return false;
            }
            if (row == 0 && Rows.Fixed > 0) { c.Caption = Convert.ToString(value); Invalidate(); return true; }
            if (r.IsNewTemplate) CommitNewRow(r);
            if (c.BoundName != null && r.DataSource is DataRowView drv && !r.IsSubtotalRow)
            {
                object old = drv[c.BoundName];
                if (Equals(old is DBNull ? null : old, value)) return true;
                _inWrite++;
                try
                {
                    var dc = drv.Row.Table.Columns[c.BoundName];
                    object v = value ?? DBNull.Value;
                    if (value != null && dc.DataType != value.GetType()) TryConvert(value, dc.DataType, out v);
                    drv.Row[c.BoundName] = v ?? DBNull.Value;
                }
                finally { _inWrite--; }
            }
            else
            {
                if (r.Cells.TryGetValue(c, out var old) && Equals(old, value)) return true;
                if (value == null) r.Cells.Remove(c); else r.Cells[c] = value;
            }
            if (_redrawLock == 0) Invalidate();
            OnCellChanged(new RowColEventArgs(row, col));
            return true;
        }
        int _inWrite;

        internal static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (value == null || type == null || type.IsInstanceOfType(value)) return true;
            var t = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (value is string s)
                {
                    if (s.Length == 0) { result = null; return true; }
                    if (t == typeof(DateTime)) { result = DateTime.Parse(s, CultureInfo.CurrentCulture); return true; }
                    if (t == typeof(bool)) { result = s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase); return true; }
                    if (t.IsPrimitive || t == typeof(decimal))
                    {
                        result = Convert.ChangeType(double.Parse(s, NumberStyles.Any, CultureInfo.CurrentCulture), t, CultureInfo.CurrentCulture);
                        return true;
                    }
                }
                if (t == typeof(string)) { result = Convert.ToString(value, CultureInfo.CurrentCulture); return true; }
                result = Convert.ChangeType(value, t, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception) { return false; }
        }

        public string GetDataDisplay(int row, string colName) => GetDataDisplay(row, ColIndex(colName));
        public string GetDataDisplay(int row, int col)
        {
            var v = GetData(row, col);
            var c = Cols[col];
            if (c.DataMap != null && v != null && c.DataMap.Contains(v)) return Convert.ToString(c.DataMap[v]);
            var st = GetCellStyleDisplay(row, col);
            if (row >= Rows.Fixed && !string.IsNullOrEmpty(c.Format) && v is IFormattable f)
            {
                try { return f.ToString(c.Format, CultureInfo.CurrentCulture); } catch (FormatException) { }
            }
            return st.GetDisplayText(v);
        }

        public CellRange GetCellRange(int row, int col) => new CellRange(this, row, col, row, col);
        public CellRange GetCellRange(int row1, int col1, int row2, int col2) => new CellRange(this, row1, col1, row2, col2);

        public CellStyle GetCellStyle(int row, int col) => Rows[row].CellStyles.TryGetValue(Cols[col], out var s) ? s : null;
        public CellStyle GetCellStyle(int row, string colName) => GetCellStyle(row, ColIndex(colName));
        public void SetCellStyle(int row, int col, CellStyle style)
        {
            var r = Rows[row];
            if (style == null) r.CellStyles.Remove(Cols[col]); else r.CellStyles[Cols[col]] = style;
            Invalidate();
        }
        public void SetCellStyle(int row, int col, string styleName) => SetCellStyle(row, col, Styles[styleName]);
        public void SetCellStyle(int row, string colName, CellStyle style) => SetCellStyle(row, ColIndex(colName), style);
        public void SetCellStyle(int row, string colName, string styleName) => SetCellStyle(row, ColIndex(colName), Styles[styleName]);

        /// <summary>The style a cell is painted with: cell style, else row, else column, else the built-in style of its kind.</summary>
        public CellStyle GetCellStyleDisplay(int row, int col)
        {
            var r = Rows[row]; var c = Cols[col];
            bool fixedCell = row < Rows.Fixed || col < Cols.Fixed;
            CellStyle s = null;
            if (r.CellStyles.TryGetValue(c, out var cs)) s = cs;
            else if (r.Style != null) s = r.Style;
            else if (r.IsSubtotalRow && r._node != null) s = Styles[CellStyleEnum.Subtotal0 + Math.Min(5, Math.Max(0, r._node.Level))];
            else if (!fixedCell && c.Style != null) s = c.Style;
            else if (r.IsNewTemplate) s = Styles.NewRow;
            if (s == null) s = fixedCell ? Styles.Fixed : (row < Rows.Fixed + Rows.Frozen || col < Cols.Fixed + Cols.Frozen) && Rows.Frozen + Cols.Frozen > 0 ? Styles.Frozen : Styles.Normal;
            if (!fixedCell && (c.HasOwnAlign || !string.IsNullOrEmpty(c.Format)) && (s == Styles.Normal || s == Styles.Frozen))
            {
                // Owned only once set up: setting a property of an owned style invalidates the grid.
                var t = new CellStyle(null, null, s);
                if (c.HasOwnAlign) t.TextAlign = c.TextAlign;
                if (!string.IsNullOrEmpty(c.Format)) t.Format = c.Format;
                t.Owner = Styles;
                s = t;
            }
            else if (fixedCell && row < Rows.Fixed && col >= Cols.Fixed && s == Styles.Fixed && c.TextAlignFixed != TextAlignEnum.CenterCenter)
            {
                s = new CellStyle(null, null, s) { TextAlign = c.TextAlignFixed, Owner = Styles };
            }
            return s;
        }

        public Rectangle GetCellRect(int row, int col) => GetCellRect(row, col, false);
        public Rectangle GetCellRect(int row, int col, bool show)
        {
            if (show) ShowCell(row, col);
            EnsureLayout();
            var y = RowTop(row); var x = ColLeft(col);
            var off = ScrollOffset;
            if (row >= Rows.Fixed + Rows.Frozen) y -= off.Y;
            if (col >= Cols.Fixed + Cols.Frozen) x -= off.X;
            return new Rectangle(x, y, Cols[col].Visible ? Cols[col].WidthDisplay : 0, RowVisible(row) ? Rows[row].HeightDisplay : 0);
        }

        public void Clear() => Clear(ClearFlags.All);
        public void Clear(ClearFlags flags)
        {
            foreach (var r in Rows) { if ((flags & ClearFlags.Content) != 0) r.Cells.Clear(); if ((flags & ClearFlags.Style) != 0) r.CellStyles.Clear(); }
            Invalidate();
        }
        public void Clear(ClearFlags flags, int row, int col) => GetCellRange(row, col).Clear(flags);
        public void Clear(ClearFlags flags, CellRange rg) => rg.Clear(flags);

        /// <summary>Adds a row and fills it from a tab-separated string, starting at column 0.</summary>
        public Row AddItem(string item) => AddItem(item, Rows.Count - (AllowAddNew && Rows.Count > Rows.Fixed && Rows[Rows.Count - 1].IsNewTemplate ? 1 : 0));
        public Row AddItem(string item, int index)
        {
            Row r;
            if (_view != null) { _inWrite++; try { var drv = _view.AddNew(); drv.EndEdit(); BuildRows(); r = Rows[RowOfRecord(drv)]; } finally { _inWrite--; } }
            else r = Rows.Insert(index);
            var parts = (item ?? "").Split('\t');
            for (int c = 0; c < parts.Length && c < Cols.Count; c++) if (parts[c].Length > 0) SetData(r.Index, c, parts[c]);
            return r;
        }
        /// <summary>Removes a row (deleting its record when the grid is bound).</summary>
        public void RemoveItem(int index)
        {
            if (index < Rows.Fixed || index >= Rows.Count || Rows[index].IsNewTemplate) return;
            if (Rows[index].DataSource is DataRowView drv && !Rows[index].IsSubtotalRow) drv.Delete(); else Rows.Remove(index);
        }
        public void RemoveItem() => RemoveItem(Rows.Count - 1);

        // ---------- clipboard text ----------
        [Browsable(false)]
        public string Clip { get => GetClip(Selection); set => SetClip(Selection, value); }

        internal string GetClip(CellRange rg)
        {
            var sb = new StringBuilder();
            for (int r = rg.TopRow; r <= rg.BottomRow; r++)
            {
                if (!Rows[r].Visible) continue;
                var cells = new List<string>();
                for (int c = rg.LeftCol; c <= rg.RightCol; c++) if (Cols[c].Visible) cells.Add(GetDataDisplay(r, c));
                sb.Append(string.Join("\t", cells));
                if (r < rg.BottomRow) sb.Append("\r\n");
            }
            return sb.ToString();
        }

        internal void SetClip(CellRange rg, string text)
        {
            var lines = (text ?? "").Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length && rg.TopRow + i < Rows.Count; i++)
            {
                if (i == lines.Length - 1 && lines[i].Length == 0 && i > 0) break;
                var cells = lines[i].Split('\t');
                for (int j = 0; j < cells.Length && rg.LeftCol + j < Cols.Count; j++) SetData(rg.TopRow + i, rg.LeftCol + j, cells[j]);
            }
        }

        // ---------- binding ----------
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get => _dataSource;
            set { _dataSource = value; Bind(); }
        }
        public string DataMember { get => _dataMember; set { _dataMember = value ?? ""; Bind(); } }
        public bool AutoGenerateColumns { get; set; } = true;
        /// <summary>
        /// In this stub the value is only stored, and no column is ever sized from it. In
        /// C1FlexGrid, when this is on, columns are sized to their content as data is loaded.
        /// </summary>
        public bool AutoResize { get; set; }

        internal DataView View => _view;

        internal DataRowView[] BoundRecords() => _view == null ? new DataRowView[0] : _view.Cast<DataRowView>().ToArray();

        void Bind()
        {
            FinishEditing(true);
            if (_view != null) _view.ListChanged -= View_ListChanged;
            if (_cm != null) _cm.PositionChanged -= Cm_PositionChanged;
            _view = null; _cm = null;
            object src = _dataSource;
            if (src is BindingSource bs) { if (BindingContext != null) _cm = (CurrencyManager)BindingContext[bs]; src = bs.List; }
            if (src is DataSet ds) src = string.IsNullOrEmpty(_dataMember) ? (ds.Tables.Count > 0 ? ds.Tables[0] : null) : ds.Tables[_dataMember];
            if (src is DataTable dt) src = dt.DefaultView;
            if (src is DataView dv) _view = dv;
            else if (src is IListSource ls && ls.GetList() is DataView dv2) _view = dv2;
            // Only sources that lead to a DataView (a DataView, a DataTable, a table of a DataSet,
            // or a BindingSource or IListSource over one) get bound in this stub; any other
            // source, such as a plain list of objects, leaves the grid unbound. C1FlexGrid also
            // binds to IList and IBindingList sources through their properties.
            if (_view == null)
            {
                foreach (var c in Cols) c.BoundName = null;
                foreach (var r in Rows) r.DataSource = null;
                if (_dataSource == null) { Rows.Count = Rows.Fixed + (AllowAddNew ? 1 : 0); MarkTemplate(); }
                LayoutChanged();
                return;
            }
            _view.ListChanged += View_ListChanged;
            if (_cm != null) _cm.PositionChanged += Cm_PositionChanged;
            BuildColumns();
            BuildRows();
            OnAfterDataRefresh(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        void Cm_PositionChanged(object sender, EventArgs e) { if (_cm.Position >= 0) { int r = RowOfRecord(_cm.Current as DataRowView); if (r >= 0 && r != Row) Select(r, Col); } }

        void BuildColumns()
        {
            var table = _view.Table;
            if (AutoGenerateColumns)
            {
                var keep = Cols.List.Take(Cols.Fixed).ToList();
                Cols.List.Clear(); Cols.List.AddRange(keep);
                foreach (DataColumn dc in table.Columns)
                {
                    var c = new Column(this) { Name = dc.ColumnName, Caption = string.IsNullOrEmpty(dc.Caption) ? dc.ColumnName : dc.Caption, DataType = dc.DataType, BoundName = dc.ColumnName };
                    if (dc.ReadOnly) c.AllowEditing = false;
                    if (IsNumeric(dc.DataType)) c.TextAlign = TextAlignEnum.RightCenter;
                    Cols.List.Add(c);
                }
                Cols.Changed();
            }
            else
            {
                foreach (var c in Cols) { c.BoundName = c.Name != null && table.Columns.Contains(c.Name) ? c.Name : null; if (c.BoundName != null && c.DataType == null) c.DataType = table.Columns[c.Name].DataType; }
            }
        }

        internal static bool IsNumeric(Type t) { t = Nullable.GetUnderlyingType(t) ?? t; return t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(decimal) || t == typeof(double) || t == typeof(float) || t == typeof(byte); }

        void BuildRows()
        {
            int oldRow = Row, oldCol = Col;
            var existing = new Dictionary<DataRow, Row>();
            foreach (var r in Rows) if (r.DataSource is DataRowView v && !r.IsSubtotalRow && !existing.ContainsKey(v.Row)) existing[v.Row] = r;
            var fixedRows = Rows.List.Take(Rows.Fixed).ToList();
            Rows.List.Clear(); Rows.List.AddRange(fixedRows);
            foreach (DataRowView drv in _view)
            {
                if (!existing.TryGetValue(drv.Row, out var r)) r = new Row(this);
                r.DataSource = drv; r.IsSubtotalRow = false; r.IsNewTemplate = false; r._node = null;
                Rows.List.Add(r);
            }
            if (AllowAddNew) Rows.List.Add(new Row(this) { IsNewTemplate = true });
            Rows.Changed();
            _row = Math.Min(Math.Max(oldRow, Rows.Fixed), Rows.Count - 1); _rowSel = _row;
            _col = Math.Min(Math.Max(oldCol, Cols.Fixed), Cols.Count - 1); _colSel = _col;
            if (Rows.Count <= Rows.Fixed) _row = _rowSel = -1;
        }

        void View_ListChanged(object sender, ListChangedEventArgs e)
        {
            // A change made on another thread (a save's AcceptChanges in its background task resets the view)
            // rebuilds the rows on the grid's own thread, never in the middle of a paint.
            if (IsHandleCreated && InvokeRequired) { BeginInvoke((Action)(() => { if (sender == _view) View_ListChanged(sender, e); })); return; }
            if (e.ListChangedType == ListChangedType.ItemChanged) { Invalidate(); return; }
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                BuildColumns();
            if (_editing && _inWrite == 0) FinishEditing(true);
            BuildRows();
            if (_inWrite == 0) OnAfterDataRefresh(e);
        }

        int RowOfRecord(DataRowView v) { if (v == null) return -1; for (int r = Rows.Fixed; r < Rows.Count; r++) if (Rows[r].DataSource is DataRowView x && x.Row == v.Row) return r; return -1; }

        void MarkTemplate()
        {
            foreach (var r in Rows) r.IsNewTemplate = false;
            if (AllowAddNew && Rows.Count > Rows.Fixed) Rows[Rows.Count - 1].IsNewTemplate = true;
        }

        public bool AllowAddNew
        {
            get => _allowAddNew;
            set
            {
                if (_allowAddNew == value) return;
                _allowAddNew = value;
                if (value) Rows.Insert(Rows.Count).IsNewTemplate = true;
                else if (Rows.Count > Rows.Fixed && Rows[Rows.Count - 1].IsNewTemplate) Rows.Remove(Rows.Count - 1);
            }
        }
        public bool AllowDelete { get; set; }

        /// <summary>Turns the new-row template into a real row (a new record when bound) and adds a new template.</summary>
        void CommitNewRow(Row r)
        {
            int index = r.Index;
            r.IsNewTemplate = false;
            if (_view != null)
            {
                _inWrite++;
                try
                {
                    var drv = _view.AddNew(); drv.EndEdit();
                    r.DataSource = drv;
                    BuildRows();
                    index = RowOfRecord(drv);
                }
                finally { _inWrite--; }
            }
            else Rows.Insert(Rows.Count).IsNewTemplate = true;
            OnAfterAddRow(new RowColEventArgs(index, Col));
        }

        // ---------- selection ----------
        [Browsable(false)] public int Row { get => _row; set => Select(value, _col); }
        [Browsable(false)] public int Col { get => _col; set => Select(_row, value); }
        [Browsable(false)] public int RowSel { get => _rowSel; set => Select(_row, _col, value, _colSel); }
        [Browsable(false)] public int ColSel { get => _colSel; set => Select(_row, _col, _rowSel, value); }
        [Browsable(false)] public CellRange Selection => ExpandSelection(new CellRange(this, _row, _col, _rowSel, _colSel));
        [Browsable(false)] public CellRange CursorCell => new CellRange(this, _row, _col, _row, _col);
        public SelectionModeEnum SelectionMode { get; set; } = SelectionModeEnum.Default;

        CellRange ExpandSelection(CellRange rg)
        {
            switch (SelectionMode)
            {
                case SelectionModeEnum.Row: case SelectionModeEnum.RowRange: case SelectionModeEnum.ListBox:
                    rg.c1 = Cols.Fixed; rg.c2 = Cols.Count - 1; if (SelectionMode == SelectionModeEnum.Row) rg.r2 = rg.r1; break;
                case SelectionModeEnum.Column: case SelectionModeEnum.ColumnRange:
                    rg.r1 = Rows.Fixed; rg.r2 = Rows.Count - 1; break;
                case SelectionModeEnum.Cell: rg.r2 = rg.r1; rg.c2 = rg.c1; break;
            }
            return rg;
        }

        public void Select(int row, int col) => Select(row, col, row, col, true);
        public void Select(int row, int col, bool show) => Select(row, col, row, col, show);
        public void Select(int row, int col, int rowSel, int colSel) => Select(row, col, rowSel, colSel, true);
        public void Select(CellRange rg) => Select(rg.r1, rg.c1, rg.r2, rg.c2, true);
        public void Select(CellRange rg, bool show) => Select(rg.r1, rg.c1, rg.r2, rg.c2, show);
        public void Select(int row, int col, int rowSel, int colSel, bool show)
        {
            row = Clamp(row, Rows.Count); rowSel = Clamp(rowSel, Rows.Count); col = Clamp(col, Cols.Count); colSel = Clamp(colSel, Cols.Count);
            if (row == _row && col == _col && rowSel == _rowSel && colSel == _colSel) { if (show && row >= 0 && col >= 0) ShowCell(row, col); return; }
            var oldRange = Selection;
            var newRange = ExpandSelection(new CellRange(this, row, col, rowSel, colSel));
            bool cellChange = row != _row || col != _col;
            if (cellChange)
            {
                if (_editing && !FinishEditing(false)) return;
                var e = new RangeEventArgs(new CellRange(this, _row, _col, _row, _col), new CellRange(this, row, col, row, col));
                OnBeforeRowColChange(e); if (e.Cancel) return;
            }
            var se = new RangeEventArgs(oldRange, newRange);
            OnBeforeSelChange(se); if (se.Cancel) return;
            if (cellChange) OnLeaveCell(EventArgs.Empty);
            int oldRow = _row;
            _row = row; _col = col; _rowSel = rowSel; _colSel = colSel;
            if (cellChange && _cm != null && row >= Rows.Fixed && Rows[row].DataSource is DataRowView drv)
            {
                int i = Array.IndexOf(BoundRecords(), drv); if (i >= 0 && i < _cm.Count && _cm.Position != i) _cm.Position = i;
            }
            if (show && row >= 0 && col >= 0) ShowCell(row, col);
            Invalidate();
            if (cellChange)
            {
                OnRowColChange(EventArgs.Empty);
                OnAfterRowColChange(new RangeEventArgs(new CellRange(this, oldRow, col, oldRow, col), new CellRange(this, row, col, row, col)));
                OnEnterCell(EventArgs.Empty);
            }
            OnSelChange(EventArgs.Empty);
            OnAfterSelChange(new RangeEventArgs(oldRange, newRange));
        }

        static int Clamp(int v, int count) => count == 0 ? -1 : Math.Min(Math.Max(v, -1), count - 1);

        internal void ClampSelection()
        {
            if (Rows == null || Cols == null) return;
            int r = _row >= Rows.Count ? Rows.Count - 1 : _row, c = _col >= Cols.Count ? Cols.Count - 1 : _col;
            if (r < Rows.Fixed) r = Rows.Count > Rows.Fixed ? (_row < 0 ? -1 : Rows.Fixed) : -1;
            if (c < Cols.Fixed) c = Cols.Count > Cols.Fixed ? Cols.Fixed : -1;
            _row = r; _col = c;
            _rowSel = Math.Min(_rowSel, Rows.Count - 1); _colSel = Math.Min(_colSel, Cols.Count - 1);
            if (_rowSel < 0 || _row < 0) _rowSel = _row; if (_colSel < 0 || _col < 0) _colSel = _col;
        }

        // ---------- sorting ----------
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        public ShowSortPositionEnum ShowSortPosition { get; set; }
        [Browsable(false)] public int SortColumnIndex { get; private set; } = -1;
        [Browsable(false)] public Column SortColumn => SortColumnIndex >= 0 && SortColumnIndex < Cols.Count ? Cols[SortColumnIndex] : null;

        public void Sort(SortFlags order, int col) => Sort(order, col, col);
        public void Sort(SortFlags order, string colName) => Sort(order, ColIndex(colName));
        public void Sort(SortFlags order, int col1, int col2)
        {
            FinishEditing(true);
            foreach (var c in Cols) c.Sort = SortFlags.None;
            for (int c = Math.Min(col1, col2); c <= Math.Max(col1, col2); c++) Cols[c].Sort = order;
            SortColumnIndex = col1;
            bool desc = (order & SortFlags.Descending) != 0;
            if (_view != null && Cols[col1].BoundName != null)
            {
                var keys = new List<string>();
                for (int c = Math.Min(col1, col2); c <= Math.Max(col1, col2); c++) if (Cols[c].BoundName != null) keys.Add("[" + Cols[c].BoundName + "]" + (desc ? " DESC" : " ASC"));
                _view.Sort = string.Join(",", keys);
                return;
            }
            int first = Rows.Fixed, last = Rows.Count - 1;
            if (last >= first && Rows[last].IsNewTemplate) last--;
            if (last <= first) { Invalidate(); return; }
            bool asDisplayed = (order & SortFlags.AsDisplayed) != 0, ignoreCase = (order & SortFlags.IgnoreCase) != 0;
            var items = Rows.List.GetRange(first, last - first + 1);
            var keyed = items.Select((r, i) => new { r, i, k = Enumerable.Range(Math.Min(col1, col2), Math.Abs(col2 - col1) + 1).Select(c => asDisplayed ? GetDataDisplay(first + i, c) : GetData(first + i, c)).ToArray() }).ToList();
            keyed.Sort((a, b) =>
            {
                for (int j = 0; j < a.k.Length; j++) { int cmp = CompareValues(a.k[j], b.k[j], ignoreCase); if (cmp != 0) return desc ? -cmp : cmp; }
                return a.i.CompareTo(b.i);
            });
            for (int i = 0; i < keyed.Count; i++) Rows.List[first + i] = keyed[i].r;
            Rows.Changed();
        }

        internal static int CompareValues(object a, object b, bool ignoreCase)
        {
            if (a == null || a is DBNull) return b == null || b is DBNull ? 0 : -1;
            if (b == null || b is DBNull) return 1;
            if (a is string sa && b is string sb) return string.Compare(sa, sb, ignoreCase, CultureInfo.CurrentCulture);
            if (a.GetType() == b.GetType() && a is IComparable ca) return ca.CompareTo(b);
            if (a is IConvertible && b is IConvertible && IsNumeric(a.GetType()) && IsNumeric(b.GetType())) return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            return string.Compare(a.ToString(), b.ToString(), ignoreCase, CultureInfo.CurrentCulture);
        }

        // ---------- subtotals and aggregates ----------
        public SubtotalPositionEnum SubtotalPosition { get; set; } = SubtotalPositionEnum.AboveData;

        public void Subtotal(AggregateEnum function) { if (function == AggregateEnum.Clear) ClearSubtotals(); }
        public void Subtotal(AggregateEnum function, int level, int groupOn, int totalOn) => Subtotal(function, level, groupOn, groupOn, totalOn, null);
        public void Subtotal(AggregateEnum function, int level, int groupOn, int totalOn, string caption) => Subtotal(function, level, groupOn, groupOn, totalOn, caption);
        public void Subtotal(AggregateEnum function, int level, string groupOn, string totalOn) => Subtotal(function, level, groupOn, totalOn, null);
        public void Subtotal(AggregateEnum function, int level, string groupOn, string totalOn, string caption)
            => Subtotal(function, level, string.IsNullOrEmpty(groupOn) ? -1 : ColIndex(groupOn), totalOn == null ? -1 : ColIndex(totalOn), caption);
        public void Subtotal(AggregateEnum function, int level, string groupFrom, string groupTo, string totalOn, string caption)
            => Subtotal(function, level, ColIndex(groupFrom), ColIndex(groupTo), totalOn == null ? -1 : ColIndex(totalOn), caption);

        /// <summary>Inserts (or reuses) a node row for each group of equal values in columns groupFrom..groupTo and writes the aggregate of totalOn into it.</summary>
        public void Subtotal(AggregateEnum function, int level, int groupFrom, int groupTo, int totalOn, string caption)
        {
            if (function == AggregateEnum.Clear) { ClearSubtotals(); return; }
            FinishEditing(true);
            _redrawLock++;
            try
            {
                bool below = SubtotalPosition == SubtotalPositionEnum.BelowData;
                int r = Rows.Fixed;
                while (r < Rows.Count)
                {
                    if (Rows[r].IsNewTemplate) break;
                    if (Rows[r].IsSubtotalRow && Rows[r]._node.Level <= level) { r++; continue; }
                    // group [start, end): rows with the same key, stopping at a subtotal of a level <= this one
                    int start = r;
                    if (Rows[start].IsSubtotalRow) { r++; continue; }
                    string key = GroupKey(start, groupFrom, groupTo);
                    int end = start + 1;
                    while (end < Rows.Count && !Rows[end].IsNewTemplate && !(Rows[end].IsSubtotalRow && Rows[end]._node.Level <= level) && (Rows[end].IsSubtotalRow || GroupKey(end, groupFrom, groupTo) == key)) end++;
                    while (end > start && Rows[end - 1].IsSubtotalRow && Rows[end - 1]._node.Level > level && below) end--;
                    Row node = null;
                    int pos = below ? end : start - 1;
                    if (pos >= Rows.Fixed && pos < Rows.Count && Rows[pos].IsSubtotalRow && Rows[pos]._node.Level == level) node = Rows[pos];
                    if (node == null)
                    {
                        int at = below ? end : start;
                        node = Rows.Insert(at); node._node = new Node(node, level); node.IsSubtotalRow = true;
                        if (!below) { start++; end++; }
                        var groupValue = groupFrom >= 0 ? GetDataDisplay(below ? start : start, groupFrom) : "";
                        string text = caption == null ? groupValue : caption.Contains("{0}") ? string.Format(caption, groupValue) : caption;
                        int tc = groupFrom >= 0 ? groupFrom : Math.Max(Cols.Fixed, Tree.Column);
                        if (tc >= 0 && tc < Cols.Count) node.Cells[Cols[tc]] = text;
                        if (groupFrom < 0 && caption != null && tc < Cols.Count) node.Cells[Cols[tc]] = caption;
                    }
                    if (totalOn >= 0 && function != AggregateEnum.None)
                    {
                        var rg = below ? GetCellRange(start, totalOn, end - 1, totalOn) : GetCellRange(node.Index + 1, totalOn, end - 1, totalOn);
                        node.Cells[Cols[totalOn]] = Aggregate(function, rg);
                    }
                    r = (below ? node.Index : end) + 1;
                    if (!below) r = end;
                }
            }
            finally { _redrawLock--; }
            Rows.Changed();
        }

        string GroupKey(int row, int from, int to)
        {
            if (from < 0) return "";
            var sb = new StringBuilder();
            for (int c = Math.Min(from, to); c <= Math.Max(from, to); c++) sb.Append(Convert.ToString(GetData(row, c))).Append('\u0001');
            return sb.ToString();
        }

        void ClearSubtotals()
        {
            for (int r = Rows.Count - 1; r >= Rows.Fixed; r--) if (Rows[r].IsSubtotalRow) Rows.List.RemoveAt(r);
            Rows.Changed(); ClampSelection();
        }

        public double Aggregate(AggregateEnum function) => Aggregate(function, Selection);
        public double Aggregate(AggregateEnum function, int row1, int col1, int row2, int col2) => Aggregate(function, GetCellRange(row1, col1, row2, col2));
        /// <summary>Aggregates the numeric values of the range; subtotal rows are left out.</summary>
        public double Aggregate(AggregateEnum function, CellRange rg)
        {
            var vals = new List<double>(); int count = 0;
            for (int r = rg.TopRow; r <= rg.BottomRow; r++)
            {
                if (r < 0 || r >= Rows.Count || Rows[r].IsSubtotalRow || Rows[r].IsNewTemplate) continue;
                for (int c = rg.LeftCol; c <= rg.RightCol; c++)
                {
                    var v = GetData(r, c); if (v == null) continue;
                    count++;
                    if (v is IConvertible && !(v is string) && !(v is DateTime) && !(v is bool)) vals.Add(Convert.ToDouble(v));
                    else if (v is string s && double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out var d)) vals.Add(d);
                }
            }
            switch (function)
            {
                case AggregateEnum.Sum: return vals.Sum();
                case AggregateEnum.Count: return count;
                case AggregateEnum.Average: return vals.Count == 0 ? 0 : vals.Average();
                case AggregateEnum.Max: return vals.Count == 0 ? 0 : vals.Max();
                case AggregateEnum.Min: return vals.Count == 0 ? 0 : vals.Min();
                // Percent returns the plain sum of the range in this stub. C1FlexGrid instead
                // gives each group's total as a percentage of the grand total.
                case AggregateEnum.Percent: return vals.Sum();
                case AggregateEnum.Var: case AggregateEnum.VarPop: case AggregateEnum.Std: case AggregateEnum.StdPop:
                    {
                        if (vals.Count < 2) return 0; double m = vals.Average(), ss = vals.Sum(x => (x - m) * (x - m));
                        double var = ss / (function == AggregateEnum.Var || function == AggregateEnum.Std ? vals.Count - 1 : vals.Count);
                        return function == AggregateEnum.Var || function == AggregateEnum.VarPop ? var : Math.Sqrt(var);
                    }
                default: return 0;
            }
        }

        // ---------- tree ----------
        internal Node NodeOf(Row row)
        {
            if (row._node != null) return row._node;
            for (int r = row.Index - 1; r >= Rows.Fixed; r--) if (Rows[r]._node != null) return Rows[r]._node;
            return null;
        }

        /// <summary>A row is shown when it is Visible and no node above it (of a lower level) is collapsed.</summary>
        internal bool RowVisible(int row)
        {
            EnsureLayout();
            return _rowShown[row];
        }

        // ---------- search ----------
        public int FindRow(string text, int rowStart, int col, bool caseSensitive, bool fullMatch, bool wrap)
        {
            int n = Rows.Count - rowStart; if (text == null) return -1;
            var cmp = caseSensitive ? StringComparison.CurrentCulture : StringComparison.CurrentCultureIgnoreCase;
            for (int i = 0; i < (wrap ? Rows.Count : n); i++)
            {
                int r = rowStart + i; if (r >= Rows.Count) { if (!wrap) break; r = Rows.Fixed + (r - Rows.Count); }
                if (r < Rows.Fixed) continue;
                string s = GetDataDisplay(r, col);
                if (fullMatch ? string.Equals(s, text, cmp) : s.StartsWith(text, cmp)) return r;
            }
            return -1;
        }
        public int FindRow(object value, int rowStart, int col, bool wrap)
        {
            for (int r = Math.Max(rowStart, Rows.Fixed); r < Rows.Count; r++) if (Equals(GetData(r, col), value) || (value != null && Convert.ToString(GetData(r, col)) == Convert.ToString(value))) return r;
            if (wrap) for (int r = Rows.Fixed; r < Math.Min(rowStart, Rows.Count); r++) if (Equals(GetData(r, col), value)) return r;
            return -1;
        }

        // ---------- saving ----------
        public void SaveGrid(string fileName, FileFormatEnum format) => SaveGrid(fileName, format, FileFlags.IncludeFixedCells);
        public void SaveGrid(string fileName, FileFormatEnum format, bool includeFixed) => SaveGrid(fileName, format, includeFixed ? FileFlags.IncludeFixedCells : FileFlags.None);
        public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags) => SaveGrid(fileName, format, flags, Encoding.UTF8);
        public void SaveGrid(string fileName, FileFormatEnum format, FileFlags flags, Encoding encoding)
        {
            if (format == FileFormatEnum.Excel) { SaveExcel(fileName, flags); return; }
            // Every format other than TextComma and Excel, including Xml and TextCustom, comes out
            // here as tab-separated text. In C1FlexGrid, Xml writes an XML document and TextCustom
            // uses the grid's own separators.
            char sep = format == FileFormatEnum.TextComma ? ',' : '\t';
            File.WriteAllText(fileName, BuildText(flags, sep, format == FileFormatEnum.TextComma), encoding);
        }

        /// <summary>Writes the grid as a SpreadsheetML 2003 workbook (XML that Excel opens); .csv names get comma-separated text.</summary>
        public void SaveExcel(string fileName) => SaveExcel(fileName, FileFlags.IncludeFixedCells);
        public void SaveExcel(string fileName, FileFlags flags) => SaveExcel(fileName, "Sheet1", flags);
        public void SaveExcel(string fileName, string sheetName, FileFlags flags)
        {
            if (fileName.EndsWith(".csv", StringComparison.OrdinalIgnoreCase)) { File.WriteAllText(fileName, BuildText(flags, ',', true), Encoding.UTF8); return; }
            // Any name that does not end in .csv gets a SpreadsheetML 2003 XML document here, even
            // one ending in .xls or .xlsx. C1FlexGrid writes an actual Excel workbook in the
            // binary or Open XML format instead.
            var sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\"?>\r\n<?mso-application progid=\"Excel.Sheet\"?>\r\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n");
            sb.Append("<Worksheet ss:Name=\"").Append(Xml(sheetName)).Append("\"><Table>\r\n");
            foreach (var r in ExportRows(flags))
            {
                sb.Append("<Row>");
                foreach (var c in ExportCols(flags))
                {
                    var v = GetData(r, c);
                    bool num = v != null && IsNumeric(v.GetType()) && r >= Rows.Fixed;
                    string text = num ? Convert.ToString(v, CultureInfo.InvariantCulture) : (flags & FileFlags.AsDisplayed) != 0 || r < Rows.Fixed || v is DateTime ? GetDataDisplay(r, c) : Convert.ToString(v);
                    sb.Append("<Cell><Data ss:Type=\"").Append(num ? "Number" : "String").Append("\">").Append(Xml(text)).Append("</Data></Cell>");
                }
                sb.Append("</Row>\r\n");
            }
            sb.Append("</Table></Worksheet></Workbook>\r\n");
            File.WriteAllText(fileName, sb.ToString(), Encoding.UTF8);
        }

        static string Xml(string s) => System.Security.SecurityElement.Escape(s ?? "");

        IEnumerable<int> ExportRows(FileFlags flags)
        {
            bool fixedToo = (flags & FileFlags.IncludeFixedCells) != 0, visibleOnly = (flags & FileFlags.VisibleOnly) != 0, sel = (flags & FileFlags.SelectedRowsOnly) != 0;
            var rg = Selection;
            for (int r = fixedToo ? 0 : Rows.Fixed; r < Rows.Count; r++)
            {
                if (Rows[r].IsNewTemplate || (visibleOnly && !RowVisible(r))) continue;
                if (sel && r >= Rows.Fixed && !Rows[r].Selected && !rg.ContainsRow(r)) continue;
                yield return r;
            }
        }
        IEnumerable<int> ExportCols(FileFlags flags)
        {
            bool fixedToo = (flags & FileFlags.IncludeFixedCells) != 0, visibleOnly = (flags & FileFlags.VisibleOnly) != 0;
            for (int c = fixedToo ? 0 : Cols.Fixed; c < Cols.Count; c++) if (!visibleOnly || Cols[c].Visible) yield return c;
        }

        string BuildText(FileFlags flags, char sep, bool quote)
        {
            var sb = new StringBuilder();
            foreach (var r in ExportRows(flags))
            {
                sb.Append(string.Join(sep.ToString(), ExportCols(flags).Select(c =>
                {
                    string s = GetDataDisplay(r, c);
                    return quote && (s.IndexOf(sep) >= 0 || s.IndexOf('"') >= 0 || s.IndexOf('\n') >= 0) ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
                })));
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        // ---------- redraw ----------
        [Browsable(false)]
        public bool Redraw
        {
            get => _redrawLock == 0;
            set { if (value) { if (_redrawLock > 0) _redrawLock = 0; LayoutChanged(); } else _redrawLock = 1; }
        }
        public void BeginUpdate() => _redrawLock++;
        public void EndUpdate() { if (_redrawLock > 0) _redrawLock--; if (_redrawLock == 0) LayoutChanged(); }
        /// <summary>
        /// Both overloads repaint the whole control in this stub, ignoring the cell or range given.
        /// C1FlexGrid invalidates only the area of that cell or range.
        /// </summary>
        public void Invalidate(int row, int col) => Invalidate();
        public void Invalidate(CellRange rg) => Invalidate();

        // ---------- events ----------
        public event RowColEventHandler BeforeEdit, StartEdit, AfterEdit, SetupEditor, CellChanged, CellChecked, AfterAddRow, AfterDeleteRow, BeforeDeleteRow, BeforeAddRow, AfterResizeColumn, AfterResizeRow, CellButtonClick;
        public event ValidateEditEventHandler ValidateEdit;
        public event KeyEditEventHandler KeyDownEdit, KeyUpEdit;
        public event KeyPressEditEventHandler KeyPressEdit;
        public event EventHandler ChangeEdit, LeaveEdit, RowColChange, SelChange, EnterCell, LeaveCell, ComboDropDown, ComboCloseUp;
        public event RangeEventHandler BeforeRowColChange, AfterRowColChange, BeforeSelChange, AfterSelChange, BeforeScroll, AfterScroll;
        public event SortColEventHandler BeforeSort, AfterSort;
        public event OwnerDrawCellEventHandler OwnerDrawCell;
        public event ListChangedEventHandler AfterDataRefresh;
        public event GridErrorEventHandler GridError;

        protected virtual void OnBeforeEdit(RowColEventArgs e) => BeforeEdit?.Invoke(this, e);
        protected virtual void OnStartEdit(RowColEventArgs e) => StartEdit?.Invoke(this, e);
        protected virtual void OnAfterEdit(RowColEventArgs e) => AfterEdit?.Invoke(this, e);
        protected virtual void OnSetupEditor(RowColEventArgs e) => SetupEditor?.Invoke(this, e);
        protected virtual void OnCellChanged(RowColEventArgs e) => CellChanged?.Invoke(this, e);
        protected virtual void OnCellChecked(RowColEventArgs e) => CellChecked?.Invoke(this, e);
        protected virtual void OnAfterAddRow(RowColEventArgs e) => AfterAddRow?.Invoke(this, e);
        protected virtual void OnBeforeDeleteRow(RowColEventArgs e) => BeforeDeleteRow?.Invoke(this, e);
        protected virtual void OnAfterDeleteRow(RowColEventArgs e) => AfterDeleteRow?.Invoke(this, e);
        protected virtual void OnAfterResizeColumn(RowColEventArgs e) => AfterResizeColumn?.Invoke(this, e);
        protected virtual void OnValidateEdit(ValidateEditEventArgs e) => ValidateEdit?.Invoke(this, e);
        protected virtual void OnKeyDownEdit(KeyEditEventArgs e) => KeyDownEdit?.Invoke(this, e);
        protected virtual void OnKeyUpEdit(KeyEditEventArgs e) => KeyUpEdit?.Invoke(this, e);
        protected virtual void OnKeyPressEdit(KeyPressEditEventArgs e) => KeyPressEdit?.Invoke(this, e);
        protected virtual void OnChangeEdit(EventArgs e) => ChangeEdit?.Invoke(this, e);
        protected virtual void OnLeaveEdit(EventArgs e) => LeaveEdit?.Invoke(this, e);
        protected virtual void OnRowColChange(EventArgs e) => RowColChange?.Invoke(this, e);
        protected virtual void OnSelChange(EventArgs e) => SelChange?.Invoke(this, e);
        protected virtual void OnEnterCell(EventArgs e) => EnterCell?.Invoke(this, e);
        protected virtual void OnLeaveCell(EventArgs e) => LeaveCell?.Invoke(this, e);
        protected virtual void OnBeforeRowColChange(RangeEventArgs e) => BeforeRowColChange?.Invoke(this, e);
        protected virtual void OnAfterRowColChange(RangeEventArgs e) => AfterRowColChange?.Invoke(this, e);
        protected virtual void OnBeforeSelChange(RangeEventArgs e) => BeforeSelChange?.Invoke(this, e);
        protected virtual void OnAfterSelChange(RangeEventArgs e) => AfterSelChange?.Invoke(this, e);
        protected virtual void OnBeforeScroll(RangeEventArgs e) => BeforeScroll?.Invoke(this, e);
        protected virtual void OnAfterScroll(RangeEventArgs e) => AfterScroll?.Invoke(this, e);
        protected virtual void OnBeforeSort(SortColEventArgs e) => BeforeSort?.Invoke(this, e);
        protected virtual void OnAfterSort(SortColEventArgs e) => AfterSort?.Invoke(this, e);
        protected virtual void OnOwnerDrawCell(OwnerDrawCellEventArgs e) => OwnerDrawCell?.Invoke(this, e);
        protected virtual void OnAfterDataRefresh(ListChangedEventArgs e) => AfterDataRefresh?.Invoke(this, e);
        protected virtual void OnGridError(GridErrorEventArgs e) => GridError?.Invoke(this, e);
    }
}

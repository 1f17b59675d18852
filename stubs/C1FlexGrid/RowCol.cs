// Stand-in for C1.Win.C1FlexGrid (outside grid library): Row, Column, their collections, tree nodes,
// CellRange and HitTestInfo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public abstract class RowCol
    {
        internal C1FlexGrid _grid;
        internal int _index = -1;
        bool _visible = true, _allowEditing = true, _selected;
        CellStyle _style;

        public C1FlexGrid Grid => _grid;
        public abstract int Index { get; }
        public int SafeIndex => Index;
        public bool Visible { get => _visible; set { if (_visible != value) { _visible = value; _grid?.LayoutChanged(); } } }
        public bool AllowEditing { get => _allowEditing; set => _allowEditing = value; }
        public bool AllowMerging { get; set; }
        public bool AllowResizing { get; set; } = true;
        public bool AllowDragging { get; set; } = true;
        public bool AllowSorting { get; set; } = true;
        public object UserData { get; set; }
        public Type DataType { get; set; }
        public string Format { get; set; }
        public string ComboList { get; set; }
        public string EditMask { get; set; }
        public IDictionary DataMap { get; set; }
        public Image Image { get; set; }
        internal TextAlignEnum? _align;
        public TextAlignEnum TextAlign { get => _align ?? TextAlignEnum.GeneralCenter; set { _align = value; _grid?.Invalidate(); } }
        public bool Selected { get => _selected; set { if (_selected != value) { _selected = value; _grid?.Invalidate(); } } }
        public CellStyle Style { get => _style; set { _style = value; _grid?.Invalidate(); } }
        public CellStyle StyleNew => _style ?? (_style = new CellStyle(_grid?.Styles, null, _grid?.Styles.Normal));
        /// <summary>
        /// Unlike C1FlexGrid, where StyleFixed is a separate style used only by the fixed cells of
        /// the row or column, this stub makes StyleFixed and StyleFixedNew the same object as Style
        /// and StyleNew. Setting one therefore also changes how the scrollable cells are styled.
        /// </summary>
        public CellStyle StyleFixed { get => Style; set => Style = value; }
        public CellStyle StyleFixedNew => StyleNew;
        internal bool HasOwnAlign => _align.HasValue;
        public virtual void Clear(ClearFlags flags) { if ((flags & ClearFlags.Style) != 0) _style = null; if ((flags & ClearFlags.UserData) != 0) UserData = null; }
    }

    public class Row : RowCol
    {
        internal readonly Dictionary<Column, object> Cells = new Dictionary<Column, object>();
        internal readonly Dictionary<Column, CellStyle> CellStyles = new Dictionary<Column, CellStyle>();
        internal Node _node;
        internal bool IsSubtotalRow, IsNewTemplate;
        int _height = -1;

        public Row() { }
        internal Row(C1FlexGrid g) { _grid = g; }
        public override int Index { get { _grid?.Rows.Renumber(); return _index; } }
        public int Height { get => _height; set { _height = value; _grid?.LayoutChanged(); } }
        public int HeightDisplay { get => _height >= 0 ? _height : (_grid?.Rows.DefaultSize ?? 20); set => Height = value; }
        /// <summary>The bound record (a DataRowView) when the grid has a DataSource, otherwise null.</summary>
        public object DataSource { get; internal set; }
        public int DataIndex { get { var v = DataSource as DataRowView; return v == null ? -1 : Array.IndexOf(_grid.BoundRecords(), v); } }
        public string Caption { get => _grid != null && _grid.Cols.Count > 0 ? _grid.GetDataDisplay(Index, 0) : null; set { if (_grid != null && _grid.Cols.Count > 0) _grid[Index, 0] = value; } }
        public bool IsNode
        {
            get => _node != null;
            set { if (value && _node == null) _node = new Node(this, 0); else if (!value) _node = null; _grid?.LayoutChanged(); }
        }
        public Node Node => _node ?? (_grid?.NodeOf(this));
        public bool IsNew => IsNewTemplate;
        public object this[int col] { get => _grid.GetData(Index, col); set => _grid.SetData(Index, col, value); }
        public object this[string colName] { get => _grid.GetData(Index, colName); set => _grid.SetData(Index, colName, value); }
        public override void Clear(ClearFlags flags) { base.Clear(flags); if ((flags & ClearFlags.Content) != 0) Cells.Clear(); if ((flags & ClearFlags.Style) != 0) CellStyles.Clear(); _grid?.Invalidate(); }
    }

    public class Column : RowCol
    {
        string _name, _caption;
        int _width = -1;
        internal string BoundName;

        public Column() { }
        internal Column(C1FlexGrid g) { _grid = g; }
        public override int Index { get { _grid?.Cols.Renumber(); return _index; } }
        public string Name { get => _name; set => _name = value; }
        public string Caption { get => _caption ?? ""; set { _caption = value; _grid?.Invalidate(); } }
        public int Width { get => _width; set { _width = value; _grid?.LayoutChanged(); } }
        public int WidthDisplay { get => _width >= 0 ? _width : (_grid?.Cols.DefaultSize ?? 75); set => Width = value; }
        public int Left => _grid == null ? 0 : _grid.ColLeft(Index);
        public int Right => Left + (Visible ? WidthDisplay : 0);
        public SortFlags Sort { get; set; }
        /// <summary>Control used to edit this column's cells (instead of the built-in TextBox).</summary>
        public System.Windows.Forms.Control Editor { get; set; }
        public bool AllowFiltering { get; set; } = true;
        public TextAlignEnum TextAlignFixed { get; set; } = TextAlignEnum.CenterCenter;
        public ImageAlignEnum ImageAlign { get; set; }
        public object this[int row] { get => _grid.GetData(row, Index); set => _grid.SetData(row, Index, value); }
        public void Move(int newIndex) => _grid.Cols.Move(Index, newIndex);
        public override string ToString() => Name ?? Caption;
    }

    public enum ImageAlignEnum { LeftTop, LeftCenter, LeftBottom, CenterTop, CenterCenter, CenterBottom, RightTop, RightCenter, RightBottom, Scale, Stretch, Tile, Hide }

    public abstract class RowColCollection<T> : IEnumerable<T> where T : RowCol
    {
        internal readonly List<T> List = new List<T>();
        internal C1FlexGrid Grid;
        bool _dirty = true;
        int _fixed, _frozen, _default;

        internal RowColCollection(C1FlexGrid g, int defaultSize) { Grid = g; _default = defaultSize; }
        internal abstract T Create();
        internal void Renumber() { if (!_dirty) return; for (int i = 0; i < List.Count; i++) List[i]._index = i; _dirty = false; }
        internal void Changed() { _dirty = true; Grid.LayoutChanged(); }

        public int Count
        {
            get => List.Count;
            set { Grid.FinishEditing(true); value = Math.Max(0, value); while (List.Count < value) { var t = Create(); t._grid = Grid; List.Add(t); } if (List.Count > value) List.RemoveRange(value, List.Count - value); Changed(); Grid.ClampSelection(); }
        }
        public int Fixed { get => _fixed; set { _fixed = Math.Max(0, value); if (Count < _fixed) Count = _fixed; Changed(); Grid.ClampSelection(); } }
        public int Frozen { get => _frozen; set { _frozen = Math.Max(0, value); Changed(); } }
        public int DefaultSize { get => _default; set { _default = value; Changed(); } }
        public int MinSize { get; set; }
        public int MaxSize { get; set; }
        public T this[int index] => List[index];
        public int IndexOf(T item) { Renumber(); return item != null && item._grid == Grid && item._index < List.Count && List[item._index] == item ? item._index : -1; }
        public bool Contains(T item) => IndexOf(item) >= 0;

        public T Add() => Insert(List.Count);
        public T Insert(int index) { var t = Create(); return Insert(index, t); }
        internal T Insert(int index, T t)
        {
            t._grid = Grid; index = Math.Min(Math.Max(index, 0), List.Count);
            bool append = index == List.Count && !_dirty;
            List.Insert(index, t);
            if (append) { t._index = index; Grid.LayoutChanged(); } else Changed();
            return t;
        }
        // A bound row's record is deleted, as RemoveItem does; the view's change then rebuilds the rows.
        public void Remove(int index) { Grid.FinishEditing(true); if (List[index] is Row r && r.DataSource is DataRowView drv && !r.IsSubtotalRow) { drv.Delete(); return; } List.RemoveAt(index); Changed(); Grid.ClampSelection(); }
        public void Remove(T item) { int i = IndexOf(item); if (i >= 0) Remove(i); }
        public void RemoveRange(int index, int count) { Grid.FinishEditing(true); List.RemoveRange(index, Math.Min(count, List.Count - index)); Changed(); Grid.ClampSelection(); }
        public void Move(int from, int to)
        {
            if (from == to || from < 0 || from >= List.Count) return;
            var t = List[from]; List.RemoveAt(from); List.Insert(Math.Min(Math.Max(to, 0), List.Count), t); Changed();
        }
        public void MoveRange(int from, int count, int to) { var items = List.GetRange(from, count); List.RemoveRange(from, count); List.InsertRange(Math.Min(to, List.Count), items); Changed(); }
        public IEnumerable<T> Selected { get { foreach (var t in List) if (t.Selected) yield return t; } }
        public IEnumerator<T> GetEnumerator() => List.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => List.GetEnumerator();
    }

    public class RowCollection : RowColCollection<Row>
    {
        internal RowCollection(C1FlexGrid g) : base(g, 20) { }
        internal override Row Create() => new Row(Grid);
        public Row InsertNode(int index, int level) { var r = Insert(index); r._node = new Node(r, level); Changed(); return r; }
        public Row AddNode(int level) => InsertNode(Count, level);
        public void Clear() => Count = Fixed;
    }

    public class ColumnCollection : RowColCollection<Column>
    {
        internal ColumnCollection(C1FlexGrid g) : base(g, 75) { }
        internal override Column Create() => new Column(Grid);
        public Column this[string name] { get { int i = IndexOf(name); return i < 0 ? null : List[i]; } }
        public int IndexOf(string name)
        {
            if (name == null) return -1;
            for (int i = 0; i < List.Count; i++) if (string.Equals(List[i].Name, name, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }
        public bool Contains(string name) => IndexOf(name) >= 0;
        public Column Add(string name) { var c = Add(); c.Name = name; c.Caption = name; return c; }
    }

    /// <summary>A node row of the outline tree: a row with a level; its children are the rows below with a greater level.</summary>
    public class Node
    {
        internal Node(Row row, int level) { Row = row; Level = level; }
        public Row Row { get; }
        public int Level { get; set; }
        public object Key { get; set; }
        public bool Collapsed
        {
            get => _collapsed;
            set { if (_collapsed == value) return; _collapsed = value; Row.Grid?.LayoutChanged(); }
        }
        bool _collapsed;
        public bool Expanded { get => !Collapsed; set => Collapsed = !value; }
        public object Data { get => Row.Grid.GetData(Row.Index, Row.Grid.Tree.Column < 0 ? 0 : Row.Grid.Tree.Column); set => Row.Grid.SetData(Row.Index, Row.Grid.Tree.Column < 0 ? 0 : Row.Grid.Tree.Column, value); }
        public Node Parent { get { var g = Row.Grid; for (int r = Row.Index - 1; r >= g.Rows.Fixed; r--) { var n = g.Rows[r]._node; if (n != null && n.Level < Level) return n; } return null; } }
        /// <summary>
        /// In C1FlexGrid, Node.Children gives the number of child nodes and Node.Nodes gives the
        /// child nodes as an array. In this stub, Children returns the array itself. The children
        /// are only the nodes at the first deeper level found before a row whose level is equal or
        /// lower.
        /// </summary>
        public Node[] Children
        {
            get
            {
                var list = new List<Node>(); var g = Row.Grid; int child = -1;
                for (int r = Row.Index + 1; r < g.Rows.Count; r++)
                {
                    var n = g.Rows[r]._node; if (n == null) continue; if (n.Level <= Level) break;
                    if (child < 0) child = n.Level; if (n.Level == child) list.Add(n);
                }
                return list.ToArray();
            }
        }
        /// <summary>Rows that belong to this node (the node row and everything below it with a greater level).</summary>
        public CellRange GetCellRange()
        {
            var g = Row.Grid; int r0 = Row.Index, r = r0 + 1;
            for (; r < g.Rows.Count; r++) { var n = g.Rows[r]._node; if (n != null && n.Level <= Level) break; }
            return g.GetCellRange(r0, g.Cols.Fixed, r - 1, g.Cols.Count - 1);
        }
        public void Select() { Row.Grid.Select(Row.Index, Row.Grid.Col); }
        public void EnsureVisible() { for (var p = Parent; p != null; p = p.Parent) p.Collapsed = false; Row.Grid.ShowCell(Row.Index, Row.Grid.Col); }
    }

    public class GridTree
    {
        readonly C1FlexGrid _g;
        internal GridTree(C1FlexGrid g) { _g = g; }
        int _column = -1;
        public int Column { get => _column; set { _column = value; _g.Invalidate(); } }
        public TreeStyleFlags Style { get; set; } = TreeStyleFlags.Complete;
        public Color LineColor { get; set; } = Color.Gray;
        public int Indent { get; set; } = 15;
        public int MaximumLevel { get { int m = -1; foreach (var r in _g.Rows) if (r._node != null) m = Math.Max(m, r._node.Level); return m; } }
        /// <summary>Expands the nodes up to level and collapses the deeper ones.</summary>
        public void Show(int level) { foreach (var r in _g.Rows) if (r._node != null) r._node.Collapsed = r._node.Level >= level; }
    }

    public struct CellRange
    {
        internal C1FlexGrid _grid;
        public int r1, c1, r2, c2;
        internal CellRange(C1FlexGrid g, int row1, int col1, int row2, int col2) { _grid = g; r1 = row1; c1 = col1; r2 = row2; c2 = col2; }
        public int TopRow => Math.Min(r1, r2);
        public int BottomRow => Math.Max(r1, r2);
        public int LeftCol => Math.Min(c1, c2);
        public int RightCol => Math.Max(c1, c2);
        public int RowCount => BottomRow - TopRow + 1;
        public int ColCount => RightCol - LeftCol + 1;
        public bool IsValid => _grid != null && TopRow >= 0 && LeftCol >= 0 && BottomRow < _grid.Rows.Count && RightCol < _grid.Cols.Count;
        public bool IsSingleCell => r1 == r2 && c1 == c2;
        public bool Contains(int row, int col) => row >= TopRow && row <= BottomRow && col >= LeftCol && col <= RightCol;
        public bool ContainsRow(int row) => row >= TopRow && row <= BottomRow;
        public bool ContainsCol(int col) => col >= LeftCol && col <= RightCol;
        public void Normalize() { int t = TopRow, b = BottomRow, l = LeftCol, r = RightCol; r1 = t; r2 = b; c1 = l; c2 = r; }
        /// <summary>The data of the top-left cell; setting it sets every cell of the range.</summary>
        public object Data
        {
            get => IsValid ? _grid.GetData(TopRow, LeftCol) : null;
            set { if (!IsValid) return; for (int r = TopRow; r <= BottomRow; r++) for (int c = LeftCol; c <= RightCol; c++) _grid.SetData(r, c, value); }
        }
        public string DataDisplay => IsValid ? _grid.GetDataDisplay(TopRow, LeftCol) : "";
        public string Clip { get => IsValid ? _grid.GetClip(this) : ""; set { if (IsValid) _grid.SetClip(this, value); } }
        public CellStyle Style
        {
            get => IsValid ? _grid.GetCellStyle(TopRow, LeftCol) : null;
            set { if (!IsValid) return; for (int r = TopRow; r <= BottomRow; r++) for (int c = LeftCol; c <= RightCol; c++) _grid.SetCellStyle(r, c, value); }
        }
        public CellStyle StyleNew
        {
            get
            {
                if (!IsValid) return null;
                var s = Style;
                if (s == null || s.Name != null) { s = new CellStyle(_grid.Styles, null, s ?? _grid.Styles.Normal); Style = s; }
                return s;
            }
        }
        public void Clear(ClearFlags flags)
        {
            if (!IsValid) return;
            for (int r = TopRow; r <= BottomRow; r++)
                for (int c = LeftCol; c <= RightCol; c++)
                {
                    if ((flags & ClearFlags.Content) != 0) _grid.SetData(r, c, null);
                    if ((flags & ClearFlags.Style) != 0) _grid.SetCellStyle(r, c, (CellStyle)null);
                }
        }
    }

    public struct HitTestInfo
    {
        internal HitTestInfo(HitTestTypeEnum type, int row, int col, Point pt) { Type = type; Row = row; Column = col; Point = pt; }
        public HitTestTypeEnum Type { get; }
        public int Row { get; }
        public int Column { get; }
        public Point Point { get; }
        public int X => Point.X;
        public int Y => Point.Y;
    }
}

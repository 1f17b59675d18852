// Stand-in for C1.Win.C1FlexGrid (outside grid library): layout, painting, scrolling, mouse and keys,
// and in-cell editing (TextBox / ComboBox editor) of the C1FlexGrid control.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ControlBorder = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum;

namespace C1.Win.C1FlexGrid
{
    public partial class C1FlexGrid
    {
        // ---------- appearance / behaviour properties ----------
        public bool AllowEditing { get; set; } = true;
        public AllowResizingEnum AllowResizing { get; set; } = AllowResizingEnum.Columns;
        public AllowMergingEnum AllowMerging { get => _merging; set { _merging = value; Invalidate(); } }
        AllowMergingEnum _merging;
        public AllowDraggingEnum AllowDragging { get; set; } = AllowDraggingEnum.Columns;
        public AllowFreezingEnum AllowFreezing { get; set; }
        public bool AllowFiltering { get; set; }
        public DragModeEnum DragMode { get; set; }
        public DropModeEnum DropMode { get; set; }
        public DrawModeEnum DrawMode { get; set; }
        public bool ExtendLastCol { get => _extendLast; set { _extendLast = value; LayoutChanged(); } }
        bool _extendLast;
        public KeyActionEnum KeyActionEnter { get; set; } = KeyActionEnum.MoveDown;
        public KeyActionEnum KeyActionTab { get; set; } = KeyActionEnum.None;
        public AutoSearchEnum AutoSearch { get; set; }
        public bool AutoClipboard { get; set; }
        public ScrollFlags ScrollOptions { get; set; }
        public ScrollBars ScrollBars { get => _scrollBars; set { _scrollBars = value; LayoutChanged(); } }
        ScrollBars _scrollBars = ScrollBars.Both;
        public bool ShowCellLabels { get; set; }
        public FilterIconVisibility ShowFilterIcon { get; set; }
        public bool ShowCursor { get; set; }
        public bool ShowButtons { get; set; }
        public VisualStyle VisualStyle { get; set; }
        public FocusRectEnum FocusRect { get; set; } = FocusRectEnum.Light;
        public bool ShowErrors { get; set; }
        public Color GridColor { get; set; } = Color.FromArgb(218, 220, 221);
        public new ControlBorder BorderStyle { get => _border; set { _border = value; RecreateBorder(); } }
        ControlBorder _border = ControlBorder.Fixed3D;

        void RecreateBorder() { if (IsHandleCreated) RecreateHandle(); Invalidate(); }
        protected override CreateParams CreateParams
        {
            get
            {
                var cp = base.CreateParams;
                if (_border == ControlBorder.FixedSingle || _border == ControlBorder.Flat) cp.Style |= 0x00800000;
                else if (_border != ControlBorder.None) cp.ExStyle |= 0x00000200;
                return cp;
            }
        }

        // ---------- layout ----------
        int[] _rowTop = new int[1], _colLeft = new int[1];
        bool[] _rowShown = new bool[0];
        bool _layoutDirty = true;
        int _lastColExtra;

        internal void LayoutChanged()
        {
            _layoutDirty = true;
            if (_redrawLock == 0 && _rows != null && _cols != null) Invalidate();
        }

        internal void EnsureLayout()
        {
            if (!_layoutDirty || _rows == null || _cols == null) return;
            _layoutDirty = false;
            Rows.Renumber(); Cols.Renumber();
            int n = Rows.Count;
            _rowTop = new int[n + 1]; _rowShown = new bool[n];
            int collapsed = -1, y = 0;
            for (int r = 0; r < n; r++)
            {
                var row = Rows[r]; bool shown = row.Visible;
                if (r >= Rows.Fixed)
                {
                    var node = row._node;
                    if (node != null) { if (collapsed >= 0 && node.Level > collapsed) shown = false; else collapsed = node.Collapsed ? node.Level : -1; }
                    else if (collapsed >= 0) shown = false;
                }
                _rowShown[r] = shown;
                _rowTop[r] = y; if (shown) y += row.HeightDisplay;
            }
            _rowTop[n] = y;
            int m = Cols.Count, x = 0;
            _colLeft = new int[m + 1];
            for (int c = 0; c < m; c++) { _colLeft[c] = x; if (Cols[c].Visible) x += Cols[c].WidthDisplay; }
            _colLeft[m] = x;
            _lastColExtra = 0;
            if (ExtendLastCol && x < ClientSize.Width) _lastColExtra = ClientSize.Width - x;
            var size = new Size(_scrollBars == ScrollBars.Vertical || _scrollBars == ScrollBars.None ? 0 : x, _scrollBars == ScrollBars.Horizontal || _scrollBars == ScrollBars.None ? 0 : y);
            if (AutoScrollMinSize != size) AutoScrollMinSize = size;
        }

        internal int RowTop(int row) { EnsureLayout(); return _rowTop[Math.Min(row, _rowTop.Length - 1)]; }
        internal int ColLeft(int col) { EnsureLayout(); return _colLeft[Math.Min(col, _colLeft.Length - 1)]; }
        int ColWidth(int c) => Cols[c].Visible ? Cols[c].WidthDisplay + (c == LastVisibleCol() ? _lastColExtra : 0) : 0;
        int LastVisibleCol() { for (int c = Cols.Count - 1; c >= 0; c--) if (Cols[c].Visible) return c; return -1; }
        Point ScrollOffset => new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
        int FixedRowsEnd => Math.Min(Rows.Count, Rows.Fixed + Rows.Frozen);
        int FixedColsEnd => Math.Min(Cols.Count, Cols.Fixed + Cols.Frozen);

        protected override void OnResize(EventArgs e) { base.OnResize(e); _layoutDirty = true; EnsureLayout(); if (_editing) PlaceEditor(); Invalidate(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); LayoutChanged(); }

        Rectangle CellBounds(int r, int c)
        {
            var off = ScrollOffset;
            int x = _colLeft[c] - (c >= FixedColsEnd ? off.X : 0), y = _rowTop[r] - (r >= FixedRowsEnd ? off.Y : 0);
            return new Rectangle(x, y, ColWidth(c), _rowShown[r] ? Rows[r].HeightDisplay : 0);
        }

        /// <summary>Row at a client y (or -1).</summary>
        int RowAt(int y)
        {
            EnsureLayout();
            int fixedH = _rowTop[FixedRowsEnd];
            int cy = y < fixedH ? y : y + ScrollOffset.Y;
            if (cy < 0 || cy >= _rowTop[Rows.Count]) return -1;
            int lo = y < fixedH ? 0 : FixedRowsEnd, hi = y < fixedH ? FixedRowsEnd - 1 : Rows.Count - 1;
            while (lo < hi) { int mid = (lo + hi + 1) / 2; if (_rowTop[mid] <= cy) lo = mid; else hi = mid - 1; }
            while (lo < Rows.Count - 1 && !_rowShown[lo]) lo++;
            return lo;
        }

        int ColAt(int x)
        {
            EnsureLayout();
            int fixedW = _colLeft[FixedColsEnd];
            int cx = x < fixedW ? x : x + ScrollOffset.X;
            for (int c = x < fixedW ? 0 : FixedColsEnd; c < Cols.Count; c++)
                if (Cols[c].Visible && cx >= _colLeft[c] && cx < _colLeft[c] + ColWidth(c)) return c;
            return -1;
        }

        // ---------- scrolling ----------
        [Browsable(false)]
        public Point ScrollPosition { get => AutoScrollPosition; set { AutoScrollPosition = new Point(-value.X, -value.Y); Invalidate(); } }
        [Browsable(false)]
        public int TopRow
        {
            get { EnsureLayout(); int r = RowAt(_rowTop[FixedRowsEnd]); return r < 0 ? FixedRowsEnd : r; }
            set { EnsureLayout(); if (value >= 0 && value < Rows.Count) ScrollTo(ScrollOffset.X, _rowTop[value] - _rowTop[FixedRowsEnd]); }
        }
        [Browsable(false)]
        public int BottomRow { get { EnsureLayout(); int r = RowAt(ClientSize.Height - 1); return r < 0 ? Rows.Count - 1 : r; } }
        [Browsable(false)]
        public int LeftCol
        {
            get { EnsureLayout(); int c = ColAt(_colLeft[FixedColsEnd]); return c < 0 ? FixedColsEnd : c; }
            set { EnsureLayout(); if (value >= 0 && value < Cols.Count) ScrollTo(_colLeft[value] - _colLeft[FixedColsEnd], ScrollOffset.Y); }
        }
        [Browsable(false)]
        public int RightCol { get { int c = ColAt(ClientSize.Width - 1); return c < 0 ? Cols.Count - 1 : c; } }

        void ScrollTo(int x, int y)
        {
            var old = ScrollOffset;
            AutoScrollPosition = new Point(Math.Max(0, x), Math.Max(0, y));
            if (old != ScrollOffset) { if (_editing) PlaceEditor(); Invalidate(); OnAfterScroll(new RangeEventArgs(Selection, Selection)); }
        }

        /// <summary>Scrolls so that the cell is in view.</summary>
        public void ShowCell(int row, int col)
        {
            if (row < 0 || row >= Rows.Count) return;
            EnsureLayout();
            var off = ScrollOffset; int x = off.X, y = off.Y;
            if (row >= FixedRowsEnd)
            {
                int fixedH = _rowTop[FixedRowsEnd], top = _rowTop[row] - fixedH, h = Rows[row].HeightDisplay, view = ClientSize.Height - fixedH;
                if (top < y) y = top; else if (top + h > y + view) y = top + h - view;
            }
            if (col >= FixedColsEnd && col < Cols.Count)
            {
                int fixedW = _colLeft[FixedColsEnd], left = _colLeft[col] - fixedW, w = ColWidth(col), view = ClientSize.Width - fixedW;
                if (left < x || w > view) x = left; else if (left + w > x + view) x = left + w - view;
            }
            ScrollTo(x, y);
        }

        protected override void OnScroll(ScrollEventArgs se) { base.OnScroll(se); if (_editing) PlaceEditor(); Invalidate(); OnAfterScroll(new RangeEventArgs(Selection, Selection)); }
        protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); if (_editing) PlaceEditor(); Invalidate(); }

        // ---------- painting ----------
        protected override void OnPaint(PaintEventArgs e)
        {
            if (_redrawLock > 0) return;
            EnsureLayout();
            var g = e.Graphics;
            g.Clear(Styles.EmptyArea.BackColor);
            int fr = FixedRowsEnd, fc = FixedColsEnd;
            var fixedSize = new Size(_colLeft[fc], _rowTop[fr]);
            var client = ClientRectangle;
            var drawn = new HashSet<long>();
            // body, then frozen/fixed bands, so that fixed cells paint over scrolled ones
            PaintRegion(g, new Rectangle(fixedSize.Width, fixedSize.Height, client.Width - fixedSize.Width, client.Height - fixedSize.Height), fr, Rows.Count, fc, Cols.Count, drawn);
            PaintRegion(g, new Rectangle(0, fixedSize.Height, fixedSize.Width, client.Height - fixedSize.Height), fr, Rows.Count, 0, fc, drawn);
            PaintRegion(g, new Rectangle(fixedSize.Width, 0, client.Width - fixedSize.Width, fixedSize.Height), 0, fr, fc, Cols.Count, drawn);
            PaintRegion(g, new Rectangle(0, 0, fixedSize.Width, fixedSize.Height), 0, fr, 0, fc, drawn);
            base.OnPaint(e);
        }

        void PaintRegion(Graphics g, Rectangle clip, int r0, int r1, int c0, int c1, HashSet<long> drawn)
        {
            if (clip.Width <= 0 || clip.Height <= 0 || r0 >= r1 || c0 >= c1) return;
            var state = g.Save();
            g.SetClip(clip);
            int first = r0;
            if (r0 >= FixedRowsEnd) { int rr = RowAt(Math.Max(clip.Top, 0)); if (rr >= r0) first = rr; }
            for (int r = first; r < r1; r++)
            {
                if (!_rowShown[r]) continue;
                var rb = CellBounds(r, c0);
                if (rb.Top > clip.Bottom) break;
                for (int c = c0; c < c1; c++)
                {
                    if (!Cols[c].Visible) continue;
                    var b = CellBounds(r, c);
                    if (b.Left > clip.Right) break;
                    if (b.Right < clip.Left) continue;
                    var rg = GetMergedRange(r, c);
                    if (!rg.IsSingleCell)
                    {
                        long key = ((long)rg.TopRow << 40) | ((long)rg.LeftCol << 20) | (long)(uint)(clip.GetHashCode() & 0xFFFFF);
                        if (!drawn.Add(key)) continue;
                        var tl = CellBounds(rg.TopRow, rg.LeftCol); var br = CellBounds(rg.BottomRow, rg.RightCol);
                        b = Rectangle.FromLTRB(tl.Left, tl.Top, br.Right, br.Bottom);
                        DrawOneCell(g, rg.TopRow, rg.LeftCol, b);
                    }
                    else DrawOneCell(g, r, c, b);
                }
            }
            g.Restore(state);
        }

        /// <summary>The merged range that contains the cell (by AllowMerging and equal display text).</summary>
        public CellRange GetMergedRange(int row, int col) => GetMergedRange(row, col, true);
        public CellRange GetMergedRange(int row, int col, bool clip)
        {
            var rg = new CellRange(this, row, col, row, col);
            if (_merging == AllowMergingEnum.None || row < 0 || col < 0) return rg;
            bool fixedCell = row < Rows.Fixed || col < Cols.Fixed;
            if (_merging == AllowMergingEnum.FixedOnly && !fixedCell) return rg;
            if (_merging == AllowMergingEnum.Nodes)
            {
                if (Rows[row]._node == null) return rg;
                int c0 = col; while (c0 > Cols.Fixed && Cols[c0 - 1].Visible && GetData(row, c0) == null) c0--;
                if (GetData(row, c0) == null) return rg;
                int c1 = c0; while (c1 + 1 < Cols.Count && GetData(row, c1 + 1) == null) c1++;
                return col >= c0 && col <= c1 ? new CellRange(this, row, c0, row, c1) : rg;
            }
            string text = GetDataDisplay(row, col);
            if (string.IsNullOrEmpty(text)) return rg;
            if (Cols[col].AllowMerging && _merging != AllowMergingEnum.RestrictRows)
            {
                int lo = row, hi = row, limit0 = row < Rows.Fixed ? 0 : Rows.Fixed, limit1 = row < Rows.Fixed ? Rows.Fixed - 1 : Rows.Count - 1;
                while (lo > limit0 && SameForMerge(lo - 1, col, text)) lo--;
                while (hi < limit1 && SameForMerge(hi + 1, col, text)) hi++;
                rg.r1 = lo; rg.r2 = hi;
            }
            else if (Rows[row].AllowMerging && _merging != AllowMergingEnum.RestrictCols)
            {
                int lo = col, hi = col, limit0 = col < Cols.Fixed ? 0 : Cols.Fixed, limit1 = col < Cols.Fixed ? Cols.Fixed - 1 : Cols.Count - 1;
                while (lo > limit0 && Cols[lo - 1].Visible && GetDataDisplay(row, lo - 1) == text) lo--;
                while (hi < limit1 && Cols[hi + 1].Visible && GetDataDisplay(row, hi + 1) == text) hi++;
                rg.c1 = lo; rg.c2 = hi;
            }
            return rg;
        }

        bool SameForMerge(int r, int col, string text)
        {
            if (!_rowShown[r] || Rows[r].IsSubtotalRow) return false;
            if (GetDataDisplay(r, col) != text) return false;
            if (_merging == AllowMergingEnum.RestrictCols || _merging == AllowMergingEnum.RestrictAll)
                for (int c = Cols.Fixed; c < col; c++) if (Cols[c].AllowMerging && GetDataDisplay(r, c) != GetDataDisplay(r - 1 < 0 ? r : r, c)) return false;
            return true;
        }

        void DrawOneCell(Graphics g, int r, int c, Rectangle b)
        {
            var style = GetCellStyleDisplay(r, c);
            bool fixedCell = r < Rows.Fixed || c < Cols.Fixed;
            if (!fixedCell && !Rows[r].IsSubtotalRow)
            {
                bool selected = Rows[r].Selected || (Selection.Contains(r, c) && !(r == _row && c == _col && IsCellMode())) ;
                if (selected && (Focused || ContainsFocus || SelectionMode == SelectionModeEnum.ListBox || !IsCellMode())) style = Styles.Highlight.Copy(style);
                else if (r == _row && c == _col) style = Styles.Focus.Copy(style);
                else if (Styles.Alternate.HasBackColor && ((r - Rows.Fixed) % 2) == 1 && style.Name == "Normal") style = Styles.Alternate;
            }
            string text = Cols[c].DataType == typeof(bool) && r >= Rows.Fixed ? "" : GetDataDisplay(r, c);
            if (r < Rows.Fixed && c >= Cols.Fixed && Cols[c].Sort != SortFlags.None && SortColumnIndex == c) text += (Cols[c].Sort & SortFlags.Descending) != 0 ? " \u25BC" : " \u25B2";
            if (DrawMode == DrawModeEnum.OwnerDraw && OwnerDrawCell != null)
            {
                var e = new OwnerDrawCellEventArgs(this, g, r, c, b, style, text);
                OnOwnerDrawCell(e);
                if (e.Handled) return;
                style = e.Style ?? style; text = e.Text;
                PaintCell(g, r, c, b, style, text, e.Image, DrawCellFlags.All);
                return;
            }
            PaintCell(g, r, c, b, style, text, null, DrawCellFlags.All);
        }

        bool IsCellMode() => SelectionMode == SelectionModeEnum.Default || SelectionMode == SelectionModeEnum.Cell || SelectionMode == SelectionModeEnum.CellRange || SelectionMode == SelectionModeEnum.MultiRange;

        internal void PaintCell(Graphics g, int r, int c, Rectangle b, CellStyle style, string text, Image image, DrawCellFlags flags)
        {
            style = style ?? Styles.Normal;
            bool fixedCell = r < Rows.Fixed || c < Cols.Fixed;
            if ((flags & DrawCellFlags.Background) != 0)
                using (var br = new SolidBrush(style.BackColor)) g.FillRectangle(br, b);
            if ((flags & DrawCellFlags.Border) != 0)
            {
                var bd = style.BorderDisplay;
                if (bd == null || bd.Style != BorderStyleEnum.None)
                    using (var p = new Pen(bd != null && !bd.Color.IsEmpty ? bd.Color : fixedCell ? SystemColors.ControlDark : GridColor, Math.Max(1, bd?.Width ?? 1)))
                    {
                        if (bd != null && bd.Style == BorderStyleEnum.Dotted) p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                        if (bd == null || bd.Direction != BorderDirEnum.Horizontal) g.DrawLine(p, b.Right - 1, b.Top, b.Right - 1, b.Bottom - 1);
                        if (bd == null || bd.Direction != BorderDirEnum.Vertical) g.DrawLine(p, b.Left, b.Bottom - 1, b.Right - 1, b.Bottom - 1);
                    }
                if (r == _row && c == _col && !fixedCell && FocusRect != FocusRectEnum.None && IsCellMode() && Focused)
                    ControlPaint.DrawFocusRectangle(g, new Rectangle(b.X + 1, b.Y + 1, b.Width - 3, b.Height - 3));
            }
            if ((flags & DrawCellFlags.Content) == 0) return;
            var content = Rectangle.FromLTRB(b.Left + 2, b.Top + 1, b.Right - 3, b.Bottom - 1);
            if (Tree.Column >= 0 && c == Tree.Column && r >= Rows.Fixed)
            {
                var node = Rows[r]._node; int level = node?.Level ?? ((NodeOf(Rows[r])?.Level ?? -1) + 1);
                int indent = Math.Max(0, level) * Tree.Indent;
                if (node != null && (Tree.Style & TreeStyleFlags.Symbols) != 0 && HasChildren(r))
                {
                    var box = new Rectangle(content.Left + indent + 2, b.Top + (b.Height - 9) / 2, 9, 9);
                    using (var p = new Pen(Tree.LineColor)) { g.DrawRectangle(p, box); g.DrawLine(p, box.Left + 2, box.Top + 4, box.Right - 2, box.Top + 4); if (node.Collapsed) g.DrawLine(p, box.Left + 4, box.Top + 2, box.Left + 4, box.Bottom - 2); }
                }
                content = Rectangle.FromLTRB(Math.Min(content.Right, content.Left + indent + 14), content.Top, content.Right, content.Bottom);
            }
            if (image != null) { g.DrawImage(image, content.Left, content.Top + (content.Height - Math.Min(image.Height, content.Height)) / 2, Math.Min(image.Width, content.Width), Math.Min(image.Height, content.Height)); content = Rectangle.FromLTRB(content.Left + image.Width + 2, content.Top, content.Right, content.Bottom); }
            if (r >= Rows.Fixed && c >= Cols.Fixed && Cols[c].DataType == typeof(bool) && !Rows[r].IsSubtotalRow)
            {
                var v = GetData(r, c); bool on = v is bool bv ? bv : v != null && Convert.ToString(v) == "1";
                var box = CheckBoxRect(b);
                ControlPaint.DrawCheckBox(g, box, (on ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
                return;
            }
            if (string.IsNullOrEmpty(text) || content.Width <= 0) return;
            using (var sf = style.GetStringFormat(r >= Rows.Fixed ? GetData(r, c) : null))
            using (var br = new SolidBrush(style.ForeColor))
                g.DrawString(text, style.Font, br, content, sf);
        }

        static Rectangle CheckBoxRect(Rectangle b) => new Rectangle(b.Left + (b.Width - 13) / 2, b.Top + (b.Height - 13) / 2, 13, 13);

        bool HasChildren(int r)
        {
            int level = Rows[r]._node.Level;
            if (r + 1 >= Rows.Count) return false;
            var next = Rows[r + 1];
            return !next.IsNewTemplate && (next._node == null || next._node.Level > level);
        }

        // ---------- hit testing ----------
        public HitTestInfo HitTest() => HitTest(PointToClient(MousePosition));
        public HitTestInfo HitTest(Point pt) => HitTest(pt.X, pt.Y);
        public HitTestInfo HitTest(int x, int y)
        {
            EnsureLayout();
            var pt = new Point(x, y);
            int r = RowAt(y), c = ColAt(x);
            if (r < 0 || c < 0) return new HitTestInfo(HitTestTypeEnum.None, r, c, pt);
            var b = CellBounds(r, c);
            if (r < Rows.Fixed && (AllowResizing == AllowResizingEnum.Columns || AllowResizing == AllowResizingEnum.Both || AllowResizing == AllowResizingEnum.ColumnsUniform || AllowResizing == AllowResizingEnum.BothUniform))
            {
                if (x >= b.Right - 4 && Cols[c].AllowResizing) return new HitTestInfo(HitTestTypeEnum.ColumnResize, r, c, pt);
                if (x <= b.Left + 3 && c > 0) { int p = c - 1; while (p > 0 && !Cols[p].Visible) p--; if (Cols[p].AllowResizing) return new HitTestInfo(HitTestTypeEnum.ColumnResize, r, p, pt); }
            }
            if (r < Rows.Fixed && c < Cols.Fixed) return new HitTestInfo(HitTestTypeEnum.TopLeftCell, r, c, pt);
            if (r < Rows.Fixed) return new HitTestInfo(HitTestTypeEnum.ColumnHeader, r, c, pt);
            if (c < Cols.Fixed) return new HitTestInfo(HitTestTypeEnum.RowHeader, r, c, pt);
            if (Tree.Column == c && Rows[r]._node != null)
            {
                int indent = Rows[r]._node.Level * Tree.Indent;
                if (x >= b.Left + indent && x < b.Left + indent + 16) return new HitTestInfo(HitTestTypeEnum.OutlineTree, r, c, pt);
            }
            if (Cols[c].DataType == typeof(bool) && CheckBoxRect(b).Contains(pt)) return new HitTestInfo(HitTestTypeEnum.Checkbox, r, c, pt);
            return new HitTestInfo(HitTestTypeEnum.Cell, r, c, pt);
        }

        // ---------- mouse ----------
        int _resizeCol = -1, _resizeStart, _resizeWidth;
        bool _selecting, _headerDown;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!Focused && !ContainsFocus) Focus();
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left) { if (e.Button == MouseButtons.Right) { var h2 = HitTest(e.X, e.Y); if (h2.Type == HitTestTypeEnum.Cell && !Selection.Contains(h2.Row, h2.Column)) Select(h2.Row, h2.Column); } return; }
            var h = HitTest(e.X, e.Y);
            if (_editing && !FinishEditing(false)) return;
            switch (h.Type)
            {
                case HitTestTypeEnum.ColumnResize:
                    _resizeCol = h.Column; _resizeStart = e.X; _resizeWidth = Cols[h.Column].WidthDisplay; Capture = true; break;
                case HitTestTypeEnum.ColumnHeader:
                    _headerDown = true;
                    if (!IsCellMode() && SelectionMode != SelectionModeEnum.Column && SelectionMode != SelectionModeEnum.ColumnRange) break;
                    if (AllowSorting == AllowSortingEnum.None) Select(Rows.Fixed, h.Column, Rows.Count - 1, h.Column);
                    break;
                case HitTestTypeEnum.RowHeader:
                    Select(h.Row, Cols.Fixed, (ModifierKeys & Keys.Shift) != 0 ? h.Row : h.Row, Cols.Count - 1); _selecting = true; break;
                case HitTestTypeEnum.OutlineTree:
                    Rows[h.Row]._node.Collapsed = !Rows[h.Row]._node.Collapsed; break;
                case HitTestTypeEnum.Checkbox:
                    Select(h.Row, h.Column);
                    if (CanEdit(h.Row, h.Column)) ToggleCheck(h.Row, h.Column);
                    break;
                case HitTestTypeEnum.Cell:
                    if (SelectionMode == SelectionModeEnum.ListBox && (ModifierKeys & Keys.Control) != 0) { Rows[h.Row].Selected = !Rows[h.Row].Selected; Select(h.Row, h.Column); break; }
                    if (SelectionMode == SelectionModeEnum.ListBox) foreach (var row in Rows) row.Selected = false;
                    if ((ModifierKeys & Keys.Shift) != 0 && SelectionMode != SelectionModeEnum.Cell && SelectionMode != SelectionModeEnum.Row) Select(_row, _col, h.Row, h.Column);
                    else Select(h.Row, h.Column);
                    _selecting = true;
                    break;
            }
        }

        void ToggleCheck(int r, int c)
        {
            var v = GetData(r, c); bool on = v is bool b ? b : v != null && Convert.ToString(v) == "1";
            var e = new RowColEventArgs(r, c); OnBeforeEdit(e); if (e.Cancel) return;
            SetData(r, c, !on);
            OnCellChecked(new RowColEventArgs(r, c));
            OnAfterEdit(new RowColEventArgs(r, c));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_resizeCol >= 0) { Cols[_resizeCol].Width = Math.Max(4, _resizeWidth + e.X - _resizeStart); return; }
            if (_selecting && e.Button == MouseButtons.Left && SelectionMode != SelectionModeEnum.Cell && SelectionMode != SelectionModeEnum.Row)
            {
                int r = RowAt(Math.Max(0, Math.Min(e.Y, ClientSize.Height - 1))), c = ColAt(Math.Max(0, Math.Min(e.X, ClientSize.Width - 1)));
                if (r >= Rows.Fixed && c >= Cols.Fixed && (r != _rowSel || c != _colSel)) Select(_row, _col, r, c, false);
                return;
            }
            Cursor = HitTest(e.X, e.Y).Type == HitTestTypeEnum.ColumnResize ? Cursors.VSplit : Cursors.Default;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_resizeCol >= 0) { int c = _resizeCol; _resizeCol = -1; Capture = false; OnAfterResizeColumn(new RowColEventArgs(-1, c)); return; }
            if (_headerDown && e.Button == MouseButtons.Left)
            {
                var h = HitTest(e.X, e.Y);
                if (h.Type == HitTestTypeEnum.ColumnHeader && AllowSorting != AllowSortingEnum.None && Cols[h.Column].AllowSorting)
                {
                    var order = SortColumnIndex == h.Column && (Cols[h.Column].Sort & SortFlags.Ascending) != 0 ? SortFlags.Descending : SortFlags.Ascending;
                    var se = new SortColEventArgs(h.Column, order); OnBeforeSort(se);
                    if (!se.Cancel)
                    {
                        if (!se.Handled) Sort(se.Order, h.Column);
                        OnAfterSort(se);
                    }
                }
            }
            _headerDown = false; _selecting = false;
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            var h = HitTest();
            if (h.Type == HitTestTypeEnum.Cell && Cols[h.Column].DataType != typeof(bool) && CanEdit(h.Row, h.Column)) StartEditing(h.Row, h.Column);
            if (h.Type == HitTestTypeEnum.ColumnResize) { AutoSizeCol(h.Column); OnAfterResizeColumn(new RowColEventArgs(-1, h.Column)); }
        }

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Invalidate(); }
        protected override void OnLostFocus(EventArgs e) { base.OnLostFocus(e); Invalidate(); }

        // ---------- keys ----------
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right: case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End: return true;
                case Keys.Enter: return KeyActionEnter != KeyActionEnum.None;
                case Keys.Tab: return KeyActionTab != KeyActionEnum.None && (keyData & Keys.Control) == 0;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || _editing) return;
            int r = _row, c = _col; bool shift = e.Shift && SelectionMode != SelectionModeEnum.Cell && SelectionMode != SelectionModeEnum.Row;
            int page = Math.Max(1, BottomRow - TopRow);
            switch (e.KeyCode)
            {
                case Keys.Up: MoveTo(PrevRow(shift ? _rowSel : r, 1), shift ? _colSel : c, shift); break;
                case Keys.Down: MoveTo(NextRow(shift ? _rowSel : r, 1), shift ? _colSel : c, shift); break;
                case Keys.PageUp: MoveTo(PrevRow(shift ? _rowSel : r, page), shift ? _colSel : c, shift); break;
                case Keys.PageDown: MoveTo(NextRow(shift ? _rowSel : r, page), shift ? _colSel : c, shift); break;
                case Keys.Left: MoveTo(shift ? _rowSel : r, PrevCol(shift ? _colSel : c), shift); break;
                case Keys.Right: MoveTo(shift ? _rowSel : r, NextCol(shift ? _colSel : c), shift); break;
                case Keys.Home: MoveTo(e.Control ? NextRow(Rows.Fixed - 1, 1) : r, NextCol(Cols.Fixed - 1), shift); break;
                case Keys.End: MoveTo(e.Control ? PrevRow(Rows.Count, 1) : r, PrevCol(Cols.Count), shift); break;
                case Keys.Enter: DoKeyAction(KeyActionEnter, false); break;
                case Keys.Tab: DoKeyAction(KeyActionTab, e.Shift); break;
                case Keys.F2: if (CanEdit(r, c)) StartEditing(r, c); break;
                case Keys.Space: if (r >= Rows.Fixed && c >= Cols.Fixed && Cols[c].DataType == typeof(bool) && CanEdit(r, c)) ToggleCheck(r, c); else return; break;
                case Keys.Delete:
                    if (AllowDelete && !IsCellMode() && r >= Rows.Fixed) DeleteSelectedRows(); else return;
                    break;
                case Keys.C: case Keys.Insert: if (e.Control && AutoClipboard) Clipboard.SetText(Clip.Length == 0 ? " " : Clip); else return; break;
                case Keys.V: if (e.Control && AutoClipboard && Clipboard.ContainsText()) PasteClip(); else return; break;
                case Keys.X: if (e.Control && AutoClipboard) { Clipboard.SetText(Clip.Length == 0 ? " " : Clip); for (int rr = Selection.TopRow; rr <= Selection.BottomRow; rr++) for (int cc = Selection.LeftCol; cc <= Selection.RightCol; cc++) if (CanEdit(rr, cc)) SetData(rr, cc, null); } else return; break;
                default: return;
            }
            e.Handled = true;
        }

        void PasteClip()
        {
            var sel = Selection;
            var lines = Clipboard.GetText().Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            for (int i = 0; i < lines.Length && sel.TopRow + i < Rows.Count; i++)
            {
                var cells = lines[i].Split('\t');
                for (int j = 0, c = sel.LeftCol; j < cells.Length && c < Cols.Count; c++)
                {
                    if (!Cols[c].Visible) continue;
                    int r = sel.TopRow + i;
                    if (CanEdit(r, c)) { SetData(r, c, cells[j]); OnAfterEdit(new RowColEventArgs(r, c)); }
                    j++;
                }
            }
        }

        void DeleteSelectedRows()
        {
            var rows = Rows.Where(x => x.Selected).ToList();
            if (rows.Count == 0) for (int r = Selection.TopRow; r <= Selection.BottomRow; r++) rows.Add(Rows[r]);
            foreach (var row in rows)
            {
                if (row.IsNewTemplate) continue;
                int index = row.Index;
                var e = new RowColEventArgs(index, -1); OnBeforeDeleteRow(e); if (e.Cancel) continue;
                if (row.DataSource is System.Data.DataRowView drv) drv.Delete(); else Rows.Remove(row);
                OnAfterDeleteRow(new RowColEventArgs(index, -1));
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || _editing || char.IsControl(e.KeyChar)) return;
            if (CanEdit(_row, _col) && Cols[_col].DataType != typeof(bool)) { StartEditing(_row, _col, e.KeyChar); e.Handled = true; }
            else if (AutoSearch != AutoSearchEnum.None && _col >= 0)
            {
                int r = FindRow(e.KeyChar.ToString(), AutoSearch == AutoSearchEnum.FromTop ? Rows.Fixed : _row + 1, _col, false, false, true);
                if (r >= 0) Select(r, _col);
            }
        }

        void MoveTo(int r, int c, bool extend)
        {
            if (r < 0 || c < 0) return;
            if (extend) Select(_row, _col, r, c); else Select(r, c);
        }

        int NextRow(int r, int n) { int last = r; for (int i = r + 1; i < Rows.Count && n > 0; i++) if (_rowShown[i] && i >= Rows.Fixed) { last = i; n--; } return last < Rows.Fixed ? -1 : last; }
        int PrevRow(int r, int n) { int last = r; for (int i = r - 1; i >= Rows.Fixed && n > 0; i--) if (_rowShown[i]) { last = i; n--; } return last >= Rows.Count ? -1 : last; }
        int NextCol(int c) { for (int i = c + 1; i < Cols.Count; i++) if (Cols[i].Visible && i >= Cols.Fixed) return i; return c < Cols.Count ? c : -1; }
        int PrevCol(int c) { for (int i = c - 1; i >= Cols.Fixed; i--) if (Cols[i].Visible) return i; return c < Cols.Count ? c : -1; }

        void DoKeyAction(KeyActionEnum action, bool back)
        {
            EnsureLayout();
            switch (action)
            {
                case KeyActionEnum.MoveDown: { int r = NextRow(_row, 1); if (r >= 0) Select(r, _col); break; }
                case KeyActionEnum.MoveAcross:
                case KeyActionEnum.MoveAcrossOut:
                    {
                        int c = back ? PrevCol(_col) : NextCol(_col), r = _row;
                        if (c == _col)
                        {
                            int nr = back ? PrevRow(_row, 1) : NextRow(_row, 1);
                            if (nr == _row || nr < 0)
                            {
                                if (action == KeyActionEnum.MoveAcrossOut) { Parent?.SelectNextControl(this, !back, true, true, true); return; }
                                break;
                            }
                            r = nr; c = back ? PrevCol(Cols.Count) : NextCol(Cols.Fixed - 1);
                        }
                        Select(r, c);
                        break;
                    }
            }
        }

        // ---------- editing ----------
        Control _editor, _customEditor;
        bool _editing, _finishing;
        int _editRow = -1, _editCol = -1;
        string _editOriginal;

        /// <summary>The editor control while a cell is being edited (set it in BeforeEdit/StartEdit to use your own).</summary>
        [Browsable(false)]
        public Control Editor { get => _editing ? _editor : _customEditor; set => _customEditor = value; }
        [Browsable(false)] public bool IsEditing => _editing;

        bool CanEdit(int r, int c)
            => AllowEditing && r >= Rows.Fixed && c >= Cols.Fixed && r < Rows.Count && c < Cols.Count && Cols[c].AllowEditing && Rows[r].AllowEditing && !Rows[r].IsSubtotalRow && Cols[c].Visible;

        public bool StartEditing() => StartEditing(_row, _col);
        public bool StartEditing(int row, int col) => StartEditing(row, col, '\0', null);
        public bool StartEditing(int row, int col, char key) => StartEditing(row, col, key, null);
        public bool StartEditing(int row, int col, char key, string text)
        {
            if (_editing && !FinishEditing(false)) return false;
            if (!CanEdit(row, col)) return false;
            if (row != _row || col != _col) { Select(row, col); if (_row != row || _col != col) return false; }
            var be = new RowColEventArgs(row, col); OnBeforeEdit(be); if (be.Cancel) return false;
            // The new-row template becomes a record when its edit starts, so what a lookup in the
            // edited cell writes into the line's other cells (its binders) stays in the new line.
            if (Rows[row].IsNewTemplate) CommitNewRow(Rows[row]);
            ShowCell(row, col);
            var style = GetCellStyleDisplay(row, col);
            string list = !string.IsNullOrEmpty(Cols[col].ComboList) ? Cols[col].ComboList : style.ComboList;
            var map = Cols[col].DataMap ?? style.DataMap;
            var value = GetData(row, col);
            string current = value == null ? "" : value is DateTime || map != null ? GetDataDisplay(row, col) : Convert.ToString(value);
            Control ed = _customEditor ?? Cols[col].Editor ?? style.Editor;
            if (ed == null)
            {
                if (!string.IsNullOrEmpty(list) || map != null)
                {
                    var cb = new ComboBox { DropDownStyle = list != null && list.StartsWith("|") || map != null ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown };
                    if (map != null) foreach (System.Collections.DictionaryEntry de in map) cb.Items.Add(Convert.ToString(de.Value));
                    else foreach (var item in list.TrimStart('|').Split('|')) cb.Items.Add(item);
                    if (list != null && list.StartsWith("|")) cb.DropDownStyle = ComboBoxStyle.DropDown;
                    cb.DropDown += (s, e) => ComboDropDown?.Invoke(this, EventArgs.Empty);
                    cb.DropDownClosed += (s, e) => ComboCloseUp?.Invoke(this, EventArgs.Empty);
                    ed = cb;
                }
                else ed = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None, Multiline = false, AutoSize = false };
            }
            _editor = ed; _editRow = row; _editCol = col; _editing = true; _editOriginal = current;
            ed.Font = style.Font; ed.BackColor = style.BackColor; ed.ForeColor = style.ForeColor;
            ed.Text = text ?? (key != '\0' ? key.ToString() : current);
            if (ed is TextBox tb) tb.TextAlign = Cols[col].TextAlign == TextAlignEnum.RightCenter || (value != null && IsNumeric(value.GetType()) && !Cols[col].HasOwnAlign) ? HorizontalAlignment.Right : Cols[col].TextAlign == TextAlignEnum.CenterCenter ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            var se = new RowColEventArgs(row, col); OnStartEdit(se);
            if (se.Cancel || !_editing) { _editing = false; _editor = null; return false; }
            HookEditor(ed, true);
            if (ed.Parent != this) Controls.Add(ed);
            PlaceEditor();
            OnSetupEditor(new RowColEventArgs(row, col));
            ed.Visible = true; ed.Focus();
            if (ed is TextBoxBase t) { if (key != '\0') t.SelectionStart = t.TextLength; else t.SelectAll(); }
            else if (ed is ComboBox c2 && c2.DropDownStyle != ComboBoxStyle.DropDownList) { if (key != '\0') c2.SelectionStart = c2.Text.Length; else c2.SelectAll(); }
            // A custom editor gets the typed key after its StartEdit/SetupEditor set it up, as C1 sends it.
            else if (key != '\0' && FocusedTextBox(ed) is TextBoxBase inner) inner.SelectedText = key.ToString();
            return true;
        }

        static TextBoxBase FocusedTextBox(Control c)
        {
            foreach (Control x in c.Controls) { if (x is TextBoxBase t && x.Focused) return t; var f = FocusedTextBox(x); if (f != null) return f; }
            return null;
        }

        void PlaceEditor()
        {
            if (!_editing || _editor == null) return;
            EnsureLayout();
            var b = CellBounds(_editRow, _editCol);
            _editor.Bounds = new Rectangle(b.X + 1, b.Y + 1, Math.Max(8, b.Width - 2), Math.Max(8, b.Height - 2));
        }

        void HookEditor(Control ed, bool on)
        {
            if (on) { ed.KeyDown += Editor_KeyDown; ed.KeyPress += Editor_KeyPress; ed.KeyUp += Editor_KeyUp; ed.TextChanged += Editor_TextChanged; ed.Leave += Editor_Leave; ed.PreviewKeyDown += Editor_PreviewKeyDown; }
            else { ed.KeyDown -= Editor_KeyDown; ed.KeyPress -= Editor_KeyPress; ed.KeyUp -= Editor_KeyUp; ed.TextChanged -= Editor_TextChanged; ed.Leave -= Editor_Leave; ed.PreviewKeyDown -= Editor_PreviewKeyDown; }
        }

        void Editor_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) { if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) e.IsInputKey = true; }
        void Editor_TextChanged(object sender, EventArgs e) { if (_editing) OnChangeEdit(EventArgs.Empty); }
        void Editor_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!_editing) return;
            if (e.KeyChar == '\r' || e.KeyChar == '\t' || e.KeyChar == (char)27) { e.Handled = true; return; }
            var ke = new KeyPressEditEventArgs(_editRow, _editCol, e.KeyChar); OnKeyPressEdit(ke);
            if (ke.Handled) e.Handled = true; else if (ke.KeyChar != e.KeyChar) e.KeyChar = ke.KeyChar;
        }
        void Editor_KeyUp(object sender, KeyEventArgs e) { if (_editing) { var ke = new KeyEditEventArgs(_editRow, _editCol, e.KeyData); OnKeyUpEdit(ke); e.Handled = ke.Handled; } }
        void Editor_Leave(object sender, EventArgs e) { if (_editing && !_finishing) FinishEditing(false); }

        void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (!_editing) return;
            var ke = new KeyEditEventArgs(_editRow, _editCol, e.KeyData); OnKeyDownEdit(ke);
            if (ke.Handled || ke.SuppressKeyPress) { e.Handled = true; e.SuppressKeyPress = ke.SuppressKeyPress; return; }
            bool dropped = sender is ComboBox cb && cb.DroppedDown;
            switch (e.KeyCode)
            {
                case Keys.Escape: e.SuppressKeyPress = true; FinishEditing(true); Focus(); break;
                case Keys.Enter: e.SuppressKeyPress = true; if (FinishEditing(false)) { Focus(); DoKeyAction(KeyActionEnter == KeyActionEnum.None ? KeyActionEnum.MoveNone : KeyActionEnter, false); } break;
                case Keys.Tab: e.SuppressKeyPress = true; if (FinishEditing(false)) { Focus(); DoKeyAction(KeyActionTab == KeyActionEnum.None ? KeyActionEnum.MoveAcross : KeyActionTab, e.Shift); } break;
                case Keys.Up: case Keys.Down:
                    if (dropped || sender is ComboBox) return;
                    e.SuppressKeyPress = true;
                    if (FinishEditing(false)) { Focus(); MoveTo(e.KeyCode == Keys.Up ? PrevRow(_row, 1) : NextRow(_row, 1), _col, false); }
                    break;
            }
        }

        /// <summary>Ends editing: writes the editor text to the cell unless cancel; false when ValidateEdit or the value conversion refused it.</summary>
        public bool FinishEditing() => FinishEditing(false);
        public bool FinishEditing(bool cancel)
        {
            if (!_editing || _finishing) return true;
            _finishing = true;
            try
            {
                int row = _editRow, col = _editCol; var ed = _editor;
                if (!cancel)
                {
                    string text = ed.Text;
                    var ve = new ValidateEditEventArgs(row, col, Cols[col].DataType, text); OnValidateEdit(ve);
                    if (ve.Cancel) { ed.Focus(); return false; }
                    if (!_editing) return true;
                    object value = text;
                    var map = Cols[col].DataMap ?? GetCellStyleDisplay(row, col).DataMap;
                    if (map != null) foreach (System.Collections.DictionaryEntry de in map) if (Convert.ToString(de.Value) == text) { value = de.Key; break; }
                    if (text != _editOriginal || map != null)
                    {
                        if (value is string s && s.Length == 0) value = null;
                        if (!SetData(row, col, value, true))
                        {
                            var ge = new GridErrorEventArgs(row, col, new FormatException("Cannot convert '" + text + "' to " + Cols[col].DataType?.Name)); OnGridError(ge);
                            if (!ge.Handled) { System.Media.SystemSounds.Beep.Play(); ed.Focus(); return false; }
                        }
                    }
                }
                _editing = false;
                HookEditor(ed, false);
                bool hadFocus = ed.ContainsFocus;
                ed.Visible = false; Controls.Remove(ed);
                if (ed != _customEditor && ed.GetType().Assembly == typeof(TextBox).Assembly) ed.Dispose();
                _editor = null;
                if (hadFocus) Focus();
                Invalidate();
                if (!cancel) OnAfterEdit(new RowColEventArgs(row, col));
                OnLeaveEdit(EventArgs.Empty);
                return true;
            }
            finally { _finishing = false; }
        }

        // ---------- sizing ----------
        public void AutoSizeCols() => AutoSizeCols(0, 0, Rows.Count - 1, Cols.Count - 1, 0, AutoSizeFlags.None);
        public void AutoSizeCols(int col1, int col2, int extraSpace) => AutoSizeCols(0, col1, Rows.Count - 1, col2, extraSpace, AutoSizeFlags.None);
        public void AutoSizeCols(int row1, int col1, int row2, int col2, int extraSpace, AutoSizeFlags flags)
        {
            using (var g = CreateGraphics())
                for (int c = Math.Max(0, col1); c <= Math.Min(col2, Cols.Count - 1); c++) AutoSizeColCore(g, c, row1, row2, extraSpace);
            LayoutChanged();
        }
        public void AutoSizeCol(int col) { using (var g = CreateGraphics()) AutoSizeColCore(g, col, 0, Rows.Count - 1, 0); LayoutChanged(); }
        public void AutoSizeCol(int col, int extraSpace) { using (var g = CreateGraphics()) AutoSizeColCore(g, col, 0, Rows.Count - 1, extraSpace); LayoutChanged(); }

        void AutoSizeColCore(Graphics g, int c, int row1, int row2, int extra)
        {
            if (!Cols[c].Visible) return;
            float w = 0; int n = 0;
            for (int r = Math.Max(0, row1); r <= Math.Min(row2, Rows.Count - 1) && n < 2000; r++)
            {
                if (!RowVisible(r)) continue; n++;
                var s = GetDataDisplay(r, c); if (string.IsNullOrEmpty(s)) continue;
                w = Math.Max(w, g.MeasureString(s, GetCellStyleDisplay(r, c).Font).Width);
            }
            int width = (int)Math.Ceiling(w) + 8 + extra;
            if (Tree.Column == c) width += (Tree.MaximumLevel + 1) * Tree.Indent + 14;
            if (Cols.MaxSize > 0) width = Math.Min(width, Cols.MaxSize);
            if (Cols.MinSize > 0) width = Math.Max(width, Cols.MinSize);
            Cols[c].Width = Math.Max(width, 16);
        }

        public void AutoSizeRows() => AutoSizeRows(0, 0, Rows.Count - 1, Cols.Count - 1, 0, AutoSizeFlags.None);
        public void AutoSizeRows(int row1, int col1, int row2, int col2, int extraSpace, AutoSizeFlags flags)
        {
            using (var g = CreateGraphics())
                for (int r = Math.Max(0, row1); r <= Math.Min(row2, Rows.Count - 1); r++) AutoSizeRowCore(g, r, col1, col2, extraSpace);
            LayoutChanged();
        }
        public void AutoSizeRow(int row) { using (var g = CreateGraphics()) AutoSizeRowCore(g, row, 0, Cols.Count - 1, 0); LayoutChanged(); }

        void AutoSizeRowCore(Graphics g, int r, int col1, int col2, int extra)
        {
            float h = 0;
            for (int c = Math.Max(0, col1); c <= Math.Min(col2, Cols.Count - 1); c++)
            {
                if (!Cols[c].Visible) continue;
                var st = GetCellStyleDisplay(r, c); var s = GetDataDisplay(r, c);
                var size = st.WordWrap ? g.MeasureString(s.Length == 0 ? "X" : s, st.Font, Math.Max(1, Cols[c].WidthDisplay - 4)) : g.MeasureString("X", st.Font);
                h = Math.Max(h, size.Height);
            }
            Rows[r].Height = Math.Max(Rows.DefaultSize, (int)Math.Ceiling(h) + 4 + extra);
        }
    }

    [Flags]
    public enum AutoSizeFlags { None = 0, IgnoreHidden = 1, SameSize = 2, IgnoreMerged = 4 }
}

// Stand-in for C1.Win.C1FlexGrid (outside grid library): event argument classes and delegates.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1FlexGrid
{
    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);

    public class RangeEventArgs : EventArgs
    {
        public RangeEventArgs(CellRange oldRange, CellRange newRange) { OldRange = oldRange; NewRange = newRange; }
        public CellRange OldRange { get; }
        public CellRange NewRange { get; }
        public bool Cancel { get; set; }
    }
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);

    public class ValidateEditEventArgs : RowColEventArgs
    {
        public ValidateEditEventArgs(int row, int col, Type dataType, string text) : base(row, col) { DataType = dataType; Text = text; }
        public Type DataType { get; }
        /// <summary>The text in the editor that is about to be written to the cell.</summary>
        public string Text { get; }
        public CheckEnum Checkbox { get; set; }
    }
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
    public enum CheckEnum { None, Checked, Unchecked, TSChecked, TSUnchecked, TSGrayed }

    public class KeyEditEventArgs : KeyEventArgs
    {
        public KeyEditEventArgs(int row, int col, Keys keyData) : base(keyData) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
    }
    public delegate void KeyEditEventHandler(object sender, KeyEditEventArgs e);

    public class KeyPressEditEventArgs : KeyPressEventArgs
    {
        public KeyPressEditEventArgs(int row, int col, char keyChar) : base(keyChar) { Row = row; Col = col; }
        public int Row { get; }
        public int Col { get; }
    }
    public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order) { Col = col; Order = order; }
        public int Col { get; }
        public SortFlags Order { get; set; }
        public bool Cancel { get; set; }
        public bool Handled { get; set; }
    }
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);

    public class DragRowColEventArgs : RowColEventArgs
    {
        public DragRowColEventArgs(int row, int col) : base(row, col) { }
    }
    public delegate void DragRowColEventHandler(object sender, DragRowColEventArgs e);

    public class GridErrorEventArgs : RowColEventArgs
    {
        public GridErrorEventArgs(int row, int col, Exception ex) : base(row, col) { Exception = ex; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }
    public delegate void GridErrorEventHandler(object sender, GridErrorEventArgs e);

    public class OwnerDrawCellEventArgs : EventArgs
    {
        readonly C1FlexGrid _g;
        internal OwnerDrawCellEventArgs(C1FlexGrid g, Graphics gr, int row, int col, Rectangle bounds, CellStyle style, string text)
        { _g = g; Graphics = gr; Row = row; Col = col; Bounds = bounds; Style = style; Text = text; }
        public Graphics Graphics { get; }
        public int Row { get; }
        public int Col { get; }
        public Rectangle Bounds { get; }
        public CellStyle Style { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public bool Handled { get; set; }
        /// <summary>
        /// Always false in this stub, unlike C1FlexGrid, where it is true while the grid raises the
        /// event only to measure a cell during automatic sizing; handlers that check it to skip
        /// drawing or to report a size therefore never take that branch here.
        /// </summary>
        public bool Measuring => false;
        /// <summary>Draws the cell with the current Style/Text now (then sets Handled).</summary>
        public void DrawCell() { DrawCell(DrawCellFlags.All); }
        public void DrawCell(DrawCellFlags flags) { _g.PaintCell(Graphics, Row, Col, Bounds, Style, Text, Image, flags); Handled = true; }
    }
    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);

    [Flags]
    public enum DrawCellFlags { Background = 1, Border = 2, Content = 4, All = 7 }
}

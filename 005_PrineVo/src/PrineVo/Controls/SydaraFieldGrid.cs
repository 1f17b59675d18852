using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Card that lays out form fields on a grid of equal columns, in the order they were added.
    /// A field takes one cell unless SetColumnSpan gives it more; SetBreakBefore starts a new row
    /// at it, and a field that does not fit in what is left of a row wraps. Row height is the
    /// tallest field of the row. Columns is the most columns used; with MinColumnWidth set,
    /// fewer are used when the card is too narrow (down to one). An optional Title is drawn at
    /// the top above a divider line, and ShowCard draws the rounded card behind everything.
    /// With AutoHeight the card's height follows its content.
    /// </summary>
    public class SydaraFieldGrid : System.Windows.Forms.Panel
    {
        private const int CardRadius = 8;
        private const int TitleSpacing = 8;

        private readonly Dictionary<Control, int> spans = new Dictionary<Control, int>();
        private readonly HashSet<Control> breaks = new HashSet<Control>();
        private int columns = 2;
        private int minColumnWidth;
        private int columnGap = 12;
        private int rowGap = 6;
        private string title = string.Empty;
        private Font titleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
        private Color titleColor = Color.FromArgb(30, 41, 59);
        private Color cardColor = Color.White;
        private Color cardBorderColor = Color.FromArgb(226, 232, 240);
        private Color dividerColor = Color.FromArgb(238, 241, 245);
        private bool showCard = true;
        private bool autoHeight = true;
        private bool layingOut;

        public SydaraFieldGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            Padding = new Padding(12, 8, 12, 10);
        }

        [DefaultValue(2)]
        public int Columns { get => columns; set { columns = Math.Max(1, value); PerformLayout(); } }

        /// <summary>Narrowest column; 0 keeps Columns whatever the width.</summary>
        [DefaultValue(0)]
        public int MinColumnWidth { get => minColumnWidth; set { minColumnWidth = Math.Max(0, value); PerformLayout(); } }

        [DefaultValue(12)]
        public int ColumnGap { get => columnGap; set { columnGap = Math.Max(0, value); PerformLayout(); } }

        [DefaultValue(6)]
        public int RowGap { get => rowGap; set { rowGap = Math.Max(0, value); PerformLayout(); } }

        [DefaultValue("")]
        public string Title { get => title; set { title = value ?? string.Empty; PerformLayout(); Invalidate(); } }

        public Font TitleFont { get => titleFont; set { titleFont = value ?? titleFont; PerformLayout(); Invalidate(); } }

        public Color TitleColor { get => titleColor; set { titleColor = value; Invalidate(); } }

        public Color CardColor { get => cardColor; set { cardColor = value; Invalidate(); } }

        public Color CardBorderColor { get => cardBorderColor; set { cardBorderColor = value; Invalidate(); } }

        public Color DividerColor { get => dividerColor; set { dividerColor = value; Invalidate(); } }

        [DefaultValue(true)]
        public bool ShowCard { get => showCard; set { showCard = value; Invalidate(); } }

        /// <summary>Height follows the content (ignored while docked Fill or anchored top and bottom).</summary>
        [DefaultValue(true)]
        public bool AutoHeight { get => autoHeight; set { autoHeight = value; PerformLayout(); } }

        /// <summary>Columns actually used at the current width.</summary>
        [Browsable(false)]
        public int EffectiveColumns
        {
            get
            {
                if (minColumnWidth <= 0) return columns;
                int avail = ClientSize.Width - Padding.Horizontal;
                int fit = (avail + columnGap) / Math.Max(1, minColumnWidth + columnGap);
                return Math.Max(1, Math.Min(columns, fit));
            }
        }

        public void SetColumnSpan(Control control, int span)
        {
            if (control == null) return;
            spans[control] = Math.Max(1, span);
            PerformLayout();
        }

        public int GetColumnSpan(Control control)
        {
            return control != null && spans.TryGetValue(control, out int span) ? span : 1;
        }

        public void SetBreakBefore(Control control, bool value)
        {
            if (control == null) return;
            if (value) breaks.Add(control); else breaks.Remove(control);
            PerformLayout();
        }

        public bool GetBreakBefore(Control control)
        {
            return control != null && breaks.Contains(control);
        }

        /// <summary>Top of the field area: below the title and its divider when there is a title.</summary>
        private int ContentTop
        {
            get
            {
                int top = Padding.Top;
                if (title.Length > 0)
                    top += titleFont.Height + TitleSpacing * 2 + 1;
                return top;
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.SizeChanged += Child_Changed;
            e.Control.VisibleChanged += Child_Changed;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            e.Control.SizeChanged -= Child_Changed;
            e.Control.VisibleChanged -= Child_Changed;
            spans.Remove(e.Control);
            breaks.Remove(e.Control);
            base.OnControlRemoved(e);
        }

        private void Child_Changed(object sender, EventArgs e)
        {
            if (!layingOut) PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (layingOut) return;
            layingOut = true;
            try
            {
                ArrangeFields();
            }
            finally
            {
                layingOut = false;
            }
        }

        private void ArrangeFields()
        {
            int cols = EffectiveColumns;
            int left = Padding.Left;
            int width = Math.Max(0, ClientSize.Width - Padding.Horizontal);
            int colWidth = Math.Max(1, (width - (cols - 1) * columnGap) / cols);
            int y = ContentTop;
            int col = 0;
            int rowHeight = 0;
            var lastRow = new List<Control>();

            foreach (Control c in Controls)
            {
                if (!c.Visible || c.Dock != DockStyle.None) continue;
                int span = Math.Min(cols, GetColumnSpan(c));
                if (col > 0 && (breaks.Contains(c) || col + span > cols))
                {
                    y += rowHeight + rowGap;
                    col = 0;
                    rowHeight = 0;
                    lastRow.Clear();
                }
                int x = left + col * (colWidth + columnGap);
                int w = span * colWidth + (span - 1) * columnGap;
                if (c.Left != x || c.Top != y || c.Width != w)
                    c.SetBounds(x, y, w, c.Height);
                rowHeight = Math.Max(rowHeight, c.Height);
                lastRow.Add(c);
                col += span;
            }

            int bottom = y + rowHeight;
            bool heightFixed = Dock == DockStyle.Fill || Dock == DockStyle.Left || Dock == DockStyle.Right
                || (Anchor & (AnchorStyles.Top | AnchorStyles.Bottom)) == (AnchorStyles.Top | AnchorStyles.Bottom);

            if (!autoHeight || heightFixed)
            {
                // A bottom-anchored field of the last row stretches down to the padding.
                int limit = ClientSize.Height - Padding.Bottom;
                foreach (var c in lastRow)
                {
                    if ((c.Anchor & AnchorStyles.Bottom) != 0 && c.Top < limit && c.Bottom != limit)
                        c.Height = limit - c.Top;
                }
                return;
            }

            int wanted = bottom + Padding.Bottom;
            if (lastRow.Count == 0) wanted = ContentTop + Padding.Bottom;
            if (Height != wanted) Height = wanted;
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            if (showCard)
            {
                var rect = new Rectangle(0, 0, Width - 1, Height - 1);
                UiPaint.DrawCard(e.Graphics, rect, CardRadius, cardColor, cardBorderColor, 1);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (title.Length == 0) return;
            var textRect = new Rectangle(Padding.Left, Padding.Top + TitleSpacing / 2, Math.Max(0, Width - Padding.Horizontal), titleFont.Height + TitleSpacing);
            TextRenderer.DrawText(e.Graphics, title, titleFont, textRect, titleColor,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
            int lineY = ContentTop - TitleSpacing;
            using (var pen = new Pen(dividerColor))
            {
                e.Graphics.DrawLine(pen, Padding.Left, lineY, Width - Padding.Right, lineY);
            }
        }
    }
}

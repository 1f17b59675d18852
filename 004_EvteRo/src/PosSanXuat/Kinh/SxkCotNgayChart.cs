/*
 * Draws a bar chart with one column per SxkCotNgay. SetCots replaces the data and clears the
 * hover. OnPaint scales each bar against the largest value and draws value text above it, a label
 * below and a base line. Each paint also rebuilds vungCot, one hit rectangle per column in the
 * same order as cots. OnMouseMove searches those rectangles to find the hovered column, which it
 * shades on repaint while showing that column's Tooltip text. Hit testing therefore uses the
 * layout from the most recent paint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Một cột của <see cref="SxkCotNgayChart"/>. Cột có highlight = true
    /// tô đậm hơn.
    /// </summary>
    public sealed class SxkCotNgay
    {
        /// <summary>
        /// Null texts become empty, so the chart can test Length without null checks. Highlight
        /// picks the darker bar colour and the Text-coloured label.
        /// </summary>
        public SxkCotNgay(string label, double value, string valueText, string tooltip, bool highlight)
        {
            Label = label ?? string.Empty;
            Value = value;
            ValueText = valueText ?? string.Empty;
            Tooltip = tooltip ?? string.Empty;
            Highlight = highlight;
        }

        public string Label { get; }
        public double Value { get; }
        public string ValueText { get; }
        /// <summary>
        /// Nội dung popup khi rê vào cột.
        /// </summary>
        public string Tooltip { get; }
        public bool Highlight { get; }
    }

    public class SxkCotNgayChart : Control
    {
        private static readonly Font ValueFont = new Font("Segoe UI", 7.5f);
        private static readonly Font LabelFont = new Font("Segoe UI", 7.5f);

        /// <summary>
        /// cots holds the data and vungCot its hit rectangles from the last paint, index for index.
        /// A hoverIndex of -1 means no column is hovered.
        /// </summary>
        private readonly List<SxkCotNgay> cots = new List<SxkCotNgay>();
        private readonly List<Rectangle> vungCot = new List<Rectangle>();
        /// <summary>
        /// Owned by the chart and disposed in Dispose.
        /// </summary>
        private readonly ToolTip toolTip = new ToolTip();
        private int hoverIndex = -1;

        public SxkCotNgayChart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
        }

        public void SetCots(IEnumerable<SxkCotNgay> values)
        {
            // A null sequence leaves the chart empty, and null items are skipped. The hover is
            // reset because old indexes need not match the new list.
            cots.Clear();
            if (values != null)
            {
                cots.AddRange(values.Where(c => c != null));
            }
            hoverIndex = -1;
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // FindIndex returns -1 outside every column. When the index has not changed the method
            // returns early, so the tooltip is not shown again on every pixel of movement.
            int index = vungCot.FindIndex(r => r.Contains(e.Location));
            if (index == hoverIndex)
            {
                return;
            }
            hoverIndex = index;
            Invalidate();

            // vungCot comes from the last paint, so right after SetCots it can be longer than
            // cots; the bounds check covers that gap.
            string text = index >= 0 && index < cots.Count ? cots[index].Tooltip : null;
            if (string.IsNullOrEmpty(text))
            {
                toolTip.Hide(this);
            }
            else
            {
                // The tooltip is shown 12 pixels right of and below the pointer.
                toolTip.Show(text, this, e.X + 12, e.Y + 12);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hoverIndex = -1;
            toolTip.Hide(this);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);

            // Hit rectangles are cleared first, so an empty chart or one too small to draw offers
            // no hover targets.
            vungCot.Clear();
            if (cots.Count == 0)
            {
                return;
            }

            int valueHeight = TextRenderer.MeasureText(g, "0", ValueFont, Size.Empty,
                TextFormatFlags.NoPadding).Height;
            int labelHeight = TextRenderer.MeasureText(g, "0", LabelFont, Size.Empty,
                TextFormatFlags.NoPadding).Height;
            // The label band is one label line plus S(8) below the plot.
            int labelBand = labelHeight + S(8);

            // The plot sits inside Padding, leaving a value-text line plus S(4) above it for value
            // texts and the label band below.
            Rectangle plot = new Rectangle(
                Padding.Left,
                Padding.Top + valueHeight + S(4),
                Math.Max(0, Width - Padding.Horizontal),
                Math.Max(0, Height - Padding.Vertical - valueHeight - S(4) - labelBand));
            // Below 40×20 pixels nothing is drawn and no hit rectangles are added.
            if (plot.Width < 40 || plot.Height < 20)
            {
                return;
            }

            // The floor of 1 prevents division by zero when all values are 0. It also means values
            // under 1 scale against 1; for example, a maximum of 0.5 fills half the height.
            double max = Math.Max(1d, cots.Max(c => c.Value));
            // Each column gets an equal slot, and its bar is 70% of the slot capped at S(34). For
            // example, a 700-pixel plot with 10 columns gives 70-pixel slots and 34-pixel bars at
            // 96 DPI.
            float colWidth = (float)plot.Width / cots.Count;
            float barWidth = Math.Min(S(34), colWidth * 0.7f);

            Color barColor = OverviewColors.Primary(300);
            Color highlightColor = OverviewColors.Primary(600);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            for (int i = 0; i < cots.Count; i++)
            {
                SxkCotNgay cot = cots[i];
                float cx = plot.X + (colWidth * i) + (colWidth / 2f);
                // The hit rectangle spans the full height inside Padding, so hovering over a value
                // or label also counts.
                Rectangle column = Rectangle.Round(new RectangleF(
                    plot.X + (colWidth * i), Padding.Top, colWidth, Height - Padding.Vertical));
                vungCot.Add(column);

                // The hovered column's plot area is shaded, inset by 1 pixel on each side.
                if (i == hoverIndex)
                {
                    using (SolidBrush c = new SolidBrush(SydaraTheme.Background))
                    {
                        g.FillRectangle(c, plot.X + (colWidth * i) + 1, plot.Y, colWidth - 2, plot.Height);
                    }
                }

                // cột có giá trị 0 không vẽ thanh
                float barHeight = cot.Value <= 0d
                    ? 0f
                    : (float)Math.Max(S(3), plot.Height * cot.Value / max);
                // Positive values get at least S(3) of height so tiny values stay visible. For
                // example, with a plot 100 high and a max of 50, a value of 10 is 20 high.
                if (barHeight > 0)
                {
                    RectangleF bar = new RectangleF(cx - barWidth / 2f, plot.Bottom - barHeight,
                        barWidth, barHeight);
                    using (GraphicsPath path = TronDau(bar, S(4)))
                    using (SolidBrush fill = new SolidBrush(
                        cot.Highlight ? highlightColor : barColor))
                    {
                        g.FillPath(fill, path);
                    }
                }

                // The value text sits S(2) above the bar top, or just above the base line when
                // there is no bar.
                if (cot.ValueText.Length > 0)
                {
                    TextRenderer.DrawText(g, cot.ValueText, ValueFont,
                        new Rectangle((int)(cx - colWidth / 2f), (int)(plot.Bottom - barHeight) - valueHeight - S(2),
                            (int)colWidth, valueHeight),
                        SydaraTheme.TextSecondary, TextFormatFlags.HorizontalCenter
                        | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                }

                // Labels sit S(5) below the base line, centred in the column slot.
                TextRenderer.DrawText(g, cot.Label, LabelFont,
                    new Rectangle((int)(cx - colWidth / 2f), plot.Bottom + S(5), (int)colWidth, labelHeight),
                    cot.Highlight ? SydaraTheme.Text : SydaraTheme.TextMuted,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine
                    | TextFormatFlags.NoPadding);
            }

            // đường đáy
            g.SmoothingMode = SmoothingMode.None;
            // Antialiasing is switched off so the base line draws as a crisp one-pixel line over
            // the columns.
            using (Pen axis = new Pen(OverviewColors.Slate300))
            {
                g.DrawLine(axis, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
            }
        }

        private int S(int value)
        {
            return (int)Math.Round(value * this.GetDeviceDpi() / 96f);
        }

        /// <summary>Hình thanh có hai góc trên bo tròn.</summary>
        private static GraphicsPath TronDau(RectangleF r, float radius)
        {
            // The corner diameter is limited by the bar's width and height so the arcs fit thin
            // bars. Any non-positive size falls back to a plain rectangle.
            float d = Math.Min(radius * 2f, Math.Min(r.Width, r.Height));
            GraphicsPath path = new GraphicsPath();
            if (d <= 0)
            {
                path.AddRectangle(r);
                return path;
            }
            // Arcs for the top-left and top-right corners, then a line down the right side and
            // across the bottom; CloseFigure adds the left side.
            path.AddArc(r.X, r.Y, d, d, 180f, 90f);
            path.AddArc(r.Right - d, r.Y, d, d, 270f, 90f);
            path.AddLine(r.Right, r.Y + d / 2f, r.Right, r.Bottom);
            path.AddLine(r.Right, r.Bottom, r.X, r.Bottom);
            path.CloseFigure();
            return path;
        }
    }
}

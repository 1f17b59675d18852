/*
 * Draws a horizontal stacked bar of item shares with a row of equal-width cards beneath it, one
 * card per item, and reports card clicks by item key. SetItems replaces the list and clears hover
 * state. Each paint rebuilds hitAreas from the card rectangles, and the mouse handlers test the
 * pointer against the areas from the latest paint. Hover is tracked by reference to the item, and
 * a left click raises ItemClicked with the hovered item's Key. Shares use Value clamped at zero,
 * so negative values count as nothing in both the bar and the percentages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    public class OverviewRatioBar : Control
    {
        private static readonly Font LabelFont = new Font("Segoe UI", 9f, FontStyle.Bold);
        private static readonly Font PercentFont = new Font("Segoe UI", 8.25f);
        private static readonly Font ValueFont = new Font("Segoe UI", 12f, FontStyle.Bold);
        private static readonly Font NoteFont = new Font("Segoe UI", 8.25f);
        private const int BarHeight = 10;
        private const int ColumnGap = 12;

        /// <summary>
        /// Raised with OverviewItem.Key on a left click over a clickable card.
        /// </summary>
        public event Action<string> ItemClicked;

        private readonly List<OverviewItem> items = new List<OverviewItem>();
        /// <summary>
        /// Card rectangles paired with their items, filled during OnPaint; only clickable items are
        /// added.
        /// </summary>
        private readonly List<KeyValuePair<Rectangle, OverviewItem>> hitAreas = new List<KeyValuePair<Rectangle, OverviewItem>>();
        private OverviewItem hoverItem;

        public OverviewRatioBar()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = SydaraTheme.Surface;
        }

        [Browsable(false)]
        public IReadOnlyList<OverviewItem> Items { get { return this.items; } }

        public void SetItems(IEnumerable<OverviewItem> values)
        {
            this.items.Clear();
            if (values != null)
                this.items.AddRange(values.Where(v => v != null));
            // Clearing the hover drops the reference to an item that is no longer in the list.
            this.hoverItem = null;
            this.Invalidate();
        }

        /// <summary>
        /// Formats value as a share of total with one decimal, so 25 of 200 gives "12.5%". A total
        /// of zero or less yields "0%" instead of dividing by it.
        /// </summary>
        public static string Percent(double value, double total)
        {
            return total > 0 ? (value / total * 100).ToString("0.0") + "%" : "0%";
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            OverviewItem hit = null;
            // Uses the rectangles from the last paint, and the first match wins.
            foreach (var area in this.hitAreas)
            {
                if (area.Key.Contains(e.Location))
                {
                    hit = area.Value;
                    break;
                }
            }
            // Repaints only when the hover moves to another item or off all items, not on every
            // pixel of mouse motion.
            if (!ReferenceEquals(hit, this.hoverItem))
            {
                this.hoverItem = hit;
                this.Cursor = hit != null ? Cursors.Hand : Cursors.Default;
                this.Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (this.hoverItem != null)
            {
                this.hoverItem = null;
                this.Cursor = Cursors.Default;
                this.Invalidate();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The click goes to the item under the pointer as last recorded by OnMouseMove; no new
            // hit test is made here.
            if (e.Button == MouseButtons.Left && this.hoverItem != null)
            {
                var handler = this.ItemClicked;
                if (handler != null)
                    handler.Invoke(this.hoverItem.Key);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(this.BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Cleared before the empty check, so an empty control leaves no stale clickable areas.
            this.hitAreas.Clear();
            if (this.items.Count == 0)
                return;

            var x0 = this.Padding.Left;
            var innerWidth = System.Math.Max(0, this.Width - this.Padding.Horizontal);
            var top = this.Padding.Top;
            // Example: values 30, 10 and -5 give a total of 40.
            var total = this.items.Sum(i => System.Math.Max(0, i.Value));

            var barRect = new Rectangle(x0, top, innerWidth, BarHeight);
            using (var path = SydaraTheme.RoundedRect(barRect, BarHeight / 2))
            using (var track = new SolidBrush(OverviewColors.Track))
            {
                g.FillPath(track, path);
                if (total > 0)
                {
                    var oldClip = g.Clip;
                    // Segments are plain rectangles; clipping to the rounded track path gives the
                    // first and last segments rounded ends.
                    g.SetClip(path, CombineMode.Intersect);
                    var cursorX = (float)barRect.X;
                    foreach (var item in this.items)
                    {
                        // Each segment's width is its clamped share of the bar: on a 200-pixel bar
                        // with total 40, value 30 spans 150 pixels, 10 spans 50, and -5 gets zero
                        // and is skipped.
                        var w = (float)(barRect.Width * System.Math.Max(0, item.Value) / total);
                        if (w <= 0)
                            continue;
                        using (var brush = new SolidBrush(ColorOf(item)))
                            g.FillRectangle(brush, cursorX, barRect.Y, w, barRect.Height);
                        cursorX += w;
                        // A 2-pixel line in the background colour after each segment separates
                        // neighbours; the last one falls at the end of the filled part.
                        using (var divider = new Pen(this.BackColor, 2f))
                            g.DrawLine(divider, cursorX, barRect.Y, cursorX, barRect.Bottom);
                    }
                    // Restores the clip so the cards below are not cut to the bar shape.
                    g.Clip = oldClip;
                }
            }

            var columnsTop = barRect.Bottom + ColumnGap;
            var columnsHeight = System.Math.Max(0, this.Height - this.Padding.Bottom - columnsTop);
            // Cards share the inner width left after the gaps: 600 pixels and three items give
            // (600 - 24) / 3 = 192 each. The item count is nonzero here because of the early
            // return.
            var columnWidth = (innerWidth - ColumnGap * (this.items.Count - 1)) / this.items.Count;
            var noWrap = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;

            for (var i = 0; i < this.items.Count; i++)
            {
                var item = this.items[i];
                var area = new Rectangle(x0 + i * (columnWidth + ColumnGap), columnsTop, columnWidth, columnsHeight);
                if (item.Clickable)
                    this.hitAreas.Add(new KeyValuePair<Rectangle, OverviewItem>(area, item));
                var isHover = ReferenceEquals(item, this.hoverItem);

                // A hovered card gets the background fill and a border tinted from its item
                // colour; other cards use the surface fill and the plain border.
                using (var path = SydaraTheme.RoundedRect(area, 6))
                using (var border = new Pen(isHover ? SydaraTheme.Tint(ColorOf(item), 0.5) : SydaraTheme.Border))
                using (var fill = new SolidBrush(isHover ? SydaraTheme.Background : SydaraTheme.Surface))
                {
                    g.FillPath(fill, path);
                    g.DrawPath(border, path);
                }

                var contentX = area.X + ColumnGap;
                var contentWidth = System.Math.Max(0, area.Width - ColumnGap * 2);
                using (var dot = new SolidBrush(ColorOf(item)))
                    g.FillEllipse(dot, contentX, area.Y + 15, 8, 8);

                var percent = Percent(System.Math.Max(0, item.Value), total);
                // The percent text is measured first so the label rectangle can stop 6 pixels
                // before it, and the label then ends in an ellipsis instead of overlapping the
                // percent.
                var percentWidth = TextRenderer.MeasureText((IDeviceContext)g, percent, PercentFont, Size.Empty, TextFormatFlags.NoPadding).Width;
                TextRenderer.DrawText(g, item.Label, LabelFont, new Rectangle(contentX + 14, area.Y + BarHeight, System.Math.Max(0, contentWidth - 14 - percentWidth - 6), 18), SydaraTheme.Text, noWrap);
                TextRenderer.DrawText(g, percent, PercentFont, new Rectangle(contentX + contentWidth - percentWidth, area.Y + 11, percentWidth, 18), SydaraTheme.TextMuted, noWrap);

                // An empty ValueColor falls back to the theme text colour.
                var valueColor = item.ValueColor.IsEmpty ? SydaraTheme.Text : item.ValueColor;
                TextRenderer.DrawText(g, item.ValueText, ValueFont, new Rectangle(contentX, area.Y + 32, contentWidth, 24), valueColor, noWrap);
                // The note gets the space below the value and wraps by word within it.
                if (item.Note.Length > 0)
                    TextRenderer.DrawText(g, item.Note, NoteFont, new Rectangle(contentX, area.Y + 58, contentWidth, System.Math.Max(0, area.Height - 62)), SydaraTheme.TextMuted, noWrap | TextFormatFlags.WordBreak);
            }
        }

        /// <summary>
        /// An item without a colour uses OverviewColors.Fill, so its bar segment, dot and hover
        /// border match.
        /// </summary>
        private static Color ColorOf(OverviewItem item)
        {
            return item.Color.IsEmpty ? OverviewColors.Fill : item.Color;
        }
    }
}

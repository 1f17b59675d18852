/*
 * Draws a ring chart with one arc per item, sized by that item's positive share of the total, plus
 * a legend to the right of the ring with a row per item. OnPaint computes the ring rectangle and
 * legend row rectangles, stores them in donutRect and legendAreas, and HitTest uses those stored
 * values to map a pointer to an item. Mouse moves set hoverItem, which thickens the hovered arc
 * and highlights its legend row. A click raises ItemClicked for whatever is hovered at that
 * moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Donut chart with a colored arc per slice and a legend that keeps its own space to
    /// the right of the ring.
    /// </summary>
    public class OverviewDonut : Control
    {
        /// <summary>
        /// The ring's thickness as a fraction of the ring's side. For a 100 px side the ring is 28
        /// px thick and spans radii 22 to 50.
        /// </summary>
        private const float RingRatio = 0.28f;
        private static readonly Font CenterFont = new Font("Segoe UI", 13F, FontStyle.Bold);
        private static readonly Font CaptionFont = new Font("Segoe UI", 8.25F);
        private static readonly Font LegendFont = new Font("Segoe UI", 8.25F);
        private static readonly Font LegendValueFont = new Font("Segoe UI", 10.5F, FontStyle.Bold);

        /// <summary>
        /// Null entries are dropped. Values of zero or below get no arc and cannot be hit on the
        /// ring.
        /// </summary>
        private readonly List<OverviewItem> items = new List<OverviewItem>();
        /// <summary>
        /// Rebuilt on every paint from the clickable legend rows. HitTest checks these rows before
        /// the ring.
        /// </summary>
        private readonly List<KeyValuePair<Rectangle, OverviewItem>> legendAreas =
            new List<KeyValuePair<Rectangle, OverviewItem>>();
        /// <summary>
        /// The ring's bounding box from the last paint. HitTest uses it for the ring geometry.
        /// </summary>
        private Rectangle donutRect;
        private OverviewItem hoverItem;
        private string centerText = string.Empty;
        private string centerCaption = string.Empty;
        public OverviewDonut()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = SydaraTheme.Surface;
        }

        [Category("Sydara"), DefaultValue("")]
        public string CenterText
        {
            get => centerText;
            set { centerText = value ?? string.Empty; Invalidate(); }
        }

        [Category("Sydara"), DefaultValue("")]
        public string CenterCaption
        {
            get => centerCaption;
            set { centerCaption = value ?? string.Empty; Invalidate(); }
        }

        [Browsable(false)]
        public IReadOnlyList<OverviewItem> Items => items;

        /// <summary>Raised with the clicked slice's Key (ring or legend).</summary>
        public event Action<string> ItemClicked;

        public void SetItems(IEnumerable<OverviewItem> values)
        {
            items.Clear();
            if (values != null) items.AddRange(values.Where(v => v != null));
            hoverItem = null;
            Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            OverviewItem hit = HitTest(e.Location);
            if (!ReferenceEquals(hit, hoverItem))
            {
                hoverItem = hit;
                Cursor = hit != null ? Cursors.Hand : Cursors.Default;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hoverItem != null)
            {
                hoverItem = null;
                Cursor = Cursors.Default;
                Invalidate();
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // The click does not hit-test. It relies on hoverItem having been set by an earlier
            // mouse move at that position.
            if (e.Button == MouseButtons.Left && hoverItem != null) ItemClicked?.Invoke(hoverItem.Key);
        }

        private OverviewItem HitTest(Point p)
        {
            foreach (var area in legendAreas)
            {
                if (area.Key.Contains(p)) return area.Value;
            }
            if (donutRect.Width <= 0) return null;
            float cx = donutRect.X + donutRect.Width / 2f;
            float cy = donutRect.Y + donutRect.Height / 2f;
            double dx = p.X - cx, dy = p.Y - cy;
            double dist = Math.Sqrt(dx * dx + dy * dy);
            double outer = donutRect.Width / 2d;
            // Only points between the inner radius, outer * (1 - 2 * RingRatio), and the outer
            // radius count. For a 100 px side that is 22 to 50 px from the centre.
            if (dist > outer || dist < outer * (1 - 2 * RingRatio)) return null;
            // Converts the pointer angle so 0 is at the top and angles grow clockwise, matching
            // the -90 degree start used for drawing. A point straight to the right of the centre
            // gives 90.
            double angle = (Math.Atan2(dy, dx) * 180d / Math.PI + 90 + 360) % 360;
            double total = items.Sum(i => Math.Max(0, i.Value));
            double acc = 0;
            foreach (var item in items)
            {
                // Slices are measured over their full sweep, without the drawn 1.2 degree gaps. A
                // point in a gap therefore resolves to the slice that precedes it.
                double sweep = total > 0 ? Math.Max(0, item.Value) / total * 360d : 0;
                // A hit on a slice that is not clickable returns null, so it gets no hover and no
                // click.
                if (angle >= acc && angle < acc + sweep) return item.Clickable ? item : null;
                acc += sweep;
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            legendAreas.Clear();

            var content = new Rectangle(Padding.Left, Padding.Top,
                Math.Max(0, Width - Padding.Horizontal), Math.Max(0, Height - Padding.Vertical));
            // The ring's side is limited to half the content width so the legend keeps the other
            // half. For example, 400 x 160 content gives a side of min(160, 200) - 4 = 156.
            int side = Math.Max(0, Math.Min(content.Height, content.Width / 2) - 4);
            donutRect = new Rectangle(content.X + 2, content.Y + (content.Height - side) / 2, side, side);
            // donutRect is assigned before this check, but below 20 px nothing is drawn, not even
            // the legend.
            if (side < 20) return;

            double total = items.Sum(i => Math.Max(0, i.Value));
            float ring = side * RingRatio;
            var arc = RectangleF.Inflate(donutRect, -ring / 2f, -ring / 2f);
            // A full grey track is drawn under the slices so any gap between arcs shows track.
            using (var track = new Pen(OverviewColors.Track, ring))
                g.DrawEllipse(track, arc);

            if (total > 0)
            {
                float start = -90f;
                foreach (var item in items)
                {
                    float sweep = (float)(Math.Max(0, item.Value) / total * 360d);
                    if (sweep <= 0) continue;
                    bool hot = ReferenceEquals(item, hoverItem);
                    // The hovered slice's pen is 4 px wider, so it stands out on both edges of the
                    // ring.
                    using (var pen = new Pen(ColorOf(item), hot ? ring + 4 : ring))
                        g.DrawArc(pen, arc, start, Math.Max(0.5f, sweep - (items.Count > 1 ? 1.2f : 0)));
                    start += sweep;
                }
            }

            var centerFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix |
                              TextFormatFlags.NoPadding;
            var innerRect = Rectangle.Round(RectangleF.Inflate(donutRect, -ring, -ring));
            Font valueFont = CenterFont;
            Font scaled = null;
            int needed = TextRenderer.MeasureText(g, centerText, valueFont, Size.Empty, centerFlags).Width;
            // When the centre text is wider than the hole minus 6 px, the font shrinks in
            // proportion, with a floor of 7 pt. For example, a 100 px hole and 130 px of text give
            // 13 * 94 / 130 ≈ 9.4 pt.
            if (needed > innerRect.Width - 6 && needed > 0)
            {
                float size = Math.Max(7f, CenterFont.Size * (innerRect.Width - 6) / needed);
                scaled = new Font(CenterFont.FontFamily, size, FontStyle.Bold);
                valueFont = scaled;
            }
            TextRenderer.DrawText(g, centerText, valueFont,
                new Rectangle(innerRect.X, innerRect.Y + innerRect.Height / 2 - 18, innerRect.Width, 24),
                SydaraTheme.Text, centerFlags | TextFormatFlags.Bottom | TextFormatFlags.SingleLine);
            // The scaled font is created only for this paint, so it is disposed right after use.
            scaled?.Dispose();
            // The caption sits 6 px below the centre, under the value, which ends 6 px above the
            // centre.
            TextRenderer.DrawText(g, centerCaption, CaptionFont,
                new Rectangle(innerRect.X, innerRect.Y + innerRect.Height / 2 + 6, innerRect.Width, 16),
                SydaraTheme.TextMuted, centerFlags);

            // Compact legend dock to the right.
            int legendX = donutRect.Right + 18;
            int legendWidth = Math.Max(0, content.Right - legendX);
            int rowHeight = 44;
            // 44 px legend rows are centred vertically when they fit. When they do not fit, they
            // start at the top and overflow downward.
            int legendY = content.Y + Math.Max(0, (content.Height - rowHeight * items.Count) / 2);
            var flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding;
            foreach (var item in items)
            {
                // The hit and highlight rectangle extends 6 px left of the colour swatch.
                var rowRect = new Rectangle(legendX - 6, legendY, legendWidth + 6, rowHeight - 4);
                if (item.Clickable)
                {
                    legendAreas.Add(new KeyValuePair<Rectangle, OverviewItem>(rowRect, item));
                    if (ReferenceEquals(item, hoverItem))
                    {
                        using (var path = SydaraTheme.RoundedRect(rowRect, 4))
                        using (var brush = new SolidBrush(SydaraTheme.Background))
                            g.FillPath(brush, path);
                    }
                }
                using (var dot = new SolidBrush(ColorOf(item)))
                    g.FillRectangle(dot, legendX, legendY + 6, 9, 9);
                // Percentages use the same clamped value and total as the arcs, so a negative item
                // is shown with a zero share.
                string pct = OverviewRatioBar.Percent(Math.Max(0, item.Value), total);
                TextRenderer.DrawText(g, item.Label + " · " + pct, LegendFont,
                    new Rectangle(legendX + 15, legendY + 3, Math.Max(0, legendWidth - 15), 16),
                    SydaraTheme.TextSecondary, flags);
                TextRenderer.DrawText(g, item.ValueText, LegendValueFont,
                    new Rectangle(legendX, legendY + 20, legendWidth, 20),
                    SydaraTheme.Text, flags);
                legendY += rowHeight;
            }
        }

        /// <summary>
        /// Gives the same default-colour fallback for arcs, swatches and the hover state.
        /// </summary>
        private static Color ColorOf(OverviewItem item)
            => item.Color.IsEmpty ? OverviewColors.Fill : item.Color;
    }
}

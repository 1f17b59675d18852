/*
 * Draws a vertical list of OverviewItem rows, each with a marker, a label, an optional note, a
 * right-aligned value and, when ShowBars is on, a bar scaled against the largest absolute value;
 * TileMode replaces the rows with separate rounded tiles. SetItems and SetGroups store data and
 * request a repaint. OnPaint lays rows out top to bottom and inserts a group header wherever an
 * item's Group is non-empty and differs from the previous item's. Each paint rebuilds hitAreas
 * from the clickable rows or tiles, and the mouse handlers test against that last layout to drive
 * hover highlighting, the hand cursor and ItemClicked. PreferredContentHeight repeats the paint
 * layout arithmetic so a host can size the control.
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
    /// Ordered list with label -> value -> proportional bar per row. Rows may be grouped under
    /// headers and hit-tested for drill-down.
    /// </summary>
    public class OverviewBreakdownList : Control
    {
        /// <summary>
        /// Pixel heights used by both OnPaint and PreferredContentHeight. If one changes, the other
        /// stays in step only because both read these same constants.
        /// </summary>
        private const int GroupHeight = 28;
        /// <summary>
        /// A row with a bar is 34 px: a 20 px text band starting 2 px down, then a 5 px bar whose
        /// top is 9 px above the row bottom.
        /// </summary>
        private const int RowHeightWithBar = 34;
        private const int RowHeight = 30;
        /// <summary>
        /// Tile mode advances by TileHeight + TileGap per item, so each tile takes 66 px.
        /// </summary>
        private const int TileHeight = 58;
        private const int TileGap = 8;
        /// <summary>
        /// Shared static fonts for every instance. They are never disposed here.
        /// </summary>
        private static readonly Font LabelFont = new Font("Segoe UI", 9F);
        private static readonly Font ValueFont = new Font("Segoe UI", 9F, FontStyle.Bold);
        private static readonly Font NoteFont = new Font("Segoe UI", 8.25F);
        private static readonly Font GroupFont = new Font("Segoe UI", 8.25F, FontStyle.Bold);
        private static readonly Font TileValueFont = new Font("Segoe UI", 12F, FontStyle.Bold);

        /// <summary>
        /// Stored in the caller's order, with null entries dropped by SetItems. Paint order, group
        /// runs and hit-test order all follow this list.
        /// </summary>
        private readonly List<OverviewItem> items = new List<OverviewItem>();
        /// <summary>
        /// Group styling is looked up by header name ignoring case. Deciding where a header starts,
        /// in OnPaint and PreferredContentHeight, compares Group strings with a case-sensitive !=.
        /// </summary>
        private readonly Dictionary<string, OverviewGroup> groups =
            new Dictionary<string, OverviewGroup>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Rebuilt on every paint, and only clickable items are added. HitTest reads it, so mouse
        /// input always matches the layout of the most recent paint.
        /// </summary>
        private readonly List<KeyValuePair<Rectangle, OverviewItem>> hitAreas =
            new List<KeyValuePair<Rectangle, OverviewItem>>();
        /// <summary>
        /// Compared by reference to pick the highlighted row or tile. It is reset whenever the item
        /// list is replaced.
        /// </summary>
        private OverviewItem hoverItem;
        private bool showBars = true;
        private bool showStackBar;
        private bool tileMode;
        private string emptyText = "Không có dữ liệu";

        public OverviewBreakdownList()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = SydaraTheme.Surface;
        }

        [Category("Sydara"), DefaultValue(true)]
        public bool ShowBars
        {
            get => showBars;
            set { showBars = value; Invalidate(); }
        }

        /// <summary>Shows all items as one proportional bar above the rows.</summary>
        [Category("Sydara"), DefaultValue(false)]
        public bool ShowStackBar
        {
            get => showStackBar;
            set { showStackBar = value; Invalidate(); }
        }

        /// <summary>
        /// Renders items as standalone rounded tiles instead of rows sharing one panel.
        /// </summary>
        [Category("Sydara"), DefaultValue(false)]
        public bool TileMode
        {
            get => tileMode;
            set { tileMode = value; Invalidate(); }
        }

        [Category("Sydara"), DefaultValue("Không có dữ liệu")]
        public string EmptyText
        {
            get => emptyText;
            // A null value is stored as an empty string, so drawing never receives null.
            set { emptyText = value ?? string.Empty; Invalidate(); }
        }

        [Browsable(false)]
        public IReadOnlyList<OverviewItem> Items => items;

        /// <summary>Raised with the clicked item's Key.</summary>
        public event Action<string> ItemClicked;

        public void SetItems(IEnumerable<OverviewItem> values)
        {
            items.Clear();
            // Null entries are skipped, so the paint and height code can dereference every item.
            if (values != null) items.AddRange(values.Where(v => v != null));
            // The previous hover target may not be in the new list, so the highlight is cleared
            // until the next mouse move.
            hoverItem = null;
            Invalidate();
        }

        public void SetGroups(IEnumerable<OverviewGroup> values)
        {
            groups.Clear();
            if (values != null)
            {
                // Later groups with the same name, ignoring case, overwrite earlier ones.
                foreach (var g in values.Where(v => v != null))
                    groups[g.Name] = g;
            }
            Invalidate();
        }

        /// <summary>Natural height the current items need, for sizing inside a scroll panel.</summary>
        public int PreferredContentHeight
        {
            get
            {
                // Tile height is a plain multiple that includes the gap after the last tile. For
                // example, 3 tiles give 3 * 66 = 198 px plus vertical padding.
                if (tileMode) return items.Count * (TileHeight + TileGap) + Padding.Vertical;
                // Matches the 22 px OnPaint reserves for the stack bar. Nothing is reserved for an
                // empty list.
                var height = showStackBar && items.Count > 0 ? 22 : 0;
                string prevGroup = null;
                foreach (var item in items)
                {
                    // A header is counted each time a non-empty group begins a new run. For
                    // example, with bars on, groups A, A, B, null, B give 3 headers (A, B and B
                    // again after the null) and 5 rows: 84 + 170 = 254 px plus padding.
                    if (!string.IsNullOrEmpty(item.Group) && item.Group != prevGroup) height += GroupHeight;
                    prevGroup = item.Group;
                    height += showBars ? RowHeightWithBar : RowHeight;
                }
                return height + Padding.Vertical;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            OverviewItem hit = HitTest(e.Location);
            // Invalidates only when the hovered item actually changes, so moving within one row
            // does not repaint.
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
            // Only the left button counts. The hit test uses the click position, not the stored
            // hover item.
            OverviewItem hit = e.Button == MouseButtons.Left ? HitTest(e.Location) : null;
            if (hit != null) ItemClicked?.Invoke(hit.Key);
        }

        private OverviewItem HitTest(Point p)
        {
            // The first rectangle in paint order that contains the point wins. Rows and tiles do
            // not overlap, so at most one matches.
            foreach (var area in hitAreas)
            {
                if (area.Key.Contains(p)) return area.Value;
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // Clearing here means anything not drawn in this pass, including everything in the
            // empty-list case, cannot be clicked.
            hitAreas.Clear();

            var flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix |
                        TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
            int left = Padding.Left;
            // Clamped to zero so a control narrower than its padding does not produce negative
            // widths.
            int width = Math.Max(0, Width - Padding.Horizontal);

            if (items.Count == 0)
            {
                TextRenderer.DrawText(g, emptyText, NoteFont,
                    new Rectangle(left, Padding.Top, width, RowHeight),
                    SydaraTheme.TextMuted, flags | TextFormatFlags.Default);
                return;
            }

            // Tile mode skips the stack bar, group headers and the max-value scaling.
            if (tileMode)
            {
                DrawTiles(g, left, width);
                return;
            }

            // The scale uses absolute values, so a negative item gets a bar as long as a positive
            // item of the same magnitude.
            double max = items.Max(i => Math.Abs(i.Value));
            int y = Padding.Top;
            if (showStackBar)
            {
                // The 8 px bar sits 2 px below the top of a 22 px band. That band height is the
                // one PreferredContentHeight adds.
                DrawStackBar(g, new Rectangle(left, y + 2, width, 8));
                y += 22;
            }
            string lastGroup = null;
            foreach (var item in items)
            {
                // Same header rule as PreferredContentHeight. An item with a null or empty Group
                // ends the current run without drawing a header.
                if (!string.IsNullOrEmpty(item.Group) && item.Group != lastGroup)
                {
                    DrawGroupHeader(g, item.Group, new Rectangle(left, y, width, GroupHeight), flags);
                    y += GroupHeight;
                }
                lastGroup = item.Group;

                int rowHeight = showBars ? RowHeightWithBar : RowHeight;
                var rect = new Rectangle(left, y, width, rowHeight);
                if (item.Clickable)
                {
                    hitAreas.Add(new KeyValuePair<Rectangle, OverviewItem>(rect, item));
                    // The highlight is widened 6 px on each side and inset 1 px vertically, so it
                    // frames the row's content without touching its neighbours.
                    if (ReferenceEquals(item, hoverItem))
                    {
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        using (var path = SydaraTheme.RoundedRect(
                            new Rectangle(rect.X - 6, rect.Y + 1, rect.Width + 12, rect.Height - 2), 4))
                        using (var brush = new SolidBrush(SydaraTheme.Background))
                            g.FillPath(brush, path);
                    }
                }
                DrawRow(g, item, rect, max, flags);
                y += rowHeight;
            }
        }

        /// <summary>One slim proportional bar that splits all non-excluded values by their colors.</summary>
        private void DrawStackBar(Graphics g, Rectangle bar)
        {
            // Only items with positive values that are not marked ExcludeFromStack take part. If
            // none remain, only the grey track is drawn.
            var stack = items.Where(i => !i.ExcludeFromStack && i.Value > 0).ToList();
            double total = stack.Sum(i => i.Value);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            using (var path = SydaraTheme.RoundedRect(bar, bar.Height / 2))
            using (var track = new SolidBrush(OverviewColors.Track))
            {
                g.FillPath(track, path);
                if (total <= 0) return;
                Region clip = g.Clip;
                // Clipping to the rounded track lets the segments be drawn as plain rectangles
                // while the bar's ends stay rounded. The previous clip is restored afterwards.
                g.SetClip(path, System.Drawing.Drawing2D.CombineMode.Intersect);
                float x = bar.X;
                foreach (var item in stack)
                {
                    // Widths are proportional to the share of the total. For example, values 30
                    // and 10 on a 200 px bar give segments of 150 and 50 px.
                    float w = (float)(bar.Width * item.Value / total);
                    using (var brush = new SolidBrush(item.Color.IsEmpty ? OverviewColors.Fill : item.Color))
                        g.FillRectangle(brush, x, bar.Y, w, bar.Height);
                    x += w;
                    // A 2 px line in the background colour after each segment visually separates
                    // neighbouring colours.
                    using (var pen = new Pen(BackColor, 2f))
                        g.DrawLine(pen, x, bar.Y, x, bar.Bottom);
                }
                g.Clip = clip;
            }
        }

        /// <summary>Renders every item as a standalone rounded tile with an accent bar.</summary>
        private void DrawTiles(Graphics g, int left, int width)
        {
            var flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix |
                        TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
            int y = Padding.Top;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            foreach (var item in items)
            {
                var rect = new Rectangle(left, y, width, TileHeight);
                bool hot = ReferenceEquals(item, hoverItem);
                Color accent = item.Color.IsEmpty ? OverviewColors.Fill : item.Color;

                using (var path = SydaraTheme.RoundedRect(rect, 8))
                using (var fill = new SolidBrush(hot ? SydaraTheme.Background : SydaraTheme.Surface))
                using (var pen = new Pen(hot ? OverviewColors.Slate300 : OverviewColors.Slate200))
                {
                    g.FillPath(fill, path);
                    g.DrawPath(pen, path);
                }
                // A 4 px accent strip is inset 10 px from the tile's left and top, with 10 px left
                // free at the bottom.
                using (var bar = SydaraTheme.RoundedRect(new Rectangle(rect.X + 10, rect.Y + 10, 4, rect.Height - 20), 2))
                using (var brush = new SolidBrush(accent))
                    g.FillPath(brush, bar);

                int textX = rect.X + 24;
                // Clickable tiles reserve 24 px on the right for the chevron, and the text width
                // is reduced to match.
                int chevron = item.Clickable ? 24 : 0;
                int textWidth = Math.Max(0, rect.Right - textX - chevron - 10);
                Color valueColor = item.ValueColor.IsEmpty ? OverviewColors.Slate900 : item.ValueColor;
                TextRenderer.DrawText(g, item.ValueText, TileValueFont,
                    new Rectangle(textX, rect.Y + 8, textWidth, 24), valueColor, flags);
                if (item.Note.Length > 0)
                {
                    // The note is placed just after the measured width of the value text, with a
                    // 10 px gap, on the same line as the value.
                    int valueWidth = TextRenderer.MeasureText(g, item.ValueText, TileValueFont,
                        Size.Empty, TextFormatFlags.NoPadding).Width;
                    TextRenderer.DrawText(g, item.Note, NoteFont,
                        new Rectangle(textX + valueWidth + 10, rect.Y + 10,
                            Math.Max(0, textWidth - valueWidth - 10), 22),
                        SydaraTheme.TextMuted, flags);
                }
                // The label sits on a second line, 33 px below the tile top, under the value.
                TextRenderer.DrawText(g, item.Label, NoteFont,
                    new Rectangle(textX, rect.Y + 33, textWidth, 18),
                    SydaraTheme.TextSecondary, flags);

                if (item.Clickable)
                {
                    SydaraIconCache.DrawCentered(g, FontAwesome.Sharp.IconChar.ChevronRight,
                        OverviewColors.Slate500, 12,
                        new Rectangle(rect.Right - RowHeight, rect.Y, RowHeight - 10, rect.Height));
                    // The whole tile is clickable, but only when the item is Clickable.
                    hitAreas.Add(new KeyValuePair<Rectangle, OverviewItem>(rect, item));
                }
                y += TileHeight + TileGap;
            }
        }

        private void DrawGroupHeader(Graphics g, string name, Rectangle rect, TextFormatFlags flags)
        {
            // The lookup ignores case. A header with no matching group falls back to the secondary
            // text colour and shows no total.
            groups.TryGetValue(name, out var group);
            // The group colour goes through ReadableOnWhite before being used for text.
            Color color = group != null && !group.Color.IsEmpty
                ? SydaraTheme.ReadableOnWhite(group.Color) : SydaraTheme.TextSecondary;
            var textRect = new Rectangle(rect.X, rect.Y + 4, rect.Width, rect.Height - 8);
            TextRenderer.DrawText(g, name.ToUpperInvariant(), GroupFont, textRect, color,
                flags | TextFormatFlags.Default);
            // The total is drawn right-aligned in the same text rectangle as the uppercased name,
            // which is left-aligned.
            if (group != null && group.TotalText.Length > 0)
                TextRenderer.DrawText(g, group.TotalText, GroupFont, textRect, color,
                    flags | TextFormatFlags.Right);
            using (var pen = new Pen(SydaraTheme.Border))
                g.DrawLine(pen, rect.Left, rect.Bottom - 2, rect.Right, rect.Bottom - 2);
        }

        /// <summary>
        /// Lays out one row from right to left: the value is measured and right-aligned, the note
        /// goes to its left, and the label gets whatever width remains after the marker.
        /// </summary>
        private void DrawRow(Graphics g, OverviewItem item, Rectangle rect, double max,
            TextFormatFlags flags)
        {
            Color accent = item.Color.IsEmpty ? OverviewColors.Fill : item.Color;
            // With bars, text and marker use a 20 px band starting 2 px below the row top, leaving
            // room for the bar. Without bars they are centred in the full row height.
            int center = rect.Y + (showBars ? 2 : 0);
            int height = showBars ? 20 : rect.Height;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // The label starts 16 px in after an 8 px dot, or 26 px in when an icon is drawn
            // instead.
            int marker = 16;
            if (item.Icon != FontAwesome.Sharp.IconChar.None)
            {
                SydaraIconCache.DrawCentered(g, item.Icon,
                    SydaraTheme.ReadableOnWhite(accent), 15,
                    new Rectangle(rect.X, center, 18, height));
                marker = 26;
            }
            else
            {
                using (var brush = new SolidBrush(accent))
                    g.FillEllipse(brush, rect.X, center + (height / 2) - 4, 8, 8);
            }

            int valueWidth = TextRenderer.MeasureText(g, item.ValueText, ValueFont,
                Size.Empty, TextFormatFlags.NoPadding).Width;
            // The 10 px added to the note width becomes the gap between note and value. The note's
            // own rectangle removes that gap again.
            int noteWidth = item.Note.Length > 0
                ? TextRenderer.MeasureText(g, item.Note, NoteFont, Size.Empty, TextFormatFlags.NoPadding).Width + 10
                : 0;
            var valueRect = new Rectangle(rect.Right - valueWidth, center, valueWidth, height);
            Color valueColor = item.ValueColor.IsEmpty ? SydaraTheme.Text : item.ValueColor;
            TextRenderer.DrawText(g, item.ValueText, ValueFont, valueRect, valueColor,
                flags | TextFormatFlags.Right);
            if (noteWidth > 0)
            {
                var noteRect = new Rectangle(valueRect.X - noteWidth, center, noteWidth - 10, height);
                TextRenderer.DrawText(g, item.Note, NoteFont, noteRect,
                    SydaraTheme.TextMuted, flags | TextFormatFlags.Right);
            }

            var labelRect = new Rectangle(rect.X + marker, center,
                Math.Max(0, rect.Width - marker - valueWidth - noteWidth - 8), height);
            TextRenderer.DrawText(g, item.Label, LabelFont, labelRect, SydaraTheme.TextSecondary,
                flags | TextFormatFlags.Default);

            if (!showBars)
            {
                using (var pen = new Pen(SydaraTheme.Border))
                    g.DrawLine(pen, rect.Left, rect.Bottom - 1, rect.Right, rect.Bottom - 1);
                return;
            }

            var barRect = new Rectangle(rect.X + marker, rect.Bottom - 9, Math.Max(0, rect.Width - marker), 5);
            using (var path = SydaraTheme.RoundedRect(barRect, 2))
            using (var track = new SolidBrush(OverviewColors.Track))
            {
                g.FillPath(track, path);
                // The fill is the item's absolute value over the largest absolute value, capped at
                // 1. For example, a 300 px bar with value 25 and max 100 fills 75 px.
                double ratio = max > 0 ? Math.Abs(item.Value) / max : 0d;
                int filled = (int)Math.Round(barRect.Width * Math.Min(1d, ratio));
                // A fill narrower than 3 px is not drawn, so very small values show only the
                // track.
                if (filled >= 3)
                {
                    using (var fillPath = SydaraTheme.RoundedRect(
                        new Rectangle(barRect.X, barRect.Y, filled, barRect.Height), 2))
                    using (var brush = new SolidBrush(accent))
                        g.FillPath(brush, fillPath);
                }
            }
        }

    }
}

/*
 * Shows an activity feed as an owner-drawn ListBox whose rows are SydaraTimelineItem objects, each
 * either a date header or an entry. OnMeasureItem gives headers and entries their own heights,
 * OnSelectedIndexChanged moves the selection off headers, and the mouse handlers track one hovered
 * row and hit-test the optional "···" button. OnDrawItem paints each row into an off-screen buffer
 * through DrawEntry, which draws the running line and hands off to DrawHeader or DrawCard.
 * DrawCard places right-side elements from the right edge leftwards and gives the title whatever
 * width remains. MoreRect is shared by painting and hit-testing, and WndProc fills the client area
 * below the last row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace PrineVo.Controls
{
    /// <summary>
    /// One row of the "Advance recent activity" feed. Entries carry the actual values (owner-drawn
    /// so color is fully under our control) — highlight spans and status go through <c>TitleHighlight</c>,
    /// <c>AmountColor</c>, <c>Badge</c> and <c>BadgeColor</c>.
    /// </summary>
    public sealed class SydaraTimelineItem
    {
        /// <summary>
        /// Null text becomes empty so the row still counts as a header; entries leave HeaderText
        /// null, which is all IsHeader checks.
        /// </summary>
        public static SydaraTimelineItem Header(string text) => new SydaraTimelineItem { HeaderText = text ?? string.Empty };

        public string HeaderText { get; set; }
        public bool IsHeader => HeaderText != null;

        public IconChar Icon { get; set; } = IconChar.None;
        public string Title { get; set; }
        public string TitleHighlight { get; set; }
        public string Description { get; set; }
        public string Amount { get; set; }
        public Color AmountColor { get; set; }
        public string SubAmount { get; set; }
        public string Badge { get; set; }
        public Color BadgeColor { get; set; }
        /// <summary>Dot (and icon badge) color for the accent specified in the design.</summary>
        public Color AccentColor { get; set; }
        public object Tag { get; set; }
    }

    /// <summary>
    /// Owner-drawn, selectable, scrollable timeline — the activity feed style from Sydara.pen
    /// (gray running line, colored dots, icon badge + two-line text, amount, status pill).
    /// Full custom painting instead of a DataGridView so every element takes exactly the
    /// colors the design specifies.
    /// </summary>
    public class TimelineListBox : ListBox
    {
        private const int LineX = 22;
        private const int IconBoxSize = 38;
        private const int MoreSize = 28;
        private const int BadgeHeight = 24;
        private const int AmountWidth = 160;

        private static readonly Font FontHeader = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        private static readonly Font FontTitle = new Font("Segoe UI", 9.75f, FontStyle.Bold);
        private static readonly Font FontDesc = new Font("Segoe UI", 9f);
        private static readonly Font FontAmount = new Font("Segoe UI", 10f, FontStyle.Bold);
        private static readonly Font FontSub = new Font("Segoe UI", 8.5f);
        private static readonly Font FontBadge = new Font("Segoe UI", 8.25f, FontStyle.Bold);

        public event Action<SydaraTimelineItem, Point> MoreClicked;

        private int hoverIndex = -1;
        private int lastSelectedIndex = -1;

        public int HeaderHeight { get; set; } = 34;
        public int EntryHeight { get; set; } = 64;

        public TimelineListBox()
        {
            // OwnerDrawVariable is what makes OnMeasureItem run per item; with IntegralHeight off
            // the control keeps any height, which can leave a strip below the last row that
            // WndProc fills.
            DrawMode = DrawMode.OwnerDrawVariable;
            BorderStyle = BorderStyle.None;
            IntegralHeight = false;
            BackColor = SydaraTheme.Surface;
            DoubleBuffered = true;
        }

        /// <summary>Shows the "···" row menu button (click raises <see cref="MoreClicked"/>).</summary>
        public bool ShowMoreButton { get; set; }

        /// <summary>
        /// Fixed width of the right status badge (<see cref="SydaraTimelineItem.Badge"/>) so the
        /// amount column lines up across rows. 0 = sized to each row's own badge text.
        /// </summary>
        public int BadgeWidth { get; set; }

        public SydaraTimelineItem SelectedTimelineItem => SelectedItem as SydaraTimelineItem;

        /// <summary>
        /// BeginUpdate/EndUpdate suppress repainting while the list is rebuilt; hoverIndex is reset
        /// because it may point past the new rows. A null sequence leaves the list empty.
        /// </summary>
        public void SetItems(IEnumerable<SydaraTimelineItem> items)
        {
            BeginUpdate();
            try
            {
                Items.Clear();
                hoverIndex = -1;
                if (items != null)
                    foreach (var item in items) Items.Add(item);
            }
            finally { EndUpdate(); }
        }

        private SydaraTimelineItem ItemAt(int index)
        {
            // Yields null for out-of-range indices such as -1 and for objects that are not
            // SydaraTimelineItem, so those rows are neither drawn nor treated as headers.
            return index >= 0 && index < Items.Count ? Items[index] as SydaraTimelineItem : null;
        }

        /// <summary>
        /// Setting SelectedIndex re-enters this method, so a run of headers is skipped. A header in
        /// last place stays selected and raises the event. Moving up onto a header from the entry
        /// below it lands on the entry above it.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Date headers are static: step past them to the next entry, or to the previous one
            // when stepping up from the entry below.
            int target = SelectedIndex > 0 && SelectedIndex == lastSelectedIndex - 1 ? SelectedIndex - 1 : SelectedIndex + 1;
            // The index is recorded before SelectedIndex is set again, so the re-entrant call
            // compares against the header just left: moving up from 5 onto a header at 4 targets
            // 3, and if 3 is also a header the next call sees 3 == 4 - 1 and goes on to 2. Moving
            // down, or onto a header at index 0, targets SelectedIndex + 1.
            lastSelectedIndex = SelectedIndex;
            // Base is only called for the row the selection finally rests on, so listeners never
            // see a skipped header; an index of -1 gives a null item and goes straight to base.
            if (ItemAt(SelectedIndex)?.IsHeader == true && target < Items.Count)
                SelectedIndex = target;
            else
                base.OnSelectedIndexChanged(e);
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            e.ItemHeight = ItemAt(e.Index)?.IsHeader == true ? HeaderHeight : EntryHeight;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int index = IndexFromPoint(e.Location);
            // Only the row left and the row entered are repainted; InvalidateIndex ignores -1, so
            // moving onto empty space below the rows just clears the old highlight.
            if (index != hoverIndex)
            {
                int old = hoverIndex;
                hoverIndex = index;
                InvalidateIndex(old);
                InvalidateIndex(index);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            int old = hoverIndex;
            hoverIndex = -1;
            InvalidateIndex(old);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Only a left-button release is tested; headers have no button, and MoreClicked
            // receives the entry plus the click point in client coordinates.
            if (!ShowMoreButton || e.Button != MouseButtons.Left) return;
            int index = IndexFromPoint(e.Location);
            var item = ItemAt(index);
            if (item == null || item.IsHeader) return;
            if (MoreRect(GetItemRectangle(index)).Contains(e.Location))
                MoreClicked?.Invoke(item, e.Location);
        }

        private void InvalidateIndex(int index)
        {
            if (index >= 0 && index < Items.Count)
                Invalidate(GetItemRectangle(index));
        }

        private static Rectangle MoreRect(Rectangle bounds)
        {
            // DrawCard uses the same geometry, so the hit test matches the painted button: a
            // 500×64 row at the origin gives x = 464, y = 18, 28 pixels square.
            return new Rectangle(bounds.Right - MoreSize - 8, bounds.Top + (bounds.Height - MoreSize) / 2, MoreSize, MoreSize);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x14) // WM_ERASEBKGND
            {
                // The item layout only covers part of the client area (last item's bottom can end up
                // above the viewport), which leaves that strip to the system's black erase brush.
                int contentBottom = Items.Count > 0 ? GetItemRectangle(Items.Count - 1).Bottom : 0;
                // With no items contentBottom is 0 and the whole client area is filled; Math.Max
                // keeps the fill from starting above the top when the last row is scrolled out of
                // view.
                if (contentBottom < ClientSize.Height)
                {
                    using (var g = Graphics.FromHdc(m.WParam))
                    using (var brush = new SolidBrush(BackColor))
                        g.FillRectangle(brush, 0, Math.Max(0, contentBottom),
                            ClientSize.Width, ClientSize.Height - Math.Max(0, contentBottom));
                }
                // Returning 1 reports the background as erased, so the default erase never paints
                // over rows that OnDrawItem fills completely itself.
                m.Result = (IntPtr)1;
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            var item = ItemAt(e.Index);
            // A row with zero width or height cannot back a buffer, so it is skipped along with
            // indices that map to no item.
            if (item == null || e.Bounds.Width <= 0 || e.Bounds.Height <= 0) return;

            // Render into an off-screen buffer first so the whole row is painted in one pass.
            using (var buffer = BufferedGraphicsManager.Current.Allocate(e.Graphics, e.Bounds))
            {
                // The buffer Graphics is offset to draw in control coordinates; resetting the
                // transform makes (0,0) the row's top-left, which is why DrawEntry gets an
                // origin-based rectangle and b.Top is 0 in all drawing methods. Render copies the
                // row back to e.Bounds.
                buffer.Graphics.ResetTransform();
                bool selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
                DrawEntry(buffer.Graphics, new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height), e.Index, item, selected);
                buffer.Render(e.Graphics);
            }
        }

        private void DrawEntry(Graphics g, Rectangle b, int index, SydaraTimelineItem item, bool selected)
        {
            using (var bg = new SolidBrush(BackColor))
                g.FillRectangle(bg, b);

            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Running line segment for this row.
            using (var line = new Pen(SydaraTheme.Border, 2f))
            {
                // The first row's segment starts at its middle and the last row's ends there: with
                // 64-pixel rows, index 0 draws from 32 to 64. A single-row list gets a zero-length
                // segment.
                int top = index == 0 ? b.Top + b.Height / 2 : b.Top;
                int bottom = index == Items.Count - 1 ? b.Top + b.Height / 2 : b.Bottom;
                g.DrawLine(line, LineX, top, LineX, bottom);
            }

            if (item.IsHeader)
            {
                DrawHeader(g, b, item.HeaderText);
            }
            else
            {
                DrawCard(g, b, index, item, selected);
            }

            g.SmoothingMode = SmoothingMode.None;
        }

        private static void DrawHeader(Graphics g, Rectangle b, string text)
        {
            var size = TextRenderer.MeasureText(text, FontHeader);
            var chip = new Rectangle(4, b.Top + 8, size.Width + 12, 20);
            using (var path = SydaraTheme.RoundedRect(chip, 4))
            using (var brush = new SolidBrush(SydaraTheme.Tint(SydaraTheme.TextMuted, 0.12)))
                g.FillPath(brush, path);
            TextRenderer.DrawText(g, text, FontHeader, chip, SydaraTheme.TextSecondary,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }

        private void DrawCard(Graphics g, Rectangle b, int index, SydaraTimelineItem item, bool selected)
        {
            // A default (empty) Color falls back: AccentColor to Primary, and BadgeColor and
            // AmountColor below to the accent.
            var accent = item.AccentColor.IsEmpty ? SydaraTheme.Primary : item.AccentColor;
            // The card starts at x = 36, right of the dot, and is b.Width − 40 wide with a floor
            // of 10: a 500-pixel row gives a card from 36 to 496, inset 2 pixels top and bottom.
            var card = new Rectangle(36, b.Top + 2, Math.Max(10, b.Width - LineX - 18), Math.Max(10, b.Height - 4));

            // Selected / hovered card highlight.
            if (selected || index == hoverIndex)
            {
                // A row that is both selected and hovered gets the selected fill and border; rows
                // with neither get only the separator.
                using (var path = SydaraTheme.RoundedRect(card, 6))
                using (var brush = new SolidBrush(selected ? SydaraTheme.PrimarySoft : SydaraTheme.Background))
                {
                    g.FillPath(brush, path);
                    if (selected)
                        using (var border = new Pen(SydaraTheme.Tint(SydaraTheme.Primary, 0.30)))
                            g.DrawPath(border, path);
                }
            }
            else
            {
                // Row separator.
                using (var sep = new Pen(SydaraTheme.Border))
                    g.DrawLine(sep, card.Left + 8, b.Bottom - 1, card.Right - 8, b.Bottom - 1);
            }

            // Timeline dot with halo.
            using (var halo = new SolidBrush(SydaraTheme.Tint(accent, 0.25)))
            using (var dot = new SolidBrush(accent))
            {
                // Drawn after the running line, so the 14-pixel halo and 8-pixel dot sit on top of
                // it at the row's vertical center.
                int cy = b.Top + b.Height / 2;
                g.FillEllipse(halo, LineX - 7, cy - 7, 14, 14);
                g.FillEllipse(dot, LineX - 4, cy - 4, 8, 8);
            }

            // Without an icon the text starts 8 pixels inside the card; with one it starts at
            // iconRect.Right + 12, e.g. 36 + 8 + 38 + 12 = 94.
            int textLeft = card.Left + 8;

            // Icon badge.
            if (item.Icon != IconChar.None)
            {
                var iconRect = new Rectangle(card.Left + 8, b.Top + (b.Height - IconBoxSize) / 2, IconBoxSize, IconBoxSize);
                using (var path = SydaraTheme.RoundedRect(iconRect, 6))
                using (var brush = new SolidBrush(SydaraTheme.Tint(accent, 0.12)))
                    g.FillPath(brush, path);
                // The bitmap is shared from the cache and is not disposed here; it is centered by
                // its own size rather than by the requested 18.
                var bmp = SydaraIconCache.Get(item.Icon, accent, 18);
                if (bmp != null)
                    g.DrawImage(bmp, iconRect.Left + (iconRect.Width - bmp.Width) / 2, iconRect.Top + (iconRect.Height - bmp.Height) / 2);
                textLeft = iconRect.Right + 12;
            }

            // Right edge: [···] [badge] [amounts] …
            int rightEdge = card.Right - 8;
            if (ShowMoreButton)
            {
                // rightEdge moves left as each element claims space: for a 500-pixel row it starts
                // at 488, and the button at x = 464 moves it to 454.
                var moreRect = MoreRect(b);
                using (var path = SydaraTheme.RoundedRect(moreRect, 4))
                using (var pen = new Pen(SydaraTheme.Border))
                using (var brush = new SolidBrush(SydaraTheme.Surface))
                {
                    g.FillPath(brush, path);
                    g.DrawPath(pen, path);
                }
                TextRenderer.DrawText(g, "···", FontTitle, moreRect, SydaraTheme.TextMuted,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                rightEdge = moreRect.Left - 10;
            }
            bool hasBadge = !string.IsNullOrEmpty(item.Badge);
            if (hasBadge || BadgeWidth > 0)
            {
                // A nonzero BadgeWidth reserves the column even on rows without a badge so amounts
                // line up; otherwise the width is the text plus 16 with a floor of 56, e.g. 56
                // from 454 leaves rightEdge at 388.
                int badgeWidth = BadgeWidth > 0 ? BadgeWidth : Math.Max(56, TextRenderer.MeasureText(item.Badge, FontBadge).Width + 16);
                if (hasBadge)
                {
                    var badgeRect = new Rectangle(rightEdge - badgeWidth, b.Top + (b.Height - BadgeHeight) / 2, badgeWidth, BadgeHeight);
                    SydaraTheme.DrawBadge(g, badgeRect, item.Badge, item.BadgeColor.IsEmpty ? accent : item.BadgeColor, FontBadge);
                }
                rightEdge -= badgeWidth + 10;
            }
            // Amount and SubAmount share a 160-pixel column right-aligned on rightEdge, one above
            // the other; rightEdge then drops by 160 with no extra gap, 388 to 228.
            if (!string.IsNullOrEmpty(item.Amount) || !string.IsNullOrEmpty(item.SubAmount))
            {
                TextRenderer.DrawText(g, item.Amount, FontAmount,
                    new Rectangle(rightEdge - AmountWidth, b.Top + 12, AmountWidth, 20),
                    item.AmountColor.IsEmpty ? accent : item.AmountColor,
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                TextRenderer.DrawText(g, item.SubAmount, FontSub,
                    new Rectangle(rightEdge - AmountWidth, b.Top + 34, AmountWidth, 18),
                    SydaraTheme.TextMuted,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                rightEdge -= AmountWidth;
            }

            // Title (+ highlighted fragment) and description in the left column.
            int textWidth = Math.Max(40, rightEdge - 8 - textLeft);

            // Truncate each fragment first so the highlighted part always keeps room at the right
            // (otherwise the highlight is cut off and looks like the title runs straight into "Pending").
            int typedWidth = 0;
            // With those numbers the title column is 228 − 8 − 94 = 126 pixels; its floor of 40
            // holds even when that overlaps the right-side elements.
            if (!string.IsNullOrEmpty(item.Title))
            {
                // The trailing space separates title from highlight; typedWidth is capped at
                // textWidth, so an over-long title leaves no room and the highlight is dropped.
                string typed = string.IsNullOrEmpty(item.TitleHighlight) ? item.Title : item.Title + " ";
                typedWidth = Math.Min(textWidth, TextRenderer.MeasureText(
                    g, typed, FontTitle, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding).Width);
                TextRenderer.DrawText(g, typed, FontTitle,
                    new Rectangle(textLeft, b.Top + 12, textWidth, 20),
                    SydaraTheme.Text, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
            if (!string.IsNullOrEmpty(item.TitleHighlight))
            {
                // The highlight starts where the measured title ends and is drawn only if more
                // than 10 pixels remain; with no Title, typedWidth stays 0 and it takes the whole
                // column.
                int hiWidth = textWidth - typedWidth;
                if (hiWidth > 10)
                    TextRenderer.DrawText(g, item.TitleHighlight, FontTitle,
                        new Rectangle(textLeft + typedWidth, b.Top + 12, hiWidth, 20),
                        SydaraTheme.Primary, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
            // The description is the second line at b.Top + 34, clipped to the same column width
            // as the title.
            TextRenderer.DrawText(g, item.Description, FontDesc,
                new Rectangle(textLeft, b.Top + 34, textWidth, 18),
                SydaraTheme.TextSecondary, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
        }
    }
}

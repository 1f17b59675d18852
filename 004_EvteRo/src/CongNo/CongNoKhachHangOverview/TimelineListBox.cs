/*
 * Shows a customer's debt vouchers as a vertical timeline in an owner-drawn list. Each
 * TimelineEntry is either a date header, which has no Item, or a voucher row. SetEntries replaces
 * the contents, OnMeasureItem sets header and row heights, and OnDrawItem paints the guide line
 * and then either a date pill or a card with a dot, icon tile, status badge, amounts and texts.
 * Selection skips headers, and only the rows whose hover state changed are repainted. A left
 * mouse-up on a row's "···" button raises MoreClicked, using the same MoreRect geometry that the
 * painter uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    internal sealed class TimelineEntry
    {
        public DateTime Date { get; set; }
        public CongNoTimelineItem Item { get; set; }
        /// <summary>
        /// A null Item is what marks an entry as a date header; there is no separate flag.
        /// </summary>
        public bool IsDateHeader => Item == null;
    }

    internal sealed class TimelineListBox : ListBox
    {
        private const int HeaderHeight = 34;
        private const int RowHeight = 64;
        private const int LineX = 22;
        /// <summary>
        /// Side of the square "···" button, which sits 8 pixels from the row's right edge.
        /// </summary>
        private const int MoreSize = 28;
        private const int BadgeWidth = 84;
        /// <summary>
        /// Bitmaps keyed by icon and colour. The cache is static, so it is shared by every
        /// instance, and the shown code only ever adds to it.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<string, Bitmap> IconCache = new System.Collections.Generic.Dictionary<string, Bitmap>();
        private static readonly Font FontDate = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        private static readonly Font FontTitle = new Font("Segoe UI", 9.75f, FontStyle.Bold);
        private static readonly Font FontDesc = new Font("Segoe UI", 9f);
        private static readonly Font FontAmount = new Font("Segoe UI", 10f, FontStyle.Bold);
        private static readonly Font FontSub = new Font("Segoe UI", 8.5f);
        private static readonly Font FontBadge = new Font("Segoe UI", 8.25f, FontStyle.Bold);
        /// <summary>
        /// Receives the clicked voucher and the mouse position in this list's client coordinates.
        /// </summary>
        public event Action<CongNoTimelineItem, Point> MoreClicked;
        private int hoverIndex = -1;
        /// <summary>
        /// The index that was selected before the current change. A header compares against it to
        /// tell whether the user stepped upward.
        /// </summary>
        private int lastSelectedIndex = -1;

        public TimelineListBox()
        {
            // Variable owner draw makes the list call OnMeasureItem for each item, so headers and
            // rows can differ in height.
            DrawMode = DrawMode.OwnerDrawVariable;
            BorderStyle = BorderStyle.None;
            // Turned off so the control keeps its set height instead of snapping to a whole number
            // of rows.
            IntegralHeight = false;
            BackColor = CongNoTheme.Surface;
            DoubleBuffered = true;
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public TimelineEntry SelectedEntry => SelectedItem as TimelineEntry;

        public void SetEntries(System.Collections.Generic.List<TimelineEntry> entries)
        {
            // BeginUpdate holds off repainting while the items are swapped. The finally block runs
            // EndUpdate even if AddRange throws.
            BeginUpdate();
            try
            {
                Items.Clear();
                // Hover indexes refer to the old items, so the hover state is dropped along with
                // them.
                hoverIndex = -1;
                Items.AddRange(entries.Cast<object>().ToArray());
            }
            finally
            {
                EndUpdate();
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            // Selecting a header moves to the next item, or to the previous one when stepping up
            // from the row below. That assignment re-enters this method, so base raises the event
            // for the row, not the header. A header that is the last item stays selected.
            if (SelectedEntry != null && SelectedEntry.IsDateHeader)
            {
                // For example, with a header at index 3: coming up from row 4 gives a target of 2,
                // and any other move gives 4. A header at index 0 always moves to 1.
                int target = SelectedIndex > 0 && SelectedIndex == lastSelectedIndex - 1 ? SelectedIndex - 1 : SelectedIndex + 1;
                if (target < Items.Count)
                {
                    lastSelectedIndex = SelectedIndex;
                    SelectedIndex = target;
                    return;
                }
            }
            lastSelectedIndex = SelectedIndex;
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // An index outside the list falls back to the row height instead of failing on the
            // cast.
            e.ItemHeight = e.Index >= 0 && e.Index < Items.Count && ((TimelineEntry)Items[e.Index]).IsDateHeader
                ? HeaderHeight
                : RowHeight;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var index = IndexFromPoint(e.Location);
            if (index != hoverIndex)
            {
                var previous = hoverIndex;
                hoverIndex = index;
                // Only the old and new rows are invalidated. InvalidateIndex ignores -1, so
                // entering from or leaving to empty space is handled.
                InvalidateIndex(previous);
                InvalidateIndex(index);
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            var previous = hoverIndex;
            hoverIndex = -1;
            InvalidateIndex(previous);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var index = IndexFromPoint(e.Location);
            // Only a left-button release over an existing item is considered; releases over
            // headers are ignored below.
            if (e.Button != MouseButtons.Left || index < 0 || index >= Items.Count)
            {
                return;
            }
            var entry = (TimelineEntry)Items[index];
            if (entry.IsDateHeader)
            {
                return;
            }
            var bounds = GetItemRectangle(index);
            // The button rectangle is recomputed from the item bounds, so the hit test matches the
            // drawn button.
            if (MoreRect(bounds).Contains(e.Location))
            {
                MoreClicked?.Invoke(entry.Item, e.Location);
            }
        }

        private void InvalidateIndex(int index)
        {
            if (index >= 0 && index < Items.Count)
            {
                Invalidate(GetItemRectangle(index));
            }
        }

        private static Rectangle MoreRect(Rectangle bounds)
        {
            // For bounds with Right 400, Top 100 and Height 64, the button sits at x 364, y 118,
            // size 28 by 28, centred vertically.
            return new Rectangle(bounds.Right - MoreSize - 8, bounds.Top + (bounds.Height - MoreSize) / 2, MoreSize, MoreSize);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count)
            {
                return;
            }
            var g = e.Graphics;
            var bounds = e.Bounds;
            var entry = (TimelineEntry)Items[e.Index];
            using (var back = new SolidBrush(BackColor))
            {
                g.FillRectangle(back, bounds);
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Timeline guide line
            using (var guide = new Pen(CongNoTheme.Border, 2))
            {
                // The guide starts at the middle of the first item and ends at the middle of the
                // last, so it does not run past the ends of the timeline.
                int top = e.Index == 0 ? bounds.Top + bounds.Height / 2 : bounds.Top;
                int bottom = e.Index == Items.Count - 1 ? bounds.Top + bounds.Height / 2 : bounds.Bottom;
                g.DrawLine(guide, LineX, top, LineX, bottom);
            }

            if (entry.IsDateHeader)
            {
                var dateText = entry.Date.ToString("dd/MM/yyyy");
                var dateSize = TextRenderer.MeasureText(dateText, FontDate);
                // The pill is 12 pixels wider than the date text and starts at x 4, so it is drawn
                // over the guide line at x 22.
                var pill = new Rectangle(4, bounds.Top + 8, dateSize.Width + 12, 20);
                using (var path = CongNoTheme.RoundedRect(pill, 4))
                using (var brush = new SolidBrush(CongNoTheme.Tint(CongNoTheme.TextMuted, 0.12)))
                {
                    g.FillPath(brush, path);
                }
                TextRenderer.DrawText(g, dateText, FontDate, pill, CongNoTheme.TextSecondary,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                return;
            }

            var item = entry.Item;
            var selected = (e.State & DrawItemState.Selected) == DrawItemState.Selected;
            var kindColor = CongNoTheme.KindColor(item.Kind);
            // The card starts at x 36, right of the dot, and with Left 0 its right edge falls 4
            // pixels inside the row.
            var card = new Rectangle(36, bounds.Top + 2, bounds.Width - LineX - 18, bounds.Height - 4);

            if (selected || e.Index == hoverIndex)
            {
                using (var path = CongNoTheme.RoundedRect(card, 6))
                using (var brush = new SolidBrush(selected ? CongNoTheme.PrimarySoft : CongNoTheme.Background))
                {
                    g.FillPath(brush, path);
                    if (selected)
                    {
                        using (var border = new Pen(CongNoTheme.Tint(CongNoTheme.Primary, 0.3)))
                        {
                            g.DrawPath(border, path);
                        }
                    }
                }
            }
            else
            {
                using (var divider = new Pen(CongNoTheme.Border))
                {
                    // The divider is drawn only on rows that are neither selected nor hovered; a
                    // filled card replaces it otherwise.
                    g.DrawLine(divider, card.Left + 8, bounds.Bottom - 1, card.Right - 8, bounds.Bottom - 1);
                }
            }

            // Timeline dot
            using (var halo = new SolidBrush(CongNoTheme.Tint(kindColor, 0.25)))
            using (var dotBrush = new SolidBrush(kindColor))
            {
                int cy = bounds.Top + bounds.Height / 2;
                // A 14-pixel tinted halo and an 8-pixel dot, both centred on the guide line at the
                // row's vertical middle.
                g.FillEllipse(halo, LineX - 7, cy - 7, 14, 14);
                g.FillEllipse(dotBrush, LineX - 4, cy - 4, 8, 8);
            }

            // Icon tile
            var tile = new Rectangle(card.Left + 8, bounds.Top + (bounds.Height - 38) / 2, 38, 38);
            using (var path = CongNoTheme.RoundedRect(tile, 6))
            using (var brush = new SolidBrush(CongNoTheme.Tint(kindColor, 0.12)))
            {
                g.FillPath(brush, path);
            }
            var icon = GetIcon(item.Kind, kindColor);
            // Centres the cached 18-pixel icon inside the 38-pixel tile.
            g.DrawImage(icon, tile.Left + (tile.Width - icon.Width) / 2, tile.Top + (tile.Height - icon.Height) / 2);

            // More button
            var more = MoreRect(bounds);
            using (var path = CongNoTheme.RoundedRect(more, 4))
            using (var border = new Pen(CongNoTheme.Border))
            using (var back2 = new SolidBrush(CongNoTheme.Surface))
            {
                g.FillPath(back2, path);
                g.DrawPath(border, path);
            }
            TextRenderer.DrawText(g, "···", FontTitle, more, CongNoTheme.TextMuted,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            // Badge
            int rightEdge = more.Left - 10;
            // With more.Left 364, rightEdge is 354 and amountRight is 260. A badge starts at 270,
            // which also gives 260, so the amount column lines up whether or not a badge is drawn.
            int amountRight = rightEdge - BadgeWidth - 10;
            int amountWidth = 160;
            var status = item.TrangThai;
            if (status != CongNoTrangThai.None)
            {
                var badge = new Rectangle(rightEdge - BadgeWidth, bounds.Top + (bounds.Height - 24) / 2, BadgeWidth, 24);
                CongNoTheme.DrawBadge(g, badge, CongNoTheme.StatusText(status), CongNoTheme.StatusColor(status), FontBadge);
                amountRight = badge.Left - 10;
            }

            // Amounts
            var amountRect = new Rectangle(amountRight - amountWidth, bounds.Top + 12, amountWidth, 20);
            // A minus sign appears only when the voucher affects debt and is not an increase.
            var amountText = (!item.IsTang && item.AffectsDebt ? "-" : string.Empty) + CongNoTheme.Money(item.SoTien);
            // Vouchers that do not affect debt show their amount in the muted colour instead of
            // the kind colour.
            TextRenderer.DrawText(g, amountText, FontAmount, amountRect,
                item.AffectsDebt ? kindColor : CongNoTheme.TextMuted,
                TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            // The second line of the row starts HeaderHeight (34) pixels below the row top, level
            // with the description on the left.
            var subRect = new Rectangle(amountRight - amountWidth, bounds.Top + HeaderHeight, amountWidth, 18);
            TextRenderer.DrawText(g, SubAmountText(item), FontSub, subRect, CongNoTheme.TextMuted,
                TextFormatFlags.EndEllipsis | TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            // Texts
            int textLeft = tile.Right + 12;
            // The text width never drops below 40. With a row 800 wide, amountRight is 660 and
            // textLeft is 94, giving 398.
            int textWidth = Math.Max(40, amountRight - amountWidth - textLeft - 8);
            // The trailing space is measured with the title, so the voucher number drawn in the
            // primary colour starts just after it.
            var title = item.TenLoai + " ";
            var titleSize = TextRenderer.MeasureText(g, title, FontTitle, Size.Empty, TextFormatFlags.NoPadding);
            TextRenderer.DrawText(g, title, FontTitle, new Point(textLeft, bounds.Top + 12), CongNoTheme.Text, TextFormatFlags.NoPadding);
            TextRenderer.DrawText(g, item.SoChungTu, FontTitle,
                new Rectangle(textLeft + titleSize.Width, bounds.Top + 12, Math.Max(10, textWidth - titleSize.Width), 20),
                CongNoTheme.Primary, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);
            TextRenderer.DrawText(g, item.MoTa, FontDesc, new Rectangle(textLeft, bounds.Top + HeaderHeight, textWidth, 18),
                CongNoTheme.TextSecondary, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);
        }

        /// <summary>
        /// Checks run in order and the first match wins. A voucher that does not affect debt always
        /// gets one of the two fixed messages, whatever its kind. A receipt tied to invoices shows
        /// what is still owed on them.
        /// </summary>
        private static string SubAmountText(CongNoTimelineItem item)
        {
            if (!item.AffectsDebt)
            {
                return item.IsChungTuNo ? "Chưa ghi sổ công nợ" : "Không ảnh hưởng công nợ";
            }
            if (item.IsChungTuNo)
            {
                return "Nợ: " + CongNoTheme.Money(item.ConNo);
            }
            if (item.Kind == CongNoVoucherKind.PhieuThu && item.HoaDonLienQuan.Count > 0)
            {
                return "Còn lại: " + CongNoTheme.Money(item.ConNoHoaDonLienQuan);
            }
            if (item.Kind == CongNoVoucherKind.PhieuThu || item.Kind == CongNoVoucherKind.PhieuChi)
            {
                return string.IsNullOrEmpty(item.TenLoaiThuChi) ? "Không gắn hóa đơn" : item.TenLoaiThuChi;
            }
            return item.DienGiai;
        }

        private static Bitmap GetIcon(CongNoVoucherKind kind, Color color)
        {
            // Any kind not listed here falls back to the plain invoice icon.
            var icon = kind == CongNoVoucherKind.HoaDon ? IconChar.FileInvoiceDollar
                : kind == CongNoVoucherKind.PhieuThu ? IconChar.MoneyBillWave
                : kind == CongNoVoucherKind.PhieuChi ? IconChar.HandHoldingDollar
                : kind == CongNoVoucherKind.GiamTru ? IconChar.ArrowRotateLeft
                : IconChar.FileInvoice;
            // The colour's ARGB value is part of the key, so the same icon in different colours is
            // cached separately.
            var key = icon.ToString() + "|" + color.ToArgb();
            Bitmap bitmap;
            if (!IconCache.TryGetValue(key, out bitmap))
            {
                bitmap = icon.ToBitmap(color, 18);
                IconCache[key] = bitmap;
            }
            return bitmap;
        }
    }
}

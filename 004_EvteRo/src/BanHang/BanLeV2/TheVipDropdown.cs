/*
 * Shows a custom-drawn popup of VIP card matches next to a text box while the user types. ShowFor
 * stores the result rows and keyword, sizes the popup from the row count and the free screen
 * space, resets the nested list and then shows or moves the popup. The text box keeps focus and
 * forwards keys to HandleKey, while the nested list handles the mouse itself. Both keys and clicks
 * end in Pick, which closes the popup and raises Picked with the chosen row. The nested list reads
 * the owner's rows and keyword when painting but keeps its own count, scroll, selection and hover
 * state, so Reset has to follow every change to the rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;

namespace EvteRo.BanHang.BanLeV2
{
    //
    // Bảng thả gợi ý thẻ VIP dưới ô "SĐT / mã thẻ": một ToolStripDropDown tự vẽ, bọc ResultList.
    // Bàn phím vẫn ở ô nhập; ô nhập chuyển phím qua HandleKey.
    //
    internal class TheVipDropdown : ToolStripDropDown
    {
        /// <summary>
        /// Nested painter hosted in the dropdown; it reads rows and keyword from this instance
        /// while drawing.
        /// </summary>
        private readonly ResultList list;
        private readonly ToolStripControlHost host;
        /// <summary>
        /// Current results, replaced by each ShowFor call and indexed by Pick and the painter;
        /// ShowFor swaps null for an empty list.
        /// </summary>
        private List<DataRow> rows = new List<DataRow>();
        /// <summary>
        /// Text highlighted inside each row; ShowFor turns null into an empty string.
        /// </summary>
        private string keyword = string.Empty;

        public TheVipDropdown()
        {
            AutoClose = false;                 // bàn phím ở ô nhập, không ở đây.
            DropShadowEnabled = true;
            Padding = Margin = Padding.Empty;
            BackColor = BanLeTheme.Surface;
            // The list gets this instance so that clicks can reach Pick and painting can read rows
            // and keyword.
            list = new ResultList(this);
            // AutoSize is off so the host keeps exactly the size ShowFor assigns.
            host = new ToolStripControlHost(list)
            { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false };
            Items.Add(host);
        }
        #region Kích thước theo chữ, không theo hệ số nhân

        private static readonly Font FontTitle = new Font("Segoe UI", 10f, FontStyle.Bold);
        private static readonly Font FontSub = new Font("Segoe UI", 9f, FontStyle.Regular);
        private static readonly Font FontBadge = new Font("Segoe UI", 8.5f, FontStyle.Bold);
        private static readonly Color ColorSub = Color.FromArgb(71, 85, 105);

        private const int MaxVisibleRows = 6;
        private const int RowPadding = 7;          // px trên/px dưới mỗi hàng.
        private const int LineGap = 3;

        /// <summary>
        /// Height comes from font metrics: two paddings of 7, the title line, a 3 px gap and the
        /// sub line. With line heights of 19 and 15 that gives 14 + 19 + 3 + 15 = 51 px.
        /// </summary>
        private static int RowHeight { get { return RowPadding * 2 + FontTitle.Height + LineGap + FontSub.Height; } }

        /// <summary>
        /// Height of the single message area used when there are no results.
        /// </summary>
        private static int EmptyHeight { get { return FontSub.Height + 18; } }
        #endregion
        #region Mở/đóng

        /// <summary>
        /// Hiện/cập nhật bảng ngay dưới (hoặc trên, nếu hết chỗ) ô nhập đang gõ.
        /// </summary>
        public void ShowFor(Control owner, List<DataRow> results, string key)
        {
            rows = results ?? new List<DataRow>();
            keyword = key ?? string.Empty;

            var screen = Screen.FromControl(owner).WorkingArea;
            var bounds = owner.RectangleToScreen(owner.ClientRectangle);
            // Both room values leave a 2 px gap between the text box and the popup.
            int belowRoom = screen.Bottom - (bounds.Bottom + 2);
            int aboveRoom = (bounds.Top - 2) - screen.Top;
            // Opens below if one row plus border fits there, or if below has at least as much room
            // as above. With belowRoom 30, RowHeight 51 and aboveRoom 400, it opens above.
            bool openBelow = belowRoom >= RowHeight + 2 || belowRoom >= aboveRoom;
            int availableHeight = openBelow ? belowRoom : aboveRoom;

            // Chiều cao theo số hàng thực có.
            int maxRows = Math.Max(1, (availableHeight - 2) / RowHeight);
            // Rows shown are min(6, what fits, result count), never below 1. With no results the
            // height uses EmptyHeight instead.
            int visibleRows = Math.Max(1, Math.Min(Math.Min(MaxVisibleRows, maxRows), rows.Count));
            // Width is at least the box width and at least 320 px scaled by DPI/96 (480 at 144
            // DPI), capped at the screen width minus 20.
            int width = Math.Min(Math.Max(owner.Width, (int)(320 * PrineVo.ControlDpi.GetDeviceDpi(owner) / 96f)), screen.Width - 20);
            // The extra 2 px covers the 1 px border top and bottom, matching the list's RowsArea.
            var size = new Size(width, (rows.Count == 0 ? EmptyHeight : visibleRows * RowHeight) + 2);
            // The size is set only when it changes, so typing that keeps the same row count does
            // not resize the popup.
            if (list.Size != size)
            {
                list.Size = size;
                host.Size = size;
                Size = size;
            }
            // Must follow the row swap so that the list's count, scroll and selection match the
            // new data; it selects the first row when there is one.
            list.Reset(rows.Count);

            // The popup must stay inside the working area (long names / wide DPI -> wider popup).
            int x = Math.Max(screen.Left, Math.Min(bounds.Left, screen.Right - size.Width));
            // When opening above, the popup's bottom edge sits 2 px above the box.
            int y = openBelow ? bounds.Bottom + 2 : bounds.Top - 2 - size.Height;
            var desired = new Point(x, y);
            // Later calls while the popup is open only move it, and only if the position changed.
            if (!Visible) Show(desired);
            else if (Location != desired) Location = desired;
        }
        #endregion
        #region Bàn phím

        /// <summary>
        /// Phím từ ô nhập: <c>Down/Up</c> chuyển dòng chọn, <c>Enter</c> chọn, <c>Esc</c> đóng.
        /// Trả <c>true</c> khi đã xử lý; chưa có dòng chọn thì Enter trả <c>false</c> để ô nhập xử lý bình thường.
        /// </summary>
        public bool HandleKey(KeyEventArgs e)
        {
            // Down and Up report handled even with no rows, so the box never receives them while
            // the popup gets keys.
            int count = rows.Count;
            switch (e.KeyCode)
            {
                case Keys.Down:
                    // Stops at the last row; from -1 (no selection) Down goes to 0.
                    if (count > 0) list.SelectedIndex = Math.Min(count - 1, list.SelectedIndex + 1);
                    return true;
                case Keys.Up:
                    // Stops at row 0; the setter also clamps, so -1 becomes 0.
                    if (count > 0) list.SelectedIndex = Math.Max(0, list.SelectedIndex - 1);
                    return true;
                case Keys.Enter:
                    // Reset selects row 0 whenever rows exist, so Enter falls through to the box
                    // mainly when the list is empty.
                    if (list.SelectedIndex < 0) return false;
                    Pick(list.SelectedIndex);
                    return true;
                case Keys.Escape:
                    // AutoClose is off, so Escape and Pick are the ways this class itself closes
                    // the popup.
                    Close();
                    return true;
            }
            return false;
        }

        private void Pick(int index)
        {
            // Ignores indexes outside the current rows.
            if (index < 0 || index >= rows.Count) return;
            var row = rows[index];

            // Closing before raising Picked means handlers run with the popup already closed.
            Close();

            Picked?.Invoke(row);
        }

        /// <summary>Phát ra khi người dùng chọn một thẻ (Enter hoặc click).</summary>
        public event Action<DataRow> Picked;
        #endregion
        /// <summary>
        /// Draws the rows, scrolls them and handles mouse hover and clicks without taking focus.
        /// </summary>
        private class ResultList : Control
        {
            private readonly TheVipDropdown owner;
            /// <summary>
            /// Row count copied in Reset; it can differ from the owner's rows until Reset runs.
            /// </summary>
            private int count;
            /// <summary>
            /// Index of the first visible row.
            /// </summary>
            private int top;
            private int selected = -1;
            /// <summary>
            /// Row under the mouse, or -1.
            /// </summary>
            private int hover = -1;

            public ResultList(TheVipDropdown owner)
            {
                this.owner = owner;
                SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                    | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                // Không giành focus.
                SetStyle(ControlStyles.Selectable, false);
                TabStop = false;
                BackColor = BanLeTheme.Surface;
            }

            /// <summary>Vùng vẽ hàng, không tính viền <c>1px</c>.</summary>
            private Rectangle RowsArea { get { return new Rectangle(1, 1, Width - 2, Math.Max(0, Height - 2)); } }

            /// <summary>
            /// At least 1, so scrolling always keeps one row in view even when the area is shorter
            /// than a row.
            /// </summary>
            private int VisibleRows { get { return Math.Max(1, RowsArea.Height / RowHeight); } }

            /// <summary>
            /// With 10 rows and 6 visible, MaxTop is 4.
            /// </summary>
            private int MaxTop { get { return Math.Max(0, count - VisibleRows); } }

            /// <summary>Chỉ số hàng đang chọn; -1 = chưa chọn. Tự cuộn <see cref="top"/> để hàng chọn
            /// luôn nằm trong vùng nhìn thấy.</summary>
            public int SelectedIndex
            {
                get { return selected; }
                set
                {
                    // Clamps to a valid row; with an empty list any value becomes -1.
                    value = count == 0 ? -1 : Math.Max(0, Math.Min(count - 1, value));
                    if (value == selected) return;
                    selected = value;
                    if (value >= 0)
                    {
                        // Scrolls as little as possible: with top 0 and 6 visible, selecting row 7
                        // sets top to 2.
                        if (value < top) top = value;
                        else if (value >= top + VisibleRows) top = value - VisibleRows + 1;
                    }
                    // Keeps top in range even when the selection is cleared.
                    top = Math.Max(0, Math.Min(MaxTop, top));
                    Invalidate();
                }
            }
            /// <summary>Đặt lại sau khi nạp kết quả mới: cuộn về đầu, tự chọn dòng đầu tiên.</summary>
            public void Reset(int newCount)
            {
                count = newCount;
                top = 0;
                hover = -1;
                // Sets the field directly, skipping the setter's scroll logic, because top is
                // already 0.
                selected = count > 0 ? 0 : -1;
                Invalidate();
            }
            /// <summary>Chỉ số dòng dưới điểm <paramref name="p"/> hoặc -1 nếu trỏ ngoài vùng hàng.</summary>
            private int IndexFromPoint(Point p)
            {
                Rectangle rows = RowsArea;
                if (count == 0 || !rows.Contains(p)) return -1;
                // With top 3, rows.Top 1, RowHeight 51 and p.Y 110, the index is 3 + 109/51 = 5.
                int index = top + (p.Y - rows.Top) / RowHeight;
                // Blank space below the last row counts as no row.
                return index < count ? index : -1;
            }
            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);
                // Moves one row per wheel event whatever the delta size; a positive delta scrolls
                // up.
                int next = Math.Max(0, Math.Min(MaxTop, top - Math.Sign(e.Delta)));
                if (next == top) return;
                top = next;
                Invalidate();
            }
            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                int index = IndexFromPoint(e.Location);
                if (index != hover)
                {
                    hover = index;
                    Invalidate();
                }
                Cursor = index >= 0 ? Cursors.Hand : Cursors.Default;
            }
            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                if (hover == -1) return;
                hover = -1;
                Invalidate();
            }
            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                int index = IndexFromPoint(e.Location);
                // Only the left button picks a row.
                if (index >= 0 && e.Button == MouseButtons.Left) owner.Pick(index);
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.Clear(BanLeTheme.Surface);

                Rectangle rows = RowsArea;
                var data = owner.rows;

                if (count == 0)
                {
                    TextRenderer.DrawText(g, "Không tìm thấy thẻ VIP còn hiệu lực", FontSub,
                        new Rectangle(rows.X + 12, rows.Y, rows.Width - 16, rows.Height),
                        BanLeTheme.TextMuted, TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
                }
                else
                {
                    // A scrollbar appears only when rows exceed the visible area, and row content
                    // shrinks by 6 px to leave it room.
                    bool scrollbar = count > VisibleRows;
                    int contentWidth = rows.Width - (scrollbar ? 6 : 0);

                    // Chỉ vẽ phần nhìn thấy.
                    g.SetClip(rows);
                    // Also bounded by data.Count in case count and the owner's rows disagree.
                    for (int r = top; r < count && r < data.Count; r++)
                    {
                        int y = rows.Top + (r - top) * RowHeight;
                        // Stops once a row would start below the area; a partly visible last row
                        // is cut off by the clip.
                        if (y >= rows.Bottom) break;
                        DrawRow(g, data[r], new Rectangle(rows.X, y, contentWidth, RowHeight), r == selected, r == hover);
                    }
                    g.ResetClip();

                    if (scrollbar)
                    {
                        // Thumb length follows the visible share, at least 16 px: height 306 with
                        // 6 of 12 rows gives 153.
                        int thumb = Math.Max(16, rows.Height * VisibleRows / count);
                        // The thumb moves with top/MaxTop: with top 3 and MaxTop 6 it starts at 1
                        // + 153 * 3 / 6 = 77.
                        int thumbTop = rows.Top + (rows.Height - thumb) * top / Math.Max(1, MaxTop);
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                        using (var path = BanLeTheme.RoundedRect(new Rectangle(rows.Right - 5, thumbTop + 2, 4, thumb - 4), 2))
                        using (var brush = new SolidBrush(BanLeTheme.Border))
                            g.FillPath(brush, path);
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
                    }
                }
                // The border is drawn last so rows never cover it.
                using (var pen = new Pen(BanLeTheme.Border)) g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
            private void DrawRow(Graphics g, DataRow row, Rectangle bounds, bool isSelected, bool isHover)
            {
                // Selection colour takes precedence over hover.
                using (var fill = new SolidBrush(isSelected ? BanLeTheme.PrimarySoft : (isHover ? BanLeTheme.Background : BanLeTheme.Surface)))
                    g.FillRectangle(fill, bounds);
                if (isSelected) using (var accent = new SolidBrush(BanLeTheme.Primary)) g.FillRectangle(accent, bounds.X, bounds.Y, 3, bounds.Height);
                using (var pen = new Pen(BanLeTheme.Border)) g.DrawLine(pen, bounds.X + 10, bounds.Bottom - 1, bounds.Right - 10, bounds.Bottom - 1);

                int left = bounds.X + 12;
                int right = bounds.Right - 10;
                int line1 = bounds.Y + RowPadding;
                int line2 = line1 + FontTitle.Height + LineGap;

                // Dòng 1: tên khách (đang gõ highlight) + nhãn hạng căn phải.
                string tier = CoreCols.GetString("LoaiThe", row);
                int nameRight = right;
                if (!string.IsNullOrEmpty(tier))
                {
                    string badge = tier.ToUpperInvariant();
                    int badgeWidth = TextRenderer.MeasureText(g, badge, FontBadge).Width + 12;
                    int badgeHeight = FontBadge.Height + 4;
                    var badgeBounds = new Rectangle(right - badgeWidth, line1, badgeWidth, badgeHeight);
                    BanLeTheme.DrawBadge(g, badgeBounds, badge, BanLeTheme.TierColor(tier), FontBadge);
                    nameRight = badgeBounds.Left - 8;
                }
                // Điểm tích lũy căn phải ở dòng 2.
                string points = BanLeTheme.Number(CoreCols.GetDouble("DiemTichLuy", row)) + " điểm";
                // Measured without padding and with no size limit, giving the plain single-line
                // width plus 4 px slack.
                int pointsWidth = TextRenderer.MeasureText(g, points, FontSub, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding).Width + 4;
                TextRenderer.DrawText(g, points, FontSub, new Rectangle(right - pointsWidth, line2, pointsWidth, FontSub.Height + 4),
                    BanLeTheme.Primary, TextFormatFlags.Right | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                // Line-two text ends 8 px before the points label.
                int subRight = right - pointsWidth - 8;

                PosScanDropdown.DrawHighlighted(g, CoreCols.GetString("TenKH", row), FontTitle, BanLeTheme.Text,
                    new Point(left, line1), owner.keyword, Math.Max(20, nameRight - left));

                // Dòng 2: SĐT · mã thẻ.
                string phone = CoreCols.GetString("DienThoai", row);
                int x = left;
                if (!string.IsNullOrEmpty(phone))
                {
                    // The phone gets at most half the remaining width; its returned width advances
                    // x so the separator follows the drawn text.
                    x += PosScanDropdown.DrawHighlighted(g, phone, FontSub, ColorSub, new Point(x, line2),
                        owner.keyword, Math.Max(20, (subRight - x) / 2));
                    TextRenderer.DrawText(g, " · ", FontSub, new Point(x, line2), BanLeTheme.TextMuted, TextFormatFlags.NoPadding);
                    x += TextRenderer.MeasureText(g, " · ", FontSub, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.NoPadding).Width;
                }
                // The card code takes the rest of the line, at least 20 px.
                PosScanDropdown.DrawHighlighted(g, CoreCols.GetString("MaThe", row), FontSub, ColorSub, new Point(x, line2),
                    owner.keyword, Math.Max(20, subRight - x));
            }
        }
    }
}

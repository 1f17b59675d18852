/*
 * Shows product search results as a keyboard-driven popup list drawn under or over a search
 * control. ShowFor stores the rows, keyword and header text, sizes the hosted ResultList to at
 * most eight rows that fit in the screen's working area, resets the selection to the first row,
 * and then shows or moves the popup. The owning form passes navigation keys to HandleKey, which
 * moves the list's SelectedIndex or picks the selected row. Pick closes the popup unless Shift is
 * held, then raises Picked. ResultList reads the dropdown's rows, keyword, header text, Stock and
 * InCart directly while painting, and its row count is kept in step with rows only through Reset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TalriRo;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>
    /// Dropdown kết quả tìm nhanh kiểu POS.
    ///
    /// Phần danh sách là một <see cref="Control"/> tự vẽ (UserPaint) thay vì <c>ListBox</c>,
    /// để:
    /// <list type="bullet">
    /// <item><description>tối đa 8 dòng hiện <b>cùng lúc</b> với thanh kéo bên phải;</description></item>
    /// <item><description>vẽ gọn: ảnh thumbnail lấy từ <see cref="ProductImageCache"/>, badge tồn kho,
    /// dòng phụ ghi <i>Mã</i> rồi <i>Màu</i>/<i>Size</i>/<i>ĐVT</i> (thiếu phần nào thì bỏ phần đó);</description></item>
    /// <item><description>tô từ khoá tìm bằng so khớp <b>không dấu</b>.</description></item>
    /// </list>
    /// Hoạt động hoàn toàn bằng phím: Up/Down/PgUp/PgDn/Enter ở cấp form
    /// (ToolStrip với <see cref="ToolStripDropDown.AutoClose"/>=false), Escape đóng.
    /// Popup nằm sát dưới (hoặc trên, nếu thiếu chỗ) ô tìm, viền xám.
    /// </summary>
    internal class PosScanDropdown : ToolStripDropDown
    {
        /// <summary>
        /// Caps both the rows shown at once and the step that PageUp and PageDown move by.
        /// </summary>
        private const int MaxVisibleRows = 8;
        /// <summary>
        /// A minimum width at 96 DPI that ShowFor scales by the owner's device DPI; for example, at
        /// 144 DPI it becomes 640 * 144 / 96 = 960 pixels.
        /// </summary>
        private const int MinWidth96 = 640;
        private const int RowPadding = 8;
        private const int LineGap = 4;

        /// <summary>
        /// These fonts are static and shared by every instance, and RowHeight is derived from the
        /// title and sub-line font heights.
        /// </summary>
        private static readonly Font FontTitle = new Font("Segoe UI", 10.5f, FontStyle.Bold);
        private static readonly Font FontPrice = new Font("Segoe UI", 11.5f, FontStyle.Bold);
        private static readonly Color ColorPrice = Color.FromArgb(3, 105, 161);
        private static readonly Font FontSub = new Font("Segoe UI", 9.5f, FontStyle.Regular);
        private static readonly Font FontHeader = new Font("Segoe UI", 9.5f, FontStyle.Regular);
        private static readonly Font FontBadge = new Font("Segoe UI", 9f, FontStyle.Bold);
        private static readonly Color ColorHeader = Color.FromArgb(71, 85, 105);
        private static readonly Color ColorSub = Color.FromArgb(51, 65, 85);
        private static readonly Color ColorSubDot = Color.FromArgb(100, 116, 139);

        /// <summary>Chọn một dòng. keepOpen = shift-Enter: thêm tiếp không đóng popup.</summary>
        public event Action<DataRow, bool> Picked;

        /// <summary>map Code → tồn kho khả dụng; null = không hiện badge tồn.</summary>
        public IDictionary<string, double> Stock { get; set; }

        /// <summary>Đã có bao nhiêu SL trong giỏ cho một mã (trừ vào tồn kho hiển thị); null = không trừ.</summary>
        public Func<string, double> InCart { get; set; }

        /// <summary>
        /// The only item in the dropdown; host wraps this control so it can sit in the ToolStrip
        /// item collection.
        /// </summary>
        private readonly ResultList list;
        private readonly ToolStripControlHost host;
        /// <summary>
        /// Replaced, not copied, by each ShowFor call, and ResultList paints straight from this
        /// list.
        /// </summary>
        private List<DataRow> rows = new List<DataRow>();
        private string keyword = string.Empty;
        private string headerText = string.Empty;

        public PosScanDropdown()
        {
            // With AutoClose off, the popup closes only through Escape, a pick without Shift, or
            // an explicit Close by the caller.
            AutoClose = false;
            DropShadowEnabled = true;
            Padding = Margin = Padding.Empty;
            BackColor = BanLeTheme.Surface;

            list = new ResultList(this);
            host = new ToolStripControlHost(list) { Padding = Padding.Empty, Margin = Padding.Empty, AutoSize = false };
            Items.Add(host);
        }

        /// <summary>
        /// The header strip takes space only when there are no results, because headerText is empty
        /// otherwise.
        /// </summary>
        private int HeaderHeight => string.IsNullOrEmpty(headerText) ? 0 : FontHeader.Height + 14;

        /// <summary>
        /// Two paddings plus the title line, the gap and the sub line; for example, with font
        /// heights of 19 and 17 pixels a row is 16 + 19 + 4 + 17 = 56 pixels.
        /// </summary>
        internal static int RowHeight => RowPadding * 2 + FontTitle.Height + LineGap + FontSub.Height;

        public void ShowFor(Control owner, List<DataRow> results, int total, string key)
        {
            // A null result is treated as an empty list, so rows.Count and the list's count agree
            // after Reset.
            rows = results ?? new List<DataRow>();
            keyword = key ?? string.Empty;
            headerText = rows.Count == 0
                ? "Không tìm thấy sản phẩm"
                : string.Empty;

            Rectangle screen = Screen.FromControl(owner).WorkingArea;
            Rectangle ownerScreen = owner.RectangleToScreen(owner.ClientRectangle);

            // Both spaces are measured inside the working area, leaving a 2-pixel gap from the
            // owner's edge.
            int spaceBelow = screen.Bottom - (ownerScreen.Bottom + 2);
            int spaceAbove = ownerScreen.Top - 2 - screen.Top;
            // The popup goes below when a header plus one row fits there, or when below has at
            // least as much room as above.
            bool below = spaceBelow >= HeaderHeight + RowHeight + 2 || spaceBelow >= spaceAbove;
            int available = below ? spaceBelow : spaceAbove;
            // At least one row is kept even when the space is too small. For example, 300 pixels
            // available with no header and 56-pixel rows gives (300 - 0 - 2) / 56 = 5 rows.
            int fitRows = Math.Max(1, (available - HeaderHeight - 2) / RowHeight);
            // The shown rows are the smallest of 8, the rows that fit and the result count, but
            // never below 1. An empty result still gets zero row height in the content size.
            int visibleRows = Math.Max(1, Math.Min(Math.Min(MaxVisibleRows, fitRows), rows.Count));

            int minWidth = (int)(MinWidth96 * PrineVo.ControlDpi.GetDeviceDpi(owner) / 96f);
            // The popup is the owner's width but no narrower than the scaled minimum, and never
            // wider than the screen minus 20 pixels.
            int width = Math.Min(Math.Max(owner.Width, minWidth), screen.Width - 20);
            // The extra 2 pixels cover the 1-pixel top and bottom border that RowsArea subtracts.
            Size contentSize = new Size(width,
                HeaderHeight + (rows.Count == 0 ? 0 : visibleRows * RowHeight) + 2);
            // The list, the host and the dropdown are resized together, and only when the needed
            // size changes.
            if (list.Size != contentSize)
            {
                list.Size = contentSize;
                host.Size = contentSize;
                Size = contentSize;
                // Mono's host leaves the list where it centred it against the host's former height.
                list.Location = Point.Empty;
            }
            // Every new result set selects the first row and scrolls back to the top, even when
            // the popup is already open.
            list.Reset(rows.Count);

            // The popup is left-aligned with the owner, shifted left so its right edge stays on
            // screen, but never past the screen's left edge.
            int x = Math.Max(screen.Left, Math.Min(ownerScreen.Left, screen.Right - contentSize.Width));
            // Below puts the top 2 pixels under the owner; above puts the bottom 2 pixels over it.
            int y = below ? ownerScreen.Bottom + 2 : ownerScreen.Top - 2 - contentSize.Height;
            Point location = new Point(x, y);
            // A hidden popup is shown at the location; a visible one is only moved, and only if
            // the location differs.
            if (!Visible)
            {
                Show(location);
            }
            else if (Location != location)
            {
                Location = location;
            }
        }

        /// <summary>Xử lý phím điều hướng (gọi từ form, không cần focus ô tìm).</summary>
        public bool HandleKey(KeyEventArgs e)
        {
            // Arrow and page keys report handled even when the list is empty. Enter with nothing
            // selected returns false, so the key stays unhandled.
            int count = rows.Count;
            switch (e.KeyCode)
            {
                case Keys.Down:
                    if (count > 0) list.SelectedIndex = Math.Min(count - 1, list.SelectedIndex + 1);
                    return true;
                case Keys.Up:
                    if (count > 0) list.SelectedIndex = Math.Max(0, list.SelectedIndex - 1);
                    return true;
                case Keys.PageDown:
                    // Paging steps by MaxVisibleRows, not by the rows actually shown. From index
                    // 3, 20 rows reach 11, while 10 rows clamp to 9.
                    if (count > 0) list.SelectedIndex = Math.Min(count - 1, list.SelectedIndex + MaxVisibleRows);
                    return true;
                case Keys.PageUp:
                    if (count > 0) list.SelectedIndex = Math.Max(0, list.SelectedIndex - MaxVisibleRows);
                    return true;
                case Keys.Enter:
                    if (list.SelectedIndex >= 0)
                    {
                        // Shift+Enter passes keepOpen so the popup stays open after the pick.
                        Pick(list.SelectedIndex, keepOpen: e.Shift);
                        return true;
                    }
                    return false;
                case Keys.Escape:
                    Close();
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Handles Escape the same way HandleKey does when key messages reach the dropdown itself.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void Pick(int index, bool keepOpen)
        {
            // Out-of-range indices are ignored and raise nothing.
            if (index < 0 || index >= rows.Count) return;
            DataRow row = rows[index];
            // The popup closes before Picked is raised, so handlers see it closed. With keepOpen
            // it stays visible with the same selection.
            if (!keepOpen)
            {
                Close();
            }
            Picked?.Invoke(row, keepOpen);
        }

        /// <summary>
        /// Vẽ <paramref name="text"/> rồi tô nền nhạt (<see cref="BanLeTheme.Primary"/>) đúng phần
        /// khớp <paramref name="keyword"/> — so khớp đã bỏ dấu.
        /// </summary>
        internal static int DrawHighlighted(
            Graphics g, string text, Font font, Color color, Point pt, string keyword, int maxWidth)
        {
            // A null text is drawn as empty. The width is the measured text plus 2, clamped to
            // maxWidth and then raised to at least 10, and it is returned so callers can place the
            // text that follows.
            text = text ?? string.Empty;
            TextFormatFlags flags = TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
            int width = Math.Max(10, Math.Min(maxWidth,
                TextRenderer.MeasureText(g, text, font, new Size(int.MaxValue, int.MaxValue), flags).Width + 2));
            Rectangle textRect = new Rectangle(pt.X, pt.Y, width, font.Height + 4);

            string key = BanLeV2Text.Normalize(keyword);
            // The keyword is normalized whole, while the text is normalized character by
            // character, so a match index found in the normalized text also indexes the original
            // text. An empty keyword gives no highlight.
            int pos = key.Length == 0 ? -1 : NormalizePerChar(text).IndexOf(key, StringComparison.Ordinal);
            // This bound keeps both Substring calls inside the original text.
            if (pos >= 0 && pos + key.Length <= text.Length)
            {
                // The unmatched prefix's width offsets the highlight, and the highlight is clipped
                // to the text rectangle's right edge so it never extends past the drawn area.
                int before = pos == 0 ? 0 : TextRenderer.MeasureText(g, text.Substring(0, pos), font, new Size(int.MaxValue, int.MaxValue), flags).Width;
                int hitWidth = TextRenderer.MeasureText(g, text.Substring(pos, key.Length), font, new Size(int.MaxValue, int.MaxValue), flags).Width;
                Rectangle hit = new Rectangle(pt.X + before, pt.Y, Math.Min(hitWidth, textRect.Right - pt.X - before), font.Height + 2);
                if (hit.Width > 0)
                {
                    // The tinted mark is filled before the text is drawn, so the text sits on top
                    // of it.
                    using (SolidBrush mark = new SolidBrush(BanLeTheme.Tint(BanLeTheme.Primary, 0.18)))
                    {
                        g.FillRectangle(mark, hit);
                    }
                }
            }

            // Long text is cut with an ellipsis inside the clamped width.
            TextRenderer.DrawText(g, text, font, textRect, color,
                TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
            return width;
        }

        /// <summary>
        /// Chuẩn hoá bỏ dấu GIỮ nguyên độ dài: mỗi ký tự được chuẩn hoá riêng
        /// bằng <see cref="BanLeV2Text.Normalize(string)"/> nên vị trí khớp không lệch.
        /// </summary>
        private static string NormalizePerChar(string text)
        {
            // Each character is normalized alone. Only the first character of the result is kept,
            // and an empty result keeps the original character, so the output always has the
            // input's length.
            char[] buffer = new char[text.Length];
            for (int i = 0; i < text.Length; i++)
            {
                string one = BanLeV2Text.Normalize(text[i].ToString());
                buffer[i] = one.Length > 0 ? one[0] : text[i];
            }
            return new string(buffer);
        }

        /// <summary>
        /// Control con vẽ tay danh sách kết quả, có thanh cuộn khi danh sách dài hơn số dòng hiển thị.
        /// </summary>
        private class ResultList : Control
        {
            /// <summary>
            /// Back-reference used for rows, keyword, header text, HeaderHeight, Stock, InCart and
            /// Pick.
            /// </summary>
            private readonly PosScanDropdown owner;
            /// <summary>
            /// Mirrors rows.Count and is set only by Reset.
            /// </summary>
            private int count;
            /// <summary>
            /// Index of the first row shown; it stays between 0 and MaxTop.
            /// </summary>
            private int top;
            /// <summary>
            /// True while a repaint queued by OnImageLoaded has not yet run.
            /// </summary>
            private bool imageRefreshPending;
            /// <summary>
            /// Selected and hover use -1 for none.
            /// </summary>
            private int selected = -1;
            private int hover = -1;
            /// <summary>
            /// -1 when no thumb drag is in progress; otherwise the pointer's offset from the
            /// thumb's top.
            /// </summary>
            private int dragOffset = -1;

            public ResultList(PosScanDropdown owner)
            {
                this.owner = owner;
                SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                    | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                // Not selectable and not a tab stop, so the list does not take keyboard focus.
                SetStyle(ControlStyles.Selectable, false);
                TabStop = false;
                BackColor = BanLeTheme.Surface;
            }

            /// <summary>
            /// The area inside the 1-pixel border and below the header where rows are drawn; its
            /// height never goes negative.
            /// </summary>
            private Rectangle RowsArea =>
                new Rectangle(1, 1 + owner.HeaderHeight, Width - 2, Math.Max(0, Height - owner.HeaderHeight - 2));

            /// <summary>
            /// Derived from the actual height, so it matches the visibleRows that ShowFor sized
            /// for.
            /// </summary>
            private int VisibleRows => Math.Max(1, RowsArea.Height / RowHeight);
            /// <summary>
            /// For example, 20 results with 8 visible rows give a MaxTop of 12.
            /// </summary>
            private int MaxTop => Math.Max(0, count - VisibleRows);
            private bool HasScroll => count > VisibleRows;
            /// <summary>
            /// An 8-pixel bar scaled by DPI, but at least 6 pixels.
            /// </summary>
            private int ScrollWidth => Math.Max(6, (int)(8 * PrineVo.ControlDpi.GetDeviceDpi(this) / 96f));

            public int SelectedIndex
            {
                get { return selected; }
                set
                {
                    // The value is clamped into range, or set to -1 when empty. An unchanged value
                    // returns early; otherwise the list scrolls first so the repaint uses the new
                    // top.
                    value = count == 0 ? -1 : Math.Max(0, Math.Min(count - 1, value));
                    if (value == selected) return;
                    selected = value;
                    EnsureVisible(value);
                    Invalidate();
                }
            }

            public void Reset(int newCount)
            {
                count = newCount;
                top = 0;
                hover = -1;
                // Sets fields directly without scrolling, since top is already 0 and index 0 is
                // visible.
                selected = count > 0 ? 0 : -1;
                Invalidate();
            }

            private void EnsureVisible(int index)
            {
                if (index < 0) return;
                // Scrolls just enough: with top 0 and 8 visible rows, index 8 makes top 1, and
                // index 0 from top 5 makes top 0.
                if (index < top) top = index;
                else if (index >= top + VisibleRows) top = index - VisibleRows + 1;
                top = Math.Max(0, Math.Min(MaxTop, top));
            }

            private int IndexFromPoint(Point p)
            {
                Rectangle area = RowsArea;
                // Points outside the rows, over the scrollbar column, or below the last row return
                // -1.
                if (!area.Contains(p) || (HasScroll && p.X >= area.Right - ScrollWidth - 2)) return -1;
                int index = top + (p.Y - area.Top) / RowHeight;
                return index >= count ? -1 : index;
            }

            private Rectangle ThumbRect()
            {
                Rectangle area = RowsArea;
                Rectangle track = new Rectangle(area.Right - ScrollWidth - 2, area.Top + 2, ScrollWidth, area.Height - 4);
                // The thumb height is proportional to the visible share of rows, at least 20
                // pixels; its position interpolates top over MaxTop. For example, a 444-pixel
                // track with 8 of 20 rows gives 177 pixels.
                int height = Math.Max(20, track.Height * VisibleRows / Math.Max(1, count));
                int y = MaxTop == 0 ? track.Top : track.Top + (track.Height - height) * top / MaxTop;
                return new Rectangle(track.X, y, track.Width, height);
            }

            private void ScrollTo(int newTop)
            {
                newTop = Math.Max(0, Math.Min(MaxTop, newTop));
                if (newTop == top) return;
                top = newTop;
                Invalidate();
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                base.OnMouseWheel(e);
                // Each wheel event scrolls 3 rows in the wheel's direction whatever the delta's
                // size; a positive delta lowers top.
                ScrollTo(top - Math.Sign(e.Delta) * 3);
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                if (!HasScroll || e.Button != MouseButtons.Left) return;
                Rectangle thumb = ThumbRect();
                // Presses left of the scrollbar column are left to the row click handling. A press
                // on the thumb starts a drag, and a press elsewhere on the track pages by the
                // visible row count.
                if (e.X < thumb.Left - 2) return;
                if (thumb.Contains(e.Location))
                {
                    dragOffset = e.Y - thumb.Top;
                }
                else
                {
                    ScrollTo(top + (e.Y < thumb.Top ? -VisibleRows : VisibleRows));
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                dragOffset = -1;
            }

            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);
                if (dragOffset >= 0)
                {
                    Rectangle area = RowsArea;
                    Rectangle thumb = ThumbRect();
                    int travel = area.Height - 4 - thumb.Height;
                    if (travel > 0)
                    {
                        // Maps the thumb's new top across its travel onto 0..MaxTop, rounded, and
                        // ScrollTo clamps the result. For example, with a travel of 267 and a
                        // MaxTop of 12, a thumb moved 134 pixels down gives top 6.
                        ScrollTo((int)Math.Round((double)(e.Y - dragOffset - area.Top - 2) * MaxTop / travel));
                    }
                    // Hover is not updated while dragging.
                    return;
                }
                int index = IndexFromPoint(e.Location);
                if (index != hover)
                {
                    hover = index;
                    Invalidate();
                }
                // Shows the hand cursor only over a pickable row.
                Cursor = index >= 0 ? Cursors.Hand : Cursors.Default;
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                if (hover != -1)
                {
                    hover = -1;
                    Invalidate();
                }
            }

            protected override void OnMouseClick(MouseEventArgs e)
            {
                base.OnMouseClick(e);
                int index = IndexFromPoint(e.Location);
                if (index >= 0 && e.Button == MouseButtons.Left)
                {
                    // Shift is read at click time, matching Shift+Enter in HandleKey.
                    owner.Pick(index, keepOpen: (ModifierKeys & Keys.Shift) == Keys.Shift);
                }
            }

            // Ảnh tải xong có thể báo về nhiều lần liên tiếp;
            // gộp lại thành một lần Invalidate thay vì vẽ lại từng lần.
            private void OnImageLoaded()
            {
                // Callbacks are dropped when there is no handle or the control is disposed,
                // because BeginInvoke needs a live handle. The flag folds a burst of callbacks
                // into one queued Invalidate on the control's thread.
                if (imageRefreshPending || !IsHandleCreated || IsDisposed) return;
                imageRefreshPending = true;
                BeginInvoke((MethodInvoker)delegate
                {
                    imageRefreshPending = false;
                    Invalidate();
                });
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.Clear(BanLeTheme.Surface);

                // The header fill is zero height whenever results exist.
                Rectangle header = new Rectangle(1, 1, Width - 2, owner.HeaderHeight);
                using (SolidBrush back = new SolidBrush(BanLeTheme.Background))
                {
                    g.FillRectangle(back, header);
                }
                TextRenderer.DrawText(g, owner.headerText, FontHeader,
                    new Rectangle(header.X + 10, header.Y, header.Width - 14, header.Height),
                    ColorHeader, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);

                Rectangle area = RowsArea;
                int rowWidth = area.Width - (HasScroll ? ScrollWidth + 4 : 0);
                List<DataRow> data = owner.rows;
                // Clipping keeps a partly shown last row off the border. The loop checks both
                // count and data.Count, so a mismatch between them cannot index past rows.
                g.SetClip(area);
                for (int index = top; index < count && index < data.Count; index++)
                {
                    int y = area.Top + (index - top) * RowHeight;
                    if (y >= area.Bottom) break;
                    Rectangle bounds = new Rectangle(area.X, y, rowWidth, RowHeight);
                    // Rows outside the invalidated region are skipped.
                    if (!bounds.IntersectsWith(e.ClipRectangle)) continue;
                    DrawRow(g, data[index], bounds, index == selected, index == hover);
                }
                g.ResetClip();

                // Only the thumb is drawn; the track has no background.
                if (HasScroll)
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    using (GraphicsPath track = BanLeTheme.RoundedRect(ThumbRect(), ScrollWidth / 2))
                    using (SolidBrush fill = new SolidBrush(BanLeTheme.Border))
                    {
                        g.FillPath(fill, track);
                    }
                    g.SmoothingMode = SmoothingMode.None;
                }

                // The border is drawn last, so it stays over rows and the thumb.
                using (Pen border = new Pen(BanLeTheme.Border))
                {
                    g.DrawRectangle(border, 0, 0, Width - 1, Height - 1);
                }
            }

            private void DrawRow(Graphics g, DataRow row, Rectangle b, bool isSelected, bool isHover)
            {
                // The row is laid out from the right: price at the edge, an optional stock badge
                // to its left, and the name and detail text filling what is left after the square
                // thumbnail.
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (SolidBrush backBrush = new SolidBrush(
                    isSelected ? BanLeTheme.PrimarySoft : (isHover ? BanLeTheme.Background : BanLeTheme.Surface)))
                {
                    g.FillRectangle(backBrush, b);
                }
                if (isSelected)
                {
                    using (SolidBrush bar = new SolidBrush(BanLeTheme.Primary))
                    {
                        g.FillRectangle(bar, b.X, b.Y, 3, b.Height);
                    }
                }
                using (Pen divider = new Pen(BanLeTheme.Border))
                {
                    g.DrawLine(divider, b.X + 10, b.Bottom - 1, b.Right - 10, b.Bottom - 1);
                }

                string code = CoreCols.GetString("MaHang", row);
                // The thumbnail is looked up by the MaHang value, with OnImageLoaded passed for a
                // later repaint.
                Image thumb = ProductImageCache.Get(code, OnImageLoaded);
                int thumbSize = b.Height - 16;
                ProductImageCache.Draw(g, thumb, new Rectangle(b.X + 10, b.Y + 8, thumbSize, thumbSize));

                string priceText = BanLeTheme.Money(CoreCols.GetDouble("GiaBanSi", row));
                Size priceSize = TextRenderer.MeasureText(g, priceText, FontPrice,
                    new Size(int.MaxValue, int.MaxValue), TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                int priceWidth = priceSize.Width + 6;
                // The price is right-aligned 12 pixels from the row edge; rightEdge then marks
                // where the next item must end.
                Rectangle priceRect = new Rectangle(b.Right - priceWidth - 12, b.Y, priceWidth, b.Height);
                TextRenderer.DrawText(g, priceText, FontPrice, priceRect, ColorPrice,
                    TextFormatFlags.Right | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                int rightEdge = priceRect.Left - 8;

                IDictionary<string, double> stock = owner.Stock;
                if (stock != null)
                {
                    string stockCode = CoreCols.GetString("Code", row);
                    double have;
                    // Stock is looked up by the Code value first, then by MaHang, but the in-cart
                    // amount is always asked for by Code.
                    if (stock.TryGetValue(stockCode, out have) || stock.TryGetValue(code, out have))
                    {
                        have -= owner.InCart?.Invoke(stockCode) ?? 0.0;
                        // More than 5 left shows a success badge, 1 to 5 (for example 3) a warning
                        // badge, and zero or below the out-of-stock text in danger color.
                        string badgeText = have > 0.0 ? "Tồn " + BanLeTheme.Number(have) : "Hết hàng";
                        Color badgeColor = have > 0.0 ? (have <= 5.0 ? BanLeTheme.Warning : BanLeTheme.Success) : BanLeTheme.Danger;
                        Size badgeSize = TextRenderer.MeasureText(g, badgeText, FontBadge);
                        int badgeWidth = badgeSize.Width + 14;
                        int badgeHeight = Math.Max(22, FontBadge.Height + 6);
                        Rectangle badge = new Rectangle(rightEdge - badgeWidth,
                            b.Y + (b.Height - badgeHeight) / 2, badgeWidth, badgeHeight);
                        DrawBadge(g, badge, badgeText, badgeColor, FontBadge);
                        rightEdge = badge.Left - 8;
                    }
                }

                // The text starts 10 pixels after the thumbnail and keeps at least 20 pixels even
                // when the badges crowd it.
                int textLeft = b.X + 10 + thumbSize + 10;
                int textWidth = Math.Max(20, rightEdge - textLeft);
                int titleY = b.Y + 8;
                DrawHighlighted(g, CoreCols.GetString("Name", row), FontTitle, BanLeTheme.Text,
                    new Point(textLeft, titleY), owner.keyword, textWidth);

                int subY = titleY + FontTitle.Height + LineGap;
                string main = CoreCols.GetString("Code", row);
                // The code may use at most three fifths of the text width, and its returned width
                // places the detail text after it.
                int mainWidth = DrawHighlighted(g, main, FontSub, ColorSub,
                    new Point(textLeft, subY), owner.keyword, Math.Max(20, textWidth * 3 / 5));
                List<string> extras = new List<string>();
                string tenMau = CoreCols.GetString("TenMau", row);
                string tenSize = CoreCols.GetString("TenSize", row);
                string tenDvt = CoreCols.GetString("TenDVT", row);
                if (!string.IsNullOrEmpty(tenMau)) extras.Add(tenMau);
                if (!string.IsNullOrEmpty(tenSize)) extras.Add(tenSize);
                if (!string.IsNullOrEmpty(tenDvt)) extras.Add(tenDvt);
                // Only non-empty colour, size and unit values are joined with slashes after a
                // middle dot; with none, no detail text is drawn.
                if (extras.Count > 0)
                {
                    int rest = textLeft + mainWidth + 4;
                    TextRenderer.DrawText(g, "·  " + string.Join(" / ", extras.ToArray()), FontSub,
                        new Rectangle(rest, subY, Math.Max(0, rightEdge - rest), FontSub.Height + 4),
                        ColorSubDot, TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                }
            }

            /// <summary>
            /// Fills a rounded rectangle with a light tint of the color and centers the text in the
            /// full color.
            /// </summary>
            private static void DrawBadge(Graphics g, Rectangle bounds, string text, Color color, Font font)
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath path = BanLeTheme.RoundedRect(bounds, 4))
                using (SolidBrush fill = new SolidBrush(BanLeTheme.Tint(color, 0.12)))
                {
                    g.FillPath(fill, path);
                }
                g.SmoothingMode = SmoothingMode.None;
                TextRenderer.DrawText(g, text, font, bounds, color,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter);
            }
        }
    }
}

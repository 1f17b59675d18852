/*
 * Owner-drawn, scrollable table control that lists SxkLenhChuYItem rows under seven fixed columns.
 * SetItems replaces the rows and keeps the selection by Id. OnPaint sizes the columns from
 * DoRongCot, draws only the visible rows through VeDong, and then draws the header band over them.
 * Mouse and keyboard handlers update hoverIndex and selectedIndex, and raise ItemActivated on a
 * double-click or Enter. Hit testing, painting and keyboard scrolling all read the same
 * AutoScrollPosition, and every pixel size passes through S for DPI scaling.
 */
using PrineVo;
using PrineVo.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.PosSanXuat.Kinh
{
    public class SxkLenhChuYList : ScrollableControl
    {
        /// <summary>
        /// Raised with the row's item on a double-click over a row, or on Enter while a row is
        /// selected.
        /// </summary>
        public event Action<SxkLenhChuYItem> ItemActivated;

        /// <summary>
        /// Display order of the rows. hoverIndex and selectedIndex are positions in this list, so
        /// both must be reset or remapped whenever it is replaced.
        /// </summary>
        private readonly List<SxkLenhChuYItem> items = new List<SxkLenhChuYItem>();
        /// <summary>
        /// -1 means the pointer is over no row. It only changes the row background.
        /// </summary>
        private int hoverIndex = -1;

        // ── STYLE ──────────────────────────────────────────────────────────────────

        private static readonly Font HeaderFont = new Font("Segoe UI", 8.75f, FontStyle.Bold);
        private static readonly Font MainFont   = new Font("Segoe UI", 9f);
        private static readonly Font BoldFont   = new Font("Segoe UI", 9f, FontStyle.Bold);
        private static readonly Font CodeFont   = new Font("Consolas", 9.5f, FontStyle.Bold);
        private static readonly Font SubFont    = new Font("Segoe UI", 8.25f);
        private static readonly Font TagFont    = new Font("Segoe UI", 7.5f, FontStyle.Bold);

        private static readonly Color HeaderBack   = Color.FromArgb(248, 250, 252);
        private static readonly Color RowLine      = Color.FromArgb(241, 245, 249);
        private static readonly Color HoverBack    = Color.FromArgb(240, 249, 255);
        private static readonly Color SelectedBack = Color.FromArgb(224, 242, 254);
        private static readonly Color LinkColor    = Color.FromArgb(3, 105, 161);
        private static readonly Color DangerText   = Color.FromArgb(185, 28, 28);
        private static readonly Color DangerBack   = Color.FromArgb(254, 226, 226);
        private static readonly Color WarnText     = Color.FromArgb(154, 52, 18);
        private static readonly Color WarnBack     = Color.FromArgb(255, 237, 213);

        /// <summary>
        /// -1 means no selection. SelectedItem checks the range, so a stale value yields null
        /// instead of throwing.
        /// </summary>
        private int selectedIndex = -1;
        private string emptyText = "Không có lệnh quá hạn hoặc sắp đến hạn giao";

        public SxkLenhChuYList()
        {
            // All drawing happens in OnPaint on a double buffer. ResizeRedraw is needed because
            // column widths depend on the client width. Selectable lets the control take focus for
            // arrow keys and Enter.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable
                   | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
            AutoScroll = true;
            TabStop = true;
        }

        public string EmptyText
        {
            get => emptyText;
            // Null is stored as an empty string so OnPaint never draws null, then the control
            // repaints.
            set { emptyText = value ?? string.Empty; Invalidate(); }
        }

        public IReadOnlyList<SxkLenhChuYItem> Items => items;

        public SxkLenhChuYItem SelectedItem =>
            selectedIndex >= 0 && selectedIndex < items.Count ? items[selectedIndex] : null;

        public void SetItems(IEnumerable<SxkLenhChuYItem> values)
        {
            // Remembers the selected Id before clearing. An Id of 0 or no selection restores
            // nothing. Example: if Id 42 was selected and the new list holds Id 42 at position 3,
            // selectedIndex becomes 3; if Id 42 is absent, FindIndex gives -1.
            long chon = SelectedItem?.Id ?? 0L;
            items.Clear();
            if (values != null) items.AddRange(values.Where(v => v != null));
            selectedIndex = chon > 0L ? items.FindIndex(i => i.Id == chon) : -1;
            // The old hover position may now point at a different row, so it is dropped until the
            // next mouse move.
            hoverIndex = -1;
            CapNhatCuon();
            Invalidate();
        }

        /// <summary>
        /// Scales a length given at 96 DPI to the DPI reported by GetDeviceDpi. Example: at 144
        /// DPI, S(34) = round(34 × 1.5) = 51.
        /// </summary>
        private int S(int value) => (int)Math.Round(value * this.GetDeviceDpi() / 96f);
        private int HeaderHeight => S(34);
        private int RowHeight => S(50);

        private void CapNhatCuon()
        {
            // The minimum scroll width is the sum of the scaled column minimums plus the two S(8)
            // margins used by OnPaint. At 96 DPI that is 692 + 16 = 708. The height with 10 rows
            // is 34 + 500 + 4 = 538.
            int rong = Cots.Sum(c => S(c.MinWidth)) + S(16);
            AutoScrollMinSize = new Size(rong, HeaderHeight + items.Count * RowHeight + S(4));
        }

        protected override void OnDpiChangedAfterParent(EventArgs e)
        {
            base.OnDpiChangedAfterParent(e);
            // Row, header and column sizes all change with DPI, so the scroll extent is
            // recomputed.
            CapNhatCuon();
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            // ScrollableControl chỉ dời client area, không invalidate
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Painting positions depend on AutoScrollPosition, so the control repaints after the
            // base class scrolls by the wheel.
            Invalidate();
        }

        private int RowAt(Point p)
        {
            // The header is drawn over the rows, so a point in the header band never hits a row,
            // even if a row is scrolled beneath it.
            if (p.Y < HeaderHeight) return -1;
            // AutoScrollPosition.Y is zero or negative, so subtracting it adds the scrolled
            // distance. Example at 96 DPI, scrolled 120 px, pointer at y 100: (100 − 34 + 120) /
            // 50 = 3.
            int i = (p.Y - HeaderHeight - AutoScrollPosition.Y) / RowHeight;
            return i >= 0 && i < items.Count ? i : -1;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var i = RowAt(e.Location);
            Cursor = i >= 0 ? Cursors.Hand : Cursors.Default;
            if (i != hoverIndex) { hoverIndex = i; Invalidate(); }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (hoverIndex != -1) { hoverIndex = -1; Invalidate(); }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus routes arrow keys and Enter here. A click on the header or on empty
            // space focuses the control but keeps the current selection.
            Focus();
            var i = RowAt(e.Location);
            if (i >= 0 && i != selectedIndex) { selectedIndex = i; Invalidate(); }
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var i = RowAt(e.Location);
            // Uses the row under the pointer, not the selection, so activation works even if
            // OnMouseDown did not change the selection.
            if (i >= 0) ItemActivated?.Invoke(items[i]);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Up and Down would otherwise be treated as dialog navigation keys. Returning true
            // delivers them to OnKeyDown.
            if (keyData == Keys.Up || keyData == Keys.Down) return true;
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (items.Count == 0) return;

            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                // With no selection, either arrow picks the first row; otherwise the selection
                // moves by one and is clamped. Example with 5 rows: Down from 4 gives 5, clamped
                // to 4; Up from 0 gives −1, clamped to 0.
                int moi = selectedIndex < 0 ? 0 : selectedIndex + (e.KeyCode == Keys.Down ? 1 : -1);
                selectedIndex = Math.Max(0, Math.Min(items.Count - 1, moi));
                HienDong(selectedIndex);
                Invalidate();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Return && SelectedItem != null)
            {
                ItemActivated?.Invoke(SelectedItem);
                e.Handled = true;
            }
        }

        private void HienDong(int index)
        {
            // The AutoScrollPosition getter returns negative offsets while the setter takes
            // positive ones, which is why the values are negated. If the row is above the view,
            // the view scrolls to its top; if the row's bottom is past the view, the view scrolls
            // to align that bottom. Example: height 284, header 34 gives chieuCao 250; row 6 has
            // dong 300, and 350 > 0 + 250, so the view scrolls to 100.
            int dong = index * RowHeight;                 // đỉnh dòng trong vùng cuộn
            int hienHanh = -AutoScrollPosition.Y;
            int chieuCao = ClientSize.Height - HeaderHeight;
            if (dong < hienHanh) AutoScrollPosition = new Point(-AutoScrollPosition.X, dong);
            else if (dong + RowHeight > hienHanh + chieuCao)
                AutoScrollPosition = new Point(-AutoScrollPosition.X, dong + RowHeight - chieuCao);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        /// <summary>
        /// Each entry gives the header text, a width weight, a minimum width at 96 DPI and right
        /// alignment. VeDong indexes w[0]..w[6] in exactly this order.
        /// </summary>
        private static readonly Cot[] Cots = new Cot[]
        {
            new Cot("Số lệnh",            15, 112, false),
            new Cot("Khách hàng",         23, 140, false),
            new Cot("Hạn giao",           12,  92, false),
            new Cot("Tấm",                 8,  58, true),
            new Cot("Tiến độ (đóng kiện)", 18, 130, false),
            new Cot("Đang kẹt ở",         16, 116, false),
            new Cot("Vỡ",                  6,  44, true),
        };

        // Chia chiều rộng bảng theo tỷ lệ từng cột, không nhỏ hơn chiều rộng tối thiểu;
        // cột cuối nhận phần còn lại.
        private int[] DoRongCot(int width)
        {
            // The weights sum to 98. Example at width 980: 150, 230, 120, 80, 180, 160, and the
            // last column gets the remaining 60. Truncation leftovers go to the last column. If
            // minimums win, conLai can go negative, the last column still gets its minimum, and
            // the total then exceeds width.
            int tong = 0;
            foreach (var c in Cots) tong += c.TyLe;
            int[] w = new int[Cots.Length];
            int conLai = width;
            for (int i = 0; i < Cots.Length; i++)
            {
                w[i] = i == Cots.Length - 1
                    ? Math.Max(S(Cots[i].MinWidth), conLai)
                    : Math.Max(S(Cots[i].MinWidth), width * Cots[i].TyLe / tong);
                conLai -= w[i];
            }
            return w;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            g.Clear(BackColor);

            int pad = S(8);
            // The table is never narrower than the scroll minimum, so columns stretch on a wide
            // client but never shrink below their minimums.
            int bang = Math.Max(ClientSize.Width, AutoScrollMinSize.Width) - pad * 2;
            int[] w = DoRongCot(bang);
            // x0 moves left with horizontal scroll and is shared by the rows and the header, so
            // the columns stay aligned.
            int x0 = pad + AutoScrollPosition.X;

            // Rows are clipped below the header band so a row scrolled partly upward does not
            // paint over the header.
            g.SetClip(new Rectangle(0, HeaderHeight, ClientSize.Width, Math.Max(0, ClientSize.Height - HeaderHeight)));

            // The message is drawn in an S(60) band under the header; the row loop below then
            // draws nothing.
            if (items.Count == 0)
            {
                TextRenderer.DrawText(g, emptyText, MainFont,
                    new Rectangle(0, HeaderHeight, ClientSize.Width, S(60)),
                    SydaraTheme.TextMuted,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix
                    | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }

            // Skips rows scrolled fully above the view. Example: scrolled 120 px with RowHeight 50
            // gives 2, and row 2 starts at y 14, partly clipped under the header.
            int batDau = Math.Max(0, (-AutoScrollPosition.Y) / RowHeight);
            for (int i = batDau; i < items.Count; i++)
            {
                int y = HeaderHeight + AutoScrollPosition.Y + i * RowHeight;
                // Stops at the first row whose top is below the client area.
                if (y > ClientSize.Height) break;
                // The row rectangle spans the table plus both margins, so the highlight reaches
                // the edges.
                VeDong(g, items[i], new Rectangle(x0 - pad, y, bang + pad * 2, RowHeight), x0, w, i);
            }

            // The header is drawn after the rows without the row clip, so it stays fixed
            // vertically on top.
            g.ResetClip();

            // ── Dòng tiêu đề cột ───────────────────────────────────────────────────
            Rectangle dau = new Rectangle(0, 0, ClientSize.Width, HeaderHeight);
            using (var b = new SolidBrush(HeaderBack))
            using (var p = new Pen(OverviewColors.Slate200))
            {
                g.FillRectangle(b, dau);
                g.DrawLine(p, 0, dau.Bottom - 1, ClientSize.Width, dau.Bottom - 1);
            }
            int x = x0;
            for (int t = 0; t < Cots.Length; t++)
            {
                Rectangle o = new Rectangle(x + S(8), 0, Math.Max(0, w[t] - S(16)), HeaderHeight);
                TextFormatFlags canh = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine
                                     | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding;
                if (Cots[t].Phai) canh |= TextFormatFlags.Right;
                TextRenderer.DrawText(g, Cots[t].Ten, HeaderFont, o, SydaraTheme.TextSecondary, canh);
                x += w[t];
            }
        }

        private void VeDong(Graphics g, SxkLenhChuYItem it, Rectangle row, int x0, int[] w, int index)
        {
            // Selection takes precedence over hover.
            Color nen = index == selectedIndex ? SelectedBack
                      : index == hoverIndex    ? HoverBack
                      : BackColor;
            // The plain background was already cleared in OnPaint, so only highlighted rows are
            // filled.
            if (nen != BackColor) using (var b = new SolidBrush(nen)) g.FillRectangle(b, row);

            using (var p = new Pen(RowLine)) g.DrawLine(p, row.Left, row.Bottom - 1, row.Right, row.Bottom - 1);

            const TextFormatFlags trai = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
                                       | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;

            // Measuring "Ag" gives the line heights, including ascenders and descenders, used to
            // stack two lines in a cell.
            int hMain = TextRenderer.MeasureText(g, "Ag", MainFont, Size.Empty, TextFormatFlags.NoPadding).Height;
            int hSub  = TextRenderer.MeasureText(g, "Ag", SubFont,  Size.Empty, TextFormatFlags.NoPadding).Height;
            int gap   = S(3);

            // ── Số lệnh + số hợp đồng ──────────────────────────────────────────────
            int yTrung = row.Top + (row.Height - hMain - gap - hSub) / 2;
            int yMa = yTrung;
            int yPhu = yTrung + hMain + gap;
            int yMid = row.Top + (row.Height - hMain) / 2;
            TextRenderer.DrawText(g, it.SoLenh, CodeFont, Cell(0, yMa, hMain, x0, w), LinkColor, trai);
            if (!string.IsNullOrEmpty(it.SoHD))
                TextRenderer.DrawText(g, "HĐ " + it.SoHD, SubFont, Cell(0, yPhu, hSub, x0, w), SydaraTheme.TextMuted, trai);

            // ── Khách hàng + công trình ─────────────────────────────────────────────
            x0 += w[0];
            // Without CongTrinh, the customer name is centered on one line instead of taking the
            // upper line.
            if (string.IsNullOrEmpty(it.CongTrinh))
            {
                TextRenderer.DrawText(g, it.KhachHang, MainFont, Cell(1, yMid, hMain, x0, w), SydaraTheme.Text, trai);
            }
            else
            {
                TextRenderer.DrawText(g, it.KhachHang, MainFont, Cell(1, yMa, hMain, x0, w), SydaraTheme.Text, trai);
                TextRenderer.DrawText(g, it.CongTrinh, SubFont, Cell(1, yPhu, hSub, x0, w), SydaraTheme.TextMuted, trai);
            }

            // ── Hạn giao + nhãn mức hạn ─────────────────────────────────────────────
            x0 += w[1];
            TextRenderer.DrawText(g, it.NgayGiao, MainFont, Cell(2, yMa, hMain, x0, w), SydaraTheme.Text, trai);

            if (!string.IsNullOrEmpty(it.NhanHan))
            {
                // QuaHan is drawn in red, SapDen in orange, and any other level in slate.
                Color chu = it.MucHan == SxkHanGiao.QuaHan ? DangerText
                          : it.MucHan == SxkHanGiao.SapDen ? WarnText
                          : OverviewColors.Slate700;
                Color nhanNen = it.MucHan == SxkHanGiao.QuaHan ? DangerBack
                              : it.MucHan == SxkHanGiao.SapDen ? WarnBack
                              : OverviewColors.Slate100;

                var nho = TextRenderer.MeasureText(g, it.NhanHan, TagFont, Size.Empty, TextFormatFlags.NoPadding);
                Rectangle o = Cell(2, yPhu, hSub, x0, w);
                // The pill is the text width plus S(12), capped at the cell width, and at least
                // hSub tall. A radius of half the height gives round ends.
                Rectangle nhan = new Rectangle(o.Left, o.Top, Math.Min(o.Width, nho.Width + S(12)), Math.Max(hSub, nho.Height + S(3)));
                using (GraphicsPath path = SydaraTheme.RoundedRect(nhan, nhan.Height / 2))
                using (var b = new SolidBrush(nhanNen))
                {
                    // Antialiasing is switched on only for the curved fill and then back off, so
                    // the rectangles and lines elsewhere stay crisp.
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.FillPath(b, path);
                    g.SmoothingMode = SmoothingMode.None;
                }
                TextRenderer.DrawText(g, it.NhanHan, TagFont, nhan, chu,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter
                    | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.VerticalCenter
                    | TextFormatFlags.NoPadding);
            }

            // ── Số tấm + diện tích ──────────────────────────────────────────────────
            x0 += w[2];
            TextRenderer.DrawText(g, it.SoTam.ToString("N0"), MainFont, Cell(3, yMa, hMain, x0, w),
                SydaraTheme.Text, trai | TextFormatFlags.Right);
            TextRenderer.DrawText(g, it.M2Text + " m²", SubFont, Cell(3, yPhu, hSub, x0, w),
                SydaraTheme.TextMuted, trai | TextFormatFlags.Right);

            // ── Tiến độ đóng kiện — thanh 6px + phần trăm căn phải ──────────────────
            x0 += w[3];
            Rectangle pRow = Cell(4, row.Top, row.Height, x0, w);
            string pText = it.TyLe.ToString("N0") + "%";
            // Reserving the width of "100%" makes every row's bar end at the same x, whatever
            // percentage is shown.
            int pW = TextRenderer.MeasureText(g, "100%", MainFont, Size.Empty, TextFormatFlags.NoPadding).Width;
            Rectangle thanh = new Rectangle(pRow.Left, row.Top + row.Height / 2 - S(3), Math.Max(0, pRow.Width - pW - S(8)), S(6));
            // Only the bar uses the clamped value; the text shows TyLe as it is. Example: TyLe 45
            // on a 100 px bar fills 45 px.
            double tyLe = Math.Max(0d, Math.Min(100d, it.TyLe));

            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (GraphicsPath path = SydaraTheme.RoundedRect(thanh, thanh.Height / 2))
            using (var chay = new SolidBrush(OverviewColors.Track))
            {
                g.FillPath(chay, path);
                int dai = (int)(thanh.Width * tyLe / 100.0);
                if (dai > 0)
                {
                    // The current clip, which already holds the row clip from OnPaint, is
                    // intersected with the rounded path so the fill keeps round ends. It is then
                    // restored so later cells are not clipped to the bar.
                    var cu = g.Clip;
                    g.SetClip(path, CombineMode.Intersect);
                    using (var lot = new SolidBrush(OverviewColors.Primary(600)))
                        g.FillRectangle(lot, thanh.Left, thanh.Top, dai, thanh.Height);
                    g.Clip = cu;
                }
            }
            g.SmoothingMode = SmoothingMode.None;
            TextRenderer.DrawText(g, pText, MainFont, new Rectangle(thanh.Right + S(8), yMid, pW, hMain), SydaraTheme.Text,
                trai | TextFormatFlags.Right);

            // ── Đang kẹt ở — chấm màu + tên công đoạn ──────────────────────────────
            x0 += w[4];
            if (!string.IsNullOrEmpty(it.KetText))
            {
                int zenvitia = S(8);
                Rectangle ketRow = Cell(5, yMid, hMain, x0, w);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // An empty KetColor falls back to slate.
                using (var b = new SolidBrush(it.KetColor.IsEmpty ? OverviewColors.Slate400 : it.KetColor))
                    g.FillEllipse(b, ketRow.Left, ketRow.Top + (hMain - zenvitia) / 2, zenvitia, zenvitia);
                g.SmoothingMode = SmoothingMode.None;
                TextRenderer.DrawText(g, it.KetText, MainFont,
                    new Rectangle(ketRow.Left + zenvitia + S(6), ketRow.Top, Math.Max(0, ketRow.Width - zenvitia - S(6)), hMain), SydaraTheme.Text, trai);
            }

            // ── Vỡ ─────────────────────────────────────────────────────────────────
            x0 += w[5];
            // Zero or negative values show a slate dash; positive values show a bold red count.
            TextRenderer.DrawText(g, it.SoTamVo > 0 ? it.SoTamVo.ToString("N0") : "—",
                it.SoTamVo > 0 ? BoldFont : MainFont, Cell(6, yMid, hMain, x0, w),
                it.SoTamVo > 0 ? DangerText : OverviewColors.Slate400,
                trai | TextFormatFlags.Right);
        }

        /// <summary>
        /// x0 is the left edge of column i. The width is floored at 0 when the column is narrower
        /// than S(16).
        /// </summary>
        private Rectangle Cell(int i, int y, int h, int x0, int[] w)
        {
            // Đệm 8px hai bên trong mỗi ô
            return new Rectangle(x0 + S(8), y, Math.Max(0, w[i] - S(16)), h);
        }

        /// <summary>
        /// An immutable column description read by DoRongCot, CapNhatCuon and the header drawing.
        /// </summary>
        private sealed class Cot
        {
            public Cot(string ten, int tyLe, int minWidth, bool phai) { Ten = ten; TyLe = tyLe; MinWidth = minWidth; Phai = phai; }
            public string Ten { get; }
            public int TyLe { get; }
            public int MinWidth { get; }
            public bool Phai { get; }
        }
    }
}

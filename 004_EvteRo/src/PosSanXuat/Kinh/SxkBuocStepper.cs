/*
 * Draws a vertical list of numbered steps joined by a connector line, and lets the user pick one
 * step with the mouse or with the Up and Down keys. The control holds four pieces of state: the
 * step list, a badge-text map keyed by step code, the selected index and the hovered index.
 * SetBuocs replaces the steps, resets the selection to the first step and raises
 * SelectedIndexChanged. SetNhan only replaces the badges and repaints. Every click or key press
 * goes through the clamping SelectedIndex setter, which raises the event only on a real change.
 * All sizes are logical pixels at 96 DPI that S scales, and each row is S(64) tall, starting S(4)
 * below the top.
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
    /// <summary>B7. *5: buoc duoi dang num-stepper, click de doi noi dung.</summary>
    public class SxkBuocStepper : Control
    {
        /// <summary>
        /// These fonts are static, so every instance of the control shares them.
        /// </summary>
        private static readonly Font SoFont = new Font("Segoe UI", 9.75f, FontStyle.Bold);
        private static readonly Font TenFont = new Font("Segoe UI", 9.75f, FontStyle.Bold);
        private static readonly Font MoTaFont = new Font("Segoe UI", 8.25f);
        private static readonly Font NhanFont = new Font("Segoe UI", 7.5f, FontStyle.Bold);
        private static readonly Color ChonNen = Color.FromArgb(240, 249, 255);
        private static readonly Color ChonVien = Color.FromArgb(186, 230, 253);
        private static readonly Color HoverNen = Color.FromArgb(248, 250, 252);
        private static readonly Color NhanNen = Color.FromArgb(255, 237, 213);
        private static readonly Color NhanChu = Color.FromArgb(154, 52, 18);

        private readonly List<BuocSXKinh> buocs = new List<BuocSXKinh>();
        /// <summary>
        /// The map is case-insensitive, so a badge keyed "cat" still matches a step with code
        /// "CAT".
        /// </summary>
        private readonly Dictionary<string, string> nhan = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// This stays 0 even when there are no steps; SelectedBuoc then returns null.
        /// </summary>
        private int selectedIndex = 0;
        /// <summary>
        /// A value of -1 means the pointer is not over any row.
        /// </summary>
        private int hoverIndex = -1;

        public event EventHandler SelectedIndexChanged;

        public SxkBuocStepper()
        {
            // Double buffering together with painting everything in WM_PAINT keeps repaints free
            // of flicker. Selectable and TabStop let the control take focus, which the arrow keys
            // need.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
            TabStop = true;
        }

        public IReadOnlyList<BuocSXKinh> Buocs { get => buocs; }

        public int SelectedIndex
        {
            get => selectedIndex;
            set
            {
                // Clamps the value to a valid index. With 8 steps, 9 becomes 7 and -1 becomes 0,
                // and with no steps the result is 0. Because the setter returns early when the
                // value is unchanged, pressing Up on the first row raises no event.
                int v = buocs.Count == 0 ? 0 : Math.Max(0, Math.Min(buocs.Count - 1, value));
                if (v == selectedIndex) return;
                selectedIndex = v;
                Invalidate();
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public BuocSXKinh SelectedBuoc { get => selectedIndex >= 0 && selectedIndex < buocs.Count ? buocs[selectedIndex] : null; }

        public void SetBuocs(IEnumerable<BuocSXKinh> values)
        {
            buocs.Clear();
            // Null entries are dropped, so the indexes count only real steps.
            if (values != null) buocs.AddRange(values.Where(v => v != null));
            // Resets the selection and raises the event even when it was already 0, so listeners
            // reload their content for the new list.
            selectedIndex = 0;
            Invalidate();
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>B7. *0. Bo map == de chi hien thi huong dan cho; cho nao co so viec thi hien nhan ben canh ten buoc.</summary>
        public void SetNhan(IDictionary<string, string> values)
        {
            nhan.Clear();
            // Copies the entries into the control's own map, so later changes to the caller's
            // dictionary have no effect. Keys that differ only in case collapse into one entry,
            // and the last one copied wins.
            if (values != null) foreach (var kv in values) nhan[kv.Key] = kv.Value;
            Invalidate();
        }

        /// <summary>
        /// Scales a 96-DPI length to the current DPI: at 144 DPI, S(64) is 96.
        /// </summary>
        private int S(int value) { return (int)Math.Round(value * this.GetDeviceDpi() / 96f); }
        private int ItemHeight { get => S(64); }

        private int IndexAt(Point p)
        {
            // C# integer division truncates toward zero, so points in the top margin would map to
            // row 0 without the explicit check on p.Y. At 96 DPI, y = 70 gives (70 - 4) / 64 = 1,
            // the second row. Any point below the last row gives -1.
            int i = (p.Y - S(4)) / ItemHeight;
            return p.Y < S(4) || i < 0 || i >= buocs.Count ? -1 : i;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int h = IndexAt(e.Location);
            Cursor = h >= 0 ? Cursors.Hand : Cursors.Default;
            // The control repaints only when the hovered row actually changes.
            if (h == hoverIndex) return;
            hoverIndex = h;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hoverIndex = -1;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Clicking takes focus so that later Up and Down presses reach OnKeyDown.
            Focus();
            int i = IndexAt(e.Location);
            if (i >= 0) SelectedIndex = i;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Marks Up and Down as input keys so that they reach OnKeyDown instead of moving focus
            // to another control.
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Down) { SelectedIndex = selectedIndex + 1; e.Handled = true; }
            else if (e.KeyCode == Keys.Up) { SelectedIndex = selectedIndex - 1; e.Handled = true; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int so = S(30);
            int cotTru = S(12) + so / 2;
            int mucCao = ItemHeight;

            // The connector runs from the centre of the first circle to the centre of the last. It
            // is drawn before the rows so that the circles cover it.
            if (buocs.Count > 1)
                using (var bt = new Pen(OverviewColors.Slate200, S(2)))
                    g.DrawLine(bt, cotTru, S(4) + mucCao / 2, cotTru, S(4) + mucCao * (buocs.Count - 1) + mucCao / 2);

            for (int i = 0; i < buocs.Count; i++)
            {
                BuocSXKinh b = buocs[i];
                Rectangle hang = new Rectangle(S(2), S(4) + i * mucCao, Width - S(4), mucCao);
                // Only the selected or hovered row gets a rounded background, and the selected
                // colour wins. The border is drawn only for the selected row.
                if (i == selectedIndex || i == hoverIndex)
                    using (GraphicsPath dg = SydaraTheme.RoundedRect(new Rectangle(hang.X, hang.Y + S(2), hang.Width - 1, hang.Height - S(4)), S(8)))
                    using (var nen = new SolidBrush(i == selectedIndex ? ChonNen : HoverNen))
                    {
                        g.FillPath(nen, dg);
                        if (i == selectedIndex)
                            using (var vien = new Pen(ChonVien))
                                g.DrawPath(vien, dg);
                    }

                Rectangle o = new Rectangle(cotTru - so / 2, hang.Top + (mucCao - so) / 2, so, so);
                bool chon = i == selectedIndex;
                // The selected step gets a circle filled with its colour and a white number. Other
                // steps get a white circle, with the number in a version of the step colour that
                // ReadableOnWhite returns.
                using (var nen = new SolidBrush(chon ? b.Mau : Color.White))
                using (var vien = new Pen(b.Mau, S(2)))
                {
                    g.FillEllipse(nen, o);
                    g.DrawEllipse(vien, o);
                }
                TextRenderer.DrawText(g, (i + 1).ToString(), SoFont, o, chon ? Color.White : SydaraTheme.ReadableOnWhite(b.Mau),
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

                int oX = o.Right + S(12);
                int rong = Math.Max(0, hang.Right - S(10) - oX);
                // Measuring "Ag" gives the full line height, including ascenders and descenders,
                // independent of the actual text.
                int cTen = TextRenderer.MeasureText(g, "Ag", TenFont, Size.Empty, TextFormatFlags.NoPadding).Height;
                int cMoTa = TextRenderer.MeasureText(g, "Ag", MoTaFont, Size.Empty, TextFormatFlags.NoPadding).Height;
                // Centres the name, the 4-pixel gap and the description as one block in the row:
                // top = (row height − name height − gap − description height) / 2.
                int oTopChu = hang.Top + (mucCao - cTen - S(4) - cMoTa) / 2;

                string chu;
                int matNhan = 0;
                // A step with a null code is looked up as an empty string, because a null key
                // would make Dictionary throw. An empty badge text draws nothing.
                if (nhan.TryGetValue(b.Ma ?? string.Empty, out chu) && !string.IsNullOrEmpty(chu))
                {
                    Size kcChu = TextRenderer.MeasureText(g, chu, NhanFont, Size.Empty, TextFormatFlags.NoPadding);
                    int cao = kcChu.Height + S(4);
                    // The badge is right-aligned S(10) from the row edge, with S(6) of padding on
                    // each side of the text, and is centred vertically on the name line.
                    Rectangle oNhan = new Rectangle(hang.Right - S(10) - kcChu.Width - S(12),
                        oTopChu + (cTen - cao) / 2, kcChu.Width + S(12), cao);
                    using (GraphicsPath nhanHinh = SydaraTheme.RoundedRect(oNhan, cao / 2))
                    using (var nen = new SolidBrush(NhanNen))
                        g.FillPath(nen, nhanHinh);
                    TextRenderer.DrawText(g, chu, NhanFont, oNhan, NhanChu,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                    // Reserves the badge width plus a gap so that the name is cut with an ellipsis
                    // before it reaches the badge. The description sits below the badge and keeps
                    // the full width.
                    matNhan = oNhan.Width + S(6);
                }

                TextRenderer.DrawText(g, b.Ten, TenFont, new Rectangle(oX, oTopChu, Math.Max(0, rong - matNhan), cTen), SydaraTheme.Text,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
                TextRenderer.DrawText(g, b.MoTaNgan, MoTaFont, new Rectangle(oX, oTopChu + cTen + S(4), rong, cMoTa), SydaraTheme.TextMuted,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
            }
        }
    }
}

/*
 * A self-painted card that summarises one production step for display only. The caller pushes
 * counts and texts in through SetValues, which never fetches anything. Every property setter and
 * the mouse enter/leave handlers call Invalidate, and OnPaint redraws the whole card from the
 * current fields. It draws rows from top to bottom, moving a running `top` value down after each
 * one: a coloured step box with the name and an optional pill, then a large Cho count with
 * caption, then a proportion bar split into Cho, Dang and Xong, then the Dang/Xong row and an
 * optional note. All offsets pass through S, so spacing grows with DPI.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;

namespace EvteRo.PosSanXuat.Kinh
{
    /// <summary>
    /// Ô tóm tắt một công đoạn: số tấm của Cho / Đang / Xong, thanh tỉ lệ
    /// và nhãn "Nút thắt". Tự vẽ (OwnerDraw).
    /// Tile phản hồi rê chuột bằng cách tô lại viền.
    /// </summary>
    public class SxkCongDoanTile : Control
    {
        /// <summary>
        /// The fonts are static, so every tile shares one instance of each. NameFont both sizes the
        /// step box and draws the name, and BigFont draws the Cho count.
        /// </summary>
        private static readonly Font StepFont = new Font("Segoe UI", 9f, FontStyle.Bold);
        private static readonly Font NameFont = new Font("Segoe UI", 10.5f, FontStyle.Bold);
        private static readonly Font PillFont = new Font("Segoe UI", 7.5f, FontStyle.Bold);
        private static readonly Font BigFont = new Font("Segoe UI", 20f, FontStyle.Bold);
        private static readonly Font TextFont = new Font("Segoe UI", 9f);
        private static readonly Font BoldFont = new Font("Segoe UI", 9f, FontStyle.Bold);
        private static readonly Font NoteFont = new Font("Segoe UI", 8.25f);

        /// <summary>
        /// These colours apply when NutThat is true: card fill, border (unless hovered), pill text
        /// and note text.
        /// </summary>
        private static readonly Color HotBack = Color.FromArgb(255, 251, 245);
        private static readonly Color HotBorder = Color.FromArgb(253, 186, 116);
        private static readonly Color HotText = Color.FromArgb(154, 52, 18);
        private static readonly Color PillBack = Color.FromArgb(255, 237, 213);
        private static readonly Color XongColor = Color.FromArgb(22, 163, 74);
        private static readonly Color XongText = Color.FromArgb(21, 128, 61);

        /// <summary>
        /// Set only by OnMouseEnter and OnMouseLeave, and read only to choose the border colour.
        /// </summary>
        private bool hover;
        private int step = 1;
        private string tenCongDoan = string.Empty;
        private Color mau = Color.FromArgb(14, 165, 233);

        public SxkCongDoanTile()
        {
            // UserPaint, AllPaintingInWmPaint and OptimizedDoubleBuffer let OnPaint draw the whole
            // control into a buffer. ResizeRedraw repaints on resize because every position is
            // computed from Width.
            SetStyle(
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            Cursor = Cursors.Hand;
            // The default size is in raw pixels and is not passed through S.
            Size = new Size(220, 150);
        }

        /// <summary>Số quy trình của công đoạn; hiện trong ô vuông đầu tile.</summary>
        [System.ComponentModel.Category("Adaline")]
        [System.ComponentModel.DefaultValue(1)]
        public int Step
        {
            get { return step; }
            set { step = value; Invalidate(); }
        }

        /// <summary>
        /// Stored only: setting it does not call Invalidate, and OnPaint never reads it.
        /// </summary>
        [System.ComponentModel.Category("Adaline")]
        [System.ComponentModel.DefaultValue("")]
        public string MaCD { get; set; } = string.Empty;

        [System.ComponentModel.Category("Adaline")]
        [System.ComponentModel.DefaultValue("")]
        public string TenCongDoan
        {
            get { return tenCongDoan; }
            // A null value is stored as empty, so OnPaint can draw the name without a null check.
            set { tenCongDoan = value ?? string.Empty; Invalidate(); }
        }

        [System.ComponentModel.Category("Adaline")]
        public Color Mau
        {
            get { return mau; }
            // Fills the step box and is the base of the hover border tint.
            set { mau = value; Invalidate(); }
        }

        /// <summary>
        /// These display fields are hidden from the designer and from serialization, and their
        /// private setters mean only SetValues changes them.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int Cho { get; private set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string ChoM2Text { get; private set; } = string.Empty;

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int Dang { get; private set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public int Xong { get; private set; }

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string XongLabel { get; private set; } = "Xong";

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public string Note { get; private set; } = string.Empty;

        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool NutThat { get; private set; }

        /// <summary>Đổ các trường hiển thị vào tile; không tự fetch.</summary>
        public void SetValues(int cho, string choM2Text, int dang, int xong, string xongLabel,
            string note, bool nutThat)
        {
            // All seven fields are assigned before a single Invalidate, so a refresh costs one
            // repaint. Null texts become empty, except xongLabel, which falls back to "Xong".
            Cho = cho;
            ChoM2Text = choM2Text ?? string.Empty;
            Dang = dang;
            Xong = xong;
            XongLabel = xongLabel ?? "Xong";
            Note = note ?? string.Empty;
            NutThat = nutThat;
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            // The border depends on hover, so the card must repaint when the pointer enters or
            // leaves.
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            hover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Clearing to the parent's colour makes the corners outside the rounded card blend in;
            // SydaraTheme.Surface is used when there is no parent.
            g.Clear(Parent?.BackColor ?? SydaraTheme.Surface);
            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Width-1 and Height-1 keep the 1-pixel border's right and bottom edges inside the
            // client area.
            Rectangle card = new Rectangle(0, 0, Width - 1, Height - 1);
            Color back = NutThat ? HotBack : SydaraTheme.Surface;
            // Hover wins over NutThat, and the slate border applies only when neither holds.
            Color border = hover
                ? SydaraTheme.Tint(mau, 0.55)
                : NutThat ? HotBorder : OverviewColors.Slate200;
            using (GraphicsPath path = SydaraTheme.RoundedRect(card, 8))
            using (SolidBrush fill = new SolidBrush(back))
            using (Pen line = new Pen(border))
            {
                g.FillPath(fill, path);
                g.DrawPath(line, path);
            }

            // Margins of 14 and 12 at 96 DPI; for example, at 144 DPI left becomes 21.
            int left = S(14);
            int right = Width - S(14);
            int top = S(12);

            // ô vuông chứa số thứ tự
            int boxSize = Math.Max(S(26), TextRenderer.MeasureText(g, "Ag", NameFont,
                Size.Empty, TextFormatFlags.NoPadding).Height + S(6));
            // The box side is the larger of S(26) and the NameFont line height plus S(6), so a
            // taller font grows the box instead of clipping. The name row reuses this height.
            Rectangle stepBox = new Rectangle(left, top, boxSize, boxSize);
            using (GraphicsPath path = SydaraTheme.RoundedRect(stepBox, S(6)))
            using (SolidBrush fill = new SolidBrush(mau))
            {
                g.FillPath(fill, path);
            }
            // The number is centred in white on the Mau-filled box, with no padding so it centres
            // exactly.
            TextRenderer.DrawText(g, step.ToString(), StepFont, stepBox, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            // tag "Nút thắt"
            int nameRight = right;
            if (NutThat)
            {
                // The pill is the text width plus S(16), right-aligned to `right` and vertically
                // centred on the step box. A corner radius of half its height gives it round ends.
                Size pillSize = TextRenderer.MeasureText(g, "Nút thắt", PillFont, Size.Empty, TextFormatFlags.NoPadding);
                int pillHeight = pillSize.Height + S(6);
                Rectangle pill = new Rectangle(right - pillSize.Width - S(16),
                    stepBox.Top + (stepBox.Height - pillHeight) / 2, pillSize.Width + S(16), pillHeight);
                using (GraphicsPath path = SydaraTheme.RoundedRect(pill, pillHeight / 2))
                using (SolidBrush fill = new SolidBrush(PillBack))
                {
                    g.FillPath(fill, path);
                }
                TextRenderer.DrawText(g, "Nút thắt", PillFont, pill, HotText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                // The name's right edge stops S(6) before the pill, so a long name ends in an
                // ellipsis instead of running under it.
                nameRight = pill.Left - S(6);
            }

            // tên công đoạn
            Rectangle nameRect = new Rectangle(stepBox.Right + S(10), stepBox.Top,
                Math.Max(0, nameRight - stepBox.Right - S(10)), stepBox.Height);
            // The name stays on one line with an ellipsis. NoPrefix shows '&' literally, and its
            // width was clamped at 0 for narrow tiles.
            TextRenderer.DrawText(g, tenCongDoan, NameFont, nameRect, SydaraTheme.Text,
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine
                | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            // khối số to: "X tấm chờ"
            top = stepBox.Bottom + S(8);
            // N0 adds group separators for the current culture; for example, 1234 shows as "1,234"
            // in en-US.
            string choText = Cho.ToString("N0");
            Size choSize = TextRenderer.MeasureText(g, choText, BigFont, Size.Empty, TextFormatFlags.NoPadding);
            TextRenderer.DrawText(g, choText, BigFont, new Point(left - S(1), top),
                OverviewColors.Slate900, TextFormatFlags.NoPadding);

            // With ChoM2Text "12.5" the caption reads "tấm chờ · 12.5 m²"; with an empty text only
            // "tấm chờ" is shown.
            string choCaption = "tấm chờ" + (ChoM2Text.Length > 0 ? " · " + ChoM2Text + " m²" : string.Empty);
            int captionHeight = TextRenderer.MeasureText(g, choCaption, TextFont, Size.Empty, TextFormatFlags.NoPadding).Height;
            // The caption sits S(6) right of the measured big number, its bottom raised S(4) above
            // the number's bottom. It takes the remaining width, clamped at 0.
            Rectangle captionRect = new Rectangle(left + choSize.Width + S(6),
                top + choSize.Height - captionHeight - S(4), Math.Max(0, right - left - choSize.Width - S(6)),
                captionHeight + S(2));
            TextRenderer.DrawText(g, choCaption, TextFont, captionRect, SydaraTheme.TextSecondary,
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine
                | TextFormatFlags.NoPadding);
            // The next row starts S(6) below the big number.
            top += choSize.Height + S(6);

            // thanh tỉ lệ
            Rectangle bar = new Rectangle(left, top, Math.Max(0, right - left), S(8));
            // The grey track fills the whole rounded bar first, so it is visible even when there
            // are no counts.
            using (GraphicsPath clip = SydaraTheme.RoundedRect(bar, bar.Height / 2))
            using (SolidBrush track = new SolidBrush(OverviewColors.Track))
            {
                g.FillPath(track, clip);

                // When all three counts are zero no segment is drawn, which also avoids dividing
                // by zero.
                int total = Cho + Dang + Xong;
                if (total > 0)
                {
                    // The current clip is saved and intersected with the rounded bar so the square
                    // segment ends are trimmed to the rounded shape. It is restored afterwards.
                    Region saved = g.Clip;
                    g.SetClip(clip, CombineMode.Intersect);
                    float x = bar.Left;
                    // Segments go left to right as Cho, Dang, Xong, each starting where the last
                    // ended. For example, Cho 2, Dang 1, Xong 1 on a 200-pixel bar gives widths of
                    // 100, 50 and 50.
                    x = Segment(g, x, bar, Cho * 1f / total, OverviewColors.Slate300);
                    x = Segment(g, x, bar, Dang * 1f / total, OverviewColors.Slate500);
                    Segment(g, x, bar, Xong * 1f / total, XongColor);
                    g.Clip = saved;
                }
            }

            // dòng Đang / Xong
            top = bar.Bottom + S(8);
            // The Dang value is drawn right after the measured width of its label, so the two read
            // as one phrase.
            string dangLabel = "Đang: ";
            Size dangLabelSize = TextRenderer.MeasureText(g, dangLabel, TextFont, Size.Empty, TextFormatFlags.NoPadding);
            TextRenderer.DrawText(g, dangLabel, TextFont, new Point(left, top),
                SydaraTheme.TextSecondary, TextFormatFlags.NoPadding);
            TextRenderer.DrawText(g, Dang.ToString("N0"), BoldFont,
                new Point(left + dangLabelSize.Width, top), OverviewColors.Slate900, TextFormatFlags.NoPadding);

            // The Xong value is right-aligned to `right`.
            string xongText = Xong.ToString("N0");
            int xongWidth = TextRenderer.MeasureText(g, xongText, BoldFont, Size.Empty, TextFormatFlags.NoPadding).Width;
            TextRenderer.DrawText(g, xongText, BoldFont, new Point(right - xongWidth, top), XongText,
                TextFormatFlags.NoPadding);

            string xongCaption = XongLabel + ": ";
            int xongCaptionWidth = TextRenderer.MeasureText(g, xongCaption, TextFont, Size.Empty, TextFormatFlags.NoPadding).Width;
            // The caption is placed just left of the Xong value, using both measured widths.
            TextRenderer.DrawText(g, xongCaption, TextFont, new Point(right - xongWidth - xongCaptionWidth, top),
                SydaraTheme.TextSecondary, TextFormatFlags.NoPadding);
            // Advances by one text line plus S(6) for the note row.
            top += dangLabelSize.Height + S(6);

            // ghi chú
            if (Note.Length > 0)
            {
                // The note is drawn only when non-empty, on one line with an ellipsis, in HotText
                // when NutThat is true.
                int noteHeight = TextRenderer.MeasureText(g, Note, NoteFont, Size.Empty, TextFormatFlags.NoPadding).Height;
                TextRenderer.DrawText(g, Note, NoteFont,
                    new Rectangle(left, top, Math.Max(0, right - left), noteHeight + S(2)),
                    NutThat ? HotText : SydaraTheme.TextMuted,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine
                    | TextFormatFlags.NoPadding);
            }
        }

        /// <summary>
        /// Scales a 96-DPI pixel value by the DPI from GetDeviceDpi and rounds it; for example,
        /// S(14) at 120 DPI is round(17.5) = 18.
        /// </summary>
        private int S(int value)
        {
            return (int)Math.Round(value * this.GetDeviceDpi() / 96f);
        }

        /// <summary>
        /// Returns the x where the next segment starts. A zero share draws nothing and returns x
        /// unchanged, and float widths let the three segments end exactly at the bar's right edge.
        /// </summary>
        private static float Segment(Graphics g, float x, Rectangle bar, float tyLe, Color color)
        {
            float width = bar.Width * tyLe;
            if (width <= 0)
            {
                return x;
            }
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.FillRectangle(brush, x, bar.Top, width, bar.Height);
            }
            return x + width;
        }
    }
}

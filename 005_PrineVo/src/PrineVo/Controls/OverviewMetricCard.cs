using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace PrineVo.Controls
{
    /// <summary>
    /// Thẻ chỉ số (KPI) để dùng chung trong các trang. Màu nhấn theo thuộc tính <see cref="Accent"/>.</summary>
    public class OverviewMetricCard : Control
    {
        /// <summary>
        /// These fonts are shared by every card and live for the whole process.
        /// </summary>
        static readonly Font TitleFont = new Font("Segoe UI", 9f);
        static readonly Font ValueFont = new Font("Segoe UI", 15f, FontStyle.Bold);
        static readonly Font NoteFont = new Font("Segoe UI", 8.25f);
        static readonly Font DeltaFont = new Font("Segoe UI", 8.25f, FontStyle.Bold);

        bool hover;
        bool useThemeColor;
        string title = string.Empty;
        /// <summary>
        /// The placeholder shows until a real value is set.
        /// </summary>
        string value = "…";
        string note = string.Empty;
        Color accent = SydaraTheme.Primary;

        public OverviewMetricCard()
        {
            // The card paints itself fully; ResizeRedraw is needed because every rectangle below
            // depends on Width and Height.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Paint also checks for the hand cursor to decide whether to draw the chevron; any
            // other cursor hides it.
            Cursor = Cursors.Hand;
        }

        /// <summary>Khóa định danh của thẻ, dùng với <see cref="OverviewMetricsPanel.SetValue" />.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Key { get; set; }

        /// <summary>Tiêu đề nhỏ phía trên số liệu.</summary>
        [Category("Sydara"), DefaultValue("")]
        public string Title
        {
            get { return title; }
            // Null is stored as empty so painting never gets a null string.
            set { title = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>Số liệu chính hiển thị đậm.</summary>
        [Category("Sydara"), DefaultValue("…")]
        public string ValueText
        {
            get { return value; }
            // "this.value" is the field; the bare "value" is the setter argument.
            set { this.value = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>Dòng ghi chú nhỏ phía dưới số liệu.</summary>
        [Category("Sydara"), DefaultValue("")]
        public string Note
        {
            get { return note; }
            set { note = value ?? string.Empty; Invalidate(); }
        }

        /// <summary>Màu nhấn (viền + chữ). Mặc định là màu nhấn của ứng dụng.</summary>
        [Category("Sydara")]
        public Color Accent
        {
            // While UseThemeColor is on, the theme color is read at every paint, so theme changes
            // show on the next repaint. The stored accent is kept for when it is turned off.
            get { return useThemeColor ? SydaraTheme.Primary : accent; }
            // Setting Accent does not clear UseThemeColor; the stored color shows only while that
            // flag is off.
            set { accent = value; Invalidate(); }
        }

        /// <summary>Khi bật, thẻ luôn theo màu nhấn hiện hành của theme ứng dụng.</summary>
        [Category("Sydara"), DefaultValue(false)]
        public bool UseThemeColor
        {
            get { return useThemeColor; }
            set { useThemeColor = value; Invalidate(); }
        }

        /// <summary>Thẻ trung tính: nền trắng, màu số liệu lấy từ <see cref="ValueColor"/>.</summary>
        [Category("Sydara"), DefaultValue(false)]
        public bool Neutral { get; set; }

        /// <summary>Dòng thay đổi so với kỳ trước, vẽ ngay trước <see cref="Note"/>. Để trống thì không vẽ.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DeltaText { get; set; }

        /// <summary>Màu của <see cref="DeltaText"/>.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color DeltaColor { get; set; }

        /// <summary>Màu chữ của <see cref="ValueText"/> khi <see cref="Neutral"/>.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color ValueColor { get; set; }

        /// <summary>Đổi số liệu và ghi chú.</summary>
        public void SetValue(string valueText, string noteText)
        {
            // Both texts are updated before a single repaint.
            value = valueText ?? string.Empty;
            note = noteText ?? string.Empty;
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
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
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Clearing to the parent's color makes the corners outside the rounded shape blend
            // with the container.
            g.Clear(Parent != null ? Parent.BackColor : SydaraTheme.Surface);
            Color accent = Accent;
            // Width - 1 and Height - 1 keep the right and bottom border pixels inside the control.
            Rectangle bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            // Thẻ trung tính: nền trắng, viền xám, màu chữ lấy từ ValueColor.
            Color fill = Neutral ? SydaraTheme.Surface : SydaraTheme.Tint(accent, hover ? 0.10 : 0.05);
            Color border = Neutral
                ? (hover ? SydaraTheme.Tint(accent, 0.5) : OverviewColors.Slate200)
                : SydaraTheme.Tint(accent, hover ? 0.45 : 0.22);
            // An empty ValueColor falls back to Slate900. Non-neutral cards use a readable shade
            // of the accent instead.
            Color valueColor = Neutral
                ? (ValueColor.IsEmpty ? OverviewColors.Slate900 : ValueColor)
                : SydaraTheme.ReadableOnWhite(accent);

            using (GraphicsPath path = SydaraTheme.RoundedRect(bounds, 6))
            using (SolidBrush brush = new SolidBrush(fill))
            using (Pen pen = new Pen(border))
            {
                g.FillPath(brush, path);
                g.DrawPath(pen, path);
            }
            // Thẻ bấm được: dấu ">" mờ ở mút phải.
            if (Neutral && Cursor == Cursors.Hand)
                SydaraIconCache.DrawCentered(g, FontAwesome.Sharp.IconChar.ChevronRight,
                    OverviewColors.Slate400, 12, new Rectangle(Width - 28, 8, 18, 22));

            // Rows are fixed: title at y=10 (18 high), value at y=30 (30 high), delta and note at
            // y=62. For example, Width 200 gives a text width of 178.
            const int pad = 14;
            int textWidth = Math.Max(0, Width - pad - 8);
            TextRenderer.DrawText(g, title, TitleFont, new Rectangle(pad, 10, textWidth, 18),
                SydaraTheme.TextSecondary,
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
            TextRenderer.DrawText(g, value, ValueFont, new Rectangle(pad, 30, textWidth, 30), valueColor,
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
            // Dòng thay đổi (nếu có) vẽ ở hàng y=62, ghi chú đứng sau nó.
            int noteX = pad;
            if (!string.IsNullOrEmpty(DeltaText))
            {
                TextFormatFlags dflags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine |
                                         TextFormatFlags.NoPadding;
                Color dcolor = DeltaColor.IsEmpty ? OverviewColors.Slate700 : DeltaColor;
                TextRenderer.DrawText(g, DeltaText, DeltaFont, new Point(pad, 62), dcolor, dflags);
                // The note starts 6 px after the delta; a 40 px delta moves it from x=14 to x=60.
                noteX += TextRenderer.MeasureText(g, DeltaText, DeltaFont, Size.Empty, dflags).Width + 6;
            }
            // The note width shrinks by that shift and the height is whatever lies below y=66;
            // both are clamped at 0 so tiny cards do not get negative rectangles.
            TextRenderer.DrawText(g, note, NoteFont,
                new Rectangle(noteX, 62, Math.Max(0, textWidth - (noteX - pad)), Math.Max(0, Height - 66)),
                SydaraTheme.TextMuted,
                TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
        }
    }
}

/*
 * Shows five clickable metric cards in a single row, each column taking 20% of the width. AddCard
 * stores each card at its CongNoMetricCard integer value. BindMetrics then addresses the cards by
 * fixed indexes 0–4 in that same order. Clicking a card raises CardClicked with the card's enum
 * value. Each card paints itself: a tinted rounded background, then title, amount and note text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    /// <summary>
    /// 5 thẻ chỉ tiêu: nền nhạt theo màu chỉ tiêu + viền màu nhạt, số tiền Segoe UI Bold
    /// màu theo loại chỉ tiêu, định dạng theo CongNoTheme.Money.
    /// </summary>
    public class CongNoMetricsControl : UserControl
    {
        private TableLayoutPanel layout;
        /// <summary>
        /// Indexed by the enum's integer value. An enum value outside 0–4 would throw in AddCard.
        /// </summary>
        private readonly MetricCard[] cards = new MetricCard[5];

        public CongNoMetricsControl()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = CongNoTheme.Surface;
            Dock = DockStyle.Top;
            Height = 98;
            Padding = new Padding(12, 0, 12, 10);
            DoubleBuffered = true;

            layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 5, RowCount = 1 };
            for (int i = 0; i < 5; i++) layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            AddCard(CongNoMetricCard.DauKy, "Tiền đầu kỳ", CongNoTheme.Primary);
            AddCard(CongNoMetricCard.PSTang, "Phát sinh tăng", CongNoTheme.Success);
            AddCard(CongNoMetricCard.PSGiam, "Phát sinh giảm", CongNoTheme.Primary);
            AddCard(CongNoMetricCard.GiamTru, "Giảm trừ / Điều chỉnh", CongNoTheme.Warning);
            AddCard(CongNoMetricCard.CuoiKy, "Công nợ cuối kỳ", CongNoTheme.Danger);

            Controls.Add(layout);
            ResumeLayout(false);
        }

        private void AddCard(CongNoMetricCard type, string title, Color accent)
        {
            MetricCard card = new MetricCard(title, accent) { Dock = DockStyle.Fill, Margin = new Padding(4, 0, 4, 0) };
            // Only a click on the card's own surface fires this, because it listens to the card's
            // Click event.
            card.Click += delegate { if (CardClicked != null) CardClicked(type); };
            cards[(int)type] = card;
            layout.Controls.Add(card, (int)type, 0);
        }

        public event Action<CongNoMetricCard> CardClicked;

        public void BindMetrics(CongNoMetricsSummary m)
        {
            // A null summary leaves the previous amounts shown.
            if (m == null) return;
            // số tiền + dòng mô tả phía dưới
            cards[0].SetValue(m.NoDauKy, "Nợ còn từ trước " + m.TuNgay.ToString("dd/MM/yyyy"));
            cards[1].SetValue(m.PSTang, string.Format("Tổng tiền hóa đơn ({0} chứng từ)", m.SoHoaDon));
            cards[2].SetValue(m.ThuTien, string.Format("Tổng tiền phiếu thu ({0} phiếu)", m.SoPhieuThu));
            cards[3].SetValue(m.GiamTru, "Chiết khấu, trả hàng, điều chỉnh");
            cards[4].SetValue(m.NoCuoiKy, "= Đầu kỳ + Phát sinh tăng - Phát sinh giảm - Giảm trừ");
        }

        /// <summary>
        /// Custom-painted card. Hovering raises the tint of the fill from 0.05 to 0.10 and of the
        /// border from 0.22 to 0.45.
        /// </summary>
        private sealed class MetricCard : Control
        {
            private static readonly Font TitleFont = new Font("Segoe UI", 9F);
            private static readonly Font ValueFont = new Font("Segoe UI", 15F, FontStyle.Bold); // tiền = Segoe UI Bold
            private static readonly Font NoteFont = new Font("Segoe UI", 8.25F);

            private readonly string title;
            private readonly Color accent;
            private bool hover;
            /// <summary>
            /// The placeholder "…" shows until the first SetValue call.
            /// </summary>
            private string value = "…";
            private string note = string.Empty;

            public MetricCard(string title, Color accent)
            {
                this.title = title;
                this.accent = accent;
                Cursor = Cursors.Hand;
                // UserPaint with double buffering lets OnPaint draw everything without flicker.
                // ResizeRedraw repaints the card when its column is resized.
                SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            }

            /// <summary>
            /// Formats the amount through CongNoTheme.Money, then repaints.
            /// </summary>
            public void SetValue(decimal amount, string noteText)
            {
                value = CongNoTheme.Money(amount);
                note = noteText;
                Invalidate();
            }

            /// <summary>
            /// Each change of the hover state repaints, so the tint follows the mouse.
            /// </summary>
            protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
            protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }

            protected override void OnPaint(PaintEventArgs e)
            {
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                // Clearing with the parent's colour keeps the area outside the rounded corners
                // matching the surrounding panel.
                g.Clear(Parent != null ? Parent.BackColor : CongNoTheme.Surface);

                Rectangle outer = new Rectangle(0, 0, Width - 1, Height - 1);
                using (GraphicsPath path = CongNoTheme.RoundedRect(outer, 6))
                using (SolidBrush bg = new SolidBrush(CongNoTheme.Tint(accent, hover ? 0.10 : 0.05)))
                using (Pen border = new Pen(CongNoTheme.Tint(accent, hover ? 0.45 : 0.22)))
                {
                    g.FillPath(bg, path);
                    g.DrawPath(border, path);
                }

                const int pad = 14;
                // Text starts 14 px in and leaves 8 px on the right. On a 200 px card that is 200
                // - 14 - 8 = 178 px, and longer text is cut with an ellipsis. The note box begins
                // at y 62 and uses the remaining height minus 4.
                int textWidth = Width - pad - 8;

                // Tiêu đề (Segoe UI xám)
                TextRenderer.DrawText(g, title, TitleFont, new Rectangle(pad, 10, textWidth, 18),
                    CongNoTheme.TextSecondary, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);

                // Giá trị (Segoe UI Bold, màu chỉ tiêu)
                TextRenderer.DrawText(g, value, ValueFont, new Rectangle(pad, 30, textWidth, 30),
                    accent, TextFormatFlags.EndEllipsis | TextFormatFlags.NoPadding);

                // Mô tả
                TextRenderer.DrawText(g, note, NoteFont, new Rectangle(pad, 62, textWidth, Height - 66),
                    CongNoTheme.TextMuted, TextFormatFlags.EndEllipsis | TextFormatFlags.WordBreak | TextFormatFlags.NoPadding);
            }
        }
    }
}

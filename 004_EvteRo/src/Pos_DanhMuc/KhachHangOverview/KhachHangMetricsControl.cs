/*
 * Shows four summary cards side by side (sales, money received, money paid out and outstanding
 * receivable), each with a large amount, a note line and a footer line. InitializeComponent builds
 * a one-row, four-column table and calls AddCard once per column. AddCard creates each card's
 * labels and hands three of them back through out parameters into the fields. BindData only
 * rewrites those labels' text from a KhachHangOverviewData, so it relies on the constructor having
 * run first.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc.KhachHangOverview
{
    internal class KhachHangMetricsControl : UserControl
    {
        private TableLayoutPanel layout;
        private Label lblSalesValue;
        private Label lblSalesNote;
        private Label lblSalesTotal;
        private Label lblReceiptValue;
        private Label lblReceiptNote;
        private Label lblReceiptTotal;
        private Label lblPaymentValue;
        private Label lblPaymentNote;
        private Label lblPaymentTotal;
        private Label lblDebtValue;
        private Label lblDebtNote;
        private Label lblDebtTotal;
        private System.ComponentModel.IContainer components = null;

        public KhachHangMetricsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The data object must not be null, since its members are read directly. For example,
        /// SoGiaoDichDoanhSo 5 and SoDonHang 3 give the sales note "5 giao dịch · 3 đơn hàng".
        /// </summary>
        public void BindData(KhachHangOverviewData data)
        {
            SetMetric(lblSalesValue, lblSalesNote, lblSalesTotal,
                data.TongDoanhSo, data.SoGiaoDichDoanhSo + " giao dịch · " + data.SoDonHang + " đơn hàng",
                data.TongDoanhSoAllTime);
            SetMetric(lblReceiptValue, lblReceiptNote, lblReceiptTotal,
                data.TongDaThu, data.SoGiaoDichThu + " giao dịch hoàn tất", data.TongThuAllTime);
            SetMetric(lblPaymentValue, lblPaymentNote, lblPaymentTotal,
                data.TongDaChi, data.SoGiaoDichChi + " giao dịch hoàn tất", data.TongChiAllTime);

            // The debt card is filled by hand because its footer shows a status phrase instead of
            // a cumulative total.
            lblDebtValue.Text = Money(data.ConNo);
            lblDebtNote.Text = data.SoHoaDonConNo + " hóa đơn chưa thanh toán";
            // Only a strictly positive balance gets the follow-up text; zero and negative balances
            // both get the no-debt text.
            lblDebtTotal.Text = data.ConNo > decimal.Zero ? "Cần theo dõi công nợ" : "Không còn công nợ";
        }

        /// <summary>
        /// Fills one card's three labels in a fixed pattern: the formatted amount, the caller's
        /// note as given, and the cumulative amount after the "Lũy kế: " prefix.
        /// </summary>
        private static void SetMetric(
            Label valueLabel,
            Label noteLabel,
            Label totalLabel,
            decimal value,
            string note,
            decimal total)
        {
            valueLabel.Text = Money(value);
            noteLabel.Text = note;
            totalLabel.Text = "Lũy kế: " + Money(total);
        }

        /// <summary>
        /// Formats with no decimal places and with digit grouping from the current culture, then
        /// appends the dong sign; under a culture that groups with commas, 1234567 becomes
        /// "1,234,567 ₫".
        /// </summary>
        internal static string Money(decimal value)
        {
            return value.ToString("N0") + " ₫";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.layout = new TableLayoutPanel();
            this.SuspendLayout();

            this.layout.ColumnCount = 4;
            this.layout.ColumnStyles.Add(
                new ColumnStyle(SizeType.Percent, 25F));
            this.layout.ColumnStyles.Add(
                new ColumnStyle(SizeType.Percent, 25F));
            this.layout.ColumnStyles.Add(
                new ColumnStyle(SizeType.Percent, 25F));
            this.layout.ColumnStyles.Add(
                new ColumnStyle(SizeType.Percent, 25F));
            this.layout.Dock = DockStyle.Fill;
            this.layout.Padding = new Padding(0, 0, 8, 0);
            this.layout.RowCount = 1;
            this.layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));

            AddCard(
                0,
                "TỔNG DOANH SỐ",
                Color.FromArgb(37, 99, 235),
                out this.lblSalesValue,
                out this.lblSalesNote,
                out this.lblSalesTotal);

            AddCard(
                1,
                "TỔNG ĐÃ THU",
                Color.FromArgb(22, 163, 74),
                out this.lblReceiptValue,
                out this.lblReceiptNote,
                out this.lblReceiptTotal);

            AddCard(
                2,
                "TỔNG ĐÃ CHI",
                Color.FromArgb(217, 119, 6),
                out this.lblPaymentValue,
                out this.lblPaymentNote,
                out this.lblPaymentTotal);

            AddCard(
                3,
                "CÒN NỢ PHẢI THU",
                Color.FromArgb(220, 38, 38),
                out this.lblDebtValue,
                out this.lblDebtNote,
                out this.lblDebtTotal);

            this.Controls.Add(this.layout);
            this.Name = "KhachHangMetricsControl";
            this.Size = new Size(1100, 126);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The Paint handler draws a one-pixel grey border, using Width - 1 and Height - 1 so the
        /// right and bottom lines fall inside the panel. It also draws a 4-pixel accent strip down
        /// the left edge, and the 14-pixel left padding keeps text clear of it.
        /// </summary>
        private void AddCard(
            int column,
            string title,
            Color accent,
            out Label value,
            out Label note,
            out Label total)
        {
            Panel card = new Panel
            {
                BackColor = Color.White,
                Dock = DockStyle.Fill,
                Margin = new Padding(8, 4, 0, 4),
                Padding = new Padding(14, 10, 10, 8)
            };
            card.Paint += (s, e) =>
            {
                using (Pen border = new Pen(Color.FromArgb(224, 229, 236)))
                {
                    e.Graphics.DrawRectangle(
                        border,
                        0,
                        0,
                        card.Width - 1,
                        card.Height - 1);
                }

                using (SolidBrush accentBrush = new SolidBrush(accent))
                {
                    e.Graphics.FillRectangle(
                        accentBrush,
                        0,
                        0,
                        4,
                        card.Height);
                }
            };

            Label lblTitle = new Label
            {
                Text = title,
                ForeColor = Color.FromArgb(100, 116, 139),
                Font = new Font("Segoe UI", 8.5F, FontStyle.Bold),
                Dock = DockStyle.Top,
                Height = 20
            };

            value = new Label
            {
                Text = "0 ₫",
                ForeColor = accent,
                Font = new Font("Segoe UI", 16F, FontStyle.Bold),
                Dock = DockStyle.Top,
                Height = 34
            };

            note = new Label
            {
                Text = "0 giao dịch",
                ForeColor = Color.FromArgb(71, 85, 105),
                Font = new Font("Segoe UI", 8.5F),
                Dock = DockStyle.Top,
                Height = 21
            };

            total = new Label
            {
                Text = "Lũy kế: 0 ₫",
                ForeColor = Color.FromArgb(100, 116, 139),
                Font = new Font("Segoe UI", 8.5F),
                Dock = DockStyle.Top,
                Height = 21
            };

            // Top-docked controls are laid out starting from the last one added, so adding them in
            // reverse stacks title, value, note and total from the top down.
            card.Controls.Add(total);
            card.Controls.Add(note);
            card.Controls.Add(value);
            card.Controls.Add(lblTitle);
            layout.Controls.Add(card, column, 0);
        }
    }
}

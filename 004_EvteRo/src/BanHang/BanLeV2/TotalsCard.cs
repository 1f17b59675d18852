/*
 * Shows a totals block. SetLines rebuilds a two-column table of labelled amounts and sets the
 * amount due, and the cash panel below works out the change from what the customer handed over.
 * tongTien and khachDua are the shared state, and UpdateTraLai derives the change from both
 * whenever either one changes. The text box and the KhachDua property both write khachDua. The
 * updating flag keeps the property's own text write from being read back as a user edit, so that
 * write does not raise KhachDuaChanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace EvteRo.BanHang.BanLeV2
{
    /// <summary>
    /// Totals block of the retail V2 screen (used by S04F_HoaDonBanLeV2): one
    /// line per amount (subtotal, discounts, tax), the amount due, and for cash payments the
    /// amount handed over by the customer and the change.
    /// </summary>
    internal class TotalsCard : BanLeCard
    {
        /// <summary>One amount line; Negative lines are shown with a minus sign in the danger colour.</summary>
        public class Line
        {
            public string Label { get; set; }
            /// <summary>
            /// Displayed as an absolute value; only Negative decides the minus sign.
            /// </summary>
            public double Value { get; set; }
            public bool Negative { get; set; }
        }

        private readonly TableLayoutPanel tbl = new TableLayoutPanel();
        private readonly Label lblTongTien;
        private readonly Label lblTraLai;
        private readonly Panel pnlCash = new Panel();
        private readonly TextBox txtKhachDua = new TextBox();
        /// <summary>
        /// The amount due from the last SetLines call; UpdateTraLai subtracts it from khachDua.
        /// </summary>
        private double tongTien;
        private double khachDua;
        /// <summary>
        /// True only while ShowKhachDua writes the text box, so the TextChanged handler ignores
        /// that write.
        /// </summary>
        private bool updating;

        /// <summary>Raised with the new amount when the user edits what the customer handed over.</summary>
        public event Action<double> KhachDuaChanged;

        public TotalsCard()
        {
            Padding = new Padding(14, 10, 14, 10);
            // The card grows and shrinks with the number of rows in tbl.
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            tbl.Dock = DockStyle.Top;
            tbl.AutoSize = true;
            tbl.ColumnCount = 2;
            tbl.BackColor = BanLeTheme.Surface;
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60));
            tbl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40));

            var pnlTong = new TableLayoutPanel { Dock = DockStyle.Top, Height = 36, ColumnCount = 2, BackColor = BanLeTheme.Surface };
            pnlTong.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            pnlTong.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            var lblTong = BanLeUI.Label("Khách cần trả", BanLeTheme.Bold, BanLeTheme.Text);
            lblTong.Dock = DockStyle.Fill;
            lblTongTien = BanLeUI.Label(BanLeTheme.Money(0), BanLeTheme.Big, BanLeTheme.Primary, ContentAlignment.MiddleRight);
            lblTongTien.Dock = DockStyle.Fill;
            pnlTong.Controls.Add(lblTong, 0, 0);
            pnlTong.Controls.Add(lblTongTien, 1, 0);

            pnlCash.Dock = DockStyle.Top;
            pnlCash.Height = 64;
            pnlCash.BackColor = BanLeTheme.Surface;
            var lblKhachDua = BanLeUI.Label("Khách đưa", BanLeTheme.Regular, BanLeTheme.TextSecondary);
            lblKhachDua.SetBounds(0, 4, 120, 26);
            txtKhachDua.Font = BanLeTheme.Input;
            txtKhachDua.TextAlign = HorizontalAlignment.Right;
            // The right anchor keeps the box at the right edge as the panel widens; LayoutCash
            // sets the starting position.
            txtKhachDua.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtKhachDua.Width = 160;
            var lblTra = BanLeUI.Label("Tiền thừa trả khách", BanLeTheme.Regular, BanLeTheme.TextSecondary);
            lblTra.SetBounds(0, 34, 160, 26);
            lblTraLai = BanLeUI.Label(BanLeTheme.Money(0), BanLeTheme.Bold, BanLeTheme.Success, ContentAlignment.MiddleRight);
            lblTraLai.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblTraLai.Width = 160;
            pnlCash.Controls.Add(lblKhachDua);
            pnlCash.Controls.Add(txtKhachDua);
            pnlCash.Controls.Add(lblTra);
            pnlCash.Controls.Add(lblTraLai);
            pnlCash.Resize += (s, e) => LayoutCash();
            // Called once now as well, because the panel may not be resized again before it is
            // first shown.
            LayoutCash();

            // Added bottom first: top-docked controls stack with the last added on top.
            Controls.Add(pnlCash);
            Controls.Add(pnlTong);
            Controls.Add(tbl);

            txtKhachDua.TextChanged += (s, e) =>
            {
                if (updating) return;
                // Every user edit is parsed straight away, so change and the event follow each
                // keystroke.
                khachDua = ParseMoney(txtKhachDua.Text);
                UpdateTraLai();
                KhachDuaChanged?.Invoke(khachDua);
            };
            // Reformats what was typed when focus leaves; for example, "150000" is rewritten as
            // Number(150000) without raising the event again.
            txtKhachDua.Leave += (s, e) => ShowKhachDua();
        }

        /// <summary>Amount handed over by the customer; setting it does not raise KhachDuaChanged.</summary>
        public double KhachDua
        {
            get { return khachDua; }
            // The text is written under the updating guard first, then change is recomputed
            // against the current amount due.
            set { khachDua = value; ShowKhachDua(); UpdateTraLai(); }
        }

        /// <summary>The cash lines are shown only for cash payments.</summary>
        public bool CashVisible
        {
            get { return pnlCash.Visible; }
            // Hiding the panel keeps khachDua, so change comes back unchanged when the panel is
            // shown again.
            set { pnlCash.Visible = value; }
        }

        public bool AllowEdit
        {
            get { return !txtKhachDua.ReadOnly; }
            set { txtKhachDua.ReadOnly = !value; }
        }

        public void FocusKhachDua()
        {
            // Does nothing when the cash panel is hidden or editing is off.
            if (!pnlCash.Visible || txtKhachDua.ReadOnly) return;
            txtKhachDua.Focus();
            txtKhachDua.SelectAll();
        }

        /// <summary>Replaces the amount lines and the amount due.</summary>
        public void SetLines(List<Line> lines, double tongTien)
        {
            this.tongTien = tongTien;
            tbl.SuspendLayout();
            foreach (Control c in tbl.Controls) c.Dispose();
            tbl.Controls.Clear();
            tbl.RowStyles.Clear();
            // Row count and styles are reset so the first new line goes to row 0.
            tbl.RowCount = 0;
            foreach (var line in lines ?? new List<Line>())
            {
                // r takes the count before the increment: the first line gets row 0 and RowCount
                // becomes 1.
                int r = tbl.RowCount++;
                tbl.RowStyles.Add(new RowStyle(SizeType.Absolute, 26));
                var l1 = BanLeUI.Label(line.Label, BanLeTheme.Regular, BanLeTheme.TextSecondary);
                l1.Dock = DockStyle.Fill;
                l1.AutoEllipsis = true;
                // A Negative line of 20000 shows "-" plus Money(20000). A Negative line of 0 gets
                // no sign, so "-0" never appears.
                string value = (line.Negative && line.Value != 0 ? "-" : string.Empty) + BanLeTheme.Money(Math.Abs(line.Value));
                var l2 = BanLeUI.Label(value, BanLeTheme.Regular, line.Negative ? BanLeTheme.Danger : BanLeTheme.Text, ContentAlignment.MiddleRight);
                l2.Dock = DockStyle.Fill;
                tbl.Controls.Add(l1, 0, r);
                tbl.Controls.Add(l2, 1, r);
            }
            tbl.ResumeLayout();
            lblTongTien.Text = BanLeTheme.Money(tongTien);
            // The change is recomputed because the amount due may have moved.
            UpdateTraLai();
        }

        private void LayoutCash()
        {
            int right = pnlCash.ClientSize.Width;
            // On a 400 px panel the box starts at 240. The minimum of 120 keeps it clear of the
            // 120 px "Khách đưa" label, and the 160 below keeps change clear of its 160 px label.
            txtKhachDua.Location = new Point(Math.Max(120, right - txtKhachDua.Width), 4);
            lblTraLai.Location = new Point(Math.Max(160, right - lblTraLai.Width), 34);
        }

        private void ShowKhachDua()
        {
            updating = true;
            // Zero is shown as an empty box rather than a number. The finally block clears the
            // flag even if formatting throws.
            try { txtKhachDua.Text = khachDua == 0 ? string.Empty : BanLeTheme.Number(khachDua); }
            finally { updating = false; }
        }

        /// <summary>Change is what was handed over minus the amount due, never below zero.</summary>
        private void UpdateTraLai()
        {
            // With 120000 due and 150000 handed over, change is 30000. With 100000 handed over,
            // the difference is negative and is shown as 0.
            lblTraLai.Text = BanLeTheme.Money(Math.Max(0, khachDua - tongTien));
        }

        /// <summary>Reads an amount typed with or without group separators ("150.000", "150,000").</summary>
        private static double ParseMoney(string text)
        {
            // Keeps digits only, so "150.000" and "150,000" both read as 150000. A decimal point
            // is dropped as well, so "12.5" reads as 125. Text with no digits fails TryParse and
            // gives 0.
            var digits = new System.Text.StringBuilder();
            foreach (char c in text ?? string.Empty)
                if (char.IsDigit(c)) digits.Append(c);
            double v;
            return double.TryParse(digits.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0d;
        }
    }
}

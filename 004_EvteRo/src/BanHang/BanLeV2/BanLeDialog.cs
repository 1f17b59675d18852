/*
 * Provides a borderless modal dialog frame that subclasses fill: they put their inputs into Body,
 * may relabel the footer buttons, and override OnOk to validate. OK asks OnOk and closes with
 * DialogResult.OK only when it returns true, while Cancel, the header close button and Escape all
 * close with DialogResult.Cancel. The title label works as a drag handle, and the form paints its
 * own one-pixel border inside its one-pixel padding.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FontAwesome.Sharp;

namespace EvteRo.BanHang.BanLeV2
{
    // Hộp thoại: thanh tiêu đề có nút đóng, vùng nhập thoáng, chân có 2 nút.
    internal class BanLeDialog : Form
    {
        private Panel pnlHeader;
        private Label lblTitle;
        private IconButton btnClose;
        /// <summary>
        /// Protected so derived dialogs can add controls to Body and change button text, as the
        /// printer dialog does with Body and BtnOk.
        /// </summary>
        protected Panel Body;
        protected FlowLayoutPanel Footer;
        protected IconButton BtnOk;
        protected IconButton BtnCancel;
        private Panel pnlLine;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Cursor position inside the title label at mouse-down; each left-button move shifts the
        /// form by the difference, e.g. pressed at (10,5) and moved to (30,8) moves the form 20
        /// right and 3 down.
        /// </summary>
        private System.Drawing.Point dragStart;

        public string Title { get { return lblTitle.Text; } set { lblTitle.Text = value; } }

        /// <summary>
        /// Returning false keeps the dialog open.
        /// </summary>
        protected virtual bool OnOk() { return true; }

        public BanLeDialog()
        {
            InitializeComponent();
            BanLeUI.StyleButton(BtnOk, primary: true);
            BanLeUI.StyleButton(BtnCancel, primary: false);
            btnClose.IconColor = BanLeTheme.TextSecondary;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (OnOk())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void lblTitle_MouseDown(object sender, MouseEventArgs e)
        {
            dragStart = e.Location;
        }

        private void lblTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Location = new Point(Location.X + e.X - dragStart.X, Location.Y + e.Y - dragStart.Y);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // KeyPreview is set, so Escape reaches the form even when a child control has focus.
            if (e.KeyCode == Keys.Escape)
            {
                BtnCancel_Click(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen p = new Pen(BanLeTheme.Border))
            {
                e.Graphics.DrawRectangle(p, 0, 0, Width - 1, Height - 1);
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= 0x20000; // CS_DROPSHADOW
                return cp;
            }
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
            pnlHeader = new Panel();
            lblTitle = new Label();
            btnClose = new IconButton();
            Body = new Panel();
            Footer = new FlowLayoutPanel();
            BtnOk = new IconButton();
            BtnCancel = new IconButton();
            pnlLine = new Panel();
            pnlHeader.SuspendLayout();
            Footer.SuspendLayout();
            SuspendLayout();
            pnlHeader.BackColor = Color.White;
            pnlHeader.Controls.Add(lblTitle);
            pnlHeader.Controls.Add(btnClose);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(1, 1);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Padding = new Padding(20, 0, 10, 0);
            pnlHeader.Size = new Size(498, 54);
            pnlHeader.TabIndex = 0;
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.Font = new Font("Segoe UI", 13F, FontStyle.Bold);
            lblTitle.ForeColor = Color.FromArgb(15, 23, 42);
            lblTitle.Name = "lblTitle";
            lblTitle.TabIndex = 0;
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            lblTitle.MouseDown += new MouseEventHandler(lblTitle_MouseDown);
            lblTitle.MouseMove += new MouseEventHandler(lblTitle_MouseMove);
            btnClose.Cursor = Cursors.Hand;
            btnClose.Dock = DockStyle.Right;
            btnClose.FlatAppearance.BorderSize = 0;
            btnClose.FlatStyle = FlatStyle.Flat;
            btnClose.IconChar = IconChar.Xmark;
            btnClose.IconSize = 20;
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(40, 54);
            btnClose.TabStop = false;
            btnClose.Click += new EventHandler(BtnCancel_Click);
            Body.BackColor = Color.White;
            Body.Dock = DockStyle.Fill;
            Body.Name = "Body";
            Body.Padding = new Padding(20, 4, 20, 4);
            Body.TabIndex = 1;
            Footer.BackColor = Color.White;
            Footer.Controls.Add(BtnOk);
            Footer.Controls.Add(BtnCancel);
            Footer.Dock = DockStyle.Bottom;
            Footer.FlowDirection = FlowDirection.RightToLeft;
            Footer.Name = "Footer";
            Footer.Padding = new Padding(20, 14, 20, 14);
            Footer.Size = new Size(498, 70);
            Footer.TabIndex = 2;
            BtnOk.IconChar = IconChar.Check;
            BtnOk.Margin = new Padding(10, 0, 0, 0);
            BtnOk.Name = "BtnOk";
            BtnOk.Size = new Size(140, 42);
            BtnOk.TabIndex = 0;
            BtnOk.Text = "Áp dụng";
            BtnOk.Click += new EventHandler(BtnOk_Click);
            BtnCancel.IconChar = IconChar.None;
            BtnCancel.Name = "BtnCancel";
            BtnCancel.Size = new Size(110, 42);
            BtnCancel.TabIndex = 1;
            BtnCancel.Text = "Hủy";
            BtnCancel.Click += new EventHandler(BtnCancel_Click);
            pnlLine.BackColor = Color.FromArgb(226, 232, 240);
            pnlLine.Dock = DockStyle.Bottom;
            pnlLine.Name = "pnlLine";
            pnlLine.Size = new Size(498, 1);
            pnlLine.TabIndex = 3;
            AutoScaleDimensions = new SizeF(7F, 17F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(500, 300);
            Controls.Add(Body);
            Controls.Add(pnlLine);
            Controls.Add(Footer);
            Controls.Add(pnlHeader);
            Font = new Font("Segoe UI", 9.75F);
            FormBorderStyle = FormBorderStyle.None;
            KeyPreview = true;
            Name = "BanLeDialog";
            Padding = new Padding(1);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            pnlHeader.ResumeLayout(false);
            Footer.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

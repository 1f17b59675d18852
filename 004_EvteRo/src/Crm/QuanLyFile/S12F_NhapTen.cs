/*
 * A modal dialog asks for one name, trims it, and returns it only once an optional validator
 * accepts it. Ask shows the form and returns Value on OK, or null otherwise. The F4 button and the
 * Return key run the same check, which either shows the validator's message or sets OK and closes.
 */
using PrineVo.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Crm.QuanLyFile
{
    /// <summary>
    /// Popup nhập/sửa tên – trả `Value` khi DialogResult.OK. btnF4 kiểm tra qua `validate`; nếu lỗi thì hiện trong lblLoi và giữ popup mở.
    /// </summary>
    public class S12F_NhapTen : PrineVo.SydaraForm
    {
        private readonly Func<string, string> validate;
        private PrineVo.TextEditor txtTen;
        private FlatLabel lblLoi;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Null text becomes empty, and padding is stripped, so "  Ab " yields "Ab".
        /// </summary>
        public string Value => (txtTen.Text ?? "").Trim();

        public S12F_NhapTen() : this("Nhập tên", "", null) { }

        public S12F_NhapTen(string title, string initialValue, Func<string, string> validate)
        {
            InitializeComponent();
            this.validate = validate;
            Text = title;
            txtTen.Text = initialValue ?? "";
            btnF4Text = "Đồng ý";
            // Focus is set once the form is visible, so typing starts in the text box.
            Shown += (s, e) => txtTen.Select();
        }
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            // With no validator, loi is null and any value, even empty, is accepted.
            string loi = validate?.Invoke(Value);
            if (!string.IsNullOrEmpty(loi))
            {
                lblLoi.Text = loi;
                txtTen.Select();
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                btnF4_Click(this, EventArgs.Empty);
                // Returning true marks Enter handled, so it goes no further.
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// Mở popup modal; null nếu user Hủy. validate trả chuỗi LỖI hoặc null nếu hợp lệ.
        /// </summary>
        public static string Ask(IWin32Window owner, string title, string initialValue,
            Func<string, string> validate)
        {
            using (var f = new S12F_NhapTen(title, initialValue, validate))
                return f.ShowDialog(owner) == DialogResult.OK ? f.Value : null;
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
            txtTen = new PrineVo.TextEditor();
            lblLoi = new FlatLabel();
            SuspendLayout();
            // 
            // txtTen
            // 
            txtTen.aaLabelWidth = 70;
            txtTen.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtTen.BackColor = Color.White;
            txtTen.Font = new Font("Segoe UI", 11.75f);
            txtTen.Label = "Tên";
            txtTen.Location = new Point(16, 66);
            txtTen.Margin = new Padding(4);
            txtTen.Name = "txtTen";
            txtTen.Size = new Size(448, 33);
            txtTen.TabIndex = 0;
            // 
            // lblLoi
            // 
            lblLoi.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblLoi.Font = new Font("Segoe UI", 9f);
            lblLoi.ForeColor = Color.FromArgb(180, 35, 24);
            lblLoi.Location = new Point(90, 104);
            lblLoi.Name = "lblLoi";
            lblLoi.Size = new Size(374, 20);
            lblLoi.TabIndex = 1;
            // 
            // S12F_NhapTen
            // 
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(480, 140);
            Controls.Add(lblLoi);
            Controls.Add(txtTen);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "S12F_NhapTen";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Nhập tên";
            Controls.SetChildIndex(txtTen, 0);
            Controls.SetChildIndex(lblLoi, 0);
            ResumeLayout(false);
        }
    }
}

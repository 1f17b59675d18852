using System.Drawing;
using System.Windows.Forms;
using PrineVo;
using FontAwesome.Sharp;

namespace EvteRo.BanHang.BanLeV2
{
    partial class S04F_DoiDiem
    {
        private void InitializeComponent()
        {
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.tlpDoiDiem = new System.Windows.Forms.TableLayoutPanel();
            this.lblSoDiemCaption = new System.Windows.Forms.Label();
            this.flpDiem = new System.Windows.Forms.FlowLayoutPanel();
            this.numDiem = new PrineVo.SydaraNumber();
            this.btnMax = new FontAwesome.Sharp.IconButton();
            this.lblTienCaption = new System.Windows.Forms.Label();
            this.lblTien = new System.Windows.Forms.Label();
            this.lblConLaiCaption = new System.Windows.Forms.Label();
            this.lblConLai = new System.Windows.Forms.Label();
            this.lblTranCaption = new System.Windows.Forms.Label();
            this.lblTran = new System.Windows.Forms.Label();
            this.btnBoDoiDiem = new FontAwesome.Sharp.IconButton();

            this.Body.SuspendLayout();
            this.Footer.SuspendLayout();
            this.tlpDoiDiem.SuspendLayout();
            this.flpDiem.SuspendLayout();
            this.SuspendLayout();

            // Body
            this.Body.Controls.Add(this.tlpDoiDiem);
            this.Body.Controls.Add(this.pnlInfo);

            // Footer
            this.Footer.Controls.Add(this.btnBoDoiDiem);

            // pnlInfo
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Padding = new System.Windows.Forms.Padding(0, 6, 0, 6);
            this.pnlInfo.Size = new System.Drawing.Size(478, 96);
            this.pnlInfo.TabIndex = 0;
            this.pnlInfo.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlInfo_Paint);

            // tlpDoiDiem
            this.tlpDoiDiem.ColumnCount = 2;
            this.tlpDoiDiem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.tlpDoiDiem.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpDoiDiem.Controls.Add(this.lblSoDiemCaption, 0, 0);
            this.tlpDoiDiem.Controls.Add(this.flpDiem, 1, 0);
            this.tlpDoiDiem.Controls.Add(this.lblTienCaption, 0, 1);
            this.tlpDoiDiem.Controls.Add(this.lblTien, 1, 1);
            this.tlpDoiDiem.Controls.Add(this.lblConLaiCaption, 0, 2);
            this.tlpDoiDiem.Controls.Add(this.lblConLai, 1, 2);
            this.tlpDoiDiem.Controls.Add(this.lblTranCaption, 0, 3);
            this.tlpDoiDiem.Controls.Add(this.lblTran, 1, 3);
            this.tlpDoiDiem.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpDoiDiem.Name = "tlpDoiDiem";
            this.tlpDoiDiem.Padding = new System.Windows.Forms.Padding(0, 12, 0, 0);
            this.tlpDoiDiem.RowCount = 4;
            this.tlpDoiDiem.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tlpDoiDiem.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tlpDoiDiem.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tlpDoiDiem.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.tlpDoiDiem.Size = new System.Drawing.Size(478, 170);
            this.tlpDoiDiem.TabIndex = 1;

            // lblSoDiemCaption
            this.lblSoDiemCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSoDiemCaption.Name = "lblSoDiemCaption";
            this.lblSoDiemCaption.Text = "Số điểm đổi";
            this.lblSoDiemCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // flpDiem
            this.flpDiem.Controls.Add(this.numDiem);
            this.flpDiem.Controls.Add(this.btnMax);
            this.flpDiem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpDiem.Margin = new System.Windows.Forms.Padding(0);
            this.flpDiem.Name = "flpDiem";
            this.flpDiem.WrapContents = false;

            // numDiem
            this.numDiem.aaLabelWidth = 0;
            this.numDiem.CustomFormat = "#,##0";
            this.numDiem.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.numDiem.FormatType = PrineVo.AdaTxtFormat.Money;
            this.numDiem.Label = "";
            this.numDiem.Name = "numDiem";
            this.numDiem.Size = new System.Drawing.Size(160, 33);
            this.numDiem.TabIndex = 0;
            this.numDiem.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.numDiem_ValueChanged);

            // btnMax
            this.btnMax.IconChar = FontAwesome.Sharp.IconChar.SortAmountUp;
            this.btnMax.Name = "btnMax";
            this.btnMax.Size = new System.Drawing.Size(100, 32);
            this.btnMax.TabStop = false;
            this.btnMax.Text = "Tối đa";
            this.btnMax.Click += new System.EventHandler(this.btnMax_Click);

            // lblTienCaption
            this.lblTienCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTienCaption.Name = "lblTienCaption";
            this.lblTienCaption.Text = "Tiền giảm";
            this.lblTienCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // lblTien
            this.lblTien.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTien.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold);
            this.lblTien.ForeColor = System.Drawing.Color.FromArgb(220, 38, 38);
            this.lblTien.Name = "lblTien";
            this.lblTien.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // lblConLaiCaption
            this.lblConLaiCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConLaiCaption.Name = "lblConLaiCaption";
            this.lblConLaiCaption.Text = "Điểm còn lại";
            this.lblConLaiCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // lblConLai
            this.lblConLai.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblConLai.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblConLai.Name = "lblConLai";
            this.lblConLai.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // lblTranCaption
            this.lblTranCaption.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTranCaption.Name = "lblTranCaption";
            this.lblTranCaption.Text = "Tổng cần thanh toán";
            this.lblTranCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // lblTran
            this.lblTran.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblTran.ForeColor = System.Drawing.Color.FromArgb(71, 85, 105);
            this.lblTran.Name = "lblTran";
            this.lblTran.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // btnBoDoiDiem
            this.btnBoDoiDiem.IconChar = FontAwesome.Sharp.IconChar.Times;
            this.btnBoDoiDiem.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.btnBoDoiDiem.Name = "btnBoDoiDiem";
            this.btnBoDoiDiem.Size = new System.Drawing.Size(140, 42);
            this.btnBoDoiDiem.TabStop = false;
            this.btnBoDoiDiem.Text = "Bỏ đổi điểm";
            this.btnBoDoiDiem.Visible = false;
            this.btnBoDoiDiem.Click += new System.EventHandler(this.btnBoDoiDiem_Click);

            // S04F_DoiDiem
            this.ClientSize = new System.Drawing.Size(520, 430);
            this.Name = "S04F_DoiDiem";
            this.Title = "Đổi điểm";
            this.Shown += new System.EventHandler(this.S04F_DoiDiem_Shown);
            this.Body.ResumeLayout(false);
            this.Footer.ResumeLayout(false);
            this.tlpDoiDiem.ResumeLayout(false);
            this.flpDiem.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private static readonly Color Gold = Color.FromArgb(217, 119, 6);

        private Panel pnlInfo;
        private TableLayoutPanel tlpDoiDiem;
        private Label lblSoDiemCaption;
        private FlowLayoutPanel flpDiem;
        private SydaraNumber numDiem;
        private IconButton btnMax;
        private Label lblTienCaption;
        private Label lblTien;
        private Label lblConLaiCaption;
        private Label lblConLai;
        private Label lblTranCaption;
        private Label lblTran;
        private IconButton btnBoDoiDiem;
    }
}

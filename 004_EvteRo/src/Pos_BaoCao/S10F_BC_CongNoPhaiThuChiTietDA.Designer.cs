namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_CongNoPhaiThuChiTietDA
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_CongNoPhaiThuChiTietDA));
            this.txtDK = new PrineVo.SydaraNumber();
            this.btnTaoPhieuThu = new MetroFramework.Controls.MetroLink();
            this.ctmTaoPhieuThu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new FontAwesome.Sharp.IconMenuItem();
            this.tlsTaoPTNganHang = new FontAwesome.Sharp.IconMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.ctmTaoPhieuThu.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.DefaultSize = 20;
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Location = new System.Drawing.Point(0, 87);
            this.pnlFilter.Load += new System.EventHandler(this.PnlFilter_Load);
            // 
            // txtTimKiem
            // 
            this.txtTimKiem.CustomButton.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
            this.txtTimKiem.CustomButton.Location = new System.Drawing.Point(276, 2);
            this.txtTimKiem.CustomButton.Name = "";
            this.txtTimKiem.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtTimKiem.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtTimKiem.CustomButton.TabIndex = 1;
            this.txtTimKiem.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtTimKiem.CustomButton.UseSelectable = true;
            this.txtTimKiem.Lines = new string[0];
            // 
            // txtDK
            // 
            this.txtDK.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDK.aaLabelWidth = 80;
            this.txtDK.AllowEdit = false;
            this.txtDK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDK.BackColor = System.Drawing.Color.White;
            this.txtDK.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.txtDK.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtDK.Label = "Đầu kỳ";
            this.txtDK.Location = new System.Drawing.Point(436, 15);
            this.txtDK.Name = "txtDK";
            this.txtDK.NumValue = 0D;
            this.txtDK.Size = new System.Drawing.Size(257, 24);
            this.txtDK.TabIndex = 102;
            // 
            // btnTaoPhieuThu
            // 
            this.btnTaoPhieuThu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTaoPhieuThu.AutoSize = true;
            this.btnTaoPhieuThu.Image = global::EvteRo.Properties.Resources.btnAttachment;
            this.btnTaoPhieuThu.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTaoPhieuThu.ImageSize = 24;
            this.btnTaoPhieuThu.Location = new System.Drawing.Point(320, 15);
            this.btnTaoPhieuThu.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnTaoPhieuThu.Name = "btnTaoPhieuThu";
            this.btnTaoPhieuThu.NoFocusImage = global::EvteRo.Properties.Resources.btnAttachment_NoFocus;
            this.btnTaoPhieuThu.Size = new System.Drawing.Size(109, 25);
            this.btnTaoPhieuThu.TabIndex = 89;
            this.btnTaoPhieuThu.Tag = "S";
            this.btnTaoPhieuThu.Text = "Tạo phiếu thu";
            this.btnTaoPhieuThu.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTaoPhieuThu.UseSelectable = true;
            this.btnTaoPhieuThu.UseStyleColors = true;
            this.btnTaoPhieuThu.Click += new System.EventHandler(this.BtnTaoPhieuThu_Click);
            // 
            // ctmTaoPhieuThu
            // 
            this.ctmTaoPhieuThu.BackColor = System.Drawing.Color.White;
            this.ctmTaoPhieuThu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTaoPhieuThu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmTaoPhieuThu.Name = "ctmMenuBottom";
            this.ctmTaoPhieuThu.Size = new System.Drawing.Size(225, 80);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.IconChar = FontAwesome.Sharp.IconChar.MoneyBill;
            this.tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(224, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.IconChar = FontAwesome.Sharp.IconChar.University;
            this.tlsTaoPTNganHang.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(224, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // S10F_BC_CongNoPhaiThuChiTietDA
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.txtDK);
            this.Controls.Add(this.btnTaoPhieuThu);
            this.Name = "S10F_BC_CongNoPhaiThuChiTietDA";
            this.Text = "S10F_BC_CongNoPhaiThuChiTietDA";
            this.Load += new System.EventHandler(this.S10F_BC_CongNoPhaiThuChiTietDA_Load);
            this.Controls.SetChildIndex(this.txtDK, 0);
            this.Controls.SetChildIndex(this.btnTaoPhieuThu, 0);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ctmTaoPhieuThu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private PrineVo.SydaraNumber txtDK;
        public MetroFramework.Controls.MetroLink btnTaoPhieuThu;
        private System.Windows.Forms.ContextMenuStrip ctmTaoPhieuThu;
        private FontAwesome.Sharp.IconMenuItem tlsTaoPTTienMat;
        private FontAwesome.Sharp.IconMenuItem tlsTaoPTNganHang;
    }
}

namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_CongNoPhaiThuTheoChungTuHD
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_CongNoPhaiThuTheoChungTuHD));
            this.txtSoPhieu = new PrineVo.SydaraTextBox();
            this.txtSoHoaDon = new PrineVo.SydaraTextBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.radHienThiDaThanhToanXong = new MetroFramework.Controls.MetroRadioButton();
            this.radHienThiAll = new MetroFramework.Controls.MetroRadioButton();
            this.cboHopDong = new PrineVo.SydaraComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.DefaultSize = 20;
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.radHienThiAll);
            this.pnlFilter.Controls.Add(this.radHienThiDaThanhToanXong);
            this.pnlFilter.Controls.Add(this.txtSoPhieu);
            this.pnlFilter.Controls.Add(this.txtSoHoaDon);
            this.pnlFilter.Controls.Add(this.cboMaKH);
            this.pnlFilter.Controls.Add(this.cboHopDong);
            this.pnlFilter.Location = new System.Drawing.Point(0, 101);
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
            // txtSoPhieu
            // 
            this.txtSoPhieu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoPhieu.AllowEdit = true;
            this.txtSoPhieu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoPhieu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoPhieu.BackColor = System.Drawing.Color.White;
            this.txtSoPhieu.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtSoPhieu.Label = "Số chứng từ";
            this.txtSoPhieu.Location = new System.Drawing.Point(49, 98);
            this.txtSoPhieu.Name = "txtSoPhieu";
            this.txtSoPhieu.Size = new System.Drawing.Size(517, 25);
            this.txtSoPhieu.TabIndex = 114;
            // 
            // txtSoHoaDon
            // 
            this.txtSoHoaDon.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoHoaDon.AllowEdit = true;
            this.txtSoHoaDon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoHoaDon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoHoaDon.BackColor = System.Drawing.Color.White;
            this.txtSoHoaDon.Font = new System.Drawing.Font("Arial", 9.75F);
            this.txtSoHoaDon.Label = "Phiếu QT";
            this.txtSoHoaDon.Location = new System.Drawing.Point(49, 74);
            this.txtSoHoaDon.Name = "txtSoHoaDon";
            this.txtSoHoaDon.Size = new System.Drawing.Size(517, 25);
            this.txtSoHoaDon.TabIndex = 115;
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 140;
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(48, 20);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(517, 25);
            this.cboMaKH.TabIndex = 113;
            // 
            // radHienThiDaThanhToanXong
            // 
            this.radHienThiDaThanhToanXong.AutoSize = true;
            this.radHienThiDaThanhToanXong.Location = new System.Drawing.Point(149, 128);
            this.radHienThiDaThanhToanXong.Name = "radHienThiDaThanhToanXong";
            this.radHienThiDaThanhToanXong.Size = new System.Drawing.Size(146, 15);
            this.radHienThiDaThanhToanXong.Style = MetroFramework.MetroColorStyle.Orange;
            this.radHienThiDaThanhToanXong.TabIndex = 117;
            this.radHienThiDaThanhToanXong.Text = "HĐ đã thanh toán xong";
            this.radHienThiDaThanhToanXong.UseSelectable = true;
            this.radHienThiDaThanhToanXong.UseStyleColors = true;
            // 
            // radHienThiAll
            // 
            this.radHienThiAll.AutoSize = true;
            this.radHienThiAll.Checked = true;
            this.radHienThiAll.Location = new System.Drawing.Point(314, 128);
            this.radHienThiAll.Name = "radHienThiAll";
            this.radHienThiAll.Size = new System.Drawing.Size(114, 15);
            this.radHienThiAll.Style = MetroFramework.MetroColorStyle.Orange;
            this.radHienThiAll.TabIndex = 118;
            this.radHienThiAll.TabStop = true;
            this.radHienThiAll.Text = "Toàn bộ hóa đơn";
            this.radHienThiAll.UseSelectable = true;
            this.radHienThiAll.UseStyleColors = true;
            // 
            // cboHopDong
            // 
            this.cboHopDong.aaCodeWidth = 140;
            this.cboHopDong.aaLabelWidth = 100;
            this.cboHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboHopDong.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboHopDong.Label = "Hợp đồng";
            this.cboHopDong.Location = new System.Drawing.Point(48, 47);
            this.cboHopDong.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboHopDong.Name = "cboHopDong";
            this.cboHopDong.Size = new System.Drawing.Size(518, 25);
            this.cboHopDong.TabIndex = 129;
            // 
            // S10F_BC_CongNoPhaiThuTheoChungTuHD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_CongNoPhaiThuTheoChungTuHD";
            this.Text = "S10F_BC_CongNoPhaiThuTheoChungTuHD";
            this.Load += new System.EventHandler(this.S10F_BC_CongNoPhaiThuTheoChungTuHD_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.pnlFilter.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private PrineVo.SydaraTextBox txtSoPhieu;
        private PrineVo.SydaraTextBox txtSoHoaDon;
        private PrineVo.SydaraComboBox cboMaKH;
        private MetroFramework.Controls.MetroRadioButton radHienThiAll;
        private MetroFramework.Controls.MetroRadioButton radHienThiDaThanhToanXong;
        private PrineVo.SydaraComboBox cboHopDong;
    }
}

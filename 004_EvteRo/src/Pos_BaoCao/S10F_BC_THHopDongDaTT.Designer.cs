using PrineVo;

namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_THHopDongDaTT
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_THHopDongDaTT));
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.cboHopDong = new PrineVo.SydaraComboBox();
            this.cboCongTrinh = new PrineVo.SydaraComboBox();
            this.cboType = new PrineVo.SydaraComboBox();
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
            this.pnlFilter.Controls.Add(this.cboMaKH);
            this.pnlFilter.Controls.Add(this.cboHopDong);
            this.pnlFilter.Controls.Add(this.cboCongTrinh);
            this.pnlFilter.Controls.Add(this.cboType);
            this.pnlFilter.Location = new System.Drawing.Point(0, 100);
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
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 140;
            this.cboMaKH.aaLabel = "Khách hàng";
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(50, 11);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(518, 25);
            this.cboMaKH.TabIndex = 127;
            // 
            // cboHopDong
            // 
            this.cboHopDong.aaCodeWidth = 140;
            this.cboHopDong.aaLabel = "Hợp đồng";
            this.cboHopDong.aaLabelWidth = 100;
            this.cboHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboHopDong.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboHopDong.Label = "Hợp đồng";
            this.cboHopDong.Location = new System.Drawing.Point(50, 40);
            this.cboHopDong.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboHopDong.Name = "cboHopDong";
            this.cboHopDong.Size = new System.Drawing.Size(518, 25);
            this.cboHopDong.TabIndex = 128;
            this.cboHopDong.aaItemChanged += new System.EventHandler(this.cboHopDong_aaItemChanged);
            // 
            // cboCongTrinh
            // 
            this.cboCongTrinh.aaCodeWidth = 140;
            this.cboCongTrinh.aaLabel = "Công trình";
            this.cboCongTrinh.aaLabelWidth = 100;
            this.cboCongTrinh.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboCongTrinh.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboCongTrinh.Label = "Công trình";
            this.cboCongTrinh.Location = new System.Drawing.Point(50, 69);
            this.cboCongTrinh.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboCongTrinh.Name = "cboCongTrinh";
            this.cboCongTrinh.Size = new System.Drawing.Size(518, 25);
            this.cboCongTrinh.TabIndex = 129;
            this.cboCongTrinh.Visible = false;
            // 
            // cboType
            // 
            this.cboType.aaCodeWidth = 140;
            this.cboType.aaLabel = "Loại xem";
            this.cboType.aaLabelWidth = 100;
            this.cboType.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboType.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboType.Label = "Loại xem";
            this.cboType.Location = new System.Drawing.Point(50, 98);
            this.cboType.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(518, 25);
            this.cboType.TabIndex = 130;
            this.cboType.Visible = false;
            // 
            // S10F_BC_THHopDongDaTT
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_THHopDongDaTT";
            this.Text = "S10F_BC_THHopDongDaTT";
            this.Load += new System.EventHandler(this.S10F_BC_THHopDongDaTT_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private SydaraComboBox cboMaKH;
        private SydaraComboBox cboHopDong;
        private SydaraComboBox cboCongTrinh;
        private SydaraComboBox cboType;
    }
}

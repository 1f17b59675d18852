namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_TonKho_HD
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S10F_BC_TonKho_HD));
            this.cboMaHang = new PrineVo.SydaraComboBox();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.cboLotDate = new PrineVo.SydaraComboBox();
            this.btnViewDetail = new MetroFramework.Controls.MetroLink();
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
            this.pnlFilter.Controls.Add(this.cboMaHang);
            this.pnlFilter.Controls.Add(this.cboLotDate);
            this.pnlFilter.Controls.Add(this.cboMaKho);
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
            // cboMaHang
            // 
            this.cboMaHang.aaCodeWidth = 140;
            this.cboMaHang.aaLabel = "Mã hàng";
            this.cboMaHang.aaLabelWidth = 100;
            this.cboMaHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHang.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHang.Label = "Mã hàng";
            this.cboMaHang.Location = new System.Drawing.Point(54, 65);
            this.cboMaHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHang.Name = "cboMaHang";
            this.cboMaHang.Size = new System.Drawing.Size(517, 25);
            this.cboMaHang.TabIndex = 117;
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = 140;
            this.cboMaKho.aaLabel = "Kho hàng";
            this.cboMaKho.aaLabelWidth = 100;
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(54, 41);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(517, 25);
            this.cboMaKho.TabIndex = 118;
            // 
            // cboLotDate
            // 
            this.cboLotDate.aaCodeWidth = 140;
            this.cboLotDate.aaLabel = "Số Lot";
            this.cboLotDate.aaLabelWidth = 100;
            this.cboLotDate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboLotDate.WithColumns("IdLot|SoLot|DoDay|DoRong|DoDai", "Mã|Tên|Dày|Rộng|Dài", "200|200|140|140|140");
            this.cboLotDate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboLotDate.Label = "Số Lot";
            this.cboLotDate.Location = new System.Drawing.Point(54, 17);
            this.cboLotDate.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboLotDate.Name = "cboLotDate";
            this.cboLotDate.Size = new System.Drawing.Size(517, 25);
            this.cboLotDate.TabIndex = 118;
            // 
            // btnViewDetail
            // 
            this.btnViewDetail.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewDetail.AutoSize = true;
            this.btnViewDetail.Image = global::PrineVo.Properties.Resources.btnFly;
            this.btnViewDetail.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnViewDetail.ImageSize = 32;
            this.btnViewDetail.Location = new System.Drawing.Point(590, 8);
            this.btnViewDetail.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnViewDetail.Name = "btnViewDetail";
            this.btnViewDetail.NoFocusImage = global::PrineVo.Properties.Resources.btnFly_NoFocus;
            this.btnViewDetail.Size = new System.Drawing.Size(170, 34);
            this.btnViewDetail.TabIndex = 102;
            this.btnViewDetail.Text = "Xem chi tiết nhập  xuất";
            this.btnViewDetail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnViewDetail.UseSelectable = true;
            this.btnViewDetail.UseStyleColors = true;
            this.btnViewDetail.Click += new System.EventHandler(this.btnViewDetail_Click);
            // 
            // S10F_BC_TonKho_HD
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.btnViewDetail);
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "S10F_BC_TonKho_HD";
            this.Text = "S10F_BC_TonKho";
            this.Load += new System.EventHandler(this.S10F_BC_TonKho_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.btnViewDetail, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private PrineVo.SydaraComboBox cboMaHang;
        private PrineVo.SydaraComboBox cboMaKho;
        private PrineVo.SydaraComboBox cboLotDate;
        public MetroFramework.Controls.MetroLink btnViewDetail;
    }
}

namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_TonKho_lotDate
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
            this.cboMaHang = new PrineVo.SydaraComboBox();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.cboLotDate = new PrineVo.SydaraComboBox();
            this.btnViewDetail = new FontAwesome.Sharp.NormalButton();
            this.btnCheckGiaXuat = new FontAwesome.Sharp.NormalButton();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1606, 432);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.cboMaHang);
            this.pnlFilter.Controls.Add(this.cboLotDate);
            this.pnlFilter.Controls.Add(this.cboMaKho);
            this.pnlFilter.Location = new System.Drawing.Point(0, 100);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            this.pnlFilter.Size = new System.Drawing.Size(1194, 213);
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
            this.btnViewDetail.BackColor = System.Drawing.Color.White;
            this.btnViewDetail.BorderRadius = 5;
            this.btnViewDetail.BorderSize = 1;
            this.btnViewDetail.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnViewDetail.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewDetail.ForeColor = System.Drawing.Color.Gray;
            this.btnViewDetail.IconChar = FontAwesome.Sharp.IconChar.ArrowTurnDown;
            this.btnViewDetail.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnViewDetail.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnViewDetail.IconSize = 22;
            this.btnViewDetail.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnViewDetail.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnViewDetail.Location = new System.Drawing.Point(227, 7);
            this.btnViewDetail.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnViewDetail.Name = "btnViewDetail";
            this.btnViewDetail.Padding = new System.Windows.Forms.Padding(1);
            this.btnViewDetail.Size = new System.Drawing.Size(146, 34);
            this.btnViewDetail.TabIndex = 102;
            this.btnViewDetail.Text = "Xem chi tiết N/X";
            this.btnViewDetail.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnViewDetail.UseVisualStyleBackColor = false;
            this.btnViewDetail.Click += new System.EventHandler(this.btnViewDetail_Click);
            // 
            // btnCheckGiaXuat
            // 
            this.btnCheckGiaXuat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheckGiaXuat.AutoSize = true;
            this.btnCheckGiaXuat.BackColor = System.Drawing.Color.White;
            this.btnCheckGiaXuat.BorderRadius = 5;
            this.btnCheckGiaXuat.BorderSize = 1;
            this.btnCheckGiaXuat.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnCheckGiaXuat.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckGiaXuat.ForeColor = System.Drawing.Color.Gray;
            this.btnCheckGiaXuat.IconChar = FontAwesome.Sharp.IconChar.SquareCheck;
            this.btnCheckGiaXuat.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnCheckGiaXuat.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCheckGiaXuat.IconSize = 22;
            this.btnCheckGiaXuat.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCheckGiaXuat.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnCheckGiaXuat.Location = new System.Drawing.Point(382, 6);
            this.btnCheckGiaXuat.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.btnCheckGiaXuat.Name = "btnCheckGiaXuat";
            this.btnCheckGiaXuat.Padding = new System.Windows.Forms.Padding(1);
            this.btnCheckGiaXuat.Size = new System.Drawing.Size(148, 34);
            this.btnCheckGiaXuat.TabIndex = 103;
            this.btnCheckGiaXuat.Text = "Kiểm tra giá xuất";
            this.btnCheckGiaXuat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCheckGiaXuat.UseVisualStyleBackColor = false;
            this.btnCheckGiaXuat.Click += new System.EventHandler(this.btnCheckGiaXuat_Click);
            // 
            // S10F_BC_TonKho_lotDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1606, 542);
            this.Controls.Add(this.btnCheckGiaXuat);
            this.Controls.Add(this.btnViewDetail);
            this.Name = "S10F_BC_TonKho_lotDate";
            this.Text = "S10F_BC_TonKho";
            this.Load += new System.EventHandler(this.S10F_BC_TonKho_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.btnViewDetail, 0);
            this.Controls.SetChildIndex(this.btnCheckGiaXuat, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private PrineVo.SydaraComboBox cboMaHang;
        private PrineVo.SydaraComboBox cboMaKho;
        private PrineVo.SydaraComboBox cboLotDate;
        public FontAwesome.Sharp.NormalButton btnViewDetail;
        public FontAwesome.Sharp.NormalButton btnCheckGiaXuat;
    }
}

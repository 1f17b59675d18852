namespace EvteRo.Pos_BaoCao
{
    partial class S10F_BC_TheKho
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
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.cboMaHang = new PrineVo.SydaraComboBox();
            this.txtDK = new PrineVo.SydaraNumber();
            this.txtDauKyCW = new PrineVo.SydaraNumber();
            this.txtSLTon = new PrineVo.SydaraNumber();
            this.txtTonCW = new PrineVo.SydaraNumber();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // g
            // 
            this.g.Rows.Count = 2;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1214, 341);
            this.g.DoubleClick += new System.EventHandler(this.g_DoubleClick);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.cboMaKho);
            this.pnlFilter.Controls.Add(this.cboMaHang);
            this.pnlFilter.Location = new System.Drawing.Point(4, 83);
            this.pnlFilter.ShowBorderBottom = true;
            this.pnlFilter.ShowBorderLeft = true;
            this.pnlFilter.ShowBorderRight = true;
            this.pnlFilter.ShowBorderTop = true;
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = 140;
            this.cboMaKho.aaLabel = "Mã kho";
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.BackColor = System.Drawing.Color.White;
            this.cboMaKho.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaKho.Label = "Mã kho";
            this.cboMaKho.Location = new System.Drawing.Point(48, 27);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(531, 25);
            this.cboMaKho.TabIndex = 107;
            // 
            // cboMaHang
            // 
            this.cboMaHang.aaCodeWidth = 140;
            this.cboMaHang.aaLabel = "Mã hàng";
            this.cboMaHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHang.BackColor = System.Drawing.Color.White;
            this.cboMaHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaHang.Label = "Mã hàng";
            this.cboMaHang.Location = new System.Drawing.Point(48, 52);
            this.cboMaHang.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHang.Name = "cboMaHang";
            this.cboMaHang.Size = new System.Drawing.Size(531, 25);
            this.cboMaHang.TabIndex = 108;
            // 
            // txtDK
            // 
            this.txtDK.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDK.aaLabelWidth = 70;
            this.txtDK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDK.AllowEdit = false;
            this.txtDK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDK.BackColor = System.Drawing.Color.White;
            this.txtDK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDK.Label = "Đầu kỳ";
            this.txtDK.Location = new System.Drawing.Point(456, 14);
            this.txtDK.Name = "txtDK";
            this.txtDK.Size = new System.Drawing.Size(225, 26);
            this.txtDK.TabIndex = 102;
            // 
            // txtDauKyCW
            // 
            this.txtDauKyCW.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDauKyCW.aaLabelWidth = 120;
            this.txtDauKyCW.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDauKyCW.AllowEdit = false;
            this.txtDauKyCW.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDauKyCW.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDauKyCW.BackColor = System.Drawing.Color.White;
            this.txtDauKyCW.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDauKyCW.Label = "Đ.kỳ CW";
            this.txtDauKyCW.Location = new System.Drawing.Point(230, 14);
            this.txtDauKyCW.Name = "txtDauKyCW";
            this.txtDauKyCW.Size = new System.Drawing.Size(225, 26);
            this.txtDauKyCW.TabIndex = 102;
            // 
            // txtSLTon
            // 
            this.txtSLTon.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSLTon.aaLabelWidth = 120;
            this.txtSLTon.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSLTon.AllowEdit = false;
            this.txtSLTon.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSLTon.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSLTon.BackColor = System.Drawing.Color.White;
            this.txtSLTon.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSLTon.Label = "SL Tồn";
            this.txtSLTon.Location = new System.Drawing.Point(974, 430);
            this.txtSLTon.Name = "txtSLTon";
            this.txtSLTon.Size = new System.Drawing.Size(225, 26);
            this.txtSLTon.TabIndex = 102;
            // 
            // txtTonCW
            // 
            this.txtTonCW.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTonCW.aaLabelWidth = 150;
            this.txtTonCW.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTonCW.AllowEdit = false;
            this.txtTonCW.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTonCW.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTonCW.BackColor = System.Drawing.Color.White;
            this.txtTonCW.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTonCW.Label = "Tồn CW";
            this.txtTonCW.Location = new System.Drawing.Point(618, 430);
            this.txtTonCW.Name = "txtTonCW";
            this.txtTonCW.Size = new System.Drawing.Size(264, 26);
            this.txtTonCW.TabIndex = 102;
            // 
            // S10F_BC_TheKho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1216, 486);
            this.Controls.Add(this.txtTonCW);
            this.Controls.Add(this.txtDauKyCW);
            this.Controls.Add(this.txtSLTon);
            this.Controls.Add(this.txtDK);
            this.Name = "S10F_BC_TheKho";
            this.Text = "Thẻ kho";
            this.Load += new System.EventHandler(this.S10F_BC_TheKho_Load);
            this.Controls.SetChildIndex(this.g, 0);
            this.Controls.SetChildIndex(this.pnlFilter, 0);
            this.Controls.SetChildIndex(this.txtDK, 0);
            this.Controls.SetChildIndex(this.txtSLTon, 0);
            this.Controls.SetChildIndex(this.txtDauKyCW, 0);
            this.Controls.SetChildIndex(this.txtTonCW, 0);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private PrineVo.SydaraComboBox cboMaKho;
        private PrineVo.SydaraComboBox cboMaHang;
        private PrineVo.SydaraNumber txtDK;
        private PrineVo.SydaraNumber txtDauKyCW;
        private PrineVo.SydaraNumber txtSLTon;
        private PrineVo.SydaraNumber txtTonCW;
    }
}

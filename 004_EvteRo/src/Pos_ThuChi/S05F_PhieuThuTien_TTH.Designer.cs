namespace EvteRo.Pos_ThuChi
{
    partial class S05F_PhieuThuTien_TTH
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
            this.components = new System.ComponentModel.Container();
            this.txtTongThanhToan = new PrineVo.SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongThanhToan);
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            this.pnlBottom.Size = new System.Drawing.Size(1233, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 232);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 396);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 354);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 354);
            this.tabPageMore.Click += new System.EventHandler(this.tabPageMore_Click);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1229, 1);
            // 
            // g
            // 
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1227, 357);
            this.g.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gKH_StartEdit);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gKH_AfterEdit);
            // 
            // txtTongThanhToan
            // 
            this.txtTongThanhToan.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongThanhToan.aaLabelWidth = 110;
            this.txtTongThanhToan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThanhToan.AllowEdit = false;
            this.txtTongThanhToan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThanhToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongThanhToan.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThanhToan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThanhToan.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongThanhToan.Label = "Tổng tiền thu";
            this.txtTongThanhToan.Location = new System.Drawing.Point(952, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new System.Drawing.Size(274, 26);
            this.txtTongThanhToan.TabIndex = 166;
            // 
            // S05F_PhieuThuTien_TTH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S05F_PhieuThuTien_TTH";
            this.Text = "S05F_PhieuThuTien";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
            this.Load += new System.EventHandler(this.S05F_PhieuThuTien_Load);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private PrineVo.SydaraNumber txtTongThanhToan;
    }
}

namespace EvteRo.Pos_ThuChi
{
    partial class S05F_PhieuChiTien_CTK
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
            this.txtTongThanhToan = new PrineVo.SydaraNumber();
            this.txtTienThue = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongThanhToan);
            this.pnlBottom.Controls.Add(this.txtTienThue);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            this.pnlBottom.Size = new System.Drawing.Size(1233, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienThue, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 187);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 442);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 400);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 414);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1229, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "ID1,MaPhi";
            this.g.Location = new System.Drawing.Point(1, 2);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1222, 400);
            this.g.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_BeforeEdit);
            this.g.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gTM_StartEdit);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gTM_AfterEdit);
            // 
            // txtTongThanhToan
            // 
            this.txtTongThanhToan.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongThanhToan.aaLabelWidth = 150;
            this.txtTongThanhToan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThanhToan.AllowEdit = false;
            this.txtTongThanhToan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThanhToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongThanhToan.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThanhToan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThanhToan.Label = "Tổng tiền thu";
            this.txtTongThanhToan.Location = new System.Drawing.Point(890, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new System.Drawing.Size(336, 26);
            this.txtTongThanhToan.TabIndex = 166;
            // 
            // txtTienThue
            // 
            this.txtTienThue.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienThue.aaLabelWidth = 120;
            this.txtTienThue.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienThue.AllowEdit = false;
            this.txtTienThue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienThue.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienThue.BackColor = System.Drawing.Color.Transparent;
            this.txtTienThue.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienThue.Label = "Tiền thuế";
            this.txtTienThue.Location = new System.Drawing.Point(497, 5);
            this.txtTienThue.Name = "txtTienThue";
            this.txtTienThue.Size = new System.Drawing.Size(301, 26);
            this.txtTienThue.TabIndex = 165;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 120;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tiền thu";
            this.txtTongTien.Location = new System.Drawing.Point(164, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(281, 26);
            this.txtTongTien.TabIndex = 164;
            // 
            // S05F_PhieuChiTien_CTK
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S05F_PhieuChiTien_CTK";
            this.Text = "S05F_PhieuThuTien";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
            this.Load += new System.EventHandler(this.S05F_PhieuThuTien_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MyForm_KeyDown);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ResumeLayout(false);

        }

        private PrineVo.SydaraNumber txtTongThanhToan;
        private PrineVo.SydaraNumber txtTienThue;
        private PrineVo.SydaraNumber txtTongTien;
    }
}

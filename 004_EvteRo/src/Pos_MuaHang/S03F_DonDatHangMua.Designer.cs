using PrineVo;

namespace EvteRo.Pos_MuaHang
{
    partial class S03F_DonDatHangMua
    {
        private System.ComponentModel.IContainer components = null;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienCoc;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtTienCK;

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
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienCoc = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienCoc);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCoc, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 210);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 423);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 381);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Size = new System.Drawing.Size(1225, 381);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.g.Location = new System.Drawing.Point(-1, 3);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 377);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 110;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền trả";
            this.txtTongTien.Location = new System.Drawing.Point(953, 6);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(274, 26);
            this.txtTongTien.TabIndex = 10;
            // 
            // txtTienCoc
            // 
            this.txtTienCoc.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCoc.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCoc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCoc.Label = "Tiền đặt cọc";
            this.txtTienCoc.Location = new System.Drawing.Point(699, 6);
            this.txtTienCoc.Name = "txtTienCoc";
            this.txtTienCoc.Size = new System.Drawing.Size(253, 26);
            this.txtTienCoc.TabIndex = 9;
            this.txtTienCoc.Validated += new System.EventHandler(this.txtTienCoc_Validated);
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 80;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(8, 6);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(211, 26);
            this.txtTienHang.TabIndex = 7;
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tổng Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(241, 6);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(190, 27);
            this.txtTienCK.TabIndex = 34;
            this.txtTienCK.Tag = "";
            // 
            // S03F_DonDatHangMua
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S03F_DonDatHangMua";
            this.Text = "ĐƠN ĐẶT HÀNG MUA";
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
    }
}

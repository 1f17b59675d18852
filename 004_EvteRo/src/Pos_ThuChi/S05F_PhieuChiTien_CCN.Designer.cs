namespace EvteRo.Pos_ThuChi
{
    partial class S05F_PhieuChiTien_CCN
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
            this.txtTienNo = new PrineVo.SydaraNumber();
            this.txtTongThanhToan = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.lblHintChonLoaiPhieu = new System.Windows.Forms.Label();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienNo);
            this.pnlBottom.Controls.Add(this.txtTongThanhToan);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienNo, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 222);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 412);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 370);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 370);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.Location = new System.Drawing.Point(1, 2);
            this.g.Size = new System.Drawing.Size(1223, 338);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(36, 1);
            this.pnTop.Size = new System.Drawing.Size(1200, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 220);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTienNo
            // 
            this.txtTienNo.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienNo.aaLabelWidth = 60;
            this.txtTienNo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienNo.AllowEdit = false;
            this.txtTienNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienNo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienNo.BackColor = System.Drawing.Color.Transparent;
            this.txtTienNo.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienNo.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTienNo.Label = "Nợ cũ";
            this.txtTienNo.Location = new System.Drawing.Point(401, 5);
            this.txtTienNo.Name = "txtTienNo";
            this.txtTienNo.Size = new System.Drawing.Size(221, 26);
            this.txtTienNo.TabIndex = 167;
            this.txtTienNo.Tag = "N";
            this.txtTienNo.Visible = false;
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
            this.txtTongThanhToan.Label = "Tổng tiền chi";
            this.txtTongThanhToan.Location = new System.Drawing.Point(920, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new System.Drawing.Size(274, 26);
            this.txtTongThanhToan.TabIndex = 166;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 80;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongTien.Label = "Tiền chi";
            this.txtTongTien.Location = new System.Drawing.Point(621, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(270, 26);
            this.txtTongTien.TabIndex = 164;
            // 
            // lblHintChonLoaiPhieu
            // 
            this.lblHintChonLoaiPhieu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHintChonLoaiPhieu.AutoSize = true;
            this.lblHintChonLoaiPhieu.ForeColor = System.Drawing.Color.Red;
            this.lblHintChonLoaiPhieu.Location = new System.Drawing.Point(637, 17);
            this.lblHintChonLoaiPhieu.Name = "lblHintChonLoaiPhieu";
            this.lblHintChonLoaiPhieu.Size = new System.Drawing.Size(177, 20);
            this.lblHintChonLoaiPhieu.TabIndex = 321;
            this.lblHintChonLoaiPhieu.Tag = "s,l";
            this.lblHintChonLoaiPhieu.Text = "* Chọn loại phiếu chi tiền";
            this.ToolTip1.SetToolTip(this.lblHintChonLoaiPhieu, "CTH : Chi trả công nợ cho nhà cung cấp ( Cấn công nợ với khách hàng)\r\nCTK : Chi các khoản chi phí của doanh nghiệp\r\nCCN : Chi tiền cho NCC theo từng hóa đơn ( Cấn công nợ trên từng hóa đơn của khách)");
            this.lblHintChonLoaiPhieu.Visible = false;
            // 
            // S05F_PhieuChiTien_CCN
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Name = "S05F_PhieuChiTien_CCN";
            this.Text = "Phiếu chi tiền";
            this.Load += new System.EventHandler(this.S05F_PhieuThuTien_Load);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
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

        private PrineVo.SydaraNumber txtTienNo;
        private PrineVo.SydaraNumber txtTongThanhToan;
        private PrineVo.SydaraNumber txtTongTien;
        private System.Windows.Forms.Label lblHintChonLoaiPhieu;
    }
}

namespace EvteRo.BanHang
{
    partial class S04F_HoaDonSuaChua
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonSuaChua));
            this.txtTongTienPhaiTra = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienKhachDua = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtNoCu = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.chkSTTien = new PrineVo.AdaCheckBox();
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmTheVipActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsCTKM = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTheVip = new System.Windows.Forms.ToolStripMenuItem();
            this.scanBox = new EvteRo.BanHang.BanLeV2.PosScanBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.grpBarcode = new System.Windows.Forms.GroupBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuBottom.SuspendLayout();
            this.ctmTheVipActions.SuspendLayout();
            this.grpBarcode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTienPhaiTra);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTienKhachDua);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtNoCu);
            this.pnlBottom.Controls.Add(this.chkSTTien);
            this.pnlBottom.Location = new System.Drawing.Point(10, 686);
            this.pnlBottom.Size = new System.Drawing.Size(1451, 35);
            this.pnlBottom.Controls.SetChildIndex(this.chkSTTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtNoCu, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienKhachDua, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienPhaiTra, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 215);
            this.tabFormInfo.Size = new System.Drawing.Size(1464, 477);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new System.Drawing.Size(1456, 435);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1456, 435);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1447, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new System.Drawing.Point(0, 35);
            this.g.Size = new System.Drawing.Size(1454, 403);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(180, 1);
            this.pnTop.Size = new System.Drawing.Size(1286, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 213);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(1070, 410);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(1080, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(370, 410);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Location = new System.Drawing.Point(5, 52);
            this.flpTopLeft.Size = new System.Drawing.Size(1170, 160);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new System.Drawing.Point(1181, 52);
            this.flpTopRight.Size = new System.Drawing.Size(285, 160);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1571, 1);
            // 
            // txtTongTienPhaiTra
            // 
            this.txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienPhaiTra.aaLabelWidth = 110;
            this.txtTongTienPhaiTra.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienPhaiTra.AllowEdit = false;
            this.txtTongTienPhaiTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienPhaiTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienPhaiTra.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTongTienPhaiTra.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtTongTienPhaiTra.Label = "Tổng phải trả";
            this.txtTongTienPhaiTra.Location = new System.Drawing.Point(1042, 4);
            this.txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
            this.txtTongTienPhaiTra.Size = new System.Drawing.Size(241, 26);
            this.txtTongTienPhaiTra.TabIndex = 245;
            this.txtTongTienPhaiTra.Tag = "N";
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 102;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTongTien.Label = "Tiền hóa đơn";
            this.txtTongTien.Location = new System.Drawing.Point(810, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 26);
            this.txtTongTien.TabIndex = 243;
            this.txtTongTien.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienKhachDua
            // 
            this.txtTienKhachDua.aaForeColor = System.Drawing.Color.Black;
            this.txtTienKhachDua.aaLabelWidth = 66;
            this.txtTienKhachDua.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienKhachDua.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienKhachDua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienKhachDua.BackColor = System.Drawing.Color.Transparent;
            this.txtTienKhachDua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienKhachDua.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTienKhachDua.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtTienKhachDua.Label = "Đặt cọc";
            this.txtTienKhachDua.Location = new System.Drawing.Point(1283, 5);
            this.txtTienKhachDua.Name = "txtTienKhachDua";
            this.txtTienKhachDua.Size = new System.Drawing.Size(159, 26);
            this.txtTienKhachDua.TabIndex = 241;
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
            this.txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(193, 4);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(204, 26);
            this.txtTienHang.TabIndex = 242;
            // 
            // txtNoCu
            // 
            this.txtNoCu.aaForeColor = System.Drawing.Color.Gray;
            this.txtNoCu.aaLabelWidth = 55;
            this.txtNoCu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNoCu.AllowEdit = false;
            this.txtNoCu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtNoCu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoCu.BackColor = System.Drawing.Color.Transparent;
            this.txtNoCu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoCu.ForeColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.txtNoCu.FormatType = PrineVo.AdaTxtFormat.Currency;
            this.txtNoCu.Label = "Nợ cũ";
            this.txtNoCu.Location = new System.Drawing.Point(4, 4);
            this.txtNoCu.Name = "txtNoCu";
            this.txtNoCu.Size = new System.Drawing.Size(189, 26);
            this.txtNoCu.TabIndex = 244;
            this.txtNoCu.Tag = "S";
            this.ToolTip1.SetToolTip(this.txtNoCu, "Click vào để hiển thị nợ củ");
            this.txtNoCu.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtNoCu_aaTextChanged);
            this.txtNoCu.adClick += new PrineVo.adClickEventHandler(this.txtNoCu_adClick);
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tổng tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(403, 4);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(203, 26);
            this.txtTienCK.TabIndex = 33;
            // 
            // chkSTTien
            // 
            this.chkSTTien.aaLabel = "Tiền CK";
            this.chkSTTien.AutoSize = true;
            this.chkSTTien.BackColor = System.Drawing.Color.Transparent;
            this.chkSTTien.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSTTien.Label = "Tiền CK";
            this.chkSTTien.Location = new System.Drawing.Point(612, 8);
            this.chkSTTien.Margin = new System.Windows.Forms.Padding(4);
            this.chkSTTien.Name = "chkSTTien";
            this.chkSTTien.Size = new System.Drawing.Size(78, 24);
            this.chkSTTien.TabIndex = 246;
            this.chkSTTien.Text = "Tiền CK";
            this.chkSTTien.UseCustomBackColor = false;
            this.chkSTTien.UseCustomForeColor = false;
            this.chkSTTien.UseSelectable = false;
            this.chkSTTien.UseStyleColors = false;
            this.chkSTTien.UseVisualStyleBackColor = false;
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.BackColor = System.Drawing.Color.White;
            this.ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(239, 80);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Image = ((System.Drawing.Image)(resources.GetObject("tlsTaoPTTienMat.Image")));
            this.tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(238, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(238, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // ctmTheVipActions
            // 
            this.ctmTheVipActions.BackColor = System.Drawing.Color.White;
            this.ctmTheVipActions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTheVipActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsCTKM,
            this.tlsTheVip});
            this.ctmTheVipActions.Name = "ctmTheVipActions";
            this.ctmTheVipActions.Size = new System.Drawing.Size(169, 80);
            // 
            // tlsCTKM
            // 
            this.tlsCTKM.Image = ((System.Drawing.Image)(resources.GetObject("tlsCTKM.Image")));
            this.tlsCTKM.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsCTKM.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsCTKM.Name = "tlsCTKM";
            this.tlsCTKM.Size = new System.Drawing.Size(168, 38);
            this.tlsCTKM.Text = "C.Trình K.Mãi";
            this.tlsCTKM.Click += new System.EventHandler(this.TlsCTKM_Click);
            // 
            // tlsTheVip
            // 
            this.tlsTheVip.Name = "tlsTheVip";
            this.tlsTheVip.Size = new System.Drawing.Size(168, 38);
            this.tlsTheVip.Text = "Thẻ VIP";
            this.tlsTheVip.Click += new System.EventHandler(this.TlsTheVip_Click);
            // 
            // scanBox
            // 
            this.scanBox.Location = new System.Drawing.Point(3, 3);
            this.scanBox.Margin = new System.Windows.Forms.Padding(2);
            this.scanBox.Name = "scanBox";
            this.scanBox.Size = new System.Drawing.Size(506, 34);
            this.scanBox.TabIndex = 10002;
            this.scanBox.Tag = "N";
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            this.lblTonKho.Location = new System.Drawing.Point(520, 16);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(125, 15);
            this.lblTonKho.TabIndex = 10004;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho : ";
            this.lblTonKho.Visible = false;
            // 
            // grpBarcode
            // 
            this.grpBarcode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBarcode.Controls.Add(this.lblTonKho);
            this.grpBarcode.Controls.Add(this.scanBox);
            this.grpBarcode.Location = new System.Drawing.Point(0, -5);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Size = new System.Drawing.Size(1457, 40);
            this.grpBarcode.TabIndex = 10003;
            this.grpBarcode.TabStop = false;
            // 
            // S04F_HoaDonSuaChua
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1471, 731);
            this.Name = "S04F_HoaDonSuaChua";
            this.Text = "PHIẾU SỬA CHỮA";
            this.Load += new System.EventHandler(this.S04F_HoaDonSuaChua_Load);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuBottom.ResumeLayout(false);
            this.ctmTheVipActions.ResumeLayout(false);
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private PrineVo.SydaraNumber txtTongTienPhaiTra;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTienKhachDua;
        private PrineVo.SydaraNumber txtTienHang;
        private PrineVo.SydaraNumber txtNoCu;
        private System.Windows.Forms.ContextMenuStrip ctmMenuBottom;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTTienMat;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTNganHang;
        private PrineVo.SydaraNumber txtTienCK;
        private PrineVo.AdaCheckBox chkSTTien;
        private System.Windows.Forms.ContextMenuStrip ctmTheVipActions;
        private System.Windows.Forms.ToolStripMenuItem tlsCTKM;
        private System.Windows.Forms.ToolStripMenuItem tlsTheVip;
        private EvteRo.BanHang.BanLeV2.PosScanBox scanBox;
        private System.Windows.Forms.GroupBox grpBarcode;
        private PrineVo.Controls.StatusLabel lblTonKho;
    }
}

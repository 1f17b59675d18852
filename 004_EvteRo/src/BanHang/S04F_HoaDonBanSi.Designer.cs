namespace EvteRo.BanHang
{
    partial class S04F_HoaDonBanSi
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonBanSi));
            ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(components);
            tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            tlsTaoPTChuyenDTCN = new System.Windows.Forms.ToolStripMenuItem();
            tlsDanhSachPhieuThu = new FontAwesome.Sharp.IconMenuItem();
            ctmTheVipActions = new System.Windows.Forms.ContextMenuStrip(components);
            tlsCTKM = new System.Windows.Forms.ToolStripMenuItem();
            tlsTheVip = new System.Windows.Forms.ToolStripMenuItem();
            grpBarcode = new System.Windows.Forms.Panel();
            flpBarcodeLeft = new PrineVo.Controls.CustomFlowLayoutPanel();
            flpBarcodeRight = new PrineVo.Controls.CustomFlowLayoutPanel();
            pnlBottom.SuspendLayout();
            tabFormInfo.SuspendLayout();
            tabPageInfo.SuspendLayout();
            tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            ctmMenuBottom.SuspendLayout();
            ctmTheVipActions.SuspendLayout();
            grpBarcode.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBottom
            // 
            pnlBottom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlBottom.Dock = System.Windows.Forms.DockStyle.None;
            pnlBottom.Location = new System.Drawing.Point(10, 676);
            pnlBottom.Size = new System.Drawing.Size(1276, 35);
            // 
            // tabFormInfo
            // 
            tabFormInfo.Location = new System.Drawing.Point(2, 195);
            tabFormInfo.Size = new System.Drawing.Size(1289, 488);
            // 
            // tabPageInfo
            // 
            tabPageInfo.Controls.Add(grpBarcode);
            tabPageInfo.Location = new System.Drawing.Point(4, 40);
            tabPageInfo.Size = new System.Drawing.Size(1281, 444);
            tabPageInfo.Controls.SetChildIndex(g, 0);
            tabPageInfo.Controls.SetChildIndex(grpBarcode, 0);
            // 
            // tabPageMore
            // 
            tabPageMore.Location = new System.Drawing.Point(4, 40);
            tabPageMore.Size = new System.Drawing.Size(1281, 444);
            tabPageMore.Controls.SetChildIndex(flpBottomRight, 0);
            tabPageMore.Controls.SetChildIndex(flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            lbllinebottom.Size = new System.Drawing.Size(1272, 1);
            // 
            // btnSearch
            // 
            btnSearch.Location = new System.Drawing.Point(233, 1);
            // 
            // g
            // 
            g.aaColNotNull = "MaHang";
            g.ColumnInfo = resources.GetString("g.ColumnInfo");
            g.Location = new System.Drawing.Point(3, 35);
            g.Rows.Count = 51;
            g.Rows.DefaultSize = 25;
            g.Size = new System.Drawing.Size(1279, 412);
            g.Tree.Column = 0;
            g.Tree.Indent = 30;
            g.Tree.LineColor = System.Drawing.Color.Orange;
            g.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Lines | C1.Win.C1FlexGrid.TreeStyleFlags.Symbols | C1.Win.C1FlexGrid.TreeStyleFlags.ButtonBar | C1.Win.C1FlexGrid.TreeStyleFlags.Leaf;
            g.DeleteRow += g_OnDeleteRow;
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;
            g.Click += g_Click;
            // 
            // pnTop
            // 
            pnTop.Location = new System.Drawing.Point(180, 1);
            pnTop.Size = new System.Drawing.Size(1099, 48);
            // 
            // pnMore
            // 
            pnMore.Location = new System.Drawing.Point(249, 197);
            pnMore.Size = new System.Drawing.Size(793, 31);
            // 
            // flpBottomLeft
            // 
            flpBottomLeft.Size = new System.Drawing.Size(888, 438);
            // 
            // flpBottomRight
            // 
            flpBottomRight.Location = new System.Drawing.Point(897, 5);
            flpBottomRight.Size = new System.Drawing.Size(378, 436);
            // 
            // flpTopLeft
            // 
            flpTopLeft.Size = new System.Drawing.Size(879, 130);
            // 
            // flpTopRight
            // 
            flpTopRight.Location = new System.Drawing.Point(894, 54);
            // 
            // lblLineHeader
            // 
            lblLineHeader.Size = new System.Drawing.Size(1396, 1);
            // 
            // ctmMenuBottom
            // 
            ctmMenuBottom.BackColor = System.Drawing.Color.White;
            ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tlsTaoPTTienMat, tlsTaoPTNganHang, tlsTaoPTChuyenDTCN, tlsDanhSachPhieuThu });
            ctmMenuBottom.Name = "ctmMenuBottom";
            ctmMenuBottom.Size = new System.Drawing.Size(275, 156);
            // 
            // tlsTaoPTTienMat
            // 
            tlsTaoPTTienMat.Image = (System.Drawing.Image)resources.GetObject("tlsTaoPTTienMat.Image");
            tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            tlsTaoPTTienMat.Size = new System.Drawing.Size(274, 38);
            tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            tlsTaoPTTienMat.Click += tlsTaoPTTienMat_Click;
            // 
            // tlsTaoPTNganHang
            // 
            tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            tlsTaoPTNganHang.Size = new System.Drawing.Size(274, 38);
            tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            tlsTaoPTNganHang.Click += tlsTaoPTNganHang_Click;
            // 
            // tlsTaoPTChuyenDTCN
            // 
            tlsTaoPTChuyenDTCN.Name = "tlsTaoPTChuyenDTCN";
            tlsTaoPTChuyenDTCN.Size = new System.Drawing.Size(274, 38);
            tlsTaoPTChuyenDTCN.Text = "Phiếu thu chuyển nợ ngân hàng";
            tlsTaoPTChuyenDTCN.Click += tlsTaoPTChuyenDTCN_Click;
            // 
            // tlsDanhSachPhieuThu
            // 
            tlsDanhSachPhieuThu.IconChar = FontAwesome.Sharp.IconChar.Receipt;
            tlsDanhSachPhieuThu.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            tlsDanhSachPhieuThu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            tlsDanhSachPhieuThu.IconSize = 32;
            tlsDanhSachPhieuThu.Name = "tlsDanhSachPhieuThu";
            tlsDanhSachPhieuThu.Size = new System.Drawing.Size(274, 38);
            tlsDanhSachPhieuThu.Text = "Danh sách phiếu thu";
            tlsDanhSachPhieuThu.Click += tlsDanhSachPhieuThu_Click;
            // 
            // ctmTheVipActions
            // 
            ctmTheVipActions.BackColor = System.Drawing.Color.White;
            ctmTheVipActions.ImageScalingSize = new System.Drawing.Size(20, 20);
            ctmTheVipActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tlsCTKM, tlsTheVip });
            ctmTheVipActions.Name = "ctmMenuBottom";
            ctmTheVipActions.Size = new System.Drawing.Size(169, 80);
            // 
            // tlsCTKM
            // 
            tlsCTKM.Image = (System.Drawing.Image)resources.GetObject("tlsCTKM.Image");
            tlsCTKM.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            tlsCTKM.ImageTransparentColor = System.Drawing.Color.Transparent;
            tlsCTKM.Name = "tlsCTKM";
            tlsCTKM.Size = new System.Drawing.Size(168, 38);
            tlsCTKM.Text = "C.Trình K.Mãi";
            tlsCTKM.Click += TlsCTKM_Click;
            // 
            // tlsTheVip
            // 
            tlsTheVip.Name = "tlsTheVip";
            tlsTheVip.Size = new System.Drawing.Size(168, 38);
            tlsTheVip.Text = "Thẻ VIP";
            tlsTheVip.Click += TlsTheVip_Click;
            // 
            // grpBarcode
            // 
            grpBarcode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            grpBarcode.BackColor = System.Drawing.Color.Transparent;
            grpBarcode.Controls.Add(flpBarcodeRight);
            grpBarcode.Controls.Add(flpBarcodeLeft);
            grpBarcode.Location = new System.Drawing.Point(0, 0);
            grpBarcode.Name = "grpBarcode";
            grpBarcode.Size = new System.Drawing.Size(1281, 35);
            grpBarcode.TabIndex = 10003;
            // 
            // flpBarcodeLeft
            // 
            flpBarcodeLeft.AutoSize = true;
            flpBarcodeLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            flpBarcodeLeft.BackColor = System.Drawing.Color.Transparent;
            flpBarcodeLeft.Dock = System.Windows.Forms.DockStyle.Left;
            flpBarcodeLeft.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            flpBarcodeLeft.Location = new System.Drawing.Point(0, 0);
            flpBarcodeLeft.Margin = new System.Windows.Forms.Padding(0);
            flpBarcodeLeft.Name = "flpBarcodeLeft";
            flpBarcodeLeft.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            flpBarcodeLeft.Size = new System.Drawing.Size(3, 35);
            flpBarcodeLeft.TabIndex = 0;
            flpBarcodeLeft.WrapContents = false;
            // 
            // flpBarcodeRight
            // 
            flpBarcodeRight.BackColor = System.Drawing.Color.Transparent;
            flpBarcodeRight.Dock = System.Windows.Forms.DockStyle.Fill;
            flpBarcodeRight.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            flpBarcodeRight.Location = new System.Drawing.Point(3, 0);
            flpBarcodeRight.Margin = new System.Windows.Forms.Padding(0);
            flpBarcodeRight.Name = "flpBarcodeRight";
            flpBarcodeRight.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            flpBarcodeRight.Size = new System.Drawing.Size(1278, 35);
            flpBarcodeRight.TabIndex = 1;
            flpBarcodeRight.WrapContents = false;
            // 
            // S04F_HoaDonBanSi
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(1296, 721);
            Name = "S04F_HoaDonBanSi";
            Text = "HÓA ĐƠN BÁN SỈ";
            Load += S04F_HoaDonBanSi_Load;
            Controls.SetChildIndex(tabFormInfo, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            Controls.SetChildIndex(flpTopLeft, 0);
            Controls.SetChildIndex(flpTopRight, 0);
            Controls.SetChildIndex(pnTop, 0);
            Controls.SetChildIndex(pnMore, 0);
            Controls.SetChildIndex(pnlBottom, 0);
            pnlBottom.ResumeLayout(false);
            tabFormInfo.ResumeLayout(false);
            tabPageInfo.ResumeLayout(false);
            tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            ctmMenuBottom.ResumeLayout(false);
            ctmTheVipActions.ResumeLayout(false);
            grpBarcode.ResumeLayout(false);
            grpBarcode.PerformLayout();
            ResumeLayout(false);
        }
        #endregion






        private System.Windows.Forms.ContextMenuStrip ctmMenuBottom;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTTienMat;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTNganHang;
        private System.Windows.Forms.ContextMenuStrip ctmTheVipActions;
        private System.Windows.Forms.ToolStripMenuItem tlsCTKM;
        private System.Windows.Forms.ToolStripMenuItem tlsTheVip;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTChuyenDTCN;
        private FontAwesome.Sharp.IconMenuItem tlsDanhSachPhieuThu;

        // Bar sản phẩm (inline) — nhóm Mã hàng / - Tồn kho + Tiền vận chuyển,
        // editor khai báo qua [FieldBarcodeBar]; panel xây bởi BarcodeBarBuilder.
        private System.Windows.Forms.Panel grpBarcode;
        private PrineVo.Controls.CustomFlowLayoutPanel flpBarcodeLeft;
        private PrineVo.Controls.CustomFlowLayoutPanel flpBarcodeRight;
    }
}

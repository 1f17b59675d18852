namespace EvteRo.Pos_GiaCong
{
    partial class S08F_PXKTuLGC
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
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.cboMaHopDong = new PrineVo.SydaraComboBox();
            this.cboMaDA = new PrineVo.SydaraComboBox();
            this.cboKhoXuat = new PrineVo.SydaraComboBox();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.cboMaNV = new PrineVo.SydaraComboBox();
            this.grpExtra = new System.Windows.Forms.GroupBox();
            this.dtpNgayGiao = new PrineVo.DateEditor();
            this.txtNVGiaoHang = new PrineVo.SydaraTextBox();
            this.atuAttachment = new PrineVo.Controls.Attachment.AttachmentUploader();
            this.txtDcGiaoHang = new PrineVo.SydaraTextBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.txtNguoiLienHe = new PrineVo.SydaraTextBox();
            this.txtID2Ref = new PrineVo.SydaraTextBox();
            this.txtMaCNBP = new PrineVo.SydaraTextBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.cboCongThuc = new System.Windows.Forms.ComboBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.grpExtra.SuspendLayout();
            this.SuspendLayout();

            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Location = new System.Drawing.Point(2, 637);

            this.tabFormInfo.Location = new System.Drawing.Point(2, 164);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 466);

            this.tabPageInfo.Controls.Add(this.cboCongThuc);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 424);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboCongThuc, 0);

            this.tabPageMore.Controls.Add(this.grpExtra);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 424);

            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.Size = new System.Drawing.Size(1229, 428);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);

            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.AllowEdit = true;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.Location = new System.Drawing.Point(8, 8);
            this.txtID2.Name = "txtID2";
            this.txtID2.AllowEdit = true;
            this.txtID2.Size = new System.Drawing.Size(432, 24);
            this.txtID2.TabIndex = 0;

            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.aaLabelWidth = 120;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(9, 66);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new System.Drawing.Size(764, 41);
            this.txtGhiChu.TabIndex = 1;
            this.txtGhiChu.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtGhiChu_aaKeyDown);

            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.White;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(798, 88);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.AllowEdit = true;
            this.dtpNgayHT.Size = new System.Drawing.Size(348, 24);
            this.dtpNgayHT.TabIndex = 2;
            this.dtpNgayHT.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);

            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(8, 33);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(432, 25);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);

            this.grpLeft.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpLeft.Controls.Add(this.cboMaHopDong);
            this.grpLeft.Controls.Add(this.cboMaDA);
            this.grpLeft.Controls.Add(this.txtGhiChu);
            this.grpLeft.Location = new System.Drawing.Point(4, 49);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(780, 115);
            this.grpLeft.TabIndex = 313;
            this.grpLeft.TabStop = false;

            this.cboMaHopDong.aaCodeWidth = 200;
            this.cboMaHopDong.aaLabel = "Hợp đồng";
            this.cboMaHopDong.aaLabelWidth = 120;
            this.cboMaHopDong.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHopDong.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHopDong.Label = "Hợp đồng";
            this.cboMaHopDong.Location = new System.Drawing.Point(8, 12);
            this.cboMaHopDong.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHopDong.Name = "cboMaHopDong";
            this.cboMaHopDong.Size = new System.Drawing.Size(765, 25);
            this.cboMaHopDong.TabIndex = 5;
            this.cboMaHopDong.aaItemChanged += new System.EventHandler(this.cboMaHopDong_aaItemChanged);

            this.cboMaDA.aaCodeWidth = 200;
            this.cboMaDA.aaLabel = "Công trình";
            this.cboMaDA.aaLabelWidth = 120;
            this.cboMaDA.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaDA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaDA.Label = "Công trình";
            this.cboMaDA.Location = new System.Drawing.Point(8, 38);
            this.cboMaDA.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDA.Name = "cboMaDA";
            this.cboMaDA.Size = new System.Drawing.Size(765, 25);
            this.cboMaDA.TabIndex = 4;
            this.cboMaDA.aaItemChanged += new System.EventHandler(this.cboMaDA_aaItemChanged);

            this.cboKhoXuat.aaCodeWidth = 120;
            this.cboKhoXuat.aaLabel = "Kho xuất";
            this.cboKhoXuat.aaLabelWidth = 100;
            this.cboKhoXuat.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboKhoXuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKhoXuat.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboKhoXuat.Label = "Kho xuất";
            this.cboKhoXuat.Location = new System.Drawing.Point(7, 59);
            this.cboKhoXuat.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboKhoXuat.Name = "cboKhoXuat";
            this.cboKhoXuat.Size = new System.Drawing.Size(433, 25);
            this.cboKhoXuat.TabIndex = 0;
            this.cboKhoXuat.aaItemChanged += new System.EventHandler(this.cboKhoXuat_aaItemChanged);

            this.grpRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.grpRight.Controls.Add(this.dtpNgayLap);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Controls.Add(this.cboMaNV);
            this.grpRight.Controls.Add(this.cboKhoXuat);
            this.grpRight.Location = new System.Drawing.Point(790, 49);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(448, 112);
            this.grpRight.TabIndex = 314;
            this.grpRight.TabStop = false;

            this.cboMaNV.aaCodeWidth = 120;
            this.cboMaNV.aaLabel = "Nhân viên";
            this.cboMaNV.aaLabelWidth = 100;
            this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNV.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNV.Label = "Nhân viên";
            this.cboMaNV.Location = new System.Drawing.Point(7, 84);
            this.cboMaNV.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new System.Drawing.Size(433, 25);
            this.cboMaNV.TabIndex = 0;

            this.grpExtra.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpExtra.BackColor = System.Drawing.Color.Transparent;
            this.grpExtra.Controls.Add(this.dtpNgayGiao);
            this.grpExtra.Controls.Add(this.txtNVGiaoHang);
            this.grpExtra.Controls.Add(this.atuAttachment);
            this.grpExtra.Controls.Add(this.dtpNgayHT);
            this.grpExtra.Controls.Add(this.txtDcGiaoHang);
            this.grpExtra.Controls.Add(this.cboMaNVLap);
            this.grpExtra.Controls.Add(this.cboMaKH);
            this.grpExtra.Controls.Add(this.txtNguoiLienHe);
            this.grpExtra.Controls.Add(this.txtID2Ref);
            this.grpExtra.Controls.Add(this.txtMaCNBP);
            this.grpExtra.Controls.Add(this.cboTrangThaiCT);
            this.grpExtra.Controls.Add(this.chkKhoaSo);
            this.grpExtra.Location = new System.Drawing.Point(1, -1);
            this.grpExtra.Name = "grpExtra";
            this.grpExtra.Size = new System.Drawing.Size(1224, 435);
            this.grpExtra.TabIndex = 312;
            this.grpExtra.TabStop = false;

            this.dtpNgayGiao.Label = "Ngày giao";
            this.dtpNgayGiao.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayGiao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayGiao.BackColor = System.Drawing.Color.White;
            this.dtpNgayGiao.Label = "Ngày giao";
            this.dtpNgayGiao.Location = new System.Drawing.Point(529, 113);
            this.dtpNgayGiao.Name = "dtpNgayGiao";
            this.dtpNgayGiao.AllowEdit = true;
            this.dtpNgayGiao.Size = new System.Drawing.Size(241, 25);
            this.dtpNgayGiao.TabIndex = 323;
            this.dtpNgayGiao.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);

            this.txtNVGiaoHang.aaForeColor = System.Drawing.Color.Black;
            this.txtNVGiaoHang.Label = "Người giao";
            this.txtNVGiaoHang.aaLabelWidth = 120;
            this.txtNVGiaoHang.AllowEdit = true;
            this.txtNVGiaoHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNVGiaoHang.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtNVGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNVGiaoHang.BackColor = System.Drawing.Color.White;
            this.txtNVGiaoHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNVGiaoHang.Label = "Người giao";
            this.txtNVGiaoHang.Location = new System.Drawing.Point(5, 112);
            this.txtNVGiaoHang.Name = "txtNVGiaoHang";
            this.txtNVGiaoHang.AllowEdit = true;
            this.txtNVGiaoHang.Size = new System.Drawing.Size(518, 24);
            this.txtNVGiaoHang.TabIndex = 322;

            this.atuAttachment.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.atuAttachment.BackColor = System.Drawing.Color.White;
            this.atuAttachment.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.atuAttachment.Location = new System.Drawing.Point(783, 118);
            this.atuAttachment.Name = "atuAttachment";
            this.atuAttachment.Size = new System.Drawing.Size(419, 94);
            this.atuAttachment.TabIndex = 321;

            this.txtDcGiaoHang.aaForeColor = System.Drawing.Color.Black;
            this.txtDcGiaoHang.Label = "ĐC giao hàng";
            this.txtDcGiaoHang.aaLabelWidth = 120;
            this.txtDcGiaoHang.AllowEdit = true;
            this.txtDcGiaoHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDcGiaoHang.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDcGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDcGiaoHang.BackColor = System.Drawing.Color.White;
            this.txtDcGiaoHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDcGiaoHang.Label = "ĐC giao hàng";
            this.txtDcGiaoHang.Location = new System.Drawing.Point(5, 85);
            this.txtDcGiaoHang.Name = "txtDcGiaoHang";
            this.txtDcGiaoHang.AllowEdit = true;
            this.txtDcGiaoHang.Size = new System.Drawing.Size(765, 26);
            this.txtDcGiaoHang.TabIndex = 219;

            this.cboMaNVLap.aaCodeWidth = 200;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(4, 13);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.AllowEdit = false;
            this.cboMaNVLap.Size = new System.Drawing.Size(766, 25);
            this.cboMaNVLap.TabIndex = 218;

            this.cboMaKH.aaCodeWidth = 200;
            this.cboMaKH.aaLabel = "Khách hàng";
            this.cboMaKH.aaLabelWidth = 120;
            this.cboMaKH.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(4, 36);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.AllowEdit = true;
            this.cboMaKH.Size = new System.Drawing.Size(766, 24);
            this.cboMaKH.TabIndex = 217;

            this.txtNguoiLienHe.aaForeColor = System.Drawing.Color.Black;
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.aaLabelWidth = 120;
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiLienHe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtNguoiLienHe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiLienHe.BackColor = System.Drawing.Color.White;
            this.txtNguoiLienHe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.Location = new System.Drawing.Point(5, 59);
            this.txtNguoiLienHe.Name = "txtNguoiLienHe";
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.Size = new System.Drawing.Size(765, 26);
            this.txtNguoiLienHe.TabIndex = 216;

            this.txtID2Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2Ref.Label = "LGC Ref";
            this.txtID2Ref.aaLabelWidth = 90;
            this.txtID2Ref.AllowEdit = false;
            this.txtID2Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2Ref.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtID2Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID2Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2Ref.Label = "LGC Ref";
            this.txtID2Ref.Location = new System.Drawing.Point(807, 62);
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.AllowEdit = true;
            this.txtID2Ref.Size = new System.Drawing.Size(339, 24);
            this.txtID2Ref.TabIndex = 215;

            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.aaLabelWidth = 90;
            this.txtMaCNBP.AllowEdit = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(807, 39);
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.Size = new System.Drawing.Size(339, 24);
            this.txtMaCNBP.TabIndex = 210;

            this.cboTrangThaiCT.aaCodeWidth = 150;
            this.cboTrangThaiCT.aaLabel = "Trạng thái";
            this.cboTrangThaiCT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.AllowEdit = true;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(806, 13);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(201, 25);
            this.cboTrangThaiCT.TabIndex = 208;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";

            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Location = new System.Drawing.Point(1018, 17);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(128, 20);
            this.chkKhoaSo.TabIndex = 157;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;

            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.aaLabelWidth = 70;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new System.Drawing.Point(976, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.NumValue = 0D;
            this.txtTongTien.Size = new System.Drawing.Size(250, 24);
            this.txtTongTien.TabIndex = 36;

            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.AllowEdit = false;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(738, 5);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.NumValue = 0D;
            this.txtTongSL.AllowEdit = true;
            this.txtTongSL.Size = new System.Drawing.Size(223, 24);
            this.txtTongSL.TabIndex = 37;

            this.cboCongThuc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCongThuc.FormattingEnabled = true;
            this.cboCongThuc.Location = new System.Drawing.Point(564, 169);
            this.cboCongThuc.Name = "cboCongThuc";
            this.cboCongThuc.Size = new System.Drawing.Size(103, 23);
            this.cboCongThuc.TabIndex = 1514;
            this.cboCongThuc.Tag = "N";
            this.cboCongThuc.Visible = false;

            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Name = "S08F_PXKTuLGC";
            this.Text = "PHIẾU XK TỪ LỆNH GC";
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpLeft.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.grpExtra.ResumeLayout(false);
            this.grpExtra.PerformLayout();
            this.ResumeLayout(false);
        }

        private PrineVo.SydaraTextBox txtID2;
        private PrineVo.SydaraTextBox txtGhiChu;
        private PrineVo.DateEditor dtpNgayHT;
        private PrineVo.DateEditor dtpNgayLap;
        private System.Windows.Forms.GroupBox grpLeft;
        private System.Windows.Forms.GroupBox grpRight;
        private PrineVo.SydaraComboBox cboMaDA;
        private PrineVo.SydaraComboBox cboMaHopDong;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongSL;
        private System.Windows.Forms.GroupBox grpExtra;
        private PrineVo.SydaraComboBox cboMaNV;
        private PrineVo.SydaraComboBox cboKhoXuat;
        private PrineVo.AdaCheckBox chkKhoaSo;
        private System.Windows.Forms.ComboBox cboCongThuc;
        public PrineVo.SydaraTextBox txtMaCNBP;
        public PrineVo.SydaraComboBox cboTrangThaiCT;
        public PrineVo.SydaraTextBox txtID2Ref;
        private PrineVo.SydaraTextBox txtNguoiLienHe;
        private PrineVo.SydaraComboBox cboMaKH;
        private PrineVo.SydaraComboBox cboMaNVLap;
        private PrineVo.SydaraTextBox txtDcGiaoHang;
        private PrineVo.Controls.Attachment.AttachmentUploader atuAttachment;
        private PrineVo.SydaraTextBox txtNVGiaoHang;
        private PrineVo.DateEditor dtpNgayGiao;
    }
}

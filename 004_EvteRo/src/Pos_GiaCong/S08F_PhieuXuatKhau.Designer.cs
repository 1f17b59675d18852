namespace EvteRo.Pos_GiaCong
{
    partial class S08F_PhieuXuatKhau
    {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S08F_PhieuXuatKhau));
            this.cboCongThuc = new System.Windows.Forms.ComboBox();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.cboKhoXuat = new PrineVo.SydaraComboBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.txtMaCNBP = new PrineVo.SydaraTextBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtField5 = new PrineVo.SydaraTextBox();
            this.txtField4 = new PrineVo.SydaraTextBox();
            this.txtField3 = new PrineVo.SydaraTextBox();
            this.txtField2 = new PrineVo.SydaraTextBox();
            this.txtField1 = new PrineVo.SydaraTextBox();
            this.txtLoaiCT = new PrineVo.SydaraTextBox();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.grbLeft = new System.Windows.Forms.GroupBox();
            this.cboMaHopDong = new PrineVo.SydaraComboBox();
            this.cboMaDA = new PrineVo.SydaraComboBox();
            this.grbRight = new System.Windows.Forms.GroupBox();
            this.dtpNgayGiao = new PrineVo.DateEditor();
            this.txtNVGiaoHang = new PrineVo.SydaraTextBox();
            this.txtDcGiaoHang = new PrineVo.SydaraTextBox();
            this.txtNguoiLienHe = new PrineVo.SydaraTextBox();
            this.atuAttachment = new PrineVo.Controls.Attachment.AttachmentUploader();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grbLeft.SuspendLayout();
            this.grbRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(3, 156);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 477);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.cboCongThuc);
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 435);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.cboCongThuc, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.atuAttachment);
            this.tabPageMore.Controls.Add(this.dtpNgayGiao);
            this.tabPageMore.Controls.Add(this.txtNVGiaoHang);
            this.tabPageMore.Controls.Add(this.txtDcGiaoHang);
            this.tabPageMore.Controls.Add(this.txtNguoiLienHe);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtField5);
            this.tabPageMore.Controls.Add(this.txtField4);
            this.tabPageMore.Controls.Add(this.txtField3);
            this.tabPageMore.Controls.Add(this.txtField2);
            this.tabPageMore.Controls.Add(this.txtField1);
            this.tabPageMore.Controls.Add(this.txtLoaiCT);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 435);
            // 
            // g
            // 
            this.g.Location = new System.Drawing.Point(-4, 3);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.Size = new System.Drawing.Size(1229, 437);
            this.g.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_StartEdit);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.KeyDownEdit += new C1.Win.C1FlexGrid.KeyEditEventHandler(this.g_KeyDownEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // cboCongThuc
            // 
            this.cboCongThuc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCongThuc.FormattingEnabled = true;
            this.cboCongThuc.Location = new System.Drawing.Point(291, 98);
            this.cboCongThuc.Name = "cboCongThuc";
            this.cboCongThuc.Size = new System.Drawing.Size(120, 23);
            this.cboCongThuc.TabIndex = 315;
            this.cboCongThuc.Tag = "N";
            this.cboCongThuc.Visible = false;
            this.cboCongThuc.SelectedIndexChanged += new System.EventHandler(this.cboCongThuc_SelectedIndexChanged);
            // 
            // txtTongTien
            // 
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.MoneyForeign;
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new System.Drawing.Point(942, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.NumValue = 0D;
            this.txtTongTien.Size = new System.Drawing.Size(286, 24);
            this.txtTongTien.TabIndex = 36;
            // 
            // txtTongSL
            // 
            this.txtTongSL.FormatType = PrineVo.AdaTxtFormat.NoMoneyForeign;
            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.AllowEdit = false;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(656, 5);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.NumValue = 0D;
            this.txtTongSL.Size = new System.Drawing.Size(268, 24);
            this.txtTongSL.TabIndex = 37;
            // 
            // cboKhoXuat
            // 
            this.cboKhoXuat.aaCodeWidth = 150;
            this.cboKhoXuat.aaLabel = "Kho hàng";
            this.cboKhoXuat.aaLabelWidth = 100;
            this.cboKhoXuat.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKhoXuat.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboKhoXuat.Label = "Kho hàng";
            this.cboKhoXuat.Location = new System.Drawing.Point(3, 65);
            this.cboKhoXuat.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboKhoXuat.Name = "cboKhoXuat";
            this.cboKhoXuat.Size = new System.Drawing.Size(525, 25);
            this.cboKhoXuat.TabIndex = 8;
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 150;
            this.cboMaKH.aaLabel = "Khách hàng";
            this.cboMaKH.aaLabelWidth = 100;
            this.cboMaKH.aaVisibleAddNew = true;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Khách hàng";
            this.cboMaKH.Location = new System.Drawing.Point(3, 35);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(525, 27);
            this.cboMaKH.TabIndex = 10;
            this.cboMaKH.aaItemChanged += new System.EventHandler(this.cboMaKH_aaItemChanged);
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.Transparent;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(9, 61);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Size = new System.Drawing.Size(675, 38);
            this.txtGhiChu.TabIndex = 9;
            this.txtGhiChu.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
            // 
            // txtMaCNBP
            // 
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.AllowEdit = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(903, 61);
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.Size = new System.Drawing.Size(263, 24);
            this.txtMaCNBP.TabIndex = 190;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 150;
            this.cboMaNVLap.aaLabel = "NVLP";
            this.cboMaNVLap.aaLabelWidth = 125;
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.AllowEdit = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NVLP";
            this.cboMaNVLap.Location = new System.Drawing.Point(1, 232);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(765, 25);
            this.cboMaNVLap.TabIndex = 189;
            // 
            // txtField5
            // 
            this.txtField5.aaForeColor = System.Drawing.Color.Black;
            this.txtField5.Label = "Field5";
            this.txtField5.aaLabelWidth = 125;
            this.txtField5.AllowEdit = true;
            this.txtField5.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField5.BackColor = System.Drawing.Color.Transparent;
            this.txtField5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField5.Label = "Field5";
            this.txtField5.Location = new System.Drawing.Point(2, 206);
            this.txtField5.Name = "txtField5";
            this.txtField5.Size = new System.Drawing.Size(764, 24);
            this.txtField5.TabIndex = 184;
            // 
            // txtField4
            // 
            this.txtField4.aaForeColor = System.Drawing.Color.Black;
            this.txtField4.Label = "Field4";
            this.txtField4.aaLabelWidth = 125;
            this.txtField4.AllowEdit = true;
            this.txtField4.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField4.BackColor = System.Drawing.Color.Transparent;
            this.txtField4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField4.Label = "Field4";
            this.txtField4.Location = new System.Drawing.Point(2, 179);
            this.txtField4.Name = "txtField4";
            this.txtField4.Size = new System.Drawing.Size(764, 24);
            this.txtField4.TabIndex = 185;
            // 
            // txtField3
            // 
            this.txtField3.aaForeColor = System.Drawing.Color.Black;
            this.txtField3.Label = "Field3";
            this.txtField3.aaLabelWidth = 125;
            this.txtField3.AllowEdit = true;
            this.txtField3.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField3.BackColor = System.Drawing.Color.Transparent;
            this.txtField3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField3.Label = "Field3";
            this.txtField3.Location = new System.Drawing.Point(2, 152);
            this.txtField3.Name = "txtField3";
            this.txtField3.Size = new System.Drawing.Size(764, 24);
            this.txtField3.TabIndex = 186;
            // 
            // txtField2
            // 
            this.txtField2.aaForeColor = System.Drawing.Color.Black;
            this.txtField2.Label = "Field2";
            this.txtField2.aaLabelWidth = 125;
            this.txtField2.AllowEdit = true;
            this.txtField2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField2.BackColor = System.Drawing.Color.Transparent;
            this.txtField2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField2.Label = "Field2";
            this.txtField2.Location = new System.Drawing.Point(2, 125);
            this.txtField2.Name = "txtField2";
            this.txtField2.Size = new System.Drawing.Size(764, 24);
            this.txtField2.TabIndex = 187;
            // 
            // txtField1
            // 
            this.txtField1.aaForeColor = System.Drawing.Color.Black;
            this.txtField1.Label = "Field1";
            this.txtField1.aaLabelWidth = 125;
            this.txtField1.AllowEdit = true;
            this.txtField1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField1.BackColor = System.Drawing.Color.Transparent;
            this.txtField1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField1.Label = "Field1";
            this.txtField1.Location = new System.Drawing.Point(2, 99);
            this.txtField1.Name = "txtField1";
            this.txtField1.Size = new System.Drawing.Size(764, 24);
            this.txtField1.TabIndex = 188;
            // 
            // txtLoaiCT
            // 
            this.txtLoaiCT.aaForeColor = System.Drawing.Color.Gray;
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.AllowEdit = false;
            this.txtLoaiCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiCT.BackColor = System.Drawing.Color.Transparent;
            this.txtLoaiCT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.Location = new System.Drawing.Point(903, 33);
            this.txtLoaiCT.Name = "txtLoaiCT";
            this.txtLoaiCT.Size = new System.Drawing.Size(262, 24);
            this.txtLoaiCT.TabIndex = 183;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Location = new System.Drawing.Point(1037, 89);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(128, 20);
            this.chkKhoaSo.TabIndex = 181;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // cboTrangThaiCT
            // 
            this.cboTrangThaiCT.aaCodeWidth = 150;
            this.cboTrangThaiCT.aaLabel = "Trạng thái";
            this.cboTrangThaiCT.aaLabelWidth = 100;
            this.cboTrangThaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.AllowEdit = true;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(902, 5);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(265, 25);
            this.cboTrangThaiCT.TabIndex = 180;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(906, 109);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.AllowEdit = true;
            this.dtpNgayHT.Size = new System.Drawing.Size(261, 24);
            this.dtpNgayHT.TabIndex = 179;
            this.dtpNgayHT.Value = new System.DateTime(((long)(0)));
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.AllowEdit = false;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.Transparent;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.Location = new System.Drawing.Point(4, 10);
            this.txtID2.Name = "txtID2";
            this.txtID2.Size = new System.Drawing.Size(250, 24);
            this.txtID2.TabIndex = 11;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(260, 9);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(268, 24);
            this.dtpNgayLap.TabIndex = 12;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // grbLeft
            // 
            this.grbLeft.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbLeft.Controls.Add(this.cboMaHopDong);
            this.grbLeft.Controls.Add(this.cboMaDA);
            this.grbLeft.Controls.Add(this.txtGhiChu);
            this.grbLeft.Location = new System.Drawing.Point(7, 52);
            this.grbLeft.Name = "grbLeft";
            this.grbLeft.Size = new System.Drawing.Size(691, 103);
            this.grbLeft.TabIndex = 1518;
            this.grbLeft.TabStop = false;
            // 
            // cboMaHopDong
            // 
            this.cboMaHopDong.aaCodeWidth = 200;
            this.cboMaHopDong.aaLabel = "Hợp đồng";
            this.cboMaHopDong.aaLabelWidth = 100;
            this.cboMaHopDong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHopDong.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHopDong.Label = "Hợp đồng";
            this.cboMaHopDong.Location = new System.Drawing.Point(9, 10);
            this.cboMaHopDong.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHopDong.Name = "cboMaHopDong";
            this.cboMaHopDong.Size = new System.Drawing.Size(675, 25);
            this.cboMaHopDong.TabIndex = 14;
            this.cboMaHopDong.aaItemChanged += new System.EventHandler(this.cboMaHopDong_aaItemChanged);
            // 
            // cboMaDA
            // 
            this.cboMaDA.aaCodeWidth = 200;
            this.cboMaDA.aaLabel = "Công trình";
            this.cboMaDA.aaLabelWidth = 100;
            this.cboMaDA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaDA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaDA.Label = "Công trình";
            this.cboMaDA.Location = new System.Drawing.Point(9, 36);
            this.cboMaDA.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDA.Name = "cboMaDA";
            this.cboMaDA.Size = new System.Drawing.Size(675, 25);
            this.cboMaDA.TabIndex = 13;
            // 
            // grbRight
            // 
            this.grbRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.grbRight.Controls.Add(this.txtID2);
            this.grbRight.Controls.Add(this.dtpNgayLap);
            this.grbRight.Controls.Add(this.cboKhoXuat);
            this.grbRight.Controls.Add(this.cboMaKH);
            this.grbRight.Location = new System.Drawing.Point(701, 53);
            this.grbRight.Name = "grbRight";
            this.grbRight.Size = new System.Drawing.Size(533, 101);
            this.grbRight.TabIndex = 1519;
            this.grbRight.TabStop = false;
            // 
            // dtpNgayGiao
            // 
            this.dtpNgayGiao.Label = "Ngày giao";
            this.dtpNgayGiao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayGiao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayGiao.BackColor = System.Drawing.Color.White;
            this.dtpNgayGiao.Label = "Ngày giao";
            this.dtpNgayGiao.Location = new System.Drawing.Point(525, 68);
            this.dtpNgayGiao.Name = "dtpNgayGiao";
            this.dtpNgayGiao.AllowEdit = true;
            this.dtpNgayGiao.Size = new System.Drawing.Size(241, 25);
            this.dtpNgayGiao.TabIndex = 328;
            this.dtpNgayGiao.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // txtNVGiaoHang
            // 
            this.txtNVGiaoHang.aaForeColor = System.Drawing.Color.Black;
            this.txtNVGiaoHang.Label = "Người giao";
            this.txtNVGiaoHang.aaLabelWidth = 125;
            this.txtNVGiaoHang.AllowEdit = true;
            this.txtNVGiaoHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNVGiaoHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNVGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNVGiaoHang.BackColor = System.Drawing.Color.White;
            this.txtNVGiaoHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNVGiaoHang.Label = "Người giao";
            this.txtNVGiaoHang.Location = new System.Drawing.Point(1, 67);
            this.txtNVGiaoHang.Name = "txtNVGiaoHang";
            this.txtNVGiaoHang.Size = new System.Drawing.Size(518, 24);
            this.txtNVGiaoHang.TabIndex = 327;
            // 
            // txtDcGiaoHang
            // 
            this.txtDcGiaoHang.aaForeColor = System.Drawing.Color.Black;
            this.txtDcGiaoHang.Label = "ĐC giao hàng";
            this.txtDcGiaoHang.aaLabelWidth = 125;
            this.txtDcGiaoHang.AllowEdit = true;
            this.txtDcGiaoHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDcGiaoHang.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDcGiaoHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDcGiaoHang.BackColor = System.Drawing.Color.White;
            this.txtDcGiaoHang.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDcGiaoHang.Label = "ĐC giao hàng";
            this.txtDcGiaoHang.Location = new System.Drawing.Point(1, 40);
            this.txtDcGiaoHang.Name = "txtDcGiaoHang";
            this.txtDcGiaoHang.Size = new System.Drawing.Size(765, 26);
            this.txtDcGiaoHang.TabIndex = 326;
            // 
            // txtNguoiLienHe
            // 
            this.txtNguoiLienHe.aaForeColor = System.Drawing.Color.Black;
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.aaLabelWidth = 125;
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiLienHe.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNguoiLienHe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiLienHe.BackColor = System.Drawing.Color.White;
            this.txtNguoiLienHe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.Location = new System.Drawing.Point(1, 14);
            this.txtNguoiLienHe.Name = "txtNguoiLienHe";
            this.txtNguoiLienHe.Size = new System.Drawing.Size(765, 26);
            this.txtNguoiLienHe.TabIndex = 324;
            // 
            // atuAttachment
            // 
            this.atuAttachment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.atuAttachment.BackColor = System.Drawing.Color.White;
            this.atuAttachment.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.atuAttachment.Location = new System.Drawing.Point(800, 152);
            this.atuAttachment.Name = "atuAttachment";
            this.atuAttachment.Size = new System.Drawing.Size(419, 94);
            this.atuAttachment.TabIndex = 329;
            // 
            // S08F_PhieuXuatKhau
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Controls.Add(this.grbRight);
            this.Controls.Add(this.grbLeft);
            this.Name = "S08F_PhieuXuatKhau";
            this.Text = "PHIẾU XUẤT KHO";
            this.Controls.SetChildIndex(this.grbLeft, 0);
            this.Controls.SetChildIndex(this.grbRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grbLeft.ResumeLayout(false);
            this.grbRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ComboBox cboCongThuc;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongSL;
        private PrineVo.SydaraComboBox cboKhoXuat;
        private PrineVo.SydaraComboBox cboMaKH;
        private PrineVo.SydaraTextBox txtGhiChu;
        public PrineVo.SydaraTextBox txtMaCNBP;
        public PrineVo.SydaraComboBox cboMaNVLap;
        public PrineVo.SydaraTextBox txtField5;
        public PrineVo.SydaraTextBox txtField4;
        public PrineVo.SydaraTextBox txtField3;
        public PrineVo.SydaraTextBox txtField2;
        public PrineVo.SydaraTextBox txtField1;
        public PrineVo.SydaraTextBox txtLoaiCT;
        public PrineVo.AdaCheckBox chkKhoaSo;
        public PrineVo.SydaraComboBox cboTrangThaiCT;
        public PrineVo.DateEditor dtpNgayHT;
        public PrineVo.SydaraTextBox txtID2;
        public PrineVo.DateEditor dtpNgayLap;
        private System.Windows.Forms.GroupBox grbLeft;
        private System.Windows.Forms.GroupBox grbRight;
        private PrineVo.SydaraComboBox cboMaHopDong;
        private PrineVo.SydaraComboBox cboMaDA;
        private PrineVo.DateEditor dtpNgayGiao;
        private PrineVo.SydaraTextBox txtNVGiaoHang;
        private PrineVo.SydaraTextBox txtDcGiaoHang;
        private PrineVo.SydaraTextBox txtNguoiLienHe;
        private PrineVo.Controls.Attachment.AttachmentUploader atuAttachment;
    }
}

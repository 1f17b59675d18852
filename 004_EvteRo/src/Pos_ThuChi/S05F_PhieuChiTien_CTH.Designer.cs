namespace EvteRo.Pos_ThuChi
{
    partial class S05F_PhieuChiTien_CTH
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
            this.txtDiaChi = new PrineVo.SydaraTextBox();
            this.txtMaCNBP = new PrineVo.SydaraTextBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtField3 = new PrineVo.SydaraTextBox();
            this.txtField2 = new PrineVo.SydaraTextBox();
            this.txtField1 = new PrineVo.SydaraTextBox();
            this.txtLoaiCT = new PrineVo.SydaraTextBox();
            this.txtID1 = new PrineVo.SydaraTextBox();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.txtTienNo = new PrineVo.SydaraNumber();
            this.txtTongThanhToan = new PrineVo.SydaraNumber();
            this.cboMaDA = new PrineVo.SydaraComboBox();
            this.cboMaHopDong = new PrineVo.SydaraComboBox();
            this.cboMaTien = new PrineVo.SydaraComboBox();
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
            this.pnlBottom.Location = new System.Drawing.Point(2, 636);
            this.pnlBottom.Size = new System.Drawing.Size(1233, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienNo, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 232);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 396);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 354);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.cboMaTien);
            this.tabPageMore.Controls.Add(this.cboMaHopDong);
            this.tabPageMore.Controls.Add(this.cboMaDA);
            this.tabPageMore.Controls.Add(this.txtDiaChi);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtField3);
            this.tabPageMore.Controls.Add(this.txtField2);
            this.tabPageMore.Controls.Add(this.txtField1);
            this.tabPageMore.Controls.Add(this.txtLoaiCT);
            this.tabPageMore.Controls.Add(this.txtID1);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 354);
            this.tabPageMore.Click += new System.EventHandler(this.tabPageMore_Click);
            this.tabPageMore.Controls.SetChildIndex(this.dtpNgayHT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboTrangThaiCT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.chkKhoaSo, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtID1, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtLoaiCT, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtField1, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtField2, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtField3, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaNVLap, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtMaCNBP, 0);
            this.tabPageMore.Controls.SetChildIndex(this.txtDiaChi, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaDA, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaHopDong, 0);
            this.tabPageMore.Controls.SetChildIndex(this.cboMaTien, 0);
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
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.Color.Black;
            this.txtDiaChi.aaLabelWidth = 120;
            this.txtDiaChi.aaMultiline = false;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.Transparent;
            this.txtDiaChi.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDiaChi.Label = "Địa chỉ";
            this.txtDiaChi.Location = new System.Drawing.Point(9, 163);
            this.txtDiaChi.MaxLength = 0;
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.Size = new System.Drawing.Size(768, 25);
            this.txtDiaChi.TabIndex = 262;
            // 
            // txtMaCNBP
            // 
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.aaMultiline = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(956, 148);
            this.txtMaCNBP.MaxLength = 0;
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.Size = new System.Drawing.Size(263, 25);
            this.txtMaCNBP.TabIndex = 202;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 150;
            this.cboMaNVLap.aaLabel = "NVLP";
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NVLP";
            this.cboMaNVLap.Location = new System.Drawing.Point(8, 188);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(769, 25);
            this.cboMaNVLap.TabIndex = 201;
            // 
            // txtField3
            // 
            this.txtField3.aaForeColor = System.Drawing.Color.Black;
            this.txtField3.aaLabelWidth = 120;
            this.txtField3.aaMultiline = false;
            this.txtField3.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField3.BackColor = System.Drawing.Color.Transparent;
            this.txtField3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField3.Label = "Field3";
            this.txtField3.Location = new System.Drawing.Point(9, 138);
            this.txtField3.MaxLength = 0;
            this.txtField3.Name = "txtField3";
            this.txtField3.Size = new System.Drawing.Size(768, 25);
            this.txtField3.TabIndex = 198;
            // 
            // txtField2
            // 
            this.txtField2.aaForeColor = System.Drawing.Color.Black;
            this.txtField2.aaLabelWidth = 120;
            this.txtField2.aaMultiline = false;
            this.txtField2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField2.BackColor = System.Drawing.Color.Transparent;
            this.txtField2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField2.Label = "Field2";
            this.txtField2.Location = new System.Drawing.Point(9, 111);
            this.txtField2.MaxLength = 0;
            this.txtField2.Name = "txtField2";
            this.txtField2.Size = new System.Drawing.Size(768, 25);
            this.txtField2.TabIndex = 199;
            // 
            // txtField1
            // 
            this.txtField1.aaForeColor = System.Drawing.Color.Black;
            this.txtField1.aaLabelWidth = 120;
            this.txtField1.aaMultiline = false;
            this.txtField1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField1.BackColor = System.Drawing.Color.Transparent;
            this.txtField1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField1.Label = "Field1";
            this.txtField1.Location = new System.Drawing.Point(9, 85);
            this.txtField1.MaxLength = 0;
            this.txtField1.Name = "txtField1";
            this.txtField1.Size = new System.Drawing.Size(768, 25);
            this.txtField1.TabIndex = 200;
            // 
            // txtLoaiCT
            // 
            this.txtLoaiCT.aaForeColor = System.Drawing.Color.Gray;
            this.txtLoaiCT.aaMultiline = false;
            this.txtLoaiCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiCT.BackColor = System.Drawing.Color.Transparent;
            this.txtLoaiCT.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtLoaiCT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.Location = new System.Drawing.Point(956, 120);
            this.txtLoaiCT.MaxLength = 0;
            this.txtLoaiCT.Name = "txtLoaiCT";
            this.txtLoaiCT.Size = new System.Drawing.Size(262, 25);
            this.txtLoaiCT.TabIndex = 195;
            // 
            // txtID1
            // 
            this.txtID1.aaForeColor = System.Drawing.Color.Gray;
            this.txtID1.aaMultiline = false;
            this.txtID1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1.BackColor = System.Drawing.Color.Transparent;
            this.txtID1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1.Label = "ID1";
            this.txtID1.Location = new System.Drawing.Point(956, 92);
            this.txtID1.MaxLength = 0;
            this.txtID1.Name = "txtID1";
            this.txtID1.Size = new System.Drawing.Size(263, 25);
            this.txtID1.TabIndex = 194;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Label = "Khóa sổ chứng từ";
            this.chkKhoaSo.Location = new System.Drawing.Point(1091, 176);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(127, 20);
            this.chkKhoaSo.TabIndex = 193;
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
            this.cboTrangThaiCT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.Enabled = false;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(955, 63);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(265, 25);
            this.cboTrangThaiCT.TabIndex = 192;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.Transparent;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(956, 35);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.Size = new System.Drawing.Size(264, 24);
            this.dtpNgayHT.TabIndex = 191;
            this.dtpNgayHT.Value = new System.DateTime(((long)(0)));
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
            this.txtTienNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienNo.Label = "Nợ cũ";
            this.txtTienNo.Location = new System.Drawing.Point(712, 6);
            this.txtTienNo.Name = "txtTienNo";
            this.txtTienNo.Size = new System.Drawing.Size(221, 26);
            this.txtTienNo.TabIndex = 167;
            this.txtTienNo.Tag = "N";
            // 
            // txtTongThanhToan
            // 
            this.txtTongThanhToan.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongThanhToan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThanhToan.AllowEdit = false;
            this.txtTongThanhToan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongThanhToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongThanhToan.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThanhToan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThanhToan.Label = "Tổng tiền thu";
            this.txtTongThanhToan.Location = new System.Drawing.Point(952, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new System.Drawing.Size(274, 27);
            this.txtTongThanhToan.TabIndex = 166;
            // 
            // cboMaDA
            // 
            this.cboMaDA.aaCodeWidth = 140;
            this.cboMaDA.aaLabel = "Công trình";
            this.cboMaDA.aaLabelWidth = 120;
            this.cboMaDA.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaDA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDA.BackColor = System.Drawing.Color.Transparent;
            this.cboMaDA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaDA.Label = "Công trình";
            this.cboMaDA.Location = new System.Drawing.Point(8, 51);
            this.cboMaDA.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDA.Name = "cboMaDA";
            this.cboMaDA.Size = new System.Drawing.Size(769, 26);
            this.cboMaDA.TabIndex = 203;
            // 
            // cboMaHopDong
            // 
            this.cboMaHopDong.aaCodeWidth = 140;
            this.cboMaHopDong.aaLabel = "Hợp đồng";
            this.cboMaHopDong.aaLabelWidth = 120;
            this.cboMaHopDong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHopDong.BackColor = System.Drawing.Color.Transparent;
            this.cboMaHopDong.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHopDong.Label = "Hợp đồng";
            this.cboMaHopDong.Location = new System.Drawing.Point(8, 24);
            this.cboMaHopDong.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHopDong.Name = "cboMaHopDong";
            this.cboMaHopDong.Size = new System.Drawing.Size(769, 26);
            this.cboMaHopDong.TabIndex = 322;
            this.cboMaHopDong.aaItemChanged += new System.EventHandler(this.cboMaHopDong_aaItemChanged_1);
            // 
            // cboMaTien
            // 
            this.cboMaTien.aaCodeWidth = 70;
            this.cboMaTien.aaLabel = "Tỷ giá";
            this.cboMaTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaTien.BackColor = System.Drawing.Color.Transparent;
            this.cboMaTien.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaTien.Label = "Tỷ giá";
            this.cboMaTien.Location = new System.Drawing.Point(956, 5);
            this.cboMaTien.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaTien.Name = "cboMaTien";
            this.cboMaTien.Size = new System.Drawing.Size(265, 26);
            this.cboMaTien.TabIndex = 331;
            // 
            // S05F_PhieuChiTien_CTH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S05F_PhieuChiTien_CTH";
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

        private PrineVo.SydaraTextBox txtDiaChi;
        public PrineVo.SydaraTextBox txtMaCNBP;
        public PrineVo.SydaraComboBox cboMaNVLap;
        public PrineVo.SydaraTextBox txtField3;
        public PrineVo.SydaraTextBox txtField2;
        public PrineVo.SydaraTextBox txtField1;
        public PrineVo.SydaraTextBox txtLoaiCT;
        public PrineVo.SydaraTextBox txtID1;
        public PrineVo.AdaCheckBox chkKhoaSo;
        public PrineVo.SydaraComboBox cboTrangThaiCT;
        public PrineVo.DateEditor dtpNgayHT;
        private PrineVo.SydaraNumber txtTienNo;
        private PrineVo.SydaraNumber txtTongThanhToan;
        public PrineVo.SydaraComboBox cboMaDA;
        public PrineVo.SydaraComboBox cboMaHopDong;
        private PrineVo.SydaraComboBox cboMaTien;
    }
}

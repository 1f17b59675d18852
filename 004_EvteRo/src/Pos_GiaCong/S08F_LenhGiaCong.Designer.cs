namespace EvteRo.Pos_GiaCong
{
    partial class S08F_LenhGiaCong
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
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.cboMaNV = new PrineVo.SydaraComboBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.cboMaKho = new PrineVo.SydaraComboBox();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.cboMaHopDong = new PrineVo.SydaraComboBox();
            this.cboMaDA = new PrineVo.SydaraComboBox();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.txtTenHD = new PrineVo.SydaraTextBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtMaCNBP = new PrineVo.SydaraTextBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.atuAttachment = new PrineVo.Controls.Attachment.AttachmentUploader();
            this.txtDienThoai = new PrineVo.SydaraTextBox();
            this.txtNguoiLienHe = new PrineVo.SydaraTextBox();
            this.txtDiaChi = new PrineVo.SydaraTextBox();
            this.txtDiaChiCT = new PrineVo.SydaraTextBox();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Location = new System.Drawing.Point(2, 637);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 166);
            this.tabFormInfo.Size = new System.Drawing.Size(1234, 468);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1226, 426);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.txtDiaChiCT);
            this.tabPageMore.Controls.Add(this.txtDienThoai);
            this.tabPageMore.Controls.Add(this.txtNguoiLienHe);
            this.tabPageMore.Controls.Add(this.txtDiaChi);
            this.tabPageMore.Controls.Add(this.atuAttachment);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1226, 426);
            // 
            // g
            // 
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.Size = new System.Drawing.Size(1228, 429);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.AllowEdit = true;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtID2.Label = "Mã lệnh";
            this.txtID2.Location = new System.Drawing.Point(8, 13);
            this.txtID2.Name = "txtID2";
            this.txtID2.AllowEdit = true;
            this.txtID2.Size = new System.Drawing.Size(313, 24);
            this.txtID2.TabIndex = 0;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(8, 87);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new System.Drawing.Size(540, 24);
            this.txtGhiChu.TabIndex = 1;
            this.txtGhiChu.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 150;
            this.cboMaKH.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cboMaKH.Label = "Đối tác";
            this.cboMaKH.Location = new System.Drawing.Point(5, 12);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(659, 25);
            this.cboMaKH.TabIndex = 4;
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.aaLabelWidth = 90;
            this.dtpNgayHT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.White;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(696, 11);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.AllowEdit = true;
            this.dtpNgayHT.Size = new System.Drawing.Size(217, 24);
            this.dtpNgayHT.TabIndex = 2;
            this.dtpNgayHT.Value = new System.DateTime(0L);
            // 
            // cboMaNV
            // 
            this.cboMaNV.aaCodeWidth = 90;
            this.cboMaNV.aaLabelWidth = 100;
            this.cboMaNV.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNV.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cboMaNV.Label = "Nhân viên";
            this.cboMaNV.Location = new System.Drawing.Point(7, 38);
            this.cboMaNV.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new System.Drawing.Size(540, 25);
            this.cboMaNV.TabIndex = 0;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.aaLabelWidth = 90;
            this.dtpNgayLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(327, 13);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(220, 24);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // cboMaKho
            // 
            this.cboMaKho.aaCodeWidth = 150;
            this.cboMaKho.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cboMaKho.Label = "Kho hàng";
            this.cboMaKho.Location = new System.Drawing.Point(5, 87);
            this.cboMaKho.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKho.Name = "cboMaKho";
            this.cboMaKho.Size = new System.Drawing.Size(659, 25);
            this.cboMaKho.TabIndex = 0;
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.chkKhoaSo.Location = new System.Drawing.Point(790, 40);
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
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpLeft.Controls.Add(this.cboMaHopDong);
            this.grpLeft.Controls.Add(this.cboMaDA);
            this.grpLeft.Controls.Add(this.cboMaKho);
            this.grpLeft.Controls.Add(this.cboMaKH);
            this.grpLeft.Location = new System.Drawing.Point(4, 49);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(674, 116);
            this.grpLeft.TabIndex = 313;
            this.grpLeft.TabStop = false;
            // 
            // cboMaHopDong
            // 
            this.cboMaHopDong.aaCodeWidth = 150;
            this.cboMaHopDong.aaMaxDropDownItems = 6;
            this.cboMaHopDong.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHopDong.Enabled = false;
            this.cboMaHopDong.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cboMaHopDong.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cboMaHopDong.Label = "Hợp đồng";
            this.cboMaHopDong.Location = new System.Drawing.Point(5, 37);
            this.cboMaHopDong.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHopDong.Name = "cboMaHopDong";
            this.cboMaHopDong.Size = new System.Drawing.Size(659, 25);
            this.cboMaHopDong.TabIndex = 1518;
            this.cboMaHopDong.aaItemChanged += new System.EventHandler(this.cboMaHopDong_aaItemChanged);
            // 
            // cboMaDA
            // 
            this.cboMaDA.aaCodeWidth = 150;
            this.cboMaDA.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaDA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cboMaDA.Label = "Công trình";
            this.cboMaDA.Location = new System.Drawing.Point(5, 62);
            this.cboMaDA.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDA.Name = "cboMaDA";
            this.cboMaDA.Size = new System.Drawing.Size(659, 25);
            this.cboMaDA.TabIndex = 4;
            this.cboMaDA.aaItemChanged += new System.EventHandler(this.cboMaDA_aaItemChanged);
            // 
            // grpRight
            // 
            this.grpRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.grpRight.Controls.Add(this.txtTenHD);
            this.grpRight.Controls.Add(this.cboMaNV);
            this.grpRight.Controls.Add(this.txtGhiChu);
            this.grpRight.Controls.Add(this.dtpNgayLap);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Location = new System.Drawing.Point(684, 49);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(553, 116);
            this.grpRight.TabIndex = 314;
            this.grpRight.TabStop = false;
            // 
            // txtTenHD
            // 
            this.txtTenHD.aaForeColor = System.Drawing.Color.Black;
            this.txtTenHD.AllowEdit = true;
            this.txtTenHD.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenHD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenHD.BackColor = System.Drawing.Color.White;
            this.txtTenHD.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 163);
            this.txtTenHD.Label = "Lệnh GC";
            this.txtTenHD.Location = new System.Drawing.Point(8, 63);
            this.txtTenHD.Name = "txtTenHD";
            this.txtTenHD.AllowEdit = true;
            this.txtTenHD.Size = new System.Drawing.Size(539, 24);
            this.txtTenHD.TabIndex = 2;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 160;
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Enabled = false;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(1, 53);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.AllowEdit = false;
            this.cboMaNVLap.Size = new System.Drawing.Size(660, 26);
            this.cboMaNVLap.TabIndex = 202;
            // 
            // txtMaCNBP
            // 
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.AllowEdit = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(947, 35);
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.Size = new System.Drawing.Size(263, 24);
            this.txtMaCNBP.TabIndex = 204;
            // 
            // cboTrangThaiCT
            // 
            this.cboTrangThaiCT.aaCodeWidth = 150;
            this.cboTrangThaiCT.aaLabelWidth = 100;
            this.cboTrangThaiCT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.Enabled = false;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(946, 10);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(264, 25);
            this.cboTrangThaiCT.TabIndex = 201;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";
            // 
            // atuAttachment
            // 
            this.atuAttachment.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.atuAttachment.BackColor = System.Drawing.Color.White;
            this.atuAttachment.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.atuAttachment.Location = new System.Drawing.Point(773, 65);
            this.atuAttachment.Name = "atuAttachment";
            this.atuAttachment.Size = new System.Drawing.Size(437, 123);
            this.atuAttachment.TabIndex = 205;
            // 
            // txtDienThoai
            // 
            this.txtDienThoai.aaForeColor = System.Drawing.Color.Black;
            this.txtDienThoai.aaLabelWidth = 120;
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienThoai.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDienThoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienThoai.BackColor = System.Drawing.Color.White;
            this.txtDienThoai.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtDienThoai.Label = "Điện thoại KH";
            this.txtDienThoai.Location = new System.Drawing.Point(2, 4);
            this.txtDienThoai.Name = "txtDienThoai";
            this.txtDienThoai.AllowEdit = true;
            this.txtDienThoai.Size = new System.Drawing.Size(659, 24);
            this.txtDienThoai.TabIndex = 321;
            // 
            // txtNguoiLienHe
            // 
            this.txtNguoiLienHe.aaForeColor = System.Drawing.Color.Black;
            this.txtNguoiLienHe.aaLabelWidth = 120;
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiLienHe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtNguoiLienHe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiLienHe.BackColor = System.Drawing.Color.White;
            this.txtNguoiLienHe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.Location = new System.Drawing.Point(2, 80);
            this.txtNguoiLienHe.Name = "txtNguoiLienHe";
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.Size = new System.Drawing.Size(659, 26);
            this.txtNguoiLienHe.TabIndex = 323;
            // 
            // txtDiaChi
            // 
            this.txtDiaChi.aaForeColor = System.Drawing.Color.Black;
            this.txtDiaChi.aaLabelWidth = 120;
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChi.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDiaChi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChi.BackColor = System.Drawing.Color.White;
            this.txtDiaChi.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtDiaChi.Label = "Địa chỉ KH";
            this.txtDiaChi.Location = new System.Drawing.Point(2, 29);
            this.txtDiaChi.Name = "txtDiaChi";
            this.txtDiaChi.AllowEdit = true;
            this.txtDiaChi.Size = new System.Drawing.Size(659, 24);
            this.txtDiaChi.TabIndex = 320;
            // 
            // txtDiaChiCT
            // 
            this.txtDiaChiCT.aaForeColor = System.Drawing.Color.Gray;
            this.txtDiaChiCT.aaLabelWidth = 120;
            this.txtDiaChiCT.AllowEdit = false;
            this.txtDiaChiCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDiaChiCT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtDiaChiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDiaChiCT.BackColor = System.Drawing.Color.White;
            this.txtDiaChiCT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.txtDiaChiCT.Label = "ĐC công trình";
            this.txtDiaChiCT.Location = new System.Drawing.Point(2, 107);
            this.txtDiaChiCT.Name = "txtDiaChiCT";
            this.txtDiaChiCT.AllowEdit = true;
            this.txtDiaChiCT.Size = new System.Drawing.Size(659, 25);
            this.txtDiaChiCT.TabIndex = 324;
            // 
            // S08F_LenhGiaCong
            // 
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Name = "S08F_LenhGiaCong";
            this.Text = "Lệnh Gia Công";
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpLeft.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private PrineVo.SydaraTextBox txtID2;
        private PrineVo.SydaraTextBox txtGhiChu;
        private PrineVo.SydaraComboBox cboMaKH;
        private PrineVo.DateEditor dtpNgayHT;
        private PrineVo.SydaraComboBox cboMaNV;
        private PrineVo.DateEditor dtpNgayLap;
        private PrineVo.AdaCheckBox chkKhoaSo;
        private PrineVo.SydaraComboBox cboMaKho;
        private System.Windows.Forms.GroupBox grpLeft;
        private System.Windows.Forms.GroupBox grpRight;
        private PrineVo.SydaraComboBox cboMaDA;
        private PrineVo.SydaraComboBox cboMaHopDong;
        public PrineVo.SydaraComboBox cboMaNVLap;
        public PrineVo.SydaraTextBox txtMaCNBP;
        public PrineVo.SydaraComboBox cboTrangThaiCT;
        private PrineVo.Controls.Attachment.AttachmentUploader atuAttachment;
        private PrineVo.SydaraTextBox txtTenHD;
        private PrineVo.SydaraTextBox txtDienThoai;
        private PrineVo.SydaraTextBox txtNguoiLienHe;
        private PrineVo.SydaraTextBox txtDiaChi;
        private PrineVo.SydaraTextBox txtDiaChiCT;
    }
}

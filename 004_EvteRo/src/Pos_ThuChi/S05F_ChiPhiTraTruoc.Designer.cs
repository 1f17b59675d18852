namespace EvteRo.Pos_ThuChi
{
    partial class S05F_ChiPhiTraTruoc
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
            this.txtMaTS = new PrineVo.SydaraTextBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.txtDienGiai = new PrineVo.SydaraTextBox();
            this.txtSoThang = new PrineVo.SydaraNumber();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.txtTenTS_V = new PrineVo.SydaraTextBox();
            this.dtpNgayBD = new PrineVo.DateEditor();
            this.dtpNgayKT = new PrineVo.DateEditor();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienKhauHao = new PrineVo.SydaraNumber();
            this.txtID2Ref = new PrineVo.SydaraTextBox();
            this.txtMaPhi = new PrineVo.SydaraTextBox();
            this.txtTenTS_E = new PrineVo.SydaraTextBox();
            this.chkHuy = new PrineVo.AdaCheckBox();
            this.cboMaNV = new PrineVo.SydaraComboBox();
            this.cboBoPhan = new PrineVo.SydaraComboBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(971, 6);
            // 
            // btnF4
            // 
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(875, 6);
            this.btnF4.UseVisualStyleBackColor = false;
            // 
            // btnF5
            // 
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(779, 6);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(683, 6);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(47, 168, 210);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(576, 6);
            // 
            // btnRefresh
            // 
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(457, 6);
            this.btnRefresh.Visible = false;
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1049, 1);
            // 
            // txtMaTS
            // 
            this.txtMaTS.aaAllowNull = false;
            this.txtMaTS.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaTS.aaLabelWidth = 150;
            this.txtMaTS.aaMultiline = false;
            this.txtMaTS.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaTS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaTS.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaTS.BackColor = System.Drawing.Color.White;
            this.txtMaTS.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaTS.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaTS.Label = "Mã TS";
            this.txtMaTS.LabelHeight = 25;
            this.txtMaTS.Location = new System.Drawing.Point(33, 53);
            this.txtMaTS.MaxLength = 0;
            this.txtMaTS.Name = "txtMaTS";
            this.txtMaTS.Size = new System.Drawing.Size(619, 25);
            this.txtMaTS.TabIndex = 0;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.aaLabelWidth = 120;
            this.dtpNgayLap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(683, 50);
            this.dtpNgayLap.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.Size = new System.Drawing.Size(318, 33);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.UseCustomBackColor = false;
            // 
            // txtDienGiai
            // 
            this.txtDienGiai.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDienGiai.aaLabelWidth = 150;
            this.txtDienGiai.aaMultiline = true;
            this.txtDienGiai.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDienGiai.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDienGiai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDienGiai.BackColor = System.Drawing.Color.White;
            this.txtDienGiai.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDienGiai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDienGiai.Label = "Diễn giải";
            this.txtDienGiai.LabelHeight = 25;
            this.txtDienGiai.Location = new System.Drawing.Point(34, 212);
            this.txtDienGiai.MaxLength = 0;
            this.txtDienGiai.Name = "txtDienGiai";
            this.txtDienGiai.Size = new System.Drawing.Size(618, 82);
            this.txtDienGiai.TabIndex = 6;
            // 
            // txtSoThang
            // 
            this.txtSoThang.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoThang.aaLabelWidth = 120;
            this.txtSoThang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoThang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSoThang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoThang.BackColor = System.Drawing.Color.White;
            this.txtSoThang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoThang.Label = "Số tháng";
            this.txtSoThang.Location = new System.Drawing.Point(683, 124);
            this.txtSoThang.Name = "txtSoThang";
            this.txtSoThang.Size = new System.Drawing.Size(318, 26);
            this.txtSoThang.TabIndex = 7;
            this.txtSoThang.Tag = "";
            this.txtSoThang.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtSoThang_aaTextChanged);
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.White;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Label = "Khóa sổ chứng từ";
            this.chkKhoaSo.Location = new System.Drawing.Point(838, 301);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(161, 24);
            this.chkKhoaSo.TabIndex = 163;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // txtTenTS_V
            // 
            this.txtTenTS_V.aaAllowNull = false;
            this.txtTenTS_V.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenTS_V.aaLabelWidth = 150;
            this.txtTenTS_V.aaMultiline = false;
            this.txtTenTS_V.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenTS_V.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenTS_V.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenTS_V.BackColor = System.Drawing.Color.White;
            this.txtTenTS_V.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenTS_V.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenTS_V.Label = "Tên TS";
            this.txtTenTS_V.LabelHeight = 25;
            this.txtTenTS_V.Location = new System.Drawing.Point(33, 84);
            this.txtTenTS_V.MaxLength = 0;
            this.txtTenTS_V.Name = "txtTenTS_V";
            this.txtTenTS_V.Size = new System.Drawing.Size(619, 25);
            this.txtTenTS_V.TabIndex = 1;
            // 
            // dtpNgayBD
            // 
            this.dtpNgayBD.aaLabelWidth = 120;
            this.dtpNgayBD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayBD.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayBD.BackColor = System.Drawing.Color.White;
            this.dtpNgayBD.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayBD.Label = "Ngày BĐ";
            this.dtpNgayBD.Location = new System.Drawing.Point(683, 84);
            this.dtpNgayBD.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayBD.Name = "dtpNgayBD";
            this.dtpNgayBD.Size = new System.Drawing.Size(318, 33);
            this.dtpNgayBD.TabIndex = 1;
            this.dtpNgayBD.UseCustomBackColor = false;
            this.dtpNgayBD.Validated += new System.EventHandler(this.dtpNgayBD_Validated);
            // 
            // dtpNgayKT
            // 
            this.dtpNgayKT.aaLabelWidth = 120;
            this.dtpNgayKT.AllowEdit = false;
            this.dtpNgayKT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.dtpNgayKT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayKT.BackColor = System.Drawing.Color.White;
            this.dtpNgayKT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayKT.Label = "Ngày KT";
            this.dtpNgayKT.Location = new System.Drawing.Point(683, 222);
            this.dtpNgayKT.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayKT.Name = "dtpNgayKT";
            this.dtpNgayKT.Size = new System.Drawing.Size(318, 33);
            this.dtpNgayKT.TabIndex = 1;
            this.dtpNgayKT.UseCustomBackColor = false;
            this.dtpNgayKT.Validated += new System.EventHandler(this.dtpNgayKT_Validated);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTongTien.aaLabelWidth = 120;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.White;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(683, 157);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(318, 26);
            this.txtTongTien.TabIndex = 8;
            this.txtTongTien.Tag = "";
            this.txtTongTien.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienKhauHao
            // 
            this.txtTienKhauHao.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTienKhauHao.aaLabelWidth = 120;
            this.txtTienKhauHao.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienKhauHao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienKhauHao.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienKhauHao.BackColor = System.Drawing.Color.White;
            this.txtTienKhauHao.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienKhauHao.Label = "Tiền KH";
            this.txtTienKhauHao.Location = new System.Drawing.Point(683, 189);
            this.txtTienKhauHao.Name = "txtTienKhauHao";
            this.txtTienKhauHao.Size = new System.Drawing.Size(318, 26);
            this.txtTienKhauHao.TabIndex = 5;
            this.txtTienKhauHao.Tag = "";
            // 
            // txtID2Ref
            // 
            this.txtID2Ref.aaAllowNull = false;
            this.txtID2Ref.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtID2Ref.aaLabelWidth = 150;
            this.txtID2Ref.aaMultiline = false;
            this.txtID2Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2Ref.AllowEdit = false;
            this.txtID2Ref.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtID2Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = System.Drawing.Color.White;
            this.txtID2Ref.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtID2Ref.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2Ref.Label = "Phiếu chi";
            this.txtID2Ref.LabelHeight = 25;
            this.txtID2Ref.Location = new System.Drawing.Point(33, 301);
            this.txtID2Ref.MaxLength = 0;
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.Size = new System.Drawing.Size(619, 25);
            this.txtID2Ref.TabIndex = 0;
            // 
            // txtMaPhi
            // 
            this.txtMaPhi.aaAllowNull = false;
            this.txtMaPhi.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtMaPhi.aaLabelWidth = 150;
            this.txtMaPhi.aaMultiline = false;
            this.txtMaPhi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaPhi.AllowEdit = false;
            this.txtMaPhi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMaPhi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaPhi.BackColor = System.Drawing.Color.White;
            this.txtMaPhi.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtMaPhi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaPhi.Label = "Mã phí";
            this.txtMaPhi.LabelHeight = 25;
            this.txtMaPhi.Location = new System.Drawing.Point(33, 332);
            this.txtMaPhi.MaxLength = 0;
            this.txtMaPhi.Name = "txtMaPhi";
            this.txtMaPhi.Size = new System.Drawing.Size(619, 25);
            this.txtMaPhi.TabIndex = 1000;
            // 
            // txtTenTS_E
            // 
            this.txtTenTS_E.aaAllowNull = false;
            this.txtTenTS_E.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtTenTS_E.aaLabelWidth = 150;
            this.txtTenTS_E.aaMultiline = false;
            this.txtTenTS_E.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtTenTS_E.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTenTS_E.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTenTS_E.BackColor = System.Drawing.Color.White;
            this.txtTenTS_E.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtTenTS_E.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTenTS_E.Label = "Tên E";
            this.txtTenTS_E.LabelHeight = 25;
            this.txtTenTS_E.Location = new System.Drawing.Point(33, 115);
            this.txtTenTS_E.MaxLength = 0;
            this.txtTenTS_E.Name = "txtTenTS_E";
            this.txtTenTS_E.Size = new System.Drawing.Size(619, 25);
            this.txtTenTS_E.TabIndex = 0;
            // 
            // chkHuy
            // 
            this.chkHuy.aaLabel = "Hủy";
            this.chkHuy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkHuy.AutoSize = true;
            this.chkHuy.BackColor = System.Drawing.Color.White;
            this.chkHuy.Enabled = false;
            this.chkHuy.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkHuy.Label = "Hủy";
            this.chkHuy.Location = new System.Drawing.Point(838, 333);
            this.chkHuy.Margin = new System.Windows.Forms.Padding(4);
            this.chkHuy.Name = "chkHuy";
            this.chkHuy.Size = new System.Drawing.Size(61, 24);
            this.chkHuy.TabIndex = 163;
            this.chkHuy.Text = "Hủy";
            this.chkHuy.UseCustomBackColor = false;
            this.chkHuy.UseCustomForeColor = false;
            this.chkHuy.UseSelectable = false;
            this.chkHuy.UseStyleColors = false;
            this.chkHuy.UseVisualStyleBackColor = false;
            // 
            // cboMaNV
            // 
            this.cboMaNV.aaCodeWidth = 160;
            this.cboMaNV.aaLabel = "Nhân viên";
            this.cboMaNV.aaLabelWidth = 150;
            this.cboMaNV.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNV.BackColor = System.Drawing.Color.White;
            this.cboMaNV.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNV.Label = "Nhân viên";
            this.cboMaNV.Location = new System.Drawing.Point(33, 179);
            this.cboMaNV.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new System.Drawing.Size(619, 25);
            this.cboMaNV.TabIndex = 5;
            // 
            // cboBoPhan
            // 
            this.cboBoPhan.aaCodeWidth = 160;
            this.cboBoPhan.aaLabel = "Bộ phận";
            this.cboBoPhan.aaLabelWidth = 150;
            this.cboBoPhan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBoPhan.BackColor = System.Drawing.Color.White;
            this.cboBoPhan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBoPhan.Label = "Bộ phận";
            this.cboBoPhan.Location = new System.Drawing.Point(33, 144);
            this.cboBoPhan.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboBoPhan.Name = "cboBoPhan";
            this.cboBoPhan.Size = new System.Drawing.Size(619, 25);
            this.cboBoPhan.TabIndex = 4;
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 160;
            this.cboMaNVLap.aaLabel = "NV lập phiếu";
            this.cboMaNVLap.aaLabelWidth = 150;
            this.cboMaNVLap.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.White;
            this.cboMaNVLap.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNVLap.Label = "NV lập phiếu";
            this.cboMaNVLap.Location = new System.Drawing.Point(34, 365);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.Size = new System.Drawing.Size(619, 25);
            this.cboMaNVLap.TabIndex = 3;
            // 
            // S05F_ChiPhiTraTruoc
            // 
            this.ClientSize = new System.Drawing.Size(1046, 527);
            this.Controls.Add(this.cboMaNVLap);
            this.Controls.Add(this.cboMaNV);
            this.Controls.Add(this.chkHuy);
            this.Controls.Add(this.chkKhoaSo);
            this.Controls.Add(this.txtTienKhauHao);
            this.Controls.Add(this.txtTongTien);
            this.Controls.Add(this.txtSoThang);
            this.Controls.Add(this.txtDienGiai);
            this.Controls.Add(this.cboBoPhan);
            this.Controls.Add(this.txtMaPhi);
            this.Controls.Add(this.txtID2Ref);
            this.Controls.Add(this.txtTenTS_E);
            this.Controls.Add(this.txtTenTS_V);
            this.Controls.Add(this.txtMaTS);
            this.Controls.Add(this.dtpNgayKT);
            this.Controls.Add(this.dtpNgayBD);
            this.Controls.Add(this.dtpNgayLap);
            this.MaximizeBox = false;
            this.Name = "S05F_ChiPhiTraTruoc";
            this.Text = "PHÂN BỔ CHI PHÍ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.S05F_PhieuThuTien_FormClosing);
            this.Load += new System.EventHandler(this.S05F_ChiPhiTraTruoc_Load);
            this.Controls.SetChildIndex(this.dtpNgayLap, 0);
            this.Controls.SetChildIndex(this.dtpNgayBD, 0);
            this.Controls.SetChildIndex(this.dtpNgayKT, 0);
            this.Controls.SetChildIndex(this.txtMaTS, 0);
            this.Controls.SetChildIndex(this.txtTenTS_V, 0);
            this.Controls.SetChildIndex(this.txtTenTS_E, 0);
            this.Controls.SetChildIndex(this.txtID2Ref, 0);
            this.Controls.SetChildIndex(this.txtMaPhi, 0);
            this.Controls.SetChildIndex(this.cboBoPhan, 0);
            this.Controls.SetChildIndex(this.txtDienGiai, 0);
            this.Controls.SetChildIndex(this.txtSoThang, 0);
            this.Controls.SetChildIndex(this.txtTongTien, 0);
            this.Controls.SetChildIndex(this.txtTienKhauHao, 0);
            this.Controls.SetChildIndex(this.chkKhoaSo, 0);
            this.Controls.SetChildIndex(this.chkHuy, 0);
            this.Controls.SetChildIndex(this.cboMaNV, 0);
            this.Controls.SetChildIndex(this.cboMaNVLap, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private PrineVo.SydaraTextBox txtMaTS;
        private PrineVo.DateEditor dtpNgayLap;
        private PrineVo.SydaraComboBox cboBoPhan;
        private PrineVo.SydaraTextBox txtDienGiai;
        private PrineVo.SydaraNumber txtSoThang;
        private PrineVo.AdaCheckBox chkKhoaSo;
        private PrineVo.SydaraComboBox cboMaNV;
        private PrineVo.SydaraTextBox txtTenTS_V;
        private PrineVo.DateEditor dtpNgayBD;
        private PrineVo.DateEditor dtpNgayKT;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTienKhauHao;
        private PrineVo.SydaraTextBox txtID2Ref;
        private PrineVo.SydaraTextBox txtMaPhi;
        private PrineVo.SydaraTextBox txtTenTS_E;
        private PrineVo.AdaCheckBox chkHuy;
        private PrineVo.SydaraComboBox cboMaNVLap;
    }
}

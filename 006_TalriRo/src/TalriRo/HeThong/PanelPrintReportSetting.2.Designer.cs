namespace TalriRo.HeThong
{
    partial class PanelPrintReportSetting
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
            this.btnSysReport = new FontAwesome.Sharp.NormalButton();
            this.btnChonLogo = new MetroFramework.Controls.MetroLink();
            this.picLogoR = new System.Windows.Forms.PictureBox();
            this.grpCompanyInfoExtra = new System.Windows.Forms.GroupBox();
            this.txtField5 = new PrineVo.SydaraTextBox();
            this.txtField4 = new PrineVo.SydaraTextBox();
            this.txtField3 = new PrineVo.SydaraTextBox();
            this.txtField2 = new PrineVo.SydaraTextBox();
            this.txtField1 = new PrineVo.SydaraTextBox();
            this.grpCompanyInfo = new System.Windows.Forms.GroupBox();
            this.txtNguoiInPhieu = new PrineVo.SydaraTextBox();
            this.txtThuQuy = new PrineVo.SydaraTextBox();
            this.txtThuKho = new PrineVo.SydaraTextBox();
            this.txtKeToanTruong = new PrineVo.SydaraTextBox();
            this.txtGiamDoc = new PrineVo.SydaraTextBox();
            this.grpSharedFolder = new System.Windows.Forms.GroupBox();
            this.btnImageRoot = new FontAwesome.Sharp.NormalButton();
            this.btnSharedBaoCaoRoot = new FontAwesome.Sharp.NormalButton();
            this.btnSaveSharedFolder = new FontAwesome.Sharp.NormalButton();
            this.lblImageRoot = new System.Windows.Forms.Label();
            this.txtImageRoot = new MetroFramework.Controls.MetroTextBox();
            this.lblBaoCaoRoot = new System.Windows.Forms.Label();
            this.txtBaoCaoRoot = new MetroFramework.Controls.MetroTextBox();
            this.btnF4 = new FontAwesome.Sharp.NormalButton();
            this.btnOpenFileZalo = new FontAwesome.Sharp.NormalButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtFileZalo = new MetroFramework.Controls.MetroTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.picLogoR)).BeginInit();
            this.grpCompanyInfoExtra.SuspendLayout();
            this.grpCompanyInfo.SuspendLayout();
            this.grpSharedFolder.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnSysReport
            // 
            this.btnSysReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSysReport.BackColor = System.Drawing.Color.White;
            this.btnSysReport.BorderRadius = 5;
            this.btnSysReport.BorderSize = 1;
            this.btnSysReport.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSysReport.FlatAppearance.BorderSize = 0;
            this.btnSysReport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSysReport.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSysReport.ForeColor = System.Drawing.Color.Gray;
            this.btnSysReport.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnSysReport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSysReport.IconSize = 22;
            this.btnSysReport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSysReport.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnSysReport.Location = new System.Drawing.Point(387, 134);
            this.btnSysReport.Name = "btnSysReport";
            this.btnSysReport.Padding = new System.Windows.Forms.Padding(1);
            this.btnSysReport.Size = new System.Drawing.Size(135, 31);
            this.btnSysReport.TabIndex = 1504;
            this.btnSysReport.Text = "Quản lý mẫu in";
            this.btnSysReport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSysReport.UseVisualStyleBackColor = false;
            this.btnSysReport.Click += new System.EventHandler(this.btnSysReport_Click);
            // 
            // btnChonLogo
            // 
            this.btnChonLogo.BackColor = System.Drawing.Color.Transparent;
            this.btnChonLogo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnChonLogo.ImageSize = 24;
            this.btnChonLogo.Location = new System.Drawing.Point(817, 294);
            this.btnChonLogo.Name = "btnChonLogo";
            this.btnChonLogo.Size = new System.Drawing.Size(198, 27);
            this.btnChonLogo.Style = MetroFramework.MetroColorStyle.Orange;
            this.btnChonLogo.TabIndex = 1509;
            this.btnChonLogo.Text = "Click chọn hình ảnh Logo";
            this.btnChonLogo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnChonLogo.Theme = MetroFramework.MetroThemeStyle.Light;
            this.btnChonLogo.UseCustomBackColor = true;
            this.btnChonLogo.UseSelectable = true;
            this.btnChonLogo.UseStyleColors = true;
            // 
            // picLogoR
            // 
            this.picLogoR.BackColor = System.Drawing.Color.White;
            this.picLogoR.Image = global::TalriRo.Properties.Resources.sydara_logo64x64;
            this.picLogoR.Location = new System.Drawing.Point(817, 332);
            this.picLogoR.Name = "picLogoR";
            this.picLogoR.Size = new System.Drawing.Size(191, 175);
            this.picLogoR.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLogoR.TabIndex = 1508;
            this.picLogoR.TabStop = false;
            this.picLogoR.Tag = "ImagePath";
            this.picLogoR.Click += new System.EventHandler(this.picLogo_Click);
            // 
            // grpCompanyInfoExtra
            // 
            this.grpCompanyInfoExtra.BackColor = System.Drawing.Color.White;
            this.grpCompanyInfoExtra.Controls.Add(this.txtField5);
            this.grpCompanyInfoExtra.Controls.Add(this.txtField4);
            this.grpCompanyInfoExtra.Controls.Add(this.txtField3);
            this.grpCompanyInfoExtra.Controls.Add(this.txtField2);
            this.grpCompanyInfoExtra.Controls.Add(this.txtField1);
            this.grpCompanyInfoExtra.Location = new System.Drawing.Point(9, 303);
            this.grpCompanyInfoExtra.Name = "grpCompanyInfoExtra";
            this.grpCompanyInfoExtra.Size = new System.Drawing.Size(618, 304);
            this.grpCompanyInfoExtra.TabIndex = 1507;
            this.grpCompanyInfoExtra.TabStop = false;
            this.grpCompanyInfoExtra.Text = "Trường phụ";
            // 
            // txtField5
            // 
            this.txtField5.aaForeColor = System.Drawing.Color.Black;
            this.txtField5.aaMultiline = false;
            this.txtField5.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField5.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField5.BackColor = System.Drawing.Color.White;
            this.txtField5.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField5.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField5.Label = "Trường 5";
            this.txtField5.LabelHorizontal = true;
            this.txtField5.Location = new System.Drawing.Point(7, 234);
            this.txtField5.MaxLength = 0;
            this.txtField5.Name = "txtField5";
            this.txtField5.Size = new System.Drawing.Size(609, 51);
            this.txtField5.TabIndex = 4;
            // 
            // txtField4
            // 
            this.txtField4.aaForeColor = System.Drawing.Color.Black;
            this.txtField4.aaMultiline = false;
            this.txtField4.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField4.BackColor = System.Drawing.Color.White;
            this.txtField4.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField4.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField4.Label = "Trường 4";
            this.txtField4.LabelHorizontal = true;
            this.txtField4.Location = new System.Drawing.Point(7, 177);
            this.txtField4.MaxLength = 0;
            this.txtField4.Name = "txtField4";
            this.txtField4.Size = new System.Drawing.Size(609, 52);
            this.txtField4.TabIndex = 3;
            // 
            // txtField3
            // 
            this.txtField3.aaForeColor = System.Drawing.Color.Black;
            this.txtField3.aaMultiline = false;
            this.txtField3.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField3.BackColor = System.Drawing.Color.White;
            this.txtField3.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField3.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField3.Label = "Trường 3";
            this.txtField3.LabelHorizontal = true;
            this.txtField3.Location = new System.Drawing.Point(7, 122);
            this.txtField3.MaxLength = 0;
            this.txtField3.Name = "txtField3";
            this.txtField3.Size = new System.Drawing.Size(609, 49);
            this.txtField3.TabIndex = 2;
            // 
            // txtField2
            // 
            this.txtField2.aaForeColor = System.Drawing.Color.Black;
            this.txtField2.aaMultiline = false;
            this.txtField2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField2.BackColor = System.Drawing.Color.White;
            this.txtField2.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField2.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField2.Label = "Trường 2";
            this.txtField2.LabelHorizontal = true;
            this.txtField2.Location = new System.Drawing.Point(7, 66);
            this.txtField2.MaxLength = 0;
            this.txtField2.Name = "txtField2";
            this.txtField2.Size = new System.Drawing.Size(609, 51);
            this.txtField2.TabIndex = 1;
            // 
            // txtField1
            // 
            this.txtField1.aaForeColor = System.Drawing.Color.Black;
            this.txtField1.aaMultiline = false;
            this.txtField1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtField1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtField1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtField1.BackColor = System.Drawing.Color.White;
            this.txtField1.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtField1.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtField1.Label = "Trường 1";
            this.txtField1.LabelHorizontal = true;
            this.txtField1.Location = new System.Drawing.Point(7, 17);
            this.txtField1.MaxLength = 0;
            this.txtField1.Name = "txtField1";
            this.txtField1.Size = new System.Drawing.Size(609, 49);
            this.txtField1.TabIndex = 0;
            // 
            // grpCompanyInfo
            // 
            this.grpCompanyInfo.BackColor = System.Drawing.Color.White;
            this.grpCompanyInfo.Controls.Add(this.txtNguoiInPhieu);
            this.grpCompanyInfo.Controls.Add(this.txtThuQuy);
            this.grpCompanyInfo.Controls.Add(this.txtThuKho);
            this.grpCompanyInfo.Controls.Add(this.txtKeToanTruong);
            this.grpCompanyInfo.Controls.Add(this.txtGiamDoc);
            this.grpCompanyInfo.Location = new System.Drawing.Point(9, 8);
            this.grpCompanyInfo.Name = "grpCompanyInfo";
            this.grpCompanyInfo.Size = new System.Drawing.Size(618, 291);
            this.grpCompanyInfo.TabIndex = 1506;
            this.grpCompanyInfo.TabStop = false;
            this.grpCompanyInfo.Text = "Thiết lập in báo cáo";
            // 
            // txtNguoiInPhieu
            // 
            this.txtNguoiInPhieu.aaForeColor = System.Drawing.Color.Black;
            this.txtNguoiInPhieu.aaMultiline = false;
            this.txtNguoiInPhieu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiInPhieu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNguoiInPhieu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiInPhieu.BackColor = System.Drawing.Color.White;
            this.txtNguoiInPhieu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtNguoiInPhieu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNguoiInPhieu.Label = "Người lập phiếu (mặc định)";
            this.txtNguoiInPhieu.LabelHorizontal = true;
            this.txtNguoiInPhieu.Location = new System.Drawing.Point(12, 234);
            this.txtNguoiInPhieu.MaxLength = 0;
            this.txtNguoiInPhieu.Name = "txtNguoiInPhieu";
            this.txtNguoiInPhieu.Size = new System.Drawing.Size(600, 51);
            this.txtNguoiInPhieu.TabIndex = 4;
            // 
            // txtThuQuy
            // 
            this.txtThuQuy.aaForeColor = System.Drawing.Color.Black;
            this.txtThuQuy.aaMultiline = false;
            this.txtThuQuy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtThuQuy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtThuQuy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThuQuy.BackColor = System.Drawing.Color.White;
            this.txtThuQuy.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtThuQuy.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtThuQuy.Label = "Thủ quỹ";
            this.txtThuQuy.LabelHorizontal = true;
            this.txtThuQuy.Location = new System.Drawing.Point(11, 177);
            this.txtThuQuy.MaxLength = 0;
            this.txtThuQuy.Name = "txtThuQuy";
            this.txtThuQuy.Size = new System.Drawing.Size(600, 49);
            this.txtThuQuy.TabIndex = 3;
            // 
            // txtThuKho
            // 
            this.txtThuKho.aaForeColor = System.Drawing.Color.Black;
            this.txtThuKho.aaMultiline = false;
            this.txtThuKho.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtThuKho.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtThuKho.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThuKho.BackColor = System.Drawing.Color.White;
            this.txtThuKho.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtThuKho.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtThuKho.Label = "Thủ kho";
            this.txtThuKho.LabelHorizontal = true;
            this.txtThuKho.Location = new System.Drawing.Point(12, 122);
            this.txtThuKho.MaxLength = 0;
            this.txtThuKho.Name = "txtThuKho";
            this.txtThuKho.Size = new System.Drawing.Size(600, 49);
            this.txtThuKho.TabIndex = 2;
            // 
            // txtKeToanTruong
            // 
            this.txtKeToanTruong.aaForeColor = System.Drawing.Color.Black;
            this.txtKeToanTruong.aaMultiline = false;
            this.txtKeToanTruong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtKeToanTruong.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtKeToanTruong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtKeToanTruong.BackColor = System.Drawing.Color.White;
            this.txtKeToanTruong.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtKeToanTruong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtKeToanTruong.Label = "Kế toán trưởng";
            this.txtKeToanTruong.LabelHorizontal = true;
            this.txtKeToanTruong.Location = new System.Drawing.Point(12, 70);
            this.txtKeToanTruong.MaxLength = 0;
            this.txtKeToanTruong.Name = "txtKeToanTruong";
            this.txtKeToanTruong.Size = new System.Drawing.Size(600, 50);
            this.txtKeToanTruong.TabIndex = 1;
            // 
            // txtGiamDoc
            // 
            this.txtGiamDoc.aaForeColor = System.Drawing.Color.Black;
            this.txtGiamDoc.aaMultiline = false;
            this.txtGiamDoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGiamDoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtGiamDoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGiamDoc.BackColor = System.Drawing.Color.White;
            this.txtGiamDoc.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtGiamDoc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGiamDoc.Label = "Giám đốc";
            this.txtGiamDoc.LabelHorizontal = true;
            this.txtGiamDoc.Location = new System.Drawing.Point(12, 17);
            this.txtGiamDoc.MaxLength = 0;
            this.txtGiamDoc.Name = "txtGiamDoc";
            this.txtGiamDoc.Size = new System.Drawing.Size(600, 49);
            this.txtGiamDoc.TabIndex = 0;
            // 
            // grpSharedFolder
            // 
            this.grpSharedFolder.Controls.Add(this.btnSysReport);
            this.grpSharedFolder.Controls.Add(this.btnImageRoot);
            this.grpSharedFolder.Controls.Add(this.btnSharedBaoCaoRoot);
            this.grpSharedFolder.Controls.Add(this.btnSaveSharedFolder);
            this.grpSharedFolder.Controls.Add(this.lblImageRoot);
            this.grpSharedFolder.Controls.Add(this.txtImageRoot);
            this.grpSharedFolder.Controls.Add(this.lblBaoCaoRoot);
            this.grpSharedFolder.Controls.Add(this.txtBaoCaoRoot);
            this.grpSharedFolder.Location = new System.Drawing.Point(640, 8);
            this.grpSharedFolder.Name = "grpSharedFolder";
            this.grpSharedFolder.Size = new System.Drawing.Size(528, 175);
            this.grpSharedFolder.TabIndex = 1505;
            this.grpSharedFolder.TabStop = false;
            this.grpSharedFolder.Text = "Đường dẫn";
            // 
            // btnImageRoot
            // 
            this.btnImageRoot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImageRoot.BackColor = System.Drawing.Color.White;
            this.btnImageRoot.BorderRadius = 5;
            this.btnImageRoot.BorderSize = 1;
            this.btnImageRoot.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnImageRoot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImageRoot.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnImageRoot.ForeColor = System.Drawing.Color.Gray;
            this.btnImageRoot.IconChar = FontAwesome.Sharp.IconChar.FilePen;
            this.btnImageRoot.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImageRoot.IconSize = 22;
            this.btnImageRoot.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImageRoot.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnImageRoot.Location = new System.Drawing.Point(487, 98);
            this.btnImageRoot.Name = "btnImageRoot";
            this.btnImageRoot.Padding = new System.Windows.Forms.Padding(1);
            this.btnImageRoot.Size = new System.Drawing.Size(34, 27);
            this.btnImageRoot.TabIndex = 15;
            this.btnImageRoot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnImageRoot.UseVisualStyleBackColor = false;
            this.btnImageRoot.Click += new System.EventHandler(this.txtImageRoot_ButtonClick);
            // 
            // btnSharedBaoCaoRoot
            // 
            this.btnSharedBaoCaoRoot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSharedBaoCaoRoot.BackColor = System.Drawing.Color.White;
            this.btnSharedBaoCaoRoot.BorderRadius = 5;
            this.btnSharedBaoCaoRoot.BorderSize = 1;
            this.btnSharedBaoCaoRoot.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSharedBaoCaoRoot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSharedBaoCaoRoot.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSharedBaoCaoRoot.ForeColor = System.Drawing.Color.Gray;
            this.btnSharedBaoCaoRoot.IconChar = FontAwesome.Sharp.IconChar.FilePen;
            this.btnSharedBaoCaoRoot.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSharedBaoCaoRoot.IconSize = 22;
            this.btnSharedBaoCaoRoot.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSharedBaoCaoRoot.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnSharedBaoCaoRoot.Location = new System.Drawing.Point(487, 41);
            this.btnSharedBaoCaoRoot.Name = "btnSharedBaoCaoRoot";
            this.btnSharedBaoCaoRoot.Padding = new System.Windows.Forms.Padding(1);
            this.btnSharedBaoCaoRoot.Size = new System.Drawing.Size(34, 27);
            this.btnSharedBaoCaoRoot.TabIndex = 14;
            this.btnSharedBaoCaoRoot.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSharedBaoCaoRoot.UseVisualStyleBackColor = false;
            this.btnSharedBaoCaoRoot.Click += new System.EventHandler(this.txtSharedBaoCaoRoot_ButtonClick);
            // 
            // btnSaveSharedFolder
            // 
            this.btnSaveSharedFolder.BackColor = System.Drawing.Color.White;
            this.btnSaveSharedFolder.BorderRadius = 5;
            this.btnSaveSharedFolder.BorderSize = 1;
            this.btnSaveSharedFolder.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnSaveSharedFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveSharedFolder.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSaveSharedFolder.ForeColor = System.Drawing.Color.Gray;
            this.btnSaveSharedFolder.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnSaveSharedFolder.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSaveSharedFolder.IconSize = 22;
            this.btnSaveSharedFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSaveSharedFolder.Kind = FontAwesome.Sharp.ButtonKind.Save;
            this.btnSaveSharedFolder.Location = new System.Drawing.Point(16, 134);
            this.btnSaveSharedFolder.Name = "btnSaveSharedFolder";
            this.btnSaveSharedFolder.Padding = new System.Windows.Forms.Padding(1);
            this.btnSaveSharedFolder.Size = new System.Drawing.Size(77, 31);
            this.btnSaveSharedFolder.TabIndex = 13;
            this.btnSaveSharedFolder.Text = "Lưu";
            this.btnSaveSharedFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSaveSharedFolder.UseVisualStyleBackColor = false;
            this.btnSaveSharedFolder.Click += new System.EventHandler(this.btnSaveSharedFolder_Click);
            // 
            // lblImageRoot
            // 
            this.lblImageRoot.AutoSize = true;
            this.lblImageRoot.Location = new System.Drawing.Point(16, 80);
            this.lblImageRoot.Name = "lblImageRoot";
            this.lblImageRoot.Size = new System.Drawing.Size(59, 16);
            this.lblImageRoot.TabIndex = 12;
            this.lblImageRoot.Text = "Hình ảnh";
            // 
            // txtImageRoot
            // 
            this.txtImageRoot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtImageRoot.CustomButton.Image = null;
            this.txtImageRoot.CustomButton.Location = new System.Drawing.Point(446, 1);
            this.txtImageRoot.CustomButton.Name = "";
            this.txtImageRoot.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtImageRoot.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtImageRoot.CustomButton.TabIndex = 1;
            this.txtImageRoot.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtImageRoot.CustomButton.UseSelectable = true;
            this.txtImageRoot.CustomButton.Visible = false;
            this.txtImageRoot.Lines = new string[0];
            this.txtImageRoot.Location = new System.Drawing.Point(17, 101);
            this.txtImageRoot.MaxLength = 32767;
            this.txtImageRoot.Name = "txtImageRoot";
            this.txtImageRoot.PasswordChar = '\0';
            this.txtImageRoot.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtImageRoot.SelectedText = "";
            this.txtImageRoot.SelectionLength = 0;
            this.txtImageRoot.SelectionStart = 0;
            this.txtImageRoot.ShortcutsEnabled = true;
            this.txtImageRoot.Size = new System.Drawing.Size(468, 23);
            this.txtImageRoot.TabIndex = 11;
            this.txtImageRoot.UseSelectable = true;
            this.txtImageRoot.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtImageRoot.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtImageRoot.Click += new System.EventHandler(this.txtImageRoot_ButtonClick);
            // 
            // lblBaoCaoRoot
            // 
            this.lblBaoCaoRoot.AutoSize = true;
            this.lblBaoCaoRoot.Location = new System.Drawing.Point(16, 25);
            this.lblBaoCaoRoot.Name = "lblBaoCaoRoot";
            this.lblBaoCaoRoot.Size = new System.Drawing.Size(58, 16);
            this.lblBaoCaoRoot.TabIndex = 10;
            this.lblBaoCaoRoot.Text = "Báo cáo";
            // 
            // txtBaoCaoRoot
            // 
            this.txtBaoCaoRoot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBaoCaoRoot.CustomButton.Image = null;
            this.txtBaoCaoRoot.CustomButton.Location = new System.Drawing.Point(448, 1);
            this.txtBaoCaoRoot.CustomButton.Name = "";
            this.txtBaoCaoRoot.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtBaoCaoRoot.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtBaoCaoRoot.CustomButton.TabIndex = 1;
            this.txtBaoCaoRoot.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtBaoCaoRoot.CustomButton.UseSelectable = true;
            this.txtBaoCaoRoot.CustomButton.Visible = false;
            this.txtBaoCaoRoot.Lines = new string[0];
            this.txtBaoCaoRoot.Location = new System.Drawing.Point(17, 45);
            this.txtBaoCaoRoot.MaxLength = 32767;
            this.txtBaoCaoRoot.Name = "txtBaoCaoRoot";
            this.txtBaoCaoRoot.PasswordChar = '\0';
            this.txtBaoCaoRoot.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtBaoCaoRoot.SelectedText = "";
            this.txtBaoCaoRoot.SelectionLength = 0;
            this.txtBaoCaoRoot.SelectionStart = 0;
            this.txtBaoCaoRoot.ShortcutsEnabled = true;
            this.txtBaoCaoRoot.Size = new System.Drawing.Size(470, 23);
            this.txtBaoCaoRoot.TabIndex = 0;
            this.txtBaoCaoRoot.UseSelectable = true;
            this.txtBaoCaoRoot.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtBaoCaoRoot.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            this.txtBaoCaoRoot.Click += new System.EventHandler(this.txtSharedBaoCaoRoot_ButtonClick);
            // 
            // btnF4
            // 
            this.btnF4.BackColor = System.Drawing.Color.White;
            this.btnF4.BorderRadius = 5;
            this.btnF4.BorderSize = 1;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnF4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnF4.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnF4.ForeColor = System.Drawing.Color.Gray;
            this.btnF4.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnF4.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnF4.IconSize = 22;
            this.btnF4.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnF4.Kind = FontAwesome.Sharp.ButtonKind.Save;
            this.btnF4.Location = new System.Drawing.Point(541, 610);
            this.btnF4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 1);
            this.btnF4.Name = "btnF4";
            this.btnF4.Padding = new System.Windows.Forms.Padding(1);
            this.btnF4.Size = new System.Drawing.Size(79, 34);
            this.btnF4.TabIndex = 1510;
            this.btnF4.Text = "Lưu";
            this.btnF4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnF4.UseVisualStyleBackColor = false;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnOpenFileZalo
            // 
            this.btnOpenFileZalo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenFileZalo.BackColor = System.Drawing.Color.White;
            this.btnOpenFileZalo.BorderRadius = 5;
            this.btnOpenFileZalo.BorderSize = 1;
            this.btnOpenFileZalo.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnOpenFileZalo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFileZalo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpenFileZalo.ForeColor = System.Drawing.Color.Gray;
            this.btnOpenFileZalo.IconChar = FontAwesome.Sharp.IconChar.FilePen;
            this.btnOpenFileZalo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnOpenFileZalo.IconSize = 22;
            this.btnOpenFileZalo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpenFileZalo.Kind = FontAwesome.Sharp.ButtonKind.Normal;
            this.btnOpenFileZalo.Location = new System.Drawing.Point(1126, 208);
            this.btnOpenFileZalo.Name = "btnOpenFileZalo";
            this.btnOpenFileZalo.Padding = new System.Windows.Forms.Padding(1);
            this.btnOpenFileZalo.Size = new System.Drawing.Size(34, 27);
            this.btnOpenFileZalo.TabIndex = 1513;
            this.btnOpenFileZalo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnOpenFileZalo.UseVisualStyleBackColor = false;
            this.btnOpenFileZalo.Click += new System.EventHandler(this.btnOpenFileZalo_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(655, 190);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(169, 16);
            this.label1.TabIndex = 1512;
            this.label1.Text = "Đường dẫn ZALO để gửi file";
            // 
            // txtFileZalo
            // 
            this.txtFileZalo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFileZalo.CustomButton.Image = null;
            this.txtFileZalo.CustomButton.Location = new System.Drawing.Point(446, 1);
            this.txtFileZalo.CustomButton.Name = "";
            this.txtFileZalo.CustomButton.Size = new System.Drawing.Size(21, 21);
            this.txtFileZalo.CustomButton.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtFileZalo.CustomButton.TabIndex = 1;
            this.txtFileZalo.CustomButton.Theme = MetroFramework.MetroThemeStyle.Light;
            this.txtFileZalo.CustomButton.UseSelectable = true;
            this.txtFileZalo.CustomButton.Visible = false;
            this.txtFileZalo.Lines = new string[0];
            this.txtFileZalo.Location = new System.Drawing.Point(656, 211);
            this.txtFileZalo.MaxLength = 32767;
            this.txtFileZalo.Name = "txtFileZalo";
            this.txtFileZalo.PasswordChar = '\0';
            this.txtFileZalo.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtFileZalo.SelectedText = "";
            this.txtFileZalo.SelectionLength = 0;
            this.txtFileZalo.SelectionStart = 0;
            this.txtFileZalo.ShortcutsEnabled = true;
            this.txtFileZalo.Size = new System.Drawing.Size(468, 23);
            this.txtFileZalo.TabIndex = 1511;
            this.txtFileZalo.UseSelectable = true;
            this.txtFileZalo.WaterMarkColor = System.Drawing.Color.FromArgb(((int)(((byte)(109)))), ((int)(((byte)(109)))), ((int)(((byte)(109)))));
            this.txtFileZalo.WaterMarkFont = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Pixel);
            // 
            // PanelPrintReportSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnOpenFileZalo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtFileZalo);
            this.Controls.Add(this.btnF4);
            this.Controls.Add(this.btnChonLogo);
            this.Controls.Add(this.picLogoR);
            this.Controls.Add(this.grpCompanyInfoExtra);
            this.Controls.Add(this.grpCompanyInfo);
            this.Controls.Add(this.grpSharedFolder);
            this.Name = "PanelPrintReportSetting";
            this.Size = new System.Drawing.Size(1171, 659);
            this.Load += new System.EventHandler(this.AppReportSetting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picLogoR)).EndInit();
            this.grpCompanyInfoExtra.ResumeLayout(false);
            this.grpCompanyInfo.ResumeLayout(false);
            this.grpSharedFolder.ResumeLayout(false);
            this.grpSharedFolder.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private FontAwesome.Sharp.NormalButton btnSysReport;
        private MetroFramework.Controls.MetroLink btnChonLogo;
        private System.Windows.Forms.PictureBox picLogoR;
        private System.Windows.Forms.GroupBox grpCompanyInfoExtra;
        private PrineVo.SydaraTextBox txtField5;
        private PrineVo.SydaraTextBox txtField4;
        private PrineVo.SydaraTextBox txtField3;
        private PrineVo.SydaraTextBox txtField2;
        private PrineVo.SydaraTextBox txtField1;
        private System.Windows.Forms.GroupBox grpCompanyInfo;
        private PrineVo.SydaraTextBox txtNguoiInPhieu;
        private PrineVo.SydaraTextBox txtThuQuy;
        private PrineVo.SydaraTextBox txtThuKho;
        private PrineVo.SydaraTextBox txtKeToanTruong;
        private PrineVo.SydaraTextBox txtGiamDoc;
        private System.Windows.Forms.GroupBox grpSharedFolder;
        private FontAwesome.Sharp.NormalButton btnImageRoot;
        private FontAwesome.Sharp.NormalButton btnSharedBaoCaoRoot;
        private FontAwesome.Sharp.NormalButton btnSaveSharedFolder;
        private System.Windows.Forms.Label lblImageRoot;
        private MetroFramework.Controls.MetroTextBox txtImageRoot;
        private System.Windows.Forms.Label lblBaoCaoRoot;
        private MetroFramework.Controls.MetroTextBox txtBaoCaoRoot;
        private FontAwesome.Sharp.NormalButton btnF4;
        private FontAwesome.Sharp.NormalButton btnOpenFileZalo;
        private System.Windows.Forms.Label label1;
        private MetroFramework.Controls.MetroTextBox txtFileZalo;
    }
}

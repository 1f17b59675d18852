namespace RalnoDex.AutoEmailReport
{
    partial class FrmEmailReportConfig
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox grpEmailConfig;
        private System.Windows.Forms.NumericUpDown numEmailPort;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton radEmailProtocolTLS;
        private System.Windows.Forms.RadioButton radEmailProtocolSSL;
        private System.Windows.Forms.RadioButton radEmailProtocolNone;
        private global::PrineVo.TextEditor txtEmailPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblPasswordHint;
        private System.Windows.Forms.GroupBox grpEmailContent;
        private System.Windows.Forms.Label lblReportsTitle;
        private System.Windows.Forms.CheckBox chkBanHang;
        private System.Windows.Forms.CheckBox chkTonKho;
        private System.Windows.Forms.CheckBox chkThuChi;
        private System.Windows.Forms.CheckBox chkDoanhThu;
        private System.Windows.Forms.CheckBox chkBaoCaoGiaoHang;
        private global::PrineVo.TextEditor txtBody;
        private global::PrineVo.TextEditor txtSubject;
        private System.Windows.Forms.GroupBox grpSchedule;
        private System.Windows.Forms.DateTimePicker dtpCron;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox chkShowPassword;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox chkEnable;
        protected FontAwesome.Sharp.NormalButton btnTest;
        private PrineVo.TextEditor txtSendTo;
        private PrineVo.TextEditor txtSendCC;
        private PrineVo.TextEditor txtEmailHost;
        private PrineVo.TextEditor txtEmailFromAddress;
        private PrineVo.TextEditor txtEmailFromName;
        private PrineVo.TextEditor txtEmailUsername;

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
            this.grpEmailConfig = new System.Windows.Forms.GroupBox();
            this.btnTest = new FontAwesome.Sharp.NormalButton();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.lblPasswordHint = new System.Windows.Forms.Label();
            this.chkShowPassword = new System.Windows.Forms.CheckBox();
            this.txtEmailPassword = new PrineVo.TextEditor();
            this.txtEmailUsername = new PrineVo.TextEditor();
            this.txtEmailFromName = new PrineVo.TextEditor();
            this.txtEmailFromAddress = new PrineVo.TextEditor();
            this.radEmailProtocolTLS = new System.Windows.Forms.RadioButton();
            this.radEmailProtocolSSL = new System.Windows.Forms.RadioButton();
            this.radEmailProtocolNone = new System.Windows.Forms.RadioButton();
            this.label6 = new System.Windows.Forms.Label();
            this.numEmailPort = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.txtEmailHost = new PrineVo.TextEditor();
            this.grpSchedule = new System.Windows.Forms.GroupBox();
            this.txtSendCC = new PrineVo.TextEditor();
            this.txtSendTo = new PrineVo.TextEditor();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.dtpCron = new System.Windows.Forms.DateTimePicker();
            this.label12 = new System.Windows.Forms.Label();
            this.grpEmailContent = new System.Windows.Forms.GroupBox();
            this.lblReportsTitle = new System.Windows.Forms.Label();
            this.chkBaoCaoGiaoHang = new System.Windows.Forms.CheckBox();
            this.chkDoanhThu = new System.Windows.Forms.CheckBox();
            this.chkThuChi = new System.Windows.Forms.CheckBox();
            this.chkTonKho = new System.Windows.Forms.CheckBox();
            this.chkBanHang = new System.Windows.Forms.CheckBox();
            this.txtBody = new PrineVo.TextEditor();
            this.txtSubject = new PrineVo.TextEditor();
            this.grpEmailConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEmailPort)).BeginInit();
            this.grpSchedule.SuspendLayout();
            this.grpEmailContent.SuspendLayout();
            this.SuspendLayout();
            
            // grpEmailConfig
            this.grpEmailConfig.Controls.Add(this.btnTest);
            this.grpEmailConfig.Controls.Add(this.linkLabel1);
            this.grpEmailConfig.Controls.Add(this.lblPasswordHint);
            this.grpEmailConfig.Controls.Add(this.chkShowPassword);
            this.grpEmailConfig.Controls.Add(this.txtEmailPassword);
            this.grpEmailConfig.Controls.Add(this.txtEmailUsername);
            this.grpEmailConfig.Controls.Add(this.txtEmailFromName);
            this.grpEmailConfig.Controls.Add(this.txtEmailFromAddress);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolTLS);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolSSL);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolNone);
            this.grpEmailConfig.Controls.Add(this.label6);
            this.grpEmailConfig.Controls.Add(this.numEmailPort);
            this.grpEmailConfig.Controls.Add(this.label2);
            this.grpEmailConfig.Controls.Add(this.txtEmailHost);
            this.grpEmailConfig.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpEmailConfig.Location = new System.Drawing.Point(15, 52);
            this.grpEmailConfig.Name = "grpEmailConfig";
            this.grpEmailConfig.Size = new System.Drawing.Size(430, 493);
            this.grpEmailConfig.TabIndex = 0;
            this.grpEmailConfig.TabStop = false;
            this.grpEmailConfig.Text = "Cấu hình tài khoản gửi email (SMTP)";
            // 
            // btnTest
            // 
            this.btnTest.BackColor = System.Drawing.Color.White;
            this.btnTest.BorderRadius = 4;
            this.btnTest.BorderSize = 1;
            this.btnTest.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTest.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnTest.IconChar = FontAwesome.Sharp.IconChar.PaperPlane;
            this.btnTest.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTest.IconSize = 18;
            this.btnTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTest.Kind = FontAwesome.Sharp.ButtonKind.Info;
            this.btnTest.Location = new System.Drawing.Point(14, 435);
            this.btnTest.Name = "btnTest";
            this.btnTest.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnTest.Size = new System.Drawing.Size(175, 40);
            this.btnTest.TabIndex = 14;
            this.btnTest.Text = "Kiểm tra gửi mail";
            this.btnTest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTest.UseVisualStyleBackColor = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel1.Location = new System.Drawing.Point(14, 380);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(402, 24);
            this.linkLabel1.TabIndex = 13;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "👉 Tạo Mật khẩu ứng dụng Google (App Password)...";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // lblPasswordHint
            // 
            this.lblPasswordHint.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPasswordHint.ForeColor = System.Drawing.Color.DimGray;
            this.lblPasswordHint.Location = new System.Drawing.Point(14, 332);
            this.lblPasswordHint.Name = "lblPasswordHint";
            this.lblPasswordHint.Size = new System.Drawing.Size(402, 42);
            this.lblPasswordHint.TabIndex = 12;
            this.lblPasswordHint.Text = "Lưu ý đối với Gmail: Bật Xác minh 2 bước trên tài khoản Google và tạo Mật khẩu ứng dụng (App Password 16 ký tự) để sử dụng.";
            // 
            // chkShowPassword
            // 
            this.chkShowPassword.AutoSize = true;
            this.chkShowPassword.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowPassword.Location = new System.Drawing.Point(355, 296);
            this.chkShowPassword.Name = "chkShowPassword";
            this.chkShowPassword.Size = new System.Drawing.Size(54, 21);
            this.chkShowPassword.TabIndex = 11;
            this.chkShowPassword.Text = "Hiện";
            this.chkShowPassword.UseVisualStyleBackColor = true;
            this.chkShowPassword.CheckedChanged += new System.EventHandler(this.chkShowPassword_CheckedChanged);
            // 
            // txtEmailPassword
            // 
            this.txtEmailPassword.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtEmailPassword.aaMultiline = false;
            this.txtEmailPassword.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEmailPassword.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtEmailPassword.BackColor = System.Drawing.Color.White;
            this.txtEmailPassword.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmailPassword.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmailPassword.Label = "Mật khẩu ứng dụng";
            this.txtEmailPassword.LabelHorizontal = true;
            this.txtEmailPassword.Location = new System.Drawing.Point(14, 276);
            this.txtEmailPassword.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailPassword.MaxLength = 0;
            this.txtEmailPassword.Name = "txtEmailPassword";
            this.txtEmailPassword.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailPassword.PasswordChar = '*';
            this.txtEmailPassword.Size = new System.Drawing.Size(335, 48);
            this.txtEmailPassword.TabIndex = 10;
            this.txtEmailPassword.Tag = "n";
            // 
            // txtEmailUsername
            // 
            this.txtEmailUsername.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtEmailUsername.aaMultiline = false;
            this.txtEmailUsername.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEmailUsername.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtEmailUsername.BackColor = System.Drawing.Color.White;
            this.txtEmailUsername.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmailUsername.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmailUsername.Label = "Tên đăng nhập (Username)";
            this.txtEmailUsername.LabelHorizontal = true;
            this.txtEmailUsername.Location = new System.Drawing.Point(14, 222);
            this.txtEmailUsername.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailUsername.MaxLength = 0;
            this.txtEmailUsername.Name = "txtEmailUsername";
            this.txtEmailUsername.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailUsername.PasswordChar = '\0';
            this.txtEmailUsername.Size = new System.Drawing.Size(402, 48);
            this.txtEmailUsername.TabIndex = 9;
            this.txtEmailUsername.Tag = "n";
            // 
            // txtEmailFromName
            // 
            this.txtEmailFromName.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtEmailFromName.aaMultiline = false;
            this.txtEmailFromName.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEmailFromName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtEmailFromName.BackColor = System.Drawing.Color.White;
            this.txtEmailFromName.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmailFromName.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmailFromName.Label = "Tên hiển thị người gửi";
            this.txtEmailFromName.LabelHorizontal = true;
            this.txtEmailFromName.Location = new System.Drawing.Point(14, 168);
            this.txtEmailFromName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailFromName.MaxLength = 0;
            this.txtEmailFromName.Name = "txtEmailFromName";
            this.txtEmailFromName.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailFromName.PasswordChar = '\0';
            this.txtEmailFromName.Size = new System.Drawing.Size(402, 48);
            this.txtEmailFromName.TabIndex = 8;
            this.txtEmailFromName.Tag = "n";
            // 
            // txtEmailFromAddress
            // 
            this.txtEmailFromAddress.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtEmailFromAddress.aaMultiline = false;
            this.txtEmailFromAddress.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEmailFromAddress.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtEmailFromAddress.BackColor = System.Drawing.Color.White;
            this.txtEmailFromAddress.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmailFromAddress.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmailFromAddress.Label = "Gửi từ email";
            this.txtEmailFromAddress.LabelHorizontal = true;
            this.txtEmailFromAddress.Location = new System.Drawing.Point(14, 114);
            this.txtEmailFromAddress.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailFromAddress.MaxLength = 0;
            this.txtEmailFromAddress.Name = "txtEmailFromAddress";
            this.txtEmailFromAddress.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailFromAddress.PasswordChar = '\0';
            this.txtEmailFromAddress.Size = new System.Drawing.Size(402, 48);
            this.txtEmailFromAddress.TabIndex = 7;
            this.txtEmailFromAddress.Tag = "n";
            this.txtEmailFromAddress.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtEmailFromAddress_TextChanged);
            // 
            // radEmailProtocolTLS
            // 
            this.radEmailProtocolTLS.AutoSize = true;
            this.radEmailProtocolTLS.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radEmailProtocolTLS.Location = new System.Drawing.Point(268, 82);
            this.radEmailProtocolTLS.Name = "radEmailProtocolTLS";
            this.radEmailProtocolTLS.Size = new System.Drawing.Size(47, 21);
            this.radEmailProtocolTLS.TabIndex = 5;
            this.radEmailProtocolTLS.Text = "TLS";
            this.radEmailProtocolTLS.UseVisualStyleBackColor = true;
            // 
            // radEmailProtocolSSL
            // 
            this.radEmailProtocolSSL.AutoSize = true;
            this.radEmailProtocolSSL.Checked = true;
            this.radEmailProtocolSSL.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radEmailProtocolSSL.Location = new System.Drawing.Point(208, 82);
            this.radEmailProtocolSSL.Name = "radEmailProtocolSSL";
            this.radEmailProtocolSSL.Size = new System.Drawing.Size(48, 21);
            this.radEmailProtocolSSL.TabIndex = 4;
            this.radEmailProtocolSSL.TabStop = true;
            this.radEmailProtocolSSL.Text = "SSL";
            this.radEmailProtocolSSL.UseVisualStyleBackColor = true;
            // 
            // radEmailProtocolNone
            // 
            this.radEmailProtocolNone.AutoSize = true;
            this.radEmailProtocolNone.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radEmailProtocolNone.Location = new System.Drawing.Point(328, 82);
            this.radEmailProtocolNone.Name = "radEmailProtocolNone";
            this.radEmailProtocolNone.Size = new System.Drawing.Size(58, 21);
            this.radEmailProtocolNone.TabIndex = 6;
            this.radEmailProtocolNone.Text = "None";
            this.radEmailProtocolNone.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(145, 83);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(59, 17);
            this.label6.TabIndex = 3;
            this.label6.Text = "Bảo mật:";
            // 
            // numEmailPort
            // 
            this.numEmailPort.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numEmailPort.Location = new System.Drawing.Point(60, 81);
            this.numEmailPort.Maximum = new decimal(new int[] {
            65536,
            0,
            0,
            0});
            this.numEmailPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numEmailPort.Name = "numEmailPort";
            this.numEmailPort.Size = new System.Drawing.Size(68, 24);
            this.numEmailPort.TabIndex = 2;
            this.numEmailPort.Value = new decimal(new int[] {
            587,
            0,
            0,
            0});
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(14, 83);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "Cổng:";
            // 
            // txtEmailHost
            // 
            this.txtEmailHost.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtEmailHost.aaMultiline = false;
            this.txtEmailHost.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtEmailHost.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtEmailHost.BackColor = System.Drawing.Color.White;
            this.txtEmailHost.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtEmailHost.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtEmailHost.Label = "Máy chủ SMTP (Host)";
            this.txtEmailHost.LabelHorizontal = true;
            this.txtEmailHost.Location = new System.Drawing.Point(14, 25);
            this.txtEmailHost.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailHost.MaxLength = 0;
            this.txtEmailHost.Name = "txtEmailHost";
            this.txtEmailHost.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailHost.PasswordChar = '\0';
            this.txtEmailHost.Size = new System.Drawing.Size(402, 48);
            this.txtEmailHost.TabIndex = 0;
            this.txtEmailHost.Tag = "n";
            // 
            // grpSchedule
            // 
            this.grpSchedule.Controls.Add(this.txtSendCC);
            this.grpSchedule.Controls.Add(this.txtSendTo);
            this.grpSchedule.Controls.Add(this.chkEnable);
            this.grpSchedule.Controls.Add(this.dtpCron);
            this.grpSchedule.Controls.Add(this.label12);
            this.grpSchedule.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpSchedule.Location = new System.Drawing.Point(460, 52);
            this.grpSchedule.Name = "grpSchedule";
            this.grpSchedule.Size = new System.Drawing.Size(455, 202);
            this.grpSchedule.TabIndex = 1;
            this.grpSchedule.TabStop = false;
            this.grpSchedule.Text = "Lịch gửi & Người nhận";
            // 
            // txtSendCC
            // 
            this.txtSendCC.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSendCC.aaMultiline = false;
            this.txtSendCC.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSendCC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSendCC.BackColor = System.Drawing.Color.White;
            this.txtSendCC.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSendCC.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSendCC.Label = "CC (Đồng kính gửi, cách nhau bởi dấu phẩy)";
            this.txtSendCC.LabelHorizontal = true;
            this.txtSendCC.Location = new System.Drawing.Point(12, 142);
            this.txtSendCC.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtSendCC.MaxLength = 0;
            this.txtSendCC.Name = "txtSendCC";
            this.txtSendCC.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtSendCC.PasswordChar = '\0';
            this.txtSendCC.Size = new System.Drawing.Size(431, 48);
            this.txtSendCC.TabIndex = 4;
            this.txtSendCC.Tag = "n";
            // 
            // txtSendTo
            // 
            this.txtSendTo.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSendTo.aaMultiline = false;
            this.txtSendTo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSendTo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSendTo.BackColor = System.Drawing.Color.White;
            this.txtSendTo.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSendTo.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSendTo.Label = "Gửi tới (Email nhận, cách nhau bởi dấu phẩy)";
            this.txtSendTo.LabelHorizontal = true;
            this.txtSendTo.Location = new System.Drawing.Point(12, 88);
            this.txtSendTo.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtSendTo.MaxLength = 0;
            this.txtSendTo.Name = "txtSendTo";
            this.txtSendTo.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtSendTo.PasswordChar = '\0';
            this.txtSendTo.Size = new System.Drawing.Size(431, 48);
            this.txtSendTo.TabIndex = 3;
            this.txtSendTo.Tag = "n";
            // 
            // chkEnable
            // 
            this.chkEnable.AutoSize = true;
            this.chkEnable.Checked = true;
            this.chkEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnable.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkEnable.Location = new System.Drawing.Point(16, 25);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(280, 21);
            this.chkEnable.TabIndex = 0;
            this.chkEnable.Text = "Kích hoạt tự động gửi báo cáo cuối ngày";
            this.chkEnable.UseVisualStyleBackColor = true;
            // 
            // dtpCron
            // 
            this.dtpCron.CustomFormat = "HH:mm";
            this.dtpCron.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpCron.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpCron.Location = new System.Drawing.Point(175, 53);
            this.dtpCron.Name = "dtpCron";
            this.dtpCron.ShowUpDown = true;
            this.dtpCron.Size = new System.Drawing.Size(85, 24);
            this.dtpCron.TabIndex = 2;
            // 
            // label12
            // 
            this.label12.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label12.Location = new System.Drawing.Point(16, 56);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(155, 22);
            this.label12.TabIndex = 1;
            this.label12.Text = "Giờ gửi email hàng ngày:";
            // 
            // grpEmailContent
            // 
            this.grpEmailContent.Controls.Add(this.lblReportsTitle);
            this.grpEmailContent.Controls.Add(this.chkBaoCaoGiaoHang);
            this.grpEmailContent.Controls.Add(this.chkDoanhThu);
            this.grpEmailContent.Controls.Add(this.chkThuChi);
            this.grpEmailContent.Controls.Add(this.chkTonKho);
            this.grpEmailContent.Controls.Add(this.chkBanHang);
            this.grpEmailContent.Controls.Add(this.txtBody);
            this.grpEmailContent.Controls.Add(this.txtSubject);
            this.grpEmailContent.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpEmailContent.Location = new System.Drawing.Point(460, 262);
            this.grpEmailContent.Name = "grpEmailContent";
            this.grpEmailContent.Size = new System.Drawing.Size(455, 283);
            this.grpEmailContent.TabIndex = 2;
            this.grpEmailContent.TabStop = false;
            this.grpEmailContent.Text = "Nội dung email & Báo cáo đính kèm";
            // 
            // lblReportsTitle
            // 
            this.lblReportsTitle.AutoSize = true;
            this.lblReportsTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 9.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblReportsTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblReportsTitle.Location = new System.Drawing.Point(14, 172);
            this.lblReportsTitle.Name = "lblReportsTitle";
            this.lblReportsTitle.Size = new System.Drawing.Size(199, 17);
            this.lblReportsTitle.TabIndex = 2;
            this.lblReportsTitle.Text = "Chọn loại báo cáo gửi đính kèm:";
            // 
            // chkBaoCaoGiaoHang
            // 
            this.chkBaoCaoGiaoHang.AutoSize = true;
            this.chkBaoCaoGiaoHang.Checked = true;
            this.chkBaoCaoGiaoHang.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBaoCaoGiaoHang.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBaoCaoGiaoHang.Location = new System.Drawing.Point(160, 236);
            this.chkBaoCaoGiaoHang.Name = "chkBaoCaoGiaoHang";
            this.chkBaoCaoGiaoHang.Size = new System.Drawing.Size(83, 21);
            this.chkBaoCaoGiaoHang.TabIndex = 7;
            this.chkBaoCaoGiaoHang.Text = "Giao hàng";
            this.chkBaoCaoGiaoHang.UseVisualStyleBackColor = true;
            // 
            // chkDoanhThu
            // 
            this.chkDoanhThu.AutoSize = true;
            this.chkDoanhThu.Checked = true;
            this.chkDoanhThu.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDoanhThu.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkDoanhThu.Location = new System.Drawing.Point(305, 202);
            this.chkDoanhThu.Name = "chkDoanhThu";
            this.chkDoanhThu.Size = new System.Drawing.Size(87, 21);
            this.chkDoanhThu.TabIndex = 5;
            this.chkDoanhThu.Text = "Doanh thu";
            this.chkDoanhThu.UseVisualStyleBackColor = true;
            // 
            // chkThuChi
            // 
            this.chkThuChi.AutoSize = true;
            this.chkThuChi.Checked = true;
            this.chkThuChi.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkThuChi.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkThuChi.Location = new System.Drawing.Point(16, 236);
            this.chkThuChi.Name = "chkThuChi";
            this.chkThuChi.Size = new System.Drawing.Size(71, 21);
            this.chkThuChi.TabIndex = 6;
            this.chkThuChi.Text = "Thu chi";
            this.chkThuChi.UseVisualStyleBackColor = true;
            // 
            // chkTonKho
            // 
            this.chkTonKho.AutoSize = true;
            this.chkTonKho.Checked = true;
            this.chkTonKho.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTonKho.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkTonKho.Location = new System.Drawing.Point(160, 202);
            this.chkTonKho.Name = "chkTonKho";
            this.chkTonKho.Size = new System.Drawing.Size(74, 21);
            this.chkTonKho.TabIndex = 4;
            this.chkTonKho.Text = "Tồn kho";
            this.chkTonKho.UseVisualStyleBackColor = true;
            // 
            // chkBanHang
            // 
            this.chkBanHang.AutoSize = true;
            this.chkBanHang.Checked = true;
            this.chkBanHang.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBanHang.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkBanHang.Location = new System.Drawing.Point(16, 202);
            this.chkBanHang.Name = "chkBanHang";
            this.chkBanHang.Size = new System.Drawing.Size(81, 21);
            this.chkBanHang.TabIndex = 3;
            this.chkBanHang.Text = "Bán hàng";
            this.chkBanHang.UseVisualStyleBackColor = true;
            // 
            // txtBody
            // 
            this.txtBody.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtBody.aaMultiline = true;
            this.txtBody.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtBody.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtBody.BackColor = System.Drawing.Color.White;
            this.txtBody.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtBody.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBody.Label = "Nội dung email (dùng {0} cho ngày)";
            this.txtBody.LabelHorizontal = true;
            this.txtBody.Location = new System.Drawing.Point(12, 78);
            this.txtBody.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtBody.MaxLength = 0;
            this.txtBody.Name = "txtBody";
            this.txtBody.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtBody.PasswordChar = '\0';
            this.txtBody.Size = new System.Drawing.Size(431, 85);
            this.txtBody.TabIndex = 1;
            this.txtBody.Tag = "n";
            // 
            // txtSubject
            // 
            this.txtSubject.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSubject.aaMultiline = false;
            this.txtSubject.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSubject.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSubject.BackColor = System.Drawing.Color.White;
            this.txtSubject.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSubject.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSubject.Label = "Tiêu đề email";
            this.txtSubject.LabelHorizontal = true;
            this.txtSubject.Location = new System.Drawing.Point(12, 24);
            this.txtSubject.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtSubject.MaxLength = 0;
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtSubject.PasswordChar = '\0';
            this.txtSubject.Size = new System.Drawing.Size(431, 48);
            this.txtSubject.TabIndex = 0;
            this.txtSubject.Tag = "n";
            // 
            // FrmEmailReportConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(930, 560);
            this.Controls.Add(this.grpEmailContent);
            this.Controls.Add(this.grpSchedule);
            this.Controls.Add(this.grpEmailConfig);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmEmailReportConfig";
            this.Padding = new System.Windows.Forms.Padding(12, 50, 12, 12);
            this.Resizable = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cấu Hình Gửi Mail Báo Cáo";
            this.Load += new System.EventHandler(this.FrmEmailConfig_Load);
            this.grpEmailConfig.ResumeLayout(false);
            this.grpEmailConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEmailPort)).EndInit();
            this.grpSchedule.ResumeLayout(false);
            this.grpSchedule.PerformLayout();
            this.grpEmailContent.ResumeLayout(false);
            this.grpEmailContent.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

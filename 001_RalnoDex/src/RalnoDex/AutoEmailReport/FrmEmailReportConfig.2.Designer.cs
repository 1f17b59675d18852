namespace RalnoDex.AutoEmailReport
{
    partial class FrmEmailReportConfig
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
            this.grpEmailConfig = new System.Windows.Forms.GroupBox();
            this.txtEmailUsername = new PrineVo.TextEditor();
            this.txtEmailFromName = new PrineVo.TextEditor();
            this.txtEmailFromAddress = new PrineVo.TextEditor();
            this.txtEmailHost = new PrineVo.TextEditor();
            this.numEmailPort = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.chkShowPassword = new System.Windows.Forms.CheckBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.radEmailProtocolTLS = new System.Windows.Forms.RadioButton();
            this.radEmailProtocolSSL = new System.Windows.Forms.RadioButton();
            this.radEmailProtocolNone = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.txtEmailPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkBaoCaoGiaoHang = new System.Windows.Forms.CheckBox();
            this.chkDoanhThu = new System.Windows.Forms.CheckBox();
            this.chkThuChi = new System.Windows.Forms.CheckBox();
            this.chkTonKho = new System.Windows.Forms.CheckBox();
            this.chkBanHang = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.txtBody = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtSubject = new System.Windows.Forms.TextBox();
            this.dtpCron = new System.Windows.Forms.DateTimePicker();
            this.label12 = new System.Windows.Forms.Label();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btnTest = new FontAwesome.Sharp.NormalButton();
            this.txtSendTo = new PrineVo.TextEditor();
            this.txtSendCC = new PrineVo.TextEditor();
            this.grpEmailConfig.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEmailPort)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpEmailConfig
            // 
            this.grpEmailConfig.Controls.Add(this.txtEmailUsername);
            this.grpEmailConfig.Controls.Add(this.txtEmailFromName);
            this.grpEmailConfig.Controls.Add(this.txtEmailFromAddress);
            this.grpEmailConfig.Controls.Add(this.txtEmailHost);
            this.grpEmailConfig.Controls.Add(this.numEmailPort);
            this.grpEmailConfig.Controls.Add(this.label6);
            this.grpEmailConfig.Controls.Add(this.chkShowPassword);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolTLS);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolSSL);
            this.grpEmailConfig.Controls.Add(this.radEmailProtocolNone);
            this.grpEmailConfig.Controls.Add(this.label5);
            this.grpEmailConfig.Controls.Add(this.txtEmailPassword);
            this.grpEmailConfig.Controls.Add(this.label2);
            this.grpEmailConfig.Enabled = false;
            this.grpEmailConfig.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grpEmailConfig.Location = new System.Drawing.Point(14, 64);
            this.grpEmailConfig.Name = "grpEmailConfig";
            this.grpEmailConfig.Size = new System.Drawing.Size(348, 363);
            this.grpEmailConfig.TabIndex = 22;
            this.grpEmailConfig.TabStop = false;
            this.grpEmailConfig.Text = "Cấu hình email";
            this.grpEmailConfig.Enter += new System.EventHandler(this.grpEmailConfig_Enter);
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
            this.txtEmailUsername.Label = "Username";
            this.txtEmailUsername.LabelHorizontal = true;
            this.txtEmailUsername.Location = new System.Drawing.Point(7, 247);
            this.txtEmailUsername.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailUsername.MaxLength = 0;
            this.txtEmailUsername.Name = "txtEmailUsername";
            this.txtEmailUsername.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailUsername.PasswordChar = '\0';
            this.txtEmailUsername.Size = new System.Drawing.Size(334, 48);
            this.txtEmailUsername.TabIndex = 1509;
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
            this.txtEmailFromName.Label = "Tên người gửi";
            this.txtEmailFromName.LabelHorizontal = true;
            this.txtEmailFromName.Location = new System.Drawing.Point(7, 193);
            this.txtEmailFromName.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailFromName.MaxLength = 0;
            this.txtEmailFromName.Name = "txtEmailFromName";
            this.txtEmailFromName.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailFromName.PasswordChar = '\0';
            this.txtEmailFromName.Size = new System.Drawing.Size(334, 48);
            this.txtEmailFromName.TabIndex = 1508;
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
            this.txtEmailFromAddress.Location = new System.Drawing.Point(7, 141);
            this.txtEmailFromAddress.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailFromAddress.MaxLength = 0;
            this.txtEmailFromAddress.Name = "txtEmailFromAddress";
            this.txtEmailFromAddress.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailFromAddress.PasswordChar = '\0';
            this.txtEmailFromAddress.Size = new System.Drawing.Size(334, 48);
            this.txtEmailFromAddress.TabIndex = 1507;
            this.txtEmailFromAddress.Tag = "n";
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
            this.txtEmailHost.Label = "Email server";
            this.txtEmailHost.LabelHorizontal = true;
            this.txtEmailHost.Location = new System.Drawing.Point(7, 20);
            this.txtEmailHost.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtEmailHost.MaxLength = 0;
            this.txtEmailHost.Name = "txtEmailHost";
            this.txtEmailHost.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtEmailHost.PasswordChar = '\0';
            this.txtEmailHost.Size = new System.Drawing.Size(334, 48);
            this.txtEmailHost.TabIndex = 1506;
            this.txtEmailHost.Tag = "n";
            // 
            // numEmailPort
            // 
            this.numEmailPort.Location = new System.Drawing.Point(94, 76);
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
            this.numEmailPort.Size = new System.Drawing.Size(55, 24);
            this.numEmailPort.TabIndex = 1;
            this.numEmailPort.Value = new decimal(new int[] {
            587,
            0,
            0,
            0});
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 110);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 17);
            this.label6.TabIndex = 13;
            this.label6.Text = "Giao thức";
            // 
            // chkShowPassword
            // 
            this.chkShowPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkShowPassword.Location = new System.Drawing.Point(321, 330);
            this.chkShowPassword.Name = "chkShowPassword";
            this.chkShowPassword.Size = new System.Drawing.Size(21, 25);
            this.chkShowPassword.TabIndex = 30;
            this.chkShowPassword.UseVisualStyleBackColor = true;
            this.chkShowPassword.Visible = false;
            this.chkShowPassword.CheckedChanged += new System.EventHandler(this.chkShowPassword_CheckedChanged);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Location = new System.Drawing.Point(15, 439);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(331, 44);
            this.linkLabel1.TabIndex = 33;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "Bạn cần cho phép gmail gửi thư từ phần mềm tại \r\nhttps://myaccount.google.com/lesssecureapps";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // radEmailProtocolTLS
            // 
            this.radEmailProtocolTLS.AutoSize = true;
            this.radEmailProtocolTLS.Location = new System.Drawing.Point(255, 109);
            this.radEmailProtocolTLS.Name = "radEmailProtocolTLS";
            this.radEmailProtocolTLS.Size = new System.Drawing.Size(53, 21);
            this.radEmailProtocolTLS.TabIndex = 4;
            this.radEmailProtocolTLS.Text = "TLS";
            this.radEmailProtocolTLS.UseVisualStyleBackColor = true;
            // 
            // radEmailProtocolSSL
            // 
            this.radEmailProtocolSSL.AutoSize = true;
            this.radEmailProtocolSSL.Checked = true;
            this.radEmailProtocolSSL.Location = new System.Drawing.Point(178, 109);
            this.radEmailProtocolSSL.Name = "radEmailProtocolSSL";
            this.radEmailProtocolSSL.Size = new System.Drawing.Size(54, 21);
            this.radEmailProtocolSSL.TabIndex = 3;
            this.radEmailProtocolSSL.TabStop = true;
            this.radEmailProtocolSSL.Text = "SSL";
            this.radEmailProtocolSSL.UseVisualStyleBackColor = true;
            // 
            // radEmailProtocolNone
            // 
            this.radEmailProtocolNone.AutoSize = true;
            this.radEmailProtocolNone.Location = new System.Drawing.Point(94, 109);
            this.radEmailProtocolNone.Name = "radEmailProtocolNone";
            this.radEmailProtocolNone.Size = new System.Drawing.Size(60, 21);
            this.radEmailProtocolNone.TabIndex = 2;
            this.radEmailProtocolNone.Text = "None";
            this.radEmailProtocolNone.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 309);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 17);
            this.label5.TabIndex = 9;
            this.label5.Text = "Password";
            // 
            // txtEmailPassword
            // 
            this.txtEmailPassword.Location = new System.Drawing.Point(10, 329);
            this.txtEmailPassword.Name = "txtEmailPassword";
            this.txtEmailPassword.PasswordChar = '*';
            this.txtEmailPassword.Size = new System.Drawing.Size(305, 24);
            this.txtEmailPassword.TabIndex = 8;
            this.txtEmailPassword.Tag = "n";
            this.txtEmailPassword.Text = "YOUR_SMTP_APP_PASSWORD";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(77, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "SMTP port";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkBaoCaoGiaoHang);
            this.groupBox1.Controls.Add(this.chkDoanhThu);
            this.groupBox1.Controls.Add(this.chkThuChi);
            this.groupBox1.Controls.Add(this.chkTonKho);
            this.groupBox1.Controls.Add(this.chkBanHang);
            this.groupBox1.Location = new System.Drawing.Point(379, 394);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(366, 106);
            this.groupBox1.TabIndex = 14;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Chọn báo cáo gửi email";
            // 
            // chkBaoCaoGiaoHang
            // 
            this.chkBaoCaoGiaoHang.AutoSize = true;
            this.chkBaoCaoGiaoHang.Checked = true;
            this.chkBaoCaoGiaoHang.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBaoCaoGiaoHang.Location = new System.Drawing.Point(139, 27);
            this.chkBaoCaoGiaoHang.Name = "chkBaoCaoGiaoHang";
            this.chkBaoCaoGiaoHang.Size = new System.Drawing.Size(83, 19);
            this.chkBaoCaoGiaoHang.TabIndex = 19;
            this.chkBaoCaoGiaoHang.Text = "Giao hàng";
            this.chkBaoCaoGiaoHang.UseVisualStyleBackColor = true;
            // 
            // chkDoanhThu
            // 
            this.chkDoanhThu.AutoSize = true;
            this.chkDoanhThu.Checked = true;
            this.chkDoanhThu.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDoanhThu.Location = new System.Drawing.Point(253, 27);
            this.chkDoanhThu.Name = "chkDoanhThu";
            this.chkDoanhThu.Size = new System.Drawing.Size(83, 19);
            this.chkDoanhThu.TabIndex = 17;
            this.chkDoanhThu.Text = "Doanh thu";
            this.chkDoanhThu.UseVisualStyleBackColor = true;
            // 
            // chkThuChi
            // 
            this.chkThuChi.AutoSize = true;
            this.chkThuChi.Checked = true;
            this.chkThuChi.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkThuChi.Location = new System.Drawing.Point(139, 58);
            this.chkThuChi.Name = "chkThuChi";
            this.chkThuChi.Size = new System.Drawing.Size(69, 19);
            this.chkThuChi.TabIndex = 18;
            this.chkThuChi.Text = "Thu Chi";
            this.chkThuChi.UseVisualStyleBackColor = true;
            // 
            // chkTonKho
            // 
            this.chkTonKho.AutoSize = true;
            this.chkTonKho.Checked = true;
            this.chkTonKho.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTonKho.Location = new System.Drawing.Point(8, 59);
            this.chkTonKho.Name = "chkTonKho";
            this.chkTonKho.Size = new System.Drawing.Size(72, 19);
            this.chkTonKho.TabIndex = 15;
            this.chkTonKho.Text = "Tồn Kho";
            this.chkTonKho.UseVisualStyleBackColor = true;
            // 
            // chkBanHang
            // 
            this.chkBanHang.AutoSize = true;
            this.chkBanHang.Checked = true;
            this.chkBanHang.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkBanHang.Location = new System.Drawing.Point(8, 27);
            this.chkBanHang.Name = "chkBanHang";
            this.chkBanHang.Size = new System.Drawing.Size(79, 19);
            this.chkBanHang.TabIndex = 15;
            this.chkBanHang.Text = "Bán hàng";
            this.chkBanHang.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.txtBody);
            this.groupBox2.Controls.Add(this.label10);
            this.groupBox2.Controls.Add(this.txtSubject);
            this.groupBox2.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox2.Location = new System.Drawing.Point(379, 221);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(367, 168);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Nội dung email";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 86);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(104, 17);
            this.label11.TabIndex = 5;
            this.label11.Text = "Nội dung email";
            // 
            // txtBody
            // 
            this.txtBody.Location = new System.Drawing.Point(8, 108);
            this.txtBody.Name = "txtBody";
            this.txtBody.Size = new System.Drawing.Size(351, 24);
            this.txtBody.TabIndex = 13;
            this.txtBody.Tag = "n";
            this.txtBody.Text = "Báo cáo cuối ngày {0}";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 27);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(94, 17);
            this.label10.TabIndex = 3;
            this.label10.Text = "Tiêu đề email";
            // 
            // txtSubject
            // 
            this.txtSubject.Location = new System.Drawing.Point(9, 51);
            this.txtSubject.Name = "txtSubject";
            this.txtSubject.Size = new System.Drawing.Size(351, 24);
            this.txtSubject.TabIndex = 12;
            this.txtSubject.Tag = "n";
            this.txtSubject.Text = "Báo cáo cuối ngày {0}";
            // 
            // dtpCron
            // 
            this.dtpCron.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtpCron.Location = new System.Drawing.Point(11, 37);
            this.dtpCron.Name = "dtpCron";
            this.dtpCron.Size = new System.Drawing.Size(123, 24);
            this.dtpCron.TabIndex = 30;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(8, 16);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(96, 17);
            this.label12.TabIndex = 31;
            this.label12.Text = "Giờ gửi email";
            // 
            // chkEnable
            // 
            this.chkEnable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkEnable.AutoSize = true;
            this.chkEnable.Checked = true;
            this.chkEnable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkEnable.Location = new System.Drawing.Point(11, 74);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.chkEnable.Size = new System.Drawing.Size(154, 21);
            this.chkEnable.TabIndex = 34;
            this.chkEnable.Text = "Cho phép gửi email";
            this.chkEnable.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.chkEnable);
            this.groupBox3.Controls.Add(this.dtpCron);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox3.Location = new System.Drawing.Point(766, 66);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(204, 131);
            this.groupBox3.TabIndex = 35;
            this.groupBox3.TabStop = false;
            // 
            // btnTest
            // 
            this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnTest.BackColor = System.Drawing.Color.White;
            this.btnTest.BorderRadius = 5;
            this.btnTest.BorderSize = 1;
            this.btnTest.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(47)))), ((int)(((byte)(168)))), ((int)(((byte)(210)))));
            this.btnTest.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTest.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTest.ForeColor = System.Drawing.Color.Gray;
            this.btnTest.IconChar = FontAwesome.Sharp.IconChar.Check;
            this.btnTest.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTest.IconSize = 22;
            this.btnTest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnTest.Kind = FontAwesome.Sharp.ButtonKind.Outline;
            this.btnTest.Location = new System.Drawing.Point(715, 8);
            this.btnTest.Name = "btnTest";
            this.btnTest.Padding = new System.Windows.Forms.Padding(1);
            this.btnTest.Size = new System.Drawing.Size(89, 36);
            this.btnTest.TabIndex = 36;
            this.btnTest.Text = "Kiểm tra";
            this.btnTest.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnTest.UseVisualStyleBackColor = false;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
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
            this.txtSendTo.Label = "Gửi tới";
            this.txtSendTo.LabelHorizontal = true;
            this.txtSendTo.Location = new System.Drawing.Point(379, 48);
            this.txtSendTo.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtSendTo.MaxLength = 0;
            this.txtSendTo.Name = "txtSendTo";
            this.txtSendTo.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtSendTo.PasswordChar = '\0';
            this.txtSendTo.Size = new System.Drawing.Size(366, 48);
            this.txtSendTo.TabIndex = 1504;
            this.txtSendTo.Tag = "n";
            // 
            // txtSendCC
            // 
            this.txtSendCC.aaForeColor = System.Drawing.SystemColors.ControlText;
            this.txtSendCC.aaMultiline = true;
            this.txtSendCC.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSendCC.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSendCC.BackColor = System.Drawing.Color.White;
            this.txtSendCC.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSendCC.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSendCC.Label = "CC";
            this.txtSendCC.LabelHorizontal = true;
            this.txtSendCC.Location = new System.Drawing.Point(379, 100);
            this.txtSendCC.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtSendCC.MaxLength = 0;
            this.txtSendCC.Name = "txtSendCC";
            this.txtSendCC.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtSendCC.PasswordChar = '\0';
            this.txtSendCC.Size = new System.Drawing.Size(366, 115);
            this.txtSendCC.TabIndex = 1505;
            this.txtSendCC.Tag = "n";
            // 
            // FrmEmailReportConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(978, 515);
            this.Controls.Add(this.txtSendCC);
            this.Controls.Add(this.txtSendTo);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.grpEmailConfig);
            this.Controls.Add(this.linkLabel1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmEmailReportConfig";
            this.Padding = new System.Windows.Forms.Padding(12, 58, 12, 12);
            this.Resizable = false;
            this.Text = "Cấu Hình Gửi Mail Báo Cáo";
            this.Load += new System.EventHandler(this.FrmEmailConfig_Load);
            this.Controls.SetChildIndex(this.linkLabel1, 0);
            this.Controls.SetChildIndex(this.grpEmailConfig, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox3, 0);
            this.Controls.SetChildIndex(this.btnTest, 0);
            this.Controls.SetChildIndex(this.txtSendTo, 0);
            this.Controls.SetChildIndex(this.txtSendCC, 0);
            this.grpEmailConfig.ResumeLayout(false);
            this.grpEmailConfig.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEmailPort)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox grpEmailConfig;
        private System.Windows.Forms.NumericUpDown numEmailPort;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton radEmailProtocolTLS;
        private System.Windows.Forms.RadioButton radEmailProtocolSSL;
        private System.Windows.Forms.RadioButton radEmailProtocolNone;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtEmailPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chkBanHang;
        private System.Windows.Forms.CheckBox chkTonKho;
        private System.Windows.Forms.CheckBox chkThuChi;
        private System.Windows.Forms.CheckBox chkDoanhThu;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtBody;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtSubject;
        private System.Windows.Forms.DateTimePicker dtpCron;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox chkShowPassword;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.CheckBox chkEnable;
        private System.Windows.Forms.GroupBox groupBox3;
        protected FontAwesome.Sharp.NormalButton btnTest;
        private System.Windows.Forms.CheckBox chkBaoCaoGiaoHang;
        private PrineVo.TextEditor txtSendTo;
        private PrineVo.TextEditor txtSendCC;
        private PrineVo.TextEditor txtEmailHost;
        private PrineVo.TextEditor txtEmailFromAddress;
        private PrineVo.TextEditor txtEmailFromName;
        private PrineVo.TextEditor txtEmailUsername;
    }
}

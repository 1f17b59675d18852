namespace TalriRo.Check
{
    partial class FrmCheckLicense
    {
        private System.Windows.Forms.Panel grpInfo;
        private System.Windows.Forms.TextBox lblConsoleImport;
        private System.Windows.Forms.Label lblNgayKT;
        private System.Windows.Forms.Label lblNgayBD;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tabInfo;
        private System.Windows.Forms.TabPage tabImport;
        private System.Windows.Forms.Label lblID;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlTop;
	    public System.Windows.Forms.Label lblLine;
        private System.Windows.Forms.Label lblAppVersion;
        private System.Windows.Forms.Label lblAppName;
        private FontAwesome.Sharp.IconButton btnImport;
        private System.Windows.Forms.Label lblHintImport;
        private MetroFramework.Controls.MetroTextBox txtID;
        private MetroFramework.Controls.MetroTextBox txtNgayKT;
        private MetroFramework.Controls.MetroTextBox txtNgayBD;
        private MetroFramework.Controls.MetroTextBox txtPhienBan;
        private System.Windows.Forms.Label lblPhienBan;
        private FontAwesome.Sharp.IconButton btnESC;
        private FontAwesome.Sharp.IconButton btnUpdateApp;
        private FontAwesome.Sharp.IconButton btnCopyID;
        private System.Windows.Forms.Panel pnlStatus;
        private FontAwesome.Sharp.IconPictureBox picStatus;
        private System.Windows.Forms.Label lblStatusText;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCheckLicense));
            this.pnlTop = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblAppName = new System.Windows.Forms.Label();
            this.lblAppVersion = new System.Windows.Forms.Label();
            this.btnUpdateApp = new FontAwesome.Sharp.IconButton();
            this.btnESC = new FontAwesome.Sharp.IconButton();
            this.lblLine = new System.Windows.Forms.Label();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.picStatus = new FontAwesome.Sharp.IconPictureBox();
            this.lblStatusText = new System.Windows.Forms.Label();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tabInfo = new System.Windows.Forms.TabPage();
            this.grpInfo = new System.Windows.Forms.Panel();
            this.lblID = new System.Windows.Forms.Label();
            this.txtID = new MetroFramework.Controls.MetroTextBox();
            this.btnCopyID = new FontAwesome.Sharp.IconButton();
            this.lblNgayBD = new System.Windows.Forms.Label();
            this.txtNgayBD = new MetroFramework.Controls.MetroTextBox();
            this.lblNgayKT = new System.Windows.Forms.Label();
            this.txtNgayKT = new MetroFramework.Controls.MetroTextBox();
            this.lblPhienBan = new System.Windows.Forms.Label();
            this.txtPhienBan = new MetroFramework.Controls.MetroTextBox();
            this.tabImport = new System.Windows.Forms.TabPage();
            this.lblHintImport = new System.Windows.Forms.Label();
            this.btnImport = new FontAwesome.Sharp.IconButton();
            this.lblConsoleImport = new System.Windows.Forms.TextBox();
            this.pnlTop.SuspendLayout();
            this.pnlStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tabInfo.SuspendLayout();
            this.grpInfo.SuspendLayout();
            this.tabImport.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTop
            // 
            this.pnlTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pnlTop.BackColor = System.Drawing.Color.White;
            this.pnlTop.Controls.Add(this.btnESC);
            this.pnlTop.Controls.Add(this.btnUpdateApp);
            this.pnlTop.Controls.Add(this.lblAppVersion);
            this.pnlTop.Controls.Add(this.lblAppName);
            this.pnlTop.Controls.Add(this.lblTitle);
            this.pnlTop.Location = new System.Drawing.Point(0, 5);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(534, 54);
            this.pnlTop.TabIndex = 96;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 13.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(24, 90, 157);
            this.lblTitle.Location = new System.Drawing.Point(14, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(201, 21);
            this.lblTitle.TabIndex = 89;
            this.lblTitle.Text = "Thông Tin Bản Quyền";
            // 
            // lblAppName
            // 
            this.lblAppName.AutoSize = true;
            this.lblAppName.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAppName.ForeColor = System.Drawing.Color.FromArgb(100, 100, 100);
            this.lblAppName.Location = new System.Drawing.Point(15, 32);
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.Size = new System.Drawing.Size(155, 15);
            this.lblAppName.TabIndex = 99;
            this.lblAppName.Text = "Quản lý bán hàng Sydara";
            // 
            // lblAppVersion
            // 
            this.lblAppVersion.AutoSize = true;
            this.lblAppVersion.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAppVersion.ForeColor = System.Drawing.Color.FromArgb(130, 130, 130);
            this.lblAppVersion.Location = new System.Drawing.Point(180, 32);   
            this.lblAppVersion.Name = "lblAppVersion";
            this.lblAppVersion.Size = new System.Drawing.Size(63, 15);
            this.lblAppVersion.TabIndex = 100;
            this.lblAppVersion.Text = "Phiên bản";
            // 
            // btnUpdateApp
            // 
            this.btnUpdateApp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdateApp.BackColor = System.Drawing.Color.White;
            this.btnUpdateApp.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(215, 220, 225);
            this.btnUpdateApp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpdateApp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnUpdateApp.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.btnUpdateApp.IconChar = FontAwesome.Sharp.IconChar.CloudArrowDown;
            this.btnUpdateApp.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnUpdateApp.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnUpdateApp.IconSize = 18;
            this.btnUpdateApp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnUpdateApp.Location = new System.Drawing.Point(378, 11);
            this.btnUpdateApp.Name = "btnUpdateApp";
            this.btnUpdateApp.Size = new System.Drawing.Size(100, 32);
            this.btnUpdateApp.TabIndex = 249;
            this.btnUpdateApp.Text = "Cập nhật";
            this.btnUpdateApp.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnUpdateApp.UseVisualStyleBackColor = true;
            this.btnUpdateApp.Click += new System.EventHandler(this.btnCheckUpdate_Click);
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnESC.BackColor = System.Drawing.Color.White;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.Close;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(120, 120, 120);
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 18;
            this.btnESC.Location = new System.Drawing.Point(486, 11);
            this.btnESC.Name = "btnESC";
            this.btnESC.Size = new System.Drawing.Size(34, 32);
            this.btnESC.TabIndex = 248;
            this.btnESC.UseVisualStyleBackColor = true;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblLine.BackColor = System.Drawing.Color.FromArgb(230, 235, 240);
            this.lblLine.Location = new System.Drawing.Point(0, 60);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(534, 1);
            this.lblLine.TabIndex = 98;
            // 
            // pnlStatus
            // 
            this.pnlStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.pnlStatus.BackColor = System.Drawing.Color.FromArgb(237, 247, 237);
            this.pnlStatus.Controls.Add(this.picStatus);
            this.pnlStatus.Controls.Add(this.lblStatusText);
            this.pnlStatus.Location = new System.Drawing.Point(14, 69);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(506, 36);
            this.pnlStatus.TabIndex = 101;
            // 
            // picStatus
            // 
            this.picStatus.BackColor = System.Drawing.Color.Transparent;
            this.picStatus.ForeColor = System.Drawing.Color.FromArgb(46, 125, 50);
            this.picStatus.IconChar = FontAwesome.Sharp.IconChar.CheckCircle;
            this.picStatus.IconColor = System.Drawing.Color.FromArgb(46, 125, 50);
            this.picStatus.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.picStatus.IconSize = 22;
            this.picStatus.Location = new System.Drawing.Point(10, 7);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(22, 22);
            this.picStatus.TabIndex = 0;
            this.picStatus.TabStop = false;
            // 
            // lblStatusText
            // 
            this.lblStatusText.AutoSize = true;
            this.lblStatusText.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusText.ForeColor = System.Drawing.Color.FromArgb(30, 70, 32);
            this.lblStatusText.Location = new System.Drawing.Point(38, 10);
            this.lblStatusText.Name = "lblStatusText";
            this.lblStatusText.Size = new System.Drawing.Size(325, 16);
            this.lblStatusText.TabIndex = 1;
            this.lblStatusText.Text = "Bản quyền vĩnh viễn - Đã kích hoạt đầy đủ tính năng";
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tabInfo);
            this.tabMain.Controls.Add(this.tabImport);
            this.tabMain.Font = new System.Drawing.Font("Arial", 9.5F);
            this.tabMain.Location = new System.Drawing.Point(14, 113);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(506, 218);
            this.tabMain.TabIndex = 3;
            // 
            // tabInfo
            // 
            this.tabInfo.BackColor = System.Drawing.Color.White;
            this.tabInfo.Controls.Add(this.grpInfo);
            this.tabInfo.Location = new System.Drawing.Point(4, 25);
            this.tabInfo.Margin = new System.Windows.Forms.Padding(0);
            this.tabInfo.Name = "tabInfo";
            this.tabInfo.Padding = new System.Windows.Forms.Padding(6);
            this.tabInfo.Size = new System.Drawing.Size(498, 189);
            this.tabInfo.TabIndex = 0;
            this.tabInfo.Text = "Thông tin bản quyền";
            // 
            // grpInfo
            // 
            this.grpInfo.BackColor = System.Drawing.Color.White;
            this.grpInfo.Controls.Add(this.btnCopyID);
            this.grpInfo.Controls.Add(this.lblPhienBan);
            this.grpInfo.Controls.Add(this.txtPhienBan);
            this.grpInfo.Controls.Add(this.txtNgayKT);
            this.grpInfo.Controls.Add(this.txtNgayBD);
            this.grpInfo.Controls.Add(this.txtID);
            this.grpInfo.Controls.Add(this.lblID);
            this.grpInfo.Controls.Add(this.lblNgayKT);
            this.grpInfo.Controls.Add(this.lblNgayBD);
            this.grpInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpInfo.Location = new System.Drawing.Point(6, 6);
            this.grpInfo.Name = "grpInfo";
            this.grpInfo.Size = new System.Drawing.Size(486, 177);
            this.grpInfo.TabIndex = 4;
            // 
            // lblID
            // 
            this.lblID.Font = new System.Drawing.Font("Arial", 9.25F);
            this.lblID.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblID.Location = new System.Drawing.Point(8, 14);
            this.lblID.Name = "lblID";
            this.lblID.Size = new System.Drawing.Size(95, 24);
            this.lblID.TabIndex = 8;
            this.lblID.Text = "Mã máy";
            this.lblID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtID
            // 
            this.txtID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtID.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtID.Lines = new string[0];
            this.txtID.Location = new System.Drawing.Point(108, 14);
            this.txtID.MaxLength = 32767;
            this.txtID.Name = "txtID";
            this.txtID.PasswordChar = '\0';
            this.txtID.ReadOnly = true;
            this.txtID.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtID.SelectedText = "";
            this.txtID.SelectionLength = 0;
            this.txtID.SelectionStart = 0;
            this.txtID.ShortcutsEnabled = true;
            this.txtID.Size = new System.Drawing.Size(296, 26);
            this.txtID.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtID.TabIndex = 9;
            this.txtID.UseSelectable = true;
            this.txtID.UseStyleColors = true;
            // 
            // btnCopyID
            // 
            this.btnCopyID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopyID.BackColor = System.Drawing.Color.FromArgb(245, 247, 250);
            this.btnCopyID.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(215, 220, 225);
            this.btnCopyID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyID.Font = new System.Drawing.Font("Arial", 8.5F);
            this.btnCopyID.ForeColor = System.Drawing.Color.FromArgb(40, 40, 40);
            this.btnCopyID.IconChar = FontAwesome.Sharp.IconChar.Copy;
            this.btnCopyID.IconColor = System.Drawing.Color.FromArgb(70, 70, 70);
            this.btnCopyID.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnCopyID.IconSize = 14;
            this.btnCopyID.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnCopyID.Location = new System.Drawing.Point(410, 14);
            this.btnCopyID.Name = "btnCopyID";
            this.btnCopyID.Size = new System.Drawing.Size(68, 26);
            this.btnCopyID.TabIndex = 14;
            this.btnCopyID.Text = "Copy";
            this.btnCopyID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnCopyID.UseVisualStyleBackColor = false;
            this.btnCopyID.Click += new System.EventHandler(this.btnCopyID_Click);
            // 
            // lblNgayBD
            // 
            this.lblNgayBD.Font = new System.Drawing.Font("Arial", 9.25F);
            this.lblNgayBD.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblNgayBD.Location = new System.Drawing.Point(8, 50);
            this.lblNgayBD.Name = "lblNgayBD";
            this.lblNgayBD.Size = new System.Drawing.Size(95, 24);
            this.lblNgayBD.TabIndex = 3;
            this.lblNgayBD.Text = "Ngày bắt đầu";
            this.lblNgayBD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNgayBD
            // 
            this.txtNgayBD.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtNgayBD.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtNgayBD.Lines = new string[0];
            this.txtNgayBD.Location = new System.Drawing.Point(108, 50);
            this.txtNgayBD.MaxLength = 32767;
            this.txtNgayBD.Name = "txtNgayBD";
            this.txtNgayBD.PasswordChar = '\0';
            this.txtNgayBD.ReadOnly = true;
            this.txtNgayBD.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtNgayBD.SelectedText = "";
            this.txtNgayBD.SelectionLength = 0;
            this.txtNgayBD.SelectionStart = 0;
            this.txtNgayBD.ShortcutsEnabled = true;
            this.txtNgayBD.Size = new System.Drawing.Size(370, 26);
            this.txtNgayBD.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtNgayBD.TabIndex = 10;
            this.txtNgayBD.UseSelectable = true;
            this.txtNgayBD.UseStyleColors = true;
            // 
            // lblNgayKT
            // 
            this.lblNgayKT.Font = new System.Drawing.Font("Arial", 9.25F);
            this.lblNgayKT.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblNgayKT.Location = new System.Drawing.Point(8, 86);
            this.lblNgayKT.Name = "lblNgayKT";
            this.lblNgayKT.Size = new System.Drawing.Size(95, 24);
            this.lblNgayKT.TabIndex = 5;
            this.lblNgayKT.Text = "Ngày hết hạn";
            this.lblNgayKT.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNgayKT
            // 
            this.txtNgayKT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtNgayKT.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtNgayKT.Lines = new string[0];
            this.txtNgayKT.Location = new System.Drawing.Point(108, 86);
            this.txtNgayKT.MaxLength = 32767;
            this.txtNgayKT.Name = "txtNgayKT";
            this.txtNgayKT.PasswordChar = '\0';
            this.txtNgayKT.ReadOnly = true;
            this.txtNgayKT.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtNgayKT.SelectedText = "";
            this.txtNgayKT.SelectionLength = 0;
            this.txtNgayKT.SelectionStart = 0;
            this.txtNgayKT.ShortcutsEnabled = true;
            this.txtNgayKT.Size = new System.Drawing.Size(370, 26);
            this.txtNgayKT.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtNgayKT.TabIndex = 11;
            this.txtNgayKT.UseSelectable = true;
            this.txtNgayKT.UseStyleColors = true;
            // 
            // lblPhienBan
            // 
            this.lblPhienBan.Font = new System.Drawing.Font("Arial", 9.25F);
            this.lblPhienBan.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblPhienBan.Location = new System.Drawing.Point(8, 122);
            this.lblPhienBan.Name = "lblPhienBan";
            this.lblPhienBan.Size = new System.Drawing.Size(95, 24);
            this.lblPhienBan.TabIndex = 13;
            this.lblPhienBan.Text = "Gói bản quyền";
            this.lblPhienBan.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPhienBan
            // 
            this.txtPhienBan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.txtPhienBan.FontSize = MetroFramework.MetroTextBoxSize.Medium;
            this.txtPhienBan.Lines = new string[0];
            this.txtPhienBan.Location = new System.Drawing.Point(108, 122);
            this.txtPhienBan.MaxLength = 32767;
            this.txtPhienBan.Name = "txtPhienBan";
            this.txtPhienBan.PasswordChar = '\0';
            this.txtPhienBan.ReadOnly = true;
            this.txtPhienBan.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.txtPhienBan.SelectedText = "";
            this.txtPhienBan.SelectionLength = 0;
            this.txtPhienBan.SelectionStart = 0;
            this.txtPhienBan.ShortcutsEnabled = true;
            this.txtPhienBan.Size = new System.Drawing.Size(370, 26);
            this.txtPhienBan.Style = MetroFramework.MetroColorStyle.Blue;
            this.txtPhienBan.TabIndex = 12;
            this.txtPhienBan.UseSelectable = true;
            this.txtPhienBan.UseStyleColors = true;
            // 
            // tabImport
            // 
            this.tabImport.BackColor = System.Drawing.Color.White;
            this.tabImport.Controls.Add(this.lblHintImport);
            this.tabImport.Controls.Add(this.btnImport);
            this.tabImport.Controls.Add(this.lblConsoleImport);
            this.tabImport.Location = new System.Drawing.Point(4, 25);
            this.tabImport.Margin = new System.Windows.Forms.Padding(0);
            this.tabImport.Name = "tabImport";
            this.tabImport.Padding = new System.Windows.Forms.Padding(12);
            this.tabImport.Size = new System.Drawing.Size(498, 189);
            this.tabImport.TabIndex = 1;
            this.tabImport.Text = "Kích hoạt";
            // 
            // lblHintImport
            // 
            this.lblHintImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.lblHintImport.Font = new System.Drawing.Font("Arial", 9.25F);
            this.lblHintImport.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            this.lblHintImport.Location = new System.Drawing.Point(12, 14);
            this.lblHintImport.Name = "lblHintImport";
            this.lblHintImport.Size = new System.Drawing.Size(474, 22);
            this.lblHintImport.TabIndex = 102;
            this.lblHintImport.Text = "Chọn file bản quyền (*.licx) do SYDARA cung cấp để kích hoạt phần mềm:";
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.btnImport.FlatAppearance.BorderSize = 0;
            this.btnImport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImport.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Bold);
            this.btnImport.ForeColor = System.Drawing.Color.White;
            this.btnImport.IconChar = FontAwesome.Sharp.IconChar.FileArrowUp;
            this.btnImport.IconColor = System.Drawing.Color.White;
            this.btnImport.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnImport.IconSize = 18;
            this.btnImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnImport.Location = new System.Drawing.Point(14, 44);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(185, 34);
            this.btnImport.TabIndex = 101;
            this.btnImport.Text = "  Chọn file kích hoạt...";
            this.btnImport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnImport.UseVisualStyleBackColor = false;
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // lblConsoleImport
            // 
            this.lblConsoleImport.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblConsoleImport.BackColor = System.Drawing.Color.FromArgb(248, 249, 250);
            this.lblConsoleImport.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblConsoleImport.Font = new System.Drawing.Font("Arial", 9.25F);
            this.lblConsoleImport.ForeColor = System.Drawing.Color.FromArgb(46, 125, 50);
            this.lblConsoleImport.Location = new System.Drawing.Point(14, 90);
            this.lblConsoleImport.Multiline = true;
            this.lblConsoleImport.Name = "lblConsoleImport";
            this.lblConsoleImport.ReadOnly = true;
            this.lblConsoleImport.Size = new System.Drawing.Size(470, 85);
            this.lblConsoleImport.TabIndex = 2;
            // 
            // FrmCheckLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 342);
            this.ControlBox = false;
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.pnlTop);
            this.DisplayHeader = false;
            this.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCheckLicense";
            this.Padding = new System.Windows.Forms.Padding(12);
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Đăng Ký Bản Quyền";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmCheckLicense_KeyDown);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.pnlStatus.ResumeLayout(false);
            this.pnlStatus.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tabInfo.ResumeLayout(false);
            this.grpInfo.ResumeLayout(false);
            this.tabImport.ResumeLayout(false);
            this.tabImport.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

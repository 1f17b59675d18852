namespace ToolDatabase
{
    partial class FrmDbManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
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
            this.pnlServer = new System.Windows.Forms.Panel();
            this.lblServer = new System.Windows.Forms.Label();
            this.cboServer = new System.Windows.Forms.ComboBox();
            this.chkIntegrated = new System.Windows.Forms.CheckBox();
            this.lblUser = new System.Windows.Forms.Label();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.lblPwd = new System.Windows.Forms.Label();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.btnServers = new System.Windows.Forms.Button();
            this.btnLocalDb = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.btnTryConnect = new System.Windows.Forms.Button();
            this.splMain = new System.Windows.Forms.SplitContainer();
            this.lblDatabases = new System.Windows.Forms.Label();
            this.lstDatabases = new System.Windows.Forms.CheckedListBox();
            this.pnlFolder = new System.Windows.Forms.Panel();
            this.lblFolder = new System.Windows.Forms.Label();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.btnFolder = new System.Windows.Forms.Button();
            this.lblDbName = new System.Windows.Forms.Label();
            this.txtDbName = new System.Windows.Forms.TextBox();
            this.pnlButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAttach = new System.Windows.Forms.Button();
            this.btnDetach = new System.Windows.Forms.Button();
            this.btnBackup = new System.Windows.Forms.Button();
            this.btnRestore = new System.Windows.Forms.Button();
            this.btnDrop = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.btnRename = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClearLog = new System.Windows.Forms.Button();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.pnlServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splMain)).BeginInit();
            this.splMain.Panel1.SuspendLayout();
            this.splMain.Panel2.SuspendLayout();
            this.splMain.SuspendLayout();
            this.pnlFolder.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlServer
            // 
            this.pnlServer.Controls.Add(this.lblServer);
            this.pnlServer.Controls.Add(this.cboServer);
            this.pnlServer.Controls.Add(this.btnServers);
            this.pnlServer.Controls.Add(this.btnLocalDb);
            this.pnlServer.Controls.Add(this.btnConnect);
            this.pnlServer.Controls.Add(this.btnTryConnect);
            this.pnlServer.Controls.Add(this.chkIntegrated);
            this.pnlServer.Controls.Add(this.lblUser);
            this.pnlServer.Controls.Add(this.txtUser);
            this.pnlServer.Controls.Add(this.lblPwd);
            this.pnlServer.Controls.Add(this.txtPwd);
            this.pnlServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlServer.Location = new System.Drawing.Point(0, 0);
            this.pnlServer.Name = "pnlServer";
            this.pnlServer.Size = new System.Drawing.Size(984, 72);
            this.pnlServer.TabIndex = 0;
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new System.Drawing.Point(12, 13);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(50, 17);
            this.lblServer.Text = "Server";
            // 
            // cboServer
            // 
            this.cboServer.Location = new System.Drawing.Point(80, 9);
            this.cboServer.Name = "cboServer";
            this.cboServer.Size = new System.Drawing.Size(300, 24);
            this.cboServer.TabIndex = 1;
            // 
            // btnServers
            // 
            this.btnServers.Location = new System.Drawing.Point(390, 8);
            this.btnServers.Name = "btnServers";
            this.btnServers.Size = new System.Drawing.Size(95, 28);
            this.btnServers.TabIndex = 2;
            this.btnServers.Text = "Tìm server";
            this.btnServers.UseVisualStyleBackColor = true;
            this.btnServers.Click += new System.EventHandler(this.btnServers_Click);
            // 
            // btnLocalDb
            // 
            this.btnLocalDb.Location = new System.Drawing.Point(490, 8);
            this.btnLocalDb.Name = "btnLocalDb";
            this.btnLocalDb.Size = new System.Drawing.Size(95, 28);
            this.btnLocalDb.TabIndex = 3;
            this.btnLocalDb.Text = "LocalDB";
            this.btnLocalDb.UseVisualStyleBackColor = true;
            this.btnLocalDb.Click += new System.EventHandler(this.btnLocalDb_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(590, 8);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(95, 28);
            this.btnConnect.TabIndex = 4;
            this.btnConnect.Text = "Kết nối";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // btnTryConnect
            // 
            this.btnTryConnect.Location = new System.Drawing.Point(690, 8);
            this.btnTryConnect.Name = "btnTryConnect";
            this.btnTryConnect.Size = new System.Drawing.Size(140, 28);
            this.btnTryConnect.TabIndex = 5;
            this.btnTryConnect.Text = "Kiểm tra cấu hình";
            this.btnTryConnect.UseVisualStyleBackColor = true;
            this.btnTryConnect.Click += new System.EventHandler(this.btnTryConnect_Click);
            // 
            // chkIntegrated
            // 
            this.chkIntegrated.AutoSize = true;
            this.chkIntegrated.Location = new System.Drawing.Point(80, 41);
            this.chkIntegrated.Name = "chkIntegrated";
            this.chkIntegrated.Size = new System.Drawing.Size(170, 21);
            this.chkIntegrated.TabIndex = 6;
            this.chkIntegrated.Text = "Windows authentication";
            this.chkIntegrated.UseVisualStyleBackColor = true;
            this.chkIntegrated.CheckedChanged += new System.EventHandler(this.chkIntegrated_CheckedChanged);
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(260, 42);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(37, 17);
            this.lblUser.Text = "User";
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(310, 39);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(130, 24);
            this.txtUser.TabIndex = 7;
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.Location = new System.Drawing.Point(450, 42);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(62, 17);
            this.lblPwd.Text = "Mật khẩu";
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new System.Drawing.Point(520, 39);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.Size = new System.Drawing.Size(130, 24);
            this.txtPwd.TabIndex = 8;
            this.txtPwd.PasswordChar = '*';
            // 
            // splMain
            // 
            this.splMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splMain.Location = new System.Drawing.Point(0, 72);
            this.splMain.Name = "splMain";
            this.splMain.Panel1.Controls.Add(this.lstDatabases);
            this.splMain.Panel1.Controls.Add(this.lblDatabases);
            this.splMain.Panel1.Controls.Add(this.pnlFolder);
            this.splMain.Panel1.Controls.Add(this.pnlButtons);
            this.splMain.Panel2.Controls.Add(this.txtLog);
            this.splMain.Size = new System.Drawing.Size(984, 489);
            this.splMain.SplitterDistance = 420;
            this.splMain.TabIndex = 1;
            // 
            // lblDatabases
            // 
            this.lblDatabases.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblDatabases.Name = "lblDatabases";
            this.lblDatabases.Size = new System.Drawing.Size(420, 24);
            this.lblDatabases.Text = "Dữ liệu trên server";
            this.lblDatabases.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lstDatabases
            // 
            this.lstDatabases.CheckOnClick = true;
            this.lstDatabases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstDatabases.IntegralHeight = false;
            this.lstDatabases.Name = "lstDatabases";
            this.lstDatabases.Size = new System.Drawing.Size(420, 300);
            this.lstDatabases.TabIndex = 0;
            // 
            // pnlFolder
            // 
            this.pnlFolder.Controls.Add(this.lblFolder);
            this.pnlFolder.Controls.Add(this.txtFolder);
            this.pnlFolder.Controls.Add(this.btnFolder);
            this.pnlFolder.Controls.Add(this.lblDbName);
            this.pnlFolder.Controls.Add(this.txtDbName);
            this.pnlFolder.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlFolder.Name = "pnlFolder";
            this.pnlFolder.Size = new System.Drawing.Size(420, 66);
            this.pnlFolder.TabIndex = 1;
            // 
            // lblFolder
            // 
            this.lblFolder.AutoSize = true;
            this.lblFolder.Location = new System.Drawing.Point(6, 9);
            this.lblFolder.Name = "lblFolder";
            this.lblFolder.Size = new System.Drawing.Size(58, 17);
            this.lblFolder.Text = "Thư mục";
            // 
            // txtFolder
            // 
            this.txtFolder.Location = new System.Drawing.Point(80, 6);
            this.txtFolder.Name = "txtFolder";
            this.txtFolder.Size = new System.Drawing.Size(290, 24);
            this.txtFolder.TabIndex = 0;
            // 
            // btnFolder
            // 
            this.btnFolder.Location = new System.Drawing.Point(374, 4);
            this.btnFolder.Name = "btnFolder";
            this.btnFolder.Size = new System.Drawing.Size(36, 28);
            this.btnFolder.TabIndex = 1;
            this.btnFolder.Text = "...";
            this.btnFolder.UseVisualStyleBackColor = true;
            this.btnFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // lblDbName
            // 
            this.lblDbName.AutoSize = true;
            this.lblDbName.Location = new System.Drawing.Point(6, 39);
            this.lblDbName.Name = "lblDbName";
            this.lblDbName.Size = new System.Drawing.Size(56, 17);
            this.lblDbName.Text = "Tên mới";
            // 
            // txtDbName
            // 
            this.txtDbName.Location = new System.Drawing.Point(80, 36);
            this.txtDbName.Name = "txtDbName";
            this.txtDbName.Size = new System.Drawing.Size(290, 24);
            this.txtDbName.TabIndex = 2;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnAttach);
            this.pnlButtons.Controls.Add(this.btnDetach);
            this.pnlButtons.Controls.Add(this.btnBackup);
            this.pnlButtons.Controls.Add(this.btnRestore);
            this.pnlButtons.Controls.Add(this.btnDrop);
            this.pnlButtons.Controls.Add(this.btnCreate);
            this.pnlButtons.Controls.Add(this.btnRename);
            this.pnlButtons.Controls.Add(this.btnSave);
            this.pnlButtons.Controls.Add(this.btnClearLog);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Padding = new System.Windows.Forms.Padding(3);
            this.pnlButtons.Size = new System.Drawing.Size(420, 108);
            this.pnlButtons.TabIndex = 2;
            // 
            // btnAttach
            // 
            this.btnAttach.Name = "btnAttach";
            this.btnAttach.Size = new System.Drawing.Size(95, 28);
            this.btnAttach.TabIndex = 0;
            this.btnAttach.Text = "Attach";
            this.btnAttach.UseVisualStyleBackColor = true;
            this.btnAttach.Click += new System.EventHandler(this.btnAttach_Click);
            // 
            // btnDetach
            // 
            this.btnDetach.Name = "btnDetach";
            this.btnDetach.Size = new System.Drawing.Size(95, 28);
            this.btnDetach.TabIndex = 1;
            this.btnDetach.Text = "Detach";
            this.btnDetach.UseVisualStyleBackColor = true;
            this.btnDetach.Click += new System.EventHandler(this.btnDetach_Click);
            // 
            // btnBackup
            // 
            this.btnBackup.Name = "btnBackup";
            this.btnBackup.Size = new System.Drawing.Size(95, 28);
            this.btnBackup.TabIndex = 2;
            this.btnBackup.Text = "Sao lưu";
            this.btnBackup.UseVisualStyleBackColor = true;
            this.btnBackup.Click += new System.EventHandler(this.btnBackup_Click);
            // 
            // btnRestore
            // 
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(95, 28);
            this.btnRestore.TabIndex = 3;
            this.btnRestore.Text = "Phục hồi";
            this.btnRestore.UseVisualStyleBackColor = true;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnDrop
            // 
            this.btnDrop.Name = "btnDrop";
            this.btnDrop.Size = new System.Drawing.Size(95, 28);
            this.btnDrop.TabIndex = 4;
            this.btnDrop.Text = "Xóa dữ liệu";
            this.btnDrop.UseVisualStyleBackColor = true;
            this.btnDrop.Click += new System.EventHandler(this.btnDrop_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(95, 28);
            this.btnCreate.TabIndex = 5;
            this.btnCreate.Text = "Tạo từ .mdf";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // btnRename
            // 
            this.btnRename.Name = "btnRename";
            this.btnRename.Size = new System.Drawing.Size(95, 28);
            this.btnRename.TabIndex = 6;
            this.btnRename.Text = "Đổi tên";
            this.btnRename.UseVisualStyleBackColor = true;
            this.btnRename.Click += new System.EventHandler(this.btnRename_Click);
            // 
            // btnSave
            // 
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(130, 28);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Dùng dữ liệu này";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClearLog
            // 
            this.btnClearLog.Name = "btnClearLog";
            this.btnClearLog.Size = new System.Drawing.Size(95, 28);
            this.btnClearLog.TabIndex = 8;
            this.btnClearLog.Text = "Xóa log";
            this.btnClearLog.UseVisualStyleBackColor = true;
            this.btnClearLog.Click += new System.EventHandler(this.btnClearLog_Click);
            // 
            // txtLog
            // 
            this.txtLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtLog.Font = new System.Drawing.Font("Consolas", 9F);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLog.WordWrap = false;
            this.txtLog.TabIndex = 0;
            // 
            // FrmDbManager
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 561);
            this.Controls.Add(this.splMain);
            this.Controls.Add(this.pnlServer);
            this.Font = new System.Drawing.Font("Arial", 10F);
            this.Name = "FrmDbManager";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Quản lý dữ liệu";
            this.Load += new System.EventHandler(this.FrmDbManager_Load);
            this.pnlServer.ResumeLayout(false);
            this.pnlServer.PerformLayout();
            this.splMain.Panel1.ResumeLayout(false);
            this.splMain.Panel2.ResumeLayout(false);
            this.splMain.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splMain)).EndInit();
            this.splMain.ResumeLayout(false);
            this.pnlFolder.ResumeLayout(false);
            this.pnlFolder.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlServer;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.ComboBox cboServer;
        private System.Windows.Forms.CheckBox chkIntegrated;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.TextBox txtUser;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.TextBox txtPwd;
        private System.Windows.Forms.Button btnServers;
        private System.Windows.Forms.Button btnLocalDb;
        private System.Windows.Forms.Button btnConnect;
        private System.Windows.Forms.Button btnTryConnect;
        private System.Windows.Forms.SplitContainer splMain;
        private System.Windows.Forms.Label lblDatabases;
        private System.Windows.Forms.CheckedListBox lstDatabases;
        private System.Windows.Forms.Panel pnlFolder;
        private System.Windows.Forms.Label lblFolder;
        private System.Windows.Forms.TextBox txtFolder;
        private System.Windows.Forms.Button btnFolder;
        private System.Windows.Forms.Label lblDbName;
        private System.Windows.Forms.TextBox txtDbName;
        private System.Windows.Forms.FlowLayoutPanel pnlButtons;
        private System.Windows.Forms.Button btnAttach;
        private System.Windows.Forms.Button btnDetach;
        private System.Windows.Forms.Button btnBackup;
        private System.Windows.Forms.Button btnRestore;
        private System.Windows.Forms.Button btnDrop;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Button btnRename;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClearLog;
        private System.Windows.Forms.TextBox txtLog;
    }
}

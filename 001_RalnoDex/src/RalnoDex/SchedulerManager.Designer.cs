namespace RalnoDex
{
    partial class SchedulerManager
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchedulerManager));
            this.notAppTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.ctmAppTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnInfo = new MetroFramework.Controls.MetroTile();
            this.btnStatus = new MetroFramework.Controls.MetroTile();
            this.btnStatusOffline = new MetroFramework.Controls.MetroTile();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.btnESC = new FontAwesome.Sharp.IconButton();
            this.btnSetting = new FontAwesome.Sharp.IconButton();
            this.tsmInfo = new FontAwesome.Sharp.IconMenuItem();
            this.tsmExit = new FontAwesome.Sharp.IconMenuItem();
            this.ctmAppTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // notAppTray
            // 
            this.notAppTray.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notAppTray.BalloonTipText = "RalnoDex";
            this.notAppTray.BalloonTipTitle = "RalnoDex";
            this.notAppTray.ContextMenuStrip = this.ctmAppTray;
            this.notAppTray.Icon = ((System.Drawing.Icon)(resources.GetObject("notAppTray.Icon")));
            this.notAppTray.Text = "RalnoDex";
            this.notAppTray.Visible = true;
            this.notAppTray.MouseClick += new System.Windows.Forms.MouseEventHandler(notAppTray_MouseClick);
            this.notAppTray.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notAppTray_MouseDoubleClick);
            // 
            // ctmAppTray
            // 
            this.ctmAppTray.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctmAppTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmInfo,
            this.tsmExit});
            this.ctmAppTray.Name = "ctmAppTray";
            this.ctmAppTray.Size = new System.Drawing.Size(227, 108);
            this.ctmAppTray.Text = "RalnoDex";
            this.ctmAppTray.Opening += new System.ComponentModel.CancelEventHandler(this.ctmAppTray_Opening);
            // 
            // btnInfo
            // 
            this.btnInfo.ActiveControl = null;
            this.btnInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInfo.Location = new System.Drawing.Point(2, 49);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new System.Drawing.Size(518, 64);
            this.btnInfo.TabIndex = 1;
            this.btnInfo.Text = "Phần mềm quản lý Sydara";
            this.btnInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnInfo.TileTextFontSize = MetroFramework.MetroTileTextSize.Tall;
            this.btnInfo.UseSelectable = true;
            this.btnInfo.UseStyleColors = true;
            // 
            // btnStatus
            // 
            this.btnStatus.ActiveControl = null;
            this.btnStatus.Location = new System.Drawing.Point(203, 119);
            this.btnStatus.Name = "btnStatus";
            this.btnStatus.Size = new System.Drawing.Size(143, 41);
            this.btnStatus.Style = MetroFramework.MetroColorStyle.Green;
            this.btnStatus.TabIndex = 18;
            this.btnStatus.Text = "Online";
            this.btnStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnStatus.UseSelectable = true;
            this.btnStatus.Click += new System.EventHandler(this.btnStatus_Click);
            // 
            // btnStatusOffline
            // 
            this.btnStatusOffline.ActiveControl = null;
            this.btnStatusOffline.Location = new System.Drawing.Point(204, 119);
            this.btnStatusOffline.Name = "btnStatusOffline";
            this.btnStatusOffline.Size = new System.Drawing.Size(143, 41);
            this.btnStatusOffline.Style = MetroFramework.MetroColorStyle.Silver;
            this.btnStatusOffline.TabIndex = 21;
            this.btnStatusOffline.Text = "Offline";
            this.btnStatusOffline.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnStatusOffline.UseSelectable = true;
            // 
            // lblTitle
            // 
            this.lblTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTitle.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lblTitle.Location = new System.Drawing.Point(1, 7);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(518, 39);
            this.lblTitle.TabIndex = 90;
            this.lblTitle.Tag = "s";
            this.lblTitle.Text = "Báo Cáo Online";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLine
            // 
            this.lblLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLine.BackColor = System.Drawing.Color.LightBlue;
            this.lblLine.Location = new System.Drawing.Point(-9, 46);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(541, 1);
            this.lblLine.TabIndex = 91;
            // 
            // btnESC
            // 
            this.btnESC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnESC.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnESC.ForeColor = System.Drawing.Color.Gray;
            this.btnESC.IconChar = FontAwesome.Sharp.IconChar.ArrowRightFromBracket;
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnESC.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnESC.IconSize = 24;
            this.btnESC.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnESC.Location = new System.Drawing.Point(477, 9);
            this.btnESC.Name = "btnESC";
            this.btnESC.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnESC.Size = new System.Drawing.Size(39, 34);
            this.btnESC.TabIndex = 1519;
            this.btnESC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnESC.UseVisualStyleBackColor = true;
            this.btnESC.Click += new System.EventHandler(this.btnESC_Click);
            // 
            // btnSetting
            // 
            this.btnSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSetting.ForeColor = System.Drawing.Color.Gray;
            this.btnSetting.IconChar = FontAwesome.Sharp.IconChar.Gear;
            this.btnSetting.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.btnSetting.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnSetting.IconSize = 24;
            this.btnSetting.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnSetting.Location = new System.Drawing.Point(8, 162);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.btnSetting.Size = new System.Drawing.Size(97, 34);
            this.btnSetting.TabIndex = 1520;
            this.btnSetting.Text = "Thiết lập";
            this.btnSetting.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSetting.UseVisualStyleBackColor = true;
            this.btnSetting.Click += new System.EventHandler(this.metroLink1_Click);
            // 
            // tsmInfo
            // 
            this.tsmInfo.IconChar = FontAwesome.Sharp.IconChar.Info;
            this.tsmInfo.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tsmInfo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tsmInfo.Name = "tsmInfo";
            this.tsmInfo.Size = new System.Drawing.Size(226, 38);
            this.tsmInfo.Text = "Thông Tin";
            // 
            // tsmExit
            // 
            this.tsmExit.IconChar = FontAwesome.Sharp.IconChar.ArrowRightFromBracket;
            this.tsmExit.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tsmExit.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tsmExit.Name = "tsmExit";
            this.tsmExit.Size = new System.Drawing.Size(226, 38);
            this.tsmExit.Text = "Thoát";
            // 
            // SchedulerManager
            // 
            this.ClientSize = new System.Drawing.Size(523, 198);
            this.ControlBox = false;
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.btnESC);
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnStatusOffline);
            this.Controls.Add(this.btnStatus);
            this.Controls.Add(this.btnInfo);
            this.Font = new System.Drawing.Font("Arial", 9.25F);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SchedulerManager";
            this.Padding = new System.Windows.Forms.Padding(12, 58, 12, 12);
            this.Resizable = false;
            this.ShadowType = MetroFramework.Forms.MetroFormShadowType.DropShadow;
            this.Text = "Phần mềm quản lý Sydara";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SchedulerManager_FormClosing);
            this.Load += new System.EventHandler(this.ServiceManager_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SchedulerManager_KeyDown);
            this.ctmAppTray.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notAppTray;
        private System.Windows.Forms.ContextMenuStrip ctmAppTray;    
        private MetroFramework.Controls.MetroTile btnInfo;
        private MetroFramework.Controls.MetroTile btnStatus;
        private MetroFramework.Controls.MetroTile btnStatusOffline;
        private System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.Label lblLine;
        protected FontAwesome.Sharp.IconButton btnESC;
        protected FontAwesome.Sharp.IconButton btnSetting;
        private FontAwesome.Sharp.IconMenuItem tsmInfo;
        private FontAwesome.Sharp.IconMenuItem tsmExit;


    }
}

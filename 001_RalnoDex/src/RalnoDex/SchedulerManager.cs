/*
 * Runs the scheduler process as a tray window. The constructor hides the form and publishes itself
 * in the static form field. When selfStart is set, it also sets up exception logging under a
 * versioned title, and it then starts Tasks.Run. Load refreshes the tray and tile texts and hides
 * the form again after Application.Run has shown it. Tray clicks and the Info item show the form;
 * Esc, the ESC button and cancelled closes hide it; the Exit item ends the message loop. SetStatus
 * flips the Online and Offline tiles from any thread.
 */
using TalriRo;
using PrineVo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RalnoDex
{
    /// <summary>
    /// Tray form. Closing just hides it, except at Windows shutdown or logoff; otherwise it ends only through the tray Exit item.
    /// </summary>
    public partial class SchedulerManager : MetroFramework.Forms.MetroForm
    {
        /// <summary>
        /// Holds the most recently constructed instance, assigned after the form has been hidden.
        /// </summary>
        public static SchedulerManager form;

        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
        private System.Windows.Forms.NotifyIcon notAppTray;
        private System.Windows.Forms.ContextMenuStrip ctmAppTray;
        private MetroFramework.Controls.MetroTile btnInfo;
        private MetroFramework.Controls.MetroTile btnStatus;
        private MetroFramework.Controls.MetroTile btnStatusOffline;
        private System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.Label lblLine;
        protected FontAwesome.Sharp.IconButton btnESC;
        protected FontAwesome.Sharp.IconButton btnSetting;
        #region Components

        private System.ComponentModel.IContainer components = null;
        private FontAwesome.Sharp.IconMenuItem tsmInfo;
        private FontAwesome.Sharp.IconMenuItem tsmExit;
        #endregion

        public SchedulerManager(bool selfStart = false)
        {
            InitializeComponent();
            if (DesignMode) return;
            // Tạo mặc định ẩn form
            ShowForm(false);
            form = this;
            if (selfStart)
            {
                // Any failure while building the title or calling HandleException.Init is
                // swallowed, so Tasks.Run below still starts.
                try
                {
                    // Lấy version từ AppTypes
                    string vers = AppTypes.Version;

                    // Sau đó mới đọc file .exe để lấy version thực tế
                    try
                    {
                        // The ProductVersion of AppManager.exe in the startup folder overrides
                        // AppTypes.Version. A missing or unreadable file falls back to a fixed
                        // version string.
                        string dir = System.IO.Path.Combine(Application.StartupPath, "AppManager.exe");
                        System.Diagnostics.FileVersionInfo fv = System.Diagnostics.FileVersionInfo.GetVersionInfo(dir);
                        vers = fv.ProductVersion;
                    }
                    catch
                    {
                        vers = "2023.3.7";
                    }
                    // A null or empty version adds no suffix; "1.2" makes the title AppTitle + "
                    // version 1.2".
                    vers = string.IsNullOrEmpty(vers) ? "" : " version " + vers;
                    string Title = AppTypes.AppTitle + vers;
                    HandleException.Init(Title, (msg, e) =>
                    {
                        // Only the message is logged; the exception object passed in is not.
                        logger.Error(msg);
                    });
                }
                catch { }
            }
            // Runs whether or not selfStart is set.
            Tasks.Run();
        }

        public void SetStatus(bool online)
        {
            // Invoke runs the change on the form's UI thread and waits for it. It throws when the
            // window handle does not exist yet or is gone, and the catch then drops the update.
            try
            {
                // vẫn đảm bảo UI update trên đúng thread của form
                this.Invoke((MethodInvoker)(() =>
                {
                    // The two tiles sit almost on top of each other, so exactly one of Online or
                    // Offline shows.
                    btnStatus.Visible = online;
                    btnStatusOffline.Visible = !online;
                }));
            }
            catch { }
        }
        private void ServiceManager_Load(object sender, EventArgs e)
        {
            if (this.DesignMode) return;
            //Lấy số phiên bản
            string vers = AppTypes.Version;
            vers = string.IsNullOrEmpty(vers) ? "" : " version " + vers;
            // This title uses AppTypes.Version alone, not the executable's file version read in
            // the constructor, so it can differ from the title given to HandleException.
            notAppTray.BalloonTipTitle = AppTypes.AppTitle + vers;
            notAppTray.BalloonTipText = notAppTray.BalloonTipTitle;
            btnInfo.Text = notAppTray.BalloonTipTitle;
            // Application.Run makes the main form visible after its Load, so it is hidden again
            // once that is done (hidden here, it stayed shown over the main program's window).
            BeginInvoke((MethodInvoker)(() => ShowForm(false)));

            // The tray menu items get their Click handlers here rather than in
            // InitializeComponent, so they do nothing until Load has run.
            tsmInfo.Click += new System.EventHandler(this.tsmInfo_Click);
            tsmExit.Click += new System.EventHandler(this.tsmExit_Click);
        }

        private void ctmAppTray_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void notAppTray_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            tsmInfo_Click(sender, e);
        }

        private void tsmInfo_Click(object sender, EventArgs e)
        {
            ShowForm(true);
        }

        private void tsmExit_Click(object sender, EventArgs e)
        {
            // Ending the message loop makes Application.Run in Main return, which releases the
            // single-instance mutex.
            Application.ExitThread();
            Application.Exit();
        }

        /// <summary>
        /// Hiding also minimizes the window and removes it from the taskbar. Showing restores it,
        /// centers it and brings it to the front.
        /// </summary>
        private void ShowForm(bool show)
        {
            this.Visible = show;
            this.WindowState = show ? FormWindowState.Normal : FormWindowState.Minimized;
            this.ShowInTaskbar = show;
            this.ShowIcon = show;
            if (show)
            {
                this.StartPosition = FormStartPosition.CenterScreen;
                this.Show();
                this.Activate();
                this.Focus();
            }
            else
                this.Hide();
        }

        /// <summary>
        /// Unless Windows is shutting down or logging off, the closing is cancelled and the form
        /// only hidden, so the process keeps running in the tray.
        /// </summary>
        private void SchedulerManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only CloseReason.WindowsShutDown passes; a user close, Task Manager or an
            // application exit is cancelled here.
            if (e.CloseReason == CloseReason.WindowsShutDown) return;
            e.Cancel = true;
            ShowForm(false);
        }

        private void btnStatus_Click(object sender, EventArgs e)
        {
        }

        private void SchedulerManager_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Esc reaches this handler even when a child control
            // has focus.
            if (e.KeyCode == Keys.Escape)
            {
                ShowForm(false);
            }
        }

        private void btnESC_Click(object sender, EventArgs e)
        {
            ShowForm(false);
        }

        private void metroLink1_Click(object sender, EventArgs e)
        {

        }

        private void notAppTray_MouseClick(object sender, MouseEventArgs e)
        {
            // A left click shows the form; the right button is left to the tray's context menu.
            if (e.Button == MouseButtons.Left)
            {
                ShowForm(true);
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The container owns the tray icon and its menu, so disposing it also removes the icon
            // from the tray.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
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
            this.tsmInfo = new FontAwesome.Sharp.IconMenuItem();
            this.tsmExit = new FontAwesome.Sharp.IconMenuItem();
            this.btnInfo = new MetroFramework.Controls.MetroTile();
            this.btnStatus = new MetroFramework.Controls.MetroTile();
            this.btnStatusOffline = new MetroFramework.Controls.MetroTile();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.btnESC = new FontAwesome.Sharp.IconButton();
            this.btnSetting = new FontAwesome.Sharp.IconButton();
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
            this.notAppTray.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notAppTray_MouseClick);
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
            // tsmInfo
            // 
            this.tsmInfo.IconChar = FontAwesome.Sharp.IconChar.Info;
            this.tsmInfo.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tsmInfo.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tsmInfo.Name = "tsmInfo";
            this.tsmInfo.Size = new System.Drawing.Size(226, 38);
            this.tsmInfo.Text = "Thông Tin";
            // 
            // tsmExit
            // 
            this.tsmExit.IconChar = FontAwesome.Sharp.IconChar.ArrowRightFromBracket;
            this.tsmExit.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
            this.tsmExit.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tsmExit.Name = "tsmExit";
            this.tsmExit.Size = new System.Drawing.Size(226, 38);
            this.tsmExit.Text = "Thoát";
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
            this.btnESC.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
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
            this.btnSetting.IconColor = System.Drawing.Color.FromArgb(0, 122, 204);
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

    }
}

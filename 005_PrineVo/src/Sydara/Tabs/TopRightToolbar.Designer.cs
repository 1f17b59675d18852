namespace Sydara.Tabs
{
    partial class TopRightToolbar
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.userToolStrip = new System.Windows.Forms.ToolStrip();
            this.searchBox = new PrineVo.Search.GlobalSearchBox();
            this.searchHost = new System.Windows.Forms.ToolStripControlHost(this.searchBox);
            this.recentOpenButton = new FontAwesome.Sharp.IconDropDownButton();
            this.notificationButton = new FontAwesome.Sharp.IconDropDownButton();
            this.userButton = new FontAwesome.Sharp.IconToolStripButton();
            this.settingButton = new FontAwesome.Sharp.IconDropDownButton();
            this.userOptionsMenu = new PrineVo.Controls.FlatContextMenuStrip(this.components);
            this.miMyProfile = new FontAwesome.Sharp.IconMenuItem();
            this.miSettings = new FontAwesome.Sharp.IconMenuItem();
            this.miDatabase = new FontAwesome.Sharp.IconMenuItem();
            this.miJobStatus = new FontAwesome.Sharp.IconMenuItem();
            this.miHelp = new FontAwesome.Sharp.IconMenuItem();
            this.miLogout = new FontAwesome.Sharp.IconMenuItem();
            this.miExit = new FontAwesome.Sharp.IconMenuItem();
            this.userToolStrip.SuspendLayout();
            this.userOptionsMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // userToolStrip
            // 
            this.userToolStrip.BackColor = System.Drawing.Color.White;
            this.userToolStrip.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.userToolStrip.CanOverflow = false;
            this.userToolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.userToolStrip.GripMargin = new System.Windows.Forms.Padding(2, 1, 1, 2);
            this.userToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.userToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.userToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.searchHost,
            this.recentOpenButton,
            this.notificationButton,
            this.userButton,
            this.settingButton});
            this.userToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.userToolStrip.Location = new System.Drawing.Point(0, 0);
            this.userToolStrip.Name = "userToolStrip";
            this.userToolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.userToolStrip.ShowItemToolTips = true;
            this.userToolStrip.Size = new System.Drawing.Size(468, 26);
            this.userToolStrip.TabIndex = 0;
            // 
            // searchBox
            // 
            this.searchBox.Size = new System.Drawing.Size(PreferredGlobalSearchWidth, 24);
            // 
            // searchHost
            // 
            this.searchHost.AutoSize = false;
            this.searchHost.Margin = new System.Windows.Forms.Padding(4, 0, 8, 0);
            this.searchHost.Padding = System.Windows.Forms.Padding.Empty;
            this.searchHost.Size = new System.Drawing.Size(PreferredGlobalSearchWidth, 24);
            this.searchHost.ToolTipText = "Tìm hàng hóa, khách hàng, chứng từ (Ctrl+K)";
            // 
            // recentOpenButton
            // 
            this.recentOpenButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.recentOpenButton.IconChar = FontAwesome.Sharp.IconChar.ClockRotateLeft;
            this.recentOpenButton.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.recentOpenButton.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.recentOpenButton.IconSize = 24;
            this.recentOpenButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.recentOpenButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.recentOpenButton.Name = "recentOpenButton";
            this.recentOpenButton.Size = new System.Drawing.Size(38, 23);
            this.recentOpenButton.Text = "Gần đây";
            this.recentOpenButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.recentOpenButton.Click += new System.EventHandler(this.recentOpenButton_Click);
            // 
            // notificationButton
            // 
            this.notificationButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.notificationButton.IconChar = FontAwesome.Sharp.IconChar.Bell;
            this.notificationButton.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.notificationButton.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.notificationButton.IconSize = 24;
            this.notificationButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.notificationButton.Name = "notificationButton";
            this.notificationButton.Size = new System.Drawing.Size(38, 23);
            this.notificationButton.Text = "Thông báo";
            this.notificationButton.Click += new System.EventHandler(this.notificationButton_Click);
            // 
            // userButton
            // 
            this.userButton.IconChar = FontAwesome.Sharp.IconChar.UserAlt;
            this.userButton.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.userButton.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.userButton.IconSize = 24;
            this.userButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.userButton.Name = "userButton";
            this.userButton.Size = new System.Drawing.Size(69, 23);
            this.userButton.Text = "admin";
            this.userButton.Click += new System.EventHandler(this.userButton_Click);
            // 
            // settingButton
            // 
            this.settingButton.DropDown = this.userOptionsMenu;
            this.settingButton.IconChar = FontAwesome.Sharp.IconChar.Cog;
            this.settingButton.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.settingButton.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.settingButton.IconSize = 24;
            this.settingButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.settingButton.Name = "settingButton";
            this.settingButton.Size = new System.Drawing.Size(89, 23);
            this.settingButton.Text = "Thiết lập";
            // 
            // userOptionsMenu
            // 
            this.userOptionsMenu.FlatMenuButtonOwner = false;
            this.userOptionsMenu.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.userOptionsMenu.UseCustomStyle = false;
            this.userOptionsMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.userOptionsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.miMyProfile,
            this.miSettings,
            this.miDatabase,
            this.miJobStatus,
            this.miHelp,
            this.miLogout,
            this.miExit});
            this.userOptionsMenu.Name = "userOptionsMenu";
            this.userOptionsMenu.OwnerItem = this.settingButton;
            this.userOptionsMenu.Size = new System.Drawing.Size(220, 214);
            // 
            // miMyProfile
            // 
            this.miMyProfile.IconChar = FontAwesome.Sharp.IconChar.CircleUser;
            this.miMyProfile.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.miMyProfile.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.miMyProfile.IconSize = 20;
            this.miMyProfile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miMyProfile.Name = "miMyProfile";
            this.miMyProfile.Size = new System.Drawing.Size(219, 30);
            this.miMyProfile.Text = "Cá nhân";
            this.miMyProfile.Click += new System.EventHandler(this.miMyProfile_Click);
            // 
            // miSettings
            // 
            this.miSettings.IconChar = FontAwesome.Sharp.IconChar.Sliders;
            this.miSettings.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.miSettings.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.miSettings.IconSize = 20;
            this.miSettings.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miSettings.Name = "miSettings";
            this.miSettings.Size = new System.Drawing.Size(219, 30);
            this.miSettings.Text = "Thiết lập";
            this.miSettings.Click += new System.EventHandler(this.miSettings_Click);
            // 
            // miDatabase
            // 
            this.miDatabase.IconChar = FontAwesome.Sharp.IconChar.Server;
            this.miDatabase.IconColor = System.Drawing.Color.FromArgb(44, 146, 94);
            this.miDatabase.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.miDatabase.IconSize = 20;
            this.miDatabase.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miDatabase.Name = "miDatabase";
            this.miDatabase.Size = new System.Drawing.Size(219, 30);
            this.miDatabase.Text = "Kết nối dữ liệu";
            this.miDatabase.Click += new System.EventHandler(this.miDatabase_Click);
            // 
            // miJobStatus
            // 
            this.miJobStatus.IconChar = FontAwesome.Sharp.IconChar.Clock;
            this.miJobStatus.IconColor = PrineVo.Controls.FlatGlobalLayout.PrimaryColor;
            this.miJobStatus.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.miJobStatus.IconSize = 20;
            this.miJobStatus.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miJobStatus.Name = "miJobStatus";
            this.miJobStatus.Size = new System.Drawing.Size(219, 30);
            this.miJobStatus.Text = "Trạng thái công việc";
            this.miJobStatus.Click += new System.EventHandler(this.miJobStatus_Click);
            // 
            // miHelp
            // 
            this.miHelp.IconChar = FontAwesome.Sharp.IconChar.LifeRing;
            this.miHelp.IconColor = System.Drawing.Color.FromArgb(245, 130, 32);
            this.miHelp.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.miHelp.IconSize = 20;
            this.miHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miHelp.Name = "miHelp";
            this.miHelp.Size = new System.Drawing.Size(219, 30);
            this.miHelp.Text = "Trợ giúp";
            this.miHelp.Click += new System.EventHandler(this.miHelp_Click);
            // 
            // miLogout
            // 
            this.miLogout.IconChar = FontAwesome.Sharp.IconChar.RightFromBracket;
            this.miLogout.IconColor = System.Drawing.Color.FromArgb(73, 84, 228);
            this.miLogout.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.miLogout.IconSize = 20;
            this.miLogout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miLogout.Name = "miLogout";
            this.miLogout.Size = new System.Drawing.Size(219, 30);
            this.miLogout.Text = "Đăng xuất";
            this.miLogout.Click += new System.EventHandler(this.miLogout_Click);
            // 
            // miExit
            // 
            this.miExit.IconChar = FontAwesome.Sharp.IconChar.PowerOff;
            this.miExit.IconColor = System.Drawing.Color.FromArgb(220, 37, 118);
            this.miExit.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.miExit.IconSize = 20;
            this.miExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.miExit.Name = "miExit";
            this.miExit.Size = new System.Drawing.Size(219, 30);
            this.miExit.Text = "Thoát";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // TopRightToolbar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.userToolStrip);
            this.Margin = System.Windows.Forms.Padding.Empty;
            this.Name = "TopRightToolbar";
            this.Size = new System.Drawing.Size(468, 26);
            this.userToolStrip.ResumeLayout(false);
            this.userToolStrip.PerformLayout();
            this.userOptionsMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolStrip userToolStrip;
        private PrineVo.Search.GlobalSearchBox searchBox;
        private System.Windows.Forms.ToolStripControlHost searchHost;
        private FontAwesome.Sharp.IconDropDownButton recentOpenButton;
        private FontAwesome.Sharp.IconDropDownButton notificationButton;
        private FontAwesome.Sharp.IconToolStripButton userButton;
        private FontAwesome.Sharp.IconDropDownButton settingButton;
        private PrineVo.Controls.FlatContextMenuStrip userOptionsMenu;
        private FontAwesome.Sharp.IconMenuItem miMyProfile;
        private FontAwesome.Sharp.IconMenuItem miSettings;
        private FontAwesome.Sharp.IconMenuItem miDatabase;
        private FontAwesome.Sharp.IconMenuItem miJobStatus;
        private FontAwesome.Sharp.IconMenuItem miHelp;
        private FontAwesome.Sharp.IconMenuItem miLogout;
        private FontAwesome.Sharp.IconMenuItem miExit;
    }
}

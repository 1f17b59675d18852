namespace Sydara.Tabs
{
    using FontAwesome.Sharp;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using PrineVo;
    using PrineVo.Controls.Panels;
    using PrineVo.Controls;

    partial class SydaraTabs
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraTabs));
            pnlTop = new FlatPanel();
            tosTopButtons = new PrineVo.Controls.Panels.SydaraToolstrip(components);
            tlsHome = new IconDropDownButton();
            tlsCal = new IconToolStripButton();
            tosUser = new ToolStrip();
            tlsRecentOpen = new IconDropDownButton();
            tlsNotifiation = new IconDropDownButton();
            tlsUser = new IconToolStripButton();
            tlsSetting = new IconDropDownButton();
            dmUserOptions = new PrineVo.Controls.FlatContextMenuStrip(components);
            miMyProfile = new FontAwesome.Sharp.IconMenuItem();
            miSettings = new FontAwesome.Sharp.IconMenuItem();
            miDatabase = new FontAwesome.Sharp.IconMenuItem();
            miJobStatus = new FontAwesome.Sharp.IconMenuItem();
            miHelp = new FontAwesome.Sharp.IconMenuItem();
            miLogout = new FontAwesome.Sharp.IconMenuItem();
            miExit = new FontAwesome.Sharp.IconMenuItem();
            lblLine = new Label();
            pnlTop.SuspendLayout();
            tosTopButtons.SuspendLayout();
            tosUser.SuspendLayout();
            dmUserOptions.SuspendLayout();
            SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLine.BackColor = Color.FromArgb(0, 174, 219);
            this.lblLine.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLine.Location = new System.Drawing.Point(0, 26);
            this.lblLine.Margin = new System.Windows.Forms.Padding(0);
            this.lblLine.Name = "lblLine";
            this.lblLine.Size = new System.Drawing.Size(960, 3);
            this.lblLine.TabIndex = 12;
            this.lblLine.Text = "label1";
            // 
            // pnlTop
            // 
            pnlTop.BackColor = Color.White;
            pnlTop.BackColorStyle = FlatThemeStyle.Supernova;
            
            pnlTop.Controls.Add(tosTopButtons);
            pnlTop.Controls.Add(tosUser);
            pnlTop.Customizeable = true;
            pnlTop.Dock = DockStyle.Top;
            pnlTop.FlatBorderRadius = 0;
            pnlTop.Location = new System.Drawing.Point(0, 0);
            pnlTop.Margin = new Padding(0);
            pnlTop.Name = "pnlTop";
            pnlTop.Size = new System.Drawing.Size(825, 26);
            pnlTop.TabIndex = 11;
            pnlTop.TabStop = true;
            pnlTop.UseBackColorStyle = false;
            // 
            // tosTopButtons
            // 
            tosTopButtons.BackColor = Color.White;
            tosTopButtons.BackgroundImageLayout = ImageLayout.None;
            tosTopButtons.CanOverflow = false;
            tosTopButtons.Dock = DockStyle.None;
            tosTopButtons.GripMargin = new Padding(2, 2, 0, 2);
            tosTopButtons.GripStyle = ToolStripGripStyle.Hidden;
            tosTopButtons.ImageAlign = ContentAlignment.TopLeft;
            tosTopButtons.ImageScaling = ToolStripItemImageScaling.SizeToFit;
            tosTopButtons.IsLoadModule = false;
            tosTopButtons.Items.AddRange(new ToolStripItem[] { tlsHome, tlsCal });
            tosTopButtons.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            tosTopButtons.Location = new System.Drawing.Point(0, 0);
            tosTopButtons.Margin = new Padding(0, 0, 18, 0);
            tosTopButtons.Name = "tosTopButtons";
            tosTopButtons.Padding = new Padding(0);
            tosTopButtons.ShowItemToolTips = false;
            tosTopButtons.Size = new System.Drawing.Size(31, 25);
            tosTopButtons.TabIndex = 14;
            tosTopButtons.Tag = "N";
            tosTopButtons.TextImageRelation = TextImageRelation.ImageBeforeText;
            // 
            // tlsHome
            // 
            tlsHome.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tlsHome.IconChar = IconChar.HomeLg;
            tlsHome.IconColor = Color.FromArgb(47, 168, 210);
            tlsHome.IconFont = IconFont.Auto;
            tlsHome.ImageTransparentColor = Color.Magenta;
            tlsHome.Name = "tlsHome";
            tlsHome.Size = new Size(29, 22);
            tlsHome.Text = "Home";
            tlsHome.Click += tlsHome_Click;
            // 
            // tlsCal
            // 
            tlsCal.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tlsCal.IconChar = IconChar.Calculator;
            tlsCal.IconColor = Color.FromArgb(47, 168, 210);
            tlsCal.IconFont = IconFont.Auto;
            tlsCal.ImageTransparentColor = Color.Magenta;
            tlsCal.Name = "tlsCal";
            tlsCal.Size = new Size(29, 22);
            tlsCal.Text = "Máy tính";
            tlsCal.Click += tlsCal_Click;
            // 
            // tosUser
            // 
            tosUser.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            tosUser.BackColor = Color.Transparent;
            tosUser.BackgroundImageLayout = ImageLayout.None;
            tosUser.Dock = DockStyle.None;
            tosUser.GripMargin = new Padding(2, 1, 1, 2);
            tosUser.GripStyle = ToolStripGripStyle.Hidden;
            tosUser.ImageScalingSize = new Size(24, 24);
            tosUser.Items.AddRange(new ToolStripItem[] { tlsRecentOpen, tlsNotifiation, tlsUser, tlsSetting });
            tosUser.Location = new System.Drawing.Point(357, 0);
            tosUser.Name = "tosUser";
            tosUser.Size = new Size(467, 26);
            tosUser.TabIndex = 15;
            // 
            // tlsRecentOpen
            // 
            tlsRecentOpen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tlsRecentOpen.IconChar = IconChar.ClockRotateLeft;
            tlsRecentOpen.IconColor = Color.FromArgb(0, 122, 204);
            tlsRecentOpen.IconFont = IconFont.Auto;
            tlsRecentOpen.IconSize = 32;
            tlsRecentOpen.ImageAlign = ContentAlignment.MiddleRight;
            tlsRecentOpen.ImageTransparentColor = Color.Magenta;
            tlsRecentOpen.Name = "tlsRecentOpen";
            tlsRecentOpen.Size = new Size(107, 28);
            tlsRecentOpen.Text = "Gần đây";
            tlsRecentOpen.TextAlign = ContentAlignment.MiddleLeft;
            tlsRecentOpen.Click += tlsRecentOpen_Click;
            // 
            // tlsNotifiation
            // 
            tlsNotifiation.DisplayStyle = ToolStripItemDisplayStyle.Image;
            tlsNotifiation.IconChar = IconChar.Bell;
            tlsNotifiation.IconColor = Color.FromArgb(0, 122, 204);
            tlsNotifiation.IconFont = IconFont.Auto;
            tlsNotifiation.IconSize = 48;
            tlsNotifiation.ImageTransparentColor = Color.Magenta;
            tlsNotifiation.Name = "tlsNotifiation";
            tlsNotifiation.Size = new Size(37, 28);
            tlsNotifiation.Text = "Thông báo";
            tlsNotifiation.Click += tlsNotifiation_Click;
            // 
            // tlsUser
            // 
            tlsUser.IconChar = IconChar.UserAlt;
            tlsUser.IconColor = Color.FromArgb(0, 122, 204);
            tlsUser.IconFont = IconFont.Auto;
            tlsUser.IconSize = 24;
            tlsUser.ImageTransparentColor = Color.Magenta;
            tlsUser.Name = "tlsUser";
            tlsUser.Size = new Size(69, 28);
            tlsUser.Text = "admin";
            tlsUser.Click += tlsUser_Click;
            // 
            // tlsSetting
            // 
            tlsSetting.DropDown = dmUserOptions;
            tlsSetting.IconChar = IconChar.Cog;
            tlsSetting.IconColor = Color.FromArgb(0, 122, 204);
            tlsSetting.IconFont = IconFont.Auto;
            tlsSetting.IconSize = 24;
            tlsSetting.ImageTransparentColor = Color.Magenta;
            tlsSetting.Name = "tlsSetting";
            tlsSetting.Size = new Size(89, 28);
            tlsSetting.Text = "Thiết lập";
            // 
            // dmUserOptions
            // 
            dmUserOptions.FlatMenuButtonOwner = false;
            dmUserOptions.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            dmUserOptions.UseCustomStyle = false;
            dmUserOptions.ImageScalingSize = new Size(20, 20);
            dmUserOptions.Items.AddRange(new ToolStripItem[] { miMyProfile, miSettings, miDatabase, miJobStatus, miHelp, miLogout, miExit });
            dmUserOptions.Name = "dmUserOptions";
            dmUserOptions.OwnerItem = tlsSetting;
            dmUserOptions.Size = new Size(220, 214);
            // 
            // miMyProfile
            // 
            miMyProfile.IconChar = IconChar.CircleUser;
            miMyProfile.IconColor = Color.FromArgb(0, 122, 204);
            miMyProfile.IconFont = IconFont.Auto;
            miMyProfile.IconSize = 20;
            miMyProfile.ImageScaling = ToolStripItemImageScaling.None;
            miMyProfile.Name = "miMyProfile";
            miMyProfile.Size = new Size(219, 30);
            miMyProfile.Text = "Cá nhân";
            miMyProfile.Click += miMyProfile_Click;
            // 
            // miSettings
            // 
            miSettings.IconChar = IconChar.Sliders;
            miSettings.IconColor = Color.FromArgb(0, 122, 204);
            miSettings.IconFont = IconFont.Auto;
            miSettings.IconSize = 20;
            miSettings.ImageScaling = ToolStripItemImageScaling.None;
            miSettings.Name = "miSettings";
            miSettings.Size = new Size(219, 30);
            miSettings.Text = "Thiết lập";
            miSettings.Click += miSettings_Click;
            // 
            // miDatabase
            // 
            miDatabase.IconChar = IconChar.Server;
            miDatabase.IconColor = Color.FromArgb(44, 146, 94);
            miDatabase.IconFont = IconFont.Auto;
            miDatabase.IconSize = 20;
            miDatabase.ImageScaling = ToolStripItemImageScaling.None;
            miDatabase.Name = "miDatabase";
            miDatabase.Size = new Size(219, 30);
            miDatabase.Text = "Kết nối dữ liệu";
            miDatabase.Click += miDatabase_Click;
            // 
            // miJobStatus
            // 
            miJobStatus.IconChar = IconChar.Clock;
            miJobStatus.IconColor = Color.FromArgb(0, 122, 204);
            miJobStatus.IconFont = IconFont.Auto;
            miJobStatus.IconSize = 20;
            miJobStatus.ImageScaling = ToolStripItemImageScaling.None;
            miJobStatus.Name = "miJobStatus";
            miJobStatus.Size = new Size(219, 30);
            miJobStatus.Text = "Trạng thái công việc";
            miJobStatus.Click += miJobStatus_Click;
            // 
            // miHelp
            // 
            miHelp.IconChar = IconChar.LifeRing;
            miHelp.IconColor = Color.FromArgb(245, 130, 32);
            miHelp.IconFont = IconFont.Auto;
            miHelp.IconSize = 20;
            miHelp.ImageScaling = ToolStripItemImageScaling.None;
            miHelp.Name = "miHelp";
            miHelp.Size = new Size(219, 30);
            miHelp.Text = "Trợ giúp";
            miHelp.Click += miHelp_Click;
            // 
            // miLogout
            // 
            miLogout.IconChar = IconChar.RightFromBracket;
            miLogout.IconColor = Color.FromArgb(73, 84, 228);
            miLogout.IconFont = IconFont.Auto;
            miLogout.IconSize = 20;
            miLogout.ImageScaling = ToolStripItemImageScaling.None;
            miLogout.Name = "miLogout";
            miLogout.Size = new Size(219, 30);
            miLogout.Text = "Đăng xuất";
            miLogout.Click += miLogout_Click;
            // 
            // miExit
            // 
            miExit.IconChar = IconChar.PowerOff;
            miExit.IconColor = Color.FromArgb(220, 37, 118);
            miExit.IconFont = IconFont.Auto;
            miExit.IconSize = 20;
            miExit.ImageScaling = ToolStripItemImageScaling.None;
            miExit.Name = "miExit";
            miExit.Size = new Size(219, 30);
            miExit.Text = "Thoát";
            miExit.Click += miExit_Click;
            // 
            // SydaraTabs
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size(825, 413);
            ControlBox = false;
            Controls.Add(lblLine);
            Controls.Add(pnlTop);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            Margin = new Padding(2);
            Name = "SydaraTabs";
            Padding = new Padding(0, 0, 0, 2);
            StartPosition = FormStartPosition.CenterScreen;
            WindowState = FormWindowState.Maximized;
            Load += new System.EventHandler(TitleBarTabs_Load);
            SizeChanged += SydaraTabs_SizeChanged;
            pnlTop.ResumeLayout(false);
            pnlTop.PerformLayout();
            tosTopButtons.ResumeLayout(false);
            tosTopButtons.PerformLayout();
            tosUser.ResumeLayout(false);
            tosUser.PerformLayout();
            dmUserOptions.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        private FlatPanel pnlTop;
        private FlatContextMenuStrip dmUserOptions;
        private FontAwesome.Sharp.IconMenuItem miMyProfile;
        private FontAwesome.Sharp.IconMenuItem miSettings;
        private FontAwesome.Sharp.IconMenuItem miJobStatus;
        private FontAwesome.Sharp.IconMenuItem miHelp;
        private FontAwesome.Sharp.IconMenuItem miLogout;
        private FontAwesome.Sharp.IconMenuItem miExit;
        private SydaraToolstrip tosTopButtons;
        private Label lblLine;
        private ToolStrip tosUser;
        private IconDropDownButton tlsNotifiation;
        private IconToolStripButton tlsUser;
        private IconDropDownButton tlsSetting;
        private IconMenuItem miDatabase;
        private IconDropDownButton tlsRecentOpen;
        private IconDropDownButton tlsHome;
        private IconToolStripButton tlsCal;
    }
}

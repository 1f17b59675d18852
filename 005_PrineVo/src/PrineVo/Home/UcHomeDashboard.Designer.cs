using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Home.Dialogs;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using FontAwesome.Sharp;

namespace PrineVo.Home
{
    partial class UcHomeDashboard
    {
        /// <summary> 
        /// Biến dùng trong thiết kế trình biên dịch. 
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
            this.SuspendLayout();
            this.BackColor = System.Drawing.Color.FromArgb(248, 250, 252);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AutoScroll = true;

            InitBanner();
            InitQuickActionsSection();
            InitWidgetsContainer();

            this.Controls.Add(this.pnlWidgetsScrollContainer); // Fill còn lại (= BOTTOM)
            this.Controls.Add(this.pnlQuickActionsSection);    // Top
            this.Controls.Add(this.pnlBanner);                 // First (dock cao hơn = ăn trước Top)

            this.ResumeLayout(false);
        }

        private Panel pnlBanner;
        private Panel pnlQuickActionsSection;
        private FlowLayoutPanel flowQuickActions;
        private Panel pnlWidgetsScrollContainer;
        private TableLayoutPanel tblWidgets;

        private IconPictureBox picUserAvatar;
        private System.Windows.Forms.PictureBox picUserPhoto;
        private Label lblGreeting;
        private Label lblDateSubtitle;
        private ComboBox cboTemplate;
        private IconButton btnCustomize;
        private IconButton btnRefresh;
        private Label lblQuickActionsTitle;
        private LinkLabel lnkEditBookmarks;
        private LinkLabel lnkAddWidget;

        private void InitBanner()
        {
            pnlBanner = new Panel
            {
                Dock = DockStyle.Top,
                Height = 85,
                BackColor = Color.White,
                Padding = new Padding(16, 12, 16, 12)
            };

            picUserAvatar = new IconPictureBox
            {
                IconChar = IconChar.CircleUser,
                IconColor = Home.Services.HomeTheme.PrimaryColor,
                IconSize = 48,
                Size = new System.Drawing.Size(48, 48),
                Location = new System.Drawing.Point(16, 16),
                BackColor = Color.Transparent
            };

            picUserPhoto = new System.Windows.Forms.PictureBox
            {
                Size = new System.Drawing.Size(48, 48),
                Location = new System.Drawing.Point(16, 16),
                SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom,
                BackColor = Color.Transparent,
                Visible = false
            };

            string dashboardUser = string.IsNullOrEmpty(CurrentUser.FullName)
                ? (CurrentUser.User ?? "Người dùng")
                : CurrentUser.FullName;

            lblGreeting = new Label
            {
                Text = "Xin chào, " + dashboardUser + "!",
                Font = new System.Drawing.Font("Segoe UI", 13.5f, System.Drawing.FontStyle.Bold),
                ForeColor = Color.FromArgb(15, 23, 42),
                Location = new System.Drawing.Point(72, 14),
                AutoSize = true
            };

            // Viết hoa chữ cái đầu tiên cho ngày trong tuần (định dạng tiếng Việt)
            var cultureVN = new System.Globalization.CultureInfo("vi-VN");
            string dayOfWeek = DateTime.Now.ToString("dddd, dd/MM/yyyy", cultureVN);
            if (!string.IsNullOrEmpty(dayOfWeek) && dayOfWeek.Length > 1)
            {
                dayOfWeek = char.ToUpper(dayOfWeek[0]) + dayOfWeek.Substring(1);
            }

            lblDateSubtitle = new Label
            {
                Text = "Hôm nay là " + dayOfWeek + ". Chúc bạn một ngày làm việc hiệu quả!",
                Font = new System.Drawing.Font("Segoe UI", 9f),
                ForeColor = Color.FromArgb(100, 116, 139),
                Location = new System.Drawing.Point(74, 42),
                AutoSize = true
            };

            var lblTplLabel = new Label
            {
                Text = "Mẫu giao diện:",
                Font = new System.Drawing.Font("Segoe UI", 8.5f),
                ForeColor = Color.FromArgb(100, 116, 139),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Location = new System.Drawing.Point(this.Width - 430, 16),
                AutoSize = true
            };

            cboTemplate = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Width = 200,
                Font = new System.Drawing.Font("Segoe UI", 9f),
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Location = new System.Drawing.Point(this.Width - 340, 13)
            };
            cboTemplate.Items.Add(HomeTemplateHelper.GetTitle(HomeTemplateType.Default));
            cboTemplate.Items.Add(HomeTemplateHelper.GetTitle(HomeTemplateType.Admin));
            cboTemplate.Items.Add(HomeTemplateHelper.GetTitle(HomeTemplateType.Sale));
            cboTemplate.Items.Add(HomeTemplateHelper.GetTitle(HomeTemplateType.Kho));
            cboTemplate.Items.Add(HomeTemplateHelper.GetTitle(HomeTemplateType.CongNo));
            cboTemplate.SelectedIndexChanged += OnTemplateChanged;

            btnCustomize = new IconButton
            {
                IconChar = IconChar.Sliders,
                IconColor = Color.FromArgb(71, 85, 105),
                IconSize = 16,
                Text = "Tùy biến",
                TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText,
                Font = new System.Drawing.Font("Segoe UI", 9f),
                ForeColor = Color.FromArgb(71, 85, 105),
                FlatStyle = FlatStyle.Flat,
                Width = 90,
                Height = 30,
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Location = new System.Drawing.Point(this.Width - 130, 12),
                Cursor = System.Windows.Forms.Cursors.Hand,
                BackColor = Color.White
            };
            btnCustomize.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnCustomize.Click += OnCustomizeClick;

            btnRefresh = new IconButton
            {
                IconChar = IconChar.Rotate,
                IconColor = Color.FromArgb(71, 85, 105),
                IconSize = 15,
                FlatStyle = FlatStyle.Flat,
                Width = 32,
                Height = 30,
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Location = new System.Drawing.Point(this.Width - 36, 12),
                Cursor = System.Windows.Forms.Cursors.Hand,
                BackColor = Color.White
            };
            btnRefresh.FlatAppearance.BorderColor = Color.FromArgb(203, 213, 225);
            btnRefresh.Click += async (s, e) => await ReloadDashboardAsync();

            pnlBanner.Controls.Add(lblTplLabel);
            pnlBanner.Controls.Add(cboTemplate);
            pnlBanner.Controls.Add(btnCustomize);
            pnlBanner.Controls.Add(btnRefresh);
            pnlBanner.Controls.Add(lblDateSubtitle);
            pnlBanner.Controls.Add(lblGreeting);
            pnlBanner.Controls.Add(picUserPhoto);
            pnlBanner.Controls.Add(picUserAvatar);
        }

        private void InitQuickActionsSection()
        {
            pnlQuickActionsSection = new Panel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                BackColor = Color.FromArgb(248, 250, 252),
                Padding = new Padding(16, 12, 16, 4)
            };

            Panel titleRow = new Panel
            {
                Dock = DockStyle.Top,
                Height = 28
            };

            lblQuickActionsTitle = new Label
            {
                Text = "Thao tác nhanh",
                Font = new System.Drawing.Font("Segoe UI", 11f, System.Drawing.FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location = new System.Drawing.Point(0, 0),
                AutoSize = true
            };

            lnkEditBookmarks = new LinkLabel
            {
                Text = "✏️ Tùy biến",
                Font = new System.Drawing.Font("Segoe UI", 9f),
                LinkColor = Home.Services.HomeTheme.PrimaryColor,
                ActiveLinkColor = Home.Services.HomeTheme.DarkActiveColor,
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Location = new System.Drawing.Point(titleRow.Width - 140, 2),
                AutoSize = true,
                Cursor = System.Windows.Forms.Cursors.Hand
            };
            lnkEditBookmarks.LinkClicked += (s, e) =>
            {
                _isEditBookmarks = !_isEditBookmarks;
                lnkEditBookmarks.Text = _isEditBookmarks ? "✅ Xong" : "✏️ Tùy biến thao tác";
                RenderBookmarks();
            };

            titleRow.Controls.Add(lnkEditBookmarks);
            titleRow.Controls.Add(lblQuickActionsTitle);

            flowQuickActions = new FlowLayoutPanel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = true,
                Padding = new Padding(0, 4, 0, 8),
                BackColor = Color.FromArgb(248, 250, 252)
            };

            pnlQuickActionsSection.Controls.Add(flowQuickActions);
            pnlQuickActionsSection.Controls.Add(titleRow);
        }

        private void InitWidgetsContainer()
        {
            pnlWidgetsScrollContainer = new Panel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                Padding = new Padding(16, 8, 16, 16),
                BackColor = Color.FromArgb(248, 250, 252)
            };

            Panel titleRow = new Panel
            {
                Dock = DockStyle.Top,
                Height = 32,
                Padding = new Padding(0, 0, 0, 6)
            };

            Label lblWidgetsTitle = new Label
            {
                Text = "Báo cáo số liệu",
                Font = new System.Drawing.Font("Segoe UI", 11f, System.Drawing.FontStyle.Bold),
                ForeColor = Color.FromArgb(30, 41, 59),
                Location = new System.Drawing.Point(0, 2),
                AutoSize = true
            };

            lnkAddWidget = new LinkLabel
            {
                Text = "⚙️ Tùy biến Widget",
                Font = new System.Drawing.Font("Segoe UI", 9f),
                LinkColor = Home.Services.HomeTheme.PrimaryColor,
                ActiveLinkColor = Home.Services.HomeTheme.DarkActiveColor,
                Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right,
                Location = new System.Drawing.Point(titleRow.Width - 170, 4),
                AutoSize = true,
                Cursor = System.Windows.Forms.Cursors.Hand
            };
            lnkAddWidget.LinkClicked += async (s, e) =>
            {
                using (var frm = new FrmCustomizeHome(this._config))
                {
                    frm.SelectWidgetsTab(); // Chuyển thẳng sang tab tùy biến widget
                    var res = frm.ShowDialog(this);
                    // Xem ghi chú bên nút ⚙ Tùy biến (btnCustomize): chỉ reload khi đã thực sự lưu.
                    if (res == DialogResult.OK || frm.IsSaved)
                    {
                        await ReloadDashboardAsync();
                    }
                }
            };
            titleRow.Controls.Add(lnkAddWidget);
            titleRow.Controls.Add(lblWidgetsTitle);

            tblWidgets = new TableLayoutPanel
            {
                Dock = DockStyle.Top,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                ColumnCount = 3,
                RowCount = 1,
                Padding = new Padding(0)
            };

            // Thiết lập chia cột ban đầu
            tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
            tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
            tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.34f));

            pnlWidgetsScrollContainer.Controls.Add(tblWidgets);
            pnlWidgetsScrollContainer.Controls.Add(titleRow);
        }
    }
}

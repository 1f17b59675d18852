/*
 * Builds a settings screen with a navigation column on the left and a content area on the right.
 * The constructor creates the controls, then maps four nav items to a description and a panel
 * factory. On each click, ShowSection builds the panel the first time it is used, hides the other
 * panels and updates the header labels. The fifth nav item is not registered and instead opens a
 * new panel through MainUI.ShowUC.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TalriRo.HeThong;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Module.Settings;
using PrineVo.Reports;
using static PrineVo.Views;
using FontAwesome.Sharp;

namespace TalriRo.Settings
{
    [MenuForm("lblS514_ThietLap")]
    public class FrmAppSetting : SydaraForm, IFormAddTap
    {
        #region Sections

        // Mỗi mục là một UserControl riêng biệt, được tạo lười lần đầu tiên
        // được chọn. Panel không bị xóa khi chuyển mục — chỉ ẩn đi — nên trạng
        // thái chưa lưu và kết quả tải lên/tải xuống (PanelTemplateReportSetting)
        // được giữ nguyên qua những lần chuyển mục.
        private sealed class Section
        {
            public string Description;
            public Func<Control> Create;
            public Control Panel;
        }

        /// <summary>
        /// The dictionary is keyed by the nav control itself, so only registered items can be shown
        /// and any other item routed through navSection_Click is ignored.
        /// </summary>
        private readonly Dictionary<SettingNavItem, Section> sections = new Dictionary<SettingNavItem, Section>();

        #endregion

        #region Declarations

        /// <summary>
        /// Starts null, so the first ShowSection call from Load always gets past the same-item
        /// check.
        /// </summary>
        private SettingNavItem current;
        private Panel pnlRoot;
        private Panel pnlNav;
        private CustomFlowLayoutPanel flpSettingItem;
        private Label lblNavHeader;
        private Label lblNavLine;
        private Panel pnlMain;
        private Panel pnlHeader;
        private Label lblSectionTitle;
        private Label lblSectionDesc;
        private Panel pnlContainer;

        private SettingNavItem navCommon;
        private SettingNavItem navPrintReport;
        private SettingNavItem navSysList;
        private SettingNavItem navTemplateReport;
        private SettingNavItem navMenuFormSetting;

        private IContainer components = null;

        #endregion

        #region Constructor

        public FrmAppSetting()
        {
            btnF4Visible = false;

            // InitializeComponent must run first, because the nav fields are null until then and
            // the Dictionary indexer used by Register throws on a null key.
            InitializeComponent();
            Register(navCommon, "Định dạng số, máy in mặc định và các tùy chọn dùng chung. Thay đổi được lưu ngay.", () => new PanelCommonSetting());
            Register(navPrintReport, "Thông tin người ký, logo và thư mục dùng chung cho mẫu in.", () => new PanelPrintReportSetting());
            Register(navSysList, "Các giá trị chọn dùng trong chứng từ (trạng thái, nhóm...).", () => new PanelSysListSetting());
            Register(navTemplateReport, "Dòng chữ đỏ / cam: mẫu in trên máy này khác với bản trên máy chủ.", () => new PanelTemplateReportSetting());
        }

        private void Register(SettingNavItem nav, string description, Func<Control> create)
        {
            sections[nav] = new Section { Description = description, Create = create };
        }

        #endregion

        #region Events

        private void FrmAppSetting_Load(object sender, EventArgs e)
        {
            // ClearCache runs both here and on FormClosing, so it is called once when the form
            // opens and once when it closes.
            ThamSoHeThong.ClearCache();

            ShowSection(navCommon);
        }

        private void FrmAppSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            ThamSoHeThong.ClearCache();
        }

        private void navSection_Click(object sender, EventArgs e)
        {
            ShowSection(sender as SettingNavItem);
        }

        private void navMenuFormSetting_Click(object sender, EventArgs e)
        {
            // A new PanelMenuFormSetting is built on every click and is not stored in sections,
            // unlike the registered panels.
            MainUI.ShowUC(navMenuFormSetting.Text, new PanelMenuFormSetting());
        }

        #endregion

        #region Methods

        private void ShowSection(SettingNavItem nav)
        {
            // Returns without any change for a null sender, a click on the already active item, or
            // an item with no registered section.
            if (nav == null || nav == current || !sections.TryGetValue(nav, out Section section))
                return;

            pnlContainer.SuspendLayout();
            try
            {
                if (section.Panel == null)
                {
                    try
                    {
                        // If the factory throws, Panel stays null and current is unchanged, so the
                        // previous section stays on screen and the next click tries creation
                        // again; the early return still runs the finally block that resumes
                        // layout.
                        section.Panel = section.Create();
                    }
                    catch (Exception ex)
                    {
                        log.ErrorException("Không mở được mục thiết lập " + nav.Text, ex);
                        Msg.Error("Không mở được mục [" + nav.Text + "]: " + ex.Message);
                        return;
                    }

                    section.Panel.Dock = DockStyle.Fill;
                    section.Panel.Visible = false;
                    pnlContainer.Controls.Add(section.Panel);
                }

                // Selected is set on every registered item, so exactly one is highlighted;
                // navMenuFormSetting is not in the dictionary, so its state is never changed here.
                foreach (KeyValuePair<SettingNavItem, Section> pair in sections)
                {
                    pair.Key.Selected = pair.Key == nav;
                    if (pair.Value.Panel != null && pair.Value != section)
                        pair.Value.Panel.Visible = false;
                }

                section.Panel.Visible = true;
                // current and the header labels change only after the new panel is visible, so a
                // failed creation leaves them describing the old section.
                current = nav;
                lblSectionTitle.Text = nav.Text;
                lblSectionDesc.Text = section.Description;
            }
            finally
            {
                pnlContainer.ResumeLayout();
            }
        }

        #endregion

        #region InitializeComponent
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
            pnlRoot = new Panel();
            pnlMain = new Panel();
            pnlContainer = new Panel();
            pnlHeader = new Panel();
            lblSectionDesc = new Label();
            lblSectionTitle = new Label();
            lblNavLine = new Label();
            pnlNav = new Panel();
            flpSettingItem = new CustomFlowLayoutPanel();
            lblNavHeader = new Label();
            navCommon = new SettingNavItem();
            navPrintReport = new SettingNavItem();
            navSysList = new SettingNavItem();
            navTemplateReport = new SettingNavItem();
            navMenuFormSetting = new SettingNavItem();
            pnlRoot.SuspendLayout();
            pnlMain.SuspendLayout();
            pnlHeader.SuspendLayout();
            pnlNav.SuspendLayout();
            flpSettingItem.SuspendLayout();
            SuspendLayout();
            //
            // pnlRoot
            //
            pnlRoot.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlRoot.BackColor = Color.FromArgb(245, 248, 253);
            pnlRoot.Controls.Add(pnlMain);
            pnlRoot.Controls.Add(lblNavLine);
            pnlRoot.Controls.Add(pnlNav);
            pnlRoot.Location = new Point(1, 49);
            pnlRoot.Name = "pnlRoot";
            pnlRoot.Size = new Size(1198, 700);
            pnlRoot.TabIndex = 0;
            //
            // pnlMain
            //
            pnlMain.BackColor = Color.FromArgb(245, 248, 253);
            pnlMain.Controls.Add(pnlContainer);
            pnlMain.Controls.Add(pnlHeader);
            pnlMain.Dock = DockStyle.Fill;
            pnlMain.Location = new Point(237, 0);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new Size(961, 700);
            pnlMain.TabIndex = 1;
            //
            // pnlContainer
            //
            pnlContainer.BackColor = Color.FromArgb(245, 248, 253);
            pnlContainer.Dock = DockStyle.Fill;
            pnlContainer.Font = new Font("Segoe UI", 9.75F);
            pnlContainer.Location = new Point(0, 68);
            pnlContainer.Name = "pnlContainer";
            pnlContainer.Padding = new Padding(16, 0, 16, 12);
            pnlContainer.Size = new Size(961, 632);
            pnlContainer.TabIndex = 1;
            //
            // pnlHeader
            //
            pnlHeader.Controls.Add(lblSectionDesc);
            pnlHeader.Controls.Add(lblSectionTitle);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Padding = new Padding(24, 12, 24, 8);
            pnlHeader.Size = new Size(961, 68);
            pnlHeader.TabIndex = 0;
            //
            // lblSectionDesc
            //
            lblSectionDesc.AutoEllipsis = true;
            lblSectionDesc.Dock = DockStyle.Top;
            lblSectionDesc.Font = new Font("Segoe UI", 9F);
            lblSectionDesc.ForeColor = Color.FromArgb(100, 116, 139);
            lblSectionDesc.Location = new Point(24, 42);
            lblSectionDesc.Name = "lblSectionDesc";
            lblSectionDesc.Size = new Size(913, 20);
            lblSectionDesc.TabIndex = 1;
            lblSectionDesc.Text = "Mô tả mục thiết lập";
            //
            // lblSectionTitle
            //
            lblSectionTitle.Dock = DockStyle.Top;
            lblSectionTitle.Font = new Font("Segoe UI Semibold", 13.5F, FontStyle.Bold);
            lblSectionTitle.ForeColor = Color.FromArgb(15, 23, 42);
            lblSectionTitle.Location = new Point(24, 12);
            lblSectionTitle.Name = "lblSectionTitle";
            lblSectionTitle.Size = new Size(913, 30);
            lblSectionTitle.TabIndex = 0;
            lblSectionTitle.Text = "Cơ bản";
            lblSectionTitle.TextAlign = ContentAlignment.MiddleLeft;
            //
            // lblNavLine
            //
            lblNavLine.BackColor = Color.FromArgb(226, 232, 240);
            lblNavLine.Dock = DockStyle.Left;
            lblNavLine.Location = new Point(236, 0);
            lblNavLine.Name = "lblNavLine";
            lblNavLine.Size = new Size(1, 700);
            lblNavLine.TabIndex = 2;
            //
            // pnlNav
            //
            pnlNav.BackColor = Color.White;
            pnlNav.Controls.Add(flpSettingItem);
            pnlNav.Dock = DockStyle.Left;
            pnlNav.Location = new Point(0, 0);
            pnlNav.Name = "pnlNav";
            pnlNav.Padding = new Padding(10, 8, 10, 8);
            pnlNav.Size = new Size(236, 700);
            pnlNav.TabIndex = 0;
            //
            // flpSettingItem
            //
            flpSettingItem.AutoScroll = true;
            flpSettingItem.BackColor = Color.White;
            flpSettingItem.Controls.Add(lblNavHeader);
            flpSettingItem.Controls.Add(navCommon);
            flpSettingItem.Controls.Add(navPrintReport);
            flpSettingItem.Controls.Add(navSysList);
            flpSettingItem.Controls.Add(navTemplateReport);
            flpSettingItem.Controls.Add(navMenuFormSetting);
            flpSettingItem.Dock = DockStyle.Fill;
            flpSettingItem.FlowDirection = FlowDirection.TopDown;
            flpSettingItem.Location = new Point(10, 8);
            flpSettingItem.Name = "flpSettingItem";
            flpSettingItem.Size = new Size(216, 684);
            flpSettingItem.TabIndex = 0;
            flpSettingItem.WrapContents = false;
            //
            // lblNavHeader
            //
            lblNavHeader.Font = new Font("Segoe UI", 8.25F, FontStyle.Bold);
            lblNavHeader.ForeColor = Color.FromArgb(100, 116, 139);
            lblNavHeader.Location = new Point(0, 0);
            lblNavHeader.Margin = new Padding(0, 0, 0, 4);
            lblNavHeader.Name = "lblNavHeader";
            lblNavHeader.Padding = new Padding(8, 0, 0, 0);
            lblNavHeader.Size = new Size(212, 28);
            lblNavHeader.TabIndex = 0;
            lblNavHeader.Text = "THIẾT LẬP";
            lblNavHeader.TextAlign = ContentAlignment.MiddleLeft;
            //
            // navCommon
            //
            navCommon.Description = "Định dạng số, máy in";
            navCommon.IconChar = IconChar.Gear;
            navCommon.Location = new Point(0, 32);
            navCommon.Margin = new Padding(0, 0, 0, 2);
            navCommon.Name = "navCommon";
            navCommon.Size = new Size(212, 52);
            navCommon.TabIndex = 1;
            navCommon.Text = "Cơ bản";
            navCommon.Click += navSection_Click;
            //
            // navPrintReport
            //
            navPrintReport.Description = "Người ký, logo, thư mục";
            navPrintReport.IconChar = IconChar.Print;
            navPrintReport.Location = new Point(0, 86);
            navPrintReport.Margin = new Padding(0, 0, 0, 2);
            navPrintReport.Name = "navPrintReport";
            navPrintReport.Size = new Size(212, 52);
            navPrintReport.TabIndex = 2;
            navPrintReport.Text = "In báo cáo";
            navPrintReport.Click += navSection_Click;
            //
            // navSysList
            //
            navSysList.Description = "Danh mục và màu";
            navSysList.IconChar = IconChar.ListUl;
            navSysList.Location = new Point(0, 140);
            navSysList.Margin = new Padding(0, 0, 0, 2);
            navSysList.Name = "navSysList";
            navSysList.Size = new Size(212, 52);
            navSysList.TabIndex = 3;
            navSysList.Text = "Loại danh sách";
            navSysList.Click += navSection_Click;
            //
            // navTemplateReport
            //
            navTemplateReport.Description = "Tải lên, tải xuống";
            navTemplateReport.IconChar = IconChar.FileLines;
            navTemplateReport.Location = new Point(0, 194);
            navTemplateReport.Margin = new Padding(0, 0, 0, 2);
            navTemplateReport.Name = "navTemplateReport";
            navTemplateReport.Size = new Size(212, 52);
            navTemplateReport.TabIndex = 4;
            navTemplateReport.Text = "Mẫu in";
            navTemplateReport.Click += navSection_Click;
            //
            // navMenuFormSetting
            //
            navMenuFormSetting.Description = "Mở trong tab mới";
            navMenuFormSetting.IconChar = IconChar.TableCells;
            navMenuFormSetting.Location = new Point(0, 248);
            navMenuFormSetting.Margin = new Padding(0, 0, 0, 2);
            navMenuFormSetting.Name = "navMenuFormSetting";
            navMenuFormSetting.OpensInTab = true;
            navMenuFormSetting.Size = new Size(212, 52);
            navMenuFormSetting.TabIndex = 5;
            navMenuFormSetting.Text = "Thiết lập form";
            navMenuFormSetting.Click += navMenuFormSetting_Click;
            //
            // FrmAppSetting
            //
            base.ClientSize = new Size(1200, 750);
            base.Controls.Add(pnlRoot);
            base.Name = "FrmAppSetting";
            base.ShowHeaderLine = false;
            this.Text = "Thiết Lập Hệ Thống";
            this.FormClosing += FrmAppSetting_FormClosing;
            this.Load += FrmAppSetting_Load;
            base.Controls.SetChildIndex(flpButtons, 0);
            base.Controls.SetChildIndex(pnlRoot, 0);
            flpSettingItem.ResumeLayout(false);
            pnlNav.ResumeLayout(false);
            pnlHeader.ResumeLayout(false);
            pnlMain.ResumeLayout(false);
            pnlRoot.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion
    }
}

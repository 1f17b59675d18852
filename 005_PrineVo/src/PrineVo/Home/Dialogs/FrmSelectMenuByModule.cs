using System;
using System.Drawing;
using System.Windows.Forms;
using PrineVo.Home.Controls;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Properties;
using NLog;

namespace PrineVo.Home.Dialogs
{
    /// <summary>
    /// Dialog "+ Thêm mới" của Thao tác nhanh: chọn các chức năng theo phân hệ. Lưu ghi danh sách
    /// chọn vào Bookmarks của cấu hình Trang chủ và trả về OK; Hủy không đổi gì.
    /// </summary>
    public class FrmSelectMenuByModule : Form
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private readonly HomeDashboardConfig _config;
        private readonly UcModuleMenuSelector menuSelector;
        private readonly Button btnSave;
        private readonly Button btnCancel;

        public FrmSelectMenuByModule(HomeDashboardConfig config)
        {
            _config = config ?? new HomeDashboardConfig();

            Text = "Thêm chức năng vào Thao tác nhanh";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(1080, 680);
            MinimizeBox = false;
            ShowInTaskbar = false;
            try
            {
                Icon = Resources.logo;
            }
            catch (Exception ex)
            {
                log.Warn("Không thể gán icon cho FrmSelectMenuByModule: {0}", ex.Message);
            }

            menuSelector = new UcModuleMenuSelector
            {
                Dock = DockStyle.Fill,
                BackColor = Color.White,
                Font = new Font("Segoe UI", 9.5F),
            };

            btnSave = new Button { Text = "Lưu", Size = new Size(110, 34), BackColor = HomeTheme.PrimaryColor, ForeColor = Color.White, FlatStyle = FlatStyle.Flat };
            btnSave.FlatAppearance.BorderSize = 0;
            btnSave.Click += OnSave;
            btnCancel = new Button { Text = "Hủy", Size = new Size(110, 34), FlatStyle = FlatStyle.Flat, DialogResult = DialogResult.Cancel };

            var pnlButtons = new FlowLayoutPanel
            {
                Dock = DockStyle.Right,
                FlowDirection = FlowDirection.RightToLeft,
                AutoSize = true,
                WrapContents = false,
                Padding = new Padding(0, 8, 8, 0),
            };
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnSave);
            var pnlBottom = new Panel { Dock = DockStyle.Bottom, Height = 52, BackColor = Color.FromArgb(248, 250, 252) };
            pnlBottom.Controls.Add(pnlButtons);

            Controls.Add(menuSelector);
            Controls.Add(pnlBottom);
            AcceptButton = btnSave;
            CancelButton = btnCancel;

            menuSelector.SetSelectedBookmarks(_config.Bookmarks);
        }

        private void OnSave(object sender, EventArgs e)
        {
            _config.Bookmarks = menuSelector.GetSelectedBookmarks();
            _config.IsCustomized = true;
            try
            {
                HomeDashboardService.Instance.SaveConfig(_config);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                log.Error("Lỗi lưu Thao tác nhanh: {0}", ex);
                MessageBox.Show(this, "Không thể lưu thiết lập: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}

/*
 * Lets the user edit a HomeDashboardConfig: the quick-action bookmarks through bookmarkSelector,
 * and the dashboard widgets through one SelectableWidgetCard for each widget that
 * HomeDashboardService reports. The constructor calls LoadData, which builds the cards from the
 * config. Select all, deselect all and restore only change which cards are ticked, though restore
 * also overwrites the config lists. OnSave writes the choices into the same config object,
 * persists it, sets IsSaved and DialogResult.OK, and closes. Any other close compares the current
 * choices with the config and asks whether to save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Home.Controls;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Properties;
using static PrineVo.Views;
using NLog;

namespace PrineVo.Home.Dialogs
{
    /// <summary>
    /// Dialog cho phép người dùng tùy biến Trang chủ:
    /// - Chọn các tính năng (bookmark menu mới) muốn hiện ở "Thao tác nhanh"
    /// - Chọn các widget / biểu đồ muốn hiện ở khu vực dashboard bên dưới
    /// </summary>
    public partial class FrmCustomizeHome : Form
    {
        /// <summary>
        /// The caller's own instance, or a new one if null was passed; OnSave and OnRestoreDefault
        /// write into it directly, so the caller sees those changes.
        /// </summary>
        private readonly HomeDashboardConfig _config;
        /// <summary>
        /// Kept in the same order as _allWidgets; select all, restore and GetSelectedWidgets walk
        /// this list instead of flpWidgets.Controls.
        /// </summary>
        private readonly List<SelectableWidgetCard> _widgetCards = new List<SelectableWidgetCard>();
        private List<WidgetMetadata> _allWidgets;

        /// <summary>
        /// Becomes true only after SaveConfig succeeds; OnFormClosing checks it so no second save
        /// prompt appears.
        /// </summary>
        public bool IsSaved { get; private set; } = false;

        public FrmCustomizeHome(HomeDashboardConfig config)
        {
            _config = config ?? new HomeDashboardConfig();
            InitializeComponent();

            // A missing or bad icon resource is logged and ignored, so the dialog still opens.
            try
            {
                Icon = Resources.logo;
                ShowIcon = true;
            }
            catch (Exception ex)
            {
                log.Warn("Không thể gán icon cho FrmCustomizeHome: {0}", ex.Message);
            }

            // Must run after InitializeComponent, because it fills bookmarkSelector and
            // flpWidgets.
            LoadData();
        }

        private void LoadData()
        {
            // 1. Load cấu hình Bookmarks / Thao tác nhanh
            bookmarkSelector.SetSelectedBookmarks(_config.Bookmarks);

            // 2. Load cấu hình Dashboard Widgets
            _allWidgets = HomeDashboardService.Instance.GetAllAvailableWidgets();
            // Both lists are cleared so a repeated call rebuilds the cards without duplicates.
            _widgetCards.Clear();
            flpWidgets.SuspendLayout();
            flpWidgets.Controls.Clear();
            try
            {
                for (int i = 0; i < _allWidgets.Count; i++)
                {
                    var meta = _allWidgets[i];
                    // A null EnabledComponents leaves every card unticked.
                    bool isChecked = _config.EnabledComponents != null &&
                                     _config.EnabledComponents.Contains(meta.Id);

                    var card = new SelectableWidgetCard
                    {
                        Metadata = meta,
                        IsChecked = isChecked,
                        AccentColor = HomeTheme.PrimaryColor,
                    };
                    _widgetCards.Add(card);
                    flpWidgets.Controls.Add(card);
                }
            }
            finally
            {
                // In finally so layout resumes even if creating a card throws.
                flpWidgets.ResumeLayout(true);
            }
        }

        private void BtnSelectAllWidgets_Click(object sender, EventArgs e)
        {
            foreach (var c in _widgetCards) c.IsChecked = true;
        }

        private void BtnDeselectAllWidgets_Click(object sender, EventArgs e)
        {
            foreach (var c in _widgetCards) c.IsChecked = false;
        }

        private void OnRestoreDefault(object sender, EventArgs e)
        {
            var res = MessageBox.Show(this, "Bạn có chắc muốn khôi phục về mặc định của mẫu hiện tại không?", "Xác nhận", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.Yes)
            {
                // Replaces the config lists with the template defaults right away, before any
                // save, and clears IsCustomized.
                _config.Bookmarks = HomeDashboardService.Instance.GetDefaultBookmarks(_config.Template);
                _config.EnabledComponents = HomeDashboardService.Instance.GetDefaultWidgets(_config.Template);
                _config.IsCustomized = false;
                
                // Cập nhật lại UI
                bookmarkSelector.SetSelectedBookmarks(_config.Bookmarks);
                foreach (var c in _widgetCards)
                {
                    bool isChecked = _config.EnabledComponents != null &&
                                     _config.EnabledComponents.Contains(c.Metadata.Id);
                    c.IsChecked = isChecked;
                }
            }
        }

        public void SelectWidgetsTab()
        {
            if (tabControl != null && tabWidgets != null)
            {
                tabControl.SelectedTab = tabWidgets;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // OnSave sets DialogResult to OK before Close, so a successful save skips this check;
            // btnCancel and the window close button both reach it.
            if (!IsSaved && this.DialogResult != DialogResult.OK)
            {
                var currentWidgets = GetSelectedWidgets();
                var currentBookmarks = bookmarkSelector?.GetSelectedBookmarks() ?? new List<string>();
                
                var savedWidgets = _config.EnabledComponents ?? new List<string>();
                var savedBookmarks = _config.Bookmarks ?? new List<string>();

                // SequenceEqual is order-sensitive. For example, saved ["B","A"] and cards A then
                // B, both ticked, give ["A","B"], which counts as a change and triggers the
                // prompt.
                bool widgetsChanged = !currentWidgets.SequenceEqual(savedWidgets);
                bool bookmarksChanged = !currentBookmarks.SequenceEqual(savedBookmarks);

                if (widgetsChanged || bookmarksChanged)
                {
                    var res = Msg.Question("Bạn đã thay đổi thiết lập Trang chủ. Bạn có muốn lưu các thay đổi này không?");
                    if (res == DialogResult.Yes)
                    {
                        // If this save throws, the error box is shown, but the close continues
                        // because e.Cancel is never set.
                        OnSave(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Lấy danh sách ID của widget đang được tick.
        /// Bảo toàn các ID đã lưu nhưng hiện không hiển thị để không bị mất khi lưu.
        /// </summary>
        private List<string> GetSelectedWidgets()
        {
            // Case-insensitive, so a saved ID that differs only in letter case from a card's ID
            // counts as shown and is not preserved.
            var shownIds = new HashSet<string>(
                _widgetCards.Where(c => c.Metadata != null).Select(c => c.Metadata.Id),
                StringComparer.OrdinalIgnoreCase);

            // Example: cards Sales (ticked) and Stock (unticked), saved ["stock","Old"]. The
            // result is ["Sales","Old"]: "stock" matches the shown Stock and is dropped, while
            // "Old" has no card and is kept.
            var result = _widgetCards.Where(c => c.IsChecked && c.Metadata != null)
                                     .Select(c => c.Metadata.Id)
                                     .ToList();
            // Thêm lại các ID đã lưu nhưng đang không hiển thị trên UI
            var hiddenPreserved = (_config.EnabledComponents ?? new List<string>())
                .Where(id => !string.IsNullOrWhiteSpace(id) && !shownIds.Contains(id));
            result.AddRange(hiddenPreserved);
            return result;
        }

        private void OnSave(object sender, EventArgs e)
        {
            // The config is updated before SaveConfig, so if saving throws, the in-memory object
            // still holds the new choices.
            var selectedWidgets = GetSelectedWidgets();
            _config.Bookmarks = bookmarkSelector.GetSelectedBookmarks();
            
            _config.EnabledComponents = selectedWidgets;
            _config.IsCustomized = true;

            try
            {
                HomeDashboardService.Instance.SaveConfig(_config);
                IsSaved = true;
                this.DialogResult = DialogResult.OK;
                Msg.Success("Đã lưu thiết lập Trang chủ thành công!");
                this.Close();
            }
            catch (Exception ex)
            {
                log.Error("Lỗi lưu cấu hình: {0}", ex);
                MessageBox.Show(this, "Không thể lưu thiết lập: " + ex.Message, "Lỗi", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// One logger is shared by all instances; the constructor and OnSave use it for warnings
        /// and errors.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
    }
}

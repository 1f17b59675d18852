/*
 * Builds and runs the home dashboard: a greeting banner with the user's avatar and a template
 * picker, a row of quick-action cards made from the saved bookmarks, and a grid of report widgets.
 * On Load it starts loading the avatar in the background, reads the saved config, loads the menu
 * modules the bookmarks need, and selects the saved template without triggering a template change.
 * It then renders the bookmarks and posts the widget build and data refresh to run after Load
 * returns. Changing the template, closing a customize dialog after a save, and the refresh button
 * all rebuild from _config and then call RefreshDashboardDataAsync. Each new refresh or rebuild
 * cancels the one in flight through _refreshCts, so stale data cannot overwrite the new layout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Threading.Tasks;
using PrineVo.Home.Controls;
using PrineVo.Home.Models;
using PrineVo.Home.Services;
using PrineVo.Home.Widgets;
using PrineVo.Home.Dialogs;
using PrineVo.Menus;
using FontAwesome.Sharp;
using NLog;

namespace PrineVo.Home
{
    public partial class UcHomeDashboard : UserControl
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Current dashboard config. It stays null until Load reads it, and ReloadDashboardAsync
        /// replaces it from the service. RenderBookmarks and RenderWidgets read it, and the
        /// remove-card and template-change handlers change it and save it.
        /// </summary>
        private HomeDashboardConfig _config;
        /// <summary>
        /// Token source of the refresh in flight. RenderWidgets, a template change or a newer
        /// refresh cancels it, and the refresh that owns it sets it back to null when it finishes.
        /// </summary>
        private CancellationTokenSource _refreshCts;

        public UcHomeDashboard()
        {
            InitializeComponent();
            this.DoubleBuffered = true;
            this.Load += OnHomeDashboardLoad;
            // UserAvatarStore.Changed is static, so it keeps a reference to this control. The
            // Disposed handler below unsubscribes so a disposed dashboard stops getting avatar
            // updates.
            UserAvatarStore.Changed += OnUserAvatarChanged;
            this.Disposed += (s, e) => UserAvatarStore.Changed -= OnUserAvatarChanged;

            // Áp lại theme ngay khi control hiện lên.
            this.VisibleChanged += (s, e) =>
            {
                // VisibleChanged fires on both show and hide, and the theme is only reapplied when
                // the control becomes visible.
                if (this.Visible) ApplyTheme();
            };
        }

        // Áp theme cho toàn bộ (banner, thẻ thao tác nhanh, widget).
        public void ApplyTheme()
        {
            // Any error is logged as a warning and not rethrown, so a theme failure cannot break
            // the VisibleChanged handler that calls this.
            try
            {
                if (picUserAvatar != null) picUserAvatar.IconColor = Home.Services.HomeTheme.PrimaryColor;
                if (lnkEditBookmarks != null) { lnkEditBookmarks.LinkColor = Home.Services.HomeTheme.PrimaryColor; lnkEditBookmarks.ActiveLinkColor = Home.Services.HomeTheme.DarkActiveColor; }
                if (lnkAddWidget != null) { lnkAddWidget.LinkColor = Home.Services.HomeTheme.PrimaryColor; lnkAddWidget.ActiveLinkColor = Home.Services.HomeTheme.DarkActiveColor; }

                if (flowQuickActions != null)
                {
                    foreach (Control ctrl in flowQuickActions.Controls)
                    {
                        // Only QuickActionCard children are themed. The trailing "+ Thêm mới" card
                        // is one as well, so it is themed too.
                        if (ctrl is Controls.QuickActionCard card) card.ApplyTheme();
                    }
                }

                // Duyệt trên bản sao snapshot của danh sách widget.
                foreach (var w in activeWidgets.ToArray())
                    if (w != null && !w.IsDisposed) w.ApplyTheme();
            }
            catch (Exception ex)
            {
                log.Warn("ApplyTheme failed: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Reacts only to changes for the signed-in user, compared case-insensitively. Changes for
        /// any other user id are ignored.
        /// </summary>
        private void OnUserAvatarChanged(object sender, string userId)
        {
            if (IsDisposed || !string.Equals(userId, CurrentUser.User, StringComparison.OrdinalIgnoreCase))
                return;
            // The event can be raised off the UI thread, so the reload is marshalled through
            // BeginInvoke.
            if (InvokeRequired) BeginInvoke((MethodInvoker)LoadUserAvatar);
            else LoadUserAvatar();
        }

        /// <summary>
        /// Reads the user id and target size on the UI thread before going to a worker thread. The
        /// size has a floor of 16: a 48-pixel box gives 48, and a box with width 0 gives 16.
        /// </summary>
        private void LoadUserAvatar()
        {
            string userId = CurrentUser.User;
            int size = Math.Max(16, picUserPhoto.Width);
            Task.Run(() =>
            {
                Bitmap photo = null;
                try
                {
                    // The raw bitmap is disposed once ToCircle has produced the circular copy. A
                    // null result from Load leaves photo null, which later brings back the icon
                    // avatar.
                    using (Bitmap raw = UserAvatarStore.Load(userId))
                        photo = raw == null ? null : UserAvatarStore.ToCircle(raw, size);
                }
                catch (Exception ex) { log.Warn("Load avatar failed: {0}", ex.Message); }

                // If the control was disposed or never got a handle while loading, no UI thread
                // will take the bitmap, so it is disposed here.
                if (IsDisposed || !IsHandleCreated) { photo?.Dispose(); return; }
                // The handle can be destroyed between the check above and this call. In that case
                // BeginInvoke throws InvalidOperationException and the bitmap is disposed instead
                // of leaking.
                try { BeginInvoke((MethodInvoker)(() => ApplyUserAvatar(photo))); }
                catch (InvalidOperationException) { photo?.Dispose(); }
            });
        }

        /// <summary>
        /// Runs on the UI thread and takes ownership of photo. The old image is disposed only after
        /// the PictureBox holds the new one, so it never draws a disposed bitmap. A null photo
        /// shows the icon and hides the picture box; a bitmap does the reverse.
        /// </summary>
        private void ApplyUserAvatar(Bitmap photo)
        {
            if (IsDisposed) { photo?.Dispose(); return; }
            var old = picUserPhoto.Image;
            picUserPhoto.Image = photo;
            old?.Dispose();
            picUserAvatar.Visible = photo == null;
            picUserPhoto.Visible = photo != null;
        }

        /// <summary>
        /// This is an async void event handler, so exceptions escaping it are not awaited by any
        /// caller. The order matters: the config must be loaded before the template is selected and
        /// before bookmarks render.
        /// </summary>
        private async void OnHomeDashboardLoad(object sender, EventArgs e)
        {
            LoadUserAvatar();
            
            // 1. Load cấu hình bảng điều khiển
            this._config = HomeDashboardService.Instance.LoadConfig();

            // 1.1 Load lazy tất cả module chứa các Menu trong bookmark (đảm bảo hàm ResolveMenuTitle lấy được Menu.Title thật, tránh hiển thị Key thô)
            if (this._config?.Bookmarks != null)
            {
                // Each bookmark key is first mapped through the alias table. The first module that
                // contains the target has its menus loaded once. A failing module is logged and
                // skipped, so one bad module does not stop the dashboard from loading.
                foreach (string bKey in this._config.Bookmarks)
                {
                    string alias;
                    string target = HomeDashboardService.BookmarkAliases.TryGetValue(bKey, out alias) ? alias : bKey;
                    var parentMod = ModuleRegistry.AllModules.FirstOrDefault(m => m.Contains(target));
                    if (parentMod != null && !parentMod.Loaded)
                    {
                        try { parentMod.LoadMenus(); }
                        catch (Exception ex) { log.Warn("Failed to load menus for parent module {0} of bookmark {1}: {2}", parentMod.ModuleName, bKey, ex.Message); }
                    }
                }
            }

            // 2. Tô chọn combobox template đúng với cấu hình đã lưu
            cboTemplate.SelectedIndexChanged -= OnTemplateChanged;
            // The handler is detached first because setting SelectedIndex would otherwise run
            // OnTemplateChanged, which resets bookmarks and widgets and saves. The cast assumes
            // each enum value equals the position of its title as added to the combo in
            // InitBanner. An out-of-range value leaves the combo with no selection.
            int tplIndex = (int)_config.Template;
            if (tplIndex >= 0 && tplIndex < cboTemplate.Items.Count)
            {
                cboTemplate.SelectedIndex = tplIndex;
            }
            cboTemplate.SelectedIndexChanged += OnTemplateChanged;

            // Bookmarks render synchronously during Load. Widgets are deferred to the posted
            // delegate below.
            RenderBookmarks();

            // Dựng widget và tải dữ liệu thực tế sau khi control đã hiển thị
            BeginInvoke((MethodInvoker)(async () =>
            {
                // The posted delegate runs after Load returns, so the dashboard appears before
                // widgets are built. The control may be disposed by the time it runs, hence the
                // check.
                if (IsDisposed) return;
                RenderWidgets();
                await RefreshDashboardDataAsync();
            }));
        }

        private async void OnTemplateChanged(object sender, EventArgs e)
        {
            // An index of -1 means nothing is selected, which happens while the combo is empty or
            // cleared.
            if (cboTemplate.SelectedIndex < 0) return;
            HomeTemplateType newTpl = (HomeTemplateType)cboTemplate.SelectedIndex;
            // Selecting the template already in use does nothing, so the confirmation and reset
            // only happen for a real change.
            if (_config != null && _config.Template == newTpl) return;

            // Nếu đã tùy biến trước đó, hỏi xác nhận khi đổi
            if (_config != null && _config.IsCustomized)
            {
                // Only a config marked as customized asks for confirmation. An untouched config
                // switches straight away.
                var confirm = Views.Msg.Question("Chuyển đổi mẫu giao diện sẽ đặt lại thao tác nhanh và danh sách widget theo mẫu mới. Bạn có muốn tiếp tục không?");
                if (confirm != DialogResult.Yes)
                {
                    // Putting the old index back with the handler detached stops this method from
                    // running again and asking a second time.
                    cboTemplate.SelectedIndexChanged -= OnTemplateChanged;
                    cboTemplate.SelectedIndex = (int)_config.Template;
                    cboTemplate.SelectedIndexChanged += OnTemplateChanged;
                    return;
                }
            }

            // Huỷ mọi refresh đang chạy trước khi tráo cấu hình (clear + rebuild widget)
            _refreshCts?.Cancel();

            // The new template replaces bookmarks and widgets with its defaults and clears
            // IsCustomized. The next template change therefore will not ask for confirmation until
            // the user customizes again.
            _config = _config ?? new HomeDashboardConfig();
            _config.Template = newTpl;
            _config.Bookmarks = HomeDashboardService.Instance.GetDefaultBookmarks(newTpl);
            _config.EnabledComponents = HomeDashboardService.Instance.GetDefaultWidgets(newTpl);
            _config.IsCustomized = false;

            // ★ Lưu lại xuống disk (Overwrite Bookmarks và EnabledWidgets trên database) theo Template mới
            HomeDashboardService.Instance.SaveConfig(_config);

            // The success message is shown only after the rebuild and the data refresh have been
            // awaited.
            RenderBookmarks();
            RenderWidgets();
            await RefreshDashboardDataAsync();
            Views.Msg.Success("Đã áp dụng mẫu giao diện '" + HomeTemplateHelper.GetTitle(newTpl) + "'!");
        }

        /// <summary>
        /// The dialog gets the live _config instance. The reload below rereads the config from the
        /// service, which replaces whatever that instance now holds.
        /// </summary>
        private async void OnCustomizeClick(object sender, EventArgs e)
        {
            using (var frm = new FrmCustomizeHome(this._config))
            {
                var res = frm.ShowDialog(this);
                // Chỉ reload khi thực sự vừa lưu — nếu user chọn "không lưu" (Dirty/No)
                // thì _config trên đĩa giữ nguyên, reload chỉ làm mất state trên UI (widget
                // đã xoá vẫn xuất hiện lại) mà không có gì để hiển thị thay đổi đó.
                if (res == DialogResult.OK || frm.IsSaved)
                {
                    await ReloadDashboardAsync();
                }
            }
        }

        /// <summary>
        /// Finds a display title in this order. First the alias target menu, then the raw name. If
        /// neither has a title, it loads the parent module and retries both. Then it tries the tile
        /// translation and the general translation of the target key. It returns the original
        /// menuName if all of these fail, and "" for null or empty input.
        /// </summary>
        private string ResolveMenuTitle(string menuName)
        {
            if (string.IsNullOrEmpty(menuName)) return "";
            
            // Resolve alias nếu là legacy tile name cũ
            string targetKey;
            string alias;
            if (HomeDashboardService.BookmarkAliases.TryGetValue(menuName, out alias))
                targetKey = alias;
            else
                targetKey = menuName;
                
            var menuItem = ModuleRegistry.GetMenu(targetKey);
            // A menu that is missing, empty or has no title counts as unresolved, so the raw name
            // is tried before any module is loaded.
            if ((menuItem == null || menuItem.IsEmpty || string.IsNullOrEmpty(menuItem.Title)))
                menuItem = ModuleRegistry.GetMenu(menuName);
                
            if ((menuItem == null || menuItem.IsEmpty || string.IsNullOrEmpty(menuItem.Title)))
            {
                // Nạp Lazy parent module nếu chưa có menu trong cache
                var pMod = ModuleRegistry.AllModules.FirstOrDefault(m => m.Contains(targetKey) || m.Contains(menuName));
                // Only a module not yet loaded is loaded here. An already loaded module that still
                // lacks the menu falls through to the translation lookups.
                if (pMod != null && !pMod.Loaded)
                {
                    try { pMod.LoadMenus(); }
                    catch (Exception ex) { log.Warn("Failed to load menus for parent module {0}: {1}", pMod.ModuleName, ex.Message); }
                    
                    menuItem = ModuleRegistry.GetMenu(targetKey);
                    if ((menuItem == null || menuItem.IsEmpty || string.IsNullOrEmpty(menuItem.Title)))
                        menuItem = ModuleRegistry.GetMenu(menuName);
                }
            }

            if (menuItem != null && !menuItem.IsEmpty && !string.IsNullOrEmpty(menuItem.Title))
                return menuItem.Title;

            // Không resolve được menu trong cache: fallback dịch FormName
            // (vd "FrmThuesuat", "lblHomeOs_1") qua file ngôn ngữ — fallback cuối vẫn là
            // chính chuỗi FormName.
            string tileTxt = I18n.GetTileText(targetKey, "");
            // A translation that equals the key, ignoring case, is treated as no translation. For
            // example, returning "frmthuesuat" for "FrmThuesuat" goes on to the next lookup.
            if (!string.IsNullOrEmpty(tileTxt) && !string.Equals(tileTxt, targetKey, StringComparison.OrdinalIgnoreCase))
                return tileTxt;
                
            string formTxt = I18n.Get(targetKey, "");
            if (!string.IsNullOrEmpty(formTxt) && !string.Equals(formTxt, targetKey, StringComparison.OrdinalIgnoreCase))
                return formTxt;
                
            // The last fallback is the name as passed in, not the alias target.
            return menuName;
        }

        /// <summary>
        /// Edit mode, toggled by the quick-actions link, shows every bookmark including
        /// inaccessible ones and puts the cards in remove mode.
        /// </summary>
        bool _isEditBookmarks = false;

        // Hiển thị Banner Thao tác nhanh (FlowLayoutPanel)
        private void RenderBookmarks()
        {
            flowQuickActions.SuspendLayout();
            // Every render clears the panel and rebuilds all cards from _config.Bookmarks, so card
            // order follows the list order.
            flowQuickActions.Controls.Clear();

            if (_config?.Bookmarks != null)
            {
                foreach (string rawName in _config.Bookmarks)
                {
                    // Resolve alias cũ → tên menu thật (Menus có thể đã đổi tên và gỡ các
                    // bridge tile text cũ làm mất khả năng resolve ngược).
                    string resolvedName;
                    string menuClickName = HomeDashboardService.BookmarkAliases.TryGetValue(rawName, out resolvedName)
                        ? resolvedName
                        : rawName;

                    // The access check is skipped in edit mode so the user can still remove
                    // bookmarks they are not allowed to open.
                    if (!_isEditBookmarks && !ModuleRegistry.CanAccess(menuClickName)) continue;

                    var card = new QuickActionCard
                    {
                        MenuName = menuClickName,
                        Title = ResolveMenuTitle(menuClickName),
                        Icon = ResolveMenuIcon(menuClickName),
                        IsEditMode = _isEditBookmarks
                    };
                    // Both the stored name and its alias target are removed, so a bookmark saved
                    // under an old alias disappears either way. The change marks the config as
                    // customized, so a later template switch asks first. It is saved immediately
                    // before the cards are re-rendered.
                    card.RemoveClick += (s, e) =>
                    {
                        // Xoá cả tên gốc lẫn tên đã resolve alias.
                        _config.Bookmarks.Remove(rawName);
                        _config.Bookmarks.Remove(menuClickName);
                        _config.IsCustomized = true;
                        HomeDashboardService.Instance.SaveConfig(_config);
                        RenderBookmarks();
                    };
                    flowQuickActions.Controls.Add(card);
                }
            }

            // Luôn hiển thị thẻ thêm mới ở cuối quick actions
            var addCard = new QuickActionCard
            {
                Title = "+ Thêm mới",
                Icon = IconChar.CirclePlus,
                IsEditMode = false
            };
            // The select dialog gets the same _config instance. The cards are re-rendered only
            // when it returns OK.
            addCard.CardClick += (s, e) =>
            {
                using (var dlgSelect = new FrmSelectMenuByModule(this._config))
                {
                    if (dlgSelect.ShowDialog(this) == DialogResult.OK)
                    {
                        RenderBookmarks();
                    }
                }
            };
            flowQuickActions.Controls.Add(addCard);

            flowQuickActions.ResumeLayout();
        }

        /// <summary>
        /// The alias is resolved first, then the key is matched against a fixed table. For example,
        /// "lblS00_HangHoa" gives Boxes, and any key not listed gives Chain. Several old and new
        /// keys share one icon.
        /// </summary>
        private IconChar ResolveMenuIcon(string menuName)
        {
            // Resolve alias cũ → tên menu thật
            string targetKey;
            string alias;
            if (HomeDashboardService.BookmarkAliases.TryGetValue(menuName, out alias))
                targetKey = alias;
            else
                targetKey = menuName;

            switch (targetKey)
            {
                case "lblS203_HoaDonBanLe":
                case "lblS201_DonDatHangBan":
                    return IconChar.FileInvoiceDollar;
                case "lblS202_HoaDonBanSi":
                case "lblS203_HoaDonBan":
                    return IconChar.FileInvoice;
                case "lblS204_PhieuTraHang":
                    return IconChar.ArrowLeftRotate;
                case "lblS002_DoiTac":
                case "lblS00_KhachHang":
                    return IconChar.Users;
                case "lblS001_HangHoa":
                case "lblS00_HangHoa":
                    return IconChar.Boxes;
                case "lblS205_BKDonDatHang":
                    return IconChar.ListAlt;
                case "lblS206_BKHoaDonSi":
                    return IconChar.Receipt;
                case "lblS205_1BangGiaSi":
                    return IconChar.Tags;
                case "lblS401_PhieuNhapKho":
                    return IconChar.TruckLoading;
                case "lblS402_PhieuXuatKho":
                    return IconChar.TruckMoving;
                case "S01F_PhieuKiemKe":
                case "lblS403_PhieuKiemKe":
                    return IconChar.ClipboardCheck;
                case "lblS403_PhieuChuyenKho":
                case "lblS404_PhieuChuyenKho":
                    return IconChar.ExchangeAlt;
                case "lblS408_BCTonKho":
                case "lblS412_BCTonKho":
                    return IconChar.Warehouse;
                case "S02F_TaoBarCode":
                case "lblS00_InBarCode":
                    return IconChar.Barcode;
                case "lblS404_BKPhieuNhapKho":
                    return IconChar.List;
                case "lblS405_BKPhieuXk":
                case "lblS405_BKPhieuXuatKho":
                    return IconChar.ListAlt;
                case "lblS00_3DKCongNo":
                case "lbl3_DSDoiTuongCongNo":
                    return IconChar.AddressBook;
                case "lblS101_PhieuThuTien":
                case "lblS101_PhieuThuTien_TCN":
                    return IconChar.HandHoldingDollar;
                case "lblCN_BuTruCN":
                case "lbl3_BKBuTruCongNo":
                    return IconChar.BalanceScale;
                case "lblS220_BCCongNoPhaiThuKH":
                case "lblS221_CongNoPhaiThuKh":
                    return IconChar.FileInvoice;
                case "lblS225_RPNoPT_DenHanQuaHan":
                case "lblS224_BCCNPhaiThuDenHan":
                    return IconChar.Clock;
                case "lblS102_PhieuChiTien":
                case "lblS102_PhieuChiTien_CTK":
                case "lblS102_PhieuChiTien_CCN":
                    return IconChar.MoneyBillWave;
                case "lblS109_NganQuy":
                case "lblS105_QuanLyNganQuy":
                    return IconChar.Coins;
                case "lblS002_2NhaCungCap":
                case "lblS00_NhaCungCap":
                    return IconChar.Building;
                case "lblS110_SoQuyTienMat":
                case "lblS111_BCSoQuyTienMat":
                    return IconChar.Book;
                case "lblS105_BKPhieuThuTien":
                    return IconChar.List;
                case "lblS106_BKPhieuChiTien":
                    return IconChar.ListAlt;
                case "lblS010_1DSNhanVien":
                case "lblS01User":
                    return IconChar.UserFriends;
                case "lblS504_PhanQuyen":
                case "lblS01_GroupAcl":
                    return IconChar.UserShield;
                case "lblS01Activity":
                    return IconChar.ClockRotateLeft;
                case "FrmAppSetting":
                case "lblS01_AppSetting":
                    return IconChar.Cogs;
                case "lblS506_LuuTruDL":
                case "lblS01_BackupDL":
                    return IconChar.Database;
                case "lblS02F_ImportExcelStepper":
                    return IconChar.FileExcel;
                case "FrmBCTongHop":
                    return IconChar.BarChart;
                default:
                    return IconChar.Chain;
            }
        }

        /// <summary>
        /// Rereads the config from the service, dropping unsaved in-memory changes, then rebuilds
        /// bookmarks and widgets and refreshes their data. The refresh button and both customize
        /// entry points use it.
        /// </summary>
        public async Task ReloadDashboardAsync()
        {
            _config = HomeDashboardService.Instance.LoadConfig();
            RenderBookmarks();
            RenderWidgets();
            await RefreshDashboardDataAsync();
        }

        // Tham chiếu các widget đang hiển thị (để ApplyTheme refresh lại màu sau khi đổi theme)
        private readonly List<HomeWidgetBase> activeWidgets = new List<HomeWidgetBase>();

        /// <summary>
        /// Rebuilds the widget grid from EnabledComponents. It cancels any refresh in flight first,
        /// then disposes the old widgets, so no pending result is written into a disposed control.
        /// </summary>
        private void RenderWidgets()
        {
            _refreshCts?.Cancel();  // huỷ SP đang chạy (tránh data cũ đè lên sau khi layout đổi/dispose control)
            tblWidgets.SuspendLayout();

            // The controls are copied to an array before Clear because Clear empties the
            // collection. Each old control is disposed after it has been removed.
            var existing = tblWidgets.Controls.Cast<Control>().ToArray();
            tblWidgets.Controls.Clear();
            foreach (var ctrl in existing) ctrl.Dispose();
            activeWidgets.Clear();

            var enabledIds = this._config?.EnabledComponents ?? new List<string>();
            var activeWidgetsInstances = new List<HomeWidgetBase>();

            foreach (var id in enabledIds)
            {
                // Unknown ids and widgets the user may not see return null and are skipped. The
                // layout count can therefore be smaller than the number of enabled ids.
                var widget = CreateWidgetById(id);
                if (widget != null)
                {
                    activeWidgetsInstances.Add(widget);
                    activeWidgets.Add(widget);
                }
            }

            int count = activeWidgetsInstances.Count;

            // Cấu hình layout cột/hàng linh hoạt dựa trên số lượng widget
            tblWidgets.ColumnStyles.Clear();
            tblWidgets.RowStyles.Clear();

            // With no widgets the table gets zero rows and columns and shrinks to nothing under
            // AutoSize.
            if (count == 0)
            {
                tblWidgets.ColumnCount = 0;
                tblWidgets.RowCount = 0;
            }
            else if (count == 1)
            {
                tblWidgets.ColumnCount = 1;
                tblWidgets.RowCount = 1;
                tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
                tblWidgets.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                var widget = activeWidgetsInstances[0];
                widget.Dock = DockStyle.Top;
                widget.Height = 320;
                widget.Margin = new Padding(6);
                tblWidgets.Controls.Add(widget, 0, 0);
            }
            else if (count == 2)
            {
                tblWidgets.ColumnCount = 2;
                tblWidgets.RowCount = 1;
                // With two widgets the first takes 62% of the width and the second 38%, in list
                // order.
                tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 62f));
                tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 38f));
                tblWidgets.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                for (int i = 0; i < count; i++)
                {
                    var w = activeWidgetsInstances[i];
                    w.Dock = DockStyle.Top;
                    w.Height = 320;
                    w.Margin = new Padding(6);
                    tblWidgets.Controls.Add(w, i, 0);
                }
            }
            else
            {
                // Từ 3 widget trở lên: dùng lưới 3 cột tự động xuống dòng
                int maxCols = 3;
                // Rows are the count divided by three, rounded up. For 7 widgets, (7 + 2) / 3 = 3
                // rows.
                int rows = (count + maxCols - 1) / maxCols;

                tblWidgets.ColumnCount = maxCols;
                tblWidgets.RowCount = rows;
                tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
                tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
                tblWidgets.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.34f));

                for (int r = 0; r < rows; r++)
                    tblWidgets.RowStyles.Add(new RowStyle(SizeType.AutoSize));

                for (int i = 0; i < count; i++)
                {
                    // Widgets fill left to right, then wrap. Index 4 lands at column 1, row 1.
                    int col = i % maxCols;
                    int row = i / maxCols;
                    var w = activeWidgetsInstances[i];
                    w.Dock = DockStyle.Top;
                    w.Height = 320;
                    w.Margin = new Padding(6);
                    tblWidgets.Controls.Add(w, col, row);
                }
            }

            // After layout resumes, the scroll container is laid out again so its AutoScroll range
            // matches the new table height.
            tblWidgets.ResumeLayout(true);
            tblWidgets.PerformLayout();
            if (pnlWidgetsScrollContainer != null)
            {
                pnlWidgetsScrollContainer.PerformLayout();
            }
        }


        /// <summary>
        /// Returns null for an id not in the registry or one whose availability check fails. Every
        /// widget returned is a UcUniversalWidget built from its registry definition.
        /// </summary>
        private HomeWidgetBase CreateWidgetById(string id)
        {
            var def = WidgetRegistry.Get(id);
            if (def == null || !WidgetAccess.Evaluate(def.IsAvailable, id)) return null;
            return new UcUniversalWidget(def);
        }

        /// <summary>
        /// The new token source is stored before the old one is cancelled, so a newer call always
        /// wins. All live widgets refresh at the same time with one token. Any exception, including
        /// a cancellation, is logged and not rethrown, because callers are async void handlers.
        /// </summary>
        private async Task RefreshDashboardDataAsync()
        {
            var previous = _refreshCts;
            var cts = new CancellationTokenSource();
            _refreshCts = cts;       // lần refresh mới hơn thắng — SP cũ bị huỷ, không
            previous?.Cancel();      // ghi đè UI theo thứ tự task hoàn thành tuỳ tiện
            try
            {
                // ToArray starts every widget refresh before the await, so they run concurrently.
                // Widgets already disposed are skipped.
                var tasks = activeWidgets
                    .Where(w => w != null && !w.IsDisposed)
                    .Select(w => w.RefreshDataAsync(cts.Token))
                    .ToArray();
                await Task.WhenAll(tasks);
            }
            catch (Exception ex)
            {
                log.Error("Lỗi refresh dashboard: {0}", ex);
            }
            finally
            {
                // The field is cleared only if no newer refresh has replaced it, so a newer call
                // keeps its own token source. This call's source is disposed either way.
                if (ReferenceEquals(_refreshCts, cts)) _refreshCts = null;
                cts.Dispose();       // dọn CTS của lần refresh đã xong/bị huỷ
            }
        }
    }
}

/*
 * Hosts the application's forms as tabs in one window, with a navigation bar and toolbar docked at
 * the top and a fill-docked panel that shows the selected tab's form. The constructor wires
 * toolbar, theme and window events, and DoInit installs delegates on TalriRo.MainUI so other code
 * can open forms as tabs, reuse a tab already showing a document, select tabs by menu name and
 * record recently opened menus. Start runs from the Load handler: it adds Home as tab 0, runs
 * OnStart and then builds the navigation UI; DoLogout repeats part of this after closing every tab
 * but index 0. Every tab switch goes through the SelectedTabIndex setter, which raises cancellable
 * events, swaps which content is visible and re-renders the overlay that draws the tabs. WndProc
 * and HitTest report a strip at the top as the caption, so the window can be dragged from it and
 * resized from its edges.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Panels;
using PrineVo.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Win32Interop.Enums;

namespace Sydara.Tabs
{

    public partial class SydaraTabs : Form, IModuleNavigationHost
    {

        /// <summary>
        /// Run by Start after Home is added as a tab; a null delegate counts as OK, and any other
        /// result makes Start call DoExit instead of loading the UI.
        /// </summary>
        public Func<SydaraTabs, DialogResult> OnStart;
        /// <summary>
        /// Called by DoLogout while the window is hidden: OK reloads the session in place, any
        /// other result closes the window. If it is null, DoLogout just closes the window without
        /// closing tabs or writing the logout log.
        /// </summary>
        public Func<SydaraTabs, DialogResult> OnLogout;
        /// <summary>
        /// Invoked by both profile click handlers; its DialogResult is ignored.
        /// </summary>
        public Func<SydaraTabs, DialogResult> OnShowProfile;
        /// <summary>
        /// Invoked by DoSetting only when the current user isn't flagged NeedUpgrade; the result is
        /// ignored.
        /// </summary>
        public Func<SydaraTabs, DialogResult> OnShowSetting;
        /// <summary>
        /// Pixels kept free between the navigation bar and the toolbar when AdjustGlobalSearchWidth
        /// works out the search box width.
        /// </summary>
        private const int ToolbarSpacing = 8;

        /// <summary>
        /// Height of the top strip that HitTest reports as caption; only SetFrameSize writes it,
        /// and it equals the form's top padding.
        /// </summary>
        protected int _nonClientAreaHeight;
        /// <summary>
        /// Created in OnLoad, so it is null during construction; RedrawTabs, DoLogout and the
        /// selection setter check for null before using it.
        /// </summary>
        protected internal TitleBarTabsOverlay _overlay;
        /// <summary>
        /// Last window state seen by OnSizeChanged; it stays null until the first size change, so
        /// that first change never triggers SetFrameSize.
        /// </summary>
        protected FormWindowState? _previousWindowState;
        protected BaseTabRenderer _tabRenderer;
        protected Image _titleBarLogo;
        private const string DefaultBrandText = "SYDARA";
        /// <summary>
        /// Longest brand text FormatHomeTabBrandText returns; longer names are cut at a word
        /// boundary where one exists.
        /// </summary>
        private const int MaxBrandTextLength = 10;
        /// <summary>
        /// Fill-docked panel that hosts the tab contents; ResizeTabContents sizes each content form
        /// to its client rectangle.
        /// </summary>
        private readonly DoubleBufferedPanel _contentHost;
        public Form Home;
        /// <summary>
        /// Menu key used both to decide whether the file manager button is shown and to open it.
        /// </summary>
        private const string FileManagerMenu = "S12F_QuanLyFile";
        /// <summary>
        /// Kept so that a second click on the notification button closes the open popup instead of
        /// opening another.
        /// </summary>
        private PrineVo.Notifications.NotificationPopupForm activeNotificationPopup;
        /// <summary>
        /// Recent-open menu names with the "tdt_" prefix already added to the toolbar; nothing in
        /// this class removes entries, so each menu is added once per session.
        /// </summary>
        private readonly HashSet<string> recentOpens = new HashSet<string>();

        protected bool _aeroPeekEnabled = true;
        /// <summary>
        /// Set in OnTabSelected to the newly selected tab and read in OnTabDeselecting, so it names
        /// the tab that is about to lose selection.
        /// </summary>
        protected TitleBarTab _previousActiveTab = null;
        /// <summary>
        /// Its CollectionModified event drives _tabs_CollectionModified, which hooks events on
        /// added tabs and redraws the strip.
        /// </summary>
        protected ListWithEvents<TitleBarTab> _tabs = new ListWithEvents<TitleBarTab>();
        /// <summary>
        /// Filled from the database by LoadHomeTabBrandText; any failure leaves DefaultBrandText.
        /// </summary>
        protected string _homeTabBrandText = DefaultBrandText;

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        public delegate void TitleBarTabCancelEventHandler(object sender, TitleBarTabCancelEventArgs e);
        public delegate void TitleBarTabEventHandler(object sender, TitleBarTabEventArgs e);

        /// <summary>
        /// Raised by the SelectedTabIndex setter; setting Cancel in a Deselecting or Selecting
        /// handler stops the switch before any content is shown or hidden.
        /// </summary>
        public event TitleBarTabCancelEventHandler TabDeselecting;
        public event TitleBarTabEventHandler TabDeselected;
        public event TitleBarTabCancelEventHandler TabSelecting;
        public event TitleBarTabEventHandler TabSelected;
        public event TitleBarTabEventHandler TabClicked;

        /// <summary>
        /// Builds the layout first; outside the designer it then installs the renderer, tooltip,
        /// logo, brand text and MainUI delegates, and subscribes the toolbar and theme events. A
        /// null home is allowed: nothing is tied to it and Start adds no Home tab.
        /// </summary>
        public SydaraTabs(Form home = null, Func<DialogResult> canStart = null)
        {
            Home = home;
            InitializeComponent();

            // Every tab's content form is given this panel's ClientRectangle as its bounds, so the
            // panel's docking decides how much room tab content gets.
            _contentHost = new DoubleBufferedPanel
            {
                BackColor = Color.White,
                Dock = DockStyle.Fill,
                Margin = Padding.Empty,
                Name = "pnlTabContent"
            };
            // These BringToFront calls set the z-order, which decides how the Fill-docked content
            // host and the Top-docked panel and line share the client area: docking runs from the
            // back, so the host comes to the front last and fills what the panel and line leave
            // (docked first, it lay under the module bar). Reordering them changes the layout.
            this.Controls.Add(_contentHost);
            pnlTop.BringToFront();
            lblLine.BringToFront();
            _contentHost.BringToFront();

            Icon = PrineVo.Properties.Resources.logo;
            Text = DefaultBrandText;

            // In the designer only the layout above is built; no handlers, renderer or database
            // lookups run.
            if (DesignMode) return;

            FormClosing += ApplicationFormClosing;
            _previousWindowState = null;
            ExitOnLastTabClose = true;
            // Assigning through the property also runs SetFrameSize, so the top padding is worked
            // out with this renderer's sizes.
            TabRenderer = new ChromeTabRenderer(this);
            _tabs.CollectionModified += _tabs_CollectionModified;

            Tooltip = new ToolTip
            {
                AutoPopDelay = 5000,
                AutomaticDelay = 500
            };
            ShowTooltips = true;
            TabRenderer.ShowAddButton = false;

            if (home != null)
            {
                // Closing the Home form closes this whole window.
                home.FormClosed += (ss, ee) => Close();
            }

            LoadTitleBarLogo();
            LoadHomeTabBrandText();
            // The title bar logo image belongs to this form and is disposed when the form is.
            this.Disposed += (_, __) => { _titleBarLogo?.Dispose(); };

            DoInit();

            // The line stays hidden, but its colour is still set now and kept in step with the
            // theme.
            lblLine.Visible = false;
            ApplyLineThemeColor();
            // The theme event is static, so the handler is removed on dispose; otherwise the theme
            // source would keep calling into a disposed form.
            PrineVo.SydaraTheme.ThemeChanged += SydaraTheme_ThemeChanged;
            this.Disposed += (_, __) => PrineVo.SydaraTheme.ThemeChanged -= SydaraTheme_ThemeChanged;

            // Each navigation bar and toolbar request is routed to the matching handler in this
            // class.
            mainNavigationBar.HomeRequested += tlsHome_Click;
            mainNavigationBar.CalculatorRequested += tlsCal_Click;
            mainNavigationBar.FileManagerRequested += tlsFileManager_Click;

            topRightToolbar.RecentOpenClicked += tlsRecentOpen_Click;
            topRightToolbar.NotificationClicked += tlsNotifiation_Click;
            topRightToolbar.UserProfileClicked += tlsUser_Click;
            topRightToolbar.SettingsClicked += miSettings_Click;
            topRightToolbar.DatabaseSettingClicked += miDatabase_Click;
            topRightToolbar.JobStatusClicked += miJobStatus_Click;
            topRightToolbar.HelpClicked += miHelp_Click;
            topRightToolbar.LogoutClicked += miLogout_Click;
            topRightToolbar.ExitClicked += miExit_Click;
        }

        /// <summary>
        /// Provide default implementation to factory new form
        /// </summary>
        /// <returns>The app container</returns>
        public static SydaraTabs NewAppContext(Form home, Func<SydaraTabs, DialogResult> action = null)
        {
            // Home must not be null here, because its Resize event is subscribed directly below.
            SydaraTabs container = new SydaraTabs(home)
            {
                OnStart = action,
            };

            // Keeps the two windows' states linked: minimising Home puts it back to maximised and
            // minimises the container instead, and maximising Home also maximises the container.
            home.Resize += (ss, ee) =>
            {
                if (home.WindowState == FormWindowState.Minimized)
                {
                    home.WindowState = FormWindowState.Maximized;
                    container.WindowState = FormWindowState.Minimized;
                }
                else if (home.WindowState == FormWindowState.Maximized && container.WindowState != FormWindowState.Maximized)
                {
                    container.WindowState = FormWindowState.Maximized;
                }
            };
            return container;
        }
        /// <summary>
        /// Tìm tab hiện có cho cùng chứng từ (form edit) để activate thay vì tạo mới.
        /// Áp dụng cho form có ID1 duy nhất — ngăn double-click tạo n tab trùng nhau.
        /// Chỉ match khi:
        ///   - form đích đang ở edit mode (Entity != null và Entity.IsNewMode == false)
        ///   - cùng type (cùng compile-time form class) + cùng ID1
        ///   - tab không phải chính Home
        /// </summary>
        private bool TryActivateExistingEditTab(Form f)
        {
            if (f == null) return false;

            // Forms not in edit mode are ruled out, and so are copies (IsCopy) and forms without
            // an ID1; for these the caller goes on to open a new tab.
            if (!(f is IChungTuForm newChungTu) ||
                newChungTu.Entity == null ||
                newChungTu.Entity.IsNewMode ||
                newChungTu.Entity.IsCopy ||
                string.IsNullOrEmpty(newChungTu.Entity.ID1))
            {
                return false;
            }

            var targetId = newChungTu.Entity.ID1;
            var targetType = f.GetType();

            // ID1 is compared ignoring case, so "ab12" matches an open tab for "AB12", and the
            // content type must match exactly, so a subclass form does not match its base.
            var existing = Tabs.FirstOrDefault(t =>
                t.Content is IChungTuForm existingForm &&
                !existingForm.IsDisposed &&
                existingForm.GetType() == targetType &&
                string.Equals(existingForm.Entity?.ID1, targetId, StringComparison.OrdinalIgnoreCase));

            if (existing != null)
            {
                log.Info("[Tabs] Activated existing tab for {0} (ID1={1}) instead of opening duplicate", targetType.Name, targetId);
                if (existing.Content is IChungTuForm existingForm)
                {
                    // Callbacks from the new form replace the existing form's ones, so list
                    // refresh and navigation go to the latest caller; null callbacks leave the old
                    // ones as they were.
                    if (newChungTu.ReloadBangKeAction != null) existingForm.ReloadBangKeAction = newChungTu.ReloadBangKeAction;
                    if (newChungTu.BangKeNavAction != null) existingForm.BangKeNavAction = newChungTu.BangKeNavAction;
                }
                this.SelectedTab = existing;
                existing.Content?.Activate();
                // The new form is disposed, so after a true result the caller must not show or use
                // it.
                f.Dispose();
                return true;
            }
            return false;
        }
        protected void DoInit()
        {
            ///
            /// subscribe to main UI handler
            ///
            /// check if form selected
            TalriRo.MainUI.MenuOpened = (menu) =>
            {
                // Matches a tab whose caption or content Tag string equals the menu name exactly
                // (case-sensitive); the first match is selected and true tells the caller the menu
                // is already open.
                var tab = Tabs.Where(tab => tab.Caption.Equals(menu) || tab.Content?.Tag?.ToString().Equals(menu) == true)
                        .FirstOrDefault();

                if (tab != null)
                {
                    SelectedTab = tab;
                }
                return tab != null;
            };
            // Works before any form is created, matching on ID1 alone across all form types; when
            // fbk is given, both of its callbacks replace the existing form's, even if they are
            // null.
            TalriRo.MainUI.TryActivateDocument = (id1, fbk) =>
            {
                if (string.IsNullOrEmpty(id1)) return false;
                var tab = Tabs.FirstOrDefault(t =>
                    t.Content is IChungTuForm form && !form.IsDisposed &&
                    string.Equals(form.Entity?.ID1, id1, StringComparison.OrdinalIgnoreCase));
                if (tab != null)
                {
                    log.Info("[Tabs] Early activated existing tab for ID1={0} without instantiating new form", id1);
                    if (tab.Content is IChungTuForm existingForm)
                    {
                        if (fbk != null)
                        {
                            existingForm.ReloadBangKeAction = fbk.OnItemSaved;
                            existingForm.BangKeNavAction = fbk.OnNavContext;
                        }
                    }
                    this.SelectedTab = tab;
                    tab.Content?.Activate();
                    return true;
                }
                return false;
            };
            /// add form to tabs
            /// 
            TalriRo.MainUI.AddTabForm = (f) =>
            {
                // The report variant below does the same: reuse a matching edit tab, otherwise add
                // a closable tab and select it; the result is OK either way.
                if (TryActivateExistingEditTab(f)) return DialogResult.OK;
                var t = AddNewTab(f, true); /// show close button
                return DialogResult.OK;
            };
            /// add form to tabs
            /// 
            TalriRo.MainUI.AddTabReportForm = (f) =>
            {
                if (TryActivateExistingEditTab(f)) return DialogResult.OK;
                var t = AddNewTab(f, true);/// show close button
                return DialogResult.OK;
            };

            /// call from main control to add menu to recent opens
            /// 
            TalriRo.MainUI.OnMenuOpenAction = (menu) =>
            {
                // Callers may be on another thread; Invoke runs the update on the UI thread and
                // waits, because it touches toolbar controls and the recentOpens set.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(() =>
                    {
                        AddRecentOpenMenu(menu);
                    }));
                }
                else
                {
                    AddRecentOpenMenu(menu);
                }
            };
        }

        public void AddRecentOpenMenu(string name)
        {
            // Menus the current user can't access are never listed, and a name already in
            // recentOpens is skipped.
            if (!PrineVo.Menus.ModuleRegistry.CanAccess(name))
                return;

            string menuName = "tdt_" + name;
            if (recentOpens.Contains(menuName)) return;

            var menu = PrineVo.Menus.ModuleRegistry.GetMenu(name);
            var iconMenuItem = PrineVo.Forms.UIBuilder.NewIconMenuItem(menuName, menu);
            this.topRightToolbar.AddRecentOpenItem(iconMenuItem);
            recentOpens.Add(menuName);
        }
        /// <summary>
        /// Run the app by default
        /// </summary>
        public void Start()
        {
            // Home goes in first as a tab without a close button, so it sits at index 0;
            // CloseAllNonHomeTabs and IsHomeNavigationActive rely on that index.
            if (Home != null)
            {
                var f = Home;

                f.Icon = PrineVo.Properties.Resources.logo;

                AddNewTab(Home, false); /// show control tab on form
            }

            // A missing OnStart counts as success.
            var result = OnStart?.Invoke(this) ?? DialogResult.OK;//user login
            if (result != DialogResult.OK)
            {
                DoExit();
                return;
            }

            // MainUI is set up only after a successful start; LoadUI runs only when Home
            // implements IMainForm.
            TalriRo.MainUI.Init(this);
            if (Home is IMainForm home)
            {
                this.LoadUI(home);
            }
            // The overlay exists by now because OnLoad creates it before raising Load, which calls
            // Start.
            _overlay.Show();
            this.Show();
            Activate();
        }
        /// <summary>
        /// Loads the user interface based on current user role and permissions.
        /// </summary>
        /// <remarks>Call this method when the authentication state changes, such as after a successful
        /// login or logout, to ensure the interface reflects the correct access controls. User notifications are
        /// checked after the interface loads to inform the user if any are relevant.</remarks>
        public void LoadUI(IMainForm mainHome)
        {
            // Order matters: the toolbar is filled before the home form starts, and the user name
            // is read only after login, then modules, the file manager button and the search width
            // follow.
            LoadTop();
            mainHome.Start();

            /// username was loaded after login success
            /// 
            topRightToolbar.UserName = PrineVo.CurrentUser.User;

            mainNavigationBar.LoadModules();

            UpdateFileManagerButton();
            AdjustGlobalSearchWidth();

            /// load notifications
            /// 
            TalriRo.Utils.TryRun(() =>
            {
                var callback = mainHome.LoadChecker();
                callback?.Invoke(this);
            });
        }

        public void RefreshModuleNavigation()
        {
            // BeginInvoke queues the refresh on the UI thread and returns at once, so the caller
            // continues before the bar is rebuilt; LoadTop uses the blocking Invoke instead.
            if (mainNavigationBar.InvokeRequired)
            {
                mainNavigationBar.BeginInvoke(new MethodInvoker(RefreshModuleNavigation));
                return;
            }

            mainNavigationBar.ReloadModuleNavigation();
            UpdateFileManagerButton();
            AdjustGlobalSearchWidth();
        }
        /// <summary>
        /// Loads the top toolbar with the current menu options.
        /// </summary>
        /// <remarks>The toolbar is always filled on the thread that owns the navigation bar.</remarks>
        public void LoadTop()
        {
            if (mainNavigationBar.InvokeRequired)
            {
                mainNavigationBar.Invoke(new MethodInvoker(() =>
                {
                    LoadToolBarInternal();
                }));
                return;
            }

            LoadToolBarInternal();
        }

        private void LoadToolBarInternal()
        {

            /// load & add to toolbar menu
            /// 
            mainNavigationBar.Start();
            AdjustGlobalSearchWidth();

            // Each home action becomes an icon menu item on the navigation bar, after the bar is
            // started and the search width is set.
            foreach (var action in PrineVo.Forms.ViewProvider.Instance.GetHomeActions())
            {
                mainNavigationBar.AddHomeMenuItem(PrineVo.Forms.UIBuilder.NewIconMenuItem(action));
            }
        }
        protected void DoSetting()
        {
            // Users flagged NeedUpgrade get the access-denied message instead of the settings
            // view.
            if (PrineVo.CurrentUser.NeedUpgrade)
            {
                PrineVo.Views.Msg.AccessDenied();
                return;
            }
            OnShowSetting?.Invoke(this);
        }
        public bool CloseAllNonHomeTabs() /// true if close all non home success
        {
            // Going from the end keeps the indexes still to visit valid while closed tabs drop out
            // of the list.
            for (int i = Tabs.Count - 1; i >= 1; i--) // Bắt đầu từ index 1 vì index 0 là Home
            {
                var tab = Tabs[i];
                if (tab.Content != null && tab.Content.IsDisposed == false)
                {
                    // Closing the content is expected to remove its tab; if the form is still
                    // alive and its tab still listed, the close was refused and the loop stops
                    // with false, leaving the tabs already closed closed.
                    tab.Content.Close();
                    // Nếu form chưa chịu đóng (ví dụ: có dữ liệu chưa lưu bị hủy bởi Sửa...), dừng logout lại
                    if (tab.Content.IsDisposed == false && Tabs.Contains(tab))
                    {
                        return false;
                    }
                }
                else
                {
                    // A tab whose content is null or disposed can't refuse, so it is removed
                    // directly.
                    this.CloseTab(tab);
                }
            }
            if (Tabs.Count > 0)
            {
                // Home, at index 0, is selected once the other tabs are gone.
                this.SelectedTabIndex = 0;
            }
            RedrawTabs();
            return true;
        }

        /// <summary>
        /// Logs out of the application, closes active tabs, and displays the login form if required.
        /// </summary>
        /// <remarks>If logout is not possible due to an unsaved changes dialog, the user will be prompted
        /// to resolve pending operations before logging out. After logout, the main form will reload and ready for a new
        /// session. If <see cref="OnLogout"/> is not set, the application closes instead of showing the introduction
        /// form.</remarks>
        protected void DoLogout()
        {
            if (OnLogout == null)
            {
                this.Close();
                return;
            }

            if (!CloseAllNonHomeTabs())
            {
                /// Đã có dialog hoặc có lỗi trên form, cho người dùng chọn Lưu, Hủy thao tác lừng chừng
                /// 
                return;
            }

            // GhiLog_LogIn is called with false before the hand-off to OnLogout and with true only
            // after it returns OK.
            ThamSoHeThong.GhiLog_LogIn(false);

            // Module navigation is reset before the window hides and reloaded only when the next
            // login succeeds.
            mainNavigationBar.ResetModuleNavigation();

            this.Hide();
            if (_overlay != null) _overlay.Hide();

            var result = OnLogout.Invoke(this);
            if (result == DialogResult.OK)
            {
                ThamSoHeThong.GhiLog_LogIn(true);
                PrineVo.Forms.ViewProvider.Instance?.OnLoginSuccess();

                if (Home is IMainForm mainHome)
                {
                    // The home form is restarted and the toolbar user name re-read for the new
                    // session.
                    mainHome.Start();
                    topRightToolbar.UserName = PrineVo.CurrentUser.User;
                }

                mainNavigationBar.ReloadModuleNavigation();
                UpdateFileManagerButton();

                if (_overlay != null) _overlay.Show();
                this.Show();
                Activate();
            }
            else
            {
                this.Close();
            }
        }

        protected void DoDatabaseSetting()
        {
            // Only super users may open the database configuration dialog.
            if (!PrineVo.CurrentUser.IsSuper)
            {
                PrineVo.Views.Msg.AccessDenied();
                return;
            }
            TalriRo.MainUI.ShowDialog(new PrineVo.frmConfig());
        }
        protected void DoExit()
        {
            // ExitThread ends the message loop on this thread; the log call and Close follow it in
            // the same call.
            Application.ExitThread();
            /// ghi log close app
            /// 
            ThamSoHeThong.GhiLog_LogIn(false);
            this.Close();
        }

        private void AdjustGlobalSearchWidth()
        {
            // Skipped before the toolbar exists or while the panel has no width, for example
            // before layout.
            if (topRightToolbar == null || pnlTop.ClientSize.Width <= 0) return;

            // Example: panel 1200 wide, navigation ending at 500, toolbar fixed part 300, spacing
            // 8, gives 392 for the search box.
            var availableWidth = pnlTop.ClientSize.Width - mainNavigationBar.NavigationRight - topRightToolbar.FixedWidth - ToolbarSpacing;

            topRightToolbar.AdjustSearchWidth(availableWidth);
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+K from anywhere in the window moves focus to the search box; returning true
            // keeps the key from reaching the focused control.
            if (keyData == (Keys.K | Keys.Control) && topRightToolbar != null)
            {
                topRightToolbar.FocusSearch();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// True while ApplicationFormClosing is closing the tabs, and set back to false if that
        /// close is cancelled.
        /// </summary>
        internal bool IsApplicationClosing { get; private set; }
        internal Control ContentHost => _contentHost;
        private void ApplyLineThemeColor()
        {
            lblLine.BackColor = PrineVo.SydaraTheme.Primary;
        }
        private void SydaraTheme_ThemeChanged(object sender, EventArgs e)
        {
            // The theme may change on any thread; off the UI thread the update is posted, and it
            // is dropped if no handle exists yet, since the constructor has already applied the
            // colour.
            if (IsDisposed || Disposing) return;
            if (InvokeRequired)
            {
                if (IsHandleCreated) BeginInvoke(new MethodInvoker(ApplyLineThemeColor));
                return;
            }
            ApplyLineThemeColor();
        }

        private void TitleBarTabs_Load(object sender, EventArgs e)
        {
            // Start runs from the Load event, so the window handle and the overlay already exist.
            BackColor = Color.White;
            Start();
        }

        public bool AeroPeekEnabled
        {
            get => _aeroPeekEnabled;
            set => _aeroPeekEnabled = value;
        }

        public bool ShowTooltips { get; set; }

        public ToolTip Tooltip { get; set; }

        public ListWithEvents<TitleBarTab> Tabs => _tabs;

        public BaseTabRenderer TabRenderer
        {
            get => _tabRenderer;
            set
            {
                _tabRenderer = value;
                SetFrameSize();
            }
        }

        public TitleBarTab SelectedTab
        {
            // The Active flag on each tab is the only record of selection; with no active tab this
            // returns null.
            get => Tabs.FirstOrDefault(t => t.Active);
            // IndexOf gives -1 for null or a tab not in the list, and -1 means deselect
            // everything.
            set => SelectedTabIndex = Tabs.IndexOf(value);
        }

        public int SelectedTabIndex
        {
            get => Tabs.FindIndex(t => t.Active);
            set
            {
                TitleBarTab selectedTab = SelectedTab;
                int selectedTabIndex = SelectedTabIndex;

                // Selecting the current index does nothing and raises no events.
                if (selectedTabIndex == value) return;
                // Valid values are -1 to Count-1; anything else is ignored without error.
                if (value < -1 || value >= Tabs.Count) return;

                TitleBarTab newTab = value == -1 ? null : Tabs[value];

                if (selectedTab != null)
                {
                    var deselectingArgs = new TitleBarTabCancelEventArgs
                    {
                        Action = TabControlAction.Deselecting,
                        Tab = selectedTab,
                        TabIndex = selectedTabIndex
                    };
                    // Deselecting is asked first; a cancel there leaves both tabs exactly as they
                    // were.
                    OnTabDeselecting(deselectingArgs);
                    if (deselectingArgs.Cancel) return;
                }

                if (newTab != null)
                {
                    var selectingArgs = new TitleBarTabCancelEventArgs
                    {
                        Action = TabControlAction.Selecting,
                        Tab = newTab,
                        TabIndex = value
                    };
                    OnTabSelecting(selectingArgs);
                    if (selectingArgs.Cancel) return;
                }

                // The new content is shown and brought to the front before the old one is hidden,
                // with layout suspended on the form and the host during the swap.
                _contentHost.SuspendLayout();
                SuspendLayout();
                try
                {
                    if (newTab != null)
                    {
                        ResizeTabContents(newTab);
                        newTab.Content.Visible = true;
                        newTab.Content.BringToFront();
                        newTab.Active = true;
                    }

                    if (selectedTab != null)
                    {
                        selectedTab.Active = false;
                        selectedTab.Content.Visible = false;
                    }
                }
                finally
                {
                    // ResumeLayout(false) lifts the suspension without forcing an immediate layout
                    // pass.
                    ResumeLayout(false);
                    _contentHost.ResumeLayout(false);
                }

                if (selectedTab != null)
                {
                    OnTabDeselected(new TitleBarTabEventArgs
                    {
                        Tab = selectedTab,
                        TabIndex = selectedTabIndex,
                        Action = TabControlAction.Deselected
                    });
                }

                if (newTab != null)
                {
                    // Any tab other than Home clears the module highlight by passing an empty
                    // name.
                    if (value > 0)
                    {
                        HighlightModule("");
                    }
                    OnTabSelected(new TitleBarTabEventArgs
                    {
                        Tab = newTab,
                        TabIndex = value,
                        Action = TabControlAction.Selected
                    });
                }

                if (_overlay != null)
                {
                    // The overlay draws the tab strip, so it must be re-rendered to show the new
                    // active tab.
                    _overlay.Render(false);
                }
            }
        }

        public bool ExitOnLastTabClose { get; set; }

        public bool IsClosing { get; set; }

        public int NonClientAreaHeight => _nonClientAreaHeight;

        public Rectangle TabDropArea => _overlay.TabDropArea;

        public Image TitleBarLogo => _titleBarLogo;

        public virtual int HomeTabLogoHeight
        {
            get
            {
                var renderer = TabRenderer;
                // Example: TabHeight 40 gives 36; TabHeight 28 gives 24, raised to the minimum 26;
                // with no renderer the height is 31.
                return Math.Max(26, renderer == null ? 31 : renderer.TabHeight - 4);
            }
        }

        public virtual int HomeTabLogoMarginLeft => 12;

        public virtual string HomeTabBrandText => _homeTabBrandText;

        public static string FormatHomeTabBrandText(string raw)
        {
            // Null, empty or blank names fall back to DefaultBrandText.
            if (string.IsNullOrWhiteSpace(raw)) return DefaultBrandText;

            string text = raw.Trim().ToUpper();
            if (text.Length <= MaxBrandTextLength) return text;

            // If the cut point lands on a space the cut is clean: "BLUE RIVER HOLDINGS" has a
            // space at index 10 and gives "BLUE RIVER".
            if (char.IsWhiteSpace(text[MaxBrandTextLength]))
            {
                return text.Substring(0, MaxBrandTextLength).TrimEnd();
            }

            // Otherwise the cut moves back to the last space in the first ten characters; a single
            // long word with no space, such as "ABCDEFGHIJKL", is cut to its first ten characters.
            int lastSpace = text.LastIndexOf(' ', MaxBrandTextLength - 1);
            if (lastSpace > 0)
            {
                return text.Substring(0, lastSpace).TrimEnd();
            }
            return text.Substring(0, MaxBrandTextLength);
        }

        private void LoadHomeTabBrandText()
        {
            try
            {
                // Runs during construction; any exception falls back to the default, and a null or
                // blank name is handled by FormatHomeTabBrandText.
                string companyName = PrineVo.Db.QueryScalar<string>("SELECT TOP 1 DonViKinhDoanh FROM dbo.CompanyInfo WITH(NOLOCK)");
                _homeTabBrandText = FormatHomeTabBrandText(companyName);
            }
            catch
            {
                _homeTabBrandText = DefaultBrandText;
            }
        }

        public void RefreshHomeTabBrandText()
        {
            // Can be called from any thread: off the UI thread it reposts itself, and the call is
            // dropped if the handle doesn't exist yet.
            if (IsDisposed || Disposing) return;
            if (InvokeRequired)
            {
                if (IsHandleCreated) BeginInvoke(new MethodInvoker(RefreshHomeTabBrandText));
                return;
            }
            LoadHomeTabBrandText();
            RedrawTabs();
        }

        public static void RefreshAllHomeTabBrandText()
        {
            // ToList takes a snapshot, so forms opening or closing during the loop don't break the
            // enumeration.
            foreach (var tabs in Application.OpenForms.OfType<SydaraTabs>().ToList())
            {
                tabs.RefreshHomeTabBrandText();
            }
        }

        public virtual int GetTabsLeftInset(Point offset)
        {
            return 0;
        }

        public virtual bool IsHomeTab(TitleBarTab tab)
        {
            // Home is found by content reference, not by position, unlike IsHomeNavigationActive
            // below, which checks index 0.
            return tab != null && Home != null && tab.Content == Home;
        }

        public bool IsHomeNavigationActive => SelectedTabIndex == 0;

        public void SelectHomeNavigation()
        {
            SelectedTabIndex = 0;
            TalriRo.MainHandler.Instance?.SelectHome();
        }

        public void SelectModuleNavigation(PrineVo.Menus.ModuleItem module)
        {
            if (module == null) return;
            // Passes the module type's name to the main handler; nothing happens for a null module
            // or when no handler instance exists.
            TalriRo.MainHandler.Instance?.SelectModule(module.ModuleType.ToString());
        }

        protected override void OnLoad(EventArgs e)
        {
            if (DesignMode) return;

            // The overlay is created before base.OnLoad raises Load, so Start, run from the Load
            // handler, can show it; it stays hidden until then.
            _overlay = TitleBarTabsOverlay.GetInstance(this);
            _overlay.Hide();

            base.OnLoad(e);

            if (TabRenderer != null)
            {
                // Mouse input on the overlay goes to the renderer, which handles clicks on the tab
                // strip.
                _overlay.MouseMove += TabRenderer.Overlay_MouseMove;
                _overlay.MouseUp += TabRenderer.Overlay_MouseUp;
                _overlay.MouseDown += TabRenderer.Overlay_MouseDown;
            }
        }

        private void LoadTitleBarLogo()
        {
            // Tries the large logo image, then a bitmap of the icon; failures are swallowed, and
            // if both fail the logo stays null.
            try
            {
                _titleBarLogo = PrineVo.Properties.Resources.logo128px;
            }
            catch
            {
            }

            if (_titleBarLogo == null)
            {
                try
                {
                    Icon icon = PrineVo.Properties.Resources.logo;
                    if (icon != null)
                    {
                        _titleBarLogo = icon.ToBitmap();
                    }
                }
                catch
                {
                }
            }
        }

        protected void SetFrameSize()
        {
            if (DesignMode) return;
            // Nothing is recomputed without a renderer or while minimised, so the last padding
            // stays in place.
            if (TabRenderer == null || WindowState == FormWindowState.Minimized) return;

            int topPadding;
            if (WindowState == FormWindowState.Maximized || TabRenderer.RendersEntireTitleBar)
            {
                topPadding = TabRenderer.TabHeight - TabRenderer.TopPadding - SystemInformation.CaptionHeight;
            }
            else
            {
                topPadding = TabRenderer.TabHeight - SystemInformation.CaptionHeight;
            }

            if (!TabRenderer.IsWindows10 && WindowState == FormWindowState.Maximized)
            {
                topPadding++;
            }

            topPadding = SystemInformation.CaptionHeight;

            // Only the top padding changes, with negatives clamped to 0, and the same value
            // becomes the caption strip height, so with a caption height of 23 the top 23 pixels
            // drag the window.
            Padding = new Padding(Padding.Left, topPadding > 0 ? topPadding : 0, Padding.Right, Padding.Bottom);
            _nonClientAreaHeight = topPadding;
        }

        public virtual TitleBarTab CreateTab()
        {
            // Used by the parameterless AddNewTab; the tab holds a new empty form.
            return new TitleBarTab(this)
            {
                Content = new Form()
            };
        }

        protected internal void OnTabClicked(TitleBarTabEventArgs e)
        {
            TabClicked?.Invoke(this, e);
        }

        protected void OnTabDeselecting(TitleBarTabCancelEventArgs e)
        {
            if (_previousActiveTab != null && AeroPeekEnabled)
            {
                UpdateTabThumbnail(_previousActiveTab);
            }
            TabDeselecting?.Invoke(this, e);
        }

        protected void UpdateTabThumbnail(TitleBarTab tab)
        {
        }

        protected void OnTabDeselected(TitleBarTabEventArgs e)
        {
            TabDeselected?.Invoke(this, e);
        }

        protected void OnTabSelecting(TitleBarTabCancelEventArgs e)
        {
            // The target tab is sized before Selecting handlers run, so they see its final bounds.
            ResizeTabContents(e.Tab);
            TabSelecting?.Invoke(this, e);
        }

        protected void OnTabSelected(TitleBarTabEventArgs e)
        {
            // Remembers the newly selected tab, which becomes _previousActiveTab for the next
            // deselection.
            _previousActiveTab = SelectedTab;
            TabSelected?.Invoke(this, e);
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // Keeps the selected tab's content filling the host while the window is resized.
            ResizeTabContents();
        }

        public void ResizeTabContents(TitleBarTab tab = null)
        {
            if (tab == null)
            {
                tab = SelectedTab;
            }

            if (tab != null)
            {
                // Metro forms get automatic scaling turned off on every resize, before their
                // bounds are set.
                if (tab.Content is MetroFramework.Forms.MetroForm metroForm)
                {
                    ((ContainerControl)metroForm).AutoScaleMode = AutoScaleMode.None;
                }

                Rectangle bounds = _contentHost.ClientRectangle;
                // Bounds are assigned only when they differ, so repeated calls don't resize the
                // content again.
                if (tab.Content.Bounds != bounds)
                {
                    tab.Content.Bounds = bounds;
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        internal void ForwardMessage(ref Message m)
        {
            // The message is redirected to this form's handle and run through this form's WndProc,
            // so the overlay can hand window messages to the form.
            m.HWnd = Handle;
            WndProc(ref m);
        }

        private void _tabs_CollectionModified(object sender, ListModificationEventArgs e)
        {
            SetFrameSize();

            if (e.Modification == ListModification.ItemAdded || e.Modification == ListModification.RangeAdded)
            {
                // Example: a range add at StartIndex 3 with Count 2 hooks tabs 3 and 4; caption
                // changes then redraw the strip, and a tab's Closing event removes it.
                for (int i = 0; i < e.Count; i++)
                {
                    TitleBarTab currentTab = Tabs[i + e.StartIndex];
                    currentTab.Content.TextChanged += Content_TextChanged;
                    currentTab.Closing += TitleBarTabs_Closing;
                }
            }

            RedrawTabs();
        }

        private void Content_TextChanged(object sender, EventArgs e)
        {
            RedrawTabs();
        }

        private void TitleBarTabs_Closing(object sender, CancelEventArgs e)
        {
            // An earlier handler's cancel is respected and the tab stays.
            if (e.Cancel) return;

            TitleBarTab tab = (TitleBarTab)sender;
            CloseTab(tab);
            RedrawTabs();
        }

        public void RedrawTabs()
        {
            if (_overlay != null)
            {
                _overlay.Render(true);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // Frame padding is recomputed only when the window state changes, such as Normal to
            // Maximized, not on every resize.
            if (_previousWindowState.HasValue && WindowState != _previousWindowState.Value)
            {
                SetFrameSize();
            }
            _previousWindowState = WindowState;
            base.OnSizeChanged(e);
        }

        /// <summary>
        /// Where a WM_NCHITTEST point falls: the resize borders (not when maximized), the strip of
        /// height NonClientAreaHeight at the top as the caption (so the window drags from it),
        /// otherwise the client area.
        /// </summary>
        private HT HitTest(Message m)
        {
            const int HTCLIENT = 1, HTCAPTION = 2, HTLEFT = 10, HTRIGHT = 11, HTTOP = 12, HTTOPLEFT = 13,
                HTTOPRIGHT = 14, HTBOTTOM = 15, HTBOTTOMLEFT = 16, HTBOTTOMRIGHT = 17;
            long lp = m.LParam.ToInt64();
            // LParam packs screen coordinates, x in the low word and y in the high word; casting
            // to short keeps negatives, so 0xFFF60064 gives x 100, y -10 on a monitor above the
            // primary one.
            Point p = PointToClient(new Point((short)(lp & 0xFFFF), (short)((lp >> 16) & 0xFFFF)));
            if (WindowState != FormWindowState.Maximized)
            {
                // Edges are tested before the caption: with a border of 4, the point (2, 2) is
                // HTTOPLEFT and (2, 50) is HTLEFT.
                int border = SystemInformation.FrameBorderSize.Width;
                bool left = p.X < border, right = p.X >= ClientSize.Width - border;
                bool top = p.Y < border, bottom = p.Y >= ClientSize.Height - border;
                if (top) return (HT)(left ? HTTOPLEFT : right ? HTTOPRIGHT : HTTOP);
                if (bottom) return (HT)(left ? HTBOTTOMLEFT : right ? HTBOTTOMRIGHT : HTBOTTOM);
                if (left) return (HT)HTLEFT;
                if (right) return (HT)HTRIGHT;
            }
            return (HT)(p.Y < _nonClientAreaHeight ? HTCAPTION : HTCLIENT);
        }

        protected override void WndProc(ref Message m)
        {
            if (DesignMode) return;

            bool callDefault = true;

            switch ((WM)m.Msg)
            {
                case WM.WM_ACTIVATE:
                    // A non-zero low word of wParam means the window is being activated, not
                    // deactivated; only then are the frame and content sizes recomputed.
                    if ((m.WParam.ToInt64() & 0xFFFF) != 0)
                    {
                        SetFrameSize();
                        ResizeTabContents();
                        m.Result = IntPtr.Zero;
                    }
                    break;

                case WM.WM_NCHITTEST:
                    // The default hit test runs first so caption button results (close, minimise,
                    // maximise, menu) are kept; every other result is replaced by HitTest.
                    base.WndProc(ref m);
                    HT hitResult = (HT)m.Result.ToInt32();
                    bool isCaptionButton = hitResult == HT.HTCLOSE
                        || hitResult == HT.HTMINBUTTON
                        || hitResult == HT.HTMAXBUTTON
                        || hitResult == HT.HTMENU
                        || hitResult == HT.HTSYSMENU;
                    if (!isCaptionButton)
                    {
                        m.Result = new IntPtr((int)HitTest(m));
                    }
                    // The default handler has already run for this message, so it isn't run again
                    // below.
                    callDefault = false;
                    break;

                case WM.WM_NCLBUTTONDOWN:
                    // For this message wParam carries the hit-test code of the click.
                    if (m.WParam.ToInt32() == (int)HT.HTMINBUTTON && AeroPeekEnabled && SelectedTab != null)
                    {
                        UpdateTabThumbnail(SelectedTab);
                    }
                    break;
            }

            if (callDefault)
            {
                base.WndProc(ref m);
            }
        }

        public virtual void AddNewTab()
        {
            TitleBarTab newTab = CreateTab();
            Tabs.Add(newTab);
            ResizeTabContents(newTab);
            SelectedTabIndex = _tabs.Count - 1;
        }

        public TitleBarTab AddNewTab(Form content, bool showClose = true)
        {
            TitleBarTab newTab = new TitleBarTab(this)
            {
                Content = content,
                ShowCloseButton = showClose
            };
            // Adding raises CollectionModified, which hooks the tab's events and redraws; the tab
            // is then sized and selected as the last tab, unless a selection handler cancels.
            Tabs.Add(newTab);
            ResizeTabContents(newTab);
            SelectedTabIndex = _tabs.Count - 1;
            return newTab;
        }

        protected virtual void CloseTab(TitleBarTab closingTab)
        {
            // Indexes are taken before removal. Example with five tabs: selected 3 and removing 1
            // keeps the same tab, now at 2; removing the selected last tab 4 selects 3; removing
            // the selected tab 2 selects the tab that moves into index 2.
            int removeIndex = Tabs.IndexOf(closingTab);
            int selectedTabIndex = SelectedTabIndex;

            Tabs.Remove(closingTab);

            if (Tabs.Count == 0)
            {
                SelectedTabIndex = -1;
            }
            else if (selectedTabIndex > removeIndex)
            {
                SelectedTabIndex = selectedTabIndex - 1;
            }
            else if (selectedTabIndex == removeIndex)
            {
                SelectedTabIndex = Math.Min(selectedTabIndex, Tabs.Count - 1);
            }
        }

        private void ApplicationFormClosing(object sender, FormClosingEventArgs e)
        {
            IsApplicationClosing = true;

            // ToArray takes a snapshot, since closing a tab's content removes it from Tabs.
            foreach (TitleBarTab tab in Tabs.ToArray())
            {
                if (tab.Content == null || tab.Content.IsDisposed) continue;

                bool formClosed = false;
                // FormClosed fires only if the close really happens, so the flag shows whether the
                // content refused.
                tab.Content.FormClosed += (_, __) => { formClosed = true; };

                if (!tab.Content.IsDisposed)
                {
                    Invoke(new Action(() => { tab.Content.Close(); }));
                }

                // The first content that refuses cancels the whole close; tabs closed before it
                // stay closed.
                if (!formClosed)
                {
                    e.Cancel = true;
                    break;
                }
            }

            if (e.Cancel)
            {
                // Cleared so code reading IsApplicationClosing sees that the window stays open.
                IsApplicationClosing = false;
            }
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            DoExit();
        }

        private void miLogout_Click(object sender, EventArgs e)
        {
            DoLogout();
        }

        private void SydaraTabs_SizeChanged(object sender, EventArgs e)
        {
            AdjustGlobalSearchWidth();
        }

        private void miHelp_Click(object sender, EventArgs e)
        {
            TalriRo.MainUI.OpenChat();
        }

        private void miSettings_Click(object sender, EventArgs e)
        {
            DoSetting();
        }

        private void miMyProfile_Click(object sender, EventArgs e)
        {
            OnShowProfile?.Invoke(this);
        }

        private void tlsUser_Click(object sender, EventArgs e)
        {
            OnShowProfile?.Invoke(this);
        }

        private void miDatabase_Click(object sender, EventArgs e)
        {
            DoDatabaseSetting();
        }

        private void miJobStatus_Click(object sender, EventArgs e)
        {
            // The job status dialog is modal to this window and disposed when it closes.
            using (var jobStatusForm = new JobStatusForm())
            {
                jobStatusForm.ShowDialog(this);
            }
        }

        public void MinimizeWindow()
        {
            WindowState = FormWindowState.Minimized;
        }

        public void ToggleMaximize()
        {
            // Normal becomes Maximized; Maximized and Minimized both become Normal.
            WindowState = WindowState == FormWindowState.Normal ? FormWindowState.Maximized : FormWindowState.Normal;
        }

        public void CloseApp()
        {
            DoExit();
        }

        private void tlsRecentOpen_Click(object sender, EventArgs e)
        {
        }

        private void tlsHome_Click(object sender, EventArgs e)
        {
            // Same as SelectHomeNavigation, plus highlighting the home entry on the navigation
            // bar.
            SelectedTabIndex = 0;
            TalriRo.MainHandler.Instance?.SelectHome();
            mainNavigationBar.HighlightModule("pageHome");
        }

        private void tlsCal_Click(object sender, EventArgs e)
        {
            try
            {
                // Failure to start the calculator is ignored.
                Process.Start("calc.exe");
            }
            catch
            {
            }
        }

        private void tlsFileManager_Click(object sender, EventArgs e)
        {
            // The public menu path is tried first; otherwise the registered menu opens unless it
            // is empty.
            if (PrineVo.Menus.ModuleRegistry.OpenPublicMenu(FileManagerMenu, sender)) return;

            var menu = PrineVo.Menus.ModuleRegistry.GetMenu(FileManagerMenu);
            if (menu.IsEmpty) return;
            menu.OpenMenu(sender);
        }

        private void UpdateFileManagerButton()
        {
            // Shown when the menu is public, or when it is registered, non-empty and accessible to
            // the current user.
            bool visible = PrineVo.Menus.ModuleRegistry.IsPublicMenu(FileManagerMenu)
                || (!PrineVo.Menus.ModuleRegistry.GetMenu(FileManagerMenu).IsEmpty
                    && PrineVo.Menus.ModuleRegistry.CanAccess(FileManagerMenu));
            mainNavigationBar.SetFileManagerVisible(visible);
        }

        public void HighlightModule(string name)
        {
            mainNavigationBar.HighlightModule(name);
        }

        private void tlsNotifiation_Click(object sender, EventArgs e)
        {
            // The button toggles: an open, visible popup is closed; otherwise a new popup opens
            // under the toolbar's notification anchor.
            if (activeNotificationPopup != null && !activeNotificationPopup.IsDisposed && activeNotificationPopup.Visible)
            {
                activeNotificationPopup.Close();
                return;
            }

            activeNotificationPopup = new PrineVo.Notifications.NotificationPopupForm();
            activeNotificationPopup.ShowPopup(this, topRightToolbar.NotificationAnchor);
        }

        /// <summary>
        /// Controls created in InitializeComponent; pnlTop holds the navigation bar docked left and
        /// the toolbar docked right.
        /// </summary>
        private FlatPanel pnlTop;
        private MainNavigationBar mainNavigationBar;
        private TopRightToolbar topRightToolbar;
        private Label lblLine;
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components; the title bar logo is disposed by the Disposed
            // handler added in the constructor.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the top panel and the 3-pixel line, both docked to the top, starts maximised and
        /// hooks Load, which calls Start, and SizeChanged, which resizes the search box; the sizes
        /// here are only initial values.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SydaraTabs));
            this.lblLine = new System.Windows.Forms.Label();
            this.pnlTop = new PrineVo.Controls.FlatPanel();
            this.mainNavigationBar = new MainNavigationBar();
            this.topRightToolbar = new TopRightToolbar();
            this.pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLine
            // 
            this.lblLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLine.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(174)))), ((int)(((byte)(219)))));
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
            this.pnlTop.BackColor = System.Drawing.Color.White;
            this.pnlTop.BackColorStyle = PrineVo.Controls.FlatThemeStyle.Supernova;
            this.pnlTop.Controls.Add(this.mainNavigationBar);
            this.pnlTop.Controls.Add(this.topRightToolbar);
            this.pnlTop.Customizeable = true;
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.FlatBorderRadius = 0;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Margin = new System.Windows.Forms.Padding(0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(825, 26);
            this.pnlTop.TabIndex = 11;
            this.pnlTop.TabStop = true;
            this.pnlTop.UseBackColorStyle = false;
            // 
            // mainNavigationBar
            // 
            this.mainNavigationBar.BackColor = System.Drawing.Color.White;
            this.mainNavigationBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.mainNavigationBar.Location = new System.Drawing.Point(0, 0);
            this.mainNavigationBar.Margin = new System.Windows.Forms.Padding(0);
            this.mainNavigationBar.Name = "mainNavigationBar";
            this.mainNavigationBar.Size = new System.Drawing.Size(53, 26);
            this.mainNavigationBar.TabIndex = 14;
            // 
            // topRightToolbar
            // 
            this.topRightToolbar.BackColor = System.Drawing.Color.White;
            this.topRightToolbar.Dock = System.Windows.Forms.DockStyle.Right;
            this.topRightToolbar.Location = new System.Drawing.Point(357, 0);
            this.topRightToolbar.Margin = new System.Windows.Forms.Padding(0);
            this.topRightToolbar.Name = "topRightToolbar";
            this.topRightToolbar.Size = new System.Drawing.Size(468, 26);
            this.topRightToolbar.TabIndex = 15;
            // 
            // SydaraTabs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(825, 413);
            this.ControlBox = false;
            this.Controls.Add(this.lblLine);
            this.Controls.Add(this.pnlTop);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "SydaraTabs";
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.TitleBarTabs_Load);
            this.SizeChanged += new System.EventHandler(this.SydaraTabs_SizeChanged);
            this.pnlTop.ResumeLayout(false);
            this.pnlTop.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Hosts each open form as a tab inside one top-level window and builds the toolbar and user menu
 * around that tab area. NewAppContext pairs the window with a home form, and the Load handler
 * hides it and calls Start, which adds the home form as the first tab and runs the OnStart
 * callback, exiting unless it returns OK. Selecting a tab raises cancellable Deselecting/Selecting
 * events, sizes the tab's form to the content host and swaps which form is visible. The tab list's
 * modification event wires each added tab's Closing event back to CloseTab, and MainUI delegates
 * set in DoInit let other code open, find and record tabs.
 */
using FontAwesome.Sharp;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Win32Interop.Enums;
using Win32Interop.Methods;
using Win32Interop.Structs;
using TalriRo;
using System.ServiceProcess;
using PrineVo.Properties;
using System.Diagnostics;
using PrineVo;
using PrineVo.Controls.Panels;
using static PrineVo.Views;
using PrineVo.Forms;
using PrineVo.Menus;
using PrineVo.Controls;
using PrineVo.Search;
using PrineVo.Notifications;

namespace Sydara.Tabs
{
    public partial class SydaraTabs : Form
    {
        /// <summary>
        /// Returns OK to let Start continue; any other result, or no callback at all, makes Start
        /// exit the application.
        /// </summary>
        public Func<SydaraTabs, DialogResult> OnStart;
        public Func<SydaraTabs, DialogResult> OnLogout;
        public Func<SydaraTabs, DialogResult> OnShowProfile;
        public Func<SydaraTabs, DialogResult> OnShowSetting;
        private GlobalSearchBox globalSearchBox;
        private ToolStripControlHost globalSearchHost;

        /// <summary>
        /// Bounds in pixels for the toolbar search box; AdjustGlobalSearchWidth clamps the width to
        /// the minimum and maximum.
        /// </summary>
        private const int MinimumGlobalSearchWidth = 48;
        private const int PreferredGlobalSearchWidth = 180;
        private const int MaximumGlobalSearchWidth = 240;
        private const int ToolbarSpacing = 8;

        /// <summary>
        /// Builds the tab window for a home form and keeps their window states in step through the
        /// home form's Resize event.
        /// </summary>
        public static SydaraTabs NewAppContext(Form home, Func<SydaraTabs, DialogResult> action = null)
        {
            var container = new SydaraTabs(home)
            {
                OnStart = action
            };

            home.Resize += (ss, ee) =>
            {
                // Minimizing the home form re-maximizes it and minimizes the tab window in its
                // place, so the home form stays maximized behind the tabs.
                if (home.WindowState == FormWindowState.Minimized)
                {
                    home.WindowState = FormWindowState.Maximized;
                    container.WindowState = FormWindowState.Minimized;
                    return;
                }

                if (home.WindowState == FormWindowState.Maximized && container.WindowState != FormWindowState.Maximized)
                {
                    container.WindowState = FormWindowState.Maximized;
                }
            };

            return container;
        }

        protected void DoInit()
        {
            // Looks for a tab whose caption, or whose form's Tag text, equals the menu name; if
            // found it is selected, and the result tells the caller whether a tab was already
            // open.
            MainUI.MenuOpened = (menu) =>
            {
                var openedTab = Tabs.Where(tab => tab.Caption.Equals(menu) || (tab.Content != null && tab.Content.Tag != null && tab.Content.Tag.ToString().Equals(menu))).FirstOrDefault();
                if (openedTab != null)
                {
                    SelectedTab = openedTab;
                }
                return openedTab != null;
            };

            // Both form delegates add the form as a new selected tab and always report OK.
            MainUI.AddTabForm = (f) =>
            {
                var tab = AddNewTab(f);
                return DialogResult.OK;
            };

            MainUI.AddTabReportForm = (f) =>
            {
                var tab = AddNewTab(f);
                return DialogResult.OK;
            };

            // May be called off the UI thread, so the call is marshalled through Invoke before the
            // Recent menu is touched.
            MainUI.OnMenuOpenAction = (menu) =>
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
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

        /// <summary>
        /// Keys of the menu items already added to the Recent drop-down, so each menu appears there
        /// at most once.
        /// </summary>
        private readonly HashSet<string> recentOpens = new HashSet<string>();
        /// <summary>
        /// Menus the current user cannot access are skipped, and a repeat name returns before
        /// ModuleRegistry.GetMenu is called.
        /// </summary>
        public void AddRecentOpenMenu(string name)
        {
            if (!ModuleRegistry.CanAccess(name))
                return;

            string ctrl = "tdt_" + name;
            if (recentOpens.Contains(ctrl))
                return;
            MenuInfo menuInfo = ModuleRegistry.GetMenu(name);

            FontAwesome.Sharp.IconMenuItem icon = UIBuilder.NewIconMenuItem(ctrl, menuInfo);
            tlsRecentOpen.DropDownItems.Add(icon);
            recentOpens.Add(ctrl);
        }
        public void Start()
        {
            // The home form becomes the first tab, at index 0, with no close button; tlsHome_Click
            // and the selection code rely on that index.
            if (Home != null)
            {
                Home.Icon = Resources.logo;
                AddNewTab(Home, false);
            }
            // With OnStart null, mr is null, which is not OK, so the application exits.
            var mr = OnStart?.Invoke(this);
            if (mr != DialogResult.OK)
            {
                DoExit();
            }
            else
            {
                MainUI.Init(this);
                if (Home is IMainForm f)
                {
                    LoadUI(f);
                }
                // _overlay is already set here: OnLoad assigns it before base.OnLoad raises the
                // Load event that calls Start.
                _overlay.Show();
                Show();
                Activate();
            }
        }

        /// <summary>
        /// Builds the toolbar first, then starts the home form, shows the user name and loads the
        /// module buttons; the home form's checker runs last inside Utils.TryRun.
        /// </summary>
        public void LoadUI(IMainForm mainHome)
        {
            
            LoadTop();
            mainHome.Start();
            tlsUser.Text = CurrentUser.User;
            tosTopButtons.IsLoadModule = true;
            tosTopButtons.LoadModules();
            Utils.TryRun(() =>
            {
                var loader = mainHome.LoadChecker();
                loader?.Invoke(this);
            });
        }

        /// <summary>
        /// Marshals to the toolbar's thread when needed so the toolbar is only built on the thread
        /// that owns it.
        /// </summary>
        public void LoadTop()
        {
            if (tosTopButtons.InvokeRequired)
            {
                tosTopButtons.Invoke(new MethodInvoker(() =>
                {
                    LoadToolBarInternal();
                }));
                return;
            }

            LoadToolBarInternal();
        }

        /// <summary>
        /// The search box is created before the buttons are added, and its width is adjusted after
        /// tosTopButtons.Start, when the button row is in place and its right edge can be measured.
        /// </summary>
        private void LoadToolBarInternal()
        {
            EnsureGlobalSearchBox();

            var first5 = ViewProvider.Instance.GetFirstTopActions();
            foreach (var mit in first5)
            {
                tosTopButtons.AddItem(mit);
            }
            tosTopButtons.Start();
            AdjustGlobalSearchWidth();

            var homeActions = ViewProvider.Instance.GetHomeActions();
            foreach (var mit in homeActions)
            {
                tlsHome.DropDownItems.Add(UIBuilder.NewIconMenuItem(mit));
            }
        }

        /// <summary>
        /// Only super users or members of the admin group reach the settings callback; everyone
        /// else gets the access-denied message.
        /// </summary>
        protected void DoSetting()
        {
            if (CurrentUser.IsSuper || CurrentUser.IsAdminGroup)
            {
                OnShowSetting?.Invoke(this);
            }
            else
            {
                Msg.AccessDenied();
            }
        }

        /// <summary>
        /// With no logout handler the window just closes; when the handler returns OK the home form
        /// is started again and the user label refreshed for the new user.
        /// </summary>
        protected void DoLogout()
        {
            if (OnLogout == null)
            {
                Close();
            }
            else
            {
                if (OnLogout(this) == DialogResult.OK)
                {
                    var home = Home as IMainForm;
                    if (home != null)
                    {
                        home.Start();
                        tlsUser.Text = CurrentUser.User;
                    }
                }
            }
        }

        protected void DoDatabaseSetting()
        {
            if (CurrentUser.IsSuper || CurrentUser.IsAdminGroup)
            {
                MainUI.ShowDialog(new frmConfig());
            }
            else
            {
                Msg.AccessDenied();
            }
        }


        /// <summary>
        /// Ends the UI thread's message loop, writes a log entry through ThamSoHeThong.GhiLog_LogIn
        /// and closes this window.
        /// </summary>
        protected void DoExit()
        {
            Application.ExitThread();
            ThamSoHeThong.GhiLog_LogIn(false);
            this.Close();
        }

        /// <summary>
        /// Creates the search box at most once and inserts it as the first item of the user strip,
        /// left of the Recent, notification, user and settings buttons.
        /// </summary>
        private void EnsureGlobalSearchBox()
        {
            if (globalSearchBox != null)
                return;

            globalSearchBox = new GlobalSearchBox
            {
                Size = new Size(PreferredGlobalSearchWidth, 24)
            };

            globalSearchHost = new ToolStripControlHost(globalSearchBox)
            {
                AutoSize = false,
                Margin = new Padding(4, 0, ToolbarSpacing, 0),
                Padding = Padding.Empty,
                Size = globalSearchBox.Size,
                ToolTipText = "Tìm hàng hóa, khách hàng, chứng từ (Ctrl+K)"
            };

            tosUser.Items.Insert(0, globalSearchHost);
            AdjustGlobalSearchWidth();
        }

        /// <summary>
        /// Gives the search box the room between the right edge of the top buttons and the rest of
        /// the user strip, clamped to 48–240 pixels. Example: panel width 1000, buttons ending at
        /// 400, user strip preferred width 500 with a 180-pixel host gives 320 for the other items,
        /// so 1000 − 400 − 320 − 8 = 272, clamped to 240.
        /// </summary>
        private void AdjustGlobalSearchWidth()
        {
            if (globalSearchBox == null || globalSearchHost == null || pnlTop.ClientSize.Width <= 0)
                return;

            // The host's own width is subtracted so the box's current size does not count against
            // the space it is given.
            var userStripWidth = Math.Max(0, tosUser.PreferredSize.Width - globalSearchHost.Width);
            var availableWidth = pnlTop.ClientSize.Width - tosTopButtons.Right - userStripWidth - ToolbarSpacing;
            var targetWidth = Math.Max(MinimumGlobalSearchWidth, Math.Min(MaximumGlobalSearchWidth, availableWidth));

            // Returns early when the width is unchanged so the host and box are not resized again.
            if (globalSearchHost.Width == targetWidth)
                return;

            globalSearchHost.Width = targetWidth;
            globalSearchBox.Width = targetWidth;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Ctrl+K moves focus to the search box and is marked handled; other keys go to the
            // base processing.
            if (keyData == (Keys.Control | Keys.K) && globalSearchBox != null)
            {
                globalSearchBox.FocusSearch();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// Set while ApplicationFormClosing is closing tab forms and cleared again if any form
        /// stops the close.
        /// </summary>
        internal bool IsApplicationClosing { get; private set; }
        internal Control ContentHost { get { return _contentHost; } }
        protected bool _aeroPeekEnabled = true;
        protected int _nonClientAreaHeight;
        protected internal TitleBarTabsOverlay _overlay;
        protected TitleBarTab _previousActiveTab = null;
        /// <summary>
        /// Null until the first size change, so OnSizeChanged can tell a real window state change
        /// from the first call.
        /// </summary>
        protected Nullable<FormWindowState> _previousWindowState;
        protected BaseTabRenderer _tabRenderer;
        protected ListWithEvents<TitleBarTab> _tabs = new ListWithEvents<TitleBarTab>();
        protected Image _titleBarLogo;
        private readonly DoubleBufferedPanel _contentHost;

        public Form Home;
        /// <summary>
        /// Creates the white, fill-docked panel that holds every tab's form and brings the top
        /// panel and line in front of it. The canStart argument is not used here.
        /// </summary>
        public SydaraTabs(Form home = null, Func<DialogResult> canStart = null)
        {
            Home = home;
            InitializeComponent();

            _contentHost = new DoubleBufferedPanel
            {
                BackColor = Color.White,
                Dock = DockStyle.Fill,
                Margin = Padding.Empty,
                Name = "pnlTabContent"
            };

            Controls.Add(_contentHost);
            _contentHost.BringToFront();
            pnlTop.BringToFront();
            lblLine.BringToFront();

            Icon = Resources.logo;
            Text = "SYDARA";
            if (this.DesignMode)
                return;

            // Each remaining step wires tab handling: closing, renderer, list events, tooltips and
            // the logo.
            this.FormClosing += ApplicationFormClosing;

            this._previousWindowState = null;
            this.ExitOnLastTabClose = true;
            this.TabRenderer = new ChromeTabRenderer(this);
            this._tabs.CollectionModified += this._tabs_CollectionModified;
            this.Tooltip = new ToolTip()
            {
                AutoPopDelay = 5000,
                AutomaticDelay = 500
            };
            this.ShowTooltips = true;
            this.TabRenderer.ShowAddButton = false;

            // Closing the home form closes the tab window as well.
            home.FormClosed += (ss, ee) => this.Close();

            LoadTitleBarLogo();
            // The logo bitmap is owned by this form and disposed with it.
            this.Disposed += (_, __) =>
            {
                _titleBarLogo?.Dispose();
            };

            DoInit();
            lblLine.Visible = false;
            tosTopButtons.Renderer = new NoBorderToolStripRenderer();
            tosUser.Renderer = new NoBorderToolStripRenderer();
        }

        /// <summary>
        /// Hides the window until Start has run its checks; Start shows and activates it once
        /// OnStart returns OK.
        /// </summary>
        private void TitleBarTabs_Load(object sender, EventArgs e)
        {
            tosTopButtons.ImageScalingSize = new Size(SydaraToolstrip.TopMenuIconSize, SydaraToolstrip.TopMenuIconSize);
            this.Hide();
            this.BackColor = Color.White;
            this.Start();
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        public bool AeroPeekEnabled
        {
            get { return _aeroPeekEnabled; }
            set { _aeroPeekEnabled = value; }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        public bool ShowTooltips { get; set; }

        [Browsable(false)]
        [Category("Behavior")]
        public ToolTip Tooltip { get; set; }

        [Browsable(false)]
        public ListWithEvents<TitleBarTab> Tabs { get { return _tabs; } }

        [Browsable(false)]
        public BaseTabRenderer TabRenderer
        {
            get { return _tabRenderer; }
            // Assigning a renderer recomputes the frame padding from its tab height.
            set
            {
                _tabRenderer = value;
                SetFrameSize();
            }
        }

        [Browsable(false)]
        public TitleBarTab SelectedTab
        {
            // The selected tab is the first tab marked Active; with none active this is null and
            // the index is -1.
            get { return Tabs.FirstOrDefault(t => t.Active); }
            set { SelectedTabIndex = Tabs.IndexOf(value); }
        }

        [Browsable(false)]
        public int SelectedTabIndex
        {
            get { return Tabs.FindIndex(t => t.Active); }
            // Accepts −1 to deselect every tab; other values outside the list, or the current
            // index, return without any event.
            set
            {
                var prevTab = SelectedTab;
                var prevIndex = SelectedTabIndex;
                if (prevIndex == value)
                    return;
                if (value < -1 || value >= Tabs.Count)
                    return;

                var newTab = value == -1 ? null : Tabs[value];

                // Either cancellable event can stop the change before any form is shown or hidden.
                if (prevTab != null)
                {
                    var args = new TitleBarTabCancelEventArgs
                    {
                        Action = TabControlAction.Deselecting,
                        Tab = prevTab,
                        TabIndex = prevIndex
                    };
                    OnTabDeselecting(args);
                    if (args.Cancel)
                        return;
                }

                if (newTab != null)
                {
                    var args = new TitleBarTabCancelEventArgs
                    {
                        Action = TabControlAction.Selecting,
                        Tab = newTab,
                        TabIndex = value
                    };
                    OnTabSelecting(args);
                    if (args.Cancel)
                        return;
                }

                // Layout is suspended while forms change visibility; the new form is sized, shown
                // and brought to front before the old one is hidden, so the host always has
                // visible content.
                _contentHost.SuspendLayout();
                this.SuspendLayout();
                try
                {
                    if (newTab != null)
                    {
                        ResizeTabContents(newTab);
                        newTab.Content.Visible = true;
                        newTab.Content.BringToFront();
                        newTab.Active = true;
                    }

                    if (prevTab != null)
                    {
                        prevTab.Active = false;
                        prevTab.Content.Visible = false;
                    }
                }
                finally
                {
                    this.ResumeLayout(false);
                    _contentHost.ResumeLayout(false);
                }

                if (prevTab != null)
                {
                    OnTabDeselected(new TitleBarTabEventArgs
                    {
                        Tab = prevTab,
                        TabIndex = prevIndex,
                        Action = TabControlAction.Deselected
                    });
                }

                if (newTab != null)
                {
                    // Any tab other than the home tab at index 0 clears the module highlight on
                    // the top buttons.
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

                // The tab strip is redrawn after the change, if the overlay exists yet.
                if (_overlay != null)
                {
                    _overlay.Render(false);
                }
            }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        public bool ExitOnLastTabClose { get; set; }

        [Browsable(false)]
        public bool IsClosing { get; set; }

        [Browsable(false)]
        public int NonClientAreaHeight { get { return _nonClientAreaHeight; } }

        public Rectangle TabDropArea
        {
            get
            {
                return _overlay.TabDropArea;
            }
        }

        [Browsable(false)]
        public Image TitleBarLogo { get { return _titleBarLogo; } }

        /// <summary>Chiều cao vùng logo SYDARA bên trái tab trang chủ.</summary>
        [Browsable(false)]
        public virtual int HomeTabLogoHeight
        {
            // Follows the renderer's tab height less 4, or 31 without a renderer, but never below
            // 26. Example: tab height 28 gives 24, raised to 26.
            get
            {
                const int hardMin = 26;
                var tabH = TabRenderer?.TabHeight - 4 ?? 31;
                return Math.Max(hardMin, tabH);
            }
        }

        [Browsable(false)]
        public virtual int HomeTabLogoMarginLeft => 12;

        [Browsable(false)]
        public virtual string HomeTabBrandText => "SYDARA";

        /// <summary>Pixel trống từ mép trái cửa sổ cho tab 1. Mặc định 0.</summary>
        public virtual int GetTabsLeftInset(Point offset) => 0;

        /// <summary>
        /// A tab counts as home only when its form is the Home form passed to the constructor.
        /// </summary>
        public virtual bool IsHomeTab(TitleBarTab tab)
        {
            return tab != null && Home != null && tab.Content == Home;
        }

        protected override void OnLoad(EventArgs e)
        {
            if (this.DesignMode)
                return;

            // The overlay is obtained and hidden before base.OnLoad raises Load, so Start can show
            // it; the renderer's mouse handlers are then attached to the overlay.
            _overlay = TitleBarTabsOverlay.GetInstance(this);
            _overlay.Hide();

            base.OnLoad(e);

            if (TabRenderer != null)
            {
                _overlay.MouseMove += TabRenderer.Overlay_MouseMove;
                _overlay.MouseUp += TabRenderer.Overlay_MouseUp;
                _overlay.MouseDown += TabRenderer.Overlay_MouseDown;
            }
        }

        /// <summary>
        /// Uses the 128-pixel logo resource, falls back to a bitmap made from the icon resource,
        /// and leaves the logo null if both fail.
        /// </summary>
        private void LoadTitleBarLogo()
        {
            try
            {
                _titleBarLogo = Resources.logo128px;
            }
            catch
            {
                // Ignore and fallback below.
            }

            if (_titleBarLogo == null)
            {
                try
                {
                    var icon = Resources.logo;
                    if (icon != null)
                        _titleBarLogo = icon.ToBitmap();
                }
                catch
                {
                    // Keep logo null when no bitmap can be generated.
                }
            }
        }


        /// <summary>
        /// Does nothing while minimized or without a renderer.
        /// </summary>
        protected void SetFrameSize()
        {
            if (this.DesignMode)
                return;

            if (TabRenderer == null || WindowState == FormWindowState.Minimized)
                return;

            int borderHeight;
            if (WindowState == FormWindowState.Maximized || TabRenderer.RendersEntireTitleBar)
                borderHeight = TabRenderer.TabHeight - TabRenderer.TopPadding - SystemInformation.CaptionHeight;
            else
                borderHeight = TabRenderer.TabHeight - SystemInformation.CaptionHeight;

            if (!TabRenderer.IsWindows10 && WindowState == FormWindowState.Maximized)
                borderHeight++;

            borderHeight = SystemInformation.CaptionHeight;
            // The top padding reserves the area above the content for the tab strip; a
            // non-positive height gives no padding.
            this.Padding = new Padding(this.Padding.Left, borderHeight > 0 ? borderHeight : 0, this.Padding.Right, this.Padding.Bottom);
            this._nonClientAreaHeight = borderHeight;
        }

        // Event definitions
        public delegate void TitleBarTabCancelEventHandler(object sender, TitleBarTabCancelEventArgs e);
        public delegate void TitleBarTabEventHandler(object sender, TitleBarTabEventArgs e);

        public event TitleBarTabCancelEventHandler TabDeselecting;
        public event TitleBarTabEventHandler TabDeselected;
        public event TitleBarTabCancelEventHandler TabSelecting;
        public event TitleBarTabEventHandler TabSelected;
        public event TitleBarTabEventHandler TabClicked;

        /// <summary>
        /// Creates a tab holding a new empty form.
        /// </summary>
        public virtual TitleBarTab CreateTab()
        {
            return new TitleBarTab(this)
            {
                Content = new Form()
            };
        }

        protected internal void OnTabClicked(TitleBarTabEventArgs e)
        {
            if (TabClicked != null)
                TabClicked(this, e);
        }

        protected void OnTabDeselecting(TitleBarTabCancelEventArgs e)
        {
            // Runs before the TabDeselecting handlers, and only when a previous tab exists and
            // AeroPeekEnabled is on.
            if (_previousActiveTab != null && AeroPeekEnabled)
            {
                UpdateTabThumbnail(_previousActiveTab);
            }
            if (TabDeselecting != null)
                TabDeselecting(this, e);
        }

        protected void UpdateTabThumbnail(TitleBarTab tab)
        {
        }

        protected void OnTabDeselected(TitleBarTabEventArgs e)
        {
            if (TabDeselected != null)
                TabDeselected(this, e);
        }

        /// <summary>
        /// The tab's form is sized to the content host before TabSelecting handlers see it.
        /// </summary>
        protected void OnTabSelecting(TitleBarTabCancelEventArgs e)
        {
            ResizeTabContents(e.Tab);
            if (TabSelecting != null)
                TabSelecting(this, e);
        }

        protected void OnTabSelected(TitleBarTabEventArgs e)
        {
            // Records the newly selected tab, used by OnTabDeselecting on the next change.
            _previousActiveTab = SelectedTab;
            if (TabSelected != null)
                TabSelected(this, e);
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // Keeps the selected tab's form matching the content host whenever the client area
            // changes size.
            ResizeTabContents(null);
        }

        /// <summary>
        /// With no tab given, the selected tab is resized; MetroForm contents get auto-scaling
        /// turned off, and bounds are only set when they differ from the host's client rectangle.
        /// </summary>
        public void ResizeTabContents(TitleBarTab tab = null)
        {
            if (tab == null)
                tab = SelectedTab;

            if (tab != null)
            {
                if (tab.Content is MetroForm m)
                    m.AutoScaleMode = AutoScaleMode.None;
                var rs = _contentHost.ClientRectangle;
                if (tab.Content.Bounds != rs)
                {
                    tab.Content.Bounds = rs;
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
        }

        /// <summary>
        /// Re-addresses a message received elsewhere to this window's handle and runs it through
        /// this form's WndProc.
        /// </summary>
        internal void ForwardMessage(ref Message m)
        {
            m.HWnd = this.Handle;
            this.WndProc(ref m);
        }

        /// <summary>
        /// For added items, each new tab's form text change triggers a redraw and its Closing event
        /// goes to TitleBarTabs_Closing, which removes it from the list.
        /// </summary>
        private void _tabs_CollectionModified(object sender, ListModificationEventArgs e)
        {
            SetFrameSize();

            if (e.Modification == ListModification.ItemAdded ||
                e.Modification == ListModification.RangeAdded)
            {
                for (int i = 0; i < e.Count; i++)
                {
                    // StartIndex and Count from the event locate the newly added tabs in the list.
                    var tab = Tabs[i + e.StartIndex];
                    tab.Content.TextChanged += Content_TextChanged;
                    tab.Closing += TitleBarTabs_Closing;
                }
            }

            RedrawTabs();
        }

        void Content_TextChanged(object sender, EventArgs e)
        {
            RedrawTabs();
        }

        /// <summary>
        /// A close already cancelled by an earlier handler leaves the tab in place.
        /// </summary>
        void TitleBarTabs_Closing(object sender, CancelEventArgs e)
        {
            if (e.Cancel) return;
            var closingTab = (TitleBarTab)sender;
            CloseTab(closingTab);
            RedrawTabs();
        }

        public void RedrawTabs()
        {
            if (_overlay != null)
            {
                _overlay.Render(true);
            }
        }

        /// <summary>
        /// Frame size is recomputed only when the window state actually changes, such as maximize
        /// to normal.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            if (_previousWindowState.HasValue && WindowState != _previousWindowState.Value)
            {
                SetFrameSize();
            }

            _previousWindowState = WindowState;

            base.OnSizeChanged(e);
        }

        protected override void WndProc(ref Message m)
        {
            if (this.DesignMode)
                return;

            var callBase = true;

            switch ((WM)m.Msg)
            {
                case WM.WM_ACTIVATE:
                    // The low word of WParam is nonzero when the window is being activated, so the
                    // frame and the selected tab's size are refreshed then.
                    if ((m.WParam.ToInt64() & 0xffff) != 0)
                    {
                        SetFrameSize();
                        ResizeTabContents();
                        m.Result = IntPtr.Zero;
                    }
                    break;
                // The default hit test runs first; unless it lands on the close, minimize,
                // maximize, menu or system-menu areas, the result is replaced by HitTest. Base
                // processing is not repeated afterwards.
                case WM.WM_NCHITTEST:
                    base.WndProc(ref m);
                    var ht = (HT)m.Result.ToInt32();

                    if (ht != HT.HTCLOSE &&
                        ht != HT.HTMINBUTTON &&
                        ht != HT.HTMAXBUTTON &&
                        ht != HT.HTMENU &&
                        ht != HT.HTSYSMENU)
                    {
                        m.Result = new IntPtr((int)this.HitTest(m));
                    }

                    callBase = false;
                    break;
                case WM.WM_NCLBUTTONDOWN:
                    if (m.WParam.ToInt32() == (int)HT.HTMINBUTTON && AeroPeekEnabled && this.SelectedTab != null)
                    {
                        UpdateTabThumbnail(this.SelectedTab);
                    }
                    break;
            }

            if (callBase)
            {
                base.WndProc(ref m);
            }
        }

        /// <summary>
        /// Adds a tab with an empty form and selects it as the last tab.
        /// </summary>
        public virtual void AddNewTab()
        {
            var tab = CreateTab();
            this.Tabs.Add(tab);
            ResizeTabContents(tab);
            this.SelectedTabIndex = _tabs.Count - 1;
        }

        /// <summary>
        /// Wraps an existing form in a tab, sizes it to the content host and selects it as the last
        /// tab.
        /// </summary>
        public TitleBarTab AddNewTab(Form content, bool showClose = true)
        {
            var tab = new TitleBarTab(this)
            {
                Content = content,
                ShowCloseButton = showClose
            };
            this.Tabs.Add(tab);
            ResizeTabContents(tab);
            this.SelectedTabIndex = _tabs.Count - 1;
            return tab;
        }

        /// <summary>
        /// Keeps the selection on the same tab where possible. Example: tabs A, B, C with C
        /// selected; closing A moves C's index from 2 to 1. Closing the selected C selects min(2,
        /// 1) = 1, which is B; closing the last tab selects −1.
        /// </summary>
        protected virtual void CloseTab(TitleBarTab closingTab)
        {
            var closingTabIndex = this.Tabs.IndexOf(closingTab);
            var selectedIndex = this.SelectedTabIndex;
            this.Tabs.Remove(closingTab);

            if (this.Tabs.Count == 0)
            {
                this.SelectedTabIndex = -1;
            }
            else if (selectedIndex > closingTabIndex)
            {
                this.SelectedTabIndex = selectedIndex - 1;
            }
            else if (selectedIndex == closingTabIndex)
            {
                this.SelectedTabIndex = Math.Min(selectedIndex, this.Tabs.Count - 1);
            }
        }

        /// <summary>
        /// Closes each tab's form in turn on the UI thread; a form that does not raise FormClosed
        /// cancels the application close, stops the loop and clears IsApplicationClosing.
        /// </summary>
        private void ApplicationFormClosing(object sender, FormClosingEventArgs e)
        {
            IsApplicationClosing = true;

            // A snapshot array is used because closing a tab can remove it from Tabs.
            var tabs = Tabs.ToArray();
            for (int i = 0; i < tabs.Length; i++)
            {
                TitleBarTab tab = tabs[i];
                if (tab.Content != null)
                {
                    bool formClosed = false;

                    tab.Content.FormClosed += (_, __) => { formClosed = true; };

                    if (!tab.Content.IsDisposed)
                    {
                        // Switch back to the UI thread if called from a child thread
                        this.Invoke(new Action(() => { tab.Content.Close(); }));
                    }

                    if (!formClosed)
                    {
                        e.Cancel = true;
                        break;
                    }
                }
            }

            if (e.Cancel)
                IsApplicationClosing = false;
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
            MainUI.OpenChat();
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
            using (var frm = new JobStatusForm())
            {
                frm.ShowDialog(this);
            }
        }

        public void MinimizeWindow()
        {
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Normal maximizes; Maximized or Minimized both return to Normal.
        /// </summary>
        public void ToggleMaximize()
        {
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
            // Selects the home tab, which Start places at index 0, and highlights its module
            // button.
            SelectedTabIndex = 0;
            tosTopButtons.HighlightModule("pageHome");
        }

        private void tlsCal_Click(object sender, EventArgs e)
        {
            // Any failure to launch the calculator is ignored.
            try
            {
                Process.Start("calc.exe");
            }
            catch { }
        }

        public void HighlightModule(string name)
        {
            tosTopButtons.HighlightModule(name);
        }
        private NotificationPopupForm activeNotificationPopup;

        /// <summary>
        /// Acts as a toggle: a visible popup is closed, otherwise a new popup is created and shown
        /// under the notification button.
        /// </summary>
        private void tlsNotifiation_Click(object sender, EventArgs e)
        {
            if (activeNotificationPopup != null && !activeNotificationPopup.IsDisposed && activeNotificationPopup.Visible)
            {
                activeNotificationPopup.Close();
            }
            else
            {
                activeNotificationPopup = new NotificationPopupForm();
                activeNotificationPopup.ShowPopup(this, tlsNotifiation);
            }
        }
    }
}

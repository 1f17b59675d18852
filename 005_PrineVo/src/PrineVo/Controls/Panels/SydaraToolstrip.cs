/*
 * Turns a ToolStrip into an application menu bar with two rows of content: buttons built from
 * registered MenuActionItem definitions (AddItem first, then Start), and a module navigation group
 * of a Home button plus one button per accessible module (LoadModules, only when IsLoadModule is
 * set). Module buttons open one reused floating flyout form, or navigate the host form directly
 * when the host reports that Home is active. Two shared fields, activeModuleName and
 * openMenuModuleName, decide which "btn_" buttons UpdateModuleVisualState paints as active. Public
 * entry points marshal onto the UI thread with a blocking Invoke before touching Items. The hand
 * cursor is shown only over non-separator items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PrineVo.Forms;
using PrineVo.Menus;
using FontAwesome.Sharp;
using NLog;

namespace PrineVo.Controls.Panels
{
    public class SydaraToolstrip : ToolStrip
    {
        // -- App pham MainMenu: top-level menu item mac dinh --
        public static readonly int TopMenuIconSize = 16;

        /// <summary>
        /// Each instance asks NLog for the logger named "ToolStrip"; LogError adds the control Name
        /// so log lines from several strips can be told apart.
        /// </summary>
        protected readonly NLog.Logger log = NLog.LogManager.GetLogger("ToolStrip");
        /// <summary>
        /// Used where a failure must be logged and swallowed so the rest of the work continues,
        /// e.g. one bad menu item in StartInternal does not stop the others.
        /// </summary>
        protected void LogError(Exception ex)
        {
            log.Error("[{0}] Error: {1}", Name, ex.Message, ex);
        }

        
        /// <summary>
        /// Module shown as the current one; "pageHome" (or "Home") means the Home button, and null
        /// after ResetModuleNavigation. Prefixed with "btn_" to find the button.
        /// </summary>
        private string activeModuleName = null;
        /// <summary>
        /// Module whose flyout or popup is currently open; its button is painted active too, and it
        /// is cleared whenever the flyout is dismissed or closed by a toggle.
        /// </summary>
        private string openMenuModuleName = null;
        /// <summary>
        /// At most one classic module popup is tracked; it is closed before a flyout opens or a new
        /// popup replaces it, and disposed on reset and Dispose.
        /// </summary>
        private ModuleMenuPopup activeModulePopup = null;
        /// <summary>
        /// One flyout form is reused for every module; created lazily by WarmUpFlyout or
        /// ShowModuleFlyout and recreated if it has been disposed.
        /// </summary>
        private FloatingModuleFlyoutForm activeFlyoutForm = null;
        /// <summary>
        /// DoLoadModules does nothing unless this is true; hidden from the designer property grid.
        /// </summary>
        [Browsable(false)]
        public bool IsLoadModule { get; set; }

        // -- Private fields --
        private readonly IDictionary<string, MenuActionItem> ActionItem = new Dictionary<string, MenuActionItem>();
        /// <summary>
        /// Holds exactly the separator, Home and module buttons added by DoLoadModules, so
        /// ResetModuleNavigation removes those alone and leaves tlsHome, tlsCal and AddItem buttons
        /// in place.
        /// </summary>
        private readonly List<ToolStripItem> moduleNavigationItems = new List<ToolStripItem>();

        /// <summary>
        /// Win32 message a window receives when the user clicks it while it is inactive; the reply
        /// picks one of the MA_ values.
        /// </summary>
        private const int WM_MOUSEACTIVATE = 0x0021;
        private const int MA_ACTIVATE = 1;
        /// <summary>
        /// Tells Windows to activate the window but discard the mouse message that caused it.
        /// </summary>
        private const int MA_ACTIVATEANDEAT = 2;

        public TextImageRelation TextImageRelation { get; set; } = TextImageRelation.ImageBeforeText;
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleLeft;
        public ToolStripItemImageScaling ImageScaling { get; set; } = ToolStripItemImageScaling.None;

        /// <summary>
        /// InitializeComponent runs after Cursor and Margin are set and then sets Dock to None and
        /// Size to 100x25.
        /// </summary>
        public SydaraToolstrip()
        {
            Cursor = Cursors.Hand;
            Margin = new Padding(2, 2, 2, 2);
            InitializeComponent();
        }

        /// <summary>
        /// Designer constructor; a null container simply skips registration.
        /// </summary>
        public SydaraToolstrip(IContainer Container) : this()
        {
            if (Container == null) return;
            Container.Add(this);
        }

        /// <summary>
        /// Every non-separator item gets enter/leave handlers when it is added; they are never
        /// detached and live as long as the item.
        /// </summary>
        protected override void OnItemAdded(ToolStripItemEventArgs e)
        {
            base.OnItemAdded(e);
            if (e.Item != null && !(e.Item is ToolStripSeparator))
            {
                // Restores Hand when the pointer enters an item after a leave handler switched the
                // cursor to Default.
                e.Item.MouseEnter += (s, ev) =>
                {
                    if (Cursor != Cursors.Hand)
                    {
                        Cursor = Cursors.Hand;
                    }
                };

                // On leaving an item, checks what is now under the pointer: moving straight onto
                // the next button keeps Hand, moving onto a separator or empty strip space sets
                // Default.
                e.Item.MouseLeave += (s, ev) =>
                {
                    // Cursor.Position is in screen coordinates, so it is converted to client
                    // coordinates before GetItemAt.
                    Point p = PointToClient(Cursor.Position);
                    ToolStripItem next = GetItemAt(p);
                    if (next != null && !(next is ToolStripSeparator))
                    {
                        if (Cursor != Cursors.Hand) Cursor = Cursors.Hand;
                    }
                    else
                    {
                        if (Cursor != Cursors.Default) Cursor = Cursors.Default;
                    }
                };
            }
        }

        /// <summary>
        /// Covers movement inside the strip that does not cross item borders, including gaps
        /// between items; the comparisons avoid re-setting an unchanged cursor.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs mea)
        {
            base.OnMouseMove(mea);
            ToolStripItem item = GetItemAt(mea.Location);
            if (item != null && !(item is ToolStripSeparator))
            {
                if (Cursor != Cursors.Hand) Cursor = Cursors.Hand;
            }
            else
            {
                if (Cursor != Cursors.Default) Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Leaving the whole strip always returns the cursor to Default.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (Cursor != Cursors.Default) Cursor = Cursors.Default;
        }

        /// <summary>
        /// Base processing runs first so m.Result already holds the default reply, which is then
        /// adjusted.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Avoid WM_MOUSEACTIVATE (0x0021) causing a redundant primary focus
            if (m.Msg == WM_MOUSEACTIVATE)
            {
                // Example: the form is inactive and the user clicks a module button; a reply of
                // MA_ACTIVATEANDEAT (2) would only activate the window, so rewriting it to
                // MA_ACTIVATE (1) lets the same click reach the button. A zero reply is rewritten
                // the same way.
                if (m.Result == (IntPtr)MA_ACTIVATEANDEAT || m.Result == IntPtr.Zero)
                {
                    m.Result = (IntPtr)MA_ACTIVATE;
                }
            }
        }

        // =====================================================================
        // App pham MainMenu: helper + method
        // =====================================================================

        /// <summary>Them MenuActionItem vao toolstrip.</summary>
        public void AddItem(MenuActionItem item)
        {
            // Keyed by Name, so a second item with the same name replaces the first. Items are
            // only stored here; Start builds the buttons.
            ActionItem[item.Name] = item;
        }

        /// <summary>Them menu item don gian bang name + label + text.</summary>
        public void AddItem(string name, string label, string text, Action<object> action = null)
        {
            // Only these four properties are set; OnClick may stay null, in which case the built
            // button has no click action of its own.
            var item = new MenuActionItem
            {
                Name = name,
                Label = label,
                Text = text,
                OnClick = action
            };
            // Same replace-by-name rule as the other overload.
            ActionItem[name] = item;
        }

        /// <summary>Tao ContextMenuStrip voi kich thuoc icon mac dinh.</summary>
        private ContextMenuStrip NewContextMenu(string menuName)
        {
            // Named after the owning item plus "_Slider", e.g. "Reports" gives "Reports_Slider";
            // images are scaled to TopMenuIconSize.
            var ctm = new ContextMenuStrip
            {
                ImageScalingSize = new Size(TopMenuIconSize, TopMenuIconSize),
                BackColor = Color.Transparent,
                Size = new Size(190, 42),
                Name = menuName + "_Slider"
            };
            return ctm;
        }


        /// <summary>Cap nhat text cua top menu item theo name (thread-safe).</summary>
        public void UpdateText(string name, string text)
        {
            // Items.Find with searchAllChildren true also searches drop-down children; the first
            // match gets the text, an unknown name changes nothing but still repaints, and any
            // exception is logged.
            try
            {
                // From a worker thread the caller blocks until the UI thread has run the update.
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        var item = Items.Find(name, true).FirstOrDefault();
                        if (item != null)
                        {
                            item.Text = text;
                        }
                        Invalidate();
                    }));
                }
                else
                {
                    var item = Items.Find(name, true).FirstOrDefault();
                    if (item != null)
                    {
                        item.Text = text;
                    }
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>Build cac menu item + custom renderer. Must be called after AddItem.</summary>
        public void Start()
        {
            // Marshals synchronously, so when Start returns on a worker thread the buttons already
            // exist.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    StartInternal();
                }));
            }
            else
            {
                StartInternal();
            }
        }

        /// <summary>
        /// Order: renderer, tlsHome, tlsCal, then ActionItem buttons. The early return on an empty
        /// ActionItem comes after the two fixed buttons, so they are styled even with no registered
        /// items.
        /// </summary>
        private void StartInternal()
        {
            // ============================================================
            // CUSTOM TOOLSTRIP RENDERER
            // ============================================================
            Renderer = new SydaraToolstripRenderer();

            // -- Cau hinh nut 'tlsHome' --
            var tlsHome = Items.OfType<ToolStripDropDownButton>().FirstOrDefault(x => x.Name == "tlsHome");
            if (tlsHome != null)
            {
                if (tlsHome is IconDropDownButton ih)
                {
                    ih.IconChar = IconChar.Bars;
                    ih.IconColor = Color.FromArgb(54, 63, 84);
                    ih.IconSize = 24;
                    ih.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                // Text cleared and AutoSize off so the icon-only button stays a fixed 26x26
                // square.
                tlsHome.Text = string.Empty;
                tlsHome.Margin = new Padding(2, 1, 2, 1);
                tlsHome.Padding = new Padding(6);
                tlsHome.AutoSize = false;
                tlsHome.Size = new Size(26, 26);
                tlsHome.ShowDropDownArrow = false;

                // Gives tlsHome its drop-down built from the home and support actions.
                SetupHomePopup(tlsHome);
            }

            // -- Cau hinh nut 'tlsCal' --
            var tlsCal = Items.OfType<ToolStripButton>().FirstOrDefault(x => x.Name == "tlsCal");
            // Styled like tlsHome but has no drop-down; matched only as a top-level
            // ToolStripButton.
            if (tlsCal != null)
            {
                if (tlsCal is IconToolStripButton ic)
                {
                    ic.IconChar = IconChar.Calculator;
                    ic.IconColor = Color.FromArgb(54, 63, 84);
                    ic.IconSize = 24;
                    ic.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                tlsCal.Text = string.Empty;
                tlsCal.Margin = new Padding(2, 1, 2, 1);
                tlsCal.Padding = new Padding(6);
                tlsCal.AutoSize = false;
                tlsCal.Size = new Size(26, 26);
            }

            // -- Build custom menu items --
            if (ActionItem.Count <= 0) return;

            // Layout is suspended while buttons are added and resumed once after the loop.
            SuspendLayout();

            foreach (var item in ActionItem.Values)
            {
                // Items whose RefMenu the user cannot access are skipped entirely; items without
                // RefMenu are always built.
                if (!string.IsNullOrEmpty(item.RefMenu))
                {
                    if (!ModuleRegistry.CanAccess(item.RefMenu))
                    {
                        continue;
                    }
                }

                // A failing item is logged and skipped; buttons already added for it, such as its
                // label, stay.
                try
                {
                    BuildTopMenuItem(item);
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            }

            ResumeLayout();
        }

        /// <summary>
        /// Builds a "Home" group and a support group. Each entry runs the first of OnClick, OnForm
        /// or RefMenu that is set. If there are no home actions the method returns before reading
        /// support actions, so no popup is made at all.
        /// </summary>
        private void SetupHomePopup(ToolStripDropDownButton tlsHome)
        {
            try
            {
                var homeActions = ViewProvider.Instance?.GetHomeActions();
                // A null provider or an empty list leaves tlsHome without a drop-down.
                if (homeActions == null || homeActions.Count == 0) return;

                var entries = new List<ModuleMenuPopupEntry>();

                foreach (var item in homeActions)
                {
                    var title = item.Text;
                    // Empty Text falls back to an I18n lookup by Name with "" as default.
                    if (string.IsNullOrEmpty(title)) {
                        title = I18n.Get(item.Name, "");
                    }
                    var icon = item.Icon;
                    // IconChar.None is replaced with Chain so every entry shows an icon.
                    if (icon == IconChar.None) icon = IconChar.Chain;

                    entries.Add(new ModuleMenuPopupEntry
                    {
                        GroupTitle = "Home",
                        Title = title,
                        Icon = icon,
                        Action = (s) =>
                        {
                            // Precedence example: an action with both OnClick and RefMenu runs
                            // only OnClick, receiving tlsHome as its argument.
                            if (item.OnClick != null)
                            {
                                item.OnClick?.Invoke(tlsHome);
                            }
                            else if (item.OnForm != null)
                            {
                                var form = item.OnForm();
                                if (form != null)
                                {
                                    // If OnForm returns null nothing is shown.
                                    TalriRo.MainUI.Show(form, false);
                                }
                            }
                            else if (!string.IsNullOrEmpty(item.RefMenu))
                            {
                                var menuInfo = ModuleRegistry.GetMenu(item.RefMenu);
                                // An unknown RefMenu yields null and the click does nothing.
                                menuInfo?.OpenMenu(tlsHome);
                            }
                        }
                    });
                }

                // Support Actions
                var supportActions = ViewProvider.Instance?.GetSupportActions();
                // Support actions are optional; null skips the group.
                if (supportActions != null)
                {
                    foreach (var item in supportActions)
                    {
                        var title = item.Text;
                        if (string.IsNullOrEmpty(title)) {
                            title = I18n.Get(item.Name, "");
                        }
                        var icon = item.Icon;
                        if (icon == IconChar.None) icon = IconChar.Chain;

                        entries.Add(new ModuleMenuPopupEntry
                        {
                            GroupTitle = "Hỗ trợ",
                            Title = title,
                            Icon = icon,
                            Action = (s) =>
                            {
                                if (item.OnClick != null)
                                {
                                    item.OnClick?.Invoke(tlsHome);
                                }
                                else if (item.OnForm != null)
                                {
                                    var form = item.OnForm();
                                    if (form != null)
                                    {
                                        TalriRo.MainUI.Show(form, false);
                                    }
                                }
                                else if (!string.IsNullOrEmpty(item.RefMenu))
                                {
                                    var menuInfo = ModuleRegistry.GetMenu(item.RefMenu);
                                    menuInfo?.OpenMenu(tlsHome);
                                }
                            }
                        });
                    }
                }

                if (entries.Count > 0)
                {
                    var popup = new ModuleMenuPopup(entries);
                    // The popup replaces tlsHome's drop-down and opens on click, since the arrow
                    // is hidden.
                    tlsHome.DropDown = popup;
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>Load cac module menu dong.</summary>
        public void LoadModules()
        {
            // Exceptions are logged with their message only and not rethrown.
            try {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        DoLoadModules();
                    }));
                }
                else
                {
                    DoLoadModules();
                }
            }
            catch( Exception ex ) 
            { 
                log.Error("Error load modules {0}", ex.Message);
            }
        }

        /// <summary>
        /// Returns before touching layout when the flag is off or no module is accessible.
        /// </summary>
        private void DoLoadModules()
        {
            if (IsLoadModule)
            {
                var items = ModuleRegistry.AccessibleModules;
                if (items.Count == 0)
                {
                    return;
                }

                // Each exit after this point resumes layout, both the already-loaded return and
                // the normal end.
                SuspendLayout();

                // Restore custom renderer and styling
                Renderer = new SydaraToolstripRenderer();

                // Makes loading idempotent: an existing Home button means the group is built.
                // ReloadModuleNavigation resets first, which removes btn_pageHome, so a rebuild
                // goes through.
                if (Items.ContainsKey("btn_pageHome"))
                {
                    ResumeLayout(true);
                    return;
                }

                // Tracked so reset removes the separator with the buttons.
                var sep = AddSeparator();
                moduleNavigationItems.Add(sep);

                // -- Home Button --
                string lblHome = I18n.Get("lblHome", "Trang chủ");
                // "btn_pageHome" equals "btn_" + "pageHome", the name
                // HighlightModuleInternal("pageHome") looks for.
                var btnHome = AddTopMenuButton("btn_pageHome", lblHome, IconChar.Home);
                btnHome.DisplayStyle = ToolStripItemDisplayStyle.Image;
                btnHome.ImageAlign = ContentAlignment.MiddleCenter;
                btnHome.ToolTipText = lblHome;
                // Image-only display hides the text, so the tooltip is set explicitly with
                // AutoToolTip off.
                btnHome.AutoToolTip = false;
                Items.Add(btnHome);
                moduleNavigationItems.Add(btnHome);

                // Home click hides a visible flyout, asks the host form to show Home, then
                // highlights Home.
                btnHome.Click += (ss, ee) =>
                {
                    if (activeFlyoutForm != null && activeFlyoutForm.Visible)
                    {
                        // Switch from flyout to home
                        activeFlyoutForm.HideFlyout();
                    }

                    // If the form is not an IModuleNavigationHost only the highlight changes.
                    var owner = this.FindForm() as IModuleNavigationHost;
                    if (owner != null)
                    {
                        owner.SelectHomeNavigation();
                    }

                    HighlightModuleInternal("pageHome");
                };

                // -- Module Buttons --
                foreach (var module in items)
                {
                    // Name is "btn_" + ModuleName, e.g. module "Kho" gives "btn_Kho", which
                    // UpdateModuleVisualState matches against activeModuleName and
                    // openMenuModuleName.
                    var btn = AddTopMenuButton(
                        "btn_" + module.ModuleName,
                        module.ModuleTitle,
                        GetModuleIcon(module.ModuleType));
                    Items.Add(btn);
                    moduleNavigationItems.Add(btn);

                    // Capture module for closure
                    btn.Click += (ss, ee) =>
                    {
                        // If flyout is currently visible, switch to the clicked module directly
                        if (activeFlyoutForm != null && activeFlyoutForm.Visible)
                        {
                            // While the flyout is visible every module click goes to
                            // ShowModuleFlyout, which toggles or swaps it.
                            ShowModuleFlyout(btn, module);
                            return;
                        }

                        // If we are on home screen, switch directly to new module
                        var owner = this.FindForm() as IModuleNavigationHost;
                        // On the Home screen a module click navigates the host directly and
                        // highlights the module with no flyout; otherwise the flyout opens.
                        if (owner != null && owner.IsHomeNavigationActive)
                        {
                            owner.SelectModuleNavigation(module);
                            HighlightModuleInternal(module.ModuleName);
                        }
                        else
                        {
                            // Show flyout
                            ShowModuleFlyout(btn, module);
                        }
                    };
                }

                // Mac dinh chon "Trang chu"
                HighlightModuleInternal("pageHome");

                // Resumes with a forced layout so the new buttons are measured at once.
                ResumeLayout(true);

                // Pre-warm flyout form so first open is instant
                BeginInvoke(new MethodInvoker(() =>
                {
                    // BeginInvoke queues the warm-up behind the current message, so loading
                    // returns first and the flyout window exists before the first click.
                    WarmUpFlyout();
                }));
            }
        }

        /// <summary>
        /// Unlisted module types, and any added later to the enum, get the Star icon.
        /// </summary>
        public static IconChar GetModuleIcon(ModuleType type)
        {
            switch (type)
            {
                case ModuleType.lblCN1HeThong: return IconChar.Cogs;
                case ModuleType.lblCN2DanhMuc: return IconChar.ListCheck;
                case ModuleType.lblCN5BanHang: return IconChar.CartShopping;
                case ModuleType.lblCN6MuaHang: return IconChar.CartArrowDown;
                case ModuleType.lblCN9CongNo: return IconChar.FileInvoice;
                case ModuleType.lblCN7Kho: return IconChar.Warehouse;
                case ModuleType.lblCN4ThuChiTien: return IconChar.MoneyBill;
                case ModuleType.lblCN3KhuyenMai: return IconChar.Gift;
                case ModuleType.lblCN8QuanTri: return IconChar.UserShield;
                case ModuleType.lblCN10GiaCong: return IconChar.ScrewdriverWrench;
                case ModuleType.lblCN11VanTai: return IconChar.Truck;
                case ModuleType.lblCN12CamDo: return IconChar.HandHoldingDollar;
                case ModuleType.lblCN13TaiChinh: return IconChar.ChartLine;
                case ModuleType.lblCN14SanXuat: return IconChar.Industry;
                case ModuleType.lblCNCustom: return IconChar.PuzzlePiece;
                default: return IconChar.Star;
            }
        }

        /// <summary>
        /// Changes only activeModuleName; an open flyout keeps its button highlighted.
        /// </summary>
        public void HighlightModule(string moduleName)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
                {
                    HighlightModuleInternal(moduleName);
                }));
            }
            else
            {
                HighlightModuleInternal(moduleName);
            }
        }

        private void HighlightModuleInternal(string moduleName)
        {
            // Every highlight change repaints all "btn_" buttons, not just the old and new one.
            activeModuleName = moduleName;
            UpdateModuleVisualState();
        }

        /// <summary>
        /// Recomputes colors for every ToolStripButton whose name starts with "btn_", so buttons
        /// such as tlsCal keep their own colors. Up to two buttons can be active: the current
        /// module and the module whose flyout is open.
        /// </summary>
        private void UpdateModuleVisualState()
        {
            // A null name concatenates to "btn_", so after reset no module button matches and all
            // revert to default colors.
            string btnHighlightName = "btn_" + activeModuleName;
            string btnOpenName = "btn_" + openMenuModuleName;
            
            Color activeBack = FlatGlobalLayout.PrimaryColor;
            Color defaultFore = Color.FromArgb(54, 63, 84);
            Color activeFore = Color.White;

            SuspendLayout();
            try
            {
                foreach (ToolStripItem item in Items)
                {
                    var btn = item as ToolStripButton;
                    if (btn != null)
                    {
                        // Home aliases: activeModuleName "pageHome" or "Home" lights either
                        // "btn_pageHome" or "btn_Home"; e.g. HighlightModule("Home") still lights
                        // btn_pageHome.
                        bool isHighlighted = (btn.Name == btnHighlightName) || 
                            ((activeModuleName == "pageHome" || activeModuleName == "Home") && (btn.Name == "btn_pageHome" || btn.Name == "btn_Home"));
                            
                        bool isOpenedFlyout = (btn.Name == btnOpenName);

                        // The button of the open flyout is painted active even when another module
                        // is current.
                        if (isHighlighted || (isOpenedFlyout && btn.Name.StartsWith("btn_")))
                        {
                            btn.BackColor = activeBack;
                            btn.ForeColor = activeFore;
                            var iconBtn = btn as IconToolStripButton;
                            if (iconBtn != null)
                            {
                                iconBtn.IconColor = activeFore;
                            }
                        }
                        else if (btn.Name.StartsWith("btn_"))
                        {
                            btn.BackColor = Color.Transparent;
                            btn.ForeColor = defaultFore;
                            var iconBtn = btn as IconToolStripButton;
                            if (iconBtn != null)
                            {
                                iconBtn.IconColor = defaultFore;
                            }
                        }
                    }
                }
            }
            finally
            {
                // finally resumes layout even if a color setter throws.
                ResumeLayout(true);
            }
        }


        /// <summary>
        /// Unlike AddTopMenuButton, this adds the separator to Items immediately.
        /// </summary>
        private ToolStripSeparator AddSeparator()
        {
            var sep = new ToolStripSeparator();
            Items.Add(sep);
            return sep;
        }


        // -- Top menu item factory --
        private ToolStripButton AddTopMenuButton(string name , string text, IconChar icon)
        {
            // Creates the button but does not add it; callers add it to Items themselves.
            var ctm = new IconToolStripButton
            {
                Margin = new Padding(1, 2, 1, 2),
                Padding = new Padding(4, 2, 4, 2),
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = Color.Transparent,
                Name = name,
                IconFont = IconFont.Auto,
                IconColor = Color.FromArgb(54, 63, 84),
                ForeColor = Color.FromArgb(54, 63, 84),
                Text = text,
                AutoSize = true,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular),
                IconSize = TopMenuIconSize
            };

            // Only use icon if explicitly provided (IconChar may be 0 = None in some versions)
            if ((int)icon != 0)
                ctm.IconChar = icon;

            return ctm;
        }

        // -- Build top menu item tu MenuActionItem --
        private ToolStripButton BuildTopMenuItem(MenuActionItem item)
        {
            // Builds the main button, an optional label button before it, the final text and click
            // handlers, then an optional action context menu.
            var btn = AddTopMenuButton(item.Name, item.Text, item.Icon);

            if (!string.IsNullOrEmpty(item.Label))
            {
                // The label is a separate button named Name + "_Label"; it is added before the
                // main button, so it appears to its left.
                var lbl = new IconToolStripButton
                {
                    BackColor = btn.BackColor,
                    ForeColor = ForeColor,
                    ImageTransparentColor = Color.White,
                    Margin = new Padding(0, 1, 1, 0),
                    MergeAction = MergeAction.Append,
                    Name = item.Name + "_Label",
                    Text = item.Label,
                    IconSize = TopMenuIconSize,
                    AutoSize = true
                };
                Items.Add(lbl);
            }

            string text = item.Text;
            // Text equal to Name counts as unset and is looked up: e.g. Name "mnuX", Text "mnuX",
            // RefMenu "R" gives I18n.Get("R", ""); without RefMenu the lookup uses Name.
            if (item.Name.Equals(text))
            {
                if (!string.IsNullOrEmpty(item.RefMenu))
                {
                    text = I18n.Get(item.RefMenu, "");
                }
                else
                {
                    text = I18n.Get(item.Name, "");
                }
            }
            btn.Text = text;
            Items.Add(btn);

            // Only one of these handlers is attached: with RefMenu set, OnClick still wins and
            // otherwise the referenced menu opens; without RefMenu, OnClick, then OnForm.
            if (!string.IsNullOrEmpty(item.RefMenu))
            {
                btn.Click += (ss, ee) =>
                {
                    if (item.OnClick != null)
                    {
                        item.OnClick?.Invoke(btn);
                    }
                    else
                    {
                        var menu = ModuleRegistry.GetMenu(item.RefMenu);
                        menu.OpenMenu(btn);
                    }
                };
            }
            else if (item.OnClick != null)
            {
                btn.Click += (s, e) =>
                {
                    item.OnClick?.Invoke(btn);
                };
            }
            else if (item.OnForm != null)
            {
                btn.Click += (ss, ee) => TalriRo.MainUI.OpenMenu(btn, item.OnForm, false);
            }

            // A non-empty Actions list adds a second click handler that shows the context menu, so
            // a click runs both handlers in order; the menu is also stored on item.ContextMenu.
            if (item.Actions.Count > 0)
            {
                var ctmAction = NewContextMenu(item.Name);
                item.ContextMenu = ctmAction;
                btn.Click += (s, e) => ShowContextMenu(btn, ctmAction);
                foreach (var act in item.Actions)
                {
                    BuildSubMenuAction(ctmAction, act, item.SubIcon);
                }
            }

            return btn;
        }

        /// <summary>
        /// x is 1 plus the widths of displayed items before btn; e.g. widths 26, 26 and 80 give x =
        /// 133 and the menu opens 113 pixels right of the strip's left edge at its top. If btn is
        /// not displayed, all widths are summed.
        /// </summary>
        private void ShowContextMenu(ToolStripItem btn, ContextMenuStrip ctm)
        {
            // The strip origin is converted to form client coordinates here and back to screen
            // coordinates before Show.
            var location = FindForm().PointToClient(PointToScreen(Point.Empty));
            int x = 1;
            for (int i = 0; i < DisplayedItems.Count; i++)
            {
                if (DisplayedItems[i].Name.Equals(btn.Name))
                    break;
                x += DisplayedItems[i].Width;
            }

            var menuLocation = FindForm().PointToScreen(new Point(location.X + x - 20, location.Y));
            ctm.Show(menuLocation);
        }

        /// <summary>
        /// Creates the flyout only when none exists or it was disposed, subscribes the dismiss
        /// handler that clears openMenuModuleName, and reads Handle so the native window is created
        /// now. Failures are logged as warnings.
        /// </summary>
        private void WarmUpFlyout()
        {
            try
            {
                var owner = this.FindForm();
                if (activeFlyoutForm == null || activeFlyoutForm.IsDisposed)
                {
                    activeFlyoutForm = new FloatingModuleFlyoutForm(null, owner);
                    activeFlyoutForm.FlyoutDismissed += (sender, args) =>
                    {
                        openMenuModuleName = null;
                        UpdateModuleVisualState();
                    };

                    // Touch the Handle to force window creation.
                    IntPtr warmup = activeFlyoutForm.Handle;
                }
            }
            catch (Exception ex)
            {
                log.Warn("WarmUpFlyout: " + ex.Message);
            }
        }

        /// <summary>
        /// Marshals synchronously, then disposes the popup, force-closes the flyout, removes and
        /// disposes the tracked items and clears both names.
        /// </summary>
        public void ResetModuleNavigation()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ResetModuleNavigation));
                return;
            }

            if (activeModulePopup != null && !activeModulePopup.IsDisposed)
            {
                activeModulePopup.Dispose();
            }
            activeModulePopup = null;

            if (activeFlyoutForm != null && !activeFlyoutForm.IsDisposed)
            {
                activeFlyoutForm.ForceClose();
            }
            activeFlyoutForm = null;

            // Iterates a snapshot of the tracked list; the list is cleared after the loop.
            foreach (var item in moduleNavigationItems.ToList())
            {
                Items.Remove(item);
                item.Dispose();
            }
            moduleNavigationItems.Clear();
            openMenuModuleName = null;
            activeModuleName = null;
            // With both names null every remaining "btn_" button gets default colors.
            UpdateModuleVisualState();
        }

        /// <summary>
        /// Rebuilds only if IsLoadModule is still true, since DoLoadModules checks it.
        /// </summary>
        public void ReloadModuleNavigation()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ReloadModuleNavigation));
                return;
            }

            ResetModuleNavigation();
            DoLoadModules();
        }

        /// <summary>
        /// Order: ensure the flyout exists, attach owner and anchor, debounce, toggle or swap if
        /// already visible, otherwise close any popup, set the module, position and show.
        /// </summary>
        private void ShowModuleFlyout(ToolStripItem btn, ModuleItem module)
        {
            if (module == null) return;

            // Falls back to the active form; if both are null AttachOwner is skipped and Show gets
            // a null owner.
            var owner = this.FindForm() ?? Form.ActiveForm;
            if (activeFlyoutForm == null || activeFlyoutForm.IsDisposed)
            {
                activeFlyoutForm = new FloatingModuleFlyoutForm(null, owner);
                // Bắt sự kiện khi form flyout bị ẩn để reset trạng thái nút điều hướng
                activeFlyoutForm.FlyoutDismissed += (sender, args) =>
                {
                    openMenuModuleName = null;
                    UpdateModuleVisualState();
                };
            }

            if (owner != null)
            {
                activeFlyoutForm.AttachOwner(owner);
            }
            activeFlyoutForm.AnchorControl = this;

            // 300ms cooldown debounce to prevent double-triggering or re-opening when clicking the button to close
            long msSinceHide = (DateTime.UtcNow.Ticks - activeFlyoutForm.LastHideTicks) / 10000;
            if (activeFlyoutForm.LastHideModuleName == module.ModuleName && msSinceHide < 300)
            {
                openMenuModuleName = null;
                UpdateModuleVisualState();
                return;
            }

            // NÂNG CẤP FLYOUT TỐI ƯU TỨC THÌ (ANIMATION-FREE INSTANT SWAPPING)
            if (activeFlyoutForm.Visible)
            {
                // Clicking the module already shown toggles the flyout closed.
                if (activeFlyoutForm.CurrentModule != null && activeFlyoutForm.CurrentModule.ModuleName == module.ModuleName)
                {
                    activeFlyoutForm.HideFlyout();
                    openMenuModuleName = null;
                    UpdateModuleVisualState();
                }
                else
                {
                    // Chuyển đổi ngầm và tức thì ngay khi đang mở
                    activeFlyoutForm.SetModule(module);
                    // A different module swaps content and moves the window without hiding it.
                    activeFlyoutForm.PositionNear(this, btn, owner);
                    openMenuModuleName = module.ModuleName;
                    UpdateModuleVisualState();
                }
                return;
            }

            // Close classic module popup if open
            if (activeModulePopup != null && !activeModulePopup.IsDisposed)
            {
                // The classic popup is closed first so it and the flyout are not open together.
                activeModulePopup.Close();
                activeModulePopup = null;
            }

            // The module button is highlighted before the window is positioned and shown.
            activeFlyoutForm.SetModule(module);
            openMenuModuleName = module.ModuleName;
            UpdateModuleVisualState();

            // Position and show gracefully
            activeFlyoutForm.PositionNear(this, btn, owner);
            activeFlyoutForm.Show(owner);
        }

        /// <summary>
        /// Builds three groups (top, bottom, right) with one icon each, replaces any old popup and
        /// tracks the new one.
        /// </summary>
        private void ShowModulePopup(ToolStripItem btn, ModuleItem module)
        {
            var entries = new List<ModuleMenuPopupEntry>();
            entries.AddRange(BuildModuleEntries(module.TopTitle, module.GetTopMenus(), IconChar.Edit));
            entries.AddRange(BuildModuleEntries(module.BottomTitle, module.GetBottomMenus(), IconChar.ListDots));
            entries.AddRange(BuildModuleEntries(module.RightTitle, module.GetRightMenus(), IconChar.ChartColumn));

            // Close existing popup first
            if (activeModulePopup != null)
            {
                var old = activeModulePopup;
                if (!old.IsDisposed)
                {
                    old.Close();
                    old.Dispose();
                }
                activeModulePopup = null;
            }

            // Create and track the new popup
            var popup = new ModuleMenuPopup(entries);
            activeModulePopup = popup;
            openMenuModuleName = module.ModuleName;
            UpdateModuleVisualState();

            // When popup closes (user clicks away), reset tracking
            popup.Closed += (sender, args) =>
            {
                // A replaced popup may raise Closed after the new one exists; the identity check
                // keeps it from clearing the new popup's state.
                if (activeModulePopup == popup)
                {
                    activeModulePopup = null;
                    openMenuModuleName = null;
                    UpdateModuleVisualState();
                }
            };

            // Calculate button screen position
            var location = PointToScreen(Location);
            int x = 1;
            for (int i = 0; i < DisplayedItems.Count; i++)
            {
                if (DisplayedItems[i].Name.Equals(btn.Name))
                    break;
                x += DisplayedItems[i].Width;
            }

            // Placed 12 pixels left of the computed x and 6 pixels below the button's bottom edge.
            var menuLocation = FindForm().PointToScreen(new Point(location.X + x - 12, location.Y + btn.Height + 6));
            popup.Show(menuLocation);
        }

        /// <summary>
        /// Skips menus the user cannot access and those left without a title; the list is filled
        /// eagerly.
        /// </summary>
        private IEnumerable<ModuleMenuPopupEntry> BuildModuleEntries(string title, IEnumerable<MenuInfo> menus, IconChar icon)
        {
            var entries = new List<ModuleMenuPopupEntry>();
            foreach (var menu in menus)
            {
                if (!ModuleRegistry.CanAccess(menu.Name)) continue;

                string entryText = menu.Title;
                if (string.IsNullOrEmpty(entryText))
                {
                    // The lookup runs only when Title is empty, with that empty Title as default;
                    // an empty result drops the entry.
                    entryText = I18n.GetTileText(menu.Name, menu.Title);
                }
                if (string.IsNullOrEmpty(entryText)) continue;

                entries.Add(new ModuleMenuPopupEntry
                {
                    GroupTitle = title,
                    Title = entryText,
                    Icon = icon,
                    Action = (sender) => menu.OpenMenu(sender ?? this)
                });
            }
            return entries;
        }

        /// <summary>
        /// Text priority: the referenced menu's Title when RefMenu is set, otherwise act.Text; if
        /// that is empty, I18n.GetTileText(Name, Text). Click precedence is RefMenu, then OnClick,
        /// then OnForm, so here RefMenu beats OnClick, unlike top buttons.
        /// </summary>
        private void BuildSubMenuAction(ContextMenuStrip ctmAction, MenuActionItem act, IconChar subIcon)
        {
            var mnuItem = new IconMenuItem
            {
                IconChar = subIcon,
                IconColor = Color.FromArgb(0, 122, 204)
            };

            string text = act.Text;
            if (!string.IsNullOrEmpty(act.RefMenu))
            {
                // An unknown RefMenu gives null text, which the next check replaces.
                text = ModuleRegistry.GetMenu(act.RefMenu)?.Title;
            }

            if (string.IsNullOrEmpty(text))
            {
                text = I18n.GetTileText(act.Name, act.Text);
            }

            mnuItem.Click += (ss, ee) =>
            {
                if (!string.IsNullOrEmpty(act.RefMenu))
                {
                    var menu = ModuleRegistry.GetMenu(act.RefMenu);
                    menu?.OpenMenu(mnuItem);
                }
                else if (act.OnClick != null)
                {
                    // OnClick receives the clicked menu item as sender.
                    act.OnClick(ss);
                }
                else if (act.OnForm != null)
                {
                    var form = act.OnForm();
                    if (form != null)
                    {
                        TalriRo.MainUI.Show(form, false);
                    }
                }
            };

            // ImageScaling None keeps the 32-pixel icon from being scaled down to the strip's
            // 16-pixel ImageScalingSize.
            mnuItem.IconSize = 32;
            mnuItem.ImageScaling = ToolStripItemImageScaling.None;
            mnuItem.AutoSize = true;
            mnuItem.Text = text;
            mnuItem.Name = act.Name;
            ctmAction.Items.Add(mnuItem);
        }

        #region Component Designer generated code

        /// <summary>
        /// Sets Dock to None and a 100x25 default size.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Dock = DockStyle.None;
            Size = new Size(100, 25);
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The popup and flyout are held only in fields, so they are closed here when disposing is
        /// true; base disposal then handles the items.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (activeModulePopup != null && !activeModulePopup.IsDisposed)
                {
                    activeModulePopup.Dispose();
                    activeModulePopup = null;
                }
                if (activeFlyoutForm != null && !activeFlyoutForm.IsDisposed)
                {
                    activeFlyoutForm.ForceClose();
                    activeFlyoutForm = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}

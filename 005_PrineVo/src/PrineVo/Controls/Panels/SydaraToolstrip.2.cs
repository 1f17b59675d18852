/*
 * Builds a top menu bar from two sources: named action items that are registered with AddItem and
 * turned into icon buttons by Start, and one button per accessible module that LoadModules adds
 * when IsLoadModule is set. Start also styles the designer-placed home and calculator buttons and
 * fills the home drop-down with grouped home and support actions. A module button either points
 * the home view at its module, or opens a popup of that module's accessible menus placed under the
 * button. HighlightModule recolours the module buttons, which it finds by their "btn_" name
 * prefix. The public entry points use Invoke when called off the UI thread, and AddItem calls must
 * come before Start to get buttons.
 */
using TalriRo;
using TalriRoAPI.DataBase;
using PrineVo.Forms;
using PrineVo.Handlers;
using PrineVo.Menus;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Menus = PrineVo.Menus;

namespace PrineVo.Controls.Panels
{
    public class SydaraToolstrip : ToolStrip
    {
        /// <summary>
        /// Pixel size shared by the icons of the top buttons, the label headers and the context
        /// menu image scaling, so they all render as 16 by 16 squares.
        /// </summary>
        public static readonly int TopMenuIconSize = 16;

        /// <summary>
        /// Prefixes the message with this toolstrip's Name. Each catch block uses it, so a failing
        /// item is logged and the remaining work goes on.
        /// </summary>
        protected void LogError(Exception ex)
            => log.Error("[{0}] Error: {1}", Name, ex.Message, ex);

        /// <summary>
        /// Hidden from the designer property grid. DoLoadModules checks it first, so with the
        /// default false, LoadModules adds no module buttons.
        /// </summary>
        [Browsable(false)]
        public bool IsLoadModule { get; set; } = false;

        protected readonly Logger log = LogManager.GetLogger("SydaraToolstrip");
        /// <summary>
        /// Items keyed by Name. Start builds one top button from each value that passes the access
        /// check.
        /// </summary>
        private readonly IDictionary<string, MenuActionItem> ActionItem = new Dictionary<string, MenuActionItem>();
        public TextImageRelation TextImageRelation { get; set; } = TextImageRelation.ImageBeforeText;
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleLeft;
        public ToolStripItemImageScaling ImageScaling { get; set; } = ToolStripItemImageScaling.None;
        private readonly Dictionary<string, bool> loadedModules = new();

        /// <summary>
        /// Sets a 2 px margin on each side, then InitializeComponent sets the toolstrip to undocked
        /// at 100 by 25.
        /// </summary>
        public SydaraToolstrip(System.ComponentModel.IContainer Container)
        {
            Margin = new Padding(2, 2, 2, 2);
            InitializeComponent();
        }

        public void AddItem(MenuActionItem item)
        {
            // Registering the same Name again replaces the earlier item instead of adding a second
            // button.
            ActionItem[item.Name] = item;
        }

        /// <summary>
        /// The optional action receives the clicked button as its argument. A non-empty label makes
        /// BuildTopMenuItem add a separate header button before the main one.
        /// </summary>
        public void AddItem(string name, string label, string text, Action<object> action = null)
        {
            MenuActionItem item = new()
            {
                Name = name,
                Label = label,
                Text = text,
                OnClick = action
            };
            ActionItem[name] = item;
        }

        /// <summary>
        /// Builds an empty context menu named after the menu plus "_Slider", with a transparent
        /// background, a 190 by 42 starting size and 16 px image scaling.
        /// </summary>
        private ContextMenuStrip NewContextMenu(string menuName) => new()
        {
            ImageScalingSize = new Size(TopMenuIconSize, TopMenuIconSize),
            BackColor = Color.Transparent,
            Size = new Size(190, 42),
            Name = menuName + "_Slider"
        };

        /// <summary>
        /// Looks up the item by name with searchAllChildren set, so items inside drop-downs are
        /// found too, and takes the first match. An unknown name changes nothing but still
        /// repaints. Any exception, including one raised inside Invoke, is logged and not rethrown.
        /// </summary>
        public void UpdateText(string name, string text)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new MethodInvoker(() =>
                    {
                        ToolStripItem item = Items.Find(name, true).FirstOrDefault();
                        if (item != null) item.Text = text;
                        Invalidate();
                    }));
                }
                else
                {
                    ToolStripItem item = Items.Find(name, true).FirstOrDefault();
                    if (item != null) item.Text = text;
                    Invalidate();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Call this after every AddItem. It runs StartInternal on the UI thread, using Invoke when
        /// the caller is on another thread.
        /// </summary>
        public void Start()
        {
            if (InvokeRequired)
                Invoke(new MethodInvoker(() =>
                {
                    StartInternal();
                }));
            else
                StartInternal();
        }

        private void StartInternal()
        {
            // The custom renderer is set here and again in DoLoadModules, so either entry point
            // gives the same look.
            Renderer = new SydaraToolstripRenderer();

            // The home button comes from the designer. It becomes a 26 by 26 icon-only square:
            // AutoSize is turned off so the fixed Size holds, and the text is cleared so only the
            // bars icon draws. The icon is set only when the item is an IconDropDownButton.
            ToolStripDropDownButton tlsHome = Items.OfType<ToolStripDropDownButton>().FirstOrDefault(x => x.Name == "tlsHome");
            if (tlsHome != null)
            {
                if (tlsHome is IconDropDownButton iconHome)
                {
                    iconHome.IconChar = IconChar.Bars;
                    iconHome.IconColor = Color.FromArgb(54, 63, 84);
                    iconHome.IconSize = 24;
                    iconHome.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                tlsHome.Text = string.Empty;
                tlsHome.Margin = new Padding(2, 1, 2, 1);
                tlsHome.Padding = new Padding(6);
                tlsHome.AutoSize = false;
                tlsHome.Size = new Size(26, 26);
                // The arrow is hidden because SetupHomePopup replaces the drop-down with its own
                // popup.
                tlsHome.ShowDropDownArrow = false;
                SetupHomePopup(tlsHome);
            }

            // The calculator button gets the same 26 by 26 icon-only styling, but it has no
            // drop-down and no popup.
            ToolStripButton tlsCal = Items.OfType<ToolStripButton>().FirstOrDefault(x => x.Name == "tlsCal");
            if (tlsCal != null)
            {
                if (tlsCal is IconToolStripButton iconCal)
                {
                    iconCal.IconChar = IconChar.Calculator;
                    iconCal.IconColor = Color.FromArgb(54, 63, 84);
                    iconCal.IconSize = 24;
                    iconCal.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                tlsCal.Text = string.Empty;
                tlsCal.Margin = new Padding(2, 1, 2, 1);
                tlsCal.Padding = new Padding(6);
                tlsCal.AutoSize = false;
                tlsCal.Size = new Size(26, 26);
            }

            // With no registered items, the method stops here, after the two fixed buttons have
            // been styled.
            if (ActionItem.Count <= 0) return;

            // Layout is suspended so that adding many buttons triggers a single relayout at
            // ResumeLayout.
            SuspendLayout();
            foreach (MenuActionItem item in ActionItem.Values)
            {
                // Items that name a menu the user cannot access are skipped. Items with no RefMenu
                // are always built.
                if (!string.IsNullOrEmpty(item.RefMenu) &&
                    !Menus.ModuleRegistry.CanAccess(item.RefMenu))
                    continue;
                // Each item gets its own try block, so one item that throws is logged and the rest
                // still get buttons.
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
        /// Collects the home actions first and the support actions after them into one entry list.
        /// It replaces the home drop-down only when at least one entry exists.
        /// </summary>
        private void SetupHomePopup(ToolStripDropDownButton tlsHome)
        {
            try
            {
                // ViewProvider is in PrineVo.Forms
                var homeActions = PrineVo.Forms.ViewProvider.Instance?.GetHomeActions();
                // A missing provider or an empty home list returns here, before support actions
                // are read. Support entries are therefore shown only alongside at least one home
                // entry.
                if (homeActions == null || homeActions.Count == 0) return;

                var entries = new List<ModuleMenuPopupEntry>();

                foreach (MenuActionItem item in homeActions)
                {
                    // An empty Text falls back to the translation looked up by the item's Name.
                    // IconChar.None falls back to the chain icon.
                    string title = item.Text;
                    if (string.IsNullOrEmpty(title)) title = I18n.Get(item.Name, "");
                    IconChar icon = item.Icon;
                    if (icon == IconChar.None) icon = IconChar.Chain;

                    entries.Add(new ModuleMenuPopupEntry
                    {
                        GroupTitle = "Home",
                        Title      = title,
                        Icon       = icon,
                        Action     = _ =>
                        {
                            if (item.OnClick != null)
                                item.OnClick(tlsHome);
                            else if (item.OnForm != null)
                            {
                                // When OnForm returns null, nothing is shown.
                                Form f = item.OnForm();
                                if (f != null) TalriRo.MainUI.Show(f, false);
                            }
                            else if (!string.IsNullOrEmpty(item.RefMenu))
                            {
                                var mi = Menus.ModuleRegistry.GetMenu(item.RefMenu);
                                mi?.OpenMenu(tlsHome);
                            }
                        }
                    });
                }

                // Hỗ trợ / Support group
                var supportActions = PrineVo.Forms.ViewProvider.Instance?.GetSupportActions();
                // Support items use the same title, icon and click fallbacks as home items, under
                // their own group title.
                if (supportActions != null)
                {
                    foreach (MenuActionItem item in supportActions)
                    {
                        string title = item.Text;
                        if (string.IsNullOrEmpty(title)) title = I18n.Get(item.Name, "");
                        IconChar icon = item.Icon;
                        if (icon == IconChar.None) icon = IconChar.Chain;

                        entries.Add(new ModuleMenuPopupEntry
                        {
                            GroupTitle = "Hỗ trợ",
                            Title      = title,
                            Icon       = icon,
                            Action     = _ =>
                            {
                                if (item.OnClick != null)
                                    item.OnClick(tlsHome);
                                else if (item.OnForm != null)
                                {
                                    Form f = item.OnForm();
                                    if (f != null) TalriRo.MainUI.Show(f, false);
                                }
                                else if (!string.IsNullOrEmpty(item.RefMenu))
                                {
                                    var mi = Menus.ModuleRegistry.GetMenu(item.RefMenu);
                                    mi?.OpenMenu(tlsHome);
                                }
                            }
                        });
                    }
                }

                if (entries.Count > 0)
                    tlsHome.DropDown = new ModuleMenuPopup(entries);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Marshals to the UI thread. Only the exception message is logged here.
        /// </summary>
        public void LoadModules()
        {
            try
            {
                if (InvokeRequired)
                    Invoke(new MethodInvoker(() =>
                    {
                        DoLoadModules();
                    }));
                else
                    DoLoadModules();
            }
            catch (Exception ex)
            {
                log.Error("Error load modules {0}", ex.Message);
            }
        }

        private void DoLoadModules()
        {
            // Returns without touching layout or the renderer unless IsLoadModule was set
            // beforehand.
            if (!IsLoadModule) return;

            SuspendLayout();
            Renderer = new SydaraToolstripRenderer();

            // Puts a separator between the action buttons built by Start and the module buttons
            // added below.
            AddSeparator();

            foreach (Menus.ModuleItem module in Menus.ModuleRegistry.AccessibleModules)
            {
                // The "btn_" prefix on the name is what HighlightModuleInternal uses to tell
                // module buttons apart from the other items.
                ToolStripButton btn = AddTopMenuButton("btn_" + module.ModuleName,
                    module.ModuleTitle, GetModuleIcon(module.ModuleType));
                Items.Add(btn);

                // Decides on each click whether to point the home view at this module or open the
                // module popup.
                btn.Click += (ss, ee) =>
                {
                    var form = FindForm();
                    bool shouldShowPopup = false;

                    if (form != null)
                    {
                        try
                        {
                            // Late binding expects the host form to expose SelectedTab (with
                            // Content) and SelectedTabIndex. If a member is missing, the binder
                            // throws, the empty catch absorbs it, and shouldShowPopup stays false,
                            // so the popup opens instead.
                            dynamic mainForm = form;
                            var sub = mainForm.SelectedTab;
                            if (sub != null && sub.Content != null)
                            {
                                string selectedTabName = sub.Content.GetType().Name;
                                bool isHomeTab = selectedTabName == "Main" || selectedTabName == "SydaraHome" || selectedTabName == "SydaraNewHome";
                                
                                // The tab counts as home either by its content type name or by
                                // index 0. For example, content of type "Invoice" at index 0 still
                                // counts as home.
                                if (isHomeTab || (form as dynamic).SelectedTabIndex == 0)
                                {
                                    shouldShowPopup = true;
                                }
                            }
                            else
                            {
                                if ((form as dynamic).SelectedTabIndex == 0)
                                {
                                    shouldShowPopup = true;
                                }
                            }
                        }
                        catch { }
                    }

                    if (shouldShowPopup)
                    {
                        // Selects the home view, passes the module type as a string, and then
                        // highlights this module's button directly because the handler already
                        // runs on the UI thread.
                        TalriRo.MainHandler.Instance.SelectHome();
                        TalriRo.MainHandler.Instance.SelectModule(module.ModuleType.ToString());
                        HighlightModuleInternal(module.ModuleName);
                    }
                    else
                    {
                        ShowModulePopup(btn, module);
                    }
                };
            }

            ResumeLayout(true);
        }

        /// <summary>
        /// Maps each known module type to an icon. Any type not listed gets the star icon.
        /// </summary>
        private IconChar GetModuleIcon(ModuleType type) => type switch
        {
            ModuleType.lblCN1HeThong => IconChar.Cogs,
            ModuleType.lblCN2DanhMuc => IconChar.FolderOpen,
            ModuleType.lblCN5BanHang => IconChar.CartShopping,
            ModuleType.lblCN6MuaHang => IconChar.CartArrowDown,
            ModuleType.lblCN9CongNo => IconChar.FileInvoice,
            ModuleType.lblCN7Kho => IconChar.Warehouse,
            ModuleType.lblCN4ThuChiTien => IconChar.MoneyBill,
            ModuleType.lblCN3KhuyenMai => IconChar.Gift,
            ModuleType.lblCN8QuanTri => IconChar.UserShield,
            ModuleType.lblCN10GiaCong => IconChar.ScrewdriverWrench,
            ModuleType.lblCN11VanTai => IconChar.Truck,
            ModuleType.lblCN12CamDo => IconChar.HandHoldingDollar,
            ModuleType.lblCN13TaiChinh => IconChar.ChartLine,
            ModuleType.lblCN14SanXuat => IconChar.Industry,
            ModuleType.lblCNCustom => IconChar.PuzzlePiece,
            _ => IconChar.Star
        };

        /// <summary>
        /// Public, thread-safe wrapper. It expects the module name without the "btn_" prefix.
        /// </summary>
        public void HighlightModule(string moduleName)
        {
            if (InvokeRequired)
                Invoke(new MethodInvoker(() =>
                {
                    HighlightModuleInternal(moduleName);
                }));
            else
                HighlightModuleInternal(moduleName);
        }

        /// <summary>
        /// Only buttons whose names start with "btn_" change. The matching one gets a blue
        /// background with white text and icon, and the others go back to transparent with dark
        /// blue text. Action buttons and the calculator keep their colours. An unknown name resets
        /// every module button.
        /// </summary>
        private void HighlightModuleInternal(string moduleName)
        {
            string activeId = "btn_" + moduleName;
            SuspendLayout();
            try
            {
                foreach (ToolStripItem item in Items)
                {
                    if (item is ToolStripButton btn)
                    {
                        if (btn.Name == activeId)
                        {
                            btn.BackColor = Color.FromArgb(0, 174, 219);
                            btn.ForeColor = Color.White;
                            if (btn is IconToolStripButton iconToolStripButton)
                                iconToolStripButton.IconColor = Color.White;
                        }
                        else if (btn.Name.StartsWith("btn_"))
                        {
                            btn.BackColor = Color.Transparent;
                            btn.ForeColor = Color.FromArgb(43, 60, 102);
                            if (btn is IconToolStripButton iconToolStripButton)
                                iconToolStripButton.IconColor = Color.FromArgb(43, 60, 102);
                        }
                    }
                }
            }
            finally
            {
                // Resuming in finally makes sure layout is never left suspended if recolouring
                // throws.
                ResumeLayout(true);
            }
        }

        private void AddSeparator()
        {
            Items.Add(new ToolStripSeparator());
        }

        /// <summary>
        /// Creates a styled auto-sized icon button but does not add it; callers add it to Items.
        /// IconChar.None leaves the icon unset.
        /// </summary>
        private ToolStripButton AddTopMenuButton(string name, string text, IconChar icon)
        {
            IconToolStripButton btn = new()
            {
                Margin = new Padding(1, 2, 1, 2),
                Padding = new Padding(4, 2, 4, 2),
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = Color.Transparent,
                Name = name,
                IconFont = IconFont.Auto,
                IconColor = Color.FromArgb(43, 60, 102),
                ForeColor = Color.FromArgb(43, 60, 102),
                Text = text,
                AutoSize = true,
                Font = new Font("Segoe UI", 9.5F, FontStyle.Regular),
                IconSize = TopMenuIconSize
            };
            if (icon != IconChar.None) btn.IconChar = icon;
            return btn;
        }

        /// <summary>
        /// When Label is set, the header button goes into Items before the main button, so it
        /// appears to its left.
        /// </summary>
        private ToolStripButton BuildTopMenuItem(MenuActionItem item)
        {
            ToolStripButton btn = AddTopMenuButton(item.Name, item.Text, item.Icon);
            if (!string.IsNullOrEmpty(item.Label))
            {
                // The header takes the main button's transparent background and the toolstrip's
                // ForeColor. Its name is the item name plus "_Label".
                IconToolStripButton btnHesader = new()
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
                Items.Add(btnHesader);
            }
            // Text equal to Name counts as not translated. For example, Name "mnuA" with Text
            // "mnuA" and RefMenu "R" resolves through I18n.Get("R", ""), and with no RefMenu
            // through I18n.Get("mnuA", "").
            string text = item.Text;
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

            // An item with a RefMenu still prefers OnClick and only opens the registered menu
            // otherwise. OnForm is used only when neither RefMenu nor OnClick is present.
            if (!string.IsNullOrEmpty(item.RefMenu))
            {
                btn.Click += (ss, ee) =>
                {
                    if (item.OnClick != null)
                        item.OnClick(btn);
                    else
                    {
                        MenuInfo mi = Menus.ModuleRegistry.GetMenu(item.RefMenu);
                        mi.OpenMenu(btn);
                    }
                };
            }
            else if (item.OnClick != null)
            {
                btn.Click += (object s, EventArgs e) =>
                {
                    item.OnClick(btn);
                };
            }
            else if (item.OnForm != null)
            {
                btn.Click += (ss, ee) => MainUI.OpenMenu(btn, item.OnForm, false);
            }

            // Sub-actions add another Click handler that opens a context menu. The menu is also
            // stored on the item as ContextMenu.
            if (item.Actions.Count > 0)
            {
                ContextMenuStrip ctmAction = NewContextMenu(item.Name);
                item.ContextMenu = ctmAction;
                btn.Click += (object s, EventArgs e) => ShowContextMenu(btn, ctmAction);
                foreach (var act in item.Actions)
                    BuildSubMenuAction(ctmAction, act, item.SubIcon);
            }
            return btn;
        }

        /// <summary>
        /// Finds the button's x position by adding up the widths of the displayed items before it,
        /// starting from 1, then shifts 20 px left at the toolstrip's top edge. For example,
        /// earlier widths 26 and 80 give offset 107, so x is the left edge plus 87. An unmatched
        /// name sums every displayed width.
        /// </summary>
        private void ShowContextMenu(ToolStripItem btn, ContextMenuStrip ctm)
        {
            Point controlLocation = PointToScreen(Point.Empty);
            int offsetX = 1;
            for (int i = 0; i < DisplayedItems.Count; i++)
            {
                if (DisplayedItems[i].Name.Equals(btn.Name)) break;
                offsetX += DisplayedItems[i].Width;
            }
            Point menuPoint = new Point(controlLocation.X + offsetX - 20, controlLocation.Y);
            ctm.Show(menuPoint);
        }

        // Module popup shown when clicking a module button

        private void ShowModulePopup(ToolStripItem btn, dynamic module)
        {
            var entries = new List<ModuleMenuPopupEntry>();

            entries.AddRange(BuildModuleEntries(module.TopTitle,
                module.GetTopMenus(), IconChar.Edit));
            entries.AddRange(BuildModuleEntries(module.BottomTitle,
                module.GetBottomMenus(), IconChar.ListDots));
            entries.AddRange(BuildModuleEntries(module.RightTitle,
                module.GetRightMenus(), IconChar.ChartColumn));

            var popup = new ModuleMenuPopup(entries);

            Point ctrl = PointToScreen(Point.Empty);
            int offsetX = 1;
            for (int i = 0; i < DisplayedItems.Count; i++)
            {
                if (DisplayedItems[i].Name.Equals(btn.Name)) break;
                offsetX += DisplayedItems[i].Width;
            }
            Point loc = new Point(ctrl.X + offsetX - 12, ctrl.Y + btn.Height + 6);
            popup.Show(loc);
        }

        /// <summary>
        /// Menus the user cannot access, and menus whose title is still empty after the tile text
        /// fallback, are left out. The action passes its sender, or this toolstrip when the sender
        /// is null, to OpenMenu.
        /// </summary>
        private IEnumerable<ModuleMenuPopupEntry> BuildModuleEntries(
            string title, IEnumerable<Menus.MenuInfo> menus, IconChar icon)
        {
            var entries = new List<ModuleMenuPopupEntry>();
            foreach (var menu in menus)
            {
                if (!Menus.ModuleRegistry.CanAccess(menu.Name)) continue;
                string text = menu.Title;
                if (string.IsNullOrEmpty(text))
                    text = I18n.GetTileText(menu.Name, menu.Title);
                if (string.IsNullOrEmpty(text)) continue;

                entries.Add(new ModuleMenuPopupEntry
                {
                    GroupTitle = title,
                    Title = text,
                    Icon = icon,
                    Action = sender => menu.OpenMenu(sender ?? this)
                });
            }
            return entries;
        }

        /// <summary>
        /// The text comes from the registered menu's title when RefMenu is set, otherwise from
        /// Text. If that is empty, it falls back to GetTileText.
        /// </summary>
        private void BuildSubMenuAction(ContextMenuStrip ctmAction, MenuActionItem act, IconChar subIcon)
        {
            IconMenuItem mnuItem = new()
            {
                IconChar = subIcon,
                IconColor = Color.FromArgb(0, 122, 204)
            };
            string text = act.Text;
            if (!string.IsNullOrEmpty(act.RefMenu))
            {
                text = Menus.ModuleRegistry.GetMenu(act.RefMenu)?.Title;
            }
            if (string.IsNullOrEmpty(text))
            {
                text = I18n.GetTileText(act.Name, act.Text);
            }
            // The click order here is RefMenu, then OnClick, then OnForm, which differs from the
            // top buttons, where OnClick comes first. OnClick receives the menu item as its
            // argument.
            mnuItem.Click += (ss, ee) =>
            {
                if (!string.IsNullOrEmpty(act.RefMenu))
                {
                    Menus.MenuInfo mi = Menus.ModuleRegistry.GetMenu(act.RefMenu);
                    mi?.OpenMenu(mnuItem);
                }
                else if (act.OnClick != null)
                    act.OnClick(ss);
                else if (act.OnForm != null)
                {
                    Form f = act.OnForm();
                    if (f != null) TalriRo.MainUI.Show(f, false);
                }
            };
            // Large 32 px icons with image scaling off, so the icon size decides the item height.
            mnuItem.IconSize = 32;
            mnuItem.ImageScaling = ToolStripItemImageScaling.None;
            mnuItem.AutoSize = true;
            mnuItem.Text = text;
            mnuItem.Name = act.Name;
            ctmAction.Items.Add(mnuItem);
        }

        /// <summary>
        /// Passing false to ResumeLayout applies the size without forcing an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Dock = DockStyle.None;
            Size = new Size(100, 25);
            ResumeLayout(false);
        }
    }
}

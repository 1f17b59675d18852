/*
 * A WinForms user control that lets the user tick menu functions, grouped by module, and keeps the
 * ticked names in one case-insensitive set. On Load it gathers modules from ModuleRegistry, makes
 * one sidebar button per module and shows the first one. Showing a module rebuilds its top, bottom
 * and right menu lists as checkable cards and list buttons, filtered by the search box, then
 * resizes each section to fit its contents. Every toggle, bulk select or deselect writes to
 * _selectedBookmarks, adding or removing alias names from HomeDashboardService.BookmarkAliases as
 * well, then refreshes the sidebar badges and the toolbar count and raises
 * SelectedBookmarksChanged. SetSelectedBookmarks may be called before or after Load; before Load
 * it only fills the set, which the first render then reads.
 */
using PrineVo.Controls;
using PrineVo.Menus;
using PrineVo.Home.Services;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PrineVo.Home.Controls
{
    public partial class UcModuleMenuSelector : UserControl
    {
        /// <summary>
        /// Class-wide NLog logger, written to only when loading modules or their menus fails.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        // Danh sách các chức năng đã được chọn (Key là Menu.Name)
        private readonly HashSet<string> _selectedBookmarks = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        // Dữ liệu các phân hệ
        private readonly List<ModuleItem> _modules = new List<ModuleItem>();
        /// <summary>
        /// Lets SelectModule and UpdateSidebarBadges reach each module's sidebar button by
        /// ModuleType. A later module with the same type replaces the earlier entry in this
        /// dictionary.
        /// </summary>
        private readonly Dictionary<ModuleType, ModuleSidebarItem> _sidebarButtons = new Dictionary<ModuleType, ModuleSidebarItem>();

        // Phân hệ đang hiển thị
        private ModuleItem _currentModule = null;

        // Sự kiện thông báo thay đổi chọn chức năng
        public event EventHandler SelectedBookmarksChanged;

        /// <summary>
        /// Counts every stored entry, aliases included, so one ticked menu that has an alias adds
        /// two here. The per-module badge counts distinct menus instead.
        /// </summary>
        public int SelectedCount => _selectedBookmarks.Count;

        /// <summary>
        /// Set at the end of the first Load. Before that, SetSelectedBookmarks only fills the set,
        /// because the sidebar and sections have not been built yet.
        /// </summary>
        private bool _isLoaded = false;

        public UcModuleMenuSelector()
        {
            InitializeComponent();

            this.DoubleBuffered = true;

            // Đảm bảo các Panel phân cách (Spacer) trong suốt, không che lấp nền
            pnlSpacer1.BackColor = Color.Transparent;
            pnlSpacer2.BackColor = Color.Transparent;
            pnlSpacer3.BackColor = Color.Transparent;
            // The header panels sit inside white section panels, so making them transparent keeps
            // the icon and title on the section's own background.
            pnlTopHeader.BackColor = Color.Transparent;
            pnlBottomHeader.BackColor = Color.Transparent;
            pnlRightHeader.BackColor = Color.Transparent;

            // Recomputes section widths and heights whenever the content area resizes, so the card
            // column count and the list column count follow the window width.
            pnlContent.Resize += (s, e) => AdjustLayoutSizes();
        }

        /// <summary>
        /// Thiết lập danh sách chức năng đã chọn từ bên ngoài
        /// </summary>
        public void SetSelectedBookmarks(IEnumerable<string> bookmarks)
        {
            // The set is replaced, not merged: the earlier selection is dropped first, and a null
            // sequence leaves it empty.
            _selectedBookmarks.Clear();
            if (bookmarks != null)
            {
                foreach (var b in bookmarks)
                {
                    // Blank entries are skipped and the rest are trimmed. Because the set ignores
                    // case, " Abc " and "abc" end up as one key.
                    if (!string.IsNullOrWhiteSpace(b))
                    {
                        string clean = b.Trim();
                        _selectedBookmarks.Add(clean);
                        // When the name has an alias, both strings are stored. IsMenuSelected then
                        // finds the menu under either of them.
                        if (HomeDashboardService.BookmarkAliases.TryGetValue(clean, out var alias))
                        {
                            _selectedBookmarks.Add(alias);
                        }
                    }
                }
            }

            // Before Load there is nothing to redraw. The first render, triggered from the Load
            // handler, reads the set directly.
            if (_isLoaded)
            {
                UpdateSidebarBadges();
                RenderCurrentModule();
            }
        }

        /// <summary>
        /// Lấy danh sách tên các chức năng đã chọn
        /// </summary>
        public List<string> GetSelectedBookmarks()
        {
            // Returns a new list, so callers cannot change the internal set through it. Alias
            // entries are included alongside the names.
            return _selectedBookmarks.ToList();
        }

        private void UcModuleMenuSelector_Load(object sender, EventArgs e)
        {
            // A repeated Load event does nothing, so modules and sidebar buttons are built only
            // once.
            if (_isLoaded) return;

            // Order matters. BuildSidebar reads _modules, and SelectModule needs the buttons in
            // _sidebarButtons to mark the active one.
            LoadModules();
            BuildSidebar();

            // With no modules nothing is selected, _currentModule stays null, and every render and
            // title update returns early.
            if (_modules.Count > 0)
            {
                SelectModule(_modules[0]);
            }

            _isLoaded = true;
        }

        private void LoadModules()
        {
            _modules.Clear();
            try
            {
                // AccessibleModules is preferred. When it is null or empty, the fallback keeps
                // every module that can be shown on config or that has access.
                var accessible = ModuleRegistry.AccessibleModules;
                if (accessible == null || accessible.Count == 0)
                {
                    // Fallback nếu danh sách accessible rỗng
                    accessible = ModuleRegistry.AllModules.Where(m => m.CanShowOnConfig || m.HasAccess).ToList();
                }

                // Modules are added in RowOrder order. A module whose menu load throws is still
                // added, so it still gets a sidebar button.
                foreach (var m in accessible.OrderBy(m => m.RowOrder))
                {
                    // Bỏ qua phân hệ hệ thống
                    if (m.ModuleType == ModuleType.lblCN1HeThong) continue;

                    // Đảm bảo tải menu trước khi hiển thị
                    if (!m.Loaded)
                    {
                        try { m.LoadMenus(); } catch (Exception ex) { log.Warn("Lỗi load menu của phân hệ {0}: {1}", m.ModuleName, ex.Message); }
                    }

                    _modules.Add(m);
                }
            }
            catch (Exception ex)
            {
                // An error here leaves _modules holding only the modules added before the failure,
                // and the control shows just those.
                log.Error("Lỗi nạp phân hệ cho UcModuleMenuSelector: {0}", ex);
            }
        }

        private void BuildSidebar()
        {
            // Layout stays suspended while the buttons are added. The finally block resumes it
            // even if building throws.
            flpModules.SuspendLayout();
            flpModules.Controls.Clear();
            _sidebarButtons.Clear();

            try
            {
                foreach (var mod in _modules)
                {
                    // The text falls back to ModuleName when ModuleTitle is blank. A width of 195
                    // fits the 210-pixel sidebar minus its 6-pixel side paddings (210 - 12 = 198).
                    var btn = new ModuleSidebarItem
                    {
                        Module = mod,
                        Text = !string.IsNullOrWhiteSpace(mod.ModuleTitle) ? mod.ModuleTitle : mod.ModuleName,
                        IconChar = GetModuleIcon(mod.ModuleType),
                        Width = 195,
                        Height = 44,
                        Margin = new Padding(0, 0, 0, 4)
                    };

                    // The lambda captures this iteration's mod, because foreach gives each pass
                    // its own variable, so each button selects its own module.
                    btn.Click += (s, e) => SelectModule(mod);

                    _sidebarButtons[mod.ModuleType] = btn;
                    flpModules.Controls.Add(btn);
                }

                // Badges are computed once all buttons exist, from whatever selection set is
                // current at this point.
                UpdateSidebarBadges();
            }
            finally
            {
                flpModules.ResumeLayout(true);
            }
        }

        private void SelectModule(ModuleItem mod)
        {
            if (mod == null) return;
            _currentModule = mod;

            // Đồng bộ trạng thái active trên sidebar
            foreach (var kvp in _sidebarButtons)
            {
                // Only the button whose key matches the new module becomes active, and the rest
                // are cleared. IsActive repaints only when its value actually changes.
                kvp.Value.IsActive = kvp.Key == mod.ModuleType;
            }

            RenderCurrentModule();
        }

        /// <summary>
        /// Rebuilds all three sections from scratch. It runs after module selection, on every
        /// search keystroke, after SetSelectedBookmarks once loaded, and after select or deselect
        /// all.
        /// </summary>
        private void RenderCurrentModule()
        {
            if (_currentModule == null) return;

            // All four containers suspend layout so that each added control does not trigger a
            // relayout. The finally block resumes the children first and pnlContent last.
            pnlContent.SuspendLayout();
            flpTop.SuspendLayout();
            flpBottom.SuspendLayout();
            flpRight.SuspendLayout();

            try
            {
                // Dọn dẹp các phần tử cũ
                ClearAndDispose(flpTop.Controls);
                // The old controls are disposed, not just removed, because every render creates a
                // fresh set of controls.
                ClearAndDispose(flpBottom.Controls);
                ClearAndDispose(flpRight.Controls);

                // The search text is trimmed and lowercased once. Matching is a substring test on
                // the lowercased title or name, so "AbC" becomes "abc" and matches the name
                // "xabcy".
                string search = (txtSearch.Text ?? string.Empty).Trim().ToLower();

                // 1. GIAO DIỆN BÊN TRÊN (Top Section)
                var topMenus = _currentModule.GetTopMenus() ?? new List<MenuInfo>();
                // Only non-null, non-IsEmpty menus with both a name and a title are kept. The
                // title check matters because the filter below calls Title.ToLower.
                topMenus = topMenus.Where(m => m != null && !m.IsEmpty && !string.IsNullOrWhiteSpace(m.Name) && !string.IsNullOrWhiteSpace(m.Title)).ToList();
                List<MenuInfo> filteredTop = string.IsNullOrEmpty(search) 
                    ? topMenus 
                    : topMenus.Where(m => m.Title.ToLower().Contains(search) || m.Name.ToLower().Contains(search)).ToList();

                // The section heading is the module's TopTitle in upper case, or the default text
                // when TopTitle is blank.
                lblTopTitle.Text = !string.IsNullOrWhiteSpace(_currentModule.TopTitle) 
                    ? _currentModule.TopTitle.ToUpper() 
                    : "NHẬP LIỆU";

                // i is the position in the filtered list. The rotating fallback icon from
                // GetCardIcon can therefore change when the search narrows the list.
                for (int i = 0; i < filteredTop.Count; i++)
                {
                    var m = filteredTop[i];
                    // The SelectionChanged handler is attached after this initializer runs, so
                    // setting IsChecked here cannot reach ToggleSelection.
                    var card = new SelectableMenuCard
                    {
                        Menu = m,
                        Text = m.Title,
                        Name = m.Name,
                        IconChar = GetCardIcon(m.Title, i),
                        AccentColor = FlatGlobalLayout.PrimaryColor,
                        IsChecked = IsMenuSelected(m.Name),
                        Margin = new Padding(0, 0, 12, 12)
                    };

                    // The card itself is passed so the handler can read its Menu and its new
                    // IsChecked value.
                    card.SelectionChanged += (s, e) => OnMenuCardSelectionToggled(card);
                    flpTop.Controls.Add(card);
                }

                // An empty filtered section is hidden together with the spacer below it, so no
                // blank gap is left behind.
                bool hasTop = filteredTop.Count > 0;
                pnlTopSection.Visible = hasTop;
                pnlSpacer1.Visible = hasTop;

                // 2. GIAO DIỆN BÊN DƯỚI (Bottom Section)
                var bottomMenus = _currentModule.GetBottomMenus() ?? new List<MenuInfo>();
                bottomMenus = bottomMenus.Where(m => m != null && !m.IsEmpty && !string.IsNullOrWhiteSpace(m.Name) && !string.IsNullOrWhiteSpace(m.Title)).ToList();
                List<MenuInfo> filteredBottom = string.IsNullOrEmpty(search)
                    ? bottomMenus
                    : bottomMenus.Where(m => m.Title.ToLower().Contains(search) || m.Name.ToLower().Contains(search)).ToList();

                lblBottomTitle.Text = !string.IsNullOrWhiteSpace(_currentModule.BottomTitle) 
                    ? _currentModule.BottomTitle.ToUpper() 
                    : "BẢNG KÊ";

                for (int i = 0; i < filteredBottom.Count; i++)
                {
                    var m = filteredBottom[i];
                    // Bottom entries use the ListDots icon and PrimaryColor. Right entries use
                    // ChartSimple and SecondaryColor, which tells the two lists apart.
                    var btn = new SelectableMenuListButton
                    {
                        Menu = m,
                        Text = m.Title,
                        Name = m.Name,
                        IconChar = IconChar.ListDots,
                        AccentColor = FlatGlobalLayout.PrimaryColor,
                        IsChecked = IsMenuSelected(m.Name),
                        Margin = new Padding(0, 0, 10, 10)
                    };

                    btn.SelectionChanged += (s, e) => OnMenuListSelectionToggled(btn);
                    flpBottom.Controls.Add(btn);
                }

                bool hasBottom = filteredBottom.Count > 0;
                pnlBottomSection.Visible = hasBottom;
                pnlSpacer2.Visible = hasBottom;

                // 3. GIAO DIỆN BÊN PHẢI (Right Section)
                var rightMenus = _currentModule.GetRightMenus() ?? new List<MenuInfo>();
                rightMenus = rightMenus.Where(m => m != null && !m.IsEmpty && !string.IsNullOrWhiteSpace(m.Name) && !string.IsNullOrWhiteSpace(m.Title)).ToList();
                List<MenuInfo> filteredRight = string.IsNullOrEmpty(search)
                    ? rightMenus
                    : rightMenus.Where(m => m.Title.ToLower().Contains(search) || m.Name.ToLower().Contains(search)).ToList();

                lblRightTitle.Text = !string.IsNullOrWhiteSpace(_currentModule.RightTitle) 
                    ? _currentModule.RightTitle.ToUpper() 
                    : "BÁO CÁO";

                for (int i = 0; i < filteredRight.Count; i++)
                {
                    var m = filteredRight[i];
                    var btn = new SelectableMenuListButton
                    {
                        Menu = m,
                        Text = m.Title,
                        Name = m.Name,
                        IconChar = IconChar.ChartSimple,
                        AccentColor = FlatGlobalLayout.SecondaryColor,
                        IsChecked = IsMenuSelected(m.Name),
                        Margin = new Padding(0, 0, 10, 10)
                    };

                    btn.SelectionChanged += (s, e) => OnMenuListSelectionToggled(btn);
                    flpRight.Controls.Add(btn);
                }

                bool hasRight = filteredRight.Count > 0;
                pnlRightSection.Visible = hasRight;
                pnlSpacer3.Visible = hasRight;

                // AdjustLayoutSizes calls PerformLayout on each flow panel itself, so it can
                // measure the rows even while layout is suspended here.
                AdjustLayoutSizes();
                // The toolbar count is refreshed here because a render can follow a bulk change to
                // the selection.
                UpdateToolbarTitle();
            }
            finally
            {
                flpTop.ResumeLayout(true);
                flpBottom.ResumeLayout(true);
                flpRight.ResumeLayout(true);
                pnlContent.ResumeLayout(true);
            }
        }

        /// <summary>
        /// The controls are copied first because Clear empties the collection. Each removed control
        /// is then disposed, which releases its window handle right away.
        /// </summary>
        private static void ClearAndDispose(Control.ControlCollection controls)
        {
            var old = controls.Cast<Control>().ToList();
            controls.Clear();
            foreach (var c in old) c.Dispose();
        }

        private void AdjustLayoutSizes()
        {
            // A guard is needed because this method also runs from the Resize event, which can
            // fire while the control is being torn down.
            if (this.IsDisposed || pnlContent == null || pnlContent.IsDisposed) return;

            // Falls back to the outer Width when the client width is not yet positive.
            int contentWidth = pnlContent.ClientSize.Width;
            if (contentWidth <= 0) contentWidth = pnlContent.Width;

            // With the designer sizes this is 790 - 32 - 32 - 24 = 702. Widths below 300 are
            // raised to 300.
            int containerWidth = contentWidth - pnlContent.Padding.Horizontal - pnlTopSection.Padding.Horizontal - 24;
            if (containerWidth < 300) containerWidth = 300;

            // Cấu hình phần Top (Card Box)
            if (pnlTopSection.Visible && flpTop.Controls.Count > 0)
            {
                flpTop.Width = containerWidth;
                int cardFullWidth = 125 + 12; // Width 125 + Margin Right 12 = 137
                int cardFullHeight = 125 + 12; // Height 125 + Margin Bottom 12 = 137

                // For a width of 702 this gives 702 / 137 = 5 columns. Twelve cards then need
                // ceil(12 / 5) = 3 rows, and 3 * 137 + 8 + 8 = 427 pixels.
                int cols = Math.Max(1, containerWidth / cardFullWidth);
                int rows = (int)Math.Ceiling((double)flpTop.Controls.Count / cols);
                int requiredHeight = rows * cardFullHeight + flpTop.Padding.Vertical + 8;

                // Đo bounding box thực tế
                flpTop.PerformLayout();
                // After a forced layout, the lowest visible card bottom, margin included, is
                // measured. The taller of the estimate and that measurement + 8 wins, so cards of
                // another size still fit.
                int measuredBottom = 0;
                foreach (Control c in flpTop.Controls)
                {
                    if (c.Visible)
                    {
                        int bottom = c.Bottom + c.Margin.Bottom;
                        if (bottom > measuredBottom) measuredBottom = bottom;
                    }
                }

                flpTop.Height = Math.Max(requiredHeight, measuredBottom + 8);
                // The section height is header + list + padding + 10. For example, 30 + 427 + 24 +
                // 10 = 491.
                pnlTopSection.Height = pnlTopHeader.Height + flpTop.Height + pnlTopSection.Padding.Vertical + 10;
            }

            // Cấu hình phần Bottom (Button List)
            int listCols = containerWidth >= 780 ? 3 : (containerWidth >= 480 ? 2 : 1);
            int margin = 10;
            // For a width of 702, listCols is 2, so colWidth = (702 - 10) / 2 = 346. For 800 it is
            // 3 columns of (800 - 20) / 3 = 260. Columns are never narrower than 200.
            int colWidth = Math.Max(200, (containerWidth - (listCols - 1) * margin) / listCols);

            if (pnlBottomSection.Visible && flpBottom.Controls.Count > 0)
            {
                foreach (Control c in flpBottom.Controls)
                {
                    // Every list button is forced to the column width and a height of 44. The row
                    // estimate below assumes listCols buttons per row, and the measured bottom is
                    // used when the real flow needs more height.
                    if (c.Width != colWidth) c.Width = colWidth;
                    if (c.Height != 44) c.Height = 44;
                }

                flpBottom.Width = containerWidth;
                int rows = (int)Math.Ceiling((double)flpBottom.Controls.Count / listCols);
                // Each row is 44 + 10 pixels. Five buttons in 2 columns give ceil(5 / 2) = 3 rows,
                // so 3 * 54 + 8 + 8 = 178.
                int requiredHeight = rows * (44 + margin) + flpBottom.Padding.Vertical + 8;

                flpBottom.PerformLayout();
                int measuredBottom = 0;
                foreach (Control c in flpBottom.Controls)
                {
                    if (c.Visible)
                    {
                        int bottom = c.Bottom + c.Margin.Bottom;
                        if (bottom > measuredBottom) measuredBottom = bottom;
                    }
                }

                flpBottom.Height = Math.Max(requiredHeight, measuredBottom + 8);
                pnlBottomSection.Height = pnlBottomHeader.Height + flpBottom.Height + pnlBottomSection.Padding.Vertical + 10;
            }

            // Cấu hình phần Right (Right Button List)
            if (pnlRightSection.Visible && flpRight.Controls.Count > 0)
            {
                // The right section reuses colWidth and listCols from the bottom section, so both
                // lists line up in the same columns.
                foreach (Control c in flpRight.Controls)
                {
                    if (c.Width != colWidth) c.Width = colWidth;
                    if (c.Height != 44) c.Height = 44;
                }

                flpRight.Width = containerWidth;
                int rows = (int)Math.Ceiling((double)flpRight.Controls.Count / listCols);
                int requiredHeight = rows * (44 + margin) + flpRight.Padding.Vertical + 8;

                flpRight.PerformLayout();
                int measuredBottom = 0;
                foreach (Control c in flpRight.Controls)
                {
                    if (c.Visible)
                    {
                        int bottom = c.Bottom + c.Margin.Bottom;
                        if (bottom > measuredBottom) measuredBottom = bottom;
                    }
                }

                flpRight.Height = Math.Max(requiredHeight, measuredBottom + 8);
                pnlRightSection.Height = pnlRightHeader.Height + flpRight.Height + pnlRightSection.Padding.Vertical + 10;
            }
        }

        /// <summary>
        /// A menu counts as selected when its own name, or the alias mapped from that name, is in
        /// the set. Both checks ignore case.
        /// </summary>
        private bool IsMenuSelected(string menuName)
        {
            if (string.IsNullOrWhiteSpace(menuName)) return false;
            
            // Kiểm tra tên chính
            if (_selectedBookmarks.Contains(menuName)) return true;
            
            // Kiểm tra tên thay thế (bí danh)
            if (HomeDashboardService.BookmarkAliases.TryGetValue(menuName, out var alias))
            {
                if (_selectedBookmarks.Contains(alias)) return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the card's IsChecked after the card has raised SelectionChanged, so the value is
        /// the new state.
        /// </summary>
        private void OnMenuCardSelectionToggled(SelectableMenuCard card)
        {
            if (card?.Menu == null) return;
            string menuName = card.Menu.Name;
            bool isChecked = card.IsChecked;

            ToggleSelection(menuName, isChecked);
        }

        private void OnMenuListSelectionToggled(SelectableMenuListButton btn)
        {
            if (btn?.Menu == null) return;
            string menuName = btn.Menu.Name;
            bool isChecked = btn.IsChecked;

            ToggleSelection(menuName, isChecked);
        }

        /// <summary>
        /// Adds or removes the name and its alias. No re-render happens, because the toggled
        /// control already shows its own state; another control with the same name keeps its old
        /// check mark until the next render.
        /// </summary>
        private void ToggleSelection(string menuName, bool isChecked)
        {
            if (string.IsNullOrWhiteSpace(menuName)) return;

            if (isChecked)
            {
                _selectedBookmarks.Add(menuName);
                // Thêm cả bí danh
                if (HomeDashboardService.BookmarkAliases.TryGetValue(menuName, out var alias))
                {
                    _selectedBookmarks.Add(alias);
                }
            }
            else
            {
                _selectedBookmarks.Remove(menuName);
                // Xóa cả bí danh
                if (HomeDashboardService.BookmarkAliases.TryGetValue(menuName, out var alias))
                {
                    _selectedBookmarks.Remove(alias);
                }
            }

            // Badges and the title are refreshed before the event is raised, so listeners see the
            // updated set and count.
            UpdateSidebarBadges();
            UpdateToolbarTitle();
            SelectedBookmarksChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Badges are recomputed for every module, not just the current one, because the same name
        /// or alias can appear in several modules.
        /// </summary>
        private void UpdateSidebarBadges()
        {
            foreach (var mod in _modules)
            {
                if (_sidebarButtons.TryGetValue(mod.ModuleType, out var btn))
                {
                    int count = CountSelectedInModule(mod);
                    btn.BadgeCount = count;
                }
            }
        }

        /// <summary>
        /// Suppose top holds A and bottom holds A and B, with only A selected. The list is A, A, B;
        /// the second A is skipped, and the count is 1. Unlike rendering, menus with a blank title
        /// are counted here too.
        /// </summary>
        private int CountSelectedInModule(ModuleItem mod)
        {
            if (mod == null) return 0;

            // Đếm số lượng menu duy nhất (không trùng tên) có trong tất cả các phân đoạn (top, bottom, right)
            var allMenus = (mod.GetTopMenus() ?? new List<MenuInfo>())
                .Concat(mod.GetBottomMenus() ?? new List<MenuInfo>())
                .Concat(mod.GetRightMenus() ?? new List<MenuInfo>())
                .Where(m => m != null && !m.IsEmpty && !string.IsNullOrWhiteSpace(m.Name))
                .ToList();

            int count = 0;
            var seenNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var m in allMenus)
            {
                if (seenNames.Add(m.Name)) // Menu trùng tên giữa các phân đoạn chỉ được đếm một lần
                {
                    if (IsMenuSelected(m.Name))
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        private void UpdateToolbarTitle()
        {
            if (_currentModule == null)
            {
                lblModuleTitle.Text = "PHÂN HỆ";
                return;
            }
            // Uses ModuleTitle when it is not blank, otherwise ModuleName, upper-cased either way.
            // The count is appended after an em dash.
            string title = !string.IsNullOrWhiteSpace(_currentModule.ModuleTitle) 
                ? _currentModule.ModuleTitle.ToUpper() 
                : _currentModule.ModuleName.ToUpper();

            int count = CountSelectedInModule(_currentModule);
            lblModuleTitle.Text = string.Format("{0} — ĐÃ CHỌN {1} CHỨC NĂNG", title, count);
        }

        private void TxtSearch_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke rebuilds only the current module's sections. Other modules and the
            // selection set are not touched.
            RenderCurrentModule();
        }

        private void BtnSelectAllModule_Click(object sender, EventArgs e)
        {
            SetCurrentModuleCheckedState(true);
        }

        private void BtnDeselectAllModule_Click(object sender, EventArgs e)
        {
            SetCurrentModuleCheckedState(false);
        }

        /// <summary>
        /// Works from the module's menu lists, not from the rendered controls, so menus hidden by
        /// the search filter are ticked or cleared as well.
        /// </summary>
        private void SetCurrentModuleCheckedState(bool check)
        {
            if (_currentModule == null) return;

            var modMenus = (_currentModule.GetTopMenus() ?? new List<MenuInfo>())
                .Concat(_currentModule.GetBottomMenus() ?? new List<MenuInfo>())
                .Concat(_currentModule.GetRightMenus() ?? new List<MenuInfo>())
                .Where(m => m != null && !m.IsEmpty && !string.IsNullOrWhiteSpace(m.Name))
                .ToList();

            foreach (var m in modMenus)
            {
                if (check)
                {
                    _selectedBookmarks.Add(m.Name);
                    if (HomeDashboardService.BookmarkAliases.TryGetValue(m.Name, out var alias))
                    {
                        _selectedBookmarks.Add(alias);
                    }
                }
                else
                {
                    _selectedBookmarks.Remove(m.Name);
                    if (HomeDashboardService.BookmarkAliases.TryGetValue(m.Name, out var alias))
                    {
                        _selectedBookmarks.Remove(alias);
                    }
                }
            }

            UpdateSidebarBadges();
            // A full re-render is needed because the existing controls still show their old check
            // states.
            RenderCurrentModule();
            SelectedBookmarksChanged?.Invoke(this, EventArgs.Empty);
        }

        // --- HELPER ICONS ---

        private IconChar GetModuleIcon(ModuleType type)
        {
            // Any module type without a case here gets the FolderOpen icon.
            switch (type)
            {
                case ModuleType.lblCN5BanHang: return IconChar.CartShopping;
                case ModuleType.lblCN6MuaHang: return IconChar.BagShopping;
                case ModuleType.lblCN7Kho: return IconChar.Boxes;
                case ModuleType.lblCN4ThuChiTien: return IconChar.MoneyBillWave;
                case ModuleType.lblCN9CongNo: return IconChar.FileInvoiceDollar;
                case ModuleType.lblCN2DanhMuc: return IconChar.ListCheck;
                case ModuleType.lblCN1HeThong: return IconChar.Cogs;
                case ModuleType.lblCN3KhuyenMai: return IconChar.Gift;
                case ModuleType.lblCN8QuanTri: return IconChar.UserShield;
                case ModuleType.lblCN10GiaCong: return IconChar.Hammer;
                case ModuleType.lblCN13TaiChinh: return IconChar.Landmark;
                case ModuleType.lblCN14SanXuat: return IconChar.Industry;
                case ModuleType.lblCN12CamDo: return IconChar.Gem;
                case ModuleType.lblCN11VanTai: return IconChar.ShippingFast;
                default: return IconChar.FolderOpen;
            }
        }

        /// <summary>
        /// The lowercased title is tested against the keyword checks in order, and the first match
        /// wins. With no match, the icon rotates on index % 4; for example, index 5 gives 1, which
        /// is FileContract.
        /// </summary>
        private IconChar GetCardIcon(string text, int index)
        {
            string t = (text ?? string.Empty).ToLower();

            if (t.Contains("đơn") || t.Contains("đặt")) return IconChar.FileInvoice;
            if (t.Contains("hóa đơn") || t.Contains("hđ") || t.Contains("bán lẻ")) return IconChar.FileInvoiceDollar;
            if (t.Contains("trả lại") || t.Contains("trả")) return IconChar.ArrowLeftRotate;
            if (t.Contains("giá") || t.Contains("bảng")) return IconChar.Tags;
            if (t.Contains("import") || t.Contains("nhập")) return IconChar.CloudArrowUp;
            if (t.Contains("khách hàng") || t.Contains("kh")) return IconChar.UserPlus;
            if (t.Contains("nhà cung cấp") || t.Contains("ncc")) return IconChar.TruckLoading;
            if (t.Contains("thu") || t.Contains("phiếu thu")) return IconChar.HandHoldingDollar;
            if (t.Contains("chi") || t.Contains("phiếu chi")) return IconChar.MoneyBillTransfer;
            if (t.Contains("kho") || t.Contains("chuyển kho")) return IconChar.ShippingFast;
            if (t.Contains("kiểm kê")) return IconChar.ClipboardCheck;
            if (t.Contains("barcode") || t.Contains("mã vạch")) return IconChar.Barcode;

            // Lặp icon xoay vòng
            switch (index % 4)
            {
                case 0: return IconChar.FileEdit;
                case 1: return IconChar.FileContract;
                case 2: return IconChar.FileCirclePlus;
                default: return IconChar.FileAlt;
            }
        }

        // --- CLASS PHỤ ---

        private class ModuleSidebarItem : IconButton
        {
            /// <summary>
            /// Holds the module for this button. BuildSidebar sets it, and the button's Click
            /// handler selects that module.
            /// </summary>
            public ModuleItem Module { get; set; }

            private bool _isActive = false;
            public bool IsActive
            {
                get => _isActive;
                set
                {
                    // The setter repaints only when the value changes, so clearing every inactive
                    // button in SelectModule costs nothing for buttons that were already inactive.
                    if (_isActive != value)
                    {
                        _isActive = value;
                        Invalidate();
                    }
                }
            }

            private int _badgeCount = 0;
            public int BadgeCount
            {
                get => _badgeCount;
                set
                {
                    if (_badgeCount != value)
                    {
                        _badgeCount = value;
                        Invalidate();
                    }
                }
            }

            /// <summary>
            /// Both fonts are created once per button. OnPaint swaps between them depending on
            /// whether the button is active.
            /// </summary>
            private readonly Font _normalFont = new Font("Segoe UI Semibold", 9.5f, FontStyle.Regular);
            private readonly Font _activeFont = new Font("Segoe UI Semibold", 9.5f, FontStyle.Bold);

            public ModuleSidebarItem()
            {
                this.FlatStyle = FlatStyle.Flat;
                this.FlatAppearance.BorderSize = 0;
                this.BackColor = Color.Transparent;
                this.DoubleBuffered = true;
                this.TextImageRelation = TextImageRelation.ImageBeforeText;
                this.ImageAlign = ContentAlignment.MiddleLeft;
                this.TextAlign = ContentAlignment.MiddleLeft;
                this.Font = _normalFont;
                this.IconSize = 18;
                this.Padding = new Padding(12, 0, 36, 0);
                this.Cursor = Cursors.Hand;
            }

            /// <summary>
            /// The active state is painted as a pale fill plus a 4-pixel bar running from y = 4 to
            /// Height - 4. Colours and font are set before base.OnPaint so that the base draws the
            /// text and icon with them.
            /// </summary>
            protected override void OnPaint(PaintEventArgs pevent)
            {
                pevent.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                // Đổ nền xanh nhạt khi active
                var rect = new Rectangle(0, 0, this.Width, this.Height);
                if (_isActive)
                {
                    using (SolidBrush activeBrush = new SolidBrush(Color.FromArgb(239, 246, 255)))
                    {
                        pevent.Graphics.FillRectangle(activeBrush, rect);
                    }

                    // Vẽ vạch màu bên trái Sidebar active
                    using (SolidBrush borderBrush = new SolidBrush(FlatGlobalLayout.PrimaryColor))
                    {
                        pevent.Graphics.FillRectangle(borderBrush, new Rectangle(0, 4, 4, this.Height - 8));
                    }

                    this.ForeColor = FlatGlobalLayout.PrimaryColor;
                    this.IconColor = FlatGlobalLayout.PrimaryColor;
                    this.Font = _activeFont;
                }
                else
                {
                    this.ForeColor = Color.FromArgb(51, 65, 85);
                    this.IconColor = Color.FromArgb(100, 116, 139);
                    this.Font = _normalFont;
                }

                // Vẽ nội dung chữ và icon
                base.OnPaint(pevent);

                // Vẽ Badge đếm số chức năng đã chọn
                if (_badgeCount > 0)
                {
                    string countStr = _badgeCount.ToString();
                    using (Font badgeFont = new Font("Segoe UI", 8f, FontStyle.Bold))
                    {
                        SizeF strSize = pevent.Graphics.MeasureString(countStr, badgeFont);

                        // The badge is at least 18 pixels wide, or the text width + 8. It sits 10
                        // pixels in from the right edge, inside the 36-pixel right padding, and is
                        // centred vertically; for a height of 44, y = (44 - 18) / 2 = 13.
                        int w = Math.Max(18, (int)strSize.Width + 8);
                        int h = 18;
                        int x = this.Width - w - 10;
                        int y = (this.Height - h) / 2;

                        Rectangle badgeRect = new Rectangle(x, y, w, h);
                        using (var path = GetRoundedPath(badgeRect, 8))
                        {
                            Color badgeBg = _isActive ? FlatGlobalLayout.PrimaryColor : Color.FromArgb(16, 185, 129); // Xanh dương khi active, xanh lá khi không
                            using (SolidBrush bgBrush = new SolidBrush(badgeBg))
                            {
                                pevent.Graphics.FillPath(bgBrush, path);
                            }
                        }

                        System.Windows.Forms.TextRenderer.DrawText(pevent.Graphics, countStr, badgeFont, badgeRect, Color.White,
                            System.Windows.Forms.TextFormatFlags.HorizontalCenter | System.Windows.Forms.TextFormatFlags.VerticalCenter);
                    }
                }
            }

            /// <summary>
            /// Builds a rounded rectangle from four arcs of diameter 2 * radius: top-left starting
            /// at 180 degrees, then top-right, bottom-right and bottom-left. CloseFigure then joins
            /// the last arc back to the first. The caller disposes the returned path.
            /// </summary>
            private System.Drawing.Drawing2D.GraphicsPath GetRoundedPath(Rectangle rect, int radius)
            {
                var path = new System.Drawing.Drawing2D.GraphicsPath();
                float r = radius * 2f;
                path.StartFigure();
                path.AddArc(rect.X, rect.Y, r, r, 180, 90);
                path.AddArc(rect.Right - r, rect.Y, r, r, 270, 90);
                path.AddArc(rect.Right - r, rect.Bottom - r, r, r, 0, 90);
                path.AddArc(rect.X, rect.Bottom - r, r, r, 90, 90);
                path.CloseFigure();
                return path;
            }
        }
    }
}

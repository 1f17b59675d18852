/*
 * Shows price tables from BangGiaRepository as a searchable list of buttons grouped by LoaiBG, and
 * tracks which one is selected. LoadDataAsync fetches rows off the UI thread using the toggle's
 * filter and keeps them in dtCache, and RenderGroupedList rebuilds the buttons from that cache,
 * including on every change of the search text. A click goes through SelectMaBG, which raises the
 * cancellable BangGiaChanging before SetSelectedInternal updates the selection and raises
 * BangGiaChanged. AllowSelection gates clicks, add, refresh and filter changes, and SetCollapsed
 * swaps the header and list for a single expand button, restoring the earlier width on expand.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// Sidebar dùng chung cho danh sách Bảng giá.
    /// Cung cấp sự kiện BangGiaChanging để khi Cancel=true thì không đổi bảng giá được chọn.
    /// </summary>
    public class BangGiaSidebar : UserControl
    {
        /// <summary>
        /// Used only by LoadDataAsync, to record load failures that are otherwise swallowed.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        // ========= EVENT ARGS =========

        public class BangGiaChangingEventArgs : EventArgs
        {
            /// <summary>
            /// Holds SelectedMaBG from before the change, so it is an empty string on the first
            /// selection.
            /// </summary>
            public string OldMaBG { get; set; }
            public string NewMaBG { get; set; }
            public LoaiBangGia NewLoaiBG { get; set; }
            /// <summary>
            /// All handlers share one args object, and SelectMaBG reads Cancel once after the event
            /// returns, so a later handler can overwrite the value set by an earlier one.
            /// </summary>
            public bool Cancel { get; set; }
        }

        /// <summary>
        /// Raised only when a selection is applied with triggerEvent true: a user click that was
        /// not cancelled, or SetSelectedMaBG called with triggerEvent true.
        /// </summary>
        public class BangGiaChangedEventArgs : EventArgs
        {
            public string MaBG { get; set; }
            public string TenBG { get; set; }
            public LoaiBangGia LoaiBG { get; set; }
            public DataRow Row { get; set; }
        }

        // ========= EVENTS =========

        public event EventHandler<BangGiaChangingEventArgs> BangGiaChanging;
        public event EventHandler<BangGiaChangedEventArgs> BangGiaChanged;

        /// <summary>
        /// The control adds nothing itself; the host reacts to this event.
        /// </summary>
        public event EventHandler AddRequested;
        /// <summary>
        /// Raised before the control reloads its own list, so handlers run while the old rows are
        /// still shown.
        /// </summary>
        public event EventHandler RefreshRequested;

        // ========= STATE =========

        public string SelectedMaBG { get; private set; } = string.Empty;
        /// <summary>
        /// Updated only when the selected code matches a rendered button; otherwise the previous
        /// type is kept.
        /// </summary>
        public LoaiBangGia SelectedLoaiBG { get; private set; } = LoaiBangGia.BanLe;
        public bool IsCollapsed { get; private set; } = false;

        // Khi false: tắt khả năng chọn bảng giá
        public bool AllowSelection { get; set; } = true;

        /// <summary>
        /// The last table loaded by LoadDataAsync; search re-renders from it without a repository
        /// call. It is null until the first load finishes.
        /// </summary>
        private DataTable dtCache;
        /// <summary>
        /// Both lists own the dynamically created controls so they can be disposed on rebuild and
        /// resized by LayoutCards. listButtons follows display order, so index 0 is the first
        /// button of the first non-empty group.
        /// </summary>
        private readonly List<ModernListButton> listButtons = new List<ModernListButton>();
        private readonly List<Label> groupHeaders = new List<Label>();

        /// <summary>
        /// Width to restore on expand; SetCollapsed saves it only while the control is wider than
        /// 50.
        /// </summary>
        private int expandedWidth = 230;
        /// <summary>
        /// Bumped by each LoadDataAsync call so that a result arriving after a newer call has
        /// started is discarded.
        /// </summary>
        private int loadVersion;

        // ========= CONTROLS =========

        private System.ComponentModel.IContainer components = null;
        private CustomFlowLayoutPanel flpTop;
        private SydaraLabel lblTitle;
        private NormalButton btnThem;
        private NormalButton btnRefresh;
        private NormalButton btnThuGon;
        private ModernSearchBox txtTimBG;
        private Toggle togFilterSuDung;
        private CustomFlowLayoutPanel flpList;
        private NormalButton btnMoRong;
        private ToolTip toolTip;

        public BangGiaSidebar()
        {
            InitializeComponent();
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            this.txtTimBG.TextChangedEvent += (s, e) => FilterList(this.txtTimBG.Text);
        }

        // ========= HANDLERS =========

        private void btnThem_Click(object sender, EventArgs e)
        {
            if (!AllowSelection)
                return;
            AddRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Passes SelectedMaBG so the current selection is highlighted again after the reload; load
        /// errors are caught inside LoadDataAsync.
        /// </summary>
        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            if (!AllowSelection)
                return;
            RefreshRequested?.Invoke(this, EventArgs.Empty);
            await LoadDataAsync(SelectedMaBG);
        }

        private void btnThuGon_Click(object sender, EventArgs e)
        {
            SetCollapsed(true);
        }

        private void btnMoRong_Click(object sender, EventArgs e)
        {
            SetCollapsed(false);
        }

        private async void togFilterSuDung_CheckedChanged(object sender, EventArgs e)
        {
            if (!AllowSelection)
            {
                // With selection disabled, the handler is detached, Checked is flipped back to
                // undo the user's change, and the handler is reattached, so the revert does not
                // re-enter this method.
                togFilterSuDung.CheckedChanged -= togFilterSuDung_CheckedChanged;
                togFilterSuDung.Checked = !togFilterSuDung.Checked;
                togFilterSuDung.CheckedChanged += togFilterSuDung_CheckedChanged;
                return;
            }
            UpdateFilterToggleStyle();
            await LoadDataAsync(SelectedMaBG);
        }

        /// <summary>
        /// Sets the toggle with its handler detached, so exactly one load happens here, and it
        /// loads even when the value is unchanged. Nothing happens while AllowSelection is false.
        /// </summary>
        public async Task SetSuDungFilterAsync(bool suDung)
        {
            if (!AllowSelection)
                return;
            if (togFilterSuDung == null)
                return;

            if (togFilterSuDung.Checked != suDung)
            {
                togFilterSuDung.CheckedChanged -= togFilterSuDung_CheckedChanged;
                togFilterSuDung.Checked = suDung;
                togFilterSuDung.CheckedChanged += togFilterSuDung_CheckedChanged;
                UpdateFilterToggleStyle();
            }

            await LoadDataAsync(SelectedMaBG);
        }

        private void UpdateFilterToggleStyle()
        {
            if (togFilterSuDung == null)
                return;

            // Checked true means only tables in use are listed; the text and tooltip state the
            // current filter.
            bool supportBangGia = togFilterSuDung.Checked;
            togFilterSuDung.Text = supportBangGia ? "Sử dụng" : "Ko dùng";
            toolTip?.SetToolTip(
                togFilterSuDung,
                supportBangGia
                    ? "Đang lọc: Bảng giá sử dụng. Gạt để xem bảng giá không dùng."
                    : "Đang lọc: Bảng giá không dùng. Gạt để xem bảng giá sử dụng.");
        }

        private void flpTop_Resize(object sender, EventArgs e)
        {
            LayoutHeaderControls();
        }

        private void LayoutHeaderControls()
        {
            if (flpTop.IsDisposed)
                return;

            // Example: flpTop 240 wide with horizontal padding 6+6 gives clientW 228, so the title
            // is max(60, 228-84-4)=140, the search box 228 and the toggle 224.
            int clientW = flpTop.ClientSize.Width - flpTop.Padding.Horizontal;
            if (clientW <= 0)
                return;

            const int iconButtonsTotalWidth = 26 + 26 + 26 + 6; // btnThem + btnRefresh + btnThuGon + 6px margins
            lblTitle.Width = Math.Max(60, clientW - iconButtonsTotalWidth - 4);
            txtTimBG.Width = clientW;
            togFilterSuDung.Width = clientW - 4;
        }

        private void flpList_Resize(object sender, EventArgs e)
        {
            LayoutCards();
        }

        // ========= PUBLIC METHODS =========

        public void SetCollapsed(bool collapsed)
        {
            IsCollapsed = collapsed;

            if (collapsed)
            {
                // Skipping widths of 50 or less keeps a second collapse from saving the collapsed
                // width of 36 as the expanded width.
                if (this.Width > 50)
                    expandedWidth = this.Width;
                this.flpTop.Visible = false;
                this.flpList.Visible = false;
                this.btnMoRong.Visible = true;
                this.Width = 36;
            }
            else
            {
                this.btnMoRong.Visible = false;
                this.flpTop.Visible = true;
                this.flpList.Visible = true;
                this.Width = expandedWidth > 50 ? expandedWidth : 230;

                // Lays the children out again once they are visible, so their widths follow the
                // restored width.
                LayoutHeaderControls();
                LayoutCards();
            }
        }

        /// <summary>
        /// Reads the toggle on the UI thread before Task.Run, because the repository call runs on
        /// the thread pool. Errors are logged and swallowed, so the list keeps its earlier content.
        /// </summary>
        public async Task LoadDataAsync(string selectMaBG = "")
        {
            int version = ++loadVersion;
            try
            {
                bool suDung = this.togFilterSuDung.Checked;
                DataTable dt = await Task.Run(() => BangGiaRepository.LoadAllBangGia(suDung));
                // Example: two quick refreshes get versions 3 and 4; if version 3 finishes last,
                // it sees loadVersion 4 and returns without rendering.
                if (version != loadVersion || this.IsDisposed)
                    return;

                dtCache = dt;
                RenderGroupedList(dtCache, this.txtTimBG.Text);

                // An explicit code re-applies the highlight without raising events. If no code is
                // given and nothing is selected yet, the first button is chosen silently, with no
                // BangGiaChanged. A code absent from the new list is still stored, but no button
                // is highlighted and SelectedLoaiBG keeps its old value.
                if (!string.IsNullOrEmpty(selectMaBG))
                {
                    SetSelectedInternal(selectMaBG, triggerEvent: false);
                }
                else if (string.IsNullOrEmpty(SelectedMaBG) && listButtons.Count > 0)
                {
                    DataRow firstRow = listButtons[0].Tag as DataRow;
                    if (firstRow != null)
                        SetSelectedInternal(Convert.ToString(firstRow["MaBG"]), triggerEvent: false);
                }
            }
            catch (Exception ex)
            {
                log.Error("BangGiaSidebar LoadDataAsync: {0}", ex);
            }
        }

        /// <summary>
        /// Skips the equality check, AllowSelection and BangGiaChanging; with triggerEvent true it
        /// raises BangGiaChanged even when the code is unchanged.
        /// </summary>
        public void SetSelectedMaBG(string maBG, bool triggerEvent = false)
        {
            SetSelectedInternal(maBG, triggerEvent);
        }

        /// <summary>Chọn bảng giá theo mã. userInitiated=false khi chọn từ chương trình.</summary>
        public void SelectMaBG(string maBG, bool userInitiated = true)
        {
            // Comparison ignores case; reselecting the current code raises no events.
            if (string.Equals(maBG, SelectedMaBG, StringComparison.OrdinalIgnoreCase))
                return;

            // A program-initiated call ignores AllowSelection, skips BangGiaChanging, and passes
            // false as triggerEvent, so no BangGiaChanged is raised either.
            if (!AllowSelection && userInitiated)
                return;

            var btn = listButtons.FirstOrDefault(b =>
                b.Tag is DataRow row &&
                string.Equals(Convert.ToString(row["MaBG"]), maBG, StringComparison.OrdinalIgnoreCase));
            // Codes hidden by the search text or the toggle have no button, so they cannot be
            // selected here.
            if (btn == null)
                return;

            if (userInitiated)
            {
                var row = btn.Tag as DataRow;
                var loai = (LoaiBangGia)Convert.ToInt32(row["LoaiBG"]);

                var args = new BangGiaChangingEventArgs
                {
                    OldMaBG = SelectedMaBG,
                    NewMaBG = maBG,
                    NewLoaiBG = loai
                };
                BangGiaChanging?.Invoke(this, args);
                if (args.Cancel)
                    return;
            }

            SetSelectedInternal(maBG, userInitiated);
        }

        // ========= Core selection logic =========

        private void SetSelectedInternal(string maBG, bool triggerEvent)
        {
            SelectedMaBG = maBG ?? string.Empty;

            ModernListButton selectedBtn = null;
            // Clears every other button's highlight. If two rows differ only by case, both are
            // highlighted and the later one supplies LoaiBG.
            foreach (var btn in listButtons)
            {
                var row = btn.Tag as DataRow;
                string curMa = row != null ? Convert.ToString(row["MaBG"]) : string.Empty;

                bool isSelected =
                    string.Equals(curMa, SelectedMaBG, StringComparison.OrdinalIgnoreCase);

                btn.IsSelected = isSelected;
                if (isSelected)
                    selectedBtn = btn;
            }

            if (selectedBtn != null)
            {
                var row = selectedBtn.Tag as DataRow;
                if (row != null)
                {
                    SelectedLoaiBG = (LoaiBangGia)Convert.ToInt32(row["LoaiBG"]);

                    if (triggerEvent)
                    {
                        BangGiaChanged?.Invoke(this, new BangGiaChangedEventArgs
                        {
                            MaBG = SelectedMaBG,
                            TenBG = Convert.ToString(row["TenBG_V"]),
                            LoaiBG = SelectedLoaiBG,
                            Row = row
                        });
                    }
                }
            }
        }

        // ========= FILTER / RENDER =========

        private void FilterList(string query)
        {
            // Before the first load finishes there is nothing to filter.
            if (dtCache == null)
                return;
            RenderGroupedList(dtCache, query);
        }

        /// <summary>
        /// Trims the text, passes it through StringUtils.RemoveVietnamese, then lowercases it.
        /// Whitespace-only input gives an empty string, so a blank search shows all rows.
        /// </summary>
        private static string Normalize(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;
            return StringUtils.RemoveVietnamese(text.Trim()).ToLowerInvariant();
        }

        /// <summary>
        /// The caller has already normalized the query; a row matches when its normalized code or
        /// name contains it as a substring.
        /// </summary>
        private static bool MatchesFilter(DataRow row, string query)
        {
            if (string.IsNullOrEmpty(query))
                return true;

            string maBG = Normalize(Convert.ToString(row["MaBG"]));
            string tenBG = Normalize(Convert.ToString(row["TenBG_V"]));
            return maBG.Contains(query) || tenBG.Contains(query);
        }

        private void RenderGroupedList(DataTable dt, string queryText)
        {
            flpList.SuspendLayout();
            try
            {
                // Old buttons and headers are disposed together with their fonts, since
                // AddGroupSection creates a new Font for each; tooltip entries are removed first.
                flpList.Controls.Clear();
                foreach (Control c in listButtons.Cast<Control>().Concat(groupHeaders))
                {
                    toolTip.SetToolTip(c, null);
                    Font f = c.Font;
                    c.Dispose();
                    f.Dispose();
                }
                listButtons.Clear();
                groupHeaders.Clear();

                // An empty table leaves the list empty, and the finally block still lays out and
                // resumes layout.
                if (dt == null || dt.Rows.Count == 0)
                    return;

                string q = Normalize(queryText);
                var visibleRows = dt.AsEnumerable().Where(r => MatchesFilter(r, q)).ToList();

                // Group order is fixed, with LoaiBG 1, 0, 2 and 4 in that order; rows with any
                // other LoaiBG are not shown. Example: visible rows with LoaiBG 1, 1, 0 produce
                // "BÁN LẺ (2)" and then "BÁN SỈ (1)".
                AddGroupSection("BÁN LẺ", visibleRows.Where(r => Convert.ToInt32(r["LoaiBG"]) == 1).ToList());
                AddGroupSection("BÁN SỈ", visibleRows.Where(r => Convert.ToInt32(r["LoaiBG"]) == 0).ToList());
                AddGroupSection("GIÁ MUA", visibleRows.Where(r => Convert.ToInt32(r["LoaiBG"]) == 2).ToList());
                AddGroupSection("VẬN CHUYỂN", visibleRows.Where(r => Convert.ToInt32(r["LoaiBG"]) == 4).ToList());
            }
            finally
            {
                LayoutCards();
                flpList.ResumeLayout(true);
            }
        }

        private void AddGroupSection(string title, List<DataRow> rows)
        {
            // Empty groups get no header. The first header has a top margin of 0 and later ones 8,
            // based on groupHeaders.Count.
            if (rows.Count == 0)
                return;

            var lblGroup = new Label
            {
                AutoSize = false,
                Text = $"{title} ({rows.Count})",
                Font = new Font("Segoe UI", 8.5f, FontStyle.Bold),
                ForeColor = Color.FromArgb(100, 116, 139),
                TextAlign = ContentAlignment.BottomLeft,
                Height = 24,
                Margin = new Padding(3, groupHeaders.Count == 0 ? 0 : 8, 3, 2)
            };
            flpList.Controls.Add(lblGroup);
            // Flow breaks put each header and button on its own line.
            flpList.SetFlowBreak(lblGroup, true);
            groupHeaders.Add(lblGroup);

            foreach (DataRow row in rows)
            {
                string maBG = Convert.ToString(row["MaBG"]);
                string tenBG = Convert.ToString(row["TenBG_V"]);
                // MaBGMacDinh equal to 1 takes the star icon ahead of the not-in-use icon. A
                // missing SuDung value counts as false.
                bool macDinh = Convert.ToInt32(row["MaBGMacDinh"]) == 1;
                bool suDung = CoreCols.GetBool("SuDung", row, false);

                var btn = new ModernListButton
                {
                    Name = "btnBG_" + maBG,
                    Text = string.IsNullOrWhiteSpace(tenBG) ? maBG : tenBG,
                    ShowChevron = false,
                    Borderless = true,
                    Cursor = Cursors.Hand,
                    Font = new Font("Segoe UI", 9.5f, FontStyle.Regular),
                    Height = 36,
                    Margin = new Padding(0, 0, 0, 2),
                    Tag = row
                };

                if (macDinh)
                {
                    btn.IconChar = FontAwesome.Sharp.IconChar.Star;
                    btn.IconColor = Color.FromArgb(245, 158, 11);
                }
                else if (!suDung)
                {
                    btn.IconChar = FontAwesome.Sharp.IconChar.Ban;
                    btn.IconColor = Color.FromArgb(203, 213, 225);
                    btn.ForeColor = Color.FromArgb(148, 163, 184);
                }
                else
                {
                    btn.IconChar = FontAwesome.Sharp.IconChar.Tag;
                    btn.IconColor = Color.FromArgb(148, 163, 184);
                }

                // Keeps the highlight across re-renders, such as a search that leaves the selected
                // row visible.
                btn.IsSelected = string.Equals(maBG, SelectedMaBG, StringComparison.OrdinalIgnoreCase);

                string tooltip = $"{tenBG}\nMã: {maBG}"
                    + (macDinh ? " (Mặc định)" : "")
                    + (!suDung ? " (Không sử dụng)" : "");
                toolTip.SetToolTip(btn, tooltip);

                btn.Click += BangGiaButton_Click;
                flpList.Controls.Add(btn);
                flpList.SetFlowBreak(btn, true);
                listButtons.Add(btn);
            }
        }

        /// <summary>
        /// Routes through SelectMaBG as a user action, so BangGiaChanging can still veto the click.
        /// </summary>
        private void BangGiaButton_Click(object sender, EventArgs e)
        {
            if (!AllowSelection)
                return;
            var btn = sender as ModernListButton;
            if (btn == null)
                return;

            var row = btn.Tag as DataRow;
            if (row == null)
                return;

            string maBG = Convert.ToString(row["MaBG"]);
            SelectMaBG(maBG, userInitiated: true);
        }

        private void LayoutCards()
        {
            if (flpList.IsDisposed)
                return;

            // Scroll bar width is subtracted whether or not a bar is shown. Example: flpList 240
            // wide, padding 4+4 and a 17-pixel bar give clientW 215, so headers and buttons get
            // 209.
            int clientW = flpList.ClientSize.Width
                         - flpList.Padding.Horizontal
                         - SystemInformation.VerticalScrollBarWidth;
            if (clientW <= 0)
                return;

            foreach (var lbl in groupHeaders)
                lbl.Width = clientW - 6;

            foreach (var btn in listButtons)
                btn.Width = clientW - 6;
        }

        // ========= DESIGNER =========

        protected override void Dispose(bool disposing)
        {
            // components owns toolTip, so disposing it releases the tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the header with the title, three 26-pixel icon buttons, the search box and the
        /// toggle, docked at the top, then the list filling the rest and the expand button hidden.
        /// Flow breaks after btnThuGon, txtTimBG and the toggle put each on its own row. The toggle
        /// starts Checked, so the first load lists tables in use.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.flpTop = new CustomFlowLayoutPanel();
            this.lblTitle = new SydaraLabel();
            this.btnThem = new NormalButton();
            this.btnRefresh = new NormalButton();
            this.btnThuGon = new NormalButton();
            this.txtTimBG = new ModernSearchBox();
            this.togFilterSuDung = new Toggle();
            this.flpList = new CustomFlowLayoutPanel();
            this.btnMoRong = new NormalButton();
            this.toolTip = new ToolTip(this.components);
            this.flpTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpTop
            // 
            this.flpTop.BackColor = Color.White;
            this.flpTop.Controls.Add(this.lblTitle);
            this.flpTop.Controls.Add(this.btnThem);
            this.flpTop.Controls.Add(this.btnRefresh);
            this.flpTop.Controls.Add(this.btnThuGon);
            this.flpTop.Controls.Add(this.txtTimBG);
            this.flpTop.Controls.Add(this.togFilterSuDung);
            this.flpTop.Dock = DockStyle.Top;
            this.flpTop.Location = new Point(0, 0);
            this.flpTop.Name = "flpTop";
            this.flpTop.Padding = new Padding(6, 4, 6, 2);
            this.flpTop.Size = new Size(240, 104);
            this.flpTop.TabIndex = 0;
            this.flpTop.Tag = "n";
            this.flpTop.Resize += new EventHandler(this.flpTop_Resize);
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = Color.Transparent;
            this.lblTitle.Font = new Font("Segoe UI", 10f, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblTitle.IconChar = FontAwesome.Sharp.IconChar.Tags;
            this.lblTitle.IconColor = Color.FromArgb(14, 165, 233);
            this.lblTitle.IconSize = 16;
            this.lblTitle.Location = new Point(6, 4);
            this.lblTitle.Margin = new Padding(0, 0, 2, 2);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(136, 30);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Tag = "n";
            this.lblTitle.Text = "BẢNG GIÁ";
            this.lblTitle.UseThemeColor = true;
            // 
            // btnThem
            // 
            this.btnThem.BackColor = Color.White;
            this.btnThem.BorderColor = Color.White;
            this.btnThem.BorderRadius = 6;
            this.btnThem.BorderSize = 0;
            this.btnThem.Cursor = Cursors.Hand;
            this.btnThem.FlatAppearance.BorderColor = Color.White;
            this.btnThem.FlatAppearance.BorderSize = 0;
            this.btnThem.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            this.btnThem.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            this.btnThem.FlatStyle = FlatStyle.Flat;
            this.btnThem.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnThem.ForeColor = Color.FromArgb(27, 33, 41);
            this.btnThem.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnThem.IconFont = IconFont.Auto;
            this.btnThem.IconSize = 16;
            this.btnThem.Kind = ButtonKind.Normal;
            this.btnThem.Location = new Point(145, 6);
            this.btnThem.Margin = new Padding(1, 2, 1, 2);
            this.btnThem.Name = "btnThem";
            this.btnThem.Padding = new Padding(10, 0, 10, 0);
            this.btnThem.Size = new Size(26, 26);
            this.btnThem.TabIndex = 1;
            this.btnThem.Tag = "n";
            this.btnThem.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnThem.UseVisualStyleBackColor = false;
            this.btnThem.Variant = ButtonVariant.Ghost;
            this.btnThem.Click += new EventHandler(this.btnThem_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.BackColor = Color.White;
            this.btnRefresh.BorderColor = Color.White;
            this.btnRefresh.BorderRadius = 6;
            this.btnRefresh.BorderSize = 0;
            this.btnRefresh.Cursor = Cursors.Hand;
            this.btnRefresh.FlatAppearance.BorderColor = Color.White;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            this.btnRefresh.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            this.btnRefresh.FlatStyle = FlatStyle.Flat;
            this.btnRefresh.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnRefresh.ForeColor = Color.FromArgb(27, 33, 41);
            this.btnRefresh.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            this.btnRefresh.IconFont = IconFont.Auto;
            this.btnRefresh.IconSize = 16;
            this.btnRefresh.Kind = ButtonKind.Normal;
            this.btnRefresh.Location = new Point(173, 6);
            this.btnRefresh.Margin = new Padding(1, 2, 1, 2);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new Padding(10, 0, 10, 0);
            this.btnRefresh.Size = new Size(26, 26);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Tag = "n";
            this.btnRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Variant = ButtonVariant.Ghost;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // btnThuGon
            // 
            this.btnThuGon.BackColor = Color.White;
            this.btnThuGon.BorderColor = Color.White;
            this.btnThuGon.BorderRadius = 6;
            this.btnThuGon.BorderSize = 0;
            this.btnThuGon.Cursor = Cursors.Hand;
            this.btnThuGon.FlatAppearance.BorderColor = Color.White;
            this.btnThuGon.FlatAppearance.BorderSize = 0;
            this.btnThuGon.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            this.btnThuGon.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            this.btnThuGon.FlatStyle = FlatStyle.Flat;
            this.flpTop.SetFlowBreak(this.btnThuGon, true);
            this.btnThuGon.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnThuGon.ForeColor = Color.FromArgb(27, 33, 41);
            this.btnThuGon.IconChar = FontAwesome.Sharp.IconChar.ChevronLeft;
            this.btnThuGon.IconFont = IconFont.Auto;
            this.btnThuGon.IconSize = 16;
            this.btnThuGon.Kind = ButtonKind.Normal;
            this.btnThuGon.Location = new Point(201, 6);
            this.btnThuGon.Margin = new Padding(1, 2, 1, 2);
            this.btnThuGon.Name = "btnThuGon";
            this.btnThuGon.Padding = new Padding(10, 0, 10, 0);
            this.btnThuGon.Size = new Size(26, 26);
            this.btnThuGon.TabIndex = 3;
            this.btnThuGon.Tag = "n";
            this.btnThuGon.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnThuGon.UseVisualStyleBackColor = false;
            this.btnThuGon.Variant = ButtonVariant.Ghost;
            this.btnThuGon.Click += new EventHandler(this.btnThuGon_Click);
            // 
            // txtTimBG
            // 
            this.txtTimBG.BackColor = Color.White;
            this.txtTimBG.BorderColor = Color.FromArgb(195, 202, 212);
            this.txtTimBG.BorderRadius = 7;
            this.txtTimBG.BorderThickness = 1f;
            this.flpTop.SetFlowBreak(this.txtTimBG, true);
            this.txtTimBG.FocusBorderColor = Color.Empty;
            this.txtTimBG.Location = new Point(6, 38);
            this.txtTimBG.Margin = new Padding(0, 2, 0, 2);
            this.txtTimBG.Name = "txtTimBG";
            this.txtTimBG.Padding = new Padding(12, 6, 30, 6);
            this.txtTimBG.PlaceholderText = "Tìm tên, mã bảng giá...";
            this.txtTimBG.Size = new Size(228, 32);
            this.txtTimBG.TabIndex = 4;
            this.txtTimBG.Tag = "n";
            // 
            // togFilterSuDung
            // 
            this.togFilterSuDung.aaLabel = "Sử dụng";
            this.togFilterSuDung.Checked = true;
            this.togFilterSuDung.CheckState = CheckState.Checked;
            this.togFilterSuDung.Cursor = Cursors.Hand;
            this.flpTop.SetFlowBreak(this.togFilterSuDung, true);
            this.togFilterSuDung.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.togFilterSuDung.Label = "Sử dụng";
            this.togFilterSuDung.Location = new Point(8, 74);
            this.togFilterSuDung.Margin = new Padding(2);
            this.togFilterSuDung.MinimumSize = new Size(40, 22);
            this.togFilterSuDung.Name = "togFilterSuDung";
            this.togFilterSuDung.OffBackColor = Color.FromArgb(203, 213, 225);
            this.togFilterSuDung.OffToggleColor = Color.White;
            this.togFilterSuDung.OnBackColor = Color.MediumSeaGreen;
            this.togFilterSuDung.OnToggleColor = Color.White;
            this.togFilterSuDung.Padding = new Padding(4, 0, 4, 0);
            this.togFilterSuDung.Size = new Size(110, 24);
            this.togFilterSuDung.TabIndex = 5;
            this.togFilterSuDung.Tag = "n";
            this.togFilterSuDung.Text = "Sử dụng";
            this.togFilterSuDung.ToggleHeight = 18;
            this.togFilterSuDung.ToggleWidth = 34;
            this.togFilterSuDung.UseThemeColor = true;
            this.togFilterSuDung.UseVisualStyleBackColor = false;
            this.togFilterSuDung.CheckedChanged += new EventHandler(this.togFilterSuDung_CheckedChanged);
            // 
            // flpList
            // 
            this.flpList.AutoScroll = true;
            this.flpList.BackColor = Color.White;
            this.flpList.Dock = DockStyle.Fill;
            this.flpList.Location = new Point(0, 104);
            this.flpList.Name = "flpList";
            this.flpList.Padding = new Padding(4, 2, 4, 4);
            this.flpList.Size = new Size(240, 496);
            this.flpList.TabIndex = 1;
            this.flpList.Tag = "n";
            this.flpList.Resize += new EventHandler(this.flpList_Resize);
            // 
            // btnMoRong
            // 
            this.btnMoRong.BackColor = Color.White;
            this.btnMoRong.BorderColor = Color.White;
            this.btnMoRong.BorderRadius = 6;
            this.btnMoRong.BorderSize = 0;
            this.btnMoRong.Cursor = Cursors.Hand;
            this.btnMoRong.Dock = DockStyle.Fill;
            this.btnMoRong.FlatAppearance.BorderColor = Color.White;
            this.btnMoRong.FlatAppearance.BorderSize = 0;
            this.btnMoRong.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            this.btnMoRong.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            this.btnMoRong.FlatStyle = FlatStyle.Flat;
            this.btnMoRong.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.btnMoRong.ForeColor = Color.FromArgb(27, 33, 41);
            this.btnMoRong.IconChar = FontAwesome.Sharp.IconChar.Tags;
            this.btnMoRong.IconFont = IconFont.Auto;
            this.btnMoRong.IconSize = 16;
            this.btnMoRong.Kind = ButtonKind.Normal;
            this.btnMoRong.Location = new Point(0, 0);
            this.btnMoRong.Name = "btnMoRong";
            this.btnMoRong.Padding = new Padding(10, 0, 10, 0);
            this.btnMoRong.Size = new Size(240, 600);
            this.btnMoRong.TabIndex = 2;
            this.btnMoRong.Tag = "n";
            this.btnMoRong.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnMoRong.UseVisualStyleBackColor = false;
            this.btnMoRong.Variant = ButtonVariant.Ghost;
            this.btnMoRong.Visible = false;
            this.btnMoRong.Click += new EventHandler(this.btnMoRong_Click);
            // 
            // BangGiaSidebar
            // 
            this.AutoScaleDimensions = new SizeF(7f, 15f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.flpList);
            this.Controls.Add(this.flpTop);
            this.Controls.Add(this.btnMoRong);
            this.Font = new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = "BangGiaSidebar";
            this.Size = new Size(240, 600);
            this.Tag = "n";
            this.flpTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows the vouchers linked to one code, with one tab and one grid for each RefItem of a RefInfo.
 * Start fills the header and builds the tabs, optionally seeds the first tab from a preloaded
 * table, and then loads the selected tab. Each tab loads lazily on a background task when it is
 * selected, and the result is cached under the tab's Title, or its GridViewName when Title is
 * null. A per-tab sequence number drops results from loads that a newer load or a new Start has
 * superseded. Opening, refreshing and closing come from the buttons, from keys caught at form
 * level because the designer sets KeyPreview, and from the grids' own double-click and key
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using static PrineVo.Views;
using MetroFramework.Controls;
using NLog;

namespace TalriRo.DataFuncs
{
    /// <summary>
    /// Cửa sổ tra cứu chứng từ liên quan dạng Tab
    /// </summary>
    public partial class FormRef : SydaraForm
    {
        /// <summary>
        /// Static logger, written to only when a tab's data query fails.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Set by Start and read only while Start builds the header and tabs; later handlers get
        /// each RefItem back from the tab page's Tag.
        /// </summary>
        private RefInfo _refInfo;
        /// <summary>
        /// Keys compare case-insensitively, so two items whose titles differ only by case share one
        /// cache entry.
        /// </summary>
        private readonly Dictionary<string, DataTable> _cachedTables = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// A tab is served from cache only when its key is in this set and also in the cache, and a
        /// forced refresh skips both checks.
        /// </summary>
        private readonly HashSet<string> _loadedTabs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds the latest load number for each tab key; a finished load keeps its result only if
        /// its number still matches.
        /// </summary>
        private readonly Dictionary<string, int> _loadSequences = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Stays true until the first load after Start begins; only that load may auto-open a
        /// single-row result.
        /// </summary>
        private bool _isFirstLoad = true;

        /// <summary>
        /// Passed to every OnGetData call as the query argument.
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// This hides the inherited control Name, which is why the designer sets base.Name; its
        /// value is preferred over Code for display but is never queried.
        /// </summary>
        public string Name { get; set; }
        public string PartnerName { get; set; }

        public FormRef()
        {
            InitializeComponent();
            // Wired after InitializeComponent because the handlers use the designer's buttons.
            WireEvents();
        }

        private void WireEvents()
        {
            btnOpen.Click += (s, e) => OpenSelectedVoucher();
            btnRefresh.Click += (s, e) => RefreshActiveTab();
            btnClose.Click += (s, e) => Close();
            this.KeyDown += FormRef_KeyDown;
        }

        private void FormRef_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets these keys reach the form before the focused control does.
            if (e.KeyCode == Keys.Escape)
            {
                Close();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.F5)
            {
                RefreshActiveTab();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                var g = GetActiveGrid();
                // Enter opens a voucher only while the grid has focus, so Enter on a button still
                // does that button's own action.
                if (g != null && g.ContainsFocus)
                {
                    OpenSelectedVoucher();
                    e.Handled = true;
                }
            }
        }

        public void Start(IGridData g, RefInfo refInfo)
        {
            Start(g, refInfo, null);
        }

        public void Start(IGridData g, RefInfo refInfo, DataTable preloadedFirstTab)
        {
            // A null or empty RefInfo is replaced by the default link set, so at least its items
            // become tabs.
            if (refInfo == null || refInfo.RefItems == null || refInfo.RefItems.Count == 0)
            {
                refInfo = RefDataService.DefaultLinkChungTuInfo();
            }
            _refInfo = refInfo;

            // Start can run again on the same form, so cached data and the first-load flag are
            // reset, and load numbers are advanced so results of earlier loads are dropped.
            _cachedTables.Clear();
            _loadedTabs.Clear();
            foreach (var seqKey in _loadSequences.Keys.ToList())
            {
                _loadSequences[seqKey]++;
            }
            _isFirstLoad = true;

            // Layout is suspended while the tabs are rebuilt, and the finally block resumes it
            // even if AddGrid throws.
            SuspendLayout();
            TCMain.SuspendLayout();
            try
            {
                // 1. Cập nhật thông tin Header
                string title = _refInfo.OnTitle?.Invoke(g);
                if (string.IsNullOrEmpty(title))
                    title = "Truy vấn chứng từ";

                string voucherCode = !string.IsNullOrEmpty(Name) ? Name : Code;
                // Avoids repeating the code in the caption: title "Links" with code "A01" gives
                // "Links - A01", while title "Links A01" stays as it is.
                if (!string.IsNullOrEmpty(voucherCode) && !title.Contains(voucherCode))
                {
                    this.Text = $"{title} - {voucherCode}";
                }
                else
                {
                    this.Text = title;
                }

                // Tiêu đề nhãn trên header
                lblVoucherInfo.Text = !string.IsNullOrEmpty(voucherCode) ? $"Mã chứng từ: {voucherCode}" : title;

                if (!string.IsNullOrEmpty(PartnerName))
                {
                    lblPartnerInfo.Text = $"|  Đối tượng: {PartnerName}";
                    // The voucher label auto-sizes, so the partner label is placed 12 px past its
                    // right edge after its text is set.
                    lblPartnerInfo.Left = lblVoucherInfo.Right + 12;
                }
                else
                {
                    lblPartnerInfo.Text = string.Empty;
                }

                // 2. Khởi tạo Tab pages
                TCMain.SelectedIndexChanged -= TCMain_SelectedIndexChanged;
                // The change handler is already detached here, so removing the old pages starts no
                // load against a half-built tab set.
                TCMain.TabPages.Clear();

                foreach (var item in _refInfo.RefItems.Values)
                {
                    // Tabs follow the enumeration order of RefItems.Values, so the first tab is
                    // the first item enumerated.
                    this.AddGrid(item);
                }
            }
            finally
            {
                TCMain.ResumeLayout();
                ResumeLayout(false);
                PerformLayout();
            }

            // A preloaded table is placed in the cache for the first tab, so the load below binds
            // it without a query; clearing the first-load flag means a preloaded single row never
            // auto-opens.
            if (preloadedFirstTab != null && TCMain.TabPages.Count > 0 && TCMain.TabPages[0].Tag is RefItem firstRefItem)
            {
                string tabKey = firstRefItem.Title ?? firstRefItem.GridViewName;
                _cachedTables[tabKey] = preloadedFirstTab;
                _loadedTabs.Add(tabKey);
                _isFirstLoad = false;
            }

            TCMain.SelectedIndexChanged += TCMain_SelectedIndexChanged; // Subscribe after Clear() so that TabPages.Clear() does not trigger it

            if (TCMain.TabPages.Count > 0)
            {
                // The explicit load call below covers the case where this assignment raises no
                // change event because the index is already 0.
                TCMain.SelectedIndex = 0;
            }

            LoadDataForActiveTabAsync();
        }

        private void TCMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadDataForActiveTabAsync();
        }

        /// <summary>
        /// This is async void, so callers do not wait; query failures are caught and logged here
        /// instead of being thrown.
        /// </summary>
        private async void LoadDataForActiveTabAsync(bool forceRefresh = false)
        {
            var tabPage = TCMain.SelectedTab;
            if (tabPage == null) return;

            var refItem = tabPage.Tag as RefItem;
            if (refItem == null) return;
            
            var g = tabPage.Controls.OfType<FlatGrid>().FirstOrDefault();
            if (g == null) return;

            // This key must match the key Start uses when it seeds the preloaded table.
            string tabKey = refItem.Title ?? refItem.GridViewName;

            // Lazy-loading: Kiểm tra cache trước
            if (!forceRefresh && _loadedTabs.Contains(tabKey) && _cachedTables.TryGetValue(tabKey, out var cachedDt))
            {
                BindGridData(tabPage, g, refItem, cachedDt);
                return;
            }

            // Hiển thị trạng thái đang tải
            lblCountSummary.Text = $"Đang tải dữ liệu mục '{refItem.Title}'...";
            btnRefresh.Enabled = false;

            // Tăng mã tuần tự tokenID để hủy bỏ kết quả truy vấn lỗi thời (Stale result rejection)
            int token = _loadSequences.TryGetValue(tabKey, out int seq) ? seq + 1 : 1;
            _loadSequences[tabKey] = token;

            // Code is copied on the UI thread so that the background query uses the value it had
            // when the load started.
            string queryCode = Code;
            bool isFirstLoad = _isFirstLoad;
            // Cleared before the await, so a failed or discarded first load still uses up the
            // auto-open chance.
            _isFirstLoad = false;

            try
            {
                DataTable dt;
                // OnGetData runs on the thread pool; a missing delegate or a null result becomes
                // an empty table.
                try
                {
                    // Thực thi truy vấn chạy nền qua Task.Run (Non-blocking UI)
                    dt = await Task.Run(() => refItem.OnGetData?.Invoke(queryCode) ?? new DataTable());
                }
                catch (System.Exception ex)
                {
                    log.Error("Lỗi nạp dữ liệu FormRef [{0}]: {1}", refItem.GridViewName, ex);
                    // The error is always logged, but the message box appears only if the form is
                    // open and the tab is still selected; the cache is not touched, so selecting
                    // the tab again retries.
                    if (!this.IsDisposed && TCMain.SelectedTab == tabPage)
                    {
                        lblCountSummary.Text = $"Lỗi tải dữ liệu mục '{refItem.Title}'.";
                        Msg.Error(ex.Message);
                    }
                    return;
                }

                // Kiểm tra kết quả có phải token cuối cùng hay không
                if (this.IsDisposed || _loadSequences[tabKey] != token) return;

                // Lưu cache và ghi nhận trạng thái đã tải
                _cachedTables[tabKey] = dt;
                _loadedTabs.Add(tabKey);

                // Nếu vẫn đang được chọn thì cập nhật trực tiếp, ngược lại lưu cache và chờ tab kích hoạt
                if (TCMain.SelectedTab != tabPage)
                {
                    // For a tab that is not selected, only the count in its title changes; the
                    // grid is bound from cache when the tab is selected.
                    tabPage.Text = string.Format("{0} ({1})", refItem.Title, dt?.Rows.Count ?? 0);
                    return;
                }

                BindGridData(tabPage, g, refItem, dt);

                // Tự động mở nếu chỉ có 1 bản ghi duy nhất
                if (isFirstLoad && dt != null && dt.Rows.Count == 1 && refItem.AutoOpenSingle)
                {
                    // The ID is read from the grid's ID1 column after binding; an empty value
                    // skips auto-open.
                    string id1 = g.colListAll("ID1", ";", false);
                    if (!string.IsNullOrEmpty(id1))
                    {
                        if (refItem.OnClickRow != null)
                        {
                            refItem.OnClickRow.Invoke(id1, g);
                        }
                        else
                        {
                            // With no OnClickRow, the voucher opens by the item's LoaiCT type;
                            // nothing opens if ViewProvider.Instance is null.
                            ViewProvider.Instance?.ShowChungTu(refItem.LoaiCT.ToString(), id1);
                        }

                        // Nếu chỉ duy nhất 1 tab chứa bản ghi duy nhất thì tự động đóng cửa sổ sau khoảnh khắc mở
                        if (TCMain.TabPages.Count == 1 && !this.IsDisposed && this.IsHandleCreated)
                        {
                            // Closing is posted, so it runs after this handler and the open call
                            // have returned; it happens only when this is the only tab.
                            this.BeginInvoke((MethodInvoker)delegate
                            {
                                if (!this.IsDisposed)
                                {
                                    this.Close();
                                }
                            });
                        }
                    }
                }
            }
            finally
            {
                // Runs on the success, failure and discarded-result paths alike, so Refresh is not
                // left disabled.
                if (!this.IsDisposed)
                {
                    btnRefresh.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Redraw is off while the grid is bound and formatted, and the finally block turns it back
        /// on even if formatting throws.
        /// </summary>
        private void BindGridData(TabPage tabPage, FlatGrid g, RefItem refItem, DataTable dt)
        {
            // Nạp DataSource và định dạng cột lưới
            g.Redraw = false;
            try
            {
                g.DataSource = dt;
                // Column formatting is looked up by the item's GridViewName.
                g.SetFormatGrid(refItem.GridViewName, 0);
            }
            finally
            {
                g.Redraw = true;
            }

            int count = dt != null ? dt.Rows.Count : 0;
            tabPage.Text = string.Format("{0} ({1})", refItem.Title, count);

            if (count > 0)
            {
                lblCountSummary.Text = $"Tìm thấy {count} chứng từ trong mục '{refItem.Title}'.";
            }
            else
            {
                lblCountSummary.Text = $"Không tìm thấy chứng từ liên quan nào trong mục '{refItem.Title}'.";
            }

            // Giữ đồng bộ giao diện (Bring to front và focus grid)
            g.BringToFront();
            // The grid takes focus so that Enter opens the selected row straight away.
            g.Focus();
        }

        private void RefreshActiveTab()
        {
            // Always queries again, replacing the cached table for the selected tab if the load is
            // not superseded.
            LoadDataForActiveTabAsync(forceRefresh: true);
        }

        private FlatGrid GetActiveGrid()
        {
            var tabPage = TCMain.SelectedTab;
            if (tabPage == null) return null;
            // Returns the first grid on the selected tab, or null when no tab is selected.
            return tabPage.Controls.OfType<FlatGrid>().FirstOrDefault();
        }

        private void OpenSelectedVoucher()
        {
            var tabPage = TCMain.SelectedTab;
            if (tabPage == null) return;

            var refItem = tabPage.Tag as RefItem;
            var g = GetActiveGrid();

            if (g == null || refItem == null) return;

            // Uses the selected row's ID1 property and falls back to reading the ID1 column.
            string id1 = g.ID1;
            if (string.IsNullOrEmpty(id1))
            {
                id1 = CoreCols.GetString("ID1", g);
            }

            if (string.IsNullOrEmpty(id1))
            {
                Msg.Info("Vui lòng chọn chứng từ cần mở.");
                return;
            }

            if (refItem.OnClickRow != null)
            {
                refItem.OnClickRow.Invoke(id1, g);
            }
            else
            {
                // The row's own Loai column wins, and an empty value or "None" falls back to the
                // item's LoaiCT.
                string loai = CoreCols.GetString("Loai", g);
                if (string.IsNullOrEmpty(loai) || loai == "None")
                    loai = refItem.LoaiCT.ToString();

                ViewProvider.Instance?.ShowChungTu(loai, id1);
            }
        }

        private void AddGrid(RefItem refItem)
        {
            // The RefItem is stored in Tag, and the load, bind and open paths all read it back
            // from there.
            MetroTabPage pageGrid = new MetroTabPage();
            pageGrid.Name = "tabPage_" + refItem.GridViewName;
            pageGrid.Text = refItem.Title;
            pageGrid.Tag = refItem;
            pageGrid.Padding = new Padding(2);

            FlatGrid grid = new FlatGrid();
            // Grids are read-only, so Enter and double-click are free to open vouchers.
            grid.AllowEditing = false;
            grid.Dock = DockStyle.Fill;
            grid.BackColor = Color.White;
            grid.Name = "grid_" + refItem.GridViewName;
            grid.Options.GridName = refItem.GridViewName; // C1FlexGrid format mapping key

            // Double-click and the grid's own Enter and F5 handling call the same methods as the
            // form-level keys.
            grid.DoubleClick += (s, e) => OpenSelectedVoucher();
            grid.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    OpenSelectedVoucher();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.F5)
                {
                    RefreshActiveTab();
                    e.Handled = true;
                }
            };

            pageGrid.Controls.Add(grid);
            // The new page goes in through TCMain.Controls and becomes a tab in the order items
            // are added.
            TCMain.Controls.Add(pageGrid);
        }

        /// <summary>
        /// Opens the RefInfo registered under key by Refs.Add; an unknown key gets the default
        /// link set, as a null RefInfo does.
        /// </summary>
        public void Start(IGridData g, string key)
        {
            // A null key is looked up as an empty string rather than passed as null, and a failed
            // lookup leaves refInfo null for Start's fallback.
            Refs.Registered.TryGetValue(key ?? "", out RefInfo refInfo);
            Start(g, refInfo);
        }
    }
}

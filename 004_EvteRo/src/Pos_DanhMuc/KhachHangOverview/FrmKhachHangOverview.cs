/*
 * Shows one customer's activity for a chosen date range. A header shows the customer's profile, an
 * overview tab holds metrics, a revenue chart and three grids, and seven document tabs fill their
 * grids the first time each one is selected. Changing the dates restarts a 400 ms timer. When it
 * ticks, every document tab is marked for reload and only the selected tab loads again. Overview
 * loads and document loads both run their repository call on a worker thread and use version
 * counters to drop any result that a newer request has replaced. Permission keys hide document
 * tabs, block the debt grid and filter rows out of recent transactions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Forms;
using PrineVo.Menus;
using static PrineVo.Views;
using EvteRo.CongNo.CongNoKhachHangOverview;
using C1.Win.C1FlexGrid;
using FontAwesome.Sharp;
using NLog;
using MetroFramework.Controls;

namespace EvteRo.Pos_DanhMuc.KhachHangOverview
{
    /// <summary>
    /// Needs a non-blank customer code at construction. Everything else is set up by the
    /// constructor and by the Shown handler.
    /// </summary>
    public class FrmKhachHangOverview
        : Form, IFormAddTap
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private readonly string maKh;
        private readonly KhachHangOverviewRepository repository =
            new KhachHangOverviewRepository();
        /// <summary>
        /// Holds tabs whose load has started or finished, so coming back to a tab does not query
        /// again. A tab is removed on failure, on a refresh of that tab and on a date reset.
        /// </summary>
        private readonly HashSet<TabPage> loadedDocumentTabs = new HashSet<TabPage>();
        /// <summary>
        /// Holds each tab's caption as designed. The row-count suffix is rebuilt from this text
        /// instead of being added onto a caption that already has a count.
        /// </summary>
        private readonly Dictionary<TabPage, string> tabBaseText =
            new Dictionary<TabPage, string>();
        /// <summary>
        /// Holds the version of the newest request started for each document tab.
        /// IsCurrentDocumentLoad compares against it to reject late results.
        /// </summary>
        private readonly Dictionary<TabPage, int> documentLoadVersions =
            new Dictionary<TabPage, int>();
        /// <summary>
        /// These three permissions are read once, when the form is built. FilterAccessible and
        /// ConfigureComponents use them, so a permission that changes while the form is open has no
        /// effect here.
        /// </summary>
        private readonly bool canViewHoaDon =
            ModuleRegistry.CanAccess("lblS206_BKHoaDonSi");
        private readonly bool canViewPhieuThu =
            ModuleRegistry.CanAccess("lblS105_BKPhieuThuTien");
        private readonly bool canViewPhieuChi =
            ModuleRegistry.CanAccess("lblS106_BKPhieuChiTien");
        /// <summary>
        /// Goes up by one for each overview load. Only the load whose number still equals this
        /// value may update labels, grids or the refresh button.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// One counter is shared by all document tabs, so every request gets a unique number even
        /// across tabs.
        /// </summary>
        private int documentLoadVersion;

        private System.ComponentModel.IContainer components = null;
        private Panel header;
        private Label lblCustomerName;
        private Label lblCustomerCode;
        private Label lblContact;
        private Label lblAddress;
        private Label lblGroup;
        private SydaraDateRangePickerEditor dtpNgay;
        private SydaraSearch txtSearch;
        private Timer reloadTimer;
        private IconButton btnRefresh;
        private Label lblStatus;
        private KhachHangOverviewScrollPanel scrollContent;
        private KhachHangMetricsControl metrics;
        private TableLayoutPanel mainLayout;
        private Panel leftColumn;
        private Panel rightColumn;
        private KhachHangRevenueChartControl revenueChart;
        private KhachHangOverviewGridControl topItems;
        private KhachHangOverviewGridControl debtDocuments;
        private KhachHangOverviewGridControl recentTransactions;
        private FlatTabControl tabControl;
        private TabPage tabTongQuan;
        private TabPage tabHoaDonBan;
        private TabPage tabPhieuXuat;
        private TabPage tabPhieuNhap;
        private TabPage tabHoaDonMua;
        private TabPage tabPhieuThu;
        private TabPage tabPhieuChi;
        private TabPage tabTraHang;
        private OverviewGridPanel panelHoaDonBan;
        private OverviewGridPanel panelPhieuXuat;
        private OverviewGridPanel panelPhieuNhap;
        private OverviewGridPanel panelHoaDonMua;
        private OverviewGridPanel panelPhieuThu;
        private OverviewGridPanel panelPhieuChi;
        private OverviewGridPanel panelTraHang;

        public FrmKhachHangOverview(string maKh)
        {
            // Null, empty or whitespace codes throw. Valid codes are trimmed, so " KH01 " is
            // stored and shown as "KH01".
            if (string.IsNullOrWhiteSpace(maKh))
                throw new ArgumentException(
                    "Chưa chọn khách hàng để xem tổng quan.", nameof(maKh));
            this.maKh = maKh.Trim();
            this.InitializeComponent();
            this.Text = "Tổng quan khách hàng - " + this.maKh;
            // Each change stops and restarts the timer. A run of edits less than 400 ms apart
            // therefore causes one reload, 400 ms after the last edit.
            this.dtpNgay.DateChanged += (_, __) =>
            {
                this.reloadTimer.Stop();
                this.reloadTimer.Start();
            };
            // Search text filters only the three overview grids. The document tabs have their own
            // search boxes inside their panels.
            this.txtSearch.OnRemoteSearch = this.ApplySearch;
            this.ConfigureComponents();
            // Must run after InitializeComponent, because it reads TabPages to capture captions
            // and wires up panels created there.
            this.ConfigureDocumentTabs();
        }

        private void ConfigureDocumentTabs()
        {
            // Captures every tab, the overview tab included. That lets ResetDocumentTabs restore
            // captions without special cases.
            foreach (TabPage page in this.tabControl.TabPages)
                this.tabBaseText[page] = page.Text;

            // Each document panel gets a grid layout name and a fallback document type. The
            // fallback is used when a double-clicked row has no LoaiCT value.
            ConfigureDocumentPanel(
                this.panelHoaDonBan,
                "S04F_BK_HoaDonBanSi.g",
                "HDBH");
            ConfigureDocumentPanel(
                this.panelPhieuXuat,
                "S01F_BK_PhieuXuatKho.g",
                "PXK");
            ConfigureDocumentPanel(
                this.panelPhieuNhap,
                "S01F_BK_PhieuNhapKho.g",
                "PNK");
            ConfigureDocumentPanel(
                this.panelHoaDonMua,
                "S03F_BK_HoaDonMuaHang.g",
                "HDMH");
            ConfigureDocumentPanel(
                this.panelPhieuThu,
                "S05F_BK_PhieuThuTien.g",
                "PT");
            ConfigureDocumentPanel(
                this.panelPhieuChi,
                "S05F_BK_PhieuChiTien.g",
                "PC");
            ConfigureDocumentPanel(
                this.panelTraHang,
                "S04F_BK_PhieuTraHangKH.g",
                "KHTraHang");

            // A tab whose permission key is denied is hidden. Because it can never be selected,
            // LoadSelectedDocumentTab never queries it.
            this.HideDeniedTab(
                this.tabHoaDonBan, "lblS206_BKHoaDonSi");
            this.HideDeniedTab(
                this.tabPhieuXuat, "lblS405_BKPhieuXuatKho");
            this.HideDeniedTab(
                this.tabPhieuNhap, "lblS404_BKPhieuNhapKho");
            this.HideDeniedTab(
                this.tabHoaDonMua, "lblS305_BKHoaDonMua");
            this.HideDeniedTab(
                this.tabPhieuThu, "lblS105_BKPhieuThuTien");
            this.HideDeniedTab(
                this.tabPhieuChi, "lblS106_BKPhieuChiTien");
            this.HideDeniedTab(
                this.tabTraHang, "lblS209_BKPhieuTraHang");

            // From here on, every selection change goes through the lazy load. Selecting the
            // overview tab does nothing, because it maps to index -1.
            this.tabControl.SelectedIndexChanged +=
                this.tabControl_SelectedIndexChanged;
        }

        private static void ConfigureDocumentPanel(
            OverviewGridPanel panel,
            string gridName,
            string defaultDocumentType)
        {
            // The layout is applied again after every bind, so columns from freshly bound data are
            // formatted too.
            panel.DataBound += (_, __) => panel.Grid.SetFormatGrid(gridName, 3);
            // A double-click opens the current row's document with the fallback type captured for
            // this panel.
            panel.Grid.DoubleClick += (_, __) =>
                OpenDocument(panel.Grid, defaultDocumentType);
        }

        private void HideDeniedTab(TabPage tab, string permissionKey)
        {
            if (!ModuleRegistry.CanAccess(permissionKey))
                this.tabControl.HideTab(tab);
        }

        private static void OpenDocument(FlatGrid grid, string defaultDocumentType)
        {
            // Row is negative when no row is current, and then the double-click is ignored.
            DataRow row = grid.Row >= 0 ? grid.GetDataRow(grid.Row) : null;
            if (row == null)
                return;
            string id = CoreCols.GetString("ID1", row);
            string loaiCt = CoreCols.GetString("LoaiCT", row);
            // Example: a double-clicked row in the receipts tab with an empty LoaiCT opens as
            // "PT". A row without ID1 opens nothing.
            if (string.IsNullOrEmpty(loaiCt))
                loaiCt = defaultDocumentType;
            if (!string.IsNullOrEmpty(id) &&
                !string.IsNullOrEmpty(loaiCt))
                ViewProvider.Instance?.ShowChungTu(loaiCt, id);
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.LoadSelectedDocumentTab();
        }

        /// <summary>
        /// Being async void, this catches its own exceptions, because nothing awaits it. Callers
        /// are tab selection, refresh and the reload timer.
        /// </summary>
        private async void LoadSelectedDocumentTab()
        {
            TabPage tab = this.tabControl.SelectedTab;
            int index = this.DocumentTabIndex(tab);
            // The overview tab and unknown tabs give -1. A tab that is already loaded or loading
            // is skipped.
            if (index < 0 || this.loadedDocumentTabs.Contains(tab))
                return;

            // The tab is marked before the await. A second selection event during the query then
            // sees it as loading and does not start a duplicate.
            this.loadedDocumentTabs.Add(tab);
            // Example: the tab's first request gets version 1, and a refresh during that load gets
            // 2. When request 1 finishes, the map holds 2, so its data is thrown away.
            int version = ++this.documentLoadVersion;
            this.documentLoadVersions[tab] = version;
            OverviewGridPanel panel = this.DocumentPanel(index);
            DateTime fromDate = this.dtpNgay.Start.Date;
            DateTime toDate = this.dtpNgay.End.Date;
            // The marks set above are undone here, so choosing the tab again after fixing the
            // dates tries the load again.
            if (fromDate > toDate)
            {
                this.loadedDocumentTabs.Remove(tab);
                this.documentLoadVersions.Remove(tab);
                Msg.Warning("Từ ngày không được lớn hơn đến ngày.");
                return;
            }

            try
            {
                DataTable data = await Task.Run(() =>
                    this.repository.LoadDocuments(
                        this.maKh, index, fromDate, toDate));
                // Drops the result if the form is closed, or if a refresh or date reset has since
                // cleared or replaced this tab's request.
                if (this.IsDisposed ||
                    !this.IsCurrentDocumentLoad(tab, version))
                    return;
                panel.Bind(data);
                // The caption becomes the stored caption plus a grouped row count, such as "Phiếu
                // thu (1,234)" under a culture that uses a comma as its group separator.
                tab.Text = tabBaseText[tab] + " (" +
                    data.Rows.Count.ToString("N0") + ")";
            }
            catch (Exception ex)
            {
                log.Error(
                    "Load customer document tab failed for {0}, tab {1}: {2}",
                    this.maKh, tab.Name, ex);
                // A failed request that has been replaced must not clear the marks of the newer
                // request that is still running.
                if (!this.IsCurrentDocumentLoad(tab, version))
                    return;
                // Clearing the marks lets the next selection or refresh try again. The warning is
                // skipped once the form is disposed.
                this.loadedDocumentTabs.Remove(tab);
                this.documentLoadVersions.Remove(tab);
                if (!this.IsDisposed)
                    Msg.Warning(
                        "Không thể tải dữ liệu chứng từ: " +
                        ex.Message);
            }
        }

        private bool IsCurrentDocumentLoad(TabPage tab, int version)
        {
            // Both checks are needed. A reset clears the set and the map, and a refresh removes
            // this tab from both before starting a new version.
            return this.loadedDocumentTabs.Contains(tab) &&
                this.documentLoadVersions.TryGetValue(
                    tab, out int currentVersion) &&
                currentVersion == version;
        }

        /// <summary>
        /// These indexes are passed to repository.LoadDocuments and also mapped back by
        /// DocumentPanel, so the three must keep the same order.
        /// </summary>
        private int DocumentTabIndex(TabPage tab)
        {
            if (tab == this.tabHoaDonBan)
                return 0;
            if (tab == this.tabPhieuXuat)
                return 1;
            if (tab == this.tabPhieuNhap)
                return 2;
            if (tab == this.tabHoaDonMua)
                return 3;
            if (tab == this.tabPhieuThu)
                return 4;
            if (tab == this.tabPhieuChi)
                return 5;
            if (tab == this.tabTraHang)
                return 6;
            return -1;
        }

        private OverviewGridPanel DocumentPanel(int index)
        {
            // The default case serves index 6. Callers pass only 0 to 6, because a negative index
            // returns earlier.
            switch (index)
            {
                case 0: return this.panelHoaDonBan;
                case 1: return this.panelPhieuXuat;
                case 2: return this.panelPhieuNhap;
                case 3: return this.panelHoaDonMua;
                case 4: return this.panelPhieuThu;
                case 5: return this.panelPhieuChi;
                default: return this.panelTraHang;
            }
        }

        private void ApplySearch(string text)
        {
            // Each grid applies the text to its own rows. Nothing is queried again.
            topItems.ApplySearch(text);
            debtDocuments.ApplySearch(text);
            recentTransactions.ApplySearch(text);
        }

        private void ConfigureComponents()
        {
            topItems.Configure(
                "TOP 5 MẶT HÀNG TIÊU THỤ",
                Color.FromArgb(22, 163, 74),
                new[]
                {
                    new GridColumn("MaHang", "Mã hàng", 70),
                    new GridColumn("TenHang", "Tên hàng hóa & quy cách", 170),
                    new GridColumn("DoanhSo", "Doanh số", 90, "N0", TextAlignEnum.RightCenter)
                });
            debtDocuments.Configure(
                "DANH SÁCH HÓA ĐƠN CÒN NỢ",
                Color.FromArgb(220, 38, 38),
                new[]
                {
                    new GridColumn("SoPhieuNhap", "Mã hóa đơn", 85),
                    new GridColumn("NgayLap", "Ngày phát sinh", 80, "dd/MM/yyyy"),
                    new GridColumn("DienGiai", "Diễn giải", 150),
                    new GridColumn("SoTienHD", "Số tiền HĐ", 85, "N0", TextAlignEnum.RightCenter),
                    new GridColumn("DaThanhToan", "Đã thu", 85, "N0", TextAlignEnum.RightCenter),
                    new GridColumn("ConLai", "Còn nợ", 85, "N0", TextAlignEnum.RightCenter)
                });
            recentTransactions.Configure(
                "GIAO DỊCH GẦN ĐÂY",
                FlatGlobalLayout.PrimaryColor,
                new[]
                {
                    new GridColumn("NgayLap", "Thời gian", 80, "dd/MM HH:mm"),
                    new GridColumn("ID2", "Số phiếu", 85),
                    new GridColumn("DienGiai", "Diễn giải", 140),
                    new GridColumn("SoTien", "Số tiền", 90, "N0", TextAlignEnum.RightCenter)
                });

            // A double-click on a top item opens that item. A double-click on a debt row or a
            // recent transaction opens its document.
            this.topItems.SetDrilldown(DrilldownItem);
            this.debtDocuments.SetDrilldown(
                DrilldownDocument);
            this.recentTransactions.SetDrilldown(
                DrilldownDocument);
            // Without invoice permission, the debt grid is put in its denied state. BindData still
            // hands it data.
            if (!this.canViewHoaDon)
                this.debtDocuments.SetAccessDenied();
        }

        private static void DrilldownItem(DataRow row)
        {
            // Codes are trimmed, and a blank code opens nothing.
            string maHang = KhachHangOverviewValue.Text(row, "MaHang").Trim();
            if (!string.IsNullOrEmpty(maHang))
                ViewProvider.Instance?.ShowGlobalEntity("HangHoa", maHang);
        }

        private static void DrilldownDocument(DataRow row)
        {
            string id = CoreCols.GetString("ID", row);
            string loaiCt = CoreCols.GetString("LoaiCT", row);
            // Rows with no ID fall back to ID1 and are treated as "HDBH" sales invoices, whatever
            // their LoaiCT says.
            if (string.IsNullOrEmpty(id))
            {
                id = CoreCols.GetString("ID1", row);
                loaiCt = "HDBH";
            }
            if (!string.IsNullOrEmpty(id) &&
                !string.IsNullOrEmpty(loaiCt))
                ViewProvider.Instance?.ShowChungTu(loaiCt, id);
        }

        private async void FrmKhachHangOverview_Shown(object sender, EventArgs e)
        {
            // The default range runs from six months before today to today, both as whole dates.
            this.dtpNgay.SetValue(DateTime.Today.AddMonths(-6));
            this.dtpNgay.SetEndValue(DateTime.Today);
            scrollContent.AutoScrollPosition = new Point(0, 0);
            this.ActiveControl = this.txtSearch;
            // The first load passes true, so the scroll position is reset after the data is bound.
            await this.LoadOverviewAsync(true);
        }

        private async void btnRefresh_Click(object sender, EventArgs e)
        {
            // On the overview tab, refresh reloads only the overview. The document tabs keep their
            // cached data.
            if (this.tabControl.SelectedTab == this.tabTongQuan)
            {
                await this.LoadOverviewAsync();
                return;
            }

            // On a document tab, refresh forgets that tab's state and restores its caption, so
            // LoadSelectedDocumentTab queries it again. Any load still running for it becomes
            // stale.
            TabPage selected = this.tabControl.SelectedTab;
            this.loadedDocumentTabs.Remove(selected);
            this.documentLoadVersions.Remove(selected);
            if (selected != null && this.tabBaseText.ContainsKey(selected))
                selected.Text = this.tabBaseText[selected];
            this.LoadSelectedDocumentTab();
        }

        private async void reloadTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes each restart of the timer produce exactly one tick.
            this.reloadTimer.Stop();
            // Every document tab is cleared because the date range changed. Tabs that are not
            // selected reload with the new range when next visited.
            this.ResetDocumentTabs();
            if (this.tabControl.SelectedTab == this.tabTongQuan)
                await this.LoadOverviewAsync();
            else
                this.LoadSelectedDocumentTab();
        }

        /// <summary>
        /// Emptying both collections makes IsCurrentDocumentLoad fail for any document load still
        /// running, so its data is discarded.
        /// </summary>
        private void ResetDocumentTabs()
        {
            this.loadedDocumentTabs.Clear();
            this.documentLoadVersions.Clear();
            foreach (KeyValuePair<TabPage, string> item in this.tabBaseText)
                item.Key.Text = item.Value;
        }

        private async Task LoadOverviewAsync(bool isInitial = false)
        {
            DateTime fromDate = this.dtpNgay.Start.Date;
            DateTime toDate = this.dtpNgay.End.Date;
            if (fromDate > toDate)
            {
                Msg.Warning("Từ ngày không được lớn hơn đến ngày.");
                return;
            }

            // The version is taken before the await. The result, the error handling and the button
            // re-enable all check that it is still current.
            int version = ++this.loadVersion;
            this.btnRefresh.Enabled = false;
            this.lblStatus.Text = "Đang tải dữ liệu tổng quan...";
            try
            {
                KhachHangOverviewData data =
                    await Task.Run(() => this.repository.Load(this.maKh, fromDate, toDate));
                // A newer load, or a closed form, makes this result obsolete.
                if (this.IsDisposed || version != this.loadVersion)
                    return;
                this.BindData(data);
                if (isInitial)
                {
                    // The scroll is set now and again through BeginInvoke. The queued call runs
                    // after the current message, once layout from the binding has finished.
                    scrollContent.AutoScrollPosition = new Point(0, 0);
                    this.BeginInvoke(new Action(() =>
                    {
                        if (!this.IsDisposed)
                            scrollContent.AutoScrollPosition = new Point(0, 0);
                    }));
                }
                this.lblStatus.Text = "Cập nhật lúc " +
                    DateTime.Now.ToString("HH:mm dd/MM/yyyy");
            }
            catch (Exception ex)
            {
                log.Error("Load customer overview failed for {0}: {1}", this.maKh, ex);
                // A stale failure is only logged. The status and warning belong to the newer load.
                if (this.IsDisposed || version != this.loadVersion)
                    return;
                this.lblStatus.Text = "Không thể tải dữ liệu.";
                Msg.Warning("Không thể tải tổng quan khách hàng: " + ex.Message);
            }
            finally
            {
                // Only the newest load turns the button back on, so an older load ending cannot
                // enable it while a newer one is still running.
                if (!this.IsDisposed && version == this.loadVersion)
                    this.btnRefresh.Enabled = true;
            }
        }

        private void BindData(KhachHangOverviewData data)
        {
            DataRow p = data.Profile;
            string name = KhachHangOverviewValue.Text(p, "TenKH_V");
            // If the profile has no name, the customer code is shown in its place.
            this.lblCustomerName.Text = string.IsNullOrEmpty(name) ? this.maKh : name;
            this.lblCustomerCode.Text = "Mã KH: " + this.maKh;
            this.lblContact.Text = JoinInfo(
                KhachHangOverviewValue.Text(p, "DienThoai"),
                KhachHangOverviewValue.Text(p, "Email"));
            this.lblAddress.Text = KhachHangOverviewValue.Text(p, "DiaChi");
            this.lblGroup.Text = "Nhóm: " + EmptyDash(KhachHangOverviewValue.Text(p, "TenNhomKH")) +
                "   ·   NV phụ trách: " + EmptyDash(KhachHangOverviewValue.Text(p, "TenNhanVien"));

            metrics.BindData(data);
            revenueChart.BindData(data.MonthlyRevenue, data.FromDate, data.ToDate);
            topItems.BindData(data.TopItems);
            // The debt grid shows only rows still owing. Recent transactions drop the kinds of
            // vouchers the user may not view.
            debtDocuments.BindData(FilterPositiveDebt(data.DebtDocuments));
            recentTransactions.BindData(
                FilterAccessible(data.RecentTransactions));
        }

        private DataTable FilterAccessible(DataTable source)
        {
            // Returns the table unchanged if it is null, has no LoaiCT column, or the user holds
            // all three permissions.
            if (source == null || !source.Columns.Contains("LoaiCT") ||
                (this.canViewHoaDon && this.canViewPhieuThu && this.canViewPhieuChi))
                return source;

            // Clone copies only the schema, and ImportRow adds each row that is allowed. Kinds
            // other than these three are always kept.
            DataTable result = source.Clone();
            foreach (DataRow row in source.Rows)
            {
                bool allowed;
                switch (CongNoLoaiCT.Classify(
                    CoreCols.GetString("LoaiCT", row), true))
                {
                    case CongNoVoucherKind.HoaDon:
                        allowed = this.canViewHoaDon;
                        break;
                    case CongNoVoucherKind.PhieuThu:
                        allowed = this.canViewPhieuThu;
                        break;
                    case CongNoVoucherKind.PhieuChi:
                        allowed = this.canViewPhieuChi;
                        break;
                    default:
                        allowed = true;
                        break;
                }
                if (allowed)
                    result.ImportRow(row);
            }
            return result;
        }

        private static DataTable FilterPositiveDebt(DataTable source)
        {
            // Only rows with ConLai greater than zero are kept. Example: 500,000 stays, while 0 or
            // -20,000 is removed.
            if (source == null || !source.Columns.Contains("ConLai"))
                return source;

            DataTable result = source.Clone();
            foreach (DataRow row in source.Rows)
            {
                if (KhachHangOverviewValue.Decimal(row, "ConLai") > 0m)
                    result.ImportRow(row);
            }
            return result;
        }

        /// <summary>
        /// Used for group and staff names, so an empty field shows as a dash instead of a gap.
        /// </summary>
        private static string EmptyDash(string value) =>
            string.IsNullOrWhiteSpace(value) ? "—" : value;

        private static string JoinInfo(string first, string second)
        {
            if (string.IsNullOrWhiteSpace(first)) return second;
            if (string.IsNullOrWhiteSpace(second)) return first;
            return first + "   ·   " + second;
        }

        protected override void Dispose(bool disposing)
        {
            // components owns reloadTimer, so disposing it also stops and releases the timer.
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docked controls are laid out in reverse order of adding. The header added last takes the
        /// top, and the tab control fills the rest. In the left column, the chart sits first, then
        /// the top-items grid, and the debt grid fills below. The metrics strip sits above
        /// mainLayout.
        /// </summary>
        private void InitializeComponent()
        {
            this.header = new Panel();
            this.lblCustomerName = new Label();
            this.lblCustomerCode = new Label();
            this.lblContact = new Label();
            this.lblAddress = new Label();
            this.lblGroup = new Label();
            this.components = new System.ComponentModel.Container();
            this.dtpNgay = new SydaraDateRangePickerEditor();
            this.txtSearch = new SydaraSearch();
            this.reloadTimer = new Timer(this.components);
            this.btnRefresh = new IconButton();
            this.lblStatus = new Label();
            this.scrollContent = new KhachHangOverviewScrollPanel();
            this.metrics = new KhachHangMetricsControl();
            this.mainLayout = new TableLayoutPanel();
            this.leftColumn = new Panel();
            this.rightColumn = new Panel();
            this.revenueChart = new KhachHangRevenueChartControl();
            this.topItems = new KhachHangOverviewGridControl();
            this.debtDocuments = new KhachHangOverviewGridControl();
            this.recentTransactions = new KhachHangOverviewGridControl();
            this.tabControl = new PrineVo.Controls.FlatTabControl();
            this.tabTongQuan = new TabPage();
            this.tabHoaDonBan = new TabPage();
            this.tabPhieuXuat = new TabPage();
            this.tabPhieuNhap = new TabPage();
            this.tabHoaDonMua = new TabPage();
            this.tabPhieuThu = new TabPage();
            this.tabPhieuChi = new TabPage();
            this.tabTraHang = new TabPage();
            this.panelHoaDonBan = new PrineVo.Controls.OverviewGridPanel();
            this.panelPhieuXuat = new PrineVo.Controls.OverviewGridPanel();
            this.panelPhieuNhap = new PrineVo.Controls.OverviewGridPanel();
            this.panelHoaDonMua = new PrineVo.Controls.OverviewGridPanel();
            this.panelPhieuThu = new PrineVo.Controls.OverviewGridPanel();
            this.panelPhieuChi = new PrineVo.Controls.OverviewGridPanel();
            this.panelTraHang = new PrineVo.Controls.OverviewGridPanel();
            this.header.SuspendLayout();
            this.scrollContent.SuspendLayout();
            this.mainLayout.SuspendLayout();
            this.leftColumn.SuspendLayout();
            this.rightColumn.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabTongQuan.SuspendLayout();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.Color.White;
            this.header.Controls.Add(this.lblCustomerName);
            this.header.Controls.Add(this.lblCustomerCode);
            this.header.Controls.Add(this.lblContact);
            this.header.Controls.Add(this.lblAddress);
            this.header.Controls.Add(this.lblGroup);
            this.header.Controls.Add(this.dtpNgay);
            this.header.Controls.Add(this.txtSearch);
            this.header.Controls.Add(this.btnRefresh);
            this.header.Controls.Add(this.lblStatus);
            this.header.Dock = DockStyle.Top;
            this.header.Location = new Point(0, 0);
            this.header.Name = "header";
            this.header.Padding = new Padding(18, 10, 18, 8);
            this.header.Size = new Size(1100, 126);
            this.header.TabIndex = 0;
            // 
            // lblCustomerName
            // 
            this.lblCustomerName.Font = new Font("Segoe UI", 17F, FontStyle.Bold);
            this.lblCustomerName.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblCustomerName.Location = new Point(18, 10);
            this.lblCustomerName.Size = new Size(500, 34);
            this.lblCustomerName.Text = "Khách hàng";
            // 
            // lblCustomerCode
            // 
            this.lblCustomerCode.AutoSize = true;
            this.lblCustomerCode.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.lblCustomerCode.ForeColor = FlatGlobalLayout.PrimaryColor;
            this.lblCustomerCode.Location = new Point(21, 48);
            this.lblCustomerCode.Text = "Mã KH:";
            // 
            // lblContact
            // 
            this.lblContact.AutoSize = true;
            this.lblContact.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblContact.Location = new Point(155, 49);
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblAddress.Location = new Point(21, 72);
            // 
            // lblGroup
            // 
            this.lblGroup.AutoSize = true;
            this.lblGroup.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblGroup.Location = new Point(21, 95);
            // 
            // dtpNgay
            // 
            this.dtpNgay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.dtpNgay.Label = "Chọn ngày";
            this.dtpNgay.Location = new Point(600, 14);
            this.dtpNgay.Name = "dtpNgay";
            this.dtpNgay.Size = new Size(360, 30);
            this.dtpNgay.TabIndex = 1;
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.txtSearch.Location = new Point(600, 52);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.PromptText = "Tìm mặt hàng, hóa đơn, giao dịch...";
            this.txtSearch.SearchDebounceMilliseconds = 300;
            this.txtSearch.Size = new Size(474, 30);
            this.txtSearch.TabIndex = 3;
            this.txtSearch.WaterMark = "Tìm mặt hàng, hóa đơn, giao dịch...";
            // 
            // reloadTimer
            // 
            this.reloadTimer.Interval = 400;
            this.reloadTimer.Tick += this.reloadTimer_Tick;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnRefresh.BackColor = FlatGlobalLayout.PrimaryColor;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatStyle = FlatStyle.Flat;
            this.btnRefresh.ForeColor = Color.White;
            this.btnRefresh.IconChar = IconChar.Rotate;
            this.btnRefresh.IconColor = Color.White;
            this.btnRefresh.IconFont = IconFont.Auto;
            this.btnRefresh.IconSize = 16;
            this.btnRefresh.Location = new Point(968, 14);
            this.btnRefresh.Size = new Size(106, 30);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "  Làm mới";
            this.btnRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += this.btnRefresh_Click;
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblStatus.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblStatus.Location = new Point(720, 92);
            this.lblStatus.Size = new Size(354, 20);
            this.lblStatus.TextAlign = ContentAlignment.MiddleRight;
            // 
            // scrollContent
            // 
            this.scrollContent.AutoScroll = true;
            this.scrollContent.BackColor = Color.FromArgb(245, 248, 253);
            this.scrollContent.Controls.Add(this.mainLayout);
            this.scrollContent.Controls.Add(this.metrics);
            this.scrollContent.Dock = DockStyle.Fill;
            this.scrollContent.Padding = new Padding(10);
            this.scrollContent.TabIndex = 1;
            // 
            // metrics
            // 
            this.metrics.Dock = DockStyle.Top;
            this.metrics.Height = 134;
            // 
            // mainLayout
            // 
            this.mainLayout.ColumnCount = 2;
            this.mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 67F));
            this.mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33F));
            this.mainLayout.Controls.Add(this.leftColumn, 0, 0);
            this.mainLayout.Controls.Add(this.rightColumn, 1, 0);
            this.mainLayout.Dock = DockStyle.Top;
            this.mainLayout.Height = 790;
            this.mainLayout.Padding = new Padding(0, 8, 0, 0);
            // 
            // leftColumn
            // 
            this.leftColumn.Controls.Add(this.debtDocuments);
            this.leftColumn.Controls.Add(this.topItems);
            this.leftColumn.Controls.Add(this.revenueChart);
            this.leftColumn.Dock = DockStyle.Fill;
            this.leftColumn.Padding = new Padding(8, 0, 4, 8);
            // 
            // revenueChart
            // 
            this.revenueChart.Dock = DockStyle.Top;
            this.revenueChart.Height = 255;
            // 
            // topItems
            // 
            this.topItems.Dock = DockStyle.Top;
            this.topItems.Height = 230;
            this.topItems.Margin = new Padding(0, 8, 0, 0);
            // 
            // debtDocuments
            // 
            this.debtDocuments.Dock = DockStyle.Fill;
            // 
            // rightColumn
            // 
            this.rightColumn.Controls.Add(this.recentTransactions);
            this.rightColumn.Dock = DockStyle.Fill;
            this.rightColumn.Padding = new Padding(4, 0, 8, 8);
            // 
            // recentTransactions
            // 
            this.recentTransactions.Dock = DockStyle.Fill;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabTongQuan);
            this.tabControl.Controls.Add(this.tabHoaDonBan);
            this.tabControl.Controls.Add(this.tabPhieuXuat);
            this.tabControl.Controls.Add(this.tabPhieuNhap);
            this.tabControl.Controls.Add(this.tabHoaDonMua);
            this.tabControl.Controls.Add(this.tabPhieuThu);
            this.tabControl.Controls.Add(this.tabPhieuChi);
            this.tabControl.Controls.Add(this.tabTraHang);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.TabIndex = 1;
            // 
            // tabTongQuan
            // 
            this.tabTongQuan.Controls.Add(this.scrollContent);
            this.tabTongQuan.Name = "tabTongQuan";
            this.tabTongQuan.Padding = new Padding(4);
            this.tabTongQuan.Text = "Tổng quan";
            // 
            // tabHoaDonBan
            // 
            this.tabHoaDonBan.Controls.Add(this.panelHoaDonBan);
            this.tabHoaDonBan.Name = "tabHoaDonBan";
            this.tabHoaDonBan.Padding = new Padding(12);
            this.tabHoaDonBan.Text = "Hóa đơn bán";
            // 
            // panelHoaDonBan
            // 
            this.panelHoaDonBan.Dock = DockStyle.Fill;
            this.panelHoaDonBan.Name = "panelHoaDonBan";
            this.panelHoaDonBan.SearchPrompt = "Tìm số chứng từ, diễn giải...";
            // 
            // tabPhieuXuat
            // 
            this.tabPhieuXuat.Controls.Add(this.panelPhieuXuat);
            this.tabPhieuXuat.Name = "tabPhieuXuat";
            this.tabPhieuXuat.Padding = new Padding(12);
            this.tabPhieuXuat.Text = "Phiếu xuất kho";
            // 
            // panelPhieuXuat
            // 
            this.panelPhieuXuat.Dock = DockStyle.Fill;
            this.panelPhieuXuat.Name = "panelPhieuXuat";
            this.panelPhieuXuat.SearchPrompt = "Tìm số chứng từ, diễn giải...";
            // 
            // tabPhieuNhap
            // 
            this.tabPhieuNhap.Controls.Add(this.panelPhieuNhap);
            this.tabPhieuNhap.Name = "tabPhieuNhap";
            this.tabPhieuNhap.Padding = new Padding(12);
            this.tabPhieuNhap.Text = "Phiếu nhập kho";
            // 
            // panelPhieuNhap
            // 
            this.panelPhieuNhap.Dock = DockStyle.Fill;
            this.panelPhieuNhap.Name = "panelPhieuNhap";
            this.panelPhieuNhap.SearchPrompt = "Tìm số chứng từ, diễn giải...";
            // 
            // tabHoaDonMua
            // 
            this.tabHoaDonMua.Controls.Add(this.panelHoaDonMua);
            this.tabHoaDonMua.Name = "tabHoaDonMua";
            this.tabHoaDonMua.Padding = new Padding(12);
            this.tabHoaDonMua.Text = "Hóa đơn mua";
            // 
            // panelHoaDonMua
            // 
            this.panelHoaDonMua.Dock = DockStyle.Fill;
            this.panelHoaDonMua.Name = "panelHoaDonMua";
            this.panelHoaDonMua.SearchPrompt = "Tìm số chứng từ, diễn giải...";
            // 
            // tabPhieuThu
            // 
            this.tabPhieuThu.Controls.Add(this.panelPhieuThu);
            this.tabPhieuThu.Name = "tabPhieuThu";
            this.tabPhieuThu.Padding = new Padding(12);
            this.tabPhieuThu.Text = "Phiếu thu";
            // 
            // panelPhieuThu
            // 
            this.panelPhieuThu.Dock = DockStyle.Fill;
            this.panelPhieuThu.Name = "panelPhieuThu";
            this.panelPhieuThu.SearchPrompt = "Tìm số chứng từ, diễn giải...";
            // 
            // tabPhieuChi
            // 
            this.tabPhieuChi.Controls.Add(this.panelPhieuChi);
            this.tabPhieuChi.Name = "tabPhieuChi";
            this.tabPhieuChi.Padding = new Padding(12);
            this.tabPhieuChi.Text = "Phiếu chi";
            // 
            // panelPhieuChi
            // 
            this.panelPhieuChi.Dock = DockStyle.Fill;
            this.panelPhieuChi.Name = "panelPhieuChi";
            this.panelPhieuChi.SearchPrompt = "Tìm số chứng từ, diễn giải...";
            // 
            // tabTraHang
            // 
            this.tabTraHang.Controls.Add(this.panelTraHang);
            this.tabTraHang.Name = "tabTraHang";
            this.tabTraHang.Padding = new Padding(12);
            this.tabTraHang.Text = "Phiếu trả hàng";
            // 
            // panelTraHang
            // 
            this.panelTraHang.Dock = DockStyle.Fill;
            this.panelTraHang.Name = "panelTraHang";
            this.panelTraHang.SearchPrompt = "Tìm số chứng từ, diễn giải...";
            // 
            // FrmKhachHangOverview
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(245, 248, 253);
            this.ClientSize = new Size(1100, 760);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.header);
            this.Font = new Font("Segoe UI", 9F);
            this.MinimumSize = new Size(900, 620);
            this.Name = "FrmKhachHangOverview";
            this.Text = "Tổng quan khách hàng";
            this.Shown += this.FrmKhachHangOverview_Shown;
            this.header.ResumeLayout(false);
            this.header.PerformLayout();
            this.scrollContent.ResumeLayout(false);
            this.mainLayout.ResumeLayout(false);
            this.leftColumn.ResumeLayout(false);
            this.rightColumn.ResumeLayout(false);
            this.tabTongQuan.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows one customer's receivables overview: a header with a date range, metric cards, and four
 * tabs for a timeline, invoices, receipts and payments. The repository runs on a worker thread
 * through Task.Run, and the awaited result is bound back on the UI thread. Version counters drop
 * any result that is overtaken by a newer request. BindData marks every tab stale but binds only
 * the visible one; the other tabs are bound when they are first selected. Date edits are debounced
 * through reloadTimer, and closing a receipt or customer form opened from here triggers a reload.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.ImportExport;
using PrineVo.Menus;
using static PrineVo.Views;
using FontAwesome.Sharp;
using NLog;
using CoreCols = TalriRo.CoreCols;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    public partial class FrmCongNoKhachHangOverview : Form, IFormAddTap
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Trimmed once in the constructor and passed unchanged to every repository call and child
        /// form for the life of the form.
        /// </summary>
        private readonly string maKh;
        private readonly CongNoKhachHangOverviewRepository repository = new CongNoKhachHangOverviewRepository();
        /// <summary>
        /// Pages whose content is older than the current data. BindTabIfDirty removes a page as it
        /// binds it, so each page is rebound at most once per load.
        /// </summary>
        private readonly HashSet<TabPage> dirtyTabs = new HashSet<TabPage>();
        /// <summary>
        /// Lets ReapplySearch find a grid's search box and restore its filter after the grid's data
        /// source has been replaced.
        /// </summary>
        private readonly Dictionary<FlatGrid, SydaraSearch> gridSearch = new Dictionary<FlatGrid, SydaraSearch>();
        /// <summary>
        /// Permissions are read once when the form is created, so access changes made while it is
        /// open are not seen.
        /// </summary>
        private readonly bool canViewHoaDon = ModuleRegistry.CanAccess("lblS206_BKHoaDonSi");
        private readonly bool canViewPhieuThu = ModuleRegistry.CanAccess("lblS105_BKPhieuThuTien");
        private readonly bool canViewPhieuChi = ModuleRegistry.CanAccess("lblS106_BKPhieuChiTien");
        private const int GridRowHeight = 34;
        /// <summary>
        /// Stays null until the first successful load; BindTabIfDirty does nothing while it is
        /// null.
        /// </summary>
        private CongNoOverviewData data;
        private IconButton btnTaoPhieuThu;
        /// <summary>
        /// Each load raises its counter, and a result is applied only if the counter is unchanged.
        /// For example, if load 3 finishes after load 4 has started, load 3's result is discarded.
        /// </summary>
        private int loadVersion;
        private int profileVersion;

        public FrmCongNoKhachHangOverview(string maKh)
            : this(maKh, null, null)
        {
        }

        /// <summary>
        /// Both dates must be given for the header range to be overridden. Otherwise the header
        /// keeps its own default range.
        /// </summary>
        public FrmCongNoKhachHangOverview(string maKh, DateTime? fromDate, DateTime? toDate)
        {
            // A blank code is rejected before any control is built.
            if (string.IsNullOrWhiteSpace(maKh))
                throw new ArgumentException("Chưa chọn khách hàng.", nameof(maKh));

            this.maKh = maKh.Trim();
            InitializeComponent();
            Text = "Tổng quan công nợ - " + this.maKh;

            if (fromDate.HasValue && toDate.HasValue)
                header.SetDateRange(fromDate.Value, toDate.Value);

            tabStrip.Bind(tabControl);
            tabControl.SelectedTab = tabTimeline;
            // Switching tabs binds the new tab only if it has not been bound since the last load.
            tabControl.SelectedIndexChanged += (s, e) => BindTabIfDirty(tabControl.SelectedTab);
            // Refresh reloads both the customer profile and the data, whereas a date change
            // reloads only the data.
            header.RefreshClicked += async (s, e) => await LoadAllAsync();
            // Each date change restarts the timer, so a burst of edits results in one reload after
            // the designer's 400 ms interval.
            header.DateRangeChanged += (s, e) =>
            {
                reloadTimer.Stop();
                reloadTimer.Start();
            };
            // The timer is stopped before loading so each burst of edits produces a single Tick
            // and the reload does not repeat.
            reloadTimer.Tick += async (s, e) =>
            {
                reloadTimer.Stop();
                await LoadDataAsync();
            };
            metrics.CardClicked += Metrics_CardClicked;
            gridHoaDon.DoubleClick += (s, e) => OpenChungTu(gridHoaDon, "HDBH");
            gridPhieuThu.DoubleClick += (s, e) => OpenChungTu(gridPhieuThu, "Thu");
            gridPhieuChi.DoubleClick += (s, e) => OpenChungTu(gridPhieuChi, "Chi");

            // The returned search panel also hosts the action buttons placed to the right of the
            // search box.
            Panel searchHoaDon = AddSearchBox(tabHoaDon, gridHoaDon,
                "Tìm số chứng từ, số hóa đơn, ghi chú, trạng thái, số tiền...");
            InitTaoPhieuThu(searchHoaDon);
            AddExportButton(searchHoaDon, gridHoaDon);
            AddExportButton(AddSearchBox(tabPhieuThu, gridPhieuThu,
                "Tìm số phiếu, loại thu, diễn giải, hóa đơn, hình thức, nhân viên, số tiền..."), gridPhieuThu);
            AddExportButton(AddSearchBox(tabPhieuChi, gridPhieuChi,
                "Tìm số phiếu, loại chi, lý do, hình thức, nhân viên, số tiền..."), gridPhieuChi);
            header.CustomerInfoClicked += (s, e) => OpenCustomerInfo();
            // These calls must come after the search boxes are added, because they hide every
            // existing child of the page, including the search panel.
            if (!canViewHoaDon) ShowAccessDenied(tabHoaDon);
            if (!canViewPhieuThu) ShowAccessDenied(tabPhieuThu);
            if (!canViewPhieuChi) ShowAccessDenied(tabPhieuChi);
            // The first load waits until the window is shown, so the form appears before the data
            // arrives.
            Shown += async (s, e) => await LoadAllAsync();
        }

        /// <summary>
        /// Runs both loads concurrently. A profile failure is only logged, while a data failure is
        /// also shown to the user.
        /// </summary>
        private Task LoadAllAsync() => Task.WhenAll(LoadProfileAsync(), LoadDataAsync());

        private async Task LoadProfileAsync()
        {
            int version = ++profileVersion;
            try
            {
                // The await resumes on the UI thread, so the header is bound on the thread that
                // owns it.
                CongNoCustomerProfile profile = await Task.Run(() => repository.LoadProfile(maKh));
                if (!IsDisposed && version == profileVersion) header.BindCustomer(profile);
            }
            catch (Exception ex)
            {
                log.Error("Load thông tin khách hàng {0} thất bại: {1}", maKh, ex);
            }
        }

        private async Task LoadDataAsync()
        {
            // The dates are read on the UI thread before Task.Run because the worker must not
            // touch controls.
            DateTime fromDate = header.FromDate;
            DateTime toDate = header.ToDate;
            // An inverted range warns and returns without raising loadVersion, so the data already
            // shown stays on screen and any load still running can still apply.
            if (fromDate > toDate)
            {
                Msg.Warning("Từ ngày không được lớn hơn đến ngày.");
                return;
            }

            int version = ++loadVersion;
            // The finally block clears Busy only for the latest request, so an older request
            // finishing late cannot hide the busy state of a newer one.
            header.Busy = true;
            try
            {
                CongNoOverviewData result = await Task.Run(() => repository.LoadData(maKh, fromDate, toDate));
                if (IsDisposed || version != loadVersion) return;
                BindData(result);
            }
            catch (Exception ex)
            {
                log.Error("Load tổng quan công nợ {0} thất bại: {1}", maKh, ex);
                if (!IsDisposed && version == loadVersion)
                    Msg.Warning("Không thể tải tổng quan công nợ: " + ex.Message);
            }
            finally
            {
                if (!IsDisposed && version == loadVersion) header.Busy = false;
            }
        }

        /// <summary>
        /// Replaces the data and puts row counts in the tab captions; for example, 12 invoice rows
        /// give "Hóa đơn (12)". Denied tabs keep a plain caption so no count is shown for them.
        /// Every page is then marked stale and only the selected one is bound.
        /// </summary>
        private void BindData(CongNoOverviewData result)
        {
            data = result;
            SuspendLayout();
            try
            {
                metrics.BindMetrics(data.Metrics);
                tabHoaDon.Text = canViewHoaDon ? $"Hóa đơn ({data.DtHoaDon.Rows.Count})" : "Hóa đơn";
                tabPhieuThu.Text = canViewPhieuThu ? $"Phiếu thu ({data.DtPhieuThu.Rows.Count})" : "Phiếu thu";
                tabPhieuChi.Text = canViewPhieuChi ? $"Phiếu chi ({data.DtPhieuChi.Rows.Count})" : "Phiếu chi";
                // The tab strip draws the captions itself, so it has to repaint after they change.
                tabStrip.Invalidate();
                dirtyTabs.Clear();
                foreach (TabPage page in tabControl.TabPages) dirtyTabs.Add(page);
                BindTabIfDirty(tabControl.SelectedTab);
            }
            finally
            {
                ResumeLayout(true);
            }
        }

        private void BindTabIfDirty(TabPage page)
        {
            // Remove returns false for a page that is already bound, so reselecting it does
            // nothing. A denied tab is also removed from the set even though nothing is bound for
            // it.
            if (data == null || page == null || !dirtyTabs.Remove(page)) return;

            if (ReferenceEquals(page, tabTimeline))
            {
                timelineControl.BindTimeline(data.Items);
                return;
            }
            if (ReferenceEquals(page, tabHoaDon) && canViewHoaDon)
            {
                // The column specs set which columns are visible and in what order. The sumCols
                // array names the columns that get subtotals.
                BindGrid(gridHoaDon, data.DtHoaDon, new[] { "TongTien", "DaThu", "ConNo" },
                    Col("NgayLap", "Ngày lập", 95, "dd/MM/yyyy", DataGridViewContentAlignment.MiddleCenter),
                    Col("SoChungTu", "Số chứng từ", 130),
                    Col("SoHoaDon", "Số hóa đơn", 110),
                    Col("GhiChu", "Ghi chú", 240),
                    Col("TrangThaiCT", "Trạng thái CT", 120),
                    Col("TongTien", "Tổng tiền", 130, "N0", DataGridViewContentAlignment.MiddleRight),
                    Col("DaThu", "Đã thu", 130, "N0", DataGridViewContentAlignment.MiddleRight),
                    Col("ConNo", "Còn nợ", 130, "N0", DataGridViewContentAlignment.MiddleRight),
                    Col("NgayTT", "Hạn thanh toán", 110, "dd/MM/yyyy", DataGridViewContentAlignment.MiddleCenter),
                    Col("TrangThai", "Công nợ", 100));
                ReapplySearch(gridHoaDon);
                // The create-receipt button depends on the invoice row now selected, so it is
                // re-evaluated after every rebind.
                UpdateTaoPhieuThu();
                return;
            }
            if (ReferenceEquals(page, tabPhieuThu) && canViewPhieuThu)
            {
                BindGrid(gridPhieuThu, data.DtPhieuThu, new[] { "SoTien" },
                    Col("NgayLap", "Ngày thu", 95, "dd/MM/yyyy", DataGridViewContentAlignment.MiddleCenter),
                    Col("SoChungTu", "Số phiếu", 120),
                    Col("DienGiai", "Diễn giải", 240),
                    Col("HoaDonLienQuan", "Thu cho hóa đơn", 180),
                    Col("HinhThuc", "Hình thức thanh toán", 150),
                    Col("NhanVien", "Nhân viên", 130),
                    Col("SoTien", "Số tiền", 130, "N0", DataGridViewContentAlignment.MiddleRight),
                    Col("CongNo", "Công nợ", 110));
                ReapplySearch(gridPhieuThu);
                return;
            }
            if (ReferenceEquals(page, tabPhieuChi) && canViewPhieuChi)
            {
                BindGrid(gridPhieuChi, data.DtPhieuChi, new[] { "SoTien" },
                    Col("NgayLap", "Ngày chi", 95, "dd/MM/yyyy", DataGridViewContentAlignment.MiddleCenter),
                    Col("SoChungTu", "Số phiếu", 120),
                    Col("DienGiai", "Lý do", 260),
                    Col("HinhThuc", "Hình thức thanh toán", 150),
                    Col("NhanVien", "Nhân viên", 130),
                    Col("SoTien", "Số tiền", 130, "N0", DataGridViewContentAlignment.MiddleRight),
                    Col("CongNo", "Công nợ", 110));
                ReapplySearch(gridPhieuChi);
            }
        }

        /// <summary>
        /// Hides the page's existing children instead of removing them, then puts a full-page
        /// message label on top.
        /// </summary>
        private static void ShowAccessDenied(TabPage page)
        {
            foreach (Control c in page.Controls)
                c.Visible = false;
            var lbl = new Label
            {
                Dock = DockStyle.Fill,
                Text = "Bạn không có quyền truy cập dữ liệu này.",
                TextAlign = ContentAlignment.MiddleCenter,
                Font = new Font("Segoe UI", 10F),
                ForeColor = CongNoTheme.TextMuted,
                BackColor = CongNoTheme.Surface
            };
            page.Controls.Add(lbl);
            lbl.BringToFront();
        }

        /// <summary>
        /// The panel docks at the top. The grid is brought to front so its Fill docking takes the
        /// space below the panel. The panel's Tag holds the search control so AddBarButton can
        /// bring it to front again.
        /// </summary>
        private Panel AddSearchBox(TabPage page, FlatGrid grid, string cue)
        {
            var panel = new Panel
            {
                Dock = DockStyle.Top,
                Height = 38,
                Padding = new Padding(0, 0, 0, 8)
            };
            var search = new SydaraSearch
            {
                Dock = DockStyle.Fill,
                PromptText = cue,
                WaterMark = cue,
                SearchDebounceMilliseconds = 300,
                FlatGrid = grid
            };
            panel.Tag = search;
            panel.Controls.Add(search);
            page.Controls.Add(panel);
            grid.BringToFront();
            gridSearch[grid] = search;
            return panel;
        }

        /// <summary>
        /// Blank search text is not reapplied; non-blank text is reapplied so the new rows match
        /// what the search box shows.
        /// </summary>
        private void ReapplySearch(FlatGrid grid)
        {
            if (gridSearch.TryGetValue(grid, out SydaraSearch search) && !string.IsNullOrWhiteSpace(search.Text))
                ApplyGridSearch(grid, search.Text);
        }

        private static void ApplyGridSearch(FlatGrid grid, string text)
        {
            grid.ApplySearch(text, null);
        }

        /// <summary>
        /// Builds the invoice tab's create-receipt button, which opens a menu with a cash option
        /// and a bank option. The button starts hidden and is toggled by UpdateTaoPhieuThu as the
        /// invoice selection changes.
        /// </summary>
        private void InitTaoPhieuThu(Panel searchBar)
        {
            Color primary = CongNoTheme.Primary;
            btnTaoPhieuThu = CreateBarButton("Tạo phiếu thu", IconChar.HandHoldingUsd, 130, accent: true);
            btnTaoPhieuThu.Visible = false;
            var menu = new ContextMenuStrip();
            menu.Items.Add("Thu tiền mặt", FontAwesome.Sharp.FormsIconHelper.ToBitmap(IconChar.MoneyBill,
                    CongNoTheme.Success, 14),
                (s, e) => TaoPhieuThu(false));
            menu.Items.Add("Thu qua ngân hàng", FontAwesome.Sharp.FormsIconHelper.ToBitmap(IconChar.University,
                    primary, 14),
                (s, e) => TaoPhieuThu(true));
            // The menu opens just below the button, aligned to its left edge.
            btnTaoPhieuThu.Click += (s, e) => menu.Show(btnTaoPhieuThu, new Point(0, btnTaoPhieuThu.Height));
            // The menu is not owned by the components container, so it is disposed explicitly
            // together with the form.
            Disposed += (s, e) => menu.Dispose();
            AddBarButton(searchBar, btnTaoPhieuThu);
            gridHoaDon.SelectionChanged += (s, e) => UpdateTaoPhieuThu();
        }

        private void AddExportButton(Panel searchBar, FlatGrid grid)
        {
            var btn = CreateBarButton("Xuất Excel", IconChar.FileExcel, 110, accent: false);
            btn.Click += (s, e) => ExportExcel(grid);
            AddBarButton(searchBar, btn);
        }

        /// <summary>
        /// An accent button uses the soft primary background and primary text; a plain button uses
        /// the surface colour and secondary text.
        /// </summary>
        private static IconButton CreateBarButton(string text, IconChar icon, int width, bool accent)
        {
            Color primary = CongNoTheme.Primary;
            var button = new IconButton
            {
                Text = text,
                Width = width,
                IconChar = icon,
                IconColor = primary,
                IconSize = 15,
                ImageAlign = ContentAlignment.MiddleLeft,
                TextAlign = ContentAlignment.MiddleRight,
                TextImageRelation = TextImageRelation.ImageBeforeText,
                FlatStyle = FlatStyle.Flat,
                BackColor = accent ? CongNoTheme.PrimarySoft : CongNoTheme.Surface,
                ForeColor = accent ? primary : CongNoTheme.TextSecondary,
                Font = new Font("Segoe UI", 9F),
                Cursor = Cursors.Hand
            };
            button.FlatAppearance.BorderColor = accent ? CongNoTheme.PrimaryBorder : CongNoTheme.Border;
            button.FlatAppearance.MouseOverBackColor = accent
                ? CongNoTheme.Tint(primary, 0.15)
                : CongNoTheme.PrimarySoft;
            return button;
        }

        /// <summary>
        /// Each right-docked button gets an 8 px spacer that follows the button's visibility, so a
        /// hidden button leaves no gap.
        /// </summary>
        private static void AddBarButton(Panel searchBar, Control button)
        {
            button.Dock = DockStyle.Right;
            var spacer = new Panel { Dock = DockStyle.Right, Width = 8 };
            button.VisibleChanged += (s, e) => spacer.Visible = button.Visible;
            searchBar.Controls.Add(spacer);
            searchBar.Controls.Add(button);
            (searchBar.Tag as Control)?.BringToFront();
        }

        /// <summary>
        /// Returns null when there is no valid current row, for example a row index of -1 on an
        /// empty grid.
        /// </summary>
        private DataRow SelectedHoaDon()
        {
            if (gridHoaDon.Row < 0 || gridHoaDon.Row >= gridHoaDon.Rows.Count) return null;
            return gridHoaDon.GetDataRow(gridHoaDon.Row);
        }

        /// <summary>
        /// The button is visible only when the selected row classifies as an invoice and its ConNo
        /// is a decimal greater than zero. A ConNo of 0 or DBNull fails the pattern and hides the
        /// button.
        /// </summary>
        private void UpdateTaoPhieuThu()
        {
            DataRow row = SelectedHoaDon();
            btnTaoPhieuThu.Visible = row != null
                && CongNoLoaiCT.Classify(CoreCols.GetString("LoaiCT", row), isTang: true) == CongNoVoucherKind.HoaDon
                && row["ConNo"] is decimal conNo && conNo > 0;
        }

        /// <summary>
        /// Permission for the receipt form is checked at click time rather than at construction.
        /// The new receipt form is opened prefilled from the invoice's customer code, SoChungTu and
        /// ID1.
        /// </summary>
        private void TaoPhieuThu(bool nganHang)
        {
            DataRow row = SelectedHoaDon();
            if (row == null) return;
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }

            string id1 = CoreCols.GetString("ID1", row);
            string soChungTu = CoreCols.GetString("SoChungTu", row);
            Form frm = nganHang
                ? Pos_ThuChi.S05F_PhieuThuTien_TCN.FromHDSiThuNH(maKh, soChungTu, id1)
                : Pos_ThuChi.S05F_PhieuThuTien_TCN.FromHDSiThuTM(maKh, soChungTu, id1);
            // Only the data is reloaded after the receipt form closes, because a receipt changes
            // balances but not the customer profile.
            frm.FormClosed += async (s, e) =>
            {
                // This overview may have been closed before the child form, so a reload is skipped
                // once it is disposed.
                if (!IsDisposed) await LoadDataAsync();
            };
            MainUI.OpenForm(frm, false);
        }

        /// <summary>
        /// Both the profile and the data are reloaded after the customer form closes, since the
        /// header shows customer details.
        /// </summary>
        private void OpenCustomerInfo()
        {
            var frm = new Pos_DanhMuc.S00F_KhachHang(DoiTuong.KhachHang, maKh);
            frm.FormClosed += async (s, e) =>
            {
                if (!IsDisposed) await LoadAllAsync();
            };
            MainUI.ShowChungTu(frm);
        }

        /// <summary>
        /// Redraw is turned off while rebinding and restored in finally even if an exception is
        /// thrown. The source is set to null first so the old binding is dropped, and a null table
        /// binds as an empty one.
        /// </summary>
        private static void BindGrid(FlatGrid grid, DataTable table, string[] sumCols, params GridCol[] cols)
        {
            grid.Redraw = false;
            try
            {
                grid.DataSource = null;
                grid.DataSource = table ?? new DataTable();
                grid.AllowEditing = false;
                grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                grid.WithSubTotalCols(sumCols);
                ApplyColumns(grid, cols);
            }
            finally
            {
                grid.Redraw = true;
            }
        }

        /// <summary>
        /// Runs in two passes. The first hides every column not named in the specs, matching names
        /// case-insensitively. The second styles the named columns and orders them by their
        /// position in the spec list. Hidden columns such as LoaiCT and ID1 remain in the DataRow,
        /// where the click handlers read them.
        /// </summary>
        private static void ApplyColumns(FlatGrid grid, GridCol[] cols)
        {
            var visible = new HashSet<string>(cols.Select(c => c.Name), StringComparer.OrdinalIgnoreCase);
            foreach (DataGridViewColumn column in grid.Columns)
            {
                column.Visible = visible.Contains(column.Name);
                column.ReadOnly = true;
            }

            for (int i = 0; i < cols.Length; i++)
            {
                GridCol spec = cols[i];
                // A spec whose column is absent from the table is skipped rather than failing.
                if (!grid.Columns.Contains(spec.Name)) continue;
                DataGridViewColumn column = grid.Columns[spec.Name];
                column.HeaderText = spec.Caption;
                column.Width = spec.Width;
                column.DefaultCellStyle.Alignment = spec.Align;
                column.HeaderCell.Style.Alignment = spec.Align;
                // A null format becomes an empty string, which clears any format left from an
                // earlier binding.
                column.DefaultCellStyle.Format = spec.Format ?? string.Empty;
                column.ReadOnly = true;
                column.Visible = true;
                column.DisplayIndex = i;
            }
        }

        private static GridCol Col(string name, string caption, int width,
            string format = null, DataGridViewContentAlignment align = DataGridViewContentAlignment.MiddleLeft)
        {
            return new GridCol { Name = name, Caption = caption, Width = width, Format = format, Align = align };
        }

        private sealed class GridCol
        {
            public string Name { get; set; }
            public string Caption { get; set; }
            public int Width { get; set; }
            public string Format { get; set; }
            public DataGridViewContentAlignment Align { get; set; }
        }

        /// <summary>
        /// A blank LoaiCT falls back to the tab's default voucher type, and ID1 is passed along to
        /// identify the voucher to open.
        /// </summary>
        private static void OpenChungTu(FlatGrid grid, string defaultLoaiCT)
        {
            if (grid.Row < 0 || !grid.CanDrillDown()) return;
            DataRow row = grid.GetDataRow(grid.Row);
            if (row == null) return;
            string loaiCt = CoreCols.GetString("LoaiCT", row);
            CongNoLoaiCT.Open(string.IsNullOrWhiteSpace(loaiCt) ? defaultLoaiCT : loaiCt,
                CoreCols.GetString("ID1", row));
        }

        /// <summary>
        /// PSTang goes to invoices, PSGiam goes to receipts, and every other card goes to the
        /// timeline. Changing the selected tab raises SelectedIndexChanged, which binds the tab if
        /// it is stale.
        /// </summary>
        private void Metrics_CardClicked(CongNoMetricCard card)
        {
            switch (card)
            {
                case CongNoMetricCard.PSTang:
                    tabControl.SelectedTab = tabHoaDon;
                    break;
                case CongNoMetricCard.PSGiam:
                    tabControl.SelectedTab = tabPhieuThu;
                    break;
                default:
                    tabControl.SelectedTab = tabTimeline;
                    break;
            }
        }

        /// <summary>
        /// A grid that has never been bound has a null source and shows an info message. Export
        /// errors are logged and reported instead of being thrown.
        /// </summary>
        private static void ExportExcel(FlatGrid grid)
        {
            try
            {
                if (grid.DataSource == null)
                {
                    Msg.Info("Chưa có dữ liệu để xuất Excel.");
                    return;
                }
                ExportUtils.ExportXlsx(grid);
            }
            catch (Exception ex)
            {
                log.Error("Xuất Excel tổng quan công nợ thất bại: {0}", ex);
                Msg.Warning("Lỗi xuất Excel: " + ex.Message);
            }
        }
    }
}

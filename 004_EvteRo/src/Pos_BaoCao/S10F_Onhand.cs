/*
 * Shows an on-hand stock analysis for one item code, or for a list of codes passed in through
 * Mahangs, as a header, a row of metric cards and a set of tabbed grids. LoadDataAll is the single
 * reload path: it fetches product info and stock in parallel, fills the header, cards and both
 * stock grids, then asks LoadCurrentTabDetail to fill whichever tab is showing. Other tabs are
 * fetched only when selected and are cached per item code in tabLoadedKey. Each async load
 * captures loadVersion so results from an older request are dropped. Display options, refresh,
 * item changes and grid double-clicks all route back into these loaders, and F4 hands the selected
 * stock rows to aaItemSelected and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Controls.Grid;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using FontAwesome.Sharp;

namespace EvteRo.Pos_BaoCao
{
    /// <summary>Phân tích tồn kho tức thời theo mã hàng.</summary>
    public class S10F_Onhand : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Keys of the metric cards; SetupMetrics, SetupEditor, UpdateKpis and the
        /// Metrics_CardClicked switch all use these same strings, so a renamed key must change
        /// everywhere at once.
        /// </summary>
        private const string KeyTon = "ton";
        private const string KeyKhaDung = "khadung";
        private const string KeyDHB = "dhb";
        private const string KeyDHM = "dhm";
        private const string KeyDinhMuc = "dinhmuc";
        /// <summary>
        /// The monthly-sales grid is a bare FlatGrid rather than a panel, so its name is kept here
        /// and reused both as its GridName and by BindSmallGrid when applying the grid format.
        /// </summary>
        private const string GridBanTheoThang = "S10F_Onhand.gOverviewBanThang";

        /// <summary>
        /// Sales invoice document types, matched ignoring case, so "hdbh" counts too; the export
        /// quick filter and BuildSummaryPhieuXuat both use this set to split sales exports from
        /// other exports.
        /// </summary>
        private static readonly HashSet<string> LoaiCTHoaDonBan = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "HDBH", "HDBS", "HDBL", "HDBLe" };
        /// <summary>
        /// Purchase types for the import tab; a LoaiCT in neither this set nor LoaiCTTraHang falls
        /// into the "Nhập khác" filter.
        /// </summary>
        private static readonly HashSet<string> LoaiCTMuaHang = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "HDMH" };
        private static readonly HashSet<string> LoaiCTTraHang = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "KHTraHang", "PTH" };

        /// <summary>Tiêu đề mặc định cho các cột dữ liệu trả về.</summary>
        private static readonly Dictionary<string, string> DefaultCaptions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "NgayLap", "Ngày lập" }, { "SoDonHang", "Số đơn hàng" }, { "SoChungTu", "Số chứng từ" }, { "LoaiCT", "Loại CT" },
            { "MaKH", "Mã KH" }, { "TenKH", "Khách hàng" }, { "MaNCC", "Mã NCC" }, { "TenNCC", "Nhà cung cấp" },
            { "MaHang", "Mã hàng" }, { "TenHang", "Tên hàng" }, { "MaBienThe", "Mã biến thể" }, { "DienGiai", "Diễn giải" },
            { "MaDVT", "ĐVT" }, { "DVT", "ĐVT" }, { "SoLuong", "Số lượng" }, { "SoLuongDaGiao", "Đã giao" }, { "SoLuongDaNhan", "Đã nhận" },
            { "SoLuongCL", "Còn lại" }, { "DonGia", "Đơn giá" }, { "ThanhTien", "Thành tiền" }, { "GhiChu", "Ghi chú" },
            { "SoLot", "Số lô" }, { "HanDung", "Hạn dùng" }, { "MaKho", "Mã kho" }, { "TenKho", "Tên kho" }, { "ViTriKho", "Vị trí kho" },
            { "SLDK", "SL tồn" }, { "SoLuongKhaDung", "Khả dụng" }, { "SoLuongDHB", "Chờ xuất (ĐHB)" }, { "SoLuongDHM", "Chờ nhập (ĐHM)" },
            { "MaDVTCW", "ĐVT CW" }, { "SoLuongCW", "SL CW" },
            { "DiaChi", "Địa chỉ" }, { "DienThoai", "Điện thoại" }, { "TongSoLuong", "Tổng SL" }, { "TongThanhTien", "Tổng tiền" },
            { "SoLanMua", "Số lần mua" }, { "LanMuaCuoi", "Lần mua cuối" }
        };

        /// <summary>
        /// Passed to OverviewGridFormat.ApplyDefaults as the money columns, together with
        /// DefaultCaptions and TechnicalCols, by FormatDefaults for every grid on the form.
        /// </summary>
        private static readonly HashSet<string> MoneyCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "DonGia", "ThanhTien", "TongThanhTien" };
        /// <summary>
        /// Passed as the technical column set; "flagset" is the column ApplyOnhandData adds to the
        /// stock table.
        /// </summary>
        private static readonly HashSet<string> TechnicalCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "ID", "ID1", "flagset" };

        /// <summary>
        /// Signature of aaItemSelected; btnF4_Click is the only place it is raised, and always with
        /// Multi set to true.
        /// </summary>
        public delegate void aaItemSelectedEventHandler(List<DataRow> dr, bool Multi);

        /// <summary>
        /// Starting item code; CurrentMaHang falls back to it while the item combo has no
        /// selection.
        /// </summary>
        public string MaHH { get; set; }
        /// <summary>
        /// Passed unchanged to FetchOnhand as the warehouse filter.
        /// </summary>
        public string MaKho { get; set; }
        /// <summary>
        /// Only forwarded to FetchOnhand when warehouse positions are enabled; otherwise an empty
        /// string is sent.
        /// </summary>
        public string MaViTri { get; set; }
        /// <summary>
        /// List mode: while non-empty, LoadDataAll queries with this value instead of the single
        /// code and the item combo is hidden. gTK_DoubleClick clears it to return to single-item
        /// mode.
        /// </summary>
        public string Mahangs { get; set; }
        public string TenHH { get; set; }

        public event aaItemSelectedEventHandler aaItemSelected;

        // --- Tùy chọn các cột & tính toán (mặc định theo thiết lập hệ thống) ---
        private bool optLotDate, optViTriKho, optMauSize, optDVTCW, optKhaDung, optNhomKho;
        /// <summary>
        /// Built in SetupOptionsMenu during Load and disposed by the Disposed handler set up in the
        /// constructor.
        /// </summary>
        private ContextMenuStrip menuOptions;

        /// <summary>
        /// Unit taken from the first stock row; UpdateKpis uses it as the prefix of the stock card
        /// subtitle.
        /// </summary>
        private string dvtHienThi = string.Empty;

        // --- Trạng thái load ---
        private Font italicFont;
        /// <summary>
        /// Item code each tab was last loaded for. LoadDataAll clears it, so after an item change
        /// or refresh every tab fetches again the next time it is shown.
        /// </summary>
        private readonly Dictionary<TabPage, string> tabLoadedKey = new Dictionary<TabPage, string>();
        /// <summary>
        /// Captions captured once in the constructor, so SetTabCount replaces the "(n)" suffix
        /// instead of appending another one on each load.
        /// </summary>
        private readonly Dictionary<TabPage, string> tabBaseText = new Dictionary<TabPage, string>();
        /// <summary>
        /// True while Load is setting things up, so that tab selection and option check changes
        /// made then do not start loads of their own.
        /// </summary>
        private bool initializing;
        /// <summary>
        /// Bumped by each LoadDataAll; async loads compare the value they captured with the current
        /// one and discard their result when a newer load has started.
        /// </summary>
        private int loadVersion;
        /// <summary>
        /// Key of the most recent LoadDataAll request; an item change to the same code is ignored.
        /// </summary>
        private string loadedKey;
        /// <summary>
        /// Min and max stock levels from the product info; UpdateKpis compares stock against them,
        /// and ShowProductEmpty resets both to zero.
        /// </summary>
        private double tonToiThieu, tonToiDa;
        /// <summary>
        /// Item code whose monthly-sales grid is already shown, so revisiting the overview tab does
        /// not fetch again.
        /// </summary>
        private string overviewLoadedKey;

        // --- Giao diện ---
        private IContainer components = null;
        private Panel pnlHeader;
        private FlowLayoutPanel flpActions;
        private SearchComboBox cboMaHang;
        private SydaraComboBox cboDVT;
        private FlatButton btnRefresh;
        private Panel pnlAvatar;
        private Label lblTenHang;
        private Label lblTrangThai;
        private IconPictureBox picNhom;
        private Label lblNhom;
        private IconPictureBox picDinhMuc;
        private Label lblDinhMuc;
        private OverviewMetricsPanel metrics;
        private FlatTabControl tabControl;
        private TabPage tabTongQuan;
        private TableLayoutPanel tblOverview;
        private OverviewGridPanel panelKho;
        private OverviewSection secTKSL;
        private FlatGrid gOverviewTKSL;
        private FlatGridFooter gOverviewTKSLFooter;
        private TabPage tabTonKho;
        private OverviewGridPanel panelTK;
        private TabPage tabDHB;
        private OverviewGridPanel panelDHB;
        private TabPage tabDHM;
        private OverviewGridPanel panelDHM;
        private TabPage tabPXK;
        private OverviewGridPanel panelPXK;
        private TabPage tabPNK;
        private OverviewGridPanel panelPNK;
        private TabPage tabTKSL;
        private OverviewGridPanel panelTKSL;
        private TabPage tabKHMua;
        private OverviewGridPanel panelKHMua;

        public S10F_Onhand()
        {
            InitializeComponent();

            // Must run right after InitializeComponent: it records every tab, including those
            // SetupEditor hides later, before any count is added to a caption.
            foreach (TabPage page in tabControl.TabPages) tabBaseText[page] = page.Text;

            // Mỗi panel/lưới có lưu cấu hình cột riêng.
            panelKho.Grid.Options.GridName = "S10F_Onhand.gOverviewKho";
            gOverviewTKSL.Options.GridName = GridBanTheoThang;
            panelTK.Grid.Options.GridName = "S10F_Onhand.gTK";
            panelDHB.Grid.Options.GridName = "S10F_Onhand.gDHB";
            panelDHM.Grid.Options.GridName = "S10F_Onhand.gDHM";
            panelPXK.Grid.Options.GridName = "S10F_Onhand.gPXK";
            panelPNK.Grid.Options.GridName = "S10F_Onhand.gPNK";
            panelTKSL.Grid.Options.GridName = "S10F_Onhand.gvTKSLBan";
            panelKHMua.Grid.Options.GridName = "S10F_Onhand.gvTopKHMua";

            btnRefresh.IconColor = SydaraTheme.Primary;
            gOverviewTKSL.AllowUserToAddRows = false;

            // Cards are added here so SetupEditor, which runs at Load, can hide some of them and
            // UpdateKpis can find them by key.
            SetupMetrics();
            SetupPanels();

            // Wired before Load, but the handler returns early while initializing is true.
            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
            gOverviewTKSL.CellFormatting += gOverviewTKSL_CellFormatting;
            // italicFont is created lazily by the cell formatter and menuOptions is built at Load,
            // and neither is owned by the components container, so both are released here.
            Disposed += (s, e) =>
            {
                menuOptions?.Dispose();
                italicFont?.Dispose();
            };
            Name = "S10F_Onhand";
        }

        // =====================================================================
        //  KHỞI TẠO
        // =====================================================================

        private void S10F_OnhandV2_Load(object sender, EventArgs e)
        {
            btnF4Text = "Sd kho cho chứng từ";

            // Guards the setup below: selecting tabTongQuan would otherwise fire
            // tabControl_SelectedIndexChanged and load a tab before LoadDataAll runs. The finally
            // clears the flag even if setup throws.
            initializing = true;
            try
            {
                SetupEditor();
                SetupOptionsMenu();
                tabControl.SelectedTab = tabTongQuan;
            }
            finally
            {
                initializing = false;
            }

            // LoadDataAll also loads the overview tab once stock data arrives, because tabTongQuan
            // was just selected.
            LoadDataAll(CurrentMaHang());
        }

        private string CurrentMaHang()
        {
            // The combo selection wins; MaHH is used only when nothing is selected, and the result
            // can still be null or empty when neither is set.
            string selected = cboMaHang.SelectedValue;
            return string.IsNullOrEmpty(selected) ? MaHH : selected;
        }

        private void SetupEditor()
        {
            cboMaHang.LookupKey = ViewProvider.Instance?.Lookup.GetLookupType(LookupType.HangHoa);
            cboMaHang.SelectedValue = MaHH;
            // The item combo is shown only outside list mode.
            cboMaHang.Visible = StringUtils.IsNullOrEmpty(Mahangs);

            cboDVT.LookupKey = typeof(LookupDVTMaHangInfo);
            // The unit lookup takes the item combo's value as its @MaHang parameter, so the units
            // offered follow the chosen item.
            cboDVT.AddParams("@MaHang", SqlDbType.NVarChar, cboMaHang);
            cboDVT.Enabled = PosThietLap.DMQuanLyMultiDVT;

            // Tùy chọn hiển thị theo thiết lập hệ thống (DMQuanLyMultiDVT do cboDVT phụ trách nên không cần cờ riêng)
            optDVTCW = PosThietLap.IsQLCatchWeight;
            // Option flags start from the system settings; SetupOptionsMenu then offers a checkbox
            // only for the ones the system enables.
            optLotDate = PosThietLap.IsQLLotDate;
            optViTriKho = PosThietLap.QLViTriKho;
            optKhaDung = PosThietLap.IsQLDonHang;
            optMauSize = PosThietLap.IsQLSizeItem;
            // Warehouse grouping always starts off; only its menu item can turn it on.
            optNhomKho = false;

            // Đơn hàng không dùng thì ẩn tab + chỉ số + cột khả dụng/chờ
            if (!PosThietLap.IsQLDonHang)
            {
                // Hidden tabs leave tabControl.TabPages, which is why Metrics_CardClicked and
                // gOverviewTKSL_DoubleClick check Contains before selecting them.
                tabControl.HideTab(tabDHB);
                tabControl.HideTab(tabDHM);
                metrics.SetCardVisible(KeyKhaDung, false);
                metrics.SetCardVisible(KeyDHB, false);
                metrics.SetCardVisible(KeyDHM, false);
            }

            // Without sales management the sales tabs and the monthly-sales section go away;
            // LoadOverview checks secTKSL.Visible and then skips its fetch.
            if (!ThamSoHeThong.QLBanHang)
            {
                tabControl.HideTab(tabKHMua);
                tabControl.HideTab(tabTKSL);
                this.secTKSL.Visible = false;
                // Second column set to zero width so panelKho fills the overview row; its right
                // margin is dropped because nothing sits beside it any more.
                tblOverview.ColumnStyles[1] = new ColumnStyle(SizeType.Absolute, 0f);
                this.panelKho.Margin = Padding.Empty;
            }
        }

        private void SetupMetrics()
        {
            metrics.AddCard(KeyTon, "Tồn kho", Color.Empty);
            metrics.AddCard(KeyKhaDung, "Khả dụng", SydaraTheme.Success);
            metrics.AddCard(KeyDHB, "Chờ xuất (ĐH bán)", SydaraTheme.Warning);
            metrics.AddCard(KeyDHM, "Chờ nhập (ĐH mua)", SydaraTheme.Info);
            // Starts green; UpdateKpis recolors it from the min/max comparison on each load.
            metrics.AddCard(KeyDinhMuc, "So với định mức", SydaraTheme.Success);
            metrics.CardClicked += Metrics_CardClicked;
        }

        private void SetupPanels()
        {
            // --- Tồn kho theo từng kho ---
            panelKho.SubTotalCols = new[] { "SLDK" };
            panelKho.DataBound += (s, e) => FormatGridKho(panelKho.Grid);
            // Double-clicking a warehouse row opens the detailed stock tab, which already holds
            // the rows from the same load.
            panelKho.Grid.DoubleClick += (s, e) => tabControl.SelectedTab = tabTonKho;

            // --- Tồn kho chi tiết ---
            panelTK.SetQuickFilters(string.Empty,
                OverviewQuickFilter.All("Tất cả"),
                OverviewQuickFilter.Where("con", "Còn tồn", r => OverviewRow.Num(r, "SLDK") > 0),
                OverviewQuickFilter.Where("am", "Âm kho", r => OverviewRow.Num(r, "SLDK") < 0));
            // The detail tab totals both the base quantity and the catch-weight quantity.
            panelTK.SubTotalCols = new[] { "SLDK", "SoLuongCW" };
            panelTK.SummaryBuilder = BuildSummaryTonKho;
            panelTK.DataBound += (s, e) =>
            {
                // Format and defaults first, visibility last, so the option flags decide which
                // lot, position and catch-weight columns show after each bind.
                panelTK.Grid.SetFormatGrid("S10F_Onhand.gTK");
                FormatDefaults(panelTK.Grid);
                VisibleColTonKho();
            };
            panelTK.Grid.DoubleClick += gTK_DoubleClick;

            // --- Đơn bán ---
            SetupDonHangPanel(panelDHB, "SoLuongDaGiao", "Chưa giao", "Giao một phần", "Đã giao", "Còn phải giao",
                SydaraTheme.Warning, "S10F_Onhand.gDHB", "DHB");

            // --- Đơn mua ---
            SetupDonHangPanel(panelDHM, "SoLuongDaNhan", "Chưa nhận", "Nhận một phần", "Đã nhận", "Còn chờ nhận",
                SydaraTheme.Info, "S10F_Onhand.gDHM", "DHM");

            // --- Phiếu xuất kho ---
            panelPXK.SetQuickFilters(string.Empty,
                OverviewQuickFilter.All("Tất cả"),
                OverviewQuickFilter.Where("hd", "Hóa đơn bán", r => LoaiCTHoaDonBan.Contains(OverviewRow.Text(r, "LoaiCT"))),
                OverviewQuickFilter.Where("khac", "Xuất khác", r => !LoaiCTHoaDonBan.Contains(OverviewRow.Text(r, "LoaiCT"))));
            // Subtotals for exports; the same set is used for imports below.
            panelPXK.SubTotalCols = new[] { "SoLuong", "ThanhTien", "SoLuongCW" };
            panelPXK.SummaryBuilder = BuildSummaryPhieuXuat;
            panelPXK.DataBound += (s, e) => FormatSoHangHoaGrid(panelPXK.Grid, "S10F_Onhand.gPXK");
            panelPXK.Grid.DoubleClick += (s, e) => OpenChungTu(panelPXK.Grid);

            // --- Phiếu nhập kho ---
            panelPNK.SetQuickFilters(string.Empty,
                OverviewQuickFilter.All("Tất cả"),
                OverviewQuickFilter.Where("mua", "Mua hàng", r => LoaiCTMuaHang.Contains(OverviewRow.Text(r, "LoaiCT"))),
                OverviewQuickFilter.Where("tra", "Khách trả hàng", r => LoaiCTTraHang.Contains(OverviewRow.Text(r, "LoaiCT"))),
                OverviewQuickFilter.Where("khac", "Nhập khác",
                    r =>
                    {
                        // LoaiCT is read once and tested against both sets; a row counts as "other
                        // import" only when it is neither a purchase nor a customer return.
                        string loai = OverviewRow.Text(r, "LoaiCT");
                        return !LoaiCTMuaHang.Contains(loai) && !LoaiCTTraHang.Contains(loai);
                    }));
            panelPNK.SubTotalCols = new[] { "SoLuong", "ThanhTien", "SoLuongCW" };
            panelPNK.SummaryBuilder = BuildSummaryPhieuNhap;
            panelPNK.DataBound += (s, e) => FormatSoHangHoaGrid(panelPNK.Grid, "S10F_Onhand.gPNK");
            panelPNK.Grid.DoubleClick += (s, e) => OpenChungTu(panelPNK.Grid);

            // --- Thống kê bán theo chu kỳ ---
            panelTKSL.SummaryBuilder = BuildSummaryThongKe;
            panelTKSL.DataBound += (s, e) =>
            {
                panelTKSL.Grid.SetFormatGrid("S10F_Onhand.gvTKSLBan");
                FormatDefaults(panelTKSL.Grid);
                FormatThongKeGrid(panelTKSL.Grid);
            };

            // --- Khách hàng mua nhiều ---
            panelKHMua.SetQuickFilters(
                "Sắp theo",
                OverviewQuickFilter.OrderByDescending("tien", "Tổng tiền", r => OverviewRow.Num(r, "TongThanhTien")),
                OverviewQuickFilter.OrderByDescending("sl", "Số lượng", r => OverviewRow.Num(r, "TongSoLuong")),
                OverviewQuickFilter.OrderByDescending("lan", "Số lần mua", r => OverviewRow.Num(r, "SoLanMua")));
            // Sort filters order customers descending by money, quantity or purchase count; these
            // three columns are also subtotaled.
            panelKHMua.SubTotalCols = new[] { "TongSoLuong", "TongThanhTien", "SoLanMua" };
            panelKHMua.SummaryBuilder = BuildSummaryKhachHang;
            panelKHMua.DataBound += (s, e) =>
            {
                panelKHMua.Grid.SetFormatGrid("S10F_Onhand.gvTopKHMua");
                FormatDefaults(panelKHMua.Grid);
            };
        }

        /// <summary>Cùng khung với panelDHB/panelDHM: Tất cả / Chưa / Một phần đã.</summary>
        private void SetupDonHangPanel(OverviewGridPanel panel, string doneCol, string chuaText, string motPhanText, string doneLabel, string remainLabel, Color remainColor, string gridName, string defaultLoaiCT)
        {
            // Rows are split by the delivered or received column: zero or less means nothing done
            // yet, anything above zero means partly done. For example, a sales order line with
            // SoLuongDaGiao 0 lands in "Chưa giao", one with 3 in "Giao một phần".
            panel.SetQuickFilters(string.Empty,
                OverviewQuickFilter.All("Tất cả"),
                OverviewQuickFilter.Where("chua", chuaText, r => OverviewRow.Num(r, doneCol) <= 0),
                OverviewQuickFilter.Where("mot", motPhanText, r => OverviewRow.Num(r, doneCol) > 0));
            panel.SubTotalCols = new[] { "SoLuong", doneCol, "SoLuongCL", "ThanhTien" };
            // The same five stats serve both order tabs; only the done column, its label and the
            // accent color of the remaining quantity change.
            panel.SummaryBuilder = dt => new[]
            {
                new OverviewStat("Số đơn hàng", Num(DistinctCount(dt, "SoDonHang"))),
                new OverviewStat("SL đặt", Num(OverviewRow.Sum(dt, "SoLuong"))),
                new OverviewStat(doneLabel, Num(OverviewRow.Sum(dt, doneCol)), SydaraTheme.ReadableOnWhite(SydaraTheme.Success)),
                new OverviewStat(remainLabel, Num(OverviewRow.Sum(dt, "SoLuongCL")), SydaraTheme.ReadableOnWhite(remainColor)),
                new OverviewStat("Giá trị đơn hàng", SydaraTheme.Money(OverviewRow.Sum(dt, "ThanhTien")))
            };
            panel.DataBound += (s, e) =>
            {
                panel.Grid.SetFormatGrid(gridName);
                FormatDefaults(panel.Grid);
                FormatStatusColumn(panel.Grid);
                // Lot and expiry columns follow optLotDate; order grids have no position or
                // catch-weight toggles.
                SetColumnVisible(panel.Grid, "SoLot", optLotDate);
                SetColumnVisible(panel.Grid, "HanDung", optLotDate);
            };
            // Order rows may carry no LoaiCT, so "DHB" or "DHM" is passed as the document type
            // OpenChungTu falls back to.
            panel.Grid.DoubleClick += (s, e) => OpenChungTu(panel.Grid, defaultLoaiCT);
        }

        private void SetupOptionsMenu()
        {
            menuOptions = new ContextMenuStrip
            {
                ShowCheckMargin = true,
                ShowImageMargin = false,
                Font = new Font("Segoe UI", 9f)
            };

            // AddOption skips any item whose system setting is off, so the menu holds only options
            // the system allows; warehouse grouping is passed true and is always listed.
            AddOption("Hiện Lô / Hạn dùng", PosThietLap.IsQLLotDate, optLotDate, v => optLotDate = v);
            AddOption("Hiện vị trí kho", PosThietLap.QLViTriKho, optViTriKho, v => optViTriKho = v);
            AddOption("Hiện màu / size", PosThietLap.IsQLSizeItem, optMauSize, v => optMauSize = v);
            AddOption("Hiện ĐVT catch weight", PosThietLap.IsQLCatchWeight, optDVTCW, v => optDVTCW = v);
            menuOptions.Items.Add(new ToolStripSeparator());
            AddOption("Tính khả dụng theo đơn hàng", PosThietLap.IsQLDonHang, optKhaDung, v => optKhaDung = v);
            AddOption("Gom nhóm kho", true, optNhomKho, v => optNhomKho = v);
            // Keeps the menu open after an item is clicked, so several options can be toggled in
            // one visit; each toggle still triggers its own reload.
            menuOptions.Closing += (s, e) =>
            {
                if (e.CloseReason == ToolStripDropDownCloseReason.ItemClicked) e.Cancel = true;
            };

            // The options menu is reachable only from the detailed stock panel's button.
            panelTK.AddMenuButton("Tùy chọn hiển thị", IconChar.SlidersH, menuOptions);
        }

        private void AddOption(string text, bool available, bool value, Action<bool> setter)
        {
            if (!available) return;

            var item = new ToolStripMenuItem(text)
            {
                CheckOnClick = true,
                Checked = value
            };
            // The field is set before reloading so LoadDataAll snapshots the new value.
            item.CheckedChanged += (s, e) =>
            {
                setter(item.Checked);
                // Changes made while initializing do not reload; Load performs one full load after
                // setup.
                if (!initializing) LoadDataAll(CurrentMaHang());
            };
            menuOptions.Items.Add(item);
        }

        // =====================================================================
        //  TẢI DỮ LIỆU
        // =====================================================================

        /// <summary>Tải thông tin hàng + tồn kho (2 thao tác tức thời, song song).</summary>
        private async void LoadDataAll(string mahang)
        {
            // With no code and no list, the header shows its empty state and ApplyOnhandData(null)
            // zeroes the cards and clears the stock grids.
            if (string.IsNullOrEmpty(mahang) && string.IsNullOrEmpty(Mahangs))
            {
                ShowProductEmpty();
                ApplyOnhandData(null);
                return;
            }

            // In list mode the list replaces the single code for both fetches and for loadedKey.
            string hh = string.IsNullOrEmpty(Mahangs) ? mahang : Mahangs;
            // This load's stamp; any later call makes it stale.
            int version = ++loadVersion;
            loadedKey = hh;
            // Clearing the tab cache, the overview key and the tab counts makes every tab fetch
            // again for the new key.
            tabLoadedKey.Clear();
            overviewLoadedKey = null;
            ResetTabCounts();

            // Form state is copied into locals before Task.Run, so the background fetch uses the
            // values at request time even if an option is toggled meanwhile.
            DateTime denNgay = DateTime.Now;
            string maKho = MaKho;
            bool showMauSize = optMauSize, dvtCW = optDVTCW, showLotDate = optLotDate,
                 showViTriKho = optViTriKho, nhomKho = optNhomKho, aVariable = optKhaDung;
            string lang = CurrentUser.Language;
            string vitrikho = PosThietLap.QLViTriKho ? MaViTri : "";

            // Disabled with a spinner icon until the newest load finishes; the finally block
            // restores it.
            btnRefresh.Enabled = false;
            btnRefresh.IconChar = IconChar.Spinner;
            try
            {
                UseWaitCursor = true;
                // Product info and stock are fetched in parallel on the thread pool.
                Task<DataTable> tInfo = Task.Run(() => S10_OnhandData.FetchThongTinHangHoa(hh));
                Task<DataTable> tOnhand = Task.Run(() => S10_OnhandData.FetchOnhand(
                    denNgay, maKho, hh, showMauSize, dvtCW, showLotDate, showViTriKho, nhomKho, aVariable, lang, vitrikho));

                // If either fetch throws, the await rethrows and the catch below handles it.
                await Task.WhenAll(tInfo, tOnhand);
                // A stale or disposed form discards the results. For example, a load for A takes
                // version 1, the user picks B and version 2 starts; when A finishes 1 differs from
                // 2 and nothing is shown.
                if (version != loadVersion || IsDisposed) return;

                DisplayProductInfo(tInfo.Result);
                ApplyOnhandData(tOnhand.Result);
                // Passes the load key, but LoadTab itself works from CurrentMaHang.
                LoadCurrentTabDetail(hh);
            }
            catch (Exception ex)
            {
                // Failures are always logged; the user is warned only when this load is still the
                // current one.
                log.Error("S10F_OnhandV2: lỗi nạp tồn kho tức thời MaHang={0}. {1}", hh, ex);
                if (version == loadVersion && !IsDisposed)
                    Msg.Warning("Lỗi khi nạp dữ liệu: " + ex.Message);
            }
            finally
            {
                // Only the newest load restores the cursor and button, so an older load finishing
                // late does not re-enable them while a newer one is still running.
                if (version == loadVersion && !IsDisposed)
                {
                    UseWaitCursor = false;
                    btnRefresh.Enabled = true;
                    btnRefresh.IconChar = IconChar.SyncAlt;
                }
            }
        }

        private void ShowProductEmpty()
        {
            lblTenHang.Text = "Vui lòng chọn mặt hàng";
            lblTrangThai.Visible = false;
            lblNhom.Text = "Nhóm hàng: Chưa phân loại";
            lblDinhMuc.Text = "Tồn tối thiểu: 0   |   Tồn tối đa: 0";
            tonToiThieu = 0;
            tonToiDa = 0;
            pnlAvatar.Invalidate();
        }

        /// <summary>Đổ thông tin hàng hóa từ dòng đầu tiên.</summary>
        private void DisplayProductInfo(DataTable dtInfo)
        {
            // With no info row the header shows its empty state, but the code itself is put in the
            // title so the user still sees which item was asked for.
            if (dtInfo == null || dtInfo.Rows.Count == 0)
            {
                ShowProductEmpty();

                string hh = CurrentMaHang();
                if (!string.IsNullOrEmpty(hh)) lblTenHang.Text = hh;
                return;
            }

            // Only the first row is read; any further rows are ignored.
            DataRow row = dtInfo.Rows[0];
            string nhom = OverviewRow.Text(row, "TenNhom");
            string dvt = OverviewRow.Text(row, "MaDVT");
            tonToiThieu = OverviewRow.Num(row, "TonToiThieu");
            tonToiDa = OverviewRow.Num(row, "TonToiDa");
            // Only a value of exactly 1 marks the item as discontinued.
            bool ngung = OverviewRow.Num(row, "NgungTheoDoi") == 1;

            lblTenHang.Text = OverviewRow.Text(row, "MaHang") + " - " + OverviewRow.Text(row, "TenHang");
            lblNhom.Text = "Nhóm hàng: " + (string.IsNullOrEmpty(nhom) ? "Chưa phân loại" : nhom) + "   |   ĐVT: " + (string.IsNullOrEmpty(dvt) ? "—" : dvt);
            lblDinhMuc.Text = "Tồn tối thiểu: " + Num(tonToiThieu) + "   |   Tồn tối đa: " + Num(tonToiDa);

            // The item's unit is preselected only when the unit combo is empty, so a unit the user
            // picked survives a refresh.
            if (!string.IsNullOrEmpty(dvt) && string.IsNullOrEmpty(cboDVT.SelectedValue))
                cboDVT.SelectedValue = dvt;

            Color statusColor = ngung ? SydaraTheme.Danger : SydaraTheme.Success;
            lblTrangThai.Text = ngung ? "Ngừng kinh doanh" : "Đang kinh doanh";
            lblTrangThai.BackColor = SydaraTheme.Tint(statusColor, 0.15);
            lblTrangThai.ForeColor = SydaraTheme.ReadableOnWhite(statusColor);
            lblTrangThai.Visible = true;
            // The badge sits to the right of the title, so it is repositioned after the title text
            // changes; lblTenHang_SizeChanged does the same when the label resizes.
            PlaceStatusBadge();
            pnlAvatar.Invalidate();
        }

        /// <summary>Đổ số liệu tồn kho vào thẻ chỉ số + tab "Tồn kho chi tiết" + tab "Tồn kho theo từng kho".</summary>
        private void ApplyOnhandData(DataTable dt)
        {
            // Adds a bool "flagset" column defaulting to false; it is listed in TechnicalCols.
            if (dt != null) DataUtil.AddColumnDf(dt, "flagset", typeof(bool), false);

            // Stock is summed over every row, across all warehouses, lots and positions.
            double ton = OverviewRow.Sum(dt, "SLDK");
            // Order quantities repeat on every stock row of an item, so they are summed once per
            // item by SumPerItem.
            double dhb = SumPerItem(dt, "SoLuongDHB");
            double dhm = SumPerItem(dt, "SoLuongDHM");
            // Available stock is stock minus pending sales orders, for example 120 − 30 = 90.
            double khaDung = ton - dhb;
            dvtHienThi = dt != null && dt.Rows.Count > 0 ? OverviewRow.Text(dt.Rows[0], "DVT") : string.Empty;

            // Built from the same table, so the detail tab and the per-warehouse grid always show
            // one load's data.
            DataTable tongTheoKho = BuildKhoSummaryTable(dt);

            // The warehouse count is the number of summary rows, zero when there is no data.
            UpdateKpis(ton, khaDung, dhb, dhm, tongTheoKho?.Rows.Count ?? 0);
            panelTK.Bind(dt);
            panelKho.Bind(tongTheoKho);
            // A null table yields a null count, which leaves the tab caption without a number.
            SetTabCount(tabTonKho, dt?.Rows.Count);
        }

        private static double SumPerItem(DataTable dt, string column)
        {
            // No table or no such column gives 0.
            if (dt == null || !dt.Columns.Contains(column))
                return 0;

            // SLDH tính riêng cho từng mặt hàng — không gom khi một mặt hàng có nhiều mã kho.
            return dt.AsEnumerable()
                .GroupBy(r => OverviewRow.Text(r, "MaHang") + "\u0001" + OverviewRow.Text(r, "MaBienThe"))
                .Sum(g => g.Max(r => OverviewRow.Num(r, column)));
        }

        /// <summary>Mỗi kho một dòng — SL tồn của cả kho đó.</summary>
        private static DataTable BuildKhoSummaryTable(DataTable dt)
        {
            // A null table passes through as null, which UpdateKpis turns into a warehouse count
            // of 0.
            if (dt == null)
                return null;

            var tk = new DataTable();
            tk.Columns.Add("MaKho", typeof(string));
            tk.Columns.Add("SLDK", typeof(double));
            tk.Columns.Add("DVT", typeof(string));

            // One row per warehouse: rows of K1 with 5 and 7 give K1 = 12, and the unit shown is
            // that of the group's first row.
            var groups = dt.AsEnumerable().GroupBy(r => OverviewRow.Text(r, "MaKho"));
            foreach (var g in groups)
                tk.Rows.Add(g.Key, g.Sum(r => OverviewRow.Num(r, "SLDK")), OverviewRow.Text(g.FirstOrDefault(), "DVT"));

            return tk;
        }

        private void UpdateKpis(double ton, double khaDung, double dhb, double dhm, int soKho)
        {
            // With a unit the stock subtitle reads "<unit> · trên n kho"; without one the prefix
            // is empty.
            var prefix = string.IsNullOrEmpty(dvtHienThi) ? string.Empty : dvtHienThi + " · ";
            metrics.SetValue(KeyTon, Num(ton), soKho > 0 ? $"{prefix}trên {soKho} kho" : "Chưa có tồn kho");
            // The value is always stock minus pending sales; only the subtitle reflects whether
            // availability is computed from orders.
            metrics.SetValue(KeyKhaDung, Num(khaDung), optKhaDung ? "= Tồn kho − Chờ xuất" : "Chưa tính theo đơn hàng");
            metrics.SetValue(KeyDHB, Num(dhb), "Số lượng đặt bán chưa giao");
            metrics.SetValue(KeyDHM, Num(dhm), "Số lượng đặt mua chưa nhận");

            var card = metrics.GetCard(KeyDinhMuc);
            // Checked in order: no limits, below min, above max, otherwise within. With min 50 and
            // max 200, stock 30 shows "Thiếu 20" and stock 250 shows "Vượt 50".
            if (tonToiThieu <= 0 && tonToiDa <= 0)
            {
                card.Accent = SydaraTheme.TextMuted;
                card.SetValue("Chưa đặt định mức", "Chưa khai báo tồn tối thiểu / tối đa");
            }
            else if (ton < tonToiThieu)
            {
                card.Accent = SydaraTheme.Danger;
                card.SetValue("Dưới định mức", "Thiếu " + Num(tonToiThieu - ton) + " so với tối thiểu " + Num(tonToiThieu));
            }
            else if (tonToiDa > 0 && ton > tonToiDa)
            {
                card.Accent = SydaraTheme.Warning;
                card.SetValue("Vượt định mức", "Vượt " + Num(ton - tonToiDa) + " so với tối đa " + Num(tonToiDa));
            }
            else
            {
                card.Accent = SydaraTheme.Success;
                card.SetValue("Trong định mức", "Tối thiểu " + Num(tonToiThieu) + " · Tối đa " + Num(tonToiDa));
            }
        }

        /// <summary>Lưới nhỏ của tab "Tổng quan": bán hàng 12 tháng gần nhất.</summary>
        private async void LoadOverview(string mahang)
        {
            // Skips an empty code or one whose grid is already shown; the key is set before the
            // fetch so a second call during the fetch does not start another.
            if (string.IsNullOrEmpty(mahang) || overviewLoadedKey == mahang)
                return;

            overviewLoadedKey = mahang;
            // The version is captured, not bumped, so a LoadDataAll started meanwhile makes this
            // result stale.
            int version = loadVersion;
            try
            {
                // When the section is hidden nothing is fetched, yet the key stays recorded so
                // later visits skip straight through.
                if (this.secTKSL.Visible)
                {
                    // First day of the current month; the title covers that month and the eleven
                    // before it, twelve months in all.
                    DateTime thangCuoi = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                    this.secTKSL.Title = $"Bán hàng 12 tháng gần nhất ({thangCuoi.AddMonths(-11):MM/yyyy} – {thangCuoi:MM/yyyy})";

                    DataTable dtThang = await Task.Run(() => S10_OnhandData.FetchBanTheoThang(mahang));
                    if (version != loadVersion || IsDisposed) return;
                    BindSmallGrid(gOverviewTKSL, dtThang, GridBanTheoThang, FormatBanTheoThangGrid);
                }
            }
            catch (Exception ex)
            {
                log.Error("S10F_OnhandV2: lỗi nạp Tổng quan MaHang={0}. {1}", mahang, ex);
                // Clearing the key lets the next visit retry, but only if this load is still
                // current.
                if (!IsDisposed && version == loadVersion) { overviewLoadedKey = null; Msg.Warning("Lỗi khi nạp dữ liệu: " + ex.Message); }
            }
        }

        /// <summary>Lưới bên trong một section của tab Tổng quan — Redraw = false cho đến khi Grid load xong.</summary>
        private static void BindSmallGrid(FlatGrid grid, DataTable dt, string gridName, Action<FlatGrid> format)
        {
            // Drawing is suspended while data and format are applied, and the finally block turns
            // it back on even if formatting throws.
            grid.Redraw = false;
            try
            {
                // Setting null before the table makes the grid rebind even when it receives the
                // same table again.
                grid.DataSource = null;
                grid.DataSource = dt;
                grid.SetFormatGrid(gridName);
                FormatDefaults(grid);
                format?.Invoke(grid);
            }
            finally
            {
                grid.Redraw = true;
            }
        }

        /// <summary>Nạp tab đang active nếu chưa nạp cho mã hàng hiện tại.</summary>
        private void LoadCurrentTabDetail(string mahang)
        {
            // Dispatches by the selected tab; the language is read once and captured by each fetch
            // lambda.
            TabPage tab = tabControl.SelectedTab;
            string lang = CurrentUser.Language;

            if (tab == tabTongQuan)
                LoadOverview(mahang);
            else if (tab == tabDHB)
                LoadTab(tabDHB, panelDHB, hh => S10_OnhandData.FetchDonHangBan(hh, 500, lang));
            else if (tab == tabDHM)
                LoadTab(tabDHM, panelDHM, hh => S10_OnhandData.FetchDonHangMua(hh, 500, lang));
            else if (tab == tabPXK)
                LoadTab(tabPXK, panelPXK, hh => S10_OnhandData.FetchPhieuXuatKho(hh, 500, lang));
            else if (tab == tabPNK)
                LoadTab(tabPNK, panelPNK, hh => S10_OnhandData.FetchPhieuNhapKho(hh, 500, lang));
            else if (tab == tabTKSL)
                LoadTab(tabTKSL, panelTKSL, hh => S10_OnhandData.FetchThongKeBan(hh, lang), showCount: false);
            else if (tab == tabKHMua)
                LoadTab(tabKHMua, panelKHMua, hh => S10_OnhandData.FetchTopKhachHang(hh, 50));
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab changes made during Load setup are ignored; LoadDataAll loads the active tab
            // afterwards.
            if (initializing) return;
            LoadCurrentTabDetail(CurrentMaHang());
        }

        private async void LoadTab(TabPage tab, OverviewGridPanel panel, Func<string, DataTable> fetch, bool showCount = true)
        {
            // Detail tabs are keyed by the single current code, not by the list in Mahangs.
            string mahang = CurrentMaHang();
            if (string.IsNullOrEmpty(mahang)) return;

            // Already loaded for this code, so nothing is fetched.
            if (tabLoadedKey.TryGetValue(tab, out string loaded) && loaded == mahang)
                return;

            // Marked before the await so switching back to this tab during the fetch does not
            // start a second one.
            tabLoadedKey[tab] = mahang;
            DataTable dt;
            try
            {
                dt = await Task.Run(() => fetch(mahang));
            }
            catch (Exception ex)
            {
                log.Error("S10F_OnhandV2: lỗi nạp tab {0} MaHang={1}. {2}", tab.Name, mahang, ex);
                // The mark is removed only if it still belongs to this request, allowing a retry
                // without disturbing a newer load.
                if (!IsDisposed && tabLoadedKey.TryGetValue(tab, out string k) && k == mahang) { tabLoadedKey.Remove(tab); Msg.Warning("Lỗi khi nạp dữ liệu: " + ex.Message); }
                return;
            }

            if (IsDisposed) return;
            // The result is dropped if the item changed or the mark was cleared or replaced, for
            // example by LoadDataAll clearing the cache mid-fetch.
            if (CurrentMaHang() != mahang || !tabLoadedKey.TryGetValue(tab, out string current) || current != mahang)
                return;

            panel.Bind(dt);
            if (showCount) SetTabCount(tab, dt?.Rows.Count);
        }

        /// <summary>Nhãn tab gốc được lưu 1 lần ở constructor — tránh cộng dồn khi lưu/nạp lại.</summary>
        private void ResetTabCounts()
        {
            // Every recorded tab gets its plain caption back, hidden tabs included.
            foreach (var kv in tabBaseText)
                kv.Key.Text = kv.Value;
            tabControl.Invalidate();
        }

        private void SetTabCount(TabPage tab, int? count)
        {
            // Tabs not recorded in the constructor are left alone.
            if (!tabBaseText.TryGetValue(tab, out string baseText))
                return;

            // A count of 25 gives "Phiếu xuất kho (25)"; a null count restores the plain caption.
            tab.Text = count.HasValue ? $"{baseText} ({count.Value})" : baseText;
            tabControl.Invalidate();
        }

        // =====================================================================
        //  ĐỊNH DẠNG LƯỚI
        // =====================================================================

        private void FormatGridKho(FlatGrid grid)
        {
            // Skipped when nothing is bound, as after ApplyOnhandData(null).
            if (grid.DataSource == null) return;

            grid.SetFormatGrid("S10F_Onhand.gOverviewKho");
            FormatDefaults(grid);

            // Fixed captions and widths are applied after the defaults, so they win for these
            // three columns.
            grid.Column("MaKho").Caption("Mã kho").Width(100);
            grid.Column("SLDK").Caption("SL tồn").Width(100);
            grid.Column("DVT").Caption("ĐVT").Width(60);
        }

        private void VisibleColTonKho()
        {
            var grid = panelTK.Grid;
            SetColumnVisible(grid, "SoLot", optLotDate);
            SetColumnVisible(grid, "HanDung", optLotDate);
            SetColumnVisible(grid, "ViTriKho", optViTriKho);
            SetColumnVisible(grid, "MaDVTCW", optDVTCW);
            SetColumnVisible(grid, "SoLuongCW", optDVTCW);
        }

        private void FormatSoHangHoaGrid(FlatGrid grid, string gridName)
        {
            grid.SetFormatGrid(gridName);
            FormatDefaults(grid);
            FormatStatusColumn(grid);
            SetColumnVisible(grid, "SoLot", optLotDate);
            SetColumnVisible(grid, "HanDung", optLotDate);
            SetColumnVisible(grid, "MaDVTCW", optDVTCW);
            SetColumnVisible(grid, "SoLuongCW", optDVTCW);
        }

        /// <summary>Cột trạng thái: hiện tên, ẩn cột mã/màu, đặt ngay sau số đơn hàng / số chứng từ.</summary>
        private static void FormatStatusColumn(FlatGrid grid)
        {
            // The grid is cast to DataGridView to reach its Columns collection; grids without a
            // status name column are left as they are.
            if (!((DataGridView)grid).Columns.Contains("TenTrangThai"))
                return;

            grid.Column("TenTrangThai").Caption("Trạng thái").Width(130).Display(true);
            SetColumnVisible(grid, "TrangThaiCT", false);
            SetColumnVisible(grid, "TrangThaiCTColor", false);

            // Sau Số đơn hàng / Số chứng từ
            string refCol = ((DataGridView)grid).Columns.Contains("SoDonHang") ? "SoDonHang" :
                            ((DataGridView)grid).Columns.Contains("SoChungTu") ? "SoChungTu" : null;
            if (refCol != null)
            {
                // Moves the status just after the reference column: with SoDonHang at display
                // index 2 it goes to 3. When the reference column is last, no move is made.
                int pos = ((DataGridView)grid).Columns[refCol].DisplayIndex + 1;
                if (pos < ((DataGridView)grid).Columns.Count)
                    ((DataGridView)grid).Columns["TenTrangThai"].DisplayIndex = pos;
            }
        }

        private static void FormatDefaults(FlatGrid grid)
        {
            OverviewGridFormat.ApplyDefaults(grid, DefaultCaptions, MoneyCols, TechnicalCols);
        }

        private static void FormatThongKeGrid(FlatGrid grid)
        {
            // Only grids that carry DienGiai, the cycle description, get these captions.
            if (!((DataGridView)grid).Columns.Contains("DienGiai"))
                return;

            grid.Column("DienGiai").Caption("Chu kỳ").Width(200);
            grid.Column("SoLuong").Caption("Số lượng").Width(90);
            grid.Column("ThanhTien").Caption("Thành tiền").Width(120);
        }

        /// <summary>Hiển thị bán hàng 12 tháng gần nhất, có thanh tỷ trọng.</summary>
        private static void FormatBanTheoThangGrid(FlatGrid grid)
        {
            if (!((DataGridView)grid).Columns.Contains("Thang"))
                return;

            DataTable dt = grid.DataSource as DataTable;
            // The largest share scales the progress bars; an empty or unbound table gives 0.
            double tyTrongMax = dt == null || dt.Rows.Count == 0 ? 0 : dt.AsEnumerable().Max(r => OverviewRow.Num(r, "TyTrong"));

            grid.Column("Thang").Caption("Tháng").Width(94);
            grid.Column("SoLuong").Caption("Số lượng").Width(76);
            grid.Column("ThanhTien").Caption("Doanh thu").Width(108);
            grid.Column("SoSanh").Caption("So tháng trước").Width(112);
            grid.Column("TyTrong").Caption("Tỷ trọng SL").Format("0%").ProgressBar(tyTrongMax);

            ((DataGridView)grid).Columns["SoSanh"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            ((DataGridView)grid).Columns["TyTrong"].MinimumWidth = 70;

            ((DataGridView)grid).Columns["TyTrong"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            // Quantity and revenue are totaled in the grid footer.
            grid.WithSubTotalCols("SoLuong", "ThanhTien");
        }

        /// <summary>Tháng có dấu "*" hiện chữ nghiêng + xám; SoSanh tô màu tăng/giảm.</summary>
        private void gOverviewTKSL_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells have index −1, and grids without the month column are not formatted.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || !gOverviewTKSL.Columns.Contains("Thang"))
                return;

            DataGridViewRow row = gOverviewTKSL.Rows[e.RowIndex];
            if (!(row.DataBoundItem is DataRowView rowView)) return;
            DataRow dataRow = rowView.Row;
            if (dataRow == null) return;

            // A month ending in "*" is drawn italic and grey in every cell, and the return means
            // its SoSanh cell gets no up/down color.
            if (OverviewRow.Text(dataRow, "Thang").EndsWith("*"))
            {
                // The italic font is made once from the grid font, reused for every cell, and
                // disposed when the form is disposed.
                e.CellStyle.Font = italicFont ?? (italicFont = new Font(gOverviewTKSL.Font, FontStyle.Italic));
                e.CellStyle.ForeColor = SydaraTheme.TextSecondary;
                return;
            }

            if (gOverviewTKSL.Columns[e.ColumnIndex].Name == "SoSanh")
            {
                // Color comes from the sign at the start of the text: "+" green, "-" red, anything
                // else keeps the default color.
                string soSanh = OverviewRow.Text(dataRow, "SoSanh");
                if (soSanh.StartsWith("+")) e.CellStyle.ForeColor = SydaraTheme.ReadableOnWhite(SydaraTheme.Success);
                else if (soSanh.StartsWith("-")) e.CellStyle.ForeColor = SydaraTheme.ReadableOnWhite(SydaraTheme.Danger);
            }
        }

        private static void SetColumnVisible(FlatGrid grid, string column, bool visible)
        {
            // Missing columns are ignored, so one call works across grids whose tables have
            // different columns.
            if (((DataGridView)grid).Columns.Contains(column))
                grid.Column(column).Display(visible);
        }

        // =====================================================================
        //  TỔNG HỢP TỪNG TAB
        // =====================================================================

        private IEnumerable<OverviewStat> BuildSummaryTonKho(DataTable dt)
        {
            // An iterator, so optKhaDung is read when the panel enumerates the stats, not when the
            // builder is assigned.
            yield return new OverviewStat("Số dòng tồn", Num(dt.Rows.Count));
            yield return new OverviewStat("Số kho", Num(DistinctCount(dt, "MaKho")));
            yield return new OverviewStat("Tổng tồn", Num(OverviewRow.Sum(dt, "SLDK")), SydaraTheme.ReadableOnWhite(SydaraTheme.Primary));
            if (optKhaDung)
            {
                // SLDH tính một lần/mặt hàng — không cộng dồn theo từng dòng tồn kho.
                double khaDung = OverviewRow.Sum(dt, "SLDK") - SumPerItem(dt, "SoLuongDHB");
                yield return new OverviewStat("Khả dụng", Num(khaDung), SydaraTheme.ReadableOnWhite(SydaraTheme.Success));
            }

            // Counts rows with negative stock; the stat turns red when any exist.
            int am = dt.AsEnumerable().Count(r => OverviewRow.Num(r, "SLDK") < 0);
            yield return new OverviewStat("Dòng âm kho", Num(am), am > 0 ? SydaraTheme.Danger : Color.Empty);
        }

        private static IEnumerable<OverviewStat> BuildSummaryPhieuXuat(DataTable dt)
        {
            var rows = dt.AsEnumerable().ToList();
            // Only sales invoice rows count as sales exports; all other exports are the rest, for
            // example 100 total minus 70 sales gives 30.
            double xuatBan = rows.Where(r => LoaiCTHoaDonBan.Contains(OverviewRow.Text(r, "LoaiCT"))).Sum(r => OverviewRow.Num(r, "SoLuong"));
            double tong = OverviewRow.Sum(dt, "SoLuong");
            yield return new OverviewStat("Số chứng từ", Num(DistinctCount(dt, "SoChungTu")));
            yield return new OverviewStat("Tổng SL xuất", Num(tong));
            yield return new OverviewStat("Xuất bán", Num(xuatBan), SydaraTheme.ReadableOnWhite(SydaraTheme.Primary));
            yield return new OverviewStat("Xuất khác", Num(tong - xuatBan), SydaraTheme.TextSecondary);
            yield return new OverviewStat("Giá trị xuất", SydaraTheme.Money(OverviewRow.Sum(dt, "ThanhTien")));
        }

        private static IEnumerable<OverviewStat> BuildSummaryPhieuNhap(DataTable dt)
        {
            // Only purchase rows feed the average price, so returns and other imports do not
            // affect it.
            var rows = dt.AsEnumerable().Where(r => LoaiCTMuaHang.Contains(OverviewRow.Text(r, "LoaiCT"))).ToList();
            double soLuongMua = rows.Sum(r => OverviewRow.Num(r, "SoLuong"));
            double thanhTienMua = rows.Sum(r => OverviewRow.Num(r, "ThanhTien"));

            yield return new OverviewStat("Số chứng từ", Num(DistinctCount(dt, "SoChungTu")));
            yield return new OverviewStat("Tổng SL nhập", Num(OverviewRow.Sum(dt, "SoLuong")), SydaraTheme.ReadableOnWhite(SydaraTheme.Success));
            yield return new OverviewStat("Nhập mua", Num(soLuongMua));
            // Average purchase price is purchase value over purchase quantity, rounded, for
            // example 1,000,000 / 40 = 25,000; with no purchases a dash is shown.
            yield return new OverviewStat("Giá nhập bình quân", soLuongMua > 0 ? SydaraTheme.Money(Math.Round(thanhTienMua / soLuongMua)) : "—");
            yield return new OverviewStat("Giá trị nhập", SydaraTheme.Money(OverviewRow.Sum(dt, "ThanhTien")));
        }

        /// <summary>Thống kê bán theo chu kỳ: tối đa 6 chu kỳ chính.</summary>
        private static IEnumerable<OverviewStat> BuildSummaryThongKe(DataTable dt)
        {
            // Bỏ các chu kỳ "trước"/"hôm qua"; nếu không còn dòng nào thì lấy tất cả.
            var rows = dt.AsEnumerable().ToList();
            var chuKyChinh = rows.Where(r =>
            {
                string dienGiai = OverviewRow.Text(r, "DienGiai");
                return dienGiai.IndexOf("trước", StringComparison.OrdinalIgnoreCase) < 0
                    && dienGiai.IndexOf("hôm qua", StringComparison.OrdinalIgnoreCase) < 0;
            }).ToList();
            // If every row was filtered out, all rows are used instead.
            if (chuKyChinh.Count == 0) chuKyChinh = rows;

            // The first six rows in table order become stats.
            return chuKyChinh.Take(6).Select(r =>
            {
                string dienGiai = OverviewRow.Text(r, "DienGiai");
                // The "Số lượng bán " prefix is cut and the next letter capitalized, so "Số lượng
                // bán tuần này" shows as "Tuần này".
                if (dienGiai.StartsWith("Số lượng bán ", StringComparison.OrdinalIgnoreCase))
                {
                    dienGiai = dienGiai.Substring("Số lượng bán ".Length);
                    dienGiai = dienGiai.Length > 0 ? char.ToUpper(dienGiai[0]) + dienGiai.Substring(1) : dienGiai;
                }
                return new OverviewStat(dienGiai, Num(OverviewRow.Num(r, "SoLuong")) + " · " + SydaraTheme.Money(OverviewRow.Num(r, "ThanhTien")));
            }).ToList();
        }

        private static IEnumerable<OverviewStat> BuildSummaryKhachHang(DataTable dt)
        {
            double tongTien = OverviewRow.Sum(dt, "TongThanhTien");
            // Takes the first three rows in the order the table holds them.
            double top3 = dt.AsEnumerable().Take(3).Sum(r => OverviewRow.Num(r, "TongThanhTien"));

            yield return new OverviewStat("Số khách hàng", Num(dt.Rows.Count));
            yield return new OverviewStat("Tổng SL đã mua", Num(OverviewRow.Sum(dt, "TongSoLuong")));
            yield return new OverviewStat("Tổng số lần mua", Num(OverviewRow.Sum(dt, "SoLanMua")));
            yield return new OverviewStat("Tổng tiền", SydaraTheme.Money(tongTien));
            // Share of the first three in total money, rounded: 600 out of 1,000 gives "60%"; a
            // zero total shows a dash.
            yield return new OverviewStat("3 khách đầu chiếm", tongTien > 0 ? $"{Math.Round(top3 / tongTien * 100)}%" : "—", SydaraTheme.ReadableOnWhite(SydaraTheme.Primary));
        }

        private static int DistinctCount(DataTable dt, string column)
        {
            if (dt == null || !dt.Columns.Contains(column))
                return 0;

            // Blank values are not counted, so rows without a document number do not add a
            // distinct entry.
            return dt.AsEnumerable().Select(r => OverviewRow.Text(r, column)).Where(v => v.Length > 0).Distinct().Count();
        }

        private static string Num(double value)
        {
            return SydaraTheme.Number(value);
        }

        // =====================================================================
        //  HEADER + DÙNG LẠI TỒN KHO
        // =====================================================================

        private void lblTenHang_SizeChanged(object sender, EventArgs e)
        {
            PlaceStatusBadge();
        }

        private void PlaceStatusBadge()
        {
            // Placed 10 pixels right of the title and centered on its height, nudged down one
            // pixel.
            lblTrangThai.Location = new Point(lblTenHang.Right + 10, lblTenHang.Top + (lblTenHang.Height - lblTrangThai.Height) / 2 + 1);
        }

        private void pnlAvatar_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            Color accent = SydaraTheme.Primary;
            // One pixel is taken off each size so the ellipse edge stays inside the panel.
            var bounds = new Rectangle(0, 0, pnlAvatar.Width - 1, pnlAvatar.Height - 1);
            e.Graphics.Clear(pnlHeader.BackColor);
            using (var fill = new SolidBrush(SydaraTheme.Tint(accent, 0.15)))
                e.Graphics.FillEllipse(fill, bounds);

            // The icon can be null, in which case only the tinted circle is drawn.
            Image icon = SydaraIconCache.Get(IconChar.BoxOpen, SydaraTheme.ReadableOnWhite(accent), 26);
            if (icon != null)
                e.Graphics.DrawImage(icon, (pnlAvatar.Width - icon.Width) / 2, (pnlAvatar.Height - icon.Height) / 2, icon.Width, icon.Height);
        }

        private void Metrics_CardClicked(string key)
        {
            switch (key)
            {
                // Both stock and available stock open the detailed stock tab.
                case KeyTon:
                case KeyKhaDung:
                    tabControl.SelectedTab = tabTonKho;
                    break;

                case KeyDHB:
                    // Order tabs are selected only while present; SetupEditor removes them when
                    // orders are not managed.
                    if (tabControl.TabPages.Contains(tabDHB)) tabControl.SelectedTab = tabDHB;
                    break;

                case KeyDHM:
                    if (tabControl.TabPages.Contains(tabDHM)) tabControl.SelectedTab = tabDHM;
                    break;

                // Any other key, the norm card included, returns to the overview tab.
                default:
                    tabControl.SelectedTab = tabTongQuan;
                    break;
            }
        }

        private void cboMaHang_aaItemChanged(object sender, EventArgs e)
        {
            // Ignored during Load setup, when the combo is cleared, or when this code is already
            // the loaded key.
            if (initializing) return;
            string mahang = cboMaHang.SelectedValue;
            if (string.IsNullOrEmpty(mahang)) return;
            if (loadedKey == mahang) return;
            LoadDataAll(mahang);
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Refresh always reloads, even for the code that is already loaded.
            LoadDataAll(CurrentMaHang());
        }

        /// <summary>Mở chứng từ của dòng đang chọn — LoaiCT và ID nằm trong cùng dòng dữ liệu.</summary>
        private static void OpenChungTu(FlatGrid grid, string defaultLoaiCT = null)
        {
            // Nothing happens without a selected row or when the grid refuses drill-down.
            if (grid.Row < 0 || !grid.CanDrillDown())
                return;

            string loaiCT = grid.GetValueString("LoaiCT");
            // The row's own LoaiCT takes precedence; the panel's default is used only when the row
            // has none.
            if (string.IsNullOrEmpty(loaiCT))
                loaiCT = defaultLoaiCT;

            string id = grid.ID1;
            // Both type and id are required before the document is opened.
            if (string.IsNullOrEmpty(loaiCT) || string.IsNullOrEmpty(id))
                return;

            ViewProvider.Instance?.ShowChungTu(loaiCT, id);
        }

        private void gOverviewTKSL_DoubleClick(object sender, EventArgs e)
        {
            // The statistics tab may be hidden without sales management, so it is selected only if
            // present.
            if (tabControl.TabPages.Contains(tabTKSL))
                tabControl.SelectedTab = tabTKSL;
        }

        private void gTK_DoubleClick(object sender, EventArgs e)
        {
            // Khi tồn kho có nhiều mặt hàng — chuyển trực tiếp sang xem chi tiết mặt hàng đó
            string mahang = CoreCols.GetString(Cols.MaHang, panelTK.Grid);
            // Ignored for an empty code or, outside list mode, for the item already shown.
            if (string.IsNullOrEmpty(mahang) || (mahang == CurrentMaHang() && string.IsNullOrEmpty(Mahangs))) return;
            // Leaving list mode lets the reload fetch the picked code alone, and shows the picker again.
            Mahangs = null;
            cboMaHang.Visible = true;
            cboMaHang.SelectedValue = mahang;
            // Calling the change handler directly applies its loadedKey check; in list mode
            // loadedKey holds the list, so the picked code always reloads.
            cboMaHang_aaItemChanged(sender, e);
        }

        private void S10F_OnhandV2_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The base class decides whether closing is cancelled; OnAfterClose runs only when it
            // is not.
            if (OnFormCancelClose(sender, e))
                e.Cancel = true;
            else
                OnAfterClose();
        }

        /// <summary>Chọn mặt hàng/kho đang được chọn trên lưới tồn kho chi tiết.</summary>
        protected override void btnF4_Click(object sender, EventArgs e)
        {
            // Rows selected in the detailed stock grid are preferred; otherwise the per-warehouse
            // rows are returned.
            var selected = panelTK.Grid.SelectedRowsList;
            if (selected == null || selected.Count == 0)
                selected = panelKho.Grid.SelectedRowsList;

            // Raised with Multi true, and the form closes right after, even when no subscriber is
            // attached.
            aaItemSelected?.Invoke(selected, true);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the designer container before the base disposal.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        // =====================================================================
        //  GIAO DIỆN
        // =====================================================================

        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.flpActions = new FlowLayoutPanel();
            this.cboMaHang = new SearchComboBox();
            this.cboDVT = new SydaraComboBox();
            this.btnRefresh = new FlatButton();
            this.pnlAvatar = new Panel();
            this.lblTenHang = new Label();
            this.lblTrangThai = new Label();
            this.picNhom = new IconPictureBox();
            this.lblNhom = new Label();
            this.picDinhMuc = new IconPictureBox();
            this.lblDinhMuc = new Label();
            this.metrics = new OverviewMetricsPanel();
            this.tabControl = new FlatTabControl();
            this.tabTongQuan = new TabPage();
            this.tblOverview = new TableLayoutPanel();
            this.panelKho = new OverviewGridPanel();
            this.secTKSL = new OverviewSection();
            this.gOverviewTKSL = new FlatGrid();
            this.gOverviewTKSLFooter = new FlatGridFooter();
            this.tabTonKho = new TabPage();
            this.panelTK = new OverviewGridPanel();
            this.tabDHB = new TabPage();
            this.panelDHB = new OverviewGridPanel();
            this.tabDHM = new TabPage();
            this.panelDHM = new OverviewGridPanel();
            this.tabPXK = new TabPage();
            this.panelPXK = new OverviewGridPanel();
            this.tabPNK = new TabPage();
            this.panelPNK = new OverviewGridPanel();
            this.tabTKSL = new TabPage();
            this.panelTKSL = new OverviewGridPanel();
            this.tabKHMua = new TabPage();
            this.panelKHMua = new OverviewGridPanel();
            this.pnlHeader.SuspendLayout();
            this.flpActions.SuspendLayout();
            ((ISupportInitialize)this.picNhom).BeginInit();
            ((ISupportInitialize)this.picDinhMuc).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabTongQuan.SuspendLayout();
            this.tblOverview.SuspendLayout();
            this.secTKSL.SuspendLayout();
            this.tabTonKho.SuspendLayout();
            this.tabDHB.SuspendLayout();
            this.tabDHM.SuspendLayout();
            this.tabPXK.SuspendLayout();
            this.tabPNK.SuspendLayout();
            this.tabTKSL.SuspendLayout();
            this.tabKHMua.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = Color.White;
            this.pnlHeader.Controls.Add(this.flpActions);
            this.pnlHeader.Controls.Add(this.pnlAvatar);
            this.pnlHeader.Controls.Add(this.lblTenHang);
            this.pnlHeader.Controls.Add(this.lblTrangThai);
            this.pnlHeader.Controls.Add(this.picNhom);
            this.pnlHeader.Controls.Add(this.lblNhom);
            this.pnlHeader.Controls.Add(this.picDinhMuc);
            this.pnlHeader.Controls.Add(this.lblDinhMuc);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(20, 60);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Padding = new Padding(16, 12, 16, 8);
            this.pnlHeader.Size = new Size(1240, 92);
            this.pnlHeader.TabIndex = 0;
            // 
            // flpActions
            // 
            this.flpActions.AutoSize = true;
            this.flpActions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flpActions.BackColor = Color.Transparent;
            this.flpActions.Controls.Add(this.cboMaHang);
            this.flpActions.Controls.Add(this.cboDVT);
            this.flpActions.Controls.Add(this.btnRefresh);
            this.flpActions.Dock = DockStyle.Right;
            this.flpActions.Location = new Point(560, 12);
            this.flpActions.Margin = new Padding(0);
            this.flpActions.Name = "flpActions";
            this.flpActions.Size = new Size(664, 72);
            this.flpActions.TabIndex = 0;
            this.flpActions.WrapContents = false;
            // 
            // cboMaHang
            // 
            this.cboMaHang.aaAcceptNextControl = false;
            this.cboMaHang.aaAllowNull = false;
            this.cboMaHang.aaInsertRowNull = false;
            this.cboMaHang.aaLabel = "Mặt hàng";
            this.cboMaHang.aaLabelWidth = 65;
            this.cboMaHang.AllowEdit = true;
            this.cboMaHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboMaHang.BackColor = Color.Transparent;
            this.cboMaHang.Font = new Font("Segoe UI", 9f);
            this.cboMaHang.Label = "Mặt hàng";
            this.cboMaHang.Location = new Point(0, 4);
            this.cboMaHang.Margin = new Padding(0, 4, 8, 0);
            this.cboMaHang.Name = "cboMaHang";
            this.cboMaHang.Size = new Size(400, 26);
            this.cboMaHang.TabIndex = 0;
            this.cboMaHang.aaItemChanged += new EventHandler(this.cboMaHang_aaItemChanged);
            // 
            // cboDVT
            // 
            this.cboDVT.aaAllowNull = false;
            this.cboDVT.aaCodeWidth = 100;
            this.cboDVT.aaLabel = "ĐVT";
            this.cboDVT.aaLabelWidth = 45;
            this.cboDVT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboDVT.BackColor = Color.Transparent;
            this.cboDVT.Font = new Font("Segoe UI", 9f);
            this.cboDVT.Label = "ĐVT";
            this.cboDVT.Location = new Point(408, 4);
            this.cboDVT.Margin = new Padding(0, 4, 8, 0);
            this.cboDVT.Name = "cboDVT";
            this.cboDVT.Size = new Size(150, 26);
            this.cboDVT.TabIndex = 1;
            // 
            // btnRefresh
            // 
            this.btnRefresh.BackColor = Color.White;
            this.btnRefresh.BorderColor = Color.FromArgb(226, 232, 240);
            this.btnRefresh.BorderRadius = 4;
            this.btnRefresh.BorderSize = 1;
            this.btnRefresh.Cursor = Cursors.Hand;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatStyle = FlatStyle.Flat;
            this.btnRefresh.Font = new Font("Segoe UI", 9f);
            this.btnRefresh.ForeColor = Color.FromArgb(71, 85, 105);
            this.btnRefresh.IconChar = IconChar.SyncAlt;
            this.btnRefresh.IconColor = Color.FromArgb(14, 165, 233);
            this.btnRefresh.IconSize = 15;
            this.btnRefresh.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnRefresh.Location = new Point(566, 2);
            this.btnRefresh.Margin = new Padding(0, 2, 0, 0);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new Padding(8, 0, 10, 0);
            this.btnRefresh.Size = new Size(98, 30);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Làm mới";
            this.btnRefresh.TextAlign = ContentAlignment.MiddleRight;
            this.btnRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // pnlAvatar
            // 
            this.pnlAvatar.Location = new Point(16, 14);
            this.pnlAvatar.Name = "pnlAvatar";
            this.pnlAvatar.Size = new Size(56, 56);
            this.pnlAvatar.TabIndex = 1;
            this.pnlAvatar.Paint += new PaintEventHandler(this.pnlAvatar_Paint);
            // 
            // lblTenHang
            // 
            this.lblTenHang.AutoSize = true;
            this.lblTenHang.Font = new Font("Segoe UI", 14f, FontStyle.Bold);
            this.lblTenHang.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblTenHang.Location = new Point(84, 10);
            this.lblTenHang.Name = "lblTenHang";
            this.lblTenHang.Size = new Size(220, 25);
            this.lblTenHang.TabIndex = 2;
            this.lblTenHang.Text = "Vui lòng chọn mặt hàng";
            this.lblTenHang.SizeChanged += new EventHandler(this.lblTenHang_SizeChanged);
            // 
            // lblTrangThai
            // 
            this.lblTrangThai.AutoSize = true;
            this.lblTrangThai.BackColor = Color.FromArgb(220, 252, 231);
            this.lblTrangThai.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold);
            this.lblTrangThai.ForeColor = Color.FromArgb(21, 128, 61);
            this.lblTrangThai.Location = new Point(316, 16);
            this.lblTrangThai.Name = "lblTrangThai";
            this.lblTrangThai.Padding = new Padding(8, 2, 8, 2);
            this.lblTrangThai.Size = new Size(110, 17);
            this.lblTrangThai.TabIndex = 3;
            this.lblTrangThai.Text = "Đang kinh doanh";
            this.lblTrangThai.Visible = false;
            // 
            // picNhom
            // 
            this.picNhom.BackColor = Color.Transparent;
            this.picNhom.ForeColor = Color.FromArgb(100, 116, 139);
            this.picNhom.IconChar = IconChar.Tag;
            this.picNhom.IconColor = Color.FromArgb(100, 116, 139);
            this.picNhom.IconSize = 16;
            this.picNhom.Location = new Point(86, 44);
            this.picNhom.Name = "picNhom";
            this.picNhom.Size = new Size(16, 16);
            this.picNhom.TabIndex = 4;
            this.picNhom.TabStop = false;
            // 
            // lblNhom
            // 
            this.lblNhom.AutoSize = true;
            this.lblNhom.Font = new Font("Segoe UI", 9.5f);
            this.lblNhom.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblNhom.Location = new Point(108, 43);
            this.lblNhom.Name = "lblNhom";
            this.lblNhom.Size = new Size(200, 17);
            this.lblNhom.TabIndex = 5;
            this.lblNhom.Text = "Nhóm hàng: Chưa phân loại";
            // 
            // picDinhMuc
            // 
            this.picDinhMuc.BackColor = Color.Transparent;
            this.picDinhMuc.ForeColor = Color.FromArgb(100, 116, 139);
            this.picDinhMuc.IconChar = IconChar.Boxes;
            this.picDinhMuc.IconColor = Color.FromArgb(100, 116, 139);
            this.picDinhMuc.IconSize = 16;
            this.picDinhMuc.Location = new Point(86, 66);
            this.picDinhMuc.Name = "picDinhMuc";
            this.picDinhMuc.Size = new Size(16, 16);
            this.picDinhMuc.TabIndex = 6;
            this.picDinhMuc.TabStop = false;
            // 
            // lblDinhMuc
            // 
            this.lblDinhMuc.AutoSize = true;
            this.lblDinhMuc.Font = new Font("Segoe UI", 9.5f);
            this.lblDinhMuc.ForeColor = Color.FromArgb(71, 85, 105);
            this.lblDinhMuc.Location = new Point(108, 65);
            this.lblDinhMuc.Name = "lblDinhMuc";
            this.lblDinhMuc.Size = new Size(220, 17);
            this.lblDinhMuc.TabIndex = 7;
            this.lblDinhMuc.Text = "Tồn tối thiểu: 0   |   Tồn tối đa: 0";
            // 
            // metrics
            // 
            this.metrics.BackColor = Color.White;
            this.metrics.Dock = DockStyle.Top;
            this.metrics.Location = new Point(20, 152);
            this.metrics.Name = "metrics";
            this.metrics.Padding = new Padding(12, 0, 12, 10);
            this.metrics.Size = new Size(1240, 98);
            this.metrics.TabIndex = 1;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabTongQuan);
            this.tabControl.Controls.Add(this.tabTonKho);
            this.tabControl.Controls.Add(this.tabDHB);
            this.tabControl.Controls.Add(this.tabDHM);
            this.tabControl.Controls.Add(this.tabPXK);
            this.tabControl.Controls.Add(this.tabPNK);
            this.tabControl.Controls.Add(this.tabTKSL);
            this.tabControl.Controls.Add(this.tabKHMua);
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Location = new Point(20, 250);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(1240, 490);
            this.tabControl.TabIndex = 3;
            // 
            // tabTongQuan
            // 
            this.tabTongQuan.BackColor = Color.FromArgb(248, 250, 252);
            this.tabTongQuan.Controls.Add(this.tblOverview);
            this.tabTongQuan.Location = new Point(4, 24);
            this.tabTongQuan.Name = "tabTongQuan";
            this.tabTongQuan.Padding = new Padding(12);
            this.tabTongQuan.Size = new Size(1232, 422);
            this.tabTongQuan.TabIndex = 0;
            this.tabTongQuan.Text = "Tổng quan";
            // 
            // tblOverview
            // 
            this.tblOverview.ColumnCount = 2;
            this.tblOverview.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 58f));
            this.tblOverview.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42f));
            this.tblOverview.Controls.Add(this.panelKho, 0, 0);
            this.tblOverview.Controls.Add(this.secTKSL, 1, 0);
            this.tblOverview.Dock = DockStyle.Fill;
            this.tblOverview.Location = new Point(12, 12);
            this.tblOverview.Name = "tblOverview";
            this.tblOverview.RowCount = 1;
            this.tblOverview.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
            this.tblOverview.Size = new Size(1208, 398);
            this.tblOverview.TabIndex = 0;
            // 
            // panelKho
            // 
            this.panelKho.Caption = "Tồn kho theo từng kho";
            this.panelKho.Dock = DockStyle.Fill;
            this.panelKho.Location = new Point(0, 0);
            this.panelKho.Margin = new Padding(0, 0, 6, 0);
            this.panelKho.Name = "panelKho";
            this.panelKho.SearchPrompt = "Tìm mã kho...";
            this.panelKho.Size = new Size(694, 398);
            this.panelKho.TabIndex = 0;
            // 
            // secTKSL
            // 
            this.secTKSL.Controls.Add(this.gOverviewTKSL);
            this.secTKSL.Controls.Add(this.gOverviewTKSLFooter);
            this.secTKSL.Dock = DockStyle.Fill;
            this.secTKSL.Hint = "Đúp chuột để xem thống kê";
            this.secTKSL.Location = new Point(706, 0);
            this.secTKSL.Margin = new Padding(6, 0, 0, 0);
            this.secTKSL.Name = "secTKSL";
            this.secTKSL.Padding = new Padding(1, 38, 1, 6);
            this.secTKSL.Size = new Size(502, 398);
            this.secTKSL.TabIndex = 1;
            this.secTKSL.Title = "Bán hàng 12 tháng gần nhất";
            // 
            // gOverviewTKSL
            // 
            this.gOverviewTKSL.AllowEditing = false;
            this.gOverviewTKSL.Dock = DockStyle.Fill;
            this.gOverviewTKSL.Location = new Point(1, 38);
            this.gOverviewTKSL.Name = "gOverviewTKSL";
            this.gOverviewTKSL.Size = new Size(500, 88);
            this.gOverviewTKSL.TabIndex = 0;
            this.gOverviewTKSL.DoubleClick += new EventHandler(this.gOverviewTKSL_DoubleClick);
            this.gOverviewTKSL.Footer = this.gOverviewTKSLFooter;
            // 
            // gOverviewTKSLFooter
            // 
            this.gOverviewTKSLFooter.Dock = DockStyle.Bottom;
            this.gOverviewTKSLFooter.Location = new Point(1, 364);
            this.gOverviewTKSLFooter.Name = "gOverviewTKSLFooter";
            this.gOverviewTKSLFooter.Size = new Size(500, 28);
            this.gOverviewTKSLFooter.TabIndex = 1;
            // 
            // tabTonKho
            // 
            this.tabTonKho.BackColor = Color.FromArgb(248, 250, 252);
            this.tabTonKho.Controls.Add(this.panelTK);
            this.tabTonKho.Location = new Point(4, 24);
            this.tabTonKho.Name = "tabTonKho";
            this.tabTonKho.Padding = new Padding(12);
            this.tabTonKho.Size = new Size(1232, 422);
            this.tabTonKho.TabIndex = 1;
            this.tabTonKho.Text = "Tồn kho chi tiết";
            // 
            // panelTK
            // 
            this.panelTK.Dock = DockStyle.Fill;
            this.panelTK.Location = new Point(12, 12);
            this.panelTK.Name = "panelTK";
            this.panelTK.SearchPrompt = "Tìm mã kho, vị trí, số lô, hạn dùng...";
            this.panelTK.Size = new Size(1208, 398);
            this.panelTK.TabIndex = 0;
            // 
            // tabDHB
            // 
            this.tabDHB.BackColor = Color.FromArgb(248, 250, 252);
            this.tabDHB.Controls.Add(this.panelDHB);
            this.tabDHB.Location = new Point(4, 24);
            this.tabDHB.Name = "tabDHB";
            this.tabDHB.Padding = new Padding(12);
            this.tabDHB.Size = new Size(1232, 422);
            this.tabDHB.TabIndex = 2;
            this.tabDHB.Text = "Đơn bán chờ giao";
            // 
            // panelDHB
            // 
            this.panelDHB.Dock = DockStyle.Fill;
            this.panelDHB.Location = new Point(12, 12);
            this.panelDHB.Name = "panelDHB";
            this.panelDHB.SearchPrompt = "Tìm số đơn, khách hàng, diễn giải...";
            this.panelDHB.Size = new Size(1208, 398);
            this.panelDHB.TabIndex = 0;
            // 
            // tabDHM
            // 
            this.tabDHM.BackColor = Color.FromArgb(248, 250, 252);
            this.tabDHM.Controls.Add(this.panelDHM);
            this.tabDHM.Location = new Point(4, 24);
            this.tabDHM.Name = "tabDHM";
            this.tabDHM.Padding = new Padding(12);
            this.tabDHM.Size = new Size(1232, 422);
            this.tabDHM.TabIndex = 3;
            this.tabDHM.Text = "Đơn mua chờ nhận";
            // 
            // panelDHM
            // 
            this.panelDHM.Dock = DockStyle.Fill;
            this.panelDHM.Location = new Point(12, 12);
            this.panelDHM.Name = "panelDHM";
            this.panelDHM.SearchPrompt = "Tìm số đơn, nhà cung cấp, diễn giải...";
            this.panelDHM.Size = new Size(1208, 398);
            this.panelDHM.TabIndex = 0;
            // 
            // tabPXK
            // 
            this.tabPXK.BackColor = Color.FromArgb(248, 250, 252);
            this.tabPXK.Controls.Add(this.panelPXK);
            this.tabPXK.Location = new Point(4, 24);
            this.tabPXK.Name = "tabPXK";
            this.tabPXK.Padding = new Padding(12);
            this.tabPXK.Size = new Size(1232, 422);
            this.tabPXK.TabIndex = 4;
            this.tabPXK.Text = "Phiếu xuất kho";
            // 
            // panelPXK
            // 
            this.panelPXK.Dock = DockStyle.Fill;
            this.panelPXK.Location = new Point(12, 12);
            this.panelPXK.Name = "panelPXK";
            this.panelPXK.SearchPrompt = "Tìm số chứng từ, khách hàng, kho, số lô, diễn giải...";
            this.panelPXK.Size = new Size(1208, 398);
            this.panelPXK.TabIndex = 0;
            // 
            // tabPNK
            // 
            this.tabPNK.BackColor = Color.FromArgb(248, 250, 252);
            this.tabPNK.Controls.Add(this.panelPNK);
            this.tabPNK.Location = new Point(4, 24);
            this.tabPNK.Name = "tabPNK";
            this.tabPNK.Padding = new Padding(12);
            this.tabPNK.Size = new Size(1232, 422);
            this.tabPNK.TabIndex = 5;
            this.tabPNK.Text = "Phiếu nhập kho";
            // 
            // panelPNK
            // 
            this.panelPNK.Dock = DockStyle.Fill;
            this.panelPNK.Location = new Point(12, 12);
            this.panelPNK.Name = "panelPNK";
            this.panelPNK.SearchPrompt = "Tìm số chứng từ, nhà cung cấp, kho, số lô, diễn giải...";
            this.panelPNK.Size = new Size(1208, 398);
            this.panelPNK.TabIndex = 0;
            // 
            // tabTKSL
            // 
            this.tabTKSL.BackColor = Color.FromArgb(248, 250, 252);
            this.tabTKSL.Controls.Add(this.panelTKSL);
            this.tabTKSL.Location = new Point(4, 24);
            this.tabTKSL.Name = "tabTKSL";
            this.tabTKSL.Padding = new Padding(12);
            this.tabTKSL.Size = new Size(1232, 422);
            this.tabTKSL.TabIndex = 6;
            this.tabTKSL.Text = "Thống kê SL bán";
            // 
            // panelTKSL
            // 
            this.panelTKSL.Dock = DockStyle.Fill;
            this.panelTKSL.Location = new Point(12, 12);
            this.panelTKSL.Name = "panelTKSL";
            this.panelTKSL.SearchPrompt = "Tìm chu kỳ...";
            this.panelTKSL.Size = new Size(1208, 398);
            this.panelTKSL.TabIndex = 0;
            // 
            // tabKHMua
            // 
            this.tabKHMua.BackColor = Color.FromArgb(248, 250, 252);
            this.tabKHMua.Controls.Add(this.panelKHMua);
            this.tabKHMua.Location = new Point(4, 24);
            this.tabKHMua.Name = "tabKHMua";
            this.tabKHMua.Padding = new Padding(12);
            this.tabKHMua.Size = new Size(1232, 422);
            this.tabKHMua.TabIndex = 7;
            this.tabKHMua.Text = "Khách hàng mua nhiều";
            // 
            // panelKHMua
            // 
            this.panelKHMua.Dock = DockStyle.Fill;
            this.panelKHMua.Location = new Point(12, 12);
            this.panelKHMua.Name = "panelKHMua";
            this.panelKHMua.SearchPrompt = "Tìm mã, tên, điện thoại, địa chỉ khách hàng...";
            this.panelKHMua.Size = new Size(1208, 398);
            this.panelKHMua.TabIndex = 0;
            // 
            // S10F_Onhand
            // 
            this.AutoScaleDimensions = new SizeF(7f, 15f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.metrics);
            this.Controls.Add(this.pnlHeader);
            this.Font = new Font("Segoe UI", 9f);
            this.MinimumSize = new Size(1000, 600);
            this.Name = "S10F_Onhand";
            this.Text = "Tồn kho tức thời";
            this.FormClosing += new FormClosingEventHandler(this.S10F_OnhandV2_FormClosing);
            this.Load += new EventHandler(this.S10F_OnhandV2_Load);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.flpActions.ResumeLayout(false);
            ((ISupportInitialize)this.picNhom).EndInit();
            ((ISupportInitialize)this.picDinhMuc).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabTongQuan.ResumeLayout(false);
            this.tblOverview.ResumeLayout(false);
            this.secTKSL.ResumeLayout(false);
            this.tabTonKho.ResumeLayout(false);
            this.tabDHB.ResumeLayout(false);
            this.tabDHM.ResumeLayout(false);
            this.tabPXK.ResumeLayout(false);
            this.tabPNK.ResumeLayout(false);
            this.tabTKSL.ResumeLayout(false);
            this.tabKHMua.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

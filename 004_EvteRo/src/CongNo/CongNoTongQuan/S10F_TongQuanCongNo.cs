/*
 * A WinForms dashboard that summarizes receivables and payables up to a cut-off date picked in the
 * header. On load it first awaits the repository's CanTruCocTuDongAsync step, then hooks the date
 * editor and starts the first load. Each load fetches one CongNoTongQuanData bundle off the UI
 * thread, and Bind spreads it over the KPI cards, ratio bar, aging lists, donut, customer list,
 * trend chart, warning tiles and top-10 grid. The widgets raise string keys that are looked up in
 * the filters dictionary, so a click opens the invoice list form for that slice at the current
 * cut-off date. Overlapping loads are settled by loadVersion and loadCts, so only the newest
 * request touches the UI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using FontAwesome.Sharp;

namespace EvteRo.CongNo.CongNoTongQuan
{
    /// <summary>
    /// Registered as a menu form and implements IFormAddTap; every figure it shows comes from
    /// CongNoTongQuanRepository, and every drill-down opens S10F_TongQuanCongNo_HoaDon.
    /// </summary>
    [MenuForm("S10F_TongQuanCongNo", "S10F_TongQuanCongNo", "Tổng quan công nợ")]
    public class S10F_TongQuanCongNo : Form, IFormAddTap
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        // Key dùng chung KPI (popup hoá đơn) <-> dòng danh mục.
        private const string KeyTongNo = "tongno";
        private const string KeyPhaiThu = "phaithu";
        private const string KeyPhaiTra = "phaitra";
        /// <summary>
        /// The customer-count card uses this key, so clicking it opens the "invoices of customers
        /// still owing" filter rather than a count.
        /// </summary>
        private const string KeyKhachHang = "khachhang";

        // Nhãn cột của lưới Top 10 khách hàng nợ.
        private static readonly Dictionary<string, string> Top10Captions = new Dictionary<string, string>(
            StringComparer.OrdinalIgnoreCase)
        {
            { "TenKH", "Khách hàng" },
            { "TongNo", "Tổng nợ" },
            { "NoTruocHan", "Nợ trước hạn" },
            { "NoQuaHan", "Nợ quá hạn" },
            { "SoNgayQuaHan", "Số ngày quá hạn" },
        };

        /// <summary>
        /// One repository instance serves both the startup CanTruCocTuDongAsync call and every
        /// FetchTongQuanAsync call for the form's lifetime.
        /// </summary>
        private readonly CongNoTongQuanRepository repository = new CongNoTongQuanRepository();
        /// <summary>
        /// Case-insensitive map from the item keys raised by cards, bars, lists and the donut to
        /// their invoice filter; keys that are missing here make the click do nothing.
        /// </summary>
        private readonly Dictionary<string, HoaDonFilter> filters = new Dictionary<string, HoaDonFilter>(
            StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Created lazily on the first overdue cell that needs bold text, then shared by all such
        /// cells until the form is disposed.
        /// </summary>
        private Font boldCellFont;
        /// <summary>
        /// Shared by the startup step and LoadData: each LoadData cancels and disposes the previous
        /// source before making its own, and the Disposed handler cancels whatever is left.
        /// </summary>
        private CancellationTokenSource loadCts;
        /// <summary>
        /// Bumped by every LoadData call; a finishing load compares its captured value with this to
        /// tell whether a newer load has started since.
        /// </summary>
        private int loadVersion;

        private IContainer components = null;
        private Panel pnlHeader;
        private FlowLayoutPanel flpActions;
        private DateEditor dtpDenNgay;
        private FlatButton btnRefresh;
        private Label lblSubTitle;
        private Label lblTitle;
        private Panel pnlBody;
        private TableLayoutPanel tblMain;
        private OverviewMetricsPanel metrics;
        private OverviewSection secTinhTrang;
        private OverviewRatioBar ratioTinhTrang;
        private TableLayoutPanel tblMid;
        private OverviewSection secPhaiThu;
        private OverviewBreakdownList lstPhaiThu;
        private OverviewSection secPhaiTra;
        private OverviewBreakdownList lstPhaiTra;
        private OverviewSection secPhanBo;
        private OverviewDonut donutPhanBo;
        private OverviewSection secKhachHang;
        private OverviewBreakdownList lstKhachHang;
        private TableLayoutPanel tblTrend;
        private OverviewSection secBienDong;
        private OverviewTrendChart chartBienDong;
        private OverviewSection secCanhBao;
        private OverviewBreakdownList lstCanhBao;
        private OverviewGridPanel panelTop10;
        private OverviewSection secGhiChu;
        private IconPictureBox iconGhiChu;
        private Label lblGhiChu;

        /// <summary>
        /// InitializeComponent must run first because every later step reads the designer-created
        /// controls.
        /// </summary>
        public S10F_TongQuanCongNo()
        {
            this.InitializeComponent();

            this.btnRefresh.IconColor = SydaraTheme.Primary;
            // Set before the ValueChanged handler is attached in the Load handler, so this
            // assignment does not start a load.
            this.dtpDenNgay.Value = DateTime.Today;

            this.SetupFilters();
            this.SetupControls();

            // Cancels a load that is still awaiting when the form closes, so its continuation ends
            // in the OperationCanceledException branch.
            this.Disposed += (s, e) =>
            {
                this.loadCts?.Cancel();
                this.loadCts?.Dispose();
            };
        }

        /// <summary>
        /// The first load waits for CanTruCocTuDongAsync to finish so the figures include its
        /// effect; ValueChanged is hooked only afterwards so date changes cannot start a load
        /// before that.
        /// </summary>
        private async void S10F_TongQuanCongNo_Load(object sender, EventArgs e)
        {
            await this.CanTruCocTuDongAsync();
            // The form may have been closed during the await, and then no load should start on
            // disposed controls.
            if (this.IsDisposed)
            {
                return;
            }

            this.dtpDenNgay.ValueChanged += (s, ev) => this.LoadData();
            this.LoadData();
        }

        /// <summary>
        /// Runs once at startup with the refresh button disabled; it never throws: cancellation is
        /// ignored and other errors are only logged, so the dashboard still loads after a failure.
        /// </summary>
        private async Task CanTruCocTuDongAsync()
        {
            this.btnRefresh.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // This source is later cancelled and disposed by the first LoadData, which
                // replaces it with its own.
                this.loadCts = new CancellationTokenSource();
                CancellationToken token = this.loadCts.Token;

                // A positive result is only logged as a warning, not shown to the user.
                int soLoi = await this.repository.CanTruCocTuDongAsync(token);
                if (soLoi > 0)
                {
                    log.Warn("Cấn trừ cọc tự động: {0} khách hàng lỗi", soLoi);
                }
            }
            catch (OperationCanceledException)
            {
                // ignore
            }
            catch (Exception ex)
            {
                log.Error<Exception>("Lỗi cấn trừ cọc tự động: {0}", ex);
            }
            finally
            {
                // Guarded because the form may already be disposed when the awaited call returns.
                if (!this.IsDisposed)
                {
                    this.btnRefresh.Enabled = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            this.LoadData();
        }

        /// <summary>Ngày chốt số liệu.</summary>
        private DateTime DenNgay
        {
            get { return this.dtpDenNgay.Value.Date; }
        }

        #region Danh mục hoá đơn

        /// <summary>
        /// Registers one filter per clickable key; each filter's TuSoNgay and DenSoNgay bound Số
        /// ngày (due date minus cut-off), and a null bound leaves that side open.
        /// </summary>
        private void SetupFilters()
        {
            // Từng loại nợ tổng hợp theo tuổi nợ.
            this.AddFilter(KeyTongNo, "Tổng nợ đến ngày chốt", "", null, null, "Tất cả");
            this.AddFilter(KeyPhaiThu, "Phải thu khách hàng", "Thu", null, null, "Tất cả");
            this.AddFilter(KeyPhaiTra, "Phải trả nhà cung cấp", "Tra", null, null, "Tất cả");
            this.AddFilter(KeyKhachHang, "Hóa đơn của khách hàng còn nợ", "Thu", null, null, "Tất cả");

            // Ba nhóm tình trạng nợ phải thu theo Số ngày = HanThanhToan − @DenNgay.
            // • bình thường : trước hạn hoặc quá hạn ≤ 90 ngày (Số ngày ≥ −90)
            // • khó đòi     : quá hạn 91–150 ngày     (Số ngày trong −150…−91)
            // • không đòi   : quá hạn ≥151 ngày        (Số ngày ≤ −151)
            this.AddFilter("binhthuong", "Nợ bình thường", "Thu", -90, null, "Trước hạn và quá hạn ≤ 90 ngày");
            // An invoice due 100 days before the cut-off has Số ngày −100, which lies inside
            // −150…−91 and so counts as khó đòi.
            this.AddFilter("khodoi", "Nợ khó đòi", "Thu", -150, -91, "Quá hạn 91–150 ngày");
            this.AddFilter("khongthedoi", "Nợ không thể đòi", "Thu", null, -151, "Quá hạn từ 151 ngày");

            // Builds keys such as "Thu|" plus a bucket's Ma, the same format BindTheoHan gives its
            // items, so each aging row opens its own bucket.
            foreach (string loai in new[] { "Thu", "Tra" })
            {
                string loaiTen = loai == "Thu" ? "Phải thu" : "Phải trả";
                foreach (TuoiNoNhom nhom in TuoiNoNhom.All)
                {
                    this.AddFilter(loai + "|" + nhom.Ma, loaiTen + " · " + nhom.TenDayDu, loai,
                        nhom.TuSoNgay, nhom.DenSoNgay, nhom.TenDayDu);
                }
            }

            // These keys match the item keys used by BindKhachHang and BindCanhBao: dangno is not
            // yet due (≥ 0), quahan is overdue by any amount (≤ −1), and sapdenhan and tra7 fall
            // due within 0–7 days.
            this.AddFilter("dangno", "Khách hàng còn nợ chưa quá hạn", "Thu", 0, null, "Trước hạn");
            this.AddFilter("quahan", "Phải thu quá hạn", "Thu", null, -1, "Quá hạn (mọi mức)");
            this.AddFilter("sapdenhan", "Phải thu đến hạn trong 7 ngày", "Thu", 0, 7, "Còn 0–7 ngày");
            this.AddFilter("tra7", "Phải trả đến hạn trong 7 ngày", "Tra", 0, 7, "Còn 0–7 ngày");
        }

        /// <summary>
        /// Uses the indexer, so registering a key a second time replaces the earlier filter instead
        /// of throwing.
        /// </summary>
        private void AddFilter(string key, string title, string loai, int? tuSoNgay, int? denSoNgay, string theoHan)
        {
            this.filters[key] = new HoaDonFilter
            {
                Title = title,
                Loai = loai,
                TuSoNgay = tuSoNgay,
                DenSoNgay = denSoNgay,
                TheoHan = theoHan,
            };
        }

        #endregion

        #region Cấu hình control

        /// <summary>
        /// Wires the widgets once; every click handler routes through OpenHoaDon, so item keys
        /// given later in Bind must match keys registered in SetupFilters.
        /// </summary>
        private void SetupControls()
        {
            // KPI đầu trang
            this.metrics.AddCard(KeyTongNo, "Tổng nợ đến ngày chốt", Color.Empty);
            this.metrics.AddCard(KeyPhaiThu, "Phải thu (khách hàng)", Color.Empty);
            this.metrics.AddCard(KeyPhaiTra, "Phải trả (nhà cung cấp)", Color.Empty);
            this.metrics.AddCard(KeyKhachHang, "Số khách hàng còn nợ", Color.Empty);
            foreach (OverviewMetricCard card in this.metrics.Cards)
            {
                card.Neutral = true;
            }
            this.metrics.GetCard(KeyTongNo).ValueColor = OverviewColors.Primary(600);
            // The card's key is passed straight to OpenHoaDon, which is why the four card keys are
            // also filter keys.
            this.metrics.CardClicked += this.OpenHoaDon;

            // Nút làm mới theo màu chủ đạo
            this.btnRefresh.BorderColor = OverviewColors.Primary(400);
            this.btnRefresh.ForeColor = SydaraTheme.PrimaryText;
            this.btnRefresh.IconColor = SydaraTheme.PrimaryText;

            // Click vào thanh / hàng / ô được dẫn thẳng sang danh sách hoá đơn tương ứng
            this.ratioTinhTrang.ItemClicked += this.OpenHoaDon;
            this.lstPhaiThu.ItemClicked += this.OpenHoaDon;
            this.lstPhaiTra.ItemClicked += this.OpenHoaDon;
            this.donutPhanBo.ItemClicked += this.OpenHoaDon;
            this.lstKhachHang.ItemClicked += this.OpenHoaDon;
            this.lstCanhBao.ItemClicked += this.OpenHoaDon;

            // Biến động 6 tháng: nhãn trục theo triệu đồng, tooltip hiển thị số tiền đầy đủ.
            this.chartBienDong.AxisFormat = value => (value / 1000000).ToString("N0");
            this.chartBienDong.TooltipFormat = p => p.Label
                + "\nPhải thu: " + SydaraTheme.Money(p.Bottom)
                + "\nPhải trả: " + SydaraTheme.Money(p.Top)
                + "\nTổng công nợ: " + SydaraTheme.Money(p.Line);

            // Top 10 khách hàng nợ: ẩn tìm nhanh vì lưới chỉ có 10 dòng.
            this.panelTop10.SearchBox.Visible = false;
            this.panelTop10.Grid.AllowUserToAddRows = false;
            this.panelTop10.Grid.Options.GridName = "S10F_TongQuanCongNo.gTop10";

            // Runs after every bind, so captions, the three amount columns and the MaKH setting
            // are applied to each new top-10 table before the columns are sized around TenKH.
            this.panelTop10.DataBound += (s, e) =>
            {
                OverviewGridFormat.ApplyDefaults(this.panelTop10.Grid, Top10Captions,
                    new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "TongNo", "NoTruocHan", "NoQuaHan" },
                    new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "MaKH" });
                OverviewGridFormat.FitColumns(this.panelTop10.Grid, "TenKH");
            };

            // Nợ quá hạn và số ngày quá hạn tô màu cảnh báo
            this.panelTop10.Grid.CellFormatting += this.Top10_CellFormatting;

            // Double-click tương đương với nút Xem hóa đơn: mở hóa đơn CÒN NỢ của khách hàng trên dòng.
            this.panelTop10.Grid.CellDoubleClick += (s, e) =>
            {
                // RowIndex is −1 for the header row, which has no customer to open.
                if (e.RowIndex >= 0)
                {
                    this.OpenHoaDonKhachHang(this.panelTop10.Grid.Rows[e.RowIndex]);
                }
            };

            // CurrentRow can be null when the grid is empty; OpenHoaDonKhachHang returns early in
            // that case.
            this.panelTop10.AddButton("Xem hóa đơn", IconChar.FileInvoiceDollar,
                (s, e) => this.OpenHoaDonKhachHang(this.panelTop10.Grid.CurrentRow), false);
        }

        /// <summary>
        /// Only the NoQuaHan and SoNgayQuaHan columns are restyled; header cells and null or DBNull
        /// values keep the grid's defaults.
        /// </summary>
        private void Top10_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.Value == null || e.Value == DBNull.Value)
            {
                return;
            }

            string column = this.panelTop10.Grid.Columns[e.ColumnIndex].Name;
            if (string.Equals(column, "NoQuaHan", StringComparison.OrdinalIgnoreCase))
            {
                if (Convert.ToDouble(e.Value) > 0)
                {
                    e.CellStyle.ForeColor = OverviewColors.WarningText;
                    // The null check makes sure the font, and the Disposed handler that frees it,
                    // are created only once, no matter how many cells are formatted.
                    if (this.boldCellFont == null)
                    {
                        this.boldCellFont = new Font(
                            this.panelTop10.Grid.DefaultCellStyle.Font ?? this.panelTop10.Grid.Font,
                            FontStyle.Bold);
                        this.Disposed += (s, e2) => this.boldCellFont.Dispose();
                    }
                    e.CellStyle.Font = this.boldCellFont;
                }
            }
            else if (string.Equals(column, "SoNgayQuaHan", StringComparison.OrdinalIgnoreCase))
            {
                int days = Convert.ToInt32(e.Value);
                // Replaces the number with text: 45 becomes "45 ngày" in danger colour, while 0 or
                // a negative value becomes "—" in grey.
                e.Value = days > 0 ? days.ToString("N0") + " ngày" : "—";
                e.CellStyle.ForeColor = days > 0 ? OverviewColors.DangerText : OverviewColors.Slate400;
                e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // Tells the grid the display value is final, so it does not try to format the
                // replaced string again.
                e.FormattingApplied = true;
            }
        }

        #endregion

        #region Tải dữ liệu và hiển thị

        /// <summary>
        /// Can be started again while a load is running: with two quick date changes, load 1 holds
        /// version 1 and load 2 holds version 2 and cancels load 1, so any late result from load 1
        /// is dropped and its finally block leaves the button disabled for load 2.
        /// </summary>
        private async void LoadData()
        {
            int version = ++this.loadVersion;
            this.loadCts?.Cancel();
            this.loadCts?.Dispose();
            this.loadCts = new CancellationTokenSource();
            CancellationToken token = this.loadCts.Token;
            // Captured before the await so Bind labels the data with the date that was actually
            // fetched, even if the editor changes meanwhile.
            DateTime denNgay = this.DenNgay;

            this.btnRefresh.Enabled = false;
            this.Cursor = Cursors.WaitCursor;
            // Cards show a placeholder while loading; only the KPI cards are cleared, other
            // widgets keep their previous data until Bind.
            foreach (OverviewMetricCard card in this.metrics.Cards)
            {
                card.SetValue("…", string.Empty);
            }

            try
            {
                CongNoTongQuanData data = await this.repository.FetchTongQuanAsync(denNgay, token);
                if (version != this.loadVersion || this.IsDisposed)
                {
                    return;
                }
                this.Bind(data, denNgay);
            }
            catch (OperationCanceledException)
            {
                // ignore
            }
            catch (Exception ex)
            {
                // Errors from a load that has already been replaced are dropped silently, so only
                // the newest request can show a message box.
                if (version == this.loadVersion && !this.IsDisposed)
                {
                    log.Error<Exception>("Lỗi tải tổng quan công nợ: {0}", ex);
                    Msg.Error("Không tải được tổng quan công nợ: " + ex.Message, null);
                }
            }
            finally
            {
                if (version == this.loadVersion && !this.IsDisposed)
                {
                    this.btnRefresh.Enabled = true;
                    this.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Takes the last BienDong row as the current balances and the row before it as the
        /// previous month, and the first ChiSo row as the single row of counters; with too few rows
        /// the missing row is passed to OverviewRow.Num as null.
        /// </summary>
        private void Bind(CongNoTongQuanData data, DateTime denNgay)
        {
            DataRow diem = data.BienDong.Rows.Count > 0 ? data.BienDong.Rows[data.BienDong.Rows.Count - 1] : null;
            DataRow thangTruoc = data.BienDong.Rows.Count > 1 ? data.BienDong.Rows[data.BienDong.Rows.Count - 2] : null;
            DataRow chiSo = data.ChiSo.Rows.Count > 0 ? data.ChiSo.Rows[0] : null;

            TuoiNoSummary tuoiNo = TuoiNoSummary.From(data.TuoiNo);

            double phaiThu = OverviewRow.Num(diem, "PhaiThu");
            double phaiTra = OverviewRow.Num(diem, "PhaiTra");
            double phaiThuTruoc = OverviewRow.Num(thangTruoc, "PhaiThu");
            double phaiTraTruoc = OverviewRow.Num(thangTruoc, "PhaiTra");

            // KPI: so với tháng trước
            this.SetKpi(KeyTongNo, phaiThu + phaiTra, phaiThuTruoc + phaiTraTruoc);
            this.SetKpi(KeyPhaiThu, phaiThu, phaiThuTruoc);
            this.SetKpi(KeyPhaiTra, phaiTra, phaiTraTruoc);

            int soKHConNo = (int)OverviewRow.Num(chiSo, "SoKHConNo");
            int soKHQuaHan = (int)OverviewRow.Num(chiSo, "SoKHQuaHan");
            OverviewMetricCard cardKH = this.metrics.GetCard(KeyKhachHang);
            cardKH.DeltaText = soKHQuaHan.ToString("N0");
            cardKH.DeltaColor = soKHQuaHan > 0 ? OverviewColors.WarningText : Color.Empty;
            cardKH.SetValue(soKHConNo.ToString("N0"), "khách hàng đang quá hạn");

            // TienThuHD and TienTraHD are the invoice-based totals; their gap from the balances in
            // the last BienDong row drives the unallocated note, e.g. PhaiThu 100,000,000 against
            // TienThuHD 95,000,000 reports 5,000,000 on the receivable side.
            double tongHD = OverviewRow.Num(chiSo, "TienThuHD");
            double tongHDTra = OverviewRow.Num(chiSo, "TienTraHD");
            this.BindTinhTrang(tuoiNo, tongHD);
            this.BindTheoHan(this.lstPhaiThu, this.secPhaiThu, "Thu", tuoiNo);
            this.BindTheoHan(this.lstPhaiTra, this.secPhaiTra, "Tra", tuoiNo);
            this.BindGhiChu(phaiThu - tongHD, phaiTra - tongHDTra);
            this.BindPhanBo(phaiThu, phaiTra);
            this.BindKhachHang(chiSo);
            this.BindBienDong(data.BienDong);
            this.BindCanhBao(chiSo, tuoiNo);

            this.panelTop10.Bind(data.Top10);
        }

        /// <summary>
        /// Compares with the previous month; a previous value under 1 đồng in magnitude gets no
        /// percentage, which avoids dividing by zero or near zero.
        /// </summary>
        private void SetKpi(string key, double current, double previous)
        {
            OverviewMetricCard card = this.metrics.GetCard(key);
            if (Math.Abs(previous) < 1)
            {
                card.DeltaText = string.Empty;
                card.SetValue(SydaraTheme.Money(current), "Tháng trước chưa có số dư");
                return;
            }

            // Dividing by the absolute previous value keeps the sign of current − previous: 120
            // against 100 gives +20, shown as "▲ 20.0%" in warning colour, while a fall shows ▼ in
            // slate and an exact 0 shows ▲ in slate.
            double delta = (current - previous) / Math.Abs(previous) * 100;
            card.DeltaText = (delta >= 0 ? "▲ " : "▼ ") + Math.Abs(delta).ToString("N1") + "%";
            card.DeltaColor = delta > 0 ? OverviewColors.WarningText : OverviewColors.Slate700;
            card.SetValue(SydaraTheme.Money(current), "so với tháng trước");
        }

        /// <summary>
        /// The suffix appears only when either gap is at least 1 đồng in magnitude, so rounding
        /// noise does not trigger it.
        /// </summary>
        private void BindGhiChu(double chenhLechThu, double chenhLechTra)
        {
            string suffix = string.Empty;
            if (Math.Abs(chenhLechThu) >= 1 || Math.Abs(chenhLechTra) >= 1)
            {
                suffix = "  Chưa phân bổ theo hóa đơn (phiếu thu/chi chưa gắn hóa đơn, đầu kỳ): phải thu "
                    + SydaraTheme.Money(chenhLechThu) + ", phải trả " + SydaraTheme.Money(chenhLechTra) + ".";
            }

            this.lblGhiChu.Text =
                "Cách phân nhóm theo hạn: với từng hóa đơn còn nợ, Số ngày = Hạn thanh toán − Ngày chốt. "
                + "Số ngày ≥ 0 → Trước hạn (hóa đơn đến hạn đúng ngày chốt tính vào Trước hạn). Số ngày < 0 → Quá hạn (1–30, 31–60, 61–90, 91–150, "
                + "trên 150 ngày); quá hạn 91–150 ngày là nợ khó đòi, từ 151 ngày là nợ không thể đòi. "
                + "Hóa đơn không có hạn thanh toán lấy theo ngày lập hóa đơn." + suffix;
        }

        /// <summary>
        /// The three segment keys are the same as the filter keys registered in SetupFilters, so
        /// each segment opens its own invoice slice.
        /// </summary>
        private void BindTinhTrang(TuoiNoSummary tuoiNo, double tongHoaDon)
        {
            // The hint shows the invoice total TienThuHD, which can differ from the sum of the
            // three segments by the unallocated amount.
            this.secTinhTrang.Hint = "Tổng " + SydaraTheme.Money(tongHoaDon);

            double khoDoi = tuoiNo.Get("Thu", TuoiNoNhom.MaKhoDoi);
            double khongTheDoi = tuoiNo.Get("Thu", TuoiNoNhom.MaKhongTheDoi);
            // Nợ bình thường is the sum of all receivable aging buckets minus the two bad-debt
            // buckets, so the three segments add up to the aging total.
            double binhThuong = TuoiNoNhom.All.Sum(n => tuoiNo.Get("Thu", n.Ma)) - khoDoi - khongTheDoi;

            this.ratioTinhTrang.SetItems(new[]
            {
                new OverviewItem("binhthuong", "Nợ bình thường", binhThuong, SydaraTheme.Money(binhThuong), OverviewColors.Fill)
                {
                    Note = "Trước hạn hoặc quá hạn không quá 90 ngày",
                },
                new OverviewItem("khodoi", "Nợ khó đòi", khoDoi, SydaraTheme.Money(khoDoi), OverviewColors.Warning(1))
                {
                    ValueColor = OverviewColors.WarningText,
                    Note = "Quá hạn 91–150 ngày, cần theo dõi và đôn đốc",
                },
                new OverviewItem("khongthedoi", "Nợ không thể đòi", khongTheDoi, SydaraTheme.Money(khongTheDoi), OverviewColors.Warning(3))
                {
                    ValueColor = OverviewColors.DangerText,
                    Note = "Quá hạn từ 151 ngày, đề nghị xử lý",
                },
            });
        }

        /// <summary>
        /// Phải thu / phải trả theo tuổi nợ: nhóm quá hạn có giá trị tô màu cảnh báo,
        /// tổng quá hạn hiển thị ở tiêu đề nhóm.
        /// </summary>
        private void BindTheoHan(OverviewBreakdownList list, OverviewSection section, string loai, TuoiNoSummary tuoiNo)
        {
            // Every bucket adds its value to either the overdue total or the not-yet-due total, so
            // the section hint (their sum) equals the sum of all rows.
            List<OverviewItem> items = new List<OverviewItem>();
            double trongHan = 0, quaHan = 0;
            foreach (TuoiNoNhom nhom in TuoiNoNhom.All)
            {
                double value = tuoiNo.Get(loai, nhom.Ma);
                if (nhom.QuaHan)
                {
                    quaHan += value;
                }
                else
                {
                    trongHan += value;
                }
                items.Add(new OverviewItem(loai + "|" + nhom.Ma, nhom.Ten, value, SydaraTheme.Money(value), nhom.Color)
                {
                    Group = nhom.QuaHan ? "Quá hạn" : string.Empty,
                    ValueColor = nhom.QuaHan && value > 0 ? OverviewColors.WarningText : Color.Empty,
                });
            }

            // One group whose name matches the Group value given to overdue items, so its header
            // shows the overdue total above those rows.
            list.SetGroups(new[]
            {
                new OverviewGroup("Quá hạn", SydaraTheme.Money(quaHan), OverviewColors.DangerText),
            });
            list.SetItems(items);
            section.Hint = SydaraTheme.Money(trongHan + quaHan);
        }

        /// <summary>
        /// Negative balances are floored at zero for slice sizes and the centre total, but the
        /// labels use the raw values: receivables −2,000,000 and payables 8,000,000 give a centre
        /// of 8.0 million with the receivable label at −2.0 tr.
        /// </summary>
        private void BindPhanBo(double phaiThu, double phaiTra)
        {
            double tong = Math.Max(0, phaiThu) + Math.Max(0, phaiTra);
            this.donutPhanBo.CenterText = (tong / 1000000).ToString("N1");
            this.donutPhanBo.SetItems(new[]
            {
                new OverviewItem(KeyPhaiThu, "Phải thu", Math.Max(0, phaiThu), Trieu(phaiThu), OverviewColors.Fill),
                new OverviewItem(KeyPhaiTra, "Phải trả", Math.Max(0, phaiTra), Trieu(phaiTra), OverviewColors.Neutral),
            });
        }

        /// <summary>
        /// Converts đồng to millions with one decimal, so 3,450,000 becomes 3.5 tr in a culture
        /// that uses a dot for decimals.
        /// </summary>
        private static string Trieu(double value)
        {
            return (value / 1000000).ToString("N1") + " tr";
        }

        /// <summary>
        /// Splits all customers into three stacked parts: with TongKH 200, SoKHConNo 50 and
        /// SoKHQuaHan 20, this gives 150 with no debt, 30 owing but not overdue and 20 overdue,
        /// which add back to 200.
        /// </summary>
        private void BindKhachHang(DataRow chiSo)
        {
            int tong = (int)OverviewRow.Num(chiSo, "TongKH");
            int conNo = (int)OverviewRow.Num(chiSo, "SoKHConNo");
            int quaHan = (int)OverviewRow.Num(chiSo, "SoKHQuaHan");
            int dangNoChuaQH = Math.Max(0, conNo - quaHan);
            int khongNo = Math.Max(0, tong - conNo);

            this.secKhachHang.Hint = tong.ToString("N0") + " khách hàng";
            this.lstKhachHang.SetItems(new[]
            {
                // "Tổng khách hàng" là tổng của phần này → không chồng vào thanh ngăn xếp.
                new OverviewItem(null, "Tổng khách hàng", tong, tong.ToString("N0"), OverviewColors.Slate500)
                {
                    Icon = IconChar.Users,
                    ExcludeFromStack = true,
                },
                new OverviewItem(null, "Không có nợ", khongNo, khongNo.ToString("N0"), OverviewColors.Neutral)
                {
                    Icon = IconChar.CircleCheck,
                },
                new OverviewItem("dangno", "Đang có nợ", dangNoChuaQH, dangNoChuaQH.ToString("N0"), OverviewColors.Fill)
                {
                    Icon = IconChar.Clock,
                },
                new OverviewItem("quahan", "Nợ quá hạn", quaHan, quaHan.ToString("N0"), OverviewColors.Warning(1))
                {
                    Icon = IconChar.TriangleExclamation,
                    ValueColor = quaHan > 0 ? OverviewColors.WarningText : Color.Empty,
                },
            });
        }

        /// <summary>
        /// Adds one point per BienDong row in the order the rows come; a row with no NgayMoc is
        /// labelled with today's month.
        /// </summary>
        private void BindBienDong(DataTable bienDong)
        {
            List<OverviewTrendPoint> points = new List<OverviewTrendPoint>();
            foreach (DataRow row in bienDong.Rows)
            {
                DateTime thang = row["NgayMoc"] == DBNull.Value ? DateTime.Today : Convert.ToDateTime(row["NgayMoc"]);
                double phaiThu = OverviewRow.Num(row, "PhaiThu");
                double phaiTra = OverviewRow.Num(row, "PhaiTra");
                // The bar values are floored at zero, but the line keeps the raw sum, so a
                // negative balance lowers the line without drawing a negative bar.
                double total = phaiThu + phaiTra;

                points.Add(new OverviewTrendPoint(
                    "Th" + thang.ToString("MM/yyyy"), Math.Max(0, phaiThu), Math.Max(0, phaiTra), total,
                    (total / 1000000).ToString("N1")));
            }

            this.chartBienDong.SetPoints(points);
        }

        /// <summary>
        /// Three tiles share the quahan key, so clicking any of them opens the same
        /// overdue-receivables filter.
        /// </summary>
        private void BindCanhBao(DataRow chiSo, TuoiNoSummary tuoiNo)
        {
            int soKHQuaHan = (int)OverviewRow.Num(chiSo, "SoKHQuaHan");

            // Giá trị phải thu quá hạn cộng từ các nhóm quá hạn của tuổi nợ.
            double tienQuaHan = TuoiNoNhom.All.Where(n => n.QuaHan).Sum(n => tuoiNo.Get("Thu", n.Ma));

            double tongHD = OverviewRow.Num(chiSo, "TienThuHD");
            // Overdue receivables as a share of TienThuHD: 30,000,000 overdue out of 120,000,000
            // gives 25.0%; when TienThuHD is zero or negative the ratio is 0 rather than a
            // division error.
            double tyLeQuaHan = tongHD > 0 ? tienQuaHan / tongHD * 100 : 0;
            int soHDSapDen = (int)OverviewRow.Num(chiSo, "SoHDSapDenHan");

            Color warning = OverviewColors.WarningText;
            this.lstCanhBao.SetItems(new[]
            {
                new OverviewItem("quahan", "Khách hàng nợ quá hạn", soKHQuaHan, soKHQuaHan.ToString("N0"), OverviewColors.Warning(1))
                {
                    ValueColor = soKHQuaHan > 0 ? warning : Color.Empty,
                },
                new OverviewItem("quahan", "Giá trị phải thu quá hạn", tienQuaHan, SydaraTheme.Money(tienQuaHan),
                    OverviewColors.Warning(1)) { ValueColor = tienQuaHan > 0 ? warning : Color.Empty },
                new OverviewItem("sapdenhan", "Khoản sắp đến hạn (≤ 7 ngày)", soHDSapDen, soHDSapDen.ToString("N0"), OverviewColors.Fill)
                {
                    ValueColor = OverviewColors.Primary(600),
                    Note = SydaraTheme.Money(OverviewRow.Num(chiSo, "TienSapDenHan")),
                },
                new OverviewItem("quahan", "Tỷ lệ phải thu quá hạn", tyLeQuaHan, tyLeQuaHan.ToString("N1") + "%", OverviewColors.Slate400),
            });
        }

        #endregion

        #region Mở danh sách nguồn

        /// <summary>
        /// Ignores null, empty or unknown keys; it uses the date in the editor at click time, which
        /// may differ from the date last loaded if a reload is still running.
        /// </summary>
        private void OpenHoaDon(string key)
        {
            HoaDonFilter filter;
            if (string.IsNullOrEmpty(key) || !this.filters.TryGetValue(key, out filter))
            {
                return;
            }

            TalriRo.MainUI.Show(new S10F_TongQuanCongNo_HoaDon(this.DenNgay, filter), true);
        }

        /// <summary>
        /// Mở thẳng hóa đơn khách hàng còn nợ —
        /// cùng bộ lọc "Hóa đơn còn nợ" lọc theo khách hàng của dòng (MaKH).
        /// </summary>
        private void OpenHoaDonKhachHang(DataGridViewRow row)
        {
            if (row == null || row.IsNewRow)
            {
                return;
            }

            // Rows without a customer code are skipped, because the filter is built from MaKH.
            string ma = Convert.ToString(row.Cells["MaKH"].Value);
            if (string.IsNullOrWhiteSpace(ma))
            {
                return;
            }

            string ten = Convert.ToString(row.Cells["TenKH"].Value);
            HoaDonFilter filter = new HoaDonFilter
            {
                Title = "Hóa đơn còn nợ · " + (string.IsNullOrEmpty(ten) ? ma : ten),
                Loai = "Thu",
                TheoHan = "Tất cả",
                MaKH = ma,
                TenDoiTuong = ten,
            };

            TalriRo.MainUI.Show(new S10F_TongQuanCongNo_HoaDon(this.DenNgay, filter), true);
        }

        #endregion

        /// <summary>
        /// The CancellationTokenSource and the lazily created bold font are released by Disposed
        /// handlers, not here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a header that holds the date editor and refresh button, and a scrolling body
        /// whose single-column table has six fixed-height rows (100 + 180 + 356 + 72 + 330 + 430 =
        /// 1468, matching tblMain's height), so the page scrolls instead of squeezing the sections;
        /// the Load handler is attached at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new Panel();
            this.flpActions = new FlowLayoutPanel();
            this.dtpDenNgay = new DateEditor();
            this.btnRefresh = new FlatButton();
            this.lblSubTitle = new Label();
            this.lblTitle = new Label();
            this.pnlBody = new Panel();
            this.tblMain = new TableLayoutPanel();
            this.metrics = new OverviewMetricsPanel();
            this.secTinhTrang = new OverviewSection();
            this.ratioTinhTrang = new OverviewRatioBar();
            this.tblMid = new TableLayoutPanel();
            this.secPhaiThu = new OverviewSection();
            this.lstPhaiThu = new OverviewBreakdownList();
            this.secPhaiTra = new OverviewSection();
            this.lstPhaiTra = new OverviewBreakdownList();
            this.secPhanBo = new OverviewSection();
            this.donutPhanBo = new OverviewDonut();
            this.secKhachHang = new OverviewSection();
            this.lstKhachHang = new OverviewBreakdownList();
            this.tblTrend = new TableLayoutPanel();
            this.secBienDong = new OverviewSection();
            this.chartBienDong = new OverviewTrendChart();
            this.secCanhBao = new OverviewSection();
            this.lstCanhBao = new OverviewBreakdownList();
            this.panelTop10 = new OverviewGridPanel();
            this.secGhiChu = new OverviewSection();
            this.iconGhiChu = new IconPictureBox();
            this.lblGhiChu = new Label();
            this.pnlHeader.SuspendLayout();
            this.flpActions.SuspendLayout();
            this.pnlBody.SuspendLayout();
            this.tblMain.SuspendLayout();
            this.secTinhTrang.SuspendLayout();
            this.tblMid.SuspendLayout();
            this.secPhaiThu.SuspendLayout();
            this.secPhaiTra.SuspendLayout();
            this.secPhanBo.SuspendLayout();
            this.secKhachHang.SuspendLayout();
            this.tblTrend.SuspendLayout();
            this.secBienDong.SuspendLayout();
            this.secCanhBao.SuspendLayout();
            this.SuspendLayout();
            //
            // pnlHeader
            //
            this.pnlHeader.BackColor = Color.White;
            this.pnlHeader.Controls.Add(this.flpActions);
            this.pnlHeader.Controls.Add(this.lblSubTitle);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Padding = new Padding(16, 10, 16, 10);
            this.pnlHeader.Size = new Size(1280, 68);
            this.pnlHeader.TabIndex = 0;
            //
            // flpActions
            //
            this.flpActions.AutoSize = true;
            this.flpActions.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flpActions.Controls.Add(this.dtpDenNgay);
            this.flpActions.Controls.Add(this.btnRefresh);
            this.flpActions.Dock = DockStyle.Right;
            this.flpActions.Location = new Point(1006, 10);
            this.flpActions.Name = "flpActions";
            this.flpActions.Padding = new Padding(0, 6, 0, 0);
            this.flpActions.Size = new Size(258, 48);
            this.flpActions.TabIndex = 2;
            this.flpActions.WrapContents = false;
            //
            // dtpDenNgay
            //
            this.dtpDenNgay.aaLabelWidth = 70;
            this.dtpDenNgay.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.dtpDenNgay.BackColor = Color.White;
            this.dtpDenNgay.Font = new Font("Segoe UI", 9F);
            this.dtpDenNgay.Label = "Đến ngày";
            this.dtpDenNgay.Location = new Point(0, 8);
            this.dtpDenNgay.Margin = new Padding(0, 2, 8, 0);
            this.dtpDenNgay.Name = "dtpDenNgay";
            this.dtpDenNgay.Size = new Size(196, 26);
            this.dtpDenNgay.TabIndex = 0;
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
            this.btnRefresh.Font = new Font("Segoe UI", 9F);
            this.btnRefresh.ForeColor = Color.FromArgb(71, 85, 105);
            this.btnRefresh.IconChar = IconChar.Rotate;
            this.btnRefresh.IconColor = Color.FromArgb(14, 165, 233);
            this.btnRefresh.IconSize = 15;
            this.btnRefresh.ImageAlign = ContentAlignment.MiddleLeft;
            this.btnRefresh.Location = new Point(204, 8);
            this.btnRefresh.Margin = new Padding(0, 0, 0, 0);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new Padding(8, 0, 10, 0);
            this.btnRefresh.Size = new Size(98, 30);
            this.btnRefresh.TabIndex = 1;
            this.btnRefresh.Text = "Làm mới";
            this.btnRefresh.TextAlign = ContentAlignment.MiddleRight;
            this.btnRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            //
            // lblSubTitle
            //
            this.lblSubTitle.AutoSize = true;
            this.lblSubTitle.Font = new Font("Segoe UI", 9F);
            this.lblSubTitle.ForeColor = Color.FromArgb(100, 116, 139);
            this.lblSubTitle.Location = new Point(18, 9);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Size = new Size(120, 15);
            this.lblSubTitle.TabIndex = 1;
            this.lblSubTitle.Text = "Công nợ › Dashboard";
            //
            // lblTitle
            //
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.FromArgb(15, 23, 42);
            this.lblTitle.Location = new Point(14, 28);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(215, 25);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Dashboard công nợ — tổng quan đến hiện tại";
            //
            // pnlBody
            //
            this.pnlBody.AutoScroll = true;
            this.pnlBody.BackColor = Color.FromArgb(248, 250, 252);
            this.pnlBody.Controls.Add(this.tblMain);
            this.pnlBody.Dock = DockStyle.Fill;
            this.pnlBody.Location = new Point(0, 68);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Padding = new Padding(12, 12, 12, 16);
            this.pnlBody.Size = new Size(1280, 732);
            this.pnlBody.TabIndex = 1;
            //
            // tblMain
            //
            this.tblMain.ColumnCount = 1;
            this.tblMain.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblMain.Controls.Add(this.metrics, 0, 0);
            this.tblMain.Controls.Add(this.secTinhTrang, 0, 1);
            this.tblMain.Controls.Add(this.tblMid, 0, 2);
            this.tblMain.Controls.Add(this.secGhiChu, 0, 3);
            this.tblMain.Controls.Add(this.tblTrend, 0, 4);
            this.tblMain.Controls.Add(this.panelTop10, 0, 5);
            this.tblMain.Dock = DockStyle.Top;
            this.tblMain.Location = new Point(12, 12);
            this.tblMain.Name = "tblMain";
            this.tblMain.RowCount = 6;
            this.tblMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 100F));
            this.tblMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 180F));
            this.tblMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 356F));
            this.tblMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 72F));
            this.tblMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 330F));
            this.tblMain.RowStyles.Add(new RowStyle(SizeType.Absolute, 430F));
            this.tblMain.Size = new Size(1256, 1468);
            //
            // secGhiChu
            //
            this.secGhiChu.Controls.Add(this.lblGhiChu);
            this.secGhiChu.Controls.Add(this.iconGhiChu);
            this.secGhiChu.Dock = DockStyle.Fill;
            this.secGhiChu.Margin = new Padding(4, 0, 4, 8);
            this.secGhiChu.Name = "secGhiChu";
            this.secGhiChu.Padding = new Padding(12, 8, 12, 8);
            this.secGhiChu.TabIndex = 3;
            //
            // iconGhiChu
            //
            this.iconGhiChu.BackColor = Color.White;
            this.iconGhiChu.Dock = DockStyle.Left;
            this.iconGhiChu.ForeColor = Color.FromArgb(100, 116, 139);
            this.iconGhiChu.IconChar = IconChar.CircleInfo;
            this.iconGhiChu.IconColor = Color.FromArgb(100, 116, 139);
            this.iconGhiChu.IconFont = IconFont.Auto;
            this.iconGhiChu.IconSize = 18;
            this.iconGhiChu.Name = "iconGhiChu";
            this.iconGhiChu.Size = new Size(26, 54);
            this.iconGhiChu.TabStop = false;
            //
            // lblGhiChu
            //
            this.lblGhiChu.BackColor = Color.White;
            this.lblGhiChu.Dock = DockStyle.Fill;
            this.lblGhiChu.Font = new Font("Segoe UI", 8.75F);
            this.lblGhiChu.ForeColor = Color.FromArgb(51, 65, 85);
            this.lblGhiChu.Name = "lblGhiChu";
            this.lblGhiChu.Padding = new Padding(4, 1, 0, 0);
            this.lblGhiChu.TabIndex = 0;
            this.tblMain.TabIndex = 0;
            //
            // metrics
            //
            this.metrics.BackColor = Color.FromArgb(248, 250, 252);
            this.metrics.Dock = DockStyle.Fill;
            this.metrics.Location = new Point(0, 0);
            this.metrics.Margin = new Padding(0, 0, 0, 8);
            this.metrics.Name = "metrics";
            this.metrics.Size = new Size(1256, 92);
            this.metrics.TabIndex = 0;
            //
            // secTinhTrang
            //
            this.secTinhTrang.Controls.Add(this.ratioTinhTrang);
            this.secTinhTrang.Dock = DockStyle.Fill;
            this.secTinhTrang.Location = new Point(4, 104);
            this.secTinhTrang.Margin = new Padding(4, 4, 4, 8);
            this.secTinhTrang.Name = "secTinhTrang";
            this.secTinhTrang.Padding = new Padding(1, 38, 1, 6);
            this.secTinhTrang.Size = new Size(1248, 168);
            this.secTinhTrang.TabIndex = 1;
            this.secTinhTrang.Title = "Phân loại phải thu theo tình trạng nợ";
            //
            // ratioTinhTrang
            //
            this.ratioTinhTrang.Dock = DockStyle.Fill;
            this.ratioTinhTrang.Location = new Point(1, 38);
            this.ratioTinhTrang.Name = "ratioTinhTrang";
            this.ratioTinhTrang.Padding = new Padding(14, 4, 14, 8);
            this.ratioTinhTrang.Size = new Size(1246, 124);
            this.ratioTinhTrang.TabIndex = 0;
            //
            // tblMid
            //
            this.tblMid.ColumnCount = 4;
            this.tblMid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27F));
            this.tblMid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 27F));
            this.tblMid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23F));
            this.tblMid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 23F));
            this.tblMid.Controls.Add(this.secPhaiThu, 0, 0);
            this.tblMid.Controls.Add(this.secPhaiTra, 1, 0);
            this.tblMid.Controls.Add(this.secPhanBo, 2, 0);
            this.tblMid.Controls.Add(this.secKhachHang, 3, 0);
            this.tblMid.Dock = DockStyle.Fill;
            this.tblMid.Location = new Point(0, 280);
            this.tblMid.Margin = new Padding(0);
            this.tblMid.Name = "tblMid";
            this.tblMid.RowCount = 1;
            this.tblMid.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblMid.Size = new Size(1256, 356);
            this.tblMid.TabIndex = 2;
            //
            // secPhaiThu
            //
            this.secPhaiThu.Controls.Add(this.lstPhaiThu);
            this.secPhaiThu.Dock = DockStyle.Fill;
            this.secPhaiThu.Margin = new Padding(4, 4, 4, 8);
            this.secPhaiThu.Name = "secPhaiThu";
            this.secPhaiThu.Padding = new Padding(1, 38, 1, 6);
            this.secPhaiThu.TabIndex = 0;
            this.secPhaiThu.Title = "Phải thu theo hạn";
            //
            // lstPhaiThu
            //
            this.lstPhaiThu.Dock = DockStyle.Fill;
            this.lstPhaiThu.Name = "lstPhaiThu";
            this.lstPhaiThu.Padding = new Padding(14, 0, 14, 4);
            this.lstPhaiThu.TabIndex = 0;
            //
            // secPhaiTra
            //
            this.secPhaiTra.Controls.Add(this.lstPhaiTra);
            this.secPhaiTra.Dock = DockStyle.Fill;
            this.secPhaiTra.Margin = new Padding(4, 4, 4, 8);
            this.secPhaiTra.Name = "secPhaiTra";
            this.secPhaiTra.Padding = new Padding(1, 38, 1, 6);
            this.secPhaiTra.TabIndex = 1;
            this.secPhaiTra.Title = "Phải trả theo hạn";
            //
            // lstPhaiTra
            //
            this.lstPhaiTra.Dock = DockStyle.Fill;
            this.lstPhaiTra.Name = "lstPhaiTra";
            this.lstPhaiTra.Padding = new Padding(14, 0, 14, 4);
            this.lstPhaiTra.TabIndex = 0;
            //
            // secPhanBo
            //
            this.secPhanBo.Controls.Add(this.donutPhanBo);
            this.secPhanBo.Dock = DockStyle.Fill;
            this.secPhanBo.Margin = new Padding(4, 4, 4, 8);
            this.secPhanBo.Name = "secPhanBo";
            this.secPhanBo.Padding = new Padding(1, 38, 1, 6);
            this.secPhanBo.TabIndex = 2;
            this.secPhanBo.Title = "Phân bổ công nợ";
            //
            // donutPhanBo
            //
            this.donutPhanBo.CenterCaption = "triệu đồng";
            this.donutPhanBo.Dock = DockStyle.Fill;
            this.donutPhanBo.Name = "donutPhanBo";
            this.donutPhanBo.Padding = new Padding(14, 0, 14, 8);
            this.donutPhanBo.TabIndex = 0;
            //
            // secKhachHang
            //
            this.secKhachHang.Controls.Add(this.lstKhachHang);
            this.secKhachHang.Dock = DockStyle.Fill;
            this.secKhachHang.Margin = new Padding(4, 4, 4, 8);
            this.secKhachHang.Name = "secKhachHang";
            this.secKhachHang.Padding = new Padding(1, 38, 1, 6);
            this.secKhachHang.TabIndex = 3;
            this.secKhachHang.Title = "Tình trạng khách hàng";
            //
            // lstKhachHang
            //
            this.lstKhachHang.Dock = DockStyle.Fill;
            this.lstKhachHang.Name = "lstKhachHang";
            this.lstKhachHang.Padding = new Padding(14, 0, 14, 4);
            this.lstKhachHang.ShowBars = false;
            this.lstKhachHang.ShowStackBar = true;
            this.lstKhachHang.TabIndex = 0;
            //
            // tblTrend
            //
            this.tblTrend.ColumnCount = 2;
            this.tblTrend.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 64F));
            this.tblTrend.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 36F));
            this.tblTrend.Controls.Add(this.secBienDong, 0, 0);
            this.tblTrend.Controls.Add(this.secCanhBao, 1, 0);
            this.tblTrend.Dock = DockStyle.Fill;
            this.tblTrend.Location = new Point(0, 636);
            this.tblTrend.Margin = new Padding(0);
            this.tblTrend.Name = "tblTrend";
            this.tblTrend.RowCount = 1;
            this.tblTrend.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tblTrend.Size = new Size(1256, 330);
            this.tblTrend.TabIndex = 3;
            //
            // secBienDong
            //
            this.secBienDong.Controls.Add(this.chartBienDong);
            this.secBienDong.Dock = DockStyle.Fill;
            this.secBienDong.Hint = "Đơn vị: triệu đồng";
            this.secBienDong.Margin = new Padding(4, 4, 4, 8);
            this.secBienDong.Name = "secBienDong";
            this.secBienDong.Padding = new Padding(1, 38, 1, 6);
            this.secBienDong.TabIndex = 0;
            this.secBienDong.Title = "Biến động công nợ 6 tháng gần nhất";
            //
            // chartBienDong
            //
            this.chartBienDong.Dock = DockStyle.Fill;
            this.chartBienDong.LineName = "Tổng công nợ";
            this.chartBienDong.Name = "chartBienDong";
            this.chartBienDong.Padding = new Padding(14, 0, 16, 6);
            this.chartBienDong.TabIndex = 0;
            //
            // secCanhBao
            //
            this.secCanhBao.Controls.Add(this.lstCanhBao);
            this.secCanhBao.Dock = DockStyle.Fill;
            this.secCanhBao.Margin = new Padding(4, 4, 4, 8);
            this.secCanhBao.Name = "secCanhBao";
            this.secCanhBao.Padding = new Padding(1, 38, 1, 6);
            this.secCanhBao.TabIndex = 1;
            this.secCanhBao.Title = "Cảnh báo & chỉ số quan trọng";
            //
            // lstCanhBao
            //
            this.lstCanhBao.Dock = DockStyle.Fill;
            this.lstCanhBao.Name = "lstCanhBao";
            this.lstCanhBao.Padding = new Padding(14, 0, 14, 4);
            this.lstCanhBao.ShowBars = false;
            this.lstCanhBao.TileMode = true;
            this.lstCanhBao.TabIndex = 0;
            //
            // panelTop10
            //
            this.panelTop10.Caption = "Top 10 khách hàng công nợ nhiều nhất";
            this.panelTop10.Dock = DockStyle.Fill;
            this.panelTop10.Margin = new Padding(4, 4, 4, 0);
            this.panelTop10.Name = "panelTop10";
            this.panelTop10.ShowSearch = false;
            this.panelTop10.TabIndex = 4;
            //
            // S10F_TongQuanCongNo
            //
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.FromArgb(248, 250, 252);
            this.ClientSize = new Size(1280, 800);
            this.Controls.Add(this.pnlBody);
            this.Controls.Add(this.pnlHeader);
            this.Font = new Font("Segoe UI", 9F);
            this.Name = "S10F_TongQuanCongNo";
            this.Text = "Tổng quan công nợ";
            this.Load += new EventHandler(this.S10F_TongQuanCongNo_Load);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.flpActions.ResumeLayout(false);
            this.pnlBody.ResumeLayout(false);
            this.tblMain.ResumeLayout(false);
            this.secTinhTrang.ResumeLayout(false);
            this.tblMid.ResumeLayout(false);
            this.secPhaiThu.ResumeLayout(false);
            this.secPhaiTra.ResumeLayout(false);
            this.secPhanBo.ResumeLayout(false);
            this.secKhachHang.ResumeLayout(false);
            this.tblTrend.ResumeLayout(false);
            this.secBienDong.ResumeLayout(false);
            this.secCanhBao.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

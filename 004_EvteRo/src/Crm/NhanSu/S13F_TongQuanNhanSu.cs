/*
 * Shows a personnel overview for one month and year, optionally narrowed to one department. Each
 * load validates the period, fetches a single data set from the repository, and hands its tables
 * to bind methods that fill a metric bar, breakdown lists, a donut, a trend chart and a grid of
 * pending tasks. Clicks route as follows: a department reloads with that department as the filter,
 * a metric card or alert sets the grid's quick filter, a progress row opens another screen, and a
 * grid row opens the screen for its task type. The methods share `loadCts`, `loadVersion`, the
 * `dangNap` flag and a cached bold font, so only the newest load ever writes to the screen.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using FontAwesome.Sharp;
using NLog;

#endregion

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Tổng quan nhân sự.
    /// </summary>
    /// <remarks>
    /// Bố cục: tiêu đề, thanh chỉ số, hai dòng khối biểu đồ, một lưới việc cần xử lý.
    /// Bấm một bộ phận là lọc theo bộ phận đó, bấm một cảnh báo là lọc lưới bên dưới,
    /// bấm một bước tiến độ là mở màn hình tương ứng.
    /// </remarks>
    [MenuForm("S13F_TongQuanNhanSu", "S13F_TongQuanNhanSu", "Tổng quan nhân sự")]
    public class S13F_TongQuanNhanSu : System.Windows.Forms.Form, IFormAddTap
    {
        /// <summary>
        /// Class-wide NLog logger, written to only when a load fails for the current version.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        // ================================================================= Khóa điều khiển

        private const string KeyDangLam = "danglam";
        private const string KeyBienDong = "biendong";

        // Loại việc trong cột Loai của lưới việc cần xử lý.
        private const string LoaiHD = "HD";
        /// <summary>
        /// The task type codes also serve as metric card keys, alert item keys and quick filter
        /// keys. A click can therefore hand its key straight to `LocViec`, and `DatBoLocViec`
        /// registers a filter under each of these codes.
        /// </summary>
        private const string LoaiDon = "DON";
        private const string LoaiNghi = "NGHI";
        private const string LoaiHS = "HS";
        private const string LoaiSN = "SN";

        // Khóa lọc "tất cả" của lưới việc cần xử lý.
        private const string KeyAll = "all";

        // Khóa hành động của dòng tiến độ.
        private const string TienDoChamCong = "td:chamcong";
        /// <summary>
        /// Action keys for the progress rows. The three attendance rows all use `TienDoChamCong`,
        /// so they open the same screen. `MoTienDo` ignores any key not listed here.
        /// </summary>
        private const string TienDoLuong = "td:luong";
        private const string TienDoChiTra = "td:chitra";
        private const string TienDoToKhai = "td:tokhai";

        /// <summary>
        /// Tên cột hiển thị của lưới việc cần xử lý.
        /// </summary>
        private static readonly Dictionary<string, string> Captions =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "TenLoaiViec", "Loại việc" },
                { "MaNV", "Mã NV" },
                { "TenNV", "Họ tên" },
                { "TenBoPhan", "Bộ phận" },
                { "NoiDung", "Nội dung" },
                { "Ngay", "Ngày" },
                { "SoNgay", "Còn / chờ" },
            };

        /// <summary>
        /// Maps a `Loai` code to the readable label that `BindViec` writes into `TenLoaiViec`.
        /// Lookup ignores case, and a code missing from the map is shown as the raw code.
        /// </summary>
        private static readonly Dictionary<string, string> TenLoai =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { LoaiHD, "Hợp đồng" },
                { LoaiDon, "Đơn chờ duyệt" },
                { LoaiNghi, "Nghỉ hôm nay" },
                { LoaiHS, "Hồ sơ thiếu" },
                { LoaiSN, "Sinh nhật" },
            };

        // ================================================================= Trạng thái

        private readonly TongQuanNhanSuRepository repository = new TongQuanNhanSuRepository();
        /// <summary>
        /// Cancellation source for the fetch in progress. Each `LoadData` call replaces it after
        /// cancelling the previous one, and the `Disposed` handler cancels and releases it.
        /// </summary>
        private CancellationTokenSource loadCts;
        /// <summary>
        /// Incremented by every `LoadData` call, which keeps its own copy. After the await, a
        /// result binds only if the copy still equals this field. If load 1 finishes after load 2
        /// has started, load 1 sees version 1 against field value 2 and drops its result.
        /// </summary>
        private int loadVersion;

        // Khi gán bộ phận bằng mã, không để ValueChanged gọi LoadData thêm lần nữa.
        private bool dangNap;

        /// <summary>
        /// Created lazily by `BoldFont` from the grid's font and disposed in the `Disposed`
        /// handler, so the grid formatting reuses one font object.
        /// </summary>
        private Font boldCellFont;

        public S13F_TongQuanNhanSu()
        {
            // `SetupControls` uses controls that `InitializeComponent` creates, so the two calls
            // must stay in this order.
            InitializeComponent();
            SetupControls();
            // Cancelling the pending fetch on dispose stops a late result from reaching the form;
            // `LoadData` also checks `IsDisposed` after its await.
            Disposed += (s, e) =>
            {
                loadCts?.Cancel();
                loadCts?.Dispose();
                loadCts = null;
                boldCellFont?.Dispose();
                boldCellFont = null;
            };
        }

        private void S13F_TongQuanNhanSu_Load(object sender, EventArgs e)
        {
            // In the designer, no lookup is wired and no data is fetched.
            if (DesignMode)
                return;

            // The period defaults to the current month and year. These values are set before the
            // department handler is attached, so no extra load happens here.
            DateTime today = DateTime.Today;
            txtThang.NumValue = today.Month;
            txtNam.NumValue = today.Year;

            cboMaBoPhan.aaInsertRowNull = true;
            cboMaBoPhan.LookupKey = typeof(LookupBoPhan);
            // Reloads whenever the department changes, except while `dangNap` is set. `ChonBoPhan`
            // sets the flag for its own assignment and then calls `LoadData` itself, which keeps
            // the load count at exactly one.
            cboMaBoPhan.ValueChanged += (s, ev) =>
            {
                if (!dangNap)
                    LoadData();
            };

            // Widths are recomputed on every client size change, and once right away so the first
            // paint uses the real width.
            flpMain.ClientSizeChanged += (s, ev) => LayoutRows();
            LayoutRows();

            // First load, using the default period and no department.
            LoadData();
        }

        // ================================================================= Cấu hình điều khiển

        /// <summary>
        /// Đổ phần tĩnh của các khối (thẻ chỉ số, biểu đồ, lưới) và gắn sự kiện.
        /// Chỉ chạy một lần ở <see cref="S13F_TongQuanNhanSu"/>.
        /// </summary>
        private void SetupControls()
        {
            // Thẻ chỉ số.
            metrics.AddCard(KeyDangLam, "Đang làm việc");
            metrics.AddCard(KeyBienDong, "Vào / nghỉ trong kỳ");
            metrics.AddCard(LoaiNghi, "Nghỉ hôm nay");
            metrics.AddCard(LoaiDon, "Đơn nghỉ chờ duyệt");
            metrics.AddCard(LoaiHD, "Hợp đồng cần xử lý");
            // Every card starts neutral. Afterwards, only the headcount card gets the primary
            // value color.
            foreach (OverviewMetricCard card in metrics.Cards)
            {
                card.Neutral = true;
            }

            metrics.GetCard(KeyDangLam).ValueColor = OverviewColors.Primary(600);

            // A card click passes the card key on as a filter key. The movement card has no
            // matching task type, so it returns early.
            metrics.CardClicked += key =>
            {
                if (key == KeyBienDong)
                    return;
                LocViec(key == KeyDangLam ? KeyAll : key);
            };

            // Danh sách bấm được.
            lstBoPhan.ItemClicked += ChonBoPhan;
            // Alert items carry a type code only when their count is above zero (see `CanhBao`).
            // Zero-count items pass null, which `LocViec` ignores.
            lstCanhBao.ItemClicked += LocViec;
            // Progress rows open other screens instead of filtering.
            lstTienDo.ItemClicked += MoTienDo;

            // Biểu đồ. Đơn vị "người" đã ghi ở gợi ý của khối.
            chartBienDong.AxisFormat = v => v.ToString("#,##0.#");
            // `Bottom`, `Top` and `Line` receive the joined, left and end-of-month headcounts, in
            // the order `BindBienDong` builds each point.
            chartBienDong.TooltipFormat = p =>
                p.Label
                + "\nVào làm: " + p.Bottom.ToString("N0")
                + "\nNghỉ việc: " + p.Top.ToString("N0")
                + "\nĐang làm cuối tháng: " + p.Line.ToString("N0");

            // Lưới việc cần xử lý.
            panelViec.Grid.AllowUserToAddRows = false;
            panelViec.Grid.Options.GridName = "S13F_TongQuanNhanSu.gViec";
            // Called with the grid's table to build the summary row. `TomTatViec` counts all tasks
            // and the urgent ones.
            panelViec.SummaryBuilder = TomTatViec;
            panelViec.DataBound += (s, e) =>
            {
                // Tiêu đề chuẩn từ Captions; bỏ qua ba cột "Loai" / "RefID" / "STT" chỉ dùng cho logic ở client.
                OverviewGridFormat.ApplyDefaults(
                    panelViec.Grid,
                    Captions,
                    null,
                    new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "Loai", "RefID", "STT" });
                // `NoiDung` is the column named for the width fit after the defaults are applied.
                OverviewGridFormat.FitColumns(panelViec.Grid, "NoiDung");
            };
            panelViec.Grid.CellFormatting += Viec_CellFormatting;
            panelViec.Grid.CellDoubleClick += (s, e) =>
            {
                // Row index -1 is the header row, so a double-click there opens nothing.
                if (e.RowIndex >= 0)
                    MoViec(panelViec.Grid.Rows[e.RowIndex], hoSo: false);
            };

            // Both buttons pass `CurrentRow`, which can be null when the grid is empty. `MoViec`
            // returns early in that case.
            panelViec.AddButton("Mở", IconChar.ArrowUpRightFromSquare, (s, e) => MoViec(panelViec.Grid.CurrentRow, hoSo: false), accent: true);
            panelViec.AddButton("Tổng quan NV", IconChar.IdBadge, (s, e) => MoViec(panelViec.Grid.CurrentRow, hoSo: true));

            // Builds the quick filter buttons with zero counts before any data arrives. `BindViec`
            // rebuilds them with real counts on each load.
            DatBoLocViec(null);
        }

        /// <summary>
        /// Giãn chiều ngang để các khối gióng nhau ở mép phải. <see cref="FlowLayoutPanel"/> không
        /// tự kéo giãn con theo chiều ngang được, nên phải ghi <c>Width</c> thủ công mỗi lần thay
        /// đổi chiều rộng — gọi qua <c>ClientSizeChanged</c>.
        /// </summary>
        private void LayoutRows()
        {
            // Usable width inside the main panel's padding. With a 1280 client width and 8 + 8
            // padding, this gives 1264. Anything under 600 is raised to 600, so a narrow window
            // scrolls instead of squeezing the blocks.
            int width = flpMain.ClientSize.Width - flpMain.Padding.Horizontal;
            if (width < 600)
                width = 600;

            metrics.Width = width;
            flpRow2.Width = width;
            flpRow3.Width = width;
            // `panelViec` subtracts its own horizontal margin, so its outer edge lines up with the
            // rows above it.
            panelViec.Width = width - panelViec.Margin.Horizontal;

            // Percentage weights for the blocks in each row. For a 1264 row, `27/27/23/23` gives
            // widths of 341, 341 and 290, and the last block takes the remaining 292.
            ChiaCot(flpRow2, new[] { 27, 27, 23, 23 });
            ChiaCot(flpRow3, new[] { 64, 36 });
        }

        /// <summary>
        /// Splits a row's width across its first children by integer weight. Children beyond the
        /// weight array are left alone. Each child gets at least 120 pixels and the row's full
        /// height minus its vertical margin.
        /// </summary>
        private static void ChiaCot(Control row, int[] tyLe)
        {
            // The sum of the weights is the divisor. With `{64, 36}` it is 100, so each weight
            // acts as a percentage.
            int tong = tyLe.Sum();
            int conLai = row.Width;
            for (int i = 0; i < row.Controls.Count && i < tyLe.Length; i++)
            {
                Control c = row.Controls[i];
                // Cột cuối lấy phần chênh lệch làm tròn, kẻo tích sai số làm mép phải chừa một mẩu nền.
                int w = i == tyLe.Length - 1 ? conLai : row.Width * tyLe[i] / tong;
                conLai -= w;
                // The margin is taken from the slot width. The 120 floor can make the children
                // wider in total than the row when the row is very narrow.
                c.Width = Math.Max(120, w - c.Margin.Horizontal);
                c.Height = row.Height - c.Margin.Vertical;
            }
        }

        // ================================================================= Thanh thao tác / kỳ

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadData();
        }

        private void btnHoSoMoi_Click(object sender, EventArgs e)
        {
            // Opens the profile screen with an empty employee code.
            MainUI.Show(new S13F_HoSoNhanSu(""), true);
        }

        /// <summary>Đọc kỳ, báo lỗi trước khi chạm cơ sở dữ liệu nếu sai.</summary>
        private bool DocKy(out int nam, out int thang)
        {
            // Reads both numeric inputs as integers and checks month 1–12 and year 2000–2100. On
            // failure it shows a warning and returns false, and `LoadData` stops before touching
            // any control.
            nam = Convert.ToInt32(txtNam.NumValue);
            thang = Convert.ToInt32(txtThang.NumValue);
            if (thang < 1 || thang > 12 || nam < 2000 || nam > 2100)
            {
                Msg.Warning("Kỳ không hợp lệ: tháng 1–12, năm 2000–2100.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Declared `async void`, so nothing outside can observe its exceptions. All fetch and bind
        /// errors must be caught in the try block below.
        /// </summary>
        private async void LoadData()
        {
            if (!DocKy(out int nam, out int thang))
                return;

            // The version is claimed before the previous source is cancelled. From this point on,
            // only this call may bind or restore the UI.
            int version = ++loadVersion;
            // Signals the previous fetch to stop. If that fetch throws
            // `OperationCanceledException`, its catch stays silent. If it completes anyway, the
            // version check discards its result.
            loadCts?.Cancel();
            loadCts?.Dispose();
            loadCts = new CancellationTokenSource();
            CancellationToken token = loadCts.Token;

            // A null selection becomes an empty code, which the subtitle and the department list
            // treat as all departments.
            string maBP = cboMaBoPhan.SelectedValue ?? string.Empty;

            // Busy state. Only the newest load undoes it in `finally`, so an older load finishing
            // late cannot re-enable the button while a newer one runs.
            btnRefresh.Enabled = false;
            Cursor = Cursors.WaitCursor;
            // Every card shows an ellipsis until `Bind` writes real values.
            foreach (OverviewMetricCard card in metrics.Cards)
                card.ValueText = "…";

            try
            {
                TongQuanNhanSuData data = await repository.FetchAsync(nam, thang, maBP, token);
                // The form may have closed, or a newer load may have started, during the await. In
                // either case the result is dropped.
                if (version != loadVersion || IsDisposed)
                    return;
                Bind(data, nam, thang);
            }
            catch (OperationCanceledException)
            {
                // Người dùng bấm nạp lại khi lần trước chưa xong — lần mới sẽ ghi nội dung sau.
            }
            catch (Exception ex)
            {
                // Errors from superseded or closed loads are neither logged nor shown.
                if (version == loadVersion && !IsDisposed)
                {
                    log.Error("Lỗi tải tổng quan nhân sự: {0}", ex);
                    Msg.Error("Không tải được tổng quan nhân sự: " + ex.Message);
                }
            }
            finally
            {
                // Same guard as the success path, so the wait cursor is never reset while a newer
                // load is still running.
                if (version == loadVersion && !IsDisposed)
                {
                    btnRefresh.Enabled = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        // ================================================================= Đẩy dữ liệu

        private void Bind(TongQuanNhanSuData data, int nam, int thang)
        {
            // The indicator table is expected to hold one row. When it is empty, `cs` is null and
            // that null is passed to every helper that reads it.
            DataRow cs = data.ChiSo.Rows.Count > 0 ? data.ChiSo.Rows[0] : null;
            // The scope text uses the combo's display text. It reads the combo at bind time, not
            // the value captured when the fetch started.
            string pham = string.IsNullOrEmpty(cboMaBoPhan.SelectedValue) ? "tất cả bộ phận" : "bộ phận " + cboMaBoPhan.Text;
            // A positive standard work-day count adds its segment to the subtitle. A zero or
            // negative count leaves the segment out.
            double congChuan = OverviewRow.Num(cs, "CongChuan");

            // Month 3 is rendered as "03". The trailing time stamp is the bind time, not the fetch
            // time.
            lblSubTitle.Text = "Kỳ " + thang.ToString("00") + "/" + nam + (congChuan > 0
                ? " · công chuẩn " + congChuan.ToString("#,##0.##")
                : string.Empty) + " · " + pham + " · số liệu lúc " + DateTime.Now.ToString("HH:mm dd/MM/yyyy");

            // Tiêu đề khối tiến độ theo kỳ đang xem.
            secTienDo.Title = "Tiến độ kỳ " + thang.ToString("00") + "/" + nam;

            // Each bind method fills its own block from its own table or from the shared indicator
            // row.
            BindMetrics(cs);
            BindBoPhan(data.BoPhan);
            BindHopDong(data.HopDong);
            BindThamNien(data.ThamNien, cs);
            BindTienDo(cs);
            BindBienDong(data.BienDong);
            BindCanhBao(cs);
            BindViec(data.ViecCanXuLy);
        }

        /// <summary>
        /// Number format with group separators and no decimals in the current culture, so 1234.6
        /// prints as 1,235 in an English culture.
        /// </summary>
        private static string So(double v) { return v.ToString("N0"); }

        /// <summary>Một dòng tiến độ: trạng thái ở cột giá trị, kèm biểu tượng và màu riêng.</summary>
        private static OverviewItem Buoc(string key, string label, string note, string trangThai,
            IconChar icon, Color iconColor, Color valueColor)
        {
            // The bar value is fixed at 0 because the progress list hides bars. The status text
            // goes into the value column, and a null note becomes an empty string.
            return new OverviewItem(key, label, 0, trangThai, iconColor)
            {
                Icon = icon,
                Note = note ?? string.Empty,
                ValueColor = valueColor,
            };
        }

        private void BindMetrics(DataRow cs)
        {
            // Counts are cast to `int`, which truncates any fraction.
            int dangLam = (int)OverviewRow.Num(cs, "DangLam");
            int dauKy = (int)OverviewRow.Num(cs, "DauKy");
            int vaoKy = (int)OverviewRow.Num(cs, "VaoKy");
            int nghiKy = (int)OverviewRow.Num(cs, "NghiKy");

            OverviewMetricCard danglam = metrics.GetCard(KeyDangLam);
            // Net change for the period. For example, 5 joined and 2 left shows "+3" in the
            // primary color, while 1 joined and 4 left shows "-3" in the warning color. A net
            // change of zero shows no delta.
            int chenh = vaoKy - nghiKy;
            danglam.DeltaText = chenh == 0 ? string.Empty : (chenh > 0 ? "+" : "") + chenh.ToString("N0");
            danglam.DeltaColor = chenh > 0 ? OverviewColors.Primary(600) : OverviewColors.WarningText;
            // Leaver rate against the starting headcount: 3 leavers out of 120 is 2.5, shown as
            // "2.5%". With a zero starting headcount the rate stays 0 and the card shows the
            // fallback caption instead.
            double tyLeNghi = dauKy > 0 ? nghiKy * 100.0 / dauKy : 0;
            danglam.SetValue(So(dangLam), So(OverviewRow.Num(cs, "ChinhThuc")) + " chính thức · " + So(OverviewRow.Num(cs, "ThuViec")) + " thử việc");

            // Số vào làm / nghỉ việc trong kỳ, kèm tỷ lệ nghỉ việc so với đầu kỳ.
            metrics.SetValue(KeyBienDong, So(vaoKy) + " / " + So(nghiKy), dauKy > 0
                ? "tỷ lệ nghỉ việc " + tyLeNghi.ToString("N1") + "%"
                : "vào làm / nghỉ việc");

            // Only leave types with a positive count are joined with " · ". If none is positive,
            // the caption reads "không ai nghỉ".
            var noiNghi = new List<string>();
            AddPart(noiNghi, OverviewRow.Num(cs, "NghiPhep"), "phép");
            AddPart(noiNghi, OverviewRow.Num(cs, "NghiOm"), "ốm");
            AddPart(noiNghi, OverviewRow.Num(cs, "NghiKL"), "không lương");
            metrics.SetValue(LoaiNghi, So(OverviewRow.Num(cs, "NghiHomNay")),
                noiNghi.Count > 0 ? string.Join(" · ", noiNghi) : "không ai nghỉ");

            // With pending requests, the value turns the warning color and the note shows the
            // oldest wait in days. With none, `Color.Empty` clears the override.
            int donCho = (int)OverviewRow.Num(cs, "DonCho");
            int lauNhat = (int)OverviewRow.Num(cs, "DonChoLauNhat");
            OverviewMetricCard donCard = metrics.GetCard(LoaiDon);
            donCard.ValueColor = donCho > 0 ? OverviewColors.WarningText : Color.Empty;
            donCard.SetValue(So(donCho), donCho > 0 ? "đơn cũ nhất chờ " + lauNhat + " ngày" : "không có đơn chờ");

            // The card total is contracts about to expire plus overdue ones. The urgent count
            // appears as a separate danger-colored delta. The expiry segment includes the reminder
            // window, for example "sắp hết hạn (≤ 30 ngày)".
            int sapHet = (int)OverviewRow.Num(cs, "HDSapHet");
            int quaHan = (int)OverviewRow.Num(cs, "HDQuaHan");
            int gap = (int)OverviewRow.Num(cs, "HDGap");
            OverviewMetricCard hdCard = metrics.GetCard(LoaiHD);
            hdCard.DeltaText = gap > 0 ? gap + " gấp" : string.Empty;
            hdCard.DeltaColor = OverviewColors.DangerText;
            hdCard.ValueColor = (sapHet + quaHan) > 0 ? OverviewColors.DangerText : Color.Empty;
            var noiHD = new List<string>();
            AddPart(noiHD, sapHet, "sắp hết hạn (≤ " + So(OverviewRow.Num(cs, "SoNgayNhacHD")) + " ngày)");
            AddPart(noiHD, quaHan, "quá hạn");
            hdCard.SetValue(So(sapHet + quaHan), noiHD.Count > 0 ? string.Join(" · ", noiHD) : "không có hợp đồng sắp hết hạn");
        }

        /// <summary>
        /// Appends "count text" only for a value above zero, so zero and negative counts add
        /// nothing.
        /// </summary>
        private static void AddPart(List<string> parts, double value, string text)
        {
            if (value > 0)
                parts.Add(value.ToString("N0") + " " + text);
        }

        /// <summary>
        /// Each department shows its headcount and its share of the table total. The selected code,
        /// compared ignoring case, is drawn in the primary color. A row with an empty code gets a
        /// null key, so clicking it does nothing.
        /// </summary>
        private void BindBoPhan(DataTable table)
        {
            double tong = OverviewRow.Sum(table, "SoNV");
            string chon = cboMaBoPhan.SelectedValue ?? string.Empty;

            // The hint switches between "click to filter" and "click again to clear", following
            // the current selection.
            secBoPhan.Hint = string.IsNullOrEmpty(chon) ? "bấm để lọc" : "bấm lại để bỏ lọc";
            lstBoPhan.SetItems(table.Rows.Cast<DataRow>().Select(r =>
            {
                string maBP = OverviewRow.Text(r, "MaBoPhan");
                double sl = OverviewRow.Num(r, "SoNV");
                bool duocChon = !string.IsNullOrEmpty(chon) && string.Equals(maBP, chon, StringComparison.OrdinalIgnoreCase);
                return new OverviewItem(string.IsNullOrEmpty(maBP) ? null : maBP, OverviewRow.Text(r, "TenBoPhan"),
                    sl, So(sl), duocChon ? OverviewColors.Primary(600) : OverviewColors.Fill)
                {
                    Note = OverviewRatioBar.Percent(sl, tong),
                };
            }));
        }

        /// <summary>
        /// The center shows the total headcount. Rows are dropped only when the group is `TVU` and
        /// its count is zero; every other group stays even at zero. Unknown groups fall back to the
        /// neutral color.
        /// </summary>
        private void BindHopDong(DataTable table)
        {
            double tong = OverviewRow.Sum(table, "SoNV");
            donutHopDong.CenterText = So(tong);

            // Màu theo nhóm hợp đồng; nhóm CHD dùng màu cảnh báo.
            var mau = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
            {
                { "KXDTH", OverviewColors.Primary(600) },
                { "XDTH", OverviewColors.Fill },
                { "TV", OverviewColors.Primary(200) },
                { "TVU", OverviewColors.Neutral },
                { "CHD", OverviewColors.Warning(1) },
            };

            donutHopDong.SetItems(table.Rows.Cast<DataRow>()
                .Where(r => OverviewRow.Num(r, "SoNV") > 0 || OverviewRow.Text(r, "Nhom") != "TVU")
                .Select(r =>
            {
                string nhom = OverviewRow.Text(r, "Nhom");
                double sl = OverviewRow.Num(r, "SoNV");
                Color mauNhom;
                return new OverviewItem(null, OverviewRow.Text(r, "TenNhom"), sl, So(sl),
                    mau.TryGetValue(nhom, out mauNhom) ? mauNhom : OverviewColors.Neutral)
                {
                    ValueColor = nhom == "CHD" && sl > 0 ? OverviewColors.DangerText : Color.Empty,
                };
            }));
        }

        /// <summary>
        /// Seniority rows come first, then gender rows. Headcount minus male minus female, clamped
        /// at zero, counts employees with no recorded gender: with 100 staff, 60 male and 35
        /// female, that is 5. The extra row is added only when this count is positive.
        /// </summary>
        private void BindThamNien(DataTable table, DataRow cs)
        {
            double dangLam = OverviewRow.Num(cs, "DangLam");
            double nam = OverviewRow.Num(cs, "Nam");
            double nu = OverviewRow.Num(cs, "Nu");
            // Phần cao hơn tổng giới tính là số chưa ghi giới tính.
            double chuaXacDinh = Math.Max(0, dangLam - nam - nu);

            var items = table.Rows.Cast<DataRow>().Select(r =>
            {
                double sl = OverviewRow.Num(r, "SoNV");
                return new OverviewItem(null, OverviewRow.Text(r, "TenNhom"), sl, So(sl), OverviewColors.Primary(300))
                {
                    Group = "Thâm niên",
                };
            }).ToList();

            items.Add(new OverviewItem(null, "Nam", nam, So(nam), OverviewColors.Fill)
            {
                Group = "Giới tính",
                Note = OverviewRatioBar.Percent(nam, dangLam),
            });
            items.Add(new OverviewItem(null, "Nữ", nu, So(nu), Color.FromArgb(249, 168, 212))
            {
                Group = "Giới tính",
                Note = OverviewRatioBar.Percent(nu, dangLam),
            });
            if (chuaXacDinh > 0)
                items.Add(new OverviewItem(null, "Chưa ghi giới tính", chuaXacDinh, So(chuaXacDinh), OverviewColors.Neutral)
                {
                    Group = "Giới tính",
                });

            // Both groups are set before the items that reference them by name.
            lstThamNien.SetGroups(new[]
            {
                new OverviewGroup("Thâm niên", string.Empty),
                new OverviewGroup("Giới tính", string.Empty),
            });
            lstThamNien.SetItems(items);
        }

        /// <summary>
        /// Builds six progress rows from the indicator row. The attendance status drives three
        /// rows: 1 or more means done or locked, and 2 or more also changes the salary row to its
        /// final label. Payment and declaration statuses use 1 and 0, and any other value gets a
        /// third label.
        /// </summary>
        private void BindTienDo(DataRow cs)
        {
            int dangLam = (int)OverviewRow.Num(cs, "DangLam");
            int coCong = (int)OverviewRow.Num(cs, "SoNVCoCong");
            int tthaiCong = (int)OverviewRow.Num(cs, "KyCongTrangThai");
            int coLuong = (int)OverviewRow.Num(cs, "SoNVCoLuong");
            int tthaiChi = (int)OverviewRow.Num(cs, "ChiTraTrangThai");
            int donChuaAp = (int)OverviewRow.Num(cs, "SoDonChuaApKy");
            int tthaiTK = (int)OverviewRow.Num(cs, "ToKhaiTrangThai");
            string gannhat = OverviewRow.Text(cs, "ToKhaiGanNhat");

            Color xanhOK = Color.FromArgb(22, 163, 74);
            Color xam = OverviewColors.Slate300;
            Color cam = OverviewColors.WarningText;

            var items = new List<OverviewItem>();

            // === Bước 1 - Chấm công
            bool choSoMi = donChuaAp > 0;
            // With no attendance entered, the row shows a gray circle and slate text. Otherwise it
            // shows a green check, with the status text depending on the attendance status.
            items.Add(Buoc(TienDoChamCong, "Chấm công",
                coCong + "/" + dangLam + " NV",
                coCong == 0 ? "Chưa nhập" : (tthaiCong >= 1 ? "Xong" : "Đang nhập"),
                coCong == 0 ? IconChar.Circle : IconChar.CircleCheck,
                coCong == 0 ? xam : xanhOK,
                coCong == 0 ? OverviewColors.Slate500 : Color.Empty));

            // Any unapplied approved request turns this row orange with a warning icon. The note
            // then shows the count, for example "2 đơn chưa áp".
            items.Add(Buoc(TienDoChamCong, "Áp đơn đã duyệt",
                choSoMi ? donChuaAp + " đơn chưa áp" : string.Empty,
                choSoMi ? "Còn thiếu" : "Xong",
                choSoMi ? IconChar.TriangleExclamation : IconChar.CircleCheck, choSoMi ? cam : xanhOK,
                choSoMi ? cam : xanhOK));
            // A locked period shows a green lock. Otherwise it shows an orange open lock.
            items.Add(Buoc(TienDoChamCong, "Khóa kỳ công", string.Empty,
                tthaiCong >= 1 ? "Đã khóa" : "Chưa khóa",
                tthaiCong >= 1 ? IconChar.Lock : IconChar.LockOpen,
                tthaiCong >= 1 ? xanhOK : cam, tthaiCong >= 1 ? xanhOK : cam));

            // === Bước 2 - Tính lương
            bool coNVCoLuongKy = coLuong > 0;   // số nhân viên có lương trong kỳ (0 nếu chưa tính)
            // A status of 2 or more shows the final label even when the salary count is zero. The
            // icon and color still follow the count alone.
            items.Add(Buoc(TienDoLuong, "Tính lương",
                coNVCoLuongKy ? coLuong + " NV" : string.Empty,
                tthaiCong >= 2 ? "Đã chốt" : (coNVCoLuongKy ? "Đã tính" : "Chưa tính"),
                coNVCoLuongKy ? IconChar.CircleCheck : IconChar.Circle,
                coNVCoLuongKy ? xanhOK : xam,
                coNVCoLuongKy ? xanhOK : OverviewColors.Slate500));

            // Payment status 1 is green, 0 is orange, and any other value shows a dash in gray.
            items.Add(Buoc(TienDoChiTra, "Chi trả lương",
                string.Empty,
                tthaiChi == 1 ? "Đã chi" : (tthaiChi == 0 ? "Nháp" : "—"),
                tthaiChi == 1 ? IconChar.CircleCheck : IconChar.Circle,
                tthaiChi == 1 ? xanhOK : (tthaiChi == 0 ? cam : xam),
                tthaiChi == 1 ? xanhOK : (tthaiChi == 0 ? cam : OverviewColors.Slate500)));

            // The note carries the latest declaration text as it came from the data. Status 1 is
            // green, 0 is orange, and anything else is the gray "not created" state.
            items.Add(Buoc(TienDoToKhai, "Tờ khai 05/KK gần nhất",
                gannhat,
                tthaiTK == 1 ? "Đã nộp" : (tthaiTK == 0 ? "Nháp" : "Chưa lập"),
                tthaiTK == 1 ? IconChar.CircleCheck : IconChar.Circle,
                tthaiTK == 1 ? xanhOK : (tthaiTK == 0 ? cam : xam),
                tthaiTK == 1 ? xanhOK : (tthaiTK == 0 ? cam : OverviewColors.Slate500)));

            lstTienDo.SetItems(items);
        }

        /// <summary>
        /// One chart point per row, in table order. The label is "T" plus the two-digit month, "/",
        /// and the year modulo 100 in two digits, so month 7 becomes "T07/…". Join and leave counts
        /// go to the stacked parts and the headcount goes to the line.
        /// </summary>
        private void BindBienDong(DataTable table)
        {
            var points = new List<OverviewTrendPoint>();
            foreach (DataRow r in table.Rows)
            {
                int thang = (int)OverviewRow.Num(r, "Thang");
                int nam = (int)OverviewRow.Num(r, "Nam");
                double dangLam = OverviewRow.Num(r, "DangLam");
                points.Add(new OverviewTrendPoint(
                    "T" + thang.ToString("00") + "/" + (nam % 100).ToString("00"),
                    OverviewRow.Num(r, "Vao"), OverviewRow.Num(r, "Nghi"), dangLam, So(dangLam)));
            }
            chartBienDong.SetPoints(points);
        }

        private void BindCanhBao(DataRow cs)
        {
            // The group header shows the employee count, plus the sum of four missing-item counts
            // as the item total.
            int thieuHoSo = (int)OverviewRow.Num(cs, "SoNVHoSoThieu");
            double chuaHoSo = OverviewRow.Num(cs, "ChuaHoSo");
            double soMst = OverviewRow.Num(cs, "ThieuMST");
            double soBhxh = OverviewRow.Num(cs, "ThieuBHXH");
            double soStk = OverviewRow.Num(cs, "ThieuSTK");
            double sinhNhat = OverviewRow.Num(cs, "SinhNhat");
            double hdThuViec = OverviewRow.Num(cs, "HDThuViec");

            // The same purple is used for the `HS` type in the grid by `MauLoai`.
            Color tim = Color.FromArgb(124, 58, 237);

            lstCanhBao.SetGroups(new[]
            {
                new OverviewGroup("Hồ sơ cần bổ sung",
                    So(thieuHoSo) + " NV · " + So(chuaHoSo + soMst + soBhxh + soStk) + " mục", tim),
                new OverviewGroup("Nhắc việc", string.Empty),
            });
            // The four profile items share the `HS` key, so clicking any of them applies the same
            // grid filter. The probation contract reminder uses the `HD` key.
            lstCanhBao.SetItems(new[]
            {
                CanhBao(LoaiHS, "Chưa lập hồ sơ nhân sự", chuaHoSo, IconChar.UserXmark, tim, "Hồ sơ cần bổ sung"),
                CanhBao(LoaiHS, "Thiếu mã số thuế cá nhân", soMst, IconChar.Receipt, tim, "Hồ sơ cần bổ sung"),
                CanhBao(LoaiHS, "Đóng BH nhưng thiếu số sổ BHXH", soBhxh, IconChar.ShieldHalved, tim, "Hồ sơ cần bổ sung"),
                CanhBao(LoaiHS, "Thiếu tài khoản nhận lương", soStk, IconChar.BuildingColumns, tim, "Hồ sơ cần bổ sung"),
                CanhBao(LoaiSN, "Sinh nhật trong tháng " + DateTime.Today.Month, sinhNhat, IconChar.CakeCandles,
                    OverviewColors.Fill, "Nhắc việc"),
                CanhBao(LoaiHD, "Hợp đồng thử việc cần xử lý", hdThuViec, IconChar.UserClock,
                    OverviewColors.Warning(1), "Nhắc việc"),
            });
        }

        /// <summary>
        /// A positive value keeps the key so the item can filter the grid. Zero or less gives a
        /// null key and a gray value.
        /// </summary>
        private static OverviewItem CanhBao(string key, string label, double value, IconChar icon, Color color, string group)
        {
            return new OverviewItem(value > 0 ? key : null, label, value, value.ToString("N0"), color)
            {
                Icon = icon,
                Group = group,
                ValueColor = value > 0 ? Color.Empty : OverviewColors.Slate400,
            };
        }

        /// <summary>
        /// Đổ lưới việc cần xử lý. Thêm cột <c>TenLoaiViec</c> mang tên loại việc dễ đọc
        /// thay cho mã ở cột <c>Loai</c>.
        /// </summary>
        private void BindViec(DataTable table)
        {
            // The label column is added only when missing and moved to position 0, so it shows as
            // the first grid column.
            if (!table.Columns.Contains("TenLoaiViec"))
            {
                DataColumn dc = table.Columns.Add("TenLoaiViec", typeof(string));
                dc.SetOrdinal(0);
            }
            foreach (DataRow r in table.Rows)
            {
                string loai = OverviewRow.Text(r, "Loai");
                r["TenLoaiViec"] = TenLoai.TryGetValue(loai, out string ten) ? ten : loai;
            }
            // Accepting the changes leaves the filled labels as unmodified row values.
            table.AcceptChanges();

            // Giữ bộ lọc nhanh đang chọn qua lần nạp lại.
            string vietStatChu = panelViec.QuickFilterKey;
            DatBoLocViec(table);
            panelViec.Bind(table);
            if (!string.IsNullOrEmpty(vietStatChu) && vietStatChu != KeyAll)
                panelViec.QuickFilterKey = vietStatChu;
        }

        /// <summary>
        /// Dựng các nút lọc nhanh theo loại việc, kèm số việc của từng loại.
        /// </summary>
        private void DatBoLocViec(DataTable table)
        {
            // Counts rows of one type, ignoring case. A null table, as on the first call from
            // `SetupControls`, counts 0.
            Func<string, int> dem = loai =>
                table == null ? 0 : table.Rows.Cast<DataRow>().Count(r => string.Equals(OverviewRow.Text(r, "Loai"), loai, StringComparison.OrdinalIgnoreCase));

            // Each filter's caption ends with its count, for example "HĐ 3". Its predicate matches
            // `Loai` ignoring case.
            Func<string, string, OverviewQuickFilter> panel = (loai, text) =>
                OverviewQuickFilter.Where(loai, text + " " + dem(loai), r => string.Equals(OverviewRow.Text(r, "Loai"), loai, StringComparison.OrdinalIgnoreCase));

            panelViec.SetQuickFilters(string.Empty,
                OverviewQuickFilter.All("Tất cả " + (table == null ? 0 : table.Rows.Count)),
                panel(LoaiHD, "HĐ"),
                panel(LoaiDon, "Đơn chờ"),
                panel(LoaiNghi, "Nghỉ"),
                panel(LoaiHS, "Hồ sơ"),
                panel(LoaiSN, "Sinh nhật"));
        }

        /// <summary>
        /// Returns two stats: the row count of the given table and the urgent count from
        /// `LaViecGap`, which turns danger-colored when above zero. A null table returns no stats.
        /// </summary>
        private IEnumerable<OverviewStat> TomTatViec(DataTable view)
        {
            if (view == null)
                return Enumerable.Empty<OverviewStat>();
            int vietGap = view.Rows.Cast<DataRow>().Count(LaViecGap);
            return new[]
            {
                new OverviewStat("Số việc", view.Rows.Count.ToString("N0")),
                new OverviewStat("Gấp (HĐ còn ≤ 7 ngày / đơn chờ ≥ 3 ngày)", vietGap.ToString("N0"),
                    vietGap > 0 ? OverviewColors.DangerText : Color.Empty),
            };
        }

        /// <summary>HĐ &le; 7 ngày / đơn chờ &ge; 3 ngày.</summary>
        private static bool LaViecGap(DataRow r)
        {
            // A null day count is never urgent. For example, `HD` with 7 or fewer days, including
            // negative (overdue) values, is urgent, and `DON` waiting 3 or more days is urgent.
            // Here `&&` binds tighter than `||`.
            string loai = OverviewRow.Text(r, "Loai");
            if (r["SoNgay"] == DBNull.Value)
                return false;

            double n = OverviewRow.Num(r, "SoNgay");
            return loai == LoaiHD && n <= 7 || loai == LoaiDon && n >= 3;
        }

        // ================================================================= Lọc và mở

        /// <summary>Lọc lưới theo khóa lọc nhanh của một loại việc rồi cuộn tới lưới.</summary>
        private void LocViec(string key)
        {
            // An empty or null key leaves the current filter unchanged. Otherwise the filter is
            // set and the grid is scrolled into view.
            if (string.IsNullOrEmpty(key))
                return;

            panelViec.QuickFilterKey = key;
            flpMain.ScrollControlIntoView(panelViec);
        }

        /// <summary>Gán bộ phận vào bộ lọc và tải lại. Bấm lại chính bộ phận đang chọn thì bỏ lọc.</summary>
        private void ChonBoPhan(string maBP)
        {
            // Clicking the department that is already selected clears the filter. Any other
            // department replaces it. Because `dangNap` is raised around the assignment and reset
            // in `finally`, the combo handler skips its reload and the explicit `LoadData` call is
            // the only one.
            if (string.IsNullOrEmpty(maBP))
                return;

            dangNap = true;
            try
            {
                bool boLoc = string.Equals(cboMaBoPhan.SelectedValue, maBP, StringComparison.OrdinalIgnoreCase);
                cboMaBoPhan.SelectedValue = boLoc ? string.Empty : maBP;
            }
            finally
            {
                dangNap = false;
            }
            LoadData();
        }

        /// <summary>
        /// Opens the screen for the clicked progress row's key. Unknown keys do nothing.
        /// </summary>
        private void MoTienDo(string key)
        {
            switch (key)
            {
                case TienDoChamCong:
                    MainUI.Show(new S13F_ZenvitiaCong(), true);
                    break;
                case TienDoLuong:
                    MainUI.Show(new S13F_TinhLuong(), true);
                    break;
                case TienDoChiTra:
                    MainUI.Show(new S13F_ChiTra(), true);
                    break;
                case TienDoToKhai:
                    MainUI.Show(new S13F_ToKhaiTNCN(), true);
                    break;
            }
        }

        /// <summary>
        /// Mở màn hình tương ứng với loại việc; với <paramref name="hoSo"/> thì mở tổng quan nhân viên.
        /// </summary>
        private void MoViec(DataGridViewRow row, bool hoSo)
        {
            // Returns when there is no row, when it is the placeholder new row, or when the row is
            // not bound to a `DataRowView`.
            if (row == null || row.IsNewRow ||
                !(row.DataBoundItem is DataRowView drv))
                return;

            DataRow r = drv.Row;
            string loai = OverviewRow.Text(r, "Loai");
            string maNV = OverviewRow.Text(r, "MaNV");
            string refID = OverviewRow.Text(r, "RefID");

            // The employee overview button ignores the task type and opens by employee code.
            if (hoSo)
            {
                MainUI.Show(new S13F_TongQuanNhanVien(maNV), true);
                return;
            }

            // Checked in order. `HS` and `SN` open the profile. `HD` with a reference opens the
            // contract. `DON` or `NGHI` with a reference opens the request. `NGHI` without a
            // reference opens attendance. Anything left, such as `HD` or `DON` without a
            // reference, opens the profile.
            if (loai == LoaiHS || loai == LoaiSN)
                MainUI.Show(new S13F_HoSoNhanSu(maNV), true);
            else if (loai == LoaiHD && !string.IsNullOrEmpty(refID))
                MainUI.Show(new S13F_HopDongLD(refID), true);
            else if ((loai == LoaiDon || loai == LoaiNghi) && !string.IsNullOrEmpty(refID))
                // RefID là mã đơn nghỉ — mở thẳng đơn đó.
                MainUI.Show(new S13F_DonNghi(refID), true);
            else if (loai == LoaiNghi)
                MainUI.Show(new S13F_ZenvitiaCong(), true);
            else
                MainUI.Show(new S13F_HoSoNhanSu(maNV), true);
        }

        /// <summary>Màu chữ của từng loại việc.</summary>
        private static Color MauLoai(string loai)
        {
            // Text color per task type. `SN` and unknown types fall through to the primary color.
            switch (loai)
            {
                case LoaiHD:
                    return OverviewColors.DangerText;
                case LoaiDon:
                    return OverviewColors.WarningText;
                case LoaiNghi:
                    return Color.FromArgb(22, 163, 74);
                case LoaiHS:
                    return Color.FromArgb(124, 58, 237);
                default:
                    return OverviewColors.Primary(600);
            }
        }

        /// <summary>
        /// Tô chữ đậm màu riêng cho cột loại việc, và tô chữ đỏ/vàng cho số ngày còn lại
        /// (hợp đồng) / số ngày đã chờ (đơn) khi sắp hoặc quá hạn.
        /// </summary>
        private void Viec_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative indexes belong to header cells.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            FlatGrid grid = panelViec.Grid;
            if (!(grid.Rows[e.RowIndex].DataBoundItem is DataRowView drv))
                return;

            string colName = grid.Columns[e.ColumnIndex].Name;
            string loai = OverviewRow.Text(drv.Row, "Loai");

            // The type label column is always bold and colored by type, whatever its value.
            if (string.Equals(colName, "TenLoaiViec", StringComparison.OrdinalIgnoreCase))
            {
                e.CellStyle.ForeColor = MauLoai(loai);
                e.CellStyle.Font = BoldFont(grid);
                return;
            }

            // Apart from the type label, only the day-count column is reformatted.
            if (!string.Equals(colName, "SoNgay", StringComparison.OrdinalIgnoreCase))
                return;

            e.CellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            // A null day count shows as blank. Marking the formatting as applied keeps the grid
            // from rendering the raw value.
            if (e.Value == null || e.Value == DBNull.Value)
            {
                e.Value = string.Empty;
                e.FormattingApplied = true;
                return;
            }

            // The value is converted to an integer before formatting.
            int n = Convert.ToInt32(e.Value);
            string chu;
            Color tom = Color.Empty;

            switch (loai)
            {
                case LoaiHD:
                    // For example, -3 shows "quá 3 ngày" and 0 shows "hôm nay", both red. 10 shows
                    // "10 ngày" in the warning color, and 20 gets no color. The red limit of 7
                    // matches `LaViecGap`.
                    chu = n < 0 ? "quá " + (-n) + " ngày" : n == 0 ? "hôm nay" : n + " ngày";
                    tom = n <= 7 ? OverviewColors.DangerText : n <= 14 ? OverviewColors.WarningText : Color.Empty;
                    break;
                case LoaiDon:
                    chu = "chờ " + n + " ngày";
                    // For pending requests, 0 days has no color, 1–2 days uses the warning color,
                    // and 3 or more is red, matching the urgent count.
                    tom = n >= 3 ? OverviewColors.DangerText : n >= 1 ? OverviewColors.WarningText : Color.Empty;
                    break;
                case LoaiSN:
                    // Birthdays show "hôm nay" for 0, "đã qua" for negative values drawn in gray,
                    // and the day count otherwise.
                    chu = n == 0 ? "hôm nay" : n < 0 ? "đã qua" : n + " ngày";
                    tom = n < 0 ? OverviewColors.Slate400 : Color.Empty;
                    break;
                default:
                    chu = n.ToString("N0");
                    break;
            }

            e.Value = chu;
            // Bold is applied only when a color was chosen.
            if (!tom.IsEmpty)
            {
                e.CellStyle.ForeColor = tom;
                e.CellStyle.Font = BoldFont(grid);
            }
            e.FormattingApplied = true;
        }

        /// <summary>Font đậm tạo một lần cho mỗi lần mở màn hình — không new Font() mỗi ô mỗi lần CellFormatting gọi lại.</summary>
        private Font BoldFont(System.Windows.Forms.Control grid)
        {
            // Built once from the first grid that asks and reused for every later cell.
            if (boldCellFont == null)
                boldCellFont = new Font(grid.Font, FontStyle.Bold);
            return boldCellFont;
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer component container. It is null unless something assigns it, and `Dispose`
        /// checks for null before using it.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container when present, then the base form. The bold font and the
        /// fetch token are released separately by the `Disposed` handler set up in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and arranges the header, the top-down main panel with its rows and blocks, and
        /// the grid panel. The designer widths of the rows and blocks are only starting values,
        /// because `LayoutRows` overwrites them whenever the client size changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlHeader = new System.Windows.Forms.Panel();
            this.flpActions = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.txtThang = new PrineVo.SydaraNumber();
            this.txtNam = new PrineVo.SydaraNumber();
            this.cboMaBoPhan = new PrineVo.SydaraComboBox();
            this.btnRefresh = new FontAwesome.Sharp.NormalButton();
            this.btnHoSoMoi = new FontAwesome.Sharp.NormalButton();
            this.lblSubTitle = new PrineVo.Controls.SydaraLabel();
            this.lblTitle = new PrineVo.Controls.SydaraLabel();
            this.flpMain = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.metrics = new PrineVo.Controls.OverviewMetricsPanel();
            this.flpRow2 = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.secBoPhan = new PrineVo.Controls.OverviewSection();
            this.lstBoPhan = new PrineVo.Controls.OverviewBreakdownList();
            this.secHopDong = new PrineVo.Controls.OverviewSection();
            this.donutHopDong = new PrineVo.Controls.OverviewDonut();
            this.secThamNien = new PrineVo.Controls.OverviewSection();
            this.lstThamNien = new PrineVo.Controls.OverviewBreakdownList();
            this.secTienDo = new PrineVo.Controls.OverviewSection();
            this.lstTienDo = new PrineVo.Controls.OverviewBreakdownList();
            this.flpRow3 = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.secBienDong = new PrineVo.Controls.OverviewSection();
            this.chartBienDong = new PrineVo.Controls.OverviewTrendChart();
            this.secCanhBao = new PrineVo.Controls.OverviewSection();
            this.lstCanhBao = new PrineVo.Controls.OverviewBreakdownList();
            this.panelViec = new PrineVo.Controls.OverviewGridPanel();
            this.pnlHeader.SuspendLayout();
            this.flpActions.SuspendLayout();
            this.flpMain.SuspendLayout();
            this.flpRow2.SuspendLayout();
            this.secBoPhan.SuspendLayout();
            this.secHopDong.SuspendLayout();
            this.secThamNien.SuspendLayout();
            this.secTienDo.SuspendLayout();
            this.flpRow3.SuspendLayout();
            this.secBienDong.SuspendLayout();
            this.secCanhBao.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = System.Drawing.Color.White;
            this.pnlHeader.Controls.Add(this.lblSubTitle);
            this.pnlHeader.Controls.Add(this.lblTitle);
            this.pnlHeader.Controls.Add(this.flpActions);
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Padding = new System.Windows.Forms.Padding(12, 6, 12, 6);
            this.pnlHeader.Size = new System.Drawing.Size(1280, 70);
            this.pnlHeader.TabIndex = 0;
            // 
            // flpActions
            // 
            this.flpActions.BackColor = System.Drawing.Color.White;
            this.flpActions.Controls.Add(this.txtThang);
            this.flpActions.Controls.Add(this.txtNam);
            this.flpActions.Controls.Add(this.cboMaBoPhan);
            this.flpActions.Controls.Add(this.btnRefresh);
            this.flpActions.Controls.Add(this.btnHoSoMoi);
            this.flpActions.Dock = System.Windows.Forms.DockStyle.Right;
            this.flpActions.Location = new System.Drawing.Point(624, 6);
            this.flpActions.Name = "flpActions";
            this.flpActions.Size = new System.Drawing.Size(644, 58);
            this.flpActions.TabIndex = 2;
            this.flpActions.WrapContents = false;
            // 
            // txtThang
            // 
            this.txtThang.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtThang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtThang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThang.BackColor = System.Drawing.Color.White;
            this.txtThang.CustomFormat = "0";
            this.txtThang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtThang.ForeColor = System.Drawing.Color.Black;
            this.txtThang.FormatType = PrineVo.AdaTxtFormat.Integer;
            this.txtThang.LabelHorizontal = true;
            this.txtThang.Label = "Tháng";
            this.txtThang.Location = new System.Drawing.Point(0, 3);
            this.txtThang.Margin = new System.Windows.Forms.Padding(0, 3, 8, 0);
            this.txtThang.Name = "txtThang";
            this.txtThang.Size = new System.Drawing.Size(80, 50);
            this.txtThang.TabIndex = 0;
            // 
            // txtNam
            // 
            this.txtNam.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNam.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNam.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNam.BackColor = System.Drawing.Color.White;
            this.txtNam.CustomFormat = "0";
            this.txtNam.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNam.ForeColor = System.Drawing.Color.Black;
            this.txtNam.FormatType = PrineVo.AdaTxtFormat.Integer;
            this.txtNam.LabelHorizontal = true;
            this.txtNam.Label = "Năm";
            this.txtNam.Location = new System.Drawing.Point(88, 3);
            this.txtNam.Margin = new System.Windows.Forms.Padding(0, 3, 8, 0);
            this.txtNam.Name = "txtNam";
            this.txtNam.Size = new System.Drawing.Size(90, 50);
            this.txtNam.TabIndex = 1;
            // 
            // cboMaBoPhan
            // 
            this.cboMaBoPhan.aaCodeWidth = 90;
            this.cboMaBoPhan.aaLabel = "Bộ phận";
            this.cboMaBoPhan.aaLabelWidth = 200;
            this.cboMaBoPhan.aaParaNameFilter = null;
            this.cboMaBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBoPhan.BackColor = System.Drawing.Color.White;
            this.cboMaBoPhan.FetchOnCascade = true;
            this.cboMaBoPhan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaBoPhan.Label = "Bộ phận";
            this.cboMaBoPhan.LabelHorizontal = true;
            this.cboMaBoPhan.Location = new System.Drawing.Point(186, 3);
            this.cboMaBoPhan.Margin = new System.Windows.Forms.Padding(0, 3, 8, 0);
            this.cboMaBoPhan.Name = "cboMaBoPhan";
            this.cboMaBoPhan.Size = new System.Drawing.Size(230, 49);
            this.cboMaBoPhan.TabIndex = 2;
            // 
            // btnRefresh
            // 
            this.btnRefresh.BackColor = System.Drawing.Color.White;
            this.btnRefresh.BorderRadius = 6;
            this.btnRefresh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRefresh.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnRefresh.IconChar = FontAwesome.Sharp.IconChar.Rotate;
            this.btnRefresh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnRefresh.IconSize = 15;
            this.btnRefresh.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnRefresh.Location = new System.Drawing.Point(424, 22);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(0, 22, 6, 0);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnRefresh.Size = new System.Drawing.Size(84, 30);
            this.btnRefresh.TabIndex = 3;
            this.btnRefresh.Text = "Nạp lại";
            this.btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnRefresh.UseVisualStyleBackColor = false;
            this.btnRefresh.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnHoSoMoi
            // 
            this.btnHoSoMoi.BackColor = System.Drawing.Color.White;
            this.btnHoSoMoi.BorderRadius = 6;
            this.btnHoSoMoi.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHoSoMoi.FlatAppearance.BorderSize = 0;
            this.btnHoSoMoi.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHoSoMoi.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnHoSoMoi.IconChar = FontAwesome.Sharp.IconChar.UserPlus;
            this.btnHoSoMoi.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnHoSoMoi.IconSize = 15;
            this.btnHoSoMoi.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnHoSoMoi.Location = new System.Drawing.Point(514, 22);
            this.btnHoSoMoi.Margin = new System.Windows.Forms.Padding(0, 22, 0, 0);
            this.btnHoSoMoi.Name = "btnHoSoMoi";
            this.btnHoSoMoi.Padding = new System.Windows.Forms.Padding(8, 0, 10, 0);
            this.btnHoSoMoi.Size = new System.Drawing.Size(108, 30);
            this.btnHoSoMoi.TabIndex = 4;
            this.btnHoSoMoi.Text = "Hồ sơ mới";
            this.btnHoSoMoi.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHoSoMoi.UseVisualStyleBackColor = false;
            this.btnHoSoMoi.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            this.btnHoSoMoi.Click += new System.EventHandler(this.btnHoSoMoi_Click);
            // 
            // lblSubTitle
            // 
            this.lblSubTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblSubTitle.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblSubTitle.ForeColor = System.Drawing.Color.FromArgb(100, 116, 139);
            this.lblSubTitle.IconChar = FontAwesome.Sharp.IconChar.None;
            this.lblSubTitle.IconSize = 26;
            this.lblSubTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblSubTitle.Location = new System.Drawing.Point(12, 38);
            this.lblSubTitle.Name = "lblSubTitle";
            this.lblSubTitle.Size = new System.Drawing.Size(612, 22);
            this.lblSubTitle.TabIndex = 1;
            this.lblSubTitle.Text = "Kỳ –";
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold);
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            this.lblTitle.IconChar = FontAwesome.Sharp.IconChar.UsersViewfinder;
            this.lblTitle.IconSize = 26;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Location = new System.Drawing.Point(12, 6);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(612, 32);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Tổng quan nhân sự";
            // 
            // flpMain
            // 
            this.flpMain.AutoScroll = true;
            this.flpMain.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.flpMain.Controls.Add(this.metrics);
            this.flpMain.Controls.Add(this.flpRow2);
            this.flpMain.Controls.Add(this.flpRow3);
            this.flpMain.Controls.Add(this.panelViec);
            this.flpMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpMain.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpMain.Location = new System.Drawing.Point(0, 70);
            this.flpMain.Name = "flpMain";
            this.flpMain.Padding = new System.Windows.Forms.Padding(8, 10, 8, 12);
            this.flpMain.Size = new System.Drawing.Size(1280, 728);
            this.flpMain.TabIndex = 1;
            this.flpMain.WrapContents = false;
            // 
            // metrics
            // 
            this.metrics.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.metrics.Location = new System.Drawing.Point(8, 10);
            this.metrics.Margin = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.metrics.Name = "metrics";
            this.metrics.Size = new System.Drawing.Size(1240, 92);
            this.metrics.TabIndex = 0;
            // 
            // flpRow2
            // 
            this.flpRow2.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.flpRow2.Controls.Add(this.secBoPhan);
            this.flpRow2.Controls.Add(this.secHopDong);
            this.flpRow2.Controls.Add(this.secThamNien);
            this.flpRow2.Controls.Add(this.secTienDo);
            this.flpRow2.Location = new System.Drawing.Point(8, 110);
            this.flpRow2.Margin = new System.Windows.Forms.Padding(0);
            this.flpRow2.Name = "flpRow2";
            this.flpRow2.Size = new System.Drawing.Size(1240, 300);
            this.flpRow2.TabIndex = 1;
            this.flpRow2.WrapContents = false;
            // 
            // secBoPhan
            // 
            this.secBoPhan.Controls.Add(this.lstBoPhan);
            this.secBoPhan.Hint = "bấm để lọc";
            this.secBoPhan.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.secBoPhan.Name = "secBoPhan";
            this.secBoPhan.Padding = new System.Windows.Forms.Padding(1, 38, 1, 6);
            this.secBoPhan.Size = new System.Drawing.Size(326, 288);
            this.secBoPhan.TabIndex = 0;
            this.secBoPhan.Title = "Nhân sự theo bộ phận";
            // 
            // lstBoPhan
            // 
            this.lstBoPhan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstBoPhan.Name = "lstBoPhan";
            this.lstBoPhan.Padding = new System.Windows.Forms.Padding(14, 0, 14, 4);
            this.lstBoPhan.TabIndex = 0;
            // 
            // secHopDong
            // 
            this.secHopDong.Controls.Add(this.donutHopDong);
            this.secHopDong.Hint = "người đang làm";
            this.secHopDong.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.secHopDong.Name = "secHopDong";
            this.secHopDong.Padding = new System.Windows.Forms.Padding(1, 38, 1, 6);
            this.secHopDong.Size = new System.Drawing.Size(326, 288);
            this.secHopDong.TabIndex = 1;
            this.secHopDong.Title = "Cơ cấu hợp đồng";
            // 
            // donutHopDong
            // 
            this.donutHopDong.CenterCaption = "nhân sự";
            this.donutHopDong.Dock = System.Windows.Forms.DockStyle.Fill;
            this.donutHopDong.Name = "donutHopDong";
            this.donutHopDong.Padding = new System.Windows.Forms.Padding(14, 0, 14, 8);
            this.donutHopDong.TabIndex = 0;
            // 
            // secThamNien
            // 
            this.secThamNien.Controls.Add(this.lstThamNien);
            this.secThamNien.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.secThamNien.Name = "secThamNien";
            this.secThamNien.Padding = new System.Windows.Forms.Padding(1, 38, 1, 6);
            this.secThamNien.Size = new System.Drawing.Size(276, 288);
            this.secThamNien.TabIndex = 2;
            this.secThamNien.Title = "Thâm niên & giới tính";
            // 
            // lstThamNien
            // 
            this.lstThamNien.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstThamNien.Name = "lstThamNien";
            this.lstThamNien.Padding = new System.Windows.Forms.Padding(14, 0, 14, 4);
            this.lstThamNien.TabIndex = 0;
            // 
            // secTienDo
            // 
            this.secTienDo.Controls.Add(this.lstTienDo);
            this.secTienDo.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.secTienDo.Name = "secTienDo";
            this.secTienDo.Padding = new System.Windows.Forms.Padding(1, 38, 1, 6);
            this.secTienDo.Size = new System.Drawing.Size(276, 288);
            this.secTienDo.TabIndex = 3;
            this.secTienDo.Title = "Tiến độ kỳ";
            // 
            // lstTienDo
            // 
            this.lstTienDo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstTienDo.Name = "lstTienDo";
            this.lstTienDo.Padding = new System.Windows.Forms.Padding(14, 0, 14, 4);
            this.lstTienDo.ShowBars = false;
            this.lstTienDo.TabIndex = 0;
            // 
            // flpRow3
            // 
            this.flpRow3.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.flpRow3.Controls.Add(this.secBienDong);
            this.flpRow3.Controls.Add(this.secCanhBao);
            this.flpRow3.Location = new System.Drawing.Point(8, 410);
            this.flpRow3.Margin = new System.Windows.Forms.Padding(0);
            this.flpRow3.Name = "flpRow3";
            this.flpRow3.Size = new System.Drawing.Size(1240, 330);
            this.flpRow3.TabIndex = 2;
            this.flpRow3.WrapContents = false;
            // 
            // secBienDong
            // 
            this.secBienDong.Controls.Add(this.chartBienDong);
            this.secBienDong.Hint = "đơn vị: người";
            this.secBienDong.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.secBienDong.Name = "secBienDong";
            this.secBienDong.Padding = new System.Windows.Forms.Padding(1, 38, 1, 6);
            this.secBienDong.Size = new System.Drawing.Size(786, 318);
            this.secBienDong.TabIndex = 0;
            this.secBienDong.Title = "Biến động nhân sự 6 tháng gần nhất";
            // 
            // chartBienDong
            // 
            this.chartBienDong.BottomName = "Vào làm";
            this.chartBienDong.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chartBienDong.LineName = "Đang làm cuối tháng";
            this.chartBienDong.Name = "chartBienDong";
            this.chartBienDong.Padding = new System.Windows.Forms.Padding(14, 0, 16, 6);
            this.chartBienDong.TabIndex = 0;
            this.chartBienDong.TopName = "Nghỉ việc";
            // 
            // secCanhBao
            // 
            this.secCanhBao.Controls.Add(this.lstCanhBao);
            this.secCanhBao.Margin = new System.Windows.Forms.Padding(4, 4, 4, 8);
            this.secCanhBao.Name = "secCanhBao";
            this.secCanhBao.Padding = new System.Windows.Forms.Padding(1, 38, 1, 6);
            this.secCanhBao.Size = new System.Drawing.Size(438, 318);
            this.secCanhBao.TabIndex = 1;
            this.secCanhBao.Title = "Hồ sơ cần bổ sung & nhắc việc";
            // 
            // lstCanhBao
            // 
            this.lstCanhBao.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstCanhBao.Name = "lstCanhBao";
            this.lstCanhBao.Padding = new System.Windows.Forms.Padding(14, 0, 14, 4);
            this.lstCanhBao.ShowBars = false;
            this.lstCanhBao.TabIndex = 0;
            // 
            // panelViec
            // 
            this.panelViec.Caption = "Việc cần xử lý";
            this.panelViec.Location = new System.Drawing.Point(12, 744);
            this.panelViec.Margin = new System.Windows.Forms.Padding(4, 4, 4, 0);
            this.panelViec.Name = "panelViec";
            this.panelViec.SearchPrompt = "Tìm mã, tên nhân viên...";
            this.panelViec.Size = new System.Drawing.Size(1232, 470);
            this.panelViec.TabIndex = 3;
            // 
            // S13F_TongQuanNhanSu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.ClientSize = new System.Drawing.Size(1280, 800);
            this.Controls.Add(this.flpMain);
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.Name = "S13F_TongQuanNhanSu";
            this.Text = "Tổng quan nhân sự";
            this.Load += new System.EventHandler(this.S13F_TongQuanNhanSu_Load);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.flpActions.ResumeLayout(false);
            this.flpMain.ResumeLayout(false);
            this.flpRow2.ResumeLayout(false);
            this.secBoPhan.ResumeLayout(false);
            this.secHopDong.ResumeLayout(false);
            this.secThamNien.ResumeLayout(false);
            this.secTienDo.ResumeLayout(false);
            this.flpRow3.ResumeLayout(false);
            this.secBienDong.ResumeLayout(false);
            this.secCanhBao.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlHeader;
        private PrineVo.Controls.CustomFlowLayoutPanel flpActions;
        private PrineVo.SydaraNumber txtThang;
        private PrineVo.SydaraNumber txtNam;
        /// <summary>
        /// Department filter. Its lookup and change handler are set up in the `Load` handler.
        /// </summary>
        private PrineVo.SydaraComboBox cboMaBoPhan;
        private FontAwesome.Sharp.NormalButton btnRefresh;
        private FontAwesome.Sharp.NormalButton btnHoSoMoi;
        private PrineVo.Controls.SydaraLabel lblSubTitle;
        private PrineVo.Controls.SydaraLabel lblTitle;
        private PrineVo.Controls.CustomFlowLayoutPanel flpMain;
        /// <summary>
        /// Its cards are added in `SetupControls` and filled in `BindMetrics`.
        /// </summary>
        private PrineVo.Controls.OverviewMetricsPanel metrics;
        /// <summary>
        /// Row of four blocks, split by weights in `LayoutRows`.
        /// </summary>
        private PrineVo.Controls.CustomFlowLayoutPanel flpRow2;
        private PrineVo.Controls.OverviewSection secBoPhan;
        private PrineVo.Controls.OverviewBreakdownList lstBoPhan;
        private PrineVo.Controls.OverviewSection secHopDong;
        private PrineVo.Controls.OverviewDonut donutHopDong;
        private PrineVo.Controls.OverviewSection secThamNien;
        private PrineVo.Controls.OverviewBreakdownList lstThamNien;
        private PrineVo.Controls.OverviewSection secTienDo;
        private PrineVo.Controls.OverviewBreakdownList lstTienDo;
        /// <summary>
        /// Row of two blocks, split 64/36 in `LayoutRows`.
        /// </summary>
        private PrineVo.Controls.CustomFlowLayoutPanel flpRow3;
        private PrineVo.Controls.OverviewSection secBienDong;
        private PrineVo.Controls.OverviewTrendChart chartBienDong;
        private PrineVo.Controls.OverviewSection secCanhBao;
        private PrineVo.Controls.OverviewBreakdownList lstCanhBao;
        /// <summary>
        /// Task grid panel. Its quick filters, summary and buttons are configured in
        /// `SetupControls`, and it is rebound in `BindViec`.
        /// </summary>
        private PrineVo.Controls.OverviewGridPanel panelViec;

        #endregion
    }
}

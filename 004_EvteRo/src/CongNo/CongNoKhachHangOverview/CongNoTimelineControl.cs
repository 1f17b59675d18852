/*
 * Shows a customer's vouchers as a timeline beside a detail panel, with filtering and search done
 * in memory. BindTimeline replaces the full list. ApplyFilter narrows it by the combo box and a
 * normalized keyword, inserts date headers, and reselects the previous voucher or the first one.
 * Each selection shows cached detail or a preview and restarts a debounce timer. The timer's tick
 * loads full detail on a background thread, and a version counter discards results for selections
 * that are no longer current.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo.Controls;
using FontAwesome.Sharp;
using NLog;

namespace EvteRo.CongNo.CongNoKhachHangOverview
{
    public class CongNoTimelineControl : UserControl
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        private SplitContainer split;
        private Label lblTitle;
        private ComboBox cboFilter;
        private PrineVo.SydaraSearch txtSearch;
        private PrineVo.Controls.TimelineListBox lstTimeline;
        private Label lblEmpty;
        private CongNoVoucherDetailPanel detailPanel;
        private ContextMenuStrip menuItem;

        private readonly CongNoKhachHangOverviewRepository repository = new CongNoKhachHangOverviewRepository();
        /// <summary>
        /// Keyed by CacheKey, case-insensitive, and emptied on every BindTimeline so details never
        /// outlive the list they came from.
        /// </summary>
        private readonly Dictionary<string, CongNoVoucherDetail> detailCache
            = new Dictionary<string, CongNoVoucherDetail>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Each selection restarts this timer, so detail is fetched only once the selection has
        /// stayed put for 120 ms.
        /// </summary>
        private readonly Timer detailDebounce = new Timer { Interval = 120 };

        private List<CongNoTimelineItem> allItems = new List<CongNoTimelineItem>();
        private CongNoTimelineItem currentItem;
        /// <summary>
        /// Bumped on every new selection; a load that finishes under an older value is dropped.
        /// </summary>
        private int detailVersion;
        private bool splitInitialized;

        public CongNoTimelineControl()
        {
            InitializeComponent();
            // The tick stops the timer so it fires once per restart, and it loads whatever
            // currentItem is at tick time.
            detailDebounce.Tick += (s, e) => { detailDebounce.Stop(); LoadDetailAsync(currentItem); };
        }

        #region Khởi tạo UI

        /// <summary>
        /// Fill-docked controls are added before the Top-docked panels because WinForms docks the
        /// last-added control first, so the header and search box take their height and the list
        /// fills the rest. The list starts hidden behind the loading label until ApplyFilter runs.
        /// The More button copies the row's Tag onto the menu so its handlers know which voucher
        /// was clicked. Search re-filters while keeping the current voucher selected.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Dock = DockStyle.Fill;
            BackColor = CongNoTheme.Background;
            Padding = new Padding(0, 8, 0, 0);
            Font = new Font("Segoe UI", 9F);

            split = new SplitContainer
            {
                Dock = DockStyle.Fill,
                SplitterWidth = 10,
                BackColor = CongNoTheme.Background,
                FixedPanel = FixedPanel.None
            };
            split.Panel1.BackColor = CongNoTheme.Surface;
            split.Panel1.Padding = new Padding(12, 10, 8, 8);
            split.Panel2.BackColor = CongNoTheme.Surface;
            split.Panel2.Padding = new Padding(16, 10, 16, 12);

            // ---- Cột trái: đầu đề + ô tìm kiếm + timeline ----
            var leftHeader = new Panel { Dock = DockStyle.Top, Height = 40 };
            lblTitle = new Label
            {
                Dock = DockStyle.Fill,
                Text = "Dòng thời gian phát sinh",
                Font = new Font("Segoe UI", 10.5F, FontStyle.Bold),
                ForeColor = CongNoTheme.Text,
                TextAlign = ContentAlignment.MiddleLeft,
                AutoEllipsis = true
            };
            cboFilter = new ComboBox
            {
                Dock = DockStyle.Right,
                Width = 170,
                DropDownStyle = ComboBoxStyle.DropDownList,
                Font = new Font("Segoe UI", 9.5F)
            };
            cboFilter.Items.AddRange(new object[]
            {
                "Tất cả chứng từ",
                "Hóa đơn",
                "Phiếu thu",
                "Phiếu chi",
                "Hóa đơn còn nợ"
            });
            cboFilter.SelectedIndex = 0;
            cboFilter.SelectedIndexChanged += (s, e) => ApplyFilter();
            leftHeader.Controls.Add(lblTitle);
            leftHeader.Controls.Add(cboFilter);

            txtSearch = new PrineVo.SydaraSearch
            {
                Dock = DockStyle.Fill,
                WaterMark = "Tìm số chứng từ, số hóa đơn, diễn giải, số tiền...",
                PromptText = "Tìm số chứng từ, số hóa đơn, diễn giải, số tiền...",
                SearchDebounceMilliseconds = 300,
                OnRemoteSearch = text => ApplyFilter(currentItem?.ID1)
            };
            var searchPanel = new Panel { Dock = DockStyle.Top, Height = 38, Padding = new Padding(0, 0, 0, 8) };
            searchPanel.Controls.Add(txtSearch);

            lstTimeline = new PrineVo.Controls.TimelineListBox
            {
                Dock = DockStyle.Fill,
                ShowMoreButton = true,
                BadgeWidth = 84
            };
            lstTimeline.SelectedIndexChanged += (s, e) => OnSelectedChanged();
            lstTimeline.DoubleClick += (s, e) => OpenItem(SelectedVoucher());
            lstTimeline.KeyDown += (s, e) => { if (e.KeyCode == Keys.Return) OpenItem(SelectedVoucher()); };
            lstTimeline.MoreClicked += (item, location) =>
            {
                menuItem.Tag = item.Tag;
                menuItem.Show(lstTimeline, location);
            };

            lblEmpty = new Label
            {
                Dock = DockStyle.Fill,
                Text = "Đang tải dữ liệu...",
                ForeColor = CongNoTheme.TextMuted,
                TextAlign = ContentAlignment.MiddleCenter
            };
            lstTimeline.Visible = false;

            menuItem = new ContextMenuStrip();
            menuItem.Items.Add("Mở chứng từ", IconChar.ArrowUpRightFromSquare.ToBitmap(CongNoTheme.Primary, 14),
                (s, e) => OpenItem(menuItem.Tag as CongNoTimelineItem));
            menuItem.Items.Add("Sao chép số chứng từ", IconChar.Copy.ToBitmap(CongNoTheme.TextMuted, 14),
                (s, e) =>
                {
                    var item = menuItem.Tag as CongNoTimelineItem;
                    if (item != null && !string.IsNullOrEmpty(item.SoChungTu)) Clipboard.SetText(item.SoChungTu);
                });

            split.Panel1.Controls.Add(lstTimeline);
            split.Panel1.Controls.Add(lblEmpty);
            split.Panel1.Controls.Add(searchPanel);
            split.Panel1.Controls.Add(leftHeader);

            // ---- Cột phải: chi tiết chứng từ ----
            detailPanel = new CongNoVoucherDetailPanel { Dock = DockStyle.Fill };
            detailPanel.OpenRequested += OpenItem;
            split.Panel2.Controls.Add(detailPanel);

            Controls.Add(split);
            ResumeLayout(false);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Waits for a real width so the split is set once. For example, a width of 1000 puts
            // the splitter at 450.
            if (!splitInitialized && split.Width > 400)
            {
                splitInitialized = true;
                // Timeline giữ khoảng 45%, chi tiết chiếm phần còn lại.
                split.SplitterDistance = (int)(split.Width * 0.45);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer and context menu are not child controls, so they are released here
                // explicitly.
                detailDebounce.Dispose();
                menuItem.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Tìm kiếm cục bộ

        /// <summary>
        /// Expects a keyword already passed through NormalizeSearch. A digits-only keyword also
        /// matches the whole-number part of the amount. For example, "1.500" becomes "1500", which
        /// is found in 1500000.75 → "1500000".
        /// </summary>
        private static bool MatchesSearch(CongNoTimelineItem item, string keyword)
        {
            // Số tiền: so theo chữ số (bỏ dấu chấm/phẩy ngăn cách hàng nghìn).
            var amountText = AmountDigits(keyword);
            if (amountText != null && Math.Truncate(item.SoTien).ToString(CultureInfo.InvariantCulture).Contains(amountText))
                return true;

            // The text fields go through the same normalization as the keyword, so matching
            // ignores case and accents.
            var haystack = NormalizeSearch(string.Join(" ",
                item.SoChungTu, item.SoHoaDon, item.DienGiai, item.GhiChu,
                item.TenLoai, item.TenLoaiThuChi, item.TenTrangThaiCT,
                string.Join(" ", item.HoaDonLienQuan),
                CongNoTheme.StatusText(item.TrangThai)));
            return haystack.Contains(keyword);
        }

        /// <summary>
        /// Lowercases the text and maps 'đ' to 'd', because FormD does not decompose that letter.
        /// It then drops combining marks, so "Hóa Đơn" becomes "hoa don". Blank input yields an
        /// empty string.
        /// </summary>
        private static string NormalizeSearch(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return string.Empty;
            var value = text.Trim().ToLowerInvariant().Replace('đ', 'd').Normalize(System.Text.NormalizationForm.FormD);
            var sb = new System.Text.StringBuilder(value.Length);
            foreach (var ch in value)
            {
                if (char.GetUnicodeCategory(ch) != System.Globalization.UnicodeCategory.NonSpacingMark)
                    sb.Append(ch);
            }
            return sb.ToString();
        }

        private static string AmountDigits(string keyword)
        {
            // Any character other than a digit, dot or comma means the keyword is not an amount.
            if (keyword.Any(c => !char.IsDigit(c) && c != '.' && c != ',')) return null;
            var digits = keyword.Replace(".", string.Empty).Replace(",", string.Empty);
            // Fewer than three digits returns null so that short numbers like "12" don't match a
            // large share of the amounts. Separators alone, such as "...", leave nothing and also
            // return null.
            return digits.Length >= 3 ? digits : null;
        }

        #endregion

        #region Nạp & lọc timeline

        /// <summary>Nạp toàn bộ chứng từ rồi lọc ngay trên bộ nhớ (tức thì).</summary>
        public void BindTimeline(List<CongNoTimelineItem> items)
        {
            // Captured before the list is replaced, so the same voucher stays selected after a
            // reload.
            var preferredId = currentItem?.ID1;
            allItems = items ?? new List<CongNoTimelineItem>();
            detailCache.Clear();
            ApplyFilter(preferredId);
        }

        private void ApplyFilter(string preferredId = null)
        {
            IEnumerable<CongNoTimelineItem> q = allItems;

            // Index 0 applies no kind filter.
            switch (cboFilter.SelectedIndex)
            {
                case 1: q = q.Where(i => i.IsChungTuNo); break;
                case 2: q = q.Where(i => i.Kind == CongNoVoucherKind.PhieuThu); break;
                case 3: q = q.Where(i => i.Kind == CongNoVoucherKind.PhieuChi); break;
                case 4: q = q.Where(i => i.TrangThai == CongNoTrangThai.ConNo || i.TrangThai == CongNoTrangThai.QuaHan); break;
            }

            var keyword = NormalizeSearch(txtSearch.Text);
            if (keyword.Length > 0)
                q = q.Where(i => MatchesSearch(i, keyword));

            var timeline = new List<SydaraTimelineItem>();
            // Sentinel so the first item always opens a header. After that, a header is added
            // whenever the date changes from the previous item's date, which yields one header per
            // day when the items arrive grouped by date.
            DateTime lastDate = DateTime.MinValue;
            foreach (var item in q)
            {
                if (item.NgayLap.Date != lastDate)
                {
                    lastDate = item.NgayLap.Date;
                    timeline.Add(SydaraTimelineItem.Header(lastDate.ToString("dd/MM/yyyy")));
                }
                timeline.Add(ToTimelineItem(item));
            }

            lstTimeline.SetItems(timeline);
            lblEmpty.Text = keyword.Length > 0 ? "Không tìm thấy chứng từ phù hợp." : "Không có chứng từ phát sinh trong kỳ.";
            lblEmpty.Visible = timeline.Count == 0;
            lstTimeline.Visible = timeline.Count > 0;

            // Prefers the voucher whose ID1 equals preferredId. If there is none, the first
            // non-header row is used.
            var target = timeline.FirstOrDefault(x => preferredId != null
                && x.Tag is CongNoTimelineItem it
                && string.Equals(it.ID1, preferredId, StringComparison.OrdinalIgnoreCase));
            target = target ?? timeline.FirstOrDefault(x => !x.IsHeader);
            if (target != null)
            {
                // If this is the same object as currentItem, OnSelectedChanged returns early and
                // the detail already on screen is kept.
                lstTimeline.SelectedItem = target; // SelectedIndexChanged → mở chi tiết
            }
            else
            {
                // Clearing currentItem makes a pending timer tick do nothing, because
                // LoadDetailAsync ignores null.
                currentItem = null;
                detailPanel.ShowEmpty();
            }
        }

        private CongNoTimelineItem SelectedVoucher()
        {
            return lstTimeline.SelectedTimelineItem?.Tag as CongNoTimelineItem;
        }

        private static SydaraTimelineItem ToTimelineItem(CongNoTimelineItem item)
        {
            var accent = CongNoTheme.KindColor(item.Kind);
            return new SydaraTimelineItem
            {
                Tag = item,
                AccentColor = accent,
                Icon = KindIcon(item.Kind),
                Title = item.TenLoai,
                TitleHighlight = item.SoChungTu,
                Description = item.MoTa,
                Amount = (!item.IsTang && item.AffectsDebt ? "-" : string.Empty) + CongNoTheme.Money(item.SoTien),
                AmountColor = item.AffectsDebt ? accent : CongNoTheme.TextMuted,
                SubAmount = SubAmountText(item),
                Badge = item.TrangThai == CongNoTrangThai.KhongApDung ? null : CongNoTheme.StatusText(item.TrangThai),
                BadgeColor = CongNoTheme.StatusColor(item.TrangThai)
            };
        }

        private static IconChar KindIcon(CongNoVoucherKind kind)
        {
            switch (kind)
            {
                case CongNoVoucherKind.HoaDon: return IconChar.FileInvoiceDollar;
                case CongNoVoucherKind.PhieuThu: return IconChar.MoneyBillWave;
                case CongNoVoucherKind.PhieuChi: return IconChar.HandHoldingDollar;
                case CongNoVoucherKind.GiamTru: return IconChar.ArrowRotateLeft;
                default: return IconChar.FileInvoice;
            }
        }

        /// <summary>
        /// Checks run in order and the first match wins, so a debt voucher never reaches the
        /// PhieuThu branches.
        /// </summary>
        private static string SubAmountText(CongNoTimelineItem item)
        {
            if (!item.AffectsDebt) return item.IsChungTuNo ? "Chưa ghi sổ công nợ" : "Không ảnh hưởng công nợ";
            if (item.IsChungTuNo) return "Nợ: " + CongNoTheme.Money(item.ConNo);
            if (item.Kind == CongNoVoucherKind.PhieuThu && item.HoaDonLienQuan.Count > 0)
                return "Còn lại: " + CongNoTheme.Money(item.ConNoHoaDonLienQuan);
            if (item.Kind == CongNoVoucherKind.PhieuThu || item.Kind == CongNoVoucherKind.PhieuChi)
                return string.IsNullOrEmpty(item.TenLoaiThuChi) ? "Không gắn hóa đơn" : item.TenLoaiThuChi;
            return item.DienGiai;
        }

        #endregion

        #region Chi tiết chứng từ

        private void OnSelectedChanged()
        {
            var item = SelectedVoucher();
            // Header rows carry no voucher, and reselecting the same object changes nothing.
            if (item == null || ReferenceEquals(item, currentItem)) return;
            currentItem = item;
            // Incremented even on a cache hit so that an in-flight load for an earlier voucher
            // cannot overwrite this one.
            detailVersion++;

            if (detailCache.TryGetValue(CacheKey(item), out var cached))
            {
                detailPanel.ShowDetail(item, cached);
                return;
            }
            // Hiện tức thì từ dữ liệu preview rồi debounce nạp chi tiết đủ.
            detailPanel.ShowPreview(item);
            detailDebounce.Stop();
            detailDebounce.Start();
        }

        /// <summary>
        /// Being async void, every exception must be handled inside. The version captured at the
        /// start decides whether the result is still wanted, and stale results are neither shown
        /// nor cached.
        /// </summary>
        private async void LoadDetailAsync(CongNoTimelineItem item)
        {
            if (item == null) return;
            var version = detailVersion;
            try
            {
                // The repository runs on the thread pool, and the continuation comes back on the
                // UI thread through the WinForms synchronization context.
                var detail = await Task.Run(() => repository.LoadVoucherDetail(item));
                if (IsDisposed || version != detailVersion || detail == null) return;
                detailCache[CacheKey(item)] = detail;
                detailPanel.ShowDetail(item, detail);
            }
            catch (Exception ex)
            {
                log.Error("Load chi tiết chứng từ {0} thất bại: {1}", item.ID1, ex);
                if (!IsDisposed && version == detailVersion)
                    detailPanel.ShowError("Không tải được chi tiết chứng từ: " + ex.Message);
            }
        }

        private static string CacheKey(CongNoTimelineItem item)
        {
            // Separates the two directions of the same ID1, so "A1" becomes "A1|T" or "A1|G".
            return item.ID1 + (item.IsTang ? "|T" : "|G");
        }

        #endregion

        #region Mở chứng từ nguồn

        private static void OpenItem(CongNoTimelineItem item)
        {
            // Shared by double-click, Enter, the context menu and the detail panel; a null item is
            // ignored.
            if (item != null) CongNoLoaiCT.Open(item.LoaiCT, item.ID1);
        }

        #endregion
    }
}

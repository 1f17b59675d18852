/*
 * Shows a read-only summary of one employee for one month and year: a header with name, job
 * details, contact and photo, four metric cards, an attendance calendar, a breakdown of attendance
 * and to-do items, a six-month pay chart, an annual-leave breakdown, and grids of leave requests
 * and contract or decision history. On Load the period is set to today's month, the employee combo
 * is wired, the rows are sized and LoadData runs. LoadData fetches everything in one
 * TongQuanNhanVienRepository.Load call on a worker thread, drops results that a newer load has
 * overtaken, and hands the data to Bind, which fills each area in a fixed order. Clicks on cards,
 * list items, calendar days and grid rows open other forms through MainUI.Show and carry no data
 * back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FontAwesome.Sharp;
using PrineVo;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using NLog;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Tổng quan nhân viên: công, phép, lương, hợp đồng và đơn nghỉ của một
    /// nhân viên trong một kỳ.
    ///
    /// Thuần hiển thị: nhấp thẻ hoặc nhấp đúp lưới để mở đúng chức năng nhập.
    /// </summary>
    [PrineVo.MenuForm("S13F_TongQuanNhanVien", "S13F_TongQuanNhanVien", "Tổng quan nhân viên")]
    public class S13F_TongQuanNhanVien : Form, IFormAddTap
    {
        /// <summary>
        /// Class-wide logger; it records load failures in LoadData and unreadable photo files in
        /// DatAnh.
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Column captions for the leave-request grid, keyed by data column name and matched
        /// case-insensitively; SetupGrid hands this map to OverviewGridFormat.ApplyDefaults on
        /// every rebind.
        /// </summary>
        private static readonly Dictionary<string, string> CaptionDon
            = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "SoDon", "Số đơn" }, { "TenLoai", "Loại nghỉ" }, { "TuNgay", "Từ ngày" }, { "DenNgay", "Đến ngày" },
            { "SoNgay", "Số ngày" }, { "TenTrangThai", "Trạng thái" }, { "LyDo", "Lý do" }
        };

        /// <summary>
        /// Column captions for the contract and decision history grid; same case-insensitive
        /// matching as CaptionDon.
        /// </summary>
        private static readonly Dictionary<string, string> CaptionLichSu
            = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "VanBan", "Văn bản" }, { "SoHopDong", "Số" }, { "TenLoai", "Loại" }, { "NgayHieuLuc", "Hiệu lực" },
            { "NgayHetHan", "Hết hạn" }, { "TenTrangThai", "Trạng thái" }, { "ChucVu", "Chức vụ" }, { "LuongCoBan", "Lương cơ bản" }
        };

        /// <summary>
        /// Card and list item keys; the first four name the metric cards, and KeyDonCho and KeyHoSo
        /// are attached only to the to-do items in lstCong so their clicks can be told apart.
        /// </summary>
        private const string KeyCong = "cong";
        private const string KeyPhep = "phep";
        private const string KeyLuong = "luong";
        private const string KeyHopDong = "hopdong";
        private const string KeyDonCho = "donCho";
        private const string KeyHoSo = "hoso";

        /// <summary>
        /// Employee code currently shown; empty means no employee, which disables the action
        /// buttons and puts every area in its empty state.
        /// </summary>
        private string maNV;

        /// <summary>Đếm lần nạp — bỏ kết quả cũ khi đổi nhân viên liên tục.</summary>
        private int loadVersion;

        /// <summary>
        /// True only while Load writes the initial period and employee, so the combo's ValueChanged
        /// handler ignores those programmatic changes.
        /// </summary>
        private bool dangGan;

        /// <summary>
        /// Bold font for status cells, created lazily on the first formatted status cell and shared
        /// by both grids; the Disposed handler releases it.
        /// </summary>
        private Font boldCellFont;

        /// <summary>
        /// Controls built by InitializeComponent; only LayoutRows sets the row widths at run time,
        /// and the Bind methods fill the contents.
        /// </summary>
        private Panel pnlHeader;
        private CustomFlowLayoutPanel flpInfo;
        private SydaraLabel lblTen;
        private SydaraLabel lblMoTa;
        private SydaraLabel lblLienHe;
        private SydaraPictureBox picAvatar;
        private CustomFlowLayoutPanel flpActions;
        private SydaraComboBox cboMaNV;
        private SydaraNumber txtThang;
        private SydaraNumber txtNam;
        private NormalButton btnRefresh;
        private NormalButton btnLapDon;
        private NormalButton btnSuaHoSo;
        private CustomFlowLayoutPanel flpMain;
        private OverviewMetricsPanel metrics;
        private CustomFlowLayoutPanel flpRow2;
        private OverviewSection secLich;
        private LichCongThang lichCong;
        private OverviewSection secCong;
        private OverviewBreakdownList lstCong;
        private CustomFlowLayoutPanel flpRow3;
        private OverviewSection secLuong;
        private OverviewTrendChart chartLuong;
        private OverviewSection secPhep;
        private OverviewBreakdownList lstPhep;
        private CustomFlowLayoutPanel flpRow4;
        private OverviewGridPanel panelDon;
        private OverviewGridPanel panelLichSu;

        /// <summary>
        /// Designer component container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Opens with no employee selected; LoadData then shows the empty state until one is picked
        /// in the combo.
        /// </summary>
        public S13F_TongQuanNhanVien() : this("")
        {
        }

        /// <summary>
        /// Null is stored as an empty string so later IsNullOrEmpty checks and string concatenation
        /// never see null.
        /// </summary>
        public S13F_TongQuanNhanVien(string maNV)
        {
            // Controls must exist before SetupControls adds cards and handlers to them.
            InitializeComponent();
            this.maNV = maNV ?? string.Empty;
            SetupControls();
            // Releases the two GDI objects the form creates itself; the image is detached from the
            // picture box before it is disposed so the box never paints a disposed bitmap.
            Disposed += (s, e) =>
            {
                boldCellFont?.Dispose();
                boldCellFont = null;
                Image avatar = picAvatar.Image;
                picAvatar.Image = null;
                avatar?.Dispose();
            };
        }

        // ========== SỰ KIỆN ==========

        private void S13F_TongQuanNhanVien_Load(object sender, EventArgs e)
        {
            // In the designer there is no data access, so the load path is skipped entirely.
            if (DesignMode)
            {
                return;
            }

            DateTime now = DateTime.Today;
            // The guard covers the initial month, year and combo value so none of them starts an
            // extra load; LoadData runs once at the end of this method instead.
            dangGan = true;
            try
            {
                txtThang.NumValue = now.Month;
                txtNam.NumValue = now.Year;
                // LookupKey is set before SetValue so the combo can resolve the preset code
                // against the employee lookup.
                cboMaNV.LookupKey = typeof(LookupNhanVien);
                if (!string.IsNullOrEmpty(maNV))
                {
                    cboMaNV.SetValue(maNV);
                }
            }
            finally
            {
                dangGan = false;
            }

            // Attached only after the initial values are set; every real selection change stores
            // the new code (empty when cleared) and reloads.
            cboMaNV.ValueChanged += (s, ev) =>
            {
                if (dangGan)
                {
                    return;
                }
                maNV = cboMaNV.SelectedValue ?? string.Empty;
                LoadData();
            };
            // Recomputes row widths whenever the scrolling area is resized, such as when the form
            // is resized or a scrollbar appears.
            flpMain.ClientSizeChanged += (s, ev) => LayoutRows();

            LayoutRows();
            LoadData();
        }

        /// <summary>
        /// Creates the four metric cards in display order, wires their click handlers, and
        /// configures both grids and their quick filters; it runs once from the constructor, before
        /// any data exists.
        /// </summary>
        private void SetupControls()
        {
            // --------- metric cards (trái → phải) ---------
            metrics.AddCard(KeyCong, "Công hưởng lương", Color.Empty);
            // Cards start neutral; BindCong, BindPhep, BindLuong and BindHopDong later set titles,
            // values and colors for the selected period.
            metrics.AddCard(KeyPhep, "Phép năm còn lại", Color.Empty);
            metrics.AddCard(KeyLuong, "Thực lĩnh", Color.Empty);
            metrics.AddCard(KeyHopDong, "Hợp đồng hiện tại", Color.Empty);

            foreach (OverviewMetricCard card in metrics.Cards)
            {
                card.Neutral = true;
            }

            metrics.GetCard(KeyCong).ValueColor = OverviewColors.Primary(600);
            // Card clicks do nothing without an employee; the attendance, payroll and leave cards
            // open their entry forms, and the contract card opens the first row in grid order
            // whose VanBan is HĐ, whatever its status, or nothing when there is none.
            metrics.CardClicked += key =>
            {
                if (string.IsNullOrEmpty(maNV))
                {
                    return;
                }
                switch (key)
                {
                    case KeyCong:
                        MainUI.Show(new S13F_ZenvitiaCong(), true);
                        break;
                    case KeyLuong:
                        MainUI.Show(new S13F_TinhLuong(), true);
                        break;
                    case KeyPhep:
                        MainUI.Show(new S13F_TonPhep(), true);
                        break;
                    case KeyHopDong:
                        DataGridViewRow hopDong = ((DataGridView)panelLichSu.Grid).Rows.Cast<DataGridViewRow>().FirstOrDefault(r =>
                            r.DataBoundItem is DataRowView drv
                            && OverviewRow.Text(drv.Row, "VanBan") == "HĐ");
                        MoVanBan(hopDong);
                        break;
                }
            };

            // These keys appear only on to-do items that need action: the pending-leave item
            // filters the leave grid to pending rows and scrolls to it, and the profile item
            // reuses the edit-profile button handler.
            lstCong.ItemClicked += key =>
            {
                if (key == KeyDonCho)
                {
                    panelDon.QuickFilterKey = "cho";
                    flpMain.ScrollControlIntoView(flpRow4);
                }
                else if (key == KeyHoSo)
                {
                    btnSuaHoSo_Click(this, EventArgs.Empty);
                }
            };

            // Double-clicking any day opens the attendance form; the clicked date itself is not
            // passed on.
            lichCong.NgayDoubleClick += ngay => MainUI.Show(new S13F_ZenvitiaCong(), true);
            // Axis labels are in millions, formatted in the current culture, so 12,500,000 shows
            // as 12.5 with that culture's separators.
            chartLuong.AxisFormat = v => (v / 1000000d).ToString("#,##0.#");
            // Tooltip lists the month label and the three series: pay by attendance as the bottom
            // bar, allowances as the top bar, and net pay as the line.
            chartLuong.TooltipFormat = p => p.Label + "\nLương theo công: " + SydaraTheme.Money(p.Bottom)
                + "\nPhụ cấp: " + SydaraTheme.Money(p.Top) + "\nThực lĩnh: " + SydaraTheme.Money(p.Line);

            // --------- lưới ---------
            SetupGrid(panelDon, "S13F_TongQuanNhanVien.gDon", CaptionDon,
                new[] { "ID", "Buoi", "TrangThai" }, "LyDo", MoDon);
            // Quick filters on the numeric TrangThai column: 0 for pending and 1 for approved; the
            // key "cho" is the one the pending to-do item selects.
            panelDon.SetQuickFilters(string.Empty, new[]
            {
                OverviewQuickFilter.All("Tất cả"),
                OverviewQuickFilter.Where("cho", "Chờ duyệt", r => OverviewRow.Num(r, "TrangThai") == 0),
                OverviewQuickFilter.Where("duyet", "Đã duyệt", r => OverviewRow.Num(r, "TrangThai") == 1)
            });
            ((DataGridView)panelDon.Grid).CellFormatting += (s, e) => TrangThai_CellFormatting(panelDon.Grid, e);

            // History grid hides its technical columns and opens either a decision or a contract
            // on double-click, depending on VanBan.
            SetupGrid(panelLichSu, "S13F_TongQuanNhanVien.gLichSu", CaptionLichSu,
                new[] { "ID", "MaLoai", "TrangThai", "NgayKetThuc" }, "TenLoai", MoVanBan);
            // Filters use the text in VanBan, HĐ for contracts and QĐ for decisions, the same
            // codes MoVanBan uses to choose which form to open.
            panelLichSu.SetQuickFilters(string.Empty, new[]
            {
                OverviewQuickFilter.All("Tất cả"),
                OverviewQuickFilter.Where("hd", "Hợp đồng", r => OverviewRow.Text(r, "VanBan") == "HĐ"),
                OverviewQuickFilter.Where("qd", "Quyết định", r => OverviewRow.Text(r, "VanBan") == "QĐ")
            });
            ((DataGridView)panelLichSu.Grid).CellFormatting += (s, e) => TrangThai_CellFormatting(panelLichSu.Grid, e);
        }

        /// <summary>
        /// Lưới xem thuần: tên gọi qua <see cref="OverviewGridFormat"/>, giấu bớt
        /// cột, double-click để mở đúng chức năng nhập.
        /// </summary>
        private static void SetupGrid(OverviewGridPanel panel, string gridName, Dictionary<string, string> captions,
            string[] hidden, string fillColumn, Action<DataGridViewRow> open)
        {
            ((DataGridView)panel.Grid).AllowUserToAddRows = false;
            // The grid name lets the grid keep its own saved settings under a key unique to this
            // form and grid.
            panel.Grid.Options.GridName = gridName;
            // The hidden-column list is copied into a case-insensitive set once, so the DataBound
            // handler reuses the same set on every rebind.
            HashSet<string> snapshot = new HashSet<string>(hidden, StringComparer.OrdinalIgnoreCase);
            // Captions, hidden columns and column widths are reapplied after each bind because a
            // new DataTable produces fresh columns; the fill column takes up leftover width.
            panel.DataBound += (s, e) =>
            {
                OverviewGridFormat.ApplyDefaults(panel.Grid, captions,
                    new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "LuongCoBan" }, snapshot);
                OverviewGridFormat.FitColumns(panel.Grid, fillColumn);
            };
            ((DataGridView)panel.Grid).CellDoubleClick += (s, e) =>
            {
                // Header double-clicks report RowIndex -1 and are ignored, so open always receives
                // a data row.
                if (e.RowIndex >= 0)
                {
                    open(((DataGridView)panel.Grid).Rows[e.RowIndex]);
                }
            };
        }

        // ========== BỐ CỤC ==========

        /// <summary>
        /// Chia chiều ngang từng hàng FlowLayout cho vừa phần dùng được.
        /// </summary>
        private void LayoutRows()
        {
            // Usable width is the scroll area's client width minus its padding, never less than
            // 600 pixels; below that, the area scrolls sideways instead of squeezing the blocks.
            int avail = flpMain.ClientSize.Width - flpMain.Padding.Horizontal;
            if (avail < 600)
            {
                avail = 600;
            }

            ((Control)metrics).Width = avail;
            foreach (Control row in new Control[] { flpRow2, flpRow3, flpRow4 })
            {
                row.Width = avail;
            }

            // Mỗi hàng chia theo tỷ lệ cột của mình; khe cách giữ ở margin
            // của từng khối nên phần trừ đi không trùng.
            ChiaCot(flpRow2, new[] { 60, 40 });
            // The calendar and pay chart take 60 percent, next to the breakdown lists at 40
            // percent; the two grids split 50/50.
            ChiaCot(flpRow3, new[] { 60, 40 });
            ChiaCot(flpRow4, new[] { 50, 50 });
        }

        /// <summary>Độ rộng từng khối trong một hàng: mọi phần trăm lấy làm
        /// mẫu số, khối cuối nhận phần dư để tổng khớp chiều ngang hàng.</summary>
        private static void ChiaCot(Control row, int[] tyLe)
        {
            // Each block gets its share of the row width, minus its own margin, and never less
            // than 120 pixels. With a row of 1240 and ratios 60 and 40: the first share is
            // 1240*60/100 = 744, so the width is 744-8 = 736; the last block takes the remaining
            // 496, so the width is 488. A row height of 380 gives 380-12 = 368. Giving the
            // remainder to the last block absorbs integer division losses.
            int tong = tyLe.Sum();
            int conLai = row.Width;
            // Stops at whichever runs out first, blocks or ratios; extra blocks keep their widths.
            for (int i = 0; i < row.Controls.Count && i < tyLe.Length; i++)
            {
                Control block = row.Controls[i];
                int rong = i == tyLe.Length - 1 ? conLai : row.Width * tyLe[i] / tong;
                conLai -= rong;
                block.Width = Math.Max(120, rong - block.Margin.Horizontal);
                block.Height = row.Height - block.Margin.Vertical;
            }
        }

        // ========== HÀNH ĐỘNG ==========

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Reloads the same employee and period, which also picks up edits made in the forms
            // opened from here.
            LoadData();
        }

        /// <summary>
        /// Reached both from the button and from the profile to-do item; without an employee it
        /// does nothing.
        /// </summary>
        private void btnSuaHoSo_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(maNV))
            {
                MainUI.Show(new S13F_HoSoNhanSu(maNV), true);
            }
        }

        private void btnLapDon_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(maNV))
            {
                // Opens a new leave request already tied to this employee, through the factory
                // S13F_DonNghi.TaoMoi.
                MainUI.Show(S13F_DonNghi.TaoMoi(maNV), true);
            }
        }

        /// <summary>
        /// async void because it is an event-style entry point; all exceptions are caught inside,
        /// so none escape to the message loop.
        /// </summary>
        private async void LoadData()
        {
            int nam = Convert.ToInt32(txtNam.NumValue);
            int thang = Convert.ToInt32(txtThang.NumValue);
            // Period is checked before any state changes, so an invalid month or year leaves the
            // screen as it was and only shows a warning.
            if (thang < 1 || thang > 12 || nam < 2000 || nam > 2100)
            {
                Msg.Warning("Kỳ không hợp lệ: tháng 1–12, năm 2000–2100.");
                return;
            }

            // The code is copied so the background query uses the value current at start, even if
            // the combo changes while it runs.
            string ma = maNV;
            bool coNV = !string.IsNullOrEmpty(ma);
            ((Control)btnSuaHoSo).Enabled = coNV;
            ((Control)btnLapDon).Enabled = coNV;
            if (!coNV)
            {
                HienTrong();
                return;
            }

            // Each load that reaches this point takes a new number; when the await returns, a
            // result whose number no longer matches loadVersion belongs to an older request and is
            // dropped, so quick switching never shows an earlier employee's data.
            int version = ++loadVersion;
            ((Control)btnRefresh).Enabled = false;
            Cursor = Cursors.WaitCursor;
            try
            {
                // Only the repository call runs on the worker thread; the await resumes on the UI
                // thread, where every Bind method touches controls.
                TongQuanNhanVienData data = await Task.Run(() => TongQuanNhanVienRepository.Load(ma, nam, thang));
                if (version != loadVersion || IsDisposed)
                {
                    return;
                }
                // A missing personnel record means the code matched no employee, so the empty
                // state is shown with the code in the description line.
                if (data.HoSo == null)
                {
                    HienTrong();
                    lblMoTa.Text = "Không tìm thấy nhân viên " + ma;
                    return;
                }
                // Exceptions thrown while binding are also caught below and reported the same way
                // as query failures.
                Bind(data, nam, thang);
            }
            catch (Exception ex)
            {
                // Errors from an overtaken or closed form are ignored, so only the latest request
                // logs and shows a message.
                if (version == loadVersion && !IsDisposed)
                {
                    log.Error("Lỗi tải tổng quan nhân viên {0}: {1}", ma, ex);
                    Msg.Error("Không tải được tổng quan nhân viên: " + ex.Message, null);
                }
            }
            finally
            {
                // The newest load restores the button and cursor; overtaken loads leave them to
                // the load that replaced them.
                if (version == loadVersion && !IsDisposed)
                {
                    ((Control)btnRefresh).Enabled = true;
                    Cursor = Cursors.Default;
                }
            }
        }

        /// <summary>Chưa chọn nhân viên — đưa về trống, không giữ nhân viên cũ.</summary>
        private void HienTrong()
        {
            // Resets every area, not only the header, so no figures from a previously shown
            // employee remain visible.
            Text = "Tổng quan nhân viên";
            lblTen.Text = "Chọn nhân viên";
            lblMoTa.Text = "Chọn ở ô Nhân viên bên phải để xem tổng quan";
            lblLienHe.Text = string.Empty;
            DatAnh(null, string.Empty);
            foreach (OverviewMetricCard card in metrics.Cards)
            {
                card.DeltaText = string.Empty;
                card.SetValue("—", string.Empty);
            }
            // The calendar still shows today's month, with no day values, colors or holidays, so
            // the grid layout stays visible.
            lichCong.SetData(DateTime.Today.Year, DateTime.Today.Month, null, null, null, NhanSuThamSo.NgayNghiTuan);
            lstCong.SetItems(Enumerable.Empty<OverviewItem>());
            lstPhep.SetItems(Enumerable.Empty<OverviewItem>());
            chartLuong.SetPoints(Enumerable.Empty<OverviewTrendPoint>());
            panelDon.Bind(null);
            panelLichSu.Bind(null);
        }

        /// <summary>
        /// Order matters: BindCong stores the attendance items in lstCong.Tag and BindNhacViec
        /// appends to them, so BindCong must run first; the grids are bound last.
        /// </summary>
        private void Bind(TongQuanNhanVienData data, int nam, int thang)
        {
            DataRow hs = data.HoSo;
            string ten = OverviewRow.Text(hs, "TenKH_V");
            Text = "TQ " + maNV + " · " + ten;

            BindHeader(hs);
            BindCong(data, nam, thang);
            BindPhep(data.TonPhep, nam, thang);
            BindLuong(data.Luong, nam, thang);
            BindHopDong(data.LichSu);
            BindNhacViec(data);
            panelDon.Bind(data.DonNghi);
            panelLichSu.Bind(data.LichSu);
        }

        private void BindHeader(DataRow hs)
        {
            // Description line joins status, position, department, hire date with seniority and
            // leaving date, skipping empty parts with AddText.
            string ten = OverviewRow.Text(hs, "TenKH_V");
            string trangThai = OverviewRow.Text(hs, "TenTrangThai");

            lblTen.Text = ten + "  ·  " + maNV;

            List<string> dong = new List<string>();
            AddText(dong, trangThai);
            AddText(dong, OverviewRow.Text(hs, "ChucVu"));
            AddText(dong, OverviewRow.Text(hs, "TenBoPhan"));
            DateTime? vaoLam = NhanSuRepository.NgayGiaTri(hs, "NgayVaoLam");
            DateTime? nghiViec = NhanSuRepository.NgayGiaTri(hs, "NgayNghiViec");
            // Đang làm thì thâm niên tính đến hôm nay, đã nghỉ thì đến ngày nghỉ.
            if (vaoLam.HasValue)
            {
                // Seniority is counted from the hire date to the leaving date when there is one,
                // otherwise to today.
                DateTime denDay = nghiViec ?? DateTime.Today;
                dong.Add("vào làm " + vaoLam.Value.ToString("dd/MM/yyyy")
                    + " (" + NhanSuRepository.ThamNienText(NhanSuRepository.SoThangLamViec(vaoLam.Value, denDay)) + ")");
            }
            if (nghiViec.HasValue)
            {
                dong.Add("nghỉ việc " + nghiViec.Value.ToString("dd/MM/yyyy"));
            }
            lblMoTa.Text = dong.Count > 0 ? string.Join("  ·  ", dong) : "Chưa lập hồ sơ nhân sự";

            // Một dòng liên hệ + sinh nhật.
            List<string> lienHe = new List<string>();
            AddText(lienHe, OverviewRow.Text(hs, "DienThoai"));
            AddText(lienHe, OverviewRow.Text(hs, "Email"));
            DateTime? sinhNhat = NhanSuRepository.NgayGiaTri(hs, "SinhNhat");
            if (sinhNhat.HasValue)
            {
                lienHe.Add("sinh " + sinhNhat.Value.ToString("dd/MM/yyyy") + SinhNhatGhiChu(sinhNhat.Value));
            }
            // Contact line joins phone, email and birthday; with none of these it shows a
            // placeholder text.
            lblLienHe.Text = lienHe.Count > 0 ? string.Join("  ·  ", lienHe) : "Chưa có điện thoại, email";

            DatAnh(hs, ten);
        }

        /// <summary>
        /// Returns a suffix when this year's birthday is today or 1 to 7 days ahead, otherwise an
        /// empty string. The day is capped at the month's length, so 29/02 becomes 28/02 in a
        /// non-leap year; birthdays already past this year give a negative count and no note.
        /// </summary>
        private static string SinhNhatGhiChu(DateTime sinh)
        {
            DateTime today = DateTime.Today;
            int ngay = Math.Min(sinh.Day, DateTime.DaysInMonth(today.Year, sinh.Month));
            int con = (new DateTime(today.Year, sinh.Month, ngay) - today).Days;
            if (con == 0)
            {
                return " (hôm nay sinh nhật)";
            }
            return con > 0 && con <= 7 ? " (còn " + con + " ngày sinh nhật)" : string.Empty;
        }

        /// <summary>
        /// Adds trimmed text and skips null, empty or whitespace-only values.
        /// </summary>
        private static void AddText(List<string> list, string text)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                list.Add(text.Trim());
            }
        }

        /// <summary>
        /// Ảnh nhân viên theo mã khách hàng (MaKH); không có thì ảnh chữ cái
        /// đầu trong ô tròn.
        /// </summary>
        private void DatAnh(DataRow hs, string ten)
        {
            // A missing file or a read error leaves anh null, and the initials image is used
            // instead; read errors are only logged as warnings.
            Bitmap anh = null;
            try
            {
                if (hs != null)
                {
                    string path = AttachmentFactory.BuildKhachHangImageFile(OverviewRow.Text(hs, "MaKH"));
                    if (System.IO.File.Exists(path))
                    {
                        anh = PrineVo.UserAvatarStore.ReadBitmap(path);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn("Không đọc được ảnh nhân viên {0}: {1}", maNV, ex.Message);
            }

            // The old image is disposed only after the new one is assigned, so the picture box
            // never holds a disposed image.
            Image cu = picAvatar.Image;
            picAvatar.Image = anh ?? AnhChuViet(ten, Math.Max(32, Math.Min(picAvatar.Width, picAvatar.Height)));
            cu?.Dispose();
        }

        /// <summary>
        /// Initials: no words gives "?", one word gives its first two letters, and several words
        /// give the first letters of the first and last words, e.g. "Nguyễn Văn An" gives "NA". The
        /// font is 0.32 of the size in pixels, about 23.7 pixels for a 74-pixel box; the caller
        /// owns the returned bitmap.
        /// </summary>
        private static Bitmap AnhChuViet(string ten, int size)
        {
            string[] cum = (ten ?? string.Empty).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string chu = cum.Length == 0 ? "?"
                : cum.Length == 1 ? cum[0].Substring(0, Math.Min(2, cum[0].Length)).ToUpper()
                : (cum[0].Substring(0, 1) + cum[cum.Length - 1].Substring(0, 1)).ToUpper();

            Color primary = SydaraTheme.Primary;
            Bitmap bitmap = new Bitmap(size, size);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (SolidBrush nen = new SolidBrush(SydaraTheme.BlendWithWhite(primary, 0.15)))
            using (Font font = new Font("Segoe UI", size * 0.32f, FontStyle.Bold, GraphicsUnit.Pixel))
            {
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                // The circle is one pixel smaller than the bitmap so its right and bottom edges
                // are not cut off.
                g.FillEllipse(nen, 0, 0, size - 1, size - 1);
                TextRenderer.DrawText(g, chu, font, new Rectangle(0, 0, size, size),
                    SydaraTheme.ReadableOnWhite(primary),
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
            }
            return bitmap;
        }

        /// <summary>
        /// Up to two decimals with thousands separators in the current culture, e.g. 21.5 shows as
        /// 21.5 and 2 as 2.
        /// </summary>
        private static string So(double v)
        {
            return v.ToString("#,##0.##");
        }

        private void BindCong(TongQuanNhanVienData data, int nam, int thang)
        {
            DataRow bangCong = data.BangCong;
            Dictionary<int, string> values = new Dictionary<int, string>();
            // Reads only the day columns that exist in this month, e.g. 28 for 02/2023 and 29 for
            // 02/2024; blank cells are left out of the dictionary so the calendar shows them as
            // empty.
            int soNgay = DateTime.DaysInMonth(nam, thang);
            if (bangCong != null)
            {
                for (int ngay = 1; ngay <= soNgay; ngay++)
                {
                    string v = OverviewRow.Text(bangCong, ChamCongService.TenCot(ngay));
                    if (!string.IsNullOrWhiteSpace(v))
                    {
                        values[ngay] = v.Trim();
                    }
                }
            }

            // Cùng màu đang dùng trong lưới công cho từng ký hiệu, để lịch và
            // sổ công nhìn ra cùng một màn.
            Dictionary<string, Color> mau = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
            // Maps each attendance symbol to its background color; symbols without a color are
            // skipped.
            foreach (KyHieuCong kyHieu in data.KyHieu.Values)
            {
                if (string.IsNullOrWhiteSpace(kyHieu.MauNen))
                {
                    continue;
                }
                try
                {
                    mau[kyHieu.KyHieu] = ColorTranslator.FromHtml(kyHieu.MauNen.Trim());
                }
                catch (Exception)
                {
                    // Mã màu hỏng dữ liệu: bỏ qua để ô đó về màu mặc định của lịch.
                }
            }

            lichCong.SetData(nam, thang, values, mau, data.NgayLe, NhanSuThamSo.NgayNghiTuan);
            secLich.Title = "Lịch công tháng " + thang.ToString("00") + "/" + nam.ToString();

            // These figures are read even when there is no attendance row; in that case the card
            // shows a dash instead of them.
            double hg = OverviewRow.Num(bangCong, "CongHuongLuong");
            double thucTe = OverviewRow.Num(bangCong, "CongThucTe");
            double phep = OverviewRow.Num(bangCong, "CongPhep");
            double kl = OverviewRow.Num(bangCong, "CongKL");
            double om = OverviewRow.Num(bangCong, "CongOm");
            double le = OverviewRow.Num(bangCong, "CongLe");

            OverviewMetricCard card = metrics.GetCard(KeyCong);
            card.Title = "Công hưởng lương " + thang.ToString("00") + "/" + nam.ToString();
            if (bangCong == null)
            {
                card.SetValue("—", "chưa chấm công kỳ này");
            }
            else
            {
                List<string> chiTiet = new List<string> { "thực tế " + So(thucTe) };
                if (phep > 0)
                {
                    chiTiet.Add("phép " + So(phep));
                }
                if (kl > 0)
                {
                    chiTiet.Add("không lương " + So(kl));
                }
                // The value is paid days over standard days when a standard is known, e.g. hg = 22
                // and CongChuan = 26 give "22 / 26"; the detail always shows actual days and adds
                // leave and unpaid days only when they are above zero.
                card.SetValue(So(hg) + (data.CongChuan > 0 ? " / " + So(data.CongChuan) : string.Empty),
                    string.Join(" · ", chiTiet));
            }

            // Cơ cấu công giữ ở Tag để BindNhacViec nối thêm các dòng nhắc việc.
            Color xanhLa = Color.FromArgb(22, 163, 74);
            List<OverviewItem> items = new List<OverviewItem>
            {
                new OverviewItem(null, "Đi làm, công tác", thucTe, So(thucTe), xanhLa) { Group = "Công trong tháng" },
                new OverviewItem(null, "Nghỉ phép năm", phep, So(phep), OverviewColors.Fill) { Group = "Công trong tháng" },
                new OverviewItem(null, "Nghỉ lễ, tết", le, So(le), Color.FromArgb(234, 179, 8)) { Group = "Công trong tháng" },
                new OverviewItem(null, "Nghỉ không lương", kl, So(kl), OverviewColors.Warning(2)) { Group = "Công trong tháng" },
                new OverviewItem(null, "Nghỉ ốm (BHXH trả)", om, So(om), Color.FromArgb(168, 85, 247)) { Group = "Công trong tháng" }
            };
            // Items are only stored here, not shown; BindNhacViec adds the to-do rows and makes
            // the single SetItems call.
            lstCong.Tag = items;
        }

        /// <summary>
        /// Dòng nhắc việc nối sau cơ cấu công: đơn nghỉ chờ duyệt, hồ sơ thiếu
        /// thông tin chính.
        /// </summary>
        private void BindNhacViec(TongQuanNhanVienData data)
        {
            // Falls back to a new list if Tag holds no item list, so the to-do rows can still be
            // shown.
            List<OverviewItem> items = lstCong.Tag as List<OverviewItem> ?? new List<OverviewItem>();
            // Pending means TrangThai 0, the same test as the "cho" grid filter, so the count
            // matches the filtered grid.
            int donCho = data.DonNghi.Rows.Cast<DataRow>().Count(r => OverviewRow.Num(r, "TrangThai") == 0);
            Color red = OverviewColors.WarningText;
            // The item carries a click key only when at least one request is pending; with none it
            // is not clickable and its value is muted.
            items.Add(new OverviewItem(donCho > 0 ? KeyDonCho : null, "Đơn nghỉ đang chờ duyệt", donCho, So(donCho),
                OverviewColors.Warning(1))
            {
                Group = "Nhắc việc",
                Icon = IconChar.HourglassHalf,
                ValueColor = donCho > 0 ? red : OverviewColors.Slate400
            });

            DataRow hs = data.HoSo;
            List<string> thieu = new List<string>();
            // TrangThai "CHS" marks an employee without a personnel record; only the other
            // statuses are checked for missing fields.
            bool coHoSo = OverviewRow.Text(hs, "TrangThai") != "CHS";
            if (coHoSo)
            {
                if (string.IsNullOrWhiteSpace(OverviewRow.Text(hs, "MaSoThueCN")))
                {
                    thieu.Add("MST");
                }
                // The insurance book number is required only when CoDongBH is above zero.
                if (OverviewRow.Num(hs, "CoDongBH") > 0 && string.IsNullOrWhiteSpace(OverviewRow.Text(hs, "SoSoBHXH")))
                {
                    thieu.Add("số sổ BHXH");
                }
                if (string.IsNullOrWhiteSpace(OverviewRow.Text(hs, "SoTaiKhoan")))
                {
                    thieu.Add("tài khoản");
                }
            }
            string text = !coHoSo ? "Chưa lập hồ sơ nhân sự"
                : thieu.Count > 0 ? "Hồ sơ thiếu: " + string.Join(", ", thieu)
                : "Hồ sơ đủ thông tin chính";
            bool canBoSung = !coHoSo || thieu.Count > 0;
            Color mauHoSo = canBoSung ? Color.FromArgb(124, 58, 237) : Color.FromArgb(22, 163, 74);
            // The value is the number of missing fields, and its label is "Bổ sung" or "Đủ"; the
            // KeyHoSo click key is present only when something must be added.
            items.Add(new OverviewItem(canBoSung ? KeyHoSo : null, text, thieu.Count, canBoSung ? "Bổ sung" : "Đủ", mauHoSo)
            {
                Group = "Nhắc việc",
                Icon = canBoSung ? IconChar.UserPen : IconChar.CircleCheck,
                ValueColor = mauHoSo
            });

            lstCong.SetGroups(new[]
            {
                new OverviewGroup("Công trong tháng", string.Empty, Color.Empty),
                new OverviewGroup("Nhắc việc", string.Empty, Color.Empty)
            });
            lstCong.SetItems(items);
        }

        private void BindPhep(TonPhepKetQua tp, int nam, int thang)
        {
            // The section title and hint are set even when there is no leave result, so they
            // always follow the selected period.
            secPhep.Title = "Phép năm " + nam;
            secPhep.Hint = "tính đến hết tháng " + thang;

            OverviewMetricCard card = metrics.GetCard(KeyPhep);
            card.Title = "Phép năm " + nam + " còn lại";
            if (tp == null)
            {
                card.SetValue("—", "chưa lập hồ sơ");
                lstPhep.SetItems(Enumerable.Empty<OverviewItem>());
                return;
            }
            // Negative remaining leave is shown in the danger color, zero or more in green, on
            // both the card and the last list row.
            card.ValueColor = tp.ConLai < 0 ? OverviewColors.DangerText : Color.FromArgb(22, 163, 74);
            card.SetValue(So(tp.ConLai), "được hưởng " + So(tp.DuocHuong) + " · đã dùng " + So(tp.DaDung));

            List<OverviewItem> items = new List<OverviewItem>
            {
                new OverviewItem(null, "Phép năm theo thâm niên (" + tp.SoNamThamNien + " năm)",
                    tp.PhepNam, So(tp.PhepNam), OverviewColors.Primary(300)),
                new OverviewItem(null, "Được hưởng đến tháng " + thang + " (" + tp.SoThangHuong + " tháng)",
                    tp.DuocHuong, So(tp.DuocHuong), OverviewColors.Fill),
                new OverviewItem(null, "Chuyển từ năm trước",
                    tp.ChuyenSang, So(tp.ChuyenSang), OverviewColors.Primary(200))
            };
            // Expired and adjusted leave rows appear only when their size is above 0.001, so
            // rounding remnants near zero are not listed; expired leave is shown with a leading
            // minus.
            if (Math.Abs(tp.HetHan) > 0.001)
            {
                items.Add(new OverviewItem(null, "Phép cũ hết hạn", tp.HetHan, "-" + So(tp.HetHan),
                    OverviewColors.Neutral));
            }
            if (Math.Abs(tp.DieuChinh) > 0.001)
            {
                items.Add(new OverviewItem(null, "Điều chỉnh", tp.DieuChinh, So(tp.DieuChinh),
                    OverviewColors.Neutral));
            }
            items.Add(new OverviewItem(null, "Đã dùng (tháng " + thang + ": " + So(tp.DungThang) + ")",
                tp.DaDung, So(tp.DaDung), OverviewColors.Warning(1)) { ValueColor = OverviewColors.WarningText });
            items.Add(new OverviewItem(null, "Còn lại", tp.ConLai, So(tp.ConLai), Color.FromArgb(22, 163, 74))
            {
                Icon = IconChar.UmbrellaBeach,
                ValueColor = tp.ConLai < 0 ? OverviewColors.DangerText : Color.FromArgb(22, 163, 74)
            });
            lstPhep.SetItems(items);
        }

        private void BindLuong(DataTable luong, int nam, int thang)
        {
            List<OverviewTrendPoint> points = new List<OverviewTrendPoint>();
            // Each payroll row is keyed by a month index, year*12 + month. Two rows with the same
            // year and month make ToDictionary throw, which LoadData's catch then reports.
            Dictionary<int, DataRow> columns = luong.Rows.Cast<DataRow>()
                .ToDictionary(r => (int)OverviewRow.Num(r, "Nam") * 12 + (int)OverviewRow.Num(r, "Thang"));
            int end = nam * 12 + thang;
            // Walks the six months ending at the selected one. For 03/2024, end = 24291 and the
            // loop starts at 24286; (24286-1)/12 = 2023 and (24286-1)%12+1 = 10, so the labels run
            // from T10/23 to T03/24 across the year boundary.
            for (int m = end - 5; m <= end; m++)
            {
                int y = (m - 1) / 12;
                int tho = (m - 1) % 12 + 1;
                columns.TryGetValue(m, out DataRow row);
                double thucLinh = OverviewRow.Num(row, "ThucLinh");
                // Bars are clamped at zero; months without a payroll row get an empty label above
                // the point.
                points.Add(new OverviewTrendPoint(
                    "T" + tho.ToString("00") + "/" + (y % 100).ToString("00"),
                    Math.Max(0d, OverviewRow.Num(row, "LuongTheoCong")),
                    Math.Max(0d, OverviewRow.Num(row, "TongPhuCap")),
                    thucLinh,
                    row == null ? string.Empty : (thucLinh / 1000000d).ToString("#,##0.##")));
            }
            chartLuong.SetPoints(points);

            OverviewMetricCard card = metrics.GetCard(KeyLuong);
            DataRow current = columns.TryGetValue(end, out DataRow c) ? c : null;
            // Without a payroll for the selected month, the card falls back to the last row in the
            // table order and says the selected period is not yet calculated.
            DataRow latest = current ?? luong.Rows.Cast<DataRow>().LastOrDefault();
            if (latest == null)
            {
                card.Title = "Thực lĩnh";
                card.SetValue("—", "chưa có bảng lương 6 tháng gần nhất");
            }
            else
            {
                int t = (int)OverviewRow.Num(latest, "Thang");
                int n = (int)OverviewRow.Num(latest, "Nam");
                card.Title = "Thực lĩnh " + t.ToString("00") + "/" + n;
                // The deducted amount shown is insurance plus personal income tax of that same
                // payroll row.
                double khau = OverviewRow.Num(latest, "TongBH") + OverviewRow.Num(latest, "ThueTNCN");
                card.SetValue(SydaraTheme.Money(OverviewRow.Num(latest, "ThucLinh")),
                    (current == null ? "kỳ " + thang.ToString("00") + "/" + nam + " chưa tính · " : string.Empty)
                    + "BH + thuế " + SydaraTheme.Money(khau));
            }
        }

        private void BindHopDong(DataTable lichSu)
        {
            OverviewMetricCard card = metrics.GetCard(KeyHopDong);
            // Only a contract row whose status text is exactly "Đang hiệu lực" counts as current;
            // the first such row in table order is used.
            DataRow hd = lichSu.Rows.Cast<DataRow>().FirstOrDefault(r =>
                OverviewRow.Text(r, "VanBan") == "HĐ"
                && OverviewRow.Text(r, "TenTrangThai") == "Đang hiệu lực");
            // The delta is cleared first so an open-ended contract does not keep the days-left
            // text of a previously shown employee.
            card.DeltaText = string.Empty;
            if (hd == null)
            {
                card.ValueColor = OverviewColors.DangerText;
                card.SetValue("Chưa có", "không có hợp đồng đang hiệu lực");
                return;
            }
            card.ValueColor = Color.Empty;
            DateTime? hetHan = NhanSuRepository.NgayGiaTri(hd, "NgayHetHan");
            string detail = OverviewRow.Text(hd, "SoHopDong");
            if (hetHan.HasValue)
            {
                // Days left can be negative after expiry; e.g. 20 days left with a reminder window
                // of 30 shows in the danger color, and so does any expired contract.
                int con = (hetHan.Value.Date - DateTime.Today).Days;
                detail += " · hết hạn " + hetHan.Value.ToString("dd/MM/yyyy");
                card.DeltaText = "còn " + con + " ngày";
                card.DeltaColor = con <= HopDongRepository.NhacHetHanTruoc
                    ? OverviewColors.DangerText : OverviewColors.Slate500;
            }
            else
            {
                detail += " · không thời hạn";
            }
            card.SetValue(OverviewRow.Text(hd, "TenLoai"), detail);
        }

        /// <summary>
        /// Opens the leave request by its ID; rows without a bound DataRowView or with an empty ID
        /// are ignored.
        /// </summary>
        private void MoDon(DataGridViewRow row)
        {
            if (row?.DataBoundItem is DataRowView drv)
            {
                string id = OverviewRow.Text(drv.Row, "ID");
                if (!string.IsNullOrEmpty(id))
                {
                    MainUI.Show(new S13F_DonNghi(id), true);
                }
            }
        }

        private void MoVanBan(DataGridViewRow row)
        {
            if (!(row?.DataBoundItem is DataRowView drv))
            {
                return;
            }
            string id = OverviewRow.Text(drv.Row, "ID");
            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            // QĐ rows open the decision form; every other row with an ID opens the labour contract
            // form.
            if (OverviewRow.Text(drv.Row, "VanBan") == "QĐ")
            {
                MainUI.Show(new S13F_QuyetDinh(id), true);
            }
            else
            {
                MainUI.Show(new S13F_HopDongLD(id), true);
            }
        }

        /// <summary>Màu chữ đậm theo trạng thái ở cột Trạng thái.</summary>
        private void TrangThai_CellFormatting(FlatGrid grid, DataGridViewCellFormattingEventArgs e)
        {
            // Only data cells of the TenTrangThai column with a value are styled; all other cells
            // keep the grid's own formatting.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.Value == null
                || !string.Equals(((DataGridView)grid).Columns[e.ColumnIndex].Name, "TenTrangThai", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            string tt = Convert.ToString(e.Value);
            Color color;
            // Status texts from both grids share one palette: warning for pending or draft, danger
            // for rejected or ended, green for approved or in force, and grey for any other text.
            switch (tt)
            {
                case "Chờ duyệt":
                case "Nháp":
                case "Chưa hiệu lực":
                    color = OverviewColors.WarningText;
                    break;
                case "Từ chối":
                case "Đã hủy":
                case "Đã chấm dứt":
                    color = OverviewColors.DangerText;
                    break;
                case "Đã duyệt":
                case "Đang hiệu lực":
                case "Đã ban hành":
                    color = Color.FromArgb(22, 163, 74);
                    break;
                default:
                    color = OverviewColors.Slate500;
                    break;
            }
            e.CellStyle.ForeColor = color;
            if (boldCellFont == null)
            {
                // Built from the font of whichever grid formats first and then reused for both
                // grids; this assumes the two grids share the same base font.
                boldCellFont = new Font(((Control)grid).Font, FontStyle.Bold);
            }
            e.CellStyle.Font = boldCellFont;
        }

        /// <summary>
        /// Releases designer components; the form's own font and avatar image are released by the
        /// Disposed handler set up in the constructor.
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
        /// Builds the header, with the avatar docked left, the text column filling the middle and
        /// the filters and buttons on the right, above a vertical scrolling flow of the metrics
        /// panel and three rows. Sizes here are starting values that LayoutRows replaces at run
        /// time; the button clicks and the Load event are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            pnlHeader = new Panel();
            flpInfo = new CustomFlowLayoutPanel();
            lblTen = new SydaraLabel();
            lblMoTa = new SydaraLabel();
            lblLienHe = new SydaraLabel();
            picAvatar = new SydaraPictureBox();
            flpActions = new CustomFlowLayoutPanel();
            cboMaNV = new SydaraComboBox();
            txtThang = new SydaraNumber();
            txtNam = new SydaraNumber();
            btnRefresh = new NormalButton();
            btnLapDon = new NormalButton();
            btnSuaHoSo = new NormalButton();
            flpMain = new CustomFlowLayoutPanel();
            metrics = new OverviewMetricsPanel();
            flpRow2 = new CustomFlowLayoutPanel();
            secLich = new OverviewSection();
            lichCong = new LichCongThang();
            secCong = new OverviewSection();
            lstCong = new OverviewBreakdownList();
            flpRow3 = new CustomFlowLayoutPanel();
            secLuong = new OverviewSection();
            chartLuong = new OverviewTrendChart();
            secPhep = new OverviewSection();
            lstPhep = new OverviewBreakdownList();
            flpRow4 = new CustomFlowLayoutPanel();
            panelDon = new OverviewGridPanel();
            panelLichSu = new OverviewGridPanel();
            pnlHeader.SuspendLayout();
            flpInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picAvatar).BeginInit();
            flpActions.SuspendLayout();
            flpMain.SuspendLayout();
            flpRow2.SuspendLayout();
            secLich.SuspendLayout();
            secCong.SuspendLayout();
            flpRow3.SuspendLayout();
            secLuong.SuspendLayout();
            secPhep.SuspendLayout();
            flpRow4.SuspendLayout();
            SuspendLayout();
            // 
            // pnlHeader
            // 
            pnlHeader.BackColor = Color.White;
            pnlHeader.Controls.Add(flpInfo);
            pnlHeader.Controls.Add(picAvatar);
            pnlHeader.Controls.Add(flpActions);
            pnlHeader.Dock = DockStyle.Top;
            pnlHeader.Location = new Point(0, 0);
            pnlHeader.Name = "pnlHeader";
            pnlHeader.Padding = new Padding(14, 10, 12, 8);
            pnlHeader.Size = new Size(1280, 92);
            pnlHeader.TabIndex = 0;
            // 
            // flpInfo
            // 
            flpInfo.BackColor = Color.White;
            flpInfo.Controls.Add(lblTen);
            flpInfo.Controls.Add(lblMoTa);
            flpInfo.Controls.Add(lblLienHe);
            flpInfo.Dock = DockStyle.Fill;
            flpInfo.FlowDirection = FlowDirection.TopDown;
            flpInfo.Location = new Point(88, 10);
            flpInfo.Name = "flpInfo";
            flpInfo.Padding = new Padding(8, 0, 0, 0);
            flpInfo.Size = new Size(434, 74);
            flpInfo.TabIndex = 1;
            flpInfo.WrapContents = false;
            // 
            // lblTen
            // 
            lblTen.BackColor = Color.Transparent;
            lblTen.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
            lblTen.ForeColor = Color.FromArgb(15, 23, 42);
            lblTen.IconChar = IconChar.IdBadge;
            lblTen.IconSize = 22;
            lblTen.Location = new Point(8, 0);
            lblTen.Margin = new Padding(0);
            lblTen.Name = "lblTen";
            lblTen.Size = new Size(640, 30);
            lblTen.TabIndex = 0;
            lblTen.Text = "Nhân viên";
            // 
            // lblMoTa
            // 
            lblMoTa.BackColor = Color.Transparent;
            lblMoTa.Font = new Font("Segoe UI", 9.75F);
            lblMoTa.ForeColor = Color.FromArgb(51, 65, 85);
            lblMoTa.IconChar = IconChar.Briefcase;
            lblMoTa.IconSize = 14;
            lblMoTa.Location = new Point(8, 30);
            lblMoTa.Margin = new Padding(0);
            lblMoTa.Name = "lblMoTa";
            lblMoTa.Size = new Size(640, 22);
            lblMoTa.TabIndex = 1;
            lblMoTa.Text = "";
            // 
            // lblLienHe
            // 
            lblLienHe.BackColor = Color.Transparent;
            lblLienHe.Font = new Font("Segoe UI", 9F);
            lblLienHe.ForeColor = Color.FromArgb(100, 116, 139);
            lblLienHe.IconChar = IconChar.AddressCard;
            lblLienHe.IconSize = 14;
            lblLienHe.Location = new Point(8, 52);
            lblLienHe.Margin = new Padding(0);
            lblLienHe.Name = "lblLienHe";
            lblLienHe.Size = new Size(640, 22);
            lblLienHe.TabIndex = 2;
            lblLienHe.Text = "";
            // 
            // picAvatar
            // 
            picAvatar.BackColor = Color.White;
            picAvatar.BorderColor = Color.FromArgb(226, 232, 240);
            picAvatar.BorderRadius = 37;
            picAvatar.BorderSize = 1;
            picAvatar.BorderType = SydaraPictureBoxBorderType.Round;
            picAvatar.Dock = DockStyle.Left;
            picAvatar.Location = new Point(14, 10);
            picAvatar.Name = "picAvatar";
            picAvatar.Size = new Size(74, 74);
            picAvatar.SizeMode = PictureBoxSizeMode.Zoom;
            picAvatar.TabIndex = 0;
            picAvatar.TabStop = false;
            // 
            // flpActions
            // 
            flpActions.BackColor = Color.White;
            flpActions.Controls.Add(cboMaNV);
            flpActions.Controls.Add(txtThang);
            flpActions.Controls.Add(txtNam);
            flpActions.Controls.Add(btnRefresh);
            flpActions.Controls.Add(btnLapDon);
            flpActions.Controls.Add(btnSuaHoSo);
            flpActions.Dock = DockStyle.Right;
            flpActions.Location = new Point(522, 10);
            flpActions.Name = "flpActions";
            flpActions.Padding = new Padding(0, 6, 0, 0);
            flpActions.Size = new Size(746, 74);
            flpActions.TabIndex = 2;
            flpActions.WrapContents = false;
            // 
            // cboMaNV
            // 
            cboMaNV.aaCodeWidth = 90;
            cboMaNV.aaLabel = "Nhân viên";
            cboMaNV.aaLabelWidth = 200;
            cboMaNV.aaParaNameFilter = null;
            cboMaNV.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaNV.BackColor = Color.White;
            cboMaNV.FetchOnCascade = true;
            cboMaNV.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaNV.LabelHorizontal = true;
            cboMaNV.Label = "Nhân viên";
            cboMaNV.Location = new Point(0, 9);
            cboMaNV.Margin = new Padding(0, 3, 8, 0);
            cboMaNV.Name = "cboMaNV";
            cboMaNV.Size = new Size(250, 49);
            cboMaNV.TabIndex = 0;
            // 
            // txtThang
            // 
            txtThang.aaForeColor = SystemColors.WindowText;
            txtThang.aaTextAlign = HorizontalAlignment.Right;
            txtThang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtThang.BackColor = Color.White;
            txtThang.CustomFormat = "0";
            txtThang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtThang.ForeColor = Color.Black;
            txtThang.FormatType = AdaTxtFormat.Numeric;
            txtThang.LabelHorizontal = true;
            txtThang.Label = "Tháng";
            txtThang.Location = new Point(258, 9);
            txtThang.Margin = new Padding(0, 3, 8, 0);
            txtThang.Name = "txtThang";
            txtThang.Size = new Size(70, 50);
            txtThang.TabIndex = 1;
            // 
            // txtNam
            // 
            txtNam.aaForeColor = SystemColors.WindowText;
            txtNam.aaTextAlign = HorizontalAlignment.Right;
            txtNam.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNam.BackColor = Color.White;
            txtNam.CustomFormat = "0";
            txtNam.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtNam.ForeColor = Color.Black;
            txtNam.FormatType = AdaTxtFormat.Numeric;
            txtNam.LabelHorizontal = true;
            txtNam.Label = "Năm";
            txtNam.Location = new Point(336, 9);
            txtNam.Margin = new Padding(0, 3, 8, 0);
            txtNam.Name = "txtNam";
            txtNam.Size = new Size(80, 50);
            txtNam.TabIndex = 2;
            // 
            // btnRefresh
            // 
            btnRefresh.BackColor = Color.White;
            btnRefresh.BorderRadius = 6;
            btnRefresh.Cursor = Cursors.Hand;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.FlatStyle = FlatStyle.Flat;
            btnRefresh.Font = new Font("Segoe UI", 9.75F);
            btnRefresh.IconChar = IconChar.Rotate;
            btnRefresh.IconFont = IconFont.Auto;
            btnRefresh.IconSize = 15;
            btnRefresh.Kind = ButtonKind.Soft;
            btnRefresh.Location = new Point(424, 28);
            btnRefresh.Margin = new Padding(0, 22, 6, 0);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Padding = new Padding(8, 0, 10, 0);
            btnRefresh.Size = new Size(84, 30);
            btnRefresh.TabIndex = 3;
            btnRefresh.Text = "Nạp lại";
            btnRefresh.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnRefresh.UseVisualStyleBackColor = false;
            btnRefresh.Variant = ButtonVariant.Ghost;
            btnRefresh.Click += btnRefresh_Click;
            // 
            // btnLapDon
            // 
            btnLapDon.BackColor = Color.White;
            btnLapDon.BorderRadius = 6;
            btnLapDon.Cursor = Cursors.Hand;
            btnLapDon.FlatAppearance.BorderSize = 0;
            btnLapDon.FlatStyle = FlatStyle.Flat;
            btnLapDon.Font = new Font("Segoe UI", 9.75F);
            btnLapDon.IconChar = IconChar.PlaneDeparture;
            btnLapDon.IconFont = IconFont.Auto;
            btnLapDon.IconSize = 15;
            btnLapDon.Kind = ButtonKind.Soft;
            btnLapDon.Location = new Point(514, 28);
            btnLapDon.Margin = new Padding(0, 22, 6, 0);
            btnLapDon.Name = "btnLapDon";
            btnLapDon.Padding = new Padding(8, 0, 10, 0);
            btnLapDon.Size = new Size(112, 30);
            btnLapDon.TabIndex = 4;
            btnLapDon.Text = "Lập đơn nghỉ";
            btnLapDon.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnLapDon.UseVisualStyleBackColor = false;
            btnLapDon.Variant = ButtonVariant.Primary;
            btnLapDon.Click += btnLapDon_Click;
            // 
            // btnSuaHoSo
            // 
            btnSuaHoSo.BackColor = Color.White;
            btnSuaHoSo.BorderRadius = 6;
            btnSuaHoSo.Cursor = Cursors.Hand;
            btnSuaHoSo.FlatAppearance.BorderSize = 0;
            btnSuaHoSo.FlatStyle = FlatStyle.Flat;
            btnSuaHoSo.Font = new Font("Segoe UI", 9.75F);
            btnSuaHoSo.IconChar = IconChar.Pen;
            btnSuaHoSo.IconFont = IconFont.Auto;
            btnSuaHoSo.IconSize = 15;
            btnSuaHoSo.Kind = ButtonKind.Soft;
            btnSuaHoSo.Location = new Point(632, 28);
            btnSuaHoSo.Margin = new Padding(0, 22, 0, 0);
            btnSuaHoSo.Name = "btnSuaHoSo";
            btnSuaHoSo.Padding = new Padding(8, 0, 10, 0);
            btnSuaHoSo.Size = new Size(104, 30);
            btnSuaHoSo.TabIndex = 5;
            btnSuaHoSo.Text = "Sửa hồ sơ";
            btnSuaHoSo.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnSuaHoSo.UseVisualStyleBackColor = false;
            btnSuaHoSo.Variant = ButtonVariant.Secondary;
            btnSuaHoSo.Click += btnSuaHoSo_Click;
            // 
            // flpMain
            // 
            flpMain.AutoScroll = true;
            flpMain.BackColor = Color.FromArgb(245, 248, 253);
            flpMain.Controls.Add(metrics);
            flpMain.Controls.Add(flpRow2);
            flpMain.Controls.Add(flpRow3);
            flpMain.Controls.Add(flpRow4);
            flpMain.Dock = DockStyle.Fill;
            flpMain.FlowDirection = FlowDirection.TopDown;
            flpMain.Location = new Point(0, 92);
            flpMain.Name = "flpMain";
            flpMain.Padding = new Padding(8, 10, 8, 12);
            flpMain.Size = new Size(1280, 708);
            flpMain.TabIndex = 1;
            flpMain.WrapContents = false;
            // 
            // metrics
            // 
            metrics.BackColor = Color.FromArgb(245, 248, 253);
            metrics.Location = new Point(8, 10);
            metrics.Margin = new Padding(0, 0, 0, 8);
            metrics.Name = "metrics";
            metrics.Size = new Size(1240, 92);
            metrics.TabIndex = 0;
            // 
            // flpRow2
            // 
            flpRow2.BackColor = Color.FromArgb(245, 248, 253);
            flpRow2.Controls.Add(secLich);
            flpRow2.Controls.Add(secCong);
            flpRow2.Location = new Point(8, 110);
            flpRow2.Margin = new Padding(0);
            flpRow2.Name = "flpRow2";
            flpRow2.Size = new Size(1240, 380);
            flpRow2.TabIndex = 1;
            flpRow2.WrapContents = false;
            // 
            // secLich
            // 
            secLich.Controls.Add(lichCong);
            secLich.Hint = "nhấp đúp một ngày để mở bảng công";
            secLich.Margin = new Padding(4, 4, 4, 8);
            secLich.Name = "secLich";
            secLich.Padding = new Padding(1, 38, 1, 6);
            secLich.Size = new Size(736, 368);
            secLich.TabIndex = 0;
            secLich.Title = "Lịch công tháng";
            // 
            // lichCong
            // 
            lichCong.BackColor = Color.White;
            lichCong.Dock = DockStyle.Fill;
            lichCong.Font = new Font("Segoe UI", 9F);
            lichCong.Name = "lichCong";
            lichCong.Padding = new Padding(14, 0, 14, 18);
            lichCong.TabIndex = 0;
            // 
            // secCong
            // 
            secCong.Controls.Add(lstCong);
            secCong.Margin = new Padding(4, 4, 4, 8);
            secCong.Name = "secCong";
            secCong.Padding = new Padding(1, 38, 1, 6);
            secCong.Size = new Size(488, 368);
            secCong.TabIndex = 1;
            secCong.Title = "Cơ cấu công & nhắc việc";
            // 
            // lstCong
            // 
            lstCong.Dock = DockStyle.Fill;
            lstCong.Name = "lstCong";
            lstCong.Padding = new Padding(14, 0, 14, 4);
            lstCong.ShowBars = false;
            lstCong.TabIndex = 0;
            // 
            // flpRow3
            // 
            flpRow3.BackColor = Color.FromArgb(245, 248, 253);
            flpRow3.Controls.Add(secLuong);
            flpRow3.Controls.Add(secPhep);
            flpRow3.Location = new Point(8, 490);
            flpRow3.Margin = new Padding(0);
            flpRow3.Name = "flpRow3";
            flpRow3.Size = new Size(1240, 320);
            flpRow3.TabIndex = 2;
            flpRow3.WrapContents = false;
            // 
            // secLuong
            // 
            secLuong.Controls.Add(chartLuong);
            secLuong.Hint = "triệu đồng · bảng lương đã tính";
            secLuong.Margin = new Padding(4, 4, 4, 8);
            secLuong.Name = "secLuong";
            secLuong.Padding = new Padding(1, 38, 1, 6);
            secLuong.Size = new Size(736, 308);
            secLuong.TabIndex = 0;
            secLuong.Title = "Thu nhập 6 tháng gần nhất";
            // 
            // chartLuong
            // 
            chartLuong.BottomName = "Lương theo công";
            chartLuong.Dock = DockStyle.Fill;
            chartLuong.LineName = "Thực lĩnh";
            chartLuong.Name = "chartLuong";
            chartLuong.Padding = new Padding(14, 0, 16, 6);
            chartLuong.TabIndex = 0;
            chartLuong.TopName = "Phụ cấp";
            // 
            // secPhep
            // 
            secPhep.Controls.Add(lstPhep);
            secPhep.Margin = new Padding(4, 4, 4, 8);
            secPhep.Name = "secPhep";
            secPhep.Padding = new Padding(1, 38, 1, 6);
            secPhep.Size = new Size(488, 308);
            secPhep.TabIndex = 1;
            secPhep.Title = "Phép năm";
            // 
            // lstPhep
            // 
            lstPhep.Dock = DockStyle.Fill;
            lstPhep.Name = "lstPhep";
            lstPhep.Padding = new Padding(14, 0, 14, 4);
            lstPhep.ShowBars = false;
            lstPhep.TabIndex = 0;
            // 
            // flpRow4
            // 
            flpRow4.BackColor = Color.FromArgb(245, 248, 253);
            flpRow4.Controls.Add(panelDon);
            flpRow4.Controls.Add(panelLichSu);
            flpRow4.Location = new Point(8, 810);
            flpRow4.Margin = new Padding(0);
            flpRow4.Name = "flpRow4";
            flpRow4.Size = new Size(1240, 380);
            flpRow4.TabIndex = 3;
            flpRow4.WrapContents = false;
            // 
            // panelDon
            // 
            panelDon.Caption = "Đơn nghỉ trong năm";
            panelDon.Margin = new Padding(4, 4, 4, 0);
            panelDon.Name = "panelDon";
            panelDon.ShowSearch = false;
            panelDon.Size = new Size(612, 376);
            panelDon.TabIndex = 0;
            // 
            // panelLichSu
            // 
            panelLichSu.Caption = "Quá trình hợp đồng & quyết định";
            panelLichSu.Margin = new Padding(4, 4, 4, 0);
            panelLichSu.Name = "panelLichSu";
            panelLichSu.ShowSearch = false;
            panelLichSu.Size = new Size(612, 376);
            panelLichSu.TabIndex = 1;
            // 
            // S13F_TongQuanNhanVien
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.FromArgb(245, 248, 253);
            ClientSize = new Size(1280, 800);
            Controls.Add(flpMain);
            Controls.Add(pnlHeader);
            Font = new Font("Segoe UI", 9F);
            Name = "S13F_TongQuanNhanVien";
            Text = "Tổng quan nhân viên";
            Load += S13F_TongQuanNhanVien_Load;
            pnlHeader.ResumeLayout(false);
            flpInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picAvatar).EndInit();
            flpActions.ResumeLayout(false);
            flpMain.ResumeLayout(false);
            flpRow2.ResumeLayout(false);
            secLich.ResumeLayout(false);
            secCong.ResumeLayout(false);
            flpRow3.ResumeLayout(false);
            secLuong.ResumeLayout(false);
            secPhep.ResumeLayout(false);
            flpRow4.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

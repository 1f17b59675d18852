/*
 * Runs the monthly timesheet screen. It loads the period status, holidays, symbol catalog and
 * employee rows for the chosen month and department. It keeps one CongThang per employee in
 * congTheoNV as the working copy of each day's entries. Every change path (typing in a cell, the
 * day-detail dialog, Delete, filling the standard schedule, applying approved leave) edits that
 * copy, then calls GhiVaoDong to rewrite the row's cells from it, and DanhDauThayDoi flags unsaved
 * work and refreshes the summary cards. Period status 0 allows editing and any other value makes
 * the grid read-only; saving checks every day, writes in one transaction and reloads.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.ImportExport;
using static PrineVo.Views;
using FontAwesome.Sharp;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Bảng chấm công tháng: dòng là nhân viên, cột là 31 ngày. Gõ ký hiệu hoặc danh sách nhiều loại
    /// cho cùng một ngày (P/KL, X:0.75/KL:0.25, X:6h/KL:2h) vào ô;
    /// nhấp đúp / F3 mở bảng chi tiết ngày. "Điền công chuẩn" đặt X cho ngày làm việc, L cho ngày
    /// lễ, để trống ngày nghỉ tuần, rồi áp đơn nghỉ đã duyệt. Khóa kỳ để chốt công; từ đó không
    /// sửa bảng công và không duyệt / hủy duyệt đơn nghỉ của tháng.
    /// </summary>
    [MenuForm("S13F_ZenvitiaCong", "S13F_ZenvitiaCong")]
    public partial class S13F_ZenvitiaCong : SydaraForm, IFormAddTap
    {
        private static readonly NLog.Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Fallback cell backgrounds used by GCong_CellFormatting when the day's leading symbol has
        /// no catalog color: weekly rest day, holiday, and days outside the employee's working
        /// period, which take priority over any symbol color.
        /// </summary>
        private static readonly Color MauNgayNghi = Color.FromArgb(252, 231, 243);
        private static readonly Color MauNgayLe = Color.FromArgb(254, 243, 199);
        private static readonly Color MauNgoaiThoiGian = Color.FromArgb(226, 232, 240);

        /// <summary>
        /// Indexed by (int)DayOfWeek, so Sunday (0) maps to "CN" and Saturday (6) to "T7"; used for
        /// the second line of each day column header.
        /// </summary>
        private static readonly string[] Thu = { "CN", "T2", "T3", "T4", "T5", "T6", "T7" };
        /// <summary>
        /// Shared smaller fonts for day cells whose text is longer than two characters, so
        /// multi-symbol entries such as "X/KL" still fit in a 46-pixel column.
        /// </summary>
        private static readonly Font FontOChuVua = new Font("Segoe UI", 8.25f);
        private static readonly Font FontOChuNho = new Font("Segoe UI", 7f);

        private int nam;
        private int thang;
        /// <summary>
        /// 0 means the period is open; CapNhatTrangThai treats any other value as locked, and 2
        /// also disables the lock button so it can't be unlocked here.
        /// </summary>
        private int trangThaiKy;
        private DataTable bangCong;
        /// <summary>
        /// Working copy of each employee's day entries, keyed by MaNV case-insensitively; the day
        /// cells in bangCong are only a rendering of it. It is rebuilt on every reload and filled
        /// lazily by CongCua for rows not yet present.
        /// </summary>
        private Dictionary<string, CongThang> congTheoNV = new Dictionary<string, CongThang>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Set by DanhDauThayDoi and cleared after a load or successful save; it drives the discard
        /// prompts on reload and close and blocks locking the period.
        /// </summary>
        private bool coThayDoi;
        /// <summary>
        /// Hours in a standard working day, passed to the entry parser, the day-detail dialog and
        /// TuCacO; 8 only until NapDuLieu reads the configured value.
        /// </summary>
        private double gioCongNgay = 8;
        /// <summary>
        /// Symbol catalog keyed case-insensitively; a day entry whose symbol is missing here is
        /// painted red and handed to KiemTraNgay for validation before saving.
        /// </summary>
        private Dictionary<string, KyHieuCong> danhMuc = new Dictionary<string, KyHieuCong>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds only catalog symbols whose MauNen parsed to a color; other symbols fall back to
        /// the calendar colors.
        /// </summary>
        private readonly Dictionary<string, Color> mauKyHieu = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase);
        private HashSet<DateTime> ngayLe = new HashSet<DateTime>();
        /// <summary>
        /// Weekly rest day, overwritten from NhanSuThamSo on each load; used for shading, the
        /// standard-days default, the summary card and filling.
        /// </summary>
        private DayOfWeek ngayNghi = DayOfWeek.Sunday;

        public S13F_ZenvitiaCong()
        {
            // Handlers are wired after InitializeComponent so the grid exists; loading waits for
            // the Load event rather than running in the constructor.
            InitializeComponent();
            Load += S13F_ZenvitiaCong_Load;
            gCong.CellFormatting += GCong_CellFormatting;
            gCong.BeforeEdit += GCong_BeforeEdit;
            gCong.AfterEdit += GCong_AfterEdit;
            gCong.KeyDown += GCong_KeyDown;
            gCong.CellDoubleClick += GCong_CellDoubleClick;
            gCong.CellToolTipTextNeeded += GCong_CellToolTipTextNeeded;
            FormClosing += S13F_ZenvitiaCong_FormClosing;
        }

        private void S13F_ZenvitiaCong_Load(object sender, EventArgs e)
        {
            // The designer instantiates the form without a database, so nothing is loaded there.
            if (DesignMode)
            {
                return;
            }

            DateTime now = DateTime.Today;
            txtThang.NumValue = now.Month;
            txtNam.NumValue = now.Year;

            // Adds an empty choice to the department filter; NapDuLieu passes an empty code when
            // nothing is selected.
            cboMaBoPhan.aaInsertRowNull = true;
            cboMaBoPhan.LookupKey = typeof(Lookup.Handlers.LookupBoPhan);
            // All 31 day columns get the symbol combo editor, even those GanLuoi later hides in
            // shorter months.
            for (int ngay = 1; ngay <= 31; ngay++)
            {
                gCong.RegisterComboEditor(ChamCongService.TenCot(ngay), "LookupNsKyHieuCong");
            }

            // Fixed 46-pixel headers leave room for the two-line "day number / weekday" captions,
            // which autosizing could otherwise shrink.
            gCong.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            gCong.ColumnHeadersHeight = 46;

            NapDuLieu(false);
        }

        // ---------------------------------------------------------------- điều khiển chung

        private void S13F_ZenvitiaCong_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user prompts; closes caused by the application or system
            // proceed without asking.
            if (coThayDoi && e.CloseReason == CloseReason.UserClosing)
            {
                if (Msg.Question("Bảng công có thay đổi chưa lưu. Đóng và bỏ thay đổi?") != DialogResult.Yes)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Reads the month and year boxes into out values; on a month outside 1–12 or a year
        /// outside 2000–2100 it warns and returns false, and callers then abort before touching any
        /// state.
        /// </summary>
        private bool DocKy(out int namChon, out int thangChon)
        {
            namChon = (int)txtNam.NumValue;
            thangChon = (int)txtThang.NumValue;
            if (thangChon < 1 || thangChon > 12 || namChon < 2000 || namChon > 2100)
            {
                Msg.Warning("Tháng / năm không hợp lệ.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reloads everything for the chosen period. The order matters: nam and thang are set first
        /// because CongCua and the service calls read them, the catalog and holidays come before
        /// the rows are rendered, and AcceptChanges runs after the rows are rewritten so the grid
        /// starts without pending row changes.
        /// </summary>
        private void NapDuLieu(bool hoiKhiCoThayDoi)
        {
            if (!DocKy(out int namChon, out int thangChon))
            {
                return;
            }

            // Only the Reload button asks; calls after saving or locking pass false because the
            // data was just written.
            if (hoiKhiCoThayDoi && coThayDoi)
            {
                // sửa bảng công nhưng chưa lưu → nạp lại sẽ bỏ thay đổi
                if (Msg.Question("Bảng công có thay đổi chưa lưu. Nạp lại và bỏ thay đổi?") != DialogResult.Yes)
                {
                    return;
                }
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                nam = namChon;
                thang = thangChon;

                // Parameters and the catalog are re-read on every load, so changes made elsewhere
                // take effect on the next reload.
                ngayNghi = NhanSuThamSo.NgayNghiTuan;
                gioCongNgay = NhanSuThamSo.GioCongNgay;
                danhMuc = ChamCongRepository.LoadKyHieu();
                mauKyHieu.Clear();
                foreach (KyHieuCong kyHieu in danhMuc.Values)
                {
                    if (TryParseMau(kyHieu.MauNen, out Color mau))
                    {
                        mauKyHieu[kyHieu.KyHieu] = mau;
                    }
                }

                // Holiday range covers the whole month: for month 4 it runs from day 1 to
                // dau.AddMonths(1).AddDays(-1), which is day 30.
                DateTime dau = new DateTime(nam, thang, 1);
                ngayLe = ChamCongRepository.LoadNgayLe(null, dau, dau.AddMonths(1).AddDays(-1));

                DataRow ky = ChamCongRepository.LoadKy(nam, thang);
                // A month with no stored period row counts as open (0).
                trangThaiKy = ky == null ? 0 : CoreCols.GetInt("TrangThai", ky, 0);
                // A stored standard-day value is used only when it is above zero; otherwise
                // ChamCongService computes one from the calendar and the rest day.
                txtCongChuan.NumValue = ky != null && CoreCols.GetDouble("CongChuan", ky) > 0
                    ? CoreCols.GetDouble("CongChuan", ky)
                    : ChamCongService.CongChuan(nam, thang, ngayNghi);

                bangCong = ChamCongRepository.LoadBangCong(nam, thang, cboMaBoPhan.SelectedValue ?? "");
                // The per-employee entries are built from the grid table together with the detail
                // records for the month; congTheoNV is replaced whole, so entries from the
                // previous period can't leak into this one.
                congTheoNV = ChamCongRepository.CongTheoBang(
                    bangCong,
                    ChamCongRepository.LoadChiTiet(null, nam, thang),
                    nam, thang);
                // Rewrites each row's cells from the freshly built entries so what is shown
                // matches the working copy before anything is edited.
                foreach (DataRow row in bangCong.Rows)
                {
                    ChamCongService.GhiVaoDong(row, CongCua(row), danhMuc);
                }

                bangCong.AcceptChanges();

                GanLuoi();
                coThayDoi = false;
                CapNhatTrangThai();
            }
            catch (Exception ex)
            {
                log.Error("Load zenvitia cong {0}/{1}: {2}", thang, nam, ex.Message);
                Msg.Error("Không nạp được bảng công: " + ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Accepts anything ColorTranslator.FromHtml understands, such as a "#RRGGBB" value or a
        /// named color; blank text, text that throws and results that come back as Color.Empty all
        /// return false with mau left empty.
        /// </summary>
        private static bool TryParseMau(string text, out Color mau)
        {
            mau = Color.Empty;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            try
            {
                mau = ColorTranslator.FromHtml(text.Trim());
                return !mau.IsEmpty;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebinds and lays out the grid for the current period. Redraw is switched off during the
        /// rebuild and restored in finally even if a column call throws.
        /// </summary>
        private void GanLuoi()
        {
            int soNgay = DateTime.DaysInMonth(nam, thang);

            gCong.Redraw = false;
            try
            {
                gCong.DataSource = bangCong;
                gCong.SetFormatGrid("", 0);

                // Helper columns stay in the table for statistics and working-period checks but
                // are hidden.
                foreach (string col in new[] { "MaBoPhan", "NgayVaoLam", "NgayNghiViec", "CoBangCong" })
                {
                    gCong.Column(col).Visible(false);
                }

                // viTri is the next display position: MaNV, TenNV and TenBoPhan take 0–2, the
                // visible days follow, then the six totals, then GhiChu. In a 30-day month the
                // days take positions 3–32 and GhiChu ends at 39.
                int viTri = 0;
                gCong.Column("MaNV").Caption("Mã NV").Width(90).AllowEdit(false).Move(viTri++);
                gCong.Column("TenNV").Caption("Họ tên").Width(160).AllowEdit(false).Move(viTri++);
                gCong.Column("TenBoPhan").Caption("Bộ phận").Width(110).AllowEdit(false).Move(viTri++);

                for (int ngay = 1; ngay <= 31; ngay++)
                {
                    string cot = ChamCongService.TenCot(ngay);
                    if (ngay > soNgay)                     // tháng ngắn hơn 31 ngày: ẩn cột thừa
                    {
                        gCong.Column(cot).Visible(false);
                        continue;
                    }

                    // Caption is the zero-padded day over the weekday, e.g. "05" and "T4" when day
                    // 5 falls on a Wednesday.
                    DateTime d = new DateTime(nam, thang, ngay);
                    gCong.Column(cot)
                        .Caption(ngay.ToString("00") + "\n" + Thu[(int)d.DayOfWeek])
                        .Width(46).Visible(true).Move(viTri++);
                    // The styling is applied only when the column really exists, since Column() is
                    // called by name.
                    if (gCong.Columns.Contains(cot))
                    {
                        gCong.Columns[cot].HeaderCell.Style.WrapMode = DataGridViewTriState.True;
                        gCong.Columns[cot].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        gCong.Columns[cot].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        gCong.Columns[cot].DefaultCellStyle.Padding = new Padding(1, 0, 1, 0);
                        gCong.Columns[cot].HeaderCell.Style.Padding = new Padding(0);
                        gCong.Columns[cot].SortMode = DataGridViewColumnSortMode.NotSortable;
                    }
                }

                // Total columns, read-only and shown with one optional decimal; the hours-paid
                // column is a little wider for its two-line caption.
                Dictionary<string, string> congTH = new Dictionary<string, string>
                {
                    { "CongThucTe", "Công\nTT" }, { "CongPhep", "Phép" }, { "CongLe", "Lễ" },
                    { "CongKL", "KL" }, { "CongOm", "Ốm" }, { "CongHuongLuong", "Hưởng\nlương" }
                };
                foreach (KeyValuePair<string, string> cot in congTH)
                {
                    gCong.Column(cot.Key).Caption(cot.Value).Width(cot.Key == "CongHuongLuong" ? 64 : 50)
                        .Format("#,##0.#").AllowEdit(false).Move(viTri++);
                    if (gCong.Columns.Contains(cot.Key))
                    {
                        gCong.Columns[cot.Key].HeaderCell.Style.WrapMode = DataGridViewTriState.True;
                    }
                }

                gCong.Column("GhiChu").Caption("Ghi chú").Width(160).Move(viTri);

                gCong.WithSubTotalCols(ChamCongService.CotTong);
                // Freezes the first two display columns, MaNV and TenNV, while the days scroll
                // horizontally.
                gCong.FixedCols = 2;
                gCong.ApplyFixedCols();

                gCong.ColumnHeadersHeight = Math.Max(gCong.ColumnHeadersHeight, 46);
            }
            finally
            {
                gCong.Redraw = true;
            }
        }

        /// <summary>
        /// Applies the period status to the controls: editing, standard days, fill and leave
        /// buttons follow "open", the lock button toggles between lock and unlock text, and status
        /// 2 disables it. It ends by refreshing the cards.
        /// </summary>
        private void CapNhatTrangThai()
        {
            bool mo = trangThaiKy == 0;

            gCong.AllowEditing = mo;
            txtCongChuan.AllowEdit = mo;
            btnFill.Enabled = mo;
            btnApDon.Enabled = mo;
            btnF4Enabled = mo;

            btnKhoa.Enabled = trangThaiKy != 2;
            btnKhoa.Text = mo ? "Khóa kỳ" : "Mở khóa";

            lblTrangThaiKy.Text = ChamCongRepository.TenTrangThaiKy(trangThaiKy);
            lblTrangThaiKy.BackColor = mo ? Color.FromArgb(220, 252, 231) : Color.FromArgb(254, 226, 226);
            lblTrangThaiKy.ForeColor = mo ? Color.FromArgb(22, 101, 52) : Color.FromArgb(153, 27, 27);

            Text = "Chấm công tháng " + thang.ToString("00") + "/" + nam;
            Invalidate();
            CapNhatThongKe();
        }

        /// <summary>
        /// Recomputes the summary cards from non-deleted rows. With no table loaded every card is
        /// reset to "0".
        /// </summary>
        private void CapNhatThongKe()
        {
            if (bangCong == null)
            {
                foreach (OverviewMetricCard card in new[] { cardCongChuan, cardNhanVien, cardCongHuongLuong, cardPhep, cardKhongLuong })
                {
                    card.SetValue("0", "");
                }

                return;
            }

            DateTime dau = new DateTime(nam, thang, 1);
            DateTime cuoi = dau.AddMonths(1).AddDays(-1);
            int soNgay = cuoi.Day;
            // Counts how many times the rest weekday occurs in the month; a 30-day month that
            // starts on that weekday has it on days 1, 8, 15, 22 and 29, giving 5.
            int soTuan = Enumerable.Range(1, soNgay).Count(d => new DateTime(nam, thang, d).DayOfWeek == ngayNghi);
            List<DataRow> rows = bangCong.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted).ToList();
            // New joiners and leavers are rows whose start or leaving date falls within the month;
            // chuaLuu counts rows whose CoBangCong flag is false.
            int moi = rows.Count(r => { DateTime? ngayVao = NhanSuRepository.NgayGiaTri(r, "NgayVaoLam"); return ngayVao.HasValue && ngayVao.Value >= dau && ngayVao.Value <= cuoi; });
            int nghi = rows.Count(r => { DateTime? ngayNghiViec = NhanSuRepository.NgayGiaTri(r, "NgayNghiViec"); return ngayNghiViec.HasValue && ngayNghiViec.Value >= dau && ngayNghiViec.Value <= cuoi; });
            int chuaLuu = rows.Count(r => !CoreCols.GetBool("CoBangCong", r));

            cardCongChuan.SetValue(NhanSuThamSo.ToText(txtCongChuan.NumValue), soNgay + " ngày, " + soTuan + " " + TenThu(ngayNghi));
            cardNhanVien.SetValue(rows.Count.ToString(), moi + " vào mới · " + nghi + " nghỉ việc" + (chuaLuu > 0 ? " · " + chuaLuu + " chưa lưu công" : ""));
            // Totals are summed from the row cells, so they reflect unsaved edits once GhiVaoDong
            // has rewritten a row; " · chưa lưu" marks that case.
            cardCongHuongLuong.SetValue(NhanSuThamSo.ToText(rows.Sum(r => CoreCols.GetDouble("CongHuongLuong", r))), "Công TT + phép + lễ" + (coThayDoi ? " · chưa lưu" : ""));
            cardPhep.SetValue(NhanSuThamSo.ToText(rows.Sum(r => CoreCols.GetDouble("CongPhep", r))), "Trừ vào tồn phép");
            cardKhongLuong.SetValue(NhanSuThamSo.ToText(rows.Sum(r => CoreCols.GetDouble("CongKL", r))), "Ốm BHXH: " + NhanSuThamSo.ToText(rows.Sum(r => CoreCols.GetDouble("CongOm", r))));
        }

        /// <summary>
        /// Sunday gets its own name; other days use the number (int)thu + 1, so Monday (1) becomes
        /// "Thứ 2" and Saturday (6) "Thứ 7".
        /// </summary>
        private static string TenThu(DayOfWeek thu)
        {
            return thu == DayOfWeek.Sunday ? "Chủ nhật" : "Thứ " + ((int)thu + 1).ToString();
        }

        /// <summary>
        /// Spreads the cards evenly with a 10-pixel gap between them, never below 120 pixels. For 5
        /// cards in 1280 pixels: (1280 − 40) / 5 = 248.
        /// </summary>
        private void flpThe_Resize(object sender, EventArgs e)
        {
            List<Control> cards = flpThe.Controls.Cast<Control>().ToList();
            if (cards.Count == 0)
            {
                return;
            }

            int width = Math.Max(120, (flpThe.ClientSize.Width - (10 * (cards.Count - 1))) / cards.Count);
            foreach (Control control in cards)
            {
                control.Width = width;
            }
        }

        // --------------------------------------------------------- ô ngày: ngày tương ứng

        private DateTime? NgayCuaO(string tenCot)
        {
            // NgayCuaCot yields 0 for a column that isn't a day column; days past the month's
            // length also give null, so hidden day columns are treated like other columns.
            int ngay = ChamCongService.NgayCuaCot(tenCot);
            if (ngay == 0 || ngay > DateTime.DaysInMonth(nam, thang))
            {
                return null;
            }

            return new DateTime(nam, thang, ngay);
        }

        /// <summary>
        /// Asks the service whether the date lies within the row's start and leaving dates; either
        /// date may be missing.
        /// </summary>
        private bool OTrongThoiGianLam(DataRow row, DateTime ngay)
        {
            return ChamCongService.TrongThoiGianLam(ngay,
                NhanSuRepository.NgayGiaTri(row, "NgayVaoLam"),
                NhanSuRepository.NgayGiaTri(row, "NgayNghiViec"));
        }

        /// <summary>
        /// Paints day cells. Background priority: outside the working period, then the color of the
        /// leading symbol, then weekly rest day, then holiday. The leading symbol is the entry with
        /// the largest share; on a tie, OrderByDescending keeps list order, so the earlier entry
        /// wins.
        /// </summary>
        private void GCong_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || bangCong == null)
            {
                return;
            }

            DateTime? ngay = NgayCuaO(gCong.Columns[e.ColumnIndex].Name);
            if (ngay == null)
            {
                return;
            }

            DataRow row = gCong.GetDataRow(e.RowIndex);
            if (row == null)
            {
                return;
            }

            List<DongCong> dong = CongCua(row)[ngay.Value.Day];
            string chu = dong.OrderByDescending(x => x.SoNgay).Select(x => x.KyHieu).FirstOrDefault() ?? "";

            if (!OTrongThoiGianLam(row, ngay.Value))
            {
                e.CellStyle.BackColor = MauNgoaiThoiGian;
            }
            else if (chu.Length > 0 && mauKyHieu.TryGetValue(chu, out Color mau))
            {
                e.CellStyle.BackColor = mau;
            }
            else if (ngay.Value.DayOfWeek == ngayNghi)
            {
                e.CellStyle.BackColor = MauNgayNghi;
            }
            else if (ngayLe.Contains(ngay.Value))
            {
                e.CellStyle.BackColor = MauNgayLe;
            }

            // Red text flags an unknown symbol or entries totalling more than one day, with 0.0001
            // allowed for rounding; blue text marks a day split across several entries or a single
            // partial entry, e.g. X:0.75.
            if (dong.Any(x => !danhMuc.ContainsKey(x.KyHieu ?? "")) || ChamCongService.TongNgay(dong) > 1.0001)
            {
                e.CellStyle.ForeColor = Color.FromArgb(220, 38, 38);
            }
            else if (dong.Count > 1 || (dong.Count == 1 && dong[0].SoNgay < 0.9999))
            {
                e.CellStyle.ForeColor = Color.FromArgb(30, 64, 175);
            }

            // Text longer than two characters uses the 8.25-point font, and longer than four the
            // 7-point one; up to two characters keep the grid font.
            int soKyTu = Convert.ToString(e.Value ?? "").Length;
            if (soKyTu > 2)
            {
                e.CellStyle.Font = soKyTu > 4 ? FontOChuNho : FontOChuVua;
            }
        }

        /// <summary>
        /// Returns the cached entries for the row's MaNV, building them from the row's own cells
        /// with TuCacO on first use. Rows with the same code, compared case-insensitively, share
        /// one entry set.
        /// </summary>
        private CongThang CongCua(DataRow row)
        {
            string maNV = CoreCols.GetString("MaNV", row);
            if (!congTheoNV.TryGetValue(maNV, out CongThang cong))
            {
                cong = ChamCongService.TuCacO(row, nam, thang, gioCongNgay);
                congTheoNV[maNV] = cong;
            }

            return cong;
        }

        private void GCong_CellToolTipTextNeeded(object sender, DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // A tooltip already supplied by another handler is left alone; empty days get none.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || bangCong == null || !string.IsNullOrEmpty(e.ToolTipText))
            {
                return;
            }

            DateTime? ngay = NgayCuaO(gCong.Columns[e.ColumnIndex].Name);
            DataRow row = ngay == null ? null : gCong.GetDataRow(e.RowIndex);
            if (row == null)
            {
                return;
            }

            List<DongCong> dong = CongCua(row)[ngay.Value.Day];
            if (dong.Count > 0)
            {
                e.ToolTipText = ngay.Value.ToString("dd/MM/yyyy") + Environment.NewLine
                              + ChamCongService.DienGiai(dong, danhMuc);
            }
        }

        // -------------------------------------------------------------- nhập tay vào lưới

        private void GCong_BeforeEdit(object sender, FlatEditEventArgs e)
        {
            // Blocks editing a day cell when the period is not open or the day is outside the
            // employee's working period. Other columns, such as GhiChu, are not restricted here.
            DateTime? ngay = NgayCuaO(e.ColName);
            if (ngay == null)
            {
                return;
            }

            DataRow row = gCong.GetDataRow(e.Row);
            if (row == null || trangThaiKy != 0 || !OTrongThoiGianLam(row, ngay.Value))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Turns the typed text into entries for that day. Text equal to the current summary only
        /// has its formatting restored and is not counted as a change. Unparseable text restores
        /// the previous value and shows the parser's message. Only a successful parse changes the
        /// working copy.
        /// </summary>
        private void GCong_AfterEdit(object sender, FlatEditEventArgs e)
        {
            DataRow row = gCong.GetDataRow(e.Row);
            if (row == null)
            {
                return;
            }

            DateTime? ngay = NgayCuaO(e.ColName);
            if (ngay != null)
            {
                CongThang cong = CongCua(row);
                int ngayThang = ngay.Value.Day;
                string tomTatCu = ChamCongService.TomTat(cong[ngayThang]);
                // Input is trimmed and upper-cased first, so "p/kl" and "P/KL " are read the same
                // way.
                string soan = CoreCols.GetString(e.ColName, row).Trim().ToUpperInvariant();

                if (string.Equals(soan, tomTatCu, StringComparison.OrdinalIgnoreCase))
                {
                    ChamCongService.GhiVaoDong(row, cong, danhMuc);
                    return;
                }

                List<DongCong> moi = ChamCongService.DocChuoi(soan, gioCongNgay, out string loiDoc);
                if (moi == null)
                {
                    ChamCongService.GhiVaoDong(row, cong, danhMuc);
                    Msg.Warning(loiDoc + Environment.NewLine
                        + "Gõ VD: X, P/KL (chia đều), X:0.75/KL:0.25, X:6h/KL:2h; hoặc F3 để sửa chi tiết.");
                    return;
                }

                ChamCongService.DatNgay(cong, ngayThang, moi);
                ChamCongService.GhiVaoDong(row, cong, danhMuc);
            }

            // Reached for non-day columns too, so editing GhiChu also marks the sheet as changed.
            DanhDauThayDoi();
        }

        private void GCong_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            if (NgayCuaO(gCong.Columns[e.ColumnIndex].Name) == null)
            {
                return;
            }

            // Any text being typed is discarded before the dialog opens, so the dialog starts from
            // the stored entries rather than a half-typed value.
            if (gCong.IsCurrentCellInEditMode)
            {
                gCong.CancelEdit();
                gCong.EndEdit();
            }

            MoChiTietNgay(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>
        /// Opens the day-detail dialog for one cell. The dialog is read-only when the period isn't
        /// open or the date is outside employment, and its result is then ignored; otherwise the
        /// day's entries are replaced with KetQua only when the dialog returns OK.
        /// </summary>
        private void MoChiTietNgay(int rowIndex, int colIndex)
        {
            if (bangCong == null || rowIndex < 0 || colIndex < 0)
            {
                return;
            }

            DateTime? ngay = NgayCuaO(gCong.Columns[colIndex].Name);
            DataRow row = gCong.GetDataRow(rowIndex);
            if (ngay == null || row == null)
            {
                Msg.Warning("Chọn một ô ngày trên bảng công.");
                return;
            }

            CongThang cong = CongCua(row);
            int ngayThang = ngay.Value.Day;
            bool chiXem = trangThaiKy != 0 || !OTrongThoiGianLam(row, ngay.Value);
            using (S13F_ChiTietCongNgay frm = new S13F_ChiTietCongNgay(ngay.Value, CoreCols.GetString("MaNV", row) + " - " + CoreCols.GetString("TenNV", row), cong[ngayThang], danhMuc, gioCongNgay, chiXem))
            {
                if (frm.ShowDialog(this) != DialogResult.OK || chiXem)
                {
                    return;
                }

                // The dialog result is stored before the using block disposes the form.
                cong.Dat(ngayThang, frm.KetQua);
            }

            ChamCongService.GhiVaoDong(row, cong, danhMuc);
            DanhDauThayDoi();
        }

        private void btnChiTiet_Click(object sender, EventArgs e)
        {
            if (gCong.CurrentCell == null)
            {
                Msg.Warning("Chọn một ô ngày trên bảng công.");
                return;
            }

            // A pending cell edit is ended first so the dialog reads the entries after that edit.
            gCong.FinishEditing(true);
            MoChiTietNgay(gCong.CurrentCell.RowIndex, gCong.CurrentCell.ColumnIndex);
        }

        private void GCong_KeyDown(object sender, KeyEventArgs e)
        {
            // F3: mở bảng chi tiết ngày
            if (e.KeyCode == Keys.F3 && gCong.CurrentCell != null && !gCong.IsCurrentCellInEditMode)
            {
                e.Handled = true;
                MoChiTietNgay(gCong.CurrentCell.RowIndex, gCong.CurrentCell.ColumnIndex);
                return;
            }

            // Delete clears only when the period is open and no cell is being edited; in any other
            // case the key is left to the grid.
            if (e.KeyCode != Keys.Delete || trangThaiKy != 0 || gCong.CurrentCell == null || gCong.IsCurrentCellInEditMode)
            {
                return;
            }

            // xóa công nhiều ô cùng lúc
            bool coDoi = false;
            // Every selected day cell within the working period that has entries is cleared; other
            // selected cells are skipped. e.Handled is set only when something was cleared.
            foreach (DataGridViewCell cell in gCong.SelectedCells)
            {
                DateTime? ngay = NgayCuaO(gCong.Columns[cell.ColumnIndex].Name);
                DataRow row = gCong.GetDataRow(cell.RowIndex);
                if (ngay == null || row == null || !OTrongThoiGianLam(row, ngay.Value))
                {
                    continue;
                }

                CongThang cong = CongCua(row);
                if (cong[ngay.Value.Day].Count > 0)
                {
                    cong.Dat(ngay.Value.Day, null);
                    ChamCongService.GhiVaoDong(row, cong, danhMuc);
                    coDoi = true;
                }
            }

            if (coDoi)
            {
                e.Handled = true;
                DanhDauThayDoi();
            }
        }

        /// <summary>
        /// Common end step for every change path: flag unsaved work, repaint so colors follow the
        /// new entries, and refresh the cards.
        /// </summary>
        private void DanhDauThayDoi()
        {
            coThayDoi = true;
            gCong.Invalidate();
            CapNhatThongKe();
        }

        // ---------------------------------------------------------- nút thao tác

        private void btnNap_Click(object sender, EventArgs e)
        {
            NapDuLieu(true);
        }

        private void btnFill_Click(object sender, EventArgs e)
        {
            if (bangCong == null || bangCong.Rows.Count == 0)
            {
                return;
            }

            // The three buttons map to Yes = fill blank cells only, No = refill everything (hand
            // edits are lost), Cancel = stop.
            DialogResult cachDien = Msg.Ask(
                "Điền công theo lịch tháng " + thang + "/" + nam + ": ngày làm việc = X, ngày lễ = L, ngày nghỉ tuần để trống, sau đó phủ các đơn nghỉ đã duyệt.\r\n\r\n"
                + "Chỉ điền ô trống, hay điền lại toàn bộ (mất công đã sửa tay)?",
                "Điền công chuẩn",
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, new[] { "Chỉ ô trống", "Điền lại toàn bộ", "Hủy" });
            if (cachDien == DialogResult.Cancel)
            {
                return;
            }

            bool dienLai = cachDien == DialogResult.No;
            // Fill runs for every row first and approved leave is applied afterwards, so leave
            // takes precedence over the standard X/L pattern; rows are rewritten only once all
            // changes are in.
            foreach (DataRow row in bangCong.Rows)
            {
                ChamCongService.Fill(CongCua(row), NhanSuRepository.NgayGiaTri(row, "NgayVaoLam"), NhanSuRepository.NgayGiaTri(row, "NgayNghiViec"), ngayNghi, ngayLe, dienLai);
            }

            int apDon = ApDonDaDuyet();

            foreach (DataRow row in bangCong.Rows)
            {
                ChamCongService.GhiVaoDong(row, CongCua(row), danhMuc);
            }

            // The sheet is marked changed even when the fill altered nothing.
            DanhDauThayDoi();
            Msg.Info("Đã điền công cho " + bangCong.Rows.Count + " nhân viên"
                + (apDon > 0 ? ", phủ " + apDon + " ô theo đơn nghỉ" : "") + ". Bấm Lưu để ghi bảng công.");
        }

        /// <summary>
        /// Applies approved leave requests for the month to the loaded rows and returns the total
        /// reported by ApDon. Requests for employees not in the table, for example outside the
        /// department filter, are skipped. ToDictionary throws if two rows share a MaNV
        /// case-insensitively.
        /// </summary>
        private int ApDonDaDuyet()
        {
            List<DonNghiApDung> dons = ChamCongRepository.DonDaDuyetTrongThang(nam, thang);
            Dictionary<string, DataRow> theoMa = bangCong.Rows.Cast<DataRow>()
                .ToDictionary(r => CoreCols.GetString("MaNV", r), r => r, StringComparer.OrdinalIgnoreCase);

            int coNgay = 0;
            foreach (DonNghiApDung don in dons)
            {
                if (!theoMa.TryGetValue(don.MaNV ?? "", out DataRow row))
                {
                    continue;
                }

                coNgay += ChamCongService.ApDon(CongCua(row), NhanSuRepository.NgayGiaTri(row, "NgayVaoLam"), NhanSuRepository.NgayGiaTri(row, "NgayNghiViec"), ngayNghi, ngayLe, don);
            }

            return coNgay;
        }

        private void btnApDon_Click(object sender, EventArgs e)
        {
            if (bangCong == null)
            {
                return;
            }

            int coNgay = ApDonDaDuyet();
            // Rows are rewritten even when nothing was applied, but the sheet is marked changed
            // only when at least one cell was affected.
            foreach (DataRow row in bangCong.Rows)
            {
                ChamCongService.GhiVaoDong(row, CongCua(row), danhMuc);
            }

            if (coNgay > 0)
            {
                DanhDauThayDoi();
            }

            Msg.Info(coNgay > 0
                ? "Đã ghi " + coNgay + " ô theo đơn nghỉ đã duyệt. Bấm Lưu để ghi bảng công."
                : "Bảng công đã khớp với đơn nghỉ đã duyệt.");
        }

        // --------------------------------------------------------------------- lưu

        public override void OnSaveData()
        {
            // Save path: end the pending edit, check the standard days, validate every day of
            // every row, then write in one transaction. Any check that fails returns before the
            // database is touched.
            if (bangCong == null)
            {
                return;
            }

            gCong.FinishEditing(true);
            if (txtCongChuan.NumValue <= 0 || txtCongChuan.NumValue > 31)
            {
                Msg.Warning("Công chuẩn phải từ 1 đến 31.");
                return;
            }

            List<string> loiNgay = new List<string>();
            // Each row is also rewritten from its entries here, so the cells saved with the table
            // match the working copy.
            foreach (DataRow row in bangCong.Rows)
            {
                CongThang cong = CongCua(row);
                for (int ngay = 1; ngay <= DateTime.DaysInMonth(nam, thang); ngay++)
                {
                    string loi = ChamCongService.KiemTraNgay(cong[ngay], danhMuc);
                    if (loi.Length > 0)
                    {
                        loiNgay.Add(CoreCols.GetString("MaNV", row) + " ngày " + ngay + ": " + loi.Replace(Environment.NewLine, " "));
                    }
                }

                ChamCongService.GhiVaoDong(row, cong, danhMuc);
            }

            if (loiNgay.Count > 0)
            {
                // At most 10 problems are listed, followed by "..." when there are more.
                Msg.Warning("Bảng công có ô chưa hợp lệ:\r\n" + string.Join("\r\n", loiNgay.Take(10)) + (loiNgay.Count > 10 ? "\r\n..." : ""));
                return;
            }

            try
            {
                // Values are copied into locals before the transaction lambda, which reads them
                // rather than the form fields.
                double congChuan = txtCongChuan.NumValue;
                Dictionary<string, CongThang> congLuu = congTheoNV;
                Db.ExecTran(db => ChamCongRepository.SaveBangCong(db, nam, thang, congChuan, bangCong, congLuu, CurrentUser.User));
                coThayDoi = false;
                Msg.SaveOk();
                // The reload rebuilds the table and the cache from the database, so the grid shows
                // what was actually stored.
                NapDuLieu(false);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.SaveError(ex);
            }
        }

        // --------------------------------------------------------------------- khóa kỳ

        private void btnKhoa_Click(object sender, EventArgs e)
        {
            // Status 2 can't be changed here; the button is already disabled in that state.
            if (trangThaiKy == 2)
            {
                return;
            }

            // An open period is locked (status 1); any other status is reopened to 0. Locking is
            // refused while there are unsaved changes, so the locked data matches what was saved.
            bool chotCong = trangThaiKy == 0;
            if (chotCong && coThayDoi)
            {
                Msg.Warning("Lưu bảng công trước khi khóa kỳ.");
                return;
            }

            string cau = chotCong
                ? "Khóa công tháng " + thang + "/" + nam + "? Sau khi khóa không sửa bảng công và không duyệt / hủy duyệt đơn nghỉ của tháng."
                : "Mở khóa công tháng " + thang + "/" + nam + " để sửa lại?";
            if (Msg.Question(cau) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                // The current standard-day value is sent with the status change, and the reload
                // then applies the new status to the controls.
                ChamCongRepository.DatTrangThaiKy(nam, thang, chotCong ? 1 : 0, txtCongChuan.NumValue, CurrentUser.User);
                NapDuLieu(false);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Warning(ex.Message);
            }
        }

        private void btnExcel_Click(object sender, EventArgs e)
        {
            // Exports the grid to an Excel workbook.
            ExportUtils.ExportXlsx(gCong);
        }
    }
}

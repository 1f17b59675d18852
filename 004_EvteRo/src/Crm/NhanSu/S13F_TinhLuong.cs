/*
 * Shows and maintains a monthly payroll sheet, one period at a time. Nap turns the month and year
 * boxes into the thang/nam fields, then loads the period status and the payroll table. It binds
 * the table to the main grid, refreshes the status controls and the totals line, and rebuilds the
 * payslip panel for the selected row. Editing is allowed on the other-deduction and note columns;
 * an edit recomputes take-home pay in place and sets the dirty flag, which blocks recalculating
 * and finalizing until OnSaveData writes the deductions back. Calculating, finalizing and saving
 * all finish by reloading through Nap, and paying out needs period status 2.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.ImportExport;
using PrineVo.Controls;
using static PrineVo.Views;
using FontAwesome.Sharp;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_TinhLuong", "S13F_TinhLuong")]
    public class S13F_TinhLuong : SydaraForm
    {
        /// <summary>
        /// Class-wide logger for load failures and for the payslip detail warnings.
        /// </summary>
        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Period currently shown. DocKy changes these only after the month and year pass
        /// validation, and callers put the old values back when a later step is cancelled or fails.
        /// </summary>
        int nam, thang;
        /// <summary>
        /// Checked against 2 throughout: 2 locks calculation and editing and is the only state that
        /// allows paying out.
        /// </summary>
        int trangThaiKy;   // 0 mở, 1 đã khóa công, 2 đã chốt lương
        DataTable bang;    // bảng lương + cột khấu trừ khác, một dòng / NV

        /// <summary>
        /// Set by any grid edit and cleared after a successful save, calculation or reload. It
        /// guards closing, reloading, calculating and finalizing.
        /// </summary>
        bool coThayDoi;    // đã sửa khấu trừ khác chưa lưu
        /// <summary>
        /// Created on first use in GLuong_CellFormatting and disposed with the form, so one Font
        /// serves every take-home cell.
        /// </summary>
        Font fontDam;      // dùng để vẽ cột Thực lĩnh

        /// <summary>
        /// Columns the grid subtotals, and the same amounts the totals line sums in CapNhatThongKe.
        /// </summary>
        static readonly string[] CotTong = { "LuongTheoCong", "TongPhuCap", "TongBH", "ThueTNCN", "KhauTruCoDinh", "KhauTruKhac", "ThucLinh", "TongBH_CT" };

        Panel pnlNen;
        Panel pnlLoc;
        CustomFlowLayoutPanel flpLoc;
        SydaraNumber txtThang;
        SydaraNumber txtNam;
        NormalButton btnNap;
        NormalButton btnTinh;
        NormalButton btnChot;
        NormalButton btnChiLuong;
        NormalButton btnExcel;
        Label lblTrangThaiKy;
        Label lblThongKe;
        Label lblChuThich;
        FlatGrid gLuong;
        SydaraFieldGrid fgrPhieu;
        Label lblPhieuNV;
        FlatGrid gPhieu;
        IContainer components = null;

        /// <summary>
        /// The handlers are attached after InitializeComponent because they use controls it
        /// creates. A selection change rebuilds the payslip, and an edit recalculates the row.
        /// </summary>
        public S13F_TinhLuong()
        {
            InitializeComponent();

            Load += S13F_TinhLuong_Load;

            gLuong.AfterEdit += GLuong_AfterEdit;
            gLuong.SelectionChanged += (s, e) => HienPhieu();
            gLuong.CellFormatting += GLuong_CellFormatting;

            // The prompt appears only when the user closes the form with unsaved deductions.
            // Closes from the system or the application pass without asking.
            FormClosing += (s, e) =>
            {
                if (coThayDoi && e.CloseReason == CloseReason.UserClosing &&
                    Msg.Question("Khấu trừ khác chưa lưu. Đóng và bỏ thay đổi?") != DialogResult.Yes)
                    e.Cancel = true;
            };

            Disposed += (s, e) => { fontDam?.Dispose(); };
        }

        #region Load / dữ liệu

        /// <summary>
        /// The designer is skipped, because the repositories would be called at design time.
        /// </summary>
        void S13F_TinhLuong_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            // The default is the previous month: opened in January, the form loads December of the
            // year before.
            var ky = DateTime.Today.AddMonths(-1);  // mặc định tính lương tháng trước
            txtThang.NumValue = ky.Month;
            txtNam.NumValue = ky.Year;

            // No prompt is needed on first load, because nothing has been edited yet.
            Nap(hoi: false);
        }

        /// <summary>
        /// Accepts month 1–12 and year 2000–2100, and copies both into the fields only when both
        /// pass. For example, month 13 shows a warning and leaves thang/nam as they were.
        /// </summary>
        bool DocKy()
        {
            int t = (int)txtThang.NumValue, n = (int)txtNam.NumValue;
            if (t < 1 || t > 12 || n < 2000 || n > 2100)
            {
                Msg.Warning("Tháng / năm không hợp lệ.");
                return false;
            }
            thang = t; nam = n; return true;
        }

        /// <summary>
        /// hoi decides whether unsaved deductions trigger a confirmation. Internal reloads after a
        /// save or calculation pass false because the changes are already stored.
        /// </summary>
        void Nap(bool hoi)
        {
            if (hoi && coThayDoi && Msg.Question("Khấu trừ khác chưa lưu. Nạp lại và bỏ thay đổi?") != DialogResult.Yes)
                return;

            // The old period and status are kept so that a failed load leaves the form describing
            // the data it still shows.
            int thangCu = thang, namCu = nam, trangThaiCu = trangThaiKy;
            if (!DocKy())
                return;

            Cursor = Cursors.WaitCursor;
            try
            {
                // The status is read before the table so that CapNhatTrangThai, which runs after
                // binding, sees both for the same period.
                trangThaiKy = ChamCongRepository.TrangThaiKy(null, nam, thang);
                bang = LuongRepository.LoadBangLuong(nam, thang);

                GanLuoi();
                // The freshly loaded table matches the database, so the dirty flag is cleared
                // before the status and totals are drawn.
                coThayDoi = false;
                CapNhatTrangThai();
                HienPhieu();
            }
            catch (Exception ex)
            {
                log.Error("Load bang luong {0}/{1}: {2}", thang, nam, ex.Message);
                thang = thangCu; nam = namCu; trangThaiKy = trangThaiCu;
                Msg.Error("Không nạp được bảng lương: " + ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Redraw stays off while columns are reconfigured, and the finally block turns it back on
        /// even if a column call throws.
        /// </summary>
        void GanLuoi()
        {
            gLuong.Redraw = false;
            try
            {
                gLuong.DataSource = bang;

                gLuong.SetFormatGrid("");

                // Helper columns stay in the table for calculations and the payslip but are hidden
                // in the grid.
                string[] anCot = { "PhuCapMienThue", "BHXH_CT", "BHYT_CT", "BHTN_CT", "KhauTruThue10", "NguoiTinh", "NgayTinh", "LuongDongBH" };
                foreach (var c in anCot) gLuong.Column(c).Visible(false);

                // Each entry holds a column name, a header caption with an optional line break, a
                // width, and a number format (null means the column keeps its default format).
                var cot = new[]
                {
                    new object[] { "MaNV", "Mã NV", 90, (string)null },
                    new object[] { "TenNV", "Họ tên", 160, (string)null },
                    new object[] { "TenBoPhan", "Bộ phận", 110, (string)null },
                    new object[] { "LuongCoBan", "Lương\ncơ bản", 120, "#,##0" },
                    new object[] { "CongChuan", "Công\nchuẩn", 64, "#,##0.#" },
                    new object[] { "CongHuongLuong", "Công\nhưởng", 70, "#,##0.#" },
                    new object[] { "LuongTheoCong", "Lương\ntheo công", 120, "#,##0" },
                    new object[] { "TongPhuCap", "Phụ cấp", 110, "#,##0" },
                    new object[] { "ThuNhapChiuThue", "TN\nchịu thuế", 120, "#,##0" },
                    new object[] { "BHXH", "BHXH", 105, "#,##0" },
                    new object[] { "BHYT", "BHYT", 95, "#,##0" },
                    new object[] { "BHTN", "BHTN", 95, "#,##0" },
                    new object[] { "TongBH", "Tổng BH\nNLĐ", 110, "#,##0" },
                    new object[] { "GiamTruBanThan", "Giảm trừ\nbản thân", 115, "#,##0" },
                    new object[] { "SoNguoiPhuThuoc", "NPT", 45, "#,##0" },
                    new object[] { "GiamTruPhuThuoc", "Giảm trừ\nNPT", 115, "#,##0" },
                    new object[] { "ThuNhapTinhThue", "TN\ntính thuế", 120, "#,##0" },
                    new object[] { "ThueTNCN", "Thuế\nTNCN", 110, "#,##0" },
                    new object[] { "KhauTruCoDinh", "Khấu trừ\ncố định", 110, "#,##0" },
                    new object[] { "KhauTruKhac", "Khấu trừ\nkhác", 110, "#,##0" },
                    new object[] { "ThucLinh", "Thực lĩnh", 125, "#,##0" },
                    new object[] { "TongBH_CT", "BH công ty\nđóng", 115, "#,##0" },
                    new object[] { "GhiChu", "Ghi chú", 160, (string)null }
                };

                // Move(i++) puts the columns in the same order as the array, so MaNV and TenNV
                // become the first two and are the ones frozen below.
                int i = 0;
                foreach (var c in cot)
                {
                    var col = (string)c[0];
                    // Only KhauTruKhac and GhiChu are marked editable here. CapNhatTrangThai can
                    // still turn off all editing for a finalized period.
                    var ch = gLuong.Column(col).Caption((string)c[1]).Width((int)c[2])
                                  .AllowEdit(col == "KhauTruKhac" || col == "GhiChu").Move(i++);
                    if (c[3] != null) ch.Format((string)c[3]);

                    // Header wrapping is switched on only for columns that exist in the bound
                    // table, so the two-line captions can break at the newline.
                    if (gLuong.Columns.Contains(col))
                        gLuong.Columns[col].HeaderCell.Style.WrapMode = DataGridViewTriState.True;
                }
                // The header height is at least 46 pixels so two-line captions fit; a taller
                // existing header is kept.
                gLuong.ColumnHeadersHeight = Math.Max(gLuong.ColumnHeadersHeight, 46);

                gLuong.WithSubTotalCols(CotTong);
                gLuong.FixedCols = 2;
                gLuong.ApplyFixedCols();
            }
            finally
            {
                gLuong.Redraw = true;
            }
        }

        void CapNhatTrangThai()
        {
            // Kỳ đã chốt: không tính/lưu nữa (mở chốt trước nếu cần)
            bool daChot = trangThaiKy == 2;

            // When finalized (status 2), grid editing, calculation and the btnF4Enabled action are
            // all switched off, and paying out is switched on.
            gLuong.AllowEditing = !daChot;
            btnTinh.Enabled = !daChot;
            btnF4Enabled = !daChot;

            // The same button finalizes or reopens depending on the status; btnChot_Click reads
            // the status again to pick the action.
            btnChot.Text = daChot ? "Mở chốt" : "Chốt lương";
            btnChiLuong.Enabled = daChot;

            lblTrangThaiKy.Text = ChamCongRepository.TenTrangThaiKy(trangThaiKy);
            // The badge has one color pair for status 2, another for status 1, and a third for any
            // other value.
            lblTrangThaiKy.BackColor = daChot ? Color.FromArgb(254, 226, 226)
                                               : trangThaiKy == 1 ? Color.FromArgb(254, 243, 199)
                                                                   : Color.FromArgb(220, 252, 231);
            lblTrangThaiKy.ForeColor = daChot ? Color.FromArgb(153, 27, 27)
                                               : trangThaiKy == 1 ? Color.FromArgb(146, 64, 14)
                                                                   : Color.FromArgb(22, 101, 52);

            // The title pads the month to two digits, for example "Tính lương tháng 03/2024".
            Text = "Tính lương tháng " + thang.ToString("00") + "/" + nam;

            Invalidate();
            CapNhatThongKe();
        }

        /// <summary>
        /// Builds the one-line summary from the table currently in memory, so unsaved edits show up
        /// in the totals at once.
        /// </summary>
        void CapNhatThongKe()
        {
            if (bang == null)
                return;

            var rows = bang.Rows.Cast<DataRow>().ToList();
            // An empty table means the period has not been calculated, so a hint is shown instead
            // of zero totals.
            if (rows.Count == 0)
            {
                lblThongKe.Text = "Kỳ " + thang + "/" + nam + " chưa tính lương. Lưu và khóa bảng công rồi bấm Tính lương.";
                return;
            }

            // Local helper that sums one column over all rows through CoreCols.GetDouble.
            double tien(string cot) { return rows.Sum(r => CoreCols.GetDouble(cot, r)); }
            // This is the latest calculation time among rows that have one. With no such rows,
            // DefaultIfEmpty yields DateTime.MinValue, and the "calculated at" part is left out.
            var moiNhat = rows.Where(r => r["NgayTinh"] != DBNull.Value).Select(r => Convert.ToDateTime(r["NgayTinh"])).DefaultIfEmpty().Max();

            lblThongKe.Text = string.Format(
                "{0} nhân viên · Quỹ lương theo công {1} · Phụ cấp {2} · BH NLĐ {3} · BH công ty {4} · Thuế TNCN {5} · Thực lĩnh {6}{7}{8}",
                rows.Count,
                Tien(tien("LuongTheoCong")), Tien(tien("TongPhuCap")), Tien(tien("TongBH")),
                Tien(tien("TongBH_CT")), Tien(tien("ThueTNCN")), Tien(tien("ThucLinh")),
                moiNhat > DateTime.MinValue ? " · Tính lúc " + moiNhat.ToString("dd/MM/yyyy HH:mm") : "",
                coThayDoi ? " · (chưa lưu)" : "");
        }

        /// <summary>
        /// Rounds to whole units and groups digits by the current culture. For example, 1234567.6
        /// becomes "1,234,568" where the group separator is a comma.
        /// </summary>
        static string Tien(double v) { return v.ToString("#,##0"); }

        // Thực lĩnh in đậm xanh; ô khấu trừ khác / ghi chú nền vàng nhạt để biết chỗ có thể sửa
        void GLuong_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Header cells and row-header cells have negative indexes and keep their default
            // style.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;

            var col = gLuong.Columns[e.ColumnIndex].Name;

            if (col == "ThucLinh")
            {
                // The bold font is derived from the grid font once and reused for every later
                // cell.
                if (fontDam == null)
                    fontDam = new Font(gLuong.Font, FontStyle.Bold);
                e.CellStyle.Font = fontDam;
                e.CellStyle.ForeColor = Color.FromArgb(21, 128, 61);
            }
            else if ((col == "KhauTruKhac" || col == "GhiChu") && trangThaiKy != 2)
            {
                e.CellStyle.BackColor = Color.FromArgb(255, 251, 235);
            }
        }

        // Sửa khấu trừ khác -> tự tính lại thực lĩnh và thống kê
        void GLuong_AfterEdit(object sender, FlatEditEventArgs e)
        {
            // The edited grid row is mapped back to its DataRow; if there is none, nothing
            // changes.
            var r = gLuong.GetDataRow(e.Row);
            if (r == null)
                return;

            if (e.ColName == "KhauTruKhac")
            {
                // A negative deduction is reset to 0 before take-home pay is recomputed.
                if (CoreCols.GetDouble("KhauTruKhac", r) < 0)
                    r["KhauTruKhac"] = 0d;

                // Take-home pay is recomputed from the row's six stored amounts, so the grid, the
                // totals and the payslip agree before saving.
                r["ThucLinh"] = TinhLuongService.ThucLinh(
                    CoreCols.GetDouble("LuongTheoCong", r), CoreCols.GetDouble("TongPhuCap", r), CoreCols.GetDouble("TongBH", r),
                    CoreCols.GetDouble("ThueTNCN", r), CoreCols.GetDouble("KhauTruCoDinh", r), CoreCols.GetDouble("KhauTruKhac", r));
            }

            // Edits to GhiChu also set the dirty flag, although they do not change any amount.
            coThayDoi = true;
            gLuong.Invalidate();
            CapNhatThongKe();
            HienPhieu();
        }

        /// <summary>
        /// Rebuilds the payslip table from the current grid row. If no row is selected, it binds an
        /// empty two-column table and shows a prompt.
        /// </summary>
        void HienPhieu()
        {
            DataRow r = null;
            if (gLuong.CurrentCell != null && gLuong.CurrentCell.RowIndex >= 0)
                r = gLuong.GetDataRow(gLuong.CurrentCell.RowIndex);

            // Amounts are stored as already-formatted strings, so some lines can carry text such
            // as the day ratio or the flat-rate tax note.
            var t = new DataTable();
            t.Columns.Add("Khoan", typeof(string));
            t.Columns.Add("SoTien", typeof(string));

            if (r == null)
            {
                lblPhieuNV.Text = "Chọn một nhân viên trong bảng lương";
                gPhieu.DataSource = t;
                return;
            }

            lblPhieuNV.Text = CoreCols.GetString("MaNV", r) + " · " + CoreCols.GetString("TenNV", r) + Environment.NewLine +
                              "Tháng " + thang.ToString("00") + "/" + nam;

            Action<string, double> dong = (ten, v) => t.Rows.Add(ten, v.ToString("#,##0"));
            Action<string, string> dongText = (ten, v) => t.Rows.Add(ten, v);

            dong("Lương cơ bản", CoreCols.GetDouble("LuongCoBan", r));
            dongText("Công hưởng lương / chuẩn", NhanSuThamSo.ToText(CoreCols.GetDouble("CongHuongLuong", r)) + " / " + NhanSuThamSo.ToText(CoreCols.GetDouble("CongChuan", r)));
            dong("Lương theo công", CoreCols.GetDouble("LuongTheoCong", r));

            // The per-item breakdown comes from the repository on each selection. If the load
            // fails, it is logged and the payslip simply has no item lines.
            DataTable ct = null;
            try { ct = LuongRepository.LoadChiTiet(nam, thang, CoreCols.GetString("MaNV", r)); }
            catch (Exception ex) { log.Warn("Load chi tiet luong: {0}", ex.Message); }

            // Detail rows whose Loai is "PC" are listed under income. Items with ChiuThue false
            // get a tax-exempt note.
            if (ct != null)
                foreach (var k in ct.Rows.Cast<DataRow>().Where(k => CoreCols.GetString("Loai", k) == "PC"))
                    dong("  + " + CoreCols.GetString("TenKhoan", k) + (CoreCols.GetBool("ChiuThue", k) ? "" : " (miễn thuế)"), CoreCols.GetDouble("SoTien", k));

            // Gross income is shown as pay by attendance plus total allowances taken from the row,
            // not summed from the item lines.
            dong("Tổng thu nhập", CoreCols.GetDouble("LuongTheoCong", r) + CoreCols.GetDouble("TongPhuCap", r));
            dong("  − BHXH", CoreCols.GetDouble("BHXH", r));
            dong("  − BHYT", CoreCols.GetDouble("BHYT", r));
            dong("  − BHTN", CoreCols.GetDouble("BHTN", r));

            // With KhauTruThue10 set, the personal and dependent allowance lines are replaced by a
            // single flat 10% note.
            if (CoreCols.GetBool("KhauTruThue10", r))
                dongText("Thuế", "Khấu trừ 10%");
            else
            {
                dong("Giảm trừ bản thân", CoreCols.GetDouble("GiamTruBanThan", r));
                dong("Giảm trừ NPT (" + CoreCols.GetInt("SoNguoiPhuThuoc", r, 0) + ")", CoreCols.GetDouble("GiamTruPhuThuoc", r));
            }

            dong("Thu nhập tính thuế", CoreCols.GetDouble("ThuNhapTinhThue", r));
            dong("  − Thuế TNCN", CoreCols.GetDouble("ThueTNCN", r));

            // Detail rows whose Loai is "KT" are listed one by one before the manual deduction.
            if (ct != null)
                foreach (var k in ct.Rows.Cast<DataRow>().Where(k => CoreCols.GetString("Loai", k) == "KT"))
                    dong("  − " + CoreCols.GetString("TenKhoan", k), CoreCols.GetDouble("SoTien", k));

            dong("  − Khấu trừ khác", CoreCols.GetDouble("KhauTruKhac", r));
            dong("THỰC LĨNH", CoreCols.GetDouble("ThucLinh", r));

            gPhieu.DataSource = t;
            gPhieu.RowHeadersVisible = false;
            // Captions, widths and right alignment are set again after each rebind.
            gPhieu.Column("Khoan").Caption("Khoản").Width(138);
            gPhieu.Column("SoTien").Caption("Số tiền").Width(116);
            if (gPhieu.Columns.Contains("SoTien"))
                gPhieu.Columns["SoTien"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
        }

        #endregion

        #region Tính / chốt / chi

        void btnNap_Click(object sender, EventArgs e) { Nap(hoi: true); }

        /// <summary>
        /// The period is read from the boxes again here, so calculation can target a period
        /// different from the one shown.
        /// </summary>
        void btnTinh_Click(object sender, EventArgs e)
        {
            // Unsaved deductions must be stored first so the recomputation keeps them.
            if (coThayDoi)
            {
                Msg.Warning("Lưu khấu trừ khác trước khi tính lương.");
                return;
            }

            int thangCu = thang, namCu = nam;
            if (!DocKy()) return;

            // The status is read from the database here rather than from trangThaiKy, so the
            // status-0 warning reflects the period just typed in.
            int tSql = ChamCongRepository.TrangThaiKy(null, nam, thang);

            string msg = "Tính lương tháng " + thang + "/" + nam + " từ bảng công đã lưu?" +
                (bang != null && bang.Rows.Count > 0 ? " Kết quả cũ của kỳ sẽ được tính lại (giữ khấu trừ khác đã nhập)." : "") +
                (tSql == 0 ? "\r\n\r\nLưu ý: công tháng chưa khóa, bảng công còn có thể thay đổi sau khi tính." : "") +
                "\r\n\r\nTham số BH / giảm trừ / biểu thuế lấy theo Tham số nhân sự và danh mục Biểu thuế TNCN.";

            if (Msg.Question(msg) != DialogResult.Yes)
            {
                // Declining puts back the period that was shown, because DocKy has already changed
                // it.
                thang = thangCu; nam = namCu;
                return;
            }

            Cursor = Cursors.WaitCursor;
            try
            {
                int n = 0;
                // Calculation and storage run in one transaction, and the lambda reports how many
                // employees were processed.
                Db.ExecTran(db =>
                {
                    n = LuongRepository.TinhVaLuu(db, nam, thang, CurrentUser.User);
                });

                coThayDoi = false;
                // The reload brings back the recalculated rows together with their status and
                // totals.
                Nap(hoi: false);
                Msg.Info("Đã tính lương cho " + n + " nhân viên.");
            }
            catch (InvalidOperationException ex)
            {
                thang = thangCu; nam = namCu;
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                thang = thangCu; nam = namCu;
                LogError(ex);
                Msg.Error(ex.Message, ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns early when no table has been loaded.
        /// </summary>
        public override void OnSaveData()
        {
            if (bang == null)
                return;

            // FinishEditing(true) commits any cell still being edited, so its value goes into the
            // table before it is saved.
            gLuong.FinishEditing(true);

            try
            {
                int n = 0;
                Db.ExecTran(db =>
                {
                    // LuuKhauTruKhac receives the whole table inside a transaction and returns the
                    // number of employees saved; zero gives the "no changes" message.
                    n = LuongRepository.LuuKhauTruKhac(db, nam, thang, bang);
                });
                coThayDoi = false;

                Msg.SaveOk(n > 0 ? "Đã lưu " + n + " nhân viên." : "Không có thay đổi.");
                Nap(false);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.SaveError(ex);
            }
        }

        void btnChot_Click(object sender, EventArgs e)
        {
            // The current status decides the action: anything other than 2 finalizes, and 2
            // reopens.
            bool chot = trangThaiKy != 2;

            // Only finalizing requires saved deductions. Reopening goes ahead even with unsaved
            // edits.
            if (chot && coThayDoi)
            {
                Msg.Warning("Lưu khấu trừ khác trước khi chốt lương.");
                return;
            }

            string msg = chot
                ? "Chốt lương tháng " + thang + "/" + nam + "? Sau khi chốt không tính lại lương, không sửa bảng công / đơn nghỉ của kỳ."
                : "Mở chốt lương tháng " + thang + "/" + nam + " (kỳ trở về trạng thái đã khóa công)?";

            if (Msg.Question(msg) != DialogResult.Yes)
                return;

            try
            {
                // DatChot is called without a transaction wrapper, and Nap then rereads the status
                // it set.
                LuongRepository.DatChot(nam, thang, chot, CurrentUser.User);
                Nap(false);
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                LogError(ex);
                Msg.Error(ex.Message, ex);
            }
        }

        void btnChiLuong_Click(object sender, EventArgs e)
        {
            // This check repeats the button's enabled state, so payout cannot start for a period
            // that is not finalized.
            if (trangThaiKy != 2)
            {
                Msg.Warning("Chốt lương kỳ " + thang + "/" + nam + " trước khi chi.");
                return;
            }

            // The payout form is built for the period now shown and opened through MainUI.
            var f = S13F_ChiTra.ChiLuong(nam, thang);
            MainUI.Show(f, true);
        }

        void btnExcel_Click(object sender, EventArgs e)
        {
            // Exports the main grid as it is shown to an .xlsx file.
            ExportUtils.ExportXlsx(gLuong);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container; the bold font is released separately by the Disposed
        /// handler in the constructor.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a filter strip holding the period boxes, action buttons and status
        /// badge; the totals line; the payroll grid on the left; the payslip card on the right; and
        /// the hint line. The SetChildIndex calls bring each of these in front of pnlNen, the
        /// background panel added last.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
            pnlNen = new Panel();
            pnlLoc = new Panel();
            flpLoc = new CustomFlowLayoutPanel();
            txtThang = new SydaraNumber();
            txtNam = new SydaraNumber();
            btnNap = new NormalButton();
            btnTinh = new NormalButton();
            btnChot = new NormalButton();
            btnChiLuong = new NormalButton();
            btnExcel = new NormalButton();
            lblTrangThaiKy = new Label();
            lblThongKe = new Label();
            lblChuThich = new Label();
            gLuong = new FlatGrid();
            fgrPhieu = new SydaraFieldGrid();
            lblPhieuNV = new Label();
            gPhieu = new FlatGrid();
            pnlLoc.SuspendLayout();
            flpLoc.SuspendLayout();
            fgrPhieu.SuspendLayout();
            SuspendLayout();
            // 
            // pnlNen
            // 
            pnlNen.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlNen.BackColor = Color.FromArgb(245, 248, 253);
            pnlNen.Location = new Point(0, 48);
            pnlNen.Name = "pnlNen";
            pnlNen.Size = new Size(1300, 652);
            pnlNen.TabIndex = 0;
            // 
            // pnlLoc
            // 
            pnlLoc.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            pnlLoc.BackColor = Color.White;
            pnlLoc.Controls.Add(flpLoc);
            pnlLoc.Location = new Point(0, 48);
            pnlLoc.Name = "pnlLoc";
            pnlLoc.Padding = new Padding(10, 4, 10, 4);
            pnlLoc.Size = new Size(1300, 64);
            pnlLoc.TabIndex = 10;
            // 
            // flpLoc
            // 
            flpLoc.BackColor = Color.White;
            flpLoc.Controls.Add(txtThang);
            flpLoc.Controls.Add(txtNam);
            flpLoc.Controls.Add(btnNap);
            flpLoc.Controls.Add(btnTinh);
            flpLoc.Controls.Add(btnChot);
            flpLoc.Controls.Add(btnChiLuong);
            flpLoc.Controls.Add(btnExcel);
            flpLoc.Controls.Add(lblTrangThaiKy);
            flpLoc.Location = new Point(10, 4);
            flpLoc.Name = "flpLoc";
            flpLoc.Size = new Size(1280, 56);
            flpLoc.TabIndex = 0;
            flpLoc.WrapContents = false;
            flpLoc.Dock = DockStyle.Fill;
            // 
            // txtThang
            // 
            txtThang.aaForeColor = SystemColors.WindowText;
            txtThang.aaTextAlign = HorizontalAlignment.Right;
            txtThang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtThang.BackColor = Color.White;
            txtThang.CustomFormat = "0";
            txtThang.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtThang.ForeColor = Color.Black;
            txtThang.FormatType = AdaTxtFormat.Number;
            txtThang.Label = "Tháng";
            txtThang.LabelHorizontal = true;
            txtThang.Location = new Point(0, 3);
            txtThang.Margin = new Padding(0, 3, 8, 0);
            txtThang.Name = "txtThang";
            txtThang.Size = new Size(80, 50);
            txtThang.TabIndex = 0;
            // 
            // txtNam
            // 
            txtNam.aaForeColor = SystemColors.WindowText;
            txtNam.aaTextAlign = HorizontalAlignment.Right;
            txtNam.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNam.BackColor = Color.White;
            txtNam.CustomFormat = "0";
            txtNam.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtNam.ForeColor = Color.Black;
            txtNam.FormatType = AdaTxtFormat.Number;
            txtNam.Label = "Năm";
            txtNam.LabelHorizontal = true;
            txtNam.Location = new Point(88, 3);
            txtNam.Margin = new Padding(0, 3, 8, 0);
            txtNam.Name = "txtNam";
            txtNam.Size = new Size(90, 50);
            txtNam.TabIndex = 1;
            // 
            // btnNap
            // 
            btnNap.BackColor = Color.White;
            btnNap.BorderRadius = 6;
            btnNap.Cursor = Cursors.Hand;
            btnNap.FlatAppearance.BorderSize = 0;
            btnNap.FlatStyle = FlatStyle.Flat;
            btnNap.Font = new Font("Segoe UI", 9.75f);
            btnNap.IconChar = IconChar.Rotate;
            btnNap.IconFont = IconFont.Auto;
            btnNap.IconSize = 15;
            btnNap.Kind = ButtonKind.Normal;
            btnNap.Location = new Point(186, 22);
            btnNap.Margin = new Padding(0, 22, 6, 0);
            btnNap.Name = "btnNap";
            btnNap.Padding = new Padding(8, 0, 10, 0);
            btnNap.Size = new Size(78, 30);
            btnNap.TabIndex = 2;
            btnNap.Text = "Nạp";
            btnNap.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnNap.UseVisualStyleBackColor = false;
            btnNap.Variant = ButtonVariant.Secondary;
            btnNap.Click += btnNap_Click;
            // 
            // btnTinh
            // 
            btnTinh.BackColor = Color.White;
            btnTinh.BorderRadius = 6;
            btnTinh.Cursor = Cursors.Hand;
            btnTinh.FlatAppearance.BorderSize = 0;
            btnTinh.FlatStyle = FlatStyle.Flat;
            btnTinh.Font = new Font("Segoe UI", 9.75f);
            btnTinh.IconChar = IconChar.Calculator;
            btnTinh.IconFont = IconFont.Auto;
            btnTinh.IconSize = 15;
            btnTinh.Kind = ButtonKind.Normal;
            btnTinh.Location = new Point(270, 22);
            btnTinh.Margin = new Padding(0, 22, 6, 0);
            btnTinh.Name = "btnTinh";
            btnTinh.Padding = new Padding(8, 0, 10, 0);
            btnTinh.Size = new Size(128, 30);
            btnTinh.TabIndex = 3;
            btnTinh.Text = "Tính lương";
            btnTinh.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnTinh.UseVisualStyleBackColor = false;
            btnTinh.Variant = ButtonVariant.Primary;
            btnTinh.Click += btnTinh_Click;
            // 
            // btnChot
            // 
            btnChot.BackColor = Color.White;
            btnChot.BorderRadius = 6;
            btnChot.Cursor = Cursors.Hand;
            btnChot.FlatAppearance.BorderSize = 0;
            btnChot.FlatStyle = FlatStyle.Flat;
            btnChot.Font = new Font("Segoe UI", 9.75f);
            btnChot.IconChar = IconChar.Lock;
            btnChot.IconFont = IconFont.Auto;
            btnChot.IconSize = 15;
            btnChot.Kind = ButtonKind.Normal;
            btnChot.Location = new Point(404, 22);
            btnChot.Margin = new Padding(0, 22, 6, 0);
            btnChot.Name = "btnChot";
            btnChot.Padding = new Padding(8, 0, 10, 0);
            btnChot.Size = new Size(124, 30);
            btnChot.TabIndex = 4;
            btnChot.Text = "Chốt lương";
            btnChot.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnChot.UseVisualStyleBackColor = false;
            btnChot.Variant = ButtonVariant.Secondary;
            btnChot.Click += btnChot_Click;
            // 
            // btnChiLuong
            // 
            btnChiLuong.BackColor = Color.White;
            btnChiLuong.BorderRadius = 6;
            btnChiLuong.Cursor = Cursors.Hand;
            btnChiLuong.FlatAppearance.BorderSize = 0;
            btnChiLuong.FlatStyle = FlatStyle.Flat;
            btnChiLuong.Font = new Font("Segoe UI", 9.75f);
            btnChiLuong.IconChar = IconChar.MoneyBillWave;
            btnChiLuong.IconFont = IconFont.Auto;
            btnChiLuong.IconSize = 15;
            btnChiLuong.Kind = ButtonKind.Normal;
            btnChiLuong.Location = new Point(534, 22);
            btnChiLuong.Margin = new Padding(0, 22, 6, 0);
            btnChiLuong.Name = "btnChiLuong";
            btnChiLuong.Padding = new Padding(8, 0, 10, 0);
            btnChiLuong.Size = new Size(120, 30);
            btnChiLuong.TabIndex = 5;
            btnChiLuong.Text = "Chi lương";
            btnChiLuong.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnChiLuong.UseVisualStyleBackColor = false;
            btnChiLuong.Variant = ButtonVariant.Primary;
            btnChiLuong.Click += btnChiLuong_Click;
            // 
            // btnExcel
            // 
            btnExcel.BackColor = Color.White;
            btnExcel.BorderRadius = 6;
            btnExcel.Cursor = Cursors.Hand;
            btnExcel.FlatAppearance.BorderSize = 0;
            btnExcel.FlatStyle = FlatStyle.Flat;
            btnExcel.Font = new Font("Segoe UI", 9.75f);
            btnExcel.IconChar = IconChar.FileExcel;
            btnExcel.IconFont = IconFont.Auto;
            btnExcel.IconSize = 15;
            btnExcel.Kind = ButtonKind.Normal;
            btnExcel.Location = new Point(534, 22);
            btnExcel.Margin = new Padding(0, 22, 6, 0);
            btnExcel.Name = "btnExcel";
            btnExcel.Padding = new Padding(8, 0, 10, 0);
            btnExcel.Size = new Size(82, 30);
            btnExcel.TabIndex = 5;
            btnExcel.Text = "Excel";
            btnExcel.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnExcel.UseVisualStyleBackColor = false;
            btnExcel.Variant = ButtonVariant.Success;
            btnExcel.Click += btnExcel_Click;
            // 
            // lblTrangThaiKy
            // 
            lblTrangThaiKy.AutoSize = true;
            lblTrangThaiKy.BackColor = Color.FromArgb(220, 252, 231);
            lblTrangThaiKy.Font = new Font("Segoe UI Semibold", 9f, FontStyle.Bold);
            lblTrangThaiKy.ForeColor = Color.FromArgb(22, 101, 52);
            lblTrangThaiKy.Location = new Point(622, 28);
            lblTrangThaiKy.Margin = new Padding(6, 28, 0, 0);
            lblTrangThaiKy.Name = "lblTrangThaiKy";
            lblTrangThaiKy.Padding = new Padding(6, 2, 6, 2);
            lblTrangThaiKy.Size = new Size(70, 19);
            lblTrangThaiKy.TabIndex = 6;
            lblTrangThaiKy.Text = "Đang mở";
            // 
            // lblThongKe
            // 
            lblThongKe.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblThongKe.AutoEllipsis = true;
            lblThongKe.BackColor = Color.FromArgb(245, 248, 253);
            lblThongKe.Font = new Font("Segoe UI Semibold", 9.75f, FontStyle.Bold);
            lblThongKe.ForeColor = Color.FromArgb(30, 41, 59);
            lblThongKe.Location = new Point(10, 116);
            lblThongKe.Name = "lblThongKe";
            lblThongKe.Size = new Size(1280, 22);
            lblThongKe.TabIndex = 20;
            lblThongKe.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblChuThich
            // 
            lblChuThich.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lblChuThich.AutoEllipsis = true;
            lblChuThich.BackColor = Color.FromArgb(245, 248, 253);
            lblChuThich.Font = new Font("Segoe UI", 9f);
            lblChuThich.ForeColor = Color.FromArgb(91, 101, 115);
            lblChuThich.Location = new Point(10, 672);
            lblChuThich.Name = "lblChuThich";
            lblChuThich.Size = new Size(1280, 22);
            lblChuThich.TabIndex = 22;
            lblChuThich.Text = "Cột Khấu trừ khác sửa trực tiếp rồi bấm Lưu (giữ lại khi tính lại). Tính lại xóa kết quả cũ của kỳ; kỳ đã chốt lương thì không tính / sửa được.";
            lblChuThich.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // gLuong
            // 
            gLuong.AllowAddNew = false;
            gLuong.AllowDelete = false;
            gLuong.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            gLuong.Location = new Point(10, 142);
            gLuong.Name = "gLuong";
            gLuong.Size = new Size(964, 526);
            gLuong.TabIndex = 21;
            // 
            // fgrPhieu
            // 
            fgrPhieu.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            fgrPhieu.AutoHeight = false;
            fgrPhieu.BackColor = Color.Transparent;
            fgrPhieu.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrPhieu.CardColor = Color.White;
            fgrPhieu.Columns = 1;
            fgrPhieu.Controls.Add(lblPhieuNV);
            fgrPhieu.Controls.Add(gPhieu);
            fgrPhieu.Location = new Point(990, 142);
            fgrPhieu.Name = "fgrPhieu";
            fgrPhieu.Padding = new Padding(14, 12, 14, 14);
            fgrPhieu.RowGap = 4;
            fgrPhieu.Size = new Size(300, 526);
            fgrPhieu.TabIndex = 23;
            fgrPhieu.Title = "Phiếu lương";
            fgrPhieu.TitleColor = Color.FromArgb(30, 41, 59);
            fgrPhieu.TitleFont = new Font("Segoe UI Semibold", 10.5f, FontStyle.Bold);
            // 
            // lblPhieuNV
            // 
            lblPhieuNV.AutoEllipsis = true;
            lblPhieuNV.BackColor = Color.White;
            lblPhieuNV.Font = new Font("Segoe UI Semibold", 10f, FontStyle.Bold);
            lblPhieuNV.ForeColor = Color.FromArgb(30, 41, 59);
            lblPhieuNV.Location = new Point(14, 39);
            lblPhieuNV.Name = "lblPhieuNV";
            lblPhieuNV.Size = new Size(272, 40);
            lblPhieuNV.TabIndex = 0;
            lblPhieuNV.Text = "Chọn một nhân viên trong bảng lương";
            // 
            // gPhieu
            // 
            gPhieu.AllowAddNew = false;
            gPhieu.AllowDelete = false;
            gPhieu.AllowEditing = false;
            gPhieu.ExtendLastCol = true;
            gPhieu.Location = new Point(14, 83);
            gPhieu.Name = "gPhieu";
            gPhieu.Size = new Size(272, 420);
            gPhieu.TabIndex = 1;
            // 
            // S13F_TinhLuong
            // 
            AutoScaleMode = AutoScaleMode.None;
            BackColor = Color.FromArgb(245, 248, 253);
            ClientSize = new Size(1300, 700);
            Controls.Add(pnlLoc);
            Controls.Add(lblThongKe);
            Controls.Add(gLuong);
            Controls.Add(lblChuThich);
            Controls.Add(fgrPhieu);
            ShowHeaderLine = false;
            Controls.Add(pnlNen);
            Name = "S13F_TinhLuong";
            Text = "Tính lương";
            Controls.SetChildIndex(fgrPhieu, 0);
            Controls.SetChildIndex(lblChuThich, 0);
            Controls.SetChildIndex(gLuong, 0);
            Controls.SetChildIndex(lblThongKe, 0);
            Controls.SetChildIndex(pnlLoc, 0);
            fgrPhieu.ResumeLayout(false);
            flpLoc.ResumeLayout(false);
            flpLoc.PerformLayout();
            pnlLoc.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}

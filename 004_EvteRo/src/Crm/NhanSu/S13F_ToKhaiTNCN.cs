/*
 * Builds and manages the 05/KK-TNCN personal income tax return for one month or quarter. Lap is
 * the central refresh: it recomputes the return from system data, loads the filing record for the
 * period into lanKhai, fills the indicator grid and the per-employee grid, and then updates the
 * labels and buttons. DaNop and CoNhap read the status of the first lanKhai row, and the save,
 * mark-filed and delete-draft actions each run in a transaction and call Lap again after they
 * succeed. Choosing an indicator row filters the employee grid by that row's filter group.
 * Printing reuses the tables from the last Lap.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using PrineVo.ImportExport;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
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
    /// <summary>Tờ khai thuế TNCN 05/KK-TNCN: xem trước số liệu tự động theo kỳ, đánh dấu đã nộp chốt kỳ khai, đối chiếu nhân viên cấu thành từng chỉ tiêu.</summary>
    [PrineVo.MenuForm("S13F_ToKhaiTNCN", "S13F_ToKhaiTNCN")]
    public partial class S13F_ToKhaiTNCN : SydaraForm, IFormAddTap
    {
        /// <summary>
        /// Result of the last successful Lap. It stays null until then, and Luu, btnDaNop_Click and
        /// btnIn_Click return early while it is null.
        /// </summary>
        private KetQuaToKhai ketQua;
        /// <summary>
        /// bangChiTieu holds the indicators shown in the grid, with stored values substituted once
        /// the period is filed. bangNhanVien holds per-employee detail and is filtered through its
        /// DefaultView. lanKhai holds the filing record for the period, and only its first row is
        /// read.
        /// </summary>
        private DataTable bangChiTieu, bangNhanVien, lanKhai;
        /// <summary>
        /// Created on first use in GChiTieu_CellFormatting and disposed with the form.
        /// </summary>
        private Font fontDam;     // chỉ tiêu tổng hợp in đậm

        public S13F_ToKhaiTNCN()
        {
            InitializeComponent();
            cboLoaiKy.LookupKey = typeof(LookupNsLoaiKyKhai);
            Load += S13F_ToKhaiTNCN_Load;
            // Re-filters the employee grid whenever the selected indicator row changes.
            gChiTieu.SelectionChanged += (s, e) => LocNhanVien();
            gChiTieu.CellFormatting += GChiTieu_CellFormatting;
            Disposed += (s, e) => fontDam?.Dispose();
        }

        /// <summary>
        /// Any selection other than "T", including no selection, is treated as quarterly.
        /// </summary>
        private string LoaiKy => cboLoaiKy.SelectedValue == "T" ? "T" : "Q";
        private int Ky => (int)txtKy.NumValue;
        private int Nam => (int)txtNam.NumValue;
        /// <summary>
        /// Status 1 means filed and status 0 means draft. An empty or null lanKhai, or any other
        /// status, makes both DaNop and CoNhap false.
        /// </summary>
        private bool DaNop => lanKhai != null && lanKhai.Rows.Count > 0 && CoreCols.GetInt("TrangThai", lanKhai.Rows[0], 0) == 1;
        private bool CoNhap => lanKhai != null && lanKhai.Rows.Count > 0 && CoreCols.GetInt("TrangThai", lanKhai.Rows[0], 0) == 0;

        private void S13F_ToKhaiTNCN_Load(object sender, EventArgs e)
        {
            // Keeps the designer from running the period defaults and the database load.
            if (DesignMode) return;
            string loai = NhanSuThamSo.KyKhaiTNCN;
            // The default period is the one before today: one month back for monthly filing, or
            // three months back for quarterly filing.
            var qua = DateTime.Today.AddMonths(loai == "T" ? -1 : -3);
            // A monthly default whose month falls under the TT89 form is switched to quarterly,
            // and its date is recomputed three months back.
            if (loai == "T" && ToKhai05Service.PhienBan(loai, qua.Year, qua.Month) == "TT89") // mẫu TT89 chỉ khai theo quý
            {
                loai = "Q"; qua = DateTime.Today.AddMonths(-3);
            }
            cboLoaiKy.SetValue(loai);
            // Converts the month to a quarter. For example, month 11 gives (11-1)/3+1 = 4.
            txtKy.NumValue = loai == "T" ? qua.Month : (qua.Month - 1) / 3 + 1;
            txtNam.NumValue = qua.Year;
            // Loads the default period at once, so the form never opens with empty grids.
            Lap();
        }

        private void btnLap_Click(object sender, EventArgs e) => Lap();

        /// <summary>Lập (xem trước) tờ khai kỳ đang chọn từ dữ liệu hệ thống; mở tờ khai đã có nếu kỳ đó đã lấy số.</summary>
        private void Lap()
        {
            // An invalid period only shows a warning and leaves the previously loaded data on
            // screen.
            string loi = KiemTraKy();
            if (loi != null) { Msg.Warning(loi); return; }
            Cursor = Cursors.WaitCursor;
            try
            {
                // Computes the return fresh from system data. The filing record is loaded
                // separately, so DaNop reflects the stored status rather than the computation.
                ketQua = ToKhaiRepository.Lap(null, LoaiKy, Nam, Ky);
                lanKhai = ToKhaiRepository.LoadLanKhai(null, LoaiKy, Nam, Ky);
                bangChiTieu = BangChiTieu(ketQua.ChiTieu);

                // số đã nộp so với số hệ thống tính lại bây giờ → báo để lập tờ khai bổ sung
                var khac = new List<string>();
                if (DaNop)
                {
                    // Maps the stored indicator codes to their filed values. A duplicate MaChiTieu
                    // would make ToDictionary throw, and the general catch below would report it.
                    var daLuu = ToKhaiRepository.LoadChiTieu(CoreCols.GetLong("ID", lanKhai.Rows[0])).Rows.Cast<DataRow>()
                        .ToDictionary(r => CoreCols.GetString("MaChiTieu", r), r => CoreCols.GetDouble("GiaTri", r));
                    foreach (DataRow r in bangChiTieu.Rows)
                    {
                        // An indicator with no stored value keeps its recomputed value and is not
                        // compared.
                        if (!daLuu.TryGetValue(CoreCols.GetString("Ma", r), out double old)) continue;
                        // Only differences above 0.5 are listed. For example, 1,000,000 stored
                        // against 1,000,000.4 now is ignored, but against 1,000,001 it is flagged
                        // as "[code]".
                        if (Math.Abs(old - CoreCols.GetDouble("GiaTri", r)) > 0.5) khac.Add("[" + CoreCols.GetString("Ma", r) + "]");
                        r["GiaTri"] = old;   // tờ khai đã nộp là số chốt nộp cho cơ quan thuế
                    }
                }

                // The grid is bound before DinhDangChiTieu, because the column setup works on the
                // bound columns.
                gChiTieu.DataSource = bangChiTieu;
                DinhDangChiTieu();
                // Employee detail covers the same date range the computation used.
                bangNhanVien = ToKhaiRepository.ChiTietNhanVien(ketQua.TuNgay, ketQua.DenNgay);
                gNhanVien.DataSource = bangNhanVien.DefaultView;
                DinhDangNhanVien();
                HienThongTin(khac);
                // Runs after the new DefaultView is bound, so the filter applies to the fresh
                // table.
                LocNhanVien();
            }
            catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
            catch (Exception ex)
            {
                // Errors other than InvalidOperationException are logged and shown as errors,
                // while InvalidOperationException is shown only as a warning.
                log.Error("Lap to khai: {0}", ex.Message);
                Msg.Error("Không lập được tờ khai: " + ex.Message, ex);
            }
            finally { Cursor = Cursors.Default; }
        }

        /// <summary>
        /// Returns null when the period is valid, otherwise a message. The year must be 2000 to
        /// 2100, the month 1 to 12 or the quarter 1 to 4, and then the service applies its own
        /// check.
        /// </summary>
        private string KiemTraKy()
        {
            if (Nam < 2000 || Nam > 2100) return "Năm không hợp lệ.";
            if (LoaiKy == "T" ? Ky < 1 || Ky > 12 : Ky < 1 || Ky > 4) return LoaiKy == "T" ? "Tháng phải từ 1 đến 12." : "Quý phải từ 1 đến 4.";
            return ToKhai05Service.KiemTraKy(LoaiKy, Nam, Ky);
        }

        private static DataTable BangChiTieu(IEnumerable<ChiTieuToKhai> ds)
        {
            var t = new DataTable("ChiTieu");
            t.Columns.Add("So", typeof(string));
            t.Columns.Add("Ten", typeof(string));
            t.Columns.Add("MaHien", typeof(string));
            t.Columns.Add("DonVi", typeof(string));
            t.Columns.Add("GiaTri", typeof(double));
            t.Columns.Add("CongThuc", typeof(string));
            t.Columns.Add("Ma", typeof(string));
            t.Columns.Add("Loc", typeof(string));
            t.Columns.Add("STT", typeof(int));
            // MaHien wraps the code in brackets for display. A null Loc is stored as DBNull, which
            // LocNhanVien treats as "no filter".
            foreach (var ct in ds) t.Rows.Add(ct.So, ct.Ten, "[" + ct.Ma + "]", ct.DonVi, ct.GiaTri, ct.CongThuc, ct.Ma, (object)ct.Loc ?? DBNull.Value, ct.STT);
            return t;
        }

        private void DinhDangChiTieu()
        {
            gChiTieu.SetFormatGrid("");
            gChiTieu.RowHeadersVisible = false;
            // Ma, Loc and STT stay in the table for lookups and filtering but are hidden.
            foreach (var c in new[] { "Ma", "Loc", "STT" }) gChiTieu.Column(c).Visible(false);
            gChiTieu.Column("So").Caption("STT").Width(50).Move(0);
            gChiTieu.Column("Ten").Caption("Chỉ tiêu").Width(360).Move(1);
            gChiTieu.Column("MaHien").Caption("Mã").Width(64).Move(2);
            gChiTieu.Column("DonVi").Caption("ĐVT").Width(86).Move(3);
            gChiTieu.Column("GiaTri").Caption("Giá trị").Width(140).Format("#,##0").Move(4);
            gChiTieu.Column("CongThuc").Caption("Công thức").Width(130).Move(5);
            // Wrapping the name column together with AllCells row sizing lets long indicator names
            // grow their rows instead of being cut off.
            if (gChiTieu.Columns.Contains("Ten"))
            {
                gChiTieu.Columns["Ten"].DefaultCellStyle.WrapMode = DataGridViewTriState.True;  // diễn giải dài xuống dòng
                gChiTieu.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            }
        }

        private void DinhDangNhanVien()
        {
            gNhanVien.SetFormatGrid("");
            // These columns stay in the table because the RowFilter in LocNhanVien uses CuTru,
            // CoLuyTien and DienKhauTruThue.
            foreach (var c in new[] { "TongThuNhap", "ThuNhapMien", "BaoHiem", "GiamTru", "SoTienChi", "DienKhauTruThue", "CoLuyTien" })
                gNhanVien.Column(c).Visible(false);
            // Each entry holds the column, caption, width and an optional number format. The array
            // order becomes the display order through Move(i++).
            var cot = new[]
            {
                new object[]{ "MaNV", "Mã NV", 80, null },
                new object[]{ "TenNV", "Họ tên", 150, null },
                new object[]{ "MaSoThueCN", "MST", 100, null },
                new object[]{ "CuTru", "Cư trú", 50, null },
                new object[]{ "Dien", "Diện", 55, null },
                new object[]{ "SoLanChi", "Lần chi", 55, "#,##0" },
                new object[]{ "ThuNhapChiuThue", "TN chịu thuế", 115, "#,##0" },
                new object[]{ "ThuNhapTinhThue", "TN tính thuế", 115, "#,##0" },
                new object[]{ "ThueKhauTru", "Thuế khấu trừ", 105, "#,##0" },
                new object[]{ "TenBoPhan", "Bộ phận", 110, null },
            };
            int i = 0;
            foreach (var x in cot)
            {
                var c = gNhanVien.Column((string)x[0]).Caption((string)x[1]).Width((int)x[2]).Move(i++);
                if (x[3] != null) c.Format((string)x[3]);
            }
            // Shows subtotals for the payment count and the three amount columns.
            gNhanVien.WithSubTotalCols("SoLanChi", "ThuNhapChiuThue", "ThuNhapTinhThue", "ThueKhauTru");
            // Freezes the first two displayed columns, the employee code and the name.
            gNhanVien.FixedCols = 2;
            gNhanVien.ApplyFixedCols();
        }

        private void HienThongTin(List<string> khac)
        {
            var cty = ToKhaiRepository.ThongTinCongTy();
            string ky = ToKhai05Service.TenKy(LoaiKy, Nam, Ky);
            // The company part is left out when no company information is found.
            string dong = (cty == null ? "" : CoreCols.GetString("TenCongTy", cty) + " · MST " + CoreCols.GetString("MST", cty) + " · ")
                + "Kỳ tính thuế " + ky + " (" + ketQua.TuNgay.ToString("dd/MM/yyyy") + " – " + ketQua.DenNgay.ToString("dd/MM/yyyy") + ")";
            var canhBao = new List<string>();
            // Draft payment batches are reported because the computation leaves them out.
            if (ketQua.SoDotNhap > 0) canhBao.Add(ketQua.SoDotNhap + " đợt chi trong kỳ còn nháp, chưa tính vào tờ khai");
            var lech = ToKhai05Service.KiemTraCongThuc(ketQua.ChiTieu);
            if (lech.Count > 0) canhBao.Add("Công thức lệch: " + string.Join("; ", lech));
            if (khac.Count > 0) canhBao.Add("Số đã nộp khác số hiện tại ở " + string.Join(", ", khac) + " (cần lập bổ sung)");
            if (ketQua.SoLieu.TongNLD == 0) canhBao.Add("Kỳ không có đợt chi đã ghi nhận");
            lblThongTin.Text = dong + Environment.NewLine + (canhBao.Count == 0 ? "Số liệu khớp, không có cảnh báo." : "Cảnh báo: " + string.Join(" · ", canhBao));
            // Amber text marks any warning, and dark slate text means none.
            lblThongTin.ForeColor = canhBao.Count == 0 ? Color.FromArgb(30, 41, 59) : Color.FromArgb(180, 83, 9);

            lblPhienBan.Text = ketQua.PhienBan == "TT89" ? "Mẫu TT 89/2026" : "Mẫu TT 80/2021";
            string trangThai; Color nen, chu;
            if (lanKhai.Rows.Count == 0) { trangThai = "Chưa lưu"; nen = Color.FromArgb(241, 245, 249); chu = Color.FromArgb(71, 85, 105); }
            else
            {
                // LanBoSung 0 means the original filing, and any higher number is that
                // supplementary filing.
                int bs = CoreCols.GetInt("LanBoSung", lanKhai.Rows[0], 0);
                trangThai = (bs == 0 ? "Lần đầu" : "Bổ sung lần " + bs) + " · " + (DaNop ? "Đã nộp" : "Nháp");
                nen = DaNop ? Color.FromArgb(220, 252, 231) : Color.FromArgb(254, 243, 199);
                chu = DaNop ? Color.FromArgb(22, 101, 52) : Color.FromArgb(146, 64, 14);
            }
            lblTrangThai.Text = trangThai; lblTrangThai.BackColor = nen; lblTrangThai.ForeColor = chu;

            btnF4Enabled = !DaNop;             // lưu nháp chỉ khi chưa nộp
            // Once the period is filed, a supplementary filing is the only path to saving changed
            // figures.
            btnBoSung.Enabled = DaNop;
            btnDaNop.Text = DaNop ? "Hủy đánh dấu đã nộp" : "Đánh dấu đã nộp";
            // Only a draft can be deleted.
            btnXoaNhap.Enabled = CoNhap;
            Text = "Tờ khai 05/KK-TNCN " + ky;
        }

        /// <summary>Lọc nhân viên theo nhóm lọc của dòng chỉ tiêu đang chọn.</summary>
        private void LocNhanVien()
        {
            // Before the first Lap there is no employee table to filter.
            if (bangNhanVien == null) return;
            DataRow dong = null;
            // With no current cell, no filter is applied and the whole period is shown.
            if (gChiTieu.CurrentCell != null && gChiTieu.CurrentCell.RowIndex >= 0) dong = gChiTieu.GetDataRow(gChiTieu.CurrentCell.RowIndex);
            string loc = dong != null && dong["Loc"] != DBNull.Value ? CoreCols.GetString("Loc", dong) : "";
            string rowFilter;
            // Each group maps to flag columns. For example, "KT_CT" keeps employees who are
            // withheld and resident, while an empty or unknown group shows everyone.
            switch (loc)       // nhóm lọc → câu lọc DataView
            {
                case "CT": rowFilter = "CuTru = true"; break;
                case "KCT": rowFilter = "CuTru = false"; break;
                case "HDLD": rowFilter = "CuTru = true AND CoLuyTien = true"; break;
                case "KT": rowFilter = "DienKhauTruThue = true"; break;
                case "KT_CT": rowFilter = "DienKhauTruThue = true AND CuTru = true"; break;
                case "KT_KCT": rowFilter = "DienKhauTruThue = true AND CuTru = false"; break;
                default: rowFilter = ""; break;
            }
            bangNhanVien.DefaultView.RowFilter = rowFilter;
            // The count reflects the filtered view.
            lblNhanVien.Text = (dong == null ? "Nhân viên trong kỳ" :
                "Nhân viên cấu thành chỉ tiêu " + CoreCols.GetString("MaHien", dong)) + " · " + bangNhanVien.DefaultView.Count + " người";
        }

        /// <summary>Chỉ tiêu tổng hợp (dòng có STT nguyên) → in đậm; chỉ tiêu chi tiết giữ nguyên.</summary>
        private void GChiTieu_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Negative indexes are header cells.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            DataRow r = gChiTieu.GetDataRow(e.RowIndex);
            if (r == null) return;
            string so = CoreCols.GetString("So", r);
            // A number without a dot, such as "1", is bold, while "1.2" and an empty number keep
            // the normal font.
            if (!string.IsNullOrEmpty(so) && !so.Contains("."))
            {
                // Built once from the grid font and reused for every bold cell.
                if (fontDam == null) fontDam = new Font(gChiTieu.Font, FontStyle.Bold);
                e.CellStyle.Font = fontDam;
            }
        }

        /// <summary>
        /// A plain save stores a draft and never a supplementary filing.
        /// </summary>
        public override void OnSaveData() => Luu(false);

        /// <summary>Lưu tờ khai kỳ đang chọn thành nháp (tự tính lại số từ hệ thống); boSung: lập tờ khai bổ sung của kỳ đã nộp.</summary>
        private void Luu(bool boSung)
        {
            // Nothing can be saved before the first successful Lap.
            if (ketQua == null) return;
            try
            {
                var kq = ToKhaiRepository.Lap(null, LoaiKy, Nam, Ky);   // chốt số mới nhất ngay trước khi lưu
                // Saves inside a transaction, so a failure does not leave the draft partly saved.
                Db.ExecTran(db => ToKhaiRepository.LuuNhap(db, kq, boSung, null, CurrentUser.User));
                Msg.SaveOk(boSung ? "Đã lập tờ khai bổ sung (nháp). Các đợt chi trong kỳ được mở khóa." : "Đã lưu nháp tờ khai.");
                // Reloads so the status label, the buttons and the grids show the saved draft.
                Lap();
            }
            catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
            catch (Exception ex) { LogError(ex); Msg.SaveError(ex); }
        }

        private void btnBoSung_Click(object sender, EventArgs e)
        {
            // A supplementary filing needs a filed period, and this guard mirrors the button's
            // enabled state.
            if (!DaNop) return;
            if (Msg.Question("Lập tờ khai bổ sung cho kỳ " + ToKhai05Service.TenKy(LoaiKy, Nam, Ky) + "? Các đợt chi trong kỳ sẽ được mở khóa để sửa.") != DialogResult.Yes) return;
            Luu(true);
        }

        private void btnDaNop_Click(object sender, EventArgs e)
        {
            if (ketQua == null) return;
            // The same button either marks or unmarks. The choice is fixed from the status before
            // the confirmation dialog.
            bool huy = DaNop;
            string noi = huy ? "Hủy đánh dấu đã nộp (đánh dấu nhầm)? Lần khai trở về nháp, các đợt chi trong kỳ được mở khóa."
                : "Đánh dấu tờ khai kỳ " + ToKhai05Service.TenKy(LoaiKy, Nam, Ky) + " đã nộp? Các đợt chi có ngày chi trong kỳ sẽ bị khóa.";
            if (Msg.Question(noi) != DialogResult.Yes) return;
            try
            {
                Db.ExecTran(db =>
                {
                    if (huy) ToKhaiRepository.HuyDaNop(db, LoaiKy, Nam, Ky);
                    else ToKhaiRepository.DanhDauDaNop(db, LoaiKy, Nam, Ky, null, CurrentUser.User);
                });
                // Reloads so the status and the stored values replace the preview.
                Lap();
            }
            catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
            catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
        }

        private void btnXoaNhap_Click(object sender, EventArgs e)
        {
            if (!CoNhap) return;
            if (Msg.Question("Xóa tờ khai nháp kỳ " + ToKhai05Service.TenKy(LoaiKy, Nam, Ky) + "?") != DialogResult.Yes) return;
            // Every failure here, including InvalidOperationException, is shown as an error.
            try { Db.ExecTran(db => ToKhaiRepository.XoaNhap(db, LoaiKy, Nam, Ky)); Lap(); }
            catch (Exception ex) { LogError(ex); Msg.Error(ex.Message, ex); }
        }

        /// <summary>Dữ liệu in tờ khai.</summary>
        public static DataSet DuLieuIn(KetQuaToKhai kq, DataTable chiTieu, DataTable lan)
        {
            // Builds a ToKhai table with a single header row and a ChiTieu table with one string
            // row per indicator.
            var cty = ToKhaiRepository.ThongTinCongTy();
            var ds = new DataSet();
            var hs = new DataTable("ToKhai");
            foreach (var c in new[] { "TenCongTy", "MST", "DiaChi", "DienThoai", "KyTinhThue", "LanDau", "BoSung", "CanCu", "NgayIn", "DiaDiemNgay" }) hs.Columns.Add(c, typeof(string));
            // A null or empty filing record counts as the original filing, so LanDau is "X" and
            // BoSung is empty. For example, bs = 2 gives an empty LanDau and a BoSung of "2".
            int bs = lan != null && lan.Rows.Count > 0 ? CoreCols.GetInt("LanBoSung", lan.Rows[0], 0) : 0;
            var hn = DateTime.Today;
            // Missing company data prints as empty strings. A monthly period pads the month to two
            // digits, such as "Tháng 03", while a quarterly period writes "Quý 3".
            hs.Rows.Add(cty == null ? "" : CoreCols.GetString("TenCongTy", cty), cty == null ? "" : CoreCols.GetString("MST", cty), cty == null ? "" : CoreCols.GetString("DiaChi", cty), cty == null ? "" : CoreCols.GetString("DienThoai", cty),
                (kq.LoaiKy == "T" ? "Tháng " + kq.Ky.ToString("00") : "Quý " + kq.Ky) + " năm " + kq.Nam, bs == 0 ? "X" : "", bs == 0 ? "" : bs.ToString(), kq.PhienBan == "TT89"
                    ? "(Ban hành kèm theo Thông tư số 89/2026/TT-BTC)" : "(Ban hành kèm theo Thông tư số 80/2021/TT-BTC ngày 29 tháng 9 năm 2021 của Bộ trưởng Bộ Tài chính)", hn.ToString("dd/MM/yyyy"), "Ngày " + hn.Day.ToString("00") + " tháng " + hn.Month.ToString("00") + " năm " + hn.Year);
            ds.Tables.Add(hs);
            var ct = new DataTable("ChiTieu");
            foreach (var c in new[] { "So", "Ten", "Ma", "DonVi", "GiaTri", "Dam" }) ct.Columns.Add(c, typeof(string));
            foreach (DataRow r in chiTieu.Rows)
            {
                string so = CoreCols.GetString("So", r);
                // Values are pre-formatted with #,##0. Dam follows the same rule as the grid, "1"
                // for a number without a dot and "0" otherwise.
                ct.Rows.Add(so, CoreCols.GetString("Ten", r), CoreCols.GetString("MaHien", r), CoreCols.GetString("DonVi", r),
                    CoreCols.GetDouble("GiaTri", r).ToString("#,##0"), string.IsNullOrEmpty(so) || so.Contains(".") ? "0" : "1");
            }
            ds.Tables.Add(ct);
            return ds;
        }

        private void btnIn_Click(object sender, EventArgs e)
        {
            // Prints only after a successful Lap has produced both the result and the indicator
            // table.
            if (ketQua == null || bangChiTieu == null) return;
            // Prints the indicators as shown, including any filed values that were substituted.
            try { PrineVo.Reports.frmReport.ShowReport(this, DuLieuIn(ketQua, bangChiTieu, lanKhai), "S13F_ToKhaiTNCN"); }
            catch (Exception ex) { log.Error("In to khai: {0}", ex.Message); Msg.Warning("Không in được tờ khai: " + ex.Message); }
        }

        private void btnExcel_Click(object sender, EventArgs e) => ExportUtils.ExportXlsx(gChiTieu);
        private void btnExcelNV_Click(object sender, EventArgs e) => ExportUtils.ExportXlsx(gNhanVien);

        /// <summary>
        /// Shared by every instance of the form for load and print errors.
        /// </summary>
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
    }
}

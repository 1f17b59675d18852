/*
 * Edits one leave request row held in Entity.drInfo. The constructor hooks the date, session,
 * employee and leave-type pickers to two helpers: TinhSoNgay recounts the days and CapNhatTonPhep
 * refreshes the three balance cards. The base form's new, edit and read-only hooks call those same
 * helpers along with CapNhatDuyet. Saving copies control values into the row, validates it with
 * ChamCongRepository.KiemTraDon and may ask for confirmation when the leave balance would be
 * exceeded. It then writes the row with SaveDon and stores the returned ID. The TrangThai value
 * (0, 1, 2) decides whether the request can be edited or deleted and which approval buttons are
 * enabled.
 */
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using WelteRex;
using EvteRo.Lookup.Handlers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace EvteRo.Crm.NhanSu
{
    /// <summary>
    /// Đơn nghỉ của nhân viên. Bắt đầu là hồ sơ đăng ký phép/vắng, sau duyệt mới ảnh hưởng bảng công.
    /// </summary>
    [MenuForm("S13F_DonNghi", "S13F_DonNghi")]
    public partial class S13F_DonNghi : SydaraFormEdit
    {
        /// <summary>
        /// Re-entrancy guard. It is true only while TinhSoNgay runs, so ValueChanged events raised
        /// during the computation cannot start a nested recount.
        /// </summary>
        private bool dangTinhSoNgay;

        /// <summary>Mã nhân viên mặc định khi tạo đơn mới.</summary>
        private string maNVMacDinh;

        /// <summary>Tạo đơn nghỉ mới gắn sẵn một nhân viên.</summary>
        public static S13F_DonNghi TaoMoi(string maNV)
        {
            // The empty id makes the form open in NewMode. maNVMacDinh is set by the object
            // initializer after the constructor has finished, so only code that runs later, such
            // as NewMode, can see it.
            return new S13F_DonNghi("") { maNVMacDinh = maNV };
        }

        public S13F_DonNghi():this("")
        {
        }

        /// <summary>Mở đơn nghỉ theo ID (rỗng = đơn mới).</summary>
        public S13F_DonNghi(string id)
        {
            this.InitializeComponent();
            this.strID1 = id;
            // A null or empty id means a new record. Any other id opens the record read-only, and
            // editing then has to pass PreEdit.
            this.Mode = string.IsNullOrEmpty(id) ? Status_Form.NewMode : Status_Form.ReadOnlyMode;

            // The loader reads strID1 when it runs, not when the lambda is created. Save updates
            // strID1, so later reloads fetch the saved record.
            this.Entity.LoadInfoAction = () =>
            {
                this.dtInfo = ChamCongRepository.LoadDon(this.strID1);
            };

            this.dtpTuNgay.ValueChanged += (s, e) =>
            {
                // The end date is corrected before counting, so the count and the balance use the
                // adjusted range.
                this.DayDenNgay();
                this.TinhSoNgay();
                this.CapNhatTonPhep();
            };
            this.dtpDenNgay.ValueChanged += (s, e) =>
            {
                this.TinhSoNgay();
                this.CapNhatTonPhep();
            };
            // The session and the employee's schedule both feed the day count. The balance card
            // reads that count, so the recount runs first.
            this.cboBuoi.ValueChanged += (s, e) =>
            {
                this.TinhSoNgay();
                this.CapNhatTonPhep();
            };
            this.cboMaNV.ValueChanged += (s, e) =>
            {
                this.TinhSoNgay();
                this.CapNhatTonPhep();
            };
            // The leave type does not affect the day count. It only decides whether the count is
            // deducted in the balance cards.
            this.cboKyHieu.ValueChanged += (s, e) => this.CapNhatTonPhep();

            // Cập nhật tiêu đề khi các nút trên thanh công cụ đổi vị trí.
            var dynamicControls = new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC };
            foreach (var dynControl in dynamicControls)
            {
                dynControl.LocationChanged += (s, e) => this.CapNhatTieuDe();
            }

            // CapNhatTieuDe rebuilds Text from SoDon, so any other caption set on the form is
            // replaced by the SoDon-based title.
            this.TextChanged += (s, e) => this.CapNhatTieuDe();
        }

        protected override void Setupform()
        {
            this.cboMaNV.LookupKey = typeof(LookupNhanVien);
            this.cboKyHieu.LookupKey = typeof(LookupNsLoaiNghi);
            this.cboBuoi.LookupKey = typeof(LookupNsBuoiNghi);
        }

        protected override Action<DbExecutor> FetchIdAction
        {
            get
            {
                return (db) =>
                {
                };
            }
        }

        protected override void NewMode()
        {
            // A new request defaults to tomorrow for both dates, KyHieu "P", Buoi "CN" and
            // TrangThai 0.
            DateTime ngayMai = DateTime.Today.AddDays(1);
            CoreCols.SetValue("KyHieu", this.Entity.drInfo, "P");
            CoreCols.SetValue("Buoi", this.Entity.drInfo, "CN");
            CoreCols.SetValue("TuNgay", this.Entity.drInfo, ngayMai);
            CoreCols.SetValue("DenNgay", this.Entity.drInfo, ngayMai);
            CoreCols.SetValue("TrangThai", this.Entity.drInfo, 0);
            // The employee is pre-filled only when the form was created through TaoMoi with a
            // non-empty code.
            if (!string.IsNullOrEmpty(maNVMacDinh))
            {
                CoreCols.SetValue("MaNV", this.Entity.drInfo, maNVMacDinh);
            }
        }

        protected override void AfterNewMode()
        {
            // The combos are synced from drInfo before counting, because TinhSoNgay and
            // CapNhatTonPhep read SelectedValue from the combos, not from the row.
            this.DongBoCombo();
            this.TinhSoNgay();
            this.CapNhatDuyet();
            this.CapNhatTonPhep();
        }

        protected override void AfterEditMode()
        {
            this.DongBoCombo();
            this.TinhSoNgay();
            this.CapNhatDuyet();
            this.CapNhatTonPhep();
        }

        protected override void AfterReadOnlyMode()
        {
            // There is no recount here: TinhSoNgay returns early outside new and edit mode, so the
            // stored count is kept.
            this.CapNhatDuyet();
            this.CapNhatTonPhep();
        }

        protected override bool PreEdit()
        {
            // 0 = Chờ duyệt, 1 = Đã duyệt, 2 = Từ chối.
            if (this.TrangThai != 0)
            {
                Msg.Warning("Chỉ sửa được đơn đang chờ duyệt"
                    + (this.TrangThai == 1 ? " (hủy duyệt trước)." : "."));
                return false;
            }
            return base.PreEdit();
        }

        /// <summary>Trạng thái đơn hiện hành (rỗng = Chờ duyệt).</summary>
        private int TrangThai
        {
            // A missing row reads as 0. A form with no data therefore passes PreEdit and shows the
            // pending styling.
            get { return this.Entity.drInfo == null ? 0 : CoreCols.GetInt("TrangThai", this.Entity.drInfo, 0); }
        }

        /// <summary>ID của đơn hiện tại, 0 nếu chưa lưu.</summary>
        private long IdDon
        {
            // A null or non-numeric strID1 yields 0. For example, "" gives 0 and "42" gives 42.
            // CapNhatDuyet and delete use a positive value as the "saved" test.
            get { long id; return long.TryParse(this.strID1 ?? "", out id) ? id : 0; }
        }

        /// <summary>
        /// Đồng bộ giá trị các combo từ drInfo.
        /// </summary>
        private void DongBoCombo()
        {
            DataRow dr = this.Entity.drInfo;
            if (dr == null)
            {
                return;
            }
            foreach (var cbo in new[] { this.cboMaNV, this.cboKyHieu, this.cboBuoi })
            {
                // The field name is the control Name minus its three-character prefix: cboMaNV
                // becomes MaNV, cboKyHieu becomes KyHieu, cboBuoi becomes Buoi. Renaming a combo
                // changes which column it reads.
                string fieldName = cbo.Name.Substring(3);
                string valueInDr = CoreCols.GetString(fieldName, dr);
                // Null is compared as empty and the comparison ignores case. SetValue is called
                // only on a real difference, so combos that already match are left alone.
                if (!string.Equals(cbo.SelectedValue ?? "", valueInDr ?? "", StringComparison.OrdinalIgnoreCase))
                {
                    cbo.SetValue(valueInDr);
                }
            }
        }

        protected override void ApplyControls()
        {
            base.ApplyControls();
            this.CapNhatDuyet();
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // Số ngày là kết quả tự tính.
            this.txtSoNgay.AllowEdit = false;
            // SoDon is never typed in; AfterSave fills it from the row after saving.
            this.txtSoDon.AllowEdit = false;
            // The title and the approval panel are refreshed on every enable-state change.
            this.CapNhatTieuDe();
            this.CapNhatDuyet();
        }

        private void CapNhatTieuDe()
        {
            string soDon = this.Entity.drInfo == null ? "" : CoreCols.GetString("SoDon", this.Entity.drInfo);
            // For example, an empty SoDon gives "Đơn nghỉ" and SoDon "123" gives "Đơn nghỉ 123".
            this.Text = string.IsNullOrEmpty(soDon) ? "Đơn nghỉ" : "Đơn nghỉ " + soDon;
        }

        /// <summary>Thanh công cụ/nút duyệt theo trạng thái đơn.</summary>
        private void CapNhatDuyet()
        {
            DataRow dr = this.Entity.drInfo;
            // daLuu is true only outside new and edit mode and with a positive ID. The approval
            // buttons therefore stay disabled while a record is being edited.
            bool daLuu = !this.Entity.IsNewMode && !this.Entity.IsEditMode && this.IdDon > 0;
            int trangThai = this.TrangThai;

            switch (trangThai)
            {
                case 1:
                    lblTrangThaiDon.Text = "Đã duyệt";
                    lblTrangThaiDon.ForeColor = Color.FromArgb(0x16, 0xA3, 0x4A);
                    break;
                case 2:
                    lblTrangThaiDon.Text = "Từ chối";
                    lblTrangThaiDon.ForeColor = Color.FromArgb(0xDC, 0x26, 0x26);
                    break;
                default:
                    // Status 0 and any unexpected value land here. The text depends on whether the
                    // record already has an ID.
                    lblTrangThaiDon.Text = this.IdDon > 0 ? "Chờ duyệt" : "Đơn mới (chưa lưu)";
                    lblTrangThaiDon.ForeColor = Color.FromArgb(0xD9, 0x77, 0x06);
                    break;
            }

            string nguoiDuyet = dr == null ? "" : CoreCols.GetString("NguoiDuyet", dr);
            // The line is empty when NguoiDuyet is empty. Otherwise the prefix depends on whether
            // the status is 2, and NgayDuyet is appended as dd/MM/yyyy HH:mm when it is not
            // DBNull.
            this.lblNguoiDuyet.Text = string.IsNullOrEmpty(nguoiDuyet)
                ? ""
                : (trangThai == 2 ? "Người từ chối: " : "Người duyệt: ") + nguoiDuyet
                  + (dr == null || dr["NgayDuyet"] == DBNull.Value ? "" : " · " + Convert.ToDateTime(dr["NgayDuyet"]).ToString("dd/MM/yyyy HH:mm"));
            string lyDoTuChoi = dr == null ? "" : CoreCols.GetString("LyDoTuChoi", dr);
            this.lblLyDoTuChoiText.Text = string.IsNullOrEmpty(lyDoTuChoi) ? "" : "Lý do: " + lyDoTuChoi;

            // Bật/tắt theo trạng thái. F5 là Xóa, không cho xóa đơn đã duyệt.
            btnDuyet.Enabled = daLuu && trangThai == 0;
            btnTuChoi.Enabled = daLuu && trangThai == 0;
            btnHuyDuyet.Enabled = daLuu && trangThai == 1;
            btnF5.Enabled = btnF5.Enabled && trangThai != 1;
        }

        /// <summary>
        /// Đẩy đến ngày lên bằng từ ngày khi từ ngày lớn hơn; bỏ qua khi từ ngày còn rỗng.
        /// </summary>
        private void DayDenNgay()
        {
            // Dates are adjusted only in new or edit mode, so displaying a read-only record never
            // rewrites its dates.
            if (!this.Entity.IsNewMode && !this.Entity.IsEditMode)
            {
                return;
            }
            DateTime tuNgay = this.dtpTuNgay.Value.Date;
            // A year of 1900 or earlier is treated as an empty date.
            if (tuNgay.Year <= 1900)
            {
                return;
            }
            // For example, if the start moves to the 10th while the end is the 8th, the end
            // becomes the 10th. An end date after the start is kept.
            if (this.dtpDenNgay.Value.Date < tuNgay)
            {
                this.dtpDenNgay.Value = tuNgay;
            }
        }

        private void TinhSoNgay()
        {
            // Skipped while the guard is set or outside new and edit mode; the current txtSoNgay
            // value then stays.
            if (this.dangTinhSoNgay || (!this.Entity.IsNewMode && !this.Entity.IsEditMode))
            {
                return;
            }

            // Bật cờ để không tính lại đệ quy khi ValueChanged được raise trong lúc tính.
            this.dangTinhSoNgay = true;
            try
            {
                DateTime tu = this.dtpTuNgay.Value.Date;
                DateTime den = this.dtpDenNgay.Value.Date;
                // An empty or reversed range gives 0 without calling the service.
                if (tu.Year <= 1900 || den.Year <= 1900 || den < tu)
                {
                    this.txtSoNgay.NumValue = 0;
                    return;
                }
                // An empty session falls back to "CN", the same default NewMode writes.
                string buoi = string.IsNullOrEmpty(this.cboBuoi.SelectedValue) ? "CN" : this.cboBuoi.SelectedValue;

                // Giờ vào/ra theo lịch làm việc của nhân viên.
                DateTime? gioVao = null, gioRa = null;
                // The schedule is looked up only when an employee is selected. The tuple's Item1
                // and Item2 become the start and end times.
                var lich = string.IsNullOrEmpty(this.cboMaNV.SelectedValue) ? null : ChamCongRepository.ThoiGianLam(null, this.cboMaNV.SelectedValue);
                if (lich != null)
                {
                    gioVao = lich.Item1;
                    gioRa = lich.Item2;
                }
                else
                {
                    // With no schedule, gioVao takes the start date at midnight and gioRa stays
                    // null.
                    gioVao = tu;
                }

                // Holidays in the range are passed with NhanSuThamSo.NgayNghiTuan, which matches
                // lblGoiY's note that weekly days off and holidays are skipped.
                HashSet<DateTime> ngayLe = ChamCongRepository.LoadNgayLe(null, tu, den);
                this.txtSoNgay.NumValue = ChamCongService.SoNgayNghi(tu, den, buoi, gioVao, gioRa, NhanSuThamSo.NgayNghiTuan, ngayLe);
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and txtSoNgay keeps its previous value. The
                // finally block clears the guard on every exit, including the early return for an
                // empty range.
                log.Warn("Tinh so ngay nghi: {0}", ex.Message);
            }
            finally
            {
                this.dangTinhSoNgay = false;
            }
        }

        private void pnlCardPhep_Paint(object sender, PaintEventArgs e)
        {
            var pnl = sender as Panel;
            if (pnl == null) return;
            var g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Using Width-1 and Height-1 keeps the right and bottom strokes inside the panel.
            var rect = new Rectangle(0, 0, pnl.Width - 1, pnl.Height - 1);
            using (var path = new GraphicsPath())
            {
                int r = 8;
                // Four 8-pixel corner arcs are added clockwise from the top-left and joined by
                // CloseFigure. Only the outline is drawn; the fill comes from the panel's
                // BackColor.
                path.AddArc(rect.X, rect.Y, r, r, 180, 90);
                path.AddArc(rect.Right - r, rect.Y, r, r, 270, 90);
                path.AddArc(rect.Right - r, rect.Bottom - r, r, r, 0, 90);
                path.AddArc(rect.X, rect.Bottom - r, r, r, 90, 90);
                path.CloseFigure();
                using (var pen = new Pen(Color.FromArgb(226, 232, 240), 1))
                {
                    g.DrawPath(pen, path);
                }
            }
        }

        private void CapNhatTonPhep()
        {
            string maNV = this.cboMaNV.SelectedValue;
            if (string.IsNullOrEmpty(maNV))
            {
                // With no employee selected, all three cards are hidden.
                this.pnlPhepInfo.Visible = false;
                return;
            }
            // The code is trimmed and upper-cased, so " p2" matches "P2". Only P and P2 are
            // deducted from the balance.
            string kyHieu = string.IsNullOrEmpty(this.cboKyHieu.SelectedValue) ? "" : this.cboKyHieu.SelectedValue.Trim().ToUpperInvariant();
            bool laPhep = kyHieu == "P" || kyHieu == "P2";
            DateTime denNgay = this.dtpDenNgay.Value.Date;
            // An empty end date falls back to today, so the balance month is the current one.
            if (denNgay.Year <= 1900) denNgay = DateTime.Today;
            int nam = denNgay.Year;
            int thang = denNgay.Month;

            try
            {
                // The balance is computed for the year and month of the end date. A null result
                // hides the cards.
                var ketQua = TonPhepRepository.TinhChoNhanVien(maNV, nam, thang);
                if (ketQua == null)
                {
                    this.pnlPhepInfo.Visible = false;
                    return;
                }

                this.pnlPhepInfo.Visible = true;
                this.lblPhepNamTitle.Text = "Phép năm " + nam;
                this.lblPhepNamValue.Text = NhanSuThamSo.ToText(ketQua.PhepNam);
                double phepCoBan = NhanSuThamSo.PhepNam;
                int soNamTn = ketQua.SoNamThamNien;
                int tnMoc = NhanSuThamSo.ThamNienMoi;
                // The seniority bonus is whole milestones passed (integer division). For example,
                // 7 years with a milestone of 3 gives 2, and a milestone of 0 gives no bonus. The
                // detail line shows the configured base PhepNam, not ketQua.PhepNam.
                int tnBonus = (tnMoc > 0 && soNamTn > 0) ? (soNamTn / tnMoc) : 0;
                if (tnBonus > 0)
                    this.lblPhepNamDetail.Text = NhanSuThamSo.ToText(phepCoBan) + " + " + tnBonus + " thâm niên (" + soNamTn + " năm)";
                else
                    this.lblPhepNamDetail.Text = NhanSuThamSo.ToText(phepCoBan) + " cơ bản" + (soNamTn > 0 ? " (" + soNamTn + " năm)" : "");

                this.lblTonPhepTitle.Text = "Tồn đến " + thang + "/" + nam;
                // Invariant culture with one decimal, so 1.5 always shows as "1.5" whatever the
                // user's locale.
                this.lblTonPhepValue.Text = ketQua.ConLai.ToString("0.0", CultureInfo.InvariantCulture);
                this.lblTonPhepDetail.Text = "Đã dùng " + NhanSuThamSo.ToText(ketQua.DaDung);

                // This reads the current txtSoNgay, so it must run after TinhSoNgay. For example,
                // ConLai 3.0 with a P request of 4.5 gives -1.5, shown in red with a detail
                // reporting the 1.5 overshoot.
                double soNgayDon = this.txtSoNgay.NumValue;
                double sauDon = laPhep ? ketQua.ConLai - soNgayDon : ketQua.ConLai;
                this.lblSauDonValue.Text = sauDon.ToString("0.0", CultureInfo.InvariantCulture);
                // Types that are not deducted show the balance unchanged in green, with "Không trừ
                // phép".
                if (!laPhep)
                {
                    this.lblSauDonValue.ForeColor = Color.FromArgb(0x16, 0xA3, 0x4A);
                    this.lblSauDonDetail.Text = "Không trừ phép";
                    this.lblSauDonDetail.ForeColor = Color.FromArgb(0x64, 0x74, 0x8B);
                }
                else if (sauDon >= 0)
                {
                    this.lblSauDonValue.ForeColor = Color.FromArgb(0x16, 0xA3, 0x4A);
                    this.lblSauDonDetail.Text = "Đủ phép";
                    this.lblSauDonDetail.ForeColor = Color.FromArgb(0x16, 0xA3, 0x4A);
                }
                else
                {
                    this.lblSauDonValue.ForeColor = Color.FromArgb(0xDC, 0x26, 0x26);
                    this.lblSauDonDetail.Text = "Vượt " + NhanSuThamSo.ToText(Math.Abs(sauDon)) + " ngày";
                    this.lblSauDonDetail.ForeColor = Color.FromArgb(0xDC, 0x26, 0x26);
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and hides the cards instead of showing stale numbers.
                log.Warn("Cap nhat ton phep: {0}", ex.Message);
                this.pnlPhepInfo.Visible = false;
            }
        }

        protected override bool BeforeSave()
        {
            // Control values are copied into drInfo first, so validation sees the user's latest
            // edits.
            UIForms.GetValueFromControls(this.Entity.drInfo, this.Entity.Processor?.GetControls(this), null);

            // Kiểm tra hợp lệ và trùng đơn trong ChamCongRepository.KiemTraDon.
            string loi;
            try
            {
                // A non-empty string is the error to show. An exception is turned into that
                // message, so the save stops with a warning.
                loi = ChamCongRepository.KiemTraDon(null, this.Entity.drInfo, NhanSuThamSo.NgayNghiTuan);
            }
            catch (Exception ex)
            {
                loi = ex.Message;
            }
            // txtSoNgay is refreshed from the row's SoNgay after validation and before any return,
            // so the field matches what will be saved.
            this.txtSoNgay.NumValue = CoreCols.GetDouble("SoNgay", this.Entity.drInfo);
            if (!string.IsNullOrEmpty(loi))
            {
                Msg.Warning(loi);
                return false;
            }
            // This soft balance check runs only after hard validation passes; answering No cancels
            // the save.
            if (!this.XacNhanVuotPhep())
            {
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Đơn phép năm vượt số phép tồn (tới tháng của Đến ngày): hỏi xác nhận nếu bật
        /// cảnh báo vượt phép. Chỉ cảnh báo, không chặn cứng.
        /// </summary>
        private bool XacNhanVuotPhep()
        {
            DataRow dr = this.Entity.drInfo;
            string kyHieu = CoreCols.GetString("KyHieu", dr).Trim().ToUpperInvariant();
            // Returns true, allowing the save, when the warning setting is off or the type is not
            // P or P2.
            if (!NhanSuThamSo.CanhBaoVuotPhep || (kyHieu != "P" && kyHieu != "P2"))
            {
                return true;
            }
            DateTime? dn = NhanSuRepository.NgayGiaTri(dr, "DenNgay");
            if (!dn.HasValue)
            {
                return true;
            }
            try
            {
                var ketQua = TonPhepRepository.TinhChoNhanVien(CoreCols.GetString("MaNV", dr), dn.Value.Year, dn.Value.Month);
                double soNgay = CoreCols.GetDouble("SoNgay", dr);
                // The comparison is strict, so a request equal to the remaining balance passes
                // silently. Lookup errors are logged and the save is allowed.
                if (ketQua != null && soNgay > ketQua.ConLai)
                {
                    return Msg.Question("Số ngày nghỉ phép (" + NhanSuThamSo.ToText(soNgay) + ") vượt số phép còn lại đến tháng "
                        + dn.Value.Month + "/" + dn.Value.Year + " (" + NhanSuThamSo.ToText(ketQua.ConLai) + " ngày)."
                        + Environment.NewLine + "Vẫn lưu đơn phép năm?") == System.Windows.Forms.DialogResult.Yes;
                }
            }
            catch (Exception ex)
            {
                log.Warn("Kiem tra ton phep: {0}", ex.Message);
            }
            return true;
        }

        protected override void Save(DbExecutor db)
        {
            // isNew is taken from Mode before SaveDon runs.
            bool isNew = this.Mode == Status_Form.NewMode;
            long idMoi = ChamCongRepository.SaveDon(db, this.Entity.drInfo, isNew, CurrentUser.User, NhanSuThamSo.NgayNghiTuan);
            // Ghi ID mới vào drInfo và strID1.
            this.Entity.drInfo["ID"] = idMoi;
            this.strID1 = idMoi.ToString();
            this.Entity.ID1 = this.strID1;
        }

        protected override void AfterSave()
        {
            base.AfterSave();
            // Hiển thị số đơn sau khi lưu.
            txtSoDon.Text = CoreCols.GetString("SoDon", this.Entity.drInfo);
            this.CapNhatTieuDe();
            this.CapNhatDuyet();
        }

        /// <summary>Xóa đơn nghỉ chưa duyệt: xóa đơn đã duyệt sẽ ném InvalidOperationException ở tầng repo.</summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // An unsaved request has nothing to delete, so the click does nothing.
            if (this.IdDon <= 0)
            {
                return;
            }
            string soDon = CoreCols.GetString("SoDon", this.Entity.drInfo);
            if (Msg.ConfirmDelete(soDon) != DialogResult.Yes)
            {
                return;
            }
            try
            {
                // On success the reload is signalled and the form closes. An
                // InvalidOperationException from the repository shows as a warning; other errors
                // go to DeleteError.
                ChamCongRepository.XoaDon(this.IdDon);
                Msg.DeleteOk();
                this.OnReload(true, false, this.strID1);
                this.Close();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }

        /// <summary>
        /// Nạp lại dữ liệu và giao diện ở chế độ chỉ xem sau khi duyệt/từ chối/hủy duyệt.
        /// </summary>
        private void NapLai()
        {
            // Mode is set to read-only before the refresh is dispatched, so the reload takes the
            // read-only path.
            this.Mode = Status_Form.ReadOnlyMode;
            this.Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.Refreshing });
            this.OnReload(false, true, this.strID1);
        }

        private void btnDuyet_Click(object sender, EventArgs e)
        {
            // The form reloads only when Duyet returns true.
            if (DonNghiThaoTac.Duyet(this.IdDon, CoreCols.GetString("SoDon", this.Entity.drInfo)))
            {
                this.NapLai();
            }
        }

        private void btnTuChoi_Click(object sender, EventArgs e)
        {
            // TuChoi receives the form and NapLai as a callback, so TuChoi decides whether and
            // when the reload happens.
            DonNghiThaoTac.TuChoi(this, this.IdDon, CoreCols.GetString("SoDon", this.Entity.drInfo), this.NapLai);
        }

        private void btnHuyDuyet_Click(object sender, EventArgs e)
        {
            if (DonNghiThaoTac.HuyDuyet(this.IdDon, CoreCols.GetString("SoDon", this.Entity.drInfo)))
            {
                this.NapLai();
            }
        }
    }
}

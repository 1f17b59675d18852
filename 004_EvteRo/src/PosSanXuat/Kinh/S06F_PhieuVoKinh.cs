/*
 * Records broken glass sheets on a voucher form and marks each one for recutting. The user scans
 * or types a sheet code in a bar above the grid. The Enter handler looks the sheet up through
 * PhieuVoRepository.TimTam, rejects it for the reasons in LyDoKhongNhanTam or as a duplicate, and
 * otherwise fills a new detail row through DienTam and recomputes the footer totals. Rows picked
 * by hand from the MaTam grid combo are checked and filled only at save time, in
 * KiemTraTruocKhiLuu. PrepareSaveData stamps the header and rows and records whether the voucher
 * is new; Save then passes both tables and that flag to PhieuVoRepository.Luu. F5 deletes the
 * voucher, F9 prints it, and a guide drawer sits under the top button bar.
 */
namespace EvteRo.PosSanXuat.Kinh
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Linq;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Reflection;
    using FontAwesome.Sharp;
    using TalriRo;
    using WelteRex;
    using PrineVo;
    using PrineVo.Controls;
    using PrineVo.Forms;
    using PrineVo.FormExtensions;
    using static PrineVo.Views;
    using PrineVo.Reports;
    using EvteRo.Lookup.Handlers;

    /// <summary>
    /// Phiếu vỡ kính (PVK): quét mã tấm vỡ, mỗi tấm chọn nguyên nhân vỡ → cắt lại.
    /// </summary>
    [MenuForm("S06F_PhieuVoKinh", "S06F_PhieuVoKinh")]
    public class S06F_PhieuVoKinh : SydaraChungTu
    {
        /// <summary>
        /// Used as the report template name in btnF9_Click and as the form's Name in
        /// InitializeComponent.
        /// </summary>
        public const string MauIn = "S06F_PhieuVoKinh";

        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds IsNewForm as read in PrepareSaveData, so that Save can tell PhieuVoRepository.Luu
        /// whether to insert or update.
        /// </summary>
        bool luuThemMoi;

        // Thanh quét/gõ mã tấm — dựng trong code.
        CustomFlowLayoutPanel flpQuet;
        Label lblQuet;
        ModernSearchBox txtQuetTam;
        Label lblKetQuaQuet;

        public S06F_PhieuVoKinh() : this("", false)
        {
        }
        /// <summary>
        /// An existing id1 opens read-only unless IsCopy is set; an empty id1 opens in New mode.
        /// The handlers are wired after InitializeComponent because the grid and scan box are
        /// created there.
        /// </summary>
        public S06F_PhieuVoKinh(string id1, bool copy = false)
        {
            InitializeComponent();
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;
            txtQuetTam.KeyDown += txtQuetTam_KeyDown;
            drwHuongDan.SetNoiDung(HuongDanPhieuVoKinh.NoiDung());
            // Drawer bám tab: form đổi kích thước thì drawer đặt lại theo vùng mình phủ.
            this.Resize += (s, e) => GiuDrawerHuongDan();
            // Thanh nút trên đổi vị trí (không kèm Resize) cũng phải đặt lại drawer.
            pnTop.LocationChanged += (s, e) => GiuDrawerHuongDan();

            entity = new PhieuVoKinhEntity(id1, copy);
            Mode = (!string.IsNullOrEmpty(id1) && !IsCopy) ? Status_Form.ReadOnly : Status_Form.New;
        }

        // ===================== Controls (pattern Designer) =====================
        [FieldTLeft("CongDoanVo", typeof(LookupSxkCongDoanVo), Label = "Công đoạn vỡ", Width = FieldWidth.One)]
        public SydaraComboBox cboCongDoanVo { get; set; }
        [FieldTLeft("MaNVPhatHien", typeof(LookupNhanVien), Label = "Người phát hiện", Width = FieldWidth.One)]
        public SydaraComboBox cboMaNVPhatHien { get; set; }
        [FieldTLeft("NguoiChiuTN", Label = "Người chịu TN", Width = FieldWidth.One)]
        public TextEditor txtNguoiChiuTN { get; set; }
        [FieldTLeft("TrongDinhMuc", Label = "Trong định mức hao hụt", Width = FieldWidth.One)]
        public AdaCheckBox chkTrongDinhMuc { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Two)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Số phiếu", Width = FieldWidth.Two)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Two)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV lập", Width = FieldWidth.Two)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Two)]
        public TextEditor txtLoaiCT { get; set; }
        [FieldBRightReadOnly("MaCNBP", Label = "CN bộ phận", Width = FieldWidth.Two)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldFooter("TongM2", Label = "Tổng m² vỡ", Order = 10, ValueColor = "#DC2626")]
        public SydaraNumber txtTongM2 { get; set; }
        [FieldFooter("TongTam", Label = "Số tấm vỡ", Order = 20, ValueColor = "#DC2626")]
        public SydaraNumber txtTongTam { get; set; }

        // ---------------- Hướng dẫn (drawer bám tab, giữ chỗ vùng lưới) ----------------
        Rectangle VungHuongDan()
        {
            // Vùng ngay dưới thanh nút trên, phủ đến đáy form.
            int top = pnTop.Bottom + 2;
            // Example: if pnTop.Bottom is 48, top is 50, and with the 1296×721 client size the
            // result is (0, 50, 1296, 671). Math.Max keeps the height at least 100 on a very short
            // form.
            return new Rectangle(0, top, ClientSize.Width, Math.Max(100, ClientSize.Height - top));
        }

        void btnHuongDan_Click(object sender, EventArgs e)
        {
            // Passes the same area that GiuDrawerHuongDan uses, so the drawer opens exactly where
            // resizing later keeps it.
            drwHuongDan.DaoTrangThai(VungHuongDan());
        }

        void GiuDrawerHuongDan()
        {
            // A hidden drawer is left where it is; the next btnHuongDan click supplies a fresh
            // area anyway.
            if (drwHuongDan.Visible)
                drwHuongDan.HienTrong(VungHuongDan());
        }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.Parameter,
                FieldCategory.InfoMain,
                FieldCategory.InfoMore,
                FieldCategory.Grid
            };
        }

        protected override void Setupform()
        {
            cboCongDoanVo.LookupKey = typeof(LookupSxkCongDoanVo);
            cboMaNVPhatHien.LookupKey = typeof(LookupNhanVien);
            cboMaNVLap.LookupKey = typeof(LookupNhanVien);
            // A code picked from this combo leaves TamID empty, which KiemTraTruocKhiLuu uses to
            // spot rows that still need a lookup.
            g.RegisterComboEditor("MaTam", "LookupGridSxkTamVo");
            g.RegisterComboEditor("MaNN", "LookupGridSxkNguyenNhanVo");

            // Enter in the description moves the caret to the scan box, so scanning can go on
            // without the mouse.
            txtGhiChu.KeyDown += txtGhiChu_KeyDown;
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S06F_PhieuVoKinh.g");
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // The creator combo stays disabled in every mode; only the scan box follows IsEnable.
            cboMaNVLap.Enabled = false;
            txtQuetTam.Enabled = IsEnable;
        }

        protected override void NewMode()
        {
            dtpNgayLap.Value = DateTime.Now;
            // The creator and the finder both default to the logged-in user; the finder can still
            // be changed.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            cboMaNVPhatHien.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            txtLoaiCT.Text = "PVK";
            lblKetQuaQuet.Text = "";
            // Con trỏ vào ô quét: phiếu mở ra là quét được ngay.
            // BeginInvoke: lúc này layout tab Info chưa xong nên Focus ở đây bị nuốt; chạy sau thì hợp lệ.
            BeginInvoke(new MethodInvoker(() => txtQuetTam.Focus()));
        }

        protected override void EditMode()
        {
            // EditMode and ReadOnlyMode do the same thing: the voucher number can't be edited once
            // it exists, and any leftover scan message is cleared.
            txtID2.AllowEdit = false;
            lblKetQuaQuet.Text = "";
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            lblKetQuaQuet.Text = "";
        }

        protected override void TinhTongTien()
        {
            ((PhieuVoKinhEntity)entity).CalculateTotals();
            // CalculateTotals writes the totals into drInfo, and they are copied to the footer
            // from there; with no drInfo the footer keeps its old values.
            if (entity.drInfo != null)
            {
                txtTongTam.NumValue = CoreCols.GetDouble("TongTam", entity.drInfo);
                txtTongM2.NumValue = CoreCols.GetDouble("TongM2", entity.drInfo);
            }
        }

        // ===================== Validate / Save =====================
        protected override bool BeforeSave()
        {
            // The base checks run first, and their failure stops the save before any
            // voucher-specific check.
            if (!base.BeforeSave())
                return false;

            string err = KiemTraTruocKhiLuu();
            if (!string.IsNullOrEmpty(err))
            {
                // Only the first problem found is shown, and the offending control has already
                // taken focus.
                Msg.Warning(err);
                return false;
            }
            return true;
        }

        // Kiểm tra đầu vào: số phiếu, công đoạn, tấm hợp lệ.
        string KiemTraTruocKhiLuu()
        {
            if (txtID2.IsMissingID2)
            {
                txtID2.Focus();
                return "Chưa nhập số phiếu.";
            }
            string msgMa = "";
            // On failure, msgMa holds the text appended after "Số phiếu" in the warning.
            if (!txtID2.IsValidNhapMa(ref msgMa))
            {
                txtID2.Focus();
                return "Số phiếu " + msgMa;
            }
            if (cboCongDoanVo.IsEmpty)
            {
                cboCongDoanVo.Focus();
                return "Chưa chọn công đoạn vỡ.";
            }
            // Only rows that pass CanAccess count, and these are the same rows PrepareSaveData
            // stamps. If none are left, the save is refused.
            var rows = entity.dtItem.Rows.Cast<DataRow>().Where(r => r.CanAccess()).ToList();
            if (rows.Count == 0)
                return "Chưa có tấm vỡ nào (quét mã tấm hoặc chọn ở cột Mã tấm).";

            // Codes are trimmed and compared without case, so "t2611-0001" and " T2611-0001" count
            // as the same sheet.
            var ds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow r in rows)
            {
                string ma = CoreCols.GetString("MaTam", r).Trim();
                if (!ds.Add(ma))
                    return "Tấm " + ma + " bị nhập trùng.";

                // Dòng nhập tay (chọn mã từ dropdown) → kiểm tra tại đây như khi quét.
                if (CoreCols.GetLong("TamID", r) <= 0)
                {
                    DataRow tam = PhieuVoRepository.TimTam(ma);
                    // kiemTraVo is false here, so a hand-picked sheet already marked broken is not
                    // rejected, unlike a scanned one. Only a missing sheet or status 9 (cancelled
                    // order) blocks it.
                    string ly = LyDoKhongNhanTam(tam, ma, kiemTraVo: false);
                    if (ly != null) return ly;
                    DienTam(r, tam); // bổ sung LenhID/SoLenh/TenKH/MaHang/kích thước
                }

                // This check runs after the lookup, so a row with both a bad code and no cause
                // reports the lookup problem first.
                if (string.IsNullOrEmpty(CoreCols.GetString("MaNN", r)))
                    return "Chưa chọn nguyên nhân vỡ cho tấm " + ma + ".";
            }
            return null;
        }

        protected override void PrepareSaveData()
        {
            // Captured before the row is saved, while IsNewForm still shows whether this is an
            // insert.
            luuThemMoi = IsNewForm;
            var head = entity.dtInfo.Rows[0];
            // The document type, the not-cancelled flag and the posting date (copied from NgayLap)
            // are forced on every save. The creator and branch are filled only when blank.
            CoreCols.SetValue("LoaiCT", head, "PVK");
            CoreCols.SetValue("Huy", head, 0);
            if (string.IsNullOrEmpty(CoreCols.GetString("MaNVLap", head)))
                CoreCols.SetValue("MaNVLap", head, CurrentUser.EmpID);
            if (string.IsNullOrEmpty(CoreCols.GetString("MaCNBP", head)))
                CoreCols.SetValue("MaCNBP", head, CurrentUser.MaCNBP);
            CoreCols.SetValue("NgayHT", head, head["NgayLap"]);

            foreach (DataRow r in entity.dtItem.Rows) // CHỈ những dòng hợp lệ — không ghi dòng rỗng
            {
                if (!r.CanAccess()) continue;
                // Every counted row is tied to the current strID1, which also covers rows added
                // before the voucher had an ID.
                r["ID1"] = strID1;
                r["Huy"] = 0;
                // Tấm làm lại chưa tồn tại → để trống.
                r["TamMoiID"] = DBNull.Value;
                r["MaTamMoi"] = DBNull.Value;
            }
        }

        protected override void Save(DbExecutor db)
        {
            // Runs inside the DbExecutor transaction it is given, with the new-or-existing flag
            // captured in PrepareSaveData.
            PhieuVoRepository.Luu(db, dtInfo, dtItem, luuThemMoi, CurrentUser.User);
        }

        // ===================== Xóa / In =====================
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // The base handler runs first. After it, nothing happens for an unsaved voucher or
            // unless the user confirms.
            base.btnF5_Click(sender, e);

            if (IsNewForm || string.IsNullOrEmpty(strID1))
                return;

            if (Msg.Question("Xóa phiếu vỡ " + txtID2.Text + "? Tấm vỡ trở lại sản xuất, tấm làm lại (chưa cắt) bị xóa.") != DialogResult.Yes)
                return;

            try
            {
                // The delete runs in one transaction, and the form closes only if it succeeds. An
                // InvalidOperationException is shown as a plain warning with its message; any
                // other error is logged and reported.
                Db.ExecTran(db => PhieuVoRepository.Xoa(db, strID1, CurrentUser.User));
                DoClose();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                log.Error("Xoa phieu vo kinh {0}: {1}", strID1, ex);
                Msg.Error("Không xóa được phiếu vỡ: " + ex.Message);
            }
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // Printing needs a saved voucher, because the print data is read by strID1.
            if (IsNewForm || string.IsNullOrEmpty(strID1))
            {
                Msg.Warning("Lưu phiếu vỡ trước khi in biên bản.");
                return;
            }
            try
            {
                frmReport.ShowReport(this, PhieuVoRepository.DuLieuIn(strID1), MauIn);
            }
            catch (Exception ex)
            {
                log.Error("In bien ban kinh vo {0}: {1}", strID1, ex);
                Msg.Error("Không in được biên bản: " + ex.Message);
            }
        }

        // ===================== Grid events =====================
        void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            // Rows added in the grid get the same defaults as scanned rows, but no cause, so a
            // forgotten cause blocks saving.
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "LamLai"] = true; // mặc định làm lại (cắt bù) — nguyên vẹn thì bỏ tick
            g[e.Row, "Huy"] = 0;
            // NguyenNhan: KHÔNG set mặc định — để trống thì lúc lưu không cho lưu (KiemTraTruocKhiLuu).
        }

        void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            // Every cell edit recomputes the totals, so a changed M2 or a removed code shows up in
            // the footer at once.
            TinhTongTien();
        }

        void txtGhiChu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                txtQuetTam.Focus();
        }

        // ===================== QUÉT MÃ TẤM VỠ =====================
        // Quét/gõ Enter → tìm tấm, kiểm tra đã có trong phiếu hoặc đã ghi vỡ chưa → thêm dòng.
        // Nguyên nhân chọn trên lưới; thiếu thì chặn khi lưu (KiemTraTruocKhiLuu).
        void txtQuetTam_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter acts. SuppressKeyPress stops the KeyPress event, so the box never
            // receives an Enter character.
            if (e.KeyCode != Keys.Return) return;
            e.Handled = true;
            e.SuppressKeyPress = true;

            string ma = (txtQuetTam.Text ?? "").Trim();
            // The box is cleared before any check, so each scan starts empty even when the code is
            // rejected.
            txtQuetTam.Text = "";
            if (ma.Length == 0) return;

            // Scanning is refused in read-only mode, so a saved voucher can't gain rows unless the
            // user switches to Edit or New.
            if (Mode == Status_Form.ReadOnly)
            {
                BaoQuet("Bấm Sửa (F2) hoặc Thêm (F3) trước khi quét tấm.", false);
                return;
            }
            try
            {
                // Mỗi tấm chỉ quét 1 lần trong một phiếu
                var trung = entity.dtItem.Rows.Cast<DataRow>().Where(x => x.CanAccess()).Any(
                    x => string.Equals(CoreCols.GetString("MaTam", x), ma, StringComparison.OrdinalIgnoreCase));
                // Unlike KiemTraTruocKhiLuu, this compares the stored MaTam without trimming it.
                if (trung)
                {
                    BaoQuet("Tấm " + ma + " đã có trong phiếu.", false);
                    return;
                }

                DataRow tam = PhieuVoRepository.TimTam(ma);
                // kiemTraVo is true, so a scanned sheet already recorded as broken on another
                // voucher is refused.
                string ly = LyDoKhongNhanTam(tam, ma, kiemTraVo: true);
                if (ly != null)
                {
                    BaoQuet(ly, false);
                    return;
                }

                // The row goes straight into dtItem, so the defaults that g_AfterAddRow would set
                // are written here by hand.
                DataRow row = entity.dtItem.NewRow();
                row["ID1"] = strID1;
                row["Huy"] = 0;
                row["LamLai"] = true; // mặc định làm lại (cắt bù)
                DienTam(row, tam);
                entity.dtItem.Rows.Add(row);
                TinhTongTien();

                // Example: sheet T2611-0001 with M2 1234.5 shows "✓ T2611-0001 · <order> · 1,234.5
                // m² — chọn nguyên nhân." in the success style.
                BaoQuet("✓ " + ma + " · " + CoreCols.GetString("SoLenh", tam) + " · " + CoreCols.GetDouble("M2", tam).ToString("#,##0.###") + " m² — chọn nguyên nhân.", true);
            }
            catch (Exception ex)
            {
                log.Error("Quet tam vo {0}: {1}", ma, ex);
                BaoQuet("Lỗi: " + ex.Message, false);
            }
            finally
            {
                // Focus returns to the scan box on every path, including rejections and errors, so
                // the next scan can follow at once.
                txtQuetTam.Focus();
            }
        }

        // Lý do KHÔNG nhận một tấm. kiemTraVo=true khi quét: tấm đã ghi vỡ sẵn → từ chối nhập lại.
        private string LyDoKhongNhanTam(DataRow tam, string ma, bool kiemTraVo)
        {
            // Returns null when the sheet is accepted, otherwise the first reason found: not
            // found, then status 9, then (only when kiemTraVo is set) already broken.
            if (tam == null)
                return "Không tìm thấy tấm " + ma + ".";
            if (CoreCols.GetInt("TrangThai", tam, 0) == 9)
                return "Tấm " + ma + " thuộc lệnh " + CoreCols.GetString("SoLenh", tam) + " đã hủy.";
            if (kiemTraVo && CoreCols.GetBool("DaVo", tam, false))
                return "Tấm " + ma + " đã ghi vỡ ở phiếu " + CoreCols.GetString("PhieuVo", tam) + ".";
            return null;
        }

        private static void DienTam(DataRow r, DataRow tam)
        {
            // Copies the looked-up sheet into the detail row and overwrites whatever was typed in
            // MaTam. KichThuoc is text: DoDai 2440 and DoRong 1830 give "2,440 × 1,830".
            r["MaTam"] = CoreCols.GetString("MaTam", tam);
            r["TamID"] = CoreCols.GetLong("TamID", tam);
            r["LenhID"] = CoreCols.GetLong("LenhID", tam);
            r["SoLenh"] = CoreCols.GetString("SoLenh", tam);
            r["TenKH"] = CoreCols.GetString("TenKH", tam);
            r["MaHang"] = CoreCols.GetString("MaHang", tam);
            r["DoDai"] = CoreCols.GetDouble("DoDai", tam);
            r["DoRong"] = CoreCols.GetDouble("DoRong", tam);
            r["M2"] = CoreCols.GetDouble("M2", tam);
            r["KichThuoc"] = CoreCols.GetDouble("DoDai", tam).ToString("#,##0.###") + " × " + CoreCols.GetDouble("DoRong", tam).ToString("#,##0.###");
            r["DaQua"] = PhieuVoRepository.DaQua(tam);
        }

        private void BaoQuet(string text, bool ok)
        {
            // The label uses one color for success and another for a rejection or error.
            lblKetQuaQuet.ForeColor = ok ? Color.FromArgb(0x16, 0xA3, 0x4A) : Color.FromArgb(0xDC, 0x26, 0x26);
            lblKetQuaQuet.Text = text;
        }

        // =====================================================================
        // Thanh quét/gõ mã tấm vỡ, nút và drawer hướng dẫn — dựng trong code.
        // =====================================================================
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container, then the base form, which owns the controls added
            // in InitializeComponent.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Added to pnTop, the top button bar, in InitializeComponent; its Click toggles the guide
        /// drawer.
        /// </summary>
        private FontAwesome.Sharp.NormalButton btnHuongDan = null;
        /// <summary>
        /// Starts hidden and is added to the form itself, not to a tab, so it can cover the area
        /// below pnTop.
        /// </summary>
        private SydaraHuongDanDrawer drwHuongDan = null;
        /// <summary>
        /// Adds the 44-pixel scan bar at the top of tabPageInfo and moves the grid to y=45 below
        /// it. MaTam becomes the grid's required column. The help button goes into pnTop, and the
        /// drawer is put at the front of the form's controls so it draws over the tabs.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
            this.flpQuet = new CustomFlowLayoutPanel();
            this.lblQuet = new Label();
            this.txtQuetTam = new ModernSearchBox();
            this.lblKetQuaQuet = new Label();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.flpQuet.SuspendLayout();
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.btnHuongDan = new FontAwesome.Sharp.NormalButton();
			this.drwHuongDan = new SydaraHuongDanDrawer();
            // tabPageInfo — thanh quét nằm trên lưới
            this.tabPageInfo.Controls.Add(this.flpQuet);
            this.tabPageInfo.Controls.SetChildIndex(this.gFooter, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.flpQuet, 0);
            // g — chừa đầu lưới cho thanh quét
            this.g.aaColNotNull = "MaTam";
            this.g.Location = new System.Drawing.Point(3, 45);
            this.g.RowTemplate.Height = 32;
            // flpQuet (ngang trên cùng tab Thông tin)
            this.flpQuet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flpQuet.BackColor = Color.FromArgb(0xFE, 0xF2, 0xF2);
            this.flpQuet.Controls.Add(this.lblQuet);
            this.flpQuet.Controls.Add(this.txtQuetTam);
            this.flpQuet.Controls.Add(this.lblKetQuaQuet);
            this.flpQuet.Location = new System.Drawing.Point(0, 0);
            this.flpQuet.Name = "flpQuet";
            this.flpQuet.Padding = new System.Windows.Forms.Padding(8, 4, 8, 4);
            this.flpQuet.Size = new System.Drawing.Size(1224, 44);
            this.flpQuet.TabIndex = 10003;
            this.flpQuet.WrapContents = false;
            // lblQuet
            this.lblQuet.AutoSize = true;
            this.lblQuet.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblQuet.ForeColor = Color.FromArgb(0x99, 0x1B, 0x1B);
            this.lblQuet.Location = new System.Drawing.Point(8, 12);
            this.lblQuet.Name = "lblQuet";
            this.lblQuet.Size = new System.Drawing.Size(180, 17);
            this.lblQuet.TabIndex = 0;
            this.lblQuet.Text = "Quét / gõ mã tấm vỡ, Enter:";
            this.lblQuet.Margin = new Padding(0, 8, 10, 0);
            // txtQuetTam
            this.txtQuetTam.BackColor = Color.White;
            this.txtQuetTam.BorderColor = Color.FromArgb(0xDC, 0x26, 0x26);
            this.txtQuetTam.BorderRadius = 6;
            this.txtQuetTam.BorderThickness = 1f;
            this.txtQuetTam.FocusBorderColor = Color.Empty;
            this.txtQuetTam.Location = new System.Drawing.Point(198, 4);
            this.txtQuetTam.Margin = new Padding(0, 0, 12, 0);
            this.txtQuetTam.Name = "txtQuetTam";
            this.txtQuetTam.Padding = new Padding(12, 8, 30, 8);
            this.txtQuetTam.PlaceholderText = "T2611-0001";
            this.txtQuetTam.Size = new System.Drawing.Size(240, 34);
            this.txtQuetTam.TabIndex = 1;
            this.txtQuetTam.Tag = "N";
            // lblKetQuaQuet
            this.lblKetQuaQuet.AutoSize = true;
            this.lblKetQuaQuet.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.lblKetQuaQuet.ForeColor = Color.FromArgb(0x47, 0x55, 0x69);
            this.lblKetQuaQuet.Location = new System.Drawing.Point(450, 12);
            this.lblKetQuaQuet.Margin = new Padding(0, 8, 0, 0);
            this.lblKetQuaQuet.Name = "lblKetQuaQuet";
            this.lblKetQuaQuet.Size = new System.Drawing.Size(0, 17);
            this.lblKetQuaQuet.TabIndex = 2;
            // ===== [Hướng dẫn] nút trên thanh nút =====
            this.pnTop.Controls.Add(this.btnHuongDan);
            this.btnHuongDan.BackColor = System.Drawing.Color.White;
            this.btnHuongDan.BorderColor = Color.FromArgb(0xD5, 0xDB, 0xE1);
            this.btnHuongDan.BorderRadius = 6;
            this.btnHuongDan.BorderSize = 1;
            this.btnHuongDan.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHuongDan.FlatAppearance.BorderSize = 0;
            this.btnHuongDan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHuongDan.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.btnHuongDan.ForeColor = System.Drawing.Color.FromArgb(0x1B, 0x21, 0x29);
            this.btnHuongDan.IconChar = FontAwesome.Sharp.IconChar.CircleQuestion;
            this.btnHuongDan.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnHuongDan.IconSize = 16;
            this.btnHuongDan.Kind = FontAwesome.Sharp.ButtonKind.Action;
            this.btnHuongDan.Margin = new System.Windows.Forms.Padding(3, 3, 12, 3);
            this.btnHuongDan.Name = "btnHuongDan";
            this.btnHuongDan.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnHuongDan.Size = new System.Drawing.Size(128, 34);
            this.btnHuongDan.TabIndex = 200;
            this.btnHuongDan.TabStop = false;
            this.btnHuongDan.Text = "Hướng dẫn";
            this.btnHuongDan.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHuongDan.UseVisualStyleBackColor = false;
            this.btnHuongDan.Variant = FontAwesome.Sharp.ButtonVariant.Outlined;
            this.btnHuongDan.Click += new System.EventHandler(this.btnHuongDan_Click);

            // ===== [Hướng dẫn] drawer =====
            this.Controls.Add(this.drwHuongDan);
            this.drwHuongDan.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.drwHuongDan.Location = new System.Drawing.Point(876, 50);
            this.drwHuongDan.MoTa = "Ghi lại tấm kính bị vỡ trong sản xuất và cho cắt lại tấm mới. Lưu là có hiệu lực ngay.";
            this.drwHuongDan.Name = "drwHuongDan";
            this.drwHuongDan.Size = new System.Drawing.Size(420, 671);
            this.drwHuongDan.TabIndex = 10004;
            this.drwHuongDan.TieuDe = "Cách lập phiếu vỡ kính";
            this.drwHuongDan.Visible = false;
            // Form
            this.ClientSize = new System.Drawing.Size(1296, 721);
            this.Controls.SetChildIndex(this.drwHuongDan, 0);
            this.Name = S06F_PhieuVoKinh.MauIn;
            this.Text = "PHIẾU VỠ KÍNH";
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.flpQuet.ResumeLayout(false);
            this.flpQuet.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

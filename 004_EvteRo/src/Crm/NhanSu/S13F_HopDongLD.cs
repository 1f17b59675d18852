/*
 * Edits one labour contract: a header row plus a table of salary items, both loaded through
 * HopDongRepository. For a new contract, NewMode fills defaults from one of two sources: the
 * contract being re-signed (taiKyTu) or the chosen employee's profile (maNVMacDinh). Editor change
 * handlers suggest an expiry date, recompute the duration text and refresh the header. The dangGan
 * flag stops those handlers from reacting while code itself writes values. Saving checks the row
 * with HopDongRepository.KiemTra and then writes the contract and its items in one transaction.
 * Cancel, terminate, re-sign, print and Word export act on the saved contract, and state-changing
 * actions reload it in view mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using DataFuncs = PrineVo.Core.DataFuncs;
using PrineVo.Controls;
using PrineVo.Core;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_DanhMuc;

namespace EvteRo.Crm.NhanSu
{
    /****
     * Hợp đồng lao động — mỗi bản ghi = một hợp đồng của một nhân viên.
     ****/
    [MenuForm("S13F_HopDongLD", "S13F_HopDongLD")]
    public class S13F_HopDongLD : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Status colours used by CapNhatTinhTrang: green for active, orange for unsaved or near
        /// expiry, red for expired (and for "KT" salary-item badges), grey for cancelled,
        /// terminated or re-signed.
        /// </summary>
        static readonly System.Drawing.Color MauXanh = System.Drawing.Color.FromArgb(22, 163, 74);
        static readonly System.Drawing.Color MauCam = System.Drawing.Color.FromArgb(217, 119, 6);
        static readonly System.Drawing.Color MauDo = System.Drawing.Color.FromArgb(220, 38, 38);
        static readonly System.Drawing.Color MauXam = System.Drawing.Color.FromArgb(100, 116, 139);

        // Khoản lương của hợp đồng hiện hành — nạp cùng hợp đồng, gán vào lưới sau khi loading.
        System.Data.DataTable dtKhoanLuong;
        /// <summary>
        /// Backing cache for the Loai property; filled on first use and kept for the life of the
        /// form.
        /// </summary>
        Dictionary<string, LoaiHopDongInfo> dsLoai;
        /// <summary>
        /// True while code writes editors or drInfo, so DoiLoai, GoiYHetHan and DoiNhanVien ignore
        /// the ValueChanged events this raises.
        /// </summary>
        bool dangGan;
        /// <summary>
        /// Re-entrancy guard: SetBounds in DatTrongPanelCuon raises stkTrang.SizeChanged, which
        /// calls the same method again.
        /// </summary>
        bool dangDatPanel;
        /// <summary>
        /// Employee code preset by TaoMoi; null or empty for every other entry point.
        /// </summary>
        readonly string maNVMacDinh;
        /// <summary>
        /// ID of the contract being re-signed when opened through TaiKy, otherwise 0. NewMode,
        /// cboMaNV enablement and the header text all branch on it being above 0.
        /// </summary>
        readonly long taiKyTu;
        /// <summary>
        /// Public entry points: an empty id opens a blank new contract, a non-empty id opens that
        /// contract.
        /// </summary>
        public S13F_HopDongLD() : this("") { }
        public S13F_HopDongLD(string id) : this(id, null, 0) { }
        /// <summary>
        /// Shared constructor; InitializeComponent must run first because the handlers wired below
        /// reference its controls.
        /// </summary>
        S13F_HopDongLD(string id, string maNV, long taiKy) : base()
        {
            InitializeComponent();

            maNVMacDinh = maNV;
            taiKyTu = taiKy;

            this.strID1 = id;
            Mode = string.IsNullOrEmpty(id) ? Status_Form.eInsert : Status_Form.eReadOnly;

            // Runs on each data load: the contract row and its salary items. An id that does not
            // parse gives key 0, the same key NewMode and GanLuoi use to get an empty item table.
            Entity.LoadInfoAction = () =>
            {
                this.dtInfo = HopDongRepository.LoadHopDong(this.strID1);
                long.TryParse(this.strID1 ?? "", out var k);
                dtKhoanLuong = HopDongRepository.LoadKhoanLuong(k);
            };

            // Only signing date and expiry are set up this way; elsewhere these two are tested
            // with NgayTuyChon.LaTrong and may be saved as DBNull, while the start date uses the
            // year-1900 check instead.
            foreach (var dp in new[] { dtpNgayKy, dtpNgayHetHan })
            {
                NgayTuyChon.Gan(dp);
            }

            // Cụm tự nối nhau: hiệu lực kéo gợi ý hết hạn; hai cái kéo thời hạn.
            dtpNgayHieuLuc.ValueChanged += (s, e) => { GoiYHetHan(false); CapNhatThoiHan(); };
            // Changing expiry only refreshes the duration and never triggers a new suggestion.
            dtpNgayHetHan.ValueChanged += (s, e) => CapNhatThoiHan();
            // Đổi loại → loại mới quyết định có hạn không và mặc định BH/thuế.
            cboMaLoai.ValueChanged += (s, e) => DoiLoai();
            cboMaNV.ValueChanged += (s, e) => DoiNhanVien();

            // Draws the TenLoai cells as coloured badges; see ChipLoaiKhoan.
            gKhoanLuong.CustomBadgeEvaluator = ChipLoaiKhoan;
            // CapNhatTieuDe passes these buttons to TieuDeDanhMuc.CanhNhan, so the header is
            // refreshed each time one of them moves or the form title changes.
            foreach (var c in new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC })
            {
                c.LocationChanged += (s, e) => CapNhatTieuDe();
            }
            this.TextChanged += (s, e) => CapNhatTieuDe();
            // Both the panel's size and the stack's own size affect the stack bounds and the
            // scroll range, so either change re-runs the layout.
            pnlTrang.Resize += (s, e) => DatTrongPanelCuon();
            stkTrang.SizeChanged += (s, e) => DatTrongPanelCuon();
        }

        /// <summary>Hợp đồng mới cho nhân viên.</summary>
        public static S13F_HopDongLD TaoMoi(string maNV) => new S13F_HopDongLD("", maNV, 0);

        /// <summary>Tái ký: mở sẵn bản nháp cho hợp đồng mới của cùng nhân viên.</summary>
        public static S13F_HopDongLD TaiKy(long idCu) => new S13F_HopDongLD("", null, idCu);

        /// <summary>
        /// Lays out the stack inside the scroll panel by hand. The stack gets the panel's inner
        /// width and is shifted by the scroll offset, and AutoScrollMinSize is set so the scroll
        /// range covers the whole stack height. Each property is written only when it differs,
        /// which limits extra layout events.
        /// </summary>
        void DatTrongPanelCuon()
        {
            if (dangDatPanel) return;
            dangDatPanel = true;
            try
            {
                // Math.Max keeps the width at 0 when the panel is narrower than its padding.
                // Example: client width 1440 with padding 8 on each side gives w = 1424.
                int w = Math.Max(0, pnlTrang.ClientSize.Width - pnlTrang.Padding.Horizontal);
                // AutoScrollPosition.Y is 0 or negative, so scrolling down 200 gives top = 8 − 200
                // = −192. Example for the scroll range below: stack height 1020 plus vertical
                // padding 16 gives a minimum height of 1036.
                int top = pnlTrang.Padding.Top + pnlTrang.AutoScrollPosition.Y;
                if (stkTrang.Left != pnlTrang.Padding.Left || stkTrang.Top != top || stkTrang.Width != w)
                    stkTrang.SetBounds(pnlTrang.Padding.Left, top, w, stkTrang.Height);
                var min = new Size(0, stkTrang.Height + pnlTrang.Padding.Vertical);
                if (pnlTrang.AutoScrollMinSize != min)
                    pnlTrang.AutoScrollMinSize = min;
            }
            finally { dangDatPanel = false; }
        }

        /// <summary>
        /// Attaches lookup sources to the employee, type and department combos and to the MaKhoan
        /// column editor of the salary grid.
        /// </summary>
        protected override void Setupform()
        {
            cboMaNV.LookupKey = typeof(LookupNhanVien);
            cboMaLoai.LookupKey = typeof(LookupNsLoaiHopDong);
            cboMaBoPhan.aaInsertRowNull = true;
            cboMaBoPhan.LookupKey = typeof(LookupBoPhan);

            this.gKhoanLuong.RegisterComboEditor("MaKhoan", "LookupNsKhoanLuong");
        }
        protected override Action<DbExecutor> FetchIdAction => db =>
        {
        };

        Dictionary<string, LoaiHopDongInfo> Loai => dsLoai ?? (dsLoai = HopDongRepository.LoadLoai());
        /// <summary>
        /// Null when no type is selected or the selected code is not in the dictionary; callers
        /// treat null like a type that has a term.
        /// </summary>
        LoaiHopDongInfo LoaiDangChon => Loai.TryGetValue(cboMaLoai.SelectedValue ?? "", out var k) ? k : null;
        /// <summary>
        /// 0 for a new contract or an id that does not parse; the action buttons treat 0 as
        /// "nothing saved yet".
        /// </summary>
        long IdHopDong => long.TryParse(strID1 ?? "", out var k) ? k : 0;
        /// <summary>
        /// Falls back to 1 when there is no row or the column is DBNull, so an unsaved contract
        /// counts as status 1.
        /// </summary>
        int TrangThai => Entity.drInfo != null && Entity.drInfo["TrangThai"] != DBNull.Value ? Convert.ToInt32(Entity.drInfo["TrangThai"]) : 1;

        // =====================================================================
        // Vòng đời
        // =====================================================================

        protected override void NewMode()
        {
            // Order matters: fixed defaults come first, then one prefill source may overwrite
            // type, dates and salary, and the expiry suggestion runs last so it uses the final
            // type and start date. All of it runs under dangGan so no handler fires.
            var dr = Entity.drInfo;
            dangGan = true;
            try
            {
                CoreCols.SetValue("TrangThai", dr, 1);
                CoreCols.SetValue("NgayKy", dr, DateTime.Today);
                CoreCols.SetValue("NgayHieuLuc", dr, DateTime.Today);
                CoreCols.SetValue("MaLoai", dr, "XDTH");
                CoreCols.SetValue("CoDongBH", dr, true);
                CoreCols.SetValue("KhauTruThue10", dr, false);
                // Re-signing takes precedence; a preset employee is ignored when taiKyTu is set.
                if (taiKyTu > 0)
                {
                    DienTuHopDongCu(dr);
                }
                else if (!string.IsNullOrEmpty(maNVMacDinh))
                {
                    CoreCols.SetValue("MaNV", dr, maNVMacDinh);
                    DienTuHoSo(dr, maNVMacDinh);
                }
                // Runs only when expiry is still DBNull, which DienTuHopDongCu always leaves. When
                // it runs, the type's insurance and tax defaults overwrite the values set above.
                if (Loai.TryGetValue(CoreCols.GetString("MaLoai", dr), out var l) && dr["NgayHetHan"] == DBNull.Value)
                {
                    var hh = HopDongService.GoiYNgayHetHan(l, CoreCols.GetDateTime("NgayHieuLuc", dr));
                    // A null suggestion keeps expiry as DBNull.
                    dr["NgayHetHan"] = hh.HasValue ? (object)hh.Value : DBNull.Value;
                    CoreCols.SetValue("CoDongBH", dr, l.MacDinhDongBH);
                    CoreCols.SetValue("KhauTruThue10", dr, l.MacDinhKhauTru10);
                }
            }
            finally { dangGan = false; }
            // Ensures the grid always gets a table, even when no load filled dtKhoanLuong.
            if (dtKhoanLuong == null) dtKhoanLuong = HopDongRepository.LoadKhoanLuong(0);
            GanLuoi();
        }

        /// <summary>Tái ký ngay: kế thừa chức vụ/bộ phận/lương/khoản lương từ hợp đồng cũ, bắt đầu sau ngày cuối của hợp đồng cũ.</summary>
        void DienTuHopDongCu(DataRow dr)
        {
            // Reloads the old contract by ID; if it is not found, the form keeps the plain
            // defaults.
            var dt = HopDongRepository.LoadHopDong(taiKyTu.ToString());
            if (dt.Rows.Count == 0) return;
            var dr0 = dt.Rows[0];
            var cu = HopDongRepository.TuDong(dr0);
            foreach (var tenCot in new[] { "MaNV", "ChucVu", "MaBoPhan", "NoiLamViec", "CongViec", "ThoiGioLamViec", "HinhThucTraLuong", "LuongCoBan", "LuongDongBH", "DaiDienCongTy", "ChucVuDaiDien" })
            {
                // Bảng đích có thể thiếu cột — bỏ qua thay vì ném exception làm hỏng cả form.
                if (dr.Table.Columns.Contains(tenCot)) dr[tenCot] = dr0[tenCot];
            }
            // The new start is the day after the old contract's last day, or today if it has none.
            // It is never earlier than the day after the old start. Example: no last day and an
            // old start of tomorrow gives the day after tomorrow.
            var batDau = (cu.NgayCuoi ?? DateTime.Today.AddDays(-1)).AddDays(1);
            if (batDau < cu.NgayHieuLuc.AddDays(1)) batDau = cu.NgayHieuLuc.AddDays(1);
            dr["NgayHieuLuc"] = batDau;
            // Signing date is today, unless the new start is earlier than today, in which case it
            // is the start date. It is never after the start.
            dr["NgayKy"] = DateTime.Today < batDau ? DateTime.Today : batDau;
            // Salary is what QuyetDinhService.LuongTaiNgay computes for the day before the new
            // start, over the employee's contracts and decision events, with the old contract's
            // amounts passed in as well.
            var snap = QuyetDinhService.LuongTaiNgay(HopDongRepository.DanhSachCuaNV(null, cu.MaNV), QuyetDinhRepository.SuKienCuaNV(null, cu.MaNV), batDau.AddDays(-1),
                cu.LuongCoBan, cu.LuongDongBH);
            dr["LuongCoBan"] = snap.LuongCoBan;
            dr["LuongDongBH"] = snap.LuongDongBH;
            // This link is what CapNhatTinhTrang counts to show the old contract as re-signed and
            // to disable its re-sign button.
            dr["HopDongTruocID"] = cu.ID;
            CoreCols.SetValue("HopDongTruoc", dr, cu.SoHopDong);
            dr["MaLoai"] = HopDongService.GoiYLoaiTaiKy(cu, HopDongRepository.DanhSachCuaNV(null, cu.MaNV));
            // Cleared so NewMode suggests an expiry for the newly chosen type.
            dr["NgayHetHan"] = DBNull.Value;
            // Sao chép khoản lương cũ rồi đánh dấu Added để các dòng được ghi như dòng mới.
            dtKhoanLuong = HopDongRepository.LoadKhoanLuong(cu.ID).Copy();
            // Keys are cleared so the copied rows no longer point at the old contract.
            // AcceptChanges comes before SetAdded because ADO.NET accepts SetAdded only on rows in
            // the Unchanged state.
            foreach (DataRow r in dtKhoanLuong.Rows) { r["RowID"] = DBNull.Value; r["HopDongID"] = DBNull.Value; }
            dtKhoanLuong.AcceptChanges();
            foreach (DataRow r in dtKhoanLuong.Rows) r.SetAdded();
        }

        /// <summary>Dựng mặc định từ hồ sơ nhân viên: chức vụ + bộ phận + lương (khi có) + đoán loại.</summary>
        void DienTuHoSo(DataRow dr, string maNV)
        {
            // Profile fields are copied only when the profile exists. Salary is copied only when
            // the profile's basic salary is above 0, so a zero never replaces the default.
            var ho = NhanSuRepository.LoadHoSo(maNV);
            if (ho.Rows.Count > 0)
            {
                var hs = ho.Rows[0];
                CoreCols.SetValue("ChucVu", dr, CoreCols.GetString("ChucVu", hs));
                CoreCols.SetValue("MaBoPhan", dr, CoreCols.GetString("MaBoPhan", hs));
                if (CoreCols.GetDouble("LuongCoBan", hs) > 0)
                {
                    CoreCols.SetValue("LuongCoBan", dr, CoreCols.GetDouble("LuongCoBan", hs));
                    CoreCols.SetValue("LuongDongBH", dr, CoreCols.GetDouble("LuongDongBH", hs));
                }
                // Ngày vào làm trong tương lai → mặc định ngày hiệu lực theo đó.
                var vao = NhanSuRepository.NgayGiaTri(hs, "NgayVaoLam");
                if (vao.HasValue && vao.Value > DateTime.Today) dr["NgayHieuLuc"] = vao.Value;
            }
            // Runs after the profile copy, so a counting, active (status 1) contract with a last
            // day overrides a future join date with the day after that last day. With no counting
            // contract at all the type becomes "TV"; otherwise the default type stays.
            var lt = HopDongRepository.DanhSachCuaNV(null, maNV).Where(x => x.ConTinh).ToList();
            var cu = lt.OrderByDescending(x => x.NgayHieuLuc).FirstOrDefault();
            if (cu != null && cu.NgayCuoi.HasValue && cu.TrangThai == 1)
            {
                dr["NgayHieuLuc"] = cu.NgayCuoi.Value.AddDays(1);
                dr["MaLoai"] = HopDongService.GoiYLoaiTaiKy(cu, lt);
            }
            else if (lt.Count == 0) dr["MaLoai"] = "TV";
        }

        /// <summary>
        /// Read-only and edit modes rebind the grid to the loaded items; the After*Mode hooks then
        /// sync the editors.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            GanLuoi();
        }

        protected override void EditMode()
        {
            GanLuoi();
        }

        /// <summary>
        /// All three After*Mode hooks call DongBoO, so the combos, date editors and status panel
        /// match drInfo once the base class has filled the controls.
        /// </summary>
        protected override void AfterNewMode()
        {
            DongBoO();
        }

        protected override void AfterEditMode()
        {
            DongBoO();
        }

        protected override void AfterReadOnlyMode()
        {
            DongBoO();
        }

        /// <summary>Đồng bộ editor với drInfo: chỉ gán lại combo khi mã khác giá trị cột.</summary>
        void DongBoO()
        {
            // Each combo's column name is its control name without the first three characters
            // (cboMaNV → MaNV). SetValue runs only when the codes differ case-insensitively, to
            // avoid needless ValueChanged events. Duration and status are recomputed after dangGan
            // is released.
            var dr = Entity.drInfo;
            if (dr == null) return;
            dangGan = true;
            try
            {
                foreach (var edt in new SydaraComboBox[] { cboMaNV, cboMaLoai, cboMaBoPhan })
                {
                    var want = CoreCols.GetString(edt.Name.Substring(3), dr);
                    if (!string.Equals(edt.SelectedValue ?? "", want ?? "", StringComparison.OrdinalIgnoreCase))
                        edt.SetValue(want);
                }
                txtHopDongTruoc.Text = CoreCols.GetString("HopDongTruoc", dr);
                NgayTuyChon.DongBo(dtpNgayKy, NhanSuRepository.NgayGiaTri(dr, "NgayKy"));
                NgayTuyChon.DongBo(dtpNgayHetHan, NhanSuRepository.NgayGiaTri(dr, "NgayHetHan"));
            }
            finally { dangGan = false; }
            CapNhatThoiHan();
            CapNhatTinhTrang();
        }

        /// <summary>
        /// Only status 1 can be edited; the warning is shown and the base check is skipped.
        /// </summary>
        protected override bool PreEdit()
        {
            if (TrangThai != 1) { Msg.Warning("Chỉ sửa được hợp đồng đang hiệu lực."); return false; }
            return base.PreEdit();
        }

        /// <summary>
        /// The status panel depends on the mode that base.ApplyControls has just set.
        /// </summary>
        protected override void ApplyControls()
        {
            base.ApplyControls();
            CapNhatTinhTrang();
        }

        /// <summary>Bật/tắt editor theo chế độ.</summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            // Also called while switching modes; sua is true for new and edit, false for view.
            var sua = Entity.IsNewMode || Entity.IsEditMode;
            // Tính toán, không nhập — khóa ngay cả khi đang sửa.
            txtThoiHan.AllowEdit = false;
            // Chỉ gán qua luồng Tái ký.
            txtHopDongTruoc.AllowEdit = false;
            // Nhân viên chỉ chọn khi thêm mới, không phải tái ký.
            cboMaNV.Enabled = Entity.IsNewMode && taiKyTu <= 0;
            // Số hợp đồng chỉ đặt khi tạo.
            txtSoHopDong.AllowEdit = Entity.IsNewMode;
            var lk = LoaiDangChon;
            // Expiry can be edited only while editing, and only when the type has a term or no
            // type is known.
            dtpNgayHetHan.Enabled = sua && (lk == null || lk.CoThoiHan);
            gKhoanLuong.AllowEditing = sua;
            gKhoanLuong.AllowAddNew = sua;
            gKhoanLuong.AllowDelete = sua;
            btnThemDong.Enabled = sua;
            CapNhatTieuDe();
            CapNhatTinhTrang();
        }

        /// <summary>
        /// Shows the mode badge, then joins the contract number and employee name with " · ",
        /// skipping blank parts. Example: no number yet and name "A" gives just "A".
        /// </summary>
        void CapNhatTieuDe()
        {
            lblTrangThai.Text = Entity.IsNewMode ? (taiKyTu > 0 ? "Tái ký" : "Thêm mới") : Entity.IsEditMode ? "Đang sửa" : "Đang xem";
            TieuDeDanhMuc.CanhNhan(this, lblTrangThai, lblMaTen, btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC);
            var dr = Entity.drInfo;
            string so = dr == null ? "" : CoreCols.GetString("SoHopDong", dr);
            string ten = dr == null ? "" : CoreCols.GetString("TenNV", dr);
            // Chưa có tên trong bản ghi thì lấy tên từ combo nhân viên.
            if (string.IsNullOrEmpty(ten) && !string.IsNullOrEmpty(cboMaNV.SelectedValue)) ten = cboMaNV.aaValueName;
            lblMaTen.Text = string.Join(" · ", new[] { so, ten }.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        /// <summary>
        /// When suppressed or not editing, it only refreshes the duration. Otherwise it copies the
        /// type's insurance and tax defaults into the toggles, clears expiry for a type without a
        /// term, then forces a new suggestion.
        /// </summary>
        void DoiLoai()
        {
            if (dangGan || !Entity.IsNewMode && !Entity.IsEditMode) { CapNhatThoiHan(); return; }
            var k = LoaiDangChon;
            if (k != null)
            {
                chkCoDongBH.Checked = k.MacDinhDongBH;
                chkKhauTruThue10.Checked = k.MacDinhKhauTru10;
                if (!k.CoThoiHan) NgayTuyChon.DatTrong(dtpNgayHetHan);
            }
            // Mode is not tested here because the early return already covers non-editing states.
            dtpNgayHetHan.Enabled = k == null || k.CoThoiHan;
            GoiYHetHan(true);
            CapNhatThoiHan();
        }

        /// <summary>Gợi ý ngày hết hạn theo loại khi loại có thời hạn.</summary>
        void GoiYHetHan(bool doiLoai)
        {
            // Skips when suppressed, when not editing, when the type has no term or is unknown, or
            // when the start date counts as empty.
            if (dangGan || !Entity.IsNewMode && !Entity.IsEditMode) return;
            var k = LoaiDangChon;
            // Năm ≤ 1900 coi là ngày rỗng.
            var tu = dtpNgayHieuLuc.Value.Date;
            if (k == null || !k.CoThoiHan || tu.Year <= 1900) return;
            // Khi sửa, chỉ gợi ý lúc đổi loại hoặc khi ngày hết hạn còn trống.
            if (!doiLoai && !NgayTuyChon.LaTrong(dtpNgayHetHan) && !Entity.IsNewMode) return;
            var goi = HopDongService.GoiYNgayHetHan(k, tu);
            // A null suggestion leaves the editor unchanged.
            if (goi.HasValue) dtpNgayHetHan.Value = goi.Value;
        }

        /// <summary>
        /// The header always refreshes. Profile filling happens only for a new, non-re-sign
        /// contract with an employee selected, and only into fields still blank. Errors are logged,
        /// not shown.
        /// </summary>
        void DoiNhanVien()
        {
            CapNhatTieuDe();
            if (dangGan || !Entity.IsNewMode || taiKyTu > 0 || string.IsNullOrEmpty(cboMaNV.SelectedValue)) return;
            // Chỉ điền chỗ còn trống — không ghi đè nhập tay.
            try
            {
                var ho = NhanSuRepository.LoadHoSo(cboMaNV.SelectedValue);
                if (ho.Rows.Count == 0) return;
                var hs = ho.Rows[0];
                if (string.IsNullOrWhiteSpace(txtChucVu.Text))
                    txtChucVu.Text = CoreCols.GetString("ChucVu", hs);
                if (string.IsNullOrEmpty(cboMaBoPhan.SelectedValue) && !string.IsNullOrEmpty(CoreCols.GetString("MaBoPhan", hs)))
                    cboMaBoPhan.SetValue(CoreCols.GetString("MaBoPhan", hs));
                // Insurance salary is copied only together with basic salary, and only when basic
                // salary is 0 or less.
                if (txtLuongCoBan.NumValue <= 0 && CoreCols.GetDouble("LuongCoBan", hs) > 0)
                {
                    txtLuongCoBan.NumValue = CoreCols.GetDouble("LuongCoBan", hs);
                    txtLuongDongBH.NumValue = CoreCols.GetDouble("LuongDongBH", hs);
                }
            }
            catch (Exception ex) { log.Warn("Dien tu ho so: {0}", ex.Message); }
        }

        /// <summary>Thời hạn hiển thị ở txtThoiHan — công thức nằm trong HopDongService.ThoiHanText.</summary>
        void CapNhatThoiHan()
        {
            // The end date is null when expiry is empty or the type has no term, which gives the
            // open-ended text. An end date before the start gives blank text.
            var bd = dtpNgayHieuLuc.Value.Date;
            var k = LoaiDangChon;
            // Năm ≤ 1900 coi là ngày rỗng.
            if (bd.Year <= 1900) { txtThoiHan.Text = ""; return; }
            var kt = NgayTuyChon.LaTrong(dtpNgayHetHan) || (k != null && !k.CoThoiHan) ? (DateTime?)null : dtpNgayHetHan.Value.Date;
            txtThoiHan.Text = kt.HasValue && kt.Value < bd ? "" : HopDongService.ThoiHanText(bd, kt);
        }

        /// <summary>Trạng thái hợp đồng kèm dòng chi tiết; bật/tắt các nút thao tác theo trạng thái.</summary>
        void CapNhatTinhTrang()
        {
            // Status checks run in this order: unsaved, cancelled (9), terminated (3), re-signed,
            // not yet started, no term, days left. The first match sets the label, colour and
            // detail. Then the action buttons are enabled from daLuu and the status.
            var dr = Entity.drInfo;
            bool daLuu = !Entity.IsNewMode && !Entity.IsEditMode && IdHopDong > 0;
            int tt = TrangThai;
            string tt2; System.Drawing.Color mau; string ct = "";
            // Đã có hợp đồng khác (chưa hủy) tái ký từ hợp đồng này.
            bool taiKySai = false;
            // New mode, no ID or no row counts as unsaved. Edit mode on a saved contract still
            // goes through the saved branch.
            if (!(!Entity.IsNewMode && IdHopDong > 0) || dr == null)
            {
                tt2 = taiKyTu > 0 ? "Tái ký hợp đồng (chưa lưu)" : "Hợp đồng mới (chưa lưu)";
                mau = MauCam;
                ct = "Lưu là hợp đồng có hiệu lực; hồ sơ nhân sự và khoản lương được cập nhật theo hợp đồng.";
            }
            else
            {
                var k = HopDongRepository.TuDong(dr);
                var homNay = DateTime.Today;
                // Counts other non-cancelled contracts whose HopDongTruocID points here. If the
                // query fails, the error is logged and taiKySai stays false.
                try { taiKySai = Db.QueryScalar<int>("SELECT COUNT(*) FROM dbo.S13T_HopDongLD WHERE HopDongTruocID = @ID AND TrangThai <> 9", "@ID", IdHopDong) > 0; }
                catch (Exception ex) { log.Warn("Kiem tra tai ky: {0}", ex.Message); }
                if (tt == 9) { tt2 = "Đã hủy"; mau = MauXam; }
                else if (tt == 3) { tt2 = "Đã chấm dứt ngày " + (k.NgayKetThuc.HasValue ? k.NgayKetThuc.Value.ToString("dd/MM/yyyy") : ""); mau = MauXam; ct = "Lý do: " + LyDoChamDut(CoreCols.GetString("LyDoZenvitiaDut", dr)) + (string.IsNullOrEmpty(CoreCols.GetString("GhiChuZenvitiaDut", dr)) ? "" : " · " + CoreCols.GetString("GhiChuZenvitiaDut", dr)); }
                else if (taiKySai) { tt2 = "Đã tái ký" + (k.NgayKetThuc.HasValue ? " · kết thúc ngày " + k.NgayKetThuc.Value.ToString("dd/MM/yyyy") : ""); mau = MauXam; }
                else if (k.NgayHieuLuc > homNay) { tt2 = "Chưa đến ngày hiệu lực (" + k.NgayHieuLuc.ToString("dd/MM/yyyy") + ")"; mau = System.Drawing.Color.FromArgb(2, 132, 199); }
                else if (!k.NgayCuoi.HasValue) { tt2 = "Đang hiệu lực · không xác định thời hạn"; mau = MauXanh; }
                else
                {
                    // Days from today to the last day. Example: a last day 10 days away gives so =
                    // 10, shown orange when NhacHetHanTruoc is 10 or more; 3 days past gives so =
                    // −3, shown red as "3 days".
                    int so = (k.NgayCuoi.Value - homNay).Days;
                    if (so < 0) { tt2 = "Đã hết hạn " + (-so) + " ngày, chưa tái ký / chấm dứt"; mau = MauDo; ct = "Theo BLLĐ 2019: hết hạn mà người lao động vẫn làm việc thì trong 30 ngày phải ký hợp đồng mới."; }
                    else if (so <= HopDongRepository.NhacHetHanTruoc) { tt2 = "Sắp hết hạn · còn " + so + " ngày (" + k.NgayCuoi.Value.ToString("dd/MM/yyyy") + ")"; mau = MauCam; }
                    else { tt2 = "Đang hiệu lực · còn " + so + " ngày"; mau = MauXanh; }
                }

                // The creator line fills the detail only when nothing else did, so the termination
                // reason and the expiry warning take precedence.
                var nguoiTao = CoreCols.GetString("NguoiTao", dr);
                if (string.IsNullOrEmpty(ct) && !string.IsNullOrEmpty(nguoiTao))
                    ct = "Người lập: " + nguoiTao + (dr["NgayTao"] == DBNull.Value ? "" : " · " + Convert.ToDateTime(dr["NgayTao"]).ToString("dd/MM/yyyy HH:mm"))
                        + (string.IsNullOrEmpty(CoreCols.GetString("NguoiSua", dr)) ? "" : " · sửa: " + CoreCols.GetString("NguoiSua", dr));
            }
            lblTinhTrangHD.Text = tt2;
            lblTinhTrangHD.ForeColor = mau;
            lblChiTietHD.Text = ct;
            // Re-sign and terminate need a saved contract with status 1; re-sign is also blocked
            // once a live follow-up exists.
            btnTaiKy.Enabled = daLuu && tt == 1 && !taiKySai;
            btnChamDut.Enabled = daLuu && tt == 1;
            btnHuyHD.Enabled = daLuu && tt != 9;
            btnInHD.Enabled = daLuu;
            btnXuatWord.Enabled = daLuu;
            // Nút xoá chỉ bật cho hợp đồng đã lưu và chưa hủy.
            btnF5.Enabled = btnF5.Enabled && daLuu && tt != 9;
        }

        /// <summary>Tên lý do lấy từ danh mục "NS_LyDoZenvitiaDutHD".</summary>
        static string LyDoChamDut(string ma)
        {
            // An empty code gives an empty reason. Codes are matched case-insensitively against
            // the Code column.
            if (string.IsNullOrEmpty(ma)) return "";
            var val = DataFuncs.SysList.GetValueList("NS_LyDoZenvitiaDutHD");
            var r = val.Rows.Cast<DataRow>().FirstOrDefault(x => string.Equals(CoreCols.GetString("Code", x), ma, StringComparison.OrdinalIgnoreCase));
            // Danh mục vắng mã — hiện nguyên mã.
            return r == null ? ma : CoreCols.GetString("Name", r);
        }

        // =====================================================================
        // Lưới khoản lương
        // =====================================================================

        void GanLuoi()
        {
            // Each tuple holds column, caption, width, format, editable, alignment. Move(tt++)
            // orders columns as listed, and key and code columns are hidden. Redraw is off during
            // the rebuild and always restored.
            if (dtKhoanLuong == null) dtKhoanLuong = HopDongRepository.LoadKhoanLuong(0);
            var cols = new[] { ("MaKhoan", "Mã khoản", 150, (string)null, true, DataGridViewContentAlignment.MiddleLeft), ("TenKhoan", "Tên khoản", 300, (string)null, false, DataGridViewContentAlignment.MiddleLeft),
                ("TenLoai", "Loại", 160, (string)null, false, DataGridViewContentAlignment.MiddleLeft),
                ("TheoCongText", "Theo công", 130, (string)null, false, DataGridViewContentAlignment.MiddleCenter), ("ChiuThueText", "Chịu thuế", 130, (string)null, false, DataGridViewContentAlignment.MiddleCenter),
                ("SoTien", "Số tiền / tháng", 170, "#,##0", true, DataGridViewContentAlignment.MiddleRight),
                ("GhiChu", "Ghi chú", 300, (string)null, true, DataGridViewContentAlignment.MiddleLeft) };
            gKhoanLuong.Redraw = false;
            try
            {
                gKhoanLuong.DataSource = dtKhoanLuong;
                gKhoanLuong.SetFormatGrid("", 0);
                foreach (var c in new[] { "RowID", "HopDongID", "Loai", "TheoCong", "ChiuThue" }) gKhoanLuong.Column(c).Visible(false);
                int tt = 0;
                foreach (var (name, hdr, wdt, fmt, edit, align) in cols)
                {
                    var cl = gKhoanLuong.Column(name).Caption(hdr).Width(wdt).AllowEdit(edit).Move(tt++);
                    if (fmt != null) cl.Format(fmt);
                    // Alignment is set only on columns the grid actually holds.
                    if (gKhoanLuong.Columns.Contains(name))
                    {
                        gKhoanLuong.Columns[name].DefaultCellStyle.Alignment = align;
                        gKhoanLuong.Columns[name].HeaderCell.Style.Alignment = align;
                    }
                }
                gKhoanLuong.RowHeadersVisible = false;
            }
            finally { gKhoanLuong.Redraw = true; }
        }

        /// <summary>
        /// Returns null for no badge, which covers other columns, a missing row and an empty value.
        /// Items with Loai "KT" are red, every other type green.
        /// </summary>
        System.Tuple<bool, System.Drawing.Color> ChipLoaiKhoan(int rowIndex, string colName, object value)
        {
            if (colName != "TenLoai") return null;
            var dr = gKhoanLuong.GetDataRow(rowIndex);
            if (dr == null || string.IsNullOrEmpty(Convert.ToString(value))) return null;
            return Tuple.Create(true, CoreCols.GetString("Loai", dr) == "KT" ? MauDo : MauXanh);
        }

        /// <summary>Thêm dòng rồi vào ngay editor cột Khoản.</summary>
        void btnThemDong_Click(object sender, EventArgs e)
        {
            // Ignored outside new and edit mode. A pending cell edit is committed first. The new
            // row's grid index is then searched by reference rather than assumed, and the MaKhoan
            // combo editor opens on it.
            if (!(Entity.IsNewMode || Entity.IsEditMode) || dtKhoanLuong == null) return;
            gKhoanLuong.FinishEditing(true);
            var dr = dtKhoanLuong.NewRow();
            dtKhoanLuong.Rows.Add(dr);
            for (int i = 0; i < gKhoanLuong.RowCount; i++)
            {
                if (ReferenceEquals(gKhoanLuong.GetDataRow(i), dr) && gKhoanLuong.Columns.Contains("MaKhoan"))
                {
                    gKhoanLuong.CurrentCell = gKhoanLuong.Rows[i].Cells["MaKhoan"];
                    gKhoanLuong.Focus();
                    gKhoanLuong.ShowComboEditorForCell(i, gKhoanLuong.Columns["MaKhoan"].Index, true, null, false);
                    return;
                }
            }
        }

        // =====================================================================
        // Lưu
        // =====================================================================

        protected override bool BeforeSave()
        {
            // Order matters: the grid edit is committed and control values are copied into drInfo
            // before the date rules and KiemTra read that row.
            gKhoanLuong.FinishEditing(true);
            // Đẩy giá trị form về drInfo trực tiếp để code phía sau (KiemTra + Save) thấy đúng giá bản đang sửa.
            PrineVo.UIForms.GetValueFromControls(Entity.drInfo, Entity.Processor?.GetControls(this));
            var dr = Entity.drInfo;
            // Loại vô hạn không có ngày hết hạn; trống thì null thay vì giữ ngày cũ của loại cũ.
            if (NgayTuyChon.LaTrong(dtpNgayHetHan) || (LoaiDangChon != null && !LoaiDangChon.CoThoiHan)) dr["NgayHetHan"] = DBNull.Value;
            // An empty signing date is stored as DBNull rather than as the editor's empty value.
            if (NgayTuyChon.LaTrong(dtpNgayKy)) dr["NgayKy"] = DBNull.Value;
            KetQuaKiemTraHopDong kq;
            // An exception from the check is shown like a validation error and cancels the save.
            try { kq = HopDongRepository.KiemTra(dr); }
            catch (Exception ex) { Msg.Warning(ex.Message); return false; }
            if (!kq.HopLe) { Msg.Warning(string.Join(Environment.NewLine, kq.Loi)); return false; }
            // Warnings do not block the save, but the user must answer Yes to continue.
            if (kq.CanhBao.Count > 0 && Msg.Question(string.Join(Environment.NewLine, kq.CanhBao) + Environment.NewLine + Environment.NewLine + "Vẫn lưu hợp đồng?") != DialogResult.Yes)
                return false;
            return base.BeforeSave();
        }

        /// <summary>Trong transaction của base.OnSave — hợp đồng + khoản lương.</summary>
        protected override void Save(DbExecutor db)
        {
            // Runs inside the base transaction. The repository writes the row and items and
            // returns the ID. The ID is stored back in the row, strID1 and Entity.ID1 so the
            // reload in AfterSave opens the saved contract.
            bool isNew = Mode == Status_Form.eInsert;
            long id = HopDongRepository.Save(db, Entity.drInfo, dtKhoanLuong, isNew, CurrentUser.User);
            Entity.drInfo["ID"] = id;
            this.strID1 = id.ToString();
            Entity.ID1 = this.strID1;
        }

        protected override void AfterSave()
        {
            // The contract number is re-read from the row before reloading, then the form switches
            // to view mode.
            base.AfterSave();
            // Số HĐ do DB cấp có thể đổi câu chữ so với cái người nhập — hiện lại.
            txtSoHopDong.Text = CoreCols.GetString("SoHopDong", Entity.drInfo);
            NapLai();
        }

        /// <summary>Nạp lại hợp đồng vừa lưu/đổi ở chế độ xem.</summary>
        void NapLai()
        {
            // Mode is set to read-only before the reload is dispatched, so the reload runs as a
            // view of strID1.
            Mode = Status_Form.eReadOnly;
            Entity.DispatchDataLoading(new DataLoadingAction { State = FormEntityState.Reload });
            OnReload(false, true, this.strID1);
        }

        // =====================================================================
        // Thao tác hợp đồng
        // =====================================================================

        // btnF5 = nút Xoá chuẩn: hợp đồng không xoá cứng mà đi qua Hủy HĐ.
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // The standard delete button runs the cancel flow, with its own confirmation.
            btnHuyHD_Click(sender, e);
        }

        void btnHuyHD_Click(object sender, EventArgs e)
        {
            // Nothing to cancel before the contract is saved.
            if (IdHopDong <= 0) return;
            var soHD = CoreCols.GetString("SoHopDong", Entity.drInfo);
            if (Msg.Question("Hủy hợp đồng " + soHD + "?" + Environment.NewLine
                + "Dùng khi lập sai: hợp đồng không còn tính lương, hồ sơ quay về hợp đồng trước đó. Muốn kết thúc hợp đồng đúng luật thì dùng Chấm dứt.") != DialogResult.Yes)
                return;
            try
            {
                // An InvalidOperationException message is shown as is; any other error is logged
                // and shown with a prefix. The form reloads only on success.
                Db.ExecTran(db => HopDongRepository.Huy(db, IdHopDong, CurrentUser.User));
                NapLai();
            }
            catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
            catch (Exception ex) { log.Error("Huy hop dong {0}: {1}", soHD, ex.Message); Msg.Warning("Không hủy được hợp đồng: " + ex.Message); }
        }

        void btnChamDut_Click(object sender, EventArgs e)
        {
            if (IdHopDong <= 0 || Entity.drInfo == null) return;
            // The contract object is built from the row with its ID forced from strID1. The type
            // info passed to the dialog may be null when the code is not in the dictionary.
            var k = HopDongRepository.TuDong(Entity.drInfo);
            k.ID = IdHopDong;
            Loai.TryGetValue(k.MaLoai ?? "", out var lk);
            using (var dlg = new S13F_ZenvitiaDutHopDong(k, lk))
            {
                if (dlg.ShowDialog(this) != DialogResult.OK) return;
                try
                {
                    Db.ExecTran(db => HopDongRepository.ChamDut(db, IdHopDong, dlg.NgayKetThuc, dlg.LyDo, dlg.NgayBaoTruoc, dlg.GhiChu, CurrentUser.User));
                    NapLai();
                }
                catch (InvalidOperationException ex) { Msg.Warning(ex.Message); }
                catch (Exception ex) { log.Error("Cham dut hop dong {0}: {1}", k.SoHopDong, ex.Message); Msg.Warning("Không chấm dứt được hợp đồng: " + ex.Message); }
            }
        }

        /// <summary>Mở form Tái ký mới dựa trên hợp đồng đang xem.</summary>
        void btnTaiKy_Click(object sender, EventArgs e)
        {
            if (IdHopDong <= 0) return;
            // Opens a separate re-sign form; this form stays as it is.
            TalriRo.MainUI.Show(TaiKy(IdHopDong), true);
        }

        void btnInHD_Click(object sender, EventArgs e)
        {
            if (IdHopDong <= 0) return;
            // Print errors are logged and shown; nothing changes on the form.
            try { frmReport.ShowReport(this, HopDongRepository.DuLieuIn(IdHopDong), "S13F_HopDongLD"); }
            catch (Exception ex) { log.Error("In hop dong: {0}", ex.Message); Msg.Warning("Không in được hợp đồng: " + ex.Message); }
        }

        void btnXuatWord_Click(object sender, EventArgs e)
        {
            if (IdHopDong <= 0) return;
            // The Word template comes from the contract type; an unknown type passes a null
            // template.
            Loai.TryGetValue(CoreCols.GetString("MaLoai", Entity.drInfo) ?? "", out var k);
            HopDongWord.XuatVoiHopThoai(this, IdHopDong, k?.MauWord, CoreCols.GetString("SoHopDong", Entity.drInfo), CoreCols.GetString("TenNV", Entity.drInfo));
        }

        void btnFieldWord_Click(object sender, EventArgs e) => HopDongWord.HienDanhSachField(this);

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // =====================================================================
        // Thiết kế giao diện
        // =====================================================================

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the scrolling page: a status card with the action buttons, three cards (contract
        /// and term, job, salary and signing) and the salary-item card with its grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lblTrangThai = new System.Windows.Forms.Label();
            this.lblMaTen = new System.Windows.Forms.Label();
            this.pnlTrang = new System.Windows.Forms.Panel();
            this.stkTrang = new PrineVo.Controls.SydaraFieldStack();
            this.fgrTinhTrang = new PrineVo.Controls.SydaraFieldGrid();
            this.lblTinhTrangHD = new System.Windows.Forms.Label();
            this.lblChiTietHD = new System.Windows.Forms.Label();
            this.btnTaiKy = new FontAwesome.Sharp.NormalButton();
            this.btnChamDut = new FontAwesome.Sharp.NormalButton();
            this.btnHuyHD = new FontAwesome.Sharp.NormalButton();
            this.btnInHD = new FontAwesome.Sharp.NormalButton();
            this.btnXuatWord = new FontAwesome.Sharp.NormalButton();
            this.btnFieldWord = new FontAwesome.Sharp.NormalButton();
            this.stkCards = new PrineVo.Controls.SydaraFieldStack();
            this.fgrHopDong = new PrineVo.Controls.SydaraFieldGrid();
            this.lblHdrHopDong = new PrineVo.Controls.SydaraLabel();
            this.cboMaNV = new PrineVo.SydaraComboBox();
            this.cboMaLoai = new PrineVo.SydaraComboBox();
            this.txtSoHopDong = new PrineVo.TextEditor();
            this.dtpNgayKy = new PrineVo.DateEditor();
            this.txtHopDongTruoc = new PrineVo.TextEditor();
            this.dtpNgayHieuLuc = new PrineVo.DateEditor();
            this.dtpNgayHetHan = new PrineVo.DateEditor();
            this.txtThoiHan = new PrineVo.TextEditor();
            this.lblCanhBao = new System.Windows.Forms.Label();
            this.fgrCongViec = new PrineVo.Controls.SydaraFieldGrid();
            this.lblHdrCongViec = new PrineVo.Controls.SydaraLabel();
            this.txtChucVu = new PrineVo.TextEditor();
            this.cboMaBoPhan = new PrineVo.SydaraComboBox();
            this.txtNoiLamViec = new PrineVo.TextEditor();
            this.txtThoiGioLamViec = new PrineVo.TextEditor();
            this.txtCongViec = new PrineVo.TextEditor();
            this.txtGhiChu = new PrineVo.TextEditor();
            this.fgrLuong = new PrineVo.Controls.SydaraFieldGrid();
            this.lblHdrLuong = new PrineVo.Controls.SydaraLabel();
            this.txtLuongCoBan = new PrineVo.SydaraNumber();
            this.txtLuongDongBH = new PrineVo.SydaraNumber();
            this.pnlCoDongBH = new System.Windows.Forms.Panel();
            this.lblNhanDongBH = new System.Windows.Forms.Label();
            this.chkCoDongBH = new MetroFramework.Controls.Toggle();
            this.pnlKhauTruThue10 = new System.Windows.Forms.Panel();
            this.lblNhanKhauTru10 = new System.Windows.Forms.Label();
            this.chkKhauTruThue10 = new MetroFramework.Controls.Toggle();
            this.txtHinhThucTraLuong = new PrineVo.TextEditor();
            this.txtDaiDienCongTy = new PrineVo.TextEditor();
            this.txtChucVuDaiDien = new PrineVo.TextEditor();
            this.fgrKhoanLuong = new PrineVo.Controls.SydaraFieldGrid();
            this.lblHdrKhoanLuong = new PrineVo.Controls.SydaraLabel();
            this.btnThemDong = new FontAwesome.Sharp.NormalButton();
            this.gKhoanLuong = new PrineVo.FlatGrid();
            this.pnlTrang.SuspendLayout();
            this.stkTrang.SuspendLayout();
            this.fgrTinhTrang.SuspendLayout();
            this.stkCards.SuspendLayout();
            this.fgrHopDong.SuspendLayout();
            this.fgrCongViec.SuspendLayout();
            this.fgrLuong.SuspendLayout();
            this.pnlCoDongBH.SuspendLayout();
            this.pnlKhauTruThue10.SuspendLayout();
            this.fgrKhoanLuong.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gKhoanLuong)).BeginInit();
            this.SuspendLayout();
            // 
            // btnESC
            // 
            this.btnESC.AutoSize = true;
            this.btnESC.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnESC.FlatAppearance.BorderSize = 0;
            this.btnESC.Location = new System.Drawing.Point(1361, 6);
            // 
            // btnF4
            // 
            this.btnF4.AutoSize = true;
            this.btnF4.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF4.FlatAppearance.BorderSize = 0;
            this.btnF4.Location = new System.Drawing.Point(1273, 6);
            // 
            // btnF5
            // 
            this.btnF5.AutoSize = true;
            this.btnF5.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF5.FlatAppearance.BorderSize = 0;
            this.btnF5.Location = new System.Drawing.Point(1169, 6);
            this.btnF5.Size = new System.Drawing.Size(64, 35);
            this.btnF5.UseVisualStyleBackColor = false;
            // 
            // btnF2
            // 
            this.btnF2.AutoSize = true;
            this.btnF2.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF2.FlatAppearance.BorderSize = 0;
            this.btnF2.Location = new System.Drawing.Point(1065, 6);
            this.btnF2.Size = new System.Drawing.Size(63, 35);
            this.btnF2.UseVisualStyleBackColor = false;
            // 
            // btnF3
            // 
            this.btnF3.AutoSize = true;
            this.btnF3.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.btnF3.FlatAppearance.BorderSize = 0;
            this.btnF3.Location = new System.Drawing.Point(950, 6);
            // 
            // btnRefresh
            // 
            this.btnRefresh.AutoSize = true;
            this.btnRefresh.FlatAppearance.BorderColor = System.Drawing.Color.DarkGray;
            this.btnRefresh.FlatAppearance.BorderSize = 0;
            this.btnRefresh.Location = new System.Drawing.Point(850, 6);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1440, 1);
            this.lblLineHeader.Visible = false;
            // 
            // lblTrangThai
            // 
            this.lblTrangThai.AutoSize = true;
            this.lblTrangThai.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            this.lblTrangThai.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblTrangThai.ForeColor = System.Drawing.Color.FromArgb(2, 132, 199);
            this.lblTrangThai.Location = new System.Drawing.Point(140, 14);
            this.lblTrangThai.Name = "lblTrangThai";
            this.lblTrangThai.Padding = new System.Windows.Forms.Padding(6, 2, 6, 2);
            this.lblTrangThai.Size = new System.Drawing.Size(91, 24);
            this.lblTrangThai.TabIndex = 101;
            this.lblTrangThai.Text = "Đang xem";
            // 
            // lblMaTen
            // 
            this.lblMaTen.AutoEllipsis = true;
            this.lblMaTen.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblMaTen.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblMaTen.Location = new System.Drawing.Point(240, 14);
            this.lblMaTen.Name = "lblMaTen";
            this.lblMaTen.Size = new System.Drawing.Size(560, 22);
            this.lblMaTen.TabIndex = 102;
            this.lblMaTen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlTrang
            // 
            this.pnlTrang.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlTrang.AutoScroll = true;
            this.pnlTrang.BackColor = System.Drawing.Color.FromArgb(245, 248, 253);
            this.pnlTrang.Controls.Add(this.stkTrang);
            this.pnlTrang.Location = new System.Drawing.Point(0, 48);
            this.pnlTrang.Name = "pnlTrang";
            this.pnlTrang.Padding = new System.Windows.Forms.Padding(8);
            this.pnlTrang.Size = new System.Drawing.Size(1440, 812);
            this.pnlTrang.TabIndex = 16;
            // 
            // stkTrang
            // 
            this.stkTrang.Controls.Add(this.fgrTinhTrang);
            this.stkTrang.Controls.Add(this.stkCards);
            this.stkTrang.Controls.Add(this.fgrKhoanLuong);
            this.stkTrang.Gap = 8;
            this.stkTrang.Location = new System.Drawing.Point(8, 8);
            this.stkTrang.Name = "stkTrang";
            this.stkTrang.Size = new System.Drawing.Size(1404, 1020);
            this.stkTrang.TabIndex = 0;
            // 
            // fgrTinhTrang
            // 
            this.fgrTinhTrang.BackColor = System.Drawing.Color.Transparent;
            this.fgrTinhTrang.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrTinhTrang.CardColor = System.Drawing.Color.White;
            this.fgrTinhTrang.ColumnGap = 10;
            this.fgrTinhTrang.Columns = 6;
            this.fgrTinhTrang.Controls.Add(this.lblTinhTrangHD);
            this.fgrTinhTrang.Controls.Add(this.lblChiTietHD);
            this.fgrTinhTrang.Controls.Add(this.btnTaiKy);
            this.fgrTinhTrang.Controls.Add(this.btnChamDut);
            this.fgrTinhTrang.Controls.Add(this.btnHuyHD);
            this.fgrTinhTrang.Controls.Add(this.btnInHD);
            this.fgrTinhTrang.Controls.Add(this.btnXuatWord);
            this.fgrTinhTrang.Controls.Add(this.btnFieldWord);
            this.fgrTinhTrang.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrTinhTrang.Location = new System.Drawing.Point(0, 0);
            this.fgrTinhTrang.MinColumnWidth = 120;
            this.fgrTinhTrang.Name = "fgrTinhTrang";
            this.fgrTinhTrang.Padding = new System.Windows.Forms.Padding(16, 10, 16, 12);
            this.fgrTinhTrang.RowGap = 6;
            this.fgrTinhTrang.Size = new System.Drawing.Size(1404, 124);
            this.fgrTinhTrang.TabIndex = 0;
            // 
            // lblTinhTrangHD
            // 
            this.lblTinhTrangHD.AutoEllipsis = true;
            this.lblTinhTrangHD.BackColor = System.Drawing.Color.White;
            this.fgrTinhTrang.SetColumnSpan(this.lblTinhTrangHD, 6);
            this.lblTinhTrangHD.Font = new System.Drawing.Font("Segoe UI Semibold", 11F, System.Drawing.FontStyle.Bold);
            this.lblTinhTrangHD.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblTinhTrangHD.Location = new System.Drawing.Point(20, 12);
            this.lblTinhTrangHD.Name = "lblTinhTrangHD";
            this.lblTinhTrangHD.Size = new System.Drawing.Size(1364, 26);
            this.lblTinhTrangHD.TabIndex = 0;
            this.lblTinhTrangHD.Text = "Hợp đồng mới (chưa lưu)";
            this.lblTinhTrangHD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblChiTietHD
            // 
            this.lblChiTietHD.AutoEllipsis = true;
            this.lblChiTietHD.BackColor = System.Drawing.Color.White;
            this.fgrTinhTrang.SetColumnSpan(this.lblChiTietHD, 6);
            this.lblChiTietHD.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblChiTietHD.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblChiTietHD.Location = new System.Drawing.Point(20, 44);
            this.lblChiTietHD.Name = "lblChiTietHD";
            this.lblChiTietHD.Size = new System.Drawing.Size(1364, 22);
            this.lblChiTietHD.TabIndex = 1;
            this.lblChiTietHD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnTaiKy
            // 
            this.btnTaiKy.BackColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnTaiKy.BorderColor = System.Drawing.Color.FromArgb(10, 126, 180);
            this.btnTaiKy.BorderRadius = 6;
            this.btnTaiKy.BorderSize = 1;
            this.btnTaiKy.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTaiKy.FlatAppearance.BorderSize = 0;
            this.btnTaiKy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTaiKy.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnTaiKy.ForeColor = System.Drawing.Color.White;
            this.btnTaiKy.IconChar = FontAwesome.Sharp.IconChar.FileSignature;
            this.btnTaiKy.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnTaiKy.IconSize = 16;
            this.btnTaiKy.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnTaiKy.Location = new System.Drawing.Point(20, 72);
            this.btnTaiKy.Name = "btnTaiKy";
            this.btnTaiKy.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnTaiKy.Size = new System.Drawing.Size(220, 34);
            this.btnTaiKy.TabIndex = 2;
            this.btnTaiKy.Text = "Tái ký";
            this.btnTaiKy.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnTaiKy.UseVisualStyleBackColor = false;
            this.btnTaiKy.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            this.btnTaiKy.Click += new System.EventHandler(this.btnTaiKy_Click);
            // 
            // btnChamDut
            // 
            this.btnChamDut.BackColor = System.Drawing.Color.White;
            this.btnChamDut.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnChamDut.BorderRadius = 6;
            this.btnChamDut.BorderSize = 1;
            this.btnChamDut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnChamDut.FlatAppearance.BorderSize = 0;
            this.btnChamDut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChamDut.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnChamDut.ForeColor = System.Drawing.Color.FromArgb(161, 43, 43);
            this.btnChamDut.IconChar = FontAwesome.Sharp.IconChar.UserXmark;
            this.btnChamDut.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnChamDut.IconSize = 16;
            this.btnChamDut.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnChamDut.Location = new System.Drawing.Point(250, 72);
            this.btnChamDut.Name = "btnChamDut";
            this.btnChamDut.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnChamDut.Size = new System.Drawing.Size(220, 34);
            this.btnChamDut.TabIndex = 3;
            this.btnChamDut.Text = "Chấm dứt";
            this.btnChamDut.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnChamDut.UseVisualStyleBackColor = false;
            this.btnChamDut.Variant = FontAwesome.Sharp.ButtonVariant.DangerOutline;
            this.btnChamDut.Click += new System.EventHandler(this.btnChamDut_Click);
            // 
            // btnHuyHD
            // 
            this.btnHuyHD.BackColor = System.Drawing.Color.White;
            this.btnHuyHD.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnHuyHD.BorderRadius = 6;
            this.btnHuyHD.BorderSize = 1;
            this.btnHuyHD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHuyHD.FlatAppearance.BorderSize = 0;
            this.btnHuyHD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHuyHD.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnHuyHD.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnHuyHD.IconChar = FontAwesome.Sharp.IconChar.Ban;
            this.btnHuyHD.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnHuyHD.IconSize = 16;
            this.btnHuyHD.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnHuyHD.Location = new System.Drawing.Point(480, 72);
            this.btnHuyHD.Name = "btnHuyHD";
            this.btnHuyHD.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnHuyHD.Size = new System.Drawing.Size(220, 34);
            this.btnHuyHD.TabIndex = 4;
            this.btnHuyHD.Text = "Hủy hợp đồng";
            this.btnHuyHD.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHuyHD.UseVisualStyleBackColor = false;
            this.btnHuyHD.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnHuyHD.Click += new System.EventHandler(this.btnHuyHD_Click);
            // 
            // btnInHD
            // 
            this.btnInHD.BackColor = System.Drawing.Color.White;
            this.btnInHD.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnInHD.BorderRadius = 6;
            this.btnInHD.BorderSize = 1;
            this.btnInHD.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInHD.FlatAppearance.BorderSize = 0;
            this.btnInHD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInHD.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnInHD.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnInHD.IconChar = FontAwesome.Sharp.IconChar.Print;
            this.btnInHD.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnInHD.IconSize = 16;
            this.btnInHD.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnInHD.Location = new System.Drawing.Point(710, 72);
            this.btnInHD.Name = "btnInHD";
            this.btnInHD.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnInHD.Size = new System.Drawing.Size(220, 34);
            this.btnInHD.TabIndex = 5;
            this.btnInHD.Text = "In hợp đồng";
            this.btnInHD.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnInHD.UseVisualStyleBackColor = false;
            this.btnInHD.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnInHD.Click += new System.EventHandler(this.btnInHD_Click);
            // 
            // btnXuatWord
            // 
            this.btnXuatWord.BackColor = System.Drawing.Color.White;
            this.btnXuatWord.BorderColor = System.Drawing.Color.FromArgb(213, 219, 225);
            this.btnXuatWord.BorderRadius = 6;
            this.btnXuatWord.BorderSize = 1;
            this.btnXuatWord.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnXuatWord.FlatAppearance.BorderSize = 0;
            this.btnXuatWord.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXuatWord.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold);
            this.btnXuatWord.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnXuatWord.IconChar = FontAwesome.Sharp.IconChar.FileWord;
            this.btnXuatWord.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnXuatWord.IconSize = 16;
            this.btnXuatWord.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnXuatWord.Location = new System.Drawing.Point(940, 72);
            this.btnXuatWord.Name = "btnXuatWord";
            this.btnXuatWord.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnXuatWord.Size = new System.Drawing.Size(220, 34);
            this.btnXuatWord.TabIndex = 6;
            this.btnXuatWord.Text = "Xuất Word";
            this.btnXuatWord.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnXuatWord.UseVisualStyleBackColor = false;
            this.btnXuatWord.Variant = FontAwesome.Sharp.ButtonVariant.Outline;
            this.btnXuatWord.Click += new System.EventHandler(this.btnXuatWord_Click);
            // 
            // btnFieldWord
            // 
            this.btnFieldWord.BackColor = System.Drawing.Color.White;
            this.btnFieldWord.BorderColor = System.Drawing.Color.White;
            this.btnFieldWord.BorderRadius = 6;
            this.btnFieldWord.BorderSize = 0;
            this.btnFieldWord.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFieldWord.FlatAppearance.BorderSize = 0;
            this.btnFieldWord.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFieldWord.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnFieldWord.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnFieldWord.IconChar = FontAwesome.Sharp.IconChar.CircleQuestion;
            this.btnFieldWord.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnFieldWord.IconSize = 16;
            this.btnFieldWord.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnFieldWord.Location = new System.Drawing.Point(1170, 72);
            this.btnFieldWord.Name = "btnFieldWord";
            this.btnFieldWord.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnFieldWord.Size = new System.Drawing.Size(214, 34);
            this.btnFieldWord.TabIndex = 7;
            this.btnFieldWord.Text = "Field mẫu Word";
            this.btnFieldWord.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFieldWord.UseVisualStyleBackColor = false;
            this.btnFieldWord.Variant = FontAwesome.Sharp.ButtonVariant.Ghost;
            this.btnFieldWord.Click += new System.EventHandler(this.btnFieldWord_Click);
            // 
            // stkCards
            // 
            this.stkCards.Columns = 3;
            this.stkCards.Controls.Add(this.fgrHopDong);
            this.stkCards.Controls.Add(this.fgrCongViec);
            this.stkCards.Controls.Add(this.fgrLuong);
            this.stkCards.Gap = 8;
            this.stkCards.Location = new System.Drawing.Point(0, 132);
            this.stkCards.MinColumnWidth = 360;
            this.stkCards.Name = "stkCards";
            this.stkCards.Size = new System.Drawing.Size(1404, 480);
            this.stkCards.TabIndex = 1;
            // 
            // fgrHopDong
            // 
            this.fgrHopDong.BackColor = System.Drawing.Color.Transparent;
            this.fgrHopDong.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrHopDong.CardColor = System.Drawing.Color.White;
            this.fgrHopDong.Controls.Add(this.lblHdrHopDong);
            this.fgrHopDong.Controls.Add(this.cboMaNV);
            this.fgrHopDong.Controls.Add(this.cboMaLoai);
            this.fgrHopDong.Controls.Add(this.txtSoHopDong);
            this.fgrHopDong.Controls.Add(this.dtpNgayKy);
            this.fgrHopDong.Controls.Add(this.txtHopDongTruoc);
            this.fgrHopDong.Controls.Add(this.dtpNgayHieuLuc);
            this.fgrHopDong.Controls.Add(this.dtpNgayHetHan);
            this.fgrHopDong.Controls.Add(this.txtThoiHan);
            this.fgrHopDong.Controls.Add(this.lblCanhBao);
            this.fgrHopDong.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrHopDong.Location = new System.Drawing.Point(0, 0);
            this.fgrHopDong.MinColumnWidth = 150;
            this.fgrHopDong.Name = "fgrHopDong";
            this.fgrHopDong.Padding = new System.Windows.Forms.Padding(16, 10, 16, 16);
            this.fgrHopDong.Size = new System.Drawing.Size(462, 420);
            this.fgrHopDong.TabIndex = 0;
            // 
            // lblHdrHopDong
            // 
            this.lblHdrHopDong.BackColor = System.Drawing.Color.White;
            this.fgrHopDong.SetColumnSpan(this.lblHdrHopDong, 2);
            this.lblHdrHopDong.Font = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            this.lblHdrHopDong.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblHdrHopDong.IconChar = FontAwesome.Sharp.IconChar.FileContract;
            this.lblHdrHopDong.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.lblHdrHopDong.IconSize = 16;
            this.lblHdrHopDong.Location = new System.Drawing.Point(20, 12);
            this.lblHdrHopDong.Name = "lblHdrHopDong";
            this.lblHdrHopDong.Size = new System.Drawing.Size(422, 30);
            this.lblHdrHopDong.TabIndex = 0;
            this.lblHdrHopDong.Text = "Hợp đồng && thời hạn";
            this.lblHdrHopDong.UseThemeColor = true;
            // 
            // cboMaNV
            // 
            this.cboMaNV.aaCodeWidth = 100;
            this.cboMaNV.aaLabel = "Nhân viên *";
            this.cboMaNV.aaLabelWidth = 200;
            this.cboMaNV.aaParaNameFilter = null;
            this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNV.BackColor = System.Drawing.Color.White;
            this.fgrHopDong.SetBreakBefore(this.cboMaNV, true);
            this.fgrHopDong.SetColumnSpan(this.cboMaNV, 2);
            this.cboMaNV.FetchOnCascade = true;
            this.cboMaNV.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaNV.Label = "Nhân viên *";
            this.cboMaNV.LabelHorizontal = true;
            this.cboMaNV.Location = new System.Drawing.Point(20, 57);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new System.Drawing.Size(422, 49);
            this.cboMaNV.TabIndex = 1;
            // 
            // cboMaLoai
            // 
            this.cboMaLoai.aaCodeWidth = 80;
            this.cboMaLoai.aaLabel = "Loại hợp đồng *";
            this.cboMaLoai.aaLabelWidth = 200;
            this.cboMaLoai.aaParaNameFilter = null;
            this.cboMaLoai.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaLoai.BackColor = System.Drawing.Color.White;
            this.cboMaLoai.FetchOnCascade = true;
            this.cboMaLoai.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaLoai.Label = "Loại hợp đồng *";
            this.cboMaLoai.LabelHorizontal = true;
            this.cboMaLoai.Location = new System.Drawing.Point(20, 108);
            this.cboMaLoai.Name = "cboMaLoai";
            this.cboMaLoai.Size = new System.Drawing.Size(206, 49);
            this.cboMaLoai.TabIndex = 2;
            // 
            // txtSoHopDong
            // 
            this.txtSoHopDong.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtSoHopDong.aaMultiline = false;
            this.txtSoHopDong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSoHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoHopDong.BackColor = System.Drawing.Color.White;
            this.txtSoHopDong.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSoHopDong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoHopDong.ForeColor = System.Drawing.Color.Black;
            this.txtSoHopDong.Label = "Số hợp đồng";
            this.txtSoHopDong.LabelHorizontal = true;
            this.txtSoHopDong.Location = new System.Drawing.Point(236, 108);
            this.txtSoHopDong.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtSoHopDong.MaxLength = 50;
            this.txtSoHopDong.Name = "txtSoHopDong";
            this.txtSoHopDong.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtSoHopDong.PasswordChar = '\0';
            this.txtSoHopDong.Size = new System.Drawing.Size(206, 50);
            this.txtSoHopDong.TabIndex = 3;
            // 
            // dtpNgayKy
            // 
            this.dtpNgayKy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayKy.BackColor = System.Drawing.Color.White;
            this.dtpNgayKy.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayKy.Label = "Ngày ký";
            this.dtpNgayKy.LabelHorizontal = true;
            this.dtpNgayKy.Location = new System.Drawing.Point(20, 160);
            this.dtpNgayKy.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayKy.Name = "dtpNgayKy";
            this.dtpNgayKy.Size = new System.Drawing.Size(206, 53);
            this.dtpNgayKy.SkipInitValue = false;
            this.dtpNgayKy.TabIndex = 4;
            this.dtpNgayKy.UseCustomBackColor = false;
            // 
            // txtHopDongTruoc
            // 
            this.txtHopDongTruoc.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHopDongTruoc.aaMultiline = false;
            this.txtHopDongTruoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtHopDongTruoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHopDongTruoc.BackColor = System.Drawing.Color.White;
            this.txtHopDongTruoc.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtHopDongTruoc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHopDongTruoc.ForeColor = System.Drawing.Color.Black;
            this.txtHopDongTruoc.Label = "Tái ký từ hợp đồng";
            this.txtHopDongTruoc.LabelHorizontal = true;
            this.txtHopDongTruoc.Location = new System.Drawing.Point(236, 160);
            this.txtHopDongTruoc.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtHopDongTruoc.MaxLength = 0;
            this.txtHopDongTruoc.Name = "txtHopDongTruoc";
            this.txtHopDongTruoc.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtHopDongTruoc.PasswordChar = '\0';
            this.txtHopDongTruoc.Size = new System.Drawing.Size(206, 50);
            this.txtHopDongTruoc.TabIndex = 5;
            // 
            // dtpNgayHieuLuc
            // 
            this.dtpNgayHieuLuc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHieuLuc.BackColor = System.Drawing.Color.White;
            this.dtpNgayHieuLuc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayHieuLuc.Label = "Ngày hiệu lực *";
            this.dtpNgayHieuLuc.LabelHorizontal = true;
            this.dtpNgayHieuLuc.Location = new System.Drawing.Point(20, 215);
            this.dtpNgayHieuLuc.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayHieuLuc.Name = "dtpNgayHieuLuc";
            this.dtpNgayHieuLuc.Size = new System.Drawing.Size(206, 53);
            this.dtpNgayHieuLuc.SkipInitValue = false;
            this.dtpNgayHieuLuc.TabIndex = 6;
            this.dtpNgayHieuLuc.UseCustomBackColor = false;
            // 
            // dtpNgayHetHan
            // 
            this.dtpNgayHetHan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHetHan.BackColor = System.Drawing.Color.White;
            this.dtpNgayHetHan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dtpNgayHetHan.Label = "Ngày hết hạn";
            this.dtpNgayHetHan.LabelHorizontal = true;
            this.dtpNgayHetHan.Location = new System.Drawing.Point(236, 215);
            this.dtpNgayHetHan.Margin = new System.Windows.Forms.Padding(4);
            this.dtpNgayHetHan.Name = "dtpNgayHetHan";
            this.dtpNgayHetHan.Size = new System.Drawing.Size(206, 53);
            this.dtpNgayHetHan.SkipInitValue = false;
            this.dtpNgayHetHan.TabIndex = 7;
            this.dtpNgayHetHan.UseCustomBackColor = false;
            // 
            // txtThoiHan
            // 
            this.txtThoiHan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtThoiHan.aaMultiline = false;
            this.txtThoiHan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtThoiHan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThoiHan.BackColor = System.Drawing.Color.White;
            this.txtThoiHan.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrHopDong.SetColumnSpan(this.txtThoiHan, 2);
            this.txtThoiHan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtThoiHan.ForeColor = System.Drawing.Color.Black;
            this.txtThoiHan.Label = "Thời hạn";
            this.txtThoiHan.LabelHorizontal = true;
            this.txtThoiHan.Location = new System.Drawing.Point(20, 270);
            this.txtThoiHan.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtThoiHan.MaxLength = 0;
            this.txtThoiHan.Name = "txtThoiHan";
            this.txtThoiHan.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtThoiHan.PasswordChar = '\0';
            this.txtThoiHan.Size = new System.Drawing.Size(422, 50);
            this.txtThoiHan.TabIndex = 8;
            // 
            // lblCanhBao
            // 
            this.lblCanhBao.BackColor = System.Drawing.Color.White;
            this.fgrHopDong.SetColumnSpan(this.lblCanhBao, 2);
            this.lblCanhBao.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblCanhBao.ForeColor = System.Drawing.Color.FromArgb(180, 83, 9);
            this.lblCanhBao.Location = new System.Drawing.Point(20, 322);
            this.lblCanhBao.Name = "lblCanhBao";
            this.lblCanhBao.Size = new System.Drawing.Size(422, 60);
            this.lblCanhBao.TabIndex = 9;
            // 
            // fgrCongViec
            // 
            this.fgrCongViec.BackColor = System.Drawing.Color.Transparent;
            this.fgrCongViec.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrCongViec.CardColor = System.Drawing.Color.White;
            this.fgrCongViec.Controls.Add(this.lblHdrCongViec);
            this.fgrCongViec.Controls.Add(this.txtChucVu);
            this.fgrCongViec.Controls.Add(this.cboMaBoPhan);
            this.fgrCongViec.Controls.Add(this.txtNoiLamViec);
            this.fgrCongViec.Controls.Add(this.txtThoiGioLamViec);
            this.fgrCongViec.Controls.Add(this.txtCongViec);
            this.fgrCongViec.Controls.Add(this.txtGhiChu);
            this.fgrCongViec.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrCongViec.Location = new System.Drawing.Point(470, 0);
            this.fgrCongViec.MinColumnWidth = 150;
            this.fgrCongViec.Name = "fgrCongViec";
            this.fgrCongViec.Padding = new System.Windows.Forms.Padding(16, 10, 16, 16);
            this.fgrCongViec.Size = new System.Drawing.Size(462, 420);
            this.fgrCongViec.TabIndex = 1;
            // 
            // lblHdrCongViec
            // 
            this.lblHdrCongViec.BackColor = System.Drawing.Color.White;
            this.fgrCongViec.SetColumnSpan(this.lblHdrCongViec, 2);
            this.lblHdrCongViec.Font = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            this.lblHdrCongViec.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblHdrCongViec.IconChar = FontAwesome.Sharp.IconChar.Briefcase;
            this.lblHdrCongViec.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.lblHdrCongViec.IconSize = 16;
            this.lblHdrCongViec.Location = new System.Drawing.Point(20, 12);
            this.lblHdrCongViec.Name = "lblHdrCongViec";
            this.lblHdrCongViec.Size = new System.Drawing.Size(422, 30);
            this.lblHdrCongViec.TabIndex = 0;
            this.lblHdrCongViec.Text = "Công việc";
            this.lblHdrCongViec.UseThemeColor = true;
            // 
            // txtChucVu
            // 
            this.txtChucVu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtChucVu.aaMultiline = false;
            this.txtChucVu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtChucVu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChucVu.BackColor = System.Drawing.Color.White;
            this.fgrCongViec.SetBreakBefore(this.txtChucVu, true);
            this.txtChucVu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtChucVu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChucVu.ForeColor = System.Drawing.Color.Black;
            this.txtChucVu.Label = "Chức danh / chức vụ";
            this.txtChucVu.LabelHorizontal = true;
            this.txtChucVu.Location = new System.Drawing.Point(20, 57);
            this.txtChucVu.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtChucVu.MaxLength = 200;
            this.txtChucVu.Name = "txtChucVu";
            this.txtChucVu.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtChucVu.PasswordChar = '\0';
            this.txtChucVu.Size = new System.Drawing.Size(206, 50);
            this.txtChucVu.TabIndex = 1;
            // 
            // cboMaBoPhan
            // 
            this.cboMaBoPhan.aaCodeWidth = 80;
            this.cboMaBoPhan.aaLabel = "Bộ phận";
            this.cboMaBoPhan.aaLabelWidth = 200;
            this.cboMaBoPhan.aaParaNameFilter = null;
            this.cboMaBoPhan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaBoPhan.BackColor = System.Drawing.Color.White;
            this.cboMaBoPhan.FetchOnCascade = true;
            this.cboMaBoPhan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboMaBoPhan.Label = "Bộ phận";
            this.cboMaBoPhan.LabelHorizontal = true;
            this.cboMaBoPhan.Location = new System.Drawing.Point(236, 57);
            this.cboMaBoPhan.Name = "cboMaBoPhan";
            this.cboMaBoPhan.Size = new System.Drawing.Size(206, 49);
            this.cboMaBoPhan.TabIndex = 2;
            // 
            // txtNoiLamViec
            // 
            this.txtNoiLamViec.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNoiLamViec.aaMultiline = false;
            this.txtNoiLamViec.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNoiLamViec.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoiLamViec.BackColor = System.Drawing.Color.White;
            this.txtNoiLamViec.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrCongViec.SetColumnSpan(this.txtNoiLamViec, 2);
            this.txtNoiLamViec.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoiLamViec.ForeColor = System.Drawing.Color.Black;
            this.txtNoiLamViec.Label = "Địa điểm làm việc";
            this.txtNoiLamViec.LabelHorizontal = true;
            this.txtNoiLamViec.Location = new System.Drawing.Point(20, 109);
            this.txtNoiLamViec.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtNoiLamViec.MaxLength = 500;
            this.txtNoiLamViec.Name = "txtNoiLamViec";
            this.txtNoiLamViec.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtNoiLamViec.PasswordChar = '\0';
            this.txtNoiLamViec.Size = new System.Drawing.Size(422, 50);
            this.txtNoiLamViec.TabIndex = 3;
            // 
            // txtThoiGioLamViec
            // 
            this.txtThoiGioLamViec.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtThoiGioLamViec.aaMultiline = false;
            this.txtThoiGioLamViec.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtThoiGioLamViec.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtThoiGioLamViec.BackColor = System.Drawing.Color.White;
            this.txtThoiGioLamViec.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrCongViec.SetColumnSpan(this.txtThoiGioLamViec, 2);
            this.txtThoiGioLamViec.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtThoiGioLamViec.ForeColor = System.Drawing.Color.Black;
            this.txtThoiGioLamViec.Label = "Thời giờ làm việc";
            this.txtThoiGioLamViec.LabelHorizontal = true;
            this.txtThoiGioLamViec.Location = new System.Drawing.Point(20, 161);
            this.txtThoiGioLamViec.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtThoiGioLamViec.MaxLength = 500;
            this.txtThoiGioLamViec.Name = "txtThoiGioLamViec";
            this.txtThoiGioLamViec.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtThoiGioLamViec.PasswordChar = '\0';
            this.txtThoiGioLamViec.Size = new System.Drawing.Size(422, 50);
            this.txtThoiGioLamViec.TabIndex = 4;
            // 
            // txtCongViec
            // 
            this.txtCongViec.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtCongViec.aaMultiline = true;
            this.txtCongViec.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtCongViec.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtCongViec.BackColor = System.Drawing.Color.White;
            this.txtCongViec.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrCongViec.SetColumnSpan(this.txtCongViec, 2);
            this.txtCongViec.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCongViec.ForeColor = System.Drawing.Color.Black;
            this.txtCongViec.Label = "Công việc phải làm";
            this.txtCongViec.LabelHorizontal = true;
            this.txtCongViec.Location = new System.Drawing.Point(20, 213);
            this.txtCongViec.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtCongViec.MaxLength = 2000;
            this.txtCongViec.Name = "txtCongViec";
            this.txtCongViec.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtCongViec.PasswordChar = '\0';
            this.txtCongViec.Size = new System.Drawing.Size(422, 100);
            this.txtCongViec.TabIndex = 5;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtGhiChu.aaMultiline = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrCongViec.SetColumnSpan(this.txtGhiChu, 2);
            this.txtGhiChu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.ForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.Label = "Ghi chú";
            this.txtGhiChu.LabelHorizontal = true;
            this.txtGhiChu.Location = new System.Drawing.Point(20, 315);
            this.txtGhiChu.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtGhiChu.MaxLength = 1000;
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtGhiChu.PasswordChar = '\0';
            this.txtGhiChu.Size = new System.Drawing.Size(422, 80);
            this.txtGhiChu.TabIndex = 6;
            // 
            // fgrLuong
            // 
            this.fgrLuong.BackColor = System.Drawing.Color.Transparent;
            this.fgrLuong.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrLuong.CardColor = System.Drawing.Color.White;
            this.fgrLuong.Controls.Add(this.lblHdrLuong);
            this.fgrLuong.Controls.Add(this.txtLuongCoBan);
            this.fgrLuong.Controls.Add(this.txtLuongDongBH);
            this.fgrLuong.Controls.Add(this.pnlCoDongBH);
            this.fgrLuong.Controls.Add(this.pnlKhauTruThue10);
            this.fgrLuong.Controls.Add(this.txtHinhThucTraLuong);
            this.fgrLuong.Controls.Add(this.txtDaiDienCongTy);
            this.fgrLuong.Controls.Add(this.txtChucVuDaiDien);
            this.fgrLuong.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrLuong.Location = new System.Drawing.Point(940, 0);
            this.fgrLuong.MinColumnWidth = 150;
            this.fgrLuong.Name = "fgrLuong";
            this.fgrLuong.Padding = new System.Windows.Forms.Padding(16, 10, 16, 16);
            this.fgrLuong.Size = new System.Drawing.Size(462, 330);
            this.fgrLuong.TabIndex = 2;
            // 
            // lblHdrLuong
            // 
            this.lblHdrLuong.BackColor = System.Drawing.Color.White;
            this.fgrLuong.SetColumnSpan(this.lblHdrLuong, 2);
            this.lblHdrLuong.Font = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            this.lblHdrLuong.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblHdrLuong.IconChar = FontAwesome.Sharp.IconChar.SackDollar;
            this.lblHdrLuong.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.lblHdrLuong.IconSize = 16;
            this.lblHdrLuong.Location = new System.Drawing.Point(20, 12);
            this.lblHdrLuong.Name = "lblHdrLuong";
            this.lblHdrLuong.Size = new System.Drawing.Size(422, 30);
            this.lblHdrLuong.TabIndex = 0;
            this.lblHdrLuong.Text = "Lương, bảo hiểm && ký kết";
            this.lblHdrLuong.UseThemeColor = true;
            // 
            // txtLuongCoBan
            // 
            this.txtLuongCoBan.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtLuongCoBan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtLuongCoBan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLuongCoBan.BackColor = System.Drawing.Color.White;
            this.fgrLuong.SetBreakBefore(this.txtLuongCoBan, true);
            this.txtLuongCoBan.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLuongCoBan.ForeColor = System.Drawing.Color.Black;
            this.txtLuongCoBan.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtLuongCoBan.Label = "Lương cơ bản (tháng)";
            this.txtLuongCoBan.LabelHorizontal = true;
            this.txtLuongCoBan.Location = new System.Drawing.Point(20, 57);
            this.txtLuongCoBan.Name = "txtLuongCoBan";
            this.txtLuongCoBan.Size = new System.Drawing.Size(206, 50);
            this.txtLuongCoBan.TabIndex = 1;
            // 
            // txtLuongDongBH
            // 
            this.txtLuongDongBH.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtLuongDongBH.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtLuongDongBH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLuongDongBH.BackColor = System.Drawing.Color.White;
            this.txtLuongDongBH.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLuongDongBH.ForeColor = System.Drawing.Color.Black;
            this.txtLuongDongBH.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtLuongDongBH.Label = "Lương đóng bảo hiểm";
            this.txtLuongDongBH.LabelHorizontal = true;
            this.txtLuongDongBH.Location = new System.Drawing.Point(236, 57);
            this.txtLuongDongBH.Name = "txtLuongDongBH";
            this.txtLuongDongBH.Size = new System.Drawing.Size(206, 50);
            this.txtLuongDongBH.TabIndex = 2;
            // 
            // pnlCoDongBH
            // 
            this.pnlCoDongBH.BackColor = System.Drawing.Color.White;
            this.pnlCoDongBH.Controls.Add(this.chkCoDongBH);
            this.pnlCoDongBH.Controls.Add(this.lblNhanDongBH);
            this.pnlCoDongBH.Location = new System.Drawing.Point(20, 109);
            this.pnlCoDongBH.Margin = new System.Windows.Forms.Padding(0);
            this.pnlCoDongBH.Name = "pnlCoDongBH";
            this.pnlCoDongBH.Size = new System.Drawing.Size(206, 56);
            this.pnlCoDongBH.TabIndex = 3;
            // 
            // lblNhanDongBH
            // 
            this.lblNhanDongBH.AutoEllipsis = true;
            this.lblNhanDongBH.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblNhanDongBH.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblNhanDongBH.Location = new System.Drawing.Point(4, 0);
            this.lblNhanDongBH.Name = "lblNhanDongBH";
            this.lblNhanDongBH.Size = new System.Drawing.Size(200, 20);
            this.lblNhanDongBH.TabIndex = 0;
            this.lblNhanDongBH.Text = "Tham gia BHXH/BHYT/BHTN";
            // 
            // chkCoDongBH
            // 
            this.chkCoDongBH.aaLabel = "Có";
            this.chkCoDongBH.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkCoDongBH.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkCoDongBH.Label = "Có";
            this.chkCoDongBH.Location = new System.Drawing.Point(4, 22);
            this.chkCoDongBH.MinimumSize = new System.Drawing.Size(40, 22);
            this.chkCoDongBH.Name = "chkCoDongBH";
            this.chkCoDongBH.OffBackColor = System.Drawing.Color.Gray;
            this.chkCoDongBH.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkCoDongBH.OnBackColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.chkCoDongBH.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkCoDongBH.Size = new System.Drawing.Size(99, 30);
            this.chkCoDongBH.TabIndex = 1;
            this.chkCoDongBH.Text = "Có";
            this.chkCoDongBH.UseVisualStyleBackColor = false;
            // 
            // pnlKhauTruThue10
            // 
            this.pnlKhauTruThue10.BackColor = System.Drawing.Color.White;
            this.pnlKhauTruThue10.Controls.Add(this.chkKhauTruThue10);
            this.pnlKhauTruThue10.Controls.Add(this.lblNhanKhauTru10);
            this.pnlKhauTruThue10.Location = new System.Drawing.Point(236, 109);
            this.pnlKhauTruThue10.Margin = new System.Windows.Forms.Padding(0);
            this.pnlKhauTruThue10.Name = "pnlKhauTruThue10";
            this.pnlKhauTruThue10.Size = new System.Drawing.Size(206, 56);
            this.pnlKhauTruThue10.TabIndex = 4;
            // 
            // lblNhanKhauTru10
            // 
            this.lblNhanKhauTru10.AutoEllipsis = true;
            this.lblNhanKhauTru10.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.lblNhanKhauTru10.ForeColor = System.Drawing.Color.FromArgb(91, 101, 115);
            this.lblNhanKhauTru10.Location = new System.Drawing.Point(4, 0);
            this.lblNhanKhauTru10.Name = "lblNhanKhauTru10";
            this.lblNhanKhauTru10.Size = new System.Drawing.Size(200, 20);
            this.lblNhanKhauTru10.TabIndex = 0;
            this.lblNhanKhauTru10.Text = "Khấu trừ thuế 10%";
            // 
            // chkKhauTruThue10
            // 
            this.chkKhauTruThue10.aaLabel = "Có";
            this.chkKhauTruThue10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chkKhauTruThue10.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkKhauTruThue10.Label = "Có";
            this.chkKhauTruThue10.Location = new System.Drawing.Point(4, 22);
            this.chkKhauTruThue10.MinimumSize = new System.Drawing.Size(40, 22);
            this.chkKhauTruThue10.Name = "chkKhauTruThue10";
            this.chkKhauTruThue10.OffBackColor = System.Drawing.Color.Gray;
            this.chkKhauTruThue10.OffToggleColor = System.Drawing.Color.Gainsboro;
            this.chkKhauTruThue10.OnBackColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.chkKhauTruThue10.OnToggleColor = System.Drawing.Color.WhiteSmoke;
            this.chkKhauTruThue10.Size = new System.Drawing.Size(99, 30);
            this.chkKhauTruThue10.TabIndex = 1;
            this.chkKhauTruThue10.Text = "Có";
            this.chkKhauTruThue10.UseVisualStyleBackColor = false;
            // 
            // txtHinhThucTraLuong
            // 
            this.txtHinhThucTraLuong.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtHinhThucTraLuong.aaMultiline = false;
            this.txtHinhThucTraLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtHinhThucTraLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtHinhThucTraLuong.BackColor = System.Drawing.Color.White;
            this.txtHinhThucTraLuong.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.fgrLuong.SetColumnSpan(this.txtHinhThucTraLuong, 2);
            this.txtHinhThucTraLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtHinhThucTraLuong.ForeColor = System.Drawing.Color.Black;
            this.txtHinhThucTraLuong.Label = "Hình thức / kỳ trả lương";
            this.txtHinhThucTraLuong.LabelHorizontal = true;
            this.txtHinhThucTraLuong.Location = new System.Drawing.Point(20, 167);
            this.txtHinhThucTraLuong.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtHinhThucTraLuong.MaxLength = 200;
            this.txtHinhThucTraLuong.Name = "txtHinhThucTraLuong";
            this.txtHinhThucTraLuong.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtHinhThucTraLuong.PasswordChar = '\0';
            this.txtHinhThucTraLuong.Size = new System.Drawing.Size(422, 50);
            this.txtHinhThucTraLuong.TabIndex = 5;
            // 
            // txtDaiDienCongTy
            // 
            this.txtDaiDienCongTy.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtDaiDienCongTy.aaMultiline = false;
            this.txtDaiDienCongTy.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtDaiDienCongTy.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtDaiDienCongTy.BackColor = System.Drawing.Color.White;
            this.txtDaiDienCongTy.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtDaiDienCongTy.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDaiDienCongTy.ForeColor = System.Drawing.Color.Black;
            this.txtDaiDienCongTy.Label = "Đại diện công ty";
            this.txtDaiDienCongTy.LabelHorizontal = true;
            this.txtDaiDienCongTy.Location = new System.Drawing.Point(20, 219);
            this.txtDaiDienCongTy.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtDaiDienCongTy.MaxLength = 200;
            this.txtDaiDienCongTy.Name = "txtDaiDienCongTy";
            this.txtDaiDienCongTy.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtDaiDienCongTy.PasswordChar = '\0';
            this.txtDaiDienCongTy.Size = new System.Drawing.Size(206, 50);
            this.txtDaiDienCongTy.TabIndex = 6;
            // 
            // txtChucVuDaiDien
            // 
            this.txtChucVuDaiDien.aaForeColor = System.Drawing.SystemColors.WindowText;
            this.txtChucVuDaiDien.aaMultiline = false;
            this.txtChucVuDaiDien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtChucVuDaiDien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChucVuDaiDien.BackColor = System.Drawing.Color.White;
            this.txtChucVuDaiDien.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtChucVuDaiDien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChucVuDaiDien.ForeColor = System.Drawing.Color.Black;
            this.txtChucVuDaiDien.Label = "Chức vụ người đại diện";
            this.txtChucVuDaiDien.LabelHorizontal = true;
            this.txtChucVuDaiDien.Location = new System.Drawing.Point(236, 219);
            this.txtChucVuDaiDien.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.txtChucVuDaiDien.MaxLength = 200;
            this.txtChucVuDaiDien.Name = "txtChucVuDaiDien";
            this.txtChucVuDaiDien.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.txtChucVuDaiDien.PasswordChar = '\0';
            this.txtChucVuDaiDien.Size = new System.Drawing.Size(206, 50);
            this.txtChucVuDaiDien.TabIndex = 7;
            // 
            // fgrKhoanLuong
            // 
            this.fgrKhoanLuong.BackColor = System.Drawing.Color.Transparent;
            this.fgrKhoanLuong.CardBorderColor = System.Drawing.Color.FromArgb(226, 232, 240);
            this.fgrKhoanLuong.CardColor = System.Drawing.Color.White;
            this.fgrKhoanLuong.Controls.Add(this.lblHdrKhoanLuong);
            this.fgrKhoanLuong.Controls.Add(this.btnThemDong);
            this.fgrKhoanLuong.Controls.Add(this.gKhoanLuong);
            this.fgrKhoanLuong.DividerColor = System.Drawing.Color.FromArgb(238, 241, 245);
            this.fgrKhoanLuong.Location = new System.Drawing.Point(0, 620);
            this.fgrKhoanLuong.MinColumnWidth = 150;
            this.fgrKhoanLuong.Name = "fgrKhoanLuong";
            this.fgrKhoanLuong.Padding = new System.Windows.Forms.Padding(16, 10, 16, 16);
            this.fgrKhoanLuong.Size = new System.Drawing.Size(1404, 300);
            this.fgrKhoanLuong.TabIndex = 2;
            // 
            // lblHdrKhoanLuong
            // 
            this.lblHdrKhoanLuong.BackColor = System.Drawing.Color.White;
            this.lblHdrKhoanLuong.Font = new System.Drawing.Font("Segoe UI Semibold", 10.5F, System.Drawing.FontStyle.Bold);
            this.lblHdrKhoanLuong.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            this.lblHdrKhoanLuong.IconChar = FontAwesome.Sharp.IconChar.Coins;
            this.lblHdrKhoanLuong.IconColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.lblHdrKhoanLuong.IconSize = 16;
            this.lblHdrKhoanLuong.Location = new System.Drawing.Point(20, 12);
            this.lblHdrKhoanLuong.Name = "lblHdrKhoanLuong";
            this.lblHdrKhoanLuong.Size = new System.Drawing.Size(672, 30);
            this.lblHdrKhoanLuong.TabIndex = 0;
            this.lblHdrKhoanLuong.Text = "Phụ cấp / khoản lương ghi trong hợp đồng";
            this.lblHdrKhoanLuong.UseThemeColor = true;
            // 
            // btnThemDong
            // 
            this.btnThemDong.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnThemDong.BackColor = System.Drawing.Color.White;
            this.btnThemDong.BorderColor = System.Drawing.Color.White;
            this.btnThemDong.BorderRadius = 6;
            this.btnThemDong.BorderSize = 0;
            this.btnThemDong.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnThemDong.FlatAppearance.BorderSize = 0;
            this.btnThemDong.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThemDong.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.btnThemDong.ForeColor = System.Drawing.Color.FromArgb(27, 33, 41);
            this.btnThemDong.IconChar = FontAwesome.Sharp.IconChar.Plus;
            this.btnThemDong.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.btnThemDong.IconSize = 16;
            this.btnThemDong.Kind = FontAwesome.Sharp.ButtonKind.Default;
            this.btnThemDong.Location = new System.Drawing.Point(712, 12);
            this.btnThemDong.Name = "btnThemDong";
            this.btnThemDong.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.btnThemDong.Size = new System.Drawing.Size(672, 30);
            this.btnThemDong.TabIndex = 1;
            this.btnThemDong.Text = "Thêm dòng";
            this.btnThemDong.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnThemDong.UseVisualStyleBackColor = false;
            this.btnThemDong.Variant = FontAwesome.Sharp.ButtonVariant.Ghost;
            this.btnThemDong.Click += new System.EventHandler(this.btnThemDong_Click);
            // 
            // gKhoanLuong
            // 
            this.gKhoanLuong.aaColNotNull = null;
            this.gKhoanLuong.AllowMerging = PrineVo.FlatMergeMode.None;
            this.gKhoanLuong.AllowUserToResizeRows = false;
            this.gKhoanLuong.AlternateRowBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.gKhoanLuong.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.gKhoanLuong.AutoGenerateColumns = false;
            this.gKhoanLuong.BackgroundColor = System.Drawing.Color.White;
            this.gKhoanLuong.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.fgrKhoanLuong.SetBreakBefore(this.gKhoanLuong, true);
            this.gKhoanLuong.Col = -1;
            this.gKhoanLuong.ColColor = null;
            this.gKhoanLuong.ColID = "ID1";
            this.gKhoanLuong.ColID2 = "ID2";
            this.gKhoanLuong.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(240, 247, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(30, 41, 59);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(220, 234, 250);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(15, 23, 42);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gKhoanLuong.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.gKhoanLuong.ColumnHeadersHeight = 40;
            this.gKhoanLuong.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.fgrKhoanLuong.SetColumnSpan(this.gKhoanLuong, 2);
            this.gKhoanLuong.CustomBadgeEvaluator = null;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gKhoanLuong.DefaultCellStyle = dataGridViewCellStyle3;
            this.gKhoanLuong.DeleteRowAction = null;
            this.gKhoanLuong.EditorText = null;
            this.gKhoanLuong.EnableHeadersVisualStyles = false;
            this.gKhoanLuong.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.gKhoanLuong.Footer = null;
            this.gKhoanLuong.GridColor = System.Drawing.Color.FromArgb(173, 216, 230);
            this.gKhoanLuong.GridViewName = null;
            this.gKhoanLuong.HideGroupedColumns = true;
            this.gKhoanLuong.Location = new System.Drawing.Point(20, 57);
            this.gKhoanLuong.Margin = new System.Windows.Forms.Padding(0);
            this.gKhoanLuong.Name = "gKhoanLuong";
            this.gKhoanLuong.QuickFilterRowVisible = false;
            this.gKhoanLuong.Row = -1;
            this.gKhoanLuong.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.gKhoanLuong.RowHeadersWidth = 45;
            this.gKhoanLuong.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.gKhoanLuong.RowNumberOffset = 0;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(248, 251, 255);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Segoe UI", 11F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.FromArgb(255, 231, 163);
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.WindowText;
            this.gKhoanLuong.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.gKhoanLuong.ShowCellErrors = false;
            this.gKhoanLuong.ShowGroupSubtotalRow = false;
            this.gKhoanLuong.ShowTreeLines = true;
            this.gKhoanLuong.Size = new System.Drawing.Size(1364, 220);
            this.gKhoanLuong.SubtotalPosition = PrineVo.FlatSubtotalPosition.None;
            this.gKhoanLuong.TabIndex = 2;
            this.gKhoanLuong.ThemeColor = System.Drawing.Color.FromArgb(14, 165, 233);
            this.gKhoanLuong.TreeColumn = null;
            this.gKhoanLuong.TreeIndent = 20;
            this.gKhoanLuong.TreeLineColor = System.Drawing.Color.FromArgb(203, 213, 225);
            // 
            // S13F_HopDongLD
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1440, 860);
            this.Controls.Add(this.lblMaTen);
            this.Controls.Add(this.lblTrangThai);
            this.Controls.Add(this.pnlTrang);
            this.Name = "S13F_HopDongLD";
            this.Text = "Hợp đồng lao động";
            this.Controls.SetChildIndex(this.flpTLeft, 0);
            this.Controls.SetChildIndex(this.flpTRight, 0);
            this.Controls.SetChildIndex(this.pnlTrang, 0);
            this.Controls.SetChildIndex(this.lblTrangThai, 0);
            this.Controls.SetChildIndex(this.lblMaTen, 0);
            this.Controls.SetChildIndex(this.btnF4, 0);
            this.Controls.SetChildIndex(this.btnESC, 0);
            this.Controls.SetChildIndex(this.btnF3, 0);
            this.Controls.SetChildIndex(this.btnF2, 0);
            this.Controls.SetChildIndex(this.btnF5, 0);
            this.Controls.SetChildIndex(this.btnRefresh, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.pnlTrang.ResumeLayout(false);
            this.stkTrang.ResumeLayout(false);
            this.fgrTinhTrang.ResumeLayout(false);
            this.stkCards.ResumeLayout(false);
            this.fgrHopDong.ResumeLayout(false);
            this.fgrCongViec.ResumeLayout(false);
            this.fgrLuong.ResumeLayout(false);
            this.pnlCoDongBH.ResumeLayout(false);
            this.pnlKhauTruThue10.ResumeLayout(false);
            this.fgrKhoanLuong.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gKhoanLuong)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblTrangThai;
        private System.Windows.Forms.Label lblMaTen;
        private System.Windows.Forms.Panel pnlTrang;
        private PrineVo.Controls.SydaraFieldStack stkTrang;
        private PrineVo.Controls.SydaraFieldGrid fgrTinhTrang;
        private System.Windows.Forms.Label lblTinhTrangHD;
        private System.Windows.Forms.Label lblChiTietHD;
        private FontAwesome.Sharp.NormalButton btnTaiKy;
        private FontAwesome.Sharp.NormalButton btnChamDut;
        private FontAwesome.Sharp.NormalButton btnHuyHD;
        private FontAwesome.Sharp.NormalButton btnInHD;
        private FontAwesome.Sharp.NormalButton btnXuatWord;
        private FontAwesome.Sharp.NormalButton btnFieldWord;
        private PrineVo.Controls.SydaraFieldStack stkCards;
        private PrineVo.Controls.SydaraFieldGrid fgrHopDong;
        private PrineVo.Controls.SydaraLabel lblHdrHopDong;
        /// <summary>
        /// The name must stay "cbo" plus the column name, because DongBoO derives the drInfo column
        /// from it.
        /// </summary>
        private PrineVo.SydaraComboBox cboMaNV;
        private PrineVo.SydaraComboBox cboMaLoai;
        private PrineVo.TextEditor txtSoHopDong;
        private PrineVo.DateEditor dtpNgayKy;
        private PrineVo.TextEditor txtHopDongTruoc;
        private PrineVo.DateEditor dtpNgayHieuLuc;
        private PrineVo.DateEditor dtpNgayHetHan;
        /// <summary>
        /// Display only; CapNhatThoiHan rewrites it and SetEnableControl keeps it locked.
        /// </summary>
        private PrineVo.TextEditor txtThoiHan;
        private System.Windows.Forms.Label lblCanhBao;
        private PrineVo.Controls.SydaraFieldGrid fgrCongViec;
        private PrineVo.Controls.SydaraLabel lblHdrCongViec;
        private PrineVo.TextEditor txtChucVu;
        private PrineVo.SydaraComboBox cboMaBoPhan;
        private PrineVo.TextEditor txtNoiLamViec;
        private PrineVo.TextEditor txtThoiGioLamViec;
        private PrineVo.TextEditor txtCongViec;
        private PrineVo.TextEditor txtGhiChu;
        private PrineVo.Controls.SydaraFieldGrid fgrLuong;
        private PrineVo.Controls.SydaraLabel lblHdrLuong;
        private PrineVo.SydaraNumber txtLuongCoBan;
        private PrineVo.SydaraNumber txtLuongDongBH;
        private System.Windows.Forms.Panel pnlCoDongBH;
        private System.Windows.Forms.Label lblNhanDongBH;
        private MetroFramework.Controls.Toggle chkCoDongBH;
        private System.Windows.Forms.Panel pnlKhauTruThue10;
        private System.Windows.Forms.Label lblNhanKhauTru10;
        private MetroFramework.Controls.Toggle chkKhauTruThue10;
        private PrineVo.TextEditor txtHinhThucTraLuong;
        private PrineVo.TextEditor txtDaiDienCongTy;
        private PrineVo.TextEditor txtChucVuDaiDien;
        private PrineVo.Controls.SydaraFieldGrid fgrKhoanLuong;
        private PrineVo.Controls.SydaraLabel lblHdrKhoanLuong;
        private FontAwesome.Sharp.NormalButton btnThemDong;
        /// <summary>
        /// Bound to dtKhoanLuong by GanLuoi; its edit, add and delete rights follow the form mode
        /// in SetEnableControl.
        /// </summary>
        private PrineVo.FlatGrid gKhoanLuong;
    }
}

/*
 * Edits one HR decision, made of a header row in Entity.drInfo and two child tables: the employees
 * it applies to (dtNhanVien) and its allowance lines (dtKhoanLuong). LoadInfoAction loads all
 * three by ID, and Save writes them back together through QuyetDinhRepository.SaveNhap. The chosen
 * decision type, looked up in the cached Loai dictionary, decides which inputs are enabled and
 * which employee-grid columns are shown. Choosing an employee code fills that row's current
 * profile values through the table's ColumnChanged handler. A saved draft (TrangThai 0) can be
 * issued or cancelled, and issued (1) or cancelled (9) decisions cannot be edited. After a save,
 * issue or cancel, the form reloads read-only so the status card matches the stored row.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Reports;
using static PrineVo.Views;
using FontAwesome.Sharp;

namespace EvteRo.Crm.NhanSu
{
    [MenuForm("S13F_QuyetDinh", "S13F_QuyetDinh")]
    public class S13F_QuyetDinh : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Status colours used by CapNhatTinhTrang: green for an issued decision, amber for a new
        /// or draft one, grey for a cancelled one.
        /// </summary>
        private static readonly Color MauXanh = Color.FromArgb(22, 163, 74);
        private static readonly Color MauCam = Color.FromArgb(217, 119, 6);
        private static readonly Color MauXam = Color.FromArgb(100, 116, 139);
        #region ===== Trạng thái =====

        /// <summary>Bảng nhân viên & dòng phụ cấp của quyết định đang xem (giữ trong form, lưu khi Lưu).</summary>
        private DataTable dtNhanVien;
        /// <summary>
        /// Allowance lines of the open decision. LoadInfoAction loads them by ID, GanLuoi binds
        /// them to gKhoanLuong, and Save passes them to SaveNhap with the header and employees.
        /// </summary>
        private DataTable dtKhoanLuong;

        /// <summary>Danh mục loại quyết định đã nạp (Nhom, DoiLuong, DoiChucVu... ở đây).</summary>
        private System.Collections.Generic.Dictionary<string, LoaiQuyetDinhInfo> dsLoai;

        /// <summary>Đang đồng bộ ô nhập từ DataRow.</summary>
        private bool dangGan;

        /// <summary>Chặn ColumnChanged đệ quy khi tra nhân viên / điền giá trị hồ sơ hiện tại.</summary>
        private bool dangDienDong;

        /// <summary>Tái bố cục trang theo scroll / đổi kích thước (tránh lặp).</summary>
        private bool dangDatPanel;

        // MaNV mặc định khi "Thêm quyết định" từ form hồ sơ NV; MaLoai mặc định (vd từ menu riêng).
        private readonly string maNVMacDinh;
        /// <summary>
        /// When this is null or empty, NewMode sets the type to "TL".
        /// </summary>
        private readonly string maLoaiMacDinh;

        /// <summary>
        /// Container released in Dispose. It stays null until InitializeComponent creates it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label lblTrangThai;
        private Label lblMaTen;
        /// <summary>
        /// Scrolling host for stkTrang. DatTrongPanelCuon keeps the page at full panel width and
        /// sets the scroll extent from the page height.
        /// </summary>
        private Panel pnlTrang;
        private Label lblTinhTrangQD;
        private Label lblChiTietQD;
        private NormalButton btnBanHanh;
        private NormalButton btnHuyQD;
        private NormalButton btnInQD;
        private NormalButton btnXuatWord;
        private NormalButton btnFieldWord;
        private SydaraFieldGrid fgrTinhTrang;
        private SydaraLabel lblHdrQuyetDinh;
        private SydaraComboBox cboMaLoai;
        private TextEditor txtSoQD;
        private DateEditor dtpNgayKy;
        private DateEditor dtpNgayHieuLuc;
        private DateEditor dtpNgayHetHieuLuc;
        private SydaraComboBox cboHinhThucKL;
        private TextEditor txtNguoiKy;
        private TextEditor txtChucVuNguoiKy;
        private SydaraFieldGrid fgrQuyetDinh;
        private SydaraLabel lblHdrNoiDung;
        private TextEditor txtCanCu;
        private TextEditor txtLyDo;
        private TextEditor txtNoiDung;
        private TextEditor txtGhiChu;
        private SydaraFieldGrid fgrNoiDung;
        private SydaraFieldStack stkCards;
        private SydaraLabel lblHdrNhanVien;
        private NormalButton btnThemNV;
        private SydaraComboBox cboBoPhanThem;
        private NormalButton btnThemBoPhan;
        private SydaraNumber txtTyLeTang;
        private NormalButton btnApTyLe;
        /// <summary>
        /// Bound to dtNhanVien by GanLuoi. CapNhatTheoLoai shows or hides its columns by decision
        /// type.
        /// </summary>
        private FlatGrid gNhanVien;
        private SydaraFieldGrid fgrNhanVien;
        private SydaraLabel lblHdrKhoanLuong;
        private NormalButton btnThemKhoan;
        private FlatGrid gKhoanLuong;
        private SydaraFieldGrid fgrKhoanLuong;
        private SydaraFieldStack stkTrang;

        #endregion
        #region ===== Khởi tạo =====

        /// <summary>
        /// An empty ID opens the form on a new, unsaved decision.
        /// </summary>
        public S13F_QuyetDinh() : this("")
        {
        }

        /// <summary>
        /// Opens a stored decision by ID in read-only mode, with no default employee or type.
        /// </summary>
        public S13F_QuyetDinh(string id) : this(id, null, null)
        {
        }

        /// <param name="id">ID quyết định (rỗng = mới).</param>
        /// <param name="maNV">MaNV mặc định đưa vào lưới khi tạo mới (form hồ sơ NV).</param>
        /// <param name="maLoai">MaLoai mặc định (menu quyết định lương / nội bộ / kỷ luật).</param>
        private S13F_QuyetDinh(string id, string maNV, string maLoai)
        {
            // components must be null before InitializeComponent so that Dispose can tell whether
            // a container was created.
            components = null;
            InitializeComponent();

            maNVMacDinh = maNV;
            maLoaiMacDinh = maLoai;
            // strID1 holds the ID as text. IdQD parses it and gives 0 when it is empty or not a
            // number.
            strID1 = id;
            // A stored decision opens read-only. Switching to edit goes through PreEdit, which
            // refuses anything that is not a draft.
            Mode = string.IsNullOrEmpty(id) ? Status_Form.NewMode : Status_Form.ReadOnlyMode;

            // Runs on every data load, including NapLai after save, issue and cancel. For a new
            // form strID1 is "", so id0 parses to 0 and both child tables are requested for ID 0.
            Entity.LoadInfoAction = () =>
            {
                dtInfo = QuyetDinhRepository.LoadQuyetDinh(strID1);
                long.TryParse(strID1 ?? "", out var id0);
                // Goes through GanBangNhanVien rather than a plain assignment, so the
                // ColumnChanged handler moves to the fresh table and is removed from the old one.
                GanBangNhanVien(QuyetDinhRepository.LoadNhanVien(id0));
                dtKhoanLuong = QuyetDinhRepository.LoadKhoanLuong(id0);
            };

            // Ngày tùy chọn: được để trống, ghi NULL.
            foreach (var dt in new[] { dtpNgayKy, dtpNgayHetHieuLuc })
                NgayTuyChon.Gan(dt);

            // Loại quyết định đổi -> áp lại vùng nhập / cột theo loại.
            cboMaLoai.ValueChanged += (s, e) => DoiLoai();
            // The discipline form takes part in type rules: discipline form "CC" shows the
            // position columns, so a change here must re-run the layout.
            cboHinhThucKL.ValueChanged += (s, e) => CapNhatTheoLoai();

            // Tiêu đề: mã + tên + trạng thái, canh theo cụm nút bên phải.
            foreach (Control ctl in new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC })
                ctl.LocationChanged += (s, e) => CapNhatTieuDe();
            // The title chip and code/name label are realigned whenever a header button moves or
            // the form caption changes.
            TextChanged += (s, e) => CapNhatTieuDe();

            // Trang nằm trong panel cuộn: đặt lại khi panel / trang đổi kích thước.
            pnlTrang.Resize += (s, e) => DatTrongPanelCuon();
            // Both events call DatTrongPanelCuon. It sets stkTrang's bounds, which can raise
            // SizeChanged again, and the dangDatPanel guard stops that loop.
            stkTrang.SizeChanged += (s, e) => DatTrongPanelCuon();
        }

        /// <summary>
        /// Entry point from an employee profile or a type-specific menu. NewMode then starts the
        /// grid with one row for maNV and preselects maLoai.
        /// </summary>
        public static S13F_QuyetDinh TaoMoi(string maNV, string maLoai = null)
            => new S13F_QuyetDinh("", maNV, maLoai);


        /// <summary>Đặt trang phẳng vào panel cuộn: phủ kín chiều ngang vùng nhìn
        /// và giữ đúng vị trí theo AutoScrollPosition.</summary>
        private void DatTrongPanelCuon()
        {
            // Re-entry guard. SetBounds below can fire stkTrang.SizeChanged, which calls this
            // method again.
            if (dangDatPanel)
                return;
            dangDatPanel = true;
            try
            {
                // Page width is the panel's client width minus left and right padding, never
                // negative. For example, a client width of 1440 with padding 8 on each side gives
                // 1424.
                var w = Math.Max(0, pnlTrang.ClientSize.Width - pnlTrang.Padding.Horizontal);
                // AutoScrollPosition.Y is zero or negative once scrolled, so the page moves up
                // with the scroll. For example, padding 8 scrolled by 200 gives top = -192.
                var top = pnlTrang.Padding.Top + pnlTrang.AutoScrollPosition.Y;
                // Bounds are set only when they differ, which avoids needless layout passes and
                // resize events.
                if (stkTrang.Left != pnlTrang.Padding.Left || stkTrang.Top != top || stkTrang.Width != w)
                    stkTrang.SetBounds(pnlTrang.Padding.Left, top, w, stkTrang.Height);
                // The scroll extent is the page height plus top and bottom padding, for example
                // 1060 + 16 = 1076. Width 0 means this minimum never forces horizontal scrolling.
                var min = new Size(0, stkTrang.Height + pnlTrang.Padding.Vertical);
                if (pnlTrang.AutoScrollMinSize != min)
                    pnlTrang.AutoScrollMinSize = min;
            }
            finally
            {
                // Cleared in finally so that an exception during layout does not leave every later
                // resize ignored.
                dangDatPanel = false;
            }
        }


        /// <summary>
        /// Binds the header combos to their lookup handler types and the in-grid combo editors to
        /// lookup names by column.
        /// </summary>
        protected override void Setupform()
        {
            cboMaLoai.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNsLoaiQuyetDinh);
            // Of the header combos, only cboHinhThucKL and cboBoPhanThem get aaInsertRowNull.
            // CapNhatTheoLoai enables cboHinhThucKL only for type KL.
            cboHinhThucKL.aaInsertRowNull = true;   // chỉ dùng cho quyết định kỷ luật
            cboHinhThucKL.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNsHinhThucKyLuat);
            cboBoPhanThem.aaInsertRowNull = true;
            cboBoPhanThem.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupBoPhan);

            // Ô combo TRONG bảng: Mã NV / Bộ phận mới / Mã khoản tra lưới.
            gNhanVien.RegisterComboEditor("MaNV", "LookupNsNhanVienLuoi");
            gNhanVien.RegisterComboEditor("MaBoPhanMoi", "LookupNsBoPhanLuoi");
            gKhoanLuong.RegisterComboEditor("MaKhoan", "LookupNsKhoanLuong");
        }

        /// <summary>
        /// Does nothing. The decision ID comes instead from SaveNhap's return value inside Save.
        /// </summary>
        protected override Action<DbExecutor> FetchIdAction { get => (db) => { }; }

        /// <summary>Danh mục loại quyết định (giữ trong form để tra Nhom / DoiLuong / DoiChucVu...).
        /// Tải 1 lần; sửa loại trong menu Loại quyết định thì mở lại form mới nhận.</summary>
        private System.Collections.Generic.Dictionary<string, LoaiQuyetDinhInfo> Loai
            => dsLoai ?? (dsLoai = QuyetDinhRepository.LoadLoai(null));

        /// <summary>
        /// Null when no type is selected or the code is not in the catalogue, and each caller
        /// checks for null before using it.
        /// </summary>
        private LoaiQuyetDinhInfo LoaiDangChon
            => Loai.TryGetValue(cboMaLoai.SelectedValue ?? "", out var l) ? l : null;

        /// <summary>
        /// 0 for an unsaved form. The issue, cancel, delete, print and Word handlers all return
        /// early when it is 0 or less.
        /// </summary>
        private long IdQD => long.TryParse(strID1 ?? "", out var id) ? id : 0;

        /// <summary>
        /// 0 when there is no header row or the status is DBNull. CapNhatTinhTrang reads 1 as
        /// issued, 9 as cancelled and any other value as draft.
        /// </summary>
        private int TrangThai
            => Entity.drInfo == null || Entity.drInfo["TrangThai"] == DBNull.Value
                ? 0 : Convert.ToInt32(Entity.drInfo["TrangThai"]);

        #endregion
        #region ===== Đổ dữ liệu / trạng thái sửa =====

        /// <summary>Gán bảng nhân viên & nối sự kiện dùng chung cho MỌI nguồn (mới, nạp,
        /// form mở từ ngoài) — tra tên/lương/chức vụ hiện tại khi chọn Mã NV + tính % tăng.</summary>
        private void GanBangNhanVien(DataTable t)
        {
            // Unsubscribes from the previous table, so its edits no longer reach the handler and
            // the new table is not subscribed twice.
            if (dtNhanVien != null)
                dtNhanVien.ColumnChanged -= NhanVien_ColumnChanged;
            dtNhanVien = t;
            dtNhanVien.ColumnChanged += NhanVien_ColumnChanged;
        }

        /// <summary>
        /// Defaults for a new decision: draft status, today as both the signing date and the
        /// effective date, and the given type or "TL".
        /// </summary>
        protected override void NewMode()
        {
            var dr = Entity.drInfo;
            CoreCols.SetValue("TrangThai", dr, 0);
            CoreCols.SetValue("NgayKy", dr, DateTime.Today);
            CoreCols.SetValue("NgayHieuLuc", dr, DateTime.Today);
            CoreCols.SetValue("MaLoai", dr, string.IsNullOrEmpty(maLoaiMacDinh) ? "TL" : maLoaiMacDinh);
            // LoadInfoAction may already have loaded these tables, so they are created here only
            // when missing.
            if (dtNhanVien == null)
                GanBangNhanVien(QuyetDinhRepository.LoadNhanVien(0));
            if (dtKhoanLuong == null)
                dtKhoanLuong = QuyetDinhRepository.LoadKhoanLuong(0);

            // Từ form hồ sơ NV: mở sẵn 1 dòng nhân viên đó.
            if (!string.IsNullOrEmpty(maNVMacDinh) && dtNhanVien.Rows.Count == 0)
            {
                var r = dtNhanVien.NewRow();
                // The row is added first and MaNV set afterwards. The assignment then goes through
                // NhanVien_ColumnChanged like a user edit and fills the name, position, department
                // and salary.
                dtNhanVien.Rows.Add(r);
                r["MaNV"] = maNVMacDinh;
            }

            GanLuoi();
        }

        /// <summary>
        /// Read-only and edit modes both rebind the grids to the current tables and reapply the
        /// column layout.
        /// </summary>
        protected override void ReadOnlyMode() => GanLuoi();

        protected override void EditMode() => GanLuoi();

        /// <summary>Dữ liệu đã nạp ở LoadInfoAction; ba hàm này chỉ đồng bộ lại ô nhập theo DataRow.</summary>
        protected override void AfterNewMode() => DongBoO();
        protected override void AfterEditMode() => DongBoO();
        protected override void AfterReadOnlyMode() => DongBoO();

        /// <summary>
        /// Copies the type and discipline-form codes and the two optional dates from the header row
        /// into their controls, then refreshes the type-based layout and the status card.
        /// </summary>
        private void DongBoO()
        {
            var dr = Entity.drInfo;
            if (dr == null)
                return;
            dangGan = true;
            try
            {
                foreach (var cb in new SydaraComboBox[] { cboMaLoai, cboHinhThucKL })
                {
                    // Substring(3) strips the "cbo" prefix, so cboMaLoai reads column MaLoai and
                    // cboHinhThucKL reads HinhThucKL. Renaming either combo changes the column it
                    // reads.
                    var v = CoreCols.GetString(cb.Name.Substring(3), dr);
                    // Compares case-insensitively, with null treated as "". SetValue is called
                    // only when the value really differs, so an unchanged value does not trigger
                    // DoiLoai.
                    if (!string.Equals(cb.SelectedValue ?? "", v ?? "", StringComparison.OrdinalIgnoreCase))
                        cb.SetValue(v);
                }
                // Goes through NgayTuyChon so that a NULL date shows as an empty field rather than
                // a default date.
                NgayTuyChon.DongBo(dtpNgayKy, NhanSuRepository.NgayGiaTri(dr, "NgayKy"));
                NgayTuyChon.DongBo(dtpNgayHetHieuLuc, NhanSuRepository.NgayGiaTri(dr, "NgayHetHieuLuc"));
            }
            finally
            {
                dangGan = false;
            }
            // Runs after the flag is cleared, so the layout and status card reflect the values
            // just set.
            CapNhatTheoLoai();
            CapNhatTinhTrang();
        }

        /// <summary>
        /// Issued and cancelled decisions cannot enter edit mode. Only a status of 0 lets the base
        /// PreEdit run.
        /// </summary>
        protected override bool PreEdit()
        {
            // Quyết định đã ban hành thì không sửa được — muốn đổi thì hủy rồi lập mới.
            if (TrangThai != 0)
            {
                Msg.Warning("Chỉ sửa được quyết định nháp. Quyết định đã ban hành: hủy rồi lập quyết định mới.");
                return false;
            }
            return base.PreEdit();
        }

        /// <summary>
        /// The status card is refreshed after the base class has applied control states, so its
        /// button states are set last.
        /// </summary>
        protected override void ApplyControls()
        {
            base.ApplyControls();
            CapNhatTinhTrang();
        }

        /// <summary>
        /// Edit rights come from the entity mode (new or edit) rather than from IsEnable. Grids,
        /// add buttons, the department picker and the percent box all follow that mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            var sua = Entity.IsNewMode || Entity.IsEditMode;
            // The decision number can be typed only while creating; in edit mode it stays locked.
            txtSoQD.AllowEdit = Entity.IsNewMode;      // số quyết định chỉ nhập khi thêm mới
            foreach (var g in new[] { gNhanVien, gKhoanLuong })
            {
                g.AllowEditing = sua;
                g.AllowAddNew = sua;
                g.AllowDelete = sua;
            }
            foreach (Control c in new Control[] { btnThemNV, btnThemBoPhan, btnApTyLe, btnThemKhoan, cboBoPhanThem, txtTyLeTang })
                c.Enabled = sua;
            CapNhatTheoLoai();
            CapNhatTieuDe();
            CapNhatTinhTrang();
        }

        #endregion
        #region ===== Cấu hình theo loại =====

        /// <summary>Tiêu đề: trạng thái + số quyết định + tên loại đang chọn.</summary>
        private void CapNhatTieuDe()
        {
            // Chip text: "Thêm mới" for a new record, "Đang sửa" while editing, "Đang xem"
            // otherwise.
            lblTrangThai.Text = Entity.IsNewMode ? "Thêm mới" : Entity.IsEditMode ? "Đang sửa" : "Đang xem";
            EvteRo.Pos_DanhMuc.TieuDeDanhMuc.CanhNhan(this, lblTrangThai, lblMaTen, btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC);

            var dr = Entity.drInfo;
            var soQD = dr == null ? "" : CoreCols.GetString("SoQD", dr);
            var loai = LoaiDangChon;
            // Blank parts are dropped before joining. A number "A" and type name "B" give "A · B",
            // and with no number only "B" shows.
            lblMaTen.Text = string.Join(" · ", new[] { soQD, loai?.TenLoai }.Where(x => !string.IsNullOrWhiteSpace(x)));
        }

        /// <summary>
        /// A type change alters both the input layout and the title, which shows the type name.
        /// </summary>
        private void DoiLoai()
        {
            CapNhatTheoLoai();
            CapNhatTieuDe();   // tên loại trên tiêu đề lấy theo MaLoai đang chọn
        }

        /// <summary>Bật/ẩn các vùng nhập và cột lưới theo loại quyết định + hình thức kỷ luật.</summary>
        private void CapNhatTheoLoai()
        {
            var loai = LoaiDangChon;
            var dangSua = Entity.IsNewMode || Entity.IsEditMode;
            var nhom = loai?.Nhom ?? "";
            // Only the type code "KL" counts as discipline: it enables the discipline-form combo
            // and the "CC" position rule below.
            var yKL = loai != null && loai.MaLoai == "KL";

            // 1) Hết hiệu lực khi loại có thời hạn hoặc nhóm chức vụ; hình thức chỉ cho kỷ luật.
            dtpNgayHetHieuLuc.Enabled = dangSua && loai != null && (loai.CoThoiHan || nhom == "CHUCVU");
            cboHinhThucKL.Enabled = dangSua && yKL;

            var doiLuong = loai != null && loai.DoiLuong;
            // Position columns show for types flagged DoiChucVu, and also for discipline when the
            // chosen form is "CC".
            var doiChucVu = loai != null && (loai.DoiChucVu || (yKL && cboHinhThucKL.SelectedValue == "CC"));
            var doiBP = loai != null && loai.DoiBoPhan;
            var phatThuong = loai != null && loai.PhatSinhTien;
            // Ô % tăng + nút áp chỉ cho loại đổi lương.
            txtTyLeTang.Visible = doiLuong;
            btnApTyLe.Visible = doiLuong;

            // 2) Khung bảng phụ cấp: chỉ nhóm lương, chức vụ, vị trí.
            fgrKhoanLuong.Visible = nhom == "LUONG" || nhom == "CHUCVU" || nhom == "VITRI";

            // 3) Lưới nhân viên: ẩn/hiện cột theo loại. Ẩn cột không đụng dữ liệu.
            if (gNhanVien.DataSource == null)
                return;

            // Redraw is off while columns toggle to avoid repeated repaints. The finally block
            // turns it back on even if a toggle throws.
            gNhanVien.Redraw = false;
            try
            {
                foreach (var cot in new[] { "LuongCoBanCu", "LuongCoBanMoi", "TyLeTang",
                                            "LuongDongBHCu", "LuongDongBHMoi" })
                    Hien(cot, doiLuong);
                foreach (var cot in new[] { "ChucVuCu", "ChucVuMoi" })
                    Hien(cot, doiChucVu);
                foreach (var cot in new[] { "TenBoPhanCu", "MaBoPhanMoi", "TenBoPhanMoi", "NoiLamViecMoi" })
                    Hien(cot, doiBP);
                Hien("SoTien", phatThuong);
            }
            finally
            {
                gNhanVien.Redraw = true;
            }
        }

        /// <summary>
        /// Skips names the grid lacks, so a missing column does not throw.
        /// </summary>
        private void Hien(string cot, bool hien)
        {
            if (gNhanVien.Columns.Contains(cot))
                gNhanVien.Columns[cot].Visible = hien;
        }

        /// <summary>Gắn dữ liệu & định dạng cột hai lưới, rồi áp ẩn/hiện theo loại.</summary>
        private void GanLuoi()
        {
            // Makes sure both tables exist even when this runs before any load, for example if
            // read-only mode is applied without data.
            if (dtNhanVien == null)
                GanBangNhanVien(QuyetDinhRepository.LoadNhanVien(0));
            if (dtKhoanLuong == null)
                dtKhoanLuong = QuyetDinhRepository.LoadKhoanLuong(0);

            // ---- Lưới nhân viên -----------------------------------------------
            // Cột CŨ điền từ hồ sơ hiện tại khi chọn Mã NV; cột MỚI người dùng nhập
            // hoặc bấm "Áp % cho tất cả".
            DinhDang(gNhanVien, dtNhanVien,
                new[] { "RowID", "QuyetDinhID", "MaBoPhanCu" },
                new[]
                {
                    new object[] { "MaNV", "Mã NV", 120, null, true, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "TenNV", "Họ tên", 200, null, false, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "LuongCoBanCu", "Lương cũ", 130, "#,##0", false, DataGridViewContentAlignment.MiddleRight },
                    new object[] { "LuongCoBanMoi", "Lương mới", 130, "#,##0", true, DataGridViewContentAlignment.MiddleRight },
                    new object[] { "TyLeTang", "% tăng", 80, "#,##0.##", false, DataGridViewContentAlignment.MiddleRight },
                    new object[] { "LuongDongBHCu", "Lương BH cũ", 130, "#,##0", false, DataGridViewContentAlignment.MiddleRight },
                    new object[] { "LuongDongBHMoi", "Lương BH mới", 130, "#,##0", true, DataGridViewContentAlignment.MiddleRight },
                    new object[] { "ChucVuCu", "Chức vụ cũ", 170, null, false, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "ChucVuMoi", "Chức vụ mới", 170, null, true, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "TenBoPhanCu", "Bộ phận cũ", 150, null, false, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "MaBoPhanMoi", "Mã BP mới", 110, null, true, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "TenBoPhanMoi", "Bộ phận mới", 150, null, false, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "NoiLamViecMoi", "Nơi làm việc mới", 180, null, true, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "SoTien", "Tiền thưởng", 140, "#,##0", true, DataGridViewContentAlignment.MiddleRight },
                    new object[] { "GhiChu", "Ghi chú", 200, null, true, DataGridViewContentAlignment.MiddleLeft },
                });

            // ---- Lưới phụ cấp -------------------------------------------------
            DinhDang(gKhoanLuong, dtKhoanLuong,
                new[] { "RowID", "QuyetDinhID", "Loai", "TheoCong", "ChiuThue" },
                new[]
                {
                    new object[] { "MaKhoan", "Mã khoản", 150, null, true, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "TenKhoan", "Tên khoản", 300, null, false, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "TenLoai", "Loại", 140, null, false, DataGridViewContentAlignment.MiddleLeft },
                    new object[] { "SoTien", "Số tiền / tháng", 160, "#,##0", true, DataGridViewContentAlignment.MiddleRight },
                    new object[] { "Thoi", "Thôi hưởng", 120, null, true, DataGridViewContentAlignment.MiddleCenter },
                    new object[] { "TheoCongText", "Theo công", 110, null, false, DataGridViewContentAlignment.MiddleCenter },
                    new object[] { "GhiChu", "Ghi chú", 260, null, true, DataGridViewContentAlignment.MiddleLeft },
                });

            // Runs after binding because DinhDang sets no visibility on the listed columns. This
            // call hides or shows them by type.
            CapNhatTheoLoai();
        }

        /// <summary>Gắn bảng vào lưới, ẩn cột kỹ thuật và xếp cột theo danh sách
        /// (tên, tiêu đề, rộng, định dạng, cho sửa, canh lề).</summary>
        private static void DinhDang(FlatGrid g, DataTable t, string[] an, object[][] cot)
        {
            // Redraw is off while the data source, hidden columns and column order change. The
            // finally block turns it back on.
            g.Redraw = false;
            try
            {
                g.DataSource = t;
                // Applies the grid's base formatting before the hidden and per-column settings
                // below.
                g.SetFormatGrid("", 0);
                foreach (var ten in an)
                    g.Column(ten).Visible(false);
                var viTri = 0;
                foreach (var c in cot)
                {
                    var ten = (string)c[0];
                    // Move(viTri++) places each listed column at 0, 1, 2 and so on in array order,
                    // ahead of any column not listed.
                    var cs = g.Column(ten).Caption((string)c[1]).Width((int)c[2]).AllowEdit((bool)c[4]).Move(viTri++);
                    // A null format entry leaves the column unformatted; the numeric columns use
                    // "#,##0" or "#,##0.##".
                    if (c[3] != null)
                        cs.Format((string)c[3]);
                    if (g.Columns.Contains(ten))
                    {
                        // The same alignment is applied to the cells and the header, and only when
                        // the grid actually has the column.
                        g.Columns[ten].DefaultCellStyle.Alignment = (DataGridViewContentAlignment)c[5];
                        g.Columns[ten].HeaderCell.Style.Alignment = (DataGridViewContentAlignment)c[5];
                    }
                }
                // Row headers are hidden for these grids.
                g.RowHeadersVisible = false;
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>Chọn Mã NV -> điền giá trị hồ sơ hiện tại; đổi lương cũ/mới -> tính lại % tăng.</summary>
        private void NhanVien_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            // dangDienDong blocks the re-entry caused by this handler's own assignments (TyLeTang
            // and the fields DienGiaTriCu sets). Deleted rows are skipped because reading their
            // current values throws.
            if (dangDienDong || e.Row.RowState == DataRowState.Deleted)
                return;
            dangDienDong = true;
            try
            {
                // A change to MaNV refills the old values. A change to either base salary
                // recomputes TyLeTang, and the rate stays DBNull while the new salary is empty.
                if (e.Column.ColumnName == "MaNV")
                    DienGiaTriCu(e.Row);
                else if (e.Column.ColumnName == "LuongCoBanMoi" || e.Column.ColumnName == "LuongCoBanCu")
                    e.Row["TyLeTang"] = e.Row["LuongCoBanMoi"] == DBNull.Value
                        ? DBNull.Value
                        : (object)QuyetDinhService.TyLeTang(CoreCols.GetDouble("LuongCoBanCu", e.Row), CoreCols.GetDouble("LuongCoBanMoi", e.Row));
            }
            finally
            {
                // Reset in finally so that a failed lookup does not leave later edits ignored.
                dangDienDong = false;
            }
        }

        private void DienGiaTriCu(DataRow r)
        {
            // The code is trimmed before lookup. An empty code, or one with no current profile,
            // leaves the row unchanged.
            var maNV = CoreCols.GetString("MaNV", r).Trim();
            var ht = string.IsNullOrEmpty(maNV) ? null : QuyetDinhRepository.GiaTriHienTai(maNV);
            if (ht == null)
                return;
            // Fills the old values from the profile row, and sets MaBoPhanCu even though its grid
            // column is hidden.
            r["TenNV"] = CoreCols.GetString("TenNV", ht);
            r["ChucVuCu"] = CoreCols.GetString("ChucVu", ht);
            r["MaBoPhanCu"] = CoreCols.GetString("MaBoPhan", ht);
            r["TenBoPhanCu"] = CoreCols.GetString("TenBoPhan", ht);
            r["LuongCoBanCu"] = CoreCols.GetDouble("LuongCoBan", ht);
            r["LuongDongBHCu"] = CoreCols.GetDouble("LuongDongBH", ht);

            var loai = LoaiDangChon;
            // Loại đổi lương: lương mới mặc định bằng lương hiện tại.
            if (r["LuongCoBanMoi"] == DBNull.Value && loai != null && loai.DoiLuong)
            {
                r["LuongCoBanMoi"] = CoreCols.GetDouble("LuongCoBan", ht);
                r["LuongDongBHMoi"] = CoreCols.GetDouble("LuongDongBH", ht);
            }
            // For group VITRI, a blank new position defaults to the current position.
            if (string.IsNullOrEmpty(CoreCols.GetString("ChucVuMoi", r)) && loai != null && loai.Nhom == "VITRI")
                r["ChucVuMoi"] = CoreCols.GetString("ChucVu", ht);

            // Recomputed here because this code runs with dangDienDong set, so the handler's own
            // salary branch does not run for these writes.
            r["TyLeTang"] = r["LuongCoBanMoi"] == DBNull.Value
                ? DBNull.Value
                : (object)QuyetDinhService.TyLeTang(CoreCols.GetDouble("LuongCoBanCu", r), CoreCols.GetDouble("LuongCoBanMoi", r));
        }

        /// <summary>
        /// Ignored outside new or edit mode. Any pending cell edit is committed before a row is
        /// added.
        /// </summary>
        private void btnThemNV_Click(object sender, EventArgs e)
        {
            if (!Entity.IsNewMode && !Entity.IsEditMode)
                return;
            gNhanVien.FinishEditing(true);
            var dr = dtNhanVien.NewRow();
            dtNhanVien.Rows.Add(dr);
            // Searches for the grid row bound to the new DataRow rather than assuming it is last,
            // then opens the MaNV combo editor on it.
            for (int c = 0; c < gNhanVien.RowCount; c++)
                if (gNhanVien.GetDataRow(c) == dr && gNhanVien.Columns.Contains("MaNV"))
                {
                    gNhanVien.CurrentCell = gNhanVien.Rows[c].Cells["MaNV"];
                    gNhanVien.Focus();
                    gNhanVien.ShowComboEditorForCell(c, gNhanVien.Columns["MaNV"].Index, true, null, false);
                    break;
                }
        }

        /// <summary>Thêm nhiều dòng 1 lần: chọn một bộ phận rồi "Thêm bộ phận" — thêm các
        /// nhân viên đang làm ở bộ phận đó mà chưa có trong quyết định (đã có thì bỏ qua).</summary>
        private void btnThemBoPhan_Click(object sender, EventArgs e)
        {
            if (!Entity.IsNewMode && !Entity.IsEditMode)
                return;
            gNhanVien.FinishEditing(true);   // đưa ô đang gõ dở vào bảng trước khi chèn dòng mới

            // Đã có trong quyết định (kể cả dòng chưa lưu, trừ dòng đã xóa) thì không thêm lần nữa.
            var daCo = new System.Collections.Generic.HashSet<string>(
                dtNhanVien.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted)
                          .Select(r => CoreCols.GetString("MaNV", r)), StringComparer.OrdinalIgnoreCase);
            // n counts rows actually added, so the message below appears when the department
            // yields nothing new.
            var n = 0;
            // With no department chosen, the lookup is called with "".
            foreach (DataRow nv in QuyetDinhRepository.NhanVienTheoBoPhan(cboBoPhanThem.SelectedValue ?? "").Rows)
            {
                // The code comes from column MaKH of the department result. HashSet.Add returns
                // false for a code already present, compared case-insensitively, including
                // duplicates within the result itself.
                var ma = CoreCols.GetString("MaKH", nv);
                if (!daCo.Add(ma))
                    continue;
                var r = dtNhanVien.NewRow();
                dtNhanVien.Rows.Add(r);
                // Set after the row is added so ColumnChanged fills the profile values for each
                // added employee.
                r["MaNV"] = ma;
                n++;
            }
            if (n == 0)
                Msg.Info("Không có nhân viên đang làm nào để thêm.");
        }

        /// <summary>Áp tỷ lệ % tăng cho mọi nhân viên trong lưới (lương cơ bản và lương đóng BH);
        /// % tăng từng dòng tự tính lại ở ColumnChanged.</summary>
        private void btnApTyLe_Click(object sender, EventArgs e)
        {
            if (!Entity.IsNewMode && !Entity.IsEditMode)
                return;
            gNhanVien.FinishEditing(true);
            // The rate is read once from the box and applied to every non-deleted row that has an
            // employee code.
            var tyLe = txtTyLeTang.NumValue;
            foreach (DataRow r in dtNhanVien.Rows)
            {
                if (r.RowState == DataRowState.Deleted || string.IsNullOrEmpty(CoreCols.GetString("MaNV", r)))
                    continue;
                // Each LuongCoBanMoi assignment raises ColumnChanged, which recomputes that row's
                // TyLeTang.
                r["LuongCoBanMoi"] = QuyetDinhService.LuongTheoTyLe(CoreCols.GetDouble("LuongCoBanCu", r), tyLe);
                // The insured salary changes only when the old one is above 0; otherwise
                // LuongDongBHMoi keeps its value.
                if (CoreCols.GetDouble("LuongDongBHCu", r) > 0)
                    r["LuongDongBHMoi"] = QuyetDinhService.LuongTheoTyLe(CoreCols.GetDouble("LuongDongBHCu", r), tyLe);
            }
        }

        private void btnThemKhoan_Click(object sender, EventArgs e)
        {
            if (!Entity.IsNewMode && !Entity.IsEditMode)
                return;
            gKhoanLuong.FinishEditing(true);
            var r = dtKhoanLuong.NewRow();
            // New allowance lines start with Thoi false, set before the row joins the table.
            r["Thoi"] = false;
            dtKhoanLuong.Rows.Add(r);
            for (int c = 0; c < gKhoanLuong.RowCount; c++)
                if (gKhoanLuong.GetDataRow(c) == r && gKhoanLuong.Columns.Contains("MaKhoan"))
                {
                    gKhoanLuong.CurrentCell = gKhoanLuong.Rows[c].Cells["MaKhoan"];
                    gKhoanLuong.Focus();
                    gKhoanLuong.ShowComboEditorForCell(c, gKhoanLuong.Columns["MaKhoan"].Index, true, null, false);
                    break;
                }
        }

        #endregion
        #region ===== Trạng thái quyết định =====

        /// <summary>Thẻ tình trạng: trạng thái + chi tiết theo TrangThai/người/giờ thực tế,
        /// và bật/tắt các nút thao tác.</summary>
        private void CapNhatTinhTrang()
        {
            var dr = Entity.drInfo;
            // daLuu is true only when the form is neither creating nor editing and has a stored
            // ID, so issue, cancel, print and Word stay disabled during edits.
            var daLuu = !Entity.IsNewMode && !Entity.IsEditMode && IdQD > 0;
            var tt = TrangThai;
            string nhan, chiTiet = "";
            Color mau;
            // A new form, an unsaved ID or a missing row shows the unsaved label. In edit mode
            // with an ID, the status branches apply instead.
            if (!(!Entity.IsNewMode && IdQD > 0) || dr == null)
            {
                nhan = "Quyết định mới (chưa lưu)"; mau = MauCam;
                chiTiet = "Lưu là bản nháp; bấm Ban hành để áp vào hồ sơ, khoản lương và tính lương.";
            }
            else if (tt == 1)
            {
                nhan = "Đã ban hành"; mau = MauXanh;
                // Issued: shows the issuer, the issue time when present, and the effective range.
                // The end date is appended only when it is set.
                chiTiet = "Người ban hành: " + CoreCols.GetString("NguoiBanHanh", dr)
                        + (dr["NgayBanHanh"] != DBNull.Value ? " · " + Convert.ToDateTime(dr["NgayBanHanh"]).ToString("dd/MM/yyyy HH:mm") : "")
                        + " · hiệu lực " + NgayText(dr, "NgayHieuLuc")
                        + (dr["NgayHetHieuLuc"] != DBNull.Value ? " - " + NgayText(dr, "NgayHetHieuLuc") : "");
            }
            else if (tt == 9)
            {
                nhan = "Đã hủy"; mau = MauXam;
                chiTiet = "Người hủy: " + CoreCols.GetString("NguoiHuy", dr)
                        + (dr["NgayHuy"] != DBNull.Value ? " · " + Convert.ToDateTime(dr["NgayHuy"]).ToString("dd/MM/yyyy HH:mm") : "");
            }
            else
            {
                nhan = "Nháp (chưa ban hành)"; mau = MauCam;
                chiTiet = "Sửa / xóa được. Ban hành để quyết định có hiệu lực.";
            }
            lblTinhTrangQD.Text = nhan;
            lblTinhTrangQD.ForeColor = mau;
            lblChiTietQD.Text = chiTiet;

            // Issue needs a saved draft. Cancel needs a saved decision that is not already
            // cancelled.
            btnBanHanh.Enabled = daLuu && tt == 0;
            btnHuyQD.Enabled = daLuu && tt != 9;
            btnInQD.Enabled = daLuu;
            btnXuatWord.Enabled = daLuu;
            // Combined with the state F5 already has, so this line can only disable delete, for
            // unsaved or cancelled decisions.
            btnF5.Enabled = btnF5.Enabled && daLuu && tt != 9;
        }

        private static string NgayText(DataRow dr, string cot)
        {
            // Returns "" for a NULL date, so missing dates print as nothing.
            var d = NhanSuRepository.NgayGiaTri(dr, cot);
            return d.HasValue ? d.Value.ToString("dd/MM/yyyy") : "";
        }

        #endregion
        #region ===== Lưu =====

        protected override bool BeforeSave()
        {
            // Commits any open grid cell or combo so its value is in the tables before saving.
            gNhanVien.FinishEditing(true);       // dỡ ô combo đang mở
            gKhoanLuong.FinishEditing(true);

            // Đưa giá trị từ control đang hiển thị vào DataRow.
            UIForms.GetValueFromControls(Entity.drInfo, Entity.Processor?.GetControls(this));
            var dr = Entity.drInfo;
            var loai = LoaiDangChon;

            // Ngày trống hoặc ô bị khóa theo loại: ghi NULL.
            if (NgayTuyChon.LaTrong(dtpNgayHetHieuLuc) || !dtpNgayHetHieuLuc.Enabled)
                dr["NgayHetHieuLuc"] = DBNull.Value;
            if (NgayTuyChon.LaTrong(dtpNgayKy))
                dr["NgayKy"] = DBNull.Value;

            // A type is required. Without one, the save stops before the base checks run.
            if (loai == null)
            {
                Msg.Warning("Chưa chọn loại quyết định.");
                return false;
            }
            // At least one non-deleted employee row with a non-blank code is required. Rows
            // without a code do not count.
            if (!dtNhanVien.Rows.Cast<DataRow>().Any(r => r.RowState != DataRowState.Deleted
                && !string.IsNullOrWhiteSpace(CoreCols.GetString("MaNV", r))))
            {
                Msg.Warning("Chưa có nhân viên nào trong quyết định.");
                return false;
            }
            return base.BeforeSave();
        }

        protected override void Save(DbExecutor db)
        {
            // moi comes from the form mode and tells SaveNhap whether to insert or update the
            // draft.
            var moi = Mode == Status_Form.NewMode;
            var id = QuyetDinhRepository.SaveNhap(db, Entity.drInfo,
                dtNhanVien, dtKhoanLuong,
                moi,
                CurrentUser.User);
            // The returned ID is written to the row, strID1 and Entity.ID1, so the following
            // reload and IdQD use it.
            Entity.drInfo["ID"] = id;       // cập nhật ID sau khi lưu
            strID1 = id.ToString();
            Entity.ID1 = strID1;
        }

        protected override void AfterSave()
        {
            base.AfterSave();
            // Nạp lại từ CSDL để hiển thị đúng dữ liệu đã lưu.
            NapLai();
        }

        /// <summary>
        /// Switches to read-only and dispatches a data load, so LoadInfoAction runs again for
        /// strID1, then notifies listeners through OnReload.
        /// </summary>
        private void NapLai()
        {
            Mode = Status_Form.ReadOnlyMode;
            Entity.DispatchDataLoading(new DataLoadingAction() { State = FormEntityState.LoadData });
            OnReload(false, true, strID1);
        }

        #endregion
        #region ===== Ban hành / Hủy =====

        private void btnBanHanh_Click(object sender, EventArgs e)
        {
            // Only a stored draft can be issued. The button's enabled state follows the same rule.
            if (IdQD <= 0 || TrangThai != 0)
                return;
            var soQD = CoreCols.GetString("SoQD", Entity.drInfo);
            try
            {
                KetQuaKiemTraHopDong kq = null;
                // kq is assigned inside the transaction lambda and read after ExecTran returns.
                Db.ExecTran(db => { kq = QuyetDinhRepository.KiemTraBanHanh(db, IdQD); });
                // Blocking errors are listed one per line and stop the issue.
                if (!kq.HopLe)
                {
                    Msg.Warning(string.Join(Environment.NewLine, kq.Loi));
                    return;
                }
                // Warnings do not block: they are listed above the confirmation, separated by a
                // blank line.
                var msg = (kq.CanhBao.Count > 0 ? string.Join(Environment.NewLine, kq.CanhBao) + Environment.NewLine + Environment.NewLine : "")
                        + "Ban hành quyết định " + soQD + "? Sau khi ban hành không sửa được (chỉ hủy).";
                if (Msg.Question(msg) != DialogResult.Yes)
                    return;
                // The issue runs in a separate transaction from the check, then the form reloads
                // to show the new status.
                Db.ExecTran(db => QuyetDinhRepository.BanHanh(db, IdQD, CurrentUser.User));
                NapLai();
            }
            catch (InvalidOperationException ex)
            {
                // InvalidOperationException carries a message meant for the user and is shown
                // without logging. Other exceptions are also logged with the decision number.
                Msg.Warning(ex.Message);   // lỗi nghiệp vụ (đã ban hành rồi...)
            }
            catch (Exception ex)
            {
                log.Error("Ban hanh QD {0}: {1}", soQD, ex.Message);
                Msg.Warning("Không ban hành được quyết định: " + ex.Message);
            }
        }

        private void btnHuyQD_Click(object sender, EventArgs e)
        {
            if (IdQD <= 0)
                return;
            var soQD = CoreCols.GetString("SoQD", Entity.drInfo);
            // Issued decisions get a confirmation naming the effects of cancelling; drafts get a
            // short one.
            var da = TrangThai == 1;
            var msgHuy = da ? "Hủy quyết định đã ban hành " + soQD + "? Phụ cấp / thưởng đã áp sẽ được gỡ, hồ sơ quay về giá trị trước quyết định."
                            : "Hủy quyết định nháp " + soQD + "?";
            if (Msg.Question(msgHuy) != DialogResult.Yes)
                return;
            try
            {
                // Cancelling runs in one transaction, and the reload afterwards shows the
                // cancelled status.
                Db.ExecTran(db => QuyetDinhRepository.Huy(db, IdQD, CurrentUser.User));
                NapLai();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
            catch (Exception ex)
            {
                log.Error("Huy QD {0}: {1}", soQD, ex.Message);
                Msg.Warning("Không hủy được quyết định: " + ex.Message);
            }
        }

        /// <summary>F5 Xóa: quyết định nháp thì xóa hẳn; đã ban hành / đã hủy thì chuyển sang Hủy.</summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // F5 on an issued or cancelled decision goes to the cancel flow and its confirmation,
            // never to deletion.
            if (IdQD <= 0)
                return;
            if (TrangThai != 0)
            {
                btnHuyQD_Click(sender, e);
                return;
            }
            var soQD = CoreCols.GetString("SoQD", Entity.drInfo);
            if (Msg.ConfirmDelete(soQD) != DialogResult.Yes)
                return;
            try
            {
                // Deletes the draft, notifies listeners through OnReload and closes the form. Only
                // InvalidOperationException is caught here.
                Db.ExecTran(db => QuyetDinhRepository.XoaNhap(db, IdQD));
                Msg.DeleteOk();
                OnReload(true, false, strID1);
                Close();
            }
            catch (InvalidOperationException ex)
            {
                Msg.Warning(ex.Message);
            }
        }

        #endregion
        #region ===== In / Field Word =====

        private void btnInQD_Click(object sender, EventArgs e)
        {
            if (IdQD <= 0)
                return;
            try
            {
                // The print data is fetched by ID and shown with report key "S13F_QuyetDinh".
                frmReport.ShowReport(this, QuyetDinhRepository.DuLieuIn(IdQD), "S13F_QuyetDinh");
            }
            catch (Exception ex)
            {
                log.Error("In QD: {0}", ex.Message);
                Msg.Warning("Không in được quyết định: " + ex.Message);
            }
        }

        private void btnXuatWord_Click(object sender, EventArgs e)
        {
            if (IdQD <= 0)
                return;
            // The ID is copied to a local so the data lambda uses the value at click time.
            var id = IdQD;
            var loai = LoaiDangChon;
            // The template comes from the type's MauWord. The file name is the number plus "_" and
            // the type name, for example "A_B", or just "A" when no type is chosen.
            HopDongWord.XuatVoiHopThoai(this, () => QuyetDinhRepository.DuLieuIn(id),
                loai?.MauWord,                    // mẫu riêng theo loại
                CoreCols.GetString("SoQD", Entity.drInfo) + (loai == null ? "" : "_" + loai.TenLoai),
                "quyết định");
        }

        /// <summary>Hiện danh sách field có thể dùng trong mẫu Word.</summary>
        private void btnFieldWord_Click(object sender, EventArgs e)
            => HopDongWord.HienDanhSachField(this, QuyetDinhRepository.MoTaField,
                "Bảng nhân viên (đặt trong một dòng của bảng Word, dòng được lặp theo từng người):" + Environment.NewLine
              + "{NhanVien.STT}\t{NhanVien.MaNV}\t{NhanVien.TenNV}\t{NhanVien.ChucVuCu}\t{NhanVien.ChucVuMoi}"
              + "\t{NhanVien.BoPhanCu}\t{NhanVien.BoPhanMoi}\t{NhanVien.NoiLamViecMoi}"
              + "\t{NhanVien.LuongCoBanCu}\t{NhanVien.LuongCoBanMoi}\t{NhanVien.TyLeTang}\t{NhanVien.SoTien}\t{NhanVien.GhiChu}" + Environment.NewLine
              + "Bảng phụ cấp: {KhoanLuong.STT}\t{KhoanLuong.TenKhoan}\t{KhoanLuong.SoTien}\t{KhoanLuong.ThaoTac}");

        #endregion
        #region ===== Giao diện form =====

        #region ===== Designer =====

        /// <summary>
        /// Disposes the components container when it was created, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the page: a status card, two side-by-side field cards, the employee card and the
        /// allowance card stacked in stkTrang inside the scrolling pnlTrang. The title chip and
        /// label sit directly on the form above it, and the click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle cbHint = new DataGridViewCellStyle();
            DataGridViewCellStyle cbHint2 = new DataGridViewCellStyle();
            DataGridViewCellStyle cbHint3 = new DataGridViewCellStyle();
            DataGridViewCellStyle cbHint4 = new DataGridViewCellStyle();
            lblTrangThai = new Label();
            lblMaTen = new Label();
            pnlTrang = new Panel();
            lblTinhTrangQD = new Label();
            lblChiTietQD = new Label();
            btnBanHanh = new NormalButton();
            btnHuyQD = new NormalButton();
            btnInQD = new NormalButton();
            btnXuatWord = new NormalButton();
            btnFieldWord = new NormalButton();
            fgrTinhTrang = new SydaraFieldGrid();
            lblHdrQuyetDinh = new SydaraLabel();
            cboMaLoai = new SydaraComboBox();
            txtSoQD = new TextEditor();
            dtpNgayKy = new DateEditor();
            dtpNgayHieuLuc = new DateEditor();
            dtpNgayHetHieuLuc = new DateEditor();
            cboHinhThucKL = new SydaraComboBox();
            txtNguoiKy = new TextEditor();
            txtChucVuNguoiKy = new TextEditor();
            fgrQuyetDinh = new SydaraFieldGrid();
            lblHdrNoiDung = new SydaraLabel();
            txtCanCu = new TextEditor();
            txtLyDo = new TextEditor();
            txtNoiDung = new TextEditor();
            txtGhiChu = new TextEditor();
            fgrNoiDung = new SydaraFieldGrid();
            stkCards = new SydaraFieldStack();
            lblHdrNhanVien = new SydaraLabel();
            btnThemNV = new NormalButton();
            cboBoPhanThem = new SydaraComboBox();
            btnThemBoPhan = new NormalButton();
            txtTyLeTang = new SydaraNumber();
            btnApTyLe = new NormalButton();
            gNhanVien = new FlatGrid();
            fgrNhanVien = new SydaraFieldGrid();
            lblHdrKhoanLuong = new SydaraLabel();
            btnThemKhoan = new NormalButton();
            gKhoanLuong = new FlatGrid();
            fgrKhoanLuong = new SydaraFieldGrid();
            stkTrang = new SydaraFieldStack();
            pnlTrang.SuspendLayout();
            fgrTinhTrang.SuspendLayout();
            fgrQuyetDinh.SuspendLayout();
            fgrNoiDung.SuspendLayout();
            stkCards.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gNhanVien).BeginInit();
            fgrNhanVien.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gKhoanLuong).BeginInit();
            fgrKhoanLuong.SuspendLayout();
            stkTrang.SuspendLayout();
            SuspendLayout();
            // Hàng nút tiêu đề
            btnESC.AutoSize = true;
            btnESC.FlatAppearance.BorderColor = Color.DarkGray;
            btnESC.FlatAppearance.BorderSize = 0;
            btnESC.Location = new Point(1361, 6);
            btnF4.AutoSize = true;
            btnF4.FlatAppearance.BorderSize = 0;
            btnF4.Location = new Point(1273, 6);
            btnF5.AutoSize = true;
            btnF5.FlatAppearance.BorderSize = 0;
            btnF5.Location = new Point(1169, 6);
            btnF5.Size = new Size(64, 35);
            btnF5.UseVisualStyleBackColor = false;
            btnF2.AutoSize = true;
            btnF2.FlatAppearance.BorderSize = 0;
            btnF2.Location = new Point(1065, 6);
            btnF2.Size = new Size(63, 35);
            btnF2.UseVisualStyleBackColor = false;
            btnF3.AutoSize = true;
            btnF3.FlatAppearance.BorderSize = 0;
            btnF3.Location = new Point(950, 6);
            btnRefresh.AutoSize = true;
            btnRefresh.FlatAppearance.BorderColor = Color.DarkGray;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.Location = new Point(850, 6);
            // ===== Viền dưới tiêu đề =====
            lblLineHeader.Size = new Size(1440, 1);
            lblLineHeader.Visible = false;
            //
            // Chip trạng thái + mã/tên trên tiêu đề
            lblTrangThai.AutoSize = true;
            lblTrangThai.BackColor = Color.FromArgb(240, 247, 255);
            lblTrangThai.Font = new Font("Segoe UI Semibold", 9.75F, FontStyle.Bold);
            lblTrangThai.ForeColor = Color.FromArgb(2, 132, 199);
            lblTrangThai.Location = new Point(140, 14);
            lblTrangThai.Name = "lblTrangThai";
            lblTrangThai.Padding = new Padding(6, 2, 6, 2);
            lblTrangThai.Size = new Size(91, 24);
            lblTrangThai.TabIndex = 101;
            lblTrangThai.Text = "Đang xem";
            lblMaTen.AutoEllipsis = true;
            lblMaTen.Font = new Font("Segoe UI", 10F);
            lblMaTen.ForeColor = Color.FromArgb(91, 101, 115);
            lblMaTen.Location = new Point(240, 14);
            lblMaTen.Name = "lblMaTen";
            lblMaTen.Size = new Size(560, 22);
            lblMaTen.TabIndex = 102;
            lblMaTen.TextAlign = ContentAlignment.MiddleLeft;
            // ===== Panel cuộn chứa toàn trang =====
            pnlTrang.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlTrang.AutoScroll = true;
            pnlTrang.BackColor = Color.FromArgb(245, 248, 253);
            pnlTrang.Controls.Add(stkTrang);
            // y=48 (sát viền dưới tiêu đề); cuộn dọc bên trong khi cần.
            pnlTrang.Location = new Point(0, 48);
            pnlTrang.Name = "pnlTrang";
            pnlTrang.Padding = new Padding(8);
            pnlTrang.Size = new Size(1440, 812);
            pnlTrang.TabIndex = 16;
            // ===== Thẻ Tình trạng & thao tác =====
            lblTinhTrangQD.AutoEllipsis = true;
            lblTinhTrangQD.BackColor = Color.White;
            fgrTinhTrang.SetColumnSpan(lblTinhTrangQD, 5);
            lblTinhTrangQD.Font = new Font("Segoe UI Semibold", 11F, FontStyle.Bold);
            lblTinhTrangQD.ForeColor = Color.FromArgb(30, 41, 59);
            lblTinhTrangQD.Location = new Point(20, 12);
            lblTinhTrangQD.Name = "lblTinhTrangQD";
            lblTinhTrangQD.TabIndex = 0;
            lblTinhTrangQD.Size = new Size(1364, 26);
            lblTinhTrangQD.Text = "Quyết định mới (chưa lưu)";
            lblTinhTrangQD.TextAlign = ContentAlignment.MiddleLeft;
            lblChiTietQD.AutoEllipsis = true;
            lblChiTietQD.BackColor = Color.White;
            fgrTinhTrang.SetColumnSpan(lblChiTietQD, 5);
            lblChiTietQD.Font = new Font("Segoe UI", 9.75F);
            lblChiTietQD.ForeColor = Color.FromArgb(91, 101, 115);
            lblChiTietQD.Location = new Point(20, 44);
            lblChiTietQD.Name = "lblChiTietQD";
            lblChiTietQD.TabIndex = 1;
            lblChiTietQD.Size = new Size(1364, 22);
            lblChiTietQD.Text = "";
            lblChiTietQD.TextAlign = ContentAlignment.MiddleLeft;
            btnBanHanh.BackColor = Color.FromArgb(10, 126, 180);
            btnBanHanh.BorderColor = Color.FromArgb(10, 126, 180);
            btnBanHanh.BorderRadius = 6;
            btnBanHanh.BorderSize = 1;
            btnBanHanh.Cursor = Cursors.Hand;
            btnBanHanh.FlatAppearance.BorderSize = 0;
            btnBanHanh.FlatStyle = FlatStyle.Flat;
            btnBanHanh.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnBanHanh.ForeColor = Color.White;
            btnBanHanh.IconChar = FontAwesome.Sharp.IconChar.Stamp;
            btnBanHanh.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnBanHanh.IconSize = 16;
            btnBanHanh.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnBanHanh.Location = new Point(20, 72);
            btnBanHanh.Name = "btnBanHanh";
            btnBanHanh.TabIndex = 2;
            btnBanHanh.Padding = new Padding(10, 0, 10, 0);
            btnBanHanh.Size = new Size(260, 34);
            btnBanHanh.Text = "Ban hành";
            btnBanHanh.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnBanHanh.UseVisualStyleBackColor = false;
            btnBanHanh.Variant = FontAwesome.Sharp.ButtonVariant.Primary;
            btnBanHanh.Click += btnBanHanh_Click;
            btnHuyQD.BackColor = Color.White;
            btnHuyQD.BorderColor = Color.FromArgb(213, 219, 225);
            btnHuyQD.BorderRadius = 6;
            btnHuyQD.BorderSize = 1;
            btnHuyQD.Cursor = Cursors.Hand;
            btnHuyQD.FlatAppearance.BorderSize = 0;
            btnHuyQD.FlatStyle = FlatStyle.Flat;
            btnHuyQD.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnHuyQD.ForeColor = Color.FromArgb(161, 43, 43);
            btnHuyQD.IconChar = FontAwesome.Sharp.IconChar.Ban;
            btnHuyQD.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnHuyQD.IconSize = 16;
            btnHuyQD.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnHuyQD.Location = new Point(290, 72);
            btnHuyQD.Name = "btnHuyQD";
            btnHuyQD.TabIndex = 3;
            btnHuyQD.Padding = new Padding(10, 0, 10, 0);
            btnHuyQD.Size = new Size(260, 34);
            btnHuyQD.Text = "Hủy quyết định";
            btnHuyQD.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnHuyQD.UseVisualStyleBackColor = false;
            btnHuyQD.Variant = FontAwesome.Sharp.ButtonVariant.Danger;
            btnHuyQD.Click += btnHuyQD_Click;
            btnInQD.BackColor = Color.White;
            btnInQD.BorderColor = Color.FromArgb(213, 219, 225);
            btnInQD.BorderRadius = 6;
            btnInQD.BorderSize = 1;
            btnInQD.Cursor = Cursors.Hand;
            btnInQD.FlatAppearance.BorderSize = 0;
            btnInQD.FlatStyle = FlatStyle.Flat;
            btnInQD.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnInQD.ForeColor = Color.FromArgb(27, 33, 41);
            btnInQD.IconChar = FontAwesome.Sharp.IconChar.Print;
            btnInQD.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnInQD.IconSize = 16;
            btnInQD.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnInQD.Location = new Point(560, 72);
            btnInQD.Name = "btnInQD";
            btnInQD.TabIndex = 4;
            btnInQD.Padding = new Padding(10, 0, 10, 0);
            btnInQD.Size = new Size(260, 34);
            btnInQD.Text = "In quyết định";
            btnInQD.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnInQD.UseVisualStyleBackColor = false;
            btnInQD.Variant = FontAwesome.Sharp.ButtonVariant.Secondary;
            btnInQD.Click += btnInQD_Click;
            btnXuatWord.BackColor = Color.White;
            btnXuatWord.BorderColor = Color.FromArgb(213, 219, 225);
            btnXuatWord.BorderRadius = 6;
            btnXuatWord.BorderSize = 1;
            btnXuatWord.Cursor = Cursors.Hand;
            btnXuatWord.FlatAppearance.BorderSize = 0;
            btnXuatWord.FlatStyle = FlatStyle.Flat;
            btnXuatWord.Font = new Font("Segoe UI", 9.75F, FontStyle.Bold);
            btnXuatWord.ForeColor = Color.FromArgb(27, 33, 41);
            btnXuatWord.IconChar = FontAwesome.Sharp.IconChar.FileWord;
            btnXuatWord.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnXuatWord.IconSize = 16;
            btnXuatWord.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnXuatWord.Location = new Point(830, 72);
            btnXuatWord.Name = "btnXuatWord";
            btnXuatWord.TabIndex = 5;
            btnXuatWord.Padding = new Padding(10, 0, 10, 0);
            btnXuatWord.Size = new Size(260, 34);
            btnXuatWord.Text = "Xuất Word";
            btnXuatWord.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnXuatWord.UseVisualStyleBackColor = false;
            btnXuatWord.Variant = FontAwesome.Sharp.ButtonVariant.Secondary;
            btnXuatWord.Click += btnXuatWord_Click;
            btnFieldWord.BackColor = Color.White;
            btnFieldWord.BorderColor = Color.White;
            btnFieldWord.BorderRadius = 6;
            btnFieldWord.BorderSize = 0;
            btnFieldWord.Cursor = Cursors.Hand;
            btnFieldWord.FlatAppearance.BorderSize = 0;
            btnFieldWord.FlatStyle = FlatStyle.Flat;
            btnFieldWord.Font = new Font("Segoe UI", 9.75F);
            btnFieldWord.ForeColor = Color.FromArgb(27, 33, 41);
            btnFieldWord.IconChar = FontAwesome.Sharp.IconChar.CircleQuestion;
            btnFieldWord.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnFieldWord.IconSize = 16;
            btnFieldWord.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnFieldWord.Location = new Point(1100, 72);
            btnFieldWord.Name = "btnFieldWord";
            btnFieldWord.TabIndex = 6;
            btnFieldWord.Padding = new Padding(10, 0, 10, 0);
            btnFieldWord.Size = new Size(284, 34);
            btnFieldWord.Text = "Field mẫu Word";
            btnFieldWord.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnFieldWord.UseVisualStyleBackColor = false;
            btnFieldWord.Variant = FontAwesome.Sharp.ButtonVariant.Ghost;
            btnFieldWord.Click += btnFieldWord_Click;
            fgrTinhTrang.BackColor = Color.Transparent;
            fgrTinhTrang.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrTinhTrang.CardColor = Color.White;
            fgrTinhTrang.ColumnGap = 10;
            fgrTinhTrang.Columns = 5;
            fgrTinhTrang.Controls.Add(lblTinhTrangQD);
            fgrTinhTrang.Controls.Add(lblChiTietQD);
            fgrTinhTrang.Controls.Add(btnBanHanh);
            fgrTinhTrang.Controls.Add(btnHuyQD);
            fgrTinhTrang.Controls.Add(btnInQD);
            fgrTinhTrang.Controls.Add(btnXuatWord);
            fgrTinhTrang.Controls.Add(btnFieldWord);
            fgrTinhTrang.DividerColor = Color.FromArgb(238, 241, 245);
            fgrTinhTrang.Location = new Point(0, 0);
            fgrTinhTrang.MinColumnWidth = 120;
            fgrTinhTrang.Name = "fgrTinhTrang";
            fgrTinhTrang.TabIndex = 7;
            fgrTinhTrang.Padding = new Padding(16, 10, 16, 14);
            fgrTinhTrang.Size = new Size(1404, 124);
            // ===== Thẻ Quyết định (trường, 2 cột) =====
            lblHdrQuyetDinh.BackColor = Color.White;
            fgrQuyetDinh.SetColumnSpan(lblHdrQuyetDinh, 2);
            lblHdrQuyetDinh.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrQuyetDinh.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrQuyetDinh.IconChar = FontAwesome.Sharp.IconChar.Stamp;
            lblHdrQuyetDinh.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrQuyetDinh.IconSize = 16;
            lblHdrQuyetDinh.Location = new Point(20, 12);
            lblHdrQuyetDinh.Name = "lblHdrQuyetDinh";
            lblHdrQuyetDinh.TabIndex = 8;
            lblHdrQuyetDinh.Size = new Size(658, 30);
            lblHdrQuyetDinh.Text = "Quyết định";
            lblHdrQuyetDinh.UseThemeColor = true;
            cboMaLoai.aaCodeWidth = 80;
            cboMaLoai.aaLabel = "Loại quyết định *";
            cboMaLoai.aaLabelWidth = 200;
            cboMaLoai.aaParaNameFilter = null;
            cboMaLoai.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaLoai.BackColor = Color.White;
            fgrQuyetDinh.SetBreakBefore(cboMaLoai, true);
            cboMaLoai.FetchOnCascade = true;
            cboMaLoai.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboMaLoai.Label = "Loại quyết định *";
            cboMaLoai.LabelHorizontal = true;
            cboMaLoai.Location = new Point(20, 57);
            cboMaLoai.Name = "cboMaLoai";
            cboMaLoai.TabIndex = 9;
            cboMaLoai.Size = new Size(324, 49);
            txtSoQD.aaForeColor = SystemColors.WindowText;
            txtSoQD.aaMultiline = false;
            txtSoQD.aaTextAlign = HorizontalAlignment.Left;
            txtSoQD.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtSoQD.BackColor = Color.White;
            txtSoQD.CharacterCasing = CharacterCasing.Normal;
            txtSoQD.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtSoQD.ForeColor = Color.Black;
            txtSoQD.Label = "Số quyết định";
            txtSoQD.LabelHorizontal = true;
            txtSoQD.Location = new Point(354, 57);
            txtSoQD.Margin = new Padding(3, 0, 0, 0);
            txtSoQD.MaxLength = 50;
            txtSoQD.Name = "txtSoQD";
            txtSoQD.TabIndex = 10;
            txtSoQD.Padding = new Padding(5, 0, 0, 0);
            txtSoQD.PasswordChar = '\0';
            txtSoQD.Size = new Size(324, 50);
            dtpNgayKy.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayKy.BackColor = Color.White;
            dtpNgayKy.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dtpNgayKy.Label = "Ngày ký";
            dtpNgayKy.LabelHorizontal = true;
            dtpNgayKy.Location = new Point(20, 109);
            dtpNgayKy.Margin = new Padding(4);
            dtpNgayKy.Name = "dtpNgayKy";
            dtpNgayKy.TabIndex = 11;
            dtpNgayKy.Size = new Size(324, 53);
            dtpNgayKy.SkipInitValue = false;
            dtpNgayKy.UseCustomBackColor = false;
            dtpNgayHieuLuc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayHieuLuc.BackColor = Color.White;
            dtpNgayHieuLuc.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dtpNgayHieuLuc.Label = "Ngày hiệu lực *";
            dtpNgayHieuLuc.LabelHorizontal = true;
            dtpNgayHieuLuc.Location = new Point(354, 109);
            dtpNgayHieuLuc.Margin = new Padding(4);
            dtpNgayHieuLuc.Name = "dtpNgayHieuLuc";
            dtpNgayHieuLuc.TabIndex = 12;
            dtpNgayHieuLuc.Size = new Size(324, 53);
            dtpNgayHieuLuc.SkipInitValue = false;
            dtpNgayHieuLuc.UseCustomBackColor = false;
            dtpNgayHetHieuLuc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayHetHieuLuc.BackColor = Color.White;
            dtpNgayHetHieuLuc.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dtpNgayHetHieuLuc.Label = "Ngày hết hiệu lực";
            dtpNgayHetHieuLuc.LabelHorizontal = true;
            dtpNgayHetHieuLuc.Location = new Point(20, 164);
            dtpNgayHetHieuLuc.Margin = new Padding(4);
            dtpNgayHetHieuLuc.Name = "dtpNgayHetHieuLuc";
            dtpNgayHetHieuLuc.TabIndex = 13;
            dtpNgayHetHieuLuc.Size = new Size(324, 53);
            dtpNgayHetHieuLuc.SkipInitValue = false;
            dtpNgayHetHieuLuc.UseCustomBackColor = false;
            cboHinhThucKL.aaCodeWidth = 60;
            cboHinhThucKL.aaLabel = "Hình thức kỷ luật";
            cboHinhThucKL.aaLabelWidth = 200;
            cboHinhThucKL.aaParaNameFilter = null;
            cboHinhThucKL.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboHinhThucKL.BackColor = Color.White;
            cboHinhThucKL.FetchOnCascade = true;
            cboHinhThucKL.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboHinhThucKL.Label = "Hình thức kỷ luật";
            cboHinhThucKL.LabelHorizontal = true;
            cboHinhThucKL.Location = new Point(354, 164);
            cboHinhThucKL.Name = "cboHinhThucKL";
            cboHinhThucKL.TabIndex = 14;
            cboHinhThucKL.Size = new Size(324, 49);
            txtNguoiKy.aaForeColor = SystemColors.WindowText;
            txtNguoiKy.aaMultiline = false;
            txtNguoiKy.aaTextAlign = HorizontalAlignment.Left;
            txtNguoiKy.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNguoiKy.BackColor = Color.White;
            txtNguoiKy.CharacterCasing = CharacterCasing.Normal;
            txtNguoiKy.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtNguoiKy.ForeColor = Color.Black;
            txtNguoiKy.Label = "Người ký";
            txtNguoiKy.LabelHorizontal = true;
            txtNguoiKy.Location = new Point(20, 216);
            txtNguoiKy.Margin = new Padding(3, 0, 0, 0);
            txtNguoiKy.MaxLength = 200;
            txtNguoiKy.Name = "txtNguoiKy";
            txtNguoiKy.TabIndex = 15;
            txtNguoiKy.Padding = new Padding(5, 0, 0, 0);
            txtNguoiKy.PasswordChar = '\0';
            txtNguoiKy.Size = new Size(324, 50);
            txtChucVuNguoiKy.aaForeColor = SystemColors.WindowText;
            txtChucVuNguoiKy.aaMultiline = false;
            txtChucVuNguoiKy.aaTextAlign = HorizontalAlignment.Left;
            txtChucVuNguoiKy.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtChucVuNguoiKy.BackColor = Color.White;
            txtChucVuNguoiKy.CharacterCasing = CharacterCasing.Normal;
            txtChucVuNguoiKy.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtChucVuNguoiKy.ForeColor = Color.Black;
            txtChucVuNguoiKy.Label = "Chức vụ người ký";
            txtChucVuNguoiKy.LabelHorizontal = true;
            txtChucVuNguoiKy.Location = new Point(354, 216);
            txtChucVuNguoiKy.Margin = new Padding(3, 0, 0, 0);
            txtChucVuNguoiKy.MaxLength = 200;
            txtChucVuNguoiKy.Name = "txtChucVuNguoiKy";
            txtChucVuNguoiKy.TabIndex = 16;
            txtChucVuNguoiKy.Padding = new Padding(5, 0, 0, 0);
            txtChucVuNguoiKy.PasswordChar = '\0';
            txtChucVuNguoiKy.Size = new Size(324, 50);
            fgrQuyetDinh.BackColor = Color.Transparent;
            fgrQuyetDinh.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrQuyetDinh.CardColor = Color.White;
            fgrQuyetDinh.Columns = 2;
            fgrQuyetDinh.Controls.Add(lblHdrQuyetDinh);
            fgrQuyetDinh.Controls.Add(cboMaLoai);
            fgrQuyetDinh.Controls.Add(txtSoQD);
            fgrQuyetDinh.Controls.Add(dtpNgayKy);
            fgrQuyetDinh.Controls.Add(dtpNgayHieuLuc);
            fgrQuyetDinh.Controls.Add(dtpNgayHetHieuLuc);
            fgrQuyetDinh.Controls.Add(cboHinhThucKL);
            fgrQuyetDinh.Controls.Add(txtNguoiKy);
            fgrQuyetDinh.Controls.Add(txtChucVuNguoiKy);
            fgrQuyetDinh.DividerColor = Color.FromArgb(238, 241, 245);
            fgrQuyetDinh.Location = new Point(0, 0);
            fgrQuyetDinh.MinColumnWidth = 120;
            fgrQuyetDinh.Name = "fgrQuyetDinh";
            fgrQuyetDinh.TabIndex = 17;
            fgrQuyetDinh.Padding = new Padding(16, 10, 16, 14);
            fgrQuyetDinh.Size = new Size(698, 290);
            // ===== Thẻ Căn cứ & nội dung (trường, 2 cột) =====
            lblHdrNoiDung.BackColor = Color.White;
            fgrNoiDung.SetColumnSpan(lblHdrNoiDung, 2);
            lblHdrNoiDung.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrNoiDung.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrNoiDung.IconChar = FontAwesome.Sharp.IconChar.AlignLeft;
            lblHdrNoiDung.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrNoiDung.IconSize = 16;
            lblHdrNoiDung.Location = new Point(20, 12);
            lblHdrNoiDung.Name = "lblHdrNoiDung";
            lblHdrNoiDung.TabIndex = 18;
            lblHdrNoiDung.Size = new Size(658, 30);
            lblHdrNoiDung.Text = "Căn cứ && nội dung";
            lblHdrNoiDung.UseThemeColor = true;
            txtCanCu.aaForeColor = SystemColors.WindowText;
            txtCanCu.aaMultiline = true;
            txtCanCu.aaTextAlign = HorizontalAlignment.Left;
            txtCanCu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtCanCu.BackColor = Color.White;
            txtCanCu.CharacterCasing = CharacterCasing.Normal;
            // Mỗi ô nội dung chiếm trọn hàng.
            fgrNoiDung.SetBreakBefore(txtCanCu, true);
            fgrNoiDung.SetColumnSpan(txtCanCu, 2);
            txtCanCu.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtCanCu.ForeColor = Color.Black;
            txtCanCu.Label = "Căn cứ";
            txtCanCu.LabelHorizontal = true;
            txtCanCu.Location = new Point(20, 57);
            txtCanCu.Margin = new Padding(3, 0, 0, 0);
            txtCanCu.MaxLength = 2000;
            txtCanCu.Name = "txtCanCu";
            txtCanCu.TabIndex = 19;
            txtCanCu.Padding = new Padding(5, 0, 0, 0);
            txtCanCu.PasswordChar = '\0';
            txtCanCu.Size = new Size(658, 80);
            txtLyDo.aaForeColor = SystemColors.WindowText;
            txtLyDo.aaMultiline = false;
            txtLyDo.aaTextAlign = HorizontalAlignment.Left;
            txtLyDo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtLyDo.BackColor = Color.White;
            txtLyDo.CharacterCasing = CharacterCasing.Normal;
            fgrNoiDung.SetColumnSpan(txtLyDo, 2);
            txtLyDo.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtLyDo.ForeColor = Color.Black;
            txtLyDo.Label = "Lý do";
            txtLyDo.LabelHorizontal = true;
            txtLyDo.Location = new Point(20, 139);
            txtLyDo.Margin = new Padding(3, 0, 0, 0);
            txtLyDo.MaxLength = 1000;
            txtLyDo.Name = "txtLyDo";
            txtLyDo.TabIndex = 20;
            txtLyDo.Padding = new Padding(5, 0, 0, 0);
            txtLyDo.PasswordChar = '\0';
            txtLyDo.Size = new Size(658, 50);
            txtNoiDung.aaForeColor = SystemColors.WindowText;
            txtNoiDung.aaMultiline = true;
            txtNoiDung.aaTextAlign = HorizontalAlignment.Left;
            txtNoiDung.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNoiDung.BackColor = Color.White;
            txtNoiDung.CharacterCasing = CharacterCasing.Normal;
            fgrNoiDung.SetColumnSpan(txtNoiDung, 2);
            txtNoiDung.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtNoiDung.ForeColor = Color.Black;
            txtNoiDung.Label = "Nội dung khác";
            txtNoiDung.LabelHorizontal = true;
            txtNoiDung.Location = new Point(20, 191);
            txtNoiDung.Margin = new Padding(3, 0, 0, 0);
            txtNoiDung.MaxLength = 2000;
            txtNoiDung.Name = "txtNoiDung";
            txtNoiDung.TabIndex = 21;
            txtNoiDung.Padding = new Padding(5, 0, 0, 0);
            txtNoiDung.PasswordChar = '\0';
            txtNoiDung.Size = new Size(658, 80);
            txtGhiChu.aaForeColor = SystemColors.WindowText;
            txtGhiChu.aaMultiline = false;
            txtGhiChu.aaTextAlign = HorizontalAlignment.Left;
            txtGhiChu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtGhiChu.BackColor = Color.White;
            txtGhiChu.CharacterCasing = CharacterCasing.Normal;
            fgrNoiDung.SetColumnSpan(txtGhiChu, 2);
            txtGhiChu.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtGhiChu.ForeColor = Color.Black;
            txtGhiChu.Label = "Ghi chú";
            txtGhiChu.LabelHorizontal = true;
            txtGhiChu.Location = new Point(20, 273);
            txtGhiChu.Margin = new Padding(3, 0, 0, 0);
            txtGhiChu.MaxLength = 1000;
            txtGhiChu.Name = "txtGhiChu";
            txtGhiChu.TabIndex = 22;
            txtGhiChu.Padding = new Padding(5, 0, 0, 0);
            txtGhiChu.PasswordChar = '\0';
            txtGhiChu.Size = new Size(658, 50);
            fgrNoiDung.BackColor = Color.Transparent;
            fgrNoiDung.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrNoiDung.CardColor = Color.White;
            fgrNoiDung.Columns = 2;
            fgrNoiDung.Controls.Add(lblHdrNoiDung);
            fgrNoiDung.Controls.Add(txtCanCu);
            fgrNoiDung.Controls.Add(txtLyDo);
            fgrNoiDung.Controls.Add(txtNoiDung);
            fgrNoiDung.Controls.Add(txtGhiChu);
            fgrNoiDung.DividerColor = Color.FromArgb(238, 241, 245);
            fgrNoiDung.Location = new Point(706, 0);
            fgrNoiDung.MinColumnWidth = 120;
            fgrNoiDung.Name = "fgrNoiDung";
            fgrNoiDung.TabIndex = 23;
            fgrNoiDung.Padding = new Padding(16, 10, 16, 14);
            fgrNoiDung.Size = new Size(698, 340);
            // ===== Hai thẻ trường cạnh nhau =====
            stkCards.Columns = 2;
            stkCards.Controls.Add(fgrQuyetDinh);
            stkCards.Controls.Add(fgrNoiDung);
            stkCards.Gap = 8;
            stkCards.Location = new Point(0, 132);
            stkCards.MinColumnWidth = 420;
            stkCards.Name = "stkCards";
            stkCards.TabIndex = 24;
            stkCards.Size = new Size(1404, 340);
            // ===== Thẻ Nhân viên (lưới trong thẻ, trọn 6 cột) =====
            lblHdrNhanVien.BackColor = Color.White;
            lblHdrNhanVien.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrNhanVien.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrNhanVien.IconChar = FontAwesome.Sharp.IconChar.Users;
            lblHdrNhanVien.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrNhanVien.IconSize = 16;
            lblHdrNhanVien.Location = new Point(20, 12);
            lblHdrNhanVien.Name = "lblHdrNhanVien";
            lblHdrNhanVien.TabIndex = 25;
            lblHdrNhanVien.Size = new Size(210, 30);
            lblHdrNhanVien.Text = "Nhân viên áp dụng";
            lblHdrNhanVien.UseThemeColor = true;
            btnThemNV.BackColor = Color.White;
            btnThemNV.BorderColor = Color.White;
            btnThemNV.BorderRadius = 6;
            btnThemNV.BorderSize = 0;
            btnThemNV.Cursor = Cursors.Hand;
            btnThemNV.FlatAppearance.BorderSize = 0;
            btnThemNV.FlatStyle = FlatStyle.Flat;
            btnThemNV.Font = new Font("Segoe UI", 9.75F);
            btnThemNV.ForeColor = Color.FromArgb(27, 33, 41);
            btnThemNV.IconChar = FontAwesome.Sharp.IconChar.UserPlus;
            btnThemNV.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnThemNV.IconSize = 16;
            btnThemNV.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnThemNV.Location = new Point(240, 12);
            btnThemNV.Name = "btnThemNV";
            btnThemNV.TabIndex = 26;
            btnThemNV.Padding = new Padding(10, 0, 10, 0);
            btnThemNV.Size = new Size(210, 30);
            btnThemNV.Text = "Thêm nhân viên";
            btnThemNV.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnThemNV.UseVisualStyleBackColor = false;
            btnThemNV.Variant = FontAwesome.Sharp.ButtonVariant.Ghost;
            btnThemNV.Click += btnThemNV_Click;
            // Chọn cả một bộ phận rồi thêm tất cả nhân viên đang làm ở bộ phận đó.
            cboBoPhanThem.aaCodeWidth = 80;
            cboBoPhanThem.aaLabel = "Thêm cả bộ phận";
            cboBoPhanThem.aaLabelWidth = 200;
            cboBoPhanThem.aaParaNameFilter = null;
            cboBoPhanThem.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboBoPhanThem.BackColor = Color.White;
            cboBoPhanThem.FetchOnCascade = true;
            cboBoPhanThem.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            cboBoPhanThem.Label = "Thêm cả bộ phận";
            cboBoPhanThem.LabelHorizontal = true;
            cboBoPhanThem.Location = new Point(460, 4);
            cboBoPhanThem.Name = "cboBoPhanThem";
            cboBoPhanThem.TabIndex = 27;
            cboBoPhanThem.Size = new Size(280, 49);
            btnThemBoPhan.BackColor = Color.White;
            btnThemBoPhan.BorderColor = Color.White;
            btnThemBoPhan.BorderRadius = 6;
            btnThemBoPhan.BorderSize = 0;
            btnThemBoPhan.Cursor = Cursors.Hand;
            btnThemBoPhan.FlatAppearance.BorderSize = 0;
            btnThemBoPhan.FlatStyle = FlatStyle.Flat;
            btnThemBoPhan.Font = new Font("Segoe UI", 9.75F);
            btnThemBoPhan.ForeColor = Color.FromArgb(27, 33, 41);
            btnThemBoPhan.IconChar = FontAwesome.Sharp.IconChar.Users;
            btnThemBoPhan.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnThemBoPhan.IconSize = 16;
            btnThemBoPhan.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnThemBoPhan.Location = new Point(750, 12);
            btnThemBoPhan.Name = "btnThemBoPhan";
            btnThemBoPhan.TabIndex = 28;
            btnThemBoPhan.Padding = new Padding(10, 0, 10, 0);
            btnThemBoPhan.Size = new Size(200, 30);
            btnThemBoPhan.Text = "Thêm bộ phận";
            btnThemBoPhan.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnThemBoPhan.UseVisualStyleBackColor = false;
            btnThemBoPhan.Variant = FontAwesome.Sharp.ButtonVariant.Ghost;
            btnThemBoPhan.Click += btnThemBoPhan_Click;
            txtTyLeTang.aaForeColor = SystemColors.WindowText;
            txtTyLeTang.aaTextAlign = HorizontalAlignment.Right;
            txtTyLeTang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTyLeTang.BackColor = Color.White;
            txtTyLeTang.CustomFormat = "#,##0.##";
            txtTyLeTang.FormatType = AdaTxtFormat.Number;
            txtTyLeTang.Font = new Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtTyLeTang.ForeColor = Color.Black;
            txtTyLeTang.Label = "Tăng lương (%)";
            txtTyLeTang.LabelHorizontal = true;
            txtTyLeTang.Location = new Point(960, 4);
            txtTyLeTang.Name = "txtTyLeTang";
            txtTyLeTang.TabIndex = 29;
            txtTyLeTang.Size = new Size(200, 50);
            btnApTyLe.BackColor = Color.White;
            btnApTyLe.BorderColor = Color.White;
            btnApTyLe.BorderRadius = 6;
            btnApTyLe.BorderSize = 0;
            btnApTyLe.Cursor = Cursors.Hand;
            btnApTyLe.FlatAppearance.BorderSize = 0;
            btnApTyLe.FlatStyle = FlatStyle.Flat;
            btnApTyLe.Font = new Font("Segoe UI", 9.75F);
            btnApTyLe.ForeColor = Color.FromArgb(27, 33, 41);
            btnApTyLe.IconChar = FontAwesome.Sharp.IconChar.Percent;
            btnApTyLe.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnApTyLe.IconSize = 16;
            btnApTyLe.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnApTyLe.Location = new Point(1170, 12);
            btnApTyLe.Name = "btnApTyLe";
            btnApTyLe.TabIndex = 30;
            btnApTyLe.Padding = new Padding(10, 0, 10, 0);
            btnApTyLe.Size = new Size(214, 30);
            btnApTyLe.Text = "Áp % cho tất cả";
            btnApTyLe.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnApTyLe.UseVisualStyleBackColor = false;
            btnApTyLe.Variant = FontAwesome.Sharp.ButtonVariant.Ghost;
            btnApTyLe.Click += btnApTyLe_Click;
            // ---- Lưới nhân viên (dòng phụ) ----
            gNhanVien.aaColNotNull = null;
            gNhanVien.AllowMerging = FlatMergeMode.None;
            gNhanVien.AllowUserToResizeRows = false;
            gNhanVien.AlternateRowBackColor = Color.White;
            gNhanVien.AutoGenerateColumns = false;
            gNhanVien.BackgroundColor = Color.White;
            gNhanVien.BorderStyle = BorderStyle.None;
            // Lưới là một trường trong thẻ.
            fgrNhanVien.SetBreakBefore(gNhanVien, true);
            gNhanVien.Col = -1;
            gNhanVien.ColColor = null;
            gNhanVien.ColID = "ID1";
            gNhanVien.ColID2 = "ID2";
            gNhanVien.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            cbHint.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cbHint.BackColor = Color.FromArgb(240, 247, 255);
            cbHint.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            cbHint.ForeColor = Color.FromArgb(30, 41, 59);
            cbHint.WrapMode = DataGridViewTriState.False;
            gNhanVien.ColumnHeadersDefaultCellStyle = cbHint;
            gNhanVien.ColumnHeadersHeight = 40;
            gNhanVien.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            fgrNhanVien.SetColumnSpan(gNhanVien, 6);
            gNhanVien.CustomBadgeEvaluator = null;
            cbHint2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cbHint2.BackColor = SystemColors.Window;
            cbHint2.Font = new Font("Segoe UI", 11F);
            cbHint2.ForeColor = SystemColors.ControlText;
            cbHint2.SelectionBackColor = Color.FromArgb(255, 231, 163);
            cbHint2.SelectionForeColor = SystemColors.WindowText;
            cbHint2.WrapMode = DataGridViewTriState.False;
            gNhanVien.DefaultCellStyle = cbHint2;
            gNhanVien.DeleteRowAction = null;
            gNhanVien.EditorText = null;
            gNhanVien.EnableHeadersVisualStyles = false;
            gNhanVien.Font = new Font("Segoe UI", 11F);
            gNhanVien.Footer = null;
            gNhanVien.GridColor = Color.FromArgb(173, 216, 230);
            gNhanVien.GridViewName = null;
            gNhanVien.HideGroupedColumns = true;
            gNhanVien.Location = new Point(20, 70);
            gNhanVien.Margin = new Padding(0);
            gNhanVien.Name = "gNhanVien";
            gNhanVien.TabIndex = 31;
            gNhanVien.QuickFilterRowVisible = false;
            gNhanVien.Row = -1;
            gNhanVien.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            gNhanVien.RowHeadersWidth = 45;
            gNhanVien.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gNhanVien.RowNumberOffset = 0;
            gNhanVien.ShowCellErrors = false;
            gNhanVien.ShowGroupSubtotalRow = false;
            gNhanVien.ShowTreeLines = true;
            gNhanVien.Size = new Size(1364, 240);
            gNhanVien.SubtotalPosition = FlatSubtotalPosition.Top;
            gNhanVien.ThemeColor = Color.FromArgb(14, 165, 233);
            gNhanVien.TreeColumn = null;
            gNhanVien.TreeIndent = 20;
            gNhanVien.TreeLineColor = Color.FromArgb(203, 213, 225);
            fgrNhanVien.BackColor = Color.Transparent;
            fgrNhanVien.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrNhanVien.CardColor = Color.White;
            fgrNhanVien.Columns = 6;
            fgrNhanVien.Controls.Add(lblHdrNhanVien);
            fgrNhanVien.Controls.Add(btnThemNV);
            fgrNhanVien.Controls.Add(cboBoPhanThem);
            fgrNhanVien.Controls.Add(btnThemBoPhan);
            fgrNhanVien.Controls.Add(txtTyLeTang);
            fgrNhanVien.Controls.Add(btnApTyLe);
            fgrNhanVien.Controls.Add(gNhanVien);
            fgrNhanVien.DividerColor = Color.FromArgb(238, 241, 245);
            fgrNhanVien.Location = new Point(0, 480);
            fgrNhanVien.MinColumnWidth = 120;
            fgrNhanVien.Name = "fgrNhanVien";
            fgrNhanVien.TabIndex = 32;
            fgrNhanVien.Padding = new Padding(16, 10, 16, 14);
            fgrNhanVien.Size = new Size(1404, 330);
            // ===== Thẻ Phụ cấp / thôi hưởng (lưới trong thẻ, trọn dòng) =====
            lblHdrKhoanLuong.BackColor = Color.White;
            lblHdrKhoanLuong.Font = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            lblHdrKhoanLuong.ForeColor = Color.FromArgb(30, 41, 59);
            lblHdrKhoanLuong.IconChar = FontAwesome.Sharp.IconChar.Coins;
            lblHdrKhoanLuong.IconColor = Color.FromArgb(14, 165, 233);
            lblHdrKhoanLuong.IconSize = 16;
            lblHdrKhoanLuong.Location = new Point(20, 12);
            lblHdrKhoanLuong.Name = "lblHdrKhoanLuong";
            lblHdrKhoanLuong.TabIndex = 33;
            lblHdrKhoanLuong.Size = new Size(672, 30);
            lblHdrKhoanLuong.Text = "Phụ cấp cấp / thôi theo quyết định (áp cho mọi nhân viên)";
            lblHdrKhoanLuong.UseThemeColor = true;
            btnThemKhoan.BackColor = Color.White;
            btnThemKhoan.BorderColor = Color.White;
            btnThemKhoan.BorderRadius = 6;
            btnThemKhoan.BorderSize = 0;
            btnThemKhoan.Cursor = Cursors.Hand;
            btnThemKhoan.FlatAppearance.BorderSize = 0;
            btnThemKhoan.FlatStyle = FlatStyle.Flat;
            btnThemKhoan.Font = new Font("Segoe UI", 9.75F);
            btnThemKhoan.ForeColor = Color.FromArgb(27, 33, 41);
            btnThemKhoan.IconChar = FontAwesome.Sharp.IconChar.Plus;
            btnThemKhoan.IconFont = FontAwesome.Sharp.IconFont.Auto;
            btnThemKhoan.IconSize = 16;
            btnThemKhoan.Kind = FontAwesome.Sharp.ButtonKind.Regular;
            btnThemKhoan.Location = new Point(712, 12);
            btnThemKhoan.Name = "btnThemKhoan";
            btnThemKhoan.TabIndex = 34;
            btnThemKhoan.Padding = new Padding(10, 0, 10, 0);
            btnThemKhoan.Size = new Size(672, 30);
            btnThemKhoan.Text = "Thêm dòng";
            btnThemKhoan.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnThemKhoan.UseVisualStyleBackColor = false;
            btnThemKhoan.Variant = FontAwesome.Sharp.ButtonVariant.Ghost;
            btnThemKhoan.Click += btnThemKhoan_Click;
            gKhoanLuong.aaColNotNull = null;
            gKhoanLuong.AllowMerging = FlatMergeMode.None;
            gKhoanLuong.AllowUserToResizeRows = false;
            gKhoanLuong.AlternateRowBackColor = Color.White;
            gKhoanLuong.AutoGenerateColumns = false;
            gKhoanLuong.BackgroundColor = Color.White;
            gKhoanLuong.BorderStyle = BorderStyle.None;
            // Lưới là một trường trong thẻ.
            fgrKhoanLuong.SetBreakBefore(gKhoanLuong, true);
            gKhoanLuong.Col = -1;
            gKhoanLuong.ColColor = null;
            gKhoanLuong.ColID = "ID1";
            gKhoanLuong.ColID2 = "ID2";
            gKhoanLuong.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            cbHint3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            cbHint3.BackColor = Color.FromArgb(240, 247, 255);
            cbHint3.Font = new Font("Segoe UI", 9.5F, FontStyle.Bold);
            cbHint3.ForeColor = Color.FromArgb(30, 41, 59);
            cbHint3.WrapMode = DataGridViewTriState.False;
            gKhoanLuong.ColumnHeadersDefaultCellStyle = cbHint3;
            gKhoanLuong.ColumnHeadersHeight = 40;
            gKhoanLuong.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            fgrKhoanLuong.SetColumnSpan(gKhoanLuong, 2);
            gKhoanLuong.CustomBadgeEvaluator = null;
            cbHint4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            cbHint4.BackColor = SystemColors.Window;
            cbHint4.Font = new Font("Segoe UI", 11F);
            cbHint4.ForeColor = SystemColors.ControlText;
            cbHint4.SelectionBackColor = Color.FromArgb(255, 231, 163);
            cbHint4.SelectionForeColor = SystemColors.WindowText;
            cbHint4.WrapMode = DataGridViewTriState.False;
            gKhoanLuong.DefaultCellStyle = cbHint4;
            gKhoanLuong.DeleteRowAction = null;
            gKhoanLuong.EditorText = null;
            gKhoanLuong.EnableHeadersVisualStyles = false;
            gKhoanLuong.Font = new Font("Segoe UI", 11F);
            gKhoanLuong.Footer = null;
            gKhoanLuong.GridColor = Color.FromArgb(173, 216, 230);
            gKhoanLuong.GridViewName = null;
            gKhoanLuong.HideGroupedColumns = true;
            gKhoanLuong.Location = new Point(20, 57);
            gKhoanLuong.Margin = new Padding(0);
            gKhoanLuong.Name = "gKhoanLuong";
            gKhoanLuong.TabIndex = 35;
            gKhoanLuong.QuickFilterRowVisible = false;
            gKhoanLuong.Row = -1;
            gKhoanLuong.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            gKhoanLuong.RowHeadersWidth = 45;
            gKhoanLuong.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            gKhoanLuong.RowNumberOffset = 0;
            gKhoanLuong.ShowCellErrors = false;
            gKhoanLuong.ShowGroupSubtotalRow = false;
            gKhoanLuong.ShowTreeLines = true;
            gKhoanLuong.Size = new Size(1364, 160);
            gKhoanLuong.SubtotalPosition = FlatSubtotalPosition.Top;
            gKhoanLuong.ThemeColor = Color.FromArgb(14, 165, 233);
            gKhoanLuong.TreeColumn = null;
            gKhoanLuong.TreeIndent = 20;
            gKhoanLuong.TreeLineColor = Color.FromArgb(203, 213, 225);
            fgrKhoanLuong.BackColor = Color.Transparent;
            fgrKhoanLuong.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrKhoanLuong.CardColor = Color.White;
            fgrKhoanLuong.Columns = 2;
            fgrKhoanLuong.Controls.Add(lblHdrKhoanLuong);
            fgrKhoanLuong.Controls.Add(btnThemKhoan);
            fgrKhoanLuong.Controls.Add(gKhoanLuong);
            fgrKhoanLuong.DividerColor = Color.FromArgb(238, 241, 245);
            fgrKhoanLuong.Location = new Point(0, 818);
            fgrKhoanLuong.MinColumnWidth = 120;
            fgrKhoanLuong.Name = "fgrKhoanLuong";
            fgrKhoanLuong.TabIndex = 36;
            fgrKhoanLuong.Padding = new Padding(16, 10, 16, 14);
            fgrKhoanLuong.Size = new Size(1404, 240);
            // ===== Toàn trang: 4 thẻ xếp dọc trong SydaraFieldStack =====
            stkTrang.Controls.Add(fgrTinhTrang);
            stkTrang.Controls.Add(stkCards);
            stkTrang.Controls.Add(fgrNhanVien);
            stkTrang.Controls.Add(fgrKhoanLuong);
            stkTrang.Gap = 8;
            stkTrang.Location = new Point(8, 8);
            stkTrang.Name = "stkTrang";
            stkTrang.TabIndex = 37;
            stkTrang.Size = new Size(1404, 1060);
            // ===== Form =====
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1440, 860);
            Controls.Add(lblMaTen);
            Controls.Add(lblTrangThai);
            Controls.Add(pnlTrang);
            Name = "S13F_QuyetDinh";
            Text = "Quyết định nhân sự";
            Controls.SetChildIndex(flpTLeft, 0);
            Controls.SetChildIndex(flpTRight, 0);
            Controls.SetChildIndex(pnlTrang, 0);
            Controls.SetChildIndex(lblTrangThai, 0);
            Controls.SetChildIndex(lblMaTen, 0);
            Controls.SetChildIndex(btnF4, 0);
            Controls.SetChildIndex(btnESC, 0);
            Controls.SetChildIndex(btnF3, 0);
            Controls.SetChildIndex(btnF2, 0);
            Controls.SetChildIndex(btnF5, 0);
            Controls.SetChildIndex(btnRefresh, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            pnlTrang.ResumeLayout(false);
            stkTrang.ResumeLayout(false);
            fgrKhoanLuong.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gKhoanLuong).EndInit();
            fgrNhanVien.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gNhanVien).EndInit();
            stkCards.ResumeLayout(false);
            fgrNoiDung.ResumeLayout(false);
            fgrQuyetDinh.ResumeLayout(false);
            fgrTinhTrang.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #endregion
    }
}

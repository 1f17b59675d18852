/*
 * Shows one business partner record from S00T_KhachHang as a customer, supplier or staff card,
 * with role checkboxes, debt and sales settings, an image and a tax-code lookup. The constructor
 * picks New or ReadOnly mode from whether a code was passed. It also wires refreshes of the header
 * line and the two scroll panels. The mode overrides read the role mask LoaiKH from the loaded row
 * and call SetDataControl to sync checkboxes, the title, the price-list lookup and the image.
 * BeforeSave validates the fields and checks for a duplicate code. Save rebuilds LoaiKH from the
 * checkboxes, takes a real auto number and writes the table. The duplicate check also runs when
 * the code box is left and after a tax-code fill, and the flags dangMoDoiTuongTrung, maTrungDaBao
 * and dangTraCuuMst keep these paths from re-entering one another.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using static PrineVo.Views;
using FontAwesome.Sharp;
using MetroFramework.Controls;
using EvteRo.Lookup.Handlers;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_DanhMuc
{
    /// <summary>
    /// One form serves every partner kind; the DoiTuong flags given to the constructor decide which
    /// role is preset on a new record, which sections show and which role a duplicate gains.
    /// </summary>
    public class S00F_KhachHang : SydaraFormEdit, IFormAddTap
    {
        /// <summary>
        /// Role kind the form was opened for, fixed after construction; NewMode, KiemTraMaDoiTuong
        /// and ThemVaiTroChoDoiTuong branch on it with exact equality, so combined flags match none
        /// of the single-role branches.
        /// </summary>
        readonly DoiTuong doiTuong;
        /// <summary>
        /// Numeric role mask: the constructor sets it to (int)dt, ReadOnlyMode and EditMode reload
        /// it from the row (0 when the column is empty), and Save recomputes it from the
        /// checkboxes.
        /// </summary>
        int LoaiKH = 7;

        /// <summary>Cờ: đang mở đối tượng trùng (để khỏi bị vòng lặp Leave lại).</summary>
        private bool dangMoDoiTuongTrung;

        /// <summary>Mã KH trùng đã báo cho người dùng → không báo lại.</summary>
        private string maTrungDaBao;

        /// <summary>Ảnh đã nạp lên picture — để khỏi nạp lại mỗi lần đổi dòng.</summary>
        private string anhDaNap;

        /// <summary>Cờ: đang sắp panel (tránh đệ quy khi AutoScrollPosition/SetBounds).</summary>
        private bool dangDatPanel;

        /// <summary>Chiều cao tối đa của nhãn ngang — để nhãn "Mã đối tượng *" đủ 1 dòng.</summary>
        private const int ChieuCaoNhan = 24;

        /// <summary>Đang tra cứu mã số thuế — khỏi bấm lại trong lúc chờ.</summary>
        private bool dangTraCuuMst;

        /// <summary>
        /// Owns the tooltip created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        private Label lblTrangThai;
        private Label lblMaTen;
        private Panel pnlTrang;
        private Panel layNoiDung;
        private SydaraFieldStack stkTrang;
        private SydaraFieldStack stkCot1;
        private SydaraFieldGrid fgrChung;
        private TextEditor txtMaKH;
        private DateEditor dtpSinhNhat;
        private TextEditor txtTenKH_V;
        private SydaraComboBox cboNhomKH;
        private Panel rowMaSoThue;
        private TextEditor txtMST;
        private NormalButton btnLayThongTinMST;
        private ToolTip tipMaSoThue;
        private TextEditor txtDiaChi;
        private TextEditor txtMoTa;
        private SydaraFieldGrid fgrLienHe;
        private TextEditor txtDienThoai;
        private TextEditor txtEmail;
        private TextEditor txtField1;
        private TextEditor txtFax;
        private SydaraComboBox cboContactID;
        private SydaraFieldGrid fgrCaNhan;
        private TextEditor txtSoCMND;
        private DateEditor dtpNgayCap;
        private TextEditor txtNoiCap;
        private SydaraFieldStack stkCot2;
        private SydaraFieldGrid fgrCongNo;
        private SydaraComboBox cboMaBG;
        private SydaraComboBox cboMaKHTT;
        private SydaraNumber txtDebtLimitDay;
        private SydaraNumber txtDebtLimitAmt;
        private Toggle chkCheckDebtLimit;
        private SydaraComboBox cboMaTien;
        private SydaraComboBox cboPmtMethodID;
        private SydaraFieldGrid fgrBanHang;
        private SydaraComboBox cboSalesChannelID;
        private SydaraComboBox cboSalesSegmentID;
        private SydaraComboBox cboSalesOriginID;
        private SydaraNumber txtChiTieuDoanhSo;
        private SydaraComboBox cboSalespersonID;
        private SydaraComboBox cboSalesSupervisorID;
        private SydaraFieldGrid fgrBoSung;
        private TextEditor txtField2;
        private TextEditor txtField3;
        private TextEditor txtField4;
        private Panel layBen;
        private SydaraFieldStack stkBen;
        private SydaraFieldGrid fgrAnh;
        private PictureBox picImagePath;
        private NormalButton btnChonAnh;
        private SydaraFieldGrid fgrThietLap;
        private Toggle chkSuDung;
        private Toggle TogIsTaiXe;
        private SydaraFieldGrid fgrLoaiDoiTuong;
        private AdaCheckBox chkIsKH;
        private AdaCheckBox chkIsNCC;
        private AdaCheckBox chkIsNV;
        private AdaCheckBox chkIsNH;
        private SydaraFieldGrid fgrTaoBoi;
        private Label lblNguoiTaoText;
        private Label lblNgayTaoText;
        private TextEditor txtNguoiTao;
        private DateEditor dtpNgayTao;


        /// <summary>
        /// The customer / supplier card that the lookups open for "add new" (an empty code opens a
        /// blank record).
        /// </summary>
        public static Form NewKhachHang(string MaKH = "") => new S00F_KhachHang(DoiTuong.KhachHang, MaKH);
        /// <summary>
        /// Same as NewKhachHang but presets the supplier role; a non-empty code opens that record
        /// read-only.
        /// </summary>
        public static Form NewNhaCC(string MaKH = "") => new S00F_KhachHang(DoiTuong.NhaCungCap, MaKH);
        /// <summary>
        /// Parameterless form: all three roles and a blank record in New mode.
        /// </summary>
        public S00F_KhachHang() : this(DoiTuong.KhachHang | DoiTuong.NhaCungCap | DoiTuong.NhanVien, "") { }
        public S00F_KhachHang(DoiTuong dt = DoiTuong.KhachHang | DoiTuong.NhaCungCap | DoiTuong.NhanVien, string MaKH = "")
        {
            // Counter and entity type are set on Entity before the controls are built;
            // FetchIdAction and Save read the counter later to number new records.
            Entity.Counter = TalriRo.ModCounter.DoiTac;
            Entity.EntityType = PrineVo.EntityTableType.S00T_KhachHang;
            InitializeComponent();

            // strID1 is the key LoadInfoAction queries by; an empty code means a new record, any
            // other code opens read-only.
            strID1 = MaKH;
            Mode = string.IsNullOrEmpty(MaKH) ? Status_Form.New : Status_Form.ReadOnly;
            LoaiKH = (int)dt;
            doiTuong = dt;

            // The query reads strID1 when it runs, not when it is defined, so MoDoiTuong can
            // change strID1 and dispatch a load to switch to another record on the same form.
            Entity.LoadInfoAction = delegate {
                dtInfo = Db.QueryReturnTable("select * from dbo.S00T_KhachHang where MaKH=@MaKH", "@MaKH", SqlDbType.NVarChar, strID1);
            };

            // Đổi mã đối tượng / Tên đối tượng / Trạng thái thì cập nhật dòng tiêu đề.
            txtMaKH.Leave += txtMaKH_Leave;
            // Code or name edits redraw the status and "code · name" header line.
            txtMaKH.aaTextChanged += delegate { CapNhatTieuDe(); };
            txtTenKH_V.aaTextChanged += delegate { CapNhatTieuDe(); };
            foreach (var c in new Control[] { btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC })
                c.LocationChanged += delegate { CapNhatTieuDe(); }; // nút đổi chỗ thì canh lại tiêu đề
            // SetDataControl changes the form Text for single-role records, and that change also
            // reaches the header here.
            TextChanged += delegate { CapNhatTieuDe(); };

            // Hai cột tự chia đều bề rộng và xếp lại mỗi khi bề rộng trang đổi.
            layNoiDung.Resize += delegate { DatTrongPanelCuon(layNoiDung, stkTrang); };
            // Content height changes when sections hide or wrap, so the scroll area is refitted on
            // SizeChanged too; the dangDatPanel guard stops the SetBounds inside DatTrongPanelCuon
            // from looping back.
            stkTrang.SizeChanged += delegate { DatTrongPanelCuon(layNoiDung, stkTrang); };
            layBen.Resize += delegate { DatTrongPanelCuon(layBen, stkBen); };
            stkBen.SizeChanged += delegate { DatTrongPanelCuon(layBen, stkBen); };
        }

        /// <summary>
        /// True when the mask has the customer role or equals 7; Setupform uses it to show or hide
        /// the customer-only sales fields.
        /// </summary>
        bool LaKhachHang => LoaiDoiTuong.IsKhachHang(LoaiKH) || LoaiKH == 7;

        /// <summary>
        /// Đặt nội dung vừa khít bề rộng panel cuộn (xem <see cref="SydaraFieldStack"/>)
        /// và cập nhật vùng cuộn theo chiều cao nội dung.
        /// </summary>
        void DatTrongPanelCuon(Panel host, Control noiDung)
        {
            if (dangDatPanel) return; // tự sinh ra từ AutoScrollPosition — nuốt đi
            dangDatPanel = true;
            try
            {
                // Content width is the client width minus horizontal padding: 907 − (6 + 2) = 899
                // for layNoiDung, which matches stkTrang's designer width.
                int viewW = Math.Max(0, host.ClientSize.Width - host.Padding.Horizontal);
                // AutoScrollPosition.Y is zero or negative once scrolled, so adding it keeps the
                // content shifted up by the scroll offset instead of snapping back to the top.
                int y = host.Padding.Top + host.AutoScrollPosition.Y;
                // Bounds are set only when something differs, to avoid extra resize events.
                if (noiDung.Left != host.Padding.Left || noiDung.Top != y || noiDung.Width != viewW)
                    noiDung.SetBounds(host.Padding.Left, y, viewW, noiDung.Height);

                // Cuộn theo đúng phần cao nội dung thật;
                // chỉ bề ngang là 0 — dàn đã tự chia cột theo chỗ có sẵn.
                var minSize = new Size(0, noiDung.Height + host.Padding.Vertical);
                // Assigned only on change, since setting it triggers another layout pass.
                if (host.AutoScrollMinSize != minSize) host.AutoScrollMinSize = minSize;
            }
            finally { dangDatPanel = false; }
        }

        /// <summary>
        /// Binds each combo to its lookup; sales analysis and payment method lookups are set only
        /// when the record counts as a customer.
        /// </summary>
        protected override void Setupform()
        {
            // Kênh / phân khúc / nguồn bán hàng & NVKD chỉ có ý nghĩa với
            // khách hàng — ẩn cả mục khi đối tượng không phải khách hàng.
            fgrBanHang.Visible = LaKhachHang;

            if (LaKhachHang)
            {
                cboSalesChannelID.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupSalesChannel);
                cboSalesSegmentID.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupSalesSegment);
                cboSalesOriginID.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupSalesOrigin);
                cboSalespersonID.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupSalesPerson);
                // Giám sát bán hàng — NVKD mình quản lý, xem LookupNhanVien.
                LookupNhanVien.ComboMaster_MaNV(cboSalesSupervisorID);

                // Hình thức thanh toán của khách.
                cboPmtMethodID.aaInsertRowNull = true;
                // The query aliases the columns to Code and Name, the shape the combo reads;
                // aaInsertRowNull adds an empty choice first.
                cboPmtMethodID.AddSQL("select Code=Ma,[Name]=Ten_V from dbo.S00T_PaymentMethods");
            }
            else
            {
                // Non-customers do not get the payment method box at all.
                cboPmtMethodID.Visible = false;
            }

            cboMaTien.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupTyGia);
            cboContactID.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKhachHang);

            cboNhomKH.aaInsertRowNull = true;
            cboNhomKH.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupNhomKhachHang);
            cboMaKHTT.LookupKey = typeof(EvteRo.Lookup.Handlers.LookupKHTT);
            // The price-list lookup depends on LoaiKH, so it is set here and set again in
            // SetDataControl after a record's mask is loaded.
            LoadCboBG();
        }

        /// <summary>
        /// Supplier role picks the purchase price list, any other mask the wholesale one; a record
        /// that is both customer and supplier gets the purchase list because the supplier test
        /// comes first.
        /// </summary>
        void LoadCboBG()
        {
            cboMaBG.aaInsertRowNull = true;
            Type lookupKey = (LoaiDoiTuong.IsNhaCungCap(LoaiKH) ? typeof(LookupBangGiaMua) : typeof(LookupBangGiaSi));
            // LookupKey is reassigned only when the type changes, so repeated calls do not reset
            // the combo.
            if (cboMaBG.LookupKey != lookupKey) cboMaBG.LookupKey = lookupKey;
        }

        /// <summary>
        /// In New mode, reads the next counter number without the increment that Save later
        /// performs, and shows it as the code; IsAutoID stays false when no number comes back,
        /// leaving the code to be typed.
        /// </summary>
        protected override Action<WelteRex.DbExecutor> FetchIdAction => db =>
        {
            if (Entity.IsNewMode)
            {
                Entity.ID1 = Entity.ID2 = Entity.Counter.GetID2(db, false);
                Entity.IsAutoID = !string.IsNullOrEmpty(Entity.ID1);
                // Into the row, as the staff card does: the mode's binding fills the code box from it.
                if (Entity.IsAutoID) Entity.drInfo["MaKH"] = Entity.ID1;
            }
        };

        /// <summary>
        /// Puts LoaiKH onto the role checkboxes and sets the form title only when exactly one of
        /// customer, supplier or staff is ticked; with two or more roles the previous title stays.
        /// </summary>
        void SetDataControl()
        {
            LoadCboBG();

            chkIsNV.Checked = LoaiDoiTuong.IsNhanVien(LoaiKH);
            chkIsNCC.Checked = LoaiDoiTuong.IsNhaCungCap(LoaiKH);
            chkIsKH.Checked = LoaiDoiTuong.IsKhachHang(LoaiKH);
            if (chkIsKH.Checked && !chkIsNCC.Checked && !chkIsNV.Checked) this.Text = "Khách Hàng";
            if (!chkIsKH.Checked && chkIsNCC.Checked && !chkIsNV.Checked) this.Text = "Nhà Cung Cấp";
            if (!chkIsKH.Checked && !chkIsNCC.Checked && chkIsNV.Checked) this.Text = "Nhân Viên";

            LoadImage();
        }

        /// <summary>
        /// Nạp ảnh của đối tượng lên picture — trả ngay nếu ảnh này đã nạp rồi
        /// (mỗi lần đổi dòng vẫn gọi vào đây).
        /// </summary>
        private void LoadImage()
        {
            // Any failure building or loading the image is only logged, so a bad file never stops
            // the record from opening.
            try {
                string imagePath = Fields.ToRowText(Entity.drInfo, "ImagePath", txtMaKH.Text);
                // An empty path leaves the picture untouched; the same path (case-insensitive) is
                // not reloaded, so stepping between rows with the same image costs nothing.
                if (!string.IsNullOrEmpty(imagePath) && !string.Equals(anhDaNap, imagePath, System.StringComparison.OrdinalIgnoreCase))
                {
                    string path = PrineVo.AttachmentFactory.BuildKhachHangImageFile(imagePath);
                    // A missing or unreadable file falls back to the NoImages resource.
                    picImagePath.Image = PrineVo.FileSyncs.LoadImage(path, global::EvteRo.Properties.Resources.NoImages);
                    anhDaNap = imagePath;
                }
            }
            catch (Exception ex) { log.Error("[{0}] Error load image {1}", txtMaKH.Text, ex.Message); }
        }

        /// <summary>
        /// New records default to active, a payment term of 1 day and the current user as creator;
        /// SetDataControl runs before the role flags are written, so the checkboxes reflect the
        /// constructor's mask.
        /// </summary>
        protected override void NewMode()
            {
                CoreCols.SetValue("SuDung", Entity.drInfo, true);
                CoreCols.SetValue("DebtLimitDay", Entity.drInfo, 1);
                SetDataControl();
                txtMaKH.AllowEdit = true;
                // Into the row, as the staff card does: the mode's binding fills the boxes from it.
                CoreCols.SetValue("NguoiTao", Entity.drInfo, CurrentUser.User);

                fgrLoaiDoiTuong.Enabled = true;

                // Exact matches preset one role; any combined mask, such as the parameterless
                // form's, falls to the last branch and ticks all four role flags including bank.
                if (doiTuong == DoiTuong.KhachHang)
                {
                    CoreCols.SetValue("IsKH", Entity.drInfo, true);
                }
                else if (doiTuong == DoiTuong.NhaCungCap)
                {
                    CoreCols.SetValue("IsNCC", Entity.drInfo, true);
                }
                else if (doiTuong == DoiTuong.NhanVien)
                {
                    CoreCols.SetValue("IsNV", Entity.drInfo, true);
                }
                else
                {
                    CoreCols.SetValue("IsKH", Entity.drInfo, true);
                    CoreCols.SetValue("IsNCC", Entity.drInfo, true);
                    CoreCols.SetValue("IsNV", Entity.drInfo, true);
                    CoreCols.SetValue("IsNH", Entity.drInfo, true);
                }
            }

            /// <summary>
            /// A read-only record takes its roles from the row, and the code box is locked.
            /// </summary>
            protected override void ReadOnlyMode()
            {
                LoaiKH = CoreCols.GetInt("LoaiKH", Entity.drInfo, 0);
                SetDataControl();
                txtMaKH.AllowEdit = false;
            }

            /// <summary>
            /// Edit keeps the code locked; only name and other fields change.
            /// </summary>
            protected override void EditMode()
            {
                LoaiKH = CoreCols.GetInt("LoaiKH", Entity.drInfo, 0);
                SetDataControl();
                txtMaKH.AllowEdit = false;
                txtTenKH_V.Focus(); // sửa — con trỏ sẵn ở tên, không ở mã vừa khóa

                // Phiếu cũ có thể chưa ghi người tạo — trả giá trị mặc định.
                if (string.IsNullOrEmpty(CoreCols.GetString("NguoiTao", Entity.drInfo)))
                {
                    // Older rows with no creator get the current user, as new ones do.
                    CoreCols.SetValue("NguoiTao", Entity.drInfo, CurrentUser.User);
                }
            }

            /// <summary>
            /// After the base applies the mode, labels are normalised and the tax-code button
            /// follows the entry state unless a lookup is still running.
            /// </summary>
            protected override void ApplyControls()
            {
                base.ApplyControls();
                ApDungNhanMoi();
                // Nút "Lấy thông tin theo MST" bật theo Nhập/Sửa.
                btnLayThongTinMST.Enabled = DangNhapLieu && !dangTraCuuMst;
            }
            /// <summary>
            /// Nhãn theo quy ước: có dấu * là bắt buộc, không có là không cần.
            /// </summary>
            void ApDungNhanMoi()
            {
                // Mã đối tượng / Tên đối tượng là bắt buộc — xem CheckDataBeforeSave.
                var batBuoc = new ITextEditor[] { txtMaKH, txtTenKH_V };
                // Only these editors get their labels rewritten; any other control keeps its
                // designer label.
                var cac = new ITextEditor[] { txtMaKH, txtTenKH_V, txtDiaChi, cboNhomKH, cboContactID, cboMaBG, txtMST, txtDienThoai, txtEmail, txtFax, txtField1, cboMaKHTT, txtDebtLimitDay, txtDebtLimitAmt };
                foreach (var ai in cac)
                {
                    string goc = (ai.Label ?? "").Trim();
                    if (string.IsNullOrEmpty(goc)) continue;
                    // Strips trailing markers: "Mã đối tượng *" becomes "Mã đối tượng" and "Địa
                    // chỉ:" becomes "Địa chỉ"; required ones then get " *" back, so repeated calls
                    // give the same label.
                    goc = goc.TrimEnd('*').TrimEnd().TrimEnd(':').TrimEnd();
                    if (Array.IndexOf(batBuoc, ai) >= 0) goc += " *";
                    // Label is set only if it actually changed, to avoid relayout.
                    if (ai.Label != goc) ai.Label = goc;
                }
                // Label changes can grow label height, so the content stack is walked afterwards
                // to cap it.
                GiuNhanMotDong(stkTrang);
            }

            /// <summary>
            /// Hạ chiều cao nhãn ngang của các editor xuống <see cref="ChieuCaoNhan"/>
            /// để nhãn đủ một dòng.
            /// </summary>
            static void GiuNhanMotDong(Control parent)
            {
                // Depth-first walk: a horizontal-label editor taller than 24 is cut to 24 (for
                // example 40 → 24), and every other control with children is searched further.
                foreach (Control c in parent.Controls)
                {
                    if (c is BaseEditor be && be.LabelHorizontal && be.LabelHeight > ChieuCaoNhan) be.LabelHeight = ChieuCaoNhan;
                    else if (c.HasChildren) GiuNhanMotDong(c);
                }
            }

            /// <summary>
            /// Picture and "choose image" button follow btnF4's enabled state; the other header
            /// lines are refreshed because a mode switch changes status and creator text.
            /// </summary>
            protected override void SetEnableControl(bool IsEnable)
            {
                picImagePath.Enabled = btnF4.Enabled;
                picImagePath.Cursor = picImagePath.Enabled ? Cursors.Hand : Cursors.No;
                btnChonAnh.Visible = btnF4.Enabled;
                btnLayThongTinMST.Enabled = DangNhapLieu && !dangTraCuuMst;

                // Price list shows only when the multiple-price setting is on.
                cboMaBG.Visible = PosThietLap.QuanLyNhieuGia;
                // Nguoi tao / Ngay tao duoc he thong gan, nhan vien khong sua.
                txtNguoiTao.AllowEdit = false;
                dtpNgayTao.AllowEdit = false;
                // Mã chỉ nhập khi tạo mới.
                txtMaKH.AllowEdit = Entity.IsNewMode;
                ApDungNhanMoi();
                CapNhatTieuDe();
                CapNhatNguoiTao();
            }

        /// <summary>
        /// Dòng tiêu đề (Phần 4 §1.1) — theo dõi "đang làm gì": trạng thái rồi
        /// mã · tên đối tượng.
        /// </summary>
        void CapNhatTieuDe()
        {
            // Status text comes from the entity mode: new, editing, otherwise viewing.
            lblTrangThai.Text = Entity.IsNewMode ? "Thêm mới" : Entity.IsEditMode ? "Đang sửa" : "Đang xem";
            TieuDeDanhMuc.CanhNhan(this, lblTrangThai, lblMaTen, btnRefresh, btnF3, btnF2, btnF5, btnF4, btnESC);
            string ma = txtMaKH.Text.Trim(), ten = txtTenKH_V.Text.Trim();
            // Joins code and name with a middle dot: "KH001" and "An" give "KH001 · An"; an empty
            // name shows just the code, an empty code just the name.
            lblMaTen.Text = string.IsNullOrEmpty(ten) ? ma : (string.IsNullOrEmpty(ma) ? ten : ma + " · " + ten);
        }

        /// <summary>
        /// Hiển thị Người tạo / Ngày tạo — ai tạo, tạo khi nào là cơ sở truy vết
        /// (Phần 5 §5.2).
        /// </summary>
        void CapNhatNguoiTao()
        {
            // An empty creator shows as a dash.
            string nguoi = txtNguoiTao.Text.Trim();
            lblNguoiTaoText.Text = "Người tạo: " + (nguoi.Length == 0 ? "—" : nguoi);
            DateTime ngay = dtpNgayTao.Value;
            // MinValue and years before 1901 count as no date, which covers the designer's
            // 1900-01-01 default.
            lblNgayTaoText.Text = "Ngày tạo: " + (ngay == DateTime.MinValue || ngay.Year < 1901 ? "—" : ngay.ToShortDateString());
        }

        /// <summary>
        /// Order matters: field validation first, then the duplicate-code check with its dialog,
        /// and the base save checks only if both pass.
        /// </summary>
        protected override bool BeforeSave()
        {
            string err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }
            // Trùng mã: hỏi mở bản ghi / khôi phục / thêm vai trò thay vì báo lỗi khi lưu.
            if (!KiemTraMaDoiTuong()) return false;

            return base.BeforeSave();
        }

        /// <summary>
        /// Collects every error into one message but focuses only the first failing field, in the
        /// order code, name, role; for example a missing name and role give two lines and focus on
        /// the name.
        /// </summary>
        string CheckDataBeforeSave()
        {
            string err = "";
            int firstErrFocusIdx = 0;

            if (txtMaKH.IsEmpty)
            {
                err = "Chưa nhập mã khách.\r\n";
                if (firstErrFocusIdx == 0) firstErrFocusIdx = 1;
            }
            string validMessageMaKH = "";
            // IsValidNhapMa fills validMessageMaKH with the reason the code is rejected; that text
            // is appended after "Mã khách".
            if (!txtMaKH.IsValidNhapMa(ref validMessageMaKH))
            {
                err += "Mã khách " + validMessageMaKH + "\r\n";
                if (firstErrFocusIdx == 0) firstErrFocusIdx = 1;
            }

            if (txtTenKH_V.IsEmpty)
            {
                err += "Chưa nhập tên khách.\r\n";
                if (firstErrFocusIdx == 0) firstErrFocusIdx = 2;
            }

            // At least one of customer, supplier or staff must be ticked; the bank checkbox alone
            // does not satisfy this.
            if (!chkIsKH.Checked & !chkIsNCC.Checked & !chkIsNV.Checked)
            {
                err += "Chưa chọn loại khách.\r\n";
                if (firstErrFocusIdx == 0) firstErrFocusIdx = 3;
            }

            switch (firstErrFocusIdx)
            {
                case 1: txtMaKH.Focus(); break;
                case 2: txtTenKH_V.Focus(); break;
                case 3: chkIsKH.Focus(); break;
            }

            return err;
        }

            protected override void Save(DbExecutor db)
            {
                // The role mask is rebuilt from the checkboxes and written to the row, so role
                // changes made on the form are what gets saved.
                LoaiKH = LoaiDoiTuong.ToNumber(chkIsNV.Checked, chkIsNCC.Checked, chkIsKH.Checked);
                Entity.drInfo["LoaiKH"] = LoaiKH;

                // Mã tự sinh: lấy số thật lúc lưu.
                if (Mode == Status_Form.New && Entity.IsAutoID)
                {
                    // The number shown since FetchIdAction was only read; here it is taken and
                    // incremented inside the save's executor and replaces the shown code in both
                    // the box and the row.
                    Entity.ID1 = Entity.Counter.GetAndIncreID2(db, true);
                    txtMaKH.Text = Entity.ID1; // hiển thị đúng mã thật
                    Entity.drInfo["MaKH"] = Entity.ID1;
                }

                // UpdateTable uses the select to build the commands that write dtInfo's changes.
                db.UpdateTable("select * from S00T_KhachHang", dtInfo);
                // The saved code becomes the key for later reloads.
                strID1 = txtMaKH.Text;
            }

        /// <summary>Xóa khách.</summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // After a confirmed delete the form closes; any error is shown and the form stays
            // open.
            try
            {
                if (Msg.ConfirmDelete(txtMaKH.Text) != DialogResult.Yes) return;
                DanhMucs.KhachHangDelete(txtMaKH.Text);
                Msg.DeleteOk();
                Close();
            }
            catch (Exception ex)
            {
                Msg.DeleteError(ex);
            }
        }

        /// <summary>Mã vừa đổi xong ở dòng mới — kiểm trùng ngay, đừng đợi đến khi bấm Lưu.</summary>
        private void txtMaKH_Leave(object sender, EventArgs e)
        {
            // Only new records are checked, and not while MoDoiTuong is loading a duplicate, which
            // would otherwise fire Leave again.
            if (!Entity.IsNewMode || dangMoDoiTuongTrung) return;
            // Kiểm sau một nhịp, khi việc chuyển focus đã xong.
            BeginInvoke((MethodInvoker)(() =>
            {
                // The state is checked again inside the delayed call, since the form may have
                // closed or left New mode before it runs.
                if (IsDisposed || !Entity.IsNewMode || dangMoDoiTuongTrung) return;
                string ma = txtMaKH.Text.Trim();
                // An empty code or the code already reported is not checked again, so leaving the
                // box twice does not repeat the dialog.
                if (ma.Length == 0 || string.Equals(ma, maTrungDaBao, StringComparison.OrdinalIgnoreCase)) return;
                KiemTraMaDoiTuong();
            }));
        }

        /// <summary>
        /// Mã sắp lưu bị trùng → hỏi theo đúng loại trùng. true = không trùng, lưu tiếp được.
        /// </summary>
        bool KiemTraMaDoiTuong()
        {
            // Returns true outside New mode or with a blank code, so edits of existing records
            // skip the check.
            if (!Entity.IsNewMode || string.IsNullOrWhiteSpace(txtMaKH.Text)) return true;

            KetQuaTrungMa kq = DoiTuongTrungMa.KiemTra(txtMaKH.Text, doiTuong);
            // A null result means no duplicate, and the remembered code is cleared.
            if (kq == null) { maTrungDaBao = null; return true; }
            maTrungDaBao = kq.MaKH;

            // The dialog has two buttons only when the result supplies a cancel caption; with a
            // single OK button chapNhan stays false and focus returns to the code box.
            bool coHuy = !string.IsNullOrEmpty(kq.NutHuy);
            DialogResult bam = Msg.Ask(kq.NoiDung, kq.TieuDe,
                coHuy ? MessageBoxButtons.YesNo : MessageBoxButtons.OK,
                MessageBoxIcon.Warning, kq.NutDongY, kq.NutHuy);
            bool chapNhan = coHuy && bam == DialogResult.Yes;
            string ma = kq.MaKH;

            // Accepted choices are run via BeginInvoke so they load another record after the
            // dialog closes and the current Leave or save handling has finished.
            if (chapNhan && kq.Loai == LoaiTrungMa.CungLoaiNgungSuDung)
                BeginInvoke((MethodInvoker)(() => KhoiPhucDoiTuong(ma)));
            else if (chapNhan && kq.Loai == LoaiTrungMa.CungLoaiDangDung)
                BeginInvoke((MethodInvoker)(() => MoDoiTuong(ma, false)));
            else if (chapNhan && kq.Loai == LoaiTrungMa.KhacLoaiDangDung && kq.CoTheThemVaiTro)
                BeginInvoke((MethodInvoker)(() => ThemVaiTroChoDoiTuong(ma)));
            else
                ChuyenVeONhapMa(); // để người dùng sửa mã khác

            // A duplicate always stops the current save; reopening, restoring or adding a role
            // happens on the reloaded record, which the user saves separately.
            return false;
        }

        /// <summary>Mã đang trùng đối tượng NGỪNG SỬ DỤNG → mở lại và bật sử dụng.</summary>
        void KhoiPhucDoiTuong(string maKH)
        {
            // Reopens the inactive record in edit mode, marks it active and clears the cancel
            // columns where the table has them; nothing is stored until the user saves.
            if (!MoDoiTuong(maKH, true)) return;
            CoreCols.SetValue("SuDung", Entity.drInfo, true);
            if (Entity.drInfo.Table.Columns.Contains("NgayHuy")) Entity.drInfo["NgayHuy"] = DBNull.Value;
            if (Entity.drInfo.Table.Columns.Contains("UserHuy")) Entity.drInfo["UserHuy"] = DBNull.Value;
            chkSuDung.Checked = true;
        }

        /// <summary>Mã đang trùng đối tượng KHÁC LOẠI → bật thêm vai trò.</summary>
        void ThemVaiTroChoDoiTuong(string maKH)
        {
            // Reopens the existing record in edit mode and ticks the role this form was opened
            // for, leaving its other roles as they were.
            if (!MoDoiTuong(maKH, true)) return;
            fgrLoaiDoiTuong.Enabled = true;
            if (doiTuong == DoiTuong.KhachHang) chkIsKH.Checked = true;
            else if (doiTuong == DoiTuong.NhaCungCap) chkIsNCC.Checked = true;
            else if (doiTuong == DoiTuong.NhanVien) chkIsNV.Checked = true;
        }

        /// <summary>
        /// Nạp đối tượng có mã cho trước lên form, ở chế độ sửa hoặc xem.
        /// true nếu nạp được bản ghi.
        /// </summary>
        bool MoDoiTuong(string maKH, bool moCheDoSua)
        {
            // The flag blocks txtMaKH_Leave during the load, and the finally clears it even if
            // loading throws.
            if (IsDisposed) return false;
            dangMoDoiTuongTrung = true;
            try
            {
                strID1 = maKH;
                // Loads strID1 through LoadInfoAction and puts the form in Edit or ReadOnly state.
                Entity.DispatchDataLoading(new DataLoadingAction
                {
                    State = moCheDoSua ? FormEntityState.Edit : FormEntityState.ReadOnly
                });
                // The loaded record is no longer new, so the remembered duplicate code no longer
                // applies.
                maTrungDaBao = null; // khỏi vòng lặp Leave vào bản đã được gọi ra
                return Entity.drInfo != null;
            }
            finally { dangMoDoiTuongTrung = false; }
        }

        /// <summary>Đặt con trỏ vào ô mã để sửa mã khác.</summary>
        void ChuyenVeONhapMa()
        {
            // Đặt focus sau khi vòng xử lý focus hiện tại xong.
            BeginInvoke((MethodInvoker)(() => { if (!IsDisposed) txtMaKH.Focus(); }));
        }

        private void picImagePath_Click(object sender, EventArgs e)
            {
                // The image file is saved under the record's code, so no code means nothing to
                // save; both the picture and the choose button use this handler.
                if (string.IsNullOrEmpty(txtMaKH.Text) || !picImagePath.Enabled) return;
                using (var dialog = new OpenFileDialog())
                {
                    dialog.Filter = "PNG *.png|*.png|JPG *.jpg|*.jpg|All files|*.*";
                    if (dialog.ShowDialog() != DialogResult.OK) return;

                    try
                    {
                        // The chosen file is copied into attachment storage under the code, and
                        // the returned path is shown.
                        string path = PrineVo.AttachmentFactory.SaveKhachHangImageFile(dialog.FileName, txtMaKH.Text);
                        picImagePath.Image = PrineVo.FileSyncs.LoadImage(path, null);
                        picImagePath.Tag = txtMaKH.Text;
                        // Cleared so the next LoadImage reloads from the row value instead of
                        // skipping it.
                        anhDaNap = null; // lần sau nạp lại theo dữ liệu
                    }
                    catch (Exception ex)
                    {
                        log.Error("[{0}] Error save image {1}", dialog.FileName, ex.Message);
                        Msg.Warning(ex.Message);
                    }
                }
            }

            /// <summary>
            /// Lấy tên / địa chỉ doanh nghiệp theo mã số thuế rồi điền vào form
            /// (hỏi ghi đè nếu khác thông tin đang nhập). Mã vừa đổi thì kiểm trùng ngay.
            /// </summary>
            private async void btnLayThongTinMST_Click(object sender, EventArgs e)
            {
                // Ignored while a lookup is running or when the form is not being edited.
                if (dangTraCuuMst || !DangNhapLieu) return;
                // ChuanHoa returns null for anything it does not accept; the warning text asks for
                // 10 digits or 13 for dependent units.
                string mst = TraCuuMaSoThue.ChuanHoa(txtMST.Text);
                if (mst == null)
                {
                    Msg.Warning("Nhập mã số thuế hợp lệ (10 số, hoặc 13 số với đơn vị phụ thuộc) trước khi lấy thông tin.");
                    txtMST.Focus();
                    return;
                }

                // Flag and disabled button prevent a second lookup while the first is awaited.
                dangTraCuuMst = true;
                btnLayThongTinMST.Enabled = false;
                UseWaitCursor = true;
                ThongTinDoanhNghiep kq;
                // The finally resets the flag and cursor even if TraCuuAsync throws, and skips
                // control updates once the form is disposed.
                try { kq = await TraCuuMaSoThue.TraCuuAsync(mst); }
                finally
                {
                    dangTraCuuMst = false;
                    if (!IsDisposed)
                    {
                        UseWaitCursor = false;
                        btnLayThongTinMST.Enabled = DangNhapLieu;
                    }
                }
                // After the await the form may be closed or out of entry mode, so nothing is
                // filled then.
                if (IsDisposed || !DangNhapLieu) return; // form đã đóng hoặc đã thôi nhập liệu trong lúc chờ

                if (!kq.ThanhCong)
                {
                    Msg.Warning(kq.ThongBao);
                    return;
                }

                // With no conflicting box there is no question, and the data is written straight
                // in.
                bool ghiDe = true;
                string cauHoi = CauHoiGhiDeThongTinMst(kq);
                if (cauHoi != null)
                {
                    DialogResult traLoi = Msg.Ask(cauHoi, "Lấy thông tin theo mã số thuế",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                        new[] { "Ghi đè", "Chỉ điền ô trống", "Hủy" });
                    if (traLoi == DialogResult.Cancel) return;
                    ghiDe = traLoi == DialogResult.Yes;
                }
                bool doiMa = DienThongTinMst(kq, ghiDe);
                if (!kq.DangHoatDong)
                    Msg.Warning("Lưu ý: mã số thuế " + kq.MaSoThue + " có tình trạng \"" + kq.TrangThai + "\".");
                // A code filled from the tax number may clash with an existing record, so it is
                // checked at once.
                if (doiMa)
                    KiemTraMaDoiTuong();
            }

            /// <summary>Đang thêm mới hoặc sửa.</summary>
            private bool DangNhapLieu => Entity.IsNewMode || Entity.IsEditMode;

            /// <summary>Mã đang có trên form — rỗng nếu là mã tự sinh chưa lưu.</summary>
            private string MaDaNhap()
            {
                // An auto number still on screen counts as not entered: if ID1 is the shown code,
                // the result is "", so the tax number may replace it without a question.
                string ma = (txtMaKH.Text ?? "").Trim();
                return (Entity.IsAutoID && string.Equals(ma, Entity.ID1, StringComparison.OrdinalIgnoreCase)) ? "" : ma;
            }

            /// <summary>
            /// Có ô nào đang nhập khác thông tin theo MST không? Null nếu không — khỏi hỏi
            /// Ghi đè / không Ghi đè khi chẳng khác gì.
            /// </summary>
            private string CauHoiGhiDeThongTinMst(ThongTinDoanhNghiep kq)
            {
                // The code line is compared only for new records, since existing codes are locked.
                var sb = new StringBuilder();
                if (Entity.IsNewMode)
                    ThemDongKhac(sb, "Mã đối tượng", MaDaNhap(), kq.MaSoThue);
                ThemDongKhac(sb, "Tên", txtTenKH_V.Text, kq.Ten);
                ThemDongKhac(sb, "Địa chỉ", txtDiaChi.Text, kq.DiaChi);

                // Null when nothing conflicts, so the caller skips the question.
                if (sb.Length == 0) return null;
                return "Thông tin đang nhập khác với thông tin theo mã số thuế " + kq.MaSoThue + ":\r\n\r\n"
                       + sb + "Ghi đè bằng thông tin theo mã số thuế?";
            }

            private static void ThemDongKhac(StringBuilder sb, string ten, string hienTai, string moi)
            {
                hienTai = (hienTai ?? "").Trim();
                moi = (moi ?? "").Trim();
                // Only values present on both sides and differing (case-insensitive) are listed;
                // filling an empty box is not a conflict.
                if (hienTai.Length == 0 || moi.Length == 0 || string.Equals(hienTai, moi, StringComparison.OrdinalIgnoreCase)) return;
                sb.Append(ten).Append(" hiện tại: ").Append(hienTai).Append("\r\n")
                  .Append(ten).Append(" theo MST: ").Append(moi).Append("\r\n\r\n");
            }

            /// <summary>
            /// Điền mã (chỉ bản ghi mới — MST làm mã đối tượng) và các ô Tên/Địa chỉ.
            /// true nếu mã vừa đổi, để gọi <c>KiemTraMaDoiTuong</c> kiểm trùng.
            /// </summary>
            private bool DienThongTinMst(ThongTinDoanhNghiep kq, bool ghiDe)
            {
                // The code is replaced only on a new record, when overwrite was chosen or no code
                // was typed, and when it differs from the tax number.
                bool doiMa = false;
                if (Entity.IsNewMode && !string.IsNullOrEmpty(kq.MaSoThue)
                    && (ghiDe || MaDaNhap().Length == 0)
                    && !string.Equals(txtMaKH.Text.Trim(), kq.MaSoThue, StringComparison.OrdinalIgnoreCase))
                {
                    txtMaKH.Text = kq.MaSoThue;
                    // MST thay mã tự sinh → mã nhập tay, khỏi bị cấp lại số khi lưu.
                    Entity.IsAutoID = false;
                    // Tells the caller to rerun the duplicate check.
                    doiMa = true;
                }
                // Name and address are replaced only when the lookup returned a value and either
                // overwrite was chosen or the box is blank.
                if (!string.IsNullOrEmpty(kq.Ten) && (ghiDe || string.IsNullOrWhiteSpace(txtTenKH_V.Text)))
                {
                    txtTenKH_V.Text = kq.Ten;
                }
                if (!string.IsNullOrEmpty(kq.DiaChi) && (ghiDe || string.IsNullOrWhiteSpace(txtDiaChi.Text)))
                {
                    txtDiaChi.Text = kq.DiaChi;
                }
                return doiMa;
            }

            /// <summary>Tự điền số ngày thanh toán theo điều khoản thanh toán</summary>
            private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
            {
                // Picking a payment term copies its SoNgayTT into the payment days box; a
                // non-numeric value gives 0.
                DataRow row = cboMaKHTT.SelectedRow;
                if (row != null)
                {
                    int soNgayTT = Fields.ToInt(CoreCols.GetString("SoNgayTT", row), 0);
                    txtDebtLimitDay.NumValue = soNgayTT;
                }
            }

            /// <summary>Tự điền supervisor theo NVKD khi chọn NVKD</summary>
            private void cboSalespersonID_aaItemChanged(object sender, EventArgs e)
            {
                // The salesperson's supervisor replaces the current one when it is not empty; an
                // empty supervisor code only fills a box that is still empty.
                DataRow row = cboSalespersonID.SelectedRow;
                if (row != null)
                {
                    string supervisorCode = Fields.ToText(CoreCols.GetString("SalesSupervisorID", row), "");
                    if (cboSalesSupervisorID.IsEmpty || !string.IsNullOrEmpty(supervisorCode))
                    {
                        cboSalesSupervisorID.SelectedValue = supervisorCode;
                    }
                }
            }

        /// <summary>
        /// Releases the tooltip's container before the base form's own cleanup.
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
        /// Builds the layout: a two-column scrolling content stack and a right side stack of cards,
        /// places the inherited header buttons, and wires the tax-code button, the two combo change
        /// handlers and the image picture and button.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            lblTrangThai = new Label();
            lblMaTen = new Label();
            pnlTrang = new Panel();
            layNoiDung = new Panel();
            stkTrang = new SydaraFieldStack();
            stkCot1 = new SydaraFieldStack();
            fgrChung = new SydaraFieldGrid();
            txtMaKH = new TextEditor();
            dtpSinhNhat = new DateEditor();
            txtTenKH_V = new TextEditor();
            cboNhomKH = new SydaraComboBox();
            rowMaSoThue = new Panel();
            txtMST = new TextEditor();
            btnLayThongTinMST = new NormalButton();
            tipMaSoThue = new ToolTip(components);
            txtDiaChi = new TextEditor();
            txtMoTa = new TextEditor();
            fgrLienHe = new SydaraFieldGrid();
            txtDienThoai = new TextEditor();
            txtEmail = new TextEditor();
            txtField1 = new TextEditor();
            txtFax = new TextEditor();
            cboContactID = new SydaraComboBox();
            fgrCaNhan = new SydaraFieldGrid();
            txtSoCMND = new TextEditor();
            dtpNgayCap = new DateEditor();
            txtNoiCap = new TextEditor();
            stkCot2 = new SydaraFieldStack();
            fgrCongNo = new SydaraFieldGrid();
            cboMaBG = new SydaraComboBox();
            cboMaKHTT = new SydaraComboBox();
            txtDebtLimitDay = new SydaraNumber();
            txtDebtLimitAmt = new SydaraNumber();
            chkCheckDebtLimit = new Toggle();
            cboMaTien = new SydaraComboBox();
            cboPmtMethodID = new SydaraComboBox();
            fgrBanHang = new SydaraFieldGrid();
            cboSalesChannelID = new SydaraComboBox();
            cboSalesSegmentID = new SydaraComboBox();
            cboSalesOriginID = new SydaraComboBox();
            txtChiTieuDoanhSo = new SydaraNumber();
            cboSalespersonID = new SydaraComboBox();
            cboSalesSupervisorID = new SydaraComboBox();
            fgrBoSung = new SydaraFieldGrid();
            txtField2 = new TextEditor();
            txtField3 = new TextEditor();
            txtField4 = new TextEditor();
            layBen = new Panel();
            stkBen = new SydaraFieldStack();
            fgrAnh = new SydaraFieldGrid();
            picImagePath = new PictureBox();
            btnChonAnh = new NormalButton();
            fgrThietLap = new SydaraFieldGrid();
            chkSuDung = new Toggle();
            TogIsTaiXe = new Toggle();
            fgrLoaiDoiTuong = new SydaraFieldGrid();
            chkIsKH = new AdaCheckBox();
            chkIsNCC = new AdaCheckBox();
            chkIsNV = new AdaCheckBox();
            chkIsNH = new AdaCheckBox();
            fgrTaoBoi = new SydaraFieldGrid();
            lblNguoiTaoText = new Label();
            lblNgayTaoText = new Label();
            txtNguoiTao = new TextEditor();
            dtpNgayTao = new DateEditor();
            pnlTrang.SuspendLayout();
            layNoiDung.SuspendLayout();
            stkTrang.SuspendLayout();
            stkCot1.SuspendLayout();
            fgrChung.SuspendLayout();
            rowMaSoThue.SuspendLayout();
            fgrLienHe.SuspendLayout();
            fgrCaNhan.SuspendLayout();
            stkCot2.SuspendLayout();
            fgrCongNo.SuspendLayout();
            fgrBanHang.SuspendLayout();
            fgrBoSung.SuspendLayout();
            layBen.SuspendLayout();
            stkBen.SuspendLayout();
            fgrAnh.SuspendLayout();
            ((ISupportInitialize)picImagePath).BeginInit();
            fgrThietLap.SuspendLayout();
            fgrLoaiDoiTuong.SuspendLayout();
            fgrTaoBoi.SuspendLayout();
            SuspendLayout();
            //
            // btnESC
            //
            btnESC.AutoSize = true;
            btnESC.FlatAppearance.BorderColor = Color.DarkGray;
            btnESC.FlatAppearance.BorderSize = 0;
            btnESC.Location = new Point(1141, 6);
            btnESC.Size = new Size(69, 36);
            //
            // btnF4
            //
            btnF4.AutoSize = true;
            btnF4.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnF4.FlatAppearance.BorderSize = 0;
            btnF4.Location = new Point(1053, 6);
            //
            // btnF5
            //
            btnF5.AutoSize = true;
            btnF5.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnF5.FlatAppearance.BorderSize = 0;
            btnF5.Location = new Point(949, 6);
            //
            // btnF2
            //
            btnF2.AutoSize = true;
            btnF2.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnF2.FlatAppearance.BorderSize = 0;
            btnF2.Location = new Point(845, 6);
            //
            // btnF3
            //
            btnF3.AutoSize = true;
            btnF3.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnF3.FlatAppearance.BorderSize = 0;
            btnF3.Location = new Point(730, 6);
            //
            // btnRefresh
            //
            btnRefresh.AutoSize = true;
            btnRefresh.FlatAppearance.BorderColor = Color.DarkGray;
            btnRefresh.FlatAppearance.BorderSize = 0;
            btnRefresh.Location = new Point(630, 6);
            btnRefresh.Size = new Size(80, 36);
            //
            // lblLineHeader
            //
            lblLineHeader.Size = new Size(1218, 1);
            //
            // lblTrangThai
            //
            lblTrangThai.AutoSize = true;
            lblTrangThai.BackColor = Color.FromArgb(232, 240, 253);
            lblTrangThai.Font = new Font("Segoe UI Semibold", 9F, FontStyle.Bold);
            lblTrangThai.ForeColor = Color.FromArgb(29, 79, 168);
            lblTrangThai.Location = new Point(160, 15);
            lblTrangThai.Name = "lblTrangThai";
            lblTrangThai.Padding = new Padding(6, 2, 6, 2);
            lblTrangThai.Size = new Size(74, 19);
            lblTrangThai.TabIndex = 101;
            lblTrangThai.Text = "Đang xem";
            //
            // lblMaTen
            //
            lblMaTen.AutoEllipsis = true;
            lblMaTen.Font = new Font("Segoe UI", 10F);
            lblMaTen.ForeColor = Color.FromArgb(91, 101, 115);
            lblMaTen.Location = new Point(240, 14);
            lblMaTen.Name = "lblMaTen";
            lblMaTen.Size = new Size(380, 22);
            lblMaTen.TabIndex = 102;
            lblMaTen.TextAlign = ContentAlignment.MiddleLeft;
            //
            // pnlTrang
            //
            pnlTrang.BackColor = Color.FromArgb(244, 246, 249);
            pnlTrang.Controls.Add(layNoiDung);
            pnlTrang.Controls.Add(layBen);
            pnlTrang.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnlTrang.Location = new Point(0, 48);
            pnlTrang.Name = "pnlTrang";
            pnlTrang.Size = new Size(1215, 812);
            pnlTrang.TabIndex = 16;
            //
            // layNoiDung
            //
            layNoiDung.AutoScroll = true;
            layNoiDung.BackColor = Color.FromArgb(244, 246, 249);
            layNoiDung.Controls.Add(stkTrang);
            layNoiDung.Dock = DockStyle.Fill;
            layNoiDung.Location = new Point(0, 0);
            layNoiDung.Name = "layNoiDung";
            layNoiDung.Padding = new Padding(6, 6, 2, 6);
            layNoiDung.Size = new Size(907, 768);
            layNoiDung.TabIndex = 0;
            //
            // stkTrang
            //
            stkTrang.Columns = 2;
            stkTrang.Controls.Add(stkCot1);
            stkTrang.Controls.Add(stkCot2);
            stkTrang.Gap = 4;
            stkTrang.Location = new Point(6, 6);
            stkTrang.MinColumnWidth = 380;
            stkTrang.Name = "stkTrang";
            stkTrang.Size = new Size(899, 760);
            stkTrang.TabIndex = 0;
            //
            // stkCot1
            //
            stkCot1.Controls.Add(fgrChung);
            stkCot1.Controls.Add(fgrLienHe);
            stkCot1.Controls.Add(fgrCaNhan);
            stkCot1.Gap = 4;
            stkCot1.Location = new Point(0, 0);
            stkCot1.Name = "stkCot1";
            stkCot1.Size = new Size(447, 760);
            stkCot1.TabIndex = 0;
            //
            // fgrChung
            //
            fgrChung.BackColor = Color.Transparent;
            fgrChung.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrChung.CardColor = Color.White;
            fgrChung.Controls.Add(rowMaSoThue);
            fgrChung.Controls.Add(txtMaKH);
            fgrChung.Controls.Add(txtTenKH_V);
            fgrChung.Controls.Add(cboNhomKH);
            fgrChung.Controls.Add(dtpSinhNhat);
            fgrChung.Controls.Add(txtDiaChi);
            fgrChung.Controls.Add(txtMoTa);
            fgrChung.DividerColor = Color.FromArgb(238, 241, 245);
            fgrChung.Location = new Point(0, 0);
            fgrChung.MinColumnWidth = 150;
            fgrChung.Name = "fgrChung";
            fgrChung.Padding = new Padding(16, 12, 16, 14);
            fgrChung.Size = new Size(447, 356);
            fgrChung.TabIndex = 0;
            fgrChung.Title = "Thông tin chung";
            fgrChung.TitleColor = Color.FromArgb(30, 41, 59);
            fgrChung.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // txtMaKH
            //
            txtMaKH.aaForeColor = SystemColors.WindowText;
            txtMaKH.aaLabelWidth = 112;
            txtMaKH.aaMultiline = false;
            txtMaKH.aaTextAlign = HorizontalAlignment.Left;
            txtMaKH.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtMaKH.BackColor = Color.White;
            txtMaKH.CharacterCasing = CharacterCasing.Normal;
            txtMaKH.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtMaKH.ForeColor = Color.Black;
            txtMaKH.Label = "Mã đối tượng *";
            txtMaKH.LabelHorizontal = true;
            txtMaKH.Location = new Point(231, 39);
            txtMaKH.Margin = new Padding(3, 0, 0, 0);
            txtMaKH.MaxLength = 0;
            txtMaKH.Name = "txtMaKH";
            txtMaKH.Padding = new Padding(5, 0, 0, 0);
            txtMaKH.PasswordChar = '\0';
            txtMaKH.Size = new Size(199, 50);
            txtMaKH.TabIndex = 1;
            //
            // dtpSinhNhat
            //
            dtpSinhNhat.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpSinhNhat.BackColor = Color.White;
            dtpSinhNhat.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dtpSinhNhat.Label = "Sinh nhật";
            dtpSinhNhat.LabelHorizontal = true;
            dtpSinhNhat.Location = new Point(231, 151);
            dtpSinhNhat.Name = "dtpSinhNhat";
            dtpSinhNhat.Size = new Size(199, 50);
            dtpSinhNhat.TabIndex = 4;
            dtpSinhNhat.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            //
            // txtTenKH_V
            //
            txtTenKH_V.aaForeColor = SystemColors.WindowText;
            txtTenKH_V.aaMultiline = false;
            txtTenKH_V.aaTextAlign = HorizontalAlignment.Left;
            txtTenKH_V.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTenKH_V.BackColor = Color.White;
            txtTenKH_V.CharacterCasing = CharacterCasing.Normal;
            fgrChung.SetColumnSpan(txtTenKH_V, 2);
            txtTenKH_V.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTenKH_V.ForeColor = Color.Black;
            txtTenKH_V.Label = "Tên đối tượng *";
            txtTenKH_V.LabelHorizontal = true;
            txtTenKH_V.Location = new Point(16, 95);
            txtTenKH_V.Margin = new Padding(3, 0, 0, 0);
            txtTenKH_V.MaxLength = 0;
            txtTenKH_V.Name = "txtTenKH_V";
            txtTenKH_V.Padding = new Padding(5, 0, 0, 0);
            txtTenKH_V.PasswordChar = '\0';
            txtTenKH_V.Size = new Size(414, 50);
            txtTenKH_V.TabIndex = 2;
            //
            // cboNhomKH
            //
            cboNhomKH.aaCodeWidth = 130;
            cboNhomKH.aaLabel = "Nhóm đối tượng";
            cboNhomKH.aaLabelWidth = 200;
            cboNhomKH.aaParaNameFilter = null;
            cboNhomKH.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboNhomKH.BackColor = Color.White;
            cboNhomKH.FetchOnCascade = true;
            cboNhomKH.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboNhomKH.Label = "Nhóm đối tượng";
            cboNhomKH.LabelHorizontal = true;
            cboNhomKH.Location = new Point(16, 151);
            cboNhomKH.Name = "cboNhomKH";
            cboNhomKH.Size = new Size(199, 49);
            cboNhomKH.TabIndex = 3;
            //
            // rowMaSoThue
            //
            rowMaSoThue.BackColor = Color.White;
            rowMaSoThue.Controls.Add(txtMST);
            rowMaSoThue.Controls.Add(btnLayThongTinMST);
            rowMaSoThue.Location = new Point(16, 39);
            rowMaSoThue.Name = "rowMaSoThue";
            rowMaSoThue.Size = new Size(199, 50);
            rowMaSoThue.TabIndex = 0;
            //
            // btnLayThongTinMST
            //
            btnLayThongTinMST.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnLayThongTinMST.BackColor = Color.White;
            btnLayThongTinMST.BorderRadius = 5;
            btnLayThongTinMST.BorderSize = 1;
            btnLayThongTinMST.Cursor = Cursors.Hand;
            btnLayThongTinMST.FlatAppearance.BorderColor = Color.FromArgb(14, 165, 233);
            btnLayThongTinMST.FlatStyle = FlatStyle.Flat;
            btnLayThongTinMST.Font = new Font("Segoe UI", 9F);
            btnLayThongTinMST.IconChar = IconChar.CloudArrowDown;
            btnLayThongTinMST.IconFont = IconFont.Auto;
            btnLayThongTinMST.IconSize = 18;
            btnLayThongTinMST.Kind = ButtonKind.Default;
            btnLayThongTinMST.Location = new Point(167, 24);
            btnLayThongTinMST.Name = "btnLayThongTinMST";
            btnLayThongTinMST.Padding = new Padding(0);
            btnLayThongTinMST.Size = new Size(32, 26);
            btnLayThongTinMST.TabIndex = 1;
            btnLayThongTinMST.TabStop = false;
            tipMaSoThue.SetToolTip(btnLayThongTinMST, "Lấy thông tin doanh nghiệp theo mã số thuế (tên, địa chỉ)");
            btnLayThongTinMST.UseVisualStyleBackColor = false;
            btnLayThongTinMST.Variant = ButtonVariant.Outline;
            btnLayThongTinMST.Click += new EventHandler(btnLayThongTinMST_Click);
            //
            // txtMST
            //
            txtMST.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtMST.aaForeColor = SystemColors.WindowText;
            txtMST.aaMultiline = false;
            txtMST.aaTextAlign = HorizontalAlignment.Left;
            txtMST.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtMST.BackColor = Color.White;
            txtMST.CharacterCasing = CharacterCasing.Normal;
            txtMST.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtMST.ForeColor = Color.Black;
            txtMST.Label = "Mã số thuế";
            txtMST.LabelHorizontal = true;
            txtMST.Location = new Point(0, 0);
            txtMST.Margin = new Padding(3, 0, 0, 0);
            txtMST.MaxLength = 0;
            txtMST.Name = "txtMST";
            txtMST.Padding = new Padding(5, 0, 0, 0);
            txtMST.PasswordChar = '\0';
            txtMST.Size = new Size(163, 50);
            txtMST.TabIndex = 0;
            //
            // txtDiaChi
            //
            txtDiaChi.aaForeColor = SystemColors.WindowText;
            txtDiaChi.aaMultiline = false;
            txtDiaChi.aaTextAlign = HorizontalAlignment.Left;
            txtDiaChi.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDiaChi.BackColor = Color.White;
            txtDiaChi.CharacterCasing = CharacterCasing.Normal;
            fgrChung.SetColumnSpan(txtDiaChi, 2);
            txtDiaChi.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDiaChi.ForeColor = Color.Black;
            txtDiaChi.Label = "Địa chỉ";
            txtDiaChi.LabelHorizontal = true;
            txtDiaChi.Location = new Point(16, 207);
            txtDiaChi.Margin = new Padding(3, 0, 0, 0);
            txtDiaChi.MaxLength = 0;
            txtDiaChi.Name = "txtDiaChi";
            txtDiaChi.Padding = new Padding(5, 0, 0, 0);
            txtDiaChi.PasswordChar = '\0';
            txtDiaChi.Size = new Size(414, 50);
            txtDiaChi.TabIndex = 5;
            //
            // txtMoTa
            //
            txtMoTa.aaForeColor = SystemColors.WindowText;
            txtMoTa.aaMultiline = true;
            txtMoTa.aaTextAlign = HorizontalAlignment.Left;
            txtMoTa.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtMoTa.BackColor = Color.White;
            txtMoTa.CharacterCasing = CharacterCasing.Normal;
            fgrChung.SetColumnSpan(txtMoTa, 2);
            txtMoTa.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtMoTa.ForeColor = Color.Black;
            txtMoTa.Label = "Mô tả";
            txtMoTa.LabelHorizontal = true;
            txtMoTa.Location = new Point(16, 263);
            txtMoTa.Margin = new Padding(3, 0, 0, 0);
            txtMoTa.MaxLength = 0;
            txtMoTa.Name = "txtMoTa";
            txtMoTa.Padding = new Padding(5, 0, 0, 0);
            txtMoTa.PasswordChar = '\0';
            txtMoTa.Size = new Size(414, 80);
            txtMoTa.TabIndex = 6;
            //
            // fgrLienHe
            //
            fgrLienHe.BackColor = Color.Transparent;
            fgrLienHe.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrLienHe.CardColor = Color.White;
            fgrLienHe.Controls.Add(txtDienThoai);
            fgrLienHe.Controls.Add(txtEmail);
            fgrLienHe.Controls.Add(txtField1);
            fgrLienHe.Controls.Add(txtFax);
            fgrLienHe.Controls.Add(cboContactID);
            fgrLienHe.DividerColor = Color.FromArgb(238, 241, 245);
            fgrLienHe.Location = new Point(0, 360);
            fgrLienHe.MinColumnWidth = 150;
            fgrLienHe.Name = "fgrLienHe";
            fgrLienHe.Padding = new Padding(16, 12, 16, 14);
            fgrLienHe.Size = new Size(447, 215);
            fgrLienHe.TabIndex = 1;
            fgrLienHe.Title = "Liên hệ";
            fgrLienHe.TitleColor = Color.FromArgb(30, 41, 59);
            fgrLienHe.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // txtDienThoai
            //
            txtDienThoai.aaForeColor = SystemColors.WindowText;
            txtDienThoai.aaMultiline = false;
            txtDienThoai.aaTextAlign = HorizontalAlignment.Left;
            txtDienThoai.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDienThoai.BackColor = Color.White;
            txtDienThoai.CharacterCasing = CharacterCasing.Normal;
            txtDienThoai.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDienThoai.ForeColor = Color.Black;
            txtDienThoai.Label = "Điện thoại";
            txtDienThoai.LabelHorizontal = true;
            txtDienThoai.Location = new Point(16, 39);
            txtDienThoai.Margin = new Padding(3, 0, 0, 0);
            txtDienThoai.MaxLength = 0;
            txtDienThoai.Name = "txtDienThoai";
            txtDienThoai.Padding = new Padding(5, 0, 0, 0);
            txtDienThoai.PasswordChar = '\0';
            txtDienThoai.Size = new Size(199, 50);
            txtDienThoai.TabIndex = 7;
            //
            // txtEmail
            //
            txtEmail.aaForeColor = SystemColors.WindowText;
            txtEmail.aaMultiline = false;
            txtEmail.aaTextAlign = HorizontalAlignment.Left;
            txtEmail.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtEmail.BackColor = Color.White;
            txtEmail.CharacterCasing = CharacterCasing.Normal;
            txtEmail.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtEmail.ForeColor = Color.Black;
            txtEmail.Label = "Email";
            txtEmail.LabelHorizontal = true;
            txtEmail.Location = new Point(231, 39);
            txtEmail.Margin = new Padding(3, 0, 0, 0);
            txtEmail.MaxLength = 0;
            txtEmail.Name = "txtEmail";
            txtEmail.Padding = new Padding(5, 0, 0, 0);
            txtEmail.PasswordChar = '\0';
            txtEmail.Size = new Size(199, 50);
            txtEmail.TabIndex = 8;
            //
            // txtField1
            //
            txtField1.aaForeColor = SystemColors.WindowText;
            txtField1.aaMultiline = false;
            txtField1.aaTextAlign = HorizontalAlignment.Left;
            txtField1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField1.BackColor = Color.White;
            txtField1.CharacterCasing = CharacterCasing.Normal;
            txtField1.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField1.ForeColor = Color.Black;
            txtField1.Label = "Người liên hệ";
            txtField1.LabelHorizontal = true;
            txtField1.Location = new Point(16, 95);
            txtField1.Margin = new Padding(3, 0, 0, 0);
            txtField1.MaxLength = 0;
            txtField1.Name = "txtField1";
            txtField1.Padding = new Padding(5, 0, 0, 0);
            txtField1.PasswordChar = '\0';
            txtField1.Size = new Size(199, 50);
            txtField1.TabIndex = 9;
            //
            // txtFax
            //
            txtFax.aaForeColor = SystemColors.WindowText;
            txtFax.aaMultiline = false;
            txtFax.aaTextAlign = HorizontalAlignment.Left;
            txtFax.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtFax.BackColor = Color.White;
            txtFax.CharacterCasing = CharacterCasing.Normal;
            txtFax.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtFax.ForeColor = Color.Black;
            txtFax.Label = "Fax";
            txtFax.LabelHorizontal = true;
            txtFax.Location = new Point(231, 95);
            txtFax.Margin = new Padding(3, 0, 0, 0);
            txtFax.MaxLength = 0;
            txtFax.Name = "txtFax";
            txtFax.Padding = new Padding(5, 0, 0, 0);
            txtFax.PasswordChar = '\0';
            txtFax.Size = new Size(199, 50);
            txtFax.TabIndex = 10;
            txtFax.Tag = "L";
            //
            // cboContactID
            //
            cboContactID.aaCodeWidth = 130;
            cboContactID.aaLabel = "Đối tượng ghi nợ";
            cboContactID.aaLabelWidth = 200;
            cboContactID.aaParaNameFilter = null;
            cboContactID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboContactID.BackColor = Color.White;
            fgrLienHe.SetColumnSpan(cboContactID, 2);
            cboContactID.FetchOnCascade = true;
            cboContactID.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboContactID.Label = "Đối tượng ghi nợ";
            cboContactID.LabelHorizontal = true;
            cboContactID.Location = new Point(16, 151);
            cboContactID.Name = "cboContactID";
            cboContactID.Size = new Size(414, 49);
            cboContactID.TabIndex = 11;
            //
            // fgrCaNhan
            //
            fgrCaNhan.BackColor = Color.Transparent;
            fgrCaNhan.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrCaNhan.CardColor = Color.White;
            fgrCaNhan.Controls.Add(txtSoCMND);
            fgrCaNhan.Controls.Add(dtpNgayCap);
            fgrCaNhan.Controls.Add(txtNoiCap);
            fgrCaNhan.DividerColor = Color.FromArgb(238, 241, 245);
            fgrCaNhan.Location = new Point(0, 579);
            fgrCaNhan.MinColumnWidth = 150;
            fgrCaNhan.Name = "fgrCaNhan";
            fgrCaNhan.Padding = new Padding(16, 12, 16, 14);
            fgrCaNhan.Size = new Size(447, 159);
            fgrCaNhan.TabIndex = 2;
            fgrCaNhan.Title = "Thông tin cá nhân";
            fgrCaNhan.TitleColor = Color.FromArgb(30, 41, 59);
            fgrCaNhan.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // txtSoCMND
            //
            txtSoCMND.aaForeColor = SystemColors.WindowText;
            txtSoCMND.aaMultiline = false;
            txtSoCMND.aaTextAlign = HorizontalAlignment.Left;
            txtSoCMND.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtSoCMND.BackColor = Color.White;
            txtSoCMND.CharacterCasing = CharacterCasing.Normal;
            txtSoCMND.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtSoCMND.ForeColor = Color.Black;
            txtSoCMND.Label = "Số CMND / CCCD";
            txtSoCMND.LabelHorizontal = true;
            txtSoCMND.Location = new Point(16, 39);
            txtSoCMND.Margin = new Padding(3, 0, 0, 0);
            txtSoCMND.MaxLength = 0;
            txtSoCMND.Name = "txtSoCMND";
            txtSoCMND.Padding = new Padding(5, 0, 0, 0);
            txtSoCMND.PasswordChar = '\0';
            txtSoCMND.Size = new Size(199, 50);
            txtSoCMND.TabIndex = 12;
            //
            // dtpNgayCap
            //
            dtpNgayCap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayCap.BackColor = Color.White;
            dtpNgayCap.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dtpNgayCap.Label = "Ngày cấp";
            dtpNgayCap.LabelHorizontal = true;
            dtpNgayCap.Location = new Point(231, 39);
            dtpNgayCap.Name = "dtpNgayCap";
            dtpNgayCap.Size = new Size(199, 50);
            dtpNgayCap.TabIndex = 13;
            dtpNgayCap.Value = new DateTime(1900, 1, 1, 0, 0, 0, 0);
            //
            // txtNoiCap
            //
            txtNoiCap.aaForeColor = SystemColors.WindowText;
            txtNoiCap.aaMultiline = false;
            txtNoiCap.aaTextAlign = HorizontalAlignment.Left;
            txtNoiCap.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNoiCap.BackColor = Color.White;
            txtNoiCap.CharacterCasing = CharacterCasing.Normal;
            fgrCaNhan.SetColumnSpan(txtNoiCap, 2);
            txtNoiCap.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtNoiCap.ForeColor = Color.Black;
            txtNoiCap.Label = "Nơi cấp";
            txtNoiCap.LabelHorizontal = true;
            txtNoiCap.Location = new Point(16, 95);
            txtNoiCap.Margin = new Padding(3, 0, 0, 0);
            txtNoiCap.MaxLength = 0;
            txtNoiCap.Name = "txtNoiCap";
            txtNoiCap.Padding = new Padding(5, 0, 0, 0);
            txtNoiCap.PasswordChar = '\0';
            txtNoiCap.Size = new Size(414, 50);
            txtNoiCap.TabIndex = 14;
            //
            // stkCot2
            //
            stkCot2.Controls.Add(fgrCongNo);
            stkCot2.Controls.Add(fgrBanHang);
            stkCot2.Controls.Add(fgrBoSung);
            stkCot2.Gap = 4;
            stkCot2.Location = new Point(452, 0);
            stkCot2.Name = "stkCot2";
            stkCot2.Size = new Size(447, 760);
            stkCot2.TabIndex = 1;
            //
            // fgrCongNo
            //
            fgrCongNo.BackColor = Color.Transparent;
            fgrCongNo.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrCongNo.CardColor = Color.White;
            fgrCongNo.Controls.Add(cboMaBG);
            fgrCongNo.Controls.Add(cboMaKHTT);
            fgrCongNo.Controls.Add(txtDebtLimitDay);
            fgrCongNo.Controls.Add(txtDebtLimitAmt);
            fgrCongNo.Controls.Add(chkCheckDebtLimit);
            fgrCongNo.Controls.Add(cboMaTien);
            fgrCongNo.Controls.Add(cboPmtMethodID);
            fgrCongNo.DividerColor = Color.FromArgb(238, 241, 245);
            fgrCongNo.Location = new Point(0, 0);
            fgrCongNo.MinColumnWidth = 150;
            fgrCongNo.Name = "fgrCongNo";
            fgrCongNo.Padding = new Padding(16, 12, 16, 14);
            fgrCongNo.Size = new Size(447, 290);
            fgrCongNo.TabIndex = 0;
            fgrCongNo.Title = "Công nợ & thanh toán";
            fgrCongNo.TitleColor = Color.FromArgb(30, 41, 59);
            fgrCongNo.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // cboMaBG
            //
            cboMaBG.aaCodeWidth = 130;
            cboMaBG.aaLabel = "Bảng giá";
            cboMaBG.aaLabelWidth = 200;
            cboMaBG.aaParaNameFilter = null;
            cboMaBG.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaBG.BackColor = Color.White;
            cboMaBG.FetchOnCascade = true;
            cboMaBG.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaBG.Label = "Bảng giá";
            cboMaBG.LabelHorizontal = true;
            cboMaBG.Location = new Point(16, 39);
            cboMaBG.Name = "cboMaBG";
            cboMaBG.Size = new Size(199, 49);
            cboMaBG.TabIndex = 15;
            //
            // cboMaKHTT
            //
            cboMaKHTT.aaCodeWidth = 100;
            cboMaKHTT.aaLabel = "Điều khoản thanh toán";
            cboMaKHTT.aaLabelWidth = 200;
            cboMaKHTT.aaParaNameFilter = null;
            cboMaKHTT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaKHTT.BackColor = Color.White;
            cboMaKHTT.FetchOnCascade = true;
            cboMaKHTT.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaKHTT.Label = "Điều khoản thanh toán";
            cboMaKHTT.LabelHorizontal = true;
            cboMaKHTT.Location = new Point(231, 39);
            cboMaKHTT.Name = "cboMaKHTT";
            cboMaKHTT.Size = new Size(199, 49);
            cboMaKHTT.TabIndex = 16;
            cboMaKHTT.aaItemChanged += new EventHandler(cboMaKHTT_aaItemChanged);
            //
            // txtDebtLimitDay
            //
            txtDebtLimitDay.aaForeColor = SystemColors.WindowText;
            txtDebtLimitDay.aaLabelWidth = 160;
            txtDebtLimitDay.aaTextAlign = HorizontalAlignment.Right;
            txtDebtLimitDay.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDebtLimitDay.BackColor = Color.White;
            txtDebtLimitDay.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDebtLimitDay.ForeColor = Color.Black;
            txtDebtLimitDay.Label = "Hạn thanh toán (ngày)";
            txtDebtLimitDay.LabelHorizontal = true;
            txtDebtLimitDay.Location = new Point(16, 94);
            txtDebtLimitDay.Name = "txtDebtLimitDay";
            txtDebtLimitDay.Size = new Size(199, 50);
            txtDebtLimitDay.TabIndex = 17;
            //
            // txtDebtLimitAmt
            //
            txtDebtLimitAmt.aaForeColor = SystemColors.WindowText;
            txtDebtLimitAmt.aaLabelWidth = 160;
            txtDebtLimitAmt.aaTextAlign = HorizontalAlignment.Right;
            txtDebtLimitAmt.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtDebtLimitAmt.BackColor = Color.White;
            txtDebtLimitAmt.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtDebtLimitAmt.ForeColor = Color.Black;
            txtDebtLimitAmt.FormatType = AdaTxtFormat.Money;
            txtDebtLimitAmt.Label = "Hạn mức công nợ (số tiền)";
            txtDebtLimitAmt.LabelHorizontal = true;
            txtDebtLimitAmt.Location = new Point(231, 94);
            txtDebtLimitAmt.Name = "txtDebtLimitAmt";
            txtDebtLimitAmt.Size = new Size(199, 50);
            txtDebtLimitAmt.TabIndex = 18;
            //
            // chkCheckDebtLimit
            //
            chkCheckDebtLimit.BackColor = Color.White;
            chkCheckDebtLimit.Cursor = Cursors.Hand;
            chkCheckDebtLimit.Font = new Font("Segoe UI", 10F);
            fgrCongNo.SetColumnSpan(chkCheckDebtLimit, 2);
            chkCheckDebtLimit.Location = new Point(16, 150);
            chkCheckDebtLimit.Name = "chkCheckDebtLimit";
            chkCheckDebtLimit.OffBackColor = Color.Gray;
            chkCheckDebtLimit.OffToggleColor = Color.Gainsboro;
            chkCheckDebtLimit.OnBackColor = Color.MediumSeaGreen;
            chkCheckDebtLimit.OnToggleColor = Color.WhiteSmoke;
            chkCheckDebtLimit.Size = new Size(414, 32);
            chkCheckDebtLimit.TabIndex = 19;
            chkCheckDebtLimit.Text = "Không cho lưu hóa đơn khi quá hạn mức";
            chkCheckDebtLimit.UseVisualStyleBackColor = false;
            //
            // cboMaTien
            //
            cboMaTien.aaCodeWidth = 130;
            cboMaTien.aaLabel = "Loại tiền tệ mặc định";
            cboMaTien.aaLabelWidth = 200;
            cboMaTien.aaParaNameFilter = null;
            cboMaTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboMaTien.BackColor = Color.White;
            cboMaTien.FetchOnCascade = true;
            cboMaTien.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboMaTien.Label = "Loại tiền tệ mặc định";
            cboMaTien.LabelHorizontal = true;
            cboMaTien.Location = new Point(16, 188);
            cboMaTien.Name = "cboMaTien";
            cboMaTien.Size = new Size(199, 49);
            cboMaTien.TabIndex = 20;
            //
            // cboPmtMethodID
            //
            cboPmtMethodID.aaCodeWidth = 130;
            cboPmtMethodID.aaLabel = "Phương thức thanh toán";
            cboPmtMethodID.aaLabelWidth = 200;
            cboPmtMethodID.aaParaNameFilter = null;
            cboPmtMethodID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboPmtMethodID.BackColor = Color.White;
            cboPmtMethodID.FetchOnCascade = true;
            cboPmtMethodID.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboPmtMethodID.Label = "Phương thức thanh toán";
            cboPmtMethodID.LabelHorizontal = true;
            cboPmtMethodID.Location = new Point(231, 188);
            cboPmtMethodID.Name = "cboPmtMethodID";
            cboPmtMethodID.Size = new Size(199, 49);
            cboPmtMethodID.TabIndex = 21;
            //
            // fgrBanHang
            //
            fgrBanHang.BackColor = Color.Transparent;
            fgrBanHang.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrBanHang.CardColor = Color.White;
            fgrBanHang.Controls.Add(cboSalesChannelID);
            fgrBanHang.Controls.Add(cboSalesSegmentID);
            fgrBanHang.Controls.Add(cboSalesOriginID);
            fgrBanHang.Controls.Add(txtChiTieuDoanhSo);
            fgrBanHang.Controls.Add(cboSalespersonID);
            fgrBanHang.Controls.Add(cboSalesSupervisorID);
            fgrBanHang.DividerColor = Color.FromArgb(238, 241, 245);
            fgrBanHang.Location = new Point(0, 294);
            fgrBanHang.MinColumnWidth = 150;
            fgrBanHang.Name = "fgrBanHang";
            fgrBanHang.Padding = new Padding(16, 12, 16, 14);
            fgrBanHang.Size = new Size(447, 215);
            fgrBanHang.TabIndex = 1;
            fgrBanHang.Title = "Phân tích bán hàng";
            fgrBanHang.TitleColor = Color.FromArgb(30, 41, 59);
            fgrBanHang.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // cboSalesChannelID
            //
            cboSalesChannelID.aaCodeWidth = 130;
            cboSalesChannelID.aaLabel = "Kênh bán hàng";
            cboSalesChannelID.aaLabelWidth = 200;
            cboSalesChannelID.aaParaNameFilter = null;
            cboSalesChannelID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboSalesChannelID.BackColor = Color.White;
            cboSalesChannelID.FetchOnCascade = true;
            cboSalesChannelID.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboSalesChannelID.Label = "Kênh bán hàng";
            cboSalesChannelID.LabelHorizontal = true;
            cboSalesChannelID.Location = new Point(16, 39);
            cboSalesChannelID.Name = "cboSalesChannelID";
            cboSalesChannelID.Size = new Size(199, 49);
            cboSalesChannelID.TabIndex = 22;
            //
            // cboSalesSegmentID
            //
            cboSalesSegmentID.aaCodeWidth = 130;
            cboSalesSegmentID.aaLabel = "Phân khúc bán hàng";
            cboSalesSegmentID.aaLabelWidth = 200;
            cboSalesSegmentID.aaParaNameFilter = null;
            cboSalesSegmentID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboSalesSegmentID.BackColor = Color.White;
            cboSalesSegmentID.FetchOnCascade = true;
            cboSalesSegmentID.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboSalesSegmentID.Label = "Phân khúc bán hàng";
            cboSalesSegmentID.LabelHorizontal = true;
            cboSalesSegmentID.Location = new Point(231, 39);
            cboSalesSegmentID.Name = "cboSalesSegmentID";
            cboSalesSegmentID.Size = new Size(199, 49);
            cboSalesSegmentID.TabIndex = 23;
            //
            // cboSalesOriginID
            //
            cboSalesOriginID.aaCodeWidth = 130;
            cboSalesOriginID.aaLabel = "Nguồn bán hàng";
            cboSalesOriginID.aaLabelWidth = 200;
            cboSalesOriginID.aaParaNameFilter = null;
            cboSalesOriginID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboSalesOriginID.BackColor = Color.White;
            cboSalesOriginID.FetchOnCascade = true;
            cboSalesOriginID.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboSalesOriginID.Label = "Nguồn bán hàng";
            cboSalesOriginID.LabelHorizontal = true;
            cboSalesOriginID.Location = new Point(16, 94);
            cboSalesOriginID.Name = "cboSalesOriginID";
            cboSalesOriginID.Size = new Size(199, 49);
            cboSalesOriginID.TabIndex = 24;
            //
            // txtChiTieuDoanhSo
            //
            txtChiTieuDoanhSo.aaForeColor = SystemColors.WindowText;
            txtChiTieuDoanhSo.aaLabelWidth = 160;
            txtChiTieuDoanhSo.aaTextAlign = HorizontalAlignment.Right;
            txtChiTieuDoanhSo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtChiTieuDoanhSo.BackColor = Color.White;
            txtChiTieuDoanhSo.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtChiTieuDoanhSo.ForeColor = Color.Black;
            txtChiTieuDoanhSo.FormatType = AdaTxtFormat.Money;
            txtChiTieuDoanhSo.Label = "Chỉ tiêu doanh số";
            txtChiTieuDoanhSo.LabelHorizontal = true;
            txtChiTieuDoanhSo.Location = new Point(231, 94);
            txtChiTieuDoanhSo.Name = "txtChiTieuDoanhSo";
            txtChiTieuDoanhSo.Size = new Size(199, 50);
            txtChiTieuDoanhSo.TabIndex = 25;
            //
            // cboSalespersonID
            //
            cboSalespersonID.aaCodeWidth = 130;
            cboSalespersonID.aaLabel = "Nhân viên kinh doanh";
            cboSalespersonID.aaLabelWidth = 200;
            cboSalespersonID.aaParaNameFilter = null;
            cboSalespersonID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboSalespersonID.BackColor = Color.White;
            cboSalespersonID.FetchOnCascade = true;
            cboSalespersonID.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboSalespersonID.Label = "Nhân viên kinh doanh";
            cboSalespersonID.LabelHorizontal = true;
            cboSalespersonID.Location = new Point(16, 150);
            cboSalespersonID.Name = "cboSalespersonID";
            cboSalespersonID.Size = new Size(199, 49);
            cboSalespersonID.TabIndex = 26;
            cboSalespersonID.aaItemChanged += new EventHandler(cboSalespersonID_aaItemChanged);
            //
            // cboSalesSupervisorID
            //
            cboSalesSupervisorID.aaCodeWidth = 130;
            cboSalesSupervisorID.aaLabel = "Giám sát bán hàng";
            cboSalesSupervisorID.aaLabelWidth = 200;
            cboSalesSupervisorID.aaParaNameFilter = null;
            cboSalesSupervisorID.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboSalesSupervisorID.BackColor = Color.White;
            cboSalesSupervisorID.FetchOnCascade = true;
            cboSalesSupervisorID.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cboSalesSupervisorID.Label = "Giám sát bán hàng";
            cboSalesSupervisorID.LabelHorizontal = true;
            cboSalesSupervisorID.Location = new Point(231, 150);
            cboSalesSupervisorID.Name = "cboSalesSupervisorID";
            cboSalesSupervisorID.Size = new Size(199, 49);
            cboSalesSupervisorID.TabIndex = 27;
            //
            // fgrBoSung
            //
            fgrBoSung.BackColor = Color.Transparent;
            fgrBoSung.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrBoSung.CardColor = Color.White;
            fgrBoSung.Controls.Add(txtField2);
            fgrBoSung.Controls.Add(txtField3);
            fgrBoSung.Controls.Add(txtField4);
            fgrBoSung.DividerColor = Color.FromArgb(238, 241, 245);
            fgrBoSung.Location = new Point(0, 513);
            fgrBoSung.MinColumnWidth = 150;
            fgrBoSung.Name = "fgrBoSung";
            fgrBoSung.Padding = new Padding(16, 12, 16, 14);
            fgrBoSung.Size = new Size(447, 159);
            fgrBoSung.TabIndex = 2;
            fgrBoSung.Title = "Thông tin bổ sung";
            fgrBoSung.TitleColor = Color.FromArgb(30, 41, 59);
            fgrBoSung.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // txtField2
            //
            txtField2.aaForeColor = SystemColors.WindowText;
            txtField2.aaMultiline = false;
            txtField2.aaTextAlign = HorizontalAlignment.Left;
            txtField2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField2.BackColor = Color.White;
            txtField2.CharacterCasing = CharacterCasing.Normal;
            txtField2.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField2.ForeColor = Color.Black;
            txtField2.Label = "Thông tin bổ sung 1";
            txtField2.LabelHorizontal = true;
            txtField2.Location = new Point(16, 39);
            txtField2.Margin = new Padding(3, 0, 0, 0);
            txtField2.MaxLength = 0;
            txtField2.Name = "txtField2";
            txtField2.Padding = new Padding(5, 0, 0, 0);
            txtField2.PasswordChar = '\0';
            txtField2.Size = new Size(199, 50);
            txtField2.TabIndex = 28;
            //
            // txtField3
            //
            txtField3.aaForeColor = SystemColors.WindowText;
            txtField3.aaMultiline = false;
            txtField3.aaTextAlign = HorizontalAlignment.Left;
            txtField3.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField3.BackColor = Color.White;
            txtField3.CharacterCasing = CharacterCasing.Normal;
            txtField3.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField3.ForeColor = Color.Black;
            txtField3.Label = "Thông tin bổ sung 2";
            txtField3.LabelHorizontal = true;
            txtField3.Location = new Point(231, 39);
            txtField3.Margin = new Padding(3, 0, 0, 0);
            txtField3.MaxLength = 0;
            txtField3.Name = "txtField3";
            txtField3.Padding = new Padding(5, 0, 0, 0);
            txtField3.PasswordChar = '\0';
            txtField3.Size = new Size(199, 50);
            txtField3.TabIndex = 29;
            //
            // txtField4
            //
            txtField4.aaForeColor = SystemColors.WindowText;
            txtField4.aaMultiline = false;
            txtField4.aaTextAlign = HorizontalAlignment.Left;
            txtField4.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtField4.BackColor = Color.White;
            txtField4.CharacterCasing = CharacterCasing.Normal;
            fgrBoSung.SetColumnSpan(txtField4, 2);
            txtField4.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtField4.ForeColor = Color.Black;
            txtField4.Label = "Thông tin bổ sung 3";
            txtField4.LabelHorizontal = true;
            txtField4.Location = new Point(16, 95);
            txtField4.Margin = new Padding(3, 0, 0, 0);
            txtField4.MaxLength = 0;
            txtField4.Name = "txtField4";
            txtField4.Padding = new Padding(5, 0, 0, 0);
            txtField4.PasswordChar = '\0';
            txtField4.Size = new Size(414, 50);
            txtField4.TabIndex = 30;
            //
            // layBen
            //
            layBen.AutoScroll = true;
            layBen.BackColor = Color.FromArgb(244, 246, 249);
            layBen.Controls.Add(stkBen);
            layBen.Dock = DockStyle.Right;
            layBen.Location = new Point(907, 0);
            layBen.Name = "layBen";
            layBen.Padding = new Padding(2, 6, 6, 6);
            layBen.Size = new Size(300, 768);
            layBen.TabIndex = 1;
            //
            // stkBen
            //
            stkBen.Controls.Add(fgrAnh);
            stkBen.Controls.Add(fgrThietLap);
            stkBen.Controls.Add(fgrLoaiDoiTuong);
            stkBen.Controls.Add(fgrTaoBoi);
            stkBen.Gap = 4;
            stkBen.Location = new Point(2, 6);
            stkBen.Name = "stkBen";
            stkBen.Size = new Size(275, 640);
            stkBen.TabIndex = 0;
            //
            // fgrAnh
            //
            fgrAnh.BackColor = Color.Transparent;
            fgrAnh.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrAnh.CardColor = Color.White;
            fgrAnh.Columns = 1;
            fgrAnh.Controls.Add(picImagePath);
            fgrAnh.Controls.Add(btnChonAnh);
            fgrAnh.DividerColor = Color.FromArgb(238, 241, 245);
            fgrAnh.Location = new Point(0, 0);
            fgrAnh.Name = "fgrAnh";
            fgrAnh.Padding = new Padding(14);
            fgrAnh.RowGap = 4;
            fgrAnh.Size = new Size(275, 212);
            fgrAnh.TabIndex = 0;
            fgrAnh.TitleColor = Color.FromArgb(30, 41, 59);
            fgrAnh.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // picImagePath
            //
            picImagePath.BackColor = Color.FromArgb(247, 249, 251);
            picImagePath.Cursor = Cursors.Hand;
            picImagePath.Image = global::EvteRo.Properties.Resources.NoImages;
            picImagePath.Location = new Point(14, 14);
            picImagePath.Name = "picImagePath";
            picImagePath.Size = new Size(247, 150);
            picImagePath.SizeMode = PictureBoxSizeMode.Zoom;
            picImagePath.TabIndex = 0;
            picImagePath.TabStop = false;
            picImagePath.Tag = "ImagePath";
            picImagePath.Click += new EventHandler(picImagePath_Click);
            //
            // btnChonAnh
            //
            btnChonAnh.BackColor = Color.White;
            btnChonAnh.BorderColor = Color.White;
            btnChonAnh.BorderRadius = 6;
            btnChonAnh.BorderSize = 0;
            btnChonAnh.FlatAppearance.BorderColor = Color.White;
            btnChonAnh.FlatAppearance.BorderSize = 0;
            btnChonAnh.FlatAppearance.MouseDownBackColor = Color.FromArgb(243, 243, 244);
            btnChonAnh.FlatAppearance.MouseOverBackColor = Color.FromArgb(243, 243, 244);
            btnChonAnh.FlatStyle = FlatStyle.Flat;
            btnChonAnh.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnChonAnh.ForeColor = Color.FromArgb(27, 33, 41);
            btnChonAnh.IconChar = IconChar.Image;
            btnChonAnh.IconFont = IconFont.Auto;
            btnChonAnh.IconSize = 16;
            btnChonAnh.Kind = ButtonKind.Default;
            btnChonAnh.Location = new Point(14, 168);
            btnChonAnh.Name = "btnChonAnh";
            btnChonAnh.Padding = new Padding(10, 0, 10, 0);
            btnChonAnh.Size = new Size(247, 30);
            btnChonAnh.TabIndex = 1;
            btnChonAnh.Text = "Chọn ảnh…";
            btnChonAnh.TextImageRelation = TextImageRelation.ImageBeforeText;
            btnChonAnh.UseVisualStyleBackColor = false;
            btnChonAnh.Variant = ButtonVariant.Ghost;
            btnChonAnh.Click += new EventHandler(picImagePath_Click);
            //
            // fgrThietLap
            //
            fgrThietLap.BackColor = Color.Transparent;
            fgrThietLap.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrThietLap.CardColor = Color.White;
            fgrThietLap.Columns = 1;
            fgrThietLap.Controls.Add(chkSuDung);
            fgrThietLap.Controls.Add(TogIsTaiXe);
            fgrThietLap.DividerColor = Color.FromArgb(238, 241, 245);
            fgrThietLap.Location = new Point(0, 216);
            fgrThietLap.Name = "fgrThietLap";
            fgrThietLap.Padding = new Padding(16, 12, 16, 14);
            fgrThietLap.RowGap = 0;
            fgrThietLap.Size = new Size(275, 117);
            fgrThietLap.TabIndex = 1;
            fgrThietLap.Title = "Thiết lập";
            fgrThietLap.TitleColor = Color.FromArgb(30, 41, 59);
            fgrThietLap.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // chkSuDung
            //
            chkSuDung.BackColor = Color.White;
            chkSuDung.Checked = true;
            chkSuDung.CheckState = CheckState.Checked;
            chkSuDung.Cursor = Cursors.Hand;
            chkSuDung.Font = new Font("Segoe UI", 10F);
            chkSuDung.Location = new Point(16, 39);
            chkSuDung.Name = "chkSuDung";
            chkSuDung.OffBackColor = Color.Gray;
            chkSuDung.OffToggleColor = Color.Gainsboro;
            chkSuDung.OnBackColor = Color.MediumSeaGreen;
            chkSuDung.OnToggleColor = Color.WhiteSmoke;
            chkSuDung.Size = new Size(243, 32);
            chkSuDung.TabIndex = 0;
            chkSuDung.Text = "Có sử dụng";
            chkSuDung.UseVisualStyleBackColor = false;
            //
            // TogIsTaiXe
            //
            TogIsTaiXe.BackColor = Color.White;
            TogIsTaiXe.Cursor = Cursors.Hand;
            TogIsTaiXe.Font = new Font("Segoe UI", 10F);
            TogIsTaiXe.Location = new Point(16, 71);
            TogIsTaiXe.Name = "TogIsTaiXe";
            TogIsTaiXe.OffBackColor = Color.Gray;
            TogIsTaiXe.OffToggleColor = Color.Gainsboro;
            TogIsTaiXe.OnBackColor = Color.MediumSeaGreen;
            TogIsTaiXe.OnToggleColor = Color.WhiteSmoke;
            TogIsTaiXe.Size = new Size(243, 32);
            TogIsTaiXe.TabIndex = 1;
            TogIsTaiXe.Text = "Là tài xế";
            TogIsTaiXe.UseVisualStyleBackColor = false;
            //
            // fgrLoaiDoiTuong
            //
            fgrLoaiDoiTuong.BackColor = Color.Transparent;
            fgrLoaiDoiTuong.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrLoaiDoiTuong.CardColor = Color.White;
            fgrLoaiDoiTuong.Columns = 1;
            fgrLoaiDoiTuong.Controls.Add(chkIsKH);
            fgrLoaiDoiTuong.Controls.Add(chkIsNCC);
            fgrLoaiDoiTuong.Controls.Add(chkIsNV);
            fgrLoaiDoiTuong.Controls.Add(chkIsNH);
            fgrLoaiDoiTuong.DividerColor = Color.FromArgb(238, 241, 245);
            fgrLoaiDoiTuong.Location = new Point(0, 337);
            fgrLoaiDoiTuong.Name = "fgrLoaiDoiTuong";
            fgrLoaiDoiTuong.Padding = new Padding(16, 12, 16, 14);
            fgrLoaiDoiTuong.RowGap = 0;
            fgrLoaiDoiTuong.Size = new Size(275, 165);
            fgrLoaiDoiTuong.TabIndex = 2;
            fgrLoaiDoiTuong.Title = "Loại đối tượng";
            fgrLoaiDoiTuong.TitleColor = Color.FromArgb(30, 41, 59);
            fgrLoaiDoiTuong.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // chkIsKH
            //
            chkIsKH.aaLabel = "Khách hàng";
            chkIsKH.BackColor = Color.White;
            chkIsKH.Checked = true;
            chkIsKH.CheckState = CheckState.Checked;
            chkIsKH.Font = new Font("Segoe UI", 10F);
            chkIsKH.Label = "Khách hàng";
            chkIsKH.Location = new Point(16, 39);
            chkIsKH.Margin = new Padding(4);
            chkIsKH.Name = "chkIsKH";
            chkIsKH.Size = new Size(243, 28);
            chkIsKH.TabIndex = 0;
            chkIsKH.Text = "Khách hàng";
            chkIsKH.UseCustomBackColor = true;
            chkIsKH.UseCustomForeColor = true;
            chkIsKH.UseSelectable = true;
            chkIsKH.UseStyleColors = true;
            chkIsKH.UseVisualStyleBackColor = false;
            //
            // chkIsNCC
            //
            chkIsNCC.aaLabel = "Nhà cung cấp";
            chkIsNCC.BackColor = Color.White;
            chkIsNCC.Font = new Font("Segoe UI", 10F);
            chkIsNCC.Label = "Nhà cung cấp";
            chkIsNCC.Location = new Point(16, 67);
            chkIsNCC.Margin = new Padding(4);
            chkIsNCC.Name = "chkIsNCC";
            chkIsNCC.Size = new Size(243, 28);
            chkIsNCC.TabIndex = 1;
            chkIsNCC.Text = "Nhà cung cấp";
            chkIsNCC.UseCustomBackColor = true;
            chkIsNCC.UseCustomForeColor = true;
            chkIsNCC.UseSelectable = true;
            chkIsNCC.UseStyleColors = true;
            chkIsNCC.UseVisualStyleBackColor = false;
            //
            // chkIsNV
            //
            chkIsNV.aaLabel = "Nhân viên nội bộ";
            chkIsNV.BackColor = Color.White;
            chkIsNV.Font = new Font("Segoe UI", 10F);
            chkIsNV.Label = "Nhân viên nội bộ";
            chkIsNV.Location = new Point(16, 95);
            chkIsNV.Margin = new Padding(4);
            chkIsNV.Name = "chkIsNV";
            chkIsNV.Size = new Size(243, 28);
            chkIsNV.TabIndex = 2;
            chkIsNV.Text = "Nhân viên nội bộ";
            chkIsNV.UseCustomBackColor = true;
            chkIsNV.UseCustomForeColor = true;
            chkIsNV.UseSelectable = true;
            chkIsNV.UseStyleColors = true;
            chkIsNV.UseVisualStyleBackColor = false;
            //
            // chkIsNH
            //
            chkIsNH.aaLabel = "Là ngân hàng";
            chkIsNH.BackColor = Color.White;
            chkIsNH.Font = new Font("Segoe UI", 10F);
            chkIsNH.Label = "Là ngân hàng";
            chkIsNH.Location = new Point(16, 123);
            chkIsNH.Margin = new Padding(4);
            chkIsNH.Name = "chkIsNH";
            chkIsNH.Size = new Size(243, 28);
            chkIsNH.TabIndex = 3;
            chkIsNH.Text = "Là ngân hàng";
            chkIsNH.UseCustomBackColor = true;
            chkIsNH.UseCustomForeColor = true;
            chkIsNH.UseSelectable = true;
            chkIsNH.UseStyleColors = true;
            chkIsNH.UseVisualStyleBackColor = false;
            //
            // fgrTaoBoi
            //
            fgrTaoBoi.BackColor = Color.Transparent;
            fgrTaoBoi.CardBorderColor = Color.FromArgb(226, 232, 240);
            fgrTaoBoi.CardColor = Color.White;
            fgrTaoBoi.Columns = 1;
            fgrTaoBoi.Controls.Add(lblNguoiTaoText);
            fgrTaoBoi.Controls.Add(lblNgayTaoText);
            fgrTaoBoi.Controls.Add(txtNguoiTao);
            fgrTaoBoi.Controls.Add(dtpNgayTao);
            fgrTaoBoi.DividerColor = Color.FromArgb(238, 241, 245);
            fgrTaoBoi.Location = new Point(0, 506);
            fgrTaoBoi.Name = "fgrTaoBoi";
            fgrTaoBoi.Padding = new Padding(4, 0, 4, 0);
            fgrTaoBoi.RowGap = 2;
            fgrTaoBoi.ShowCard = false;
            fgrTaoBoi.Size = new Size(275, 95);
            fgrTaoBoi.TabIndex = 3;
            fgrTaoBoi.TitleColor = Color.FromArgb(30, 41, 59);
            fgrTaoBoi.TitleFont = new Font("Segoe UI Semibold", 10.5F, FontStyle.Bold);
            //
            // lblNguoiTaoText
            //
            lblNguoiTaoText.Font = new Font("Segoe UI", 9F);
            lblNguoiTaoText.ForeColor = Color.FromArgb(91, 101, 115);
            lblNguoiTaoText.Location = new Point(4, 0);
            lblNguoiTaoText.Name = "lblNguoiTaoText";
            lblNguoiTaoText.Size = new Size(267, 18);
            lblNguoiTaoText.TabIndex = 0;
            lblNguoiTaoText.Text = "Người tạo:";
            //
            // lblNgayTaoText
            //
            lblNgayTaoText.Font = new Font("Segoe UI", 9F);
            lblNgayTaoText.ForeColor = Color.FromArgb(91, 101, 115);
            lblNgayTaoText.Location = new Point(4, 20);
            lblNgayTaoText.Name = "lblNgayTaoText";
            lblNgayTaoText.Size = new Size(267, 18);
            lblNgayTaoText.TabIndex = 1;
            lblNgayTaoText.Text = "Ngày tạo:";
            //
            // txtNguoiTao
            //
            txtNguoiTao.aaForeColor = SystemColors.WindowText;
            txtNguoiTao.aaMultiline = false;
            txtNguoiTao.aaTextAlign = HorizontalAlignment.Left;
            txtNguoiTao.AllowEdit = false;
            txtNguoiTao.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNguoiTao.BackColor = Color.White;
            txtNguoiTao.CharacterCasing = CharacterCasing.Normal;
            txtNguoiTao.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtNguoiTao.Label = "Người tạo";
            txtNguoiTao.Location = new Point(4, 40);
            txtNguoiTao.Margin = new Padding(3, 0, 0, 0);
            txtNguoiTao.MaxLength = 0;
            txtNguoiTao.Name = "txtNguoiTao";
            txtNguoiTao.Padding = new Padding(5, 0, 0, 0);
            txtNguoiTao.PasswordChar = '\0';
            txtNguoiTao.Size = new Size(267, 26);
            txtNguoiTao.TabIndex = 2;
            txtNguoiTao.Visible = false;
            //
            // dtpNgayTao
            //
            dtpNgayTao.AllowEdit = false;
            dtpNgayTao.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            dtpNgayTao.BackColor = Color.White;
            dtpNgayTao.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dtpNgayTao.Label = "Ngày tạo";
            dtpNgayTao.Location = new Point(4, 68);
            dtpNgayTao.Margin = new Padding(4);
            dtpNgayTao.Name = "dtpNgayTao";
            dtpNgayTao.Size = new Size(267, 27);
            dtpNgayTao.SkipInitValue = false;
            dtpNgayTao.TabIndex = 3;
            dtpNgayTao.UseCustomBackColor = false;
            dtpNgayTao.Visible = false;
            //
            // S00F_KhachHang
            //
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(1215, 860);
            Controls.Add(lblMaTen);
            Controls.Add(lblTrangThai);
            Controls.Add(pnlTrang);
            Name = "S00F_KhachHang";
            Text = "Khách Hàng/NCC";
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
            layNoiDung.ResumeLayout(false);
            stkTrang.ResumeLayout(false);
            stkCot1.ResumeLayout(false);
            fgrChung.ResumeLayout(false);
            rowMaSoThue.ResumeLayout(false);
            fgrLienHe.ResumeLayout(false);
            fgrCaNhan.ResumeLayout(false);
            stkCot2.ResumeLayout(false);
            fgrCongNo.ResumeLayout(false);
            fgrBanHang.ResumeLayout(false);
            fgrBoSung.ResumeLayout(false);
            layBen.ResumeLayout(false);
            stkBen.ResumeLayout(false);
            fgrAnh.ResumeLayout(false);
            ((ISupportInitialize)picImagePath).EndInit();
            fgrThietLap.ResumeLayout(false);
            fgrLoaiDoiTuong.ResumeLayout(false);
            fgrTaoBoi.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

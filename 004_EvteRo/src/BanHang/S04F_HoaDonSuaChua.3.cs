/*
 * Edits one invoice of type HDSC. The form binds its header fields through the Field attributes
 * and fills item rows from barcode scans, the multi-item picker, promotion programs or a chosen
 * source order, and TinhTongTien recomputes the footer totals after each of these changes. Saving
 * runs BeforeSave's checks, then Save writes S04T_HOADONBAN_INFO and S04T_HOADONBAN_ITEM, then
 * AfterSave posts the document with a flag chosen from the status combo's GhiSo column. PreEdit
 * blocks editing once a receipt or a return exists and copies the rows into dtItemOld for the
 * lot/date checks, and AfterEdit loads the amount already paid into TienDaTra, which BeforeSave
 * compares against the total. The plate number drives three lookups: repair history, warranty
 * status, and the last customer and vehicle details for that plate.
 */
namespace EvteRo.BanHang
{
    using TalriRo;
    using TalriRo.Dynamics;
    using WelteRex;
    using PrineVo;
    using PrineVo.BankQr;
    using PrineVo.Controls;
    using PrineVo.Core.DataFuncs;
    using PrineVo.FormExtensions;
    using PrineVo.Forms;
    using PrineVo.Menus;
    using PrineVo.Reports;
    using static PrineVo.Views;
    using EvteRo.LotDate;
    using EvteRo.Lookup.Handlers;
    using EvteRo.Pos_BanHang;
    using EvteRo.Pos_Common;
    using EvteRo.Pos_KhuyenMai;
    using EvteRo.Pos_Kho;
    using EvteRo.Pos_ThuChi;
    using C1.Win.C1FlexGrid;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;

    /// <summary>
    /// Sửa chữa
    /// </summary>
    [MenuForm("lblS203_HoaDonBan")]
    public class S04F_HoaDonSuaChua : SydaraFormChungTu
    {
        /// <summary>
        /// Copy of the item table taken in PreEdit just before editing starts. Both lot/date
        /// validations pass it to ValidateTaoDonHang so current rows can be compared with the rows
        /// as they were. It stays null on a form that has not gone through PreEdit, such as a new
        /// invoice.
        /// </summary>
        private DataTable dtItemOld;
        /// <summary>
        /// Footer figure equal to txtNoCu plus txtTongTien. The aaTextChanged handlers of those two
        /// boxes keep it current, and BeforeSave passes it to the credit-limit check.
        /// </summary>
        private SydaraNumber txtTongTienPhaiTra;
        private SydaraNumber txtTongTien;
        /// <summary>
        /// Deposit amount. PopulateDtInfo subtracts it in the printed figures, it is hidden when
        /// HDSiHideTienCoc is set, and AfterEdit locks it once payments exist.
        /// </summary>
        private SydaraNumber txtTienKhachDua;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtNoCu;
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        /// <summary>
        /// Total discount shown in the footer: the sum of the rows' TienCK and TienCK2 columns as
        /// computed in TinhTongTien.
        /// </summary>
        private SydaraNumber txtTienCK;
        /// <summary>
        /// Set only by the promotion handler. It is checked when the program gives a discount
        /// amount and unchecked when it gives a percentage.
        /// </summary>
        private AdaCheckBox chkSTTien;
        private ContextMenuStrip ctmTheVipActions;
        private ToolStripMenuItem tlsCTKM;
        private ToolStripMenuItem tlsTheVip;
        private BarcodeTextBox cboBarcode;
        private GroupBox grpBarcode;
        /// <summary>
        /// Quantity applied to the next scanned or picked item. The scan path resets it to 1 after
        /// use, and a value of 0 or below is treated as 1 when a row is added.
        /// </summary>
        private SydaraNumber txtSoLuong;
        private StatusLabel lblTonKho;
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth.W2)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("TenKH", Label = "Tên KH", Width = FieldWidth.W2)]
        public TextEditor txtTenKH { get; set; }
        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.W2)]
        public TextEditor txtDiaChi { get; set; }
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.W1)]
        public TextEditor txtDienThoai { get; set; }
        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaBG { get; set; }
        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Label = "NV dịch", Width = FieldWidth.W1)]
        public SydaraComboBox cboNVGiaoHang { get; set; }
        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV KD", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaNVKD { get; set; }
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaKho { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.W2)]
        public TextEditor txtGhiChu { get; set; }


        // right
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.W2)]
        public TextEditor txtID2 { get; set; }
        /// <summary>
        /// dtpNgayLap and dtpGioLap both name the NgayLap column. The first supplies the date and
        /// the second the time of day, and their Validated handlers merge the two into one value.
        /// </summary>
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.W2)]
        public DateEditor dtpNgayLap { get; set; }
        [FieldTRight("NgayLap", Label = "Giờ lập", Width = FieldWidth.W2)]
        public DateEditor dtpGioLap { get; set; }
        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.W1)]
        public SydaraNumber txtCK { get; set; }

        /// <summary>
        /// Invoice-level discount amount. Setupform sets its label width to 0 so it sits beside
        /// txtCK. ApTheoTyLeCKMaster decides which of the two, percent or amount, the user may
        /// edit.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.W1)]
        public SydaraNumber txtTienCKMaster { get; set; }

        /// <summary>
        /// Its SelectedName is parsed as a numeric rate for new rows (0 when not numeric), while
        /// the multi-item picker receives its aaValueName.
        /// </summary>
        [FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth.W1)]

        public SydaraComboBox cboThueSuat { get; set; }

        [FieldTRight("TienThue", Label = "", Width = FieldWidth.W1, Editable = false)]

        public SydaraNumber txtTienThue { get; set; }

        /// <summary>
        /// The selected row's GhiSo column decides whether saving posts the invoice normally,
        /// whether the receipt button is shown, and whether the status may be changed after a
        /// payment.
        /// </summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.W2)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        /// <summary>
        /// Plate number used as the key for the warranty, history and last-info lookups. Spaces are
        /// stripped on leave and again before each query, so stored and typed plates compare
        /// without spaces.
        /// </summary>
        [FieldBLeft("MaXe", Label = "Biển số xe", Width = FieldWidth.W2)]
        public TextEditor txtMaXe { get; set; }
        [FieldBLeft("SoHoaDon", Label = "Số H.Đơn", Width = FieldWidth.W2)]
        public TextEditor txtSoHoaDon { get; set; }
        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth.W2)]
        public TextEditor txtSoSeri { get; set; }
        [FieldBLeft("NgayHoaDon", Label = "Ngày HĐ", Width = FieldWidth.W2)]
        public DateEditor dtpNgayHoaDon { get; set; }
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.W2)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.W2)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.W2)]
        public TextEditor txtField3 { get; set; }
        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.W2)]
        public TextEditor txtField4 { get; set; }
        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.W2)]
        public TextEditor txtField5 { get; set; }

        [FieldBLeft("MaHopDong", Label = "Tên đơn hàng", Width = FieldWidth.W2)]
        public TextEditor txtMaHopDong { get; set; }
        [FieldBLeft("DcGiaoHang", Label = "Địa chỉ giao hàng", Width = FieldWidth.W2)]
        public TextEditor txtDcGiaoHang { get; set; }

        [FieldBRight("NgayTT", Label = "Ngày thanh toán", Width = FieldWidth.W2)]
        public DateEditor dtpNgayTT { get; set; }

        [FieldBRightReadOnly("ID1Ref", Label = "Mã đơn hàng", Width = FieldWidth.W2)]
        public TextEditor txtID1Ref { get; set; }
        [FieldBRightReadOnly("ID2Ref", Label = "Số đơn hàng", Width = FieldWidth.W2)]
        public TextEditor txtID2Ref { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.W2)]
        public SydaraComboBox cboMaTien { get; set; }
        [FieldBRight("SalesSupervisorID", typeof(LookupNhanVien), Label = "Giám sát BH", Width = FieldWidth.W2)]
        public SydaraComboBox cboSalesSupervisorID { get; set; }
        [FieldBRight("SalesChannelID", Label = "Kênh BH", Width = FieldWidth.W2)]
        public SydaraComboBox cboSalesChannelID { get; set; }
        [FieldBRight("SalesOriginID", Label = "Nguồn BH", Width = FieldWidth.W2)]
        public SydaraComboBox cboSalesOriginID { get; set; }
        [FieldBRight("SalesSegmentID", Label = "Phân khúc BH", Width = FieldWidth.W2)]
        public SydaraComboBox cboSalesSegmentID { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.W2)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.W2)]
        public TextEditor txtLoaiCT { get; set; }
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.W2)]
        public TextEditor txtMaCNBP { get; set; }

        /// <summary>
        /// Shown but never editable here, because DoSetEnableControl disables it in every mode.
        /// </summary>
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.W2)]
        public AdaCheckBox chkKhoaSo { get; set; }
        /// <summary>
        /// Chooses which extra field panels the form shows. The top panels are not in this list.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.Bottom,
                FieldCategory.BottomLeft,
                FieldCategory.BottomRight,
                FieldCategory.MoreInfo
            };
        }

        /// <summary>
        /// Amount already paid against this invoice. It is loaded in AfterEdit and stays 0 on new
        /// forms, so the paid-amount rules in BeforeSave only apply when editing an invoice that
        /// already has payments.
        /// </summary>
        double TienDaTra = 0;

        /// <summary>
        /// Stock display helper. Setupform connects it to lblTonKho, g and the warehouse combo.
        /// </summary>
        TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Opens a blank invoice: empty ID1 and not a copy.
        /// </summary>
        public S04F_HoaDonSuaChua() : this("", false) { }

        /// <summary>
        /// InitializeComponent must run first so the controls exist before the entity is created.
        /// The entity is built from the given ID1, and the copy flag is passed along to it.
        /// </summary>
        public S04F_HoaDonSuaChua(string ID1, bool copy)
        {
            InitializeComponent();

            entity = new HoaDonSuaChuaEntity(ID1, copy);
        }
        /// <summary>
        /// Registers the lookup sources for the header combos and for g's columns, attaches the
        /// header change handlers, and prepares the barcode scanner. Handlers are attached here and
        /// not in the designer code, so none of them fire while InitializeComponent builds the
        /// controls.
        /// </summary>
        protected override void Setupform()
        {
            tonKhoNow.Setup(lblTonKho, g, cboMaKho);
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboNVGiaoHang);

            LookupSalesChannel.ComboMaster(cboSalesChannelID, false);

            LookupSalesSegment.ComboMaster(cboSalesSegmentID);

            cboSalesOriginID.LookupKey = typeof(LookupSalesOrigin);
            LookupNhanVien.ComboMaster_MaNV(cboSalesSupervisorID);

            cboMaKH.aaItemChanged += new EventHandler(cboMaKH_aaItemChanged);

            dtpNgayLap.Validated += new EventHandler(dtpNgayLap_Validated);

            dtpGioLap.Validated += new EventHandler(dtpGioLap_Validated);

            cboThueSuat.aaItemChanged += new EventHandler(cboThueSuat_aaItemChanged);
            txtCK.Validated += new EventHandler(txtCK_Validated);
            txtTienCKMaster.Validated += new EventHandler(TxtTienCKMaster_Validated);
            cboTrangThaiCT.aaItemChanged += new EventHandler(cboTrangThaiCT_aaItemChanged);
            cboMaKho.aaItemChanged += new EventHandler(cboMaKho_aaItemChanged);
            txtGhiChu.KeyDown += new KeyEventHandler(txtGhiChu_aaKeyDown);
            cboSalesOriginID.aaItemChanged += new EventHandler(cboSalesOriginID_aaItemChanged);
            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;
            // Picking a product in the MaBienThe column runs sfBarcode_aaItemSelected, the same
            // binding code the scanner uses, except that the scanner first appends a new row.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan",
               null, sfBarcode_aaItemSelected, null);

            LookupKho.ComboGrid_MaKho(g);
            LookupViTriKhoTon.ComboGrid_ViTriKhoTon(g);

            LotDateLookup.ComboGrid_LotDate(g, "SoLot");

            LookupGridDauXe.ComboGrid_DauXe(g);

            LookupMoHinhGia.ComboGrid_MoHinhGia(g);

            LookupCongThuc.ComboGrid_CongThuc(g);

            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);

            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            // The price-history lookup for GiaBan receives the customer combo as its @MaKH
            // parameter, so the prices listed are filtered by the customer chosen on the form.
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan",
                cbo => cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH), null, null);

            g.RegisterComboEditor("CK", "LookupLichSuCk",
                null, null, null);
            // The scan quantity starts at 1 so a single scan adds one unit.
            txtSoLuong.NumValue = 1;
            grpBarcode.Visible = true;
            // barcode
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaBan);
            // Scanner results go through cbBarcode_aaItemSelected, which adds a row at the end
            // before binding the product into it.
            cboBarcode.OnSelectedItem = new Action<DataRow>(cbBarcode_aaItemSelected);
            cboTrangThaiCT.UseStatus = true;
            cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiCT);
            // Sets the receipt button's visibility for a form that opens in view mode.
            visibletaothu();
        }
        /// <summary>
        /// Builds the toolbar from the base buttons plus this form's own. The lot/date check, the
        /// multi-item picker and the promotion menu appear only when their settings are on. The
        /// receipt, history, last-info and warranty buttons are always added.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> result = base.GetToolbarButtons();

            if (PosThietLap.IsCanhBao)
            {
                result.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click, null));
            }

            // The receipt button only opens ctmMenuBottom. Its visibility is switched by NewMode,
            // AfterSave, visibletaothu and cboTrangThaiCT_aaItemChanged.
            result.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click, btn => btn.ContextMenuStrip = ctmMenuBottom));

            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
            {
                result.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn mã hàng", btnChonMaHang_Click, null));
            }

            if (PosThietLap.QuanLyTheVip || PosThietLap.QuanLyCTKM)
                result.Add(ButtonEvent.WithClick("btnKMai", "C.Trình K.Mãi", btnKMai_Click, null));

            result.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử sửa chữa", btnTransaction_Click, null));
            result.Add(ButtonEvent.WithClick("btnGetInfoLaster", "Lấy thông tin theo biển số", btnGetInfoLaster_Click, null));
            result.Add(ButtonEvent.WithClick("btnCheckBaoHanh", "Kiểm tra thông tin bảo hành", btnCheckBaoHanh_Click, null));
            return result;
        }

        /// <summary>
        /// Lists warranty status for every item sold on non-cancelled HDSC invoices with this
        /// plate, newest first, keeping only lines whose warranty days are above 0. The days come
        /// from the line's Num5, falling back to the product's SoNgayBH. The expiry date comes from
        /// the line's HanDung, falling back to NgayLap plus those days. ConBaoHanh is 'False' once
        /// the current date passes the expiry. For example, with Num5 and HanDung empty and
        /// SoNgayBH 90, the expiry is NgayLap plus 90 days. Errors are logged, not shown.
        /// </summary>
        void btnCheckBaoHanh_Click(object sender, EventArgs e)
        {
            try
            {
                string sql = @"
                                SELECT a.ID2,a.NgayLap,a.MaXe,b.MaBienThe,b.TenHang2 AS TenHang,b.SoLuong,b.GiaBan,b.MaDVT ,ISNULL(b.Num5,hh.SoNgayBH) AS SoNgayBH , ISNULL(b.HanDung,DATEADD(dd,hh.SoNgayBH,a.NgayLap)) AS HanBaoHanh,
                                CASE WHEN GETDATE() > ISNULL(b.HanDung,DATEADD(dd,hh.SoNgayBH,a.NgayLap)) THEN 'False' ELSE 'True' END AS ConBaoHanh
                                FROM dbo.S04T_HOADONBAN_INFO a WITH(NOLOCK) INNER JOIN dbo.S04T_HOADONBAN_ITEM b WITH(NOLOCK) ON a.ID1 = b.ID1
                                INNER JOIN dbo.S00T_HangHoa hh WITH(NOLOCK) ON b.MaHang = hh.MaHang
                                WHERE ISNULL(a.Huy,0) = 0 AND a.LoaiCT = 'HDSC' AND a.MaXe = @MaXe AND  ISNULL(b.Num5,hh.SoNgayBH) > 0
                                ORDER BY a.NgayLap DESC
                            ";
                // The plate is passed with spaces removed so it matches plates stored by
                // txtMaXe_Leave.
                DataTable dt = Db.FetchTable(sql, "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text));
                if (dt.Rows.Count <= 0 || dt == null)
                {
                    Msg.Warning("không có dữ liệu");
                    return;
                }
                // Results open in a dynamic view with the V04_CheckHanBaoHanh.g layout. An empty
                // result only shows a warning.
                DynamicViewDefinition def = DynamicViewDefinition.New("V04_CheckHanBaoHanh.g", "Kiểm tra hạn bảo hành");
                def.Data = dt;
                def.BulkMode = true;
                DynamicView.ShowView(this, def);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Copies details from the latest non-cancelled HDSC invoice for the typed plate into the
        /// current form. It does nothing in view mode and asks for a plate when the box is empty.
        /// </summary>
        void btnGetInfoLaster_Click(object sender, EventArgs e)
        {
            if (entity.IsViewMode) { return; }
            if (StringUtils.IsNullOrEmpty(txtMaXe.Text))
            {
                Msg.Info("Vui lòng nhập biển số xe", "");
                return;
            }
            string sql = @"SELECT TOP(1) MaKH,TenKH,DienThoai,DiaChi,DcGiaoHang,MaXe,Field1,Field2,Field3,Field4,Field5,SalesOriginID,SalesSegmentID FROM dbo.S04T_HOADONBAN_INFO WITH(NOLOCK)
                        WHERE LoaiCT = 'HDSC' AND MaXe = @MaXe AND ISNULL(Huy,0) = 0
                        ORDER BY NgayLap DESC";
            // TOP(1) with ORDER BY NgayLap DESC returns only the most recent matching invoice.
            DataTable dt = Db.FetchTable(sql, "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text));
            if (dt.Rows.Count == 0 || dt == null)
            {
                Msg.Info("Không tìm thấy thông tin", "");
                return;
            }
            // Only Field1 to Field4, the delivery address, the sales origin and the customer are
            // copied from the result row. The customer is set last.
            DataRow dr = dt.Rows[0];
            txtField2.Text = CoreCols.GetString("Field2", dr);
            txtField1.Text = CoreCols.GetString("Field1", dr);
            txtField3.Text = CoreCols.GetString("Field3", dr);
            txtField4.Text = CoreCols.GetString("Field4", dr);
            txtDcGiaoHang.Text = CoreCols.GetString("DcGiaoHang", dr);
            cboSalesOriginID.SelectedValue = CoreCols.GetString("SalesOriginID", dr);
            cboMaKH.SelectedValue = CoreCols.GetString("MaKH", dr);
        }

        /// <summary>
        /// History matches on the plate, the phone or the customer. An empty plate or phone is
        /// not used for matching.
        /// </summary>
        void btnTransaction_Click(object sender, EventArgs e)
        {
            try
            {
                string sql = @"
                                SELECT ID2, NgayLap,MaNVKD,MaNVLap,NVGiaoHang,GhiChu, MaXe,Field1,Field2,Field3,Field4,Field5,SalesOriginID,SalesSegmentID,DcGiaoHang,TongTien,NgayTT
                                FROM dbo.S04T_HOADONBAN_INFO WITH(NOLOCK)
                                WHERE LoaiCT = 'HDSC'  AND ISNULL(Huy,0) = 0 AND ((@MaXe <> '' AND MaXe = @MaXe) OR (@DienThoai <> '' AND DienThoai = @DienThoai) OR MaKH = @MaKH)
                                ORDER BY NgayLap DESC
                            ";
                // All three filters are sent. An empty plate or phone still reaches the query,
                // where the @MaXe <> '' and @DienThoai <> '' guards turn that branch off, so only
                // the customer match remains.
                DataTable dt = Db.FetchTable(sql, "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue, "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text), "@DienThoai", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtDienThoai.Text));
                if (dt.Rows.Count <= 0 || dt == null)
                {
                    Msg.Warning("không có dữ liệu");
                    return;
                }
                // The history opens in a dynamic view with the V04_LichSuSuaChua.g layout.
                // Exceptions are logged, not shown to the user.
                DynamicViewDefinition def = DynamicViewDefinition.New("V04_LichSuSuaChua.g", "Lich sử sửa chữa");
                def.Data = dt;
                def.BulkMode = true;
                DynamicView.ShowView(this, def);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Handles one scanner result: adds a row at the end of g, makes it current, binds the
        /// product into it, applies the scan quantity, then resets the quantity to 1. A null row is
        /// ignored. Redraw is switched back on and totals are recomputed in finally, so both happen
        /// even if binding throws. Focus then returns to the scanner box so the next code can be
        /// scanned at once.
        /// </summary>
        void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }
            try
            {
                g.Redraw = false;
                // The new row is inserted at index Rows.Count, which is after the last row, and
                // then selected, because sfBarcode_aaItemSelected writes into the current row.
                g.Rows.Insert(g.Rows.Count);
                g.Row = g.Rows.Count - 1;
                sfBarcode_aaItemSelected(dr);
                // The quantity is written after the binding call, so the typed quantity is the
                // final value on the row.
                g.SetValue(g.Row, "SoLuong", txtSoLuong.NumValue);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }

            cboBarcode.Select();
            this.ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// Prepares a new invoice: empty tax rate, today's invoice date, the user's branch and
        /// employee as creator, and an empty customer with focus on it. Old debt is set to 0 and
        /// the contract field to DBNull in the header row. The receipt button stays hidden because
        /// there is nothing saved to collect against yet.
        /// </summary>
        protected override void NewMode()
        {
            cboThueSuat.SelectedValue = string.Empty;
            dtpNgayHoaDon.Value = DateTime.Now;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;

            cboMaKH.SelectedValue = "";
            cboMaKH.Focus();
            Utils.Run(() => SysList.Populate(this));
            CoreCols.SetValue(Cols.NoCu, base.Entity.drInfo, 0);
            CoreCols.SetValue(Cols.MaHopDong, base.Entity.drInfo, DBNull.Value);
            QuickButtonVisible("btnMenuBottom", false);
        }

        /// <summary>
        /// In view mode the header is refreshed from the loaded row and the document number is
        /// locked.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            this.SetDataControl();
            this.txtID2.AllowEdit = false;
        }
        /// <summary>
        /// In edit mode, compares the stored goods total with g's TienHang subtotal. When they
        /// differ, for example a stored 1,000,000 against rows summing to 1,050,000, it recomputes
        /// the totals and writes them straight to S04T_HOADONBAN_INFO outside the normal save, then
        /// copies the same values into drInfo so the header row matches the database. When they
        /// match, it only refreshes the footer.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (Mode == Status_Form.EditMode)
            {
                double tonghang = g.GetSubTotal("TienHang");
                if (txtTienHang.NumValue != tonghang)
                {
                    TinhTongTien();
                    if (!string.IsNullOrEmpty(Entity.ID1))
                    {
                        string sql = @"
                            UPDATE S04T_HOADONBAN_INFO
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(sql,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@ID1", SqlDbType.NVarChar, Entity.ID1);
                    }

                    CoreCols.SetValue("TienHang", Entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue("TongTien", Entity.drInfo, txtTongTien.NumValue);
                    CoreCols.SetValue("TienThue", Entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue("TienCK", Entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue("TienCKMaster", Entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }
        }
        /// <summary>
        /// Edit mode: the header is refreshed, the document number is locked, and editing starts in
        /// g at row 1, column 1.
        /// </summary>
        protected override void EditMode()
        {
            this.SetDataControl();
            this.txtID2.AllowEdit = false;
            g.StartEdittingGrid(1, 1);
        }
        /// <summary>
        /// Runs the checks in order and stops at the first failure: credit limit, required data,
        /// locked period (new forms only), lot/date warnings the user must accept, and then, for
        /// existing invoices, the paid amount. For example, TienDaTra 500 against a new TongTien of
        /// 400 is refused. Only when every check passes does the base BeforeSave decide.
        /// </summary>
        protected override bool BeforeSave()
        {
            // A true result from the credit-limit check means the save is refused.
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
                return false;

            string error = this.CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(error))
            {
                Msg.Warning(error);
                return false;
            }

            // Only new forms are checked for a locked period here, because existing invoices are
            // already checked in PreEdit before editing starts.
            if (this.IsNewForm && this.entity.CheckKhoaSo())
            {
                return false;
            }

            if (PosThietLap.IsCanhBao)
            {
                // Merges the outgoing lot/date check with the comparison against dtItemOld. A null
                // result means there is nothing to warn about. Any other result needs an explicit
                // Yes in the dialog to continue.
                DataTable dataTable = DataUtil.Merge(LotDateHelper.ValidateLotDateXuat(g, Entity.ID1),
                    LotDateHelper.ValidateTaoDonHang(g, Entity.ID1, VCTypes.HoaDonSi, dtItemOld));
                if (dataTable != null)
                {
                    CanhBaoLotDateDialog dlg = new CanhBaoLotDateDialog(dataTable);
                    if (dlg.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            if (!IsNewForm)
            {
                if (TienDaTra > 0 && TienDaTra > txtTongTien.NumValue)
                {
                    Msg.Warning("Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");

                    return false;
                }

                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    // With status tracking on and money already collected, the status may not move
                    // to one whose GhiSo is false. The message names the status that was picked.
                    if (TienDaTra > 0 && !cboTrangThaiCT.IsEmpty)
                    {
                        if (cboTrangThaiCT.SelectedRow != null && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                        {
                            Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + CoreCols.GetString("Name", cboTrangThaiCT.SelectedRow));
                            return false;
                        }
                    }
                }
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// For a new invoice whose ID1 already exists in the table, new numbers are fetched with
        /// LoadIDs and logged, so the existing invoice is not overwritten. The header and item rows
        /// are then completed by GetDataForSave and written through the same executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (entity.IsNewMode)
            {
                // không cho save đè
                if (db.IsExists("S04T_HOADONBAN_INFO", "ID1", entity.ID1))
                {
                    string oldID1 = entity.ID1;
                    // lấy số mới
                    entity.LoadIDs();
                    log.Info("[{0}] Newmode but exists, increased {1}", oldID1, entity.ID1);
                }
            }

            this.GetDataForSave();
            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", base.dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", base.dtItem);
        }

        /// <summary>
        /// Posts the invoice after saving. The third argument of GhiSo is 0 normally and 1 when
        /// status tracking is on and the chosen status has GhiSo false. The receipt button is shown
        /// only in the first case.
        /// </summary>
        protected override void AfterSave()
        { 
            bool ghiso = true;
            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (!cboTrangThaiCT.IsEmpty)
                {
                    if (cboTrangThaiCT.SelectedRow != null && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                    {
                        ghiso = false;
                    }
                }
            }

            if (ghiso)
            {
                entity.GhiSo(VCTypes.HoaDonSi, VCTypes.HoaDonSi, 0);
            }
            else
            {
                entity.GhiSo(VCTypes.HoaDonSi, VCTypes.HoaDonSi, 1);
            }

            QuickButtonVisible("btnMenuBottom", ghiso);
        }

        /// <summary>
        /// Completes the rows before writing. It refreshes old debt when debt tracking is on,
        /// stamps the header's IDs and fixed flags, sets the creation times only on the first save,
        /// and defaults the currency and exchange rate. It then stamps each item row with ID1, Huy
        /// 0 and a default warehouse, and fills estimated cost when that setting is on.
        /// </summary>
        private void GetDataForSave()
        {
            if (PosThietLap.CongNoHDS)
            {
                LoadNoCu();
            }

            base.dtInfo.Rows[0]["ID1"] = entity.ID1;
            base.dtInfo.Rows[0]["ID2"] = entity.ID2;
            base.dtInfo.Rows[0]["isExport"] = false;
            base.dtInfo.Rows[0]["Huy"] = 0;
            base.dtInfo.Rows[0]["SiLe"] = 0;
            // The document type comes from the form's counter code, which ties the row to this
            // form's numbering.
            base.dtInfo.Rows[0]["LoaiCT"] = base.Counter.Code;

            // thoi gian
            if (base.Entity.IsNewMode)
            {
                // Creation and posting times are set only in new mode, so later edits keep the
                // original values.
                base.dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                base.dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
            }

            if (this.cboMaTien.IsEmpty)
            {
                // An empty currency falls back to the system's base currency. The exchange rate is
                // the currency combo's value name when multi-currency is on, otherwise the text
                // "1".
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            dtInfo.Rows[0]["TyGia"] = (PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1");
            // set default MaKho = cboMaKho.SelectedValue
            string MaKho = this.cboMaKho.SelectedValue;

            double TienHangH = 0;
            double ThanhTienB = 0;

            foreach (DataRow row in base.dtItem.Rows)
            {
                // Only rows that pass DataUtil.CanAccess are stamped and added to the sums.
                if (DataUtil.CanAccess(row))
                {
                    row["ID1"] = base.Entity.ID1;
                    row["Huy"] = 0;

                    if (string.IsNullOrEmpty(Fields.ToText(row["MaKho"], "")))
                    {
                        row["MaKho"] = MaKho;
                    }

                    // TenHang2 is filled from TenHang. The warranty query reads TenHang2 as the
                    // item name.
                    CoreCols.SetValue(Cols.TenHang2, row, CoreCols.GetString(Cols.TenHang, row));

                    TienHangH += CoreCols.GetDouble(Cols.TienHang, row);
                    ThanhTienB += CoreCols.GetDouble(Cols.ThanhTien, row);
                }
            }

            // neu khong nhap tien hang, tien hoa don thi tinh tu dong
            if (txtTienHang.NumValue == 0 && TienHangH > 0)
            {
                txtTienHang.NumValue = TienHangH;
            }
            if (txtTongTien.NumValue == 0 && ThanhTienB > 0)
            {
                txtTongTien.NumValue = ThanhTienB;
            }

            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
            {
                PosUIHelper.BindGiaVonTamTinh(g, CoreCols.GetDateTime("NgayLap", dtInfo.Rows[0]), "GiaVon", false);
            }
        }

        // load nợ cũ
        public void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS)
                return;

            string NgayLap = "";
            if (!Entity.IsNewMode)
            {
                // For an existing invoice a formatting error is swallowed, and the empty date
                // string is then passed on.
                try
                {
                    NgayLap = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch { }
            }
            else
            {
                NgayLap = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
            }

            double NoCu = PosCongNo.GetNoCuHDS(NgayLap, cboMaKH.SelectedValue, entity.ID1);
            txtNoCu.NumValue = NoCu;
            base.dtInfo.Rows[0]["NoCu"] = NoCu;
        }

        /// <summary>
        /// Returns all problems as one string with a line break after each status message. An empty
        /// string means the data may be saved.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string error = "";
            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    error += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }
            error += PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, Entity.dtItem, dtpNgayLap, cboMaBG, VCTypes.HoaDonSi);

            return error;
        }
        /// <summary>
        /// Editing is refused when the period is locked, when a receipt already exists for the
        /// invoice, or when a return has been made against it. In each of the last two cases the
        /// message names the blocking document.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
            {
                return false;
            }

            string SoPhieuThu = PosBanHangs.GetPTOfHDBS(base.Entity.ID1);
            if (!string.IsNullOrEmpty(SoPhieuThu))
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: " + SoPhieuThu + ",  không được phép chỉnh sửa ");
                return false;
            }

            // kiểm tra đã tạo PTH chưa
            string SoPhieuTH = PosBanHangs.GetKHTraHangOfHDBS(Entity.ID1);
            if (!string.IsNullOrEmpty(SoPhieuTH))
            {
                Msg.Warning("Đã tạo phiếu trả hàng " + SoPhieuTH + " không được phép chỉnh sửa");
                return false;
            }

            // Taken only once editing is allowed, so dtItemOld always reflects the rows as loaded.
            dtItemOld = g.Table.Copy();
            return true;
        }

        /// <summary>
        /// Loads the amount already collected. When it is above 0, the customer, date, time and
        /// deposit are locked so they can no longer differ from the payments.
        /// </summary>
        protected override void AfterEdit()
        {
            // lấy tiền đã trả
            TienDaTra = PosBanHangs.GetTienDaTraHDS(Entity.ID1);
            if (TienDaTra > 0)
            {
                cboMaKH.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                dtpGioLap.Enabled = false;
                txtTienKhachDua.AllowEdit = false;
            }
        }
        /// <summary>
        /// Delete goes through the locked-period check first. DoClose is passed so the form can
        /// close once deletion succeeds.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
            {
                return;
            }
            PosBanHangs.DeleteHDSi(Entity.ID1, base.Entity.ID2, DoClose);
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            this.PrintBC();
        }
        /// <summary>
        /// Exports the same header table the printout uses, under the name HoaDonBanSi.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable dt = this.PopulateDtInfo();
            ShowExport(dt, "HoaDonBanSi");
        }
        /// <summary>
        /// Loads the customer's delivery addresses in the background and adds them as suggestions
        /// on the UI thread through Invoke. It also sets the time picker from the saved NgayLap.
        /// </summary>
        private void SetDataControl()
        {
            Utils.Run(() =>
            {
                List<string> dtDcGiaoHang = DanhMucs.GetListDCGiaoHang(Fields.ToText(Entity.drInfo["MaKH"], ""));
                this.txtDcGiaoHang.Invoke(new MethodInvoker(() =>
                {
                    txtDcGiaoHang.AddSuggestSource(dtDcGiaoHang);
                }));
            });

            dtpGioLap.Value = Fields.ToDateTime(Entity.drInfo["NgayLap"]);
        }

        /// <summary>
        /// Callers may be on another thread, so the work is marshalled onto the form's thread when
        /// needed.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    DoSetEnableControl(IsEnable);
                }));
            }
            else
            {
                DoSetEnableControl(IsEnable);
            }
        }
        /// <summary>
        /// Total fields are read-only in every mode, while the scanner and quantity follow
        /// IsEnable. The order-reference, currency and invoice-number fields are enabled only by
        /// their settings. The null checks cover attribute-built controls that may not exist yet.
        /// Percent and amount discounts exclude each other: with ApTheoTyLeCKMaster on, txtCK is
        /// editable and txtTienCKMaster is read-only.
        /// </summary>
        private void DoSetEnableControl(bool IsEnable)
        {
            if (this.cboMaNVLap != null) cboMaNVLap.Enabled = false;
            grpBarcode.Enabled = IsEnable;
            txtSoLuong.AllowEdit = IsEnable;
            txtTongTien.AllowEdit = false;
            if (txtTienThue != null) txtTienThue.AllowEdit = false;
            txtNoCu.AllowEdit = false;
            txtTongTienPhaiTra.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;
            if (this.chkKhoaSo != null) this.chkKhoaSo.Enabled = false;
            if (this.txtID1Ref != null && this.txtID2Ref != null && this.txtMaHopDong != null)
            {
                PosUIHelper.EnableControlNVu(PosThietLap.IsQLDonHang,
                    txtID1Ref, txtID2Ref, txtMaHopDong);
            }

            if (this.cboMaTien != null)
            {
                PosUIHelper.EnableControlNVu(PosThietLap.QLDaTienTe, cboMaTien);
            }

            if (this.txtSoHoaDon != null && this.txtSoSeri != null && this.dtpNgayHoaDon != null)
            {
                PosUIHelper.EnableControlNVu(PosThietLap.BKHDSiBulkUpdateHoaDon,
                    txtSoHoaDon, txtSoSeri, dtpNgayHoaDon);
            }

            txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
            txtNoCu.Visible = PosThietLap.CongNoHDS;
            if (this.txtTienCKMaster != null)
                txtTienCKMaster.AllowEdit = PosThietLap.ApTheoTyLeCKMaster ? false : true;

            if (this.txtCK != null)
                txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster ? true : false;

            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            visibletaothu();
        }
        /// <summary>
        /// Acts only in view mode. With status tracking on, the receipt button is hidden when no
        /// status is chosen or the chosen status has GhiSo false.
        /// </summary>
        private void visibletaothu()
        {
            if (base.Entity.IsViewMode)
            {
                bool visible = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {

                    if (cboTrangThaiCT.IsEmpty || !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                    {
                        visible = false;
                    }
                }
                QuickButtonVisible("btnMenuBottom", visible);
            }
        }
        /// <summary>
        /// Footer subtotals are set before the saved layout S04F_HoaDonSuaChua.g is applied.
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid("S04F_HoaDonSuaChua.g");
        }
        /// <summary>
        /// Builds a dataset with a dtInfo and a dtItem table. The item copy is enriched with extra
        /// product and processing-type data, and the report is chosen by the form's Name.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();
            DataTable dt1 = base.Entity.dtItem.Copy();
            dt1.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dt1);
            DanhMucs.FillLoaiGC(dt1);
            DataTable dt2 = this.PopulateDtInfo();
            ds.Tables.Add(dt2);
            ds.Tables.Add(dt1);
            frmReport.ShowReport(this, ds, this.Name);
        }

        /// <summary>
        /// Builds the header table for printing and export, adding computed amounts and amounts in
        /// words. For example, with TongTien 1,000, txtTienCK 100, deposit 200 and NoCu 50: the
        /// local named TienCK is 800 (TongTienPhaiTra2), TienPhaiThu is 700 and TongTienCoNoCu is
        /// 850.
        /// </summary>
        private DataTable PopulateDtInfo()
        {
            string nvlap = cboMaNVLap?.aaValueName;
            // When the creator combo has no name, the name is read from s00t_khachhang (TenKH_V)
            // using the stored MaNVLap as the MaKH key.
            if (cboMaNVLap == null || StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                nvlap = DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", CoreCols.GetString("MaNVLap", Entity.drInfo), "TenKH_V");
            }

            double TienCK = this.txtTongTien.NumValue - this.txtTienKhachDua.NumValue;
            double TienPhaiThu = this.txtTongTien.NumValue - this.txtTienCK.NumValue - this.txtTienKhachDua.NumValue;
            double TongTienCoNoCu = this.txtTongTien.NumValue + txtNoCu.NumValue - this.txtTienKhachDua.NumValue;

            // The payment QR code is built from the document number and TongTien. Its QrCode fills
            // DataVietQR, while the two UrlVietQR columns are only added as columns.
            var resultQr2 = BankQrFactory.GetDynamicQr(CoreCols.GetString("ID2", Entity.drInfo), this.txtTongTien.NumValue);

            ExportTableBuilder builder = ExportTableBuilder.WithInfo(base.Entity.dtInfo);
            builder.WithNgayThangNam(0, false);
            builder.WithTienBangChu(0, "TongTien").WithSetValue("NgayHT", CoreCols.GetDateTime("NgayHT", Entity.drInfo)).WithSetValue("NoCu", this.txtNoCu.NumValue).WithAddColumn("TienCKInfo", typeof(double), base.Entity.drInfo["TienCKMaster"])
                .WithAddColumn("UrlVietQR", typeof(string))
                .WithAddColumn("UrlVietQR2", typeof(string))
                .WithAddColumn("TenNVLap", nvlap)
                .WithAddColumn("TenNVGH", cboNVGiaoHang?.aaValueName)
                .WithAddColumn("TenNVKD", cboMaNVKD?.aaValueName)
                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(this.txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", DataUtil.TranslateToText(this.txtTongTienPhaiTra.NumValue))
                .WithAddColumn("TienPhaiThu", typeof(double), TienPhaiThu)
                .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(TienPhaiThu))
                .WithAddColumn("TongTienPhaiTra2", typeof(double), TienCK)
                .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(TienCK))
                .WithAddColumn("TongTienCoNoCu", typeof(double), TongTienCoNoCu)
                .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(TongTienCoNoCu))
                .WithAddColumn("DataVietQR", resultQr2.QrCode);
            DataTable dtInfo = builder.Build();
            dtInfo.TableName = "dtInfo";
            return dtInfo;
        }

        /// <summary>
        /// Gives a new row its defaults: promotion and amount-discount flags off, all money columns
        /// 0, the header's ID1 and warehouse, and the scan quantity truncated to a whole number
        /// with a minimum of 1 (2.7 gives 2, 0 gives 1). Row discount and VAT then come from the
        /// header's rate and percent. An existing quantity is kept. Errors are logged.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            try
            {
                g[e.Row, "KhuyenMai"] = false;
                g[e.Row, "STTien"] = false;
                g[e.Row, "STCK"] = false;
                if (g[e.Row, "SoLuong"] == DBNull.Value)
                {
                    g[e.Row, "SoLuong"] = txtSoLuong.NumValue <= 0 ? 1 : (int)txtSoLuong.NumValue;
                }

                g[e.Row, "CK"] = 0;
                g[e.Row, "GiaBan"] = 0;
                g[e.Row, "TienCK"] = 0;
                g[e.Row, "TienCK2"] = 0;
                g[e.Row, "TyLeVAT"] = 0;
                g[e.Row, "TienVAT"] = 0;
                g[e.Row, "ThanhTien"] = 0;
                g[e.Row, "TienHang"] = 0;
                g[e.Row, "ID1"] = base.Entity.ID1;
                g[e.Row, "MaKho"] = this.cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = this.cboMaKho.SelectedName;

                // The tax rate is parsed from the combo's SelectedName, with 0 when it is not
                // numeric.
                PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.SelectedName, 0), txtCK.NumValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// After a cell edit: editing a quantity, dimension, unit or pricing-model column reloads
        /// the customer's price; processing columns recompute the processing amount; warranty days
        /// set the expiry date. The lot/date helper then reacts to the column. Redraw and totals
        /// are restored in finally, so they happen on every edit.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string ColName = g.Cols[e.Col].Name;

                #region 11-12-2018: cập nhật giá

                //  Nếu bật tính giá ngay cả SL=0
                //      Sẽ liên tục load giá
                //      Nếu GC sẽ bị trùng 2 dòng
                //  Nếu bật tính giá SL=0
                //      Xóa dòng bị lỗi do tính trùng SL=0
                if (CoreCols.Is("SoLuongCW", ColName) ||
                    CoreCols.Is("SoLuong", ColName) ||
                    CoreCols.Is("DoDai", ColName) ||
                    CoreCols.Is("DoRong", ColName) ||
                    CoreCols.Is("TenDVT", ColName) ||
                    CoreCols.Is("SoLuongM2", ColName) ||
                    CoreCols.Is("MoHinhgia", ColName))
                {
                    PosUIHelper.CapNhatGia(g, cboMaKH.SelectedValue, "GiaBan", "SoLuong");
                }
                #endregion

                #region 11-12-2018: Tính toán cho gia công
                // SoLuongCW goes to the price-then-edit branch. Processing amounts are recomputed
                // in that branch only when square-metre management (IsQLM2) is on.
                if (CoreCols.Is("SoLuongCW", ColName))
                {
                    PosUIHelper.StartEditAfterGia(g, "GiaBan");
                    if (PosThietLap.IsQLM2)
                    {
                        PosUIHelper.CapNhatThanhTienGC(g);
                    }
                }
                else if (CoreCols.Is("DoDai", ColName)
                    || CoreCols.Is("DoRong", ColName)
                    || CoreCols.Is("SoLuongCW", ColName)
                    || CoreCols.Is("DonGiaGC", ColName)
                    || CoreCols.Is("SoLuongGC", ColName))
                {
                    // After the processing amount changes, ThanhTien and SoLuong are re-evaluated
                    // for the current row.
                    PosUIHelper.CapNhatThanhTienGC(g);
                    Row row = g.Rows[g.Row];
                    g.Eval(row, "ThanhTien");
                    g.Eval(row, "SoLuong");
                }
                else if (CoreCols.Is("Num5", ColName))
                {
                    // Warranty days give the expiry counted from the invoice date. For example,
                    // Num5 30 sets HanDung to NgayLap plus 30 days.
                    int SoNgayBH = CoreCols.GetInt("Num5", g);
                    CoreCols.SetValue("HanDung", g, dtpNgayLap.Value.AddDays(SoNgayBH));
                }
                #endregion
                LotDateHelper.AfterEditXuat(g, ColName);
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }

        /// <summary>
        /// Clicking the KhuyenMai cell applies the row's current flag. When it is set, price and
        /// amounts become 0. When it is cleared, the price returns from GiaTruoc and the line
        /// totals are recomputed. Totals are refreshed either way.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            string ColName = g.Cols[g.Col].Name;
            if (StringUtils.IsEqual("KhuyenMai", ColName))
            {
                bool khuyenmai = Fields.ToBool(g[g.Row, "KhuyenMai"], false);
                if (khuyenmai)
                {
                    g[g.Row, "GiaBan"] = 0;
                    g[g.Row, "ThanhTien"] = 0;
                    g[g.Row, "TienHang"] = 0;
                }
                else
                {
                    g[g.Row, "GiaBan"] = g[g.Row, "GiaTruoc"];
                    PosUIHelper.EvalLineTotals(g, g.Row);
                }

                TinhTongTien();
            }
        }

        /// <summary>
        /// Binds a picked product into the current row of g. Both the MaBienThe editor and the
        /// scanner use it. It writes the code, copies product data and price, derives HanDung from
        /// Num5 and the invoice date, chooses the warehouse, moves editing to SoLuong, and shows
        /// stock for the product's warehouse or, when the product has none, the header warehouse.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            string ma = CoreCols.GetString("Code", dr);
            g.EditorText = ma;

            // bind data tu nguon hang hoa vao grid
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaBan");
            // ngay han dung
            int SoNgayBH = CoreCols.GetInt("Num5", g);
            CoreCols.SetValue("HanDung", g, dtpNgayLap.Value.AddDays(SoNgayBH));

            // lay thong tin ton kho - mã kho
            LookupKho.SetMaKho(g, ma, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");

            // lay thong tin ton kho
            string MaKho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, dr);
            if (!string.IsNullOrEmpty(ma))
            {
                lblTonKho.ShowTonKho(ma, MaKho);
            }
        }
        /// <summary>
        /// Replaces all rows with those from a chosen source order. The header is filled from the
        /// first info row, and each item row is copied by the columns they share. Quantity comes
        /// from SoLuongCG and the unit from DVT. The price goes into both GiaBan and GiaTruoc, so
        /// toggling KhuyenMai can restore it. Cost and promotion are reset. Line amounts are
        /// re-evaluated in order: goods, discounts, VAT, then ThanhTien.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            this.Entity.ClearRows();

            string TenHD = "";

            var rowsInfo = ctx.rowsInfo;
            if (rowsInfo.Count > 0)
            {
                DataRow drInfo = rowsInfo[0];

                txtID1Ref.Text = ctx.ID1;
                txtID2Ref.Text = ctx.ID2;
                // thông tin cua nguon
                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, drInfo);
                cboMaKho.SelectedValue = CoreCols.GetString(Cols.MaKho, drInfo);
                txtCK.NumValue = CoreCols.GetDouble(Cols.CK, drInfo);

                txtTenKH.Text = Convert.ToString(this.cboMaKH.aaValueName);
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, drInfo);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, drInfo);
                cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, drInfo);
                cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, drInfo);
                txtTienKhachDua.NumValue = CoreCols.GetDouble(Cols.TienCoc, drInfo);
                txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, drInfo);
                txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, drInfo);

                TenHD = CoreCols.GetString("TenHD", drInfo);
                txtMaHopDong.Text = TenHD;
            }
            List<string> listClnName = DataUtil.GetColumns(ctx.dtItem);
            // đưa tiếp vào grid
            foreach (DataRow drTo in ctx.rowsItem)
            {
                DataRow dr = base.Entity.dtItem.NewRow();
                DataUtil.CopyRow(drTo, dr, listClnName);

                dr["SoLuong"] = CoreCols.GetDouble("SoLuongCG", drTo);
                dr["MaDVT"] = CoreCols.GetString("DVT", drTo);
                dr["MaKho"] = this.cboMaKho.SelectedValue;
                dr["TenKho"] = this.cboMaKho.SelectedName;
                dr["Field4"] = CoreCols.GetString("TenHD", drTo);

                double dongia = CoreCols.GetDouble("GiaBan", drTo);

                dr["GiaBan"] = dongia;
                dr["GiaTruoc"] = dongia;
                dr["GiaVon"] = 0;
                dr["KhuyenMai"] = 0;

                base.Entity.dtItem.Rows.Add(dr);

                dr["STTien"] = 0;
                // The evaluations run only after the row has been added to dtItem.
                g.Eval(dr, Cols.TienHang);
                g.Eval(dr, Cols.TienCK2);
                g.Eval(dr, Cols.TienCK);
                g.Eval(dr, Cols.TienVAT);
                g.Eval(dr, Cols.ThanhTien);

                // One reference to the source order is added per copied row. Its GhiChu lists
                // every IDItemReft value from ctx.dtItem, joined by commas.
                base.Entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, dr),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, dr),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
                });
            }
            this.FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }

        /// <summary>
        /// Enter in the quantity box sends focus back to the scanner.
        /// </summary>
        private void txtSoLuong1_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            cboBarcode.Focus();
        }
        /// <summary>
        /// TongTienPhaiTra is NoCu plus TongTien. For example, 200 plus 1,000 gives 1,200. The
        /// TongTien handler below repeats this so a change to either box refreshes it.
        /// </summary>
        private void txtNoCu_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }
        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }
        /// <summary>
        /// Opens a cash receipt form for this invoice's customer, number and ID1, after checking
        /// access to that form.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }
            string custID = cboMaKH.SelectedValue;
            string ID2 = this.txtID2.Text;
            S05F_PhieuThuTien_TCN frmRCash = S05F_PhieuThuTien_TCN.FromHDSiThuTM(custID, ID2, base.Entity.ID1);
            MainUI.OpenForm(frmRCash, false);
        }
        /// <summary>
        /// Same as the cash receipt, but opens a bank receipt.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }
            string custID = cboMaKH.SelectedValue;
            string ID2 = this.txtID2.Text;
            S05F_PhieuThuTien_TCN frmRCash = S05F_PhieuThuTien_TCN.FromHDSiThuNH(custID, ID2, base.Entity.ID1);
            MainUI.OpenForm(frmRCash, false);
        }
        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }
        /// <summary>
        /// Shows the same lot/date warnings as BeforeSave in a modeless dialog owned by the form.
        /// It does nothing when the invoice is unsaved or has no rows.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(base.Entity.ID1) || g.Table == null || g.Table.Rows.Count <= 0)
            {
                return;
            }

            DataTable dataTable = DataUtil.Merge(LotDateHelper.ValidateLotDateXuat(g, Entity.ID1),
                    LotDateHelper.ValidateTaoDonHang(g, Entity.ID1, VCTypes.HoaDonSi, dtItemOld));
            if (dataTable != null)
            {
                CanhBaoLotDateDialog dlg = new CanhBaoLotDateDialog(dataTable);
                dlg.Owner = this;
                dlg.Show();
            }
        }
        /// <summary>
        /// The chosen products are added with the header warehouse, tax and percent. The quantity
        /// per item is the scan quantity as a whole number, with a minimum of 1.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            int noQty = txtSoLuong.NumValue <= 0 ? 1 : (int)txtSoLuong.NumValue;
            FormSearchMaHang.ShowChonMaHangBan(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, Entity.dtItem, rows, Entity.ID1, cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue, true, noQty);

                TinhTongTien();
            });
        }
        /// <summary>
        /// A tax change recalculates VAT on the rows and the tax box, except in view mode.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }
        private void txtChiPhi_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                g.Focus();
            }
        }
        /// <summary>
        /// Fills customer details from the customer master. An empty customer clears address, phone
        /// and name. Old debt is reset to 0. The salesperson is set only when empty, and the price
        /// list only when the customer has one. The sales channel, segment, origin, supervisor and
        /// currency are always overwritten. Delivery suggestions load in the background, and the
        /// customer's default delivery address is used only when the box is empty. The first row of
        /// the returned table is read.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            if (cboMaKH.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
                return;
            }

            string maKH = cboMaKH.SelectedValue;
            DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);
            if (!Entity.IsViewMode)
            {
                txtNoCu.NumValue = 0;
            }
            txtDiaChi.Text = Convert.ToString(dtKH.Rows[0]["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dtKH.Rows[0]["DienThoai"]);

            if (cboMaNVKD.IsEmpty)
                cboMaNVKD.SelectedValue = Convert.ToString(dtKH.Rows[0]["SalespersonID"]);

            txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);
            //  update là phải chọn giá bán theo bảng giá của KH
            string MaBG = Fields.ToText(dtKH.Rows[0]["MaBG"], "");
            if (!string.IsNullOrEmpty(MaBG))
            {
                cboMaBG.SetByValue(MaBG);
            }

            cboSalesChannelID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesChannelID"], "");
            cboSalesSegmentID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesSegmentID"], "");
            cboSalesOriginID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesOriginID"], "");
            cboSalesSupervisorID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesSupervisorID"], "");
            cboMaTien.SelectedValue = Fields.ToText(dtKH.Rows[0]["MaTien"], "");

            Utils.Run(() =>
            {
                List<string> dcGiaoHangs = DanhMucs.GetListDCGiaoHang(maKH);
                txtDcGiaoHang.Invoke(new MethodInvoker(() =>
                {
                    txtDcGiaoHang.AddSuggestSource(dcGiaoHangs);
                    string defaultDCGiaoHang = Fields.ToText(dtKH.Rows[0]["DiaChiGiaoHang"], "");
                    if (txtDcGiaoHang.IsEmpty)
                    {
                        txtDcGiaoHang.Text = defaultDCGiaoHang;
                    }
                }));
            });
        }
        /// <summary>
        /// The true flag derives the discount amount from the percent typed in txtCK, using the
        /// goods total and the rows.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }
        /// <summary>
        /// The false flag works the other way, deriving the discount from the amount typed in
        /// txtTienCKMaster.
        /// </summary>
        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }
        /// <summary>
        /// Rebuilds the footer from g's column subtotals: goods, total, VAT, and discount as TienCK
        /// plus TienCK2. txtTienCKMaster is overwritten only when TienCK2 is above 0, so a typed
        /// amount stays when no row carries an invoice-level share. For example, TienCK 50 and
        /// TienCK2 30 give 80 and 30. Setting txtTongTien also refreshes TongTienPhaiTra.
        /// </summary>
        protected override void TinhTongTien()
        {
            double tienhang = g.GetSubTotal("TienHang");
            double thanhtienROW = g.GetSubTotal("ThanhTien");
            double TienCK = g.GetSubTotal("TienCK");
            double TienCK2 = g.GetSubTotal("TienCK2");
            double tienVAT = g.GetSubTotal("TienVAT");
            txtTienHang.NumValue = tienhang;
            txtTongTien.NumValue = thanhtienROW;
            txtTienThue.NumValue = tienVAT;
            txtTienCK.NumValue = TienCK + TienCK2;
            if (TienCK2 > 0)
            {
                txtTienCKMaster.NumValue = TienCK2;
            }
        }

        /// <summary>
        /// Lists promotion programs valid now for the customer. It warns when there are none. When
        /// only one exists, the search filter is pre-filled with its ID1. The chosen program goes
        /// to sfCTKM_aaItemSelected.
        /// </summary>
        private void TlsCTKM_Click(object sender, EventArgs e)
        {
            try
            {
                var dt = PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, cboMaKH.SelectedValue);
                if (dt.Rows.Count <= 0)
                {
                    Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.");
                    return;
                }
                FormSearch f = new FormSearch();
                f.aaItemSelected += new FormSearch.aaItemSelectedEventHandler(sfCTKM_aaItemSelected);
                f.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM",
                     "70|0|100|150|100|100|0|250", "ID1|ID2|TenKM|TenLoaiKM")
                    .WithTable(dt)
                    .WithFilter(dt.Rows.Count == 1 ? CoreCols.GetString(Cols.ID1, dt.Rows[0]) : "");
                MainUI.ShowDialog(f);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Opens the card form for the card code stored in the header row, modeless and owned by
        /// this form.
        /// </summary>
        private void TlsTheVip_Click(object sender, EventArgs e)
        {
            DataRow dr = base.Entity.dtInfo.Rows[0];
            string maThe = CoreCols.GetString(Cols.MaTheVip, dr);
            S07F_TheVip frm = new S07F_TheVip(maThe);
            frm.Show(this);
        }
        private void btnKMai_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmTheVipActions);
        }
        /// <summary>
        /// Applies a chosen promotion by its LoaiKMai. KMHoaDon runs S07S_TinhChietKhauHoaDon with
        /// the goods total and applies either a percent or an amount, by the STCK flag, through the
        /// matching Validated handler. KMMaHang and KMTangHang are handled by the promotion helpers
        /// against g and dtItem. The program is then recorded in IDRefs as CTKM. When the procedure
        /// does not return exactly one row, the handler returns before the reference is recorded,
        /// but finally still restores redraw and totals.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            try
            {
                g.Redraw = false;
                string LoaiKMai = Fields.ToText(dr["LoaiKMai"], "");
                // chiết khấu hóa đơn, chiết khấu món đặt nhận khuyến mãi
                if (StringUtils.IsEqual("KMHoaDon", LoaiKMai))
                {

                    var ds = Db.FetchTable("S07S_TinhChietKhauHoaDon",
                        "@MaKM", SqlDbType.NVarChar, dr["ID1"],
                        "@SoTien", SqlDbType.Float, txtTienHang.NumValue);
                    if (ds.Rows.Count != 1)
                    {
                        return;
                    }
                    bool STCK = Fields.ToBool(ds.Rows[0]["STCK"], false);
                    // tỷ lệ CK
                    if (!STCK)
                    {
                        // The value is formatted as currency and the Validated handler is run
                        // directly, because setting Text does not trigger validation.
                        txtCK.Text = Convert.ToString(ds.Rows[0]["CK"]);
                        txtCK.Text = txtCK.ToCurrency();
                        chkSTTien.Checked = false;
                        txtCK_Validated(null, null);
                    }
                    else
                    {
                        txtTienCKMaster.Text = Convert.ToString(ds.Rows[0]["TienCK"]);
                        chkSTTien.Checked = true;
                        txtTienCKMaster.Text = txtTienCKMaster.ToCurrency();
                        TxtTienCKMaster_Validated(null, null);
                    }
                }
                // chiết khấu món hàng đặt, khuyến mãi món hàng đặt
                else if (StringUtils.IsEqual("KMMaHang", LoaiKMai))
                {
                    PosKhuyenMais.KhuyenMaiMaHang(g, dr, base.Entity.dtItem, "GiaBan");
                }
                // khuyến mãi tặng hàng
                else if (StringUtils.IsEqual("KMTangHang", LoaiKMai))
                {
                    PosKhuyenMais.KhuyenMaiTangHang(g, dr, base.Entity.dtItem, cboMaKho.SelectedValue);
                }
                base.Entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = dr["ID1"].ToString(),
                    FromID2 = dr["ID2"].ToString(),
                    FromLoai = "CTKM",
                });
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }
        /// <summary>
        /// Moves rows to the new warehouse only when it differs from the header's stored MaKho. It
        /// does nothing in view mode, with no header row, or when the combo was cleared while F4 is
        /// enabled.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            if ((cboMaKho.IsEmpty && base.BtnF4Enabled) || base.Entity.dtInfo == null || base.Entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }

            if (CoreCols.Is(CoreCols.GetString("MaKho", Entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
            {
                return;
            }

            PosKhos.ProcessChangeKho(cboMaKho, g, this.IsNewForm);
        }
        /// <summary>
        /// For a new invoice, the invoice date and payment date follow the new date. For an
        /// existing invoice, the time from dtpGioLap is put back on the new date. For example, a
        /// date picked at 00:00 with a time of 14:30 becomes that date at 14:30. The result is
        /// always written to the header row.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            if (IsNewForm)
            {
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
                dtpNgayTT.Value = dtpNgayLap.Value;
            }
            else
            {
                TimeSpan dtGia = dtpNgayLap.Value.TimeOfDay;
                TimeSpan dtGio = dtpGioLap.Value.TimeOfDay;
                if (dtGia != dtGio)
                {
                    var cDate = Fields.ToDateTime(dtpNgayLap.Value.ToString("yyyy-MM-dd"));
                    dtpNgayLap.Value = cDate.Add(dtGio);
                }
            }
            CoreCols.SetValue("NgayLap", base.dtInfo.Rows[0], dtpNgayLap.Value);
        }
        private void g_AfterSelChange(object sender, RangeEventArgs e) { }

        private void g_OnDeleteRow(Row row)
        {
            TinhTongTien();
        }
        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            LoadNoCu();
        }

        /// <summary>
        /// Combines the date part of dtpNgayLap with the time chosen here, so changing the time
        /// keeps the day.
        /// </summary>
        private void dtpGioLap_Validated(object sender, EventArgs e)
        {
            TimeSpan dtGio = dtpGioLap.Value.TimeOfDay;
            var cDate = Fields.ToDateTime(dtpNgayLap.Value.ToString("yyyy-MM-dd"));
            dtpNgayLap.Value = cDate.Add(dtGio);
        }

        private void S04F_HoaDonSuaChua_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows or hides the receipt button when the status changes, with the same GhiSo rule as
        /// visibletaothu. It does nothing when no row is selected.
        /// </summary>
        private void cboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            DataRow dr = cboTrangThaiCT.SelectedRow;
            if (dr != null)
            {
                bool visible = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {

                    if (!cboTrangThaiCT.IsEmpty)
                    {
                        if (cboTrangThaiCT.SelectedRow != null && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                        {
                            visible = false;
                        }
                    }
                }
                QuickButtonVisible("btnMenuBottom", visible);
            }
        }

        private void txtTienThue_aaTextChanged(object sender, EventArgs e)
        {

        }

        private void txtTienCKMaster_aaTextChanged(object sender, EventArgs e)
        {

        }

        private void txtCK_aaTextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Choosing a sales origin sets the segment to that origin's Nhom, except in view mode.
        /// </summary>
        void cboSalesOriginID_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            DataRow dr = cboSalesOriginID.SelectedRow;
            if (dr != null)
            {
                string Nhom = CoreCols.GetString("Nhom", dr);
                cboSalesSegmentID.SelectedValue = Nhom;
            }
        }

        /// <summary>
        /// Removes spaces from the plate, matching how the lookups pass it.
        /// </summary>
        private void txtMaXe_Leave(object sender, EventArgs e)
        {
            txtMaXe.Text = StringUtils.RemoveSpace(txtMaXe.Text);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for the footer totals, the scanner group and the two context menus. It
        /// also wires g's DeleteRow, AfterEdit, AfterAddRow and Click events, the text-changed
        /// handlers that keep TongTienPhaiTra current, the click on txtNoCu that reloads old debt,
        /// and the menu items for receipts, promotions and the card form.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonSuaChua));
            this.txtTongTienPhaiTra = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienKhachDua = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtNoCu = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.chkSTTien = new PrineVo.AdaCheckBox();
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.ctmTheVipActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsCTKM = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTheVip = new System.Windows.Forms.ToolStripMenuItem();
            this.cboBarcode = new PrineVo.BarcodeTextBox();
            this.txtSoLuong = new PrineVo.SydaraNumber();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.grpBarcode = new System.Windows.Forms.GroupBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuBottom.SuspendLayout();
            this.ctmTheVipActions.SuspendLayout();
            this.grpBarcode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTienPhaiTra);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTienKhachDua);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtNoCu);
            this.pnlBottom.Controls.Add(this.chkSTTien);
            this.pnlBottom.Location = new System.Drawing.Point(10, 686);
            this.pnlBottom.Size = new System.Drawing.Size(1451, 35);
            this.pnlBottom.Controls.SetChildIndex(this.chkSTTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtNoCu, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienKhachDua, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienPhaiTra, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 215);
            this.tabFormInfo.Size = new System.Drawing.Size(1464, 477);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new System.Drawing.Size(1456, 435);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1456, 435);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1447, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new System.Drawing.Point(0, 35);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 25;
            this.g.Size = new System.Drawing.Size(1454, 403);
            this.g.DeleteRow += new PrineVo.DeleteRowEvent(this.g_OnDeleteRow);
            this.g.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.g_AfterSelChange);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(180, 1);
            this.pnTop.Size = new System.Drawing.Size(1286, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 213);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(1070, 410);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(1080, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(370, 410);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Location = new System.Drawing.Point(5, 52);
            this.flpTopLeft.Size = new System.Drawing.Size(1170, 160);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new System.Drawing.Point(1181, 52);
            this.flpTopRight.Size = new System.Drawing.Size(285, 160);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1571, 1);
            // 
            // txtTongTienPhaiTra
            // 
            this.txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienPhaiTra.aaLabelWidth = 110;
            this.txtTongTienPhaiTra.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienPhaiTra.AllowEdit = false;
            this.txtTongTienPhaiTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienPhaiTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienPhaiTra.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.txtTongTienPhaiTra.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongTienPhaiTra.Label = "Tổng phải trả";
            this.txtTongTienPhaiTra.Location = new System.Drawing.Point(1042, 4);
            this.txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
            this.txtTongTienPhaiTra.Size = new System.Drawing.Size(241, 26);
            this.txtTongTienPhaiTra.TabIndex = 245;
            this.txtTongTienPhaiTra.Tag = "N";
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 102;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.txtTongTien.Label = "Tiền hóa đơn";
            this.txtTongTien.Location = new System.Drawing.Point(810, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 26);
            this.txtTongTien.TabIndex = 243;
            this.txtTongTien.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienKhachDua
            // 
            this.txtTienKhachDua.aaForeColor = System.Drawing.Color.Black;
            this.txtTienKhachDua.aaLabelWidth = 66;
            this.txtTienKhachDua.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienKhachDua.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienKhachDua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienKhachDua.BackColor = System.Drawing.Color.Transparent;
            this.txtTienKhachDua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienKhachDua.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.txtTienKhachDua.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTienKhachDua.Label = "Đặt cọc";
            this.txtTienKhachDua.Location = new System.Drawing.Point(1283, 5);
            this.txtTienKhachDua.Name = "txtTienKhachDua";
            this.txtTienKhachDua.Size = new System.Drawing.Size(159, 26);
            this.txtTienKhachDua.TabIndex = 241;
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 80;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(193, 4);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(204, 26);
            this.txtTienHang.TabIndex = 242;
            // 
            // txtNoCu
            // 
            this.txtNoCu.aaForeColor = System.Drawing.Color.Gray;
            this.txtNoCu.aaLabelWidth = 55;
            this.txtNoCu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNoCu.AllowEdit = false;
            this.txtNoCu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtNoCu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoCu.BackColor = System.Drawing.Color.Transparent;
            this.txtNoCu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoCu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.txtNoCu.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtNoCu.Label = "Nợ cũ";
            this.txtNoCu.Location = new System.Drawing.Point(4, 4);
            this.txtNoCu.Name = "txtNoCu";
            this.txtNoCu.Size = new System.Drawing.Size(189, 26);
            this.txtNoCu.TabIndex = 244;
            this.txtNoCu.Tag = "S";
            this.ToolTip1.SetToolTip(this.txtNoCu, "Click vào để hiển thị nợ củ");
            this.txtNoCu.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtNoCu_aaTextChanged);
            this.txtNoCu.adClick += new PrineVo.adClickEventHandler(this.txtNoCu_adClick);
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tổng tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(403, 4);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(203, 26);
            this.txtTienCK.TabIndex = 33;
            // 
            // chkSTTien
            // 
            this.chkSTTien.aaLabel = "Tiền CK";
            this.chkSTTien.AutoSize = true;
            this.chkSTTien.BackColor = System.Drawing.Color.Transparent;
            this.chkSTTien.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkSTTien.Label = "Tiền CK";
            this.chkSTTien.Location = new System.Drawing.Point(612, 8);
            this.chkSTTien.Margin = new System.Windows.Forms.Padding(4);
            this.chkSTTien.Name = "chkSTTien";
            this.chkSTTien.Size = new System.Drawing.Size(78, 24);
            this.chkSTTien.TabIndex = 246;
            this.chkSTTien.Text = "Tiền CK";
            this.chkSTTien.UseCustomBackColor = false;
            this.chkSTTien.UseCustomForeColor = false;
            this.chkSTTien.UseSelectable = false;
            this.chkSTTien.UseStyleColors = false;
            this.chkSTTien.UseVisualStyleBackColor = false;
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.BackColor = System.Drawing.Color.White;
            this.ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(239, 80);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Image = ((System.Drawing.Image)(resources.GetObject("tlsTaoPTTienMat.Image")));
            this.tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(238, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(238, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // ctmTheVipActions
            // 
            this.ctmTheVipActions.BackColor = System.Drawing.Color.White;
            this.ctmTheVipActions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTheVipActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsCTKM,
            this.tlsTheVip});
            this.ctmTheVipActions.Name = "ctmTheVipActions";
            this.ctmTheVipActions.Size = new System.Drawing.Size(169, 80);
            // 
            // tlsCTKM
            // 
            this.tlsCTKM.Image = ((System.Drawing.Image)(resources.GetObject("tlsCTKM.Image")));
            this.tlsCTKM.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsCTKM.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsCTKM.Name = "tlsCTKM";
            this.tlsCTKM.Size = new System.Drawing.Size(168, 38);
            this.tlsCTKM.Text = "C.Trình K.Mãi";
            this.tlsCTKM.Click += new System.EventHandler(this.TlsCTKM_Click);
            // 
            // tlsTheVip
            // 
            this.tlsTheVip.Name = "tlsTheVip";
            this.tlsTheVip.Size = new System.Drawing.Size(168, 38);
            this.tlsTheVip.Text = "Thẻ VIP";
            this.tlsTheVip.Click += new System.EventHandler(this.TlsTheVip_Click);
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaAcceptNextControl = false;
            this.cboBarcode.aaCodeWidth = 250;
            this.cboBarcode.aaLabel = "Quét Barcode / QR Code";
            this.cboBarcode.aaLabelWidth = 180;
            this.cboBarcode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBarcode.BackColor = System.Drawing.Color.White;
            this.cboBarcode.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBarcode.Label = "Quét Barcode / QR Code";
            this.cboBarcode.Location = new System.Drawing.Point(3, 10);
            this.cboBarcode.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboBarcode.Name = "cboBarcode";
            this.cboBarcode.Size = new System.Drawing.Size(444, 27);
            this.cboBarcode.TabIndex = 10002;
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.aaForeColor = System.Drawing.Color.Black;
            this.txtSoLuong.aaLabelWidth = 30;
            this.txtSoLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLuong.AllowEdit = false;
            this.txtSoLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            this.txtSoLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuong.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new System.Drawing.Point(448, 11);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(64, 26);
            this.txtSoLuong.TabIndex = 33;
            this.txtSoLuong.Tag = "";
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblTonKho.Location = new System.Drawing.Point(520, 16);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(125, 15);
            this.lblTonKho.TabIndex = 10004;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho : ";
            this.lblTonKho.Visible = false;
            // 
            // grpBarcode
            // 
            this.grpBarcode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBarcode.Controls.Add(this.lblTonKho);
            this.grpBarcode.Controls.Add(this.cboBarcode);
            this.grpBarcode.Controls.Add(this.txtSoLuong);
            this.grpBarcode.Location = new System.Drawing.Point(0, -5);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Size = new System.Drawing.Size(1457, 40);
            this.grpBarcode.TabIndex = 10003;
            this.grpBarcode.TabStop = false;
            // 
            // S04F_HoaDonSuaChua
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1471, 731);
            this.Name = "S04F_HoaDonSuaChua";
            this.Text = "PHIẾU SỬA CHỮA";
            this.Load += new System.EventHandler(this.S04F_HoaDonSuaChua_Load);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuBottom.ResumeLayout(false);
            this.ctmTheVipActions.ResumeLayout(false);
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

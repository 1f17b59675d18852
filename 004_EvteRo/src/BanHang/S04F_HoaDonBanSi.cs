/*
 * Drives an invoice entry form built on SydaraFormChungTu. Attribute-declared header, footer and
 * barcode-bar editors sit beside the grid g, which edits the entity's item table. Lines reach the
 * grid from scanBox, from the grid's MaBienThe combo, from order or receipt searches, from
 * multi-pick and from promotions, and most of these paths finish in TinhTongTien, which runs
 * entity.CalculateTotals and copies the info-row totals back into the footer. BeforeSave validates
 * and sets ghiSoOnSave, which Save (reconcile the info totals against the items plus ChiPhi, write
 * both tables, post) and AfterSave read. Printing loads data on worker threads and posts each step
 * back to a captured synchronization context through a weak reference to the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using TalriRo;
using TalriRo.DataFuncs;
using TalriRo.Invoices;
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
using EvteRo.BanHang.BanLeV2;
using EvteRo.EInvoice.Forms;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.Pos_Common;
using EvteRo.Pos_KhuyenMai;
using EvteRo.Pos_ThuChi;

using EvteRo.Pos_BanHang;
using EvteRo.Pos_Kho;
using EvteRo.Modules;

namespace EvteRo.BanHang
{
    [MenuForm("lblS202_HoaDonBanSi")]
    public partial class S04F_HoaDonBanSi : SydaraFormChungTu
    {
        /// <summary>
        /// Fixed header height of 160 handed to the base form through this nullable override.
        /// </summary>
        protected override int? DynamicHeaderHeightOverride => 160;
        /// <summary>
        /// The customer, store, tax rate, ChiPhi and MaKHTT handlers return early when this is
        /// true, so changing those combos in view mode leaves the grid and the totals alone.
        /// </summary>
        private bool IsViewMode => Entity.IsViewMode;


        #region properity


        /// <summary>
        /// Top-left header field: the attribute names the info-row column, the lookup type and the
        /// width. A change of customer fills address, phone, name, price list, sales fields and
        /// payment days in cboMaKH_aaItemChanged.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaKH { get; set; }

        /// <summary>
        /// Phone and address are overwritten from the customer record on every customer change, and
        /// cleared when the customer is emptied.
        /// </summary>
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Half)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Half)]
        public TextEditor txtDiaChi { get; set; }

        /// <summary>
        /// Price list. The scan box reads it lazily as its product source, BtnTaoMaVo passes it on,
        /// and a customer change sets it only when the customer record has a non-empty MaBG.
        /// </summary>
        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// Suggestions come from DanhMucs.GetListDCGiaoHang on a background run and are added on
        /// the control's own thread through Invoke.
        /// </summary>
        [FieldTLeft("DcGiaoHang", Label = "ĐC G/Hàng", Width = FieldWidth.Half)]
        public TextEditor txtDcGiaoHang { get; set; }

        /// <summary>
        /// Its display name is exported as TenNVGH by PopulateDtInfo.
        /// </summary>
        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Label = "NV giao hàng", Width = FieldWidth.Half)]
        public SydaraComboBox cboNVGiaoHang { get; set; }

        /// <summary>
        /// Pressing Enter here moves focus to the grid (txtGhiChu_aaKeyDown).
        /// </summary>
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Half)]
        public TextEditor txtGhiChu { get; set; }

        /// <summary>
        /// Shown only when PosThietLap.BKHDSiBulkUpdateHoaDon is set, together with txtSoSeri and
        /// dtpNgayHoaDon.
        /// </summary>
        [FieldTLeft("SoHoaDon", Label = "Số nội bộ", Width = FieldWidth.Half)]
        public TextEditor txtSoHoaDon { get; set; }

        /// <summary>
        /// NewMode sets this to now; on a new form dtpNgayLap_Validated copies the creation date
        /// into it.
        /// </summary>
        [FieldTLeft("NgayHoaDon", Label = "Ngày giao", Width = FieldWidth.Half)]
        public DateEditor dtpNgayHoaDon { get; set; }

        /// <summary>
        /// A customer change fills this from the customer's SalespersonID only while it is still
        /// empty, so a value already chosen is kept.
        /// </summary>
        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaNVKD { get; set; }
        /// <summary>
        /// Bound to MaDa through LookupDuAn; no handler in this class reads or writes it.
        /// </summary>
        [FieldTLeft("MaDa", typeof(LookupDuAn), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaDa { get; set; }
        /// <summary>
        /// Header store: new grid rows take its value and name, GetDataForSave copies it into items
        /// whose MaKho is empty, and a change goes through PosKhos.ProcessChangeKho.
        /// </summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaKho { get; set; }

        /// <summary>
        /// Set to AllowEdit = false in both ReadOnlyMode and EditMode.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Two)]
        public TextEditor txtID2 { get; set; }

        /// <summary>
        /// Its Validated handler may adjust the time of day and pushes the value into
        /// dtpNgayTT.NgayLap and the info row.
        /// </summary>
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Two)]
        public DateTimeEditor dtpNgayLap { get; set; }
        /// <summary>
        /// Visible only with PosThietLap.QLTuoiNo; its NgayLap follows dtpNgayLap and its SoNgayNo
        /// comes from the customer's DebtLimitDay or the MaKHTT row's SoNgayTT.
        /// </summary>
        [FieldTRight("NgayTT", Label = "Hạn TT", Width = FieldWidth.Two)]
        public SydaraNgayTT dtpNgayTT { get; set; }

        /// <summary>
        /// Editable only when PosThietLap.ApTheoTyLeCKMaster is on; txtTienCKMaster is editable
        /// only when it is off, so exactly one of the two drives CalculateTienCK.
        /// </summary>
        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.Half)]
        public SydaraNumber txtCK { get; set; }

        /// <summary>
        /// Validating it calls CalculateTienCK with false, the amount-driven direction, then
        /// recomputes totals.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "Tiền CK", Width = FieldWidth.Half)]
        public SydaraNumber txtTienCKMaster { get; set; }

        /// <summary>
        /// The selected item's aaValueName is parsed as a number (0 when it cannot be) for the VAT
        /// of new rows and for multi-pick.
        /// </summary>
        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.Half)]
        public SydaraComboBox cboThueSuat { get; set; }

        /// <summary>
        /// Read-only; TinhTongTien fills it from the info row's TienThue.
        /// </summary>
        [FieldTRight("TienThue", Label = "Tiền thuế", Width = FieldWidth.Half)]
        public SydaraNumber txtTienThue { get; set; }

        /// <summary>
        /// The selected item's GhiSo flag decides whether a save posts and whether the receipt menu
        /// button is shown.
        /// </summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Two)]
        public DropdownEditor cboTrangThaiCT { get; set; }


        /// <summary>
        /// Filled from the customer combo's name on customer change and on order import.
        /// </summary>
        [FieldBLeft("TenKH", Label = "Tên KH", Width = FieldWidth.Two)]
        public TextEditor txtTenKH { get; set; }

        /// <summary>
        /// Visible only when PosThietLap.PTChuyenDoiDTCongNo is set.
        /// </summary>
        [FieldBLeft("MaKH2", typeof(LookupKhachHangIsNganHang), Width = FieldWidth.Two)]
        public SydaraComboBox cboMaKH2 { get; set; }

        /// <summary>
        /// Must not exceed txtTienHang when PTChuyenDoiDTCongNo is on (CheckDataBeforeSave); below
        /// 1 the transfer receipt menu does nothing.
        /// </summary>
        [FieldBLeft("TienChuyenNo", Label = "Tiền NH trả", Width = FieldWidth.Half)]
        public SydaraNumber txtTienChuyenNo { get; set; }

        /// <summary>
        /// Both this combo and the read-only txtMaHopDong further down are declared on the
        /// MaHopDong column.
        /// </summary>
        [FieldBLeft("MaHopDong", typeof(LookupHopDong), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaHopDong { get; set; }

        /// <summary>
        /// These four sales-analysis combos are shown only with PosThietLap.YTPTBanHang and are
        /// filled from the customer record on customer change.
        /// </summary>
        [FieldBLeft("SalesChannelID", Label = "Kênh BH", Width = FieldWidth.Half)]
        public SydaraComboBox cboSalesChannelID { get; set; }

        [FieldBLeft("SalesOriginID", Label = "Nguồn BH", Width = FieldWidth.Half)]
        public SydaraComboBox cboSalesOriginID { get; set; }

        [FieldBLeft("SalesSupervisorID", typeof(LookupNhanVien), Label = "Giám sát BH", Width = FieldWidth.Half)]
        public SydaraComboBox cboSalesSupervisorID { get; set; }

        [FieldBLeft("SalesSegmentID", Label = "Thị trường", Width = FieldWidth.Half)]
        public SydaraComboBox cboSalesSegmentID { get; set; }


        /// <summary>
        /// Shown only with PosThietLap.QLDaTienTe; its aaValueName is stored as TyGia in
        /// PrepareSaveData.
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }


        /// <summary>
        /// Selecting a row here sets dtpNgayTT's day count from that row's SoNgayTT.
        /// </summary>
        [FieldBRight("MaKHTT", typeof(LookupKHTT))]
        public SydaraComboBox cboMaKHTT { get; set; }


        /// <summary>
        /// NewMode fills it with CurrentUser.MaCNBP.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CN Bộ phận")]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("SoSeri", Label = "Số seri")]
        public TextEditor txtSoSeri { get; set; }

        /// <summary>
        /// Holds the ID1 of the imported order(s); when non-empty BeforeSave passes it with ';' to
        /// S00F_XuLyCatChuoi to read that order's customer and compare it with cboMaKH.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Label = "Mã đơn hàng")]
        public TextEditor txtID1Ref { get; set; }

        [FieldBRightReadOnly("ID2Ref", Label = "Số đơn hàng")]
        public TextEditor txtID2Ref { get; set; }

        /// <summary>
        /// The order import writes the order's TenHD here.
        /// </summary>
        [FieldBRightReadOnly("MaHopDong", Label = "Tên đơn hàng")]
        public TextEditor txtMaHopDong { get; set; }

        /// <summary>
        /// NewMode sets it to CurrentUser.EmpID, and DoSetEnableControl disables it in every mode.
        /// </summary>
        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }


        /// <summary>
        /// Deposit shown in the footer; subtracted in the printed amounts, hidden when
        /// PosThietLap.HDSiHideTienCoc is on, and locked by AfterEdit once money has been received.
        /// </summary>
        [FieldFooter("TienKhachDua", Label = "Đặt cọc", Order = 10, ValueColor = "#007ACC", LabelColor = "#000000")]
        public SydaraNumber txtTienKhachDua { get; set; }

        /// <summary>
        /// Hidden footer checkbox; the invoice-level promotion checks it on the amount path and
        /// clears it on the percent path.
        /// </summary>
        [FieldFooter("STTien", Label = "Sửa trường tiền", Order = 15, Hidden = true)]
        public AdaCheckBox chkSTTien { get; set; }

        /// <summary>
        /// Kept equal to txtNoCu plus txtTongTien by both text-change handlers, by g_AfterEdit and
        /// by TinhTongTien.
        /// </summary>
        [FieldFooter("TongTienPhaiTra", Label = "Tổng phải trả", Order = 20, ValueColor = "#007ACC", ControlTag = "N")]
        public SydaraNumber txtTongTienPhaiTra { get; set; }

        /// <summary>
        /// Its text change recomputes txtTongTienPhaiTra.
        /// </summary>
        [FieldFooter("TongTien", Label = "Tiền hóa đơn", Order = 30, ValueColor = "#007ACC")]
        public SydaraNumber txtTongTien { get; set; }

        [FieldFooter("TienCK", Label = "Tổng Tiền CK", Order = 40, ValueColor = "#007ACC", LabelColor = "#000000")]
        public SydaraNumber txtTienCK { get; set; }

        [FieldFooter("TienHang", Label = "Tiền hàng", Order = 50, ValueColor = "#007ACC")]
        public SydaraNumber txtTienHang { get; set; }

        /// <summary>
        /// Left-aligned footer; clicking it reloads the value through LoadNoCu, and it is shown
        /// only with PosThietLap.CongNoHDS.
        /// </summary>
        [FieldFooter("NoCu", Label = "Nợ cũ", Align = FooterAlign.Left, Order = 10, ValueColor = "#007ACC", ControlTag = "S")]
        public SydaraNumber txtNoCu { get; set; }

        // Bar sản phẩm (inline) & tiền vận chuyển — khai báo qua [FieldBarcodeBar],
        // gắn vào tabPageInfo.


        [FieldBarcodeBar(Order = 10, Width = 506, Height = 32, ControlTag = "N")]
        private PosScanBox scanBox { get; set; }

        /// <summary>
        /// Bound to the grid and the store combo in Setupform; DoSetEnableControl shows it only
        /// with PosThietLap.ViewTonKhoHDS.
        /// </summary>
        [FieldBarcodeBar("Mã hàng : - Tồn kho :", Order = 20, ForeColor = "#F37735")]
        public StatusLabel lblTonKho { get; set; }

        /// <summary>
        /// Right-side bar field on column ChiPhi; its Validated handler writes the value into the
        /// info row, and Save adds it to TongTien.
        /// </summary>
        [FieldBarcodeBar("Tiền vận chuyển", Column = "ChiPhi", Align = BarcodeBarAlign.Right, Order = 10)]
        public SydaraNumber txtChiPhi { get; set; }

        #endregion
        /// <summary>
        /// Four field panels are returned; the footer and barcode-bar fields use their own
        /// attributes.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.Left,
                    FieldCategory.BottomLeft, FieldCategory.BottomRight , FieldCategory.Right };
        }

        /// <summary>
        /// Amount already received for this invoice, loaded in EditMode; it stays 0 on new forms,
        /// which skips the paid-amount checks in BeforeSave and the locking in AfterEdit.
        /// </summary>
        private double TienDaTra = 0;
        /// <summary>
        /// Blocks a second print while one is being prepared. PrintBC sets it; ContinuePrintBC
        /// clears it on a data mismatch or error, and CompletePrintBC clears it in its finally.
        /// </summary>
        private bool isPreparingPrint;
        /// <summary>
        /// Copy of the grid table taken in PreEdit and handed to LotDateHelper.ValidateTaoDonHang;
        /// it stays null until an edit starts.
        /// </summary>
        private DataTable dtItemOld;
        /// <summary>
        /// Receipt number found in Setupform; a non-empty value shows btnHuyCanTru, and the cancel
        /// click empties it.
        /// </summary>
        private string phieuthucantru = "";
        /// <summary>
        /// Computed in BeforeSave and read by Save (whether and how to post) and AfterSave (receipt
        /// menu button); it starts as true.
        /// </summary>
        private bool ghiSoOnSave = true;

        /// <summary>
        /// Chains to the main constructor with an empty ID1 and copy set to false.
        /// </summary>
        public S04F_HoaDonBanSi() : this("", false)
        {
        }

        public S04F_HoaDonBanSi(string ID1 = "", bool copy = false)
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates grpBarcode and the two flow panels
            // the builder fills; the entity is created only after the bar is built.
            BarcodeBarBuilder.Build(this, grpBarcode, flpBarcodeLeft, flpBarcodeRight);
            entity = new HoaDonSiEntity(ID1, copy);
        }

        /// <summary>
        /// Wires editor events, grid combo editors and lookups, then reads settings that decide
        /// visibility.
        /// </summary>
        protected override void Setupform()
        {
            txtNoCu.aaTextChanged += new aaTextChangedEventHandler(txtNoCu_aaTextChanged);
            txtNoCu.adClick += new adClickEventHandler(txtNoCu_adClick);
            txtTongTien.aaTextChanged += new aaTextChangedEventHandler(txtTongTien_aaTextChanged);
            ToolTip1.SetToolTip(txtNoCu, "Click vào để hiển thị nợ củ");

            // The row binder fills product rows using cboMaKho, cboMaKH and the GiaBan column.
            g.RowBinder = new HangHoaBanRowBinder(g, cboMaKho, cboMaKH, "GiaBan");

            lblTonKho.Bind(g, cboMaKho);

            // Hooks the scan box only after the price list and store combos exist, since its
            // product source reads them.
            SetupScanBox();

            cboMaKH.aaItemChanged += new EventHandler(cboMaKH_aaItemChanged);
            ToolTip1.SetToolTip(cboMaKH, "xem nợ củ nhanh click vào ô nợ củ góc dưới cùng");
            cboMaKH.aaVisibleAddNew = true;
            // The bank-transfer customer combo shows only when PosThietLap.PTChuyenDoiDTCongNo is
            // on.
            cboMaKH2.Visible = PosThietLap.PTChuyenDoiDTCongNo;
            // Quản lý tuổi nợ
            dtpNgayTT.Visible = PosThietLap.QLTuoiNo;

            cboMaKho.aaItemChanged += new EventHandler(cboMaKho_aaItemChanged);

            cboMaKHTT.aaItemChanged += new EventHandler(cboMaKHTT_aaItemChanged);

            LookupSalesChannel.ComboMaster(cboSalesChannelID, false);
            LookupSalesSegment.ComboMaster(cboSalesSegmentID);
            cboSalesOriginID.LookupKey = typeof(LookupSalesOrigin);

            cboTrangThaiCT.aaItemChanged += new EventHandler(cboTrangThaiCT_aaItemChanged);

            txtTienCKMaster.Validated += new EventHandler(TxtTienCKMaster_Validated);
            txtCK.Validated += new EventHandler(txtCK_Validated);

            // Phí vận chuyển (inline) — tính lại tổng khi rời ô
            txtChiPhi.Validated += new EventHandler(txtChiPhi_Validated);

            // Diễn giải: Enter đưa con trỏ về lưới
            txtGhiChu.KeyDown += new KeyEventHandler(txtGhiChu_aaKeyDown);

            dtpNgayLap.Validated += dtpNgayLap_Validated;
            // Every change of the creation date is pushed into the due-date control, which uses it
            // as its base date.
            dtpNgayLap.ValueChanged += (s, e) =>
            {
                if (dtpNgayTT != null) dtpNgayTT.NgayLap = dtpNgayLap.Value;
            };

            cboThueSuat.HideCode = false;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;

            // Choosing an item in the MaBienThe column combo goes to sfBarcode_aaItemSelected.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan",
                null, sfBarcode_aaItemSelected, null);

            LookupKho.ComboGrid_MaKho(g);
            LookupViTriKhoTon.ComboGrid_ViTriKhoTon(g);
            LotDateLookup.ComboGrid_LotDate(g);
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
            LookupGridCongDoanSX.ComboGrid_CongDoanSX(g);
            LookupDVTMaHang.ComboGrid_DVT(g);
            // Price history combo for GiaBan; @MaKH is read from cboMaKH so the history belongs to
            // the current customer.
            g.RegisterComboEditor(Cols.GiaBan, "LookupLichSuGiaBan", (FlatGridComboEditor cbo) =>
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
            });
            g.RegisterComboEditor(Cols.CK, "LookupLichSuCk");

            // Status choices depend on the entity's counter code.
            EvteRo.Lookup.Handlers.LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);

            visibletaothu();

            // Looks up an offset receipt for this ID1; btnHuyCanTru is shown only when one exists.
            phieuthucantru = PosThuChis.GetPhieuThuCanTruHDS(entity.ID1);
            QuickButtonVisible("btnHuyCanTru", !StringUtils.IsNullOrEmpty(phieuthucantru));
        }

        /// <summary>
        /// Optional buttons depend on settings; btnMenuBottom, btnTransaction and btnHuyCanTru are
        /// always added. Later code shows and hides buttons by these names through
        /// QuickButtonVisible and QuickButtonEnabled, so a renamed button would no longer be
        /// toggled.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();

            if (PosThietLap.IsQLHDDT)
                buttons.Add(ButtonEvent.WithClick("btnTaoEInvoice", "Tạo hóa đơn điện tử", BtnTaoEInvoice_Click));
            if (PosThietLap.IsQLVoBia)
                buttons.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", BtnTaoMaVo_Click));
            if (PosThietLap.IsQLDonHang)
                buttons.Add(ButtonEvent.WithClick("btnTimHD", "Tìm đơn hàng", btnTimHD_Click));
            if (PosThietLap.IsCanhBao)
                buttons.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            // The receipt button carries ctmMenuBottom as its context menu and opens the same menu
            // on click.
            buttons.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click, btn => btn.ContextMenuStrip = ctmMenuBottom));
            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn mã hàng", btnChonMaHang_Click));
            if (PosThietLap.QuanLyTheVip || PosThietLap.QuanLyCTKM)
                buttons.Add(ButtonEvent.WithClick("btnKMai", "C.Trình K.Mãi", btnKMai_Click));
            buttons.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử mua hàng", btnTransaction_Click));
            buttons.Add(ButtonEvent.WithClick("btnHuyCanTru", "Hủy cấn trừ", btnHuyCanTru_Click));
            if (PosThietLap.QuanLyNhanGiaCong)
                buttons.Add(ButtonEvent.WithClick("btnTimPhieuNhap", "Tìm phiếu nhận", btnTimPhieuNhap_Click));


            return buttons;
        }

        /// <summary>
        /// Opens a multi-select search over S04S_TaoHDS_PNK, grouped by ID2Ref, with receipt
        /// number, customer and product filters and a hidden type of 0.
        /// </summary>
        protected void btnTimPhieuNhap_Click(object sender, EventArgs e)
        {
            var report = ReportDef.New("")
                .WithStore("S04S_TaoHDS_PNK")
                .WithGrid("S04S_TaoHDS_PNK.g")
                .WithGroupBy("ID2Ref")
                .WithShowOnGroup("TenHang", "TenKH", 1)
                .WithSystemParam(true, true, true, false)
                .AddTextbox("ID1", "Số phiếu")
                .ComboMaKH()
                .AddHidden("type", SqlDbType.Int, 0)
                .ComboMaHang();

            var form = new SearchChungTuSingle(new SearchRequest
            {
                Multiple = true,
                ReportMaster = report,
                OnSelected = ctx =>
                {
                    // The selection is applied under UIBlock.Block, and Invoke keeps
                    // frmTimPhieuNhap_SelectItem on the form's thread.
                    UIBlock.Block(this, () =>
                    {
                        Invoke((MethodInvoker)delegate
                        {
                            frmTimPhieuNhap_SelectItem(ctx);
                        });
                    });
                }
            });
            form.Owner = this;
            form.Show();
        }

        /// <summary>
        /// Replaces all item rows with the chosen lines. Only columns present in ctx.dtItem are
        /// copied, and the quantity comes from the source's SoLuongCL, not its SoLuong. Each line
        /// adds one IDRefs entry, and every entry carries the same GhiChu, the IDItemReft list of
        /// the whole selection; three lines give three entries with identical GhiChu.
        /// </summary>
        private void frmTimPhieuNhap_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            Entity.ClearRows();
            List<string> processedColumns = DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow drItem in ctx.rowsItem)
            {
                var drNew = Entity.dtItem.NewRow();
                DataUtil.CopyRow(drItem, drNew, processedColumns);
                CoreCols.SetValue(Cols.SoLuong, drNew, CoreCols.GetDouble("SoLuongCL", drItem));

                Entity.dtItem.Rows.Add(drNew);
                // Line amounts are evaluated right after the row joins the table, TienHang first
                // and then ThanhTien.
                g.Eval(drNew, Cols.TienHang);
                g.Eval(drNew, Cols.ThanhTien);

                Entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, drNew),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, drNew),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = DataUtil.GetValueList(ctx.dtItem,Cols.IDItemReft)
                });
            }
            // Redraw is restored before totals are recomputed over the new rows.
            FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }

        /// <summary>
        /// Does nothing when no offset receipt is known; after cancelling, the field is emptied, so
        /// a second click returns at once, while the button stays visible.
        /// </summary>
        private void btnHuyCanTru_Click(object sender, EventArgs e)
        {
            if (StringUtils.IsNullOrEmpty(phieuthucantru))
                return;
            PosThuChis.HuyCanTru(phieuthucantru);
            phieuthucantru = "";
        }

        /// <summary>
        /// Passes the selected customer to PosBanHangs.Top10GiaoDichBan with this form as owner.
        /// </summary>
        private void btnTransaction_Click(object sender, EventArgs e)
        {
            PosBanHangs.Top10GiaoDichBan(this, cboMaKH.SelectedValue);
        }

        // ---------------------------------------------------------------------
        // Bar sản phẩm inline — handler của PosScanBox
        // ---------------------------------------------------------------------


        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            // Receives product rows from the scan box's popup and from ScanBox_CodeEntered; a null
            // row adds nothing.
            if (dr == null) return;
            try
            {
                g.Redraw = false;
                // A DataRow carrying this invoice's ID1 joins the item table first, then its grid
                // row is located.
                var drNew = entity.dtItem.NewRow();
                CoreCols.SetValue(Cols.ID1, drNew, entity.ID1);
                entity.dtItem.Rows.Add(drNew);
                var row = PosUIHelper.FindGridRow(g, drNew);
                // A row index below the fixed rows means no grid row shows the new DataRow, so it
                // is removed again; the finally block still runs, but the focus steps after it are
                // skipped.
                if (row < g.Rows.Fixed)
                {
                    // Không lưới nào nhận dòng
                    entity.dtItem.Rows.Remove(drNew);
                    return;
                }
                // g.Row is set first because BindCKVAT_AfterNewRow inside g_AfterAddRow takes no
                // row index.
                g.Row = row;
                // Applies the same defaults as a row added in the grid (quantity 1 if empty,
                // prices and amounts 0, ID1 and header store) before BindRow writes the product's
                // data.
                g_AfterAddRow(g, new C1.Win.C1FlexGrid.RowColEventArgs(row, g.Col));
                g.BindRow(dr, row, 1);

                // Giá đã gán sẵn theo bảng giá của popup — fallback khi binder không đổ hết.
                double giaSi = CoreCols.GetDouble("GiaBanSi", dr);
                // The fallback price is GiaBanSi, or GiaBanLe when GiaBanSi is 0; with GiaBanSi 0
                // and GiaBanLe 12000 the price is 12000.
                double giaLe = CoreCols.GetDouble("GiaBanLe", dr);
                if (giaSi == 0 && giaLe != 0) giaSi = giaLe;
                // Only when the bound GiaBan is still 0 or less is the fallback written to
                // GiaTruoc, DonGiaNet and GiaBan and the line totals re-evaluated.
                if (CoreCols.GetDouble(Cols.GiaBan, g, row) <= 0 && giaSi > 0)
                {
                    log.Warn("[cbBarcode] GiaBan chưa được bind cho {0}, gán lại {1}", CoreCols.GetString("Code", dr), giaSi);
                    g[row, "GiaTruoc"] = giaSi;
                    g[row, "DonGiaNet"] = giaSi;
                    g[row, "GiaBan"] = giaSi;
                    PosUIHelper.EvalLineTotals(g, row);
                }
                g.AfterFormat();
            }
            finally
            {
                // Runs on every exit, including the early return for an unmatched row.
                g.Redraw = true;
                TinhTongTien();
            }

            // Bắn mã xong trỏ lại vùng nhập mã, giữ nguyên focus cho Enter tiếp theo.
            this.ActiveControl = scanBox;
            // Puts the cursor back into the scan field for the next scan.
            scanBox.FocusScan();
        }

        /// <summary>
        /// Resets customer and tax, sets the delivery date to now, fills branch and creator from
        /// the current user, and restarts the due-date control at 0 days from the creation date.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = string.Empty;
            cboThueSuat.SelectedValue = string.Empty;
            dtpNgayHoaDon.Value = DateTime.Now;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            if (dtpNgayTT != null)
            {
                dtpNgayTT.NgayLap = dtpNgayLap.Value;
                dtpNgayTT.SoNgayNo = 0;
            }

            cboMaKH.Focus();

            // Populates system lists through Utils.Run.
            Utils.Run(() => SysList.Populate(this));

            // Old debt starts at 0 and MaHopDong at DBNull in the info row.
            CoreCols.SetValue(Cols.NoCu, entity.drInfo,0);
            CoreCols.SetValue(Cols.MaHopDong, entity.drInfo,System.DBNull.Value);

            // Hidden on a new invoice; AfterSave shows it again according to ghiSoOnSave.
            QuickButtonVisible("btnMenuBottom", false);
        }


        /// <summary>
        /// Each button is enabled only when the form is editable and the user is granted that
        /// button name.
        /// </summary>
        private void EnableEditOnlyButtons(bool enabled)
        {
            string[] buttons = { "btnTimHD", "btnChonMaHang", "btnKMai", "btnTimPhieuNhap" };
            foreach (var each in buttons)
            {
                QuickButtonEnabled(each, enabled && IsGranted(each));
            }
        }

        /// <summary>
        /// Only loads delivery-address suggestions and locks the document number.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;

        }

        /// <summary>
        /// Loads the amount received before the form is shown for editing.
        /// </summary>
        protected override void EditMode()
        {
            TienDaTra = PosBanHangs.GetTienDaTraHDS(entity.ID1);
            SetDataControl();
            txtID2.AllowEdit = false;
            // Places the grid editor at row 1, column 1 with no key.
            g.StartEdittingGrid(1, 1, '\0');
            // When more has been received than the invoice total, the receivable is updated and
            // the received amount read again, so the later BeforeSave check uses the refreshed
            // figure.
            if (TienDaTra > this.txtTongTien.NumValue)
            {
                PosBanHangs.UpdateCongNoPhaiThu_HDS(entity.ID1);
                TienDaTra = PosBanHangs.GetTienDaTraHDS(entity.ID1);
            }
        }

        /// <summary>
        /// Returns false to cancel the save. Steps run in order: base checks, totals refresh,
        /// filling save data, credit limit, field checks and customer match, period lock, lot/date
        /// warnings, paid-amount rules, and finally the posting decision.
        /// </summary>
        protected override bool BeforeSave()
        {
            // Row count before the base checks; if the base step changes the number of rows,
            // totals are recomputed to match.
            int loopTimes = g?.Rows.Count ?? 0;
            if (!base.BeforeSave())
                return false;
            CheckTimer?.Mark("base before save");
            if ((g?.Rows.Count ?? 0) != loopTimes)
            {
                TinhTongTien();
                CheckTimer?.Mark("tong tien 2");
            }
            // Save data is filled before the credit limit check, which reads txtTongTienPhaiTra.
            GetDataForSave();
            CheckTimer?.Mark("get data");
            //Kiểm tra hạn mức công nợ 
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
            {
                return false;
            }
            CheckTimer?.Mark("han muc cong no");
            // Field messages and the customer-mismatch message are joined and shown in one
            // warning.
            string mess = CheckDataBeforeSave();
            CheckTimer?.Mark("check data");
            // kiểm tra khách hàng có sửa  hợp đồng bị sửa so với đơn hàng không?
            string customerDonHang = "";
            if (!StringUtils.IsNullOrEmpty(txtID1Ref.Text))
            {
                customerDonHang = Convert.ToString(Db.QueryScalar(@"SELECT TOP(1) a.MaKH FROM dbo.S04T_DonDatHangBan_INFO a
                INNER JOIN (SELECT Ma FROM dbo.S00F_XuLyCatChuoi(@ID1Ref,';')) b ON a.ID1 = b.Ma", "@ID1Ref", SqlDbType.NVarChar, txtID1Ref.Text));
                CheckTimer?.Mark("kh don hang");
            }
            if (!string.IsNullOrEmpty(customerDonHang))
            {
                if (customerDonHang != cboMaKH.SelectedValue)
                {
                    mess += "\nkhách hàng đã bị thay đổi khác với đơn hàng, mã khách hàng trên đơn là: " + customerDonHang;
                }
            }

            if (!string.IsNullOrEmpty(mess))
            {
                Msg.Warning(mess);
                return false;
            }

            // The period-lock check runs only for new forms.
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            CheckTimer?.Mark("khoa so");

            //Xử lý validate
            if (PosThietLap.IsCanhBao)
            {
                // Both lot/date validations are merged; a null result means nothing to warn about,
                // otherwise the save goes on only if the dialog returns Yes.
                var dtVali = DataUtil.Merge(LotDateHelper.ValidateLotDateXuat(g, entity.ID1),
                    LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.HoaDonSi, dtItemOld));
                if (dtVali != null)
                {
                    CanhBaoLotDateDialog listh = new CanhBaoLotDateDialog(dtVali);


                    if (listh.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
                CheckTimer?.Mark("lot date");
            }
            // Edit-only rules that compare with money already received.
            if (IsNewForm == false)
            {
                // With 5,000,000 received and an invoice total of 4,000,000, the save is refused.
                if (TienDaTra > 0 && TienDaTra > txtTongTien.NumValue)
                {
                    Msg.Warning("Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");
                    return false;
                }
                //Trường hợp đã tạo phiếu thu mà chuyển trang thái về KGS
                if (PosThietLap.AR_QuanLyTinhTrang_HDS && TienDaTra > 0 && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedItem != null && !cboTrangThaiCT.SelectedItem.GhiSo)
                {
                    Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + cboTrangThaiCT.Text);
                    return false;
                }
            }

            // Posting is skipped only when status management is on, a status is chosen and that
            // status has GhiSo false; in every other case ghiSoOnSave is true. The right operand
            // is evaluated only when the left one is false, which means SelectedItem is then
            // non-null.
            ghiSoOnSave = !(PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedItem != null)
                || cboTrangThaiCT.SelectedItem.GhiSo;

            return true;
        }

        /// <summary>
        /// With multi-currency, the currency combo's aaValueName is stored as TyGia; otherwise the
        /// text "1".
        /// </summary>
        protected override void PrepareSaveData()
        {
            base.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
        }
        protected override void Save(DbExecutor db)
        {
            // Phiếu mới nhưng mã ID1 đã tồn tại → lấy mã mới.
            if (entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", entity.ID1))
            {
                // A new invoice whose ID1 already exists in the info table gets fresh IDs from
                // entity.LoadIDs, and every accessible item row takes the new ID1 before anything
                // is written.
                string ID1Old = entity.ID1;
                entity.LoadIDs();
                foreach (DataRow drItem in base.dtItem.Rows)
                {
                    if (DataUtil.CanAccess(drItem))
                        drItem["ID1"] = entity.ID1;
                }
                log.Info("[{0}] Newmode but exists, increased {1}", ID1Old, entity.ID1);
            }

            // Đối soát: Master (dtInfo[0]) = SUM(Item) + phí vận chuyển.
            double sumTienHang = 0, sumThanhTien = 0;
            // Totals of the accessible item rows; ChiPhi from the info row is added to the
            // ThanhTien sum. Items with TienHang 100 and 200, ThanhTien 110 and 220, plus ChiPhi
            // 30, give TienHang 300 and TongTien 360.
            foreach (DataRow drItem in base.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(drItem)) continue;
                sumTienHang += CoreCols.GetDouble(Cols.TienHang, drItem);
                sumThanhTien += CoreCols.GetDouble(Cols.ThanhTien, drItem);
            }
            sumThanhTien += CoreCols.GetDouble(Cols.ChiPhi, entity.drInfo);

            double hdTienHang = CoreCols.GetDouble(Cols.TienHang, entity.drInfo);
            double hdTongTien = CoreCols.GetDouble(Cols.TongTien, entity.drInfo);
            // A difference above 0.001 is only logged; the info row is overwritten with the item
            // sums either way.
            if (Math.Abs(hdTienHang - sumTienHang) > 0.001 || Math.Abs(hdTongTien - sumThanhTien) > 0.001)
            {
                log.Warn("[{0}] So tien INFO lech so voi ITEM: TienHang INFO={1:N2} vs ITEM={2:N2}, TongTien INFO={3:N2} vs ITEM={4:N2}. Cap nhat lai dtInfo theo ITEM.",
                    entity.ID1, hdTienHang, sumTienHang, hdTongTien, sumThanhTien);
            }
            CoreCols.SetValue(Cols.TienHang, entity.drInfo, sumTienHang);
            CoreCols.SetValue(Cols.TongTien, entity.drInfo, sumThanhTien);
            // dtInfo.Rows[0] có thể khác drInfo → đồng bộ cả row[0].
            if (base.dtInfo != null && base.dtInfo.Rows.Count > 0 && !object.ReferenceEquals(base.dtInfo.Rows[0], entity.drInfo))
            {
                // dtInfo.Rows[0] may be a different DataRow from entity.drInfo, so it is set too,
                // and the saved row carries the same sums.
                CoreCols.SetValue(Cols.TienHang, base.dtInfo.Rows[0], sumTienHang);
                CoreCols.SetValue(Cols.TongTien, base.dtInfo.Rows[0], sumThanhTien);
            }

            // Info is written keyed by ID1 and items keyed by ID through the same DbExecutor.
            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", base.dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", base.dtItem);

            // ghiSoOnSave true posts with flag 0; false on an existing invoice posts with flag 1;
            // false on a new invoice makes no posting call.
            if (ghiSoOnSave || !entity.IsNewMode)
                entity.GhiSo(db, VCTypes.HoaDonSi, VCTypes.HoaDonSi, ghiSoOnSave ? 0 : 1);


        }

        /// <summary>
        /// Queues the saved ID1 in HoaDonSiGhiSoQueue.
        /// </summary>
        protected override void AfterSave()
        {
            // Đẩy ID1 vào hàng đợi ghi sổ.
            HoaDonSiGhiSoQueue.Enqueue(entity.ID1);
            // The receipt button appears after save only when the save posted under ghiSoOnSave.
            QuickButtonVisible("btnMenuBottom", ghiSoOnSave);
        }

        /// <summary>Lấy dữ liệu trước khi lưu</summary>
        private void GetDataForSave()
        {
            // On a new form, unless AR_EditTimeLapPhieu_HDS allows editing the time, the creation
            // date keeps its day and takes the current time; a day picked at 00:00 and saved at
            // 14:05:09 is stored at 14:05:09 that day.
            if (IsNewForm && !PosThietLap.AR_EditTimeLapPhieu_HDS)
            {
                DateTime date = new DateTime(dtpNgayLap.Value.Year, dtpNgayLap.Value.Month, dtpNgayLap.Value.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                dtpNgayLap.Value = date;
                base.dtInfo.Rows[0]["NgayLap"] = date;
            }

            // Old debt is recomputed at every save, and written to the info row when
            // PosThietLap.CongNoHDS is on.
            LoadNoCu();

            base.dtInfo.Rows[0]["ID1"] = entity.ID1;
            base.dtInfo.Rows[0]["ID2"] = entity.ID2;

            // Fixed flags written on every save: not exported, not cancelled, SiLe 0, LoaiCT
            // "HDBH".
            base.dtInfo.Rows[0]["isExport"] = false;
            base.dtInfo.Rows[0]["Huy"] = 0;
            base.dtInfo.Rows[0]["SiLe"] = 0;
            base.dtInfo.Rows[0]["LoaiCT"] = "HDBH";

            // Creation and system timestamps are set only on the first save.
            if (entity.IsNewMode)
            {
                base.dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                base.dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
            }

            string MaKho = cboMaKho.SelectedValue;
            // Only accessible rows are touched: each takes the invoice ID1, Huy 0, the header
            // store when its own MaKho is empty, and TenHang copied into TenHang2.
            foreach (DataRow drItem in base.dtItem.Rows)
            {
                if (DataUtil.CanAccess(drItem))
                {
                    drItem["ID1"] = entity.ID1;
                    drItem["Huy"] = 0;
                    if (string.IsNullOrEmpty(Fields.ToText(drItem["MaKho"])))
                    {
                        drItem["MaKho"] = MaKho;
                    }
                    CoreCols.SetValue(Cols.TenHang2, drItem, CoreCols.GetString(Cols.TenHang, drItem));
                }
            }
            

            // With AR_ApGiaVonTamTinh_HDS, provisional cost is bound into GiaVon using the info
            // row's NgayLap.
            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
                g.BindGiaVonTamTinh(CoreCols.GetDateTime("NgayLap", base.dtInfo.Rows[0]), "GiaVon", false);


           
        }

        /// <summary>
        /// Does nothing unless PosThietLap.CongNoHDS is on. The creation date is sent as a
        /// "yyyy-MM-dd HH:mm:ss" string with the customer and this ID1, and the result goes both to
        /// txtNoCu and the info row.
        /// </summary>
        public void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS)
                return;
            double noCu = PosCongNo.GetNoCuHDS(dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss"), cboMaKH.SelectedValue, entity.ID1);
            txtNoCu.NumValue = noCu;
            base.dtInfo.Rows[0]["NoCu"] = noCu; // Lưu vào dtInfo
        }

        /// <summary>
        /// Returns all failed checks as one string; an empty string means the data passes.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var result = "";
            if (PosThietLap.PTChuyenDoiDTCongNo)
            {
                if (txtTienChuyenNo.NumValue > txtTienHang.NumValue)
                {
                    result += "Số tiền chuyển nợ không được lớn hơn tiền hàng.\r\n";
                }
            }
            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (cboTrangThaiCT.IsEmpty)
                {
                    result += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }

            double tongTienThu = PosBanHangs.GetTongTienThu_HDS(entity.ID1);
            // The invoice value here is TienHang + TienThue − TienCK + ChiPhi. With 1000 + 100 −
            // 50 + 0 = 1050 against 1200 already received, the save is refused; nothing is checked
            // when nothing has been received.
            if (txtTienHang.NumValue + txtTienThue.NumValue - txtTienCK.NumValue + txtChiPhi.NumValue < tongTienThu && tongTienThu > 0)
            {
                result += "Không lưu được hóa đơn này vì Tổng tiền bạn đã thu lơn hơn tiền hóa đơn, vui lòng kiểm tra xóa các phiếu thu liên quan \r\n";
            }
            // Common sale checks on number, customer, store, items and price list are appended.
            result += PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, entity.dtItem, null, cboMaBG, VCTypes.HoaDonSi);
            

            if (dtpNgayLap.IsEmpty)
                result += "\r\nNgày lập không được để trống.";

            return result;
        }

        /// <summary>
        /// Returning false keeps the form out of edit mode.
        /// </summary>
        protected override bool PreEdit()
        {
            var soPTThu = PosBanHangs.GetPTOfHDBS(entity.ID1);
            // Editing is refused when a receipt exists for this invoice and
            // PosThietLap.DaTaoPthuKhongChoSuaHoaDon is on.
            if (!string.IsNullOrEmpty(soPTThu) && PosThietLap.DaTaoPthuKhongChoSuaHoaDon)
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: " + soPTThu + ",  không được phép chỉnh sửa ");
                return false;
            }
            // Any return document for this invoice blocks editing, whatever the settings.
            var soPTH = PosBanHangs.GetKHTraHangOfHDBS(entity.ID1);
            if (!string.IsNullOrEmpty(soPTH))
            {
                Msg.Warning("Đã tạo phiếu trả hàng " + soPTH + " không được phép chỉnh sửa");
                return false;
            }
            // Snapshot of the grid table before edits, used later by the lot/date checks.
            dtItemOld = g.Table.Copy();


            return true;
        }

        protected override void AfterEdit()
        {
            // Once money has been received, customer, creation date and deposit are locked.
            if (TienDaTra > 0)//Nếu đã thu tiền thì không được sửa ngày
            {
                //disable sửa 1 số trường
                cboMaKH.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                txtTienKhachDua.AllowEdit = false;
            }
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Nothing is deleted when the period is locked; otherwise deletion gets DoClose as its
            // callback.
            if (entity.CheckKhoaSo()) return;
            PosBanHangs.DeleteHDSi(entity.ID1, entity.ID2, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

    

        /// <summary>
        /// Searches sales orders, with one or several selectable according to
        /// PosThietLap.ChonNhieuDonHangBan.
        /// </summary>
        protected void btnTimHD_Click(object sender, EventArgs e)
        {
            var report = ReportDef.New("")
                .WithStore("S04S_GetList_DDHBan")
                .WithGrid("S04F_BK_DonDatHang.g")
                .WithSystemParam(true, true, true, false)
                .ComboMaKH()
                .ComboNVLapPhieu()
                .ComboNVKD()
                .AddHidden("Type", SqlDbType.Int, 0)
                .ComboMaHang();

            var form = new SearchChungTu(new SearchRequest
            {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = report,
                GridDetailName = "S04F_DonDatHangBan.gSearch",
                OnSelected = ctx =>
                    {
                        UIBlock.Block(this, () =>
                        {
                            Invoke((MethodInvoker)delegate
                            {
                                frmDDH_SelectItem(ctx);
                            });
                        }
                        );

                    },
                OnCanSelect = selectedRows =>
                {
                    // Allows a selection only when the chosen orders carry exactly one distinct
                    // non-empty MaKH. Two orders of one customer give 1 and pass; two customers
                    // give 2 and warn; only empty MaKH values give 0 and are refused without a
                    // message.
                    var danhSachMaKH = new HashSet<string>();

                    foreach (var row in selectedRows)
                    {
                        string maKH = CoreCols.GetString(Cols.MaKH, row);
                        if (!string.IsNullOrEmpty(maKH))
                        {
                            danhSachMaKH.Add(maKH);
                        }
                    }

                    bool coTrung = danhSachMaKH.Count > 1;
                    if(coTrung)
                    {
                        Msg.Warning($"Các phiếu đã chọn không cùng khách hàng, vui lòng xem lại.\r\n");
                    }

                    return danhSachMaKH.Count == 1;
                },
                SetParam = setParam =>
                {
                    // The search opens filtered to the customer currently on the form.
                    setParam.Invoke(Cols.MaKH, cboMaKH.SelectedValue);
                },
                GetDetail = (_, ID1) => Db.FetchTable("S04S_GetDonDatHangBanItem",
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                    "@type", SqlDbType.Int, 0
                )
            });
            form.Owner = this;
            form.Show();
        }

        /// <summary>
        /// Export uses PopulateDtInfo with export set, which also adds the date-part columns.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dtInfo = PopulateDtInfo(true);
            ShowExport(dtInfo, "HoaDonBanSi");
        }
        /// <summary>
        /// Reads the customer from the info row rather than the combo, loads its delivery addresses
        /// off the UI thread, and adds them through the textbox's Invoke.
        /// </summary>
        private void SetDataControl()
        {
            //Load DiaChiGiaoHang
            Utils.Run(() =>
            {
                List<string> dtDcGiaoHang = DanhMucs.GetListDCGiaoHang(Fields.ToText( entity.drInfo[Cols.MaKH]));
                txtDcGiaoHang.Invoke((MethodInvoker)delegate
                {
                    txtDcGiaoHang.AddSuggestSource(dtDcGiaoHang);
                });
            });
           
        }

        /// <summary>
        /// Runs DoSetEnableControl on the form's thread when called from another thread.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate
                {
                    DoSetEnableControl(IsEnable);
                });
            }
            else
            {
                DoSetEnableControl(IsEnable);
            }
        }
        /// <summary>
        /// Totals, old debt and the creator combo stay read-only in every mode; the rest of the
        /// visibility follows settings.
        /// </summary>
        private void DoSetEnableControl(bool IsEnable)
        {
            EnableEditOnlyButtons(IsEnable);

            cboMaNVLap.Enabled = false;
            // The scan box accepts input only while the form is editable.
            scanBox.ReadOnly = !IsEnable;

            //tổng tiền
            txtTongTien.AllowEdit = false;
            txtTienThue.AllowEdit = false;
            //
            txtNoCu.AllowEdit = false;
            txtTongTienPhaiTra.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;

            // Ẩn yếu tố phân tích bán hàng
            PosUIHelper.ShowIfAllowed(PosThietLap.YTPTBanHang,
                cboSalesChannelID, cboSalesOriginID, cboSalesSegmentID, cboSalesSupervisorID);

            PosUIHelper.ShowIfAllowed(PosThietLap.IsQLDonHang,
                txtID1Ref, txtID2Ref, txtMaHopDong);

            PosUIHelper.ShowIfAllowed(PosThietLap.QLDaTienTe, cboMaTien);
            PosUIHelper.ShowIfAllowed(PosThietLap.PTChuyenDoiDTCongNo, cboMaKH2, txtTienChuyenNo);
            tlsTaoPTChuyenDTCN.Visible = PosThietLap.PTChuyenDoiDTCongNo;
            //Sửa thông tin, Sửa hóa đơn
            PosUIHelper.ShowIfAllowed(PosThietLap.BKHDSiBulkUpdateHoaDon, txtSoHoaDon, txtSoSeri, dtpNgayHoaDon);


            PosUIHelper.ShowIfAllowed(!PosThietLap.HDSiHideTienCoc, txtTienKhachDua);
            PosUIHelper.ShowIfAllowed(PosThietLap.CongNoHDS, txtNoCu);



            // Only one discount field is editable: with ApTheoTyLeCKMaster on, txtCK (percent) is
            // editable and txtTienCKMaster is not; with it off, the reverse. Both also need
            // editing to be allowed and granted.
            PosUIHelper.AllowEditIfGranted(IsEnable && !PosThietLap.ApTheoTyLeCKMaster, txtTienCKMaster);
            PosUIHelper.AllowEditIfGranted(IsEnable && PosThietLap.ApTheoTyLeCKMaster, txtCK);
            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;

            visibletaothu();
        }


        /// <summary>
        /// Changes the receipt button only in view mode. With status management on, an empty status
        /// or one whose GhiSo is false hides it; otherwise it is shown.
        /// </summary>
        private void visibletaothu()
        {
            if (entity.IsViewMode)
            {
                bool IsEnabled = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    if (cboTrangThaiCT.IsEmpty || !cboTrangThaiCT.SelectedItem.GhiSo)
                    {
                        IsEnabled = false;
                    }
                }
                QuickButtonVisible("btnMenuBottom", IsEnabled);
            }
        }

        /// <summary>
        /// Sum formulas first, then the saved grid layout named "S04F_HoaDonBanSi.g".
        /// </summary>
        protected override void FormatGrid()
        {
            // Công thức tổng các cột tiền
            PosBanHangs.FormatSumTotal(g);
            // Định dạng lưới theo cấu hình
            g.SetFormatGrid("S04F_HoaDonBanSi.g");
        }

        /// <summary>
        /// Two-stage asynchronous print. The customer, date, voucher and employee are read on the
        /// UI thread, the slow lookups run on a worker, and ContinuePrintBC picks up on the UI
        /// context.
        /// </summary>
        private void PrintBC()
        {
            if (isPreparingPrint)
            {
                Msg.Notify("Dữ liệu in đang được chuẩn bị.", "In ấn");
                return;
            }

            isPreparingPrint = true;
            try
            {
                TinhTongTien();
                string customerCode = cboMaKH.GetValue().ToString();
                DateTime reportDate = dtpNgayLap.Value;
                string voucherID = entity.ID1;
                bool loadOldDebt = PosThietLap.CongNoHDS;
                string employeeName = cboMaNVLap.aaValueName;
                string employeeCode = CoreCols.GetString("MaNVLap", entity.drInfo);
                // A weak reference keeps the pending tasks from holding the form alive; a closed
                // form only has its task's exception observed.
                var weakForm = new WeakReference<S04F_HoaDonBanSi>(this);
                // Without a current context, a new WindowsFormsSynchronizationContext is used for
                // posting.
                SynchronizationContext syncContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();

                // Old debt is loaded only with CongNoHDS and is null otherwise. The employee name
                // falls back to the TenKH_V value stored for the creator's code when the combo has
                // no name.
                Task.Run(() => new PrintDataPreload
                {
                    OldDebt = loadOldDebt
                        ? PosCongNo.GetNoCuHDS(reportDate.ToString("yyyy-MM-dd HH:mm:ss"), customerCode, voucherID)
                        : (double?)null,
                    EmployeeName = StringUtils.IsNullOrEmpty(employeeName)
                        ? DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", employeeCode, "TenKH_V")
                        : employeeName
                })
                .ContinueWith(task => PostToPrintContext(syncContext, () =>
                {
                    if (!weakForm.TryGetTarget(out var form) || form.IsDisposed || form.Disposing)
                        ObserveTask(task);
                    else
                        form.ContinuePrintBC(task, customerCode, reportDate, voucherID, weakForm, syncContext);
                }), TaskScheduler.Default);
            }
            catch (Exception ex)
            {
                isPreparingPrint = false;
                Msg.Warning("Không thể chuẩn bị dữ liệu in.", ex);
            }
        }

        /// <summary>
        /// Runs on the captured context. GetResult rethrows any preload failure into the catch,
        /// which resets the print flag and warns.
        /// </summary>
        private void ContinuePrintBC(Task<PrintDataPreload> preloadTask, string customerCode, DateTime reportDate, string voucherID,
            WeakReference<S04F_HoaDonBanSi> weakForm, SynchronizationContext syncContext)
        {
            try
            {
                PrintDataPreload preload = preloadTask.GetAwaiter().GetResult();
                // If the customer, creation date or ID1 changed while the preload ran, the loaded
                // debt belongs to other data, so printing stops and asks the user to print again.
                if (!string.Equals(customerCode, cboMaKH.GetValue().ToString(), StringComparison.Ordinal)
                    || reportDate != dtpNgayLap.Value
                    || !string.Equals(voucherID, entity.ID1, StringComparison.Ordinal))
                {
                    isPreparingPrint = false;
                    Msg.Notify("Dữ liệu hóa đơn đã thay đổi, vui lòng bấm In lại.", "In ấn");
                    return;
                }

                // The preloaded debt replaces the old-debt editor and the info row's NoCu before
                // totals are recomputed.
                if (preload.OldDebt.HasValue)
                {
                    txtNoCu.NumValue = preload.OldDebt.Value;
                    base.dtInfo.Rows[0]["NoCu"] = preload.OldDebt.Value;
                }

                TinhTongTien();
                // The request, with its item table copy and info table, is built on the UI thread;
                // only BuildPrintData runs on the worker.
                PrintDataRequest request = CreatePrintDataRequest(customerCode, reportDate, preload.EmployeeName);
                Task.Run(() => BuildPrintData(request))
                    .ContinueWith(task =>
                    {
                        // If posting fails, or the form is gone by then, the built DataSet is
                        // disposed instead of shown.
                        if (!PostToPrintContext(syncContext, () =>
                        {
                            if (!weakForm.TryGetTarget(out var form) || form.IsDisposed || form.Disposing)
                                DisposePrintResult(task);
                            else
                                form.CompletePrintBC(task);
                        }))
                        {
                            DisposePrintResult(task);
                        }
                    }, TaskScheduler.Default);
            }
            catch (Exception ex)
            {
                isPreparingPrint = false;
                Msg.Warning("Không thể chuẩn bị dữ liệu in.", ex);
            }
        }

        /// <summary>
        /// Shows the built DataSet as a report named after this form.
        /// </summary>
        private void CompletePrintBC(Task<DataSet> task)
        {
            DataSet ds = null;
            try
            {
                ds = task.GetAwaiter().GetResult();
                frmReport.ShowReport(this, ds, this.Name);
                // After ShowReport the variable is cleared so the finally does not dispose a
                // DataSet now held by the report; on failure it is still set and gets disposed.
                ds = null;
            }
            catch (Exception ex)
            {
                Msg.Warning("Không thể chuẩn bị dữ liệu in.", ex);
            }
            finally
            {
                ds?.Dispose();
                isPreparingPrint = false;
            }
        }

        /// <summary>
        /// A Post that throws InvalidOperationException returns false, so the caller can release
        /// what it would have handed over.
        /// </summary>
        private static bool PostToPrintContext(SynchronizationContext context, Action action)
        {
            try
            {
                context.Post(_ => action(), null);
                return true;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        /// <summary>
        /// Only a task that ran to completion has a Result to dispose; a faulted or cancelled one
        /// just has its exception observed.
        /// </summary>
        private static void DisposePrintResult(Task<DataSet> task)
        {
            if (task.Status == TaskStatus.RanToCompletion)
                task.Result.Dispose();
            else
                ObserveTask(task);
        }

        /// <summary>
        /// Reading Exception marks a faulted task's exception as observed, so it is not raised
        /// later as unobserved.
        /// </summary>
        private static void ObserveTask(Task task)
        {
            _ = task.Exception;
        }

        private PrintDataRequest CreatePrintDataRequest(string customerCode, DateTime reportDate, string employeeName)
        {
            return new PrintDataRequest
            {
                Item = entity.dtItem.Copy(),
                Info = PopulateDtInfo(false, new DynamicQrResult(), employeeName),
                CustomerCode = customerCode,
                ReceiptBefore = reportDate.AddDays(1),
                VoucherNo = CoreCols.GetString(Cols.ID2, entity.drInfo),
                Total = txtTongTien.NumValue
            };
        }

        /// <summary>
        /// Builds the report DataSet from dtInfo, dtItem and dtpthu. Once the tables are in the
        /// DataSet, the request's references are detached so its Dispose in the finally does not
        /// release them, and dsHH is cleared so the returned set survives; on an exception
        /// everything created so far is disposed.
        /// </summary>
        private static DataSet BuildPrintData(PrintDataRequest request)
        {
            DataSet dsHH = null;
            DataTable dtpThu = null;

            try
            {
                request.Item.TableName = "dtItem";
                DataUtil.AddColumn(request.Item, "TongTienHangVaDV", typeof(double));

                foreach (DataRow dr in request.Item.Rows)
                {
                    double thanhTien = CoreCols.GetDouble(Cols.ThanhTien, dr);
                    double tienCk2 = CoreCols.GetDouble(Cols.TienCK2, dr);
                    double tienCk = CoreCols.GetDouble(Cols.TienCK, dr);
                    double tienVat = CoreCols.GetDouble(Cols.TienVAT, dr);

                    // Per-row value = ThanhTien + TienCK2 + TienCK − TienVAT; a row with 1100, 0,
                    // 50 and 100 gets 1050.
                    CoreCols.SetValue("TongTienHangVaDV", dr, (thanhTien + tienCk2 + tienCk - tienVat));
                }

                DanhMucs.FillHangHoaExtra(request.Item);
                DanhMucs.FillLoaiGC(request.Item);

                // The QR is generated from the voucher number and the total captured on the UI
                // thread.
                request.Info.Rows[0]["DataVietQR"] = BankQrFactory.GetDynamicQr(request.VoucherNo, request.Total).QrCode;

                // The three most recent "Thu" rows for the customer before ReceiptBefore, newest
                // first, read WITH (NOLOCK).
                dtpThu = Db.QueryReturnTable(@"SELECT TOP(3) id2,NgayLap,HinhThuc,ID2Ref,TongThanhToan,MaNVLap,MaKH
FROM dbo.S05T_ThuChiTien WITH (NOLOCK)
WHERE ThuChi = 'Thu' AND MaKH = @MaKH AND NgayLap < @DenNgay
ORDER BY NgayLap DESC",
                    "@MaKH", SqlDbType.NVarChar, request.CustomerCode,
                    "@DenNgay", SqlDbType.DateTime, request.ReceiptBefore);
                dtpThu.TableName = "dtpthu";

                dsHH = new DataSet();
                dsHH.Tables.Add(request.Info);
                dsHH.Tables.Add(request.Item);
                dsHH.Tables.Add(dtpThu);

                // Cleared because the DataSet now owns dtpThu.
                dtpThu = null;
                request.DetachTables();

                DataSet result = dsHH;
                dsHH = null;
                return result;
            }
            finally
            {
                dtpThu?.Dispose();
                dsHH?.Dispose();
                request.Dispose();
            }
        }

        /// <summary>
        /// Carries the UI-thread snapshot to the worker and owns its tables until DetachTables
        /// hands them over.
        /// </summary>
        private sealed class PrintDataRequest : IDisposable
        {
            public DataTable Item { get; set; }
            public DataTable Info { get; set; }
            public string CustomerCode { get; set; }
            public DateTime ReceiptBefore { get; set; }
            public string VoucherNo { get; set; }
            public double Total { get; set; }

            public void DetachTables()
            {
                Item = null;
                Info = null;
            }

            public void Dispose()
            {
                Item?.Dispose();
                Info?.Dispose();
                Item = null;
                Info = null;
            }
        }

        /// <summary>
        /// OldDebt is null when CongNoHDS is off, which leaves NoCu untouched in ContinuePrintBC.
        /// </summary>
        private sealed class PrintDataPreload
        {
            public double? OldDebt { get; set; }
            public string EmployeeName { get; set; }
        }

        /// <summary>
        /// Builds the info table for export and print, with amounts in words. With TongTien
        /// 1,000,000, deposit 200,000, TienCK 50,000, NoCu 300,000 and TienThue 100,000:
        /// TienPhaiThu = 750,000, TongTienPhaiTra2 = 800,000, TongTienCoNoCu = 1,100,000 and
        /// TongTienHangVaDV = 950,000.
        /// </summary>
        private DataTable PopulateDtInfo(bool export = false, DynamicQrResult qrResult = null, string employeeName = null)
        {
            // A given employeeName is used as is; only when none is given and the combo shows no
            // name is the TenKH_V value looked up for the creator code.
            string MaNVLap = employeeName ?? cboMaNVLap.aaValueName;
            if (employeeName == null && StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                MaNVLap = DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", CoreCols.GetString("MaNVLap", entity.drInfo), "TenKH_V");
            }
            double tienPhaiThu = txtTongTien.NumValue - txtTienKhachDua.NumValue;
            double tongPhaithuKCK = txtTongTien.NumValue - txtTienCK.NumValue - txtTienKhachDua.NumValue;
            double TongTienCongNo = txtTongTien.NumValue + txtNoCu.NumValue - txtTienKhachDua.NumValue;
            var tongTienHangVaDV = txtTongTien.NumValue - txtTienThue.NumValue + txtTienCK.NumValue;

            // The QR is made here only when the caller passed none; the export path from btnF8
            // does so on the UI thread.
            DynamicQrResult dynamicImage = qrResult ?? BankQrFactory.GetDynamicQr(CoreCols.GetString("ID2", entity.drInfo), txtTongTien.NumValue);
            ExportTableBuilder builder = ExportTableBuilder.WithInfo(entity.dtInfo);
            // Day, month and year columns are added only for export.
            if (export)
                builder.WithNgayThangNam(0, true);
            builder.WithTienBangChu(0, "TongTien")
                .WithSetValue("NgayHT", CoreCols.GetDateTime("NgayHT", entity.drInfo))
                .WithSetValue("NoCu", txtNoCu.NumValue)
                .WithAddColumn("TienCKInfo", typeof(double), entity.drInfo["TienCKMaster"])
                .WithAddColumn("UrlVietQR", (object)typeof(string))
                .WithAddColumn("UrlVietQR2", (object)typeof(string))
                .WithAddColumn("TenNVLap", MaNVLap)
                .WithAddColumn("TenNVGH", cboNVGiaoHang.aaValueName)
                .WithAddColumn("TenNVKD", cboMaNVKD.aaValueName)
                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))
                .WithAddColumn("TienPhaiThu", typeof(double), tongPhaithuKCK)
                .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(tongPhaithuKCK))
                .WithAddColumn("TongTienPhaiTra2", typeof(double), tienPhaiThu)
                .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(tienPhaiThu))
                .WithAddColumn("TongTienCoNoCu", typeof(double), TongTienCongNo)
                .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(TongTienCongNo))
                .WithAddColumn("TongTienHangVaDV", typeof(double), tongTienHangVaDV)
                .WithAddColumn("TongTienHangVaDVTransalte", DataUtil.TranslateToText(tongTienHangVaDV))
                .WithAddColumn("DataVietQR", dynamicImage.QrCode);
            var _dtInfo = builder.Build();
            _dtInfo.TableName = "dtInfo";

            return _dtInfo;
        }

        /// <summary>
        /// Defaults for a new grid line: flags false, prices and amounts 0, the invoice's ID1 and
        /// the header store. Errors are logged and not rethrown.
        /// </summary>
        private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                g[e.Row, "KhuyenMai"] = false;
                g[e.Row, "STTien"] = false;
                g[e.Row, "STCK"] = false;

                // A quantity already present is kept; only an empty one becomes 1.
                if (g[e.Row, "SoLuong"] == DBNull.Value)
                    g[e.Row, "SoLuong"] = 1;

                g[e.Row, "CK"] = 0;
                g[e.Row, "GiaBan"] = 0;
                g[e.Row, "TienCK"] = 0;
                g[e.Row, "TienCK2"] = 0;
                g[e.Row, "TyLeVAT"] = 0;
                g[e.Row, "TienVAT"] = 0;
                g[e.Row, "ThanhTien"] = 0;
                g[e.Row, "TienHang"] = 0;

                g[e.Row, Cols.ID1] = entity.ID1;
                g[e.Row, Cols.MaKho] = cboMaKho.SelectedValue;
                g[e.Row, Cols.TenKho] = cboMaKho.SelectedName;

                // VAT rate from the tax combo's aaValueName (0 when not numeric) and the header CK
                // are applied to the new row.
                g.BindCKVAT_AfterNewRow(Fields.ToDouble(cboThueSuat.aaValueName, 0), txtCK.NumValue);

            }
            catch (Exception ex)
            {
                base.LogError(ex);
            }
        }

        /// <summary>
        /// Recalculates after a cell edit; Redraw is off until the finally, which always recomputes
        /// the full totals.
        /// </summary>
        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string Col = g.Cols[e.Col].Name;

                // Chấm giá
                g.CW_GridAfterEdit(Col);

                // Recalc giá khi sửa SoLuong/TenDVT/DoDai/DoRong/MoHinhGia
                if (CoreCols.Is(Cols.SoLuongCW, Col) || CoreCols.Is(Cols.SoLuong, Col) || CoreCols.Is(Cols.DoDai, Col) || CoreCols.Is(Cols.DoRong, Col)
                    || CoreCols.Is(Cols.TenDVT, Col) || CoreCols.Is(Cols.SoLuongM2, Col) || CoreCols.Is(Cols.MoHinhgia, Col))
                {
                    PosUIHelper.CapNhatGia(g, cboMaKH.SelectedValue);
                }

                // After a SoLuongCW edit, editing moves on from the price, and work amounts are
                // recalculated when IsQLM2 is on.
                if (CoreCols.Is(Cols.SoLuongCW, Col))
                {
                    PosUIHelper.StartEditAfterGia(g);
                    if (PosThietLap.IsQLM2)
                        PosUIHelper.CapNhatThanhTienGC(g);
                }
                else if (CoreCols.Is(Cols.DoDai, Col) || CoreCols.Is(Cols.DoRong, Col) || CoreCols.Is(Cols.SoLuongCW, Col) || CoreCols.Is(Cols.DonGiaGC, Col) || CoreCols.Is(Cols.SoLuongGC, Col))
                {
                    PosUIHelper.CapNhatThanhTienGC(g);
                    C1.Win.C1FlexGrid.Row r = g.Rows[g.Row];
                    g.Eval(r, "ThanhTien");
                    g.Eval(r, "SoLuong");
                }

                // Re-validate lot/date khi user sửa SoLuong/Lot/NgaySX/HanSD
                LotDateHelper.AfterEditXuat(g, Col);


                // Cộng dồn chênh lệch tổng tiền của dòng vừa sửa
                var rv = g.Rows[e.Row].DataSource as System.Data.DataRowView;
                if (rv != null)
                {
                    var gap = entity.RecalculateTotalsDifferential(rv.Row);
                    if (gap.Count > 0)
                    {
                        bool hasChange=false;
                        // The footer is touched only when at least one returned delta is non-zero.
                        foreach (var x in gap.Values) { if(x!=0){hasChange=true;break;} }
                        if(hasChange)
                        {
                            if(gap.TryGetValue("TienHang", out var d)) txtTienHang.NumValue=txtTienHang.NumValue+d;
                            if(gap.TryGetValue("TongTien", out d)) txtTongTien.NumValue=txtTongTien.NumValue+d;
                            if(gap.TryGetValue("TienThue", out d)) txtTienThue.NumValue=txtTienThue.NumValue+d;
                            if(gap.TryGetValue("TienCK", out d)) txtTienCK.NumValue=txtTienCK.NumValue+d;
                            if(gap.TryGetValue("TienCKMaster", out d)) txtTienCKMaster.NumValue=txtTienCKMaster.NumValue+d;
                            txtTongTienPhaiTra.NumValue=txtNoCu.NumValue+txtTongTien.NumValue;
                        }
                    }
                }
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }

        /// <summary>
        /// Toggling the KhuyenMai cell: checked zeroes GiaBan, ThanhTien and TienHang; unchecked
        /// puts GiaTruoc back into GiaBan and re-evaluates the line. Other columns are ignored.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            var colName = g.Cols[g.Col].Name;

            if (StringUtils.IsEqual("KhuyenMai", colName))
            {
                bool KhuyenMai = Fields.ToBool(g[g.Row, "KhuyenMai"]);
                if (KhuyenMai)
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
        /// Handles a pick in the MaBienThe grid combo: binds the product to the current row and
        /// starts editing SoLuong.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;

            string barCode = CoreCols.GetString("Code", dr);
            log.Debug("[sfBarcode] Start {0}", barCode);
            PosUIHelper.BindRowThenStartEdit(g, dr, null, null, "SoLuong");
            // false skips FinishEditing so the quantity editor just opened stays active.
            TinhTongTien(false);
            log.Debug("[sfBarcode] End {0}", barCode);
        }


        /// <summary>
        /// Replaces all lines with the chosen order lines and, when there is a header row, fills
        /// the customer, store, CK, contact, tax, sales staff, deposit, note and delivery address
        /// from the first one.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            Entity.ClearRows();
            string TenHD = "";
            var rowsInfo = ctx.rowsInfo;
            if (rowsInfo.Count > 0)
            {
                DataRow drMaster = rowsInfo[0];

                txtID1Ref.Text = ctx.ID1;
                txtID2Ref.Text = ctx.ID2;

                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, drMaster);
                cboMaKho.SelectedValue = CoreCols.GetString(Cols.MaKho, drMaster);
                txtCK.NumValue = CoreCols.GetDouble(Cols.CK, drMaster);

                // The customer name is read after the combo has been set to the order's customer.
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, drMaster);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, drMaster);

                cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, drMaster);
                cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, drMaster);
                txtTienKhachDua.NumValue = CoreCols.GetDouble(Cols.TienCoc, drMaster);
                txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, drMaster);
                txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, drMaster);

                TenHD = CoreCols.GetString("TenHD", drMaster);
                txtMaHopDong.Text = TenHD;
            }

            List<string> processedColumns = DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow drItem in ctx.rowsItem)
            {
                var drNew = Entity.dtItem.NewRow();
                DataUtil.CopyRow(drItem, drNew, processedColumns);
                // Quantity from the order's SoLuongCG and unit from its DVT; the store is the one
                // just set in the header.
                drNew["SoLuong"] = CoreCols.GetDouble("SoLuongCG", drItem);
                drNew["MaDVT"] = CoreCols.GetString("DVT", drItem);
                drNew["MaKho"] = cboMaKho.SelectedValue;
                drNew["TenKho"] = cboMaKho.SelectedName;
                drNew["Field4"] = CoreCols.GetString("TenHD", drItem);
                double giaBan = CoreCols.GetDouble(Cols.GiaBan, drItem);
                // GiaTruoc gets the same price, which the promotion toggle in g_Click restores
                // when KhuyenMai is cleared.
                drNew["GiaBan"] = giaBan;
                drNew["GiaTruoc"] = giaBan;
                drNew["GiaVon"] = 0;
                drNew["KhuyenMai"] = 0;
                Entity.dtItem.Rows.Add(drNew);

                // These two flags are set after the row has joined the table.
                drNew["STTien"] = 0;
                drNew["STCK"] = 0;
                
                // Amounts are evaluated in this order, ending with ThanhTien.
                g.Eval(drNew, Cols.TienHang);
                g.Eval(drNew, Cols.TienCK2);
                g.Eval(drNew, Cols.TienCK);
                g.Eval(drNew, Cols.TienVAT);
                g.Eval(drNew, Cols.ThanhTien);

                Entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, drNew),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, drNew),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = DataUtil.GetValueList(ctx.dtItem,Cols.IDItemReft)
                });
            }
            FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }
        /// <summary>
        /// The price list and store are read through delegates at lookup time, so later changes to
        /// those combos apply to the next scan.
        /// </summary>
        private void SetupScanBox()
        {
            scanBox.UseProductSource(() => cboMaBG?.SelectedValue, () => cboMaKho?.SelectedValue);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                // Only the text before the first '|' is used, trimmed; "ABC|2" is looked up as
                // "ABC", and null becomes empty.
                code = (code ?? string.Empty).Split('|')[0].Trim();
                // Lookup with flag 1 first and flag 0 only when that finds nothing.
                var dt = EvteRo.Pos_BanHang.PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);
                if (dt.Rows.Count == 0) dt = EvteRo.Pos_BanHang.PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0);
                // On a match, the first row takes the price list selected in the scan box, the box
                // is cleared, and the row goes to the grid; no match opens the suggestions.
                if (dt.Rows.Count > 0)
                {
                    // Áp giá theo bảng giá popup đang chọn, rồi bắn xuống lưới.
                    EvteRo.BanHang.BanLeV2.BanLeV2Data.ApplyBangGia(dt.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(dt.Rows[0]);
                }
                else scanBox.ShowSuggestions();
            }
            catch (Exception ex)
            {
                base.LogError(ex);
            }
        }

        /// <summary>
        /// Both handlers recompute the amount due as old debt plus invoice total.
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
        /// Requires access to S05F_PhieuThuTien_TCN, then opens a cash receipt prefilled with the
        /// customer, document number and ID1.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }

            string MaKH = cboMaKH.SelectedValue;
            string ID2 = txtID2.Text;

            var popup = EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN.FromHDSiThuTM(MaKH, ID2, entity.ID1);

            MainUI.OpenForm(popup);
        }

        /// <summary>
        /// Same as the cash receipt, but through FromHDSiThuNH.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }

            string MaKH = cboMaKH.SelectedValue;
            string ID2 = txtID2.Text;

            var popup = EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN.FromHDSiThuNH(MaKH, ID2, entity.ID1);

            MainUI.OpenForm(popup);
        }
        /// <summary>
        /// Lists receipts for a saved invoice only; new or unsaved invoices return at once.
        /// </summary>
        private void tlsDanhSachPhieuThu_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(entity.ID1) || entity.IsNewMode)
                return;
            var searchRef = Refs.RefItem("Danh sách phiếu thu", "S05F_BK_PhieuThuTien_TM.g")
                .WithGetData(RefDataService.GetPhieuThuTien)
                .WithClickRow((id, grid) =>
                {
                    if (string.IsNullOrEmpty(id))
                        return;

                    // The receipt form is built first so its Name can be checked for access; if
                    // access is denied it is disposed unopened.
                    var form = PosChungTuProvider.ThuChi_PhieuThu(id);
                    if (!ModuleRegistry.CanAccessForm(form.Name))
                    {
                        form.Dispose();
                        Msg.AccessDenied();
                        return;
                    }

                    MainUI.OpenForm(form);
                });

            // The list is shown even when it holds a single receipt.
            searchRef.AutoOpenSingle = false;
            RefInfo refInfo = new RefInfo().WithOnTitle((grid) =>
            {
                return "Danh sách phiếu thu";
            })
                .WithRefs(searchRef);

            FormRef cls = new FormRef
            {
                Code = entity.ID1,
                Name = txtID2.Text,
                PartnerName = cboMaKH.Text,
            };

            cls.Start(g, refInfo);
            cls.Show();
        }

        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        /// <summary>
        /// Same lot/date checks as BeforeSave, on demand; the dialog is modeless and blocks
        /// nothing. Returns when there is no ID1 or no grid rows.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(entity.ID1) || g.Table == null || g.Table.Rows.Count == 0)
                return;
            DataTable dtVali = DataUtil.Merge(LotDateHelper.ValidateLotDateXuat(g, entity.ID1),   // id1 = id1 của hóa đơn
                LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.HoaDonSi, dtItemOld));
            if (dtVali != null)
            {
                CanhBaoLotDateDialog listh = new CanhBaoLotDateDialog(dtVali);

                listh.Owner = this;
                listh.Show();
            }
        }

        /// <summary>
        /// Adds the picked products with quantity 1, the header store, tax rate and CK, then
        /// recomputes totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            int soLuong = 1;

            FormSearchMaHang.ShowChonMaHangBan(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, entity.dtItem, rows, entity.ID1, cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue, true, soLuong);
                TinhTongTien();
            });

        }
        /// <summary>
        /// Recomputes VAT across the grid for the new rate, then totals.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (IsViewMode) return;
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return) g.Focus();
        }

        /// <summary>
        /// Fills customer-related fields. An empty customer clears address, phone and name only;
        /// otherwise the first customer row is read.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (IsViewMode) return;
            if (cboMaKH.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
                return;
            }

            string maKH = cboMaKH.SelectedValue;
            DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);

            if (!IsViewMode)
            { txtNoCu.NumValue = 0; }
            txtDiaChi.Text = Convert.ToString(dtKH.Rows[0]["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dtKH.Rows[0]["DienThoai"]);
            if (cboMaNVKD.IsEmpty)
            {
                cboMaNVKD.SetByValue(Convert.ToString(dtKH.Rows[0]["SalespersonID"]));
            }
            txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);

            var maBG = Fields.ToText(dtKH.Rows[0]["MaBG"]);
            // The price list changes only when the customer has one.
            if (!string.IsNullOrEmpty(maBG))
            {
                cboMaBG.SetByValue(maBG);
            }

            cboMaKHTT.SelectedValue = Fields.ToText(dtKH.Rows[0]["MaKHTT"]);

            cboSalesChannelID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesChannelID"]);
            cboSalesSegmentID.SelectedValue = Fields.ToText( dtKH.Rows[0]["SalesSegmentID"]);
            cboSalesOriginID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesOriginID"]);
            cboSalesSupervisorID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesSupervisorID"]);
            cboMaTien.SelectedValue =Fields.ToText( dtKH.Rows[0]["MaTien"]);


            // The due date restarts from the creation date with the customer's DebtLimitDay as its
            // day count.
            if (dtpNgayTT != null)
            {
                dtpNgayTT.NgayLap = dtpNgayLap.Value;
                dtpNgayTT.SoNgayNo = Fields.ToInt(dtKH.Rows[0]["DebtLimitDay"]);
            }
            // The delivery address suggestions and the customer's default address are set on the
            // textbox's thread after a background load.
            Utils.Run(() =>
            {
                List<string> dcGiaoHangs = DanhMucs.GetListDCGiaoHang(maKH);
                txtDcGiaoHang.Invoke((MethodInvoker)delegate
                {
                    txtDcGiaoHang.AddSuggestSource(dcGiaoHangs);

                    string dcGH = Fields.ToText(dtKH.Rows[0]["DiaChiGiaoHang"]);
                    txtDcGiaoHang.Text = dcGH;
                });
            });
        }

        /// <summary>
        /// Percent-driven discount: CalculateTienCK with true spreads txtCK over the grid and
        /// txtTienCKMaster.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, IsViewMode);
            TinhTongTien();
        }

        private void txtChiPhi_Validated(object sender, EventArgs e)
        {
            // In view mode, or without an info row, the value is not stored.
            if (IsViewMode || entity.drInfo == null) return;
            CoreCols.SetValue(Cols.ChiPhi, entity.drInfo, txtChiPhi.NumValue);
            TinhTongTien();
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Base calls always finish the grid edit first.
        /// </summary>
        protected override void TinhTongTien() => TinhTongTien(true);

        /// <summary>
        /// Guards against re-entry: a nested call, such as g_AfterEdit's TinhTongTien if
        /// FinishEditing commits an edit, returns at once, and the finally clears the flag even on
        /// an exception.
        /// </summary>
        private bool isCalculatingTotals = false;
        private void TinhTongTien(bool finishEdit)
        {
            if (isCalculatingTotals) return;
            isCalculatingTotals = true;
            try
            {
                if (finishEdit && g != null) g.FinishEditing();

                // Tính lại tổng qua entity.CalculateTotals().
                entity.CalculateTotals();
                
                // Đổ giá trị tổng lên các ô
                if (entity.drInfo != null)
                {
                    txtTienHang.NumValue = CoreCols.GetDouble(Cols.TienHang, entity.drInfo);
                    txtTongTien.NumValue = CoreCols.GetDouble(Cols.TongTien, entity.drInfo);
                    txtTienThue.NumValue = CoreCols.GetDouble(Cols.TienThue, entity.drInfo);
                    txtTienCK.NumValue = CoreCols.GetDouble(Cols.TienCK, entity.drInfo);
                    txtTienCKMaster.NumValue = CoreCols.GetDouble(Cols.TienCKMaster, entity.drInfo);
                }

                txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
            }
            finally
            {
                isCalculatingTotals = false;
            }
        }

        /// <summary>
        /// Takes the selected row's SoNgayTT (0 when it cannot be read) as the due-date day count
        /// from the creation date.
        /// </summary>
        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            if (IsViewMode) return;
            var dr = cboMaKHTT.SelectedRow;
            if (dr != null)
            {
                int Days = Fields.ToInt(CoreCols.GetString("SoNgayTT", dr), 0);
                if (dtpNgayTT != null)
                {
                    dtpNgayTT.NgayLap = dtpNgayLap.Value;
                    dtpNgayTT.SoNgayNo = Days;
                }
            }
        }

        /// <summary>
        /// Loads the programs valid now for the customer; none gives a warning. With exactly one
        /// program the search is pre-filtered to its ID1.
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

                FormSearch frm = new FormSearch();
                frm.aaItemSelected += new FormSearch.aaItemSelectedEventHandler(sfCTKM_aaItemSelected);
                frm.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM",
                    "70|0|100|150|100|100|0|250", "ID1|ID2|TenKM|TenLoaiKM")
                    .WithTable(dt)
                    .WithFilter(dt.Rows.Count == 1 ? CoreCols.GetString(Cols.ID1, dt.Rows[0]) : "");
                MainUI.ShowDialog(frm);
            }
            catch (Exception ex)
            {
                base.LogError(ex);
            }
        }

        private void TlsTheVip_Click(object sender, EventArgs e)
        {
            // The VIP card code comes from the first info row.
            var drLastInfo = entity.dtInfo.Rows[0];
            string MaTheVip = CoreCols.GetString(Cols.MaTheVip, drLastInfo);
            S07F_TheVip frmS07F_TheVip = new S07F_TheVip(MaTheVip);
            MainUI.ShowDialog(frmS07F_TheVip);
        }

        private void btnKMai_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmTheVipActions);
        }

        /// <summary>
        /// Applies the chosen promotion by its LoaiKMai; any type outside the three handled here
        /// changes nothing but is still recorded in IDRefs.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            try
            {
                g.Redraw = false;
                var loaiKM = Fields.ToText(dr["LoaiKMai"]); // VD: KMMaHang, KMHoaDon, KMTangHang
                if (StringUtils.IsEqual("KMHoaDon", loaiKM))
                {
                    // Invoice-level promotion priced on the current TienHang; a result other than
                    // exactly one row returns before the promotion is recorded, though the finally
                    // still recomputes totals.
                    DataTable dtResult = Db.FetchTable(
                        "S07S_TinhChietKhauHoaDon",
                        "@MaKM", SqlDbType.NVarChar, dr["ID1"],
                        "@SoTien", SqlDbType.Float, txtTienHang.NumValue
                        );
                    if (dtResult.Rows.Count != 1)
                    {
                        return;
                    }
                    bool STCK = Fields.ToBool(dtResult.Rows[0]["STCK"]);
                    // STCK false applies a percent through txtCK; true applies an amount through
                    // txtTienCKMaster and checks chkSTTien.
                    if (!STCK)
                    {
                        txtCK.Text = Convert.ToString(dtResult.Rows[0]["CK"]);
                        txtCK.Text = txtCK.ToCurrency();
                        chkSTTien.Checked = false;
                        txtCK_Validated(null, null);
                    }
                    else
                    {
                        txtTienCKMaster.Text = Convert.ToString(dtResult.Rows[0]["TienCK"]);
                        chkSTTien.Checked = true;
                        txtTienCKMaster.Text = txtTienCKMaster.ToCurrency();
                        TxtTienCKMaster_Validated(null, null);
                    }
                }
                else if (StringUtils.IsEqual("KMMaHang", loaiKM))
                {
                    PosKhuyenMais.KhuyenMaiMaHang(g, dr, entity.dtItem);

                }
                else if (StringUtils.IsEqual("KMTangHang", loaiKM))
                {
                    PosKhuyenMais.KhuyenMaiTangHang(g, dr, entity.dtItem, cboMaKho.SelectedValue);
                }
                entity.IDRefs.Add(new IDRefItem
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
        /// Applies a store change only when the combo value differs from the stored MaKho. An empty
        /// combo counts only while BtnF4Enabled is false, and an info row must exist.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (IsViewMode) return;
            if ((!cboMaKho.IsEmpty || !BtnF4Enabled) && entity.dtInfo != null && entity.dtInfo.Rows.Count > 0)
            {
                if (CoreCols.Is(CoreCols.GetString("MaKho", entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
                {
                    return;
                }
                PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
            }
        }

        /// <summary>
        /// Works only in view mode on a saved invoice. An existing e-invoice for this ID1 is opened
        /// when found; otherwise a preview runs on copies of both tables, and the form is refreshed
        /// to view mode afterwards.
        /// </summary>
        private void BtnTaoEInvoice_Click(object sender, EventArgs e)
        {
            if (entity.IsViewMode && dtInfo != null && dtItem != null)
            {
                if (dtInfo.Rows.Count > 0 && EInvoiceUi.TryOpenForSource(this, CoreCols.GetString(Cols.ID1, dtInfo.Rows[0])))
                {
                    return;
                }
                MainUI.ShowDialog(new FormPreviewInvoice { dtInfo = entity.dtInfo.Copy(), dtItem = entity.dtItem.Copy() });
                entity.Dispatch(FormEntityState.ViewMode);// refresh form
            }
            else
            {
                Msg.Warning("Bạn cần lưu phiếu trước khi tạo hóa đơn điện tử");
            }
        }

        private void BtnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                // Shell codes are processed on the grid table for the current price list, with
                // redraw off.
                g.Redraw = false;
                PosVoChai.ProcessMaVo(g.Table, cboMaBG.SelectedValue);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Adjusts a creation time left at midnight by comparing its day (as yyMMdd) with the due
        /// date's day.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            TimeSpan gioTT = dtpNgayTT.Value.TimeOfDay;
            TimeSpan gioLap = dtpNgayLap.Value.TimeOfDay;
            int ngay_lap = Fields.ToInt(dtpNgayLap.Value.ToString("yyMMdd"));
            int ngay_tt = Fields.ToInt(dtpNgayTT.Value.ToString("yyMMdd"));

            if (gioLap.ToString().Equals("00:00:00"))
            {
                // Same day as the due date: the due date's time of day is added.
                if (ngay_lap == ngay_tt)
                {
                    dtpNgayLap.Value = dtpNgayLap.Value.Add(gioTT);
                }
                else if (ngay_lap > ngay_tt)
                {
                    // A later day than the due date: the customer's invoices from this creation
                    // date on are counted, and count + 1 minutes are added; with 2 such invoices
                    // the time becomes 00:03.
                    string sql = "select count(1) as sldon from dbo.S04T_HOADONBAN_INFO WITH(NOLOCK) WHERE MaKH = @MaKH AND NgayLap >= @NgayLap";
                    double soDon = Fields.ToDouble(Db.QueryScalar(sql, "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue, "@NgayLap", SqlDbType.NVarChar, dtpNgayLap.SqlValue));
                    dtpNgayLap.Value = dtpNgayLap.Value.AddMinutes(soDon + 1);
                }
                else if (ngay_lap < ngay_tt)
                {
                    // An earlier day than the due date: the time is set to 23:59.
                    TimeSpan gio_min = new TimeSpan(23, 59, 0);
                    dtpNgayLap.Value = dtpNgayLap.Value.Add(gio_min);
                }
            }

            // Form mới: ngày giao theo ngày lập
            if (IsNewForm)
            {
                // On a new form the delivery date follows the adjusted creation date.
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
            }

            if (dtpNgayTT != null)
            {
                dtpNgayTT.NgayLap = dtpNgayLap.Value;
            }

            // The adjusted value is written straight into the info row.
            CoreCols.SetValue("NgayLap", base.dtInfo.Rows[0], dtpNgayLap.Value);
        }

        /// <summary>
        /// Totals are recomputed after a grid row is deleted.
        /// </summary>
        private void g_OnDeleteRow(C1.Win.C1FlexGrid.Row row)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Requires access to S05F_PhieuThuTien_TTH and a transfer amount of at least 1.
        /// </summary>
        private void tlsTaoPTChuyenDTCN_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TTH"))
            {
                Msg.AccessDenied();
                return;
            }
            if (txtTienChuyenNo.NumValue < 1)
                return;

            //Check phiếu thu đã lập cho hóa đơn này chưa
            PairID pairID = PosThuChis.GetPhieuThuOfDonHang(entity.ID1);
            // When a receipt already exists for this invoice, it opens read-only and no new one is
            // made.
            if (!string.IsNullOrEmpty(pairID.ID1))
            {
                Msg.Warning("Đã lập phiếu thu cấn trừ bên thứ 3 cho hóa đơn này");
                S05F_PhieuThuTien_TTH frmS05fptH = new S05F_PhieuThuTien_TTH(pairID.ID1, "TM");
                frmS05fptH.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm(frmS05fptH);
                return;
            }
            string MaKH = cboMaKH.SelectedValue;
            string TenKH = cboMaKH.SelectedName;
            var form = new S05F_PhieuThuTien_TTH("", "NH");
            // The new "NH" receipt fills itself from the customer name and the invoice's info row
            // when it loads.
            form.OnLoadPhieuThu = f => f.FromHoaDonThuNH(TenKH, entity.dtInfo.Rows[0]);
            MainUI.OpenForm(form);
        }

        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            LoadNoCu();
        }

        /// <summary>
        /// With status management on and a status selected, a status whose GhiSo is false hides the
        /// receipt button and any other shows it.
        /// </summary>
        private void cboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            if (!PosThietLap.AR_QuanLyTinhTrang_HDS)
                return;
            var DropDownOption = cboTrangThaiCT.SelectedItem;
            if (DropDownOption != null)
            {
                //Nếu chuyển qua trạng thái không ghi sổ thì ẩn nút tạo phiếu thu
                bool IsEnabled = true;
                if (!cboTrangThaiCT.IsEmpty && !cboTrangThaiCT.SelectedItem.GhiSo)
                {
                    IsEnabled = false;
                }
                QuickButtonVisible("btnMenuBottom", IsEnabled);
            }
        }

        /// <summary>
        /// Wired to Load by the designer; it does nothing.
        /// </summary>
        private void S04F_HoaDonBanSi_Load(object sender, EventArgs e)
        {

        }
    }
}

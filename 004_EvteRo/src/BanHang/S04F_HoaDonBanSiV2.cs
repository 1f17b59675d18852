/*
 * Implements a wholesale sales invoice editor on the SydaraChungTu document-form base.
 * Attribute-tagged properties lay out the header, footer and barcode-bar controls, and grid g
 * edits the item rows held in Entity.dtItem. Rows come from barcode scans, the grid product
 * lookup, multi-pick, or an import from sales orders or receipt notes. Each of these paths ends in
 * TinhTongTien, which has the entity recompute totals and copies them into the footer boxes. The
 * save hooks validate (BeforeSave), fill defaults (PrepareSaveData), write the INFO and ITEM
 * tables and post to the ledger (Save), then queue the invoice (AfterSave). Printing preloads data
 * on a pool thread, returns to the UI thread through a SynchronizationContext, builds the report
 * DataSet on another task and shows it, with isPreparingPrint blocking a second request meanwhile.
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
using EvteRo.Modules;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using EvteRo.Pos_Kho;
using EvteRo.Pos_KhuyenMai;
using EvteRo.Pos_ThuChi;
using FontAwesome.Sharp;

namespace EvteRo.BanHang
{
    [MenuForm("lblS202_HoaDonBanSi")]
    public class S04F_HoaDonBanSiV2 : SydaraChungTu
    {
        /// <summary>
        /// True from the moment PrintBC accepts a request until the print chain finishes; PrintBC
        /// refuses a new request while it is set, and it is cleared in each catch, in
        /// CompletePrintBC's finally, and when ContinuePrintBC aborts because the invoice changed.
        /// </summary>
        private Boolean isPreparingPrint;
        /// <summary>
        /// Copy of the grid table taken in PreEdit and passed to LotDateHelper.ValidateTaoDonHang,
        /// so the lot/date checks in BeforeSave and btnValidateLotDate_Click can compare against
        /// the rows as they were before editing; it stays null until PreEdit has run.
        /// </summary>
        private DataTable dtItemOld;
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private ContextMenuStrip ctmTheVipActions;
        private ToolStripMenuItem tlsCTKM;
        private ToolStripMenuItem tlsTheVip;
        private ToolStripMenuItem tlsTaoPTChuyenDTCN;
        private IconMenuItem tlsDanhSachPhieuThu;
        private Panel grpBarcode;
        private CustomFlowLayoutPanel flpBarcodeLeft;
        private CustomFlowLayoutPanel flpBarcodeRight;
        /// <summary>
        /// Amount already paid against this invoice, loaded in EditMode; BeforeSave refuses a total
        /// below it and a non-posting status once it is positive, and AfterEdit locks customer,
        /// date and deposit when it is positive.
        /// </summary>
        private double TienDaTra = 0;
        /// <summary>
        /// ID of the offsetting receipt found for this invoice in Setupform; an empty string means
        /// there is none, which hides btnHuyCanTru, and btnHuyCanTru_Click empties it after
        /// cancelling.
        /// </summary>
        private string phieuthucantru = "";
        /// <summary>
        /// Re-entrancy guard for TinhTongTien(bool): a nested call made while totals are being
        /// written into the footer boxes returns at once instead of recomputing again.
        /// </summary>
        private bool isCalculatingTotals = false;
        /// <summary>
        /// Set at the end of BeforeSave from the chosen document status and read by Save to decide
        /// whether and how to post to the ledger, and by AfterSave to show or hide the receipt menu
        /// button.
        /// </summary>
        private bool ghiSoOnSave = true;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Parameterless constructor; opens a blank new invoice by passing an empty ID and copy =
        /// false.
        /// </summary>
        public S04F_HoaDonBanSiV2() : this("", false)
        {
        }

        public S04F_HoaDonBanSiV2(string ID1 = "", bool copy = false)
        {
            InitializeComponent();
            // Builds the barcode bar from the FieldBarcodeBar-tagged properties into the two flow
            // panels, so it must follow InitializeComponent, which creates grpBarcode and both
            // panels.
            BarcodeBarBuilder.Build(this, grpBarcode, flpBarcodeLeft, flpBarcodeRight);
            // Grid events are subscribed before the entity exists; the handlers read Entity, so
            // they rely on no grid event firing before the next line assigns it.
            g.DeletedRow += g_OnDeleteRow;
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;
            // The entity owns dtInfo/dtItem, the IDs, IDRefs and the total calculations; ID1 and
            // copy are passed through unchanged.
            entity = new HoaDonSiEntity(ID1, copy);
            base.Name = "S04F_HoaDonBanSi";//Dùng để phân quyền in báo cáo.
        }

        /// <summary>
        /// Fixes the dynamic header area at 200 pixels instead of the base class height.
        /// </summary>
        protected override int? DynamicHeaderHeightOverride => 200;

        #region formfiled
        /// <summary>
        /// Each attribute names the data column the control binds to, its panel (top-left,
        /// top-right, bottom-left, bottom-right, footer or barcode bar), an optional lookup type,
        /// label and width; these properties are never assigned in this file.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Half)]
        public TextEditor txtDienThoai { get; set; }
        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Half)]
        public TextEditor txtDiaChi { get; set; }
        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaBG { get; set; }
        [FieldTLeft("DcGiaoHang", Label = "ĐC G/Hàng", Width = FieldWidth.Half)]
        public TextEditor txtDcGiaoHang { get; set; }
        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Label = "NV giao hàng", Width = FieldWidth.Half)]
        public SydaraComboBox cboNVGiaoHang { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Half)]
        public TextEditor txtGhiChu { get; set; }
        [FieldTLeft("SoHoaDon", Label = "Số nội bộ", Width = FieldWidth.Half)]
        public TextEditor txtSoHoaDon { get; set; }
        [FieldTLeft("NgayHoaDon", Label = "Ngày giao", Width = FieldWidth.Half)]
        public DateEditor dtpNgayHoaDon { get; set; }
        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaNVKD { get; set; }
        [FieldTLeft("MaDa", typeof(LookupDuAn), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaDa { get; set; }
        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaKho { get; set; }
        [FieldTRight("ID2",Label = "Mã phiếu", Width = FieldWidth.Third)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap",Label = "Ngày lập", Width = FieldWidth.Third)]
        public DateTimeEditor dtpNgayLap { get; set; }
        /// <summary>
        /// Due-date control: its NgayLap and SoNgayNo are kept in step with dtpNgayLap, the
        /// customer's DebtLimitDay and the payment-term customer's SoNgayTT by several handlers
        /// below; it is only visible when QLTuoiNo is on.
        /// </summary>
        [FieldTRight("NgayTT",Label = "Hạn TT", Width = FieldWidth.Third)]
        public SydaraNgayTT dtpNgayTT { get; set; }
        /// <summary>
        /// Percent and amount discount boxes work as a pair: DoSetEnableControl lets only one of
        /// them be edited, depending on ApTheoTyLeCKMaster, and each one's Validated handler
        /// recomputes the other through PosUIHelper.CalculateTienCK.
        /// </summary>
        [FieldTRight("CK",Label = "% CK", Width = FieldWidth.Half)]
        public SydaraNumber txtCK { get; set; }
        [FieldTRight("TienCKMaster",Label = "Tiền CK", Width = FieldWidth.Half)]
        public SydaraNumber txtTienCKMaster { get; set; }
        [FieldTRight("ThueSuat",typeof(LookupThueSuat), Width = FieldWidth.Half)]
        public SydaraComboBox cboThueSuat { get; set; }
        [FieldTRight("TienThue",Label = "Tiền thuế", Width = FieldWidth.Half)]
        public SydaraNumber txtTienThue { get; set; }
        [FieldTRight("TrangThaiCT",Label = "Trạng thái", Width = FieldWidth.Third)]
        public DropdownEditor cboTrangThaiCT { get; set; }
        [FieldBLeft("TenKH", Label = "Tên KH", Width = FieldWidth.Third)]
        public TextEditor txtTenKH { get; set; }
        [FieldBLeft("MaKH2", typeof(LookupKhachHangIsNganHang), Width = FieldWidth.Third)]
        public SydaraComboBox cboMaKH2 { get; set; }
        [FieldBLeft("TienChuyenNo", Label = "Tiền NH trả", Width = FieldWidth.Half)]
        public SydaraNumber txtTienChuyenNo { get; set; }
        [FieldBLeft("MaHopDong", typeof(LookupHopDong), Width = FieldWidth.Half)]
        public SydaraComboBox cboMaHopDong { get; set; }
        [FieldBLeft("SalesChannelID", Label = "Kênh BH", Width = FieldWidth.Half)]
        public SydaraComboBox cboSalesChannelID { get; set; }
        [FieldBLeft("SalesOriginID", Label = "Nguồn BH", Width = FieldWidth.Half)]
        public SydaraComboBox cboSalesOriginID { get; set; }
        [FieldBLeft("SalesSupervisorID", typeof(LookupNhanVien), Label = "Giám sát BH", Width = FieldWidth.Half)]
        public SydaraComboBox cboSalesSupervisorID { get; set; }
        [FieldBLeft("SalesSegmentID", Label = "Thị trường", Width = FieldWidth.Half)]
        public SydaraComboBox cboSalesSegmentID { get; set; }
        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }
        [FieldBRight("MaKHTT", typeof(LookupKHTT))]
        public SydaraComboBox cboMaKHTT { get; set; }
        [FieldBRightReadOnly("MaCNBP", Label = "CN Bộ phận")]
        public TextEditor txtMaCNBP { get; set; }
        [FieldBRight("SoSeri", Label = "Số seri")]
        public TextEditor txtSoSeri { get; set; }
        [FieldBRightReadOnly("ID1Ref", Label = "Mã đơn hàng")]
        public TextEditor txtID1Ref { get; set; }
        [FieldBRightReadOnly("ID2Ref", Label = "Số đơn hàng")]
        public TextEditor txtID2Ref { get; set; }
        /// <summary>
        /// Bound to the same MaHopDong column as cboMaHopDong but read-only; frmDDH_SelectItem
        /// writes the imported order's TenHD into it.
        /// </summary>
        [FieldBRightReadOnly("MaHopDong", Label = "Tên đơn hàng")]
        public TextEditor txtMaHopDong { get; set; }
        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }
        #endregion
        #region footerfield
        /// <summary>
        /// Deposit box; PopulateDtInfo subtracts it from the printed payable amounts, and AfterEdit
        /// locks it once money has been received.
        /// </summary>
        [FieldFooter("TienKhachDua", Label = "Đặt cọc", Order = 10,ValueColor = "#007ACC",LabelColor = "#000000")]
        public SydaraNumber txtTienKhachDua { get; set; }
        /// <summary>
        /// Hidden flag that sfCTKM_aaItemSelected ticks when an invoice promotion gives a fixed
        /// discount amount and clears when it gives a percent.
        /// </summary>
        [FieldFooter("STTien", Label = "Sửa trường tiền", Order = 15, Hidden = true)]
        public AdaCheckBox chkSTTien { get; set; }
        /// <summary>
        /// Always NoCu + TongTien; the two text-changed handlers, g_AfterEdit and TinhTongTien each
        /// rewrite it, and BeforeSave checks it against the customer's credit limit.
        /// </summary>
        [FieldFooter("TongTienPhaiTra", Label = "Tổng phải trả", Order = 20,ValueColor = "#007ACC",ControlTag = "N")]
        public SydaraNumber txtTongTienPhaiTra { get; set; }

        [FieldFooter("TongTien", Label = "Tiền hóa đơn", Order = 30,ValueColor = "#007ACC")]
        public SydaraNumber txtTongTien { get; set; }
        [FieldFooter("TienCK", Label = "Tổng Tiền CK", Order = 40, ValueColor = "#007ACC", LabelColor = "#000000")]
        public SydaraNumber txtTienCK { get; set; }
        [FieldFooter("TienHang", Label = "Tiền hàng", Order = 50, ValueColor = "#007ACC")]
        public SydaraNumber txtTienHang { get; set; }
        [FieldFooter("NoCu", Label = "Nợ cũ", Align = FooterAlign.Right, Order = 10,ValueColor = "#007ACC",ControlTag = "S")]
        public SydaraNumber txtNoCu { get; set; }
        #endregion
        #region Barcode

        /// <summary>
        /// Private scan input; SetupScanBox routes its ItemSelected and CodeEntered events, and
        /// DoSetEnableControl makes it read-only outside editing.
        /// </summary>
        [FieldBarcodeBar(Order = 10,ControlTag = "N", Width = 506, Height = 32)]
        private PosScanBox scanBox { get; set; }
        [FieldBarcodeBar("Mã hàng : - Tồn kho :", Order = 20,ForeColor = "#F37735")]
        public StatusLabel lblTonKho { get; set; }

        /// <summary>
        /// Shipping charge bound to ChiPhi; txtChiPhi_Validated writes it into drInfo, and Save
        /// adds it to the summed item ThanhTien to form TongTien.
        /// </summary>
        [FieldBarcodeBar("Tiền vận chuyển", Column = "ChiPhi", Align = BarcodeBarAlign.Right, Order = 10)]
        public SydaraNumber txtChiPhi { get; set; }
        #endregion
        /// <summary>
        /// Header panels the base form builds, in this order; FieldCategory values absent from the
        /// list are not returned.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.Master,
                FieldCategory.Info,
                FieldCategory.BottomLeft,
                FieldCategory.BottomRight
            };
        }

        /// <summary>
        /// Wires control events and grid lookups once the base form has built its controls; the row
        /// binder and stock label take the warehouse and customer combos so they can read the
        /// current choice.
        /// </summary>
        protected override void Setupform()
        {
            txtNoCu.aaTextChanged += txtNoCu_aaTextChanged;
            txtNoCu.adClick += txtNoCu_adClick;
            txtTongTien.aaTextChanged += txtTongTien_aaTextChanged;
            ToolTip1.SetToolTip(txtNoCu, "Click vào để hiển thị nợ củ");
            g.RowBinder = new HangHoaBanRowBinder(g, cboMaKho, cboMaKH, "GiaBan");
            lblTonKho.Bind(g, cboMaKho);
            SetupScanBox();
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            ToolTip1.SetToolTip(cboMaKH, "xem nợ củ nhanh click vào ô nợ củ góc dưới cùng");
            cboMaKH.aaVisibleAddNew = true;
            cboMaKH2.Visible = PosThietLap.PTChuyenDoiDTCongNo;
            dtpNgayTT.Visible = PosThietLap.QLTuoiNo;
            cboMaKho.aaItemChanged += cboMaKho_aaItemChanged;
            cboMaKHTT.aaItemChanged += cboMaKHTT_aaItemChanged;
            LookupSalesChannel.ComboMaster(cboSalesChannelID,false);
            LookupSalesSegment.ComboMaster(cboSalesSegmentID);
            cboSalesOriginID.LookupKey = typeof(LookupSalesOrigin);

            cboTrangThaiCT.aaItemChanged += cboTrangThaiCT_aaItemChanged;
            txtTienCKMaster.Validated += TxtTienCKMaster_Validated;
            txtCK.Validated += txtCK_Validated;
            txtChiPhi.Validated += txtChiPhi_Validated;
            txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;
            dtpNgayLap.Validated += dtpNgayLap_Validated;
            // Keeps the due-date base date in step with every creation-date change, not only when
            // the user leaves the field.
            dtpNgayLap.ValueChanged += (s,e) =>
            {
                if (dtpNgayTT != null) { dtpNgayTT.NgayLap = dtpNgayLap.Value; }
            };
            cboThueSuat.HideCode = false;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
            // Picking a product in the MaBienThe cell lookup goes through
            // sfBarcode_aaItemSelected, the same handler used for grid lookups.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupViTriKhoTon.ComboGrid_ViTriKhoTon(g);
            LotDateLookup.ComboGrid_LotDate(g);
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
            LookupGridCongDoanSX.ComboGrid_CongDoanSX(g);
            LookupDVTMaHang.ComboGrid_DVT(g);
            // The price-history lookup for GiaBan is given the customer combo itself as @MaKH, so
            // it is tied to the customer chosen on the form.
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan",
                cbo => { cbo.AddParams("@MaKH", System.Data.SqlDbType.NVarChar, cboMaKH); });
            g.RegisterComboEditor("CK", "LookupLichSuCk");
            // Status choices are loaded for the entity's counter; cboTrangThaiCT's GhiSo flag
            // later decides posting and receipt-button visibility.
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            visibletaothu();
            // The offsetting receipt is looked up once here for the loaded invoice, and the
            // cancel-offset button is shown only when one was found.
            phieuthucantru = PosThuChis.GetPhieuThuCanTruHDS(Entity.ID1);
            QuickButtonVisible("btnHuyCanTru", !phieuthucantru.IsNullOrEmpty());
        }

        /// <summary>
        /// Adds the invoice-specific toolbar buttons on top of the base ones; most depend on
        /// PosThietLap feature flags, while the receipt menu, purchase history and cancel-offset
        /// buttons are always added, and their visibility is toggled later with QuickButtonVisible.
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
            
            buttons.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click,
                (btn) =>
                {
                    // Attaching ctmMenuBottom as the button's ContextMenuStrip lets a right-click
                    // open the same receipt menu that btnMenuBottom_Click shows on a left click.
                    btn.ContextMenuStrip = ctmMenuBottom;
                }));

            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn mã hàng", btnChonMaHang_Click));
            if (PosThietLap.QuanLyTheVip || PosThietLap.QuanLyCTKM)
            {
                buttons.Add(ButtonEvent.WithClick("btnKMai", "C.Trình K.Mãi", btnKMai_Click));
                
            }
            
            
            buttons.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử mua hàng", btnTransaction_Click));
            buttons.Add(ButtonEvent.WithClick("btnHuyCanTru", "Hủy cấn trừ", btnHuyCanTru_Click));

            if (PosThietLap.QuanLyNhanGiaCong)
            {
                  buttons.Add(ButtonEvent.WithClick("btnTimPhieuNhap", "Tìm phiếu nhận", btnTimPhieuNhap_Click));
            }
            return buttons;
        }

        /// <summary>
        /// Opens a multi-select search over receipt notes (stored procedure S04S_TaoHDS_PNK,
        /// grouped by ID2Ref); the chosen rows replace the invoice items through
        /// frmTimPhieuNhap_SelectItem.
        /// </summary>
        protected void btnTimPhieuNhap_Click(object sender, EventArgs e)
        {
            var rdef = ReportDef.New("")
            .WithStore("S04S_TaoHDS_PNK")
            .WithGrid("S04S_TaoHDS_PNK.g")
            .WithGroupBy("ID2Ref")
            .WithShowOnGroup("TenHang", "TenKH", 1)
            .WithSystemParam(true)
            .AddTextbox("ID1", "Số phiếu")
            .ComboMaKH("MaKH", "Khách hàng")
            .AddHidden("type", 0)
            .ComboMaHang("MaHang", "Mã hàng") 
            ;
            var frm = new SearchChungTuSingle(new SearchRequest
            {
                Multiple = true,
                ReportMaster = rdef,
                OnSelected = ctx =>
                {
                    // UIBlock.Block wraps the import, and Invoke runs frmTimPhieuNhap_SelectItem
                    // on the form's own thread because it rewrites the grid.
                    UIBlock.Block(this, () => { this.Invoke(new MethodInvoker(() => { frmTimPhieuNhap_SelectItem(ctx); })); });
                }
            });
            frm.Owner = this;
            frm.Show();
        }

        /// <summary>
        /// Replaces every item row with the chosen receipt-note lines, using SoLuongCL as the
        /// quantity and evaluating TienHang then ThanhTien for each new row. Redraw is suspended
        /// for the bulk insert and restored in finally even if a row fails. Totals are recomputed
        /// only after redraw is back on.
        /// </summary>
        void frmTimPhieuNhap_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                Entity.ClearRows();
                var columns = DataUtil.GetColumns(ctx.dtItem);
                foreach (DataRow row in ctx.rowsItem)
                {
                    var newRow = Entity.dtItem.NewRow();
                    DataUtil.CopyRow(row, newRow, columns);
                    newRow.SetValue(Cols.SoLuong, row.GetDouble("SoLuongCL"));
                    Entity.dtItem.Rows.Add(newRow);
                    g.Eval(newRow, Cols.TienHang);
                    g.Eval(newRow, Cols.ThanhTien);
                    // One IDRefItem is added per copied row, and each one's GhiChu lists the
                    // IDItemReft values of the whole selection table, not just this row.
                    Entity.IDRefs.Add(new IDRefItem()
                    {
                        FromID1 = newRow.GetString(Cols.ID1Ref),
                        FromID2 = newRow.GetString(Cols.ID2Ref),
                        FromLoai = VCTypes.DonHangBan,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft)
                    });
                }

                FormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }

            TinhTongTien();
        }

        /// <summary>
        /// Does nothing when no offsetting receipt was found; after cancelling it forgets the ID,
        /// but it does not hide btnHuyCanTru.
        /// </summary>
        private void btnHuyCanTru_Click(object sender, EventArgs e)
        {
            if (phieuthucantru.IsNullOrEmpty()) return;
            PosThuChis.HuyCanTru(phieuthucantru);
            phieuthucantru = "";
        }

        private void btnTransaction_Click(object sender, EventArgs e)
        {
            // Shows the recent sales transactions for the customer currently selected, even if the
            // invoice is not saved.
            PosBanHangs.Top10GiaoDichBan(this,cboMaKH.SelectedValue);
        }

        /// <summary>
        /// Adds one scanned or picked product as a new grid row. The row is added to dtItem first
        /// and its grid index located; if the grid does not show it (index below 0), it is removed
        /// and nothing else happens. Because the row did not come from the grid's own add-row path,
        /// g_AfterAddRow is called by hand to apply defaults before BindRow copies in the product.
        /// The early return skips the refocus at the end, although the finally block still
        /// recomputes totals.
        /// </summary>
        void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            try
            {
                g.Redraw = false;
                var dCopy = Entity.dtItem.NewRow();
                dCopy.SetValue("ID1", Entity.ID1);
                Entity.dtItem.Rows.Add(dCopy);
                var row = PosUIHelper.FindGridRow(g, dCopy);
                if (row < 0)
                {
                    Entity.dtItem.Rows.Remove(dCopy);
                    return;
                }

                g.Row = row;
                g_AfterAddRow(g, new FlatEditEventArgs(row, g.Col, g.CurrentColName));
                g.BindRow(dr, row, 1);
                // Price fallback: when the wholesale price is 0 but the retail price is not, the
                // retail price is used. Example: GiaBanSi 0 and GiaBanLe 50,000 give 50,000; if
                // the bound GiaBan is still 0 or below, GiaTruoc, DonGiaNet and GiaBan are all set
                // to 50,000 and the line totals re-evaluated.
                var giaBanSi = dr.GetDouble("GiaBanSi");
                var giaBanLe = dr.GetDouble("GiaBanLe");
                if (giaBanSi == 0 && giaBanLe != 0)
                    giaBanSi = giaBanLe;
                if (g.GetDouble(Cols.GiaBan, row) <= 0 && giaBanSi > 0)
                {
                    log.Warn("[cbBarcode] GiaBan chưa được bind cho {0}, gán lại {1}", dr.GetString(Cols.Code), giaBanSi);
                    g[row, "GiaTruoc"] = giaBanSi;
                    g[row, "DonGiaNet"] = giaBanSi;
                    g[row, "GiaBan"] = giaBanSi;
                    PosUIHelper.EvalLineTotals(g, row);
                }

                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            // Focus goes back to the scan box so the next barcode can be scanned straight away.
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }

        /// <summary>
        /// Resets a new invoice: clears customer and tax, sets the invoice date to now, takes
        /// branch and creator from the current user, resets the due date to 0 days, zeroes old debt
        /// and clears the contract. SysList.Populate runs through Utils.Run, and the receipt menu
        /// button is hidden because an unsaved invoice has no receipts.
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
            Utils.Run(() => SysList.Populate(this));
            Entity.drInfo.SetValue(Cols.NoCu, 0);
            Entity.drInfo.SetValue(Cols.MaHopDong,DBNull.Value);
            QuickButtonVisible("btnMenuBottom", false);
        }

        /// <summary>
        /// Each button is enabled only when the form is editable and the user is granted that
        /// button; a missing grant keeps it disabled in edit mode too.
        /// </summary>
        private void EnableEditOnlyButtons(Boolean enabled)
        {
            foreach (var name in new[] { "btnTimHD", "btnChonMaHang", "btnKMai", "btnTimPhieuNhap" })
            {
                QuickButtonEnabled(name, enabled && IsGranted(name));
            }
        }

        /// <summary>
        /// View mode: loads delivery-address suggestions and keeps the voucher number read-only.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// Loads the amount already paid before editing starts. If it exceeds the current total,
        /// the receivable for this invoice is recomputed on the server and the paid amount re-read,
        /// so BeforeSave compares against fresh figures. Example: paid 1,200,000 against a total of
        /// 1,000,000 triggers the update.
        /// </summary>
        protected override void EditMode()
        {
            TienDaTra = PosBanHangs.GetTienDaTraHDS(Entity.ID1);
            SetDataControl();
            txtID2.AllowEdit = false;
            if (TienDaTra > txtTongTien.NumValue)
            {
                PosBanHangs.UpdateCongNoPhaiThu_HDS(entity.ID1);
                TienDaTra = PosBanHangs.GetTienDaTraHDS(Entity.ID1);
            }
        }

        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (Entity.Mode == Status_Form.Edit)
            {
                // BeginInvoke defers the cell selection until the current load handling has
                // finished, so the grid already holds the loaded rows when it runs.
                BeginInvoke(new MethodInvoker(SelectFirstEditableGridCell));
            }
        }

        /// <summary>
        /// Conditions are checked again because the call is deferred: the form may have closed,
        /// left edit mode or have no rows by then. The target is the first visible, non-read-only
        /// column of row 0, and any exception from setting CurrentCell is logged, not thrown.
        /// </summary>
        private void SelectFirstEditableGridCell()
        {
            if (IsDisposed || Entity.Mode != Status_Form.Edit || g.ReadOnly || g.Rows.Count == 0)
                return;

            var column = g.Columns
                .GetFirstColumn(DataGridViewElementStates.Visible, DataGridViewElementStates.ReadOnly);
            if (column == null)
                return;

            try
            {
                g.CurrentCell = g.Rows[0].Cells[column.Index];
            }
            catch (Exception ex)
            {
                log.Error("[{0}] Select first grid cell failed: {1}", Entity.ID1, ex);
            }
        }

        /// <summary>
        /// Validation chain before save; any failure shows a message (or dialog) and returns false.
        /// The grid row count is captured before base.BeforeSave so totals are recomputed only when
        /// the base step changed the number of rows. GetDataForSave must run before the checks
        /// because it stamps dates, refreshes old debt and fills item defaults they rely on.
        /// </summary>
        protected override bool BeforeSave()
        {
            var gridRowCount = g?.Rows.Count ?? 0;
            if (!base.BeforeSave())
                return false;
            CheckTimer?.Mark("base before save");
            if (gridRowCount != (g?.Rows.Count ?? 0))
            {
                TinhTongTien();
                CheckTimer?.Mark("tong tien 2");
            }

            GetDataForSave();
            CheckTimer?.Mark("get data");

            // A true result from CheckHanMucCongNo blocks the save; the amount tested includes old
            // debt, since TongTienPhaiTra = NoCu + TongTien.
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
                return false;
            CheckTimer?.Mark("han muc cong no");

            string check = CheckDataBeforeSave();
            CheckTimer?.Mark("check data");

            // When the invoice was built from sales orders, ID1Ref holds their IDs joined by ';'.
            // The query splits that list and reads the customer of one matching order (TOP(1)
            // without ORDER BY), and a mismatch with the selected customer is added to the error
            // text.
            var maKH = "";
            if (!StringUtils.IsNullOrEmpty(txtID1Ref.Text))
            {
                maKH = Convert.ToString(Db.QueryScalar(
                    "SELECT TOP(1) a.MaKH FROM dbo.S04T_DonDatHangBan_INFO a\n                INNER JOIN (SELECT Ma FROM dbo.S00F_XuLyCatChuoi(@ID1Ref,';')) b ON a.ID1 = b.Ma",
                    "@ID1Ref", SqlDbType.NVarChar, txtID1Ref.Text));
                CheckTimer?.Mark("kh don hang");
            }

            if (!string.IsNullOrEmpty(maKH))
            {
                if (maKH != cboMaKH.SelectedValue)
                {
                    check += "\nkhách hàng đã bị thay đổi khác với đơn hàng, mã khách hàng trên đơn là: " + maKH;
                }
            }

            if (!check.IsNullOrEmpty())
            {
                Msg.Warning(check);
                return false;
            }

            // The locked-period check applies only to new invoices here; btnF5_Click applies it
            // before deleting.
            if (IsNewForm && entity.CheckKhoaSo())
                return false;
            CheckTimer?.Mark("khoa so");
            if (PosThietLap.IsCanhBao)
            {
                // Lot/date warnings from both validators are merged; when any exist the save
                // continues only if the dialog returns Yes.
                var canhBao =
                    DataUtil.Merge(LotDateHelper.ValidateLotDateXuat(g, Entity.ID1),
                        LotDateHelper.ValidateTaoDonHang(g, Entity.ID1, VCTypes.HoaDonSi, dtItemOld));
                if (canhBao != null)
                {
                    var frmCanhBao = new CanhBaoLotDateDialog(canhBao);
                    if (frmCanhBao.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }

                CheckTimer?.Mark("lot date");
            }

            // Existing invoices only: once money has been received, the total may not fall below
            // it, and the status may not move to one with GhiSo false. Example: 800,000 received
            // and a new total of 750,000 refuses the save.
            if (!IsNewForm)
            {
                if (TienDaTra > 0 && TienDaTra > txtTongTien.NumValue)
                {
                    Msg.Warning("Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");
                    return false;
                }

                if (PosThietLap.AR_QuanLyTinhTrang_HDS && TienDaTra > 0 && !cboTrangThaiCT.IsEmpty &&
                    cboTrangThaiCT.SelectedItem != null && !cboTrangThaiCT.SelectedItem.GhiSo)
                {
                    Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + cboTrangThaiCT.Text);
                    return false;
                }
            }

            // True when status management is off, the status is empty or no item is selected;
            // otherwise it takes the selected status's GhiSo. The short-circuit means
            // SelectedItem.GhiSo is only read when SelectedItem is not null.
            ghiSoOnSave = !(PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty &&
                            cboTrangThaiCT.SelectedItem != null) || cboTrangThaiCT.SelectedItem.GhiSo;
            return true;
        }

        /// <summary>
        /// Fills the currency with the system's base currency when none is chosen, and writes TyGia
        /// from the currency combo's display value when multi-currency is on, or "1" otherwise.
        /// </summary>
        protected override void PrepareSaveData()
        {
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
        }

        /// <summary>
        /// Writes the invoice inside the caller's DbExecutor. A new invoice whose ID1 already
        /// exists in S04T_HOADONBAN_INFO gets fresh IDs from Entity.LoadIDs, and every accessible
        /// item row is re-pointed to the new ID1 before anything is written.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (Entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", Entity.ID1))
            {
                var oldId = Entity.ID1;
                Entity.LoadIDs();
                foreach (DataRow row in dtItem.Rows)
                {
                    if (row.CanAccess()) row[Cols.ID1] = Entity.ID1;
                }

                log.Info("[{0}] Newmode but exists, increased {1}", oldId, Entity.ID1);
            }

            // Header amounts are rebuilt from the rows: TienHang is the sum of row TienHang, and
            // TongTien is the sum of row ThanhTien plus ChiPhi, skipping rows where CanAccess is
            // false. Example: rows of 300,000 and 200,000 with ChiPhi 50,000 give TongTien
            // 550,000, which replaces a header value of 540,000 after logging the 0.001+
            // difference.
            var itemTienHang = 0.0;
            var itemThanhTien = 0.0;
            foreach (DataRow row in dtItem.Rows)
            {
                if (!row.CanAccess()) continue;
                itemTienHang += row.GetDouble(Cols.TienHang);
                itemThanhTien += row.GetDouble(Cols.ThanhTien);
            }
            itemThanhTien += Entity.drInfo.GetDouble(Cols.ChiPhi);

            var infoTienHang = Entity.drInfo.GetDouble(Cols.TienHang);
            var infoTongTien = Entity.drInfo.GetDouble(Cols.TongTien);

            if (Math.Abs(infoTienHang - itemTienHang) > 0.001 || Math.Abs(infoTongTien - itemThanhTien) > 0.001)
            {
                log.Warn("[{0}] So tien INFO lech so voi ITEM: TienHang INFO={1:N2} vs ITEM={2:N2}, TongTien INFO={3:N2} vs ITEM={4:N2}. Cap nhat lai dtInfo theo ITEM.",
                    Entity.ID1, infoTienHang, itemTienHang, infoTongTien, itemThanhTien);
            }
            Entity.drInfo.SetValue(Cols.TienHang, itemTienHang);
            Entity.drInfo.SetValue(Cols.TongTien, itemThanhTien);

            // drInfo and dtInfo.Rows[0] can be different row objects, so the rebuilt totals are
            // also copied into the dtInfo row that ExecUpdate writes.
            if (dtInfo != null
                && dtInfo.Rows.Count > 0
                && !ReferenceEquals(dtInfo.Rows[0], Entity.drInfo))
            {
                dtInfo.Rows[0].SetValue(Cols.TienHang, itemTienHang);
                dtInfo.Rows[0].SetValue(Cols.TongTien, itemThanhTien);
            }

            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem);

            // Posting: with ghiSoOnSave it posts with flag 0; an existing invoice with a
            // non-posting status still calls GhiSo, with flag 1; a new invoice with a non-posting
            // status is not posted at all.
            if (ghiSoOnSave || !Entity.IsNewMode)
            {
                Entity.GhiSo(db, VCTypes.HoaDonSi, VCTypes.HoaDonSi, ghiSoOnSave ? 0 : 1);
            }
        }

        protected override void AfterSave()
        {
            // Every successful save queues the invoice ID in HoaDonSiGhiSoQueue; the receipt menu
            // button is shown only when the saved status posts.
            HoaDonSiGhiSoQueue.Enqueue(Entity.ID1);
            QuickButtonVisible("btnMenuBottom", ghiSoOnSave);
        }

        /// <summary>
        /// Copies form state into the rows about to be saved. For a new invoice without permission
        /// to edit the creation time, the chosen day is kept and the clock time replaced with the
        /// current time, e.g. a day chosen at 00:00:00 is saved at 14:35:10 if saved then. Creation
        /// timestamps are set only in new mode.
        /// </summary>
        private void GetDataForSave()
        {
            if (IsNewForm && !PosThietLap.AR_EditTimeLapPhieu_HDS)
            {
                var ngay = new
                    DateTime(dtpNgayLap.Value.Year, dtpNgayLap.Value.Month, dtpNgayLap.Value.Day,
                        DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                dtpNgayLap.Value = ngay;
                dtInfo.Rows[0]["NgayLap"] = ngay;
            }

            LoadNoCu();

            dtInfo.Rows[0]["ID1"] = Entity.ID1;
            dtInfo.Rows[0]["ID2"] = Entity.ID2;
            dtInfo.Rows[0]["isExport"] = false;
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 0;
            dtInfo.Rows[0]["LoaiCT"] = "HDBH";
            if (Entity.IsNewMode)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
            }

            var maKho = cboMaKho.SelectedValue;
            // For each accessible item row: ID1 set to the invoice, Huy cleared, an empty
            // warehouse filled from the header warehouse, and TenHang copied to TenHang2.
            foreach (DataRow r in dtItem.Rows)
            {
                if (r.CanAccess())
                {
                    r["ID1"] = Entity.ID1;
                    r["Huy"] = 0;
                    if (r["MaKho"].ToText().IsNullOrEmpty()) r["MaKho"] = maKho;
                    r.SetValue(Cols.TenHang2, r.GetString(Cols.TenHang));
                }
            }

            // When AR_ApGiaVonTamTinh_HDS is on, estimated cost is bound into GiaVon as of the
            // creation date just stored in dtInfo.
            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
                g.BindGiaVonTamTinh(dtInfo.Rows[0].GetDateTime("NgayLap"), "GiaVon", false);
        }

        /// <summary>
        /// Does nothing unless CongNoHDS is on. It asks for the customer's old debt as of the
        /// creation date (formatted "yyyy-MM-dd HH:mm:ss"), passing this invoice's ID1, and writes
        /// it to the box and to the header row.
        /// </summary>
        public void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS)
                return;
            var nocu = PosCongNo.GetNoCuHDS(dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss"), cboMaKH.SelectedValue,Entity.ID1);
            txtNoCu.NumValue = nocu;
            dtInfo.Rows[0]["NoCu"] = nocu;
        }

        /// <summary>
        /// Collects every failed rule into one message; an empty string means the data may be
        /// saved. Each message is appended, so several errors can be shown together.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string strError = "";
            if (PosThietLap.PTChuyenDoiDTCongNo)
            {
                if (txtTienChuyenNo.NumValue > txtTienHang.NumValue)
                {
                    strError += "Số tiền chuyển nợ không được lớn hơn tiền hàng.\r\n";
                }
            }
            
            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (cboTrangThaiCT.IsEmpty)
                {
                    strError += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }

            //Kiểm tra đã tạo phiếu thu chưa
            var tongTienThu = PosBanHangs.GetTongTienThu_HDS(Entity.ID1);
            // The invoice amount is rebuilt from the boxes as TienHang + TienThue − TienCK +
            // ChiPhi and must not be below the receipts already issued. Example: 1,000,000 +
            // 100,000 − 50,000 + 0 = 1,050,000 against receipts of 1,100,000 is refused; with no
            // receipts (0) the check is skipped.
            if (txtTienHang.NumValue + txtTienThue.NumValue - txtTienCK.NumValue + txtChiPhi.NumValue < tongTienThu &&
                tongTienThu > 0)
            {
                strError +=
                    "Không lưu được hóa đơn này vì Tổng tiền bạn đã thu lơn hơn tiền hóa đơn, vui lòng kiểm tra xóa các phiếu thu liên quan \r\n";
            }

            strError += PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, Entity.dtItem, null, cboMaBG, VCTypes.HoaDonSi);
            if (dtpNgayLap.IsEmpty)
            {
                strError += "\r\nNgày lập không được để trống.";
            }

            return strError;
        }

        /// <summary>
        /// Runs before editing starts: refuses when a receipt exists and DaTaoPthuKhongChoSuaHoaDon
        /// is on, and always refuses when a return exists. Otherwise it snapshots the grid table
        /// into dtItemOld for the lot/date comparison.
        /// </summary>
        protected override bool PreEdit()
        {
            var soPTu = PosBanHangs.GetPTOfHDBS(Entity.ID1);
            if (!string.IsNullOrEmpty(soPTu) && PosThietLap.DaTaoPthuKhongChoSuaHoaDon)
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: " + soPTu + ",  không được phép chỉnh sửa ");
                return false;
            }

            var strCheck = PosBanHangs.GetKHTraHangOfHDBS(Entity.ID1);
            if (!string.IsNullOrEmpty(strCheck))
            {
                Msg.Warning("Đã tạo phiếu trả hàng " + strCheck + " không được phép chỉnh sửa");
                return false;
            }

            dtItemOld = g.Table.Copy();
            return true;
        }

        /// <summary>
        /// Once money has been received, customer, creation date and deposit are locked so they
        /// cannot drift from the receipts already issued.
        /// </summary>
        protected override void AfterEdit()
        {
            if (TienDaTra <= 0) return;
            cboMaKH.AllowEdit = false;
            dtpNgayLap.AllowEdit = false;
            txtTienKhachDua.AllowEdit = false;
        }

        /// <summary>
        /// Deletion is refused in a locked period; otherwise PosBanHangs.DeleteHDSi is given both
        /// IDs and DoClose.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;

            PosBanHangs.DeleteHDSi(Entity.ID1, Entity.ID2, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected void btnTimHD_Click(object sender, EventArgs e)
        {
            // Sales-order search; Multiple follows ChonNhieuDonHangBan, SetParam pre-fills the
            // customer filter from the form, and GetDetail loads each order's lines with @type 0
            // in the user's language.
            var rdef = ReportDef.New("")
                .WithStore("S04S_GetList_DDHBan")
                .WithGrid("S04F_BK_DonDatHang.g")
                .WithSystemParam(true, true)
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNVLapPhieu("NVLapPhieu", "N.Viên lập phiếu")
                .ComboNVKD("NVKD", "N.Viên kinh doanh")
                .AddHidden("Type",0)
                .ComboMaHang("MaHang", "Mã hàng");

            var frm = new SearchChungTu(new SearchRequest
            {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = rdef,
                GridDetailName = "S04F_DonDatHangBan.gSearch",
                OnSelected = ctx => UIBlock.Block(this, () =>
                    Invoke(new MethodInvoker(() => frmDDH_SelectItem(ctx)))
                ),
                OnCanSelect = selectedRows =>
                {
                    // The selection is accepted only when it names exactly one distinct non-empty
                    // customer. Example: two orders for the same customer give a count of 1 and
                    // are accepted, while orders that all have a blank customer give 0 and are
                    // refused without a warning.
                    var maKHs = new HashSet<string>();
                    foreach (var row in selectedRows)
                    {
                        var maKH = row.GetString(Cols.MaKH);
                        if (!string.IsNullOrEmpty(maKH))
                            maKHs.Add(maKH);
                    }

                    if (maKHs.Count > 1)
                        Msg.Warning("Các phiếu đã chọn không cùng khách hàng, vui lòng xem lại.\r\n");

                    return maKHs.Count == 1;
                },
                SetParam = setParam => { setParam(Cols.MaKH, cboMaKH.SelectedValue); }
                ,
                GetDetail = (ctx, ID1) => Db.FetchTable("S04S_GetDonDatHangBanItem", "@ID1", SqlDbType.NVarChar,
                    ID1, "@lang",SqlDbType.NVarChar, CurrentUser.Language, "@type",SqlDbType.Int,0)
            });
            frm.Owner = this;
            frm.Show();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Export uses the same info table as printing, plus the day/month/year columns that
            // PopulateDtInfo adds when export is true.
            var dt = PopulateDtInfo(true);
            ShowExport(dt, "HoaDonBanSi");
        }

        /// <summary>
        /// Loads delivery-address suggestions for the customer stored in drInfo through Utils.Run,
        /// and hands them to the text box through Invoke so the control is updated on its own
        /// thread.
        /// </summary>
        private void SetDataControl()
        {
            Utils.Run(() =>
            {
                var dtDcGiaoHang = DanhMucs.GetListDCGiaoHang(Entity.drInfo["MaKH"].ToText());
                txtDcGiaoHang.Invoke(new MethodInvoker(() => { txtDcGiaoHang.AddSuggestSource(dtDcGiaoHang); }));
            });
        }

        /// <summary>
        /// Runs DoSetEnableControl on the UI thread, marshalling with Invoke when called from
        /// another thread.
        /// </summary>
        protected override void SetEnableControl(Boolean IsEnable)
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(delegate { this.DoSetEnableControl(IsEnable); }));
            }
            else
            {
                DoSetEnableControl(IsEnable);
            }
        }

        /// <summary>
        /// Computed totals, old debt and the creator stay read-only in every mode; the remaining
        /// controls are shown or hidden by PosThietLap flags. Only one of the discount boxes is
        /// editable: the percent when ApTheoTyLeCKMaster is on, the amount otherwise.
        /// </summary>
        private void DoSetEnableControl(Boolean IsEnable)
        {
            EnableEditOnlyButtons(IsEnable);
            cboMaNVLap.Enabled = false;
            scanBox.ReadOnly = !IsEnable;
            txtTongTien.AllowEdit = false;
            txtTienThue.AllowEdit = false;
            txtNoCu.AllowEdit = false;
            txtTongTienPhaiTra.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;

            PosUIHelper.ShowIfAllowed(PosThietLap.YTPTBanHang,
                cboSalesChannelID, cboSalesOriginID, cboSalesSegmentID, cboSalesSupervisorID);
            PosUIHelper.ShowIfAllowed(PosThietLap.IsQLDonHang,
                txtID1Ref, txtID2Ref, txtMaHopDong);
            PosUIHelper.ShowIfAllowed(PosThietLap.QLDaTienTe,
                cboMaTien);
            PosUIHelper.ShowIfAllowed(PosThietLap.PTChuyenDoiDTCongNo,
                cboMaKH2, txtTienChuyenNo);
            PosUIHelper.ShowIfAllowed(PosThietLap.BKHDSiBulkUpdateHoaDon,
                txtSoHoaDon, txtSoSeri, dtpNgayHoaDon);
            tlsTaoPTChuyenDTCN.Visible = PosThietLap.PTChuyenDoiDTCongNo;
            PosUIHelper.ShowIfAllowed(!PosThietLap.HDSiHideTienCoc,
                txtTienKhachDua);
            PosUIHelper.ShowIfAllowed(PosThietLap.CongNoHDS,
                txtNoCu);
            PosUIHelper.AllowEditIfGranted(IsEnable && !PosThietLap.ApTheoTyLeCKMaster, txtTienCKMaster);
            PosUIHelper.AllowEditIfGranted(IsEnable && PosThietLap.ApTheoTyLeCKMaster, txtCK);
            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            visibletaothu();
        }

        /// <summary>
        /// Acts only in view mode: the receipt menu button is shown unless status management is on
        /// and the status is empty or has GhiSo false; the IsEmpty test comes first so SelectedItem
        /// is not read for an empty status.
        /// </summary>
        private void visibletaothu()
        {
            if (Entity.IsViewMode)
            {
                var visible = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS && (cboTrangThaiCT.IsEmpty || !cboTrangThaiCT.SelectedItem.GhiSo))
                {
                    visible = false;
                }

                QuickButtonVisible("btnMenuBottom", visible);
            }
        }

        /// <summary>
        /// Applies the sum row, then the saved grid layout named S04F_HoaDonBanSi.g.
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid("S04F_HoaDonBanSi.g");
        }

        /// <summary>
        /// Starts printing without blocking the UI. The values the report depends on are read on
        /// the UI thread, and a pool task loads old debt and the employee name. The continuation
        /// reaches the form only through a WeakReference and posts back to the captured
        /// SynchronizationContext; when the form is gone, the task's exception is only observed. A
        /// WindowsFormsSynchronizationContext is created when the thread has none.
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

                var customerCode = cboMaKH.GetValue().ToString();
                var reportDate = dtpNgayLap.Value;
                var voucherID = Entity.ID1;
                var loadOldDebt = PosThietLap.CongNoHDS;
                var employeeName = cboMaNVLap.aaValueName;
                var employeeCode = Entity.drInfo.GetString("MaNVLap");
                var weakForm = new WeakReference<S04F_HoaDonBanSiV2>(this);
                var syncContext = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();

                Task.Run(() =>
                    {
                        var preload = new PrintDataPreload
                        {
                            OldDebt = loadOldDebt
                            ? PosCongNo.GetNoCuHDS(
                                reportDate.ToString("yyyy-MM-dd HH:mm:ss"),
                                customerCode,
                                voucherID)
                            : (double?)null,
                            EmployeeName = employeeName.IsNullOrEmpty()
                                ? DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", employeeCode, "TenKH_V")
                                : employeeName
                        };
                        return preload;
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
        /// Second print step, run on the UI thread. GetResult rethrows any preload failure into the
        /// catch. If the customer, creation date or invoice ID changed while loading, the job is
        /// cancelled and the user asked to print again. Otherwise the old debt is applied, totals
        /// recomputed, and the request (copied tables) built here before BuildPrintData runs on the
        /// pool. A DataSet that cannot be posted back, or whose form is gone, is disposed.
        /// </summary>
        private void ContinuePrintBC(
            Task<PrintDataPreload> preloadTask,
            string customerCode,
            DateTime reportDate,
            string voucherID,
            WeakReference<S04F_HoaDonBanSiV2> weakForm,
            SynchronizationContext syncContext)
        {
            try
            {
                var preload = preloadTask.GetAwaiter().GetResult();
                if (!string.Equals(customerCode, cboMaKH.GetValue().ToString(), StringComparison.Ordinal)
                    || reportDate != dtpNgayLap.Value
                    || !string.Equals(voucherID, Entity.ID1, StringComparison.Ordinal))
                {
                    isPreparingPrint = false;
                    Msg.Notify("Dữ liệu hóa đơn đã thay đổi, vui lòng bấm In lại.", "In ấn");
                    return;
                }

                if (preload.OldDebt != null)
                {
                    txtNoCu.NumValue = preload.OldDebt.Value;
                    dtInfo.Rows[0]["NoCu"] = preload.OldDebt.Value;
                }

                TinhTongTien();
                var request = CreatePrintDataRequest(
                    customerCode,
                    reportDate,
                    preload.EmployeeName);

                Task.Run(() => BuildPrintData(request))
                    .ContinueWith(
                        printDataTask =>
                        {
                            var posted = PostToPrintContext(syncContext, () =>
                            {
                                if (!weakForm.TryGetTarget(out var form) || form.IsDisposed || form.Disposing)
                                    DisposePrintResult(printDataTask);
                                else
                                    form.CompletePrintBC(printDataTask);
                            });
                            if (!posted)
                                DisposePrintResult(printDataTask);
                        },
                        TaskScheduler.Default);
            }
            catch (Exception ex)
            {
                isPreparingPrint = false;
                Msg.Warning("Không thể chuẩn bị dữ liệu in.", ex);
            }
        }

        /// <summary>
        /// Shows the report and then clears the local, so finally disposes the DataSet only when
        /// showing failed; the print flag is cleared on every path.
        /// </summary>
        private void CompletePrintBC(Task<DataSet> task)
        {
            DataSet data = null;
            try
            {
                data = task.GetAwaiter().GetResult();
                frmReport.ShowReport(this, data, Name);
                data = null;
            }
            catch (Exception ex)
            {
                Msg.Warning("Không thể chuẩn bị dữ liệu in.", ex);
            }
            finally
            {
                data?.Dispose();
                isPreparingPrint = false;
            }
        }

        /// <summary>
        /// Post queues the action asynchronously; an InvalidOperationException from Post is
        /// reported as false so the caller can release the result itself.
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
        /// Disposes the DataSet of a completed task; for a faulted or cancelled task it only reads
        /// the exception so it does not go unobserved.
        /// </summary>
        private static void DisposePrintResult(Task<DataSet> task)
        {
            if (task.Status == TaskStatus.RanToCompletion)
                task.Result.Dispose();
            else
                ObserveTask(task);
        }

        /// <summary>
        /// Reading Task.Exception marks a faulted task's exception as observed.
        /// </summary>
        private static void ObserveTask(Task task)
        {
            var ignored = task.Exception;
        }

        /// <summary>
        /// Values loaded off the UI thread for printing; a null OldDebt means old debt was not
        /// requested, and ContinuePrintBC then leaves the current box value in place.
        /// </summary>
        private sealed class PrintDataPreload
        {
            public double? OldDebt { get; set; }
            public string EmployeeName { get; set; }
        }

        /// <summary>
        /// Owns the copied Item and Info tables until BuildPrintData hands them to a DataSet.
        /// DetachTables drops the references without disposing them, so a later Dispose only
        /// releases tables that were never handed over.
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
        /// Built on the UI thread so background work only touches copies. Passing an empty
        /// DynamicQrResult keeps PopulateDtInfo from calling the QR factory here, and
        /// BuildPrintData fills the real code later. The receipt cut-off is the report date plus
        /// one day, with the time kept: a 10:00 creation time gives a cut-off of 10:00 the next
        /// day.
        /// </summary>
        private PrintDataRequest CreatePrintDataRequest(
            string customerCode,
            DateTime reportDate,
            string employeeName)
        {
            return new PrintDataRequest
            {
                Item = Entity.dtItem.Copy(),
                Info = PopulateDtInfo(
                    qrResult: new PrineVo.BankQr.DynamicQrResult(),
                    employeeName: employeeName),
                CustomerCode = customerCode,
                ReceiptBefore = reportDate.AddDays(1),
                VoucherNo = entity.drInfo.GetString("ID2"),
                Total = txtTongTien.NumValue
            };
        }

        /// <summary>
        /// Runs on a pool thread. Adds TongTienHangVaDV to each row as ThanhTien + TienCK2 + TienCK
        /// − TienVAT, e.g. 900,000 + 0 + 100,000 − 90,000 = 910,000, fills extra product and
        /// processing data, sets the QR code, and loads the customer's three latest receipts before
        /// the cut-off as table dtpthu.
        /// </summary>
        private static DataSet BuildPrintData(PrintDataRequest request)
        {
            DataSet data = null;
            DataTable thuTable = null;
            try
            {
                request.Item.TableName = "dtItem";
                request.Item.AddColumn("TongTienHangVaDV", typeof(double));
                foreach (DataRow row in request.Item.Rows)
                {
                    var thanhTien = row.GetDouble(Cols.ThanhTien);
                    var tienCK2 = row.GetDouble(Cols.TienCK2);
                    var tienCK = row.GetDouble(Cols.TienCK);
                    var tienVAT = row.GetDouble(Cols.TienVAT);
                    row.SetValue("TongTienHangVaDV", thanhTien + tienCK2 + tienCK - tienVAT);
                }

                DanhMucs.FillHangHoaExtra(request.Item);
                DanhMucs.FillLoaiGC(request.Item);

                request.Info.Rows[0]["DataVietQR"] = PrineVo.BankQr.BankQrFactory
                    .GetDynamicQr(request.VoucherNo, request.Total)
                    .QrCode;

                thuTable = Db.QueryReturnTable(
                    "SELECT TOP(3) id2,NgayLap,HinhThuc,ID2Ref,TongThanhToan,MaNVLap,MaKH\n" +
                    "FROM dbo.S05T_ThuChiTien WITH (NOLOCK)\n" +
                    "WHERE ThuChi = 'Thu' AND MaKH = @MaKH AND NgayLap < @DenNgay\n" +
                    "ORDER BY NgayLap DESC",
                    "@MaKH", SqlDbType.NVarChar, request.CustomerCode,
                    "@DenNgay", SqlDbType.DateTime, request.ReceiptBefore);
                thuTable.TableName = "dtpthu";

                // Ownership moves step by step: once the tables are in the DataSet, the locals are
                // nulled and the request detached, so finally disposes only what was not handed
                // over if a step throws, and a successful return leaves the caller owning the
                // DataSet.
                data = new DataSet();
                data.Tables.Add(request.Info);
                data.Tables.Add(request.Item);
                data.Tables.Add(thuTable);
                thuTable = null;
                request.DetachTables();
                var result = data;
                data = null;
                return result;
            }
            finally
            {
                thuTable?.Dispose();
                data?.Dispose();
                request.Dispose();
            }
        }

        /// <summary>
        /// Builds the one-row dtInfo table for reports and export. The creator name comes from
        /// employeeName, then the combo's display name, then a lookup by MaNVLap. Example: TongTien
        /// 1,100,000, deposit 200,000, TienCK 50,000, NoCu 300,000 and TienThue 100,000 give
        /// TongTienPhaiTra2 900,000, TienPhaiThu 850,000, TongTienCoNoCu 1,200,000 and
        /// TongTienHangVaDV 1,050,000, each also written out in words.
        /// </summary>
        private DataTable PopulateDtInfo(bool export = false,
            PrineVo.BankQr.DynamicQrResult qrResult = null,
            string employeeName = null)
        {
            var tenNV = employeeName ?? cboMaNVLap.aaValueName;
            if (employeeName == null && StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                tenNV = DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH",
                    entity.drInfo.GetString("MaNVLap"), "TenKH_V");
            }

            var tienTienMat = txtTongTien.NumValue - txtTienKhachDua.NumValue;
            var tienHang = txtTongTien.NumValue - txtTienCK.NumValue - txtTienKhachDua.NumValue;
            var tongTienNoCu = txtTongTien.NumValue + txtNoCu.NumValue - txtTienKhachDua.NumValue;
            var tongTienHangVaDV = txtTongTien.NumValue - txtTienThue.NumValue + txtTienCK.NumValue;

            // The QR factory is called here only when no result was supplied; the print path
            // passes an empty result and fills DataVietQR later in BuildPrintData.
            var dynamicQr = qrResult ??
                PrineVo.BankQr.BankQrFactory.GetDynamicQr(entity.drInfo.GetString("ID2"), txtTongTien.NumValue);

            var builder = ExportTableBuilder.WithInfo(Entity.dtInfo);
            if (export)
                builder.WithNgayThangNam();
            builder
                .WithTienBangChu(0, "TongTien")
                .WithSetValue("NgayHT", entity.drInfo.GetDateTime("NgayHT"))
                .WithSetValue("NoCu", txtNoCu.NumValue)
                .WithAddColumn("TienCKInfo", typeof(double), Entity.drInfo["TienCKMaster"])
                .WithAddColumn("UrlVietQR", typeof(string))
                .WithAddColumn("UrlVietQR2", typeof(string))
                .WithAddColumn("TenNVLap", tenNV)
                .WithAddColumn("TenNVGH", cboNVGiaoHang.aaValueName)
                .WithAddColumn("TenNVKD", cboMaNVKD.aaValueName)
                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))
                .WithAddColumn("TienPhaiThu", typeof(double), tienHang)
                .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(tienHang))
                .WithAddColumn("TongTienPhaiTra2", typeof(double), tienTienMat)
                .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(tienTienMat))
                .WithAddColumn("TongTienCoNoCu", typeof(double), tongTienNoCu)
                .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(tongTienNoCu))
                .WithAddColumn("TongTienHangVaDV", typeof(double), tongTienHangVaDV)
                .WithAddColumn("TongTienHangVaDVTransalte", DataUtil.TranslateToText(tongTienHangVaDV))
                .WithAddColumn("DataVietQR", dynamicQr.QrCode)
                ;

            var data = builder.Build();
            data.TableName = "dtInfo";
            return data;
        }

        /// <summary>
        /// Defaults for a new grid row: flags off, quantity 1 only when empty, every price and
        /// amount zeroed, and the header warehouse and invoice ID filled in. Then
        /// BindCKVAT_AfterNewRow applies the current tax rate and percent discount. Exceptions are
        /// logged instead of propagated.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            try
            {
                g[e.Row, "KhuyenMai"] = false;
                g[e.Row, "STTien"] = false;
                g[e.Row, "STCK"] = false;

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
                g[e.Row, "ID1"] = Entity.ID1;
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = cboMaKho.SelectedName;

                g.BindCKVAT_AfterNewRow(cboThueSuat.aaValueName.ToDouble(), txtCK.NumValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// After a cell edit: price is re-fetched for the customer when quantity, dimensions, unit
        /// or pricing model change, and processing totals are recomputed for dimension and
        /// processing fields. Lot/date follow-ups and promotion handling then run. The entity's
        /// per-row differences are added to the footer boxes, and the finally block then recomputes
        /// the full totals with TinhTongTien, overwriting those boxes from drInfo.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var colName = e.ColName;
                g.CW_GridAfterEdit(colName);
                if (Cols.SoLuongCW.Is(colName) || Cols.SoLuong.Is(colName) || Cols.DoDai.Is(colName) ||
                    Cols.DoRong.Is(colName) || Cols.TenDVT.Is(colName) || Cols.SoLuongM2.Is(colName) ||
                    Cols.MoHinhGia.Is(colName))
                {
                    PosUIHelper.CapNhatGia(g, cboMaKH.SelectedValue, "GiaBan", "SoLuong");
                }

                if (Cols.SoLuongCW.Is(colName))
                {
                    PosUIHelper.StartEditAfterGia(g, "GiaBan");
                    if (PosThietLap.IsQLM2)
                        PosUIHelper.CapNhatThanhTienGC(g);
                }
                else if (Cols.DoDai.Is(colName) || Cols.DoRong.Is(colName) || Cols.SoLuongCW.Is(colName) ||
                         Cols.DonGiaGC.Is(colName) || Cols.SoLuongGC.Is(colName))
                {
                    PosUIHelper.CapNhatThanhTienGC(g);
                    var drv = g.Rows[g.Row];
                    g.Eval(drv, "ThanhTien");
                    g.Eval(drv, "SoLuong");
                }

                LotDateHelper.AfterEditXuat(g, colName);
                if (StringUtils.IsEqual("KhuyenMai", e.ColName))
                {
                    ApplyKhuyenMaiToRow(e.Row);
                }

                var editedRow = g.GetDataRow(e.Row);
                if (editedRow != null)
                {
                    // RecalculateTotalsDifferential returns signed changes keyed by total name;
                    // the footer is touched only when at least one change is non-zero, and
                    // TongTienPhaiTra is rebuilt from NoCu + TongTien.
                    var signedChange = entity.RecalculateTotalsDifferential(editedRow);
                    if (signedChange.Count > 0)
                    {
                        var hasNonZeroDiff = false;
                        foreach (var v in signedChange.Values)
                        {
                            if (v != 0)
                            {
                                hasNonZeroDiff = true;
                                break;
                            }
                        }

                        if (hasNonZeroDiff)
                        {
                            if (signedChange.TryGetValue("TienHang", out var tienHangDelta))
                                txtTienHang.NumValue += tienHangDelta;
                            if (signedChange.TryGetValue("TongTien", out var tongTienDelta))
                                txtTongTien.NumValue += tongTienDelta;
                            if (signedChange.TryGetValue("TienThue", out var tienThueDelta))
                                txtTienThue.NumValue += tienThueDelta;
                            if (signedChange.TryGetValue("TienCK", out var tienCKDelta))
                                txtTienCK.NumValue += tienCKDelta;
                            if (signedChange.TryGetValue("TienCKMaster", out var tienCKMasterDelta))
                                txtTienCKMaster.NumValue += tienCKMasterDelta;
                            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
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
        /// Ticking KhuyenMai zeroes the row's price, ThanhTien and TienHang; unticking restores
        /// GiaBan from GiaTruoc and re-evaluates the line, so GiaTruoc must hold the original
        /// price.
        /// </summary>
        private void ApplyKhuyenMaiToRow(int row)
        {
            var isKM = TalriRo.Fields.ToBool(g[row, "KhuyenMai"]);
            if (isKM)
            {
                g[row, "GiaBan"] = 0;
                g[row, "ThanhTien"] = 0;
                g[row, "TienHang"] = 0;
            }
            else
            {
                g[row, "GiaBan"] = g[row, "GiaTruoc"];
                PosUIHelper.EvalLineTotals(g, row);
            }
        }

        /// <summary>
        /// Handler for the grid product lookup: binds the product into the current row and starts
        /// editing. TinhTongTien(false) skips FinishEditing so the editor that was just opened
        /// stays open.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            var code = dr.GetString(Cols.Code);
            log.Debug("[sfBarcode] Start {0}", code);
            PosUIHelper.BindRowThenStartEdit(g, dr);
            TinhTongTien(false);
            log.Debug("[sfBarcode] End {0}", code);
        }

        /// <summary>
        /// Replaces every item row with the chosen sales-order lines. The first order's header
        /// fills customer, warehouse, discount, tax, salesperson, deposit (TienCoc), notes,
        /// delivery address and contract name, and its IDs go into ID1Ref/ID2Ref. Each line takes
        /// SoLuongCG as the quantity and its price as both GiaBan and GiaTruoc, with cost and the
        /// promotion flag zeroed.
        /// </summary>
        void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                Entity.ClearRows();
                var tenHD = "";
                var rowsInfo = ctx.rowsInfo;
                if (rowsInfo.Count > 0)
                {
                    var info = rowsInfo[0];
                    txtID1Ref.Text = ctx.ID1;
                    txtID2Ref.Text = ctx.ID2;
                    cboMaKH.SelectedValue = info.GetString(Cols.MaKH);
                    cboMaKho.SelectedValue = info.GetString(Cols.MaKho);
                    txtCK.NumValue = info.GetDouble(Cols.CK);
                    txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
                    txtDiaChi.Text = info.GetString(Cols.DiaChi);
                    txtDienThoai.Text = info.GetString(Cols.DienThoai);
                    cboThueSuat.SelectedValue = info.GetString(Cols.ThueSuat);
                    cboMaNVKD.SelectedValue = info.GetString(Cols.MaNVKD);
                    txtTienKhachDua.NumValue = info.GetDouble(Cols.TienCoc);
                    txtGhiChu.Text = info.GetString(Cols.GhiChu);
                    txtDcGiaoHang.Text = info.GetString(Cols.DcGiaoHang);
                    tenHD = info.GetString("TenHD");
                    txtMaHopDong.Text = tenHD;
                }

                var columns = DataUtil.GetColumns(ctx.dtItem);
                foreach (DataRow row in ctx.rowsItem)
                {
                    var newRow = Entity.dtItem.NewRow();
                    DataUtil.CopyRow(row, newRow, columns);
                    newRow["SoLuong"] = row.GetDouble("SoLuongCG");
                    newRow["MaDVT"] = row.GetString("DVT");
                    newRow["MaKho"] = cboMaKho.SelectedValue;
                    newRow["TenKho"] = cboMaKho.SelectedName;
                    newRow["Field4"] = row.GetString("TenHD");
                    var giaBan = row.GetDouble("GiaBan");
                    newRow["GiaBan"] = giaBan;
                    newRow["GiaTruoc"] = giaBan;
                    newRow["GiaVon"] = 0;
                    newRow["KhuyenMai"] = 0;
                    Entity.dtItem.Rows.Add(newRow);
                    // STTien is set after the row joins dtItem, and the amounts are evaluated in
                    // the order TienHang, TienCK2, TienCK, TienVAT, ThanhTien.
                    newRow["STTien"] = 0;
                    g.Eval(newRow, Cols.TienHang);
                    g.Eval(newRow, Cols.TienCK2);
                    g.Eval(newRow, Cols.TienCK);
                    g.Eval(newRow, Cols.TienVAT);
                    g.Eval(newRow, Cols.ThanhTien);
                    Entity.IDRefs.Add(new IDRefItem()
                    {
                        FromID1 = newRow.GetString(Cols.ID1Ref),
                        FromID2 = newRow.GetString(Cols.ID2Ref),
                        FromLoai = VCTypes.DonHangBan,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft)
                    });
                }

                FormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }

            TinhTongTien();
        }

        #region PosScanBox helpers

        /// <summary>
        /// The product source reads the price list and warehouse through lambdas, so each lookup
        /// uses the current combo values.
        /// </summary>
        private void SetupScanBox()
        {
            scanBox.UseProductSource(() => cboMaBG?.SelectedValue, () => cboMaKho?.SelectedValue);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        /// <summary>
        /// Handles a code typed or scanned into the box. Only the part before the first '|' is
        /// used, trimmed, so "ABC123|2" looks up "ABC123", and a null code becomes empty. The
        /// lookup runs with 1 and, if nothing matches, again with 0. The first match is priced with
        /// the scan box's price list and added as a row; with no match the suggestion list opens.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                var dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);

                if (dt.Rows.Count == 0)
                    dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0);

                if (dt.Rows.Count > 0)
                {
                    BanLeV2Data.ApplyBangGia(dt.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(dt.Rows[0]);
                    return;
                }

                scanBox.ShowSuggestions();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        #endregion

        /// <summary>
        /// Keeps TongTienPhaiTra = NoCu + TongTien when old debt changes.
        /// </summary>
        private void txtNoCu_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        /// <summary>
        /// Keeps TongTienPhaiTra = NoCu + TongTien when the invoice total changes.
        /// </summary>
        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        /// <summary>
        /// Opens a cash receipt prefilled with this invoice's customer, number and ID, provided the
        /// user can open the receipt form.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }

            var MaKH = cboMaKH.SelectedValue;
            var id2 = txtID2.Text;

            var frm = S05F_PhieuThuTien_TCN.FromHDSiThuTM(MaKH, id2, Entity.ID1);
            MainUI.OpenForm(frm);
        }

        /// <summary>
        /// Same as the cash receipt, but prefills a bank receipt.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }

            var MaKH = cboMaKH.SelectedValue;
            var id2 = txtID2.Text;

            var frm = S05F_PhieuThuTien_TCN.FromHDSiThuNH(MaKH, id2, Entity.ID1);
            MainUI.OpenForm(frm);
        }

        /// <summary>
        /// Lists the receipts linked to a saved invoice (does nothing for a new or unsaved one).
        /// Clicking a row opens that receipt only when the user may open its form, otherwise the
        /// form is disposed unopened. AutoOpenSingle is off, so a single result still shows as a
        /// list.
        /// </summary>
        private void tlsDanhSachPhieuThu_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(Entity.ID1) || Entity.IsNewMode)
                return;
            var refItem = Refs
                .RefItem("Danh sách phiếu thu", "S05F_BK_PhieuThuTien_TM.g", TalriRo.DataFuncs.LoadRefs.LoaiCT.None)
                .WithGetData(RefDataService.GetPhieuThuTien)
                .WithClickRow((id, grid) =>
                {
                    if (string.IsNullOrEmpty(id))
                        return;
                    var frm = PosChungTuProvider.ThuChi_PhieuThu(id);
                    if (!ModuleRegistry.CanAccessForm(frm.Name))
                    {
                        frm.Dispose();
                        Msg.AccessDenied();
                        return;
                    }

                    MainUI.OpenForm(frm);
                });
            refItem.AutoOpenSingle = false;
            var refInfo = new RefInfo().WithOnTitle(grid => "Danh sách phiếu thu")
                .WithRefs(refItem);
            var frmRef = new FormRef()
            {
                Code = Entity.ID1,
                Name = txtID2.Text,
                PartnerName = cboMaKH.Text
            };

            frmRef.Start(g, refInfo);
            frmRef.Show();
        }

        /// <summary>
        /// A left click shows the same receipt context menu attached as the button's right-click
        /// menu.
        /// </summary>
        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        /// <summary>
        /// Runs the same lot/date checks as BeforeSave on demand, but shows the warnings in a
        /// modeless window that does not block anything; it does nothing for an invoice without ID
        /// or rows.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Entity.ID1) && g.Table != null && g.Table.Rows.Count > 0)
            {
                var canhBao =
                    DataUtil.Merge(LotDateHelper.ValidateLotDateXuat(g, Entity.ID1),
                        LotDateHelper.ValidateTaoDonHang(g, Entity.ID1, VCTypes.HoaDonSi, dtItemOld));
                if (canhBao != null)
                {
                    var frmCanhBao = new CanhBaoLotDateDialog(canhBao);
                    frmCanhBao.Owner = this;
                    frmCanhBao.Show();
                }
            }
        }

        /// <summary>
        /// Adds several products at once with quantity 1 each, using the header warehouse, tax rate
        /// and percent discount, then recomputes totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            var soLuong = 1;
            FormSearchMaHang.ShowChonMaHangBan(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, Entity.dtItem, rows, Entity.ID1, cboMaKho, cboThueSuat.aaValueName,
                    txtCK.NumValue, true, soLuong);
                TinhTongTien();
            });
        }

        /// <summary>
        /// A tax-rate change re-applies VAT to the rows (ignored in view mode), then recomputes
        /// totals.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode) return;
            
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        /// <summary>
        /// Enter in the notes box moves focus into the grid.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                g.Focus();
            }
        }

        /// <summary>
        /// Ignored in view mode. An empty customer clears phone, address and name; otherwise the
        /// customer's record fills contact details, sales dimensions, currency and the due-date
        /// days from DebtLimitDay. The salesperson is filled only if empty, the price list only if
        /// the customer has one, and old debt is reset to 0. Rows[0] is read without a row-count
        /// check.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode) return;
            if (cboMaKH.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
            }
            else
            {
                var maKH = cboMaKH.SelectedValue;
                var dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);
                if (!Entity.IsViewMode)
                {
                    txtNoCu.NumValue = 0;
                }

                txtDiaChi.Text = Convert.ToString(dtKH.Rows[0]["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dtKH.Rows[0]["DienThoai"]);
                if (cboMaNVKD.IsEmpty)
                {
                    cboMaNVKD.SetByValue(Convert.ToString(dtKH.Rows[0]["SalespersonID"]));
                }

                txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);

                var maBangGia = dtKH.Rows[0]["MaBG"].ToText();
                if (!string.IsNullOrEmpty(maBangGia))
                {
                    cboMaBG.SetByValue(maBangGia);
                }

                cboMaKHTT.SelectedValue = dtKH.Rows[0]["MaKHTT"].ToText();
                cboSalesChannelID.SelectedValue = dtKH.Rows[0]["SalesChannelID"].ToText();
                cboSalesSegmentID.SelectedValue = dtKH.Rows[0]["SalesSegmentID"].ToText();
                cboSalesOriginID.SelectedValue = dtKH.Rows[0]["SalesOriginID"].ToText();
                cboSalesSupervisorID.SelectedValue = dtKH.Rows[0]["SalesSupervisorID"].ToText();
                cboMaTien.SelectedValue = dtKH.Rows[0]["MaTien"].ToText();

                if (dtpNgayTT != null)
                {
                    dtpNgayTT.NgayLap = dtpNgayLap.Value;
                    dtpNgayTT.SoNgayNo = dtKH.Rows[0]["DebtLimitDay"].ToInt();
                }

                // Delivery addresses are loaded through Utils.Run; the suggestion list and the
                // customer's default delivery address are applied inside Invoke on the text box's
                // thread.
                Utils.Run(() =>
                {
                    var dtDcGiaoHang = DanhMucs.GetListDCGiaoHang(maKH);
                    txtDcGiaoHang.Invoke(new MethodInvoker(() =>
                    {
                        txtDcGiaoHang.AddSuggestSource(dtDcGiaoHang);
                        var Dc = dtKH.Rows[0]["DiaChiGiaoHang"].ToText();
                        txtDcGiaoHang.Text = Dc;
                    }));
                });
            }
        }

        /// <summary>
        /// First argument true: the percent was edited, so CalculateTienCK derives the amount from
        /// it before totals are recomputed.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g,
                Entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Copies the shipping charge into the header row so entity totals and Save include it;
        /// ignored in view mode or when there is no header row.
        /// </summary>
        private void txtChiPhi_Validated(object sender, EventArgs e)
        {
            if (Entity.IsViewMode || Entity.drInfo == null) return;
            Entity.drInfo.SetValue(Cols.ChiPhi, txtChiPhi.NumValue);
            TinhTongTien();
        }

        /// <summary>
        /// First argument false: the discount amount was edited, so the percent follows from it.
        /// </summary>
        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g,
                Entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Base-class entry point; always commits any open cell edit first.
        /// </summary>
        protected override void TinhTongTien()
        {
            TinhTongTien(finishEdit: true);
        }

        /// <summary>
        /// Recomputes totals in the entity and copies TienHang, TongTien, TienThue, TienCK and
        /// TienCKMaster from drInfo into the footer, then sets TongTienPhaiTra = NoCu + TongTien.
        /// finishEdit false leaves the current cell editor open. The flag is cleared in finally, so
        /// an exception cannot leave later calls blocked.
        /// </summary>
        private void TinhTongTien(bool finishEdit)
        {
            if (isCalculatingTotals)
                return;

            isCalculatingTotals = true;
            try
            {
                if (finishEdit && g != null)
                {
                    g.FinishEditing(true);
                }

                entity.CalculateTotals();

                if (Entity.drInfo != null)
                {
                    txtTienHang.NumValue = Entity.drInfo.GetDouble(Cols.TienHang);
                    txtTongTien.NumValue = Entity.drInfo.GetDouble(Cols.TongTien);
                    txtTienThue.NumValue = Entity.drInfo.GetDouble(Cols.TienThue);
                    txtTienCK.NumValue = Entity.drInfo.GetDouble(Cols.TienCK);
                    txtTienCKMaster.NumValue = Entity.drInfo.GetDouble(Cols.TienCKMaster);
                }

                txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
            }
            finally
            {
                isCalculatingTotals = false;
            }
        }
        
        /// <summary>
        /// A payment-term customer's SoNgayTT (read as text, then converted to an integer) sets the
        /// due-date days counted from the creation date; ignored in view mode or with no row
        /// selected.
        /// </summary>
        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode) return;
            var drKHTT = cboMaKHTT.SelectedRow;
            if (drKHTT != null)
            {
                int nsoNgayTT = drKHTT.GetString(Cols.SoNgayTT).ToInt();
                if (dtpNgayTT != null)
                {
                    dtpNgayTT.NgayLap = dtpNgayLap.Value;
                    dtpNgayTT.SoNgayNo = nsoNgayTT;
                }
            }
        }

        /// <summary>
        /// Loads promotions valid now for the customer, warns and stops when there are none, and
        /// pre-filters the picker to the only promotion when exactly one exists.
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

                var frm = new FormSearch();
                frm.aaItemSelected += sfCTKM_aaItemSelected;
                frm.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM",
                        "70|0|100|150|100|100|0|250", "ID1|ID2|TenKM|TenLoaiKM").WithTable(dt)
                    .WithFilter(dt.Rows.Count == 1 ? dt.Rows[0].GetString(Cols.ID1) : "");
                MainUI.ShowDialog(frm);
            }
            catch (Exception exception)
            {
                LogError(exception);
            }
        }

        /// <summary>
        /// Opens the VIP card form for the card number stored in the header row.
        /// </summary>
        private void TlsTheVip_Click(object sender, EventArgs e)
        {
            var dr = Entity.dtInfo.Rows[0];
            var maThe = dr.GetString(Cols.MaTheVip);
            var frm = new S07F_TheVip(maThe);
            MainUI.ShowDialog(frm);
        }

        private void btnKMai_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmTheVipActions);
        }

        /// <summary>
        /// Applies the chosen promotion. KMHoaDon asks the server for an invoice-level discount on
        /// TienHang and stops when it does not return exactly one row; that exit still recomputes
        /// totals in finally but skips the IDRefs entry. STCK true applies the returned amount,
        /// false applies the percent, and chkSTTien records which. KMMaHang and KMTangHang change
        /// the rows, and every other type only adds the CTKM reference.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            try
            {
                g.Redraw = false;
                var loaiKM = dr["LoaiKMai"].ToText();

                if (StringUtils.IsEqual("KMHoaDon", loaiKM))
                {
                    var dt = Db.FetchTable("S07S_TinhChietKhauHoaDon", "@MaKM", SqlDbType.NVarChar,
                        dr["ID1"], "@SoTien", SqlDbType.Float, txtTienHang.NumValue);
                    if (dt.Rows.Count != 1) return;
                    var laySTCK = TalriRo.Fields.ToBool(dt.Rows[0]["STCK"], false);
                    if (!laySTCK)
                    {
                        txtCK.Text = Convert.ToString(dt.Rows[0]["CK"]);
                        txtCK.Text = txtCK.ToCurrency();
                        chkSTTien.Checked = false;
                        txtCK_Validated(null, null);
                    }
                    else
                    {
                        txtTienCKMaster.Text = Convert.ToString(dt.Rows[0]["TienCK"]);
                        chkSTTien.Checked = true;
                        txtTienCKMaster.Text = txtTienCKMaster.ToCurrency();
                        TxtTienCKMaster_Validated(null, null);
                    }
                }
                else if (StringUtils.IsEqual("KMMaHang", loaiKM))
                {
                    PosKhuyenMais.KhuyenMaiMaHang(g, dr, Entity.dtItem, "GiaBan");
                }
                else if (StringUtils.IsEqual("KMTangHang", loaiKM))
                {
                    PosKhuyenMais.KhuyenMaiTangHang(g, dr, Entity.dtItem, cboMaKho.SelectedValue);
                }

                Entity.IDRefs.Add(new IDRefItem()
                    { FromID1 = dr["ID1"].ToString(), FromID2 = dr["ID2"].ToString(), FromLoai = "CTKM" });
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }

        /// <summary>
        /// Ignored in view mode, when the combo is emptied while F4 is enabled, or when there is no
        /// header row. It also does nothing when the choice equals the warehouse already stored in
        /// the header, so the warehouse is reprocessed only on a real change.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode) return;
            if ((cboMaKho.IsEmpty && BtnF4Enabled) || Entity.dtInfo == null || Entity.dtInfo.Rows.Count == 0)
                return;
            
            var maKho = Entity.dtInfo.Rows[0].GetString(Cols.MaKho);
            if (maKho.Is(cboMaKho.SelectedValue))
                return;
            
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }

        /// <summary>
        /// Only a saved invoice in view mode can be sent: an existing e-invoice for this ID is
        /// opened if there is one, otherwise a preview is shown with copies of the header and rows,
        /// after which the entity state is set to None.
        /// </summary>
        private void BtnTaoEInvoice_Click(object sender, EventArgs e)
        {
            if (Entity.IsViewMode && dtInfo != null && dtItem != null)
            {
                if (dtInfo.Rows.Count > 0 &&
                    EInvoiceUi.TryOpenForSource(this, dtInfo.Rows[0].GetString(Cols.ID1)))
                {
                    return;
                }

                MainUI.ShowDialog(new FormPreviewInvoice { dtInfo = entity.dtInfo.Copy(), dtItem = entity.dtItem.Copy() });
                entity.Dispatch(FormEntityState.None);
            }
            else
            {
                Msg.Warning("Bạn cần lưu phiếu trước khi tạo hóa đơn điện tử");
            }
        }

        /// <summary>
        /// Generates container codes for the grid table using the current price list, with redraw
        /// suspended until it finishes.
        /// </summary>
        private void BtnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                PosVoChai.ProcessMaVo(g.Table, cboMaBG.SelectedValue);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Gives a date typed without a time (time exactly 00:00:00) a time of day, comparing the
        /// days as yyMMdd integers. On the due date's day it takes the due date's time; after it,
        /// it adds minutes equal to the customer's invoices on or after that date plus one (2
        /// invoices give 00:03); before it, it uses 23:59. Then the invoice date (new invoices
        /// only), due-date base and header row follow.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            var a = dtpNgayTT.Value.TimeOfDay;
            var b = dtpNgayLap.Value.TimeOfDay;
            var ngayLap = dtpNgayLap.Value.ToString("yyMMdd").ToInt();
            var ngayTT = dtpNgayTT.Value.ToString("yyMMdd").ToInt();

            if (b.ToString().Equals("00:00:00"))
            {
                if (ngayLap == ngayTT)
                {
                    dtpNgayLap.Value = dtpNgayLap.Value.Add(a);
                }
                else if (ngayLap > ngayTT)
                {
                    const string strsql =
                        "select count(1) as sldon from dbo.S04T_HOADONBAN_INFO WITH(NOLOCK) WHERE MaKH = @MaKH AND NgayLap >= @NgayLap";
                    var result = Db.QueryScalar(strsql, "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue, "@NgayLap",
                        SqlDbType.NVarChar, dtpNgayLap.SqlValue).ToDouble();
                    dtpNgayLap.Value = dtpNgayLap.Value.AddMinutes(result + 1);
                }
                else if (ngayLap < ngayTT)
                {
                    var c = new TimeSpan(23, 59, 0);
                    dtpNgayLap.Value = dtpNgayLap.Value.Add(c);
                }
            }

            if (IsNewForm)
            {
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
            }

            if (dtpNgayTT != null)
            {
                dtpNgayTT.NgayLap = dtpNgayLap.Value;
            }

            dtInfo.Rows[0].SetValue(Cols.NgayLap, dtpNgayLap.Value);
        }

        /// <summary>
        /// Removing a grid row recomputes totals.
        /// </summary>
        private void g_OnDeleteRow(FlatGrid sender, DataGridViewRow row)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Bank-transfer receipt: needs permission and a transfer amount of at least 1. When a
        /// third-party offset receipt already exists for this invoice, it is opened read-only after
        /// a warning. Otherwise a new bank receipt opens and, through OnLoadPhieuThu, fills itself
        /// from the customer name and this header row.
        /// </summary>
        private void tlsTaoPTChuyenDTCN_Click(object sender, EventArgs e)
        {
            string TenKH;
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TTH"))
            {
                Msg.AccessDenied();
                return;
            }
            if (txtTienChuyenNo.NumValue < 1)
                return;
            //Check Phiếu thu chuyển nợ
            var checkTTH = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
            if (!string.IsNullOrEmpty(checkTTH.ID1))
            {
                Msg.Warning("Đã lập phiếu thu cấn trừ bên thứ 3 cho hóa đơn này");
                var frm = new S05F_PhieuThuTien_TTH (checkTTH.ID1,"TM", false);
                frm.PTMode = PTMode.ReadOnly;
                MainUI.OpenForm (frm);
            }
            else
            {
                var MaKH = cboMaKH.SelectedValue;
                TenKH = cboMaKH.SelectedName;
                var frm = new S05F_PhieuThuTien_TTH ("", "NH", false);
                frm.OnLoadPhieuThu = f => f.FromHoaDonThuNH(TenKH, Entity.dtInfo.Rows[0]);
                MainUI.OpenForm(frm);
            }
        }

        /// <summary>
        /// Clicking the old-debt box reloads old debt on demand.
        /// </summary>
        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            LoadNoCu();
        }

        /// <summary>
        /// Acts only with status management on and an item selected: the receipt menu button
        /// follows the status's GhiSo. Unlike visibletaothu, this runs in any mode.
        /// </summary>
        private void cboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            if (!PosThietLap.AR_QuanLyTinhTrang_HDS)
                return;
            var item = cboTrangThaiCT.SelectedItem;
            if (item != null)
            {
                var visible = true;
                if (!cboTrangThaiCT.IsEmpty && !cboTrangThaiCT.SelectedItem.GhiSo)
                {
                    visible = false;
                }

                QuickButtonVisible("btnMenuBottom", visible);
            }
        }

        private void S04F_HoaDonBanSiV2_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The components container owns the two context menus created in InitializeComponent, so
        /// disposing it releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: moves the base grid down 35 pixels to make room for the barcode bar,
        /// builds the receipt and promotion menus, and docks the left barcode panel (auto-sized,
        /// left to right) and the right one (filling, right to left) so right-aligned barcode items
        /// line up from the right edge.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_HoaDonBanSiV2));
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTChuyenDTCN = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsDanhSachPhieuThu = new FontAwesome.Sharp.IconMenuItem();
            this.ctmTheVipActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsCTKM = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTheVip = new System.Windows.Forms.ToolStripMenuItem();
            this.grpBarcode = new System.Windows.Forms.Panel();
            this.flpBarcodeLeft = new PrineVo.Controls.CustomFlowLayoutPanel();
            this.flpBarcodeRight = new PrineVo.Controls.CustomFlowLayoutPanel();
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
            this.pnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.None;
            this.pnlBottom.Location = new System.Drawing.Point(10, 676);
            this.pnlBottom.Size = new System.Drawing.Size(1276, 35);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 195);
            this.tabFormInfo.Size = new System.Drawing.Size(1289, 488);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new System.Drawing.Size(1281, 444);
            this.tabPageInfo.Controls.SetChildIndex(this.gFooter, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Size = new System.Drawing.Size(1281, 444);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Size = new System.Drawing.Size(1272, 1);
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(233, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new System.Drawing.Point(3, 35);
            this.g.RowTemplate.Height = 32;
            this.g.Size = new System.Drawing.Size(1279, 384);
            // 
            // gFooter
            // 
            this.gFooter.Location = new System.Drawing.Point(3, 419);
            this.gFooter.Size = new System.Drawing.Size(1279, 28);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(180, 1);
            this.pnTop.Size = new System.Drawing.Size(1099, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(249, 200);
            this.pnMore.Size = new System.Drawing.Size(793, 31);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(888, 438);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(897, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(378, 436);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Size = new System.Drawing.Size(879, 127);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new System.Drawing.Point(894, 56);
            this.flpTopRight.Size = new System.Drawing.Size(390, 127);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1396, 1);
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.BackColor = System.Drawing.Color.White;
            this.ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang,
            this.tlsTaoPTChuyenDTCN,
            this.tlsDanhSachPhieuThu});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(275, 156);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Image = ((System.Drawing.Image)(resources.GetObject("tlsTaoPTTienMat.Image")));
            this.tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(274, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(274, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // tlsTaoPTChuyenDTCN
            // 
            this.tlsTaoPTChuyenDTCN.Name = "tlsTaoPTChuyenDTCN";
            this.tlsTaoPTChuyenDTCN.Size = new System.Drawing.Size(274, 38);
            this.tlsTaoPTChuyenDTCN.Text = "Phiếu thu chuyển nợ ngân hàng";
            this.tlsTaoPTChuyenDTCN.Click += new System.EventHandler(this.tlsTaoPTChuyenDTCN_Click);
            // 
            // tlsDanhSachPhieuThu
            // 
            this.tlsDanhSachPhieuThu.IconChar = FontAwesome.Sharp.IconChar.Receipt;
            this.tlsDanhSachPhieuThu.IconColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(122)))), ((int)(((byte)(204)))));
            this.tlsDanhSachPhieuThu.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.tlsDanhSachPhieuThu.IconSize = 32;
            this.tlsDanhSachPhieuThu.Name = "tlsDanhSachPhieuThu";
            this.tlsDanhSachPhieuThu.Size = new System.Drawing.Size(274, 38);
            this.tlsDanhSachPhieuThu.Text = "Danh sách phiếu thu";
            this.tlsDanhSachPhieuThu.Click += new System.EventHandler(this.tlsDanhSachPhieuThu_Click);
            // 
            // ctmTheVipActions
            // 
            this.ctmTheVipActions.BackColor = System.Drawing.Color.White;
            this.ctmTheVipActions.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmTheVipActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsCTKM,
            this.tlsTheVip});
            this.ctmTheVipActions.Name = "ctmMenuBottom";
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
            // grpBarcode
            // 
            this.grpBarcode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBarcode.BackColor = System.Drawing.Color.Transparent;
            this.grpBarcode.Controls.Add(this.flpBarcodeRight);
            this.grpBarcode.Controls.Add(this.flpBarcodeLeft);
            this.grpBarcode.Location = new System.Drawing.Point(0, 0);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Size = new System.Drawing.Size(1281, 35);
            this.grpBarcode.TabIndex = 10003;
            // 
            // flpBarcodeLeft
            // 
            this.flpBarcodeLeft.AutoSize = true;
            this.flpBarcodeLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flpBarcodeLeft.BackColor = System.Drawing.Color.Transparent;
            this.flpBarcodeLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.flpBarcodeLeft.FlowDirection = System.Windows.Forms.FlowDirection.LeftToRight;
            this.flpBarcodeLeft.Location = new System.Drawing.Point(0, 0);
            this.flpBarcodeLeft.Margin = new System.Windows.Forms.Padding(0);
            this.flpBarcodeLeft.Name = "flpBarcodeLeft";
            this.flpBarcodeLeft.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flpBarcodeLeft.Size = new System.Drawing.Size(3, 35);
            this.flpBarcodeLeft.TabIndex = 0;
            this.flpBarcodeLeft.WrapContents = false;
            // 
            // flpBarcodeRight
            // 
            this.flpBarcodeRight.BackColor = System.Drawing.Color.Transparent;
            this.flpBarcodeRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpBarcodeRight.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flpBarcodeRight.Location = new System.Drawing.Point(3, 0);
            this.flpBarcodeRight.Margin = new System.Windows.Forms.Padding(0);
            this.flpBarcodeRight.Name = "flpBarcodeRight";
            this.flpBarcodeRight.Padding = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.flpBarcodeRight.Size = new System.Drawing.Size(1278, 35);
            this.flpBarcodeRight.TabIndex = 1;
            this.flpBarcodeRight.WrapContents = false;
            // 
            // S04F_HoaDonBanSiV2
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1296, 721);
            this.Name = "S04F_HoaDonBanSiV2";
            this.Text = "HÓA ĐƠN BÁN SỈ";
            this.Load += new System.EventHandler(this.S04F_HoaDonBanSiV2_Load);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.pnlBottom.ResumeLayout(false);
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

        #endregion
    }
}

/*
 * A form edits one document whose header row and item rows are saved to S04T_HOADONBAN_INFO and
 * S04T_HOADONBAN_ITEM. The header controls are declared as attributed properties, and the item
 * lines live in g. Barcode scans, item pickers, order imports and cell edits all change g's rows,
 * and every such change ends in TinhTongTien, which rebuilds the header totals from g's subtotals.
 * Saving runs BeforeSave (checks, then GetDataForSave, then ghiSoOnSave), then Save, then
 * AfterSave. PreEdit and AfterEdit fill dtItemOld and TienDaTra, which BeforeSave reads later. The
 * toolbar also runs plate-number queries over earlier records whose LoaiCT is 'HDSC'.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using C1.Win.C1FlexGrid;
using WelteRex;
using PrineVo;
using TalriRo;
using TalriRo.Dynamics;
using PrineVo.Forms;
using static PrineVo.Views;
using PrineVo.Controls;
using PrineVo.Reports;
using PrineVo.FormExtensions;
using PrineVo.Core.DataFuncs;
using EvteRo.Pos_Common;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Kho;
using EvteRo.Pos_KhuyenMai;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using PrineVo.Menus;
using PrineVo.BankQr;

namespace EvteRo.BanHang
{
    /// <summary>
    /// The MenuForm attribute registers the form with a label key. The class only overrides hooks
    /// of SydaraFormChungTu, and the base class decides when each hook runs.
    /// </summary>
    [MenuForm("lblS203_HoaDonBan")]
    public class S04F_HoaDonSuaChua : SydaraFormChungTu
    {
        /// <summary>
        /// Set at the end of BeforeSave and read by Save and AfterSave. When true, Save passes 0 to
        /// entity.GhiSo; when false it passes 1. AfterSave uses the same value to show or hide
        /// btnMenuBottom. It starts as true, so without a status rule every save takes the 0 path.
        /// </summary>
        private bool ghiSoOnSave = true;
        /// <summary>
        /// Returns the four panel categories that the FieldTLeft, FieldTRight, FieldBLeft and
        /// FieldBRight attributes below place their controls into.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.BottomLeft,
                FieldCategory.BottomRight,
                FieldCategory.TopLeft,
                FieldCategory.TopRight
            };
        }
        #region TOP LEFT

        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth.W2)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("TenKH", Label = "Tên KH", Width = FieldWidth.W2)]
        public TextEditor txtTenKH { get; set; }
        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.W2)]
        public TextEditor txtDiaChi { get; set; }
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.W1)]
        public TextEditor txtDienThoai { get; set; }
        /// <summary>
        /// Filled from the customer's MaBG, but only when that value is non-empty, and passed to
        /// PosBanHangs.CheckBeforeSave.
        /// </summary>
        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaBG { get; set; }
        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Label = "NV dịch", Width = FieldWidth.W1)]
        public SydaraComboBox cboNVGiaoHang { get; set; }
        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV KD", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaNVKD { get; set; }
        /// <summary>
        /// The header warehouse. New rows copy it in g_AfterAddRow, GetDataForSave writes it into
        /// any row whose MaKho is empty, and changing it can call PosKhos.ProcessChangeKho.
        /// </summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaKho { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.W2)]
        public TextEditor txtGhiChu { get; set; }
        #endregion

        #region TOP RIGHT
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.W2)]
        public TextEditor txtID2 { get; set; }
        /// <summary>
        /// dtpNgayLap and dtpGioLap are both bound to NgayLap. The validated handlers keep the date
        /// part from dtpNgayLap and the time of day from dtpGioLap, so a time of 14:05 on dtpGioLap
        /// replaces whatever time dtpNgayLap held.
        /// </summary>
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.W2)]
        public DateEditor dtpNgayLap { get; set; }
        [FieldTRight("NgayLap", Label = "Giờ lập", Width = FieldWidth.W2)]
        public DateEditor dtpGioLap { get; set; }
        /// <summary>
        /// Only one of txtCK and txtTienCKMaster is editable, chosen by
        /// PosThietLap.ApTheoTyLeCKMaster in DoSetEnableControl. Validating either one calls
        /// PosUIHelper.CalculateTienCK, with true for txtCK and false for txtTienCKMaster.
        /// </summary>
        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.W1)]
        public SydaraNumber txtCK { get; set; }
        /// <summary>
        /// An empty label with aaLabelWidth set to 0 in Setupform makes this field sit beside txtCK
        /// as a second input.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.W1)]
        public SydaraNumber txtTienCKMaster { get; set; }
        /// <summary>
        /// The selected item's name is parsed as a number (0 if it does not parse) and used as the
        /// rate for new rows in g_AfterAddRow. Changing the selection recomputes TienVAT through
        /// CalculateTienVAT.
        /// </summary>
        [FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth.W1)]
        public SydaraComboBox cboThueSuat { get; set; }
        /// <summary>
        /// Read-only. TinhTongTien fills it with the subtotal of the TienVAT column.
        /// </summary>
        [FieldTRight("TienThue", Label = "", Width = FieldWidth.W1, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }
        /// <summary>
        /// Each status row carries a GhiSo flag. That flag decides ghiSoOnSave, whether
        /// btnMenuBottom is shown, and whether an edited document that already has payments may
        /// move to the status.
        /// </summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.W2)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        #endregion

        #region BOTTOM LEFT
        /// <summary>
        /// The key for the warranty, history and last-info queries. Spaces are removed when the box
        /// loses focus and again before each query, so a value typed with spaces still matches the
        /// stored value.
        /// </summary>
        [FieldBLeft("MaXe", Label = "Biển số xe", Width = FieldWidth.W2)]
        public TextEditor txtMaXe { get; set; }
        /// <summary>
        /// This field, txtSoSeri and dtpNgayHoaDon are passed together to EnableControlNVu with
        /// PosThietLap.BKHDSiBulkUpdateHoaDon. New forms copy the lap date into dtpNgayHoaDon.
        /// </summary>
        [FieldBLeft("SoHoaDon", Label = "Số H.Đơn", Width = FieldWidth.W2)]
        public TextEditor txtSoHoaDon { get; set; }
        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth.W2)]
        public TextEditor txtSoSeri { get; set; }
        [FieldBLeft("NgayHoaDon", Label = "Ngày HĐ", Width = FieldWidth.W2)]
        public DateEditor dtpNgayHoaDon { get; set; }


        /// <summary>
        /// btnGetInfoLaster copies Field1 to Field4 from the latest record for the plate. Field5 is
        /// not copied.
        /// </summary>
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
        /// <summary>
        /// NewMode writes DBNull into its column. Importing an order fills it from the order's
        /// TenHD.
        /// </summary>
        [FieldBLeft("MaHopDong", Label = "Tên đơn hàng", Width = FieldWidth.W2)]
        public TextEditor txtMaHopDong { get; set; }

        /// <summary>
        /// The suggestion list is loaded on a background run and attached through Invoke, because
        /// control members must be called on the UI thread.
        /// </summary>
        [FieldBLeft("DcGiaoHang", Label = "Địa chỉ giao hàng", Width = FieldWidth.W2)]
        public TextEditor txtDcGiaoHang { get; set; }
        #endregion
        #region BOTTOM RIGHT
        /// <summary>
        /// On a new form, validating dtpNgayLap copies its value here.
        /// </summary>
        [FieldBRight("NgayTT", Label = "Ngày thanh toán", Width = FieldWidth.W2)]
        public DateEditor dtpNgayTT { get; set; }
        /// <summary>
        /// Read-only. frmDDH_SelectItem fills txtID1Ref and txtID2Ref from the imported order's ID1
        /// and ID2.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Label = "Mã đơn hàng", Width = FieldWidth.W2)]
        public TextEditor txtID1Ref { get; set; }
        [FieldBRightReadOnly("ID2Ref", Label = "Số đơn hàng", Width = FieldWidth.W2)]
        public TextEditor txtID2Ref { get; set; }
        /// <summary>
        /// If empty at save time, MaTien becomes ThamSoHeThong.DongTienNguyenTe. TyGia is saved
        /// from this combo's aaValueName only when PosThietLap.QLDaTienTe is on; otherwise it is
        /// saved as "1".
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.W2)]
        public SydaraComboBox cboMaTien { get; set; }
        [FieldBRight("SalesSupervisorID", typeof(LookupNhanVien), Label = "Giám sát BH", Width = FieldWidth.W2)]
        public SydaraComboBox cboSalesSupervisorID { get; set; }
        [FieldBRight("SalesChannelID", Label = "Kênh BH", Width = FieldWidth.W2)]
        public SydaraComboBox cboSalesChannelID { get; set; }
        /// <summary>
        /// Choosing an origin copies the origin row's Nhom value into cboSalesSegmentID (see
        /// cboSalesOriginID_aaItemChanged).
        /// </summary>
        [FieldBRight("SalesOriginID", Label = "Nguồn BH", Width = FieldWidth.W2)]
        public SydaraComboBox cboSalesOriginID { get; set; }
        [FieldBRight("SalesSegmentID", Label = "Phân khúc BH", Width = FieldWidth.W2)]
        public SydaraComboBox cboSalesSegmentID { get; set; }
        /// <summary>
        /// NewMode sets it to the current user, and DoSetEnableControl always disables it.
        /// PopulateDtInfo uses its display name for printing.
        /// </summary>
        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.W2)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.W2)]
        public TextEditor txtLoaiCT { get; set; }
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.W2)]
        public TextEditor txtMaCNBP { get; set; }
        /// <summary>
        /// DoSetEnableControl always disables this checkbox, so it only displays the stored value.
        /// </summary>
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.W2)]
        public AdaCheckBox chkKhoaSo { get; set; }
        #endregion
        #region Biến
        /// <summary>
        /// A copy of g's table taken in PreEdit, before the user changes anything.
        /// ValidateTaoDonHang compares the current lines against it. It stays null until PreEdit
        /// has run, which is the case on a new form.
        /// </summary>
        private DataTable dtItemOld;
        /// <summary>
        /// The amount already paid, loaded in AfterEdit and 0 on a new form. When it is above 0,
        /// BeforeSave refuses totals below it and refuses statuses without GhiSo, and AfterEdit
        /// locks the customer, date, time and deposit fields.
        /// </summary>
        private double TienDaTra = 0;
        /// <summary>
        /// Set up in Setupform with lblTonKho, g and cboMaKho.
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        #endregion
        /// <summary>
        /// Opens a blank document: ID1 is empty and copy is false.
        /// </summary>
        public S04F_HoaDonSuaChua() : this("", false) { }
        /// <summary>
        /// The designer controls are created first, then the entity is built for the given ID1 and
        /// copy flag.
        /// </summary>
        public S04F_HoaDonSuaChua(string ID1, bool copy) : base()
        {
            InitializeComponent();
            entity = new HoaDonSuaChuaEntity(ID1, copy);
        }

        protected override void Setupform()
        {
            // Registers combo sources for the header and for g's columns, wires the header events,
            // and sets up the barcode box. Handlers for g and some totals are wired in
            // InitializeComponent instead.
            tonKhoNow.Setup(lblTonKho, g, cboMaKho);
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboNVGiaoHang);
            LookupSalesChannel.ComboMaster(cboSalesChannelID, false);
            LookupSalesSegment.ComboMaster(cboSalesSegmentID);
            cboSalesOriginID.LookupKey = typeof(LookupSalesOrigin);
            LookupNhanVien.ComboMaster_MaNV(cboSalesSupervisorID);

            // The handlers attached here feed header changes (customer, dates, tax, CK amounts,
            // status, warehouse) into the line values and totals.
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            dtpNgayLap.Validated += dtpNgayLap_Validated;
            dtpGioLap.Validated += dtpGioLap_Validated;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
            txtCK.Validated += txtCK_Validated;
            txtTienCKMaster.Validated += TxtTienCKMaster_Validated;
            cboTrangThaiCT.aaItemChanged += cboTrangThaiCT_aaItemChanged;
            cboMaKho.aaItemChanged += cboMaKho_aaItemChanged;
            txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;
            cboSalesOriginID.aaItemChanged += cboSalesOriginID_aaItemChanged;
            // The two fields declared with an empty label get no label width, so they line up next
            // to their labelled partners.
            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;
            // Picking an item in the MaBienThe cell runs sfBarcode_aaItemSelected, the same
            // binding a barcode scan uses, but on the current row instead of a new one.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected, null);

            LookupKho.ComboGrid_MaKho(g);
            LookupViTriKhoTon.ComboGrid_ViTriKhoTon(g);
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            // The GiaBan combo lists price history filtered by the current customer; the @MaKH
            // parameter reads cboMaKH when the combo is opened.
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", (cbo) =>
            {
                cbo.AddParams("@MaKH", System.Data.SqlDbType.NVarChar, cboMaKH);
            }, null, null);
            g.RegisterComboEditor("CK", "LookupLichSuCk", null, null);
            // The quantity used for each scan or pick. It resets to 1 after every barcode add.
            txtSoLuong.NumValue = 1;
            //------- Cấu hình lưới
            grpBarcode.Visible = true;
            cboBarcode.Visible = true;
            // A barcode selection goes to cbBarcode_aaItemSelected, which always appends a new row
            // rather than overwriting the current one.
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaBan);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;
            cboTrangThaiCT.UseStatus = true;
            cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiCT);
            // Acts only in view mode; in other modes the button state stays as NewMode and
            // DoSetEnableControl leave it.
            visibletaothu();
        }

        #region Button
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            // Some buttons are added only when their setting is on: lot-date checking for
            // IsCanhBao, multi-pick for AR_ChonNhieuMaHangChungTu, promotions for QuanLyTheVip or
            // QuanLyCTKM. The others are always present.
            var baseButtons = base.GetToolbarButtons();
            if (PosThietLap.IsCanhBao)
            {
                baseButtons.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            }
            // This button opens ctmMenuBottom. NewMode hides it, and AfterSave, visibletaothu and
            // cboTrangThaiCT_aaItemChanged show or hide it.
            baseButtons.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click, btn => btn.ContextMenuStrip = ctmMenuBottom));
            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
            {
                baseButtons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn mã hàng", btnChonMaHang_Click));
            }
            if (PosThietLap.QuanLyTheVip || PosThietLap.QuanLyCTKM)
            {
                baseButtons.Add(ButtonEvent.WithClick("btnKMai", "C.Trình K.Mãi", btnKMai_Click));
            }
            baseButtons.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử sửa chữa", btnTransaction_Click));
            baseButtons.Add(ButtonEvent.WithClick("btnGetInfoLaster", "Lấy thông tin theo biển số", btnGetInfoLaster_Click));
            baseButtons.Add(ButtonEvent.WithClick("btnCheckBaoHanh", "Kiểm tra thông tin bảo hành", btnCheckBaoHanh_Click));
            return baseButtons;
        }

        /// <summary>
        /// Lists items with a warranty from non-cancelled HDSC records for the plate. The days come
        /// from the line's Num5, or the product's SoNgayBH when Num5 is null. The end date is the
        /// line's HanDung, or NgayLap plus those days. With no HanDung and SoNgayBH of 30, the end
        /// is 30 days after NgayLap; ConBaoHanh is the string 'True' until that moment passes, then
        /// 'False'. Lines whose day count is 0 or below are left out. Errors are logged, not shown.
        /// </summary>
        private void btnCheckBaoHanh_Click(object sender, EventArgs e)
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
                DataTable dtLSPCSC = Db.FetchTable(sql, "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text));
                if (dtLSPCSC.Rows.Count <= 0 || dtLSPCSC == null)
                {
                    Msg.Warning("không có dữ liệu");
                    return;
                }
                var def = DynamicViewDefinition.New("V04_CheckHanBaoHanh.g", "Kiểm tra hạn bảo hành");
                def.Data = dtLSPCSC;
                def.BulkMode = true;
                DynamicView.ShowView(this, def);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Does nothing in view mode. Otherwise it takes the newest non-cancelled HDSC record for
        /// the plate and copies its Field1 to Field4, delivery address, sales origin and customer
        /// into the form.
        /// </summary>
        private void btnGetInfoLaster_Click(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            if (StringUtils.IsNullOrEmpty(txtMaXe.Text))
            {
                Msg.Info("Vui lòng nhập biển số xe", "");
                return;
            }
            string sql = @"SELECT TOP(1) MaKH,TenKH,DienThoai,DiaChi,DcGiaoHang,MaXe,Field1,Field2,Field3,Field4,Field5,SalesOriginID,SalesSegmentID FROM dbo.S04T_HOADONBAN_INFO WITH(NOLOCK)
                        WHERE LoaiCT = 'HDSC' AND MaXe = @MaXe AND ISNULL(Huy,0) = 0
                        ORDER BY NgayLap DESC";
            DataTable dt = Db.FetchTable(sql, "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text));
            if (dt.Rows.Count == 0 || dt == null)
            {
                Msg.Info("Không tìm thấy thông tin", "");
                return;
            }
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
        /// A record matches when the plate is non-empty and equal, when the phone is non-empty and
        /// equal, or when MaKH is equal. The '' checks stop an empty plate or phone from matching
        /// every record that has an empty value. Results show newest first.
        /// </summary>
        private void btnTransaction_Click(object sender, EventArgs e)
        {
            try
            {
                string sql = @"
                                SELECT ID2, NgayLap,MaNVKD,MaNVLap,NVGiaoHang,GhiChu, MaXe,Field1,Field2,Field3,Field4,Field5,SalesOriginID,SalesSegmentID,DcGiaoHang,TongTien,NgayTT
                                FROM dbo.S04T_HOADONBAN_INFO WITH(NOLOCK)
                                WHERE LoaiCT = 'HDSC'  AND ISNULL(Huy,0) = 0 AND ((@MaXe <> '' AND MaXe = @MaXe) OR (@DienThoai <> '' AND DienThoai = @DienThoai) OR MaKH = @MaKH)
                                ORDER BY NgayLap DESC
                            ";
                DataTable dtLSPCSC = Db.FetchTable(sql,
                    "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue,
                    "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text),
                    "@DienThoai", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtDienThoai.Text));
                if (dtLSPCSC.Rows.Count <= 0 || dtLSPCSC == null)
                {
                    Msg.Warning("không có dữ liệu");
                    return;
                }
                var def = DynamicViewDefinition.New("V04_LichSuSuaChua.g", "Lich sử sửa chữa");
                def.Data = dtLSPCSC;
                def.BulkMode = true;
                DynamicView.ShowView(this, def);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        #endregion Button
        #region Logic
        #endregion
        #region Button Event
        /// <summary>
        /// Appends a row at the end of g, makes it current, binds the item through
        /// sfBarcode_aaItemSelected, then applies txtSoLuong and resets it to 1. Redraw is turned
        /// off during the batch, and the finally block turns it back on and recalculates totals
        /// even if binding throws. Focus then returns to the barcode box for the next scan.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                g.Redraw = false; //date: 200221
                g.Rows.Insert(g.Rows.Count);
                g.Row = g.Rows.Count - 1;
                sfBarcode_aaItemSelected(dr);
                g.SetValue(g.Row, "SoLuong", txtSoLuong.NumValue);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true; //date: 200221
                TinhTongTien();
            }
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }
        #endregion Button Event

        #region Form Event
        /// <summary>
        /// Sets defaults for a blank document: no tax, invoice date now, branch and creator from
        /// CurrentUser, no customer. NoCu starts at 0. btnMenuBottom stays hidden until a save
        /// decides it. SysList.Populate runs on a background run.
        /// </summary>
        protected override void NewMode()
        {
            cboThueSuat.SelectedValue = string.Empty;
            dtpNgayHoaDon.Value = DateTime.Now;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            cboMaKH.SelectedValue = "";
            cboMaKH.Focus();
            Utils.Run(() =>
            {
                SysList.Populate(this);
            });
            CoreCols.SetValue(Cols.NoCu, entity.drInfo, 0);
            CoreCols.SetValue(Cols.MaHopDong, entity.drInfo, DBNull.Value);
            QuickButtonVisible("btnMenuBottom", false);
        }
        /// <summary>
        /// ID2 cannot be edited once a document exists; EditMode does the same.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }
        /// <summary>
        /// In read-only mode, a stored TienHang that differs from g's TienHang subtotal is
        /// corrected right away. Example: stored 900, lines total 1000. TinhTongTien shows 1000, an
        /// UPDATE writes the five totals to S04T_HOADONBAN_INFO outside Save (only when ID1 is
        /// set), and drInfo is patched to match. When the totals already agree, the fields are only
        /// recomputed.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (Mode == Status_Form.ReadOnlyMode)
            {
                var tienHang = g.GetSubTotal("TienHang");
                if (txtTienHang.NumValue != tienHang)
                {
                    TinhTongTien();
                    if (!string.IsNullOrEmpty(entity.ID1))
                    {
                        string sqlUpdate = @"
                            UPDATE S04T_HOADONBAN_INFO
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(sqlUpdate,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@ID1", SqlDbType.NVarChar, entity.ID1);
                    }
                    CoreCols.SetValue("TienHang", entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue("TongTien", entity.drInfo, txtTongTien.NumValue);
                    CoreCols.SetValue("TienThue", entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue("TienCK", entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue("TienCKMaster", entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }

        }
        /// <summary>
        /// Puts g into editing at cell (1,1) so typing starts on the first line.
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            g.StartEdittingGrid(1, 1);
        }
        /// <summary>
        /// Returns false to cancel the save, checking in this order: credit limit on
        /// TongTienPhaiTra (which includes NoCu), field rules, period lock (new forms only; edits
        /// are blocked earlier in PreEdit), lot-date warnings that need a Yes, then, on edits, the
        /// paid-amount rules. Only after base.BeforeSave passes does it write the tables through
        /// GetDataForSave and decide ghiSoOnSave.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
            {
                // nếu vượt hạn mức -> hủy-> chuyển tiền mặt
                return false;
            }
            string ss = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(ss))
            {
                Msg.Warning(ss);
                return false;
            }
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            if (PosThietLap.IsCanhBao)
            {
                DataTable dtLotDateXuat = DataUtil.Merge(LotDateHelper.ValidateLotDateXuat(g, entity.ID1),
                    LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.HoaDonSi, this.dtItemOld));
                if (dtLotDateXuat != null)
                {
                    CanhBaoLotDateDialog frm = new CanhBaoLotDateDialog(dtLotDateXuat);
                    if (frm.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            if (!IsNewForm)
            {
                // Example: TienDaTra 500 with a new total of 400 is refused; 500 with 600 passes.
                // A TienDaTra of 0 skips the check.
                if (TienDaTra > 0 && TienDaTra > txtTongTien.NumValue)
                {
                    Msg.Warning("Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");
                    return false;
                }
                if (PosThietLap.AR_QuanLyTinhTrang_HDS && TienDaTra > 0 && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null)
                {
                    if (!CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                    {
                        Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + CoreCols.GetString("Name", cboTrangThaiCT.SelectedRow));
                        return false;
                    }
                }
            }

            if (!base.BeforeSave())
            {
                return false;
            }
            GetDataForSave();
            // True when status management is off or no status is selected; otherwise it is the
            // selected status row's GhiSo. For example, with AR_QuanLyTinhTrang_HDS on and a
            // status whose GhiSo is false, ghiSoOnSave is false and Save passes 1 to GhiSo.
            ghiSoOnSave = !(PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null)
                            || CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false);
            return true;
        }
        /// <summary>
        /// If a new document's ID1 already exists in the table, entity.LoadIDs takes another ID and
        /// every accessible item row is restamped before writing. The header is written before the
        /// items, and entity.GhiSo runs last within the same DbExecutor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", entity.ID1))
            {
                string oldID1 = entity.ID1;
                entity.LoadIDs();
                foreach (DataRow dr in dtItem.Rows)
                {
                    if (DataUtil.CanAccess(dr))
                    {
                        dr["ID1"] = entity.ID1;
                    }
                }
                log.Info("[{0}] Newmode but exists, increased {1}", oldID1, entity.ID1);
            }
            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem);
            entity.GhiSo(db, VCTypes.HoaDonSi, VCTypes.HoaDonSi, ghiSoOnSave ? 0 : 1);
        }
        /// <summary>
        /// Shows the receipt button only when this save took the ghiSoOnSave path.
        /// </summary>
        protected override void AfterSave()
        {
            QuickButtonVisible("btnMenuBottom", ghiSoOnSave);
        }
        /// <summary>
        /// Refreshes NoCu when CongNoHDS is on, then stamps the fixed header values. ThoiGianLap
        /// and NgayHT are set only on the first save. Each accessible item row gets ID1, Huy 0, the
        /// header warehouse when its own MaKho is empty, and TenHang2 copied from TenHang.
        /// </summary>
        private void GetDataForSave()
        {
            if (PosThietLap.CongNoHDS)
            {
                LoadNoCu();
            }
            dtInfo.Rows[0]["ID1"] = entity.ID1;
            dtInfo.Rows[0]["ID2"] = entity.ID2;
            dtInfo.Rows[0]["isExport"] = false;
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 0;
            dtInfo.Rows[0]["LoaiCT"] = Counter.Code;
            if (entity.IsNewMode)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
            }
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            string maKhoHeader = cboMaKho.SelectedValue;
            double tienhang = 0;
            double tongtien = 0;
            foreach (DataRow dr in this.dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = entity.ID1;
                    dr["Huy"] = 0;
                    if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                    {
                        dr["MaKho"] = maKhoHeader;
                    }
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                    tienhang += CoreCols.GetDouble(Cols.TienHang, dr);
                    tongtien += CoreCols.GetDouble(Cols.ThanhTien, dr);
                }
            }
            // Header totals fall back to the row sums only when they are 0. If txtTongTien is 0
            // and the rows' ThanhTien sum to 500, it becomes 500; if it already shows 480, it
            // stays 480.
            if (txtTienHang.NumValue == 0 && tienhang > 0) txtTienHang.NumValue = tienhang;
            if (txtTongTien.NumValue == 0 && tongtien > 0) txtTongTien.NumValue = tongtien;
            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
                PosUIHelper.BindGiaVonTamTinh(g, CoreCols.GetDateTime("NgayLap", dtInfo.Rows[0]), "GiaVon", false);
        }
        /// <summary>
        /// Tinh so tien cu
        /// </summary>
        public void LoadNoCu()
        {
            // Does nothing unless CongNoHDS is on. The lap date is formatted as "yyyy-MM-dd
            // HH:mm:ss" for GetNoCuHDS, together with the customer and this document's ID1.
            if (!PosThietLap.CongNoHDS) return;
            string ngayFilter = "";
            if (!entity.IsNewMode)
            {
                // On an existing document, a formatting error is swallowed and the filter stays
                // empty. A new document takes the same format with no catch.
                try
                {
                    ngayFilter = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch { }
            }
            else
            {
                ngayFilter = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
            }
            var noCu = PosCongNo.GetNoCuHDS(ngayFilter, cboMaKH.SelectedValue, entity.ID1);
            // Writing txtNoCu fires txtNoCu_aaTextChanged, which recomputes txtTongTienPhaiTra.
            txtNoCu.NumValue = noCu;
            dtInfo.Rows[0]["NoCu"] = noCu;
        }

        /// <summary>
        /// Collects all messages into one string. An empty result means the save may continue; the
        /// status rule is added only when AR_QuanLyTinhTrang_HDS is on.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string str_error = "";
            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    str_error += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }
            str_error += PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, entity.dtItem, dtpNgayLap, cboMaBG, VCTypes.HoaDonSi);
            return str_error;
        }
        #endregion
        #region Entity Event
        /// <summary>
        /// Editing is refused when the period is locked, when a receipt already exists for ID1, or
        /// when a return document exists. Otherwise g's table is copied into dtItemOld as the
        /// before-edit state used by the lot-date checks.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;
            string so_pt = PosBanHangs.GetPTOfHDBS(entity.ID1);
            if (!string.IsNullOrEmpty(so_pt))
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: " + so_pt + ",  không được phép chỉnh sửa ");
                return false;
            }
            string soPTH = PosBanHangs.GetKHTraHangOfHDBS(entity.ID1);
            if (!string.IsNullOrEmpty(soPTH))
            {
                Msg.Warning("Đã tạo phiếu trả hàng " + soPTH + " không được phép chỉnh sửa");
                return false;
            }
            this.dtItemOld = g.Table.Copy();
            return true;
        }
        /// <summary>
        /// Runs after edit mode starts. Any amount already paid locks the customer, lap date, time
        /// and deposit fields, so the amounts linked to the payment keep their basis.
        /// </summary>
        protected override void AfterEdit()
        {
            TienDaTra = PosBanHangs.GetTienDaTraHDS(entity.ID1);
            if (TienDaTra > 0)
            {
                cboMaKH.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                dtpGioLap.Enabled = false;
                txtTienKhachDua.AllowEdit = false;
            }
        }
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // The period-lock check runs before the delete, and DoClose is passed so the form can
            // close when the delete finishes.
            if (entity.CheckKhoaSo()) return;
            PosBanHangs.DeleteHDSi(entity.ID1, entity.ID2, DoClose);
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Exports the same header table the printout uses, with the "HoaDonBanSi" template.
            var dtInfo1 = PopulateDtInfo();
            ShowExport(dtInfo1, "HoaDonBanSi");
        }

        #endregion

        #region DataControl
        /// <summary>
        /// Loads delivery address suggestions for the stored customer in the background, and sets
        /// the time picker from the stored NgayLap.
        /// </summary>
        private void SetDataControl()
        {
            Utils.Run(() =>
            {
                var dtDcGiaoHang = DanhMucs.GetListDCGiaoHang(Fields.ToText(entity.drInfo["MaKH"], ""));
                txtDcGiaoHang.Invoke((MethodInvoker)(() => txtDcGiaoHang.AddSuggestSource(dtDcGiaoHang)));
            });
            dtpGioLap.Value = Fields.ToDateTime(entity.drInfo["NgayLap"]);
        }
        protected override void SetEnableControl(bool IsEnable)
        {
            // Can be called from a background thread, so the work is marshalled to the UI thread
            // when needed.
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)delegate { DoSetEnableControl(IsEnable); });
            }
            else
            {
                DoSetEnableControl(IsEnable);
            }
        }

        /// <summary>
        /// The total, tax, NoCu and amount fields are always read-only because TinhTongTien and the
        /// text-change handlers fill them. Only the barcode group and quantity follow IsEnable.
        /// Whether txtCK or txtTienCKMaster is editable comes from ApTheoTyLeCKMaster, so exactly
        /// one of them is open.
        /// </summary>
        private void DoSetEnableControl(bool IsEnable)
        {
            if (cboMaNVLap != null)
                cboMaNVLap.Enabled = false;
            grpBarcode.Enabled = IsEnable;
            txtSoLuong.AllowEdit = IsEnable;
            txtTongTien.AllowEdit = false;
            if (txtTienThue != null)
                txtTienThue.AllowEdit = false;

            txtNoCu.AllowEdit = false;

            txtTongTienPhaiTra.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;

            if (chkKhoaSo != null)
                chkKhoaSo.Enabled = false;
            if (txtID1Ref != null && txtID2Ref != null && txtMaHopDong != null)
            {
                PosUIHelper.EnableControlNVu(PosThietLap.IsQLDonHang, txtID1Ref, txtID2Ref, txtMaHopDong);
            }

            if (cboMaTien != null)
            {
                PosUIHelper.EnableControlNVu(PosThietLap.QLDaTienTe, cboMaTien);
            }

            if (txtSoHoaDon != null && txtSoSeri != null && dtpNgayHoaDon != null)
            {
                PosUIHelper.EnableControlNVu(PosThietLap.BKHDSiBulkUpdateHoaDon, txtSoHoaDon, txtSoSeri, dtpNgayHoaDon);
            }

            // Deposit, NoCu and stock label visibility follow their settings on every enable pass.
            txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
            txtNoCu.Visible = PosThietLap.CongNoHDS;
            if (txtTienCKMaster != null)
                txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            if (txtCK != null)
                txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;

            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            visibletaothu();
        }

        //an hien nut tao thu
        private void visibletaothu()
        {
            // Acts only in view mode. The button is hidden when status management is on and the
            // status is empty or its row's GhiSo is false; otherwise it is shown.
            if (entity.IsViewMode)
            {
                var visibleTao = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    if (cboTrangThaiCT.IsEmpty || !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                    {
                        visibleTao = false;
                    }
                }
                QuickButtonVisible("btnMenuBottom", visibleTao);
            }
        }
        protected override void FormatGrid()
        {
            // Sum formatting is applied before the saved layout "S04F_HoaDonSuaChua.g" is loaded.
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid("S04F_HoaDonSuaChua.g");
        }
        #endregion
        #region In bao cao
        /// <summary>
        /// Works on a copy of the item table, so the product and GC columns that FillHangHoaExtra
        /// and FillLoaiGC add never touch the entity. The two tables are named dtInfo and dtItem in
        /// the DataSet passed to the report.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();
            DataTable dtItem = this.entity.dtItem.Copy();
            dtItem.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dtItem);
            DanhMucs.FillLoaiGC(dtItem);
            var dt = PopulateDtInfo();
            ds.Tables.Add(dt);
            ds.Tables.Add(dtItem);
            frmReport.ShowReport(this, ds, Name);
        }

        /// <summary>
        /// When the creator combo has no name, the name is looked up by MaNVLap in s00t_khachhang.
        /// Example: TongTien 1000, TienCK 100, deposit 200, NoCu 300 give tienConLai 800,
        /// tienPhaiThu 700 and tongTienCoNoCu 1100, each with a text form from TranslateToText. The
        /// QR data is built from ID2 and TongTien.
        /// </summary>
        private DataTable PopulateDtInfo()
        {
            string tenNVLap = cboMaNVLap?.aaValueName;
            if (cboMaNVLap == null || StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                tenNVLap = DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", CoreCols.GetString("MaNVLap", entity.drInfo), "TenKH_V");
            }
            var tienConLai = txtTongTien.NumValue - txtTienKhachDua.NumValue;
            var tienPhaiThu = txtTongTien.NumValue - txtTienCK.NumValue - txtTienKhachDua.NumValue;
            var tongTienCoNoCu = txtTongTien.NumValue + txtNoCu.NumValue - txtTienKhachDua.NumValue;
            var vietQRHeader = BankQrFactory.GetDynamicQr(CoreCols.GetString("ID2", entity.drInfo), txtTongTien.NumValue);
            var builder = ExportTableBuilder.WithInfo(entity.dtInfo);
            builder.WithNgayThangNam(0);
            builder.WithTienBangChu(0, "TongTien")
                .WithSetValue("NgayHT", CoreCols.GetDateTime("NgayHT", entity.drInfo))
                .WithSetValue("NoCu", txtNoCu.NumValue)
                .WithAddColumn("TienCKInfo", typeof(double), entity.drInfo["TienCKMaster"])
                .WithAddColumn("UrlVietQR", typeof(string))
                .WithAddColumn("UrlVietQR2", typeof(string))
                .WithAddColumn("TenNVLap", tenNVLap)
                .WithAddColumn("TenNVGH", cboNVGiaoHang?.aaValueName)
                .WithAddColumn("TenNVKD", cboMaNVKD?.aaValueName)
                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))
                .WithAddColumn("TienPhaiThu", typeof(double), tienPhaiThu)
                .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(tienPhaiThu))
                .WithAddColumn("TongTienPhaiTra2", typeof(double), tienConLai)
                .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(tienConLai))
                .WithAddColumn("TongTienCoNoCu", typeof(double), tongTienCoNoCu)
                .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(tongTienCoNoCu))
                .WithAddColumn("DataVietQR", vietQRHeader.QrCode);
            DataTable dtResult = builder.Build();
            dtResult.TableName = "dtInfo";
            return dtResult;
        }
        #endregion In BC

        #region Grid Event
        /// <summary>
        /// Each new row starts with flags false, money columns 0, this document's ID1 and the
        /// header warehouse. An empty quantity takes txtSoLuong truncated to an int, or 1 when that
        /// is 0 or less (2.7 gives 2, 0 gives 1). Errors are logged, not shown.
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
                g[e.Row, "ID1"] = entity.ID1;
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = cboMaKho.SelectedName;
                // The tax rate is the numeric name of the selected cboThueSuat item (0 if not
                // numeric), passed with txtCK's value.
                PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.SelectedName, 0), txtCK.NumValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Quantity, size, unit and MoHinhgia edits re-price the line through CapNhatGia. SoLuongCW
        /// also moves editing to GiaBan. Size and GC edits recompute the GC total and re-evaluate
        /// ThanhTien and SoLuong. A Num5 edit sets HanDung to NgayLap plus Num5 days, so 90 gives
        /// 90 days after NgayLap. Lot data is updated and totals recomputed on every edit.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colEdited = g.Cols[e.Col].Name;
                if (CoreCols.Is("SoLuongCW", colEdited) || CoreCols.Is("SoLuong", colEdited) || CoreCols.Is("DoDai", colEdited)
                     || CoreCols.Is("DoRong", colEdited) || CoreCols.Is("TenDVT", colEdited) || CoreCols.Is("SoLuongM2", colEdited) || CoreCols.Is("MoHinhgia", colEdited))
                {
                    PosUIHelper.CapNhatGia(g, cboMaKH.SelectedValue, "GiaBan", "SoLuong");
                }
                if (CoreCols.Is("SoLuongCW", colEdited))
                {
                    PosUIHelper.StartEditAfterGia(g, "GiaBan", -1);
                    if (PosThietLap.IsQLM2)
                    {
                        PosUIHelper.CapNhatThanhTienGC(g);
                    }
                }
                else if (CoreCols.Is("DoDai", colEdited) || CoreCols.Is("DoRong", colEdited) || CoreCols.Is("SoLuongCW", colEdited)
                    || CoreCols.Is("DonGiaGC", colEdited) || CoreCols.Is("SoLuongGC", colEdited))
                {
                    PosUIHelper.CapNhatThanhTienGC(g);
                    Row r = g.Rows[g.Row];
                    g.Eval(r, "ThanhTien");
                    g.Eval(r, "SoLuong");
                }
                else if (CoreCols.Is("Num5", colEdited))
                {
                    var value = CoreCols.GetInt("Num5", g);
                    CoreCols.SetValue("HanDung", g, dtpNgayLap.Value.AddDays(value));
                }
                LotDateHelper.AfterEditXuat(g, colEdited);
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }
        // Xử lý khuyến mãi
        private void g_Click(object sender, EventArgs e)
        {
            // Reads the KhuyenMai cell after the click has toggled it. True zeroes GiaBan,
            // ThanhTien and TienHang; false puts GiaTruoc back into GiaBan and re-evaluates the
            // line, so GiaTruoc must hold the normal price.
            string colName = g.Cols[g.Col].Name;
            if (StringUtils.IsEqual("KhuyenMai", colName))
            {
                var khuyenMai = Fields.ToBool(g[g.Row, "KhuyenMai"], false);
                if (khuyenMai)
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
        /// Used both by barcode adds and by the MaBienThe combo. It writes the item's Code into the
        /// current cell, binds the item's data, sets HanDung from Num5, picks the warehouse, and
        /// moves editing to SoLuong. Stock is shown for the row's warehouse, or the header
        /// warehouse when the item row has none.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            string masp = CoreCols.GetString("Code", dr);
            g.EditorText = masp;
            // khi chọn hàng thì gán lên lưới
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaBan");
            #region han dung
            int value = CoreCols.GetInt("Num5", g);
            CoreCols.SetValue("HanDung", g, dtpNgayLap.Value.AddDays(value));
            #endregion
            #region Kho Hàng
            LookupKho.SetMaKho(g, masp, cboMaKho);
            #endregion
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
            string makho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, dr);
            if (!string.IsNullOrEmpty(masp))
            {
                lblTonKho.ShowTonKho(masp, makho);
            }
        }
        #endregion Grid Event
        /// <summary>
        /// Replaces all lines with an order's lines. The header comes from the first order row.
        /// Each line copies the matching columns, with SoLuongCG as SoLuong and DVT as MaDVT.
        /// GiaTruoc is set equal to GiaBan, so unticking KhuyenMai restores it. Rows are added
        /// before the Eval calls so the formulas run on attached rows. Each line also records an
        /// IDRefs link back to the order.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            entity.ClearRows();
            string DonViID = "";
            var dt = ctx.rowsInfo;
            if (dt.Count > 0)
            {
                DataRow r = dt[0];
                txtID1Ref.Text = ctx.ID1;
                txtID2Ref.Text = ctx.ID2;
                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, r);
                cboMaKho.SelectedValue = CoreCols.GetString(Cols.MaKho, r);
                txtCK.NumValue = CoreCols.GetDouble(Cols.CK, r);
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, r);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, r);
                cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, r);
                cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, r);
                txtTienKhachDua.NumValue = CoreCols.GetDouble(Cols.TienCoc, r);
                txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, r);
                txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, r);
                DonViID = CoreCols.GetString("TenHD", r);
                txtMaHopDong.Text = DonViID;
            }
            var listColDonHang = DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow dr in ctx.rowsItem)
            {
                DataRow newRow = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, newRow, listColDonHang);
                newRow["SoLuong"] = CoreCols.GetDouble("SoLuongCG", dr);
                newRow["MaDVT"] = CoreCols.GetString("DVT", dr);
                newRow["MaKho"] = cboMaKho.SelectedValue;
                newRow["TenKho"] = cboMaKho.SelectedName;

                newRow["Field4"] = CoreCols.GetString("TenHD", dr);

                double giaBan = CoreCols.GetDouble("GiaBan", dr);
                newRow["GiaBan"] = giaBan;
                newRow["GiaTruoc"] = giaBan;
                newRow["GiaVon"] = 0;
                newRow["KhuyenMai"] = 0;
                entity.dtItem.Rows.Add(newRow);
                newRow["STTien"] = 0;
                g.Eval(newRow, Cols.TienHang);
                g.Eval(newRow, Cols.TienCK2);
                g.Eval(newRow, Cols.TienCK);
                g.Eval(newRow, Cols.TienVAT);
                g.Eval(newRow, Cols.ThanhTien);
                entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, newRow),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, newRow),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
                });
            }
            this.FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }

        /// <summary>
        /// Enter in the quantity box jumps back to the barcode box.
        /// </summary>
        private void txtSoLuong1_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            cboBarcode.Focus();
        }

        private void txtNoCu_aaTextChanged(object sender, EventArgs e)
        {
            // Example: NoCu 300 and TongTien 1000 give 1300. The same sum is in
            // txtTongTien_aaTextChanged, so it stays current whichever value changes.
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // Opens the receipt form prefilled with customer, ID2 and ID1, but only when the user
            // may open S05F_PhieuThuTien_TCN.
            if (!ModuleRegistry.CanAccessForm(nameof(EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN)))
            {
                Msg.AccessDenied();
                return;
            }
            string makh = cboMaKH.SelectedValue;
            string sohd = txtID2.Text;
            var f = EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN.FromHDSiThuTM(makh, sohd, entity.ID1);
            MainUI.OpenForm(f);
        }
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            // Same as the cash version, through FromHDSiThuNH.
            if (!ModuleRegistry.CanAccessForm(nameof(EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN)))
            {
                Msg.AccessDenied();
                return;
            }
            string makh = cboMaKH.SelectedValue;
            string sohd = txtID2.Text;
            var f = EvteRo.Pos_ThuChi.S05F_PhieuThuTien_TCN.FromHDSiThuNH(makh, sohd, entity.ID1);
            MainUI.OpenForm(f);
        }
        #region Menu top

        /// <summary>
        /// Mở menu tạo thu tiền
        /// </summary>
        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            // Shows the receipt menu anchored to the toolbar button that raised the click.
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }
        #endregion

        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            // Needs a saved ID1 and at least one line. Unlike BeforeSave, the warning dialog here
            // is modeless and owned by the form, so it cannot block anything.
            if (string.IsNullOrEmpty(entity.ID1) || g.Table == null || g.Table.Rows.Count <= 0) return;
            DataTable dtLotDateXuat = DataUtil.Merge(LotDateHelper.ValidateLotDateXuat(g, entity.ID1),
                    LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.HoaDonSi, this.dtItemOld));
            if (dtLotDateXuat != null)
            {
                CanhBaoLotDateDialog frmCanhBaoLotDate = new CanhBaoLotDateDialog(dtLotDateXuat) { Owner = this };
                frmCanhBaoLotDate.Show();
            }
        }

        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            // Same quantity rule as g_AfterAddRow: 0 or less becomes 1, otherwise the value is
            // truncated.
            int soLuong = txtSoLuong.NumValue <= 0 ? 1 : (int)txtSoLuong.NumValue;

            FormSearchMaHang.ShowChonMaHangBan(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, entity.dtItem, rows, entity.ID1, cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue, true, soLuong);
                TinhTongTien();
            });
        }

        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            // Ignored in view mode. Otherwise TienVAT is recomputed for g, with IsNewForm passed
            // through, before totals.
            if (entity.IsViewMode) return;
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        private void txtChiPhi_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the description moves focus to g.
            if (e.KeyCode == Keys.Return)
            {
                g.Focus();
            }
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            // In view mode nothing changes. Clearing the customer only blanks address, phone and
            // name.
            if (entity.IsViewMode) return;
            if (cboMaKH.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
                return;
            }
            string maKH = cboMaKH.SelectedValue;
            // The lookups below read row 0 of the customer's data, so at least one row is needed
            // for a non-empty customer.
            DataTable dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);

            if (!entity.IsViewMode)
            {
                txtNoCu.NumValue = 0;
            }
            txtDiaChi.Text = Convert.ToString(dtKH.Rows[0]["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dtKH.Rows[0]["DienThoai"]);
            // The salesperson is filled from the customer only if none is chosen; the price list
            // only if the customer has one.
            if (cboMaNVKD.IsEmpty)
            {
                cboMaNVKD.SelectedValue = Convert.ToString(dtKH.Rows[0]["SalespersonID"]);
            }
            txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);
            string maBG = Fields.ToText(dtKH.Rows[0]["MaBG"], "");
            if (!string.IsNullOrEmpty(maBG))
            {
                cboMaBG.SetByValue(maBG);
            }

            //20185027 lay dia chi giao hang
            cboSalesChannelID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesChannelID"], "");
            cboSalesSegmentID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesSegmentID"], "");
            cboSalesOriginID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesOriginID"], "");
            cboSalesSupervisorID.SelectedValue = Fields.ToText(dtKH.Rows[0]["SalesSupervisorID"], "");
            cboMaTien.SelectedValue = Fields.ToText(dtKH.Rows[0]["MaTien"], "");
            Utils.Run(() =>
            {
                var dcGiaoHangs = DanhMucs.GetListDCGiaoHang(maKH);
                txtDcGiaoHang.Invoke((MethodInvoker)(() =>
                {
                    txtDcGiaoHang.AddSuggestSource(dcGiaoHangs);
                    string defaultAddress = Fields.ToText(dtKH.Rows[0]["DiaChiGiaoHang"], "");
                    // The default delivery address is applied only when the box is empty, so a
                    // typed address survives a customer change.
                    if (txtDcGiaoHang.IsEmpty)
                    {
                        txtDcGiaoHang.Text = defaultAddress;
                    }
                }));
            });
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            // true tells CalculateTienCK the percentage in txtCK is the input.
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, entity.IsViewMode);
            TinhTongTien();
        }
        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // false tells CalculateTienCK the amount in txtTienCKMaster is the input.
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, entity.IsViewMode);
            TinhTongTien();
        }

        protected override void TinhTongTien()
        {
            // Header totals are always rebuilt from g's subtotals, never added to. txtTienCK is
            // TienCK plus TienCK2: 50 and 20 give 70. txtTienCKMaster is overwritten (with 20
            // here) only when TienCK2 is above 0, so a typed value stays when no line carries
            // TienCK2. Setting txtTongTien also refreshes txtTongTienPhaiTra.
            var TienHang = g.GetSubTotal("TienHang");
            var ThanhTien = g.GetSubTotal("ThanhTien");
            var TienCK = g.GetSubTotal("TienCK");
            var TienCK2 = g.GetSubTotal("TienCK2");
            var TienThue = g.GetSubTotal("TienVAT");

            txtTienHang.NumValue = TienHang;
            txtTongTien.NumValue = ThanhTien;
            txtTienThue.NumValue = TienThue;
            txtTienCK.NumValue = TienCK + TienCK2;
            if (TienCK2 > 0)
            {
                txtTienCKMaster.NumValue = TienCK2;
            }
        }


        private void TlsCTKM_Click(object sender, EventArgs e)
        {
            try
            {
                // Loads the programs valid now for this customer. With exactly one, the search
                // opens already filtered to its ID1.
                DataTable dtKhuyenMai = EvteRo.Pos_KhuyenMai.PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, cboMaKH.SelectedValue);
                if (dtKhuyenMai.Rows.Count <= 0)
                {
                    Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.");
                    return;
                }
                FormSearch frm = new FormSearch();
                frm.aaItemSelected += new FormSearch.aaItemSelectedEventHandler(this.sfCTKM_aaItemSelected);
                frm.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM", "70|0|100|150|100|100|0|250", "ID1|ID2|TenKM|TenLoaiKM")
                    .WithTable(dtKhuyenMai)
                    .WithFilter(dtKhuyenMai.Rows.Count == 1 ? CoreCols.GetString(Cols.ID1, dtKhuyenMai.Rows[0]) : "");
                MainUI.ShowDialog(frm);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void TlsTheVip_Click(object sender, EventArgs e)
        {
            // Opens the card form for the MaTheVip stored in the header row.
            DataRow dr = entity.dtInfo.Rows[0];
            string maThe = CoreCols.GetString(Cols.MaTheVip, dr);
            EvteRo.Pos_KhuyenMai.S07F_TheVip f = new EvteRo.Pos_KhuyenMai.S07F_TheVip(maThe);
            f.Show(this);
        }
        private void btnKMai_Click(object sender, EventArgs e)
        {
            // Opens the ctmTheVipActions menu under the clicked button.
            UIForms.ShowContextMenu(sender as Button, ctmTheVipActions);
        }
        /// <summary>
        /// KMHoaDon asks S07S_TinhChietKhauHoaDon for the invoice's TienHang and continues only on
        /// exactly one result row. STCK false applies the returned CK through txtCK; true applies
        /// the returned TienCK through txtTienCKMaster and ticks chkSTTien. KMMaHang and KMTangHang
        /// change lines instead.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            try
            {
                g.Redraw = false; //date: 200221
                string loaiKmai = Fields.ToText(dr["LoaiKMai"], "");
                if (StringUtils.IsEqual("KMHoaDon", loaiKmai))
                {
                    var dt = Db.FetchTable("S07S_TinhChietKhauHoaDon"
                        , "@MaKM", SqlDbType.NVarChar, dr["ID1"]
                        , "@SoTien", SqlDbType.Float, txtTienHang.NumValue);
                    if (dt.Rows.Count != 1)
                    {
                        // This early return skips the IDRefs entry below, but the finally block
                        // still restores Redraw and the totals.
                        return;
                    }
                    bool stck = Fields.ToBool(dt.Rows[0]["STCK"], false);
                    // Percentage discounts go through txtCK. Fixed-amount discounts go through
                    // txtTienCKMaster with the amount checkbox ticked.
                    if (!stck) //không phải ctck
                    {
                        txtCK.Text = Convert.ToString(dt.Rows[0]["CK"]);
                        txtCK.Text = txtCK.ToCurrency();
                        chkSTTien.Checked = false;
                        this.txtCK_Validated(null, null);
                    }
                    else //ctck
                    {
                        txtTienCKMaster.Text = Convert.ToString(dt.Rows[0]["TienCK"]);
                        chkSTTien.Checked = true;
                        txtTienCKMaster.Text = txtTienCKMaster.ToCurrency();
                        TxtTienCKMaster_Validated(null, null);
                    }
                }
                else if (StringUtils.IsEqual("KMMaHang", loaiKmai))
                {
                    PosKhuyenMais.KhuyenMaiMaHang(g, dr, entity.dtItem, "GiaBan");
                }
                else if (StringUtils.IsEqual("KMTangHang", loaiKmai))
                {
                    PosKhuyenMais.KhuyenMaiTangHang(g, dr, entity.dtItem, cboMaKho.SelectedValue);
                }
                // Recorded for any type reached here, including an unknown LoaiKMai that changed
                // nothing.
                entity.IDRefs.Add(new IDRefItem() { FromID1 = dr["ID1"].ToString(), FromID2 = dr["ID2"].ToString(), FromLoai = "CTKM" });
            }
            finally
            {
                g.Redraw = true; //date: 200221
                TinhTongTien();
            }
        }
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            // Skipped in view mode, when the box is cleared while BtnF4Enabled is true, when no
            // header row exists, and when the value equals the header's saved MaKho. Only a real
            // change calls ProcessChangeKho.
            if ((cboMaKho.IsEmpty && BtnF4Enabled) || entity.dtInfo == null || entity.dtInfo.Rows.Count <= 0)
                return;
            if (CoreCols.Is(CoreCols.GetString("MaKho", entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
                return;
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }

        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            // New forms copy the date to the invoice and payment dates. On existing forms the
            // picked date keeps dtpGioLap's time of day. The header row is updated in both cases.
            if (IsNewForm)
            {
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
                dtpNgayTT.Value = dtpNgayLap.Value;
            }
            else
            {
                TimeSpan thoiGian = dtpNgayLap.Value.TimeOfDay;
                TimeSpan dtpThoiGianValue = dtpGioLap.Value.TimeOfDay;
                if (thoiGian != dtpThoiGianValue)
                {
                    string ngay = dtpNgayLap.Value.ToString("yyyy-MM-dd");
                    DateTime dt = Fields.ToDateTime(ngay);
                    dtpNgayLap.Value = dt.Add(dtpThoiGianValue);
                }
            }
            CoreCols.SetValue("NgayLap", dtInfo.Rows[0], dtpNgayLap.Value);
        }

        private void g_AfterSelChange(object sender, RangeEventArgs e)
        {

        }

        private void g_OnDeleteRow(Row row)
        {
            // Deleting a line must drop its amounts from the header totals.
            TinhTongTien();
        }

        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            // Clicking NoCu reloads it on demand, as the designer tooltip suggests.
            LoadNoCu();
        }

        private void dtpGioLap_Validated(object sender, EventArgs e)
        {
            // Rebuilds NgayLap from dtpNgayLap's date at midnight plus dtpGioLap's time, so the
            // two pickers always store one value.
            TimeSpan dtpThoiGianValue = dtpGioLap.Value.TimeOfDay;
            string ngay = dtpNgayLap.Value.ToString("yyyy-MM-dd");
            DateTime dt = Fields.ToDateTime(ngay);
            dtpNgayLap.Value = dt.Add(dtpThoiGianValue);

        }
        private void S04F_HoaDonSuaChua_Load(object sender, EventArgs e)
        {

        }

        private void cboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            // Same visibility rule as visibletaothu, but it runs on every status change with a
            // selected row, not only in view mode.
            DataRow dr = cboTrangThaiCT.SelectedRow;
            if (dr != null)
            {
                var visibleTao = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    if (!cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null)
                    {
                        if (!CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                        {
                            visibleTao = false;
                        }
                    }
                }
                QuickButtonVisible("btnMenuBottom", visibleTao);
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

        private void cboSalesOriginID_aaItemChanged(object sender, EventArgs e)
        {
            // Ignored in view mode. The origin's Nhom value becomes the selected segment.
            if (entity.IsViewMode) return;
            DataRow dr = cboSalesOriginID.SelectedRow;
            if (dr != null)
            {
                string channelNo = CoreCols.GetString("Nhom", dr);
                cboSalesSegmentID.SelectedValue = channelNo;
            }
        }

        private void txtMaXe_Leave(object sender, EventArgs e)
        {
            // Keeps the stored plate without spaces, matching what the queries send.
            txtMaXe.Text = StringUtils.RemoveSpace(txtMaXe.Text);
        }

        #region Designer
        /// <summary>
        /// Holds the context menus, and is disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Shows NoCu plus TongTien. BeforeSave checks the credit limit against it.
        /// </summary>
        private SydaraNumber txtTongTienPhaiTra;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienKhachDua;
        private SydaraNumber txtTienHang;
        /// <summary>
        /// Filled by LoadNoCu; clicking it calls LoadNoCu again.
        /// </summary>
        private SydaraNumber txtNoCu;
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private SydaraNumber txtTienCK;
        /// <summary>
        /// Ticked by a fixed-amount invoice promotion and unticked by a percentage one in
        /// sfCTKM_aaItemSelected.
        /// </summary>
        private AdaCheckBox chkSTTien;
        private ContextMenuStrip ctmTheVipActions;
        private ToolStripMenuItem tlsCTKM;
        private ToolStripMenuItem tlsTheVip;
        /// <summary>
        /// Bound to g in Setupform; its selections append rows.
        /// </summary>
        private BarcodeTextBox cboBarcode;
        private GroupBox grpBarcode;
        private SydaraNumber txtSoLuong;
        private StatusLabel lblTonKho;

        /// <summary>
        /// Disposes the designer container before the base form.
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
        /// Builds the controls and layout, and wires g's DeleteRow, AfterEdit, AfterAddRow, Click
        /// and AfterSelChange events, the text-change handlers of txtTongTien and txtNoCu, and the
        /// menu items. g starts with 51 rows and treats MaHang as its required column.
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
        #endregion
    }
}

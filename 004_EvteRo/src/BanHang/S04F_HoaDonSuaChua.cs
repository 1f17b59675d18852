/*
 * Runs a document form whose header editors come from the Field* attributes below and whose item
 * lines live in the grid g, saved as rows of S04T_HOADONBAN_INFO and S04T_HOADONBAN_ITEM. Lines
 * are added or changed through grid events, the scan box, the promotion menu and the multi-item
 * picker, and each path ends in TinhTongTien, which rebuilds the footer totals from grid
 * subtotals. On save, BeforeSave runs every check, fills the rows through GetDataForSave and
 * decides ghiSoOnSave, which Save passes to entity.GhiSo and AfterSave uses to show btnMenuBottom.
 * TienDaTra (set in AfterEdit) and dtItemOld (snapshotted in PreEdit) carry state from the edit
 * hooks into the save checks. Extra toolbar buttons look up earlier records with LoaiCT 'HDSC' by
 * the space-stripped MaXe text.
 */
using TalriRo;
using TalriRo.Dynamics;
using WelteRex;
using PrineVo;
using PrineVo.BankQr;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using PrineVo.Menus;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang.BanLeV2;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using EvteRo.Pos_Kho;
using EvteRo.Pos_KhuyenMai;
using EvteRo.Pos_ThuChi;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    [MenuForm("lblS203_HoaDonBan")]
    public partial class S04F_HoaDonSuaChua : SydaraChungTu
    {
        /// <summary>
        /// Chains to the main constructor with an empty ID1 and copy set to false, so this path
        /// also wires the grid events and creates the entity.
        /// </summary>
        public S04F_HoaDonSuaChua() : this("", false) { }

        /// <summary>
        /// Recomputed on every successful BeforeSave. Save turns it into the flag for entity.GhiSo
        /// (true gives 0, false gives 1), and AfterSave uses it to show or hide btnMenuBottom. It
        /// starts true, so a save that never reaches the recompute keeps the default.
        /// </summary>
        bool ghiSoOnSave = true;
        /// <summary>
        /// Filled only in AfterEdit from PosBanHangs.GetTienDaTraHDS, so it stays 0 on new
        /// documents. A positive value locks the customer, date and deposit editors and makes
        /// BeforeSave reject totals below it or a status whose GhiSo flag is false.
        /// </summary>
        double TienDaTra = 0;
        /// <summary>
        /// Copy of the grid table taken in PreEdit before edits start. The lot-date validation in
        /// BeforeSave and btnValidateLotDate_Click compares the current lines against it. It stays
        /// null until PreEdit has run once.
        /// </summary>
        DataTable dtItemOld;

        #region Control mapping

        /// <summary>
        /// Each Field* attribute gives the info column the editor is bound to, the panel it is
        /// placed on (one of those returned by GetPanels), its label and width. The typeof argument
        /// names the lookup that fills the combo.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth.W200)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("TenKH", Label = "Tên KH", Width = FieldWidth.W200)]
        public TextEditor txtTenKH { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.W200)]
        public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.W100)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth.W100)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Label = "NV dịch", Width = FieldWidth.W100)]
        public SydaraComboBox cboNVGiaoHang { get; set; }

        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV KD", Width = FieldWidth.W100)]
        public SydaraComboBox cboMaNVKD { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.W100)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.W200)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.W200)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.W200)]
        public DateEditor dtpNgayLap { get; set; }

        /// <summary>
        /// Bound to the same NgayLap column as dtpNgayLap. This editor supplies only the time of
        /// day: dtpGioLap_Validated and dtpNgayLap_Validated merge its time into dtpNgayLap.
        /// </summary>
        [FieldTRight("NgayLap", Label = "Giờ lập", Width = FieldWidth.W200)]
        public DateEditor dtpGioLap { get; set; }

        /// <summary>
        /// Percent discount for the header. DoSetEnableControl makes exactly one of this and
        /// txtTienCKMaster editable, based on PosThietLap.ApTheoTyLeCKMaster.
        /// </summary>
        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.W100)]
        public SydaraNumber txtCK { get; set; }

        /// <summary>
        /// Amount form of the header discount. Its label is empty and Setupform sets its label
        /// width to 0, so it sits beside the percent field. TinhTongTien overwrites it whenever the
        /// lines carry a TienCK2 amount.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.W100)]
        public SydaraNumber txtTienCKMaster { get; set; }

        [FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth.W100)]
        public SydaraComboBox cboThueSuat { get; set; }

        /// <summary>
        /// Not editable. TinhTongTien fills it from the grid's TienVAT subtotal.
        /// </summary>
        [FieldTRight("TienThue", Label = "", Width = FieldWidth.W100, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }

        /// <summary>
        /// The selected row's GhiSo flag decides ghiSoOnSave, the visibility of btnMenuBottom and,
        /// once money has been received, which statuses BeforeSave accepts.
        /// </summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.W200)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        /// <summary>
        /// Every lookup by this value strips spaces first with StringUtils.RemoveSpace, and
        /// txtMaXe_Leave applies the same normalisation to the text itself.
        /// </summary>
        [FieldBLeft("MaXe", Label = "Biển số xe", Width = FieldWidth.W200)]
        public TextEditor txtMaXe { get; set; }

        [FieldBLeft("SoHoaDon", Label = "Số H.Đơn", Width = FieldWidth.W200)]
        public TextEditor txtSoHoaDon { get; set; }

        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth.W200)]
        public TextEditor txtSoSeri { get; set; }

        [FieldBLeft("NgayHoaDon", Label = "Ngày HĐ", Width = FieldWidth.W200)]
        public DateEditor dtpNgayHoaDon { get; set; }

        /// <summary>
        /// Field1 to Field4 are copied from the latest matching record by btnGetInfoLaster_Click.
        /// Field5 is fetched by that query but not copied.
        /// </summary>
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.W200)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.W200)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.W200)]
        public TextEditor txtField3 { get; set; }

        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.W200)]
        public TextEditor txtField4 { get; set; }

        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.W200)]
        public TextEditor txtField5 { get; set; }

        /// <summary>
        /// NewMode clears this column on the info row. frmDDH_SelectItem fills it from the TenHD
        /// column of the picked header.
        /// </summary>
        [FieldBLeft("MaHopDong", Label = "Tên đơn hàng", Width = FieldWidth.W200)]
        public TextEditor txtMaHopDong { get; set; }

        [FieldBLeft("DcGiaoHang", Label = "Địa chỉ giao hàng", Width = FieldWidth.W200)]
        public TextEditor txtDcGiaoHang { get; set; }
        [FieldBRight("NgayTT", Label = "Ngày thanh toán", Width = FieldWidth.W200)]
        public DateEditor dtpNgayTT { get; set; }

        /// <summary>
        /// Read-only reference columns filled by frmDDH_SelectItem. DoSetEnableControl lets
        /// PosUIHelper.EnableControlNVu gate them on PosThietLap.IsQLDonHang.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Label = "Mã đơn hàng", Width = FieldWidth.W200)]
        public TextEditor txtID1Ref { get; set; }

        [FieldBRightReadOnly("ID2Ref", Label = "Số đơn hàng", Width = FieldWidth.W200)]
        public TextEditor txtID2Ref { get; set; }
        /// <summary>
        /// PrepareSaveData writes ThamSoHeThong.DongTienNguyenTe when this is empty. The TyGia
        /// column takes this combo's aaValueName only when PosThietLap.QLDaTienTe is on.
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.W200)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("SalesSupervisorID", typeof(LookupNhanVien), Label = "Giám sát BH", Width = FieldWidth.W200)]
        public SydaraComboBox cboSalesSupervisorID { get; set; }

        [FieldBRight("SalesChannelID", Label = "Kênh BH", Width = FieldWidth.W200)]
        public SydaraComboBox cboSalesChannelID { get; set; }

        [FieldBRight("SalesOriginID", Label = "Nguồn BH", Width = FieldWidth.W200)]
        public SydaraComboBox cboSalesOriginID { get; set; }

        [FieldBRight("SalesSegmentID", Label = "Phân khúc BH", Width = FieldWidth.W200)]
        public SydaraComboBox cboSalesSegmentID { get; set; }
        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.W200)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.W200)]
        public TextEditor txtMaCNBP { get; set; }
        /// <summary>
        /// DoSetEnableControl always disables this box, so the column can be shown here but not
        /// changed from this form.
        /// </summary>
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.W200)]
        public AdaCheckBox chkKhoaSo { get; set; }
        #endregion
        /// <summary>
        /// Declares the four panel categories that the Field* attributes above can be placed on.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.Top, FieldCategory.TopRight, FieldCategory.BottomLeft, FieldCategory.BottomRight };
        }
        /// <summary>
        /// InitializeComponent must run first so that g exists before its events are subscribed.
        /// The entity is created last; its ID1, dtInfo and dtItem are used by almost every other
        /// member.
        /// </summary>
        public S04F_HoaDonSuaChua(string ID1, bool copy)
        {
            InitializeComponent();

            // Deleting a line only triggers a total recalculation. Line defaults, price changes
            // and the promotion-flag click are handled by the next handlers.
            g.DeletedRow += g_OnDeleteRow;
            g.AfterRowColChange += g_AfterSelChange;
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;
            g.Click += g_Click;

            // ID1 and copy are passed straight to the entity, which owns the info and item tables
            // used throughout the form.
            entity = new HoaDonSuaChuaEntity(ID1, copy);
        }
        /// <summary>
        /// Binds the lookup sources, the header change handlers, the grid column editors and the
        /// scan box, then sets up the status combo. visibletaothu runs last so the button state
        /// matches a document that opens in view mode.
        /// </summary>
        protected override void Setupform()
        {
            // Ties the stock label to the current grid line and the warehouse combo.
            // DoSetEnableControl shows it only when PosThietLap.ViewTonKhoHDS is on.
            lblTonKho.Bind(g, cboMaKho);
            // 0. Binding combo
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboNVGiaoHang);
            LookupSalesChannel.ComboMaster(cboSalesChannelID);
            LookupSalesSegment.ComboMaster(cboSalesSegmentID);
            // The sales-origin combo gets only a lookup key instead of a ComboMaster call. Its
            // selected row later supplies the Nhom value in cboSalesOriginID_aaItemChanged.
            cboSalesOriginID.LookupKey = typeof(LookupSalesOrigin);
            LookupNhanVien.ComboMaster_MaNV(cboSalesSupervisorID);

            // 1. Event handler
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

            // 2. Formating
            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;

            // Picking an item in the MaBienThe cell goes through sfBarcode_aaItemSelected, the
            // same binding routine used by the scan box, so both paths fill a line the same way.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupViTriKhoTon.ComboGrid_ViTriKhoTon(g);
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
            LookupDVTMaHang.ComboGrid_DVT(g);
            // The price-history dropdown for GiaBan receives the customer combo as its @MaKH
            // parameter, so the prices it shows are filtered by the header customer.
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", cbo =>
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
            });
            g.RegisterComboEditor("CK", "LookupLichSuCk");

            // The barcode group and scan box are made visible here, then SetupScanBox connects the
            // scan box to the price list and warehouse combos.
            grpBarcode.Visible = true;
            scanBox.Visible = true;
            SetupScanBox();
            // UseStatus and the lookup key must be set before visibletaothu reads the status row's
            // GhiSo flag.
            cboTrangThaiCT.UseStatus = true;
            cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiCT);
            visibletaothu();
        }

        /// <summary>
        /// Adds buttons to the base toolbar. The lot-date check, the multi-item picker and the
        /// promotion menu appear only when their PosThietLap switches are on. btnMenuBottom and the
        /// three MaXe lookup buttons are always added.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();
            if (PosThietLap.IsCanhBao)
            {
                buttons.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            }
            // btnMenuBottom always exists and carries ctmMenuBottom. Whether it is visible is
            // decided later by NewMode, AfterSave, visibletaothu and cboTrangThaiCT_aaItemChanged
            // through QuickButtonVisible.
            buttons.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click, btn =>
            {
                btn.ContextMenuStrip = ctmMenuBottom;
            }));

            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn mã hàng", btnChonMaHang_Click));
            }

            // One button serves both features; its click opens ctmTheVipActions, which holds the
            // promotion and card items.
            if (PosThietLap.QuanLyTheVip || PosThietLap.QuanLyCTKM)
            {
                buttons.Add(ButtonEvent.WithClick("btnKMai", "C.Trình K.Mãi", btnKMai_Click));
            }

            buttons.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử sửa chữa", btnTransaction_Click));
            buttons.Add(ButtonEvent.WithClick("btnGetInfoLaster", "Lấy thông tin theo biển số", btnGetInfoLaster_Click));
            buttons.Add(ButtonEvent.WithClick("btnCheckBaoHanh", "Kiểm tra thông tin bảo hành", btnCheckBaoHanh_Click));
            return buttons;
        }

        /// <summary>
        /// Lists every warranty-bearing line sold on non-cancelled HDSC records for the current
        /// MaXe, newest first. Warranty days come from the line's Num5, or the product's SoNgayBH
        /// when Num5 is null. The expiry is the line's HanDung, or NgayLap plus those days.
        /// ConBaoHanh is 'True' until GETDATE passes that expiry. Lines with 0 or fewer days are
        /// left out. For example, a line with null Num5 and product SoNgayBH 90 expires 90 days
        /// after its NgayLap.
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
                DataTable dt = Db.FetchTable(sql, "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text));
                // No rows only produces a warning. Exceptions anywhere in the handler are logged
                // through LogError and not rethrown.
                if (dt.Rows.Count <= 0 || dt == null)
                {
                    Msg.Warning("không có dữ liệu");
                    return;
                }
                // The result is shown in a dynamic view whose column layout is keyed by the
                // "V04_CheckHanBaoHanh.g" name.
                DynamicViewDefinition view = DynamicViewDefinition.New("V04_CheckHanBaoHanh.g", "Kiểm tra hạn bảo hành");
                view.Data = dt;
                view.BulkMode = true;
                DynamicView.ShowView(this, view);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Copies details from the latest non-cancelled HDSC record with the same MaXe into the
        /// header. It does nothing in view mode and needs a non-empty MaXe.
        /// </summary>
        private void btnGetInfoLaster_Click(object sender, EventArgs e)
        {
            if (entity.IsViewMode) { return; }
            if (StringUtils.IsNullOrEmpty(txtMaXe.Text))
            {
                Msg.Info("Vui lòng nhập biển số xe");
                return;
            }
            // TOP(1) with ORDER BY NgayLap DESC picks the newest record. Of the selected columns,
            // only Field1 to Field4, DcGiaoHang, SalesOriginID and MaKH are copied below.
            string sql = @"SELECT TOP(1) MaKH,TenKH,DienThoai,DiaChi,DcGiaoHang,MaXe,Field1,Field2,Field3,Field4,Field5,SalesOriginID,SalesSegmentID FROM dbo.S04T_HOADONBAN_INFO WITH(NOLOCK)
                        WHERE LoaiCT = 'HDSC' AND MaXe = @MaXe AND ISNULL(Huy,0) = 0
                        ORDER BY NgayLap DESC";
            DataTable dt = Db.FetchTable(sql, "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text));
            if (dt.Rows.Count == 0 || dt == null)
            {
                Msg.Info("Không tìm thấy thông tin");
                return;
            }
            DataRow dr = dt.Rows[0];
            txtField2.Text = Cols.GetString("Field2", dr);
            txtField1.Text = Cols.GetString("Field1", dr);
            txtField3.Text = Cols.GetString("Field3", dr);
            txtField4.Text = Cols.GetString("Field4", dr);
            txtDcGiaoHang.Text = Cols.GetString("DcGiaoHang", dr);
            cboSalesOriginID.SelectedValue = Cols.GetString("SalesOriginID", dr);
            // The customer is assigned last. Its combo has cboMaKH_aaItemChanged attached, which
            // rewrites address, phone and the sales combos from the customer record when it runs.
            cboMaKH.SelectedValue = Cols.GetString("MaKH", dr);
        }

        /// <summary>
        /// Lists non-cancelled HDSC records that match the MaXe, the phone number or the customer
        /// code, newest first.
        /// </summary>
        private void btnTransaction_Click(object sender, EventArgs e)
        {
            try
            {
                // The "@MaXe <> ''" and "@DienThoai <> ''" guards stop a blank field from matching
                // every record with a blank value. With MaXe and phone both empty, only the MaKH
                // condition can match.
                string sql = @"
                                SELECT ID2, NgayLap,MaNVKD,MaNVLap,NVGiaoHang,GhiChu, MaXe,Field1,Field2,Field3,Field4,Field5,SalesOriginID,SalesSegmentID,DcGiaoHang,TongTien,NgayTT
                                FROM dbo.S04T_HOADONBAN_INFO WITH(NOLOCK)
                                WHERE LoaiCT = 'HDSC'  AND ISNULL(Huy,0) = 0 AND ((@MaXe <> '' AND MaXe = @MaXe) OR (@DienThoai <> '' AND DienThoai = @DienThoai) OR MaKH = @MaKH)
                                ORDER BY NgayLap DESC
                            ";
                DataTable dt = Db.FetchTable(sql, "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue,
                                                "@MaXe", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtMaXe.Text),
                                                "@DienThoai", SqlDbType.NVarChar, StringUtils.RemoveSpace(txtDienThoai.Text));
                if (dt.Rows.Count <= 0 || dt == null)
                {
                    Msg.Warning("không có dữ liệu");
                    return;
                }
                DynamicViewDefinition view = DynamicViewDefinition.New("V04_LichSuSuaChua.g", "Lich sử sửa chữa");
                view.Data = dt;
                view.BulkMode = true;
                DynamicView.ShowView(this, view);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// The price list and warehouse are passed as lambdas, so each lookup reads the combos'
        /// current values. The null-conditional operators return null if a combo is not created.
        /// </summary>
        private void SetupScanBox()
        {
            scanBox.UseProductSource(
                () => cboMaBG?.SelectedValue,
                () => cboMaKho?.SelectedValue);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        /// <summary>
        /// Handles a code typed or scanned into the box. Only the text before the first '|' is
        /// used, so "ABC123|5" is looked up as "ABC123", and a null code becomes an empty string.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                // Tìm barcode ở loại 1 trước, không có thì tìm loại 0
                DataTable dt = EvteRo.Pos_BanHang.PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);
                if (dt.Rows.Count == 0)
                    dt = EvteRo.Pos_BanHang.PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0);

                // On a hit, the first row gets the scan box's current price list applied and is
                // added as a line. The box is cleared before the line is added. On a miss, the box
                // shows its own suggestion list.
                if (dt.Rows.Count > 0)
                {
                    EvteRo.BanHang.BanLeV2.BanLeV2Data.ApplyBangGia(dt.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(dt.Rows[0]);
                }
                else
                    scanBox.ShowSuggestions();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

        }
        /// <summary>
        /// Adds one grid line for the chosen product row with quantity 1. A null row is ignored.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) { return; }

            try
            {
                g.Redraw = false;
                // A negative result means no row was added. Returning inside try still runs the
                // finally block (redraw and totals), but skips the focus move back to the scan
                // box.
                if (g.AddDataRow(true) < 0) { return; }
                sfBarcode_aaItemSelected(dr);
                // Quantity is forced to 1 after binding, whatever the binding step placed in
                // SoLuong.
                g.SetValue(g.Row, "SoLuong", 1);
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }
        /// <summary>
        /// Defaults for a new document: no tax rate, NgayHoaDon set to now, branch and creator
        /// taken from the current user, and an empty customer with focus on it. NoCu 0 and a null
        /// MaHopDong are written to the info row, and btnMenuBottom stays hidden until a save with
        /// ghiSoOnSave true.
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
            Cols.SetValue(Cols.NoCu, entity.drInfo, 0);
            Cols.SetValue(Cols.MaHopDong, entity.drInfo, DBNull.Value);
            QuickButtonVisible("btnMenuBottom", false);
        }
        /// <summary>
        /// View mode loads the delivery-address suggestions and the time picker, and locks the
        /// document number.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// In view-only mode, compares the stored TienHang with the grid subtotal. When they
        /// differ, it recomputes the totals and writes the five amount columns back both to the
        /// database row for ID1 and to entity.drInfo. For example, stored 500000 against lines
        /// summing 520000 updates TienHang to 520000 along with TongTien, TienThue, TienCK and
        /// TienCKMaster. The comparison is exact on doubles. When they match, only the display is
        /// recomputed.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (Mode == Status_Form.ViewOnly)
            {
                double tienHangDetail = g.GetSubTotal("TienHang");
                if(txtTienHang.NumValue != tienHangDetail)
                {
                    TinhTongTien();
                    // The UPDATE is skipped when ID1 is empty, but the in-memory row is still
                    // corrected below.
                    if (!string.IsNullOrEmpty(entity.ID1))
                    {
                        string sql = @"
                            UPDATE S04T_HOADONBAN_INFO
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";

                        Db.ExecNonQuery(sql, "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                                             "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                                             "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                                             "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                                             "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                                             "@ID1", SqlDbType.NVarChar, entity.ID1);
                    }
                    Cols.SetValue(Cols.TienHang, entity.drInfo, txtTienHang.NumValue);
                    Cols.SetValue(Cols.TongTien, entity.drInfo, txtTongTien.NumValue);
                    Cols.SetValue(Cols.TienThue, entity.drInfo, txtTienThue.NumValue);
                    Cols.SetValue(Cols.TienCK, entity.drInfo, txtTienCK.NumValue);
                    Cols.SetValue(Cols.TienCKMaster, entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }
        }

        /// <summary>
        /// Same preparation as view mode, then puts the cursor on the first grid cell.
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            SelectFirstGridCellAfterLoad();
        }

        /// <summary>
        /// The checks run in a fixed order and the first failure stops the save: credit limit,
        /// field checks, book lock (new documents only), lot-date warnings, received-money rules
        /// (existing documents only), then the base checks. GetDataForSave runs only after all of
        /// them pass, so a rejected save leaves the rows unmodified.
        /// </summary>
        protected override bool BeforeSave()
        {
            // A true result from CheckHanMucCongNo blocks the save. No message is shown here for
            // that case.
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
            {
                return false;
            }

            var error = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(error))
            {
                Msg.Warning(error);
                return false;
            }

            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }

            if (PosThietLap.IsCanhBao)
            {
                var dtMess = DataUtil.Merge(
                    LotDateHelper.ValidateLotDateXuat(g, entity.ID1),
                    LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.HoaDonSi, dtItemOld)
                );
                // When the merged check returns rows, the save continues only if the warning
                // dialog returns Yes. A null result skips the dialog.
                if (dtMess != null && new CanhBaoLotDateDialog(dtMess).ShowDialog() != DialogResult.Yes)
                {
                    return false;
                }
            }
            if (!IsNewForm)
            {
                // Money already received may not exceed the new total. For example, TienDaTra
                // 300000 against a TongTien of 250000 is rejected.
                if (TienDaTra > 0 && TienDaTra > txtTongTien.NumValue)
                {
                    Msg.Warning($"Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");
                    return false;
                }
                // Once money has been received, the document cannot move to a status whose GhiSo
                // flag is false.
                if (PosThietLap.AR_QuanLyTinhTrang_HDS && TienDaTra > 0 && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null && !Cols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow))
                {
                    Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + Cols.GetString("Name", cboTrangThaiCT.SelectedRow));
                    return false;
                }
            }
            if (!base.BeforeSave()) { return false; }
            GetDataForSave();
            // True when status management is off or no status row is selected. Otherwise it equals
            // the selected row's GhiSo. For example, management on and a status with GhiSo false
            // gives false, and Save then passes 1 to GhiSo.
            ghiSoOnSave = !(PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null) || Cols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow);

            return true;
        }

        /// <summary>
        /// Fills currency defaults on the info row. TyGia is the literal "1" unless multi-currency
        /// is on, in which case it is the currency combo's aaValueName.
        /// </summary>
        protected override void PrepareSaveData()
        {
            if (cboMaTien.IsEmpty) dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            dtInfo.Rows[0]["TyGia"] = (PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1");
        }

        /// <summary>
        /// Writes the header and the lines, then calls entity.GhiSo with HoaDonSi for both type
        /// arguments and a flag derived from ghiSoOnSave.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            // If a new document's ID1 already exists in the table, entity.LoadIDs assigns new IDs.
            // Every accessible line is repointed to the new ID1 before the writes, and the change
            // is logged with the old and new value.
            if(entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", entity.ID1))
            {
                var oldID1= entity.ID1;
                entity.LoadIDs();
                foreach (DataRow dr in dtItem.Rows)
                {
                    if (DataUtil.CanAccess(dr))
                    {
                        dr["ID1"] = entity.ID1;
                    }
                }
                log.Info("[{0}] Newmode but exists, increased {1}",oldID1, entity.ID1);
            }
            // The header is written keyed by ID1 and the lines keyed by ID, both through the same
            // DbExecutor that GhiSo receives.
            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem);

            entity.GhiSo(db, VCTypes.HoaDonSi, VCTypes.HoaDonSi, ghiSoOnSave ? 0 : 1);
        }

        /// <summary>
        /// The button is shown only when the status that was just saved allowed posting.
        /// </summary>
        protected override void AfterSave()
        {
            QuickButtonVisible("btnMenuBottom", ghiSoOnSave);
        }

        /// <summary>
        /// Prepares dtInfo and dtItem for writing. It refreshes NoCu when that feature is on,
        /// stamps ID1, ID2, the type code from Counter.Code and fixed flags, and sets ThoiGianLap
        /// and NgayHT only on new documents.
        /// </summary>
        private void GetDataForSave()
        {
            // Update NoCu 
            if (PosThietLap.CongNoHDS)
            {
                LoadNoCu();
            }
            dtInfo.Rows[0]["ID1"] = entity.ID1;
            dtInfo.Rows[0]["ID2"] = entity.ID2;
            dtInfo.Rows[0]["isExport"] = false;
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 0;
            dtInfo.Rows[0][Cols.LoaiCT] = Counter.Code;
            if (entity.IsNewMode)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
            }

            // Các trường gán giá trị mặc định
            string maKho = cboMaKho.SelectedValue;
            double tienHang = 0;
            double tienChieKhau = 0;
            // Every accessible line gets the header ID1, Huy 0, the header warehouse if its own is
            // blank, and TenHang2 copied from TenHang. TienHang and ThanhTien are summed along the
            // way.
            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = entity.ID1;
                    dr["Huy"] = 0;
                    if (string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaKho], "")))
                        dr[Cols.MaKho] = maKho;
                    Cols.SetValue(Cols.TenHang2, dr, Cols.GetString(Cols.TenHang, dr));
                    tienHang += Cols.GetDouble(Cols.TienHang, dr);
                    tienChieKhau += Cols.GetDouble(Cols.ThanhTien, dr);
                }
            }
            // The sums are used only as a fallback when a footer field is 0 and the sum is
            // positive. For example, lines with ThanhTien 100 and 50 fill a zero txtTongTien with
            // 150.
            if (txtTienHang.NumValue == 0 && tienHang > 0)
            {
                txtTienHang.NumValue = tienHang;
            }

            if (txtTongTien.NumValue == 0 && tienChieKhau > 0)
            {
                txtTongTien.NumValue = tienChieKhau;
            }

            // Giá vốn tạm tính (cấu hình `AR_ApGiaVonTamTinh_HDS`)
            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
            {
                PosUIHelper.BindGiaVonTamTinh(g, Cols.GetDateTime("NgayLap", dtInfo.Rows[0]));
            }
        }

        /// <summary>
        /// Fetches the prior balance for the customer up to the document's date, excluding this
        /// document's ID1, and writes it both to txtNoCu and to the NoCu column of the info row. It
        /// does nothing unless PosThietLap.CongNoHDS is on.
        /// </summary>
        public void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS)
            {
                return;
            }
            string ngay = "";
            if (!entity.IsNewMode)
            {
                try
                {
                    // The date is sent as a "yyyy-MM-dd HH:mm:ss" string, so the time part of
                    // NgayLap also bounds the balance.
                    ngay = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch
                {

                }
            }
            else
            {
                ngay = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
            }
            double noCu = PosCongNo.GetNoCuHDS(ngay, cboMaKH.SelectedValue, entity.ID1);
            txtNoCu.NumValue = noCu;
            dtInfo.Rows[0]["NoCu"] = noCu;
        }

        /// <summary>
        /// Collects all error messages into one string, each message ending with a line break. An
        /// empty result means the data passed, and BeforeSave shows a non-empty result as a single
        /// warning.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var sb = "";
            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    sb += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }

            }
            sb += PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, entity.dtItem, dtpNgayLap, cboMaBG, VCTypes.HoaDonSi);

            return sb;
        }

        /// <summary>
        /// Refuses editing when the book is locked, when a receipt already exists for this ID1, or
        /// when a return document already references it. Otherwise it snapshots the current lines
        /// into dtItemOld for the lot-date comparison at save time.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
            {
                return false;
            }
            var id2 = PosBanHangs.GetPTOfHDBS(entity.ID1);
            if (!string.IsNullOrEmpty(id2))
            {
                Msg.Warning($"Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: {id2},  không được phép chỉnh sửa ");
                return false;
            }
            var khtrID2 = PosBanHangs.GetKHTraHangOfHDBS(entity.ID1);
            if (!string.IsNullOrEmpty(khtrID2))
            {
                Msg.Warning($"Đã tạo phiếu trả hàng {khtrID2} không được phép chỉnh sửa");
                return false;
            }
            dtItemOld = g.Table.Copy();
            return true;
        }

        /// <summary>
        /// Loads the amount already received. A positive amount locks the customer, the date, the
        /// time and the deposit so they stay consistent with the existing receipts.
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

        /// <summary>
        /// Deletion is skipped when the book is locked. DoClose is passed to the delete routine.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) { return; }
            PosBanHangs.DeleteHDSi(entity.ID1, entity.ID2, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Export uses the same derived header table as printing.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable dt = PopulateDtInfo();
            ShowExport(dt, "HoaDonBanSi");
        }
        /// <summary>
        /// Loads delivery-address suggestions for the stored customer through Utils.Run and adds
        /// them on the UI thread through Invoke. It also sets the time picker from the stored
        /// NgayLap.
        /// </summary>
        private void SetDataControl()
        {
            Utils.Run(() =>
            {
                var dtDcGiaoHang = DanhMucs.GetListDCGiaoHang(Fields.ToText(entity.drInfo["MaKH"], ""));
                txtDcGiaoHang.Invoke(new MethodInvoker(() =>
                {
                    txtDcGiaoHang.AddSuggestSource(dtDcGiaoHang);
                }));
            });
            dtpGioLap.Value = Fields.ToDateTime(entity.drInfo["NgayLap"]);
        }
        /// <summary>
        /// Routes the work to the UI thread when called from another thread.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { DoSetEnableControl(IsEnable); }));
            }
            else
            {
                DoSetEnableControl(IsEnable);
            }
        }
        /// <summary>
        /// The creator, the book lock and all computed amount fields are kept read-only whatever
        /// IsEnable is. Only the scan area follows IsEnable directly. Each null check skips an
        /// editor that is not created.
        /// </summary>
        private void DoSetEnableControl(bool IsEnable)
        {
            if (cboMaNVLap != null) cboMaNVLap.Enabled = false;

            grpBarcode.Enabled = IsEnable;
            scanBox.ReadOnly = !IsEnable;

            txtTongTien.AllowEdit = false;
            if (txtTienThue != null) txtTienThue.AllowEdit = false;
            txtNoCu.AllowEdit = false;
            txtTongTienPhaiTra.AllowEdit = false;
            txtTienHang.AllowEdit = false; // Sua khong duoc thay doi tien hang
            txtTienCK.AllowEdit = false;

            if (chkKhoaSo != null) chkKhoaSo.Enabled = false;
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
            txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
            txtNoCu.Visible = PosThietLap.CongNoHDS;
            // Exactly one discount editor is editable: the percent when ApTheoTyLeCKMaster is on,
            // the amount otherwise.
            if (txtTienCKMaster != null) txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            if (txtCK != null) txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster; ;
            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;

            visibletaothu();
        }
        /// <summary>
        /// Acts only in view mode. It hides btnMenuBottom when status management is on and the
        /// status is empty or its GhiSo flag is false; otherwise it shows the button.
        /// </summary>
        private void visibletaothu()
        {
            if (entity.IsViewMode)
            {
                var trangThai = true;

                if (PosThietLap.AR_QuanLyTinhTrang_HDS && (cboTrangThaiCT.IsEmpty || !Cols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow)))
                {
                    trangThai = false;
                }
                QuickButtonVisible("btnMenuBottom", trangThai);
            }
        }
        /// <summary>
        /// The sum-total setup is applied before the layout named "S04F_HoaDonSuaChua.g".
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid("S04F_HoaDonSuaChua.g", 0);
        }
        #region Nghiep vu
        /// <summary>
        /// Prints from a copy of the lines, enriched by FillHangHoaExtra and FillLoaiGC, plus the
        /// derived header table. The table names "dtItem" and "dtInfo" are what the report is
        /// given, and the report is chosen by the form's Name.
        /// </summary>
        private void PrintBC()
        {
            DataSet dsrpDataSet = new DataSet();

            DataTable dt = entity.dtItem.Copy();
            dt.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dt);
            DanhMucs.FillLoaiGC(dt);
            DataTable dtn = PopulateDtInfo();
            dsrpDataSet.Tables.Add(dtn);
            dsrpDataSet.Tables.Add(dt);
            frmReport.ShowReport(this, dsrpDataSet, Name);
        }
        /// <summary>
        /// Builds a one-row header table for printing and export. It adds the creator's name, the
        /// three derived amounts, each with its text form from DataUtil.TranslateToText, and a
        /// dynamic QR for ID2 and TongTien.
        /// </summary>
        private DataTable PopulateDtInfo()
        {
            var tenNvLap = cboMaNVLap?.aaValueName;
            // When the combo gives no name, the name is read from s00t_khachhang's TenKH_V for the
            // stored MaNVLap.
            if (cboMaNVLap == null || StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                tenNvLap = DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", Cols.GetString(Cols.MaNVLap, entity.drInfo), "TenKH_V");
            }
            // With TongTien 1000000, deposit 200000, discount 50000 and NoCu 300000, these give
            // 800000, 750000 and 1100000.
            var tienBeforeThanhToan = txtTongTien.NumValue - txtTienKhachDua.NumValue;
            var tienThanhToan = txtTongTien.NumValue - txtTienCK.NumValue - txtTienKhachDua.NumValue;
            var tongTienPhaiTra = txtTongTien.NumValue + txtNoCu.NumValue - txtTienKhachDua.NumValue;
            // VietQR
            var qrData = BankQrFactory.GetDynamicQr(Cols.GetString(Cols.ID2, entity.drInfo), txtTongTien.NumValue);
            // The UrlVietQR and UrlVietQR2 columns are added with no value. TienCKInfo is taken
            // from the stored TienCKMaster, not from the textbox.
            var exportInfoBuilder = ExportTableBuilder.WithInfo(entity.dtInfo)
                .WithNgayThangNam()
                .WithTienBangChu(0, Cols.TongTien)
                .WithSetValue(Cols.NgayHT, Cols.GetDateTime(Cols.NgayHT, entity.drInfo))
                .WithSetValue(Cols.NoCu, txtNoCu.NumValue)
                .WithAddColumn("TienCKInfo", typeof(double), entity.drInfo[Cols.TienCKMaster])
                .WithAddColumn("UrlVietQR", typeof(string))
                .WithAddColumn("UrlVietQR2", typeof(string))
                .WithAddColumn("TenNVLap", tenNvLap)
                .WithAddColumn("TenNVGH", cboNVGiaoHang?.aaValueName)
                .WithAddColumn("TenNVKD", cboMaNVKD?.aaValueName)

                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))

                .WithAddColumn("TienPhaiThu", typeof(double), tienThanhToan)
                .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(tienThanhToan))

                .WithAddColumn("TongTienPhaiTra2", typeof(double), tienBeforeThanhToan)
                .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(tienBeforeThanhToan))

                .WithAddColumn("TongTienCoNoCu", typeof(double), tongTienPhaiTra)
                .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(tongTienPhaiTra))

                .WithAddColumn("DataVietQR", qrData.QrCode);
            var dt = exportInfoBuilder.Build();
            dt.TableName = "dtInfo";
            return dt;

        }

        /// <summary>
        /// Resets a new line: promotion and amount-mode flags off, every price and amount 0,
        /// quantity 1 only when it is empty, header ID1 and warehouse. The CK/VAT binding then
        /// applies the tax rate parsed from the tax combo's display name and the header percent
        /// discount. Exceptions are logged, not rethrown.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            try
            {
                g[e.Row, Cols.KhuyenMai] = false;
                g[e.Row, Cols.STTien] = false;
                g[e.Row, Cols.STCK] = false;
                if (g[e.Row, Cols.SoLuong] == DBNull.Value)
                {
                    g[e.Row, Cols.SoLuong] = 1;
                }
                g[e.Row, Cols.CK] = 0;
                g[e.Row, Cols.GiaBan] = 0;
                g[e.Row, Cols.TienCK] = 0;
                g[e.Row, Cols.TienCK2] = 0;
                g[e.Row, Cols.TyLeVAT] = 0;
                g[e.Row, Cols.TienVAT] = 0;
                g[e.Row, Cols.ThanhTien] = 0;
                g[e.Row, Cols.TienHang] = 0;
                g[e.Row, Cols.ID1] = entity.ID1;
                g[e.Row, Cols.MaKho] = cboMaKho.SelectedValue;
                g[e.Row, Cols.TenKho] = cboMaKho.SelectedName;
                PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.SelectedName), txtCK.NumValue);

            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Reacts to an edited cell by its column name. Quantity, size, unit and price-model
        /// changes reprice the line for the header customer. Later branches handle moving to price
        /// entry, processing amounts and the warranty expiry. Redraw is always restored and the
        /// totals recomputed in the finally block.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {

            try
            {
                g.Redraw = false;
                string colIndex = g.Cols[e.Col].Name;
                if (CoreCols.Is(Cols.SoLuongCW, colIndex) || CoreCols.Is(Cols.SoLuong, colIndex) || CoreCols.Is(Cols.DoDai, colIndex) || CoreCols.Is(Cols.DoRong, colIndex) || CoreCols.Is(Cols.TenDVT, colIndex) || CoreCols.Is(Cols.SoLuongM2, colIndex) || CoreCols.Is(Cols.MoHinhGia, colIndex))
                {
                    PosUIHelper.CapNhatGia(g, cboMaKH.SelectedValue);
                }
                // After SoLuongCW the cursor moves to GiaBan, and the processing amount is
                // recomputed only when PosThietLap.IsQLM2 is on.
                if (Cols.Is(Cols.SoLuongCW, colIndex))
                {
                    PosUIHelper.StartEditAfterGia(g, Cols.GiaBan);
                    if (PosThietLap.IsQLM2) PosUIHelper.CapNhatThanhTienGC(g);
                }
                else if (Cols.Is(Cols.DoDai, colIndex) || Cols.Is(Cols.DoRong, colIndex) || Cols.Is(Cols.SoLuongCW, colIndex) || Cols.Is(Cols.DonGiaGC, colIndex) || Cols.Is(Cols.SoLuongGC, colIndex))
                {
                    // Size and processing changes recompute the processing amount, then
                    // re-evaluate ThanhTien and SoLuong on the current row.
                    PosUIHelper.CapNhatThanhTienGC(g);
                    var row = g.Rows[g.Row];
                    g.Eval(row, Cols.ThanhTien);
                    g.Eval(row, Cols.SoLuong);
                }
                else if (Cols.Is(Cols.Num5, colIndex))
                {
                    // Expiry is NgayLap plus the Num5 days. For example, Num5 30 sets HanDung 30
                    // days after NgayLap.
                    int soNgayHan = Cols.GetInt(Cols.Num5, g);
                    Cols.SetValue(Cols.HanDung, g, dtpNgayLap.Value.AddDays(soNgayHan));
                }
                // The lot-date step runs for every edited column, after the branches above.
                LotDateHelper.AfterEditXuat(g, colIndex);
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }
        /// <summary>
        /// Reacts only to clicks in the KhuyenMai column. A true flag zeroes GiaBan, ThanhTien and
        /// TienHang. A false flag restores GiaBan from GiaTruoc, leaving the other amounts to be
        /// recomputed elsewhere.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            string colIndex = g.Cols[g.Col].Name;
            if (StringUtils.IsEqual(Cols.KhuyenMai, colIndex))
            {
                bool khuyenMai = Fields.ToBool(g[g.Row, Cols.KhuyenMai]);
                if (khuyenMai)
                {
                    g[g.Row, Cols.GiaBan] = 0;
                    g[g.Row, Cols.ThanhTien] = 0;
                    g[g.Row, Cols.TienHang] = 0;
                }
                else
                {
                    g[g.Row, Cols.GiaBan] = g[g.Row, Cols.GiaTruoc];
                }
                TinhTongTien();
            }
        }
        /// <summary>
        /// Fills the current grid line from a product row. It is public and is used both by the
        /// MaBienThe combo editor and by cbBarcode_aaItemSelected after a new line is added.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {

            // The product's Code is written into the active editor before binding, so the cell
            // shows the chosen code.
            string code = Cols.GetString(Cols.Code, dr);
            g.EditorText = code;

            // 1. Bind thông tin hàng hóa vào dòng hiện tại.
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, Cols.GiaBan);

            // Hạn dùng: tính từ ngày lập + số ngày bảo hành (Num5) của dòng.
            int soNgayBH = Cols.GetInt(Cols.Num5, g);
            Cols.SetValue(Cols.HanDung, g, dtpNgayLap.Value.AddDays(soNgayBH));

            // 2. Bind Kho từ header (cboMaKho dropdown).
            LookupKho.SetMaKho(g, code, cboMaKho);

            // 3. Chuyển sang nhập số lượng.
            PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong, -1);
        }

        #region Khuyen mai

        /// <summary>
        /// Replaces all lines with those of a picked document. Header fields are copied from the
        /// first header row, and each item row becomes a new line with an IDRefs entry pointing
        /// back to its source. Redraw is restored in finally even on failure, and totals are
        /// recomputed afterwards.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                entity.ClearRows();
                var tenHopDong = "";
                var rowsHeader = ctx.rowsInfo;
                if (rowsHeader.Count > 0)
                {
                    var row = rowsHeader[0];
                    txtID1Ref.Text = ctx.ID1;
                    txtID2Ref.Text = ctx.ID2;
                    cboMaKH.SelectedValue = Cols.GetString(Cols.MaKH, row);
                    cboMaKho.SelectedValue = Cols.GetString(Cols.MaKho, row);
                    txtCK.NumValue = Cols.GetDouble(Cols.CK, row);
                    // The name is taken from the customer combo after its value is set, not from
                    // the source row.
                    txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
                    txtDiaChi.Text = Cols.GetString(Cols.DiaChi, row);
                    txtDienThoai.Text = Cols.GetString(Cols.DienThoai, row);
                    cboThueSuat.SelectedValue = Cols.GetString(Cols.ThueSuat, row);
                    cboMaNVKD.SelectedValue = Cols.GetString(Cols.MaNVKD, row);
                    txtTienKhachDua.NumValue = Cols.GetDouble(Cols.TienCoc, row);
                    txtGhiChu.Text = Cols.GetString(Cols.GhiChu, row);
                    txtDcGiaoHang.Text = Cols.GetString(Cols.DcGiaoHang, row);
                    tenHopDong = Cols.GetString(Cols.TenHD, row);
                    txtMaHopDong.Text = tenHopDong;
                }
                List<string> columns = DataUtil.GetColumns(ctx.dtItem);
                foreach (DataRow itemDDH in ctx.rowsItem)
                {
                    // Columns are copied by name, then quantity comes from SoLuongCG, the unit
                    // from DVT, the warehouse from the header and Field4 from TenHD. GiaTruoc is
                    // set equal to GiaBan so the promotion toggle in g_Click can restore it.
                    DataRow newRow = entity.dtItem.NewRow();
                    DataUtil.CopyRow(itemDDH, newRow, columns);
                    newRow[Cols.SoLuong] = Cols.GetDouble(Cols.SoLuongCG, itemDDH);
                    newRow[Cols.MaDVT] = Cols.GetString(Cols.DVT, itemDDH);
                    newRow[Cols.MaKho] = cboMaKho.SelectedValue;
                    newRow[Cols.TenKho] = cboMaKho.SelectedName;
                    newRow["Field4"] = Cols.GetString(Cols.TenHD, itemDDH);
                    double giaban = Cols.GetDouble(Cols.GiaBan, itemDDH);
                    newRow[Cols.GiaBan] = giaban;
                    newRow[Cols.GiaTruoc] = giaban;
                    newRow[Cols.GiaVon] = 0;
                    newRow[Cols.KhuyenMai] = 0;
                    entity.dtItem.Rows.Add(newRow);
                    newRow[Cols.STTien] = 0;
                    // The amount columns are evaluated in this fixed order after the row is in the
                    // table.
                    g.Eval(newRow, Cols.TienHang);
                    g.Eval(newRow, Cols.TienCK2);
                    g.Eval(newRow, Cols.TienCK);
                    g.Eval(newRow, Cols.TienVAT);
                    g.Eval(newRow, Cols.ThanhTien);
                    // GhiChu is the comma-joined IDItemReft list of the whole source table, so
                    // every reference added in this loop carries the same value.
                    entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = Cols.GetString(Cols.ID1Ref, newRow),
                        FromID2 = Cols.GetString(Cols.ID2Ref, newRow),
                        FromLoai = VCTypes.DonHangBan,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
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
        #endregion
        /// <summary>
        /// Enter sends the cursor back to the scan box; other keys are ignored.
        /// </summary>
        private void txtSoLuong1_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            scanBox?.FocusScan();
        }

        /// <summary>
        /// Both handlers keep the payable total at NoCu plus TongTien, whichever of the two
        /// changed. For example, 300000 plus 1000000 gives 1300000.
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
        /// Opens the payment form for the current customer, document number and ID1, after checking
        /// access to "S05F_PhieuThuTien_TCN".
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }
            var maKH = cboMaKH.SelectedValue;
            var id2 = txtID2.Text;
            var frmS05 = S05F_PhieuThuTien_TCN.FromHDSiThuTM(maKH, id2, entity.ID1);

            MainUI.OpenForm(frmS05, false);
        }

        /// <summary>
        /// Same access check and arguments as the handler above, but built through FromHDSiThuNH.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }
            var maKH = cboMaKH.SelectedValue;
            var id2 = txtID2.Text;
            var frmS05 = S05F_PhieuThuTien_TCN.FromHDSiThuNH(maKH, id2, entity.ID1);
            MainUI.OpenForm(frmS05, false);
        }

        /// <summary>
        /// Shows ctmMenuBottom at the clicked button.
        /// </summary>
        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        /// <summary>
        /// Runs the same merged lot-date check as BeforeSave, but only shows the result in a window
        /// owned by this form and does not block anything. It returns at once when there is no ID1
        /// or no lines.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(entity.ID1) || g.Table == null || g.Table.Rows.Count <= 0)
            {
                return;
            }
            var dtMess = DataUtil.Merge(
               LotDateHelper.ValidateLotDateXuat(g, entity.ID1),
               LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.HoaDonSi, dtItemOld)
            );
            if (dtMess != null)
            {
                CanhBaoLotDateDialog frm = new CanhBaoLotDateDialog(dtMess);
                frm.Owner = this;
                frm.Show();
            }
        }

        /// <summary>
        /// Adds the picked products with quantity 1, the tax combo's aaValueName and the header
        /// percent discount, then recomputes totals.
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
        /// Recomputes line VAT for the new rate and the totals. It does nothing in view mode.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) { return; }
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
                g.Focus();
        }

        /// <summary>
        /// Refreshes header fields from the chosen customer. An empty choice clears address, phone
        /// and name. Otherwise NoCu is reset to 0 and the customer's address, phone, sales combos
        /// and currency overwrite the header. The salesperson is set only when empty, and the price
        /// list only when the customer has one.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) { return; }
            if (cboMaKH.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
                return;
            }
            var maKH = cboMaKH.SelectedValue;
            var dtKH = DanhMucs.GetDataInfo_KhachHang(maKH);
            if (!entity.IsViewMode)
            {
                txtNoCu.NumValue = 0;
            }

            // Reads row 0 of the customer data directly, so this path depends on
            // GetDataInfo_KhachHang returning a row for any selectable customer.
            txtDiaChi.Text = Convert.ToString(dtKH.Rows[0]["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dtKH.Rows[0]["DienThoai"]);
            if (cboMaNVKD.IsEmpty)
            {
                cboMaNVKD.SelectedValue = Convert.ToString(dtKH.Rows[0]["SalespersonID"]);
            }
            txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);
            var maBG = Fields.ToText(dtKH.Rows[0]["MaBG"], "");
            if (!string.IsNullOrEmpty(maBG))
            {
                cboMaBG.SetByValue(maBG);
            }

            cboSalesChannelID.SelectedValue = Fields.ToText(dtKH.Rows[0][Cols.SalesChannelID], "");
            cboSalesSegmentID.SelectedValue = Fields.ToText(dtKH.Rows[0][Cols.SalesSegmentID], "");
            cboSalesOriginID.SelectedValue = Fields.ToText(dtKH.Rows[0][Cols.SalesOriginID], "");
            cboSalesSupervisorID.SelectedValue = Fields.ToText(dtKH.Rows[0][Cols.SalesSupervisorID], "");
            cboMaTien.SelectedValue = Fields.ToText(dtKH.Rows[0][Cols.MaTien], "");

            // Suggestions are loaded through Utils.Run and applied on the UI thread. The
            // customer's DiaChiGiaoHang fills the delivery field only when it is still empty.
            Utils.Run(() =>
            {
                var dtDcGiaoHang = DanhMucs.GetListDCGiaoHang(maKH);
                txtDcGiaoHang.Invoke(new MethodInvoker(() =>
                {
                    txtDcGiaoHang.AddSuggestSource(dtDcGiaoHang);
                    var dcGiaoHang = Fields.ToText(dtKH.Rows[0]["DiaChiGiaoHang"], "");
                    if (txtDcGiaoHang.IsEmpty)
                    {
                        txtDcGiaoHang.Text = dcGiaoHang;
                    }
                }));
            });
        }

        /// <summary>
        /// Recomputes the discount from the percent (first argument true); the amount handler below
        /// passes false to work from the amount instead.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, entity.IsViewMode);
            TinhTongTien();
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Rebuilds the footer from grid subtotals. The discount shown is TienCK plus TienCK2, and
        /// the header amount is overwritten only when TienCK2 is positive, so a typed amount
        /// survives when no line carries one. For example, TienCK 20 and TienCK2 30 show 50 and set
        /// the header amount to 30.
        /// </summary>
        protected override void TinhTongTien()
        {
            double TienHang = g.GetSubTotal(Cols.TienHang);
            double TongTien = g.GetSubTotal(Cols.ThanhTien);
            double TienCK = g.GetSubTotal(Cols.TienCK);
            double TienCK2 = g.GetSubTotal(Cols.TienCK2);
            double TienVAT = g.GetSubTotal(Cols.TienVAT);

            txtTienHang.NumValue = TienHang;
            txtTongTien.NumValue = TongTien;
            txtTienThue.NumValue = TienVAT;
            txtTienCK.NumValue = TienCK + TienCK2;
            if (TienCK2 > 0)
            {
                txtTienCKMaster.NumValue = TienCK2;
            }
        }


        /// <summary>
        /// Lists promotion programs valid now for the customer and opens a picker whose selection
        /// goes to sfCTKM_aaItemSelected. When exactly one program is found, the picker's filter is
        /// preset to its ID1. An empty list only shows a warning.
        /// </summary>
        private void TlsCTKM_Click(object sender, EventArgs e)
        {
            try
            {
                DataTable dt = PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, cboMaKH.SelectedValue);
                if (dt.Rows.Count <= 0)
                {
                    Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.");
                    return;
                }
                var frmSearch = new FormSearch();
                frmSearch.aaItemSelected += sfCTKM_aaItemSelected;
                frmSearch.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM", "70|0|100|150|100|100|0|250", "ID1|ID2|TenKM|TenLoaiKM")
                        .WithTable(dt)
                        .WithFilter(dt.Rows.Count == 1 ? Cols.GetString(Cols.ID1, dt.Rows[0]) : "");

                MainUI.ShowDialog(frmSearch);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Opens the card form for the MaTheVip stored on the info row, owned by this form.
        /// </summary>
        private void TlsTheVip_Click(object sender, EventArgs e)
        {
            var drTV = entity.dtInfo.Rows[0];
            string maTV = Cols.GetString(Cols.MaTheVip, drTV);
            S07F_TheVip frm = new S07F_TheVip(maTV);
            frm.Show(this);
        }
        /// <summary>
        /// Shows ctmTheVipActions at the clicked button.
        /// </summary>
        private void btnKMai_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmTheVipActions);
        }

        /// <summary>
        /// Applies the picked program according to its LoaiKMai. The KMHoaDon type asks
        /// S07S_TinhChietKhauHoaDon for the discount on the current TienHang; the KMMaHang and
        /// KMTangHang types are delegated to PosKhuyenMais. Any type, including an unrecognised
        /// one, is then recorded in IDRefs as "CTKM".
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            try
            {
                g.Redraw = false;
                string loaiKM = Fields.ToText(dr["LoaiKMai"], "");
                if (StringUtils.IsEqual("KMHoaDon", loaiKM))
                {
                    DataTable dt = Db.FetchTable("S07S_TinhChietKhauHoaDon", "@MaKM", SqlDbType.NVarChar, dr["ID1"], "@SoTien", SqlDbType.Float, txtTienHang.NumValue);
                    // Any row count other than 1 returns inside try, which skips the IDRefs entry
                    // but still restores redraw and totals in finally.
                    if (dt.Rows.Count != 1)
                    { return; }
                    // STCK false applies the result as a percent and STCK true as an amount.
                    // chkSTTien mirrors the choice, and the matching Validated handler is called
                    // directly so the lines are recalculated.
                    bool StTien = Fields.ToBool(dt.Rows[0]["STCK"], false);
                    if (!StTien)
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
                    PosKhuyenMais.KhuyenMaiMaHang(g, dr, entity.dtItem, Cols.GiaBan);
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
        #endregion
        /// <summary>
        /// Applies a warehouse change to the lines. It does nothing in view mode, when the combo is
        /// empty while F4 is enabled, when there is no info row, or when the value equals the
        /// stored MaKho.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) { return; }
            if ((cboMaKho.IsEmpty && BtnF4Enabled) || entity.dtInfo == null || entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }
            if (Cols.Is(Cols.GetString(Cols.MaKho, entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }
        /// <summary>
        /// For a new document, the date is copied to NgayHoaDon and NgayTT. When editing, the date
        /// part is kept and the time is taken from dtpGioLap; for example, a day D at 00:00 with a
        /// time picker at 14:30 becomes D 14:30. In both cases the result is written to the info
        /// row's NgayLap.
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
                var gio = dtpNgayLap.Value.TimeOfDay;
                var gio1 = dtpGioLap.Value.TimeOfDay;
                if (gio != gio1)
                {
                    var ngay = dtpNgayLap.Value.ToString("yyyy-MM-dd");
                    var ngayLap = Fields.ToDateTime(ngay);
                    dtpNgayLap.Value = ngayLap.Add(gio1);
                }
            }
            Cols.SetValue(Cols.NgayLap, dtInfo.Rows[0], dtpNgayLap.Value);
        }
        private void g_AfterSelChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Only recomputes totals after a line is removed.
        /// </summary>
        private void g_OnDeleteRow(PrineVo.FlatGrid sender, DataGridViewRow row)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Clicking the balance field refreshes it through LoadNoCu.
        /// </summary>
        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            LoadNoCu();
        }

        /// <summary>
        /// Keeps the date of dtpNgayLap and replaces its time with this picker's time. It does not
        /// write the info row itself.
        /// </summary>
        private void dtpGioLap_Validated(object sender, EventArgs e)
        {
            var gio = dtpGioLap.Value.TimeOfDay;
            var ngay = dtpNgayLap.Value.ToString("yyyy-MM-dd");
            var ngayLap = Fields.ToDateTime(ngay);
            dtpNgayLap.Value = ngayLap.Add(gio);
        }

        private void S04F_HoaDonSuaChua_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows btnMenuBottom unless status management is on and the new status's GhiSo flag is
        /// false. Unlike visibletaothu, it runs in any mode, and a null row leaves the button as it
        /// is.
        /// </summary>
        private void cboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            var row = cboTrangThaiCT.SelectedRow;
            if (row == null) { return; }
            bool trangThai = true;
            if (PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null && !Cols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow))
            {
                trangThai = false;
            }
            QuickButtonVisible("btnMenuBottom", trangThai);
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
        /// Copies the Nhom value of the chosen origin row into the segment combo. It does nothing
        /// in view mode or when no row is selected.
        /// </summary>
        private void cboSalesOriginID_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) { return; }
            var row = cboSalesOriginID.SelectedRow;
            if (row != null)
            {
                var nhom = Cols.GetString(Cols.Nhom, row);
                cboSalesSegmentID.SelectedValue = nhom;
            }
        }

        /// <summary>
        /// Strips spaces from MaXe, matching the form the lookups use.
        /// </summary>
        private void txtMaXe_Leave(object sender, EventArgs e)
        {
            txtMaXe.Text = StringUtils.RemoveSpace(txtMaXe.Text);
        }
    }
}

/*
 * Runs a service invoice form on top of the base form class SydaraFormChungTu, using the grid g
 * and the dtInfo and dtItem tables that it provides. Header fields are attributed properties
 * placed into four panels. The bottom totals are computed by TinhTongTien from grid column
 * subtotals. A save runs BeforeSave, then Save, then AfterSave. BeforeSave validates the invoice,
 * fills the rows through GetDataForSave and sets ghiSoOnSave, which Save and AfterSave both read.
 * AfterEdit loads TienDaTra, which later restricts saving and changes of debtor, and a context
 * menu opens cash or bank receipt forms for the invoice.
 */
using C1.Win.C1FlexGrid;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Core.General;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using PrineVo.Menus;
using static PrineVo.Views;
using EvteRo.DataSync;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Kho;
using EvteRo.Pos_ThuChi;
using TalriRo;
using WelteRex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    /// <summary>
    /// Registered under the menu key S04F_HoaDonDichVu. The form writes to S04T_HOADONBAN_INFO and
    /// S04T_HOADONBAN_ITEM and posts with VCTypes.HoaDonSi. Its rows are set apart by LoaiCT, which
    /// is set to HDDV when a new invoice is saved.
    /// </summary>
    [MenuForm("S04F_HoaDonDichVu")]
    public class S04F_HoaDonDichVu : SydaraFormChungTu
    {
        /// <summary>
        /// Holds TongTien plus NoCu and is refreshed by the aaTextChanged handlers of txtTongTien
        /// and txtNoCu. BeforeSave passes it to the credit check, and PopulateDtInfo prints it.
        /// </summary>
        SydaraNumber txtTongTienPhaiTra;
        /// <summary>
        /// Set at the end of BeforeSave from the GhiSo column of the chosen status row. Save passes
        /// 0 for true and 1 for false to entity.GhiSo, and AfterSave shows the receipt button only
        /// when it is true. It starts as true.
        /// </summary>
        bool ghiSoOnSave = true;
        /// <summary>
        /// Amount already paid against this invoice, loaded in AfterEdit and left at 0 on a new
        /// form. A positive value locks the debtor, date and paid fields, and makes BeforeSave
        /// refuse any total below it.
        /// </summary>
        double TienDaTra = 0;
        /// <summary>
        /// Container that owns ctmMenuBottom, so that Dispose releases the menu.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        //———KHAI BÁO CONTROLS

        [FieldTLeft("MaKH2", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth._2)]
        public SydaraComboBox cboMaKH2 { get; set; }


        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người nợ", Width = FieldWidth._2)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("TenKH", Label = "Tên KH", Width = FieldWidth._2)]
        public TextEditor txtTenKH { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth._2)]
        public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth._1)]
        public TextEditor txtDienThoai { get; set; }

        /// <summary>
        /// Set from the customer's MaBG whenever that value is not empty, and passed to
        /// PosBanHangs.CheckBeforeSave.
        /// </summary>
        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth._1)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Label = "NV dịch", Width = FieldWidth._1)]
        public SydaraComboBox cboNVGiaoHang { get; set; }


        /// <summary>
        /// Sum of the grid ThanhTien column. TinhTongTien writes it, and GetDataForSave fills it
        /// only when it reads zero. Its change handler refreshes txtTongTienPhaiTra.
        /// </summary>
        SydaraNumber txtTongTien;
        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV KD", Width = FieldWidth._1)]
        public SydaraComboBox cboMaNVKD { get; set; }

        /// <summary>
        /// Header warehouse. New grid rows, and saved item rows with a blank MaKho, take this
        /// value. Changing it runs PosKhos.ProcessChangeKho.
        /// </summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth._1)]
        public SydaraComboBox cboMaKho { get; set; }
        
        /// <summary>
        /// Amount paid on the invoice. It is hidden when PosThietLap.HDSiHideTienCoc is set and
        /// locked once TienDaTra is positive. It is subtracted in the printed amounts.
        /// </summary>
        SydaraNumber txtTienKhachDua;

        /// <summary>
        /// Sum of the grid TienHang column. OnItemLoaded compares it with the grid subtotal to
        /// decide whether to rewrite the stored totals.
        /// </summary>
        SydaraNumber txtTienHang;
        /// <summary>
        /// Prior debt from PosCongNo.GetNoCuHDS, visible only when PosThietLap.CongNoHDS is set.
        /// Clicking it reloads the value.
        /// </summary>
        SydaraNumber txtNoCu;
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth._2)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth._2)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth._2)]
        public DateEditor dtpNgayLap { get; set; }
        /// <summary>
        /// Bound to the same NgayLap column as dtpNgayLap. Its Validated handler keeps the day from
        /// dtpNgayLap and supplies only its own time of day.
        /// </summary>
        [FieldTRight("NgayLap", Label = "Giờ lập", Width = FieldWidth._2)]
        public DateEditor dtpGioLap { get; set; }

        /// <summary>
        /// Header discount percent, editable only when PosThietLap.ApTheoTyLeCKMaster is set.
        /// txtTienCKMaster is the amount form of the discount and is editable only when that
        /// setting is off.
        /// </summary>
        [FieldTRight("CK", Label = "% CK", Width = FieldWidth._1)]
        public SydaraNumber txtCK { get; set; }

        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth._1)]
        public SydaraNumber txtTienCKMaster { get; set; }

        /// <summary>
        /// Its SelectedName is parsed as the VAT rate for new rows. Changing it recalculates
        /// TienVAT across the grid.
        /// </summary>
        [FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth._1)]
        public SydaraComboBox cboThueSuat { get; set; }

        [FieldTRight("TienThue", Label = "", Width = FieldWidth._1, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }
        /// <summary>
        /// Total discount, computed as the grid TienCK subtotal plus the TienCK2 subtotal.
        /// </summary>
        SydaraNumber txtTienCK;
        /// <summary>
        /// When PosThietLap.AR_QuanLyTinhTrang_HDS is set, the GhiSo column of the selected row
        /// decides whether a save posts and whether the receipt button is shown.
        /// </summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth._2)]
        public SydaraComboBox cboTrangThaiCT { get; set; }
        [FieldBLeft("SoHoaDon", Label = "Số H.Đơn", Width = FieldWidth._2)]
        public TextEditor txtSoHoaDon { get; set; }
        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth._2)]
        public TextEditor txtSoSeri { get; set; }
        [FieldBLeft("NgayHoaDon", Label = "Ngày HĐ", Width = FieldWidth._2)]
        public DateEditor dtpNgayHoaDon { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth._2)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth._2)]
        public TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth._2)]
        public TextEditor txtField3 { get; set; }
        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth._2)]
        public TextEditor txtField4 { get; set; }
        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth._2)]
        public TextEditor txtField5 { get; set; }

        [FieldBLeft("MaHopDong", Label = "Tên đơn hàng", Width = FieldWidth._2)]
        public TextEditor txtMaHopDong { get; set; }


        [FieldBRight("NgayTT", Label = "Ngày thanh toán", Width = FieldWidth._2)]
        public DateEditor dtpNgayTT { get; set; }
        /// <summary>
        /// Read-only reference fields, filled by frmDDH_SelectItem from the chosen order.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Label = "Mã đơn hàng", Width = FieldWidth._2)]
        public TextEditor txtID1Ref { get; set; }
        [FieldBRightReadOnly("ID2Ref", Label = "Số đơn hàng", Width = FieldWidth._2)]
        public TextEditor txtID2Ref { get; set; }
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth._2)]
        public SydaraComboBox cboMaTien { get; set; }
        [FieldBRight("MaKHTT", typeof(LookupKHTT), Label = "Đ.Khoản TT", Width = FieldWidth._2)]
        public SydaraComboBox cboMaKHTT { get; set; }
        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth._2)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth._2)]
        public TextEditor txtLoaiCT { get; set; }
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth._2)]
        public TextEditor txtMaCNBP { get; set; }

        /// <summary>
        /// DoSetEnableControl disables this box in every mode.
        /// </summary>
        [FieldBRight("KhoaSo", Label="Khóa sổ chứng từ", Width = FieldWidth._2)]
        public AdaCheckBox chkKhoaSo { get; set; }


        /// <summary>
        /// Menu holding the cash and bank receipt items. It is attached to the btnMenuBottom
        /// toolbar button and also shown by that button's click.
        /// </summary>
        ContextMenuStrip ctmMenuBottom;
        ToolStripMenuItem tlsTaoPTTienMat;
        ToolStripMenuItem tlsTaoPTNganHang;
        /// <summary>
        /// Barcode group controls are built in InitializeComponent, and DoSetEnableControl disables
        /// grpBarcode in every mode.
        /// </summary>
        BarcodeTextBox cboBarcode;
        SydaraNumber txtSoLuong;
        Label lblTonKho;
        GroupBox grpBarcode;
        /// <summary>
        /// Returns the four panel categories that match the TLeft, TRight, BLeft and BRight field
        /// attributes above.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.FilterBottomLeft,
                FieldCategory.FilterBottomRight,
                FieldCategory.FilterTopLeft,
                FieldCategory.FilterTopRight
            };
        }

        public S04F_HoaDonDichVu() : this("", false) { }

        //——BỔ SUNG HÀM CONTRUCTOR — Phương thức khởi tạo
        public S04F_HoaDonDichVu(string ID1, bool copy) : base()
        {
            // Controls are created before the entity. The entity then supplies the info row and
            // item table that the handlers read.
            InitializeComponent();
            this.entity = new HoaDonDichVuEntity(ID1, copy);
        }

        /// <summary>
        /// Wires the header events and grid editors, and sets the receipt button state for a form
        /// opened in view mode.
        /// </summary>
        protected override void Setupform()
        {
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboNVGiaoHang); 
            cboTrangThaiCT.UseStatus = true;
            cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiCT);
            // The buyer combo, not cboMaKH, drives CboMaKH_aaItemChanged, and that handler fills
            // cboMaKH from the buyer's ContactID.
            cboMaKH2.aaItemChanged += CboMaKH_aaItemChanged;
            // Both date pickers edit NgayLap, and their Validated handlers merge the day from one
            // picker with the time from the other.
            dtpNgayLap.Validated += DtpNgayLap_Validated;
            dtpGioLap.Validated += DtpGioLap_Validated;
            cboThueSuat.aaItemChanged += CboThueSuat_aaItemChanged;
            txtCK.Validated += TxtCK_Validated;
            txtTienCKMaster.Validated += TxtTienCKMaster_Validated;
            
            cboTrangThaiCT.aaItemChanged += CboTrangThaiCT_aaItemChanged;
            cboMaKHTT.aaItemChanged += CboMaKHTT_aaItemChanged;
            cboMaKho.aaItemChanged += CboMaKho_aaItemChanged;
            txtGhiChu.KeyDown += TxtGhiChu_aaKeyDown;

            // These two amount boxes have empty labels and sit beside the labelled percent and
            // tax-rate fields, so their label width is zero.
            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;

            // Đưa vào grid
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);

            // Làm Kho hàng
            LookupKho.ComboGrid_MaKho(g);

            // Làm DVT
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            // Làm mã khách để lọc lịch sử giá bán
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", cbo => {
                // The price history for GiaBan is filtered by the debtor combo cboMaKH, not by the
                // buyer combo.
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH);
            });

            // Làm lịch sử Ck
            g.RegisterComboEditor("CK", "LookupLichSuCk");

            visibletaothu();
        }
        #region ButtonBarEvent
        /// <summary>
        /// Appends a receipt button, whose ContextMenuStrip is ctmMenuBottom, and a purchase
        /// history button after the base toolbar buttons.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            //btnMenuBottom
            List<ButtonEvent> lstbtnMenuBottom = base.GetToolbarButtons();
            lstbtnMenuBottom.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", 
                btnMenuBottom_Click, 
                (btn) =>
                {
                    btn.ContextMenuStrip = ctmMenuBottom;
                }));
            lstbtnMenuBottom.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử mua hàng", btnTransaction_Click));
            return lstbtnMenuBottom;
        }
        private void btnTransaction_Click(object sender, EventArgs e)
        {
            // Shows the history for the current value of the debtor combo.
            PosBanHangs.Top10GiaoDichBan(this, cboMaKH.SelectedValue);
        }
        #endregion
        #region Form Mode Set
        /// <summary>
        /// Clears the debtor and tax rate and stamps today's invoice date, the branch and the
        /// creator. It sets NoCu to 0 and MaHopDong to null in the info row. The receipt button
        /// stays hidden until the invoice is saved.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboThueSuat.SelectedValue = string.Empty;
            dtpNgayHoaDon.Value = DateTime.Now;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            cboMaKH2.Focus();
            Utils.Run(() => SysList.Populate(this));
            CoreCols.SetValue(Cols.NoCu, entity.drInfo, 0);
            CoreCols.SetValue(Cols.MaHopDong, entity.drInfo, DBNull.Value);
            QuickButtonVisible("btnMenuBottom", false);
        }
        /// <summary>
        /// Restores the time picker from the stored NgayLap and locks the invoice number.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }
        /// <summary>
        /// In edit mode, the stored TienHang is compared with the grid subtotal. On a mismatch, the
        /// totals are recomputed, written straight to S04T_HOADONBAN_INFO and copied into drInfo.
        /// For example, a stored value of 100000 against a grid sum of 120000 triggers the update
        /// with the new totals.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (this.Mode == Status_Form.EditData)
            {
                double grIt = g.GetSubTotal("TienHang");
                if (txtTienHang.NumValue != grIt)
                {
                    TinhTongTien();
                    // An empty ID1 skips the database update, but drInfo is still refreshed below.
                    if(!string.IsNullOrEmpty(entity.ID1))
                    {
                        // InvariantCulture formats the numbers with a dot as the decimal separator
                        // whatever the UI culture is. Single quotes in ID1 are doubled inside the
                        // string literal.
                        string sql = $@"
                            UPDATE S04T_HOADONBAN_INFO
                            SET TienHang = {txtTienHang.NumValue.ToString(CultureInfo.InvariantCulture)},
                                TongTien = {txtTongTien.NumValue.ToString(CultureInfo.InvariantCulture)},
                                TienThue = {txtTienThue.NumValue.ToString(CultureInfo.InvariantCulture)},
                                TienCK = {txtTienCK.NumValue.ToString(CultureInfo.InvariantCulture)},
                                TienCKMaster = {txtTienCKMaster.NumValue.ToString(CultureInfo.InvariantCulture)}
                            WHERE ID1 = '{entity.ID1.Replace("'", "''")}'";
                        Db.ExecNonQuery(sql);
                    }
                    // Copies the recomputed totals into the loaded info row so that it matches the
                    // row just updated.
                    CoreCols.SetValue("TienHang", entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue("TongTien", entity.drInfo, txtTongTien.NumValue);
                    CoreCols.SetValue("TienThue", entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue("TienCK", entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue("TienCKMaster", entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    // Totals already match, but TinhTongTien still refreshes the discount, tax and
                    // payable boxes that the comparison did not check.
                    TinhTongTien();
                }
            }
        }
        /// <summary>
        /// Sets the same control state as ReadOnlyMode and then starts grid editing at cell (1, 1).
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            g.StartEdittingGrid(1, 1);
        }
        /// <summary>
        /// Runs the checks in order, and the first failure stops the save. The checks are the
        /// credit check, field validation, the book lock on new forms, the paid-amount and status
        /// rules on existing forms, and then base.BeforeSave. Rows are filled and ghiSoOnSave is
        /// set only after every check passes, so a refused save leaves the rows unchanged.
        /// </summary>
        protected override bool BeforeSave()
        {
            // CheckHanMucCongNo returns true to block the save. It receives the debtor and the
            // payable total, which is TongTien plus NoCu.
            if(PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
            {
                return false;
            }

 

            string sCheck = CheckDataBeforeSave();
            if (!String.IsNullOrEmpty(sCheck))
            {
                Msg.Warning(sCheck);
                return false;
            }
            // The lock is checked here only for new forms; existing forms were checked by PreEdit
            // before editing started.
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            if (!IsNewForm)
            {
                // For example, TienDaTra 500000 with TongTien 450000 is refused. A TienDaTra of 0
                // skips both this check and the status rule below.
                if (TienDaTra > 0 && TienDaTra > txtTongTien.NumValue)
                {
                    Msg.Warning("Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");
                    return false;
                }
                // Once money has been received, the status cannot be changed to one whose GhiSo is
                // false.
                if (PosThietLap.AR_QuanLyTinhTrang_HDS && TienDaTra > 0)
                {
                    if (!cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow))
                    {
                        Msg.Warning($"Đã tạo phiếu thu, không được phép chuyển trạng thái về {CoreCols.GetString("Name", cboTrangThaiCT.SelectedRow)}");
                        return false;
                    }
                }
            }
            if (!base.BeforeSave())
                return false;

            // Runs after every check has passed. LoadNoCu, called inside it, may also update
            // txtNoCu.
            GetDataForSave();
            // Without status control, or with no status row selected, the invoice always posts.
            if (PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null)
                ghiSoOnSave = CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow);
            else
                ghiSoOnSave = true;
            return true;
        }
        /// <summary>
        /// If ID1 is already taken in S04T_HOADONBAN_INFO for a new invoice, the entity reloads its
        /// IDs, and item rows passing DataUtil.CanAccess are given the new ID1 before writing. The
        /// info table is written first, then the items, then the ledger posting, all through the
        /// same executor db.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", entity.ID1))
            {
                string oldID1 = entity.ID1;
                entity.LoadIDs();
                foreach (DataRow drInfo in dtItem.Rows)
                {
                    if(DataUtil.CanAccess(drInfo))
                        drInfo["ID1"] = entity.ID1;
                }
                log.Info("[{0}] Newmode but exists, increased {1}", oldID1, entity.ID1);
            }
            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem);
            // Posting happens after both tables are written, with HoaDonSi given as both voucher
            // types.
            entity.GhiSo(db, VCTypes.HoaDonSi, VCTypes.HoaDonSi, ghiSoOnSave ? 0 : 1);
        }
        protected override void AfterSave()
        {
            // The receipt button follows the status just saved, so a status whose GhiSo is false
            // hides it.
            QuickButtonVisible("btnMenuBottom", ghiSoOnSave);
        }
        #endregion

        #region Extra Func
        /// <summary>
        /// Prepares the info row and item rows in place. It loads the prior debt when CongNoHDS is
        /// on and sets fixed flags, timestamps and LoaiCT for new invoices, and currency defaults.
        /// For each item it sets ID1, Huy, a default MaKho and TenHang2, and it fills fallback
        /// totals when the header boxes read zero.
        /// </summary>
        private void GetDataForSave()
        {
            if (PosThietLap.CongNoHDS)
                LoadNoCu();
            // ID1 and ID2 come from the entity, and Save may still replace ID1 if it is already
            // taken.
            dtInfo.Rows[0]["ID1"] = entity.ID1;
            dtInfo.Rows[0]["ID2"] = entity.ID2;
            dtInfo.Rows[0]["isExport"] = false;
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 0;
            if (entity.IsNewMode)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
                dtInfo.Rows[0]["LoaiCT"] = "HDDV";
            }
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            // When PosThietLap.QLDaTienTe is false, TyGia is stored as the string "1"; otherwise
            // it is the aaValueName of the currency combo.
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // đảm bảo có mã kho để publish
            var MaKho = cboMaKho.SelectedValue;
            double tienHang = 0;
            double thanhTien = 0;
            // Rows that fail DataUtil.CanAccess are skipped for both the field updates and the
            // sums.
            foreach (DataRow drInfo in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(drInfo)) continue;

                drInfo["ID1"] = entity.ID1;
                drInfo["Huy"] = 0;
                // A blank MaKho takes the header warehouse captured above, and a row that has its
                // own warehouse keeps it.
                if (StringUtils.IsNullOrEmpty(Fields.ToText(drInfo["MaKho"], ""))) // mặc định giống master
                {
                    drInfo["MaKho"] = MaKho;
                }
                CoreCols.SetValue(Cols.TenHang2, drInfo, CoreCols.GetString(Cols.TenHang, drInfo));

                tienHang += CoreCols.GetDouble(Cols.TienHang, drInfo);
                thanhTien += CoreCols.GetDouble(Cols.ThanhTien, drInfo);
            }

            // A total is filled in only when its box reads zero and the row sum is above zero;
            // otherwise the value set by TinhTongTien stays. For example, txtTienHang at 0 with
            // rows of 30000 and 20000 becomes 50000.
            if(txtTienHang.NumValue == 0 && tienHang > 0)
            {
                txtTienHang.NumValue = tienHang;
            }

            if(txtTongTien.NumValue == 0 && thanhTien > 0)
            {
                txtTongTien.NumValue = thanhTien;
            }

            // The estimated cost binding uses the NgayLap already stored in the info row.
            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
            {
                PosUIHelper.BindGiaVonTamTinh(g, CoreCols.GetDateTime("NgayLap", dtInfo.Rows[0]));
            }
        }

        /// <summary>
        /// Fetches the prior debt for the debtor up to the creation time, passing this invoice's
        /// ID1, and writes it to both txtNoCu and the info row. It returns early when CongNoHDS is
        /// off, leaving both unchanged.
        /// </summary>
        public void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS) return;
            string ngayLap = "";
            // For an existing invoice, any exception while formatting is caught and ngayLap stays
            // an empty string. A new invoice formats the date without this guard.
            if (!entity.IsNewMode)
            {
                try
                {
                    ngayLap = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch { }
            }
            else ngayLap = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
            var noCu = PosCongNo.GetNoCuHDS(ngayLap, cboMaKH.SelectedValue, entity.ID1);
            txtNoCu.NumValue = noCu;
            dtInfo.Rows[0]["NoCu"] = noCu;
        }
        /// <summary>
        /// Builds one message by appending each problem on its own line, and an empty result means
        /// every check passed. The status check applies only under AR_QuanLyTinhTrang_HDS; the
        /// other checks come from PosBanHangs.CheckBeforeSave with VCTypes.HoaDonSi.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string sCheck = "";

            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    sCheck += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }

            sCheck += PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, entity.dtItem, dtpNgayLap, cboMaBG, VCTypes.HoaDonSi);
            return sCheck;
        }
        /// <summary>
        /// Blocks editing if the book is locked or if a receipt already exists for this ID1. In the
        /// second case the warning shows the receipt number.
        /// </summary>
        protected override bool PreEdit()
        {
            // Kiểm tra đã khóa sổ
            if (entity.CheckKhoaSo())
                return false;

            string ptID2 = PosBanHangs.GetPTOfHDBS(entity.ID1);
            if (!string.IsNullOrEmpty(ptID2))
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: " + ptID2 + ",  không được phép chỉnh sửa ");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reloads TienDaTra each time editing starts. If money has already been received, the
        /// debtor, the creation date and time, and the paid amount are locked.
        /// </summary>
        protected override void AfterEdit()
        {
            TienDaTra = PosBanHangs.GetTienDaTraHDS(entity.ID1);
            if (TienDaTra > 0)
            {
                cboMaKH.Enabled = false;
                dtpNgayLap.AllowEdit = false;
                dtpGioLap.Enabled = false;
                txtTienKhachDua.AllowEdit = false;
            }
        }
        /// <summary>
        /// Refused when the book is locked. Otherwise PosBanHangs.DeleteHDSi receives both IDs and
        /// DoClose as its callback.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Interlock Security
            if (entity.CheckKhoaSo())
                return;

            PosBanHangs.DeleteHDSi(
                entity.ID1,
                entity.ID2,
                DoClose
                );
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        /// <summary>
        /// Exports the same info table that printing uses, under the name HoaDonBanSi.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable drxp = PopulateDtInfo();
            ShowExport(drxp, "HoaDonBanSi");
        }
        #endregion
        #region Ket noi du lieu
        /// <summary>
        /// dtpGioLap shares the NgayLap column with dtpNgayLap, so its value is restored here from
        /// the stored date and time.
        /// </summary>
        private void SetDataControl()
        {
            Utils.Run(() =>
            {
                var lst = DanhMucs.GetListDCGiaoHang(Fields.ToText(entity.drInfo["MaKH"], ""));
            });
            dtpGioLap.Value = Fields.ToDateTime( entity.drInfo["NgayLap"]);
        }
        /// <summary>
        /// May be called from a thread other than the UI thread, so it marshals the work through
        /// Invoke before touching any control.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {

            if(InvokeRequired)
            {
                Invoke(new MethodInvoker(() =>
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
        /// None of these settings depends on IsEnable. The totals, creator, barcode group and lock
        /// box stay read-only in every mode, and the remaining fields follow the PosThietLap
        /// settings.
        /// </summary>
        private void DoSetEnableControl(bool IsEnable)
        {
            if(cboMaNVLap != null) cboMaNVLap.Enabled = false;
            if(grpBarcode != null) grpBarcode.Enabled = false;
            if(txtTongTien != null) txtTongTien.AllowEdit = false;
            if(txtTienThue != null) txtTienThue.AllowEdit = false;
            if(txtNoCu != null) txtNoCu.AllowEdit = false;
            if(txtTongTienPhaiTra != null) txtTongTienPhaiTra.AllowEdit = false;
            if(txtTienHang != null) txtTienHang.AllowEdit = false;
            if(txtTienCK != null) txtTienCK.AllowEdit = false;
            if(chkKhoaSo != null) chkKhoaSo.Enabled = false;
            PosUIHelper.EnableControlNVu(PosThietLap.IsQLDonHang, txtID1Ref, txtID2Ref, txtMaHopDong);
            PosUIHelper.EnableControlNVu(PosThietLap.QLDaTienTe, cboMaTien);
            if(txtTienKhachDua != null)
                txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
            if(txtNoCu != null)
                txtNoCu.Visible = PosThietLap.CongNoHDS;
            // Exactly one of txtCK and txtTienCKMaster is editable, as chosen by
            // ApTheoTyLeCKMaster.
            if(txtTienCKMaster != null)
                txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            if(txtCK != null)
                txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            visibletaothu();
            
        }
        /// <summary>
        /// Acts only in view mode. The receipt button is shown unless status control is on and the
        /// status is empty or has GhiSo false. In other modes the button keeps its current state.
        /// </summary>
        void visibletaothu()
        {
            if (entity.IsViewMode)
            {
                bool bActiveBTNmenuBottom = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    // An empty status hides the button without reading GhiSo.
                    if (cboTrangThaiCT.IsEmpty || !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow))
                    {
                        bActiveBTNmenuBottom = false;
                    }
                }
                QuickButtonVisible("btnMenuBottom", bActiveBTNmenuBottom);
            }
        }
        /// <summary>
        /// Sets up the sum-total columns first and then applies the saved layout stored under the
        /// key S04F_HoaDonDichVu.g.
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid(nameof(S04F_HoaDonDichVu) + ".g");
        }
        /// <summary>
        /// Builds a report data set of two tables, dtInfo and dtItem. The items are a copy of
        /// entity.dtItem enriched by FillHangHoaExtra, so the grid's own table is left unchanged.
        /// </summary>
        private void PrintBC()
        {
            DataSet Reports = new DataSet();
            DataTable rptd2 = entity.dtItem.Copy();
            rptd2.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(rptd2);
            DataTable dtp = PopulateDtInfo();

            
            Reports.Tables.Add(dtp);
            Reports.Tables.Add(rptd2);
            ShowReport(this, Reports, Name);
        }
        #endregion

        /// <summary>
        /// Builds the info table used for printing and export, with amounts in words and derived
        /// totals. For example, TongTien 1000000, TienCK 100000, TienKhachDua 200000 and NoCu
        /// 300000 give TienPhaiTra 800000, TienPhaiThu 700000 and TongTienCoNoCu 1100000.
        /// </summary>
        private DataTable PopulateDtInfo()
        {
            string tennguoilap = cboMaNVLap.aaValueName;
            // When the creator combo has no display name, the name falls back to TenKH_V from
            // s00t_khachhang, looked up by MaNVLap.
            if (StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                tennguoilap = DataUtil.getDataColFrmOneField("s00t_khachhang", "MaKH", CoreCols.GetString("MaNVLap", entity.drInfo), "TenKH_V");
            }
            double TienPhaiTra = txtTongTien.NumValue - txtTienKhachDua.NumValue;
            double TienPhaiThu = txtTongTien.NumValue - txtTienCK.NumValue - txtTienKhachDua.NumValue;
            double TongTienCuoiCungHoaDon = txtTongTien.NumValue + txtNoCu.NumValue - txtTienKhachDua.NumValue;

            // TienCKInfo takes TienCKMaster from drInfo rather than from the textbox.
            ExportTableBuilder etBuilder = ExportTableBuilder.WithInfo(entity.dtInfo);
            etBuilder.WithNgayThangNam();
            DataTable dt = etBuilder
                            .WithTienBangChu(0, "TongTien")
                            .WithSetValue("NgayHT", CoreCols.GetDateTime("NgayHT", entity.drInfo))
                            .WithSetValue("NoCu", txtNoCu.NumValue)
                            .WithAddColumn("TienCKInfo", typeof(double), entity.drInfo["TienCKMaster"])
                            .WithAddColumn("TenNVLap", tennguoilap)
                            .WithAddColumn("TenNVGH", cboNVGiaoHang.aaValueName)
                            .WithAddColumn("TenNVKD", cboMaNVKD.aaValueName)
                            .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                            .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                            .WithAddColumn("TienBangChu", DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))
                            .WithAddColumn("TienPhaiThu", typeof(double), TienPhaiThu)
                            .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(TienPhaiThu))
                            .WithAddColumn("TongTienPhaiTra2", typeof(double), TienPhaiTra)
                            .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(TienPhaiTra))
                            .WithAddColumn("TongTienCoNoCu", typeof(double), TongTienCuoiCungHoaDon)
                            .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(TongTienCuoiCungHoaDon))
                            .Build();
            dt.TableName = "dtInfo";
            return dt;
        }
        #region GRID EVENTS
        /// <summary>
        /// Sets defaults on each new row: flags false, SoLuong 1 only when it is empty, all money
        /// and rate columns 0, ID1, and the header warehouse. BindCKVAT_AfterNewRow then applies
        /// the header VAT rate and CK percent. Any exception is logged, and the row keeps whatever
        /// was set before it.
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
                    g[e.Row, "SoLuong"] = 1;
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
                PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.SelectedName), txtCK.NumValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Whichever cell changed, the finally block turns redraw back on and recomputes the
        /// totals, even if an exception occurs.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;

                var colName = g.Cols[e.Col].Name;
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }
        private void g_Click(object sender, EventArgs e)
        {
           
        }
        /// <summary>
        /// Callback of the MaBienThe grid lookup. It writes the chosen Code into the editor and
        /// binds the row data with GiaBan as the price column. It then sets the row warehouse and
        /// moves editing to SoLuong.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            string maBienThe = CoreCols.GetString("Code", dr);
            List<HangHoaMaBoItem> lstMaBo = SyncMaBo.FindByMa(maBienThe);
            g.EditorText = maBienThe;
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaBan");

            LookupKho.SetMaKho(g, maBienThe, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);

            string MaKho2 = (StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, dr));
        }
        #endregion
        /// <summary>
        /// Replaces all grid rows with the items of the chosen order. Header fields come from the
        /// first info row of the context. Each item is copied and given its quantity from
        /// SoLuongCG, the header warehouse, GiaBan as both sale and prior price, and zero cost and
        /// promotion, and then its amounts are evaluated.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            entity.ClearRows();
            string HDID2 = "";
            List<DataRow> rowsInfo = ctx.rowsInfo;
            if (rowsInfo.Count > 0)
            {
                DataRow drInfo = rowsInfo[0];
                txtID1Ref.Text = ctx.ID1;
                txtID2Ref.Text = ctx.ID2;
                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, drInfo);
                cboMaKho.SelectedValue = CoreCols.GetString(Cols.MaKho, drInfo);
                txtCK.NumValue = CoreCols.GetDouble(Cols.CK, drInfo);
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, drInfo);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, drInfo);
                cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, drInfo);
                cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, drInfo);
                txtTienKhachDua.NumValue = CoreCols.GetDouble(Cols.TienCoc, drInfo);
                txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, drInfo);
                HDID2 = CoreCols.GetString("TenHD", drInfo);
                txtMaHopDong.Text = HDID2;
            }

            List<string> columns = DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow dr in ctx.rowsItem)
            {
                DataRow drnew = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drnew, columns);
                drnew["SoLuong"] = CoreCols.GetDouble("SoLuongCG", dr);
                drnew["MaDVT"] = CoreCols.GetString("DVT", dr);
                drnew["MaKho"] = cboMaKho.SelectedValue;
                drnew["TenKho"] = cboMaKho.SelectedName;
                drnew["Field4"] = CoreCols.GetString("TenHD", dr);
                double giaBan = CoreCols.GetDouble("GiaBan", dr);
                drnew["GiaBan"] = giaBan;
                drnew["GiaTruoc"] = giaBan;
                drnew["GiaVon"] = 0;
                drnew["KhuyenMai"] = 0;
                // The row is added to the table before STTien is set and before the Eval calls run
                // on it.
                entity.dtItem.Rows.Add(drnew);
                drnew["STTien"] = 0;
                g.Eval(drnew, Cols.TienHang);
                g.Eval(drnew, Cols.TienCK2);
                g.Eval(drnew, Cols.TienCK);
                g.Eval(drnew, Cols.TienVAT);
                g.Eval(drnew, Cols.ThanhTien);
                // Adds one IDRefItem per copied row. Each GhiChu holds the comma-joined IDItemReft
                // values of the whole item table.
                entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, drnew),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, drnew),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ","),
                });
            }
            // Redraw stays off during the bulk add and is restored before the totals are
            // recalculated.
            FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }
        #region SUPPORT FUNC
        /// <summary>
        /// Both change handlers keep txtTongTienPhaiTra equal to NoCu plus TongTien; for example,
        /// 300000 and 500000 give 800000.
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
        /// Requires access to S05F_PhieuThuTien_TCN. It builds that form for a cash receipt from
        /// the debtor, the invoice number and ID1, and opens it.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }
            var maKH = cboMaKH.SelectedValue;
            var ID2 = txtID2.Text;
            var f = S05F_PhieuThuTien_TCN.FromHDSiThuTM(maKH, ID2, entity.ID1);
            MainUI.OpenForm(f, false);
        }

        /// <summary>
        /// Same as the cash item, but the form is built through FromHDSiThuNH.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN"))
            {
                Msg.AccessDenied();
                return;
            }
            var maKH = cboMaKH.SelectedValue;
            var ID2 = txtID2.Text;
            var f = S05F_PhieuThuTien_TCN.FromHDSiThuNH(maKH, ID2, entity.ID1);
            MainUI.OpenForm(f, false);
        }
        /// <summary>
        /// Shows ctmMenuBottom at the clicked button.
        /// </summary>
        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }
        /// <summary>
        /// Ignored in view mode. Otherwise VAT is recalculated across the grid and the totals are
        /// refreshed.
        /// </summary>
        private void CboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }
        private void txtChiPhi_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }
        /// <summary>
        /// Pressing Enter in the description field moves focus to the grid.
        /// </summary>
        private void TxtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                g.Focus();
        }
        /// <summary>
        /// Handles a change of buyer. Clearing the buyer clears the name, address and phone.
        /// Otherwise the customer record fills the contact fields, debtor, salesperson, price list,
        /// payment terms, currency and due date. dtInfo.Rows[0] is read without a row check, so
        /// GetDataInfo_KhachHang must return at least one row.
        /// </summary>
        private void CboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            if (cboMaKH2.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
                return;
            }

            string maDT = cboMaKH2.SelectedValue;
            // This local dtInfo hides the form's dtInfo and holds the customer row.
            DataTable dtInfo = DanhMucs.GetDataInfo_KhachHang(maDT);
            if (!entity.IsViewMode)
            {
                // NoCu is reset to 0, and LoadNoCu fills it again at save time when CongNoHDS is
                // on.
                txtNoCu.NumValue = 0;
            }
            // The description takes the buyer name only when it is empty, so typed text is kept,
            // while Field1 is always overwritten.
            if (StringUtils.IsNullOrEmpty(txtGhiChu.Text))
            {
                txtGhiChu.Text = cboMaKH2.SelectedName;
            }
            txtField1.Text = cboMaKH2.SelectedName;
            txtDiaChi.Text = Convert.ToString(dtInfo.Rows[0]["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dtInfo.Rows[0]["DienThoai"]);
            // The debtor stays as it is while AfterEdit keeps it locked (an amount already received).
            if (IsNewForm || TienDaTra <= 0)
                cboMaKH.SelectedValue = CoreCols.GetString("ContactID", dtInfo.Rows[0]);
            // The salesperson is taken from the customer only when none is chosen yet.
            if (cboMaNVKD.IsEmpty)
            {
                cboMaNVKD.SetByValue(Convert.ToString(dtInfo.Rows[0]["SalespersonID"]));
            }

            // Shows the debtor's display name, which can differ from the buyer name when ContactID
            // points to another customer.
            txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);
            var maBang = Fields.ToText(dtInfo.Rows[0]["MaBG"], "");
            if (!string.IsNullOrEmpty(maBang))
            {
                cboMaBG.SetByValue(maBang);
            }

            cboMaKHTT.SelectedValue = Fields.ToText(dtInfo.Rows[0]["MaKHTT"], "");
            cboMaTien.SelectedValue = Fields.ToText(dtInfo.Rows[0]["MaTien"], "");

            // The due date is the creation date plus DebtLimitDay, or plus 0 when that value is
            // missing. It is set after cboMaKHTT, so it replaces any date that
            // CboMaKHTT_aaItemChanged set from SoNgayTT.
            dtpNgayTT.Value = dtpNgayLap.Value.AddDays(Fields.ToInt(dtInfo.Rows[0]["DebtLimitDay"], 0));

        }
        /// <summary>
        /// TxtCK passes true and TxtTienCKMaster passes false as the first argument of
        /// CalculateTienCK, and both handlers then refresh the totals.
        /// </summary>
        private void TxtCK_Validated(object sender, EventArgs e)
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
        /// Totals come only from grid subtotals of TienHang, ThanhTien and TienVAT, plus TienCK and
        /// TienCK2 together for the total discount. txtTienCKMaster is overwritten only when
        /// TienCK2 sums above zero. For example, TienCK 5000 and TienCK2 15000 give a total
        /// discount of 20000 and a header amount of 15000.
        /// </summary>
        protected override void TinhTongTien()
        {
            double grIt = g.GetSubTotal("TienHang");
            double grIT = g.GetSubTotal("ThanhTien");
            double sumTienCKOld = g.GetSubTotal("TienCK");
            double sumTienCKMaster = g.GetSubTotal("TienCK2");
            double sumTienVAT = g.GetSubTotal("TienVAT");
            txtTienHang.NumValue = grIt;
            txtTongTien.NumValue = grIT;
            txtTienThue.NumValue = sumTienVAT;
            txtTienCK.NumValue = sumTienCKOld + sumTienCKMaster;
            if (sumTienCKMaster > 0)
            {
                txtTienCKMaster.NumValue = sumTienCKMaster;
            }
        }
        /// <summary>
        /// Ignored in view mode. The due date becomes the creation date plus the SoNgayTT of the
        /// chosen term, or plus 0 when that value cannot be read.
        /// </summary>
        private void CboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            var row = cboMaKHTT.SelectedRow;
            if (row != null)
            {
                var soNgayTT = Fields.ToInt(CoreCols.GetString("SoNgayTT", row), 0);
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(soNgayTT);
            }
        }
        /// <summary>
        /// Runs ProcessChangeKho only when a warehouse is picked, or F4 is disabled, and the choice
        /// differs from the stored header MaKho. Picking the stored warehouse again does nothing.
        /// </summary>
        private void CboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            if ((!cboMaKho.IsEmpty || !BtnF4Enabled) && (entity.dtInfo != null && entity.dtInfo.Rows.Count > 0))
            {
                if (CoreCols.Is(CoreCols.GetString("MaKho", entity.dtInfo.Rows[0]), cboMaKho.SelectedValue)) return;
                PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
            }
        }
        #endregion

        /// <summary>
        /// On a new form, the invoice date and payment date follow the creation date. On an
        /// existing form, the time part is replaced by the time from dtpGioLap; for example, a date
        /// picker at 08:00 and a time picker at 14:30 give the chosen day at 14:30. In both cases
        /// the result is written to NgayLap in the info row.
        /// </summary>
        private void DtpNgayLap_Validated(object sender, EventArgs e)
        {
            if (IsNewForm)
            {
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
                dtpNgayTT.Value = dtpNgayLap.Value;
            }
            else
            {
                TimeSpan timeNgayLap = dtpNgayLap.Value.TimeOfDay;
                TimeSpan timeNgayHoaDon = dtpGioLap.Value.TimeOfDay;
                if (timeNgayLap != timeNgayHoaDon)
                {
                    // Formatting to yyyy-MM-dd and parsing back drops the time part before the
                    // time of day is added.
                    var text = dtpNgayLap.Value.ToString("yyyy-MM-dd");
                    var date = Fields.ToDateTime(text);
                    dtpNgayLap.Value = date.Add(timeNgayHoaDon);
                }
            }
            CoreCols.SetValue("NgayLap", dtInfo.Rows[0], dtpNgayLap.Value);
        }

        private void g_AfterSelChange(object sender, RangeEventArgs e)
        {
        }

        private void g_OnDeleteRow(Row row)
        {
            TinhTongTien();
        }

        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            LoadNoCu();
        }

        /// <summary>
        /// Keeps the day from dtpNgayLap and takes the time from dtpGioLap. Unlike
        /// DtpNgayLap_Validated, it does not call CoreCols.SetValue on the info row.
        /// </summary>
        private void DtpGioLap_Validated(object sender, EventArgs e)
        {
            TimeSpan timeNgayHoaDon = dtpGioLap.Value.TimeOfDay;
            var text = dtpNgayLap.Value.ToString("yyyy-MM-dd");
            var date = Fields.ToDateTime(text);
            dtpNgayLap.Value = date.Add(timeNgayHoaDon);
        }

        private void S04F_HoaDonDichVu_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Applies the same rule as visibletaothu, but in any mode and only when a status row is
        /// selected: with status control on and GhiSo false, the receipt button is hidden.
        /// </summary>
        private void CboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            var row = cboTrangThaiCT.SelectedRow;
            if (row != null)
            {
                bool bActiveBTNmenuBottom = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    if (!cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow))
                    {
                        bActiveBTNmenuBottom = false;
                    }
                }
                QuickButtonVisible("btnMenuBottom", bActiveBTNmenuBottom);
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
        /// Releases components, which owns ctmMenuBottom, before the base disposal runs.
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
        /// Builds the controls that are not declared by attributes: the six bottom total boxes, the
        /// receipt menu and the barcode group. It places them on the base panels, sets the grid to
        /// 51 rows with MaHang as its not-null column, and wires the grid, total and menu events.
        /// Layout is suspended on each container while children are added and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            txtTongTienPhaiTra = new SydaraNumber();
            txtTongTien = new SydaraNumber();
            txtTienKhachDua = new SydaraNumber();
            txtTienHang = new SydaraNumber();
            txtNoCu = new SydaraNumber();
            txtTienCK = new SydaraNumber();
            ctmMenuBottom = new ContextMenuStrip(components);
            tlsTaoPTTienMat = new ToolStripMenuItem();
            tlsTaoPTNganHang = new ToolStripMenuItem();
            cboBarcode = new BarcodeTextBox();
            txtSoLuong = new SydaraNumber();
            lblTonKho = new Label();
            grpBarcode = new GroupBox();
            pnlBottom.SuspendLayout();
            tabFormInfo.SuspendLayout();
            tabPageInfo.SuspendLayout();
            tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            ctmMenuBottom.SuspendLayout();
            grpBarcode.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBottom
            // 
            pnlBottom.Controls.Add(txtTienCK);
            pnlBottom.Controls.Add(txtNoCu);
            pnlBottom.Controls.Add(txtTienKhachDua);
            pnlBottom.Controls.Add(txtTienHang);
            pnlBottom.Controls.Add(txtTongTien);
            pnlBottom.Controls.Add(txtTongTienPhaiTra);
            pnlBottom.Location = new System.Drawing.Point(10, 627);
            pnlBottom.Controls.SetChildIndex(txtTongTienPhaiTra, 0);
            pnlBottom.Controls.SetChildIndex(txtTongTien, 0);
            pnlBottom.Controls.SetChildIndex(txtTienHang, 0);
            pnlBottom.Controls.SetChildIndex(txtTienKhachDua, 0);
            pnlBottom.Controls.SetChildIndex(txtNoCu, 0);
            pnlBottom.Controls.SetChildIndex(txtTienCK, 0);
            pnlBottom.Controls.SetChildIndex(lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            tabFormInfo.Location = new System.Drawing.Point(2, 215);
            tabFormInfo.Size = new System.Drawing.Size(1233, 422);
            // 
            // tabPageInfo
            // 
            tabPageInfo.Controls.Add(grpBarcode);
            tabPageInfo.Size = new System.Drawing.Size(1225, 380);
            tabPageInfo.Controls.SetChildIndex(g, 0);
            tabPageInfo.Controls.SetChildIndex(grpBarcode, 0);
            // 
            // tabPageMore
            // 
            tabPageMore.Location = new System.Drawing.Point(4, 38);
            tabPageMore.Size = new System.Drawing.Size(1225, 380);
            tabPageMore.Controls.SetChildIndex(flpBottomRight, 0);
            tabPageMore.Controls.SetChildIndex(flpBottomLeft, 0);
            // 
            // g
            // 
            g.aaColNotNull = "MaHang";
            g.Location = new System.Drawing.Point(-1, 35);
            g.Rows.Count = 51;
            g.Rows.DefaultSize = 20;
            g.Size = new System.Drawing.Size(1223, 348);
            g.AfterEdit += new RowColEventHandler(g_AfterEdit);
            g.AfterAddRow += new RowColEventHandler(g_AfterAddRow);
            g.Click += new EventHandler(g_Click);
            // 
            // pnTop
            // 
            pnTop.Location = new System.Drawing.Point(32, 1);
            pnTop.Size = new System.Drawing.Size(1204, 48);
            // 
            // pnMore
            // 
            pnMore.Location = new System.Drawing.Point(251, 213);
            // 
            // flpBottomLeft
            // 
            flpBottomLeft.Size = new System.Drawing.Size(840, 340);
            // 
            // flpBottomRight
            // 
            flpBottomRight.Location = new System.Drawing.Point(850, 5);
            flpBottomRight.Size = new System.Drawing.Size(370, 340);
            // 
            // flpTopLeft
            // 
            flpTopLeft.Location = new System.Drawing.Point(5, 52);
            flpTopLeft.Size = new System.Drawing.Size(940, 160);
            // 
            // flpTopRight
            // 
            flpTopRight.Location = new System.Drawing.Point(950, 52);
            flpTopRight.Size = new System.Drawing.Size(285, 160);
            // 
            // lblLineHeader
            // 
            lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTongTienPhaiTra
            // 
            txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Red;
            txtTongTienPhaiTra.aaLabelWidth = 124;
            txtTongTienPhaiTra.aaTextAlign = HorizontalAlignment.Right;
            txtTongTienPhaiTra.AllowEdit = false;
            txtTongTienPhaiTra.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtTongTienPhaiTra.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            txtTongTienPhaiTra.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTongTienPhaiTra.ForeColor = System.Drawing.Color.Red;
            txtTongTienPhaiTra.Label = "Tổng thanh toán";
            txtTongTienPhaiTra.Location = new System.Drawing.Point(974, 5);
            txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
            txtTongTienPhaiTra.Size = new System.Drawing.Size(240, 26);
            txtTongTienPhaiTra.TabIndex = 6;
            txtTongTienPhaiTra.Tag = "S";
            // 
            // txtTongTien
            // 
            txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            txtTongTien.aaLabelWidth = 78;
            txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            txtTongTien.AllowEdit = false;
            txtTongTien.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTongTien.BackColor = System.Drawing.Color.Transparent;
            txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTongTien.Label = "Tổng tiền";
            txtTongTien.Location = new System.Drawing.Point(801, 5);
            txtTongTien.Name = "txtTongTien";
            txtTongTien.Size = new System.Drawing.Size(167, 26);
            txtTongTien.TabIndex = 8;
            txtTongTien.aaTextChanged += new aaTextChangedEventHandler(txtTongTien_aaTextChanged);
            // 
            // txtTienKhachDua
            // 
            txtTienKhachDua.aaForeColor = System.Drawing.Color.Black;
            txtTienKhachDua.aaLabelWidth = 70;
            txtTienKhachDua.aaTextAlign = HorizontalAlignment.Right;
            txtTienKhachDua.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtTienKhachDua.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTienKhachDua.BackColor = System.Drawing.Color.Transparent;
            txtTienKhachDua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTienKhachDua.Label = "Tiền trả";
            txtTienKhachDua.Location = new System.Drawing.Point(603, 5);
            txtTienKhachDua.Name = "txtTienKhachDua";
            txtTienKhachDua.Size = new System.Drawing.Size(192, 26);
            txtTienKhachDua.TabIndex = 10;
            // 
            // txtTienHang
            // 
            txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            txtTienHang.aaLabelWidth = 94;
            txtTienHang.aaTextAlign = HorizontalAlignment.Right;
            txtTienHang.AllowEdit = false;
            txtTienHang.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtTienHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTienHang.BackColor = System.Drawing.Color.Transparent;
            txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTienHang.Label = "Tiền dịch vụ";
            txtTienHang.Location = new System.Drawing.Point(391, 5);
            txtTienHang.Name = "txtTienHang";
            txtTienHang.Size = new System.Drawing.Size(206, 26);
            txtTienHang.TabIndex = 7;
            // 
            // txtNoCu
            // 
            txtNoCu.aaForeColor = System.Drawing.Color.Gray;
            txtNoCu.aaLabelWidth = 55;
            txtNoCu.aaTextAlign = HorizontalAlignment.Right;
            txtNoCu.AllowEdit = false;
            txtNoCu.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            txtNoCu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtNoCu.BackColor = System.Drawing.Color.Transparent;
            txtNoCu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtNoCu.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            txtNoCu.Label = "Nợ cũ";
            txtNoCu.Location = new System.Drawing.Point(6, 5);
            txtNoCu.Name = "txtNoCu";
            txtNoCu.Size = new System.Drawing.Size(190, 26);
            txtNoCu.TabIndex = 31;
            txtNoCu.Tag = "S";
            txtNoCu.aaTextChanged += new aaTextChangedEventHandler(txtNoCu_aaTextChanged);
            txtNoCu.adClick += new adClickEventHandler(txtNoCu_adClick);
            // 
            // txtTienCK
            // 
            txtTienCK.aaForeColor = System.Drawing.Color.Gray;
            txtTienCK.aaTextAlign = HorizontalAlignment.Right;
            txtTienCK.AllowEdit = false;
            txtTienCK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTienCK.BackColor = System.Drawing.Color.Transparent;
            txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtTienCK.Label = "Tổng tiền CK";
            txtTienCK.Location = new System.Drawing.Point(202, 5);
            txtTienCK.Name = "txtTienCK";
            txtTienCK.Size = new System.Drawing.Size(203, 26);
            txtTienCK.TabIndex = 33;
            // 
            // ctmMenuBottom
            // 
            ctmMenuBottom.Items.AddRange(new ToolStripItem[] {
                tlsTaoPTTienMat,
                tlsTaoPTNganHang});
            ctmMenuBottom.Name = "ctmMenuBottom";
            ctmMenuBottom.Size = new System.Drawing.Size(223, 48);
            // 
            // tlsTaoPTTienMat
            // 
            tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            tlsTaoPTTienMat.Size = new System.Drawing.Size(222, 22);
            tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            tlsTaoPTTienMat.Click += new EventHandler(tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            tlsTaoPTNganHang.Size = new System.Drawing.Size(222, 22);
            tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            tlsTaoPTNganHang.Click += new EventHandler(tlsTaoPTNganHang_Click);
            // 
            // cboBarcode
            // 
            cboBarcode.aaCodeWidth = 250;
            cboBarcode.aaLabel = "Quét Barcode / QR Code";
            cboBarcode.aaLabelWidth = 180;
            cboBarcode.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            cboBarcode.BackColor = System.Drawing.Color.White;
            cboBarcode.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cboBarcode.Label = "Quét Barcode / QR Code";
            cboBarcode.Location = new System.Drawing.Point(3, 10);
            cboBarcode.Margin = new Padding(5, 5, 7, 5);
            cboBarcode.Name = "cboBarcode";
            cboBarcode.Size = new System.Drawing.Size(444, 27);
            cboBarcode.TabIndex = 10002;
            // 
            // txtSoLuong
            // 
            txtSoLuong.aaForeColor = System.Drawing.Color.Black;
            txtSoLuong.aaLabelWidth = 30;
            txtSoLuong.aaTextAlign = HorizontalAlignment.Right;
            txtSoLuong.AllowEdit = false;
            txtSoLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            txtSoLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            txtSoLuong.ForeColor = System.Drawing.Color.FromArgb(243, 119, 53);
            txtSoLuong.Label = "SL";
            txtSoLuong.Location = new System.Drawing.Point(448, 11);
            txtSoLuong.Name = "txtSoLuong";
            txtSoLuong.Size = new System.Drawing.Size(64, 26);
            txtSoLuong.TabIndex = 33;
            // 
            // lblTonKho
            // 
            lblTonKho.AutoSize = true;
            lblTonKho.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            lblTonKho.ForeColor = System.Drawing.Color.FromArgb(255, 128, 0);
            lblTonKho.Location = new System.Drawing.Point(520, 16);
            lblTonKho.Name = "lblTonKho";
            lblTonKho.Size = new System.Drawing.Size(125, 15);
            lblTonKho.TabIndex = 10004;
            lblTonKho.Text = "Mã hàng : - Tồn kho : ";
            lblTonKho.Visible = false;
            // 
            // grpBarcode
            // 
            grpBarcode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            grpBarcode.Controls.Add(lblTonKho);
            grpBarcode.Controls.Add(cboBarcode);
            grpBarcode.Controls.Add(txtSoLuong);
            grpBarcode.Location = new System.Drawing.Point(0, -5);
            grpBarcode.Name = "grpBarcode";
            grpBarcode.Size = new System.Drawing.Size(1224, 40);
            grpBarcode.TabIndex = 10003;
            grpBarcode.TabStop = false;
            // 
            // S04F_HoaDonDichVu
            // 
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(1240, 672);
            Name = "S04F_HoaDonDichVu";
            Text = "HÓA ĐƠN DỊCH VỤ";
            Load += new EventHandler(S04F_HoaDonDichVu_Load);
            Controls.SetChildIndex(pnTop, 0);
            Controls.SetChildIndex(pnMore, 0);
            Controls.SetChildIndex(lblLineHeader, 0);
            Controls.SetChildIndex(flpTopRight, 0);
            Controls.SetChildIndex(flpTopLeft, 0);
            Controls.SetChildIndex(pnlBottom, 0);
            Controls.SetChildIndex(tabFormInfo, 0);
            pnlBottom.ResumeLayout(false);
            tabFormInfo.ResumeLayout(false);
            tabPageInfo.ResumeLayout(false);
            tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            ctmMenuBottom.ResumeLayout(false);
            grpBarcode.ResumeLayout(false);
            grpBarcode.PerformLayout();
            ResumeLayout(false);
        }
    }
}

/*
 * Runs a service invoice form: header fields are attributed properties laid out in four panels,
 * and the invoice lines live in g, whose column subtotals feed the footer totals through
 * TinhTongTien. The class overrides mode hooks of the base document form (new, edit, read-only,
 * item loaded, PreEdit/AfterEdit) and its save hooks. GetDataForSave fills the info and item
 * tables that Save writes to S04T_HOADONBAN_INFO and S04T_HOADONBAN_ITEM. TienDaTra is loaded in
 * AfterEdit from receipts already made against the invoice, and it is shared state: it locks the
 * debtor and date controls, blocks some saves, and stops the buyer lookup from replacing the
 * debtor. The receipt button's context menu opens cash or bank receipt forms, and its visibility
 * follows the GhiSo flag of the selected document status.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo.Core.DataFuncs;
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo.Pos_BanHang;
using C1.Win.C1FlexGrid;
using EvteRo.Pos_Common;
using EvteRo.Pos_ThuChi;
using EvteRo.Pos_Kho;
using EvteRo.DataSync;
using EvteRo.Lookup.Handlers;
using static TalriRo.CoreCols;
using FormExtensions = PrineVo.FormExtensions;

namespace EvteRo.BanHang
{
    /// <summary>
    /// The MenuForm key is the same string as the class name and as the Name set in
    /// InitializeComponent.
    /// </summary>
    [MenuForm("S04F_HoaDonDichVu")]
    public class S04F_HoaDonDichVu : SydaraFormChungTu
    {
        /// <summary>
        /// Số tiền đã thu chi (tức đã tạo phiếu thu chi từ hoá đơn) >= 0
        /// </summary>
        double TienDaTra = 0;

        #region Component property handlers

        /// <summary>
        /// Buyer selector: in Setupform its change event is wired to cboMaKH_aaItemChanged, which
        /// refills the address, phone, price list and payment fields and may also set the debtor
        /// below.
        /// </summary>
        [FieldTLeft("MaKH2", typeof(LookupKhachHang), Width = FieldWidth.Large, Label = "Người mua")]
        public SydaraComboBox cboMaKH2 { get; set; }

        /// <summary>
        /// Debtor selector: this value, not the buyer, is passed to the credit-limit check, the
        /// old-debt lookup, the purchase-history button, the GiaBan price-history lookup and the
        /// receipt forms.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Width = FieldWidth.Large, Label = "Người nợ")]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("TenKH", Width = FieldWidth.Large, Label = "Tên KH")]
        public TextEditor txtTenKH { get; set; }

        [FieldTLeft("DiaChi", Width = FieldWidth.Large, Label = "Địa chỉ")]
        public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("DienThoai", Width = FieldWidth.Normal, Label = "Điện thoại")]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Width = FieldWidth.Normal, Label = "Bảng giá")]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// Both employee selectors are given their item source by LookupNhanVien.ComboMaster_MaNV
        /// in Setupform.
        /// </summary>
        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Width = FieldWidth.Normal, Label = "NV dịch")]
        public SydaraComboBox cboNVGiaoHang { get; set; }

        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Width = FieldWidth.Normal, Label = "NV KD")]
        public SydaraComboBox cboMaNVKD { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.Normal, Label = "Kho hàng")]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("GhiChu", Width = FieldWidth.Large, Label = "Diễn giải")]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Width = FieldWidth.Large, Label = "Mã phiếu")]
        public TextEditor txtID2 { get; set; }

        /// <summary>
        /// dtpNgayLap and dtpGioLap are both bound to NgayLap; the Validated handlers keep the date
        /// from dtpNgayLap and the time of day from dtpGioLap.
        /// </summary>
        [FieldTRight("NgayLap", Width = FieldWidth.Large, Label = "Ngày lập")]
        public DateEditor dtpNgayLap { get; set; }

        [FieldTRight("NgayLap", Width = FieldWidth.Large, Label = "Giờ lập")]
        public DateEditor dtpGioLap { get; set; }

        /// <summary>
        /// Exactly one of txtCK and txtTienCKMaster is editable, chosen by
        /// PosThietLap.ApTheoTyLeCKMaster in DoSetEnableControl.
        /// </summary>
        [FieldTRight("CK", Width = FieldWidth.Normal, Label = "% CK")]
        public SydaraNumber txtCK { get; set; }

        /// <summary>
        /// The empty label is paired with aaLabelWidth = 0 in Setupform, so this amount sits next
        /// to the percent box without its own caption.
        /// </summary>
        [FieldTRight("TienCKMaster", Width = FieldWidth.Normal, Label = "")]
        public SydaraNumber txtTienCKMaster { get; set; }

        [FieldTRight("ThueSuat", Width = FieldWidth.Normal, Label = "Thuế suất")]
        public SydaraComboBox cboThueSuat { get; set; }

        /// <summary>
        /// Filled by CalculateTienVAT when the tax rate changes and overwritten by TinhTongTien
        /// with the subtotal of the TienVAT column.
        /// </summary>
        [FieldTRight("TienThue", Width = FieldWidth.Normal, Label = "", Editable = false)]
        public SydaraNumber txtTienThue { get; set; }

        /// <summary>
        /// The selected row's GhiSo flag decides posting mode in AfterSave, the receipt button's
        /// visibility, and whether an invoice with received money may be saved.
        /// </summary>
        [FieldTRight("TrangThaiCT", Width = FieldWidth.Large, Label = "Trạng thái")]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBLeft("SoHoaDon", Width = FieldWidth.Large, Label = "Số H.Đơn")]
        public TextEditor txtSoHoaDon { get; set; }

        [FieldBLeft("SoSeri", Width = FieldWidth.Large, Label = "Số seri")]
        public TextEditor txtSoSeri { get; set; }

        [FieldBLeft("NgayHoaDon", Width = FieldWidth.Large, Label = "Ngày HĐ")]
        public DateEditor dtpNgayHoaDon { get; set; }

        [FieldBLeft("Field1", Width = FieldWidth.Large, Label = "Field1")]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Width = FieldWidth.Large, Label = "Field2")]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Width = FieldWidth.Large, Label = "Field3")]
        public TextEditor txtField3 { get; set; }

        [FieldBLeft("Field4", Width = FieldWidth.Large, Label = "Field4")]
        public TextEditor txtField4 { get; set; }

        [FieldBLeft("Field5", Width = FieldWidth.Large, Label = "Field5")]
        public TextEditor txtField5 { get; set; }

        [FieldBLeft("MaHopDong", Width = FieldWidth.Large, Label = "Tên đơn hàng")]
        public TextEditor txtMaHopDong { get; set; }

        [FieldBRight("NgayTT", Width = FieldWidth.Large, Label = "Ngày thanh toán")]
        public DateEditor dtpNgayTT { get; set; }

        /// <summary>
        /// Read-only reference fields filled from the search context in frmDDH_SelectItem; their
        /// enabled state follows PosThietLap.IsQLDonHang.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Width = FieldWidth.Large, Label = "Mã đơn hàng")]
        public TextEditor txtID1Ref { get; set; }

        [FieldBRightReadOnly("ID2Ref", Width = FieldWidth.Large, Label = "Số đơn hàng")]
        public TextEditor txtID2Ref { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Width = FieldWidth.Large, Label = "Tỷ giá")]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("MaKHTT", typeof(LookupKHTT), Width = FieldWidth.Large, Label = "Đ.Khoản TT")]
        public SydaraComboBox cboMaKHTT { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Width = FieldWidth.Large, Label = "NV lập phiếu")]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnly("LoaiCT", Width = FieldWidth.Large, Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRightReadOnly("MaCNBP", Width = FieldWidth.Large, Label = "CNBP")]
        public TextEditor txtMaCNBP { get; set; }

        /// <summary>
        /// DoSetEnableControl disables this check box in every mode, so it cannot be changed from
        /// the form.
        /// </summary>
        [FieldBRight("KhoaSo", Width = FieldWidth.Large, Label = "Khóa sổ chứng từ")]
        public AdaCheckBox chkKhoaSo { get; set; }

        /// <summary>
        /// These four categories match the FieldTLeft, FieldTRight, FieldBLeft and FieldBRight
        /// attributes used on the properties above.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.InfoLeft,
                FieldCategory.InfoRight,
                FieldCategory.BottomLeft,
                FieldCategory.BottomRight
            };
        }

        #endregion

        /// <summary>
        /// Opens with an empty ID1 and copy set to false.
        /// </summary>
        public S04F_HoaDonDichVu() : this("", false)
        {
        }

        /// <summary>
        /// ID1 and copy are passed unchanged to HoaDonDichVuEntity; the designer controls are
        /// created first.
        /// </summary>
        public S04F_HoaDonDichVu(string ID1, bool copy)
        {
            InitializeComponent();
            entity = new HoaDonDichVuEntity(ID1, copy);
        }

        protected override void Setupform()
        {
            // Gives both employee combos their employee source before any value is assigned to
            // them.
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboNVGiaoHang);
            cboTrangThaiCT.UseStatus = true;
            cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiCT);

            // The buyer combo, not the debtor combo, drives cboMaKH_aaItemChanged; changing
            // cboMaKH directly refills none of the customer fields.
            cboMaKH2.aaItemChanged += cboMaKH_aaItemChanged;
            dtpNgayLap.Validated += dtpNgayLap_Validated;
            dtpGioLap.Validated += dtpGioLap_Validated;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
            txtCK.Validated += txtCK_Validated;
            txtTienCKMaster.Validated += TxtTienCKMaster_Validated;
            cboTrangThaiCT.aaItemChanged += cboTrangThaiCT_aaItemChanged;

            // Changing the payment account recomputes the due date from its SoNgayTT; changing the
            // warehouse may reassign line warehouses through PosKhos.ProcessChangeKho.
            cboMaKHTT.aaItemChanged += cboMaKHTT_aaItemChanged;
            cboMaKho.aaItemChanged += cboMaKho_aaItemChanged;
            txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;

            //Hide label
            txtTienCKMaster.aaLabelWidth = 0;
            // Label widths set to 0 so these amounts sit beside the percent and tax-rate controls.
            txtTienThue.aaLabelWidth = 0;

            //C1 grid binding
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null,
                sfBarcode_aaItemSelected);

            // Grid lookups for warehouse and unit, followed by price-history and discount-history
            // lookups for the GiaBan and CK columns.
            LookupKho.ComboGrid_MaKho(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            // The price-history lookup is filtered by @MaKH taken from cboMaKH, so past prices
            // follow the debtor rather than the buyer.
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", 
                cbo => cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH));

            g.RegisterComboEditor("CK", "LookupLichSuCk");

            // Only has an effect in view mode; see visibletaothu.
            visibletaothu();


        }

        /// <summary>
        /// Extends the base toolbar with the receipt menu button and the purchase-history button.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();
            // The setup callback attaches ctmMenuBottom to the button, and btnMenuBottom_Click
            // shows the same menu on a left click.
            list.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click,
                (btn) =>
                {
                    btn.ContextMenuStrip = this.ctmMenuBottom;
                }));
            list.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử mua hàng", this.btnTransaction_Click));
            return list;
        }

        private void btnTransaction_Click(object sender, EventArgs e)
        {
            // Shows recent sales for the debtor in cboMaKH.
            PosBanHangs.Top10GiaoDichBan(this, cboMaKH.SelectedValue);
        }

        /// <summary>
        /// Resets the header for a new invoice: debtor and tax rate cleared, invoice date now,
        /// branch and creator taken from the current user, focus on the buyer.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboThueSuat.SelectedValue = string.Empty;
            dtpNgayHoaDon.Value = DateTime.Now;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            cboMaKH2.Focus();

            Utils.Run(() => 
                SysList.Populate(this)
            );

            // New invoices start with zero old debt and no contract name in the info row.
            CoreCols.SetValue(Cols.NoCu, entity.drInfo, 0);
            CoreCols.SetValue(Cols.MaHopDong, entity.drInfo, DBNull.Value);
            // The receipt menu stays hidden until AfterSave decides whether the saved invoice is
            // posted.
            QuickButtonVisible("btnMenuBottom", false);
        }

        protected override void ReadOnlyMode()
        {
            // Shared with EditMode: loads the time picker from the saved NgayLap.
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();

            // Only in Cancel mode, the stored footer is compared with the grid and repaired if
            // they differ.
            if (Mode == Status_Form.Cancel)
            {
                // Làm sao biết bị can thiệp thông qua prop/event? ->
                // tạm thời cách làm là so sánh nếu khác với grid thì 
                // công nhận bị can thiệp vl

                var itemTienHang = g.GetSubTotal("TienHang");

                // Example: the stored TienHang is 1,000,000 but the TienHang column sums to
                // 1,200,000; TinhTongTien puts 1,200,000 in the footer, and those footer values
                // are written back to the database and the info row.
                if (txtTienHang.NumValue != itemTienHang)
                {
                    // Recomputes every footer total from g before those totals are written.
                    TinhTongTien();

                    // Tự sửa nếu dữ liệu không đồng bộ
                    if (!string.IsNullOrEmpty(entity.ID1))
                    {
                        // FormattableString.Invariant formats the doubles with a dot decimal
                        // separator whatever the UI culture is; single quotes in ID1 are doubled
                        // inside the quoted literal.
                        string sql = FormattableString.Invariant($@"
                            UPDATE S04T_HOADONBAN_INFO
                            SET TienHang = {txtTienHang.NumValue},
                                TongTien = {txtTongTien.NumValue},
                                TienThue = {txtTienThue.NumValue},
                                TienCK = {txtTienCK.NumValue},
                                TienCKMaster = {txtTienCKMaster.NumValue}
                            WHERE ID1 = '{entity.ID1.Replace("'", "''")}'");

                        // Runs through Db directly, not through the DbExecutor that Save receives.
                        Db.ExecNonQuery(sql);
                    }

                    // Mirrors the written values into drInfo so the in-memory row and the database
                    // agree again.
                    CoreCols.SetValue("TienHang", entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue("TongTien", entity.drInfo, txtTongTien.NumValue);
                    CoreCols.SetValue("TienThue", entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue("TienCK", entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue("TienCKMaster", entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    // Totals are recomputed even when TienHang matches, so the other footer fields
                    // also follow g.
                    TinhTongTien();
                }
            }
        }

        /// <summary>
        /// Chuyển sang trạng thái là người dùng có thể chỉnh sửa các loại control hay grid vl
        /// </summary>
        protected override void EditMode()
        {
            // Like ReadOnlyMode it reloads the time picker, keeps the document number read-only,
            // then starts editing in g.
            SetDataControl();
            txtID2.AllowEdit = false;
            g.StartEdittingGrid(1, 1);
        }

        /// <summary>
        /// Each check that fails returns false; the base BeforeSave is reached only when all of
        /// them pass.
        /// </summary>
        protected override bool BeforeSave()
        {
            // The credit check uses txtTongTienPhaiTra, which is old debt plus total, and stops
            // the save when it returns true.
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
            {
                return false;
            }

            // An empty string means no error; any text is shown once as a single warning.
            string _errchk = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(_errchk))
            {
                Msg.Warning(_errchk);
                return false;
            }

            // The period-lock check runs here only for new invoices; existing ones are checked
            // before editing, in PreEdit.
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }


            // The checks below use TienDaTra, which only AfterEdit sets, so they only matter for
            // invoices that already have receipts.
            if (!IsNewForm)
            {
                // Example: 500,000 already received and the total edited down to 400,000 blocks
                // the save; with nothing received the check is skipped.
                if (TienDaTra > 0 
                    && TienDaTra > txtTongTien.NumValue) 
                {
                    Msg.Warning("Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");
                    return false;
                }

                // Once money has been received, the invoice may not be moved to a status whose
                // GhiSo flag is false.
                if (PosThietLap.AR_QuanLyTinhTrang_HDS
                    && TienDaTra > 0
                    && !cboTrangThaiCT.IsEmpty
                    && cboTrangThaiCT.SelectedRow != null
                    && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                {
                    Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + CoreCols.GetString("Name", cboTrangThaiCT.SelectedRow));
                    return false;
                }
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Writes the info row and item rows with the executor passed in by the base class.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            // Khi thêm mới, nếu tồn tại thông qua nào khác chèn mã này trc thì auto tăng
            // Nếu sửa, nếu tồn tại thì override
            if (entity.IsNewMode && db.IsExists("S04T_HOADONBAN_INFO", "ID1", entity.ID1))
            {
                var oldID = entity.ID1;
                entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", oldID, entity.ID1);
            }

            // Must run after any ID reload, because it copies entity.ID1 into the info row and
            // every item row.
            GetDataForSave();
            db.ExecUpdate("S04T_HOADONBAN_INFO", "ID1", dtInfo);
            db.ExecUpdate("S04T_HOADONBAN_ITEM", "ID", dtItem);          
        }

        protected override void AfterSave()
        {
            // Posting is the default; only an enabled status feature with a chosen status whose
            // GhiSo is false turns it off.
            bool daCapSo = true;

            if (PosThietLap.AR_QuanLyTinhTrang_HDS
                && !cboTrangThaiCT.IsEmpty
                && cboTrangThaiCT.SelectedRow != null
                && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
            {
                daCapSo = false;
            }

            if (daCapSo)
            {
                entity.GhiSo(VCTypes.HoaDonSi, VCTypes.HoaDonSi);
            }
            else
            {
                // The same GhiSo call as the posted case, with an extra argument of 1 for a
                // non-posting status.
                entity.GhiSo(VCTypes.HoaDonSi, VCTypes.HoaDonSi, 1);
            }


            // Receipts can be created only after a posted save.
            QuickButtonVisible("btnMenuBottom", daCapSo);
        }

        /// <summary>
        /// Prepares dtInfo and dtItem right before they are written in Save.
        /// </summary>
        private void GetDataForSave()
        {
            if (PosThietLap.CongNoHDS)
            {
                // Old debt is recomputed at save time so it matches the current date and debtor.
                LoadNoCu();
            }

            dtInfo.Rows[0]["ID1"] = entity.ID1;
            dtInfo.Rows[0]["ID2"] = entity.ID2;
            dtInfo.Rows[0]["isExport"] = false;
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 0;

            // The creation timestamps and the HDDV document type are set only when the record is
            // first created.
            if (base.Entity.IsNewMode)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
                dtInfo.Rows[0]["LoaiCT"] = "HDDV";
            }

            // An empty currency falls back to the system's original currency.
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            // TyGia holds the selected currency's display name when multi-currency is on;
            // otherwise it is the string "1".
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            string maKho = cboMaKho.SelectedValue;
            double tienHang = 0, tienThanhToan = 0;

            foreach (DataRow dr in dtItem.Rows)
            {
                // Only rows that pass DataUtil.CanAccess are stamped and added to the totals.
                if (DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = base.Entity.ID1;
                    dr["Huy"] = 0;
                    // Lines without their own warehouse take the header warehouse; lines that
                    // already have one keep it.
                    if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                    {
                        dr["MaKho"] = maKho;
                    }

                    // TenHang2 is always overwritten with the current TenHang.
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));

                    tienHang += CoreCols.GetDouble(Cols.TienHang, dr);
                    tienThanhToan += CoreCols.GetDouble(Cols.ThanhTien, dr);
                }

            }

            // A fallback only: example, the footer shows 0 while the lines sum to 750,000, so
            // 750,000 is written; a nonzero footer value is left alone.
            if (this.txtTienHang.NumValue == 0 
                && tienHang > 0)
            {
                this.txtTienHang.NumValue = tienHang;
            }
            if (this.txtTongTien.NumValue == 0
                && tienThanhToan > 0)
            {
                this.txtTongTien.NumValue = tienThanhToan;
            }

            // Applies provisional cost to GiaVon using the NgayLap stored in the info row.
            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
            {
                PosUIHelper.BindGiaVonTamTinh(
                        g,
                        CoreCols.GetDateTime("NgayLap", dtInfo.Rows[0]),
                        "GiaVon");
            }
        }

        /// <summary>
        /// Looks up the debtor's old debt as of the entry time, shows it in txtNoCu and stores it
        /// in the NoCu column.
        /// </summary>
        public void LoadNoCu()
        {
            // With debt tracking off, the footer, which DoSetEnableControl hides in that case, and
            // the info row are left unchanged.
            if (!PosThietLap.CongNoHDS)
            {
                return;
            }

            string ngayLap = "";
            // When not in new mode the formatting is wrapped in a try with an empty catch, so a
            // failure leaves ngayLap as an empty string; in new mode it is not wrapped.
            if (!base.Entity.IsNewMode)
            {
                try
                {
                    ngayLap = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch
                {
                }
            }
            else
            {
                ngayLap = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
            }
            var maKH = cboMaKH.SelectedValue;
            // The current invoice's ID1 is passed along with the date and debtor.
            var noCu = PosCongNo.GetNoCuHDS(ngayLap, maKH, entity.ID1);
            // txtNoCu_aaTextChanged is attached to this control, and it recomputes
            // txtTongTienPhaiTra from the old debt and the total.
            txtNoCu.NumValue = noCu;
            dtInfo.Rows[0]["NoCu"] = noCu;
        }

        /// <summary>
        /// Builds one multi-line message; an empty result means all checks passed.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var err = "";

            // A status is required only when status management is enabled, and it must resolve to
            // a real lookup row, not just a value.
            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue)
                    || cboTrangThaiCT.SelectedRow == null)
                {
                    err += "Bạn phải chọn trạng thái chứng từ.\r\n"; 
                }                    
            }

            // Shared sale checks on document number, debtor, warehouse, item table, date and price
            // list, run with the HoaDonSi document type.
            err += PosBanHangs.CheckBeforeSave(
                txtID2, cboMaKH, cboMaKho, entity.dtItem, dtpNgayLap, cboMaBG,
                VCTypes.HoaDonSi);                

            return err;
        }

        /// <summary>
        /// Chỉ cho phép chỉnh sửa khi chưa tạo phiếu thu hay thanh toán...
        /// </summary>
        /// <returns></returns>
        protected override bool PreEdit()
        {
            // A locked period blocks editing before the receipt lookup runs.
            if (entity.CheckKhoaSo())
            {
                return false;
            }

            // Any receipt number returned for this invoice blocks editing entirely and is shown in
            // the warning.
            string pt = PosBanHangs.GetPTOfHDBS(base.Entity.ID1);
            if (!string.IsNullOrEmpty(pt)) 
            {
                Msg.Warning("Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: " + pt
                    + ",  không được phép chỉnh sửa ");
                return false;
            }

            return true;
        }

        protected override void AfterEdit()
        {
            // TienDaTra is loaded only here, so in new mode it keeps its initial 0.
            TienDaTra = PosBanHangs.GetTienDaTraHDS(base.Entity.ID1);
            // Once money has been received, the debtor, date, time and deposit fields are locked
            // so they cannot drift from the receipts.
            if (TienDaTra > 0)
            {
                //cong no
                cboMaKH.Enabled = false;
                dtpNgayLap.AllowEdit = false;
                dtpGioLap.Enabled = false;
                txtTienKhachDua.AllowEdit = false;
            }
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Deletion is refused for a locked period; otherwise DoClose is passed to DeleteHDSi
            // as its close callback.
            if (entity.CheckKhoaSo())
            {
                return;
            }
            PosBanHangs.DeleteHDSi(base.Entity.ID1, base.Entity.ID2, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // Prints the dtInfo and dtItem tables built by PrintBC.
            PrintBC();
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Exports the same enriched header table used for printing, under the HoaDonBanSi key.
            DataTable _dtExport = PopulateDtInfo();
            ShowExport(_dtExport, "HoaDonBanSi");
        }

        // ==========================================================================

        private void SetDataControl()
        {
            Utils.Run(() =>
            {
                var listTruyen = DanhMucs.GetListDCGiaoHang(Fields.ToText(entity.drInfo["MaKH"], ""));
            });

            // Splits the saved NgayLap into the time picker so the time of day is shown
            // separately.
            dtpGioLap.Value = Fields.ToDateTime(entity.drInfo["NgayLap"]);
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // Control properties must be set on the UI thread, so a call from another thread is
            // marshalled through Invoke.
            if (this.InvokeRequired)
            {
                this.Invoke(
                    new MethodInvoker(()
                        => DoSetEnableControl(IsEnable)
                    ));
            }
            else
            {
                DoSetEnableControl(IsEnable);
            }
        }

        /// <summary>
        /// Applies a fixed set of states: computed footer amounts are read-only and the other
        /// fields follow the PosThietLap settings.
        /// </summary>
        private void DoSetEnableControl(bool IsEnable)
        {
            // Each control is checked for null before it is touched.
            if (cboMaNVLap != null)
            {
                cboMaNVLap.Enabled = false;
            }

            if (grpBarcode != null)
            {
                grpBarcode.Enabled = false;
            }

            if (txtTongTien != null)
            {
                // Footer totals come from TinhTongTien and must not be typed over, so they stay
                // read-only.
                txtTongTien.AllowEdit = false;
            }

            if (txtTienThue != null)
            {
                txtTienThue.AllowEdit = false;
            }

            if (txtNoCu != null)
            {
                txtNoCu.AllowEdit = false;
            }

            if (txtTongTienPhaiTra != null)
            {
                txtTongTienPhaiTra.AllowEdit = false;
            }

            if (txtTienHang != null)
            {
                txtTienHang.AllowEdit = false;
            }

            // 1/7/2013 - Do not allow to change CK to text box, and tienck will be calculated by CK textbox
            if (txtTienCK != null)
            {
                txtTienCK.AllowEdit = false;
            }

            if (chkKhoaSo != null)
            {
                chkKhoaSo.Enabled = false;
            }
                        
            // Order-reference fields are usable only with order management on; the currency
            // selector only with multi-currency on.
            PosUIHelper.EnableControlNVu(
                PosThietLap.IsQLDonHang,
                txtID1Ref, txtID2Ref, txtMaHopDong);

            PosUIHelper.EnableControlNVu(
                PosThietLap.QLDaTienTe,
                cboMaTien);


            if (txtTienKhachDua != null)
            {
               // The deposit box is hidden by HDSiHideTienCoc and the old-debt box is shown only
               // with debt tracking on.
               txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
            }
            if (txtNoCu != null)
            { 
                txtNoCu.Visible = PosThietLap.CongNoHDS;
            }

            // With the percentage mode on, the percent is editable and the amount is derived;
            // otherwise the reverse.
            if (txtTienCKMaster != null)
            {
                txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            }
            if (txtCK != null)
            {
                txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            }           
            
            // The receipt button's visibility is re-evaluated each time the control states are
            // set.
            visibletaothu();

        }

       

        private void visibletaothu()
        {
            // Only in view mode; in other modes the button keeps whatever state NewMode, AfterSave
            // or the status handler gave it.
            if (this.Entity.IsViewMode)
            {
                bool daCapSo = true;

                // Unlike AfterSave and the status handler, an empty status here also hides the
                // button when status management is on.
                if (PosThietLap.AR_QuanLyTinhTrang_HDS
                    && (cboTrangThaiCT.IsEmpty || !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false)))
                {
                    daCapSo = false;
                }

                QuickButtonVisible("btnMenuBottom", daCapSo);
            }
        }

        #region Other Func
        protected override void FormatGrid()
        {            
            // Sets up the total row and then applies the column layout saved under the key
            // "S04F_HoaDonDichVu.g".
            PosBanHangs.FormatSumTotal(g);

            g.SetFormatGrid(nameof(S04F_HoaDonDichVu) + ".g", 0);
        }        

        // ======================In============================================
        private void PrintBC()
        {
            // Builds a DataSet with dtInfo (header plus computed amounts) and dtItem (lines), and
            // opens the report named after the form.
            DataSet ds = new DataSet();
            // DataTable.Copy is used so that FillHangHoaExtra adds item details to the copy, not
            // to the entity's live table.
            DataTable dt = base.Entity.dtItem.Copy();
            dt.TableName = "dtItem";

            DanhMucs.FillHangHoaExtra(dt);            

            DataTable dtInfoPrint = PopulateDtInfo();

            ds.Tables.Add(dtInfoPrint);
            ds.Tables.Add(dt);

            base.ShowReport(this, ds, base.Name);
        }

        private DataTable PopulateDtInfo()
        {
            var tenNVLap = cboMaNVLap.aaValueName;
            // When the creator combo has no display name, the name is looked up from the MaNVLap
            // stored in the info row.
            if (StringUtils.IsNullOrEmpty(cboMaNVLap.aaValueName))
            {
                tenNVLap = DataUtil.getDataColFrmOneField(
                    "s00t_khachhang",
                "MaKH",
                CoreCols.GetString("MaNVLap", entity.drInfo),
                "TenKH_V");
            }

            // Example: TongTien 1,000,000, TienCK 100,000, deposit 200,000, old debt 300,000 gives
            // TongTienPhaiTra2 800,000, TienPhaiThu 700,000 and TongTienCoNoCu 1,100,000.
            var tongTienPhaiTra2 = this.txtTongTien.NumValue - this.txtTienKhachDua.NumValue;   
            var tienPhaiThu = this.txtTongTien.NumValue - this.txtTienCK.NumValue - this.txtTienKhachDua.NumValue;

            var tongTienCoNoCu = this.txtTongTien.NumValue + this.txtNoCu.NumValue - this.txtTienKhachDua.NumValue;

            // The builder starts from the entity's info table and then adds the computed columns,
            // each amount paired with its text version from TranslateToText.
            var builder = ExportTableBuilder.WithInfo(base.Entity.dtInfo);
            builder.WithNgayThangNam();

            var table = builder
                .WithTienBangChu(0, "TongTien")
                .WithSetValue("NgayHT", CoreCols.GetDateTime("NgayHT", entity.drInfo))
                .WithSetValue("NoCu", txtNoCu.NumValue)
                .WithAddColumn("TienCKInfo", typeof(double), base.Entity.drInfo["TienCKMaster"])
                .WithAddColumn("TenNVLap", tenNVLap)
                .WithAddColumn("TenNVGH", cboNVGiaoHang.aaValueName)
                .WithAddColumn("TenNVKD", cboMaNVKD.aaValueName)
                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), this.txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))
                .WithAddColumn("TienPhaiThu", typeof(double), tienPhaiThu)
                .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(tienPhaiThu))
                .WithAddColumn("TongTienPhaiTra2", typeof(double), tongTienPhaiTra2)
                .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(tongTienPhaiTra2))
                .WithAddColumn("TongTienCoNoCu", typeof(double), tongTienCoNoCu)
                .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(tongTienCoNoCu))
                .Build() ;
            // The name is set so that PrintBC's DataSet holds both a dtInfo and a dtItem table.
            table.TableName = "dtInfo";

            return table;
        }

        #endregion

        // ===================================== Event Handlers=====================================

        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            // Gives every new row known defaults: flags false, zero money fields, quantity 1 only
            // if none was entered, and header ID1 and warehouse.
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

                // Lines are tied to the current invoice ID and, by default, to the header
                // warehouse and its name.
                g[e.Row, "ID1"] = base.Entity.ID1;
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = cboMaKho.SelectedName;

                // Applies the header tax rate, parsed from the selected name of cboThueSuat (0 if
                // it does not parse), and the header discount percent to the new row.
                PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.SelectedName, 0d), txtCK.NumValue);
            }
            catch (Exception ex)
            {
                // Any exception is logged and not rethrown, so the row is still added.
                this.LogError(ex);
            }
        }

        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                // The finally block turns redraw back on and recomputes totals after every cell
                // edit, even when an exception is thrown.
                g.Redraw = false;
                var cname = g.Cols[e.Col].Name;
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

        // ========================== Barcode =============================

        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            // Lúc này, cột MaHang sẽ được chọn trong combo grid và có thể là mã khác
            string code = CoreCols.GetString("Code", dr);

            List<HangHoaMaBoItem> _ggg = SyncMaBo.FindByMa(code);

            // Puts the scanned or chosen code into the active editor before binding the row's
            // price and warehouse.
            g.EditorText = code;

            // Fills the edited row from the chosen item, with GiaBan as the price column.
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaBan");

            // The line's warehouse is set from the item code, with cboMaKho also passed in.
            LookupKho.SetMaKho(g, code, cboMaKho);

            // Sau khi chọn, để edit SoLuong sẽ tốt hơn
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
        }

        // picksomething
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            // Redraw is paused while the grid is rebuilt and restored before TinhTongTien at the
            // end.
            g.Redraw = false;

            // Existing lines are cleared, so selecting an order replaces the invoice lines instead
            // of appending to them.
            base.Entity.ClearRows();


            var headerName = "";
            List<DataRow> _listinfo = ctx.rowsInfo;

            // Only the first info row supplies header values; an empty list leaves the header
            // untouched but still copies the items.
            if (_listinfo.Count > 0)
            {
                DataRow _dInfo = _listinfo[0];

                txtID1Ref.Text = ctx.ID1;
                txtID2Ref.Text = ctx.ID2;

                cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, _dInfo);
                cboMaKho.SelectedValue = CoreCols.GetString(Cols.MaKho, _dInfo);
                txtCK.NumValue = CoreCols.GetDouble(Cols.CK, _dInfo);
                // The customer name comes from the debtor combo's display value after the debtor
                // has been set.
                txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);


                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, _dInfo);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, _dInfo);

                cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, _dInfo);

                cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, _dInfo);

                txtTienKhachDua.NumValue = CoreCols.GetDouble(Cols.TienCoc, _dInfo);

                //Diễn giải
                txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, _dInfo);

                // Tên đơn hàng
                headerName = CoreCols.GetString("TenHD", _dInfo);
                txtMaHopDong.Text = headerName;
            }

            // Only the column names of the source item table are copied into each new row.
            List<string> headers = DataUtil.GetColumns(ctx.dtItem);

            foreach (DataRow itemn in ctx.rowsItem)
            {
                DataRow newRow = entity.dtItem.NewRow();

                DataUtil.CopyRow(itemn, newRow, headers);

                // Quantity comes from SoLuongCG and the unit from DVT, not from same-named
                // columns.
                newRow["SoLuong"] = CoreCols.GetDouble("SoLuongCG", itemn);
                newRow["MaDVT"] = CoreCols.GetString("DVT", itemn);

                // Every copied line takes the header warehouse, whatever warehouse the source line
                // had.
                newRow["MaKho"] = cboMaKho.SelectedValue;
                newRow["TenKho"] = cboMaKho.SelectedName;

                newRow["Field4"] = CoreCols.GetString("TenHD", itemn);

                double gia = CoreCols.GetDouble("GiaBan", itemn);
                newRow["GiaBan"] = gia;
                // GiaTruoc records the source order's price next to the working GiaBan.
                newRow["GiaTruoc"] = gia;

                newRow["GiaVon"] = 0;
                newRow["KhuyenMai"] = 0;

                // The row is added to the table before STTien is set and the computed columns are
                // evaluated.
                entity.dtItem.Rows.Add(newRow);

                newRow["STTien"] = 0;

                // ThanhTien is evaluated last, after the amount, both discount columns and VAT,
                // and TinhTongTien later sums these columns.
                g.Eval(newRow, Cols.TienHang);

                g.Eval(newRow, Cols.TienCK2);
                g.Eval(newRow, Cols.TienCK);
                g.Eval(newRow, Cols.TienVAT);
                g.Eval(newRow, Cols.ThanhTien);


                // One reference entry is added per copied line; each entry's GhiChu holds all
                // IDItemReft values of the source table joined by commas.
                Entity.IDRefs.Add(new FormExtensions.IDRefItem()
                {
                    FromID1 = CoreCols.GetString(Cols.ID1Ref, newRow),
                    FromID2 = CoreCols.GetString(Cols.ID2Ref, newRow),
                    FromLoai = VCTypes.DonHangBan,
                    GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
                });
            }

            FormatGrid();
            g.Redraw = true;
            TinhTongTien();
        }

        private void txtNoCu_aaTextChanged(object sender, EventArgs e)
        {
            // Example: old debt 300,000 and total 1,000,000 give a payable total of 1,300,000.
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        /// <summary>
        /// Cập nhật tổng tiền khi tổng tiền thay đổi
        /// </summary>
        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            // Same formula as the old-debt handler, so the payable total follows whichever of the
            // two changes.
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            // Access to the receipt form is checked first; without it the user sees an
            // access-denied message and nothing opens.
            if (!Menus.ModuleRegistry.CanAccessForm(nameof(S05F_PhieuThuTien_TCN)))
            {
                Msg.AccessDenied();
                return;
            }

            var cboMaKH2_SelectedValue = this.cboMaKH.SelectedValue;
            var Int_DSo = this.txtID2.Text;
            // The cash receipt opens prefilled with the debtor, the displayed document number and
            // the invoice ID1.
            var f = S05F_PhieuThuTien_TCN.FromHDSiThuTM(cboMaKH2_SelectedValue, Int_DSo, base.Entity.ID1);
            MainUI.OpenForm(f);
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            if (!Menus.ModuleRegistry.CanAccessForm(nameof(S05F_PhieuThuTien_TCN)))
            {
                Msg.AccessDenied();
                return;
            }

            var cboMaKH2_SelectedValue = this.cboMaKH.SelectedValue;
            var Int_DSo = this.txtID2.Text;

            // Same as the cash receipt, but through the bank-receipt factory.
            var f = S05F_PhieuThuTien_TCN.FromHDSiThuNH(cboMaKH2_SelectedValue, Int_DSo, base.Entity.ID1);
            MainUI.OpenForm(f);
        }         

        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            // Left-click counterpart to the context menu attached in GetToolbarButtons.
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            // In view mode no tax is recalculated; otherwise VAT is redistributed and the totals
            // are refreshed.
            if (base.Entity.IsViewMode)
            {
                return;
            }
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, base.IsNewForm);
            TinhTongTien();
        }

        private void txtChiPhi_Validated(object sender, EventArgs e)
        {
            // Recomputes the footer totals from the grid.
            TinhTongTien();
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the description box moves focus to g for line entry.
            if (e.KeyCode == Keys.Enter)
            {
                this.g.Focus();
            }
        }

        /// <summary>
        /// Handler for the buyer combo: the buyer's record supplies contact fields and defaults,
        /// and its ContactID becomes the debtor.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Entity.IsViewMode)
            {
                return;
            }

            // Clearing the buyer blanks name, address and phone but leaves the debtor and other
            // fields as they are.
            if (cboMaKH2.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
            }
            else
            {
                string mrtx = cboMaKH2.SelectedValue;
                DataTable dt = DanhMucs.GetDataInfo_KhachHang(mrtx);

                if (!base.Entity.IsViewMode)
                {
                    // Old debt is reset to 0 here and is loaded again by LoadNoCu at save time or
                    // when the box is clicked.
                    txtNoCu.NumValue = 0;
                }

                // The description takes the buyer's name only when it is still empty; Field1
                // always takes it.
                if (StringUtils.IsNullOrEmpty(txtGhiChu.Text))
                {
                    txtGhiChu.Text = cboMaKH2.SelectedName;
                }
                txtField1.Text = cboMaKH2.SelectedName;
                txtDiaChi.Text = Convert.ToString(dt.Rows[0]["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dt.Rows[0]["DienThoai"]);

                // Người nợ tự động theo người mua, validate sẽ khắc phục sau, dể dàng hơn tự động change
                // The debtor stays as it is while AfterEdit keeps it locked (an amount already received).
                if (IsNewForm || TienDaTra <= 0)
                    cboMaKH.SelectedValue = CoreCols.GetString("ContactID", dt.Rows[0]);

                // The salesperson is filled from the customer record only when none is chosen yet.
                if (cboMaNVKD.IsEmpty)
                {
                    cboMaNVKD.SetByValue(Convert.ToString(dt.Rows[0]["SalespersonID"]));
                }

                // The name box shows the debtor's name, which can differ from the buyer's.
                txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);
                
                string maBG = Fields.ToText(dt.Rows[0]["MaBG"], "");
                // An empty price list on the customer keeps the current selection.
                if (!string.IsNullOrEmpty(maBG))
                {
                    cboMaBG.SetByValue(maBG);
                }

                cboMaKHTT.SelectedValue = Fields.ToText(dt.Rows[0]["MaKHTT"], "");
                cboMaTien.SelectedValue = Fields.ToText(dt.Rows[0]["MaTien"], "");
                // Example: a DebtLimitDay of 30 sets the due date 30 days after the entry date; a
                // missing value gives 0 days.
                dtpNgayTT.Value = this.dtpNgayLap.Value.AddDays(Fields.ToInt(dt.Rows[0]["DebtLimitDay"], 0));

            }
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            // true means the amount is derived from the percent; TxtTienCKMaster_Validated passes
            // false to derive the percent from the amount.
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, base.Entity.IsViewMode);
            TinhTongTien();
        }

        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, base.Entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Copies the subtotals of TienHang, ThanhTien, TienCK, TienCK2 and TienVAT from g into the
        /// footer fields.
        /// </summary>
        protected override void TinhTongTien()
        {
            var tH = g.GetSubTotal("TienHang");
            var tT = g.GetSubTotal("ThanhTien");

            var tCK = g.GetSubTotal("TienCK");
            var tCK2 = g.GetSubTotal("TienCK2"); // ck master
            var tVAT = g.GetSubTotal("TienVAT");

            this.txtTienHang.NumValue = tH;
            this.txtTongTien.NumValue = tT;
            this.txtTienThue.NumValue = tVAT;
            // Example: line discounts of 50,000 and a header discount of 20,000 show a total
            // discount of 70,000.
            this.txtTienCK.NumValue = tCK + tCK2;

            // The header discount box is only overwritten when the lines carry a positive TienCK2,
            // so a typed amount stays when they carry none.
            if (tCK2 > 0)
            {
                this.txtTienCKMaster.NumValue = tCK2;
            }
        }

        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Entity.IsViewMode)
            {
                return;
            }

            var row = cboMaKHTT.SelectedRow;
            if (row != null)
            {
                // SoNgayTT is read as text and converted to a whole number of days, with 0 when it
                // is missing.
                var paymentTerm = Fields.ToInt(CoreCols.GetString("SoNgayTT", row), 0);
                this.dtpNgayTT.Value = this.dtpNgayLap.Value.AddDays(paymentTerm);
            }
        }

        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Entity.IsViewMode)
            {
                return;
            }

            // Nothing is reassigned when the warehouse is cleared while F4 is enabled, when there
            // is no info row, or when the value equals the saved MaKho.
            if ((cboMaKho.IsEmpty && base.BtnF4Enabled) || base.Entity.dtInfo == null
                || base.Entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }

            if (CoreCols.Is(CoreCols.GetString("MaKho", base.Entity.dtInfo.Rows[0]),
            cboMaKho.SelectedValue))
            {
                return;
            }

            // Only a real change from the saved warehouse reaches ProcessChangeKho.
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }

        /// <summary>
        /// Set value label ngày thanh toán dự theo ngày lập
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            // New invoice: the invoice date and payment date follow the entry date.
            if (IsNewForm)
            {
                // Ngày hoá đơn (header)
                dtpNgayHoaDon.Value = dtpNgayLap.Value;

                // Ngày thanh toán (footer)
                dtpNgayTT.Value = dtpNgayLap.Value;
            }
            else
            {
                // Nếu edit lại, thì time bằng giờ lập thì bỏ qua
                // Nếu khác thì set giờ lập theo date của datetimepicker
                TimeSpan tsGridGio = this.dtpNgayLap.Value.TimeOfDay;
                TimeSpan tsGioLap = this.dtpGioLap.Value.TimeOfDay;

                // Example: the picker holds a day at 00:00 while dtpGioLap shows 14:15, so NgayLap
                // becomes that day at 14:15.
                if (tsGridGio != tsGioLap)
                {
                    string yyyyMMdd = dtpNgayLap.Value.ToString("yyyy-MM-dd");
                    DateTime date = Fields.ToDateTime(yyyyMMdd);
                    this.dtpNgayLap.Value = date.Add(tsGioLap);
                }
            }

            // The merged value is written straight into the info row so a save sees it even if the
            // binding has not pushed it yet.
            CoreCols.SetValue("NgayLap", base.dtInfo.Rows[0], dtpNgayLap.Value);
        }

        private void g_AfterSelChange(object sender, RangeEventArgs e)
        {
        }

        private void g_OnDeleteRow(Row row)
        {
            // Removing a line changes every subtotal, so the totals are recomputed.
            TinhTongTien();
        }

        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            // Clicking the old-debt box recomputes it on demand.
            LoadNoCu();
        }

        private void dtpGioLap_Validated(object sender, EventArgs e)
        {
            // The date part comes from dtpNgayLap, rebuilt from its yyyy-MM-dd text, and the time
            // from this picker.
            TimeSpan tsGio = this.dtpGioLap.Value.TimeOfDay;
            string yyyyMMdd = dtpNgayLap.Value.ToString("yyyy-MM-dd");
            DateTime date = Fields.ToDateTime(yyyyMMdd);
            this.dtpNgayLap.Value = date.Add(tsGio);
        }

        private void S04F_HoaDonDichVu_Load(object sender, EventArgs e)
        {
        }

        private void cboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            // Only acts when a status row is selected; clearing the status leaves the button as it
            // was.
            var row = cboTrangThaiCT.SelectedRow;
            if (row != null)
            {
                bool daCapSo = true;

                if (PosThietLap.AR_QuanLyTinhTrang_HDS
                    && !cboTrangThaiCT.IsEmpty
                    && cboTrangThaiCT.SelectedRow != null
                    && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                {
                    daCapSo = false;
                }

                QuickButtonVisible("btnMenuBottom", daCapSo);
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
        /// Designer layout: footer money boxes in pnlBottom, the receipt context menu, the barcode
        /// group above g, and the grid, footer and menu event wiring.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTienPhaiTra = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienKhachDua = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtNoCu = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.cboBarcode = new PrineVo.BarcodeTextBox();
            this.txtSoLuong = new PrineVo.SydaraNumber();
            this.lblTonKho = new System.Windows.Forms.Label();
            this.grpBarcode = new System.Windows.Forms.GroupBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuBottom.SuspendLayout();
            this.grpBarcode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtNoCu);
            this.pnlBottom.Controls.Add(this.txtTienKhachDua);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongTienPhaiTra);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienPhaiTra, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienKhachDua, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtNoCu, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 215);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 422);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 380);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 380);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new System.Drawing.Point(-1, 35);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 348);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(32, 1);
            this.pnTop.Size = new System.Drawing.Size(1204, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 213);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(840, 340);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(850, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(370, 340);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Location = new System.Drawing.Point(5, 52);
            this.flpTopLeft.Size = new System.Drawing.Size(940, 160);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new System.Drawing.Point(950, 52);
            this.flpTopRight.Size = new System.Drawing.Size(285, 160);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTongTienPhaiTra
            // 
            this.txtTongTienPhaiTra.aaForeColor = System.Drawing.Color.Red;
            this.txtTongTienPhaiTra.aaLabelWidth = 124;
            this.txtTongTienPhaiTra.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienPhaiTra.AllowEdit = false;
            this.txtTongTienPhaiTra.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienPhaiTra.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienPhaiTra.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienPhaiTra.ForeColor = System.Drawing.Color.Red;
            this.txtTongTienPhaiTra.Label = "Tổng thanh toán";
            this.txtTongTienPhaiTra.Location = new System.Drawing.Point(974, 5);
            this.txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
            this.txtTongTienPhaiTra.Size = new System.Drawing.Size(240, 26);
            this.txtTongTienPhaiTra.TabIndex = 6;
            this.txtTongTienPhaiTra.Tag = "S";
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 78;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(801, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(167, 26);
            this.txtTongTien.TabIndex = 8;
            this.txtTongTien.aaTextChanged += new PrineVo.aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienKhachDua
            // 
            this.txtTienKhachDua.aaForeColor = System.Drawing.Color.Black;
            this.txtTienKhachDua.aaLabelWidth = 70;
            this.txtTienKhachDua.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienKhachDua.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienKhachDua.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienKhachDua.BackColor = System.Drawing.Color.Transparent;
            this.txtTienKhachDua.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienKhachDua.Label = "Tiền trả";
            this.txtTienKhachDua.Location = new System.Drawing.Point(603, 5);
            this.txtTienKhachDua.Name = "txtTienKhachDua";
            this.txtTienKhachDua.Size = new System.Drawing.Size(192, 26);
            this.txtTienKhachDua.TabIndex = 10;
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 94;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.Label = "Tiền dịch vụ";
            this.txtTienHang.Location = new System.Drawing.Point(391, 5);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(206, 26);
            this.txtTienHang.TabIndex = 7;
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
            this.txtNoCu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtNoCu.Label = "Nợ cũ";
            this.txtNoCu.Location = new System.Drawing.Point(6, 5);
            this.txtNoCu.Name = "txtNoCu";
            this.txtNoCu.Size = new System.Drawing.Size(190, 26);
            this.txtNoCu.TabIndex = 31;
            this.txtNoCu.Tag = "S";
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
            this.txtTienCK.Location = new System.Drawing.Point(202, 5);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(203, 26);
            this.txtTienCK.TabIndex = 33;
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(223, 48);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(222, 22);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(222, 22);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // cboBarcode
            // 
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
            this.grpBarcode.Size = new System.Drawing.Size(1224, 40);
            this.grpBarcode.TabIndex = 10003;
            this.grpBarcode.TabStop = false;
            // 
            // S04F_HoaDonDichVu
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Name = "S04F_HoaDonDichVu";
            this.Text = "HÓA ĐƠN DỊCH VỤ";
            this.Load += new System.EventHandler(this.S04F_HoaDonDichVu_Load);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuBottom.ResumeLayout(false);
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Footer money controls created in InitializeComponent and read by the totals, save and
        /// print code.
        /// </summary>
        private PrineVo.SydaraNumber txtTongTienPhaiTra;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTienKhachDua;
        private PrineVo.SydaraNumber txtTienHang;
        private PrineVo.SydaraNumber txtNoCu;
        private System.Windows.Forms.ContextMenuStrip ctmMenuBottom;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTTienMat;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTNganHang;
        private PrineVo.SydaraNumber txtTienCK;
        private PrineVo.BarcodeTextBox cboBarcode;
        private PrineVo.SydaraNumber txtSoLuong;
        private System.Windows.Forms.Label lblTonKho;
        private System.Windows.Forms.GroupBox grpBarcode;

        /// <summary>
        /// Owns ctmMenuBottom and is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container when disposing, then lets the base class release its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Edits one purchase invoice: a single header row (Entity.dtInfo / drInfo) bound to the fields
 * declared below, and an item table (Entity.dtItem) shown and edited in the grid g. Lines come
 * from typed entries, barcode scans, multi-item selection, purchase-order or sales-order search
 * dialogs, or a DataTable handed to FromHDBH, and each import path ends by calling TinhTongTien so
 * the footer totals follow the grid subtotals. On save, BeforeSave recalculates and validates,
 * GetDataForSave stamps every line with the document ID and header warehouse, and Save writes
 * S03T_HoaDonMua_INFO and then S03T_HoaDonMua_ITEM. When AP_HDMTuDHB is on, the DicDHB*
 * dictionaries shared by LoadDicDHB, frmDDH_SelectItem and ValidateHdmDhb cap each line's quantity
 * at what its sales-order line still allows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;
using PrineVo.Reports;
using PrineVo.Forms;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using PrineVo.Menus;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_ThuChi;
using EvteRo.Pos_Kho;
using EvteRo.BanHang;
using EvteRo.Pos_Common;
using EvteRo.LotDate;
using Forms = PrineVo.Forms;

namespace EvteRo.Pos_MuaHang {
    /// <summary>
    /// Each property below carries an attribute with a header column name such as MaKH or NgayLap,
    /// plus an optional lookup type, label and width; the T/B and Left/Right in the attribute name
    /// group the controls into the top and bottom field areas.
    /// </summary>
    [MenuForm("lblS302_HoaDonMua")]
    public class S03F_HoaDonMuaHang : SydaraFormChungTu {
        /// <summary>
        /// Set only by the HDMH and HDGC factories and copied into txtLoaiCT on Load; "HDGC" is the
        /// value that makes the btnTaoPXNPL button visible. The plain constructors leave it null,
        /// so txtLoaiCT is then set to null on Load.
        /// </summary>
        protected string LoaiCT;
        /// <summary>
        /// Invoked from NewMode after supplier, creator and branch are reset but before
        /// SysList.Populate and the four date fields are set, so a handler that writes those dates
        /// has its values overwritten.
        /// </summary>
        public Action<S03F_HoaDonMuaHang> OnLoadHDMH;
        /// <summary>
        /// LoaiCT is assigned after the constructor has run and before the form's Load event, which
        /// is what copies it into txtLoaiCT.
        /// </summary>
        public static Form HDMH(string ID1, bool copy) {
            S03F_HoaDonMuaHang rs = new S03F_HoaDonMuaHang(ID1, copy);
            rs.LoaiCT = "HDMH";
            return rs;
        }
        public static Form HDGC(string ID1, bool copy) {
            S03F_HoaDonMuaHang rs = new S03F_HoaDonMuaHang(ID1, copy);
            rs.LoaiCT = "HDGC";
            return rs;
        }
        public S03F_HoaDonMuaHang() : this("", false) { }
        /// <summary>
        /// Builds the entity for the given document code; the copy flag goes to the entity, and the
        /// form mode is chosen from MaPhieu and IsCopy.
        /// </summary>
        public S03F_HoaDonMuaHang(string MaPhieu, bool copy) {
            InitializeComponent();
            entity = new HoaDonMuaEntity(MaPhieu, copy);
            // An empty or null MaPhieu, or a copy, opens as a new document; any other code opens
            // the existing document read-only.
            Mode = string.IsNullOrEmpty(MaPhieu) || IsCopy ? Status_Form.NewMode : Status_Form.ReadOnlyMode;
        }

        [Forms.FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label = "Nhà cung cấp", Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboMaKH { get; set; }

        [Forms.FieldTLeft("DiaChi", Label = "Địa chỉ", Width = Forms.FieldWidth.Medium)]
        public TextEditor txtDiaChi { get; set; }

        [Forms.FieldTLeft("MaBG", typeof(LookupBangGiaMua), Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboMaBG { get; set; }

        [Forms.FieldTLeft("SoHoaDon", typeof(LookupHDS), Label = "Đơn hàng", Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboSoHoaDon { get; set; }

        [Forms.FieldTLeft("MaHopDong", typeof(LookupHopDong), Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [Forms.FieldTLeft("MaDA", typeof(LookupDuAn), Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboMaDA { get; set; }

        [Forms.FieldTLeft("MaKho", typeof(LookupKho), Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboMaKho { get; set; }

        [Forms.FieldTLeft("GhiChu", Label = "Diễn giải", Width = Forms.FieldWidth.Medium)]
        public TextEditor txtGhiChu { get; set; }

        [Forms.FieldTRight("ID2", Label = "Mã phiếu", Width = Forms.FieldWidth.Large)]
        public TextEditor txtID2 { get; set; }

        [Forms.FieldTRight("NgayLap", Label = "Ngày lập", Width = Forms.FieldWidth.Large)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [Forms.FieldTRight("CK", Label = "% Chiết khấu", Width = Forms.FieldWidth.Medium)]
        public SydaraNumber txtCK { get; set; }

        [Forms.FieldTRight("TienCKMaster", Label = "Tiền CK", Width = Forms.FieldWidth.Medium)]
        public SydaraNumber txtTienCKMaster { get; set; }

        [Forms.FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboThueSuat { get; set; }

        [Forms.FieldTRight("TienThue", Label = "Tiền thuế", Width = Forms.FieldWidth.Medium)]
        public SydaraNumber txtTienThue { get; set; }

        [Forms.FieldBLeft("ID1Ref", Label = "Đơn hàng", Width = Forms.FieldWidth.Medium)]
        public TextEditor txtID1Ref { get; set; }

        [Forms.FieldBLeft("DienThoai", Label = "Điện thoại", Width = Forms.FieldWidth.Medium)]
        public TextEditor txtDienThoai { get; set; }

        [Forms.FieldBLeft("NgayTT", Label = "Ngày thanh toán", Width = Forms.FieldWidth.Medium)]
        public DateTimeEditor dtpNgayTT { get; set; }

        [Forms.FieldBLeft("NgayHoaDon", Label = "Ngày hóa đơn", Width = Forms.FieldWidth.Medium)]
        public DateTimeEditor dtpNgayHoaDon { get; set; }

        [Forms.FieldBLeft("MaKHTT", typeof(LookupKHTT), Label = "Điều khoản TT", Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboMaKHTT { get; set; }

        [Forms.FieldBLeft("SoSeri", Label = "Số seri", Width = Forms.FieldWidth.Medium)]
        public TextEditor txtSoSeri { get; set; }

        [Forms.FieldBLeft("MaNVLap", typeof(LookupMaNVLap), Label = "NV lập phiếu", Width = Forms.FieldWidth.Medium)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [Forms.FieldBLeft("DonDatHang", Label = "HD đặt hàng", Width = Forms.FieldWidth.Medium)]
        public TextEditor txtDonDatHang { get; set; }

        [Forms.FieldBRight("MaTien", typeof(LookupTyGia), Width = Forms.FieldWidth.Large)]
        public SydaraComboBox cboMaTien { get; set; }

        [Forms.FieldBRight("ID2Ref", Label = "Đơn hàng", Width = Forms.FieldWidth.Large)]
        public TextEditor txtID2Ref { get; set; }

        [Forms.FieldBRight("NgayHT", Label = "Ngày HT", Width = Forms.FieldWidth.Medium)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [Forms.FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = Forms.FieldWidth.Large)]

        public DropdownEditor cboTrangThaiCT { get; set; }

        [Forms.FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        [Forms.FieldBRightReadOnly("MaCNBP", Label = "CN Bộ phận")]
        public TextEditor txtMaCNBP { get; set; }

        [Forms.FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ")]
        public AdaCheckBox chkKhoaSo { get; set; }

        /// <summary>
        /// The four panel categories are returned in this order: Prefix, Master, Detail, Postfix.
        /// </summary>
        protected override List<FieldCategory> GetPanels() {
            return new List<FieldCategory>()
            {
                FieldCategory.Prefix,
                FieldCategory.Master,
                FieldCategory.Detail,
                FieldCategory.Postfix
            };
        }

        #region ///Override

        /// <summary>
        /// Appends one item line per row of dtbInput without clearing existing lines, and records a
        /// HoaDonSi reference for each row; a null table returns before anything changes. The note
        /// text is written to both GhiChu and Field1 of the header and to GhiChu of every new line.
        /// </summary>
        public void FromHDBH(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "Tạo từ hóa đơn bán hàng") {
            if (dtbInput == null) { return; }

            CoreCols.SetValue("GhiChu", Entity.drInfo, GhiChu);
            CoreCols.SetValue("Field1", Entity.drInfo, GhiChu);


            var listcol = dtbInput.GetColumns();
            // listcolnew is the same list object as listcol, so the three removals below also
            // apply to it and CopyRow never copies the source ID, ID1 or ID2.
            List<string> listcolnew = listcol;
            listcol.Remove("ID");
            listcol.Remove("ID1");
            listcol.Remove("ID2");

            foreach (DataRow r in dtbInput.Rows) {
                // The source keys are read before the copy so they can be kept in the ID1Reft,
                // ID2Reft and IDItemReft columns instead of overwriting the new line's own keys.
                string id1 = r.GetString("ID1");
                string id2 = r.GetString("ID2");
                int id = r.GetInt("ID");

                DataRow dr = Entity.dtItem.NewRow();
                DataUtil.CopyRow(r, dr, listcolnew);
                string dvt = PosUIHelper.SetDvt(r, dr);
                CoreCols.SetValue("ID1Reft", dr, id1);
                CoreCols.SetValue("ID2Reft", dr, id2);
                CoreCols.SetValue("IDItemReft", dr, id);
                CoreCols.SetValue("GhiChu", dr, GhiChu);
                // Huy is forced to 0 and ID1 to strID1 so the copied line belongs to this
                // document, not to the source invoice.
                CoreCols.SetValue("Huy", dr, 0);
                CoreCols.SetValue("ID1", dr, strID1);
                Entity.dtItem.Rows.Add(dr);

                // One reference entry is added per row, so three lines from the same sales invoice
                // yield three entries with the same FromID1.
                Entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem {
                    FromID1 = id1,
                    FromID2 = id2,
                    FromLoai = VCTypes.HoaDonSi,
                    GhiChu = "HDBH -> HDMH"
                });
            }
        }

        /// <summary>
        /// Starts from the base toolbar and appends buttons; the vỏ-code, multi-item and
        /// sales-order search buttons appear only when their PosThietLap switches are on, the other
        /// three always.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons() {
            var result = base.GetToolbarButtons();

            if (PosThietLap.IsQLVoBia) {
                result.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", BtnTaoMaVo_Click));
            }
            result.Add(ButtonEvent.WithClick("btnTimHD", "Tìm Đ/H hợp đồng", btnTimHD_Click));
            result.Add(ButtonEvent.WithClick("btnTaoPhieuChi", "Tạo phiếu chi", btnTaoPhieuChi_Click));
            result.Add(ButtonEvent.WithClick("btnTaoPXNPL", "Tạo PX NVL GC", btnTaoPXNPL_Click));
            if (PosThietLap.AP_ChonNhieuMaHangChungTu) {
                result.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }
            if (PosThietLap.AP_HDMTuDHB) {
                result.Add(ButtonEvent.WithClick("btnTimDHB", "Tìm đơn hàng bán", btnTimDHB_Click));
            }
            return result;
        }

        #endregion //Override

        /// <summary>
        /// Shows the document type in the read-only txtLoaiCT box; SetEnableControl compares that
        /// text with "HDGC".
        /// </summary>
        public void SetLoaiCT(string LoaiCT) { txtLoaiCT.Text = LoaiCT; }

        private void S03F_HoaDonMuaHang_Load(object sender, EventArgs e) {
            SetLoaiCT(LoaiCT);
        }

        #region Overrides

        /// <summary>
        /// Editing is refused when CheckKhoaSo reports a locked document, and otherwise when
        /// GetPCOfHDBM returns a payment voucher number for strID1; that number is shown in the
        /// warning.
        /// </summary>
        protected override bool PreEdit() {
            if (Entity.CheckKhoaSo()) { return false; }

            string fromPC = PosMuaHangs.GetPCOfHDBM(strID1);
            if (!string.IsNullOrEmpty(fromPC)) {
                Msg.Warning("Đã tạo phiếu chi cho hóa đơn này, không được phép sửa. Số phiếu chi: " + fromPC);
                return false;
            }


            return true;
        }

        /// <summary>
        /// The lock check applies only to new documents here, since edits of existing ones are
        /// stopped in PreEdit.
        /// </summary>
        protected override bool BeforeSave() {
            if (IsNewForm && Entity.CheckKhoaSo())
            { return false; }

            // Totals are recomputed from the grid before validation so that the header amounts
            // saved always match the current lines.
            TinhTongTien();

            // An empty message means every check passed; otherwise all collected messages are
            // shown together and the save stops before the base checks run.
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg)) {
                Msg.Warning(msg);
                return false;
            }
            return base.BeforeSave();
        }

        protected override void AfterSave() {
            base.AfterSave();
            if (PosThietLap.UpdateHSQDCW && PosThietLap.IsQLCatchWeight) {
                Utils.Run(() => {
                    // Passes the grid's MaBienThe column values with the current time and the
                    // HoaDonMua type.
                    DanhMucs.UpdateHSQDCW(g.colList("MaBienThe"), DateTime.Now, VCTypes.HoaDonMua, 0, "");
                });
            }
            if (PosThietLap.UpdateGiaFromNhapKho) {
                Utils.Run(() => {
                    var parameters = new object[]
                    {
                        "@ID1", SqlDbType.NVarChar, Entity.ID1,
                        "@type", SqlDbType.SmallInt, 0,
                        "@NgayCT", SqlDbType.NVarChar, dtpNgayLap.SqlValue,
                        "@Loaict", SqlDbType.NVarChar, VCTypes.HoaDonMua
                    };
                    Db.ProcNonQuery("S00S_UpdateGia_FromNhapKho", parameters);
                });
            }

            // Re-evaluates the payment-voucher and material-issue buttons now that the document
            // has been saved.
            visibleNghiepVu();
        }

        /// <summary>
        /// Deletion is refused on a locked document; otherwise the delete helper gets strID1, the
        /// visible code and DoClose, and totals are recomputed afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e) {
            if (Entity.CheckKhoaSo()) { return; }
            PosMuaHangs.DeleteHoaDonMua(strID1, txtID2.Text, DoClose);
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e) {
            PrintBC();
        }

        /// <summary>
        /// Stock-on-hand display helper bound in Setupform to lblTonKho, the grid and the header
        /// warehouse combo.
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();

        /// <summary>
        /// Wires header events and grid lookups; the MaHang grid lookup calls
        /// sfBarcode_aaItemSelected, the same routine the scanner uses, so typed and scanned items
        /// fill a line the same way.
        /// </summary>
        protected override void Setupform() {

            tonKhoNow.Setup(lblTonKho, g, cboMaKho);

            txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;
            cboMaKho.aaItemChanged += cboMaKho_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemSelected;
            dtpNgayLap.Validated += dtpNgayLap_Validated;
            cboSoHoaDon.aaItemChanged += cboID1Reft_aaItemChanged;
            cboMaKHTT.aaItemChanged += cboMaKHTT_aaItemChanged;
            txtTienCKMaster.Validated += TxtTienCKMaster_Validated;
            txtCK.Validated += txtCK_Validated;
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboMaKHTT.LookupKey = typeof(LookupKHTT);
            cboSoHoaDon.LookupKey = typeof(LookupHDS);
            cboThueSuat.LookupKey = typeof(LookupThueSuat);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, Entity.Counter.MaCounter);
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            // DonGia gets a purchase-price history editor; TrongLuong gets one only when
            // UpdateGiaFromNhapKho is on.
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");

            if (PosThietLap.UpdateGiaFromNhapKho) {
                g.RegisterComboEditor("TrongLuong", "LookupLichSuGiaBan");
            }

            LookupMoHinhGia.ComboGrid_MoHinhGia(g);

            // Default quantity for the next scanned item; cbBarcode_aaItemSelected resets it to 1
            // after each scan.
            txtSoLuong.NumValue = 1;

            // The scanner box feeds the grid g and looks items up with LookupGridHangHoaMua, the
            // same key as the grid's item column.
            grpBarcode.Visible = true;
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;

        }

        /// <summary>
        /// Each scan appends a new last row, makes it current, fills it through
        /// sfBarcode_aaItemSelected and then sets its SoLuong from txtSoLuong; for example SL 3
        /// gives a line of 3 and the next scan defaults to 1. Redraw and totals are restored in
        /// finally even if filling fails, and focus returns to the scanner box for the next code.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr) {
            if (dr == null) { return; }
            try {
                g.Redraw = false;
                g.Rows.Insert(g.Rows.Count);
                g.Row = g.Rows.Count - 1;
                sfBarcode_aaItemSelected(dr);
                g.SetValue(g.Row, "SoLuong", txtSoLuong.NumValue);
                txtSoLuong.NumValue = 1;

                g.AfterFormat();
            }
            finally {
                g.Redraw = true;
                TinhTongTien();
            }
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// The footer totals are never editable because TinhTongTien derives them.
        /// ApTheoTyLeCKMaster picks which discount input the user types: when on, the percent txtCK
        /// is editable and the amount txtTienCKMaster is not, and the reverse when off.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable) {
            QuickButtonEnabled("btnTimHD", IsEnable);
            cboMaNVLap.Enabled = false;

            txtTongTien.AllowEdit = false;
            txtTienThue.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;
            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            chkKhoaSo.Enabled = false;
            txtChiPhi.Visible = PosThietLap.QLChiPhiMuaHang;
            g.Column("ChiPhi").Display(PosThietLap.QLChiPhiMuaHang);
            // The material-issue button is shown only for HDGC documents and enabled only once
            // strID1 is non-empty; visibleNghiepVu may change its enabled state again afterwards.
            QuickButtonVisible("btnTaoPXNPL", "HDGC".IsEqual(txtLoaiCT.Text));
            QuickButtonEnabled("btnTaoPXNPL", !string.IsNullOrEmpty(strID1));

        }

        /// <summary>
        /// Hàm kiểm tra đã nhập hết dữ liệu chưa trước khi thực hiện lưu
        /// </summary>
        private string CheckDataBeforeSave() {
            string strMsg = "";
            int OnError = 0;
            if (txtID2.IsEmpty) {
                strMsg = "Chưa nhập mã phiếu.\r\n";
                if (OnError == 0) OnError = 1;
            }
            string msg = "";
            if (!txtID2.IsValidNhapMa(ref msg)) {
                strMsg += "Mã phiếu " + msg + "\r\n";
                if (OnError == 0) OnError = 1;
            }

            if (cboMaKH.IsEmpty) {
                strMsg += "Chưa chọn khách hàng.\r\n";
                if (OnError == 0) OnError = 2;
            }

            if (cboMaKho.IsEmpty) {
                strMsg += "Chưa chọn kho hàng.\r\n";
                if (OnError == 0) OnError = 4;
            }

            // An empty grid adds a message but sets no focus target.
            if ((g.IsEmpty)) strMsg += "Chưa nhập hàng hoá.\r\n";

            // Only accessible lines are checked. A missing warehouse or unit stops the loop after
            // one message, while a missing MaHang or MaBienThe returns at once, so the NgayHT
            // check and the focus step are then skipped.
            foreach (DataRow r in Entity.dtItem.Rows) {
                if (!r.CanAccess()) continue;

                if (r.GetString("MaKho").IsEmpty()) {
                    strMsg += "Lưới dữ liệu chưa nhập kho hàng.";
                    break;
                }
                if ((Fields.ToText(r["MaHang"], "").IsEmpty())) {
                    strMsg += r.GetString("MaHang") + " Chưa nhập mã hàng.";
                    return strMsg;
                }
                if ((Fields.ToText(r["MaBienThe"], "").IsEmpty())) {
                    // A line with no variant code gets the same text as a line with no item code.
                    strMsg += r.GetString("MaHang") + " Chưa nhập mã hàng." ;
                    return strMsg;
                }
                if (r.GetString(Cols.MaDVT).IsEmpty()) {
                    strMsg += "Lưới dữ liệu chưa nhập ĐVT.";
                    break;
                }
            }

            if (dtpNgayHT.IsEmpty) {
                strMsg += "Ngày HT không được để trống.";
                if (OnError == 0) OnError = 3;
            }
            // Check gia tri de focus
            switch (OnError) {
                case 1: txtID2.Focus(); break;
                case 2: cboMaKH.Focus(); break;
                case 3: dtpNgayHT.Focus(); break;
                case 4: cboMaKho.Focus(); break;
            }
            return strMsg;
        }

        /// <summary>
        /// GetDataForSave must run first so the rows are complete before they are written. A new
        /// document whose ID1 is already in S03T_HoaDonMua_INFO gets fresh IDs from LoadIDs, with
        /// old and new values logged, before the header is written by ID1 and the lines by ID.
        /// </summary>
        protected override void Save(DbExecutor db) {
            GetDataForSave();

            if (Entity.IsNewMode && db.IsExists("S03T_HoaDonMua_INFO", "ID1", Entity.ID1)) {
                string oldID1 = Entity.ID1;
                Entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", oldID1, Entity.ID1);
            }

            db.ExecUpdate("S03T_HoaDonMua_INFO", "ID1", dtInfo);
            db.ExecUpdate("S03T_HoaDonMua_ITEM", "ID", dtItem);
        }

        /// <summary>
        /// Prepares the header and every accessible line for writing: Huy 0, a default currency
        /// when none is chosen, and the exchange rate from the currency combo's value name when
        /// multi-currency is on or "1" otherwise.
        /// </summary>
        private void GetDataForSave() {
            Entity.dtInfo.Rows[0]["Huy"] = 0;
            if (cboMaTien.IsEmpty) {
                Entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            // Tỷ giá
            Entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe
                ? cboMaTien.aaValueName
                : "1";
            // Both branches stamp ID1, Huy 0 and the header warehouse on each accessible line, so
            // a per-line MaKho is replaced by the header warehouse at save.
            int lotIndex = 1;
            if (PosThietLap.IsQLLotDate) {
                Dictionary<string, string> lotTen = new Dictionary<string, string>();

                foreach (DataRow r in Entity.dtItem.Rows) {
                    if (!r.CanAccess()) continue;

                    r["ID1"] = strID1;
                    r["Huy"] = 0;
                    r["MaKho"] = cboMaKho.SelectedValue;

                    // Lot IDs are filled only where empty, using the row's position, the variant
                    // lookup data and ID2; lotTen is shared across all lines of this save.
                    lotIndex = LotDateHelper.FillIdLotIfEmpty(r, dtItem.Rows.IndexOf(r), g.FindComboByColName("MaBienThe").DataSource, Entity.ID2, lotTen);
                }
            }
            else {
                foreach (DataRow r in Entity.dtItem.Rows) {
                    if (!r.CanAccess()) continue;

                    r["ID1"] = strID1;
                    r["Huy"] = 0;
                    r["MaKho"] = cboMaKho.SelectedValue;
                    // Outside lot management TenHang2 is copied from TenHang on every accessible
                    // line.
                    r.SetValue(Cols.TenHang2, r.GetString(Cols.TenHang));
                }
            }

            if (Entity.drInfo.CanAccess()) {
                // Field3 on the grid lines is set to a note with the current user's name whenever
                // the header row is accessible.
                g.MassChange("Field3", "User chỉnh sữa: " + "[" + CurrentUser.User + "]");
            }
        }

        /// <summary>
        /// Loads the saved grid layout and hides both line-discount columns when CKHoaDonMua is
        /// off, which also makes HasCK false.
        /// </summary>
        protected override void FormatGrid() {

            g.SetFormatGrid("S03F_HoaDonMuaHang.g");

            if (!PosThietLap.CKHoaDonMua) {
                g.Column("CK").Display(false);
                g.Column("TienCK").Display(false);
            }
        }

        /// <summary>
        /// Works on copies of the header and item tables so the added name columns and extra item
        /// data never reach the entity tables; the tables are named dtInfo and dtItem and the
        /// report is chosen by the form Name.
        /// </summary>
        private void PrintBC() {
            DataSet rptDs = new DataSet();

            DataTable dtItem = Entity.dtItem.Copy();
            dtItem.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dtItem);

            DataTable dtInfo = Entity.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";
            dtInfo.AddColumn("TenKH");
            dtInfo.AddColumn("TenNVLap");

            var row = dtInfo.Rows[0];

            // Display names come from the combos' aaValueName, so they match what the form shows
            // rather than a new database lookup.
            row["TenKH"] = cboMaKH.aaValueName;
            row["TenNVLap"] = cboMaNVLap.aaValueName;

            rptDs.Tables.Add(dtInfo);
            rptDs.Tables.Add(dtItem);

            frmReport.ShowReport(this, rptDs, Name);
        }

        /// <summary>
        /// Resets supplier, creator and branch, lets OnLoadHDMH subscribers adjust the form,
        /// populates system lists and then sets all four dates to now.
        /// </summary>
        protected override void NewMode() {
            //Fill combobox
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            OnLoadHDMH?.Invoke(this);
            SysList.Populate(this);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayTT.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            dtpNgayHoaDon.Value = DateTime.Now;
            visibleNghiepVu();
        }

        /// <summary>
        /// The payment-voucher and material-issue buttons are enabled exactly when BtnF4Enabled is
        /// false.
        /// </summary>
        private void visibleNghiepVu() {
            QuickButtonEnabled("btnTaoPhieuChi", !BtnF4Enabled);
            QuickButtonEnabled("btnTaoPXNPL", !BtnF4Enabled);
        }

        protected override void ReadOnlyMode() {
            txtID2.AllowEdit = false;
            visibleNghiepVu();
        }

        /// <summary>
        /// On opening an existing document read-only, the stored TienHang is compared with the
        /// grid's TienHang subtotal; when they differ, all six header totals are recomputed,
        /// written straight to S03T_HoaDonMua_INFO outside the normal save, and copied into drInfo.
        /// For example a stored 1,000,000 against lines summing to 1,050,000 rewrites the totals;
        /// an exact match only refreshes the footer.
        /// </summary>
        protected override void OnItemLoaded() {
            base.OnItemLoaded();
            if (Mode == Status_Form.ReadOnlyMode) {
                double tongTienhang = g.GetSubTotal("TienHang");
                if (txtTienHang.NumValue != tongTienhang) {
                    // Da sua
                    TinhTongTien();
                    if (!string.IsNullOrEmpty(Entity.ID1)) {
                        string sql = @"
                            UPDATE S03T_HoaDonMua_INFO
                            SET TienHang = @TienHang,
                                TienThue = @TienThue,
                                TienCKMaster = @TienCKMaster,
                                TienCK = @TienCK,
                                ChiPhi = @ChiPhi,
                                TongTien = @TongTien
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(sql,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                            "@ChiPhi", SqlDbType.Float, txtChiPhi.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@ID1", SqlDbType.NVarChar, Entity.ID1);
                    }
                    CoreCols.SetValue("TienHang", Entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue("TienThue", Entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue("TienCKMaster", Entity.drInfo, txtTienCKMaster.NumValue);
                    CoreCols.SetValue("TienCK", Entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue("ChiPhi", Entity.drInfo, txtChiPhi.NumValue);
                    CoreCols.SetValue("TongTien", Entity.drInfo, txtTongTien.NumValue);
                }
                else {
                    TinhTongTien();
                }
            }
        }

        /// <summary>
        /// The code cannot change once saved; LoadDicDHB fills the sales-order limits that
        /// ValidateHdmDhb checks while this edit session lasts.
        /// </summary>
        protected override void EditMode() {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();

            visibleNghiepVu();
            LoadDicDHB();
        }
        #endregion

        #region Events handler
        /// <summary>
        /// Gives a new line the header warehouse, strID1 and zero amounts, then applies the header
        /// tax rate and discount percent; any exception is swallowed so adding the row still
        /// completes.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e) {
            try
            {
                g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
                g[e.Row, "TenKho"] = cboMaKho.SelectedName;
                g[e.Row, "ID1"] = strID1;
                g[e.Row, "SoLuong"] = 0;
                g[e.Row, "ChiPhi"] = 0;
                g[e.Row, "DonGia"] = 0;
                g[e.Row, "STTien"] = false;

                g[e.Row, "ThanhTien"] = 0;
                // The tax rate comes from the text of cboThueSuat's value name converted to a
                // number.
                PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.aaValueName), txtCK.NumValue);
            }
            catch {
            }
        }

        /// <summary>
        ///  Xử lý lưới khi giá trị trong lưới thay đổi,
        /// đặc biệt là đơn giá, số lượng và qui cách
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void g_AfterEdit(object sender, RowColEventArgs e) {
            try
            {
                g.Redraw = false;
                string colName = g.Cols[e.Col].Name;
                if (colName.Equals("SoLuongCW")) {
                    PosUIHelper.StartEditAfterGia(g, "DonGia");
                }
                LotDateHelper.AfterEditNhap(g, colName);
            }
            finally {
                TinhTongTien();
                
                g.Redraw = true;
            }
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e) {
            // Enter in the note field jumps into the first editable grid cell.
            if (e.KeyCode != Keys.Return) return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        /// <summary>
        /// Recalculates line VAT from the chosen rate, then footer totals.
        /// </summary>
        private void cboThueSuat_aaItemSelected(object sender, EventArgs e) {
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        /// <summary>
        /// With no supplier row, address and phone are cleared; otherwise they, payment terms and
        /// currency come from the supplier, and NgayTT is set to NgayLap plus DebtLimitDay (0 when
        /// empty), so a 30-day limit puts it 30 days after NgayLap.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e) {
            DataRow dr = cboMaKH.SelectedRow;
            if (dr == null) {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else {
                txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                cboMaKHTT.SelectedValue = Fields.ToText(dr["MaKHTT"]);
                cboMaTien.SelectedValue = Fields.ToText(dr["MaTien"]);
                // Update so ngay no
                int soNgayNo = Fields.ToInt(dr["DebtLimitDay"], 0);
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(soNgayNo);
                // Update bang gia
                var maBG = Fields.ToText(dr["MaBG"]);
                // The supplier's price list is used when the supplier has one; otherwise the first
                // price list is selected.
                if (string.IsNullOrEmpty(maBG)) {
                    cboMaBG.SelectFirstItem();
                }
                else {
                    cboMaBG.SelectedValue = maBG;
                }
            }
        }

        /// <summary>
        /// Replaces all lines with those picked from purchase orders: the header comes from the
        /// first selected order, each line takes its quantity from SoLuongCG and the header
        /// warehouse, and the computed columns are re-evaluated before totals. Every line adds a
        /// DonHangMua reference whose GhiChu lists all IDItemReft values of the selection.
        /// </summary>
        private void frmSearchDDH_SelectItem(SearchContext ctx) {
            try {
                g.Redraw = false;
                Entity.ClearRows();

                var rowsInfo = ctx.rowsInfo;
                if (rowsInfo.Count > 0) {
                    var dr = rowsInfo[0];
                    cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, dr);
                    txtID1Ref.Text = ctx.ID1;
                    txtID2Ref.Text = ctx.ID2;
                    txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, dr);
                    txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, dr);
                    cboThueSuat.SelectedValue = CoreCols.GetString("ThueSuat", dr);
                    txtCK.NumValue = CoreCols.GetDouble(Cols.CK, dr);
                }

                var listcolnew = ctx.dtItem.GetColumns();

                foreach (var ng in ctx.rowsItem) {
                    DataRow newRow = Entity.dtItem.NewRow();

                    DataUtil.CopyRow(ng, newRow, listcolnew);

                    newRow["SoLuong"] = CoreCols.GetDouble("SoLuongCG", ng);
                    newRow["MaKho"] = cboMaKho.SelectedValue;
                    newRow["TenKho"] = cboMaKho.SelectedName;
                    PosUIHelper.SetDvt(ng, newRow);
                    newRow["STTien"] = 0;
                    newRow[Cols.ID1] = strID1;
                    Entity.dtItem.Rows.Add(newRow);

                    // Each new line's computed columns are evaluated in this order, discount
                    // before VAT and totals, before the footer is summed.
                    g.Eval(newRow, "TienCK2");
                    g.Eval(newRow, "TienCK");
                    g.Eval(newRow, "TienVAT");
                    g.Eval(newRow, "TienHang");
                    g.Eval(newRow, "ThanhTien");

                    Entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem {
                        FromID1 = newRow.GetString(Cols.ID1Ref),
                        FromID2 = newRow.GetString(Cols.ID2Ref),
                        FromLoai = VCTypes.DonHangMua,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
                    });
                }
                FormatGrid();
            }
            finally {
                g.Redraw = true;
            }

            g.Redraw = true;
            TinhTongTien();
        }

        /// <summary>
        /// Opens a non-modal search over purchase orders filtered by the current supplier; the
        /// chosen rows reach frmSearchDDH_SelectItem on the UI thread through Invoke inside a UI
        /// block.
        /// </summary>
        private void btnTimHD_Click(object sender, EventArgs e) {

            var def = ReportDef.New("")
                .WithStore("S03S_GetList_DonDatHangMua")
                .WithGrid("S03F_BK_DonDatHang.g")
                .WithSystemParam(true)
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNhanVien("MaNV", "Nhân viên")
                .AddHidden("Type", SqlDbType.NVarChar, 0)
                .AddTextbox("MaHD", "Số đơn hàng", SqlDbType.NVarChar)
                .AddTextbox("TenHD", "Tên đơn hàng", SqlDbType.NVarChar)
                ;

            var request = new SearchRequest {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = def,
                GridDetailName = "S03F_DonDatHangMua.gSearch",
                OnSelected = ctx => {
                    UIBlock.Block(this, () => {
                        this.Invoke(new MethodInvoker(() => {
                            frmSearchDDH_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = selectedRows => {
                    // Selection is allowed only when the rows carry exactly one distinct non-empty
                    // MaKH; rows without MaKH are ignored, so suppliers A and B together are
                    // rejected with a warning, and rows with no MaKH at all give a count of 0 and
                    // are rejected silently.
                    HashSet<string> check = new HashSet<string>();
                    foreach (var r in selectedRows) {
                        var MaKH = CoreCols.GetString(Cols.MaKH, r);
                        if (string.IsNullOrEmpty(MaKH)) continue;
                        check.Add(MaKH);
                    }

                    if (check.Count > 1) {
                        Msg.Warning("Các phiếu đã chọn không cùng nhà cung cấp, vui lòng xem lại." + "\r\n");
                    }
                    return check.Count == 1;
                },
                SetParam = setParam => {
                    setParam("MaKH", cboMaKH.SelectedValue);
                },
                GetDetail = (getParam, ID1) => {
                    return Db.FetchTable("S03S_GetData_DonDatHangMua",
                        "@ID1", SqlDbType.NVarChar, ID1,
                        "@lang", SqlDbType.NVarChar, CurrentUser.Language);
                }
            };

            var frm = new SearchChungTu(request) {
                Owner = this
            };
            frm.Show();
        }

        /// <summary>
        /// Fills the current grid line from the chosen item row, sets its warehouse and moves the
        /// editor on; stock is shown for the item's own warehouse or, when it has none, the header
        /// warehouse, and only when the item has a Code.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr) {
            if (dr == null) { return; }

            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr);

            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);

            PosUIHelper.StartEditAfterItemSelected(g);

            string maKho = string.IsNullOrEmpty(dr.GetString(Cols.MaKho)) ? cboMaKho.SelectedValue : dr.GetString(Cols.MaKho);
            string maBarcode = dr.GetString("Code");

            if (!string.IsNullOrEmpty(maBarcode)) {
                lblTonKho.ShowTonKho(maBarcode, maKho);
            }
        }

        /// <summary>
        /// Works out the materials to issue from the item lines and opens the material-issue form
        /// modally under this document's code.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e) {
            DataTable getTableXuatKho = PosKhos.TinhXuatNVL(Entity.dtItem);
            Form rs = S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, getTableXuatKho);
            rs.ShowDialog();
        }

        /// <summary>
        /// Kiểm tra lỗi khi người dùng vừa di chuyển đi 1 ô
        /// nếu sai r i op ng dùng quay lại
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void g_ValidateEdit(object sender, ValidateEditEventArgs e) {
            LotDateHelper.ValidateLotDateNhap(g, e);
            string colName = g.Cols[e.Col].Name;
            ValidateHdmDhb(colName);
        }

        #region chése dhb

        /// <summary>
        /// Sales-order line ID to allowed quantity: LoadDicDHB stores the ordered quantity,
        /// frmDDH_SelectItem the remaining one.
        /// </summary>
        Dictionary<long, double> DicDHBTong = new Dictionary<long, double>();
        /// <summary>
        /// Purchase-invoice line ID to its saved quantity, so the current line's old amount can be
        /// taken out of the total bought.
        /// </summary>
        Dictionary<long, double> DicDHBDaXuat = new Dictionary<long, double>();
        /// <summary>
        /// Key "order_lineID" to the quantity already bought on all invoices; filled only by
        /// LoadDicDHB. None of the three dictionaries is cleared here, and later loads overwrite
        /// entries by key.
        /// </summary>
        Dictionary<string, double> DicDHBConLai = new Dictionary<string, double>();

        /// <summary>
        /// Checks only SoLuong edits on lines tied to a sales-order line (IDItemReft &gt; 0) when
        /// AP_HDMTuDHB is on. A limit of 0 or less, including a line missing from DicDHBTong,
        /// cancels the edit; otherwise the new total is bought so far minus this line's saved
        /// quantity plus the typed value. For example limit 100, bought 80 including this line's
        /// 30, typed 45 gives 95 and passes; typed 55 gives 105 and the edit is cancelled.
        /// </summary>
        private void ValidateHdmDhb(string colName) {
            if (!PosThietLap.AP_HDMTuDHB) { return; }

            if (Cols.SoLuong.Equals(colName)) {
                long idItem = CoreCols.GetLong(Cols.IDItemReft, g);
                if (idItem > 0) {
                    DicDHBTong.TryGetValue(idItem, out var slTong);
                    string soHieu = CoreCols.GetString(Cols.ID1Ref, g);
                    // The remaining-quantity dictionary is keyed by the source order number, an
                    // underscore and the line ID, matching the keys built in LoadDicDHB; for
                    // example order "A" and line 15 give "A_15". A missing key reads as 0.
                    DicDHBConLai.TryGetValue(soHieu + "_" + idItem, out var slConLai);
                    if (slTong <= 0) {
                        Msg.Warning($"Không được mua vượt so với đơn bán:\r\n    Số lượng đã mua [{slConLai}], số lượng đơn bán [{slTong}]");
                        g.FinishEditing(true);
                        return;
                    }

                    var valueNow = Fields.ToDouble(g.Editor.Text);
                    // A line with no saved entry in DicDHBDaXuat reads 0, so its whole typed value
                    // counts as new.
                    DicDHBDaXuat.TryGetValue(CoreCols.GetLong(Cols.ID, g), out var daXuat);
                    var canXuat = slConLai - daXuat + valueNow;
                    if (canXuat > slTong) {
                        Msg.Warning($"Không được mua vượt so với đơn bán:\r\n    Số lượng đơn mua [{canXuat}], số lượng đơn bán [{slTong}]");
                        g.FinishEditing(true);
                    }
                }
            }
        }

        private void g_RowColChange(object sender, EventArgs e) {
        }
        #endregion
        #endregion

        /// <summary>
        /// Builds the export header from Entity.dtInfo with the builder's date-part and TongTien
        /// text steps, then shows the export.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dtInfoExport = ExportTableBuilder.WithInfo(Entity.dtInfo)
                .WithNgayThangNam()
                .WithTienBangChu(0, "TongTien")
                .Build();
            ShowExport(dtInfoExport);
        }

        /// <summary>
        /// Adds the chosen items with the header warehouse, tax rate and discount percent, then
        /// recomputes totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e) {
            FormSearchMaHang.ShowChonMaHangMua(this, (rows) => {
                PosUIHelper.ChonMaHang_Multi(g, Entity.dtItem, rows, strID1, cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue);
                TinhTongTien();
            });
        }

        /// <summary>
        /// True when either line-discount column is shown, which FormatGrid controls through
        /// CKHoaDonMua.
        /// </summary>
        private bool HasCK {
            get {
                return g.Column("CK").IsVisible || g.Column("TienCK").IsVisible;
            }
        }

        /// <summary>
        /// true marks the percent as the source, so the amount is derived from it; TinhTongTien
        /// then shows the grid's TienCK2 subtotal in txtTienCKMaster.
        /// </summary>
        private void txtCK_Validated(object sender, System.EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// false makes the typed amount the source for the percent; afterwards txtTienCKMaster is
        /// refilled from the TienCK2 subtotal.
        /// </summary>
        private void TxtTienCKMaster_Validated(object sender, EventArgs e) {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// All footer values are grid subtotals: total discount is TienCK plus TienCK2, and the
        /// amount due is the ThanhTien subtotal plus ChiPhi. For example TienCK 50, TienCK2 20,
        /// ThanhTien 1023 and ChiPhi 10 show discount 70, header discount 20 and total 1033.
        /// </summary>
        protected override void TinhTongTien() {
            double tienHang = g.GetSubTotal("TienHang");
            double thanhTien = g.GetSubTotal("ThanhTien");
            double tienThue = g.GetSubTotal("TienVAT");
            double tienCK1 = g.GetSubTotal("TienCK");
            double tienCK2 = g.GetSubTotal("TienCK2");
            txtTienHang.NumValue = tienHang;
            txtTienThue.NumValue = tienThue;
            double totalDisc = tienCK1 + tienCK2;
            // Bắt đầu gán giá trị
            txtTienCKMaster.NumValue = tienCK2;
            txtTienCK.NumValue = totalDisc;
            double chiPhi = g.GetSubTotal("ChiPhi");
            txtChiPhi.NumValue = chiPhi;
            txtTongTien.NumValue = thanhTien + chiPhi;
        }

        /// <summary>
        /// NgayTT becomes NgayLap plus the term's SoNgayTT, with 0 used when that value is empty or
        /// not a number.
        /// </summary>
        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            DataRow dr = cboMaKHTT.SelectedRow;
            if (dr != null)
            {
                // Update so ngay no
                int soNgayNo = Fields.ToInt(CoreCols.GetString("SoNgayTT", dr), 0);
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(soNgayNo);
            }
        }

        /// <summary>
        /// Nothing happens while the header row is missing, when the combo is empty and F4 is
        /// enabled, or when the header already holds the same warehouse; otherwise the change is
        /// passed to ProcessChangeKho for the grid lines.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e) {
            if ((cboMaKho.IsEmpty && BtnF4Enabled) || Entity.dtInfo == null || Entity.dtInfo.Rows.Count <= 0) { return; }
            if (CoreCols.GetString("MaKho", Entity.dtInfo.Rows[0]).Is(cboMaKho.SelectedValue)) { return; }

            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }

        /// <summary>
        /// Builds vỏ codes over the grid's table with the chosen price list, with redraw off during
        /// the work.
        /// </summary>
        private void BtnTaoMaVo_Click(object sender, EventArgs e)
        {
            try {
                g.Redraw = false;
                PosVoChai.ProcessMaVo(g.Table, cboMaBG.SelectedValue);
            }
            finally {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// A new NgayLap resets both the invoice date and the payment date to it, replacing any due
        /// date worked out from supplier or terms.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            dtpNgayHoaDon.Value = dtpNgayLap.Value;
            dtpNgayTT.Value = dtpNgayLap.Value;
        }

        private void g_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// Requires access to the payment-voucher form, then opens one prefilled from this
        /// supplier, ID2 and ID1.
        /// </summary>
        private void btnTaoPhieuChi_Click(object sender, EventArgs e) {
            if (!ModuleRegistry.CanAccessForm(nameof(S05F_PhieuChiTien_CCN))) {
                Msg.AccessDenied();
                return;
            }
            string MaKH = cboMaKH.SelectedValue;
            var ID2 = txtID2.Text;

            var pc = S05F_PhieuChiTien_CCN.FromHDMua(MaKH, ID2, Entity.ID1);
            MainUI.OpenForm(pc, false);
        }

        /// <summary>
        /// Opens a non-modal search over sales orders (hidden Type 4) for the current supplier;
        /// selections are always accepted, so orders for different customers can be combined.
        /// </summary>
        private void btnTimDHB_Click(object sender, EventArgs e) {
            var def = ReportDef.New("")
                .WithStore("S04S_GetList_DDHBan")
                .WithGrid("S04F_BK_DonDatHang.g")
                .WithSystemParam(true)
                .AddHidden("MaKH", SqlDbType.NVarChar, "")
                .ComboNVLapPhieu("NVLapPhieu", "N.Viên lập phiếu")
                .ComboNVKD("NVKD", "N.Viên kinh doanh")
                .AddHidden("Type", SqlDbType.Int, 4) //1: DH mua hàng; 4: DH bán hàng
                .ComboMaHang("MaHang", "Mã hàng")
                ;

            // Detail rows are the order lines still open for purchase (SoLuongHDMCL > 0), carrying
            // ID1Ref, ID2Ref and IDItemReft so each new line remembers its sales-order line.
            var sqlDetail = @";WITH dhm AS (
SELECT * FROM [dbo].[S04F_SL_DonHangBan]('','', @ID1)
)
  SELECT SoLuongCL=SoLuongHDMCL
 , dhm.SoLuongCW, dhm.SoLuongM2,  dhm.TenHD, dhm.SoLuongHDM, dhm.SoLuongCWHDM, dhm.SoLuongHDMCL, dhm.SoLuongCWHDMCL
 , itm.MaHang, itm.SoLuong, itm.GhiChu, itm.MaBienThe, itm.MaDVT, itm.MaDVTCW, itm.SoLuongCW, itm.HSQDCW, itm.DoDai, itm.DoRong, itm.SoLuongM2,itm.CongThuc
 , itm.TenHang2, itm.TenQuyCach
 ,TenHang=itm.TenHang2,dvt.TenDVT,DVT=itm.MaDVT,ID1Ref=dhm.ID1,ID2Ref=dhm.ID2,IDItemReft=itm.ID
 FROM dhm
 INNER JOIN S04T_DonDatHangBan_Item itm ON dhm.ID = itm.ID
 LEFT JOIN S00T_DonViTinh dvt ON itm.MaDVT=dvt.MaDVT
 WHERE dhm.SoLuongHDMCL > 0";

            var request = new SearchRequest {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = def,
                GridDetailName = "S04F_DonDatHangBan.gSearch",
                OnSelected = ctx => {
                    UIBlock.Block(this, () => {
                        this.Invoke(new MethodInvoker(() => {
                            frmDDH_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = selectedRows => {
                    return true;
                },
                SetParam = setParam => {
                    setParam("MaKH", cboMaKH.SelectedValue);
                },
                GetDetail = (getParam, ID1) => {
                    return Db.FetchTable(sqlDetail, "@ID1", SqlDbType.NVarChar, ID1);
                }
            };

            var frm = new SearchChungTu(request) {
                Owner = this
            };
            frm.Show();
        }

        /// <summary>
        /// Replaces all lines with the open sales-order lines picked: header fields come from the
        /// first order, each line's quantity is its remaining SoLuongHDMCL, and its price is the
        /// GiaBanSi of the matching scanner item or 0 when none is found.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx) {
            try {
                g.Redraw = false;
                Entity.ClearRows();
                var rowsInfo = ctx.rowsInfo;
                if (rowsInfo.Count > 0) {
                    var dr = rowsInfo[0];

                    txtID1Ref.Text = ctx.ID1;
                    txtID2Ref.Text = ctx.ID2;

                    cboMaKH.SelectedValue = dr.GetString(Cols.MaKH);
                    txtCK.NumValue = dr.GetDouble(Cols.CK);
                    txtDiaChi.Text = dr.GetString(Cols.DiaChi);
                    txtDienThoai.Text = dr.GetString(Cols.DienThoai);
                    cboThueSuat.SelectedValue = dr.GetString(Cols.ThueSuat);
                    txtGhiChu.Text = dr.GetString(Cols.GhiChu);
                }

                var listcolnew = DataUtil.GetColumns(ctx.dtItem, "ID");
                var maKho = cboMaKho.SelectedValue;
                var tenKho = cboMaKho.SelectedName;
                foreach (var item in ctx.rowsItem) {
                    DataRow newItem = Entity.dtItem.NewRow();

                    DataUtil.CopyRow(item, newItem, listcolnew);
                    var soLuongHDMCL = CoreCols.GetDouble("SoLuongHDMCL", item);
                    newItem["SoLuong"] = soLuongHDMCL;
                    newItem["MaDVT"] = CoreCols.GetString("DVT", item);
                    // The order name from TenHD is kept in Field4.
                    newItem["Field4"] = CoreCols.GetString("TenHD", item);
                    // => Gia
                    double donGia = 0;
                    var maHang = CoreCols.GetString("MaBienThe", item);
                    // The variant code is also written as MaHang, and the scanner lookup for the
                    // price uses that variant code.
                    CoreCols.SetValue(Cols.MaHang, newItem, maHang);
                    var foundItem = FindBarcodeRow(maHang);
                    if (foundItem != null) {
                        donGia = CoreCols.GetDouble("GiaBanSi", foundItem);
                    }
                    newItem["DonGia"] = donGia;
                    //<=
                    Entity.dtItem.Rows.Add(newItem);

                    newItem["STTien"] = 0;

                    // The cap for this sales-order line becomes the remaining quantity; for
                    // example 100 ordered with 60 already bought gives SoLuong 60 and a cap of 60.
                    DicDHBTong[CoreCols.GetLong(Cols.IDItemReft, item)] = soLuongHDMCL;

                    CoreCols.SetValue(Cols.MaKho, newItem, maKho);
                    CoreCols.SetValue(Cols.TenKho, newItem, tenKho);

                    // Computed columns are evaluated after the warehouse is set, with TienHang
                    // first and ThanhTien last.
                    g.Eval(newItem, Cols.TienHang);
                    g.Eval(newItem, Cols.TienCK2);
                    g.Eval(newItem, Cols.TienCK);
                    g.Eval(newItem, Cols.TienVAT);
                    g.Eval(newItem, Cols.ThanhTien);

                    // Each line adds a DonHangBan reference whose GhiChu lists every IDItemReft of
                    // the selection.
                    Entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, newItem),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, newItem),
                        FromLoai = VCTypes.DonHangBan,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
                    });
                }
                FormatGrid();
            }
            finally {
                g.Redraw = true;
            }
            g.Redraw = true;
            TinhTongTien();
        }

        /// <summary>
        /// Returns the first scanner-lookup row for the code, or null for an empty code or no
        /// match.
        /// </summary>
        private DataRow FindBarcodeRow(string maHang)
        {
            if (string.IsNullOrEmpty(maHang)) { return null; }
            DataTable dt = cboBarcode.FindByValue(maHang);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        /// <summary>
        /// Load Dic DHBan, DDHBan tren cac item
        /// </summary>
        private void LoadDicDHB() {
            var soHieuList = new List<string>();
            foreach (DataRow r in Entity.dtItem.Rows) {
                if (!r.CanAccess()) continue;
                var id1Ref = Convert.ToString(r[Cols.ID1Ref]);
                if (!string.IsNullOrEmpty(id1Ref) && !soHieuList.Contains(id1Ref)) {
                    soHieuList.Add(id1Ref);
                }
            }
            if (soHieuList.Count == 0) {
                return;
            }
            var parameters = new List<object>();
            var paramNames = new List<string>();
            // Each order gets its own parameter triple (name, type, value), so orders "A" and "B"
            // become the list "@ID1Ref0,@ID1Ref1" in the IN clause; the same parameter array
            // serves both queries.
            for (int i = 0; i < soHieuList.Count; i++) {
                string paramName = "@ID1Ref" + i;
                paramNames.Add(paramName);
                parameters.Add(paramName);
                parameters.Add(SqlDbType.NVarChar);
                parameters.Add(soHieuList[i]);
            }
            var soHieu = string.Join(",", paramNames);
            var sql = $@"
 SELECT ID1Ref=dhb.ID1,dhb.ID,dhb.SoLuong,isnull(sum(hdm.SoLuong),0) AS SoLuongDG
 FROM S04T_DonDatHangBan_Item dhb
 LEFT JOIN S03T_HoaDonMua_ITEM hdm ON dhb.ID1 = hdm.ID1Ref  AND dhb.ID =hdm.IDItemReft
 WHERE dhb.ID1 in ({soHieu})
 GROUP BY dhb.ID1,dhb.ID, dhb.SoLuong";

            var list = Db.FetchTable(sql, parameters.ToArray());

            foreach (DataRow r in list.Rows) {
                string idText = "";
                if (!r.IsNull("ID")) {
                    long id = Convert.ToInt64(r["ID"]);
                    idText = id.ToString();
                    DicDHBTong[id] = r.IsNull("SoLuong") ? 0 : Convert.ToDouble(r["SoLuong"]);
                }
                // A line with a null ID still gets a bought-quantity entry, under a key ending in
                // "_".
                var key = Convert.ToString(r["ID1Ref"]) + "_" + idText;
                DicDHBConLai[key] = r.IsNull("SoLuongDG") ? 0 : Convert.ToDouble(r["SoLuongDG"]);
            }

            var sql2 = $@"SELECT ID,SoLuong
 FROM S03T_HoaDonMua_ITEM
 WHERE ID1Ref in ({soHieu}) and ID is not null";
            var list2 = Db.FetchTable(sql2, parameters.ToArray());

            // Records each saved invoice line's quantity by its ID so ValidateHdmDhb can exclude a
            // line's old amount.
            foreach (DataRow r in list2.Rows) {
                DicDHBDaXuat[Convert.ToInt64(r["ID"])] = r.IsNull("SoLuong") ? 0 : Convert.ToDouble(r["SoLuong"]);
            }
        }

        private void cboID1Reft_aaItemChanged(object sender, EventArgs e) {

        }

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Footer amount boxes filled by TinhTongTien, plus the scanner group with its stock label
        /// and quantity box.
        /// </summary>
        private SydaraNumber txtTongTien;
        private SydaraNumber txtChiPhi;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtTienCK;
        private System.Windows.Forms.GroupBox grpBarcode;
        private StatusLabel lblTonKho;
        private BarcodeTextBox cboBarcode;
        private SydaraNumber txtSoLuong;

        /// <summary>
        /// Disposes designer components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also hooks the grid's RowColChange, AfterEdit, ValidateEdit,
        /// AfterAddRow and Click handlers and the form Load handler, marks MaHang and MaKho as
        /// required grid columns, and makes the scan quantity box read-only.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtChiPhi = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.grpBarcode = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.cboBarcode = new PrineVo.BarcodeTextBox();
            this.txtSoLuong = new PrineVo.SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpBarcode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtChiPhi);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtChiPhi, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(5, 211);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 421);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 379);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 379);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang,MaKho";
            this.g.Location = new System.Drawing.Point(-4, 36);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1226, 347);
            this.g.RowColChange += new System.EventHandler(this.g_RowColChange);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(31, 1);
            this.pnTop.Size = new System.Drawing.Size(1205, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 209);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(835, 375);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(840, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(380, 373);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 126;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongTien.Label = "Tổng tiền trả";
            this.txtTongTien.Location = new System.Drawing.Point(975, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(250, 26);
            this.txtTongTien.TabIndex = 10;
            // 
            // txtChiPhi
            // 
            this.txtChiPhi.aaForeColor = System.Drawing.Color.Black;
            this.txtChiPhi.aaLabelWidth = 78;
            this.txtChiPhi.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtChiPhi.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtChiPhi.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtChiPhi.BackColor = System.Drawing.Color.Transparent;
            this.txtChiPhi.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtChiPhi.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtChiPhi.Label = "Chi phí";
            this.txtChiPhi.Location = new System.Drawing.Point(766, 5);
            this.txtChiPhi.Name = "txtChiPhi";
            this.txtChiPhi.Size = new System.Drawing.Size(186, 26);
            this.txtChiPhi.TabIndex = 9;
            this.txtChiPhi.Visible = false;
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 102;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(170, 6);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(238, 26);
            this.txtTienHang.TabIndex = 7;
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.aaLabelWidth = 87;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(414, 4);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(173, 26);
            this.txtTienCK.TabIndex = 34;
            this.txtTienCK.Tag = "";
            // 
            // grpBarcode
            // 
            this.grpBarcode.Controls.Add(this.lblTonKho);
            this.grpBarcode.Controls.Add(this.cboBarcode);
            this.grpBarcode.Controls.Add(this.txtSoLuong);
            this.grpBarcode.Location = new System.Drawing.Point(0, -5);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Size = new System.Drawing.Size(1224, 40);
            this.grpBarcode.TabIndex = 10004;
            this.grpBarcode.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(243, 119, 53);
            this.lblTonKho.Location = new System.Drawing.Point(517, 15);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(141, 16);
            this.lblTonKho.TabIndex = 260;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaAcceptNextControl = false;
            this.cboBarcode.aaCodeWidth = 250;
            this.cboBarcode.aaLabel = "Quét Barcode / QR Code";
            this.cboBarcode.aaLabelWidth = 224;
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
            this.txtSoLuong.aaLabelWidth = 37;
            this.txtSoLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLuong.AllowEdit = false;
            this.txtSoLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            this.txtSoLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuong.ForeColor = System.Drawing.Color.FromArgb(243, 119, 53);
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new System.Drawing.Point(448, 11);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(64, 26);
            this.txtSoLuong.TabIndex = 33;
            this.txtSoLuong.Tag = "";
            // 
            // S03F_HoaDonMuaHang
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Name = "S03F_HoaDonMuaHang";
            this.Text = "HÓA ĐƠN MUA HÀNG";
            this.Load += new System.EventHandler(this.S03F_HoaDonMuaHang_Load);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

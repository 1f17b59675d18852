// Supplier return slip (phiếu trả hàng nhà cung cấp), opened by its callers with
// (ID1, copy): it mirrors the customer return slip S04F_PhieuTraHangKH and the purchase invoice
// S03F_HoaDonMuaHang, and saves to S03T_PhieuTraHangNCC_INFO / S03T_PhieuTraHangNCC_ITEM.
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using EvteRo.LotDate;
using EvteRo.Pos_Common;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_MuaHang
{
    /// <summary>
    /// Edits a supplier return slip made of header fields, which their attributes lay out in four
    /// panels, and a grid of returned lines held in the entity's dtItem. Lines are typed in,
    /// scanned, or copied from purchase invoices picked in the "Tìm hóa đơn mua" search, and each
    /// copied line keeps the invoice it came from. Grid edits and changes to tax or discount all
    /// recompute the totals from grid subtotals through TinhTongTien. Saving runs BeforeSave
    /// (period lock, totals, validation), then PrepareSaveData to fill the rows, then Save, which
    /// writes both tables and recomputes the payables of the linked purchase invoices.
    /// </summary>
    [MenuForm("lblS303_PhieuTraHang")]
    public class S03F_PhieuTraHangNCC : SydaraChungTu
    {
        #region Controls
        /// <summary>
        /// The three footer totals are not laid out from field attributes: InitializeComponent
        /// builds them and puts them in pnlBottom. TinhTongTien is the only code that writes their
        /// values.
        /// </summary>
        private SydaraNumber txtTienHang;
        private SydaraNumber txtTienCK;
        private SydaraNumber txtTongTien;

        /// <summary>
        /// Picking a supplier here fires cboMaKH_aaItemSelected, which fills address, phone,
        /// currency and, when the supplier has one, the price list.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label = "Nhà cung cấp", Width = FieldWidth.Double)] public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Double)] public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Single)] public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Single)] public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho xuất", Width = FieldWidth.Single)] public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("GhiChu", Label = "Ghi chú", Width = FieldWidth.Double)] public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)] public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)] public DateEditor dtpNgayLap { get; set; }

        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.Single)] public SydaraNumber txtCK { get; set; }

        /// <summary>
        /// Holds the discount amount spread from the header, and has no label of its own. Setupform
        /// sets its label width to 0 so it sits beside the % CK field.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.Single)] public SydaraNumber txtTienCKMaster { get; set; }

        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Label = "Thuế suất", Width = FieldWidth.Single)] public SydaraComboBox cboThueSuat { get; set; }

        /// <summary>
        /// TienThue is computed rather than typed. cboThueSuat_aaItemChanged fills it, and
        /// TinhTongTien overwrites it with the grid's VAT subtotal.
        /// </summary>
        [FieldTRight("TienThue", Label = "", Width = FieldWidth.Single, Editable = false)] public SydaraNumber txtTienThue { get; set; }

        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)] public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("SoHoaDon", Label = "Số H.Đơn", Width = FieldWidth.Double)] public TextEditor txtSoHoaDon { get; set; }

        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth.Double)] public TextEditor txtSoSeri { get; set; }

        [FieldBLeft("NgayHoaDon", Label = "Ngày H.Đơn", Width = FieldWidth.Double)] public DateEditor dtpNgayHoaDon { get; set; }

        [FieldBLeft("NguoiLienHe", Label = "Người liên hệ", Width = FieldWidth.Double)] public TextEditor txtNguoiLienHe { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)] public DateEditor dtpNgayHT { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)] public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Double)] public SydaraComboBox cboMaNVLap { get; set; }

        /// <summary>
        /// Filled from the picked purchase invoice in frmHDM_SelectItem. SetEnableControl keeps it
        /// locked in every mode.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Label = "ID1Reft", Width = FieldWidth.Double)] public TextEditor txtID1Ref { get; set; }

        [FieldBRightReadOnly("ID2Ref", Label = "ID2Reft", Width = FieldWidth.Double)] public TextEditor txtID2Ref { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)] public TextEditor txtMaCNBP { get; set; }
        #endregion Controls

        /// <summary>
        /// The order of this list sets the order in which the four attribute groups of fields are
        /// placed.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.TLeft, FieldCategory.TRight, FieldCategory.BLeft, FieldCategory.BRight };
        }

        /// <summary>
        /// Opens a new slip that is not a copy.
        /// </summary>
        public S03F_PhieuTraHangNCC() : this("", false) { }

        public S03F_PhieuTraHangNCC(string ID1 = "", bool copy = false)
        {
            InitializeComponent();

            // The grid handlers are attached before the entity exists. They only run on user
            // edits, and by then Entity is set.
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;

            // Examples of the mode chosen below: an empty ID1 gives Normal, so the slip is
            // editable; ID1 "X" with copy false gives ReadOnly until the user starts an edit.
            entity = new TraHangNccEntity(ID1, copy);
            // The entity leaves Mode alone: a new or copied slip opens editable, a saved one
            // read-only, as the purchase invoice does.
            Mode = string.IsNullOrEmpty(ID1) || IsCopy ? Status_Form.Normal : Status_Form.ReadOnly;
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> buttons = base.GetToolbarButtons();
            // Adds the purchase invoice search next to the base buttons. SetEnableControl turns it
            // on or off together with the other edit controls.
            buttons.Add(ButtonEvent.WithClick("btnTimHD", "Tìm hóa đơn mua", btnTimHD_Click));
            return buttons;
        }

        #region Save
        protected override bool PreEdit()
        {
            // Returning false here stops the slip from entering edit mode when CheckKhoaSo reports
            // true.
            if (Entity.CheckKhoaSo())
                return false;

            return base.PreEdit();
        }

        protected override bool BeforeSave()
        {
            // Existing slips were checked for a locked period in PreEdit.
            if (IsNewForm && Entity.CheckKhoaSo())
                return false;

            // Totals are recomputed before validation so that the header amounts written by the
            // save match the grid, even when no edit event has run since the last change.
            TinhTongTien();

            string sError = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(sError))
            {
                // All messages are gathered into one warning, and a false return stops the save.
                Msg.Warning(sError);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Builds one message string from every failed check and moves focus to the first failing
        /// header control. The result is empty when every check passes.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string sError = "";
            Control focus = null;

            if (txtID2.IsMissingID2) { sError = "Chưa nhập mã phiếu.\r\n"; focus = focus ?? txtID2; }
            string sTrueID2 = "";
            if (!txtID2.IsValidNhapMa(ref sTrueID2)) { sError += "Mã phiếu " + sTrueID2 + "\r\n"; focus = focus ?? txtID2; }
            if (cboMaKH.IsEmpty) { sError += "Chưa chọn nhà cung cấp.\r\n"; focus = focus ?? cboMaKH; }
            if (cboMaKho.IsEmpty) { sError += "Chưa chọn kho hàng.\r\n"; focus = focus ?? cboMaKho; }
            if (g.IsEmpty) sError += "Chưa nhập hàng hoá.\r\n";

            // Only rows that DataUtil.CanAccess accepts are checked. The same filter is used when
            // the rows are stamped in GetDataForSave.
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr))
                    continue;

                // A line without MaBienThe returns the text gathered so far at once. The NgayHT
                // check and the focus move below are then not reached.
                if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaBienThe, dr)))
                {
                    sError += CoreCols.GetString(Cols.MaHang, dr) + " Chưa nhập mã hàng.";
                    return sError;
                }
                // A missing unit is reported once, however many lines lack it, because the loop
                // stops at the first one.
                if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaDVT, dr))) { sError += "Lưới dữ liệu chưa nhập ĐVT."; break; }
            }

            if (dtpNgayHT.IsEmpty) { sError += "Ngày HT không được để trống."; focus = focus ?? dtpNgayHT; }

            focus?.Focus();
            return sError;
        }

        protected override void PrepareSaveData()
        {
            GetDataForSave();
            // LoaiCT is set after GetDataForSave so that every save stores the supplier-return
            // document type.
            dtInfo.Rows[0]["LoaiCT"] = VCTypes.TraHangNCC;
        }

        private void GetDataForSave()
        {
            // Huy is set to 0 on the header and on every line, so each save stores the slip as not
            // cancelled.
            dtInfo.Rows[0]["Huy"] = 0;

            // An empty currency falls back to the system's base currency. A currency that was
            // picked is kept as it is.
            if (cboMaTien.IsEmpty)
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;

            // Without multi-currency the exchange rate is stored as 1.
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            string maKhoMaster = cboMaKho.SelectedValue;
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr))
                    continue;

                // Each line is stamped with the slip's ID1, including lines copied from an
                // invoice, so the rows reference this slip's ID1.
                dr["ID1"] = Entity.ID1;
                dr["Huy"] = 0;
                // A line without its own warehouse goes out of the header warehouse.
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                    dr["MaKho"] = maKhoMaster;
            }
        }

        /// <summary>
        /// Both lookups use the same ID1. The first list gives the invoices linked before the
        /// write, and the second gives those linked after it. An invoice dropped from the slip
        /// therefore still has its payable recomputed. An invoice kept on the slip appears in both
        /// lists.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            // The payables of the invoices the slip's lines came from before the save and after it are
            // recomputed (less the lines returned), as the customer return does with the receivables.
            List<string> idList = PosMuaHangs.GetHoaDonMuaOfTraHangNCC(db, Entity.ID1);

            // The header is written before the lines. Both tables go through the same DbExecutor
            // as the payable update.
            db.UpdateTable("select * from S03T_PhieuTraHangNCC_INFO", dtInfo);
            db.UpdateTable("select * from S03T_PhieuTraHangNCC_ITEM", dtItem);

            idList.AddRange(PosMuaHangs.GetHoaDonMuaOfTraHangNCC(db, Entity.ID1));
            PosMuaHangs.UpdateCongNoPhaiTra_HDM(db, idList);
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // A true result from CheckKhoaSo stops the delete, in the same way it stops editing in
            // PreEdit.
            if (Entity.CheckKhoaSo())
                return;

            PosMuaHangs.DeleteTraHangNCC(Entity.ID1, Entity.ID2, DoClose);
            // The totals are refreshed after the delete call, whatever that call did to the form.
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        #endregion Save

        #region Form setup
        protected override void Setupform()
        {
            // Fills the status dropdown with the statuses of the supplier-return document type.
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, VCTypes.TraHangNCC);

            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
            dtpNgayLap.Validated += dtpNgayLap_Validated;
            txtCK.Validated += txtCK_Validated;
            // A change to the VAT amount only triggers a recompute. TinhTongTien then sets the
            // amount back to the grid's VAT subtotal.
            txtTienThue.Validated += (s, e) => TinhTongTien();

            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;

            // Choosing an item in the grid's item lookup calls sfBarcode_aaItemSelected, the same
            // path a scanned barcode takes.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);

            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            // The unit price column gets the purchase price history lookup as its editor.
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");
        }

        /// <summary>
        /// Only btnTimHD follows IsEnable. The listed fields stay read-only in every mode because
        /// their values are computed or filled by code.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            QuickButtonEnabled("btnTimHD", IsEnable);
            if (cboMaNVLap != null) cboMaNVLap.AllowEdit = false;
            if (txtTongTien != null) txtTongTien.AllowEdit = false;
            if (txtTienThue != null) txtTienThue.AllowEdit = false;
            if (txtTienHang != null) txtTienHang.AllowEdit = false;
            if (txtTienCK != null) txtTienCK.AllowEdit = false;
            if (txtID1Ref != null) txtID1Ref.AllowEdit = false;
            if (txtID2Ref != null) txtID2Ref.AllowEdit = false;
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S03F_PhieuTraHangNCC.g");
            // Formats the footer totals and the discount fields as amounts. FormatGrid also runs
            // again after invoice lines are copied in.
            SydaraNumber.SetFormatThanhTien(this.txtTienHang, this.txtTienThue, this.txtTongTien, this.txtTienCK, this.txtCK);
        }

        /// <summary>
        /// Totals come from the grid: goods, line VAT, line discount plus the header-spread
        /// discount. TienCKMaster follows TienCK2 only when that is above zero.
        /// </summary>
        protected override void TinhTongTien()
        {
            // Each value is the sum of one grid column over the lines.
            double tienHang = g.GetSubTotal("TienHang");
            double thanhTien = g.GetSubTotal("ThanhTien");
            double tienCK = g.GetSubTotal("TienCK");
            double tienCK2 = g.GetSubTotal("TienCK2");
            double tienVAT = g.GetSubTotal("TienVAT");
            txtTienHang.NumValue = tienHang;
            txtTongTien.NumValue = thanhTien;
            txtTienThue.NumValue = tienVAT;
            // The total discount adds the line discounts to the discount spread from the header.
            // For example, TienCK 10 and TienCK2 5 give 15.
            txtTienCK.NumValue = tienCK + tienCK2;
            // When TienCK2 is 0, TienCKMaster keeps its previous value instead of dropping to 0.
            // For example, TienCK2 5 sets it to 5, and a later TienCK2 of 0 leaves it at 5.
            if (tienCK2 > 0.0)
                txtTienCKMaster.NumValue = tienCK2;
        }

        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboMaKH.Focus();
            // A new slip is credited to the signed-in employee. SetEnableControl keeps that field
            // locked so the value cannot be changed.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;

            // SysList.Populate runs before the three dates are set, so it cannot overwrite them
            // with its own values.
            SysList.Populate(this);

            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            dtpNgayHoaDon.Value = DateTime.Now;
        }

        protected override void ReadOnlyMode()
        {
            // The slip code can only be typed on a new slip. It stays locked in both read-only and
            // edit mode.
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            cboMaKH.Focus();
        }

        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            // Recomputes the footer totals from the loaded lines, because the loaded data does not
            // fill those controls.
            TinhTongTien();
        }
        #endregion Form setup

        #region Events
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            // A cleared supplier empties the address and phone but leaves the currency and price
            // list as they were.
            DataRow dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                return;
            }

            txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
            // The currency follows the supplier, and an empty value clears the selection.
            cboMaTien.SelectedValue = Fields.ToText(dr["MaTien"], "");

            // A supplier without a price list keeps the one picked by hand.
            string bgId = CoreCols.GetString(Cols.MaBG, dr);
            if (!string.IsNullOrEmpty(bgId))
                cboMaBG.SelectedValue = bgId;
        }

        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            // Recomputes VAT from the newly chosen rate through the helper, then refreshes the
            // totals from the grid.
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            // Spreads the header % CK over the lines through the helper; Entity.IsViewMode is
            // passed to it. The totals are then read back from the grid.
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            // Only a new slip has its invoice date follow the creation date.
            if (IsNewForm)
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
        }

        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            // A new line gets zero quantity, price and amounts so that the subtotals see numbers.
            // Its warehouse is preset from the header.
            g[e.Row, "ID1"] = Entity.ID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "DonGia"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "CK"] = 0;
            g[e.Row, "TienCK"] = 0;
            g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
            g[e.Row, "TenKho"] = cboMaKho.SelectedName;
            // The header tax rate is parsed from the combo's value name, with 0 when it is empty.
            // It is handed to the helper together with the header % CK.
            PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.aaValueName, 0.0), txtCK.NumValue);
        }

        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                // Redraw is switched off during the updates, and the finally block below turns it
                // back on and recomputes the totals even when a helper throws.
                g.Redraw = false;
                string col = g.Cols[e.Col].Name;
                // After a quantity edit the helper moves the caret to the DonGia column.
                if (CoreCols.Is("SoLuongCW", col))
                    PosUIHelper.StartEditAfterGia(g, "DonGia", -1);

                // Goods go out of stock on a supplier return, so lots are checked as an issue.
                LotDateHelper.AfterEditXuat(g, col);
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Runs for a scanned barcode and for an item picked in the grid lookup. It returns at once
        /// on a null row.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;

            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "DonGia");
            // The warehouse for the line is resolved from the editor text, with the header
            // warehouse combo passed along.
            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            // The caret then moves to SoLuong so the quantity can be entered next.
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
        }
        #endregion Events

        #region Search purchase invoices
        private void btnTimHD_Click(object sender, EventArgs e)
        {
            // The hidden Type and LoaiCT parameters limit the master list to purchase invoices.
            // The three combos let the user filter it by supplier, warehouse and employee.
            ReportDef reportDef = ReportDef.New(string.Empty)
                .WithStoreMaster("sp_GetList_Master")
                .WithGrid("S03F_BK_HoaDonMuaHang_HDMH.g")
                .WithSystemParam(true, true, true, true)
                .ComboNCC("MaKH", "Nhà cung cấp", "", true)
                .ComboKhoHang("MaKho", "Kho hàng", "", true)
                .ComboNhanVien("NVLP", "NV Lập phiếu", "", true)
                .AddHidden("Type", SqlDbType.Int, (int)PosBKMasterType.HoaDonMua)
                .AddHidden("LoaiCT", SqlDbType.NVarChar, "HDMH");

            // The search opens already filtered to the supplier on this slip. GetDetail loads the
            // lines of each chosen invoice in the user's language. The chosen rows come back
            // through frmHDM_SelectItem.
            SearchChungTu frmHDM = new SearchChungTu(new SearchRequest
            {
                ReportMaster = reportDef,
                GridDetailName = "S03F_HoaDonMuaHang.g",
                OnSelected = frmHDM_SelectItem,
                SetParam = (setParam) => setParam("MaKH", cboMaKH.SelectedValue),
                GetDetail = (getParam, ID1) => Db.FetchTable("S03S_GetDataItem_HoaDonMuaHang",
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language)
            });

            // The search window is shown without blocking. It has this form as its owner, and
            // control returns here through the OnSelected callback.
            frmHDM.Owner = this;
            frmHDM.Show();
        }

        /// <summary>
        /// The picked purchase invoices replace the slip's lines. Each line keeps the invoice it
        /// came from in MaHDMua and the Ref columns.
        /// </summary>
        private void frmHDM_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                // The current lines are cleared before the invoice lines are copied in.
                Entity.ClearRows();

                if (ctx.rowsInfo.Count > 0)
                {
                    // Only the first chosen invoice header fills the supplier, reference, address,
                    // phone, tax rate and % CK.
                    DataRow drInfo = ctx.rowsInfo[0];
                    cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, drInfo);
                    txtID1Ref.Text = ctx.ID1;
                    txtID2Ref.Text = ctx.ID2;
                    txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, drInfo);
                    txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, drInfo);
                    cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, drInfo);
                    txtCK.NumValue = CoreCols.GetDouble(Cols.CK, drInfo);
                }

                List<string> cols = DataUtil.GetColumns(ctx.dtItem);
                foreach (DataRow item in ctx.rowsItem)
                {
                    DataRow drNew = Entity.dtItem.NewRow();
                    // Copies only the columns that the invoice detail table has. Every column set
                    // after this overrides the copied value.
                    DataUtil.CopyRow(item, drNew, cols);

                    string id1Hd = CoreCols.GetString(Cols.ID1, item);
                    string id2Hd = CoreCols.GetString(Cols.ID2, item);
                    double idHd = CoreCols.GetDouble(Cols.ID, item);

                    // The copied line's warehouse is replaced by the slip's header warehouse.
                    drNew["MaKho"] = cboMaKho.SelectedValue;
                    drNew["TenKho"] = cboMaKho.SelectedName;
                    drNew["STTien"] = 0;
                    PosUIHelper.SetDvt(item, drNew, "DVT");
                    // MaHDMua and ID1Ref both take the invoice ID1. Save later gathers the
                    // invoices through GetHoaDonMuaOfTraHangNCC.
                    CoreCols.SetValue("MaHDMua", drNew, id1Hd);
                    CoreCols.SetValue(Cols.ID1Ref, drNew, id1Hd);
                    CoreCols.SetValue(Cols.ID2Ref, drNew, id2Hd);
                    CoreCols.SetValue(Cols.IDItemReft, drNew, idHd);
                    drNew["ID1"] = Entity.ID1;

                    // The row is added to the table before it is evaluated. The amounts are
                    // evaluated in this order: goods, spread discount, line discount, VAT and line
                    // total.
                    Entity.dtItem.Rows.Add(drNew);
                    g.Eval(drNew, Cols.TienHang);
                    g.Eval(drNew, Cols.TienCK2);
                    g.Eval(drNew, Cols.TienCK);
                    g.Eval(drNew, Cols.TienVAT);
                    g.Eval(drNew, Cols.ThanhTien);

                    // One reference is added for each copied line, so a single invoice may be
                    // listed several times. GhiChu holds every ID of the detail table joined with
                    // commas, the same text on each entry.
                    Entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = id1Hd,
                        FromID2 = id2Hd,
                        FromLoai = VCTypes.HoaDonMua,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.ID, ",")
                    });
                }
                FormatGrid();
                TinhTongTien();
            }
            finally
            {
                g.Redraw = true;
            }
        }
        #endregion Search purchase invoices

        private void PrintBC()
        {
            DataSet ds = new DataSet();
            // Copies keep the report's extra name columns off the entity's tables.
            DataTable info = Entity.dtInfo.Copy();
            info.TableName = "dtInfo";
            DataTable items = Entity.dtItem.Copy();
            items.TableName = "dtItem";
            DataUtil.AddColumn(info, "TenKH");
            DataUtil.AddColumn(info, "TenNVLap");
            // Assumes the header table has its first row, as the save routines also do.
            DataRow dr = info.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            ds.Tables.Add(info);
            ds.Tables.Add(items);
            // The form's Name is passed to ShowReport together with the filled DataSet.
            frmReport.ShowReport(this, ds, Name);
        }

        #region Designer
        /// <summary>
        /// Builds only the three footer totals and the form size. The header fields and the grid
        /// are set up through the field attributes and Setupform.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtTienHang = new SydaraNumber();
            this.txtTienCK = new SydaraNumber();
            this.txtTongTien = new SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Size = new System.Drawing.Size(1240, 35);
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaLabelWidth = 80;
            this.txtTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(494, 5);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(206, 27);
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaLabelWidth = 95;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.txtTienCK.Label = "Tổng tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(720, 5);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(267, 27);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(1003, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 27);
            // 
            // S03F_PhieuTraHangNCC
            // 
            this.ClientSize = new System.Drawing.Size(1240, 673);
            this.Name = "S03F_PhieuTraHangNCC";
            this.Text = "PHIẾU TRẢ HÀNG NHÀ CUNG CẤP";
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion Designer
    }
}

/*
 * Runs a purchase-order form whose data is one header row in Entity.dtInfo and item rows in
 * Entity.dtItem, with header columns bound to editor properties through field attributes. Items
 * arrive in three ways: FromDHBan calls a stored procedure, FromYCMH copies a caller-supplied
 * DataTable, and btnTimHD opens a search window whose selection replaces the items. Each import
 * also appends IDRefItem entries to Entity.IDRefs. Footer totals are rebuilt by TinhTongTien after
 * nearly every grid edit, import, discount or tax change. Editing, deleting and saving are gated
 * by CheckKhoaSo, the TrangThaiCT status and the result of PosMuaHangs.GetHDMOfDHM for strID1, and
 * Save writes the header before the items.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_MuaHang
{
    [PrineVo.MenuFormAttribute("lblS301_DonDatHangMua")]
    public partial class S03F_DonDatHangMua : PrineVo.Forms.SydaraFormChungTu
    {
        // Các bill từ trạm bán hàng pts được load
        public System.Action<S03F_DonDatHangMua> OnLoadDHB;

        /// <summary>
        /// Chains to the main constructor with an empty MaPhieu and copy false, so the empty-code
        /// test there always picks New mode.
        /// </summary>
        public S03F_DonDatHangMua() : this("", false) { }

        /// <summary>
        /// MaPhieu and copy are passed to DonHangMuaEntity. Mode is New when MaPhieu is null or
        /// empty, or when IsCopy is true; otherwise it is View. The test reads IsCopy rather than
        /// the copy argument, so it sees whatever IsCopy reports once entity has been assigned.
        /// </summary>
        public S03F_DonDatHangMua(string MaPhieu, bool copy)
        {
            // Runs before the entity is created, so the footer number controls already exist and
            // g's AfterEdit, ValidateEdit and AfterAddRow handlers are already attached.
            this.InitializeComponent();
            this.entity = new DonHangMuaEntity(MaPhieu, copy);
            Mode = string.IsNullOrEmpty(MaPhieu) || IsCopy
                ? PrineVo.Status_Form.New
                : PrineVo.Status_Form.View;
        }

        #region Form field mapping
        /// <summary>
        /// The field attribute names a header column, a label and a width. Its TLeft, TRight, BLeft
        /// or BRight prefix matches one of the four FieldCategory values that GetPanels returns.
        /// </summary>
        [PrineVo.Forms.FieldTRight("ID2", Label = "Mã phiếu", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtID2 { get; set; }

        [PrineVo.Forms.FieldTRight("NgayLap", Label = "Ngày lập", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.DateTimeEditor dtpNgayLap { get; set; }

        [PrineVo.Forms.FieldTRight("CK", Label = "% Chiết khấu", Width = PrineVo.Forms.FieldWidth.Third)]
        public PrineVo.SydaraNumber txtCK { get; set; }

        [PrineVo.Forms.FieldTRight("TienCKMaster", Label = "Tiền CK", Width = PrineVo.Forms.FieldWidth.Third)]
        public PrineVo.SydaraNumber txtTienCKMaster { get; set; }

        /// <summary>
        /// When a field attribute takes a second type argument, that argument is a lookup handler.
        /// Setupform assigns the same handler types to LookupKey for cboMaKH, cboMaTien, cboMaBG
        /// and cboThueSuat, but not for cboMaNVLap.
        /// </summary>
        [PrineVo.Forms.FieldTRight("ThueSuat", typeof(EvteRo.Lookup.Handlers.LookupThueSuat), Label = "Thuế suất", Width = PrineVo.Forms.FieldWidth.Third)]
        public PrineVo.SydaraComboBox cboThueSuat { get; set; }

        [PrineVo.Forms.FieldTRight("TienThue", Label = "Tiền thuế", Width = PrineVo.Forms.FieldWidth.Third)]
        public PrineVo.SydaraNumber txtTienThue { get; set; }

        [PrineVo.Forms.FieldTLeft("MaKH", typeof(EvteRo.Lookup.Handlers.LookupNhaCungCap), Label = "Khách hàng", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.SydaraComboBox cboMaKH { get; set; }

        [PrineVo.Forms.FieldTLeft("TenHD", Label = "Tên HD", Width = PrineVo.Forms.FieldWidth.Third)]
        public PrineVo.TextEditor txtTenHD { get; set; }

        [PrineVo.Forms.FieldTLeft("MaBG", typeof(EvteRo.Lookup.Handlers.LookupBangGiaMua), Label = "Bảng giá", Width = PrineVo.Forms.FieldWidth.Third)]
        public PrineVo.SydaraComboBox cboMaBG { get; set; }

        [PrineVo.Forms.FieldTLeft("DiaChi", Label = "Địa chỉ", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtDiaChi { get; set; }

        [PrineVo.Forms.FieldTLeft("DienThoai", Label = "Điện thoại", Width = PrineVo.Forms.FieldWidth.Third)]
        public PrineVo.TextEditor txtDienThoai { get; set; }

        [PrineVo.Forms.FieldTLeft("NgayGiao", Label = "Ngày giao", Width = PrineVo.Forms.FieldWidth.Third)]
        public PrineVo.DateTimeEditor dtpNgayGiao { get; set; }

        [PrineVo.Forms.FieldTLeft("GhiChu", Label = "Ghi chú", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtGhiChu { get; set; }

        // BORDER BOTTOM LEFT
        [PrineVo.Forms.FieldBLeft("ID1Ref", Label = "Chứng từ gốc", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtID1Ref { get; set; }

        [PrineVo.Forms.FieldBLeft("MaNVLap", typeof(EvteRo.Lookup.Handlers.LookupNhanVien), Label = "NV Lập", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.SydaraComboBox cboMaNVLap { get; set; }

        [PrineVo.Forms.FieldBLeft("Field1", Label = "Trường mở rộng 1", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtField1 { get; set; }

        [PrineVo.Forms.FieldBLeft("Field2", Label = "Trường mở rộng 2", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtField2 { get; set; }

        [PrineVo.Forms.FieldBLeft("Field3", Label = "Trường mở rộng 3", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtField3 { get; set; }

        [PrineVo.Forms.FieldBRight("ID2Ref", Label = "Số CT gốc", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtID2Ref { get; set; }

        [PrineVo.Forms.FieldBRight("MaTien", typeof(EvteRo.Lookup.Handlers.LookupTyGia), Label = "Loại tiền", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.SydaraComboBox cboMaTien { get; set; }

        [PrineVo.Forms.FieldBRight("MaCNBP", Label = "Chi nhánh", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtMaCNBP { get; set; }

        [PrineVo.Forms.FieldBRight("LoaiCT", Label = "Loại CT", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtLoaiCT { get; set; }

        /// <summary>
        /// Unlike the other combos this is a DropdownEditor. Setupform fills it through
        /// LookupTrangThaiCT with the entity counter's MaCounter, and PreEdit refuses editing when
        /// the TrangThaiCT column holds "Close".
        /// </summary>
        [PrineVo.Forms.FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set; }

        [PrineVo.Forms.FieldBRight("NgayHT", Label = "Ngày HT", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.DateTimeEditor dtpNgayHT { get; set; }

        [PrineVo.Forms.FieldBRight("KhoaSo", Label = "Khóa sổ", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.AdaCheckBox chkKhoaSo { get; set; }

        [PrineVo.Forms.FieldBRight("Field4", Label = "Trường mở rộng 4", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtField4 { get; set; }

        [PrineVo.Forms.FieldBRight("Field5", Label = "Trường mở rộng 5", Width = PrineVo.Forms.FieldWidth.Half)]
        public PrineVo.TextEditor txtField5 { get; set; }
        #endregion

        /// <summary>
        /// Returns the categories in the order T_Left, T_Right, B_Left, B_Right. Every field
        /// attribute above uses one of these four.
        /// </summary>
        protected override System.Collections.Generic.List<PrineVo.Forms.FieldCategory> GetPanels()
        {
            return new System.Collections.Generic.List<PrineVo.Forms.FieldCategory>
            {
                PrineVo.Forms.FieldCategory.T_Left,
                PrineVo.Forms.FieldCategory.T_Right,
                PrineVo.Forms.FieldCategory.B_Left,
                PrineVo.Forms.FieldCategory.B_Right
            };
        }

        /// <summary>
        /// Starts from the base toolbar and appends this form's extra buttons after the base ones.
        /// </summary>
        protected override System.Collections.Generic.List<PrineVo.ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();
            // The button that searches purchase requests is always added, and its click handler is
            // btnTimHD_Click.
            list.Add(PrineVo.ButtonEvent.WithClick("btnTimHD", "Tìm YC mua hàng", this.btnTimHD_Click));
            // The multi-item picker button appears only when the AP_ChonNhieuMaHangChungTu setting
            // is true. Without it, btnChonMaHang_Click cannot be reached from the toolbar.
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                list.Add(PrineVo.ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", this.btnChonMaHang_Click));
            }
            return list;
        }

        protected override bool PreEdit()
        {
            // Editing is refused here when the book is locked or the status is "Close".
            // Either condition on its own refuses the edit.
            if (entity.CheckKhoaSo() || TalriRo.CoreCols.GetString(TalriRo.Cols.TrangThaiCT, Entity.dtInfo.Rows[0]).Equals("Close"))
            {
                PrineVo.Views.Msg.Warning("Đơn hàng đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !");
                return false;
            }
            // This runs only after the lock and status checks pass. A null or empty result from
            // GetHDMOfDHM lets editing go ahead with no prompt. A non-empty value is shown to the
            // user inside both messages below.
            var sHDM = PosMuaHangs.GetHDMOfDHM(this.strID1);
            if (!string.IsNullOrEmpty(sHDM))
            {
                // When ChoSuaDHMDaLapHDM is on, the user's answer to the question decides, and
                // only Yes allows editing. When it is off, a warning is shown and editing is
                // always refused.
                if (PosThietLap.ChoSuaDHMDaLapHDM)
                {
                    if (PrineVo.Views.Msg.Question("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + sHDM + " , bạn có muốn sửa một số thông tin ", "") == System.Windows.Forms.DialogResult.Yes)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                PrineVo.Views.Msg.Warning("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + sHDM + " , không được phép chỉnh sửa ");
                return false;
            }
            return true;
        }

        // Từ trạm 
        public void FromDHBan(string id1List, string id2List,string id1)
        {
            
            // Hands g.Table and both lists to PopulateDHBan. That method appends rows to
            // Entity.dtItem and recalculates the totals itself, so callers need no follow-up call.
            this.PopulateDHBan(this.g.Table, id1List,id2List, id1);
        }


        // Hỗ trợ tạo từ YCMH 
        public void FromYCMH(string makh, System.Data.DataTable dtbInput, string VcTypeReft = "YCMH",string GhiChu= "Tạo từ yêu cầu mua hàng")
        {
            // A null table returns before anything changes, so the header GhiChu and the customer
            // combo keep their values. An empty table still sets GhiChu and the customer.
            if (dtbInput == null)
            {
                return;
            }

            // Writes the GhiChu argument into the header row. When the caller omits it, the
            // default text is used.
            TalriRo.CoreCols.SetValue("GhiChu", this.Entity.drInfo, GhiChu);

            var dt = this.Entity.dtItem;

            string id1RefKey;
            string id2RefKey;
            int idpro;
            // The full column list of dtbInput is handed to CopyRow for every input row.
            // copyColumns refers to the same list object.
            var exceptColumns = PrineVo.DataUtil.GetColumns(dtbInput);
            var copyColumns = exceptColumns;
            foreach (System.Data.DataRow dr in dtbInput.Rows)
            {
                id1RefKey = TalriRo.CoreCols.GetString("ID1Ref", dr);
                id2RefKey = TalriRo.CoreCols.GetString("ID2Ref", dr);
                idpro = TalriRo.CoreCols.GetInt("IDItemReft", dr);

                var drNew = dt.NewRow();
                PrineVo.DataUtil.CopyRow(dr, drNew, copyColumns);

                // Hàm bổ sung add đvt của mã hàng vào drNew
                var dvt = PosUIHelper.SetDvt(dr, drNew, "DVT");
                // After CopyRow, the item's GhiChu is overwritten with the source row's ID2Ref,
                // and ID1 is forced to this form's strID1, so each copied row belongs to the
                // current document whatever ID1 the source carried.
                TalriRo.CoreCols.SetValue("GhiChu", drNew, id2RefKey);
                TalriRo.CoreCols.SetValue("ID1", drNew, this.strID1);


                dt.Rows.Add(drNew);
                // Adds one IDRefItem per input row, with FromLoai taken from VcTypeReft ("YCMH" by
                // default). Two input rows with the same ID1Ref and ID2Ref produce two separate
                // entries.
                this.Entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem
                {
                    FromID1 = id1RefKey,
                    FromID2 = id2RefKey,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
            // Runs after the loop, so the customer is set even when dtbInput has rows with no
            // usable data.
            cboMaKH.SelectedValue = makh;
        }
        private void PopulateDHBan(System.Data.DataTable dt, string id1List, string id2List, string ID1)
        {
            try
            {
                // Redraw stays off while rows are added. The finally block turns it back on and
                // recalculates totals, even if the fetch or a row copy throws.
                this.g.Redraw = false;
                // The whole id1List goes in as one @ID1 value, along with the form's language and
                // @Type 0 sent as NVarChar.
                var dtFromSp = PrineVo.Db.FetchTable("S03S_GetItem_DHMua_FromDHBan",
                    "@ID1", System.Data.SqlDbType.NVarChar, id1List,
                    "@lang", System.Data.SqlDbType.NVarChar, this.lg,
                    "@Type", System.Data.SqlDbType.NVarChar, 0);

                // ID, ID1 and ID2 are dropped from the copy list, so new item rows take no values
                // in those columns from the procedure result.
                var columns = PrineVo.DataUtil.GetColumns(dtFromSp);
                columns.Remove("ID");
                columns.Remove("ID1");
                columns.Remove("ID2");
                var exceptColumns = columns;
                // The header's id1ref is set to the raw id1List before the result is checked, so
                // it is stored even when the procedure returns no rows.
                this.Entity.dtInfo.Rows[0]["id1ref"] = id1List;
                // TenHD and GhiChu are filled only when rows came back. Each holds the named
                // column of all result rows joined with ";".
                if (dtFromSp.Rows.Count > 0)
                {
                    var dr = dtFromSp.Rows[0];
                    this.txtTenHD.Text = PrineVo.StringUtils.join("TenHD", dtFromSp, ";");
                    this.txtGhiChu.Text = PrineVo.StringUtils.join("DienGiai", dtFromSp, ";");
                }

                foreach (System.Data.DataRow dr in dtFromSp.Rows)
                {
                    var drNew = this.Entity.dtItem.NewRow();
                    PrineVo.DataUtil.CopyRow(dr, drNew, exceptColumns);
                    this.Entity.dtItem.Rows.Add(drNew);
                    // Adds one entry per result row with FromLoai DonHangBan. GhiChu is built from
                    // the whole result table, so every entry from one call carries the same
                    // comma-joined IDItemReft list.
                    this.Entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem
                    {
                        FromID1 = TalriRo.CoreCols.GetString(TalriRo.Cols.ID1Ref, drNew),
                        FromID2 = TalriRo.CoreCols.GetString(TalriRo.Cols.ID2Ref, drNew),
                        FromLoai = VCTypes.DonHangBan,
                        GhiChu = PrineVo.DataUtil.GetValueList(dtFromSp, TalriRo.Cols.IDItemReft, ",")
                    });
                }
                this.g.AfterFormat();
            }
            finally
            {
                this.g.Redraw = true;
                this.TinhTongTien();
            }
        }

        protected override bool BeforeSave()
        {
            // The lock is checked here only for new forms. Existing documents already went through
            // CheckKhoaSo in PreEdit before they could be edited.
            if (this.IsNewForm && this.entity.CheckKhoaSo())
                return false;
            // Any non-empty message from CheckDataBeforeSave blocks the save and is shown as a
            // warning. base.BeforeSave runs only when the message is empty.
            string a = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(a))
            {
                PrineVo.Views.Msg.Warning(a);
                return false;
            }
            return base.BeforeSave();
        }

        
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // A locked document returns silently here, before any delete is attempted.
            if (this.entity.CheckKhoaSo())
                return;

            // A non-empty GetHDMOfDHM result blocks deletion. Unlike PreEdit, no setting lets the
            // user go ahead.
            string text = PosMuaHangs.GetHDMOfDHM(this.strID1);

            if (!string.IsNullOrEmpty(text))
            {
                PrineVo.Views.Msg.Warning("Đã tạo hóa đơn cho đơn hàng này, không được phép xóa. Số hóa đơn: " + text);
            }
            else
            {
                // DeleteDonHangMua receives strID1, the txtID2 text and base.DoClose as a
                // callback. TinhTongTien runs as soon as that call returns.
                PosMuaHangs.DeleteDonHangMua(this.strID1, this.txtID2.Text, new System.Action(base.DoClose));
                this.TinhTongTien();
            }
        }
        /// <summary>
        /// F9 prints through PrintBC, which works on copies of the current header and item tables.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e) { this.PrintBC(); }

        protected override void Setupform()
        {
            this.txtGhiChu.aaMultiline = true;
            this.cboMaKH.LookupKey = typeof(Lookup.Handlers.LookupNhaCungCap);
            this.cboMaTien.LookupKey = typeof(Lookup.Handlers.LookupTyGia);
            this.cboMaBG.LookupKey = typeof(Lookup.Handlers.LookupBangGiaMua);
            this.cboThueSuat.LookupKey = typeof(Lookup.Handlers.LookupThueSuat);

            // Fills the status dropdown for the entity's counter, so the choices offered depend on
            // entity.Counter.MaCounter.
            Lookup.Handlers.LookupTrangThaiCT.ComboTrangThaiCT(this.cboTrangThaiCT, entity.Counter.MaCounter);

            // The handlers for customer and tax rate fire on aaItemChanged. The discount editors
            // recalculate only on Validated, so a typed value changes the totals only after focus
            // leaves the control.
            this.txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;
            this.cboThueSuat.aaItemChanged += cboThueSuat_aaItemSelected;
            this.cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            this.txtTienCKMaster.Validated += txtTienCKMaster_Validated;
            this.txtCK.Validated += txtCK_Validated;

            // sf_aaItemSelected is passed as the callback for item picks, which fills the price
            // and moves the cursor to SoLuong.
            Lookup.Handlers.LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(this.g, sf_aaItemSelected);

            Lookup.Handlers.LookupCongThuc.ComboGrid_CongThuc(this.g);
            Lookup.Handlers.LookupDVTMaHang.ComboGrid_DVT(this.g, "TenDVT");
            // DonGia gets its editor by the string key "LookupLichSuGiaMuaDonGia", unlike the
            // other columns, which go through handler helper methods.
            this.g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");
            Lookup.Handlers.LookupMoHinhGia.ComboGrid_MoHinhGia(this.g);

        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // The footer totals, the tax amount and the creating employee are always made
            // read-only, whatever IsEnable holds.
            this.cboMaNVLap.Enabled = false;
            this.txtTongTien.AllowEdit = false;
            this.txtTienThue.AllowEdit = false;
            this.txtTienHang.AllowEdit = false;
            this.txtTienCK.AllowEdit = false;

            // Exactly one discount editor is editable. When ApTheoTyLeCKMaster is true the
            // percentage txtCK is edited; otherwise the amount txtTienCKMaster is edited. The
            // matching Validated handler passes true or false to CalculateTienCK.
            this.txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            this.txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            txtTienCKMaster.FormatType = PrineVo.AdaTxtFormat.Currency;
        }

        private string CheckDataBeforeSave()
        {
            string text = "";
            // num records which control gets focus: 1 for the code, 3 for the customer, 4 for the
            // delivery date. Each check sets num only while it is still 0, so the first failing
            // check in source order wins. Example: empty code and empty customer give num 1.
            int num = 0;
            if (this.txtID2.IsEmpty)
            {
                text = "Chưa nhập mã phiếu.\r\n";
                if (num == 0)
                {
                    num = 1;
                }
            }

            var maphieu = "";
            // IsValidNhapMa returns its detail through maphieu by ref, and that detail is placed
            // inside the message.
            if (!this.txtID2.IsValidNhapMa(ref maphieu))
            {
                text = text + "Mã phiếu " + maphieu + "\r\n"; ;
                if (num == 0)
                {
                    num = 1;
                }
            }

            if (this.cboMaKH.IsEmpty)
            {
                text = text + "Chưa chọn khách hàng.\r\n";
                if (num == 0)
                {
                    num = 3;
                }
            }

            // An empty grid adds a message but sets no focus target, so after the switch focus
            // stays where it was.
            if (this.g.IsEmpty)
            {
                text += "Chưa nhập hàng hoá.\r\n";
            }

            if (this.dtpNgayGiao.IsEmpty)
            {
                text += "Ngày giao không được để trống.";
                if (num == 0)
                {
                    num = 4;
                }
            }

            switch (num)
            {
                case 1:
                    this.txtID2.Focus();
                    break;
                case 2:
                    this.cboMaNVLap.Focus();
                    break;
                case 3:
                    this.cboMaKH.Focus();
                    break;
                case 4:
                    this.dtpNgayGiao.Focus();
                    break;

            }

            // This runs after the focus switch. Rows rejected by CanAccess are skipped. The first
            // accessible row with an empty MaDVT adds a message naming its MaHang and returns at
            // once, so at most one missing unit is reported even when several rows lack one.
            foreach (System.Data.DataRow dr in this.Entity.dtItem.Rows)
            {
                if (!PrineVo.DataUtil.CanAccess(dr))
                    continue;
                if (string.IsNullOrEmpty(TalriRo.Fields.ToText(dr["MaDVT"], "")))
                {
                    text = text + "Chưa chọn đơn vị tính cho mã hàng " + TalriRo.Fields.ToText(dr["MaHang"], "");
                    return text;
                }
            }
            return text;
        }

        private void GetDataForSave()
        {
            if (this.cboMaTien.IsEmpty)
            {
                // An empty currency falls back to the system base currency in the header row.
                this.Entity.dtInfo.Rows[0]["MaTien"] = PrineVo.ThamSoHeThong.DongTienNguyenTe;
            }

            // With QLDaTienTe on, TyGia comes from the selected currency's aaValueName; otherwise
            // it is "1". Huy on the header is always reset to 0.
            this.Entity.dtInfo.Rows[0]["TyGia"] = (PosThietLap.QLDaTienTe ? this.cboMaTien.aaValueName : "1");
            this.Entity.dtInfo.Rows[0]["Huy"] = 0;

            // Rows that CanAccess rejects keep their old ID1 and Huy, and only the others get
            // TenHang2 copied from TenHang.
            foreach (System.Data.DataRow dr in this.Entity.dtItem.Rows)
            {
                if (PrineVo.DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = this.strID1;
                    dr["Huy"] = 0;
                    TalriRo.CoreCols.SetValue(TalriRo.Cols.TenHang2, dr, TalriRo.CoreCols.GetString(TalriRo.Cols.TenHang, dr));
                }
            }
        }

        protected override void Save(WelteRex.DbExecutor db)
        {
            // GetDataForSave must run first so the header and item rows carry MaTien, TyGia, Huy
            // and ID1 before they are written.
            this.GetDataForSave();
            // The header table is written keyed on ID1 and the item table keyed on ID, both
            // through the same db executor, header first.
            db.ExecUpdate("S03T_DonDatHangMua_INFO", "ID1", base.dtInfo);
            db.ExecUpdate("S03T_DonDatHangMua_ITEM", "ID", base.dtItem);
        }

  

        protected override void FormatGrid()
        {
            // Applies the stored grid layout "S03F_DonDatHangMua.g". The amount format is then set
            // on five number controls; txtTienCoc and txtTienCKMaster are not among them.
            this.g.SetFormatGrid("S03F_DonDatHangMua.g");
            PrineVo.SydaraNumber.SetFormatThanhTien(txtTienHang, txtTongTien, txtTienCK, txtCK, txtTienThue);
        }

        /// <summary>
        /// Rebuilds every footer value from subtotals of g's columns. txtTienCKMaster is
        /// overwritten with the TienCK2 subtotal. txtTienCK adds that to the TienCK subtotal:
        /// 50,000 plus 30,000 gives 80,000. Total payable is the ThanhTien subtotal minus the
        /// deposit: 1,000,000 minus 200,000 gives 800,000.
        /// </summary>
        protected override void TinhTongTien()
        {
            this.txtTienHang.NumValue = this.g.GetSubTotal("TienHang");
            this.txtTienCKMaster.NumValue = this.g.GetSubTotal("TienCK2");
            this.txtTienThue.NumValue = this.g.GetSubTotal("TienVAT");
            this.txtTienCK.NumValue = this.g.GetSubTotal("TienCK") + this.txtTienCKMaster.NumValue;
            var tmpTongTien = this.g.GetSubTotal("ThanhTien");
            this.txtTongTien.NumValue = tmpTongTien - this.txtTienCoc.NumValue;
        }
        private void PrintBC()
        {
            // Works on copies of both entity tables, so the added TenNCC and TenNVLap columns
            // never reach the tables that Save writes.
            var papers = new System.Data.DataSet();

            System.Data.DataTable dtInfo = this.Entity.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";
            System.Data.DataTable dtItem = this.Entity.dtItem.Copy();
            dtItem.TableName = "dtItem";
            PrineVo.DataUtil.AddColumn(dtInfo, "TenNCC");
            PrineVo.DataUtil.AddColumn(dtInfo, "TenNVLap");

            // Only the first header row receives the supplier and employee display names taken
            // from the two combos.
            System.Data.DataRow dr = dtInfo.Rows[0];

            dr["TenNCC"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;

            papers.Tables.Add(dtInfo);
            papers.Tables.Add(dtItem);

            // The report is opened with the form's Name as its key, with tables named "dtInfo" and
            // "dtItem".
            PrineVo.Reports.frmReport.ShowReport(this, papers, this.Name);
        }

        protected override void NewMode()
        {
            // Clears the customer and defaults the creating employee and branch to the current
            // user before SysList.Populate runs.
            this.cboMaKH.SelectedValue = "";
            this.cboMaNVLap.SelectedValue = PrineVo.CurrentUser.EmpID;
            this.txtMaCNBP.Text = PrineVo.CurrentUser.MaCNBP;
            PrineVo.Core.DataFuncs.SysList.Populate(this);
            // OnLoadDHB runs after Populate, so a handler such as one calling FromDHBan sees the
            // defaults. The three dates are set after it, so any dates the handler sets are
            // replaced with now.
            if (this.OnLoadDHB != null)
            {
                this.OnLoadDHB(this);
            }

            this.dtpNgayLap.Value = System.DateTime.Now;
            this.dtpNgayHT.Value = System.DateTime.Now;
            this.dtpNgayGiao.Value = System.DateTime.Now;
        }
        /// <summary>
        /// Read-only mode locks only the document code here.
        /// </summary>
        protected override void ReadOnlyMode() { this.txtID2.AllowEdit = false; }

        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            // Runs only in View mode. Only TienHang is compared, so if another stored total
            // differs while TienHang matches, nothing is rewritten.
            if (Mode == PrineVo.Status_Form.View)
            {
                var tienHang = this.g.GetSubTotal("TienHang");

                // When the stored TienHang differs from the subtotal, for example 900 stored
                // against 1,000 from the items, the totals are recomputed and written back.
                if (this.txtTienHang.NumValue != tienHang)
                {
                    this.TinhTongTien();
                    if (!string.IsNullOrEmpty(this.Entity.ID1))
                    {
                        // The five totals are updated straight in the database, outside Save, and
                        // only when Entity.ID1 is set. The values go in as Float.
                        string commandText = @"
                            UPDATE S03T_DonDatHangMua_INFO
                            SET TienHang = @TienHang,
                                TienCKMaster = @TienCKMaster,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TongTien = @TongTien
                            WHERE ID1 = @ID1";
                        PrineVo.Db.ExecNonQuery(commandText,
                            "@TienHang", System.Data.SqlDbType.Float, this.txtTienHang.NumValue,
                            "@TienCKMaster", System.Data.SqlDbType.Float, this.txtTienCKMaster.NumValue,
                            "@TienThue", System.Data.SqlDbType.Float, this.txtTienThue.NumValue,
                            "@TienCK", System.Data.SqlDbType.Float, this.txtTienCK.NumValue,
                            "@TongTien", System.Data.SqlDbType.Float, this.txtTongTien.NumValue,
                            "@ID1", System.Data.SqlDbType.NVarChar, this.Entity.ID1);
                    }
                    // The header row is updated as well, so a later save writes the same totals
                    // that were just stored.
                    TalriRo.CoreCols.SetValue("TienHang", this.Entity.drInfo, this.txtTienHang.NumValue);
                    TalriRo.CoreCols.SetValue("TienCKMaster", this.Entity.drInfo, this.txtTienCKMaster.NumValue);
                    TalriRo.CoreCols.SetValue("TienThue", this.Entity.drInfo, this.txtTienThue.NumValue);
                    TalriRo.CoreCols.SetValue("TienCK", this.Entity.drInfo, this.txtTienCK.NumValue);
                    TalriRo.CoreCols.SetValue("TongTien", this.Entity.drInfo, this.txtTongTien.NumValue);
                }
                else
                {
                    this.TinhTongTien();
                }
            }
        }

        protected override void EditMode()
        {
            this.txtID2.AllowEdit = false;
            this.txtTenHD.Focus();

            // Values from GetHDBMOfDHM for strID1 are used as ID keys for row locking. When at
            // least one is returned, the matching rows are locked along with the customer and all
            // three dates.
            var arrChoTaoNKO = PosMuaHangs.GetHDBMOfDHM(this.strID1, "IDItemReft").ToArray();
            if (arrChoTaoNKO.Length > 0)
            {
                this.g.LockRow("ID", arrChoTaoNKO);

                this.cboMaKH.AllowEdit = false;
                this.dtpNgayGiao.AllowEdit = false;
                this.dtpNgayLap.AllowEdit = false;
                this.dtpNgayHT.AllowEdit = false;
            }
        }


private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // New rows start with this document's ID1, zero quantity, price and line amount, and
            // STTien set to false.
            this.g[e.Row, "ID1"] = this.strID1;
            this.g[e.Row, "SoLuong"] = 0;
            this.g[e.Row, "STTien"] = false;
            this.g[e.Row, "DonGia"] = 0;
            this.g[e.Row, "ThanhTien"] = 0;

            // Bind thue suat va chiet khau khi new row
            PosUIHelper.BindCKVAT_AfterNewRow(this.g, TalriRo.Fields.ToDouble(cboThueSuat.aaValueName, 0), this.txtCK.NumValue);
        }
        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                this.g.Redraw = false;
                var colName = this.g.Cols[e.Col].Name;

                // A SoLuongCW edit only moves editing to DonGia and returns. The return still
                // passes through finally, so totals are recalculated and redraw is restored.
                if (colName.Equals("SoLuongCW"))
                {
                    PosUIHelper.StartEditAfterGia(g, "DonGia");
                    return;
                }

                // Every other column goes to the lot and date helper for incoming goods.
                EvteRo.LotDate.LotDateHelper.AfterEditNhap(g, colName);
            }
            finally
            {
                this.TinhTongTien();
                this.g.Redraw = true;
            }
        }
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Only Return is handled. It starts editing at the first non-fixed cell, given by the
            // fixed row and column counts.
            if (e.KeyCode != Keys.Return) return;
            this.g.StartEditing(this.g.Rows.Fixed, this.g.Cols.Fixed);
        }

        private void cboThueSuat_aaItemSelected(object sender, EventArgs e)
        {
              // The tax amount is recalculated through the helper, and IsNewForm is passed along,
              // before the footer is refreshed.
              PosUIHelper.CalculateTienVAT(cboThueSuat,txtTienThue, g, IsNewForm);
            this.TinhTongTien();
        }
        private void txtTienCoc_Validated(object sender, EventArgs e)
        {
            // The deposit affects only the total payable, so a recalculation is all that is
            // needed.
            this.TinhTongTien();
        }
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            // With no selected row, address and phone are cleared but currency and price list keep
            // their earlier values.
            DataRow selectedRow = this.cboMaKH.SelectedRow;
            if (selectedRow == null)
            {
                this.txtDiaChi.Text = "";
                this.txtDienThoai.Text = "";
            }
            else
            {
                this.txtDiaChi.Text = System.Convert.ToString(selectedRow["DiaChi"]);
                this.txtDienThoai.Text = System.Convert.ToString(selectedRow["DienThoai"]);
                // The currency and price list follow the supplier's own MaTien and MaBG.
                this.cboMaTien.SelectedValue = TalriRo.Fields.ToText(selectedRow["MaTien"], "");
                string userMaBG = TalriRo.Fields.ToText(selectedRow["MaBG"], "");

                // The supplier's own price list is used when the supplier has one.
                // Otherwise the first list is selected.
                if (string.IsNullOrEmpty(userMaBG))
                {
                    cboMaBG.SelectFirstItem();
                }
                else
                {
                    this.cboMaBG.SelectedValue = userMaBG;
                }
            }
        }

        public void sf_aaItemSelected(System.Data.DataRow dr)
        {
            // A null pick is ignored. Otherwise the helper fills the row's price into DonGia and
            // editing moves to SoLuong.
            if (dr == null) return;
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "DonGia");
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
            TinhTongTien();
        }

        /// <summary>
        /// F8 builds a one-table export from the header row plus the date and TongTien extras, then
        /// hands it to ShowExport.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // Tạo bảng tổng hợp cho xuất Excel
            System.Data.DataTable dtExport = PrineVo.ExportTableBuilder
                .WithInfo(this.Entity.dtInfo)
                .WithNgayThangNam()
                .WithTienBangChu(0, "TongTien")
                .Build();

            // Hiển thị form xuất Excel
            ShowExport(dtExport);
        }

        private void g_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
        {
            // Edit validation is delegated entirely to the lot and date helper for incoming goods.
            EvteRo.LotDate.LotDateHelper.ValidateLotDateNhap(g, e);
        }

        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            EvteRo.BanHang.FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                // The picked rows are added through ChonMaHang_Multi with this document's ID1, the
                // tax rate text and the discount percentage. Totals are refreshed in the same
                // callback.
                PosUIHelper.ChonMaHang_Multi(this.g, this.Entity.dtItem, rows, this.strID1, null, this.cboThueSuat.aaValueName, this.txtCK.NumValue);
                this.TinhTongTien();
            });
        }
        private void txtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // Passing false means the amount is the source value. With a percentage the first
            // argument is true. Both pass IsViewMode.
            PosUIHelper.CalculateTienCK(false,txtCK,txtTienCKMaster,txtTienHang, g, this.Entity.IsViewMode);
            this.TinhTongTien();
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, this.Entity.IsViewMode);
            this.TinhTongTien();
        }

        private void btnTimHD_Click(object sender, EventArgs e)
        {
            // Parameter lọc yêu cầu mua hàng
            var md = PrineVo.Reports.ReportDef.New("")
                .WithStore("S03S_GetList_YCMuaHang")
                .WithGrid("S03F_BK_YCMuaHang.gSearch")
                .WithSystemParam(from: true, to: true)
                .ComboMaKH()
                .ComboKhoHang()
                .ComboNhanVien("MaNVYeuCau", "NV Yêu cầu")
                .ComboBoPhan("MaBPYeuCau", "Bộ phận")
                .ComboNhanVien("MaMaNVMua", "NV Mua")
                .ComboNhanVien("NVLP", "NV Lập phiếu")
                .ComboDuAn()
                .ComboHopDong()
                .ComboChiNhanh()
                .ComboBoPhan()
                .CheckboxHuy()
                .AddComboInt("Type", "Chọn loại xem",
                    () => PrineVo.DbFuncs.DtCodeName("1", "Xem theo ngày cần hàng", "0", "Xem theo ngày lập"),
                    System.Data.SqlDbType.Int)
                .AddHidden("LoaiCT", System.Data.SqlDbType.NVarChar, "YCMH");

            // Options cho search form
            var options = new EvteRo.Pos_Common.SearchRequest
            {
                Multiple = true,
                ReportMaster = md,
                OnSelected = ctx =>
                {
                    // The selection is applied inside UIBlock.Block and marshalled with Invoke, so
                    // grid and control changes run on the form's thread.
                    PrineVo.UIBlock.Block(this, () =>
                    {
                        this.Invoke(new MethodInvoker(delegate
                        {
                            this.frmSearchDDH_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = selectedRows =>
                {
                    // Only distinct, non-empty MaKH values are counted. "A","A","" gives 1 and is
                    // accepted. "A","B" gives 2, shows a warning and is refused. All empty gives 0
                    // and is refused with no warning.
                    var distinctMaKh = new System.Collections.Generic.HashSet<string>();
                    foreach (var row in selectedRows)
                    {
                        var maKh = TalriRo.CoreCols.GetString(TalriRo.Cols.MaKH, row);
                        if (!string.IsNullOrEmpty(maKh))
                        {
                            distinctMaKh.Add(maKh);
                        }
                    }
                    if (distinctMaKh.Count > 1)
                    {
                        PrineVo.Views.Msg.Warning(
                            "Các phiếu đã chọn không cùng nhà cung cấp, vui lòng xem lại.\r\n");
                    }
                    return distinctMaKh.Count == 1;
                },
            };

            // Tạo form search
            var fSearch = new EvteRo.Pos_Common.SearchChungTuSingle(options);
            // The search window is shown modeless with this form as Owner, so the selection
            // arrives later through OnSelected.
            fSearch.Owner = this;
            fSearch.Show();


        }

        private void frmSearchDDH_SelectItem(EvteRo.Pos_Common.SearchContext ctx)
        {
            this.g.Redraw = false;

            // Entity.ClearRows runs before any import, so the selection replaces earlier items
            // instead of adding to them.
            this.Entity.ClearRows();

            // The customer is taken from the first selected row only. OnCanSelect has already
            // limited the selection to one non-empty MaKH.
            var rInfo = ctx.rowsItem[0];

            // bind
            this.cboMaKH.SelectedValue = TalriRo.CoreCols.GetString(TalriRo.Cols.MaKH, rInfo);

            var exceptColumns = PrineVo.DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow drItem in ctx.rowsItem)
            {
                DataRow drNew = this.Entity.dtItem.NewRow();
                PrineVo.DataUtil.CopyRow(drItem, drNew, exceptColumns);

                
                PosUIHelper.SetDvt(drItem, drNew, "DVT");
                // After CopyRow and the unit lookup, ID1 is set to this document before the row is
                // added to Entity.dtItem.
                drNew[TalriRo.Cols.ID1] = this.strID1;
                this.Entity.dtItem.Rows.Add(drNew);

                // The computed columns are evaluated in this order: TienCK2, TienCK, TienVAT,
                // TienHang, ThanhTien. TinhTongTien later sums these same columns.
                this.g.Eval(drNew, "TienCK2");
                this.g.Eval(drNew, "TienCK");
                this.g.Eval(drNew, "TienVAT");
                this.g.Eval(drNew, "TienHang");
                this.g.Eval(drNew, "ThanhTien");

                // Adds one entry per item with FromLoai YCMuaHang. GhiChu holds the IDItemReft
                // list of all of ctx.dtItem, so each entry carries the same list.
                this.Entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem
                {
                    FromID1 = TalriRo.CoreCols.GetString(TalriRo.Cols.ID1Ref, drNew),
                    FromID2 = TalriRo.CoreCols.GetString(TalriRo.Cols.ID2Ref, drNew),
                    FromLoai = VCTypes.YCMuaHang,
                    GhiChu = PrineVo.DataUtil.GetValueList(ctx.dtItem, TalriRo.Cols.IDItemReft, ",")
                });
            }

            // Redraw is restored before FormatGrid reapplies the layout and TinhTongTien refreshes
            // the footer from the new rows.
            this.g.Redraw = true;
            this.FormatGrid();
            this.TinhTongTien();
        }

    }
}

/*
 * Edits an order document made of one header row (entity.dtInfo) and item rows (entity.dtItem)
 * shown in grid g. TinhTongTien rebuilds the footer totals from grid subtotals after edits,
 * imports, tax and discount changes. Items can be appended from sales orders (FromDHBan) or from
 * purchase requests (FromYCMH). They can also replace the grid through the request search dialog.
 * Each imported item adds an IDRefItem to entity.IDRefs. Saving runs BeforeSave, which validates
 * through CheckDataBeforeSave, and then Save, which stamps rows in GetDataForSave before writing
 * both tables. Editing and deleting are refused when entity.CheckKhoaSo() is true or an invoice
 * number is linked to strID1.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_Common;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_MuaHang
{
    [MenuForm("lblS301_DonDatHangMua")]
    public partial class S03F_DonDatHangMua : SydaraFormChungTu
    {
        /// <summary>
        /// Invoked by NewMode after SysList.Populate, so a subscriber can fill the new form, for
        /// example through FromDHBan or FromYCMH. The three date pickers are set to DateTime.Now
        /// after the call, which overwrites any dates the subscriber sets.
        /// </summary>
        public Action<S03F_DonDatHangMua> OnLoadDHB;

        /// <summary>
        /// Opens a blank document: an empty MaPhieu with copy false gives ACTIVE mode in the other
        /// constructor.
        /// </summary>
        public S03F_DonDatHangMua() : this("", false) { }

        public S03F_DonDatHangMua(string MaPhieu, bool copy)
        {
            InitializeComponent();
            entity = new DonHangMuaEntity(MaPhieu, copy);
            // The entity is built before Mode is chosen. Mode is ACTIVE when MaPhieu is null or
            // empty or IsCopy is true, and VIEW_MODE otherwise.
            Mode = (string.IsNullOrEmpty(MaPhieu) || IsCopy) ? Status_Form.ACTIVE : Status_Form.VIEW_MODE;
        }

        #region Controls
        /// <summary>
        /// Each attribute gives the control's column name, label and width, and places it in one of
        /// four areas (TRight, TLeft, BLeft, BRight). An optional lookup type comes second, and
        /// Setupform assigns the same lookup types again as LookupKey.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Quarter_2)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Quarter_2)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// SetEnableControl makes either this percent field or txtTienCKMaster editable, chosen by
        /// PosThietLap.ApTheoTyLeCKMaster. Validating either one calls CalculateTienCK.
        /// </summary>
        [FieldTRight("CK", Label = "% Chiết khấu", Width = FieldWidth.Quarter)]
        public SydaraNumber txtCK { get; set; }

        [FieldTRight("TienCKMaster", Label = "Tiền CK", Width = FieldWidth.Quarter)]
        public SydaraNumber txtTienCKMaster { get; set; }

        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Label = "Thuế suất", Width = FieldWidth.Quarter)]
        public SydaraComboBox cboThueSuat { get; set; }

        [FieldTRight("TienThue", Label = "Tiền thuế", Width = FieldWidth.Quarter)]
        public SydaraNumber txtTienThue { get; set; }

        /// <summary>
        /// Selecting a supplier here fills address, phone, currency and price list through
        /// cboMaKH_aaItemSelected.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label = "Khách hàng", Width = FieldWidth.Quarter_2)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("TenHD", Label = "Tên HD", Width = FieldWidth.Quarter)]
        public TextEditor txtTenHD { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Quarter)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Quarter_2)]
        public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Quarter)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("NgayGiao", Label = "Ngày giao", Width = FieldWidth.Quarter)]
        public DateTimeEditor dtpNgayGiao { get; set; }

        [FieldTLeft("GhiChu", Label = "Ghi chú", Width = FieldWidth.Quarter_2)]
        public TextEditor txtGhiChu { get; set; }

        [FieldBLeft("ID1Ref", Label = "Chứng từ gốc", Width = FieldWidth.Quarter_2)]
        public TextEditor txtID1Ref { get; set; }

        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Quarter_2)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBLeft("Field1", Label = "Trường mở rộng 1", Width = FieldWidth.Quarter_2)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Trường mở rộng 2", Width = FieldWidth.Quarter_2)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Trường mở rộng 3", Width = FieldWidth.Quarter_2)]
        public TextEditor txtField3 { get; set; }

        [FieldBRight("ID2Ref", Label = "Số CT gốc", Width = FieldWidth.Quarter_2)]
        public TextEditor txtID2Ref { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Loại tiền", Width = FieldWidth.Quarter_2)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("MaCNBP", Label = "Chi nhánh", Width = FieldWidth.Quarter_2)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("LoaiCT", Label = "Loại CT", Width = FieldWidth.Quarter_2)]
        public TextEditor txtLoaiCT { get; set; }

        /// <summary>
        /// Filled by LookupTrangThaiCT for the current counter. PreEdit refuses editing when the
        /// stored value is "Close".
        /// </summary>
        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Quarter_2)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Quarter_2)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ", Width = FieldWidth.Quarter_2)]
        public AdaCheckBox chkKhoaSo { get; set; }

        [FieldBRight("Field4", Label = "Trường mở rộng 4", Width = FieldWidth.Quarter_2)]
        public TextEditor txtField4 { get; set; }

        [FieldBRight("Field5", Label = "Trường mở rộng 5", Width = FieldWidth.Quarter_2)]
        public TextEditor txtField5 { get; set; }

        #endregion

        #region Form

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>() { ACTNEW_PANEL, ACTNEW_GRID_INFO, ACTNEW_GRID_MORE, ACTNEW_TOOLBAR };
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            // The base buttons come first. The request search button is always added, and the
            // multi-item picker only when PosThietLap.AP_ChonNhieuMaHangChungTu is true.
            var ret = base.GetToolbarButtons();

            ret.Add(ButtonEvent.WithClick("btnTimHD", "Tìm YC mua hàng", new EventHandler(btnTimHD_Click)));
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                ret.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", new EventHandler(btnChonMaHang_Click)));
            }

            return ret;
        }

        /// <summary>
        /// Returns false to refuse editing. Once the lock and status checks pass, the code looks
        /// for an invoice linked to strID1. With none, editing is allowed. With one,
        /// PosThietLap.ChoSuaDHMDaLapHDM decides: when true the user is asked and only Yes allows
        /// editing, and when false a warning is shown and editing is refused.
        /// </summary>
        protected override bool PreEdit()
        {
            // Editing is refused here when CheckKhoaSo() is true or TrangThaiCT is exactly
            // "Close" (a case-sensitive match). Either condition alone stops editing. The
            // check reads dtInfo.Rows[0], so the info row must already be loaded.
            if (entity.CheckKhoaSo() || CoreCols.GetString(Cols.TrangThaiCT, entity.dtInfo.Rows[0]).Equals("Close"))
            {
                Msg.Warning("Đơn hàng đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !", null);
                return false;
            }

            var HDM = PosMuaHangs.GetHDMOfDHM(strID1);
            if (!string.IsNullOrEmpty(HDM))
            {
                if (PosThietLap.ChoSuaDHMDaLapHDM)
                {
                    if (Msg.Question("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + HDM + " , bạn có muốn sửa một số thông tin ") == DialogResult.Yes)
                    {
                        return true;
                    }
                    return false;
                }
                else
                {
                    Msg.Warning("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + HDM + " , không được phép chỉnh sửa ", null);
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Tham chiếu
        /// <summary>
        /// Appends items from the sales orders listed in id1List by delegating to PopulateDHBan.
        /// </summary>
        public void FromDHBan(string id1List, string id2List, string id1)
        {
            PopulateDHBan(g.Table, id1List, id2List, id1);
        }

        /// <summary>
        /// Appends one item row and one IDRefItem per input row; a null table returns with nothing
        /// changed. Each new row gets every column of the input row, then GhiChu is overwritten
        /// with its ID2Ref and ID1 set to strID1. For example, two rows with ID2Ref "A" and "B"
        /// give items with GhiChu "A" and "B" and two IDRefs with FromLoai = VcTypeReft. The header
        /// GhiChu is set first, and the supplier is set last.
        /// </summary>
        public void FromYCMH(string makh, DataTable dtbInput, string VcTypeReft = "YCMH", string GhiChu = "Tạo từ yêu cầu mua hàng")
        {
            if (dtbInput == null) return;
            CoreCols.SetValue("GhiChu", entity.drInfo, GhiChu);
            var columns = DataUtil.GetColumns(dtbInput);
            var cols = columns;
            foreach (DataRow row in dtbInput.Rows)
            {
                var id1Ref = CoreCols.GetString("ID1Ref", row);
                var id2Ref = CoreCols.GetString("ID2Ref", row);
                var idItemReft = CoreCols.GetInt("IDItemReft", row, 0);
                DataRow dr = entity.dtItem.NewRow();
                DataUtil.CopyRow(row, dr, cols);
                var dvt = PosUIHelper.SetDvt(row, dr, "DVT");
                CoreCols.SetValue("GhiChu", dr, id2Ref);
                CoreCols.SetValue("ID1", dr, strID1);
                entity.dtItem.Rows.Add(dr);
                entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = id1Ref,
                    FromID2 = id2Ref,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
            cboMaKH.SelectedValue = makh;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Redraw is switched off for the bulk insert. The finally block turns it back on and
        /// recomputes totals even if the stored procedure call throws.
        /// </summary>
        private void PopulateDHBan(DataTable dt, string id1List, string id2List, string ID1)
        {
            try
            {
                g.Redraw = false;
                // The stored procedure receives the whole id1List and returns the item rows for
                // those orders.
                DataTable dtbSource = Db.FetchTable(
                    "S03S_GetItem_DHMua_FromDHBan",
                    "@ID1", SqlDbType.NVarChar, id1List,
                    "@lang", SqlDbType.NVarChar, lg,
                    "@Type", SqlDbType.NVarChar, 0);

                // ID, ID1 and ID2 are not copied from the source rows, so new rows keep the item
                // table's own values for them. ID1 is later stamped by GetDataForSave.
                var columns = DataUtil.GetColumns(dtbSource);
                columns.Remove("ID");
                columns.Remove("ID1");
                columns.Remove("ID2");
                var cols = columns;

                // The header's id1ref is set to the list even when the procedure returns no rows.
                entity.dtInfo.Rows[0]["id1ref"] = id1List;
                if (dtbSource.Rows.Count > 0)
                {
                    var drow = dtbSource.Rows[0];
                    // TenHD and GhiChu are replaced by the values of all returned rows joined with
                    // ';', not only the first row's.
                    txtTenHD.Text = StringUtils.join("TenHD", dtbSource, ";");
                    txtGhiChu.Text = StringUtils.join("DienGiai", dtbSource, ";");
                }

                foreach (DataRow dr in dtbSource.Rows)
                {
                    DataRow newRow = entity.dtItem.NewRow();
                    DataUtil.CopyRow(dr, newRow, cols);
                    entity.dtItem.Rows.Add(newRow);
                    // FromID1 and FromID2 come from the copied row. GhiChu lists IDItemReft from
                    // the whole source table, so with three source rows all three IDRefItems carry
                    // the same three-value list.
                    entity.IDRefs.Add(
                        new IDRefItem
                        {
                            FromID1 = CoreCols.GetString(Cols.ID1Ref, newRow),
                            FromID2 = CoreCols.GetString(Cols.ID2Ref, newRow),
                            FromLoai = VCTypes.DonHangBan,
                            GhiChu = DataUtil.GetValueList(dtbSource, Cols.IDItemReft, ",")
                        }
                    );
                }

                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }

        /// <summary>
        /// A new document in a locked period is refused here with no message. Validation errors are
        /// shown before the base class check runs.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            var err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err, null);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Deletes the document. A locked period returns silently, and a linked invoice blocks
        /// deletion with a warning. DoClose is handed to DeleteDonHangMua as its callback, and the
        /// totals are recomputed after the call.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
            {
                return;
            }
            var hdm = PosMuaHangs.GetHDMOfDHM(strID1);
            if (!string.IsNullOrEmpty(hdm))
            {
                Msg.Warning("Đã tạo hóa đơn cho đơn hàng này, không được phép xóa. Số hóa đơn: " + hdm, null);
                return;
            }
            PosMuaHangs.DeleteDonHangMua(strID1, txtID2.Text, this.DoClose);
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Wires lookups and handlers once. The grid gets combo editors for item code (with
        /// sf_aaItemSelected as the pick callback), formula, unit (shown as TenDVT), price history
        /// on DonGia, and price model.
        /// </summary>
        protected override void Setupform()
        {
            txtGhiChu.aaMultiline = true;
            cboMaKH.LookupKey = typeof(LookupNhaCungCap);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            cboThueSuat.LookupKey = typeof(LookupThueSuat);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            // Pressing Enter in the note moves editing to the first non-fixed cell of the grid.
            txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemSelected;
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sf_aaItemSelected);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            txtTienCKMaster.Validated += txtTienCKMaster_Validated;
            txtCK.Validated += txtCK_Validated;
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
        }

        /// <summary>
        /// All total fields are read-only whatever IsEnable is. Exactly one of txtTienCKMaster and
        /// txtCK stays editable, selected by ApTheoTyLeCKMaster.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTienThue.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;
            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            txtTienCKMaster.FormatType = AdaTxtFormat.Q_Inv;
        }

        /// <summary>
        /// Collects every error into one message and uses control to remember the first failed
        /// field to focus: 1 for the code, 3 for the supplier, 4 for the delivery date. An empty
        /// grid adds a message but sets no focus. With an empty code and no supplier, the message
        /// has two lines and txtID2 gets focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string ret = "";
            var control = 0;
            if (txtID2.IsEmpty)
            {
                ret = "Chưa nhập mã phiếu.\r\n";
                if (control == 0) control = 1;
            }
            var mess = "";
            if (!txtID2.IsValidNhapMa(ref mess))
            {
                ret += "Mã phiếu " + mess + "\r\n";
                if (control == 0) control = 1;
            }
            if (cboMaKH.IsEmpty)
            {
                ret = ret + "Chưa chọn khách hàng.\r\n";
                if (control == 0) control = 3;
            }
            if (g.IsEmpty)
            {
                ret = ret + "Chưa nhập hàng hoá.\r\n";
            }
            if (dtpNgayGiao.IsEmpty)
            {
                ret += "Ngày giao không được để trống.";
                if (control == 0) control = 4;
            }

            switch (control)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    cboMaNVLap.Focus();
                    break;
                case 3:
                    cboMaKH.Focus();
                    break;
                case 4:
                    dtpNgayGiao.Focus();
                    break;
            }

            // Rows rejected by DataUtil.CanAccess are skipped. The first accessible row with no
            // MaDVT appends its item code and returns at once, so only one such item is ever
            // named.
            foreach (DataRow dr in entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"], "")))
                {
                    ret = ret + "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr["MaHang"], "");
                    return ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// Fills header values the user does not enter. An empty currency takes
        /// ThamSoHeThong.DongTienNguyenTe. TyGia is the currency combo's aaValueName when
        /// PosThietLap.QLDaTienTe is on and "1" otherwise, and Huy is reset to 0.
        /// </summary>
        private void GetDataForSave()
        {
            if (cboMaTien.IsEmpty)
            {
                entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            entity.dtInfo.Rows[0]["Huy"] = 0;
            // ID1 and Huy are stamped only on rows CanAccess accepts. TenHang2 is copied from
            // TenHang on those same rows.
            foreach (DataRow dr in entity.dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = strID1;
                    dr["Huy"] = 0;
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                }
            }
        }

        /// <summary>
        /// GetDataForSave must run first so the stamped header and item values are written. The
        /// header is updated keyed by ID1, then the items keyed by ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.ExecUpdate("S03T_DonDatHangMua_INFO", "ID1", dtInfo);
            db.ExecUpdate("S03T_DonDatHangMua_ITEM", "ID", dtItem);
        }

        /// <summary>
        /// Applies the saved grid layout named "S03F_DonDatHangMua.g", then sets money formatting
        /// on the footer totals.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S03F_DonDatHangMua.g");
            SydaraNumber.SetFormatThanhTien(txtTienHang, txtTongTien, txtTienCK, txtCK, txtTienThue);
        }

        /// <summary>
        /// Every total comes from a grid subtotal, so txtTienCKMaster is replaced on each call and
        /// must be set before txtTienCK adds it. Example: TienCK2 50,000 and TienCK 20,000 give a
        /// total discount of 70,000. ThanhTien 1,023,000 with a deposit of 100,000 gives a TongTien
        /// of 923,000.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTienHang.NumValue = g.GetSubTotal("TienHang");
            txtTienCKMaster.NumValue = g.GetSubTotal("TienCK2");
            txtTienThue.NumValue = g.GetSubTotal("TienVAT");
            txtTienCK.NumValue = g.GetSubTotal("TienCK") + txtTienCKMaster.NumValue;
            double thanhTien = g.GetSubTotal("ThanhTien");
            txtTongTien.NumValue = (thanhTien - txtTienCoc.NumValue);
        }

        /// <summary>
        /// Works on copies so the two added name columns never reach the entity's tables. The
        /// copies are renamed dtInfo and dtItem for the report, and only header row 0 gets the
        /// supplier and creator display names. The report is chosen by the form's Name.
        /// </summary>
        private void PrintBC()
        {
            var ds = new DataSet();
            var dtInfoCopy = entity.dtInfo.Copy();
            dtInfoCopy.TableName = "dtInfo";
            var dtItemCopy = entity.dtItem.Copy();
            dtItemCopy.TableName = "dtItem";
            DataUtil.AddColumn(dtInfoCopy, "TenNCC");
            DataUtil.AddColumn(dtInfoCopy, "TenNVLap");
            var dr = dtInfoCopy.Rows[0];
            dr["TenNCC"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            ds.Tables.Add(dtInfoCopy);
            ds.Tables.Add(dtItemCopy);
            frmReport.ShowReport(this, ds, Name);
        }

        /// <summary>
        /// Resets a new document: no supplier, the current user as creator and their branch. The
        /// OnLoadDHB hook runs before the three dates are set to now.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            OnLoadDHB?.Invoke(this);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            dtpNgayGiao.Value = DateTime.Now;
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// Only in VIEW_MODE, the stored header TienHang is compared exactly with the grid
        /// subtotal. When they differ, totals are recomputed and written both to the database, when
        /// an ID1 exists, and to entity.drInfo. For example, a stored value of 1,000,000 against a
        /// grid value of 1,000,500 triggers the write; equal values only refresh the footer.
        /// </summary>
        protected override void OnItemLoaded()
        {

            base.OnItemLoaded();
            if (Mode == Status_Form.VIEW_MODE)
            {
                var tienHang = g.GetSubTotal("TienHang");
                if (txtTienHang.NumValue != tienHang)
                {
                    TinhTongTien();
                    if (!string.IsNullOrEmpty(entity.ID1))
                    {
                        // Updates the header totals directly, outside Save, so a view-only load
                        // can correct the stored totals.
                        var script = @"
                            UPDATE S03T_DonDatHangMua_INFO
                            SET TienHang = @TienHang,
                                TienCKMaster = @TienCKMaster,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TongTien = @TongTien
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(script,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@ID1", SqlDbType.NVarChar, entity.ID1);
                    }
                    CoreCols.SetValue("TienHang", entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue("TienCKMaster", entity.drInfo, txtTienCKMaster.NumValue);
                    CoreCols.SetValue("TienThue", entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue("TienCK", entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue("TongTien", entity.drInfo, txtTongTien.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }
        }

        /// <summary>
        /// The document code is never editable here. When GetHDBMOfDHM returns item references, the
        /// grid rows whose ID matches are locked, and so are the supplier and the three dates.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            txtTenHD.Focus();
            string[] hdbmIDArr = PosMuaHangs.GetHDBMOfDHM(strID1, "IDItemReft").ToArray();
            if (hdbmIDArr.Length != 0)
            {
                g.LockRow("ID", hdbmIDArr);
                cboMaKH.AllowEdit = false;
                dtpNgayGiao.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                dtpNgayHT.AllowEdit = false;
            }
        }

        /// <summary>
        /// New rows start at zero quantity, price and amount under this document's ID1.
        /// BindCKVAT_AfterNewRow then applies the header tax rate, parsed from the combo's display
        /// value with 0 when it is not numeric, and the header discount percent.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "DonGia"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.aaValueName, 0d), txtCK.NumValue);
        }

        /// <summary>
        /// An edit to SoLuongCW only moves editing to DonGia and skips LotDateHelper. The finally
        /// block still recomputes totals and restores redraw on that early return.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var Col = g.Cols[e.Col].Name;
                if (Col.Equals("SoLuongCW"))
                {
                    PosUIHelper.StartEditAfterGia(g, "DonGia", -1);
                    return;
                }
                LotDateHelper.AfterEditNhap(g, Col, false, true);
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed, '\0');
        }

        /// <summary>
        /// Recalculates tax through CalculateTienVAT with the new rate, passing whether the form is
        /// new, and then refreshes the totals.
        /// </summary>
        private void cboThueSuat_aaItemSelected(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        private void txtTienCoc_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// With no selected row, only address and phone are cleared, and currency and price list
        /// keep their values. Otherwise the supplier's own price list is used, or the first list
        /// entry when it has none.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            var drv = cboMaKH.SelectedRow;
            if (drv == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                txtDiaChi.Text = Convert.ToString(drv["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(drv["DienThoai"]);
                cboMaTien.SelectedValue = Fields.ToText(drv["MaTien"], "");
                var MaBGMua = Fields.ToText(drv["MaBG"], "");
                // The supplier's own price list is used when the supplier has one. Otherwise the
                // first list entry is selected.
                if (string.IsNullOrEmpty(MaBGMua))
                {
                    cboMaBG.SelectFirstItem();
                }
                else
                {
                    cboMaBG.SelectedValue = MaBGMua;
                }
            }
        }

        /// <summary>
        /// Called when an item is picked in the grid's item combo. It binds the item's data with
        /// its price into DonGia, moves editing to SoLuong and refreshes the totals.
        /// </summary>
        public void sf_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "DonGia");
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
            TinhTongTien();
        }

        /// <summary>
        /// Builds the export table from the header, adding a date part and the TongTien amount in
        /// words.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var cpOfItem = ExportTableBuilder
                .WithInfo(entity.dtInfo)
                .WithNgayThangNam(0)
                .WithTienBangChu(0, "TongTien")
                .Build();
            ShowExport(cpOfItem);
        }

        /// <summary>
        /// Every grid edit passes through the lot and date validation before it is accepted.
        /// </summary>
        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
        }
        #endregion

        #region  Chọn mã hàng nhiều mã
        /// <summary>
        /// Passes the header tax rate text and discount percent to each picked row, with no barcode
        /// field, then refreshes the totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, entity.dtItem, rows, strID1, SfMa: null, cboThueSuat.aaValueName, txtCK.NumValue, false);
                TinhTongTien();
            });
        }

        /// <summary>
        /// The false argument tells CalculateTienCK that the amount was entered; txtCK_Validated
        /// passes true for the percent.
        /// </summary>
        private void txtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, entity.IsViewMode);
            TinhTongTien();
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Opens a multi-select search over purchase requests, restricted by the hidden LoaiCT
        /// "YCMH". A selection is accepted only when the selected rows carry exactly one distinct
        /// non-empty MaKH. Rows with an empty MaKH are ignored, so NCC1, NCC1 and an empty value
        /// pass. NCC1 and NCC2 warn and fail, and all-empty rows fail with no warning.
        /// </summary>
        private void btnTimHD_Click(object sender, EventArgs e)
        {
            var search = ReportDef.New("")
               .WithStore("S03S_GetList_YCMuaHang")
               .WithGrid("S03F_BK_YCMuaHang.gSearch")
               .WithSystemParam()
               .ComboMaKH("MaKH", "Khách hàng")
               .ComboKhoHang("MaKho", "Kho hàng")
               .ComboNhanVien("MaNVYeuCau", "NV Yêu cầu")
               .ComboBoPhan("MaBPYeuCau", "Bộ phận")
               .ComboNhanVien("MaMaNVMua", "NV Mua")
               .ComboNhanVien("NVLP", "NV Lập phiếu")
               .ComboDuAn("MaDA", "Dự án")
               .ComboHopDong("MaHopDong", "Hợp đồng")
               .ComboChiNhanh("MaCN", "Chi nhánh")
               .ComboBoPhan("MaBP", "Bộ phận")
               .CheckboxHuy("Huy", "Xem các phiếu đã hủy")
               .AddComboInt("Type", "Chọn loại xem", () =>
                   DbFuncs.DtCodeName("1", "Xem theo ngày cần hàng", "0", "Xem theo ngày lập"), SqlDbType.Int)
               .AddHidden("LoaiCT", SqlDbType.NVarChar, "YCMH");
            var frm = new SearchChungTuSingle(new SearchRequest
            {
                Multiple = true,
                ReportMaster = search,
                OnSelected = (ctx) =>
                {
                    // The UI is blocked while the selection is applied, and Invoke runs the import
                    // on the form's thread.
                    UIBlock.Block(this, () =>
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            frmSearchDDH_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = selectedRows =>
                {
                    var maKHSet = new HashSet<string>();
                    foreach (var row in selectedRows)
                    {
                        string maKH = CoreCols.GetString(Cols.MaKH, row);
                        if (!string.IsNullOrEmpty(maKH))
                        {
                            maKHSet.Add(maKH);
                        }
                    }

                    if (maKHSet.Count > 1)
                    {
                        Msg.Warning("Các phiếu đã chọn không cùng nhà cung cấp, vui lòng xem lại.\r\n", null);
                    }
                    return maKHSet.Count == 1;
                }
            })
            {
                Owner = this,
            };
            frm.Show();
        }

        /// <summary>
        /// Unlike the other imports, this replaces all existing items. The supplier comes from the
        /// first selected row, which OnCanSelect limits to a single supplier. Each copied row gets
        /// its unit and this document's ID1, and its amount columns are evaluated in the order
        /// TienCK2, TienCK, TienVAT, TienHang, ThanhTien before the totals are summed.
        /// </summary>
        private void frmSearchDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            entity.ClearRows();
            var drv = ctx.rowsItem[0];
            cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, drv);
            var itCols = DataUtil.GetColumns(ctx.dtItem);
            foreach (DataRow row in ctx.rowsItem)
            {
                DataRow dr = entity.dtItem.NewRow();
                DataUtil.CopyRow(row, dr, itCols);
                PosUIHelper.SetDvt(row, dr, "DVT");
                dr[Cols.ID1] = strID1;
                entity.dtItem.Rows.Add(dr);
                g.Eval(dr, "TienCK2");
                g.Eval(dr, "TienCK");
                g.Eval(dr, "TienVAT");
                g.Eval(dr, "TienHang");
                g.Eval(dr, "ThanhTien");
                entity.IDRefs.Add(
                    new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, dr),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, dr),
                        FromLoai = VCTypes.YCMuaHang,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
                    }
                );
            }
            g.Redraw = true;
            FormatGrid();
            TinhTongTien();
        }
        #endregion
    }
}

/*
 * Maintains a stock-issue request document: attribute-bound header controls, a line grid `g` over
 * Entity.dtItem, and a toolbar with extra stock actions. Lines are added in several ways: barcode
 * scans (cbBarcode_aaItemSelected), grid item lookups (sfBarcode_aaItemSelected), the multi-item
 * picker, and the importers FromTDM, FromBaoCaoTon and FromReftVoucher, which copy rows from a
 * fetched or supplied DataTable. Saving runs BeforeSave (period lock, then CheckDataBeforeSave),
 * then Save, which fills defaults through GetDataForSave before writing the header and line
 * tables. PreEdit blocks editing once PosKhos reports an issue voucher for this request. The
 * on-hand dialog and the location suggestion both match returned stock rows to lines by MaBienThe
 * and fill warehouse and lot fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.Extensions;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Lookup;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.PosKho;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Common;
using C1.Win.C1FlexGrid;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS01_DeNghiXK")]
    public partial class S01F_PhieuDeNghiXK : SydaraFormChungTu
    {
        /// <summary>
        /// Invoked at the start of NewMode, before SysList.Populate, so a caller can prefill a new
        /// document such as by calling one of the From* importers; when it is null nothing happens.
        /// </summary>
        public Action<S01F_PhieuDeNghiXK> OnLoadPXK;

        /// <summary>
        /// Factory that forwards to the two-argument constructor; with the defaults it opens a form
        /// for a new request.
        /// </summary>
        public static Form DeNghiXK(string ID1 = "" , bool copy = false)
        {
            return new S01F_PhieuDeNghiXK(ID1 , copy);
        }

        /// <summary>
        /// Parameterless constructor, equivalent to an empty ID1 with copy off.
        /// </summary>
        public S01F_PhieuDeNghiXK() :this("",false)
        {
        }

        /// <summary>
        /// Thông tin tồn kho
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        /// <summary>
        /// InitializeComponent runs first so the designer controls exist. Then it builds the entity
        /// whose drInfo header row and dtItem line table the rest of the form reads and fills, from
        /// ID1 and the copy flag.
        /// </summary>
        public S01F_PhieuDeNghiXK(string ID1 = "", bool copy = false)
        {
            InitializeComponent();
            this.entity = new DeNghiXuatKhoEntity(ID1, copy);
        }

        #region Control
        /// <summary>
        /// Each header control is declared by attribute. The first argument is the header column
        /// name, an optional type gives the lookup for the combo, and the attribute kind matches
        /// one of the four categories returned by GetPanels.
        /// </summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.W1)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("MaBP", typeof(LookupBoPhan), Width = FieldWidth.W1)]
        public SydaraComboBox cboMaBP { get; set; }

        /// <summary>
        /// No lookup type is given here; Setupform sets LookupKey to LookupDoiTuong and enables the
        /// null row. A change is handled by cboMaKH_aaItemChanged.
        /// </summary>
        [FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaKH { get; set; }

        /// <summary>
        /// Filled in Setupform by LookupNhanVien.ComboMaster_MaNV, the same way as cboMaNVKD.
        /// </summary>
        [FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTLeft("NgayGiao", Label = "Ngày giao", Width = FieldWidth.W1)]
        public DateTimeEditor dtpNgayGiao { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.W2)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.W2)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.W2)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// Its items come from LookupTrangThaiCT for the entity's counter code, set up in
        /// Setupform.
        /// </summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.W2)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("NguoiLienHe", Label = "Liên hệ", Width = FieldWidth.W1)]
        public TextEditor txtNguoiLienHe { get; set; }

        [FieldBLeft("MaNVKD", Label = "NV mua hàng", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaNVKD { get; set; }

        /// <summary>
        /// Selected automatically when the customer changes, and passed to PosVoChai.ProcessMaVo by
        /// btnTaoMaVo_Click.
        /// </summary>
        [FieldBLeft("MaBG", typeof(LookupBangGiaMua), Width = FieldWidth.W1)]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// When empty at save, GetDataForSave writes ThamSoHeThong.DongTienNguyenTe to the header.
        /// Its aaValueName becomes TyGia when PosThietLap.QLDaTienTe is on.
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }

        /// <summary>
        /// Read-only by attribute, and also disabled on every SetEnableControl call.
        /// </summary>
        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }

        /// <summary>
        /// Shows the counter code written in NewMode. FromTDM writes "DNXK" directly into the
        /// header's LoaiCT column.
        /// </summary>
        [FieldBRightReadOnly("LoaiCT" , Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        /// <summary>
        /// Lists the four panel categories in the order the header attributes use them: top-left,
        /// top-right, bottom-left, bottom-right.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.TLeft, FieldCategory.TRight, FieldCategory.BLeft, FieldCategory.BRight
            };
        }

        #endregion

        #region Ext Properties
        public string MaPhieuParent { get; set; }
        #endregion

        #region Ext Methods


        /// <summary>
        /// Imports lines from the S01S_TPXK_FTDM procedure for the given id1List. The first result
        /// row fills the header and every row becomes one line plus one IDRefs entry. Redraw is off
        /// while rows are added. The finally block turns it back on and recomputes totals even if
        /// the fetch or a row copy throws. An empty result adds nothing, but totals are still
        /// recalculated.
        /// </summary>
        public void FromTDM(string id1List, string id2List)
        {
            try
            {
                // Suspends grid painting so adding many rows does not repaint per row; restored in
                // finally.
                g.Redraw = false;

                // id1List is sent unchanged as @ID1, with the current language and @Type fixed to
                // 0.
                var tableTPXK_FTDM = Db.FetchTable("S01S_TPXK_FTDM" ,
                    "@ID1"   , SqlDbType.NVarChar , id1List,
                    "@lang"  , SqlDbType.NVarChar , lg ,
                    "@Type"  , SqlDbType.NVarChar , 0  );

                // Only the first row feeds the header. Later rows with different MaTP, DVTTP or
                // ID2LSX values do not change it.
                if(tableTPXK_FTDM.Rows.Count >0)
                {
                    var dr = tableTPXK_FTDM.Rows[0];
                    // The header's id1ref keeps the whole id1List string as passed in, not a
                    // single id.
                    CoreCols.SetValue("id1ref" , Entity.drInfo , id1List);
                    CoreCols.SetValue("Field3" , Entity.drInfo , CoreCols.GetString("MaTP" , dr));
                    CoreCols.SetValue("Field4" , Entity.drInfo , CoreCols.GetString("DVTTP" , dr));
                    CoreCols.SetValue("LoaiCT" , Entity.drInfo , "DNXK");
                    CoreCols.SetValue("GhiChu" , Entity.drInfo , "Xuất kho cho " + CoreCols.GetString("ID2LSX" , dr));
                }

                // Maps source columns to line columns. MaNVL goes into both MaHang and MaBienThe,
                // SLYeuCauHH becomes SoLuong, KhoNVL becomes the line warehouse, and the
                // ID1TDM/IDTDM/ID1LSX values become the reference columns used below.
                foreach (DataRow dr in tableTPXK_FTDM.Rows) {
                    var row = Entity.dtItem.NewRow();
                    CoreCols.SetValue(Cols.TenHang2, row, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.TenHang, row, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.MaHang, row, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaBienThe, row, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaDVT, row, CoreCols.GetString("DVTNVL", dr));
                    CoreCols.SetValue(Cols.SoLuong, row, CoreCols.GetString("SLYeuCauHH", dr));
                    CoreCols.SetValue(Cols.MaKho, row, CoreCols.GetString("KhoNVL", dr));
                    CoreCols.SetValue(Cols.ID1Ref, row, CoreCols.GetString("ID1TDM", dr));
                    CoreCols.SetValue(Cols.IDItemReft, row, CoreCols.GetString("IDTDM", dr));
                    CoreCols.SetValue(Cols.ID2Ref, row, CoreCols.GetString("ID1LSX", dr));
                    CoreCols.SetValue("TenDVT", row, CoreCols.GetString("TenDVTNVL", dr));
                    CoreCols.SetValue("Field3", row, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", row, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("Field5", row, CoreCols.GetString("MaKH", dr));
                    CoreCols.SetValue("Huy", row, 0);
                    // Ties the line to this document. GetDataForSave writes ID1 again at save time
                    // for every accessible row.
                    CoreCols.SetValue("ID1", row, strID1);
                    Entity.dtItem.Rows.Add(row);

                    // One reference per fetched row, read back from the line just filled, so two
                    // rows with the same ID1TDM produce two entries.
                    Entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, row) ,
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, row) ,
                        FromLoai = "TDM" ,
                        GhiChu = "Tính định mức -> phiếu xuất kho"
                    });
                }
                // Reapplies grid formatting after the table gained rows, before redraw resumes.
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }
        #endregion

        #region Base Methods

        /// <summary>
        /// Adds four buttons to the base toolbar, the multi-item picker only when
        /// PosThietLap.IV_ChonNhieuMaHangChungTu is set. The "btn_CreatePXK" key is the one
        /// SetEnableControl toggles.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();
            buttons.Add(ButtonEvent.WithClick("btn_CreatePXK" , "Tạo phiếu xuất kho" , btn_CreatePNK_Click));
            if (PosThietLap.IV_ChonNhieuMaHangChungTu)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang" , "Chọn nhiều mã hàng" , btnChonMaHang_Click));
            }
            buttons.Add(ButtonEvent.WithClick("btnOnHand" , "Tồn kho tức thời" , btnOnHand_Click));
            buttons.Add(ButtonEvent.WithClick("btnDeXuatKho","Đề xuất V.trí kho" , btnDeXuatKho_Click));

            return buttons;
        }

        /// <summary>
        /// Editing is refused when the accounting period is locked (checked first), or when an
        /// issue voucher already references this request. Only then does base.PreEdit decide.
        /// </summary>
        protected override bool PreEdit()
        {
            // Kiểm tra khoá sổ
            if (entity.CheckKhoaSo()) return false;

            // Chưa co phiếu xuất
            var IDRefPXK = PosKhos.GetIDRefOfPXK(this.strID1);
            // A non-empty reference from PosKhos.GetIDRefOfPXK means an issue voucher exists; the
            // warning names it and edit mode is not entered.
            if (!string.IsNullOrEmpty(IDRefPXK))
            {
                Msg.Warning("Phiếu đề nghị đã được tạo phiếu xuất kho " +IDRefPXK);
                return false;
            }

            return base.PreEdit();
        }

        /// <summary>
        /// Order matters: the period-lock check runs before validation. Any non-empty message from
        /// CheckDataBeforeSave is shown and stops the save before base.BeforeSave, so Save never
        /// runs with invalid data.
        /// </summary>
        protected override bool BeforeSave()
        {
            // Kiểm tra khoá sổ
            if (entity.CheckKhoaSo()) return false;

            var err = this.CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Delete: does nothing when the period is locked. Otherwise it hands ID1, the current code
        /// text and DoClose to PosKhos.DeletePXK, then recomputes totals from whatever the grid now
        /// holds.
        /// </summary>
        protected override void btnF5_Click(object sender , EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;

            PosKhos.DeletePXK(strID1 , txtID2.Text , DoClose);
            TinhTongTien();
        }

        /// <summary>
        /// Print: header data comes from GetReport_PhieuXuatKho with type 0. The lines are copied
        /// so the QrCode column generated by DeNghiXuatQrCodeBuilder is added to the copy only,
        /// leaving Entity.dtItem unchanged.
        /// </summary>
        protected override void btnF9_Click(object sender , EventArgs e)
        {
            var info = PosKhos.GetReport_PhieuXuatKho(strID1, lg ,0);
            info.TableName = "Info";

            var table = Entity.dtItem.Copy();
            QrCodeFactory.Generate(table, typeof(DeNghiXuatQrCodeBuilder), "QrCode");
            table.TableName = "Item";

            // The two tables, named "Info" and "Item", go into one DataSet together with the form
            // Name.
            frmReport.ShowReport(this, new DataSet { Tables = { info, table} }, Name);
        }

        /// <summary>
        /// One-time wiring: the stock label helper, header combos, grid column editors, the barcode
        /// box and the two header change handlers. Grid events are wired in the designer instead.
        /// </summary>
        protected override void Setupform()
        {
            // tonKhoNow gets the label, the grid and the header warehouse combo it works from.
            this.tonKhoNow.Setup(this.lblTonKho , g , this.cboMaKho);
            // Thiết lập giá trị ban đầu
            cboMaKH.LookupKey   = typeof(LookupDoiTuong);
            cboMaKH.aaInsertRowNull = true;
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT , entity.Counter.MaCounter);
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);

            // Items picked in the grid's item column go to sfBarcode_aaItemSelected, which fills
            // the current row. Scanner picks go to cbBarcode_aaItemSelected, which appends a new
            // row.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g , sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupViTriKhoTon.ComboGrid_ViTriKhoTon(g);
            LookupDVTMaHang.ComboGrid_DVT(g , "TenDVT");
            LotDateLookup.ComboGrid_LotDate(g , "SoLot");
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupCongThuc.ComboGrid_CongThuc(g);

            // The GiaVon column is edited through the lookup registered under this key name.
            g.RegisterComboEditor(
                "GiaVon" ,
                "LookupLichSuGiaMuaDonGia");

            // Default scan quantity; cbBarcode_aaItemSelected resets it to 1 after each added
            // line.
            txtSoLuong.NumValue = 1;
            grpBarCode.Visible = true;
            cboBarcode.Visible = true;

            // Binds the scanner box to the grid and to the purchase-item lookup; a chosen item is
            // passed to cbBarcode_aaItemSelected.
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;

            // Attached here rather than in the designer. Both handlers return early in view mode.
            cboMaKho.aaItemChanged += cboKhoXuat_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
        }

        /// <summary>
        /// Appends one new line for a scanned item. Quantity is taken from txtSoLuong (at least 1),
        /// GiaVon from the item's GiaBanSi, size and colour only when those settings are on, and
        /// the warehouse from LookupKho or else the header. A null row is ignored. Focus goes back
        /// to the scanner afterwards.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;

            try
            {
                g.Redraw = false;
                var SoLuong = txtSoLuong.NumValue;
                // Any zero or negative entry becomes 1. For example, 0 or -3 adds one unit.
                SoLuong = SoLuong <= 0 ? 1 : SoLuong;
                var code = CoreCols.GetString("Code", dr);
                var row = Entity.dtItem.NewRow();
                CoreCols.SetValue("MaBienThe", row, code);
                CoreCols.SetValue("MaBarCode", row , CoreCols.GetString("MaBarCode" , dr));
                CoreCols.SetValue("TenHang", row , CoreCols.GetString("Name", dr));
                CoreCols.SetValue("MaHang", row , CoreCols.GetString("MaHang" , dr));
                CoreCols.SetValue("TenHang2", row , CoreCols.GetString("Name", dr));
                CoreCols.SetValue("TenQuyCach", row , CoreCols.GetString("QuiCach", dr));
                CoreCols.SetValue("GhiChu", row , CoreCols.GetString("MoTa", dr));
                PosUIHelper.SetDvt(dr, row, "DVT");
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue("TenSize", row , CoreCols.GetString("TenSize" , dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue("TenMau", row , CoreCols.GetString("TenMau" , dr));
                }
                var GiaBan = CoreCols.GetDouble("GiaBanSi", dr);
                CoreCols.SetValue("GiaVon", row , GiaBan);

                // LookupKho.SetMaKho may set the line warehouse from the item code. Only when
                // MaKho is still empty are the header warehouse and its name used.
                LookupKho.SetMaKho(row, code, cboMaKho);
                if (string.IsNullOrEmpty(TalriRo.Fields.ToText(row["MaKho"], "")))
                {
                    row["MaKho"] = cboMaKho.SelectedValue;
                    row["TenKho"] = cboMaKho.aaValueName;
                }
                // With catch weight on, the entered quantity is the catch-weight count and SoLuong
                // is scaled by HSQDCW. For example, HSQDCW 12 and entry 2 give SoLuongCW 2 and
                // SoLuong 24.
                if (PosThietLap.IsQLCatchWeight)
                {
                    var hsCW = CoreCols.GetDouble("HSQDCW", dr);
                    CoreCols.SetValue("SoLuongCW" , row , SoLuong);
                    CoreCols.SetValue("HSQDCW" , row , hsCW);
                    CoreCols.SetValue("SoLuong" , row , hsCW * SoLuong);
                }
                else
                {
                    CoreCols.SetValue("SoLuong", row, SoLuong);
                }

                CoreCols.SetValue("Huy", row, 0);
                CoreCols.SetValue("ID1", row, Entity.ID1);
                Entity.dtItem.Rows.Add(row);

                // Resets the scan quantity so the next scan starts at 1.
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }



            // Runs after the finally block, so the scanner regains focus only when the line was
            // added without an exception.
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }
        #endregion


        /// <summary>
        /// IsEnable is not used. The create-issue button is enabled exactly when the F4 button is
        /// not. The creator combo and both total boxes always stay read-only.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            QuickButtonEnabled(  "btn_CreatePXK" , !BtnF4Enabled);
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTongSL.AllowEdit = false;
        }

        #region Xử lý save
        /// <summary>
        /// Kiểm tra dữ liệu hợp lệ cho cập nhật
        /// </summary>
        private string CheckDataBeforeSave()
        {
            // Gathers messages and returns them; an empty string means the data passes. ID2 checks
            // and the empty-grid check can stack several messages. The line loop returns as soon
            // as the first line lacks a warehouse or a unit, so later lines are not reported.
            var msg = "";
            // Set to 1 by either ID2 problem. The switch subtracts 1, so 1 maps to case 0 and
            // focuses txtID2; with 0 the value is -1 and focus stays put.
            var iTab = 0; // Tab index
            // Kiểm tra ID2
            if (txtID2.IsEmpty)
            {
                msg = "Chưa nhập mã phiếu.\r\n";
                iTab = 1;
            }

            var msgcheck = "";
            // IsValidNhapMa fills msgcheck, which is appended after "Mã phiếu". This runs even
            // when ID2 is empty, so both messages can appear together.
            if (!txtID2.IsValidNhapMa(ref msgcheck))
            {
                msg = msg + "Mã phiếu " + msgcheck + "\r\n";
                if (iTab == 0) iTab = 1;
            }

            // An empty grid adds a message but moves focus nowhere.
            if (g.IsEmpty) msg += "Chưa nhập hàng hoá và giá.\r\n";

            switch (iTab - 1)
            {
                case 0:
                    txtID2.Focus();
                    break;
                case 2:
                    cboMaKho.Focus();
                    break;
            }

            // Rows for which DataUtil.CanAccess is false are skipped here, as in GetDataForSave.
            foreach (DataRow row in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(row))
                    continue;

                // The first line with a blank warehouse ends validation, returning the messages so
                // far plus its item code.
                if (string.IsNullOrEmpty(TalriRo.Fields.ToText(row["MaKho"], "")))
                {
                    msg = msg + CoreCols.GetString("MaHang", row) + " Chưa nhập kho hàng.";
                    return msg;
                }

                if (string.IsNullOrEmpty(TalriRo.Fields.ToText(row["MaDVT"], "")))
                {
                    msg = msg + "Chưa chọn đơn vị tính cho mã hàng " + TalriRo.Fields.ToText(row["MaHang"], "");
                    return msg;
                }
            }

            return msg;
        }

        /// <summary>
        /// Đưa dữ liệu lên table
        /// </summary>
        private void GetDataForSave()
        {
            // Marks the header as not cancelled on every save.
            Entity.drInfo["Huy"] = 0;

            // An empty currency falls back to the system's base currency.
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }

            // With multi-currency on, the rate is the aaValueName of the selected currency;
            // otherwise it is fixed at "1".
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // When the grid shows MaKho, only blank line warehouses take the header value. When
            // the column is hidden, every line is forced to the header warehouse. For example,
            // with header K1 and a hidden column, a line holding K2 is saved as K1.
            var isMaKhoVisble  = g.Cols["MaKho"].Visible;

            foreach (DataRow row in dtItem.Rows)
            {
                if (DataUtil.CanAccess(row))
                {
                    row["ID1"] = strID1;
                    row["Huy"] = 0;
                    if (isMaKhoVisble)
                    {
                        if (string.IsNullOrEmpty(TalriRo.Fields.ToText(row["MaKho"], "")))
                        {
                            row["MaKho"] = cboMaKho.SelectedValue;
                        }
                    }
                    else
                    {
                        row["MaKho"] = cboMaKho.SelectedValue;
                    }
                    // Copies TenHang into TenHang2 for every accessible line, overwriting any
                    // earlier TenHang2.
                    CoreCols.SetValue(Cols.TenHang2, row, CoreCols.GetString(Cols.TenHang, row));
                }
            }

            // Only with PosThietLap.IV_ApGiaVonTamTinh_PXK on, GiaVon is bound by PosUIHelper as
            // of the document date.
            if (PosThietLap.IV_ApGiaVonTamTinh_PXK)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, "GiaVon", false);
            }
        }

        /// <summary>
        /// Save
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            // GetDataForSave must run first so defaults, warehouses and ID1 are in the tables
            // before they are written. The header is updated keyed by ID1 and the lines keyed by
            // ID, both through the executor supplied by the base class.
            GetDataForSave();
            db.ExecUpdate("S09T_HopDong_INFO", "ID1", dtInfo);
            db.ExecUpdate("S09T_HopDong_ITEM", "ID", dtItem);
        }

        #endregion

        protected override void FormatGrid()
        {
            // Applies the saved layout under this key, then turns on the lot/date columns for
            // issuing.
            g.SetFormatGrid("S01F_PhieuDeNghiXK.g");
            LotDateHelper.EnableCotLotDateXuat(g);
        }

        /// <summary>
        /// Tổng tiền
        /// </summary>
        protected override void TinhTongTien()
        {
            // Both totals are grid subtotals of SoLuong and ThanhTien, so they reflect only what
            // the grid currently holds.
            txtTongSL.NumValue = g.GetSubTotal("SoLuong");
            txtTongTien.NumValue = g.GetSubTotal("ThanhTien");
        }

        /// <summary>
        /// Thiết lập lại control ở chế độ thêm mới
        /// </summary>
        protected override void NewMode()
        {
            // OnLoadPXK runs first, then SysList.Populate. LoaiCT is written last, so the counter
            // code is the final value in both the header row and txtLoaiCT, even if the callback
            // set another.
            OnLoadPXK?.Invoke(this);
            SysList.Populate(this);
            CoreCols.SetValue(Cols.LoaiCT, entity.drInfo, entity.Counter.Code);
            txtLoaiCT.Text = entity.Counter.Code;
        }

        /// <summary>
        /// Builds lines from a stock report table; null input adds nothing. Columns sharing a name
        /// are copied first, then MaKho, MaBienThe (from MaHang) and SoLuong (from SLTon) are set.
        /// Price, amount and STTien are zeroed and the line is tied to this document.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput)
        {
            if (dtbInput == null)
                return;
            CoreCols.SetValue("GhiChu", Entity.drInfo, "Tạo từ báo cáo tồn kho");

            //Các cột dữ liệu
            var columns = DataUtil.GetColumns(dtbInput);
            // Unlike FromReftVoucher, no columns are excluded from the copy list; ID1 is
            // overwritten below with strID1.
            var columnsListMaster = columns;
            foreach (DataRow drFrom in dtbInput.Rows)
            {
                //Thêm dữ liệu vào dòng
                var drTo = Entity.dtItem.NewRow();
                DataUtil.CopyRow(drFrom, drTo, columnsListMaster);
                PosUIHelper.SetDvt(drFrom, drTo, "DVT");
                CoreCols.SetValue("MaKho", drTo, CoreCols.GetString("MaKho", drFrom));
                CoreCols.SetValue("MaBienThe", drTo, CoreCols.GetString("MaHang" , drFrom));
                CoreCols.SetValue("SoLuong", drTo, CoreCols.GetString("SLTon" , drFrom));
                CoreCols.SetValue("GiaVon" , drTo , 0);
                CoreCols.SetValue("ThanhTien" , drTo , 0);
                CoreCols.SetValue("GhiChu", drTo , "Được tạo từ báo cáo tồn");
                CoreCols.SetValue("STTien" , drTo , 0);
                CoreCols.SetValue("Huy", drTo, 0);
                CoreCols.SetValue("ID1", drTo, strID1);
                Entity.dtItem.Rows.Add(drTo);
            }
        }

        /// <summary>
        /// Builds lines from another voucher's rows and records one IDRefs entry per row with
        /// VcTypeReft as the source type. The GhiChu argument replaces the header note. Null input
        /// changes nothing.
        /// </summary>
        public void FromReftVoucher(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtbInput == null)
                return;
            CoreCols.SetValue("GhiChu", Entity.drInfo, GhiChu);

            //Các cột dữ liệu
            var columnsListMaster = DataUtil.GetColumns(dtbInput);
            // The source keys are kept out of the column copy so they do not land in this
            // document's ID columns; they are stored in the Reft columns below instead.
            columnsListMaster.Remove("ID");
            columnsListMaster.Remove("ID1");
            columnsListMaster.Remove("ID2");

            foreach (DataRow drFrom in dtbInput.Rows)
            {
                //Thêm dữ liệu vào dòng
                var ID1  = TalriRo.CoreCols.GetString("ID1", drFrom);
                var ID2  = TalriRo.CoreCols.GetString("ID2", drFrom);
                // A missing or unreadable ID becomes 0 in IDItemReft.
                var ID   = TalriRo.CoreCols.GetInt("ID", drFrom , 0);
                var drTo = Entity.dtItem.NewRow();
                DataUtil.CopyRow(drFrom, drTo, columnsListMaster);
                PosUIHelper.SetDvt(drFrom, drTo, "DVT");
                // The source warehouse goes to MaKhoX, not MaKho, and the source SoLuong goes to
                // TrongLuong, so the line quantity is not set from the source.
                CoreCols.SetValue("MaKhoX", drTo, CoreCols.GetString("MaKho", drFrom));
                CoreCols.SetValue("ID1Reft", drTo, ID1);
                CoreCols.SetValue("ID2Reft", drTo, ID2);
                CoreCols.SetValue("IDItemReft", drTo, ID);
                CoreCols.SetValue("TrongLuong" , drTo , CoreCols.GetString("SoLuong", drFrom));
                CoreCols.SetValue("GhiChu" , drTo , "Được tạo từ phiếu nhập kho " + ID2);
                CoreCols.SetValue("STTien" , drTo , 0);
                CoreCols.SetValue("Huy", drTo, 0);
                CoreCols.SetValue("ID1", drTo, strID1);
                Entity.dtItem.Rows.Add(drTo);
                Entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = ID1,
                    FromID2 = ID2,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
        }

        /// <summary>
        /// Hệ thống chuyển vào chế độ xem
        /// </summary>
        protected override void ReadOnlyMode()
        {
            // The document code cannot be edited in view mode.
            txtID2.AllowEdit = false;

            // If the shown total differs from the grid subtotal, both totals are recomputed and,
            // for a saved document, written straight to the header row outside Save. For example,
            // a stored 100 against a grid sum of 120 updates TongTien to 120.
            var tongThanhTien = g.GetSubTotal("ThanhTien");

            if (txtTongTien.NumValue != tongThanhTien)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(Entity.ID1))
                {
                    var sqlupdate =
                        @"
                        UPDATE S09T_HopDong_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";

                    Db.ExecNonQuery(sqlupdate,
                        "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", SqlDbType.NVarChar, Entity.ID1);
                }
            }
        }

        /// <summary>
        /// Hệ thống chuyển vào chế độ sửa
        /// </summary>
        protected override void EditMode()
        {
            // The document code stays locked in edit mode too; it is editable only in other modes.
            txtID2.AllowEdit = false;
        }


        #region PHƯƠNG THỨC THAO TÁC VỚI BẢNG

        /// <summary>
        /// Sau add một dòng vào hoá đơn
        /// </summary>
        private void g_AfterAddRow(object sender , RowColEventArgs e)
        {
            // A new grid row starts with the header warehouse and its name, this document's ID1,
            // zero quantity and amounts, and STTien false.
            g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
            g[e.Row, "TenKho"] = cboMaKho.SelectedName;
            g[e.Row, "ID1"] = strID1;
            g[e.Row , "SoLuong"] = 0;
            g[e.Row , "GiaVon"] = 0;
            g[e.Row , "ThanhTien"] = 0;
            g[e.Row , "STTien"] = false;
        }

        /// <summary>
        /// After a cell edit: editing MaBienThe or MaHang re-runs the warehouse lookup, then
        /// PosUIHelper.gAfterEdit handles the rest. Totals are recomputed in finally whatever
        /// happened, so a true result from gAfterEdit computes them twice.
        /// </summary>
        private void g_AfterEdit(object sender , RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var colName = g.Cols[e.Col].Name;

                if (CoreCols.Is("MaBienThe", colName) || CoreCols.Is("MaHang", colName))
                {
                    // Reads the row's MaHang even when MaBienThe was the edited column.
                    var MaQuocDia = g.GetValueString("MaHang" , "");
                    LookupKho.SetMaKho(g, MaQuocDia, cboMaKho);
                }

                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Fills the current grid row from an item picked in the grid lookup: price into GiaVon,
        /// unit, catch-weight unit, warehouse, then starts editing SoLuong. The stock label uses
        /// the picked row's MaKho, or the header warehouse when that is empty.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            PosUIHelper.Binding_AfterSfBarCodeBan(g , dr ,"GiaVon");
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g,g.Row , dr);
            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g , "SoLuong" , -1);

            var code = CoreCols.GetString("Code", dr);
            var maKho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, dr);
            if (!string.IsNullOrEmpty(code))
            {
                lblTonKho.ShowTonKho(code, maKho);
            }
        }

        /// <summary>
        /// Rows chosen in the picker are added by PosKhos.ChonMaHang_MuiltilKho using the header
        /// warehouse, and totals are recomputed in the callback.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this,
                rows =>
                {
                    PosKhos.ChonMaHang_MuiltilKho(Entity.dtItem, rows, strID1, cboMaKho);
                    TinhTongTien();
                });
        }
        /// <summary>
        /// Kho xuất được chọn trong phiếu bán
        /// </summary>
        private void cboKhoXuat_aaItemChanged(object sender, EventArgs e)
        {
            // Ignored in view mode. It also returns early when the combo is empty while F4 is
            // enabled, when there is no header row, or when the selection equals the header's
            // stored MaKho. Only a real change reaches PosKhos.ProcessChangeKho.
            if (Entity.IsViewMode) return;

            if ((cboMaKho.IsEmpty && BtnF4Enabled) || dtInfo == null)
            {
                return;
            }

            if (dtInfo.Rows.Count <= 0)
            {
                return;
            }

            if (CoreCols.Is(CoreCols.GetString("MaKho", dtInfo.Rows[0]), cboMaKho.SelectedValue))
            {
                return;
            }

            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode) return;

            // With no selected customer row, the price list is left unchanged.
            var drKhachHang = cboMaKH.SelectedRow;
            if (drKhachHang == null) return;

            // The price list is taken from the customer. When the customer has none, the first
            // entry is selected instead.
            var maBg     = TalriRo.Fields.ToText(drKhachHang["MaBG"], "");
            var bPromptC = string.IsNullOrEmpty(maBg);
            if (bPromptC)
            {
                cboMaBG.SelectFirstItem();
            }
            else
            {
                cboMaBG.SelectedValue = maBg;
            }
        }

        /// <summary>
        /// Passes the grid's table and the selected price list to PosVoChai.ProcessMaVo with
        /// painting suspended; redraw is restored even on failure.
        /// </summary>
        private void btnTaoMaVo_Click(object sender, EventArgs e)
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


        #endregion PHƯƠNG THỨC THAO TÁC VỚI BẢNG


        private void btnOnHand_Click(object sender, EventArgs e)
        {
            // Needs an item code on the current row; IsNullOrWhiteSpace covers the empty case too.
            var MaHH = CoreCols.GetString("MaHang", g);
            if (string.IsNullOrEmpty(MaHH) || string.IsNullOrWhiteSpace(MaHH))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }
            // The on-hand dialog gets the current item plus every grid item code joined by "|";
            // its selections come back through FrmOnhand_aaItemSelected.
            var frm    = new S10F_Onhand();
            frm.MaHH   = CoreCols.GetString("MaHang", g);
            frm.Mahangs = g.colList("MaHang", "|");
            frm.aaItemSelected += FrmOnhand_aaItemSelected;
            frm.AfterClose += Frm_AfterClose;
            TalriRo.MainUI.ShowDialog(frm);
        }
        /// <summary>
        /// Applies on-hand rows chosen in the dialog to the selected grid lines. For each line, the
        /// first unused returned row with the same MaBienThe supplies warehouse, lot, expiry,
        /// location and vehicle, and is marked so it fills no other line. An empty selection does
        /// nothing.
        /// </summary>
        private void FrmOnhand_aaItemSelected(List<DataRow> dr, bool Multi)
        {
            if (dr.Count < 1)
            {
                return;
            }
            try
            {

                g.Redraw = false;
                foreach (DataRow rowG in g.SelectedRows)
                {
                    var MaVT = CoreCols.GetString(Cols.MaBienThe, rowG);
                    var MaKho = CoreCols.GetString(Cols.MaKho, rowG);
                    var IdLot = CoreCols.GetString(Cols.IdLot, rowG);
                    var SoLot = CoreCols.GetString(Cols.SoLot, rowG);
                    var HanDung = CoreCols.GetString(Cols.HanDung, rowG);
                    var SoLuong = CoreCols.GetDouble(Cols.SoLuong, rowG);
                    var MaXe = CoreCols.GetString("MaXe", rowG);
                    var ViTri = CoreCols.GetString("ViTriKho", rowG);
                    foreach (var row in dr)
                    {
                        var flagset = CoreCols.GetBool("flagset", row, false);
                        if (flagset) continue;
                        var MaVTN = CoreCols.GetString(Cols.MaBienThe, row);
                        var MaKhoN = CoreCols.GetString(Cols.MaKho, row);
                        var IdLotN = CoreCols.GetString(Cols.IdLot, row);
                        var SoLotN = CoreCols.GetString(Cols.SoLot, row);
                        var HanDungN = CoreCols.GetString(Cols.HanDung, row);
                        var SoLuongN = CoreCols.GetDouble("SoLuongKhaDung", row);
                        var ViTriN = CoreCols.GetString("ViTriKho", row);
                        var MaXeN = CoreCols.GetString("MaXe", row);

                        // Items match by exact, case-sensitive comparison of MaBienThe.
                        if (MaVT.Equals(MaVTN))
                        {

                            // When the line quantity exceeds available stock the user is asked.
                            // Answering No stops the whole process, leaving lines changed so far
                            // as they are. Yes caps the quantity; for example, 10 requested with 6
                            // available becomes 6.
                            if (SoLuong > SoLuongN)
                            {
                                if (Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?", "") !=
                                    System.Windows.Forms.DialogResult.Yes)
                                {
                                    g.Redraw = true;
                                    return;
                                }
                                else
                                {
                                    CoreCols.SetValue(Cols.SoLuong, rowG, SoLuongN);
                                }
                            }
                            CoreCols.SetValue(Cols.MaKho, rowG, MaKhoN);
                            CoreCols.SetValue(Cols.IdLot, rowG, IdLotN);
                            CoreCols.SetValue(Cols.SoLot, rowG, SoLotN);
                            CoreCols.SetValue(Cols.HanDung, rowG, HanDungN);
                            CoreCols.SetValue("ViTriKho", rowG, ViTriN);
                            CoreCols.SetValue("MaXe", rowG, MaXeN);
                            // Marks the returned row as used and stops scanning, so each grid line
                            // takes at most one row.
                            flagset = true;
                        }
                        if (flagset)
                        {
                            CoreCols.SetValue("flagset", row, true);
                            break;
                        }
                    }
                }
            }
            catch
            {
                
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void Frm_AfterClose()
        {
        }
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            var lstMaHang = g.colList("MaHang", "|");

            var dtViTriHienTai = Db.FetchTable("S10S_BC_Onhand" ,
                "@DenNgay",SqlDbType.NVarChar,DateUtils.SqlValue(DateTime.Now),
                "@MaKho" ,SqlDbType.NVarChar,"",
                "@MaHang" ,SqlDbType.NVarChar, lstMaHang,
                "@chkShowMauSize", SqlDbType.Bit , false ,
                "@chkDVTCW" , SqlDbType.Bit , PosThietLap.IsQLCatchWeight  ,
                "@chkShowLotDate" , SqlDbType.Bit , PosThietLap.IsQLLotDate ,
                "@chkShowViTriKho", SqlDbType.Bit , false ,
                "@chkNhomKho", SqlDbType.Bit , true ,
                "@aVariable" , SqlDbType.Bit , false,
                "@type", SqlDbType.SmallInt, 1,
                "@lang", SqlDbType.NVarChar , CurrentUser.Language);
            // flagset records which on-hand rows are already assigned, so one stock row is never
            // given to two lines.
            DataUtil.AddColumnDf(dtViTriHienTai, "flagset", typeof(bool), false);
            if (dtViTriHienTai.Rows.Count < 1)
            {
                Msg.Info("Không tìm thấy kho phù hợp");
                return;
            }
            try
            {
                g.Redraw = false;
                // Walks Entity.dtItem rather than the grid's selection, so every line is
                // considered.
                foreach (DataRow rowG in Entity.dtItem.Rows)
                {
                    var MaVT = CoreCols.GetString(Cols.MaBienThe, rowG);
                    var MaKho = CoreCols.GetString(Cols.MaKho, rowG);
                    var IdLot = CoreCols.GetString(Cols.IdLot, rowG);
                    var SoLot = CoreCols.GetString(Cols.SoLot, rowG);
                    var HanDung = CoreCols.GetString(Cols.HanDung, rowG);
                    var SoLuong = CoreCols.GetDouble(Cols.SoLuong, rowG);
                    foreach (DataRow row in dtViTriHienTai.Rows)
                    {
                        var flagset = CoreCols.GetBool("flagset", row, false);
                        if (flagset) continue;
                        var MaVTN = CoreCols.GetString(Cols.MaBienThe, row);
                        var MaKhoN = CoreCols.GetString(Cols.MaKho, row);
                        var IdLotN = CoreCols.GetString(Cols.IdLot, row);
                        var SoLotN = CoreCols.GetString(Cols.SoLot, row);
                        var HanDungN = CoreCols.GetString(Cols.HanDung, row);
                        var SoLuongN = CoreCols.GetDouble("SoLuongKhaDung", row);

                        // A stock row qualifies only if it holds at least the line quantity. For
                        // example, a line of 5 against rows with 3 and then 8 available takes the
                        // second.
                        if (MaVT.Equals(MaVTN) && SoLuong <= SoLuongN)
                        {
                            // The warehouse is replaced only by a non-empty value. Lot, number and
                            // expiry are filled only when the line has no lot yet.
                            if (!string.IsNullOrEmpty(MaKhoN))
                            {
                                CoreCols.SetValue(Cols.MaKho, rowG, MaKhoN);
                                flagset = true;
                            }
                            if (string.IsNullOrEmpty(IdLot))
                            {
                                CoreCols.SetValue(Cols.IdLot, rowG, IdLotN);
                                CoreCols.SetValue(Cols.SoLot, rowG, SoLotN);
                                CoreCols.SetValue(Cols.HanDung, rowG, HanDungN);
                                flagset = true;
                            }
                        }
                        // A row is consumed only if it changed something. A row with a blank
                        // warehouse offered to a line that already has a lot is skipped and the
                        // search continues.
                        if (flagset)
                        {
                            CoreCols.SetValue("flagset", row, true);
                            break;
                        }
                    }
                }
            }
            catch
            {
                
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void g_Click(object sender, EventArgs e)
        {
            // Shows stock for the clicked line's MaBienThe, in the line warehouse or else the
            // header warehouse; a row without a code leaves the label as it was.
            var code = CoreCols.GetString(Cols.MaBienThe, g);           
            var maKho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, g)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, g);
            if (!string.IsNullOrEmpty(code))
            {
                lblTonKho.ShowTonKho(code, maKho);
            }
        }

        private void btn_CreatePNK_Click(object sender, EventArgs e)
        {
            // Sends the whole grid table to PosKhos.Create_PXK as a request-type source, with a
            // note containing this document's code.
            var dtDetail = g.Table;
            PosKhos.Create_PXK(dtDetail, VCTypes.PhieuDeNghiXK, "Tạo từ đề nghị XK " + Entity.ID2);
        }
    }
}

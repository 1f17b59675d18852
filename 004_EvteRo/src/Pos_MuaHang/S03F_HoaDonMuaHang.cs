/*
 * A purchase-invoice form. It shows one header row (entity.dtInfo) through the attributed
 * properties below and edits the invoice lines (entity.dtItem) in the grid g, with TinhTongTien
 * rebuilding the header totals from the grid subtotals after each change. Lines come from the scan
 * box, the product combo in the grid, the multi-item picker, or imports from purchase orders
 * (btnTimHD), sales orders (btnTimDHB) or sales invoices (FromHDBH); imports also add entries to
 * entity.IDRefs. On save, BeforeSave checks the lock and validates, GetDataForSave fills line
 * defaults and sets saveDtHangHoa, and Save(db) writes header, lines and the payable row, then
 * updates the linked sales orders. FillLotForSave reads saveDtHangHoa, so PrepareSaveData has to
 * run before Save. The quantity check against sales orders relies on three dictionaries that
 * LoadDicDHB fills when editing starts and frmDDH_SelectItem fills during an import.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using PrineVo.Menus;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using EvteRo.LotDate;
using EvteRo.Pos_Common;
using EvteRo.Pos_Kho;
using EvteRo.Pos_BanHang;
using EvteRo.BanHang;
using EvteRo.Pos_ThuChi;
using EvteRo.Lookup.Handlers;
using EvteRo.BanHang.BanLeV2;

namespace EvteRo.Pos_MuaHang
{
    [MenuForm("lblS302_HoaDonMua")]
    public class S03F_HoaDonMuaHang : SydaraChungTu
    {
        /// <summary>
        /// Starts as "HDMH" and is overwritten by the factories. The Load handler copies it into
        /// txtLoaiCT, and GetDataForSave uses it when the header's LoaiCT is empty.
        /// SetEnableControl shows btnTaoPXNPL only when txtLoaiCT reads "HDGC".
        /// </summary>
        protected string LoaiCT = "HDMH";
        /// <summary>
        /// Called from NewMode before SysList.Populate and before the dates are set, so a caller
        /// can preset fields on a blank invoice.
        /// </summary>
        public Action<S03F_HoaDonMuaHang> OnLoadHDMH;
        /// <summary>
        /// Set by GetDataForSave to the data source of the MaBienThe grid combo when lot/date
        /// tracking is on, otherwise null. FillLotForSave passes it to LotDateHelper during the
        /// same save.
        /// </summary>
        private DataTable saveDtHangHoa;
        /// <summary>
        /// Both factories build the same form and differ only in the document type they assign to
        /// LoaiCT.
        /// </summary>
        public static Form HDMH(string ID1, bool copy)
        {
            S03F_HoaDonMuaHang frm = new S03F_HoaDonMuaHang(ID1, copy);
            frm.LoaiCT = "HDMH";

            return frm;
        }
        public static Form HDGC(string ID1, bool copy)
        {
            S03F_HoaDonMuaHang frm = new S03F_HoaDonMuaHang(ID1, copy);
            frm.LoaiCT = "HDGC";

            return frm;
        }
        /// <summary>
        /// An empty voucher ID means a new invoice, so this form opens in Normal mode.
        /// </summary>
        public S03F_HoaDonMuaHang() : this("", false) { }
        /// <summary>
        /// The grid handlers are attached before the entity exists. Any handler that reads entity
        /// therefore depends on the grid not raising those events during construction.
        /// </summary>
        public S03F_HoaDonMuaHang(string MaPhieu, bool copy)
        {
            InitializeComponent();

            g.RowColChange += new EventHandler(g_RowColChange);
            g.AfterEdit += g_AfterEdit;
            g.ValidateEdit += g_ValidateEdit;
            g.AfterAddRow += g_AfterAddRow;
            g.Click += g_Click;

            entity = new HoaDonMuaEntity(MaPhieu, copy);
            // A new invoice, or one where IsCopy is true, opens editable. Any other existing
            // invoice opens ReadOnly until editing is requested.
            Mode = string.IsNullOrEmpty(MaPhieu) || IsCopy ? Status_Form.Normal : Status_Form.ReadOnly;
        }

        #region DIALOG BASIC

        /// <summary>
        /// The first attribute argument names the header column the control stands for (MaKH here).
        /// The optional type is the lookup that fills the combo, and
        /// FieldTLeft/FieldTRight/FieldBLeft/FieldBRight pick the panel.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupNhaCungCap), Label = "Nhà cung cấp", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Single)]
        public TextEditor txtDiaChi { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaMua), Width = FieldWidth.Single)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("SoHoaDon", typeof(LookupHDS), Label = "Đơn hàng", Width = FieldWidth.Single)]
        public SydaraComboBox cboSoHoaDon { get; set; }

        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Width = FieldWidth.Single)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldTLeft("MaDA", typeof(LookupDuAn), Width = FieldWidth.Single)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Single)]
        public TextEditor txtGhiChu { get; set; }


        #endregion

        #region DIALOG MORE MASTER

        /// <summary>
        /// Properties in this region go to the right-hand and lower panels. GetPanels must list
        /// each category used here for that panel to be laid out.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("CK", Label = "% Chiết khấu", Width = FieldWidth.Single)]
        public SydaraNumber txtCK { get; set; }

        [FieldTRight("TienCKMaster", Label = "Tiền CK", Width = FieldWidth.Single)]
        public SydaraNumber txtTienCKMaster { get; set; }

        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.Single)]
        public SydaraComboBox cboThueSuat { get; set; }

        [FieldTRight("TienThue", Label = "Tiền thuế", Width = FieldWidth.Single)]
        public SydaraNumber txtTienThue { get; set; }

        [FieldBLeft("ID1Ref", Label = "Đơn hàng", Width = FieldWidth.Single)]
        public TextEditor txtID1Ref { get; set; }

        [FieldBLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Single)]
        public TextEditor txtDienThoai { get; set; }

        [FieldBLeft("NgayTT", Label = "Ngày thanh toán", Width = FieldWidth.Single)]
        public DateTimeEditor dtpNgayTT { get; set; }

        [FieldBLeft("NgayHoaDon", Label = "Ngày hóa đơn", Width = FieldWidth.Single)]
        public DateTimeEditor dtpNgayHoaDon { get; set; }

        [FieldBLeft("MaKHTT", typeof(LookupKHTT), Label = "Điều khoản TT", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKHTT { get; set; }

        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth.Single)]
        public TextEditor txtSoSeri { get; set; }

        [FieldBLeft("MaNVLap", typeof(LookupMaNVLap), Label ="NV lập phiếu", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBLeft("DonDatHang", Label = "HD đặt hàng", Width = FieldWidth.Single)]
        public TextEditor txtDonDatHang { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Width = FieldWidth.Double)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("ID2Ref", Label = "Đơn hàng", Width = FieldWidth.Double)]
        public TextEditor txtID2Ref { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Single)]
        public DateTimeEditor dtpNgayHT { get; set; }

        /// <summary>
        /// Filled in Setupform by LookupTrangThaiCT for the current counter
        /// (entity.Counter.MaCounter).
        /// </summary>
        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)]
        public PrineVo.Controls.DropdownEditor cboTrangThaiCT { get; set; }

        /// <summary>
        /// Read-only and filled by SetLoaiCT at Load. Its text decides whether the gia-công
        /// raw-material button is visible.
        /// </summary>
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CN Bộ phận")]
        public TextEditor txtMaCNBP { get; set; }

        /// <summary>
        /// Always disabled in SetEnableControl, so the lock flag can only change outside this form.
        /// </summary>
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ")]
        public AdaCheckBox chkKhoaSo { get; set; }
        /// <summary>
        /// Returns the four categories used by the field attributes in the two regions above.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.TLeft, FieldCategory.TRight, FieldCategory.BLeft, FieldCategory.BRight };
        }
        #endregion

        #region Convert
        /// <summary>
        /// Turns the rows of a sales invoice into lines of this purchase invoice, keeping the
        /// source IDs as references. The default note is written to the header (GhiChu and Field1)
        /// and to every new line.
        /// </summary>
        public void FromHDBH(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "Tạo từ hóa đơn bán hàng")
        {
            // With null input nothing changes, including the header note.
            if (dtbInput == null)
                return;

            CoreCols.SetValue(Cols.GhiChu, entity.drInfo, GhiChu);
            CoreCols.SetValue(Cols.Field1, entity.drInfo, GhiChu);

            List<string> lstCols = DataUtil.GetColumns(dtbInput);
            // lstColsNoInfo is the same list object as lstCols, so the three removals below apply
            // to it as well. ID, ID1 and ID2 are never copied from the source row.
            List<string> lstColsNoInfo = lstCols;
            lstCols.Remove(Cols.ID);
            lstCols.Remove(Cols.ID1);
            lstCols.Remove(Cols.ID2);
            // For each source row, its ID1/ID2/ID go into ID1Reft/ID2Reft/IDItemReft. The line's
            // own ID1 is then set to this invoice's strID1 and Huy to 0.
            foreach (DataRow drInfo in dtbInput.Rows)
            {
                string ID1Reft_Value = CoreCols.GetString(Cols.ID1, drInfo);
                string ID2Reft_Value = CoreCols.GetString(Cols.ID2, drInfo);
                int IDItemReft_Value = CoreCols.GetInt(Cols.ID, drInfo);

                DataRow drNew = this.entity.dtItem.NewRow();
                DataUtil.CopyRow(drInfo, drNew, lstColsNoInfo);

                string sDVT = PosUIHelper.SetDvt(drInfo, drNew, "DVT");

                CoreCols.SetValue(Cols.ID1Reft, drNew, ID1Reft_Value);
                CoreCols.SetValue(Cols.ID2Reft, drNew, ID2Reft_Value);
                CoreCols.SetValue(Cols.IDItemReft, drNew, IDItemReft_Value);

                CoreCols.SetValue(Cols.GhiChu, drNew, GhiChu);
                CoreCols.SetValue(Cols.Huy, drNew, 0);
                CoreCols.SetValue(Cols.ID1, drNew, this.strID1);

                entity.dtItem.Rows.Add(drNew);
                // One IDRefItem is added per row, so a source invoice with 5 rows produces 5
                // entries with the same FromID1.
                entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = ID1Reft_Value,
                    FromID2 = ID2Reft_Value,
                    FromLoai = VCTypes.HoaDonSi,
                    GhiChu = "HDBH -> HDMH",
                });
            }
        }

        /// <summary>
        /// Starts from the base buttons and appends this form's actions. Three are conditional on
        /// settings; btnTimHD, btnTaoPhieuChi and btnTaoPXNPL are always added and later enabled or
        /// hidden by SetEnableControl and visibleNghiepVu.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> lst = base.GetToolbarButtons();
            if (PosThietLap.IsQLVoBia)
                lst.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", BtnTaoMaVo_Click));

            lst.Add(ButtonEvent.WithClick("btnTimHD", "Tìm Đ/H hợp đồng", btnTimHD_Click));

            lst.Add(ButtonEvent.WithClick("btnTaoPhieuChi", "Tạo phiếu chi", btnTaoPhieuChi_Click));
            lst.Add(ButtonEvent.WithClick("btnTaoPXNPL", "Tạo PX NVL GC", btnTaoPXNPL_Click));

            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
                lst.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));

            if (PosThietLap.AP_HDMTuDHB)
                lst.Add(ButtonEvent.WithClick("btnTimDHB", "Tìm đơn hàng bán", btnTimDHB_Click));

            return lst;
        }
        #endregion

        #region Events

        /// <summary>
        /// Đặt lại Loại chứng từ hiện tại
        /// </summary>
        /// <param name="LoaiCT"></param>
        public void SetLoaiCT(String LoaiCT)
        {
            if (txtLoaiCT != null)
            {
                txtLoaiCT.Text = LoaiCT;
            }
        }

        /// <summary>
        /// Load -> Lấy thiết lập chứng từ hiện tại
        /// </summary>
        private void S03F_HoaDonMuaHang_Load(object sender, EventArgs e)
        {
            SetLoaiCT(LoaiCT);
        }

        /// <summary>
        /// BeforeEditMode -> Không cho phép sửa HDM đã tạo PC
        /// </summary>
        /// <returns></returns>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
                return false;

            // A non-empty result is the number of an existing payment voucher for this invoice. It
            // is shown in the warning so the user can find it.
            string sSoPC = PosMuaHangs.GetPCOfHDBM(strID1);
            if (!string.IsNullOrEmpty(sSoPC))
            {
                Msg.Warning("Đã tạo phiếu chi cho hóa đơn này, không được phép sửa. Số phiếu chi: " + sSoPC);
                return false;
            }

            return true;
        }

        /// <summary>
        /// BeforeSave -> Kiểm tra phiếu nếu bị khóa số sẽ không cho phép lưu.
        /// </summary>
        /// <returns></returns>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo())
                return false;

            // Totals are recomputed before validation so the header amounts written by the save
            // match the grid.
            TinhTongTien();

            // Any message from CheckDataBeforeSave aborts the save. Otherwise base.BeforeSave has
            // the final say.
            string sError = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(sError))
            {
                Msg.Warning(sError);
                return false;
            }
            return base.BeforeSave();
        }
        protected override void PrepareSaveData()
        {
            GetDataForSave();
        }        
        /// <summary>
        /// After the base work, two optional follow-ups run, each gated by settings. Then the
        /// payment and raw-material buttons are re-enabled to match the new mode.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            if (PosThietLap.UpdateHSQDCW && PosThietLap.IsQLCatchWeight) // Nếu tự động lưu CW mỗi khi nhận hàng
            {
                // The catch-weight update receives the grid's MaBienThe values joined by "|".
                string DMs = g.colList("MaBienThe", "|");
                TalriRo.Utils.Run(() =>
                {
                    DanhMucs.UpdateHSQDCW(DMs, DateTime.Now, VCTypes.HoaDonMua, 0, "");
                });
            }

            //Update lại đơn giá và barcode từ gia mua
            if (PosThietLap.UpdateGiaFromNhapKho)
            {
                // ID1 and the voucher date are copied into locals so the call passed to Utils.Run
                // uses the values of this save, even if it runs after the form has changed.
                string Local_ID1 = entity.ID1;
                string Local_Ngay = dtpNgayLap.SqlValue;
                Utils.Run(() =>
                {
                    Db.ProcNonQuery("S00S_UpdateGia_FromNhapKho",
                        "@ID1", SqlDbType.NVarChar, Local_ID1,
                        "@type", SqlDbType.SmallInt, 0,
                        "@NgayCT", SqlDbType.NVarChar, Local_Ngay,
                        "@Loaict", SqlDbType.NVarChar, VCTypes.HoaDonMua);
                });
            }

            visibleNghiepVu();
        }

        /// <summary>
        /// BtnF5 -> Call PosMuaHangs.DeleteHoaDonMua()
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
                return;
            PosMuaHangs.DeleteHoaDonMua(strID1, txtID2.Text, DoClose);
            
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        #endregion

        #region Control Events
        /// <summary>
        /// Wires the header handlers, sets lookup keys, registers grid combo editors and turns on
        /// the scan box. The grid product combo calls sfBarcode_aaItemSelected when an item is
        /// picked.
        /// </summary>
        protected override void Setupform()
        {
            lblTonKho.Bind(g, cboMaKho);
            txtGhiChu.KeyDown += txtGhiChu_aaKeyDown;
            cboMaKho.aaItemChanged += cboMaKho_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemSelected; //thường không chon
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

            // The status list depends on the counter of the current entity, so entity must exist
            // before Setupform runs.
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupGridDauXe.ComboGrid_DauXe(g);

            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            g.RegisterComboEditor("DonGia", "LookupLichSuGiaMuaDonGia");

            // The TrongLuong column gets a price-history combo only when prices are updated from
            // stock receipts.
            if(PosThietLap.UpdateGiaFromNhapKho)
                g.RegisterComboEditor("TrongLuong", "LookupLichSuGiaBan");

            LookupMoHinhGia.ComboGrid_MoHinhGia(g);

            grpBarcode.Visible = true;
            scanBox.Visible = true;
            SetupScanBox();
        }

        /// <summary>
        /// The product source receives the GetMaBG/GetMaKho delegates instead of values, so every
        /// lookup uses the price list and warehouse selected at that moment.
        /// </summary>
        private void SetupScanBox()
        {
            scanBox.UseProductSource(GetMaBG, GetMaKho, LoaiBangGia.GiaMua, true);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        /// <summary>
        /// Handles a typed or scanned code. The text before the first '|' is trimmed and looked up
        /// with mode 1, then with mode 0 if nothing matched. For example "SP01|3" is looked up as
        /// "SP01". A hit gets the scan box's price list applied and is added as a new line; a miss
        /// opens suggestions. Exceptions are logged, not shown.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                // A null code becomes an empty string, so Split always returns at least one
                // element.
                code = (code ?? string.Empty).Split('|')[0].Trim();
                DataTable tb = PosBanHangs.GetDataHangHoaByBarCode(code, CurrentUser.Language, 1);
                if (tb.Rows.Count == 0)
                {
                    tb = PosBanHangs.GetDataHangHoaByBarCode(code, CurrentUser.Language, 0);
                }

                if (tb.Rows.Count > 0)
                {
                    BanLeV2Data.ApplyBangGia(tb.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(tb.Rows[0]);
                }
                else
                {
                    scanBox.ShowSuggestions();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Đưa dữ liệu nhận về từ ComboBox Barcode vào lưới dữ liệu & tính lại tổng tiền
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            try
            {
                g.Redraw = false;
                if (g.AddDataRow(true) < 0)
                    return;

                sfBarcode_aaItemSelected(dr);
                // Set after sfBarcode_aaItemSelected binds the product, so each scan adds exactly
                // one unit.
                g.SetValue(g.Row, ColNames.SoLuong, 1);

                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            // Focus goes back to the scan box so the next code can be scanned right away.
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }

        /// <summary>
        /// Thiết lập lại control sau hàm EditMode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            QuickButtonEnabled("btnTimHD", IsEnable);
            cboMaNVLap.Enabled = false;
            scanBox.ReadOnly = !IsEnable;

            txtTongTien.AllowEdit = false;
            txtTienThue.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;

            txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            chkKhoaSo.Enabled = false;

            // The cost box and the grid's cost column are shown together, only when purchase costs
            // are tracked.
            txtChiPhi.Visible = PosThietLap.QLChiPhiMuaHang;
            g.Column(ColNames.ChiPhi).Display(PosThietLap.QLChiPhiMuaHang);

            // The raw-material issue button appears only for HDGC vouchers and is enabled only
            // once the invoice has an ID1.
            QuickButtonVisible("btnTaoPXNPL", StringUtils.IsEqual("HDGC", txtLoaiCT?.Text));
            QuickButtonEnabled("btnTaoPXNPL", !string.IsNullOrEmpty(strID1));
        }

        /// <summary>
        /// Thực hiện kiểm tra trước khi lưu chứng từ (Check có null không).
        /// </summary>
        /// <returns></returns>
        private string CheckDataBeforeSave()
        {
            string sError = "";
            int iFocus = 0;

            if (txtID2.IsMissingID2) { sError = "Chưa nhập mã phiếu.\r\n"; if (iFocus == 0) iFocus = 1; }
            string sTrueID2 = "";
            // IsValidNhapMa returns the text to show through sTrueID2, and that text becomes part
            // of the message.
            if (!txtID2.IsValidNhapMa(ref sTrueID2))
            {
                sError += "Mã phiếu " + sTrueID2 + "\r\n";
                if (iFocus == 0) iFocus = 1;
            }
            
            if (cboMaKH.IsEmpty) { sError += "Chưa chọn khách hàng.\r\n"; if (iFocus == 0) iFocus = 2; }
            if (cboMaKho.IsEmpty) { sError += "Chưa chọn kho hàng.\r\n"; if (iFocus == 0) iFocus = 4; }
            if (g.IsEmpty) sError += "Chưa nhập hàng hoá.\r\n";

            foreach (DataRow dr in entity.dtItem.Rows)
            {
                // Rows that DataUtil.CanAccess rejects are not checked.
                if (!DataUtil.CanAccess(dr))
                    continue;

                // break stops at the first line without a warehouse, so the message appears once
                // however many lines lack one.
                if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr))) { sError += "Lưới dữ liệu chưa nhập kho hàng."; break; }

                if (string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaHang], "")))
                {
                    sError += CoreCols.GetString(Cols.MaHang, dr) + " Chưa nhập mã hàng.";
                    return sError;
                }

                if (string.IsNullOrEmpty(Fields.ToText(dr[Cols.MaBienThe], "")))
                {
                    sError += CoreCols.GetString(Cols.MaHang, dr) + " Chưa nhập mã hàng.";
                    return sError;
                }

                if (string.IsNullOrEmpty(CoreCols.GetString(Cols.MaDVT, dr))) { sError += "Lưới dữ liệu chưa nhập ĐVT."; break; }
            }

            if (dtpNgayHT.IsEmpty) { sError += "Ngày HT không được để trống."; if (iFocus == 0) iFocus = 3; }

            switch (iFocus)
            {
                case 1: txtID2.Focus(); break;
                case 2: cboMaKH.Focus(); break;
                case 3: dtpNgayHT.Focus(); break;
                case 4: cboMaKho.Focus(); break;
            }

            return sError;
        }

        /// <summary>
        /// Runs inside the DbExecutor passed by the caller, so all writes here share that executor.
        /// The existing sales-order links are read before the item table is rewritten, so they
        /// reflect the state before this save. Adding the current lines' ID1Ref then covers orders
        /// both dropped and added, and CapNhatTrangThaiMH_DonHangBan recomputes status for the
        /// combined list. That list may hold duplicates and empty strings from lines without a
        /// reference.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            // IDs are checked for duplicates before anything else is written, so the header, lines
            // and payable row below all use the final ID1.
            entity.ReloadIDsIfDuplicate(db, TableNames.S03T_HoaDonMua_INFO);

            // Tự cấp số Lot/Date khi HĐM để trống
            if (PosThietLap.IsQLLotDate )
            {
                FillLotForSave();
            }

            List<string> lstIDRefs = PosMuaHangs.GetDonHangBanOfHoaDonMua(db, entity.ID1);

            db.ExecUpdate(TableNames.S03T_HoaDonMua_INFO, ColNames.ID1, dtInfo);
            db.ExecUpdate(TableNames.S03T_HoaDonMua_ITEM, ColNames.ID, dtItem);
            // The invoice's payable row (what "Chi theo chứng từ" offers), replaced on each save, less its payments
            // (the counterpart of a sales invoice's receivable, written by sys_GhiSo).
            db.ExecNonQuery(@"DELETE FROM dbo.S10T_CongNoCT_PhaiTra WHERE ID1 = @ID1;
INSERT INTO dbo.S10T_CongNoCT_PhaiTra (ID1, ID2, ID1Ref, ID2Ref, LoaiCT, MaKH, DienThoai, NgayLap, NgayTT, ThuocTinh, TongThanhToan, TienDaTra, TienConNo, HetNo)
SELECT ID1, ID2, ID1Ref, ID2Ref, LoaiCT, MaKH, DienThoai, NgayLap, NgayTT, N'Tang', ISNULL(TongTien, 0), 0, ISNULL(TongTien, 0), 0
FROM dbo.S03T_HoaDonMua_INFO WHERE ID1 = @ID1;
EXEC dbo.S05S_UpdateCongNo_PhaiTra_HDM @ID1;", "@ID1", SqlDbType.NVarChar, entity.ID1);

            foreach (DataRow drItem in entity.dtItem.Rows)
            {
                if (DataUtil.CanAccess(drItem))
                {
                    lstIDRefs.Add(CoreCols.GetString(Cols.ID1Ref, drItem));
                }
            }
            PosBanHangs.CapNhatTrangThaiMH_DonHangBan(db, lstIDRefs);
        }

        /// <summary>
        /// One dictionary is shared by all lines of a save, so FillIdLotIfEmpty can carry state
        /// from one line to the next. Each line's index in dtItem is passed along with the voucher
        /// code ID2.
        /// </summary>
        private void FillLotForSave()
        {
            Dictionary<string, string> mapMaBT_KeyToIdLot = new Dictionary<string, string>();
            foreach (DataRow drItem in this.entity.dtItem.Rows)
            {
                if (DataUtil.CanAccess(drItem))
                {
                    LotDateHelper.FillIdLotIfEmpty(drItem, entity.dtItem.Rows.IndexOf(drItem), saveDtHangHoa, this.entity.ID2, mapMaBT_KeyToIdLot);
                }
            }
        }

        /// <summary>
        /// Finalises the rows before Save writes them: the header gets Huy 0, a document type, a
        /// currency and a rate; each accessible line gets ID1, Huy 0 and the header warehouse.
        /// </summary>
        private void GetDataForSave()
        {
            entity.dtInfo.Rows[0]["Huy"] = 0;
            // A new voucher takes the form's type (HDMH, HDGC): the data load after Load clears txtLoaiCT.
            if (string.IsNullOrEmpty(entity.dtInfo.Rows[0]["LoaiCT"]?.ToString())) entity.dtInfo.Rows[0]["LoaiCT"] = LoaiCT;

            //Nếu tiền tệ trống ép buộc phải để tiền tệ nguyên tệ.
            if (cboMaTien.IsEmpty)
                entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;

            // Without multi-currency the rate is always "1". With it, the rate comes from the
            // currency combo's aaValueName.
            entity.dtInfo.Rows[0]["TyGia"] = (PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1");

            string maKho = cboMaKho.SelectedValue;
            bool lotDate = PosThietLap.IsQLLotDate;

            // The ?. makes this null when the grid has no MaBienThe combo.
            saveDtHangHoa = lotDate ? g.FindComboByColName("MaBienThe")?.DataSource : null;

            foreach (DataRow drItem in entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(drItem))
                    continue;

                drItem["ID1"] = strID1;
                drItem["Huy"] = 0;
                // Every line is overwritten with the header warehouse, whatever was chosen in the
                // grid.
                drItem["MaKho"] = maKho;

                // TenHang2 is copied from TenHang only when lot/date tracking is off.
                if (!lotDate)
                {
                    CoreCols.SetValue(Cols.TenHang2, drItem, CoreCols.GetString(Cols.TenHang, drItem));
                }
            }

            // On an existing invoice, each line's Field3 is stamped with the current user, but
            // only if the item table has that column.
            if (!IsNewForm && DataUtil.CanAccess(entity.drInfo) && entity.dtItem != null && entity.dtItem.Columns.Contains("Field3"))
            {
                string localUserName = $"User chỉnh sửa: [{CurrentUser.User}]";
                foreach (System.Data.DataRow item in entity.dtItem.Rows)
                {
                    if (DataUtil.CanAccess(item))
                        CoreCols.SetValue("Field3", item, localUserName);
                }
            }
        }
        /// <summary>
        /// Loads the saved grid layout, then hides both discount columns when purchase-invoice
        /// discounts are disabled.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S03F_HoaDonMuaHang.g", 0);
            if (!PosThietLap.CKHoaDonMua)
            {
                g.Column(Cols.CK).Display(false);
                g.Column(Cols.TienCK).Display(false);
            }
        }

        /// <summary>
        /// Prints from copies of the two tables, so the added TenKH/TenNVLap columns and
        /// FillHangHoaExtra never touch the entity's own tables. Both names are taken from the
        /// combos' display text, and the header must have at least one row.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();

            DataTable dtItem = this.entity.dtItem.Copy();
            dtItem.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dtItem);


            DataTable dtInfo = this.entity.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";
            DataUtil.AddColumn(dtInfo, "TenKH");
            DataUtil.AddColumn(dtInfo, "TenNVLap");
            DataRow dr = dtInfo.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;

            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtItem);

            frmReport.ShowReport(this, ds, Name);
        }
        /// <summary>
        /// Sets defaults for a blank invoice: no supplier, the current user as creator, and the
        /// user's branch. The four dates are set after OnLoadHDMH and SysList.Populate, so they
        /// always end as the current time.
        /// </summary>
        protected override void NewMode()
        {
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
        /// Both buttons are enabled exactly when BtnF4Enabled is false.
        /// </summary>
        private void visibleNghiepVu()
        {
            QuickButtonEnabled("btnTaoPhieuChi", !BtnF4Enabled);
            QuickButtonEnabled("btnTaoPXNPL", !BtnF4Enabled);
        }
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            visibleNghiepVu();
        }
        /// <summary>
        /// When a read-only invoice loads, the stored TienHang is compared with the grid's TienHang
        /// subtotal. Any difference recomputes the totals, writes them back to S03T_HoaDonMua_INFO
        /// and mirrors them into entity.drInfo. For example, a header of 1,000,000 and lines
        /// summing to 1,050,000 triggers the UPDATE with 1,050,000. With no difference only the
        /// displayed totals are refreshed.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();

            if (Mode == Status_Form.ReadOnly)
            {
                double invoiceTotal = g.GetSubTotal(Cols.TienHang);
                // This is an exact double comparison, so even a rounding difference counts.
                bool differs = txtTienHang.NumValue != invoiceTotal;

                if (differs)
                {
                    TinhTongTien();

                    // The database is updated only when the invoice has an ID1. drInfo is updated
                    // in either case.
                    if (!string.IsNullOrEmpty(entity.ID1))
                    {
                        string sqlHeaderUpdate = @"
                            UPDATE S03T_HoaDonMua_INFO
                            SET TienHang = @TienHang,
                                TienThue = @TienThue,
                                TienCKMaster = @TienCKMaster,
                                TienCK = @TienCK,
                                ChiPhi = @ChiPhi,
                                TongTien = @TongTien
                            WHERE ID1 = @ID1";

                        Db.ExecNonQuery(sqlHeaderUpdate,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                            "@ChiPhi", SqlDbType.Float, txtChiPhi.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@ID1", SqlDbType.NVarChar, entity.ID1);
                    }

                    CoreCols.SetValue(Cols.TienHang, entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue(Cols.TienThue, entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue(Cols.TienCKMaster, entity.drInfo, txtTienCKMaster.NumValue);
                    CoreCols.SetValue(Cols.TienCK, entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue(Cols.ChiPhi, entity.drInfo, txtChiPhi.NumValue);
                    CoreCols.SetValue(Cols.TongTien, entity.drInfo, txtTongTien.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }
        }

        /// <summary>
        /// The voucher code stays locked while editing. LoadDicDHB refreshes the quantities that
        /// ValidateHdmDhb checks.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
            visibleNghiepVu();
            LoadDicDHB();
        }

        /// <summary>
        /// New lines take the header warehouse and this invoice's ID1, start with zero quantity,
        /// cost, price and amount, and get the header tax rate and discount percentage. Any
        /// exception here is swallowed.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            try
            {
                g[e.Row, ColNames.MaKho] = cboMaKho.SelectedValue;
                g[e.Row, ColNames.TenKho] = cboMaKho.SelectedName;
                g[e.Row, ColNames.ID1] = strID1;
                g[e.Row, ColNames.SoLuong] = 0;
                g[e.Row, ColNames.ChiPhi] = 0;
                g[e.Row, ColNames.DonGia] = 0;
                g[e.Row, ColNames.STTien] = false;
                g[e.Row, ColNames.ThanhTien] = 0;

                PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.aaValueName), txtCK.NumValue);
            }
            catch { }
        }

        /// <summary>
        /// After a catch-weight quantity edit, editing moves on to DonGia. Lot/date columns are
        /// handled by LotDateHelper. Totals and redraw are restored in finally, even if an edit
        /// step throws.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string sColName = g.Cols[e.Col].Name;

                if (sColName.Equals(ColNames.SoLuongCW))
                {
                    PosUIHelper.StartEditAfterGia(g, "DonGia", -1);
                }
                LotDateHelper.AfterEditNhap(g, sColName, false, true);
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter moves focus into the grid's first editable cell.
            if (e.KeyCode != Keys.Return) return;
            g.StartEditFirstCell('\0');
        }

        /// <summary>
        /// The header tax amount is recalculated from the chosen rate (IsNewForm is passed along),
        /// followed by the totals.
        /// </summary>
        private void cboThueSuat_aaItemSelected(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, this.IsNewForm);

            TinhTongTien();
        }

        /// <summary>
        /// Copies the supplier's address, phone, payment term and currency into the header. A null
        /// selection clears only the address and phone; the other fields keep their values.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            DataRow dr =cboMaKH.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                return;
            }
            txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
            txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
            cboMaKHTT.SelectedValue = Fields.ToText(dr["MaKHTT"], "");
            cboMaTien.SelectedValue = Fields.ToText(dr["MaTien"], "");

            // A missing DebtLimitDay counts as 0, so the due date equals the voucher date. With
            // 30, a voucher dated the 1st is due 30 days later.
            int limitDay = Fields.ToInt(dr["DebtLimitDay"], 0);
            dtpNgayTT.Value = dtpNgayLap.Value.AddDays(limitDay);

            string bgId = Fields.ToText(dr["MaBG"], "");
            // The supplier's price list is applied when the supplier has one. Otherwise the first
            // list is chosen.
            if (string.IsNullOrEmpty(bgId))
            {
                cboMaBG.SelectFirstItem();
            }
            else
            {
                cboMaBG.SelectedValue = bgId;
            }

        }       

        #endregion

        /// <summary>
        /// Replaces all lines with the selected purchase-order lines. The header is taken from the
        /// first selected order. Each line's quantity comes from SoLuongCG, and its warehouse from
        /// the header. Amount columns are evaluated in the order discount 2, discount, VAT, goods
        /// amount, line total.
        /// </summary>
        private void frmSearchDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                entity.ClearRows();

                if (ctx.rowsInfo.Count > 0)
                {
                    DataRow firstDrInfo = ctx.rowsInfo[0];
                    cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, firstDrInfo);
                    txtID1Ref.Text = ctx.ID1;
                    txtID2Ref.Text = ctx.ID2;
                    txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, firstDrInfo);
                    txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai,firstDrInfo);
                    cboThueSuat.SelectedValue = CoreCols.GetString("ThueSuat",firstDrInfo);
                    txtCK.NumValue = CoreCols.GetDouble(Cols.CK,firstDrInfo);
                }

                List<string> existingCols = DataUtil.GetColumns(ctx.dtItem);

                foreach (DataRow drH in ctx.rowsItem)
                {
                    DataRow drD = entity.dtItem.NewRow();
                    DataUtil.CopyRow(drH, drD, existingCols);

                    drD[ColNames.SoLuong] = CoreCols.GetDouble("SoLuongCG",drH);
                    drD[ColNames.MaKho] = cboMaKho.SelectedValue;
                    drD[ColNames.TenKho] = cboMaKho.SelectedName;
                    PosUIHelper.SetDvt(drH, drD, "DVT");
                    drD[ColNames.STTien] = 0;
                    drD[ColNames.ID1] = strID1;

                    entity.dtItem.Rows.Add(drD);

                    g.Eval(drD, ColNames.TienCK2);
                    g.Eval(drD, ColNames.TienCK);
                    g.Eval(drD, ColNames.TienVAT);
                    g.Eval(drD, ColNames.TienHang);
                    g.Eval(drD, ColNames.ThanhTien);

                    entity.IDRefs.Add(new IDRefItem()
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, drD),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, drD),
                        FromLoai = VCTypes.DonHangMua,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ","),
                    });
                }
                FormatGrid();
            }
            finally
            {
                g.Redraw = true;
            }
            // Runs after redraw is back on, so the totals come from the finished grid.
            TinhTongTien();
        }

        /// <summary>
        /// Nút tìm hóa đơn hợp đồng
        /// </summary>
        private void btnTimHD_Click(object sender, EventArgs e)
        {
            ReportDef def = ReportDef.New("")
                .WithStore("S03S_GetList_DonDatHangMua")
                .WithGrid("S03F_BK_DonDatHang.g")
                .WithSystemParam(true, true, true, false)
                .ComboNCC("MaKH", "Nhà cung cấp", "", true)
                .ComboNhanVien("MaNV", "Nhân viên", "", true)
                .AddHidden("Type", SqlDbType.NVarChar, 0)
                .AddTextbox("MaHD", "Số đơn hàng", SqlDbType.NVarChar,"")
                .AddTextbox("TenHD", "Tên đơn hàng", SqlDbType.NVarChar, "");
            

            SearchChungTu frmSearchDDH = new SearchChungTu( new SearchRequest
            {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = def,
                GridDetailName = "S03F_DonDatHangMua.gSearch",

                OnSelected = (ctx) =>
                {
                    UIBlock.Block(this, () =>
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            frmSearchDDH_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = (List<DataRow> selectedRows) => {
                    HashSet<string> maKHs = new HashSet<string>();
                    foreach (DataRow drInfo in selectedRows)
                    {
                        string maKH = CoreCols.GetString(Cols.MaKH, drInfo);
                        if (!string.IsNullOrEmpty(maKH))
                        {
                            maKHs.Add(maKH);
                        }
                    }
                    if (maKHs.Count > 1)
                    {
                        Msg.Warning($"Các phiếu đã chọn không cùng nhà cung cấp, vui lòng xem lại.\r\n");
                        return false;
                    }
                    return maKHs.Count == 1;
                },
                SetParam =(Action<string, object> setParam)=>
                {
                    setParam.Invoke ("MaKH", cboMaKH.SelectedValue);  
                },
                GetDetail = (PrineVo.FormGetParam getParam, string ID1)=>
                {
                    return Db.FetchTable("S03S_GetData_DonDatHangMua", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, CurrentUser.Language);
                }
            });

            frmSearchDDH.Owner = this;
            frmSearchDDH.Show();
        }

        /// <summary>
        /// Auto tìm kiếm sản phẩm
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;

            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "DonGia");

            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
        }

        /// <summary>
        /// Works out raw-material quantities from the current lines and opens a modal issue voucher
        /// that carries this invoice's code.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            var dtHangHoa = PosKhos.TinhXuatNVL(entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dtHangHoa).ShowDialog();
        }

        /// <summary>
        /// Lot/date validation runs first, then the sales-order quantity limit. Either one can
        /// cancel the edit through e.Cancel.
        /// </summary>
        private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);

            string sColName = g.Cols[e.Col].Name;

            ValidateHdmDhb(sColName, e);
        }

        /// <summary>
        /// Set1: Validate số lương hóa đơn mua trên lưới theo đơn hàng bán, số lượng nếu vượt sẽ trả false và thông báo số lượng vượt cho user biết<br/>
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="e"></param>
        private void ValidateHdmDhb(string colName, FlatValidateEditEventArgs e)
        {
            if (!PosThietLap.AP_HDMTuDHB)
                return;

            if (!Cols.SoLuong.Equals(colName))
                return;

            long iIDDhb = CoreCols.GetLong(Cols.IDItemReft, g);
            if (iIDDhb > 0)
            {
                // số lượng đã mua (mua lần cả đơn or lần nhiều đơn)
                DicDHBTong.TryGetValue(iIDDhb, out double sw_SoLuongDaMua);

                //Số lượng còn lại trước đó (kck sửa trên phiếu đang sửa)
                string sID1Ref = CoreCols.GetString(Cols.ID1Ref, g);
                DicDHBConLai.TryGetValue(sID1Ref + "_" + iIDDhb.ToString(), out double sw_SoLuongConLai);
                // A sales line with no allowed quantity in the dictionary, or an allowed quantity
                // of 0 or less, rejects any edit.
                if (sw_SoLuongDaMua <= 0)
                {
                    Msg.Warning($"Không được mua vượt so với đơn bán:\r\n" +
                                $"    Số lượng đã mua [{sw_SoLuongConLai}], số lượng đơn bán [{sw_SoLuongDaMua}]");
                    e.Cancel = true;
                    return;
                }

                // Số lượng đã đưa vào hóa đơn mua trên lưới
                double sw_SoLuongTrenLuoi = Fields.ToDouble(e.EditorText);

                DicDHBDaXuat.TryGetValue(CoreCols.GetLong(Cols.ID, g), out double sw_SoLuongKhac);
                double slDaMuaDhb = sw_SoLuongConLai - sw_SoLuongKhac + sw_SoLuongTrenLuoi;

                if (slDaMuaDhb > sw_SoLuongDaMua)
                {
                    Msg.Warning($"Không được mua vượt so với đơn bán:\r\n" +
                                $"    Số lượng đơn mua [{slDaMuaDhb}], số lượng đơn bán [{sw_SoLuongDaMua}]");
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void g_RowColChange(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Builds the export table from the header row, adds the date and amount-in-words columns
        /// based on TongTien, and shows it.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable tb = ExportTableBuilder.WithInfo(entity.dtInfo)
                .WithNgayThangNam(0, false)
                .WithTienBangChu(0, Cols.TongTien)
                .Build();

            ShowExport(tb);
        }

        /// <summary>
        /// Adds the picked products as lines, passing the header warehouse, tax rate and discount
        /// percentage, then refreshes the totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, (rows) =>
            {
                PosUIHelper.ChonMaHang_Multi(g, entity.dtItem, rows, strID1, cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue, false, 1d);
                TinhTongTien();
            });
        }

        private bool HasCK
        {
            get => g.Column(Cols.CK).IsVisible || g.Column(Cols.TienCK).IsVisible;
        }

        /// <summary>
        /// true tells CalculateTienCK to derive the amount from the percentage. The handler below
        /// passes false to derive the percentage from the amount.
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
        /// Fills every header total from the grid subtotals. The header discount field shows only
        /// TienCK2, while txtTienCK shows TienCK + TienCK2. The total is ThanhTien + ChiPhi. For
        /// example, with TienCK 50,000, TienCK2 20,000, ThanhTien 1,000,000 and ChiPhi 30,000, the
        /// boxes show 20,000, 70,000 and 1,030,000. ChiPhi is included even while its column is
        /// hidden.
        /// </summary>
        protected override void TinhTongTien()
        {
            double tienHang = g.GetSubTotal(Cols.TienHang);
            double thanhTien = g.GetSubTotal(Cols.ThanhTien);
            double tienVAT = g.GetSubTotal(Cols.TienVAT);
            double tienCK = g.GetSubTotal(Cols.TienCK);
            double tienCK2 = g.GetSubTotal(Cols.TienCK2);

            txtTienHang.NumValue = tienHang;
            txtTienThue.NumValue = tienVAT;

            double tongCK = tienCK + tienCK2;
            txtTienCKMaster.NumValue = tienCK2;
            txtTienCK.NumValue = tongCK;

            double chiPhi = g.GetSubTotal(Cols.ChiPhi);
            txtChiPhi.NumValue = chiPhi;
            txtTongTien.NumValue = thanhTien + chiPhi;
        }

        /// <summary>
        /// The due date becomes the voucher date plus the term's SoNgayTT. An empty selection
        /// leaves the due date as it is.
        /// </summary>
        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            DataRow dr = cboMaKHTT.SelectedRow;

            if (dr != null)
            {
                int iSoNgayTT = Fields.ToInt(CoreCols.GetString("SoNgayTT", dr));
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(iSoNgayTT);
            }
        }

        /// <summary>
        /// Acts only when a warehouse is selected or BtnF4Enabled is false, and only once a header
        /// row exists. Reselecting the warehouse stored in the header does nothing; any other
        /// choice goes to ProcessChangeKho with the grid.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if ((!cboMaKho.IsEmpty || !BtnF4Enabled) && entity.dtInfo != null && entity.dtInfo.Rows.Count > 0)
            {
                if (CoreCols.Is(CoreCols.GetString("MaKho", entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
                    return;
                PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
            }
        }

        /// <summary>
        /// Generates container codes over the grid table using the selected price list, with redraw
        /// off during the change.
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
        /// Sets both the invoice date and the due date to the voucher date, replacing any due date
        /// derived from the supplier or payment term.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            dtpNgayHoaDon.Value = dtpNgayLap.Value;
            dtpNgayTT.Value = dtpNgayLap.Value;
        }
        private void g_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks access to the payment-voucher form first. It then opens a payment voucher
        /// prefilled with the supplier, this invoice's code and its ID1.
        /// </summary>
        private void btnTaoPhieuChi_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm(nameof(S05F_PhieuChiTien_CCN)))
            {
                Msg.AccessDenied();
                return;
            }
            string maKH = cboMaKH.SelectedValue;
            string sSoHoaDon = txtID2.Text;
            S05F_PhieuChiTien_CCN f = S05F_PhieuChiTien_CCN.FromHDMua(maKH, sSoHoaDon, entity.ID1);
            MainUI.OpenForm(f,false);
        }
        /// <summary>
        /// Opens a search over sales orders (hidden Type 4), prefiltered by the current supplier.
        /// Unlike btnTimHD, any selection is accepted.
        /// </summary>
        private void btnTimDHB_Click(object sender, EventArgs e)
        {
            ReportDef def = ReportDef.New("")
                .WithStore("S04S_GetList_DDHBan")
                .WithGrid("S04F_BK_DonDatHang.g")
                .WithSystemParam(true, true, true, false)
                .AddHidden("MaKH", SqlDbType.NVarChar, "")
                .ComboNVLapPhieu("NVLapPhieu", "N.Viên lập phiếu", "", true)
                .ComboNVKD("NVKD", "N.Viên kinh doanh", "", true)
                .AddHidden("Type", SqlDbType.Int, 4)
                .ComboMaHang("MaHang", "Mã hàng", "", true);

            // Returns only sales-order lines that still have quantity left to purchase
            // (SoLuongHDMCL > 0). That remainder is also exposed as SoLuongCL and becomes each
            // imported line's quantity.
            string sqlDetail = $@";WITH dhm AS (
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

            SearchChungTu frmSearchDDH = new SearchChungTu(new SearchRequest
            {
                Multiple = PosThietLap.ChonNhieuDonHangBan,
                ReportMaster = def,
                GridDetailName = "S04F_DonDatHangBan.gSearch",

                OnSelected = (ctx) =>
                {
                    UIBlock.Block(this, () =>
                    {
                        Invoke(new MethodInvoker(() =>
                        {
                            frmDDH_SelectItem(ctx);
                        }));
                    });
                },
                OnCanSelect = (List<DataRow> selectedRows) =>
                {
                    return true;
                },
                SetParam = (Action<string, object> setParam) =>
                {
                    setParam.Invoke("MaKH", cboMaKH.SelectedValue);
                },
                GetDetail = (PrineVo.FormGetParam getParam, string ID1) =>
                {
                    return Db.FetchTable(sqlDetail, "@ID1", SqlDbType.NVarChar, ID1);
                }
            });
            frmSearchDDH.Owner = this; 
            frmSearchDDH.Show();
        }
        /// <summary>
        /// Replaces all lines with the selected sales-order lines. The header is taken from the
        /// first order, each line's quantity is its remaining quantity, and its price is the
        /// product's GiaBanSi (0 when no product row is found). Each imported sales line also
        /// records its remaining quantity in DicDHBTong, which ValidateHdmDhb then treats as the
        /// limit.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                entity.ClearRows();

                var drsInfo = ctx.rowsInfo;
                if (drsInfo.Count > 0)
                {
                    DataRow firstDrInfo = drsInfo[0];
                    txtID1Ref.Text = ctx.ID1;
                    txtID2Ref.Text = ctx.ID2;
                    cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, firstDrInfo);
                    txtCK.NumValue = CoreCols.GetDouble(Cols.CK, firstDrInfo);
                    txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, firstDrInfo);
                    txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, firstDrInfo);
                    cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, firstDrInfo);
                    txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, firstDrInfo);
                }
                // ID is left out of the copy so new lines do not take the sales-order line's ID.
                List<string> existingCols = DataUtil.GetColumns(ctx.dtItem, new string[] { "ID" });

                string sMaKho = cboMaKho.SelectedValue;
                string sTenKho = cboMaKho.SelectedName;
                foreach (DataRow drH in ctx.rowsItem)
                {
                    DataRow drD = entity.dtItem.NewRow();
                    DataUtil.CopyRow(drH, drD, existingCols);

                    double slConLai = CoreCols.GetDouble("SoLuongHDMCL", drH);
                    drD[ColNames.SoLuong] = slConLai;
                    drD[ColNames.MaDVT] = CoreCols.GetString("DVT",drH); 
                    // The order name is kept in Field4.
                    drD[Cols.Field4] = CoreCols.GetString("TenHD", drH);

                    double donGia = 0;
                    string maHang = CoreCols.GetString(Cols.MaBienThe,drH);
                    // MaHang is set from the source's MaBienThe, which is also the key used to
                    // look up the price.
                    CoreCols.SetValue(Cols.MaHang, drD, maHang);
                    DataRow rdrow = FindBarcodeRow(maHang);
                    if (rdrow != null)
                    {
                        donGia = CoreCols.GetDouble("GiaBanSi", rdrow);
                    }

                    drD[ColNames.DonGia] = donGia;
                    entity.dtItem.Rows.Add(drD);

                    drD[ColNames.STTien] = 0;

                    // DicDHBConLai gets no entry here, so for a freshly imported line the check
                    // reduces to typed quantity ≤ remaining quantity.
                    DicDHBTong[CoreCols.GetLong(Cols.IDItemReft, drH)] = slConLai;

                    CoreCols.SetValue(Cols.MaKho, drD, sMaKho);
                    CoreCols.SetValue(Cols.TenKho, drD, sTenKho);

                    g.Eval(drD, Cols.TienHang);
                    g.Eval(drD, Cols.TienCK2);
                    g.Eval(drD, Cols.TienCK);
                    g.Eval(drD, Cols.TienVAT);
                    g.Eval(drD, Cols.ThanhTien);

                    entity.IDRefs.Add(new IDRefItem()
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, drD),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, drD),
                        FromLoai = VCTypes.DonHangBan,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ","),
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
        /// Tries an exact product match, then a match by MaHang, both under the scan box's current
        /// price list. An empty code returns null without a lookup.
        /// </summary>
        private DataRow FindBarcodeRow(string maHang)
        {
            if (string.IsNullOrEmpty(maHang))
                return null;
            var row = BanLeV2Data.FindProductExact(maHang, scanBox?.CurrentMaBG);
            if (row == null)
            {
                row = BanLeV2Data.FindProductByMaHang(maHang, scanBox?.CurrentMaBG);
            }
            return row;
        }
        #region TRUY VẤN DF
        /// <summary>
        /// Allowed quantity per sales-order line ID.
        /// </summary>
        private Dictionary<long, double> DicDHBTong = new Dictionary<long, double>();

        /// <summary>
        /// Stored quantity of each purchase line linked to the loaded sales orders, keyed by
        /// purchase line ID.
        /// </summary>
        private Dictionary<long, double> DicDHBDaXuat = new Dictionary<long, double>();

        /// <summary>
        /// Quantity already purchased per sales-order line, keyed "ID1Ref_ID".
        /// </summary>
        private Dictionary<string, double> DicDHBConLai = new Dictionary<string, double>();

        /// <summary>
        /// Refreshes the three quantity dictionaries from the database for the sales orders
        /// referenced by the current lines. Existing keys are overwritten; entries for other orders
        /// are kept.
        /// </summary>
        private void LoadDicDHB()
        {
            // Linked sales orders come from the lines' ID1Ref. With none, the method returns and
            // the dictionaries keep their current contents.
            string id1_dhbs = DataUtil.GetValueList(entity.dtItem, Cols.ID1Ref, ",");
            if (string.IsNullOrEmpty(id1_dhbs)) return;

            List<object> sqlArgs = new List<object>();
            // Both queries below use the same parameter names and values.
            string inParams = BuildInParams(id1_dhbs, sqlArgs);

            // One row per sales-order line: its ordered quantity and the sum of all linked
            // purchase-line quantities as stored. Lines with no purchase yet give 0 because of the
            // LEFT JOIN and isnull.
            string sql = $@"
 SELECT ID1Ref=dhb.ID1,dhb.ID,dhb.SoLuong,isnull(sum(hdm.SoLuong),0) AS SoLuongDG
 FROM S04T_DonDatHangBan_Item dhb
 LEFT JOIN S03T_HoaDonMua_ITEM hdm ON dhb.ID1 = hdm.ID1Ref  AND dhb.ID =hdm.IDItemReft
 WHERE dhb.ID1 in ({inParams})
 GROUP BY dhb.ID1,dhb.ID, dhb.SoLuong";

            List<DhbSoLuongItem> lstBan = Db.Query<DhbSoLuongItem>(sql, sqlArgs.ToArray());
            foreach (DhbSoLuongItem item in lstBan)
            {
                // When ID is null, DicDHBTong gets no entry, but DicDHBConLai still gets a key
                // ending in "_".
                if (item.ID.HasValue)
                {
                    DicDHBTong[item.ID.Value] = item.SoLuong.HasValue ? item.SoLuong.Value : 0;
                }
                string key = item.ID1Ref + "_" + item.ID.ToString();

                DicDHBConLai[key] = item.SoLuongDG.HasValue ? item.SoLuongDG.Value : 0;
            }

            // Every stored purchase line linked to these orders, including lines of this invoice,
            // so an edited line's old quantity can be subtracted.
            string sqlHdm = $@"SELECT ID,SoLuong
 FROM S03T_HoaDonMua_ITEM
 WHERE ID1Ref in ({inParams}) and ID is not null";

            List<DhbSoLuongItem> lstHDM = Db.Query<DhbSoLuongItem>(sqlHdm, sqlArgs.ToArray());

            foreach (DhbSoLuongItem item in lstHDM)
            {
                DicDHBDaXuat[item.ID.Value] = item.SoLuong.HasValue ? item.SoLuong.Value : 0;
            }
        }

        private static string BuildInParams(string valueList, List<object> sqlArgs)
        {
            List<string> names = new List<string>();
            foreach (string part in valueList.Split(','))
            {
                string name = "@p" + names.Count;
                names.Add(name);
                sqlArgs.Add(name);
                sqlArgs.Add(SqlDbType.NVarChar);
                sqlArgs.Add(part.Trim().Trim('\''));
            }
            return string.Join(",", names);
        }
        #endregion

        private void cboID1Reft_aaItemChanged(object sender, EventArgs e)
        {

        }

        #region Designer
        /// <summary>
        /// Disposes the designer container when disposing, then lets the base form release its own
        /// resources.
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
        /// Designer-created controls. The total boxes sit in pnlBottom, and the scan box and stock
        /// label sit in grpBarcode above the grid.
        /// </summary>
        private IContainer components = null;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtChiPhi;
        private PrineVo.SydaraNumber txtTienHang;
        private PrineVo.SydaraNumber txtTienCK;
        private System.Windows.Forms.GroupBox grpBarcode;
        private PrineVo.Controls.StatusLabel lblTonKho;
        private EvteRo.BanHang.BanLeV2.PosScanBox scanBox;

        /// <summary>
        /// Designer layout. It also sets the grid's required columns (MaHang, MaKho) and attaches
        /// the Load handler that fills txtLoaiCT.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtChiPhi = new PrineVo.SydaraNumber();
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
            this.grpBarcode = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.scanBox = new EvteRo.BanHang.BanLeV2.PosScanBox();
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
            this.g.Size = new System.Drawing.Size(1226, 347);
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
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.Money0;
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
            this.txtChiPhi.FormatType = PrineVo.AdaTxtFormat.Money0;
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
            this.txtTienHang.FormatType = PrineVo.AdaTxtFormat.Money0;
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
            this.txtTienCK.FormatType = PrineVo.AdaTxtFormat.Money0;
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(414, 4);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(173, 26);
            this.txtTienCK.TabIndex = 34;
            this.txtTienCK.Tag = "";
            // 
            // grpBarcode
            // 
            this.grpBarcode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBarcode.Controls.Add(this.lblTonKho);
            this.grpBarcode.Controls.Add(this.scanBox);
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
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.lblTonKho.Location = new System.Drawing.Point(517, 15);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(141, 16);
            this.lblTonKho.TabIndex = 260;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // scanBox
            // 
            this.scanBox.Location = new System.Drawing.Point(3, 3);
            this.scanBox.Margin = new System.Windows.Forms.Padding(2);
            this.scanBox.Name = "scanBox";
            this.scanBox.Size = new System.Drawing.Size(506, 34);
            this.scanBox.TabIndex = 10002;
            this.scanBox.Tag = "N";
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
        #endregion

        /// <summary>
        /// These delegates feed the scan box's product source. The ?. returns null if the combos
        /// are not yet created.
        /// </summary>
        private string GetMaBG() => cboMaBG?.SelectedValue;
        private string GetMaKho() => cboMaKho?.SelectedValue;
        #endregion
    }
}

/*
 * Runs the entry form for S04T_DonDatHangBan records: header fields bound to the attributed
 * controls above, plus an item grid g, saved together into the _INFO and _ITEM tables. Cell edits,
 * barcode scans, multi-item picks, promotions and changes to the header discount or tax all finish
 * by calling TinhTongTien, which sums grid columns into the bottom number boxes. The mode hooks
 * prepare the controls for each state. EditMode snapshots the grid into dtItemOld, and the
 * lot-date checks in BeforeSave and btnValidateLotDate compare against that snapshot. Menu and
 * toolbar actions open deposit-receipt and purchase forms and fill them through load callbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_KhuyenMai;
using EvteRo.Pos_Kho;
using EvteRo.Pos_ThuChi;
using EvteRo.Lookup;
using EvteRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using C1.Win.C1FlexGrid;
using PrineVo.FormExtensions;
using PrineVo.Controls;
using PrineVo.Reports;
using EvteRo.LotDate;
using static PrineVo.Views;
using EvteRo.Pos_MuaHang;

namespace EvteRo.BanHang
{
    /// <summary>
    /// Registers the form under this menu key; the title set in InitializeComponent is what the
    /// user sees.
    /// </summary>
    [MenuForm("lblS201_DonDatHangBan")]
    public class S04F_DonDatHangBan : SydaraFormChungTu
    {
        #region Field

        /// <summary>
        /// Copy of the grid table taken when EditMode starts. It is passed as the "before" state to
        /// LotDateHelper.ValidateTaoDonHang, and stays null until EditMode has run.
        /// </summary>
        DataTable dtItemOld;
        /// <summary>
        /// Optional callback that NewMode runs last, after SysList.Populate. A caller can set it
        /// before the form opens to prefill a new record, and the values it writes override the
        /// defaults.
        /// </summary>
        public Action<S04F_DonDatHangBan> OnLoadDHB;
        /// <summary>
        /// Sum of the grid TienHang column, written by TinhTongTien; read-only for the user.
        /// </summary>
        private SydaraNumber txtTienHang;

        /// <summary>
        /// Holds the ThanhTien grid sum minus the deposit in txtTienCoc, as computed at the end of
        /// TinhTongTien.
        /// </summary>
        private SydaraNumber txtTongTien;

        /// <summary>
        /// The only editable bottom total. Its Validating handler can refuse an over-limit value,
        /// and SetEnableControl locks it once a receipt exists for the order.
        /// </summary>
        private SydaraNumber txtTienCoc;

        /// <summary>
        /// Menu with the cash and bank receipt items, attached to the btnMenuBottom toolbar button.
        /// </summary>
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;

        /// <summary>
        /// Balance loaded by LoadNoCu for the selected customer. BeforeSave adds it to txtTongTien
        /// for the credit-limit check.
        /// </summary>
        private SydaraNumber txtNoCu;
        /// <summary>
        /// Sum of the grid TienCK and TienCK2 columns, written by TinhTongTien.
        /// </summary>
        private SydaraNumber txtTienCK;
        /// <summary>
        /// Shows stock for the current item code after a scan or a grid click; hidden unless
        /// PosThietLap.ViewTonKhoHDS is on.
        /// </summary>
        private StatusLabel lblTonKho;
        /// <summary>
        /// Scan box; a selected item is appended to the grid by cbBarcode_aaItemSelected.
        /// </summary>
        private BarcodeTextBox cboBarcode;
        private GroupBox grpBarcode;
        /// <summary>
        /// Quantity used for the next scanned line. It is reset to 1 after each scan.
        /// </summary>
        private SydaraNumber txtSoLuong;
        #endregion

        #region Properties

        /// <summary>
        /// Changing the selection fires cboMaKH_aaItemChanged, which refills address, phone,
        /// currency, price list, delivery suggestions and txtNoCu.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth.Two)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("TenHD", Label = "Tên Đ/H", Width = FieldWidth.One)]
        public TextEditor txtTenHD { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth.One)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("DcGiaoHang", Label = "ĐC giao hàng", Width = FieldWidth.Two)]
        public TextEditor txtDcGiaoHang { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho Hàng", Width = FieldWidth.One)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("MaDa", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.One)]
        public SydaraComboBox cboMaDa { get; set; }

        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.One)]
        public SydaraComboBox cboMaNVKD { get; set; }

        [FieldTLeft("NgayGiao", Label = "Ngày giao", Width = FieldWidth.One)]
        public DateTimeEditor dtpNgayGiao { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Two)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Two)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Two)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.One)]
        public SydaraNumber txtCK { get; set; }

        /// <summary>
        /// Amount counterpart of the percent field txtCK. SetEnableControl makes exactly one of the
        /// two editable, depending on PosThietLap.ApTheoTyLeCKMaster.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.One)]
        public SydaraNumber txtTienCKMaster { get; set; }

        /// <summary>
        /// Its display name is parsed as the VAT rate when new grid rows are added and when items
        /// are picked in bulk.
        /// </summary>
        [FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth.One)]
        public SydaraComboBox cboThueSuat { get; set; }

        /// <summary>
        /// Filled by TinhTongTien from the grid TienVAT sum, so it is not editable here.
        /// </summary>
        [FieldTRight("TienThue", Label = "", Width = FieldWidth.One, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }

        [FieldTRight("TrangThaiCT", Label = "T.Trạng", Width = FieldWidth.Two)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Two)]
        public TextEditor txtDienThoai { get; set; }

        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Two)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Two)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Two)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Two)]
        public TextEditor txtField3 { get; set; }

        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.Two)]
        public TextEditor txtField4 { get; set; }

        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.Two)]
        public TextEditor txtField5 { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Two)]
        public DateEditor dtpNgayHT { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Two)]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Two)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Two)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRight("ApprovalRule", Label = "Xét duyệt", Width = FieldWidth.Two)]
        public SydaraComboBox cboApprovalRule { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Two)]
        public TextEditor txtMaCNBP { get; set; }

        /// <summary>
        /// SetEnableControl always disables this check box; lock state is tested through
        /// entity.CheckKhoaSo.
        /// </summary>
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Two)]
        public AdaCheckBox chkKhoaSo { get; set; }

        #endregion

        /// <summary>
        /// Opens a blank, non-copy record.
        /// </summary>
        public S04F_DonDatHangBan() : this("", false) { }

        #region Form Event

        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        private IContainer components = null;
        /// <summary>
        /// ID1 selects the record to load, and copy asks the entity for a copy of it. Controls are
        /// created first so that the entity and the base form find them in place.
        /// </summary>
        public S04F_DonDatHangBan(string ID1, bool copy)
        {
            this.InitializeComponent();

            this.entity = new DonHangBanEntity(ID1, copy);
        }

        /// <summary>
        /// Connects the stock-tracking helper to the stock label and the grid once the form is
        /// loaded.
        /// </summary>
        private void S04F_DonDatHangBan_Load(object sender, EventArgs e)
        {
            this.tonKhoNow.Setup(this.lblTonKho, this.g);
            this.g.Margin = new Padding(0);
        }

        /// <summary>
        /// Adds form-specific buttons to the base toolbar. Lot-date check, purchase-order creation
        /// and multi-item picking appear only when their PosThietLap settings are on. The
        /// promotion, deposit-receipt and history buttons are always added.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var btnGroup = base.GetToolbarButtons();


            btnGroup.Add(
                ButtonEvent.WithClick(
                    "btnCTKM", "CT Khuyến mãi", btnCTKM_Click
                )
            );

            if (PosThietLap.IsCanhBao)
            { 
            btnGroup.Add(
                ButtonEvent.WithClick(
                    "btnValidateLotDate", "Kiểm tra xuất hàng", this.btnValidateLotDate_Click
                )
            );
            }

            if (PosThietLap.TaoDHMTuDHB)
            { 
            btnGroup.Add(
                ButtonEvent.WithClick(
                    "btnTaoDHM", "Tạo đơn hàng mua", this.btnTaoDHM_Click
                )
            );
            }
            
            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
            {
                btnGroup.Add(
                    ButtonEvent.WithClick(
                        "btnChonMaHang", "Chọn nhiều mã hàng", this.btnChonMaHang_Click
                    )
                );
            }
            

            // The lambda attaches ctmMenuBottom to the created button, so the menu also opens from
            // a right-click.
            btnGroup.Add(
               ButtonEvent.WithClick(
                   "btnMenuBottom", "Thu tiền cọc", this.btnMenuBottom_Click,
                   btnMenuBottom => btnMenuBottom.ContextMenuStrip = ctmMenuBottom
               )
           );

            btnGroup.Add(
               ButtonEvent.WithClick(
                   "btnTransaction", "Lịch sử mua hàng", this.btnTransaction_Click
               )
           );

            return btnGroup;
        }

        /// <summary>
        /// Shows recent sales history for whichever customer is currently selected.
        /// </summary>
        private void btnTransaction_Click(object sender, EventArgs e)
        {
            PosBanHangs.Top10GiaoDichBan(this, cboMaKH.SelectedValue);
        }

        #endregion

        #region Public Function

        /// <summary>
        /// Tách đơn hàng, chưa xóa đơn hàng cũ
        /// </summary>
        public void TachDonHangBan(string id1List, string id2List)
        {

            var tableItemList = g.Table;
            try
            {
                // Only the first matching header row is used; if none is found the header is left
                // as it is, but items are still loaded.
                DataTable drInfo = Db.QueryReturnTable("Select * from S04T_DonDatHangBan_INFO where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1List);
                if (drInfo.Rows.Count > 0)
                {
                    DataRow drIn = drInfo.Rows[0];

                    //Info
                    txtTenHD.Text = Fields.ToText(drIn["TenHD"], "");
                    txtDcGiaoHang.Text = Fields.ToText(drIn["DcGiaoHang"], "");
                    cboMaNVKD.SelectedValue = Fields.ToText(drIn["MaNVKD"], "");
                    dtpNgayGiao.Value = Fields.ToDateTime(drIn["NgayGiao"]);
                    cboMaBG.SelectedValue = Fields.ToText(drIn["MaBG"], "");
                    cboMaKH.SelectedValue = Fields.ToText(drIn["MaKH"], "");
                    txtDiaChi.Text = Convert.ToString(drIn["DiaChi"]);
                    txtDienThoai.Text = Convert.ToString(drIn["DienThoai"]);
                    cboThueSuat.SelectedValue = Fields.ToText(drIn["ThueSuat"], "");
                    txtCK.NumValue = Fields.ToDouble(drIn["CK"], 0);
                    // Description is overwritten with a fixed text rather than copied from the
                    // source.
                    txtGhiChu.Text = "Tách đơn hàng với số lượng còn lại";

                    base.Entity.dtInfo.Rows[0]["id1ref"] = id1List;
                    base.Entity.dtInfo.Rows[0]["id2ref"] = id2List;

                }

                // Redraw stays off while rows are added in bulk; the finally block turns it back
                // on even if a query fails.
                g.Redraw = false;

                DataTable itemGrid = Db.FetchTable("S04S_TachDonHangBan_Item",
                    "@ID1", SqlDbType.NVarChar, id1List,
                    "@lang", SqlDbType.NVarChar, base.lg,
                    "@Type", SqlDbType.NVarChar, 0);

                // ID, ID1 and ID2 are left out of the copy so the new rows do not carry the source
                // order keys.
                var cols = DataUtil.GetColumns(itemGrid);
                cols.Remove("ID"); cols.Remove("ID1"); cols.Remove("ID2");

                DataTable grdTable = this.g.Table;

                foreach (DataRow itemRow in itemGrid.Rows)
                {
                    DataRow newRow = grdTable.NewRow();
                    DataUtil.CopyRow(itemRow, newRow, cols);
                    grdTable.Rows.Add(newRow);

                    // Recomputes each derived money column for the new row. The order runs from
                    // discounts and VAT to goods value and line total, since later columns build
                    // on earlier ones.
                    g.Eval(newRow, "TienCK2");
                    g.Eval(newRow, "TienCK");
                    g.Eval(newRow, "TienVAT");
                    g.Eval(newRow, "TienHang");
                    g.Eval(newRow, "ThanhTien");
                }

            }
            finally
            {
                // Formatting and totals run even when loading throws, so the bottom boxes match
                // whatever rows made it into the grid.
                this.FormatGrid();
                this.TinhTongTien();
                g.Redraw = true;
            }
        }

        #endregion

        #region Button

        //Override to hanh động thêm cho nút btnF5,F7,F9
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // A locked record is left untouched, with no message from this handler.
            if (entity.CheckKhoaSo()) return;
            this.Delete();
        }

        /// <summary>
        /// F9 prints through PrintBC, which recomputes totals first.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            this.PrintBC();
        }

        #endregion

        #region Validating

        /// <summary>
        /// Skipped in view mode so that loading a record does not rewrite stored VAT. Otherwise VAT
        /// is recomputed on the grid from the chosen rate and the totals are refreshed.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Entity.IsViewMode)
            {
                return;
            }
            
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, this.IsNewForm);
            TinhTongTien();

        }

        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            this.TinhTongTien();
        }

        private void txtTienCoc_Validated(object sender, EventArgs e)
        {
            this.TinhTongTien();

        }

        /// <summary>
        /// Fills contact and pricing defaults from the chosen customer's lookup row; an empty
        /// selection clears address and phone. The price list is changed only when the customer has
        /// one, so the current list is kept otherwise. The delivery address is reset to the value
        /// stored in the header row, not taken from the customer.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Entity.IsViewMode)
            {
                return;
            }
            
            DataRow dRow = cboMaKH.SelectedRow;
            if (dRow == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";

            }
            else
            {
                txtDiaChi.Text = Convert.ToString(dRow["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dRow["DienThoai"]);

                cboMaTien.SelectedValue = Fields.ToText(dRow["MaTien"], "");
                string maBG = Fields.ToText(dRow["MaBG"], "");
                if (!string.IsNullOrEmpty(maBG))
                {
                    cboMaBG.SelectedValue = maBG;
                }

                //danh sach dc giao hang
                List<string> ls = DanhMucs.GetListDCGiaoHang(cboMaKH.SelectedValue);
                txtDcGiaoHang.AddSuggestSource(ls);
                if (base.Entity.dtInfo.Rows.Count > 0)
                {
                    txtDcGiaoHang.Text = Fields.ToText(base.Entity.dtInfo.Rows[0]["DcGiaoHang"], "");
                }
            }

            // txtNoCu is zeroed for no customer; otherwise LoadNoCu refreshes it, and LoadNoCu
            // itself does nothing when debt tracking is off.
            if (cboMaKH.IsEmpty)
            {
                txtNoCu.NumValue = 0;
            }
            else
            {
                LoadNoCu();
            }
        }

        #endregion

        #region Form Interface Member

        /// <summary>
        /// Lists the panels the base form lays out, in display order.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> {
                FieldCategory.ItemNor, 
                FieldCategory.ItemMore,
                FieldCategory.InfoMaster,
                FieldCategory.InfoDetail,
            };
        }

        protected override void Setupform()
        {
            cboApprovalRule.LookupKey = typeof(LookupAppRuleVoucher);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, VCTypes.DonHangBan);
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            this.dtpNgayLap.Value = DateTime.Now;
            this.dtpNgayGiao.Value = DateTime.Now;
            this.dtpNgayHT.Value = DateTime.Now;
            this.lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;


            this.txtSoLuong.NumValue = 1;
            this.grpBarcode.Visible = true;
            this.cboBarcode.Visible = true;
            this.cboBarcode.LookupKey = typeof(LookupGridHangHoaBan);
            this.cboBarcode.OnSelectedItem = this.cbBarcode_aaItemSelected;

            this.cboMaKH.aaItemChanged += this.cboMaKH_aaItemChanged;
            this.cboMaKho.aaItemChanged += this.cboMaKho_aaItemChanged;

            this.cboThueSuat.aaItemChanged += this.cboThueSuat_aaItemChanged;
            this.txtTienThue.Validated += this.txtTienThue_Validated;

            this.txtTienCKMaster.Validated += this.txtTienCKMaster_Validated;
            this.txtCK.Validated += this.txtCK_Validated;
            this.txtTienCoc.Validated += this.txtTienCoc_Validated;
            this.txtTienCoc.Validating += txtTienCoc_Validating;
            cboMaDa.aaItemChanged += this.cboMaKH_aaItemChanged;

            // A label width of 0 lets these two boxes sit next to the labelled CK and ThueSuat
            // fields.
            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;

            // Setup combobox
            g.RegisterComboEditor(
                Cols.MaBienThe,
                "LookupGridHangHoaBan"
                , sfBarcode_aaItemSelected: sfBarcode_aaItemSelected
            );
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
            g.RegisterComboEditor(
                "DonGia",
                "LookupLichSuGiaBan"
                , cbo => cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH)
            );
            g.RegisterComboEditor(
                "CK",
                "LookupLichSuCk"
            );

            LookupCongThuc.ComboGrid_CongThuc(g);
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
        }

        /// <summary>
        /// Sets up the summary totals before applying the layout saved under this key.
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid("S04F_DonDatHangBan.g");
        }

        #endregion

        #region Private Function

        /// <summary>
        /// Loads delivery-address suggestions for the customer stored in the header row; the header
        /// must already have a row.
        /// </summary>
        private void SetDataControl()
        {
            //load danh sach dc giao hang
            List<string> ls = DanhMucs.GetListDCGiaoHang(Fields.ToText(Entity.dtInfo.Rows[0]["MaKH"], ""));
            txtDcGiaoHang.AddSuggestSource(ls);
        }

        /// <summary>
        /// Totals are always read-only, and the creator and lock fields stay disabled regardless of
        /// IsEnable. The deposit is editable except in edit mode once a receipt is linked to this
        /// order. The receipt button needs a positive deposit outside edit mode; in delete mode it
        /// is driven by the stored TienCoc instead of the box. Purchase-order creation is disabled
        /// while editing.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (cboMaNVLap != null) cboMaNVLap.Enabled = false; 
            if (chkKhoaSo != null) chkKhoaSo.Enabled = false; 
            txtTongTien.AllowEdit = false;
            if (txtTienThue != null) txtTienThue.AllowEdit = false;
            txtNoCu.AllowEdit = false;
            txtTienHang.AllowEdit = false;
            txtTienCK.AllowEdit = false;
            txtTienCoc.AllowEdit = true;
            if (txtTienCKMaster != null) txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            if (txtCK != null) txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;

            if (txtTienCoc.NumValue > 0 && base.Mode == Status_Form.EditMode)
            {
                var id = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
                if (!string.IsNullOrEmpty(id.ID1))
                {
                    txtTienCoc.AllowEdit = false;
                }
            }

            QuickButtonEnabled("btnMenuBottom", txtTienCoc.NumValue > 0 && !Entity.IsEditMode);

            if (Mode == Status_Form.DeleteMode)
            {
                QuickButtonEnabled("btnMenuBottom", (CoreCols.GetDouble("TienCoc", entity.drInfo) > 0));
            }

            QuickButtonEnabled("btnTaoDHM", !Entity.IsEditMode);
        }

        /// <summary>
        /// Deleting is refused once an invoice references this order, and the message shows its
        /// number. Otherwise PosBanHangs performs the delete, receiving DoClose so it can close the
        /// form.
        /// </summary>
        private void Delete()
        {
            string hdSo = PosBanHangs.GetHDBSOfDHB(Entity.ID1, "ID2");
            if (!string.IsNullOrEmpty(hdSo))
            {
                Msg.Warning($"Đã tạo hóa đơn cho đơn hàng này, không được phép xóa. Số hóa đơn: {hdSo}");
                return;
            }

            PosBanHangs.DeleteDonHangBan(Entity.ID1, txtID2.Text, DoClose);
            this.TinhTongTien();
        }

        /// <summary>
        /// Recomputes the bottom boxes from grid column sums. For example, TienCK 30,000 and
        /// TienCK2 20,000 give txtTienCK 50,000. ThanhTien 1,000,000 with a deposit of 200,000
        /// gives txtTongTien 800,000. txtTienCKMaster is overwritten only when TienCK2 sums above
        /// zero, so a typed header discount survives grids with no second discount.
        /// </summary>
        protected override void TinhTongTien()
        {
            double tongTienHang = g.GetSubTotal("TienHang");
            double tongThanhTien = g.GetSubTotal("ThanhTien");
            double ck = g.GetSubTotal("TienCK");
            double ck2 = g.GetSubTotal("TienCK2");
            double tienThueTong = g.GetSubTotal("TienVAT");

            txtTienHang.NumValue = tongTienHang;
            txtTongTien.NumValue = tongThanhTien;
            txtTienThue.NumValue = tienThueTong;
            txtTienCK.NumValue = ck + ck2;

            if (ck2 > 0)
            {
                txtTienCKMaster.NumValue = ck2;
            }

            txtTienHang.NumValue = tongTienHang;
            txtTienThue.NumValue = tienThueTong;
            txtTongTien.NumValue = tongThanhTien - txtTienCoc.NumValue;

        }

        #endregion

        #region Report

        /// <summary>
        /// Totals are refreshed before copying. The entity tables are copied so the added name
        /// columns and filled extras never change the data being edited. The tables are named
        /// dtInfo and dtItem for the report, which is chosen by the form Name.
        /// </summary>
        private void PrintBC()
        {
            TinhTongTien();
            DataSet dsReport = new DataSet();
            DataTable dtInfo = entity.dtInfo.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtItem = entity.dtItem.Copy();
            DanhMucs.FillLoaiGC(dtItem);
            DanhMucs.FillHangHoaExtra(dtItem);
            dtItem.TableName = "dtItem";
            DataUtil.AddColumn(dtInfo, "TenKH");
            DataUtil.AddColumn(dtInfo, "TenNVLap");
            DataUtil.AddColumn(dtInfo, "TenNVKD");
            DataRow dr = dtInfo.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dr["TenNVKD"] = cboMaNVKD.aaValueName;
            dsReport.Tables.Add(dtInfo);
            dsReport.Tables.Add(dtItem);
            frmReport.ShowReport(this, dsReport, Name);
        }

        #endregion

        #region Grid Event

        /// <summary>
        /// New rows start with zero quantity, price, discount and VAT and both ST flags off. Then
        /// the header warehouse is applied, followed by the header VAT rate and discount percent; a
        /// rate name that is not a number gives 0.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            this.g[e.Row, "SoLuong"] = 0;
            this.g[e.Row, "DonGia"] = 0;
            this.g[e.Row, "CK"] = 0;
            this.g[e.Row, "TienCK"] = 0;
            this.g[e.Row, "STCK"] = 0;
            this.g[e.Row, "TyLeVAT"] = 0;
            this.g[e.Row, "TienVAT"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "STCK"] = false;

            CoreCols.SetValue(Cols.MaKho, g, cboMaKho.SelectedValue);
            PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.aaValueName, 0), txtCK.NumValue);
        }

        /// <summary>
        /// Editing a quantity, size, unit or pricing-model cell re-prices the row for the selected
        /// customer. SoLuongCW then moves editing to DonGia and, with IsQLM2 on, recomputes the GC
        /// amount. The other size and GC columns only recompute the GC amount. Totals and redraw
        /// are restored in finally even when a helper throws.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string GetCaption = g.Cols[e.Col].Name;
 
                if (CoreCols.Is("SoLuongCW", GetCaption)
                 || CoreCols.Is("SoLuong", GetCaption)
                 || CoreCols.Is("DoDai", GetCaption)
                 || CoreCols.Is("DoRong", GetCaption)
                 || CoreCols.Is("TenDVT", GetCaption)
                 || CoreCols.Is("SoLuongM2", GetCaption)
                 || CoreCols.Is("MoHinhgia", GetCaption))
                {
                    PosUIHelper.CapNhatGia(g, cboMaKH.SelectedValue);
                }


                if (CoreCols.Is("SoLuongCW", GetCaption))
                {
                    PosUIHelper.StartEditAfterGia(g, "DonGia", -1);
                    if (PosThietLap.IsQLM2)
                    {
                        PosUIHelper.CapNhatThanhTienGC(g);
                    }
                }
                else if (CoreCols.Is("DoDai", GetCaption)
                      || CoreCols.Is("DoRong", GetCaption)
                      || CoreCols.Is("SoLuongCW", GetCaption)
                      || CoreCols.Is("DonGiaGC", GetCaption)
                      || CoreCols.Is("SoLuongGC", GetCaption))
                {
                    PosUIHelper.CapNhatThanhTienGC(g);
                }


                LotDateHelper.AfterEditXuat(g, GetCaption);
            }
            finally
            {
                this.TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Each scan appends a new line at the end rather than merging with an existing line of the
        /// same item. The line takes the quantity from txtSoLuong, which is then reset to 1, and
        /// focus goes back to the scan box for the next code.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                g.Redraw = false;
                g.Rows.Insert(g.Rows.Count);
                g.Row = g.Rows.Count - 1;
                sfBarcode_aaItemSelected(dr);
                g.SetValue(g.Row, "SoLuong", txtSoLuong.NumValue);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            };

            cboBarcode.Select();
            ActiveControl = this.cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// Enter in the quantity box sends focus to the scanner box.
        /// </summary>
        private void txtSoLuong1_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return) return;
            cboBarcode.Focus();
        }

        /// <summary>
        /// Shared by the scanner and by the MaBienThe grid editor registered in Setupform. It fills
        /// the current row from the lookup row and picks a warehouse for the item code, then moves
        /// editing to SoLuong and shows stock for that warehouse.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            string code = CoreCols.GetString("Code", dr);
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr);
            LookupKho.SetMaKho(g, code, cboMaKho);

            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
            var maBT = CoreCols.GetString("Code", dr);
            if (!string.IsNullOrEmpty(maBT))
            {
                lblTonKho.ShowTonKho(maBT, CoreCols.GetString(Cols.MaKho, g));
            }
        }

        #endregion

        #region Mode
        /// <summary>
        /// Clears the customer and sets the creator and branch from the current user.
        /// SysList.Populate runs before OnLoadDHB so that a caller's prefill is not overwritten by
        /// the defaults.
        /// </summary>
        protected override void NewMode()
        {
            this.cboMaKH.Focus();
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            OnLoadDHB?.Invoke(this);
        }

        /// <summary>
        /// Only delivery suggestions are loaded, and the code field is locked.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// In delete mode, stored totals are checked against the grid. When the stored TienHang
        /// differs from the grid sum, the totals are recomputed and written both to the database
        /// and to the header row, so what gets deleted matches the items.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();

            if (Mode == Status_Form.DeleteMode)
            {
                double tongTienHang = g.GetSubTotal("TienHang");

                //Kiểm tra thông tin tổng tiền trước khi xóa khác tổng tính toán được, update lại
                if (txtTienHang.NumValue != tongTienHang)
                {
                    TinhTongTien();

                    // The database update is skipped when there is no ID1, but the in-memory
                    // header row is still updated below.
                    if (!string.IsNullOrEmpty(entity.ID1))
                    {
                        string plus = @"
                            UPDATE S04T_DonDatHangBan_INFO
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";

                        Db.ExecNonQuery(plus,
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
        /// dtItemOld is copied before any cell can be edited. Rows whose IDs are referenced by
        /// invoices are locked. If any exist, the customer, warehouse, salesperson and date fields
        /// are locked too, so invoiced lines stay consistent with their header.
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;

            this.txtTenHD.Focus();
            dtItemOld = g.Table.Copy();

            g.StartEdittingGrid(1, 1);

            string[] noneRows = PosBanHangs.GetHDBSOfDHB1(Entity.ID1, "IDItemReft").ToArray();
            if (noneRows.Length > 0)
            {
                g.LockRow("ID", noneRows);
                cboMaKH.AllowEdit = false;
                cboMaKho.AllowEdit = false;
                cboMaNVKD.AllowEdit = false;
                dtpNgayGiao.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                dtpNgayHT.AllowEdit = false;
            }
        }

        /// <summary>
        /// Super users skip every check below. Other users are blocked when the order is locked or
        /// has status "Close". After that, an invoiced order can be edited only if the setting
        /// allows it and the user agrees.
        /// </summary>
        protected override bool PreEdit()
        {
            //Nếu không là siêu quản trị thì không cho sửa đơn hàng đã khóa sổ hoặc đã đóng
            if (CurrentUser.IsSuper)
            {
                return base.PreEdit();
            }

            // The status test is an exact, case-sensitive match on "Close".
            if (entity.CheckKhoaSo() || CoreCols.GetString(Cols.TrangThaiCT, entity.drInfo).Equals("Close"))
            {
            Msg.Warning("Đơn hàng đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !");
            return false;
            }

            string hdSo = PosBanHangs.GetHDBSOfDHB(Entity.ID1, "ID2");
            if (!string.IsNullOrEmpty(hdSo))
            {
            // With this setting on, the user confirms the edit; the confirmation returns true
            // directly and does not call the base PreEdit.
            if (PosThietLap.DHBChoSuaKhiPhatSinhCT)
            {
            DialogResult rs = Msg.Question("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + hdSo + ", bạn có muốn sửa một số thông tin ");
            if(rs  == DialogResult.Yes)
            {
            return true;
            }
            else return false;
            }
            else
            {
            Msg.Warning("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + hdSo + ", không được phép chỉnh sửa ");
            return false;
            }
            }

            return base.PreEdit();
        }

        /// <summary>
        /// Steps run in order and the first failure stops the save. The lock is checked only for
        /// new records. Next come the field checks, then the optional stock-availability dialog,
        /// which must be answered Yes, and then the credit limit check on the order total plus old
        /// debt. The base checks run last.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }

            string messageError = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(messageError))
            {
                Msg.Warning(messageError);
                return false;
            }

            //Validation
            if (PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung)
            {
                DataTable clientBeingOrderList = LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.DonHangBan, dtItemOld);
                if (clientBeingOrderList != null)
                {
                    CanhBaoLotDateDialog d = new CanhBaoLotDateDialog(clientBeingOrderList);
                    if (d.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            //Check hạn mức công nợ
            if (PosBanHangs.CheckHanMucCongNo(this.cboMaKH.SelectedValue, txtTongTien.NumValue + txtNoCu.NumValue))
            {
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Builds one message from all failed checks, separated by line breaks. With TienHang 500,
        /// TienThue 50 and a deposit of 600, the first check fires if DHBMaxTienCoc is on. The
        /// second fires only when txtTongTien is also above zero. Shared checks from PosBanHangs
        /// are appended at the end.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string error = "";

            if (PosThietLap.DHBMaxTienCoc)
            {
                if (txtTienCoc.NumValue > txtTienHang.NumValue + txtTienThue.NumValue)
                {
                    error += "Tiền cọc vượt tiền hàng, vui lòng nhập lại.\r\n";
                }
            }

            if (txtTienCoc.NumValue > 0
                && txtTongTien.NumValue > 0
                && txtTienHang.NumValue + txtTienThue.NumValue < txtTienCoc.NumValue)
            {
                error += "Tiền hàng không được nhỏ hơn tiền đặt cọc, vui lòng nhập lại.\r\n";
            }

            return error + PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho,
                    base.Entity.dtItem, this.dtpNgayHT, cboMaBG, VCTypes.DonHangBan);
        }

        /// <summary>
        /// Header values are finalised before both tables are written, keyed by ID1 for the header
        /// and ID for the items.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();

            db.ExecUpdate("S04T_DonDatHangBan_INFO", "ID1", dtInfo);
            db.ExecUpdate("S04T_DonDatHangBan_ITEM", "ID", dtItem);
        }

        /// <summary>
        /// Refreshes old debt, clears the Huy flag and defaults the currency. TyGia is the
        /// currency's display name with multi-currency on, and "1" otherwise. Every accessible item
        /// row is reassigned to this ID1 with Huy reset when it carries another ID1, and TenHang2
        /// is copied from TenHang.
        /// </summary>
        private void GetDataForSave()
        {
            LoadNoCu();
            if (CoreCols.GetInt("Huy", base.Entity.drInfo, 0) != 0)
            {
                base.Entity.drInfo["Huy"] = 0;
            }

            if (cboMaTien.IsEmpty)
            {
                base.Entity.drInfo["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            base.Entity.drInfo["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            foreach (DataRow drItem in dtItem.Rows)
            {
                if (DataUtil.CanAccess(drItem))
                {
                    if (!base.Entity.ID1.Equals(CoreCols.GetString("ID1", drItem)))
                    {
                        drItem["ID1"] = base.Entity.ID1;
                        drItem["Huy"] = 0;
                    }
                    CoreCols.SetValue(Cols.TenHang2, drItem, CoreCols.GetString(Cols.TenHang, drItem));
                }
            }
        }

        protected override void AfterSave()
        {
            base.AfterSave();
        }

        #endregion

        #region Các function nghiệp vụ

        /// <summary>
        /// Asks PosCongNo for the customer's balance as of a cut-off. Saved records use their
        /// NgayLap with time. New records use the day after the current day, date only.
        /// </summary>
        private void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS) return;

            string ngayLap = "";

            if (!base.Entity.IsNewMode)
            {
                try
                {
                    var ngaylap = CoreCols.GetDateTime("NgayLap", base.dtInfo.Rows[0]);
                    ngayLap = ngaylap.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch
                {
                    //khong nhay vao day nen bo qua
                }
            }
            else
            {
                DateTime ngaylap = DateTime.Now;
                ngaylap = ngaylap.AddDays(1);
                 ngayLap = ngaylap.ToString("yyyy-MM-dd");
            }
            double goodNew = PosCongNo.GetValueNoDK_PhaiThu(ngayLap, cboMaKH.SelectedValue, 1, "");
            txtNoCu.NumValue = goodNew;
        }

        #endregion

        #region Form Event
        private void S04F_DonDatHangBan_Resize(object sender, EventArgs e)
        {

        }

        #endregion

        #region File menu

        /// <summary>
        /// A left click opens the same menu that a right-click shows.
        /// </summary>
        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        /// <summary>
        /// When a receipt already exists for this order, it is shown read-only instead of creating
        /// a second one. Otherwise a new cash receipt form is opened and filled from this header
        /// row through its load callback.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {

            var drPhieuThu = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
            if (!string.IsNullOrEmpty(drPhieuThu.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                S05F_PhieuThuTien_TTH f = new S05F_PhieuThuTien_TTH(drPhieuThu.ID1, "TM") { PTMode = PTMode.ReadOnly };
                MainUI.OpenForm(f, false);
                return;
            }

            string maKH = cboMaKH.SelectedValue;
            string TenKH = cboMaKH.SelectedName;

            var phieuThu = new S05F_PhieuThuTien_TTH("", "TM");
            phieuThu.OnLoadPhieuThu = f => f.FromDonHangThuTM(TenKH, base.Entity.dtInfo.Rows[0]);
            MainUI.OpenForm(phieuThu, false);
        }

        /// <summary>
        /// Same flow as the cash receipt, but the new form is opened with the "NH" type.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            var drPhieuThu = PosThuChis.GetPhieuThuOfDonHang(Entity.ID1);
            if (!string.IsNullOrEmpty(drPhieuThu.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                S05F_PhieuThuTien_TTH f = new S05F_PhieuThuTien_TTH(drPhieuThu.ID1, "TM") { PTMode = PTMode.ReadOnly };
                MainUI.OpenForm(f, false);
                return;
            }

            string TenKH = cboMaKH.SelectedName;

            var phieuThu = new S05F_PhieuThuTien_TTH("", "NH");
            phieuThu.OnLoadPhieuThu = f => f.FromDonHangThuTM(TenKH, base.Entity.dtInfo.Rows[0]);
            MainUI.OpenForm(phieuThu, false);
        }

        /// <summary>
        /// Cancelling keeps focus in the box until the deposit is no more than goods value plus
        /// tax. The same rule is checked again in CheckDataBeforeSave.
        /// </summary>
        private void txtTienCoc_Validating(object sender, CancelEventArgs e)
        {
            if (PosThietLap.DHBMaxTienCoc)
            {
                if (txtTienCoc.NumValue > txtTienHang.NumValue + txtTienThue.NumValue)
                {
                    Msg.Warning("Tiền cọc vượt tiền hàng, vui lòng nhập lại.");
                    e.Cancel = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Adds the chosen items using the header warehouse, VAT rate and discount percent, then
        /// refreshes totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangBan(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(g, entity.dtItem, rows, entity.ID1, cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue);
                TinhTongTien();
            });
        }

        /// <summary>
        /// The false argument means the amount was edited, so the percent and the grid discounts
        /// follow from it.
        /// </summary>
        private void txtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, this.entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// The true argument means the percent was edited, so the amount and the grid discounts
        /// follow from it.
        /// </summary>
        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, this.entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Runs only outside view mode, with a header row present, when the warehouse differs from
        /// the stored MaKho. It skips an empty box while F4 is enabled. On a new record with no
        /// name, it builds one, such as "DHB-KH01" followed by the creation date as dd/MM/yy.
        /// PosKhos then applies the warehouse to the grid.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Entity.IsViewMode)
            {
                return;
            }
            
            if ((cboMaKho.IsEmpty && BtnF4Enabled)
                || base.Entity.dtInfo == null || base.Entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }
            //khi thay đổi kho hàng thay đổi tên diễn giải
            if (CoreCols.Is(CoreCols.GetString("MaKho", base.Entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
            {
                return;
            }
            if (entity.IsNewMode && StringUtils.IsNullOrEmpty(txtTenHD.Text))
            {
                txtTenHD.Text = "DHB-" + cboMaKH.SelectedValue + (dtpNgayLap.Value.ToString("dd/MM/yy"));
            }

            PosKhos.ProcessChangeKho(cboMaKho, g, this.IsNewForm);
        }

        /// <summary>
        /// Runs the same availability check as BeforeSave, but only for a saved record with rows.
        /// The warning is shown non-modally, so it does not block saving.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(base.Entity.ID1) || g.Table == null || g.Table.Rows.Count <= 0) { return; }

            DataTable clientBeingOrderList = LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.DonHangBan, dtItemOld);
            if (clientBeingOrderList != null)
            {
                CanhBaoLotDateDialog f = new CanhBaoLotDateDialog(clientBeingOrderList);
                f.Owner = this;
                f.Show();
            }
        }

        /// <summary>
        /// Looks up a purchase-order item that points back to this order and asks before creating
        /// another. The new purchase form is filled from this order through its OnLoadDHB callback.
        /// </summary>
        private void btnTaoDHM_Click(object sender, EventArgs e)
        {
            string orderPurchaseID1 = DataUtil.getDataColFrmOneField("S03T_DonDatHangMua_ITEM", "ID1Ref", base.Entity.ID1, "ID1");
            if (!string.IsNullOrEmpty(orderPurchaseID1) && Msg.Question("Đơn hàng bán đã tạo ra 1 đơn hàng mua rồi , bạn có muốn tiếp tục tạo từ đơn này không ? ") == DialogResult.No)
            {
                return;
            }
            S03F_DonDatHangMua f = new S03F_DonDatHangMua();
            f.OnLoadDHB = f1 => f1.FromDHBan(Entity.ID1, txtID2.Text, base.Entity.ID1);
            MainUI.ShowChungTu(f);
        }

        private void g_AfterSelChange(object sender, RangeEventArgs e)
        {

        }

        /// <summary>
        /// Refreshes the stock label for the clicked row's item and warehouse. Grids without the
        /// MaBienThe column are skipped.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            if (!g.Cols.Contains(Cols.MaBienThe))
            {
                return;
            }
            var maBT = CoreCols.GetString(Cols.MaBienThe, g);
            if (!string.IsNullOrEmpty(maBT))
            {
                lblTonKho.ShowTonKho(maBT, CoreCols.GetString(Cols.MaKho, g));
            }
        }

        /// <summary>
        /// Lists promotions valid now for the selected customer. When there is exactly one, the
        /// list is pre-filtered to its ID1. The choice is handled by sfCTKM_aaItemSelected.
        /// </summary>
        private void btnCTKM_Click(object sender, EventArgs e)
        {
            var dtCTKM = PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, cboMaKH.SelectedValue);

            if (dtCTKM.Rows.Count <= 0)
            {
                Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.");
                return;
            }
            FormSearch sf = new FormSearch();
            sf.aaItemSelected += sfCTKM_aaItemSelected;
            sf.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM",
                    "70|0|100|150|100|100|0|250", hideUnvs: "ID1|ID2|TenKM|TenLoaiKM").WithTable(dtCTKM)
                .WithFilter(dtCTKM.Rows.Count == 1 ? CoreCols.GetString(Cols.ID1, dtCTKM.Rows[0]) : "");
            MainUI.ShowDialog(sf);
        }

        /// <summary>
        /// Invoked directly by sfCTKM_aaItemSelected after it writes a promotion amount into
        /// txtTienCKMaster.
        /// </summary>
        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, this.entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Applies the chosen promotion by its LoaiKMai. KMHoaDon asks S07S_TinhChietKhauHoaDon for
        /// a discount on the current goods value and writes a percent or an amount into the header,
        /// based on STCK. KMMaHang and KMTangHang change the grid through PosKhuyenMais. The
        /// promotion is then recorded in IDRefs. When the procedure does not return exactly one
        /// row, the early return skips that record, but the finally block still redraws and
        /// recomputes totals.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            try
            {
                this.g.Redraw = false;
                string loaiKM = Fields.ToText(dr["LoaiKMai"], "");
                if (StringUtils.IsEqual("KMHoaDon", loaiKM))
                {
                    DataTable ckMH
                        = Db.FetchTable("S07S_TinhChietKhauHoaDon", "@MaKM", SqlDbType.NVarChar, dr["ID1"], "@SoTien", SqlDbType.Float, txtTienHang.NumValue);
                    if (ckMH.Rows.Count != 1)
                    {
                        return;
                    }

                    bool isTienCK = Fields.ToBool(ckMH.Rows[0]["STCK"], false);
                    if (!isTienCK)
                    {
                        // Setting the text is not enough; the Validated handler is called by hand
                        // so the discount spreads to the grid.
                        txtCK.Text = Convert.ToString(ckMH.Rows[0]["CK"]);
                        txtCK.Text = txtCK.ToCurrency();
                        this.txtCK_Validated(null, null);
                    }
                    else
                    {
                        txtTienCKMaster.Text = Convert.ToString(ckMH.Rows[0]["TienCK"]);
                        txtTienCKMaster.Text = txtTienCKMaster.ToCurrency();
                        this.TxtTienCKMaster_Validated(null, null);
                    }
                }
                else if (StringUtils.IsEqual("KMMaHang", loaiKM))
                {
                    PosKhuyenMais.KhuyenMaiMaHang(g, dr, base.Entity.dtItem, "DonGia");
                }
                else if (StringUtils.IsEqual("KMTangHang", loaiKM))
                {
                    PosKhuyenMais.KhuyenMaiTangHang(g, dr, base.Entity.dtItem, cboMaKho.SelectedValue);
                }

                base.Entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = dr["ID1"].ToString(),
                    FromID2 = dr["ID2"].ToString(),
                    FromLoai = "CTKM"
                });
            }
            finally
            {
                g.Redraw = true;
                this.TinhTongTien();
            }
        }

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes owned components, then the base form, then runs OnDispose last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            OnDispose();
        }

        /// <summary>
        /// Creates the bottom number boxes, the scan group and the receipt menu, and connects the
        /// grid and form events. The grid has aaColNotNull set to MaHang and the form's Load runs
        /// S04F_DonDatHangBan_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_DonDatHangBan));
            this.txtTienHang = new SydaraNumber();
            this.txtTongTien = new SydaraNumber();
            this.txtTienCoc = new SydaraNumber();
            this.cboBarcode = new BarcodeTextBox();
            this.txtSoLuong = new SydaraNumber();
            this.grpBarcode = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new StatusLabel();
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.txtNoCu = new SydaraNumber();
            this.txtTienCK = new SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpBarcode.SuspendLayout();
            this.ctmMenuBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtNoCu);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienCoc);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.None;
            this.pnlBottom.Location = new System.Drawing.Point(10, 633);
            this.pnlBottom.Size = new System.Drawing.Size(1384, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCoc, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtNoCu, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(11, 240);
            this.tabFormInfo.Size = new System.Drawing.Size(1381, 390);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new System.Drawing.Size(1373, 348);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1373, 348);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbllinebottom.Dock = System.Windows.Forms.DockStyle.None;
            this.lbllinebottom.Size = new System.Drawing.Size(2547, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new System.Drawing.Point(3, 40);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1371, 312);
            this.g.TabIndex = 17;
            this.g.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.g_AfterSelChange);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(199, 4);
            this.pnTop.Size = new System.Drawing.Size(1202, 43);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(231, 238);
            this.pnMore.Size = new System.Drawing.Size(803, 31);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(981, 344);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(990, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(378, 342);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Location = new System.Drawing.Point(9, 69);
            this.flpTopLeft.Size = new System.Drawing.Size(1040, 172);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new System.Drawing.Point(1055, 69);
            this.flpTopRight.Size = new System.Drawing.Size(335, 172);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1504, 1);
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
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new System.Drawing.Point(642, 4);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new System.Drawing.Size(206, 26);
            this.txtTienHang.TabIndex = 7;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 98;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new System.Drawing.Point(1145, 4);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(227, 26);
            this.txtTongTien.TabIndex = 10;
            // 
            // txtTienCoc
            // 
            this.txtTienCoc.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCoc.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCoc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCoc.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCoc.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCoc.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCoc.Label = "Tiền cọc";
            this.txtTienCoc.Location = new System.Drawing.Point(310, 4);
            this.txtTienCoc.Name = "txtTienCoc";
            this.txtTienCoc.Size = new System.Drawing.Size(264, 26);
            this.txtTienCoc.TabIndex = 9;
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
            this.cboBarcode.ShowName = false;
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
            this.txtSoLuong.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new System.Drawing.Point(448, 11);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(64, 26);
            this.txtSoLuong.TabIndex = 33;
            this.txtSoLuong.Tag = "";
            this.txtSoLuong.aaKeyDown += new aaKeyDownHandler(this.txtSoLuong1_aaKeyDown);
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
            this.grpBarcode.Size = new System.Drawing.Size(1370, 46);
            this.grpBarcode.TabIndex = 10003;
            this.grpBarcode.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.lblTonKho.Location = new System.Drawing.Point(517, 15);
            this.lblTonKho.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(177, 19);
            this.lblTonKho.TabIndex = 261;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            this.lblTonKho.Visible = false;
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.ctmMenuBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new System.Drawing.Size(260, 80);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.BackColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Image = ((System.Drawing.Image)(resources.GetObject("tlsTaoPTTienMat.Image")));
            this.tlsTaoPTTienMat.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new System.Drawing.Size(259, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new System.EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new System.Drawing.Size(259, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new System.EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // txtNoCu
            // 
            this.txtNoCu.aaForeColor = System.Drawing.Color.Gray;
            this.txtNoCu.aaLabelWidth = 68;
            this.txtNoCu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtNoCu.AllowEdit = false;
            this.txtNoCu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtNoCu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNoCu.BackColor = System.Drawing.Color.Transparent;
            this.txtNoCu.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNoCu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.txtNoCu.Label = "Nợ cũ";
            this.txtNoCu.Location = new System.Drawing.Point(22, 4);
            this.txtNoCu.Name = "txtNoCu";
            this.txtNoCu.Size = new System.Drawing.Size(197, 26);
            this.txtNoCu.TabIndex = 245;
            this.txtNoCu.Tag = "S";
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.aaLabelWidth = 82;
            this.txtTienCK.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new System.Drawing.Point(887, 4);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new System.Drawing.Size(219, 26);
            this.txtTienCK.TabIndex = 246;
            this.txtTienCK.Tag = "";
            // 
            // S04F_DonDatHangBan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1404, 678);
            this.Name = "S04F_DonDatHangBan";
            this.Text = "ĐƠN ĐẶT HÀNG BÁN";
            this.Load += new System.EventHandler(this.S04F_DonDatHangBan_Load);
            this.Resize += new System.EventHandler(this.S04F_DonDatHangBan_Resize);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.ctmMenuBottom.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Implements a voucher form for the DonHangBan voucher type. It edits one header row, saved to
 * S04T_DonDatHangBan_INFO, and the item lines in grid g, saved to S04T_DonDatHangBan_ITEM. Grid
 * edits, barcode picks, promotion picks and header edits to CK, TienCKMaster, ThueSuat and TienCoc
 * all end in TinhTongTien, which rebuilds the bottom totals from the grid's column subtotals. The
 * overrides plug into the base form's steps: Setupform wires events, NewMode, EditMode and
 * ReadOnlyMode prepare controls, PreEdit and BeforeSave gate changes, and Save writes both tables
 * after GetDataForSave normalizes them. Toolbar extras open related forms (S05F_PhieuThuTien_TTH
 * for TienCoc, S03F_DonDatHangMua, lot-date checks), each keyed by Entity.ID1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using static PrineVo.Views;
using EvteRo;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_KhuyenMai;
using EvteRo.Pos_Kho;
using EvteRo.Pos_MuaHang;
using EvteRo.Pos_ThuChi;
using C1.Win.C1FlexGrid;

namespace EvteRo.BanHang
{
    /// <summary>
    /// Each Field* attribute below gives the header column, label and width for the property it
    /// marks, and some also name a lookup type for the combo list; GetPanels lists the four panel
    /// categories these fields go into.
    /// </summary>
    [MenuForm("lblS201_DonDatHangBan")]
    public class S04F_DonDatHangBan : SydaraFormChungTu
    {
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("TenHD", Label = "Tên Đ/H", Width = FieldWidth.Single)]
        public TextEditor txtTenHD { get; set; }
        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaBG { get; set; }
        [FieldTLeft("DcGiaoHang", Label = "ĐC giao hàng", Width = FieldWidth.Double)]
        public TextEditor txtDcGiaoHang { get; set; }
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho Hàng", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKho { get; set; }
        [FieldTLeft("MaDa", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaDa { get; set; }
        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaNVKD { get; set; }
        [FieldTLeft("NgayGiao", Label = "Ngày giao", Width = FieldWidth.Single)]
        public DateTimeEditor dtpNgayGiao { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu { get; set; }
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }
        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.Single)]
        public SydaraNumber txtCK { get; set; }
        /// <summary>
        /// Has an empty label and, in Setupform, a zero label width, so it sits as the amount
        /// beside % CK; SetEnableControl lets the user edit only one of the two, chosen by
        /// PosThietLap.ApTheoTyLeCKMaster.
        /// </summary>
        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.Single)]
        public SydaraNumber txtTienCKMaster { get; set; }
        [FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth.Single)]
        public SydaraComboBox cboThueSuat { get; set; }
        /// <summary>
        /// Never typed into: TinhTongTien fills it from the grid's TienVAT subtotal, and
        /// cboThueSuat changes reach it through CalculateTienVAT.
        /// </summary>
        [FieldTRight("TienThue", Label = "", Width = FieldWidth.Single, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }
        [FieldTRight("TrangThaiCT", Label = "T.Trạng", Width = FieldWidth.Double)]
        public DropdownEditor cboTrangThaiCT { get; set; }
        [FieldBLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Double)]
        public TextEditor txtDienThoai { get; set; }
        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Double)]
        public TextEditor txtDiaChi { get; set; }
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Double)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Double)]
        public TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Double)]
        public TextEditor txtField3 { get; set; }
        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.Double)]
        public TextEditor txtField4 { get; set; }
        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.Double)]
        public TextEditor txtField5 { get; set; }
        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public DateEditor dtpNgayHT { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Double)]
        public TextEditor txtLoaiCT { get; set; }
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaTien { get; set; }
        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRight("ApprovalRule", Label = "Xét duyệt", Width = FieldWidth.Double)]
        public SydaraComboBox cboApprovalRule { get; set; }
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)]
        public TextEditor txtMaCNBP { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Double)]
        public AdaCheckBox chkKhoaSo { get; set; }

        /// <summary>
        /// Delegates with an empty ID1 and copy set to false.
        /// </summary>
        public S04F_DonDatHangBan() : this("", false) { }

        /// <summary>
        /// Snapshot of the grid table taken in EditMode; ValidateTaoDonHang gets it as the old
        /// lines to compare against. It stays null until the form has entered edit mode once.
        /// </summary>
        private DataTable dtItemOld;
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        /// <summary>
        /// Run at the end of NewMode, after the defaults are set, so a caller can fill a new order
        /// and its values win over those defaults.
        /// </summary>
        public Action<S04F_DonDatHangBan> OnLoadDHB;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtTongTien;
        /// <summary>
        /// The only bottom total the user types into. TinhTongTien subtracts it from ThanhTien, and
        /// CheckDataBeforeSave and txtTienCoc_Validating compare it with TienHang plus TienThue.
        /// </summary>
        private SydaraNumber txtTienCoc;
        private System.Windows.Forms.ContextMenuStrip ctmMenuBottom;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTTienMat;
        private System.Windows.Forms.ToolStripMenuItem tlsTaoPTNganHang;
        /// <summary>
        /// Filled by LoadNoCu. BeforeSave adds it to TongTien for the credit-limit check.
        /// </summary>
        private SydaraNumber txtNoCu;
        private SydaraNumber txtTienCK;
        private StatusLabel lblTonKho;
        private BarcodeTextBox cboBarcode;
        private System.Windows.Forms.GroupBox grpBarcode;
        /// <summary>
        /// Quantity for the next barcode pick. cbBarcode_aaItemSelected writes it into the new row
        /// and then resets it to 1.
        /// </summary>
        private SydaraNumber txtSoLuong;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// InitializeComponent runs first so the controls exist before the entity is built. ID1
        /// picks the record and copy is passed on unchanged to DonHangBanEntity.
        /// </summary>
        public S04F_DonDatHangBan(string ID1, bool copy)
        {
            InitializeComponent();
            this.entity = new DonHangBanEntity(ID1, copy);
        }
        private void S04F_DonDatHangBan_Load(object sender, EventArgs e)
        {
            // Binds the stock helper to the label and the grid so it can report stock for grid
            // rows.
            tonKhoNow.Setup(this.lblTonKho, this.g, null);
            this.g.Margin = new Padding(0);
        }

        /// <summary>
        /// Starts from the base buttons. The lot-date check, purchase-order creation and multi-item
        /// pick buttons are added only when their PosThietLap flags are on, while CT Khuyến mãi,
        /// the deposit menu and the history button are always added.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();

            list.Add(ButtonEvent.WithClick("btnCTKM", "CT Khuyến mãi", btnCTKM_Click));
            if (PosThietLap.IsCanhBao)
            {
                list.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            }
            if (PosThietLap.TaoDHMTuDHB)
            {
                list.Add(ButtonEvent.WithClick("btnTaoDHM", "Tạo đơn hàng mua", btnTaoDHM_Click));
            }
            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
            {
                list.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }

            // The setup callback attaches ctmMenuBottom as the button's context menu, and
            // btnMenuBottom_Click also opens the same menu on a left click.
            list.Add(ButtonEvent.WithClick("btnMenuBottom", "Thu tiền cọc", btnMenuBottom_Click, btnMenuBottom => { btnMenuBottom.ContextMenuStrip = this.ctmMenuBottom; }));

            list.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử mua hàng", btnTransaction_Click));
           
            return list;
        }

        void btnTransaction_Click(object sender, EventArgs e)
        {
            // Shows past sales for the selected customer; the customer value is passed as-is even
            // when the combo is empty.
            PosBanHangs.Top10GiaoDichBan(this, this.cboMaKH.SelectedValue);
        }


        /// <summary>
        /// Fills the open form from an existing order: the header fields come from that order's
        /// INFO row, and the lines come from S04S_TachDonHangBan_Item. It writes to
        /// Entity.dtInfo.Rows[0], so the entity must already hold a header row.
        /// </summary>
        public void TachDonHangBan(string id1List, string id2List)
        {
            var currentTable = this.g.Table;
            try
            {
                // When no header row matches id1List, the header is left as it was and only the
                // item lines are loaded.
                var info = Db.QueryReturnTable("Select * from S04T_DonDatHangBan_INFO where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, id1List);
                if (info.Rows.Count > 0)
                {
                    var dr = info.Rows[0];
                    this.txtTenHD.Text = Fields.ToText(dr["TenHD"], "");
                    this.txtDcGiaoHang.Text = Fields.ToText(dr["DcGiaoHang"], "");
                    this.cboMaNVKD.SelectedValue = Fields.ToText(dr["MaNVKD"], "");
                    this.dtpNgayGiao.Value = Fields.ToDateTime(dr["NgayGiao"]);
                    this.cboMaBG.SelectedValue = Fields.ToText(dr["MaBG"], "");
                    this.cboMaKH.SelectedValue = Fields.ToText(dr["MaKH"], "");
                    this.txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                    this.txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                    this.cboThueSuat.SelectedValue = Fields.ToText(dr["ThueSuat"], "");
                    this.txtCK.NumValue = Fields.ToDouble(dr["CK"], 0d);
                    // Whatever GhiChu the source order had, it is replaced with this fixed text.
                    this.txtGhiChu.Text = "Tách đơn hàng với số lượng còn lại";
                    // id1ref and id2ref link the new order back to the source order it was split
                    // from.
                    this.Entity.dtInfo.Rows[0]["id1ref"] = id1List;
                    this.Entity.dtInfo.Rows[0]["id2ref"] = id2List;
                }
                //load danh sách hàng hoá
                this.g.Redraw = false;
                // @Type is always 0 here and @lang comes from lg.
                var tmpdtItem = Db.FetchTable("S04S_TachDonHangBan_Item", "@ID1", SqlDbType.NVarChar, id1List, "@lang", SqlDbType.NVarChar, lg, "@Type", SqlDbType.NVarChar, 0);
                var columns = DataUtil.GetColumns(tmpdtItem);
                // ID, ID1 and ID2 are not copied, so each new row keeps its own keys.
                // GetDataForSave later stamps ID1 with this order's ID1.
                columns.Remove("ID");
                columns.Remove("ID1");
                columns.Remove("ID2");
                var colNeedCopy = columns;

                var dtMain = g.Table;

                foreach (DataRow sourceRow in tmpdtItem.Rows)
                {
                    var drItem = dtMain.NewRow();
                    DataUtil.CopyRow(sourceRow, drItem, colNeedCopy);
                    dtMain.Rows.Add(drItem);
                    // Recomputes the money columns of each copied row in this fixed order:
                    // TienCK2, TienCK, TienVAT, TienHang, then ThanhTien.
                    g.Eval(drItem, "TienCK2");
                    g.Eval(drItem, "TienCK");
                    g.Eval(drItem, "TienVAT");
                    g.Eval(drItem, "TienHang");
                    g.Eval(drItem, "ThanhTien");
                }
            }
            finally
            {
                // Runs even if a query throws, so the grid is reformatted, the totals are
                // refreshed and redraw is switched back on.
                this.FormatGrid();
                this.TinhTongTien();
                this.g.Redraw = true;
            }
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // When CheckKhoaSo returns true, nothing happens. Otherwise Delete runs its own
            // invoice check.
            if (entity.CheckKhoaSo()) { }
            else Delete();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            // Returns early in view mode, so loading a saved order never rewrites its VAT.
            if (this.Entity.IsViewMode) { return; }
            // Spreads the selected rate over the grid's VAT columns and txtTienThue; IsNewForm is
            // passed through to the helper.
            PosUIHelper.CalculateTienVAT(this.cboThueSuat, this.txtTienThue, this.g, this.IsNewForm);
            this.TinhTongTien();
        }
        /// <summary>
        /// Recomputes the totals after a manual tax edit.
        /// </summary>
        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            this.TinhTongTien();
        }
        /// <summary>
        /// Recomputes TongTien, which is reduced by the deposit.
        /// </summary>
        private void txtTienCoc_Validated(object sender, EventArgs e)
        {
            this.TinhTongTien();
        }
        /// <summary>
        /// Also wired to cboMaDa in Setupform, so changing the project reruns this customer refresh
        /// as well.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (this.Entity.IsViewMode) { return; }
            // A null SelectedRow means no customer, so the address and phone are cleared.
            var dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                this.txtDiaChi.Text = "";
                this.txtDienThoai.Text = "";
            }
            else
            {
                this.txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                this.txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                //set mã tiền
                cboMaTien.SelectedValue = Fields.ToText(dr["MaTien"], "");

                // The price list is replaced only when the customer has one; a blank MaBG keeps
                // the current choice.
                string MaBG = Fields.ToText(dr["MaBG"], "");
                if (!string.IsNullOrEmpty(MaBG))
                {
                    this.cboMaBG.SelectedValue = MaBG;
                }

                // Adds the customer's delivery addresses as suggestions for the delivery-address
                // box.
                var list = DanhMucs.GetListDCGiaoHang(this.cboMaKH.SelectedValue);
                txtDcGiaoHang.AddSuggestSource(list);
                // Puts back the address saved in the header row, so the new suggestion list does
                // not leave the box showing a different address.
                if (this.Entity.dtInfo.Rows.Count > 0)
                {
                    txtDcGiaoHang.Text = Fields.ToText(this.Entity.dtInfo.Rows[0]["DcGiaoHang"], "");
                }
            }
            // An empty customer forces NoCu to 0. Otherwise LoadNoCu may still skip the update
            // when PosThietLap.CongNoHDS is off.
            if (this.cboMaKH.IsEmpty)
            {
                this.txtNoCu.NumValue = 0;
            }
            else
            {
                LoadNoCu();
            }
        }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>()
            {
                FieldCategory.Top,
                FieldCategory.Left,
                FieldCategory.Right,
                FieldCategory.Bottom
            };
        }

        /// <summary>
        /// Wires events here rather than in InitializeComponent, after the Field* controls exist.
        /// The Validating handler on txtTienCoc runs before Validated, so a rejected deposit never
        /// reaches TinhTongTien.
        /// </summary>
        protected override void Setupform()
        {
            this.cboApprovalRule.LookupKey = typeof(LookupAppRuleVoucher);
            LookupTrangThaiCT.ComboTrangThaiCT(this.cboTrangThaiCT, VCTypes.DonHangBan);
            LookupNhanVien.ComboMaster_MaNV(this.cboMaNVKD);
            this.dtpNgayLap.Value = DateTime.Now;
            this.dtpNgayGiao.Value = DateTime.Now;
            this.dtpNgayHT.Value = DateTime.Now;
            this.lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            // The barcode quantity starts at 1, so a scan adds one unit unless SL is changed
            // first.
            this.txtSoLuong.NumValue = 1;

            this.grpBarcode.Visible = true;
            this.cboBarcode.Visible = true;
            this.cboBarcode.LookupKey = typeof(LookupGridHangHoaBan);
            // A barcode pick goes to cbBarcode_aaItemSelected, which appends a new row; the
            // MaBienThe grid combo below calls sfBarcode_aaItemSelected directly and fills the
            // current row instead.
            this.cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;

            this.cboMaKH.aaItemChanged += new EventHandler(this.cboMaKH_aaItemChanged);
            this.cboMaKho.aaItemChanged += new EventHandler(this.cboMaKho_aaItemChanged);
            this.cboThueSuat.aaItemChanged += new EventHandler(this.cboThueSuat_aaItemChanged);
            this.txtTienThue.Validated += new EventHandler(this.txtTienThue_Validated);
            this.txtTienCKMaster.Validated += new EventHandler(this.txtTienCKMaster_Validated);
            this.txtCK.Validated += new EventHandler(this.txtCK_Validated);
            this.txtTienCoc.Validated += new EventHandler(this.txtTienCoc_Validated);
            txtTienCoc.Validating += new System.ComponentModel.CancelEventHandler(this.txtTienCoc_Validating);
            cboMaDa.aaItemChanged += new EventHandler(this.cboMaKH_aaItemChanged);
            // Zero label widths make these two fields read as amounts beside % CK and Thuế suất.
            this.txtTienCKMaster.aaLabelWidth = 0;
            this.txtTienThue.aaLabelWidth = 0;
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
            // The DonGia price-history lookup is given the current customer as @MaKH, so the
            // prices offered depend on cboMaKH.
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaBan", cbo => cbo.AddParams("@MaKH", SqlDbType.NVarChar, this.cboMaKH));
            g.RegisterComboEditor("CK", "LookupLichSuCk");
            LookupCongThuc.ComboGrid_CongThuc(g);
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
        }

        /// <summary>
        /// Adds the subtotal rows first, then applies the saved layout under the key
        /// "S04F_DonDatHangBan.g".
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid(nameof(S04F_DonDatHangBan) + ".g");
        }

        /// <summary>
        /// Reads MaKH from dtInfo.Rows[0], so it needs a loaded header row, and refreshes the
        /// delivery-address suggestions for that customer.
        /// </summary>
        private void SetDataControl()
        {
            var list = DanhMucs.GetListDCGiaoHang(Fields.ToText(Entity.dtInfo.Rows[0]["MaKH"], ""));
            txtDcGiaoHang.AddSuggestSource(list);
        }

        /// <summary>
        /// All computed totals are locked whatever the mode. Only TienCoc starts editable, and in
        /// edit mode it is locked again once a receipt exists for a positive deposit.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (this.cboMaNVLap != null) this.cboMaNVLap.Enabled = false;
            if (this.chkKhoaSo != null) this.chkKhoaSo.Enabled = false;
            this.txtTongTien.AllowEdit = false;
            if (this.txtTienThue != null) this.txtTienThue.AllowEdit = false;
            this.txtNoCu.AllowEdit = false;
            this.txtTienHang.AllowEdit = false;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCoc.AllowEdit = true;
            // Exactly one of the two discount inputs is editable: with ApTheoTyLeCKMaster on, the
            // user types the % CK; with it off, the user types the TienCKMaster amount.
            if (this.txtTienCKMaster != null) this.txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            if (this.txtCK != null) this.txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            if (txtTienCoc.NumValue > 0 && Mode == Status_Form.EditMode)
            {
                var pair = PosThuChis.GetPhieuThuOfDonHang(this.Entity.ID1);
                if (!string.IsNullOrEmpty(pair.ID1))
                {
                    this.txtTienCoc.AllowEdit = false;
                }
            }

            // The deposit menu is enabled only for a positive deposit outside edit mode.
            this.QuickButtonEnabled("btnMenuBottom", (txtTienCoc.NumValue > 0) && !this.Entity.IsEditMode);

            if (this.Mode == Status_Form.ViewMode)
            {
                // In view mode this overrides the line above using the saved TienCoc in drInfo
                // rather than the control.
                this.QuickButtonEnabled("btnMenuBottom", (CoreCols.GetDouble("TienCoc", entity.drInfo) > 0));
            }

            // A purchase order can only be created from the order while it is not being edited.
            QuickButtonEnabled("btnTaoDHM", !this.Entity.IsEditMode);
        }

        private void Delete()
        {
            // Any invoice number returned means the order is already invoiced, and deletion is
            // refused with that number in the warning.
            var sDHBOBan = PosBanHangs.GetHDBSOfDHB(this.Entity.ID1, "ID2");
            if (!string.IsNullOrEmpty(sDHBOBan))
            {
                Msg.Warning("Đã tạo hóa đơn cho đơn hàng này, không được phép xóa. Số hóa đơn: " + sDHBOBan);
            }
            else
            {
                // DoClose is handed to the delete routine as its callback. TinhTongTien then runs
                // on whatever the grid still holds.
                PosBanHangs.DeleteDonHangBan(this.Entity.ID1, this.txtID2.Text, this.DoClose);
                TinhTongTien();
            }
        }

        /// <summary>
        /// Rebuilds the bottom totals from grid subtotals. Example: TienHang 1000, ThanhTien 1100,
        /// TienCK 50, TienCK2 30, TienVAT 100 and a deposit of 200 give Tiền CK 80, TienCKMaster 30
        /// and Tổng tiền 900.
        /// </summary>
        protected override void TinhTongTien()
        {
            double numTienHang = this.g.GetSubTotal("TienHang");
            double numTongTien = this.g.GetSubTotal("ThanhTien");
            double numTienCK = this.g.GetSubTotal("TienCK");
            double numTienCK2 = this.g.GetSubTotal("TienCK2");
            double numTienThue = this.g.GetSubTotal("TienVAT");

            this.txtTienHang.NumValue = numTienHang;
            this.txtTongTien.NumValue = numTongTien;
            this.txtTienThue.NumValue = numTienThue;
            this.txtTienCK.NumValue = numTienCK + numTienCK2;
            // When TienCK2 sums to 0, TienCKMaster is left holding its previous value.
            if (numTienCK2 > 0)
            {
                this.txtTienCKMaster.NumValue = numTienCK2;
            }
            this.txtTienHang.NumValue = numTienHang;
            this.txtTienThue.NumValue = numTienThue;
            // TongTien is net of the deposit, and BeforeSave's credit check and
            // CheckDataBeforeSave both use this net value.
            this.txtTongTien.NumValue = numTongTien - txtTienCoc.NumValue;
        }

        /// <summary>
        /// Recalculates first, then builds a dataset whose tables are named dtInfo and dtItem. It
        /// works on copies, so the added name columns and fill-ins never touch the entity's tables.
        /// </summary>
        private void PrintBC()
        {
            TinhTongTien();
            var ds = new DataSet();
            var dtMaster = this.Entity.dtInfo.Copy();
            dtMaster.TableName = "dtInfo";
            var dtDetail = this.Entity.dtItem.Copy();
            // The extra item data is filled into the detail copy only.
            DanhMucs.FillLoaiGC(dtDetail);
            DanhMucs.FillHangHoaExtra(dtDetail);
            dtDetail.TableName = "dtItem";
            DataUtil.AddColumn(dtMaster, "TenKH");
            DataUtil.AddColumn(dtMaster, "TenNVLap");
            DataUtil.AddColumn(dtMaster, "TenNVKD");
            // Needs at least one header row; the names come from the combos' display values, not
            // from codes.
            var dr = dtMaster.Rows[0];
            dr["TenKH"] = this.cboMaKH.aaValueName;
            dr["TenNVLap"] = this.cboMaNVLap.aaValueName;
            dr["TenNVKD"] = this.cboMaNVKD.aaValueName;
            ds.Tables.Add(dtMaster);
            ds.Tables.Add(dtDetail);
            // The report is chosen by this form's Name.
            PrineVo.Reports.frmReport.ShowReport(this, ds, this.Name);
        }

        /// <summary>
        /// Sets a new row's numeric columns to 0 and its flags to false before the helpers apply
        /// the header values.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "DonGia"] = 0;
            g[e.Row, "CK"] = 0;
            g[e.Row, "TienCK"] = 0;
            g[e.Row, "STCK"] = 0;
            g[e.Row, "TyLeVAT"] = 0;
            g[e.Row, "TienVAT"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "STCK"] = false;
            // A new line takes the header warehouse.
            CoreCols.SetValue(Cols.MaKho, g, cboMaKho.SelectedValue);
            // The VAT rate is the ThueSuat display text read as a number, so text that is not a
            // number gives 0. The header CK is applied too.
            PosUIHelper.BindCKVAT_AfterNewRow(this.g, Fields.ToDouble(cboThueSuat.aaValueName, 0d), txtCK.NumValue);
        }

        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var colName = g.Cols[e.Col].Name;
                // Any edit that changes quantity, size, unit or pricing model looks up the price
                // again for the current customer.
                if (CoreCols.Is("SoLuongCW", colName) || CoreCols.Is("SoLuong", colName) || CoreCols.Is("DoDai", colName) || CoreCols.Is("DoRong", colName) || CoreCols.Is("TenDVT", colName) || CoreCols.Is("SoLuongM2", colName) || CoreCols.Is("MoHinhgia", colName))
                {//tìm bảng giá tương ứng
                    PosUIHelper.CapNhatGia(this.g, cboMaKH.SelectedValue, "DonGia", "SoLuong");
                }

                // After a SoLuongCW edit, the cursor moves to DonGia, and the processing amount is
                // recalculated only when PosThietLap.IsQLM2 is on.
                if (CoreCols.Is("SoLuongCW", colName))
                {
                    PosUIHelper.StartEditAfterGia(g, "DonGia");
                    if (PosThietLap.IsQLM2)
                        PosUIHelper.CapNhatThanhTienGC(g);
                }
                else if (CoreCols.Is("DoDai", colName) || CoreCols.Is("DoRong", colName) || CoreCols.Is("SoLuongCW", colName) || CoreCols.Is("DonGiaGC", colName) || CoreCols.Is("SoLuongGC", colName))
                {
                    PosUIHelper.CapNhatThanhTienGC(g);
                }

                // Lot-date handling runs for every edited column, whichever branch ran above.
                LotDate.LotDateHelper.AfterEditXuat(this.g, colName);
            }
            finally
            {
                // Totals are refreshed and redraw restored even if a helper throws.
                this.TinhTongTien();
                g.Redraw = true;

            }
        }

        /// <summary>
        /// Appends a row at the end, makes it current, fills it from the picked item and then sets
        /// its quantity. Example: SL set to 3 gives a row with SoLuong 3, and the next scan
        /// defaults to 1 again.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                g.Redraw = false;
                g.Rows.Insert(this.g.Rows.Count);
                g.Row = g.Rows.Count - 1;
                sfBarcode_aaItemSelected(dr);
                // Set after the item binding so the SL box overrides any quantity the binding
                // wrote.
                g.SetValue(g.Row, "SoLuong", txtSoLuong.NumValue);
                this.txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            // Focus goes back to the barcode box so the next scan can follow at once.
            cboBarcode.Select();
            this.ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        private void txtSoLuong1_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter in SL hands focus back to the barcode box.
            if (e.KeyCode == Keys.Return)
            {
                this.cboBarcode.Focus();
            }
        }

        /// <summary>
        /// Fills the grid's current row from the picked item. Stock is shown only when the item's
        /// Code is non-empty, using the row's MaKho.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            var MaHang = CoreCols.GetString("Code", dr);
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "DonGia");
            // Lets the item's own settings and the header warehouse decide the row's MaKho.
            LookupKho.SetMaKho(g, MaHang, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
            var MaHang1 = CoreCols.GetString("Code", dr);
            if (!string.IsNullOrEmpty(MaHang1))
            {
                lblTonKho.ShowTonKho(MaHang1, CoreCols.GetString(Cols.MaKho, g));
            }
        }

        /// <summary>
        /// Clears the customer, sets the creating employee and branch from CurrentUser, runs
        /// SysList.Populate, and only then invokes OnLoadDHB so caller values override these
        /// defaults.
        /// </summary>
        protected override void NewMode()
        {
            this.cboMaKH.Focus();
            this.cboMaKH.SelectedValue = "";
            this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            this.txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);

            this.OnLoadDHB?.Invoke(this);
        }

        protected override void ReadOnlyMode()
        {
            this.SetDataControl();
            // ID2 is never editable once the order exists.
            this.txtID2.AllowEdit = false;
        }

        /// <summary>
        /// In view mode, a stored TienHang that differs from the grid subtotal is treated as stale.
        /// Example: stored 1000 against a grid subtotal of 1200 triggers TinhTongTien and writes
        /// all five totals back to the INFO row.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (this.Mode == Status_Form.ViewMode)
            {
                double t = g.GetSubTotal("TienHang");
                // An exact floating-point comparison, so any difference at all triggers the
                // rewrite.
                if (this.txtTienHang.NumValue != t)
                {
                    TinhTongTien();
                    // The database is only updated for an order that has an ID1.
                    if (!string.IsNullOrEmpty(this.Entity.ID1))
                    {
                        string updateSql = @"
                            UPDATE S04T_DonDatHangBan_INFO
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(updateSql,
                            "@TienHang", SqlDbType.Float, this.txtTienHang.NumValue,
                            "@TongTien", SqlDbType.Float, this.txtTongTien.NumValue,
                            "@TienThue", SqlDbType.Float, this.txtTienThue.NumValue,
                            "@TienCK", SqlDbType.Float, this.txtTienCK.NumValue,
                            "@TienCKMaster", SqlDbType.Float, this.txtTienCKMaster.NumValue,
                            "@ID1", SqlDbType.NVarChar, this.Entity.ID1);
                    }
                    // The in-memory header row is updated too, so a later save or print uses the
                    // recomputed totals.
                    CoreCols.SetValue("TienHang", Entity.drInfo, this.txtTienHang.NumValue);
                    CoreCols.SetValue("TongTien", Entity.drInfo, this.txtTongTien.NumValue);
                    CoreCols.SetValue("TienThue", Entity.drInfo, this.txtTienThue.NumValue);
                    CoreCols.SetValue("TienCK", Entity.drInfo, this.txtTienCK.NumValue);
                    CoreCols.SetValue("TienCKMaster", Entity.drInfo, this.txtTienCKMaster.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }
        }

        /// <summary>
        /// Snapshots the grid for the lot-date checks, then starts editing and locks any line
        /// already taken into an invoice.
        /// </summary>
        protected override void EditMode()
        {
            this.SetDataControl();
            this.txtID2.AllowEdit = false;
            this.txtTenHD.Focus();
            dtItemOld = g.Table.Copy();
            g.StartEdittingGrid();
            // IDItemReft values are the IDs of lines already invoiced. Locking them by ID keeps
            // those lines from being edited.
            string[] list = PosBanHangs.GetHDBSOfDHB1(this.Entity.ID1, "IDItemReft").ToArray();
            if (list.Length > 0)
            {
                g.LockRow("ID", list);

                // Once any line is invoiced, the customer, warehouse, salesperson and dates are
                // frozen too.
                this.cboMaKH.AllowEdit = false;
                this.cboMaKho.AllowEdit = false;
                this.cboMaNVKD.AllowEdit = false;
                this.dtpNgayGiao.AllowEdit = false;
                this.dtpNgayLap.AllowEdit = false;
                this.dtpNgayHT.AllowEdit = false;
            }
        }

        protected override bool PreEdit()
        {
            // Super users skip the lock, status and invoice checks and go straight to the base
            // rule.
            if (CurrentUser.IsSuper)
            {
                return base.PreEdit();
            }
            else if (entity.CheckKhoaSo() || CoreCols.GetString(Cols.TrangThaiCT, entity.drInfo).Equals("Close"))
            {
                Msg.Warning("Đơn hàng đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !");
                return false;
            }
            else
            {
                // A non-empty invoice number means the order has already been invoiced.
                string sDHBOBan = PosBanHangs.GetHDBSOfDHB(this.Entity.ID1, "ID2");
                if (!string.IsNullOrEmpty(sDHBOBan))
                {
                    // With DHBChoSuaKhiPhatSinhCT on, a Yes answer allows editing without calling
                    // base.PreEdit; with it off, editing is refused.
                    if (PosThietLap.DHBChoSuaKhiPhatSinhCT)
                    {
                        if (Msg.Question("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + sDHBOBan + ", bạn có muốn sửa một số thông tin ", "") == DialogResult.Yes)
                        {
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        Msg.Warning("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + sDHBOBan + ", không được phép chỉnh sửa ");
                        return false;
                    }
                }
                else return base.PreEdit();
            }
        }

        protected override bool BeforeSave()
        {
            // The KhoaSo check blocks only new orders; edits have already passed it in PreEdit.
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            // Checks run in order and stop at the first failure: field rules, then the lot-date
            // warning, then the credit limit, then the base checks.
            string sCheck = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(sCheck))
            {
                Msg.Warning(sCheck);
                return false;
            }

            // With the setting on, stock problems open a dialog, and the save continues only if
            // the user answers Yes.
            if (PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung)
            {
                var dtError = LotDate.LotDateHelper.ValidateTaoDonHang(this.g, this.Entity.ID1, VCTypes.DonHangBan, dtItemOld);
                if (dtError != null)
                {
                    var frm = new LotDate.CanhBaoLotDateDialog(dtError);
                    if (!(frm.ShowDialog() == DialogResult.Yes))
                    {
                        return false;
                    }
                }
            }

            // The amount checked is net TongTien plus NoCu, so 900 with a NoCu of 500 tests 1400.
            // A true result blocks the save.
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, this.txtTongTien.NumValue + this.txtNoCu.NumValue))
            {
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Collects every message into one string; an empty result means the data passed.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string str = "";
            if (PosThietLap.DHBMaxTienCoc)
            {
                // Example: TienHang 1000 plus TienThue 100 allows a deposit up to 1100, and 1200
                // is rejected.
                if (this.txtTienCoc.NumValue > (this.txtTienHang.NumValue + this.txtTienThue.NumValue))
                {
                    str += "Tiền cọc vượt tiền hàng, vui lòng nhập lại.\r\n";
                }
            }
            var numTongTien = this.txtTongTien.NumValue;
            var numtienCoc = this.txtTienCoc.NumValue;
            // Runs only when both the net total and the deposit are positive, and applies the same
            // goods-plus-tax limit with its own message.
            if (numtienCoc > 0 && numTongTien > 0)
            {
                var numTienHang = this.txtTienHang.NumValue + this.txtTienThue.NumValue;
                var check = numTienHang < numtienCoc;
                if (check)
                {
                    str += "Tiền hàng không được nhỏ hơn tiền đặt cọc, vui lòng nhập lại.\r\n";
                }
            }
            // Appends the shared voucher checks on ID2, customer, warehouse, lines, date and price
            // list.
            return str + PosBanHangs.CheckBeforeSave(this.txtID2, this.cboMaKH, this.cboMaKho, this.Entity.dtItem, this.dtpNgayHT, this.cboMaBG, VCTypes.DonHangBan);
        }

        protected override void Save(DbExecutor db)
        {
            // Normalizes the rows before writing. The header is updated by ID1 and the lines by
            // ID, through the same executor.
            this.GetDataForSave();
            db.ExecUpdate("S04T_DonDatHangBan_INFO", "ID1", this.dtInfo);
            db.ExecUpdate("S04T_DonDatHangBan_ITEM", "ID", this.dtItem);
        }

        private void GetDataForSave()
        {
            // Refreshes NoCu as part of preparing the save.
            this.LoadNoCu();

            // A non-zero Huy on the header is reset to 0 before saving.
            if (CoreCols.GetInt("Huy", entity.drInfo) != 0)
            {
                entity.drInfo["Huy"] = 0;
            }
            // An empty currency falls back to the system's base currency.
            if (cboMaTien.IsEmpty)
            {
                entity.drInfo["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            // TyGia is the rate shown by cboMaTien when QLDaTienTe is on, and "1" otherwise.
            entity.drInfo["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            foreach (DataRow dr in this.dtItem.Rows)
            {
                // Only rows DataUtil.CanAccess accepts are touched.
                if (DataUtil.CanAccess(dr))
                {
                    // Lines carrying another ID1, such as split or copied lines, are moved to this
                    // order with Huy 0.
                    if (!this.Entity.ID1.Equals(CoreCols.GetString("ID1", dr)))
                    {
                        dr["ID1"] = this.Entity.ID1;
                        dr["Huy"] = 0;
                    }
                    // TenHang2 always mirrors TenHang on save.
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                }
            }
        }

        protected override void AfterSave()
        {
            base.AfterSave();
        }

        /// <summary>
        /// Does nothing when CongNoHDS is off, so txtNoCu keeps its value. A saved order asks for
        /// the balance at its NgayLap with time, and a new order at the day after now, date only.
        /// </summary>
        private void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS)
                return;
            var date = "";
            if (!this.Entity.IsNewMode)
            {
                // If NgayLap cannot be read, the exception is swallowed and date stays empty when
                // passed to GetValueNoDK_PhaiThu.
                try
                {
                    var dt = CoreCols.GetDateTime("NgayLap", this.dtInfo.Rows[0]);
                    date = dt.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch
                {
                }
            }
            else
            {
                var dt = DateTime.Now;
                dt = dt.AddDays(1);
                date = dt.ToString("yyyy-MM-dd");
            }
            var sumn = PosCongNo.GetValueNoDK_PhaiThu(date, cboMaKH.SelectedValue, 1, "");
            this.txtNoCu.NumValue = sumn;
        }
        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, this.ctmMenuBottom);
        }
        /// <summary>
        /// If a receipt is already linked to this order, it is opened read-only and no new one is
        /// made. Otherwise a new "TM" receipt is opened.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            string MaKH;
            string TenKH;
            var pair = PosThuChis.GetPhieuThuOfDonHang(this.Entity.ID1);

            if (!string.IsNullOrEmpty(pair.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                var frm = new S05F_PhieuThuTien_TTH(pair.ID1, "TM");
                frm.PTMode = PTMode.ReadOnly;
                TalriRo.MainUI.OpenForm(frm);
                return;
            }
            MaKH = cboMaKH.SelectedValue;
            TenKH = cboMaKH.SelectedName;
            var frmNhapCocKH = new S05F_PhieuThuTien_TTH("", "TM");
            // The callback fills the new receipt from this order's header row and the customer
            // name when the receipt form loads.
            frmNhapCocKH.OnLoadPhieuThu = (f) => f.FromDonHangThuTM(TenKH, this.Entity.dtInfo.Rows[0], "");
            TalriRo.MainUI.OpenForm(frmNhapCocKH);
        }
        /// <summary>
        /// Same flow as the cash version, but a new receipt is opened with "NH".
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            string TenKH;
            var pair = PosThuChis.GetPhieuThuOfDonHang(this.Entity.ID1);
            if (!string.IsNullOrEmpty(pair.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                var frm = new S05F_PhieuThuTien_TTH(pair.ID1, "TM");
                frm.PTMode = PTMode.ReadOnly;
                TalriRo.MainUI.OpenForm(frm);
                return;
            }
            TenKH = cboMaKH.SelectedName;
            var frmNhapCocKH = new S05F_PhieuThuTien_TTH("", "NH");
            frmNhapCocKH.OnLoadPhieuThu = (f) => f.FromDonHangThuTM(TenKH, this.Entity.dtInfo.Rows[0], "");
            TalriRo.MainUI.OpenForm(frmNhapCocKH);
        }

        /// <summary>
        /// Cancelling keeps focus in the deposit box, so Validated and TinhTongTien do not run with
        /// a deposit above goods plus tax.
        /// </summary>
        private void txtTienCoc_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (PosThietLap.DHBMaxTienCoc)
            {
                if (this.txtTienCoc.NumValue > (this.txtTienHang.NumValue + this.txtTienThue.NumValue))
                {
                    Msg.Warning("Tiền cọc vượt tiền hàng, vui lòng nhập lại.");
                    e.Cancel = true;
                    return;
                }
            }
        }

        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            // Picked rows are added to the grid with the header warehouse, VAT rate text and CK,
            // then the totals are rebuilt.
            FormSearchMaHang.ShowChonMaHangBan(this, rows =>
            {
                PosUIHelper.ChonMaHang_Multi(this.g, this.Entity.dtItem, rows, this.Entity.ID1, cboMaKho, this.cboThueSuat.aaValueName, txtCK.NumValue);
                this.TinhTongTien();
            });
        }

        private void txtTienCKMaster_Validated(object sender, EventArgs e)
        {
            // false makes CalculateTienCK work from the amount in TienCKMaster; txtCK_Validated
            // passes true to work from the percentage.
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        private void txtCK_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(true, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            // View mode ignores warehouse changes.
            if (this.Entity.IsViewMode) { return; }
            //note: Nếu mã kho rỗng và đang ở F4 
            if ((this.cboMaKho.IsEmpty && this.BtnF4Enabled) || Entity.dtInfo == null || Entity.dtInfo.Rows.Count == 0)
            {
                return;
            }
            // Choosing the warehouse already saved in the header does nothing.
            if (CoreCols.Is(CoreCols.GetString("MaKho", Entity.dtInfo.Rows[0]), this.cboMaKho.SelectedValue))
            {
                return;
            }
            // A new order with no TenHD gets "DHB-", then the customer code and NgayLap as
            // dd/MM/yy.
            if (entity.IsNewMode && StringUtils.IsNullOrEmpty(this.txtTenHD.Text))
            {
                this.txtTenHD.Text = $"DHB-{cboMaKH.SelectedValue}{this.dtpNgayLap.Value.ToString("dd/MM/yy")}";
            }
            // The shared routine applies the new warehouse to the grid lines; IsNewForm is passed
            // through.
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }

        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            // Needs a saved order and at least one grid row. The dialog is non-modal and owned by
            // this form.
            if (string.IsNullOrEmpty(Entity.ID1) || g.Table == null || !(g.Table.Rows.Count > 0))
            {
                return;
            }
            var dtError = LotDate.LotDateHelper.ValidateTaoDonHang(this.g, this.Entity.ID1, VCTypes.DonHangBan, dtItemOld);
            if (dtError != null)
            {
                var frm = new LotDate.CanhBaoLotDateDialog(dtError);
                frm.Owner = this;
                frm.Show();
            }
        }

        private void btnTaoDHM_Click(object sender, EventArgs e)
        {
            // Finds a purchase-order line whose ID1Ref is this order. If one exists, the user must
            // confirm before another purchase order is created.
            var dhmId = DataUtil.getDataColFrmOneField("S03T_DonDatHangMua_ITEM", "ID1Ref", this.Entity.ID1, "ID1");
            if (!string.IsNullOrEmpty(dhmId))
            {
                var rs = Msg.Question("Đơn hàng bán đã tạo ra 1 đơn hàng mua rồi , bạn có muốn tiếp tục tạo từ đơn này không ? ");
                if (rs == DialogResult.No)
                {
                    return;
                }
            }
            S03F_DonDatHangMua form = new S03F_DonDatHangMua();
            // The purchase form's callback receives this order's ID1, ID2 and ID1 again, and runs
            // when that form loads.
            form.OnLoadDHB = (f) => f.FromDHBan(this.Entity.ID1, this.txtID2.Text, this.Entity.ID1);
            TalriRo.MainUI.ShowChungTu(form);
        }

        private void g_AfterSelChange(object sender, RangeEventArgs e)
        {
        }

        /// <summary>
        /// Shows stock for the clicked row's MaBienThe in its MaKho; grids without that column are
        /// ignored.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            if (!this.g.Cols.Contains(Cols.MaBienThe))
            {
                return;
            }
            var MaHang = CoreCols.GetString(Cols.MaBienThe, g);
            if (!string.IsNullOrEmpty(MaHang))
            {
                this.lblTonKho.ShowTonKho(MaHang, CoreCols.GetString(Cols.MaKho, g));
            }
        }

        private void btnCTKM_Click(object sender, EventArgs e)
        {
            // Fetches the programs valid now for the selected customer, and warns and stops when
            // there are none.
            var dt = PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, this.cboMaKH.SelectedValue);
            if (!(dt.Rows.Count > 0))
            {
                Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.");
                return;
            }
            FormSearch form = new FormSearch();
            form.aaItemSelected += new FormSearch.aaItemSelectedEventHandler(this.sfCTKM_aaItemSelected);
            // Captions, widths and returned columns are pipe-separated lists that match by
            // position. With exactly one program, the filter is preset to its ID1.
            form.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM", "70|0|100|150|100|100|0|250", "ID1|ID2|TenKM|TenLoaiKM").WithTable(dt).WithFilter(dt.Rows.Count == 1 ? CoreCols.GetString(Cols.ID1, dt.Rows[0]) : "");
            TalriRo.MainUI.ShowDialog(form);
        }

        /// <summary>
        /// Same body as txtTienCKMaster_Validated; sfCTKM_aaItemSelected calls it directly after
        /// setting TienCKMaster.
        /// </summary>
        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, Entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Applies a promotion by its LoaiKMai: KMHoaDon sets an order discount, KMMaHang changes
        /// line prices, and KMTangHang adds lines from the header warehouse. Any other type changes
        /// nothing but is still recorded in IDRefs.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            try
            {
                g.Redraw = false;
                var LoaiKMai = Fields.ToText(dr["LoaiKMai"], "");
                if (StringUtils.IsEqual("KMHoaDon", LoaiKMai))
                {
                    // The discount is computed against the current TienHang. Anything other than
                    // exactly one row returns early, so no IDRefs entry is made, though the
                    // finally block still recalculates.
                    var dtChietKhau = Db.FetchTable("S07S_TinhChietKhauHoaDon", "@MaKM", SqlDbType.NVarChar, dr["ID1"], "@SoTien", SqlDbType.Float, this.txtTienHang.NumValue);
                    if (dtChietKhau.Rows.Count != 1)
                    {
                        return;
                    }
                    // STCK false puts the result in % CK; true puts it in TienCKMaster. The
                    // matching Validated handler then spreads it over the grid.
                    bool STCK = Fields.ToBool(dtChietKhau.Rows[0]["STCK"], false);
                    if (!STCK)
                    {
                        this.txtCK.Text = Convert.ToString(dtChietKhau.Rows[0]["CK"]);
                        this.txtCK.Text = this.txtCK.ToCurrency();
                        this.txtCK_Validated(null, null);
                    }
                    else
                    {
                        this.txtTienCKMaster.Text = Convert.ToString(dtChietKhau.Rows[0]["TienCK"]);
                        this.txtTienCKMaster.Text = this.txtTienCKMaster.ToCurrency();
                        this.TxtTienCKMaster_Validated(null, null);
                    }
                }
                else if (StringUtils.IsEqual("KMMaHang", LoaiKMai))
                {
                    PosKhuyenMais.KhuyenMaiMaHang(g, dr, Entity.dtItem, "DonGia");
                }
                else if (StringUtils.IsEqual("KMTangHang", LoaiKMai))
                {
                    PosKhuyenMais.KhuyenMaiTangHang(g, dr, Entity.dtItem, cboMaKho.SelectedValue);
                }
                // Records the applied program as a reference on the entity under FromLoai "CTKM".
                this.Entity.IDRefs.Add(new IDRefItem { FromID1 = dr["ID1"].ToString(), FromID2 = dr["ID2"].ToString(), FromLoai = "CTKM" });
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

        private void S04F_DonDatHangBan_Resize(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer components, then the base form, then calls OnDispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            this.OnDispose();
        }
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S04F_DonDatHangBan));
            this.txtTienHang = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTienCoc = new PrineVo.SydaraNumber();
            this.cboBarcode = new PrineVo.BarcodeTextBox();
            this.txtSoLuong = new PrineVo.SydaraNumber();
            this.grpBarcode = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.ctmMenuBottom = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new System.Windows.Forms.ToolStripMenuItem();
            this.tlsTaoPTNganHang = new System.Windows.Forms.ToolStripMenuItem();
            this.txtNoCu = new PrineVo.SydaraNumber();
            this.txtTienCK = new PrineVo.SydaraNumber();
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
            this.pnlBottom.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtNoCu);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTienCoc);
            this.pnlBottom.Dock = DockStyle.None;
            this.pnlBottom.Location = new Point(10, 633);
            this.pnlBottom.Size = new Size(1384, 35);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCoc, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtNoCu, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new Point(11, 240);
            this.tabFormInfo.Size = new Size(1381, 390);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new Size(1373, 348);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new Point(4, 38);
            this.tabPageMore.Size = new Size(1373, 348);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.lbllinebottom.Dock = DockStyle.None;
            this.lbllinebottom.Size = new Size(2547, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new Point(3, 40);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new Size(1371, 312);
            this.g.TabIndex = 17;
            this.g.AfterSelChange += new RangeEventHandler(this.g_AfterSelChange);
            this.g.AfterEdit += new RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new Point(199, 4);
            this.pnTop.Size = new Size(1202, 43);
            // 
            // pnMore
            // 
            this.pnMore.Location = new Point(231, 238);
            this.pnMore.Size = new Size(803, 31);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new Size(981, 344);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new Point(990, 5);
            this.flpBottomRight.Size = new Size(378, 342);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Location = new Point(9, 69);
            this.flpTopLeft.Size = new Size(1040, 172);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new Point(1055, 69);
            this.flpTopRight.Size = new Size(335, 172);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1504, 1);
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienHang.aaLabelWidth = 102;
            this.txtTienHang.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTienHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTienHang.Font = new Font("Segoe UI", 11.75F);
            this.txtTienHang.Label = "Tiền hàng";
            this.txtTienHang.Location = new Point(642, 4);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new Size(206, 26);
            this.txtTienHang.TabIndex = 7;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 98;
            this.txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new Font("Segoe UI", 11.75F);
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new Point(1145, 4);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new Size(227, 26);
            this.txtTongTien.TabIndex = 10;
            // 
            // txtTienCoc
            // 
            this.txtTienCoc.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCoc.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienCoc.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTienCoc.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienCoc.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCoc.Font = new Font("Segoe UI", 11.75F);
            this.txtTienCoc.Label = "Tiền cọc";
            this.txtTienCoc.Location = new Point(310, 4);
            this.txtTienCoc.Name = "txtTienCoc";
            this.txtTienCoc.Size = new Size(264, 26);
            this.txtTienCoc.TabIndex = 9;
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaAcceptNextControl = false;
            this.cboBarcode.aaCodeWidth = 250;
            this.cboBarcode.aaLabel = "Quét Barcode / QR Code";
            this.cboBarcode.aaLabelWidth = 224;
            this.cboBarcode.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBarcode.BackColor = System.Drawing.Color.White;
            this.cboBarcode.Font = new Font("Segoe UI", 11.75F);
            this.cboBarcode.Label = "Quét Barcode / QR Code";
            this.cboBarcode.Location = new Point(3, 10);
            this.cboBarcode.Margin = new Padding(5, 5, 7, 5);
            this.cboBarcode.Name = "cboBarcode";
            this.cboBarcode.ShowName = false;
            this.cboBarcode.Size = new Size(444, 27);
            this.cboBarcode.TabIndex = 10002;
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.aaForeColor = System.Drawing.Color.Black;
            this.txtSoLuong.aaLabelWidth = 37;
            this.txtSoLuong.aaTextAlign = HorizontalAlignment.Right;
            this.txtSoLuong.AllowEdit = false;
            this.txtSoLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            this.txtSoLuong.Font = new Font("Segoe UI", 11.75F);
            this.txtSoLuong.ForeColor = Color.FromArgb(243, 119, 53);
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new Point(448, 11);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new Size(64, 26);
            this.txtSoLuong.TabIndex = 33;
            this.txtSoLuong.Tag = "";
            this.txtSoLuong.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtSoLuong1_aaKeyDown);
            // 
            // grpBarcode
            // 
            this.grpBarcode.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.grpBarcode.Controls.Add(this.lblTonKho);
            this.grpBarcode.Controls.Add(this.cboBarcode);
            this.grpBarcode.Controls.Add(this.txtSoLuong);
            this.grpBarcode.Location = new Point(0, -5);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Size = new Size(1370, 46);
            this.grpBarcode.TabIndex = 10003;
            this.grpBarcode.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = Color.FromArgb(255, 128, 0);
            this.lblTonKho.Location = new Point(517, 15);
            this.lblTonKho.Margin = new Padding(10, 0, 3, 0);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new Size(177, 19);
            this.lblTonKho.TabIndex = 261;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            this.lblTonKho.Visible = false;
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.ImageScalingSize = new Size(20, 20);
            this.ctmMenuBottom.Items.AddRange(new ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new Size(260, 80);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.BackColor = System.Drawing.Color.Transparent;
            this.tlsTaoPTTienMat.Image = ((System.Drawing.Image)(resources.GetObject("tlsTaoPTTienMat.Image")));
            this.tlsTaoPTTienMat.ImageScaling = ToolStripItemImageScaling.None;
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new Size(259, 38);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new Size(259, 38);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // txtNoCu
            // 
            this.txtNoCu.aaForeColor = System.Drawing.Color.Gray;
            this.txtNoCu.aaLabelWidth = 68;
            this.txtNoCu.aaTextAlign = HorizontalAlignment.Right;
            this.txtNoCu.AllowEdit = false;
            this.txtNoCu.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.txtNoCu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtNoCu.BackColor = System.Drawing.Color.Transparent;
            this.txtNoCu.Font = new Font("Segoe UI", 11.75F);
            this.txtNoCu.ForeColor = Color.FromArgb(255, 128, 0);
            this.txtNoCu.Label = "Nợ cũ";
            this.txtNoCu.Location = new Point(22, 4);
            this.txtNoCu.Name = "txtNoCu";
            this.txtNoCu.Size = new Size(197, 26);
            this.txtNoCu.TabIndex = 245;
            this.txtNoCu.Tag = "S";
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = System.Drawing.Color.Black;
            this.txtTienCK.aaLabelWidth = 82;
            this.txtTienCK.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTienCK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = System.Drawing.Color.Transparent;
            this.txtTienCK.Font = new Font("Segoe UI", 11.75F);
            this.txtTienCK.Label = "Tiền CK";
            this.txtTienCK.Location = new Point(887, 4);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new Size(219, 26);
            this.txtTienCK.TabIndex = 246;
            this.txtTienCK.Tag = "";
            // 
            // S04F_DonDatHangBan
            // 
            this.AutoScaleDimensions = new SizeF(11F, 25F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1404, 678);
            this.Name = "S04F_DonDatHangBan";
            this.Text = "ĐƠN ĐẶT HÀNG BÁN";
            this.Load += new EventHandler(this.S04F_DonDatHangBan_Load);
            this.Resize += new EventHandler(this.S04F_DonDatHangBan_Resize);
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

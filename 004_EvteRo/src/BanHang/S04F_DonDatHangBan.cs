/*
 * Drives the sales-order entry form: header fields, a line grid `g`, footer totals and a barcode
 * bar that appends lines. The constructor builds the barcode bar, hooks the grid events and
 * creates the entity that holds the header row (`dtInfo`/`drInfo`) and the lines (`dtItem`).
 * `Setupform` wires the header handlers, and the mode hooks (`NewMode`, `EditMode`,
 * `ReadOnlyMode`, `OnItemLoaded`) adjust controls and load data. Grid edits, scans, promotions,
 * discount, tax and deposit changes all end in `TinhTongTien`, which rebuilds the footer from grid
 * subtotals. Saving runs `PreEdit`/`BeforeSave` checks (book lock, status, invoices already made,
 * deposit, available quantity, debt limit) before `Save` writes both tables.
 */
using TalriRo;
using PrineVo.FormExtensions;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang.BanLeV2;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_ThuChi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    /// <summary>
    /// Each header, footer and barcode-bar property below carries an attribute that gives its data
    /// column, label, width and panel; `GetPanels` names the four header panels the form shows.
    /// </summary>
    [MenuForm("lblS201_DonDatHangBan")]
    public class S04F_DonDatHangBan : SydaraChungTu
    {
        /// <summary>
        /// Copy of the grid's lines taken when `EditMode` runs. `BeforeSave` and the lot/date
        /// button pass it to `LotDateHelper.ValidateTaoDonHang` as the lines from before editing.
        /// It stays null for an order that never entered edit mode.
        /// </summary>
        private DataTable dtItemOld;

        /// <summary>
        /// Called at the end of `NewMode` with this form. A caller sets it before the form opens so
        /// it can prefill the new order, for example by calling `TachDonHangBan`.
        /// </summary>
        public Action<S04F_DonDatHangBan> OnLoadDHB;

        /// <summary>
        /// Menu holding the two deposit-receipt items, cash and bank. `GetToolbarButtons` attaches
        /// it to the "Thu tiền cọc" button.
        /// </summary>
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private Panel grpBarcode;
        private CustomFlowLayoutPanel flpBarcodeLeft;
        private CustomFlowLayoutPanel flpBarcodeRight;

        /// <summary>
        /// Changing the customer runs `cboMaKH_aaItemChanged`, which refills address, phone,
        /// currency, price list, delivery-address suggestions and old debt.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("TenHD", Label = "Tên Đ/H", Width = FieldWidth.W1)]
        public TextEditor txtTenHD { get; set; }

        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho Hàng", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaKho { get; set; }
        
        [FieldTLeft("DcGiaoHang", Label = "ĐC giao hàng", Width = FieldWidth.W1)]
        public TextEditor txtDcGiaoHang { get; set; }

        [FieldTLeft("MaDa", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaDa { get; set; }

        [FieldTLeft("NgayGiao", Label = "Ngày giao", Width = FieldWidth.W1)]
        public DateTimeEditor dtpNgayGiao { get; set; }

        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.W1)]
        public SydaraComboBox cboMaNVKD { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.W2)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.W2)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.W2)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// Only one of the header discount fields, this percentage or the amount below, is
        /// editable; `SetEnableControl` picks which one from `PosThietLap.ApTheoTyLeCKMaster`.
        /// </summary>
        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.W1)]
        public SydaraNumber txtCK { get; set; }

        [FieldTRight("TienCKMaster", Label = "Tiền CK", Width = FieldWidth.W1)]
        public SydaraNumber txtTienCKMaster { get; set; }

        [FieldTRight("ThueSuat", typeof(LookupThueSuat), Width = FieldWidth.W1)]
        public SydaraComboBox cboThueSuat { get; set; }

        /// <summary>
        /// Read-only; `TinhTongTien` fills it from the grid's `TienVAT` subtotal.
        /// </summary>
        [FieldTRight("TienThue", Label = "Tiền thuế", Width = FieldWidth.W1, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }

        [FieldTRight("TrangThaiCT", Label = "T.Trạng", Width = FieldWidth.W2)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.W2)]
        public TextEditor txtDienThoai { get; set; }

        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.W2)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.W2)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.W2)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.W2)]
        public TextEditor txtField3 { get; set; }

        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.W2)]
        public TextEditor txtField4 { get; set; }

        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.W2)]
        public TextEditor txtField5 { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.W2)]
        public DateEditor dtpNgayHT { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.W2)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.W2)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRight("ApprovalRule", Label = "Xét duyệt", Width = FieldWidth.W2)]
        public SydaraComboBox cboApprovalRule { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.W2)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.W2)]
        public AdaCheckBox chkKhoaSo { get; set; }
        //----------------------

        // Footer
        [FieldFooter("TongTien", Label = "Tổng tiền", Order = 10)]
        public SydaraNumber txtTongTien { get; set; }

        /// <summary>
        /// Shows the sum of the line discounts (`TienCK`) plus the master discount spread onto the
        /// lines (`TienCK2`).
        /// </summary>
        [FieldFooter("TienCK", Label = "Tiền CK", Order = 20, LabelColor = "#000000")]
        public SydaraNumber txtTienCK { get; set; }

        [FieldFooter("TienHang", Label = "Tiền hàng", Order = 30)]
        public SydaraNumber txtTienHang { get; set; }

        /// <summary>
        /// Deposit. `TinhTongTien` subtracts it from the displayed total. `txtTienCoc_Validating`
        /// and `CheckDataBeforeSave` compare it with goods plus tax.
        /// </summary>
        [FieldFooter("TienCoc", Label = "Tiền cọc", Order = 40, LabelColor = "#000000")]
        public SydaraNumber txtTienCoc { get; set; }
        //--------------------

        [FieldFooter("NoCu", Label = "Nợ cũ", Align = FooterAlign.Right, Order = 10, ValueColor = "#FF8000")]
        public SydaraNumber txtNoCu { get; set; }

        /// <summary>
        /// Barcode input. `SetupScanBox` wires it; a scanned code or a picked suggestion ends in
        /// `cbBarcode_aaItemSelected`, which appends a line.
        /// </summary>
        [FieldBarcodeBar(Order = 10, Width = 506, Height = 34, ControlTag = "N")]
        PosScanBox scanBox { get; set; }

        /// <summary>
        /// Hidden by default; `Setupform` shows it when `PosThietLap.ViewTonKhoHDS` is set, and the
        /// Load handler binds it to the grid.
        /// </summary>
        [FieldBarcodeBar("Mã hàng : - Tồn kho :", Order = 20, ForeColor = "#FF8000", Hidden = true)]
        public StatusLabel lblTonKho { get; set; }

        /// <summary>
        /// Opens a blank order: empty ID1 and not a copy.
        /// </summary>
        public S04F_DonDatHangBan() : this("", false)
        {
        }

        private IContainer components = null;

        /// <summary>
        /// `ID1` selects the order to load and `copy` is handed to the entity.
        /// `InitializeComponent` must run first because it creates `grpBarcode` and the two flow
        /// panels that `BarcodeBarBuilder.Build` fills with the barcode-bar controls.
        /// </summary>
        public S04F_DonDatHangBan(string ID1, bool copy)
        {
            InitializeComponent();
            BarcodeBarBuilder.Build(this, grpBarcode, flpBarcodeLeft, flpBarcodeRight);
            g.AfterRowColChange += new EventHandler(g_AfterSelChange);
            g.AfterEdit += g_AfterEdit;
            g.ValidateEdit += new EventHandler<FlatValidateEditEventArgs>(g_ValidateEdit);
            g.AfterAddRow += g_AfterAddRow;
            entity = new DonHangBanEntity(ID1, copy);
        }

        private void S04F_DonDatHangBan_Load(object sender, EventArgs e)
        {
            lblTonKho.Bind(g);
            g.Margin = new Padding(0);
        }

        /// <summary>
        /// Starts from the base toolbar. "Kiểm tra xuất hàng", "Tạo đơn hàng mua" and "Chọn nhiều
        /// mã hàng" appear only when their `PosThietLap` settings are on. The deposit button gets
        /// `ctmMenuBottom` as its context menu through the setup callback.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> buttons = base.GetToolbarButtons();

            buttons.Add(ButtonEvent.WithClick("btnCTKM", "CT Khuyến mãi", btnCTKM_Click));

            if (PosThietLap.IsCanhBao)
            {
                buttons.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            }

            if (PosThietLap.TaoDHMTuDHB)
            {
                buttons.Add(ButtonEvent.WithClick("btnTaoDHM", "Tạo đơn hàng mua", btnTaoDHM_Click));
            }

            if (PosThietLap.AR_ChonNhieuMaHangChungTu)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }

            buttons.Add(ButtonEvent.WithClick("btnMenuBottom", "Thu tiền cọc", btnMenuBottom_Click, (btnMenuBottom) => btnMenuBottom.ContextMenuStrip = ctmMenuBottom)); 

            buttons.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử mua hàng", btnTransaction_Click));

            return buttons;
        }

        private void btnTransaction_Click(object sender, EventArgs e)
        {
            PosBanHangs.Top10GiaoDichBan(this, cboMaKH.SelectedValue);
        }

        /// <summary>
        /// Builds a new order from the lines of an existing order that `S04S_TachDonHangBan_Item`
        /// returns. Header fields come from the first INFO row of `id1List`, the new header gets
        /// `id1ref`/`id2ref`, and each returned line is appended to the grid table.
        /// </summary>
        public void TachDonHangBan(string id1List, string id2List)
        {
            // This runs from NewMode, before the base binds and lays out the line grid: done here,
            // the grid takes the remaining lines and computes their amounts by its formulas.
            OnItemLoaded();
            DataTable dt = g.Table;

            try
            {
                // Only the first INFO row is used. With no row the header keeps its current
                // values, but the lines are still copied. The lines below assume the entity's own
                // header row already exists.
                DataTable dtinfo = Db.QueryReturnTable("Select * from S04T_DonDatHangBan_INFO where ID1 = @ID1",
               "@ID1", SqlDbType.NVarChar, id1List);
                if (dtinfo.Rows.Count > 0)
                {
                    DataRow dr = dtinfo.Rows[0];
                    txtTenHD.Text = Fields.ToText(dr["TenHD"]);
                    txtDcGiaoHang.Text = Fields.ToText(dr["DcGiaoHang"]);
                    cboMaNVKD.SelectedValue = Fields.ToText(dr["MaNVKD"]);
                    dtpNgayGiao.Value = Fields.ToDateTime(dr["NgayGiao"]);
                    cboMaBG.SelectedValue = Fields.ToText(dr["MaBG"]);
                    cboMaKH.SelectedValue = Fields.ToText(dr["MaKH"]);
                    txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                    txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                    cboThueSuat.SelectedValue = Fields.ToText(dr["ThueSuat"]);
                    txtCK.NumValue = Fields.ToDouble(dr["CK"]);
                    // The note is replaced with a fixed text; the source order's note is not
                    // copied.
                    txtGhiChu.Text = "Tách đơn hàng với số lượng còn lại";
                    entity.dtInfo.Rows[0]["id1ref"] = id1List;
                    entity.dtInfo.Rows[0]["id2ref"] = id2List;
                }

                //đơn hàng chi tiết 

                g.Redraw = false;
                DataTable dths = Db.FetchTable("S04S_TachDonHangBan_Item", "@ID1", SqlDbType.NVarChar, id1List, "@lang", SqlDbType.NVarChar, lg, "@Type", SqlDbType.NVarChar, 0);
                List<string> cols = DataUtil.GetColumns(dths);
                cols.Remove("ID"); //S04S_TachDonHangBan_Item ko có trả về cột này
                cols.Remove(TalriRo.Cols.ID1); //ko copy vì DHB mới phát sinh
                cols.Remove(TalriRo.Cols.ID2); //ko copy vì DHB mới phát sinh
                var columns = cols;
                DataRow drNew;
                var f = g.Table;
                // Each row gets new identifiers from the new order, so only the columns left in
                // `cols` are copied.
                foreach (DataRow dr in dths.Rows)
                {
                    drNew = f.NewRow();
                    DataUtil.CopyRow(dr, drNew, columns);
                    f.Rows.Add(drNew);
                    // Copying values does not run the grid's edit handlers, so the computed
                    // columns of each new row are evaluated here one by one: the two discounts
                    // first, then VAT, goods amount and line total.
                    g.Eval(drNew, "TienCK2");
                    g.Eval(drNew, "TienCK");
                    g.Eval(drNew, "TienVAT");
                    g.Eval(drNew, "TienHang");
                    g.Eval(drNew, "ThanhTien");
                }
            }
            finally
            {
                // Runs even if a query fails, so grid format, footer totals and redrawing are
                // restored either way.
                FormatGrid();
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Delete (F5) is refused when the order's book is locked; otherwise `Delete` makes its own
        /// invoice check.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;

            Delete();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Ignored in view mode. `PosUIHelper.CalculateTienVAT` reapplies the chosen rate across
        /// the grid, taking `IsNewForm` into account, and the footer is then recomputed.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (this.Entity.IsViewMode) return;

            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        private void txtTienThue_Validated(object sender, EventArgs e)
        {
            TinhTongTien();

        }

        private void txtTienCoc_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Also runs when the project (`cboMaDa`) changes, because `Setupform` attaches the same
        /// handler to it. With no selected customer row only address and phone are cleared; the
        /// price list, currency and delivery address keep their values.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (this.Entity.IsViewMode) return;

            DataRow dr = cboMaKH.SelectedRow;
            if (dr == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                txtDiaChi.Text = Convert.ToString(dr["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dr["DienThoai"]);
                cboMaTien.SelectedValue =  Fields.ToText(dr[Cols.MaTien], "");

                // The customer's price list replaces the current one only when the customer has
                // one, so an empty value leaves the chosen list alone.
                string mbg = Fields.ToText(dr[TalriRo.Cols.MaBG]);
                if (!string.IsNullOrEmpty(mbg))
                {
                    cboMaBG.SelectedValue = mbg;
                }

                List<string> arrKH = DanhMucs.GetListDCGiaoHang(cboMaKH.SelectedValue);
                txtDcGiaoHang.AddSuggestSource(arrKH);

                // The delivery-address text is reset to the value held in the header row, not to
                // one of the customer's addresses; those only become suggestions.
                if (entity.dtInfo.Rows.Count > 0)
                {
                    txtDcGiaoHang.Text = Fields.ToText(entity.dtInfo.Rows[0]["DcGiaoHang"]);
                }
            }

            // Old debt is 0 for an empty customer; otherwise `LoadNoCu` fetches it, and it may
            // leave the value unchanged when the debt setting is off.
            if (cboMaKH.IsEmpty) txtNoCu.NumValue = 0.0;
            else LoadNoCu();
        }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>() { FieldCategory.Left, FieldCategory.Right, FieldCategory.BottomLeft, FieldCategory.BottomRight };
        }

        /// <summary>
        /// Sets defaults and wiring once per form: lookups, all three dates set to now, the barcode
        /// bar shown, and header handlers and grid combo editors registered.
        /// </summary>
        protected override void Setupform()
        {
            cboApprovalRule.LookupKey = typeof(LookupAppRuleVoucher);
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, VCTypes.DonHangBan);
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayGiao.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;
            lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;




            grpBarcode.Visible = true;
            scanBox.Visible = true;
            SetupScanBox();

            // Handlers are attached here, after the defaults above are set, so setting those
            // defaults does not run them.
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            cboMaKho.aaItemChanged += cboMaKho_aaItemChanged;
            cboThueSuat.aaItemChanged += cboThueSuat_aaItemChanged;
            txtTienThue.Validated += txtTienThue_Validated;
            txtTienCKMaster.Validated += txtTienCKMaster_Validated;
            txtCK.Validated += txtCK_Validated;
            txtTienCoc.Validated += txtTienCoc_Validated;
            txtTienCoc.Validating += txtTienCoc_Validating;
            cboMaDa.aaItemChanged += cboMaKH_aaItemChanged;

            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;

            // Picking a goods variant in the grid's `MaBienThe` combo runs
            // `sfBarcode_aaItemSelected`, which binds the item to the current row.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);

            LookupDVTMaHang.ComboGrid_DVT(g, TalriRo.Cols.TenDVT);
            LookupMoHinhGia.ComboGrid_MoHinhGia(g);
            // The price-history lookup gets `@MaKH` from `cboMaKH`, so it lists prices for the
            // customer chosen in the header.
            g.RegisterComboEditor("DonGia", "LookupLichSuGiaBan", (cbo) => cbo.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH));
            g.RegisterComboEditor("CK", "LookupLichSuCk");
            LookupCongThuc.ComboGrid_CongThuc(g);
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
        }

        /// <summary>
        /// Adds the grid's sum row, then applies the saved layout keyed "S04F_DonDatHangBan.g".
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid("S04F_DonDatHangBan.g", 0);
        }

        /// <summary>
        /// Loads delivery-address suggestions for the customer stored in the header row. It reads
        /// `dtInfo.Rows[0]`, so the header row must already exist.
        /// </summary>
        private void SetDataControl()
        {
            // Set gợi ý cho txtDcGiaoHang
            List<string> arrKH = DanhMucs.GetListDCGiaoHang(Fields.ToText(entity.dtInfo.Rows[0]["MaKH"]));
            txtDcGiaoHang.AddSuggestSource(arrKH);
        }

        /// <summary>
        /// Footer totals, tax, creator and lock flag are never editable here. The deposit is
        /// editable unless an order in edit mode with a positive deposit already has a receipt.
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
            // Exactly one discount input is editable: the percentage when `ApTheoTyLeCKMaster` is
            // set, the amount otherwise.
            if (txtTienCKMaster != null) txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            if (txtCK != null) txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            if (txtTienCoc.NumValue > 0 && Mode == Status_Form.EditMode)
            {
                // Example: in edit mode with a deposit of 500 000, if `GetPhieuThuOfDonHang`
                // returns a receipt ID1, the deposit field is locked.
                var res = EvteRo.Pos_ThuChi.PosThuChis.GetPhieuThuOfDonHang(entity.ID1);
                if (!string.IsNullOrEmpty(res.ID1))
                {
                    txtTienCoc.AllowEdit = false;
                }
            }

            QuickButtonEnabled("btnMenuBottom", (txtTienCoc.NumValue > 0 && !entity.IsEditMode));// trường hợp tiền cọc chưa thì tạo phiếu dc click , còn đã có tiền cọc rồi thì sẽ xóa phiếu thu nếu có
            // In duplicate mode the deposit button follows the deposit stored in the header row,
            // and this overrides the line above.
            if (Mode == Status_Form.Duplicate) QuickButtonEnabled("btnMenuBottom", (TalriRo.CoreCols.GetDouble(Cols.TienCoc, entity.drInfo) > 0));
            // Creating a purchase order is disabled while editing; the promotion button is enabled
            // only while editing.
            QuickButtonEnabled("btnTaoDHM", !entity.IsEditMode);
            QuickButtonEnabled("btnCTKM", entity.IsEditMode);
        }

        /// <summary>
        /// Refused when any sales invoice has been made from this order; the warning lists their
        /// `ID2` numbers. Otherwise `DeleteDonHangBan` removes the order and gets `DoClose` to
        /// close the form.
        /// </summary>
        private void Delete()
        {
            var ID2HDBList = PosBanHangs.GetHDBSOfDHB(entity.ID1, Cols.ID2);
            if (!string.IsNullOrEmpty(ID2HDBList))
            {
                Msg.Warning("Đã tạo hóa đơn cho đơn hàng này, không được phép xóa. Số hóa đơn: " + ID2HDBList);
                return;
            }
            PosBanHangs.DeleteDonHangBan(entity.ID1, txtID2.Text, DoClose);
            TinhTongTien();
        }


        /// <summary>
        /// Rebuilds the footer from grid subtotals. Example: `TienHang` 1 000 000, `ThanhTien` 1
        /// 100 000, `TienCK` 50 000, `TienCK2` 20 000, `TienVAT` 100 000 and a deposit of 300 000
        /// give a discount footer of 70 000, a master discount of 20 000 and a total of 800 000.
        /// </summary>
        protected override void TinhTongTien()
        {
            var TienHang = g.GetSubTotal(Cols.TienHang);
            var TongTien = g.GetSubTotal(Cols.ThanhTien);
            var TienDGN = g.GetSubTotal(Cols.TienCK);
            var TienCKMaster = g.GetSubTotal(Cols.TienCK2);
            var TienThue = g.GetSubTotal(Cols.TienVAT);

            txtTienHang.NumValue = TienHang;
            txtTongTien.NumValue = TongTien;
            txtTienThue.NumValue = TienThue;
            txtTienCK.NumValue = TienDGN + TienCKMaster;

            // The master discount field is overwritten only when the lines carry a positive
            // `TienCK2`, so an amount typed while the lines carry none stays shown.
            if (TienCKMaster > 0)
            {
                txtTienCKMaster.NumValue = TienCKMaster;
            }

            txtTienHang.NumValue = TienHang;
            txtTienThue.NumValue = TienThue;
            // The displayed total is net of the deposit. `BeforeSave`'s debt-limit check and
            // `CheckDataBeforeSave` read this net value.
            txtTongTien.NumValue = TongTien - txtTienCoc.NumValue;
        }

        /// <summary>
        /// Totals are refreshed first. Header and lines are copied into a DataSet as "dtInfo" and
        /// "dtItem", so the added name columns and filled extras do not touch the entity's tables.
        /// The report is chosen by the form's `Name`.
        /// </summary>
        private void PrintBC()
        {
            TinhTongTien();
            DataSet ds = new DataSet();
            DataTable dt = entity.dtInfo.Copy();
            dt.TableName = "dtInfo";
            DataTable dtItem = entity.dtItem.Copy();
            DanhMucs.FillLoaiGC(dtItem);
            DanhMucs.FillHangHoaExtra(dtItem);
            dtItem.TableName = "dtItem";
            DataUtil.AddColumn(dt, "TenKH");
            DataUtil.AddColumn(dt, "TenNVLap");
            DataUtil.AddColumn(dt, "TenNVKD");
            DataRow dr = dt.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dr["TenNVKD"] = cboMaNVKD.aaValueName;
            ds.Tables.Add(dt);
            ds.Tables.Add(dtItem);
            PrineVo.Reports.frmReport.ShowReport(this, ds, Name);
        }

        /// <summary>
        /// Defaults for a new line: numbers set to 0, flags set to false, the header warehouse as
        /// the line warehouse. The header tax rate (its display name read as a number) and the
        /// header discount percentage are then applied.
        /// </summary>
        void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            g[e.Row, Cols.SoLuong] = 0;
            g[e.Row, Cols.DonGia] = 0;
            g[e.Row, Cols.CK] = 0;
            g[e.Row, Cols.TienCK] = 0;
            g[e.Row, Cols.STCK] = 0;
            g[e.Row, Cols.TyLeVAT] = 0;
            g[e.Row, Cols.TienVAT] = 0;
            g[e.Row, Cols.STTien] = false;
            g[e.Row, Cols.STCK] = false;
            g[e.Row, Cols.KhuyenMai] = false;
            CoreCols.SetValue(Cols.MaKho, g, cboMaKho.SelectedValue);
            PosUIHelper.BindCKVAT_AfterNewRow(g, Fields.ToDouble(cboThueSuat.aaValueName), txtCK.NumValue);
        }

        /// <summary>
        /// Redrawing is off during the update. `finally` recomputes totals and turns redrawing back
        /// on even if a helper throws.
        /// </summary>
        void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var colName = g.Cols[e.Col].Name;

                // A change to quantity, size, unit or price model reprices the line for the
                // selected customer.
                if (CoreCols.Is(Cols.SoLuongCW, colName) || CoreCols.Is(Cols.SoLuong, colName)
                    || CoreCols.Is(Cols.DoDai, colName) || CoreCols.Is(Cols.DoRong, colName)
                    || CoreCols.Is(Cols.TenDVT, colName) || CoreCols.Is(TalriRo.Cols.SoLuongM2, colName)
                    || CoreCols.Is(Cols.MoHinhgia, colName))
                {
                    PosUIHelper.CapNhatGia(g, cboMaKH.SelectedValue, Cols.DonGia, Cols.SoLuong);
                }

                // After a `SoLuongCW` change, editing moves on to the price cell; the processing
                // amount is recomputed only when `IsQLM2` is on.
                if (CoreCols.Is(Cols.SoLuongCW, colName))
                {
                    PosUIHelper.StartEditAfterGia(g, Cols.DonGia);
                    if (PosThietLap.IsQLM2)
                    {
                        PosUIHelper.CapNhatThanhTienGC(g);
                    }
                }
                else if (CoreCols.Is(Cols.DoDai, colName) || CoreCols.Is(Cols.DoRong, colName)
                                                                || CoreCols.Is(Cols.SoLuongCW, colName)
                                                                || CoreCols.Is(Cols.DonGiaGC, colName)
                                                                || CoreCols.Is(Cols.SoLuongGC, colName))
                {
                    // Dimension or processing price/quantity changes recompute the processing
                    // amount.
                    PosUIHelper.CapNhatThanhTienGC(g);
                }

                // The lot/date helper gets every edited column name and runs after the pricing
                // steps above.
                EvteRo.LotDate.LotDateHelper.AfterEditXuat(g, colName);
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Adds a scanned item as a new line. The row goes into `entity.dtItem` with the order's
        /// ID1 and is then looked up in the grid; if no grid row shows it, the warning is logged
        /// and the row is removed again.
        /// </summary>
        void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;

            try
            {
                g.Redraw = false;
                var newRow = entity.dtItem.NewRow();
                CoreCols.SetValue(Cols.ID1, newRow, entity.ID1);
                entity.dtItem.Rows.Add(newRow);
                var rowIndex = PosUIHelper.FindGridRow(g, newRow);
                if (rowIndex < 0)
                {
                    log.Warn("[cbBarcode] Không tìm thấy dòng mới trên grid cho {0}", CoreCols.GetString(Cols.Code, dr));
                    entity.dtItem.Rows.Remove(newRow);
                    return;
                }
                g.Row = rowIndex;
                // The new row gets the same defaults as a row the user adds, before the item is
                // bound, so the item's values overwrite those defaults.
                g_AfterAddRow(g, new FlatEditEventArgs(rowIndex, g.Col, g.CurrentColName));
                BindSelectedItem(dr);
                g.SetValue(rowIndex, Cols.SoLuong, 1);
                var giaB_Si = CoreCols.GetDouble(Cols.GiaBanSi, dr);
                var giaB_Le = CoreCols.GetDouble(Cols.GiaBanLe, dr);
                // Fallback price when binding left `DonGia` at 0 or below. Example: `GiaBanSi` 0
                // and `GiaBanLe` 25 000 give a fallback of 25 000, and it is written only because
                // it is positive.
                if (giaB_Si == 0 && giaB_Le != 0) giaB_Si = giaB_Le;
                if (CoreCols.GetDouble(Cols.DonGia, g, rowIndex) <= 0 && giaB_Si > 0)
                {
                    log.Warn("[cbBarcode] DonGia chưa được bind cho {0}, gán lại {1}", CoreCols.GetString(Cols.Code, dr), giaB_Si);
                    g[rowIndex, Cols.DonGia] = giaB_Si;
                }
                // Line totals are evaluated explicitly because the values above were set in code
                // rather than through grid editing.
                PosUIHelper.EvalLineTotals(g, rowIndex);
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }

            // Reached only when a line was added; the early return above skips giving focus back
            // to the scan box.
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }

        /// <summary>
        /// The price list and warehouse are passed as lambdas, so each lookup reads the header
        /// values current at scan time.
        /// </summary>
        private void SetupScanBox()
        {
            scanBox.UseProductSource(
                () => cboMaBG?.SelectedValue,
                () => cboMaKho?.SelectedValue);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        /// <summary>
        /// Keeps the text before the first '|' and trims it; for example "ABC123|x" becomes
        /// "ABC123", and null becomes an empty code. The lookup runs with flag 1 first, then with
        /// flag 0 when that finds nothing.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                var table = PosBanHangs.GetDataHangHoaByBarCode(code, PrineVo.CurrentUser.Language, 1);
                if (table.Rows.Count == 0)
                    table = PosBanHangs.GetDataHangHoaByBarCode(code, PrineVo.CurrentUser.Language, 0);
                if (table.Rows.Count > 0)
                {
                    // The header price list is applied to the found row before it becomes a line,
                    // and the scan box is cleared first.
                    EvteRo.BanHang.BanLeV2.BanLeV2Data.ApplyBangGia(table.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(table.Rows[0]);
                }
                else scanBox.ShowSuggestions();
            }
            catch (Exception ex) { LogError(ex); }
        }

        /// <summary>
        /// Used by the grid's goods combo: binds the item to the current row, then moves editing to
        /// its quantity.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            BindSelectedItem(dr);
            PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong);
        }

        /// <summary>
        /// Binds the goods row to the current grid line with `DonGia` as the price column, then
        /// sets the line warehouse for that item code through `LookupKho.SetMaKho`.
        /// </summary>
        private void BindSelectedItem(DataRow dr)
        {
            var mavt = CoreCols.GetString(Cols.Code, dr);

            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, Cols.DonGia);
            EvteRo.Lookup.Handlers.LookupKho.SetMaKho(g, mavt, cboMaKho);
        }

        /// <summary>
        /// Clears the customer, sets the creator and branch from the current user and populates
        /// system lists. `OnLoadDHB` runs last, so values it sets override these defaults.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.Focus();
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);

            OnLoadDHB?.Invoke(this);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// In duplicate mode the header goods total is compared with the grid's `TienHang` subtotal
        /// by exact equality. On a mismatch totals are recomputed and, when an ID1 exists, written
        /// to the INFO table at once, outside `Save`, and copied into `drInfo`.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();

            if (Mode == Status_Form.Duplicate)
            {
                var TotalMoney = g.GetSubTotal("TienHang");
                if (txtTienHang.NumValue != TotalMoney)
                {
                    TinhTongTien();

                    if (!string.IsNullOrEmpty(entity.ID1))
                    {
                        // Example: header `TienHang` 900 000 against a grid sum of 1 000 000
                        // triggers this update with the recomputed footer values.
                        var queryUpdate = @"
                            UPDATE S04T_DonDatHangBan_INFO
                            SET TienHang = @TienHang,
                                TongTien = @TongTien,
                                TienThue = @TienThue,
                                TienCK = @TienCK,
                                TienCKMaster = @TienCKMaster
                            WHERE ID1 = @ID1";
                        Db.ExecNonQuery(queryUpdate,
                            "@TienHang", SqlDbType.Float, txtTienHang.NumValue,
                            "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                            "@TienThue", SqlDbType.Float, txtTienThue.NumValue,
                            "@TienCK", SqlDbType.Float, txtTienCK.NumValue,
                            "@TienCKMaster", SqlDbType.Float, txtTienCKMaster.NumValue,
                            "@ID1", SqlDbType.NVarChar, entity.ID1);
                    }

                    CoreCols.SetValue(Cols.TienHang, entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue(Cols.TongTien, entity.drInfo, txtTongTien.NumValue);
                    CoreCols.SetValue(Cols.TienThue, entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue(Cols.TienCK, entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue(Cols.TienCKMaster, entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    TinhTongTien();
                }
            }
        }

        /// <summary>
        /// Snapshots the current lines into `dtItemOld` for the lot/date checks, then focuses the
        /// first grid cell.
        /// </summary>
        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            txtTenHD.Focus();
            dtItemOld = g.Table.Copy();
            SelectFirstGridCellAfterLoad();

            // Line IDs already used by invoices (their `IDItemReft` values). When there are any,
            // those grid rows are locked by "ID", along with customer, warehouse, salesperson and
            // the three dates.
            var ma2lst = PosBanHangs.GetHDBSOfDHB1(entity.ID1, "IDItemReft").ToArray();
            if (ma2lst.Length > 0)
            {
                // Khóa sửa ở các cột nếu đã phát sinh hóa đơn
                g.LockRow("ID", ma2lst);
                cboMaKH.AllowEdit = false;
                cboMaKho.AllowEdit = false;
                cboMaNVKD.AllowEdit = false;
                dtpNgayGiao.AllowEdit = false;
                dtpNgayLap.AllowEdit = false;
                dtpNgayHT.AllowEdit = false;
            }
        }

        protected override bool PreEdit()
        {
            // Editing is refused here when the book is locked or, for a user who is not a super
            // user, when the status is "Close"; a super user can still reopen a closed order.
            if (entity.CheckKhoaSo() || !CurrentUser.IsSuper && CoreCols.GetString(Cols.TrangThaiCT, entity.drInfo).Equals("Close"))
            {
                Msg.Warning("Đơn hàng đã khóa sổ hoặc đã đóng không được phép chỉnh sửa !");
                return false;
            }

            // Invoices made from the order block editing unless `DHBChoSuaKhiPhatSinhCT` is on. In
            // that case a Yes answer allows editing and returns without calling `base.PreEdit`.
            var ID2HDBList = PosBanHangs.GetHDBSOfDHB(entity.ID1, Cols.ID2);
            if (!string.IsNullOrEmpty(ID2HDBList))
            {
                if (PosThietLap.DHBChoSuaKhiPhatSinhCT)
                {
                    var ketqua = Msg.Question("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + ID2HDBList + ", bạn có muốn sửa một số thông tin ");
                    if (ketqua == DialogResult.Yes)
                    {
                        return true;
                    }
                    return false;
                }
                Msg.Warning("Đã tạo hóa đơn cho đơn hàng này. Số hóa đơn: " + ID2HDBList + ", không được phép chỉnh sửa ");
                return false;
            }

            return base.PreEdit();
        }

        /// <summary>
        /// The book-lock check runs here only for new forms; existing orders are checked in
        /// `PreEdit`. Any failing step returns false and nothing is saved.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (this.IsNewForm)
                if (entity.CheckKhoaSo()) return false;

            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }

            if (PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung)
            {
                // With the available-quantity warning on, a non-null result opens a modal dialog,
                // and saving continues only if it returns Yes.
                var dt = EvteRo.LotDate.LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.DonHangBan, dtItemOld);
                if (dt != null)
                {
                    var frm = new EvteRo.LotDate.CanhBaoLotDateDialog(dt);
                    if (frm.ShowDialog() != DialogResult.Yes) return false;
                }
            }

            // Old debt is reloaded right before the credit-limit check, so the check adds the
            // current debt to the net total; a true result from `CheckHanMucCongNo` stops the
            // save.
            LoadNoCu();

            //Hàn mức công nợ
            if (EvteRo.Pos_BanHang.PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, (txtTongTien.NumValue + txtNoCu.NumValue)))
            {
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Returns an empty string when all checks pass; otherwise warnings joined by CRLF,
        /// followed by the shared checks from `PosBanHangs.CheckBeforeSave`.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string msg = "";
            if (PosThietLap.DHBMaxTienCoc)
            {
                // Example: goods 1 000 000, tax 100 000 and a deposit of 1 200 000 fail here. The
                // check below then sees a net total of -100 000 and is skipped, because it needs
                // the total above 0.
                if (txtTienCoc.NumValue > (txtTienHang.NumValue + txtTienThue.NumValue))
                {
                    msg += "Tiền cọc vượt tiền hàng, vui lòng nhập lại." + "\r\n";
                }
            }
            if (txtTienCoc.NumValue > 0 && txtTongTien.NumValue > 0)
            {
                if (txtTienHang.NumValue + txtTienThue.NumValue < txtTienCoc.NumValue)
                {
                    msg += "Tiền hàng không được nhỏ hơn tiền đặt cọc, vui lòng nhập lại." + "\r\n";
                }
            }
            return msg + EvteRo.Pos_BanHang.PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, entity.dtItem, dtpNgayHT, cboMaBG, VCTypes.DonHangBan);
        }

        /// <summary>
        /// `GetDataForSave` must run first so new lines carry the order's ID1. The header is
        /// written keyed by ID1 and the lines keyed by "ID" through the same executor, then the
        /// order's item status is updated.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.ExecUpdate(TableNames.S04T_DonDatHangBan_INFO, Cols.ID1, dtInfo);
            db.ExecUpdate(TableNames.S04T_DonDatHangBan_ITEM, "ID", dtItem);

            EvteRo.Pos_BanHang.PosBanHangs.CapNhatTrangThaiMH_DonHangBan(db, entity.ID1);
        }

        private void GetDataForSave()
        {
            // Saving always clears the header's cancelled flag (a new order's is still empty).
            entity.drInfo["Huy"] = 0;
            foreach (DataRow dr in dtItem.Rows)
            {
                // Rows that `DataUtil.CanAccess` rejects are left untouched.
                if (!DataUtil.CanAccess(dr)) continue;
                // Example: a line with an empty or different ID1 gets the order's ID1 and `Huy` 0.
                if (!entity.ID1.Equals(CoreCols.GetString(Cols.ID1, dr)))
                {
                    dr[Cols.ID1] = entity.ID1;  //Mới thêm vào nên cần gán ID1
                    dr["Huy"] = 0;
                }
                // A line added through the scan box already has the order's ID1.
                if (dr.IsNull("Huy")) dr["Huy"] = 0;
                // `TenHang2` is overwritten with `TenHang` on every line that is saved.
                CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                // GiaBan, which an invoice made from the order takes, is the line's price however it came (the goods lookup sets DonGia only).
                CoreCols.SetValue(Cols.GiaBan, dr, CoreCols.GetDouble(Cols.DonGia, dr));
            }
        }

        protected override void AfterSave()
        {
            base.AfterSave();
        }

        /// <summary>
        /// Does nothing when `CongNoHDS` is off. The debt cutoff is the order's `NgayLap` to the
        /// second for an existing order, and the start of tomorrow (date only) for a new one.
        /// </summary>
        private void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS) return;
            string dk = "";
            // Nếu là form edit thì lấy thời gian của giao dịch để so sánh
            // Nếu là form addnew thì lấy thời gian + 24 tiếng

            if (!entity.IsNewMode)
            {

                try
                {
                    // If reading `NgayLap` fails, the error is swallowed and the cutoff stays an
                    // empty string.
                    DateTime dateGD = CoreCols.GetDateTime(Cols.NgayLap, base.dtInfo.Rows[0]);
                    dk = dateGD.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch { }
            }
            else
            {
                DateTime dateGD = DateTime.Now;
                dateGD = dateGD.AddDays(1); // Đầu ngày hôm sau
                dk = dateGD.ToString("yyyy-MM-dd"); // CONG NO NGAY TOI TIEN FIX O CUOI NGAY
            }
            var MaKH = cboMaKH.SelectedValue;
            // The receivable balance at the cutoff goes straight into the "Nợ cũ" field.
            double noCuKH = PosCongNo.GetValueNoDK_PhaiThu(dk, MaKH, 1);
            txtNoCu.NumValue = noCuKH;

        }

        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        /// <summary>
        /// If a deposit receipt already exists, the user is warned and it opens read-only.
        /// Otherwise a new cash ("TM") receipt form opens and, on load, fills itself from the
        /// customer name and the order header row.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            var result = PosThuChis.GetPhieuThuOfDonHang(entity.ID1);
            if (!string.IsNullOrEmpty(result.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                var frm = new S05F_PhieuThuTien_TTH(result.ID1, "TM", false);
                frm.PTMode = PTMode.ReadOnly;
                TalriRo.MainUI.OpenForm(frm);
                return;
            }

            string MaKH = cboMaKH.SelectedValue;
            string TenKH = cboMaKH.SelectedName;
            var f = new S05F_PhieuThuTien_TTH("", "TM", false);
            f.OnLoadPhieuThu = (p) => p.FromDonHangThuTM(TenKH, entity.dtInfo.Rows[0]);
            TalriRo.MainUI.OpenForm(f);
        }

        /// <summary>
        /// Same flow as the cash item; a new receipt is created with "NH", and an existing receipt
        /// opens read-only.
        /// </summary>
        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            var result = PosThuChis.GetPhieuThuOfDonHang(entity.ID1);
            if (!string.IsNullOrEmpty(result.ID1))
            {
                Msg.Warning("Đã lập phiếu thu đặt cọc cho đơn hàng này");
                var frm = new S05F_PhieuThuTien_TTH(result.ID1, "TM", false);
                frm.PTMode = PTMode.ReadOnly;
                TalriRo.MainUI.OpenForm(frm);
                return;
            }

            string TenKH = cboMaKH.SelectedName;
            var f = new S05F_PhieuThuTien_TTH("", "NH", false);
            f.OnLoadPhieuThu = (p) => p.FromDonHangThuTM(TenKH, entity.dtInfo.Rows[0]);
            TalriRo.MainUI.OpenForm(f);
        }

        private void txtTienCoc_Validating(object sender, CancelEventArgs e)
        {
            // With `DHBMaxTienCoc` on, a deposit above goods plus tax is rejected; setting
            // `e.Cancel` keeps focus in the field until the value is fixed.
            if (PosThietLap.DHBMaxTienCoc)
            {
                if (txtTienCoc.NumValue > (txtTienHang.NumValue + txtTienThue.NumValue))
                {
                    Msg.Warning("Tiền cọc vượt tiền hàng, vui lòng nhập lại.");
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Rows picked in the multi-select dialog are appended through `ChonMaHang_Multi` with the
        /// header warehouse, tax rate and discount percentage, and then totals are recomputed.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangBan(this, (rows) =>
            {
                PosUIHelper.ChonMaHang_Multi(g, entity.dtItem, rows, entity.ID1, cboMaKho, cboThueSuat.aaValueName, txtCK.NumValue, false);
                TinhTongTien();
            });
        }

        /// <summary>
        /// `CalculateTienCK` gets false from this amount field and true from the percentage field,
        /// and spreads the result over the grid.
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
        /// Runs only outside view mode, when the header row exists and the warehouse is non-empty
        /// (or F4 is disabled). It also stops when the selection equals the warehouse stored in the
        /// header row.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (this.Entity.IsViewMode) return;

            // Khi thay dổi Kho-------------------------
            if (!((!cboMaKho.IsEmpty || !BtnF4Enabled) && entity.dtInfo != null) || !(entity.dtInfo.Rows.Count > 0)) return;

            if (CoreCols.Is(CoreCols.GetString(Cols.MaKho, entity.dtInfo.Rows[0]), cboMaKho.SelectedValue)) return;
            // For a new order without a name, builds a default: "DHB-", then the customer code,
            // then the creation date as dd/MM/yy with no separator in between.
            if (entity.IsNewMode && txtTenHD.Text.IsNullOrEmpty())
            {
                txtTenHD.Text = "DHB-" + cboMaKH.SelectedValue + dtpNgayLap.Value.ToString("dd/MM/yy");
            }
            EvteRo.Pos_Kho.PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }


        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            // Does nothing for an unsaved order or an empty grid. The warning dialog opens
            // modeless and is owned by this form.
            if (string.IsNullOrEmpty(entity.ID1) || g.Table == null || g.Table.Rows.Count <= 0) return;
            var dt = EvteRo.LotDate.LotDateHelper.ValidateTaoDonHang(g, entity.ID1, VCTypes.DonHangBan, dtItemOld);
            if (dt != null)
            {
                var frm = new EvteRo.LotDate.CanhBaoLotDateDialog(dt);
                frm.Owner = this;
                frm.Show();
            }
        }

        private void btnTaoDHM_Click(object sender, EventArgs e)
        {
            // Looks for purchase-order lines that reference this order's ID1; if any exist, the
            // user must confirm before another purchase order is created.
            var ma2lst = DataUtil.getDataColFrmOneField(TableNames.S03T_DonDatHangMua_ITEM, Cols.ID1Ref, entity.ID1, Cols.ID1);
            if (!string.IsNullOrEmpty(ma2lst))
            {
                if (Msg.Question("Đơn hàng bán đã tạo ra 1 đơn hàng mua rồi , bạn có muốn tiếp tục tạo từ đơn này không ? ") == DialogResult.No)
                {
                    return;
                }
            }
            var f = new EvteRo.Pos_MuaHang.S03F_DonDatHangMua();
            f.OnLoadDHB = (p) => p.FromDHBan(entity.ID1, txtID2.Text, entity.ID1);
            TalriRo.MainUI.ShowChungTu(f);
        }

        private void g_AfterSelChange(object sender, EventArgs e)
        {
        }

        //---Khuyến mãi---
        private void btnCTKM_Click(object sender, EventArgs e)
        {
            // Promotions valid now for the selected customer; with none, the user is warned and no
            // dialog opens.
            var dtCTKM = EvteRo.Pos_KhuyenMai.PosKhuyenMais.LayChuongTrinhKM(DateTime.Now, cboMaKH.SelectedValue);
            if (dtCTKM.Rows.Count <= 0)
            {
                Msg.Warning("Rất tiếc, không có chương trình khuyến mãi trong thời điểm hiện tại.");
                return;
            }

            var frm = new FormSearch();
            frm.aaItemSelected += sfCTKM_aaItemSelected;
            // When exactly one promotion is found, the search is pre-filtered to its ID1.
            frm.WithOption("Chọn CTKM", "Ưu tiên|ID1|Mã KM|Tên KM|Ngày BD|Đến hết ngày|Loại KM|Tên loại KM", "70|0|100|150|100|100|0|250", "ID1|ID2|TenKM|TenLoaiKM")
                .WithTable(dtCTKM).WithFilter(dtCTKM.Rows.Count == 1 ? CoreCols.GetString(Cols.ID1, dtCTKM.Rows[0]) : "");
            TalriRo.MainUI.ShowDialog(frm);
        }

        /// <summary>
        /// Same computation as `txtTienCKMaster_Validated`; `sfCTKM_aaItemSelected` calls it
        /// directly with null arguments.
        /// </summary>
        private void TxtTienCKMaster_Validated(object sender, EventArgs e)
        {
            PosUIHelper.CalculateTienCK(false, txtCK, txtTienCKMaster, txtTienHang, g, entity.IsViewMode);
            TinhTongTien();
        }

        /// <summary>
        /// Applies the chosen promotion by its `LoaiKMai`: whole-order discount, per-item discount,
        /// or free goods. Totals are recomputed and redrawing restored in `finally` whatever
        /// happens.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            try
            {
                g.Redraw = false;
                var loaiKM = Fields.ToText(dr["LoaiKMai"]);

                if (StringUtils.IsEqual("KMHoaDon", loaiKM))
                {
                    // The stored procedure works out the discount for the current goods amount.
                    // Unless it returns exactly one row, nothing is applied and no reference is
                    // recorded.
                    DataTable dtResult = Db.FetchTable("S07S_TinhChietKhauHoaDon", "@MaKM", SqlDbType.NVarChar, dr["ID1"],
                        "@SoTien", SqlDbType.Float, txtTienHang.NumValue);
                    if (dtResult.Rows.Count != 1) return;
                    // `STCK` false means a percentage goes into `txtCK`; true means an amount goes
                    // into `txtTienCKMaster`. Each is then formatted as currency and its validated
                    // handler called to spread it over the lines.
                    bool STCK = Fields.ToBool(dtResult.Rows[0]["STCK"]);
                    if (!STCK)
                    {
                        txtCK.Text = Convert.ToString(dtResult.Rows[0][Cols.CK]);
                        txtCK.Text = txtCK.ToCurrency();
                        txtCK_Validated(null, null);
                    }
                    else
                    {
                        txtTienCKMaster.Text = Convert.ToString(dtResult.Rows[0][Cols.TienCK]);
                        txtTienCKMaster.Text = txtTienCKMaster.ToCurrency();
                        TxtTienCKMaster_Validated(null, null);
                    }
                }
                else if (StringUtils.IsEqual("KMMaHang", loaiKM))
                {
                    EvteRo.Pos_KhuyenMai.PosKhuyenMais.KhuyenMaiMaHang(g, dr, entity.dtItem, Cols.DonGia);
                }
                else if (StringUtils.IsEqual("KMTangHang", loaiKM))
                {
                    EvteRo.Pos_KhuyenMai.PosKhuyenMais.KhuyenMaiTangHang(g, dr, entity.dtItem, cboMaKho.SelectedValue);
                }

                // The promotion is recorded as a reference of type "CTKM"; an unrecognised type
                // still gets a reference even though nothing was applied.
                entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = dr["ID1"].ToString(),
                    FromID2 = dr["ID2"].ToString(),
                    FromLoai = "CTKM"
                });
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }


        }

        private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
        }

        private void S04F_DonDatHangBan_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// `OnDispose` runs after the base has disposed the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            OnDispose();
        }

        /// <summary>
        /// Layout for the form: the barcode panel sits at the top of the info tab with the grid 40
        /// pixels below it, and the two deposit menu items have their click handlers attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(S04F_DonDatHangBan));
            this.grpBarcode = new Panel();
            this.flpBarcodeLeft = new CustomFlowLayoutPanel();
            this.flpBarcodeRight = new CustomFlowLayoutPanel();
            this.ctmMenuBottom = new ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new ToolStripMenuItem();
            this.tlsTaoPTNganHang = new ToolStripMenuItem();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((ISupportInitialize)this.g).BeginInit();
            this.grpBarcode.SuspendLayout();
            this.ctmMenuBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlBottom.Dock = DockStyle.None;
            this.pnlBottom.Location = new Point(10, 635);
            this.pnlBottom.Size = new Size(1384, 35);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new Point(11, 224);
            this.tabFormInfo.Size = new Size(1381, 406);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new Size(1373, 362);
            this.tabPageInfo.Controls.SetChildIndex(this.gFooter, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Size = new Size(1373, 362);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // lbllinebottom
            // 
            this.lbllinebottom.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbllinebottom.Dock = DockStyle.None;
            this.lbllinebottom.Size = new Size(2547, 1);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new Point(-6, 40);
            this.g.RowTemplate.Height = 40;
            this.g.Size = new Size(1383, 289);
            this.g.TabIndex = 17;
            // 
            // gFooter
            // 
            this.gFooter.Location = new Point(-4, 329);
            this.gFooter.Size = new Size(1384, 34);
            // 
            // pnTop
            // 
            this.pnTop.Location = new Point(199, 4);
            this.pnTop.Size = new Size(1202, 43);
            // 
            // pnMore
            // 
            this.pnMore.Location = new Point(231, 222);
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
            this.flpTopLeft.Location = new Point(9, 52);
            this.flpTopLeft.Size = new Size(985, 172);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new Point(1000, 52);
            this.flpTopRight.Size = new Size(390, 172);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1504, 1);
            // 
            // grpBarcode
            // 
            this.grpBarcode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBarcode.BackColor = Color.Transparent;
            this.grpBarcode.Controls.Add(this.flpBarcodeRight);
            this.grpBarcode.Controls.Add(this.flpBarcodeLeft);
            this.grpBarcode.Location = new Point(0, 0);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Size = new Size(1377, 40);
            this.grpBarcode.TabIndex = 10003;
            // 
            // flpBarcodeLeft
            // 
            this.flpBarcodeLeft.AutoSize = true;
            this.flpBarcodeLeft.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.flpBarcodeLeft.BackColor = Color.Transparent;
            this.flpBarcodeLeft.Dock = DockStyle.Left;
            this.flpBarcodeLeft.FlowDirection = FlowDirection.LeftToRight;
            this.flpBarcodeLeft.Location = new Point(0, 0);
            this.flpBarcodeLeft.Margin = new Padding(0);
            this.flpBarcodeLeft.Name = "flpBarcodeLeft";
            this.flpBarcodeLeft.Padding = new Padding(3, 0, 0, 0);
            this.flpBarcodeLeft.Size = new Size(3, 40);
            this.flpBarcodeLeft.TabIndex = 0;
            this.flpBarcodeLeft.WrapContents = false;
            // 
            // flpBarcodeRight
            // 
            this.flpBarcodeRight.BackColor = Color.Transparent;
            this.flpBarcodeRight.Dock = DockStyle.Fill;
            this.flpBarcodeRight.FlowDirection = FlowDirection.RightToLeft;
            this.flpBarcodeRight.Location = new Point(3, 0);
            this.flpBarcodeRight.Margin = new Padding(0);
            this.flpBarcodeRight.Name = "flpBarcodeRight";
            this.flpBarcodeRight.Padding = new Padding(0, 0, 3, 0);
            this.flpBarcodeRight.Size = new Size(1374, 40);
            this.flpBarcodeRight.TabIndex = 1;
            this.flpBarcodeRight.WrapContents = false;
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.ImageScalingSize = new Size(20, 20);
            this.ctmMenuBottom.Items.AddRange(new ToolStripItem[] { this.tlsTaoPTTienMat, this.tlsTaoPTNganHang });
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new Size(260, 80);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.BackColor = Color.Transparent;
            this.tlsTaoPTTienMat.Image = (Image)resources.GetObject("tlsTaoPTTienMat.Image");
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
            ((ISupportInitialize)this.g).EndInit();
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.ctmMenuBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Records a customer receipt that settles invoices one by one: the header holds customer, cash or
 * bank fund, contract and project, and the grid table dtItem holds one row per invoice with its
 * remaining balance TienCL and the amount paid now, TienTT. Invoice rows come from the grid's
 * invoice lookup, from the all-invoices button, or, for forms built by the factory methods, from
 * one invoice that NewMode preloads. Offsets against the customer's deposit receipts are chosen in
 * a slide-out list, written onto the grid row and queued in dsCanTru. The save overrides drop zero
 * rows, validate, copy controls into dtInfo, write both tables and then call S05S_CanTruCongNo for
 * each queued offset. AfterSave empties the queue and refreshes the receivable of every invoice in
 * the grid.
 */
using System;
using TalriRo;
using WelteRex;
using PrineVo;
using EvteRo.Lookup.Handlers;
using System.Windows.Forms;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using static PrineVo.Views;
using System.Data;
using System.Collections.Generic;
using PrineVo.Reports;
using EvteRo.Pos_BanHang;

namespace EvteRo.Pos_ThuChi
{

    /// <summary>
    /// Overrides of SydaraChungTu members supply this voucher's fields, grid rules, checks and save
    /// steps.
    /// </summary>
    public class S05F_PhieuThuTien_TCN : SydaraChungTu
    {
        /// <summary>
        /// Fund kind, "TM" or "NH", set from the constructor argument and later from the fund
        /// combo; it picks the number counter and decides how NewMode and EditMode set up the fund
        /// and customer combos.
        /// </summary>
        string strHinhThuc = "TM";
        /// <summary>
        /// Customer code preset by the factory methods; NewMode selects it, SetEnableControl
        /// refreshes it from the combo, and cboMaKH_aaItemSelected ignores a change whose value
        /// equals it.
        /// </summary>
        public string MaKhachHang = "";
        /// <summary>
        /// Invoice code matched against MaPhieu2 when NewMode preloads a row; GetDataForSave also
        /// stores it as the header's ID2Ref when it is not empty.
        /// </summary>
        public string MaHoaDon = "";
        /// <summary>
        /// Stored as the header's ID1Ref at save when not empty; only the wholesale-invoice
        /// factories set it.
        /// </summary>
        public string ID1Ref = "";
        public string MaNVKD = "";
        public double TongTienThu = 0;
        /// <summary>
        /// Guard read by cboMaKH_aaItemSelected; it is true only inside the try block of the Load
        /// handler.
        /// </summary>
        private bool Loading = false;
        /// <summary>
        /// Tells LoadThongTinHoaDon whether a new receipt is preloaded from a wholesale invoice,
        /// from a settlement sheet, or left empty (Normal).
        /// </summary>
        public PTMode PTMode = PTMode.Normal;
        /// <summary>
        /// Settlement-sheet row passed to the PQT factories; LoadThongTinFromPQT reads its
        /// contract, project and ID1, and it stays null on every other path.
        /// </summary>
        private DataRow drRefInfo;
        /// <summary>
        /// Pending offsets keyed by the invoice's MaHD, so an invoice holds at most one entry and a
        /// later choice replaces the earlier one. Entries are made when the deposit panel closes,
        /// amounts are refreshed by Field1 edits, Save executes them and AfterSave empties the
        /// dictionary.
        /// </summary>
        private IDictionary<string, CanTruPhieuThuItem> dsCanTru = new Dictionary<string, CanTruPhieuThuItem>();
        private object savedMaKH = null;
        private object savedMaHopDong = null;
        /// <summary>
        /// The close handler now attached to the deposit panel, kept so BtnCanTru_Click can detach
        /// it before attaching a new one.
        /// </summary>
        private EventHandler canTruBeforeClose;


        /// <summary>
        /// True only for a normal, non-copy receipt in New mode.
        /// </summary>
        private bool ShouldClear => PTMode == PTMode.Normal && Mode == Status_Form.New && !IsCopy;

        /// <summary>
        /// Builds a cash receipt that NewMode fills from a wholesale invoice: customer and invoice
        /// code are preset and PTMode routes loading to LoadThongTinFromHDSi. The optional id1ref
        /// reaches the header's ID1Ref at save.
        /// </summary>
        public static S05F_PhieuThuTien_TCN FromHDSiThuTM(string maKhachHang, string id2ref, string id1ref = "")
        {
            S05F_PhieuThuTien_TCN f = new S05F_PhieuThuTien_TCN("", "TM");
            f.MaKhachHang = maKhachHang;
            f.MaHoaDon = id2ref;
            f.ID1Ref = id1ref;
            f.PTMode = PTMode.NewFromHDBanSi;
            return f;
        }

        /// <summary>
        /// Bank variant of FromHDSiThuTM; passing "NH" makes the constructor choose the bank
        /// receipt counter.
        /// </summary>
        public static S05F_PhieuThuTien_TCN FromHDSiThuNH(string maKhachHang, string id2ref, string id1ref = "")
        {
            S05F_PhieuThuTien_TCN f = new S05F_PhieuThuTien_TCN("", "NH");
            f.MaKhachHang = maKhachHang;
            f.MaHoaDon = id2ref;
            f.ID1Ref = id1ref;
            f.PTMode = PTMode.NewFromHDBanSi;
            return f;
        }

        /// <summary>
        /// Builds a cash receipt preloaded from a settlement sheet; drInfo supplies the contract,
        /// project and reference ID1 read by LoadThongTinFromPQT.
        /// </summary>
        public static S05F_PhieuThuTien_TCN FromPQTThuTM(string maKhachHang, string id2ref, DataRow drInfo)
        {
            S05F_PhieuThuTien_TCN f = new S05F_PhieuThuTien_TCN("", "TM");
            f.MaKhachHang = maKhachHang;
            f.MaHoaDon = id2ref;
            f.PTMode = PTMode.NewFromPQT;
            f.drRefInfo = drInfo;
            return f;
        }

        /// <summary>
        /// Bank variant of FromPQTThuTM.
        /// </summary>
        public static S05F_PhieuThuTien_TCN FromPQTThuNH(string maKhachHang, string id2ref, DataRow drInfo)
        {
            S05F_PhieuThuTien_TCN f = new S05F_PhieuThuTien_TCN("", "NH");
            f.MaKhachHang = maKhachHang;
            f.MaHoaDon = id2ref;
            f.PTMode = PTMode.NewFromPQT;
            f.drRefInfo = drInfo;
            return f;
        }

        /// <summary>
        /// Each field attribute places the control in a header panel and carries a column name such
        /// as MaKH; the two buttons carry an empty name. cboNguoiNop and txtNguoiNop share
        /// NguoiNop, and only the one picked by PosThietLap.PTNguoiNopCombobox is shown and written
        /// by PrepareSaveData.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Mã khách", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("", Label = "Lấy tất cả hóa đơn", Width = FieldWidth.Double, Input = FieldInputType.button)]
        public FontAwesome.Sharp.NormalButton btnChonTatCaHoaDon { get; set; }

        [FieldTLeft("TienPhanBo", Label = "Tiền phân bổ", Width = FieldWidth.Normal)]
        public SydaraNumber txtTienPhanBo { get; set; }

        [FieldTLeft("", Label = "Phân bổ tiền", Width = FieldWidth.Normal, Input = FieldInputType.button)]
        public FontAwesome.Sharp.NormalButton btnPhanBoTien { get; set; }

        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Normal)]
        public TextEditor txtDienThoai { get; set; }

        [FieldTLeft("NVKD", typeof(LookupNhanVien), Label = "NV kinh doanh", Width = FieldWidth.Normal)]
        public SydaraComboBox cboNVKD { get; set; }

        [FieldTLeft("LoaiPhieu", typeof(LookupLoaiPhieuThu), Label = "Loại phiếu", Width = FieldWidth.Double)]
        public SydaraComboBox cboLoaiPhieu { get; set; }

        [FieldTLeft("NguoiNop", Label = "Người nộp tiền", Width = FieldWidth.Double)]
        public SydaraComboBox cboNguoiNop { get; set; }

        [FieldTLeft("NguoiNop", Label = "Người nộp tiền", Width = FieldWidth.Double)]
        public TextEditor txtNguoiNop { get; set; }

        [FieldTLeft("LyDo", Label = "Lý do nộp", Width = FieldWidth.Double)]
        public TextEditor txtLyDo { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateEditor dtpNgayLap { get; set; }

        [FieldTRight("HinhThuc", Label = "Hình thức", Width = FieldWidth.Double)]
        public SydaraComboBox cboHinhThuc { get; set; }

        [FieldTRight("MaDa", typeof(LookupDuAn), Label = "Công trình", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTRight("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldBLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Double)]
        public TextEditor txtDiaChi { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Double)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Double)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Double)]
        public TextEditor txtField3 { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public DateEditor dtpNgayHT { get; set; }

        [FieldBRight("TrangThaiCT", Label = "T.Trạng", Width = FieldWidth.Double)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.Double)]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnly("ID1", Label = "ID1", Width = FieldWidth.Double)]
        public TextEditor txtID1 { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Double)]
        public AdaCheckBox chkKhoaSo { get; set; }


        /// <summary>
        /// A non-empty maPhieu with copy false opens that receipt in Data mode; every other
        /// combination starts a New one. Any HinhThuc that DbFuncs.IsTienMat rejects becomes "NH",
        /// so the bank counter is used.
        /// </summary>
        public S05F_PhieuThuTien_TCN(string maPhieu = "", string HinhThuc = "TM", bool copy = false)
        {
            InitializeComponent();
            // Validates amounts, duplicate codes and offset edits after each cell edit in the
            // detail grid.
            g.AfterEdit += gCN_AfterEdit;
            // The Resize handler is detached only when the close goes ahead, so a cancelled close
            // keeps the overlay restacking active.
            this.FormClosing += (object s, FormClosingEventArgs e) =>
            {
                if (!e.Cancel)
                    this.Resize -= S05F_PhieuThuTien_TCN_Resize;
            };
            strID1 = maPhieu;
            IsCopy = copy;
            // For example a given code with copy false gives Data; the same code with copy true
            // gives New with IsCopy set; an empty code gives New.
            Mode = string.IsNullOrEmpty(maPhieu) == false && this.IsCopy == false ? Status_Form.Data : Status_Form.New;
            string tmpHinhThuc = HinhThuc;

            strHinhThuc = DbFuncs.IsTienMat(tmpHinhThuc) == true ? "TM" : "NH";
            if (DbFuncs.IsTienMat(strHinhThuc) == true)
            {
                Counter = ModCounter.PhieuThuTien;
            }
            else
            {
                Counter = ModCounter.PhieuThuNganHang;
            }

            dtItem = new System.Data.DataTable();
            g.Visible = true;


            // The entity loads the header through S05S_GetDataInfo_ThuTien and the invoice rows
            // through S05S_GetData_ThuTien_CN.
            entity.SqlGetInfo = "S05S_GetDataInfo_ThuTien";
            entity.SqlGetItem = "S05S_GetData_ThuTien_CN";
            entity.EntityType = EntityTableType.S05T_ThuChiTien;
            entity.RetryDeadlockOnSave = true;
        }

        /// <summary>
        /// Shows the four info panels in this order.
        /// </summary>
        protected override System.Collections.Generic.List<FieldCategory> GetPanels()
        {
            return new System.Collections.Generic.List<FieldCategory> {
                FieldCategory.InfoCategory,
                FieldCategory.InfoCategory2,
                FieldCategory.InfoCategory3,
                FieldCategory.InfoCategory4
            };
        }

        /// <summary>
        /// The offset buttons are appended after the base buttons; SetEnableControl, ReadOnlyMode,
        /// EditMode and the offset code address them by these names, so the names must stay in
        /// step.
        /// </summary>
        protected override System.Collections.Generic.List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();
            buttons.Add(ButtonEvent.WithClick("btnHuyCanTru", "Hủy cấn trừ", btnHuyCanTru_Click));
            buttons.Add(ButtonEvent.WithClick("btnCanTru", "Cấn trừ", BtnCanTru_Click));
            return buttons;
        }

        /// <summary>
        /// MaHD2 is the column reported to the base as the key of a detail row when one is deleted.
        /// </summary>
        protected override string DeleteRowKeyColumn => "MaHD2";
        /// <summary>
        /// Columns given to the base for subtotals; TinhTongTien reads the TienTT subtotal from the
        /// grid.
        /// </summary>
        protected override HashSet<string> SubTotalOns => new HashSet<string> { "TienThue", "TienHD", "TienCL", "TienTT", "TienCanTru" };

        /// <summary>
        /// Loading is set and cleared inside the same try, so it is false again when the layout
        /// steps below run.
        /// </summary>
        private void S05F_PhieuThuTien_Load(object sender, EventArgs e)
        {
            try
            {
                if (Loading) { return; }
                Loading = true;
            }
            finally
            {
                Loading = false;
            }
            ApplyDynamicLayoutState();
            RestoreOverlayOrder();
        }


        private void S05F_PhieuThuTien_TCN_Resize(object sender, EventArgs e)
        {
            RestoreOverlayOrder();
        }

        /// <summary>
        /// Restacks the header panels and bottom bar above the other controls, and the deposit
        /// panel above them all while it is showing; it does nothing while disposing, after
        /// disposal, or before the window handle exists.
        /// </summary>
        private void RestoreOverlayOrder()
        {
            if (Disposing || IsDisposed || !IsHandleCreated) { return; }

            flpTopLeft?.BringToFront();
            flpTopRight?.BringToFront();
            pnlBottom?.BringToFront();
            if (pnlDSPhieuThu?.Visible == true)
                pnlDSPhieuThu.BringToFront();
        }

        /// <summary>
        /// Reapplies the setting-driven visibility; it is called from Load, Setupform,
        /// SetEnableControl and NewMode, so code that shows a control elsewhere cannot leave the
        /// wrong payer control or the project filters showing.
        /// </summary>
        private void ApplyDynamicLayoutState()
        {
            // cboLoaiPhieu luôn ẩn trên form
            cboLoaiPhieu.Visible = false;
            lblHintChonLoaiPhieu.Visible = false;
            // cboNguoiNop hiện / txtNguoiNop ẩn theo PosThietLap
            bool IsNhapTay = PosThietLap.PTNguoiNopCombobox;
            cboNguoiNop.Visible = IsNhapTay;
            txtNguoiNop.Visible = !IsNhapTay;
            // Ẩn/hiện bộ lọc Dự án & Hợp đồng theo cờ quản lý dự án
            bool isQLDA = PosThietLap.IsQLDuAn;
            cboMaDA.Visible = isQLDA;
            cboMaHopDong.Visible = isQLDA;
        }

        /// <summary>
        /// Editing is refused when the books are closed for this voucher; a receipt tied to an
        /// order through ID1Ref is also locked once PosThuChis.ChoSuaPTTienCocDonHang returns
        /// false.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
                return false;
            string id1ref = CoreCols.GetString(Cols.ID1Ref, Entity.drInfo);
            if (!string.IsNullOrEmpty(id1ref))
            {
                if (!PosThuChis.ChoSuaPTTienCocDonHang(entity.ID1, id1ref))
                {
                    Msg.Warning("Đã thanh toán hết nợ cho đơn hàng này, không được phép sửa phiếu thu");
                    return false;
                }
            }
            return true; // return true CHO PHÉP
        }

        /// <summary>
        /// Closed books are checked here only for a new receipt; edits are checked in PreEdit. Zero
        /// rows are removed before validation, so an invoice left with no payment is dropped rather
        /// than reported, and control values reach dtInfo only after validation passes.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (this.IsNewForm && entity.CheckKhoaSo())
                return false;

            DeleteRowNull();
            string err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }

            GetDataForSave();
            return base.BeforeSave();
        }

        /// <summary>
        /// Deletion is refused while any row shows a deposit offset (Field2 set and TienCanTru
        /// above 0); the message names the deposit number from Field3 for each such row and asks to
        /// cancel those offsets first.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
                return;

            string strhd = "";
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!string.IsNullOrEmpty(CoreCols.GetString("Field2", dr)) && CoreCols.GetDouble("TienCanTru", dr) > 0)
                {
                    strhd = strhd + " Chứng từ có tham gia cấn trừ với phiếu thu " + CoreCols.GetString("Field3", dr);
                }
            }

            // strhd is either empty or starts with text, so the test means that at least one
            // offset row was found.
            if ((!string.IsNullOrEmpty(strhd) || !string.IsNullOrWhiteSpace(strhd)))
            {
                Msg.Warning(strhd + " Bạn vui lòng hủy cấn trừ trước khi xóa");
            }
            else
                PosThuChis.DeletePhieuThu(entity.ID1, txtID2.Text, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }

        /// <summary>
        /// Adds each invoice returned by LayDSHoaDon for the chosen customer and contract that the
        /// grid does not yet hold, matched by MaHD or MaHD2, with TienTT 0. Amounts are then
        /// entered, for instance through the allocation button, and rows left at 0 are dropped by
        /// DeleteRowNull at save.
        /// </summary>
        private void btnChonTatCaHoaDon_Click(object sender, EventArgs e)
        {
            var dtHoaDon = LayDSHoaDon(cboMaKH.SelectedValue, cboMaHopDong.SelectedValue);
            if (!(dtHoaDon.Rows.Count > 0)) { return; }
            foreach (DataRow dr in dtHoaDon.Rows)
            {
                string maHD = Convert.ToString(dr["MaPhieu"]);
                string maHD2 = Convert.ToString(dr["MaPhieu2"]);
                if (dtItem.Select("MaHD = '" + maHD + "' OR MaHD2 = '" + maHD2 + "'").Length == 0)
                {
                    DataRow newrow = dtItem.NewRow();
                    newrow["LoaiCT"] = dr["LoaiCT"];
                    newrow["MaHD2"] = dr["MaPhieu2"];
                    newrow["ID1"] = entity.ID1;
                    newrow["ThuChi"] = "Thu";
                    newrow["MaHD"] = dr["MaPhieu"];
                    newrow["SoHoaDon"] = dr["SoHoaDon"];
                    newrow["NgayHoaDon"] = dr["NgayHoaDon"];
                    newrow["TienHD"] = dr["TienHD"];
                    newrow["TienCL"] = dr["TienCL"];
                    newrow["TienTT"] = 0;
                    CoreCols.SetValue("MaDa", newrow, CoreCols.GetString("MaDa", dr));
                    CoreCols.SetValue("MaHopDong", newrow, CoreCols.GetString("MaHopDong", dr));
                    dtItem.Rows.Add(newrow);
                }
            }
        }

        /// <summary>
        /// Spreads txtTienPhanBo over the rows in grid order, each taking up to its TienCL.
        /// Example: 5,000,000 over balances 3,000,000, 4,000,000 and 1,000,000 sets TienTT to
        /// 3,000,000 and then 2,000,000; the third row matches neither branch because nothing
        /// remains, so it keeps its earlier TienTT. A zero amount does nothing.
        /// </summary>
        private void btnPhanBoTien_Click(object sender, EventArgs e)
        {
            if (txtTienPhanBo.GetDouble() == 0) { return; }
            double remain = txtTienPhanBo.GetDouble();
            foreach (DataRow dr in dtItem.Rows)
            {
                double tienCL = Fields.ToRowDouble(dr, "TienCL", 0);
                if (remain >= tienCL && remain > 0)
                {
                    dr["TienTT"] = tienCL;
                    remain -= tienCL;
                }
                else if (remain < tienCL && remain > 0)
                {
                    dr["TienTT"] = remain;
                    remain = 0;
                }
            }
            TinhTongTien();
        }

        /// <summary>
        /// Wires events, lookup sources and icons; the payer control is prepared for the setting in
        /// force, either a combo with an empty first row filled from the payer list or a text box
        /// that suggests known payer names.
        /// </summary>
        protected override void Setupform()
        {

            btnPhanBoTien.Click += btnPhanBoTien_Click;
            btnChonTatCaHoaDon.Click += btnChonTatCaHoaDon_Click;
            btnChonTatCaHoaDon.IconChar = FontAwesome.Sharp.IconChar.FileInvoiceDollar;
            btnChonTatCaHoaDon.IconSize = 22;
            btnChonTatCaHoaDon.TextImageRelation = TextImageRelation.ImageBeforeText;

            btnPhanBoTien.IconChar = FontAwesome.Sharp.IconChar.Coins;
            btnPhanBoTien.IconSize = 22;
            btnPhanBoTien.TextImageRelation = TextImageRelation.ImageBeforeText;
            // === EVENT HANDLERS ===
            cboMaKH.aaItemChanged += cboMaKH_aaItemSelected;
            cboHinhThuc.aaItemChanged += cboHinhThuc_aaItemChanged;
            cboLoaiPhieu.aaItemChanged += cboLoaiPhieu_aaItemChanged;
            cboMaHopDong.aaItemChanged += cboMaHopDong_aaItemChanged_1;

            // === DATA SOURCE ===
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);

            LookupNhanVien.ComboMaster_MaNV(cboNVKD);
            LookupHinhThucTT.ComboMaster_HTTT(cboHinhThuc);

            // === DEFAULT VALUES ===
            if (DbFuncs.IsTienMat(strHinhThuc))
                cboHinhThuc.SelectedValue = strHinhThuc;

            bool isNhapTay = PosThietLap.PTNguoiNopCombobox;
            if (isNhapTay)
            {
                // cboNguoiNop: combobox đơn giản — Visible quyết định show/hide
                cboNguoiNop.aaInsertRowNull = true;
                cboNguoiNop.AddSQL(DanhMucs.SQLCodeNameNguoiNop);
                cboNguoiNop.Visible = true;
                cboNguoiNop.BringToFront();
            }
            else
            {
                // txtNguoiNop: gợi ý từ danh sách tên người nộp
                txtNguoiNop.AddSuggestSource(DanhMucs.GetTenNguoiNop());
                txtNguoiNop.Visible = true;
                txtNguoiNop.BringToFront();
            }


            // Picking an invoice in the grid's MaHD2 lookup fills the current row through
            // sfHoaDon_aaItemSelected; a null pick is ignored.
            LookupGridHoaDonCanTruPhieuThu.ComboGrid_MaHD2(g, (dr => { if (dr != null) { sfHoaDon_aaItemSelected(dr, false); } }));

            ApplyDynamicLayoutState();
        }

        /// <summary>
        /// Restores the payer from the header row, so dtInfo must have a row here. MaKhachHang
        /// takes the current customer so cboMaKH_aaItemSelected skips an event carrying that same
        /// value. The cancel-offset button is enabled only when IsEnable is false, and the print
        /// template follows the fund type.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (PosThietLap.PTNguoiNopCombobox)
            {
                cboNguoiNop.SelectedValue = CoreCols.GetString(Cols.NguoiNop, dtInfo.Rows[0]);
            }
            else
            {
                txtNguoiNop.Text = CoreCols.GetString(Cols.NguoiNop, dtInfo.Rows[0]);
            }
            MaKhachHang = cboMaKH.SelectedValue;
            cboMaNVLap.Enabled = false;
            cboLoaiPhieu.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTienNo.AllowEdit = false;
            txtTongThanhToan.AllowEdit = false;
            QuickButtonEnabled("btnHuyCanTru", !IsEnable);
            txtTienNo.Visible = true;
            btnChonTatCaHoaDon.Visible = true;
            txtTienPhanBo.Visible = true;
            btnPhanBoTien.Visible = true;
            ApplyDynamicLayoutState();
            QuickButtonEnabled("btnCanTru", BtnF4Enabled);
            ctmFrmTemplate.FormMauIn = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "S05F_PhieuThuTien_TCN_TM" : "S05F_PhieuThuTien_TCN_NH";
        }

        /// <summary>
        /// Gathers every header problem into one message; focusTag keeps the control of the first
        /// problem, as later checks set it only while it is 0. The grid checks return at the first
        /// failing row, so the focus step at the end is then skipped.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string result = "";
            int focusTag = 0;

            if (cboLoaiPhieu.IsEmpty)
            {
                result = "Chưa chọn loại phiếu.\r\n";
                if (focusTag == 0) focusTag = 1;
            }

            if (txtID2.IsMissingID2)
            {
                result += "Chưa nhập mã phiếu.\r\n";
                if (focusTag == 0) focusTag = 2;
            }

            string MaPhieuError = "";
            if (!txtID2.IsValidNhapMa(ref MaPhieuError))
            {
                result += "Mã phiếu " + MaPhieuError + "\r\n";
                if (focusTag == 0) focusTag = 2;
            }

            if (cboHinhThuc.IsEmpty)
            {
                result += "Chưa chọn hình thức thanh toán.\r\n";
                if (focusTag == 0) focusTag = 3;
            }

            if (cboMaKH.IsEmpty)
            {
                result += "Chưa chọn khách hàng.\r\n";
                if (focusTag == 0) focusTag = 5;
            }

            if (dtItem.Rows.Count == 0) result += "Chưa nhập chi tiết thu.\r\n";
            if (dtpNgayHT.IsEmpty)
            {
                result += "Ngày HT không được để trống.\r\n";
                if (focusTag == 0) focusTag = 6;
            }

            // For a TCN receipt with an allocation entered, that amount must equal the total;
            // allocating 5,000,000 while the rows add up to 4,500,000 is rejected.
            if (CoreCols.Is("TCN", cboLoaiPhieu.SelectedValue) & txtTienPhanBo.GetDouble() > 0 & txtTienPhanBo.GetDouble() != txtTongTien.GetDouble())
            {
                result += "Tiền phân bổ và tổng tiền không khớp nhau.\r\n";
                if (focusTag == 0) focusTag = 7;
            }

            //Kiểm tra trùng lặp hóa đơn trên lưới trước khi lưu
            var seenMaHD2 = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Rows that DataUtil.CanAccess rejects and blank codes are skipped; codes compare
            // ignoring case, the same as IsDuplicateMaHD2.
            foreach (DataRow row in dtItem.Rows)
            {
                if (!PrineVo.DataUtil.CanAccess(row)) continue;
                string maHD2 = CoreCols.GetString("MaHD2", row);
                if (string.IsNullOrWhiteSpace(maHD2)) continue;
                if (seenMaHD2.Contains(maHD2))
                {
                    result += "Hóa đơn [" + maHD2 + "] bị trùng lặp trên lưới.\r\n";
                    return result;
                }
                seenMaHD2.Add(maHD2);
            }

            // Each row, after rounding with NumUtils.RoundSoTien, needs TienTT at most TienCL,
            // above 0, and TienTT plus TienCanTru at most TienCL. Example: balance 1,000,000 with
            // an offset of 300,000 allows up to 700,000; 800,000 fails the third test.
            foreach (DataRow row in dtItem.Rows)
            {
                if (!PrineVo.DataUtil.CanAccess(row)) continue;
                if (NumUtils.RoundSoTien(CoreCols.GetDouble("TienTT", row)) > NumUtils.RoundSoTien(CoreCols.GetDouble("TienCL", row)))
                {
                    result += $"{CoreCols.GetString("MaHD2", row)} số tiền thanh toán không được lớn hơn số tiền còn lại.\r\n";
                    return result;
                }

                if (CoreCols.GetDouble("TienTT", row) <= 0)
                {
                    result += $"{CoreCols.GetString("MaHD2", row)} số tiền thanh toán không hợp lệ.\r\n";
                    return result;
                }

                if (NumUtils.RoundSoTien(CoreCols.GetDouble("TienTT", row) + CoreCols.GetDouble("TienCanTru", row)) > NumUtils.RoundSoTien(CoreCols.GetDouble("TienCL", row)))
                {
                    result += $"{CoreCols.GetString("MaHD2", row)} Số Tiền còn lại nhỏ hơn số tiền thanh toán + tiền cần trừ.\r\n";
                    return result;
                }
            }

            switch (focusTag)
            {
                case 1: cboLoaiPhieu.Focus(); break;
                case 2: txtID2.Focus(); break;
                case 3: cboHinhThuc.Focus(); break;
                case 4: cboMaNVLap.Focus(); break;
                case 5: cboMaKH.Focus(); break;
                case 6: dtpNgayHT.Focus(); break;
                case 7: txtTienPhanBo.Focus(); break;
            }

            return result;
        }

        /// <summary>
        /// Copies the bound controls into the header row and stamps each accessible detail row with
        /// this receipt's ID1, "Thu" and Huy 0. Customer and contract are captured for Save's
        /// offset calls; ID1Ref and ID2Ref are written only when the form holds a value, so values
        /// loaded with the receipt otherwise stay.
        /// </summary>
        private void GetDataForSave()
        {
            UIForms.GetDataFromControl(this, dtInfo.Rows[0]);
            savedMaKH = cboMaKH.SelectedValue;
            savedMaHopDong = cboMaHopDong.SelectedValue;
            foreach (DataRow dr in dtItem.Rows)
            {
                if (PrineVo.DataUtil.CanAccess(dr))
                {
                    CoreCols.SetValue(Cols.ID1, dr, entity.ID1);
                    CoreCols.SetValue(Cols.ThuChi, dr, "Thu");
                    CoreCols.SetValue(Cols.Huy, dr, 0);
                }
            }
            CoreCols.SetValue(Cols.ThuChi, Entity.drInfo, "Thu");
            CoreCols.SetValue(Cols.Huy, Entity.drInfo, 0);
            if (!string.IsNullOrEmpty(ID1Ref))
            {
                CoreCols.SetValue(Cols.ID1Ref, Entity.drInfo, ID1Ref);
            }
            if (!string.IsNullOrEmpty(MaHoaDon))
            {
                CoreCols.SetValue(Cols.ID2Ref, Entity.drInfo, MaHoaDon);
            }
        }

        /// <summary>
        /// A blank currency becomes the system's original currency. Without multi-currency the rate
        /// is "1", otherwise it is taken from cboMaTien.aaValueName. The payer comes from whichever
        /// control the setting shows.
        /// </summary>
        protected override void PrepareSaveData()
        {
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            dtInfo.Rows[0]["TyGia"] = (PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1");

            if (PosThietLap.PTNguoiNopCombobox)
            {
                CoreCols.SetValue(Cols.NguoiNop, Entity.drInfo, cboNguoiNop.SelectedValue);
            }
            else
            {
                CoreCols.SetValue(Cols.NguoiNop, Entity.drInfo, txtNguoiNop.Text);
            }
            // Its type is its kind (TCN, TTK, CTH …), by which the cash book's drill-down opens it.
            dtInfo.Rows[0]["LoaiCT"] = dtInfo.Rows[0]["LoaiPhieu"];
        }

        /// <summary>
        /// All statements go through the same db. ReloadIDsIfDuplicate runs before any write, then
        /// header and detail are written, then each queued offset with a positive amount goes to
        /// S05S_CanTruCongNo with the invoice, order and deposit IDs.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            entity.ReloadIDsIfDuplicate(db, "S05T_ThuChiTien");
            // Luu phieu thu
            db.UpdateTableByKey("select * from S05T_ThuChiTien", dtInfo);
            db.UpdateTableByKey("select * from S05T_ThuChiTien_CN", dtItem);

            // The captured values win; the header row is read only when they are null, and an
            // empty dtInfo gives null.
            object maKHValue = savedMaKH
                ?? (dtInfo.Rows.Count > 0 ? dtInfo.Rows[0]["MaKH"] : null);
            object maHopDongValue = savedMaHopDong
                ?? (dtInfo.Rows.Count > 0 ? dtInfo.Rows[0]["MaHopDong"] : null);

            // Thuc thi can tru cong no
            foreach (var item in dsCanTru.Values)
            {
                // Entries whose amount is 0 or below are skipped.
                if (item.TienCanTru > 0)
                {
                    db.ExecProc_NonQuery("S05S_CanTruCongNo",
                        "@MaKH", SqlDbType.NVarChar, maKHValue,
                        "@ID1PTCoc", SqlDbType.NVarChar, item.ID1PhieuThuCoc,
                        "@ID1DonHang", SqlDbType.NVarChar, item.ID1DonHang,
                        "@ID1HoaDon", SqlDbType.NVarChar, item.ID1HoaDon,
                        "@MaHopDong", SqlDbType.NVarChar, maHopDongValue,
                        "@TienCanTru", SqlDbType.Float, item.TienCanTru);
                }
            }
        }

        /// <summary>
        /// Emptying the queue keeps a later save of this form from applying the same offsets again;
        /// each invoice code in the grid then has its receivable recomputed by
        /// PosBanHangs.UpdateCongNoPhaiThu_HDS.
        /// </summary>
        protected override void AfterSave()
        {
            dsCanTru.Clear();
            // cap nhat trang thai hoa don
            foreach (DataRow dr in dtItem.Rows)
            {
                string MaHD = CoreCols.GetString("MaHD", dr);
                PosBanHangs.UpdateCongNoPhaiThu_HDS(MaHD);
            }
        }

        /// <summary>
        /// With project management on, the offset amount (Field1) and the deposit receipt number
        /// (Field3) become visible read-only columns in TienCL's number format.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("", 0);

            if (PosThietLap.IsQLDuAn)
            {
                g.Column("Field1").Display(true).AllowEdit(false).Caption("Tiền cấn trừ").Width(100).Format(g.Column("TienCL").Format());
                g.Column("Field3").Display(true).AllowEdit(false).Caption("Phiếu thu cấn trừ").Width(100);
            }
        }

        /// <summary>
        /// Both totals are the grid sum of TienTT; offsets held in TienCanTru are not part of them.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTien.NumValue = g.GetSubTotal("TienTT");
            txtTongThanhToan.NumValue = txtTongTien.NumValue;
        }

        /// <summary>
        /// strLoaiPT is static, so the type chosen here becomes the starting type of the next new
        /// receipt in any instance.
        /// </summary>
        public void Changed_LoaiPhieu()
        {
            strLoaiPT = cboLoaiPhieu.SelectedValue;
        }
        public DataTable LayDSHoaDon(string MaKH, string MaHopDong = "")
        {
            return Db.FetchTable("S05S_GetData_HoaDonChoPhieuThu",
                   "@MaKH", SqlDbType.NVarChar, MaKH,
                   "@lang", SqlDbType.NVarChar, lg,
                   "@type", SqlDbType.SmallInt, 0,
                   "@MaHopDong", SqlDbType.NVarChar, MaHopDong);
        }


        /// <summary>
        /// Works on copies, so the added columns never reach the saved tables. The header copy gets
        /// customer and staff names, address, phone and TienChu from DataUtil.TranslateToText of
        /// TongThanhToan; the detail copy is handed over as dtTienKH. The report name follows the
        /// fund type.
        /// </summary>
        private void PrintBC()
        {
            var oDs = new DataSet();
            DataTable dt = dtInfo.Copy();
            dt.TableName = "dtInfo";
            DataUtil.AddColumn(dt, "TenKH");
            DataUtil.AddColumn(dt, "TenNVLap");
            DataUtil.AddColumn(dt, "TienChu");
            DataUtil.AddColumn(dt, "DiaChi");
            DataUtil.AddColumn(dt, "DienThoai");
            DataRow dr = dt.Rows[0];
            dr["TenKH"] = cboMaKH.aaValueName;
            dr["TenNVLap"] = cboMaNVLap.aaValueName;
            dr["DiaChi"] = txtDiaChi.Text;
            dr["DienThoai"] = txtDienThoai.Text;
            dr["TienChu"] = DataUtil.TranslateToText(dr["TongThanhToan"]);

            DataTable dt1 = dtItem.Copy();
            dt1.TableName = "dtTienKH";
            oDs.Tables.Add(dt);
            oDs.Tables.Add(dt1);
            if (DbFuncs.IsTienMat(cboHinhThuc.SelectedValue))
            {
                frmReport.ShowReport(this, oDs, "S05F_PhieuThuTien_TCN_TM");
            }
            else
            {
                frmReport.ShowReport(this, oDs, "S05F_PhieuThuTien_TCN_NH");
            }
        }

        /// <summary>
        /// Walks backwards so a removed row does not shift the rows still to visit; a row added in
        /// this session leaves the table on Delete, while a loaded row stays marked Deleted. Any
        /// row with TienTT 0 goes, whatever Field1 holds.
        /// </summary>
        private void DeleteRowNull()
        {
            for (var i = dtItem.Rows.Count - 1; i >= 0; i += -1)
            {
                var dr = dtItem.Rows[i];
                if ((CoreCols.GetDouble("TienTT", dr) == 0 || (CoreCols.GetDouble("TienTT", dr) == 0 && CoreCols.GetDouble("Field1", dr) <= 0)))
                {
                    dtItem.Rows[i].Delete();
                }
            }
        }

        /// <summary>
        /// The type comes from the static strLoaiPT and the customer from MaKhachHang before
        /// LoadThongTinHoaDon runs, since the loaders need both MaKhachHang and the selected
        /// customer row. If the customer change event fires here, cboMaKH_aaItemSelected returns
        /// early because the value equals MaKhachHang, so the grid is not cleared again.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboLoaiPhieu.Focus();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            SysList.Populate(this);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;

            cboLoaiPhieu.SelectedValue = strLoaiPT;
            // A bank receipt starts on the first bank fund: the list's first item may be the cash
            // fund, whose selection would turn it into a cash receipt.
            if (!DbFuncs.IsTienMat(strHinhThuc))
            {
                var quyNH = LookupHinhThucTT.GetSourceNH();
                if (quyNH.Rows.Count > 0) cboHinhThuc.SelectedValue = CoreCols.GetString("Code", quyNH.Rows[0]);
            }
            cboHinhThuc.SelectFirstItem();
            if (!string.IsNullOrEmpty(MaKhachHang))
            {
                cboMaKH.SelectedValue = MaKhachHang;
            }
            ApplyDynamicLayoutState();
            LoadThongTinHoaDon();
        }

        /// <summary>
        /// Only forms built by a factory method with a customer reach the loaders; a normal receipt
        /// or an empty customer returns at once.
        /// </summary>
        private void LoadThongTinHoaDon()
        {
            if (string.IsNullOrEmpty(MaKhachHang) || PTMode == PTMode.Normal)
                return;

            switch (PTMode)
            {
                case PTMode.NewFromHDBanSi:
                    LoadThongTinFromHDSi();
                    break;
                case PTMode.NewFromPQT:
                    LoadThongTinFromPQT();
                    break;
            }
        }

        /// <summary>
        /// Fills address and phone from the selected customer row, then adds the single invoice
        /// whose MaPhieu2 equals MaHoaDon with TienTT set to its whole TienCL. Nothing is added
        /// when the customer has no invoices or the code is not among them.
        /// </summary>
        private void LoadThongTinFromHDSi()
        {
            var drKhach = cboMaKH.SelectedRow;
            if (drKhach == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, drKhach);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, drKhach);
            }

            // Thêm báo có hóa đơn bán sỉ
            var dt = LayDSHoaDon(MaKhachHang, "");
            if (!(dt.Rows.Count > 0)) { return; }

            var drHD2 = dt.Select($"MaPhieu2 = '{MaHoaDon}'");
            if (drHD2.Length == 0)
            {
                return;
            }

            var dr = drHD2[0];
            var newrow = dtItem.NewRow();
            newrow["LoaiCT"] = dr["LoaiCT"];
            newrow["MaHD2"] = dr["MaPhieu2"];
            newrow["ID1"] = entity.ID1;
            newrow["ThuChi"] = "Thu";
            newrow["MaHD"] = dr["MaPhieu"];
            newrow["SoHoaDon"] = dr["SoHoaDon"];
            newrow["NgayHoaDon"] = dr["NgayHoaDon"];
            newrow["TienHD"] = dr["TienHD"];
            newrow["TienCL"] = dr["TienCL"];
            newrow["TienTT"] = dr["TienCL"];
            dtItem.Rows.Add(newrow);
            g.DataSource = dtItem;
            // Records the link from this receipt to the wholesale invoice in Entity.IDRefs.
            Entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem()
            {
                FromID1 = CoreCols.GetString("MaPhieu", dr),
                FromID2 = CoreCols.GetString("MaHD2", newrow),
                FromLoai = VCTypes.HoaDonSi,
                GhiChu = ""
            });
            // The same values are also written into the grid's current row, and editing starts in
            // TienCL.
            g[g.Row, "LoaiCT"] = dr["LoaiCT"];
            g[g.Row, "ID1"] = entity.ID1;
            g[g.Row, "ThuChi"] = "Thu";
            g[g.Row, "MaHD"] = dr["MaPhieu"];
            g[g.Row, "SoHoaDon"] = dr["SoHoaDon"];
            g[g.Row, "NgayHoaDon"] = dr["NgayHoaDon"];
            g[g.Row, "TienHD"] = dr["TienHD"];
            g[g.Row, "TienCL"] = dr["TienCL"];
            g.StartEditing(g.Row, g.Cols["TienCL"].Index);
        }

        /// <summary>
        /// Like LoadThongTinFromHDSi, but the contract and project come from drRefInfo first, so
        /// the invoice search is limited to that contract, and the header's ID1Ref takes the
        /// sheet's ID1. No IDRefs link is added and address and phone are left as they are.
        /// </summary>
        private void LoadThongTinFromPQT()
        {
            // Ly do
            txtLyDo.Text = $"Thu tiền cho phiếu quyết toán [{this.MaHoaDon}]";

            if (drRefInfo != null)
            {
                cboMaHopDong.SelectedValue = CoreCols.GetString(Cols.MaHopDong, drRefInfo);
                cboMaDA.SelectedValue = CoreCols.GetString("MaDA", drRefInfo);
                CoreCols.SetValue(Cols.ID1Ref, Entity.drInfo, CoreCols.GetString(Cols.ID1, drRefInfo));
            }

            // Thêm báo có hóa đơn bán sỉ
            var dt = LayDSHoaDon(MaKhachHang, cboMaHopDong.SelectedValue);
            if (!(dt.Rows.Count > 0)) { return; }

            var drHD2 = dt.Select($"MaPhieu2 = '{MaHoaDon}'");
            if (drHD2.Length == 0)
            {
                return;
            }

            var dr = drHD2[0];
            var newrow = dtItem.NewRow();
            newrow["LoaiCT"] = dr["LoaiCT"];
            newrow["MaHD2"] = dr["MaPhieu2"];
            newrow["ID1"] = entity.ID1;
            newrow["ThuChi"] = "Thu";
            newrow["MaHD"] = dr["MaPhieu"];
            newrow["SoHoaDon"] = dr["SoHoaDon"];
            newrow["NgayHoaDon"] = dr["NgayHoaDon"];
            newrow["TienHD"] = dr["TienHD"];
            newrow["TienCL"] = dr["TienCL"];
            newrow["TienTT"] = dr["TienCL"];
            dtItem.Rows.Add(newrow);
            g.DataSource = dtItem;
            g[g.Row, "LoaiCT"] = dr["LoaiCT"];
            g[g.Row, "ID1"] = entity.ID1;
            g[g.Row, "ThuChi"] = "Thu";
            g[g.Row, "MaHD"] = dr["MaPhieu"];
            g[g.Row, "SoHoaDon"] = dr["SoHoaDon"];
            g[g.Row, "NgayHoaDon"] = dr["NgayHoaDon"];
            g[g.Row, "TienHD"] = dr["TienHD"];
            g[g.Row, "TienCL"] = dr["TienCL"];
            g.StartEditing(g.Row, g.Cols["TienCL"].Index);
        }

        /// <summary>
        /// In view mode the code stays locked and the offset button follows BtnF4Enabled.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            QuickButtonEnabled("btnCanTru", BtnF4Enabled);
        }

        /// <summary>
        /// In edit mode the code and type are locked; the customer may be changed only on a cash
        /// receipt.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            dtpNgayLap.Focus();
            cboLoaiPhieu.Enabled = false;
            if (DbFuncs.IsTienMat(strHinhThuc))
            {
                cboMaKH.Enabled = true;
            }
            else
            {
                cboMaKH.Enabled = false;
            }

            QuickButtonEnabled("btnCanTru", BtnF4Enabled);
        }

        private void cboLoaiPhieu_aaItemChanged(object sender, EventArgs e)
        {
            Changed_LoaiPhieu();
        }

        /// <summary>
        /// True when another live row holds the same code, ignoring case; Deleted or Detached rows
        /// and the row at currentRowIndex are skipped, and a blank code never counts. An index of
        /// -1 skips no row.
        /// </summary>
        private bool IsDuplicateMaHD2(string maHD2, int currentRowIndex)
        {
            if (string.IsNullOrWhiteSpace(maHD2)) return false;

            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                var dr = dtItem.Rows[i];
                if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) continue;
                if (i == currentRowIndex) continue;
                string existing = Convert.ToString(dr["MaHD2"]);
                if (maHD2.Equals(existing, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For TienTT, an amount above TienCL, or one whose sum with TienCanTru exceeds TienCL, is
        /// cut to TienCL minus TienCanTru, floored at 0; balance 1,000,000 with offset 300,000 and
        /// 800,000 typed gives 700,000. A duplicate MaHD2 is blanked. A Field1 edit copies the
        /// row's TienCanTru into its dsCanTru entry when one exists.
        /// </summary>
        private void gCN_AfterEdit(object sender, FlatEditEventArgs e)
        {
            var column = g.Cols[g.Col].Name;

            if (CoreCols.Is("TienTT", column))
            {
                double tienTT = CoreCols.GetDouble("TienTT", g);
                double tienCL = CoreCols.GetDouble("TienCL", g);
                double tienCanTru = CoreCols.GetDouble("TienCanTru", g);
                if (tienTT > tienCL)
                {
                    Msg.Warning("Số tiền thanh toán không được lớn hơn số tiền còn lại.");
                    double tienSua = Math.Max(0, tienCL - tienCanTru);
                    // The corrected value goes to both the grid cell and the bound DataRow, so
                    // grid and dtItem agree before the totals are recomputed.
                    g[e.Row, "TienTT"] = tienSua;
                    int rowIndexTienTT = dtItem.Rows.IndexOf(g.GetDataRow(e.Row));
                    if (rowIndexTienTT >= 0 && rowIndexTienTT < dtItem.Rows.Count)
                    {
                        dtItem.Rows[rowIndexTienTT]["TienTT"] = tienSua;
                    }
                }
                else if ((tienTT + tienCanTru) > tienCL)
                {
                    Msg.Warning("Số tiền thanh toán + tiền cấn trừ không được lớn hơn số tiền còn lại.");
                    double tienSua = Math.Max(0, tienCL - tienCanTru);
                    g[e.Row, "TienTT"] = tienSua;
                    int rowIndexTienTT = dtItem.Rows.IndexOf(g.GetDataRow(e.Row));
                    if (rowIndexTienTT >= 0 && rowIndexTienTT < dtItem.Rows.Count)
                    {
                        dtItem.Rows[rowIndexTienTT]["TienTT"] = tienSua;
                    }
                }
                TinhTongTien();
            }
            else if (CoreCols.Is("MaHD2", column))
            {
                string maHD2 = Convert.ToString(g[e.Row, "MaHD2"]);
                int rowIndex = dtItem.Rows.IndexOf(g.GetDataRow(e.Row));
                if (IsDuplicateMaHD2(maHD2, rowIndex))
                {
                    Msg.Warning("Hóa đơn [" + maHD2 + "] đã có trong danh sách.");
                    g[e.Row, "MaHD2"] = "";
                    if (rowIndex >= 0 && rowIndex < dtItem.Rows.Count)
                        dtItem.Rows[rowIndex]["MaHD2"] = "";
                }
            }
            else if (CoreCols.Is("Field1", column))
            {
                double tienCanTru = CoreCols.GetDouble("TienCanTru", g);
                string ID1HoaDon = CoreCols.GetString("MaHD", g);
                if (dsCanTru.ContainsKey(ID1HoaDon))
                {
                    dsCanTru[ID1HoaDon].TienCanTru = tienCanTru;
                }
            }
        }

        /// <summary>
        /// Fills the current grid row from the invoice picked in the lookup; a code already held by
        /// another row is refused and both cell and editor text are blanked. TienTT is not set here
        /// and is left for the user.
        /// </summary>
        private void sfHoaDon_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null) return;

            string maHD2 = Convert.ToString(dr["MaPhieu2"]);
            int rowIndex = dtItem.Rows.IndexOf(g.GetDataRow(g.Row));
            if (IsDuplicateMaHD2(maHD2, rowIndex))
            {
                Msg.Warning("Hóa đơn [" + maHD2 + "] đã có trong danh sách.");
                g.EditorText = "";
                g[g.Row, "MaHD2"] = "";
                return;
            }

            g[g.Row, "LoaiCT"] = dr["LoaiCT"];
            g[g.Row, "MaHD2"] = dr["MaPhieu2"];
            g.EditorText = Convert.ToString(dr["MaPhieu2"]);
            g[g.Row, "ID1"] = entity.ID1;
            g[g.Row, "ThuChi"] = "Thu";
            g[g.Row, "MaHD"] = dr["MaPhieu"];
            g[g.Row, "SoHoaDon"] = dr["SoHoaDon"];
            g[g.Row, "NgayHoaDon"] = dr["NgayHoaDon"];
            g[g.Row, "TienHD"] = dr["TienHD"];
            g[g.Row, "TienCL"] = dr["TienCL"];
            g.StartEditing(g.Row, g.Cols["TienCL"].Index);
        }

        private void txtNguoiNop_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves input to the first grid cell; any other key is ignored.
            if (!(e.KeyCode == Keys.Return)) { return; }
            g.StartEditFirstCell(default);
        }

        /// <summary>
        /// Runs on a customer change, skipped during Loading and when the value equals MaKhachHang.
        /// The contract lookup is filtered by the new customer, and address, phone, currency and
        /// opening debt come from the customer row; with no row only address and phone are cleared.
        /// Outside Data mode the detail rows are cleared as well.
        /// </summary>
        private void cboMaKH_aaItemSelected(object sender, EventArgs e)
        {
            if (Loading)
            {
                return;
            }

            // Skip when triggered by SetEnableControl restoring the customer combo
            if (cboMaKH.SelectedValue != null && cboMaKH.SelectedValue.Equals(MaKhachHang))
            {
                return;
            }

            cboMaHopDong.AddParams("@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue);

            var drKhach = cboMaKH.SelectedRow;
            if (drKhach == null)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
            }
            else
            {
                txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, drKhach);
                txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, drKhach);


                cboMaTien.SelectedValue = Fields.ToText(drKhach["MaTien"], "");
                if (txtTienNo.Visible)
                {
                    txtTienNo.NumValue = LayTienDK();
                }
            }

            if (!(Mode == Status_Form.Data))
            {
                // Chi reload grid khi mode khac Data (tranh overwrite du lieu load tu DB)
                g.Redraw = false;
                // Redraw is off while the rows are cleared, rebound and reformatted, and the
                // finally block turns it back on even if a step throws.
                try
                {
                    Entity.ClearRows();

                    g.DataSource = dtItem;

                    FormatGrid();
                }
                finally
                {
                    g.Redraw = true;
                }
            }
        }

        /// <summary>
        /// Customer receivable with tomorrow's date as the cut-off, shown in the "Nợ cũ" box; the
        /// other arguments are fixed at 0 and "".
        /// </summary>
        private double LayTienDK()
        {
            return PosCongNo.GetValueNoDK_PhaiThu(TalriRo.DateUtils.SqlValue(DateTime.Today.AddDays(1)), cboMaKH.SelectedValue, 0, "");
        }

        /// <summary>
        /// Contract-level counterpart of LayTienDK through S10F_LayCongNoDK_PhaiThu_HopDong; null
        /// combo values are sent as empty strings and a missing row gives 0.
        /// </summary>
        private double LayTienDKHD()
        {
            string sql = "select dbo.S10F_LayCongNoDK_PhaiThu_HopDong(@MaKH, @MaHopDong, @Ngay)";
            var result = PrineVo.Db.QueryReturnTable(sql,
                "@MaKH", SqlDbType.NVarChar, cboMaKH.SelectedValue ?? "",
                "@MaHopDong", SqlDbType.NVarChar, cboMaHopDong.SelectedValue ?? "",
                "@Ngay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DateTime.Today.AddDays(1)));
            if (result.Rows.Count > 0)
                return Fields.ToDouble(result.Rows[0][0], 0);
            return 0;
        }

        /// <summary>
        /// Opens the cancel-offset form for the deposit held in the current row's Field2, the ID1
        /// written when the offset panel closed, and refreshes the receipt once that form closes; a
        /// row without an offset does nothing.
        /// </summary>
        private void btnHuyCanTru_Click(object sender, EventArgs e)
        {
            string ID2PT = CoreCols.GetString("Field2", g);
            if (string.IsNullOrEmpty(ID2PT))
            {
                return;
            }

            var f = new S05F_CanTruHoaDonPhieuThu(ID2PT);
            f.Owner = this;
            f.Show();
            f.AfterClose += () =>
            {
                btnRefresh_Click(sender, e);
            };
        }

        /// <summary>
        /// Shows the contract-level opening debt when the debt box is visible, replacing the
        /// customer-level value set by the customer handler.
        /// </summary>
        private void cboMaHopDong_aaItemChanged_1(object sender, EventArgs e)
        {
            if (txtTienNo.Visible)
            {
                txtTienNo.Text = Convert.ToString(LayTienDKHD());
            }
        }

        /// <summary>
        /// In edit mode a note naming the new fund goes into the current row's GhiChu. On a new
        /// form the counter switches between cash and bank receipts and the IDs are reloaded so the
        /// number follows the new series; the Counter check skips this before the counter is set.
        /// </summary>
        private void cboHinhThuc_aaItemChanged(object sender, EventArgs e)
        {
            if (Mode == Status_Form.Edit)
            {
                string strGhiChu = "Đổi loại hình thanh toán " + cboHinhThuc.SelectedValue;
                g.SetValue("GhiChu", strGhiChu);
            }
            else if (IsNewForm && Counter != null)
            {
                strHinhThuc = DbFuncs.IsTienMat(cboHinhThuc.SelectedValue) ? "TM" : "NH";
                if (DbFuncs.IsTienMat(strHinhThuc))
                {
                    Counter = ModCounter.PhieuThuTien;
                }
                else
                {
                    Counter = ModCounter.PhieuThuNganHang;
                }
                Entity.LoadIDs();
            }
        }

        /// <summary>
        /// Offsets the current invoice row against the customer's deposit receipts. The row must
        /// carry no offset yet (Field2 empty) and an invoice code, and the customer must be chosen;
        /// the order ID1 is read from S10T_SoTongHop by the invoice ID1. Open deposits are listed
        /// oldest first.
        /// </summary>
        private void BtnCanTru_Click(object sender, EventArgs e)
        {
            string id2pT = CoreCols.GetString("Field2", g);
            if (!id2pT.IsNullOrEmpty())
            {
                Msg.Warning("Hóa đơn đã được cấn trừ, không được sửa");
                return;
            }

            if (cboMaKH.IsEmpty)
            {
                Msg.Warning("Vui lòng chọn khách hàng trước");
                cboMaKH.Focus();
                return;
            }

            string ID1HoaDon = CoreCols.GetString("MaHD", g);
            if (string.IsNullOrEmpty(ID1HoaDon))
            {
                return;
            }

            string maHD2 = CoreCols.GetString("MaHD2", g);
            // The "as string" cast gives null when no ledger row matches, and that null is what
            // reaches the offset call.
            string ID1DonHang = PrineVo.Db.QueryScalar("select top 1 ID1Ref from S10T_SoTongHop with(nolock) where ID1=@ID1",
                                    "@ID1", SqlDbType.NVarChar, ID1HoaDon) as string;

            string maKh = cboMaKH.SelectedValue;
            double tienCL = CoreCols.GetDouble("TienCL", g);
            // Stays 0, so the default offset and the cap in the close handler both equal TienCL.
            double tienTT = 0;
            string sql = @"
SELECT a.ID2 AS ID2PT, a.NgayLap AS NgayLapPT, a.TongThanhToan AS TongThanhToanPT
    , a.ID1Ref AS ID1RefPT, a.ID2Ref AS ID2RefPT,a.ID1 AS ID1PT
    , a.TienDaTra TienDaCanTruPT, a.TienConNo TienConLaiPT, CONVERT(BIT, 0) Chon, @TienCL TienCanTruPT
FROM dbo.S10T_CongNoCT_PhaiThu a
WHERE a.NgayLap <= GETDATE()
AND(a.MaKH = @MaKH) AND a.LoaiCT in ('TTH') AND HetNo = 0 AND a.TienConNo > 0 and LaThuCoc = 1
ORDER BY NgayLapPT ASC

";

            var dt = PrineVo.Db.QueryReturnTable(sql, "@MaKH", SqlDbType.NVarChar, maKh, "@TienCL", SqlDbType.Float, tienCL);
            if (!(dt.Rows.Count > 0))
            {
                Msg.Info("Không tìm thấy phiếu thu nào để cấn trừ cho hóa đơn " + maHD2);
                return;
            }

            // The offset button is hidden while the deposit list is open. The close handler
            // shows it again.
            pnlDSPhieuThu.Toggle();
            QuickButtonVisible("btnCanTru", false);


            // Recomputes each deposit: the amount used is the grid's offsets pointing at it
            // through Field2 plus the amount already stored, and the remainder is the receipt
            // total minus that. Example: total 50,000,000, stored 20,000,000, none in the grid
            // gives 30,000,000 remaining; with TienCL 40,000,000 the default offset is 30,000,000.
            foreach (DataRow dr in dt.Rows)
            {
                string id1pT = CoreCols.GetString("ID1PT", dr);
                double tienDaCanTru = CoreCols.GetDouble("TienDaCanTruPT", dr);
                double tienConLai = CoreCols.GetDouble("TienConLaiPT", dr);

                double tongDaCanTru = DataUtil.Sum_Col(dtItem, "TienCanTru", $"Field2='{id1pT}'");
                // Neu phieu thu cu duoc mang sang tu loi cu, se lay tienDaCanTru da co
                if (tienDaCanTru > 0)
                {
                    tongDaCanTru += tienDaCanTru;
                }

                dr["TienDaCanTruPT"] = tongDaCanTru;
                // Tinh lai tienConLai tru di so da cat tru
                double tienDaTra = CoreCols.GetDouble("TongThanhToanPT", dr);
                double tienConLaiMoi = tienDaTra - tongDaCanTru;
                double tienCanTru = CoreCols.GetDouble("TienCanTru", g);
                dr["TienConLaiPT"] = tienConLaiMoi;

                // When the row already carries a TienCanTru, that amount is proposed as this
                // offset and added back to the deposit's remainder, so the list shows the state
                // before it.
                if (tienCanTru > 0)
                {
                    dr["TienCanTruPT"] = tienCanTru;
                    dr["TienDaCanTruPT"] = tongDaCanTru - tienCanTru;
                    dr["TienConLaiPT"] = tienConLaiMoi + tienCanTru;
                }
                else
                {
                    double tienCanTruMacDinh = tienCanTru > 0 ? tienCanTru : 0;
                    if (tienCanTruMacDinh <= 0)
                    {
                        tienCanTruMacDinh = tienCL - tienTT;
                    }

                    if (tienCanTruMacDinh > tienConLaiMoi)
                    {
                        tienCanTruMacDinh = tienConLaiMoi;
                    }

                    dr["TienCanTruPT"] = tienCanTruMacDinh;
                }
            }

            // Only Chon and TienCanTruPT can be edited; amounts use TienCL's number format and the
            // ID columns are hidden.
            gDSPTCoc.Redraw = false;
            try
            {
                gDSPTCoc.DataSource = dt;
                gDSPTCoc.SetFormatGrid("", 0);

                string strFormat = g.Column("TienCL").Format();

                gDSPTCoc.Column("ID1PT").AllowEdit(false).Display(false);
                gDSPTCoc.Column("ID2PT").AllowEdit(false).Display(true).Caption("Số phiếu");
                gDSPTCoc.Column("NgayLapPT").AllowEdit(false).Display(true).Caption("Ngày lập");
                gDSPTCoc.Column("TongThanhToanPT").AllowEdit(false).Display(true).Caption("Tiền phiếu thu").Format(strFormat);
                gDSPTCoc.Column("ID1RefPT").AllowEdit(false).Display(false);
                gDSPTCoc.Column("ID2RefPT").AllowEdit(false).Display(true).Caption("Ref");
                gDSPTCoc.Column("TienDaCanTruPT").AllowEdit(false).Display(true).Caption("Tiền đã cấn trừ").Format(strFormat);
                gDSPTCoc.Column("TienConLaiPT").AllowEdit(false).Display(true).Caption("Tiền còn lại").Format(strFormat);
                gDSPTCoc.Column("Chon").AllowEdit(true).Display(true).Caption("Chọn cấn trừ");
                gDSPTCoc.Column("TienCanTruPT").AllowEdit(true).Display(true).Caption("Tiền cấn trừ đợt này").Format(strFormat);
            }
            finally
            {
                gDSPTCoc.Redraw = true;
            }

            // Only one close handler stays attached; without detaching, the handler from an
            // earlier click would also run with its own invoice.
            if (canTruBeforeClose != null)
                pnlDSPhieuThu.BeforeClose -= canTruBeforeClose;
            // On close, each ticked deposit's amount is capped by its remainder and by TienCL,
            // then written to the grid's current row: Field2 gets the deposit ID1, Field3 its
            // number, Field1 and TienCanTru the amount, TienTT the rest of TienCL, and GhiChu a
            // note. The dsCanTru entry for the invoice is overwritten each time, so with several
            // ticked the last one processed is what stays. The offset button is shown again in
            // every case.
            canTruBeforeClose = new EventHandler(delegate (object ss1, EventArgs ee1)
            {
                var dt1 = gDSPTCoc.Table;
                var drs = dt1.Select("Chon=true");
                if (drs.Length > 0)
                {
                    foreach (var dr2 in drs)
                    {
                        string id1pT = CoreCols.GetString("ID1PT", dr2);
                        string id2pT = CoreCols.GetString("ID2PT", dr2);
                        double tienConLai = CoreCols.GetDouble("TienConLaiPT", dr2);

                        // Tran sổ sach:
                        // Nếu đợt trước tổng phiếu thu là 50tr, đã cấn trừ 20 tr (cấn 1 hóa đơn), thì đợt này cũng chỉ được cấn trừ đúng 30tr (cấn hóa đơn nốt)
                        double tienCanTru = CoreCols.GetDouble("TienCanTruPT", dr2);
                        if (tienCanTru > tienConLai)
                        {
                            tienCanTru = tienConLai;
                        }

                        // With tienTT at 0 this cap equals TienCL, so a deposit of 50,000,000
                        // against a 40,000,000 balance offsets 40,000,000 and leaves TienTT at 0.
                        double tIdMuonCan = tienCL - tienTT;
                        if (tienCanTru > tIdMuonCan)
                        {
                            tienCanTru = tIdMuonCan;
                        }

                        CoreCols.SetValue("Field2", g, id1pT);
                        CoreCols.SetValue("Field3", g, id2pT);
                        CoreCols.SetValue("Field1", g, tienCanTru);
                        CoreCols.SetValue("TienCanTru", g, tienCanTru);
                        CoreCols.SetValue("TienTT", g, CoreCols.GetDouble("TienCL", g) - tienCanTru);
                        CoreCols.SetValue("GhiChu", g, string.Format("Cần trừ [{0}] từ phiếu thu [{1}]", tienCanTru, id2pT));

                        if (!dsCanTru.ContainsKey(ID1HoaDon))
                        {
                            dsCanTru[ID1HoaDon] = new CanTruPhieuThuItem();
                        }

                        var item = dsCanTru[ID1HoaDon];
                        item.ID1HoaDon = ID1HoaDon;
                        item.ID1DonHang = ID1DonHang;
                        item.ID1PhieuThuCoc = id1pT;
                        item.TienCanTru = tienCanTru;
                    }
                }

                QuickButtonVisible("btnCanTru", true);
            });
            pnlDSPhieuThu.BeforeClose += canTruBeforeClose;
        }


        /// <summary>
        /// Disposes the designer container first, then lets the base form dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        global::System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Bottom bar totals: txtTienNo shows opening debt and stays hidden until SetEnableControl
        /// shows it; txtTongTien and txtTongThanhToan are filled by TinhTongTien.
        /// </summary>
        PrineVo.SydaraNumber txtTienNo;
        PrineVo.SydaraNumber txtTongThanhToan;
        PrineVo.SydaraNumber txtTongTien;
        System.Windows.Forms.Label lblHintChonLoaiPhieu;
        /// <summary>
        /// Slide-out list opened by BtnCanTru_Click; its BeforeClose event applies the ticked
        /// offsets shown in gDSPTCoc.
        /// </summary>
        PrineVo.Controls.Panels.SydaraSlider pnlDSPhieuThu;
        PrineVo.FlatGrid gDSPTCoc;


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(S05F_PhieuThuTien_TCN));
            this.txtTienNo = new PrineVo.SydaraNumber();
            this.txtTongThanhToan = new PrineVo.SydaraNumber();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.lblHintChonLoaiPhieu = new System.Windows.Forms.Label();
            this.pnlDSPhieuThu = new PrineVo.Controls.Panels.SydaraSlider();
            this.gDSPTCoc = new PrineVo.FlatGrid();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.pnlDSPhieuThu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gDSPTCoc)).BeginInit();
            this.SuspendLayout();
            //
            // pnlBottom
            //
            this.pnlBottom.Controls.Add(this.txtTienNo);
            this.pnlBottom.Controls.Add(this.txtTongThanhToan);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongThanhToan, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienNo, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            //
            // tabFormInfo
            //
            this.tabFormInfo.Location = new System.Drawing.Point(2, 222);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 412);
            //
            // tabPageInfo
            //
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 370);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            //
            // tabPageMore
            //
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 370);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            //
            // g
            //
            this.g.Location = new System.Drawing.Point(1, 2);
            this.g.Size = new System.Drawing.Size(1223, 338);
            //
            // pnTop
            //
            this.pnTop.Location = new System.Drawing.Point(31, 1);
            this.pnTop.Size = new System.Drawing.Size(1205, 48);
            //
            // pnMore
            //
            this.pnMore.Location = new System.Drawing.Point(251, 220);
            //
            // lblLineHeader
            //
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            //
            // txtTienNo
            //
            this.txtTienNo.aaForeColor = System.Drawing.Color.Gray;
            this.txtTienNo.aaLabelWidth = 68;
            this.txtTienNo.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTienNo.AllowEdit = false;
            this.txtTienNo.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTienNo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTienNo.BackColor = System.Drawing.Color.Transparent;
            this.txtTienNo.Font = new System.Drawing.Font("Segoe UI", 11.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTienNo.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTienNo.Label = "Nợ cũ";
            this.txtTienNo.Location = new System.Drawing.Point(401, 5);
            this.txtTienNo.Name = "txtTienNo";
            this.txtTienNo.Size = new System.Drawing.Size(221, 26);
            this.txtTienNo.TabIndex = 167;
            this.txtTienNo.Tag = "N";
            this.txtTienNo.Visible = false;
            //
            // txtTongThanhToan
            //
            this.txtTongThanhToan.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongThanhToan.aaLabelWidth = 131;
            this.txtTongThanhToan.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongThanhToan.AllowEdit = false;
            this.txtTongThanhToan.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongThanhToan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongThanhToan.BackColor = System.Drawing.Color.Transparent;
            this.txtTongThanhToan.Font = new System.Drawing.Font("Segoe UI", 11.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongThanhToan.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongThanhToan.Label = "Tổng tiền thu";
            this.txtTongThanhToan.Location = new System.Drawing.Point(920, 5);
            this.txtTongThanhToan.Name = "txtTongThanhToan";
            this.txtTongThanhToan.Size = new System.Drawing.Size(274, 26);
            this.txtTongThanhToan.TabIndex = 166;
            //
            // txtTongTien
            //
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 87;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongTien.Label = "Tiền thu";
            this.txtTongTien.Location = new System.Drawing.Point(621, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(270, 26);
            this.txtTongTien.TabIndex = 164;
            //
            // lblHintChonLoaiPhieu
            //
            this.lblHintChonLoaiPhieu.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.lblHintChonLoaiPhieu.AutoSize = true;
            this.lblHintChonLoaiPhieu.ForeColor = System.Drawing.Color.Red;
            this.lblHintChonLoaiPhieu.Location = new System.Drawing.Point(626, -5);
            this.lblHintChonLoaiPhieu.Name = "lblHintChonLoaiPhieu";
            this.lblHintChonLoaiPhieu.Size = new System.Drawing.Size(177, 20);
            this.lblHintChonLoaiPhieu.TabIndex = 321;
            this.lblHintChonLoaiPhieu.Tag = "s,l";
            this.lblHintChonLoaiPhieu.Text = "* Chọn loại phiếu thu tiền";
            this.ToolTip1.SetToolTip(this.lblHintChonLoaiPhieu, "TTH : Thu công nợ khách hàng (Cấn công nợ với khách hàng)\r\nTTK  : Thu các khoản khác (Không cấn trừ công nợ)\r\nTCN : Thu tiền khách hàng theo từng hóa đơn ( Cấn công nợ trên từng hóa đơn của khách)\r\n\r\n");
            this.lblHintChonLoaiPhieu.Visible = false;
            //
            // pnlDSPhieuThu
            //
            this.pnlDSPhieuThu.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.pnlDSPhieuThu.BackColor = System.Drawing.Color.White;
            this.pnlDSPhieuThu.Controls.Add(this.gDSPTCoc);
            this.pnlDSPhieuThu.Font = new System.Drawing.Font("Segoe UI Light", 9.25F);
            this.pnlDSPhieuThu.HideButtonLeft = true;
            this.pnlDSPhieuThu.Location = new System.Drawing.Point(10, 260);
            this.pnlDSPhieuThu.Margin = new System.Windows.Forms.Padding(0);
            this.pnlDSPhieuThu.Name = "pnlDSPhieuThu";
            this.pnlDSPhieuThu.Size = new System.Drawing.Size(890, 320);
            this.pnlDSPhieuThu.SlideDirection = PrineVo.SlideDirection.TopDown;
            this.pnlDSPhieuThu.Style = MetroFramework.MetroColorStyle.Teal;
            this.pnlDSPhieuThu.TabIndex = 319;
            this.pnlDSPhieuThu.Title = "Chọn phiếu thu để cấn trừ";
            this.pnlDSPhieuThu.UseCustomBackColor = true;
            this.pnlDSPhieuThu.UseSelectable = true;
            this.pnlDSPhieuThu.UseStyleColors = true;
            this.pnlDSPhieuThu.Visible = false;
            //
            // gDSPTCoc
            //
            this.gDSPTCoc.aaColNotNull = "";
            this.gDSPTCoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.gDSPTCoc.ExtendLastCol = true;
            this.gDSPTCoc.Location = new System.Drawing.Point(2, 42);
            this.gDSPTCoc.Name = "gDSPTCoc";
            this.gDSPTCoc.Size = new System.Drawing.Size(884, 276);
            this.gDSPTCoc.TabIndex = 98;
            //
            // S05F_PhieuThuTien_TCN
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Controls.Add(this.pnlDSPhieuThu);
            this.Name = "S05F_PhieuThuTien_TCN";
            this.Text = "S05F_PhieuThuTien";
            this.Load += new System.EventHandler(this.S05F_PhieuThuTien_Load);
            this.Resize += new System.EventHandler(this.S05F_PhieuThuTien_TCN_Resize);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.Controls.SetChildIndex(this.pnlDSPhieuThu, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.pnlDSPhieuThu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gDSPTCoc)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        // Biến static vẫn giữ nguyên để nhớ trạng thái từ TM sang NH và ngược lại
        public static string strLoaiPT = "TCN";   // Ban dau khoi tao
    }
}

/*
 * Runs a service-invoice document form: header fields declared by attributes, a grid `g` of lines,
 * a scan box that adds lines, and bottom totals that `TinhTongTien` rebuilds from grid subtotals
 * after every line change. Choosing the buyer in `cboMaKH2` fills the contact fields and sets the
 * debtor in `cboMaKH`. That debtor drives the credit-limit check, the old-debt lookup, the
 * price-history lookup and the purchase history. On save, `BeforeSave` validates and computes
 * `ghiSoOnSave`; `GetDataForSave` stamps the header and lines. `Save` writes
 * `S04T_HOADONBAN_INFO`, then `S04T_HOADONBAN_ITEM`, then posts the document with a flag taken
 * from `ghiSoOnSave`, which `AfterSave` also reads. `AfterEdit` loads `TienDaTra`, which then
 * locks fields and guides `BeforeSave` and the buyer handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using TalriRo;
using PrineVo;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using PrineVo.Controls;
using PrineVo.Menus;
using System.Data;
using WelteRex;
using EvteRo.Lookup.Handlers;
using EvteRo.DataSync;
using EvteRo.BanHang.BanLeV2;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using EvteRo.Pos_ThuChi;
using EvteRo.Pos_Kho;

namespace EvteRo.BanHang
{
    /// <summary>
    /// Menu-registered form whose `entity` (a `HoaDonDichVuEntity`) holds the header row
    /// `drInfo`/`dtInfo` and the line table `dtItem` bound to grid `g`; every line is tied to the
    /// header by `ID1`.
    /// </summary>
    [MenuForm("S04F_HoaDonDichVu")]
    public class S04F_HoaDonDichVu : SydaraChungTu
    {
        #region Properties
        /// <summary>
        /// Buyer combo; its item change runs `cboMaKH_aaItemChanged`, which reads this combo and
        /// then sets the debtor combo below.
        /// </summary>
        [FieldTLeft("MaKH2", typeof(LookupKhachHang), Label = "Người mua", Width = FieldWidth.Normal2)]
        public SydaraComboBox cboMaKH2 { get; set; }

        [FieldTLeft("MaKH", typeof(LookupKhachHang), Label = "Người nợ", Width = FieldWidth.Normal2)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("TenKH", Label = "Tên KH", Width = FieldWidth.Normal2)]
        public TextEditor txtTenKH { get; set; }

        [FieldTLeft("DiaChi", Label = "Địa chỉ", Width = FieldWidth.Normal2)]
        public TextEditor txtDiaChi { get; set; }
        [FieldTLeft("DienThoai", Label = "Điện thoại", Width = FieldWidth.Normal1)]
        public TextEditor txtDienThoai { get; set; }

        /// <summary>
        /// Price list read by the scan box through `GetSelectedMaBG` at lookup time. The buyer
        /// handler overwrites it only when the customer record carries a `MaBG`.
        /// </summary>
        [FieldTLeft("MaBG", typeof(LookupBangGiaSi), Label = "Bảng giá", Width = FieldWidth.Normal1)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldTLeft("NVGiaoHang", typeof(LookupNhanVien), Label = "NV dịch", Width = FieldWidth.Normal1)]
        public SydaraComboBox cboNVGiaoHang { get; set; }

        [FieldTLeft("MaNVKD", typeof(LookupNhanVien), Label = "NV KD", Width = FieldWidth.Normal1)]
        public SydaraComboBox cboMaNVKD { get; set; }
        /// <summary>
        /// Default warehouse. It is stamped on new grid rows and on any saved line whose `MaKho` is
        /// empty; changing it runs `PosKhos.ProcessChangeKho` over the grid.
        /// </summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Normal1)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Normal2)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Normal2)]
        public TextEditor txtID2 { get; set; }
        /// <summary>
        /// Both pickers bind to `NgayLap`. This one holds the date, `dtpGioLap` holds the time of
        /// day, and the validated handlers merge the two back into `dtpNgayLap`.
        /// </summary>
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Normal2)]
        public DateEditor dtpNgayLap { get; set; }
        [FieldTRight("NgayLap", Label = "Giờ lập", Width = FieldWidth.Normal2)]
        public DateEditor dtpGioLap { get; set; }
        /// <summary>
        /// Header discount percent. `DoSetEnableControl` makes exactly one of this box and
        /// `txtTienCKMaster` editable, chosen by `ApTheoTyLeCKMaster`. Validating either box
        /// recomputes the discount through `CalculateTienCK`.
        /// </summary>
        [FieldTRight("CK", Label = "% CK", Width = FieldWidth.Normal1)]
        public SydaraNumber txtCK { get; set; }
        [FieldTRight("TienCKMaster", Label = "", Width = FieldWidth.Normal1)]
        public SydaraNumber txtTienCKMaster { get; set; }
        /// <summary>
        /// Tax rate combo. Its `SelectedName` is parsed as a number and used as the VAT rate for
        /// new grid rows.
        /// </summary>
        [FieldTRight("ThueSuat", Label = "Thuế suất", Width = FieldWidth.Normal1)]
        public SydaraComboBox cboThueSuat { get; set; }
        /// <summary>
        /// Not editable; `TinhTongTien` overwrites it with the grid's `TienVAT` subtotal.
        /// </summary>
        [FieldTRight("TienThue", Label = "", Width = FieldWidth.Normal1, Editable = false)]
        public SydaraNumber txtTienThue { get; set; }
        /// <summary>
        /// Document status. When `AR_QuanLyTinhTrang_HDS` is on, the selected row's `GhiSo` flag
        /// decides `ghiSoOnSave` and whether the receipt button shows.
        /// </summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Normal2)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBLeft("SoHoaDon", Label = "Số H.Đơn", Width = FieldWidth.Normal2)]
        public TextEditor txtSoHoaDon { get; set; }

        [FieldBLeft("SoSeri", Label = "Số seri", Width = FieldWidth.Normal2)]
        public TextEditor txtSoSeri { get; set; }
        [FieldBLeft("NgayHoaDon", Label = "Ngày HĐ", Width = FieldWidth.Normal2)]
        public DateEditor dtpNgayHoaDon { get; set; }
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Normal2)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Normal2)]
        public TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Normal2)]
        public TextEditor txtField3 { get; set; }
        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.Normal2)]
        public TextEditor txtField4 { get; set; }
        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.Normal2)]
        public TextEditor txtField5 { get; set; }
        [FieldBLeft("MaHopDong", Label = "Tên đơn hàng", Width = FieldWidth.Normal2)]
        public TextEditor txtMaHopDong { get; set; }

        [FieldBRight("NgayTT", Label = "Ngày thanh toán", Width = FieldWidth.Normal2)]
        public DateEditor dtpNgayTT { get; set; }
        /// <summary>
        /// Read-only source order references; only `frmDDH_SelectItem` fills them.
        /// </summary>
        [FieldBRightReadOnly("ID1Ref", Label = "Mã đơn hàng", Width = FieldWidth.Normal2)]
        public TextEditor txtID1Ref { get; set; }
        [FieldBRightReadOnly("ID2Ref", Label = "Số đơn hàng", Width = FieldWidth.Normal2)]
        public TextEditor txtID2Ref { get; set; }
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Normal2)]
        public SydaraComboBox cboMaTien { get; set; }
        /// <summary>
        /// Payment-terms combo. Its row's `SoNgayTT` is added to `NgayLap` to give `NgayTT`.
        /// </summary>
        [FieldBRight("MaKHTT", typeof(LookupKHTT), Label = "Đ.Khoản TT", Width = FieldWidth.Normal2)]
        public SydaraComboBox cboMaKHTT { get; set; }
        [FieldBRight("MaNVLap", typeof(LookupNhanVien), Label = "NV lập phiếu", Width = FieldWidth.Normal2)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width =FieldWidth.Normal2)]
        public TextEditor txtMaCNBP { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Normal2)]
        public AdaCheckBox chkKhoaSo { get; set; }

        /// <summary>
        /// Set by `BeforeSave` on every successful check. `Save` passes 0 to `GhiSo` when it is
        /// true and 1 when it is false, and `AfterSave` shows the receipt button only when it is
        /// true.
        /// </summary>
        private bool ghiSoOnSave = true;
        /// <summary>
        /// Loaded only by `AfterEdit`, so it stays 0 on new forms and the checks that depend on it
        /// do not fire there.
        /// </summary>
        private double TienDaTra = 0;

        /// <summary>
        /// Lists the attribute-field panels the base form lays out: the general panel plus three
        /// bottom panels.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            var rt = new List<FieldCategory>();
            rt.Add(FieldCategory.General);
            rt.Add(FieldCategory.Bottom_Left);
            rt.Add(FieldCategory.Bottom_Right);
            rt.Add(FieldCategory.BottomOnlyRight);
            return rt;
        }

        #endregion
        /// <summary>
        /// Opens an empty, non-copied document by passing an empty `ID1` and `copy` false.
        /// </summary>
        public S04F_HoaDonDichVu()
            : this("", false)
        {

        }

        /// <summary>
        /// Grid handlers are attached before the entity exists. They read `entity` only when rows
        /// are added or edited, which happens after construction.
        /// </summary>
        public S04F_HoaDonDichVu(string ID1, bool copy)
        {
            InitializeComponent();
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;
            g.Click += g_Click;
            entity = new HoaDonDichVuEntity(ID1, copy);
        }


        #region Khởi Tạo & xử lí Event
        /// <summary>
        /// Wires header events, grid combo editors, the row binder and the scanner. It ends with
        /// `visibletaothu`, so the receipt button matches the loaded status.
        /// </summary>
        protected override void Setupform()
        {
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboNVGiaoHang);

            cboTrangThaiCT.UseStatus = true;
            cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiCT);

            // The buyer combo `cboMaKH2`, not `cboMaKH`, raises `cboMaKH_aaItemChanged`; that
            // handler then sets `cboMaKH`.
            cboMaKH2.aaItemChanged +=  cboMaKH_aaItemChanged;
            dtpNgayLap.Validated +=  dtpNgayLap_Validated;
            dtpGioLap.Validated +=  dtpGioLap_Validated;
      
            cboThueSuat.aaItemChanged +=  cboThueSuat_aaItemChanged;
            txtCK.Validated +=  txtCK_Validated;
            txtTienCKMaster.Validated +=  TxtTienCKMaster_Validated;
            
            cboTrangThaiCT.aaItemChanged +=  cboTrangThaiCT_aaItemChanged;
            cboMaKHTT.aaItemChanged +=  cboMaKHTT_aaItemChanged;
            cboMaKho.aaItemChanged +=   cboMaKho_aaItemChanged;
            txtGhiChu.KeyDown +=  txtGhiChu_aaKeyDown;
      
            // Both boxes are declared with an empty `Label`, so their label width is set to zero.
            txtTienCKMaster.aaLabelWidth = 0;
            txtTienThue.aaLabelWidth = 0;

            // Picking an item in the grid's `MaBienThe` editor calls `sfBarcode_aaItemSelected`
            // with the chosen row.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupDVTMaHang.ComboGrid_DVT(g, Cols.TenDVT);
            // The price-history lookup is filtered by the debtor combo `cboMaKH`, not by the
            // buyer.
            g.RegisterComboEditor("GiaBan", "LookupLichSuGiaBan", cbo => cbo.AddParams("@MaKH", System.Data.SqlDbType.NVarChar, cboMaKH));
            g.RegisterComboEditor("CK", "LookupLichSuCk", null);

            // The row binder receives the warehouse and debtor combos, so it can price and
            // stock-check each bound row against the current header choices.
            g.RowBinder = new HangHoaBanRowBinder(g, cboMaKho, cboMaKH, Cols.GiaBan);

            lblTonKho.Bind(g, cboMaKho);

            SetupScanBox();
            visibletaothu();
        }

        /// <summary>
        /// Adds the receipt-creation button, which opens `ctmMenuBottom` with its cash and bank
        /// items, and the purchase-history button.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var rt = base.GetToolbarButtons();
            rt.Add(ButtonEvent.WithClick("btnMenuBottom", "Tạo phiếu thu", btnMenuBottom_Click, btn => { btn.ContextMenuStrip = ctmMenuBottom; }));            
            rt.Add(ButtonEvent.WithClick("btnTransaction", "Lịch sử mua hàng", btnTransaction_Click));
            return rt;
        }

        private void btnTransaction_Click(object sender, EventArgs e)
        {
            // Shows the recent sale transactions of the debtor in `cboMaKH`.
            PosBanHangs.Top10GiaoDichBan(this, cboMaKH.SelectedValue);
        }

        /// <summary>
        /// Resets a new document: clears the debtor and tax rate, dates the invoice now, and fills
        /// the branch code and the creating employee from the current user.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboThueSuat.SelectedValue = string.Empty;
            dtpNgayHoaDon.Value = DateTime.Now;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;            
            cboMaKH2.Focus();

            Utils.Run(() => PrineVo.Core.DataFuncs.SysList.Populate(this));
            // The header row starts with `NoCu` 0 and a null `MaHopDong`, so a new or copied
            // document does not keep an old debt or contract value.
            CoreCols.SetValue(Cols.NoCu, entity.drInfo, 0);
            CoreCols.SetValue(Cols.MaHopDong, entity.drInfo, DBNull.Value);
            // Receipts need a saved invoice, so the button stays hidden until `AfterSave` decides.
            QuickButtonVisible("btnMenuBottom", false);
            // The scan box gets focus last, which overrides the earlier `cboMaKH2.Focus()` call.
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;

        }

        /// <summary>
        /// After a load in read-only mode, the stored `TienHang` is compared with the grid's
        /// `TienHang` subtotal. On a mismatch, totals are recomputed and written back to both the
        /// database and `drInfo`. Example: stored 900, grid lines summing to 1000; `TinhTongTien`
        /// sets the box to 1000, the UPDATE stores 1000 with the four other totals, and `drInfo`
        /// matches the database again.
        /// </summary>
        protected override void OnItemLoaded()
        {
            base.OnItemLoaded();
            if (Mode == Status_Form.ReadOnly)
            {
                var tienHang = g.GetSubTotal(Cols.TienHang);
                if (txtTienHang.NumValue != tienHang)
                {
                    TinhTongTien();
                    if (!string.IsNullOrEmpty(entity.ID1))
                    {
                        // Single quotes in `ID1` are doubled so the value stays inside the quoted
                        // SQL literal. `FormattableString.Invariant` writes the amounts with a dot
                        // decimal separator whatever the UI culture.
                        var id1 = entity.ID1.Replace("'", "''");
                        var sql = FormattableString.Invariant($@"
                            UPDATE S04T_HOADONBAN_INFO
                            SET TienHang = {txtTienHang.NumValue},
                                TongTien = {txtTongTien.NumValue},
                                TienThue = {txtTienThue.NumValue},
                                TienCK = {txtTienCK.NumValue},
                                TienCKMaster = {txtTienCKMaster.NumValue}
                            WHERE ID1 = '{id1}'");
                        Db.ExecNonQuery(sql);
                    }
                    // The in-memory header row gets the same five totals as the UPDATE, so later
                    // saves or exports do not carry the stale ones.
                    CoreCols.SetValue(Cols.TienHang, entity.drInfo, txtTienHang.NumValue);
                    CoreCols.SetValue(Cols.TongTien, entity.drInfo, txtTongTien.NumValue);
                    CoreCols.SetValue(Cols.TienThue, entity.drInfo, txtTienThue.NumValue);
                    CoreCols.SetValue(Cols.TienCK, entity.drInfo, txtTienCK.NumValue);
                    CoreCols.SetValue(Cols.TienCKMaster, entity.drInfo, txtTienCKMaster.NumValue);
                }
                else
                {
                    // Totals are still rebuilt from the grid when `TienHang` matches, so tax and
                    // discount boxes reflect the loaded lines.
                    TinhTongTien();
                }
            }
        }

        protected override void EditMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
            // Puts the cursor on the first grid cell so editing can start straight after the load.
            SelectFirstGridCellAfterLoad();
        }

        /// <summary>
        /// Checks run in order, and the first failure stops the save: credit limit, field
        /// validation, book lock (new documents only), then for edits the paid-amount and status
        /// rules. Only after `base.BeforeSave` passes are the save rows filled and `ghiSoOnSave`
        /// computed.
        /// </summary>
        protected override bool BeforeSave()
        {
            // A true result from the credit-limit check blocks the save. The amount tested is
            // `txtTongTienPhaiTra`, i.e. old debt plus this invoice's total.
            if (PosBanHangs.CheckHanMucCongNo(cboMaKH.SelectedValue, txtTongTienPhaiTra.NumValue))
                return false;
            var msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }
            // New documents are checked for the book lock here; existing ones are checked earlier,
            // in `PreEdit`.
            if (IsNewForm)
            {
                if (entity.CheckKhoaSo())
                    return false;
            }
            if (!IsNewForm)
            {
                // Example: `TienDaTra` 500 against a `TongTien` of 400 blocks the save. With
                // `TienDaTra` 0 the check is skipped entirely.
                if (TienDaTra > 0 && TienDaTra > txtTongTien.NumValue)
                {
                    Msg.Warning("Tiền đã trả lớn hơn tổng tiền, vui lòng kiểm tra lại");
                    return false;
                }
                if (PosThietLap.AR_QuanLyTinhTrang_HDS)
                {
                    // Đã phát sinh thanh toán => không được về trạng thái chưa ghi sổ
                    if (TienDaTra > 0 && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null
                        && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                    {
                        Msg.Warning("Đã tạo phiếu thu, không được phép chuyển trạng thái về " + CoreCols.GetString("Name", cboTrangThaiCT.SelectedRow));
                        return false;
                    }
                }
            }
            // The base checks run after the form's own checks, and `GetDataForSave` runs only when
            // every check has passed.
            if (!base.BeforeSave()) return false;
            GetDataForSave();

            // True when status management is off, the status is empty or no row is selected;
            // otherwise it takes the selected status row's `GhiSo` flag. Example: management on
            // and a status whose `GhiSo` is false gives false, so `Save` posts with flag 1 and the
            // receipt button stays hidden.
            ghiSoOnSave = !(PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null)
                || CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false);

            return true;
        }

        /// <summary>
        /// An empty currency falls back to the system's base currency. `TyGia` takes the currency
        /// combo's `aaValueName` when multi-currency is on, and "1" otherwise.
        /// </summary>
        protected override void PrepareSaveData()
        {
            if (cboMaTien.IsEmpty)
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            dtInfo.Rows[0]["TyGia"] = EvteRo.PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
        }

        /// <summary>
        /// If a new document's `ID1` was already taken, `LoadIDs` assigns fresh IDs and the lines
        /// are re-stamped before anything is written. The header is written before the lines, and
        /// posting runs last on the same `db` executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (entity.IsNewMode && db.IsExists(TableNames.S04T_HOADONBAN_INFO, Cols.ID1, entity.ID1))
            {
                var oid1 = entity.ID1;
                entity.LoadIDs();
                // Only rows that pass `CanAccess` get the new `ID1`; the log line records the old
                // and new IDs.
                foreach (DataRow row in dtItem.Rows)
                {
                    if (row.CanAccess())
                        row["ID1"] = entity.ID1;
                }
                log.Info("[{0}] Newmode but exists, increased {1}", oid1, entity.ID1);
            }

            db.ExecUpdate(TableNames.S04T_HOADONBAN_INFO, Cols.ID1, dtInfo);
            db.ExecUpdate(TableNames.S04T_HOADONBAN_ITEM, Cols.ID, dtItem);

            entity.GhiSo(db, VCTypes.HoaDonSi, VCTypes.HoaDonSi, ghiSoOnSave ? 0 : 1);
        }

        /// <summary>
        /// Uses the flag `BeforeSave` computed for this save, so a status without `GhiSo` keeps the
        /// receipt button hidden.
        /// </summary>
        protected override void AfterSave()
        {
            QuickButtonVisible("btnMenuBottom", ghiSoOnSave);
        }

        /// <summary>
        /// Fills the header and line rows just before saving. When `CongNoHDS` is on, the old debt
        /// is refreshed first, so it matches the current debtor and date.
        /// </summary>
        private void GetDataForSave()
        {
            if (PosThietLap.CongNoHDS) LoadNoCu();
            dtInfo.Rows[0][Cols.ID1] = entity.ID1;
            dtInfo.Rows[0][Cols.ID2] = entity.ID2;
            dtInfo.Rows[0]["isExport"] = false;
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["SiLe"] = 0;
            // Creation time, the system time `NgayHT` and the type code "HDDV" are set only for
            // new documents, so edits keep their original values.
            if (entity.IsNewMode)
            {
                dtInfo.Rows[0]["ThoiGianLap"] = DateTime.Now;
                dtInfo.Rows[0]["NgayHT"] = DateTime.Now;
                dtInfo.Rows[0]["LoaiCT"] = "HDDV";
            }

            var defaultKho = cboMaKho.SelectedValue;
            var tienhang = 0.0;
            var tienhang1 = 0.0;
            // Each accessible line gets the header `ID1`, `Huy` 0, the header warehouse when its
            // own is empty, and `TenHang2` copied from `TenHang`. Its `TienHang` and `ThanhTien`
            // are summed along the way.
            foreach (DataRow ctRow in dtItem.Rows)
            {
                if (ctRow.CanAccess())
                {
                    ctRow[Cols.ID1] = entity.ID1;
                    ctRow[Cols.Huy] = 0;
                    if (string.IsNullOrEmpty(ctRow[Cols.MaKho].ToText())) ctRow[Cols.MaKho] = defaultKho;
                    CoreCols.SetValue(Cols.TenHang2, ctRow, TalriRo.CoreCols.GetString(Cols.TenHang, ctRow));
                    tienhang += TalriRo.CoreCols.GetDouble(Cols.TienHang, ctRow);
                    tienhang1 += TalriRo.CoreCols.GetDouble(Cols.ThanhTien, ctRow);

                }
            }
            // The line sums replace a box only when the box is 0 and the sum is positive. Example:
            // `txtTienHang` 0 with lines summing to 1500 becomes 1500, while a non-zero box is
            // left as it is.
            if (txtTienHang.NumValue == 0 && tienhang > 0)
            {
                txtTienHang.NumValue = tienhang;
            }
            if (txtTongTien.NumValue == 0 && tienhang1 > 0)
            {
                txtTongTien.NumValue = tienhang1;
            }
            // When provisional cost pricing is on, `GiaVon` is bound on the grid using the
            // header's `NgayLap`.
            if (PosThietLap.AR_ApGiaVonTamTinh_HDS)
                PosUIHelper.BindGiaVonTamTinh(g, TalriRo.CoreCols.GetDateTime(Cols.NgayLap, dtInfo.Rows[0]), Cols.GiaVon, false);
        }

        /// <summary>
        /// Asks `PosCongNo.GetNoCuHDS` for the debtor's old debt as of `NgayLap`, excluding this
        /// `ID1`, and writes it to both the box and the header row. Writing the box also raises
        /// `txtNoCu_aaTextChanged`, which updates the amount due.
        /// </summary>
        public void LoadNoCu()
        {
            if (!PosThietLap.CongNoHDS) return;
            string ngaylap = "";
            // For existing documents, a failure while formatting the date is swallowed and leaves
            // `ngaylap` as an empty string.
            if (!entity.IsNewMode)
            {
                try
                {
                    ngaylap = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                catch
                {
                }
            }
            else
            {
                ngaylap = dtpNgayLap.Value.ToString("yyyy-MM-dd HH:mm:ss");
            }
            var noCu = PosCongNo.GetNoCuHDS(ngaylap, cboMaKH.SelectedValue, entity.ID1);
            txtNoCu.NumValue = noCu;
            dtInfo.Rows[0][Cols.NoCu] = noCu;
        }

        /// <summary>
        /// Returns all problems joined with line breaks; an empty string means the data passed.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var msg = "";
            if (PosThietLap.AR_QuanLyTinhTrang_HDS)
            {
                if (cboTrangThaiCT.SelectedValue.IsNullOrEmpty() || cboTrangThaiCT.SelectedRow == null)
                    msg += "Bạn phải chọn trạng thái chứng từ.\r\n";
            }
            msg += PosBanHangs.CheckBeforeSave(txtID2, cboMaKH, cboMaKho, entity.dtItem,
                    dtpNgayLap, cboMaBG, VCTypes.HoaDonSi);
            return msg;
        }

        /// <summary>
        /// Editing is refused when the books are locked or `GetPTOfHDBS` returns a receipt number
        /// for this invoice.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
                return false;

            string sophieuthu = PosBanHangs.GetPTOfHDBS(entity.ID1);
            if (!string.IsNullOrEmpty(sophieuthu))
            {
                Msg.Warning($"Đã tạo phiếu thu cho hóa đơn này. Số phiếu thu: {sophieuthu},  không được phép chỉnh sửa ");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Once any amount is recorded as paid, the debtor, date, time and customer-paid boxes are
        /// locked. The buyer handler also stops changing the debtor while `TienDaTra` is above
        /// zero.
        /// </summary>
        protected override void AfterEdit()
        {
            TienDaTra = PosBanHangs.GetTienDaTraHDS(entity.ID1);
            if (TienDaTra > 0)
            {
                cboMaKH.Enabled = false;
                dtpNgayLap.AllowEdit = false;
                dtpGioLap.Enabled = false;
                txtTienKhachDua.AllowEdit = false;
            }
        }

        /// <summary>
        /// Deletion is blocked under a book lock; otherwise `DeleteHDSi` gets both IDs and
        /// `DoClose` to close the form afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
                return;
            PosBanHangs.DeleteHDSi(entity.ID1, entity.ID2, DoClose);
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            PrintBC();
        }
        /// <summary>
        /// Exports the same derived header table that printing uses.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dtInfo = PopulateDtInfo();
            ShowExport(dtInfo, "HoaDonBanSi");
        }

        private void SetDataControl()
        {
            Utils.Run(() =>
            {
                var listDCGiaoHang = DanhMucs.GetListDCGiaoHang(entity.drInfo["MaKH"].ToText());
            });
            // The time picker shows the stored `NgayLap`, so its time of day is the time the
            // document was created.
            dtpGioLap.Value = entity.drInfo["NgayLap"].ToDateTime();
        }

        /// <summary>
        /// Control state may be changed from a non-UI thread, so the work is marshalled with
        /// `Invoke` when needed.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (InvokeRequired)
            {
                Invoke((MethodInvoker)(() => DoSetEnableControl(IsEnable)));
            }
            else
            {
                DoSetEnableControl(IsEnable);
            }
        }

        /// <summary>
        /// The total boxes, the creating employee and the lock checkbox stay disabled whatever
        /// `IsEnable` is. Only the scan area follows `IsEnable`, and visibility follows the
        /// settings flags.
        /// </summary>
        private void DoSetEnableControl(bool IsEnable)
        {
            // (An toàn khi null)
            if (cboMaNVLap != null) cboMaNVLap.Enabled = false;
            if (grpBarcode != null) grpBarcode.Enabled = IsEnable;
            if (scanBox != null) scanBox.ReadOnly = !IsEnable;
            if (lblTonKho != null) lblTonKho.Visible = PosThietLap.ViewTonKhoHDS;
            if (txtTongTien != null) txtTongTien.AllowEdit = false;
            if (txtTienThue != null) txtTienThue.AllowEdit = false;
            if (txtNoCu != null) txtNoCu.AllowEdit = false;
            if (txtTongTienPhaiTra != null) txtTongTienPhaiTra.AllowEdit = false;
            if (txtTienHang != null) txtTienHang.AllowEdit = false;
            if (txtTienCK != null) txtTienCK.AllowEdit = false;
            if (chkKhoaSo != null) chkKhoaSo.Enabled = false;
            PosUIHelper.EnableControlNVu(PosThietLap.IsQLDonHang, txtID1Ref, txtID2Ref, txtMaHopDong);

            PosUIHelper.EnableControlNVu(PosThietLap.QLDaTienTe, cboMaTien);
            if (txtTienKhachDua != null) txtTienKhachDua.Visible = !PosThietLap.HDSiHideTienCoc;
            if (txtNoCu != null) txtNoCu.Visible = PosThietLap.CongNoHDS;
            // Exactly one discount input is editable: the percent when `ApTheoTyLeCKMaster` is on,
            // the amount otherwise.
            if (txtTienCKMaster != null) txtTienCKMaster.AllowEdit = !PosThietLap.ApTheoTyLeCKMaster;
            if (txtCK != null) txtCK.AllowEdit = PosThietLap.ApTheoTyLeCKMaster;
            visibletaothu();
        }

        /// <summary>
        /// Acts only in view mode. The receipt button is hidden when status management is on and
        /// the status is empty or lacks `GhiSo`, and shown otherwise.
        /// </summary>
        private void visibletaothu()
        {
            if (entity.IsViewMode)
            {
                bool visbV = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS && (cboTrangThaiCT.IsEmpty || !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false)))
                {
                    visbV = false;
                }
                QuickButtonVisible("btnMenuBottom", visbV);
            }
        }

        /// <summary>
        /// Sets up the sum row first, then applies the saved grid layout named after this form.
        /// </summary>
        protected override void FormatGrid()
        {
            PosBanHangs.FormatSumTotal(g);
            g.SetFormatGrid("S04F_HoaDonDichVu.g");
        }
        /// <summary>
        /// Builds a two-table dataset named `dtInfo`/`dtItem` for the report chosen by the form's
        /// `Name`. The line table is a copy, so `FillHangHoaExtra` changes it without touching the
        /// bound grid table.
        /// </summary>
        private void PrintBC()
        {
            DataSet ds = new DataSet();
            DataTable dtItem = entity.dtItem.Copy();
            dtItem.TableName = "dtItem";
            DanhMucs.FillHangHoaExtra(dtItem);
            DataTable dtInfo = PopulateDtInfo();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtItem);
            ShowReport(this, ds, Name);
        }

        /// <summary>
        /// Builds the print/export header from `entity.dtInfo` plus derived amounts and their
        /// spelled-out text. Example: `TongTien` 1000, `TienCK` 100, `TienKhachDua` 300, `NoCu` 200
        /// gives `TongTienPhaiTra2` 700, `TienPhaiThu` 600 and `TongTienCoNoCu` 900.
        /// </summary>
        private DataTable PopulateDtInfo()
        {
            var tenNVLap = cboMaNVLap.aaValueName;
            // When the combo has no name, the creator's name is looked up in `s00t_khachhang` by
            // the stored `MaNVLap`.
            if (cboMaNVLap.aaValueName.IsNullOrEmpty())
            {
                tenNVLap = DataUtil.getDataColFrmOneField("s00t_khachhang", Cols.MaKH, CoreCols.GetString(Cols.MaNVLap, entity.drInfo), Cols.TenKH_V);
            }
            var tienPhaiTra2 = txtTongTien.NumValue - txtTienKhachDua.NumValue;
            var tienPhaiThu = (txtTongTien.NumValue - txtTienCK.NumValue) - txtTienKhachDua.NumValue;
            var tongTienCoNoCu = (txtTongTien.NumValue + txtNoCu.NumValue) - txtTienKhachDua.NumValue;

            var builder = ExportTableBuilder.WithInfo(entity.dtInfo);
            builder.WithNgayThangNam(0, false);
            DataTable dtInfo = builder
                .WithTienBangChu(0, Cols.TongTien)
                .WithSetValue(Cols.NgayHT, CoreCols.GetDateTime(Cols.NgayHT, entity.drInfo))
                .WithSetValue(Cols.NoCu, txtNoCu.NumValue)
                .WithAddColumn("TienCKInfo", typeof(double), entity.drInfo[Cols.TienCKMaster])
                .WithAddColumn("TenNVLap", tenNVLap)
                .WithAddColumn("TenNVGH", cboNVGiaoHang.aaValueName)
                .WithAddColumn("TenNVKD", cboMaNVKD.aaValueName)
                .WithAddColumn("TongTienBangChu", DataUtil.TranslateToText(txtTongTien.NumValue))
                .WithAddColumn("TongTienPhaiTra", typeof(double), txtTongTienPhaiTra.NumValue)
                .WithAddColumn("TienBangChu", DataUtil.TranslateToText(txtTongTienPhaiTra.NumValue))
                .WithAddColumn("TienPhaiThu", typeof(double), tienPhaiThu)
                .WithAddColumn("TienPhaiThuBangChu", DataUtil.TranslateToText(tienPhaiThu))
                .WithAddColumn("TongTienPhaiTra2", typeof(double), tienPhaiTra2)
                .WithAddColumn("TienPhaiTra2BangChu", DataUtil.TranslateToText(tienPhaiTra2))
                .WithAddColumn("TongTienCoNoCu", typeof(double), tongTienCoNoCu)
                .WithAddColumn("TongTienCoNoCuBangChu", DataUtil.TranslateToText(tongTienCoNoCu))
                .Build();
            dtInfo.TableName = "dtInfo";
            return dtInfo;
        }

        /// <summary>
        /// New grid rows start with all flags false, every amount 0, and a quantity of 1 only if
        /// none was given. Each row gets the header `ID1` and warehouse, then default VAT and
        /// discount from the header rate and `txtCK`. Errors are logged, not rethrown.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            try
            {
                g[e.Row, Cols.KhuyenMai] = false;
                g[e.Row, Cols.STTien] = false;
                g[e.Row, Cols.STCK] = false;
                if (g[e.Row, Cols.SoLuong] == DBNull.Value)
                {
                    g[e.Row, Cols.SoLuong] = 1;
                }
                g[e.Row, Cols.CK] = 0;
                g[e.Row, Cols.GiaBan] = 0;
                g[e.Row, Cols.TienCK] = 0;
                g[e.Row, Cols.TienCK2] = 0;
                g[e.Row, Cols.TyLeVAT] = 0;
                g[e.Row, Cols.TienVAT] = 0;
                g[e.Row, Cols.ThanhTien] = 0;
                g[e.Row, Cols.TienHang] = 0;

                g[e.Row, Cols.ID1] = entity.ID1;
                g[e.Row, Cols.MaKho] = cboMaKho.SelectedValue;
                g[e.Row, Cols.TenKho] = cboMaKho.SelectedName;
                PosUIHelper.BindCKVAT_AfterNewRow(g, cboThueSuat.SelectedName.ToDouble(), txtCK.NumValue);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Totals are recomputed in `finally`, so any cell edit refreshes them even if the body
        /// throws.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var ReadOnly1 = g.Cols[e.Col].Name;
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }

        private void g_Click(object sender, EventArgs e)
        {

        }

        #endregion

        #region EditorText Event

        /// <summary>
        /// The scan box reads the price list and warehouse through delegates, so it always uses the
        /// current combo values.
        /// </summary>
        private void SetupScanBox()
        {
            scanBox.UseProductSource(GetSelectedMaBG, GetSelectedMaKho, LoaiBangGia.BanLe);
            scanBox.ItemSelected +=  cbBarcode_aaItemSelected;
            scanBox.CodeEntered +=  ScanBox_CodeEntered;
        }

        /// <summary>
        /// Only the part before the first '|' is kept, trimmed; e.g. " ABC12|3 " becomes "ABC12".
        /// The lookup is tried with flag 1 and, if nothing is found, with 0. A hit gets the current
        /// price list applied and is added as a line; a miss opens the suggestion list.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                var dt = PosBanHangs.GetDataHangHoaByBarCode(code, CurrentUser.Language, 1);
                if (dt.Rows.Count == 0)
                {
                    dt = PosBanHangs.GetDataHangHoaByBarCode(code, CurrentUser.Language, 0);
                }
                if (dt.Rows.Count > 0)
                {
                    BanLeV2Data.ApplyBangGia(dt.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(dt.Rows[0]);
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
        /// Adds one line for the picked item. The row is added to `dtItem` first, then located in
        /// the grid; if it cannot be found it is removed again and the method returns. `finally`
        /// still recomputes totals, but focus does not return to the scan box in that case.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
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
                    entity.dtItem.Rows.Remove(newRow);
                    return;
                }
                g.Row = rowIndex;
                // Runs the new-row defaults before `BindRow` copies the item's values over them.
                g_AfterAddRow(g, new FlatEditEventArgs(rowIndex, g.Col, g.CurrentColName));
                g.BindRow(dr, rowIndex, 1);

                // Đảm bảo giá bán được gán khi chưa bind được.
                var gia1 = CoreCols.GetDouble(Cols.GiaBanSi, dr);
                var gia2 = CoreCols.GetDouble(Cols.GiaBanLe, dr);
                // Takes the retail price only when the wholesale one is 0 and the retail one is
                // not. Example: wholesale 0 and retail 50000 gives 50000; wholesale 45000 gives
                // 45000. It is applied only if binding left `GiaBan` at 0 or below, and then line
                // totals are re-evaluated.
                var chosenPrice = gia1 == 0 && gia2 != 0 ? gia2 : gia1;
                var currentGia = CoreCols.GetDouble(Cols.GiaBan, g, rowIndex);
                if (currentGia <= 0 && chosenPrice > 0)
                {
                    log.Warn("[cbBarcode] GiaBan chưa được bind cho {0}, gán lại {1}", CoreCols.GetString(Cols.Code, dr), chosenPrice);
                    g[rowIndex, Cols.GiaTruoc] = chosenPrice;
                    g[rowIndex, Cols.DonGiaNet] = chosenPrice;
                    g[rowIndex, Cols.GiaBan] = chosenPrice;
                    PosUIHelper.EvalLineTotals(g, rowIndex);
                }

                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }

        /// <summary>
        /// Callback of the grid's item combo: puts the item code in the editor, binds the row with
        /// `GiaBan`, picks the line warehouse and moves editing to the quantity cell.
        /// </summary>
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            var mahang = CoreCols.GetString(Cols.Code, dr);
            List<DataSync.HangHoaMaBoItem> dsMaBo = SyncMaBo.FindByMa(mahang);
            g.EditorText = mahang;
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, Cols.GiaBan);
            LookupKho.SetMaKho(g, mahang, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong);
            var MaKho = string.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : CoreCols.GetString(Cols.MaKho, dr);
        }
        /// <summary>
        /// Replaces all lines with those of a selected source order. The header is filled from the
        /// first info row, and each item is copied with quantity from `SoLuongCG`, unit from `DVT`,
        /// the header warehouse and zero cost.
        /// </summary>
        private void frmDDH_SelectItem(SearchContext ctx)
        {
            g.Redraw = false;
            try
            {
                entity.ClearRows();
                string tenhd = "";
                var rowsInfo = ctx.rowsInfo;
                if (rowsInfo.Count > 0)
                {
                    var row = rowsInfo[0];
                    txtID1Ref.Text = ctx.ID1;
                    txtID2Ref.Text = ctx.ID2;
                    cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, row);
                    cboMaKho.SelectedValue = CoreCols.GetString(Cols.MaKho, row);
                    txtCK.NumValue = CoreCols.GetDouble(Cols.CK, row);
                    txtTenKH.Text = Convert.ToString(cboMaKH.aaValueName);
                    txtDiaChi.Text = CoreCols.GetString(Cols.DiaChi, row);
                    txtDienThoai.Text = CoreCols.GetString(Cols.DienThoai, row);
                    cboThueSuat.SelectedValue = CoreCols.GetString(Cols.ThueSuat, row);
                    cboMaNVKD.SelectedValue = CoreCols.GetString(Cols.MaNVKD, row);
                    txtTienKhachDua.NumValue = CoreCols.GetDouble(Cols.TienCoc, row);
                    txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, row);
                    tenhd = CoreCols.GetString("TenHD", row);
                    txtMaHopDong.Text = tenhd;
                }
                var columns = DataUtil.GetColumns(ctx.dtItem);
                foreach (var rowItem in ctx.rowsItem)
                {
                    DataRow newRow = entity.dtItem.NewRow();
                    DataUtil.CopyRow(rowItem, newRow, columns);
                    newRow["SoLuong"] = CoreCols.GetDouble("SoLuongCG", rowItem);
                    newRow["MaDVT"] = CoreCols.GetString("DVT", rowItem);
                    newRow["MaKho"] = cboMaKho.SelectedValue;
                    newRow["TenKho"] = cboMaKho.SelectedName;
                    newRow["Field4"] = CoreCols.GetString("TenHD", rowItem);
                    var giaBan = CoreCols.GetDouble("GiaBan", rowItem);
                    newRow["GiaBan"] = giaBan;
                    newRow["GiaTruoc"] = giaBan;
                    newRow["GiaVon"] = 0;
                    newRow["KhuyenMai"] = 0;
                    // The row is added to the table before the evaluations, which run from
                    // `TienHang` through `ThanhTien` in that order.
                    entity.dtItem.Rows.Add(newRow);
                    newRow["STTien"] = 0;
                    g.Eval(newRow, Cols.TienHang);
                    g.Eval(newRow, Cols.TienCK2);
                    g.Eval(newRow, Cols.TienCK);
                    g.Eval(newRow, Cols.TienVAT);
                    g.Eval(newRow, Cols.ThanhTien);
                    // One reference per copied line; each carries the same `GhiChu`, the
                    // comma-joined `IDItemReft` values of the whole source table.
                    entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, newRow),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, newRow),
                        FromLoai = VCTypes.DonHangBan,
                        GhiChu = DataUtil.GetValueList(ctx.dtItem, Cols.IDItemReft, ",")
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
        /// The amount due is old debt plus invoice total, e.g. 200 + 1000 = 1200. The same formula
        /// runs when either box changes.
        /// </summary>
        private void txtNoCu_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }

        private void txtTongTien_aaTextChanged(object sender, EventArgs e)
        {
            txtTongTienPhaiTra.NumValue = txtNoCu.NumValue + txtTongTien.NumValue;
        }
        /// <summary>
        /// Checks access to the receipt form, then opens it for the debtor, this document number
        /// and `ID1`. The bank variant below differs only in the factory method.
        /// </summary>
        private void tlsTaoPTTienMat_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN")) { Msg.AccessDenied(); return; }
            var makh = cboMaKH.SelectedValue;
            var soct = txtID2.Text;
            var obj = S05F_PhieuThuTien_TCN.FromHDSiThuTM(makh, soct, entity.ID1);
            MainUI.OpenForm(obj);
        }

        private void tlsTaoPTNganHang_Click(object sender, EventArgs e)
        {
            if (!ModuleRegistry.CanAccessForm("S05F_PhieuThuTien_TCN")) { Msg.AccessDenied(); return; }
            var makh = cboMaKH.SelectedValue;
            var soct = txtID2.Text;
            var obj = S05F_PhieuThuTien_TCN.FromHDSiThuNH(makh, soct, entity.ID1);
            MainUI.OpenForm(obj);
        }

        private void btnMenuBottom_Click(object sender, EventArgs e)
        {
            UIForms.ShowContextMenu(sender as Button, ctmMenuBottom);
        }

        /// <summary>
        /// Ignored in view mode. Otherwise VAT is recalculated across the grid for the new rate
        /// before totals are rebuilt.
        /// </summary>
        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            PosUIHelper.CalculateTienVAT(cboThueSuat, txtTienThue, g, IsNewForm);
            TinhTongTien();
        }

        private void txtChiPhi_Validated(object sender, EventArgs e)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Enter in the description box moves focus to the grid.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                g.Focus();
            }
        }

        /// <summary>
        /// Fills contact fields from the buyer. An empty buyer clears the address, phone and name.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            if (cboMaKH2.IsEmpty)
            {
                txtDiaChi.Text = "";
                txtDienThoai.Text = "";
                txtTenKH.Text = "";
            }
            else
            {
                var makh = cboMaKH2.SelectedValue;
                var dtInfoKH = DanhMucs.GetDataInfo_KhachHang(makh);
                if (!entity.IsViewMode) txtNoCu.NumValue = 0;
                // The description is filled only when empty, while `Field1` always takes the
                // buyer's name.
                if (txtGhiChu.Text.IsNullOrEmpty())
                    txtGhiChu.Text = cboMaKH2.SelectedName;
                txtField1.Text = cboMaKH2.SelectedName;
                txtDiaChi.Text = Convert.ToString(dtInfoKH.Rows[0]["DiaChi"]);
                txtDienThoai.Text = Convert.ToString(dtInfoKH.Rows[0]["DienThoai"]);
                // The debtor is the buyer's ContactID ("Đối tượng ghi nợ"), else the buyer itself.
                // It stays as it is while AfterEdit keeps it locked (an amount already received).
                var contactID = CoreCols.GetString("ContactID", dtInfoKH.Rows[0]);
                if (IsNewForm || TienDaTra <= 0)
                    cboMaKH.SelectedValue = string.IsNullOrEmpty(contactID) ? makh : contactID;
                if (cboMaNVKD.IsEmpty)
                    cboMaNVKD.SetByValue(Convert.ToString(dtInfoKH.Rows[0]["SalespersonID"]));

                // The name box shows the debtor's name, which can differ from the buyer's.
                txtTenKH.Text = Convert.ToString(cboMaKH.SelectedName);
                var maBG = dtInfoKH.Rows[0]["MaBG"].ToText();
                if (!string.IsNullOrEmpty(maBG))
                    cboMaBG.SetByValue(maBG);
                // The payment-terms combo is set before the due date. The `DebtLimitDay`
                // assignment comes after it, so its result is what `NgayTT` keeps: e.g.
                // `DebtLimitDay` 30 puts `NgayTT` 30 days after `NgayLap`.
                cboMaKHTT.SelectedValue = dtInfoKH.Rows[0]["MaKHTT"].ToText();

                cboMaTien.SelectedValue = dtInfoKH.Rows[0]["MaTien"].ToText();
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(dtInfoKH.Rows[0]["DebtLimitDay"].ToInt());
            }
        }

        /// <summary>
        /// `true` makes the percent the input that `CalculateTienCK` derives from; the amount
        /// handler below passes `false` for the reverse.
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
        /// Header totals are grid subtotals; the discount box adds line `TienCK` and `TienCK2`.
        /// Example: 50 and 30 give 80, and the master discount becomes 30. The master box is
        /// overwritten only when `TienCK2` is positive, so a typed master discount stays when no
        /// line carries one.
        /// </summary>
        protected override void TinhTongTien()
        {
            double tienHangVND = g.GetSubTotal(Cols.TienHang);
            double thanhTienVND = g.GetSubTotal(Cols.ThanhTien);
            double tienCKVND = g.GetSubTotal(Cols.TienCK);
            double tienCK2VND = g.GetSubTotal(Cols.TienCK2);
            double tienVatVND = g.GetSubTotal(Cols.TienVAT);
            txtTienHang.NumValue = tienHangVND;
            txtTongTien.NumValue = thanhTienVND;
            txtTienThue.NumValue = tienVatVND;
            txtTienCK.NumValue = tienCKVND + tienCK2VND;
            if (tienCK2VND > 0)
            {
                txtTienCKMaster.NumValue = tienCK2VND;
            }
        }

        private void cboMaKHTT_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            var row = cboMaKHTT.SelectedRow;
            if (row != null)
            {
                var soNgayTT = CoreCols.GetString("SoNgayTT", row).ToInt();
                dtpNgayTT.Value = dtpNgayLap.Value.AddDays(soNgayTT);
            }
        }

        /// <summary>
        /// Acts only if the combo has a value or the F4 button is disabled, and the header row
        /// exists. It stops when the stored `MaKho` already equals the selection; otherwise the
        /// grid lines are moved to the new warehouse.
        /// </summary>
        private void cboMaKho_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;
            if ((!cboMaKho.IsEmpty || !BtnF4Enabled) && entity.dtInfo != null && entity.dtInfo.Rows.Count > 0)
            {
                var makho = CoreCols.GetString(Cols.MaKho, entity.dtInfo.Rows[0]);
                if (CoreCols.Is(makho, cboMaKho.SelectedValue)) return;
                PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
            }
        }
        /// <summary>
        /// A new document copies the date to the invoice date and the payment date. An existing one
        /// re-applies the time from `dtpGioLap`; e.g. a picked date at 00:00 with 14:30 in the time
        /// picker becomes that date at 14:30. The result is written into the header row.
        /// </summary>
        private void dtpNgayLap_Validated(object sender, EventArgs e)
        {
            if (IsNewForm)
            {
                dtpNgayHoaDon.Value = dtpNgayLap.Value;
                dtpNgayTT.Value = dtpNgayLap.Value;
            }
            else
            {
                var tGioBangNhau = dtpNgayLap.Value.TimeOfDay;
                var tGioBang = dtpGioLap.Value.TimeOfDay;
                if (tGioBangNhau != tGioBang)
                {
                    var ngayString = dtpNgayLap.Value.ToString("yyyy-MM-dd");
                    var ngayDayLong = Fields.ToDateTime(ngayString);
                    dtpNgayLap.Value = ngayDayLong.Add(tGioBang);
                }
            }
            CoreCols.SetValue(Cols.NgayLap, dtInfo.Rows[0], dtpNgayLap.Value);
        }

        private void g_AfterSelChange(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Deleting a line rebuilds the totals.
        /// </summary>
        private void g_OnDeleteRow(FlatGrid sender, DataGridViewRow row)
        {
            TinhTongTien();
        }

        /// <summary>
        /// Clicking the old-debt box reloads the old debt on demand.
        /// </summary>
        private void txtNoCu_adClick(object sender, EventArgs e)
        {
            LoadNoCu();
        }

        /// <summary>
        /// Keeps the date part of `dtpNgayLap`, by round-tripping it through a "yyyy-MM-dd" string,
        /// and replaces its time with the time picker's.
        /// </summary>
        private void dtpGioLap_Validated(object sender, EventArgs e)
        {
            var tGio = dtpGioLap.Value.TimeOfDay;
            var ngayString = dtpNgayLap.Value.ToString("yyyy-MM-dd");
            var ngayDayLong = Fields.ToDateTime(ngayString);
            dtpNgayLap.Value = ngayDayLong.Add(tGio);
        }

        #endregion

        private void S04F_HoaDonDichVu_Load(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Shows or hides the receipt button on every status change that selects a row, in any
        /// mode. This is unlike `visibletaothu`, which acts only in view mode.
        /// </summary>
        private void cboTrangThaiCT_aaItemChanged(object sender, EventArgs e)
        {
            var sttRow = cboTrangThaiCT.SelectedRow;
            if (sttRow != null)
            {
                bool visbV = true;
                if (PosThietLap.AR_QuanLyTinhTrang_HDS && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null && !CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                {
                    visbV = false;
                }
                QuickButtonVisible("btnMenuBottom", visbV);
            }
        }

        private void txtTienThue_aaTextChanged(object sender, EventArgs e)
        {

        }

        private void txtTienCKMaster_aaTextChanged(object sender, EventArgs e)
        {

        }

        private void txtCK_aaTextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Read by the scan box at lookup time; they return null if the combos are not yet created.
        /// </summary>
        private string GetSelectedMaBG() => cboMaBG?.SelectedValue;
        private string GetSelectedMaKho() => cboMaKho?.SelectedValue;

        #region Windows Form Designer generated code

        /// <summary>
        /// Owns the context menu, which `Dispose` releases.
        /// </summary>
        private IContainer components = null;
        private SydaraNumber txtTongTienPhaiTra;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTienKhachDua;
        private SydaraNumber txtTienHang;
        private SydaraNumber txtNoCu;
        private ContextMenuStrip ctmMenuBottom;
        private ToolStripMenuItem tlsTaoPTTienMat;
        private ToolStripMenuItem tlsTaoPTNganHang;
        private SydaraNumber txtTienCK;
        private PosScanBox scanBox;
        private StatusLabel lblTonKho;
        private GroupBox grpBarcode;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the bottom total boxes, the two-item receipt menu, and the scan box with the
        /// stock label grouped above the grid. It also wires the `txtTongTien` and `txtNoCu` change
        /// events that keep `txtTongTienPhaiTra` equal to their sum.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTienPhaiTra = new SydaraNumber();
            this.txtTongTien = new SydaraNumber();
            this.txtTienKhachDua = new SydaraNumber();
            this.txtTienHang = new SydaraNumber();
            this.txtNoCu = new SydaraNumber();
            this.txtTienCK = new SydaraNumber();
            this.ctmMenuBottom = new ContextMenuStrip(this.components);
            this.tlsTaoPTTienMat = new ToolStripMenuItem();
            this.tlsTaoPTNganHang = new ToolStripMenuItem();
            this.scanBox = new PosScanBox();
            this.lblTonKho = new StatusLabel();
            this.grpBarcode = new GroupBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((ISupportInitialize)(this.g)).BeginInit();
            this.ctmMenuBottom.SuspendLayout();
            this.grpBarcode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTienCK);
            this.pnlBottom.Controls.Add(this.txtNoCu);
            this.pnlBottom.Controls.Add(this.txtTienKhachDua);
            this.pnlBottom.Controls.Add(this.txtTienHang);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongTienPhaiTra);
            this.pnlBottom.Location = new Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienPhaiTra, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienKhachDua, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtNoCu, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTienCK, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new Point(2, 215);
            this.tabFormInfo.Size = new Size(1233, 422);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarcode);
            this.tabPageInfo.Size = new Size(1225, 380);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarcode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new Point(4, 38);
            this.tabPageMore.Size = new Size(1225, 380);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang";
            this.g.Location = new Point(-1, 35);
            this.g.Size = new Size(1223, 348);
            // 
            // pnTop
            // 
            this.pnTop.Location = new Point(32, 1);
            this.pnTop.Size = new Size(1204, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new Point(251, 213);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new Size(840, 340);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new Point(850, 5);
            this.flpBottomRight.Size = new Size(370, 340);
            // 
            // flpTopLeft
            // 
            this.flpTopLeft.Location = new Point(5, 52);
            this.flpTopLeft.Size = new Size(940, 160);
            // 
            // flpTopRight
            // 
            this.flpTopRight.Location = new Point(950, 52);
            this.flpTopRight.Size = new Size(285, 160);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1340, 1);
            // 
            // txtTongTienPhaiTra
            // 
            this.txtTongTienPhaiTra.aaForeColor = Color.Red;
            this.txtTongTienPhaiTra.aaLabelWidth = 124;
            this.txtTongTienPhaiTra.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTienPhaiTra.AllowEdit = false;
            this.txtTongTienPhaiTra.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtTongTienPhaiTra.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTienPhaiTra.BackColor = Color.Transparent;
            this.txtTongTienPhaiTra.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienPhaiTra.ForeColor = Color.Red;
            this.txtTongTienPhaiTra.Label = "Tổng thanh toán";
            this.txtTongTienPhaiTra.Location = new Point(974, 5);
            this.txtTongTienPhaiTra.Name = "txtTongTienPhaiTra";
            this.txtTongTienPhaiTra.Size = new Size(240, 26);
            this.txtTongTienPhaiTra.TabIndex = 6;
            this.txtTongTienPhaiTra.Tag = "S";
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = Color.Gray;
            this.txtTongTien.aaLabelWidth = 78;
            this.txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = Color.Transparent;
            this.txtTongTien.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tổng tiền";
            this.txtTongTien.Location = new Point(801, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new Size(167, 26);
            this.txtTongTien.TabIndex = 8;
            this.txtTongTien.aaTextChanged += new aaTextChangedEventHandler(this.txtTongTien_aaTextChanged);
            // 
            // txtTienKhachDua
            // 
            this.txtTienKhachDua.aaForeColor = Color.Black;
            this.txtTienKhachDua.aaLabelWidth = 70;
            this.txtTienKhachDua.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienKhachDua.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtTienKhachDua.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienKhachDua.BackColor = Color.Transparent;
            this.txtTienKhachDua.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTienKhachDua.Label = "Tiền trả";
            this.txtTienKhachDua.Location = new Point(603, 5);
            this.txtTienKhachDua.Name = "txtTienKhachDua";
            this.txtTienKhachDua.Size = new Size(192, 26);
            this.txtTienKhachDua.TabIndex = 10;
            // 
            // txtTienHang
            // 
            this.txtTienHang.aaForeColor = Color.Gray;
            this.txtTienHang.aaLabelWidth = 94;
            this.txtTienHang.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienHang.AllowEdit = false;
            this.txtTienHang.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtTienHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienHang.BackColor = Color.Transparent;
            this.txtTienHang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTienHang.Label = "Tiền dịch vụ";
            this.txtTienHang.Location = new Point(391, 5);
            this.txtTienHang.Name = "txtTienHang";
            this.txtTienHang.Size = new Size(206, 26);
            this.txtTienHang.TabIndex = 7;
            // 
            // txtNoCu
            // 
            this.txtNoCu.aaForeColor = Color.Gray;
            this.txtNoCu.aaLabelWidth = 55;
            this.txtNoCu.aaTextAlign = HorizontalAlignment.Right;
            this.txtNoCu.AllowEdit = false;
            this.txtNoCu.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.txtNoCu.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtNoCu.BackColor = Color.Transparent;
            this.txtNoCu.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtNoCu.ForeColor = Color.FromArgb(255, 128, 0);
            this.txtNoCu.Label = "Nợ cũ";
            this.txtNoCu.Location = new Point(6, 5);
            this.txtNoCu.Name = "txtNoCu";
            this.txtNoCu.Size = new Size(190, 26);
            this.txtNoCu.TabIndex = 31;
            this.txtNoCu.Tag = "S";
            this.txtNoCu.aaTextChanged += new aaTextChangedEventHandler(this.txtNoCu_aaTextChanged);
            this.txtNoCu.adClick += new adClickEventHandler(this.txtNoCu_adClick);
            // 
            // txtTienCK
            // 
            this.txtTienCK.aaForeColor = Color.Gray;
            this.txtTienCK.aaTextAlign = HorizontalAlignment.Right;
            this.txtTienCK.AllowEdit = false;
            this.txtTienCK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTienCK.BackColor = Color.Transparent;
            this.txtTienCK.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTienCK.Label = "Tổng tiền CK";
            this.txtTienCK.Location = new Point(202, 5);
            this.txtTienCK.Name = "txtTienCK";
            this.txtTienCK.Size = new Size(203, 26);
            this.txtTienCK.TabIndex = 33;
            // 
            // ctmMenuBottom
            // 
            this.ctmMenuBottom.Items.AddRange(new ToolStripItem[] {
            this.tlsTaoPTTienMat,
            this.tlsTaoPTNganHang});
            this.ctmMenuBottom.Name = "ctmMenuBottom";
            this.ctmMenuBottom.Size = new Size(223, 48);
            // 
            // tlsTaoPTTienMat
            // 
            this.tlsTaoPTTienMat.Name = "tlsTaoPTTienMat";
            this.tlsTaoPTTienMat.Size = new Size(222, 22);
            this.tlsTaoPTTienMat.Text = "Tạo phiếu thu tiền mặt";
            this.tlsTaoPTTienMat.Click += new EventHandler(this.tlsTaoPTTienMat_Click);
            // 
            // tlsTaoPTNganHang
            // 
            this.tlsTaoPTNganHang.Name = "tlsTaoPTNganHang";
            this.tlsTaoPTNganHang.Size = new Size(222, 22);
            this.tlsTaoPTNganHang.Text = "Tạo phiếu thu ngân hàng";
            this.tlsTaoPTNganHang.Click += new EventHandler(this.tlsTaoPTNganHang_Click);
            // 
            // scanBox
            // 
            this.scanBox.Location = new Point(3, 3);
            this.scanBox.Margin = new Padding(2);
            this.scanBox.Name = "scanBox";
            this.scanBox.Size = new Size(506, 34);
            this.scanBox.TabIndex = 10002;
            this.scanBox.Tag = "N";
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new Font("Arial", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = Color.FromArgb(255, 128, 0);
            this.lblTonKho.Location = new Point(520, 16);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new Size(125, 15);
            this.lblTonKho.TabIndex = 10004;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho : ";
            this.lblTonKho.Visible = false;
            // 
            // grpBarcode
            // 
            this.grpBarcode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBarcode.Controls.Add(this.lblTonKho);
            this.grpBarcode.Controls.Add(this.scanBox);
            this.grpBarcode.Location = new Point(0, -5);
            this.grpBarcode.Name = "grpBarcode";
            this.grpBarcode.Size = new Size(1224, 40);
            this.grpBarcode.TabIndex = 10003;
            this.grpBarcode.TabStop = false;
            // 
            // S04F_HoaDonDichVu
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(1240, 672);
            this.Name = "S04F_HoaDonDichVu";
            this.Text = "HÓA ĐƠN DỊCH VỤ";
            this.Load += new EventHandler(this.S04F_HoaDonDichVu_Load);
            this.Controls.SetChildIndex(this.pnTop, 0);
            this.Controls.SetChildIndex(this.pnMore, 0);
            this.Controls.SetChildIndex(this.lblLineHeader, 0);
            this.Controls.SetChildIndex(this.flpTopRight, 0);
            this.Controls.SetChildIndex(this.flpTopLeft, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            ((ISupportInitialize)(this.g)).EndInit();
            this.ctmMenuBottom.ResumeLayout(false);
            this.grpBarcode.ResumeLayout(false);
            this.grpBarcode.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Runs the stock-issue voucher form, which edits a header row (Entity.drInfo) through the
 * attributed controls and an item table (Entity.dtItem) shown in grid g. Item rows arrive through
 * several paths: barcode scans, grid lookups, a table passed to the constructor and used once by
 * NewMode, a stock report, a reference voucher, a norm-calculation query and a FIFO lot query.
 * Most of these paths stamp Huy 0 and the voucher ID1 on the rows they add. Saving runs BeforeSave
 * (lock, field and optional stock checks), then Save, which fills defaults through GetDataForSave
 * before PosKhos.Save writes both tables, then AfterSave, which posts the voucher. The number
 * counter follows the voucher type, read from the stored LoaiCT in the constructor and reread when
 * the type combo changes on a new form, while footer totals are recomputed from grid subtotals
 * after edits and bulk loads.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Common;
using NLog;
using System.Collections.Generic;
using System.Data;
using System;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{

    /// <summary>
    /// Stock-issue document form built on SydaraFormChungTu; each Field* attribute on the
    /// properties below gives a header column name, an optional lookup type, a label and a width
    /// for the control it decorates.
    /// </summary>
    [MenuForm("lblS402_PhieuXuatKho")]
    public class S01F_PhieuXuatKho : SydaraFormChungTu
    {
        /// <summary>
        /// Private copy of the table passed to the constructor; InputDataItem turns its rows into
        /// item rows and then sets this field to null, so a later NewMode adds nothing.
        /// </summary>
        private DataTable dtInput;
        /// <summary>
        /// Callback invoked near the end of NewMode, after the creator, branch and type defaults
        /// are set and before SysList.Populate runs, so a caller can adjust a fresh voucher.
        /// </summary>
        public Action<S01F_PhieuXuatKho> OnLoadPXK;
        /// <summary>
        /// Footer total of ThanhTien; TinhTongTien fills it from the grid subtotal and
        /// SetEnableControl keeps it read-only.
        /// </summary>
        private PrineVo.SydaraNumber txtTongTien;
        /// <summary>
        /// Footer total of SoLuong, filled by TinhTongTien from the grid subtotal and made
        /// read-only in SetEnableControl.
        /// </summary>
        private PrineVo.SydaraNumber txtTongSL;
        /// <summary>
        /// Scan box; Setupform points it at grid g and routes its selection to
        /// cbBarcode_aaItemSelected.
        /// </summary>
        private PrineVo.BarcodeTextBox cboBarcode;
        /// <summary>
        /// Quantity given to the next scanned row; a value of zero or less is treated as 1, and it
        /// is reset to 1 after each added row.
        /// </summary>
        private PrineVo.SydaraNumber txtSoLuong;
        private System.Windows.Forms.GroupBox grpBarCode;
        /// <summary>
        /// Stock-on-hand label that sfBarcode_aaItemSelected refreshes for the item and warehouse
        /// picked in the grid.
        /// </summary>
        private PrineVo.Controls.StatusLabel lblTonKho;

        /// <summary>
        /// Partner combo; a change runs cboMaKH_aaItemChanged, which moves the price-list combo to
        /// the partner's price list.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKH { get; set; }

        /// <summary>
        /// Header warehouse; item rows with no MaKho fall back to it, and a change goes through
        /// cboKhoXuat_aaItemChanged.
        /// </summary>
        [FieldTLeft("KhoXuat", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Single)]
        public SydaraComboBox cboKhoXuat { get; set; }

        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaHopDong { get; set; }

        [FieldTLeft("MaBP", typeof(LookupBoPhan), Label = "Bộ phận", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaBP { get; set; }

        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV xuất", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu { get; set; }

        /// <summary>
        /// Voucher code; CheckDataBeforeSave requires it and also runs IsValidNhapMa on it.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// Voucher type; empty or "PXK" selects the standard issue counter, and any other value
        /// gets a counter keyed by that value.
        /// </summary>
        [FieldTRight("LoaiCT", typeof(LookupLoaiCTXuatKho), Label = "Loại C.từ", Width = FieldWidth.Double)]
        public SydaraComboBox cboLoaiCT { get; set; }

        [FieldTRight("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// Document status, required only when IV_QuanLyTinhTrang_NK is set; the GhiSo flag of its
        /// selected row decides the posting mode in AfterSave.
        /// </summary>
        [FieldTRight("TrangThaiCT", typeof(LookupTrangThaiXK), Label = "Trạng thái", Width = FieldWidth.Double)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBLeft("NVGiaoHang", typeof(LookupDoiTuong), Label = "NV giao hàng", Width = FieldWidth.Double)]
        public SydaraComboBox cboNVGiaoHang { get; set; }

        [FieldBLeft("Buyer", typeof(LookupDoiTuong), Label = "NV mua hàng", Width = FieldWidth.Double)]
        public SydaraComboBox cboBuyer { get; set; }

        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBLeft("NguoiLienHe", Label = "Người liên hệ", Width = FieldWidth.Double)]
        public TextEditor txtNguoiLienHe { get; set; }

        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.Double)]
        public TextEditor txtField1 { get; set; }

        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.Double)]
        public TextEditor txtField2 { get; set; }

        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.Double)]
        public TextEditor txtField3 { get; set; }

        /// <summary>
        /// Posting date; CheckDataBeforeSave rejects an empty value and moves focus here when the
        /// code field is not already flagged.
        /// </summary>
        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayHT { get; set; }

        /// <summary>
        /// Currency; when empty at save the system base currency is stored, and with multi-currency
        /// on, its aaValueName becomes TyGia.
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaTien { get; set; }

        /// <summary>
        /// Branch/department code, read-only on screen and filled from the current user in NewMode.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.Double)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Double)]
        public AdaCheckBox chkKhoaSo { get; set; }

        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.Double)]
        public TextEditor txtField4 { get; set; }

        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.Double)]
        public TextEditor txtField5 { get; set; }

        /// <summary>
        /// Opens the form for a new, empty voucher with no input rows and no copy.
        /// </summary>
        public S01F_PhieuXuatKho()
            : this("", null, false)
        {
        }

        /// <summary>
        /// Unit-conversion helper that g_AfterEdit calls after a SoLuong edit.
        /// </summary>
        private MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        /// <summary>
        /// Stock-on-hand helper that Setupform links to lblTonKho, grid g and the header warehouse
        /// combo.
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();

        /// <summary>
        /// Builds the entity from id1 and copy, keeps a private copy of dt for NewMode to consume,
        /// hooks the Load and Shown events and picks the number counter from the stored voucher
        /// type.
        /// </summary>
        public S01F_PhieuXuatKho(string id1 = "", DataTable dt = null, bool copy = false)
        {
            InitializeComponent();

            // DataTable.Copy duplicates the schema and rows, so later changes by the caller to dt
            // do not reach the rows this form adds.
            dtInput = dt == null ? null : dt.Copy();
            entity = new XuatKhoEntity(id1, copy);

            Load += S01F_PhieuXuatKho_Load;
            Shown += S01F_PhieuXuatKho_Shown;

            // A missing drInfo, a missing LoaiCT column or a null value all leave loaiCT as "",
            // which selects the standard counter below.
            string loaiCT = "";
            if (entity.drInfo != null && entity.drInfo.Table.Columns.Contains("LoaiCT"))
            {
                loaiCT = entity.drInfo["LoaiCT"]?.ToString() ?? "";
            }

            if (string.IsNullOrEmpty(loaiCT) || loaiCT == "PXK")
            {
                Counter = ModCounter.PhieuXuatKho;
            }
            else
            {
                // Any other type gets its own counter, keyed by the type code; for example a
                // stored LoaiCT of "XNVL" calls getcounter("XNVL", "XNVL").
                Counter = ModCounter.getcounter(loaiCT, loaiCT);
            }
        }

        private void S01F_PhieuXuatKho_Load(object sender, EventArgs e)
        {
            LogBarcodeLoadState("form-load");
        }

        private void S01F_PhieuXuatKho_Shown(object sender, EventArgs e)
        {
            LogBarcodeLoadState("form-shown");
            // BeginInvoke queues the call on the UI message loop, so it runs after the Shown
            // handlers have returned.
            BeginInvoke(new MethodInvoker(() => LogBarcodeLoadState("form-shown-begininvoke")));
        }

        private void LogBarcodeLoadState(string phase)
        {
        }

        /// <summary>
        /// Parent voucher code; InputDataItem writes it into Field2 and ID2Ref of the header and of
        /// every row it adds.
        /// </summary>
        public string MaPhieuParent { get; set; }

        /// <summary>
        /// Opens the issue voucher already linked to maPhieuCha if PosKhos finds one, ignoring dt
        /// in that case; otherwise it builds a new voucher from dt and sets MaPhieuParent.
        /// </summary>
        public static S01F_PhieuXuatKho TaoPXNguyenVLTP(string maPhieuCha, DataTable dt)
        {
            //chứng từ này đã tạo thì mở chi tiết lên
            var id1 = PosKhos.GetIDPhieuXuatNVLTP(maPhieuCha);
            if(!string.IsNullOrEmpty(id1))
            {
                // An existing voucher is opened by its ID1 alone, so rows in dt are not added to
                // it.
                return new S01F_PhieuXuatKho(id1);
            }
            else
            {
                //chứng từ này chưa tạo thi tạo mới 
                return new S01F_PhieuXuatKho("", dt) { MaPhieuParent = maPhieuCha };
            }
        }

        /// <summary>
        /// load hàng hóa sản xuất  từ tính định mức, lấy hàng hóa ben tính định mức cho vào ben xuat mua .
        /// </summary>
        /// <param name="id1List"></param>
        public void FromTDM(string id1List, string id2List)
        {
            // Loads the material rows for id1List from S01S_TPXK_FTDM and adds one item row per
            // result row; id2List is not sent to the query.
            try
            {
                // Redraw stays off while rows are added; the finally block turns it back on and
                // recomputes totals even if the query or a row copy throws.
                g.Redraw = false;
                var dtinput = Db.FetchTable("S01S_TPXK_FTDM", "@ID1", SqlDbType.NVarChar, id1List, "@lang", SqlDbType.NVarChar, lg, "@Type", SqlDbType.NVarChar, 0);

                // An empty result leaves the header untouched, and the loop below then adds no
                // rows.
                if (dtinput.Rows.Count > 0)
                {
                    DataRow dr1 = dtinput.Rows[0];
                    // Header fields come from the first result row only: the reference list, the
                    // finished product and its unit, type "XNVL", LoaiNX 1 and a note naming the
                    // production order.
                    CoreCols.SetValue("id1ref", Entity.drInfo, id1List);
                    CoreCols.SetValue("Field3", Entity.drInfo, CoreCols.GetString("MaTP", dr1));
                    CoreCols.SetValue("Field4", Entity.drInfo, CoreCols.GetString("DVTTP", dr1));
                    CoreCols.SetValue("LoaiCT", Entity.drInfo, "XNVL");
                    CoreCols.SetValue("LoaiNX", Entity.drInfo, 1);
                    CoreCols.SetValue("GhiChu", Entity.drInfo, "Xuất kho cho " + CoreCols.GetString("ID2LSX", dr1));
                }


                foreach (DataRow dr in dtinput.Rows)
                {
                    DataRow dr2 = Entity.dtItem.NewRow();
                    CoreCols.SetValue(TalriRo.Cols.TenHang2, dr2, CoreCols.GetString(TalriRo.Cols.TenHang, dr)); //thực chất là hàng hóa sản xuất đó. 
                    CoreCols.SetValue(TalriRo.Cols.TenHang, dr2, CoreCols.GetString(TalriRo.Cols.TenHang, dr));//thực chất là hàng hóa sản xuất đó. 
                    // Both MaHang and MaBienThe take the material code MaNVL, so the issued item
                    // is the material, not the finished product.
                    CoreCols.SetValue(TalriRo.Cols.MaHang, dr2, CoreCols.GetString(TalriRo.Cols.MaNVL, dr)); //thực chất là hàng hóa sản xuất đó. 
                    CoreCols.SetValue(TalriRo.Cols.MaBienThe, dr2, CoreCols.GetString(TalriRo.Cols.MaNVL, dr)); //thực chất là hàng hóa sản xuất đó. 
                    CoreCols.SetValue(TalriRo.Cols.MaDVT, dr2, CoreCols.GetString("DVTNVL", dr));//thực chất là hàng hóa sản xuất đó. 
                    // Quantity is the required quantity SLYeuCauHH and the warehouse is the
                    // material warehouse KhoNVL from the query row.
                    CoreCols.SetValue(TalriRo.Cols.SoLuong, dr2, CoreCols.GetString("SLYeuCauHH", dr));//thực chất là hàng hóa sản xuất đó. 
                    CoreCols.SetValue(TalriRo.Cols.MaKho, dr2, CoreCols.GetString("KhoNVL", dr));//thực chất là hàng hóa sản xuất đó. 
                    // Reference columns point back to the norm calculation (ID1TDM, IDTDM) and the
                    // production order (ID1LSX).
                    CoreCols.SetValue(TalriRo.Cols.ID1Ref, dr2, CoreCols.GetString("ID1TDM", dr));
                    CoreCols.SetValue(TalriRo.Cols.IDItemReft, dr2, CoreCols.GetString("IDTDM", dr));
                    CoreCols.SetValue(TalriRo.Cols.ID2Ref, dr2, CoreCols.GetString("ID1LSX", dr));
                    CoreCols.SetValue("TenDVT", dr2, CoreCols.GetString("TenDVTNVL", dr));
                    // Field1, Field2 and KhoiLuong receive the query row's own ID1Ref, ID2Ref and
                    // IDItemReft values.
                    CoreCols.SetValue("Field1", dr2, CoreCols.GetString(TalriRo.Cols.ID1Ref, dr));
                    CoreCols.SetValue("Field2", dr2, CoreCols.GetString(TalriRo.Cols.ID2Ref, dr));
                    CoreCols.SetValue("KhoiLuong", dr2, CoreCols.GetString(TalriRo.Cols.IDItemReft, dr));
                    CoreCols.SetValue("Field3", dr2, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", dr2, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("Field5", dr2, CoreCols.GetString("MaKH", dr));
                    CoreCols.SetValue("LoaiNX", dr2, 1);
                    CoreCols.SetValue("Huy", dr2, 0);
                    CoreCols.SetValue("ID1", dr2, strID1);


                    Entity.dtItem.Rows.Add(dr2);

                    // One IDRefItem is added per item row, built from the ID1Ref and ID2Ref just
                    // written, so several rows from the same source produce repeated entries.
                    Entity.IDRefs.Add(new IDRefItem()
                    {
                        FromID1 = CoreCols.GetString(TalriRo.Cols.ID1Ref, dr2),
                        FromID2 = CoreCols.GetString(TalriRo.Cols.ID2Ref, dr2),
                        FromLoai = "TDM",
                        GhiChu = "Tính định mức -> phiếu xuất kho"
                    });//them vo id ref
                }
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }
        #region "FORM CORE"

        /// <summary>
        /// Adds to the base toolbar the create-receipt, on-hand and issue-check buttons, plus the
        /// shell-code, multi-item and FIFO-lot buttons when their settings are on.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();

            list.Add(ButtonEvent.WithClick("btn_CreatePNK", "Tạo phiếu nhập kho", btn_CreatePNK_Click));
            if (PosThietLap.IsQLVoBia)
            {
                list.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", btnTaoMaVo_Click));
            }

            if (PosThietLap.IV_ChonNhieuMaHangChungTu)
            {
                list.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }

            list.Add(ButtonEvent.WithClick("btnOnHand", "Tồn kho tức thời", btnOnHand_Click));


            list.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            if(PosThietLap.IsQLLotDate)
            {
                list.Add(ButtonEvent.WithClick("btnLotFifo", "Kiểm tra lô fifo", btnLotFifo_Click));
            }

            return list;
        }

        /// <summary>
        /// Sends MaHang, MaDVT and SoLuong of the item rows with the creation date to
        /// S01S_Break_LotFiFo, then rebuilds the item rows from what it returns.
        /// </summary>
        private void btnLotFifo_Click(object sender, EventArgs e)
        {
            var dtseach = DataUtil.CopyDataCol(entity.dtItem, new[] { "MaHang", "MaDVT", "SoLuong" });
            var dtResult = Db.FetchTable("S01S_Break_LotFiFo", "@TVP", SqlDbType.Structured, dtseach, "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dtpNgayLap.Value));
            // Only a null result stops here with a message; an empty table still reaches ClearRows
            // below, and the loop then adds nothing.
            if (dtResult == null)
            {
                Msg.Info("Không tim thấy dữ liệu phù hợp", "");
                return;
            }
            var cols = dtResult.GetColumns();
            // ClearRows runs before any result row is added, so the grid shows the query's rows in
            // place of the earlier ones.
            entity.ClearRows();
            foreach (DataRow dr in dtResult.Rows)
            {
                DataRow dr2 = Entity.dtItem.NewRow();
                dr.CopyRow(dr2, cols);
                string tendvt = PosUIHelper.SetDvt(dr, dr2, "DVT");

                // The name shown is the result's TenHang2, overwriting the TenHang copied by
                // CopyRow.
                CoreCols.SetValue("TenHang", dr2, CoreCols.GetString("TenHang2", dr));

                CoreCols.SetValue("LoaiNX", dr2, 1);
                CoreCols.SetValue("STTien", dr2, 0);
                CoreCols.SetValue("Huy", dr2, 0);
                CoreCols.SetValue("ID1", dr2, strID1);

                Entity.dtItem.Rows.Add(dr2);
            }
        }

        /// <summary>
        /// Refuses editing when the lock check fires or when the voucher was produced from a
        /// transfer or code-change voucher, naming that source in the warning.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
            {
                return false;
            }

            string StrIDRef = PosKhos.GetIDRefOfPXK(strID1);
            if(!string.IsNullOrEmpty(StrIDRef))
            {
                Msg.Warning($@"Phiếu xuất kho từ phiếu chuyển kho/chuyển mã, không được phép sửa.
                    Chứng từ: " + StrIDRef);
                return false;
            }


            return base.PreEdit();
        }


        /// <summary>
        /// The lock check applies here to new vouchers only; existing ones were already checked in
        /// PreEdit before editing began.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }

            // A non-empty message means at least one check failed; the message holds every header
            // problem and at most one row problem.
            var message = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(message))
            {
                Msg.Warning(message);
                return false;
            }


            // With warnings enabled, the rows are checked by S01S_KiemTra_XuatKho, and if any rows
            // come back the save continues only when the dialog returns Yes.
            if (PosThietLap.IsCanhBao)
            {
                var dtseach = DataUtil.CopyDataCol(entity.dtItem, new[] { "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID" });
                var dtResult = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, dtseach, "@type", SqlDbType.Int, 0);
                if (dtResult != null && dtResult.Rows.Count > 0)
                {
                    CanhBaoXuatHang frm = new CanhBaoXuatHang(dtResult);
                    if(frm.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Deletes the voucher through PosKhos unless it is locked, then recomputes totals.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) { return; }
            PosKhos.DeletePXK(strID1, txtID2.Text, DoClose);
            TinhTongTien();
        }

        /// <summary>
        /// Prints the voucher, with a header table named "Info" from the report query and a copy of
        /// the item rows named "Item".
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dtInfo = PosKhos.GetReport_PhieuXuatKho(strID1, lg);
            dtInfo.TableName = "Info";
            DataTable dtItem = Entity.dtItem.Copy(); dtItem.TableName = "Item";

            frmReport.ShowReport(this, new DataSet { Tables = { dtInfo, dtItem } }, Name);
        }

        /// <summary>
        /// Wires lookups for header combos and grid columns; grid item picks go to
        /// sfBarcode_aaItemSelected, while scans in the barcode box go to cbBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            tonKhoNow.Setup(lblTonKho, g, cboKhoXuat);
            LogBarcodeLoadState("setupform-start");

            cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboBuyer.LookupKey = typeof(LookupDoiTuong);
            cboNVGiaoHang.LookupKey = typeof(LookupDoiTuong);
            cboMaDA.LookupKey = typeof(LookupDuAn);
            cboMaBP.LookupKey = typeof(LookupBoPhan);
            cboMaHopDong.LookupKey = typeof(LookupHopDong);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboKhoXuat.LookupKey = typeof(LookupKho);

            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);

            LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboEditor("ViTriKho", "LookupViTriKhoLotTon");

            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia");

            // Default quantity for scans, matching the reset done after each scanned row.
            txtSoLuong.NumValue = 1;

            grpBarCode.Visible = true;
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;

            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiXK);
            }
            cboLoaiCT.LookupKey = typeof(LookupLoaiCTXuatKho);

            // Change handlers are attached after the lookup keys are set.
            cboKhoXuat.aaItemChanged += cboKhoXuat_aaItemChanged;
            cboLoaiCT.aaItemChanged += cboLoaiCT_aaItemChanged;

            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            LogBarcodeLoadState("setupform-end");
        }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>() { FieldCategory.A, FieldCategory.B, FieldCategory.C, FieldCategory.D };
        }

        #endregion
        /// <summary>
        /// Handles a scanned item in one of two ways: when barcode checking is on and some rows
        /// already carry this code as MaBienThe, those rows are marked and locked; otherwise a new
        /// row is added.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                log.Info("[PXK Barcode Select] row=null");
                return;
            }

            log.Info("[PXK Barcode Select] start code='{0}', maHang='{1}', beforeRows={2}, xacThucBarcode={3}",
                CoreCols.GetString("Code", dr), CoreCols.GetString("MaHang", dr), Entity?.dtItem?.Rows.Count ?? 0, PosThietLap.XacThucBarcode);

            try
            {
                var barCode = CoreCols.GetString("Code", dr);
                g.Redraw = false;

                bool xacThucBarcode = false;

                // Every matching row gets the code in SeriNo and is locked in the grid; when at
                // least one matches, no new row is added.
                if (PosThietLap.XacThucBarcode)
                {
                    foreach (DataRow dr1 in entity.dtItem.Rows)
                    {
                        var ma1 = CoreCols.GetString("MaBienThe", dr1);
                        if (ma1 == barCode)
                        {
                            xacThucBarcode = true;
                            CoreCols.SetValue("SeriNo", dr1, barCode);
                            g.LockRow("MaBienThe", barCode);
                        }
                    }
                }

                if (!PosThietLap.XacThucBarcode || !xacThucBarcode)
                {
                    //Nếu số lượng trong txtSoLượng là 0 hoặc âm thì gán fix là 1
                    var newQty = txtSoLuong.NumValue;
                    // For example a box value of -3 or 0 becomes 1, while 4 stays 4.
                    newQty = newQty <= 0 ? 1 : newQty;

                    DataRow drNew = Entity.dtItem.NewRow();
                    CoreCols.SetValue("MaBienThe", drNew, barCode);
                    CoreCols.SetValue("MaBarCode", drNew, CoreCols.GetString("MaBarCode", dr));
                    CoreCols.SetValue("TenHang", drNew, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue("MaHang", drNew, CoreCols.GetString("MaHang", dr));
                    CoreCols.SetValue("TenHang2", drNew, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue("TenQuyCach", drNew, CoreCols.GetString("QuiCach", dr));
                    CoreCols.SetValue("GhiChu", drNew, CoreCols.GetString("MoTa", dr));
                    // Unit columns are filled from the lookup row's DVT through
                    // PosUIHelper.SetDvt.
                    PosUIHelper.SetDvt(dr, drNew, "DVT");

                    if (PosThietLap.IsQLSizeItem)
                    {
                        CoreCols.SetValue("TenSize", drNew, CoreCols.GetString("TenSize", dr));
                    }

                    if (PosThietLap.IsQLColorItem)
                    {
                        CoreCols.SetValue("TenMau", drNew, CoreCols.GetString("TenMau", dr));
                    }


                    // The cost column GiaVon starts from the lookup row's GiaBanSi.
                    var gia = CoreCols.GetDouble("GiaBanSi", dr);
                    CoreCols.SetValue("GiaVon", drNew, gia);

                    // If SetMaKho leaves MaKho empty, the row takes the header warehouse code and
                    // name.
                    LookupKho.SetMaKho(drNew, barCode, cboKhoXuat);
                    if (string.IsNullOrEmpty(drNew["MaKho"].ToText()))
                    {
                        drNew["MaKho"] = cboKhoXuat.SelectedValue;
                        drNew["TenKho"] = cboKhoXuat.aaValueName;
                    }

                    // With catch weight on, one piece is counted in SoLuongCW and SoLuong becomes
                    // the conversion factor; for example HSQDCW 2.5 gives SoLuong 2.5, and the box
                    // quantity is not used.
                    if (PosThietLap.IsQLCatchWeight)
                    {
                        var hsqd = CoreCols.GetDouble("HSQDCW", dr);
                        CoreCols.SetValue("SoLuongCW", drNew, 1); // 1 * DVTQuyDoiCW
                        CoreCols.SetValue("HSQDCW", drNew, hsqd);
                        CoreCols.SetValue("SoLuong", drNew, hsqd);
                    }
                    else { CoreCols.SetValue("SoLuong", drNew, newQty); }

                    CoreCols.SetValue("Huy", drNew, 0);
                    CoreCols.SetValue("ID1", drNew, Entity.ID1);
                    Entity.dtItem.Rows.Add(drNew);
                    log.Info("[PXK Barcode Select] added row code='{0}', maKho='{1}', soLuong={2}, afterRows={3}",
                        barCode, drNew["MaKho"].ToText(""), drNew["SoLuong"].ToText(""), Entity.dtItem.Rows.Count);
                    txtSoLuong.NumValue = 1;

                }

                g.AfterFormat();
                log.Info("[PXK Barcode Select] after format gridRows={0}, dataRows={1}", g.Rows.Count, Entity?.dtItem?.Rows.Count ?? 0);
            }
            catch (Exception ex)
            {
                log.Error("[PXK Barcode Select] error code='{0}', message='{1}'", CoreCols.GetString("Code", dr), ex.Message);
                // The error is logged and rethrown; the finally block still restores redraw and
                // totals, but the focus steps after it are skipped.
                throw;
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
                log.Info("[PXK Barcode Select] finally totalRows={0}", Entity?.dtItem?.Rows.Count ?? 0);
            }
            // Focus returns to the scan box so the next scan can follow at once.
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// The create-receipt button is enabled only while BtnF4Enabled is false; the creator and
        /// both total fields stay locked.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            QuickButtonEnabled("btn_CreatePNK", !BtnF4Enabled);
            if (cboMaNVLap != null)
            {
                cboMaNVLap.Enabled = false;
            }

            if (txtTongTien != null)
            {
                txtTongTien.AllowEdit = false;
            }

            if (txtTongSL != null)
            {
                txtTongSL.AllowEdit = false;
            }
        }

        /// <summary>
        /// Builds a message from header checks, remembering in index the first field to focus (1
        /// for the code, 2 for the posting date), then checks the rows and stops at the first row
        /// with a gap.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string mess = "";
            int index = 0;
            // Example: with an empty code and an empty posting date, both lines are added and
            // index stays 1, so focus goes to the code field.
            if (txtID2.IsEmpty)
            {
                mess = "Chưa nhập mã phiếu.\r\n";
                index = 1;
            }

            string message = "";
            if (!txtID2.IsValidNhapMa(ref message))
            {
                mess += "Mã phiếu " + message + "\r\n";
                if (index == 0) index = 1;
            }


            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    mess += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }
            if (g.IsEmpty) mess += "Chưa nhập hàng hoá và giá.\r\n";
            if (dtpNgayHT.IsEmpty)
            {
                mess += @"Ngày HT không được để trống.";
                if (index == 0) index = 2;
            }

            switch (index)
            {
                case 1: txtID2.Focus(); break;
                case 2: dtpNgayHT.Focus(); break;
                case 3: cboKhoXuat.Focus(); break;
            }

            // Rows that CanAccess rejects are skipped; for the rest, MaKho, MaHang, MaBienThe and
            // MaDVT are tested in that order, and the first gap ends the method.
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) { continue; }
                if (dr["MaKho"].ToText("") == "")
                {
                    mess += $"{dr["MaHang"]} Chưa nhập kho hàng.";
                    return mess;
                }

                if (dr["MaHang"].ToText("") == "")
                {
                    mess += $"{dr["MaHang"]} Chưa nhập mã hàng.";
                    return mess;
                }

                if (dr["MaBienThe"].ToText("") == "")
                {
                    mess += $"{dr["MaHang"]} Chưa nhập mã hàng.";
                    return mess;
                }

                if (dr["MaDVT"].ToText("") == "")
                {
                    mess += "Chưa chọn đơn vị tính cho mã hàng " + dr["MaHang"].ToText("");
                    return mess;
                }

            }

            return mess;
        }

        /// <summary>
        /// Fills header and row defaults just before PosKhos.Save writes them: type flags,
        /// currency, rate, warehouse per row, name copy and optional provisional cost.
        /// </summary>
        private void GetDataForSave()
        {
            Entity.drInfo["LoaiNX"] = 1;
            Entity.drInfo["Huy"] = 0;
            // dtInfo.Rows[0] is treated here as the same header row as Entity.drInfo.
            if (cboMaTien.IsEmpty)
            {
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }

            if (StringUtils.IsNullOrEmpty(cboLoaiCT.SelectedValue))
            {
                CoreCols.SetValue("LoaiCT", Entity.drInfo, "PXK");
            }

            // Without multi-currency the rate is stored as the string "1".
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            // When the MaKho column is hidden, every accessible row takes the header warehouse,
            // even one that had its own; when it is visible, only empty ones are filled.
            var colVisible = g.Cols["MaKho"].Visible;

            foreach (DataRow dr in dtItem.Rows)
            {
                if (DataUtil.CanAccess(dr))
                {
                    dr["ID1"] = strID1;
                    dr["LoaiNX"] = 1;
                    dr["Huy"] = 0;
                    if (colVisible)
                    {
                        if (string.IsNullOrEmpty(dr["MaKho"].ToText()))
                        {
                            dr["MaKho"] = cboKhoXuat.SelectedValue;
                        }
                    }
                    else
                    {
                        dr["MaKho"] = cboKhoXuat.SelectedValue;
                    }

                    // TenHang2 is set from TenHang, so both names match on save.
                    CoreCols.SetValue(TalriRo.Cols.TenHang2, dr, CoreCols.GetString(TalriRo.Cols.TenHang, dr));
                }
            }


            if(DataUtil.CanAccess(entity.drInfo))
            {
                // Passes Field3 and a text with the current user's name to g.MassChange when the
                // header row is accessible.
                g.MassChange("Field3", "User chỉnh sữa: [" + CurrentUser.User + "]", true);
            }

            // With this setting on, provisional cost prices are bound into GiaVon as of the
            // creation date.
            if (PosThietLap.IV_ApGiaVonTamTinh_PXK)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, "GiaVon", false);
            }

        }

        /// <summary>
        /// GetDataForSave must run first so the rows carry ID1, LoaiNX and warehouse before both
        /// tables are written through the given executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            PosKhos.Save(Entity.dtInfo, Entity.dtItem, db);
        }

        /// <summary>
        /// Posts the voucher to S01T_PhieuNXCKho_INFO after saving; the last argument is 0 unless
        /// status tracking is on and the chosen status row has GhiSo false, which gives 1.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            bool ghiso = true;
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if (!cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null)
                {
                    // A missing GhiSo value counts as false, so such a status also passes 1.
                    if (!CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false))
                    {
                        ghiso = false;
                    }
                }
            }
            if (ghiso)
            {
                this.entity.GhiSo("S01T_PhieuNXCKho_INFO",  CoreCols.GetString("LoaiCT", this.entity.drInfo), 0);
            }
            else
            {
                this.entity.GhiSo("S01T_PhieuNXCKho_INFO", CoreCols.GetString("LoaiCT", this.entity.drInfo), 1);
            }
        }

        #region "BINDING xử lý dữ liệu OBJECT"

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S01F_PhieuXuatKho.g");
        }

        /// <summary>
        /// Totals come from grid subtotals of SoLuong and ThanhTien, not from the data table.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = g.GetSubTotal("SoLuong");
            txtTongTien.NumValue = g.GetSubTotal("ThanhTien");
        }

        /// <summary>
        /// Adds the rows of dtInput as item rows, links header and rows to MaPhieuParent, fills
        /// missing warehouses from the header and clears prices.
        /// </summary>
        private void InputDataItem()
        {
            if (dtInput == null)
            {
                return;
            }

            Entity.drInfo["Field2"] = MaPhieuParent;
            Entity.drInfo["ID2Ref"] = MaPhieuParent;

            var columns = dtInput.GetColumns();
            var cols = columns;
            foreach (DataRow dr in dtInput.Rows)
            {
                DataRow drnew = dtItem.NewRow();
                // All columns of the input table are copied first; the lines below then overwrite
                // links, units, warehouse, prices and flags.
                dr.CopyRow(drnew, cols);

                drnew["Field2"] = MaPhieuParent;
                drnew["ID2Ref"] = MaPhieuParent;

                var strDvt = PosUIHelper.SetDvt(dr, drnew, "DVT");
                drnew["DVT"] = strDvt;

                if (!string.IsNullOrEmpty(dr["MaKho"].ToText()))
                {
                    drnew["MaKho"] = dr["MaKho"];
                    drnew["TenKho"] = dr["TenKho"];
                }
                else
                {
                    drnew["MaKho"] = cboKhoXuat.SelectedValue;
                    drnew["TenKho"] = cboKhoXuat.SelectedName;
                }

                // Price, amount and note are cleared, so the source table's prices are not carried
                // over.
                drnew["GiaVon"] = 0;
                drnew["ThanhTien"] = 0;
                drnew["GhiChu"] = "";

                drnew["LoaiNX"] = 1;
                drnew["STTien"] = 0;
                drnew["Huy"] = 0;
                drnew["ID1"] = strID1;

                dtItem.Rows.Add(drnew);
            }
            // Setting the field to null makes the copy run once even if NewMode is entered again.
            dtInput = null;
        }

        /// <summary>
        /// Prepares a new voucher in this order: clear the partner, add rows from dtInput, set
        /// creator, branch and type "PXK", run OnLoadPXK, then populate.
        /// </summary>
        protected override void NewMode()
        {
            LogBarcodeLoadState("newmode-start");
            cboMaKH.SelectedValue = "";
            InputDataItem();

            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            if(cboLoaiCT != null)
            {
                cboLoaiCT.SelectedValue = "PXK";
            }
            OnLoadPXK?.Invoke(this);
            SysList.Populate(this);
            LogBarcodeLoadState("newmode-end");
        }

        /// <summary>
        /// Adds one item row per stock-report row, taking the quantity from colsoluong and deriving
        /// the unit cost from the stock value.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput, string colsoluong = "SLTon")
        {
            if (dtbInput == null)
            {
                return;
            }

            CoreCols.SetValue("GhiChu",Entity.drInfo, "Tạo từ báo cáo tồn kho");

            var columns = dtbInput.GetColumns();
            var cols = columns;

            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow drnew = Entity.dtItem.NewRow();
                dr.CopyRow(drnew, cols);
                var strDvt = PosUIHelper.SetDvt(dr, drnew, "DVT");
                drnew["DVT"] = strDvt;
                if (!string.IsNullOrEmpty(dr["MaKho"].ToText()))
                {
                    CoreCols.SetValue("MaKho", drnew, CoreCols.GetString("MaKho", dr));
                    CoreCols.SetValue("TenKho", drnew, CoreCols.GetString("TenKho", dr));
                }
                else
                {
                    CoreCols.SetValue("MaKho", drnew, cboKhoXuat.SelectedValue);
                    CoreCols.SetValue("TenKho", drnew, cboKhoXuat.SelectedName);
                }

                // MaBienThe takes the report's MaHang, so the variant code equals the item code.
                CoreCols.SetValue("MaBienThe", drnew, CoreCols.GetString("MaHang", dr));

                double soluong = CoreCols.GetDouble(colsoluong, dr);

                var thanhtien = CoreCols.GetDouble("TienTon", dr);

                // Unit cost is stock value divided by quantity, rounded by RoundSoTien; for
                // example 4 units worth 10000 give 2500, and a quantity of 0 gives 0 instead of
                // dividing by zero.
                var gia = soluong == 0 ? 0 : NumUtils.RoundSoTien(thanhtien / soluong);

                CoreCols.SetValue("SoLuong", drnew, soluong);
                CoreCols.SetValue("GiaVon", drnew, gia);
                CoreCols.SetValue("ThanhTien", drnew, thanhtien);
                CoreCols.SetValue("GhiChu", drnew, "Được tạo từ báo cáo tồn");

                CoreCols.SetValue("LoaiNX", drnew, 1);
                CoreCols.SetValue("STTien", drnew, 0);
                CoreCols.SetValue("Huy", drnew, 0);
                CoreCols.SetValue("ID1", drnew, strID1);

                Entity.dtItem.Rows.Add(drnew);
            }
        }

        /// <summary>
        /// Copies rows from a referenced voucher, keeps their identifiers as references, records
        /// one IDRefItem per row tagged with VcTypeReft and sets the header note, project and
        /// contract.
        /// </summary>
        public void FromReftVoucher(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtbInput == null)
            {
                return;
            }

            CoreCols.SetValue("GhiChu", Entity.drInfo, GhiChu);

            var columns = dtbInput.GetColumns();
            // ID, ID1 and ID2 are removed from the copy list so the new rows keep this voucher's
            // keys; the source values go into ID1Ref, ID2Ref and IDItemReft instead.
            columns.Remove("ID");
            columns.Remove("ID1");
            columns.Remove("ID2");

            var cols = columns;
            var ID1 = "";
            var ID2 = "";
            var IDItems = 0;
            var MaDA = "";
            var MaHopDong = "";
            //all item are the same data => peek first item 
            foreach (DataRow dr in dtbInput.Rows)
            {
                ID1 = CoreCols.GetString("ID1", dr);
                ID2 = CoreCols.GetString("ID2", dr);
                IDItems = CoreCols.GetInt("ID", dr);

                DataRow dr2 = Entity.dtItem.NewRow();
                dr.CopyRow(dr2, cols);

                var strDvt = PosUIHelper.SetDvt(dr, dr2, "DVT");


                // The source warehouse is stored in MaKhoX, and TrongLuong takes the source
                // quantity below.
                CoreCols.SetValue("MaKhoX", dr2, CoreCols.GetString("MaKho", dr));

                CoreCols.SetValue("ID1Ref", dr2, ID1);
                CoreCols.SetValue("ID2Ref", dr2, ID2);
                CoreCols.SetValue("IDItemReft", dr2, IDItems);

                CoreCols.SetValue("TrongLuong", dr2, CoreCols.GetString("SoLuong", dr));

                CoreCols.SetValue("GhiChu", dr2, ID2);

                CoreCols.SetValue("LoaiNX", dr2, 1);
                CoreCols.SetValue("STTien", dr2, 0);
                CoreCols.SetValue("Huy", dr2, 0);
                CoreCols.SetValue("ID1", dr2, strID1);

                MaDA = CoreCols.GetString("MaDa", dr);
                MaHopDong = CoreCols.GetString("mahopdong", dr);

                // Only a positive DonGia replaces GiaVon; zero or negative leaves whatever CopyRow
                // set.
                var dongia = CoreCols.GetDouble("DonGia", dr);
                if(dongia > 0)
                {
                    CoreCols.SetValue("GiaVon", dr2, dongia);
                }

                Entity.dtItem.Rows.Add(dr2);
                Entity.IDRefs.Add(new IDRefItem()
                {
                    FromID1 = ID1,
                    FromID2 = ID2,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });//them vo id ref
            }
            // MaDA and MaHopDong are overwritten on each pass, so the header gets the last row's
            // values, which match the first row's when all rows share them.
            CoreCols.SetValue("MaDA", Entity.drInfo, MaDA);
            CoreCols.SetValue("MaHopDong", Entity.drInfo, MaHopDong);
            cboMaDA.SelectedValue = MaDA;
            cboMaHopDong.SelectedValue = MaHopDong;
        }

        /// <summary>
        /// If the displayed total differs from the grid subtotal, totals are recomputed and, for a
        /// saved voucher, written to the header table; for example a shown 100 against a grid sum
        /// of 120 triggers the update.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            double thanhtien = g.GetSubTotal("ThanhTien");
            if (txtTongTien.NumValue != thanhtien)
            {
                TinhTongTien();

                if (!string.IsNullOrEmpty(Entity.ID1))
                {
                    var sql = @"
                        UPDATE S01T_PhieuNXCKho_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sql,
                        "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", SqlDbType.NVarChar, Entity.ID1);
                }
            }
        }

        protected override void EditMode()
        {
        }

        /// <summary>
        /// New grid rows start with the voucher ID1, zero quantity, price and amount, STTien false
        /// and LoaiNX 1.
        /// </summary>
        private void g_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "LoaiNX"] = 1;
        }

        /// <summary>
        /// After a cell edit, totals are recomputed when the shared edit handler reports a change,
        /// a SoLuong edit also rebinds unit conversion, and the finally block recomputes totals
        /// once more.
        /// </summary>
        private void g_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colName = g.Cols[e.Col].Name;
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }

                if (Cols.SoLuong.Equals(colName))
                {
                    quyCachStore.BindDvtQuyDoi(g);
                }

            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        #endregion


        /// <summary>
        /// Fills the current grid row from the item lookup, sets unit, catch weight and warehouse,
        /// moves editing to SoLuong and shows stock on hand.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaVon");
            PosUIHelper.SetDvt(dr, g, "DVT");

            PosUIHelper.BindDVTCWBan(g,g.Row, dr);
            LookupKho.SetMaKho(g, g.EditorText, cboKhoXuat);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");

            var MaHang = CoreCols.GetString("Code", dr);
            // The lookup row's warehouse is used when present; otherwise the header warehouse is
            // used, or null when nothing is selected.
            var MaKho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboKhoXuat.SelectedValue?.ToString() :
                CoreCols.GetString(Cols.MaKho, dr);
            CoreCols.SetValue("makho", g, MaKho);
            lblTonKho.ShowTonKho(MaHang, MaKho);
        }

        /// <summary>
        /// Runs the same stock check as BeforeSave but keys rows by MaBienThe instead of MaHang,
        /// and only reports the result without blocking anything.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            var dtseach = DataUtil.CopyDataCol(entity.dtItem,new[] { "MaBienThe", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID" });
            var dtResult = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, dtseach, "@type", SqlDbType.Int, 0); 
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                CanhBaoXuatHang frm = new CanhBaoXuatHang(dtResult);
                frm.Owner = this;
                MainUI.ShowDialog(frm);
            }
            else
            {
                Msg.Info(PrineVo.I18n.Msg.MsgCheck, "");
            }
        }

        /// <summary>
        /// Opens multi-item search; the chosen rows are added to the item table with the header
        /// warehouse, then totals are recomputed.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
              {
                  PosKhos.ChonMaHang_MuiltilKho(Entity.dtItem, rows, strID1, cboKhoXuat);
                  TinhTongTien();
              });
        }

        /// <summary>
        /// Passes a warehouse change to PosKhos.ProcessChangeKho unless the form is in view mode,
        /// the header row is missing, the combo is empty while BtnF4Enabled is true, or the value
        /// equals the stored KhoXuat.
        /// </summary>
        private void cboKhoXuat_aaItemChanged(object sender, EventArgs e)
        {
            if(entity.IsViewMode) { return; }
            if ((cboKhoXuat.IsEmpty && BtnF4Enabled) || dtInfo == null || dtInfo.Rows.Count <= 0) { return; }
            if (CoreCols.Is(CoreCols.GetString("KhoXuat", dtInfo.Rows[0]), cboKhoXuat.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(cboKhoXuat, g, IsNewForm);
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            // Nothing changes in view mode or when no partner row is selected.
            if (entity.IsViewMode) { return; }
            var dr = cboMaKH.SelectedRow;
            // The partner's price list is chosen when it has one;
            // otherwise the first price list is taken.
            if (dr == null) { return; }
            var strMaBG = dr["MaBG"].ToText("");
            if (string.IsNullOrEmpty(strMaBG))
            {
                cboMaBG.SelectFirstItem();
            }
            else
            {
                cboMaBG.SelectedValue = strMaBG;
            }
        }

        /// <summary>
        /// Runs shell-code processing on the grid table with the selected price list while redraw
        /// is off.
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

        /// <summary>
        /// Opens the on-hand form for the current row's item together with the list of all item
        /// codes; a blank code stops with a warning.
        /// </summary>
        private void btnOnHand_Click(object sender, EventArgs e)
        {
            var mahang = CoreCols.GetString("MaHang", g);
            if (mahang == "" || string.IsNullOrWhiteSpace(mahang))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }

            var frm = new S10F_Onhand();
            frm.MaHH = CoreCols.GetString("MaHang", g);
            frm.Mahangs = g.colList("MaHang");
            frm.aaItemSelected += FrmOnhand_aaItemSelected;
            frm.AfterClose += Frm_AfterClose;
            MainUI.ShowDialog(frm);


        }

        /// <summary>
        /// For each selected grid row, takes the first returned stock row with the same MaBienThe
        /// not yet used and copies its warehouse, lot, expiry, location and vehicle onto the grid
        /// row.
        /// </summary>
        private void FrmOnhand_aaItemSelected(List<DataRow> dr, bool Multi)
        {
            if (dr.Count < 1) { return; }
            try
            {
                g.Redraw = false;
                foreach (DataRow dr1 in g.SelectedRows)
                {
                    var MaBienThe1 = CoreCols.GetString(Cols.MaBienThe, dr1);
                    var MaKho1 = CoreCols.GetString(Cols.MaKho, dr1);
                    var IdLot1 = CoreCols.GetString(Cols.IdLot, dr1);
                    var SoLot1 = CoreCols.GetString(Cols.SoLot, dr1);
                    var HanDung1 = CoreCols.GetString(Cols.HanDung, dr1);
                    var SoLuong1 = CoreCols.GetDouble(Cols.SoLuong, dr1);
                    var Xe1 = CoreCols.GetString("MaXe", dr1);
                    var ViTri1 = CoreCols.GetString("ViTriKho", dr1);

                    foreach (DataRow dro in dr)
                    {

                        // flagset marks a stock row as already given to a grid row, so two grid
                        // rows never take the same stock row.
                        var flagset = CoreCols.GetBool("flagset", dro, false);
                        if (flagset == true)
                        {
                            continue;
                        }

                        var MaBienThe = CoreCols.GetString(Cols.MaBienThe, dro);
                        var MaKho = CoreCols.GetString(Cols.MaKho, dro);
                        var IdLot = CoreCols.GetString(Cols.IdLot, dro);
                        var SoLot = CoreCols.GetString(Cols.SoLot, dro);
                        var HanDung = CoreCols.GetString(Cols.HanDung, dro);
                        var SoLuongKhaDung = CoreCols.GetDouble("SoLuongKhaDung", dro);
                        var ViTriKho = CoreCols.GetString("ViTriKho", dro);
                        var MaXe = CoreCols.GetString("MaXe", dro);

                        if (MaBienThe1.Equals(MaBienThe))
                        {
                            // For example a row quantity of 10 against 6 available asks first; Yes
                            // caps the quantity at 6, while No stops the whole pass and leaves
                            // earlier rows already updated.
                            if (SoLuong1 > SoLuongKhaDung)
                            {
                                if (Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?") == DialogResult.Yes) { }
                                else
                                {
                                    g.Redraw = true; return;
                                }
                            }

                            if (SoLuong1 > SoLuongKhaDung)
                            {
                                CoreCols.SetValue(Cols.SoLuong, dr1, SoLuongKhaDung);
                            }
                            CoreCols.SetValue(Cols.MaKho, dr1, MaKho);
                            CoreCols.SetValue(Cols.IdLot, dr1, IdLot);
                            CoreCols.SetValue(Cols.SoLot, dr1, SoLot);
                            CoreCols.SetValue(Cols.HanDung, dr1, HanDung);
                            CoreCols.SetValue("ViTriKho", dr1, ViTriKho);
                            CoreCols.SetValue("MaXe", dr1, MaXe);

                            flagset = true;

                            if(flagset)
                            {
                                CoreCols.SetValue("flagset", dro, true);
                                break;
                            }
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

        /// <summary>
        /// Looks up on-hand stock for all item codes and gives each item row the first unused stock
        /// row with the same MaBienThe and enough available quantity.
        /// </summary>
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            var mahangStr = g.colList("MaHang");
            var dthangtem = Db.FetchTable("S10S_BC_Onhand",
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                "@MaKho", SqlDbType.NVarChar, "", "@MaHang", SqlDbType.NVarChar, mahangStr,
                "@chkShowMauSize", SqlDbType.Bit, false, "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                "@chkShowLotDate", SqlDbType.Bit, PosThietLap.IsQLLotDate, "@chkShowViTriKho", SqlDbType.Bit, false,
                "@chkNhomKho", SqlDbType.Bit, true, "@aVariable", SqlDbType.Bit, false, "@type", SqlDbType.SmallInt, 1,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language);

            // The flagset column is added with false for every stock row before matching starts.
            dthangtem.AddColumnDf("flagset", typeof(bool), false);
            if (dthangtem.Rows.Count < 1)
            {
                Msg.Info("Không tìm thấy kho phù hợp", "");
                return;
            }

            try
            {
                g.Redraw = false;
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    var MaBienThe1 = CoreCols.GetString(Cols.MaBienThe, dr);
                    var MaKho1 = CoreCols.GetString(Cols.MaKho, dr);
                    var IdLot1 = CoreCols.GetString(Cols.IdLot, dr);
                    var SoLot1 = CoreCols.GetString(Cols.SoLot, dr);
                    var HanDung1 = CoreCols.GetString(Cols.HanDung, dr);
                    var SoLuong1 = CoreCols.GetDouble(Cols.SoLuong, dr);
                    foreach (DataRow dro in dthangtem.Rows)
                    {

                        var flagset = CoreCols.GetBool("flagset", dro, false);
                        if (flagset == true)
                        {
                            continue;
                        }

                        var MaBienThe = CoreCols.GetString(Cols.MaBienThe, dro);
                        var MaKho = CoreCols.GetString(Cols.MaKho, dro);
                        var IdLot = CoreCols.GetString(Cols.IdLot, dro);
                        var SoLot = CoreCols.GetString(Cols.SoLot, dro);
                        var HanDung = CoreCols.GetString(Cols.HanDung, dro);
                        var SoLuongKhaDung = CoreCols.GetDouble("SoLuongKhaDung", dro);
                        // For example a row needing 5 skips a stock row with 3 available and takes
                        // one with 8 available.
                        if (MaBienThe1.Equals(MaBienThe) && SoLuong1 <= SoLuongKhaDung)
                        {
                            // The warehouse is set when the stock row has one, and lot, lot number
                            // and expiry only when the item row has no IdLot yet; the stock row is
                            // marked used only if something was set.
                            if (!string.IsNullOrEmpty(MaKho))
                            {
                                CoreCols.SetValue(Cols.MaKho, dr, MaKho);
                                flagset = true;
                            }
                            if (string.IsNullOrEmpty(IdLot1))
                            {
                                CoreCols.SetValue(Cols.IdLot, dr, IdLot);
                                CoreCols.SetValue(Cols.SoLot, dr, SoLot);
                                CoreCols.SetValue(Cols.HanDung, dr, HanDung);
                                flagset = true;
                            }

                            if (flagset)
                            {
                                CoreCols.SetValue("flagset", dro, true);
                                break;
                            }
                        }
                    }
                }
            }
            finally
            {
                g.Redraw = true;
            }
        }

        private void g_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Creates a goods-receipt voucher from the grid table, tagged as coming from an issue
        /// voucher and noting this voucher's code.
        /// </summary>
        private void btn_CreatePNK_Click(object sender, EventArgs e)
        {
            var dt = g.Table;
            PosKhos.Create_PNK(dt, VCTypes.PhieuXuatKho, "Tạo từ phiếu xuất " + entity.ID2);
        }


        #region "COUNTER MANAGEMENT"

        /// <summary>
        /// Thay đổi số đếm theo Loại chứng từ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cboLoaiCT_aaItemChanged(object sender, EventArgs e)
        {
            // Only a new form with a counter already assigned switches counters; LoadIDs then runs
            // so the ID fields follow the new counter.
            if (IsNewForm && Counter != null)
            {
                if (StringUtils.IsNullOrEmpty(cboLoaiCT.SelectedValue) || cboLoaiCT.SelectedValue == "PXK")
                {
                    Counter = ModCounter.PhieuXuatKho;
                }
                else
                {
                    Counter = ModCounter.getcounter(cboLoaiCT.SelectedValue, cboLoaiCT.SelectedValue);
                }
                entity.LoadIDs();
            }
        }

        #endregion


        /// <summary>
        /// Container for designer components, disposed together with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.cboBarcode = new PrineVo.BarcodeTextBox();
            this.txtSoLuong = new PrineVo.SydaraNumber();
            this.grpBarCode = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpBarCode.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 225);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 407);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarCode);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 365);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarCode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 365);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.Location = new System.Drawing.Point(-1, 37);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 333);

            this.g.Click += new System.EventHandler(this.g_Click);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(34, 1);
            this.pnTop.Size = new System.Drawing.Size(1202, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 223);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new System.Drawing.Point(942, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(286, 26);
            this.txtTongTien.TabIndex = 36;
            // 
            // txtTongSL
            // 
            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.aaLabelWidth = 120;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(656, 5);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.Size = new System.Drawing.Size(268, 26);
            this.txtTongSL.TabIndex = 37;
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaAcceptNextControl = false;
            this.cboBarcode.aaCodeWidth = 250;
            this.cboBarcode.aaLabel = "Quét Barcode / QR code";
            this.cboBarcode.aaLabelWidth = 180;
            this.cboBarcode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBarcode.BackColor = System.Drawing.Color.White;
            this.cboBarcode.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboBarcode.Label = "Quét Barcode / QR code";
            this.cboBarcode.Location = new System.Drawing.Point(3, 10);
            this.cboBarcode.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboBarcode.Name = "cboBarcode";
            this.cboBarcode.Size = new System.Drawing.Size(449, 27);
            this.cboBarcode.TabIndex = 10002;
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.aaForeColor = System.Drawing.Color.Black;
            this.txtSoLuong.aaLabelWidth = 30;
            this.txtSoLuong.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtSoLuong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = System.Drawing.Color.Transparent;
            this.txtSoLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new System.Drawing.Point(456, 10);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(72, 26);
            this.txtSoLuong.TabIndex = 159;
            this.txtSoLuong.Tag = "N";
            // 
            // grpBarCode
            // 
            this.grpBarCode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.grpBarCode.Controls.Add(this.lblTonKho);
            this.grpBarCode.Controls.Add(this.cboBarcode);
            this.grpBarCode.Controls.Add(this.txtSoLuong);
            this.grpBarCode.Location = new System.Drawing.Point(0, -5);
            this.grpBarCode.Name = "grpBarCode";
            this.grpBarCode.Size = new System.Drawing.Size(1225, 40);
            this.grpBarCode.TabIndex = 1517;
            this.grpBarCode.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53))))); //xi mã màu cam
            this.lblTonKho.Location = new System.Drawing.Point(531, 14);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(141, 16);
            this.lblTonKho.TabIndex = 10003;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // S01F_PhieuXuatKho
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Name = "S01F_PhieuXuatKho";
            this.Text = "PHIẾU XUẤT KHO";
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
            this.grpBarCode.ResumeLayout(false);
            this.grpBarCode.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

    }
}

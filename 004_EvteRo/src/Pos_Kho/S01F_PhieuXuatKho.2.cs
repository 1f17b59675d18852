/*
 * Runs a Windows Forms voucher screen for stock issues, with header values in entity.drInfo and
 * line rows in entity.dtItem. Lines come from scans in cboBarcode, from item picks in g, and from
 * outside callers through TaoPXNguyenVLTP, FromTDM, FromBaoCaoTon and FromReftVoucher, and
 * TinhTongTien keeps the quantity and amount totals in step. BeforeSave checks the data in a fixed
 * order, may show a warning dialog, calls the base check, then fills default header and line
 * values in GetDataForSave and sets ghiSoOnSave. Save writes through PosKhos.Save and passes that
 * flag to entity.GhiSo on the same DbExecutor. The document counter follows LoaiCT, both in the
 * constructor and when cboLoaiCT changes on a new form, and a table given to the constructor is
 * copied there and consumed once by NewMode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PrineVo;
using C1.Win.C1FlexGrid;

using TalriRo;
using static PrineVo.Views;
using WelteRex;
using PrineVo.Data;
using EvteRo.Lookup.Handlers;
using PrineVo.UtCode;
using PrineVo.Reports;
using EvteRo.LotDate;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using EvteRo.BanHang;
using EvteRo.Pos_Common;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// Properties below carry FieldTLeft, FieldTRight, FieldBLeft or FieldBRight attributes naming
    /// a column, an optional lookup type, a label and a width, and GetPanels returns the four
    /// matching categories.
    /// </summary>
    [MenuForm("lblS402_PhieuXuatKho")]
    public class S01F_PhieuXuatKho : SydaraFormChungTu
    {

        /// <summary>
        /// Chains to the main constructor with an empty id, no input table and copy false.
        /// </summary>
        public S01F_PhieuXuatKho() : this("", null) { }

        /// <summary>
        /// Private copy of the constructor's table; InputDataItem turns its rows into lines during
        /// NewMode and then sets it to null, so a later NewMode adds nothing again.
        /// </summary>
        DataTable dtInput;
        /// <summary>
        /// Set by BeforeSave and read by Save, which passes 0 to entity.GhiSo when it is true and 1
        /// when it is false; it starts as true.
        /// </summary>
        private bool ghiSoOnSave = true;

        /// <summary>
        /// Optional callback that NewMode invokes with this form after InputDataItem and the
        /// default header values, and before SysList.Populate, so it sees and can change those
        /// defaults.
        /// </summary>
        public Action<S01F_PhieuXuatKho> OnLoadPXK;

        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongSL;
        private PrineVo.BarcodeTextBox cboBarcode;
        private PrineVo.SydaraNumber txtSoLuong;
        private System.Windows.Forms.GroupBox grpBarCode;
        private PrineVo.Controls.StatusLabel lblTonKho;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because the event wiring and the rest of the form use
        /// the controls it creates; the entity is then built from id1 and copy, and its LoaiCT
        /// picks the counter.
        /// </summary>
        public S01F_PhieuXuatKho(string id1 = "", DataTable dt = null, bool copy = false) : base()
        {
            InitializeComponent();

            // DataTable.Copy copies structure and rows, so later changes by the caller to dt do
            // not reach the lines that InputDataItem adds.
            dtInput = dt == null ? null : dt.Copy();
            entity = new XuatKhoEntity(id1, copy);

            this.Load += S01F_PhieuXuatKho_Load;
            this.Shown += S01F_PhieuXuatKho_Shown;

            string loaiCt = "";
            // Both checks guard the indexer: reading a missing column from a DataRow throws, so a
            // row without LoaiCT leaves loaiCt empty.
            if (entity.drInfo != null && entity.drInfo.Table.Columns.Contains("LoaiCT"))
            {
                loaiCt = entity.drInfo["LoaiCT"]?.ToString() ?? "";
            }

            // Empty or "PXK" uses ModCounter.PhieuXuatKho; any other value, for example "XNVL",
            // asks ModCounter.getcounter("XNVL", "XNVL"). cboLoaiCT_aaItemChanged applies the same
            // rule later.
            if (string.IsNullOrEmpty(loaiCt) || loaiCt == "PXK")
            {
                this.Counter = ModCounter.PhieuXuatKho;
            }
            else
            {
                this.Counter = ModCounter.getcounter(loaiCt, loaiCt);
            }
        }

        private void S01F_PhieuXuatKho_Load(object sender, EventArgs e)
        {
            LogBarcodeLoadState("form-load");
        }

        private void S01F_PhieuXuatKho_Shown(object sender, EventArgs e)
        {
            LogBarcodeLoadState("form-shown");
            this.BeginInvoke(new MethodInvoker(() => LogBarcodeLoadState("form-shown-begininvoke")));
        }

        private void LogBarcodeLoadState(string phase)
        {
        }


        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth._1)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("KhoXuat", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth._1)]
        public SydaraComboBox cboKhoXuat { get; set; }
        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth._1)]
        public SydaraComboBox cboMaDA { get; set; }
        [FieldTLeft("MaHopDong", typeof(LookupHopDong), Label = "Hợp đồng", Width = FieldWidth._1)]
        public SydaraComboBox cboMaHopDong { get; set; }
        [FieldTLeft("MaBP", typeof(LookupBoPhan), Label = "Bộ phận", Width = FieldWidth._1)]
        public SydaraComboBox cboMaBP { get; set; }
        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV xuất", Width = FieldWidth._1)]
        public SydaraComboBox cboMaNV { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth._2)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth._2)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth._2)]
        public DateTimeEditor dtpNgayLap { get; set; }
        /// <summary>
        /// Its value decides the counter in the constructor and in cboLoaiCT_aaItemChanged, and
        /// GetDataForSave writes "PXK" to LoaiCT when it is empty.
        /// </summary>
        [FieldTRight("LoaiCT", typeof(LookupLoaiCTXuatKho), Label = "Loại C.từ", Width = FieldWidth._2)]
        public SydaraComboBox cboLoaiCT { get; set; }
        [FieldTRight("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth._2)]
        public SydaraComboBox cboMaBG { get; set; }
        /// <summary>
        /// When PosThietLap.IV_QuanLyTinhTrang_NK is on, CheckDataBeforeSave requires a selection
        /// here, and the GhiSo value of the selected row decides ghiSoOnSave.
        /// </summary>
        [FieldTRight("TrangThaiCT", typeof(LookupTrangThaiXK), Label = "Trạng thái", Width = FieldWidth._2)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBLeft("NVGiaoHang", typeof(LookupDoiTuong), Label = "NV giao hàng", Width = FieldWidth._2)]
        public SydaraComboBox cboNVGiaoHang { get; set; }
        [FieldBLeft("Buyer", typeof(LookupDoiTuong), Label = "NV mua hàng", Width = FieldWidth._2)]
        public SydaraComboBox cboBuyer { get; set; }
        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth._2)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBLeft("NguoiLienHe", Label = "Người liên hệ", Width = FieldWidth._2)]
        public TextEditor txtNguoiLienHe { get; set; }
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth._2)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth._2)]
        public TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth._2)]
        public TextEditor txtField3 { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth._2)]
        public DateTimeEditor dtpNgayHT { get; set; }
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth._2)]
        public SydaraComboBox cboMaTien { get; set; }
        /// <summary>
        /// Read-only; NewMode fills it from CurrentUser.MaCNBP.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth._2)]
        public TextEditor txtMaCNBP { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth._2)]
        public AdaCheckBox chkKhoaSo { get; set; }
        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth._2)]
        public TextEditor txtField4 { get; set; }
        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth._2)]
        public TextEditor txtField5 { get; set; }

        #region ToolBar
        /// <summary>
        /// Used only by g_AfterEdit, which calls BindDvtQuyDoi(g) after the SoLuong column is
        /// edited.
        /// </summary>
        private MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();

        /// <summary>
        /// Set up at the start of Setupform with lblTonKho, g and cboKhoXuat.
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();

        /// <summary>
        /// InputDataItem writes this value into Field2 and ID2Ref of the header and of each input
        /// line; TaoPXNguyenVLTP sets it through an object initializer, which runs only after the
        /// constructor has returned.
        /// </summary>
        public string MaPhieuParent { get; set; }

        /// <summary>
        /// Opens the existing voucher when PosKhos.GetIDPhieuXuatNVLTP returns an id for
        /// maPhieuCha, and then dt is not used; otherwise it builds a new form holding a copy of dt
        /// whose rows become lines only when NewMode runs InputDataItem.
        /// </summary>
        public static S01F_PhieuXuatKho TaoPXNguyenVLTP(string maPhieuCha, DataTable dt)
        {
            string idPhieu = PosKhos.GetIDPhieuXuatNVLTP(maPhieuCha);
            if (!string.IsNullOrEmpty(idPhieu))
            {
                // Nếu đã tồn tại phiếu xuất kho cho phiếu cha này thì trả về phiếu xuất kho đã có
                return new S01F_PhieuXuatKho(idPhieu);
            }
            // Nếu chưa có thì tạo mới phiếu xuất kho cho phiếu cha này
            return new S01F_PhieuXuatKho("", dt) { MaPhieuParent = maPhieuCha };
        }

        /// <summary>
        /// Fills the header from the first row of the S01S_TPXK_FTDM result and adds one line per
        /// row, each with an IDRefItem whose FromLoai is "TDM"; redraw on g is off during the work
        /// and the finally block turns it back on and recomputes totals even if the fetch throws.
        /// </summary>
        public void FromTDM(string id1List, string id2List)
        {
            try
            {
                this.g.Redraw = false;
                // Sends id1List as @ID1 and 0 as @Type; id2List is not passed.
                DataTable dtb = Db.FetchTable("S01S_TPXK_FTDM", "@ID1", SqlDbType.NVarChar, id1List, "@lang", SqlDbType.NVarChar, this.lg, "@Type", SqlDbType.NVarChar, 0);

                // With no rows the header is left as it was and no lines are added, but totals are
                // still recomputed in the finally block.
                if (dtb.Rows.Count > 0)
                {
                    DataRow dr = dtb.Rows[0];

                    CoreCols.SetValue("id1ref", this.Entity.drInfo, id1List);

                    // Header values set here: id1ref to the id list, Field3 and Field4 to MaTP and
                    // DVTTP, LoaiCT to "XNVL", LoaiNX to 1 and GhiChu to a text ending with
                    // ID2LSX.
                    CoreCols.SetValue("Field3", this.Entity.drInfo, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", this.Entity.drInfo, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("LoaiCT", this.Entity.drInfo, "XNVL");
                    CoreCols.SetValue("LoaiNX", this.Entity.drInfo, 1);
                    CoreCols.SetValue("GhiChu", this.Entity.drInfo, "Xuất kho cho " + CoreCols.GetString("ID2LSX", dr));

                }


                foreach (DataRow dr in dtb.Rows)
                {
                    DataRow t = this.Entity.dtItem.NewRow();

                    // TenHang2 and TenHang both take the source TenHang, and MaHang and MaBienThe
                    // both take the source MaNVL; SoLuong comes from SLYeuCauHH and MaKho from
                    // KhoNVL.
                    CoreCols.SetValue(Cols.TenHang2, t, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.TenHang, t, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.MaHang, t, CoreCols.GetString(CoreCols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaBienThe, t, CoreCols.GetString(CoreCols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaDVT, t, CoreCols.GetString("DVTNVL", dr));
                    CoreCols.SetValue(Cols.SoLuong, t, CoreCols.GetString("SLYeuCauHH", dr));
                    CoreCols.SetValue(Cols.MaKho, t, CoreCols.GetString("KhoNVL", dr));
                    // ID1Ref, IDItemReft and ID2Ref come from ID1TDM, IDTDM and ID1LSX, while
                    // Field1, Field2 and KhoiLuong copy the source's own ID1Ref, ID2Ref and
                    // IDItemReft columns.
                    CoreCols.SetValue(Cols.ID1Ref, t, CoreCols.GetString("ID1TDM", dr));
                    CoreCols.SetValue(Cols.IDItemReft, t, CoreCols.GetString("IDTDM", dr));
                    CoreCols.SetValue(Cols.ID2Ref, t, CoreCols.GetString("ID1LSX", dr));
                    CoreCols.SetValue("TenDVT", t, CoreCols.GetString("TenDVTNVL", dr));
                    CoreCols.SetValue("Field1", t, CoreCols.GetString(Cols.ID1Ref, dr));
                    CoreCols.SetValue("Field2", t, CoreCols.GetString(Cols.ID2Ref, dr));
                    CoreCols.SetValue("KhoiLuong", t, CoreCols.GetString(Cols.IDItemReft, dr));
                    CoreCols.SetValue("Field3", t, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", t, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("Field5", t, CoreCols.GetString("MaKH", dr));
                    CoreCols.SetValue("LoaiNX", t, 1);
                    CoreCols.SetValue("Huy", t, 0);
                    CoreCols.SetValue("ID1", t, this.strID1);

                    this.Entity.dtItem.Rows.Add(t);

                    // Reads back the two reference values just stored in the new row, so FromID1
                    // is the ID1TDM value and FromID2 the ID1LSX value.
                    this.Entity.IDRefs.Add(new IDRefItem { FromID1 = CoreCols.GetString(Cols.ID1Ref, t), FromID2 = CoreCols.GetString(Cols.ID2Ref, t), FromLoai = "TDM", GhiChu = "Tính định mức -> phiếu xuất kho" });
                }

                // Runs before Redraw is turned back on in the finally block.
                this.g.AfterFormat();
            }
            finally
            {
                this.g.Redraw = true;
                this.TinhTongTien();
            }
        }

        /// <summary>
        /// Starts from the base buttons and always adds btn_CreatePNK, btnOnHand and
        /// btnValidateLotDate; the other three depend on settings, so with IsQLVoBia off and both
        /// other settings on the list gets five extra buttons.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> list = base.GetToolbarButtons();

            list.Add(ButtonEvent.WithClick("btn_CreatePNK", "Tạo phiếu nhập kho", btn_CreatePNK_Click));

            if(PosThietLap.IsQLVoBia)
            {
                list.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", btnTaoMaVo_Click));
            }
            if (PosThietLap.IV_ChonNhieuMaHangChungTu)
            {
                list.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }

            list.Add(ButtonEvent.WithClick("btnOnHand", "Tồn kho tức thời", btnOnHand_Click));
            list.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            if (PosThietLap.IsQLLotDate)
            {
                list.Add(ButtonEvent.WithClick("btnLotFifo", "Kiểm tra lô fifo", btnLotFifo_Click));
            }
            return list;
        }

        /// <summary>
        /// Replaces all lines with the rows returned by S01S_Break_LotFiFo for the current MaHang,
        /// MaDVT and SoLuong values up to dtpNgayLap; a null result shows a message and keeps the
        /// lines, while a non-null empty result still reaches entity.ClearRows with nothing added
        /// after.
        /// </summary>
        private void btnLotFifo_Click(object sender, EventArgs e)
        {
            DataTable dtb = DataUtil.CopyDataCol(entity.dtItem, "MaHang", "MaDVT", "SoLuong");

            DataTable dt = Db.FetchTable("S01S_Break_LotFiFo", "@TVP", SqlDbType.Structured, dtb, "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dtpNgayLap.Value));
            if (dt == null)
            {
                Msg.Info("Không tim thấy dữ liệu phù hợp", "");
                return;
            }

            // Columns are read from the result table, so only columns that the result contains are
            // copied into each new line.
            List<string> cols = DataUtil.GetColumns(dt);

            entity.ClearRows();

            foreach (DataRow dr in dt.Rows)
            {
                DataRow drnew = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drnew, cols);

                string unit_id = PosUIHelper.SetDvt(dr, drnew, "DVT");

                // TenHang is overwritten with the result's TenHang2 after CopyRow and SetDvt have
                // filled the row.
                CoreCols.SetValue("TenHang", drnew, CoreCols.GetString("TenHang2", dr));

                // LoaiNX 1, STTien 0, Huy 0 and the current ID1 are set on each line, the same
                // fixed values the other line sources set.
                CoreCols.SetValue("LoaiNX", drnew, 1);
                CoreCols.SetValue("STTien", drnew, 0);
                CoreCols.SetValue("Huy", drnew, 0);

                CoreCols.SetValue("ID1", drnew, this.strID1);

                this.Entity.dtItem.Rows.Add(drnew);
            }
        }

        /// <summary>
        /// Refuses editing when entity.CheckKhoaSo() returns true, or when PosKhos.GetIDRefOfPXK
        /// returns a reference for strID1, in which case the warning shows that reference; only
        /// then does the base check run.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
            {
                return false;
            }

            string dicTaoMoi = PosKhos.GetIDRefOfPXK(strID1);
            if (!string.IsNullOrEmpty(dicTaoMoi))
            {
                Msg.Warning(@"Phiếu xuất kho từ phiếu chuyển kho/chuyển mã, không được phép sửa.
                    Chứng từ: " + dicTaoMoi);
                return false;
            }
            return base.PreEdit();
        }

        /// <summary>
        /// The CheckKhoaSo test applies only to new forms; existing vouchers already pass through
        /// it in PreEdit.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }

            // An error text stops the save before any database check, and CheckDataBeforeSave has
            // already moved focus to the first bad header field.
            string err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }

            if (PosThietLap.IsCanhBao)
            {
                // Sends the line columns MaHang, MaDVT, SoLuong, SoLuongCW, IdLot, ViTriKho,
                // MaKho, ID1 and ID with @type 0; any returned row counts as a warning.
                DataTable dtbCheck = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, DataUtil.CopyDataCol(entity.dtItem, "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID"), "@type", SqlDbType.Int, 0);

                // Có dữ liệu bất thường thì hiển thị form cảnh báo
                if (dtbCheck != null && dtbCheck.Rows.Count > 0)
                {
                    CanhBaoXuatHang frm = new CanhBaoXuatHang(dtbCheck);
                    // Only DialogResult.Yes lets the save go on; any other result, including
                    // closing the dialog, stops it.
                    if (frm.ShowDialog() != DialogResult.Yes)
                    {
                        // Nếu user không chọn "Có" thì không cho phép lưu
                        return false;
                    }
                }
            }

            // The base check runs after the form's own checks, so a voucher rejected above never
            // reaches it.
            if (!base.BeforeSave())
            {
                return false;
            }

            // Defaults are written into the rows here, after every check has passed and before
            // true is returned.
            GetDataForSave();
            // The left part is true when status management is off, cboTrangThaiCT is empty, or it
            // has no selected row, and short-circuiting then skips GetBool; otherwise the selected
            // status row's GhiSo, default false, decides. For example, status management on with a
            // status whose GhiSo is 0 gives false, and Save passes 1.
            ghiSoOnSave = !(PosThietLap.IV_QuanLyTinhTrang_NK && !cboTrangThaiCT.IsEmpty && cboTrangThaiCT.SelectedRow != null) || CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false);
            return true;

        }

        /// <summary>
        /// Does nothing when entity.CheckKhoaSo() is true; otherwise PosKhos.DeletePXK receives the
        /// ID1, the code in txtID2 and DoClose as a callback, and totals are recomputed afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;
            PosKhos.DeletePXK(this.strID1, this.txtID2.Text, (Action)DoClose);

            TinhTongTien();
        }

        /// <summary>
        /// Builds a DataSet of two tables named "Info" and "Item" for frmReport; the lines are
        /// copied first so renaming the table does not rename entity.dtItem.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dt = PosKhos.GetReport_PhieuXuatKho(this.strID1, this.lg, 0);
            dt.TableName = "Info";
            DataTable dtItem = this.Entity.dtItem.Copy();
            dtItem.TableName = "Item";

            DataSet ds = new DataSet
            {
                Tables = { dt, dtItem }
            };

            frmReport.ShowReport(this, ds, Name);
        }

        /// <summary>
        /// Registers lookups for header combos and for columns of g, prepares the scan box, and
        /// attaches change handlers; the handlers use +=, so every call adds one more subscription.
        /// </summary>
        protected override void Setupform()
        {
            tonKhoNow.Setup(this.lblTonKho, this.g, this.cboKhoXuat);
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

            // Item picks made inside g go to sfBarcode_aaItemSelected, while scans in cboBarcode
            // go to cbBarcode_aaItemSelected; the two paths fill lines differently.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboEditor("ViTriKho", "LookupViTriKhoLotTon");
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia");

            // txtSoLuong starts at 1 and each scan that adds a line sets it back to 1.
            txtSoLuong.NumValue = 1;
            grpBarCode.Visible = true;
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;

            // The status lookup is attached only when status management is on, matching the checks
            // in CheckDataBeforeSave and BeforeSave.
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiXK);
            }

            cboLoaiCT.LookupKey = typeof(LookupLoaiCTXuatKho);

            cboKhoXuat.aaItemChanged += new EventHandler(cboKhoXuat_aaItemChanged);
            cboLoaiCT.aaItemChanged += new EventHandler(cboLoaiCT_aaItemChanged);
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            LogBarcodeLoadState("setupform-end");
        }

        /// <summary>
        /// One category for each of the four field attribute kinds used on the properties above.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> { FieldCategory.TopLeft, FieldCategory.TopRight, FieldCategory.BottomLeft, FieldCategory.BottomRight };
        }

        /// <summary>
        /// Handles a scan from cboBarcode; redraw on g is off during the work, errors are logged
        /// and rethrown, and the finally block restores redraw and totals before an exception
        /// leaves.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                log.Info("[PXK Barcode Select] row=null");
                return;
            }

            log.Info("[PXK Barcode Select] start code='{0}', maHang='{1}', beforeRows={2}, xacThucBarcode={3}",
                CoreCols.GetString("Code", dr),
                CoreCols.GetString("MaHang", dr),
                Entity?.dtItem?.Rows.Count ?? 0,
                PosThietLap.XacThucBarcode);

            try
            {
                string _maBarcode = CoreCols.GetString("Code", dr);

                g.Redraw = false;

                // Xác thực barcode
                bool flagchk = false;

                //neu co xac thuc thì mới kiểm tra barcode trùng
                if (PosThietLap.XacThucBarcode)
                {
                    // With XacThucBarcode on, every line whose MaBienThe equals the scanned Code
                    // gets SeriNo set and is locked through g.LockRow, and a single match is
                    // enough to skip adding a new line.
                    foreach (DataRow item in entity.dtItem.Rows)
                    {
                        string barcode = CoreCols.GetString("MaBienThe", item);
                        if (barcode == _maBarcode)
                        {
                            flagchk = true;
                            CoreCols.SetValue("SeriNo", item, _maBarcode);

                            g.LockRow("MaBienThe", _maBarcode);
                        }
                    }
                }

                // A new line is added when XacThucBarcode is off, or when it is on and no existing
                // line matched.
                if (!PosThietLap.XacThucBarcode || !flagchk)
                {
                    // Lấy số lượng nếu có số lượng nhập thì lấy số lượng
                    double _soLuong = txtSoLuong.NumValue;
                    // The typed quantity is used when positive: 2 stays 2, while 0 or -3 becomes
                    // 1.
                    _soLuong = _soLuong <= 0 ? 1 : _soLuong;

                    // Thêm dòng mới
                    DataRow row = Entity.dtItem.NewRow();
                    CoreCols.SetValue("MaBienThe", row, _maBarcode);
                    CoreCols.SetValue("MaBarCode", row, CoreCols.GetString("MaBarCode", dr));
                    CoreCols.SetValue("TenHang", row, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue("MaHang", row, CoreCols.GetString("MaHang", dr));
                    CoreCols.SetValue("TenHang2", row, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue("TenQuyCach", row, CoreCols.GetString("QuiCach", dr));
                    CoreCols.SetValue("GhiChu", row, CoreCols.GetString("MoTa", dr));
                    PosUIHelper.SetDvt(dr, row, "DVT");
                    if (PosThietLap.IsQLSizeItem)
                    {
                        CoreCols.SetValue("TenSize", row, CoreCols.GetString("TenSize", dr));
                    }
                    if (PosThietLap.IsQLColorItem)
                    {
                        CoreCols.SetValue("TenMau", row, CoreCols.GetString("TenMau", dr));
                    }
                    // GiaVon on the line comes from the lookup row's GiaBanSi column.
                    double _giaVon = CoreCols.GetDouble("GiaBanSi", dr);
                    CoreCols.SetValue("GiaVon", row, _giaVon);

                    LookupKho.SetMaKho(row, _maBarcode, cboKhoXuat);
                    // When LookupKho.SetMaKho leaves MaKho empty, the line takes the header
                    // warehouse code and name from cboKhoXuat.
                    if (string.IsNullOrEmpty(Fields.ToText(row["MaKho"], "")))
                    {
                        row["MaKho"] = cboKhoXuat.SelectedValue;
                        row["TenKho"] = cboKhoXuat.aaValueName;
                    }
                    // With catch weight on, SoLuongCW is 1 and SoLuong equals HSQDCW, so HSQDCW
                    // 2.5 gives SoLuong 2.5 whatever txtSoLuong holds; otherwise SoLuong is the
                    // quantity worked out above.
                    if (PosThietLap.IsQLCatchWeight)
                    {
                        double hsqdcw = CoreCols.GetDouble("HSQDCW", dr);
                        CoreCols.SetValue("SoLuongCW", row, 1);
                        CoreCols.SetValue("HSQDCW", row, hsqdcw);
                        CoreCols.SetValue("SoLuong", row, hsqdcw);
                    }
                    else
                    {
                        CoreCols.SetValue("SoLuong", row, _soLuong);
                    }
                    CoreCols.SetValue("Huy", row, 0);
                    CoreCols.SetValue("ID1", row, Entity.ID1);

                    Entity.dtItem.Rows.Add(row);
                    log.Info("[PXK Barcode Select] added row code='{0}', maKho='{1}', soLuong={2}, afterRows={3}", _maBarcode, Fields.ToText(row["MaKho"], ""), Fields.ToText(row["SoLuong"], ""), Entity.dtItem.Rows.Count);

                    // Reset only when a line was added, so a matched scan keeps the typed quantity
                    // for the next scan.
                    txtSoLuong.NumValue = 1;
                }

                g.AfterFormat();

                log.Info("[PXK Barcode Select] after format gridRows={0}, dataRows={1}", g.Rows.Count, Entity?.dtItem?.Rows.Count ?? 0);
            }
            catch (Exception ex)
            {
                log.Error("[PXK Barcode Select] error code='{0}', message='{1}'", CoreCols.GetString("Code", dr), ex.Message);
                // throw without an operand keeps the original stack trace; the finally block still
                // runs first.
                throw;
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
                log.Info("[PXK Barcode Select] finally totalRows={0}", Entity?.dtItem?.Rows.Count ?? 0);
            }

            // Focus goes back to the scan box for the next scan; this is skipped when an exception
            // was rethrown.
            cboBarcode.Select();
            this.ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// btn_CreatePNK is enabled exactly when BtnF4Enabled is false, cboMaNVLap is always
        /// disabled, and both total boxes stay read-only; each control is null-checked before use.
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
        /// Collects header messages in err, remembers which control to focus in focusCase (the
        /// first problem found wins), then checks lines and returns at the first bad one; an empty
        /// result means the data passed.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string err = "";
            int focusCase = 0;

            // Example: ID2 and NgayHT both empty gives focusCase 1, so txtID2 receives focus, and
            // both messages are returned.
            if (txtID2.IsEmpty)
            {
                err = "Chưa nhập mã phiếu." + Environment.NewLine;
                focusCase = 1;
            }

            string invalidMsg = "";
            if (!txtID2.IsValidNhapMa(ref invalidMsg))
            {
                err += "Mã phiếu " + invalidMsg + Environment.NewLine;
                if (focusCase == 0) focusCase = 1;
            }

            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    err += "Bạn phải chọn trạng thái chứng từ." + Environment.NewLine;
                }
            }
            // This message does not change focusCase, so an empty g alone moves focus nowhere.
            if (g.IsEmpty) err += "Chưa nhập hàng hoá và giá." + Environment.NewLine;

            if (dtpNgayHT.IsEmpty)
            {
                // This message has no trailing NewLine, so a line message appended after it
                // follows on the same line.
                err += "Ngày HT không được để trống.";
                if (focusCase == 0) focusCase = 2;
            }
            // Focus is set before the line loop, so a line error never moves focus into g.
            switch (focusCase)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    dtpNgayHT.Focus();
                    break;
                case 3:
                    cboKhoXuat.Focus();
                    break;
            }

            // Rows for which DataUtil.CanAccess is false are skipped; the others are checked for
            // MaKho, MaHang, MaBienThe and MaDVT in that order, and the first empty one ends the
            // method with the header messages plus that one message.
            foreach (DataRow dr in this.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                {
                    err += CoreCols.GetString("MaHang", dr) + " Chưa nhập kho hàng.";
                    return err;
                }
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaHang"], "")))
                {
                    err += CoreCols.GetString("MaHang", dr) + " Chưa nhập mã hàng.";
                    return err;
                }
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaBienThe"], "")))
                {
                    err += CoreCols.GetString("MaHang", dr) + " Chưa nhập mã hàng.";
                    return err;
                }
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"], "")))
                {
                    err += "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr["MaHang"], "");
                    return err;
                }
            }
            return err;
        }

        /// <summary>
        /// Writes fixed header and line values just before saving: header LoaiNX 1 and Huy 0, a
        /// default currency and LoaiCT, TyGia, then for each accessible line the ID1, LoaiNX, Huy
        /// and warehouse, and finally Field3 and GiaVon across g.
        /// </summary>
        private void GetDataForSave()
        {
            this.Entity.drInfo["LoaiNX"] = 1;
            this.Entity.drInfo["Huy"] = 0;
            // An empty currency combo falls back to ThamSoHeThong.DongTienNguyenTe.
            if (cboMaTien.IsEmpty)
            {
                this.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }

            if (StringUtils.IsNullOrEmpty(cboLoaiCT.SelectedValue))
            {
                CoreCols.SetValue("LoaiCT", this.Entity.drInfo, "PXK");
            }
            // With QLDaTienTe on, TyGia takes the text from cboMaTien.aaValueName; otherwise it is
            // "1".
            this.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            // When the MaKho column is visible only blank line warehouses take the header value,
            // so a line set to another warehouse keeps it; when hidden every line is overwritten
            // with the header warehouse.
            bool ismkho = this.g.Cols["MaKho"].Visible;
            foreach (DataRow r in this.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(r)) continue;
                r["ID1"] = this.strID1;
                r["LoaiNX"] = 1;
                r["Huy"] = 0;
                if (ismkho)
                {
                    if (string.IsNullOrEmpty(Fields.ToText(r["MaKho"], "")))
                    {
                        r["MaKho"] = cboKhoXuat.SelectedValue;
                    }
                }
                else
                {
                    r["MaKho"] = cboKhoXuat.SelectedValue;
                }
                // TenHang2 is rewritten from TenHang on each accessible line.
                CoreCols.SetValue(Cols.TenHang2, r, CoreCols.GetString(Cols.TenHang, r));

            }

            // When the header row passes DataUtil.CanAccess, Field3 is set across g to a text
            // holding CurrentUser.User.
            if (DataUtil.CanAccess(entity.drInfo))
            {
                g.MassChange("Field3", "User chỉnh sữa: [" + CurrentUser.User + "]", true);
            }

            // With IV_ApGiaVonTamTinh_PXK on, GiaVon is filled by PosUIHelper.BindGiaVonTamTinh
            // using dtpNgayLap.
            if (PosThietLap.IV_ApGiaVonTamTinh_PXK)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, "GiaVon", false);
            }
        }

        /// <summary>
        /// Both writes share db, so the header and lines and the GhiSo step go through the same
        /// DbExecutor; LoaiCT read here is the value GetDataForSave may have defaulted to "PXK".
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            PosKhos.Save(this.Entity.dtInfo, this.Entity.dtItem, db);
            entity.GhiSo(db, "S01T_PhieuNXCKho_INFO", CoreCols.GetString("LoaiCT", entity.drInfo), ghiSoOnSave ? 0 : 1);
        }

        protected override void AfterSave()
        {
            base.AfterSave();
        }

        /// <summary>
        /// Loads the grid layout stored under the key "S01F_PhieuXuatKho.g".
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S01F_PhieuXuatKho.g", 0);
        }

        /// <summary>
        /// Both totals come from g.GetSubTotal over SoLuong and ThanhTien.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = g.GetSubTotal("SoLuong");
            txtTongTien.NumValue = g.GetSubTotal("ThanhTien");
        }

        /// <summary>
        /// Turns each dtInput row into a line linked to MaPhieuParent, keeps the source warehouse
        /// when it has one, zeroes GiaVon and ThanhTien, and clears GhiChu; dtInput is set to null
        /// at the end.
        /// </summary>
        private void InputDataItem()
        {
            if (dtInput == null) return;

            this.Entity.drInfo["Field2"] = MaPhieuParent;
            this.Entity.drInfo["ID2Ref"] = MaPhieuParent;

            List<string> cols = DataUtil.GetColumns(dtInput);
            // colsReplace is the same list instance as cols, not a copy.
            List<string> colsReplace = cols;
            foreach (DataRow dr in dtInput.Rows)
            {
                DataRow newdr = this.dtItem.NewRow();
                DataUtil.CopyRow(dr, newdr, colsReplace);
                newdr["Field2"] = MaPhieuParent;
                newdr["ID2Ref"] = MaPhieuParent;

                string unit_id = PosUIHelper.SetDvt(dr, newdr, "DVT");

                newdr["DVT"] = unit_id;
                // The source rows must have MaKho and TenKho columns, since reading a missing
                // column from a DataRow throws; an empty MaKho takes the header warehouse code and
                // name.
                if (!string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                {
                    newdr["MaKho"] = dr["MaKho"];
                    newdr["TenKho"] = dr["TenKho"];
                }
                else
                {
                    newdr["MaKho"] = cboKhoXuat.SelectedValue;
                    newdr["TenKho"] = cboKhoXuat.SelectedName;
                }
                newdr["GiaVon"] = 0;
                newdr["ThanhTien"] = 0;
                newdr["GhiChu"] = "";

                newdr["LoaiNX"] = 1;
                newdr["STTien"] = 0;
                newdr["Huy"] = 0;
                newdr["ID1"] = strID1;
                dtItem.Rows.Add(newdr);
            }
            dtInput = null;
        }

        /// <summary>
        /// InputDataItem runs before the header defaults are set, and OnLoadPXK runs after LoaiCT
        /// is set to "PXK" so the callback can override those defaults.
        /// </summary>
        protected override void NewMode()
        {
            LogBarcodeLoadState("newmode-start");
            cboMaKH.SelectedValue = "";
            InputDataItem();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            if (cboLoaiCT != null) cboLoaiCT.SelectedValue = "PXK";

            OnLoadPXK?.Invoke(this);

            PrineVo.Core.DataFuncs.SysList.Populate(this);

            LogBarcodeLoadState("newmode-end");
        }

        /// <summary>
        /// Gọi từ bên ngoài để Tạo ra phiếu xuất kho từ 1 báo cáo tồn
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput, string colsoluong = "SLTon")
        {
            // A null table leaves the voucher untouched; otherwise each row becomes a line whose
            // quantity comes from the column named by colsoluong, default SLTon.
            if (dtbInput == null) return;
            CoreCols.SetValue("GhiChu", this.Entity.drInfo, "Tạo từ báo cáo tồn kho");
            List<string> cols = DataUtil.GetColumns(dtbInput);
            List<string> colsReplace = cols;
            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow newdr = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, newdr, colsReplace);

                string unit_id = PosUIHelper.SetDvt(dr, newdr, "DVT");

                newdr["DVT"] = unit_id;
                if (!string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                {
                    CoreCols.SetValue("MaKho", newdr, CoreCols.GetString("MaKho", dr));
                    CoreCols.SetValue("TenKho", newdr, CoreCols.GetString("TenKho", dr));
                }
                else
                {
                    CoreCols.SetValue("MaKho", newdr, cboKhoXuat.SelectedValue);
                    CoreCols.SetValue("TenKho", newdr, cboKhoXuat.SelectedName);
                }
                // MaBienThe is filled from the source MaHang.
                CoreCols.SetValue("MaBienThe", newdr, CoreCols.GetString("MaHang", dr));
                double slton = CoreCols.GetDouble(colsoluong, dr);
                double tienton = CoreCols.GetDouble("TienTon", dr);
                // Unit cost is the rounded TienTon divided by the quantity, or 0 when the quantity
                // is 0: SLTon 4 with TienTon 1000 gives GiaVon 250 and ThanhTien 1000.
                double giavon = slton == 0 ? 0 : NumUtils.RoundSoTien((tienton / slton));
                CoreCols.SetValue("SoLuong", newdr, slton);
                CoreCols.SetValue("GiaVon", newdr, giavon);
                CoreCols.SetValue("ThanhTien", newdr, tienton);
                CoreCols.SetValue("GhiChu", newdr, "Được tạo từ báo cáo tồn");

                CoreCols.SetValue("LoaiNX", newdr, 1);
                CoreCols.SetValue("STTien", newdr, 0);
                CoreCols.SetValue("Huy", newdr, 0);
                CoreCols.SetValue("ID1", newdr, strID1);
                this.Entity.dtItem.Rows.Add(newdr);
            }
        }

        /// <summary>
        /// Copies each source row into a new line that keeps links back to the source, adds one
        /// IDRefItem per row with FromLoai set to VcTypeReft, and sets the header GhiChu, MaDA and
        /// MaHopDong; a null table changes nothing.
        /// </summary>
        public void FromReftVoucher(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtbInput == null) return;

            CoreCols.SetValue("GhiChu", this.Entity.drInfo, GhiChu);

            var cols = DataUtil.GetColumns(dtbInput);

            // The source ID, ID1 and ID2 are left out of the copy and stored instead in
            // IDItemReft, ID1Ref and ID2Ref, while the line's own ID1 is set to strID1.
            cols.Remove("ID");
            cols.Remove("ID1");
            cols.Remove("ID2");

            List<string> colsReplace = cols;
            string sMaDA = "";
            string sMaHopDong = "";
            foreach (DataRow dr in dtbInput.Rows)
            {
                string ID1 = CoreCols.GetString("ID1", dr);
                string ID2 = CoreCols.GetString("ID2", dr);
                int ID = CoreCols.GetInt("ID", dr, 0);
                DataRow newdr = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, newdr, colsReplace);

                string unit_id = PosUIHelper.SetDvt(dr, newdr, "DVT");

                // MaKhoX keeps the source warehouse, TrongLuong keeps the source SoLuong, and the
                // line's GhiChu is the source ID2.
                CoreCols.SetValue("MaKhoX", newdr, CoreCols.GetString("MaKho", dr));
                CoreCols.SetValue("ID1Ref", newdr, ID1);
                CoreCols.SetValue("ID2Ref", newdr, ID2);
                CoreCols.SetValue("IDItemReft", newdr, ID);
                CoreCols.SetValue("TrongLuong", newdr, CoreCols.GetString("SoLuong", dr));
                CoreCols.SetValue("GhiChu", newdr, ID2);

                CoreCols.SetValue("LoaiNX", newdr, 1);
                CoreCols.SetValue("STTien", newdr, 0);
                CoreCols.SetValue("Huy", newdr, 0);
                CoreCols.SetValue("ID1", newdr, strID1);

                // Each row overwrites these two values, so the header gets the last row's MaDa and
                // mahopdong: rows with "A" then "B" give "B", and an empty table sets both to
                // empty strings.
                sMaDA = CoreCols.GetString("MaDa", dr);
                sMaHopDong = CoreCols.GetString("mahopdong", dr);
                double dGiaVon = CoreCols.GetDouble("DonGia", dr);
                // GiaVon is set only from a positive DonGia; otherwise whatever CopyRow brought in
                // stays.
                if (dGiaVon > 0)
                {
                    CoreCols.SetValue("GiaVon", newdr, dGiaVon);
                }
                this.Entity.dtItem.Rows.Add(newdr);
                this.Entity.IDRefs.Add(new IDRefItem { FromID1 = ID1, FromID2 = ID2, FromLoai = VcTypeReft, GhiChu = "" });
            }
            CoreCols.SetValue("MaDA", this.Entity.drInfo, sMaDA);
            CoreCols.SetValue("MaHopDong", this.Entity.drInfo, sMaHopDong);
            cboMaDA.SelectedValue = sMaDA;
            cboMaHopDong.SelectedValue = sMaHopDong;
        }

        /// <summary>
        /// When the shown total differs from the ThanhTien subtotal of g, totals are recomputed
        /// and, for a saved voucher, TongTien and TongSL are written to S01T_PhieuNXCKho_INFO.
        /// Example: shown 900 with lines summing to 1000 triggers the update; a change only in
        /// quantities does not.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            double totalAmt = g.GetSubTotal("ThanhTien");
            bool dgiaCUpdate = txtTongTien.NumValue != totalAmt;

            if (dgiaCUpdate)
            {
                TinhTongTien();

                if (!string.IsNullOrEmpty(this.Entity.ID1))
                {
                    string sql = @"
                        UPDATE S01T_PhieuNXCKho_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";

                    Db.ExecNonQuery(sql, "@TongTien", SqlDbType.Float, txtTongTien.NumValue, "@TongSL", SqlDbType.Float, txtTongSL.NumValue, "@ID1", SqlDbType.NVarChar, this.Entity.ID1);
                }
            }
        }

        protected override void EditMode()
        {

        }

        /// <summary>
        /// A row added in g starts with the current ID1, zero quantity, cost and amount, STTien
        /// false and LoaiNX 1.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, "ID1"] = this.strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "LoaiNX"] = 1;
        }

        /// <summary>
        /// Totals are recomputed when PosUIHelper.gAfterEdit returns true and again in the finally
        /// block, so every edit ends with fresh totals and redraw back on even if a step throws.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                this.g.Redraw = false;
                string col = this.g.Cols[e.Col].Name;
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }

                // Only an edit in the SoLuong column triggers the unit conversion binding.
                if (Cols.SoLuong.Equals(col))
                {
                    this.quyCachStore.BindDvtQuyDoi(g);
                }
            }
            finally
            {
                TinhTongTien();
                this.g.Redraw = true;
            }
        }
        /// <summary>
        /// Handles an item picked inside g: binds GiaVon, the unit and the catch-weight unit to the
        /// current row, sets the warehouse from the editor text, opens SoLuong for editing, then
        /// shows stock for the item in lblTonKho.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }

            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaVon");
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);

            LookupKho.SetMaKho(g, g.EditorText, cboKhoXuat);

            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);

            //Tồn kho
            string barcode = CoreCols.GetString("Code", dr);
            // The picked row's MaKho wins; when it is empty the header warehouse is used, and that
            // value is also written into the current row's makho.
            string makho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboKhoXuat.SelectedValue?.ToString() : CoreCols.GetString(Cols.MaKho, dr);
            CoreCols.SetValue("makho", g, makho);
            lblTonKho.ShowTonKho(barcode, makho);
        }

        /// <summary>
        /// Runs the same S01S_KiemTra_XuatKho check as BeforeSave, but sends MaBienThe in place of
        /// MaHang; it only shows the warnings owned by this form, or an info message when nothing
        /// is returned, and blocks nothing.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            DataTable dtbCheck = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, DataUtil.CopyDataCol(entity.dtItem, "MaBienThe", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID"), "@type", SqlDbType.Int, 0);
            // Có dữ liệu bất thường thì hiển thị form cảnh báo
            if (dtbCheck != null && dtbCheck.Rows.Count > 0)
            {
                CanhBaoXuatHang frm = new CanhBaoXuatHang(dtbCheck);
                frm.Owner = this;
                MainUI.ShowDialog(frm);
            }
            else
            {
                Msg.Info(PrineVo.I18n.Msg.MsgCheck, "");
            }
        }

        /// <summary>
        /// Opens the multi-item search; its callback adds the chosen rows through
        /// PosKhos.ChonMaHang_MuiltilKho with the current ID1 and warehouse, then recomputes
        /// totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            S01F_PhieuXuatKho frm = this;

            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosKhos.ChonMaHang_MuiltilKho(this.Entity.dtItem, rows, this.strID1, cboKhoXuat);

                frm.TinhTongTien();
            });
        }

        /// <summary>
        /// Reacts only outside view mode, when the combo is not empty while BtnF4Enabled is set,
        /// when a header row exists, and when the new value differs from the stored KhoXuat;
        /// reselecting the stored warehouse therefore does nothing.
        /// </summary>
        private void cboKhoXuat_aaItemChanged(object sender, EventArgs e)
        {
            if (this.Entity.IsViewMode) return;
            if (this.cboKhoXuat.IsEmpty && this.BtnF4Enabled) return;
            if (this.dtInfo == null || this.dtInfo.Rows.Count <= 0) return;

            if (CoreCols.Is(CoreCols.GetString("KhoXuat", this.dtInfo.Rows[0]), cboKhoXuat.SelectedValue)) return;

            PosKhos.ProcessChangeKho(cboKhoXuat, g, IsNewForm);
        }

        /// <summary>
        /// When the customer has no MaBG, the first price list is selected; otherwise the
        /// customer's own list is applied.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            // Also returns when no customer row is selected, leaving cboMaBG unchanged.
            if (this.Entity.IsViewMode) return;

            DataRow drkh = cboMaKH.SelectedRow;
            if (drkh == null)
            {
                return;
            }
            string mabg = Fields.ToText(drkh["MaBG"], "");
            if (string.IsNullOrEmpty(mabg))
            {
                cboMaBG.SelectFirstItem();
                return;
            }

            cboMaBG.SelectedValue = mabg;
        }
        /// <summary>
        /// PosVoChai.ProcessMaVo works on g.Table with the selected price list, and redraw is
        /// restored even if it throws.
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
        /// Needs a MaHang on the current row; the on-hand form gets that item, the list of all
        /// MaHang values in g, and FrmOnhand_aaItemSelected as its selection handler.
        /// </summary>
        private void btnOnHand_Click(object sender, EventArgs e)
        {
            string mahh = CoreCols.GetString("MaHang", g);

            if (string.IsNullOrEmpty(mahh) || string.IsNullOrWhiteSpace(mahh))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }

            var frm = new Pos_BaoCao.S10F_Onhand();
            frm.MaHH = CoreCols.GetString("MaHang", g);
            frm.Mahangs = g.colList("MaHang");
            frm.aaItemSelected += FrmOnhand_aaItemSelected;
            frm.AfterClose += Frm_AfterClose;
            MainUI.ShowDialog(frm);
        }

        /// <summary>
        /// For each selected line, takes the first unused on-hand row with the same MaBienThe and
        /// copies its warehouse, lot, expiry, location and MaXe into the line; each on-hand row is
        /// flagged after use, so it serves at most one line. Exceptions are swallowed and redraw is
        /// restored in finally.
        /// </summary>
        private void FrmOnhand_aaItemSelected(List<DataRow> dr, bool Multi)
        {
            if (dr.Count < 1) return;
            try
            {
                g.Redraw = false;
                foreach (DataRow r in g.SelectedRows)
                {
                    var barcode = CoreCols.GetString(Cols.MaBienThe, r);
                    var makho = CoreCols.GetString(Cols.MaKho, r);
                    var idlot = CoreCols.GetString(Cols.IdLot, r);
                    var solot = CoreCols.GetString(Cols.SoLot, r);
                    var handung = CoreCols.GetString(Cols.HanDung, r);
                    var soluong = CoreCols.GetDouble(Cols.SoLuong, r);
                    var maxe = CoreCols.GetString("MaXe", r);
                    var vitrikho = CoreCols.GetString("ViTriKho", r);

                    //Xử lý từng dòng Onhand
                    foreach (DataRow r2 in dr)
                    {
                        // flagset is read with a default of false, so on-hand rows without that
                        // column count as unused.
                        var flagset = CoreCols.GetBool("flagset", r2, false);   //LÀ biến đánh dấu nếu row đã được xử lý rồi thi bỏ qua
                        if (flagset) continue;                                  //Đảm bảo insert row đầu tiên

                        var barcode2 = CoreCols.GetString(Cols.MaBienThe, r2);
                        var makho2 = CoreCols.GetString(Cols.MaKho, r2);
                        var idlot2 = CoreCols.GetString(Cols.IdLot, r2);
                        var solot2 = CoreCols.GetString(Cols.SoLot, r2);
                        var handung2 = CoreCols.GetString(Cols.HanDung, r2);
                        var soluongtondung = CoreCols.GetDouble("SoLuongKhaDung", r2);
                        var vtkho2 = CoreCols.GetString("ViTriKho", r2);
                        var maxe2 = CoreCols.GetString("MaXe", r2);
                        if (barcode.Equals(barcode2))
                        {
                            // When the line asks for more than SoLuongKhaDung the user is asked:
                            // Yes caps the quantity (10 requested, 6 available gives 6) and copies
                            // the fields, while No ends the whole handler, leaving later lines
                            // unchanged.
                            if (soluong > soluongtondung)
                            {
                                if (Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?") == DialogResult.Yes)
                                {
                                    if (soluong > soluongtondung) CoreCols.SetValue(Cols.SoLuong, r, soluongtondung);
                                    CoreCols.SetValue(Cols.MaKho, r, makho2);
                                    CoreCols.SetValue(Cols.IdLot, r, idlot2);
                                    CoreCols.SetValue(Cols.SoLot, r, solot2);
                                    CoreCols.SetValue(Cols.HanDung, r, handung2);
                                    CoreCols.SetValue("ViTriKho", r, vtkho2);
                                    CoreCols.SetValue("MaXe", r, maxe2);
                                    flagset = true;
                                }
                                else
                                {
                                    // The return runs inside try, so the finally block also runs.
                                    g.Redraw = true;
                                    return;
                                }
                            }
                            else
                            {
                                //THAY THẾ BẰNG KHO TỒN
                                if (soluong > soluongtondung) CoreCols.SetValue(Cols.SoLuong, r, soluongtondung);
                                CoreCols.SetValue(Cols.MaKho, r, makho2);
                                CoreCols.SetValue(Cols.IdLot, r, idlot2);
                                CoreCols.SetValue(Cols.SoLot, r, solot2);
                                CoreCols.SetValue(Cols.HanDung, r, handung2);
                                CoreCols.SetValue("ViTriKho", r, vtkho2);
                                CoreCols.SetValue("MaXe", r, maxe2);
                                flagset = true;
                            }
                        }
                        // After a match is applied the on-hand row is flagged and the inner loop
                        // moves on to the next selected line; rows that do not match fall through
                        // to continue.
                        if (flagset)
                        {
                            //Chạy xong 1 row thì set lại giá trị 
                            CoreCols.SetValue("flagset", r2, true);
                            break;
                        }
                        continue;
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
            //Đề xuất bổ sung Makho và IdLot vào các dòng nếu có thể
            string mahang = g.colList("MaHang");
            DataTable dtbOnhand = Db.FetchTable("S10S_BC_Onhand", "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                                                        "@MaKho", SqlDbType.NVarChar, "",
                                                        "@MaHang", SqlDbType.NVarChar, mahang,
                                                        "@chkShowMauSize", SqlDbType.Bit, false,
                                                        "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                                                        "@chkShowLotDate", SqlDbType.Bit, PosThietLap.IsQLLotDate,
                                                        "@chkShowViTriKho", SqlDbType.Bit, false,
                                                        "@chkNhomKho", SqlDbType.Bit, true,
                                                        "@aVariable", SqlDbType.Bit, false,
                                                        "@type", SqlDbType.SmallInt, 1,
                                                        "@lang", SqlDbType.NVarChar, CurrentUser.Language);

            DataUtil.AddColumnDf(dtbOnhand, "flagset", typeof(bool), false);

            if (dtbOnhand.Rows.Count < 1)
            {
                Msg.Info("Không tìm thấy kho phù hợp", "");
                return;
            }
            try
            {
                g.Redraw = false;
                foreach (DataRow r in entity.dtItem.Rows)
                {
                    var barcode = CoreCols.GetString(Cols.MaBienThe, r);
                    var makho = CoreCols.GetString(Cols.MaKho, r);
                    var idlot = CoreCols.GetString(Cols.IdLot, r);
                    var solot = CoreCols.GetString(Cols.SoLot, r);
                    var handung = CoreCols.GetString(Cols.HanDung, r);
                    var soluong = CoreCols.GetDouble(Cols.SoLuong, r);

                    //Xử lý từng dòng Onhand
                    foreach (DataRow r2 in dtbOnhand.Rows)
                    {
                        var flagset = CoreCols.GetBool("flagset", r2, false);   //LÀ biến đánh dấu nếu row đã được xử lý rồi thi bỏ qua
                        if (flagset) continue;                                  //Đảm bảo insert row đầu tiên

                        var barcode2 = CoreCols.GetString(Cols.MaBienThe, r2);
                        var makho2 = CoreCols.GetString(Cols.MaKho, r2);
                        var idlot2 = CoreCols.GetString(Cols.IdLot, r2);
                        var solot2 = CoreCols.GetString(Cols.SoLot, r2);
                        var handung2 = CoreCols.GetString(Cols.HanDung, r2);
                        var soluongtondung = CoreCols.GetDouble("SoLuongKhaDung", r2);
                        if (barcode.Equals(barcode2) && soluong <= soluongtondung)
                        {
                            if (!string.IsNullOrEmpty(makho2)) //QUẢN TRỊ KHO
                            {
                                CoreCols.SetValue(Cols.MaKho, r, makho2);
                                flagset = true;
                            }
                            if (string.IsNullOrEmpty(idlot)) //QUẢN TRỊ LOT
                            {
                                CoreCols.SetValue(Cols.IdLot, r, idlot2);
                                CoreCols.SetValue(Cols.SoLot, r, solot2);
                                CoreCols.SetValue(Cols.HanDung, r, handung2);
                                flagset = true;
                            }
                        }
                        if (flagset)
                        {
                            //Chạy xong 1 row thì set lại giá trị 
                            CoreCols.SetValue("flagset", r2, true);
                            break;
                        }
                        continue;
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
        /// Passes g.Table, VCTypes.PhieuXuatKho and a note holding this voucher's ID2 to
        /// PosKhos.Create_PNK; SetEnableControl enables this button only while BtnF4Enabled is
        /// false.
        /// </summary>
        private void btn_CreatePNK_Click(object sender, EventArgs e)
        {
            DataTable dt = g.Table;
            PosKhos.Create_PNK(dt, VCTypes.PhieuXuatKho, "Tạo từ phiếu xuất " + Entity.ID2);
        }

        /// <summary>
        /// Only for new forms with a counter: the same rule as the constructor picks the counter,
        /// then Entity.LoadIDs runs, so changing "PXK" to "XNVL" switches to getcounter("XNVL",
        /// "XNVL").
        /// </summary>
        private void cboLoaiCT_aaItemChanged(object sender, EventArgs e)
        {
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
                Entity.LoadIDs();
            }
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only when called with disposing true and after it was
        /// created, then lets the base class release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the six form-specific controls, puts the two totals in pnlBottom and the scan
        /// group with lblTonKho, cboBarcode and txtSoLuong on tabPageInfo, and attaches g's
        /// AfterEdit, AfterAddRow and Click handlers; layout is suspended during setup and resumed
        /// at the end.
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
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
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
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtTongSL.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.cboBarcode.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.txtSoLuong.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new System.Drawing.Point(456, 10);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(72, 26);
            this.txtSoLuong.TabIndex = 159;
            this.txtSoLuong.Tag = "N";
            // 
            // grpBarCode
            // 
            this.grpBarCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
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
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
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
    }
}

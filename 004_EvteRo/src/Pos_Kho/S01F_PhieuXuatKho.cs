/*
 * Edits a stock-issue voucher, the form titled "PHIẾU XUẤT KHO": one header row in Entity.drInfo
 * and its item lines in Entity.dtItem, which the grid g displays. It overrides the SydaraChungTu
 * hooks: PreEdit, BeforeSave, PrepareSaveData, Save, NewMode and ReadOnlyMode. Lines arrive from
 * the barcode scan box, the grid's item lookup, several toolbar buttons, and the public From*
 * loaders and TaoPXNguyenVLTP that other screens call. Each path writes rows into dtItem and then
 * calls TinhTongTien, so the two bottom totals track the lines. Some state is shared between
 * hooks: dtInput is set by the constructor and used up once in NewMode, ghiSoOnSave is decided in
 * BeforeSave and read in Save, and Counter follows the voucher type LoaiCT.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using FormExtensions = PrineVo.FormExtensions;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.BanHang.BanLeV2;
using EvteRo.LotDate;
using EvteRo.Lookup.Handlers;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_BanHang;

namespace EvteRo.Pos_Kho
{

    [MenuForm("lblS402_PhieuXuatKho")]
    public class S01F_PhieuXuatKho : SydaraChungTu
    {
        /// <summary>
        /// Private copy of the rows handed to the constructor, so later changes to the caller's
        /// table do not reach this form. InputDataItem turns it into lines on the first NewMode and
        /// then sets it to null, which stops a second NewMode from adding the same lines again.
        /// </summary>
        System.Data.DataTable dtInput;
        /// <summary>
        /// Raised at the end of NewMode, after the input lines and the header defaults are set and
        /// before SysList.Populate runs. A caller can use it to prefill a new voucher.
        /// </summary>
        public Action<S01F_PhieuXuatKho> OnLoadPXK;
        /// <summary>
        /// The quantity and amount totals in the bottom panel. Only TinhTongTien writes them, from
        /// grid subtotals, and SetEnableControl keeps both non-editable. ReadOnlyMode also copies
        /// them back into the header table.
        /// </summary>
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongSL;
        private EvteRo.BanHang.BanLeV2.PosScanBox scanBox;
        private System.Windows.Forms.GroupBox grpBarCode;
        /// <summary>
        /// Setupform binds this label to the grid and the warehouse combo.
        /// </summary>
        private PrineVo.Controls.StatusLabel lblTonKho;

        public S01F_PhieuXuatKho() : this("", null)
        {
        }
        /// <summary>
        /// Decides the last argument Save passes to Entity.GhiSo: 0 when true, 1 when false. It
        /// starts true and BeforeSave sets it again on every save that passes validation.
        /// </summary>
        private bool ghiSoOnSave = true;
        /// <summary>
        /// Used in g_AfterEdit to rebind unit conversions after a SoLuong cell is edited.
        /// </summary>
        private MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Order matters here. InitializeComponent must run before anything touches the scan box
        /// and totals, and the entity must exist before its LoaiCT is read. An empty LoaiCT, or
        /// "PXK", uses the standard PhieuXuatKho counter. Any other type gets a counter keyed by
        /// that type. Example: a loaded voucher whose LoaiCT is "XNVL", which FromTDM writes, gets
        /// getcounter("XNVL", "XNVL").
        /// </summary>
        public S01F_PhieuXuatKho(string id1 = "", System.Data.DataTable dt = null, bool copy = false)
        {
            InitializeComponent();
            g.AfterEdit += new EventHandler<FlatEditEventArgs>(g_AfterEdit);
            g.AfterAddRow += new EventHandler<FlatEditEventArgs>(g_AfterAddRow);
            g.Click += new EventHandler(g_Click);
            dtInput = dt == null ? null : dt.Copy();
            this.entity = new XuatKhoEntity(id1, copy);
            this.Load += S01F_PhieuXuatKho_Load;
            this.Shown += S01F_PhieuXuatKho_Shown;
            var LoaiCT = "";
            // Checking the column first keeps a header without LoaiCT from throwing. A DBNull
            // value gives an empty string through ToString, so it falls through to the standard
            // counter.
            if (this.entity.drInfo != null && this.entity.drInfo.Table.Columns.Contains("LoaiCT"))
            {
                LoaiCT = this.entity.drInfo["LoaiCT"]?.ToString() ?? "";
            }
            if (string.IsNullOrEmpty(LoaiCT) || LoaiCT == "PXK")
            {
                this.Counter = ModCounter.PhieuXuatKho;
            }
            else
            {
                this.Counter= ModCounter.getcounter(LoaiCT, LoaiCT);
            }
        }

        private void S01F_PhieuXuatKho_Load(object sender, EventArgs e)
        {
            LogBarcodeLoadState("form-load");
        }

        private void S01F_PhieuXuatKho_Shown(object sender, EventArgs e)
        {
            LogBarcodeLoadState("form-shown");
            // BeginInvoke posts this call to the message queue, so the third check runs only after
            // the Shown processing in progress has returned.
            this.BeginInvoke(new MethodInvoker(() => LogBarcodeLoadState("form-shown-begininvoke")));
        }

        private void LogBarcodeLoadState(string phase)
        {
        }

        /// <summary>
        /// The parent voucher code given to TaoPXNguyenVLTP. InputDataItem writes it into header
        /// Field2 and ID2Ref, and into the same two columns of each input line.
        /// </summary>
        public string MaPhieuParent { get; set; }

        /// <summary>
        /// Each Field* attribute names the header column the control edits and, where given, a
        /// lookup type. Setupform assigns the same lookup types again through LookupKey.
        /// </summary>
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width= FieldWidth.Single)]
        public SydaraComboBox cboMaKH { get; set; }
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
        /// The voucher code. CheckDataBeforeSave checks that it is filled in and valid, DeletePXK
        /// receives it, and cboLoaiCT_aaItemChanged regenerates it through Entity.LoadIDs.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// Changing this on a new voucher switches the numbering counter; see
        /// cboLoaiCT_aaItemChanged. PrepareSaveData stores "PXK" when it is empty.
        /// </summary>
        [FieldTRight("LoaiCT", typeof(LookupLoaiCTXuatKho), Label = "Loại C.từ", Width = FieldWidth.Double)]
        public SydaraComboBox cboLoaiCT { get; set; }
        [FieldTRight("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaBG { get; set; }


        /// <summary>
        /// When IV_QuanLyTinhTrang_NK is on, a status must be chosen before saving, and the GhiSo
        /// column of the chosen status row sets ghiSoOnSave.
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


        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaTien { get; set; }

        /// <summary>
        /// Read-only. NewMode fills it with the current user's MaCNBP.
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
        /// Returns at most one issue voucher per parent. If PosKhos already finds an issue voucher
        /// ID for maPhieuCha, that voucher is opened and dt is not used. Otherwise a new form gets
        /// a copy of dt as pending lines and keeps the parent code for InputDataItem. Example: a
        /// first call for parent "P1" returns a new form that will show dt's rows; once that
        /// voucher has been saved, the next call for "P1" finds its ID and opens it.
        /// </summary>
        public static S01F_PhieuXuatKho TaoPXNguyenVLTP(string maPhieuCha, DataTable dt)
        {
            var id = PosKhos.GetIDPhieuXuatNVLTP(maPhieuCha);
            if (!string.IsNullOrEmpty(id))
            {
                return new S01F_PhieuXuatKho(id);
            }
            else
            {
                var frm = new S01F_PhieuXuatKho("", dt)
                {
                    MaPhieuParent = maPhieuCha
                };
                return frm;
            }
        }


        /// <summary>
        /// Builds lines from the rows that S01S_TPXK_FTDM returns for id1List. Redraw is turned off
        /// during the bulk add. The finally block restores it and recomputes totals even when the
        /// fetch or a row copy throws.
        /// </summary>
        public void FromTDM(string id1List, string id2List)
        {
            try
            {
                g.Redraw = false;
                var dtTDM = Db.FetchTable("S01S_TPXK_FTDM", "@ID1", SqlDbType.NVarChar, id1List, "@lang", SqlDbType.NVarChar, lg, "@Type", SqlDbType.NVarChar, 0);
                // The header takes its type "XNVL", the product code and unit, and the description
                // from the first returned row only. The remaining rows add lines but do not change
                // the header.
                if (dtTDM.Rows.Count > 0)
                {
                    var drtdm = dtTDM.Rows[0];
                    CoreCols.SetValue("id1ref", this.Entity.drInfo, id1List);
                    CoreCols.SetValue("Field3", this.Entity.drInfo, CoreCols.GetString("MaTP", drtdm));
                    CoreCols.SetValue("Field4", this.Entity.drInfo, CoreCols.GetString("DVTTP", drtdm));
                    CoreCols.SetValue("LoaiCT", this.Entity.drInfo, "XNVL");
                    CoreCols.SetValue("LoaiNX", this.Entity.drInfo, 1);
                    CoreCols.SetValue("GhiChu", this.Entity.drInfo, "Xuất kho cho " + CoreCols.GetString("ID2LSX", drtdm));
                }
                // Each source row maps material code to both MaHang and MaBienThe, the requested
                // quantity to SoLuong, and the source IDs to the reference columns.
                foreach (DataRow dr in dtTDM.Rows)
                {
                    DataRow drINewr = this.Entity.dtItem.NewRow();
                    CoreCols.SetValue(Cols.TenHang2, drINewr, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.TenHang, drINewr, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.MaHang, drINewr, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaBienThe, drINewr, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaDVT, drINewr, CoreCols.GetString("DVTNVL", dr));
                    CoreCols.SetValue(Cols.SoLuong, drINewr, CoreCols.GetString("SLYeuCauHH", dr));
                    CoreCols.SetValue(Cols.MaKho, drINewr, CoreCols.GetString("KhoNVL", dr));
                    CoreCols.SetValue(Cols.ID1Ref, drINewr, CoreCols.GetString("ID1TDM", dr));
                    CoreCols.SetValue(Cols.IDItemReft, drINewr, CoreCols.GetString("IDTDM", dr));
                    CoreCols.SetValue(Cols.ID2Ref, drINewr, CoreCols.GetString("ID1LSX", dr));
                    CoreCols.SetValue("TenDVT", drINewr, CoreCols.GetString("TenDVTNVL", dr));
                    // These three read the source row's ID1Ref, ID2Ref and IDItemReft columns, not
                    // the values just written to the new line, and keep them in spare line
                    // columns.
                    CoreCols.SetValue("Field1", drINewr, CoreCols.GetString(Cols.ID1Ref, dr));
                    CoreCols.SetValue("Field2", drINewr, CoreCols.GetString(Cols.ID2Ref, dr));
                    CoreCols.SetValue("KhoiLuong", drINewr, CoreCols.GetString(Cols.IDItemReft, dr));
                    CoreCols.SetValue("Field3", drINewr, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", drINewr, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("Field5", drINewr, CoreCols.GetString("MaKH", dr));
                    CoreCols.SetValue("LoaiNX", drINewr, 1);
                    CoreCols.SetValue("Huy", drINewr, 0);
                    CoreCols.SetValue("ID1", drINewr, base.strID1);
                    this.Entity.dtItem.Rows.Add(drINewr);
                    //Lưu lại ID Fx
                    this.Entity.IDRefs.Add(new FormExtensions.IDRefItem()
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, drINewr),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, drINewr),
                        FromLoai = "TDM",
                        GhiChu = "Tính định mức -> phiếu xuất kho"
                    });
                }
                // Reformats the grid once after all rows are in, rather than per row.
                g.AfterFormat();
            }
            finally
            {
                
                g.Redraw = true;
                TinhTongTien();
            }
           
        }
        /// <summary>
        /// Adds this form's buttons to the base toolbar. "Tạo mã vỏ", "Chọn nhiều mã hàng" and
        /// "Kiểm tra lô fifo" appear only when their PosThietLap setting is on. The other three
        /// buttons are always added.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> list = base.GetToolbarButtons();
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
            if (PosThietLap.IsQLLotDate)
            {
                list.Add(ButtonEvent.WithClick("btnLotFifo", "Kiểm tra lô fifo", btnLotFifo_Click));
            }
            return list;
        }

        /// <summary>
        /// Sends the item, unit and quantity of every line plus the voucher date to
        /// S01S_Break_LotFiFo and replaces the lines with the rows it returns. A null result leaves
        /// the lines untouched. Otherwise all current lines are cleared before the returned rows
        /// are copied in.
        /// </summary>
        private void btnLotFifo_Click(object sender, EventArgs e)
        {
            var tvp = DataUtil.CopyDataCol(this.entity.dtItem, "MaHang", "MaDVT", "SoLuong");
            var dt = Db.FetchTable("S01S_Break_LotFiFo", "@TVP", SqlDbType.Structured, tvp, "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(this.dtpNgayLap.Value));
            if (dt == null)
            {
                Msg.Info("Không tim thấy dữ liệu phù hợp", "");
                return;
            }
            var cols = DataUtil.GetColumns(dt);
            this.entity.ClearRows();
            foreach(DataRow dr in dt.Rows)
            {
                DataRow drNew = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drNew, cols);
                string maDVT = PosUIHelper.SetDvt(dr, drNew, "DVT");
                // The returned rows carry the name in TenHang2, so it is copied into TenHang, the
                // column the lines display.
                CoreCols.SetValue("TenHang", drNew, CoreCols.GetString("TenHang2", dr));
                CoreCols.SetValue("LoaiNX", drNew, 1);
                CoreCols.SetValue("STTien", drNew, 0);
                CoreCols.SetValue("Huy", drNew, 0);
                CoreCols.SetValue("ID1", drNew, base.strID1);
                this.Entity.dtItem.Rows.Add(drNew);
            }
        }

        /// <summary>
        /// Editing is refused when the voucher is period-locked, or when PosKhos finds a linked
        /// transfer or code-change voucher for this ID1. The warning shows that voucher's
        /// reference. Only when both checks pass does the base rule decide.
        /// </summary>
        protected override bool PreEdit()
        {
            if(this.entity.CheckKhoaSo())
            {
                return false;
            }
            var dt = PosKhos.GetIDRefOfPXK(base.strID1);
            if (!string.IsNullOrEmpty(dt))
            {
                Msg.Warning("Phiếu xuất kho từ phiếu chuyển kho/chuyển mã, không được phép sửa.\r\n                    Chứng từ: " + dt);
                return false;
            }
            return base.PreEdit();
        }
        /// <summary>
        /// Save pipeline. The lock is checked here only for new vouchers, because existing ones
        /// were already checked in PreEdit. Local validation comes next, then the optional stock
        /// warning, then the base checks. Lines are stamped by GetDataForSave only after every
        /// check has passed, so a rejected save leaves them unmodified.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && this.entity.CheckKhoaSo())
            {
                return false;
            }
            string text = "";
            text = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(text))
            {
                Msg.Warning(text);
                return false;
            }

            if (PosThietLap.IsCanhBao)
            {
                // Sends the lines' item, unit, quantity, catch-weight quantity, lot, location,
                // warehouse and IDs as a table-valued parameter. Any returned rows are warnings.
                var tvpType = DataUtil.CopyDataCol(this.entity.dtItem,
                    "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID");
                var dt = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, tvpType, "@type", SqlDbType.Int, 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    var frm = new CanhBaoXuatHang(dt);
                    // Only an explicit Yes in the warning dialog lets the save continue. Any other
                    // result cancels it.
                    if (frm.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            if (!base.BeforeSave())
            {
                return false;
            }
            GetDataForSave();
            // True when status tracking is off, when no status is chosen, or when the chosen
            // status row has GhiSo set (false if the value is missing). Example: tracking on and a
            // status whose GhiSo is 0 gives false, so Save passes 1 to GhiSo.
            this.ghiSoOnSave = !PosThietLap.IV_QuanLyTinhTrang_NK || cboTrangThaiCT.IsEmpty || cboTrangThaiCT.SelectedRow == null
                || CoreCols.GetBool("GhiSo", cboTrangThaiCT.SelectedRow, false);
            return true;
        }


        /// <summary>
        /// Delete is blocked for a locked voucher. DeletePXK receives a callback that closes the
        /// form, and totals are recomputed after the call returns.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (this.entity.CheckKhoaSo())
            {
                return;
            }
            PosKhos.DeletePXK(base.strID1, this.txtID2.Text, () =>
            {
                base.DoClose();
            });
            TinhTongTien();
        }

        /// <summary>
        /// The header comes from the report query by ID1. The lines are a copy of the in-memory
        /// dtItem, so the printout shows what the grid currently holds. Copying also means renaming
        /// the table to "Item" does not rename dtItem.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable infoTbl = PosKhos.GetReport_PhieuXuatKho(base.strID1, base.lg, 0);
            infoTbl.TableName = "Info";
            DataTable itemTbl = this.Entity.dtItem.Copy();
            itemTbl.TableName = "Item";
            frmReport.ShowReport(this, new DataSet() { Tables = { infoTbl, itemTbl } }, base.Name);
        }

        protected override void Setupform()
        {
            // The row binder receives the warehouse combo and the cost column "GiaVon", and the
            // stock label is bound to the same grid and combo.
            this.g.RowBinder = new HangHoaBanRowBinder(this.g, this.cboKhoXuat, "GiaVon");
            this.lblTonKho.Bind(this.g, this.cboKhoXuat);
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
            // Choosing an item in the grid's item-code combo calls sfBarcode_aaItemSelected.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            g.RegisterComboEditor("ViTriKho", nameof(LookupViTriKhoLotTon));
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            g.RegisterComboEditor("GiaVon", nameof(LookupLichSuGiaMuaDonGia));
            this.grpBarCode.Visible = true;
            this.scanBox.Visible = true;
            SetupScanBox();
            // The status combo gets its lookup only when status tracking is on. Otherwise it is
            // left without one.
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiXK);
            }
            cboLoaiCT.LookupKey = typeof(LookupLoaiCTXuatKho);

            // The change handlers are attached last, after every lookup key has been set.
            cboKhoXuat.aaItemChanged += cboKhoXuat_aaItemChanged;
            cboLoaiCT.aaItemChanged += cboLoaiCT_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            LogBarcodeLoadState("setupform-end");
        }
        protected override List<FieldCategory> GetPanels() 
            => new List<FieldCategory>()
            {
                FieldCategory.Info, FieldCategory.More, FieldCategory.MoreInfo, FieldCategory.MoreInfoRight
            };
        /// <summary>
        /// The product source reads the price-list and warehouse combos through callbacks, so each
        /// lookup uses the values selected at that moment. ItemSelected handles a picked
        /// suggestion, and CodeEntered handles a typed or scanned code.
        /// </summary>
        private void SetupScanBox()
        {

            scanBox.UseProductSource(() => cboMaBG?.SelectedValue, () => cboKhoXuat?.SelectedValue, LoaiBangGia.MuaHang, true);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                // Keeps only the text before the first '|' and trims it. Example: " 8930001|3 "
                // becomes "8930001". A null code becomes an empty string.
                code = (code ?? string.Empty).Split('|')[0].Trim();
                var dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);
                // The lookup is tried with mode 1 first and falls back to mode 0 only when mode 1
                // finds nothing.
                if (dt.Rows.Count == 0)
                {
                    dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0);
                }
                if (dt.Rows.Count > 0)
                {
                    // The scan box's current price list is applied to the found row before the box
                    // is cleared and the row is added as a line.
                    EvteRo.BanHang.BanLeV2.BanLeV2Data.ApplyBangGia(dt.Rows[0], this.scanBox.CurrentMaBG);
                    this.scanBox.Clear();
                    cbBarcode_aaItemSelected(dt.Rows[0]);
                }
                else
                {
                    this.scanBox.ShowSuggestions();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failing code does not stop further
                // scanning.
                LogError(ex);
            }
        }
        /// <summary>
        /// Adds one scanned or picked product to the lines. Redraw is restored and totals are
        /// recomputed in the finally block even on failure, and the error is logged and rethrown.
        /// Focus returns to the scan box only when no exception occurred.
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
                this.Entity?.dtItem?.Rows.Count ?? 0,
                PosThietLap.XacThucBarcode);

            try
            {
                var code = CoreCols.GetString("Code", dr);
                g.Redraw = false;
                var flagSl = false;
                // With XacThucBarcode on, a scan first confirms existing lines: every line whose
                // MaBienThe equals the code gets SeriNo set and is locked in the grid.
                if (PosThietLap.XacThucBarcode)
                {
                    foreach (DataRow rr in entity.dtItem.Rows)
                    {
                        var maBT = CoreCols.GetString("MaBienThe", rr);
                        if (maBT == code)
                        {
                            flagSl = true;
                            CoreCols.SetValue("SeriNo", rr, code);
                            g.LockRow("MaBienThe", code);
                        }
                    }
                }
                // A new line is added when confirmation is off, or when no existing line matched.
                // With confirmation off, scanning the same code twice gives two lines.
                if (!PosThietLap.XacThucBarcode || !flagSl)
                {
                    var newRow = this.Entity.dtItem.NewRow();
                    CoreCols.SetValue("MaBienThe", newRow, code);
                    CoreCols.SetValue("MaBarCode", newRow, CoreCols.GetString("MaBarCode", dr));
                    CoreCols.SetValue("TenHang", newRow, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue("MaHang", newRow, CoreCols.GetString("MaHang", dr));
                    CoreCols.SetValue("TenHang2", newRow, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue("TenQuyCach", newRow, CoreCols.GetString("QuiCach", dr));
                    CoreCols.SetValue("GhiChu", newRow, CoreCols.GetString("MoTa", dr));
                    PosUIHelper.SetDvt(dr, newRow, "DVT");
                    if (PosThietLap.IsQLSizeItem)
                    {
                        CoreCols.SetValue("TenSize", newRow, CoreCols.GetString("TenSize", dr));
                    }
                    if (PosThietLap.IsQLColorItem)
                    {
                        CoreCols.SetValue("TenMau", newRow, CoreCols.GetString("TenMau", dr));
                    }
                    // The new line's cost GiaVon is taken from the row's GiaBanSi.
                    double giaBanSi = CoreCols.GetDouble("GiaBanSi", dr);
                    CoreCols.SetValue("GiaVon", newRow, giaBanSi);
                    // LookupKho.SetMaKho may choose a warehouse for the code. If it leaves MaKho
                    // blank, the header warehouse and its name are used.
                    LookupKho.SetMaKho(newRow, code, this.cboKhoXuat);
                    if (string.IsNullOrEmpty(Fields.ToText(newRow["MaKho"], "")))
                    {
                        newRow["MaKho"] = this.cboKhoXuat.SelectedValue;
                        newRow["TenKho"] = this.cboKhoXuat.aaValueName;
                    }
                    // Under catch weight, one scan is one catch-weight unit and the base quantity
                    // equals the conversion factor. Example: HSQDCW 2.5 gives SoLuongCW 1 and
                    // SoLuong 2.5. Without catch weight, SoLuong is 1.
                    if (PosThietLap.IsQLCatchWeight)
                    {
                        var HSCW = CoreCols.GetDouble("HSQDCW", dr);
                        CoreCols.SetValue("SoLuongCW", newRow, 1);
                        CoreCols.SetValue("HSQDCW", newRow, HSCW);
                        CoreCols.SetValue("SoLuong", newRow, HSCW);
                    }
                    else
                    {
                        CoreCols.SetValue("SoLuong", newRow, 1);
                    }
                    CoreCols.SetValue("Huy", newRow, 0);
                    CoreCols.SetValue("ID1", newRow, this.Entity.ID1);
                    this.Entity.dtItem.Rows.Add(newRow);
                    log.Info("[PXK Barcode Select] added row code='{0}', maKho='{1}', soLuong={2}, afterRows={3}",
                        code,
                        Fields.ToText(newRow["MaKho"], ""),
                        Fields.ToText(newRow["SoLuong"], ""),
                        this.Entity.dtItem.Rows.Count);
                }
                g.AfterFormat();
                log.Info("[PXK Barcode Select] after format gridRows={0}, dataRows={1}",
                    ((DataGridView)this.g).Rows.Count,
                    this.Entity?.dtItem?.Rows.Count ?? 0);
            }
            catch (Exception ex)
            {
                log.Error("[PXK Barcode Select] error code='{0}', message='{1}'",
                    CoreCols.GetString("Code", dr), ex.Message);
                throw;
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
                log.Info("[PXK Barcode Select] finally totalRows={0}",
                    this.Entity?.dtItem?.Rows.Count ?? 0);
            }

            base.ActiveControl = this.scanBox;
            this.scanBox.FocusScan();
        }

        /// <summary>
        /// The scan box's read-only state follows IsEnable. The "Tạo phiếu nhập kho" button is
        /// enabled exactly when BtnF4Enabled is false. The creator combo and both totals stay
        /// non-editable in every mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (this.scanBox != null)
            {
                this.scanBox.ReadOnly = !IsEnable;
            }
            QuickButtonEnabled("btn_CreatePNK", !BtnF4Enabled);
            if(this.cboMaNVLap != null)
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
        /// Builds the validation message. num records the first header problem so the matching
        /// field gets focus: 1 means txtID2 and 2 means dtpNgayHT. Example: with the code and HT
        /// date both missing, num stays 1 and txtID2 gets focus. An empty grid adds a message but
        /// does not change focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string text = "";
            int num = 0;
            if (txtID2.IsMissingID2)
            {
                text = "Chưa nhập mã phiếu.\r\n";
                num = 1;
            }
            string msgMa = "";
            if (!txtID2.IsValidNhapMa(ref msgMa))
            {
                text = text + "Mã phiếu " + msgMa + "\r\n";
                if (num == 0)
                {
                    num = 1;
                }
            }
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if(StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    text += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }
            if (g.IsEmpty) text += "Chưa nhập hàng hoá và giá.\r\n";
            if (dtpNgayHT.IsEmpty)
            {
                text += "Ngày HT không được để trống.";
                if (num == 0)
                {
                    num = 2;
                }
            }

            // num - 1 is used so that a num of 0, when nothing is wrong, matches no case and focus
            // stays where it is.
            switch (num - 1)
            {
                case 0:
                    this.txtID2.Focus();
                    break;
                case 1:
                    this.dtpNgayHT.Focus();
                    break;
                case 2:
                    this.cboKhoXuat.Focus();
                    break;
            }

            // Lines for which CanAccess is false are skipped. The first bad line appends its
            // message and returns at once, so at most one line problem is reported, after any
            // header messages.
            foreach (DataRow dr in dtItem.Rows)
            {
                if(!dr.CanAccess())
                {
                    continue;
                }
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                {
                    text = text + CoreCols.GetString("MaHang", dr) + " Chưa nhập kho hàng.";
                    return text;
                }
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaHang"], "")))
                {
                    text = text + CoreCols.GetString("MaHang", dr) + " Chưa nhập mã hàng.";
                    return text;
                }
                // A blank MaBienThe gives the same "Chưa nhập mã hàng" text as a blank MaHang.
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaBienThe"], "")))
                {
                    text = text + CoreCols.GetString("MaHang", dr) + " Chưa nhập mã hàng.";
                    return text;
                }
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"], "")))
                {
                    text = string.Concat(text, "Chưa chọn đơn vị tính cho mã hàng ", Fields.ToText(dr["MaHang"], ""));
                    return text;
                }
            }
            return text;

        }

        /// <summary>
        /// Stamps the header and every accessible line with ID1, LoaiNX 1 and Huy 0, fills
        /// warehouses, and copies TenHang into TenHang2.
        /// </summary>
        private void GetDataForSave()
        {
            this.Entity.drInfo["LoaiNX"] = 1;
            this.Entity.drInfo["Huy"] = 0;
            // If the warehouse column is visible, only blank cells take the header warehouse. If
            // it is hidden, every line is forced to it. Example: hidden column, line "K02", header
            // "K01": the line is saved with "K01".
            var maKhoVisible = g.Cols["MaKho"].Visible;
            foreach (DataRow dr in base.dtItem.Rows)
            {
                if (dr.CanAccess())
                {
                    dr["ID1"] = base.strID1;
                    dr["LoaiNX"] = 1;
                    dr["Huy"] = 0;
                    if (maKhoVisible)
                    {
                        if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                        {
                            dr["MaKho"] = this.cboKhoXuat.SelectedValue;
                        }
                    }
                    else
                    {
                        dr["MaKho"] = this.cboKhoXuat.SelectedValue;
                    }
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                }
            }
            if (entity.drInfo.CanAccess())
            {
                // Writes a note naming the current user into the lines' Field3 through the grid.
                // This is only done when the header row passes CanAccess.
                g.MassChange("Field3", "User chỉnh sữa: [" + CurrentUser.User + "]", true);
            }
            // When IV_ApGiaVonTamTinh_PXK is on, provisional cost is bound into GiaVon for the
            // voucher date.
            if (PosThietLap.IV_ApGiaVonTamTinh_PXK)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, "GiaVon", false);
            }
        }
        protected override void PrepareSaveData()
        {
            if (cboMaTien.IsEmpty)
            {
                // An empty currency falls back to the system base currency.
                base.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            if (StringUtils.IsNullOrEmpty(cboLoaiCT.SelectedValue))
            {
                CoreCols.SetValue("LoaiCT", this.Entity.drInfo, "PXK");
            }
            // With multi-currency on, TyGia stores the currency combo's aaValueName. Otherwise it
            // is "1".
            base.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

        }
        protected override void Save(DbExecutor db)
        {
            PosKhos.Save(this.Entity.dtInfo, this.Entity.dtItem, db);
            // Posting comes after the header and lines are saved, on the same DbExecutor. The
            // posting call uses the voucher type from the header and the flag chosen in
            // BeforeSave.
            this.entity.GhiSo(db, "S01T_PhieuNXCKho_INFO", CoreCols.GetString("LoaiCT", entity.drInfo), ghiSoOnSave ? 0 : 1);
        }
        protected override void AfterSave()
        {
            base.AfterSave();
            
        }
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S01F_PhieuXuatKho.g", 0);
        }
        /// <summary>
        /// Both totals are grid subtotals: SoLuong for the quantity and ThanhTien for the amount.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = this.g.GetSubTotal("SoLuong");
            txtTongTien.NumValue = this.g.GetSubTotal("ThanhTien");
        }
        /// <summary>
        /// Turns the constructor's pending rows into lines. Every column of the source is copied,
        /// the unit is set through SetDvt, the source warehouse is kept or the header warehouse
        /// used, and cost, amount and note are reset to zero or empty.
        /// </summary>
        private void InputDataItem()
        {
            if (dtInput == null)
            {
                return;
            }
            base.Entity.drInfo["Field2"] = MaPhieuParent;
            base.Entity.drInfo["ID2Ref"] = MaPhieuParent;
            var columns = DataUtil.GetColumns(this.dtInput);
            var list =  columns;
            foreach (DataRow dr in dtInput.Rows)
            {
                var drNew = base.dtItem.NewRow();
                DataUtil.CopyRow(dr, drNew, list);
                drNew["Field2"] = MaPhieuParent;
                drNew["ID2Ref"] = MaPhieuParent;
                var maDVT = PosUIHelper.SetDvt(dr, drNew, "DVT");
                drNew["DVT"] = maDVT;
                // A row with a blank MaKho takes the header warehouse code and its SelectedName.
                if (!string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                {
                    drNew["MaKho"] = dr["MaKho"];
                    drNew["TenKho"] = dr["TenKho"];
                }
                else
                {
                    drNew["MaKho"] = this.cboKhoXuat.SelectedValue;
                    drNew["TenKho"] = this.cboKhoXuat.SelectedName;
                }

                drNew["GiaVon"] = 0;
                drNew["ThanhTien"] = 0;
                drNew["GhiChu"] = "";
                drNew["LoaiNX"] = 1;
                drNew["STTien"] = 0;
                drNew["Huy"] = 0;
                drNew["ID1"] = base.strID1;
                base.dtItem.Rows.Add(drNew);
            }
            // Clearing the table makes this a one-time import for the form.
            dtInput = null;
        }
        /// <summary>
        /// New voucher defaults: the partner is cleared, pending lines are added, and the creator
        /// and branch are set. The type is then set to "PXK", the OnLoadPXK hook runs, and
        /// SysList.Populate comes last.
        /// </summary>
        protected override void NewMode()
        {
            LogBarcodeLoadState("newmode-start");
            this.cboMaKH.SelectedValue = "";
            InputDataItem();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            if (cboLoaiCT != null)
            {
                cboLoaiCT.SelectedValue = "PXK";
            }
            OnLoadPXK?.Invoke(this);
            SysList.Populate(this);
            LogBarcodeLoadState("newmode-end");
        }
        /// <summary>
        /// Creates lines from stock-report rows. The quantity comes from the column named by
        /// colsoluong (default "SLTon") and the amount from TienTon. Rows with a blank MaKho take
        /// the header warehouse, and MaBienThe is set to MaHang.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput,string colsoluong = "SLTon")
        {
            if(dtbInput == null)
            {
                return;
            }
            CoreCols.SetValue("GhiChu", this.Entity.drInfo, "Tạo từ báo cáo tồn kho");
            var cols = DataUtil.GetColumns(dtbInput);
            var list = cols;
            foreach(DataRow dr in dtbInput.Rows)
            {
                var drNew = Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drNew, list);
                var maDVT = PosUIHelper.SetDvt(dr, drNew, "DVT");
                drNew["DVT"] = maDVT;
                if (!string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                {
                    CoreCols.SetValue("MaKho", drNew, CoreCols.GetString("MaKho", dr));
                    CoreCols.SetValue("TenKho", drNew, CoreCols.GetString("TenKho", dr));
                }
                else
                {
                    CoreCols.SetValue("MaKho", drNew, this.cboKhoXuat.SelectedValue);
                    CoreCols.SetValue("TenKho", drNew, this.cboKhoXuat.SelectedName);
                }
                CoreCols.SetValue("MaBienThe", drNew, CoreCols.GetString("MaHang", dr));
                double sl = CoreCols.GetDouble(colsoluong, dr);
                double tiendu = CoreCols.GetDouble("TienTon", dr);
                // Unit cost is the rounded amount divided by quantity, with zero quantity giving 0
                // instead of a division by zero. Example: SLTon 4 and TienTon 1000 give GiaVon 250
                // and ThanhTien 1000.
                double gia = sl == 0 ? 0 : NumUtils.RoundSoTien(tiendu / sl);
                CoreCols.SetValue("SoLuong", drNew, sl);
                CoreCols.SetValue("GiaVon", drNew, gia);
                CoreCols.SetValue("ThanhTien", drNew, tiendu);
                CoreCols.SetValue("GhiChu", drNew, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue("LoaiNX", drNew, 1);
                CoreCols.SetValue("STTien", drNew, 0);
                CoreCols.SetValue("Huy", drNew, 0);
                CoreCols.SetValue("ID1", drNew, this.strID1);
                this.Entity.dtItem.Rows.Add(drNew);
            }
        }
        /// <summary>Issue lines taken from a goods receipt (PNK).</summary>
        public void FromPNK(DataTable dtbInput) => FromReftVoucher(dtbInput, VCTypes.PhieuNhapKho);
        /// <summary>
        /// Copies lines from another voucher's rows and records, for each one, the source ID1 and
        /// ID2 and the source line ID. It also adds an IDRefs entry using VcTypeReft as the source
        /// type. The header note is set to GhiChu, which is empty by default.
        /// </summary>
        public void FromReftVoucher(DataTable dtbInput, string VcTypeReft="", string GhiChu="")
        {
            if (dtbInput == null)
            {
                return;
            }
            CoreCols.SetValue("GhiChu", this.Entity.drInfo, GhiChu);
            var cols = DataUtil.GetColumns(dtbInput);
            // The source's own keys are left out of the copy so the new lines do not take them
            // over. They are stored only in the reference columns.
            cols.Remove("ID");
            cols.Remove("ID1");
            cols.Remove("ID2");
            var list = cols;
            string ID1, ID2;int IDItem;
            string maDa = "";
            string mahopdong = "";
            foreach (DataRow dr in dtbInput.Rows)
            {
                 ID1 = CoreCols.GetString("ID1", dr);
                 ID2 = CoreCols.GetString("ID2", dr);
                 IDItem = CoreCols.GetInt("ID", dr, 0);
                var drNew = Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, drNew, list);
                var maDVT = PosUIHelper.SetDvt(dr, drNew, "DVT");
                // The source warehouse goes to MaKhoX, the source quantity to TrongLuong, and the
                // source voucher code to the line note.
                CoreCols.SetValue("MaKhoX", drNew, CoreCols.GetString("MaKho", dr));
                CoreCols.SetValue("ID1Ref", drNew, ID1);
                CoreCols.SetValue("ID2Ref", drNew, ID2);
                CoreCols.SetValue("IDItemReft", drNew, IDItem);
                CoreCols.SetValue("TrongLuong", drNew, CoreCols.GetString("SoLuong", dr));
                CoreCols.SetValue("GhiChu", drNew, ID2);
                CoreCols.SetValue("LoaiNX", drNew, 1);
                CoreCols.SetValue("STTien", drNew, 0);
                CoreCols.SetValue("Huy", drNew, 0);
                CoreCols.SetValue("ID1", drNew, this.strID1);
                // These are overwritten on every row, so the header ends up with the last row's
                // project and contract. Example: rows with MaDa "A" and then "B" give "B". An
                // empty table sets both to "".
                maDa = CoreCols.GetString("MaDa", dr);
                mahopdong = CoreCols.GetString("mahopdong", dr);
                var donGia = CoreCols.GetDouble("DonGia", dr);
                // Only a positive DonGia replaces the copied cost. Zero or negative leaves GiaVon
                // as copied.
                if(donGia > 0)
                {
                    CoreCols.SetValue("GiaVon", drNew, donGia);
                }
                this.Entity.dtItem.Rows.Add(drNew);
                //Lưu lại ID Fx
                Entity.IDRefs.Add(new FormExtensions.IDRefItem()
                {
                    FromID1 = ID1, FromID2 = ID2,FromLoai = VcTypeReft, GhiChu=""
                });
            }
            CoreCols.SetValue("MaDA", this.Entity.drInfo, maDa);
            CoreCols.SetValue("MaHopDong", this.Entity.drInfo, mahopdong);
            cboMaDA.SelectedValue = maDa;
            cboMaHopDong.SelectedValue = mahopdong;
        }
        /// <summary>
        /// When opening read-only, if the displayed amount differs from the grid's ThanhTien
        /// subtotal, the totals are recomputed. For a saved voucher, both totals are written
        /// straight into the header table with an UPDATE outside the save pipeline. Example: a
        /// stored total of 0 against lines summing to 500 gets updated to 500. A difference only in
        /// quantity does not trigger this.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            double sum = this.g.GetSubTotal("ThanhTien");
            if(txtTongTien.NumValue != sum)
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
        /// New grid rows start with this voucher's ID1, zero quantity, cost and amount, STTien
        /// false and LoaiNX 1.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            g[e.Row, "ID1"] = base.strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "LoaiNX"] = 1;
        }
        /// <summary>
        /// After any cell edit, PosUIHelper.gAfterEdit handles the change and totals are recomputed
        /// if it returns true. A SoLuong edit also rebinds unit conversions. The finally block
        /// recomputes totals and restores redraw even when these calls throw.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var colEdit = g.Cols[e.Col].Name;
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }
                if (Cols.SoLuong.Equals(colEdit))
                {
                    this.quyCachStore.BindDvtQuyDoi(this.g);
                }
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }
        /// <summary>
        /// Handles an item chosen in the grid's item lookup. The row is bound into the grid and
        /// editing starts on SoLuong. The warehouse on the grid is then set from the chosen row's
        /// MaKho, or from the header warehouse when that is blank.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }
            PosUIHelper.BindRowThenStartEdit(g, dr, null, null, "SoLuong");
            var makho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboKhoXuat.SelectedValue?.ToString() : CoreCols.GetString(Cols.MaKho, dr);
            CoreCols.SetValue("makho", g, makho);
        }

        /// <summary>
        /// Runs the same stock check as BeforeSave, but sends MaBienThe in the first column.
        /// Returned rows open the warning dialog, owned by this form. No rows shows the standard
        /// check message.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            var tvpType = DataUtil.CopyDataCol(this.entity.dtItem,
                "MaBienThe", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKho", "MaKho", "ID1", "ID");
            var dt = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, tvpType, "@type", SqlDbType.Int, 0);
            if(dt != null && dt.Rows.Count > 0)
            {
                CanhBaoXuatHang frm = new CanhBaoXuatHang(dt);
                frm.Owner = this;
                MainUI.ShowDialog(frm);
            }
            else
            {
                Msg.Info(PrineVo.I18n.Msg.MsgCheck, "");
            }
        }

        /// <summary>
        /// The picked items are added through ChonMaHang_MuiltilKho, which receives the header
        /// warehouse combo, and totals are recomputed inside the callback after the picker returns
        /// data.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, data =>
            {
                PosKhos.ChonMaHang_MuiltilKho(this.Entity.dtItem, data, base.strID1, cboKhoXuat);
                TinhTongTien();
            });
        }

        /// <summary>
        /// Lets PosKhos.ProcessChangeKho update the lines only when the warehouse really changed.
        /// Nothing happens in view mode, when the combo is emptied while BtnF4Enabled is true, when
        /// there is no header row, or when the value equals the stored KhoXuat. Example: a voucher
        /// loaded with "K01" and "K01" reselected does nothing.
        /// </summary>
        private void cboKhoXuat_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode)
            {
                return;
            }
            if ((cboKhoXuat.IsEmpty && BtnF4Enabled) || base.dtInfo == null || base.dtInfo.Rows.Count <= 0)
            {
                return;
            }
            if (CoreCols.Is(CoreCols.GetString("KhoXuat", base.dtInfo.Rows[0]), cboKhoXuat.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(cboKhoXuat, g, IsNewForm);

        }
        /// <summary>
        /// The partner's price list is applied when it has one. If it has none, the first price list
        /// is selected.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            // No price-list change in view mode, or when no partner row is selected.
            if (Entity.IsViewMode)
            {
                return;
            }
            var drMaKH = cboMaKH.SelectedRow;
            if(drMaKH == null)
            {
                return;
            }

            var maBG = Fields.ToText(drMaKH["MaBG"], "");
            if (string.IsNullOrEmpty(maBG))
            {
                cboMaBG.SelectFirstItem();
            }
            else
            {
                cboMaBG.SelectedValue = maBG;
            }
        }
        /// <summary>
        /// Redraw is off while PosVoChai.ProcessMaVo works on the grid's table with the current
        /// price list, and the finally block turns it back on.
        /// </summary>
        private void btnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                EvteRo.Pos_Common.PosVoChai.ProcessMaVo(g.Table, cboMaBG.SelectedValue);
            }
            finally
            {
                g.Redraw = true;
            }
        }
        /// <summary>
        /// Requires an item code on the current grid row. The stock form gets that code and every
        /// line's MaHang joined by "|", and it reports picks back through FrmOnhand_aaItemSelected.
        /// </summary>
        private void btnOnHand_Click(object sender, EventArgs e)
        {
            var mahang = CoreCols.GetString("MaHang", g);
            if (string.IsNullOrEmpty(mahang) || string.IsNullOrWhiteSpace(mahang))
            {
                PrineVo.Views.Msg.Warning("Không có mã hàng hóa");
                return;
            }
            var frm = new S10F_Onhand();
            frm.MaHH = CoreCols.GetString("MaHang", g);
            frm.Mahangs = g.colList("MaHang", "|", false);
            frm.aaItemSelected += new S10F_Onhand.aaItemSelectedEventHandler(this.FrmOnhand_aaItemSelected);
            frm.AfterClose += new SydaraForm.AfterCloseEventHandler(this.Frm_AfterClose);
            MainUI.ShowDialog(frm);
        }

        /// <summary>
        /// Fills each selected grid line from the stock rows the user picked. A line uses the first
        /// picked row with the same MaBienThe that is not yet marked "flagset". It takes that row's
        /// warehouse, lot, lot number, expiry, location and MaXe. The row is then marked so the
        /// next selected line cannot reuse it.
        /// </summary>
        private void FrmOnhand_aaItemSelected(List<DataRow> dr, bool Multi)
        {
            // An empty pick changes nothing.
            if (dr.Count < 1)
            {
                return;
            }
            try
            {
                g.Redraw = false;
                foreach (DataRow dtr in g.SelectedRows)
                {
                    var maBT = CoreCols.GetString(Cols.MaBienThe, dtr);
                    var maKho = CoreCols.GetString(Cols.MaKho, dtr);
                    var IDLot = CoreCols.GetString(Cols.IdLot, dtr);
                    var SoLot = CoreCols.GetString(Cols.SoLot, dtr);
                    var HanDung = CoreCols.GetString(Cols.HanDung, dtr);
                    var SoLuong = CoreCols.GetDouble(Cols.SoLuong, dtr);
                    var maXe = CoreCols.GetString("MaXe", dtr);
                    var ViTriKho = CoreCols.GetString("ViTriKho", dtr);


                    foreach (DataRow dr1 in dr)
                    {
                        var flagSet = CoreCols.GetBool("flagset", dr1, false);
                        if (flagSet)
                        {
                            continue;
                        }
                        var MaBT_2 = CoreCols.GetString(Cols.MaBienThe, dr1);
                        var maKho1 = CoreCols.GetString(Cols.MaKho, dr1);
                        var IDLot1 = CoreCols.GetString(Cols.IdLot, dr1);
                        var SoLot_1 = CoreCols.GetString(Cols.SoLot, dr1);
                        var HanDung1 = CoreCols.GetString(Cols.HanDung, dr1);
                        var SoLuongCL = CoreCols.GetDouble("SoLuongKhaDung", dr1);
                        var ViTriKho_1 = CoreCols.GetString("ViTriKho", dr1);
                        var maXe_1 = CoreCols.GetString("MaXe", dr1);
                        if (maBT.Equals(MaBT_2))
                        {
                            if (SoLuong > SoLuongCL)
                            {
                                if (Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?", "") != DialogResult.Yes)
                                {
                                    g.Redraw = true;
                                    return;
                                }
                            }
                            if (SoLuong > SoLuongCL)
                            {
                                CoreCols.SetValue(Cols.SoLuong, dtr, SoLuongCL);
                            }
                            CoreCols.SetValue(Cols.MaKho, dtr, maKho1);
                            CoreCols.SetValue(Cols.IdLot, dtr, IDLot1);
                            CoreCols.SetValue(Cols.SoLot, dtr, SoLot_1);
                            CoreCols.SetValue(Cols.HanDung, dtr, HanDung1);
                            CoreCols.SetValue("ViTriKho", dtr, ViTriKho_1);
                            CoreCols.SetValue("MaXe", dtr, maXe_1);
                            flagSet = true;
                        }
                        if (flagSet)
                        {
                            CoreCols.SetValue("flagset", dr1, true);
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
        /// <summary>
        /// Suggests a warehouse and lot for every line from current stock of all grid items, read
        /// with warehouse grouping, lot data when lots are managed, and catch weight when enabled.
        /// Each line uses the first unused stock row with the same MaBienThe and at least the
        /// line's quantity available.
        /// </summary>
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            var dt = Db.FetchTable("S10S_BC_Onhand",
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                "@MaKho", SqlDbType.NVarChar, "",
                "@MaHang", SqlDbType.NVarChar, g.colList("MaHang", "|", false),
                "@chkShowMauSize", SqlDbType.Bit, false,
                "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                "@chkShowLotDate", SqlDbType.Bit, PosThietLap.IsQLLotDate,
                "@chkShowViTriKho", SqlDbType.Bit, false,
                "@chkNhomKho", SqlDbType.Bit, true,
                "@aVariable", SqlDbType.Bit, false,
                "@type", SqlDbType.SmallInt, 1,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            // Adds the "flagset" marker column before the row count check so every stock row
            // starts unused.
            DataUtil.AddColumnDf(dt, "flagset", typeof(bool), false);
            if (dt.Rows.Count < 1)
            {
                Msg.Info("Không tìm thấy kho phù hợp", "");
                return;
            }
            try
            {
                g.Redraw = false;
               
                foreach (DataRow dtr in Entity.dtItem.Rows)
                {
                    var maBT = CoreCols.GetString(Cols.MaBienThe, dtr);
                    var maKho1 = CoreCols.GetString(Cols.MaKho, dtr);
                    var IDLot = CoreCols.GetString(Cols.IdLot, dtr);
                    var SoLot = CoreCols.GetString(Cols.SoLot, dtr);
                    var HanDung = CoreCols.GetString(Cols.HanDung, dtr);
                    var SoLuong = CoreCols.GetDouble(Cols.SoLuong, dtr);

                    foreach (DataRow dr1 in dt.Rows)
                    {
                        var flagSet = CoreCols.GetBool("flagset", dr1, false);
                        if (flagSet)
                        {
                            continue;
                        }
                        var maBT1 = CoreCols.GetString(Cols.MaBienThe, dr1);
                        var maKho = CoreCols.GetString(Cols.MaKho, dr1);
                        var IDLot1 = CoreCols.GetString(Cols.IdLot, dr1);
                        var SoLot1 = CoreCols.GetString(Cols.SoLot, dr1);
                        var HanDung1 = CoreCols.GetString(Cols.HanDung, dr1);
                        var SoLuongCL = CoreCols.GetDouble("SoLuongKhaDung", dr1) ;
                        // Example: a line needing 5 skips a matching row with 3 available and uses
                        // the next matching row with 8.
                        if (maBT.Equals(maBT1) && SoLuong <= SoLuongCL)
                        {
                            // The warehouse is overwritten only when the stock row has one. The
                            // lot, lot number and expiry are filled only when the line has no lot
                            // yet.
                            if (!string.IsNullOrEmpty(maKho))
                            {
                                CoreCols.SetValue(Cols.MaKho, dtr, maKho);
                                flagSet = true;
                            }
                            if (string.IsNullOrEmpty(IDLot))
                            {
                                CoreCols.SetValue(Cols.IdLot, dtr, IDLot1);
                                CoreCols.SetValue(Cols.SoLot, dtr, SoLot1);
                                CoreCols.SetValue(Cols.HanDung, dtr, HanDung1);
                                flagSet = true;
                            }
                        }
                        // A stock row is marked used only if it actually changed the line. A
                        // matching row that set nothing stays free for later lines.
                        if (flagSet)
                        {
                            CoreCols.SetValue("flagset", dr1, true);
                            break;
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
        /// Sends the grid's table to PosKhos.Create_PNK as source type PhieuXuatKho, with a note
        /// that names this voucher's code.
        /// </summary>
        private void btn_CreatePNK_Click(object sender, EventArgs e)
        {
            var table = g.Table;
            PosKhos.Create_PNK(table, VCTypes.PhieuXuatKho, "Tạo từ phiếu xuất " + Entity.ID2);
        }

        /// <summary>
        /// Only a new voucher with a counter is renumbered. The counter rule matches the
        /// constructor's: empty or "PXK" uses the standard counter, and any other type uses its
        /// own. LoadIDs then regenerates the IDs from the new counter. Example: switching to "XNVL"
        /// numbers the voucher from the "XNVL" counter.
        /// </summary>
        private void cboLoaiCT_aaItemChanged(object sender, EventArgs e)
        {
            if(IsNewForm && Counter != null)
            {
                if(StringUtils.IsNullOrEmpty(cboLoaiCT.SelectedValue) || cboLoaiCT.SelectedValue == "PXK")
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

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds this form's controls on top of the inherited layout. The two totals go into the
        /// bottom panel. The scan box and the stock label go into a group placed on the info tab
        /// above the grid. SetChildIndex calls set the stacking order of the inherited panels.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            txtTongTien = new PrineVo.SydaraNumber();
            txtTongSL = new PrineVo.SydaraNumber();
            scanBox = new EvteRo.BanHang.BanLeV2.PosScanBox();
            grpBarCode = new System.Windows.Forms.GroupBox();
            lblTonKho = new PrineVo.Controls.StatusLabel();
            pnlBottom.SuspendLayout();
            tabFormInfo.SuspendLayout();
            tabPageInfo.SuspendLayout();
            tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)g).BeginInit();
            grpBarCode.SuspendLayout();
            SuspendLayout();
            // 
            // pnlBottom
            // 
            pnlBottom.Controls.Add(txtTongTien);
            pnlBottom.Controls.Add(txtTongSL);
            pnlBottom.Location = new System.Drawing.Point(10, 627);
            pnlBottom.Controls.SetChildIndex(txtTongSL, 0);
            pnlBottom.Controls.SetChildIndex(txtTongTien, 0);
            pnlBottom.Controls.SetChildIndex(lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            tabFormInfo.Location = new System.Drawing.Point(2, 225);
            tabFormInfo.Size = new System.Drawing.Size(1233, 407);

            // 
            // tabPageInfo
            // 
            tabPageInfo.Controls.Add(grpBarCode);
            tabPageInfo.Size = new System.Drawing.Size(1225, 365);
            tabPageInfo.Controls.SetChildIndex(g, 0);
            tabPageInfo.Controls.SetChildIndex(grpBarCode, 0);
            // 
            // tabPageMore
            // 
            tabPageMore.Location = new System.Drawing.Point(4, 38);
            tabPageMore.Size = new System.Drawing.Size(1225, 365);
            tabPageMore.Controls.SetChildIndex(flpBottomRight, 0);
            tabPageMore.Controls.SetChildIndex(flpBottomLeft, 0);
            // 
            // g
            // 
            g.Location = new System.Drawing.Point(10, 37);
            g.Size = new System.Drawing.Size(1200, 300);
            // 
            // pnTop
            // 
            pnTop.Location = new System.Drawing.Point(34, 1);
            pnTop.Size = new System.Drawing.Size(1202, 48);
            // 
            // pnMore
            // 
            pnMore.Location = new System.Drawing.Point(251, 223);
            // 
            // lblLineHeader
            // 
            lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTongTien
            // 
            txtTongTien.aaForeColor = Color.Gray;
            txtTongTien.aaLabelWidth = 90;
            txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            txtTongTien.AllowEdit = false;
            txtTongTien.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTongTien.BackColor = Color.Transparent;
            txtTongTien.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTongTien.Label = "Tiền hàng";
            txtTongTien.Location = new System.Drawing.Point(942, 5);
            txtTongTien.Name = "txtTongTien";
            txtTongTien.Size = new System.Drawing.Size(286, 26);
            txtTongTien.TabIndex = 36;
            // 
            // txtTongSL
            // 
            txtTongSL.aaForeColor = Color.Gray;
            txtTongSL.aaLabelWidth = 120;
            txtTongSL.aaTextAlign = HorizontalAlignment.Right;
            txtTongSL.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            txtTongSL.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            txtTongSL.BackColor = Color.Transparent;
            txtTongSL.Font = new Font("Segoe UI", 11.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtTongSL.Label = "Tổng số lượng";
            txtTongSL.Location = new System.Drawing.Point(656, 5);
            txtTongSL.Name = "txtTongSL";
            txtTongSL.Size = new System.Drawing.Size(268, 26);
            txtTongSL.TabIndex = 37;
            // 
            // scanBox
            // 
            this.scanBox.Location = new System.Drawing.Point(4, 5);
            this.scanBox.Margin = new System.Windows.Forms.Padding(0);
            this.scanBox.Name = "scanBox";
            this.scanBox.Size = new System.Drawing.Size(490, 30);
            this.scanBox.TabIndex = 10002;
            this.scanBox.Tag = "N";
            // 
            // grpBarCode
            // 
            this.grpBarCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpBarCode.Controls.Add(this.lblTonKho);
            this.grpBarCode.Controls.Add(this.scanBox);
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
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1240, 672);
            Name = "S01F_PhieuXuatKho";
            Text = "PHIẾU XUẤT KHO";
            Controls.SetChildIndex(this.flpTopLeft, 0);
            Controls.SetChildIndex(this.flpTopRight, 0);
            Controls.SetChildIndex(this.pnTop, 0);
            Controls.SetChildIndex(this.pnMore, 0);
            Controls.SetChildIndex(this.lblLineHeader, 0);
            Controls.SetChildIndex(this.pnlBottom, 0);
            Controls.SetChildIndex(this.tabFormInfo, 0);
            pnlBottom.ResumeLayout(false);
            tabFormInfo.ResumeLayout(false);
            tabPageInfo.ResumeLayout(false);
            tabPageMore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)g).EndInit();
            grpBarCode.ResumeLayout(false);
            grpBarCode.PerformLayout();
            ResumeLayout(false);
        }
    }
}

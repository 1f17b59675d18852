/*
 * Edits a voucher that moves goods from an outgoing warehouse (cboKhoXuat) to an incoming one
 * (cboKhoNhap), with header fields in dtInfo and item rows in dtItem shown through the grid g.
 * Item rows come from direct grid editing, the barcode scan box, the multi-item picker, a
 * stock-report table (FromBaoCaoTon), or the on-hand dialog, which rewrites lot and location data
 * on rows already present. Most of these paths end in TinhTongTien, which recomputes the quantity
 * and amount totals from dtItem. Saving goes through the base-class hooks: BeforeSave checks the
 * lock flag, runs local validation and an optional server-side stock warning. PrepareSaveData then
 * stamps header and rows with transfer type 2, and Save writes the header and item tables through
 * one DbExecutor.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using PrineVo.Reports;
using PrineVo.Controls;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.BanHang.BanLeV2;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_Common;
using EvteRo.Pos_Kho;
using C1.Win.FlexGrid;
using FastReport.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS403_PhieuChuyenKho")]
    public partial class S01F_PhieuChuyenKho : SydaraChungTu
    {
        /// <summary>
        /// Invoked at the end of NewMode with this form, after the creator and branch defaults are
        /// set and before SysList.Populate, so a subscriber can prefill a new voucher.
        /// </summary>
        public Action<S01F_PhieuChuyenKho> OnLoadPCK;
        /// <summary>
        /// Each Field* attribute pairs the editor with a key such as MaNV, a label and a width. The
        /// four prefixes (TLeft, TRight, BLeft, BRight) match the four FieldCategory panels
        /// returned by GetPanels.
        /// </summary>
        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV yêu cầu", Width = FieldWidth.xLarge)]
        public SydaraComboBox cboMaNV { get; set; }
        [FieldTLeft("MaKH", typeof(LookupDoiTuong), Label = "Đối tác", Width = FieldWidth.xLarge)]
        public SydaraComboBox cboMaKH { get; set; }
        /// <summary>
        /// Header outgoing warehouse. It is the default MaKhoX for rows that lack one, feeds the
        /// row binder and lblTonKho, and is read lazily by the scan box through GetMaKhoXuat.
        /// </summary>
        [FieldTLeft("KhoXuat", typeof(LookupKho), Label = "Kho xuất", Width = FieldWidth.xLarge)]
        public SydaraComboBox cboKhoXuat { get; set; }

        /// <summary>
        /// Bound in Setupform to the grid, cboKhoXuat and row column MaKhoX.
        /// </summary>
        [FieldTLeft("lblTonKho", Label = "Mã hàng : - Tồn kho :", Width = FieldWidth.xLarge)]
        public StatusLabel lblTonKho { get; set; }

        /// <summary>
        /// Header incoming warehouse, used as the fallback for a row's empty MaKhoN and bound to
        /// lblTonKho2 against column MaKhoN.
        /// </summary>
        [FieldTLeft("KhoNhap", typeof(LookupKho), Label = "Kho nhập", Width = FieldWidth.xLarge)]
        public SydaraComboBox cboKhoNhap { get; set; }

        [FieldTLeft("lblTonKho2", Label = "Mã hàng : - Tồn kho :", Width = FieldWidth.xLarge)]
        public StatusLabel lblTonKho2 { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.XXLarge)]
        public TextEditor txtGhiChu { get; set; }

        /// <summary>
        /// Voucher code passed to DeletePCK. ReadOnlyMode and EditMode both make it non-editable.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.XXLarge)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.XXLarge)]
        public DateTimeEditor dtpNgayLap { get; set; }
        /// <summary>
        /// CheckDataBeforeSave rejects the save when this date is empty.
        /// </summary>
        [FieldTRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.XXLarge)]
        public DateTimeEditor dtpNgayHT { get; set; }
        [FieldBLeft("NVGiaoHang", typeof(LookupDoiTuong), Label = "NV giao hàng", Width = FieldWidth.XXLarge)]
        public SydaraComboBox cboNVGiaoHang { get; set; }
        [FieldBLeft("Buyer", typeof(LookupDoiTuong), Label = "NV mua hàng", Width = FieldWidth.XXLarge)]
        public SydaraComboBox cboBuyer { get; set; }
        /// <summary>
        /// NewMode fills this with the current user's EmpID, and SetEnableControl keeps it disabled
        /// in every mode.
        /// </summary>
        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.XXLarge)]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBLeft("NguoiLienHe", Label = "Người liên hệ", Width = FieldWidth.XXLarge)]
        public TextEditor txtNguoiLienHe { get; set; }
        [FieldBLeft("Field1", Label = "Field1", Width = FieldWidth.XXLarge)]
        public TextEditor txtField1 { get; set; }
        [FieldBLeft("Field2", Label = "Field2", Width = FieldWidth.XXLarge)]
        public TextEditor txtField2 { get; set; }
        [FieldBLeft("Field3", Label = "Field3", Width = FieldWidth.XXLarge)]
        public TextEditor txtField3 { get; set; }
        
        /// <summary>
        /// Filled from the current user's MaCNBP in NewMode.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "CNBP", Width = FieldWidth.XXLarge)]
        public TextEditor txtMaCNBP { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT", Width = FieldWidth.XXLarge)]
        public TextEditor txtLoaiCT { get; set; }
        [FieldBRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.XXLarge)]
        public DropdownEditor cboTrangThaiCT { get; set; }
        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.XXLarge)]
        public AdaCheckBox chkKhoaSo { get; set; }
        [FieldBRight("Field4", Label = "Field4", Width = FieldWidth.XXLarge)]
        public TextEditor txtField4 { get; set; }
        [FieldBRight("Field5", Label = "Field5", Width = FieldWidth.XXLarge)]
        public TextEditor txtField5 { get; set; }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.B_Left,
                FieldCategory.B_Right,
                FieldCategory.T_Left,
                FieldCategory.T_Right
            };
        }

        /// <summary>
        /// Starts from the base toolbar. The vỏ-code and multi-item buttons are added only when
        /// their settings are on, and the on-hand button is always appended last.
        /// </summary>
        protected override List<PrineVo.ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();

            if (PosThietLap.IsQLVoBia)
            {
                buttons.Add(ButtonEvent.WithClick("btnTaoMaVo", "Tạo mã vỏ", this.btnTaoMaVo_Click));
            }
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", this.btnChonMaHang_Click));
            }

            buttons.Add(ButtonEvent.WithClick("btnOnHand", "Tồn kho tức thời", this.btnOnHand_Click));

            return buttons;
        }
        /// <summary>
        /// Needs a non-blank MaHang on the current grid row; blank or whitespace-only values stop
        /// with a warning. The dialog also receives every grid MaHang joined by "|", and its
        /// selection handler is attached before ShowDialog so the callback can reach this form.
        /// </summary>
        private void btnOnHand_Click(object sender, EventArgs e)
        {
            var _mahh = CoreCols.GetString("MaHang", g);
            if (string.IsNullOrEmpty(_mahh) || string.IsNullOrWhiteSpace(_mahh))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }

            S10F_Onhand frmOnhand = new S10F_Onhand();
            frmOnhand.MaHH = CoreCols.GetString("MaHang", g);
            frmOnhand.Mahangs = g.colList("MaHang", "|", false);
            frmOnhand.aaItemSelected += FrmOnhand_aaItemSelected;
            MainUI.ShowDialog(frmOnhand);
        }
        /// <summary>
        /// For each selected grid row, takes the first stock row with the same MaBienThe that has
        /// not been used yet. It copies that row's warehouse (into MaKhoX), lot, lot number, expiry
        /// and location onto the grid row. Example: a grid row with SoLuong 10 against a stock row
        /// with SoLuongKhaDung 6 prompts the user; answering Yes sets SoLuong to 6, any other
        /// answer returns at once, and rows already updated keep their changes.
        /// </summary>
        private void FrmOnhand_aaItemSelected(List<DataRow> dr, bool Multi)
        {
            // An empty selection changes nothing.
            if (dr.Count < 1) return;

            try
            {
                g.Redraw = false;
                foreach (DataRow dr2 in g.SelectedRows)
                {
                    string MaBienThe = CoreCols.GetString(Cols.MaBienThe, dr2);
                    string MaKho = CoreCols.GetString(Cols.MaKho, dr2); 
                    string SoLot = CoreCols.GetString(Cols.IdLot, dr2);
                    string SoLot2 = CoreCols.GetString(Cols.SoLot, dr2);
                    string HanDung = CoreCols.GetString(Cols.HanDung, dr2);
                    var SoLuongChungTu = CoreCols.GetDouble(Cols.SoLuong, dr2);
                    var MaXeX = CoreCols.GetString("MaXeX", dr2);
                    var ViTriKhoX = CoreCols.GetString("ViTriKhoX", dr2);

                    foreach (DataRow dr3 in dr)
                    {
                        // "flagset" is a marker column on the stock rows. A row already claimed by
                        // an earlier grid row is skipped, so two selected grid rows with the same
                        // variant take different stock rows.
                        bool flagset = CoreCols.GetBool("flagset", dr3, false);
                        if (flagset)
                            continue;
                        var MaBienThe2 = CoreCols.GetString(Cols.MaBienThe, dr3);
                        var MaKho2 = CoreCols.GetString(Cols.MaKho, dr3);
                        var IdLot2 = CoreCols.GetString(Cols.IdLot, dr3);
                        var SoLot3 = CoreCols.GetString(Cols.SoLot, dr3);
                        var HanDung3 = CoreCols.GetString(Cols.HanDung, dr3);
                        double SoLuongKhaDung = CoreCols.GetDouble("SoLuongKhaDung", dr3);
                        var ViTriKho = CoreCols.GetString("ViTriKho", dr3);
                        var MaXeX2 = CoreCols.GetString("MaXeX", dr3);

                        if (MaBienThe.Equals(MaBienThe2))
                        {
                            // The question is only shown when the voucher quantity exceeds
                            // availability; declining aborts the whole handler, not just this row.
                            if (SoLuongChungTu > SoLuongKhaDung && Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?") != DialogResult.Yes)
                            {
                                g.Redraw = true;
                                return;
                            }
                            if (SoLuongChungTu > SoLuongKhaDung)
                                CoreCols.SetValue(Cols.SoLuong, dr2, SoLuongKhaDung);
                          
                            CoreCols.SetValue("MaKhoX", dr2, MaKho2);
                            CoreCols.SetValue(Cols.IdLot, dr2, IdLot2);
                            CoreCols.SetValue(Cols.SoLot, dr2, SoLot3);
                            CoreCols.SetValue(Cols.HanDung, dr2, HanDung3);

                            CoreCols.SetValue("ViTriKhoX", dr2, ViTriKho);

                            flagset = true;
                        }
                        // flagset is true here only after a match, so each grid row takes at most
                        // one stock row: the match is marked and the inner loop stops.
                        if (flagset)
                        {
                            CoreCols.SetValue("flagset", dr3, true);
                            break;
                        }
                    }
                }
            }
            catch (Exception) { }
            finally
            {
                // Redraw is restored here even though exceptions are swallowed by the empty catch.
                g.Redraw = true;
            }
        }


        /// <summary>
        /// Editing is refused when entity.CheckKhoaSo returns true.
        /// </summary>
        protected override bool PreEdit() {
            if (entity.CheckKhoaSo())
            {
                return false;
            }
            return base.PreEdit();
        }

        /// <summary>
        /// The lock check runs here only for new vouchers; existing ones are checked in PreEdit.
        /// Local validation messages are shown and block the save before any database warning query
        /// runs.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm)
            {
                if (entity.CheckKhoaSo())
                {
                    return false;
                }
            }
            string err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }
            if (PosThietLap.IsCanhBao)
            {
                // The selected columns are sent as the table-valued parameter @TVP to
                // S01S_KiemTra_XuatKho with @type 0. Rows without MaKhoX get the header outgoing
                // warehouse first.
                var dttemp = entity.dtItem.CopyDataCol(new string[] { "MaHang", "MaDVT", "SoLuong", "SoLuongCW", "IdLot", "ViTriKhoX", "MaKhoX", "ID1", "ID" });
                foreach (DataRow dr in dttemp.Rows)
                {
                    if (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaKhoX", dr)))
                    {
                        CoreCols.SetValue("MaKhoX", dr, cboKhoXuat.SelectedValue);
                    }
                }
                var dtAf = Db.FetchTable("S01S_KiemTra_XuatKho", "@TVP", SqlDbType.Structured, dttemp, "@type", SqlDbType.Int, 0);
                // Any returned rows open CanhBaoXuatHang, and the save continues only when that
                // dialog returns Yes.
                if (dtAf != null && dtAf.Rows.Count > 0)
                {
                    var frmCanhBao = new CanhBaoXuatHang(dtAf);
                    if (frmCanhBao.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Refused when CheckKhoaSo is true. Otherwise it passes the voucher keys and a callback
        /// that closes this form.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e) {
            if (entity.CheckKhoaSo()) return;
            PosKhos.DeletePCK(strID1, txtID2.Text, () => this.DoClose());
        }

        /// <summary>
        /// Builds a two-table DataSet named Info and Item. The items are a DataTable.Copy, so
        /// renaming the copy to "Item" leaves dtItem's own name untouched.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e) {
            DataTable dtReport;
            dtReport = PosKhos.GetReport_PhieuChuyenKho(strID1, lg, 0);
            dtReport.TableName = "Info";
            DataTable dtbChiTiet = dtItem.Copy();
            dtbChiTiet.TableName = "Item";
            frmReport.ShowReportWithMeta(this, new DataSet { Tables = { dtReport, dtbChiTiet } }, this.Name, new ReportRequest
            {
                TableCompany = "Company",
            });
        }

        /// <summary>
        /// Wires the grid: row binder, stock labels, lookups, per-column combo editors and the scan
        /// box. The grid's MaHang combo routes picks to sfBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            // The row binder receives the outgoing warehouse combo and the GiaVon column name.
            g.RowBinder = new HangHoaMuaRowBinder(g, cboKhoXuat, "GiaVon", null);
            lblTonKho.Bind(g, cboKhoXuat, "MaKhoX");
            lblTonKho2.Bind(g, cboKhoNhap, "MaKhoN");

            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboBuyer.LookupKey = typeof(LookupDoiTuong);
            cboNVGiaoHang.LookupKey = typeof(LookupDoiTuong);

            cboMaKH.aaInsertRowNull = true;
            cboBuyer.aaInsertRowNull = true;
            cboNVGiaoHang.aaInsertRowNull = true;

            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            cboKhoNhap.LookupKey = typeof(LookupKho);

            cboKhoXuat.LookupKey = typeof(LookupKho);

            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, this.sfBarcode_aaItemSelected);
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");
            LookupCongThuc.ComboGrid_CongThuc(g);

            // Each N column (incoming side) gets a Nhap lookup and each X column (outgoing side) a
            // Xuat lookup where one exists; pallet and warehouse columns share one lookup for both
            // sides.
            g.RegisterComboEditor("MaKhoN", "LookupKho");
            g.RegisterComboEditor("MaKhoX", "LookupKho");
            g.RegisterComboEditor("ViTriKhoN", "LookupViTriKhoNhap");
            g.RegisterComboEditor("ViTriKhoX", "LookupViTriKhoXuat");
            g.RegisterComboEditor("MaXeN", "LookupGridPallet");
            g.RegisterComboEditor("MaXeX", "LookupGridPallet");
            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia");

            grpBarCode.Visible = true;
            scanBox.Visible = true;

            SetupScanBox();
        }

        

        /// <summary>
        /// The scan box follows the edit state, while the creator combo and both totals stay locked
        /// in every mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (scanBox != null)
            {
                scanBox.ReadOnly = !IsEnable;
            }

            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTongSL.AllowEdit = false;

        }

        /// <summary>
        /// Appends messages separated by CRLF. Each failing header check moves focus, so the last
        /// failure wins: with both warehouses empty, focus ends on cboKhoXuat. A row without MaDVT
        /// replaces all earlier messages and returns immediately with only that one.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string err = "";
            if (string.IsNullOrEmpty(cboKhoNhap.SelectedValue))
            {
                err += "Chưa chọn kho nhập.\r\n";
                cboKhoNhap.Focus();
            }
          
            if (string.IsNullOrEmpty(cboKhoXuat.SelectedValue))
            {
                err += "Chưa chọn kho xuất.\r\n";
                cboKhoXuat.Focus();
            }

            // A grid row count of one or less is reported as no items entered.
            if (g.Rows.Count <= 1)
            {
                err += "Chưa nhập hàng hoá.\r\n";
            }
            // Validate NgayHT khong duoc rong
            if (dtpNgayHT.IsEmpty)
            {
                err += "Ngày HT không được để trống.";
                dtpNgayHT.Focus();
            }


            foreach (DataRow dr in dtItem.Rows)
            {
                if (!dr.CanAccess()) continue;
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"], "")))
                {
                    err = "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr["MaHang"], "");
                    return err;
                }
                // The same-warehouse check runs only when location management (QLViTriKho) is off.
                if (!PosThietLap.QLViTriKho)
                {
                    // Empty row warehouses fall back to the header values. Example: row MaKhoN
                    // empty, header KhoNhap "K1" and row MaKhoX "K1" compare equal and add
                    // "<MaHang> Kho nhập và kho xuất không được trùng nhau."
                    var MaKhoN = CoreCols.GetString(Cols.MaKhoN, dr).IsNullOrEmpty() ? cboKhoNhap.SelectedValue : CoreCols.GetString(Cols.MaKhoN, dr);

                    var MaKhoX = CoreCols.GetString(Cols.MaKhoX, dr).IsNullOrEmpty() ? cboKhoXuat.SelectedValue : CoreCols.GetString(Cols.MaKhoX, dr);
                    var mahh = CoreCols.GetString(Cols.MaHang, dr);
                    if (MaKhoN.Equals(MaKhoX))
                        err += string.Format("{0} Kho nhập và kho xuất không được trùng nhau.\r\n", mahh);
                }
            }
            return err;
        }

        /// <summary>
        /// Stamps header and accessible rows with LoaiNX 2 and Huy 0 and re-links rows to strID1.
        /// Field5 gets the local save time as fourteen digits (yyyyMMddHHmmss), and TenHang2 is
        /// overwritten from TenHang.
        /// </summary>
        private void GetDataForSave()
        {
            dtInfo.Rows[0]["LoaiNX"] = 2;
            dtInfo.Rows[0]["Huy"] = 0;
            foreach (DataRow dr in dtItem.Rows)
            {
                if (!dr.CanAccess()) continue;
                dr["ID1"] = strID1;
                dr["LoaiNX"] = 2;
                dr["Huy"] = 0;
                dr["Field5"]= DateTime.Now.ToString("yyyyMMddHHmmss");
                CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));

            }
            // When enabled, provisional cost prices are applied to GiaVon using the creation date.
            if (PosThietLap.IV_ApGiaVonTamTinh_PCK)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, "GiaVon", false);
            }            
        }

        /// <summary>
        /// LoaiCT is set after the row stamping so the header is always marked as a transfer
        /// voucher.
        /// </summary>
        protected override void PrepareSaveData()
        {
            GetDataForSave();
            dtInfo.Rows[0]["LoaiCT"] = VCTypes.PhieuChuyenKho;
        }

        /// <summary>
        /// IDs are reloaded on duplicates before any write. The header is then updated by ID1 and
        /// the items by ID through the same executor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            entity.ReloadIDsIfDuplicate(db, "S01T_PhieuNXCKho_INFO");

            db.ExecUpdate("S01T_PhieuNXCKho_INFO", "ID1", dtInfo);
            db.ExecUpdate("S01T_PhieuNXCKho_ITEM", "ID", dtItem);
        }

        /// <summary>
        /// Both totals are recomputed from dtItem, not from the grid display.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongTien.NumValue = dtItem.Sum_Col("ThanhTien", "");
            txtTongSL.NumValue = dtItem.Sum_Col("SoLuong", "");
        }

        /// <summary>
        /// Clears the partner, sets creator and branch from the current user, then runs OnLoadPCK
        /// before SysList.Populate.
        /// </summary>
        protected override void NewMode()
        {
            cboMaKH.SelectedValue = "";
            cboMaNVLap.SelectedValue = PrineVo.CurrentUser.EmpID;
            txtMaCNBP.Text = PrineVo.CurrentUser.MaCNBP;
            OnLoadPCK?.Invoke(this);
            SysList.Populate(this);
        }

        /// <summary>
        /// Adds one item row per input row; a null table returns before the header note is written.
        /// Every input column is copied across, then MaKhoN and MaKhoX both take the report's
        /// MaKho, MaBienThe takes MaHang, and SoLuong takes the full SLTon with cost and amount
        /// zero. Because both warehouses start equal, CheckDataBeforeSave rejects these rows while
        /// QLViTriKho is off until one side is changed.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput)
        {
            if (dtbInput == null) return;

            CoreCols.SetValue("GhiChu", entity.drInfo, "Tạo từ báo cáo tồn kho");

            var columns = dtbInput.GetColumns();
            var lstSameCols = columns;

            foreach (DataRow dr in dtbInput.Rows)
            {
                var drDetailsItem = dtItem.NewRow();

                drDetailsItem.CopyRow(dr, lstSameCols);

                var mavt = PosUIHelper.SetDvt(dr, drDetailsItem, "DVT");

                CoreCols.SetValue("MaKho", drDetailsItem, CoreCols.GetString("MaKho", dr));

                CoreCols.SetValue("MaKhoN", drDetailsItem, CoreCols.GetString("MaKho", dr));
                CoreCols.SetValue("MaKhoX", drDetailsItem, CoreCols.GetString("MaKho", dr));
                CoreCols.SetValue("MaBienThe", drDetailsItem, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("SoLuong", drDetailsItem, CoreCols.GetString("SLTon", dr));
                CoreCols.SetValue("GiaVon", drDetailsItem, 0);

                CoreCols.SetValue("ThanhTien", drDetailsItem, 0);
                CoreCols.SetValue("GhiChu", drDetailsItem, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue("LoaiNX", drDetailsItem, 2);
                CoreCols.SetValue("STTien", drDetailsItem, 0);
                CoreCols.SetValue("Huy", drDetailsItem, 0);
                CoreCols.SetValue("ID1", drDetailsItem, strID1);

                this.dtItem.Rows.Add(drDetailsItem);
            }
        }

        /// <summary>
        /// Only a mismatch between the shown amount and the sum of ThanhTien triggers
        /// recalculation. Example: a displayed 100 against rows summing to 120 recomputes both
        /// totals and writes them back for a saved voucher; a change in quantity alone does not
        /// trigger this.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            var tongThanhTien = dtItem.Sum_Col("ThanhTien", "");
            if (txtTongTien.NumValue != tongThanhTien)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(entity.ID1))
                {
                    var sql = @"
                        UPDATE S01T_PhieuNXCKho_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sql, "@TongTien", txtTongTien.NumValue, "@TongSL", txtTongSL.NumValue, "@ID1", entity.ID1);
                }
            }
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// Defaults for a row added in the grid: current ID1, quantity 1, zero cost and amount, and
        /// transfer type 2.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            CoreCols.SetValue(Cols.ID1, g, strID1);
            CoreCols.SetValue(Cols.SoLuong, g, 1);
            CoreCols.SetValue("GiaVon", g, 0);
            CoreCols.SetValue("STTien", g, false);
            CoreCols.SetValue("ThanhTien", g, 0);
            CoreCols.SetValue("LoaiNX", g, 2);
        }

        /// <summary>
        /// Used only in g_AfterEdit to bind unit conversion after a quantity edit.
        /// </summary>
        private readonly MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();

        /// <summary>
        /// Changing the variant or item code re-derives the row's warehouse. The finally block
        /// recalculates totals and restores redraw even when an edit step throws, and the exception
        /// still propagates.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var colname = g.Cols[e.Col].Name;
                if (CoreCols.Is("MaBienThe", colname) || CoreCols.Is("MaHang", colname))
                {
                    var mahh = g.GetValueString("MaHang", "");
                    LookupKho.SetMaKho(g, mahh, null);
                }

                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }

                if (Cols.SoLuong.Equals(colname))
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

        /// <summary>
        /// Callback from the grid's item combo; a null row is ignored.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            PosUIHelper.BindRowThenStartEdit(g, dr);
        }

        /// <summary>
        /// Runs the vỏ-code processing over the grid's table with redraw suspended and always
        /// restored.
        /// </summary>
        private void btnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                PosVoChai.ProcessMaVo(g.Table, "");
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// The outgoing warehouse is passed as a method group, so every call from the scan box
        /// reads the combo's current selection, not the value at setup time.
        /// </summary>
        private void SetupScanBox()
        {
            scanBox.UseProductSource(() => null, GetMaKhoXuat, LoaiBangGia.GiaNhap, true);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        /// <summary>
        /// Uses the part before the first '|', trimmed; for example "ABC123|2" searches "ABC123"
        /// and null becomes empty. Lookup mode 1 is tried first, then mode 0. On a match the scan
        /// box's price list is applied to the first row, the box is cleared and the item added.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                DataTable dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);

                if (dt.Rows.Count == 0)
                {
                    dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0);
                }

                if (dt.Rows.Count > 0)
                {
                    BanLeV2Data.ApplyBangGia(dt.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(dt.Rows[0]);
                }
                else
                {
                    // Không tìm thấy SKU → hiển thị gợi ý
                    scanBox.ShowSuggestions();
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        /// <summary>
        /// Every call adds a new row, so scanning the same item twice gives two rows rather than a
        /// higher quantity. Product columns are mapped by name: Code to MaBienThe, Name to both
        /// name columns, QuiCach to TenQuyCach, MoTa to GhiChu and GiaBanSi to GiaVon.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                g.Redraw = false;
                var ma_bien_the = CoreCols.GetString("Code", dr);
                DataRow newItem = this.dtItem.NewRow();
                CoreCols.SetValue("MaBienThe", newItem, ma_bien_the);
                CoreCols.SetValue("MaBarCode", newItem, CoreCols.GetString("MaBarCode", dr));
                CoreCols.SetValue("TenHang", newItem, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("MaHang", newItem, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("TenHang2", newItem, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("TenQuyCach", newItem, CoreCols.GetString("QuiCach", dr));
                CoreCols.SetValue("GhiChu", newItem, CoreCols.GetString("MoTa", dr));

                PosUIHelper.SetDvt(dr, newItem, "DVT");
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue("TenSize", newItem, CoreCols.GetString("TenSize", dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue("TenMau", newItem, CoreCols.GetString("TenMau", dr));
                }


                var GiaNhap = CoreCols.GetDouble("GiaBanSi", dr);
                CoreCols.SetValue("GiaVon", newItem, GiaNhap);

                LookupKho.SetMaKho(newItem, ma_bien_the, null);

                // If no warehouse was derived for the variant, the header outgoing warehouse is
                // used.
                if (string.IsNullOrEmpty(Fields.ToText(newItem["MaKho"], "")))
                {
                    newItem["MaKho"] = cboKhoXuat.SelectedValue;
                    newItem["TenKho"] = cboKhoXuat.aaValueName;
                }
                // In catch-weight mode one piece is entered and SoLuong becomes its conversion
                // factor; for example HSQDCW 2.5 gives SoLuongCW 1 and SoLuong 2.5.
                if (PosThietLap.IsQLCatchWeight)
                {
                    var hsqdcw = CoreCols.GetDouble("HSQDCW", dr);
                    CoreCols.SetValue("SoLuongCW", newItem, 1);
                    CoreCols.SetValue("HSQDCW", newItem, hsqdcw);
                    CoreCols.SetValue("SoLuong", newItem, hsqdcw);
                }
                else
                {
                    CoreCols.SetValue("SoLuong", newItem, 1);
                }



                CoreCols.SetValue("Huy", newItem, 0);
                CoreCols.SetValue("ID1", newItem, entity.ID1);

                this.dtItem.Rows.Add(newItem);
                g.AfterFormat();
                
            }
            finally
            {
                this.g.Redraw = true;
                this.TinhTongTien();
            }
            // Focus returns to the scan box for the next scan; this is skipped if adding the row
            // threw.
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }

        /// <summary>
        /// Each picked product becomes a new row with one piece and both warehouses taken from the
        /// header. ThanhTien is pieces times GiaBanSi, so in catch-weight mode GiaBanSi 50000 with
        /// HSQDCW 2 gives SoLuong 2 but ThanhTien 50000. Totals are recomputed once after all rows
        /// are added.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {

            EvteRo.BanHang.FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
               
                foreach (var dr in rows)
                {
                    var newItem = dtItem.NewRow();

                    var ma_bien_the = Convert.ToString(CoreCols.GetString("Code", dr));

                    CoreCols.SetValue(Cols.MaBienThe, newItem, ma_bien_the);
                    CoreCols.SetValue(Cols.TenHang, newItem, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue(Cols.TenHang2, newItem, CoreCols.GetString("Name", dr));
                    CoreCols.SetValue(Cols.MaHang, newItem, CoreCols.GetString(Cols.MaHang, dr));
                    CoreCols.SetValue(Cols.MaBarCode, newItem, CoreCols.GetString(Cols.MaBarCode, dr));
                    CoreCols.SetValue(Cols.TenSize, newItem, CoreCols.GetString(Cols.TenSize, dr));
                    CoreCols.SetValue(Cols.TenMau, newItem, CoreCols.GetString(Cols.TenMau, dr));

                    PosUIHelper.SetDvt(dr, newItem, "DVT");
                    CoreCols.SetValue(Cols.ID1, newItem, strID1);

                    int soluong = 1;
                    CoreCols.SetValue("MaKhoN", newItem, cboKhoNhap.SelectedValue);
                    CoreCols.SetValue("MaKhoX", newItem, cboKhoXuat.SelectedValue);

                    if (PosThietLap.IsQLCatchWeight)
                    {
                        var hsqdcw = CoreCols.GetDouble(Cols.HSQDCW, dr);
                        CoreCols.SetValue(Cols.MaDVTCW, newItem, CoreCols.GetString(Cols.MaDVTCW, dr));
                        CoreCols.SetValue(Cols.HSQDCW, newItem, hsqdcw);
                        CoreCols.SetValue(Cols.DoDai, newItem, CoreCols.GetDouble(Cols.DoDai, dr));
                        CoreCols.SetValue(Cols.DoRong, newItem, CoreCols.GetDouble(Cols.DoRong, dr));
                        CoreCols.SetValue(Cols.MoHinhGia, newItem, CoreCols.GetString(Cols.MoHinhGia, dr));

                        if (PosThietLap.IsQLM2)
                        {
                            // The default formula is bound only for square-metre items with a
                            // catch-weight unit but no positive conversion factor.
                            if (CoreCols.GetDouble("HSQDCW", dr) <= 0 && !string.IsNullOrEmpty(CoreCols.GetString("MaDVTCW", dr)))
                            {
                                string congThuc = Fields.ToText(dr["CongThuc"], "");
                                CoreCols.SetValue(Cols.CongThuc, newItem, CoreCols.GetString(Cols.CongThuc, dr));
                                PosCongThuc.BindCongThucMacDinh(newItem, congThuc);
                            }
                        }

                        CoreCols.SetValue(Cols.SoLuongCW, newItem, soluong);
                        CoreCols.SetValue(Cols.SoLuong, newItem, soluong * hsqdcw);
                    }
                    else
                    {
                        newItem["SoLuong"] = soluong;
                    }


                    var GiaNhap_11 = Fields.ToDouble(dr["GiaBanSi"], 0);
                    newItem["GiaVon"] = GiaNhap_11;
                    newItem["ThanhTien"] = soluong * GiaNhap_11;

                    dtItem.Rows.Add(newItem);

                }
                TinhTongTien();
            });
        }

        private void cboKhoXuat_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Returns null while the combo does not yet exist.
        /// </summary>
        private string GetMaKhoXuat() => cboKhoXuat?.SelectedValue;
    }
}

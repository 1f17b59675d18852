/*
 * Runs a stock-count voucher form whose header controls bind to the dtInfo row of a
 * KiemKeKhoEntity and whose count lines live in Entity.dtItem, shown in grid g. Lines come from
 * the scan box, from the grid's item combo, from the current-stock button through InputDataItem,
 * or from a stock report through FromBaoCaoTon. On save the base form calls BeforeSave, which
 * stamps each row through GetDataForSave and then validates, followed by PrepareSaveData and Save,
 * which fills lot IDs before writing both tables. In edit mode, lot/SKU pairs that already have
 * stock issues are loaded and g_BeforeEdit refuses to edit them.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using static PrineVo.Views;

using ValvaTix;

using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.Pos_BanHang;
using EvteRo.BanHang.BanLeV2;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// The menu key matches the Name set in InitializeComponent. FormatGrid uses that name for the
    /// grid layout, and F8 uses it for the xlsx template name.
    /// </summary>
    [MenuForm("S01F_PhieuKiemKe")]
    public class S01F_PhieuKiemKe : SydaraChungTu
    {
        /// <summary>
        /// Invoked by NewMode after the creator and branch defaults are set and before
        /// SysList.Populate. A caller that opens a new voucher can use it to fill the form.
        /// </summary>
        public Action<S01F_PhieuKiemKe> OnLoadPKK;
        /// <summary>
        /// Snapshot of the MaBienThe grid combo's data source, taken in GetDataForSave only when
        /// lot/date tracking is on. FillLotForSave reads it later; it is null when no such combo
        /// exists.
        /// </summary>
        private DataTable saveDtHangHoa;
        private MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        /// <summary>
        /// Keys in the form "IdLot_MaBienThe", loaded by DoLockLotDateMaHang in edit mode. The set
        /// stays empty in new mode, so g_BeforeEdit locks nothing there.
        /// </summary>
        private HashSet<string> listIdLot = new HashSet<string>();

        /// <summary>
        /// Each attribute names the dtInfo column, the lookup source and the panel. The
        /// TLeft/TRight/BLeft/BRight placements correspond to the four categories GetPanels
        /// returns.
        /// </summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("NhomHang", typeof(LookupNhomHang), Label = "Nhóm hàng", Width = FieldWidth.Half)]
        public SydaraComboBox cboNhomHang { get; set; }

        [FieldTLeft("NguoiDaiDien", Label = "Người đại diện", Width = FieldWidth.Half)]
        public TextEditor txtNguoiDaiDien { get; set; }

        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV kiểm kê", Width = FieldWidth.Half)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Full)]
        public TextEditor txtGhiChu { get; set; }

        /// <summary>
        /// The voucher code is checked by IsMissingID2 and IsValidNhapMa before save, and
        /// ReadOnlyMode and EditMode make it non-editable.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Full)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Full)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// A status is required at save only when PosThietLap.IV_QuanLyTinhTrang_NK is on.
        /// </summary>
        [FieldTRight("TrangThaiCT", typeof(LookupTrangThaiKK), Label = "Trạng thái", Width = FieldWidth.Full)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBLeft("TenKiemKe", Label = "Tên KK", Width = FieldWidth.Full)]
        public TextEditor txtTenKiemKe { get; set; }

        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.Full)]
        public TextEditor txtField4 { get; set; }

        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.Full)]
        public TextEditor txtField5 { get; set; }

        /// <summary>
        /// If empty at save, MaTien falls back to ThamSoHeThong.DongTienNguyenTe. TyGia is taken
        /// from this combo only under multi-currency.
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("LoaiCT", Label = "Loại CT", Width = FieldWidth.Full)]
        public TextEditor txtLoaiCT { get; set; }

        /// <summary>
        /// Filled from CurrentUser.MaCNBP in NewMode.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "Mã CNBP", Width = FieldWidth.Full)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Full)]
        public AdaCheckBox chkKhoaSo { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Full)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [FieldBRight("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// Opens an empty voucher of type PKK.
        /// </summary>
        public S01F_PhieuKiemKe() : this("", "PKK", false) { }
        /// <summary>The (ID1, copy) form the drill-down opens: type "PKK".</summary>
        public S01F_PhieuKiemKe(string ID1, bool copy) : this(ID1, "PKK", copy) { }
        /// <summary>
        /// Grid events are wired before the entity is created. LoaiCT is only pushed into txtLoaiCT
        /// on Load, because the field controls do not exist yet at this point.
        /// </summary>
        public S01F_PhieuKiemKe(string ID1 = "", string LoaiCT = "PKK", bool copy = false)
        {
            this.InitializeComponent();
            this.g.BeforeEdit += g_BeforeEdit;
            this.g.AfterEdit += g_AfterEdit;
            this.g.ValidateEdit += g_ValidateEdit;
            this.g.AfterAddRow += g_AfterAddRow;
            this.g.Click += g_Click;
            // The declared fields are rendered when the form loads (SydaraChungTu_Load runs first).
            this.Load += (s, e) => this.txtLoaiCT.Text = LoaiCT;
            this.entity = new KiemKeKhoEntity(ID1, copy);
        }
        #region Override

        /// <summary>
        /// Appends the "current stock" button, handled by btnTonKhoHT_Click, after the base toolbar
        /// buttons.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> buttons = base.GetToolbarButtons();
            buttons.Add(ButtonEvent.WithClick("btnTonKhoHT", "Lấy tồn kho hiện tại", new EventHandler(this.btnTonKhoHT_Click)));
            return buttons;
        }
        /// <summary>
        /// Editing is refused whenever Entity.CheckKhoaSo() returns true.
        /// </summary>
        protected override bool PreEdit()
        {
            if (this.Entity.CheckKhoaSo())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// GetDataForSave runs first, so the lock check and the validation both see rows already
        /// stamped with ID1, LoaiNX, Huy and MaKho. Any validation text cancels the save after a
        /// single warning. Otherwise the outcome of base.BeforeSave decides.
        /// </summary>
        protected override bool BeforeSave()
        {
            this.GetDataForSave();
            base.BeforeSave();
            // PreEdit covers editing an existing voucher, so the lock check here applies only to a
            // new one.
            if (this.IsNewForm && this.Entity.CheckKhoaSo())
            {
                return false;
            }
            var msg = this.CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }
            return base.BeforeSave();
        }

        protected override void AfterSave()
        {
            base.AfterSave();
        }

        /// <summary>
        /// Deletion is blocked by the same CheckKhoaSo test as editing. PosKhos.DeletePKK receives
        /// the voucher ID1, its code and DoClose as the callback.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (this.Entity.CheckKhoaSo())
            {
                return;
            }
            PosKhos.DeletePKK(this.strID1, this.txtID2.Text, this.DoClose);
            this.TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // Copies are taken so that renaming the tables to "Info" and "Item" for the report
            // leaves the entity's own tables untouched.
            DataTable dtInfo = this.Entity.dtInfo.Copy();
            DataTable dtItem = this.Entity.dtItem.Copy();

            dtInfo.TableName = "Info";
            dtItem.TableName = "Item";

            this.ShowReportWithMeta(this, new DataSet
            {
                Tables = { dtInfo, dtItem }
            }, this.Name, new ReportRequest
            {
                TableCompany = "Company"
            });

        }

        /// <summary>
        /// Binds the stock label to the grid and the warehouse combo, then sets the header lookups
        /// and prepares the scan box. It also registers the grid column editors. Both the warehouse
        /// and the goods-group combos route their changes to cboKhoNhap_aaItemChanged.
        /// </summary>
        protected override void Setupform()
        {
            this.lblTonKho.Bind(this.g, this.cboMaKho);

            this.cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            this.cboNhomHang.LookupKey = typeof(LookupNhomHang);
            LookupNhanVien.ComboMaster_MaNV(this.cboMaNV);
            this.cboMaKho.LookupKey = typeof(LookupKho);
            this.cboMaTien.LookupKey = typeof(LookupTyGia);
            this.cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiKK);

            this.grbSerial.Visible = true;
            this.scanBox.Visible = true;
            this.SetupScanBox();

            // A pick in the grid's item combo goes to sfBarcode_aaItemSelected, which fills the
            // current grid row. A scan goes to cbBarcode_aaItemSelected, which adds a new row.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            this.g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia", cbo =>
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
            });
            this.cboMaKho.aaItemChanged += cboKhoNhap_aaItemChanged;
            this.cboNhomHang.aaItemChanged += cboKhoNhap_aaItemChanged;
            this.txtGhiChu.aaKeyDown += txtGhiChu_aaKeyDown;
        }
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.CenterLeft, FieldCategory.CenterRight, FieldCategory.BottomLeft, FieldCategory.BottomRight
            };
        }
        /// <summary>
        /// The scan box and the two quick buttons follow IsEnable. cboMaNVLap is set enabled in
        /// both states, and the amount total is never editable.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (scanBox != null)
            {
                this.scanBox.ReadOnly = !IsEnable;
            }

            if (this.cboMaNVLap != null)
            {
                this.cboMaNVLap.Enabled = true;
            }
            this.txtTongTienHang.AllowEdit = false;

            this.QuickButtonEnabled("btnCreatePXK", IsEnable);
            this.QuickButtonEnabled("btnTaoPXNPL", IsEnable);
        }
        #endregion
        /// <summary>
        /// Builds one message from CRLF-terminated lines. focus keeps the first control to focus: 1
        /// is txtID2 and 2 is dtpNgayHT. Example: a missing code plus an empty posting date give
        /// both lines and focus txtID2. The row loop then stops at the first accessible row that
        /// has a MaHang but no MaDVT and names only that item. Rows with an empty MaHang pass.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            var msgError = "";
            var focus = 0;

            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if (StringUtils.IsNullOrEmpty(this.cboTrangThaiCT.SelectedValue) || this.cboTrangThaiCT.SelectedRow == null)
                {
                    msgError += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }
            }
            if (this.txtID2.IsMissingID2)
            {
                msgError = "Chưa nhập mã phiếu.\r\n";
                focus = 1;
            }
            var reasonID2 = "";
            if (!this.txtID2.IsValidNhapMa(ref reasonID2))
            {
                msgError += "Mã phiếu " + reasonID2 + "\r\n";
                if (focus == 0) focus = 1;
            }
            // A voucher with no lines is rejected.
            if (!(this.dtItem.Rows.Count > 0))
            {
                msgError += "Chưa nhập hàng hoá.\r\n";
            }
            if (dtpNgayHT.IsEmpty)
            {
                msgError += "Ngày HT không được để trống.";
                if (focus == 0) focus = 2;
            }

            switch (focus)
            {
                case 1:
                    this.txtID2.Focus();
                    break;
                case 2:
                    this.dtpNgayHT.Focus();
                    break;
                case 3:
                    this.cboMaKho.Focus();
                    break;
            }

            foreach (DataRow dr in this.Entity.dtItem.Rows)
            {
                if (!dr.CanAccess())
                {
                    continue;
                }
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"], "")) && !string.IsNullOrEmpty(Fields.ToText(dr["MaHang"], "")))
                {
                    msgError = msgError + "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr["MaHang"], "");
                    return msgError;
                }
            }
            return msgError;
        }

        /// <summary>
        /// Writes Huy = 0 and the header warehouse into dtInfo. Every accessible item row then gets
        /// ID1, LoaiNX = 0 and Huy = 0. When the grid shows a MaKho column, a row's own warehouse
        /// is kept and only blanks take the header combo. When the column is hidden, every row is
        /// forced to the header warehouse. The lot branch stamps strID1, while the other branch
        /// stamps entity.ID1.
        /// </summary>
        private void GetDataForSave()
        {
            this.Entity.dtInfo.Rows[0]["Huy"] = 0;
            this.Entity.dtInfo.Rows[0]["MaKho"] = this.cboMaKho.SelectedValue;
            bool hasKhoInGrid = this.g.Cols["MaKho"].Visible;
            if (PosThietLap.IsQLLotDate)
            {
                // Captured here because FillLotForSave runs later, inside Save, and needs this
                // combo's item data.
                this.saveDtHangHoa = this.g.FindComboByColName("MaBienThe")?.DataSource;
                foreach (DataRow dr in this.Entity.dtItem.Rows)
                {
                    if (dr.CanAccess())
                    {
                        dr["ID1"] = this.strID1;
                        dr["LoaiNX"] = 0;
                        dr["Huy"] = 0;
                        if (hasKhoInGrid)
                        {
                            if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                            {
                                dr["MaKho"] = this.cboMaKho.SelectedValue;
                            }
                        }
                        else
                        {
                            dr["MaKho"] = this.Entity.dtInfo.Rows[0]["MaKho"];
                        }
                        // A row whose expiry is empty or DateTime.MinValue takes the voucher's
                        // NgayLap as its HanDung.
                        if (StringUtils.IsNullOrEmpty(CoreCols.GetString("HanDung", dr)) || CoreCols.GetDateTime("HanDung", dr) == DateTime.MinValue)
                        {
                            CoreCols.SetValue("HanDung", dr, this.dtpNgayLap.Value);
                        }
                        // TenHang2 is overwritten with TenHang on every accessible row in lot
                        // mode.
                        CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                    }
                }
            }
            else
            {
                foreach (DataRow dr in this.Entity.dtItem.Rows)
                {
                    if (dr.CanAccess())
                    {
                        dr["ID1"] = entity.ID1;
                        dr["LoaiNX"] = 0;
                        dr["Huy"] = 0;
                        if (hasKhoInGrid)
                        {
                            if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                            {
                                dr["MaKho"] = this.cboMaKho.SelectedValue;
                            }
                        }
                        else
                        {
                            dr["MaKho"] = this.Entity.dtInfo.Rows[0]["MaKho"];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// LoaiCT defaults to "PKK" only when the header value is blank. TyGia is the selected
        /// currency's aaValueName under multi-currency and "1" otherwise.
        /// </summary>
        protected override void PrepareSaveData()
        {
            if (StringUtils.IsNullOrEmpty(CoreCols.GetString("LoaiCT", this.Entity.dtInfo.Rows[0])))
            {
                this.Entity.dtInfo.Rows[0]["LoaiCT"] = "PKK";
            }
            if (this.cboMaTien.IsEmpty)
            {
                this.Entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            this.Entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? this.cboMaTien.aaValueName : "1";
        }

        /// <summary>
        /// Lot IDs are filled before the writes, so the item rows reach S01T_PhieuKiemKe_Item with
        /// them. The header is keyed on ID1 and the items on ID, both through the same DbExecutor.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            if (PosThietLap.IsQLLotDate) this.FillLotForSave();
            // A count is written where KiemKeKhoEntity reads it (PosKhos.Save writes stock receipts/issues).
            db.ExecUpdate("S01T_PhieuKiemKe_INFO", "ID1", this.Entity.dtInfo);
            db.ExecUpdate("S01T_PhieuKiemKe_Item", "ID", this.Entity.dtItem);

        }
        /// <summary>
        /// sttLot threads across rows: each FillIdLotIfEmpty call receives the current number and
        /// returns the next one. cache is shared by all rows of this save. Inaccessible rows
        /// neither consume a number nor get a lot.
        /// </summary>
        private void FillLotForSave()
        {
            var cache = new Dictionary<string, string>();
            int sttLot = 1;
            foreach (DataRow dr in this.Entity.dtItem.Rows)
            {
                if (!dr.CanAccess())
                {
                    continue;
                }
                sttLot = LotDateHelper.FillIdLotIfEmpty(dr, sttLot, this.saveDtHangHoa, this.entity.ID2, cache);
            }
        }

        /// <summary>
        /// Uses the form Name as the grid name, so the stored column format is looked up under this
        /// form's name.
        /// </summary>
        protected override void FormatGrid()
        {
            string gridName = this.Name;
            this.g.Options.GridName = gridName;
            this.g.Name = gridName;
            this.g.SetFormatGrid(gridName);
            SydaraNumber.SetFormatThanhTien(this.txtTongTienHang);
            SydaraNumber.SetFormatSoLuong(this.txtTongChenhLech);
        }

        /// <summary>
        /// The SoLuong subtotal feeds "Tổng SL chênh lệch" and the ThanhTien subtotal feeds "T.GT
        /// chênh lệch".
        /// </summary>
        protected override void TinhTongTien()
        {
            this.txtTongChenhLech.NumValue = this.g.GetSubTotal("SoLuong");
            this.txtTongTienHang.NumValue = this.g.GetSubTotal("ThanhTien");
        }
        /// <summary>
        /// Copies every input column by name into a new dtItem row and sets the unit through
        /// PosUIHelper.SetDvt. The input must carry a MaKho column, because dr["MaKho"] is read
        /// directly. A source warehouse wins over the header combo. GiaVon, ThanhTien and STTien
        /// are zeroed, and each row is tagged with a fixed note and the current ID1.
        /// </summary>
        private void InputDataItem(DataTable dtbInput)
        {
            if (dtbInput == null)
            {
                return;
            }
            List<string> list = DataUtil.GetColumns(dtbInput);
            List<string> list1 = list;
            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow dataRow = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, dataRow, list1);
                string dvt = PosUIHelper.SetDvt(dr, dataRow, Cols.DVT);
                // DVT is overwritten with the value SetDvt returns.
                dataRow["DVT"] = dvt;
                if (!string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                {
                    CoreCols.SetValue("MaKho", dataRow, CoreCols.GetString("MaKho", dr));
                    CoreCols.SetValue("TenKho", dataRow, CoreCols.GetString("TenKho", dr));
                }
                else
                {
                    CoreCols.SetValue("MaKho", dataRow, this.cboMaKho.SelectedValue);
                    CoreCols.SetValue("TenKho", dataRow, this.cboMaKho.SelectedName);
                }

                CoreCols.SetValue("GiaVon", dataRow, 0);
                CoreCols.SetValue("ThanhTien", dataRow, 0);
                CoreCols.SetValue("GhiChu", dataRow, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue("LoaiNX", dataRow, 0);
                CoreCols.SetValue("STTien", dataRow, 0);
                CoreCols.SetValue("Huy", dataRow, 0);
                CoreCols.SetValue("ID1", dataRow, this.strID1);
                this.Entity.dtItem.Rows.Add(dataRow);
            }
        }

        /// <summary>
        /// Defaults the creator to the current employee and the branch to the user's branch.
        /// OnLoadPKK runs after these defaults and before SysList.Populate.
        /// </summary>
        protected override void NewMode()
        {
            this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            this.txtMaCNBP.Text = CurrentUser.MaCNBP;
            this.OnLoadPKK?.Invoke(this);
            SysList.Populate(this);
        }
        /// <summary>
        /// Fills count lines from a stock report. colSoLuong names the quantity column, and the
        /// header note is set too. MaBienThe takes the source MaHang, and the warehouse is filled
        /// only when the source has none.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput, string colSoLuong = "SLTon")
        {
            if (dtbInput == null)
            {
                return;
            }
            CoreCols.SetValue("GhiChu", this.Entity.drInfo, "Tạo từ báo cáo tồn kho");
            List<string> list = DataUtil.GetColumns(dtbInput);
            List<string> list1 = list;
            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow dataRow = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, dataRow, list1);
                string dvt = PosUIHelper.SetDvt(dr, dataRow, Cols.DVT);
                if (StringUtils.IsNullOrEmpty(CoreCols.GetString("MaKho", dr)))
                {
                    CoreCols.SetValue("MaKho", dataRow, this.cboMaKho.SelectedValue);
                }
                CoreCols.SetValue("MaBienThe", dataRow, CoreCols.GetString("MaHang", dr));
                double soLuong = CoreCols.GetDouble(colSoLuong, dr);
                double tienTon = CoreCols.GetDouble("TienTon", dr);
                // The unit cost uses the signed quantity before the sign flip. Example: SLTon = 10
                // and TienTon = 500 give GiaVon 50, SoLuong 10 and ThanhTien -500. SLTon = -4 and
                // TienTon = -200 give GiaVon 50, SoLuong 4 and ThanhTien 200. A quantity of 0
                // gives a cost of 0 and avoids the division.
                double giaTon = soLuong == 0 ? 0 : NumUtils.RoundSoTien(tienTon / soLuong);
                if (soLuong < 0)
                {
                    soLuong = (-1 * soLuong);
                }
                CoreCols.SetValue("SoLuong", dataRow, soLuong);
                CoreCols.SetValue("GiaVon", dataRow, giaTon);
                CoreCols.SetValue("ThanhTien", dataRow, tienTon * -1);
                CoreCols.SetValue("GhiChu", dataRow, "Được tạo từ báo cáo tồn");
                CoreCols.SetValue("LoaiNX", dataRow, 0);
                CoreCols.SetValue("STTien", dataRow, 0);
                CoreCols.SetValue("Huy", dataRow, 0);
                CoreCols.SetValue("ID1", dataRow, this.strID1);
                this.Entity.dtItem.Rows.Add(dataRow);
            }

        }

        /// <summary>
        /// Locks the code. When the stored amount total disagrees with the grid's ThanhTien
        /// subtotal, both totals are recomputed and written straight to S01T_PhieuKiemKe_INFO,
        /// outside the save path. Example: a stored 0 against a grid subtotal of 1500 updates
        /// TongTienHang to 1500. The update is skipped when ID1 is empty.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            this.txtID2.AllowEdit = false;
            var ttItem = this.g.GetSubTotal("ThanhTien");
            if (this.txtTongTienHang.NumValue != ttItem)
            {
                this.TinhTongTien();

                if (!string.IsNullOrEmpty(this.Entity.ID1))
                {
                    var sql = @"
                        UPDATE S01T_PhieuKiemKe_INFO
                        SET TongTienHang = @TongTienHang,
                            TongChenhLech = @TongChenhLech
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sql,
                        "@TongTienHang", SqlDbType.Float, txtTongTienHang.NumValue,
                        "@TongChenhLech", SqlDbType.Float, txtTongChenhLech.NumValue,
                        "@ID1", SqlDbType.NVarChar, this.Entity.ID1);
                }
            }
        }
        /// <summary>
        /// Locks the code and loads the lot/SKU pairs that g_BeforeEdit will refuse to edit.
        /// </summary>
        protected override void EditMode()
        {
            this.txtID2.AllowEdit = false;
            DoLockLotDateMaHang();
        }
        /// <summary>
        /// A new grid row takes the header warehouse and starts with zero quantity, cost and
        /// amount, LoaiNX 0 and the voucher ID1.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            this.g[this.g.Row, "MaKho"] = this.cboMaKho.SelectedValue;
            this.g[this.g.Row, "TenKho"] = this.cboMaKho.SelectedName;
            this.g[e.Row, "ID1"] = this.strID1;
            this.g[e.Row, "SoLuong"] = 0;
            this.g[e.Row, "GiaVon"] = 0;
            this.g[e.Row, "ThanhTien"] = 0;
            this.g[e.Row, "STTien"] = false;
            this.g[e.Row, "LoaiNX"] = 0;
        }

        /// <summary>
        /// Redraw is suspended while the edit is processed. gAfterEdit returning true triggers a
        /// total update, and a SoLuong edit rebinds the converted-unit quantity. The finally block
        /// recomputes totals and restores redraw even when a step throws.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                this.g.Redraw = false;

                string col = this.g.Cols[e.Col].Name;

                if (PosUIHelper.gAfterEdit(this.g))
                {
                    this.TinhTongTien();
                }
                LotDateHelper.AfterEditNhap(this.g, col);
                if (Cols.SoLuong.Equals(col))
                {
                    quyCachStore.BindDvtQuyDoi(this.g);
                }
            }
            finally
            {
                TinhTongTien();
                this.g.Redraw = true;
            }
        }

        /// <summary>
        /// Runs only under lot/date tracking and replaces listIdLot on every call. The query takes
        /// the lot/SKU pairs on S01T_PhieuNXCKho_ITEM rows with this ID1 and joins them to
        /// S10T_SoHangHoa. Its WHERE on b.LoaiNX means only pairs with at least one 'Xuat' ledger
        /// row are returned. Each pair becomes "IdLot_MaBienThe", the same key g_BeforeEdit builds.
        /// </summary>
        private void DoLockLotDateMaHang()
        {
            if (!PosThietLap.IsQLLotDate)
            {
                return;
            }
            string sql = @"SELECT Code=a.IdLot,Name=a.MaBienThe,STT=sum(b.SLXuat)
FROM  (
SELECT IdLot,MaBienThe  FROM S01T_PhieuNXCKho_ITEM WHERE id1= @ID1
) a LEFT JOIN dbo.S10T_SoHangHoa b ON a.IdLot=b.IdLot AND a.MaBienThe = b.MaHang
where b.LoaiNX = 'Xuat'
GROUP BY a.IdLot,a.MaBienThe";
            listIdLot = Db.Query<CodeNameItem>(sql,
                "@ID1", SqlDbType.NVarChar,
                entity.ID1
                )
                .Select(c => c.Code + "_" + c.Name)
                .ToHashSet();
        }

        /// <summary>
        /// Passed to the scan box as delegates, so every lookup reads the current selection. The
        /// null-conditional yields null when a combo is not created.
        /// </summary>
        string GetMaBG() => this.cboMaBG?.SelectedValue;
        string GetMaKho() => this.cboMaKho?.SelectedValue;

        /// <summary>
        /// Uses the purchase price-list source. A suggestion pick raises ItemSelected, and a typed
        /// or scanned code raises CodeEntered.
        /// </summary>
        private void SetupScanBox()
        {
            this.scanBox.UseProductSource(this.GetMaBG, this.GetMaKho, LoaiBangGia.Mua);
            this.scanBox.ItemSelected += this.cbBarcode_aaItemSelected;
            this.scanBox.CodeEntered += this.ScanBox_CodeEntered;
        }

        /// <summary>
        /// Keeps the text before the first '|', trimmed, so "ABC123|2" looks up "ABC123". It
        /// queries with flag 1 first and falls back to 0 when nothing is found. A hit applies the
        /// scan box's current price list to the first row, clears the box and adds a line. A miss
        /// shows suggestions, and any exception is logged.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                var dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);
                if (dt.Rows.Count == 0) { dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0); }
                if (dt.Rows.Count > 0)
                {
                    EvteRo.BanHang.BanLeV2.BanLeV2Data.ApplyBangGia(dt.Rows[0], this.scanBox.CurrentMaBG);
                    this.scanBox.Clear();
                    this.cbBarcode_aaItemSelected(dt.Rows[0]);
                }
                else
                {
                    this.scanBox.ShowSuggestions();
                }
            }
            catch (Exception ex) { this.LogError(ex); }
        }

        /// <summary>
        /// Every selection adds a new row rather than merging with an existing line. Code goes to
        /// MaBienThe, Name to both name columns, MoTa to GhiChu, and GiaBanSi becomes GiaVon. The
        /// warehouse comes from LookupKho.SetMaKho and falls back to the header combo.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                string MaHang = CoreCols.GetString("Code", dr);
                this.g.Redraw = false;

                DataRow row = this.Entity.dtItem.NewRow();

                CoreCols.SetValue(Cols.MaBienThe, row , MaHang);
                CoreCols.SetValue(Cols.MaBarCode, row, CoreCols.GetString(Cols.MaBarCode, dr));
                CoreCols.SetValue(Cols.TenHang, row, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("MaHang", row, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue(Cols.TenHang2, row, CoreCols.GetString("Name", dr));
                CoreCols.SetValue(Cols.TenQuyCach, row, CoreCols.GetString("QuiCach", dr));
                CoreCols.SetValue(Cols.GhiChu, row, CoreCols.GetString("MoTa", dr));

                string dvt = PosUIHelper.SetDvt(dr, row, Cols.DVT);
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue(Cols.TenSize, row, CoreCols.GetString(Cols.TenSize, dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue(Cols.TenMau, row, CoreCols.GetString(Cols.TenMau, dr));
                }
                var gia = CoreCols.GetDouble(Cols.GiaBanSi, dr);
                CoreCols.SetValue(Cols.GiaVon, row, gia);
                LookupKho.SetMaKho(row, MaHang, this.cboMaKho);
                if (string.IsNullOrEmpty(Fields.ToText(row[Cols.MaKho], "")))
                {
                    row[Cols.MaKho] = this.cboMaKho.SelectedValue;
                    row[Cols.TenKho] = this.cboMaKho.aaValueName;
                }
                // Under catch weight, one piece is counted and SoLuong takes the conversion
                // factor: HSQDCW = 2.5 gives SoLuongCW 1 and SoLuong 2.5. Otherwise SoLuong is 1.
                if (PosThietLap.IsQLCatchWeight)
                {
                    var hsCw = CoreCols.GetDouble(Cols.HSQDCW, dr);
                    CoreCols.SetValue(Cols.SoLuongCW, row, 1);
                    CoreCols.SetValue(Cols.HSQDCW, row, hsCw);
                    CoreCols.SetValue(Cols.SoLuong, row, hsCw);
                } else
                {
                    CoreCols.SetValue(Cols.SoLuong, row, 1);
                }
                CoreCols.SetValue(Cols.Huy, row, 0);
                CoreCols.SetValue(Cols.ID1, row, this.Entity.ID1);

                this.Entity.dtItem.Rows.Add(row);
                this.g.AfterFormat();
            }
            finally
            {
                this.g.Redraw = true;
                TinhTongTien();
            }
            // Focus returns to the scan box only when adding the row succeeded. An exception
            // passes the finally block and skips these lines.
            this.ActiveControl = this.scanBox;
            this.scanBox.FocusScan();
        }

        /// <summary>
        /// Fills the grid's current row from the combo pick, using GiaVon as the price column. It
        /// then sets the unit and catch-weight unit, takes the warehouse from the editor text and
        /// starts editing SoLuong.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            PosUIHelper.Binding_AfterSfBarCodeMua(this.g, dr, "GiaVon");

            PosUIHelper.SetDvt(dr, this.g, Cols.DVT);
            PosUIHelper.BindDVTCWMua(this.g, g.Row, dr);
            LookupKho.SetMaKho(this.g, this.g.EditorText, this.cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
        }

        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {

            // The material issue is computed from the entity's item table and opened as a new
            // issue voucher carrying this voucher's code.
            DataTable dt = PosKhos.TinhXuatNVL(this.Entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(this.txtID2.Text, dt).Show();
        }
        private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
        }

        /// <summary>
        /// Exports to the xlsx template. The info table gets the date parts and amount-in-words
        /// from Cols.TongTien, and NgayHT is replaced by the picker's value. The company, info and
        /// item sections are then written before saving.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var info = ExportTableBuilder.WithInfo(this.Entity.dtInfo)
                .WithNgayThangNam()
                .WithTienBangChu(0, Cols.TongTien)
                .WithSetValue(Cols.NgayHT, this.dtpNgayHT.Value)
                .Build();
            var exporter = new XlsxExporter("S01F_PhieuKiemKe.xlsx");
            exporter.ExportCompany();
            exporter.ExportInfo(info);
            exporter.ExportItems(this.Entity);
            exporter.Save();
        }

        /// <summary>
        /// Enter in the description moves straight into the first grid cell.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }
            this.g.StartEditFirstCell();
        }

        /// <summary>
        /// Ignored in view mode, with no header row, or with an empty warehouse while F4 is
        /// enabled. Only a warehouse that differs from the header MaKho reaches
        /// PosKhos.ProcessChangeKho, so a group change alone passes only when the warehouse differs
        /// too.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode) return;
            if ((this.cboMaKho.IsEmpty && this.BtnF4Enabled) || this.Entity.dtInfo == null || this.Entity.dtInfo.Rows.Count == 0)
            {
                return;
            }

            if (CoreCols.Is(CoreCols.GetString("MaKho", this.Entity.dtInfo.Rows[0]), this.cboMaKho.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(this.cboMaKho, this.g, IsNewForm);
        }

        private void g_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// "Lấy tồn kho hiện tại": a line per goods that the header warehouse (and goods group) holds on
        /// the voucher's date, with its stock on hand SLTon (the count sheet's book stock TonLT).
        /// </summary>
        private void btnTonKhoHT_Click(object sender, EventArgs e)
        {
            DataTable dt = KiemKeKhoData.GetTonKiemKe(this.dtpNgayLap.Value, this.cboMaKho.SelectedValue, "", this.cboNhomHang.SelectedValue, CurrentUser.Language);
            // Must run before InputDataItem, which copies columns by name. If the result has no
            // TonLT column, Columns["TonLT"] is null and this line throws.
            dt.Columns["TonLT"].ColumnName = "SLTon";
            this.InputDataItem(dt);
            this.g.AfterFormat();
            this.TinhTongTien();
        }

        private void btnCreatePXK_Click(object sender, EventArgs e)
        {
            // Hands the grid's table to PosKhos.Create_PXK with the PhieuNhapKho type and a note
            // naming this voucher's ID2.
            DataTable dtItem = this.g.Table;
            PosKhos.Create_PXK(dtItem, VCTypes.PhieuNhapKho, "Tạo từ phiếu nhập kho " + this.Entity.ID2);

        }

        /// <summary>
        /// Applies only under lot/date tracking once listIdLot has entries. When the row's IdLot
        /// and MaBienThe form a locked key, the edit is cancelled. The row is then restyled and
        /// made read-only, and a warning names the SKU and lot.
        /// </summary>
        private void g_BeforeEdit(object sender, FlatEditEventArgs e)
        {
            if (PosThietLap.IsQLLotDate && listIdLot.Count > 0)
            {
                var sku = CoreCols.GetString(Cols.MaBienThe, g, e.Row);
                var idLot = CoreCols.GetString(Cols.IdLot, g, e.Row);

                if (listIdLot.Contains(idLot + "_" + sku))
                {
                    this.g.SetStyleRow(this.g.Rows[e.Row].Index, 0, "", "");
                    e.Cancel = true;
                    this.g.Rows[e.Row].ReadOnly = true;
                    Msg.Warning("Mã [" + sku + "] số lot [" + idLot + " đã phát sinh xuất kho, không được sửa");
                }
            }
        }

        #region Designer

        private IContainer components = null;
        private SydaraNumber txtTongTienHang;
        private SydaraNumber txtTongChenhLech;
        private GroupBox grbSerial;
        private PosScanBox scanBox;
        private StatusLabel lblTonKho;
        /// <summary>
        /// These two footer boxes are only laid out here; TinhTongTien fills the other two totals.
        /// </summary>
        private SydaraNumber txtTongTonTT;
        private SydaraNumber txtTongTonLT;

        /// <summary>
        /// Disposes designer components before the base form.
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
        /// Adds the four footer numbers and the scan group (scan box plus stock label) to the
        /// inherited containers. The base containers' layout is suspended while controls are added
        /// and resumed at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.txtTongTienHang = new SydaraNumber();
            this.txtTongChenhLech = new SydaraNumber();
            this.scanBox = new PosScanBox();
            this.grbSerial = new GroupBox();
            this.lblTonKho = new StatusLabel();
            this.txtTongTonLT = new SydaraNumber();
            this.txtTongTonTT = new SydaraNumber();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((ISupportInitialize)(this.g)).BeginInit();
            this.grbSerial.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTonTT);
            this.pnlBottom.Controls.Add(this.txtTongTonLT);
            this.pnlBottom.Controls.Add(this.txtTongChenhLech);
            this.pnlBottom.Controls.Add(this.txtTongTienHang);
            this.pnlBottom.Location = new Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongChenhLech, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTonLT, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTonTT, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new Point(2, 192);
            this.tabFormInfo.Size = new Size(1233, 442);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grbSerial);
            this.tabPageInfo.Size = new Size(1225, 400);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grbSerial, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new Point(4, 38);
            this.tabPageMore.Size = new Size(1225, 400);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang,ID1";
            this.g.Location = new Point(10, 38);
            this.g.Size = new Size(1200, 334);
            // 
            // pnTop
            // 
            this.pnTop.Location = new Point(29, 1);
            this.pnTop.Size = new Size(1207, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new Point(251, 190);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1340, 1);
            // 
            // txtTongTienHang
            // 
            this.txtTongTienHang.aaForeColor = Color.Gray;
            this.txtTongTienHang.aaLabelWidth = 150;
            this.txtTongTienHang.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTienHang.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTongTienHang.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTienHang.BackColor = Color.Transparent;
            this.txtTongTienHang.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienHang.FormatType = AdaTxtFormat.ThanhTien;
            this.txtTongTienHang.Label = "T.GT chênh lệch";
            this.txtTongTienHang.Location = new Point(930, 5);
            this.txtTongTienHang.Name = "txtTongTienHang";
            this.txtTongTienHang.Size = new Size(297, 26);
            this.txtTongTienHang.TabIndex = 87;
            // 
            // txtTongChenhLech
            // 
            this.txtTongChenhLech.aaForeColor = Color.Gray;
            this.txtTongChenhLech.aaLabelWidth = 170;
            this.txtTongChenhLech.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongChenhLech.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTongChenhLech.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongChenhLech.BackColor = Color.Transparent;
            this.txtTongChenhLech.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongChenhLech.Label = "Tổng SL chênh lệch";
            this.txtTongChenhLech.Location = new Point(625, 6);
            this.txtTongChenhLech.Name = "txtTongChenhLech";
            this.txtTongChenhLech.Size = new Size(292, 26);
            this.txtTongChenhLech.TabIndex = 88;
            // 
            // scanBox
            // 
            this.scanBox.Location = new Point(4, 5);
            this.scanBox.Margin = new Padding(0);
            this.scanBox.Name = "scanBox";
            this.scanBox.Size = new Size(490, 30);
            this.scanBox.TabIndex = 10002;
            this.scanBox.Tag = "N";
            // 
            // grbSerial
            // 
            this.grbSerial.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.grbSerial.Controls.Add(this.lblTonKho);
            this.grbSerial.Controls.Add(this.scanBox);
            this.grbSerial.Location = new Point(0, -4);
            this.grbSerial.Name = "grbSerial";
            this.grbSerial.Size = new Size(1223, 40);
            this.grbSerial.TabIndex = 323;
            this.grbSerial.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.lblTonKho.Location = new Point(505, 15);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new Size(141, 16);
            this.lblTonKho.TabIndex = 10004;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // txtTongTonLT
            // 
            this.txtTongTonLT.aaForeColor = Color.Gray;
            this.txtTongTonLT.aaLabelWidth = 170;
            this.txtTongTonLT.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTonLT.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTongTonLT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTonLT.BackColor = Color.Transparent;
            this.txtTongTonLT.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTonLT.Label = "T.SL tồn phần mềm";
            this.txtTongTonLT.Location = new Point(19, 6);
            this.txtTongTonLT.Name = "txtTongTonLT";
            this.txtTongTonLT.Size = new Size(292, 26);
            this.txtTongTonLT.TabIndex = 88;
            // 
            // txtTongTonTT
            // 
            this.txtTongTonTT.aaForeColor = Color.Gray;
            this.txtTongTonTT.aaLabelWidth = 170;
            this.txtTongTonTT.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTonTT.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTongTonTT.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTonTT.BackColor = Color.Transparent;
            this.txtTongTonTT.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTonTT.Label = "Tổng SL tồn Thực tế";
            this.txtTongTonTT.Location = new Point(317, 6);
            this.txtTongTonTT.Name = "txtTongTonTT";
            this.txtTongTonTT.Size = new Size(294, 26);
            this.txtTongTonTT.TabIndex = 88;
            // 
            // S01F_PhieuKiemKe
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1240, 672);
            this.Name = "S01F_PhieuKiemKe";
            this.Text = "KIỂM KÊ";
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
            ((ISupportInitialize)(this.g)).EndInit();
            this.grbSerial.ResumeLayout(false);
            this.grbSerial.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

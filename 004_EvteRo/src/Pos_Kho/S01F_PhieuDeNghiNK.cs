/*
 * Runs a Windows Forms voucher screen for a stock-receipt request: header fields in the side
 * panels and an item grid `g` that is saved to `S09T_HopDong_INFO` and `S09T_HopDong_ITEM`. Item
 * rows come from grid editing, the barcode scan box, the multi-item picker, or `FromReftVoucher`
 * copying rows of another voucher. After edits, scans and picks, `TinhTongTien` refreshes the
 * quantity and amount totals from grid subtotals. A save runs in this order: `BeforeSave`
 * validates through `CheckDataBeforeSave`, `PrepareSaveData` stamps header and row values, then
 * `Save` writes the tables. `saveDtHangHoa` is shared state: `GetDataForSave` captures it and
 * `FillLotForSave` reads it, so with lot-date management on, the lot step depends on the
 * preparation step having run first.
 */
namespace EvteRo.Pos_Kho
{
    using TalriRo;
    using WelteRex;
    using PrineVo;
    using PrineVo.Controls;
    using PrineVo.Core.DataFuncs;
    using PrineVo.FormExtensions;
    using PrineVo.Forms;
    using static PrineVo.Views;
    using ValvaTix;
    using EvteRo.BanHang;
    using EvteRo.BanHang.BanLeV2;
    using EvteRo.Lookup.Handlers;
    using EvteRo.LotDate;
    using EvteRo.Pos_BanHang;
    using EvteRo.PosKho;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    [MenuForm("lblS01_DeNghiNK", Title = "Kế hoạch nhập kho")]
    public class S01F_PhieuDeNghiNK : SydaraChungTu
    {
        /// <summary>
        /// Invoked with this form at the start of `NewMode`, before `SysList.Populate` and before
        /// `LoaiCT` is set, so whoever created the form can act on it each time it enters new mode.
        /// </summary>
        public Action<S01F_PhieuDeNghiNK> OnLoadPNK;
        /// <summary>
        /// Holds the data source of the grid's `MaBienThe` combo. It is set in `GetDataForSave`
        /// only when lot-date management is on, and read by `FillLotForSave` during `Save`. It is
        /// null when the grid has no such combo, because of the `?.` operator.
        /// </summary>
        private DataTable saveDtHangHoa;
        private PrineVo.SydaraNumber txtTongTien;
        private PrineVo.SydaraNumber txtTongSL;
        private System.Windows.Forms.GroupBox grbSerial;
        private PrineVo.SydaraComboBox cboHHSerial;
        private PrineVo.TextEditor txtSerial;
        private EvteRo.BanHang.BanLeV2.PosScanBox scanBox;
        private PrineVo.Controls.StatusLabel lblTonKho;
        private System.ComponentModel.IContainer components = null;

        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("MaBP", typeof(LookupBoPhan), Width = FieldWidth.Single)]
        public SydaraComboBox cboMaBP { get; set; }

        [FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTLeft("NgayGiao", Label = "Ngày nhận", Width = FieldWidth.Single)]
        public DateTimeEditor dtpNgayGiao { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu { get; set; }



        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("NguoiLienHe", Label = "Liên hệ", Width = FieldWidth.Single)]
        public TextEditor txtNguoiLienHe { get; set; }

        [FieldBLeft("MaNVKD", Label = "NV mua hàng", Width = FieldWidth.Single)]
        public SydaraComboBox cboMaNVKD { get; set; }

        [FieldBLeft("MaBG", typeof(LookupBangGiaMua), Width = FieldWidth.Single)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }

        /// <summary>
        /// Factory that returns a new form; both arguments go through the constructor to
        /// `DeNghiNhapKhoEntity`.
        /// </summary>
        public static Form DeNghiNK(string ID1 = "", bool copy = false) => new S01F_PhieuDeNghiNK(ID1, copy);

        public S01F_PhieuDeNghiNK() : this("", false)
        {
        }

        public S01F_PhieuDeNghiNK(string ID1 = "", bool copy = false)
        {
            this.InitializeComponent();
            // Grid handlers are attached right after `InitializeComponent` has built the controls
            // and before the entity exists. They reach the entity only when they fire, which is
            // after construction.
            this.g.AfterEdit += new EventHandler<FlatEditEventArgs>(this.g_AfterEdit);
            this.g.ValidateEdit += new EventHandler<FlatValidateEditEventArgs>(this.g_ValidateEdit);
            this.g.AfterAddRow += new EventHandler<FlatEditEventArgs>(this.g_AfterAddRow);
            this.g.Click += new EventHandler(this.g_Click);
            // The entity is built from the voucher key and the copy flag; every later
            // `Entity.dtInfo` and `Entity.dtItem` access goes through it.
            base.entity = new DeNghiNhapKhoEntity(ID1, copy);
        }

        /// <summary>
        /// Lists the four header panels in the order the form is given them.
        /// </summary>
        protected override List<FieldCategory> GetPanels() => new List<FieldCategory> {
            FieldCategory.InfoBLeft,
            FieldCategory.InfoBRight,
            FieldCategory.InfoTRight,
            FieldCategory.InfoTLeft
        };

        /// <summary>
        /// Keeps the base buttons and always appends the PNK creation and location-suggestion
        /// buttons. The multi-item picker button is added only when `AP_ChonNhieuMaHangChungTu` is
        /// set, the same setting that gates `g_Click`.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> list = base.GetToolbarButtons();
            list.Add(ButtonEvent.WithClick("btnCreate_PNK", "Tạo PNK", this.btnCreate_PNK_Click));
            list.Add(ButtonEvent.WithClick("btnDeXuatKho", "D.sách vị trí xếp hàng", new EventHandler(this.btnDeXuatKho_Click)));
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                list.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", new EventHandler(this.btnChonMaHang_Click)));
            }
            return list;
        }

        /// <summary>
        /// Copies every row of `dtbInput` into a new item row of this voucher. Each new row
        /// remembers its source through `ID1Reft`, `ID2Reft` and `IDItemReft`, and one `IDRefItem`
        /// is added per row. A source with three rows therefore adds three references, even when
        /// they share one `ID1`. Null input returns before anything, including the header note, is
        /// changed.
        /// </summary>
        public void FromReftVoucher(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtbInput == null)
            {
                return;
            }
            // The same note is written to the header here and to every copied item below.
            CoreCols.SetValue("GhiChu", base.Entity.drInfo, GhiChu);
            List<string> cols = DataUtil.GetColumns(dtbInput);
            List<string> hiddenCols = cols;
            // `hiddenCols` is the same list object as `cols`, so these removals keep the source
            // keys `ID`, `ID1` and `ID2` out of `CopyRow`. The source keys are stored instead in
            // the reference columns.
            cols.Remove("ID");
            cols.Remove("ID1");
            cols.Remove("ID2");
            foreach (DataRow row in dtbInput.Rows)
            {
                string refid1 = CoreCols.GetString("ID1", row);
                string refid2 = CoreCols.GetString("ID2", row);
                int refidItem = CoreCols.GetInt("ID", row);
                DataRow drItem = base.Entity.dtItem.NewRow();
                DataUtil.CopyRow(row, drItem, hiddenCols);
                string dvt = PosUIHelper.SetDvt(row, drItem);
                CoreCols.SetValue("ID1Reft", drItem, refid1);
                CoreCols.SetValue("ID2Reft", drItem, refid2);
                CoreCols.SetValue("IDItemReft", drItem, refidItem);
                CoreCols.SetValue("GhiChu", drItem, GhiChu);
                // Copied rows start with `STTien` and `Huy` cleared, whatever the source held.
                CoreCols.SetValue("STTien", drItem, 0);
                CoreCols.SetValue("Huy", drItem, 0);
                // Binds the item to this voucher's header; the source's own `ID1` was excluded
                // from the copy.
                CoreCols.SetValue("ID1", drItem, base.strID1);
                base.Entity.dtItem.Rows.Add(drItem);
                base.Entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = refid1,
                    FromID2 = refid2,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
        }


        protected override void btnF7_Click(object sender, EventArgs e)
        {
            base.btnF7_Click(sender, e);
        }

        /// <summary>
        /// Editing is refused when `CheckKhoaSo` reports the period locked, or when a receipt
        /// voucher already references this request. A non-empty id from `GetIDRefOfPNK` means one
        /// exists, and that id is shown in the warning.
        /// </summary>
        protected override bool PreEdit()
        {
            if (this.entity.CheckKhoaSo())
            {
                return false;
            }
            string iDRefOfPNK = PosKhos.GetIDRefOfPNK(base.strID1);
            if (!string.IsNullOrEmpty(iDRefOfPNK))
            {
                Msg.Warning("Phiếu đề nghị đã được tạo phiếu nhập kho " + iDRefOfPNK, null);
                return false;
            }
            return true;
        }

        protected override bool BeforeSave()
        {
            // The locked-period check runs here only for new vouchers; existing ones already
            // passed it in `PreEdit` before editing started.
            if (base.IsNewForm && this.entity.CheckKhoaSo())
            {
                return false;
            }
            // Any non-empty text from the validation blocks the save and is shown as one warning.
            string msg = this.CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg, null);
                return false;
            }
            return base.BeforeSave();
        }

        protected override void AfterSave()
        {
            base.AfterSave();
            // Both settings must be on before the grid's `MaBienThe` values, as listed by
            // `colList`, are sent to `UpdateHSQDCW`.
            if (PosThietLap.UpdateHSQDCW)
            {
                if (PosThietLap.IsQLCatchWeight)
                {
                    DanhMucs.UpdateHSQDCW(g.colList("MaBienThe"), DateTime.Now, VCTypes.PhieuDeNghiNK, 0);
                }
            }
        }

        /// <summary>
        /// Delete is blocked in a locked period. `DeletePNK` is given `DoClose` as its callback,
        /// and the totals are recomputed afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (this.entity.CheckKhoaSo())
            {
                return;
            }
            PosKhos.DeletePNK(base.strID1, this.txtID2.Text, new Action(this.DoClose));
            this.TinhTongTien();
        }

        /// <summary>
        /// Builds the print data set from copies, so the added `TenKH` column and the generated
        /// `QrCode` column never touch the entity tables. The set holds the tables `Info`, `Item`
        /// and `InfoKH`. With no customer selected, `InfoKH` stays an empty table without columns
        /// and `TenKH` stays empty.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dataInfo = base.Entity.dtInfo.Copy();
            DataTable dataKH = new DataTable();
            DataUtil.AddColumn(dataInfo, "TenKH");
            if (!string.IsNullOrEmpty(this.cboMaKH.SelectedValue))
            {
                dataKH = DanhMucs.GetDataInfo_KhachHang(this.cboMaKH.SelectedValue);
                dataInfo.Rows[0]["TenKH"] = this.cboMaKH.SelectedName;
            }
            DataTable dataItem = base.Entity.dtItem.Copy();
            QrCodeFactory.Generate(dataItem, typeof(DeNghiNhapQrCodeBuilder), "QrCode");
            dataInfo.TableName = "Info";
            dataItem.TableName = "Item";
            dataKH.TableName = "InfoKH";
            DataSet dataSet = new DataSet();
            dataSet.Tables.AddRange(new[] { dataInfo, dataItem, dataKH });
            base.ShowReportWithMeta(this, dataSet, base.Name, new ReportRequest { TableCompany = "Company" });
        }

        /// <summary>
        /// Runs the one-time control setup. The stock label follows the grid and the warehouse
        /// combo. The scan group and scan box are made visible, while `cboHHSerial` and `txtSerial`
        /// keep the hidden state set in `InitializeComponent`. An item picked in the grid's item
        /// combo is handed to `sfBarcode_aaItemSelected`.
        /// </summary>
        protected override void Setupform()
        {
            this.lblTonKho.Bind(this.g, this.cboMaKho, null);
            this.cboMaKH.LookupKey = typeof(LookupDoiTuong);
            this.cboMaKH.aaInsertRowNull = true;
            LookupTrangThaiCT.ComboTrangThaiCT(this.cboTrangThaiCT, base.entity.Counter.MaCounter);
            LookupNhanVien.ComboMaster_MaNV(this.cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(this.cboMaNV);
            this.grbSerial.Visible = true;
            this.scanBox.Visible = true;
            this.SetupScanBox();
            if (PosThietLap.QLSerial)
            {
                // The serial item combo gets its lookup only when serial management is on.
                this.cboHHSerial.LookupKey = typeof(LookupGridHangHoaMua);
            }

            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(this.g, new Action<DataRow>(this.sfBarcode_aaItemSelected));
            LookupKho.ComboGrid_MaKho(this.g);
            LookupGridViTriKho.ComboGrid_ViTriKho(this.g);
            LookupCongThuc.ComboGrid_CongThuc(this.g);
            LookupGridDauXe.ComboGrid_DauXe(this.g);
            LookupDVTMaHang.ComboGrid_DVT(this.g);
            // The `GiaVon` cell gets its own combo editor, keyed by a lookup name rather than a
            // type.
            this.g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaGiaVon", null, null, null);
            this.txtGhiChu.aaKeyDown += new aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
            this.cboMaKH.aaItemChanged += new EventHandler(this.cboMaKH_aaItemChanged);
            this.cboMaKho.aaItemChanged += new EventHandler(this.cboKhoNhap_aaItemChanged);
        }

        /// <summary>
        /// The scan box follows the form's edit state, while the total-amount box stays read-only
        /// in every state.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (this.scanBox != null)
            {
                this.scanBox.ReadOnly = !IsEnable;
            }
            this.txtTongTien.AllowEdit = false;
        }

        /// <summary>
        /// Builds one message from all failed checks and returns an empty string when nothing
        /// failed. Header problems come first and move focus to `txtID2`. The item loop skips rows
        /// that fail `CanAccess` and returns at the first row missing a warehouse or a unit, so at
        /// most one item problem is reported. For example, a missing code plus a row without
        /// `MaKho` gives the code message, a line break, then that row's `MaHang` with the
        /// warehouse message.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string message = "";
            int focus = 0;
            if (this.txtID2.IsMissingID2)
            {
                message = "Chưa nhập mã phiếu.\r\n";
                focus = 1;
            }
            string messages = "";
            if (!txtID2.IsValidNhapMa(ref messages))
            {
                message = $"{message}Mã phiếu {messages}\r\n";
                if (focus == 0) focus = 1;
            }

            // An empty grid adds its message but does not set `focus`.
            if (!(base.dtItem.Rows.Count > 0))
            {
                message = message + "Chưa nhập hàng hoá.\r\n";
            }
            // Focus is chosen before the item loop runs, so item problems never move the focus.
            switch (focus)
            {
                case 1: this.txtID2.Focus(); break;
                case 2: this.cboMaKho.Focus(); break;
            }

            foreach (DataRow drItem in base.Entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(drItem)) continue;
                if (string.IsNullOrEmpty(drItem["MaKho"].ToText()))
                {
                    message = $"{message}{CoreCols.GetString("MaHang", drItem)} Chưa nhập kho hàng.";
                    return message;
                }
                if (string.IsNullOrEmpty(drItem["MaDVT"].ToText("")))
                {
                    message += "Chưa chọn đơn vị tính cho mã hàng " + drItem["MaHang"].ToText("");
                    return message;
                }
            }

            return message;
        }

        /// <summary>
        /// Stamps the header before saving: `LoaiCT` is set to `DNNK`, `Huy` to 0, and `MaKho` to
        /// the warehouse combo. `MaTien` falls back to the system currency when the combo is empty.
        /// `TyGia` is the combo's `aaValueName` with multi-currency on, and "1" otherwise. Each
        /// accessible item row then gets this voucher's `ID1` and `Huy` 0.
        /// </summary>
        private void GetDataForSave()
        {
            base.Entity.dtInfo.Rows[0]["LoaiCT"] = "DNNK";
            base.Entity.dtInfo.Rows[0]["Huy"] = 0;
            // This must be set before the row loops, because with the grid's warehouse column
            // hidden, every row copies its `MaKho` from this header value.
            Entity.dtInfo.Rows[0]["MaKho"] = this.cboMaKho.SelectedValue;
            if (this.cboMaTien.IsEmpty)
            {
                base.Entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            base.Entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? this.cboMaTien.aaValueName : "1";
            // A visible warehouse column means rows keep their own warehouse and only blanks are
            // filled from the combo. A hidden column means every row is forced to the header
            // warehouse.
            bool isShowMaKho = g.Cols["MaKho"].Visible;

            if (PosThietLap.IsQLLotDate)
            {
                // Lot-date mode differs from the other branch in only two ways: it captures the
                // variant combo's data for `FillLotForSave`, and it copies `TenHang` into
                // `TenHang2`.
                saveDtHangHoa = g.FindComboByColName("MaBienThe")?.DataSource;
                foreach (DataRow drItem in base.Entity.dtItem.Rows.Cast<DataRow>().Where(DataUtil.CanAccess))
                {
                    drItem["ID1"] = base.strID1;
                    drItem["Huy"] = 0;

                    if (isShowMaKho)
                    {
                        if (string.IsNullOrEmpty(drItem["MaKho"].ToText()))
                        {
                            drItem["MaKho"] = this.cboMaKho.SelectedValue; // Fix: gán mã kho để khi lưu ko bị lỗi xử lý lìn xìn.
                        }
                    }
                    else
                    {
                        drItem["MaKho"] = base.Entity.dtInfo.Rows[0]["MaKho"];
                    }
                    CoreCols.SetValue(Cols.TenHang2, drItem, CoreCols.GetString(Cols.TenHang, drItem));
                }
            }
            else
            {
                foreach (DataRow drItem in base.Entity.dtItem.Rows.Cast<DataRow>().Where(DataUtil.CanAccess))
                {
                    drItem["ID1"] = base.strID1;
                    drItem["Huy"] = 0;

                    if (isShowMaKho)
                    {
                        if (string.IsNullOrEmpty(drItem["MaKho"].ToText()))
                        {
                            drItem["MaKho"] = this.cboMaKho.SelectedValue; // Fix: gán mã kho để khi lưu ko bị lỗi xử lý lìn xìn.
                        }
                    }
                    else
                    {
                        drItem["MaKho"] = base.Entity.dtInfo.Rows[0]["MaKho"];
                    }
                } 
            }
        }

        protected override void PrepareSaveData()
        {
            GetDataForSave();

        }

        /// <summary>
        /// For each accessible item, passes its position in the full `dtItem` table, counting
        /// inaccessible rows, together with the captured variant data, the voucher's `ID2`, and one
        /// dictionary shared by all rows of this save. `FillLotForSave` reads `saveDtHangHoa`, so
        /// it must run after `GetDataForSave`.
        /// </summary>
        private void FillLotForSave()
        {
            var dicLots = new Dictionary<string, string>();
            foreach (var r in this.Entity.dtItem.Rows.Cast<DataRow>().Where(r => DataUtil.CanAccess(r)))
            {
                int idx = this.Entity.dtItem.Rows.IndexOf(r);
                LotDateHelper.FillIdLotIfEmpty(r, idx, this.saveDtHangHoa, this.entity.ID2, dicLots);
            }
        }


        protected override void Save(DbExecutor db)
        { 
            // Reloads the voucher ids first when they collide in the header table, so the lot fill
            // and both writes use the reloaded ids.
            entity.ReloadIDsIfDuplicate(db, "S09T_HopDong_INFO");
            if (PosThietLap.IsQLLotDate)
            {
                FillLotForSave();
            }
            // The header is written keyed by `ID1`, then the items keyed by `ID`.
            db.ExecUpdate("S09T_HopDong_INFO", "ID1", base.dtInfo);
            db.ExecUpdate("S09T_HopDong_ITEM", "ID", base.dtItem);
        }

        protected override void FormatGrid()
        {
            // The grid layout is stored under the key "S01F_PhieuDeNghiNK.g".
            this.g.SetFormatGrid(nameof(S01F_PhieuDeNghiNK) + ".g");
            SydaraNumber.SetFormatThanhTien(this.txtTongTien);
            SydaraNumber.SetFormatSoLuong(this.txtTongSL);
        }

        /// <summary>
        /// The two totals come only from grid subtotals of `SoLuong` and `ThanhTien`; the stored
        /// header values are not read.
        /// </summary>
        protected override void TinhTongTien()
        {
            this.txtTongSL.NumValue = this.g.GetSubTotal("SoLuong");
            this.txtTongTien.NumValue = this.g.GetSubTotal("ThanhTien");
        }

        protected override void NewMode()
        {
            if (OnLoadPNK != null)
            {
                OnLoadPNK(this);
            }
            SysList.Populate(this);
            // The document type on a new voucher comes from the entity's counter code and is shown
            // in `txtLoaiCT`.
            CoreCols.SetValue(Cols.LoaiCT, base.entity.drInfo, base.entity.Counter.Code);
            this.txtLoaiCT.Text = base.entity.Counter.Code;
        }

        /// <summary>
        /// On entering read-only mode, compares the displayed amount with the grid's `ThanhTien`
        /// subtotal, using an exact double comparison. When they differ, both totals are recomputed
        /// and, for a saved voucher, written back to the header row. For example, a displayed 0
        /// against items summing to 150000 updates `TongTien` to 150000 and `TongSL` to the
        /// quantity subtotal.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            this.txtID2.AllowEdit = false;
            double itemTotal = this.g.GetSubTotal("ThanhTien");
            if (this.txtTongTien.NumValue != itemTotal)
            {
                this.TinhTongTien();
                if (!string.IsNullOrEmpty(this.Entity.ID1))
                {
                    var updateQuery = @"
                        UPDATE S09T_HopDong_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";

                    // Parameters are passed as triples of name, SQL type and value.
                    Db.ExecNonQuery(updateQuery, new object[]
                    {
                        "@TongTien", System.Data.SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", System.Data.SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", System.Data.SqlDbType.NVarChar, Entity.ID1
                    });
                }
            }
        }

        protected override void EditMode()
        {
            this.txtID2.AllowEdit = false;
            this.cboMaKH.Focus();
        }

        /// <summary>
        /// A new grid row takes the header warehouse and this voucher's `ID1`. Quantity, cost and
        /// amount start at 0 rather than empty, and `STTien` starts false.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            this.g[this.g.Row, "MaKho"] = this.cboMaKho.SelectedValue;
            this.g[this.g.Row, "TenKho"] = this.cboMaKho.SelectedName;
            this.g[e.Row, "ID1"] = base.strID1;
            this.g[e.Row, "SoLuong"] = 0;
            this.g[e.Row, "GiaVon"] = 0;
            this.g[e.Row, "ThanhTien"] = 0;
            this.g[e.Row, "STTien"] = false;
        }

        /// <summary>
        /// With redraw suspended, editing the item or variant column looks up a warehouse for the
        /// item. `PosUIHelper.gAfterEdit` then decides whether totals need an immediate refresh,
        /// and lot-date post-processing runs last. The `finally` block recomputes the totals again
        /// and restores redraw even when a step throws.
        /// </summary>
        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                this.g.Redraw = false;
                string colName = this.g.Cols[e.Col].Name;
                if (CoreCols.Is("MaBienThe", colName) || CoreCols.Is("MaHang", colName))
                {
                    string MaHang = this.g.GetValueString("MaHang");
                    LookupKho.SetMaKho(this.g, MaHang, this.cboMaKho);
                }
                if (PosUIHelper.gAfterEdit(this.g))
                {
                    this.TinhTongTien();
                }
                LotDateHelper.AfterEditNhap(this.g, colName, false);
            }
            finally
            {
                this.TinhTongTien();
                this.g.Redraw = true;
            }
        }

        #region[Scan Serial]
        //Scan Serial
        private void SetupScanBox()
        {
            // The price list and warehouse are supplied as lambdas, so each lookup reads the
            // current combo selections rather than those present at setup. The `?.` operator
            // yields null while a combo is absent.
            scanBox.UseProductSource(
                () => cboMaBG?.SelectedValue, 
                () => cboMaKho?.SelectedValue, 
                LoaiBangGia.Default, 
                true);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        /// <summary>
        /// Keeps only the text before the first '|' and trims it; for example "ABC123|5" becomes
        /// "ABC123". The lookup runs with mode 1 first and retries with mode 0 only when that finds
        /// nothing. On a hit, the scan box's price list is applied to the first row and a new item
        /// is added. On a miss, suggestions are shown instead. Exceptions are logged and not
        /// rethrown.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                DataTable dtBarcode = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);
                if (dtBarcode.Rows.Count == 0)
                {
                    dtBarcode = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0);
                }

                if (dtBarcode.Rows.Count > 0)
                {
                    BanLeV2Data.ApplyBangGia(dtBarcode.Rows[0], scanBox.CurrentMaBG);
                    scanBox.Clear();
                    cbBarcode_aaItemSelected(dtBarcode.Rows[0]);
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
        /// Each call adds a new item row, even for an item already in the grid. `Code` fills
        /// `MaBienThe`, `Name` fills both item name columns, and `GiaBanSi` becomes `GiaVon`. With
        /// catch weight on, `SoLuongCW` is 1 and `SoLuong` equals `HSQDCW`; for example, a factor
        /// of 2.5 gives a quantity of 2.5. Otherwise `SoLuong` is 1.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                string Code = CoreCols.GetString("Code", dr);
                g.Redraw = false;
                DataRow drItem = base.Entity.dtItem.NewRow();

                CoreCols.SetValue("MaBienThe", drItem, Code);
                CoreCols.SetValue("MaBarCode", drItem, CoreCols.GetString("MaBarCode", dr));
                CoreCols.SetValue("TenHang", drItem, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("MaHang", drItem, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("TenHang2", drItem, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("TenQuyCach", drItem, CoreCols.GetString("QuiCach", dr));
                CoreCols.SetValue("GhiChu", drItem, CoreCols.GetString("MoTa", dr));
                PosUIHelper.SetDvt(dr, drItem);
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue("TenSize", drItem, CoreCols.GetString("TenSize", dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue("TenMau", drItem, CoreCols.GetString("TenMau", dr));
                }

                double dblGiaBanSi = CoreCols.GetDouble("GiaBanSi", dr);
                CoreCols.SetValue("GiaVon", drItem, dblGiaBanSi);

                // SetMaKho may fill a warehouse for the item. The check below fills drItem's
                // warehouse from the header combo when it is still empty.
                LookupKho.SetMaKho(drItem, Code, this.cboMaKho);
                if (String.IsNullOrEmpty(drItem["MaKho"].ToText()))
                {
                    drItem["MaKho"] = this.cboMaKho.SelectedValue; // Fix: gán mã kho để ko bị lỗi khi lưu
                    drItem["TenKho"] = this.cboMaKho.aaValueName; // Fix: gán mã kho để ko bị lỗi khi lưu
                }
                if (PosThietLap.IsQLCatchWeight)
                {
                    double HSQDCW = CoreCols.GetDouble("HSQDCW", dr);
                    CoreCols.SetValue("SoLuongCW", drItem, 1);
                    CoreCols.SetValue("HSQDCW", drItem, HSQDCW);
                    CoreCols.SetValue("SoLuong", drItem, HSQDCW);
                }
                else
                {
                    CoreCols.SetValue("SoLuong", drItem, 1);
                }
                CoreCols.SetValue("Huy", drItem, 0);

                CoreCols.SetValue("ID1", drItem, base.Entity.ID1);
                base.Entity.dtItem.Rows.Add(drItem);
                // Re-formats the grid after the row is added to the entity table, inside the
                // redraw-suspended block.
                g.AfterFormat();
            }
            finally
            {
                this.g.Redraw = true;
                TinhTongTien();
            }

            // Focus returns to the scan box only after a successful add; an exception passes
            // through `finally` and skips these two lines.
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }

        /// <summary>
        /// Fills the current grid row instead of adding one. It binds the purchase price into
        /// `GiaVon`, sets the unit and catch-weight unit, and looks up a warehouse from the editor
        /// text. Editing then continues in the `SoLuong` cell. The grid item combo and the serial
        /// flow both call it.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            PosUIHelper.Binding_AfterSfBarCodeMua(this.g, dr, "GiaVon");
            PosUIHelper.SetDvt(dr, this.g);
            PosUIHelper.BindDVTCWMua(this.g, g.Row, dr);
            LookupKho.SetMaKho(this.g, this.g.EditorText, this.cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(this.g, "SoLuong");
        }
        #endregion


    

        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            // Works out the material issue from the current items and opens an issue form carrying
            // this voucher's `ID2`.
            DataTable dtXuatNvl = PosKhos.TinhXuatNVL(base.Entity.dtItem);
            Form form = S01F_PhieuXuatKho.TaoPXNguyenVLTP(this.txtID2.Text, dtXuatNvl);
            form.Show();
        }


        /// <summary>
        /// Every grid edit is checked by the lot-date rules before it is accepted.
        /// </summary>
        private void g_ValidateEdit(object sender, FlatValidateEditEventArgs e) => LotDateHelper.ValidateLotDateNhap(this.g, e);

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // The info table for export adds date parts and the `TongTien` amount in words. The
            // workbook is named after this class and holds the company block, the info table and
            // the items.
            var dt1 = ExportTableBuilder.WithInfo(base.Entity.dtInfo)
                .WithNgayThangNam(0, true)
                .WithTienBangChu(0, "TongTien")
                .Build();
            XlsxExporter xlsx = new XlsxExporter(nameof(S01F_PhieuDeNghiNK) + ".xlsx");
            xlsx.ExportCompany();
            xlsx.ExportInfo(dt1);
            xlsx.ExportItems(base.Entity);
            xlsx.Save();
        }


        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            // Rows chosen in the picker are added to `dtItem` with this voucher's `ID1`, using the
            // warehouse combo, and then the totals are refreshed.
            FormSearchMaHang.ShowChonMaHangMua(this, new Action<DataRow[]>(rows =>
            {
                PosKhos.ChonMaHang_MuiltilKho(base.Entity.dtItem, rows, this.strID1, cboMaKho);
                TinhTongTien();
            }));
        }


        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter is handled; it moves into the first grid cell so entry can continue in
            // the items.
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            this.g.StartEditFirstCell();
        }

        /// <summary>
        /// Ignored in view mode. The handler also stops when the header row is missing, or when the
        /// combo is empty while F4 is enabled. It stops as well when the stored header warehouse
        /// already equals the new selection; for example, re-picking the same warehouse does
        /// nothing. Only a real change reaches `ProcessChangeKho`.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Entity.IsViewMode)
            {
                return;
            }
            if (!((!this.cboMaKho.IsEmpty || !base.BtnF4Enabled) && base.Entity.dtInfo != null) || base.Entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }
            if (CoreCols.Is(CoreCols.GetString("MaKho", base.Entity.dtInfo.Rows[0]), this.cboMaKho.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(this.cboMaKho, this.g, base.IsNewForm);
        }


        /// <summary>
        /// Ignored in view mode or when no customer row is selected; otherwise the currency always
        /// follows the customer.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (base.Entity.IsViewMode)
            {
                return;
            }
            DataRow selectedRow = this.cboMaKH.SelectedRow;
            if (selectedRow == null)
            {
                return;
            }
            string MaBG = selectedRow["MaBG"].ToText();
            this.cboMaTien.SelectedValue = selectedRow["MaTien"].ToText();
            // The customer's price list is taken whenever the customer has one. Otherwise the
            // first price list is selected.
            if (string.IsNullOrEmpty(MaBG))
            {
                this.cboMaBG.SelectFirstItem();
            }
            else
            {
                this.cboMaBG.SelectedValue = MaBG;
            }
        }

        //Scan code serial
        private void filterSerial()
        {
            // Serial entry needs an item chosen in `cboHHSerial`. That item is applied to the
            // current grid row as if picked in the grid, and the serial box is cleared and focused
            // for the next scan.
            if (this.cboHHSerial.IsEmpty || this.cboHHSerial.SelectedValue == null || this.cboHHSerial.SelectedRow == null)
            {
                Msg.Info("Chưa chọn hàng hóa để quét serial! .", "");
                return;
            }

            DataRow dr = this.cboHHSerial.SelectedRow;
            this.sfBarcode_aaItemSelected(dr);
            this.txtSerial.Text = "";
            this.txtSerial.Focus();
        }

        /// <summary>
        /// Only Enter triggers the serial step.
        /// </summary>
        private void txtSerial_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            this.filterSerial();
        }

        //Xử lý Đề xuất vị trí kho ####################################
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            // Suggestions are requested for the grid's items, as listed by `colList`, dated now,
            // with an empty warehouse filter.
            string MaHang_ = g.colList("MaHang");
            DataTable data = Db.FetchTable("S01S_DeXuatViTriKho", new object[]
                {
                    "@DenNgay", System.Data.SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                    "@MaKho" , System.Data.SqlDbType.NVarChar, "",
                    "@MaHang", System.Data.SqlDbType.NVarChar, MaHang_,
                    "@chkShowMauSize", System.Data.SqlDbType.Bit, false,
                    "@chkDVTCW", System.Data.SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                    "@chkShowViTriKho", System.Data.SqlDbType.Bit, false,
                    "@chkNhomKho", System.Data.SqlDbType.Bit, true,
                    "@type", System.Data.SqlDbType.SmallInt, 0,
                    "@lang", System.Data.SqlDbType.NVarChar, CurrentUser.Language
                });
            // An empty result stops with a warning before any dialog opens.
            if (data.Rows.Count <= 0)
            {
                Msg.Warning("Hệ thống không có vi trí kho nào.", null);
                return;
            }
            // The dialog's pipe-separated header, width and field lists line up column by column;
            // a pick goes to `sfVitrikho_aaItemSelected`.
            FormSearch formSearch = new FormSearch();
            formSearch.aaItemSelected += new FormSearch.aaItemSelectedEventHandler(this.sfVitrikho_aaItemSelected);
            formSearch.WithOption("Chọn vị trí kho", "Mã kho (vị trí)|Tên kho (vị trí) | kho cha| SL tối đa| SL hiện có ", "100|250|100|50|50", "Code|Name|MaKhoCha|SoLuongToiDa|SoLuongHH")
                .WithTable(data).WithFilter("");
            formSearch.ShowDialog();
        }

        /// <summary>
        /// A picked location's `Code` becomes the current grid row's `MaKho` when it is non-empty.
        /// A null row shows a message instead. Redraw is restored in `finally` in every case.
        /// </summary>
        private void sfVitrikho_aaItemSelected(DataRow dr, bool Multi)
        {
            if (dr == null)
            {
                Msg.Info("Không tìm thấy kho phù hợp", "");
                return;
            }
            try
            {
                this.g.Redraw = false;
                string Code = CoreCols.GetString("Code", dr);
                if (!string.IsNullOrEmpty(Code))
                {
                    this.g.SetValue(this.g.Row, "MaKho", CoreCols.GetString("Code", dr));
                }
            }
            catch
            {
            }
            finally
            {
                this.g.Redraw = true;
            }
        }

        /// <summary>
        /// Opens the multi-item picker on a grid click only when the setting is on and the grid has
        /// no rows yet.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            if (!PosThietLap.AP_ChonNhieuMaHangChungTu || base.Entity.dtItem.Rows.Count > 0)
            {
                return;
            }
            FormSearchMaHang.ShowChonMaHangMua(this, new Action<DataRow[]>(rows =>
            {
                PosKhos.ChonMaHang_MuiltilKho(base.Entity.dtItem, rows, base.strID1, cboMaKho);
                TinhTongTien();
            }));
        }

        /// <summary>
        /// The receipt voucher is created from the grid's table, with a note carrying this
        /// voucher's `ID2`.
        /// </summary>
        private void btnCreate_PNK_Click(object sender, EventArgs e)
        {
            DataTable dtble = this.g.Table;
            PosKhos.Create_PNK(dtble, VCTypes.PhieuDeNghiNK, "Tạo từ đề nghị nk " + base.Entity.ID2);
        }


        protected override void Dispose(bool disposing)
        {
            // Releases the designer container's components before the base class disposes the
            // form.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Designer layout code. The serial text box and serial item combo are created hidden, and
        /// the serial box's Enter handler is wired here rather than in `Setupform`.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.grbSerial = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.scanBox = new EvteRo.BanHang.BanLeV2.PosScanBox();
            this.txtSerial = new PrineVo.TextEditor();
            this.cboHHSerial = new PrineVo.SydaraComboBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grbSerial.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 189);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 445);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grbSerial);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 403);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grbSerial, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 403);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.Location = new System.Drawing.Point(10, 38);
            this.g.Size = new System.Drawing.Size(1200, 337);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(32, 1);
            this.pnTop.Size = new System.Drawing.Size(1204, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 187);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new System.Drawing.Size(832, 395);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new System.Drawing.Point(841, 5);
            this.flpBottomRight.Size = new System.Drawing.Size(378, 393);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.aaLabelWidth = 150;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongTien.FormatType = PrineVo.AdaTxtFormat.NormalNumber;
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new System.Drawing.Point(886, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new System.Drawing.Size(341, 26);
            this.txtTongTien.TabIndex = 87;
            // 
            // txtTongSL
            // 
            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.aaLabelWidth = 150;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(535, 6);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.Size = new System.Drawing.Size(292, 26);
            this.txtTongSL.TabIndex = 88;
            // 
            // grbSerial
            // 
            this.grbSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbSerial.Controls.Add(this.lblTonKho);
            this.grbSerial.Controls.Add(this.scanBox);
            this.grbSerial.Controls.Add(this.txtSerial);
            this.grbSerial.Controls.Add(this.cboHHSerial);
            this.grbSerial.Location = new System.Drawing.Point(0, -4);
            this.grbSerial.Name = "grbSerial";
            this.grbSerial.Size = new System.Drawing.Size(1223, 40);
            this.grbSerial.TabIndex = 323;
            this.grbSerial.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.lblTonKho.Location = new System.Drawing.Point(505, 15);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(141, 16);
            this.lblTonKho.TabIndex = 10004;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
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
            // txtSerial
            // 
            this.txtSerial.aaForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.txtSerial.aaMultiline = false;
            this.txtSerial.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtSerial.BackColor = System.Drawing.Color.White;
            this.txtSerial.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.txtSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.txtSerial.Label = "Quét SeriNo";
            this.txtSerial.LabelHeight = 25;
            this.txtSerial.Location = new System.Drawing.Point(719, 10);
            this.txtSerial.MaxLength = 0;
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.PasswordChar = '\0';
            this.txtSerial.Size = new System.Drawing.Size(253, 26);
            this.txtSerial.TabIndex = 319;
            this.txtSerial.Visible = false;
            this.txtSerial.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtSerial_aaKeyDown);
            // 
            // cboHHSerial
            // 
            this.cboHHSerial.aaCodeWidth = 120;
            this.cboHHSerial.aaLabel = "Mã hàng";
            this.cboHHSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboHHSerial.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboHHSerial.BackColor = System.Drawing.Color.Transparent;
            this.cboHHSerial.Font = new System.Drawing.Font("Segoe UI", 11.75F);
            this.cboHHSerial.Label = "Mã hàng";
            this.cboHHSerial.Location = new System.Drawing.Point(973, 11);
            this.cboHHSerial.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboHHSerial.Name = "cboHHSerial";
            this.cboHHSerial.Size = new System.Drawing.Size(242, 25);
            this.cboHHSerial.TabIndex = 318;
            this.cboHHSerial.Visible = false;
            // 
            // S01F_PhieuDeNghiNK
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Name = "S01F_PhieuDeNghiNK";
            this.Text = "Đề nghị nhập kho";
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
            this.grbSerial.ResumeLayout(false);
            this.grbSerial.PerformLayout();
            this.ResumeLayout(false);

        }
    }

}

/*
 * Edits one count sheet: a header row (Entity.dtInfo row 0) bound to the attributed header
 * controls, and item rows (Entity.dtItem) shown in grid g. Lines arrive from a barcode scan
 * (cbBarcode_aaItemSelected), from a code picked inside the grid (sfBarcode_aaItemSelected), from
 * the current-stock button (btnTonKhoHT_Click into InputDataItem), or from a caller through
 * FromBaoCaoTon. Saving runs BeforeSave, where GetDataForSave stamps header and lines before
 * CheckDataBeforeSave validates them, then Save hands both tables to PosKhos.Save. TinhTongTien
 * rebuilds the two bottom totals from grid subtotals after adds and edits, and ReadOnlyMode writes
 * stale totals back to S01T_PhieuKiemKe_INFO. With lot/date management on, EditMode loads the lot
 * and item pairs that already have outbound movement, and g_BeforeEdit refuses edits on those
 * rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalriRo;
using EvteRo.Lookup;
using EvteRo.Lookup.Handlers;
using PrineVo;
using PrineVo.Core;
using PrineVo.Forms;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using WelteRex;
using C1.Win.C1FlexGrid;
using EvteRo.LotDate;
using ValvaTix;
using PrineVo.Core.DataFuncs;
using PrineVo.Controls;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// Overrides the SydaraFormChungTu hooks (PreEdit, BeforeSave, Save, NewMode, EditMode,
    /// ReadOnlyMode, TinhTongTien, FormatGrid); the MenuForm key matches the Name set in
    /// InitializeComponent.
    /// </summary>
    [MenuForm("S01F_PhieuKiemKe")]
    public class S01F_PhieuKiemKe : PrineVo.Forms.SydaraFormChungTu
    {
        /// <summary>
        /// Optional callback that NewMode invokes with this form, after the creating user and
        /// branch are filled and before SysList.Populate; when null, nothing runs.
        /// </summary>
        public Action<S01F_PhieuKiemKe> OnLoadPKK;

        /// <summary>
        /// Each FieldT/FieldB attribute names a header column, with its lookup type, label and
        /// width. At save time this warehouse goes into the header MaKho and into every line that
        /// has no warehouse of its own.
        /// </summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Label = "Kho hàng", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaKho { get; set; }

        /// <summary>
        /// Filters the stock loaded by btnTonKhoHT_Click. A change here also fires
        /// cboKhoNhap_aaItemChanged, which compares only the warehouse value.
        /// </summary>
        [FieldTLeft("NhomHang", typeof(LookupNhomHang), Label = "Nhóm hàng", Width = FieldWidth.Double)]
        public SydaraComboBox cboNhomHang { get; set; }

        [FieldTLeft("NguoiDaiDien", Label = "Người đại diện", Width = FieldWidth.Double)]
        public TextEditor txtNguoiDaiDien { get; set; }

        [FieldTLeft("MaNV", typeof(LookupNhanVien), Label = "NV kiểm kê", Width = FieldWidth.Double)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Triple)]
        public TextEditor txtGhiChu { get; set; }

        /// <summary>
        /// The voucher code must be non-empty and pass IsValidNhapMa on save. It is made read-only
        /// in both edit and read-only mode.
        /// </summary>
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Triple)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Triple)]
        public DateTimeEditor dtpNgayLap { get; set; }

        /// <summary>
        /// Required on save only when PosThietLap.IV_QuanLyTinhTrang_NK is set; both a value and a
        /// selected row must exist.
        /// </summary>
        [FieldTRight("TrangThaiCT", typeof(LookupTrangThaiKK), Label = "Trạng thái", Width = FieldWidth.Triple)]
        public SydaraComboBox cboTrangThaiCT { get; set; }

        [FieldBLeft("TenKiemKe", Label = "Tên KK", Width = FieldWidth.Triple)]
        public TextEditor txtTenKiemKe { get; set; }

        /// <summary>
        /// Filled with CurrentUser.EmpID in NewMode, and left enabled by SetEnableControl whatever
        /// IsEnable is.
        /// </summary>
        [FieldBLeft("MaNVLap", typeof(LookupNhanVien), Label = "NV Lập", Width = FieldWidth.Triple)]
        public SydaraComboBox cboMaNVLap { get; set; }

        [FieldBLeft("Field4", Label = "Field4", Width = FieldWidth.Triple)]
        public TextEditor txtField4 { get; set; }

        [FieldBLeft("Field5", Label = "Field5", Width = FieldWidth.Triple)]
        public TextEditor txtField5 { get; set; }

        /// <summary>
        /// When empty at save, the header MaTien falls back to ThamSoHeThong.DongTienNguyenTe. Its
        /// aaValueName becomes TyGia only under QLDaTienTe; otherwise TyGia is "1".
        /// </summary>
        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Triple)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("LoaiCT", Label = "Loại CT", Width = FieldWidth.Triple)]
        public TextEditor txtLoaiCT { get; set; }

        /// <summary>
        /// Read-only; NewMode fills it from CurrentUser.MaCNBP.
        /// </summary>
        [FieldBRightReadOnly("MaCNBP", Label = "Mã CNBP", Width = FieldWidth.Triple)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Triple)]
        public AdaCheckBox chkKhoaSo { get; set; }

        /// <summary>
        /// Must not be empty on save. It receives focus on that error only when the code field has
        /// no error of its own.
        /// </summary>
        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Triple)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [FieldBRight("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Triple)]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// Opens a blank sheet: no ID1, type "PKK", not a copy.
        /// </summary>
        public S01F_PhieuKiemKe() : this("", "PKK", false)
        {
        }

        /// <summary>
        /// ID1 and copy go to KiemKeKhoEntity, which loads or prepares the sheet; LoaiCT only fills
        /// txtLoaiCT here. GetDataForSave still defaults the header LoaiCT to "PKK" if it is blank.
        /// </summary>
        public S01F_PhieuKiemKe(string ID1 = "", string LoaiCT = "PKK", bool copy = false)
        {
            InitializeComponent();
            this.txtLoaiCT.Text = LoaiCT;
            this.cboBarcode.aaAcceptNextControl = false;

            this.entity = new KiemKeKhoEntity(ID1, copy);
        }

        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var listBtn = base.GetToolbarButtons();
            // Appended after the base buttons; loads current stock lines through
            // btnTonKhoHT_Click.
            listBtn.Add(ButtonEvent.WithClick("btnTonKhoHT", "Lấy tồn kho hiện tại", new EventHandler(this.btnTonKhoHT_Click)));
            return listBtn;
        }
        /// <summary>
        /// Editing is refused while entity.CheckKhoaSo reports true. New sheets are checked against
        /// the same rule in BeforeSave instead.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
                return false;
            return true;
        }
        /// <summary>
        /// GetDataForSave runs first, so every check below sees the stamped header and lines.
        /// base.BeforeSave runs once early with its result discarded, and again at the end as the
        /// returned result. The CheckKhoaSo test applies only to new forms, because existing ones
        /// are gated by PreEdit.
        /// </summary>
        protected override bool BeforeSave()
        {
            GetDataForSave();
            base.BeforeSave();
            if (this.IsNewForm && entity.CheckKhoaSo())
                return false;
            var msg = CheckDataBeforeSave();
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
        /// Delete is skipped while CheckKhoaSo is true. Otherwise PosKhos.DeletePKK gets the
        /// internal ID1, the visible code and DoClose, and the totals are recomputed afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
                return;
            PosKhos.DeletePKK(strID1, txtID2.Text, DoClose);
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // Copies are taken so that renaming them to Info and Item, as the report expects,
            // leaves the entity's own tables and names untouched.
            var dtInfo = this.Entity.dtInfo.Copy();
            var dtItem = this.Entity.dtItem.Copy();
            dtInfo.TableName = "Info";
            dtItem.TableName = "Item";

            this.ShowReportWithMeta(this, new DataSet() { Tables = { dtInfo, dtItem } }, this.Name,
                new ReportRequest { TableCompany = "Company" });
        }

        protected override void Setupform()
        {
            // tonKhoNow ties lblTonKho, grid g and the warehouse combo together for the stock
            // readout.
            tonKhoNow.Setup(lblTonKho, g, cboMaKho);

            this.cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            this.cboNhomHang.LookupKey = typeof(LookupNhomHang);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            this.cboMaKho.LookupKey = typeof(LookupKho);
            this.cboMaTien.LookupKey = typeof(LookupTyGia);
            this.cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiKK);
            // Default quantity for each scan; cbBarcode_aaItemSelected resets it to 1 after every
            // added line.
            this.txtSoLuong.NumValue = 1;
            this.grbSerial.Visible = true;
            this.cboBarcode.Visible = true;
            this.cboBarcode.CurrentGrid = this.g;
            this.cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            // Two selection paths exist: the scanner box appends a new row, while the grid's code
            // combo fills the current row through sfBarcode_aaItemSelected.
            this.cboBarcode.OnSelectedItem = this.cbBarcode_aaItemSelected;
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, this.sfBarcode_aaItemSelected);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");

            // The GiaVon column edits through a price-history lookup, which is always given an
            // empty @MaKH.
            this.g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia",
                    cbo => { cbo.AddParams("@MaKH", SqlDbType.NVarChar, ""); });

            // Warehouse and group changes share one handler, which acts only when the warehouse
            // value differs from the header.
            this.cboMaKho.aaItemChanged += this.cboKhoNhap_aaItemChanged;
            this.cboNhomHang.aaItemChanged += this.cboKhoNhap_aaItemChanged;
            this.txtGhiChu.aaKeyDown += new aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
        }

        protected override List<FieldCategory> GetPanels()
        {
            // Panels are laid out in this order: left, right, bottom, more.
            return new List<FieldCategory> {FieldCategory.Left, FieldCategory.Right, FieldCategory.Bottom, FieldCategory.More};
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            // cboMaNVLap stays enabled even when the rest of the form is disabled; the null check
            // guards calls made before the property is set.
            if(this.cboMaNVLap != null)
            {
                cboMaNVLap.Enabled = true;
            }     
            // The money total is display-only and is always recomputed by TinhTongTien. The
            // quantity box ends up editable.
            txtTongTienHang.AllowEdit = false;
            txtSoLuong.AllowEdit = false;
            txtSoLuong.AllowEdit = true;
            txtSoLuong.AllowEdit = true;
            // These quick buttons follow the form's enabled state.
            this.QuickButtonEnabled("btnCreatePXK", IsEnable);
            this.QuickButtonEnabled("btnTaoPXNPL", IsEnable);
        }

        /// <summary>
        /// Builds one warning text; an empty result means the sheet may be saved. num records which
        /// control to focus, and the first failure wins. For example, with the code blank and
        /// NgayHT blank, num becomes 1 and txtID2 gets focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string str = "";
            int num = 0;
            if (PosThietLap.IV_QuanLyTinhTrang_NK && (StringUtils.IsNullOrEmpty(this.cboTrangThaiCT.SelectedValue) || this.cboTrangThaiCT.SelectedRow == null))
            {
                str += "Bạn phải chọn trạng thái chứng từ.\r\n";
            }
            if (this.txtID2.IsEmpty)
            {
                str += "Chưa nhập mã phiếu.\r\n";
                num = 1;
            }
            string msgMa = string.Empty;
            if (!this.txtID2.IsValidNhapMa(ref msgMa))
            {
                str += string.Concat("Mã phiếu ", msgMa, "\r\n");
                if (num == 0)
                {
                    num = 1;
                }
            }
            // Counts rows of this.dtItem directly, without the CanAccess filter used in the loop
            // below.
            if (!(this.dtItem.Rows.Count > 0))
            {
                str += "Chưa nhập hàng hoá.\r\n";
            }
            if (this.dtpNgayHT.IsEmpty)
            {
                // This message has no trailing line break, so any text appended after it runs on.
                str = string.Concat(str, "Ngày HT không được để trống.");
                if (num == 0)
                {
                    num = 2;
                }
            }
            switch (num)
            {
                case 1:
                    {
                        this.txtID2.Focus();
                        break;
                    }
                case 2:
                    {
                        this.dtpNgayHT.Focus();
                        break;
                    }
                case 3:
                    {
                        this.cboMaKho.Focus();
                        break;
                    }
            }
            // Stops at the first accessible line that has a MaHang but no MaDVT, and returns the
            // messages gathered so far plus that item code.
            foreach (DataRow rItem in this.Entity.dtItem.Rows)
            {
                if (!rItem.CanAccess())
                    continue;

                if (string.IsNullOrEmpty(rItem["MaDVT"].ToText("")) && !string.IsNullOrEmpty(rItem["MaHang"].ToText("")))
                {

                    str = str + "Chưa chọn đơn vị tính cho mã hàng " + rItem["MaHang"].ToText("");
                    return str;
                }
            }
            return str;
        }

        /// <summary>
        /// Stamps header and lines before validation and save. For lines, the visibility of the
        /// grid's MaKho column decides the rule: a visible column keeps per-line warehouses and
        /// fills only blanks from the combo, while a hidden column forces every line to the header
        /// warehouse.
        /// </summary>
        private void GetDataForSave()
        {
            // The header row must already exist; Rows[0] throws if dtInfo is empty.
            this.Entity.dtInfo.Rows[0]["Huy"] = 0;
            this.Entity.dtInfo.Rows[0]["MaKho"] = this.cboMaKho.SelectedValue;
            if (StringUtils.IsNullOrEmpty(this.Entity.dtInfo.Rows[0].GetString(Cols.LoaiCT)))
            {
                this.Entity.dtInfo.Rows[0]["LoaiCT"] = ("PKK");
            }
            if (this.cboMaTien.IsEmpty)
            {
                this.Entity.dtInfo.Rows[0]["MaTien"] = PrineVo.ThamSoHeThong.DongTienNguyenTe;
            }
            // The rate is written as the combo's display value or the literal "1", not a number
            // parsed here.
            this.Entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe
                ? this.cboMaTien.aaValueName
                : ("1");
            bool visible = this.g.Cols[Cols.MaKho].Visible;
            // In the lot branch, line ID1 comes from strID1; in the other branch it comes from the
            // entity's ID1.
            if (PosThietLap.IsQLLotDate)
            {
                var cache = new Dictionary<string, string>();
                int seq = 1;
                foreach (DataRow rItem in this.Entity.dtItem.Rows)
                {
                    if (!rItem.CanAccess())
                        continue;
                    rItem[Cols.ID1] = this.strID1;
                    rItem[Cols.LoaiNX] = 0;
                    rItem[Cols.Huy] = 0;
                    if (visible)
                    {
                        if (string.IsNullOrEmpty(rItem[Cols.MaKho].ToText("")))
                        {
                            rItem[Cols.MaKho] = this.cboMaKho.SelectedValue;
                        }
                    }
                    else
                    {
                        rItem[Cols.MaKho] = this.Entity.dtInfo.Rows[0]["MaKho"];
                    }

                    // seq carries over between rows: it starts at 1 and each call returns the next
                    // value, so a second row without a lot continues from where the first left
                    // off. cache is shared across the loop.
                    seq = LotDateHelper.FillIdLotIfEmpty(rItem, seq, this.g.FindComboByColName(Cols.MaBienThe).DataSource, ((FormEntity)this.entity).ID2, cache);
                    // A missing expiry, or one equal to DateTime.MinValue, defaults to the sheet's
                    // NgayLap.
                    if (StringUtils.IsNullOrEmpty(rItem.GetString(Cols.HanDung)) ||
                        Convert.ToDateTime(rItem.GetDateTime(Cols.HanDung)) == DateTime.MinValue)
                        rItem.SetValue("HanDung", this.dtpNgayLap.Value);
                    rItem.SetValue(Cols.TenHang2, rItem.GetString(Cols.TenHang));
                }
            }
            else
            {
                foreach (DataRow rItem in this.Entity.dtItem.Rows)
                {
                    if (!rItem.CanAccess())
                        continue;
                    rItem[Cols.ID1] = ((FormEntity)this.entity).ID1;
                    rItem[Cols.LoaiNX] = 0;
                    rItem[Cols.Huy] = 0;
                    if (visible)
                    {
                        if (string.IsNullOrEmpty(rItem[Cols.MaKho].ToText("")))
                        {
                            rItem[Cols.MaKho] = this.cboMaKho.SelectedValue;
                        }
                    }
                    else
                    {
                        rItem[Cols.MaKho] = this.Entity.dtInfo.Rows[0]["MaKho"];
                    }
                }
            }
        }

        protected override void Save(DbExecutor db)
        {
            // Persists header and lines together through the caller's DbExecutor, so both are
            // written under the same executor.
            PosKhos.Save(this.Entity.dtInfo, this.Entity.dtItem, db);
        }

        protected override void FormatGrid()
        {
            // The grid is named after the form, and that name keys SetFormatGrid's stored layout.
            string str = this.Name;
            this.g.Options.GridName = str;
            this.g.Name = str;
            this.g.SetFormatGrid(str, 0);
            PrineVo.SydaraNumber.SetFormatThanhTien(new PrineVo.SydaraNumber[]
            {
                this.txtTongTienHang
            });
            PrineVo.SydaraNumber.SetFormatSoLuong(new PrineVo.SydaraNumber[]
            {
            this.txtTongChenhLech
            });
        }

        /// <summary>
        /// The quantity total takes the grid subtotal of SoLuong, and the money total takes that of
        /// ThanhTien. Both are recomputed from the grid rather than adjusted incrementally.
        /// </summary>
        protected override void TinhTongTien()
        {
            this.txtTongChenhLech.NumValue = this.g.GetSubTotal(Cols.SoLuong);
            this.txtTongTienHang.NumValue = this.g.GetSubTotal(Cols.ThanhTien);
        }

        /// <summary>
        /// Used by btnTonKhoHT_Click. It copies each input row into a new item row by the input's
        /// column names, then overrides price and amount with 0. A null table adds nothing.
        /// </summary>
        private void InputDataItem(DataTable dtbInput)
        {
            if (dtbInput == null)
                return;
            List<string> columns = PrineVo.DataUtil.GetColumns(dtbInput);
            IEnumerator enumerator = dtbInput.Rows.GetEnumerator();
            while (enumerator.MoveNext())
            {
                DataRow dataRow = (DataRow)enumerator.Current;
                DataRow dataRow2 = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dataRow, dataRow2, columns);
                var dvt = PosUIHelper.SetDvt(dataRow, dataRow2, "DVT");

                dataRow2[Cols.DVT] = dvt;
                // A row's own warehouse and warehouse name are kept; otherwise both come from the
                // header combo.
                if (!string.IsNullOrEmpty(dataRow[Cols.MaKho].ToText("")))
                {
                    dataRow2.SetValue(Cols.MaKho, dataRow.GetString(Cols.MaKho));
                    dataRow2.SetValue(Cols.TenKho, dataRow.GetString(Cols.TenKho));
                }
                else
                {
                    dataRow2.SetValue(Cols.MaKho, this.cboMaKho.SelectedValue);
                    dataRow2.SetValue(Cols.TenKho, this.cboMaKho.SelectedName);
                }
                dataRow2.SetValue(Cols.GiaVon, 0);
                dataRow2.SetValue(Cols.ThanhTien, 0);
                dataRow2.SetValue(Cols.GhiChu, "Được tạo từ báo cáo tồn");
                dataRow2.SetValue(Cols.LoaiNX, 0);
                dataRow2.SetValue(Cols.STTien, 0);
                dataRow2.SetValue(Cols.Huy, 0);
                dataRow2.SetValue(Cols.ID1, this.strID1);
                this.Entity.dtItem.Rows.Add(dataRow2);
            }
        }


        protected override void NewMode()
        {
            // New sheets start with the current user as creator and the user's branch. OnLoadPKK
            // can then adjust the form before SysList.Populate runs.
            this.cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            this.txtMaCNBP.Text = CurrentUser.MaCNBP;
            OnLoadPKK?.Invoke(this);
            SysList.Populate(this);
        }

        /// <summary>
        /// Public entry for building lines from a stock report; colSoLuong names the quantity
        /// column, and defaults to SLTon. The unit cost is computed from the signed values before
        /// the quantity is made positive. For example, SLTon -4 with TienTon -100000 gives GiaVon
        /// RoundSoTien(25000), SoLuong 4 and ThanhTien 100000. A zero quantity gives cost 0.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput, string colSoLuong = "SLTon")
        {
            if (dtbInput == null)
                return;
            this.Entity.drInfo.SetValue(Cols.GhiChu, "Tạo từ báo cáo tồn kho");
            List<string> columns = PrineVo.DataUtil.GetColumns(dtbInput);
            IEnumerator enumerator = dtbInput.Rows.GetEnumerator();
            while (enumerator.MoveNext())
            {
                DataRow dataRow = (DataRow)enumerator.Current;
                DataRow dataRow2 = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(dataRow, dataRow2, columns);
                string dvt = PosUIHelper.SetDvt(dataRow, dataRow2, "DVT");
                // Only MaKho is defaulted here; TenKho keeps whatever CopyRow copied.
                if (StringUtils.IsNullOrEmpty(dataRow.GetString(Cols.MaKho)))
                {
                    dataRow2.SetValue(Cols.MaKho, this.cboMaKho.SelectedValue);
                }
                // The row's variant code is taken from the source MaHang.
                dataRow2.SetValue(Cols.MaBienThe, dataRow.GetString(Cols.MaHang));
                double num = dataRow.GetDouble(colSoLuong);
                double num2 = dataRow.GetDouble(Cols.TienTon);
                double num3 = num == 0.0 ? 0.0 : NumUtils.RoundSoTien(num2/num);
                if (num < 0.0)
                {
                    num = -1.0 * num;
                }
                dataRow2.SetValue(Cols.SoLuong, num);
                dataRow2.SetValue(Cols.GiaVon, num3);
                dataRow2.SetValue(Cols.ThanhTien, num2 * -1.0);
                dataRow2.SetValue(Cols.GhiChu, "Được tạo từ báo cáo tồn");
                dataRow2.SetValue(Cols.LoaiNX, 0);
                dataRow2.SetValue(Cols.STTien, 0);
                dataRow2.SetValue(Cols.Huy, 0);
                dataRow2.SetValue(Cols.ID1, this.strID1);
                this.Entity.dtItem.Rows.Add(dataRow2);
            }
        }

        /// <summary>
        /// Compares the shown money total with the grid subtotal. When they differ, both totals are
        /// recomputed and, for a saved sheet with a non-empty ID1, written straight into the header
        /// table with parameters.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            double w = this.g.GetSubTotal(Cols.ThanhTien);
            if (this.txtTongTienHang.NumValue != w)
            {
                this.TinhTongTien();
                if (!string.IsNullOrEmpty(this.Entity.ID1))
                {
                    string text = @"
                        UPDATE S01T_PhieuKiemKe_INFO
                        SET TongTienHang = @TongTienHang,
                            TongChenhLech = @TongChenhLech
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(text,
                        "@TongTienHang", SqlDbType.Float, this.txtTongTienHang.NumValue,
                        "@TongChenhLech", SqlDbType.Float, this.txtTongChenhLech.NumValue,
                        "@ID1", SqlDbType.NVarChar, this.Entity.ID1);
                }
            }
        }

        protected override void EditMode()
        {
            // The code cannot be changed once the sheet exists. Lot locks are reloaded every time
            // edit mode starts.
            txtID2.AllowEdit = false;
            DoLockLotDateMaHang();
        }

        /// <summary>
        /// Defaults for a fresh grid row: header warehouse and name, this sheet's ID1, zero
        /// quantity, cost and amount, STTien false, and LoaiNX 0.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        { 
            g[g.Row, Cols.MaKho] = cboMaKho.SelectedValue;
            g[g.Row, Cols.TenKho] = cboMaKho.SelectedName;
            g[e.Row, Cols.ID1] = strID1;
            g[e.Row, Cols.SoLuong] = 0;
            g[e.Row, Cols.GiaVon] = 0;
            g[e.Row, Cols.ThanhTien] = 0;
            g[e.Row, Cols.STTien] = false;
            g[e.Row, Cols.LoaiNX] = 0;
        }

        /// <summary>
        /// Redraw is suspended while the row is recalculated. The finally block recomputes totals
        /// and restores drawing even if a helper throws.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                this.g.Redraw = false;
                string text = g.Cols[e.Col].Name;
                // The first recalculation happens only when PosUIHelper.gAfterEdit reports a
                // change; the finally block recalculates again regardless.
                if (PosUIHelper.gAfterEdit(g))
                {
                    this.TinhTongTien();
                }
                LotDateHelper.AfterEditNhap(g, text);
                
                // A quantity edit also refreshes the unit-conversion binding from quyCachStore.
                if (TalriRo.Cols.SoLuong.Equals(text))
                {
                    quyCachStore.BindDvtQuyDoi(g);
                }
            }
            finally
            {
                this.TinhTongTien();
                this.g.Redraw = true;
            }
        }

        /// <summary>
        /// Runs only with lot/date management on. The query keeps only lot and item pairs that have
        /// a matching 'Xuat' row, because the WHERE clause on b drops unmatched left-join rows.
        /// Each pair becomes a key such as "L01_A" for lot L01 and item A, which g_BeforeEdit
        /// checks.
        /// </summary>
        private void DoLockLotDateMaHang()
        {
            if (!PosThietLap.IsQLLotDate)
                return;
            g.DrawMode = DrawModeEnum.OwnerDraw;
            string str =
            @"SELECT Code=a.IdLot,Name=a.MaBienThe,STT=sum(b.SLXuat)
FROM  (
SELECT IdLot,MaBienThe  FROM S01T_PhieuNXCKho_ITEM WHERE id1= @ID1
) a LEFT JOIN dbo.S10T_SoHangHoa b ON a.IdLot=b.IdLot AND a.MaBienThe = b.MaHang
where b.LoaiNX = 'Xuat'
GROUP BY a.IdLot,a.MaBienThe";

            var query = Db.Query<CodeNameItem>(str, "@ID1", SqlDbType.NVarChar, entity.ID1);


            listIdLot = query.Select(c => c.Code + "_" + c.Name).ToHashSet();
        }
        
        /// <summary>
        /// Handles a scanned or picked code by appending one new line; a null row is ignored. The
        /// quantity comes from txtSoLuong, and anything not above zero becomes 1, so 0 gives 1 and
        /// 2.5 stays 2.5. The cost is taken from the item's GiaBanSi.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            try
            {
                string text5 = dr.GetString(Cols.Code);
                g.Redraw = false;
                double num6 = txtSoLuong.NumValue;
                num6 = ((num6 <= 0.0) ? 1.0 : num6);
                DataRow dataRow = this.Entity.dtItem.NewRow();
                dataRow.SetValue(Cols.MaBienThe, text5);
                dataRow.SetValue(Cols.MaBarCode, dr.GetString(Cols.MaBarCode));
                dataRow.SetValue(Cols.TenHang, dr.GetString(Cols.Name));
                dataRow.SetValue(Cols.MaHang, dr.GetString(Cols.MaHang));
                dataRow.SetValue(Cols.TenHang2, dr.GetString(Cols.Name));
                dataRow.SetValue(Cols.TenQuyCach, dr.GetString("QuiCach"));
                dataRow.SetValue(Cols.GhiChu, dr.GetString(Cols.MoTa));
                PosUIHelper.SetDvt(dr, dataRow, "DVT");
                if (PosThietLap.IsQLSizeItem)
                    dataRow.SetValue(Cols.TenSize, dr.GetString(Cols.TenSize));
                if (PosThietLap.IsQLColorItem)
                    dataRow.SetValue(Cols.TenMau, dr.GetString(Cols.TenMau));
                var giavon = dr.GetDouble(Cols.GiaBanSi);
                dataRow.SetValue(Cols.GiaVon, giavon);
                // LookupKho.SetMaKho may fill the warehouse from the item; if it stays blank, the
                // header warehouse and its name are used.
                LookupKho.SetMaKho(dataRow, text5, cboMaKho);
                if (string.IsNullOrEmpty(dataRow[Cols.MaKho].ToText("")))
                {
                    dataRow["MaKho"] = cboMaKho.SelectedValue;
                    dataRow["TenKho"] = cboMaKho.aaValueName;
                }
                // Under catch weight, one catch-weight unit is recorded, and the quantity equals
                // the item's HSQDCW factor instead of the typed quantity.
                if (PosThietLap.IsQLCatchWeight)
                {
                    double n15 = dr.GetDouble(Cols.HSQDCW);
                    dataRow.SetValue(Cols.SoLuongCW, 1);
                    dataRow.SetValue(Cols.HSQDCW, n15);
                    dataRow.SetValue(Cols.SoLuong, n15);
                }
                else
                {
                    dataRow.SetValue(Cols.SoLuong, num6);
                }
                dataRow.SetValue(Cols.Huy, 0);
                dataRow.SetValue(Cols.ID1, this.Entity.ID1);
                this.Entity.dtItem.Rows.Add(dataRow);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                this.TinhTongTien();
            }
            // Focus returns to the scanner so the next code can be scanned without a click.
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }


        /// <summary>
        /// Fills the current grid row from a code picked in the grid: price into GiaVon, unit,
        /// catch-weight unit and warehouse. It then moves editing to SoLuong and shows stock for
        /// the code, using the row's warehouse or, when that is blank, the header warehouse.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            PosUIHelper.Binding_AfterSfBarCodeMua(this.g, dr, "GiaVon");
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWMua(g, g.Row, dr);
            LookupKho.SetMaKho(this.g, this.g.EditorText, this.cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, Cols.SoLuong);
            var barcode = dr.GetString(Cols.Code);
            var maKho = StringUtils.IsNullOrEmpty(dr.GetString(Cols.MaKho)) ? cboMaKho.SelectedValue : dr.GetString(Cols.MaKho);
            if (!string.IsNullOrEmpty(barcode))
            {
                this.lblTonKho.ShowTonKho(barcode,maKho);
            }
        }
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            // PosKhos.TinhXuatNVL derives the issue lines from the count lines. The new voucher
            // form is opened non-modally and carries this sheet's code.
            var dtItemSource = PosKhos.TinhXuatNVL(this.Entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dtItemSource).Show();
        }
        

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(this.g, e);
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            // The export info comes from the header with its date parts, an amount-in-words value
            // built from TongTien, and NgayHT taken from the picker.
            var exportInfo = ExportTableBuilder
               .WithInfo(this.Entity.dtInfo)
               .WithNgayThangNam(0)
               .WithTienBangChu(0, "TongTien")
               .WithSetValue("NgayHT", this.dtpNgayHT.Value).Build();
            // Writes company, header and items into a copy of the workbook template named after
            // this form.
            XlsxExporter pageSetup = new XlsxExporter("S01F_PhieuKiemKe.xlsx");
            pageSetup.ExportCompany();
            pageSetup.ExportInfo(exportInfo);
            pageSetup.ExportItems(this.Entity);
            pageSetup.Save();
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            // Enter in the note box jumps to the first non-fixed grid cell; '\0' starts editing
            // with no typed character.
            this.g.StartEditing(this.g.Rows.Fixed, this.g.Cols.Fixed, '\0');
        }

        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            // Ignored in view mode, when the warehouse is cleared while F4 is enabled, or when
            // there is no header row.
            if (this.Entity.IsViewMode || (this.cboMaKho.IsEmpty && this.BtnF4Enabled) || this.Entity.dtInfo == null || this.Entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }
            // No work is done when the header already holds the selected warehouse, so reselecting
            // the same one does nothing.
            if (this.Entity.dtInfo.Rows[0].GetString(Cols.MaKho).Is(this.cboMaKho.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(this.cboMaKho, this.g, this.IsNewForm);
        }

        private void cboBarcode_aaItemChanged(object sender, EventArgs e)
        {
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
            // Renamed before InputDataItem copies the rows, since that copy goes by the input
            // table's column names.
            dt.Columns["TonLT"].ColumnName = "SLTon";
            this.InputDataItem(dt);
            // Grid formatting and totals are refreshed after the new lines are added.
            this.g.AfterFormat();
            this.TinhTongTien();
        }

        private void btnCreatePXK_Click(object sender, EventArgs e)
        {
            DataTable table = this.g.Table;
            // The whole grid table is passed along with VCTypes.PhieuNhapKho and a note that ends
            // with this sheet's ID2.
            PosKhos.Create_PXK(table, VCTypes.PhieuNhapKho, "Tạo từ phiếu nhập kho " + this.Entity.ID2);
        }
        /// <summary>
        /// Holds "IdLot_MaBienThe" keys filled by DoLockLotDateMaHang; while it is empty, no row is
        /// locked.
        /// </summary>
        HashSet<string> listIdLot = new HashSet<string>();
        /// <summary>
        /// When a row's lot and variant pair has outbound movement, the edit is cancelled, the row
        /// is marked non-editable for the rest of the session, and a warning names the item and
        /// lot.
        /// </summary>
        private void g_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (!PosThietLap.IsQLLotDate)
                return;
            if (listIdLot.Count <= 0)
                return;
            string mahang = g.GetString(Cols.MaBienThe, e.Row);
            string idLot = g.GetString(Cols.IdLot, e.Row);
            if (listIdLot.Contains(idLot + "_" + mahang))
            {
                g.SetStyleRow(g.Rows[e.Row].Index, 0);
                e.Cancel = true;

                g.Rows[e.Row].AllowEditing = false;
                Msg.Warning($"Mã [{mahang}] số lot [{idLot} đã phát sinh xuất kho, không được sửa");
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the barcode strip (grbSerial holding cboBarcode, txtSoLuong and lblTonKho) above
        /// the grid, adds the bottom total boxes, and hooks the grid's BeforeEdit, AfterEdit,
        /// ValidateEdit, AfterAddRow and Click events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtSoLuong = new PrineVo.SydaraNumber();
            this.txtTongTienHang = new PrineVo.SydaraNumber();
            this.txtTongChenhLech = new PrineVo.SydaraNumber();
            this.cboBarcode = new PrineVo.BarcodeTextBox();
            this.grbSerial = new System.Windows.Forms.GroupBox();
            this.lblTonKho = new PrineVo.Controls.StatusLabel();
            this.txtTongTonLT = new PrineVo.SydaraNumber();
            this.txtTongTonTT = new PrineVo.SydaraNumber();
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
            this.pnlBottom.Controls.Add(txtTongTonTT);
            this.pnlBottom.Controls.Add(this.txtTongTonLT);
            this.pnlBottom.Controls.Add(this.txtTongChenhLech);
            this.pnlBottom.Controls.Add(this.txtTongTienHang);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongChenhLech, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTonLT, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTonTT, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 192);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 442);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grbSerial);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 400);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grbSerial, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 400);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.aaColNotNull = "MaHang,ID1";
            this.g.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Automatic;
            this.g.Location = new System.Drawing.Point(0, 38);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new System.Drawing.Size(1223, 368);
            this.g.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_BeforeEdit);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new System.EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new System.Drawing.Point(29, 1);
            this.pnTop.Size = new System.Drawing.Size(1207, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new System.Drawing.Point(251, 190);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);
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
            this.txtSoLuong.Location = new System.Drawing.Point(424, 10);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new System.Drawing.Size(69, 26);
            this.txtSoLuong.TabIndex = 159;
            this.txtSoLuong.Tag = "N";
            // 
            // txtTongTienHang
            // 
            this.txtTongTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienHang.aaLabelWidth = 150;
            this.txtTongTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienHang.FormatType = PrineVo.AdaTxtFormat.Amount;
            this.txtTongTienHang.Label = "T.GT chênh lệch";
            this.txtTongTienHang.Location = new System.Drawing.Point(930, 5);
            this.txtTongTienHang.Name = "txtTongTienHang";
            this.txtTongTienHang.Size = new System.Drawing.Size(297, 26);
            this.txtTongTienHang.TabIndex = 87;
            // 
            // txtTongChenhLech
            // 
            this.txtTongChenhLech.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongChenhLech.aaLabelWidth = 170;
            this.txtTongChenhLech.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongChenhLech.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongChenhLech.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongChenhLech.BackColor = System.Drawing.Color.Transparent;
            this.txtTongChenhLech.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongChenhLech.Label = "Tổng SL chênh lệch";
            this.txtTongChenhLech.Location = new System.Drawing.Point(625, 6);
            this.txtTongChenhLech.Name = "txtTongChenhLech";
            this.txtTongChenhLech.Size = new System.Drawing.Size(292, 26);
            this.txtTongChenhLech.TabIndex = 88;
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaAcceptNextControl = false;
            this.cboBarcode.aaCodeWidth = 250;
            this.cboBarcode.aaLabel = "Quét Barcode / QR Code";
            this.cboBarcode.aaLabelWidth = 180;
            this.cboBarcode.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboBarcode.BackColor = System.Drawing.Color.White;
            this.cboBarcode.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboBarcode.Label = "Quét Barcode / QR Code";
            this.cboBarcode.Location = new System.Drawing.Point(4, 9);
            this.cboBarcode.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboBarcode.Name = "cboBarcode";
            this.cboBarcode.Size = new System.Drawing.Size(419, 27);
            this.cboBarcode.TabIndex = 10002;
            this.cboBarcode.aaItemChanged += new System.EventHandler(this.cboBarcode_aaItemChanged);
            // 
            // grbSerial
            // 
            this.grbSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grbSerial.Controls.Add(this.lblTonKho);
            this.grbSerial.Controls.Add(this.cboBarcode);
            this.grbSerial.Controls.Add(this.txtSoLuong);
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
            // txtTongTonLT
            // 
            this.txtTongTonLT.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTonLT.aaLabelWidth = 170;
            this.txtTongTonLT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTonLT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTonLT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTonLT.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTonLT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTonLT.Label = "T.SL tồn phần mềm";
            this.txtTongTonLT.Location = new System.Drawing.Point(19, 6);
            this.txtTongTonLT.Name = "txtTongTonLT";
            this.txtTongTonLT.Size = new System.Drawing.Size(292, 26);
            this.txtTongTonLT.TabIndex = 88;
            // 
            // txtTongTonTT
            // 
            this.txtTongTonTT.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTonTT.aaLabelWidth = 170;
            this.txtTongTonTT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTonTT.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTonTT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTonTT.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTonTT.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTonTT.Label = "Tổng SL tồn Thực tế";
            this.txtTongTonTT.Location = new System.Drawing.Point(317, 6);
            this.txtTongTonTT.Name = "txtTongTonTT";
            this.txtTongTonTT.Size = new System.Drawing.Size(294, 26);
            this.txtTongTonTT.TabIndex = 88;
            // 
            // S01F_PhieuKiemKe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1240, 672);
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
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grbSerial.ResumeLayout(false);
            this.grbSerial.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
        private SydaraNumber txtSoLuong;
        private SydaraNumber txtTongTienHang;
        private SydaraNumber txtTongChenhLech;
        private GroupBox grbSerial;
        private BarcodeTextBox cboBarcode;
        /// <summary>
        /// Unit-conversion data that g_AfterEdit uses when a quantity changes.
        /// </summary>
        private MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        private StatusLabel lblTonKho;
        /// <summary>
        /// Current-stock helper wired to lblTonKho, the grid and the warehouse combo in Setupform.
        /// </summary>
        TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        private IContainer components = null;
        private SydaraNumber txtTongTonTT;
        private SydaraNumber txtTongTonLT;
    }
}

/*
 * Windows Forms screen for a stock-count voucher, in which a header row (Entity.dtInfo) is bound
 * to the attributed controls and item lines (Entity.dtItem) are edited in grid g. Lines arrive by
 * barcode scan (cbBarcode_aaItemSelected), by the grid's item combo (sfBarcode_aaItemSelected),
 * from a stock query (btnTonKhoHT_Click into InputDataItem) or through the public FromBaoCaoTon.
 * On save, BeforeSave first fills keys and warehouses into every row (GetDataForSave), then
 * validates, and Save hands both tables to PosKhos.Save. When lot management is on, EditMode loads
 * the lot/item pairs that already have export movements into listIdLot, and g_BeforeEdit refuses
 * edits on those rows. Totals in the bottom panel are always recomputed from grid subtotals by
 * TinhTongTien, and ReadOnlyMode writes them back to the database when they drift.
 */
using TalriRo;
using WelteRex;
using TalriRoEngine;
using PrineVo;
using PrineVo.Core;
using PrineVo.Core.DataFuncs;
using PrineVo.Core.LoadConfig;
using PrineVo.Forms;
using static PrineVo.Views;
using ValvaTix;
using EvteRo.Banha;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using C1.Win.C1FlexGrid;
using Newtonsoft.Json;
using Pos_KhoTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    /// <summary>
    /// The menu key matches the form Name set in InitializeComponent, and that Name is also used as
    /// the grid format name and the report name.
    /// </summary>
    [MenuForm("S01F_PhieuKiemKe")]
    public class S01F_PhieuKiemKe : SydaraFormChungTu
    {
        /// <summary>
        /// Optional hook that NewMode invokes with this form before SysList.Populate runs; when it
        /// is null, nothing is invoked.
        /// </summary>
        public Action<S01F_PhieuKiemKe> OnLoadPKK;

        /// <summary>
        /// Quantity applied to each barcode scan: values at or below zero count as 1, and the box
        /// is reset to 1 after every scan.
        /// </summary>
        private SydaraNumber txtSoLuong;
        /// <summary>
        /// Shows the grid subtotal of ThanhTien, as set in TinhTongTien, and SetEnableControl keeps
        /// it read-only.
        /// </summary>
        private SydaraNumber txtTongTienHang;
        /// <summary>
        /// Shows the grid subtotal of SoLuong, as set in TinhTongTien.
        /// </summary>
        private SydaraNumber txtTongChenhLech;
        private GroupBox grbSerial;
        private BarcodeTextBox cboBarcode;
        private PrineVo.Controls.StatusLabel lblTonKho;
        private SydaraNumber txtTongTonTT;
        private SydaraNumber txtTongTonLT;

        /// <summary>
        /// The first attribute argument names the header column the control binds to, and a
        /// typeof(Lookup…) argument names the lookup that fills the combo; Setupform sets several
        /// of these LookupKey values again.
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

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Full)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Full)]
        public DateTimeEditor dtpNgayLap { get; set; }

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

        [FieldBRight("MaTien", typeof(LookupTyGia), Label = "Tỷ giá", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRight("LoaiCT", Label = "Loại CT", Width = FieldWidth.Full)]
        public TextEditor txtLoaiCT { get; set; }

        [FieldBRightReadOnly("MaCNBP", Label = "Mã CNBP", Width = FieldWidth.Full)]
        public TextEditor txtMaCNBP { get; set; }

        [FieldBRight("KhoaSo", Label = "Khóa sổ chứng từ", Width = FieldWidth.Full)]
        public AdaCheckBox chkKhoaSo { get; set; }

        [FieldBRight("NgayHT", Label = "Ngày HT", Width = FieldWidth.Full)]
        public DateTimeEditor dtpNgayHT { get; set; }

        [FieldBRight("MaBG", typeof(LookupBangGiaMua), Label = "Bảng giá", Width = FieldWidth.Full)]
        public SydaraComboBox cboMaBG { get; set; }

        /// <summary>
        /// A parameterless form opens a voucher of type PKK with no source ID and no copy.
        /// </summary>
        public S01F_PhieuKiemKe() : this("", "PKK", false) {  }

        /// <summary>
        /// quyCachStore rebinds converted units after a SoLuong edit in g_AfterEdit, and tonKhoNow
        /// is tied to lblTonKho, g and cboMaKho in Setupform.
        /// </summary>
        MaHangQuyCachStore quyCachStore = new MaHangQuyCachStore();
        TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeComponent must run first because it creates cboBarcode, which is used on the
        /// next lines; the entity receives the ID and the copy flag unchanged.
        /// </summary>
        public S01F_PhieuKiemKe(string ID1 = "", string LoaiCT = "PKK", bool copy = false)
        {
            InitializeComponent();
            txtLoaiCT.Text = LoaiCT;
            cboBarcode.aaAcceptNextControl = false;
            entity = new KiemKeKhoEntity(ID1, copy);
        }
        #region -----Form-----
        /// <summary>
        /// Keeps every base toolbar button and appends btnTonKhoHT, which is wired to
        /// btnTonKhoHT_Click.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();
            list.Add(ButtonEvent.WithClick("btnTonKhoHT", "Lấy tồn kho hiện tại", btnTonKhoHT_Click));
            return list;
        }
        /// <summary>
        /// Editing is blocked whenever entity.CheckKhoaSo() returns true; the same check also
        /// guards delete (btnF5_Click) and saving a new voucher.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// GetDataForSave runs before validation so that rows already carry ID1, MaKho and Huy when
        /// they are checked. The first base.BeforeSave result is discarded, and the value returned
        /// at the end comes from the second call.
        /// </summary>
        protected override bool BeforeSave()
        {
            GetDataForSave();
            base.BeforeSave();
            // Only new vouchers are checked for the closed-book flag here; existing ones are
            // stopped earlier by PreEdit.
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            string message = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(message))
            {
                Msg.Warning(message);
                return false;
            }
            return base.BeforeSave();
        }

        protected override void AfterSave()
        {
            base.AfterSave();

        }
        /// <summary>
        /// Deletion goes through PosKhos.DeletePKK with the voucher ID, the code typed in txtID2
        /// and DoClose as a callback; the totals are recomputed afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
            {
                return;
            }
            PosKhos.DeletePKK(strID1, txtID2.Text, DoClose);
            TinhTongTien();
        }

        /// <summary>
        /// Copy gives new tables, so renaming them to Info and Item for the report does not rename
        /// the entity's own tables.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dtbInfo = Entity.dtInfo.Copy();
            DataTable dtbItem = Entity.dtItem.Copy();
            dtbInfo.TableName = "Info";
            dtbItem.TableName = "Item";
            ShowReportWithMeta(this, new DataSet() { Tables = { dtbInfo, dtbItem } }, Name, new ReportRequest() { TableCompany = "Company" });
        }
        #endregion

        #region-----Fill control and controls-----
        #region Bindding control, grid and Set format control, grid, ...
        /// <summary>
        /// Wires the lookups and events: both the warehouse and group combos share
        /// cboKhoNhap_aaItemChanged. A scan in cboBarcode adds a new line through
        /// cbBarcode_aaItemSelected, while picking an item in the grid combo fills the current row
        /// through sfBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            tonKhoNow.Setup(lblTonKho, g, cboMaKho);
            cboMaBG.LookupKey = typeof(LookupBangGiaMua);
            cboNhomHang.LookupKey = typeof(LookupNhomHang);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            cboMaKho.LookupKey = typeof(LookupKho);
            cboMaTien.LookupKey = typeof(LookupTyGia);
            cboTrangThaiCT.LookupKey = typeof(LookupTrangThaiKK);
            txtSoLuong.NumValue = 1;

            grbSerial.Visible = true;
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;

            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupDVTMaHang.ComboGrid_DVT(g, PosCols.TenDVT);
            // The GiaVon cell opens a price-history lookup whose @MaKH parameter is always an
            // empty string here.
            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia", cbo =>
            {
                cbo.AddParams("@MaKH", SqlDbType.NVarChar, "");
            });

            cboMaKho.aaItemChanged += cboKhoNhap_aaItemChanged;
            cboNhomHang.aaItemChanged += cboKhoNhap_aaItemChanged;

            txtGhiChu.aaKeyDown += txtGhiChu_aaKeyDown;
        }

        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
                {
                    FieldCategory.TopRight,
                    FieldCategory.BottomLeft,
                    FieldCategory.BottomRight,
                    FieldCategory.More
                };
        }
        /// <summary>
        /// cboMaNVLap stays enabled and txtSoLuong stays editable whatever IsEnable is, because the
        /// last assignment wins; txtTongTienHang is never editable. Only the two quick buttons
        /// follow IsEnable.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            if (cboMaNVLap != null)
            {
                cboMaNVLap.Enabled = true;
            }

            txtTongTienHang.AllowEdit = false;
            txtSoLuong.AllowEdit = false;

            txtSoLuong.AllowEdit = true;
            txtSoLuong.AllowEdit = true;
            QuickButtonEnabled("btnCreatePXK", IsEnable);
            QuickButtonEnabled("btnTaoPXNPL", IsEnable);
        }

        /// <summary>
        /// Returns the warnings joined by line breaks, and an empty string means the voucher may be
        /// saved. field records which control receives focus: 1 focuses txtID2, 2 focuses
        /// dtpNgayHT, and 0 leaves focus unchanged.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string message = "";
            int field = 0;
            if (PosThietLap.IV_QuanLyTinhTrang_NK)
            {
                if (StringUtils.IsNullOrEmpty(cboTrangThaiCT.SelectedValue) || cboTrangThaiCT.SelectedRow == null)
                {
                    message += "Bạn phải chọn trạng thái chứng từ.\r\n";
                }

            }

            if (txtID2.IsEmpty)
            {
                message = "Chưa nhập mã phiếu.\r\n";
                field = 1;
            }

            string msgTra = "";
            if (!txtID2.IsValidNhapMa(ref msgTra))
            {
                message = message + "Mã phiếu " + msgTra + "\r\n"; if (field == 0) field = 1;
            }

            if (!(dtItem.Rows.Count > 0))
            {
                message += "Chưa nhập hàng hoá.\r\n";
            }

            if (dtpNgayHT.IsEmpty)
            {
                message += "Ngày HT không được để trống.";
                if (field == 0) field = 2;
            }

            // Subtracting one maps field 1 to case 0 (txtID2) and field 2 to case 1 (dtpNgayHT).
            switch (field - 1)
            {
                case 0:
                    txtID2.Focus();
                    break;
                case 1:
                    dtpNgayHT.Focus();
                    break;
                case 2:
                    cboMaKho.Focus();
                    break;
            }

            // Rows rejected by DataUtil.CanAccess are skipped. The first row with a MaHang but no
            // MaDVT adds its item code and returns at once. For example, if items A and B both
            // lack a unit, only A is named.
            foreach (DataRow dr in Entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dr)) continue;
                if (string.IsNullOrEmpty(Fields.ToText(dr["MaDVT"], "")) && !string.IsNullOrEmpty(Fields.ToText(dr["MaHang"], "")))
                {
                    message = message + "Chưa chọn đơn vị tính cho mã hàng " + Fields.ToText(dr["MaHang"], "");
                    return message;
                }
            }
            return message;
        }
        /// <summary>
        /// Writes header defaults and then stamps every accessible item row. If LoaiCT is empty it
        /// becomes PKK, and an empty currency falls back to ThamSoHeThong.DongTienNguyenTe. TyGia
        /// takes the currency combo's aaValueName only when multi-currency is on; otherwise it is
        /// "1".
        /// </summary>
        private void GetDataForSave()
        {
            Entity.dtInfo.Rows[0][Cols.Huy] = 0;
            Entity.dtInfo.Rows[0]["MaKho"] = cboMaKho.SelectedValue;
            if (StringUtils.IsNullOrEmpty(Cols.GetString("LoaiCT", Entity.dtInfo.Rows[0])))
            {
                Entity.dtInfo.Rows[0]["LoaiCT"] = "PKK";
            }
            if (cboMaTien.IsEmpty)
            {
                Entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }

            Entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // A visible MaKho grid column means each line keeps its own warehouse and only blank
            // ones get the header warehouse; when the column is hidden, every line is forced to
            // the header warehouse.
            bool coKhoRieng = g.Cols[Cols.MaKho].Visible;
            int i = 1;
            if (PosThietLap.IsQLLotDate)
            {
                // Shared by every row in one save, so FillIdLotIfEmpty can take the rows already
                // handled into account.
                var idLotSoLuongXuat = new Dictionary<string, string>();
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(dr))
                    {
                        continue;
                    }

                    dr["ID1"] = strID1;
                    dr[PosCols.LoaiNX] = 0;
                    dr[Cols.Huy] = 0;
                    if (coKhoRieng)
                    {
                        if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                        {
                            dr["MaKho"] = cboMaKho.SelectedValue;
                        }

                    }
                    else
                    {
                        dr["MaKho"] = Entity.dtInfo.Rows[0]["MaKho"];
                    }

                    // The counter i is fed back in from each call's return value, so lot IDs
                    // generated for blank rows continue from one row to the next within the save.
                    i = LotDateHelper.FillIdLotIfEmpty(dr, i, g.FindComboByColName(PosCols.MaBienThe).DataSource, entity.ID2, idLotSoLuongXuat);

                    // A missing or DateTime.MinValue expiry date defaults to the voucher's
                    // NgayLap.
                    if (StringUtils.IsNullOrEmpty(Cols.GetString(Cols.HanDung, dr)) || Cols.GetDateTime(Cols.HanDung, dr) == DateTime.MinValue)
                    {
                        Cols.SetValue(Cols.HanDung, dr, dtpNgayLap.Value);
                    }

                    Cols.SetValue(Cols.TenHang2, dr, Cols.GetString(Cols.TenHang, dr));
                }
            }
            else
            {
                foreach (DataRow dr in Entity.dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(dr))
                    {
                        continue;
                    }

                    // This branch stamps entity.ID1 while the lot branch stamps strID1; neither
                    // branch touches lot, expiry or TenHang2.
                    dr["ID1"] = entity.ID1;
                    dr[PosCols.LoaiNX] = 0;
                    dr[Cols.Huy] = 0;
                    if (coKhoRieng)
                    {
                        if (string.IsNullOrEmpty(Fields.ToText(dr["MaKho"], "")))
                        {
                            dr["MaKho"] = cboMaKho.SelectedValue;
                        }

                    }
                    else
                    {
                        dr["MaKho"] = Entity.dtInfo.Rows[0]["MaKho"];
                    }
                }
            }
        }

        #endregion
        #region----Fill data---
        /// <summary>
        /// Header and items are written through the same DbExecutor passed in by the base form.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            PosKhos.Save(Entity.dtInfo, Entity.dtItem, db);
        }
        #endregion


        #region----Process on Grid, Query Data----

        /// <summary>
        /// The grid's option name, control name and stored format are all keyed by the form Name;
        /// the two total boxes get money and quantity formats.
        /// </summary>
        protected override void FormatGrid()
        {
            string gridName = Name;
            g.Options.GridName = gridName;
            g.Name = gridName;
            g.SetFormatGrid(gridName);
            SydaraNumber.SetFormatThanhTien(txtTongTienHang);
            SydaraNumber.SetFormatSoLuong(txtTongChenhLech);
        }

        /// <summary>
        /// Both totals are grid subtotals, so they reflect what the grid shows rather than a
        /// separate sum over dtItem.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongChenhLech.NumValue = g.GetSubTotal(PosCols.SoLuong);
            txtTongTienHang.NumValue = g.GetSubTotal(PosCols.ThanhTien);
        }
        /// <summary>
        /// Appends one line per input row after the existing lines, and removes nothing and merges
        /// nothing, so running it twice adds the lines twice. Every input column is copied by name.
        /// The warehouse comes from the input row, or from the header combo when blank. GiaVon and
        /// ThanhTien start at zero, and a fixed note is written to GhiChu.
        /// </summary>
        private void InputDataItem(DataTable dtbInput)
        {
            if (dtbInput == null)
            {
                return;
            }

            var columnsInput = DataUtil.GetColumns(dtbInput);

            // This is the same list object as columnsInput, not a copy.
            List<string> totalColumnsMakeUp = columnsInput;
            foreach (DataRow drInput in dtbInput.Rows)
            {
                var dr = Entity.dtItem.NewRow();
                DataUtil.CopyRow(drInput, dr, totalColumnsMakeUp);

                var dvt = PosUIHelper.SetDvt(drInput, dr, Cols.DVT);
                dr[Cols.DVT] = dvt;

                if (!string.IsNullOrEmpty(Fields.ToText(drInput["MaKho"], "")))
                {
                    Cols.SetValue(Cols.MaKho, dr, Cols.GetString(Cols.MaKho, drInput));
                    Cols.SetValue(Cols.TenKho, dr, Cols.GetString(Cols.TenKho, drInput));
                }
                else
                {
                    Cols.SetValue(Cols.MaKho, dr, cboMaKho.SelectedValue);
                    Cols.SetValue(Cols.TenKho, dr, cboMaKho.SelectedName);
                }

                Cols.SetValue(PosCols.GiaVon, dr, 0);
                Cols.SetValue(PosCols.ThanhTien, dr, 0);
                Cols.SetValue(Cols.GhiChu, dr, $"Được tạo từ báo cáo tồn");
                Cols.SetValue(PosCols.LoaiNX, dr, 0);
                Cols.SetValue(PosCols.STTien, dr, 0);
                Cols.SetValue(Cols.Huy, dr, 0);
                Cols.SetValue(Cols.ID1, dr, strID1);
                Entity.dtItem.Rows.Add(dr);
            }
        }
        protected override void NewMode()
        {
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            txtMaCNBP.Text = CurrentUser.MaCNBP;
            OnLoadPKK?.Invoke(this);
            SysList.Populate(this);
        }
        /// <summary>
        /// Adds one line per row of a stock report and sets a note on the header. SoLuong is stored
        /// positive, GiaVon is the rounded value per unit, and ThanhTien is the negated stock
        /// value. Nothing here refreshes the grid or the totals.
        /// </summary>
        public void FromBaoCaoTon(DataTable dtbInput, string colSoLuong = Pos.Cols.SLTon)
        {
            if (dtbInput == null)
            {
                return;
            }

            Cols.SetValue(Cols.GhiChu, Entity.drInfo, $"Tạo từ báo cáo tồn kho");
            var columnsInput = DataUtil.GetColumns(dtbInput);
            List<string> totalColumnsMakeUp = columnsInput;

            foreach (DataRow drInput in dtbInput.Rows)
            {
                var dr = Entity.dtItem.NewRow();
                DataUtil.CopyRow(drInput, dr, totalColumnsMakeUp);
                var dvt = PosUIHelper.SetDvt(drInput, dr, Cols.DVT);

                // CopyRow has already copied the input warehouse, so the header warehouse is
                // written only when the input's is blank.
                if (StringUtils.IsNullOrEmpty(Cols.GetString(Cols.MaKho, drInput)))
                {
                    Cols.SetValue(Cols.MaKho, dr, cboMaKho.SelectedValue);
                }

                Cols.SetValue(PosCols.MaBienThe, dr, Cols.GetString(Cols.MaHang, drInput));
                var soLuong = Cols.GetDouble(colSoLuong, drInput);
                var thanhTien = Cols.GetDouble(Pos.Cols.TienTon, drInput);
                // The unit price is computed before the sign flip below and is 0 when the quantity
                // is 0, which avoids a division by zero. For example, SLTon −4 and TienTon −200000
                // give GiaVon RoundSoTien(50000), SoLuong 4 and ThanhTien 200000.
                var giaVon = soLuong != 0 ? TalriRo.NumUtils.RoundSoTien(thanhTien / soLuong) : 0;

                if (soLuong < 0)
                {
                    soLuong = -1 * soLuong;
                }

                Cols.SetValue(Cols.SoLuong, dr, soLuong);
                Cols.SetValue(PosCols.GiaVon, dr, giaVon);
                Cols.SetValue(PosCols.ThanhTien, dr, thanhTien * -1);
                Cols.SetValue(Cols.GhiChu, dr, $"Được tạo từ báo cáo tồn");
                Cols.SetValue(PosCols.LoaiNX, dr, 0);
                Cols.SetValue(PosCols.STTien, dr, 0);
                Cols.SetValue(Cols.Huy, dr, 0);
                Cols.SetValue(Cols.ID1, dr, strID1);
                Entity.dtItem.Rows.Add(dr);
            }
        }
        #endregion

        #region ---Mode---  
        /// <summary>
        /// When the shown money total differs from the grid subtotal, the totals are recomputed.
        /// For a saved voucher, both totals are then written straight to S01T_PhieuKiemKe_INFO with
        /// a parameterized UPDATE, outside the normal Save path.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            var tongChenhLech2 = g.GetSubTotal(Cols.ThanhTien);
            if (txtTongTienHang.NumValue != tongChenhLech2)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(Entity.ID1))
                {
                    string sql = @"
                        UPDATE S01T_PhieuKiemKe_INFO
                        SET TongTienHang = @TongTienHang,
                            TongChenhLech = @TongChenhLech
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sql,
                        "@TongTienHang", SqlDbType.Float, txtTongTienHang.NumValue,
                        "@TongChenhLech", SqlDbType.Float, txtTongChenhLech.NumValue,
                        "@ID1", SqlDbType.NVarChar, Entity.ID1);
                }
            }
        }

        /// <summary>
        /// The voucher code is frozen while editing, and the list of lots with exports is loaded
        /// before any cell edit can start.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            DoLockLotDateMaHang();
        }
        #endregion

        #region---Events Grid---

        /// <summary>
        /// A new grid row starts with the header warehouse, this voucher's ID1, zero quantity and
        /// price, and LoaiNX 0.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[g.Row, Pos.Cols.MaKho] = cboMaKho.SelectedValue;
            g[g.Row, Pos.Cols.TenKho] = cboMaKho.SelectedName;
            g[e.Row, Pos.Cols.ID1] = strID1;
            g[e.Row, PosCols.SoLuong] = 0;
            g[e.Row, PosCols.GiaVon] = 0;
            g[e.Row, PosCols.ThanhTien] = 0;
            g[e.Row, PosCols.STTien] = false;
            g[e.Row, PosCols.LoaiNX] = 0;
        }
        /// <summary>
        /// Redraw is switched off during recalculation. The finally block recomputes totals and
        /// restores redraw even when a helper throws. Converted units are rebound only when the
        /// edited column is SoLuong.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                var col = g.Cols[e.Col].Name;
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                };
                LotDateHelper.AfterEditNhap(g, col, false);
                if (Cols.SoLuong.Equals(col))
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
        /// Holds keys in the form IdLot + "_" + item code, for example "L01_SP1", for lots that
        /// already have export movements. It stays empty unless DoLockLotDateMaHang runs with lot
        /// management on.
        /// </summary>
        HashSet<string> listIdLot = new HashSet<string>();
        /// <summary>
        /// Sets owner draw and reloads listIdLot from the database. For each IdLot/MaBienThe pair
        /// of the voucher's items, the query sums SLXuat in S10T_SoHangHoa over rows with LoaiNX
        /// 'Xuat'. Because the WHERE filters on the joined table, pairs without such movements drop
        /// out.
        /// </summary>
        private void DoLockLotDateMaHang()
        {
            if (!PosThietLap.IsQLLotDate)
            {
                return;
            }
            g.DrawMode = DrawModeEnum.OwnerDraw;
            var sql = @"SELECT Code=a.IdLot,Name=a.MaBienThe,STT=sum(b.SLXuat)
FROM  (
SELECT IdLot,MaBienThe  FROM S01T_PhieuNXCKho_ITEM WHERE id1= @ID1
) a LEFT JOIN dbo.S10T_SoHangHoa b ON a.IdLot=b.IdLot AND a.MaBienThe = b.MaHang
where b.LoaiNX = 'Xuat'
GROUP BY a.IdLot,a.MaBienThe";
            listIdLot = Db.Query<CodeNameItem>(sql, "@ID1", SqlDbType.NVarChar, entity.ID1).Select(c => c.Code + "_" + c.Name).ToHashSet();
        }

        /// <summary>
        /// Each scan appends a new line, even when the item is already listed. With catch-weight
        /// on, SoLuongCW is 1 and SoLuong takes the item's HSQDCW (for example 2.5), ignoring
        /// txtSoLuong. Otherwise SoLuong is txtSoLuong, with 1 used when it is zero or less. GiaVon
        /// takes the item's GiaBanSi.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }

            try
            {
                string maHang = Cols.GetString(PosCols.Code, dr);
                g.Redraw = false;
                var soLuong = txtSoLuong.NumValue;
                soLuong = soLuong <= 0 ? 1 : soLuong;
                var turn = Entity.dtItem.NewRow();

                Cols.SetValue(PosCols.MaBienThe, turn, maHang);
                Cols.SetValue(PosCols.MaBarCode, turn, Cols.GetString(PosCols.MaBarCode, dr));
                Cols.SetValue(PosCols.TenHang, turn, Cols.GetString(PosCols.Name, dr));
                Cols.SetValue(PosCols.MaHang, turn, Cols.GetString(PosCols.MaHang, dr));
                Cols.SetValue(PosCols.TenHang2, turn, Cols.GetString(PosCols.Name, dr));
                Cols.SetValue(PosCols.TenQuyCach, turn, Cols.GetString(PosCols.QuiCach, dr));
                Cols.SetValue(PosCols.GhiChu, turn, Cols.GetString(PosCols.MoTa, dr));
                PosUIHelper.SetDvt(dr, turn, PosCols.DVT);
                if (PosThietLap.IsQLSizeItem)
                {
                    Cols.SetValue(PosCols.TenSize, turn, Cols.GetString(PosCols.TenSize, dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    Cols.SetValue(PosCols.TenMau, turn, Cols.GetString(PosCols.TenMau, dr));
                }

                double gia = Cols.GetDouble(Cols.GiaBanSi, dr);
                Cols.SetValue(PosCols.GiaVon, turn, gia);
                // SetMaKho may pick a warehouse for the item; if it leaves the row blank, the
                // header warehouse and its name are used.
                LookupKho.SetMaKho(turn, maHang, cboMaKho);

                if (string.IsNullOrEmpty(Fields.ToText(turn["MaKho"], "")))
                {
                    turn["MaKho"] = cboMaKho.SelectedValue;
                    turn["TenKho"] = cboMaKho.aaValueName;
                }

                if (PosThietLap.IsQLCatchWeight)
                {
                    var hsqdcw = Cols.GetDouble(Cols.HSQDCW, dr);
                    Cols.SetValue(PosCols.SoLuongCW, turn, 1);
                    Cols.SetValue(PosCols.HSQDCW, turn, hsqdcw);
                    Cols.SetValue(PosCols.SoLuong, turn, hsqdcw);
                }
                else
                {
                    Cols.SetValue(PosCols.SoLuong, turn, soLuong);
                }

                Cols.SetValue(Cols.Huy, turn, 0);
                Cols.SetValue(Cols.ID1, turn, Entity.ID1);
                Entity.dtItem.Rows.Add(turn);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }

            // Focus returns to the barcode box for the next scan; because this code follows the
            // try/finally, it runs only when adding the line did not throw.
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();

        }

        /// <summary>
        /// Fills the current grid row from the item picked in the grid combo, moves editing to
        /// SoLuong and shows that item's stock in lblTonKho. The stock is read for the item's own
        /// warehouse, or for the header warehouse when the item has none.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, PosCols.GiaVon);
            PosUIHelper.SetDvt(dr, g, PosCols.DVT);
            PosUIHelper.BindDVTCWMua(g, g.Row, dr);
            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, PosCols.SoLuong, -1);
            var code = Cols.GetString(PosCols.Code, dr);
            var makho = StringUtils.IsNullOrEmpty(Cols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue : Cols.GetString(Cols.MaKho, dr);

            if (!string.IsNullOrEmpty(code))
            {
                lblTonKho.ShowTonKho(code, makho);
            }
        }

        /// <summary>
        /// PosKhos.TinhXuatNVL computes a material export from all item lines, and a new export
        /// voucher form is opened with it, referencing this voucher's code.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            var dt = PosKhos.TinhXuatNVL(Entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dt).Show();
        }
        /// <summary>
        /// Lot and expiry validation for the edited cell is left entirely to LotDateHelper.
        /// </summary>
        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);

        }
        #endregion
        #endregion

        #region-----Events-----

        /// <summary>
        /// Exports to Excel in a fixed order: company, header, items, then save. The header table
        /// gets date parts, the amount in words from TongTien, and NgayHT taken from the date
        /// picker.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dtInfo = ExportTableBuilder
            .WithInfo(Entity.dtInfo)
            .WithNgayThangNam(0)
            .WithTienBangChu(0, Cols.TongTien)
            .WithSetValue(Pos.Cols.NgayHT, dtpNgayHT.Value)
            .Build();
            var xlsx = new XlsxExporter("S01F_PhieuKiemKe.xlsx");
            xlsx.ExportCompany();
            xlsx.ExportInfo(dtInfo);
            xlsx.ExportItems(Entity);
            xlsx.Save();
        }

        /// <summary>
        /// Enter in the description box starts editing at the first non-fixed cell of the grid.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }

            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        /// <summary>
        /// Runs for both the warehouse and group combos. It does nothing in view mode, when the
        /// warehouse is empty while F4 is enabled, or when the header row already holds the
        /// selected warehouse. Otherwise PosKhos.ProcessChangeKho applies the change to the grid.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode)
            {
                return;
            }

            if (!(cboMaKho.IsEmpty && BtnF4Enabled) && Entity.dtInfo != null && Entity.dtInfo.Rows.Count > 0)
            {
                if (Cols.Is(Cols.GetString(Cols.MaKho, Entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
                {
                    return;
                }

                PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
            }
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
            // The query uses NgayLap as the stock date, the header warehouse and group, and an
            // empty third filter. TonLT is renamed so that InputDataItem copies it into the SLTon
            // column by name; DataColumnCollection returns null for a missing name, so the rename
            // throws if the query lacks TonLT.
            DataTable dt = KiemKeKhoData.GetTonKiemKe(dtpNgayLap.Value, cboMaKho.SelectedValue, "", cboNhomHang.SelectedValue, CurrentUser.Language);
            dt.Columns["TonLT"].ColumnName = "SLTon";
            InputDataItem(dt);
            g.AfterFormat();
            TinhTongTien();
        }

        /// <summary>
        /// Builds an export voucher from the grid's bound table, with a note that includes this
        /// voucher's code.
        /// </summary>
        private void btnCreatePXK_Click(object sender, EventArgs e)
        {
            DataTable dt = g.Table;
            PosKhos.Create_PXK(dt, VCTypes.PhieuNhapKho, "Tạo từ phiếu nhập kho " + Entity.ID2);
        }

        /// <summary>
        /// Applies only with lot management on and a loaded lock list. When the row's lot/item key
        /// is listed, the edit is cancelled, the row is restyled, its AllowEditing is switched off
        /// so later edits are not attempted, and a warning names the item and lot.
        /// </summary>
        private void g_BeforeEdit(object sender, RowColEventArgs e)
        {
            if (PosThietLap.IsQLLotDate && listIdLot.Count>0)
            {
                var maHang = Cols.GetString(Cols.MaBienThe, g, e.Row);
                var idLot = Cols.GetString(Cols.IdLot, g, e.Row);
                if (listIdLot.Contains(idLot + "_" + maHang))
                {
                    g.SetStyleRow(g.Rows[e.Row].Index, 0);
                    e.Cancel = true;
                    g.Rows[e.Row].AllowEditing = false;
                    Msg.Warning("Mã [" + maHang + "] số lot [" + idLot + " đã phát sinh xuất kho, không được sửa");
                }
            }
        }

        #endregion

        /// <summary>
        /// Standard designer disposal of the components container before base disposal.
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
        /// Creates the controls declared at the top and repositions the inherited ones (g, panels,
        /// tabs). It also attaches the grid's BeforeEdit, AfterEdit, ValidateEdit, AfterAddRow and
        /// Click handlers, and sets aaColNotNull to MaHang and ID1.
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

            this.pnlBottom.Controls.Add(this.txtTongTonTT);
            this.pnlBottom.Controls.Add(this.txtTongTonLT);
            this.pnlBottom.Controls.Add(this.txtTongChenhLech);
            this.pnlBottom.Controls.Add(this.txtTongTienHang);
            this.pnlBottom.Location = new System.Drawing.Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTienHang, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongChenhLech, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTonLT, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTonTT, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);

            this.tabFormInfo.Location = new System.Drawing.Point(2, 192);
            this.tabFormInfo.Size = new System.Drawing.Size(1233, 442);

            this.tabPageInfo.Controls.Add(this.grbSerial);
            this.tabPageInfo.Size = new System.Drawing.Size(1225, 400);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grbSerial, 0);

            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1225, 400);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);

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

            this.pnTop.Location = new System.Drawing.Point(29, 1);
            this.pnTop.Size = new System.Drawing.Size(1207, 48);

            this.pnMore.Location = new System.Drawing.Point(251, 190);

            this.lblLineHeader.Size = new System.Drawing.Size(1340, 1);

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

            this.txtTongTienHang.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTienHang.aaLabelWidth = 150;
            this.txtTongTienHang.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTienHang.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTongTienHang.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTienHang.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTienHang.Font = new System.Drawing.Font("Segoe UI", 11.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTienHang.FormatType = PrineVo.AdaTxtFormat.Number;
            this.txtTongTienHang.Label = "T.GT chênh lệch";
            this.txtTongTienHang.Location = new System.Drawing.Point(930, 5);
            this.txtTongTienHang.Name = "txtTongTienHang";
            this.txtTongTienHang.Size = new System.Drawing.Size(297, 26);
            this.txtTongTienHang.TabIndex = 87;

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

            this.grbSerial.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grbSerial.Controls.Add(this.lblTonKho);
            this.grbSerial.Controls.Add(this.cboBarcode);
            this.grbSerial.Controls.Add(this.txtSoLuong);
            this.grbSerial.Location = new System.Drawing.Point(0, -4);
            this.grbSerial.Name = "grbSerial";
            this.grbSerial.Size = new System.Drawing.Size(1223, 40);
            this.grbSerial.TabIndex = 323;
            this.grbSerial.TabStop = false;

            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(119)))), ((int)(((byte)(53)))));
            this.lblTonKho.Location = new System.Drawing.Point(505, 15);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new System.Drawing.Size(141, 16);
            this.lblTonKho.TabIndex = 10004;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";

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
    }
}

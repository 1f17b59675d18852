/*
 * Runs a WinForms voucher form, titled "Đề nghị nhập kho", that edits one header row
 * (entity.dtInfo) and a table of item rows (entity.dtItem) shown in grid g. Item lines come from
 * barcode scans, grid lookups, a multi-item picker, Excel import, or rows copied from another
 * voucher through FromReftVoucher. After each change, TinhTongTien recomputes the quantity and
 * amount totals from the grid. Saving runs BeforeSave, which validates through
 * CheckDataBeforeSave, and then Save, which stamps fixed header and row values in GetDataForSave
 * before writing S09T_HopDong_INFO and S09T_HopDong_ITEM. The protected overrides are hooks of the
 * SydaraFormChungTu base, which calls them for its toolbar keys and its new, edit and read-only
 * modes.
 */
using TalriRo;
using WelteRex;
using EvteRo.Forms;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.ImportExport;
using EvteRo.BanHang;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.PosKho;
using EvteRo.Tools;
using TalriRo.Forms;
using static PrineVo.Views;
using PrineVo.Views.Criteria;
using ValvaTix;
using C1.Win.C1FlexGrid;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlTypes;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS01_DeNghiNK")]
    public class S01F_PhieuDeNghiNK : SydaraFormChungTu
    {
        /// <summary>
        /// Invoked only at the start of NewMode, with this form as argument. A caller can therefore
        /// prefill the new voucher before SysList.Populate runs.
        /// </summary>
        public Action<S01F_PhieuDeNghiNK> OnLoadPNK;
        /// <summary>
        /// Passes both arguments unchanged to the constructor, which hands them to
        /// DeNghiNhapKhoEntity.
        /// </summary>
        public static Form DeNghiNK(string ID1 = "", bool copy = false)
        {
            return new S01F_PhieuDeNghiNK(ID1, copy);
        }

        /// <summary>
        /// Chains to the main constructor with an empty ID1 and copy false.
        /// </summary>
        public S01F_PhieuDeNghiNK() : this("", false) { }
        public S01F_PhieuDeNghiNK(string ID1 = "", bool copy = false)
        {
            // Must come first because it creates cboBarcode and the other designer controls used
            // below. The entity is built only after the controls exist.
            InitializeComponent();
            cboBarcode.aaAcceptNextControl = false;
            entity = new DeNghiNhapKhoEntity(ID1, copy);
        }

        #region Field
        /// <summary>
        /// Besides its field binding, cboMaKho supplies the header MaKho written in GetDataForSave
        /// and the default warehouse for new grid rows, scanned lines and multi-item picks.
        /// </summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaKho { get; set; }
        [FieldTLeft("MaBP", typeof(LookupBoPhan), Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaBP { get; set; }
        /// <summary>
        /// No lookup type is given here; Setupform assigns LookupDoiTuong to this combo and allows
        /// a null row.
        /// </summary>
        [FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaKH { get; set; }
        [FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaNV { get; set; }
        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaDA { get; set; }
        [FieldTLeft("NgayGiao", Label = "Ngày nhận", Width = FieldWidth.Normal)]
        public DateTimeEditor dtpNgayGiao { get; set; }
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu { get; set; }


        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }
        /// <summary>
        /// Filled in Setupform by LookupTrangThaiCT, using the entity's counter code.
        /// </summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)]
        public DropdownEditor cboTrangThaiCT { get; set; }


        [FieldBLeft("NguoiLienHe", Label = "Liên hệ", Width = FieldWidth.Normal)]
        public TextEditor txtNguoiLienHe { get; set; }
        [FieldBLeft("MaNVKD", Label = "NV mua hàng", Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaNVKD { get; set; }
        [FieldBLeft("MaBG", typeof(LookupBangGiaMua), Width = FieldWidth.Normal)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }
        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }
        /// <summary>
        /// Shows entity.Counter.Code set in NewMode. GetDataForSave still writes "DNNK" into the
        /// header LoaiCT column on every save.
        /// </summary>
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }
        /// <summary>
        /// Names the four field panel categories the base form lays out for this voucher.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory> {
                FieldCategory.Information,
                FieldCategory.Payment,
                FieldCategory.Delivery,
                FieldCategory.SystemInfo
            };
        }

        #endregion
        /// <summary>
        /// Extends the base toolbar with the PNK creation and warehouse-position buttons. The
        /// multi-item button is added only when PosThietLap.AP_ChonNhieuMaHangChungTu is on.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> list = base.GetToolbarButtons();
            list.Add(ButtonEvent.WithClick("btnCreate_PNK", "Tạo PNK", btnCreate_PNK_Click));
            list.Add(ButtonEvent.WithClick("btnDeXuatKho", "D.sách vị trí xếp hàng", btnDeXuatKho_Click));
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                list.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));

            }
            return list;
        }

        #region Reft
        /// <summary>
        /// Wired in Setupform to lblTonKho, the grid and the warehouse combo.
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();
        /// <summary>
        /// Appends one item row per input row and records where each row came from. A null table
        /// returns before anything changes. An empty table changes only the header GhiChu. Each
        /// source row adds its own IDRefItem, so three rows from one voucher add three entries with
        /// the same FromID1.
        /// </summary>
        public void FromReftVoucher(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtbInput == null)
            {
                return;
            }

            // Runs before the loop, so the header note is overwritten even when GhiChu keeps its
            // empty default.
            CoreCols.SetValue("GhiChu", entity.drInfo, GhiChu);
            List<string> columns = DataUtil.GetColumns(dtbInput);
            // list and columns are the same List object, so removing ID, ID1 and ID2 below also
            // keeps them out of CopyRow. The new row does not take over the source keys.
            List<string> list = columns;
            columns.Remove("ID");
            columns.Remove("ID1");
            columns.Remove("ID2");

            foreach (DataRow row in dtbInput.Rows)
            {
                // The source keys are read here and stored in the ID1Reft, ID2Reft and IDItemReft
                // columns instead.
                string ID1Reft = CoreCols.GetString("ID1", row);
                string ID2Reft = CoreCols.GetString("ID2", row);
                int IDReft = CoreCols.GetInt("ID", row);

                //Tạo chi tiết phiếu nhập kho và mapping qua chi tiết nhập kho
                DataRow dr = entity.dtItem.NewRow();
                DataUtil.CopyRow(row, dr, list);

                string dvt = PosUIHelper.SetDvt(row, dr);
                //ID phiếu mapping
                CoreCols.SetValue("ID1Reft", dr, ID1Reft);
                CoreCols.SetValue("ID2Reft", dr, ID2Reft);
                CoreCols.SetValue("IDItemReft", dr, IDReft);
                CoreCols.SetValue("GhiChu", dr, GhiChu);

                // Resets STTien and Huy after the copy so values copied from the source row do not
                // carry over. ID1 ties the row to this voucher.
                CoreCols.SetValue("STTien", dr, 0);
                CoreCols.SetValue("Huy", dr, 0);
                CoreCols.SetValue("ID1", dr, strID1);
                entity.dtItem.Rows.Add(dr);

                entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = ID1Reft,
                    FromID2 = ID2Reft,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
        }
        #endregion

        /// <summary>
        /// The import template is built from the current entity.ID1. Totals are recomputed only
        /// when the import window closes, because rows are added to entity.dtItem while it is open.
        /// </summary>
        protected override void btnF7_Click(object sender, EventArgs e)
        {
            SydaraFormImport sydaraFormImport = new SydaraFormImport(g, entity.dtItem, new ImportChungTuTemplate(entity.ID1));
            sydaraFormImport.TemplateName = "Nhap_NhapXuatKho.xlsx";
            sydaraFormImport.AfterClose += () => TinhTongTien();
            ShowImport(sydaraFormImport);
        }

        /// <summary>
        /// Refuses editing when entity.CheckKhoaSo() returns true, or when PosKhos.GetIDRefOfPNK
        /// finds an ID for this voucher. In the second case it shows that ID in a warning.
        /// </summary>
        protected override bool PreEdit()
        {
            bool Result = true;
            if (entity.CheckKhoaSo())
            {
                return false;
            }
            string pnkId = PosKhos.GetIDRefOfPNK(strID1);
            if (!string.IsNullOrEmpty(pnkId))
            {
                Msg.Warning($"Phiếu đề nghị đã được tạo phiếu nhập kho {pnkId}");
                return false;
            }
            return Result;
        }

        /// <summary>
        /// The CheckKhoaSo test applies only to new forms; edits of existing vouchers were already
        /// gated in PreEdit. All validation messages are shown in one warning, and base.BeforeSave
        /// runs only when there are none.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo())
            {
                return false;
            }
            string text = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(text))
            {
                Msg.Warning(text);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Runs after the base save. It sends the grid's MaBienThe values, joined with '|', to
        /// DanhMucs.UpdateHSQDCW only when both UpdateHSQDCW and IsQLCatchWeight are on.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            if (PosThietLap.UpdateHSQDCW && PosThietLap.IsQLCatchWeight)
            {
                DanhMucs.UpdateHSQDCW(g.colList("MaBienThe", "|"), DateTime.Now, VCTypes.PhieuDeNghiNK, 0, "");
            }
        }

        /// <summary>
        /// Skipped entirely when CheckKhoaSo returns true. DoClose is passed so PosKhos.DeletePNK
        /// can close the form itself.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (!entity.CheckKhoaSo())
            {
                PosKhos.DeletePNK(strID1, txtID2.Text, DoClose);
                TinhTongTien();
            }
        }

        /// <summary>
        /// Prints from copies of the header and item tables, so the added TenKH and QrCode columns
        /// never reach the entity. InfoKH stays an empty table when no customer is chosen. The
        /// header copy is assumed to have a row 0.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dataTable = entity.dtInfo.Copy();
            DataTable dataTable2 = new DataTable();
            DataUtil.AddColumn(dataTable, "TenKH");
            if (!string.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                dataTable2 = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue.ToString());
                dataTable.Rows[0]["TenKH"] = cboMaKH.SelectedName;
            }

            DataTable dataTable3 = entity.dtItem.Copy();
            // Fills a QrCode column in the item copy for each row, using DeNghiNhapQrCodeBuilder.
            QrCodeFactory.Generate(dataTable3, typeof(DeNghiNhapQrCodeBuilder), "QrCode");

            // The report reads its data by these three table names.
            dataTable.TableName = "Info";
            dataTable3.TableName = "Item";
            dataTable2.TableName = "InfoKH";

            ShowReportWithMeta(this, new DataSet
            {
                Tables = { dataTable, dataTable3, dataTable2 }
            }, Name, new ReportRequest
            {
                TableCompany = "Company",
            });
        }


        /// <summary>
        /// Binds lookups and combos to the header controls and grid columns. Grid events are hooked
        /// in InitializeComponent; the control events are hooked at the end of this method.
        /// </summary>
        protected override void Setupform()
        {
            tonKhoNow.Setup(lblTonKho, g, cboMaKho);

            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboMaKH.aaInsertRowNull = true;
            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);
            // txtSoLuong is the quantity cbBarcode_aaItemSelected uses for the next scanned line.
            txtSoLuong.NumValue = 1;

            grbSerial.Visible = true;
            cboBarcode.Visible = true;
            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;
            // The serial item combo gets its lookup only when serial tracking is on. cboHHSerial
            // itself stays hidden as set by the designer.
            if (PosThietLap.QLSerial)
            {
                cboHHSerial.LookupKey = typeof(LookupGridHangHoaMua);
            }
            

            // Choosing an item in the grid's item column calls sfBarcode_aaItemSelected for the
            // current row.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupDVTMaHang.ComboGrid_DVT(g);
            // Lets the GiaVon cell be picked from LookupLichSuGiaMuaGiaVon.
            g.RegisterComboEditor(
                    fieldGrid: "GiaVon",
                    lookupName: nameof(LookupLichSuGiaMuaGiaVon)
                );
            txtGhiChu.aaKeyDown += txtGhiChu_aaKeyDown;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            cboMaKho.aaItemChanged += cboKhoNhap_aaItemChanged;
        }

        /// <summary>
        /// Whatever IsEnable is, the total and the scan quantity boxes stay non-editable.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            txtTongTien.AllowEdit = false;
            txtSoLuong.AllowEdit = false;
        }

        /// <summary>
        /// Returns an empty string when the voucher can be saved; otherwise it returns the joined
        /// messages. For example, an empty ID2 on a voucher with no items yields at least two
        /// lines. num becomes 1 when the code box has a problem, which moves focus to txtID2.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string text = "";
            int num = 0;
            if (txtID2.IsEmpty)
            {
                text = "Chưa nhập mã phiếu.\r\n";
                num = 1;
            }
            string errors = "";
            if (!txtID2.IsValidNhapMa(ref errors))
            {
                text = text + "Mã phiếu " + errors + "\r\n";
                if (num == 0) num = 1;
            }
            // Counts every row, including ones the item loop below skips.
            if (base.dtItem.Rows.Count <= 0)
            {
                text += "Chưa nhập hàng hoá.\r\n";
            }
            switch (num - 1)
            {
                case 0:
                    txtID2.Focus();
                    break;
                case 2:
                    cboMaKho.Focus();
                    break;
            }
            // Rows failing DataUtil.CanAccess are ignored. The first accessible row without MaKho
            // or MaDVT ends the check, so only that one row is reported.
            foreach (DataRow item in entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(item))
                {
                    continue;
                }
                if (string.IsNullOrEmpty(item["MaKho"].ToText()))
                {
                    text = text + CoreCols.GetString("MaHang", item) + " Chưa nhập kho hàng.";
                    return text;
                }
                if (string.IsNullOrEmpty(item["MaDVT"].ToText()))
                {
                    text = text + "Chưa chọn đơn vị tính cho mã hàng " + item["MaHang"].ToText();
                    return text;
                }
            }
            return text;
        }

        /// <summary>
        /// Stamps header values and per-row values before Save writes them. The header warehouse
        /// comes from cboMaKho. TyGia is the currency combo's aaValueName under multi-currency and
        /// "1" otherwise. MaTien falls back to DongTienNguyenTe only when the combo is empty.
        /// </summary>
        private void GetDataForSave()
        {            
            entity.dtInfo.Rows[0]["LoaiCT"] = "DNNK";
            entity.dtInfo.Rows[0]["Huy"] = 0;
            entity.dtInfo.Rows[0]["MaKho"] = cboMaKho.SelectedValue;

            if (cboMaTien.IsEmpty)
            {
                entity.dtInfo.Rows[0]["MaTien"] = PrineVo.ThamSoHeThong.DongTienNguyenTe;
            }
            entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // A visible MaKho grid column means each row may have its own warehouse, so only blank
            // ones are filled. When the column is hidden, every row takes the header warehouse.
            // For example, with the column hidden and header K1, a row holding K2 is saved as K1.
            bool isThemMaKhoItem = g.Cols["MaKho"].Visible;
            int index = 1;
            // The lot-date branch repeats the plain loop and also fills lot IDs and TenHang2, then
            // returns so the plain loop below does not run.
            if (PosThietLap.IsQLLotDate)
            {
                // Shared by all rows in this one save, so FillIdLotIfEmpty can reuse lot codes it
                // already produced.
                Dictionary<string, string> cacheMaLo = new Dictionary<string, string>();
                foreach (DataRow dataRow in entity.dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(dataRow))
                    {
                        continue;
                    }
                    dataRow["ID1"] = strID1;
                    dataRow["Huy"] = 0;
                    if (isThemMaKhoItem)
                    {
                        if (string.IsNullOrEmpty(dataRow["MaKho"].ToText()))
                        {
                            dataRow["MaKho"] = cboMaKho.SelectedValue;
                        }
                    }
                    else
                    {
                        dataRow["MaKho"] = entity.dtInfo.Rows[0]["MaKho"];
                    }

                    // Receives the row's index in dtItem, the data source of the grid's MaBienThe
                    // combo and the voucher's ID2.
                    index = LotDateHelper.FillIdLotIfEmpty(dataRow, dtItem.Rows.IndexOf(dataRow), g.FindComboByColName("MaBienThe").DataSource,
                    entity.ID2, cacheMaLo);
                    CoreCols.SetValue(
                        Cols.TenHang2,
                        dataRow,
                        CoreCols.GetString(
                            Cols.TenHang,
                            dataRow
                        )
                    );
                }
                return;
            }


            foreach (DataRow dataRow in entity.dtItem.Rows)
            {
                if (!DataUtil.CanAccess(dataRow))
                {
                    continue;
                }
                dataRow["ID1"] = strID1;
                dataRow["Huy"] = 0;
                if (isThemMaKhoItem)
                {
                    if (string.IsNullOrEmpty(dataRow["MaKho"].ToText()))
                    {
                        dataRow["MaKho"] = cboMaKho.SelectedValue;
                    }
                }
                else
                {
                    dataRow["MaKho"] = entity.dtInfo.Rows[0]["MaKho"];
                }
            }
        }

        /// <summary>
        /// GetDataForSave must run first so the header and rows carry final values. Header rows are
        /// written by ID1 and item rows by ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            // For a new voucher whose ID1 is already in the header table, LoadIDs is called to
            // move to another ID before writing. The old and new IDs are logged.
            if (entity.IsNewMode)
            {
                if (db.IsExists("S09T_HopDong_INFO", "ID1", entity.ID1))
                {
                    string oldId = entity.ID1;
                    entity.LoadIDs();
                    log.Info("[{0}] Newmode but exists, increased {1}", oldId, entity.ID1);
                }
            }
            db.ExecUpdate("S09T_HopDong_INFO", "ID1", dtInfo);
            db.ExecUpdate("S09T_HopDong_ITEM", "ID", dtItem);
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S01F_PhieuDeNghiNK.g");
            SydaraNumber.SetFormatThanhTien(txtTongTien);
            SydaraNumber.SetFormatSoLuong(txtTongSL);
        }

        /// <summary>
        /// Both totals are grid subtotals of the SoLuong and ThanhTien columns. They are never
        /// taken from the header row.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = g.GetSubTotal("SoLuong");
            txtTongTien.NumValue = g.GetSubTotal("ThanhTien");
        }

        /// <summary>
        /// OnLoadPNK runs before SysList.Populate, and the counter code is stored in both the
        /// header row and the read-only LoaiCT box.
        /// </summary>
        protected override void NewMode()
        {
            OnLoadPNK?.Invoke(this);
            SysList.Populate(this);
            CoreCols.SetValue(Cols.LoaiCT, entity.drInfo, entity.Counter.Code);
            txtLoaiCT.Text = entity.Counter.Code;
        }

        /// <summary>
        /// Opening a voucher read-only compares the shown amount total with the grid subtotal. On a
        /// mismatch it recomputes both totals and writes them to the stored header when ID1 is set.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            double subTotal = g.GetSubTotal("ThanhTien");
            if (txtTongTien.NumValue != subTotal)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(entity.ID1))
                {
                    // InvariantCulture keeps '.' as the decimal separator in the SQL numbers, and
                    // single quotes in ID1 are doubled.
                    string command = string.Format(
                        CultureInfo.InvariantCulture,
                        "\r\n                        UPDATE S09T_HopDong_INFO\r\n                        SET TongTien = {0},\r\n                            TongSL = {1}\r\n                        WHERE ID1 = '{2}'",
                        txtTongTien.NumValue,
                        txtTongSL.NumValue,
                        entity.ID1.Replace("'", "''"));
                    Db.ExecNonQuery(command);
                }
            }
        }

        /// <summary>
        /// The voucher code stays locked while editing, and focus starts on the customer combo.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            this.cboMaKH.Focus();
        }

        #region Grid Event
        /// <summary>
        /// Gives a new grid row the header warehouse, the voucher ID1 and zero quantity, price and
        /// amount. Totals therefore start unchanged.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[g.Row, "MaKho"] = cboMaKho.SelectedValue;
            g[g.Row, "TenKho"] = cboMaKho.SelectedName;
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
        }



        /// <summary>
        /// Redraw is off during the update. A change to MaBienThe or MaHang re-resolves the row's
        /// warehouse through LookupKho.SetMaKho. The finally block recomputes totals even when a
        /// step throws, so totals can be computed twice in one edit.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colName = g.Cols[e.Col].Name;
                if (CoreCols.Is("MaBienThe", colName) || CoreCols.Is("MaHang", colName))
                {
                    string maHang = g.GetValueString("MaHang");
                    LookupKho.SetMaKho(g, maHang, cboMaKho);
                }
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }
                LotDateHelper.AfterEditNhap(g, colName);
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }
        #endregion

        /// <summary>
        /// Adds one item row per scan from the lookup row. A quantity of zero or less becomes 1;
        /// for example, -3 gives 1. Afterwards the quantity box resets to 1 and focus returns to
        /// the scan box, so consecutive scans need no click. A null row does nothing.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
            {
                return;
            }

            try
            {
                string maBienThe = CoreCols.GetString("Code", dr);

                g.Redraw = false;
                double soLuong = txtSoLuong.NumValue;
                soLuong = soLuong <= 0 ? 1 : soLuong;
                DataRow drBarCode = entity.dtItem.NewRow();

                CoreCols.SetValue("MaBienThe", drBarCode, maBienThe);
                CoreCols.SetValue("MaBarCode", drBarCode, CoreCols.GetString("MaBarCode", dr));

                CoreCols.SetValue("TenHang", drBarCode, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("MaHang", drBarCode, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("TenHang2", drBarCode, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("TenQuyCach", drBarCode, CoreCols.GetString("QuiCach", dr));
                CoreCols.SetValue("GhiChu", drBarCode, CoreCols.GetString("MoTa", dr));

                string dViTinh = PosUIHelper.SetDvt(dr, drBarCode); ;
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue("TenSize", drBarCode, CoreCols.GetString("TenSize", dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue("TenMau", drBarCode, CoreCols.GetString("TenMau", dr));
                }

                // The unit cost starts from the lookup's GiaBanSi column.
                double gia = CoreCols.GetDouble("GiaBanSi", dr);

                CoreCols.SetValue("GiaVon", drBarCode, gia);

                // A warehouse from LookupKho.SetMaKho wins. The header warehouse is used only when
                // that leaves MaKho blank.
                LookupKho.SetMaKho(drBarCode, maBienThe, cboMaKho);
                if (string.IsNullOrEmpty(TalriRo.Fields.ToText(drBarCode["MaKho"])))
                {
                    drBarCode["MaKho"] = cboMaKho.SelectedValue;
                    drBarCode["TenKho"] = cboMaKho.aaValueName;
                }

                // With catch weight on, the entered quantity counts weighed units (SoLuongCW), and
                // SoLuong is that times the lookup's HSQDCW. For example, HSQDCW 2.5 with quantity 1
                // gives SoLuong 2.5. Without catch weight, SoLuong is the entered quantity.
                if (PosThietLap.IsQLCatchWeight)
                {
                    //Lấy thông tin cân lấy từ Lookup
                    double soluongCW = CoreCols.GetDouble("HSQDCW", dr);
                    CoreCols.SetValue("SoLuongCW", drBarCode, soLuong);
                    CoreCols.SetValue("HSQDCW", drBarCode, soluongCW);
                    CoreCols.SetValue(
                        "SoLuong",
                        drBarCode,
                        soluongCW * soLuong
                    );
                }
                else
                {
                    CoreCols.SetValue(
                        "SoLuong",
                        drBarCode,
                        soLuong
                    );
                }

                CoreCols.SetValue("Huy", drBarCode, 0);
                // Uses entity.ID1 so the row belongs to the current voucher.
                CoreCols.SetValue("ID1", drBarCode, entity.ID1);
                entity.dtItem.Rows.Add(drBarCode);
                txtSoLuong.NumValue = 1;
                // Redraw and totals are restored in finally, even when building the row throws.
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            
            cboBarcode.Select();
            this.ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// Handles an item chosen in the grid cell. It binds the price into GiaVon, sets units and
        /// catch-weight units, and resolves the warehouse before editing continues. The stock label
        /// uses the lookup row's MaKho, or the header combo when that is empty.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "GiaVon");

            PosUIHelper.SetDvt(dr, g);
            PosUIHelper.BindDVTCWMua(g, g.Row, dr);
            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g);
            string maBienThe = CoreCols.GetString("Code", dr);
            string maKho = CoreCols.GetString(Cols.MaKho, dr).IsNullOrEmpty()
                ? cboMaKho.SelectedValue?.ToString()
                : CoreCols.GetString(Cols.MaKho, dr);
            lblTonKho.ShowTonKho(maBienThe, maKho);
        }

        /// <summary>
        /// Computes rows with PosKhos.TinhXuatNVL from the items and opens the issue form built by
        /// S01F_PhieuXuatKho.TaoPXNguyenVLTP for this voucher code.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            DataTable dataTable = PosKhos.TinhXuatNVL(entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dataTable).Show();
        }

        /// <summary>
        /// Lot and date checks for each edited cell are handled by LotDateHelper.
        /// </summary>
        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
        }

        /// <summary>
        /// Builds the export header from dtInfo with the WithNgayThangNam and WithTienBangChu steps
        /// on TongTien. It then writes company, header and item sections to the workbook in that
        /// order before saving.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            DataTable dtInfoExport = ExportTableBuilder.WithInfo(entity.dtInfo)
                .WithNgayThangNam(0, true)
                .WithTienBangChu(0, "TongTien")
                .Build();
            XlsxExporter xlsxExporter = new XlsxExporter("S01F_PhieuDeNghiNK.xlsx", 1);
            xlsxExporter.ExportCompany();
            xlsxExporter.ExportInfo(dtInfoExport);
            xlsxExporter.ExportItems(entity);
            xlsxExporter.Save();
        }

        /// <summary>
        /// Adds the picked items through PosKhos.ChonMaHang_MuiltilKho with this voucher's ID1 and
        /// warehouse combo, then recomputes totals.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, delegate (DataRow[] rows)
            {
                PosKhos.ChonMaHang_MuiltilKho(entity.dtItem, rows, this.strID1, cboMaKho);
                this.TinhTongTien();
            });
        }

        /// <summary>
        /// Enter in the note box starts editing the grid's first non-fixed cell, so data entry can
        /// continue straight into the items.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }
        /// <summary>
        /// Ignores the change in view mode, when the combo is cleared while F4 is enabled, when
        /// there is no header row, or when the value equals the header's MaKho. Only a real change
        /// reaches PosKhos.ProcessChangeKho.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            if ((cboMaKho.IsEmpty && BtnF4Enabled) || entity.dtInfo == null || entity.dtInfo.Rows.Count <= 0)
            {
                return;
            }
            if (CoreCols.Is(CoreCols.GetString("MaKho", entity.dtInfo.Rows[0]), cboMaKho.SelectedValue))
            {
                return;
            }
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }
        /// <summary>
        /// Does nothing in view mode or when no customer row is selected.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode)
            {
                return;
            }
            DataRow selectedRow = cboMaKH.SelectedRow;
            if (selectedRow == null)
            {
                return;
            }
            // The customer's currency is always applied. Its price list is used only when the
            // customer value is non-empty; otherwise the first price list is
            // selected.
            string text = selectedRow["MaBG"].ToText();
            cboMaTien.SelectedValue = selectedRow["MaTien"].ToText();
            if (string.IsNullOrEmpty(text))
            {
                cboMaBG.SelectFirstItem();
            }
            else
            {
                cboMaBG.SelectedValue = text;
            }
        }
        /// <summary>
        /// Needs a selected item in cboHHSerial. That row is fed to sfBarcode_aaItemSelected as if
        /// it were chosen in the grid, and the serial box is cleared for the next scan.
        /// </summary>
        private void filterSerial()
        {
            if (cboHHSerial.IsEmpty == true || cboHHSerial.SelectedValue == null || cboHHSerial.SelectedRow == null)
            {
                Msg.Info("Chưa chọn hàng hóa để quét serial! .", "");
                return;
            }
            DataRow dr = cboHHSerial.SelectedRow;
            sfBarcode_aaItemSelected(dr);
            txtSerial.Text = "";
            txtSerial.Focus();
        }
        /// <summary>
        /// Only Enter triggers the serial handling; other keys pass through.
        /// </summary>
        private void txtSerial_aaKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode != System.Windows.Forms.Keys.Return)
            {
                return;
            }
            filterSerial();
        }
        private void cboBarcode_aaItemChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Asks S01S_DeXuatViTriKho for positions for every item code in the grid, joined with '|',
        /// as of now and with an empty MaKho. When nothing is returned it warns and opens no
        /// picker.
        /// </summary>
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            string MaHangs = g.colList("MaHang", "|", false);

            DataTable dataTable = Db.FetchTable("S01S_DeXuatViTriKho",
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                "@MaKho", SqlDbType.NVarChar, "",
                "@MaHang", SqlDbType.NVarChar, MaHangs,
                "@chkShowMauSize", SqlDbType.Bit, false,
                "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                "@chkShowViTriKho", SqlDbType.Bit, false,
                "@chkNhomKho", SqlDbType.Bit, true, 
                "@type", SqlDbType.SmallInt, 0,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            if (dataTable.Rows.Count <= 0)
            {
                Msg.Warning("Hệ thống không có vi trí kho nào.");
                return;
            }
            FormSearch form = new FormSearch();
            form.aaItemSelected += sfVitrikho_aaItemSelected;
            // The five column captions, widths and field names are matched by position.
            form.WithOption("Chọn vị trí kho", "Mã kho (vị trí)|Tên kho (vị trí) | kho cha| SL tối đa| SL hiện có ", "100|250|100|50|50", "Code|Name|MaKhoCha|SoLuongToiDa|SoLuongHH").WithTable(dataTable).WithFilter("");
            form.ShowDialog();
        }

        /// <summary>
        /// Sets the current grid row's MaKho to the chosen row's Code. A null selection shows a
        /// message, and a blank Code leaves the row unchanged.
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
                g.Redraw = false;
                string strMa = CoreCols.GetString("Code", dr);
                if (!string.IsNullOrEmpty(strMa))
                {
                    g.SetValue(g.Row, "MaKho", CoreCols.GetString("Code", dr));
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

        /// <summary>
        /// Opens the multi-item picker on a grid click only when the setting is on and the item
        /// table is still empty, so it fires on first use of a blank voucher.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            if (!PosThietLap.AP_ChonNhieuMaHangChungTu || entity.dtItem.Rows.Count > 0)
            {
                return;
            }
            FormSearchMaHang.ShowChonMaHangMua(this, delegate (DataRow[] rows)
            {
                PosKhos.ChonMaHang_MuiltilKho(entity.dtItem, rows, this.strID1, cboMaKho);
                this.TinhTongTien();
            });
        }

        /// <summary>
        /// Passes the grid's bound table and a note built from entity.ID2 to PosKhos.Create_PNK.
        /// </summary>
        private void btnCreate_PNK_Click(object sender, EventArgs e)
        {
            DataTable dtCtPNK = g.Table;
            PosKhos.Create_PNK(dtCtPNK, VCTypes.PhieuDeNghiNK, "Tạo từ đề nghị nk " + entity.ID2);
        }

        #region Designer
        /// <summary>
        /// Designer controls that live outside the attribute-bound header fields. grbSerial holds
        /// the scan box, quantity, stock label and the serial controls.
        /// </summary>
        private SydaraNumber txtSoLuong;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTongSL;
        private GroupBox grbSerial;
        private SydaraComboBox cboHHSerial;
        private SydaraTextBox txtSerial;
        private BarcodeTextBox cboBarcode;
        private StatusLabel lblTonKho;
        private IContainer components = null;

        /// <summary>
        /// Disposes the designer container before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the scan and total controls and places them on base-form panels. It also hooks
        /// the grid's AfterEdit, ValidateEdit, AfterAddRow and Click handlers. txtSerial and
        /// cboHHSerial start hidden, and the layout calls are paired so that they resume at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.txtSoLuong = new SydaraNumber();
            this.txtTongTien = new SydaraNumber();
            this.txtTongSL = new SydaraNumber();
            this.cboBarcode = new BarcodeTextBox();
            this.grbSerial = new GroupBox();
            this.lblTonKho = new StatusLabel();
            this.txtSerial = new SydaraTextBox();
            this.cboHHSerial = new SydaraComboBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((ISupportInitialize)this.g).BeginInit();
            this.grbSerial.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Location = new Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new Point(2, 189);
            this.tabFormInfo.SelectedIndex = 1;
            this.tabFormInfo.Size = new Size(1233, 445);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grbSerial);
            this.tabPageInfo.Size = new Size(1225, 403);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grbSerial, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new Point(4, 38);
            this.tabPageMore.Size = new Size(1225, 403);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.DropMode = DropModeEnum.Automatic;
            this.g.Location = new Point(0, 38);
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.Size = new Size(1223, 371);
            this.g.AfterEdit += new RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new RowColEventHandler(this.g_AfterAddRow);
            this.g.Click += new EventHandler(this.g_Click);
            // 
            // pnTop
            // 
            this.pnTop.Location = new Point(32, 1);
            this.pnTop.Size = new Size(1204, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new Point(251, 187);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new Size(832, 395);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new Point(841, 5);
            this.flpBottomRight.Size = new Size(378, 393);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1340, 1);
            // 
            // txtSoLuong
            // 
            this.txtSoLuong.aaForeColor = Color.Black;
            this.txtSoLuong.aaLabelWidth = 30;
            this.txtSoLuong.aaTextAlign = HorizontalAlignment.Right;
            this.txtSoLuong.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtSoLuong.BackColor = Color.Transparent;
            this.txtSoLuong.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtSoLuong.Label = "SL";
            this.txtSoLuong.Location = new Point(424, 10);
            this.txtSoLuong.Name = "txtSoLuong";
            this.txtSoLuong.Size = new Size(69, 26);
            this.txtSoLuong.TabIndex = 159;
            this.txtSoLuong.Tag = "N";
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = Color.Gray;
            this.txtTongTien.aaLabelWidth = 150;
            this.txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = Color.Transparent;
            this.txtTongTien.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.FormatType = AdaTxtFormat.Money;
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new Point(886, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new Size(341, 26);
            this.txtTongTien.TabIndex = 87;
            // 
            // txtTongSL
            // 
            this.txtTongSL.aaForeColor = Color.Gray;
            this.txtTongSL.aaLabelWidth = 150;
            this.txtTongSL.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongSL.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.txtTongSL.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = Color.Transparent;
            this.txtTongSL.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new Point(535, 6);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.Size = new Size(292, 26);
            this.txtTongSL.TabIndex = 88;
            // 
            // cboBarcode
            // 
            this.cboBarcode.aaAcceptNextControl = false;
            this.cboBarcode.aaCodeWidth = 250;
            this.cboBarcode.aaLabel = "Quét Barcode / QR Code";
            this.cboBarcode.aaLabelWidth = 180;
            this.cboBarcode.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboBarcode.BackColor = Color.White;
            this.cboBarcode.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboBarcode.Label = "Quét Barcode / QR Code";
            this.cboBarcode.Location = new Point(4, 9);
            this.cboBarcode.Margin = new Padding(5, 5, 7, 5);
            this.cboBarcode.Name = "cboBarcode";
            this.cboBarcode.Size = new Size(419, 27);
            this.cboBarcode.TabIndex = 10002;
            this.cboBarcode.aaItemChanged += new EventHandler(this.cboBarcode_aaItemChanged);
            // 
            // grbSerial
            // 
            this.grbSerial.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.grbSerial.Controls.Add(this.lblTonKho);
            this.grbSerial.Controls.Add(this.cboBarcode);
            this.grbSerial.Controls.Add(this.txtSerial);
            this.grbSerial.Controls.Add(this.txtSoLuong);
            this.grbSerial.Controls.Add(this.cboHHSerial);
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
            // txtSerial
            // 
            this.txtSerial.aaForeColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.txtSerial.aaMultiline = false;
            this.txtSerial.aaTextAlign = HorizontalAlignment.Left;
            this.txtSerial.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtSerial.BackColor = Color.White;
            this.txtSerial.CharacterCasing = CharacterCasing.Normal;
            this.txtSerial.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtSerial.Label = "Quét SeriNo";
            this.txtSerial.LabelHeight = 25;
            this.txtSerial.Location = new Point(719, 10);
            this.txtSerial.MaxLength = 0;
            this.txtSerial.Name = "txtSerial";
            this.txtSerial.PasswordChar = '\0';
            this.txtSerial.Size = new Size(253, 26);
            this.txtSerial.TabIndex = 319;
            this.txtSerial.Visible = false;
            this.txtSerial.aaKeyDown += new aaKeyDownHandler(this.txtSerial_aaKeyDown);
            // 
            // cboHHSerial
            // 
            this.cboHHSerial.aaCodeWidth = 120;
            this.cboHHSerial.aaLabel = "Mã hàng";
            this.cboHHSerial.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.cboHHSerial.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.cboHHSerial.BackColor = Color.Transparent;
            this.cboHHSerial.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.cboHHSerial.Label = "Mã hàng";
            this.cboHHSerial.Location = new Point(973, 11);
            this.cboHHSerial.Margin = new Padding(5, 5, 7, 5);
            this.cboHHSerial.Name = "cboHHSerial";
            this.cboHHSerial.Size = new Size(242, 25);
            this.cboHHSerial.TabIndex = 318;
            this.cboHHSerial.Visible = false;
            // 
            // S01F_PhieuDeNghiNK
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1240, 672);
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
            ((ISupportInitialize)this.g).EndInit();
            this.grbSerial.ResumeLayout(false);
            this.grbSerial.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}

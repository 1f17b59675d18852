/*
 * A Windows Forms document screen for a stock-issue request, built on the SydaraChungTu base. An
 * entity holds one header row (drInfo/dtInfo) and an item table (dtItem) shown in grid g, and
 * every handler here reads and writes them. Item rows arrive from five paths: barcode scans, the
 * grid's product lookup, the multi-select dialog, and the import methods FromTDM, FromBaoCaoTon
 * and FromReftVoucher. Each path recomputes the footer totals through TinhTongTien. Before saving,
 * lock and input checks run, then GetDataForSave fills defaults and Save writes the header and
 * item tables. Toolbar actions can fill warehouse and lot from on-hand stock or create an issue
 * voucher from the grid.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Controls;
using PrineVo.Core.DataFuncs;
using PrineVo.FormExtensions;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using EvteRo.BanHang;
using EvteRo.BanHang.BanLeV2;
using EvteRo.Lookup.Handlers;
using EvteRo.LotDate;
using EvteRo.PosKho;
using EvteRo.Pos_BanHang;
using EvteRo.Pos_BaoCao;
using EvteRo.Pos_Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS01_DeNghiXK", Title = "Kế hoạch xuất kho")]
    public class S01F_PhieuDeNghiXK : SydaraChungTu
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Footer total of the grid's ThanhTien column. Only TinhTongTien writes it, and
        /// SetEnableControl keeps it read-only.
        /// </summary>
        private SydaraNumber txtTongTien;
        /// <summary>
        /// Footer total of the grid's SoLuong column, maintained the same way as txtTongTien.
        /// </summary>
        private SydaraNumber txtTongSL;
        /// <summary>
        /// Barcode entry box. ScanBox_CodeEntered resolves a typed code, and a chosen or matched
        /// product is appended as a new item row by cbBarcode_aaItemSelected.
        /// </summary>
        private PosScanBox scanBox;
        private GroupBox grpBarCode;
        /// <summary>
        /// Stock status label. Setupform binds it to the grid and the warehouse combo.
        /// </summary>
        private StatusLabel lblTonKho;

        /// <summary>
        /// Factory used to open the form. An empty ID1 and the copy flag are passed straight
        /// through to the entity.
        /// </summary>
        public static Form DeNghiXK(string ID1 = "", bool copy = false)
        {
            return new S01F_PhieuDeNghiXK(ID1, copy);
        }

        public S01F_PhieuDeNghiXK() : this("", false)
        {
        }

        /// <summary>
        /// Grid handlers are attached once per instance. The entity built from ID1 and copy
        /// supplies the header row, the item table and the reference list that all later methods
        /// use.
        /// </summary>
        public S01F_PhieuDeNghiXK(string ID1 = "", bool copy = false) : base()
        {
            InitializeComponent();
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;
            entity = new DeNghiXuatKhoEntity(ID1, copy);
        }

        #region FormField

        /// <summary>Kho xuất</summary>
        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth.Long)]
        public SydaraComboBox cboMaKho { get; set; }

        /// <summary>Bộ phận</summary>
        [FieldTLeft("MaBP", typeof(LookupBoPhan), Width = FieldWidth.Long)]
        public SydaraComboBox cboMaBP { get; set; }

        /// <summary>Khách hàng</summary>
        [FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth.Long)]
        public SydaraComboBox cboMaKH { get; set; }

        /// <summary>Nhân viên</summary>
        [FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth.Long)]
        public SydaraComboBox cboMaNV { get; set; }

        /// <summary>Dự án</summary>
        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth.Long)]
        public SydaraComboBox cboMaDA { get; set; }

        /// <summary>Ngày giao</summary>
        [FieldTLeft("NgayGiao", Label = "Ngày giao", Width = FieldWidth.Long)]
        public DateTimeEditor dtpNgayGiao { get; set; }

        /// <summary>Diễn giải</summary>
        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth.Double)]
        public TextEditor txtGhiChu { get; set; }

        // Cột bên phải
        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth.Double)]
        public TextEditor txtID2 { get; set; }

        /// <summary>Ngày lập</summary>
        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth.Double)]
        public DateTimeEditor dtpNgayLap { get; set; }

        ///<summary>Trạng thái chứng từ</summary>
        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth.Double)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        // CỘT BÊN TRÁI
        /// <summary>Người liên hệ</summary>
        [FieldBLeft("NguoiLienHe", Label = "Liên hệ", Width = FieldWidth.Long)]
        public TextEditor txtNguoiLienHe { get; set; }

        /// <summary>Nhân viên kế hoạch</summary>
        [FieldBLeft("MaNVKD", Label = "NV mua hàng", Width = FieldWidth.Long)]
        public SydaraComboBox cboMaNVKD { get; set; }

        /// <summary>Bảng giá</summary>
        [FieldBLeft("MaBG", typeof(LookupBangGiaMua), Width = FieldWidth.Long)]
        public SydaraComboBox cboMaBG { get; set; }

        // CỘT BÊN PHẢI
        /// <summary>Mã tiền</summary>
        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; } // MaTien

        /// <summary>NV lập</summary>
        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; } // MaNVLap

        /// <summary>Loại chứng từ</summary>
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; } // LoaiCT

        #endregion FormField

        /// <summary>
        /// Lists the four field panels in the same order as the FieldTLeft/TRight/BLeft/BRight
        /// attributes on the properties above.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>
            {
                FieldCategory.TLeft,
                FieldCategory.TRight,
                FieldCategory.BLeft,
                FieldCategory.BRight,
            };
        }

        public string MaPhieuParent { get; set; }

        #region FromOther

        /// <summary>
        /// Imports material lines from stored procedure S01S_TPXK_FTDM for the given id1List. The
        /// first result row fills the header, each result row becomes one item row, and each row
        /// records a "TDM" reference. Redraw is off during the bulk add, and the finally block
        /// restores it and recomputes totals even if the fetch or an assignment throws.
        /// </summary>
        public void FromTDM(string id1List, string id2List)
        {
            try
            {
                g.Redraw = false;
                DataTable dtbl = Db.FetchTable("S01S_TPXK_FTDM",
                    "@ID1", SqlDbType.NVarChar, id1List,
                    "@lang", SqlDbType.NVarChar, lg,
                    "@Type", SqlDbType.NVarChar, 0);

                // Header values come from the first result row only. With an empty result the
                // header is left as it was and the loop below adds nothing.
                if (dtbl.Rows.Count > 0)
                {
                    DataRow row = dtbl.Rows[0];
                    // id1ref receives the whole id1List string as passed, not one ID per row.
                    CoreCols.SetValue("id1ref", entity.drInfo, id1List);
                    CoreCols.SetValue("Field3", entity.drInfo, CoreCols.GetString("MaTP", row));
                    CoreCols.SetValue("Field4", entity.drInfo, CoreCols.GetString("DVTTP", row));

                    CoreCols.SetValue("LoaiCT", entity.drInfo, "DNXK");
                    CoreCols.SetValue("GhiChu", entity.drInfo, "Xuất kho cho " + CoreCols.GetString("ID2LSX", row));
                }

                // Each result row maps material code MaNVL into both MaHang and MaBienThe, the
                // required quantity SLYeuCauHH into SoLuong, and the material warehouse KhoNVL
                // into MaKho.
                foreach (DataRow dr in dtbl.Rows)
                {
                    DataRow drN = entity.dtItem.NewRow();
                    CoreCols.SetValue(Cols.TenHang2, drN, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.TenHang, drN, CoreCols.GetString(Cols.TenHang, dr));
                    CoreCols.SetValue(Cols.MaHang, drN, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaBienThe, drN, CoreCols.GetString(Cols.MaNVL, dr));
                    CoreCols.SetValue(Cols.MaDVT, drN, CoreCols.GetString("DVTNVL", dr));

                    CoreCols.SetValue(Cols.SoLuong, drN, CoreCols.GetString("SLYeuCauHH", dr));

                    CoreCols.SetValue(Cols.MaKho, drN, CoreCols.GetString("KhoNVL", dr));

                    // These three reference columns keep each line linked to its source lines:
                    // ID1TDM, IDTDM and ID1LSX.
                    CoreCols.SetValue(Cols.ID1Ref, drN, CoreCols.GetString("ID1TDM", dr));
                    CoreCols.SetValue(Cols.IDItemReft, drN, CoreCols.GetString("IDTDM", dr));
                    CoreCols.SetValue(Cols.ID2Ref, drN, CoreCols.GetString("ID1LSX", dr));

                    CoreCols.SetValue("TenDVT", drN, CoreCols.GetString("TenDVTNVL", dr));
                    CoreCols.SetValue("Field3", drN, CoreCols.GetString("MaTP", dr));
                    CoreCols.SetValue("Field4", drN, CoreCols.GetString("DVTTP", dr));
                    CoreCols.SetValue("Field5", drN, CoreCols.GetString("MaKH", dr));

                    CoreCols.SetValue("Huy", drN, 0);
                    // Stamping the current document's ID1 ties the imported line to this document.
                    CoreCols.SetValue("ID1", drN, strID1);

                    entity.dtItem.Rows.Add(drN);

                    // One reference entry is added per item row, so several rows from the same
                    // source produce repeated FromID1/FromID2 pairs.
                    entity.IDRefs.Add(new IDRefItem
                    {
                        FromID1 = CoreCols.GetString(Cols.ID1Ref, drN),
                        FromID2 = CoreCols.GetString(Cols.ID2Ref, drN),
                        FromLoai = "TDM",
                        GhiChu = "Tính định mức -> phiếu xuất kho"
                    });
                }

                // Grid formatting is reapplied once after all rows are in, not per row, while
                // redraw is still off.
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
        }

        #endregion FromOther

        #region Events

        /// <summary>
        /// Starts from the base toolbar and adds four buttons. The create-voucher, on-hand and
        /// location-suggestion buttons are always added. Multi-item selection is added only when
        /// the IV_ChonNhieuMaHangChungTu setting is on.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var list = base.GetToolbarButtons();
            list.Add(ButtonEvent.WithClick("btn_CreatePXK", "Tạo phiếu xuất kho", btn_CreatePNK_Click));

            if (PosThietLap.IV_ChonNhieuMaHangChungTu)
            {
                list.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }
            list.Add(ButtonEvent.WithClick("btnOnHand", "Tồn kho tức thời", btnOnHand_Click));
            list.Add(ButtonEvent.WithClick("btnDeXuatKho", "Đề xuất V.trí kho", btnDeXuatKho_Click));

            return list;
        }

        /// <summary>
        /// Editing is refused in two cases: when the period lock check fails, or when an issue
        /// voucher already references this request. In the second case a warning names that
        /// voucher's code.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo()) return false;

            string idPXK = PosKhos.GetIDRefOfPXK(strID1);
            if (!string.IsNullOrEmpty(idPXK))
            {
                Msg.Warning("Phiếu đề nghị đã được tạo phiếu xuất kho " + idPXK);
                return false;
            }

            return base.PreEdit();
        }

        protected override bool BeforeSave()
        {
            // The lock check runs again here, since the date may have changed while editing.
            if (entity.CheckKhoaSo()) return false;

            // CheckDataBeforeSave collects every problem into one message. Any non-empty text
            // blocks the save and is shown as a single warning.
            string msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }

            return base.BeforeSave();
        }

        /// <summary>
        /// Deletion is delegated to PosKhos.DeletePXK with DoClose as its callback. The lock check
        /// comes first so a locked period cannot be changed, and totals are recomputed afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo()) return;

            PosKhos.DeletePXK(strID1, txtID2.Text, DoClose);
            TinhTongTien();
        }

        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // Builds the print data set from two tables: header data from the report call, named
            // "Info", and the item rows, named "Item".
            DataTable dt = PosKhos.GetReport_PhieuXuatKho(strID1, lg, 0);
            dt.TableName = "Info";
            // A copy of the item table is used so the QR column added below does not change the
            // entity's own table.
            DataTable dtItem = entity.dtItem.Copy();

            QrCodeFactory.Generate(dtItem, typeof(DeNghiXuatQrCodeBuilder), "QrCode");
            dtItem.TableName = "Item";
            var data = new DataSet
            {
                Tables = { dt, dtItem },
            };
            // The form's Name is passed as the report key.
            frmReport.ShowReport(this, data, Name);
        }

        #endregion Events

        #region Functions

        /// <summary>
        /// Registers lookups for the header combos and grid columns, turns on the scan area, and
        /// attaches the warehouse and customer change handlers.
        /// </summary>
        protected override void Setupform()
        {
            lblTonKho.Bind(g, cboMaKho);
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            // An empty row is inserted into the customer lookup so the field can be left blank.
            cboMaKH.aaInsertRowNull = true;

            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);

            // The grid's product column uses purchase-price data, and a pick there goes to
            // sfBarcode_aaItemSelected, which fills the current row rather than adding one.
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupViTriKhoTon.ComboGrid_ViTriKhoTon(g);

            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            LotDateLookup.ComboGrid_LotDate(g, "SoLot");

            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupCongThuc.ComboGrid_CongThuc(g);

            // The GiaVon column gets a combo editor keyed by the purchase price-history lookup
            // name.
            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaDonGia");

            grpBarCode.Visible = true;
            scanBox.Visible = true;
            SetupScanBox();

            cboMaKho.aaItemChanged += cboKhoXuat_aaItemChanged;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
        }

        private void SetupScanBox()
        {
            // Price list and warehouse are given as lambdas, so each scan reads the combos'
            // current selections instead of the values at setup time.
            scanBox.UseProductSource(() => cboMaBG?.SelectedValue, () => cboMaKho?.SelectedValue, LoaiBangGia.Mua, true);
            scanBox.ItemSelected += cbBarcode_aaItemSelected;
            scanBox.CodeEntered += ScanBox_CodeEntered;
        }

        /// <summary>
        /// Resolves a typed or scanned code to a product and adds it as a new row. Anything from
        /// the first '|' on is dropped and spaces trimmed, so "ABC123|5 " becomes "ABC123", and
        /// null becomes an empty code. The lookup runs with mode 1 first and falls back to mode 0
        /// only if nothing was found. With no match the box shows suggestions. Exceptions are
        /// logged, not rethrown.
        /// </summary>
        private void ScanBox_CodeEntered(string code)
        {
            try
            {
                code = (code ?? string.Empty).Split('|')[0].Trim();
                var dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 1);
                if (dt.Rows.Count == 0)
                {
                    dt = PosBanHangs.GetDataHangHoaByBarCode(code, lg, 0);
                }

                if (dt.Rows.Count > 0)
                {
                    // The price list currently chosen in the scan box is applied to the found row
                    // before the row is copied into the item table.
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
        /// Appends one item row built from a product row. Code goes into MaBienThe, Name into both
        /// TenHang and TenHang2, and GiaBanSi into GiaVon. Size and colour are copied only when
        /// those features are enabled in PosThietLap.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;
            try
            {
                g.Redraw = false;
                string key = CoreCols.GetString("Code", dr);
                DataRow drN = entity.dtItem.NewRow();
                CoreCols.SetValue("MaBienThe", drN, key);
                CoreCols.SetValue("MaBarCode", drN, CoreCols.GetString("MaBarCode", dr));
                CoreCols.SetValue("TenHang", drN, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("MaHang", drN, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("TenHang2", drN, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("TenQuyCach", drN, CoreCols.GetString("QuiCach", dr));
                CoreCols.SetValue("GhiChu", drN, CoreCols.GetString("MoTa", dr));

                // Unit columns are filled by PosUIHelper.SetDvt from the product's "DVT" data.
                PosUIHelper.SetDvt(dr, drN, "DVT");
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue("TenSize", drN, CoreCols.GetString("TenSize", dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue("TenMau", drN, CoreCols.GetString("TenMau", dr));
                }

                double gia = CoreCols.GetDouble("GiaBanSi", dr);
                CoreCols.SetValue("GiaVon", drN, gia);

                // The warehouse is first resolved per item through LookupKho.SetMaKho. If that
                // leaves MaKho blank, the header warehouse code and name are used.
                LookupKho.SetMaKho(drN, key, cboMaKho);
                if (string.IsNullOrEmpty(Fields.ToText(drN["MaKho"])))
                {
                    drN["MaKho"] = cboMaKho.SelectedValue;
                    drN["TenKho"] = cboMaKho.aaValueName;
                }
                // With catch weight on, one catch-weight unit is entered and SoLuong becomes the
                // conversion factor. For example, HSQDCW 2.5 gives SoLuongCW 1 and SoLuong 2.5.
                // Otherwise SoLuong is 1.
                if (PosThietLap.IsQLCatchWeight)
                {
                    double hswc = CoreCols.GetDouble("HSQDCW", dr);
                    CoreCols.SetValue("SoLuongCW", drN, 1);
                    CoreCols.SetValue("HSQDCW", drN, hswc);
                    CoreCols.SetValue("SoLuong", drN, hswc);
                }
                else
                {
                    CoreCols.SetValue("SoLuong", drN, 1);
                }

                CoreCols.SetValue("Huy", drN, 0);
                CoreCols.SetValue("ID1", drN, entity.ID1);

                entity.dtItem.Rows.Add(drN);
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            // Focus goes back to the scan box for the next code. This is reached only when the row
            // was added without an exception, because an exception leaves the method after the
            // finally block.
            ActiveControl = scanBox;
            scanBox.FocusScan();
        }

        /// <summary>Cho phép nhập liệu</summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            // The scan box follows the form's edit state, and the null check guards calls made
            // before the designer has created it.
            if (scanBox != null)
            {
                scanBox.ReadOnly = !IsEnable;
            }
            // The create-voucher button is enabled exactly when F4 is not enabled, the inverse of
            // BtnF4Enabled.
            QuickButtonEnabled("btn_CreatePXK", !BtnF4Enabled);
            // These three controls stay read-only whatever IsEnable is.
            cboMaNVLap.Enabled = false;
            txtTongTien.AllowEdit = false;
            txtTongSL.AllowEdit = false;
        }

        /// <summary>Nhập liệu chưa đủ</summary>
        private string CheckDataBeforeSave()
        {
            // Kiểm tra hàng háo,
            string mes = "";
            // control records which field should receive focus. It is set to 1 when the document
            // code is missing or invalid, which focuses txtID2 in the switch below.
            int control = 0;
            if (txtID2.IsMissingID2)
            {
                mes = $"Chưa nhập mã phiếu.\r\n";
                control = 1;
            }

            string reason = "";
            // IsValidNhapMa fills reason, which is appended after "Mã phiếu" in the message.
            if (!txtID2.IsValidNhapMa(ref reason))
            {
                mes = $"{mes}Mã phiếu {reason}\r\n";
                if (control == 0) control = 1;
            }

            // An empty grid adds a message but does not set a focus target.
            if (g.IsEmpty) mes += "Chưa nhập hàng hoá và giá.\r\n";

            switch (control - 1)
            {
                case 0:
                    txtID2.Focus(); break;
                case 2:
                    cboMaKho.Focus(); break;
            }

            // Rows for which DataUtil.CanAccess is false are skipped. The check stops at the first
            // row missing a warehouse or a unit, so at most one row-level message is appended
            // after the header messages.
            foreach (DataRow drIt in dtItem.Rows)
            {
                if (!DataUtil.CanAccess(drIt)) continue;

                if (string.IsNullOrEmpty(Fields.ToText(drIt["MaKho"])))
                {
                    mes += $"{CoreCols.GetString("MaHang", drIt)} Chưa nhập kho hàng.";
                    return mes;
                }
                if (string.IsNullOrEmpty(Fields.ToText(drIt["MaDVT"])))
                {
                    mes += $"Chưa chọn đơn vị tính cho mã hàng {Fields.ToText(drIt["MaHang"])}";
                    return mes;
                }
            }

            return mes;
        }

        /// <summary>
        /// Fills values the user does not enter before saving. It clears Huy, defaults the
        /// currency, sets the exchange rate, stamps each accessible item row with this document's
        /// ID1 and Huy 0, and settles each row's warehouse.
        /// </summary>
        private void GetDataForSave()
        {
            entity.drInfo["Huy"] = 0;
            if (cboMaTien.IsEmpty)
            {
                // A blank currency falls back to the system's base currency code
                // ThamSoHeThong.DongTienNguyenTe.
                dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe;
            }
            // TyGia takes the currency combo's aaValueName when multi-currency is on; otherwise it
            // is the string "1".
            dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";
            // Warehouse handling depends on whether the grid's MaKho column is visible. When
            // visible, only blank row warehouses are filled from the header. When hidden, every
            // row is overwritten. For example, a row with K02 and header K01 keeps K02 if the
            // column is visible but becomes K01 if it is hidden.
            bool hasKho = g.Cols["MaKho"].Visible;

            foreach (DataRow row in dtItem.Rows)
            {
                if (DataUtil.CanAccess(row))
                {
                    row["ID1"] = strID1;
                    row["Huy"] = 0;
                    if (hasKho)
                    {
                        if (string.IsNullOrEmpty(Fields.ToText(row["MaKho"])))
                        {
                            row["MaKho"] = cboMaKho.SelectedValue;
                        }
                    }
                    else
                    {
                        row["MaKho"] = cboMaKho.SelectedValue;
                    }
                    // TenHang2 is refreshed from TenHang on every accessible row so the two names
                    // match when saved.
                    CoreCols.SetValue(Cols.TenHang2, row, CoreCols.GetString(Cols.TenHang, row));
                }
            }
            // When IV_ApGiaVonTamTinh_PXK is on, provisional cost is bound into GiaVon using the
            // document date.
            if (PosThietLap.IV_ApGiaVonTamTinh_PXK)
            {
                PosUIHelper.BindGiaVonTamTinh(g, dtpNgayLap.Value, "GiaVon", false);
            }
        }

        /// <summary>
        /// Save preparation is delegated entirely to GetDataForSave.
        /// </summary>
        protected override void PrepareSaveData()
        {
            GetDataForSave();
        }

        /// <summary>
        /// Writes through one DbExecutor: the header table keyed by ID1 first, then the item rows
        /// keyed by ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            db.ExecUpdate("S09T_HopDong_INFO", "ID1", dtInfo);
            db.ExecUpdate("S09T_HopDong_ITEM", "ID", dtItem);
        }

        #region Format / Tinh

        /// <summary>
        /// Loads the saved layout "S01F_PhieuDeNghiXK.g" and then turns on the lot/date columns
        /// used for issuing.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S01F_PhieuDeNghiXK.g", 0);
            LotDateHelper.EnableCotLotDateXuat(g);
        }

        /// <summary>
        /// Both footer totals are read from grid subtotals, so they reflect whatever rows the grid
        /// currently holds.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = g.GetSubTotal("SoLuong");
            txtTongTien.NumValue = g.GetSubTotal("ThanhTien");
        }

        #endregion Format / Tinh

        /// <summary>
        /// The OnLoadPXK callback, when set, runs before SysList.Populate and before LoaiCT is
        /// taken from the counter. A LoaiCT written by the callback, such as FromTDM's "DNXK", is
        /// therefore replaced by the counter code.
        /// </summary>
        protected override void NewMode()
        {
            OnLoadPXK?.Invoke(this);
            SysList.Populate(this);

            CoreCols.SetValue(Cols.LoaiCT, entity.drInfo, entity.Counter.Code);
            txtLoaiCT.Text = entity.Counter.Code;
        }

        /// <summary>
        /// Optional caller hook invoked once from NewMode with this form. It is null unless a
        /// caller assigns it.
        /// </summary>
        public Action<S01F_PhieuDeNghiXK> OnLoadPXK;

        // INPUT BaoCao
        public void FromBaoCaoTon(DataTable dtbInput)
        {
            // A null table returns without touching the document. An empty table only sets the
            // header note. Every input column is copied by name, then variant, quantity from
            // SLTon, and zeroed prices override the copied values.
            if (dtbInput == null) return;

            CoreCols.SetValue("GhiChu", entity.drInfo, "Tạo từ báo cáo tồn kho");
            List<string> inputCols = DataUtil.GetColumns(dtbInput);

            foreach (DataRow dr in dtbInput.Rows)
            {
                DataRow drN = entity.dtItem.NewRow();

                DataUtil.CopyRow(dr, drN, inputCols);
                string mDVT = PosUIHelper.SetDvt(dr, drN, "DVT");

                CoreCols.SetValue("MaKho", drN, CoreCols.GetString("MaKho", dr));
                CoreCols.SetValue("MaBienThe", drN, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("SoLuong", drN, CoreCols.GetString("SLTon", dr));
                CoreCols.SetValue("GiaVon", drN, 0);
                CoreCols.SetValue("ThanhTien", drN, 0);
                CoreCols.SetValue("GhiChu", drN, "Được tạo từ báo cáo tồn");

                CoreCols.SetValue("STTien", drN, 0);

                CoreCols.SetValue("Huy", drN, 0);
                CoreCols.SetValue("ID1", drN, strID1);

                entity.dtItem.Rows.Add(drN);
            }
        }

        /// <summary>
        /// Imports lines from another voucher. ID, ID1 and ID2 are removed from the copied column
        /// list so new rows keep their own keys, and those source keys go into the
        /// ID1Reft/ID2Reft/IDItemReft columns instead. One reference entry per row records
        /// VcTypeReft as its source type.
        /// </summary>
        public void FromReftVoucher(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtbInput == null) return;

            CoreCols.SetValue("GhiChu", entity.drInfo, GhiChu);
            List<string> inputCols = DataUtil.GetColumns(dtbInput);
            inputCols.Remove("ID");
            inputCols.Remove("ID1");
            inputCols.Remove("ID2");

            foreach (DataRow dr in dtbInput.Rows)
            {
                string ID1Reft = CoreCols.GetString("ID1", dr);
                string ID2Reft = CoreCols.GetString("ID2", dr);
                // A missing or empty source ID reads as 0.
                int IDReft = CoreCols.GetInt("ID", dr, 0);
                DataRow drN = entity.dtItem.NewRow();

                DataUtil.CopyRow(dr, drN, inputCols);
                string mDVT = PosUIHelper.SetDvt(dr, drN, "DVT");

                // The source warehouse goes into MaKhoX and the source quantity into TrongLuong;
                // SoLuong is only what the column copy brought across.
                CoreCols.SetValue("MaKhoX", drN, CoreCols.GetString("MaKho", dr));
                CoreCols.SetValue("ID1Reft", drN, ID1Reft);
                CoreCols.SetValue("ID2Reft", drN, ID2Reft);
                CoreCols.SetValue("IDItemReft", drN, IDReft);
                CoreCols.SetValue("TrongLuong", drN, CoreCols.GetString("SoLuong", dr));
                CoreCols.SetValue("GhiChu", drN, $"Được tạo từ phiếu nhập kho {ID2Reft}");
                CoreCols.SetValue("STTien", drN, 0);

                CoreCols.SetValue("Huy", drN, 0);
                CoreCols.SetValue("ID1", drN, strID1);

                entity.dtItem.Rows.Add(drN);

                entity.IDRefs.Add(new IDRefItem
                {
                    FromID1 = ID1Reft,
                    FromID2 = ID2Reft,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
        }

        #endregion Functions

        #region mode Related

        /// <summary>
        /// Opening read-only compares the displayed total with the grid's ThanhTien subtotal. Only
        /// when they differ are totals recomputed and, for a saved document (non-empty ID1),
        /// TongTien and TongSL written straight to S09T_HopDong_INFO outside the normal save. A
        /// change in quantity alone with an unchanged amount does not trigger this write.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;

            double tien = g.GetSubTotal("ThanhTien");
            if (txtTongTien.NumValue != tien)
            {
                TinhTongTien();
                if (!string.IsNullOrEmpty(entity.ID1))
                {
                    string sql = @"
                        UPDATE S09T_HopDong_INFO
                        SET TongTien = @TongTien,
                            TongSL = @TongSL
                        WHERE ID1 = @ID1";
                    Db.ExecNonQuery(sql,
                        "@TongTien", SqlDbType.Float, txtTongTien.NumValue,
                        "@TongSL", SqlDbType.Float, txtTongSL.NumValue,
                        "@ID1", SqlDbType.NVarChar, entity.ID1);
                }
            }
        }

        /// <summary>
        /// The document code cannot be changed while editing an existing document.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
        }

        #endregion mode Related

        /// <summary>
        /// New grid rows default to the header warehouse and this document's ID1, with zero
        /// quantity, price and amount, and STTien false.
        /// </summary>
        private void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            g[e.Row, "MaKho"] = cboMaKho.SelectedValue;
            g[e.Row, "TenKho"] = cboMaKho.SelectedName;
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
        }

        private void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string mCol = g.Cols[e.Col].Name;

                // When the item code or variant changes, the row's warehouse is looked up again
                // from the current MaHang cell value.
                if (CoreCols.Is("MaBienThe", mCol) || CoreCols.Is("MaHang", mCol))
                {
                    string mBT = g.GetValueString("MaHang");
                    LookupKho.SetMaKho(g, mBT, cboMaKho);
                }

                // TinhTongTien also runs in the finally block, so totals are recomputed after
                // every edit whatever gAfterEdit returns.
                if (PosUIHelper.gAfterEdit(g))
                {
                    TinhTongTien();
                }
            }
            finally
            {
                TinhTongTien();
                g.Redraw = true;
            }
        }

        /// <summary>
        /// The grid-cell product pick fills the current row in place: price into GiaVon, units, and
        /// catch-weight data. It then resolves the warehouse from the editor text and starts
        /// editing SoLuong.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null) return;

            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaVon");
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);

            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
        }

        #region Button

        #region Button rowgrid

        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            // Rows picked in the purchase item search are added by PosKhos.ChonMaHang_MuiltilKho
            // using the header warehouse, then totals are recomputed.
            FormSearchMaHang.ShowChonMaHangMua(this, (DataRow[] rows) =>
            {
                PosKhos.ChonMaHang_MuiltilKho(entity.dtItem, rows, strID1, cboMaKho);
                TinhTongTien();
            });
        }

        /// <summary>Thay & tạo mới các dòng hàng hóa</summary>
        private void cboKhoXuat_aaItemChanged(object sender, EventArgs e)
        {
            // View mode ignores warehouse changes.
            if (entity.IsViewMode) return;
            // Continues only when a header row exists and either the combo has a value or F4 is
            // not enabled.
            if (!((!cboMaKho.IsEmpty || !BtnF4Enabled) && dtInfo != null && dtInfo.Rows.Count > 0)) return;

            string MaKho = CoreCols.GetString("MaKho", dtInfo.Rows[0]);
            // Re-selecting the warehouse already stored in the header does nothing. A real change
            // is passed to PosKhos.ProcessChangeKho with the grid and the new-form flag.
            if (CoreCols.Is(MaKho, cboMaKho.SelectedValue)) return;
            PosKhos.ProcessChangeKho(cboMaKho, g, IsNewForm);
        }

        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            if (entity.IsViewMode) return;

            var dr = cboMaKH.SelectedRow;
            // A cleared customer selection leaves the price list unchanged.
            if (dr == null) return;
            string mabg = Fields.ToText(dr["MaBG"]);
            // The customer's price list is used when it has one; otherwise the first price list
            // is selected.
            if (string.IsNullOrEmpty(mabg))
                cboMaBG.SelectFirstItem();
            else
                cboMaBG.SelectedValue = mabg;
        }

        private void btnTaoMaVo_Click(object sender, EventArgs e)
        {
            try
            {
                g.Redraw = false;
                // Runs PosVoChai.ProcessMaVo on the grid's table with the selected price list,
                // with redraw suspended and restored in finally.
                PosVoChai.ProcessMaVo(g.Table, cboMaBG.SelectedValue);
            }
            finally { g.Redraw = true; }
        }

        private void btnOnHand_Click(object sender, EventArgs e)
        {
            string maHang = CoreCols.GetString("MaHang", g);
            // A blank or whitespace-only current item code stops with a warning before the dialog
            // opens.
            if (string.IsNullOrEmpty(maHang) || string.IsNullOrWhiteSpace(maHang))
            {
                Msg.Warning("Không có mã hàng hóa");
                return;
            }

            // Đặt Onhand
            S10F_Onhand _frm = new S10F_Onhand();
            _frm.MaHH = CoreCols.GetString("MaHang", g);
            // The dialog gets the current row's code plus every grid item code joined with '|'.
            _frm.Mahangs = g.colList("MaHang", "|");
            _frm.aaItemSelected += FrmOnhand_aaItemSelected;
            _frm.AfterClose += Frm_AfterClose;
            MainUI.ShowDialog(_frm);
        }

        /// <summary>
        /// Applies on-hand rows chosen in the dialog to the selected grid rows. For each grid row,
        /// the first unused on-hand row with the same MaBienThe is taken, its warehouse, lot,
        /// expiry, location and MaXe are copied, and "flagset" marks it as used so no later grid
        /// row can take it.
        /// </summary>
        private void FrmOnhand_aaItemSelected(List<DataRow> dr, bool Multi)
        {
            if (dr.Count < 1) return;

            try
            {
                g.Redraw = false;
                foreach (DataRow drFrm in g.SelectedRows)
                {
                    string mBT = CoreCols.GetString(Cols.MaBienThe, drFrm);
                    string mKho = CoreCols.GetString(Cols.MaKho, drFrm);
                    string idLot = CoreCols.GetString(Cols.IdLot, drFrm);
                    string soLot = CoreCols.GetString(Cols.SoLot, drFrm);
                    string hanDung = CoreCols.GetString(Cols.HanDung, drFrm);
                    double mSLXref = CoreCols.GetDouble(Cols.SoLuong, drFrm);
                    string mXe = CoreCols.GetString("MaXe", drFrm);
                    string mVTKho = CoreCols.GetString("ViTriKho", drFrm);

                    foreach (DataRow dr1 in dr)
                    {
                        bool flagset = CoreCols.GetBool("flagset", dr1, false);
                        if (flagset) continue;

                        string mBTonHand = CoreCols.GetString(Cols.MaBienThe, dr1);
                        string mKhoonHand = CoreCols.GetString(Cols.MaKho, dr1);
                        string idLotonHand = CoreCols.GetString(Cols.IdLot, dr1);
                        string soLotonHand = CoreCols.GetString(Cols.SoLot, dr1);
                        string hanDungonHand = CoreCols.GetString(Cols.HanDung, dr1);
                        double mSLXTon = CoreCols.GetDouble("SoLuongKhaDung", dr1);
                        string mVTKhoonHand = CoreCols.GetString("ViTriKho", dr1);
                        string maXe = CoreCols.GetString("MaXe", dr1);

                        if (mBT.Equals(mBTonHand))
                        {
                            // When the requested quantity exceeds the available quantity, the user
                            // is asked. Any answer but Yes stops the whole remaining assignment.
                            // Yes caps the quantity, so 10 requested against 6 available becomes
                            // 6.
                            if (mSLXref > mSLXTon
                                && Msg.Question("Số lượng chứng từ lơn hơn số lượng tồn kho, bạn có muốn cập nhật các thông tin liên quan ?")
                                != DialogResult.Yes)
                            {
                                g.Redraw = true;
                                return;
                            }
                            if (mSLXref > mSLXTon)
                                CoreCols.SetValue(Cols.SoLuong, drFrm, mSLXTon);

                            CoreCols.SetValue(Cols.MaKho, drFrm, mKhoonHand);
                            CoreCols.SetValue(Cols.IdLot, drFrm, idLotonHand);
                            CoreCols.SetValue(Cols.SoLot, drFrm, soLotonHand);
                            CoreCols.SetValue(Cols.HanDung, drFrm, hanDungonHand);
                            CoreCols.SetValue("ViTriKho", drFrm, mVTKhoonHand);
                            CoreCols.SetValue("MaXe", drFrm, maXe);

                            flagset = true;
                        }

                        if (flagset)
                        {
                            CoreCols.SetValue("flagset", dr1, true);
                            break;
                        }
                    }
                }
            }
            catch { }
            finally
            {
                g.Redraw = true;
            }
        }

        private void Frm_AfterClose()
        {
        }

        #endregion Button rowgrid

        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            // Queries on-hand stock as of now for every grid item code, with an empty warehouse
            // filter. A "flagset" column defaulting to false tracks which on-hand rows have
            // already been assigned.
            string maHang = g.colList("MaHang", "|");
            DataTable dtOnhand = Db.FetchTable("S10S_BC_Onhand",
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                    "@MaKho", SqlDbType.NVarChar, "",
                    "@MaHang", SqlDbType.NVarChar, maHang,
                    "@chkShowMauSize", SqlDbType.Bit, false,
                    "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                    "@chkShowLotDate", SqlDbType.Bit, PosThietLap.IsQLLotDate,
                    "@chkShowViTriKho", SqlDbType.Bit, false,
                    "@chkNhomKho", SqlDbType.Bit, true,
                    "@aVariable", SqlDbType.Bit, false,
                    "@type", SqlDbType.SmallInt, 1,
                    "@lang", SqlDbType.NVarChar, CurrentUser.Language);

            DataUtil.AddColumnDf(dtOnhand, "flagset", typeof(bool), false);

            // With no on-hand rows an info message is shown and nothing changes.
            if (dtOnhand.Rows.Count < 1)
            {
                Msg.Info("Không tìm thấy kho phù hợp");
                return;
            }

            try
            {
                g.Redraw = false;

                // For each item row, the first unused on-hand row with the same variant and enough
                // available quantity is applied. For example, with 5 requested and on-hand K1 3
                // and K2 8, K1 is skipped and K2 is assigned and flagged, so a later row for that
                // item cannot reuse K2.
                foreach (DataRow drFrm in entity.dtItem.Rows)
                {
                    string mBT = CoreCols.GetString(Cols.MaBienThe, drFrm);
                    string mKho = CoreCols.GetString(Cols.MaKho, drFrm);
                    string idLot = CoreCols.GetString(Cols.IdLot, drFrm);
                    string soLot = CoreCols.GetString(Cols.SoLot, drFrm);
                    string hanDung = CoreCols.GetString(Cols.HanDung, drFrm);
                    double mSLXref = CoreCols.GetDouble(Cols.SoLuong, drFrm);

                    foreach (DataRow dr1 in dtOnhand.Rows)
                    {
                        bool flagset = CoreCols.GetBool("flagset", dr1, false);
                        if (flagset) continue;

                        string mBTonHand = CoreCols.GetString(Cols.MaBienThe, dr1);
                        string mKhoonHand = CoreCols.GetString(Cols.MaKho, dr1);
                        string idLotonHand = CoreCols.GetString(Cols.IdLot, dr1);
                        string soLotonHand = CoreCols.GetString(Cols.SoLot, dr1);
                        string hanDungonHand = CoreCols.GetString(Cols.HanDung, dr1);
                        double mSLXTon = CoreCols.GetDouble("SoLuongKhaDung", dr1);

                        if (mBT.Equals(mBTonHand) && mSLXref <= mSLXTon)
                        {
                            // A match counts as used only if it supplied a warehouse or filled a
                            // blank lot. An on-hand row with no warehouse, matched to a row that
                            // already has a lot, stays unflagged and the search moves to the next
                            // on-hand row.
                            if (!string.IsNullOrEmpty(mKhoonHand))
                            {
                                CoreCols.SetValue(Cols.MaKho, drFrm, mKhoonHand);
                                flagset = true;
                            }
                            if (string.IsNullOrEmpty(idLot))
                            {
                                CoreCols.SetValue(Cols.IdLot, drFrm, idLotonHand);
                                CoreCols.SetValue(Cols.SoLot, drFrm, soLotonHand);
                                CoreCols.SetValue(Cols.HanDung, drFrm, hanDungonHand);
                                flagset = true;
                            }
                        }

                        if (flagset)
                        {
                            CoreCols.SetValue("flagset", dr1, true);
                            break;
                        }
                    }
                }
            }
            catch { }
            finally { g.Redraw = true; }
        }

        /// <summary>
        /// Passes the grid's table, the request voucher type and a note containing this request's
        /// ID2 to PosKhos.Create_PXK.
        /// </summary>
        private void btn_CreatePNK_Click(object sender, EventArgs e)
        {
            DataTable dtbPNX = g.Table;
            PosKhos.Create_PXK(dtbPNX, VCTypes.PhieuDeNghiXK, "Tạo từ đề nghị XK " + entity.ID2);
        }

        #endregion Button

        #region Windows Form Designer generated code

        /// <summary>
        /// Disposes the designer container when disposing, then defers to the base form.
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
        /// Creates the scan area, stock label and footer totals, and resizes inherited base-form
        /// panels. grpBarCode holds scanBox and lblTonKho on the info tab above grid g.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txtTongTien = new SydaraNumber();
            this.txtTongSL = new SydaraNumber();
            this.scanBox = new PosScanBox();
            this.grpBarCode = new GroupBox();
            this.lblTonKho = new StatusLabel();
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
            this.pnlBottom.Location = new Point(10, 627);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongSL, 0);
            this.pnlBottom.Controls.SetChildIndex(this.txtTongTien, 0);
            this.pnlBottom.Controls.SetChildIndex(this.lbllinebottom, 0);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new Point(3, 191);
            this.tabFormInfo.Size = new Size(1233, 441);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Controls.Add(this.grpBarCode);
            this.tabPageInfo.Size = new Size(1225, 399);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            this.tabPageInfo.Controls.SetChildIndex(this.grpBarCode, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Location = new Point(4, 38);
            this.tabPageMore.Size = new Size(1225, 399);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomRight, 0);
            this.tabPageMore.Controls.SetChildIndex(this.flpBottomLeft, 0);
            // 
            // g
            // 
            this.g.Location = new Point(10, 37);
            this.g.Size = new Size(1200, 334);
            // 
            // pnTop
            // 
            this.pnTop.Location = new Point(29, 1);
            this.pnTop.Size = new Size(1207, 48);
            // 
            // pnMore
            // 
            this.pnMore.Location = new Point(251, 189);
            // 
            // flpBottomLeft
            // 
            this.flpBottomLeft.Size = new Size(832, 391);
            // 
            // flpBottomRight
            // 
            this.flpBottomRight.Location = new Point(841, 5);
            this.flpBottomRight.Size = new Size(378, 389);
            // 
            // lblLineHeader
            // 
            this.lblLineHeader.Size = new Size(1340, 1);
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = Color.Gray;
            this.txtTongTien.aaLabelWidth = 90;
            this.txtTongTien.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtTongTien.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = Color.Transparent;
            this.txtTongTien.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new Point(942, 5);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.Size = new Size(286, 26);
            this.txtTongTien.TabIndex = 36;
            // 
            // txtTongSL
            // 
            this.txtTongSL.aaForeColor = Color.Gray;
            this.txtTongSL.aaLabelWidth = 111;
            this.txtTongSL.aaTextAlign = HorizontalAlignment.Right;
            this.txtTongSL.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.txtTongSL.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = Color.Transparent;
            this.txtTongSL.Font = new Font("Segoe UI", 11.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new Point(656, 5);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.Size = new Size(268, 26);
            this.txtTongSL.TabIndex = 37;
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
            // grpBarCode
            // 
            this.grpBarCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.grpBarCode.Controls.Add(this.lblTonKho);
            this.grpBarCode.Controls.Add(this.scanBox);
            this.grpBarCode.Location = new Point(0, -5);
            this.grpBarCode.Name = "grpBarCode";
            this.grpBarCode.Size = new Size(1225, 40);
            this.grpBarCode.TabIndex = 1517;
            this.grpBarCode.TabStop = false;
            // 
            // lblTonKho
            // 
            this.lblTonKho.AutoSize = true;
            this.lblTonKho.Font = new Font("Arial", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(163)));
            this.lblTonKho.ForeColor = Color.FromArgb(243, 119, 53);
            this.lblTonKho.Location = new Point(531, 14);
            this.lblTonKho.Name = "lblTonKho";
            this.lblTonKho.Size = new Size(141, 16);
            this.lblTonKho.TabIndex = 10003;
            this.lblTonKho.Text = "Mã hàng : - Tồn kho :";
            // 
            // S01F_PhieuDeNghiXK
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1240, 672);
            this.Name = "S01F_PhieuDeNghiXK";
            this.Text = "Đề nghị xuất kho";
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

        #endregion Windows Form Designer generated code
    }
}

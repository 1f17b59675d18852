/*
 * Edits a request for goods to be received into stock: a header stored in S09T_HopDong_INFO and
 * item rows stored in S09T_HopDong_ITEM. Rows come from several sources: barcode scans, the grid's
 * item lookup, the multi-item picker, Excel import, or another voucher through FromReftVoucher.
 * Each edit recalculates the quantity and amount totals through TinhTongTien. On save, BeforeSave
 * validates the data, then Save calls GetDataForSave to stamp ID1, the cancel flag and the
 * warehouse on every row before writing both tables. Editing is blocked once the accounting period
 * is locked or once a receipt has been created from the request.
 */
using TalriRo;
using TalriRo.Forms;
using WelteRex;
using PrineVo;
using ValvaTix;
using PrineVo.ImportExport;
using PrineVo.Core;
using static PrineVo.Views;
using PrineVo.Forms;
using PrineVo.Controls;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using EvteRo.Lookup.Handlers;
using EvteRo.Forms;
using EvteRo.PosKho;
using TalriRo.Forms.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AD = WelteRex.SydaraSqlData;
using EvteRo.BanHang;
using EvteRo.LotDate;
using EvteRo.Melamine;
using System.Collections.Concurrent;
using PrineVo.KhungSom;

namespace EvteRo.Pos_Kho
{
    [MenuForm("lblS01_DeNghiNK")]
    public partial class S01F_PhieuDeNghiNK : PrineVo.Forms.SydaraFormChungTu
    {
        /// <summary>
        /// Factory for the menu: builds the form for voucher ID1, or for a copy of it when copy is
        /// true.
        /// </summary>
        public static Form DeNghiNK(string ID1 = "", bool copy = false)
        {
            return new S01F_PhieuDeNghiNK(ID1, copy);
        }

        public S01F_PhieuDeNghiNK() : this("", false)
        {

        }

        /// <summary>
        /// Wired in Setupform to lblTonKho, the grid and the warehouse combo so that stock on hand
        /// can be shown for the current item.
        /// </summary>
        private TonKhoHienTai tonKhoNow = new TonKhoHienTai();

        /// <summary>
        /// The entity is created after InitializeComponent, so designer controls exist before any
        /// entity-driven code runs.
        /// </summary>
        public S01F_PhieuDeNghiNK(string ID1 = "", bool copy = false)
        {
            InitializeComponent();
            cboBarcode.aaAcceptNextControl = false;
            entity = new DeNghiNhapKhoEntity(ID1, copy);
        }

        /// <summary>
        /// Invoked first thing in NewMode, so a caller can pre-fill a fresh request (for example
        /// through FromReftVoucher) before list defaults and the voucher type are applied.
        /// </summary>
        public Action<S01F_PhieuDeNghiNK> OnLoadPNK;

        [FieldTLeft("MaKho", typeof(LookupKho), Width = FieldWidth._1)]
        public SydaraComboBox cboMaKho { get; set; }

        [FieldTLeft("MaBP", typeof(LookupBoPhan), Width = FieldWidth._1)]
        public SydaraComboBox cboMaBP { get; set; }

        [FieldTLeft("MaKH", Label = "Đối tượng", Width = FieldWidth._1)]
        public SydaraComboBox cboMaKH { get; set; }

        [FieldTLeft("MaNV", Label = "Nhân viên", Width = FieldWidth._1)]
        public SydaraComboBox cboMaNV { get; set; }

        [FieldTLeft("MaDA", typeof(LookupDuAn), Label = "Dự án", Width = FieldWidth._1)]
        public SydaraComboBox cboMaDA { get; set; }

        [FieldTLeft("NgayGiao", Label = "Ngày nhận", Width = FieldWidth._1)]
        public DateTimeEditor dtpNgayGiao { get; set; }

        [FieldTLeft("GhiChu", Label = "Diễn giải", Width = FieldWidth._2)]
        public TextEditor txtGhiChu { get; set; }

        [FieldTRight("ID2", Label = "Mã phiếu", Width = FieldWidth._2)]
        public TextEditor txtID2 { get; set; }

        [FieldTRight("NgayLap", Label = "Ngày lập", Width = FieldWidth._2)]
        public DateTimeEditor dtpNgayLap { get; set; }

        [FieldTRight("TrangThaiCT", Label = "Trạng thái", Width = FieldWidth._2)]
        public DropdownEditor cboTrangThaiCT { get; set; }

        [FieldBLeft("NguoiLienHe", Label = "Liên hệ", Width = FieldWidth._1)]
        public TextEditor txtNguoiLienHe { get; set; }

        [FieldBLeft("MaNVKD", Label = "NV mua hàng", Width = FieldWidth._1)]
        public SydaraComboBox cboMaNVKD { get; set; }

        [FieldBLeft("MaBG", typeof(LookupBangGiaMua), Width = FieldWidth._1)]
        public SydaraComboBox cboMaBG { get; set; }

        [FieldBRight("MaTien", typeof(LookupTyGia))]
        public SydaraComboBox cboMaTien { get; set; }

        [FieldBRightReadOnly("MaNVLap", typeof(LookupMaNVLap))]
        public SydaraComboBox cboMaNVLap { get; set; }
        [FieldBRightReadOnly("LoaiCT", Label = "Loại CT")]
        public TextEditor txtLoaiCT { get; set; }


        /// <summary>
        /// Enables all four header panels that the Field attributes above place their editors into.
        /// </summary>
        protected override List<FieldCategory> GetPanels()
        {
            return new List<FieldCategory>() { FieldCategory.TopLeft, FieldCategory.TopRight, FieldCategory.BottomLeft, FieldCategory.BottomRight };
        }

        /// <summary>
        /// Adds two buttons to the base toolbar in every case; the multi-item picker button is
        /// added only when the AP_ChonNhieuMaHangChungTu setting is on.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();
            buttons.Add(ButtonEvent.WithClick("btnCreate_PNK", "Tạo PNK", btnCreate_PNK_Click));
            buttons.Add(ButtonEvent.WithClick("btnDeXuatKho", "D.sách vị trí xếp hàng", btnDeXuatKho_Click));
            if (PosThietLap.AP_ChonNhieuMaHangChungTu)
            {
                buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            }
            return buttons;
        }

        /// <summary>
        /// Appends one item row per input row and records where it came from; a null table adds
        /// nothing, and the header note is set before any row is read.
        /// </summary>
        public void FromReftVoucher(DataTable dtbInput, string VcTypeReft = "", string GhiChu = "")
        {
            if (dtbInput == null)
                return;

            TalriRo.CoreCols.SetValue("GhiChu", entity.drInfo, GhiChu);
            var columns = DataUtil.GetColumns(dtbInput);
            // does points to the same list as columns, so the removals below also keep ID, ID1 and
            // ID2 out of CopyRow, and each new row keeps its own keys.
            var does = columns;
            columns.Remove("ID");
            columns.Remove("ID1");
            columns.Remove("ID2");

            foreach (DataRow dr in dtbInput.Rows)
            {
                var id1Reft = CoreCols.GetString("ID1", dr);
                var id2Reft = CoreCols.GetString("ID2", dr);
                var idItemReft = CoreCols.GetInt("ID", dr);

                DataRow newDr = entity.dtItem.NewRow();
                DataUtil.CopyRow(dr, newDr, does);
                string maDVT = PosUIHelper.SetDvt(dr, newDr, "DVT");
                // The source voucher's ID1, ID2 and row ID are kept on the new row so the link
                // back survives the save.
                CoreCols.SetValue("ID1Reft", newDr, id1Reft);
                CoreCols.SetValue("ID2Reft", newDr, id2Reft);
                CoreCols.SetValue("IDItemReft", newDr, idItemReft);
                CoreCols.SetValue("GhiChu", newDr, GhiChu);
                // STTien and Huy are reset to 0 whatever the source row held, and ID1 is set to
                // this request's key.
                CoreCols.SetValue("STTien", newDr, 0);
                CoreCols.SetValue("Huy", newDr, 0);
                CoreCols.SetValue("ID1", newDr, strID1);
                entity.dtItem.Rows.Add(newDr);
                // One reference entry is added per row, so three rows taken from the same source
                // voucher add three entries.
                entity.IDRefs.Add(new PrineVo.FormExtensions.IDRefItem
                {
                    FromID1 = id1Reft,
                    FromID2 = id2Reft,
                    FromLoai = VcTypeReft,
                    GhiChu = ""
                });
            }
        }

        /// <summary>
        /// Imports rows from the Excel template straight into dtItem; totals are recalculated only
        /// when the import window closes.
        /// </summary>
        protected override void btnF7_Click(object sender, EventArgs e)
        {
            var form = new SydaraFormImport(g, entity.dtItem, new ImportChungTuTemplate(entity.ID1))
            {
                TemplateName = "Nhap_NhapXuatKho.xlsx",
            };
            form.AfterClose += () => TinhTongTien();
            ShowImport(form);
        }

        /// <summary>
        /// Returns false to refuse edit mode, in two cases: the period is locked, or GetIDRefOfPNK
        /// finds a receipt already made from this request, whose code is then shown in the warning.
        /// </summary>
        protected override bool PreEdit()
        {
            if (entity.CheckKhoaSo())
            {
                return false;
            }
            var id2 = PosKhos.GetIDRefOfPNK(strID1);
            if (!string.IsNullOrEmpty(id2))
            {
                Msg.Warning($"Phiếu đề nghị đã được tạo phiếu nhập kho {id2}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The locked-period check applies only to new forms. Validation messages stop the save
        /// before the base checks run.
        /// </summary>
        protected override bool BeforeSave()
        {
            if (IsNewForm && entity.CheckKhoaSo())
                return false;
            string mess = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(mess))
            {
                Msg.Warning(mess);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Catch-weight factors are refreshed for every variant code in the grid, and only when
        /// both the UpdateHSQDCW and IsQLCatchWeight settings are on.
        /// </summary>
        protected override void AfterSave()
        {
            base.AfterSave();
            if (PosThietLap.UpdateHSQDCW && PosThietLap.IsQLCatchWeight)
            {
                DanhMucs.UpdateHSQDCW(g.colList("MaBienThe"), DateTime.Now, VCTypes.PhieuDeNghiNK, 0, "");
            }
        }

        /// <summary>
        /// Deletion is refused in a locked period; DoClose is handed to DeletePNK, and totals are
        /// recalculated afterwards.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (entity.CheckKhoaSo())
            {
                return;
            }
            PosKhos.DeletePNK(strID1, txtID2.Text, DoClose);
            TinhTongTien();
        }

        /// <summary>
        /// Printing works on copies of the header and item tables, so the added TenKH column and
        /// the QR codes never reach the entity. The table names Info, Item and InfoKH are what the
        /// report binds to. InfoKH stays an empty table when no party is selected.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dtbInfo = entity.dtInfo.Copy();
            DataTable dtKH = new DataTable();
            DataUtil.AddColumn(dtbInfo, "TenKH");
            if (!string.IsNullOrEmpty(cboMaKH.SelectedValue))
            {
                dtKH = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue.ToString());
                dtbInfo.Rows[0]["TenKH"] = cboMaKH.SelectedName;
            }
            DataTable dtbItem = entity.dtItem.Copy();
            QrCodeFactory.Generate(dtbItem, typeof(DeNghiNhapQrCodeBuilder));
            dtbInfo.TableName = "Info";
            dtbItem.TableName = "Item";
            dtKH.TableName = "InfoKH";
            ShowReportWithMeta(this, new DataSet
            {
                Tables = { dtbInfo, dtbItem, dtKH }
            },
            Name, new ReportRequest { TableCompany = "Company" });
        }

        /// <summary>
        /// Field lookups and the grid combo editors are registered here. The grid's item combo
        /// calls sfBarcode_aaItemSelected, while the barcode box adds whole rows through
        /// cbBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            tonKhoNow.Setup(lblTonKho, g, cboMaKho);
            cboMaKH.LookupKey = typeof(LookupDoiTuong);
            cboMaKH.aaInsertRowNull = true;

            LookupTrangThaiCT.ComboTrangThaiCT(cboTrangThaiCT, entity.Counter.MaCounter);
            LookupNhanVien.ComboMaster_MaNV(cboMaNVKD);
            LookupNhanVien.ComboMaster_MaNV(cboMaNV);

            // Default scan quantity; cbBarcode_aaItemSelected resets it to 1 after every added
            // row.
            txtSoLuong.NumValue = 1;

            grbSerial.Visible = true;
            cboBarcode.Visible = true;

            cboBarcode.CurrentGrid = g;
            cboBarcode.LookupKey = typeof(LookupGridHangHoaMua);
            cboBarcode.OnSelectedItem = cbBarcode_aaItemSelected;
            if (PosThietLap.QLSerial)
            {
                cboHHSerial.LookupKey = typeof(LookupGridHangHoaMua);
            }
            LookupGridHangHoaMua.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            LookupKho.ComboGrid_MaKho(g);
            LookupGridViTriKho.ComboGrid_ViTriKho(g);
            LookupCongThuc.ComboGrid_CongThuc(g);
            LookupGridDauXe.ComboGrid_DauXe(g);
            LookupDVTMaHang.ComboGrid_DVT(g, "TenDVT");
            g.RegisterComboEditor("GiaVon", "LookupLichSuGiaMuaGiaVon");
            txtGhiChu.aaKeyDown += txtGhiChu_aaKeyDown;
            cboMaKH.aaItemChanged += cboMaKH_aaItemChanged;
            cboMaKho.aaItemChanged += cboKhoNhap_aaItemChanged;
        }

        /// <summary>
        /// IsEnable is not used: the total and scan-quantity boxes stay read-only in every mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            txtTongTien.AllowEdit = false;
            txtSoLuong.AllowEdit = false;
        }

        /// <summary>
        /// Builds one message from all header problems, then stops at the first accessible item row
        /// missing a warehouse or a unit. An empty result means the data may be saved. For example,
        /// an empty code plus no rows gives two lines of text.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string mess = "";
            int fc = 0;
            if (txtID2.IsEmpty)
            {
                mess = "Chưa nhập mã phiếu.\r\n";
                fc = 1;
            }
            string mes = "";
            if (!txtID2.IsValidNhapMa(ref mes))
            {
                mess += "Mã phiếu " + mes + "\r\n";
                if (fc == 0) fc = 1;
            }
            if (!(dtItem.Rows.Count > 0))
            {
                mess += "Chưa nhập hàng hoá.\r\n";
            }
            // fc is 1 when the voucher code is missing or invalid, which moves focus to the code
            // box; otherwise focus is left alone.
            switch (fc - 1)
            {
                case 0: txtID2.Focus(); break;
                case 2: cboMaKho.Focus(); break;
            }

            foreach (DataRow dr in entity.dtItem.Rows)
            {
                if (!dr.CanAccess())
                    continue;
                if (string.IsNullOrEmpty(dr["MaKho"].ToText()))
                {
                    mess += CoreCols.GetString("MaHang", dr) + " Chưa nhập kho hàng.";
                    return mess;
                }
                if (string.IsNullOrEmpty(dr["MaDVT"].ToText()))
                {
                    mess += "Chưa chọn đơn vị tính cho mã hàng " + dr["MaHang"].ToText();
                    return mess;
                }
            }

            return mess;
        }

        /// <summary>
        /// Must run before the tables are written: it stamps the header defaults and gives each
        /// accessible item row ID1, Huy 0 and a warehouse.
        /// </summary>
        private void GetDataForSave()
        {
            entity.dtInfo.Rows[0]["LoaiCT"] = "DNNK";
            entity.dtInfo.Rows[0]["Huy"] = 0;
            entity.dtInfo.Rows[0]["MaKho"] = cboMaKho.SelectedValue;
            // An empty currency falls back to the system's base currency. The rate is taken from
            // the currency combo only under multi-currency; otherwise it is fixed at "1".
            if (cboMaTien.IsEmpty) { entity.dtInfo.Rows[0]["MaTien"] = ThamSoHeThong.DongTienNguyenTe; }
            entity.dtInfo.Rows[0]["TyGia"] = PosThietLap.QLDaTienTe ? cboMaTien.aaValueName : "1";

            // When the grid shows a MaKho column, rows keep their own warehouse and only empty
            // ones take the header's. When the column is hidden, every row is forced to the header
            // warehouse.
            bool isHeader = g.Cols["MaKho"].Visible;

            int Lot_Number = 1;

            if (PosThietLap.IsQLLotDate)
            {
                // Shared across all rows in this pass, so FillIdLotIfEmpty can see the lot numbers
                // already handed out to earlier rows of the same save.
                var dictSoLo = new Dictionary<string, string>();
                foreach (DataRow dr in entity.dtItem.Rows)
                {
                    if (!dr.CanAccess())
                        continue;
                    dr["ID1"] = strID1;
                    dr["Huy"] = 0;
                    if (isHeader)
                    {
                        if (string.IsNullOrEmpty(dr["MaKho"].ToText()))
                        {
                            dr["MaKho"] = cboMaKho.SelectedValue;
                        }
                    }
                    else
                    {
                        dr["MaKho"] = entity.dtInfo.Rows[0]["MaKho"];
                    }
                    Lot_Number = LotDateHelper.FillIdLotIfEmpty(dr, dtItem.Rows.IndexOf(dr), g.FindComboByColName("MaBienThe").DataSource, entity.ID2, dictSoLo);
                    // Under lot management the second name is refreshed from TenHang on every
                    // accessible row.
                    CoreCols.SetValue(Cols.TenHang2, dr, CoreCols.GetString(Cols.TenHang, dr));
                }
            }
            else
            {
                foreach (DataRow dr in entity.dtItem.Rows)
                {
                    if (!dr.CanAccess())
                        continue;
                    dr["ID1"] = strID1;
                    dr["Huy"] = 0;
                    if (isHeader)
                    {
                        if (string.IsNullOrEmpty(dr["MaKho"].ToText()))
                        {
                            dr["MaKho"] = cboMaKho.SelectedValue;
                        }
                    }
                    else
                    {
                        dr["MaKho"] = entity.dtInfo.Rows[0]["MaKho"];
                    }
                }
            }

        }

        /// <summary>
        /// When a new request's ID1 already exists in the header table, LoadIDs draws fresh keys
        /// before the write, so a concurrent save does not overwrite another request. Both tables
        /// are then written, the header keyed by ID1 and the items by ID.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            if (entity.IsNewMode && db.IsExists("S09T_HopDong_INFO", "ID1", entity.ID1))
            {
                string oldKey = entity.ID1;
                entity.LoadIDs();
                log.Info("[{0}] Newmode but exists, increased {1}", oldKey, entity.ID1);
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
        /// Totals are the grid's column subtotals of SoLuong and ThanhTien, not values stored on
        /// the header.
        /// </summary>
        protected override void TinhTongTien()
        {
            txtTongSL.NumValue = g.GetSubTotal("SoLuong");
            txtTongTien.NumValue = g.GetSubTotal("ThanhTien");
        }

        /// <summary>
        /// The voucher type is taken from the entity's counter and written both to the header row
        /// and to the read-only type box.
        /// </summary>
        protected override void NewMode()
        {
            OnLoadPNK?.Invoke(this);
            PrineVo.Core.DataFuncs.SysList.Populate(this);
            CoreCols.SetValue(Cols.LoaiCT, entity.drInfo, entity.Counter.Code);
            txtLoaiCT.Text = entity.Counter.Code;
        }

        /// <summary>
        /// When a stored total differs from the grid subtotal, the totals are recalculated and
        /// written back to the header row in the database. The write happens only for a request
        /// that already has an ID1.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
            var tongTienSum = g.GetSubTotal("ThanhTien");
            if (txtTongTien.NumValue != tongTienSum)
            {
                TinhTongTien(); // tính lại tổng tiền nếu có lệch.
                if (!string.IsNullOrEmpty(Entity.ID1))
                {
                    var sql = @"
                        UPDATE S09T_HopDong_INFO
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

        /// <summary>
        /// The voucher code cannot change once the request exists; focus starts on the party combo.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            cboMaKH.Focus();
        }

        /// <summary>
        /// A new grid row starts with the header warehouse, this request's ID1 and zero quantity,
        /// cost and amount.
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
        /// Redraw is suspended while the edit is processed. The finally block always recalculates
        /// totals and restores drawing, even when a helper throws.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            try
            {
                g.Redraw = false;
                string colName = g.Cols[e.Col].Name;
                // Changing the item or variant picks a warehouse for the row, with the header
                // warehouse passed as the fallback.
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

        /// <summary>
        /// Adds one item row per scanned or looked-up barcode. A null row adds nothing.
        /// </summary>
        private void cbBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
                
            try
            {
                string sMaBarcode = CoreCols.GetString("Code", dr);

                g.Redraw = false;
                // A quantity of zero or below counts as 1, so 0 or -2 in the box both add one
                // unit.
                double sl = txtSoLuong.NumValue;
                sl = sl <= 0 ? 1 : sl;
                DataRow drNew = entity.dtItem.NewRow();
                CoreCols.SetValue("MaBienThe", drNew, sMaBarcode);
                CoreCols.SetValue("MaBarCode", drNew, CoreCols.GetString("MaBarCode", dr));
                CoreCols.SetValue("TenHang", drNew, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("MaHang", drNew, CoreCols.GetString("MaHang", dr));
                CoreCols.SetValue("TenHang2", drNew, CoreCols.GetString("Name", dr));
                CoreCols.SetValue("TenQuyCach", drNew, CoreCols.GetString("QuiCach", dr));
                CoreCols.SetValue("GhiChu", drNew, CoreCols.GetString("MoTa", dr));
                PosUIHelper.SetDvt(dr, drNew, "DVT");
                if (PosThietLap.IsQLSizeItem)
                {
                    CoreCols.SetValue("TenSize", drNew, CoreCols.GetString("TenSize", dr));
                }
                if (PosThietLap.IsQLColorItem)
                {
                    CoreCols.SetValue("TenMau", drNew, CoreCols.GetString("TenMau", dr));
                }


                // The new row's cost is seeded from the item's GiaBanSi field.
                double giaBanSi = CoreCols.GetDouble("GiaBanSi", dr);
                CoreCols.SetValue("GiaVon", drNew, giaBanSi);

                LookupKho.SetMaKho(drNew, sMaBarcode, cboMaKho);

                // When SetMaKho leaves the row without a warehouse, the header warehouse and its
                // name are used.
                if (string.IsNullOrEmpty(drNew["MaKho"].ToText()))
                {
                    drNew["MaKho"] = cboMaKho.SelectedValue;
                    drNew["TenKho"] = cboMaKho.aaValueName;
                }

                // With catch weight, the entered CW units go to SoLuongCW and SoLuong becomes them
                // times the factor. For example, HSQDCW 2.5 and 1 unit give SoLuongCW 1 and
                // SoLuong 2.5.
                if (PosThietLap.IsQLCatchWeight)
                {
                    double hsqdcw = CoreCols.GetDouble("HSQDCW", dr);
                    CoreCols.SetValue("SoLuongCW", drNew, sl);
                    CoreCols.SetValue("HSQDCW", drNew, hsqdcw);
                    CoreCols.SetValue("SoLuong", drNew, hsqdcw * sl);
                }
                else
                {
                    CoreCols.SetValue("SoLuong", drNew, sl);
                }

                CoreCols.SetValue("Huy", drNew, 0);
                CoreCols.SetValue("ID1", drNew, entity.ID1);
                entity.dtItem.Rows.Add(drNew);
                txtSoLuong.NumValue = 1;
                g.AfterFormat();
            }
            finally
            {
                g.Redraw = true;
                TinhTongTien();
            }
            // Focus goes back to the barcode box after each row, so the next scan can follow
            // without a click.
            cboBarcode.Select();
            ActiveControl = cboBarcode;
            cboBarcode.Focus();
            cboBarcode.FocusCode();
        }

        /// <summary>
        /// Fills the current grid row from the chosen item (cost, unit, catch-weight unit and
        /// warehouse) and opens the quantity cell for editing. Stock is then shown for the item's
        /// own warehouse, or for the header warehouse when the item has none.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            PosUIHelper.Binding_AfterSfBarCodeMua(g, dr, "GiaVon");
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWMua(g, g.Row, dr);
            LookupKho.SetMaKho(g, g.EditorText, cboMaKho);
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");

            string maHang = CoreCols.GetString("Code", dr);
            string maKho = StringUtils.IsNullOrEmpty(CoreCols.GetString(Cols.MaKho, dr)) ? cboMaKho.SelectedValue?.ToString() : CoreCols.GetString(Cols.MaKho, dr);
            lblTonKho.ShowTonKho(maHang, maKho);
        }

        /// <summary>
        /// TinhXuatNVL derives an item table from the request's rows, and TaoPXNguyenVLTP opens an
        /// issue voucher form from it under this request's code.
        /// </summary>
        private void btnTaoPXNPL_Click(object sender, EventArgs e)
        {
            var dtItem = PosKhos.TinhXuatNVL(entity.dtItem);
            S01F_PhieuXuatKho.TaoPXNguyenVLTP(txtID2.Text, dtItem).Show();
        }

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
        }

        /// <summary>
        /// Exports to the S01F_PhieuDeNghiNK.xlsx template: company data, the header with date
        /// parts and TongTien in words, then the item rows.
        /// </summary>
        protected override void btnF8_Click(object sender, EventArgs e)
        {
            var dtbInfo = ExportTableBuilder.WithInfo(entity.dtInfo)
                   .WithNgayThangNam()
                   .WithTienBangChu(0, "TongTien")
                   .Build();
            XlsxExporter ex = new XlsxExporter("S01F_PhieuDeNghiNK.xlsx");
            ex.ExportCompany();
            ex.ExportInfo(dtbInfo);
            ex.ExportItems(entity);
            ex.Save();
        }

        /// <summary>
        /// Rows picked in the search window are added across warehouses, with the header warehouse
        /// as the default, and totals are recalculated.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosKhos.ChonMaHang_MuiltilKho(entity.dtItem, rows, strID1, cboMaKho);
                TinhTongTien();
            });
        }

        /// <summary>
        /// Pressing Enter in the note box moves straight into the first data cell of the grid.
        /// </summary>
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed, '\0');
        }

        /// <summary>
        /// Nothing happens in view mode, when there is no header row, or when the chosen warehouse
        /// equals the one stored on the header. An empty combo is also ignored while F4 is enabled.
        /// Otherwise ProcessChangeKho applies the change to the grid.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            if (Entity.IsViewMode)
                return;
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
        /// Choosing a party copies its currency, and its price list when it has one. Otherwise the
        /// first price list is selected.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            // Changes made while only viewing must not touch the currency or price list.
            if (Entity.IsViewMode)
                return;
            var drMaKH = cboMaKH.SelectedRow;
            if (drMaKH == null) { return; }
            string maBG = drMaKH["MaBG"].ToText();
            cboMaTien.SelectedValue = drMaKH["MaTien"].ToText();
            if (string.IsNullOrEmpty(maBG))
            {
                cboMaBG.SelectFirstItem();
                return;
            }
            cboMaBG.SelectedValue = maBG;
        }

        /// <summary>
        /// Needs a selected item in cboHHSerial; it is bound to the current grid row as if picked
        /// from the grid lookup. The serial box is then cleared and focused for the next scan.
        /// </summary>
        private void filterSerial()
        {
            if (cboHHSerial.IsEmpty || cboHHSerial.SelectedValue == null || cboHHSerial.SelectedRow == null)
            {
                Msg.Info("Chưa chọn hàng hóa để quét serial! .", "");
                return;
            }

            var dr = cboHHSerial.SelectedRow;
            sfBarcode_aaItemSelected(dr);
            txtSerial.Text = "";
            txtSerial.Focus();
        }

        private void txtSerial_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;
            filterSerial();
        }

        private void cboBarcode_aaItemChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Looks up storage locations for every item code in the grid as of today, grouped by
        /// warehouse. When the query returns rows, they are listed for picking; an empty result
        /// shows a warning instead.
        /// </summary>
        private void btnDeXuatKho_Click(object sender, EventArgs e)
        {
            string maHang = g.colList("MaHang");
            var dtbKho = Db.FetchTable("S01S_DeXuatViTriKho",
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                "@MaKho", SqlDbType.NVarChar, "",
                "@MaHang", SqlDbType.NVarChar, maHang,
                "@chkShowMauSize", SqlDbType.Bit, false,
                "@chkDVTCW", SqlDbType.Bit, PosThietLap.IsQLCatchWeight,
                "@chkShowViTriKho", SqlDbType.Bit, false,
                "@chkNhomKho", SqlDbType.Bit, true,
                "@type", SqlDbType.SmallInt, 0,
                "@lang", SqlDbType.NVarChar, CurrentUser.Language);
            if (!(dtbKho.Rows.Count > 0))
            {
                Msg.Warning("Hệ thống không có vi trí kho nào.");
                return;
            }
            FormSearch f = new FormSearch();
            f.aaItemSelected += sfVitrikho_aaItemSelected;
            f.WithOption("Chọn vị trí kho", "Mã kho (vị trí)|Tên kho (vị trí) | kho cha| SL tối đa| SL hiện có ", "100|250|100|50|50",
                "Code|Name|MaKhoCha|SoLuongToiDa|SoLuongHH").WithTable(dtbKho).WithFilter("");
            f.ShowDialog();
        }

        /// <summary>
        /// Writes the picked location code into the current row's MaKho. An empty code leaves the
        /// cell unchanged, any exception is swallowed, and drawing is always restored.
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
                string Code = CoreCols.GetString("Code", dr);
                if (!string.IsNullOrEmpty(Code))
                    g.SetValue(g.Row, "MaKho", CoreCols.GetString("Code", dr));
            }
            catch { }
            finally
            {
                g.Redraw = true;
            }

        }

        /// <summary>
        /// A click on the grid opens the multi-item picker only when the setting is on and the
        /// request has no rows yet.
        /// </summary>
        private void g_Click(object sender, EventArgs e)
        {
            if (!PosThietLap.AP_ChonNhieuMaHangChungTu || entity.dtItem.Rows.Count > 0)
            {
                return;
            }
            FormSearchMaHang.ShowChonMaHangMua(this, rows =>
            {
                PosKhos.ChonMaHang_MuiltilKho(entity.dtItem, rows, strID1, cboMaKho);
                TinhTongTien();
            });
        }

        /// <summary>
        /// The receipt is built from the grid's current table and noted as created from this
        /// request's code.
        /// </summary>
        private void btnCreate_PNK_Click(object sender, EventArgs e)
        {
            DataTable dtbItem = g.Table;
            PosKhos.Create_PNK(dtbItem, VCTypes.PhieuDeNghiNK ,$"Tạo từ đề nghị nk {entity.ID2}");
        }
    }
}

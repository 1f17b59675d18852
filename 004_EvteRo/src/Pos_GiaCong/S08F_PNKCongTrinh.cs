/*
 * Implements a SydaraFormChungTu document form: a header row from S08T_PhieuNXCFLGC_INFO plus
 * lines in grid g from S08T_PhieuNXCFLGC_ITEM, both read and written only with LoaiNX = 0. The
 * constructor chooses new or edit mode and sets the queries, and the class overrides the base
 * form's hooks (Setupform, the mode methods, FormatGrid, TinhTongTien, BeforeSave, Save). Lines
 * come from three sources: manual entry through the item picker, an Excel import, or a copy of a
 * LenhGiaCong record's items made by PopulateLenhGiaCong. That copy is reached through the search
 * dialog or FromLGC. Editing is refused once PosGiaCongs.GetPQTOfPNKCongTrinh reports a linked
 * voucher. Before writing, GetDataForSave stamps the header and each line DataUtil.CanAccess
 * accepts, and Save then writes the header table before the line table.
 */
using TalriRo;
using TalriRo.Forms;
using WelteRex;
using PrineVo;
using PrineVo.Core;
using PrineVo.Forms;
using PrineVo.Reports;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.Pos_GiaCong
{
    [MenuForm("lblS1001_PNKCongTrinh")]
    public class S08F_PNKCongTrinh : SydaraFormChungTu
    {
        /// <summary>
        /// Optional hook run at the end of NewMode, so a caller can prefill a fresh form, for
        /// example by calling FromLGC on it.
        /// </summary>
        public Action<S08F_PNKCongTrinh> OnLoadLGC;

        /// <summary>
        /// Set to null in the constructor and never assigned by InitializeComponent, so Dispose
        /// skips it and only the base disposal runs.
        /// </summary>
        private IContainer components;

        private SydaraTextBox txtID2;
        private SydaraTextBox txtGhiChu;
        private SydaraComboBox cboMaKH;
        private DateEditor dtpNgayHT;
        private SydaraComboBox cboMaNV;
        private DateEditor dtpNgayLap;
        private AdaCheckBox chkKhoaSo;
        /// <summary>
        /// Header warehouse; it is the default MaKho for added, copied and saved lines.
        /// </summary>
        private SydaraComboBox cboKhoNhap;
        private GroupBox grpLeft;
        private GroupBox grpRight;
        private SydaraComboBox cboMaDA;
        private SydaraComboBox cboMaHopDong;
        private SydaraNumber txtTongTien;
        private SydaraNumber txtTongSL;
        /// <summary>
        /// Hidden box holding ID1; this value is written into every line's ID1 so the lines join to
        /// the header row.
        /// </summary>
        private SydaraTextBox txtID1;
        public SydaraTextBox txtMaCNBP;
        public SydaraTextBox txtLoaiCT;
        public SydaraComboBox cboTrangThaiCT;
        public SydaraComboBox cboMaNVLap;
        /// <summary>
        /// Shows the ID2 of the LenhGiaCong record whose items were copied in; PopulateLenhGiaCong
        /// also writes it into each copied line's ID2Ref.
        /// </summary>
        public SydaraTextBox txtID2Ref;
        private SydaraComboBox adalineComboBox1;
        private SydaraTextBox txtNguoiLienHe;

        /// <summary>
        /// Opens an empty form: chains to the main constructor with no code and no copy, which
        /// gives NewMode.
        /// </summary>
        public S08F_PNKCongTrinh() : this("", false)
        {
        }

        /// <summary>
        /// Mode is EditMode only when MaPhieu is non-empty and copy is false; ("X", true) and ("",
        /// false) both give NewMode. Both SQL strings filter on LoaiNX = 0, the same value
        /// GetDataForSave and g_AfterAddRow write, so saved rows load back here.
        /// </summary>
        public S08F_PNKCongTrinh(string MaPhieu = "", bool copy = false)
        {
            components = null;
            InitializeComponent();
            strID1 = MaPhieu;
            IsCopy = copy;
            Mode = (!string.IsNullOrEmpty(strID1) && !IsCopy) ? Status_Form.EditMode : Status_Form.NewMode;
            txtLoaiCT.Text = "NGC";
            Counter = ModCounter.NhapGiaCong;
            entity.HasLangParam = false;
            entity.ItemHasLangParam = false;
            entity.SqlGetInfo = "SELECT * FROM dbo.S08T_PhieuNXCFLGC_INFO WHERE ID1 = @ID1 AND LoaiNX = 0";
            entity.SqlGetItem = "SELECT a.*, b.DVT,\r\n\t\tTenKho = c.TenKho_V,\r\n        m.TenMau,s.TenSize,\r\n\t\tTenDVT = isnull(d.TenDVT, ''),\r\n\t\tMaHang2 = isnull(b.MaHang2, '')\r\n    FROM dbo.S08T_PhieuNXCFLGC_ITEM a\r\n    left outer join dbo.S00T_HangHoa b on a.MaHang = b.MaHang\r\n    left outer join dbo.S00T_DMKho c on a.MaKho = c.Makho\r\n    left outer join S00T_HangHoa_Detail t on a.MaBienThe = t.MaBienThe\r\n    left outer join S00T_MauSac m on t.MauSac = m.MaMau\r\n    left outer join S00T_Size s on t.[Size] = s.MaSize\r\n    left outer join S00T_DonViTinh d on a.MaDVT = d.MaDVT\r\n    WHERE ID1 = @ID1  AND LoaiNX = 0";
        }

        /// <summary>
        /// Keeps the base toolbar and appends two buttons, the add-row button whose enabled state
        /// SetEnableControl controls and the LenhGiaCong search.
        /// </summary>
        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> toolbarButtons = base.GetToolbarButtons();
            toolbarButtons.Add(ButtonEvent.WithClick("btnAddRow", "Thêm dòng", BtnAddRow_Click));
            toolbarButtons.Add(ButtonEvent.WithClick("btnTimLGC", "Tìm lệnh gia công", btnTimLGC_Click));
            return toolbarButtons;
        }

        /// <summary>
        /// Blocks editing when a PQT voucher already references this ID1, naming that voucher in
        /// the warning; otherwise the base decides.
        /// </summary>
        protected override bool PreEdit()
        {
            string pqt = PosGiaCongs.GetPQTOfPNKCongTrinh(txtID1.Text);
            if (!string.IsNullOrEmpty(pqt))
            {
                Msg.Warning("Đã tạo Phiếu quyết toán cho Phiếu nhập kho công trình này, không được phép sửa.\r\nChứng từ: " + pqt, null);
                return false;
            }
            return base.PreEdit();
        }

        /// <summary>
        /// All field checks run first and are reported in one warning; the base check runs only
        /// when none fail.
        /// </summary>
        protected override bool BeforeSave()
        {
            string text = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(text))
            {
                Msg.Warning(text, null);
                return false;
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Deletion needs a stored ID1; PosGiaCongs.DeletePNK gets DoClose as a callback rather
        /// than the form closing here.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(txtID1.Text))
            {
                return;
            }
            PosGiaCongs.DeletePNK(txtID1.Text, txtID2.Text, DoClose);
        }

        /// <summary>
        /// Prints from copies, so the TenKH column added for the report never reaches the entity's
        /// dtInfo or the grid table. TenKH is filled from TenKH_V only when a header row exists and
        /// the MaKH lookup returns a row. The tables are named Info and Item, and the company table
        /// is requested as Company.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            DataTable dtInfo = base.Entity.dtInfo.Copy();
            DataUtil.AddColumn(dtInfo, "TenKH");
            if (base.Entity.dtInfo.Rows.Count > 0)
            {
                DataTable dataInfo_KhachHang = DanhMucs.GetDataInfo_KhachHang(Fields.ToText(base.Entity.dtInfo.Rows[0]["MaKH"], ""));
                if (dataInfo_KhachHang.Rows.Count > 0)
                {
                    dtInfo.Rows[0]["TenKH"] = dataInfo_KhachHang.Rows[0]["TenKH_V"];
                }
            }
            DataTable dtItem = g.Table.Copy();
            dtInfo.TableName = "Info";
            dtItem.TableName = "Item";
            frmReport.ShowReportWithMeta(this, new DataSet
            {
                Tables = { dtInfo, dtItem }
            }, base.Name, new ReportRequest
            {
                TableCompany = "Company"
            });
        }

        /// <summary>
        /// Binds header combos and grid editors; the item column's picker calls
        /// sfBarcode_aaItemSelected when an item is chosen.
        /// </summary>
        protected override void Setupform()
        {
            PosEditor.ComboMaster_DoiTuong(cboMaKH);
            PosEditor.ComboMaster_MaKho(cboKhoNhap);
            PosEditor.ComboMaster_MaNV(cboMaNV);
            PosEditor.ComboMaster_MaDA(cboMaDA);
            PosEditor.ComboMaster_MaHopDong(cboMaHopDong);
            PosEditor.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            PosEditor.ComboGrid_DVT(g, "TenDVT");
            PosEditor.ComboGrid_MaKho(g);
        }

        /// <summary>
        /// Only cboMaNV follows IsEnable; the add-row button follows Entity.IsEditMode instead.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNV.Enabled = IsEnable;
            QuickButtonEnabled("btnAddRow", base.Entity.IsEditMode);
        }

        /// <summary>
        /// Collects every failed check into one message, but focuses only the first failing control
        /// in check order. Codes: 1 for txtID2, 2 for dtpNgayHT, 3 for cboKhoNhap; an empty grid
        /// adds text but sets no focus. Example: no warehouse and no date gives num = 3, so
        /// cboKhoNhap gets focus.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string result = "";
            int num = 0;
            if (txtID2.IsEmpty && txtID2.AllowEdit) // an auto-numbered (read-only) box gets its number at the save
            {
                result = "Chưa nhập mã phiếu.\r\n";
                num = 1;
            }
            string MsgError = "";
            if (!txtID2.IsValidNhapMa(ref MsgError))
            {
                result = result + "Mã phiếu " + MsgError + "\r\n";
                if (num == 0)
                {
                    num = 1;
                }
            }
            if (cboKhoNhap.IsEmpty)
            {
                result += "Chưa chọn kho hàng.\r\n";
                if (num == 0)
                {
                    num = 3;
                }
            }
            if (g.IsEmpty)
            {
                result += "Chưa nhập hàng hoá.\r\n";
            }
            if (dtpNgayHT.IsEmpty)
            {
                result += "Ngày HT không được để trống.";
                if (num == 0)
                {
                    num = 2;
                }
            }
            // num - 1 maps codes 1, 2, 3 to cases 0, 1, 2; num = 0 (all passed, or only the grid
            // empty) matches no case.
            switch (num - 1)
            {
                case 0:
                    txtID2.Focus();
                    break;
                case 1:
                    dtpNgayHT.Focus();
                    break;
                case 2:
                    cboKhoNhap.Focus();
                    break;
            }
            return result;
        }

        /// <summary>
        /// Needs at least one dtInfo row, since it reads Rows[0] without a check.
        /// </summary>
        private void GetDataForSave()
        {
            DataRow dataRow = base.Entity.dtInfo.Rows[0];
            dataRow["LoaiNX"] = 0;
            dataRow["Huy"] = 0;
            dataRow["KhoNhap"] = cboKhoNhap.SelectedValue;
            // A visible MaKho column means lines may carry their own warehouse, so only blank ones
            // are filled; when hidden, every line is forced to the header KhoNhap.
            bool visible = g.Cols["MaKho"].Visible;
            foreach (DataRow row in g.Table.Rows)
            {
                if (DataUtil.CanAccess(row))
                {
                    row["ID1"] = txtID1.Text;
                    row["LoaiNX"] = 0;
                    row["Huy"] = 0;
                    if (visible)
                    {
                        if (string.IsNullOrEmpty(Fields.ToText(row["MaKho"], "")))
                        {
                            row["MaKho"] = cboKhoNhap.SelectedValue;
                        }
                    }
                    else
                    {
                        row["MaKho"] = dataRow["KhoNhap"];
                    }
                    // Local time as 14 digits, year through second, the same for every line in one
                    // save.
                    row["Field5"] = DateTime.Now.ToString("yyyyMMddHHmmss");
                }
            }
        }

        /// <summary>
        /// GetDataForSave must run first so lines carry ID1 and warehouse before writing; the
        /// header table is written before the line table.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();
            db.UpdateTable("select * from S08T_PhieuNXCFLGC_INFO", base.Entity.dtInfo);
            db.UpdateTable("select * from S08T_PhieuNXCFLGC_ITEM", g.Table);
        }

        /// <summary>
        /// Applies the default grid format, then the PosGiaCongs grouping used by
        /// AddNewRowUnderGroup.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("");
            PosGiaCongs.FormatGroupLenh(g);
        }

        /// <summary>
        /// Totals every row of the grid table, e.g. lines of 2 × 50 and 3 × 10 give SoLuong 5 and
        /// ThanhTien 130 if ThanhTien holds those products.
        /// </summary>
        protected override void TinhTongTien()
        {
            DataTable table = g.Table;
            txtTongTien.Text = Convert.ToString(DataUtil.Sum_Col(table, "ThanhTien", ""));
            txtTongSL.Text = Convert.ToString(DataUtil.Sum_Col(table, "SoLuong", ""));
        }

        /// <summary>
        /// Sets the creator to the logged-in employee and lets SysList.Populate fill the form
        /// before any OnLoadLGC prefill runs.
        /// </summary>
        protected override void NewMode()
        {
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            PrineVo.Core.DataFuncs.SysList.Populate(this);
            if (OnLoadLGC != null)
            {
                OnLoadLGC(this);
            }
        }

        /// <summary>
        /// Locks the document code once a document exists, which also makes the empty-code check in
        /// CheckDataBeforeSave skip it.
        /// </summary>
        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            cboMaKH.Focus();
        }

        /// <summary>
        /// Defaults a new line to the header warehouse, zero quantity, cost and amount, STTien
        /// false and LoaiNX 0, tied to the current ID1.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[g.Row, "MaKho"] = cboKhoNhap.SelectedValue;
            g[g.Row, "TenKho"] = cboKhoNhap.SelectedName;
            g[e.Row, "ID1"] = txtID1.Text;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "LoaiNX"] = 0;
        }

        /// <summary>
        /// Changing the item or variant re-derives the line's warehouse from MaHang and cboKhoNhap.
        /// Then the generic, lot/date and m2 quantity helpers run for every edited column. Any
        /// exception is shown as an error instead of escaping the grid event.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            string colName = g.Cols[e.Col].Name;
            try
            {
                if (CoreCols.Is(Cols.MaBienThe, colName) || CoreCols.Is(Cols.MaHang, colName))
                {
                    string stringValue = g.GetValueString("MaHang", "");
                    PosLookup.SetMaKho(g, stringValue, cboKhoNhap);
                }
                PosUIHelper.CW_GridAfterEdit(g, colName);
                LotDate.LotDateHelper.AfterEditNhap(g, colName, false, true);
                PosGiaCongs.UpdateSoLuongM2(g, colName);
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }

        /// <summary>
        /// Enter in the note field jumps to the first editable grid cell; other keys are left
        /// alone.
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
        /// Ignores a null pick; otherwise fills the current row's code, names, size, colour, unit
        /// and barcode. GiaVon is taken from the item's GiaBanSi, and editing then moves to
        /// SoLuong.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr != null)
            {
                g.Editor.Text = Convert.ToString(CoreCols.GetString("Code", dr));
                g[g.Row, "TenHang2"] = CoreCols.GetString("Name", dr);
                g[g.Row, "MaHang"] = CoreCols.GetString("MaHang", dr);
                g[g.Row, "TenSize"] = CoreCols.GetString("TenSize", dr);
                g[g.Row, "TenMau"] = CoreCols.GetString("TenMau", dr);
                string @string = CoreCols.GetString("DVT", dr);
                g[g.Row, "MaDVT"] = @string;
                g[g.Row, "TenDVT"] = PosUIHelper.GetTenDVT(@string);
                g[g.Row, "ID1"] = txtID1.Text;
                g[g.Row, "MaHang2"] = CoreCols.GetString("MaBarCode", dr);
                g[g.Row, "GiaVon"] = dr["GiaBanSi"];
                PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
            }
        }

        /// <summary>
        /// Does nothing on a header row or when the row's MaBienThe is DBNull or empty. Otherwise
        /// the grid deletes rows and recomputes totals through the TinhTongTien callback.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            if (g.Row <= 0 || DBNull.Value.Equals(g[g.Row, "MaBienThe"]))
            {
                return;
            }
            if (string.IsNullOrEmpty(Convert.ToString(g[g.Row, "MaBienThe"])))
            {
                return;
            }

            g.CallDeleteRows(TinhTongTien);
        }

        /// <summary>
        /// The import works against entity.dtItem with the Nhap_NhapXuatKho.xlsx template; totals
        /// are recomputed when its window closes, whether or not rows were added.
        /// </summary>
        protected override void btnF7_Click(object sender, EventArgs e)
        {
            SydaraFormImport adalineFormImport = new SydaraFormImport(g, entity.dtItem, new EvteRo.Forms.ImportChungTuTemplate(entity.ID1));
            adalineFormImport.TemplateName = "Nhap_NhapXuatKho.xlsx";
            // The import fills a copy of the line table; on "Lưu" its rows join the receipt's lines.
            adalineFormImport.OnDone = table =>
            {
                foreach (DataRow row in table.Rows) g.Table.ImportRow(row);
                return true;
            };
            adalineFormImport.AfterClose += delegate
            {
                TinhTongTien();
            };
            ShowImport(adalineFormImport);
        }

        /// <summary>
        /// Lot and date checks for incoming goods decide whether the edit is accepted.
        /// </summary>
        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDate.LotDateHelper.ValidateLotDateNhap(g, e);
        }

        /// <summary>
        /// Opens a search over S08S_GetList_LGC_ConHang with customer, warehouse, project, staff,
        /// branch and department filters, plus fixed Huy = 0 and Type = 0. GetDetail fills the
        /// detail grid with the chosen record's items; OnSelected copies them into this form.
        /// </summary>
        private void btnTimLGC_Click(object sender, EventArgs e)
        {
            ReportDef reportMaster = ReportDef.New("").WithStore("S08S_GetList_LGC_ConHang").WithGrid("S08F_BKLenhGiaCong.g")
                .WithSystemParam(true, true, true, false)
                .ComboMaKH("MaKH", "Khách hàng")
                .ComboNhomKH("NhomKH", "Nhóm khách hàng")
                .ComboKhoHang("MaKho", "Kho hàng")
                .ComboDuAn("MaDA", "Dự án")
                .ComboNVLapPhieu("NVLapPhieu", "N.Viên lập phiếu")
                .ComboChiNhanh("MaCN", "Chi nhánh")
                .ComboBoPhan("MaBP", "Bộ phận")
                .AddHidden("Huy", SqlDbType.Bit, 0)
                .AddHidden("Type", SqlDbType.Int, 0);
            EvteRo.Pos_Common.SearchRequest searchRequest = new EvteRo.Pos_Common.SearchRequest();
            searchRequest.ReportMaster = reportMaster;
            searchRequest.GridDetailName = "S08F_LenhGiaCong.g";
            searchRequest.GetDetail = delegate(PrineVo.FormGetParam getParam, string ID1)
            {
                return Db.FetchTable("S08S_GetLenhGiaCongItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, base.lg);
            };
            searchRequest.OnSelected = delegate(EvteRo.Pos_Common.SearchContext ctx)
            {
                PopulateLenhGiaCong(ctx.ID1);
            };
            EvteRo.Pos_Common.SearchChungTu searchChungTu = new EvteRo.Pos_Common.SearchChungTu(searchRequest);
            searchChungTu.Owner = this;
            searchChungTu.Show();
        }

        /// <summary>
        /// Only id1 is used; id1List and id2List are accepted but ignored.
        /// </summary>
        public void FromLGC(string id1List, string id2List, string id1)
        {
            PopulateLenhGiaCong(id1);
        }

        /// <summary>
        /// Appends the record's items to the existing lines without clearing them. FormatGrid and
        /// TinhTongTien run in finally, so totals refresh even when a query or copy fails and the
        /// error is shown.
        /// </summary>
        private void PopulateLenhGiaCong(string ID1)
        {
            try
            {
                g.Redraw = false;
                DataTable dataTable = Db.QueryReturnTable("select * from dbo.S08T_LenhGiaCong_INFO where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                DataTable dataTable2 = Db.FetchTable("S08S_GetLenhGiaCongItem", "@ID1", SqlDbType.NVarChar, ID1, "@lang", SqlDbType.NVarChar, base.lg, "@Type", SqlDbType.NVarChar, 0);
                // Header fields are copied only when the LenhGiaCong header exists; items are
                // still appended if it does not.
                if (dataTable.Rows.Count > 0)
                {
                    DataRow dataRow = dataTable.Rows[0];
                    cboMaKH.SelectedValue = CoreCols.GetString(Cols.MaKH, dataRow);
                    txtGhiChu.Text = CoreCols.GetString(Cols.GhiChu, dataRow);
                    cboMaDA.SelectedValue = CoreCols.GetString(Cols.MaDA, dataRow);
                    cboMaHopDong.SelectedValue = CoreCols.GetString(Cols.MaHopDong, dataRow);
                    // ID1Ref goes into the entity's header row rather than a control; it is read
                    // back below so each line gets the same reference.
                    CoreCols.SetValue(Cols.ID1Ref, base.Entity.dtInfo.Rows[0], CoreCols.GetString(Cols.ID1, dataRow));
                    txtID2Ref.Text = CoreCols.GetString(Cols.ID2, dataRow);
                    string @string = CoreCols.GetString(Cols.MaKH, dataRow);
                    DataRow dataRow2 = DataUtil.FirstRow(DanhMucs.GetDataInfo_KhachHang(@string));
                    if (dataRow2 != null)
                    {
                        cboMaKH.SelectedValue = @string;
                        txtNguoiLienHe.Text = CoreCols.GetString(Cols.NguoiLienHe, dataRow2);
                    }
                }
                // Holds every item column except ID, ID1 and ID2, and is passed to
                // DataUtil.CopyRow as its ignore list.
                List<string> columns = DataUtil.GetColumns(dataTable2);
                columns.Remove("ID");
                columns.Remove("ID1");
                columns.Remove("ID2");
                List<string> ignoreColumns = columns;
                string text = txtID1.Text;
                string columnValue = CoreCols.GetString(Cols.ID1Ref, base.Entity.dtInfo.Rows[0]);
                string text2 = txtID2Ref.Text;
                DataTable table = g.Table;
                foreach (DataRow row in dataTable2.Rows)
                {
                    DataRow dataRow3 = table.NewRow();
                    DataUtil.CopyRow(row, dataRow3, ignoreColumns);
                    // The item's MaHang also fills MaBarCode and MaHang2 on the new line.
                    string @string = Fields.ToText(row["MaHang"], "");
                    dataRow3["MaKho"] = cboKhoNhap.SelectedValue;
                    dataRow3["TenKho"] = cboKhoNhap.SelectedName;
                    CoreCols.SetValue("MaBarCode", dataRow3, @string);
                    CoreCols.SetValue(Cols.MaHang, dataRow3, @string);
                    CoreCols.SetValue(Cols.MaHang2, dataRow3, @string);
                    dataRow3["MaDVT"] = row["DVT"];
                    dataRow3["GiaVon"] = 0;
                    // ThanhTien is recomputed from the source, e.g. SoLuong 4 × DonGia 25,000 =
                    // 100,000, while GiaVon is reset to 0.
                    dataRow3["ThanhTien"] = CoreCols.GetDouble(Cols.SoLuong, row) * CoreCols.GetDouble(Cols.DonGia, row);
                    dataRow3["STTien"] = 0;
                    dataRow3[Cols.ID1Ref] = columnValue;
                    dataRow3[Cols.ID2Ref] = text2;
                    dataRow3[Cols.ID1] = text;
                    // Keeps the source item's ID so the line can be traced back to its LenhGiaCong
                    // item.
                    dataRow3["IDItemReft"] = CoreCols.GetString(Cols.ID, row);
                    table.Rows.Add(dataRow3);
                }
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
            finally
            {
                FormatGrid();
                TinhTongTien();
            }
        }

        /// <summary>
        /// Choosing a contract replaces the project with the one DanhMucs.GetMaDaFromHopDong
        /// returns for it.
        /// </summary>
        private void cboMaHopDong_aaItemChanged(object sender, EventArgs e)
        {
            cboMaDA.SelectedValue = DanhMucs.GetMaDaFromHopDong(cboMaHopDong.SelectedValue);
        }

        /// <summary>
        /// Changing the header warehouse hands the grid to PosGiaCongs.BindMaKho so lines can
        /// follow it.
        /// </summary>
        private void cboKhoNhap_aaItemChanged(object sender, EventArgs e)
        {
            PosGiaCongs.BindMaKho(cboKhoNhap, g);
        }

        /// <summary>
        /// Adds a line inside the current group and recomputes totals through the callback.
        /// </summary>
        private void BtnAddRow_Click(object sender, EventArgs e)
        {
            PosGiaCongs.AddNewRowUnderGroup(g, TinhTongTien);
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
        /// Designer layout: header fields go in grpLeft and grpRight, extra fields on tabPageMore,
        /// totals in pnlBottom. It also wires the grid's AfterEdit, ValidateEdit and AfterAddRow
        /// handlers, txtGhiChu's Enter handler, and the warehouse and contract change handlers.
        /// txtID1 is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtID2 = new PrineVo.SydaraTextBox();
            this.txtGhiChu = new PrineVo.SydaraTextBox();
            this.cboMaKH = new PrineVo.SydaraComboBox();
            this.dtpNgayHT = new PrineVo.DateEditor();
            this.cboMaNV = new PrineVo.SydaraComboBox();
            this.dtpNgayLap = new PrineVo.DateEditor();
            this.cboKhoNhap = new PrineVo.SydaraComboBox();
            this.chkKhoaSo = new PrineVo.AdaCheckBox();
            this.grpLeft = new System.Windows.Forms.GroupBox();
            this.cboMaHopDong = new PrineVo.SydaraComboBox();
            this.cboMaDA = new PrineVo.SydaraComboBox();
            this.grpRight = new System.Windows.Forms.GroupBox();
            this.txtTongTien = new PrineVo.SydaraNumber();
            this.txtTongSL = new PrineVo.SydaraNumber();
            this.txtID1 = new PrineVo.SydaraTextBox();
            this.txtMaCNBP = new PrineVo.SydaraTextBox();
            this.txtLoaiCT = new PrineVo.SydaraTextBox();
            this.cboTrangThaiCT = new PrineVo.SydaraComboBox();
            this.cboMaNVLap = new PrineVo.SydaraComboBox();
            this.txtID2Ref = new PrineVo.SydaraTextBox();
            this.adalineComboBox1 = new PrineVo.SydaraComboBox();
            this.txtNguoiLienHe = new PrineVo.SydaraTextBox();
            this.pnlBottom.SuspendLayout();
            this.tabFormInfo.SuspendLayout();
            this.tabPageInfo.SuspendLayout();
            this.tabPageMore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).BeginInit();
            this.grpLeft.SuspendLayout();
            this.grpRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.txtTongTien);
            this.pnlBottom.Controls.Add(this.txtTongSL);
            this.pnlBottom.Location = new System.Drawing.Point(2, 637);
            // 
            // tabFormInfo
            // 
            this.tabFormInfo.Location = new System.Drawing.Point(2, 167);
            this.tabFormInfo.Size = new System.Drawing.Size(1236, 467);
            // 
            // tabPageInfo
            // 
            this.tabPageInfo.Location = new System.Drawing.Point(4, 38);
            this.tabPageInfo.Size = new System.Drawing.Size(1228, 425);
            this.tabPageInfo.Controls.SetChildIndex(this.g, 0);
            // 
            // tabPageMore
            // 
            this.tabPageMore.Controls.Add(this.adalineComboBox1);
            this.tabPageMore.Controls.Add(this.txtNguoiLienHe);
            this.tabPageMore.Controls.Add(this.txtID2Ref);
            this.tabPageMore.Controls.Add(this.cboMaNVLap);
            this.tabPageMore.Controls.Add(this.txtMaCNBP);
            this.tabPageMore.Controls.Add(this.txtLoaiCT);
            this.tabPageMore.Controls.Add(this.cboTrangThaiCT);
            this.tabPageMore.Controls.Add(this.txtID1);
            this.tabPageMore.Controls.Add(this.chkKhoaSo);
            this.tabPageMore.Controls.Add(this.dtpNgayHT);
            this.tabPageMore.Location = new System.Drawing.Point(4, 38);
            this.tabPageMore.Size = new System.Drawing.Size(1228, 425);
            // 
            // g
            // 
            this.g.Rows.Count = 51;
            this.g.Rows.DefaultSize = 20;
            this.g.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.g.Size = new System.Drawing.Size(1233, 428);
            this.g.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterEdit);
            this.g.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.g_ValidateEdit);
            this.g.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.g_AfterAddRow);
            // 
            // txtID2
            // 
            this.txtID2.aaForeColor = System.Drawing.Color.Black;
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.aaLabelWidth = 120;
            this.txtID2.AllowEdit = true;
            this.txtID2.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtID2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2.BackColor = System.Drawing.Color.White;
            this.txtID2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2.Label = "Mã phiếu";
            this.txtID2.Location = new System.Drawing.Point(2, 13);
            this.txtID2.Name = "txtID2";
            this.txtID2.AllowEdit = true;
            this.txtID2.Size = new System.Drawing.Size(402, 24);
            this.txtID2.TabIndex = 0;
            // 
            // txtGhiChu
            // 
            this.txtGhiChu.aaForeColor = System.Drawing.Color.Black;
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.aaLabelWidth = 120;
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtGhiChu.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtGhiChu.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtGhiChu.BackColor = System.Drawing.Color.White;
            this.txtGhiChu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtGhiChu.Label = "Diễn giải";
            this.txtGhiChu.Location = new System.Drawing.Point(9, 89);
            this.txtGhiChu.Name = "txtGhiChu";
            this.txtGhiChu.AllowEdit = true;
            this.txtGhiChu.Size = new System.Drawing.Size(797, 23);
            this.txtGhiChu.TabIndex = 1;
            this.txtGhiChu.aaKeyDown += new PrineVo.aaKeyDownHandler(this.txtGhiChu_aaKeyDown);
            // 
            // cboMaKH
            // 
            this.cboMaKH.aaCodeWidth = 180;
            this.cboMaKH.aaLabel = "Đối tác";
            this.cboMaKH.aaLabelWidth = 120;
            this.cboMaKH.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaKH.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaKH.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaKH.Label = "Đối tác";
            this.cboMaKH.Location = new System.Drawing.Point(8, 11);
            this.cboMaKH.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaKH.Name = "cboMaKH";
            this.cboMaKH.Size = new System.Drawing.Size(798, 25);
            this.cboMaKH.TabIndex = 3;
            // 
            // dtpNgayHT
            // 
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayHT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayHT.BackColor = System.Drawing.Color.White;
            this.dtpNgayHT.Label = "Ngày HT";
            this.dtpNgayHT.Location = new System.Drawing.Point(924, 30);
            this.dtpNgayHT.Name = "dtpNgayHT";
            this.dtpNgayHT.AllowEdit = true;
            this.dtpNgayHT.Size = new System.Drawing.Size(271, 24);
            this.dtpNgayHT.TabIndex = 2;
            this.dtpNgayHT.Value = new System.DateTime(((long)(0)));
            // 
            // cboMaNV
            // 
            this.cboMaNV.aaCodeWidth = 100;
            this.cboMaNV.aaLabel = "Nhân viên";
            this.cboMaNV.aaLabelWidth = 120;
            this.cboMaNV.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaNV.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNV.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNV.Label = "Nhân viên";
            this.cboMaNV.Location = new System.Drawing.Point(1, 61);
            this.cboMaNV.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNV.Name = "cboMaNV";
            this.cboMaNV.Size = new System.Drawing.Size(403, 25);
            this.cboMaNV.TabIndex = 0;
            // 
            // dtpNgayLap
            // 
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.aaLabelWidth = 120;
            this.dtpNgayLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.dtpNgayLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dtpNgayLap.BackColor = System.Drawing.Color.White;
            this.dtpNgayLap.Label = "Ngày lập";
            this.dtpNgayLap.Location = new System.Drawing.Point(2, 37);
            this.dtpNgayLap.Name = "dtpNgayLap";
            this.dtpNgayLap.AllowEdit = true;
            this.dtpNgayLap.Size = new System.Drawing.Size(402, 24);
            this.dtpNgayLap.TabIndex = 1;
            this.dtpNgayLap.Value = new System.DateTime(1900, 1, 1, 0, 0, 0, 0);
            // 
            // cboKhoNhap
            // 
            this.cboKhoNhap.aaCodeWidth = 100;
            this.cboKhoNhap.aaLabel = "Kho hàng";
            this.cboKhoNhap.aaLabelWidth = 120;
            this.cboKhoNhap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboKhoNhap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboKhoNhap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboKhoNhap.Label = "Kho hàng";
            this.cboKhoNhap.Location = new System.Drawing.Point(1, 86);
            this.cboKhoNhap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboKhoNhap.Name = "cboKhoNhap";
            this.cboKhoNhap.Size = new System.Drawing.Size(403, 25);
            this.cboKhoNhap.TabIndex = 0;
            this.cboKhoNhap.aaItemChanged += new System.EventHandler(this.cboKhoNhap_aaItemChanged);
            // 
            // chkKhoaSo
            // 
            this.chkKhoaSo.aaLabel = "Khóa sổ chứng từ";
            this.chkKhoaSo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.chkKhoaSo.AutoSize = true;
            this.chkKhoaSo.BackColor = System.Drawing.Color.Transparent;
            this.chkKhoaSo.Enabled = false;
            this.chkKhoaSo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkKhoaSo.Location = new System.Drawing.Point(1067, 170);
            this.chkKhoaSo.Margin = new System.Windows.Forms.Padding(4);
            this.chkKhoaSo.Name = "chkKhoaSo";
            this.chkKhoaSo.Size = new System.Drawing.Size(128, 20);
            this.chkKhoaSo.TabIndex = 157;
            this.chkKhoaSo.Text = "Khóa sổ chứng từ";
            this.chkKhoaSo.UseCustomBackColor = false;
            this.chkKhoaSo.UseCustomForeColor = false;
            this.chkKhoaSo.UseSelectable = false;
            this.chkKhoaSo.UseStyleColors = false;
            this.chkKhoaSo.UseVisualStyleBackColor = false;
            // 
            // grpLeft
            // 
            this.grpLeft.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.grpLeft.Controls.Add(this.cboMaHopDong);
            this.grpLeft.Controls.Add(this.cboMaDA);
            this.grpLeft.Controls.Add(this.cboMaKH);
            this.grpLeft.Controls.Add(this.txtGhiChu);
            this.grpLeft.Location = new System.Drawing.Point(4, 49);
            this.grpLeft.Name = "grpLeft";
            this.grpLeft.Size = new System.Drawing.Size(813, 116);
            this.grpLeft.TabIndex = 313;
            this.grpLeft.TabStop = false;
            // 
            // cboMaHopDong
            // 
            this.cboMaHopDong.aaCodeWidth = 180;
            this.cboMaHopDong.aaLabel = "Hợp đồng";
            this.cboMaHopDong.aaLabelWidth = 120;
            this.cboMaHopDong.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaHopDong.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaHopDong.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaHopDong.Label = "Hợp đồng";
            this.cboMaHopDong.Location = new System.Drawing.Point(8, 37);
            this.cboMaHopDong.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaHopDong.Name = "cboMaHopDong";
            this.cboMaHopDong.Size = new System.Drawing.Size(798, 25);
            this.cboMaHopDong.TabIndex = 6;
            this.cboMaHopDong.aaItemChanged += new System.EventHandler(this.cboMaHopDong_aaItemChanged);
            // 
            // cboMaDA
            // 
            this.cboMaDA.aaCodeWidth = 180;
            this.cboMaDA.aaLabel = "Công trình";
            this.cboMaDA.aaLabelWidth = 120;
            this.cboMaDA.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaDA.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaDA.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaDA.Label = "Công trình";
            this.cboMaDA.Location = new System.Drawing.Point(8, 63);
            this.cboMaDA.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaDA.Name = "cboMaDA";
            this.cboMaDA.Size = new System.Drawing.Size(798, 25);
            this.cboMaDA.TabIndex = 4;
            // 
            // grpRight
            // 
            this.grpRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.grpRight.Controls.Add(this.cboKhoNhap);
            this.grpRight.Controls.Add(this.cboMaNV);
            this.grpRight.Controls.Add(this.dtpNgayLap);
            this.grpRight.Controls.Add(this.txtID2);
            this.grpRight.Location = new System.Drawing.Point(824, 49);
            this.grpRight.Name = "grpRight";
            this.grpRight.Size = new System.Drawing.Size(411, 116);
            this.grpRight.TabIndex = 314;
            this.grpRight.TabStop = false;
            // 
            // txtTongTien
            // 
            this.txtTongTien.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.aaLabelWidth = 70;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongTien.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.txtTongTien.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongTien.BackColor = System.Drawing.Color.Transparent;
            this.txtTongTien.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongTien.Label = "Tiền hàng";
            this.txtTongTien.Location = new System.Drawing.Point(982, 6);
            this.txtTongTien.Name = "txtTongTien";
            this.txtTongTien.NumValue = 0D;
            this.txtTongTien.AllowEdit = false;
            this.txtTongTien.Size = new System.Drawing.Size(250, 24);
            this.txtTongTien.TabIndex = 36;
            // 
            // txtTongSL
            // 
            this.txtTongSL.aaForeColor = System.Drawing.Color.Gray;
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.AllowEdit = false;
            this.txtTongSL.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtTongSL.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.txtTongSL.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtTongSL.BackColor = System.Drawing.Color.Transparent;
            this.txtTongSL.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTongSL.Label = "Tổng số lượng";
            this.txtTongSL.Location = new System.Drawing.Point(744, 6);
            this.txtTongSL.Name = "txtTongSL";
            this.txtTongSL.NumValue = 0D;
            this.txtTongSL.AllowEdit = true;
            this.txtTongSL.Size = new System.Drawing.Size(223, 24);
            this.txtTongSL.TabIndex = 37;
            // 
            // txtID1
            // 
            this.txtID1.aaForeColor = System.Drawing.Color.Black;
            this.txtID1.Label = "Mã phiếu(ẩn)";
            this.txtID1.aaLabelWidth = 90;
            this.txtID1.AllowEdit = true;
            this.txtID1.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtID1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID1.BackColor = System.Drawing.Color.White;
            this.txtID1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID1.Label = "Mã phiếu(ẩn)";
            this.txtID1.Location = new System.Drawing.Point(934, 139);
            this.txtID1.Name = "txtID1";
            this.txtID1.AllowEdit = true;
            this.txtID1.Size = new System.Drawing.Size(261, 24);
            this.txtID1.TabIndex = 159;
            this.txtID1.Visible = false;
            // 
            // txtMaCNBP
            // 
            this.txtMaCNBP.aaForeColor = System.Drawing.Color.Gray;
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.AllowEdit = false;
            this.txtMaCNBP.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtMaCNBP.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtMaCNBP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtMaCNBP.BackColor = System.Drawing.Color.Transparent;
            this.txtMaCNBP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtMaCNBP.Label = "CNBP";
            this.txtMaCNBP.Location = new System.Drawing.Point(924, 82);
            this.txtMaCNBP.Name = "txtMaCNBP";
            this.txtMaCNBP.Size = new System.Drawing.Size(271, 24);
            this.txtMaCNBP.TabIndex = 207;
            // 
            // txtLoaiCT
            // 
            this.txtLoaiCT.aaForeColor = System.Drawing.Color.Gray;
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.AllowEdit = false;
            this.txtLoaiCT.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtLoaiCT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtLoaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtLoaiCT.BackColor = System.Drawing.Color.Transparent;
            this.txtLoaiCT.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtLoaiCT.Label = "Loại CT";
            this.txtLoaiCT.Location = new System.Drawing.Point(924, 5);
            this.txtLoaiCT.Name = "txtLoaiCT";
            this.txtLoaiCT.Size = new System.Drawing.Size(271, 24);
            this.txtLoaiCT.TabIndex = 206;
            // 
            // cboTrangThaiCT
            // 
            this.cboTrangThaiCT.aaCodeWidth = 150;
            this.cboTrangThaiCT.aaLabel = "Trạng thái";
            this.cboTrangThaiCT.aaLabelWidth = 100;
            this.cboTrangThaiCT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cboTrangThaiCT.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboTrangThaiCT.BackColor = System.Drawing.Color.Transparent;
            this.cboTrangThaiCT.Enabled = false;
            this.cboTrangThaiCT.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboTrangThaiCT.Label = "Trạng thái";
            this.cboTrangThaiCT.Location = new System.Drawing.Point(923, 55);
            this.cboTrangThaiCT.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboTrangThaiCT.Name = "cboTrangThaiCT";
            this.cboTrangThaiCT.Size = new System.Drawing.Size(272, 25);
            this.cboTrangThaiCT.TabIndex = 205;
            this.cboTrangThaiCT.TabStop = false;
            this.cboTrangThaiCT.Tag = "N";
            // 
            // cboMaNVLap
            // 
            this.cboMaNVLap.aaCodeWidth = 180;
            this.cboMaNVLap.aaLabel = "NVLP";
            this.cboMaNVLap.aaLabelWidth = 120;
            this.cboMaNVLap.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboMaNVLap.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cboMaNVLap.BackColor = System.Drawing.Color.Transparent;
            this.cboMaNVLap.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cboMaNVLap.Label = "NVLP";
            this.cboMaNVLap.Location = new System.Drawing.Point(7, 5);
            this.cboMaNVLap.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.cboMaNVLap.Name = "cboMaNVLap";
            this.cboMaNVLap.AllowEdit = false;
            this.cboMaNVLap.Size = new System.Drawing.Size(797, 25);
            this.cboMaNVLap.TabIndex = 208;
            // 
            // txtID2Ref
            // 
            this.txtID2Ref.aaForeColor = System.Drawing.Color.Gray;
            this.txtID2Ref.Label = "LGC Ref";
            this.txtID2Ref.aaLabelWidth = 90;
            this.txtID2Ref.AllowEdit = false;
            this.txtID2Ref.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtID2Ref.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.txtID2Ref.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtID2Ref.BackColor = System.Drawing.Color.Transparent;
            this.txtID2Ref.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtID2Ref.Label = "LGC Ref";
            this.txtID2Ref.Location = new System.Drawing.Point(934, 109);
            this.txtID2Ref.Name = "txtID2Ref";
            this.txtID2Ref.Size = new System.Drawing.Size(261, 24);
            this.txtID2Ref.TabIndex = 216;
            // 
            // adalineComboBox1
            // 
            this.adalineComboBox1.aaCodeWidth = 180;
            this.adalineComboBox1.aaLabel = "Thông tin";
            this.adalineComboBox1.aaLabelWidth = 120;
            this.adalineComboBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.adalineComboBox1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.adalineComboBox1.BackColor = System.Drawing.Color.White;
            this.adalineComboBox1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.adalineComboBox1.Label = "Thông tin";
            this.adalineComboBox1.Location = new System.Drawing.Point(9, 70);
            this.adalineComboBox1.Margin = new System.Windows.Forms.Padding(5, 5, 7, 5);
            this.adalineComboBox1.Name = "adalineComboBox1";
            this.adalineComboBox1.AllowEdit = false;
            this.adalineComboBox1.Size = new System.Drawing.Size(797, 25);
            this.adalineComboBox1.TabIndex = 219;
            // 
            // txtNguoiLienHe
            // 
            this.txtNguoiLienHe.aaForeColor = System.Drawing.Color.Black;
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.aaLabelWidth = 120;
            this.txtNguoiLienHe.AllowEdit = true;
            this.txtNguoiLienHe.aaTextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtNguoiLienHe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtNguoiLienHe.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.txtNguoiLienHe.BackColor = System.Drawing.Color.White;
            this.txtNguoiLienHe.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtNguoiLienHe.Label = "Người liên hệ";
            this.txtNguoiLienHe.Location = new System.Drawing.Point(9, 38);
            this.txtNguoiLienHe.Name = "txtNguoiLienHe";
            this.txtNguoiLienHe.Size = new System.Drawing.Size(796, 24);
            this.txtNguoiLienHe.TabIndex = 218;
            // 
            // S08F_PNKCongTrinh
            // 
            this.ClientSize = new System.Drawing.Size(1240, 672);
            this.Controls.Add(this.grpRight);
            this.Controls.Add(this.grpLeft);
            this.Name = "S08F_PNKCongTrinh";
            this.Text = "PHIẾU NHẬP KHO CÔNG TRÌNH";
            this.Controls.SetChildIndex(this.grpLeft, 0);
            this.Controls.SetChildIndex(this.grpRight, 0);
            this.Controls.SetChildIndex(this.pnlBottom, 0);
            this.Controls.SetChildIndex(this.tabFormInfo, 0);
            this.pnlBottom.ResumeLayout(false);
            this.tabFormInfo.ResumeLayout(false);
            this.tabPageInfo.ResumeLayout(false);
            this.tabPageMore.ResumeLayout(false);
            this.tabPageMore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.g)).EndInit();
            this.grpLeft.ResumeLayout(false);
            this.grpRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

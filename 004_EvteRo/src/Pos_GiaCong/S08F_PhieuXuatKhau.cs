/*
 * Edits one stock-issue document as a header row (Entity.dtInfo.Rows[0]) plus item rows
 * (Entity.dtItem) shown in grid g, overriding hooks of SydaraFormChungTu for setup, mode changes,
 * validation, saving, printing, export and import. The constructor picks add or view mode from the
 * document code and copy flag, and keeps an optional input table that NewMode turns into items.
 * Item rows can also come from typing in the grid, the multi-item picker and an Excel import.
 * Every path defaults each row's warehouse to the header warehouse cboKhoXuat and refreshes the
 * totals through TinhTongTien. On save, header and item rows are stamped with issue flags and then
 * written to the INFO and ITEM tables.
 */
using System;
using System.Windows.Forms;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Forms;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using Array = System.Array;
using Convert = System.Convert;
using StringBuilder = System.Text.StringBuilder;
using System.Data;
using Sydara.Lookup;
using EvteRo.Pos_Kho;
using EvteRo.LotDate;
using System.Windows.Forms.VisualStyles;

namespace EvteRo.Pos_GiaCong
{
    public partial class S08F_PhieuXuatKhau : SydaraFormChungTu
    {
        /// <summary>
        /// Private copy of the table given to the constructor; its rows become items only when
        /// NewMode runs InputDataItem, and null means no preset items.
        /// </summary>
        private DataTable dtInput = null;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Mode comes from the code and flag: ("", null, false) or ("PX01", null, true) opens in
        /// FormAdd, while ("PX01", null, false) opens in FormView.
        /// </summary>
        public S08F_PhieuXuatKhau(string MaPhieu = "", DataTable dt = null, bool copy = false)
        {
            this.InitializeComponent();

            this.strID1 = MaPhieu;
            this.IsCopy = copy;
            this.Mode = (string.IsNullOrEmpty(strID1) || IsCopy) ? Status_Form.FormAdd : Status_Form.FormView;

            // DataTable.Copy takes structure and data, so later changes to the caller's table do
            // not reach this form.
            this.dtInput = dt == null ? null : dt.Copy();

            Counter = ModCounter.PhieuXuatKho;

            this.entity.SqlGetInfo = "S01S_GetDataInfo_PhieuXuatKhau";
            this.entity.SqlGetItem = "S01S_GetDataItem_PhieuXuatKho";
        }

        /// <summary>
        /// Written into Field2 and ID2Ref of the header and of every row imported from dtInput, so
        /// it must be set before NewMode runs for those rows to carry it.
        /// </summary>
        public string MaPhieuParent { get; set; }

        /// <summary>
        /// Keeps the base toolbar and appends the multi-item picker and the lot/date check buttons.
        /// </summary>
        protected override System.Collections.Generic.List<ButtonEvent> GetToolbarButtons()
        {
            var buttons = base.GetToolbarButtons();
            buttons.Add(ButtonEvent.WithClick("btnChonMaHang", "Chọn nhiều mã hàng", btnChonMaHang_Click));
            buttons.Add(ButtonEvent.WithClick("btnValidateLotDate", "Kiểm tra xuất hàng", btnValidateLotDate_Click));
            return buttons;
        }

        /// <summary>
        /// Editing is refused whenever PosKhos.GetIDRefOfPXK returns a non-empty reference for this
        /// document; returning false keeps the form out of edit mode and the reference is shown in
        /// the warning.
        /// </summary>
        protected override bool PreEdit()
        {
            string chungtu = PosKhos.GetIDRefOfPXK(strID1);
            if (!string.IsNullOrEmpty(chungtu))
            {
                Msg.Warning("Phiếu xuất kho từ phiếu chuyển kho/chuyển mã, không được phép sửa.\r\n                    Chứng từ: " + chungtu, null);
                return false;
            }
            return base.PreEdit();
        }

        /// <summary>
        /// Runs in a fixed order: required fields first, then the optional lot/date warning, and
        /// base.BeforeSave only if both pass.
        /// </summary>
        protected override bool BeforeSave()
        {
            // Kiểm tra trước khi save
            string strKT = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(strKT))
            {
                Msg.Warning(strKT);
                return false;
            }
            if (PosThietLap.IsCanhBao)
            {
                // Kiểm tra LotDate trước khi save, tránh trường hợp người dùng không kiểm tra trước khi save
                var dt = LotDateHelper.ValidateLotDateXuat(this.g, this.strID1);
                // A non-null table holds the lines that failed the lot/date check; saving goes on
                // only if the user answers Yes in the modal dialog.
                if (dt != null)
                {
                    CanhBaoLotDateDialog frm = new CanhBaoLotDateDialog(dt);
                    if (frm.ShowDialog() != DialogResult.Yes)
                    {
                        return false;
                    }
                }
            }
            return base.BeforeSave();
        }

        /// <summary>
        /// Deletion is done by PosKhos using both the internal ID and the visible code; DoClose is
        /// passed as the follow-up action.
        /// </summary>
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            PosKhos.DeletePXK(strID1, txtID2.Text, DoClose);
        }

        /// <summary>
        /// Builds a two-table DataSet named Info and Item for the report.
        /// </summary>
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            var dtInfo = PosKhos.GetReport_PhieuXuatKho(strID1, lg, 0);
            dtInfo.TableName = "Info";

            // The item table is copied because a DataTable that already belongs to a DataSet
            // cannot be added to another one.
            DataTable dtItem = this.Entity.dtItem.Copy();
            dtItem.TableName = "Item";

            DataSet dsIn = new DataSet();
            dsIn.Tables.Add(dtInfo);
            dsIn.Tables.Add(dtItem);

            PrineVo.Reports.frmReport.ShowReport(this, dsIn, this.Name);
        }

        /// <summary>
        /// The hidden combo serves as the editor for the grid column CongThuc, and this passes each
        /// selection on to that column.
        /// </summary>
        private void cboCongThuc_SelectedIndexChanged(object sender, EventArgs e)
        {
            PosUIHelper.CboOnGridSelectedIndexChange(g, cboCongThuc, "CongThuc");
        }

        /// <summary>
        /// Binds lookup lists to the header combos and editors to the grid columns; choosing a
        /// product in the grid calls sfBarcode_aaItemSelected.
        /// </summary>
        protected override void Setupform()
        {
            PosEditor.ComboMaster_DoiTuong(cboMaKH);
            PosEditor.ComboMaster_MaKho(cboKhoXuat);
            PosEditor.ComboMaster_MaDA(cboMaDA);
            PosEditor.ComboMaster_MaHopDong(cboMaHopDong);
            PosEditor.ComboMaster_MaNVLap(cboMaNVLap);

            // The quantity total and the money total use different number formats.
            txtTongSL.FormatType = AdaTxtFormat.NoMoneyForeign;
            txtTongTien.FormatType = AdaTxtFormat.MoneyForeign;

            PosEditor.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            PosEditor.ComboGrid_MaKho(g);
            PosEditor.ComboGrid_DVT(g, "TenDVT");
            PosEditor.ComboGrid_LotDate(g, "SoLot");
        }

        /// <summary>
        /// Requires that the header table holds at least one row; it fills every bound control from
        /// that row and then loads the attachments for strID1.
        /// </summary>
        private void SetDataControl()
        {
            UIForms.SetRowToControl(this, this.Entity.dtInfo.Rows[0]);

            // Tải danh sách chứng từ đính kèm
            atuAttachment.LoadChungTu(strID1);
        }

        /// <summary>
        /// Ignores IsEnable and does not call the base, so the creator combo stays disabled in
        /// every mode.
        /// </summary>
        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNVLap.Enabled = false;
        }

        /// <summary>
        /// Gathers every failed rule into one message, and an empty return means valid. Focus goes
        /// to the first failing control in the order code, date, warehouse. For example, a blank
        /// code plus a blank warehouse gives two messages and focus 1, so txtID2 gets the caret.
        /// </summary>
        private string CheckDataBeforeSave()
        {
            string str = "", strCheck = "";
            int focus = 0;
            if (txtID2.IsEmpty)
            {
                str = "Chưa nhập mã phiếu.\r\n";
                focus = 1;
            }
            if (!txtID2.IsValidNhapMa(ref strCheck))
            {
                str += "Mã phiếu " + strCheck + "\r\n";
                if (focus == 0) focus = 1;
            }
            if (cboKhoXuat.IsEmpty)
            {
                str += "Chưa chọn kho hàng.\r\n";
                if (focus == 0) focus = 3;
            }
            // An empty grid adds a message but sets no focus target.
            if (g.IsEmpty)
                str += "Chưa nhập hàng hoá và giá.\r\n";
            if (dtpNgayHT.IsEmpty)
            {
                str += "Ngày HT không được để trống.";
                if (focus == 0) focus = 2;
            }

            switch (focus)
            {
            case 1:
                txtID2.Focus();
                break;
            case 2:
                dtpNgayHT.Focus();
                break;
            case 3:
                cboKhoXuat.Focus();
                break;
            }

            return str;
        }

        /// <summary>
        /// Must run before the tables are written. It marks the header as an issue (LoaiNX 1, Huy
        /// 0) and stamps each row that DataUtil.CanAccess accepts with the document ID and the same
        /// flags.
        /// </summary>
        private void GetDataForSave()
        {
            this.Entity.dtInfo.Rows[0]["LoaiNX"] = 1;
            this.Entity.dtInfo.Rows[0]["Huy"] = 0;

            // With the MaKho column visible, only blank row warehouses take the header value. With
            // it hidden, every row is overwritten; for example, a row holding K02 becomes K01 if
            // K01 is the header warehouse.
            bool hasMaKho = g.Cols["MaKho"].Visible;

            foreach (DataRow item in Entity.dtItem.Rows)
            {
                if (DataUtil.CanAccess(item))
                {
                    item["ID1"] = this.strID1;
                    item["LoaiNX"] = 1;
                    item["Huy"] = 0;
                    if (hasMaKho)
                    {
                        if (string.IsNullOrEmpty(Fields.ToText(item["MaKho"])))
                        {
                            item["MaKho"] = cboKhoXuat.SelectedValue;
                        }
                    }
                    else
                    {
                        item["MaKho"] = cboKhoXuat.SelectedValue;
                    }
                    // Stored as a 14-digit local timestamp and replaced on every save for every
                    // accessible row.
                    item["Field5"] = DateTime.Now.ToString("yyyyMMddHHmmss");   // Thời điểm thêm sửa, để ghi nhật ký
                }
            }
        }

        /// <summary>
        /// The header table is written before the items, and both rely on the keys and flags
        /// GetDataForSave just set.
        /// </summary>
        protected override void Save(DbExecutor db)
        {
            GetDataForSave();

            db.UpdateTable("select * from S01T_PhieuNXCKho_INFO", this.Entity.dtInfo);

            db.UpdateTable("select * from S01T_PhieuNXCKho_ITEM", this.Entity.dtItem);
        }

        /// <summary>
        /// Applies the saved layout named for the grid and then turns on the lot/date columns;
        /// ProcessReader calls this again after an import.
        /// </summary>
        protected override void FormatGrid()
        {
            g.SetFormatGrid("S01F_PhieuXuatKho.g", 0);
            LotDateHelper.EnableCotLotDateXuat(this.g);
        }

        /// <summary>
        /// Both totals are sums over all rows of dtItem. If summing throws, the error is logged and
        /// the previous totals stay on screen.
        /// </summary>
        protected override void TinhTongTien()
        {
            try
            {
                txtTongTien.Text = Convert.ToString(DataUtil.Sum_Col(this.Entity.dtItem, "ThanhTien"));
                txtTongSL.Text = Convert.ToString(DataUtil.Sum_Col(this.Entity.dtItem, "SoLuong"));
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        /// <summary>
        /// Nhập tất cả dòng từ dtInput vào dtItem
        /// </summary>
        private void InputDataItem()
        {
            if (dtInput == null)
            {
                return;
            }
            // Header row 0 must already exist, since it receives the parent code first.
            var rowInfo = this.Entity.dtInfo.Rows[0];
            rowInfo["Field2"] = MaPhieuParent;
            rowInfo["ID2Ref"] = MaPhieuParent;

            // Only the columns listed from dtInput are copied into each new item row.
            var cols = DataUtil.GetColumns(dtInput);
            var columns = cols;
            foreach (DataRow row in dtInput.Rows)
            {
                var rowItem = this.Entity.dtItem.NewRow();
                DataUtil.CopyRow(row, rowItem, columns); // Ghi danh sách hàng hoá
                rowItem["Field2"] = MaPhieuParent;
                rowItem["ID2Ref"] = MaPhieuParent;

                // SetDvt returns the unit, which is then stored explicitly in DVT.
                var dvt = PosUIHelper.SetDvt(row, rowItem, "DVT");
                rowItem["DVT"] = dvt;
                // A warehouse on the input row takes priority, and the header warehouse fills the
                // gap only when the input row has none.
                if (!string.IsNullOrEmpty(Fields.ToText(row["MaKho"])))
                {
                    rowItem["MaKho"] = row["MaKho"];
                    rowItem["TenKho"] = row["TenKho"];
                }
                else
                {
                    rowItem["MaKho"] = cboKhoXuat.SelectedValue;
                    rowItem["TenKho"] = cboKhoXuat.SelectedName;
                }
                // Price and amount start at zero. LoaiNX starts at 0 here, but GetDataForSave sets
                // it to 1 for accessible rows on save.
                rowItem["GiaVon"] = 0;
                rowItem["ThanhTien"] = 0;
                rowItem["GhiChu"] = "";

                rowItem["LoaiNX"] = 0;
                rowItem["STTien"] = 0;
                rowItem["Huy"] = 0;
                rowItem["ID1"] = this.strID1;

                this.Entity.dtItem.Rows.Add(rowItem);
            }
        }

        /// <summary>
        /// Adds any preset rows, makes the current user the creator and loads the attachment list.
        /// </summary>
        protected override void NewMode()
        {
            InputDataItem();

            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            // Tải danh sách chứng từ đính kèm
            atuAttachment.LoadChungTu(this.strID1);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            txtID2.AllowEdit = false;
        }

        /// <summary>
        /// The document code stays locked while editing, and focus starts on the customer.
        /// </summary>
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            cboMaKH.Focus();
        }

        /// <summary>
        /// A new grid row takes the header warehouse, zero quantity, price and amount, an unset
        /// manual-amount flag and issue type 1.
        /// </summary>
        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            g[e.Row, "MaKho"] = cboKhoXuat.SelectedValue;
            g[e.Row, "TenKho"] = cboKhoXuat.SelectedName;
            g[e.Row, "ID1"] = strID1;

            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
            g[e.Row, "STTien"] = false;
            g[e.Row, "LoaiNX"] = 1; // xuất kho
        }

        /// <summary>
        /// Group node rows are skipped. Editing quantity or price recalculates the amount. An
        /// amount typed by hand that differs from quantity × price sets STTien to 1: with 3 × 10,
        /// typing 35 flags the row and typing 30 does not. A true result from UpdateSoLuongM2 also
        /// triggers the recalculation. Redraw is turned back on in finally even when an exception
        /// is logged.
        /// </summary>
        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            if (g.Rows[e.Row].IsNode)
                return;
            var col = g.Cols[e.Col].Name;
            g.Redraw = false;
            try
            {
                string maHang = CoreCols.GetString(Cols.MaHang, g);
                bool updateThanhTien = false;
                if (CoreCols.Is("SoLuong", col) || CoreCols.Is("GiaVon", col))
                {
                    updateThanhTien = true;
                }
                else if (CoreCols.Is("ThanhTien", col))
                {
                    if (Fields.ToDouble(g[g.Row, "ThanhTien"]) != CoreCols.GetDouble(Cols.SoLuong, g) * CoreCols.GetDouble(Cols.GiaVon, g))
                    {
                        g[g.Row, "STTien"] = 1;
                        TinhTongTien();
                    }
                }

                if (PosGiaCongs.UpdateSoLuongM2(g, col))
                {
                    updateThanhTien = true;
                }

                if (updateThanhTien)
                {
                    CapNhatThanhTienRow();
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
            finally
            {
                g.Redraw = true;
            }
        }

        /// <summary>
        /// Works on the current grid row, amount = quantity × price (3 × 10 gives 30), and then
        /// refreshes both totals; STTien is not changed.
        /// </summary>
        private void CapNhatThanhTienRow()
        {
            var soluong = Fields.ToDouble(g.GetValue("SoLuong"));
            var giavon = Fields.ToDouble(g.GetValue("GiaVon"));
            g[g.Row, "ThanhTien"] = soluong * giavon;
            TinhTongTien();
        }

        private void g_KeyDownEdit(object sender, KeyEditEventArgs e)
        {

        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Fills the current row from the chosen product, takes the price from GiaBanSi and moves
        /// editing to SoLuong; a null row changes nothing.
        /// </summary>
        private void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;
            var maBarCode = CoreCols.GetString("Code", dr);
            // The open editor is set to the product code so the edit ends with that code instead
            // of the typed text.
            g.EditorText = maBarCode;
            g[g.Row, "TenHang"] = CoreCols.GetString("Name", dr);
            g[g.Row, "MaHang"] = CoreCols.GetString("MaHang", dr);
            g[g.Row, "TenSize"] = CoreCols.GetString("TenSize", dr);
            g[g.Row, "TenMau"] = CoreCols.GetString("TenMau", dr);
            PosUIHelper.SetDvt(dr, g, "DVT");
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);
            g[g.Row, "ID1"] = strID1;
            g[g.Row, "MaHang2"] = CoreCols.GetString("MaBarCode", dr);
            g[g.Row, "GiaVon"] = dr["GiaBanSi"];
            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong", -1);
        }

        /// <summary>
        /// Only in add or edit mode the user is asked; a No answer lets the form close, and any
        /// other answer cancels closing.
        /// </summary>
        private void S01F_PhieuXuatKho_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.Mode == Status_Form.FormAdd || this.Mode == Status_Form.FormEdit)
            {
                if (Msg.QuestionClose() == DialogResult.No) return;
                e.Cancel = true;
            }
        }

        private void g_StartEdit(object sender, RowColEventArgs e)
        {
        }

        /// <summary>
        /// Row 0 is the grid header; rows with a null or empty MaBienThe are not deleted, and
        /// deletion passes TinhTongTien as its callback.
        /// </summary>
        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            if (g.Row <= 0)
                return;
            if (DBNull.Value.Equals(g[g.Row, "MaBienThe"])) return;
            if (string.IsNullOrEmpty(Convert.ToString(g[g.Row, "MaBienThe"]))) return;
            g.CallDeleteRows(TinhTongTien);
        }

        /// <summary>
        /// Excel import into the grid; rows are built by OnReadExcel, and totals are recalculated
        /// when the import window closes.
        /// </summary>
        protected override void btnF7_Click(object sender, EventArgs e)
        {
            var frm = new TalriRo.Forms.SydaraFormImport(g, this.entity.dtItem);
            frm.OnReader += OnReadExcel;
            frm.AfterClose += () => TinhTongTien();
            ShowImport(frm);
        }

        private void OnReadExcel(ValvaTix.XlsxReader reader)
        {
            UIBlock.Block(this, () => ProcessReader(reader));
        }

        /// <summary>
        /// Work is marshalled to the UI thread with Invoke. Rows before the header row are skipped.
        /// The header row builds the column map and sets the header warehouse as the default. After
        /// that, stop rows end the loop, group and ignored rows are skipped, and every other row
        /// becomes a new item. The counter starts at 1 and is incremented first, so the first Excel
        /// row is checked as row 2.
        /// </summary>
        private void ProcessReader(ValvaTix.XlsxReader reader)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                var col = new ColPXK();
                g.Redraw = false;
                try
                {
                    g.ClearRows();
                    var dt = g.Table;
                    var queue = reader.GetRows();
                    int row = 1;
                    bool started = false;
                    while (queue.Count > 0)
                    {
                        var excelRow = queue.Dequeue();
                        row++;
                        if (col.IsHeader(excelRow, row))
                        {
                            col = ColPXK.Parse(reader, excelRow.Start.Row);
                            col.Prepare();
                            col.Kho = new LookupItem() { Code = this.cboKhoXuat.SelectedValue, Name = this.cboKhoXuat.aaValueName, };
                            started = true;
                            continue;
                        }
                        if (!started)
                        {
                            continue;
                        }
                        if (col.ShouldStop(excelRow, row))
                        {
                            break;
                        }
                        if (col.IsGroup(excelRow, row))
                        {
                            continue;
                        }
                        if (col.Ignore(excelRow, row))
                        {
                            continue;
                        }
                        var rowItem = this.Entity.dtItem.NewRow();
                        rowItem["ID1"] = this.strID1;
                        col.UpdateRowNoGroup(excelRow, row, rowItem);
                        this.Entity.dtItem.Rows.Add(rowItem);
                    }
                }
                finally
                {
                    // The layout is reapplied even if parsing throws, but EndImport and the totals
                    // run only when no exception escaped.
                    FormatGrid();
                }
                col.EndImport();
                TinhTongTien();
            }));
        }

        /// <summary>
        /// Same check as in BeforeSave, but the dialog here is non-modal, owned by the form and
        /// asks for no answer.
        /// </summary>
        private void btnValidateLotDate_Click(object sender, EventArgs e)
        {
            var dt = LotDateHelper.ValidateLotDateXuat(this.g, this.strID1);
            if (dt != null)
            {
                CanhBaoLotDateDialog frm = new CanhBaoLotDateDialog(dt);
                frm.Owner = this;
                frm.Show();
            }
        }

        /// <summary>
        /// Each picked product becomes a row with quantity 0, price from GiaBanSi, amount 0 and the
        /// header warehouse; totals are refreshed once after the whole batch.
        /// </summary>
        private void btnChonMaHang_Click(object sender, EventArgs e)
        {
            PosEditor.ShowChonMaHang(this, g.FindCombo("MaBienThe"), rows =>
            {
                foreach (var dr in rows)
                {
                    var rowItem = this.Entity.dtItem.NewRow();
                    var maHang = Convert.ToString(CoreCols.GetString("Code", dr));
                    rowItem["MaBienThe"] = maHang;
                    rowItem["TenHang"] = CoreCols.GetString("Name", dr);
                    rowItem["MaHang"] = CoreCols.GetString(Cols.MaHang, dr);
                    rowItem["MaHang2"] = CoreCols.GetString("MaBarCode", dr);
                    rowItem["TenSize"] = CoreCols.GetString("TenSize", dr);
                    rowItem["TenMau"] = CoreCols.GetString("TenMau", dr);
                    PosUIHelper.SetDvt(dr, rowItem, "DVT");
                    rowItem["ID1"] = strID1;
                    var soluong = 0;
                    rowItem["SoLuong"] = soluong;
                    var dongia = Fields.ToDouble(dr["GiaBanSi"]);
                    rowItem["GiaVon"] = dongia;
                    rowItem["ThanhTien"] = soluong * dongia;
                    rowItem["MaKho"] = cboKhoXuat.SelectedValue;
                    rowItem["TenKho"] = cboKhoXuat.SelectedName;

                    this.Entity.dtItem.Rows.Add(rowItem);
                }
                TinhTongTien();
            });
        }

        protected override void btnF8_Click(object sender, EventArgs e)
        {
            this.ShowExport(this.dtInfo, "S08F_PhieuXuatKhau");
        }

        /// <summary>
        /// Nếu có trường công trình, hợp đồng vào dtInfo
        /// </summary>
        /// <param name="rowInfo"></param>
        private void FillRowInfo(DataRow rowInfo)
        {
            // Control values go into the row first, then the five display columns are added to its
            // table before they are written.
            var dt = rowInfo.Table;
            UIForms.GetDataFromControl(this, rowInfo);
            DataUtil.AddColumn(dt, "DiaChiCT", null);
            DataUtil.AddColumn(dt, "TenDuAn", null);
            DataUtil.AddColumn(dt, "TenHopDong", null);
            DataUtil.AddColumn(dt, "TenKH", null);
            DataUtil.AddColumn(dt, "DiaChi", null);
            
            rowInfo["TenDuAn"] = cboMaDA.aaValueName;
            rowInfo["TenHopDong"] = cboMaHopDong.aaValueName;
            // Customer name and address are set only when the customer lookup returns a row;
            // otherwise they stay as they were.
            var drowCtyInfo = DataUtil.FirstRow(DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue));
            if (drowCtyInfo != null)
            {
                rowInfo["TenKH"] = CoreCols.GetString(Cols.TenKH, drowCtyInfo);
                rowInfo["DiaChi"] = CoreCols.GetString(Cols.DiaChi, drowCtyInfo);
            }
            CoreCols.SetValue("DiaChiCT", rowInfo, CoreCols.GetString("DiaChiCT", cboMaDA.SelectedRow));
        }

        /// <summary>
        /// With a contract selected, the delivery address is filled only if blank, while project
        /// and customer are replaced when blank or on a new form. The customer handler is then
        /// called directly, and it overwrites the delivery address with the customer's whenever
        /// that customer has a record.
        /// </summary>
        private void cboMaHopDong_aaItemChanged(object sender, EventArgs e)
        {
            var drow = cboMaHopDong.SelectedRow;
            if (drow != null)
            {
                if (txtDcGiaoHang.IsEmpty)
                {
                    txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, drow);
                }
                var maDA = CoreCols.GetString(Cols.MaDA, drow);
                if (cboMaDA.IsEmpty || this.IsNewForm)
                {
                    cboMaDA.SelectedValue = maDA;
                }
                var maKH = CoreCols.GetString(Cols.MaKH, drow);
                if (cboMaKH.IsEmpty || this.IsNewForm)
                {
                    cboMaKH.SelectedValue = maKH;
                    cboMaKH_aaItemChanged(sender, e);
                }
            }
        }

        /// <summary>
        /// An empty lookup result leaves contact and address untouched. Otherwise both are taken
        /// from the customer, contact suggestions are added for a non-empty customer, and outside
        /// add mode the contact is reset to the one saved in the header.
        /// </summary>
        private void cboMaKH_aaItemChanged(object sender, EventArgs e)
        {
            var rows = DanhMucs.GetDataInfo_KhachHang(cboMaKH.SelectedValue);
            if (rows.Rows.Count == 0)
                return;
            var drow = rows.Rows[0];
            txtNguoiLienHe.Text = CoreCols.GetString(Cols.NguoiLienHe, drow);
            txtDcGiaoHang.Text = CoreCols.GetString(Cols.DcGiaoHang, drow);
            if (cboMaKH.IsEmpty) return;
            var sources = DanhMucs.GetListNguoiLienHe(cboMaKH.SelectedValue);
            txtNguoiLienHe.AddSuggestSource(sources);
            if (this.Mode != Status_Form.FormAdd)
            {
                txtNguoiLienHe.Text = CoreCols.GetString(Cols.NguoiLienHe, this.Entity.dtInfo.Rows[0]);
            }
        }
    }
}

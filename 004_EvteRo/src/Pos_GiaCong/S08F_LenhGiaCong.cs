/*
 * Edits one order made of a header row and a grid of item lines. The constructor picks new or edit
 * mode and sets how the header (a SQL query) and the lines (a stored procedure) are loaded.
 * Editing and deleting are refused once an export document is linked to the order. Line edits
 * recompute ThanhTien, and an Excel import can rebuild the grid. Saving first stamps the header
 * and the lines (GetDataForSave), then writes the INFO table and the ITEM table through one
 * executor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PrineVo.Forms;
using PrineVo;
using PrineVo.Core.DataFuncs;
using static PrineVo.Views;
using PrineVo.FormExtensions;
using C1.Win.C1FlexGrid;
using WelteRex;
using TalriRo;
using EvteRo.LotDate;
using TalriRo.Forms;
using ValvaTix;
using PrineVo.Controls.Attachment;

namespace EvteRo.Pos_GiaCong
{
    [MenuForm("lblS1001_LenhGiaCong")]
    public partial class S08F_LenhGiaCong : SydaraFormChungTu
    {
        #region init Form
        public S08F_LenhGiaCong() : this("", false)
        {
        }
        public S08F_LenhGiaCong(string MaPhieu = "", bool copy = false)
        {
            this.Counter = ModCounter.LenhGiaCong;
            InitializeComponent();
            strID1 = MaPhieu;
            IsCopy = copy;
            // An empty MaPhieu or copy=true opens NewMode, otherwise EditMode: ("X", false) edits
            // X, while ("X", true) opens a new form whose strID1 is still "X".
            Mode = ((string.IsNullOrEmpty(MaPhieu) || IsCopy) == false) ? Status_Form.EditMode : Status_Form.NewMode;
            entity.HasLangParam = false;
            // The join adds the site address column DiaChiCT; rows with Huy other than 0 are not
            // returned, so a cancelled order loads no header.
            entity.SqlGetInfo = @"select  a.*, ct.DiaChiCT
from  S08T_LenhGiaCong_INFO a LEFT JOIN dbo.S00T_DMCongTrinh ct ON a.MaDA = ct.MaCT
where a.ID1=@ID1 and a.Huy = 0";

            entity.LoadItemAction = () =>
            {
                // The lines come from a stored procedure keyed by entity.ID1, passing the user's
                // language and Type 1.
                entity.dtItem = Db.FetchTable("S08S_GetLenhGiaCongItem", "@ID1", SqlDbType.NVarChar, entity.ID1, "@lang", SqlDbType.NVarChar, CurrentUser.Language,
                    "@Type", SqlDbType.Int, 1);
            };
        }


        protected override List<ButtonEvent> GetToolbarButtons()
        {
            List<ButtonEvent> buttons = base.GetToolbarButtons();

            // The extra button inserts a line under the current group through BtnAddRow_Click.
            buttons.Add(ButtonEvent.WithClick("btnAddRow", "Thêm dòng", this.BtnAddRow_Click));

            return buttons;
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid();
            PosGiaCongs.FormatGroupLenh(g);
        }

        protected override bool PreEdit()
        {
            // A non-empty result is the number of the export document linked to this order;
            // editing goes on only when there is none or when the ChoSuaLGCKhiCoXGC setting is
            // true.
            string psx = PosGiaCongs.GetPNOfLenhGiaCong(strID1);
            if (!string.IsNullOrEmpty(psx) && PosThietLap.ChoSuaLGCKhiCoXGC != true)
            {
                Msg.Warning("Đã tạo phiếu xuất cho lệnh gia công này, không được phép sửa. Chứng từ: " + psx);
                return false;
            }

            return base.PreEdit();
        }

        protected override bool BeforeSave()
        {
            string err = CheckDataBeforeSave();
            // Every message gathered by CheckDataBeforeSave is shown at once, and any message
            // cancels the save.
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }
            return base.BeforeSave();
        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // This local shadows the field: the id to delete comes from the grid's ID1, while the
            // export check uses the form's this.strID1. An empty grid ID1 ends the click without a
            // message.
            string strID1 = g.ID1;
            string psx = PosGiaCongs.GetPNOfLenhGiaCong(this.strID1);

            if (string.IsNullOrEmpty(strID1))
                return;

            if (!string.IsNullOrEmpty(psx))
            {
                Msg.Warning("Đã tạo phiếu xuất cho lệnh gia công này, không được phép xóa. Chứng từ: " + psx);
                return;
            }

            // The callback closes the form once the deletion has run.
            PosGiaCongs.DeleteLenhGiaCong(strID1, txtID2.Text, () => { this.Close(); });
        }
        protected override void btnF9_Click(object sender, EventArgs e)
        {
            // FillRowInfo runs on the header row so the exported workbook gets the contract, site
            // and work-item text.
            PosExportLGC.DoExportLGC(this.Entity.dtInfo, g.Table, FillRowInfo, true, "S08F_LenhGiaCong.xlsx");
        }

        protected override void Setupform()
        {
            PosEditor.ComboMaster_DoiTuong(cboMaKH);
            PosEditor.ComboMaster_MaKho(cboMaKho);
            PosEditor.ComboMaster_MaNV(cboMaNV);
            PosEditor.ComboMaster_MaDA(this.cboMaDA);
            PosEditor.ComboMaster_MaHopDong(this.cboMaHopDong);
            dtpNgayLap.Value = DateTime.Now;
            dtpNgayHT.Value = DateTime.Now;

            // Choosing an item in the grid's item column calls sfBarcode_aaItemSelected, which
            // fills the rest of the line.
            PosEditor.ComboGrid_MaHangGiaMua(g, sfBarcode_aaItemSelected);
            PosEditor.ComboGrid_MaKho(g);
            PosEditor.ComboGrid_DVT(g, "TenDVT");
        }

        private void SetDataControl()
        {
		    this.atuAttachment.LoadChungTu(this.strID1);
        }

        protected override void SetEnableControl(bool IsEnable)
        {
            cboMaNV.Enabled = IsEnable;
            // The add-line button follows the entity's edit state, not IsEnable, and the lock
            // checkbox stays disabled in every mode.
            QuickButtonEnabled("btnAddRow", Entity.IsEditMode);
            chkKhoaSo.Enabled = false;
        }
        private string CheckDataBeforeSave()
        {
            string result = "";
            // e holds the first control to focus: 1 for the code box, 2 for the date. Example: an
            // editable empty code and an empty date yield both messages, and focus goes to txtID2
            // because e is already 1.
            int e = 0;

            if (txtID2.IsEmpty && txtID2.AllowEdit) // an auto-numbered (read-only) box gets its number at the save
            {
                result = "Chưa nhập mã phiếu.\r\n";
                e = 1;
            }

            string code = "";
            // IsValidNhapMa fills code with the text that is put into the message.
            if (!txtID2.IsValidNhapMa(ref code))
            {
                result += "Mã phiếu " + code + "\r\n";
                if (e == 0)
                    e = 1;
            }


            // An empty grid adds a message but moves focus nowhere.
            if (g.IsEmpty)
            {
                result += "Chưa nhập hàng hoá.\r\n";
            }

            if (dtpNgayHT.IsEmpty)
            {
                result += "Ngày HT không được để trống.";
                if (e == 0)
                    e = 2;
            }

            switch (e)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    dtpNgayHT.Focus();
                    break;
                case 3:
                    cboMaKho.Focus();
                    break;
            }

            return result;

        }

        void GetDataForSave()
        {
            // dtInfo must already hold its header row, since Rows[0] is read directly.
            var rowInfo = Entity.dtInfo.Rows[0];
            rowInfo["Huy"] = 0;
            rowInfo["MaKho"] = cboMaKho.SelectedValue;
            // The header carries its type and the line grid's totals, which the list and reports read.
            rowInfo["LoaiCT"] = VCTypes.LenhGiaCong;
            rowInfo["TongSL"] = g.GetSubTotal("SoLuong");
            rowInfo["TongTien"] = g.GetSubTotal("ThanhTien");

            var id1 = this.strID1;

            // Rows passing CanAccess get the order id and Huy 0, so the lines saved are tied to
            // the header; other rows keep their values.
            foreach (DataRow dr in g.Table.Rows)
            {
                if (dr.CanAccess())
                {
                    dr["ID1"] = id1;
                    dr["Huy"] = 0;
                }
            }
        }

        protected override void Save(DbExecutor db)
        {
            // This must run before the writes so the header totals and the line keys are set; the
            // header table is written before the items.
            GetDataForSave();

            db.UpdateTable("select * from dbo.S08T_LenhGiaCong_INFO", Entity.dtInfo);
            db.UpdateTable("select * from dbo.S08T_LenhGiaCong_ITEM", g.Table);
        }

        /// <summary>
        /// This order keeps no running totals on its form, so every TinhTongTien call does nothing; the
        /// save takes the header's totals from the line grid (GetDataForSave).
        /// </summary>
        protected override void TinhTongTien()
        {
        }

        #endregion

        #region override UI Mode

        protected override void NewMode()
        {
			// A new order starts with the current employee as creator; the attachment box loads
			// for strID1, which is empty on a fresh form and holds the source id on a copy.
			cboMaNVLap.SelectedValue = CurrentUser.EmpID;
            PrineVo.Core.DataFuncs.SysList.Populate(this);
			atuAttachment.LoadChungTu(strID1);
        }

        protected override void ReadOnlyMode()
        {
            SetDataControl();
            // An existing order's code cannot be changed, so the code box is locked here and in
            // EditMode.
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
			SetDataControl();
            txtID2.AllowEdit = false;
            cboMaKH.Focus();
        }
        #endregion

        // Xy ly grid
        void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            // New lines start with the order id and zero quantity, cost and amount, so later
            // products and subtotals read numbers.
            g[e.Row, "ID1"] = strID1;
            g[e.Row, "SoLuong"] = 0;
            g[e.Row, "GiaVon"] = 0;
            g[e.Row, "ThanhTien"] = 0;
        }

        void g_AfterEdit(object sender, RowColEventArgs e)
        {
            // Group (node) rows hold no line values and are skipped.
            if (g.Rows[e.Row].IsNode)
                return;

            try
            {
                var col = g.Cols[e.Col].Name;
                if (g.Rows[e.Row].IsNode) return;
                bool tinhLaiThanhTien = false;

                // An edit to SoLuong or DonGia marks ThanhTien for recomputing. An edit to
                // ThanhTien itself keeps the typed value, and TinhTongTien runs only when that
                // value equals SoLuong × DonGia.
                if (CoreCols.Is("SoLuong", col) || CoreCols.Is("DonGia", col))
                {
                    tinhLaiThanhTien = true;
                }
                else if (CoreCols.Is("ThanhTien", col)
                         && CoreCols.GetDouble(Cols.ThanhTien, g) == CoreCols.GetDouble(Cols.SoLuong, g) * CoreCols.GetDouble(Cols.DonGia, g))
                {
                    TinhTongTien();
                }

                // These helpers run for each edited column before the recompute, so a quantity
                // changed by UpdateSoLuongM2 is already in the product.
                PosUIHelper.CW_GridAfterEdit(g, col);
                LotDateHelper.AfterEditNhap(g, col);

                if (PosGiaCongs.UpdateSoLuongM2(g, col))
                {
                    tinhLaiThanhTien = true;
                }

                if (tinhLaiThanhTien)
                {
                    // Example: SoLuong 3 and DonGia 12,500 give ThanhTien 37,500.
                    g.SetValue("ThanhTien", CoreCols.GetDouble(Cols.SoLuong, g) * CoreCols.GetDouble(Cols.DonGia, g));
                    TinhTongTien();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and not thrown out of the grid event.
                Msg.CommonError(ex);
            }
        }

        void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
                return;

            // Enter in the description box starts editing the grid's first non-fixed cell.
            g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        void sfBarcode_aaItemSelected(DataRow dr)
        {
            if (dr == null)
                return;

            // The editor shows the chosen code, the line takes the item's name, MaHang and unit,
            // and editing then jumps to SoLuong.
            g.Editor.Text = Convert.ToString(CoreCols.GetString("Code", dr));
            g[g.Row, "TenHang2"] = CoreCols.GetString("Name", dr);
            g[g.Row, "MaHang"] = CoreCols.GetString("MaHang", dr);
            var dvt = CoreCols.GetString("DVT", dr);
            g[g.Row, "MaDVT"] = dvt;
            g[g.Row, "ID1"] = strID1;
            PosUIHelper.BindDVTCWBan(g, g.Row, dr);

            PosUIHelper.StartEditAfterItemSelected(g, "SoLuong");
        }

        protected override void btnF7_Click(object sender, EventArgs e)
        {
            // The import form writes into g, and the totals run when it closes.
            var fIp = new TalriRo.Forms.SydaraFormImport(g, entity.dtItem);
            fIp.OnReader += OnReadExcel;
            fIp.AfterClose += () => TinhTongTien();
            ShowImport(fIp);
        }

        private void OnReadExcel(XlsxReader reader)
        {
            // The UI is blocked while rows are read; ProcessReader marshals the work onto the UI
            // thread with Invoke.
            UIBlock.Block(this, () => ProcessReader(reader));
        }

        private void ProcessReader(XlsxReader reader)
        {
            this.Invoke((MethodInvoker)delegate
            {
                var header = new ColLenhGiaCong();
                g.Redraw = false;
                try
                {
                    // The grid is cleared first, so an import replaces all existing lines.
                    g.ClearRows();
                    var table = g.Table;
                    var rows = reader.GetRows();

                    // i counts sheet rows, so the first row read is 2. A header row replaces the
                    // column map, the stop rule ends the loop, and group and ignored rows are
                    // skipped; every other row becomes a line stamped with the order id.
                    int i = 1;
                    while (rows.Count > 0)
                    {
                        var excelRow = rows.Dequeue();
                        i++;

                        if (header.IsHeader(excelRow, i))
                        {
                            header = ColLenhGiaCong.Parse(reader, excelRow.Start.Row);
                            header.Prepare();
                            continue;
                        }

                        if (header.ShouldStop(excelRow, i))
                            break;

                        if (header.IsGroup(excelRow, i))
                            continue;

                        if (header.Ignore(excelRow, i))
                            continue;

                        var row = table.NewRow();
                        row["ID1"] = this.strID1;
                        header.UpdateRow(excelRow, i, row);
                        table.Rows.Add(row);
                    }
                }
                finally
                {
                    // FormatGrid runs even when reading throws, while EndImport runs only after a
                    // full pass.
                    FormatGrid();
                }
                header.EndImport();
            });
        }

        private void g_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            LotDateHelper.ValidateLotDateNhap(g, e);
        }

        void FillRowInfo(DataRow rowInfo)
        {
            // The three columns are added to the header table before being filled. The site is
            // written as "code - name", for example "CT01 - site name".
            var t = rowInfo.Table;
            DataUtil.AddColumn(t, "TenHopDong");
            DataUtil.AddColumn(t, "TenCongTrinh");
            DataUtil.AddColumn(t, "HangMuc");

            rowInfo["TenCongTrinh"] = this.cboMaDA.SelectedValue + " - " + this.cboMaDA.aaValueName;
            rowInfo["TenHopDong"] = cboMaHopDong.aaValueName;
            rowInfo["HangMuc"] = txtGhiChu.Text;

            // The customer name from the combo is used only when the header carries none.
            if (string.IsNullOrEmpty(CoreCols.GetString(Cols.TenKH, rowInfo)))
            {
                CoreCols.SetValue(Cols.TenKH, rowInfo, cboMaKH.aaValueName);
            }
        }

        private void cboMaHopDong_aaItemChanged(object sender, EventArgs e)
        {
            var row = cboMaHopDong.SelectedRow;
            if (row == null)
                return;

            var maDa = CoreCols.GetString(Cols.MaDA, row);
            // A chosen contract overwrites site and customer on a new form; on an existing order
            // it fills only the ones left empty.
            if (cboMaDA.IsEmpty || this.IsNewForm)
            {
                cboMaDA.SelectedValue = maDa;
            }

            var maKh = CoreCols.GetString(Cols.MaKH, row);
            if (cboMaKH.IsEmpty || this.IsNewForm)
            {
                cboMaKH.SelectedValue = maKh;
            }
        }

        private void cboMaDA_aaItemChanged(object sender, EventArgs e)
        {
            var row = cboMaDA.SelectedRow;
            if (row == null)
                return;

            var address = CoreCols.GetString("DiaChiCT", row);
            // The site address follows the same rule: it is overwritten on a new form and only
            // filled when empty otherwise.
            if (txtDiaChiCT.IsEmpty || this.IsNewForm)
            {
                txtDiaChiCT.Text = address;
            }
        }

        protected override void btnDeleteRow_Click(Object sender, EventArgs e)
        {
            // A current row with no MaBienThe is left in place and nothing is deleted.
            var maBienThe = CoreCols.GetString(Cols.MaBienThe, g);
            if (string.IsNullOrEmpty(maBienThe))
            {
                return;
            }

            g.CallDeleteRows(this.TinhTongTien);
        }

        private void BtnAddRow_Click(object sender, EventArgs e)
        {
            // The new line goes under the current group, and TinhTongTien is passed as the
            // callback.
            PosGiaCongs.AddNewRowUnderGroup(g, TinhTongTien);
        }
    }
}

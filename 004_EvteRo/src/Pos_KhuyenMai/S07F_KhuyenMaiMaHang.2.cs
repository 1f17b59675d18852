/*
 * Edits a promotion that applies to individual items: header fields (code, name, note, dates) plus
 * a grid bound to dtItem with one row per item and unit. The constructor chooses New or ReadOnly
 * mode from the ID it gets and names the stored procedures used to load the header and the items.
 * The quick-pick button fetches the items of the chosen group with the discount, price and segment
 * settings from the left panel and appends them to dtItem. Grid events fill in defaults for each
 * row and keep the STCK flag in step with whichever discount column was edited last. Saving is
 * blocked when CheckDataBeforeSave returns any text; Save first stamps keys through
 * GetDataForSave, then writes the header table and the item table.
 */
using TalriRo;
using PrineVo;
using PrineVo.Core.DataFuncs;
using PrineVo.Forms;
using static PrineVo.Views;
using WelteRex;
using EvteRo.Pos_Core;
using EvteRo.Pos_Ban;
using EvteRo.Lookup.Handlers;

using C1.Win.C1FlexGrid;
using MetroFramework;
using MetroFramework.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace EvteRo.Pos_KhuyenMai
{
    [MenuForm("lblS605_KMTheoHangHoa")]
    public partial class S07F_KhuyenMaiMaHang : SydaraFormChungTu
    {
        /// <summary>
        /// Chains with an empty ID, so the form always opens in New mode.
        /// </summary>
        public S07F_KhuyenMaiMaHang() : this("") { }

        public S07F_KhuyenMaiMaHang(string ID1)
        {
            InitializeComponent();
            strID1 = ID1;
            // A null or empty ID1 means a new promotion; any other value opens the existing record
            // read-only.
            Mode = String.IsNullOrEmpty(ID1) ? Status_Form.New : Status_Form.ReadOnly;
            this.Counter = ModCounter.KMMaHang;
            entity.HasLangParam = false;
            entity.SqlGetInfo = "S07S_GetDataInfo_KhuyenMai";
            entity.SqlGetItem = "S07S_GetDataItem_KhuyenMaiMaHang";
        }

        #region Default events
        protected override bool BeforeSave()
        {
            // All problems are gathered into one string, so a single warning lists every missing
            // field; returning false stops the save before the base check runs.
            string err = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(err))
            {
                Msg.Warning(err);
                return false;
            }

            return base.BeforeSave();

        }

        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Deletion must be confirmed against the visible promotion code. The rows are then
            // deleted from both the header and the item tables by the hidden ID1, and the form
            // closes.
            if (Msg.ConfirmDelete(txtID2.Text) == DialogResult.No) return;
            string ID1 = this.txtID1.Text;
            DataUtil.DeleteVoucher("S07T_KhuyenMai", "S07T_KhuyenMai_MaHang", ID1);
            Close();
        }

        #endregion Default events
        #region Events
        private void btnChonNhanh_Click(object sender, EventArgs e)
        {
            // An item group is required because the item list is fetched by group.
            if(cboNhomHang.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn nhóm hàng.");
                cboNhomHang.Focus();
                return;
            }

            DataTable dt = PosKhuyenMais.GetHangHoaByNhomHang(cboNhomHang.SelectedValue, chkUpdateGia.Checked, chkUpdateCK.Checked, chkApDungPhanDoan.Checked,
                txtGiaTriPhanDoan.NumValue, txtSoLanPhanDoan.Text.ToInt(0), cboColApDungGT.SelectedValue, txtCK.NumValue, txtTienCK.NumValue, cboMaBG.SelectedValue);
            string ID1 = this.txtID1.Text;
            string ID2 = this.txtID2.Text;
            string maHang, maDVT;
            maHang = maDVT = "";
            foreach (DataRow r in dt.Rows)
            {
                maHang = r.GetString(Cols.MaHang);
                maDVT = r.GetString(Cols.MaDVT);
                // Single quotes are doubled so that codes containing an apostrophe still form a
                // valid Select filter; for example A'B becomes A''B inside the quotes.
                DataRow[] rows = dtItem.Select("MaHang = '" + maHang.Replace("'", "''") + "' and MaDVT = '" + maDVT.Replace("'", "''") + "'");
                // A fetched item is added only if no row with the same MaHang and MaDVT exists
                // yet. When segmentation is checked, it is added even if a matching row exists, so
                // the same item and unit can appear several times.
                if (rows.Length < 1 || chkApDungPhanDoan.Checked)
                {
                    DataRow newDr = dtItem.NewRow();
                    newDr.SetValue(Cols.MaHang, maHang);
                    newDr.SetValue(Cols.TenHang, r.GetString(Cols.TenHang));
                    newDr.SetValue(Cols.DVT, r.GetString(Cols.DVT));
                    newDr.SetValue(Cols.MaDVT, r.GetString(Cols.MaDVT));
                    // Quantity always starts at 1; the discount, price, range and flag values are
                    // copied from the fetched row.
                    newDr.SetValue(Cols.SoLuong, 1);
                    newDr.SetValue(Cols.CK, r.GetString(Cols.CK));
                    newDr.SetValue(Cols.TienCK, r.GetString(Cols.TienCK));
                    newDr.SetValue(Cols.GiaBan, r.GetString(Cols.GiaBan));
                    newDr.SetValue(Cols.UpdateCK, r.GetString(Cols.UpdateCK));
                    newDr.SetValue(Cols.UpdateGia, r.GetString(Cols.UpdateGia));
                    newDr.SetValue(Cols.TuGiaTri, r.GetString(Cols.TuGiaTri));
                    newDr.SetValue(Cols.DenGiaTri, r.GetString(Cols.DenGiaTri));
                    newDr.SetValue(Cols.ColApDungGT, r.GetString(Cols.ColApDungGT));
                    newDr.SetValue(Cols.STCK, r.GetString(Cols.STCK));
                    // The current header keys are written into each new row, so the rows belong to
                    // this promotion when they are saved.
                    newDr.SetValue(Cols.ID1, ID1);
                    newDr.SetValue(Cols.ID2, ID2);
                    this.dtItem.Rows.Add(newDr);
                }
            }
        }

        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter moves editing to the first non-fixed cell of the grid.
            if (e.KeyCode == Keys.Return)
                g.StartEditing(g.Rows.Fixed, g.Cols.Fixed);
        }

        #endregion Events

        #region Private functions
        protected override void Setupform()
        {
            cboApDungKM.WithFetchTable(() => DataFuncs.SysList.GetList_ApDungKM());
            cboApDungKM.aaInsertRowNull = true;

            cboNhomHang.LookupKey = typeof(LookupNhomHang);

            // The MaHang cell gets a lookup filled from S00S_GetDataHangHoa with an empty
            // warehouse, Type 0, the user's language and an empty filter; choosing an item runs
            // sf_aaItemSelected.
            g.RegisterComboGrid("MaHang", cboGridMaBienThe =>
            {

                cboGridMaBienThe.WithComboKey("cboDataHangHoa");
                cboGridMaBienThe.AddStore("S00S_GetDataHangHoa");
                cboGridMaBienThe.AddParams("@KhoHang", SqlDbType.NVarChar, "")
                                .AddParams("@Type", SqlDbType.Int, 0)
                                .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language)
                                .AddParams("@strFilter", SqlDbType.NVarChar, "");

            }, aaItemSelected: sf_aaItemSelected);

            // The MaBienThe cell uses a separate lookup; a choice there goes through
            // sfBarcode_aaItemSelected.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan"
                  , aaItemSelected: sfBarcode_aaItemSelected);

            cboMaBG.LookupKey = typeof(LookupBangGiaSi);

            cboColApDungGT.WithFetchTable(() => PosKhuyenMais.GetColApDungGT());
            // The first column option is selected at setup, so the combo starts with a value.
            cboColApDungGT.SelectFirstItem();
            g.RegisterComboEditor("ColApDungGT", "LookupColApDungGiaTri");

            LookupDVTMaHang.ComboGrid_DVT(g, "DVT");
            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
        }

        public void sfBarcode_aaItemSelected(DataRow dr)
        {

            // The chosen Code goes into the cell editor, and the row is then passed to the shared
            // helper with GiaBan as the price column.
            string codeHangHoa = dr.GetString("Code");
            g.EditorText = codeHangHoa;

            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaBan");

        }

        string CheckDataBeforeSave()
        {
            // The variable focus records the first field that failed (1 for the code, 2 for the
            // name). The focus == 0 tests stop later checks from overwriting it. For example, if
            // both code and name are empty, both messages are added but focus stays on txtID2. An
            // empty grid adds a message but moves focus nowhere.
            int focus = 0;
            string err = "";

            if (txtID2.Text == "")
            {
                err = err + "Chưa nhập mã khuyến mãi.\r\n";
                if (focus == 0) focus = 1;
            }
            string msg = "";
            // An empty code also reaches this check, so it can add a second message about the
            // code.
            if (!txtID2.IsValidNhapMa(ref msg))
            {
                err = err + "Mã khuyến mãi " + msg + "\r\n";
                if (focus == 0) focus = 1;
            }
            if (txtTenKM_V.IsEmpty)
            {
                err = err + "Chưa nhập tên khuyến mãi.\r\n";
                if (focus == 0) focus = 2;
            }
            if (dtItem.Rows.Count == 0)
                err = err + "Lưới dữ liệu không có chi tiết.\r\n";

            switch (focus)
            {
                case 1: txtID2.Focus(); break;
                case 2: txtTenKM_V.Focus(); break;
            }
            return err;
        }

        void GetDataForSave()
        {
            // The header is always saved as not cancelled and with promotion type KMMaHang.
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["LoaiKMai"] = "KMMaHang";

            // Item keys are re-stamped only in New mode, when the code may have changed after rows
            // were added; rows that fail CanAccess are skipped.
            if (Entity.IsNewMode)
            {
                string ID1 = this.txtID1.Text;
                string ID2 = this.txtID2.Text;
                foreach (DataRow r in dtItem.Rows)
                {
                    if (!DataUtil.CanAccess(r)) continue;
                    // Every row gets the header keys and Huy. Only rows without a unit code get a
                    // MaDVT copied from DVT.
                    r["ID1"] = ID1;
                    r["ID2"] = ID2;
                    r["Huy"] = 0;
                    if (string.IsNullOrEmpty(r.GetString("MaDVT")))
                    {
                        r["MaDVT"] = r["DVT"];
                    }

                }
            }
            txtGhiChu.Focus();

            g.aaDeleteRowNull();
        }

        protected override void Save(DbExecutor db)
        {
            // Keys must be stamped before writing. The header table is written before the item
            // table.
            GetDataForSave();
            db.UpdateTable("select * from S07T_KhuyenMai", dtInfo);
            db.UpdateTable("Select * from S07T_KhuyenMai_MaHang", dtItem);
        }

        private void g_AfterAddRow(object sender, RowColEventArgs e)
        {
            // A new row gets quantity 1 and the header keys as they are at the moment the row is
            // added.
            g[g.Row, "SoLuong"] = 1;
            g[g.Row, "ID1"] = txtID1.Text;
            g[g.Row, "ID2"] = txtID2.Text;
        }

        private void g_AfterEdit(object sender, RowColEventArgs e)
        {
            string column = g.Cols[e.Col].Name;
            // STCK is set true when the edited cell is in the TienCK column and false when it is
            // in the CK column. Edits to other columns leave the flag as it is.
            if ("TienCK".Equals(column))
                g[g.Row, "STCK"] = true;
            else if ("CK".Equals(column))
                g[g.Row, "STCK"] = false;
        }

        private void sf_aaItemSelected(DataRow dr)
        {

            g.EditorText = dr.GetString(Cols.Code);
            g[g.Row, "MaBienThe"] = dr.GetString(Cols.Code);
            g[g.Row, "TenHang"] = dr.GetString(Cols.Name);
            g[g.Row, "DVT"] = dr.GetString(Cols.DVT);
            g[g.Row, "MaDVT"] = dr.GetString(Cols.MaDVT).IsNullOrEmpty() ? dr.GetString(Cols.DVT) : dr.GetString(Cols.MaDVT);
            g[g.Row, "CK"] = g.GetDouble(Cols.CK);
            // Quantity is set to 1 when the value read for CK is 0; otherwise it keeps the value
            // read for SoLuong.
            g[g.Row, "SoLuong"] = g.GetDouble(Cols.CK) == 0 ? 1 : g.GetDouble(Cols.SoLuong);
            g[g.Row, "TienCK"] = g.GetDouble(Cols.TienCK);
            g[g.Row, "STCK"] = g.GetBool(Cols.STCK);
            g[g.Row, "ID1"] = txtID1.Text;
            g[g.Row, "ID2"] = txtID2.Text;
            // The apply-to-discount and apply-to-price flags come from the header checkboxes as
            // they are when the item is picked.
            g[g.Row, "UpdateCK"] = chkUpdateCK.Checked;
            g[g.Row, "UpdateGia"] = chkUpdateGia.Checked;

            // Editing moves to the DVT cell, so the unit can be chosen right after the item.
            g.StartEditing(g.Row, g.Cols["DVT"].Index);
        }

        protected override void NewMode()
        {
            txtTenKM_V.Focus();
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
        }

        protected override void ReadOnlyMode()
        {
            txtID2.AllowEdit = false;
        }

        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            txtTenKM_V.Focus();
        }

        protected override void FormatGrid()
        {
            this.g.SetFormatGrid("S07F_KhuyenMaiMaHang.g", 0);
        }

        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            List<string> lstMaHang = g.colList("MaHang", ";").Split(';').ToList();
            if (lstMaHang.Count == 0) return;
            g.CallDeleteRows();
        }



        private void chkUpdateGia_CheckedChanged(object sender, EventArgs e)
        {
            changeDetail("UpdateGia", chkUpdateGia.Checked);
        }

        /// <summary>
        /// Writes one value into the named column of every accessible grid row. In view mode
        /// nothing changes. On a new form the value is applied without asking. On an existing
        /// record the user is asked only when that column is visible; a hidden column is updated
        /// silently.
        /// </summary>
        private void changeDetail(string colChange, bool gtChange)
        {
            if (Entity.IsViewMode) return;
            bool result = false;

            if (IsNewForm)
            {
                result = true;
            }
            else
            {
                if (g.Column(colChange).IsVisible)
                {
                    string mess = "Bạn có muốn thay đổi update " + colChange + " cho các mã hàng ?";
                    result = Msg.Question(mess) == DialogResult.Yes;
                }
                else
                {
                    result = true;
                }
            }

            if (result)
            {
                // Redrawing is turned off during the loop, and the finally block turns it back on
                // even if SetValue throws.
                g.Redraw = false;
                try
                {
                    foreach (DataRow r in g.Table.Rows)
                    {
                        if (!DataUtil.CanAccess(r)) continue;
                        r.SetValue(colChange, gtChange);
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }

        }
        private void chkUpdateCK_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void chkApDungPhanDoan_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void cboColApDungGT_aaItemChanged(object sender, EventArgs e)
        {
            // Uses the same pattern as changeDetail, but it is skipped only in ReadOnly mode. It
            // writes the selected value as text, and the question names the option by its display
            // text.
            if (Mode == Status_Form.ReadOnly) return;
            string colApDungGT = cboColApDungGT.SelectedValue.ToText();
            string valueName = cboColApDungGT.aaValueName;
            bool result = false;

            if (IsNewForm)
            {
                result = true;
            }
            else
            {
                if (g.Column("ColApDungGT").IsVisible)
                {
                    string mess = "Bạn có muốn thay đổi ColApDungGT giá trị " + valueName + " cho các mã hàng ?";
                    result = Msg.Question(mess) == DialogResult.Yes;
                }
                else
                {
                    result = true;
                }
            }

            if (result)
            {
                g.Redraw = false;
                try
                {
                    foreach (DataRow r in g.Table.Rows)
                    {
                        if (!DataUtil.CanAccess(r)) continue;
                        r.SetValue("ColApDungGT", colApDungGT);
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }

        }

        #endregion Private functions
    }
}

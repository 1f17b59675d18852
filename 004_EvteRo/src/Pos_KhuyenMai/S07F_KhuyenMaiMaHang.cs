/*
 * Edits a promotion that sets discounts or prices per item, kept as one header row in dtInfo and
 * item lines in dtItem, which grid g displays. The constructor names the stored procedures that
 * load the header and the lines, and Setupform wires up the lookups and the grid's combo editors.
 * Lines are added one at a time through the MaHang grid combo (sf_aaItemSelected), or in bulk by
 * btnChonNhanh, which fetches the chosen group's items using the form's discount, price and
 * segment settings. BeforeSave blocks saving when validation returns a message, PrepareSaveData
 * stamps header IDs onto the lines, and Save writes both tables. The header checkbox and column
 * combo push their value into every accessible grid row.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using PrineVo;
using PrineVo.Forms;
using PrineVo.Core.DataFuncs;
using static PrineVo.Views;
using WelteRex;
using TalriRo;
using EvteRo.Lookup.Handlers;

namespace EvteRo.Pos_KhuyenMai
{
    [MenuForm("lblS605_KMTheoHangHoa")]
    public partial class S07F_KhuyenMaiMaHang : SydaraChungTu
    {
        public S07F_KhuyenMaiMaHang() : this("") { }
        /// <summary>
        /// An empty ID1 opens a blank voucher in New mode; any other value opens that voucher in
        /// View mode. The grid handlers are attached after InitializeComponent, because g only
        /// exists once that has run.
        /// </summary>
        public S07F_KhuyenMaiMaHang(string ID1)
        {
            InitializeComponent();
            g.AfterEdit += g_AfterEdit;
            g.AfterAddRow += g_AfterAddRow;

            strID1 = ID1;
            Mode = string.IsNullOrEmpty(ID1) ? Status_Form.New : Status_Form.View;
            Counter = ModCounter.KMMaHang;
            entity.HasLangParam = false;
            entity.SqlGetInfo = "S07S_GetDataInfo_KhuyenMai";
            entity.SqlGetItem = "S07S_GetDataItem_KhuyenMaiMaHang";
        }

        protected override bool BeforeSave()
        {
            // Any non-empty message is shown and returns false, so the base check never runs on
            // invalid input.
            var msg = CheckDataBeforeSave();
            if (!string.IsNullOrEmpty(msg))
            {
                Msg.Warning(msg);
                return false;
            }
            return base.BeforeSave();
        }
        protected override void btnF5_Click(object sender, EventArgs e)
        {
            // Confirmation shows the visible code (ID2), but the delete itself uses the hidden key
            // ID1 and removes the header and its lines before the form closes.
            if (Msg.ConfirmDelete(txtID2.Text) == DialogResult.No)
                return;

            var ID1 = txtID1.Text;
            DataUtil.DeleteVoucher("S07T_KhuyenMai", "S07T_KhuyenMai_MaHang", ID1);
            Close();
        }

        private void btnChonNhanh_Click(object sender, EventArgs e)
        {
            // An empty group would leave nothing to fetch, so the user is sent back to the group
            // combo.
            if (cboNhomHang.IsEmpty)
            {
                Msg.Warning("Bạn chưa chọn nhóm hàng.");
                cboNhomHang.Focus();
                return;
            }
            DataTable dtData;
            // Every header setting is passed through, so the returned rows already carry the
            // computed CK, TienCK, GiaBan, update flags and segment bounds that are copied below.
            dtData = PosKhuyenMais.GetHangHoaByNhomHang(cboNhomHang.SelectedValue
                , chkUpdateGia.Checked
                , chkUpdateCK.Checked
                , chkApDungPhanDoan.Checked
                , txtGiaTriPhanDoan.NumValue
                , Fields.ToInt(txtSoLanPhanDoan.Text)
                , cboColApDungGT.SelectedValue
                , txtCK.NumValue
                , txtTienCK.NumValue
                , cboMaBG.SelectedValue
                );


            var ID1 = txtID1.Text;
            var ID2 = txtID2.Text;
            var MaHang = "";
            var MaDVT = "";
            foreach (DataRow drTmp in dtData.Rows)
            {
                MaHang = CoreCols.GetString(Cols.MaHang, drTmp);
                MaDVT = CoreCols.GetString(Cols.MaDVT, drTmp);
                // Looks up existing lines with the same item and unit. The filter is built as
                // text, so values are embedded as they come.
                var dr = dtItem.Select("MaHang = '" + MaHang + "' and MaDVT = '" + MaDVT + "'");
                // Without segments an item/unit pair appears once: for example, if A/box is
                // already in the grid, a returned A/box row is skipped. A second A/box row in
                // dtData is also skipped, because the first one was just added. With segments on,
                // every returned row is appended, one per range.
                if (dr.Length >= 1 && !chkApDungPhanDoan.Checked)//Cho phép nhiều lần - Khi áp dụng phân đoạn
                    continue;
                else
                {
                    var drInsert = dtItem.NewRow();
                    CoreCols.SetValue(Cols.MaHang, drInsert, MaHang);
                    CoreCols.SetValue(Cols.TenHang, drInsert, CoreCols.GetString(Cols.TenHang, drTmp));
                    CoreCols.SetValue(Cols.DVT, drInsert, CoreCols.GetString(Cols.DVT, drTmp));
                    CoreCols.SetValue(Cols.MaDVT, drInsert, CoreCols.GetString(Cols.MaDVT, drTmp));
                    // Bulk-added lines always start with quantity 1. Other values are copied as
                    // strings for CoreCols.SetValue to store.
                    CoreCols.SetValue(Cols.SoLuong, drInsert, 1);
                    CoreCols.SetValue(Cols.CK, drInsert, CoreCols.GetString(Cols.CK, drTmp));
                    CoreCols.SetValue(Cols.TienCK, drInsert, CoreCols.GetString(Cols.TienCK, drTmp));
                    CoreCols.SetValue(Cols.GiaBan, drInsert, CoreCols.GetString(Cols.GiaBan, drTmp));
                    CoreCols.SetValue(Cols.UpdateCK, drInsert, CoreCols.GetString(Cols.UpdateCK, drTmp));
                    CoreCols.SetValue(Cols.UpdateGia, drInsert, CoreCols.GetString(Cols.UpdateGia, drTmp));
                    CoreCols.SetValue(Cols.TuGiaTri, drInsert, CoreCols.GetString(Cols.TuGiaTri, drTmp));
                    CoreCols.SetValue(Cols.DenGiaTri, drInsert, CoreCols.GetString(Cols.DenGiaTri, drTmp));
                    CoreCols.SetValue(Cols.ColApDungGT, drInsert, CoreCols.GetString(Cols.ColApDungGT, drTmp));
                    CoreCols.SetValue(Cols.STCK, drInsert, CoreCols.GetString(Cols.STCK, drTmp));
                    // The header IDs are written now as well, so the lines are linked even before
                    // GetDataForSave runs.
                    CoreCols.SetValue(Cols.ID1, drInsert, ID1);
                    CoreCols.SetValue(Cols.ID2, drInsert, ID2);
                    dtItem.Rows.Add(drInsert);
                }
            }
        }
        private void txtGhiChu_aaKeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter moves editing into the grid's first cell; other keys are ignored.
            if (e.KeyCode != Keys.Return)
                return;
            g.StartEditFirstCell();
        }

        protected override void Setupform()
        {
            cboApDungKM.WithFetchTable(() => SysList.GetList_ApDungKM());
            cboApDungKM.aaInsertRowNull = true;

            cboNhomHang.LookupKey = typeof(LookupNhomHang);

            // The item combo queries S00S_GetDataHangHoa with an empty warehouse and filter, type
            // 0 and the user's language. A selection fills the row through sf_aaItemSelected.
            g.RegisterComboGrid("MaHang"
                , cboGridMaBienThe =>
                {
                    cboGridMaBienThe.WithComboKey("cboDataHangHoa");
                    cboGridMaBienThe.AddStore("S00S_GetDataHangHoa");
                    cboGridMaBienThe.AddParams("@KhoHang", SqlDbType.NVarChar, "")
                                    .AddParams("@Type", SqlDbType.Int, 0)
                                    .AddParams("@lang", SqlDbType.NVarChar, CurrentUser.Language)
                                    .AddParams("@strFilter", SqlDbType.NVarChar, "");
                }
                , null
                , sf_aaItemSelected);

            // The variant column uses the sale-barcode lookup, and its selection is handled by
            // sfBarcode_aaItemSelected.
            g.RegisterComboEditor(Cols.MaBienThe, "LookupGridHangHoaBan", null, sfBarcode_aaItemSelected);


            cboMaBG.LookupKey = typeof(LookupBangGiaSi);
            cboColApDungGT.WithFetchTable(() => PosKhuyenMais.GetColApDungGT());
            cboColApDungGT.SelectFirstItem();

            g.RegisterComboEditor("ColApDungGT", "LookupColApDungGiaTri");

            LookupDVTMaHang.ComboGrid_DVT(g, "DVT");

            LoaiGiaCongLookup.ComboGrid_LoaiGiaCong(g);
        }
        public void sfBarcode_aaItemSelected(DataRow dr)
        {
            var strBarcode = CoreCols.GetString("Code", dr);
            g.EditorText = strBarcode;
            // The helper fills the rest of the row from the barcode row, with GiaBan as the price
            // column.
            PosUIHelper.Binding_AfterSfBarCodeBan(g, dr, "GiaBan");
        }
        #region Save
        string CheckDataBeforeSave()
        {
            string msg = "";
            int eType = 0; //[1] is txtID2, [2] is txtTen
            // Each check appends its own line, so the user sees every problem at once.
            if (txtID2.IsMissingID2)
            {
                msg += "Chưa nhập mã khuyến mãi.\r\n";
                // eType keeps only the first failing field. For example, with no code and no name
                // both messages appear, but focus goes to txtID2.
                if (eType == 0)
                    eType = 1;
            }

            string msgTmp = "";
            if (!txtID2.IsValidNhapMa(ref msgTmp))
            {
                msg += "Mã khuyến mãi " + msgTmp + "\r\n";
                if (eType == 0)
                    eType = 1;
            }

            if (txtTenKM_V.IsEmpty)
            {
                msg += "Chưa nhập tên khuyến mãi.\r\n";
                if (eType == 0)
                    eType = 2;
            }

            // An empty grid adds a message but moves no focus.
            if (dtItem.Rows.Count == 0)
                msg += "Lưới dữ liệu không có chi tiết.\r\n";

            switch (eType)
            {
                case 1:
                    txtID2.Focus();
                    break;
                case 2:
                    txtTenKM_V.Focus();
                    break;
                default: break;
            }
            return msg;
        }

        private void GetDataForSave()
        {
            // The header is always saved as not cancelled and with the fixed type KMMaHang,
            // whatever its mode.
            dtInfo.Rows[0]["Huy"] = 0;
            dtInfo.Rows[0]["LoaiKMai"] = "KMMaHang";
            if (Entity.IsNewMode)
            {
                var strID1 = txtID1.Text;
                var strID2 = txtID2.Text;
                foreach (DataRow dr in dtItem.Rows)
                {
                    // Only rows that DataUtil.CanAccess accepts are stamped with IDs; any other
                    // row keeps its current values.
                    if (DataUtil.CanAccess(dr))
                    {
                        // Every row gets the header IDs and Huy = 0. Only rows with no unit code
                        // get MaDVT copied from DVT, and none of this runs outside new mode.
                        dr["ID1"] = strID1;
                        dr["ID2"] = strID2;
                        dr["Huy"] = 0;
                        if (string.IsNullOrEmpty(CoreCols.GetString("MaDVT", dr)))
                        {
                            // Lines without a unit code take the unit text instead, the same
                            // fallback sf_aaItemSelected uses.
                            dr["MaDVT"] = dr["DVT"];
                        }
                    }
                }
            }
            txtGhiChu.Focus();
            g.aaDeleteRowNull();
        }

        protected override void PrepareSaveData()
        {
            GetDataForSave();
        }

        protected override void Save(DbExecutor db)
        {
            // The header is written before the lines, each through a select-all command on its own
            // table.
            db.UpdateTable($"select * from S07T_KhuyenMai", dtInfo);
            db.UpdateTable($"Select * from S07T_KhuyenMai_MaHang", dtItem);
        }
        #endregion

        #region Form Event
        void g_AfterAddRow(object sender, FlatEditEventArgs e)
        {
            // New rows default to quantity 1 and carry the header IDs, so manually added lines are
            // linked like bulk ones.
            g[g.Row, "SoLuong"] = 1;
            g[g.Row, "ID1"] = txtID1.Text;
            g[g.Row, "ID2"] = txtID2.Text;
        }

        void g_AfterEdit(object sender, FlatEditEventArgs e)
        {
            var colChange = g.Cols[e.Col].Name;
            // STCK is set true when the column just edited is TienCK and false when it is CK.
            // Editing any other column leaves it as it is.
            if ("TienCK".Equals(colChange))
                g[g.Row, "STCK"] = true;
            else if ("CK".Equals(colChange))
                g[g.Row, "STCK"] = false;
        }

        private void sf_aaItemSelected(DataRow dr)
        {
            g.EditorText = Cols.Code.GetString(dr);
            g[g.Row, "MaBienThe"] = Cols.Code.GetString(dr);
            g[g.Row, "TenHang"] = Cols.Name.GetString(dr);
            g[g.Row, "DVT"] = Cols.DVT.GetString(dr);
            // MaDVT falls back to DVT when the item row has no unit code.
            g[g.Row, "MaDVT"] = Cols.MaDVT.GetString(dr).IsNullOrEmpty() ? Cols.DVT.GetString(dr) : Cols.MaDVT.GetString(dr);
            g[g.Row, "CK"] = Cols.CK.GetDouble(g);
            // Quantity resets to 1 when the row's current CK is 0 and is otherwise kept: with CK 0
            // it becomes 1, and with CK 5 and quantity 3 it stays 3.
            g[g.Row, "SoLuong"] = (Cols.CK.GetDouble(g) == 0) ? 1d : Cols.SoLuong.GetDouble(g);
            g[g.Row, "TienCK"] = Cols.TienCK.GetDouble(g);
            g[g.Row, "STCK"] = Cols.STCK.GetBool(g);
            g[g.Row, "ID1"] = txtID1.Text;
            g[g.Row, "ID2"] = txtID2.Text;
            // The line's update flags follow the header checkboxes at the moment the item is
            // picked.
            g[g.Row, "UpdateCK"] = chkUpdateCK.Checked;
            g[g.Row, "UpdateGia"] = chkUpdateGia.Checked;
            // Editing jumps to the DVT cell so the unit can be confirmed right away.
            g.StartEditing(g.Row, g.Cols["DVT"].Index);
        }

        protected override void NewMode()
        {
            txtTenKM_V.Focus();
            // New vouchers record the current user as their creator.
            cboMaNVLap.SelectedValue = CurrentUser.EmpID;
        }
        protected override void ReadOnlyMode()
        {
            // The promotion code becomes read-only once the voucher exists.
            txtID2.AllowEdit = false;
            
        }
        protected override void EditMode()
        {
            txtID2.AllowEdit = false;
            txtTenKM_V.Focus();
        }

        protected override void FormatGrid()
        {
            g.SetFormatGrid("S07F_KhuyenMaiMaHang.g");
        }

        protected override void btnDeleteRow_Click(object sender, EventArgs e)
        {
            var lstMaHang = g.colList("MaHang").Split(';').ToList();
            if (lstMaHang.Count == 0)
                return;
            g.CallDeleteRows();
        }
        
        private void chkUpdateGia_CheckedChanged(object sender, EventArgs e)
        {
            //Cùng cột - Thay đổi giá trị
            changeDetail("UpdateGia", chkUpdateGia.Checked);          
        }

        /// <summary>
        /// Copies gtChange into column colChange on every accessible row. Nothing happens in view
        /// mode. New forms apply it silently; on saved vouchers the user is asked only when the
        /// column is visible, and hidden columns are overwritten without a prompt.
        /// </summary>
        void changeDetail(string colChange, bool gtChange)
        {
            if (Entity.IsViewMode)
                return;

            bool isChange = false;
            if (IsNewForm)
                isChange = true;
            else
            {
                if (g.Column(colChange).IsVisible)
                {
                    string msg = "Bạn có muốn thay đổi update " + colChange + " cho các mã hàng ?";
                    isChange = (Msg.Question(msg) == DialogResult.Yes);                
                }
                else
                {
                    isChange = true;
                }
            }

            if (isChange)
            {
                // Redraw is off during the loop and restored in finally, even if setting a value
                // throws.
                g.Redraw = false;
                try
                {
                    foreach (DataRow dr in g.Table.Rows)
                    {
                        if (DataUtil.CanAccess(dr))
                        {
                            CoreCols.SetValue(colChange, dr, gtChange);
                        }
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
            // Setupform picks the first value before the lines are loaded: no rows to set yet.
            if (Mode == Status_Form.View || g.Table == null)
                return;
            // The code is stored as text, while the display name aaValueName appears only in the
            // prompt.
            var ColApDungGT = Fields.ToText(cboColApDungGT.SelectedValue);
            var strDescription = cboColApDungGT.aaValueName;

            bool isChange = false;

            if (IsNewForm)
                isChange = true;
            else
            {
                // The same confirm rule as changeDetail: ask only for a saved voucher with
                // ColApDungGT visible.
                if (g.Column("ColApDungGT").IsVisible)
                {
                    string msg = "Bạn có muốn thay đổi ColApDungGT giá trị " + strDescription + " cho các mã hàng ?";
                    isChange = (Msg.Question(msg) == DialogResult.Yes);
                }
                else
                {
                    isChange = true;
                }
            }

            if (isChange)
            {
                g.Redraw = false;
                try
                {
                    foreach (DataRow dr in g.Table.Rows)
                    {
                        if (DataUtil.CanAccess(dr))
                        {
                            CoreCols.SetValue("ColApDungGT", dr, ColApDungGT);
                        }
                    }
                }
                finally
                {
                    g.Redraw = true;
                }
            }
        }
        #endregion

    }
}

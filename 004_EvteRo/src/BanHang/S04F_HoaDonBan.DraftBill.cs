/*
 * Loads, edits, prices and saves a draft sales bill, held in four DataTables: the bill header
 * (dtInfo), its items (dtItem), and a customer-return header and items (dtReturnInfo,
 * dtReturnItem). Either GetData overload fills all four tables, by bill ID1 or by area and table
 * code. SetDataControl then pushes the header row into the form's controls, and GetDataControl
 * pulls edited values back just before saving. TinhTien recomputes the money fields from the item
 * rows. LuuHoaDon_Tmp writes the four tables to the *_tmp tables inside transactions that it opens
 * on one executor, and LuuHoaDon_Tmp_AfterSave reloads the saved bill in edit mode. A second grid,
 * gTable, lays out areas and tables; SetColorTable colors its cells, driven by ToMauBanTrenLuoi
 * for every booked table or by ToMau01BanTrenLuoi for one table.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Drawing.Printing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        /// <summary>
        /// Replaces all four table fields with fresh DataTables for bill ID1, so any grid still
        /// bound to the old dtItem must be rebound, as LuuHoaDon_Tmp_AfterSave does. GomNhom only
        /// switches the item query to its grouped stored procedure; the header and return queries
        /// are the same either way.
        /// </summary>
        private void GetData(string ID1, bool GomNhom)
        {
            dtInfo = PrineVo.Db.FetchTable(
                                                "S04S_GetData_HoaDonBan_Info_Tmp",
                                                "@ID1", SqlDbType.NVarChar, ID1,
                                                "@lang", SqlDbType.NVarChar, Lang);
            if (GomNhom == false)
                dtItem = PrineVo.Db.FetchTable(
                                                "S04S_GetData_HoaDonBan_Item_Tmp",
                                                "@ID1", SqlDbType.NVarChar, ID1,
                                                "@lang", SqlDbType.NVarChar, Lang);
            else
                dtItem = PrineVo.Db.FetchTable(
                                                "S04S_GetData_HoaDonBan_Item_Tmp_GomNhom",
                                                "@ID1", SqlDbType.NVarChar, ID1,
                                                "@lang", SqlDbType.NVarChar, Lang);
            dtReturnInfo = PrineVo.Db.FetchTable(
                                                 "S04S_GetData_KHTraHang_Info_Tmp",
                                                 "@ID1", SqlDbType.NVarChar, ID1,
                                                 "@lang", SqlDbType.NVarChar, Lang);
            dtReturnItem = PrineVo.Db.FetchTable(
                                                "S04S_GetData_KHTraHang_Item_Tmp",
                                                "@ID1", SqlDbType.NVarChar, ID1,
                                                "@lang", SqlDbType.NVarChar, Lang);
        }

        private void GetData(string MaKV, string MaBan)
        {
            dtInfo = PrineVo.Db.FetchTable(
                                                "S00S_GetData_HoaDonBan_Info_Temp",
                                                "@TableID", SqlDbType.NVarChar, MaBan,
                                                "@AreaID", SqlDbType.NVarChar, MaKV);
            dtItem = PrineVo.Db.FetchTable(
                                                "CF01S_GetData_HoaDonBan_Item_Temp",
                                                "@TableID", SqlDbType.NVarChar, MaBan,
                                                "@AreaID", SqlDbType.NVarChar, MaKV,
                                                 "@lang", SqlDbType.NVarChar, Lang);
            dtReturnItem = PrineVo.Db.FetchTable(
                                                 "CF01S_GetData_KHTraHang_Item_Temp",
                                                 "@TableID", SqlDbType.NVarChar, MaBan,
                                                "@AreaID", SqlDbType.NVarChar, MaKV,
                                                 "@lang", SqlDbType.NVarChar, Lang);
            dtReturnInfo = PrineVo.Db.FetchTable(
                                                 "S00S_GetData_KHTraHang_Info_Temp",
                                                 "@TableID", SqlDbType.NVarChar, MaBan,
                                                "@AreaID", SqlDbType.NVarChar, MaKV);
        }

        private void GetDataControl()
        {
            // With no header row, this returns before drInfo is assigned, so drInfo keeps whatever
            // row it pointed to before.
            if (dtInfo.Rows.Count <= 0) return;
            drInfo = dtInfo.Rows[0];
            // LuuHoaDon_Tmp calls this just before it writes dtInfo, so the values edited in the
            // controls reach the header row before the database update.
            UIForms.GetDataFromControl(this, dtInfo.Rows[0]);
        }

        private void SetDataControl()
        {
            if (dtInfo.Rows.Count <= 0) return;
            drInfo = dtInfo.Rows[0];

            UIForms.SetRowToControl(this, drInfo);
            // After the row has filled the controls, the table and area codes shown in txtMaBan
            // and txtMaKV are written back into the row. This way the header always carries the
            // table that is currently open.
            drInfo["MaBan"] = this.txtMaBan.Text;
            drInfo["MaKV"] = this.txtMaKV.Text;
        }

        /// <summary>
        /// Resets the controls to the defaults for a new bill: both dates set to now, customer key
        /// "KhachLe", the current user as creator, payment type key "TM", and a count of 1 for the
        /// two count boxes.
        /// </summary>
        private void RefreshDataControl()
        {
            UIForms.RefreshDataOnControl(this);
            dtpNgayLap.Value = System.DateTime.Now;
            dtpNgayHT.Value = System.DateTime.Now;
            cboMaKH.SelectedValue = "KhachLe";
            txtSoLanInCheBien.Text = "1";
            cboMaNVLap.SelectedValue = CurrentUser.User;
            cboLoaiThanhToan.SelectedValue = "TM";
            txtSoKhachHang.Text = "1";
        }

        /// <summary>
        /// Walks the control tree recursively and recurses into every child even when the parent is
        /// locked. A Tag containing "N" locks an editor, which keeps its current AllowEdit or
        /// Enabled state.
        /// </summary>
        private void SetEnableControl(bool IsEnable, Control ctrl)
        {
            var isLock = (ctrl.Tag?.ToString() ?? "").Contains("N");
            if (ctrl is ITextEditor && !isLock)
            {
                if (ctrl is SydaraNumber txtBox)
                {
                    // The excluded boxes hold amounts that TinhTien computes, plus the txtDishID
                    // and txtQty entry boxes, so IsEnable never changes them. txtTienHang,
                    // txtTienThue, txtTongTien, txtDishID and txtQty are matched case-sensitively;
                    // the others are compared after lowercasing.
                    if (Operators.CompareString(txtBox.Name, "txtTienHang", false) != 0 &&
                        Operators.CompareString(txtBox.Name.ToLower(), "txtField4".ToLower(), false) != 0 &&
                        Operators.CompareString(txtBox.Name.ToLower(), "txtCK".ToLower(), false) != 0 &&
                        Operators.CompareString(txtBox.Name.ToLower(), "txtTienCK".ToLower(), false) != 0 &&
                        Operators.CompareString(txtBox.Name, "txtTienThue", false) != 0 &&
                        Operators.CompareString(txtBox.Name, "txtTongTien", false) != 0 &&
                        Operators.CompareString(txtBox.Name, "txtDishID", false) != 0 &&
                        Operators.CompareString(txtBox.Name, "txtQty", false) != 0)
                    {
                        txtBox.AllowEdit = IsEnable;
                    }
                }

                else if (ctrl is SydaraComboBox cboBox)
                {
                    if (Operators.CompareString(cboBox.Name.ToLower(), "cboThueSuat".ToLower(), false) != 0)
                    {
                        cboBox.AllowEdit = IsEnable;
                    }
                }

                else if (ctrl is AdaCheckBox)
                {
                    ctrl.Enabled = IsEnable;
                }

                else if (ctrl is DateEditor dtTime)
                {
                    // The two date pickers keep their edit state, so the dates set in
                    // RefreshDataControl cannot be unlocked or locked here.
                    if (Operators.CompareString(dtTime.Name.ToLower(), "dtpNgayLap".ToLower(), false) != 0 &&
                        Operators.CompareString(dtTime.Name.ToLower(), "dtpNgayHT".ToLower(), false) != 0)
                    {
                        dtTime.AllowEdit = IsEnable;
                    }
                }
            }

            // This test compares the whole Tag with "N", unlike the Contains test above. A
            // CheckBox tagged, for example, "NX" skips the first block but is still toggled here.
            if (Convert.ToBoolean(Operators.AndObject(ctrl is CheckBox, Operators.CompareObjectNotEqual(ctrl.Tag, "N", false))))
            {
                ctrl.Enabled = IsEnable;
            }

            foreach (Control ctlChild in ctrl.Controls)
            {
                SetEnableControl(IsEnable, ctlChild);
            }
        }

        /// <summary>
        /// Redraw is turned off while columns are reconfigured so the grid repaints once at the
        /// end.
        /// </summary>
        private void FormatGrid_Item()
        {
            try
            {
                this.gItem.Cols["MaHang"].AllowEditing = false;
                this.gItem.Redraw = false;
                this.gItem.SetFormatGrid("", 0);
                this.gItem.Column("Del").Display(true).Width(10);
                int lastCol = this.gItem.Cols.Count - 1;
                // The loop starts at column 1, which leaves column 0 untouched. Only CK, TienCK,
                // GhiChu, GiaBan and SoLuong stay editable; every other column, MaHang included,
                // ends read-only.
                for (int i = 1; i <= lastCol; i = checked(i + 1))
                {
                    if (!TalriRo.CoreCols.Is("CK", this.gItem.Cols[i].Name) && !TalriRo.CoreCols.Is("TienCK", this.gItem.Cols[i].Name) && !TalriRo.CoreCols.Is("GhiChu", this.gItem.Cols[i].Name) && !TalriRo.CoreCols.Is("GiaBan", this.gItem.Cols[i].Name) && !TalriRo.CoreCols.Is("SoLuong", this.gItem.Cols[i].Name))
                    {
                        this.gItem.Cols[i].AllowEditing = false;
                    }
                    else
                    {
                        this.gItem.Cols[i].AllowEditing = true;
                    }
                }

                // Row colors are applied after SetFormatGrid, so they are set on the formatted
                // grid.
                this.FillColorGridItem();
                this.gItem.Redraw = true;
            }
            catch (Exception exception)
            {
                this.LogError(exception);
            }
        }

        /// <summary>
        /// IsDiscAmount and isCostAmount keep a discount or service amount typed by the user; when
        /// a flag is false, that amount is recomputed from its percentage. Example: items 200000,
        /// CK 10, service 5 and tax 8 give discount 20000, service 10000, tax
        /// (200000-20000+10000)*0.08 = 15200 and total 205200.
        /// </summary>
        private void TinhTien(bool IsDiscAmount, bool isCostAmount)
        {
            try
            {
                var TamUngSua = Operators.CompareString(this.txtTamUng.Text, this.txtTongTien.Text, false) != 0;

                var Lamtron_banhang = 1;
                var autoSelectAmoutTPT = 1;
                var FIELD2 = 0;
                if (this.cboThueSuat.IsEmpty)
                {
                    this.cboThueSuat.SelectFirstItem();
                }
                // Lamtron_banhang is 1, so the sum of ThanhTien over dtItem is rounded to 3
                // decimals.
                this.txtTienHang.Text = Lamtron_banhang != 1 ? Convert.ToString(PrineVo.DataUtil.LamTronSo(PrineVo.DataUtil.Sum_Col(dtItem, "ThanhTien", ""), 2)) : Convert.ToString(PrineVo.DataUtil.LamTronSo(PrineVo.DataUtil.Sum_Col(dtItem, "ThanhTien", ""), 3));

                if (!IsDiscAmount)
                    txtTienCK.Text = Convert.ToString((Fields.ToDouble(txtTienHang.Text) * Fields.ToDouble(txtCK.Text)) / 100.0);
                if (!isCostAmount)
                    txtTienPhiPhucVu.Text = Convert.ToString((Fields.ToDouble(txtPhiPhucVu.Text) * Fields.ToDouble(txtTienHang.Text)) / 100.0);

                // The box is checked when the stored discount amount differs from TienHang*CK/100.
                // This marks a manually entered amount, such as 15000 where 10% of 200000 would
                // give 20000. The comparison is exact on doubles.
                chkSTTien.Checked = Fields.ToDouble(txtTienCK.Text) != Fields.ToDouble(txtTienHang.Text) * Fields.ToDouble(txtCK.Text) / 100.0;
                chkSTTienPVu.Checked = Fields.ToDouble(txtTienPhiPhucVu.Text) != Fields.ToDouble(txtPhiPhucVu.Text) * Fields.ToDouble(txtTienHang.Text) / 100.0;

                // SelectedName is parsed as a whole-number percent. Text that is not an integer
                // throws, the catch logs the error, and the tax, total and change fields are left
                // unchanged.
                var thueSuat = cboThueSuat.IsEmpty ? 0 : Convert.ToInt32(cboThueSuat.SelectedName) / 100.0;
                txtTienThue.Text = ((txtTienHang.NumValue - txtTienCK.NumValue + txtTienPhiPhucVu.NumValue) * thueSuat).ToString();
                txtTongTien.Text = Lamtron_banhang != 1 ? Convert.ToString(txtTienHang.NumValue - txtTienCK.NumValue + txtTienThue.NumValue + txtTienPhiPhucVu.NumValue) : Convert.ToString(PrineVo.DataUtil.LamTronSo(txtTienHang.NumValue - txtTienCK.NumValue + txtTienThue.NumValue + txtTienPhiPhucVu.NumValue, 3));
                // Change is shown only when the paid amount in txtField4 is non-empty, not "0" and
                // above the total. For example, 250000 paid on 205200 gives 44800; any other case
                // gives "0".
                txtTienTraLai.Text = ((this.txtField4.Text.Length > 0 & Operators.CompareString(this.txtField4.Text, "0", false) != 0) & this.txtField4.NumValue > this.txtTongTien.NumValue) ? Convert.ToString(this.txtField4.NumValue - this.txtTongTien.NumValue) : "0";
                if (autoSelectAmoutTPT == 1 && FIELD2 != 0)
                {
                    if (FIELD2 == 1 && !TamUngSua)
                    {
                        this.txtField4.Text = this.txtTongTien.Text;
                        this.txtTamUng.Text = this.txtTongTien.Text;
                    }
                }
            }
            catch (Exception exception)
            {
                this.LogError(exception);
            }
        }

        /// <summary>
        /// With no header row there is nothing to save. The one executor opened here is disposed
        /// when the method ends, and each block below opens and commits its own transaction on it.
        /// </summary>
        private void LuuHoaDon_Tmp(bool InHoaDon = false)
        {
            if (dtInfo == null || !(dtInfo.Rows.Count > 0)) return;
            using var db = PrineVo.Db.Executor();
            try
            {
                // For a new bill, the creation date and time are stamped first. A free ID1 is then
                // searched for.
                if (Mode == PrineVo.Status_Form.THEM_MOI)
                {
                    dtInfo.Rows[0]["Field3"] = DateTime.Now;
                    dtInfo.Rows[0]["Field5"] = System.DateTime.Now.ToString("HH:mm:ss");

                    db.BeginTransaction();
                    //check id1
                    int infiniteLoopPrevention = 0;
                    // Each pass takes a candidate from GetID1. If S04T_HOADONBAN_INFO_tmp already
                    // holds it, the counter is bumped; otherwise S04T_HOADONBAN_INFO is queried,
                    // the counter is bumped on a hit, and the loop ends on a miss. After the sixth
                    // pass the loop stops regardless.
                    while (true)
                    {
                        GetID1();
                        var dr1 = db.ExecQuery_ReturnTable("Select top 1 * from S04T_HOADONBAN_INFO_tmp where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, txtID1.Text);
                        if (dr1.Rows.Count > 0)
                        {
                            Counter.IncreID1(db);
                        }
                        else if (dr1.Rows.Count == 0)
                        {
                            var dr2 = db.ExecQuery_ReturnTable("Select top 1 * from S04T_HOADONBAN_INFO where ID1 = @ID1", "@ID1", SqlDbType.NVarChar, txtID2.Text);
                            if (dr2.Rows.Count > 0)
                            {
                                Counter.IncreID1(db);
                            }
                            else break;
                        }
                        if (++infiniteLoopPrevention > 5) break;
                    }
                    db.Commit();
                }
                // Control values are copied into the header row. When there are no return items,
                // the return header is cleared so that an empty return slip is not written.
                GetDataControl();
                if (dtReturnItem.Rows.Count == 0) dtReturnInfo.Rows.Clear();
                dtInfo.Rows[0]["Huy"] = 0;
                dtInfo.Rows[0]["SiLe"] = 1;
                // A blank ID1 stops the save here. Any counter increments from the search loop
                // above are already committed at this point.
                if (dtInfo.Rows[0]["ID1"].ToString().Trim().Length <= 0) return;

                if (Mode == PrineVo.Status_Form.THEM_MOI)
                {
                    db.BeginTransaction();

                    // The header is inserted first, on its own, so that the database assigns
                    // IDTuTang before the item rows are stamped.
                    db.UpdateTable("select * from S04T_HOADONBAN_INFO_tmp",
                                 dtInfo);

                    // @@IDENTITY reports the last identity value made on this connection, so the
                    // key is the one of the row just inserted here.
                    object NumInfo = db.ExecQuery_Scalar("select @@IDENTITY");
                    intIDTuTang = Fields.ToLong(NumInfo);
                    db.Commit();

                    db.BeginTransaction();
                    // dtInfo is replaced by the row read back from the database. All later edits
                    // go to that stored row, so the update below affects the same record.
                    dtInfo = db.ExecQuery_ReturnTable("Select top 1 * from S04T_HOADONBAN_INFO_tmp where IDTuTang = @IDTuTang",
                                                        "@IDTuTang", SqlDbType.BigInt, intIDTuTang);
                    GetID1();
                    GetID2();

                    // The final ID1 is the stored ID1 plus "_" plus the identity. For example,
                    // "HD0005" with IDTuTang 123 becomes "HD0005_123". This value is what links
                    // every item and return row to the header.
                    txtID1.Text = Convert.ToString(Operators.AddObject(Operators.AddObject(dtInfo.Rows[0]["ID1"], "_"),
                                                                        dtInfo.Rows[0]["IDTuTang"].ToString()));
                    dtInfo.Rows[0]["ID1"] = txtID1.Text;
                    dtInfo.Rows[0]["ID2"] = txtID2.Text;
                    dtInfo.Rows[0]["MaBan"] = txtMaBan.Text;
                    dtInfo.Rows[0]["MaKV"] = txtMaKV.Text;

                    // Rows in the Deleted or Detached state are skipped, because setting columns
                    // on a deleted DataRow throws. Those rows still go to UpdateTable so their
                    // deletion is sent.
                    foreach (DataRow drItem in dtItem.Rows)
                    {
                        if (drItem.RowState != DataRowState.Deleted & drItem.RowState != DataRowState.Detached)
                        {
                            drItem["ID1"] = txtID1.Text;
                            drItem["Huy"] = 0;
                        }
                    }
                    foreach (DataRow drTraHang in dtReturnItem.Rows)
                    {
                        if (drTraHang.RowState != DataRowState.Deleted & drTraHang.RowState != DataRowState.Detached)
                        {
                            drTraHang["ID1"] = txtID1.Text;
                            drTraHang["Huy"] = 0;
                        }
                    }
                    if (dtReturnInfo.Rows.Count > 0)
                    {
                        dtReturnInfo.Rows[0]["ID1"] = txtID1.Text;
                        dtReturnInfo.Rows[0]["MaKV"] = dtInfo.Rows[0]["MaKV"];
                        dtReturnInfo.Rows[0]["MaBan"] = dtInfo.Rows[0]["MaBan"];
                    }

                    db.UpdateTable("select * from S04T_HOADONBAN_INFO_tmp",
                                  dtInfo);
                    db.UpdateTable("select * from S04T_HOADONBAN_ITEM_tmp",
                                  dtItem);
                    db.UpdateTable("select * from S04T_PhieuTraHangKH_INFO_tmp",
                                  dtReturnInfo);
                    db.UpdateTable("select * from S04T_PhieuTraHangKH_ITEM_tmp",
                                  dtReturnItem);

                    // After a successful new save, the ID1 counter is advanced once more and the
                    // table cell is colored with status 0. The ID2 counter advances only when
                    // printing is requested and TrangThai is not 2; both sides of the & are always
                    // evaluated.
                    Counter.IncreID1(db);
                    SetColorTable(iTableRow, iTableCol, 0);
                    if (Operators.ConditionalCompareObjectNotEqual(dtInfo.Rows[0]["TrangThai"], 2, false) & InHoaDon) Counter.IncreID2(db);
                    db.Commit();
                }
                else if (Mode == PrineVo.Status_Form.SUA)
                {
                    // In edit mode, txtID1 already holds the final ID1, so only the child rows are
                    // restamped. No ID1 counter is touched.
                    foreach (DataRow drItem in dtItem.Rows)
                    {
                        if (drItem.RowState != DataRowState.Deleted & drItem.RowState != DataRowState.Detached)
                        {
                            drItem["ID1"] = txtID1.Text;
                            drItem["Huy"] = 0;
                        }
                    }
                    foreach (DataRow drTraHang in dtReturnItem.Rows)
                    {
                        if (drTraHang.RowState != DataRowState.Deleted & drTraHang.RowState != DataRowState.Detached)
                        {
                            drTraHang["ID1"] = txtID1.Text;
                            drTraHang["Huy"] = 0;
                        }
                    }
                    if (dtReturnInfo.Rows.Count > 0)
                    {
                        dtReturnInfo.Rows[0]["ID1"] = txtID1.Text;
                        dtReturnInfo.Rows[0]["MaKV"] = dtInfo.Rows[0]["MaKV"];
                        dtReturnInfo.Rows[0]["MaBan"] = dtInfo.Rows[0]["MaBan"];
                    }

                    db.BeginTransaction();
                    db.UpdateTable("select * from S04T_HOADONBAN_INFO_tmp",
                                  dtInfo);
                    db.UpdateTable("select * from S04T_HOADONBAN_ITEM_tmp",
                                  dtItem);
                    db.UpdateTable("select * from S04T_PhieuTraHangKH_INFO_tmp",
                                  dtReturnInfo);
                    db.UpdateTable("select * from S04T_PhieuTraHangKH_ITEM_tmp",
                                  dtReturnItem);
                    if (Operators.ConditionalCompareObjectNotEqual(dtInfo.Rows[0]["TrangThai"], 2, false) & InHoaDon) Counter.IncreID2(db);
                    db.Commit();
                }
            }
            catch (Exception ex)
            {
                // Any failure in either mode rolls back the executor and shows a warning instead
                // of rethrowing.
                db.Rollback(); Msg.Warning("Không lưu hóa đơn được.", ex);
            }
        }

        /// <summary>
        /// The form switches to edit mode, so the next LuuHoaDon_Tmp call takes the update path.
        /// The items are reloaded ungrouped by txtID1 and rebound to gItem, and the cursor moves to
        /// the last grid row.
        /// </summary>
        private void LuuHoaDon_Tmp_AfterSave(bool ToMauBan = false)
        {
            Mode = PrineVo.Status_Form.SUA;
            GetData(txtID1.Text, false);
            this.gItem.Redraw = false;

            this.gItem.DataSource = this.dtItem;
            this.FormatGrid_Item();
            this.gItem.Row = checked(this.gItem.Rows.Count - 1);
            this.gItem.Redraw = true;
            // The table cell is recolored from the reloaded header's area, table and TrangThai,
            // and only when ToMauBan is set and a header row exists.
            if (ToMauBan && dtInfo.Rows.Count > 0)
                ToMau01BanTrenLuoi(Convert.ToString(dtInfo.Rows[0]["MaKV"]),
                            Convert.ToString(dtInfo.Rows[0]["MaBan"]),
                            Convert.ToInt32(dtInfo.Rows[0]["TrangThai"]));
        }

        /// <summary>
        /// The loop starts at row 1, skipping the header row. A TrangThai cell that does not
        /// convert falls back to 0 through Fields.ToInt's default. Every data row gets height 24
        /// whatever its status.
        /// </summary>
        private void FillColorGridItem()
        {
            try
            {
                var pNo = 1;
                int pdr = this.gItem.Rows.Count - 1;
                for (int Row = pNo; Row <= pdr; Row++)
                {
                    var trangThai = Fields.ToInt(this.gItem[Row, "TrangThai"].ToString(), 0);
                    //0-Mới
                    if (trangThai == 0)
                    {
                        this.gItem.SetCellStyle(Row, this.gItem.Cols["Del"].Index, cellDel);
                    }
                    //1-Đang hiển thị
                    else if (trangThai == 1)
                    {
                        this.gItem.Rows[Row].StyleNew.ForeColor = Color.Red;
                        this.gItem.SetCellStyle(Row, this.gItem.Cols["Del"].Index, cellDel);
                    }
                    //2-Đã in chế biến hoặc in hóa đơn
                    else if (trangThai == 2)
                    {
                        this.gItem.Rows[Row].StyleNew.ForeColor = Color.Blue;
                        // Rows that were already printed get the delete style only while
                        // btnChoTraMon is enabled.
                        if (btnChoTraMon.Enabled)
                        {
                            this.gItem.SetCellStyle(Row, this.gItem.Cols["Del"].Index, cellDel);
                        }
                    }
                    this.gItem.Rows[Row].Height = 24;
                }
            }
            catch (Exception exception)
            {
                this.LogError(exception);
            }
        }

        /// <summary>
        /// The item rows of draft bill ID1 are deleted before its header inside one ExecTran call.
        /// If either delete fails, the error handler shows a warning.
        /// </summary>
        public void DeleteHoaDonBan(string ID1)
        {
            PrineVo.Db.ExecTran(
                db =>
                {
                    db.ExecNonQuery("delete S04T_HOADONBAN_ITEM_tmp where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                    db.ExecNonQuery("delete S04T_HOADONBAN_INFO_tmp where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
                },
                ex => Msg.Warning("Không xóa hóa đơn được.", ex)
                );
        }

        /// <summary>
        /// Status -1, 0, 1 and 2 map to cs4, cs1, cs2 and cs3; any other value leaves the cell as
        /// it is. The highlight color is then matched to the current cell, so selecting a cell does
        /// not hide its status color.
        /// </summary>
        private void SetColorTable(int rowSelect, int colSelect, int status)
        {
            try
            {
                this.gTable.Redraw = false;
                if (status == -1)
                    this.gTable.SetCellStyle(rowSelect, colSelect, cs4);
                if (status == 0)
                    this.gTable.SetCellStyle(rowSelect, colSelect, cs1);
                if (status == 1)
                    this.gTable.SetCellStyle(rowSelect, colSelect, cs2);
                if (status == 2)
                    this.gTable.SetCellStyle(rowSelect, colSelect, cs3);
                this.gTable.Redraw = true;
                if (this.gTable.Row > 0 & this.gTable.Col > 0)
                {
                    this.gTable.Styles.Highlight.BackColor = this.gTable.GetCellStyle(this.gTable.Row, this.gTable.Col).BackColor;
                }
            }
            catch (Exception exception)
            {
                this.LogError(exception);
            }
        }

        /// <summary>
        /// For each booked table returned by S00S_GetList_BanDaDat, the grid is scanned for rows
        /// that are not tree nodes and whose non-empty MaKV matches. In those rows, columns from
        /// index 3 onward are searched for the table code.
        /// </summary>
        private void ToMauBanTrenLuoi()
        {
            try
            {
                DataTable dtBanDaDat = PrineVo.Db.QueryReturnTable("exec S00S_GetList_BanDaDat");
                var pNo = 0;
                var pdr = dtBanDaDat.Rows.Count - 1;
                // The scan is nested three deep: booked tables × grid rows × table columns. Row
                // scanning starts at 0, so fixed rows are included.
                for (int i = pNo; i <= pdr; i++)
                {
                    string MaBan = TalriRo.CoreCols.GetString("MaBan", dtBanDaDat.Rows[i]);
                    string MaKV = TalriRo.CoreCols.GetString("MaKV", dtBanDaDat.Rows[i]);
                    int TrangThai = TalriRo.CoreCols.GetInt("TrangThai", dtBanDaDat.Rows[i]);
                    var row_count = this.gTable.Rows.Count - 1;
                    //0 - Tòan nhà
                    for (int j = 0; j <= row_count; j++)
                    {
                        //neu la khu vuc
                        if (!this.gTable.Rows[j].IsNode && !Information.IsDBNull(this.gTable[j, "MaKV"]) &&
                            Operators.CompareString(this.gTable[j, "MaKV"].ToString(), string.Empty, false) != 0 &&
                            Operators.ConditionalCompareObjectEqual(MaKV, this.gTable[j, "MaKV"], false))
                        {
                            var col_count = this.gTable.Cols.Count - 1;
                            for (int k = 3; k <= col_count; k++)
                            {
                                if (!Information.IsDBNull(this.gTable[j, k]) &&
                                    Operators.CompareString(this.gTable[j, k].ToString(), string.Empty, false) != 0 &&
                                    Operators.ConditionalCompareObjectEqual(MaBan, this.gTable[j, k], false))
                                {
                                    //1- Bàn trống   0-Số lớn hơn 0 là bàn đã tạo hóa đơn
                                    SetColorTable(j, k, TrangThai);
                                    // Only the first matching column in a row is colored. The scan
                                    // then moves to the next grid row.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.LogError(exception);
            }
        }
        /// <summary>
        /// Colors one table. Unlike ToMauBanTrenLuoi, this scan starts after the fixed rows, reads
        /// cells through Fields.ToText, and matches with ordinal, case-sensitive string Equals.
        /// </summary>
        private void ToMau01BanTrenLuoi(string MaKV, string MaBan, int Status)
        {
            try
            {
                var pNo = this.gTable.Rows.Fixed;
                var pdr = this.gTable.Rows.Count - 1;
                for (int i = pNo; i <= pdr; i++)
                {
                    var rowMaKV = Fields.ToText(this.gTable[i, "MaKV"], "");
                    if (!this.gTable.Rows[i].IsNode && !String.IsNullOrEmpty(rowMaKV) && rowMaKV.Equals(MaKV))
                    {

                        var col_count = this.gTable.Cols.Count - 1;
                        for (int k = 3; k <= col_count; k++)
                        {
                            var rowMaBan = Fields.ToText(this.gTable[i, k], "");
                            if (!String.IsNullOrEmpty(rowMaBan) && rowMaBan.Equals(MaBan))
                            {
                                //1- Bàn trống   0-Số lớn hơn 0 là bàn đã tạo hóa đơn
                                SetColorTable(i, k, Status);
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                this.LogError(exception);
            }
        }

        /// <summary>
        /// Returns every failed check as concatenated lines; an empty string means the bill may be
        /// saved. Items still in TrangThai 0 or 1, meaning not yet printed, block saving, as does
        /// having no sale items and no return items at all.
        /// </summary>
        private string CheckDataBeforeToSave()
        {
            string text = "";
            if (this.dtItem.Rows.Count == 0 & this.dtReturnItem.Rows.Count == 0)
                text += "Bạn chưa chọn món, không được lưu phiếu thanh toán!\r\n";
            if (this.dtItem.Select("TrangThai = 0 or TrangThai = 1").Length > 0)
                text += "Bạn chưa in phiếu thanh toán!\r\n";
            if (this.txtID1.IsEmpty)
                text += "Mã phiếu không được để trống!\r\n";
            if (this.cboLoaiThanhToan.IsEmpty)
                text += "Bạn chưa chọn loại thanh toán!\r\n";
            return text;
        }
    }
}

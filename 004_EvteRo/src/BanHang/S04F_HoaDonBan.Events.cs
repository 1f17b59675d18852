/*
 * Event handlers for a table-based sales invoice screen. They cover opening a new or existing
 * invoice, taking orders, printing kitchen and payment slips, final saving, moving or merging
 * tables, and a quick daily report. All handlers share one header row, dtInfo.Rows[0], along with
 * the item tables dtItem, dtReturnInfo and dtReturnItem. Item and header status (TrangThai) rises
 * from 0 to 1 when the kitchen slip prints and to 2 once the payment slip prints; the table's grid
 * colour follows it. Most edits recalculate with TinhTien and then call LuuHoaDon_Tmp followed by
 * LuuHoaDon_Tmp_AfterSave. btnF9_Click ends by calling btnF4_Click, which runs LuuHoaDon and
 * reloads the screen.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using TalriRo;
using PrineVo;
using static PrineVo.Views;
using ReportUtils = PrineVo.ReportUtils;
using System.Data.SqlClient;
using C1.Win.C1FlexGrid;
using System.Xml.XPath;
using System.Xml.Xsl;
using WelteRex;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        public DataTable DanhSachBanKaraoke()
        {
            // Runs the stored procedure with no parameters and returns its result set unchanged.
            return Db.FetchTable("S00S_LayDSKhuVucKaraoke"       );

        }
        private void NewMode()
        {
            // Loads data for the "Nothing" key first; a blank record is set up only when that load
            // leaves the header table empty.
            GetData("Nothing", false);
            if (dtInfo.Rows.Count == 0)
            {
                RefreshDataControl();
                // The blank header row is added after the mode switch, and drInfo is pointed at
                // it, so GetID1 and GetID2 act on the new record.
                Mode = Status_Form.CreateNew;
                dtInfo.Rows.Add();
                drInfo = dtInfo.Rows[0];
                GetID1();
                GetID2();
            }
            // Redraw is off while the grid is rebound and formatted, so it paints once at the end
            // rather than once per column change.
            gItem.Redraw = false;
            gItem.DataSource = dtItem;
            FormatGrid_Item();
            gItem.Redraw = true;
            // Shows the selected table as "table code - area name"; with no table selected this
            // reads " - ".
            lblCurrentBanKhuVuc.Text = txtMaBan.Text + " - " + txtAreaName.Text;
            ToMauBanTrenLuoi();
        }

        private void btnMoRong_Click(object sender, EventArgs e)
        {
            pnlMoRong.Visible = !pnlMoRong.Visible;
            // Centres the panel on the form. For example, a form 1000 wide and a panel 400 wide
            // give x = round(500 - 200) = 300.
            pnlMoRong.Location = new Point((int)Math.Round(Width / 2d - pnlMoRong.Width / 2d), (int)Math.Round(Height / 2d - pnlMoRong.Height / 2d));
            pnlMoRong.BringToFront();
        }

        private void btnTheVip_Click(object sender, EventArgs e)
        {
        }

        private void FrmTheVip_ppAfterSelectTheVip(string maTheVip, string mucCK)
        {
            // The card's discount level goes into the percentage box, and txtCK_Leave then
            // recalculates in percentage mode and saves.
            MaTheVip = maTheVip;
            txtCK.Text = mucCK;
            txtCK_Leave(null, null);
        }

        private void btnInCheBien_Click(object sender, EventArgs e)
        {
            // Stops when the order is empty, so no kitchen slip is written for a table without
            // items.
            if (dtItem.Rows.Count == 0)
            {
                Msg.Warning("Bạn chưa chọn món, nhấp đôi chuột vào món để chọn!");
                return;
            }
            try
            {
                Cursor = Cursors.WaitCursor;
                // Totals are recalculated and saved before the slip is written, so the slip is
                // built from data that is already stored.
                TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
                // If the slip cannot be written, the method returns here with the item statuses
                // still 0, so the same items are sent again on the next try.
                if (!WriteXML_PhieuCheBien())
                {
                    return;
                }

                var flagIncreID2 = false;
                foreach (DataRow dr in this.dtItem.Rows)
                {
                    // Only live rows still at status 0 (not yet sent to the kitchen) move to 1.
                    // Items that are already sent or paid stay as they are.
                    if (!(dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached) && Operators.ConditionalCompareObjectEqual(dr["TrangThai"], 0, false))
                    {
                        dr["TrangThai"] = 1;
                        flagIncreID2 = true;
                    }
                }
                // The header moves from 0 to 1 only when at least one item was just sent, and a
                // header already at 1 or 2 is never lowered.
                if (flagIncreID2 && Fields.ToDouble(txtTrangThai.Text, 0.0) == 0.0)
                {
                    txtTrangThai.Text = "1";
                    dtInfo.Rows[0]["TrangThai"] = 1;
                }
                //BÀN NHANH.
                if (flagChonBanNhanh)
                {
                    ToMau01BanTrenLuoi(txtMaKV.Text, txtMaBan.Text, Convert.ToInt32(txtTrangThai.Text));
                    flagChonBanNhanh = false;
                }
                else
                {
                    this.SetColorTable(this.iTableRow, this.iTableCol, Convert.ToInt32(txtTrangThai.Text));
                }

                // Saved a second time so the status changes above reach storage.
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
                Cursor = Cursors.Default;
                txtDishID.Focus();
            }
            catch (Exception exception5)
            {
                Cursor = Cursors.Default;
                // Any failure in the sequence, including printing, only resets the cursor and
                // shows a warning. Whatever steps completed before the failure stay applied.
                Msg.Warning("Không xuất được phiếu chế biến. Đề nghị vào Danh Mục Nhóm Món để kiểm tra lại dữ liệu hoặc máy in!\r\n", exception5);
            }
        }
        public static String GetPrinter_Area(String AreaID)
        {
            // Asks the database function for the printer assigned to the area. An empty result
            // gives "", which the caller then tests for validity.
            DataTable DTDetail = Db.QueryReturnTable("select dbo.S00F_GetMayIn_KhuVuc(@AreaID)", "@AreaID", SqlDbType.NVarChar, AreaID);
            if (DTDetail.Rows.Count > 0)
            {
                return Fields.ToText(DTDetail.Rows[0][0]);
            }
            return "";
        }
        public void btnF9_Click(object sender, EventArgs e)
        {
            // The area's printer is checked before anything else, so an invalid printer stops the
            // payment print before any recalculation or saving.
            string defaultPrinter = GetPrinter_Area(this.txtMaKV.Text);
            if (!PrinterSetting.IsPrinterValid(defaultPrinter))
            {
                Msg.Warning("Máy in [" + defaultPrinter + "] không hiệu lực, đề nghị vào danh mục khu vực kiểm tra lại máy in." , null);
            }
            else
            {
                // An empty cashier selection is filled with the current user's employee ID.
                if (Operators.CompareString(cboMaNVLap.SelectedValue.ToString().Trim(), "", false) == 0)
                {
                    cboMaNVLap.SelectedValue = CurrentUser.EmpID;
                }
                if (this.dtItem.Rows.Count != 0)
                {
                    // When every item is already paid (status 2), reprinting is allowed only if
                    // LnkChoInLaiPhieu is enabled; otherwise the user is told to choose items.
                    if (!LnkChoInLaiPhieu.Enabled && dtItem.Select("TrangThai<>2").Length == 0)
                    {
                        Msg.Warning("Bạn chưa chọn món, nhấp đôi chuột vào món để chọn!");
                        Cursor = Cursors.Default;
                    }
                    else
                    {
                        this.Cursor = Cursors.WaitCursor;
                        TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                        using (DbExecutor db = Db.Executor())
                        {
                            try
                            {
                                db.BeginTransaction();
                                int num;
                                // A bill already at status 2 keeps its ID2. Otherwise up to six
                                // IDs are tried: each candidate is checked against paid temporary
                                // invoices and then against saved invoices, and the counter is
                                // advanced on a match. The first free ID ends the loop; after six
                                // tries the loop ends anyway and the last ID read stays.
                                if (Operators.ConditionalCompareObjectNotEqual(dtInfo.Rows[0]["TrangThai"], 2, false))
                                {
                                    int attempt = 0;
                                    do
                                    {
                                        GetID2();
                                        var dt = db.ExecQuery_ReturnTable("Select top 1 * from S04T_HOADONBAN_INFO_tmp where ID2 = @ID2 and TrangThai = 2", "@ID2", SqlDbType.NVarChar, txtID2.Text);
                                        if (dt.Rows.Count > 0)
                                        {
                                            Counter.IncreID2(db);
                                        }
                                        else
                                        {
                                            if (dt.Rows.Count == 0)
                                            {
                                                var dt2 = db.ExecQuery_ReturnTable("Select top 1 * from S04T_HOADONBAN_INFO where ID2 = @ID2", "@ID2", SqlDbType.NVarChar, txtID2.Text);
                                                if (dt2.Rows.Count > 0)
                                                {
                                                    Counter.IncreID2(db);
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        attempt = checked(attempt + 1);
                                    }
                                    while (attempt <= 5);
                                }
                                // Only the ID2 counter work runs inside this transaction. The
                                // commit comes before the prompt, so choosing Cancel still leaves
                                // any counter advance in place.
                                db.Commit();
                                num = 1;
                                LuuHoaDon_Tmp(false);
                                if (num == 1)
                                {
                                    // Yes prints the bill and continues; No skips printing but
                                    // still saves and finalizes; Cancel returns after the
                                    // temporary save above.
                                    var result = Msg.Question("BẠN CÓ MUỐN IN HÓA ĐƠN ? \r\nChọn Yes: In hóa đơn và lưu.\r\nChọn No: Không in hóa đơn và lưu.\r\nChọn Cancel: Bỏ qua 2 trường hợp trên.");
                                    if (result == DialogResult.Yes)
                                    {
                                        if (!WriteXML_PhieuThanhToan())
                                        {
                                            return;
                                        }
                                    }
                                    else if (result == DialogResult.Cancel)
                                    {
                                        Cursor = Cursors.Default;
                                        return;
                                    }
                                }
                                else if (!WriteXML_PhieuThanhToan())
                                {
                                    return;
                                }
                                // The bill-print time is set only while it is null, so reprints
                                // keep the first print time. The column check lets tables without
                                // that column pass.
                                if (dtInfo.Columns.IndexOf("GioInBill") >= 0 && Information.IsDBNull(dtInfo.Rows[0]["GioInBill"]))
                                {
                                    dtInfo.Rows[0]["GioInBill"] = DateTime.Now;
                                }
                                if (Operators.CompareString(CurrentUser.User, "", false) != 0)
                                {
                                    cboMaNVLap.SelectedValue = CurrentUser.User;
                                }
                                // Saved with true here; the later saves pass false.
                                LuuHoaDon_Tmp(true);
                                LuuHoaDon_Tmp_AfterSave(false);
                                // After printing, every live item becomes paid (2), and the header
                                // text follows, so the table colour and later transfer checks
                                // treat the bill as paid.
                                foreach (DataRow dataRow in this.dtItem.Rows)
                                {
                                    if (!(dataRow.RowState == DataRowState.Deleted || dataRow.RowState == DataRowState.Detached))
                                    {
                                        dataRow["TrangThai"] = 2;
                                    }
                                }
                                this.txtTrangThai.Text = Convert.ToString(2);
                                if (flagChonBanNhanh)
                                {
                                    ToMau01BanTrenLuoi(this.txtMaKV.Text, this.txtMaBan.Text, 2);
                                    flagChonBanNhanh = false;
                                }
                                else
                                {
                                    this.SetColorTable(this.iTableRow, this.iTableCol, 2);
                                }

                                // Return rows take the header's ID2, which may have been
                                // reassigned in the loop above.
                                foreach (DataRow dr in this.dtReturnInfo.Rows)
                                {
                                    dr["ID2"] = this.dtInfo.Rows[0]["ID2"];
                                }

                                LuuHoaDon_Tmp(false);
                                LuuHoaDon_Tmp_AfterSave(false);
                                // Once paid, the discount and service-fee fields stay editable
                                // only when LnkSuaCKSauKhiInHD is enabled.
                                if (Fields.ToDouble(this.txtTrangThai.Text, 0.0) == 2.0)
                                {
                                    txtPhiPhucVu.AllowEdit = LnkSuaCKSauKhiInHD.Enabled;
                                    txtTienPhiPhucVu.AllowEdit = LnkSuaCKSauKhiInHD.Enabled;
                                    txtCK.AllowEdit = LnkSuaCKSauKhiInHD.Enabled;
                                    txtTienCK.AllowEdit = LnkSuaCKSauKhiInHD.Enabled;
                                }
                                else
                                {
                                    txtPhiPhucVu.AllowEdit = true;
                                    txtTienPhiPhucVu.AllowEdit = true;
                                    txtCK.AllowEdit = true;
                                    txtTienCK.AllowEdit = true;
                                }
                                this.Cursor = Cursors.Default;
                                this.txtDishID.Focus();
                                // Finishes by running the final save handler, which stores the
                                // invoice and clears the table selection.
                                this.btnF4_Click(null, null);
                            }
                            catch (Exception exception5)
                            {
                                // Rollback has its own guard because the error may occur after
                                // Commit has run. A rollback error is only logged, so the user
                                // still sees the original error.
                                try
                                {
                                    db.Rollback();
                                }
                                catch (Exception ex5)
                                {
                                    LogError(ex5);
                                }
                                Cursor = Cursors.Default;
                                Msg.Error("Không xuất được phiếu thanh toán. Đề nghị vào Danh Mục Khu Vực để kiểm tra lại dữ liệu hoặc máy in!\r\n", exception5);
                            }
                        }
                    }
                }
            }
        }

        private void btnF4_Click(object sender, EventArgs e)
        {
            // With this value set to 1, the first branch is skipped and the amount settled depends
            // on the customer-paid field txtField4.
            var intXetKhachDua = 1; // Tat ca phuc vu deu phai la KHACH DUA.

            if (intXetKhachDua == 0)
            {
                txtTamUng.Text = txtTongTien.Text;
            }
            else if (txtField4.Text.Length > 0 & Fields.ToDouble(txtField4.Text, 0.0) >= Fields.ToDouble(txtTongTien.Text, 0.0))
            {
                txtTamUng.Text = txtTongTien.Text;
            }
            else if (txtField4.Text.Length > 0 & Fields.ToDouble(txtField4.Text, 0.0) < Fields.ToDouble(txtTongTien.Text, 0.0))
            {
                txtTamUng.Text = txtField4.Text;
            }

            // A non-empty message from the validation blocks the save and is shown unchanged.
            var strResult = CheckDataBeforeToSave();
            if (Operators.CompareString(strResult, "", false) != 0)
            {
                Msg.Warning(strResult);
            }
            else
            {
                if (Operators.CompareString(cboMaNVLap.SelectedValue.ToString().Trim(), "", false) == 0)
                {
                    cboMaNVLap.SelectedValue = CurrentUser.User;
                    dtInfo.Rows[0]["MaNVLap"] = CurrentUser.User;
                }
                Cursor = Cursors.WaitCursor;
                TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                // Sets the defaults the saved invoice needs: the save time, not locked, the
                // settled amount, payment type "TM" when blank, and customer "KhachLe" when blank.
                // The customer default also applies to the first return row.
                dtInfo.Rows[0]["GioLuuPhieu"] = DateTime.Now;
                dtInfo.Rows[0]["KhoaSo"] = false;
                dtInfo.Rows[0]["TamUng"] = txtTamUng.Text;
                if (dtInfo.Rows[0]["LoaiThanhToan"].ToString().Trim().Length == 0) dtInfo.Rows[0]["LoaiThanhToan"] = "TM";
                if (dtInfo.Rows[0]["MaKH"].ToString().Trim().Length == 0) dtInfo.Rows[0]["MaKH"] = "KhachLe";
                if (dtReturnInfo.Rows.Count > 0 && dtReturnInfo.Rows[0]["MaKH"].ToString().Trim().Length == 0) dtReturnInfo.Rows[0]["MaKH"] = "KhachLe";
                // After the final save, the screen reloads the current invoice and the table
                // selection is cleared, so the next order starts without a selected table.
                LuuHoaDon();
                LnkRefresh_LinkClicked(null, null);
                txtMaKV.Text = "";
                txtMaBan.Text = "";
                lblCurrentBanKhuVuc.Text = "-";
                Cursor = Cursors.Default;
                txtDishID.Focus();
            }
        }

        private void btnKMai_Click(object sender, EventArgs e)
        {
        }

        public void btnF8_Click(object sender, EventArgs e)
        {
            try
            {
                // Answering No ends quietly; any other answer builds the report.
                if (Msg.Question("Bạn có muốn xuất báo cáo nhanh không?") == DialogResult.No)
                {
                    return;
                }
                var ds = new DataSet();
                var dt = DbFuncs.GetCompanyInfo();
                // The Type 0 result holds the rows to print. The Type 1 call serves only as an
                // emptiness check that stops the report.
                var dtBaoCao = GetReport_Fast(DateTime.Now, CurrentUser.User, 0);
                if (GetReport_Fast(DateTime.Now, CurrentUser.User, 1).Rows.Count == 0)
                {
                    Msg.Warning("Không có dữ liệu xuất báo cáo.");
                    return;
                }

                // An empty Type 0 result gets one blank row, so the Info table passed to the
                // report is never empty.
                if (dtBaoCao.Rows.Count == 0)
                {
                    var dr = dtBaoCao.NewRow();
                    dtBaoCao.Rows.Add(dr);
                }
                dtBaoCao.TableName = "Info";
                dt.TableName = "DiaChi";
                ds.Tables.Add(dtBaoCao);
                ds.Tables.Add(dt);

                ReportUtils.Print("rptGetReport_Fast.frx", ds);
            }
            catch (Exception ex)
            {
                Msg.CommonError(ex);
            }
        }
        public static DataTable GetReport_Fast(DateTime Ngay, string NVLapPhieu, int Type)
        {
            // The date is sent as text formatted by DateUtils.SqlValue, together with the cashier
            // and the result type.
            return Db.FetchTable("CF01S_GetReport_Fast", "@Ngay", SqlDbType.NVarChar, DateUtils.SqlValue(Ngay),
                "@NVThuNgan", SqlDbType.NVarChar, NVLapPhieu,
                "@Type", SqlDbType.Int, Type);
        }
        private void btnGomNhom_Click(object sender, EventArgs e)
        {
            // Walks the rows below the fixed header rows and collapses every group node, so only
            // the group lines of the dish tree stay visible.
            for (int i = gDish.Rows.Fixed, lim = checked(gDish.Rows.Count - 1); i <= lim; i = checked(i + 1))
            {
                Row row = gDish.Rows[i];
                if (row.IsNode)
                {
                    row.Node.Expanded = false;
                }
            }
        }

        private void btnHienThiMon_Click(object sender, EventArgs e)
        {
            // Same walk as btnGomNhom_Click, but expands every group node so all dishes show.
            for (int i = gDish.Rows.Fixed, lim = checked(gDish.Rows.Count - 1); i <= lim; i = checked(i + 1))
            {
                Row row = gDish.Rows[i];
                if (row.IsNode)
                {
                    row.Node.Expanded = true;
                }
            }
        }

        private void btnKetCa_Click(object sender, EventArgs e)
        {
        }

        private void S04F_HoaDonBan02_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Keeps the open order on close only when an invoice ID exists, the header has a
                // row, and there are sale or return items. Errors are logged so the form still
                // closes.
                if (Operators.CompareString(txtID1.Text, "", false) != 0 && dtInfo.Rows.Count > 0 & (this.dtItem.Rows.Count > 0 | this.dtReturnItem.Rows.Count > 0))
                {
                    LuuHoaDon_Tmp(false);
                    LuuHoaDon_Tmp_AfterSave(false);
                }
            }
            catch (Exception exception5)
            {
                LogError(exception5);
            }
        }
        private void S04F_HoaDonBan02_KeyDown(object sender, KeyEventArgs e)
        {
            // Alt+F3 only moves focus to dish entry. Each other key runs its handler only if that
            // control is visible and enabled, and focus moves to the control first so any pending
            // field Leave logic runs before the action.
            if (e.Alt && e.KeyCode == Keys.F3)
            {
                txtDishID.Focus();
            }
            else
            {
                if (e.KeyCode == Keys.F3 && btnInCheBien.Visible && btnInCheBien.Enabled)
                {
                    btnInCheBien.Focus();
                    btnInCheBien_Click(null, null);
                }
                if (e.KeyCode == Keys.F5 && LnkRefresh.Visible && LnkRefresh.Enabled)
                {
                    LnkRefresh.Focus();
                    LnkRefresh_LinkClicked(null, null);
                }
                if (e.KeyCode == Keys.F8 && btnF8.Visible && btnF8.Enabled)
                {
                    btnF8.Focus();
                    btnF8_Click(null, null);
                }
                if (e.KeyCode == Keys.F9 && btnF9.Visible && btnF9.Enabled)
                {
                    btnF9.Focus();
                    btnF9_Click(null, null);
                }
                if (e.KeyCode == Keys.F4 && btnF4.Visible && btnF4.Enabled)
                {
                    btnF4.Focus();
                    btnF4_Click(null, null);
                }
                if (e.KeyCode == Keys.F2 && btnMoRong.Visible && btnMoRong.Enabled)
                {
                    btnMoRong.Focus();
                    btnMoRong_Click(null, null);
                }
                if (e.KeyCode == Keys.F6 && btnTheVip.Visible && btnTheVip.Enabled)
                {
                    btnTheVip.Focus();
                    btnTheVip_Click(null, null);
                }

                if (e.KeyCode == Keys.F7 && btnKMai.Enabled && btnKMai.Visible)
                {
                    btnKMai.Focus();
                    btnKMai_Click(null, null);
                }
                // F12 clears the table picker and focuses it; any other key ends here.
                if (e.KeyCode != Keys.F12)
                {
                    return;
                }
                txtChonBan.aaText = "";
                txtChonBan.Focus();
            }
        }

        private void S04F_HoaDonBan02_Load(object sender, EventArgs e)
        {
            try
            {
                // The lists load before NewMode, because NewMode binds and formats the item grid
                // from the loaded data.
                LoadData();
                this.NewMode();
                lblUser.Text = CurrentUser.DisplayUser;
                // Karaoke mode hides the quick-order layout.
                if (AppTypes.IsKara)
                {
                    grpLayoutGoiMonNhanh.Visible = false;
                }
            }
            catch (Exception ee)
            {
                LogError(ee);
            }
        }

        private void lnkLuuThongTin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                pnlMoRong.Visible = false;
                // Because (A & B) | A equals A, the save runs whenever an invoice ID exists and
                // the header has a row, even with no items.
                if (Operators.CompareString(txtID1.Text, "", false) != 0 && (dtInfo.Rows.Count > 0 & this.dtItem.Rows.Count > 0 | dtInfo.Rows.Count > 0))
                {
                    TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                    LuuHoaDon_Tmp(false);
                    LuuHoaDon_Tmp_AfterSave(false);
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        /// <summary>
        /// Enter in the quantity box adds the chosen dish on key down; the matching key up then
        /// resets the entry fields.
        /// </summary>
        private void txtQty_aaKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Return)
            {
                return;
            }
            ChooseMenu();
        }
        private void txtQty_aaKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Return)
                {
                    return;
                }
                // Clears the dish picker and sets the quantity back to 1 so the next dish can be
                // typed at once.
                txtDishID.aaText = "";
                txtDishID.aaValueCode = "";
                txtDishID.aaValueName = "";
                txtQty.Text = "1";
                txtDishID.Focus();
            }
            catch (Exception ee)
            {
                LogError(ee);
            }
        }

        private void txtCK_Leave(object sender, EventArgs e)
        {
            try
            {
                // Leaving the percentage box puts the calculation in percentage mode (flag false)
                // before recalculating and saving.
                chkSTTien.Checked = false;
                TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void txtTienCK_Leave(object sender, EventArgs e)
        {
            try
            {
                // Turns the amount into a percentage of goods value; for example, 50000 of 1000000
                // gives 5. Zero goods value or non-numeric text throws, and the catch resets the
                // percentage to 0.
                txtCK.Text = Convert.ToString(Convert.ToDecimal(txtTienCK.Text) * 100m / Convert.ToDecimal(txtTienHang.Text));
                // The true flag tells TinhTien that the discount amount is the value the user
                // entered.
                chkSTTien.Checked = true;
                TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
            }
            catch (Exception ex)
            {
                txtCK.Text = "0";
                LogError(ex);
            }
        }

        private void cboThueSuat_aaItemChanged(object sender, EventArgs e)
        {
            // The handler can fire before a header row exists, so it returns early when there is
            // none.
            if (dtInfo == null || !(dtInfo.Rows.Count > 0))
            {
                return;
            }
            int intThueSuat = CoreCols.GetInt("ThueSuat", dtInfo.Rows[0]);
            // Recalculates only when the chosen rate differs from the rate stored on the header,
            // so re-selecting the same rate does not trigger a save.
            if (!(Fields.ToInt(cboThueSuat.aaValueName, 0) == intThueSuat))
            {
                TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
            }
        }

        private void txtTienKhachDua_aaTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Change is given only when the paid amount exceeds the total. For example, 700
                // paid against 500 gives 200 change and settles 500; otherwise change is 0 and the
                // paid text, even when empty, becomes the settled amount.
                if (txtField4.Text.Length > 0 & Operators.CompareString(txtField4.Text, "0", false) != 0 & Fields.ToDouble(txtField4.Text, 0.0) > Fields.ToDouble(txtTongTien.Text, 0.0))
                {
                    txtTienTraLai.Text = Convert.ToString(Fields.ToDouble(txtField4.Text, 0.0) - Fields.ToDouble(txtTongTien.Text, 0.0));
                    txtTamUng.Text = txtTongTien.Text;
                }
                else
                {
                    txtTienTraLai.Text = "0";
                    txtTamUng.Text = txtField4.Text;
                }

            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void txtPhiPhucVu_Leave(object sender, EventArgs e)
        {
            try
            {
                // Works like txtCK_Leave: the service fee becomes percentage-driven before
                // recalculating.
                chkSTTienPVu.Checked = false;
                TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }

        private void txtTienPhiPhucVu_Leave(object sender, EventArgs e)
        {
            try
            {
                // Turns the fee amount into a percentage of goods value, for example 20000 of
                // 400000 gives 5. When the ratio is not a finite number, Convert.ToDecimal throws
                // and the catch sets the percentage to 0.
                txtPhiPhucVu.Text = Convert.ToString(Convert.ToDecimal(Fields.ToDouble(txtTienPhiPhucVu.Text, 0.0) * 100.0 / Fields.ToDouble(Convert.ToDecimal(txtTienHang.Text), 0.0)));
                chkSTTienPVu.Checked = true;
                TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
            }
            catch (Exception ex)
            {
                txtPhiPhucVu.Text = "0";
                LogError(ex);
            }
        }

        private void LinkLabel3_Click(object sender, EventArgs e)
        {
            try
            {
                // Writes the return slip, then marks every live return item with Field1 = 3 and
                // saves.
                this.WriteXML_PhieuTraMon();
                try
                {
                    foreach (DataRow dr in this.dtReturnItem.Rows)
                    {
                        if (!(dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Detached))
                        {
                            dr["Field1"] = 3;
                        }
                    }
                }
                finally
                {
                }

                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
            }
            catch (Exception exception5)
            {
                Msg.Warning("Không xuất được phiếu. Đề nghị kiểm tra lại dữ liệu hoặc máy in!\r\n", exception5);
            }
        }

        private void cboKhuVucChuyen_aaItemSelected(object sender, EventArgs e)
        {
            // Transfer asks for tables with type 0 and merge with type 1, passing the current area
            // and table along with the language setting lg. The first entry is then preselected.
            if (radChuyenBan.Checked)
            {
                cboBanChuyen.DataSource = GetCodeName_TableID(Convert.ToString(cboKhuVucChuyen.SelectedValue), this.txtMaKV.Text, this.txtMaBan.Text, 0);
                cboBanChuyen.SelectFirstItem();
            }
            else
            {
                cboBanChuyen.DataSource = GetCodeName_TableID(Convert.ToString(cboKhuVucChuyen.SelectedValue), this.txtMaKV.Text, this.txtMaBan.Text, 1);
                cboBanChuyen.SelectFirstItem();
            }
        }
        public static DataTable GetCodeName_TableID(string AreaID, string AreaChon, string TableChon, int Type)
        {
            return Db.FetchTable("S00S_GetCodeName_Table_Chuyen_Gop", "@AreaID", SqlDbType.NVarChar, AreaID,
            "@AreaChon", SqlDbType.NVarChar, AreaChon,
            "@TableChon", SqlDbType.NVarChar, TableChon,
            "@Type", SqlDbType.Int, Type,
            "@lang", SqlDbType.NVarChar, lg);
        }
        private void radChuyenBan_Click(object sender, EventArgs e)
        {
            // Loads the area list that matches the selected mode, then calls the area handler
            // directly so the table list follows the new area. If neither option is checked,
            // nothing changes.
            if (radChuyenBan.Checked)
            {
                cboKhuVucChuyen.DataSource = GetCodeName_AreaID(0);
                cboKhuVucChuyen.SelectFirstItem();
                cboKhuVucChuyen_aaItemSelected(null, null);
            }
            else
            {
                if (!rabGopBan.Checked)
                {
                    return;
                }
                cboKhuVucChuyen.DataSource = GetCodeName_AreaID(1);
                cboKhuVucChuyen.SelectFirstItem();
                cboKhuVucChuyen_aaItemSelected(null, null);
            }
        }
        private void lnkThucHienChuyenBan_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Any paid item (status 2) blocks both transfer and merge.
            if (dtItem.Select("TrangThai = 2").Length != 0)
            {
                Msg.Warning("Bàn đã in thanh toán, không được phép chuyển - gộp bàn!");
                return;
            }
            // Focus moves to the table code before the transfer or merge runs.
            txtMaBan.Focus();
            if (radChuyenBan.Checked)
            {
                ChuyenBan();
            }
            else
            {
                GopBan();
            }
            // After the move the totals are recalculated and saved, and the panel is hidden.
            TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
            LuuHoaDon_Tmp(false);
            LuuHoaDon_Tmp_AfterSave(false);
            pnlGopBan.Visible = false;
            pnlGopBan.BringToFront();
            // When the transfer or merge set isChuyenGop, the grid cell at gTable.Row/gTable.Col
            // is recoloured with status -1 and the flag is cleared.
            if (!isChuyenGop)
            {
                return;
            }
            SetColorTable(gTable.Row, gTable.Col, -1);
            isChuyenGop = false;
        }

        private void LnkRefresh_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reloads the invoice for the current ID1, then rebuilds the area view and recolours
            // the tables, so the colours match the reloaded data.
            LayLaiDuLieuBanDangChon(txtID1.Text);
            KhoiTaoKhuVuc();
            ToMauBanTrenLuoi();
        }
    }
}

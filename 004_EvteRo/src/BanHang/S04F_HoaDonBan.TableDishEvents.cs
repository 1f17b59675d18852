/*
 * Handles the sales-invoice form's events for applying a chosen promotion, picking a table by
 * keyboard or from the table grid, split-bill and reload callbacks, and the table and dish grids.
 * Most paths share the same form state: dtInfo/drInfo (invoice header), dtItem (invoice lines),
 * dtReturnItem, Mode and the selected grid cell in iTableRow/iTableCol. Before switching tables,
 * the current invoice is saved with LuuHoaDon_Tmp followed by LuuHoaDon_Tmp_AfterSave. The new
 * table is then loaded with GetData, the controls are filled and locked by TrangThai, and gItem is
 * re-bound to dtItem and formatted. The promotion handler edits dtItem or the discount fields,
 * then recalculates totals with TinhTien and saves the draft.
 */
using TalriRo;
using PrineVo;
using C1.Win.C1FlexGrid;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : System.Windows.Forms.Form
    {

        /// <summary>
        /// Branches on dr["LoaiKMai"]. "KMHoaDon" applies an invoice-level discount, "KMTangHang"
        /// adds gift lines, and "KMMaHang" changes nothing here. Every branch, including an
        /// unrecognised type, then recalculates and saves at the end.
        /// </summary>
        private void sfCTKM_aaItemSelected(DataRow dr, bool Multi)
        {
            // The procedure receives the promotion code from dr["ID1"] and the goods total with
            // thousands separators stripped, e.g. "1,250,000" becomes 1250000.
            if (Operators.ConditionalCompareObjectEqual(dr["LoaiKMai"], "KMHoaDon", false))
            {

                // Trả ra 1 dòng
                DataTable dtHD = PrineVo.Db.FetchTable(
                    "S07S_TinhChietKhauHoaDon", new object[] { 
                "@MaKM",  SqlDbType.NVarChar, dr["ID1"],
                "@SoTien",  SqlDbType.Float,    Strings.Format(Fields.ToDouble(txtTienHang.Text.Replace(",", ""), 0), "") });
                // Only a single result row is applied; zero or several rows leave the discount
                // fields as they were.
                if (dtHD.Rows.Count == 1)
                {
                    // STCK false means a percentage discount goes in txtCK; true means a fixed
                    // amount goes in txtTienCK. If STCK is DBNull, neither branch runs.
                    if (Operators.ConditionalCompareObjectEqual(dtHD.Rows[0]["STCK"], false, false))
                    {
                        // chkSTTien is set to match the discount kind so that TinhTien later reads
                        // the field that was just filled.
                        txtCK.Text = Convert.ToString(dtHD.Rows[0]["CK"]);
                        chkSTTien.Checked = false;
                        // The Leave handler is called directly with null arguments so its
                        // recalculation runs as if the user had left the field.
                        txtCK_Leave(null, null);
                    }
                    else if (Operators.ConditionalCompareObjectEqual(dtHD.Rows[0]["STCK"], true, false))
                    {
                        txtTienCK.Text = Convert.ToString(dtHD.Rows[0]["TienCK"]);
                        chkSTTien.Checked = true;
                        txtTienCK_Leave(null, null);
                    }
                }
            }
            else if (Operators.ConditionalCompareObjectEqual(dr["LoaiKMai"], "KMMaHang", false)) {

            }
            else if (Operators.ConditionalCompareObjectEqual(dr["LoaiKMai"], "KMTangHang", false)) {
                // xoá hết khuyến mãi cũ
                dtKhuyenMaiTangHang.Clear();

                // Builds one row per MaHang with the summed quantity of non-gift lines. Example:
                // lines A×2 and A×3 plus a gift line A×1 give a single row A = 5. An item that has
                // only gift lines gets no row.
                DataTable dtAfterKM = dtItem.Clone();
                // sau khi tính khuyến mãi thì vẫn còn lại
                foreach (DataRow dr1 in dtItem.Rows)
                {
                    // Skips a MaHang that already has a row, so repeated invoice lines are summed
                    // once rather than added again.
                    if (dtAfterKM.Select("MaHang = '" + dr1["MaHang"] + "'").Length == 0)
                    {
                        DataRow[] drItemKM = dtItem.Select("MaHang = '" + dr1["MaHang"] + "' and KhuyenMai = False");
                        if (drItemKM.Length > 0)
                        {
                            double dQty = 0;
                            for (int i = 0; i <= drItemKM.Length - 1; i++)
                            {
                                // Accumulates SoLuong across every non-gift line of this item.
                                dQty = Fields.ToDouble(Operators.AddObject(dQty, drItemKM[i]["SoLuong"]), 0);
                            }
                            DataRow dr2 = dtAfterKM.NewRow();
                            dr2["MaHang"] = dr1["MaHang"];
                            dr2["SoLuong"] = dQty;
                            dtAfterKM.Rows.Add(dr2);
                        }
                    }
                }

                // Vào csdl lấy tất hàng hóa trong bảng: Hàng hóa trong khuyến mãi
                DataTable dtGetHangHoaKMai = PrineVo.Db.FetchTable("S07S_LayChietKhauHangTangHang",
                    new object[] { "@MaKM", SqlDbType.NVarChar, dr["ID1"] });
                // Nhóm khuyến mãi cột KMai = false
                DataTable dtDetailSale = dtGetHangHoaKMai.Clone();
                // Nhóm khuyến mãi cột KMai = true
                DataTable dtDetailGift = dtGetHangHoaKMai.Clone();

                // Processes each promotion group (NhomKM) once. dtKhuyenMaiTangHang was cleared
                // above, so only rows added during this loop can make the Select skip a group.
                foreach (DataRow dr1 in dtGetHangHoaKMai.Rows)
                {
                    if (dtKhuyenMaiTangHang.Select("NhomKM = " + dr1["NhomKM"]).Length == 0)
                    {
                        // The two detail tables are reused for every group and are emptied first
                        // so that rows from one group do not carry into the next.
                        dtDetailSale.Clear();
                        dtDetailGift.Clear();

                        DataRow[] drSale = dtGetHangHoaKMai.Select("NhomKM = " + dr1["NhomKM"] + " and KMai = False");
                        for (int i = 0; i <= drSale.Length - 1; i++)
                        {
                            // ItemArray copies the values, because a DataRow cannot belong to two
                            // tables.
                            dtDetailSale.Rows.Add(drSale[i].ItemArray);
                        }
                        DataRow[] drGift = dtGetHangHoaKMai.Select("NhomKM = " + dr1["NhomKM"] + " and KMai = True");
                        for (int i = 0; i <= drGift.Length - 1; i++)
                        {
                            dtDetailGift.Rows.Add(drGift[i].ItemArray);
                        }

                        // dtAfterKM is passed by ref, so whatever the call leaves in it is what
                        // the next group sees.
                        TinhToanKhuyenMaiTangHang(ref dtAfterKM, dtDetailSale, dtDetailGift, Convert.ToInt32(dr1["NhomKM"]));

                    }
                }

                // Thêm hàng khuyến mãi vào hóa đơn
                int iKhuyenMai = 0;
                // Moves the computed gift rows into the invoice. Deleted or detached rows are
                // skipped because reading their fields throws.
                foreach (DataRow dr1 in dtKhuyenMaiTangHang.Rows)
                {
                    if (!(dr1.RowState == DataRowState.Deleted || dr1.RowState == DataRowState.Detached))
                    {
                        // If there is no open gift line (KhuyenMai=True, TrangThai=0) for this
                        // item, a new line is created; otherwise the quantity of the existing line
                        // is raised.
                        if (dtItem.Select("MaHang = '" + dr1["MaHang"] + "' and KhuyenMai=True and TrangThai = 0").Length == 0)
                        {
                            DataRow dr2 = dtItem.NewRow();
                            dr2["MaHang"] = dr1["MaHang"];
                            dr2["TenHang"] = dr1["TenHang"];
                            dr2["DVT"] = dr1["DVT"];
                            // The quantity is the promotion quantity minus the amount already
                            // given by TinhTongSLDaKhuyenMai, e.g. 3 − 1 = 2.
                            dr2["SoLuong"] = Operators.SubtractObject(dr1["SoLuong"], TinhTongSLDaKhuyenMai(Convert.ToString(dr1["MaHang"])));
                            // The price is looked up for the area in txtMaKV at the hour and
                            // minute in dtInfo Field3 when that value parses as a date, otherwise
                            // at the current time. Interaction.IIf evaluates both arguments, so
                            // both GetPrice calls run.
                            dr2["GiaBan"] = Interaction.IIf(iKhuyenMai == 0,
                                    GetPrice(dr1["MaHang"].ToString(), txtMaKV.Text, Convert.ToInt32(Information.IsDate(dtInfo.Rows[0]["Field3"]) ? Convert.ToDateTime(dtInfo.Rows[0]["Field3"]).Hour : DateTime.Now.Hour),
                                Convert.ToInt32(Information.IsDate(dtInfo.Rows[0]["Field3"]) ? Convert.ToDateTime(dtInfo.Rows[0]["Field3"]).Minute : DateTime.Now.Minute)),
                                GetPrice(dr1["MaHang"].ToString(), txtMaKV.Text, DateTime.Now.Hour, DateTime.Now.Minute));
                            dr2["GiaTruoc"] = 0;
                            dr2["GiaVon"] = 0;
                            dr2["KhuyenMai"] = true;
                            dr2["TienHang"] = Operators.MultiplyObject(dr2["SoLuong"], dr2["GiaBan"]);
                            // CK is 100% and TienCK equals TienHang, so the line is fully
                            // discounted with ThanhTien 0. For example, 2 × 30,000 gives 60,000 in
                            // both TienHang and TienCK.
                            dr2["CK"] = 100;
                            dr2["TienCK"] = Operators.MultiplyObject(dr2["SoLuong"], dr2["GiaBan"]);
                            dr2["CK2"] = 0;
                            dr2["TienCK2"] = 0;
                            dr2["ThanhTien"] = 0;
                            dr2["MaKho"] = "KBH";
                            dr2["TrangThai"] = 0;
                            dr2["STTien"] = 0;
                            dr2["STCK"] = false;
                            // Marks in the promotion row how much has been moved into the invoice.
                            dr1["SoLuongDaThemVao"] = dr1["SoLuong"];
                            dtItem.Rows.Add(dr2);
                            // The row is added first and then removed if its quantity is zero, so
                            // fully given-out items leave no empty gift line.
                            if (Operators.ConditionalCompareObjectEqual(dr2["SoLuong"], 0, false))
                                dtItem.Rows.Remove(dr2);
                        }
                        else
                        {
                            // Finds the row through Select and then IndexOf. The quantity grows by
                            // the remaining amount, e.g. existing 1 + (3 − 1) = 3.
                            DataRow dr2 = dtItem.Rows[dtItem.Rows.IndexOf(dtItem.Select("MaHang = '" + dr1["MaHang"] + "' and KhuyenMai=True and TrangThai = 0")[0])];
                            dr2["SoLuong"] = Operators.AddObject(dr2["SoLuong"], Operators.SubtractObject(dr1["SoLuong"], TinhTongSLDaKhuyenMai(Convert.ToString(dr1["MaHang"]))));
                        }
                    }
                }
            }

            // Recalculates using the current amount and service-fee modes, then saves the draft.
            // Here the after-save step gets true, whereas table switching passes false.
            TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
            LuuHoaDon_Tmp(false);
            LuuHoaDon_Tmp_AfterSave(true);
        }

        private void txtChonBan_aaKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Set on any key press in the table box, not only Enter.
            flagChonBanNhanh = true;
        }

        private void txtChonBan_aaKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Acts only on Enter, and not when the dish box already has focus.
            if (e.KeyCode != Keys.Return || txtDishID.Focused == true)
            {
                return;
            }
            // chuyển sang tb chọn hàng hoá (trỏ thìa)
            txtDishID.Focus();
            // aaValueName is matched against MaKV and aaValueCode against MaBan among the booked
            // tables; the first match is used.
            DataRow[] findStatu = GetList_BanDaDat().Select("MaKV = '" + txtChonBan.aaValueName + "' and MaBan = '" + txtChonBan.aaValueCode + "'");
            // When there is no booking, a fresh invoice is started for the chosen table, totals
            // are computed and the draft is saved straight away.
            if (findStatu.Length == 0)
            {
                NewMode();
                txtMaBan.Text = txtChonBan.aaValueCode;
                txtMaKV.Text = txtChonBan.aaValueName;
                txtAreaName.Text = txtChonBan.aaField3;
                lblCurrentBanKhuVuc.Text = txtMaBan.Text + " - " + txtAreaName.Text;
                TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
                return;
            }
            // Loads the booked invoice by its ID1.
            GetData(Convert.ToString(findStatu[0]["ID1"]), false);
            if (dtInfo.Rows.Count > 0)
            {
                Mode = Status_Form.frmEdit;
                SetDataControl();
                txtAreaName.Text = txtChonBan.aaField3;
                txtTienTraLai.Text = "0";
                SetColorTable(iTableRow, iTableCol, Convert.ToInt32(drInfo["TrangThai"]));

                // TrangThai 2 is the printed-for-payment state. Discount and service-fee fields
                // then stay editable only if LnkSuaCKSauKhiInHD is enabled, and
                // SetEnableControl(false) below locks the rest of the form.
                if (Fields.ToDouble(txtTrangThai.Text, 0) == 2)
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

                if (Fields.ToDouble(txtTrangThai.Text, 0) == 2) SetEnableControl(false, this);
                else SetEnableControl(true, this);

                // set datasource to grid
                gItem.Redraw = false;
                // Redraw is turned off around the rebind so the grid repaints once.
                // FormatGrid_Item runs after binding so its formatting applies to the new data
                // source's columns.
                gItem.DataSource = dtItem;
                FormatGrid_Item();
                gItem.Redraw = true;

                lblCurrentBanKhuVuc.Text = txtMaBan.Text + " - " + txtAreaName.Text;
            }
        }

        #region Xử lý popup

        private void LnkTachBill_LinkClicked(object sender, EventArgs e)
        {
            // Nothing is saved when there is no header or no lines. The second test also accepts
            // return lines, but dtItem must already be non-empty to get this far.
            if ((dtInfo.Rows.Count == 0 || dtItem.Rows.Count == 0))
            {
                return;
            }
            if ((Operators.CompareString(txtID1.Text, "", false) != 0) && (dtInfo.Rows.Count > 0) && (dtItem.Rows.Count > 0 | dtReturnItem.Rows.Count > 0))
            {
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
            }
        }
        private void aaReloadChungTu_aaReloadChungTu(string MaPhieu, string MaKV, string MaBan, bool isTachBill)
        {
            // Acts only for the split-bill reload.
            if (!isTachBill)
                return;
            // bReloadCT makes gTable_MouseDown skip its draft save while it reloads the currently
            // selected cell's table. It must be reset afterwards, or later clicks would also skip
            // saving.
            bReloadCT = true;
            gTable_MouseDown(null, null);
            bReloadCT = false;
        }

        private void LnkSuaPhieuTT_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
                WriteXML_PhieuThanhToan(true);
            }
            finally
            {
                // The cursor is restored in finally, so it is reset even if the write throws.
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        private void cboMaKH_aaClickAddNew(object sender, EventArgs e)
        {
            try
            {
            }
            catch
            {
            }
        }

        private void _aaRefreshKhachHang_aaRefreshKhachHang()
        {

        }
        private void LnkSuaPhieuTraMon_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            WriteXML_PhieuTraMon(true);
        }

        private void LnkSuaPhieuCheBien_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            WriteXML_PhieuCheBien(true);
        }

        private void lnkTachGopBan_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (dtItem.Rows.Count == 0)
            {
                return;
            }
            // The non-short-circuit | evaluates both emptiness tests; either missing code triggers
            // the warning.
            if (Operators.CompareString(txtMaKV.Text, "", false) == 0 | Operators.CompareString(txtMaBan.Text, "", false) == 0)
            {
                PrineVo.Views.Msg.Warning("Bạn chưa chọn bàn. Click vào lưới khu vực - bàn để chọn bàn cần chuyển.");
            }
            else
            {
                // Blocks splitting once the bill has been printed (TrangThai 2).
                if (Operators.ConditionalCompareObjectEqual(dtInfo.Rows[0]["TrangThai"], 2, false))
                {
                    PrineVo.Views.Msg.Warning("Bàn đã in thanh toán, không được phép tách món/tách bàn.");
                    return;
                }
            }
        }

        private void fTachBan_aaReloadChungTu(string MaPhieu, string MaPhieu2, string MaKV, string TenKV, string MaBan)
        {
            // After a split, the second invoice code is loaded when one is given; otherwise the
            // original is reloaded.
            if (Operators.CompareString(MaPhieu2, "", false) != 0)
            {
                GetData(MaPhieu2, true);
            }
            else
            {
                GetData(MaPhieu, true);
            }
            // Same control setup as the keyboard table path, except that the area name comes from
            // TenKV.
            if (dtInfo.Rows.Count > 0)
            {
                Mode = Status_Form.frmEdit;
                SetDataControl();
                txtAreaName.Text = TenKV;
                txtTienTraLai.Text = "0";
                SetColorTable(iTableRow, iTableCol, Convert.ToInt32(drInfo["TrangThai"]));
                if (Fields.ToDouble(txtTrangThai.Text, 0) == 2)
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
                if (Fields.ToDouble(txtTrangThai.Text, 0) == 2) SetEnableControl(false, this);
                else SetEnableControl(true, this);
                gItem.Redraw = false;
                gItem.DataSource = dtItem;
                FormatGrid_Item();
                gItem.Redraw = true;
                lblCurrentBanKhuVuc.Text = txtMaBan.Text + " - " + txtAreaName.Text;
            }
            // Refresh runs whether or not the invoice was found.
            LnkRefresh_LinkClicked(null, null);
        }



        public bool WriteXML_PhieuCheBien(bool EditPhieu = false)
        {

            return true;
        }
        public void WriteXML_PhieuTraMon(bool EditPhieu = false)
        {
        }

        public bool WriteXML_PhieuThanhToan(bool EditPhieu = false)
        {
            
            return true;
        }
        #endregion


        #region Grid Table
        private void gTable_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            // Regroups the table grid after each data refresh: node rows are inserted on changes
            // in column 2 with no aggregate (column 8, caption "{0}"). Tree.Show(1) then sets the
            // outline display level.
            gTable.Subtotal(AggregateEnum.None, 0, 2, 8, "{0}");
            gTable.Tree.Show(1);
        }


        private void gTable_Click(object sender, EventArgs e)
        {
            // Restores the selected-table highlight colour on every click.
            gTable.Styles.Highlight.BackColor = ColorBanChon;
        }

        private void gTable_MouseClick(object sender, MouseEventArgs e)
        {
            // Node rows (area headers) toggle expand/collapse; data rows are ignored.
            if (gTable.Row < 0)
                return;

            Row r = gTable.Rows[gTable.Row];
            if (!r.IsNode) return;
            if (!r.Node.Expanded)
                r.Node.Expanded = true;
            else
                r.Node.Expanded = false;
        }

        private void gTable_MouseDown(object sender, MouseEventArgs e)
        {
           
            pnlSoLuongTra.Visible = false;
            // Row 0 is the header row and node rows are area headers, so only a table cell
            // continues.
            if (gTable.Row <= 0 || gTable.Rows[gTable.Row].IsNode) return;

            // Saves the invoice of the previously selected table before loading the new one,
            // unless a split-bill reload is running.
            if (!bReloadCT && !txtID1.IsEmpty && dtInfo.Rows.Count > 0 && (dtItem.Rows.Count > 0 || dtReturnItem.Rows.Count > 0))
            {
                LuuHoaDon_Tmp(false);
                LuuHoaDon_Tmp_AfterSave(false);
            }
       
            string MaKV = gTable.GetValueString("MaKV", "");
            // The table code is taken from the clicked cell itself, while the area code comes from
            // the row's MaKV column.
            string MaBan = gTable[gTable.Row, gTable.Col].ToString();

            if (!string.IsNullOrEmpty(MaBan))
            {
                // The default time-in is now; an existing invoice overwrites it with Field3.
                lblGioVao.Text = "Giờ vào: " + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm");

                iTableCol = gTable.Col;
                iTableRow = gTable.Row;

                GetData(MaKV, MaBan);
                // No invoice exists for the table, so a new one is prepared with fresh IDs and
                // unlocked discount, tax, advance and service-fee fields.
                if (dtInfo.Rows.Count == 0)
                {
                    Mode = Status_Form.frmAdd;
                    RefreshDataControl();
                    GetID1();
                    GetID2();
                    txtMaKV.Text = Convert.ToString(gTable[gTable.Row, "MaKV"]);
                    txtMaBan.Text = Convert.ToString(gTable[gTable.Row, gTable.Col]);
                    txtAreaName.Text = Convert.ToString(gTable[gTable.Row, "TenKV"]);
                    txtCK.AllowEdit = true;
                    txtTienCK.AllowEdit = true;
                    cboThueSuat.Enabled = true;
                    txtTamUng.AllowEdit = true;
                    txtPhiPhucVu.AllowEdit = true;
                    txtTienPhiPhucVu.AllowEdit = true;
                    if (Fields.ToDouble(txtTrangThai.Text, 0) == 2) SetEnableControl(false, this);
                    else SetEnableControl(true, this);
                    txtTienTraLai.Text = "0";
                    // One blank header row is added so that later code reading dtInfo.Rows[0] and
                    // drInfo has a row; line and return tables are emptied.
                    dtInfo.Rows.Clear();
                    drInfo = dtInfo.NewRow();
                    dtInfo.Rows.Add(drInfo);
                    dtItem.Rows.Clear();
                    dtReturnInfo.Rows.Clear();
                    dtReturnItem.Rows.Clear();
                  
                }
                else if (dtInfo.Rows.Count == 1)
                {
                    // Exactly one invoice found: its header row is bound into the controls. A
                    // count above one matches neither branch and only rebinds the grid.
                    Mode = Status_Form.frmEdit;
                    txtAreaName.Text = Convert.ToString(gTable[gTable.Row, "TenKV"]);
                    drInfo = dtInfo.Rows[0];
                    UIForms.SetRowToControl(this, drInfo);
                    txtTienTraLai.Text = "0";
                    lblGioVao.Text = "Giờ vào: " + Strings.Format(drInfo["Field3"], "dd/MM/yyyy HH:mm");
                    SetColorTable(iTableRow, iTableCol, Convert.ToInt32(drInfo["TrangThai"]));
                    if (Fields.ToDouble(txtTrangThai.Text, 0) == 2)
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
                }

                // set datasource to grid
                gItem.Redraw = false;
                gItem.DataSource = dtItem;
                FormatGrid_Item();
                gItem.Redraw = true;

                // The staff combo stays disabled after any table switch.
                cboMaNVLap.Enabled = false;

                // thay đổi label hiển thị tên bàn
                lblCurrentBanKhuVuc.Text = txtMaBan.Text + " - " + txtAreaName.Text;


            }
            // Runs for every non-header click, even when the cell is empty. It refreshes the
            // change due, clears the dish picker, focuses it and resets quantity to 1.
            txtTienKhachDua_aaTextChanged(null, null);
            txtDishID.aaValueCode = "";
            txtDishID.aaText = "";
            txtDishID.Focus();
            txtQty.Text = "1";

        }
        #endregion

        #region Grid Dish
        private void gDish_AfterDataRefresh(object sender, ListChangedEventArgs e)
        {
            // Regroups the dish grid with the same node-row layout as the table grid.
            gDish.Subtotal(AggregateEnum.None, 0, 2, 8, "{0}");
            gDish.Tree.Show(1);
        }


        private void gDish_Click(object sender, EventArgs e)
        {
            // Header and group rows have no MaHang, so they are skipped.
            if (gDish.Row <= 0 || gDish.Rows[gDish.Row].IsNode) return;

            DataRow[] dr = dtListPrice.Select(Convert.ToString(Operators.AddObject(Operators.AddObject("MaHang = '", gDish[gDish.Row, "MaHang"]), "'")));
            if (dr.Length == 0)
                return;
            // Builds "code - name, " followed by one "price-list: price, " pair per entry in
            // dtPriceCol, e.g. "A01 - X, L1: 25,000, L2: 0".
            string sGiaBan = Convert.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(dr[0]["MaHang"], " - "), Operators.AddObject(dr[0]["TenHang"], ", ")));
            int i = 0;
            for (int loopTo = dtPriceCol.Rows.Count - 1; i <= loopTo; i++)
            {
                string sBG;
                // Each MaBG names a column of dtListPrice holding that list's price.
                object oGia = dr[0][Convert.ToString(dtPriceCol.Rows[i]["MaBG"])];
                // DBNull and empty values print as "0"; others are formatted with thousands
                // separators.
                if (oGia.ToString().Length == 0)
                    sBG = "0";
                else
                    sBG = Strings.Format(oGia, "#,##0");
                sGiaBan = Convert.ToString(Operators.AddObject(sGiaBan, Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(dtPriceCol.Rows[i]["TenBG_V"], ": "), sBG), ", ")));
            }

            // The header always ends with ", ", so the string has at least two characters and the
            // final trim drops the trailing separator.
            lblGia.Text = sGiaBan.Substring(0, sGiaBan.Length - 2);
        }

        private void gDish_MouseClick(object sender, MouseEventArgs e)
        {
            if (gDish.Row < 0)
                return;

            Row r = gDish.Rows[gDish.Row];
            if (!r.IsNode) return;
            if (!r.Node.Expanded)
                r.Node.Expanded = true;
            else
                r.Node.Expanded = false;
        }
        #endregion
    }
}

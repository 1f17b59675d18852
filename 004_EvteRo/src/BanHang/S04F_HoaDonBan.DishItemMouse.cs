/*
 * Handles the mouse and edit events of the dish grid (gDish) and the bill-line grid (gItem) on the
 * sales invoice form. A left double-click on a dish adds it to dtItem. If dtGoiMonNhanh lists
 * components for that dish code, each component is priced and added; otherwise the dish itself is.
 * A line is merged into an existing row only when code, TrangThai 0 and price all match; otherwise
 * a new row is built, with any per-item discount from dtChietKhauHangHoa. Clicking the Del column
 * pushes a negative quantity through ChooseMenu, and StartEdit blocks edits by column and
 * TrangThai.
 */
using TalriRo;
using System;
using System.Linq;
using System.Windows.Forms;
using static PrineVo.Views;
using System.Data;
using Microsoft.VisualBasic;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        #region  Event

        /// <summary>
        /// Runs only on a left double-click. It requires a table to be chosen first, and acts only
        /// on a data row: row 0 and group node rows are skipped.
        /// </summary>
        private void gDish_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            pnlSoLuongTra.Visible = false;
            // The non-short-circuit | evaluates all three checks. If any of ID1, area code (MaKV)
            // or table code (MaBan) is empty, only the warning is shown and nothing is added.
            if (this.txtID1.Text == "" | this.txtMaKV.Text == "" | this.txtMaBan.Text == "")
            {
                Msg.Warning("Bạn chưa chọn bàn, nhấp chuột vào bàn để chọn.");
            }
            else if (this.gDish.Row > 0 && !this.gDish.Rows[this.gDish.Row].IsNode)
            {
                string MaHang = Convert.ToString(this.gDish[this.gDish.Row, "MaHang"]);

                #region Xử lý Món gọi nhanh

                // Each matching dtGoiMonNhanh row names one component code (MaMon) and its
                // quantity. The result is kept in the drGoiMonNhanh field, and a non-empty result
                // sends control down the component path instead of the single-dish path.
                drGoiMonNhanh = dtGoiMonNhanh.Select("MaHang = '" + MaHang + "'");

                if (drGoiMonNhanh.Length > 0)
                {
                    for (int FastOrder_i = 0; FastOrder_i <= drGoiMonNhanh.Length - 1; FastOrder_i++)
                    {
                        string drGMN_MaMon = Convert.ToString(drGoiMonNhanh[FastOrder_i]["MaMon"]);
                        double GiaBan;
                        // Components are always priced at the current hour and minute for the
                        // selected area. The single-dish path below may use a time taken from
                        // dtInfo instead.
                        GiaBan = TalriRo.Fields.ToDouble(GetPrice(drGMN_MaMon, this.txtMaKV.Text,
                                           DateTime.Now.Hour, DateTime.Now.Minute));

                        // A component merges into an existing line only if MaHang matches,
                        // TrangThai is 0 and GiaBan is equal. With the same code at 20000 and a
                        // new price of 25000, no row matches and a second line is created.
                        DataRow[] draItem = dtItem.Select("MaHang = '" + drGMN_MaMon
                                          + "' and TrangThai = 0 and GiaBan = " + GiaBan + " ");
                        if (draItem.Length > 0)
                        {
                            // RowItem is a form field, so the index of the merged row stays set
                            // after this handler returns.
                            RowItem = dtItem.Rows.IndexOf(draItem[0]);  /// Lấy vị trí của hàng

                            // A merged combo component grows by the combo's SoLuong, the same
                            // amount a new line takes.
                            dtItem.Rows[RowItem]["SoLuong"] = Convert.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) + Convert.ToDouble(drGoiMonNhanh[FastOrder_i]["SoLuong"]);
                            // TienHang is recomputed from the full merged quantity, not added to.
                            // When STCK is false, TienCK follows the percentage: 20000 × 3 = 60000
                            // with CK 10 gives TienCK 6000 and ThanhTien 54000. When STCK is true,
                            // the fixed TienCK is kept and CK is re-derived: 6000 of 60000 gives
                            // CK 10.
                            double Thanhtien = TalriRo.Fields.ToDouble(Convert.ToDouble(dtItem.Rows[RowItem]["GiaBan"])
                                                 * Convert.ToDouble(dtItem.Rows[RowItem]["SoLuong"]));
                            dtItem.Rows[RowItem]["TienHang"] = Thanhtien;
                            if (Convert.ToBoolean(dtItem.Rows[RowItem]["STCK"]) == false)

                                dtItem.Rows[RowItem]["TienCK"] = Thanhtien * Convert.ToDouble(dtItem.Rows[RowItem]["CK"]) / 100;
                            else if (Thanhtien != 0)
                                dtItem.Rows[RowItem]["CK"] = Convert.ToDouble(dtItem.Rows[RowItem]["TienCK"]) * 100 / Thanhtien;

                            dtItem.Rows[RowItem]["ThanhTien"] = Thanhtien - Convert.ToDouble(dtItem.Rows[RowItem]["TienCK"]);
                        }
                        else
                        {
                            // The row is added to dtItem before its columns are filled, so every
                            // assignment below writes into a row that is already in the table.
                            drItem = dtItem.NewRow();
                            dtItem.Rows.Add(drItem);
                            drItem["ID1"] = this.txtID1.Text;
                            drItem["MaHang"] = drGMN_MaMon;
                            // TenHang is copied from the double-clicked dish row in gDish, while
                            // MaHang holds the component code.
                            drItem["TenHang"] = this.gDish[this.gDish.Row, "TenHang"];
                            // The new component line starts at the quantity listed for it in the
                            // combo, not at 1.
                            drItem["SoLuong"] = drGoiMonNhanh[FastOrder_i]["SoLuong"];
                            drItem["GiaBan"] = GiaBan;
                            drItem["GiaTruoc"] = 0;
                            drItem["GiaVon"] = 0;
                            // With CK at 0, TienCK is 0 and ThanhTien equals TienHang until the
                            // discount lookup below changes them.
                            drItem["CK"] = 0;
                            drItem["CK2"] = 0;
                            drItem["TienCK2"] = 0;
                            double Thanhtien = TalriRo.Fields.ToDouble(Convert.ToDouble(drItem["GiaBan"]) * Convert.ToDouble(drItem["SoLuong"]));
                            drItem["TienHang"] = Thanhtien;
                            drItem["TienCK"] = Thanhtien * Convert.ToDouble(drItem["CK"]) / 100;
                            drItem["ThanhTien"] = Thanhtien - Convert.ToDouble(drItem["TienCK"]);
                            // TrangThai 0 makes this line a merge target for later double-clicks
                            // at the same price.
                            drItem["MaKho"] = "KBH";
                            drItem["GhiChu"] = "";
                            drItem["TrangThai"] = 0;
                            drItem["Huy"] = 0;
                            drItem["KhuyenMai"] = 0;
                            drItem["STTien"] = 0;
                            drItem["STCK"] = 0;
                            // xét CK hàng hóa
                            if (dtChietKhauHangHoa != null)
                                if (dtChietKhauHangHoa.Select("MaHang = '" + drItem["MaHang"] + "'").Length == 1)
                                {
                                    DataRow[] drTMP = dtChietKhauHangHoa.Select("MaHang = '" + drItem["MaHang"] + "'");
                                    // A percentage discount copies CK and computes TienCK as
                                    // SoLuong × GiaBan × CK / 100, treating DBNull as 0. For
                                    // example, 2 × 25000 with CK 10 gives TienCK 5000.
                                    if (Convert.ToBoolean(drTMP[0]["STCK"]) == false)
                                    {
                                        drItem["CK"] = drTMP[0]["CK"];
                                        drItem["STCK"] = false;
                                        drItem["TienCK"] = (Convert.ToDouble(drItem["SoLuong"] == DBNull.Value ? 0 : drItem["SoLuong"])
                                                     * Convert.ToDouble(drItem["GiaBan"] == DBNull.Value ? 0 : drItem["GiaBan"])
                                                    * Convert.ToDouble(drItem["CK"] == DBNull.Value ? 0 : drItem["CK"]) / 100);
                                    }
                                    else if (Convert.ToBoolean(drTMP[0]["STCK"]) == true)
                                    {
                                        // A fixed-amount discount copies TienCK. CK is derived
                                        // only when both TienCK and SoLuong × GiaBan are non-zero:
                                        // 5000 of 2 × 25000 gives CK 10. Otherwise CK stays 0.
                                        drItem["TienCK"] = drTMP[0]["TienCK"];
                                        drItem["STCK"] = true;
                                        if (Convert.ToDouble(drItem["TienCK"]) != 0                                            &&
                                           ((Convert.ToDouble(drItem["SoLuong"] == DBNull.Value ? 0 : drItem["SoLuong"])
                                            * Convert.ToDouble(drItem["GiaBan"] == DBNull.Value ? 0 : drItem["GiaBan"])) != 0))
                                            drItem["CK"] = (Convert.ToDouble(drItem["TienCK"] == DBNull.Value ? 0 : drItem["TienCK"])
                                                                        * 100) /
                                                        (Convert.ToDouble(drItem["SoLuong"] == DBNull.Value ? 0 : drItem["SoLuong"])
                                                        * Convert.ToDouble(drItem["GiaBan"] == DBNull.Value ? 0 : drItem["GiaBan"]));
                                    }
                                    // ThanhTien is recomputed after either discount kind as
                                    // SoLuong × GiaBan minus TienCK. TienHang keeps the value set
                                    // when the row was created.
                                    drItem["ThanhTien"] = (Convert.ToDouble(drItem["SoLuong"] == DBNull.Value ? 0 : drItem["SoLuong"])
                                                         * Convert.ToDouble(drItem["GiaBan"] == DBNull.Value ? 0 : drItem["GiaBan"]))
                                                        - (Convert.ToDouble(drItem["TienCK"] == DBNull.Value ? 0 : drItem["TienCK"]));
                                }
                        }
                    }
                }
                #endregion Xử lý Món gọi nhanh
                else
                {
                    // If dtInfo has a row whose Field3 parses as a date, the price is looked up at
                    // that date's hour and minute. Otherwise, including when dtInfo is empty, the
                    // current time is used.
                    double GiaBan;
                    GiaBan = dtInfo.Rows.Count > 0 ?

                                                        (Information.IsDate(dtInfo.Rows[0]["Field3"]) ?
                                                        TalriRo.Fields.ToDouble(GetPrice(MaHang, this.txtMaKV.Text,
                                                        Convert.ToDateTime(dtInfo.Rows[0]["Field3"]).Hour,
                                                        Convert.ToDateTime(dtInfo.Rows[0]["Field3"]).Minute))
                                                            :
                                                        TalriRo.Fields.ToDouble(GetPrice(MaHang, this.txtMaKV.Text,
                                                        DateTime.Now.Hour,
                                                        DateTime.Now.Minute))
                                                        )


                                        :

                                                      TalriRo.Fields.ToDouble(GetPrice(MaHang, this.txtMaKV.Text,
                                                      DateTime.Now.Hour, DateTime.Now.Minute));

                    // The merge rule matches the component path: same code, TrangThai 0 and equal
                    // GiaBan.
                    DataRow[] draItem = dtItem.Select("MaHang = '" + MaHang + "' and TrangThai = 0 and GiaBan = " + GiaBan.ToString() + " ");
                    if (draItem.Length > 0)
                    {
                        RowItem = dtItem.Rows.IndexOf(draItem[0]);  /// Lấy vị trí của hàng

                        // Each double-click on a plain dish adds exactly 1 to the merged line.
                        // Totals and discount are then refreshed the same way as for components.
                        dtItem.Rows[RowItem]["SoLuong"] = Convert.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) + 1;
                        double Thanhtien = TalriRo.Fields.ToDouble(Convert.ToDouble(dtItem.Rows[RowItem]["GiaBan"])
                                             * Convert.ToDouble(dtItem.Rows[RowItem]["SoLuong"]));
                        dtItem.Rows[RowItem]["TienHang"] = Thanhtien;
                        if (Convert.ToBoolean(dtItem.Rows[RowItem]["STCK"]) == false)

                            dtItem.Rows[RowItem]["TienCK"] = Thanhtien * Convert.ToDouble(dtItem.Rows[RowItem]["CK"]) / 100;
                        else if (Thanhtien != 0)
                            dtItem.Rows[RowItem]["CK"] = Convert.ToDouble(dtItem.Rows[RowItem]["TienCK"]) * 100 / Thanhtien;

                        dtItem.Rows[RowItem]["ThanhTien"] = Thanhtien - Convert.ToDouble(dtItem.Rows[RowItem]["TienCK"]);
                    }
                    else
                    {
                        drItem = dtItem.NewRow();
                        dtItem.Rows.Add(drItem);
                        drItem["ID1"] = this.txtID1.Text;
                        drItem["MaHang"] = MaHang;
                        drItem["TenHang"] = this.gDish[this.gDish.Row, "TenHang"];
                        // A new plain-dish line always starts at quantity 1.
                        drItem["SoLuong"] = 1;
                        drItem["GiaBan"] = GiaBan;
                        drItem["GiaTruoc"] = 0;
                        drItem["GiaVon"] = 0;
                        drItem["CK"] = 0;
                        drItem["CK2"] = 0;
                        drItem["TienCK2"] = 0;
                        double Thanhtien = TalriRo.Fields.ToDouble(Convert.ToDouble(drItem["GiaBan"]) * Convert.ToDouble(drItem["SoLuong"]));
                        drItem["TienHang"] = Thanhtien;
                        drItem["TienCK"] = Thanhtien * Convert.ToDouble(drItem["CK"]) / 100;
                        drItem["ThanhTien"] = Thanhtien - Convert.ToDouble(drItem["TienCK"]);
                        drItem["MaKho"] = "KBH";
                        drItem["GhiChu"] = "";
                        drItem["TrangThai"] = 0;
                        drItem["Huy"] = 0;
                        drItem["KhuyenMai"] = 0;
                        drItem["STTien"] = 0;
                        drItem["STCK"] = 0;
                        // xét CK hàng hóa
                        if (dtChietKhauHangHoa != null)
                            if (dtChietKhauHangHoa.Select("MaHang = '" + drItem["MaHang"] + "'").Length == 1)
                            {
                                DataRow[] drTMP = dtChietKhauHangHoa.Select("MaHang = '" + drItem["MaHang"] + "'");
                                if (Convert.ToBoolean(drTMP[0]["STCK"]) == false)
                                {
                                    drItem["CK"] = drTMP[0]["CK"];
                                    drItem["STCK"] = false;
                                    drItem["TienCK"] = (Convert.ToDouble(drItem["SoLuong"] == DBNull.Value ? 0 : drItem["SoLuong"])
                                                 * Convert.ToDouble(drItem["GiaBan"] == DBNull.Value ? 0 : drItem["GiaBan"])
                                                * Convert.ToDouble(drItem["CK"] == DBNull.Value ? 0 : drItem["CK"]) / 100);
                                }
                                else if (Convert.ToBoolean(drTMP[0]["STCK"]) == true)
                                {
                                    drItem["TienCK"] = drTMP[0]["TienCK"];
                                    drItem["STCK"] = true;
                                    if (Convert.ToDouble(drItem["TienCK"]) != 0 &&
                                       ((Convert.ToDouble(drItem["SoLuong"] == DBNull.Value ? 0 : drItem["SoLuong"])
                                        * Convert.ToDouble(drItem["GiaBan"] == DBNull.Value ? 0 : drItem["GiaBan"])) != 0))
                                        drItem["CK"] = (Convert.ToDouble(drItem["TienCK"] == DBNull.Value ? 0 : drItem["TienCK"])
                                                                    * 100) /
                                                    (Convert.ToDouble(drItem["SoLuong"] == DBNull.Value ? 0 : drItem["SoLuong"])
                                                    * Convert.ToDouble(drItem["GiaBan"] == DBNull.Value ? 0 : drItem["GiaBan"]));
                                }
                                drItem["ThanhTien"] = (Convert.ToDouble(drItem["SoLuong"] == DBNull.Value ? 0 : drItem["SoLuong"])
                                                     * Convert.ToDouble(drItem["GiaBan"] == DBNull.Value ? 0 : drItem["GiaBan"]))
                                                    - (Convert.ToDouble(drItem["TienCK"] == DBNull.Value ? 0 : drItem["TienCK"]));
                            }
                    }
                }

                // After any add or merge, totals are recalculated using the two checkbox flags,
                // then the two temp-invoice save calls run in this order.
                this.TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
                this.LuuHoaDon_Tmp(false);
                this.LuuHoaDon_Tmp_AfterSave(false);
                // When flagChonBanNhanh is set, the table is recoloured using txtTrangThai parsed
                // as an integer. The flag is then cleared, so only the first dish added after it
                // was set triggers this. A non-numeric txtTrangThai makes Convert.ToInt32 throw.
                if (flagChonBanNhanh == true)
                {
                    this.ToMau01BanTrenLuoi(this.txtMaKV.Text, this.txtMaBan.Text, Convert.ToInt32(txtTrangThai.Text));
                    flagChonBanNhanh = false;
                }
            }
        }

        /// <summary>
        /// Only right-clicks are handled. If the click lands on a cell in a row that is not
        /// selected, that row becomes the current row, so actions on the current row then use the
        /// clicked row.
        /// </summary>
        private void gDish_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            C1.Win.C1FlexGrid.HitTestInfo hit = this.gDish.HitTest(e.X, e.Y);
            if (hit.Type == C1.Win.C1FlexGrid.HitTestTypeEnum.Cell && this.gDish.Rows[hit.Row].Selected == false)
                this.gDish.Row = hit.Row;
        }

        /// <summary>
        /// Continues only when the clicked column is Del (compared case-insensitively),
        /// btnChoTraMon is enabled, and the row's MaHang is neither TienGio nor TienGio2. Any other
        /// click returns at once.
        /// </summary>
        private void gItem_MouseClick(object sender, MouseEventArgs e)
        {
            if (!(this.gItem.Cols[this.gItem.Col].Name.ToLower() == "Del".ToLower() &&
                        (btnChoTraMon.Enabled && Convert.ToString(this.gItem[this.gItem.Row, "MaHang"]) != "TienGio"
                        && Convert.ToString(this.gItem[this.gItem.Row, "MaHang"]) != "TienGio2")))
                return;
            // Answering No cancels the removal and leaves the line unchanged.
            if (Msg.Question("Bạn có chắc muốn xóa hàng hóa: " + this.gItem[this.gItem.Row, "MaHang"] + " ?") == DialogResult.No) return;

            // The line is removed by sending its code through ChooseMenu with the negated
            // quantity: SoLuong 3 becomes txtQty "-3". Text "a" and auto-filter off are set before
            // ChooseMenu runs.
            txtDishID.aaValueCode = Convert.ToString(this.gItem[this.gItem.Row, "MaHang"]);
            txtDishID.aaText = "a";
            txtDishID.aaAutoFilter = false;
            txtQty.Text = Convert.ToString(-Convert.ToDecimal(this.gItem[this.gItem.Row, "SoLuong"]));
            ChooseMenu();
            // These values are restored after ChooseMenu so the next normal entry starts from an
            // empty code, auto-filter on and quantity 1.
            txtDishID.aaText = string.Empty;
            txtDishID.aaAutoFilter = true;
            txtQty.Text = "1";
        }

        /// <summary>
        /// Cancelling e stops the cell editor from opening. Row 0 or no current row returns with
        /// editing allowed.
        /// </summary>
        private void gItem_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (this.gItem.Row <= 0) return;
            #region GiaBan

            if (this.gItem.Cols[this.gItem.Col].Name.ToLower() == "GiaBan".ToLower())
            {
                // GiaBan can be edited only while the line's price is 0 and TrangThai is not 2. A
                // line already priced at 15000 cannot be edited.
                if (Convert.ToBoolean(Convert.ToDouble(this.gItem[this.gItem.Row, "GiaBan"]) != 0 || Convert.ToInt32(this.gItem[this.gItem.Row, "TrangThai"]) == 2))
                    e.Cancel = true;
            }
            #endregion

            #region soluong
            // Quantity is locked when TrangThai is 1 or 2, and on the TienGio and TienGio2 lines,
            // whose codes are compared case-insensitively.
            if (this.gItem.Cols[this.gItem.Col].Name.ToLower() == "SoLuong".ToLower() &&
            Convert.ToBoolean(Convert.ToInt32(this.gItem[this.gItem.Row, "TrangThai"]) == 2 ||
            Convert.ToInt32(this.gItem[this.gItem.Row, "TrangThai"]) == 1 || (this.gItem[this.gItem.Row, "MaHang"].ToString().ToLower() == "TienGio".ToLower()) ||
            (this.gItem[this.gItem.Row, "MaHang"].ToString().ToLower() == "TienGio2".ToLower())
            ))
                e.Cancel = true;
            #endregion

            #region CK

            // The CK percentage is locked only when TrangThai is 2.
            if (this.gItem.Cols[this.gItem.Col].Name.ToLower() == "CK".ToLower() && Convert.ToInt32(this.gItem[this.gItem.Row, "TrangThai"]) == 2)
                e.Cancel = true;
            #endregion

            #region ThanhToan

            // The TienCK amount is locked under the same TrangThai 2 rule as CK, so a line in that
            // state accepts neither kind of discount edit.
            if (this.gItem.Cols[this.gItem.Col].Name.ToLower() == "TienCK".ToLower() && Convert.ToInt32(this.gItem[this.gItem.Row, "TrangThai"]) == 2)
                e.Cancel = true;
            #endregion
        }
        #endregion

    }
}

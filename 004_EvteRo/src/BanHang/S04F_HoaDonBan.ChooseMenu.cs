/*
 * Applies one order-entry line to the selected table's bill, which is held in memory. A positive
 * quantity orders the chosen dish, or each component that dtGoiMonNhanh lists for it. A negative
 * quantity takes quantity back from an existing dtItem line, and the code handles lines with
 * TrangThai 0, 1 or 2. Status 0 lines are simply reduced; status 1 and 2 lines also need an
 * enabled permission control, and they record the taken-back quantity in dtReturnItem under one
 * header row in dtReturnInfo. Unless a check returns early, the method then runs TinhTien and the
 * two LuuHoaDon_Tmp steps in that order, and it resets the bill and the table colour once no item
 * or return rows remain.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using TalriRo;
using PrineVo;
using static PrineVo.Views;

namespace EvteRo.BanHang
{
    public partial class S04F_HoaDonBan : Form
    {
        /// <summary>
        /// Takes all input from form controls (txtID1, txtMaKV, txtMaBan, txtDishID, txtQty) and
        /// changes the form's DataTables in place. Problems are reported only through Msg.Warning,
        /// and every check that fails before the first write leaves the tables unchanged.
        /// </summary>
        void ChooseMenu()
        {
            // Two item codes, compared case-insensitively, end the call at once, with no warning,
            // no table change and no recalculation or save. The single | evaluates both
            // comparisons.
            if (txtDishID.aaValueCode.ToLower() == "TienGio".ToLower()
                | txtDishID.aaValueCode.ToLower() == "TienGio2".ToLower())
            {             
                return;
            }
            //Kiểm tra đã chọn bàn hay chưa...
            if (txtID1.Text == "" | txtMaKV.Text == "" | txtMaBan.Text == "")
            {
                // An empty ID1, area code or table code stops the call here, before any dish
                // lookup.
                Msg.Warning("Bạn chưa chọn bàn, nhấp chuột vào bàn để chọn!");
                return;
            }
            //Công món
            if (txtDishID.aaText.Trim().Length == 0
                || dtNhomHangHangHoa.Select("MaHang='" + txtDishID.aaValueCode + "'").Length == 0
                || Fields.ToDouble(txtQty.Text) == 0)
            {
                // These cases are ignored silently: a blank dish text, a code not found in
                // dtNhomHangHangHoa, or a quantity that converts to zero. After this, the sign of
                // txtQty picks the branch: negative takes quantity back, positive orders.
                return;
            }
            if (txtID1.Text == "")
            {
                Msg.Warning("Bạn chưa chọn bàn, nhấp chuột vào bàn để chọn.");
                return;
            }

            // Negative quantity reduces an existing line of this dish. The three selects split its
            // lines by TrangThai, and the first non-empty group wins in the order 0, 1, 2, so
            // unprinted quantity is taken back before printed quantity. Only the first row of the
            // winning group is touched, even if it holds several rows, for example two status 0
            // rows at different prices. Select skips rows already marked Deleted.
            if (Fields.ToDouble(txtQty.Text) < 0)
            {
                DataRow[] drDaChBaoBan = dtItem.Select("MaHang = '" + txtDishID.aaValueCode + "' and TrangThai = 0");
                DataRow[] drDaBaoBan = dtItem.Select("MaHang = '" + txtDishID.aaValueCode + "' and TrangThai = 1");
                DataRow[] drDaInHoaDon = dtItem.Select("MaHang = '" + txtDishID.aaValueCode + "' and TrangThai = 2");
                if (drDaChBaoBan.Length != 0)
                {
                    // Status 0 branch: no return record is written, and the line is shrunk
                    // directly. RowItem is kept on the form rather than as a local, and the
                    // following lines reach the row through this index into dtItem.Rows.
                    RowItem = dtItem.Rows.IndexOf(drDaChBaoBan[0]);
                    // The 0.001 margin absorbs floating-point error in the stored quantity.
                    // Example: a line of 2 with txtQty -2 passes, because 2 > 2.001 is false, and
                    // the line is deleted below. With txtQty -3 the return is refused and focus
                    // goes back to the quantity box.
                    if (Math.Abs(Fields.ToDouble(txtQty.Text)) > Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) + 0.001)
                    {
                        Msg.Warning("Số lượng nhập trả không được lớn hơn số lượng hiện có (Chưa in chế biến & hóa đơn).");
                        txtQty.Focus();
                        return;
                    }
                    // Adding the negative txtQty lowers the quantity, e.g. 5 + (-2) = 3. The money
                    // columns are then derived again from the new quantity, in the order TienHang,
                    // discount, ThanhTien.
                    dtItem.Rows[RowItem]["SoLuong"] = Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) + Fields.ToDouble(txtQty.Text);
                    dtItem.Rows[RowItem]["TienHang"] =
                        (Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) * Fields.ToDouble(dtItem.Rows[RowItem]["GiaBan"]));
                    // STCK chooses which discount value stays fixed. When false, CK is a
                    // percentage and TienCK follows it: TienHang 90000 at CK 10 gives TienCK 9000.
                    // When true, TienCK is a fixed amount and CK is recomputed from it: TienCK
                    // 9000 over TienHang 60000 gives CK 15.
                    if (Convert.ToBoolean(dtItem.Rows[RowItem]["STCK"]) == false) dtItem.Rows[RowItem]["TienCK"] = ((Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"]) * Fields.ToDouble(dtItem.Rows[RowItem]["CK"])) / 100);
                    else dtItem.Rows[RowItem]["CK"] = ((Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"]) * 100) / Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"]));
                    // ThanhTien is the line total after discount, e.g. 90000 - 9000 = 81000 in the
                    // first example above.
                    dtItem.Rows[RowItem]["ThanhTien"] =
                        (Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"]) - Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"]));
                    // A quantity of zero or less removes the line. DataRow.Delete drops a row
                    // added since the last AcceptChanges outright, but a row loaded before stays
                    // in Rows, marked Deleted.
                    if (Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) <= 0) dtItem.Rows[RowItem].Delete();
                }
                else if (drDaBaoBan.Length != 0)
                {
                    // Status 1 branch. The return goes ahead only while LnkTraMonInCheBien is
                    // enabled, so that control's Enabled state acts as the permission check; the
                    // message says the logged-in user lacks the right to return items.
                    if (!LnkTraMonInCheBien.Enabled)
                    {
                        Msg.Warning("User đăng nhập không đủ quyền để trả hàng.");
                        txtQty.Focus();
                        return;
                    }
                    RowItem = dtItem.Rows.IndexOf(drDaBaoBan[0]);
                    // Uses the same 0.001 margin as the status 0 branch, checked against this
                    // status 1 line's quantity.
                    if (Math.Abs(Fields.ToDouble(txtQty.Text)) > Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) + 0.001)
                    {
                        Msg.Warning("Số lượng nhập trả không được lớn hơn số lượng đã in Chế biến.");
                        txtQty.Focus();
                        return;
                    }
                    //Thêm vào trả hàng...
                    DataRow[] drNewReturnItem = dtReturnItem.Select("MaHang = '" + txtDishID.aaValueCode + "' and TrangThai = 1 and Field1 = 1");
                    // Return rows are matched on dish, status 1 and Field1 = 1. Repeated returns
                    // of the same dish at this status therefore add up in one dtReturnItem row
                    // instead of adding more rows.
                    if (drNewReturnItem.Length == 0)
                    {
                        // The row is added to dtReturnItem before its columns are filled. It
                        // stores the quantity as a positive number (Math.Abs), priced at the
                        // status 1 line's GiaBan, with no discount, so ThanhTien equals TienHang.
                        // Field1 = 1 is the marker the select above looks for, Field2 takes the
                        // current time, and TrangThai is copied from the source line.
                        drReturnItem = dtReturnItem.NewRow();
                        dtReturnItem.Rows.Add(drReturnItem);
                        drReturnItem["ID1"] = txtID1.Text;
                        drReturnItem["MaHang"] = txtDishID.aaValueCode;
                        drReturnItem["SoLuong"] = Math.Abs(Fields.ToDouble(txtQty.Text));
                        drReturnItem["GiaBan"] = drDaBaoBan[0]["GiaBan"];
                        drReturnItem["GiaVon"] = 0;
                        drReturnItem["GiaTruoc"] = 0;
                        drReturnItem["KhuyenMai"] = 0;
                        drReturnItem["TienHang"] = (Fields.ToDouble(drReturnItem["SoLuong"]) * Fields.ToDouble(drReturnItem["GiaBan"]));
                        drReturnItem["CK"] = 0;
                        drReturnItem["TienCK"] = 0;
                        drReturnItem["CK2"] = 0;
                        drReturnItem["TienCK2"] = 0;
                        drReturnItem["ThanhTien"] = drReturnItem["TienHang"];
                        drReturnItem["MaKho"] = "KBH";
                        drReturnItem["Huy"] = 0;
                        drReturnItem["TrangThai"] = drDaBaoBan[0]["TrangThai"];
                        drReturnItem["Field1"] = 1;
                        drReturnItem["Field2"] = DateTime.Now;
                    }
                    else if (drNewReturnItem.Length != 0)
                    {
                        // For an existing return row, the absolute quantity is added and TienHang
                        // and ThanhTien are derived again from its stored GiaBan. Example: 1
                        // already returned at 40000, then txtQty -2, gives SoLuong 3 and TienHang
                        // 120000.
                        RowReturnItem = dtReturnItem.Rows.IndexOf(drNewReturnItem[0]);
                        dtReturnItem.Rows[RowReturnItem]["SoLuong"] = Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"]) + Math.Abs(Fields.ToDouble(txtQty.Text));
                        dtReturnItem.Rows[RowReturnItem]["TienHang"] =
                            (Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"]) * Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["GiaBan"]));
                        dtReturnItem.Rows[RowReturnItem]["ThanhTien"] = dtReturnItem.Rows[RowReturnItem]["TienHang"];
                    }
                    //Thông tin trả hàng...
                    if (dtReturnInfo.Rows.Count == 0)
                    {
                        // A header row is created here only when dtReturnInfo is empty, filled
                        // from the form's current IDs, dates, staff, customer and tax selections.
                        // Its TienHang and TongTien are the sum of TienHang over all of
                        // dtReturnItem, not only this dish. Fees, discounts and the advance start
                        // at zero.
                        drReturnInfo = dtReturnInfo.NewRow();
                        dtReturnInfo.Rows.Add(drReturnInfo);
                        drReturnInfo["ID1"] = txtID1.Text;
                        drReturnInfo["ID2"] = txtID2.Text;
                        drReturnInfo["NgayLap"] = dtpNgayLap.Value;
                        drReturnInfo["NgayHT"] = dtpNgayHT.Value;
                        drReturnInfo["MaNVLap"] = cboMaNVLap.SelectedValue;
                        drReturnInfo["NVPVu"] = cboNVPVu.SelectedValue;
                        drReturnInfo["NVchonMon"] = cboNVChonMon.SelectedValue;
                        drReturnInfo["MaKH"] = cboMaKH.SelectedValue;

                        drReturnInfo["ThueSuat"] = cboThueSuat.SelectedValue;
                        drReturnInfo["ChiPhi"] = 0;
                        drReturnInfo["SiLe"] = 1;

                        drReturnInfo["TienHang"] = DataUtil.Sum_Col(dtReturnItem, "TienHang");
                        drReturnInfo["CK"] = 0;
                        drReturnInfo["TienCK"] = 0;
                        drReturnInfo["TienThue"] = 0;
                        drReturnInfo["PhiPhucVu"] = 0;
                        drReturnInfo["TienPhiPhucVu"] = 0;
                        drReturnInfo["TamUng"] = 0;
                        drReturnInfo["TongTien"] = DataUtil.Sum_Col(dtReturnItem, "TienHang");
                        drReturnInfo["Huy"] = 0;
                        drReturnInfo["MaKV"] = txtMaKV.Text;
                        drReturnInfo["MaBan"] = txtMaBan.Text;
                    }
                    else
                    {
                        // Later returns only refresh the two totals from dtReturnItem and the
                        // table location; the header's other columns keep the values they were
                        // first given.
                        dtReturnInfo.Rows[0]["TienHang"] = DataUtil.Sum_Col(dtReturnItem, "TienHang");
                        dtReturnInfo.Rows[0]["TongTien"] = DataUtil.Sum_Col(dtReturnItem, "TienHang");
                        dtReturnInfo.Rows[0]["MaKV"] = txtMaKV.Text;
                        dtReturnInfo.Rows[0]["MaBan"] = txtMaBan.Text;
                    }

                    // With the return recorded, the status 1 line itself is reduced by the entered
                    // quantity, in the same way as in the status 0 branch.
                    dtItem.Rows[RowItem]["SoLuong"] = Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) + Fields.ToDouble(txtQty.Text);
                    dtItem.Rows[RowItem]["TienHang"] =
                        (Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) * Fields.ToDouble(dtItem.Rows[RowItem]["GiaBan"]));
                    // In this branch TienCK is always derived from the CK percentage, whatever
                    // STCK holds. Example: 3 at 40000 with CK 5 gives TienCK 6000 and ThanhTien
                    // 114000.
                    dtItem.Rows[RowItem]["TienCK"] = ((Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) * Fields.ToDouble(dtItem.Rows[RowItem]["GiaBan"])) * Fields.ToDouble(dtItem.Rows[RowItem]["CK"])) / 100;
                    dtItem.Rows[RowItem]["ThanhTien"] =
                        (Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"]) - Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"]));
                    if (Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) <= 0) dtItem.Rows[RowItem].Delete();
                }
                else if (drDaInHoaDon.Length != 0)
                {
                    // Status 2 branch, reached only when the dish has no status 0 or 1 line. It
                    // follows the status 1 branch, but permission comes from btnChoTraMon being
                    // enabled, and return rows are matched and created with TrangThai 2.
                    if (!btnChoTraMon.Enabled)
                    {
                        Msg.Warning("User đăng nhập không đủ quyền để trả hàng.");
                        txtQty.Focus();
                        return;
                    }
                    RowItem = dtItem.Rows.IndexOf(drDaInHoaDon[0]);
                    // Checked against this status 2 line's quantity, with the same 0.001 margin.
                    if (Math.Abs(Fields.ToDouble(txtQty.Text)) > Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) + 0.001)
                    {
                        Msg.Warning("Số lượng nhập trả không được lớn hơn số lượng đã in Hóa đơn.");
                        txtQty.Focus();
                        return;
                    }
                    //Thêm vào trả hàng...
                    DataRow[] drNewReturnItem = dtReturnItem.Select("MaHang = '" + txtDishID.aaValueCode + "' and TrangThai = 2 and Field1 = 1");
                    // The matching key includes status 2, so returns taken from status 1 and
                    // status 2 lines of the same dish stay in separate dtReturnItem rows.
                    if (drNewReturnItem.Length == 0)
                    {
                        drReturnItem = dtReturnItem.NewRow();
                        dtReturnItem.Rows.Add(drReturnItem);
                        drReturnItem["ID1"] = txtID1.Text;
                        drReturnItem["MaHang"] = txtDishID.aaValueCode;
                        drReturnItem["SoLuong"] = Math.Abs(Fields.ToDouble(txtQty.Text));
                        drReturnItem["GiaBan"] = drDaInHoaDon[0]["GiaBan"];
                        drReturnItem["GiaVon"] = 0;
                        drReturnItem["GiaTruoc"] = 0;
                        drReturnItem["KhuyenMai"] = 0;
                        drReturnItem["TienHang"] = (Fields.ToDouble(drReturnItem["SoLuong"]) * Fields.ToDouble(drReturnItem["GiaBan"]));
                        drReturnItem["CK"] = 0;
                        drReturnItem["TienCK"] = 0;
                        drReturnItem["CK2"] = 0;
                        drReturnItem["TienCK2"] = 0;
                        drReturnItem["ThanhTien"] = drReturnItem["TienHang"];
                        drReturnItem["MaKho"] = "KBH";
                        drReturnItem["Huy"] = 0;
                        drReturnItem["TrangThai"] = drDaInHoaDon[0]["TrangThai"];
                        drReturnItem["Field1"] = 1;
                        drReturnItem["Field2"] = DateTime.Now;
                    }
                    else if (drNewReturnItem.Length != 0)
                    {
                        RowReturnItem = dtReturnItem.Rows.IndexOf(drNewReturnItem[0]);
                        dtReturnItem.Rows[RowReturnItem]["SoLuong"] = Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"]) + Math.Abs(Fields.ToDouble(txtQty.Text));
                        dtReturnItem.Rows[RowReturnItem]["TienHang"] =
                            (Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"]) * Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["GiaBan"]));
                        dtReturnItem.Rows[RowReturnItem]["ThanhTien"] = dtReturnItem.Rows[RowReturnItem]["TienHang"];
                    }
                    //Thông tin trả hàng...
                    if (dtReturnInfo.Rows.Count == 0)
                    {
                        // Header handling matches the status 1 branch; whichever return branch
                        // runs first on an empty dtReturnInfo creates the header row.
                        drReturnInfo = dtReturnInfo.NewRow();
                        dtReturnInfo.Rows.Add(drReturnInfo);
                        drReturnInfo["ID1"] = txtID1.Text;
                        drReturnInfo["ID2"] = txtID2.Text;
                        drReturnInfo["NgayLap"] = dtpNgayLap.Value;
                        drReturnInfo["NgayHT"] = dtpNgayHT.Value;
                        drReturnInfo["MaNVLap"] = cboMaNVLap.SelectedValue;
                        drReturnInfo["NVPVu"] = cboNVPVu.SelectedValue;
                        drReturnInfo["NVchonMon"] = cboNVChonMon.SelectedValue;
                        drReturnInfo["MaKH"] = cboMaKH.SelectedValue;

                        drReturnInfo["ThueSuat"] = cboThueSuat.SelectedValue;
                        drReturnInfo["ChiPhi"] = 0;
                        drReturnInfo["SiLe"] = 1;

                        drReturnInfo["TienHang"] = DataUtil.Sum_Col(dtReturnItem, "TienHang");
                        drReturnInfo["CK"] = 0;
                        drReturnInfo["TienCK"] = 0;
                        drReturnInfo["TienThue"] = 0;
                        drReturnInfo["PhiPhucVu"] = 0;
                        drReturnInfo["TienPhiPhucVu"] = 0;
                        drReturnInfo["TamUng"] = 0;
                        drReturnInfo["TongTien"] = DataUtil.Sum_Col(dtReturnItem, "TienHang");
                        drReturnInfo["Huy"] = 0;
                        drReturnInfo["MaKV"] = txtMaKV.Text;
                        drReturnInfo["MaBan"] = txtMaBan.Text;
                    }
                    else
                    {
                        dtReturnInfo.Rows[0]["TienHang"] = DataUtil.Sum_Col(dtReturnItem, "TienHang");
                        dtReturnInfo.Rows[0]["TongTien"] = DataUtil.Sum_Col(dtReturnItem, "TienHang");
                        dtReturnInfo.Rows[0]["MaKV"] = txtMaKV.Text;
                        dtReturnInfo.Rows[0]["MaBan"] = txtMaBan.Text;
                    }

                    dtItem.Rows[RowItem]["SoLuong"] = Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) + Fields.ToDouble(txtQty.Text);
                    dtItem.Rows[RowItem]["TienHang"] =
                        (Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) * Fields.ToDouble(dtItem.Rows[RowItem]["GiaBan"]));
                    // Unlike the status 1 branch, this update follows STCK, as the status 0 branch
                    // does.
                    if (Convert.ToBoolean(dtItem.Rows[RowItem]["STCK"]) == false) dtItem.Rows[RowItem]["TienCK"] = ((Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"]) * Fields.ToDouble(dtItem.Rows[RowItem]["CK"])) / 100);
                    else dtItem.Rows[RowItem]["CK"] = ((Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"]) * 100) / Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"]));
                    dtItem.Rows[RowItem]["ThanhTien"] =
                        (Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"]) - Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"]));
                    if (Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"]) <= 0) dtItem.Rows[RowItem].Delete();
                }
            }
            else if (Fields.ToDouble(txtQty.Text) > 0)
            {
                //Chọn món
                string MaHang = txtDishID.aaValueCode;
                // Positive quantity. dtGoiMonNhanh lists, for each ordered code, the component
                // codes (MaMon) and the quantity of each to add, and drGoiMonNhanh is kept on the
                // form. When the code has entries, each component is added with its own listed
                // quantity; txtQty only has to be positive, and its value is not used on this
                // path.
                drGoiMonNhanh = dtGoiMonNhanh.Select("MaHang = '" + MaHang + "'");
                if (drGoiMonNhanh.Length != 0)
                {
                    int i;
                    for (i = 0; i <= drGoiMonNhanh.Length - 1; i++)
                    {
                        //FIX Lỗi chúng tình trạng khi gọi nhiều món sẽ không nhận giờ sinh tố
                        string MaMon = Convert.ToString(drGoiMonNhanh[i]["MaMon"]);

                        // Gia is computed inside the loop, so each component is priced separately.
                        double Gia;

                        #region ĐỊNH LẠI CÁCH LẤY GIÁ GIỜ VÀNG
                        // The price time is the bill header's Field3 when that value parses as a
                        // date, otherwise the current clock. Only the hour and minute reach
                        // GetPrice, together with the area code. Example: with Field3 at 14:35,
                        // every later component is priced as of 14:35, however late it is added.
                        if (dtInfo.Rows.Count > 0)
                            if (Information.IsDate(dtInfo.Rows[0]["Field3"]))
                                Gia = Fields.ToDouble(GetPrice(MaMon, this.txtMaKV.Text, Convert.ToDateTime(dtInfo.Rows[0]["Field3"]).Hour, Convert.ToDateTime(dtInfo.Rows[0]["Field3"]).Minute));
                            else Gia = Fields.ToDouble(GetPrice(MaMon, this.txtMaKV.Text, DateTime.Now.Hour, DateTime.Now.Minute));
                        else Gia =  Fields.ToDouble(GetPrice(MaMon, this.txtMaKV.Text, DateTime.Now.Hour, DateTime.Now.Minute));
                        #endregion

                        // A status 0 line is merged into only when both the code and GiaBan match,
                        // so a price that changed with the time of day starts a new line. An
                        // existing line at 30000 plus a new price of 25000 leaves two rows.
                        DataRow[] drExists = dtItem.Select("MaHang = '" + MaMon + "' and TrangThai = 0 and GiaBan = " + Gia + " ");
                        if (drExists.Length == 0)
                        {
                            // New lines start at status 0 with no discount. TenHang takes the name
                            // shown in txtDishID for the ordered code, not a name looked up for
                            // the component.
                            drItem = dtItem.NewRow();
                            dtItem.Rows.Add(drItem);
                            drItem["ID1"] = txtID1.Text;
                            drItem["MaHang"] = MaMon;
                            drItem["TenHang"] = txtDishID.aaValueName;
                            drItem["SoLuong"] = drGoiMonNhanh[i]["SoLuong"];
                            drItem["GiaBan"] = Gia;
                            drItem["GiaTruoc"] = 0;
                            drItem["GiaVon"] = 0;
                            drItem["KhuyenMai"] = 0;
                            drItem["TienHang"] = (Fields.ToDouble(drItem["SoLuong"]) * Fields.ToDouble(drItem["GiaBan"]));
                            drItem["CK"] = 0;
                            drItem["TienCK"] = 0;
                            drItem["CK2"] = 0;
                            drItem["TienCK2"] = 0;
                            drItem["ThanhTien"] = drItem["TienHang"];
                            drItem["MaKho"] = "KBH";
                            drItem["TrangThai"] = 0;
                            drItem["STTien"] = 0;
                            drItem["STCK"] = 0;
                            drItem["Huy"] = 0;

                            //Áp dụng CK kHI NHẬP HÀNG HÓA...
                            if (dtChietKhauHangHoa != null && dtChietKhauHangHoa.Select($"MaHang = '{drItem["MaHang"]}'").Length == 1)
                            {
                                // An item discount from dtChietKhauHangHoa is applied only to a
                                // newly created line, and only when exactly one row matches its
                                // code. Merged lines keep whatever discount they already have.
                                DataRow[] drCk = dtChietKhauHangHoa.Select($"MaHang = '{drItem["MaHang"]}'");
                                // When STCK is false, the percentage is copied and the amount
                                // derived from it: 2 x 50000 at CK 10 gives TienCK 10000.
                                if (Convert.ToBoolean(drCk[0]["STCK"]) == false)
                                {
                                    drItem["CK"] = drCk[0]["CK"];
                                    drItem["STCK"] = false;
                                    drItem["TienCK"] = (CoreCols.GetDouble("SoLuong", drItem) * CoreCols.GetDouble("GiaBan", drItem) * CoreCols.GetDouble("CK", drItem)) / 100;
                                }
                                else if (Convert.ToBoolean(drCk[0]["STCK"]) == true)
                                {
                                    // When STCK is true, a fixed TienCK is copied, and CK is
                                    // derived only when both TienCK and SoLuong x GiaBan are
                                    // non-zero, which keeps the division off zero. Example: TienCK
                                    // 10000 on 100000 gives CK 10.
                                    drItem["TienCK"] = drCk[0]["TienCK"];
                                    drItem["STCK"] = true;
                                    if (Fields.ToDouble(drItem["TienCK"]) != 0 && (CoreCols.GetDouble("SoLuong", drItem) * CoreCols.GetDouble("GiaBan", drItem)) != 0)
                                        drItem["CK"] = (CoreCols.GetDouble("TienCK", drItem) * 100) / (CoreCols.GetDouble("SoLuong", drItem) * CoreCols.GetDouble("GiaBan", drItem));
                                }
                                // ThanhTien is recomputed as quantity times price minus TienCK,
                                // e.g. 100000 - 10000 = 90000; TienHang keeps the value set above.
                                drItem["ThanhTien"] = (CoreCols.GetDouble("SoLuong", drItem) * CoreCols.GetDouble("GiaBan", drItem)) - CoreCols.GetDouble("TienCK", drItem);
                            }
                        }
                        else if (drExists.Length != 0)
                        {
                            // Merging adds the component's listed quantity and derives the money
                            // columns again, with the same STCK rule as the status 0 return
                            // branch.
                            RowItem = dtItem.Rows.IndexOf(drExists[0]);
                            drItem = dtItem.Rows[RowItem];
                            drItem["SoLuong"] = Fields.ToDouble(drItem["SoLuong"]) + Fields.ToDouble(drGoiMonNhanh[i]["SoLuong"]);
                            drItem["TienHang"] = (Fields.ToDouble(drItem["SoLuong"]) * Fields.ToDouble(drItem["GiaBan"]));
                            if (Convert.ToBoolean(drItem["STCK"]) == false) drItem["TienCK"] = ((Fields.ToDouble(drItem["TienHang"]) * Fields.ToDouble(drItem["CK"])) / 100);
                            else drItem["CK"] = ((Fields.ToDouble(drItem["TienCK"]) * 100) / Fields.ToDouble(drItem["TienHang"]));
                            drItem["ThanhTien"] = (Fields.ToDouble(drItem["TienHang"]) - Fields.ToDouble(drItem["TienCK"]));
                        }
                    }
                }
                else
                {
                    //FIX Lỗi chúng tình trạng khi gọi nhiều món sẽ không nhận giờ sinh tố
                    string MaMon2 = Convert.ToString(txtDishID.aaValueCode);

                    // With no dtGoiMonNhanh entry, the ordered code itself is added. The pricing
                    // time and the code-plus-price merge rule are the same as on the component
                    // path.
                    double Gia;

                    #region ĐỊNH LẠI CÁCH LẤY GIÁ GIỜ VÀNG
                    if (dtInfo.Rows.Count > 0)
                        if (Information.IsDate(dtInfo.Rows[0]["Field3"]))
                            Gia = Fields.ToDouble(GetPrice(MaMon2, this.txtMaKV.Text, Convert.ToDateTime(dtInfo.Rows[0]["Field3"]).Hour, Convert.ToDateTime(dtInfo.Rows[0]["Field3"]).Minute));
                        else Gia = Fields.ToDouble(GetPrice(MaMon2, this.txtMaKV.Text, DateTime.Now.Hour, DateTime.Now.Minute));
                    else Gia = Fields.ToDouble(GetPrice(MaMon2, this.txtMaKV.Text, DateTime.Now.Hour, DateTime.Now.Minute));
                    #endregion

                    DataRow[] drExists = dtItem.Select("MaHang = '" + txtDishID.aaValueCode + "' and TrangThai = 0 and GiaBan = " + Gia + " ");
                    if (drExists.Length == 0)
                    {
                        drItem = dtItem.NewRow();
                        dtItem.Rows.Add(drItem);
                        drItem["ID1"] = txtID1.Text;
                        drItem["MaHang"] = txtDishID.aaValueCode;
                        drItem["TenHang"] = txtDishID.aaValueName;
                        // Unlike the component path, SoLuong here comes from txtQty.
                        drItem["SoLuong"] = Fields.ToDouble(txtQty.Text);
                        drItem["GiaBan"] = Gia;
                        drItem["GiaTruoc"] = 0;
                        drItem["GiaVon"] = 0;
                        drItem["KhuyenMai"] = 0;
                        drItem["TienHang"] = (Fields.ToDouble(drItem["SoLuong"]) * Fields.ToDouble(drItem["GiaBan"]));
                        drItem["CK"] = 0;
                        drItem["TienCK"] = 0;
                        drItem["CK2"] = 0;
                        drItem["TienCK2"] = 0;
                        drItem["ThanhTien"] = drItem["TienHang"];
                        drItem["MaKho"] = "KBH";
                        drItem["TrangThai"] = 0;
                        drItem["STTien"] = 0;
                        drItem["STCK"] = 0;
                        drItem["Huy"] = 0;

                        //Áp dụng CK kHI NHẬP HÀNG HÓA...
                        if (dtChietKhauHangHoa != null && dtChietKhauHangHoa.Select("MaHang = '" + drItem["MaHang"] + "'").Length == 1)
                        {
                            // Uses the same discount rule as the component path, but every column
                            // read treats DBNull as 0 before converting.
                            DataRow[] drCk = dtChietKhauHangHoa.Select("MaHang = '" + drItem["MaHang"] + "'");
                            if (Convert.ToBoolean(drCk[0]["STCK"]) == false)
                            {
                                drItem["CK"] = drCk[0]["CK"];
                                drItem["STCK"] = false;
                                drItem["TienCK"] = ((
                                    (Information.IsDBNull(drItem["SoLuong"]) ? 0 : Fields.ToDouble(drItem["SoLuong"]))
                                    * (Information.IsDBNull(drItem["GiaBan"]) ? 0 : Fields.ToDouble(drItem["GiaBan"]))
                                    * (Information.IsDBNull(drItem["CK"]) ? 0 : Fields.ToDouble(drItem["CK"]))
                                    ) / 100);
                            }
                            else if (Convert.ToBoolean(drCk[0]["STCK"]) == true)
                            {
                                drItem["TienCK"] = drCk[0]["TienCK"];
                                drItem["STCK"] = true;
                                // CK is derived only when TienCK and quantity times price are both
                                // non-zero, with DBNull read as 0.
                                if (Fields.ToDouble(drItem["TienCK"]) != 0
                                    && (
                                        (Information.IsDBNull(drItem["SoLuong"]) ? 0 : Fields.ToDouble(drItem["SoLuong"]))
                                        * (Information.IsDBNull(drItem["GiaBan"]) ? 0 : Fields.ToDouble(drItem["GiaBan"]))
                                        ) != 0)
                                    drItem["CK"] = (
                                        (Information.IsDBNull(drItem["TienCK"]) ? 0 : Fields.ToDouble(drItem["TienCK"])) * 100
                                        ) / (
                                            (Information.IsDBNull(drItem["SoLuong"]) ? 0 : Fields.ToDouble(drItem["SoLuong"]))
                                            * (Information.IsDBNull(drItem["GiaBan"]) ? 0 : Fields.ToDouble(drItem["GiaBan"]))
                                            );
                            }
                            // Example: 3 at 20000 with TienCK 6000 gives ThanhTien 60000 - 6000 =
                            // 54000.
                            drItem["ThanhTien"] = (
                                (Information.IsDBNull(drItem["SoLuong"]) ? 0 : Fields.ToDouble(drItem["SoLuong"]))
                                * (Information.IsDBNull(drItem["GiaBan"]) ? 0 : Fields.ToDouble(drItem["GiaBan"]))
                                ) - (Information.IsDBNull(drItem["TienCK"]) ? 0 : Fields.ToDouble(drItem["TienCK"]));
                        }
                    }
                    else if (drExists.Length != 0)
                    {
                        // Merging into the line with the same code and price adds the typed
                        // quantity, e.g. 2 + 1 = 3, and then applies the STCK rule.
                        RowItem = dtItem.Rows.IndexOf(drExists[0]);
                        drItem = dtItem.Rows[RowItem];
                        drItem["SoLuong"] = Fields.ToDouble(drItem["SoLuong"]) + Fields.ToDouble(txtQty.Text);
                        drItem["TienHang"] = (Fields.ToDouble(drItem["SoLuong"]) * Fields.ToDouble(drItem["GiaBan"]));
                        if (Convert.ToBoolean(drItem["STCK"]) == false) drItem["TienCK"] = ((Fields.ToDouble(drItem["TienHang"]) * Fields.ToDouble(drItem["CK"])) / 100);
                        else drItem["CK"] = ((Fields.ToDouble(drItem["TienCK"]) * 100) / Fields.ToDouble(drItem["TienHang"]));
                        drItem["ThanhTien"] = (Fields.ToDouble(drItem["TienHang"]) - Fields.ToDouble(drItem["TienCK"]));
                    }
                }
            }
            //TÍNH TIỀN
            TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
            //Lưu tạm
            LuuHoaDon_Tmp(false);
            // Both save steps run after TinhTien: LuuHoaDon_Tmp first, with false, then
            // LuuHoaDon_Tmp_AfterSave, with true. Every path that reaches this point runs them,
            // including both return branches.
            LuuHoaDon_Tmp_AfterSave(true);
            // When no item rows and no return rows remain, the bill is torn down. DeleteHoaDonBan
            // is called with the bill ID, all four tables are emptied, and the grid is rebound and
            // formatted. Rows.Count also counts rows marked Deleted, so this holds only when none
            // of those remain either.
            if (dtItem.Rows.Count == 0 & dtReturnItem.Rows.Count == 0)
            {
                DeleteHoaDonBan(txtID1.Text);
                dtInfo.Rows.Clear();
                dtItem.Rows.Clear();
                dtReturnInfo.Rows.Clear();
                dtReturnItem.Rows.Clear();
                gItem.DataSource = dtItem;
                FormatGrid_Item();
                // A blank header row is added before RefreshDataControl. With it in place, the
                // next order finds Field3 is not a date and prices at the current time.
                drInfo = dtInfo.NewRow();
                dtInfo.Rows.Add(drInfo);
                RefreshDataControl();
                lblCurrentBanKhuVuc.Text = "BÀN - KHU VỰC";
                // The caption goes back to its default text, and the table at iTableRow, iTableCol
                // is recoloured with -1.
                SetColorTable(iTableRow, iTableCol, -1);
            }
            // flagChonBanNhanh works as a one-shot flag. When it is set, the refresh link handler
            // runs once with null sender and args and the flag is cleared; otherwise the method
            // ends here.
            if (flagChonBanNhanh == false) return;
            LnkRefresh_LinkClicked(null, null);
            flagChonBanNhanh = false;
        }   
    }
}

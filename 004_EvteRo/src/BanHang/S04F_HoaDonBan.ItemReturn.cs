/*
 * Returns items from the open sale invoice one unit at a time, and also fills the invoice numbers
 * and handles a few small form actions. A right-button double-click on an item grid row moves one
 * unit from dtItem into dtReturnItem. That unit is merged into any existing return line with the
 * same item code and state, and a single dtReturnInfo header is kept whose totals are re-summed
 * from the return lines. States 1 and 2 proceed only when a related control is enabled. After each
 * change the invoice is recalculated and saved, and an invoice left with no sold and no returned
 * lines is deleted and the form reset. The return rows copy txtID1 and txtID2, which GetID1 and
 * GetID2 fill from counters.
 */
using C1.Win.C1FlexGrid;
using System;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.BanHang
{
  public partial class S04F_HoaDonBan : Form
  {
    /// <summary>
    /// Only a right-button double-click does anything, and only on a grid row above 0 whose item
    /// code is neither TienGio nor TienGio2, compared case-insensitively. The three TrangThai
    /// branches repeat the same steps: add one unit to the matching return line, refresh the return
    /// header, then take one unit off the sold line. Example: a sold line with SoLuong 3, GiaBan
    /// 50000, CK 10 and STCK false ends at SoLuong 2, TienHang 100000, TienCK 10000, ThanhTien
    /// 90000, and its return line goes from absent to SoLuong 1, TienHang 50000.
    /// </summary>
    private void gItem_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      if (e.Button != MouseButtons.Right || gItem.Row <= 0
          || gItem[gItem.Row, "MaHang"].ToString().ToLower() == "TienGio".ToLower()
          || gItem[gItem.Row, "MaHang"].ToString().ToLower() == "TienGio2".ToLower()) return;
      string MaHang = Convert.ToString(gItem[gItem.Row, "MaHang"]);
      // SoLuong and GiaBan are read with 0 as the fallback argument; SoLuong alone decides below
      // whether a per-unit return is allowed.
      double SoLuong = TalriRo.Fields.ToDouble(gItem[gItem.Row, "SoLuong"], 0d);
      double GiaBan = TalriRo.Fields.ToDouble(gItem[gItem.Row, "GiaBan"], 0d);
      // A TrangThai other than 0, 1 or 2 passes the quantity check but enters no branch, so no row
      // changes, yet recalculation, saving and reselection below still run.
      int TrangThai = Convert.ToInt32(gItem[gItem.Row, "TrangThai"]);
      if (SoLuong >= 1)
      {
        // State 0 goes straight to the return, with no permission check such as the one for states
        // 1 and 2.
        if (TrangThai == 0)
        {
          {
            int TrangThaiID = 1;
            if (TrangThaiID == 1)
            {
              // Single quotes in the item code are doubled so it stays one string literal in the
              // DataTable filter; Field1 = 1 matches only lines created by this handler, and the
              // state is part of the key so each state keeps its own return line.
              DataRow[] foundRows = dtReturnItem.Select("MaHang = '" + MaHang.Replace("'", "''") + "' and TrangThai = 0 and Field1 = 1");
              if (foundRows.Length == 0)
              {
                // The row is attached before its fields are set, so the Select on the next
                // double-click finds it; SoLuong starts at 1, so TienHang is 1 × GiaBan and, with
                // every discount zero, ThanhTien equals TienHang.
                drReturnItem = dtReturnItem.NewRow();
                dtReturnItem.Rows.Add(drReturnItem);
                drReturnItem["ID1"] = txtID1.Text;
                drReturnItem["MaHang"] = MaHang;
                drReturnItem["SoLuong"] = 1;
                drReturnItem["GiaBan"] = GiaBan;
                drReturnItem["GiaVon"] = 0;
                drReturnItem["GiaTruoc"] = 0;
                drReturnItem["KhuyenMai"] = 0;
                drReturnItem["TienHang"] = TalriRo.Fields.ToDouble(drReturnItem["SoLuong"], 0d) * TalriRo.Fields.ToDouble(drReturnItem["GiaBan"], 0d);
                drReturnItem["CK"] = 0;
                drReturnItem["TienCK"] = 0;
                drReturnItem["CK2"] = 0;
                drReturnItem["TienCK2"] = 0;
                drReturnItem["ThanhTien"] = drReturnItem["TienHang"];
                drReturnItem["MaKho"] = "KBH";
                drReturnItem["Huy"] = 0;
                drReturnItem["TrangThai"] = TrangThai;
                // Field1 = 1 is the marker the Select above filters on, and Field2 stamps the time
                // the return line was created.
                drReturnItem["Field1"] = 1;
                drReturnItem["Field2"] = DateTime.Now;
              }
              else if (foundRows.Length != 0)
              {
                // An existing line grows by one unit and TienHang is rebuilt from the new count,
                // e.g. SoLuong 1 to 2 at GiaBan 50000 gives 100000; ThanhTien copies it because
                // return lines carry no discount.
                RowReturnItem = dtReturnItem.Rows.IndexOf(foundRows[0]);
                dtReturnItem.Rows[RowReturnItem]["SoLuong"] = TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"], 0d) + 1;
                dtReturnItem.Rows[RowReturnItem]["TienHang"] = TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"], 0d) * TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["GiaBan"], 0d);
                dtReturnItem.Rows[RowReturnItem]["ThanhTien"] = dtReturnItem.Rows[RowReturnItem]["TienHang"];
              }
              // The return header is created once, on the first returned unit, from the current
              // values of the form controls and the invoice IDs.
              if (dtReturnInfo.Rows.Count == 0)
              {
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
                // TienHang and TongTien are both set from Sum_Col over the TienHang column of
                // dtReturnItem, and they are equal because the header applies no discount, tax,
                // fee or advance.
                drReturnInfo["TienHang"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
                drReturnInfo["CK"] = 0;
                drReturnInfo["TienCK"] = 0;
                drReturnInfo["TienThue"] = 0;
                drReturnInfo["PhiPhucVu"] = 0;
                drReturnInfo["TienPhiPhucVu"] = 0;
                drReturnInfo["TamUng"] = 0;
                drReturnInfo["TongTien"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
                drReturnInfo["Huy"] = 0;
                drReturnInfo["MaKV"] = txtMaKV.Text;
                drReturnInfo["MaBan"] = txtMaBan.Text;
              }
              else
              {
                // Later returns only refresh the totals and the area and table codes, so the other
                // header fields keep the values copied when the header was first created.
                dtReturnInfo.Rows[0]["TienHang"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
                dtReturnInfo.Rows[0]["TongTien"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
                dtReturnInfo.Rows[0]["MaKV"] = txtMaKV.Text;
                dtReturnInfo.Rows[0]["MaBan"] = txtMaBan.Text;
              }
            }
          }
          // The grid row is mapped to a dtItem row by subtracting one, which assumes the grid rows
          // follow dtItem order after one leading row.
          RowItem = gItem.Row - 1;
          // One unit comes off the sold line and TienHang is rebuilt as SoLuong × GiaBan on the
          // reduced count.
          dtItem.Rows[RowItem]["SoLuong"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"], 0.0) - 1;
          dtItem.Rows[RowItem]["TienHang"] = TalriRo.CoreCols.GetDouble("SoLuong", dtItem.Rows[RowItem]) * TalriRo.CoreCols.GetDouble("GiaBan", dtItem.Rows[RowItem]);
          // When STCK is false the percentage CK is kept and the amount follows, e.g. 100000 × 10
          // / 100 = 10000; when true the amount TienCK is kept and CK is recomputed, e.g. 20000 ×
          // 100 / 100000 = 20.
          if (Convert.ToBoolean(dtItem.Rows[RowItem]["STCK"]) == false)
            dtItem.Rows[RowItem]["TienCK"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d) * TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["CK"], 0d) / 100;
          else
            dtItem.Rows[RowItem]["CK"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"], 0d) * 100 / TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d);
          // ThanhTien is the line total after discount, e.g. 100000 − 10000 = 90000.
          dtItem.Rows[RowItem]["ThanhTien"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d) - TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"], 0d);
          // A line whose count reaches zero is deleted; a DataRow still unchanged since loading is
          // only marked deleted, while one added since the last AcceptChanges is removed outright.
          if (TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"], 0d) <= 0.0) dtItem.Rows[RowItem].Delete();
        }
        else if (TrangThai == 1)
        {
          // Returning a state-1 line is allowed only while LnkTraMonInCheBien is enabled;
          // otherwise a warning that the logged-in user lacks the right to return goods is shown
          // and nothing changes.
          if (!LnkTraMonInCheBien.Enabled)
          {
            PrineVo.Views.Msg.Warning("User đăng nhập không đủ quyền để trả hàng.", null);
            return;
          }
          else
          {
            // Same return-line handling as state 0, but keyed to TrangThai = 1.
            DataRow[] foundRows = dtReturnItem.Select("MaHang = '" + MaHang.Replace("'", "''") + "' and TrangThai = 1 and Field1 = 1");
            if (foundRows.Length == 0)
            {
              drReturnItem = dtReturnItem.NewRow();
              dtReturnItem.Rows.Add(drReturnItem);
              drReturnItem["ID1"] = txtID1.Text;
              drReturnItem["MaHang"] = MaHang;
              drReturnItem["SoLuong"] = 1;
              drReturnItem["GiaBan"] = GiaBan;
              drReturnItem["GiaVon"] = 0;
              drReturnItem["GiaTruoc"] = 0;
              drReturnItem["KhuyenMai"] = 0;
              drReturnItem["TienHang"] = TalriRo.Fields.ToDouble(drReturnItem["SoLuong"], 0d) * TalriRo.Fields.ToDouble(drReturnItem["GiaBan"], 0d);
              drReturnItem["CK"] = 0;
              drReturnItem["TienCK"] = 0;
              drReturnItem["CK2"] = 0;
              drReturnItem["TienCK2"] = 0;
              drReturnItem["ThanhTien"] = drReturnItem["TienHang"];
              drReturnItem["MaKho"] = "KBH";
              drReturnItem["Huy"] = 0;
              drReturnItem["TrangThai"] = TrangThai;
              drReturnItem["Field1"] = 1;
              drReturnItem["Field2"] = DateTime.Now;
            }
            else if (foundRows.Length != 0)
            {
              RowReturnItem = dtReturnItem.Rows.IndexOf(foundRows[0]);
              dtReturnItem.Rows[RowReturnItem]["SoLuong"] = TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"], 0d) + 1;
              dtReturnItem.Rows[RowReturnItem]["TienHang"] = TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"], 0d) * TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["GiaBan"], 0d);
              dtReturnItem.Rows[RowReturnItem]["ThanhTien"] = dtReturnItem.Rows[RowReturnItem]["TienHang"];
            }
            if (dtReturnInfo.Rows.Count == 0)
            {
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
              drReturnInfo["TienHang"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
              drReturnInfo["CK"] = 0;
              drReturnInfo["TienCK"] = 0;
              drReturnInfo["TienThue"] = 0;
              drReturnInfo["PhiPhucVu"] = 0;
              drReturnInfo["TienPhiPhucVu"] = 0;
              drReturnInfo["TamUng"] = 0;
              drReturnInfo["TongTien"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
              drReturnInfo["Huy"] = 0;
              drReturnInfo["MaKV"] = txtMaKV.Text;
              drReturnInfo["MaBan"] = txtMaBan.Text;
            }
            else
            {
              dtReturnInfo.Rows[0]["TienHang"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
              dtReturnInfo.Rows[0]["TongTien"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
              dtReturnInfo.Rows[0]["MaKV"] = txtMaKV.Text;
              dtReturnInfo.Rows[0]["MaBan"] = txtMaBan.Text;
            }
          }
          RowItem = gItem.Row - 1;
          dtItem.Rows[RowItem]["SoLuong"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"], 0.0) - 1;
          dtItem.Rows[RowItem]["TienHang"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"], 0d) * TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["GiaBan"], 0d);
          if (Convert.ToBoolean(dtItem.Rows[RowItem]["STCK"]) == false)
            dtItem.Rows[RowItem]["TienCK"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d) * TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["CK"], 0d) / 100;
          else
            dtItem.Rows[RowItem]["CK"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"], 0d) * 100 / TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d);
          dtItem.Rows[RowItem]["ThanhTien"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d) - TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"], 0d);
          if (TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"], 0d) <= 0.0) dtItem.Rows[RowItem].Delete();
        }
        else if (TrangThai == 2)
        {
          // State 2 is gated the same way, on whether btnChoTraMon is enabled.
          if (!btnChoTraMon.Enabled)
          {
            PrineVo.Views.Msg.Warning("User đăng nhập không đủ quyền để trả hàng.", null);
            return;
          }
          else
          {
            // Same return-line handling, keyed to TrangThai = 2.
            DataRow[] foundRows = dtReturnItem.Select("MaHang = '" + MaHang.Replace("'", "''") + "' and TrangThai = 2 and Field1 = 1");
            if (foundRows.Length == 0)
            {
              drReturnItem = dtReturnItem.NewRow();
              dtReturnItem.Rows.Add(drReturnItem);
              drReturnItem["ID1"] = txtID1.Text;
              drReturnItem["MaHang"] = MaHang;
              drReturnItem["SoLuong"] = 1;
              drReturnItem["GiaBan"] = GiaBan;
              drReturnItem["GiaVon"] = 0;
              drReturnItem["GiaTruoc"] = 0;
              drReturnItem["KhuyenMai"] = 0;
              drReturnItem["TienHang"] = TalriRo.Fields.ToDouble(drReturnItem["SoLuong"], 0d) * TalriRo.Fields.ToDouble(drReturnItem["GiaBan"], 0d);
              drReturnItem["CK"] = 0;
              drReturnItem["TienCK"] = 0;
              drReturnItem["CK2"] = 0;
              drReturnItem["TienCK2"] = 0;
              drReturnItem["ThanhTien"] = drReturnItem["TienHang"];
              drReturnItem["MaKho"] = "KBH";
              drReturnItem["Huy"] = 0;
              drReturnItem["TrangThai"] = TrangThai;
              drReturnItem["Field1"] = 1;
              drReturnItem["Field2"] = DateTime.Now;
            }
            else if (foundRows.Length != 0)
            {
              RowReturnItem = dtReturnItem.Rows.IndexOf(foundRows[0]);
              dtReturnItem.Rows[RowReturnItem]["SoLuong"] = TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"], 0d) + 1;
              dtReturnItem.Rows[RowReturnItem]["TienHang"] = TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["SoLuong"], 0d) * TalriRo.Fields.ToDouble(dtReturnItem.Rows[RowReturnItem]["GiaBan"], 0d);
              dtReturnItem.Rows[RowReturnItem]["ThanhTien"] = dtReturnItem.Rows[RowReturnItem]["TienHang"];
            }
            if (dtReturnInfo.Rows.Count == 0)
            {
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
              drReturnInfo["TienHang"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
              drReturnInfo["CK"] = 0;
              drReturnInfo["TienCK"] = 0;
              drReturnInfo["TienThue"] = 0;
              drReturnInfo["PhiPhucVu"] = 0;
              drReturnInfo["TienPhiPhucVu"] = 0;
              drReturnInfo["TamUng"] = 0;
              drReturnInfo["TongTien"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
              drReturnInfo["Huy"] = 0;
              drReturnInfo["MaKV"] = txtMaKV.Text;
              drReturnInfo["MaBan"] = txtMaBan.Text;
            }
            else
            {
              dtReturnInfo.Rows[0]["TienHang"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
              dtReturnInfo.Rows[0]["TongTien"] = PrineVo.DataUtil.Sum_Col(dtReturnItem, "TienHang", "");
              dtReturnInfo.Rows[0]["MaKV"] = txtMaKV.Text;
              dtReturnInfo.Rows[0]["MaBan"] = txtMaBan.Text;
            }
          }
          RowItem = gItem.Row - 1;
          dtItem.Rows[RowItem]["SoLuong"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"], 0.0) - 1;
          dtItem.Rows[RowItem]["TienHang"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"], 0d) * TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["GiaBan"], 0d);
          if (Convert.ToBoolean(dtItem.Rows[RowItem]["STCK"]) == false)
            dtItem.Rows[RowItem]["TienCK"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d) * TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["CK"], 0d) / 100;
          else
            dtItem.Rows[RowItem]["CK"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"], 0d) * 100 / TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d);
          dtItem.Rows[RowItem]["ThanhTien"] = TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienHang"], 0d) - TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["TienCK"], 0d);
          if (TalriRo.Fields.ToDouble(dtItem.Rows[RowItem]["SoLuong"], 0d) <= 0.0) dtItem.Rows[RowItem].Delete();
        }
        // The invoice is recalculated with the two checkbox settings before the save calls, so the
        // saved data carries the reduced sold line and the enlarged return line.
        TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
        LuuHoaDon_Tmp(false);
        LuuHoaDon_Tmp_AfterSave(false);

        // With no sold and no returned lines left, the invoice identified by txtID1 is deleted and
        // all four tables are emptied, turning the form back into a blank invoice.
        if ((dtItem.Rows.Count == 0 & dtReturnItem.Rows.Count == 0))
        {
          DeleteHoaDonBan(txtID1.Text);
          this.dtInfo.Rows.Clear();
          this.dtItem.Rows.Clear();
          this.dtReturnInfo.Rows.Clear();
          this.dtReturnItem.Rows.Clear();
          // The grid is rebound to the emptied dtItem and its column format applied again.
          this.gItem.DataSource = this.dtItem;
          this.FormatGrid_Item();
          // A fresh empty info row is added so RefreshDataControl has a current row to show.
          this.drInfo = this.dtInfo.NewRow();
          this.dtInfo.Rows.Add(this.drInfo);
          this.RefreshDataControl();
          lblCurrentBanKhuVuc.Text = "BÀN - KHU VỰC";
          // The table at iTableRow and iTableCol is recoloured with -1, and the caption goes back
          // to its default text.
          this.SetColorTable(iTableRow, iTableCol, -1);
        }
        // The cursor returns to the grid row of the item just changed, or to the last row if that
        // row is gone; e.g. with RowItem 4 and a grid now holding 5 rows, row 4 is selected.
        if (RowItem + 1 >= this.gItem.Rows.Count)
          this.gItem.Row = this.gItem.Rows.Count - 1;
        else if (RowItem + 1 < this.gItem.Rows.Count)
          this.gItem.Row = RowItem + 1;
      }
      else
      {
        // Counts below 1, such as fractional or zero quantities, are not returned per unit; the
        // message sends the user to the quick-return tool.
        PrineVo.Views.Msg.Warning("Số lượng nhỏ hơn 1, bạn hãy trả hàng bằng công cụ trả hàng nhanh.", null);
        return;
      }
    }

    /// <summary>
    /// Builds the second invoice number from the "HDBanLe" day counter, using a date based on the
    /// completion date picker.
    /// </summary>
    private void GetID2()
    {
      int Gio = 0;
      DateTime NgayLap = dtpNgayHT.Value;

      // The dates are compared as yyyyMMdd strings so only the calendar day counts; the date moves
      // back one day only when it is today and the current hour is below Gio.
      if (DateTime.Now.ToString("yyyyMMdd") == dtpNgayHT.Value.ToString("yyyyMMdd")
        && DateTime.Now.Hour < Gio)
      {
        NgayLap = NgayLap.AddDays(-1);
      }
      // ID2 tự động từ số chứng từ HDBan
      txtID2.Text = TalriRo.ModCounter.GetCounterNgay("HDBanLe", NgayLap, null);
    }

    /// <summary>
    /// Fills the first invoice ID from the counter, using the executor returned by
    /// PrineVo.Db.Executor.
    /// </summary>
    private void GetID1()
    {
      txtID1.Text = Counter.GetID1(PrineVo.Db.Executor());
    }

    /// <summary>
    /// Hides the table-merge panel.
    /// </summary>
    private void LinkLabel5_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      pnlGopBan.Visible = false;
    }

    /// <summary>
    /// Hides the extended options panel.
    /// </summary>
    private void LinkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      pnlMoRong.Visible = false;
    }

    /// <summary>
    /// Closes the form.
    /// </summary>
    private void BtnESC_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Designer-style cleanup: the components container is disposed only on an explicit dispose,
    /// and the base Form always gets its own call.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }
  }
}

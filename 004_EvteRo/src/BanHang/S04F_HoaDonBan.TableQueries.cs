/*
 * Loads and tidies the per-table draft invoice and customer-return data, and moves saved invoice
 * data between the database and this sales form. GetData_SaleInvoice_Temp reads the draft headers
 * and items for one table and area, then deletes header drafts that have no items. The instance
 * methods work on form state shared with the rest of the class, such as dtItem, dtInfo, drInfo,
 * drItem and dtKhuyenMaiTangHang. ChonBanMacDinhTheoHeThong selects the first free table and saves
 * empty drafts for it. LayLaiDuLieuBanDangChon reloads a saved invoice into the controls and grid,
 * and TinhToanKhuyenMaiTangHang turns the sold quantities into gift items.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Runtime;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using C1.Win.C1FlexGrid;
using MetroFramework;
using PrineVo;
using TalriRo;
using WelteRex;

namespace EvteRo.BanHang
{
    /// <summary>
    /// Form Hóa đơn bán
    /// </summary>
    public partial class S04F_HoaDonBan
    {
        #region Method
        public static void GetData_SaleInvoice_Temp(String TableID, String AreaID, String lang, ref DataTable dtInfo, ref DataTable dtItem, ref DataTable dtReturn_Info, ref DataTable dtReturn_Item)
        {
            // The rows are cleared in the tables the caller passed in, before the ref parameters
            // are pointed at the newly queried tables; a null argument makes these calls throw.
            dtInfo.Rows.Clear();
            dtItem.Rows.Clear();
            dtReturn_Info.Rows.Clear();
            dtReturn_Item.Rows.Clear();

            // One executor carries the four reads and both cleanup transactions, and it is
            // disposed when the block ends.
            using (WelteRex.DbExecutor ado = PrineVo.Db.Executor())
            {
                dtInfo = ado.ExecProc_ReturnTable("S00S_GetData_HoaDonBan_Info_Temp", "@TableID", SqlDbType.NVarChar, TableID, "@AreaID", SqlDbType.NVarChar, AreaID);
                dtItem = ado.ExecProc_ReturnTable("CF01S_GetData_HoaDonBan_Item_Temp", "@TableID", SqlDbType.NVarChar, TableID, "@AreaID", SqlDbType.NVarChar, AreaID, "@lang", SqlDbType.NVarChar, lang);
                dtReturn_Item = ado.ExecProc_ReturnTable("CF01S_GetData_KHTraHang_Item_Temp", "@TableID", SqlDbType.NVarChar, TableID, "@AreaID", SqlDbType.NVarChar, AreaID, "@lang", SqlDbType.NVarChar, lang);
                dtReturn_Info = ado.ExecProc_ReturnTable("S00S_GetData_KHTraHang_Info_Temp", "@TableID", SqlDbType.NVarChar, TableID, "@AreaID", SqlDbType.NVarChar, AreaID);
                // Return-draft cleanup runs only when the return-draft query yields two or more
                // rows; the invoice drafts are checked in every case.
                bool bCleanReturn = dtReturn_Info.Rows.Count > 1;

                // With two or more header drafts, those for this table and area whose ID1 has no
                // row in the item draft table are deleted, and the headers are read again in the
                // same transaction. For example, with ID1 values A and B where only A has items,
                // B's header is removed.
                if (dtInfo.Rows.Count > 1)
                {
                    try
                    {
                        String strSQL = "delete dbo.S04T_HOADONBAN_INFO_tmp where MaBan=@MaBan and MaKV=@MaKV and ID1 not in (select distinct a.ID1 from S04T_HOADONBAN_INFO_tmp a, dbo.S04T_HOADONBAN_ITEM_tmp b where a.ID1=b.ID1 and a.MaBan=@MaBan and a.MaKV=@MaKV)";
                        ado.BeginTransaction();
                        ado.ExecNonQuery(strSQL, "@MaKV", SqlDbType.NVarChar, AreaID, "@MaBan", SqlDbType.NVarChar, TableID);
                        dtInfo = ado.ExecProc_ReturnTable("S00S_GetData_HoaDonBan_Info_Temp",
                        "@TableID", SqlDbType.NVarChar, TableID, "@AreaID", SqlDbType.NVarChar, AreaID);
                        ado.Commit();
                    }
                    catch (Exception ex)
                    {
                        // A failed delete or reread is rolled back before the exception goes on to
                        // the caller, so no partial cleanup stays committed.
                        ado.Rollback();
                        throw ex;
                    }
                }

                // bCleanReturn was taken from the first read, so the invoice cleanup above cannot
                // change whether this second cleanup runs.
                if (!bCleanReturn) return;

                try
                {
                    // This repeats the invoice cleanup for customer-return drafts: headers with no
                    // matching item rows are deleted, then dtReturn_Info is reread inside the
                    // transaction.
                    String strSQL = "delete dbo.S04T_PhieuTraHangKH_INFO_tmp where MaBan=@MaBan and MaKV=@MaKV and ID1 not in (select distinct a.ID1 from S04T_PhieuTraHangKH_INFO_tmp a, dbo.S04T_PhieuTraHangKH_ITEM_tmp b where a.ID1=b.ID1 and a.MaBan=@MaBan and a.MaKV=@MaKV)";
                    ado.BeginTransaction();
                    ado.ExecNonQuery(strSQL, "@MaKV", SqlDbType.NVarChar, AreaID, "@MaBan", SqlDbType.NVarChar, TableID);
                    dtReturn_Info = ado.ExecProc_ReturnTable("S00S_GetData_KHTraHang_Info_Temp",
                    "@TableID", SqlDbType.NVarChar, TableID, "@AreaID", SqlDbType.NVarChar, AreaID);
                    ado.Commit();
                }

                catch
                {
                    ado.Rollback();
                    throw;
                }

            }
        }

        /// <summary>
        /// Chuyển-Gộp bàn
        /// </summary>
        /// <param name="ID1">Số chứng từ 1</param>
        /// <param name="ID2">Số chứng từ 2</param>
        /// <param name="MaBanCu">Bàn cũ</param>
        /// <param name="KhuVucCu">Khu vực cũ</param>
        /// <param name="MaBanMoi">Bàn mới</param>
        /// <param name="KhuVucMoi">Khu vực mới</param>
        /// <param name="Loai">Lưu vết Chuyển bàn hay Gộp bàn</param>
        public static void GhiLogChuyenGopBan(String ID1, String ID2, String MaBanCu, String KhuVucCu, String MaBanMoi, String KhuVucMoi, String Loai, WelteRex.DbExecutor db = null)
        {
            // With no executor passed, the log is written through a separate PrineVo.Db call.
            // Otherwise it runs on the caller's executor, so it joins any transaction that
            // executor has open. Both paths send the form's static lg as @lang.
            if (db is null)
                PrineVo.Db.ProcNonQuery("S04S_GhiLogChuyenGopBan", "@ID1", SqlDbType.NVarChar, ID1, "@ID2", SqlDbType.NVarChar, ID2, "@MaBanCu", SqlDbType.NVarChar, MaBanCu,
                           "@KhuVucCu", SqlDbType.NVarChar, KhuVucCu, "@MaBanMoi", SqlDbType.NVarChar, MaBanMoi, "@KhuVucMoi", SqlDbType.NVarChar, KhuVucMoi,
                           "@Loai", SqlDbType.NVarChar, Loai, "@lang", SqlDbType.NVarChar, S04F_HoaDonBan.lg);
            else
                db.ExecProc_NonQuery("S04S_GhiLogChuyenGopBan", "@ID1", SqlDbType.NVarChar, ID1, "@ID2", SqlDbType.NVarChar, ID2, "@MaBanCu", SqlDbType.NVarChar, MaBanCu,
                           "@KhuVucCu", SqlDbType.NVarChar, KhuVucCu, "@MaBanMoi", SqlDbType.NVarChar, MaBanMoi, "@KhuVucMoi", SqlDbType.NVarChar, KhuVucMoi,
                           "@Loai", SqlDbType.NVarChar, Loai, "@lang", SqlDbType.NVarChar, S04F_HoaDonBan.lg);

        }

        /// <summary>
        /// Gộp và cộng Số lượng cho hai bảng dữ liệu
        /// </summary>
        /// <param name="dtMerge">Bảng 1</param>
        /// <param name="dtTemp">Bảng 2</param>
        private void MergeTable(ref DataTable dtMerge, DataTable dtTemp)
        {
            // A row of dtTemp is matched to an existing row only when MaHang, TrangThai, GiaBan
            // and TienCK are all equal. The filter is built by string concatenation from the row
            // values.
            foreach (DataRow drow in dtTemp.Rows)
            {
                DataRow[] drMerge = dtMerge.Select("MaHang = '" + drow["MaHang"] + "' and TrangThai = " + drow["TrangThai"].ToString() + " and GiaBan =" + drow["GiaBan"].ToString() + " and TienCK = " + drow["TienCK"].ToString() + "");
                if (drMerge.Length > 0)
                {
                    int irow = dtMerge.Rows.IndexOf(drMerge[0]);
                    // Quantities are summed and the money columns are recomputed from the merged
                    // quantity, so the discount comes from the CK percent and not from adding the
                    // old TienCK values. Example: 2 items plus 3 at GiaBan 50000 and CK 10 give
                    // SoLuong 5, TienHang 250000, TienCK 25000 and ThanhTien 225000.
                    dtMerge.Rows[irow]["SoLuong"] = Operators.AddObject(dtMerge.Rows[irow]["SoLuong"], drow["SoLuong"]);
                    dtMerge.Rows[irow]["TienHang"] = Operators.MultiplyObject(dtMerge.Rows[irow]["SoLuong"], dtMerge.Rows[irow]["GiaBan"]);
                    dtMerge.Rows[irow]["TienCK"] = Operators.DivideObject(Operators.MultiplyObject(dtMerge.Rows[irow]["TienHang"], dtMerge.Rows[irow]["CK"]), 100);
                    dtMerge.Rows[irow]["ThanhTien"] = Operators.SubtractObject(dtMerge.Rows[irow]["TienHang"], dtMerge.Rows[irow]["TienCK"]);
                }
                else
                {
                    // An unmatched row is copied whole, so dtTemp must have the same column layout
                    // as dtMerge. ID is reset to 0 and ID1 takes the invoice number shown in
                    // txtID1; the form field drItem holds the new row.
                    drItem = dtMerge.NewRow();
                    drItem.ItemArray = drow.ItemArray;
                    drItem["ID"] = 0;
                    drItem["ID1"] = txtID1.Text;
                    dtMerge.Rows.Add(drItem);
                }
            }
        }

        /// <summary>
        /// Hiện danh sách các Bàn đang đặt
        /// </summary>
        /// <returns></returns>
        public static DataTable GetList_BanDaDat()
        {
            // Returns whatever the S00S_GetList_BanDaDat procedure returns;
            // ChonBanMacDinhTheoHeThong only needs its MaBan column.
            return PrineVo.Db.QueryReturnTable("exec S00S_GetList_BanDaDat");
        }

        /// <summary>
        /// Hiện danh sách các Khu vực - Bàn
        /// </summary>
        /// <returns></returns>
        public static DataTable GetListKhuVuc_Ban()
        {
            // Tables are joined to their areas and ordered by the area's STTu value, which decides
            // which free table is found first.
            return PrineVo.Db.QueryReturnTable("Select a.MaKV,TenKV = b.TenKV_V,a.MaBan from S00T_Ban a,S00T_KhuVuc b where a.MaKV = b.MaKV order by b.STTu ");
        }

        /// <summary>
        /// Tìm ra Bàn và Khu vực trống đầu tiên
        /// </summary>
        private void ChonBanMacDinhTheoHeThong()
        {
            DataTable dtBanDat = GetList_BanDaDat();
            String strMaBanChon = "", strMaKVChon = "", strTenKVChon = "";
            DataTable dtKVBan = GetListKhuVuc_Ban();

            // Takes the first table in area order whose MaBan is not in the booked list. If every
            // table is booked, the three strings stay empty and the form still opens a new invoice
            // with no table.
            foreach (DataRow drow in dtKVBan.Rows)
            {
                if (dtBanDat.Select(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("MaBan = '", drow["MaBan"]), "'"))).Length == 0)
                {
                    strMaBanChon = Conversions.ToString(drow["MaBan"]);
                    strMaKVChon = Conversions.ToString(drow["MaKV"]);
                    strTenKVChon = Conversions.ToString(drow["TenKV"]);
                    break;
                }
            }

            // NewMode runs before the table fields are filled. The totals are then recalculated
            // before both draft-save calls, so the drafts are written for the chosen table.
            NewMode();
            txtMaBan.Text = strMaBanChon;
            txtMaKV.Text = strMaKVChon;
            txtAreaName.Text = strTenKVChon;
            lblCurrentBanKhuVuc.Text = txtMaBan.Text + " - " + txtAreaName.Text;
            TinhTien(chkSTTien.Checked, chkSTTienPVu.Checked);
            LuuHoaDon_Tmp(false);
            LuuHoaDon_Tmp_AfterSave(false);
        }

        /// <summary>
        /// Lấy lại dữ liệu hóa đơn đã lưu trong hệ thống
        /// </summary>
        private void LayLaiDuLieuBanDangChon(String MaPhieu)
        {
            // GetData fills the form's dtInfo and dtItem. When no header row comes back, the
            // method returns and leaves the form as it was.
            GetData(MaPhieu, false);
            if (!(dtInfo.Rows.Count > 0))
                return;

            Mode = Status_Form.View;
            SetDataControl();

            txtTienTraLai.Text = "0";
            // Colours the selected table cell at iTableRow/iTableCol using the saved TrangThai of
            // the header row.
            SetColorTable(iTableRow, iTableCol, Convert.ToInt32(drInfo["TrangThai"]));
            // When the status field equals 2, editing of the service-fee and discount fields
            // follows whether LnkSuaCKSauKhiInHD is enabled. For any other status these fields are
            // always editable.
            if (Fields.ToDouble(txtTrangThai.Text) == 2d)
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
            // Redraw stays off while the grid is rebound and formatted, then is turned back on.
            gItem.Redraw = false;
            gItem.DataSource = dtItem;
            FormatGrid_Item();
            gItem.Redraw = true;
            lblCurrentBanKhuVuc.Text = txtMaBan.Text + " - " + txtAreaName.Text;
        }

        /// <summary>
        /// Tính toán hàng khuyến mãi
        /// </summary>
        /// <param name="dtItemTemp">Mặt hàng Bán</param>
        /// <param name="dtNhomKM">Nhóm Khuyến mại</param>
        /// <param name="dtHangKM">Mặt hàng khuyến mại</param>
        /// <param name="NhomKM">Nhóm khuyến mại</param>
        private void TinhToanKhuyenMaiTangHang(ref DataTable dtItemTemp, DataTable dtNhomKM, DataTable dtHangKM, int NhomKM)
        {
            // Each pass grants the promotion once. Every row of dtNhomKM must find an item row
            // with the same MaHang and a SoLuong at least the required amount; otherwise the loop
            // ends. Example: needing 2 of X with 5 in the invoice and a gift of 1 Y, passes leave
            // X at 3 then 1 and Y at 1 then 2, and the third pass stops.
            bool b = true;
            while (b)
            {
                String strMaHang = "";
                String strSL = "";
                foreach (DataRow drNKM in dtNhomKM.Rows)
                {
                    if (dtItemTemp.Select(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject("MaHang = '", drNKM["MaHang"]), "' and SoLuong >= "), drNKM["SoLuong"]))).Length == 0)
                    {
                        b = false;
                        break;
                    }
                    else
                    {
                        int irow = dtItemTemp.Rows.IndexOf(dtItemTemp.Select(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject("MaHang = '", drNKM["MaHang"]), "' and SoLuong >= "), drNKM["SoLuong"])))[0]);
                        // Records the index of the first matching item row and the required
                        // quantity as comma-joined lists, so the subtraction happens only after
                        // every requirement has matched.
                        strMaHang = strMaHang + irow.ToString() + ",";
                        strSL = strSL + drNKM["SoLuong"].ToString() + ",";
                    }
                }
                if ((b == false))
                    break;
                // The trailing comma is dropped before splitting. If dtNhomKM has no rows,
                // strMaHang is empty and Substring(0, -1) throws ArgumentOutOfRangeException.
                String strMaHangTemp = strMaHang.Substring(0, strMaHang.Length - 1);
                String strSLTemp = strSL.Substring(0, strSL.Length - 1);
                var arrMaHangTemp = strMaHangTemp.Split(',');
                var arrSLTemp = strSLTemp.Split(',');
                int nLen = 0, nUB = arrMaHangTemp.Length - 1;
                
                for (int i = nLen; i <= nUB; i++)
                    dtItemTemp.Rows[Conversions.ToInteger(arrMaHangTemp[i])]["SoLuong"] = Fields.ToDouble(dtItemTemp.Rows[Conversions.ToInteger(arrMaHangTemp[i])]["SoLuong"]) - Fields.ToDouble(arrSLTemp[i]);
                foreach (DataRow drHKM in dtHangKM.Rows)
                {
                    // Gift rows in dtKhuyenMaiTangHang are keyed by MaHang. A repeated gift adds
                    // to the existing quantity, and NhomKM is set only when the row is first
                    // created.
                    if (dtKhuyenMaiTangHang.Select(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("MaHang = '", drHKM["MaHang"]), "'"))).Length == 0)
                    {
                        DataRow dr = dtKhuyenMaiTangHang.NewRow();
                        dr["NhomKM"] = NhomKM;
                        dr["MaHang"] = drHKM["MaHang"];
                        dr["TenHang"] = drHKM["TenHang"];
                        dr["DVT"] = drHKM["DVT"];
                        dr["SoLuong"] = Fields.ToDouble(drHKM["SoLuong"]);
                        dtKhuyenMaiTangHang.Rows.Add(dr);
                    }
                    else
                    {
                        DataRow dr = dtKhuyenMaiTangHang.Rows[dtKhuyenMaiTangHang.Rows.IndexOf(dtKhuyenMaiTangHang.Select(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("MaHang = '", drHKM["MaHang"]), "'")))[0])];
                        dr["SoLuong"] = Operators.AddObject(dr["SoLuong"], Fields.ToDouble(drHKM["SoLuong"]));
                    }
                }
            }
        }

        /// <summary>
        /// Tính tổng số lượng đã khuyến mãi của một mặt hàng
        /// </summary>
        /// <param name="MaHang"></param>
        /// <returns></returns>
        private double TinhTongSLDaKhuyenMai(string MaHang)
        {
            var fSL = 0.0;
            // Adds up SoLuong for the item rows whose MaHang matches case-insensitively and whose
            // KhuyenMai is true. Deleted and detached rows are skipped, and the result is 0 when
            // nothing matches.
            foreach (DataRow drItem in dtItem.Rows)
            {
                if (drItem.RowState != DataRowState.Deleted & drItem.RowState != DataRowState.Detached && Conversions.ToBoolean(Operators.AndObject(Operators.CompareString(drItem["MaHang"].ToString().ToLower(), MaHang.ToLower(), false) == 0, Operators.CompareObjectEqual(drItem["KhuyenMai"], true, false))))
                    fSL = Fields.ToDouble(Operators.AddObject(fSL, drItem["SoLuong"]));
            }

            return fSL;
        }
        #endregion

    }
}

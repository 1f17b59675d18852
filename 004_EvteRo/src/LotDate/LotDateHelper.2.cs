/*
 * Checks lot, expiry and quantity rules for stock receipt, issue and sales-order grids, and fills
 * in missing lot identifiers on receipt rows. The grid validators read rows from an AdaGrid's
 * table, load stock, issued and order figures through the query helpers at the bottom, and collect
 * problems with CanhBaoLotDateDialog.Add into one warning table. They return that table only when
 * it has rows, and null otherwise. Edit handlers react to a single cell. They either cancel the
 * edit or clear lot columns when the lot no longer matches stored S10T_SoHangHoa records.
 */
namespace EvteRo.LotDate
{
    using TalriRo;
    using PrineVo;
    using static PrineVo.Views;
    using C1.Win.C1FlexGrid;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    public static class LotDateHelper
    {
        public static void AfterEditNhap(AdaGrid g, string colName, bool isHDM, bool isPNK)
        {
        }
        /// <summary>
        /// Gives a row a SoLot when it has none and sets its IdLot. The index is returned
        /// unchanged. When dicSoLot is given, it records the SoLot-to-IdLot pairs that were
        /// generated, so callers can reuse the id for other rows with the same SoLot.
        /// </summary>
        public static int FillIdLotIfEmpty(this DataRow row, int index, DataTable dtHangHoa, string prefix, Dictionary<string, string> dicSoLot = null)
        {
            string idlot = CoreCols.GetString(Cols.IdLot, row);
            string soLot = CoreCols.GetString(Cols.SoLot, row);
            string mahang = CoreCols.GetString(Cols.MaHang, row);
            string soluong = CoreCols.GetString(Cols.SoLuong, row);
            string makho = CoreCols.GetString(Cols.MaKho, row);
            string soLotNew = soLot;
            if (string.IsNullOrEmpty(soLot))
            {
                // For example, prefix "PN", MaHang "A01" and MaKho "K1" give "PN.A01.K1". When the
                // result is longer than 50 characters, only the prefix is kept.
                soLotNew = prefix + "." + mahang + "." + makho;
                if (soLotNew.Length > 50) soLotNew = prefix + "";
                CoreCols.SetValue(Cols.SoLot, row, soLotNew);
            }
            // With TachLotTheoChungTu on, an existing IdLot is kept and a new one is made only for
            // empty rows. With it off, IdLot is always overwritten with the SoLot value.
            if (PosThietLap.TachLotTheoChungTu)
            {
                if (string.IsNullOrEmpty(idlot))
                {
                    // The generated id joins the prefix, the index and today's date in yyMMdd
                    // form.
                    idlot = prefix + "_" + index + 1 + DateTime.Now.ToString("_yyMMdd");
                    if (dicSoLot != null)
                        dicSoLot[soLotNew] = idlot;

                    CoreCols.SetValue(Cols.IdLot, row, idlot);
                }
                
            }
            else
            {
                CoreCols.SetValue(Cols.IdLot, row, soLotNew);
            }
            return index;
        }
        
        /// <summary>
        /// Runs while a SoLot or HanDung cell is being validated. Once a "Xuat" record exists for
        /// the row's IdLot, the cell may only be set back to the stored value. Any other text is
        /// refused: the edit is cancelled and editing is ended.
        /// </summary>
        public static void ValidateLotDateNhap(AdaGrid g, ValidateEditEventArgs e)
        {
            if (g == null || e == null) return;
            string col = g.Cols[e.Col].Name;
            if (!CoreCols.Is(Cols.SoLot, col) && !CoreCols.Is(Cols.HanDung, col)) return;
            // Edits pass freely when lot management is off or the row has no IdLot yet, because no
            // issue record can be looked up.
            if (!PosThietLap.IsQLLotDate) return;
            string idlot = CoreCols.GetString(Cols.IdLot, g);
            if (string.IsNullOrEmpty(idlot)) return;
            if (CoreCols.Is(Cols.SoLot, col))
            {
                string solot = GetLotDateDaXuat(idlot);
                // The comparison is an exact string match, so the stored SoLot must be retyped
                // identically to pass.
                if (string.IsNullOrEmpty(solot) || g.EditorText.Equals(solot)) return;
                
                Msg.Warning("Đã xuất hàng cho Lot này, không được phép sửa, vui lòng kiểm tra lại.");
                e.Cancel = true;
                g.FinishEditing(true);
            } else if(CoreCols.Is(Cols.HanDung, col)) {
                string solot = CoreCols.GetString(Cols.SoLot, g);
                // A HanDung edit on a row without SoLot is refused silently, with no warning
                // shown.
                if (string.IsNullOrEmpty(solot))
                {
                    e.Cancel = true;
                    g.FinishEditing(true);
                    return;
                }
                // HanDung comes back as dd/mm/yyyy text (SQL Server style 103), so the editor text
                // must be in that exact form to equal it.
                string handung = GetLotDateDaXuat(idlot,false);
                if (string.IsNullOrEmpty(handung) || g.EditorText.Equals(handung)) return;
                Msg.Warning("Đã xuất hàng cho Lot này, không được phép sửa, vui lòng kiểm tra lại.");
                e.Cancel = true;
                g.FinishEditing(true);
            }
            
        }
        /// <summary>
        /// Returns the SoLot, or the HanDung as dd/mm/yyyy text, of one issue ("Xuat") entry for
        /// the IdLot. Callers treat a null or empty result as meaning the lot has no issue record.
        /// </summary>
        public static string GetLotDateDaXuat(string idlot, bool getSoLot = true)
        {
            string sql = "";
            if (getSoLot)
            {
                sql = "select top 1 SoLot from dbo.S10T_SoHangHoa WITH(NOLOCK)\nwhere IdLot = @IdLot and LoaiNX=@LoaiNX";
            }
            else
            {
                sql = "select top 1 convert(varchar,HanDung,103) from dbo.S10T_SoHangHoa WITH(NOLOCK)\nwhere IdLot = @IdLot and LoaiNX=@LoaiNX";
            }
            string solot = Db.QueryScalar<string>(sql, "@IdLot", SqlDbType.VarChar, idlot, "@LoaiNX", SqlDbType.NVarChar, "Xuat");
            return solot;
        }
        
        public static void EnableCotLotDateXuat(AdaGrid g)
        {
        }
        
        /// <summary>
        /// After MaBienThe changes on an issue row, checks that the row's IdLot and SoLot still
        /// belong to a receipt ("Nhap") entry for the new item. In that query a null MaBienThe
        /// falls back to MaHang and a null IdLot to an empty string. With no match, IdLot, SoLot
        /// and HanDung are cleared, so lot data from the previous item does not stay on the row.
        /// </summary>
        public static void AfterEditXuat(AdaGrid g, string colName)
        {
            if (!PosThietLap.IsQLLotDate) return;
            if (!CoreCols.Is(Cols.MaBienThe, colName)) return;
            string idlot = CoreCols.GetString(Cols.IdLot, g);
            string solot = CoreCols.GetString(Cols.SoLot, g);
            string mabienthe = CoreCols.GetString(Cols.MaBienThe, g);
            if (!string.IsNullOrEmpty(idlot))
            {
                //check db
                object obj = Db.QueryScalar("select count(1) from S10T_SoHangHoa WITH(NOLOCK)\nwhere isnull(idlot,'')=@IdLot and SoLot=@SoLot\nand isnull(MaBienThe,MaHang) = @MaBienThe\nand LoaiNX=@LoaiNX", "@IdLot", SqlDbType.VarChar, idlot, "@SoLot", SqlDbType.VarChar, solot, "@MaBienThe", SqlDbType.VarChar, mabienthe, "@LoaiNX", SqlDbType.VarChar, "Nhap");
                // A count of zero or less means no receipt matches all four values.
                if (Fields.ToInt(obj, 0) <= 0)
                {
                    CoreCols.SetValue(Cols.IdLot, g, DBNull.Value);
                    CoreCols.SetValue(Cols.SoLot, g, DBNull.Value);
                    CoreCols.SetValue(Cols.HanDung, g, DBNull.Value);
                }
            }
        }

        /// <summary>
        /// Checks ordered quantities against available quantity per MaBienThe and returns warnings
        /// or null. When CanhBaoDonHangVuotSoLuongKhaDung is off, dicSoLuong stays empty, no row is
        /// checked and the result is null. dtitemold holds the quantities saved before editing, so
        /// saved rows are not counted twice.
        /// </summary>
        public static DataTable ValidateTaoDonHang(AdaGrid g, string ID1, string LoaiCT = "DHB", DataTable dtitemold = null)
        {
            if (g == null || string.IsNullOrEmpty(ID1)) return null;
            DataTable dtGrid = g.Table;
            DataTable dtError = CanhBaoLotDateDialog.GetTable();
            bool CanhBaoDonHangVuotSoLuongKhaDung = PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung;
            int iCoutOld = dtitemold == null ? 0 : dtitemold.Rows.Count;
            IDictionary<string, double> dicSoLuong = new Dictionary<string, double>();
            IDictionary<int, double> dicOld = new Dictionary<int, double>();
            if (iCoutOld > 0)
            {
                // dicOld is keyed by row position in dtitemold and later read by row position in
                // dtGrid, so both tables must list rows in the same order.
                dicOld = GetSL_dtItemOld(dtitemold);
            }
            string mahangs = "";
            // For "DHB" every grid row's MaBienThe is checked. Other document types only check
            // rows whose IDItemReft is null.
            if (LoaiCT == "DHB")
            {
                //lấy hết mã hàng trong bảng itemGrid
                mahangs = StringUtils.join(Cols.MaBienThe, dtGrid, "|");
            }
            else
            {
                //lấy mã hàng ID1Ref trong bảng itemGrid
                DataRow[] foundRows = dtGrid.Select("IDItemReft is null");
                mahangs = StringUtils.join(Cols.MaBienThe, foundRows, "|");
            }
            string makhos = StringUtils.join(Cols.MaKho, dtGrid, "|");
            // With no item codes there is nothing to query, so the method returns null instead of
            // an empty table.
            if (string.IsNullOrEmpty(mahangs) || string.IsNullOrWhiteSpace(mahangs)) return null;
            if (CanhBaoDonHangVuotSoLuongKhaDung)
            {
                //lấy số lượng khả dụng
                dicSoLuong = GetSLKDByMaHangs(mahangs, makhos);
            }
            foreach (DataRow item in dtGrid.Rows)
            {
                if (!DataUtil.CanAccess(item)) continue;
                string mabienthe = CoreCols.GetString(Cols.MaBienThe, item);
                string makho = CoreCols.GetString(Cols.MaKho, item);
                string tenhang = CoreCols.GetString(Cols.TenHang, item);
                string mahang_makho = mabienthe + "|" + makho;
                long id = CoreCols.GetLong(Cols.ID, item);
                if (string.IsNullOrEmpty(mabienthe)) continue;
                double sl = CoreCols.GetDouble(Cols.SoLuong, item);
                double slold = 0;
                // Only modified rows get their old quantity back. Added rows count against the
                // full available quantity.
                if (item.RowState == DataRowState.Modified && iCoutOld > 0)
                {
                    int index = dtGrid.Rows.IndexOf(item);
                    if (dicOld.ContainsKey(index))
                    {
                        slold = dicOld[index];
                    }
                }
                
                // Kiểm tra số lượng khả dụng                
                if (dicSoLuong.ContainsKey(mabienthe))
                {
                    double slKhaDung = dicSoLuong[mabienthe];
                    // Available quantity is tracked per MaBienThe across rows, whatever the
                    // warehouse. Example: available 10, old 4, new 12: 12 is not above 14, so 10 -
                    // 12 + 4 = 2 is stored for the next row with that item. A new quantity of 15
                    // would warn and leave 10 in place.
                    if (sl > slKhaDung + slold)
                    {
                        CanhBaoLotDateDialog.Add(dtError, mabienthe + " - " + tenhang, sl, slKhaDung + slold, CanhBaoLotDate.DonHangVuotSLKD);

                    }
                    else
                    {
                        dicSoLuong[mabienthe] = slKhaDung - sl + slold;
                    }
                }
            }
            return dtError.Rows.Count > 0 ? dtError : null;
        }
        /// <summary>
        /// Validates an issue document row by row against stock and order figures. The rules are
        /// minimum stock, base-unit stock, CW-unit stock, remaining order quantity, and lot
        /// quantity and expiry, each switched by its own PosThietLap flag. Quantities already
        /// recorded for this ID1 are added back for saved rows.
        /// </summary>
        public static DataTable ValidateLotDateXuat(AdaGrid g, string ID1)
        {
            if (g == null || string.IsNullOrEmpty(ID1)) return null;
            DataTable dtGrid = g.Table;
            // The comma list is inserted into an SQL IN clause in GetSLDaXuatByID1. The pipe list
            // goes to the stored procedure through GetSumSLConLai.
            string mahangs = DataUtil.GetValueList(dtGrid, Cols.MaBienThe, ",");
            string mahangsstring = StringUtils.join(Cols.MaBienThe, dtGrid, "|");
            string ID1s = DataUtil.GetValueList(dtGrid, Cols.ID1Ref, ",");
            // Lấy số lượng đã xuất theo hóa đơn
            DataTable dtSLDaXuat = GetSLDaXuatByID1(ID1,mahangs);
            // Lấy số lượng tồn
            
            DataTable dt = GetSumSLConLai(mahangsstring);
            
            DataTable dtError = CanhBaoLotDateDialog.GetTable();
            // Remaining order quantities are loaded only when rows carry ID1Ref values. Without
            // them the order check is switched off.
            DataTable dtDonHangConLai = string.IsNullOrEmpty(ID1s) ? null : GetDonHangConLai(ID1s);

            bool IsQLLotDate = PosThietLap.IsQLLotDate;
            bool LotDateCanhBaoXuatVuotSLLot = IsQLLotDate && PosThietLap.LotDateCanhBaoXuatVuotSLLot;
            bool LotDateCanhBaoXuatHetHanDung = IsQLLotDate && PosThietLap.LotDateCanhBaoXuatHetHanDung;
            bool CanhBaoXuatDuoiMin = PosThietLap.CanhBaoXuatDuoiMin;
            bool CanhBaoTonTheoDVTCoBan = PosThietLap.CanhBaoTonTheoDVTCoBan;
            bool CanhBaoTonTheoDVTCW = PosThietLap.CanhBaoTonTheoDVTCW;
            bool CanhBaoXuatVuotDonHang = PosThietLap.CanhBaoXuatVuotDonHang && dtDonHangConLai != null;
            //check số lượng theo tổng
            IDictionary<string, double> dicSoLuongSUMLot = new Dictionary<string, double>();
            //check số lượng theo mahang
            IDictionary<string, double> dicSoLuong = new Dictionary<string, double>();
            IDictionary<string, double> dicSoLuongLotDate = new Dictionary<string, double>();
            IDictionary<string, double> dicSoLuongLotDateCW = new Dictionary<string, double>();
            DataRow r1 = null, r2 = null;
            foreach (DataRow item in dtGrid.Rows)
            {
                if (!DataUtil.CanAccess(item)) continue;
                string mabienthe = CoreCols.GetString(Cols.MaBienThe, item);
                long id = CoreCols.GetLong(Cols.ID, item);
                string idlot = CoreCols.GetString(Cols.IdLot, item);
                string makho = CoreCols.GetString(Cols.MaKho, item);
                string madvtcw = CoreCols.GetString(Cols.MaDVTCW, item);
                string madvt = CoreCols.GetString(Cols.MaDVT, item);
                string tenhang = CoreCols.GetString(Cols.TenHang, item);

                if (string.IsNullOrEmpty(mabienthe)) continue;
                r1 = null;
                r2 = null;
                // The stock row is matched by IdLot, item and warehouse first. If that finds
                // nothing, or lot management is off, the match falls back to item and warehouse
                // only.
                if (IsQLLotDate) r1 = DataUtil.SelectOne(dt, "IdLot='" + idlot + "' AND MaBienThe='" + mabienthe + "' and MaKho = '" + makho + "' ");
                if(r1 == null) r1 = DataUtil.SelectOne(dt, "MaBienThe='" + mabienthe + "' and MaKho = '" + makho + "' " );
                // The already-issued row is found the same way, and also by the grid row's ID.
                if (IsQLLotDate) r2 = DataUtil.SelectOne(dtSLDaXuat, string.Format("ID={0} AND IdLot='{1}' AND MaBienThe='{2}' and MaKho = '{3}' ", id, idlot, mabienthe, makho));
                if (r2 == null) r2 = DataUtil.SelectOne(dtSLDaXuat, string.Format("ID={0} AND MaBienThe='{1}' and MaKho = '{2}'", id, mabienthe, makho));
                double slDaLayOld = r2 == null ? 0 : CoreCols.GetDouble(Cols.SLXuat, r2);
                double slDaLayCWOld = r2 == null ? 0 : CoreCols.GetDouble(Cols.SoLuongCW, r2);
                double sl = CoreCols.GetDouble(Cols.SoLuong, item);
                double slcw = CoreCols.GetDouble(Cols.SoLuongCW, item);
                // A row whose quantity equals what is already recorded skips every check, the
                // expiry check included.
                if (sl == slDaLayOld)
                {
                   
                    continue;
                }
                DateTime ngayHienTai = DateTime.Now;
                // A missing stock row counts as zero stock.
                double slConLai = r1 == null ? 0 : CoreCols.GetDouble("SLDK", r1);
                double slConLaiCW = r1 == null ? 0 : CoreCols.GetDouble("SoLuongCW", r1);
                if (CanhBaoXuatDuoiMin)
                {
                    double slMin = CoreCols.GetDouble(Cols.SLTonToiThieu, r1);
                    // The first row of an item stores its balance after taking sl, floored at 0.
                    // Later rows of that item are checked against this stored balance instead of
                    // the stock figure. Example: stock 10, first row 4 stores 6, and a second row
                    // of 7 then checks 6 - 7.
                    if (dicSoLuongSUMLot.ContainsKey(mabienthe)) slConLai = dicSoLuongSUMLot[mabienthe];
                    else dicSoLuongSUMLot[mabienthe] = sl > slConLai ? 0 : slConLai - sl;
                    
                    // New rows (id <= 0) subtract their full quantity and also flag a minimum of
                    // 0. Saved rows only flag a positive minimum. When issued before, they add
                    // back slDaLayOld. Example: stock 5, issued 3, new 6, minimum 2: 5 + 3 - 6 =
                    // 2, which is not below 2, so no warning.
                    if (id <= 0)
                    {
                        if (slMin >= 0 && slConLai - sl < slMin)
                        {
                            CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slMin, CanhBaoLotDate.DuoiSLMin);
                        }
                    }
                    else
                    {
                        if(r2 != null)
                        {
                            if (slMin > 0 && slConLai + slDaLayOld - sl < slMin)
                            {
                                CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slMin, CanhBaoLotDate.DuoiSLMin);
                            }
                        }
                        else
                        {
                            if (slMin > 0 && slConLai - sl < slMin)
                            {
                                CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slMin, CanhBaoLotDate.DuoiSLMin);
                            }
                        }
                    }
                    
                }
                // Same running-balance scheme against base-unit stock, with dicSoLuong. The
                // warning text includes the remaining balance formatted with FormatNumSoLuong.
                if (CanhBaoTonTheoDVTCoBan)
                {
                    string detail = tenhang + " Đơn vị tính cơ bản " + madvt + " chỉ còn tồn: ";
                    if (dicSoLuong.ContainsKey(mabienthe)) slConLai = dicSoLuong[mabienthe];
                    else dicSoLuong[mabienthe] = sl > slConLai ? 0 : slConLai - sl;
                    
                    if (id <= 0)
                    {
                        if (slConLai - sl < 0)
                        {
                            CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai, CanhBaoLotDate.DuoiSLDVTCB,detail + slConLai.ToString(ThamSoHeThong.FormatNumSoLuong));
                        }
                    } 
                    else
                    {
                        if (r2 != null)
                        {
                            if (slConLai + slDaLayOld - sl < 0)
                            {
                                CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai + slDaLayOld, CanhBaoLotDate.DuoiSLDVTCB, detail + slConLai.ToString(ThamSoHeThong.FormatNumSoLuong));
                            }
                        }
                        else
                        {
                            if (slConLai - sl < 0)
                            {
                                CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai, CanhBaoLotDate.DuoiSLDVTCB, detail + slConLai.ToString(ThamSoHeThong.FormatNumSoLuong));
                            }
                        }
                    }
                }
                // CW quantities use SoLuongCW from the stock row and the grid. They have their own
                // dictionary and add back slDaLayCWOld for saved rows.
                if (CanhBaoTonTheoDVTCW)
                {
                    string detail = tenhang + " Đơn vị tính CW " + madvtcw + " chỉ còn tồn: ";
                    if (dicSoLuongLotDateCW.ContainsKey(mabienthe)) slConLaiCW = dicSoLuongLotDateCW[mabienthe];
                    else dicSoLuongLotDateCW[mabienthe] = slcw > slConLaiCW ? 0 : slConLaiCW - slcw;
                    if (id <= 0)
                    {
                        if (slConLaiCW - slcw < 0)
                        {
                            CanhBaoLotDateDialog.Add(dtError, mabienthe, slcw, slConLaiCW, CanhBaoLotDate.DuoiSLCW, detail + slConLaiCW.ToString(ThamSoHeThong.FormatNumSoLuongCW));
                        }
                    }
                    else
                    {
                        if (r2 != null)
                        {
                            if (slConLaiCW + slDaLayCWOld - slcw < 0)
                            {
                                CanhBaoLotDateDialog.Add(dtError, mabienthe, slcw, slConLaiCW + slDaLayCWOld, CanhBaoLotDate.DuoiSLCW, detail + slConLaiCW.ToString(ThamSoHeThong.FormatNumSoLuongCW));
                            }
                        }
                        else
                        {
                            if (slConLaiCW - slcw < 0)
                            {
                                CanhBaoLotDateDialog.Add(dtError, mabienthe, slcw, slConLaiCW, CanhBaoLotDate.DuoiSLCW, detail + slConLaiCW.ToString(ThamSoHeThong.FormatNumSoLuongCW));
                            }
                        }
                    }
                }
                // Example: remaining order 0 or no order row. A new row does not warn, because
                // DonHangConLai must be above 0. A saved row warns for any quantity above 0.
                if (CanhBaoXuatVuotDonHang)
                {
                    DataRow DonHangConLais = DataUtil.SelectOne(dtDonHangConLai, "MaBienThe='" + mabienthe + "'");
                    double DonHangConLai = DonHangConLais == null ? 0 : CoreCols.GetDouble(Cols.SLCLai, DonHangConLais);
                    if (id <= 0)
                    {
                        if (sl > DonHangConLai && DonHangConLai > 0)
                        {
                            CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, DonHangConLai, CanhBaoLotDate.QuaDonHang);
                        }                        
                    }
                    else
                    {
                        if (sl > DonHangConLai)
                        {
                            CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, DonHangConLai, CanhBaoLotDate.QuaDonHang);
                        }
                    }
                }
                string solot = CoreCols.GetString(Cols.SoLot, item);
                //phan lot date
                if (IsQLLotDate && !string.IsNullOrEmpty(solot))
                {
                    DateTime handung = CoreCols.GetDateTime(Cols.HanDung, item);
                    if (id <= 0)
                    {
                        if (dicSoLuongLotDate.ContainsKey(idlot)) slConLai = dicSoLuongLotDate[idlot];
                        else dicSoLuongLotDate[idlot] = sl > slConLai ? 0 : slConLai - sl;

                        if (sl > slConLai)
                        {
                            CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai, idlot, solot, handung, CanhBaoLotDate.QuaLotDate);
                        }
                        // Expiry is compared with the current date and time, so a HanDung of today
                        // at midnight already counts as past.
                        if (LotDateCanhBaoXuatHetHanDung && handung < ngayHienTai)
                        {
                            CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai, idlot, solot, handung, CanhBaoLotDate.QuaHanDung);
                        }
                    }
                    else
                    {
                        if (r2 != null)
                        {
                            // A saved row that was issued before is only rechecked when its
                            // quantity grew. The old quantity is added back to the lot balance.
                            if (sl > slDaLayOld)
                            {
                                if (sl > slConLai + slDaLayOld)
                                {
                                    CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai, idlot, solot, handung, CanhBaoLotDate.QuaLotDate);
                                }
                                if (LotDateCanhBaoXuatHetHanDung && handung < ngayHienTai)
                                {
                                    CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai, idlot, solot, handung, CanhBaoLotDate.QuaHanDung);
                                }
                            }
                        }
                        else
                        {
                            if (sl > slConLai)
                            {
                                CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai, idlot, solot, handung, CanhBaoLotDate.QuaLotDate);
                            }
                            if (LotDateCanhBaoXuatHetHanDung && handung < ngayHienTai)
                            {
                                CanhBaoLotDateDialog.Add(dtError, mabienthe, sl, slConLai, idlot, solot, handung, CanhBaoLotDate.QuaHanDung);
                            }
                        }
                        
                    }
                   
                }
               
            }
            return dtError.Rows.Count > 0 ? dtError : null;
        }
        /// <summary>
        /// Returns issued quantities for one document. mahang is pasted into the IN clause as
        /// given, so it must already be a valid SQL list.
        /// </summary>
        public static DataTable GetSLDaXuatByID1(string ID1,string mahang)
        {
            string sql = "SELECT ID,ID1,MaBienThe,IdLot,SLXuat,SoLuongCW,MaKho\nFROM dbo.S10T_SoHangHoa  WITH(NOLOCK)\nWHERE MaBienThe in (" + mahang + ") \n    and ID1=@ID1\n    \norder by ID1";
            DataTable dt = Db.QueryReturnTable(sql, "@ID1", SqlDbType.NVarChar, ID1);
            return dt;
        }
        public static IDictionary<int, double> GetSL_dtItemOld(DataTable dtitemold)
        {
            // Returns null on an empty table. ValidateTaoDonHang only calls it when rows exist.
            if (dtitemold.Rows.Count == 0) return null;
            Dictionary<int, double> dicIndexSL = new Dictionary<int, double>();
            foreach (DataRow item in dtitemold.Rows)
            {
                int index = dtitemold.Rows.IndexOf(item);
                dicIndexSL[index] = CoreCols.GetDouble("SoLuong", item);
            }
            return dicIndexSL;
        }
        /// <summary>
        /// Maps MaBienThe to SoLuongKhaDung from the stored procedure run with Type 1 and the given
        /// warehouses. A repeated MaBienThe keeps the last row's value.
        /// </summary>
        public static IDictionary<string, double> GetSLKDByMaHangs(string mahangs,string makho="")
        {
            DataTable dt = GetSumSLConLai(mahangs, makho,1);
            Dictionary<string, double> dic = new Dictionary<string, double>();
            foreach (DataRow item in dt.Rows)
            {
                dic[CoreCols.GetString("MaBienThe", item)] = CoreCols.GetDouble("SoLuongKhaDung", item);
            }
            return dic;
        }
        public static IDictionary<string, double> GetSLMinByMaHangs(string mahangs)
        {
            // The item's own SLTonToiThieu wins, then the group's MinQty, then 0. The
            // pipe-separated codes are passed with '|' to S00F_XuLyCatChuoi, whose ma column feeds
            // the IN filter.
            string sql = @"SELECT a.MaHang,ISNULL(ISNULL(a.SLTonToiThieu,b.MinQty),0) AS SLToiThieu 
                FROM  dbo.S00T_HangHoa a WITH(NOLOCK) LEFT JOIN dbo.S00T_NhomHang b WITH(NOLOCK) ON a.NhomHang = b.MaNhom
                WHERE a.MaHang IN (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@MaHang,'|'))";
            DataTable dt = Db.QueryReturnTable(sql, "@MaHang", SqlDbType.NVarChar, mahangs);
            Dictionary<string, double> dic = new Dictionary<string, double>();
            foreach (DataRow item in dt.Rows)
            {
                dic[CoreCols.GetString("MaHang", item)] = CoreCols.GetDouble("SLToiThieu", item);
            }
            return dic;
        }
        public static DataTable GetSumSLConLai(string mahangs,string sMaKho="",int Type=0)
        {
            // Runs S00S_Validate_XuatHang with the current date, the warehouse and item lists,
            // Type and an empty ID1. ValidateLotDateXuat passes no warehouse list, while
            // GetSLKDByMaHangs passes one.
            DataTable dt = Db.FetchTable("S00S_Validate_XuatHang", "@Ngay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now), "@MaKho", SqlDbType.NVarChar, sMaKho, "@MaHang", SqlDbType.NVarChar, mahangs, "@Type", SqlDbType.SmallInt, Type, "@ID1", SqlDbType.NVarChar, "");
            return dt;
        }
        public static DataTable GetSoLuongTon(string mahang)
        {
            // SLCLai is total SLNhap minus total SLXuat per item, lot and expiry. The inner join
            // on S00T_NhomHang leaves out items whose group has no match.
            string sql = "SELECT isnull(a.MaBienThe,a.MaHang) as MaBienThe,a.SoLot,a.HanDung,a.IdLot,isnull(nh.MinQty,0) MinQty\n    ,isnull(hh.SLTonToiThieu,0) SLTonToiThieu,(SUM(a.SLNhap) - SUM(a.SLXuat)) AS SLCLai,hh.TinhTonKho as CheckTonKho\nFROM dbo.S10T_SoHangHoa a WITH(NOLOCK)\n    join S00T_HangHoa hh WITH(NOLOCK) on a.MaBienThe = hh.MaHang\n    inner join S00T_NhomHang nh WITH(NOLOCK) on hh.NhomHang = nh.MaNhom\nWHERE a.MaBienThe in (" + mahang + ")\ngroup by a.MaBienThe,a.MaHang,a.SoLot,a.HanDung,a.IdLot,hh.SLTonToiThieu,nh.MinQty,hh.TinhTonKho";
            DataTable dt = Db.QueryReturnTable(sql);
            return dt;
        }
        private static DataTable GetDonHangConLai(string ID1)
        {
            // For each MaBienThe, sums the ordered quantity across the listed orders and subtracts
            // the quantity on non-cancelled invoices whose MaHopDong is among them. Items never
            // invoiced keep their full quantity. Example: ordered 10, invoiced 4 gives SLClai 6.
            string sql = @"with hdBanItems as (
	SELECT a.MaHopDong,b.MaHang,SUM(b.SoLuong) AS SoLuongDaGiao 
	FROM dbo.S04T_HOADONBAN_INFO a 
	INNER JOIN	 dbo.S04T_HOADONBAN_ITEM  b  ON a.ID1 =  b.ID1
	WHERE ISNULL(a.Huy,0) = 0 and 
	isnull(a.MaHopDong,'') in (" + ID1 + @")
	GROUP BY a.MaHopDong,b.MaHang
)
, dhBanItems as (
	Select    a.MaBienThe, sum(a.SoLuong) SoLuong
	from S04T_DonDatHangBan_ITEM a 
	where a.ID1 in (" + ID1 + @")
	group by a.MaBienThe
)
Select    a.MaBienThe, a.SoLuong - ISNULL(e.SoLuongDaGiao,0) AS SLClai
from dhBanItems a 
LEFT JOIN hdBanItems e ON a.MaBienThe = e.MaHang";
            return Db.QueryReturnTable(sql);
        }
    }
}

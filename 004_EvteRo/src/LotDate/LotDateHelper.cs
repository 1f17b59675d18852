using TalriRo;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace EvteRo.LotDate
{
    /// <summary>
    /// Checks for lot and expiry data on receipts and issues. Warning methods return a table of
    /// warnings, or null when there is none.
    /// </summary>
    public static class LotDateHelper
    {
        #region === EVENT HANDLERS ===
        /// <summary>
        /// Xử lý sự kiện sau khi kết thúc chỉnh nhập liệu lưới.
        /// </summary>
        public static void AfterEditNhap(IGridData g, string colName, bool isHDM = false, bool isPNK = false)
        {
        }

        /// <summary>
        /// Cập nhật IdLot cho 1 dòng (DataRow) chứa thông tin hàng hóa + SoLot đã chọn, dòng phải là hàng mới thêm.
        /// Hiện tại phần Nhập đang dùng hàm này.
        /// </summary>
        public static int FillIdLotIfEmpty(this DataRow row, int index,
            DataTable dtHangHoa, string prefix, Dictionary<string, string> dicSoLot = null)
        {
            string idLot = Cols.GetString(Cols.IdLot, row);
            string soLot = Cols.GetString(Cols.SoLot, row);
            string maHang = Cols.GetString(Cols.MaHang, row);
            string soLuong = Cols.GetString(Cols.SoLuong, row);
            string maKho = Cols.GetString(Cols.MaKho, row);

            string key = soLot;
            if (string.IsNullOrEmpty(soLot))
            {
                // When there is no lot number, one is built as prefix.item.warehouse; for example,
                // "P", "A1", "K1" gives "P.A1.K1". Longer than 50 characters falls back to the
                // prefix alone, or "" when the prefix is null. The key is written back to SoLot.
                key = prefix + "." + maHang + "." + maKho;
                if (key.Length > 50)
                {
                    key = prefix ?? "";
                }
                Cols.SetValue(Cols.SoLot, row, key);
            }

            // When lots are split per document, an IdLot is generated only if the row has none.
            // The lot-number-to-IdLot mapping is recorded only for newly generated ids.
            if (PosThietLap.TachLotTheoChungTu)
            {// PNK này chỉ có 1 dòng thì vẫn cần sinh IdLot, không thì PNK A có 1 maHang và 1 soLot cùng với PNK B cũng 1 mã hàng & số lot thì sẽ bị ghi đè thông tin và một chứng từ sẽ bị mất.
                if (string.IsNullOrEmpty(idLot))
                {
                    // The row number is joined as text, not added. With prefix "P" and index 3
                    // this gives "P_31" followed by the "_yyMMdd" stamp. Two receipts built on the
                    // same day with the same prefix and index get the same IdLot.
                    idLot = prefix + "_" + index.ToString() + 1.ToString() + DateTime.Now.ToString("_yyMMdd");
                    if (dicSoLot != null)
                    {
                        dicSoLot[key] = idLot;
                    }
                    Cols.SetValue(Cols.IdLot, row, idLot);
                }
            }
            else
            {
                // Otherwise IdLot is always overwritten with the lot key, so the same lot number
                // in the same item shares one IdLot across documents.
                Cols.SetValue(Cols.IdLot, row, key);
            }

            // The index is returned unchanged; advancing it is left to the caller.
            return index;
        }

        /// <summary>
        /// Sự kiện khi user finish editor của FlexGrid
        /// Xử lý chuyện không được thay đổi Số Lot cũ.
        /// Chỉ được thay đổi hạn dùng
        /// </summary>
        public static void ValidateLotDateNhap(AdaGrid g, ValidateEditEventArgs e)
        {
            if (g == null || e == null) return;

            string colName = g.Cols[e.Col].Name;
            bool shouldCancel = ShouldCancelLotDateNhap(g, colName, g.EditorText);

            if (shouldCancel)
            {
                e.Cancel = true;
                // With FlexGrid the editor is also closed and its text discarded, so the cell
                // keeps its previous value.
                g.FinishEditing(true);
            }
        }

        /// <summary>
        /// Sự kiện khi user finish editor của FlatGrid
        /// Xử lý chuyện không được thay đổi Số Lot cũ.
        /// Chỉ được thay đổi hạn dùng
        /// </summary>
        public static void ValidateLotDateNhap(FlatGrid g, FlatValidateEditEventArgs e)
        {
            if (g == null || e == null) return;

            bool shouldCancel = ShouldCancelLotDateNhap(g, e.ColName, e.EditorText);
            if (shouldCancel)
            {
                // FlatGrid only needs the cancel flag.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Kiểm tra xem có nên hủy thay đổi khi sửa Số Lot hoặc Hạn dùng không.
        /// Chỉ được phép thay đổi Hạn dùng nếu số lot đã dùng.
        /// </summary>
        private static bool ShouldCancelLotDateNhap(IGridData g, string colName, string editorText)
        {
            // Thay cột làm thay đổi Số Lot hoặc Hạn Dùng
            if (!Cols.Is(Cols.SoLot, colName) && !Cols.Is(Cols.HanDung, colName)) return false;

            // Không chạy QLLot thì vẫn cho thay đổi thoải mái
            if (!PosThietLap.IsQLLotDate) return false;

            // Dòng không chạy QLLot thì id lot rỗng, vẫn cho thay đổi thoải mái
            string idlot = Cols.GetString(Cols.IdLot, g);
            // Rows without an IdLot are not guarded, whatever the lot-management setting.
            if (string.IsNullOrEmpty(idlot)) return false;

            // A null editor value is treated as empty so the Equals calls below cannot throw.
            editorText = editorText ?? string.Empty;
            string text;

            // Xử lý thay đổi số lot
            if (Cols.Is(Cols.SoLot, colName))
            {
                // An edit is allowed when no export row exists for this IdLot. Only the first
                // export row found is compared.
                string oldValue = GetLotDateDaXuat(idlot, true);

                if (string.IsNullOrEmpty(oldValue) || editorText.Equals(oldValue))
                {
                    // Chưa có Số Lot cũ hoặc giá trị không thay đổi thì được phép sửa.
                    return false;
                }

                Msg.Warning("Đã xuất hàng cho Lot này, không được phép sửa, vui lòng kiểm tra lại.");
                return true;
            }

            // Xử lý thay đổi Hạn dùng
            if (string.IsNullOrEmpty(Cols.GetString(Cols.SoLot, g)))
            {
                // Chưa có số lot thì không được sửa hạn dùng.
                return true;
            }

            // The date is compared as dd/mm/yyyy text (SQL style 103). An editor value in any
            // other format counts as a change and is refused once the lot has been exported.
            text = GetLotDateDaXuat(idlot, false);
            if (string.IsNullOrEmpty(text) || editorText.Equals(text))
            {
                // Có số lot cũ nhưng chưa được sử dụng hoặc giá trị không thay đổi thì được phép sửa.
                return false;
            }

            Msg.Warning("Đã xuất hàng cho Lot này, không được phép sửa, vui lòng kiểm tra lại.");
            return true;
        }

        /// <summary>
        /// Kiểm tra giá trị Lot/Date đã xuất chưa.
        /// </summary>
        public static string GetLotDateDaXuat(string idlot, bool getSoLot = true)
        {
            string sqlQuery = "";
            if (getSoLot)
            {
                // Only export rows ("Xuat") count. Returns null or empty when the lot has never
                // been exported.
                sqlQuery = "select top 1 SoLot from dbo.S10T_SoHangHoa WITH(NOLOCK)\r\nwhere IdLot = @IdLot and LoaiNX=@LoaiNX";
            }
            else
            {
                sqlQuery = "select top 1 convert(varchar,HanDung,103) from dbo.S10T_SoHangHoa WITH(NOLOCK)\r\nwhere IdLot = @IdLot and LoaiNX=@LoaiNX";
            }

            return Db.QueryScalar<string>(sqlQuery, "@IdLot", SqlDbType.VarChar, idlot, "@LoaiNX", SqlDbType.NVarChar, "Xuat");
        }

        /// <summary>
        /// Mở phần nhập Lot/Date cho Phiếu xuất
        /// </summary>
        public static void EnableCotLotDateXuat(IGridData g)
        {
        }

        /// <summary>
        /// Khi chọn xong Mã bản thể thì xét số Lot đã xuất của mã bản thể đó hay chưa.
        /// Nếu rồi thì reset giá trị lại; Chưa -> cứ để bình thường.
        /// </summary>
        public static void AfterEditXuat(IGridData g, string colName)
        {
            if (!PosThietLap.IsQLLotDate) return;
            if (Cols.Is(Cols.MaBienThe, colName))
            {
                string idlot = Cols.GetString(Cols.IdLot, g);
                string soLot = Cols.GetString(Cols.SoLot, g);
                string maBienThe = Cols.GetString(Cols.MaBienThe, g);

                if (!string.IsNullOrEmpty(idlot))
                {
                    // isnull(MaBienThe, MaHang) lets receipt rows stored without a variant match
                    // on the item code.
                    string sqlQuery = "select count(1) from S10T_SoHangHoa WITH(NOLOCK)\r\nwhere isnull(idlot,'')=@IdLot and SoLot=@SoLot\r\nand isnull(MaBienThe,MaHang) = @MaBienThe\r\nand LoaiNX=@LoaiNX";
                    object val = Db.QueryScalar(sqlQuery, "@IdLot", SqlDbType.VarChar, idlot, "@SoLot", SqlDbType.VarChar, soLot, "@MaBienThe", SqlDbType.VarChar, maBienThe, "@LoaiNX", SqlDbType.VarChar, "Nhap");
                    // When the chosen variant has no receipt with this IdLot and lot number, all
                    // three lot fields are cleared so a lot from another variant is not kept.
                    if (Fields.ToInt(val, 0) <= 0)
                    {
                        Cols.SetValue(Cols.IdLot, g, DBNull.Value);
                        Cols.SetValue(Cols.SoLot, g, DBNull.Value);
                        Cols.SetValue(Cols.HanDung, g, DBNull.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Kiểm tra Số lượng kinh doanh để cảnh báo trước khi Tạo phiếu xuất
        /// </summary>
        public static DataTable ValidateTaoDonHang(IGridData g, string ID1, string LoaiCT = "DHB", DataTable dtitemold = null)
        {
            // A missing grid or empty ID1 yields null, the same as having no warnings.
            if (g == null || string.IsNullOrEmpty(ID1)) return null;
            DataTable dtCurrent = g.Table;
            DataTable dtResult = CanhBaoLotDateDialog.GetTable();
            bool checkSLKD = PosThietLap.CanhBaoDonHangVuotSoLuongKhaDung;
            int newCnt = dtitemold == null ? 0 : dtitemold.Rows.Count;

            IDictionary<string, double> oldValues = new Dictionary<string, double>();
            IDictionary<int, double> rowIndex = new Dictionary<int, double>();

            if (newCnt > 0)
            {
                rowIndex = GetSL_dtItemOld(dtitemold);
            }

            // Lấy danh sách mã hàng dòng khác null và -> để query mảng giá trị hàng hóa
            string mahangs = "";

            if (LoaiCT == "DHB")
            {
                mahangs = StringUtils.join(Cols.MaBienThe, dtCurrent, "|");
            }
            else
            {
                // For documents other than DHB, only rows without IDItemReft feed the item list
                // for the availability query. The loop below still visits every row.
                DataRow[] arrCurrents = dtCurrent.Select("IDItemReft is null");
                mahangs = StringUtils.join(Cols.MaBienThe, arrCurrents, "|");
            }

            string listMaKho = StringUtils.join(Cols.MaKho, dtCurrent, "|");

            // Returns null when no row has an item code.
            if (string.IsNullOrEmpty(mahangs) || string.IsNullOrWhiteSpace(mahangs))
                return null;
            // Lấy danh sách Số lượng kinh doanh của mã hàng hóa
            if (checkSLKD)
            {
                // When the setting is off, oldValues stays empty and the loop never adds a
                // warning.
                oldValues = GetSLKDByMaHangs(mahangs, listMaKho);
            }

            foreach (DataRow row in dtCurrent.Rows)
            {
                if (!DataUtil.CanAccess(row)) { continue; }
                string maBienThe = Cols.GetString(Cols.MaBienThe, row);
                string maKho = Cols.GetString(Cols.MaKho, row);
                string tenHang = Cols.GetString(Cols.TenHang, row);

                string key = maBienThe + "|" + maKho;
                long id = Cols.GetLong(Cols.ID, row);

                if (string.IsNullOrEmpty(maBienThe))
                {
                    continue;
                }

                double value = Cols.GetDouble(Cols.SoLuong, row); //số lượng mới
                double valueOld = 0;

                // The old quantity is matched by row position, so dtitemold must list rows in the
                // same order as the grid table. Adding it back lets a saved order keep its own
                // quantity. For example, with 10 available, old 4 and new 12: 12 is not above 14,
                // so there is no warning.
                if (row.RowState == DataRowState.Modified && newCnt > 0)
                {
                    int i_row = dtCurrent.Rows.IndexOf(row);
                    if (rowIndex.ContainsKey(i_row))
                    {
                        valueOld = rowIndex[i_row];//số lượng cũ
                    }
                }

                if (oldValues.ContainsKey(maBienThe))
                {
                    double checkValues = oldValues[maBienThe];//SL hiện tại
                    if (value > checkValues + valueOld)
                    {
                        CanhBaoLotDateDialog.Add(dtResult, maBienThe + " - " + tenHang, value, checkValues + valueOld, CanhBaoLotDate.DonHangVuotSLKD);
                    }
                    else
                    {
                        // Availability is reduced only when the row passes, so later rows of the
                        // same item see less. Continuing the example: 10 - 12 + 4 = 2. After a
                        // warning the amount is left unchanged.
                        oldValues[maBienThe] = checkValues - value + valueOld;
                    }
                }
            }

            // Returns null when there are no warnings.
            return dtResult.Rows.Count <= 0 ? null : dtResult;
        }

        //kiểm tra điều kiện xuất hàng, không được xuất vượt lotdate, số lượng tồn
        public static DataTable ValidateLotDateXuat(IGridData g, string ID1)
        {
            // Lấy số lượng xuất
            if (g == null || string.IsNullOrEmpty(ID1)) return null;
            DataTable dtCurrent = g.Table;

            string mahangs = StringUtils.join(Cols.MaBienThe, dtCurrent, "|");
            string ID1s = StringUtils.join(Cols.ID1Ref, dtCurrent, "|");

            DataTable dtSoLuongDaXuat = GetSLDaXuatByID1(ID1, mahangs);

            // Lấy tồn kho hiện tại
            DataTable dtCLai = GetSumSLConLai(mahangs);

            // Result
            DataTable dtResult = CanhBaoLotDateDialog.GetTable();

            // Đơn hàng bán liên quan tới Phiếu xuất kho hiện tại
            DataTable dtDonHangConLai = string.IsNullOrEmpty(ID1s) ? null : GetDonHangConLai(ID1s);

            bool isQLLot = PosThietLap.IsQLLotDate;
            bool checkSLLot = isQLLot && PosThietLap.LotDateCanhBaoXuatVuotSLLot;
            bool checkHSD = isQLLot && PosThietLap.LotDateCanhBaoXuatHetHanDung;

            bool checkSLMin = PosThietLap.CanhBaoXuatDuoiMin;
            bool checkSLBase = PosThietLap.CanhBaoTonTheoDVTCoBan;
            bool checkSLCW = PosThietLap.CanhBaoTonTheoDVTCW;
            bool checkDH = PosThietLap.CanhBaoXuatVuotDonHang && dtDonHangConLai != null;

            IDictionary<string, double> newKeys = new Dictionary<string, double>();
            IDictionary<string, double> newMins = new Dictionary<string, double>();
            IDictionary<string, double> newBases = new Dictionary<string, double>();
            IDictionary<string, double> newCws = new Dictionary<string, double>();

            DataRow rdXuatNews = null;
            DataRow rdXuatOlds = null;

            // Duyệt dòng hiện tại
            foreach (DataRow row in dtCurrent.Rows)
            {
                if (!DataUtil.CanAccess(row)) continue;
                string mahang = Cols.GetString(Cols.MaBienThe, row);
                long id = Cols.GetLong(Cols.ID, row);
                string idlot = Cols.GetString(Cols.IdLot, row);
                string maKho = Cols.GetString(Cols.MaKho, row);

                string maDVTCW = Cols.GetString(Cols.MaDVTCW, row);
                string maDVTCB = Cols.GetString(Cols.MaDVT, row);
                string tenHang = Cols.GetString(Cols.TenHang, row);

                if (string.IsNullOrEmpty(mahang))
                {
                    continue;
                }

                rdXuatNews = null;
                rdXuatOlds = null;

                if (isQLLot)
                {
                    // The stock row is looked up per lot first, then falls back to the
                    // item-and-warehouse row when the lot row is missing or lot management is off.
                    rdXuatNews = DataUtil.SelectOne(dtCLai, "IdLot='" + idlot + "' AND MaBienThe='" + mahang + "' and MaKho = '" + maKho + "'");
                }
                if (rdXuatNews == null)
                {
                    rdXuatNews = DataUtil.SelectOne(dtCLai, "MaBienThe='" + mahang + "' and MaKho = '" + maKho + "' ");
                }

                if (isQLLot)
                {
                    // The saved export quantity is matched by this row's ID, so new rows (ID <= 0)
                    // normally find nothing and count as 0.
                    rdXuatOlds = DataUtil.SelectOne(dtSoLuongDaXuat, string.Format("ID={0} AND IdLot='{1}' AND MaBienThe='{2}' and MaKho = '{3}' ", id, idlot, mahang, maKho));
                }
                // Lấy số lượng xuất cũ.
                if (rdXuatOlds == null)
                {
                    rdXuatOlds = DataUtil.SelectOne(dtSoLuongDaXuat, string.Format("ID={0} AND MaBienThe='{1}' and MaKho = '{2}'", id, mahang, maKho));
                }

                double sumXuatOld = rdXuatOlds == null ? 0 : Cols.GetDouble(Cols.SLXuat, rdXuatOlds);
                double sumXuatOldCW = rdXuatOlds == null ? 0 : Cols.GetDouble(Cols.SoLuongCW, rdXuatOlds);
                double sumXuatNew = Cols.GetDouble(Cols.SoLuong, row);
                double valueNewCW = Cols.GetDouble(Cols.SoLuongCW, row);

                // Nếu số lượng không đổi so với trước thì bỏ qua
                if (sumXuatNew == sumXuatOld)
                {
                    continue;
                }

                DateTime curDate = DateTime.Now;

                // Gán số lượng còn lại đầu tiên
                double kLai = rdXuatNews == null ? 0 : Cols.GetDouble("SLDK", rdXuatNews);
                double kLaiCW = rdXuatNews == null ? 0 : Cols.GetDouble("SoLuongCW", rdXuatNews);

                // Xử lý số lượng dưới mức tối thiểu
                if (checkSLMin)
                {
                    // The minimum comes from the stock procedure's row, not from
                    // GetSLMinByMaHangs.
                    double min = Cols.GetDouble(Cols.SLTonToiThieu, rdXuatNews);

                    if (newMins.ContainsKey(mahang))
                    {
                        kLai = newMins[mahang];
                        newMins[mahang] = sumXuatNew > kLai ? 0 : kLai - sumXuatNew;
                    }
                    else
                    {
                        // The running remainder is stored when an item is first seen, floored at
                        // 0, and each later row of the same item lowers it further. For example,
                        // with stock 10: row one takes 4 and stores 6, row two takes 3 and is
                        // checked against 6, and row three is checked against 3.
                        newMins[mahang] = sumXuatNew > kLai ? 0 : kLai - sumXuatNew;
                    }

                    // Kiểm tra Số lượng xuất cũ
                    if (id <= 0)
                    {// Câu này cho mới
                        // New rows warn even when the minimum is 0, which happens once stock would
                        // go negative. Edited rows below require a minimum above 0.
                        if (min >= 0 && kLai - sumXuatNew < min)
                        {
                            CanhBaoLotDateDialog.Add(dtResult, mahang, sumXuatNew, min, CanhBaoLotDate.DuoiSLMin);
                        }
                    }
                    else
                    {// Cho sửa
                        // Kiểm tra Số lượng xuất cũ
                        if (rdXuatNews != null)
                        {
                            // The row's saved quantity is added back to the stock figure. For
                            // example, with stock 5, saved 3, new 7 and minimum 2: 5 + 3 - 7 = 1,
                            // which is below 2, so it warns. The warning carries the minimum, not
                            // the remainder.
                            if (min > 0 && kLai + sumXuatOld - sumXuatNew < min)
                            {
                                CanhBaoLotDateDialog.Add(dtResult, mahang, sumXuatNew, min, CanhBaoLotDate.DuoiSLMin);
                            }
                        }
                        else
                        {
                            if (min > 0 && kLai - sumXuatNew < min)
                            {
                                CanhBaoLotDateDialog.Add(dtResult, mahang, sumXuatNew, min, CanhBaoLotDate.DuoiSLMin);
                            }
                        }
                    }
                }

                // Số lượng khả dụng còn tính theo Dvt cơ bản
                if (checkSLBase)
                {
                    string msg = tenHang + " Đơn vị tính cơ bản " + maDVTCB + " chỉ còn tồn: ";
                    if (newBases.ContainsKey(mahang))
                    {
                        kLai = newBases[mahang];
                        newBases[mahang] = sumXuatNew > kLai ? 0 : kLai - sumXuatNew;
                    }
                    else
                    {
                        newBases[mahang] = sumXuatNew > kLai ? 0 : kLai - sumXuatNew;
                    }

                    if (id <= 0)
                    {
                        if (kLai - sumXuatNew < 0)
                        {
                            // Số lượng tồn tính trên theo DVT không đủ
                            CanhBaoLotDateDialog.Add(dtResult
                                , mahang, sumXuatNew, kLai
                                , CanhBaoLotDate.DuoiSLDVTCB, msg
                                + kLai.ToString(ThamSoHeThong.FormatNumSoLuong));
                        }
                    }
                    else
                    {
                        // Kiểm tra Số lượng xuất cũ
                        if (rdXuatNews != null)
                        {
                            // The limit passed includes the saved quantity, while the message text
                            // shows kLai alone.
                            if (kLai + sumXuatOld - sumXuatNew < 0)
                            {
                                CanhBaoLotDateDialog.Add(dtResult
                                    , mahang, sumXuatNew, kLai + sumXuatOld
                                    , CanhBaoLotDate.DuoiSLDVTCB, msg
                                    + kLai.ToString(ThamSoHeThong.FormatNumSoLuong));
                            }
                        }
                        else
                        {
                            if (kLai - sumXuatNew < 0)
                            {
                                CanhBaoLotDateDialog.Add(dtResult
                                    , mahang, sumXuatNew, kLai
                                    , CanhBaoLotDate.DuoiSLDVTCB, msg
                                    + kLai.ToString(ThamSoHeThong.FormatNumSoLuong));
                            }
                        }
                    }
                }

                // Số lượng khả dụng còn tính theo Dvt chuyển đổi
                if (checkSLCW)
                {
                    string msg = tenHang + " Đơn vị tính CW " + maDVTCW + " chỉ còn tồn: ";

                    if (newCws.ContainsKey(mahang))
                    {
                        kLaiCW = newCws[mahang];
                        newCws[mahang] = valueNewCW > kLaiCW ? 0 : kLaiCW - valueNewCW;
                    }
                    else
                    {
                        // The CW check keeps its own remainder in kLaiCW, separate from kLai.
                        newCws[mahang] = valueNewCW > kLaiCW ? 0 : kLaiCW - valueNewCW;
                    }

                    // Kiểm tra SL nhập hới
                    if (id <= 0)
                    {
                        if (kLaiCW - valueNewCW < 0)
                        {
                            // Số lượng tồn tính trên theo DVT không đủ
                            CanhBaoLotDateDialog.Add(dtResult
                                , mahang, valueNewCW, kLaiCW
                                , CanhBaoLotDate.DuoiSLCW, msg
                                + kLaiCW.ToString(ThamSoHeThong.FormatNumSoLuongCW));
                        }
                    }
                    else
                    {
                        // Kiểm tra Số lượng xuất cũ
                        if (rdXuatNews != null)
                        {
                            if (kLaiCW + sumXuatOldCW - valueNewCW < 0)
                            {
                                CanhBaoLotDateDialog.Add(dtResult
                                    , mahang, valueNewCW, kLaiCW + sumXuatOldCW
                                    , CanhBaoLotDate.DuoiSLCW, msg
                                    + kLaiCW.ToString(ThamSoHeThong.FormatNumSoLuongCW));
                            }
                        }
                        else
                        {
                            if (kLaiCW - valueNewCW < 0)
                            {
                                CanhBaoLotDateDialog.Add(dtResult
                                    , mahang, valueNewCW, kLaiCW
                                    , CanhBaoLotDate.DuoiSLCW, msg
                                    + kLaiCW.ToString(ThamSoHeThong.FormatNumSoLuongCW));
                            }
                        }
                    }
                }

                if (checkDH)
                {
                    // The remainder is looked up by item only, summed over all linked orders.
                    DataRow dhRow = DataUtil.SelectOne(dtDonHangConLai, "MaBienThe='" + mahang + "'");
                    double dhValue = dhRow == null ? 0 : Cols.GetDouble(Cols.SLCLai, dhRow);
                    if (id <= 0)
                    {
                        // New rows warn only when the order still has quantity left. Edited rows
                        // also warn when the item is not on any linked order, where dhValue is 0.
                        if (sumXuatNew > dhValue && dhValue > 0)
                        {
                            CanhBaoLotDateDialog.Add(dtResult, mahang, sumXuatNew, dhValue, CanhBaoLotDate.QuaDonHang);
                        }
                    }
                    else
                    {
                        if (sumXuatNew > dhValue)
                        {
                            CanhBaoLotDateDialog.Add(dtResult, mahang, sumXuatNew, dhValue, CanhBaoLotDate.QuaDonHang);
                        }
                    }
                }

                string soLot = Cols.GetString(Cols.SoLot, row);

                // Nếu có sử dụng LotDate thì kiểm tra như sau
                if (isQLLot && !string.IsNullOrEmpty(soLot))
                {
                    DateTime han = Cols.GetDateTime(Cols.HanDung, row);
                    // Phiếu mới
                    if (id <= 0)
                    {
                        if (newKeys.ContainsKey(idlot))
                        {
                            kLai = newKeys[idlot];
                            newKeys[idlot] = sumXuatNew > kLai ? 0 : kLai - sumXuatNew;
                        }
                        else
                        {
                            newKeys[idlot] = sumXuatNew > kLai ? 0 : kLai - sumXuatNew;
                        }

                        // Kiểm tra Số lượng xuất hiện tại
                        if (sumXuatNew > kLai)
                        {
                            CanhBaoLotDateDialog.Add(dtResult,
                                mahang, sumXuatNew, kLai, idlot, soLot, han,
                                CanhBaoLotDate.QuaLotDate);
                        }
                        // The expiry is compared with the current date and time. If HanDung holds
                        // only a date, it is midnight, so a lot expiring today already counts as
                        // expired.
                        if (checkHSD && han < curDate)
                        {
                            CanhBaoLotDateDialog.Add(dtResult,
                                 mahang, sumXuatNew, kLai, idlot, soLot, han,
                                 CanhBaoLotDate.QuaHanDung);
                        }
                    }
                    else
                    {
                        // Phiếu đã có
                        if (rdXuatNews != null)
                        {
                            // Kiểm tra Số lượng của IdLon đó còn là bnhiu.
                            if (sumXuatNew > sumXuatOld)
                            {
                                if (sumXuatNew > kLai + sumXuatOld)
                                {
                                    CanhBaoLotDateDialog.Add(dtResult,
                                        mahang, sumXuatNew, kLai, idlot, soLot, han,
                                        CanhBaoLotDate.QuaLotDate);
                                }
                                if (checkHSD && han < curDate)
                                {
                                    CanhBaoLotDateDialog.Add(dtResult,
                                         mahang, sumXuatNew, kLai, idlot, soLot, han,
                                         CanhBaoLotDate.QuaHanDung);
                                }
                            }
                        }
                        else
                        {
                            // Kiểm tra Số lượng xuất hiện tại
                            if (sumXuatNew > kLai)
                            {
                                CanhBaoLotDateDialog.Add(dtResult,
                                    mahang, sumXuatNew, kLai, idlot, soLot, han,
                                    CanhBaoLotDate.QuaLotDate);
                            }
                            if (checkHSD && han < curDate)
                            {
                                CanhBaoLotDateDialog.Add(dtResult,
                                     mahang, sumXuatNew, kLai, idlot, soLot, han,
                                     CanhBaoLotDate.QuaHanDung);
                            }
                        }
                    }
                }
            }// hết dòng

            // Returns null when there is nothing to warn about, so callers test for null rather
            // than an empty table.
            return dtResult.Rows.Count <= 0 ? null : dtResult;
        }

        #endregion

        #region === SQL Helper ===

        /// <summary>
        /// Lấy số lượng xuất cũ
        /// </summary>
        public static DataTable GetSLDaXuatByID1(string ID1, string mahang)
        {
            // The item list is '|'-separated and split by S00F_XuLyCatChuoi; a null list becomes
            // "" and matches nothing.
            string sql = "SELECT ID,ID1,MaBienThe,IdLot,SLXuat,SoLuongCW,MaKho\r\nFROM dbo.S10T_SoHangHoa  WITH(NOLOCK)\r\nWHERE MaBienThe in (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@MaHangs,'|')) \r\n    and ID1=@ID1\r\n    \r\norder by ID1";
            return Db.QueryReturnTable(sql, "@MaHangs", SqlDbType.NVarChar, mahang ?? "", "@ID1", SqlDbType.NVarChar, ID1);
        }

        public static IDictionary<int, double> GetSL_dtItemOld(DataTable dtitemold)
        {
            // Returns null for an empty table; keys are row positions 0..n-1.
            if (dtitemold.Rows.Count == 0) return null;
            Dictionary<int, double> dic = new Dictionary<int, double>();
            foreach (DataRow dr in dtitemold.Rows)
            {
                int i = dtitemold.Rows.IndexOf(dr);
                dic[i] = Cols.GetDouble("SoLuong", dr);
            }
            return dic;
        }

        /// <summary>
        /// Lấy Số lượng kinh doanh của mã hàng hóa
        /// </summary>
        public static IDictionary<string, double> GetSLKDByMaHangs(string mahangs, string makho = "")
        {
            DataTable dtCLai = GetSumSLConLai(mahangs, makho, 1);
            Dictionary<string, double> dic = new Dictionary<string, double>();

            foreach (DataRow row in dtCLai.Rows)
            {
                // If the result holds several rows for one item, the last one is kept.
                dic[Cols.GetString("MaBienThe", row)] = Cols.GetDouble("SoLuongKhaDung", row);
            }

            return dic;
        }

        /// <summary>
        /// Lấy số lượng tối thiểu của mã hàng hóa
        /// </summary>
        public static IDictionary<string, double> GetSLMinByMaHangs(string mahangs)
        {
            // The item's own minimum wins, then the group MinQty, then 0.
            string sql = @"SELECT a.MaHang,ISNULL(ISNULL(a.SLTonToiThieu,b.MinQty),0) AS SLToiThieu 
                FROM  dbo.S00T_HangHoa a WITH(NOLOCK) LEFT JOIN dbo.S00T_NhomHang b WITH(NOLOCK) ON a.NhomHang = b.MaNhom
                WHERE a.MaHang IN (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@MaHangs,'|'))";

            DataTable dt = Db.QueryReturnTable(sql, "@MaHangs", SqlDbType.NVarChar, mahangs ?? "");

            Dictionary<string, double> dic = new Dictionary<string, double>();

            foreach (DataRow row in dt.Rows)
            {
                dic[Cols.GetString("MaHang", row)] = Cols.GetDouble("SLToiThieu", row);
            }

            return dic;
        }

        /// <summary>
        /// Tính toán Số lượng còn lại dựa theo số lượng nhập -> số lượng xuất
        /// </summary>
        public static DataTable GetSumSLConLai(string mahangs, string sMaKho = "", int Type = 0)
        {
            // The procedure is given the current time and an empty ID1. Type 1 is used for
            // available quantities, and 0 by default.
            return Db.FetchTable("S00S_Validate_XuatHang",
            "@Ngay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
            "@MaKho", SqlDbType.NVarChar, sMaKho,
            "@MaHang", SqlDbType.NVarChar, mahangs,
            "@Type", SqlDbType.SmallInt, Type,
            "@ID1", SqlDbType.NVarChar, ""
            );
        }

        // Lấy số lượng tồn
        public static DataTable GetSoLuongTon(string mahang)
        {
            // The remainder is received minus issued, grouped per lot. The inner join on the group
            // drops items whose group does not exist.
            string sql = @"SELECT isnull(a.MaBienThe,a.MaHang) as MaBienThe,a.SoLot,a.HanDung,a.IdLot,isnull(nh.MinQty,0) MinQty
    ,isnull(hh.SLTonToiThieu,0) SLTonToiThieu,(SUM(a.SLNhap) - SUM(a.SLXuat)) AS SLCLai,hh.TinhTonKho as CheckTonKho
FROM dbo.S10T_SoHangHoa a WITH(NOLOCK)
    join S00T_HangHoa hh WITH(NOLOCK) on a.MaBienThe = hh.MaHang
    inner join S00T_NhomHang nh WITH(NOLOCK) on hh.NhomHang = nh.MaNhom
WHERE a.MaBienThe in (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@MaHangs,'|'))
group by a.MaBienThe,a.MaHang,a.SoLot,a.HanDung,a.IdLot,hh.SLTonToiThieu,nh.MinQty,hh.TinhTonKho";
            return Db.QueryReturnTable(sql, "@MaHangs", SqlDbType.NVarChar, mahang ?? "");
        }

        /// <summary>
        /// Trả về đơn hàng bán liên quan
        /// </summary>
        private static DataTable GetDonHangConLai(string ID1)
        {
            // The parameter holds a '|'-separated list of order IDs. Delivered quantities come
            // only from non-cancelled sales invoices whose MaHopDong is in that list. Items with
            // no invoice keep their full ordered quantity, and the result goes negative when more
            // was delivered than ordered.
            string sql = @"with hdBanItems as (
	SELECT b.MaHang,SUM(b.SoLuong) AS SoLuongDaGiao 
	FROM dbo.S04T_HOADONBAN_INFO a 
	INNER JOIN	 dbo.S04T_HOADONBAN_ITEM  b  ON a.ID1 =  b.ID1
	WHERE ISNULL(a.Huy,0) = 0 and 
	isnull(a.MaHopDong,'') in (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@ID1s,'|'))
	GROUP BY b.MaHang
)
, dhBanItems as (
	Select    a.MaBienThe, sum(a.SoLuong) SoLuong
	from S04T_DonDatHangBan_ITEM a 
	where a.ID1 in (SELECT ma FROM dbo.S00F_XuLyCatChuoi(@ID1s,'|'))
	group by a.MaBienThe
)
Select    a.MaBienThe, a.SoLuong - ISNULL(e.SoLuongDaGiao,0) AS SLClai
from dhBanItems a 
LEFT JOIN hdBanItems e ON a.MaBienThe = e.MaHang";

            return Db.QueryReturnTable(sql, "@ID1s", SqlDbType.NVarChar, ID1 ?? "");
        }
        #endregion
    }
}

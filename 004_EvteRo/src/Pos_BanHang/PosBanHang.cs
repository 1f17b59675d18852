/*
 * Static helpers behind the point-of-sale sales screens: they load header and item tables for
 * sales orders, wholesale invoices and customer returns through stored procedures. They also
 * validate a sale form before saving, look up current stock and price-list prices, and check a
 * customer's debt limit. The delete helpers ask for one confirmation, then walk a
 * semicolon-separated list of IDs and skip any document that already has a receipt or follow-up
 * document. Every data call opens its own executor or goes through the static Db helper, so the
 * class holds no state. The only shared values are the language and user read from GlobalRequest
 * on each access.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using EvteRo.Pos_ThuChi;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static TalriRo.CoreCols;

namespace EvteRo.Pos_BanHang
{
    public sealed class PosBanHang
    {
        #region Properties

        /// <summary>
        /// Read from GlobalRequest on every access, so a change of language during the session is
        /// picked up by the next report call.
        /// </summary>
        static string lg => GlobalRequest.Request.Language;

        static string user => GlobalRequest.Request.User;

        #endregion

        #region DonDatHangBan

        /// <summary>
        /// Fills both tables through ref inside one executor that is disposed afterwards. The
        /// header is looked up by ID1 and the items by sID1, together with the language and the
        /// type flag.
        /// </summary>
        public static void GetItemDonDatHangBan(ref DataTable dtInfo, ref DataTable dtItem, string sID1, string lang, string ID1 = "", int type = 0)
        {
            using (var db = new DbExecutor())
            {
                dtInfo = db.ExecProc_ReturnTable("S04S_GetDonDatHangBanInfo",
                    "@ID1", SqlDbType.NVarChar, ID1);

                dtItem = db.ExecProc_ReturnTable("S04S_GetDonDatHangBanItem",
                    "@ID1", SqlDbType.NVarChar, sID1,
                    "@lang", SqlDbType.NVarChar, lang,
                    "@type", SqlDbType.Int, type);
            }
        }

        /// <summary>
        /// Collects every failed check into one message and returns an empty string when all checks
        /// pass; the caller saves only on an empty result. Focus defaults to the customer box and
        /// is moved to the last failing control among warehouse, date and price list. For example,
        /// with no warehouse and no date, focus ends on the date picker.
        /// </summary>
        public static string CheckBeforeSave(
            SydaraTextBox txtID2,
            SydaraComboBox cboMaKH,
            SydaraComboBox cboMaKho,
            DataTable dtItem,
            AdaDateTimePicker dtpNgayHT,
            SydaraComboBox cboMaBG,
            string LoaiCT = "")
        {
            string warning = "";
            Control focus = cboMaKH;
            if (txtID2.IsEmpty)
            {
                warning += "Chưa nhập mã phiếu.\r\n";
            }
            var message = "";
            if (!txtID2.IsValidNhapMa(ref message))
            {
                warning += $"Mã phiếu {message}\r\n";
            }
            if (cboMaKH.IsEmpty || cboMaKH.SelectedRow == null)
            {
                warning += "Chưa chọn người mua (khách hàng).\r\n";
                focus = cboMaKH;
            }
            if (cboMaKho.IsEmpty)
            {
                warning += "Chưa chọn kho hàng.\r\n";
                focus = cboMaKho;
            }

            if (dtItem.Rows.Count <= 0)
            {
                warning += "Lưới dữ liệu không có chi tiết.";
            }

            if (dtpNgayHT.IsEmpty)
            {
                warning += "Ngày HT không được để trống.";
                focus = dtpNgayHT;
            }

            // A price list is required only when the voucher type is a wholesale invoice.
            if (cboMaBG.IsEmpty && CoreCols.Is(VCTypes.HoaDonSi, LoaiCT))
            {
                warning += "Chưa chọn bảng giá bán.\r\n";
                focus = cboMaBG;
            }

            // Row checks stop at the first bad row and return at once, so focus is not moved in
            // that case. Rows whose CanAccess is false are skipped.
            foreach (var row in dtItem.Rows.Cast<DataRow>())
            {
                if (!row.CanAccess()) { continue; }
                // Every row needs its own warehouse, except on sales orders.
                if (string.IsNullOrEmpty(TalriRo.Fields.ToText(row["MaKho"], "")) && !CoreCols.Is(VCTypes.DonHangBan, LoaiCT))
                {
                    warning += "Lưới dữ liệu chưa nhập kho hàng.";
                    return warning;
                }
                if (string.IsNullOrEmpty(TalriRo.Fields.ToText(row["MaDVT"], "")))
                {
                    warning += $"Chưa chọn đơn vị tính cho mã hàng {TalriRo.Fields.ToText(row[Cols.MaHang], "")}";
                    return warning;
                }
                // Cost price is required only on customer returns, and only when FIFO costing is
                // switched on in the POS settings.
                if (CoreCols.Is(VCTypes.KHTraHang, LoaiCT) && string.IsNullOrEmpty(TalriRo.Fields.ToText(row[Cols.GiaVon], "")) && PosThietLap.TinhGiaVonFiFo)
                {
                    warning += "Lưới dữ liệu chưa nhập giá vốn.";
                    return warning;
                }
            }

            focus.Focus();
            return warning;
        }

        #endregion

        #region DonHangSi

        /// <summary>
        /// Same load pattern as the sales-order loader, but both queries use ID1, and the time
        /// spent on both procedures is written to the info log.
        /// </summary>
        public static void GetItemHoaDonBanSi(ref DataTable dtInfo, ref DataTable dtItem, string ID1, string lang, int type = 0)
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            using (var db = new DbExecutor())
            {
                dtInfo = db.ExecProc_ReturnTable("S04S_GetHoaDonBanSiInfo",
                  "@ID1", SqlDbType.NVarChar, ID1);

                dtItem = db.ExecProc_ReturnTable("S04S_GetHoaDonBanSiItem",
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@lang", SqlDbType.NVarChar, lang,
                    "@type", SqlDbType.Int, type);
                stopwatch.Stop();
                Msg.LogInfo($"GetItemHoaDonBanSi loaded {stopwatch.Elapsed.Seconds}.{stopwatch.Elapsed.Milliseconds}");
            }
        }

        /// <summary>
        /// Định dạng các cột tổng hợp dòng tổng
        /// </summary>
        /// <param name="g">Lưới nhập liệu</param>
        /// <param name="colsum">Các cột cần tổng hợp dòng tổng</param>
        public static void FormatSumTotal(AdaGrid g, params string[] colsum)
        {
            // Calling with no column names falls back to the ten standard quantity, size and money
            // columns.
            if (colsum.Length == 0)
            {
                colsum = new[] { Cols.SoLuong, Cols.SoLuongM2, Cols.ThanhTien, Cols.TienVAT, Cols.SoLuongCW, Cols.DoDai, Cols.DoRong, Cols.TienHang, Cols.TienCK, Cols.TienCK2 };
            }
            g.WithSubTotalCols(colsum);
        }

        #endregion

        #region PhieuTraHangKH

        public static void GetItemKHTraHang(ref DataTable dtInfo, ref DataTable dtItem, string ID1, string lang)
        {
            using (var db = new DbExecutor())
            {
                dtInfo = db.ExecProc_ReturnTable("S04S_GetKHTraHangInfo",
                  "@ID1", SqlDbType.NVarChar, ID1);

                dtItem = db.ExecProc_ReturnTable("S04S_GetKHTraHangItem",
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@lang", SqlDbType.NVarChar, lang);
            }
        }

        #endregion

        #region DonHangBan

        /// <summary>
        /// Looks up goods by barcode or item code; the Type flag is passed through to the procedure
        /// unchanged.
        /// </summary>
        public static DataTable GetDataHangHoaByBarCode(string MaHang, string lang, int Type)
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("GetDataHangHoaByBarCode",
                     "@MaHang", SqlDbType.NVarChar, MaHang,
                     "@lang", SqlDbType.NVarChar, lang,
                     "@Type", SqlDbType.Int, Type);
            }
        }

        /// <summary>
        /// Returns the SLDK column of the first row. It returns 0 when the table has no row or when
        /// the lookup throws for any reason, so callers cannot tell "no stock" from "lookup
        /// failed".
        /// </summary>
        public static int GetSLTonKhoHienTai(string MaHang, string MaKho)
        {
            try
            {
                var dtTon = GetDataTonKhoByBarCode(MaHang, MaKho);
                return CoreCols.GetInt("SLDK", dtTon.FirstRow(), 0);
            }
            catch
            {
                return 0;
            }
        }

        public static DataTable GetDataTonKhoByBarCode(string MaHang, string MaKho)
        {
            using (var db = new DbExecutor())
            {
                // @DenNgay is the current time, so the result is stock on hand as of now.
                return db.ExecProc_ReturnTable("S10S_LaySLTonKhoHienTai",
                     "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(DateTime.Now),
                     "@MaHang", SqlDbType.NVarChar, MaHang,
                     "@MaKho", SqlDbType.NVarChar, MaKho);
            }
        }

        /// <summary>
        /// Reads Gia1 for the exact price list, item and unit combination. It returns 0 when no row
        /// matches or the value cannot be converted, so a 0 price can mean "not in this list".
        /// </summary>
        public static double LayDonGia_TheoBG(string MaHang, string MaDVT, string MaBG)
        {
            using (var db = new DbExecutor())
            {
                var dtGiaTheoBG = db.ExecQuery_ReturnTable(
                        @"SELECT i.Gia1 FROM S00T_DMGiaBan_Item i WHERE i.MaBG=@MaBG AND i.MaHang=@MaHang AND i.MaDVT=@MaDVT",
                        "@MaBG", SqlDbType.NVarChar, MaBG,
                        "@MaHang", SqlDbType.NVarChar, MaHang,
                        "@MaDVT", SqlDbType.NVarChar, MaDVT);
                if (dtGiaTheoBG.Rows.Count <= 0)
                {
                    return 0;
                }

                return TalriRo.Fields.ToDouble(dtGiaTheoBG.Rows[0][0], 0);
            }
        }


        public static DataTable GetDataPrintHoaDonBanLe(string ID1, string lang, int Type)
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S04S_PrintHoaDonBanLe",
                     "@ID1", SqlDbType.NVarChar, ID1,
                     "@lang", SqlDbType.NVarChar, lang,
                     "@Type", SqlDbType.Int, Type);
            }
        }

        #endregion

        #region The Vip 

        /// <summary>
        /// Runs the procedure with no parameters and returns its table as is.
        /// </summary>
        public static DataTable GetInfoTheVip()
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S07S_GetInfo_TheVip");
            }

        }

        public static DataTable LayThongTin_TheVip()
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S07S_LayThongTin_TheVip");
            }
        }


        #endregion

        #region Report

        public static DataTable S10S_BC_CongNoPhaiThuChoKH(string strMaKH, DateTime date)
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_CongNoPhaiThuChoKH",
                     "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(date),
                     "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(date),
                     "@MaKH", SqlDbType.NVarChar, strMaKH,
                     "@lang", SqlDbType.NVarChar, lg);
            }
        }
        /// <summary>
        /// Same single-day range as the customer report, narrowed further to one contract.
        /// </summary>
        public static DataTable S10S_BC_CongNoPhaiThu_HopDong(string strMaKH, string strMaHopDong, DateTime date)
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_CongNoPhaiThu_HopDong",
                     "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(date),
                     "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(date),
                     "@MaKH", SqlDbType.NVarChar, strMaKH,
                     "@MaHopDong", SqlDbType.NVarChar, strMaHopDong,
                     "@lang", SqlDbType.NVarChar, lg);
            }
        }
        #endregion

        #region SC_Func_Delete

        /// <summary>
        /// Confirmation is asked once for the whole list using the display numbers. Any invoice
        /// with a receipt recorded against it is skipped with a warning. Otherwise its ledger rows
        /// are removed from four ledger tables before the header and item rows are deleted; onOk is
        /// handed to each DeleteVoucher call.
        /// </summary>
        public static void DeleteHDSi(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) { return; }
            var lstID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lstID1)
            {
                var ptID2 = GetPTOfHDBS(ID1);
                if (!string.IsNullOrEmpty(ptID2))
                {
                    Msg.Warning($"Đã tạo phiếu thu cho hóa đơn này, không được phép xóa. Số phiếu thu: {ptID2}");
                    continue;
                }

                DataUtil.DeleteSoSach(ID1,  "S10T_SoHangHoa", "S10T_CongNoCT_PhaiThu", "S10T_SoTongHop", "S07T_TheVip_GiaoDich");
                DataUtil.DeleteVoucher("S04T_HOADONBAN_INFO", "S04T_HOADONBAN_ITEM", ID1, onOk);
            }
        }

        /// <summary>
        /// No dependency check here; every ID in the list is deleted once the user confirms.
        /// </summary>
        public static void DeleteTraHangKH(string ID1List, string ID2List, Action onOK = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var lstID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lstID1)
            {
                DataUtil.DeleteVoucher("S04T_PhieuTraHangKH_INFO", "S04T_PhieuTraHangKH_ITEM", ID1, onOK);
            }
        }


        /// <summary>
        /// Returns the numbers of wholesale invoice entries ('HDBH') in the summary ledger that
        /// reference the order, joined with ", ". An empty result means none exist, which is what
        /// DeleteDonHangBan tests.
        /// </summary>
        public static string GetHDSiOfDonHang(string ID1)
        {
            var dt = Db.QueryReturnTable(@"SELECT ID2 FROM dbo.S10T_SoTongHop
  where ID1Ref = @ID1 and LoaiCT = 'HDBH'", 
                  "@ID1", SqlDbType.NVarChar, ID1);
            var lstHDSi = new List<string>();
            foreach (DataRow row in dt.Rows)
            {
                lstHDSi.Add(row["ID2"]?.ToString() ?? "");
            }
            return string.Join(", ", lstHDSi);
        }

        #endregion

        #region SC_Func

        /// <summary>
        /// Runs the recalculation procedure and then reports success; if the procedure throws, the
        /// message is not shown.
        /// </summary>
        public static void UpdateTongTien_Info(int type = 0,string ID1 = "")
        {
            Db.ProcReturnTable("S00S_CapNhat_TongTienInfo",
                  "@ID1", SqlDbType.NVarChar, ID1,
                  "@type", SqlDbType.NVarChar, type);
            Msg.Info($"Kiểm tra tổng tiền chưng từ thành công");
        }

        public static void AR_CloseOrder(string ID1 = "")
        {
            Db.ProcReturnTable("AR_CloseOrder",
                "@ID1", SqlDbType.NVarChar, ID1,
                "@User", SqlDbType.NVarChar, user);
            Msg.Info($"Đóng đơn hàng thành công");
        }

        /// <summary>
        /// Does nothing unless the system parameter GhiSoStore is on. When it is on, it posts the
        /// voucher through sys_GhiSo with the current user and the posting mode LoaiGS.
        /// </summary>
        public static void GhiSo(string ID1, string MaNVu, string LoaiCT, int LoaiGS = 0)
        {
            if (!ThamSoHeThong.GhiSoStore) { return; }
            Db.ProcReturnTable("sys_GhiSo",
                "@sID1", SqlDbType.NVarChar, ID1,
                "@MaNVu", SqlDbType.NVarChar, MaNVu,
                "@LoaiCT", SqlDbType.NVarChar, LoaiCT,
                "@User", SqlDbType.NVarChar, user,
                "@LoaiGS", SqlDbType.NVarChar, LoaiGS);
            Msg.Info($"Ghi sổ thành công");
        }
        #endregion

        #region Delete DonHang

        /// <summary>
        /// Two guards run per order before deletion: first a deposit receipt from PosThuChi, then
        /// any wholesale invoice posted against it. Either one skips that order with a warning
        /// naming the blocking document.
        /// </summary>
        public static void DeleteDonHangBan(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var lstID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lstID1)
            {
                var pairPT = Pos_ThuChi.PosThuChi.GetPhieuThuOfDonHang(ID1);
                if (!string.IsNullOrEmpty(pairPT.ID1))
                {
                    Msg.Warning($"Đã tạo phiếu thu tiền cọc cho đơn hàng này, không được phép xóa.\nPhiếu thu: {pairPT.ID2}");
                    continue;
                }

                var HDSi = GetHDSiOfDonHang(ID1);
                if (!string.IsNullOrEmpty(HDSi))
                {
                    Msg.Warning($"Đã tạo chứng từ cho đơn hàng này, không được phép xóa.\nChứng từ: {HDSi}");
                    continue;
                }
                DataUtil.DeleteVoucher("S04T_DonDatHangBan_Info", "S04T_DonDatHangBan_ITEM", ID1, onOk);
            }
        }

        #endregion

        #region AR_Production
        /// <summary>
        /// Deletes only the header table; the item table argument is null.
        /// </summary>
        public static void DeleteDMSX(string ID1List, string ID2List, Action onOk = null)
        {

            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var lstID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lstID1)
            {
                DataUtil.DeleteVoucher("S06T_LenhSX_INFO", null, ID1, onOk);
            }

        }

        public static void DeleteLenhSX(string ID1List, string ID2List, Action onOk = null)
        {

            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;
            var lstID1 = ID1List.Split(';').ToList();
            foreach (var ID1 in lstID1)
            {
                DataUtil.DeleteVoucher("S06T_LenhSX_INFO", null, ID1, onOk);
            }

        }
        #endregion

        #region FuncUse

        /// <summary>
        /// Returns true when saving must be stopped. The limit and the enforce flag come from the
        /// customer row, falling back to the customer group when the customer's own value is null.
        /// A missing customer or a limit of 0 or less means no limit. Example: limit 1,000,000 and
        /// total 1,200,000 blocks outright when enforced. When not enforced, the user is asked and
        /// saving is blocked only if they do not answer Yes.
        /// </summary>
        public static bool CheckHanMucCongNo(string maKH, double tongTien)
        {
            var dtHanMuc = Db.QueryReturnTable(@"SELECT DebtLimitAmt=ISNULL(a.DebtLimitAmt,b.DebtLimitAmt),CheckDebtLimit = ISNULL(a.CheckDebtLimit,b.CheckDebtLimit)
FROM dbo.S00T_KhachHang a LEFT JOIN dbo.S00T_NhomKH b ON a.NhomKH = b.MaNhom
WHERE MaKH = @MaKH",
                  "@MaKH", SqlDbType.NVarChar, maKH);
            if (dtHanMuc.Rows.Count <= 0)
            {
                return false;
            }
            double hanMuc = CoreCols.GetDouble("DebtLimitAmt", dtHanMuc.Rows[0]);
            bool checkHanMuc = CoreCols.GetBool("CheckDebtLimit", dtHanMuc.Rows[0], false);
            if (hanMuc <= 0)
            {
                return false;
            }
            if (tongTien > hanMuc)
            {
                if (checkHanMuc)
                {
                    Msg.Warning($"Công nợ của khách hàng {maKH} vượt quá hạn mức cho phép.");
                    return true;
                }
                else
                {
                    if (Msg.Question($"Công nợ của khách hàng {maKH} vượt quá hạn mức cho phép.\nBạn có muốn tiếp tục lưu?") != DialogResult.Yes)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region Get Value


        /// <summary>
        /// Lists the distinct ID2 values in the summary ledger whose SoPhieu equals the invoice
        /// ID1. DeleteHDSi treats any non-empty result as an existing receipt.
        /// </summary>
        public static string GetPTOfHDBS(string ID1)
            => DataUtil.QueryValueList(
                @"SELECT ID2 FROM dbo.S10T_SoTongHop WHERE SoPhieu = @ID1 GROUP BY ID2",
                "@ID1", SqlDbType.NVarChar, ID1);

        /// <summary>
        /// Returns the chosen column from invoices built from this order, ignoring cancelled
        /// headers and items. Because fieldget is concatenated into the SQL, a name that fails
        /// IsSafeFieldName returns an empty string without querying.
        /// </summary>
        public static string GetHDBSOfDHB(string ID1, string fieldget = "ID2") =>
            !IsSafeFieldName(fieldget) ? "" :
            DataUtil.QrValueList(fieldget,
       @"SELECT " + fieldget + @" FROM dbo.S04T_HOADONBAN_ITEM a INNER JOIN dbo.S04T_HOADONBAN_INFO b ON a.ID1 = b.ID1 
 WHERE a.ID1Ref = @ID1
 and b.Huy = 0 and a.Huy=0 GROUP BY " + fieldget, "@ID1", SqlDbType.NVarChar, ID1);

        /// <summary>
        /// List form of the lookup above; a rejected field name yields an empty list.
        /// </summary>
        public static List<string> GetHDBSOfDHB1(string ID1, string fieldget = "ID2") =>
            !IsSafeFieldName(fieldget) ? new List<string>() :
            DataUtil.QrValueList1(fieldget,
       @"SELECT " + fieldget + @" FROM dbo.S04T_HOADONBAN_ITEM a INNER JOIN dbo.S04T_HOADONBAN_INFO b ON a.ID1 = b.ID1 
 WHERE a.ID1Ref = @ID1
 and b.Huy = 0 and a.Huy=0 GROUP BY " + fieldget, "@ID1", SqlDbType.NVarChar, ID1);

        /// <summary>
        /// Accepts names that start with a letter, underscore or '[' and continue with letters,
        /// digits, underscores, dots or brackets, such as "b.ID2" or "[ID2]". Anything with spaces,
        /// quotes or operators is rejected.
        /// </summary>
        private static bool IsSafeFieldName(string field)
            => !string.IsNullOrEmpty(field) && Regex.IsMatch(field, @"^[A-Za-z_\[][A-Za-z0-9_\.\[\]]*$");

        #endregion
    }
}

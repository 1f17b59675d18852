/*
 * Static helpers for purchasing screens that keep no state between calls. SoLuongTonMax checks a
 * grid row's quantity against the stock limits for its variant and warehouse. Other helpers look
 * up the default purchase price list, follow voucher links through ID1Ref (request to order, order
 * to invoice) and through S10T_SoTongHop (invoice to order or payment), and close an order. The
 * delete helpers ask for one confirmation for the whole list and then delete each
 * semicolon-separated ID1 as an INFO/ITEM voucher pair. Invoices that already have a payment
 * voucher are skipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using TalriRo;
using WelteRex;
using PrineVo;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using MetroFramework.Drawing;
using System.Windows.Forms;
using System.Drawing;

namespace EvteRo.Pos_MuaHang
{
    public class PosMuaHang
    {
        public static void SoLuongTonMax(AdaGrid g, DataTable dtItem, string makho, DateTime denngay)
        {
            string mabienthe = CoreCols.GetString("MaBienThe", g);
            string madvt = CoreCols.GetString("MaDVT", g);
            // The row's own warehouse is used when it has one; otherwise the warehouse passed in
            // is used.
            string makhonhap = PrineVo.StringUtils.IsNullOrEmpty(CoreCols.GetString("MaKho", g)) ? makho : CoreCols.GetString("MaKho", g);
            DataTable dt = Db.ProcReturnTable("S06S_GetData_MoHinhTKAT",
                          "@MaHang", SqlDbType.NVarChar, mabienthe,
                          "@MaKho", SqlDbType.NVarChar, makhonhap,
                          "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(denngay),
                          "@lang", SqlDbType.NVarChar, GlobalRequest.Request.Language);
            if (dt.Rows.Count < 1 || dt == null) return;

            // A row matching variant, warehouse and unit ends the loop with its values kept, and
            // the red check below then runs. Otherwise each row overwrites the three
            // columns and the last row read stays.
            foreach (DataRow dr in dt.Rows)
            {
                if (mabienthe == CoreCols.GetString("MaBienThe", dr)
                    && makhonhap == CoreCols.GetString("MaKho", dr)
                    && madvt == CoreCols.GetString("MaDVT", dr)
                    )
                {
                    CoreCols.SetValue("SoLuongMax", g, CoreCols.GetDouble("SLTonToiDa", dr));
                    CoreCols.SetValue("SoLuongMin", g, CoreCols.GetDouble("SLTonToiThieu", dr));
                    CoreCols.SetValue("SoLuongTon", g, CoreCols.GetDouble("SoLuongTon", dr));
                    break;
                }
                else
                {
                    CoreCols.SetValue("SoLuongMax", g, CoreCols.GetDouble("SLTonToiDa", dr));
                    CoreCols.SetValue("SoLuongMin", g, CoreCols.GetDouble("SLTonToiThieu", dr));
                    CoreCols.SetValue("SoLuongTon", g, CoreCols.GetDouble("SoLuongTon", dr));
                }
            }
            // A SoLuongMax of 0 or less means there is no cap and no check. For example, with a
            // max of 100, a stock of 80 and an entered quantity of 30, the sum is 30 + 80 = 110,
            // which is over 100, so SoLuong turns red.
            double SLton = CoreCols.GetDouble("SoLuongMax", g);
            if (SLton > 0 && CoreCols.GetDouble("SoLuong", g) + CoreCols.GetDouble("SoLuongTon", g) > SLton)
            {
                // The style is named after the row index, so each row gets its own red style.
                CellStyle mystyle = g.Styles.Add("st" + g.Row.ToString());
                mystyle.ForeColor = Color.FromName("Red");
                g.SetCellStyle(g.Row, "SoLuong", mystyle);
            }
        }

        /// <summary>
        /// Lay bang gia mua
        /// </summary>
        public static string GetBangGiaMua()
        {
            using (DbExecutor db = new DbExecutor())
            {
                // A code is returned only when exactly one purchase price list (LoaiBG = 2) is
                // marked as default, in use and not cancelled. No match, or more than one, gives
                // "".
                DataTable Dt = db.ExecQuery_ReturnTable("SELECT MaBG FROM dbo.S00T_DMGiaBan_Info WHERE ISNULL(MaBGMacDinh,0) = 1 AND ISNULL(SuDung,0) = 1 AND ISNULL(Huy,0) = 0 AND LoaiBG = 2");
                if (Dt.Rows.Count == 1)
                    return Convert.ToString(Dt.Rows[0][0]);
                return "";
            }
        }

        private static bool IsSafeColumnName(string name)
        {
            // Accepts one identifier, optionally qualified once with a dot. For example, "ID2" and
            // "b.ID2" pass, but "a.b.c", "ID2;" and "" fail. This check matters because the name
            // is concatenated into the SQL text.
            return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$");
        }

        /// <summary>
        /// Lay số HDM của ID1 dh
        /// </summary>
        public static List<string> GetHDBMOfDHM(string ID1, string fieldget = "ID2")
        {
            // An unsafe field name returns an empty list without querying. GROUP BY on the same
            // field removes duplicates across item lines.
            if (!IsSafeColumnName(fieldget)) return new List<string>();
            return DataUtil.QrValueList1(fieldget, "SELECT " + fieldget + " FROM dbo.S03T_HoaDonMua_ITEM a INNER JOIN dbo.S03T_HoaDonMua_INFO b ON a.ID1 = b.ID1 \n"
                                                         +" WHERE a.ID1Ref = @ID1\n"
                                                         +" and b.Huy = 0 and a.Huy=0 GROUP BY " + fieldget, 
                                                         "@ID1", SqlDbType.NVarChar, ID1);
        }
        /// <summary>
        /// Lay số HDM của ID1 dh
        /// </summary>
        public static List<string> GetDHMOfYCMH(string ID1, string fieldget = "ID2")
        {
            // This has the same query shape as GetHDBMOfDHM but reads the DonDatHangMua tables.
            // The ID1 given is matched against the items' ID1Ref.
            if (!IsSafeColumnName(fieldget)) return new List<string>();
            return DataUtil.QrValueList1(fieldget, "SELECT " + fieldget + " FROM dbo.S03T_DonDatHangMua_ITEM a INNER JOIN dbo.S03T_DonDatHangMua_INFO b ON a.ID1 = b.ID1 \n"
                                                         + " WHERE a.ID1Ref = @ID1\n"
                                                         + " and b.Huy = 0 and a.Huy=0 GROUP BY " + fieldget,
                                                         "@ID1", SqlDbType.NVarChar, ID1);
        }

        public static void AP_CloseOrder(string ID1 = "")
        {
            // The success message follows the procedure call. If the call throws, the message is
            // not shown.
            Db.ProcReturnTable("AP_CloseOrder", "@ID1", SqlDbType.NVarChar, ID1, "@User", SqlDbType.NVarChar, GlobalRequest.Request.User);
            Msg.Info("Đóng đơn hàng thành công");
        }

        public static string GetID2(string ID1)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return DataUtil.getDataColFrmID1("S03T_DonDatHangMua_INFO", "ID2", ID1);
            }
        }
        public static DataTable GetCodeName_HangHoaByBarcode()
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S00S_GetCodeName_HangHoaByBarcode",
                                    "@strFilter", SqlDbType.NVarChar, string.Empty);
            }
        }
        public static DataTable GetDonDatHangMua(DateTime dTuNgay, DateTime dDenNgay, string strMaNV, string strMaKH, string strMaHD, string strTenHD, string lg, int type)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S03S_GetList_DonDatHangMua",
                        "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                        "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                        "@MaNV", SqlDbType.NVarChar, strMaNV,
                        "@MaKH", SqlDbType.NVarChar, strMaKH,
                        "@MaHD", SqlDbType.NVarChar, strMaHD,
                        "@TenHD", SqlDbType.NVarChar, strTenHD,
                        "@lang", SqlDbType.NVarChar, lg,
                        "@Type", SqlDbType.NVarChar, type);
            }
        }

        public static void DeleteDonHangMua(string ID1List, string ID2List, Action onOk = null)
        {
            // One confirmation covers the whole list. An empty ID1List still splits into one empty
            // ID1, which is then passed to DeleteVoucher.
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            List<string> lstID1 = ID1List.Split(';').ToList();
            foreach (string _ID1 in lstID1)
            {
                DataUtil.DeleteVoucher("S03T_DonDatHangMua_INFO", "S03T_DonDatHangMua_ITEM", _ID1, onOk);
            }
        }

        public static void DeleteYeuCauMuaHang(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            List<string> lstID1 = ID1List.Split(';').ToList();
            foreach (string _ID1 in lstID1)
            {
                DataUtil.DeleteVoucher("S03T_YCMuaHang_INFO", "S03T_YCMuaHang_Item", _ID1, onOk);
            }
        }

        public static void DeleteHoaDonMua(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            List<string> lstID1 = ID1List.Split(';').ToList();
            foreach (string _ID1 in lstID1)
            {
                // An invoice whose ID1 appears as SoPhieu in S10T_SoTongHop already has a payment
                // voucher. It is warned about and left in place, while the rest of the list is
                // still deleted.
                string ID2PC = PosMuaHang.GetPCOfHDBM(_ID1);
                if (!string.IsNullOrEmpty(ID2PC)) { Msg.Warning("Đã tạo phiếu chi cho hóa đơn này, không được phép sửa. Số phiếu chi: " + ID2PC);
                }
                else DataUtil.DeleteVoucher("S03T_HoaDonMua_INFO", "S03T_HoaDonMua_ITEM", _ID1, onOk);
            }
        }

        /// <summary>
        /// DeleteTraHangNCC
        /// </summary>
        public static void DeleteTraHangNCC(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            List<string> lstID1 = ID1List.Split(';').ToList();
            foreach (string _ID1 in lstID1)
            {
                DataUtil.DeleteVoucher("S03T_PhieuTraHangNCC_INFO", "S03T_PhieuTraHangNCC_ITEM", _ID1, onOk);
            }
        }

        public static string GetIDDonHangOfHoaDon(string ID1HoaDon)
        {
            // ID1Ref is returned under the alias ID2, taken from the ledger rows posted for this
            // invoice.
            return DataUtil.QueryValueList("SELECT ID2=ID1Ref FROM dbo.S10T_SoTongHop WHERE ID1 = @ID1", "@ID1", SqlDbType.NVarChar, ID1HoaDon);
        }

        public static string GetPCOfHDBM(string ID1)
        {
            // GROUP BY makes each payment voucher number appear once, even when it has several
            // ledger lines.
            return DataUtil.QueryValueList("SELECT ID2 FROM dbo.S10T_SoTongHop WHERE SoPhieu = @ID1 GROUP BY ID2", "@ID1", SqlDbType.NVarChar, ID1);
        }

        /// <summary>
        /// Lay số HDM của ID1 dh
        /// </summary>
        public static string GetHDMOfDHM(string ID1)
        {
            // Unlike the list overload, isnull(a.Huy,0) here also counts items whose Huy is null
            // as not cancelled. Only invoices whose header is not cancelled are returned.
            return DataUtil.QueryValueList("SELECT b.ID2 FROM dbo.S03T_HoaDonMua_ITEM a \r\n" +
                                                         "INNER JOIN dbo.S03T_HoaDonMua_INFO b ON a.ID1 = b.ID1 \r\n" +
                                                         "WHERE a.ID1Ref = @ID1 and b.Huy = 0 and isnull(a.Huy,0)=0\r\n" +
                                                         "GROUP BY b.ID2",
                                                         "@ID1", SqlDbType.NVarChar, ID1);
        }

        /// <summary>
        /// Lay số DH của ID1 yc nhap kho
        /// </summary>
        public static string GetDHMOfYCMH(string ID1)
        {
            // This has the same shape as GetHDMOfDHM and returns the order numbers whose items
            // point back to this request's ID1.
            return DataUtil.QueryValueList("SELECT b.ID2 FROM dbo.S03T_DonDatHangMua_ITEM a \r\n" +
                                                          "INNER JOIN dbo.S03T_DonDatHangMua_INFO b ON a.ID1 = b.ID1 \r\n" +
                                                          "WHERE a.ID1Ref = @ID1 and b.Huy = 0 and isnull(a.Huy,0)=0\r\n" +
                                                          "GROUP BY b.ID2",
                                                         "@ID1", SqlDbType.NVarChar, ID1);
        }
    }
}

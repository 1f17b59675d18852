/*
 * Static helpers for a set of voucher tables: one fills stock-limit cells on the current grid row,
 * several look up linked vouchers by ID, one opens new order forms from an approved request, and
 * the rest delete vouchers. No state is shared between methods. Each one reads grid cells or ID
 * strings, runs a stored procedure or parameterized query, and then writes back to the grid, opens
 * forms, or deletes records. The delete methods take a semicolon-separated ID1List, but they ask
 * for confirmation only once, showing the ID2List text.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.FormExtensions;
using static PrineVo.Views;
using C1.Win.C1FlexGrid;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace EvteRo.Pos_MuaHang
{
    public class PosMuaHangs
    {
        /// <summary>
        /// Looks up the stock limits for the current row's MaBienThe, MaDVT and MaKho. MaKho falls
        /// back to the makho argument when the row's cell is empty.
        /// </summary>
        public static void SoLuongTonMax(AdaGrid g, DataTable dtItem, string makho, DateTime denngay)
        {
            string mahang = CoreCols.GetString("MaBienThe", g);
            string madvt = CoreCols.GetString("MaDVT", g);
            string MaKhoItem = StringUtils.IsNullOrEmpty(CoreCols.GetString("MaKho", g)) ? makho : CoreCols.GetString("MaKho", g);
            DataTable dt = Db.FetchTable("S06S_GetData_MoHinhTKAT", new object[]
            {
                "@MaHang", SqlDbType.NVarChar, mahang,
                "@MaKho", SqlDbType.NVarChar, MaKhoItem,
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(denngay),
                "@lang", SqlDbType.NVarChar, CurrentUser.Language
            });
            // When the procedure returns no rows, the grid row is left untouched.
            if (dt.Rows.Count < 1 || dt == null)  return;
            else
            {
                // Every row returned overwrites the three cells, and the loop stops at the first
                // row whose variant, warehouse and unit all match. If no row matches, the cells
                // keep the values from the last row returned.
                foreach (DataRow dr in dt.Rows)
                {
                    if (mahang == CoreCols.GetString("MaBienThe", dr) && MaKhoItem == CoreCols.GetString("MaKho", dr) && madvt == CoreCols.GetString("MaDVT", dr))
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
                // A maximum of 0 or less turns the check off. With max 100, SoLuong 30 and
                // SoLuongTon 80, the total of 110 exceeds 100, so the SoLuong cell turns red.
                double SoLuongTonMax = CoreCols.GetDouble("SoLuongMax", g);
                if (SoLuongTonMax > 0 && CoreCols.GetDouble("SoLuong", g) + CoreCols.GetDouble("SoLuongTon", g) > SoLuongTonMax)
                {
                    // The style name carries the row index, for example "st5" for row 5.
                    CellStyle cs = g.Styles.Add("st" + g.Row.ToString());
                    cs.ForeColor = Color.FromName("Red");
                    g.SetCellStyle(g.Row, "SoLuong", cs);
                }
            }
        }

        /// <summary>
        /// Returns the distinct values of fieldget from invoice items whose ID1Ref is ID1, keeping
        /// only rows where neither the item nor the header has Huy = 0 false. fieldget is put into
        /// the SQL text directly and must name a column the join can resolve.
        /// </summary>
        public static List<String> GetHDBMOfDHM(String ID1, String fieldget = "ID2")
        {
            return DataUtil.QrValueList1(fieldget, "SELECT " + fieldget + " FROM dbo.S03T_HoaDonMua_ITEM a INNER JOIN dbo.S03T_HoaDonMua_INFO b ON a.ID1 = b.ID1 \r\n WHERE a.ID1Ref = @ID1\r\n and b.Huy = 0 and a.Huy=0 GROUP BY " + fieldget, new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1
            });
        }

        /// <summary>
        /// The success message appears once FetchTable returns, and the returned table is not
        /// checked.
        /// </summary>
        public static void AP_CloseOrder(String ID1 = "")
        {
            Db.FetchTable("AP_CloseOrder", new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1,
                "@User", SqlDbType.NVarChar, CurrentUser.User
            });
            Msg.Info("Đóng đơn hàng thành công", "");
        }

        public static void DeleteDonHangMua(string ID1List, string ID2List, Action onOk = null)
        {
            // Declining the confirmation deletes nothing. The prompt is shown once for the whole
            // batch.
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            var lstIDs = ID1List.Split(';').ToList();
            foreach (string ID1 in lstIDs)
            {
                // Each voucher is deleted header and items together, and DispatchDelete is then
                // called for it under the order entity type.
                DataUtil.DeleteVoucher("S03T_DonDatHangMua_INFO", "S03T_DonDatHangMua_ITEM", ID1, onOk);
                FormEntity.DispatchDelete(EntityTableType.S03T_DonDatHangMua, ID1);
            }
        }

        public static void CreateDHM_FromYCMH(string strID1, string trangthai)
        {
            // Only status "97" may go on. Any other value, including a different spelling of 97,
            // stops here with a message.
            if (!trangthai.Equals("97"))
            {
                Msg.Info("yêu cầu mua hàng chưa được duyệt", "");
                return;
            }
            DataTable dt = new DataTable();
            using (DbExecutor dbSql = new DbExecutor())
            {
                dt = dbSql.ExecProc_ReturnTable("S03S_GetList_YCMuaHang_Item", new object[]
                    {                        
                        "@ID1", SqlDbType.NVarChar, strID1,
                        "@MaKH", SqlDbType.NVarChar, "",
                        "@Type", SqlDbType.Int, 0,
                        "@lang", SqlDbType.NVarChar, CurrentUser.Language
                    });
            }            
            if (dt.Rows.Count < 1)
            {
                Msg.Warning("Chưa có dữ liệu , vui lòng kiểm tra lại");
                return;
            }
            else
            {
                // Collects the distinct non-empty MaKH values. Rows with an empty MaKH go to no
                // form.
                HashSet<String> setKH = new HashSet<String>();
                foreach (DataRow dr in dt.Rows)
                {
                    string khach = CoreCols.GetString("MaKH", dr);
                    if (!String.IsNullOrEmpty(khach))
                    {
                        setKH.Add(khach);
                    }
                }
                foreach (string kh in setKH)
                {
                    // Doubling single quotes keeps a code like A'B inside the filter literal as
                    // A''B. The filter cannot come back empty because kh came from dt, and
                    // CopyToDataTable gives each form its own table.
                    DataTable sl = dt.Select("MaKH='" + kh.Replace("'", "''") + "'").CopyToDataTable();
                    S03F_DonDatHangMua f = new S03F_DonDatHangMua();
                    // The callback runs when the form loads, seeding it with this customer's rows
                    // tagged "YCMH". One form opens for each customer.
                    f.OnLoadDHB = fx => fx.FromYCMH(kh, sl, "YCMH");
                    MainUI.ShowChungTu(f);
                }
            }
        }

        public static void DeleteYeuCauMuaHang(string ID1List, string ID2List, int ApprovalStatus, Action onOk = null)
        {
            // When QLXetDuyet is off, a voucher with any approval status can be deleted. When it
            // is on, status 3 or 97 blocks deletion before the user is asked.
            if (ThamSoHeThong.QLXetDuyet)
            {
                if (ApprovalStatus == 3)
                {
                    Msg.Warning("Phiếu đang đề nghị duyệt, không được xóa");
                    return;
                }
                else if (ApprovalStatus == 97)
                {
                    Msg.Warning("Phiếu đã được duyệt, không được xóa");
                    return;
                }
            }
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            var lstIDs = ID1List.Split(';').ToList();
            foreach (string ID1 in lstIDs)
            {
                DataUtil.DeleteVoucher("S03T_YCMuaHang_INFO", "S03T_YCMuaHang_Item", ID1, onOk);
            }

        }

        public static void DeleteHoaDonMua(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            var lstIDs = ID1List.Split(';').ToList();
            foreach (string ID1 in lstIDs)
            {
                // An invoice that has a row in S10T_SoTongHop with SoPhieu equal to its ID1 is
                // skipped with a warning that shows that number. The remaining IDs are still
                // processed, and the confirmation has already been given by this point.
                string pc = GetPCOfHDBM(ID1);
                if (!string.IsNullOrEmpty(pc))
                {
                    Msg.Warning("Đã tạo phiếu chi cho hóa đơn này, không được phép sửa. Số phiếu chi: " + pc);
                    continue;
                }
                DataUtil.DeleteVoucher("S03T_HoaDonMua_INFO", "S03T_HoaDonMua_ITEM", ID1, onOk);
                FormEntity.DispatchDelete(EntityTableType.S03T_HoaDonMua, ID1);
            }
        }

        public static void DeleteTraHangNCC(string ID1List, string ID2List, Action onOk = null)
        {
            if (Msg.ConfirmDelete(ID2List) == DialogResult.No) return;

            var lstIDs = ID1List.Split(';').ToList();
            foreach (string ID1 in lstIDs)
            {
                DataUtil.DeleteVoucher("S03T_PhieuTraHangNCC_INFO", "S03T_PhieuTraHangNCC_ITEM", ID1, onOk);
                FormEntity.DispatchDelete(EntityTableType.S03T_PhieuTraHangNCC, ID1);
            }
        }

        public static string GetIDDonHangOfHoaDon(String ID1HoaDon)
        {
            // Reads the ID1Ref values recorded for the invoice in S10T_SoTongHop and returns them
            // as the single string built by QueryValueList.
            return DataUtil.QueryValueList(@"SELECT ID2=ID1Ref FROM dbo.S10T_SoTongHop WHERE ID1 = @ID1", new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1HoaDon
            });
        }

        public static string GetPCOfHDBM(String ID1)
        {
            // The parameter is named @ID1 but is compared against SoPhieu. GROUP BY makes each ID2
            // appear once.
            return DataUtil.QueryValueList(@"SELECT ID2 FROM dbo.S10T_SoTongHop WHERE SoPhieu = @ID1 GROUP BY ID2", new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1
            });
        }

        public static string GetHDMOfDHM(String ID1)
        {
            // isnull(a.Huy,0) treats a null item flag as not cancelled. The list overloads use
            // a.Huy=0, which leaves out items whose Huy is null.
            return DataUtil.QueryValueList("SELECT b.ID2 FROM dbo.S03T_HoaDonMua_ITEM a \r\n" +
"INNER JOIN dbo.S03T_HoaDonMua_INFO b ON a.ID1 = b.ID1 \r\n" +
"WHERE a.ID1Ref = @ID1 and b.Huy = 0 and isnull(a.Huy,0)=0\r\n" +
"GROUP BY b.ID2", new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1
            });
        }

        public static string GetDHMOfYCMH(String ID1)
        {
            return DataUtil.QueryValueList("SELECT b.ID2 FROM dbo.S03T_DonDatHangMua_ITEM a \r\n" +
"INNER JOIN dbo.S03T_DonDatHangMua_INFO b ON a.ID1 = b.ID1 \r\n" +
"WHERE a.ID1Ref = @ID1 and b.Huy = 0 and isnull(a.Huy,0)=0\r\n" +
"GROUP BY b.ID2", new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1
            });
        }

        /// <summary>
        /// A call with only ID1 binds to the string-returning overload above, because C# prefers
        /// the candidate that needs no default arguments. To get this list version, fieldget must
        /// be passed explicitly.
        /// </summary>
        public static List<String> GetDHMOfYCMH(String ID1, String fieldget = "ID2")
        {
            return DataUtil.QrValueList1(fieldget, "SELECT " + fieldget + " FROM dbo.S03T_DonDatHangMua_ITEM a INNER JOIN dbo.S03T_DonDatHangMua_INFO b ON a.ID1 = b.ID1 \r\n WHERE a.ID1Ref = @ID1\r\n and b.Huy = 0 and a.Huy=0 GROUP BY " + fieldget, new object[]
            {
                "@ID1", SqlDbType.NVarChar, ID1
            });
        }




    }
}

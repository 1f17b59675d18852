/*
 * Reads report and dashboard data from the database and packs report rows into DataSets. Each
 * query method opens its own DbExecutor in a using block, so that object is disposed as soon as
 * the table has been read. The goods, warehouse and customer lookups build an exec string with
 * quoted literals. The report queries pass named parameters as name, type, value triples. Each
 * report comes as a pair: a query method that returns a DataTable, then a _GetDs method that takes
 * that table and the same date range and adds a one-row date table and a one-row format table.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using WelteRex;

namespace S10_BaoCao
{
    public class BillBaoCao
    {
        /// <summary>
        /// Read from CurrentUser.Language on every access rather than cached, so a language change
        /// is picked up by the next query.
        /// </summary>
        static string lg => CurrentUser.Language;

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal in the exec
        /// strings below. For example, a'b becomes a''b. A null input stays null and concatenates
        /// as an empty string, which gives ''.
        /// </summary>
        static string SqlText(string value) => value?.Replace("'", "''");

        /// <summary>
        /// Builds exec S00S_LayThongTinHangHoa 'code','lang' by string concatenation, so both
        /// values pass through SqlText first.
        /// </summary>
        public static DataTable GetInfoHangHoa(string maHang)
        {
            using (var db = new DbExecutor())
                return db.ReadTable("exec S00S_LayThongTinHangHoa '" + SqlText(maHang) + "','" + SqlText(lg) + "'");
        }

        /// <summary>
        /// S10S_BC_NhapXuatTon_GetDs also calls this to fill in the warehouse name from the TenKho
        /// column of the first row.
        /// </summary>
        public static DataTable GetInfoKhoHang(string maKho)
        {
            using (var db = new DbExecutor())
                return db.ReadTable("exec S00S_LayThongKhoHang '" + SqlText(maKho) + "','" + SqlText(lg) + "'");
        }

        public static DataTable GetInfoKhachHang(string MaKhach)
        {
            using (var db = new DbExecutor())
                return db.ReadTable("exec S00S_LayThongTin_KhachHang '" + SqlText(MaKhach) + "','" + SqlText(lg) + "'");
        }

        /// <summary>
        /// Runs a plain SELECT through ExecQuery_ReturnTable rather than calling a stored
        /// procedure.
        /// </summary>
        public static DataTable S10F_DSBan(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new DbExecutor())
            {
                string strSql = "SELECT TongTien, MaKV, MaBan, TrangThai, Field5, SoKhachHang FROM S04T_HOADONBAN_INFO_tmp";
                return db.ExecQuery_ReturnTable(strSql);
            }
        }

        public static DataTable HomeDoanhThu()
        {
            using (var db = new DbExecutor())
                return db.ExecProc_ReturnTable("Home_DoanSo");
        }

        public static DataTable HomeTongHop()
        {
            using (var db = new DbExecutor())
                return db.ExecProc_ReturnTable("Home_TongHop");
        }

        /// <summary>
        /// When thang is true it runs the monthly procedure; when false, which is the default, it
        /// runs the daily one.
        /// </summary>
        public static DataTable HomeDoanhThuNgay(bool thang = false)
        {
            using (var db = new DbExecutor())
                return db.ExecProc_ReturnTable(thang ? "Home_DoanhSo_Thang" : "Home_DoanhSo_Ngay");
        }

        public static DataTable HomeNhapHangNgay()
        {
            using (var db = new DbExecutor())
                return db.ExecProc_ReturnTable("Home_NhapHang_Ngay");
        }

        public static DataTable HomeChiPhiNgay(bool thang = false)
        {
            using (var db = new DbExecutor())
                return db.ExecProc_ReturnTable("Home_ChiPhi_Ngay");
        }

        #region S10F_BCDoanhThuNhomTheoNgay

        public static DataTable S10F_BCDoanhThuNhomTheoNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new DbExecutor())
            {
                // Dates are sent as NVarChar strings produced by DateUtils.SqlValue, not as SQL
                // date types. Each parameter is a name, type, value triple, so a new parameter
                // needs all three, in that order.
                return db.ExecProc_ReturnTable("S10S_BCDoanhThuNhomTheoNgay",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay));
            }
        }

        /// <summary>
        /// Takes the table returned by S10F_BCDoanhThuNhomTheoNgay together with the same date
        /// range. It returns three tables: the report rows, the dates and the display formats.
        /// </summary>
        public static DataSet S10F_BCDoanhThuNhomTheoNgay_GetDs(DataTable dtDuLieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtInfo = new DataTable();
            // Copy detaches the rows from the caller's table. A DataTable can belong to only one
            // DataSet, and renaming the original would also change the caller's table.
            DataTable dtTemp = dtDuLieu.Copy();
            dtTemp.TableName = "dtInfo";
            // Type.GetType("System.DateTime") resolves to the same type as typeof(DateTime), so
            // these two columns are typed as dates.
            DataUtil.AddColumn(dtInfo, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtInfo, "DenNgay", Type.GetType("System.DateTime"));
            DataRow r = dtInfo.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtInfo.Rows.Add(r);
            // The variable is called dtInfo but the table is named dtFind, while the copied report
            // rows are named dtInfo. Anything that looks tables up by name sees these strings, not
            // the variable names.
            dtInfo.TableName = "dtFind";
            DataTable dtThamSo = new DataTable();
            DataUtil.AddColumn(dtThamSo, "FormatDate", null);
            DataUtil.AddColumn(dtThamSo, "FormatNumReport", null);
            DataRow r1 = dtThamSo.NewRow();
            // The format values are read from ThamSoHeThong when the DataSet is built, so it holds
            // whatever formats are current at that moment.
            r1["FormatDate"] = ThamSoHeThong.FormatDate;
            r1["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtThamSo.Rows.Add(r1);
            dtThamSo.TableName = "ThamSo";
            // The tables are added as report rows, then dates, then formats. Code that reads them
            // by index depends on this order.
            DataSet DS = new DataSet();
            DS.Tables.Add(dtTemp);
            DS.Tables.Add(dtInfo);
            DS.Tables.Add(dtThamSo);
            return DS;
        }

        #endregion

        #region S10F_BCChiTietHangBanTheoNhomHang

        /// <summary>
        /// The hour and minute arguments here come in the order GioTu, GioDen, PhutTu, PhutDen.
        /// S10F_BC_ChiTietBanHangPTLaiLo orders them differently, so positional callers must follow
        /// each signature separately.
        /// </summary>
        public static DataTable S10F_BCChiTietHangBanTheoNhomHang(string strMaKH, string strMaKho, string strMaHang, DateTime dTuNgay, DateTime dDenNgay, string strNVLapPhieu,
            bool bTimKiemTheoGio, int iGioTu, int iGioDen, int iPhutTu, int iPhutDen)
        {
            using (var db = new DbExecutor())
            {
                // The parameters are matched by name, so their order in this list does not have to
                // follow the order of the method's arguments.
                return db.ExecProc_ReturnTable("S10S_BC_ChiTietHangBanTheoNhomHang",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@lang", SqlDbType.NVarChar, lg,
                    "@NVLapPhieu", SqlDbType.NVarChar, strNVLapPhieu,
                    "@TimKiemTheoGio", SqlDbType.BigInt, bTimKiemTheoGio,
                    "@GioTu", SqlDbType.Int, iGioTu,
                    "@PhutTu", SqlDbType.Int, iPhutTu,
                    "@GioDen", SqlDbType.Int, iGioDen,
                    "@PhutDen", SqlDbType.Int, iPhutDen);
            }
        }

        /// <summary>
        /// Same three-table layout as S10F_BCDoanhThuNhomTheoNgay_GetDs, except that the date table
        /// is held in a variable named dtFind, which matches its table name.
        /// </summary>
        public static DataSet S10F_BCChiTietHangBanTheoNhomHang_GetDs(DataTable dtDuLieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataSet DS = new DataSet();
            DataTable dtTemp = dtDuLieu.Copy();
            dtTemp.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataRow r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataTable dtThamSo = new DataTable();
            DataUtil.AddColumn(dtThamSo, "FormatDate", null);
            DataUtil.AddColumn(dtThamSo, "FormatNumReport", null);
            DataRow r1 = dtThamSo.NewRow();
            r1["FormatDate"] = ThamSoHeThong.FormatDate;
            r1["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtThamSo.Rows.Add(r1);
            dtThamSo.TableName = "ThamSo";
            DS.Tables.Add(dtTemp);
            DS.Tables.Add(dtFind);
            DS.Tables.Add(dtThamSo);
            return DS;
        }

        #endregion

        #region S10F_BC_KetQuaKinhDoanh

        /// <summary>
        /// Takes only the date range and the user's language, with no filters for customer,
        /// warehouse or goods.
        /// </summary>
        public static DataTable S10F_BC_KetQuaKinhDoanh(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_KetQuaKinhDoanh",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        /// <summary>
        /// Builds the same dtInfo, dtFind and ThamSo tables as the other _GetDs methods, in the
        /// same order, from the result of S10F_BC_KetQuaKinhDoanh.
        /// </summary>
        public static DataSet S10F_BC_KetQuaKinhDoanh_GetDs(DataTable dtDuLieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtTemp = dtDuLieu.Copy();
            dtTemp.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataRow r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataTable dtThamSo = new DataTable();
            DataUtil.AddColumn(dtThamSo, "FormatDate", null);
            DataUtil.AddColumn(dtThamSo, "FormatNumReport", null);
            DataRow r1 = dtThamSo.NewRow();
            r1["FormatDate"] = ThamSoHeThong.FormatDate;
            r1["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtThamSo.Rows.Add(r1);
            dtThamSo.TableName = "ThamSo";
            DataSet DS = new DataSet();
            DS.Tables.Add(dtTemp);
            DS.Tables.Add(dtFind);
            DS.Tables.Add(dtThamSo);
            return DS;
        }

        #endregion

        #region S10F_BC_ChiTietBanHangPTLaiLo

        /// <summary>
        /// This signature puts the hour and minute values before the two dates, and orders them
        /// GioTu, PhutTu, GioDen, PhutDen. Calls copied from S10F_BCChiTietHangBanTheoNhomHang will
        /// pass the wrong values unless they are reordered.
        /// </summary>
        public static DataTable S10F_BC_ChiTietBanHangPTLaiLo(string strMaKH, string strMaKho, string strMaHang, string strNVLapPhieu,
            bool bTimKiemTheoGio, int iGioTu, int iPhutTu, int iGioDen, int iPhutDen, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_ChiTietBanHangPTLaiLo",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@lang", SqlDbType.NVarChar, lg,
                    "@NVLapPhieu", SqlDbType.NVarChar, strNVLapPhieu,
                    "@TimKiemTheoGio", SqlDbType.BigInt, bTimKiemTheoGio,
                    "@GioTu", SqlDbType.Int, iGioTu,
                    "@PhutTu", SqlDbType.Int, iPhutTu,
                    "@GioDen", SqlDbType.Int, iGioDen,
                    "@PhutDen", SqlDbType.Int, iPhutDen);
            }
        }

        /// <summary>
        /// Same layout as S10F_BC_KetQuaKinhDoanh_GetDs. The caller's table is copied, so the
        /// caller keeps its original name and DataSet membership.
        /// </summary>
        public static DataSet S10F_BC_ChiTietBanHangPTLaiLo_GetDs(DataTable dtDuLieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtTemp = dtDuLieu.Copy();
            dtTemp.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataRow r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataTable dtThamSo = new DataTable();
            DataUtil.AddColumn(dtThamSo, "FormatDate", null);
            DataUtil.AddColumn(dtThamSo, "FormatNumReport", null);
            DataRow r1 = dtThamSo.NewRow();
            r1["FormatDate"] = ThamSoHeThong.FormatDate;
            r1["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtThamSo.Rows.Add(r1);
            dtThamSo.TableName = "ThamSo";
            DataSet DS = new DataSet();
            DS.Tables.Add(dtTemp);
            DS.Tables.Add(dtFind);
            DS.Tables.Add(dtThamSo);
            return DS;
        }

        #endregion

        #region S10F_BC_NhapXuatTon

        /// <summary>
        /// coCK is turned into 1 or 0 before it is sent, so the procedure gets a number and not a
        /// boolean.
        /// </summary>
        public static DataTable S10S_BC_NhapXuatTon(string strMaKho, string strMaHang, bool coCK, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_NhapXuatTon",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@CoCK", SqlDbType.NVarChar, coCK ? 1 : 0,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        /// <summary>
        /// Unlike the other _GetDs methods, this one also takes the warehouse code so it can put
        /// the warehouse's code and name into the dtFind row.
        /// </summary>
        public static DataSet S10S_BC_NhapXuatTon_GetDs(DataTable dtDuLieu, string strMaKho, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtInfo = new DataTable();
            DataTable dtTemp = dtDuLieu.Copy();
            dtTemp.TableName = "dtInfo";
            // This runs a separate database query, so building the DataSet makes one more round
            // trip even though dtDuLieu is already loaded.
            DataTable dtKho = GetInfoKhoHang(strMaKho);
            DataUtil.AddColumn(dtInfo, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtInfo, "DenNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtInfo, "MaKho", null);
            DataUtil.AddColumn(dtInfo, "TenKho", null);
            DataRow r = dtInfo.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            r["MaKho"] = strMaKho;
            // If the warehouse code matches no rows, TenKho is set to an empty string instead of
            // failing on Rows[0]. If several rows match, the first one is used.
            r["TenKho"] = dtKho.Rows.Count <= 0 ? "" : dtKho.Rows[0]["TenKho"];
            dtInfo.Rows.Add(r);
            // The table named dtFind here has four columns instead of the usual two, since it also
            // carries MaKho and TenKho.
            dtInfo.TableName = "dtFind";
            DataTable dtThamSo = new DataTable();
            DataUtil.AddColumn(dtThamSo, "FormatDate", null);
            DataUtil.AddColumn(dtThamSo, "FormatNumReport", null);
            DataRow r1 = dtThamSo.NewRow();
            r1["FormatDate"] = ThamSoHeThong.FormatDate;
            r1["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtThamSo.Rows.Add(r1);
            dtThamSo.TableName = "ThamSo";
            DataSet DS = new DataSet();
            DS.Tables.Add(dtTemp);
            DS.Tables.Add(dtInfo);
            DS.Tables.Add(dtThamSo);
            return DS;
        }

        #endregion

        public static DataTable GetCalendar(DateTime DenNgay)
        {
            using (var db = new DbExecutor())
            {
                if (AppTypes.IsHotel)
                {
                    return db.ExecProc_ReturnTable("Calendar_DatPhong",
                        "@DenNgay", DateUtils.SqlValue(DenNgay));
                }
                return db.ExecProc_ReturnTable("Home_NhacNho",
                    "@DenNgay", DateUtils.SqlValue(DenNgay));
            }
        }
    }
}

/*
 * Static data access for reports and the home dashboard. Each query method opens its own
 * DbExecutor, runs one stored procedure or SQL text, returns the DataTable and disposes the
 * executor when the method ends. Dashboard methods call parameterless procedures or fixed queries.
 * The S10F_BC_* report methods pass a date range and filter codes, and most of them also pass the
 * current user's language from lg. Most report queries have a matching _GetDs method that puts a
 * copy of the fetched rows into a DataSet with a one-row criteria table. No state is shared
 * between calls beyond what lg reads from CurrentUser.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using TalriRo;
using WelteRex;
using PrineVo;

namespace EvteRo
{
    public class PosBaoCao
    {
        /// <summary>
        /// Reads CurrentUser.Language again on every access and does not cache it, so each query
        /// uses whichever language is current at call time.
        /// </summary>
        private static string lg
        {
            get

            {

                return CurrentUser.Language;
            }

        }
        /// <summary>
        /// Builds the exec text by interpolation. Each single quote in the item code and the
        /// language is doubled, so a code such as O'B reaches SQL as 'O''B' and stays inside the
        /// literal. A null code or language interpolates as nothing, which gives ''.
        /// </summary>
        public static DataTable GetInfoHangHoa(string maHang)
        {
            using var db = new DbExecutor();
            return db.ReadTable($"exec S00S_LayThongTinHangHoa '{maHang?.Replace("'", "''")}','{lg?.Replace("'", "''")}'");
        }

        /// <summary>
        /// Uses the same quote doubling and null-to-empty handling as GetInfoHangHoa.
        /// S10F_BC_NhapXuatTon_GetDs calls it to look up a warehouse name.
        /// </summary>
        public static DataTable GetInfoKhoHang(string maKho)
        {
            using var db = new DbExecutor();
            return db.ReadTable($"exec S00S_LayThongKhoHang '{maKho?.Replace("'", "''")}','{lg?.Replace("'", "''")}'");
        }

        /// <summary>
        /// Follows the same pattern as GetInfoHangHoa: quotes are doubled, null becomes '', and the
        /// language comes from lg.
        /// </summary>
        public static DataTable GetInfoKhachHang(string MaKhach)
        {
            using var db = new DbExecutor();
            return db.ReadTable($"exec S00S_LayThongTin_KhachHang '{MaKhach?.Replace("'", "''")}','{lg?.Replace("'", "''")}'");
        }

        /// <summary>
        /// Returns a detached one-row table named dtFind with TuNgay and DenNgay typed as DateTime.
        /// Type.GetType("System.DateTime") resolves to typeof(DateTime).
        /// </summary>
        public static DataTable GetDtFind(DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            // The row from NewRow is not part of the table until Rows.Add, so its values are set
            // first and it is attached afterwards.
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            return dtFind;
        }

        /// <summary>
        /// Each Home_* method calls its procedure by name with no arguments, so any date window is
        /// decided inside the procedure.
        /// </summary>
        public static DataTable HomeDoanhThu()
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("Home_DoanSo");
        }
        public static DataTable HomeNhapHang()
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("Home_NhapHang");
        }

        /// <summary>
        /// Unlike the other calls here, the argument array has only a name and a value, with no
        /// SqlDbType between them.
        /// </summary>
        public static DataTable GetCalendar(DateTime DenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("Home_NhacNho", new object[] { "@DenNgay", DenNgay.SqlValue() });
        }

        /// <summary>
        /// Takes its language from the lang argument, which defaults to "v", and not from lg. Every
        /// value is sent as a name, SqlDbType, value triple.
        /// </summary>
        public static DataTable GetExpDateItem(string NhomHang, string MaHang, string MaKho, int DayNum, int type = 1, string lang="v")
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S00S_GetWarningByDateOfItem", new object[] { "@NhomHang", SqlDbType.NVarChar, NhomHang, "@MaHang", SqlDbType.NVarChar, MaHang, "@MaKho", SqlDbType.NVarChar, MaKho, "@DayNumber", SqlDbType.Int, DayNum, "@lang", SqlDbType.NVarChar, lang, "@Source", SqlDbType.NVarChar, type });
        }
        public static DataTable HomeTongHop()
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("Home_TongHop");
        }
        /// <summary>
        /// A true thang selects the _Thang procedure and false selects _Ngay. HomeNhapHangNgay and
        /// HomeChiPhiNgay use the same switch.
        /// </summary>
        public static DataTable HomeDoanhThuNgay(bool thang = false)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable(thang ? "Home_DoanhSo_Thang" : "Home_DoanhSo_Ngay");
        }
        /// <summary>
        /// Sums SLXuat per MaHang over all rows of S10T_SoHangHoa, with no date filter, and keeps
        /// the ten largest totals.
        /// </summary>
        public static DataTable TopMatHang()
        {
            using var db = new DbExecutor();
            // NOLOCK reads without taking shared locks, so totals can include uncommitted rows.
            // TOP(10) without WITH TIES keeps an arbitrary subset of items tied at the tenth
            // total.
            return db.ReadTable(
                @"SELECT TOP(10) MaHang,SUM(SLXuat) AS SoLuong 
                                                    FROM dbo.S10T_SoHangHoa WITH (NOLOCK)
                                                    GROUP BY MaHang
                                                    ORDER BY SUM(SLXuat) DESC");
        }
        /// <summary>
        /// Fixes the report range to the whole current calendar year. For year Y it sends 'Y-01-01'
        /// and 'Y-12-31', then five fixed positional arguments and the quote-escaped language.
        /// </summary>
        public static DataTable ChiPhiMucPhi()
        {
            // The year comes from local DateTime.Now and is joined as text, not sent as a date
            // parameter.
            string tuNgay = DateTime.Now.Year + "-01-01";
            string denNgay = DateTime.Now.Year + "-12-31";
            using var db = new DbExecutor();
            return db.ReadTable($"exec S10S_BC_THChiPhiCuaDN '{tuNgay}','{denNgay}','','','','0','{lg?.Replace("'", "''")}'");
        }
        public static DataTable HomeNhapHangNgay(bool thang = false)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable(thang ? "Home_NhapHang_Thang" : "Home_NhapHang_Ngay");
        }
        public static DataTable HomeChiPhiNgay(bool thang = false)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable(thang ? "Home_ChiPhi_Thang" : "Home_ChiPhi_Ngay");
        }
        /// <summary>
        /// Passes ExecProc_ReturnTable a procedure name followed by positional arguments, not a
        /// name plus a parameter array.
        /// </summary>
        public static DataTable AR_TopKhachHang(int top = 10, int type = 1)
        {
            using var db = new DbExecutor();
            // Both date arguments are the current time formatted by SqlValue and wrapped in
            // quotes. They are followed by twelve empty strings, then top and type, which are
            // written unquoted as integers. With the defaults the text ends in ,10,1.
            return db.ExecProc_ReturnTable($"AR_TopKhachHang '{DateTime.Now.SqlValue()}','{DateTime.Now.SqlValue()}','','','','','','','','','','','','',{top},{type}");
        }
        public static DataTable S10F_BC_BanHangTheoNhomKH(
                                                    string strMaKH,
                                                    string strMaKho,
                                                    string strMaHang,
                                                    string strNhomKH,
                                                    int iType,
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_BanHangNhomTheoKH", new object[] {
            "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
            "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
            "@MaKH", SqlDbType.NVarChar, strMaKH,
            "@MaKho", SqlDbType.NVarChar, strMaKho,
            "@MaHang", SqlDbType.NVarChar, strMaHang,
            "@MaNhom", SqlDbType.NVarChar, strNhomKH,
            "@Type", SqlDbType.Int, iType,
            "@lang", SqlDbType.NVarChar, lg
        });
        }

        /// <summary>
        /// Copy duplicates both the schema and the rows. Renaming dtInfo therefore leaves the
        /// caller's table untouched, and adding it to the new DataSet cannot fail because dtDuLieu
        /// already belongs to another DataSet.
        /// </summary>
        public static DataSet S10F_BC_BanHangTheoNhomKH_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            // The criteria table holds exactly one row, with the same dates that were passed to
            // the query method, so the report can show the range it was run for.
            DataTable dtFind = new DataTable();
            dtFind.TableName = "dtFind";
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            // dtInfo is added first and dtFind second. Their names differ, so the DataSet accepts
            // both.
            DataSet ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }


        /// <summary>
        /// Uses the same parameter layout as S10F_BC_BanHangTheoNhomKH but without a group code.
        /// </summary>
        public static DataTable S10F_BC_ChiTietBanHangPTLaiLo(
                                                    string strMaKH,
                                                    string strMaKho,
                                                    string strMaHang,
                                                    int iType,
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_ChiTietBanHangPTLaiLo", new object[] {
            "@TuNgay", SqlDbType.NVarChar,dTuNgay.SqlValue(),
            "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
            "@MaKH", SqlDbType.NVarChar, strMaKH,
            "@MaKho", SqlDbType.NVarChar, strMaKho,
            "@MaHang", SqlDbType.NVarChar, strMaHang,
            "@Type", SqlDbType.Int, iType,
            "@lang", SqlDbType.NVarChar, lg});
        }

        /// <summary>
        /// Builds the same dtInfo plus dtFind shape as S10F_BC_BanHangTheoNhomKH_GetDs.
        /// </summary>
        public static DataSet S10F_BC_ChiTietBanHangPTLaiLo_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataSet ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }

        public static DataTable S10F_BC_BanHangTheoTheVip(
                                                    string strMaThe,
                                                    string strMaKho,
                                                    string strMaHang,
                                                    int iType,
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_BanHangTheoTheVip", new object[] {
            "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
            "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
            "@MaTheVip", SqlDbType.NVarChar, strMaThe,
            "@MaKho", SqlDbType.NVarChar, strMaKho,
            "@MaHang", SqlDbType.NVarChar, strMaHang,
            "@Type", SqlDbType.Int, iType,
            "@lang", SqlDbType.NVarChar, lg});
        }

        /// <summary>
        /// Builds the same two-table DataSet as the other _GetDs methods. The copy is renamed
        /// dtInfo and the single criteria row is named dtFind.
        /// </summary>
        public static DataSet S10F_BC_BanHangTheoTheVip_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataSet ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }


        /// <summary>
        /// Filters only by fee code and date range, and adds the current language.
        /// </summary>
        public static DataTable S10F_BC_BKChungTuTheoMaPhi(
                                                    string strMaPhi,
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_BKChungTuTheoMaPhi", new object[] {
            "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue() ,
            "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
            "@MaPhi", SqlDbType.NVarChar, strMaPhi,
            "@lang", SqlDbType.NVarChar, lg});
        }

        /// <summary>
        /// Uses the same copy-and-wrap sequence. Only the dates go into dtFind; the fee code is not
        /// carried into the DataSet.
        /// </summary>
        public static DataSet S10F_BC_BKChungTuTheoMaPhi_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataSet ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }

        public static DataTable S10F_BC_ChiPhiNhomTheoPB(
                                                    string strMaPhongBan,
                                                    string strMaPhi,
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_ChiPhiTheoPhongBan", new object[] {
            "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
            "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
            "@PhongBan", SqlDbType.NVarChar, strMaPhongBan,
            "@MaPhi", SqlDbType.NVarChar, strMaPhi,
            "@lang", SqlDbType.NVarChar, lg});
        }

        /// <summary>
        /// Builds the standard dtInfo plus dtFind DataSet. Department and fee filters are not
        /// recorded in the criteria row.
        /// </summary>
        public static DataSet S10F_BC_ChiPhiNhomTheoPB_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataSet ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }

        public static DataTable S10F_BCDoanhThuNhomTheoNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BCDoanhThuNhomTheoNgay", new object[]
                    {
                        "@TuNgay" , SqlDbType.NVarChar ,dTuNgay.SqlValue(),
                        "@DenNgay" , SqlDbType.NVarChar , dDenNgay.SqlValue()
                    });
        }

        /// <summary>
        /// Adds a third table, named ThamSo, to the usual pair. It holds one row with the date
        /// format, which defaults to dd/MM/yyyy.
        /// </summary>
        public static DataSet S10F_BCDoanhThuNhomTheoNgay_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay, string FormatDate = "dd/MM/yyyy")
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataTable dtPara = new DataTable();
            // Passes null as the column type to DataUtil.AddColumn. How that is turned into a
            // concrete type is decided there.
            DataUtil.AddColumn(dtPara, "FormatDate", null);
            DataUtil.AddColumn(dtPara, "FormatNumReport", null);
            var r1 = dtPara.NewRow();
            r1["FormatDate"] = FormatDate;
            dtPara.Rows.Add(r1);
            dtPara.TableName = "ThamSo";
            DataSet ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            ds.Tables.Add(dtPara);
            return ds;
        }

        public static DataTable S10F_BCChiTietHangBanTheoNhomHang(
                                                    string strMaKH,
                                                    string strMaKho,
                                                    string strMaHang,
                                                    string strNVLapPhieu,
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_ChiTietHangBanTheoNhomHang", new object[] { 
            "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue() ,
            "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
            "@MaKH", SqlDbType.NVarChar, strMaKH,
            "@MaKho", SqlDbType.NVarChar, strMaKho,
            "@MaHang", SqlDbType.NVarChar, strMaHang,
            "@lang", SqlDbType.NVarChar, lg,
            "@NVLapPhieu", SqlDbType.NVarChar, strNVLapPhieu});
        }

        /// <summary>
        /// Fills both ThamSo columns. With the defaults the row holds dd/MM/yyyy and #,##0 next to
        /// the copied rows and the date criteria.
        /// </summary>
        public static DataSet S10F_BCChiTietHangBanTheoNhomHang_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay, string FormatDate = "dd/MM/yyyy", string formatNumReport = "#,##0")
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            // ThamSo is added to the DataSet last, after dtInfo and dtFind.
            DataTable dtPara = new DataTable();
            DataUtil.AddColumn(dtPara, "FormatDate", null);
            DataUtil.AddColumn(dtPara, "FormatNumReport", null);
            var r1 = dtPara.NewRow();
            r1["FormatDate"] = FormatDate;
            r1["FormatNumReport"] = formatNumReport;
            dtPara.Rows.Add(r1);
            dtPara.TableName = "ThamSo";
            DataSet ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            ds.Tables.Add(dtPara);
            return ds;
        }

        /// <summary>
        /// Needs only the date range and lg. The procedure computes the result for that whole
        /// period.
        /// </summary>
        public static DataTable S10F_BC_KetQuaKinhDoanh(
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_KetQuaKinhDoanh", new object[] {
            "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue() ,
            "@DenNgay", SqlDbType.NVarChar , dDenNgay.SqlValue() ,
            "@lang", SqlDbType.NVarChar , lg
                    });
        }

        /// <summary>
        /// Builds the standard dtInfo plus dtFind DataSet for the query above.
        /// </summary>
        public static DataSet S10F_BC_KetQuaKinhDoanh_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            DataSet ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }

        /// <summary>
        /// The coCK flag becomes 1 when true and 0 when false before it is sent.
        /// </summary>
        public static DataTable S10F_BC_NhapXuatTon(
                                                    string strMaKho,
                                                    string strMaHang,
                                                    bool coCK,
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_NhapXuatTon", new object[] {
            "@TuNgay", SqlDbType.NVarChar,dTuNgay.SqlValue(),
            "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
            "@MaKho", SqlDbType.NVarChar, strMaKho,
            "@MaHang", SqlDbType.NVarChar, strMaHang,
            "@lang", SqlDbType.NVarChar,lg,
            "@coCK", SqlDbType.NVarChar,coCK?1:0
        });
        }

        /// <summary>
        /// Unlike the other _GetDs methods, this one queries the database again. It uses
        /// GetInfoKhoHang to put the warehouse code and name into the criteria row.
        /// </summary>
        public static DataSet S10F_BC_NhapXuatTon_GetDs(DataTable dtDuLieu,
            string strMaKho,
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            DataTable dtFind = new DataTable();
            DataSet ds = new DataSet();
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            // A null strMaKho still runs the lookup, because GetInfoKhoHang turns null into ''.
            DataTable dtKho = GetInfoKhoHang(strMaKho);
            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "MaKho", null);
            DataUtil.AddColumn(dtFind, "TenKho", null);
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            r["MaKho"] = strMaKho;
            // Takes TenKho from the first returned row. When the code matches no warehouse the
            // lookup returns no rows and the name becomes "", so the row is always filled.
            r["TenKho"] = dtKho.Rows.Count > 0 ? dtKho.Rows[0]["TenKho"] : "";
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }

        /// <summary>
        /// Replaces only a null payment form with "TM". An empty string is passed through as it is.
        /// </summary>
        public static DataTable S10F_BC_SoQuyTienMat(
                                                    string strHinhThuc,
                                                    DateTime dTuNgay,
                                                    DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            if (strHinhThuc == null) strHinhThuc = "TM";
            return db.ExecProc_ReturnTable("S10S_SoQuyTienNH", new object[]
                    {
                        "@TuNgay" , SqlDbType.NVarChar , dTuNgay.SqlValue(),
                        "@DenNgay" , SqlDbType.NVarChar, dDenNgay.SqlValue(),
                        "@HinhThuc" , SqlDbType.NVarChar, strHinhThuc,
                        "@lang" , SqlDbType.NVarChar, lg
                    });
        }

        /// <summary>
        /// Sends the date range and the current language to S10S_BC_TongHopDoanhThuNgay.
        /// </summary>
        public static DataTable S10F_BC_TongHopDoanhThuNgay(
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            using var db = new DbExecutor();
            return db.ExecProc_ReturnTable("S10S_BC_TongHopDoanhThuNgay", new object[]
                    {
                        "@TuNgay" , SqlDbType.NVarChar, dTuNgay.SqlValue(),
                        "@DenNgay" , SqlDbType.NVarChar, dDenNgay.SqlValue(),
                        "@lang" , SqlDbType.NVarChar, lg
                    });
        }
        /// <summary>
        /// Creates dtFind and the DataSet before copying the data. The result is the same two-table
        /// shape as the other _GetDs methods, with dtInfo first.
        /// </summary>
        public static DataSet S10F_BC_TongHopDoanhThuNgay_GetDs(DataTable dtDuLieu,
            DateTime dTuNgay,
            DateTime dDenNgay)
        {
            DataTable dtFind = new DataTable();
            DataSet ds = new DataSet();
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";

            DataUtil.AddColumn(dtFind, "TuNgay", System.Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", System.Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }
    }
}

/*
 * Fetches sales report data as DataTables, mostly by running stored procedures and in one case by
 * a direct table query. Each method opens its own WelteRex.DbExecutor in a using block, which
 * disposes it when the table is returned or an exception escapes. The dates go through
 * DateUtils.SqlValue and are sent as NVarChar parameters, alongside the filter codes and, in most
 * methods, the inherited lg value as @lang. Several report methods pass a fixed procedure name to
 * one of the two shared LoadBcBanHang overloads. DoanhThuNgay adapts a BanHangRequest to the daily
 * summary report.
 */
using RenneNia.Loaders;
using NLog;
using System;
using System.Data;
using System.Linq;
using RenneNia.BanHang;
using TalriRo;

namespace RenneNia.BanHang
{
    internal class BanHangLoader : AbstractLoader, IBanHangLoader
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Only request.dTuNgay and request.dDenNgay are used, and none of the other BanHangRequest
        /// fields are forwarded. The result therefore depends only on the date range; for example,
        /// a request spanning one week returns S10S_BC_TongHopDoanhThuNgay for that week whatever
        /// MaKho or Type hold.
        /// </summary>
        public DataTable DoanhThuNgay(BanHangRequest request)
        {
            return this.BCBH_TongHopDoanhThuNgay(request.dTuNgay, request.dDenNgay);
        }

        public DataTable LoadBcBanHang()
        {
            using (var db = new WelteRex.DbExecutor())
            {
                string query = "select * from [S00T_HangHoa]";
                return db.ExecQuery_ReturnTable(query);
            }
        }

        public DataTable LoadBcBanHang(string strStoreName, DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strMaKho, string strMaHang, string strNhomKH, int iType)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                // Arguments after the procedure name come as name, SqlDbType, value triples.
                return db.ExecProc_ReturnTable(strStoreName,
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@MaNhom", SqlDbType.NVarChar, strNhomKH,
                    "@Type", SqlDbType.Int, iType,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        public DataTable LoadBcBanHang(string strStoreName, DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strMaKho, string strMaHang, int iType)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable(strStoreName,
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@Type", SqlDbType.Int, iType,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        /// <summary>
        /// Sends every filter, including the group code, to S10S_BC_BanHangNhomTheoKH through the
        /// eight-parameter overload.
        /// </summary>
        public DataTable BCBH_TheoNhomHang(DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strMaKho, string strMaHang, string strNhomKH, int iType)
        {
            return LoadBcBanHang("S10S_BC_BanHangNhomTheoKH", dTuNgay, dDenNgay, strMaKH, strMaKho, strMaHang, strNhomKH,
                iType);
        }

        public DataTable BCBH_TheoTheVip(DateTime dTuNgay, DateTime dDenNgay, string strMaThe, string strMaKho, string strMaHang, string strNhomKH, Int32 iType)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_BanHangNhomTheoKH",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaTheVip", SqlDbType.NVarChar, strMaThe,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@Type", SqlDbType.Int, iType,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        public DataTable BCBH_ChiTietBanHangPTLaiLo(DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strMaKho, string strMaHang,
            int iType)
        {
            return LoadBcBanHang("S10S_BC_BanHangNhomTheoKH", dTuNgay, dDenNgay, strMaKH, strMaKho, strMaHang,
                iType);
        }

        public DataTable BCBH_ChiTietDoanhThuNgay(DateTime dTuNgay, DateTime dDenNgay, int iType)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_ChiTietDoanhThuNgay",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),

                    "@Type", SqlDbType.Int, iType,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        public DataTable BCBH_TongHopDoanhThuNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_TongHopDoanhThuNgay",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        /// <summary>
        /// Goes through the seven-parameter overload, so S10S_BC_ChiTietHangBanCoGiaVon gets no
        /// group filter.
        /// </summary>
        public DataTable BCBH_ChiTietHangBanCoGiaVon(DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strMaKho,
            string strMaHang, int iType)
        {
            return LoadBcBanHang("S10S_BC_ChiTietHangBanCoGiaVon", dTuNgay, dDenNgay, strMaKH, strMaKho, strMaHang,
                iType);
        }

        public DataTable BCBH_ChiTietHangBanTheoHoaDon(DateTime dTuNgay, DateTime dDenNgay, string strMaKH)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BaoCaoChiTietHangBanTheoHoaDon",
                           "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                           "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                           "@MaKH", SqlDbType.NVarChar, strMaKH);
            }
        }

        public DataTable BCBH_DoanhSoNhanVienLapPhieu(DateTime dTuNgay, DateTime dDenNgay, int strMaNV)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_DoanhSoNhanVienLapPhieu",
                          "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                          "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                          "@MaNV", SqlDbType.NVarChar, strMaNV);
            }
        }

        public DataTable BCBH_DoanhSoTheoNVKD(DateTime dTuNgay, DateTime dDenNgay, string strMaNV)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_DoanhSoTheoNVKD",
                          "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                          "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                          "@MaNV", SqlDbType.NVarChar, strMaNV,
                          "@lang", SqlDbType.NVarChar, lg);
            }
        }

        /// <summary>
        /// Each of strMaKH, strSoPhieu and strSoHoaDon is sent exactly as given, with no trimming
        /// or null check here.
        /// </summary>
        public DataTable BCBH_NhatKyBanHang(DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strSoPhieu, string strSoHoaDon)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_NhatKyBanHang",
                           "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                           "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                           "@MaKH", SqlDbType.NVarChar, strMaKH,
                           "@SoPhieu", SqlDbType.NVarChar, strSoPhieu,
                           "@SoHoaDon", SqlDbType.NVarChar, strSoHoaDon,
                           "@lang", SqlDbType.NVarChar, lg);
            }
        }

        public DataTable BC_KetQuaKinhDoanh(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_KetQuaKinhDoanh",
                           "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                           "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                           "@lang", SqlDbType.NVarChar, lg);
            }
        }

        public DataTable BC_DoanhThuNhomTheoNam(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BCDoanhThuNhomTheoNam",
                           "@TuNam", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                           "@DenNam", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay)
                           );
            }
        }

        public DataTable BC_DoanhThuNhomTheoNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BCDoanhThuNhomTheoNgay",
                           "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                           "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay)
                           );
            }
        }

        public DataTable BCBH_TinhHinhTH_DonHangBan(DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strSoPhieu, string strMaHang)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_TinhHinhTH_DonHangBan",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaDDH", SqlDbType.NVarChar, strSoPhieu,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        public DataTable BCBH_DoanhSoKhachHang(DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strNhomKH)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_TongHopDoanhSoKhachHang",
                           "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                           "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                           "@MaKH", SqlDbType.NVarChar, strMaKH,
                           "@NhomKH", SqlDbType.NVarChar, strNhomKH);
            }
        }

        /// <summary>
        /// Same seven parameters as the shorter LoadBcBanHang overload, written out with a fixed
        /// procedure name.
        /// </summary>
        public DataTable BC_TongHopHangXuatTraTuKH(DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strMaKho, string strMaHang, Int32 iType)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_TongHopHangXuatTraTuKH",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@Type", SqlDbType.Int, iType,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        public DataTable BC_ChiTietHangBanTheoNhomHang(DateTime dTuNgay, DateTime dDenNgay, string strMaKH, string strMaKho, string strMaHang, string strNVLapPhieu)
        {
            using (var db = new WelteRex.DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_ChiTietHangBanTheoNhomHang",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@lang", SqlDbType.NVarChar, lg,
                    "@NVLapPhieu", SqlDbType.NVarChar, strNVLapPhieu);
            }
        }
    }
}

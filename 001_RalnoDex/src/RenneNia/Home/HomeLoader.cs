/*
 * Serves the three home reports as DataTables, each public entry choosing between two query paths
 * by the IsPos flag inherited from AbstractLoader. Requests arrive from HomePublisher already
 * deserialized, and only their dates and filter codes reach the database. Each query opens its own
 * DbExecutor in a using block and disposes it before returning, and lg is read from the current
 * global request at call time.
 */
using TalriRo;
using WelteRex;
using RenneNia.Loaders;
using NLog;
using System;
using System.Data;

namespace RenneNia.Home
{
    class HomeLoader : AbstractLoader, IHomeLoader
    {
        static Logger logger = LogManager.GetCurrentClassLogger();
        
        /// <summary>
        /// Sends the start and end dates, formatted by DateUtils.SqlValue and passed as NVarChar,
        /// to S10S_BCDoanhThuNhomTheoNgay through whichever method IsPos selects; an unset bound
        /// arrives as yesterday or now through ReportRequest's fallbacks.
        /// </summary>
        public DataTable DoanhSoNhom(HomeRequest request) {
            DataTable dt;
            if(IsPos)
            {
                dt = S10F_BCDoanhThuNhomTheoNgay(request.dTuNgay, request.dDenNgay);
            }
            else
            {
                dt = Bill_S10F_BCDoanhThuNhomTheoNgay(request.dTuNgay, request.dDenNgay);
            }
            
            return dt;
        }

        public DataTable Bill_S10F_BCDoanhThuNhomTheoNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var dbExec = new DbExecutor())
            {
                var dt = dbExec.ExecProc_ReturnTable("S10S_BCDoanhThuNhomTheoNgay",
                    new object[] { "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay)});
                return dt;
            }
        }

        public DataTable S10F_BCDoanhThuNhomTheoNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var dbExec = new DbExecutor())
            {
                var dt = dbExec.ExecProc_ReturnTable("S10S_BCDoanhThuNhomTheoNgay",
                    new object[] { "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay)});
                return dt;
            }
        }

        /// <summary>
        /// On the POS path the customer, warehouse and item codes filter the detail report and the
        /// employee filter is fixed to an empty string; otherwise the rows of
        /// S04T_HOADONBAN_INFO_tmp are returned.
        /// </summary>
        public DataTable HangBanTheoNhomHang(HomeRequest request)
        {
            DataTable dt;
            if (IsPos)
            {
                dt = S10F_BCChiTietHangBanTheoNhomHang(
                    request.MaKhachHang, 
                    request.MaKho,
                    request.MaHang,
                    "",
                    request.dTuNgay, request.dDenNgay);
            }
            else
            {
                dt = BillS10F_DSBan(request.dTuNgay, request.dDenNgay);
            }

            return dt;
        }


        /// <summary>
        /// Runs a fixed SELECT with no parameters, so the result is whatever
        /// S04T_HOADONBAN_INFO_tmp holds at call time.
        /// </summary>
        public DataTable BillS10F_DSBan(DateTime dTuNgay, DateTime dDenNgay)
        {

            using (var dbExec = new DbExecutor())
            {
                var sql = "SELECT TongTien, MaKV, MaBan, TrangThai, Field5, SoKhachHang FROM S04T_HOADONBAN_INFO_tmp";

                return dbExec.ExecQuery_ReturnTable(sql);
            }
        }

        public DataTable S10F_BCChiTietHangBanTheoNhomHang(string strMaKH,
            string strMaKho,string strMaHang, string strNVLapPhieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var dbExec = new DbExecutor())
            {
                var dt = dbExec.ExecProc_ReturnTable("S10S_BC_ChiTietHangBanTheoNhomHang",
                    new object[] { "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@lang", SqlDbType.NVarChar, lg,
                    "@NVLapPhieu", SqlDbType.NVarChar, strNVLapPhieu
                    });
                return dt;
            }
        }

        /// <summary>
        /// The start bound is BeginMonth, not dTuNgay, so unless the JSON sets BeginMonth the range
        /// starts on day 1 of the month the request was built; a request built on the 20th with
        /// DenNgay unset covers the 1st through now.
        /// </summary>
        public DataTable KetQuaKinhDoanh(HomeRequest request)
        {
            DataTable dt;
            if (IsPos)
            {
                dt = S10F_BC_KetQuaKinhDoanh(request.BeginMonth, request.dDenNgay);
            }
            else
            {
                dt = Bill_S10F_BC_KetQuaKinhDoanh(request.BeginMonth, request.dDenNgay);
            }
            return dt;
        }


        /// <summary>
        /// Both paths send the same three parameters: the two dates as NVarChar and the language
        /// code.
        /// </summary>
        public DataTable Bill_S10F_BC_KetQuaKinhDoanh(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var dbExec = new DbExecutor())
            {
                var dt = dbExec.ExecProc_ReturnTable("S10S_BC_KetQuaKinhDoanh",
                    new object[] { "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@lang", SqlDbType.NVarChar, lg
                    });
                return dt;
            }
        }

        public DataTable S10F_BC_KetQuaKinhDoanh(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (var dbExec = new DbExecutor())
            {
                var dt = dbExec.ExecProc_ReturnTable("S10S_BC_KetQuaKinhDoanh",
                    new object[] { "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@lang", SqlDbType.NVarChar, lg
                    });
                return dt;
            }
        }
    }
}

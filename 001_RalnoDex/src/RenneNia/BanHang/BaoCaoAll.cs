/*
 * Runs report queries against the database and returns each result as a DataTable. Most methods
 * open their own DbExecutor in a using block, call one stored procedure with a flat object array
 * of parameters, and return the table. Because the executor is disposed when each method returns,
 * no connection or command state is shared between calls, and the methods can be called in any
 * order. Dates are passed through TalriRo.DateUtils.SqlValue and sent as NVarChar, and every
 * procedure call adds @lang with the value lg. Several debt reports do not build their own
 * parameters but route through LoadBcCongNo with a fixed procedure name.
 */
using WelteRex;
using NLog;
using System;
using System.Data;
using RenneNia.Loaders;

namespace RenneNia.BanHang
{
    class BaoCaoAll : AbstractLoader
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Parameterless overload that runs a plain select over S00T_HangHoa with no filter, so
        /// every row and column of that table comes back. Unlike the other methods, it ignores
        /// dates and language.
        /// </summary>
        public DataTable LoadBcBanHang()
        {
            using (DbExecutor x = new DbExecutor())
            {
                return x.ExecQuery_ReturnTable("select * from [S00T_HangHoa]");
            }
        }
        public System.Data.DataTable LoadBcBanHang(string strStoreName, DateTime dTuNgay, DateTime dDenNgay,
            string strMaKH, string strMaKho, string strMaHang, string strNhomKH, int iType)
        {
            using (DbExecutor x = new DbExecutor())
            {
                // Every parameter here takes three consecutive array entries: name, SqlDbType,
                // value. Adding or removing a parameter means adding or removing all three
                // together, or the entries after it shift out of place.
                DataTable dt = x.ExecProc_ReturnTable(strStoreName,
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                                "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                                "@MaKH", SqlDbType.NVarChar, strMaKH,
                                                "@MaKho", SqlDbType.NVarChar, strMaKho,
                                                "@MaHang", SqlDbType.NVarChar, strMaHang,
                                                 "@MaNhom", SqlDbType.NVarChar, strNhomKH,
                                                "@Type", SqlDbType.Int, iType,
                                                "@lang",SqlDbType.NVarChar, lg
                                              });

                // The return inside the using block still runs Dispose on the executor before
                // control leaves the method; only the filled DataTable goes back to the caller.
                return dt;
            }
        }
        /// <summary>
        /// Stock in/out/balance report by warehouse and item, using the stock-movement procedure.
        /// </summary>
        public DataTable BC_NhapXuatTon(DateTime dTuNgay, DateTime dDenNgay, string strMaKho, string strMaHang)
        {
            using (DbExecutor x = new DbExecutor())
            {
                // Sends the date range, warehouse and item codes, and @lang, plus @coCK, which
                // this method always sets to 1, so the caller cannot change it. No @MaKH or @Type
                // is sent, unlike the generic LoadBcBanHang overload.
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_NhapXuatTon",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                                "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                                "@MaKho", SqlDbType.NVarChar, strMaKho,
                                                "@MaHang", SqlDbType.NVarChar, strMaHang,
                                                 "@lang", SqlDbType.NVarChar,lg,
                                                 "@coCK", SqlDbType.Int, 1
                                              });

                return dt;
            }
        }

        public DataTable BCBH_NhatKyMuaHang(DateTime dTuNgay, DateTime dDenNgay,
            string strMaKH, string strSoPhieu, string strSoHoaDon)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_NhatKyMuaHang",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKH", SqlDbType.NVarChar, strMaKH,
                                            "@SoPhieu", SqlDbType.NVarChar, strSoPhieu,
                                            "@SoHoaDon", SqlDbType.NVarChar, strSoHoaDon,
                                            "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }

        public DataTable BC_NhapXuatTon_TheoNhomHang(DateTime dTuNgay, DateTime dDenNgay, string strMaKho,
                            string strMaHang, string strNhomHang)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_NhapXuatTon_TheoNhomHang",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKho", SqlDbType.NVarChar, strMaKho,
                                            "@MaHang", SqlDbType.NVarChar, strMaHang,
                                            "@NhomHang", SqlDbType.NVarChar, strNhomHang,
                                            "@lang", SqlDbType.NVarChar,lg,
                                            "@coCK", SqlDbType.Int, 1});

                return dt;
            }

        }

        public DataTable BC_SoChiTietHangHoa(DateTime dTuNgay, DateTime dDenNgay, string strMaKho,
                    string strMaHang)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_SoChiTietHangHoa",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKho", SqlDbType.NVarChar, strMaKho,
                                            "@MaHang", SqlDbType.NVarChar, strMaHang,
                                             "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }

        public DataTable BC_TheKho(DateTime dTuNgay, DateTime dDenNgay, string strMaKho,
                   string strMaHang)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_TheKho",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKho", SqlDbType.NVarChar, strMaKho,
                                            "@MaHang", SqlDbType.NVarChar, strMaHang,
                                             "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }
        public DataTable BC_TonKho(DateTime dDenNgay, string strMaKho, string strMaHang)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_TonKho",
                                new Object[] { "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKho", SqlDbType.NVarChar, strMaKho,
                                            "@MaHang", SqlDbType.NVarChar, strMaHang,
                                             "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }

        public DataTable BC_SLTonToiThieu_ToiDa(DateTime dDenNgay, string strMaKho, string strMaHang)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_SLTonToiThieu_ToiDa",
                                new Object[] { "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKho", SqlDbType.NVarChar, strMaKho,
                                            "@MaHang", SqlDbType.NVarChar, strMaHang,
                                             "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }
        public DataTable BC_TinhHinhTH_DonHangMua(DateTime dTuNgay, DateTime dDenNgay,
            string strMaKH, string strSoPhieu, string strMaHang)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_TinhHinhTH_DonHangMua",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKH", SqlDbType.NVarChar, strMaKH,
                                            "@MaDDH", SqlDbType.NVarChar, strSoPhieu,
                                            "@MaHang", SqlDbType.NVarChar, strMaHang,
                                            "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }
        public DataTable BC_TongHopHangNhapMua(DateTime dTuNgay, DateTime dDenNgay,
        string strMaKH, string strMaKho, string strMaHang, int iType)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_TongHopHangNhapMua",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKH", SqlDbType.NVarChar, strMaKH,
                                            "@MaKho", SqlDbType.NVarChar, strMaKho,
                                            "@MaHang", SqlDbType.NVarChar, strMaHang,
                                            "@Type", SqlDbType.Int, iType,
                                            "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }
        public DataTable BC_TongHopHangXuatTraNCC(DateTime dTuNgay, DateTime dDenNgay,
        string strMaKH, string strMaKho, string strMaHang, int iType)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_TongHopHangXuatTraNCC",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKH", SqlDbType.NVarChar, strMaKH,
                                            "@MaKho", SqlDbType.NVarChar, strMaKho,
                                            "@MaHang", SqlDbType.NVarChar, strMaHang,
                                            "@Type", SqlDbType.Int, iType,
                                            "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }

        public DataTable BC_SoQuyTienMat(DateTime dTuNgay, DateTime dDenNgay, string strHinhThuc)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_SoQuyTienMat",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                                "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                                "@HinhThuc", SqlDbType.NVarChar, strHinhThuc,
                                                "@lang", SqlDbType.NVarChar, lg });

                return dt;
            }
        }
        /// <summary>
        /// Mirrors BC_SoQuyTienMat with the same four parameters and calls S10S_SoQuyTienNH.
        /// </summary>
        public DataTable BC_SoQuyTienNH(DateTime dTuNgay, DateTime dDenNgay,string strHinhThuc)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_SoQuyTienNH",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                                "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                                "@HinhThuc", SqlDbType.NVarChar, strHinhThuc,
                                                "@lang", SqlDbType.NVarChar, lg });

                return dt;
            }
        }

        public DataTable BC_THChiPhiCuaDN(DateTime dTuNgay, DateTime dDenNgay, string strMaPhi)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_THChiPhiCuaDN",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaPhi", SqlDbType.NVarChar, strMaPhi,
                                            "@lang", SqlDbType.NVarChar,lg});

                return dt;
            }

        }
        #region Công nợ phải thu, chi tiết, chi tiết theo nhóm KH
        public DataTable LoadBcCongNo(string strStoreName, DateTime dTuNgay, DateTime dDenNgay, string strMaKH)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable(strStoreName,
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKH", SqlDbType.NVarChar, strMaKH,
                                            "@lang", SqlDbType.NVarChar,lg});
                return dt;
            }
        }

        /// <summary>
        /// Delegates to LoadBcCongNo with the procedure name fixed to S10S_BC_CongNoPhaiThuChiTiet,
        /// passing the dates and customer code through unchanged.
        /// </summary>
        public DataTable BCCN_CongNoPhaiThuChiTiet(string strStoreName, DateTime dTuNgay,
                                                DateTime dDenNgay, string strMaKH)
        {
            return LoadBcCongNo("S10S_BC_CongNoPhaiThuChiTiet", dTuNgay, dDenNgay, strMaKH);
        }

        /// <summary>
        /// Delegates to LoadBcCongNo with the procedure name fixed to S10S_BC_CongNoPhaiThuChoKH.
        /// </summary>
        public DataTable BCCN_CongNoPhaiThuChoKH(string strStoreName, DateTime dTuNgay,
                                                DateTime dDenNgay, string strMaKH)
        {
            return LoadBcCongNo("S10S_BC_CongNoPhaiThuChoKH", dTuNgay, dDenNgay, strMaKH);
        }
        public DataTable BCCN_CongNoPhaiThu_TheoChungTu(DateTime dTuNgay, DateTime dDenNgay,
                                            string strMaKH, string strSoPhieu, string strSoHoaDon, int iHienthiHDdaTT)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_CongNoPhaiThu_TheoChungTu",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKH", SqlDbType.NVarChar, strMaKH,
                                            "@SoPhieuNhap", SqlDbType.NVarChar, strSoPhieu,
                                            "@SoHoaDon", SqlDbType.NVarChar, strSoHoaDon,
                                            "@HienthiHDdaTT", SqlDbType.Int, iHienthiHDdaTT,
                                             "@TypeBC", SqlDbType.Int, 0,
                                            "@lang", SqlDbType.NVarChar,lg});
                return dt;
            }
        }

        public DataTable BCCN_CongNoPhaiThu_TheoNhomKH(DateTime dTuNgay, DateTime dDenNgay,
                            string strMaKH, string strNhomKH)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_CongNoPhaiThu_TheoChungTu",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKH", SqlDbType.NVarChar, strMaKH,
                                            "@NhomKH", SqlDbType.NVarChar, strNhomKH,
                                            "@lang", SqlDbType.NVarChar,lg});
                return dt;
            }
        }
        #endregion
        #region Công nợ phải trả, chi tiết, chi tiết theo nhóm KH
        /// <summary>
        /// Delegates to LoadBcCongNo with the procedure name fixed to S10S_BC_CongNoPhaiTraChiTiet.
        /// </summary>
        public DataTable BCCN_CongNoPhaiTraChiTiet(string strStoreName, DateTime dTuNgay,
                                              DateTime dDenNgay, string strMaKH)
        {
            return LoadBcCongNo("S10S_BC_CongNoPhaiTraChiTiet", dTuNgay, dDenNgay, strMaKH);
        }

        /// <summary>
        /// Delegates to LoadBcCongNo with the procedure name fixed to S10S_BC_CongNoPhaiTraChoNCC.
        /// </summary>
        public DataTable BCCN_CongNoPhaiTraChoNCC(string strStoreName, DateTime dTuNgay,
                                               DateTime dDenNgay, string strMaKH)
        {
            return LoadBcCongNo("S10S_BC_CongNoPhaiTraChoNCC", dTuNgay, dDenNgay, strMaKH);
        }
        public DataTable BCCN_CongNoPhaiTra_TheoChungTu(DateTime dTuNgay, DateTime dDenNgay,
                                            string strMaKH, string strSoPhieu, string strSoHoaDon, int iHienthiHDdaTT)
        {
            using (DbExecutor x = new DbExecutor())
            {
                DataTable dt = x.ExecProc_ReturnTable("S10S_BC_CongNoPhaiTra_TheoChungTu",
                                new Object[] { "@TuNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dTuNgay),
                                            "@DenNgay", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(dDenNgay),
                                            "@MaKH", SqlDbType.NVarChar, strMaKH,
                                            "@SoPhieuNhap", SqlDbType.NVarChar, strSoPhieu,
                                            "@SoHoaDon", SqlDbType.NVarChar, strSoHoaDon,
                                            "@HienthiHDdaTT", SqlDbType.Int, iHienthiHDdaTT,
                                             "@TypeBC", SqlDbType.Int, 0,
                                            "@lang", SqlDbType.NVarChar,lg});
                return dt;
            }
        }

        #endregion
    }
}

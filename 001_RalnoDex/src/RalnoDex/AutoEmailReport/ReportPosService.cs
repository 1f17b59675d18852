/*
 * Produces the data behind the POS email reports. DoExport matches only POS_ types, taking the
 * first entry of each. For each entry whose SendMail is true, it queries the database, wraps the
 * rows in a DataSet with a main dtInfo table and a one-row dtFind of dates and filters, and passes
 * it to LoadReport under a report name. Unlike the bill service, these data sets carry no ThamSo
 * table, and the cash report also carries a company table. A fifth delivery-log report is built
 * inside a try block, so its failure is logged and skipped while the other files are still
 * returned.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using NLog;

namespace RalnoDex.AutoEmailReport
{
    public class ReportPosService : ReportBaseService, IReportService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        public ReportPosService()
        {
        }
        /// <summary>
        /// Shared default list with one setting per POS_ report type, five in all; SendMail is not
        /// set here.
        /// </summary>
        public static readonly List<ReportSetting> DefaultReports = new List<ReportSetting>
        {
            new ReportSetting{ Type = ReportEmailType.POS_BAN_HANG},
            new ReportSetting{ Type = ReportEmailType.POS_TON_KHO},
            new ReportSetting{ Type = ReportEmailType.POS_DOANH_THU},
            new ReportSetting{ Type = ReportEmailType.POS_THU_CHI},
            new ReportSetting{ Type = ReportEmailType.POS_GIAOHANG },
        };
        /// <summary>
        /// Hands out the static list itself, so changes made through it are shared by all callers.
        /// </summary>
        public List<ReportSetting> GetDefaultReports => DefaultReports;
        /// <summary>
        /// Returns files in the order S10F_BC_ChiTietBanHangPTLaiLo, S10F_BC_NhapXuatTon,
        /// S10F_BC_SoQuyTienMat, S10F_BC_TongHopDoanhThuNgay, S10S_NhatKyGiaoHang, each only when
        /// its setting is present and enabled. An exception in one of the first four leaves
        /// DoExport, and the files already built are not returned; only the delivery report catches
        /// its own errors.
        /// </summary>
        public List<ExportFile> DoExport(EmailReportSetting config, List<ReportSetting> reports)
        {
            var lExports = new List<ExportFile>();
            // The range starts and ends at the same DateTime.Now instant.
            DateTime dTuNgay = DateTime.Now;
            DateTime dDenNgay = DateTime.Now;
            string tuKho = "";
            string maKho = "";
            string maHang = "";

            //Bao cao ban hang
            var bcBanHang = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_BAN_HANG);
            // Company data is read once here and passed back to GetDataCompany when the cash data
            // set is built.
            var dtCongTy = GetDataCompany(null);
            if (bcBanHang != null && bcBanHang.SendMail)
            {
                // Empty filters: tuKho fills the customer slot and the type argument is 2.
                var tableBanHang = S10F_BC_ChiTietBanHangPTLaiLo(tuKho, maKho, maHang, 2, dTuNgay, dDenNgay);
                var ds = S10F_BC_ChiTietBanHangPTLaiLo_GetDs(tableBanHang, dTuNgay, dDenNgay);
                lExports.Add(LoadReport(new ExportFile(), ds, "S10F_BC_ChiTietBanHangPTLaiLo"));
            }

            var bcTonKho = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_TON_KHO);
            if (bcTonKho != null && bcTonKho.SendMail)
            {
                var dt = S10F_BC_NhapXuatTon(maKho, maHang, true, dTuNgay, dDenNgay);
                var ds = S10F_BC_NhapXuatTon_GetDs(dt, maKho, dTuNgay, dDenNgay);
                lExports.Add(LoadReport(new ExportFile(), ds, "S10F_BC_NhapXuatTon"));
            }

            var bcThuChi = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_THU_CHI);
            if (bcThuChi != null && bcThuChi.SendMail)
            {
                // The cash report runs from the first day of the current month, read from a fresh
                // DateTime.Now: on the 17th it spans the 1st through now.
                var tuNgay = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                var ds = new DataSet();
                // Table order is the company table, then dtInfo, then dtFind.
                ds.Tables.Add(GetDataCompany(dtCongTy));
                var dtInfo = GetDataBaoCaoThuChi(tuNgay, dDenNgay);
                ds.Tables.Add(dtInfo);
                // Totals are read from a copy of dtInfo, while the original stays in ds.
                ds.Tables.Add(GetDataFindThuChi(tuNgay, dDenNgay, dtInfo.Copy()));
                var exp = LoadReport(new ExportFile(), ds, "S10F_BC_SoQuyTienMat");
                lExports.Add(exp);
            }

            var bcDoanhThu = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_DOANH_THU);
            if (bcDoanhThu != null && bcDoanhThu.SendMail)
            {
                var dt = S10F_BC_TongHopDoanhThuNgay(dTuNgay, dDenNgay);
                var ds = S10F_BC_TongHopDoanhThuNgay_GetDs(dt, dTuNgay, dDenNgay);
                lExports.Add(LoadReport(new ExportFile(), ds, "S10F_BC_TongHopDoanhThuNgay"));
            }

            var bcGiaoHang = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_GIAOHANG);
            if (bcGiaoHang != null && bcGiaoHang.SendMail)
            {
                try
                {
                    // Only this file sets ViewExcel. Any exception from the query or from
                    // LoadReport is logged, and the report is left out.
                    lExports.Add(LoadReport(new ExportFile { ViewExcel = true }, LoadBaoCaoGiaoHang(dTuNgay, dDenNgay), "S10S_NhatKyGiaoHang"));
                }
                catch (Exception ex)
                {
                    log.Error("LoadBaoCaoGiaoHang {0}", ex.Message, ex);
                }
                
            }
            return lExports;
        }

        /// <summary>
        /// Runs S10S_NhatKyGiaoHang through Db.FetchTable with every filter empty and language lg,
        /// then adds a dtFind holding only the date range; no ThamSo or company table is added.
        /// </summary>
        private DataSet LoadBaoCaoGiaoHang(DateTime dTuNgay, DateTime dDenNgay)
        {
            var sql = "S10S_NhatKyGiaoHang";
            var dtInfo = Db.FetchTable(sql, "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                                 "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                                 "@NhomKH", SqlDbType.NVarChar, "",
                                 "@MaKH", SqlDbType.NVarChar, "",
                                 "@MaKho", SqlDbType.NVarChar, "",
                                 "@NVKD", SqlDbType.NVarChar, "",
                                 "@NVLP", SqlDbType.NVarChar, "",
                                 "@NVGiaoHang", SqlDbType.NVarChar, "",
                                 "@Type", SqlDbType.NVarChar, "",
                                 "@lang", SqlDbType.NVarChar, lg);
            dtInfo.TableName = "dtInfo";

            var ds = new DataSet();
            ds.Tables.Add(dtInfo);
            var dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            var r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            ds.Tables.Add(dtFind);
            return ds;
        }
        /// <summary>
        /// Wraps daily revenue rows as a copied dtInfo plus a dtFind with the date range.
        /// </summary>
        public DataSet S10F_BC_TongHopDoanhThuNgay_GetDs(DataTable dtDuLieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtFind = new DataTable();
            var ds = new DataSet();
            var dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";

            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataRow r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;

            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }
        public DataTable S10F_BC_TongHopDoanhThuNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor d = new DbExecutor())
            {
                return d.ExecProc_ReturnTable("S10S_BC_TongHopDoanhThuNgay",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }

        /// <summary>
        /// Two-table sales wrapper; dtInfo is copied so that the source table stays outside this
        /// DataSet.
        /// </summary>
        public DataSet S10F_BC_ChiTietBanHangPTLaiLo_GetDs(DataTable dtDuLieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";

            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataRow r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;

            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";

            var ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }
        public DataTable S10F_BC_ChiTietBanHangPTLaiLo(string strMaKH, string strMaKho, string strMaHang,
            int iType, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor d = new DbExecutor())
            {
                return d.ExecProc_ReturnTable("AR_RP_Detail",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKH", SqlDbType.NVarChar, strMaKH,
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@type", SqlDbType.Int, 2,
                    "@User", SqlDbType.NVarChar, CurrentUser.User,
                    "@MaBP", SqlDbType.NVarChar, "",
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }
        public DataTable S10F_BC_NhapXuatTon(string strMaKho, string strMaHang, bool coCK, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor d = new DbExecutor())
            {
                return d.ExecProc_ReturnTable("S10S_BC_NhapXuatTon",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@lang", SqlDbType.NVarChar, lg,
                    "@coCK", SqlDbType.NVarChar, coCK ? 1 : 0);
            }
        }
        /// <summary>
        /// Stock wrapper: dtFind carries the dates, the warehouse code and its TenKho from
        /// GetInfoKhoHang, or an empty string when that lookup finds no row.
        /// </summary>
        public DataSet S10F_BC_NhapXuatTon_GetDs(DataTable dtDuLieu, string strMaKho, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtFind = new DataTable();
            var ds = new DataSet();
            var dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            var dt = GetInfoKhoHang(strMaKho);

            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "MaKho");
            DataUtil.AddColumn(dtFind, "TenKho");
            DataRow r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            r["MaKho"] = strMaKho;
            r["TenKho"] = dt.Rows.Count <= 0 ? "" : dt.Rows[0]["TenKho"];

            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";

            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            return ds;
        }
        public DataTable GetInfoKhoHang(string maKho)
        {
            using (DbExecutor d = new DbExecutor())
            {
                return d.ExecQuery_ReturnTable(
                "exec S00S_LayThongKhoHang @MaKho, @lang",
                "@MaKho", SqlDbType.NVarChar, maKho,
                "@lang", SqlDbType.NVarChar, lg);
            }
        }
        /// <summary>
        /// Cash-book rows for payment form TM, with the table renamed dtInfo.
        /// </summary>
        private DataTable GetDataBaoCaoThuChi(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor d = new DbExecutor())
            {
                var dtInfo = d.ExecProc_ReturnTable("S10S_SoQuyTienMat",
                     "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                     "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                     "@HinhThuc", SqlDbType.NVarChar, "TM",
                     "@lang", SqlDbType.NVarChar, lg);
                dtInfo.TableName = "dtInfo";
                return dtInfo;
            }
        }
        /// <summary>
        /// One-row dtFind for the cash report: TienDK comes from LayTienDK, and TienCK is TienDK
        /// plus the sum of PSNo minus the sum of PSCo. For example, an opening of 500 with PSNo 120
        /// and PSCo 80 gives 540. An empty table leaves both sums at 0, so TienCK equals TienDK.
        /// </summary>
        private DataTable GetDataFindThuChi(DateTime dTuNgay, DateTime dDenNgay, DataTable dtInfoCopy)
        {
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "TienDK", typeof(Double));
            DataUtil.AddColumn(dtFind, "TienCK", typeof(Double));

            DataRow r = dtFind.NewRow();
            r["TuNgay"] = dTuNgay;
            r["DenNgay"] = dDenNgay;
            var dTienDauKy = LayTienDK(dTuNgay);
            r["TienDK"] = dTienDauKy;

            double dPSCo = 0;
            double dPSNo = 0;
            if (dtInfoCopy.Rows.Count > 0)
            {
                dPSCo = DataUtil.Sum_Col(dtInfoCopy, "PSNo", "");
                dPSNo = DataUtil.Sum_Col(dtInfoCopy, "PSCo", "");
            }
            r["TienCK"] = dTienDauKy + dPSCo - dPSNo;
            dtFind.Rows.Add(r);
            dtFind.TableName = "dtFind";
            return dtFind;
        }
        /// <summary>
        /// Gets the opening cash balance for the date from scalar function S10F_TonTien_SoQuy with
        /// form TM. No row returns 0, and any exception is logged and also returns 0, so a failed
        /// lookup shows as a zero opening balance instead of stopping the report.
        /// </summary>
        private double LayTienDK(DateTime dTuNgay)
        {
            try
            {
                var sql = "select dbo.S10F_TonTien_SoQuy(@TuNgay,'TM')";
                using (DbExecutor db = new DbExecutor())
                {
                    DataTable tbl = db.ExecQuery_ReturnTable(sql, "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay));
                    if (tbl.Rows.Count > 0)
                    {
                        return Fields.ToDouble(tbl.Rows[0][0], 0d);
                    }
                    return 0;
                }
            }
            catch(Exception ex)
            {
                log.Error("LayTienDK {0}", ex.Message, ex);
                return 0;
            }
        }

    }
}

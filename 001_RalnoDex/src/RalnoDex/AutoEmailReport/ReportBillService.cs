/*
 * Produces the data behind the bill-side email reports. DoExport looks up four report kinds in the
 * supplied settings, accepting either the BILL_ or the POS_ type for each. For each kind whose
 * SendMail is true, it runs a stored procedure, wraps the rows in a DataSet and hands it to
 * LoadReport with a report name, collecting the returned ExportFile objects. Each DataSet keeps
 * the main rows in a table named dtInfo, a one-row dtFind with the date range and filters, and a
 * ThamSo row with the system date and number formats.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RalnoDex.AutoEmailReport
{
    public class ReportBillService : ReportBaseService, IReportService
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        public ReportBillService()
        {

        }
        /// <summary>
        /// Shared default list with one setting per BILL_ report type; SendMail is not set here, so
        /// it keeps whatever default ReportSetting gives it.
        /// </summary>
        public static readonly List<ReportSetting> DefaultReports = new List<ReportSetting>
        {
            new ReportSetting{ Type = ReportEmailType.BILL_BAN_HANG},
            new ReportSetting{ Type = ReportEmailType.BILL_TON_KHO},
            new ReportSetting{ Type = ReportEmailType.BILL_DOANH_THU},
            new ReportSetting{ Type = ReportEmailType.BILL_THU_CHI},
        };
        /// <summary>
        /// Returns the static list itself, not a copy, so a change made through one caller is seen
        /// by every later caller.
        /// </summary>
        public List<ReportSetting> GetDefaultReports => DefaultReports;

        /// <summary>
        /// Returns files in the order S10F_BC_ChiTietBanHangPTLaiLo, S10F_BC_NhapXuatTon,
        /// S10F_BCDoanhThuNhomTheoNgay, S10F_BC_SoQuyTienMat, skipping disabled ones; reports must
        /// not be null. Only the first matching entry of each kind counts. For example, if reports
        /// holds BILL_TON_KHO with SendMail false and then POS_TON_KHO with SendMail true,
        /// FirstOrDefault stops at the first entry and the stock report is skipped. With nothing
        /// enabled, the list comes back empty.
        /// </summary>
        public List<ExportFile> DoExport(EmailReportSetting config, List<ReportSetting> reports)
        {
            var lExports = new List<ExportFile>();
            // Both ends of the range are the same DateTime.Now instant; the span read from it
            // depends on DateUtils.SqlValue and on how each procedure compares dates.
            DateTime dTuNgay = DateTime.Now;
            DateTime dDenNgay = DateTime.Now;
            // Empty filter values; tuKho goes into the @MaKH slot of the sales query, and maKho is
            // also the code whose warehouse name the stock report looks up.
            string tuKho = "";
            string maKho = "";
            string maHang = "";

            //Bao cao ban hang
            var bcBanHang = reports.FirstOrDefault(f => f.Type == ReportEmailType.BILL_BAN_HANG || f.Type == ReportEmailType.POS_BAN_HANG);
            var dtCongTy = GetDataCompany(null);
            if (bcBanHang != null && bcBanHang.SendMail)
            {
                // No time-of-day filtering: the flag is false, all four hour and minute bounds are
                // zero, and @NVLapPhieu is empty.
                var tableBanHang = S10F_BC_ChiTietBanHangPTLaiLo(tuKho, maKho, maHang, "", false, 0, 0, 0, 0, dTuNgay, dDenNgay);
                var ds = S10F_BC_ChiTietBanHangPTLaiLo_GetDs(tableBanHang, dTuNgay, dDenNgay);
                lExports.Add(LoadReport(new ExportFile(), ds, "S10F_BC_ChiTietBanHangPTLaiLo"));
            }

            var bcTonKho = reports.FirstOrDefault(f => f.Type == ReportEmailType.BILL_TON_KHO || f.Type == ReportEmailType.POS_TON_KHO);
            if (bcTonKho != null && bcTonKho.SendMail)
            {
                var dt = S10S_BC_NhapXuatTon(maKho, maHang, true, dTuNgay, dDenNgay);
                var ds = S10S_BC_NhapXuatTon_GetDs(dt, maKho, dTuNgay, dDenNgay);
                lExports.Add(LoadReport(new ExportFile(), ds, "S10F_BC_NhapXuatTon"));
            }

            var bcDoanhThu = reports.FirstOrDefault(f => f.Type == ReportEmailType.BILL_DOANH_THU || f.Type == ReportEmailType.POS_DOANH_THU);
            if (bcDoanhThu != null && bcDoanhThu.SendMail)
            {
                var dt = GetDoanhThuTheoNgay(dTuNgay, dDenNgay);
                // Revenue rows reuse the sales wrapper, so they get the same dtInfo, dtFind and
                // ThamSo tables.
                var ds = S10F_BC_ChiTietBanHangPTLaiLo_GetDs(dt, dTuNgay, dDenNgay);
                lExports.Add(LoadReport(new ExportFile(), ds, "S10F_BCDoanhThuNhomTheoNgay"));
            }
            var bcThuChi = reports.FirstOrDefault(f => f.Type == ReportEmailType.BILL_THU_CHI || f.Type == ReportEmailType.POS_THU_CHI);
            if (bcThuChi != null && bcThuChi.SendMail)
            {
                // Only the cash report starts at the first day of the current month: run on the
                // 17th, it covers the 1st through the current moment.
                DateTime tuNgay = new DateTime(dTuNgay.Year, dTuNgay.Month, 1);
                var dtInfo = GetThuChi(tuNgay, dDenNgay);
                var ds = new DataSet();
                // dtInfo is added first and then only read by GetThuChiFilters for its totals, so
                // the table stays owned by ds.
                ds.Tables.Add(dtInfo);
                ds.Tables.Add(GetThuChiFilters(tuNgay, dDenNgay, dtInfo));

                DataTable thamSo = new DataTable("ThamSo");
                thamSo.Columns.Add("FormatDate");
                thamSo.Columns.Add("FormatNumReport");
                thamSo.Rows.Add(ThamSoHeThong.FormatDate, ThamSoHeThong.FormatNumReport);
                ds.Tables.Add(thamSo);

                lExports.Add(LoadReport(new ExportFile(), ds, "S10F_BC_SoQuyTienMat"));
            }

            return lExports;
        }

        private DataTable GetDoanhThuTheoNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BCDoanhThuNhomTheoNgay",
                       "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                       "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay));
            }
        }

        /// <summary>
        /// Fetches cash-book rows for payment form TM in language lg and renames the table dtInfo,
        /// the main-table name every other data set here uses.
        /// </summary>
        private DataTable GetThuChi(DateTime dTuNgay, DateTime dDenNgay)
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
        /// Builds the one-row dtFind for the cash report. TienDK is the opening balance the scalar
        /// function returns for the start date and form TM, or 0 when no row comes back. TienCK is
        /// TienDK plus the total of column PSNo minus the total of PSCo: an opening of 1000, with
        /// PSNo summing to 300 and PSCo to 200, gives 1100. An empty dtInfo skips both sums,
        /// leaving TienCK equal to TienDK.
        /// </summary>
        private DataTable GetThuChiFilters(DateTime dTuNgay, DateTime dDenNgay, DataTable dtInfo)
        {
            DataTable dtFind = new DataTable("dtFind");
            dtFind.Columns.Add("TuNgay", typeof(DateTime));
            dtFind.Columns.Add("DenNgay", typeof(DateTime));
            dtFind.Columns.Add("TienDK", typeof(Double));
            dtFind.Columns.Add("TienCK", typeof(Double));

            double dTienDauKy = 0;
            using (DbExecutor d = new DbExecutor())
            {
                var tbl = d.ExecQuery_ReturnTable("select dbo.S10F_TonTien_SoQuy(@TuNgay, @HinhThuc)", "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay), "@HinhThuc", SqlDbType.NVarChar, "TM");
                dTienDauKy = tbl.Rows.Count > 0 ? Fields.ToDouble(tbl.Rows[0][0], 0d) : 0;
            }
            double dPSCo = dtInfo.Rows.Count > 0 ? DataUtil.Sum_Col(dtInfo, "PSNo", "") : 0;
            double dPSNo = dtInfo.Rows.Count > 0 ? DataUtil.Sum_Col(dtInfo, "PSCo", "") : 0;

            dtFind.Rows.Add(
                dTuNgay,
                dDenNgay,
                dTienDauKy,
                dTienDauKy + dPSCo - dPSNo
                );
            return dtFind;
        }

        /// <summary>
        /// Looks up a warehouse by code through S00S_LayThongKhoHang in language lg; the stock
        /// wrapper reads TenKho from the first row.
        /// </summary>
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
        /// dtInfo is a Copy because a DataTable can belong to only one DataSet. dtFind carries the
        /// dates, the warehouse code and its TenKho, which is an empty string when the lookup
        /// returns no rows.
        /// </summary>
        public DataSet S10S_BC_NhapXuatTon_GetDs(DataTable dtDuLieu, string strMaKho, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtFind = new DataTable();
            DataTable dtInfo = dtDuLieu.Copy();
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

            DataTable dtThamSo = new DataTable();
            DataUtil.AddColumn(dtThamSo, "FormatDate");
            DataUtil.AddColumn(dtThamSo, "FormatNumReport");

            DataRow rThamSo = dtThamSo.NewRow();
            rThamSo["FormatDate"] = ThamSoHeThong.FormatDate;
            rThamSo["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtThamSo.Rows.Add(rThamSo);
            dtThamSo.TableName = "ThamSo";

            var ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            ds.Tables.Add(dtThamSo);
            return ds;
        }
        /// <summary>
        /// coCK is converted to 1 or 0 and sent in an NVarChar parameter.
        /// </summary>
        public DataTable S10S_BC_NhapXuatTon(string strMaKho, string strMaHang, bool coCK, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor d = new DbExecutor())
            {
                return d.ExecProc_ReturnTable("S10S_BC_NhapXuatTon",
                    "@TuNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dTuNgay),
                    "@DenNgay", SqlDbType.NVarChar, DateUtils.SqlValue(dDenNgay),
                    "@MaKho", SqlDbType.NVarChar, strMaKho,
                    "@MaHang", SqlDbType.NVarChar, strMaHang,
                    "@CoCK", SqlDbType.NVarChar, coCK ? 1 : 0,
                    "@lang", SqlDbType.NVarChar, lg);
            }
        }
        /// <summary>
        /// Same three-table layout as the stock wrapper, but dtFind holds only the date range.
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

            DataTable dtThamSo = new DataTable();
            DataUtil.AddColumn(dtThamSo, "FormatDate");
            DataUtil.AddColumn(dtThamSo, "FormatNumReport");

            DataRow rThamSo = dtThamSo.NewRow();
            rThamSo["FormatDate"] = ThamSoHeThong.FormatDate;
            rThamSo["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtThamSo.Rows.Add(rThamSo);
            dtThamSo.TableName = "ThamSo";

            var ds = new DataSet();
            ds.Tables.Add(dtInfo);
            ds.Tables.Add(dtFind);
            ds.Tables.Add(dtThamSo);
            return ds;
        }
        /// <summary>
        /// Passes every filter straight through; the hour flag goes as a BigInt parameter and the
        /// hour and minute bounds as Int.
        /// </summary>
        public DataTable S10F_BC_ChiTietBanHangPTLaiLo(string strMaKH, string strMaKho, string strMaHang,
            string strNVLapPhieu, bool bTimKiemTheoGio, int iGioTu, int iPhutTu, int iGioDen, int iPhutDen, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor d = new DbExecutor())
            {
                return d.ExecProc_ReturnTable("S10S_BC_ChiTietBanHangPTLaiLo",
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
    }
}

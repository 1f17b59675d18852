/*
 * Produces the emailed report files for the bill setup. DoExport looks up the sales-detail and
 * stock entries in the given settings. For each one whose SendMail is set, it fetches rows from a
 * stored procedure, wraps them in a DataSet and passes that with a report name to LoadReport. Each
 * *_GetDs method builds the DataSet from three tables: dtInfo with the fetched rows, a one-row
 * dtFind with the filter values, and ThamSo with the system date and number formats. Every query
 * runs through a new DbExecutor that is disposed after the call and passes the lg language code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.MetroControl;
using FastReport;
using FastReport.Utils;
using NLog;
using Color = System.Drawing.Color;

namespace RalnoDex.AutoEmailReport
{
    public class ReportBillService : ReportBaseService, IReportService
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Static and shared: GetDefaultReports returns this same list instance on every call, so
        /// changes to its entries are seen by every caller. DoExport acts only on the sales and
        /// stock types among them.
        /// </summary>
        public static readonly List<ReportSetting> DefaultReports = new List<ReportSetting>
        {
            new ReportSetting {Type = ReportEmailType.BILL_BAN_HANG },
            new ReportSetting {Type = ReportEmailType.BILL_TON_KHO},
            new ReportSetting {Type = ReportEmailType.BILL_DOANH_THU },
            new ReportSetting {Type = ReportEmailType.BILL_THU_CHI },
        };

        public List<ReportSetting> GetDefaultReports => DefaultReports;

        public List<ExportFile> DoExport(EmailReportSetting config, List<ReportSetting> reports)
        {
            var exportFiles = new List<ExportFile>();

            // Both ends of the range are the same current time, converted with SqlValue when
            // passed to the procedures.
            DateTime tuNgay = DateTime.Now;
            DateTime denNgay = DateTime.Now;

            // Empty customer, warehouse and item codes are passed unchanged to every query below.
            var maKH = "";
            var maKho = "";
            var maHang = "";


            var baoCaoGiaoDichBanHang = reports.FirstOrDefault(f => f.Type == ReportEmailType.BILL_BAN_HANG);
            var info = GetDataCompany();

            // The null-conditional with ?? false treats a missing entry the same as one with
            // SendMail off, so no file is added for it.
            if (baoCaoGiaoDichBanHang?.SendMail ?? false)
            {
                const string reportName = "S10F_BC_ChiTietBanHangPTLaiLo";
                // Remaining arguments: an empty creator code, the time-of-day flag off, and all
                // hour and minute values 0.
                var dt = S10F_BC_ChiTietBanHangPTLaiLo(maKH, maKho, maHang, "", false, 0, 0, 0, 0, tuNgay, denNgay);
                var ds = S10F_BC_ChiTietBanHangPTLaiLo_GetDs(dt, tuNgay, denNgay);
                exportFiles.Add(LoadReport(new ExportFile(), ds, reportName));
            }


            var baoCaoTonKho = reports.FirstOrDefault(f => f.Type == ReportEmailType.BILL_TON_KHO);
            if (baoCaoTonKho?.SendMail ?? false)
            {
                const string reportName = "S10F_BC_NhapXuatTon";
                var dt = S10S_BC_NhapXuatTon(maKho, maHang, true, tuNgay, denNgay);
                var ds = S10S_BC_NhapXuatTon_GetDs(dt, maKho, tuNgay, denNgay);
                // Files are appended in check order: sales detail first, then stock.
                exportFiles.Add(LoadReport(new ExportFile(), ds, reportName));
            }

            return exportFiles;
        }


        public DataTable GetInfoKhoHang(string maKho)
        {
            const string spName = "S00S_LayThongKhoHang";
            using (var db = new DbExecutor())
            {
                const string query = "exec " + spName + " @MaKho,@lang";
                return db.ExecQuery_ReturnTable(query,
                                "@MaKho", SqlDbType.NVarChar, maKho,
                                "@lang", SqlDbType.NVarChar, lg);
            }
        }

        /// <summary>
        /// The input is copied so that renaming it to dtInfo leaves the caller's table as it was,
        /// and so the copy can join this DataSet, since a DataTable can belong to only one DataSet.
        /// </summary>
        public DataSet S10S_BC_NhapXuatTon_GetDs(DataTable dtDuLieu, string strMaKho, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtfind = new DataTable();
            DataTable dtinfo = dtDuLieu.Copy();
            dtinfo.TableName = "dtInfo";
            var infoKho = GetInfoKhoHang(strMaKho);
            DataUtil.AddColumn(dtfind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtfind, "DenNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtfind, "MaKho");
            DataUtil.AddColumn(dtfind, "TenKho");
            DataRow drNew;
            drNew = dtfind.NewRow();
            drNew["TuNgay"] = dTuNgay;
            drNew["DenNgay"] = dDenNgay;
            drNew["MaKho"] = strMaKho;
            // When the lookup returns no rows, TenKho is set to an empty string instead of reading
            // a row that does not exist.
            drNew["TenKho"] = infoKho.Rows.Count > 0 ? infoKho.Rows[0]["TenKho"] : "";
            dtfind.Rows.Add(drNew);
            dtfind.TableName = "dtFind";
            var dtPara = new DataTable();
            DataUtil.AddColumn(dtPara, "FormatDate");
            DataUtil.AddColumn(dtPara, "FormatNumReport");
            var drNewPara = dtPara.NewRow();
            drNewPara["FormatDate"] = ThamSoHeThong.FormatDate;
            drNewPara["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtPara.Rows.Add(drNewPara);
            dtPara.TableName = "ThamSo";

            var dtf = new DataSet();
            dtf.Tables.Add(dtinfo);
            dtf.Tables.Add(dtfind);
            dtf.Tables.Add(dtPara);
            return dtf;
        }

        /// <summary>
        /// Calls S10S_BC_NhapXuatTon with the dates as SqlValue strings; the coCK flag is sent as 1
        /// or 0.
        /// </summary>
        public DataTable S10S_BC_NhapXuatTon(string strMaKho, string strMaHang, bool coCK, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_NhapXuatTon",
                                "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
                                "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
                                "@MaKho", SqlDbType.NVarChar, strMaKho,
                                "@MaHang", SqlDbType.NVarChar, strMaHang,
                                "@CoCK", SqlDbType.NVarChar, coCK ? 1 : 0,
                                "@lang", SqlDbType.NVarChar, lg);
            }
        }

        /// <summary>
        /// Same layout as the stock DataSet, but dtFind holds only the two dates.
        /// </summary>
        public DataSet S10F_BC_ChiTietBanHangPTLaiLo_GetDs(DataTable dtDuLieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtInfo = dtDuLieu.Copy();
            dtInfo.TableName = "dtInfo";
            DataTable dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataRow drNew;
            drNew = dtFind.NewRow();
            drNew["TuNgay"] = dTuNgay;
            drNew["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(drNew);
            dtFind.TableName = "dtFind";
            var dtPara = new DataTable();
            DataUtil.AddColumn(dtPara, "FormatDate");
            DataUtil.AddColumn(dtPara, "FormatNumReport");
            var drNewPara = dtPara.NewRow();
            drNewPara["FormatDate"] = ThamSoHeThong.FormatDate;
            drNewPara["FormatNumReport"] = ThamSoHeThong.FormatNumReport;
            dtPara.Rows.Add(drNewPara);
            dtPara.TableName = "ThamSo";
            DataSet dtf = new DataSet();
            dtf.Tables.Add(dtInfo);
            dtf.Tables.Add(dtFind);
            dtf.Tables.Add(dtPara);
            return dtf;
        }

        /// <summary>
        /// Calls S10S_BC_ChiTietBanHangPTLaiLo, sending the customer, warehouse, item and creator
        /// codes, the bTimKiemTheoGio flag and the GioTu/PhutTu and GioDen/PhutDen values along
        /// with the two dates.
        /// </summary>
        public DataTable S10F_BC_ChiTietBanHangPTLaiLo(string strMaKH, string strMaKho, string strMaHang, string strNVLapPhieu, bool bTimKiemTheoGio, int iGioTu, int iPhutTu, int iGioDen, int iPhutDen, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_ChiTietBanHangPTLaiLo",
                                "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
                                "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
                                "@MaKH", SqlDbType.NVarChar, strMaKH,
                                "@MaKho", SqlDbType.NVarChar, strMaKho,
                                 "@MaHang", SqlDbType.NVarChar, strMaHang, "@lang", SqlDbType.NVarChar, lg, "@NVLapPhieu", SqlDbType.NVarChar, strNVLapPhieu
                                    , "@TimKiemTheoGio", SqlDbType.BigInt, bTimKiemTheoGio,
                                    "@GioTu", SqlDbType.Int, iGioTu, "@PhutTu", SqlDbType.Int, iPhutTu,
                                    "@GioDen", SqlDbType.Int, iGioDen, "@PhutDen", SqlDbType.Int, iPhutDen
                    );
            }
        }
    }
}

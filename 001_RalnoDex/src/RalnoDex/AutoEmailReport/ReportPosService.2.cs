/*
 * Produces the emailed report files for the POS setup. DoExport checks five report types in the
 * given settings. For each one whose SendMail is set, it fetches data from a stored procedure,
 * builds a DataSet of named tables and passes it with a report name to LoadReport. Results are
 * collected in check order: sales detail, stock, cash book, daily revenue, delivery log. The
 * sales, stock and revenue DataSets hold dtInfo and a one-row dtFind with the date range. The cash
 * book adds a company table plus opening and closing balances, and the delivery log is the only
 * export whose failure is caught and logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalriRo;
using PrineVo;
using PrineVo.Controls;
using FluentScheduler;
using NLog;
using WelteRex;
using PrineVo.MetroControl;
using FastReport.Utils;
using FastReport;

namespace RalnoDex.AutoEmailReport
{
    public class ReportPosService : ReportBaseService, IReportService
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Shared static list that GetDefaultReports returns as the same instance every time; it
        /// has one entry per type DoExport handles.
        /// </summary>
        public static readonly List<ReportSetting> DefaultReports = new List<ReportSetting>
        {
            new ReportSetting {Type = ReportEmailType.POS_BAN_HANG },
            new ReportSetting {Type = ReportEmailType.POS_TON_KHO},
            new ReportSetting {Type = ReportEmailType.POS_DOANH_THU },
            new ReportSetting {Type = ReportEmailType.POS_THU_CHI },
            new ReportSetting {Type = ReportEmailType.POS_GIAOHANG }
        };

        public List<ReportSetting> GetDefaultReports => DefaultReports;

        public List<ExportFile> DoExport(EmailReportSetting config, List<ReportSetting> reports)
        {
            var exportFiles = new List<ExportFile>();

            // Both ends of the range are the current time; only the cash book replaces the start.
            DateTime tuNgay = DateTime.Now;
            DateTime denNgay = DateTime.Now;

            // Empty customer, warehouse and item codes are passed to the sales and stock queries.
            var maKH = "";
            var maKho = "";
            var maHang = "";


            var baoCaoGiaoDichBanHang = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_BAN_HANG);
            var info = GetDataCompany();

            // A missing entry and an entry with SendMail off both skip the report, through ?. and
            // ?? false.
            if (baoCaoGiaoDichBanHang?.SendMail ?? false)
            {
                const string reportName = "S10F_BC_ChiTietBanHangPTLaiLo";
                var dt = S10F_BC_ChiTietBanHangPTLaiLo(maKH, maKho, maHang, 2, tuNgay, denNgay);
                var ds = S10F_BC_ChiTietBanHangPTLaiLo_GetDs(dt, tuNgay, denNgay);
                exportFiles.Add(LoadReport(new ExportFile(),ds, reportName));
            }


            var baoCaoTonKho = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_TON_KHO);
            if (baoCaoTonKho?.SendMail ?? false)
            {
                const string reportName = "S10F_BC_NhapXuatTon";
                var dt = S10F_BC_NhapXuatTon(maKho, maHang, true, tuNgay, denNgay);
                // Both this call and the fetch before it hit the database; GetDs also looks up the
                // warehouse name.
                var ds = S10F_BC_NhapXuatTon_GetDs(dt, maKho, tuNgay, denNgay);
                exportFiles.Add(LoadReport(new ExportFile(), ds, reportName));
            }

            // Thu chi
            var baoCaoThuChi = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_THU_CHI);
            if (baoCaoThuChi?.SendMail ?? false)
            {
                // The cash book runs from midnight on the first of the current month to now; on
                // the 15th it covers 14 full days plus today so far.
                DateTime tuNgayThu = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                DateTime denNgayThu = denNgay;
                var dsThuChi = new DataSet();
                // Tables go in this order: company data, the dtInfo cash rows, then dtFind.
                // GetDataBaoCaoThuChi names its own table dtInfo, so no rename is needed here.
                dsThuChi.Tables.Add(GetDataCompany(info));
                DataTable dtbaoCaoThuChi = GetDataBaoCaoThuChi(tuNgayThu, denNgayThu);
                dsThuChi.Tables.Add(dtbaoCaoThuChi);
                // The totals in dtFind are computed from a copy of the cash rows, not from the
                // table already added to dsThuChi.
                dsThuChi.Tables.Add(GetDataFindThuChi(tuNgayThu, denNgayThu, dtbaoCaoThuChi.Copy()));
                var export = LoadReport(new ExportFile(), dsThuChi, "S10F_BC_SoQuyTienMat");
                exportFiles.Add(export);
            }

            // Doanh thu
            var baoCaoDoanhThu = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_DOANH_THU);
            if (baoCaoDoanhThu?.SendMail ?? false)
            {
                // Daily revenue uses the unchanged range and a two-table DataSet with no company
                // table.
                var dt = S10F_BC_TongHopDoanhThuNgay(tuNgay, denNgay);
                var ds = S10F_BC_TongHopDoanhThuNgay_GetDs(dt, tuNgay, denNgay);
                exportFiles.Add(LoadReport(new ExportFile(), ds, "S10F_BC_TongHopDoanhThuNgay"));
            }

            // Lịch sử giao hàng
            var giaoHang = reports.FirstOrDefault(f => f.Type == ReportEmailType.POS_GIAOHANG);
            if (giaoHang?.SendMail ?? false)
            {
                // Only this export is wrapped in a try. A failure here is logged and the files
                // already collected are still returned, while an exception in any other branch
                // ends DoExport.
                try
                {
                    // ViewExcel is set only for this export.
                    exportFiles.Add(LoadReport(new ExportFile {ViewExcel = true}, LoadBaoCaoGiaoHang(tuNgay, denNgay),
                        "S10S_NhatKyGiaoHang"));
                }
                catch (Exception e)
                {

                    log.Error("LoadBaoCaoGiaoHang {0}", e.Message,e);
                }
            }

            return exportFiles;
        }

        private DataSet LoadBaoCaoGiaoHang(DateTime dTuNgay, DateTime dDenNgay)
        {
            const string tableName = "S10S_NhatKyGiaoHang";
            DataTable dt = Db.FetchTable(
                    tableName,
                    "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
                    "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
                    "@NhomKH", SqlDbType.NVarChar, "",
                    "@MaKH", SqlDbType.NVarChar, "",
                    "@MaKho", SqlDbType.NVarChar, "",
                    "@NVKD", SqlDbType.NVarChar, "",
                    "@NVLP", SqlDbType.NVarChar, "",
                    "@NVGiaoHang", SqlDbType.NVarChar, "",
                    "@Type", SqlDbType.NVarChar, "1",
                    "@lang", SqlDbType.NVarChar, lg
                );
            dt.TableName = "dtInfo";
            var dtf = new DataSet();
            dtf.Tables.Add(dt);

            DataTable dtfind = new DataTable();
            DataUtil.AddColumn(dtfind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtfind, "DenNgay", Type.GetType("System.DateTime"));
            DataRow drNew;
            drNew = dtfind.NewRow();
            drNew["TuNgay"] = dTuNgay;
            drNew["DenNgay"] = dDenNgay;
            dtfind.Rows.Add(drNew);
            dtfind.TableName = "dtFind";
            dtf.Tables.Add(dtfind);
            return dtf;
        }

        /// <summary>
        /// Copies the revenue rows into dtInfo so the caller's table is not renamed, then adds a
        /// one-row dtFind with the two dates.
        /// </summary>
        public DataSet S10F_BC_TongHopDoanhThuNgay_GetDs(DataTable dtDuLieu, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtfind = new DataTable();
            DataSet dtf = new DataSet();
            DataTable dtinfo = dtDuLieu.Copy();
            dtinfo.TableName = "dtInfo";
            
            DataUtil.AddColumn(dtfind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtfind, "DenNgay", Type.GetType("System.DateTime"));
            DataRow drNew;
            drNew = dtfind.NewRow();
            drNew["TuNgay"] = dTuNgay;
            drNew["DenNgay"] = dDenNgay;
            dtfind.Rows.Add(drNew);
            dtfind.TableName = "dtFind";
            dtf.Tables.Add(dtinfo);
            dtf.Tables.Add(dtfind);
            return dtf;
        }

        /// <summary>
        /// Calls S10S_BC_TongHopDoanhThuNgay with the two dates as SqlValue strings and the
        /// language code.
        /// </summary>
        public DataTable S10F_BC_TongHopDoanhThuNgay(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_TongHopDoanhThuNgay",
                                "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
                                "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue()
                                , "@lang", SqlDbType.NVarChar, lg
                    );
            }
        }

        /// <summary>
        /// Unlike the bill version, this DataSet has no ThamSo formats table, only dtInfo and
        /// dtFind.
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
            DataSet dtf = new DataSet();
            dtf.Tables.Add(dtInfo);
            dtf.Tables.Add(dtFind);
            return dtf;
        }

        public DataTable S10F_BC_ChiTietBanHangPTLaiLo(string strMaKH, string strMaKho, string strMaHang, int iType, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("AR_RP_Detail",
                                "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
                                "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
                                "@MaKH", SqlDbType.NVarChar, strMaKH,
                                "@MaKho", SqlDbType.NVarChar, strMaKho,
                                 "@MaHang", SqlDbType.NVarChar, strMaHang,
                                  "@type", SqlDbType.Int, 2, "@User", SqlDbType.NVarChar, CurrentUser.User,
                                  "@MaBP", SqlDbType.NVarChar, "", "@lang", SqlDbType.NVarChar, lg
                    );
            }
        }

        public DataTable S10F_BC_NhapXuatTon(string strMaKho, string strMaHang, bool coCK, DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor db = new DbExecutor())
            {
                return db.ExecProc_ReturnTable("S10S_BC_NhapXuatTon",
                                "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
                                "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
                                "@MaKho", SqlDbType.NVarChar, strMaKho,
                                "@MaHang", SqlDbType.NVarChar, strMaHang, "@lang", SqlDbType.NVarChar, lg,
                                "@coCK", SqlDbType.NVarChar, coCK ? 1 : 0);
            }
        }

        /// <summary>
        /// Adds the warehouse code and its looked-up name to dtFind; if the lookup returns nothing,
        /// TenKho gets an empty string.
        /// </summary>
        public DataSet S10F_BC_NhapXuatTon_GetDs(DataTable dtDuLieu, string strMaKho, DateTime dTuNgay, DateTime dDenNgay)
        {
            DataTable dtfind = new DataTable();
            DataSet dtf = new DataSet();
            DataTable dtinfo = dtDuLieu.Copy();
            dtinfo.TableName = "dtInfo";

            var dtInfoKho = GetInfoKhoHang(strMaKho);
            DataUtil.AddColumn(dtfind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtfind, "DenNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtfind, "MaKho");
            DataUtil.AddColumn(dtfind, "TenKho");
            DataRow drNew;
            drNew = dtfind.NewRow();
            drNew["TuNgay"] = dTuNgay;
            drNew["DenNgay"] = dDenNgay;
            drNew["MaKho"] = strMaKho;
            drNew["TenKho"] = dtInfoKho.Rows.Count > 0 ? dtInfoKho.Rows[0]["TenKho"] : "";
            dtfind.Rows.Add(drNew);
            dtfind.TableName = "dtFind";
            dtf.Tables.Add(dtinfo);
            dtf.Tables.Add(dtfind);
            return dtf;
        }

        public DataTable GetInfoKhoHang(string maKho)
        {
            const string spName = "S00S_LayThongKhoHang";
            using (var db = new DbExecutor())
            {
                string query = "exec " + spName + " @MaKho,@lang";
                return db.ExecQuery_ReturnTable(query,
                                "@MaKho", SqlDbType.NVarChar, maKho,
                                "@lang", SqlDbType.NVarChar, lg);
            }
        }

        private DataTable GetDataBaoCaoThuChi(DateTime dTuNgay, DateTime dDenNgay)
        {
            using (DbExecutor db = new DbExecutor())
            {
                DataTable data = db.ExecProc_ReturnTable("S10S_SoQuyTienMat",
                                "@TuNgay", SqlDbType.NVarChar, dTuNgay.SqlValue(),
                                "@DenNgay", SqlDbType.NVarChar, dDenNgay.SqlValue(),
                                "@HinhThuc", SqlDbType.NVarChar, "TM",
                                "@lang", SqlDbType.NVarChar, lg
                    );
                data.TableName = "dtInfo";
                return data;
            }
        }

        /// <summary>
        /// Builds dtFind with the range, the opening balance TienDK at the start date, and the
        /// closing balance TienCK = TienDK + sum(PSNo) − sum(PSCo) over the copied rows. Example:
        /// TienDK 1000, PSNo 300 and PSCo 200 give TienCK 1100. With no rows both sums stay 0 and
        /// TienCK equals TienDK.
        /// </summary>
        private DataTable GetDataFindThuChi(DateTime dTuNgay, DateTime dDenNgay, DataTable dtInfoCopy)
        {
            var dtFind = new DataTable();
            DataUtil.AddColumn(dtFind, "TuNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "DenNgay", Type.GetType("System.DateTime"));
            DataUtil.AddColumn(dtFind, "TienDK", typeof(double));
            DataUtil.AddColumn(dtFind, "TienCK", typeof(double));

            DataRow drNew = dtFind.NewRow();
            drNew["TuNgay"] = dTuNgay;
            drNew["DenNgay"] = dDenNgay;
            double TienDK = LayTienDK(dTuNgay);
            drNew["TienDK"] = TienDK;
            double PSNo = 0, PSCo = 0;
            if (dtInfoCopy.Rows.Count > 0)
            {
                PSNo = DataUtil.Sum_Col(dtInfoCopy, "PSNo");
                PSCo = DataUtil.Sum_Col(dtInfoCopy, "PSCo");
            }

            drNew["TienCK"] = TienDK + PSNo - PSCo;
            dtFind.Rows.Add(drNew);

            dtFind.TableName = "dtFind";
            return dtFind;
        }

        private double LayTienDK(DateTime dTuNgay)
        {
            try
            {
                string strSelect = "select dbo.S10F_TonTien_SoQuy('" + dTuNgay.SqlValue() + "','TM')";
                using (var db = new DbExecutor())
                {
                    var table = db.ExecQuery_ReturnTable(strSelect);
                    if (table.Rows.Count > 0)
                    {
                        return Fields.ToDouble(table.Rows[0][0], 0);
                    }

                    return 0;
                }
            }
            catch (Exception e)
            {

                log.Error("LayTienDK {0}", e.Message,e);
                return 0;
            }
        }
    }
}

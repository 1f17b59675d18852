/*
 * Reads and writes report-template rows in the sys_Report table through the Db helpers, keyed by
 * LoaiBaoCao, and prints a FastReport file with a DataSet. Lookups sort by STT, so the lowest STT
 * comes first; SetDefaultReport gives the chosen file STT 0, which is why GetReportItem then
 * returns it. Excel templates share the form name plus an "_Excel" suffix, which LoadMauIn queries
 * and SaveMauIn assigns from the file extension. The grid tables carry a ViTri copy of STT, and
 * SaveMauIn copies ViTri back into STT before it writes the table back.
 */
using static PrineVo.Views;
using TalriRo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing.Printing;
using System.Linq;
using FastReport.Design.StandardDesigner;
using FastReport.TypeConverters;
using FastReport.Export.Pdf;
using System.Windows.Forms;
using FastReport.Utils;
using System.IO;
using PrineVo.Forms;
using System.Management;
using NLog;
using PrineVo.Module.Reports;
using PrineVo.Reports;
using static TalriRo.Utils;

namespace PrineVo
{
    public static class ReportUtils
    {
        public static ReportItem GetReportItem(string loaiBaoCao)
        {
            // With top 1 and order by STT, the row with the lowest STT is returned, which is the
            // one SetDefaultReport marked with 0.
            string sql = @"Select top 1 ID,LoaiBaoCao,Code=FileReport,Name=TenReport_V,STT from sys_Report where LoaiBaoCao=@LoaiBaoCao order by STT";
            return Db.QueryFirst<ReportItem>(sql,"@LoaiBaoCao", SqlDbType.NVarChar, loaiBaoCao);
        }

        public static List<ReportItem> GetReportItems(string loaiBaoCao)
        {
            string sql = @"Select ID,LoaiBaoCao,Code=FileReport,Name=TenReport_V,STT from sys_Report where LoaiBaoCao=@LoaiBaoCao order by STT";
            return Db.Query<ReportItem>(sql, "@LoaiBaoCao", SqlDbType.NVarChar, loaiBaoCao);
        }

        public static List<ReportItem> SaveReportItem(ReportItem reportItem)
        {
            string sql = @"select * from sys_Report where LoaiBaoCao=@LoaiBaoCao";
            // The existing rows of this type are loaded so that NewRow gets the sys_Report column
            // layout; the new row is then added next to them before the table goes to
            // Db.QueryUpdateTable.
            DataTable dtReport = Db.QueryReturnTable(sql, "@LoaiBaoCao", SqlDbType.NVarChar, reportItem.LoaiBaoCao);
            
            DataRow drReport = dtReport.NewRow();
            drReport["LoaiBaoCao"] = reportItem.LoaiBaoCao;
            drReport["FileReport"] = reportItem.Code;
            drReport["TenReport_V"] = reportItem.Name;
            drReport["STT"] = reportItem.STT;

            dtReport.Rows.Add(drReport);
            Db.QueryUpdateTable(@"select * from sys_Report", dtReport);

            // The list is read again from the database rather than built from reportItem, so it
            // holds what was actually stored.
            return GetReportItems(reportItem.LoaiBaoCao);
        }

        public static void SetDefaultReport(string reportName, string loaibc)
        {
            // The order of the two updates matters: any current default of this type is first
            // moved from 0 to 1, then the named file gets 0. For example, A=0 and B=2 become A=1
            // and B=0. If reportName matches no row, no row is left at 0.
            string sql = @"UPDATE dbo.sys_Report
	                    SET STT = 1
	                    WHERE STT = 0 AND LoaiBaoCao = @LoaiBC";

            Db.ExecNonQuery(sql, "@LoaiBC", SqlDbType.NVarChar, loaibc);

            sql = @"UPDATE dbo.sys_Report
	                    SET STT = 0
	                    WHERE FileReport = @FileReport AND LoaiBaoCao = @LoaiBC";

            Db.ExecNonQuery(sql, "@FileReport", SqlDbType.NVarChar, reportName,
                "@LoaiBC", SqlDbType.NVarChar, loaibc);

            Msg.SaveOk();
        }

        public static void Print(string name, DataSet data)
        {
            FastReport.Report report = new FastReport.Report();

            report.Load(ReportFiles.GetReportFile(name));

            report.RegisterData(data);

            // Each table is looked up by its TableName, so the .frx file must define a data source
            // with that same name.
            for (var i = 0; i <= data.Tables.Count - 1; i++)
            {
                report.GetDataSource(data.Tables[i].TableName).Enabled = true;
            }

            // The print dialog lets the user pick the printer; the saved printer settings are not
            // applied here.
            report.PrintSettings.ShowDialog = true;

            report.Print();
        }

        public static string CheckBackupDir()
        {
            // The folder is created on every call, under the application path at
            // BaoCao/Reports/Backup, and its path is returned.
            string backupDir = Path.Combine(TypeLoader.AppPath, "BaoCao", "Reports", "Backup");
            TalriRo.Utils.File.CreateDirectory(backupDir);
            return backupDir;
        }

        #region Mẫu in 

        public static IEnumerable<ReportItem> LoadReports(string loaiBaoCao)
        {
            // A trailing % switches to a LIKE match, so "Form%" returns every type that starts
            // with Form; any other value needs an exact match.
            if (loaiBaoCao.EndsWith("%"))
            {
                string sql = @"Select Code=FileReport,Name=TenReport_V,LoaiBaoCao,ID,STT from sys_Report where LoaiBaoCao like @LoaiBC order by STT";
                return Db.Query<ReportItem>(sql,"@LoaiBC", SqlDbType.NVarChar, loaiBaoCao);
            }
            else
            {
                string sql = @"Select Code=FileReport,Name=TenReport_V,LoaiBaoCao,ID,STT from sys_Report where LoaiBaoCao=@LoaiBC order by STT";
                return Db.Query<ReportItem>(sql,"@LoaiBC", SqlDbType.NVarChar, loaiBaoCao);
            }
        }

        public static DataTable GetTableReportLike(string formName= "")
        {
            // A % is added when it is missing, so an empty formName becomes "%" and returns every
            // row. ViTri repeats STT for the editing grid.
            DataTable dtMauIn = 
                Db.QueryReturnTable(
                    "SELECT ViTri=STT,* FROM dbo.sys_Report where LoaiBaoCao like @FormName",
                    "@FormName", SqlDbType.NVarChar, formName.EndsWith("%") ? formName : formName + "%"
                );

            return dtMauIn;
        }

        public static DataTable GetDtFind(DateTime dTuNgay, DateTime dDenNgay)
        {
            // Builds a single-row table named dtFind that holds the from and to dates, in the same
            // shape as the other tables given to reports.
            DataTable dt = new DataTable();
            dt.AddColumn("TuNgay", typeof(DateTime));
            dt.AddColumn("DenNgay", typeof(DateTime));

            DataRow drow = dt.NewRow();
            drow["TuNgay"] = dTuNgay;
            drow["DenNgay"] = dDenNgay;
            dt.Rows.Add(drow);
            dt.TableName = "dtFind";

            return dt;
        }

        public static DataTable LoadMauIn(string formName)
        {
            // For "Invoice" this returns the rows of "Invoice" and "Invoice_Excel". Sorting by
            // LoaiBaoCao puts the .frx rows before the Excel rows, and each group is ordered by
            // STT.
            string sql = "select ViTri=STT,* from sys_Report where LoaiBaoCao=@MauIn or LoaiBaoCao=@MauExcel order by LoaiBaoCao,STT";
            return Db.QueryReturnTable(sql, "@MauIn", SqlDbType.NVarChar, formName,
                "@MauExcel", SqlDbType.NVarChar, formName + "_Excel");
        }

        public static void DeleteMauIn(long id)
        {
            // The delete message is shown whether or not a row with that id existed.
            Db.ExecNonQuery(string.Format("delete from sys_Report where id={0}", id));
            Msg.DeleteOk();
        }

        public static void SaveMauIn(string formName, DataTable table)
        {
            if (table == null)
                return;

            DataTable dtChanges = table.Copy(); // tránh lỗi do đang sửa datatable
            foreach (DataRow row in dtChanges.Rows)
            {
                // Rows that CanAccess rejects are skipped and keep their STT and LoaiBaoCao.
                if (!row.CanAccess())
                    continue;

                // A missing or blank ViTri gives 0, which puts that row first in the STT order.
                CoreCols.SetValue("STT", row, CoreCols.GetInt("ViTri", row, 0));

                var fileReport = CoreCols.GetString("FileReport", row);
                // The file extension picks the type: .frx gets formName, .xlsx gets formName +
                // "_Excel", and any other file keeps its current LoaiBaoCao. EndsWith is
                // case-sensitive here, so ".FRX" matches neither branch.
                if (fileReport.EndsWith(".frx"))
                {
                    CoreCols.SetValue("LoaiBaoCao", row, formName);
                }
                else if (fileReport.EndsWith(".xlsx"))
                {
                    CoreCols.SetValue("LoaiBaoCao", row, formName + "_Excel");
                }
            }
            Db.QueryUpdateTable("select * from sys_Report", dtChanges);
        }

        #endregion Mẫu in 
    }
}

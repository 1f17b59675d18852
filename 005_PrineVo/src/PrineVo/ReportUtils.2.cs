/*
 * Reads and edits print-template rows in sys_Report, grouped by LoaiBaoCao and ordered by STT.
 * SetDefaultReport gives the default template STT 0 so that lowest-STT queries pick it first.
 * Templates can be listed by exact group or by a trailing % pattern, and each form has a print
 * group and a parallel group named with an "_Excel" suffix. SaveMauIn writes edited grid rows
 * back, mapping the grid's ViTri column to STT and choosing the group from the file extension.
 * Print loads a FastReport template, binds a DataSet and prints it with the print dialog.
 */
using TalriRo;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using PrineVo.Reports;
using System.Linq;
using PrineVo.Module.Reports;
using static PrineVo.Views;
using System.Drawing.Printing;
using FastReport;

namespace PrineVo
{
    public static class ReportUtils
    {
        public static ReportItem GetReportItem(string loaiBaoCao)
        {
            // Ordered by STT, so the single row returned is the default template, which
            // SetDefaultReport gives STT 0.
            string sqlCommand = "Select top 1 ID,LoaiBaoCao,Code=FileReport,Name=TenReport_V,STT from sys_Report where LoaiBaoCao=@LoaiBaoCao order by STT";
            return Db.QueryFirst<ReportItem>(sqlCommand, "@LoaiBaoCao", SqlDbType.NVarChar, loaiBaoCao);
        }
        public static List<ReportItem> GetReportItems(string loaiBaoCao)
        {
            string sqlCommand = "Select ID,LoaiBaoCao,Code=FileReport,Name=TenReport_V,STT from sys_Report where LoaiBaoCao=@LoaiBaoCao order by STT";
            var lstRpt = Db.Query<ReportItem>(sqlCommand, "@LoaiBaoCao", SqlDbType.NVarChar, loaiBaoCao);
            return lstRpt;
        }
        public static List<ReportItem> SaveReportItem(ReportItem reportItem)
        {
            // The existing rows of the group supply the column layout; the new row is appended to
            // them.
            string sql = @"select * from sys_Report where LoaiBaoCao=@LoaiBaoCao";
            var dt = Db.QueryReturnTable(sql, "@LoaiBaoCao", SqlDbType.NVarChar, reportItem.LoaiBaoCao);
            DataRow row = dt.NewRow();
            row["LoaiBaoCao"] = reportItem.LoaiBaoCao;
            row["FileReport"] = reportItem.Code;
            row["TenReport_V"] = reportItem.Name;
            row["STT"] = reportItem.STT;
            dt.Rows.Add(row);
            Db.QueryUpdateTable("select * from sys_Report", dt);
            // Returns the group reread from the table, including the row just added.
            return GetReportItems(reportItem.LoaiBaoCao);
        }
        public static void SetDefaultReport(string reportName, string loaibc)
        {
            // The current default is demoted to 1 first; doing this after the second update would
            // demote the new default too. Example: A has STT 0 and B has STT 2; choosing B gives A
            // 1 and B 0.
            string str = @"UPDATE dbo.sys_Report
	                    SET STT = 1
	                    WHERE STT = 0 AND LoaiBaoCao = @LoaiBaoCao";
            Db.ExecNonQuery(str, "@LoaiBaoCao", SqlDbType.NVarChar, loaibc);

            string str1 = @"UPDATE dbo.sys_Report
	                    SET STT = 0
	                    WHERE FileReport = @FileReport AND LoaiBaoCao = @LoaiBaoCao";
            Db.ExecNonQuery(str1, "@FileReport", SqlDbType.NVarChar, reportName, "@LoaiBaoCao", SqlDbType.NVarChar, loaibc);
            Msg.SaveOk();
        }
        public static void Print(string name, DataSet data)
        {
            Report rpt = new Report();
            rpt.Load(ReportFiles.GetReportFile(name));
            rpt.RegisterData(data);
            // Each table name in the DataSet is looked up as a data source in the template and
            // enabled so the report can use it.
            for (int i = 0; i <= data.Tables.Count - 1; i++)
            {
                rpt.GetDataSource(data.Tables[i].TableName).Enabled = true;
            }
            // The print dialog lets the user pick the printer and copies before printing.
            rpt.PrintSettings.ShowDialog = true;
            rpt.Print();
        }
        public static string CheckBackupDir()
        {
            // Backups sit under BaoCao/Reports/Backup in the application folder, and creation of
            // that folder is requested on each call.
            var backupDir = Path.Combine(TypeLoader.AppPath, "BaoCao", "Reports", "Backup");
            TalriRo.Utils.File.CreateDirectory(backupDir);
            return backupDir;
        }
        public static IEnumerable<ReportItem> LoadReports(string loaiBaoCao)
        {
            IEnumerable<ReportItem> list;
            // A trailing % switches to a LIKE match, so callers can list every group sharing a
            // prefix.
            if (loaiBaoCao.EndsWith("%"))
            {
                const string query = @"Select Code=FileReport,Name=TenReport_V,LoaiBaoCao,ID,STT from sys_Report where LoaiBaoCao like @LoaiBC order by STT";
                list = Db.Query<ReportItem>(query, "@LoaiBC", SqlDbType.NVarChar, loaiBaoCao);
            }
            else
            {
                const string query = @"Select Code=FileReport,Name=TenReport_V,LoaiBaoCao,ID,STT from sys_Report where LoaiBaoCao=@LoaiBC order by STT";
                list = Db.Query<ReportItem>(query, "@LoaiBC", SqlDbType.NVarChar, loaiBaoCao);
            }
            return list;
        }
        public static DataTable GetTableReportLike(string formName = "")
        {
            // ViTri mirrors STT so a grid can edit the order, which SaveMauIn copies back.
            const string sqlCommand = "SELECT ViTri=STT,* FROM dbo.sys_Report where LoaiBaoCao like @FormName";
            // A missing % is appended, making formName a prefix; an empty formName becomes "%".
            var result = Db.QueryReturnTable(sqlCommand, "@FormName", SqlDbType.NVarChar, formName.EndsWith("%") ? formName : formName + "%");
            return result;
        }
        public static DataTable GetDtFind(DateTime dTuNgay, DateTime dDenNgay)
        {
            var dtFind = new DataTable();
            dtFind.AddColumn("TuNgay", typeof(DateTime));
            dtFind.AddColumn("DenNgay", typeof(DateTime));
            var row = dtFind.NewRow();
            row["TuNgay"] = dTuNgay;
            row["DenNgay"] = dDenNgay;
            dtFind.Rows.Add(row);
            dtFind.TableName = "dtFind";
            return dtFind;
        }
        public static DataTable LoadMauIn(string formName)
        {
            // Returns the print group and the "_Excel" group together, sorted by group and then
            // STT.
            const string query = "select ViTri=STT,* from sys_Report where LoaiBaoCao=@MauIn or LoaiBaoCao=@MauExcel order by LoaiBaoCao,STT";
            return Db.QueryReturnTable(query, "@MauIn", SqlDbType.NVarChar, formName, "@MauExcel", SqlDbType.NVarChar, formName + "_Excel");
        }
        public static void DeleteMauIn(long id)
        {
            Db.ExecNonQuery(string.Format("delete from sys_Report where id={0}", id));
            Msg.DeleteOk();
        }
        public static void SaveMauIn(string formName, DataTable table)
        {
            if (table == null) return;
            // Works on a copy so the caller's table is left unchanged.
            var copy = table.Copy();
            foreach (DataRow row in copy.Rows)
            {
                if (!row.CanAccess())
                    continue;
                // The grid's ViTri position becomes the saved STT.
                row.SetValue("STT", row.GetInt("ViTri"));
                var file = row.GetString("FileReport");
                // Case-sensitive suffix checks: ".frx" files go to the print group and ".xlsx"
                // files to the "_Excel" group; any other extension keeps its group.
                if (file.EndsWith(".frx"))
                {
                    row.SetValue("LoaiBaoCao", formName);
                }
                else if (file.EndsWith(".xlsx"))
                {
                    row.SetValue("LoaiBaoCao", formName + "_Excel");
                }
            }
            Db.QueryUpdateTable("select * from sys_Report", copy);
        }
    }
}

/*
 * Keeps the local report template files in line with copies stored in the sys_Report table. Files
 * ending in .frx live under BaoCao/Reports, and all other files under BaoCao/Excels. CheckSchema
 * adds the content, hash and audit columns before any read or write uses them. LoadAsync runs
 * DoCheckReportFiles, which compares each stored row with the local file and calls DownloadMauIn
 * when needed. UploadMauIn goes the other way, writing a local file's bytes and SHA-256 hash back
 * to its row.
 */
using TalriRo;
using PrineVo.Helpers;
using PrineVo.Module.Reports;
using FastReport;
using FastReport.Data;
using FastReport.Design.StandardDesigner;
using FastReport.Export.Pdf;
using FastReport.Utils;
using NLog;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;


namespace PrineVo.Reports
{
    public class ReportFiles
    {
        static readonly Logger logger = LogManager.GetLogger("ReportFiles");

        public static string GetReportFile(string fileName)
        {
            // The suffix test is case-sensitive, so "A.frx" goes to Reports but "A.FRX" goes to
            // Excels.
            if (fileName.EndsWith(".frx"))
                return Path.Combine(TypeLoader.AppPath, "BaoCao", "Reports", fileName);
            else
                return Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels", fileName);
        }

        public static bool IsFileExists(string fileName)
        {
            try
            {
                // A null name gives false, and any exception while building or probing the path,
                // such as invalid path characters, also gives false.
                return fileName != null && File.Exists(GetReportFile(fileName));
            }
            catch { return false; }
        }

        public static bool IsReportExists(ReportRequest report)
        {
            try
            {
                return report.FileName != null && File.Exists(GetReportFile(report.FileName));
            }
            catch { return false; }
        }

        /// <summary>
        /// Returns the 32-byte SHA-256 digest as Base64, which is 44 characters and fits the
        /// varchar(64) Hash column.
        /// </summary>
        public static string GetSHA256Checksum(string filename)
        {
            using (var sha = System.Security.Cryptography.SHA256.Create())
            {
                using (var stream = File.OpenRead(filename))
                {
                    byte[] hash = sha.ComputeHash(stream);
                    return Convert.ToBase64String(hash);
                }
            }
        }

        static void CheckSchema()
        {
            // Only FileContent is checked. If it already exists, the other four columns are
            // assumed present and nothing is altered.
            string cmdText = @"IF NOT EXISTS ( SELECT TOP(1) COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = 'FileContent' AND TABLE_NAME = 'sys_Report')
BEGIN
	ALTER TABLE dbo.sys_Report add [FileContent] VARBINARY(MAX) NULL ;
	ALTER TABLE dbo.sys_Report add [Hash] varchar(64) NULL;
	ALTER TABLE dbo.sys_Report add [UpdatedTime] datetime NULL;
	ALTER TABLE dbo.sys_Report add [UpdatedBy] nvarchar(100) NULL;
	ALTER TABLE dbo.sys_Report add [UpdatedAgent] nvarchar(255) NULL;
END";
            Db.ExecNonQuery(cmdText);
        }

        /// <summary>
        /// Counts running checks so that LoadAsync can skip starting another while one is active.
        /// </summary>
        static int processing = 0;
        public static void LoadAsync()
        {
            if (processing > 0)
                return;

            // The counter is raised inside the work handed to Utils.Run and lowered in finally, so
            // it drops back even if the check throws.
            Utils.Run(() =>
            {
                Interlocked.Increment(ref processing);
                try
                {
                    DoCheckReportFiles();
                }
                finally
                {
                    Interlocked.Decrement(ref processing);
                }

            });
        }

        static DataTable DoCheckReportFiles()
        {
            CheckSchema();
            string sql = "select ID,FileReport,UpdatedTime,Hash from sys_Report where FileContent is not null and UpdatedTime is not null";
            var table = Db.FetchTable(sql);
            foreach (DataRow row in table.Rows)
            {
                string reportName = CoreCols.GetString("FileReport", row);
                var finfo = new FileInfo(GetReportFile(reportName));
                DateTime remoteUpdTime = CoreCols.GetDateTime("UpdatedTime", row);
                // A missing local file always triggers a download.
                bool doDownload = !finfo.Exists;
                string shaHash = CoreCols.GetString("Hash", row);
                if (finfo.Exists)
                {
                    string localHash = GetSHA256Checksum(finfo.FullName!);
                    bool isEqualChecksum = object.Equals(localHash, shaHash);
                    // An existing file is replaced only when the remote time is later and the
                    // hashes differ. For example, remote 10:00 against local 09:00 with different
                    // hashes downloads; the same times with equal hashes do not; and a local file
                    // newer than the row is kept even when the hashes differ.
                    doDownload = remoteUpdTime > finfo.LastWriteTime && !isEqualChecksum;
                }

                if (doDownload)
                {
                    logger.Info("Download report [{0}]  time local/remote {1}/{2}", reportName, finfo.LastWriteTime, remoteUpdTime);
                    DownloadMauIn(CoreCols.GetLong("ID", row), finfo.FullName!);
                }
            }
            return table;
        }

        /// <summary>
        /// Lấy thông tin mẫu in theo ID
        /// </summary>
        /// <returns></returns>
        public static DataTable GetMauIn(long id)
        {
            string sql = @"SELECT STT,LoaiBaoCao,TenReport_V,FileReport,UpdatedTime,UpdatedBy,UpdatedAgent,ID FROM sys_Report where ID=@ID";

            return Db.FetchTable(sql, "@ID", SqlDbType.BigInt, id);
        }

        /// <summary>
        /// Danh mục các frx
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllReportWithStatus()
        {
            string sql = "SELECT LoaiBaoCao,TenReport_V,FileReport,Hash,UpdatedTime,ID,Status=0 FROM sys_Report order by UpdatedTime desc";
            var table = Db.FetchTable(sql);
            // 0: Đã cập nhật, 1: Chưa từng cập nhật, 2: Mới cập nhật
            
            foreach (DataRow row in table.Rows)
            {
                var hash = CoreCols.GetString("Hash", row);
                // Rows with no Hash have never been uploaded and keep Status 0.
                if(!string.IsNullOrEmpty(hash))
                {
                    string reportName = CoreCols.GetString("FileReport", row);
                    var finfo = new FileInfo(GetReportFile(reportName));
                    int status = CoreCols.GetInt("Status", row, 0);
                    DateTime remoteUpdTime = CoreCols.GetDateTime("UpdatedTime", row);
                    if (finfo.Exists)
                    { //update?
                        // A local file older than the row's UpdatedTime is marked 2, and a missing
                        // one 1.
                        if (finfo.LastWriteTime < remoteUpdTime)
                            status = 2;
                    }
                    else
                        status = 1;
                    row["Status"] = status;
                }
            }
            return table;
        }

        /// <summary>
        /// Upload mẫu in
        /// </summary>
        /// <returns></returns>
        public static void UploadMauIn(ReportItem reportItem)
        {
            string fileReport = reportItem.Code;
            if (string.IsNullOrEmpty(fileReport))
            {
                Views.Msg.Warning("Mẫu in không hợp lệ");
                return;
            }

            var finfo = new FileInfo(GetReportFile(fileReport));
            if (!finfo.Exists)
            {
                Views.Msg.Warning("Mẫu in không tồn tại");
                return;
            }

            // The database is written only after the user answers Yes. Any other answer leaves the
            // row unchanged.
            if (Views.Msg.Question("Xác nhận tải lên mẫu in [" + reportItem.Name + "] " + fileReport + " ?") != DialogResult.Yes)
                return;

            // Adds the columns first on databases that lack them, so the update below can name
            // them.
            CheckSchema();

            // The row is matched by both LoaiBaoCao and FileReport, and the hash stored is the
            // same Base64 form used for comparison in DoCheckReportFiles.
            string sql = @"update sys_Report set FileContent=@FileContent,UpdatedTime=@UpdatedTime
    ,UpdatedBy=@UpdatedBy,UpdatedAgent=@UpdatedAgent,Hash=@Hash
where LoaiBaoCao=@LoaiBaoCao and FileReport=@FileReport";

            Db.ExecNonQuery(sql,
            "@FileReport", SqlDbType.NVarChar, fileReport,
            "@LoaiBaoCao", SqlDbType.NVarChar, reportItem.LoaiBaoCao,
            "@UpdatedTime", SqlDbType.DateTime, DateTime.Now,
            "@UpdatedBy", SqlDbType.NVarChar, CurrentUser.User,
            "@UpdatedAgent", SqlDbType.NVarChar, Environment.MachineName,
            "@Hash", SqlDbType.VarChar, GetSHA256Checksum(finfo.FullName!),
            "@FileContent", SqlDbType.VarBinary, File.ReadAllBytes(finfo.FullName!));

            Views.Msg.Success("Tải lên mẫu in [" + fileReport + "] thành công");
        }

        public static void DownloadMauIn(long id, string localFile)
        {
            try
            {
                var dt = Db.FetchTable("select FileContent from sys_Report where ID=@ID",
                "@ID", SqlDbType.BigInt, id);

                // Expects exactly one row. No row, or a null FileContent, throws and falls into
                // the catch below.
                var fileContent = dt.Rows[0]["FileContent"] as byte[];
                // FileMode.Create overwrites any existing local file.
                using (var stream = new FileStream(localFile, FileMode.Create, FileAccess.Write))
                {
                    stream.Write(fileContent, 0, fileContent.Length);
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so the DoCheckReportFiles loop carries on
                // with the next report.
                logger.Error("Failed to download file {0}: {1}", localFile, ex.Message);
            }
        }
    }
}

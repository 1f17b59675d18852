/*
 * Keeps report template files in local folders under the application path in step with copies
 * stored in the sys_Report table. GetReportFile maps each file name to BaoCao/Reports for .frx
 * names and BaoCao/Excels otherwise, and the existence checks, downloads and uploads all go
 * through that mapping. LoadAsync runs DoCheckReportFiles on a background task: it first adds the
 * storage columns through CheckSchema, then downloads each stored file whose local copy is
 * missing, or is older and has a different SHA-256. UploadMauIn goes the other way: after the user
 * confirms, it writes a local file's bytes, hash and editor details into that file's existing row.
 */
using TalriRo;
using PrineVo.Module.Reports;
using System;
using System.Data;
using System.IO;
using System.Threading;
using NLog;
using System.Windows.Forms;
using static PrineVo.Views;
using FastReport;
using FastReport.Export.Pdf;
using System.Security.Cryptography;

namespace PrineVo.Reports
{
    public class ReportFiles
    {
        private static readonly NLog.Logger logger = LogManager.GetLogger("ReportFiles");

        /// <summary>
        /// The extension test is case-sensitive, so "a.FRX" maps into Excels. A null name throws
        /// here. Path.Combine returns a rooted fileName unchanged, so a name like "C:\x.frx"
        /// resolves outside BaoCao; DoCheckReportFiles guards against this with IsInReportFolders.
        /// </summary>
        public static string GetReportFile(string fileName)
        {
            // Xac dinh loai bao cao

            if (fileName.EndsWith(".frx"))
            {
                // Bao cao xuat bang File template
                return Path.Combine(TypeLoader.AppPath, "BaoCao", "Reports", fileName);
            }
            else
            {
                // Bao cao excel
                return Path.Combine(Path.Combine(TypeLoader.AppPath, "BaoCao", "Excels"), fileName);
            }

        }

        public static bool IsFileExists(string fileName)
        {
            // Any exception from building the path, such as one caused by invalid path characters,
            // yields false instead of propagating. A null name is rejected before GetReportFile is
            // called, because that method would throw on it.
            try
            {
                return fileName != null && File.Exists(ReportFiles.GetReportFile(fileName));
            }
            catch (Exception ex)
            {

                return false;
            }
        }

        public static bool IsReportExists(ReportRequest report)
        {
            // A null report throws inside the try, so it also returns false rather than an
            // exception.
            try
            {
                return report.FileName != null && File.Exists(ReportFiles.GetReportFile(report.FileName));
            }
            catch (Exception ex)
            {

                return false;
            }
        }

        /// <summary>
        /// The 32-byte digest is Base64-encoded into 44 characters, which fits the varchar(64) Hash
        /// column. DoCheckReportFiles compares local and stored hashes as strings, so both sides
        /// must use this same encoding.
        /// </summary>
        public static string GetSHA256Checksum(string filename)
        {
            using (SHA256 SHA256 = SHA256.Create())
            {
                using (FileStream fileStream = File.OpenRead(filename))
                {
                    byte[] checksum = SHA256.ComputeHash(fileStream);
                    return Convert.ToBase64String(checksum);
                }
            }
        }
        /// <summary>
        /// Only FileContent is tested; if it exists, the other four columns are assumed to exist
        /// too. The guard makes repeated calls from LoadAsync and UploadMauIn harmless.
        /// </summary>
        static void CheckSchema()
        {
            string sql = @"IF NOT EXISTS ( SELECT TOP(1) COLUMN_NAME FROM INFORMATION_SCHEMA.COLUMNS WHERE COLUMN_NAME = 'FileContent' AND TABLE_NAME = 'sys_Report')
BEGIN
	ALTER TABLE dbo.sys_Report add [FileContent] VARBINARY(MAX) NULL ;
	ALTER TABLE dbo.sys_Report add [Hash] varchar(64) NULL;
	ALTER TABLE dbo.sys_Report add [UpdatedTime] datetime NULL;
	ALTER TABLE dbo.sys_Report add [UpdatedBy] nvarchar(100) NULL;
	ALTER TABLE dbo.sys_Report add [UpdatedAgent] nvarchar(255) NULL;
END";
            Db.ExecNonQuery(sql);
        }
        /// <summary>
        /// Counts background checks in progress; it is read before the task starts and changed only
        /// inside the task.
        /// </summary>
        static int processing = 0;
        public static void LoadAsync()
        {
            // A call made while an earlier run is still counted returns at once instead of
            // starting a second pass.
            if (processing > 0)
            {
                return;
            }
              
           
            Utils.Run(() =>
            {
                Interlocked.Increment(ref processing);
                try {
                    DoCheckReportFiles();
                }
                finally
                {
                   // Running in finally puts the counter back even when the database or file
                   // access throws, so later LoadAsync calls are not blocked for good.
                   Interlocked.Decrement(ref processing);
                }
                

            });
            
        }

        static DataTable DoCheckReportFiles()
        {
            CheckSchema();
            // Only rows that have been uploaded at least once, with both content and time set,
            // take part.
            string sql = @"select ID,FileReport,UpdatedTime,Hash from sys_Report where FileContent is not null and UpdatedTime is not null";
            DataTable dt = Db.FetchTable(sql);
            foreach (DataRow dr in dt.Rows)
            {
                string fileReport = CoreCols.GetString("FileReport", dr);

                FileInfo fileLocal = new FileInfo(GetReportFile(fileReport));
                // A FileReport value that is rooted or climbs out with ".." would otherwise be
                // written elsewhere on disk.
                if (!IsInReportFolders(fileLocal.FullName))
                {
                    logger.Warn("Report [{0}] resolves outside the report folders, skipped", fileReport);
                    continue;
                }

                DateTime UpdatedTime = CoreCols.GetDateTime("UpdatedTime", dr);

                bool needDownloaded = !fileLocal.Exists;

                String hash = CoreCols.GetString("Hash", dr);
                if (fileLocal.Exists)
                {
                    String localHash = GetSHA256Checksum(fileLocal.FullName);
                    bool _ecj = object.Equals(localHash, hash);
                    // Example: remote 10:05 and local written at 10:00 with different hashes
                    // downloads. Equal hashes skip the download even when the remote copy is
                    // newer. A local file written after UpdatedTime is kept even if its content
                    // differs. object.Equals gives false when Hash is null.
                    needDownloaded = (UpdatedTime > fileLocal.LastWriteTime) && !_ecj;
                }
                if (needDownloaded)
                {
                    logger.Info("Download report [{0}]  time local/remote {1}/{2}", fileReport, fileLocal.LastWriteTime, UpdatedTime);
                    // After the write, the file's LastWriteTime is the current time, which is
                    // later than UpdatedTime, so the next pass skips this row.
                    DownloadMauIn(CoreCols.GetLong("ID", dr), fileLocal.FullName);
                }

            }
            return dt;
        }

        /// <summary>
        /// A separator is appended to each base so that a sibling such as BaoCao/ReportsOld does
        /// not pass the prefix test. Paths are compared ignoring case.
        /// </summary>
        private static bool IsInReportFolders(string path)
        {
            string fullPath = Path.GetFullPath(path);
            foreach (string folder in new[] { "Reports", "Excels" })
            {
                string basePath = Path.GetFullPath(Path.Combine(TypeLoader.AppPath, "BaoCao", folder)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                if (fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public static DataTable GetMauIn(Int64 id)
        {

            // FileContent is left out, so this lookup does not load the stored bytes.
            string sql = "SELECT STT,LoaiBaoCao,TenReport_V,FileReport,UpdatedTime,UpdatedBy,UpdatedAgent,ID FROM sys_Report where ID=@ID";
            return Db.FetchTable(sql, "@ID", SqlDbType.BigInt, id);
        }

        public static DataTable GetAllReportWithStatus()
        {
            // Status starts at 0 for every row and stays 0 for rows with no Hash, which were never
            // uploaded.
            string sql = "SELECT LoaiBaoCao,TenReport_V,FileReport,Hash,UpdatedTime,ID,Status=0 FROM sys_Report order by UpdatedTime desc";
            DataTable dt = Db.FetchTable(sql);
            foreach (DataRow dr in dt.Rows)
            {
                string hash = CoreCols.GetString("Hash", dr);
                if (!string.IsNullOrEmpty(hash))
                {
                    string fileReport = CoreCols.GetString("FileReport", dr);
                    FileInfo fileLocal = new FileInfo(GetReportFile(fileReport));
                    int status = CoreCols.GetInt("Status", dr, 0);
                    var UpdatedTime = CoreCols.GetDateTime("UpdatedTime", dr);
                    // Status becomes 1 when the local file is missing and 2 when it is older than
                    // UpdatedTime. Unlike DoCheckReportFiles, hashes are not compared here, so an
                    // older file with identical content still shows 2.
                    if (fileLocal.Exists)
                    {
                        if (fileLocal.LastWriteTime < UpdatedTime)
                        {
                            status = 2;
                        }
                    }
                    else
                    {
                        status = 1;
                    }
                    dr["Status"] = status;
                }

            }
            return dt;
        }




        public static void UploadMauIn(ReportItem reportItem)
        {
            // The item's Code is used as the file name, so it goes through the same .frx or Excels
            // mapping.
            string fileName = reportItem.Code;
            if (string.IsNullOrEmpty(fileName))
            {
                Msg.Warning("Mẫu in không hợp lệ");
                return;
            }

            FileInfo local_file = new FileInfo(GetReportFile(fileName));
            if (!local_file.Exists)
            {
                Msg.Warning("Mẫu in không tồn tại");
                return;
            }
            var xacnhan = Msg.Question("Xác nhận tải lên mẫu in [" + reportItem.Name + "] " + fileName + " ?");
            if (xacnhan != DialogResult.Yes)
            {
                return;
            }
            // Runs before the update because the target columns may not exist yet on this
            // database.
            CheckSchema();
            string sql = @"update sys_Report set FileContent=@FileContent,UpdatedTime=@UpdatedTime
    ,UpdatedBy=@UpdatedBy,UpdatedAgent=@UpdatedAgent,Hash=@Hash
where LoaiBaoCao=@LoaiBaoCao and FileReport=@FileReport";
            // Only an existing row matching both LoaiBaoCao and FileReport is updated; no row is
            // inserted. The file is read twice, once for the hash and once for the bytes.
            int updated = Db.ExecNonQuery(sql
                               , "@FileReport", SqlDbType.NVarChar, fileName
                                 , "@LoaiBaoCao", SqlDbType.NVarChar, reportItem.LoaiBaoCao
                                 , "@UpdatedTime", SqlDbType.DateTime, DateTime.Now
                                 , "@UpdatedBy", SqlDbType.NVarChar, CurrentUser.User
                                 , "@UpdatedAgent", SqlDbType.NVarChar, Environment.MachineName
                                 , "@Hash", SqlDbType.VarChar, GetSHA256Checksum(local_file.FullName)
                                 , "@FileContent", SqlDbType.VarBinary, File.ReadAllBytes(local_file.FullName)
                                 );
            // Zero rows means no sys_Report entry exists for this type and file, so nothing was
            // stored.
            if (updated == 0)
            {
                Msg.Warning("Mẫu in [" + fileName + "] chưa có trên máy chủ");
                return;
            }
            Msg.Success("Tải lên mẫu in [" + fileName + "] thành công");

        }

        /// <summary>
        /// Tải nội dung mẫu in (FileContent) từ máy chủ về máy cục bộ; dùng lại cho tải một lần và
        /// chạy nền <see cref="LoadAsync"/> để luôn giữ mẫu in khớp với phía máy chủ.
        /// </summary>
        public static bool DownloadMauIn(Int64 id, string localFile)
        {
            try
            {
                var dt = Db.FetchTable("select FileContent from sys_Report where ID=@ID", "@ID", SqlDbType.BigInt, id);
                // A DBNull column does not cast to byte[], so it becomes null, as a missing row
                // does.
                byte[] content = dt.Rows.Count > 0 ? dt.Rows[0]["FileContent"] as byte[] : null;
                if (content == null || content.Length == 0)
                {
                    // Báo cáo chưa có nội dung trên máy chủ: bỏ qua, giữ file cục bộ nếu có.
                    logger.Warn("Mẫu in ID={0} chưa có nội dung trên máy chủ, giữ nguyên {1}", id, localFile);
                    return false;
                }
                // FileMode.Create truncates an existing file. A missing target folder throws, and
                // the catch below turns that into false.
                using (FileStream fs = new FileStream(localFile, FileMode.Create, FileAccess.Write))
                {
                    fs.Write(content, 0, content.Length);
                }
                return true;
            }
            catch (Exception ex)
            {
                logger.Error("Failed to download file {0}: {1}", localFile, ex.Message);
                return false;
            }
        }
    }
}

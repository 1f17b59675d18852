/*
 * Stores and resolves file attachments in one of two modes, chosen by
 * `ThamSoHeThong.IsRemoteFile`. In the local mode, files are written through `FileSyncs` into
 * shared and local folders and recorded in `sys_Attachment`. In the remote mode, they are posted
 * to a REST endpoint and a copy is kept under the local `Attachments` folder. Item images (ID2
 * "HangHoa") are also placed in the `Items` folder, named by ID1, and `GetHangHoaPath` looks for
 * them there. `MigrateHangHoa` uploads item images that have no stored relative path.
 * `MigrateDownloads` fills missing local item images from the cache or the server.
 */
using TalriRo;
using static TalriRo.Utils;
using WelteRex;
using PrineVo.Controls.Attachment;
using static PrineVo.Views;
using NLog;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PrineVo;

namespace PrineVo
{
    public class AttachmentFactory
    {
        static NLog.Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// ID2 values treated as remote even when the relative path does not start with the
        /// database name.
        /// </summary>
        static readonly List<string> SupportPaths = new List<string>() { "Task" };
        static readonly string BASE_URL = "https://api.filehost.example";
        static readonly string FILE_URL = "/File/TaskAttachment";
        static readonly string FolderHangHoa = "Items";
        static readonly string FolderKhachHang = "Customers";
        static readonly string FolderAttachment = "Attachments";
        /// <summary>
        /// Above zero while a pass started by `MigrateDownloads` is running; `MigrateDownloads`
        /// returns early when it sees a non-zero value.
        /// </summary>
        static int processing = 0;
        public static string BuildAbsolutePath(AttachmentInfo item)
        {
            // A null item yields an empty string rather than an exception. A remote item with
            // RelativePath "db1/a.png" yields `BASE_URL` + "/upload/db1/a.png". Any other item
            // resolves to a path under the local or shared `Attachments` folder.
            if (item == null)
            {
                return "";
            }
            if (IsRemote(item))
            {
                return $"{BASE_URL}/upload/{item.RelativePath}";
            }
            return BuildAttachmentFile(item.RelativePath);
        }
        public static string BuildEInvoiceFile(string fileName)
        {
            return Path.Combine(ThamSoHeThong.LocalImageRoot, FolderAttachment, "einvoices", fileName);
        }
        public static string BuildAttachmentFile(string path)
        {
            return BuildFilePath(FolderAttachment, path);
        }
        public static bool IsRemote(AttachmentInfo item)
        {
            // Both conditions must hold: the global remote setting must be on, and the item must
            // qualify by ID2 or by path prefix.
            return item != null && ThamSoHeThong.IsRemoteFile && IsRemotePath(item);
        }
        private static bool IsRemotePath(AttachmentInfo item)
        {
            if (item == null) return false;
            // An item counts as remote when its ID2 is in `SupportPaths`, such as "Task", or when
            // its RelativePath begins with `DbConfig.Database`.
            return SupportPaths.Contains(item.ID2) || (item.RelativePath != null && item.RelativePath.StartsWith(DbConfig.Database));
        }
        public static void Show(Action<string> onOK)
        {

            OpenFileDialog ofd = new OpenFileDialog();
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            // The callback runs only after the user confirms a file; cancelling the dialog does
            // nothing.
            onOK?.Invoke(ofd.FileName);

        }

        public static AttachmentInfo Add(string fileName, string ID1 = "", string ID2 = "")
        {
            // In remote mode the method returns `RemoteUpload`'s result and writes no
            // `sys_Attachment` row itself.
            if (ThamSoHeThong.IsRemoteFile)
            {
                return RemoteUpload(fileName, ID1, ID2);
            }
            var att = AttachmentInfo.Build(fileName, ID1, ID2);
            var ftp = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderAttachment);
            var local = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderAttachment);
            // Saves the file through `FileSyncs` under the attachment's relative path, in both the
            // shared and the local `Attachments` folders.
            FileSyncs.SaveFile(ftp, local, fileName, att.RelativePath);
            // The rows fetched for this ID1/ID2 give the `DataTable` the `sys_Attachment` columns.
            // Those rows are left unchanged, so the added row is the one change sent by
            // `QueryUpdateTable`.
            var dtAtt = Fetch(ID1, ID2);
            var newRow = dtAtt.NewRow();
            dtAtt.Rows.Add(newRow);
            att.Update(newRow);
            Db.QueryUpdateTable("select * from sys_Attachment", dtAtt);
            return att;
        }
        public static AttachmentInfo AddHangHoa(string fileName, string ID1)
        {
            // Item images are always filed with ID2 "HangHoa", which is how the migration and
            // lookup queries find them.
            string ID2 = "HangHoa";
            AttachmentInfo att = AttachmentInfo.BuildImage(fileName, ID1, ID2);
            if (ThamSoHeThong.IsRemoteFile)
            {
                att = RemoteUpload(fileName, ID1, ID2);
                var newFile = BuildHangHoaImageFile(ID1);
                // Copies the cached upload into the `Items` folder under the ID1 name, so
                // `GetHangHoaPath` can find it without a query.
                TalriRo.Utils.File.Copy(att.AbsolutePath, newFile);
            }
            else
            {
                var ftp = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderHangHoa);
                var local = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderHangHoa);
                string relativeName = FileSyncs.SaveFile(ftp, local, fileName, ID1);
                // In local mode, `AbsolutePath` receives the name returned by
                // `FileSyncs.SaveFile`, not the path built in `BuildImage`.
                att.AbsolutePath = relativeName;
            }
            return att;
        }
        public static string SaveKhachHangImageFile(string srcFilePath, string newFileName)
        {
            var sharedFolder = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderKhachHang);
            var localFolder = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderKhachHang);
            return FileSyncs.SaveFile(sharedFolder, localFolder, srcFilePath, newFileName);
        }
        public static string BuildKhachHangImageFile(string path)
        {
            return BuildFilePath(FolderKhachHang, path);
        }
        public static string GetHangHoaPath(string imageKey)
        {
            var newFile = BuildHangHoaImageFile(imageKey);
            // In local mode the computed path is returned whether or not the file exists.
            if (!ThamSoHeThong.IsRemoteFile)
            {
                return newFile;
            }
            if (System.IO.File.Exists(newFile))
            {
                return newFile;
            }
            // Takes the newest row for this key by highest ID. When no row exists, the method
            // returns null.
            var dt = Db.QueryReturnTable("select TOP 1 RelativePath from sys_Attachment where ID1=@ID1 order by ID desc", "@ID1", SqlDbType.NVarChar, imageKey);
            if (dt.Rows.Count <= 0)
            {
                return null;
            }
            var att = AttachmentInfo.Build(dt.Rows[0]);
            var localFile = BuildAttachmentFile(att.RelativePath);
            if (!System.IO.File.Exists(localFile))
            {
                try
                {
                    DownloadFile(att.AbsolutePath, newFile);
                }
                catch (Exception ex)
                {
                    Msg.Warning($"Không tìm thấy tập tin {att.FileName}: \r\n{ex.Message}");
                }
            }
            TalriRo.Utils.File.Copy(localFile, newFile);
            return newFile;
        }
        public static void DownloadFile(string remoteUrl, string localFile)
        {
            var localInfo = new FileInfo(localFile);
            // The parent folder is created first, so downloads into a new subfolder do not fail on
            // a missing directory.
            TalriRo.Utils.File.CreateDirectory(localInfo.Directory.FullName);
            using (var wc = new System.Net.WebClient())
            {
                wc.DownloadFile(remoteUrl, localFile);
            }
        }
        private static string BuildHangHoaImageFile(string path)
        {
            return BuildFilePath(FolderHangHoa, path);
        }
        private static string BuildFilePath(string folder, string fileName)
        {

            // In remote mode the path always points into `LocalImageRoot`. Otherwise, for folder
            // "Items" and name "SP01", the local `Items\SP01` is used if it exists; if not, the
            // shared `Items\SP01` is returned without checking that it exists.
            var local = Path.Combine(ThamSoHeThong.LocalImageRoot, folder, fileName);
            if (ThamSoHeThong.IsRemoteFile)
            {
                return local;
            }

            if (!System.IO.File.Exists(local))
            {
                local = Path.Combine(ThamSoHeThong.SharedImageRoot, folder, fileName);
            }
            return local;

        }
        public static DataTable Fetch(string ID1, string ID2)
        {
            // A null or empty ID2 matches every ID2 for the given ID1.
            if (string.IsNullOrEmpty(ID2))
            {
                return Db.QueryReturnTable("select * from sys_Attachment where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
            }
            return Db.QueryReturnTable("select * from sys_Attachment where ID1=@ID1 and ID2=@ID2", "@ID1", SqlDbType.NVarChar, ID1, "@ID2", SqlDbType.NVarChar, ID2);
        }
        public static AttachmentInfo RemoteUpload(string fileName, string ID1, string ID2)
        {
            // Posts the file as multipart form data, with the database, key and user in custom
            // headers. A non-success response throws with the status code and the underlying
            // error.
            var client = new RestClient(BASE_URL);
            var request = new RestRequest(FILE_URL, Method.POST);

            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-WithCols", "XMLHttpRequest");
            request.AddHeader("X-Db-Path", DbConfig.Database);
            request.AddHeader("X-Db-Key", ThamSoHeThong.X_Db_Key);
            request.AddHeader("X-Db-User", CurrentUser.User);
            request.AlwaysMultipartFormData = true;
            request.AddParameter("ID1", ID1);
            request.AddParameter("ID2", ID2);
            request.AddFile("Serenity_ImageUploadEditor", fileName);

            IRestResponse response = client.Execute(request);
            if (!response.IsSuccessful)
            {
                throw new InvalidOperationException("Upload failed: " + response.StatusCode, response.ErrorException);
            }

            // The reply is expected to be a JSON object of strings; a TemporaryFile key absent
            // fails the upload.
            Dictionary<string, string> d = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content);
            string temp = null;
            if (d == null || !d.TryGetValue("TemporaryFile", out temp) || string.IsNullOrEmpty(temp))
            {
                throw new InvalidOperationException("Upload response has no TemporaryFile");
            }
            // The server's TemporaryFile value becomes both the local cache path under
            // `Attachments` and the attachment's `RelativePath`. `AbsolutePath` is set to the
            // local copy.
            var newFile = BuildAttachmentFile(temp);
            TalriRo.Utils.File.Copy(fileName, newFile);
            var att = AttachmentInfo.BuildImage(newFile, ID1, ID2);
            att.RelativePath = temp;
            att.AbsolutePath = newFile;
            return att;
        }

        public static void RemoteDelete(AttachmentInfo attachment)
        {
            // Attachments that are not remote are skipped. This method does not remove the
            // `sys_Attachment` row; `Delete` does that.
            if (!AttachmentFactory.IsRemote(attachment)) return;

            RemoteDelete(attachment.RelativePath);
        }
        private static void RemoteDelete(string relativePath)
        {
            // The `DELETE` response is not inspected, and the cached local copy is deleted either
            // way. Any exception is logged and swallowed, so callers get no failure signal.
            try
            {
                var client = new RestClient(BASE_URL);
                var request = new RestRequest(FILE_URL + "/" + relativePath, Method.DELETE);

                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
                request.AddHeader("X-Requested-WithCols", "XMLHttpRequest");
                request.AddHeader("X-Db-Path", DbConfig.Database);
                request.AddHeader("X-Db-Key", ThamSoHeThong.X_Db_Key);
                request.AddHeader("X-Db-User", CurrentUser.User);

                IRestResponse response = client.Execute(request);
                var localFile = BuildAttachmentFile(relativePath);
                TalriRo.Utils.File.Delete(localFile);
            }
            catch (Exception ex)
            {
                log.Error("Failed to delete {0}", ex.Message);
            }
        }
        public static void Delete(long ID)
        {
            // Removes only the database row; files on disk or on the server are left as they are.
            var sql = "delete from sys_Attachment where ID=@ID";
            Db.ExecNonQuery(sql, "@ID", SqlDbType.BigInt, ID);
        }
        public static void MigrateHangHoa()
        {
            if (!ThamSoHeThong.IsRemoteFile)
            {
                return;
            }
            // A single try surrounds the whole pass, so the first exception ends it after logging;
            // rows not yet handled are picked up on a later call.
            try
            {
                var dt = Db.FetchTable("select * from sys_Attachment where ID2='HangHoa' and isnull(RelativePath,'')=''");
                if (dt.Rows.Count > 0)
                {
                    MigrateUploads(dt);
                }
            }
            catch (Exception ex)
            {

                log.Error("Failed to migrate {0}", ex.Message);

            }
        }
        private static void MigrateUploads(DataTable dt)
        {
            foreach (DataRow r in dt.Rows)
            {
                var infor = AttachmentInfo.Build(r);
                var file = BuildHangHoaImageFile(infor.ID1);
                var fileInfo = new FileInfo(file);
                // Rows whose `Items` file is missing are skipped and stay unmigrated.
                if (string.IsNullOrEmpty(infor.RelativePath) && fileInfo.Exists)
                {
                    infor = RemoteUpload(file, infor.ID1, infor.ID2);
                    long fileSize = fileInfo.Length;
                    // After upload, every empty-path row for this ID1 is removed. The remaining
                    // rows for the ID1 get ID2 'HangHoa', and their Status is set to the local
                    // file's byte length.
                    var deleteSql = "delete from sys_Attachment where ID1=@ID1 and isnull(RelativePath,'')=''";
                    Db.ExecNonQuery(deleteSql, "@ID1", SqlDbType.NVarChar, infor.ID1);
                    var updateSql = "update sys_Attachment set Status=@Status,ID2='HangHoa' where ID1=@ID1";
                    Db.ExecNonQuery(updateSql, "@ID1", SqlDbType.NVarChar, infor.ID1, "@Status", SqlDbType.Int, fileSize);
                }
            }
        }
        public static void MigrateDownloads()
        {
            if (!ThamSoHeThong.IsRemoteFile)
            {
                return;
            }
            // The counter is raised only after this check. The `finally` block lowers it again
            // even if `DoDownloads` throws.
            if (processing > 0)
            {
                return;
            }
            Interlocked.Increment(ref processing);
            Utils.Run(() =>
            {
                try
                {
                    DoDownloads();
                }
                finally
                {
                    Interlocked.Decrement(ref processing);
                }
            });

        }
        private static void DoDownloads()
        {
            // Only item rows that already have a relative path are considered.
            var dt = Db.FetchTable("select ID1,RelativePath,CreatedDate from sys_Attachment WHERE ID2='HangHoa' and isnull(RelativePath,'') <> ''");
            foreach (DataRow d in dt.Rows)
            {
                var infor = AttachmentInfo.Build(d);
                var newFile = BuildHangHoaImageFile(infor.ID1);
                // Files already present in `Items` are left untouched.
                if (!System.IO.File.Exists(newFile))
                {
                    var attFile = AttachmentFactory.BuildAttachmentFile(infor.RelativePath);
                    // A cached copy under `Attachments` is preferred over a network download.
                    if (System.IO.File.Exists(attFile))
                    {
                        TalriRo.Utils.File.Copy(attFile, newFile);
                    }
                    else
                    {
                        var newFileInfo = new FileInfo(newFile);
                        TalriRo.Utils.File.CreateDirectory(newFileInfo.Directory.FullName);
                        // Each download has its own try/catch, so one failing file is logged and
                        // the loop moves on to the next row.
                        try
                        {
                            using (var wc = new System.Net.WebClient())
                            {
                                wc.DownloadFile(infor.AbsolutePath, newFile);
                            }
                            TalriRo.Utils.File.Copy(attFile, newFile);
                        }
                        catch (Exception ex)
                        {
                            // Tránh lỗi khi migrate bị lỗi tập trung vào 1 file luôn luôn gây lỗi
                            log.Error("[{0}] Download error: {1}", infor.ID1, ex.Message);
                        }
                    }

                }
            }
        }

    }
}

using TalriRo;
using WelteRex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using PrineVo.Controls.Attachment;
using RestSharp;
using System.Net;
using Newtonsoft.Json;
using NLog;
using File = System.IO.File;
using Path = System.IO.Path;

namespace PrineVo {
    /// <summary>
    /// In remote mode, files go to the file service and a local copy is kept for fast display.
    /// Otherwise, files are saved to the shared and local folders through FileSyncs and recorded in
    /// sys_Attachment.
    /// </summary>
    public class AttachmentFactory {

        private static Logger log = LogManager.GetLogger("AttachmentFactory");

        static readonly List<string> SupportPaths = new List<string>() { "Task" };

        /// <summary>
        /// Nếu là file remote thì trả về URL trên server, ngược lại trả về đường dẫn file local
        /// </summary>
        public static string BuildAbsolutePath(AttachmentInfo item) {
            if (item == null) return "";
            if (IsRemote(item)) return string.Format("{0}/upload/{1}", BASE_URL, item.RelativePath);
            return BuildAttachmentFile(item.RelativePath);
        }


        static readonly string BASE_URL = "https://api.files.example";
        static readonly string FILE_URL = "/File/TaskAttachment";
        static readonly RestClient client = new RestClient(BASE_URL);

        static readonly string FolderHangHoa = "Items";
        static readonly string FolderKhachHang = "Customers";
        static readonly string FolderAttachment = "Attachments";

        /// <summary>
        /// Đường dẫn tới file hóa đơn điện tử trên <b>máy khách</b>
        /// </summary>
        public static string BuildEInvoiceFile(string fileName) {
            return Path.Combine(ThamSoHeThong.LocalImageRoot, FolderAttachment, "einvoices", fileName);
        }

        /// <summary>
        /// Đường dẫn tới file trong đường dẫn máy tính/ đường dẫn thư mục chia sẻ
        /// </summary>
        public static string BuildAttachmentFile(string path) {
            return BuildFilePath(FolderAttachment, path);
        }

        public static bool IsRemote(AttachmentInfo item) {
            return item != null && ThamSoHeThong.IsRemoteFile && IsRemotePath(item);
        }

        private static bool IsRemotePath(AttachmentInfo item) {
            if (item == null) return false;
            // Counts as remote if ID2 is in SupportPaths or RelativePath starts with the current
            // database name. IsRemote also requires remote mode to be on.
            return (SupportPaths.Contains(item.ID2) || (item.RelativePath != null && item.RelativePath.StartsWith(DbConfig.Database)));
        }

        /// <summary>
        /// Mở hộp thoại chọn file
        /// </summary>
        public static void Show(Action<string> onOK) {
            // show open file dialog
            OpenFileDialog ofd = new OpenFileDialog();

            // onOK runs only when the user confirms. A null callback is ignored.
            if (ofd.ShowDialog() == DialogResult.OK) {
                if (onOK == null) return;
                onOK.Invoke(ofd.FileName);
            }
        }

        /// <summary>
        /// Thêm đường dẫn và copy file đến /file
        /// </summary>
        public static AttachmentInfo Add(string fileName, string ID1 = "", string ID2 = "") {
            // Nếu trong mode remote file, copy file đến remote
            if (ThamSoHeThong.IsRemoteFile) {
                // Remote mode returns here, so this method adds no sys_Attachment row itself in
                // that case.
                return RemoteUpload(fileName, ID1, ID2);
            }

            // Local file save info in sql table
            AttachmentInfo info = AttachmentInfo.Build(fileName, ID1, ID2);
            string sharedFolder = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderAttachment);
            string localFolder = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderAttachment);

            // The file is copied before the row is saved. The new row is filled by info.Update
            // only after it has been added to the table.
            FileSyncs.SaveFile(sharedFolder, localFolder, fileName, info.RelativePath);

            var dt = Fetch(ID1, ID2);
            DataRow row = dt.NewRow();
            dt.Rows.Add(row);
            info.Update(row);

            Db.QueryUpdateTable("select * from sys_Attachment", dt);

            return info;
        }


        /// <summary>
        /// Thêm ảnh hàng hóa
        /// </summary>
        public static AttachmentInfo AddHangHoa(string fileName, string ID1) {
            string ID2 = "HangHoa";
            // The local branch keeps this info and only sets AbsolutePath. The remote branch
            // replaces it with the upload result.
            AttachmentInfo info = AttachmentInfo.BuildImage(fileName, ID1, ID2);

            if (ThamSoHeThong.IsRemoteFile) {
                info = RemoteUpload(fileName, ID1, ID2);
                // Copy file upload từ ảnh temp sang item image, để đẩy nhanh hiển thị
                var hangHoaImageFile = BuildHangHoaImageFile(ID1);
                // The uploaded copy is also placed at the item image path, so GetHangHoaPath finds
                // it locally without downloading.
                TalriRo.Utils.File.Copy(info.AbsolutePath, hangHoaImageFile);
                return info;
            } else {
                // Lưu file vào thư mục ảnh hàng hóa
                string sharedFolder = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderHangHoa);
                string localFolder = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderHangHoa);
                // The saved file is named after ID1, so each item has a single image file.
                string absoluteFile = FileSyncs.SaveFile(sharedFolder, localFolder, fileName, ID1);
                info.AbsolutePath = absoluteFile;
            }

            return info;
        }

        /// <summary>
        /// Lưu file ảnh khách hàng vào thư mục shared + local, trả về đường dẫn file
        /// </summary>
        public static string SaveKhachHangImageFile(string srcFilePath, string newFileName) {
            string sharedFolder = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderKhachHang);
            string localFolder = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderKhachHang);
            return FileSyncs.SaveFile(sharedFolder, localFolder, srcFilePath, newFileName);
        }

        /// <summary>
        /// Trả về file ảnh đầy đủ đính kèm theo đường dẫn được lưu trên database
        /// </summary>
        public static string BuildKhachHangImageFile(string path) {
            return BuildFilePath(FolderKhachHang, path);
        }

        // ==================== Ảnh đại diện người dùng phần mềm ====================
        // Mỗi user một ảnh riêng; lưu ở cả shared + local
        static readonly string FolderUser = "Users";

        /// <summary>Lưu file ảnh đại diện vào thư mục Users</summary>
        public static string SaveUserAvatarFile(string srcFilePath, string fileName) {
            string sharedFolder = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderUser);
            string localFolder = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderUser);
            return FileSyncs.SaveFile(sharedFolder, localFolder, srcFilePath, fileName);
        }

        /// <summary>Đường dẫn file ảnh đại diện trong thư mục Users</summary>
        public static string BuildUserAvatarFile(string fileName) {
            return BuildFilePath(FolderUser, fileName);
        }

        public static void DeleteUserAvatarFile(string fileName) {
            // Both the local and the shared copy are removed. A missing file is simply skipped.
            string[] candidates = {
                Path.Combine(ThamSoHeThong.LocalImageRoot, FolderUser, fileName),
                Path.Combine(ThamSoHeThong.SharedImageRoot, FolderUser, fileName)
            };
            foreach (string path in candidates) {
                if (File.Exists(path)) File.Delete(path);
            }
        }

        /// <summary>
        /// Trả về đường dẫn file ảnh của mặt hàng
        /// <para>Ở chế độ remote, nếu chưa có ảnh trên máy thì lấy và copy file về thư mục local</para>
        /// </summary>
        public static string GetHangHoaPath(string imageKey, bool silent = false) {
            string dstFile = BuildHangHoaImageFile(imageKey);
            // In local mode the path is returned without checking that the file exists.
            if (!ThamSoHeThong.IsRemoteFile) {
                return dstFile;
            }

            // Nếu file ảnh đã tải về: trả về
            if (File.Exists(dstFile)) {
                return dstFile;
            }

            // Nếu chưa có trong sys_Attachment thì trả về null
            var dt = Db.QueryReturnTable(
                "select TOP 1 RelativePath from sys_Attachment" +
                " where ID1=@ID1 order by ID desc",
                "@ID1", SqlDbType.NVarChar, imageKey);
            if (dt.Rows.Count <= 0) {
                return null;
            }

            var info = AttachmentInfo.Build(dt.Rows[0]);
            string srcFile = BuildAttachmentFile(info.RelativePath); // Đường dẫn nếu đã tải về ảnh gốc trong thư mục attachments
            if (!File.Exists(srcFile)) {
                // Tải file về
                try {
                    // The original is not in the attachments folder, so it is downloaded straight
                    // to the item image path.
                    DownloadFile(info.AbsolutePath, dstFile);
                } catch (Exception ex) {
                    // Server không còn file (hoặc lỗi mạng): khi silent thì không làm phiền người dùng.
                    if (silent) {
                        log.Warn("Không tải được ảnh {0} ({1}): {2}", imageKey, info.FileName, ex.Message);
                        return null;
                    }
                    // Without silent, the user sees a warning and execution continues to the copy
                    // below.
                    Views.Msg.Warning($"Không tìm thấy tập tin {info.FileName}: \r\n{ex.Message}", null);
                }
            }

            // Copy file ảnh gốc vào thư mục item.
            TalriRo.Utils.File.Copy(srcFile, dstFile);
            return dstFile;
        }

        /// <summary>
        /// Tải file từ URL về đường dẫn local
        /// </summary>
        public static void DownloadFile(string remoteUrl, string localFile) {
            var localFileInfo = new System.IO.FileInfo(localFile);
            // WebClient.DownloadFile does not create folders, so the target folder is created
            // first.
            TalriRo.Utils.File.CreateDirectory(localFileInfo.Directory.FullName);

            using (WebClient webclient = new WebClient()) {
                webclient.DownloadFile(remoteUrl, localFile);
            }
        }

        /// <summary>
        /// Đường dẫn file ảnh hàng hóa
        /// </summary>
        public static string BuildHangHoaImageFile(string path) {
            return BuildFilePath(FolderHangHoa, path);
        }

        private static string BuildFilePath(string folder, string fileName) {
            string localPath = Path.Combine(ThamSoHeThong.LocalImageRoot, folder, fileName);
            // In remote mode the local cache path is always returned. In local mode, the shared
            // path is returned when there is no local copy, even if the shared file does not exist
            // either.
            if (ThamSoHeThong.IsRemoteFile) {
                return localPath;
            }

            if (!File.Exists(localPath)) {
                localPath = Path.Combine(ThamSoHeThong.SharedImageRoot, folder, fileName);
            }

            return localPath;
        }

        /// <summary>
        /// Load bảng attachment theo ID1 (và ID2 nếu có) từ database.
        /// </summary>
        public static DataTable Fetch(string ID1, string ID2) {
            string query;
            DataTable dbTable;

            // An empty ID2 matches every ID2 for this ID1.
            if (string.IsNullOrEmpty(ID2)) {
                query = "select * from sys_Attachment where ID1=@ID1";
                dbTable = Db.QueryReturnTable(query,
                    "@ID1", SqlDbType.NVarChar, ID1);
            } else {
                query = "select * from sys_Attachment where ID1=@ID1 and ID2=@ID2";
                dbTable = Db.QueryReturnTable(query,
                    "@ID1", SqlDbType.NVarChar, ID1,
                    "@ID2", SqlDbType.NVarChar, ID2);
            }

            return dbTable;
        }

        /// <summary>
        /// Upload file lên server, copy file về thư mục attachment local
        /// </summary>
        public static AttachmentInfo RemoteUpload(string fileName, string ID1, string ID2) {
            RestRequest request = new RestRequest(FILE_URL, Method.POST);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
            request.AddHeader("X-Requested-WithCols", "XMLHttpRequest");
            request.AddHeader("X-Db-Path", DbConfig.Database);
            request.AddHeader("X-Db-Key", ThamSoHeThong.X_Db_Key);
            request.AddHeader("X-Db-User", CurrentUser.User);

            // Sent as multipart form data carrying ID1, ID2 and the file.
            request.AlwaysMultipartFormData = true;
            request.AddParameter("ID1", ID1);
            request.AddParameter("ID2", ID2);
            request.AddFile("Serenity_ImageUploadEditor", fileName);

            var response = client.Execute(request);
            if (!response.IsSuccessful) {
                throw new InvalidOperationException("Upload failed: " + response.StatusCode, response.ErrorException);
            }

            // The response is read as a flat JSON object of strings. If "TemporaryFile" is absent,
            // the upload is treated as failed.
            var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(response.Content);
            string TemporaryFile = null;
            if (result == null || !result.TryGetValue("TemporaryFile", out TemporaryFile) || string.IsNullOrEmpty(TemporaryFile)) {
                throw new InvalidOperationException("Upload response has no TemporaryFile");
            }

            // Copy file to local attachment folder, fast display
            string absoluteFile = BuildAttachmentFile(TemporaryFile);

            TalriRo.Utils.File.Copy(fileName, absoluteFile);

            var info = AttachmentInfo.BuildImage(absoluteFile, ID1, ID2);
            info.RelativePath = TemporaryFile;
            info.AbsolutePath = absoluteFile;
            return info;
        }

        public static void RemoteDelete(AttachmentInfo attachment) {
            // Attachments that are not remote are left alone.
            if (!IsRemote(attachment)) return;
            RemoteDelete(attachment.RelativePath);
        }

        /// <summary>
        /// Xóa file trên server và file local
        /// </summary>
        private static void RemoteDelete(string relativePath) {
            try {
                RestRequest request = new RestRequest(FILE_URL + "/" + relativePath, Method.DELETE);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
                request.AddHeader("X-Requested-WithCols", "XMLHttpRequest");
                request.AddHeader("X-Db-Path", DbConfig.Database);
                request.AddHeader("X-Db-Key", ThamSoHeThong.X_Db_Key);
                request.AddHeader("X-Db-User", CurrentUser.User);

                var response = client.Execute(request);

                // The local copy is deleted whatever the server answered. Any exception is logged
                // and not rethrown.
                string absoluteFile = BuildAttachmentFile(relativePath);
                TalriRo.Utils.File.Delete(absoluteFile);

            } catch (Exception ex) {
                log.Error("Failed to delete {0}", ex.Message);
            }
        }

        public static void Delete(long ID) {

            string query = "delete from sys_Attachment where ID=@ID";
            Db.ExecNonQuery(query,
                "@ID", SqlDbType.BigInt, ID);
        }

        /// <summary>
        /// Upload lên server các ảnh hàng hóa chưa có đường dẫn remote
        /// </summary>
        public static void MigrateHangHoa() {
            // Runs only in remote mode. Failures are logged so the caller goes on.
            if (!ThamSoHeThong.IsRemoteFile) return;

            try {
                var dt = Db.FetchTable(
                     "select * from sys_Attachment where ID2='HangHoa' and isnull(RelativePath,'')=''");
                if (dt.Rows.Count > 0) {
                    MigrateUploads(dt);
                }
            } catch (Exception ex) {
                log.Error("Failed to migrate {0}", ex.Message);
            }
        }

        private static void MigrateUploads(DataTable dt) {
            foreach (DataRow row in dt.Rows) {
                var info = AttachmentInfo.Build(row);
                string hangHoaImageFile = BuildHangHoaImageFile(info.ID1);

                var fileInfo = new System.IO.FileInfo(hangHoaImageFile);
                // Upload & Clear old ID, if there has file
                if (string.IsNullOrEmpty(info.RelativePath) && fileInfo.Exists) {
                    info = RemoteUpload(hangHoaImageFile, info.ID1, info.ID2);
                    var status = fileInfo.Length;

                    // The rows with an empty path for this item are dropped. The remaining rows
                    // for ID1 get Status set to the file size in bytes, e.g. 20480 for a 20 KB
                    // image, and ID2 'HangHoa'.
                    string deleteQuery = "delete from sys_Attachment where ID1=@ID1 and isnull(RelativePath,'')=''";
                    Db.ExecNonQuery(deleteQuery,
                        "@ID1", SqlDbType.NVarChar, info.ID1);

                    string updateQuery = "update sys_Attachment set Status=@Status,ID2='HangHoa' where ID1=@ID1";
                    Db.ExecNonQuery(updateQuery,
                        "@ID1", SqlDbType.NVarChar, info.ID1,
                        "@Status", SqlDbType.Int, status);
                }
            }
        }

        static int processing = 0;

        /// <summary>
        /// Download images for items
        /// </summary>
        public static void MigrateDownloads() {
            if (!ThamSoHeThong.IsRemoteFile) return;

            // Bỏ qua nếu đang chạy
            if (processing > 0) return;
            System.Threading.Interlocked.Increment(ref processing);

            Action asyncAction = () => {
                try {
                    DoDownloads();
                } finally {
                    // Decrementing in finally means a failed run does not block later ones.
                    System.Threading.Interlocked.Decrement(ref processing);
                }
            };
            TalriRo.Utils.Run(asyncAction);
        }

        private static void DoDownloads() {
            // Only item images that already have a server path are fetched.
            var dt = Db.FetchTable("select ID1,RelativePath,CreatedDate from sys_Attachment WHERE ID2='HangHoa' and isnull(RelativePath,'') <> ''");
            foreach (DataRow row in dt.Rows) {
                var info = AttachmentInfo.Build(row);
                string hangHoaImageFile = BuildHangHoaImageFile(info.ID1);
                // Images already cached are skipped. Originals found in the attachments folder are
                // copied without using the network.
                if (!File.Exists(hangHoaImageFile)) {
                    string srcFile = BuildAttachmentFile(info.RelativePath);
                    // Ảnh đã có trong thư mục attachments: copy trực tiếp
                    if (File.Exists(srcFile)) {
                        TalriRo.Utils.File.Copy(srcFile, hangHoaImageFile);
                        continue;
                    }
                    var fileInfo = new System.IO.FileInfo(hangHoaImageFile);
                    TalriRo.Utils.File.CreateDirectory(fileInfo.Directory.FullName);
                    try {
                        using (WebClient webclient = new WebClient()) {
                            webclient.DownloadFile(info.AbsolutePath, hangHoaImageFile);
                        }
                        TalriRo.Utils.File.Copy(srcFile, hangHoaImageFile);
                    } catch (Exception ex) {
                        // A failed download is logged and the loop moves on to the next item.
                        log.Error("[{0}] Download error: {1}", info.ID1, ex.Message);
                    }
                }
            }
        }
    }
}

/*
 * Stores and fetches file attachments and item or customer images, and records attachment rows in
 * the sys_Attachment table. ThamSoHeThong.IsRemoteFile picks the route. When it is set, files go
 * through RemoteUpload and RemoteDelete on the shared RestClient, and a copy is kept under
 * LocalImageRoot. Otherwise FileSyncs saves files into the shared and local image roots, and
 * BuildFilePath decides which of the two to read from. The Migrate methods move item images
 * between per-item files and uploaded attachments, and MigrateDownloads runs in the background,
 * using the processing counter to avoid starting while a run is under way.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Newtonsoft.Json;
using NLog;
using RestSharp;
using TalriRo;
using WelteRex;
using PrineVo.Controls.Attachment;
using File = TalriRo.Utils.File;

namespace PrineVo
{
	public class AttachmentFactory
	{
		private static Logger log = LogManager.GetLogger("AttachmentFactory");
		/// <summary>
		/// Attachments whose ID2 is listed here count as remote whatever their RelativePath.
		/// </summary>
		private static readonly List<string> SupportPaths = new List<string> { "Task" };
		private static readonly string BASE_URL = "https://api.attachments.example";
		private static readonly string FILE_URL = "/File/TaskAttachment";
		/// <summary>
		/// One client for all upload and delete requests, rooted at BASE_URL.
		/// </summary>
		private static readonly RestClient client = new RestClient(BASE_URL);
		private static readonly string FolderHangHoa = "Items";
		private static readonly string FolderKhachHang = "Customers";
		private static readonly string FolderAttachment = "Attachments";
		/// <summary>
		/// Count of running MigrateDownloads jobs, changed only through Interlocked.
		/// </summary>
		private static int processing = 0;

		/// <summary>
		/// A null item gives an empty string. Remote items map to the upload URL under BASE_URL,
		/// and all others map to a file path from BuildAttachmentFile.
		/// </summary>
		public static string BuildAbsolutePath (AttachmentInfo item) {
			if (item == null) return "";
			if (IsRemote(item))
                return $"{BASE_URL}/upload/{item.RelativePath}";
			return BuildAttachmentFile(item.RelativePath);
		}

		public static string BuildEInvoiceFile(string fileName) => Path.Combine(ThamSoHeThong.LocalImageRoot, FolderAttachment, "einvoices", fileName);

		public static string BuildAttachmentFile (string path) => BuildFilePath(FolderAttachment, path);

		/// <summary>
		/// Needs both the global remote flag and a remote-looking item: an ID2 listed in
		/// SupportPaths, or a RelativePath that starts with the database name.
		/// </summary>
		public static bool IsRemote(AttachmentInfo item) {
			return item != null && ThamSoHeThong.IsRemoteFile && IsRemotePath(item);
		}

		private static bool IsRemotePath (AttachmentInfo item) {
			if (item == null) return false;
			return SupportPaths.Contains(item.ID2) || item.RelativePath is {} && item.RelativePath.StartsWith(DbConfig.Database);
		}

		/// <summary>
		/// onOK runs only when the user confirms the dialog; cancelling does nothing.
		/// </summary>
		public static void Show(Action<string> onOK) {
			var dlg = new OpenFileDialog();
			if(dlg.ShowDialog() == DialogResult.OK) {
				onOK?.Invoke(dlg.FileName);
			}
		}

		/// <summary>
		/// In remote mode this returns RemoteUpload's result and writes no row here. Otherwise it
		/// saves the file through FileSyncs under the relative path, then adds one row to
		/// sys_Attachment.
		/// </summary>
		public static AttachmentInfo Add(string fileName, string ID1 = "", string ID2 = "") {
			if (ThamSoHeThong.IsRemoteFile) {
				return RemoteUpload(fileName, ID1, ID2);
			}
			var info = AttachmentInfo.Build(fileName, ID1, ID2);
			var sharedFolder = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderAttachment);
			var localFolder = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderAttachment);
			FileSyncs.SaveFile(sharedFolder, localFolder, fileName, info.RelativePath);
			// Loading the existing rows gives a table with the sys_Attachment schema, so NewRow
			// has every column that info.Update fills.
			var dt = Fetch(ID1, ID2);
			var newRow = dt.NewRow();
			dt.Rows.Add(newRow);
			info.Update(newRow);
			Db.QueryUpdateTable("select * from sys_Attachment", dt);
			return info;
		}

		// New Path Files
		public static AttachmentInfo AddHangHoa (string fileName, string ID1) {
			var ID2 = "HangHoa";
			var info = AttachmentInfo.BuildImage(fileName, ID1, ID2);
			if (ThamSoHeThong.IsRemoteFile) {
				info = RemoteUpload(fileName, ID1, ID2);
				var imageFile = BuildHangHoaImageFile(ID1);
				File.Copy(info.AbsolutePath, imageFile);
			} else {
				var sharedFolder = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderHangHoa);
				var localFolder = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderHangHoa);
				var file = FileSyncs.SaveFile(sharedFolder, localFolder, fileName, ID1);
				info.AbsolutePath = file;
			}
			return info;
		}

		/// <summary>
		/// Returns whatever path FileSyncs.SaveFile gives back for the new customer image.
		/// </summary>
		public static string SaveKhachHangImageFile(string srcFilePath, string newFileName) {
			var sharedFolder = Path.Combine(ThamSoHeThong.SharedImageRoot, FolderKhachHang);
			var localFolder = Path.Combine(ThamSoHeThong.LocalImageRoot, FolderKhachHang);
			return FileSyncs.SaveFile(sharedFolder, localFolder, srcFilePath, newFileName);
		}

		public static string BuildKhachHangImageFile (string path) => BuildFilePath(FolderKhachHang, path);

		/// <summary>
		/// Local mode returns the resolved path without checking that the file exists. Remote mode
		/// returns an existing local copy if there is one. Otherwise it looks up the newest
		/// sys_Attachment row for the key (highest ID) and returns null when there is none.
		/// </summary>
		public static string GetHangHoaPath (string imageKey) {
			var newFile = BuildHangHoaImageFile(imageKey);
			if (!ThamSoHeThong.IsRemoteFile) return newFile;
			if(System.IO.File.Exists(newFile)) return newFile;
			// Download file
			var dt = Db.QueryReturnTable(
				"select TOP 1 RelativePath from sys_Attachment where ID1=@ID1 order by ID desc", "@ID1", SqlDbType.NVarChar, imageKey);
			if (dt.Rows.Count <= 0) return null;
			var info = AttachmentInfo.Build(dt.Rows[0]);
			var checkFile = BuildAttachmentFile(info.RelativePath);
			if(!System.IO.File.Exists(checkFile)) {
				try
				{
					DownloadFile(info.AbsolutePath, newFile);
				}
				catch(Exception ex)
				{		
					// A failed download shows a warning instead of throwing, and the method goes
					// on.
					Views.Msg.Warning("Không tìm thấy tập tin " + info.FileName + ": \r\n" + ex.Message);
				}
			}
			File.Copy(checkFile, newFile);
			return newFile;
		}

		/// <summary>
		/// Creates the target folder first so that WebClient has a directory to write the file
		/// into.
		/// </summary>
		public static void DownloadFile (string remoteUrl, string localFile) {
			var localFI = new FileInfo(localFile);
			File.CreateDirectory(localFI.Directory.FullName);

			using (var client = new WebClient()) {
				client.DownloadFile(remoteUrl, localFile);
			}
		}

		private static string BuildHangHoaImageFile (string path) => BuildFilePath(FolderHangHoa, path);

		/// <summary>
		/// Remote mode always uses the local root. Otherwise the local copy is preferred, and the
		/// shared root is used when the local file is missing. For example, a missing
		/// LocalImageRoot\Items\A1 gives SharedImageRoot\Items\A1. The fallback path itself is not
		/// checked for existence.
		/// </summary>
		private static string BuildFilePath (string folder, string fileName) {
			var localPath = Path.Combine(ThamSoHeThong.LocalImageRoot, folder, fileName);
			if (ThamSoHeThong.IsRemoteFile) return localPath;
			// Nếu ko tồn tại localPath, lấy từ shared
			if(!System.IO.File.Exists(localPath)) {
				localPath = Path.Combine(ThamSoHeThong.SharedImageRoot, folder, fileName);
			}
			return localPath;
		}

		/// <summary>
		/// A null or empty ID2 matches on ID1 alone.
		/// </summary>
		public static DataTable Fetch(string ID1, string ID2) {
			if (string.IsNullOrEmpty (ID2)) {
				return Db.QueryReturnTable(
					"select * from sys_Attachment where ID1=@ID1", "@ID1", SqlDbType.NVarChar, ID1);
			}
			return Db.QueryReturnTable(
				"select * from sys_Attachment where ID1=@ID1 and ID2=@ID2",
				"@ID1", SqlDbType.NVarChar, ID1, "@ID2", SqlDbType.NVarChar, ID2);
		}

		/// <summary>
		/// Sends the file as multipart form data together with ID1, ID2 and the database headers,
		/// and a status that is not successful throws with the status code. The JSON reply must
		/// contain TemporaryFile, which becomes RelativePath. A local copy is then placed at the
		/// attachment path built from that value.
		/// </summary>
		public static AttachmentInfo RemoteUpload(string fileName, string ID1, string ID2) {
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
			if (!response.IsSuccessful) throw new InvalidOperationException("Upload failed: " + response.StatusCode, response.ErrorException);
			var res = JsonConvert.DeserializeObject<Dictionary<string,string>>(response.Content);
			string relativePath = null;
			if (res == null || !res.TryGetValue("TemporaryFile", out relativePath) || string.IsNullOrEmpty(relativePath)) throw new InvalidOperationException("Upload response has no TemporaryFile");

			var localFile = BuildAttachmentFile(relativePath);
			File.Copy(fileName, localFile);

			var item = AttachmentInfo.BuildImage(localFile, ID1, ID2);
			item.RelativePath = relativePath;
			item.AbsolutePath = localFile;
			return item;
		}

		/// <summary>
		/// Does nothing for attachments that IsRemote does not accept.
		/// </summary>
		public static void RemoteDelete (AttachmentInfo attachment) {
			if(!IsRemote(attachment)) return;
			RemoteDelete(attachment.RelativePath);
		}

		/// <summary>
		/// Every exception, whether from the request or from the local delete, is logged and
		/// swallowed, so callers never see a failure. The local copy is deleted whatever status the
		/// server returns.
		/// </summary>
		private static void RemoteDelete(string relativePath) {
            try
            {
                var request = new RestRequest($"{FILE_URL}/{relativePath}", Method.DELETE);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("Accept", "application/json, text/javascript, */*; q=0.01");
                request.AddHeader("X-Requested-WithCols", "XMLHttpRequest");
                request.AddHeader("X-Db-Path", DbConfig.Database);
                request.AddHeader("X-Db-Key", ThamSoHeThong.X_Db_Key);
                request.AddHeader("X-Db-User", CurrentUser.User);

                IRestResponse response = client.Execute(request);
                // Deleting local file
                var localFile = BuildAttachmentFile(relativePath);
                File.Delete(localFile);
            }
            catch(Exception ex) {
                log.Error("Failed to delete {0}", ex.Message);
            }
		}

		/// <summary>
		/// Removes only the database row; no file is touched.
		/// </summary>
		public static void Delete (long ID) {
			string sql = "delete from sys_Attachment where ID=@ID";
			Db.ExecNonQuery(sql, "@ID", SqlDbType.BigInt, ID);
		}

		// Old version, Copy file to remote server
		public static void MigrateHangHoa () {
			// Runs only in remote mode. It uploads item images whose rows have no RelativePath
			// yet. An exception is logged, and it ends processing of the remaining rows.
			if (!ThamSoHeThong.IsRemoteFile) return;

			try
			{
				var dt = Db.FetchTable("select * from sys_Attachment where ID2='HangHoa' and isnull(RelativePath,'')=''");
				if (dt.Rows.Count > 0)
					MigrateUploads(dt);
			}
			catch (Exception ex)
			{
				log.Error("Failed to migrate {0}", ex.Message);
			}
		}

		/// <summary>
		/// For each row that has a local image file: upload it, delete that ID1's rows that lack a
		/// RelativePath, then store the file size in Status and set ID2 on every remaining row of
		/// that ID1.
		/// </summary>
		private static void MigrateUploads (DataTable dt) {
			foreach (DataRow row in dt.Rows) {
				var item = AttachmentInfo.Build (row);
				var imageFile = BuildHangHoaImageFile (item.ID1);
				var fileInfo = new FileInfo(imageFile);
				if (string.IsNullOrEmpty(item.RelativePath) && fileInfo.Exists)
				{
					item = RemoteUpload(imageFile, item.ID1, item.ID2);
					var fileSize = fileInfo.Length;
					var sql = "delete from sys_Attachment where ID1=@ID1 and isnull(RelativePath,'')=''";
					Db.ExecNonQuery(sql, "@ID1", SqlDbType.NVarChar, item.ID1);
					sql = "update sys_Attachment set Status=@Status,ID2='HangHoa' where ID1=@ID1";
					Db.ExecNonQuery(sql, "@ID1", SqlDbType.NVarChar, item.ID1, "@Status", SqlDbType.Int, fileSize);
				}
			}
		}

		/// <summary>
		/// Returns at once when remote mode is off or a run is already counted; otherwise it counts
		/// itself and works on a background task, and the finally block always lowers the counter.
		/// </summary>
		public static void MigrateDownloads () {
			if (!ThamSoHeThong.IsRemoteFile) return;
			if (processing > 0) return;
			System.Threading.Interlocked.Increment(ref processing);
			TalriRo.Utils.Run(() => {
				try {
					DoDownloads();
				}
				finally {
					System.Threading.Interlocked.Decrement(ref processing);
				}
			});
		}

		/// <summary>
		/// For each uploaded item image: skip it when the item file exists, copy from the
		/// attachment copy when that exists, and otherwise download AbsolutePath into the item
		/// file. Errors are logged per row, so the loop goes on.
		/// </summary>
		private static void DoDownloads () {
			var dt = Db.FetchTable("select ID1,RelativePath,CreatedDate from sys_Attachment WHERE ID2='HangHoa' and isnull(RelativePath,'') <> ''");
			foreach (DataRow row in dt.Rows) {
				var item = AttachmentInfo.Build(row);
				var newFile = BuildHangHoaImageFile(item.ID1);
				if(System.IO.File.Exists(newFile)) continue;

				var oldFile = BuildAttachmentFile(item.RelativePath);
				if(System.IO.File.Exists(oldFile)) {
					File.Copy(oldFile, newFile);
					continue;
				}

				var fi = new FileInfo(newFile);
				File.CreateDirectory(fi.Directory.FullName);
				try {
					using (var client = new WebClient()) {
						client.DownloadFile(item.AbsolutePath, newFile);
					}
					File.Copy(oldFile, newFile);
				}
				catch (Exception ex) {
					log.Error("[{0}] Download error: {1}", item.ID1, ex.Message);
				}
			}
		}
	}
}

/*
 * Wraps the Drive v3 REST files endpoint for lookups, folder creation, paged listing, resumable
 * upload, download and trashing, and turns each JSON file resource into a DriveItem through Parse.
 * Metadata calls go through Call, which gets a token from the injected provider and repeats once
 * with a forced refresh on 401. Download and Upload run their own loops of up to four attempts
 * that also retry network failures and statuses GoogleHttp.IsTransient accepts. One
 * CancellationToken is checked between attempts and between copied chunks, and Ensure turns any
 * unsuccessful response into a GoogleApiException carrying status and body.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace EvteRo.Crm.QuanLyFile.GoogleDrive
{
    /// <summary>
    /// Flattened metadata for one Drive item, built by GoogleDriveApi.Parse; Size is 0 and
    /// ModifiedUtc is DateTime.MinValue when the response lacks those fields or they cannot be
    /// parsed.
    /// </summary>
    public class DriveItem
    {
        public const string FolderMime = "application/vnd.google-apps.folder";

        public string Id { get; set; }
        public string Name { get; set; }
        public string MimeType { get; set; }
        public string Md5 { get; set; }
        public long Size { get; set; }
        public DateTime ModifiedUtc { get; set; }

        /// <summary>
        /// Folders share the application/vnd.google-apps. prefix with native documents, which is
        /// why IsGoogleNative excludes them first; a null MimeType makes both properties false.
        /// </summary>
        public bool IsFolder { get { return MimeType == FolderMime; } }
        /// <summary>Google Docs/Sheets/Slides…: không có nội dung nhị phân, chỉ xuất được.</summary>
        public bool IsGoogleNative { get { return !IsFolder && MimeType != null && MimeType.StartsWith("application/vnd.google-apps.", StringComparison.Ordinal); } }
    }

    /// <summary>Gọi Drive API v3 qua REST. Mọi lời gọi đều tự gắn Bearer token, tự làm mới khi hết hạn.</summary>
    public class GoogleDriveApi : IDriveStore
    {
        private const string Api = "https://www.googleapis.com/drive/v3/files";
        private const string UploadApi = "https://www.googleapis.com/upload/drive/v3/files";
        /// <summary>
        /// Requested on every metadata call so Parse always sees the same properties; trashed is
        /// read only by GetItem, because the list queries already filter with trashed = false.
        /// </summary>
        private const string Fields = "id,name,mimeType,md5Checksum,size,modifiedTime,trashed";
        /// <summary>
        /// 30 × 60 × 1000 = 1,800,000 ms, i.e. 30 minutes, used only for the download request and
        /// the upload-body PUT.
        /// </summary>
        private const int TransferTimeoutMs = 30 * 60 * 1000;

        private readonly Func<bool, string> tokenProvider; // tham số: buộc làm mới
        private readonly CancellationToken ct;
        /// <summary>
        /// Set when a Download attempt ends in 401 so the next attempt asks for a forced refresh,
        /// and cleared right after each request is created; it is unsynchronized per-instance state
        /// shared by every Download call on the instance.
        /// </summary>
        private bool lastWasUnauthorized;

        public GoogleDriveApi(Func<bool, string> tokenProvider, CancellationToken ct)
        {
            this.tokenProvider = tokenProvider;
            this.ct = ct;
        }

        #region Truy vấn

        /// <summary>
        /// Returns null for an empty id, for 404 and for an item whose trashed flag is true, so
        /// callers treat missing and trashed alike; any other failure status throws through Ensure.
        /// </summary>
        public DriveItem GetItem(string id)
        {
            if (string.IsNullOrEmpty(id)) return null;
            var resp = Call("GET", Api + "/" + Uri.EscapeDataString(id) + "?fields=" + Fields, null);
            if (resp.Status == 404) return null;
            Ensure(resp, "Không đọc được thông tin file trên Drive");
            var jo = JObject.Parse(resp.Body);
            return ((bool?)jo["trashed"]).GetValueOrDefault() ? null : Parse(jo);
        }

        /// <summary>Tìm thư mục con theo tên. Trả null nếu chưa có.</summary>
        public DriveItem FindFolder(string name, string parentId)
        {
            var q = "name = '" + EscapeQuery(name) + "' and mimeType = '" + DriveItem.FolderMime +
                    "' and '" + EscapeQuery(parentId) + "' in parents and trashed = false";
            var resp = Call("GET", Api + "?pageSize=10&spaces=drive&fields=files(" + Fields + ")&q=" + Uri.EscapeDataString(q), null);
            Ensure(resp, "Không tìm được thư mục trên Drive");
            var files = JObject.Parse(resp.Body)["files"] as JArray;
            // When several folders share the name, the first one Drive returns out of at most 10
            // is used; no ordering is requested.
            return files == null || files.Count == 0 ? null : Parse((JObject)files[0]);
        }

        /// <summary>
        /// Creates a new folder even if one with that name exists, because nothing here checks
        /// first; callers try FindFolder before this.
        /// </summary>
        public DriveItem CreateFolder(string name, string parentId)
        {
            var body = new JObject
            {
                ["name"] = name,
                ["mimeType"] = DriveItem.FolderMime,
                ["parents"] = new JArray(parentId)
            };
            var resp = Call("POST", Api + "?fields=" + Fields, body.ToString());
            Ensure(resp, "Không tạo được thư mục \"" + name + "\" trên Drive");
            return Parse(JObject.Parse(resp.Body));
        }

        /// <summary>Liệt kê toàn bộ con trực tiếp (phân trang). Chỉ trả file chưa vào thùng rác.</summary>
        public List<DriveItem> ListChildren(string folderId)
        {
            var result = new List<DriveItem>();
            string pageToken = null;
            var q = "'" + EscapeQuery(folderId) + "' in parents and trashed = false";
            do
            {
                var url = Api + "?pageSize=1000&spaces=drive&fields=nextPageToken,files(" + Fields + ")&q=" + Uri.EscapeDataString(q) +
                          (pageToken == null ? "" : "&pageToken=" + Uri.EscapeDataString(pageToken));
                var resp = Call("GET", url, null);
                Ensure(resp, "Không đọc được danh sách file trên Drive");
                var jo = JObject.Parse(resp.Body);
                var files = jo["files"] as JArray;
                if (files != null)
                {
                    foreach (JObject f in files) result.Add(Parse(f));
                }
                // An absent or empty token ends the loop, so a folder with 2,500 children takes at
                // least three requests (1000 + 1000 + 500).
                pageToken = jo["nextPageToken"] == null ? null : jo["nextPageToken"].Value<string>();
            } while (!string.IsNullOrEmpty(pageToken));
            return result;
        }

        #endregion

        #region Tải lên / tải về

        /// <summary>Tải lên file MỚI (POST, uploadType=resumable). Trả metadata của file vừa tạo.</summary>
        public DriveItem UploadNew(string localPath, string name, string parentId)
        {
            var body = new JObject
            {
                ["name"] = name,
                ["parents"] = new JArray(parentId)
            };
            return Upload("POST", UploadApi + "?uploadType=resumable&fields=" + Fields, body.ToString(), localPath);
        }

        /// <summary>Ghi đè NỘI DUNG file hiện có (PATCH), GIỮ NGUYÊN fileId.</summary>
        public DriveItem UploadUpdate(string fileId, string localPath)
        {
            // Sends empty metadata "{}", so only the content changes while name and parents stay
            // as they are.
            return Upload("PATCH", UploadApi + "/" + Uri.EscapeDataString(fileId) + "?uploadType=resumable&fields=" + Fields, "{}", localPath);
        }

        /// <summary>Tải file về máy, ghi xuống <paramref name="localPath"/>.</summary>
        public void Download(string fileId, string localPath)
        {
            var url = Api + "/" + Uri.EscapeDataString(fileId) + "?alt=media";
            // Retries run until attempt 4. A first 401 gets one retry with a forced refresh.
            // Transient statuses and failures with no HTTP response wait through GoogleHttp.Wait
            // and try again, and on the fourth attempt the error is thrown.
            for (int attempt = 1; ; attempt++)
            {
                ct.ThrowIfCancellationRequested();
                var req = GoogleHttp.Create("GET", url, tokenProvider(attempt > 1 && lastWasUnauthorized), TransferTimeoutMs);
                lastWasUnauthorized = false;
                try
                {
                    HttpWebResponse resp;
                    try
                    {
                        resp = (HttpWebResponse)req.GetResponse();
                    }
                    catch (WebException wex) when (wex.Response is HttpWebResponse)
                    {
                        var hr = (HttpWebResponse)wex.Response;
                        using (hr) using (var rd = new StreamReader(hr.GetResponseStream() ?? Stream.Null))
                        {
                            var body = rd.ReadToEnd();
                            int code = (int)hr.StatusCode;
                            // Only attempt 1 gets the 401 retry; a 401 on a later attempt falls
                            // through to the transient check and otherwise throws.
                            if (code == 401 && attempt == 1) { lastWasUnauthorized = true; continue; }
                            if (GoogleHttp.IsTransient(code) && attempt < 4) { GoogleHttp.Wait(attempt, ct); continue; }
                            throw new GoogleApiException("Không tải được file từ Drive", code, body);
                        }
                    }
                    // The local file is opened with FileMode.Create only after a successful
                    // response, so an HTTP error leaves an existing file untouched; a network
                    // failure mid-copy leaves a partial file that the next attempt truncates and
                    // rewrites.
                    using (resp)
                    using (var src = resp.GetResponseStream())
                    using (var dst = new FileStream(localPath, FileMode.Create, FileAccess.Write, FileShare.None))
                    {
                        CopyStream(src, dst);
                    }
                }
                catch (WebException wex) when (wex.Response == null && attempt < 4) { GoogleHttp.Wait(attempt, ct); continue; }
                // Reached only after a complete copy; every retry path above leaves the iteration
                // through continue.
                return;
            }
        }

        /// <summary>Chuyển file/thư mục trên Drive vào thùng rác (không xóa vĩnh viễn).</summary>
        public void Trash(string id)
        {
            var resp = Call("PATCH", Api + "/" + Uri.EscapeDataString(id) + "?fields=id", "{\"trashed\":true}");
            if (resp.Status == 404) return; // đã không còn
            Ensure(resp, "Không chuyển được file trên Drive vào thùng rác");
        }

        #endregion

        #region Gọi / thử lại

        /// <summary>
        /// On 401 the request is sent once more with a forced token refresh, and that second
        /// response is returned whatever its status, so the caller's Ensure reports the failure.
        /// </summary>
        private GoogleHttpResponse Call(string method, string url, string jsonBody)
        {
            var resp = GoogleHttp.Send(method, url, tokenProvider(false), "application/json; charset=UTF-8", jsonBody, ct, null);
            if (resp.Status == 401)
            {
                resp = GoogleHttp.Send(method, url, tokenProvider(true), "application/json; charset=UTF-8", jsonBody, ct, null);
            }
            return resp;
        }

        /// <summary>
        /// Each attempt opens a fresh resumable session and sends the whole file in one PUT; a
        /// transient status or a network failure without a response waits and starts again from a
        /// new session, for up to four attempts.
        /// </summary>
        private DriveItem Upload(string method, string initUrl, string metadata, string localPath)
        {
            // Bước 1: khởi tạo phiên resumable.
            for (int attempt = 1; ; attempt++)
            {
                ct.ThrowIfCancellationRequested();
                // The size is reread on every attempt so the declared X-Upload-Content-Length
                // matches the file as it is at that moment.
                long size = new FileInfo(localPath).Length;
                var extra = new WebHeaderCollection { { "X-Upload-Content-Length", size.ToString(CultureInfo.InvariantCulture) } };
                var init = GoogleHttp.Send(method, initUrl, tokenProvider(false), "application/json; charset=UTF-8", metadata, ct, extra);
                // A failed session start, after the one forced-refresh retry on 401, throws
                // through Ensure and gets no further attempts in this loop.
                if (init.Status == 401) init = GoogleHttp.Send(method, initUrl, tokenProvider(true), "application/json; charset=UTF-8", metadata, ct, extra);
                Ensure(init, "Không khởi tạo được phiên tải lên Drive");
                var location = init.Headers == null ? null : init.Headers["Location"];
                if (string.IsNullOrEmpty(location)) throw new GoogleApiException("Drive không trả địa chỉ phiên tải lên", init.Status, init.Body);

                // Bước 2: tải toàn bộ nội dung một lần, độ dài cố định.
                try
                {
                    // No token is passed here; the PUT goes to the session address Drive returned
                    // in Location.
                    var put = GoogleHttp.Create("PUT", location, null, TransferTimeoutMs);
                    // With write buffering and chunking both off, the length has to be known
                    // before the request stream opens, which is why ContentLength is set from the
                    // open file first.
                    put.AllowWriteStreamBuffering = false;
                    put.SendChunked = false;
                    put.ContentType = "application/octet-stream";
                    using (var src = new FileStream(localPath, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Write | FileShare.Delete))
                    {
                        put.ContentLength = src.Length;
                        using (var rs = put.GetRequestStream()) CopyStream(src, rs);
                    }
                    var resp = GoogleHttp.Read(put);
                    // A transient status drops this session and loops back to step 1; on attempt 4
                    // it reaches Ensure and throws.
                    if (GoogleHttp.IsTransient(resp.Status) && attempt < 4) { GoogleHttp.Wait(attempt, ct); continue; }
                    Ensure(resp, "Không tải được file lên Drive");
                    return Parse(JObject.Parse(resp.Body));
                }
                catch (WebException wex) when (wex.Response == null && attempt < 4) { GoogleHttp.Wait(attempt, ct); }
            }
        }

        /// <summary>
        /// Copies in 80 KB chunks and checks cancellation after each read, so a cancelled transfer
        /// stops within one chunk; the caller owns and disposes both streams.
        /// </summary>
        private void CopyStream(Stream input, Stream output)
        {
            var buf = new byte[80 * 1024];
            int n;
            while ((n = input.Read(buf, 0, buf.Length)) > 0)
            {
                ct.ThrowIfCancellationRequested();
                output.Write(buf, 0, n);
            }
        }

        private static void Ensure(GoogleHttpResponse resp, string message)
        {
            if (!resp.IsSuccess) throw new GoogleApiException(message, resp.Status, resp.Body);
        }

        /// <summary>
        /// Escapes values for single-quoted Drive query literals, with null becoming an empty
        /// string. Backslashes must be doubled before quotes are escaped, or the backslash added
        /// for a quote would be doubled too: O'Brien becomes O\'Brien and a\b becomes a\\b.
        /// </summary>
        private static string EscapeQuery(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
        }

        #endregion

        #region Parse

        internal static DriveItem Parse(JObject o)
        {
            DateTime mod = DateTime.MinValue;
            var m = o["modifiedTime"];
            // Json.NET may already have turned modifiedTime into a Date token, which is converted
            // to UTC; a string is parsed as UTC, and a failed parse leaves DateTime.MinValue.
            if (m != null && m.Type == JTokenType.Date) mod = ((DateTime)m).ToUniversalTime();
            else if (m != null && m.Type == JTokenType.String)
                DateTime.TryParse((string)m, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out mod);
            long size;
            // A missing size yields a null string, TryParse fails and Size stays 0.
            long.TryParse((string)o["size"], NumberStyles.Integer, CultureInfo.InvariantCulture, out size);
            return new DriveItem
            {
                Id = (string)o["id"],
                Name = (string)o["name"],
                MimeType = (string)o["mimeType"],
                Md5 = (string)o["md5Checksum"],
                Size = size,
                ModifiedUtc = mod
            };
        }

        #endregion
    }
}

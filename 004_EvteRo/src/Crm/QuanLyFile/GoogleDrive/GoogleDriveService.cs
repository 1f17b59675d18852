/*
 * Connects the application to one Google Drive account and runs synchronization against it,
 * combining GoogleOAuth, GoogleDriveApi, GoogleDriveRepository and GoogleDriveSyncEngine. Access
 * tokens live in a static cache guarded by tokenLock and tied to the refresh token they came from,
 * and every GoogleDriveApi built here gets its tokens through AccessToken. Connect has to store an
 * active configuration before Sync can run. Sync checks the root folder, takes a per-root mutex,
 * loads the per-root state file and records the outcome in the database.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using EvteRo.Crm.QuanLyFile;
using EvteRo.Crm.QuanLyFile.GoogleDrive;
using PrineVo;
using NLog;

namespace EvteRo.Crm.QuanLyFile.GoogleDrive
{
    public static class GoogleDriveService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Guards cachedToken and cachedRefreshToken together, so no reader sees an access token
        /// paired with the wrong refresh token.
        /// </summary>
        private static readonly object tokenLock = new object();
        /// <summary>
        /// Records which refresh token cachedToken came from, so after an account switch the old
        /// access token is not reused.
        /// </summary>
        private static string cachedRefreshToken;
        private static GoogleTokenResult cachedToken;

        public static string LocalDataDir
        {
            get { return Path.Combine(TypeLoader.AppPath, "GoogleDrive"); }
        }

        public static GoogleDriveConfig GetConfig()
        {
            return GoogleDriveRepository.GetActive();
        }

        /// <summary>Mở trình duyệt để đăng nhập rồi lưu kết nối. Ném exception nếu hủy/lỗi.</summary>
        public static GoogleDriveConfig Connect(CancellationToken ct)
        {
            var previous = GetConfig();

            var token = GoogleOAuth.Authorize(ct, TimeSpan.FromMinutes(5));
            // Seeding the cache with the just-authorized token lets the folder calls below run
            // without another refresh.
            CacheToken(token);

            var api = new GoogleDriveApi(force => AccessToken(token.RefreshToken, force, ct), ct);
            // An existing folder with the default name under My Drive root is reused; one is
            // created only when none is found.
            var root = api.FindFolder(GoogleDriveRepository.DefaultRootFolderName, "root")
                       ?? api.CreateFolder(GoogleDriveRepository.DefaultRootFolderName, "root");

            var cfg = GoogleDriveRepository.SaveConnection(token.Email, token.RefreshToken, token.Scope, root.Id);
            log.Info("Đã kết nối Google Drive " + token.Email + ", thư mục gốc " + root.Id
                + (previous != null ? " (thay cho " + previous.Email + ")" : ""));

            // Thu hồi token cũ sau khi token mới đã lưu thành công.
            if (previous != null && !string.Equals(previous.Email, token.Email, StringComparison.OrdinalIgnoreCase))
                RevokeQuietly(previous);
            return cfg;
        }

        /// <summary>
        /// Only a CryptographicException from decrypting is logged and swallowed. An error from
        /// GoogleOAuth.Revoke still reaches Connect's caller, after the new connection is already
        /// saved. A stored value that is not encrypted gives a null RefreshToken, so nothing is
        /// revoked.
        /// </summary>
        private static void RevokeQuietly(GoogleDriveConfig cfg)
        {
            try
            {
                var rt = cfg.RefreshToken;
                if (!string.IsNullOrEmpty(rt)) GoogleOAuth.Revoke(rt);
            }
            catch (System.Security.Cryptography.CryptographicException cex)
            {
                log.Warn("Không giải mã được refresh token của " + cfg.Email + " để thu hồi: " + cex.Message);
            }
        }

        /// <summary>
        /// Revokes at Google before deactivating the row, so an exception from Revoke leaves the
        /// configuration active; a token that cannot be decrypted is skipped with a warning and the
        /// row is still deactivated. Clearing the cache last makes the next AccessToken call
        /// refresh.
        /// </summary>
        public static void Disconnect(GoogleDriveConfig cfg)
        {
            if (cfg == null) return;
            string rt = null;
            try { rt = cfg.RefreshToken; }
            catch (System.Security.Cryptography.CryptographicException cex)
            { log.Warn("Không giải mã được refresh token khi ngắt kết nối: " + cex.Message); }
            if (!string.IsNullOrEmpty(rt)) GoogleOAuth.Revoke(rt);
            GoogleDriveRepository.Disconnect(cfg.ConfigID);
            lock (tokenLock) { cachedToken = null; cachedRefreshToken = null; }
        }

        /// <summary>Chạy đồng bộ. Ném <see cref="GoogleAuthRevokedException"/> / exception HTTP.</summary>
        public static SyncResult Sync(IProgress<string> progress, CancellationToken ct, bool allowMassDelete = false)
        {
            var cfg = GetConfig();
            if (cfg == null) throw new InvalidOperationException("Chưa kết nối Google Drive.");
            // RefreshToken is null when the stored value is not encrypted, and that is reported as
            // a revoked connection so the user reconnects.
            var refresh = cfg.RefreshToken;
            if (string.IsNullOrEmpty(refresh)) throw new GoogleAuthRevokedException("Kết nối Google Drive không hợp lệ. Vui lòng kết nối lại.");

            var api = new GoogleDriveApi(force => AccessToken(refresh, force, ct), ct);

            // If the stored root id is missing, trashed or not a folder, a folder is found or
            // created by name under root, and its id is written back to the database and to cfg.
            var root = api.GetItem(cfg.RootFolderId);
            if (root == null || !root.IsFolder)
            {
                root = api.FindFolder(cfg.RootFolderName ?? GoogleDriveRepository.DefaultRootFolderName, "root")
                       ?? api.CreateFolder(cfg.RootFolderName ?? GoogleDriveRepository.DefaultRootFolderName, "root");
                GoogleDriveRepository.UpdateRootFolder(cfg.ConfigID, root.Id);
                cfg.RootFolderId = root.Id;
            }
            var localRoot = QuanLyFileService.EnsureRoot();

            // Chỉ chặn lần chạy lặp trên CÙNG một máy/cùng một Drive folder.
            using (var running = new Mutex(false, @"Local\Adaline.GoogleDrive." + Hash(root.Id)))
            {
                // Local\ scopes the mutex to the logon session and WaitOne(0) does not block; an
                // AbandonedMutexException means an earlier holder exited without releasing, and
                // ownership passes to this call.
                bool acquired;
                try { acquired = running.WaitOne(0); }
                catch (AbandonedMutexException) { acquired = true; }
                if (!acquired) throw new InvalidOperationException("Đang có một lượt đồng bộ Google Drive khác chạy trên máy này.");
                try
                {
                    // The state file and the mutex use the same hash of the root id, so a
                    // different root folder gets its own state file; SyncState.Load also discards
                    // state whose RootFolderId differs.
                    var stateFile = Path.Combine(LocalDataDir, "state_" + Hash(root.Id) + ".json");
                    var state = SyncState.Load(stateFile, root.Id);
                    var engine = new GoogleDriveSyncEngine(api, localRoot, root.Id, state, stateFile,
                                                           Path.Combine(LocalDataDir, "tmp"), progress, ct)
                    {
                        IsProtected = QuanLyFileService.IsProtected,
                        AllowMassDelete = allowMassDelete
                    };

                    // Cancellation is also rethrown without writing status; any other failure
                    // stores "Lỗi: " plus the message before rethrowing.
                    SyncResult result;
                    try { result = engine.Run(); }
                    catch (SyncMassDeleteException) { throw; } // để UI hỏi xác nhận, không ghi "lỗi"
                    catch (OperationCanceledException) { throw; }
                    catch (Exception ex) { TryUpdateLastSync(cfg.ConfigID, "Lỗi: " + ex.Message); throw; }

                    TryUpdateLastSync(cfg.ConfigID, result.Summary());
                    log.Info("Đồng bộ Google Drive xong: " + result.Summary());
                    return result;
                }
                finally { running.ReleaseMutex(); }
            }
        }

        /// <summary>
        /// Swallows database errors so that failing to record status never replaces the sync result
        /// or the original exception.
        /// </summary>
        private static void TryUpdateLastSync(int configId, string status)
        {
            try { GoogleDriveRepository.UpdateLastSync(configId, status); }
            catch (Exception ex) { log.Warn("Không ghi được trạng thái đồng bộ vào DB: " + ex); }
        }

        /// <summary>
        /// Returns the cached access token while it is unexpired and came from the same refresh
        /// token; forceRefresh, which is true after a 401, skips the cache. Refreshing inside the
        /// lock makes concurrent callers wait and then reuse the new token.
        /// </summary>
        private static string AccessToken(string refreshToken, bool forceRefresh, CancellationToken ct)
        {
            lock (tokenLock)
            {
                if (!forceRefresh && cachedToken != null && cachedRefreshToken == refreshToken && cachedToken.ExpiresAtUtc > DateTime.UtcNow)
                    return cachedToken.AccessToken;
                var fresh = GoogleOAuth.Refresh(refreshToken, ct);
                cachedToken = fresh;
                cachedRefreshToken = refreshToken;
                return fresh.AccessToken;
            }
        }

        private static void CacheToken(GoogleTokenResult token)
        {
            lock (tokenLock) { cachedToken = token; cachedRefreshToken = token.RefreshToken; }
        }

        /// <summary>
        /// Takes the first 8 bytes of SHA-256 over the UTF-8 text as 16 lowercase hex digits, short
        /// enough for mutex and file names; null hashes like an empty string.
        /// </summary>
        private static string Hash(string s)
        {
            using (var sha = SHA256.Create())
            {
                var bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(s ?? ""));
                return BitConverter.ToString(bytes, 0, 8).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}

/*
 * Keeps one process-wide LocalSetting row, loaded lazily from a JSON file in the application
 * folder and written back after each change. Instance and WithUser both load under lockObject with
 * a double check, and SaveConfig takes the same lock to serialize the row, protect it with
 * DbCrypto and write it. When the file is missing or unreadable, LoadSetting tries to copy a row
 * from a LiteDB system.db in the cache folder, otherwise starts from defaults, and saves
 * immediately so the JSON file exists afterwards. The setter methods change one field, apply any
 * theme change and save. After login, callers must set CurrentUser.User and call WithUser so the
 * row carries the right name.
 */
using PrineVo.Controls;
using LiteDB;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace PrineVo
{
    public class UserSetting
    {
        private static Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared row, null until the first Instance, WithUser, LoadSetting or SaveConfig call.
        /// Nothing here resets it to null, so a second login in the same process keeps the loaded
        /// row, and only its User is overwritten by WithUser or SaveConfig.
        /// </summary>
        private static LocalSetting rowSetting;
        /// <summary>
        /// Guards loading and saving; Instance reads rowSetting outside the lock on its fast path.
        /// </summary>
        private static readonly object lockObject = new object();

        /// <summary>
        /// [LEGACY] Kept for backwards compatibility.
        /// New settings are stored in UserSetting.json.
        /// </summary>
        [Obsolete("User settings are now stored in UserSetting.json. Kept for backwards compatibility.")]
        public static LiteDatabase Database => LocalDbs.GetDatabase("system");

        public static string UserSettingFilePath
        {
            get
            {
                // Returns the first path that exists, checking UserSetting.json and then
                // UserSettings.json. If neither exists, it returns the UserSetting.json path,
                // which SaveConfig then creates. Because the check runs on every read, saving
                // writes to UserSettings.json for as long as only that file exists.
                var path = Path.Combine(TypeLoader.AppPath, "UserSetting.json");
                if (File.Exists(path))
                    return path;
                // Legacy name fallback
                var legacyPath = Path.Combine(TypeLoader.AppPath, "UserSettings.json");
                if (File.Exists(legacyPath))
                    return legacyPath;
                return path;
            }
        }

        /// <summary>
        /// Lazy singleton — KHÔNG gọi WithUser() ở đây.
        /// Caller chịu trách nhiệm set CurrentUser.User rồi gọi UserSetting.WithUser()
        /// SAU KHI đã đăng nhập, để tránh load nhầm setting của user cũ.
        /// </summary>
        public static LocalSetting Instance
        {
            get
            {
                // Double-checked: the unlocked test skips the lock once the row is loaded, and the
                // test inside the lock stops two threads that both saw null from loading twice.
                if (rowSetting != null)
                    return rowSetting;

                lock (lockObject)
                {
                    if (rowSetting != null)
                        return rowSetting;
                    LoadSetting();
                }
                return rowSetting;
            }
        }

        /// <summary>
        /// A direct call reloads from disk without taking lockObject; only Instance and WithUser
        /// wrap it in the lock.
        /// </summary>
        public static void LoadSetting()
        {
            // ===== PRIMARY PATH: JSON =====
            try
            {
                var filePath = UserSettingFilePath;
                if (File.Exists(filePath))
                {
                    string content = File.ReadAllText(filePath, Encoding.UTF8);
                    // DecryptContent returns the text unchanged when it cannot decode it. The
                    // deserializer then throws, the catch only logs, and rowSetting stays as it
                    // was, so on a first load migration runs.
                    string jsonStr = DecryptContent(content);

                    if (!string.IsNullOrWhiteSpace(jsonStr))
                    {
                        rowSetting = JsonConvert.DeserializeObject<LocalSetting>(jsonStr);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error load UserSetting from json: {0}", ex.Message);
            }

            // ===== MIGRATION PATH =====
            if (rowSetting == null)
            {
                // Runs only when no row came from JSON; SaveConfig then writes the migrated or
                // default row, so the next start takes the JSON path.
                rowSetting = MigrateFromSystemDb();

                if (rowSetting == null)
                    rowSetting = new LocalSetting();

                SaveConfig();
            }

            // Covers JSON that stores Favorites as an explicit null, which overrides the property
            // initializer.
            if (rowSetting.Favorites == null)
            {
                rowSetting.Favorites = new List<string>();
            }
        }

        /// <summary>
        /// Giải mã content của UserSetting.json.
        /// Ưu tiên: plain JSON → DbCrypto → PrivoLix.Decryptor.Decrypt.
        /// </summary>
        private static string DecryptContent(string content)
        {
            // Returns null for empty or whitespace content, which makes LoadSetting skip
            // deserialization.
            if (string.IsNullOrWhiteSpace(content))
                return null;

            // Text that starts with "{" and ends with "}" after trimming is returned as plain JSON
            // with no decoding attempt.
            var trimmed = content.Trim();

            // 1) Plain JSON
            if (trimmed.StartsWith("{") && trimmed.EndsWith("}"))
                return trimmed;

            // 2) File mã hóa bằng DbCrypto
            if (DbConfiguration.DbCrypto.IsMachineProtected(trimmed))
            {
                try
                {
                    // A failed Unprotect only logs a warning and falls through to the Decryptor
                    // attempt.
                    return DbConfiguration.DbCrypto.Unprotect(trimmed);
                }
                catch (Exception ex)
                {
                    log.Warn("DbCrypto.Unprotect failed for UserSetting: {0}", ex.Message);
                }
            }

            // 3) File legacy của PrivoLix
            try
            {
                string legacy = PrivoLix.Decryptor.Decrypt(trimmed);
                // The Decryptor result is accepted only if it is non-empty, differs from the input
                // and starts with a brace after leading whitespace, so output that echoes the
                // input or is not JSON is not taken for success.
                if (!string.IsNullOrEmpty(legacy) && legacy != trimmed &&
                    legacy.TrimStart().StartsWith("{"))
                {
                    return legacy;
                }
            }
            catch (Exception ex)
            {
                log.Warn("Decryptor.Decrypt failed for UserSetting: {0}", ex.Message);
            }

            // 4) Không giải mã được → trả nguyên (gây JSON error phía trên bỏ qua)
            return trimmed;
        }

        private static LocalSetting MigrateFromSystemDb()
        {
            // Search order: first the system.db in the bucket named after the configured database,
            // then every system.db under the cache folder, newest write time first, skipping paths
            // already listed regardless of case. The first file that yields a row is used.
            try
            {
                // 1. Tìm file system.db
                List<string> candidates = new List<string>();

                // Check exact path based on current DB config
                if (!string.IsNullOrEmpty(WelteRex.DbConfig.Database))
                {
                    string bucket = Path.Combine(LocalDbs.CacheDir, WelteRex.DbConfig.Database);
                    string exactPath = Path.Combine(bucket, "system.db");
                    if (File.Exists(exactPath))
                    {
                        candidates.Add(exactPath);
                    }
                }

                // Fallback: search for any 'system.db' in cache directory
                string cacheDir = LocalDbs.CacheDir;
                if (Directory.Exists(cacheDir))
                {
                    try
                    {
                        // A file whose write time cannot be read sorts as DateTime.MinValue and so
                        // comes last. An error during the search itself is caught below and leaves
                        // only the exact-path candidate.
                        var foundFiles = Directory.GetFiles(cacheDir, "system.db", SearchOption.AllDirectories)
                                                  .OrderByDescending(f =>
                                                  {
                                                      // Sort by newest modified time descending
                                                      try { return new FileInfo(f).LastWriteTimeUtc; }
                                                      catch { return DateTime.MinValue; }
                                                  });

                        foreach (var file in foundFiles)
                        {
                            if (!candidates.Contains(file, StringComparer.OrdinalIgnoreCase))
                            {
                                candidates.Add(file);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Failed searching system.db in cache directory: {0}", ex.Message);
                    }
                }

                // 2. Quét qua từng file tìm thấy
                foreach (var filePath in candidates)
                {
                    try
                    {
                        // Opened read-only with a Shared connection, so migration does not write
                        // to the file it reads.
                        var connection = new ConnectionString
                        {
                            Connection = ConnectionType.Shared,
                            Filename = filePath,
                            ReadOnly = true
                        };

                        using (var db = new LiteDatabase(connection))
                        {
                            var col = db.GetCollection<LocalSetting>("LocalSetting");
                            // Lookup order within one file: the current login name, then the name
                            // saved by remember-me, then any row at all. Because of the last step,
                            // any file whose collection holds a row returns something.
                            LocalSetting foundSetting = null;

                            // Ưu tiên tìm theo CurrentUser.User
                            if (!string.IsNullOrEmpty(CurrentUser.User))
                            {
                                foundSetting = col.Find(x => x.User == CurrentUser.User).FirstOrDefault();
                            }

                            // Fallback: Tìm theo Remember Me
                            if (foundSetting == null)
                            {
                                try
                                {
                                    var remember = XmlHelper.GetRememberMe();
                                    if (remember != null && !string.IsNullOrEmpty(remember.User))
                                    {
                                        var parts = remember.User.Split('|');
                                        // Takes the text after the last '|'; a stored value
                                        // "srv|db|u1" gives "u1", and a value without '|' is used
                                        // whole.
                                        var user = parts[parts.Length - 1];
                                        foundSetting = col.Find(x => x.User == user).FirstOrDefault();
                                    }
                                }
                                catch { }
                            }

                            if (foundSetting == null)
                            {
                                // Last resort: lấy bất kỳ setting nào trong system.db
                                foundSetting = col.FindAll().FirstOrDefault();
                            }

                            if (foundSetting != null)
                            {
                                log.Info("Successfully migrated UserSetting from {0} (User: {1})", filePath, foundSetting.User);
                                return foundSetting;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Failed reading system.db at {0}: {1}", filePath, ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("MigrateFromSystemDb error: {0}", ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Gán CurrentUser.User vào setting hiện tại.
        /// Giờ đây rowSetting đã được lazy-load chuẩn từ UserSetting.json,
        /// hàm này chỉ cần set Username chuẩn của phiên bản hiện hành.
        /// </summary>
        public static void WithUser()
        {
            // Loads with the same double check as Instance, then sets the login name on the row in
            // memory only. It does not save, so the file keeps the old name until the next
            // SaveConfig.
            if (rowSetting == null)
            {
                lock (lockObject)
                {
                    if (rowSetting == null)
                        LoadSetting();
                }
            }

            // An empty CurrentUser.User leaves whatever name the loaded or migrated row carried.
            if (rowSetting != null && !string.IsNullOrEmpty(CurrentUser.User))
                rowSetting.User = CurrentUser.User;
        }


        /// <summary>
        /// Áp dụng theme (màu hoặc style) từ setting hiện tại.
        /// </summary>
        public static void ApplyThemeForUser(string userId = null)
        {
            try
            {
                // ThemeColor takes precedence over ThemeStyle, as in CurrentUser.SetGlobal.
                // Exceptions, including those from ParseColor, are logged and not rethrown.
                var setting = Instance;
                if (setting == null) return;

                if (!string.IsNullOrEmpty(setting.ThemeColor))
                {
                    FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(setting.ThemeColor));
                }
                else if (Enum.TryParse(setting.ThemeStyle, out FlatThemeStyle style))
                {
                    FlatGlobalLayout.ApplyThemeStyle(style);
                }
            }
            catch (Exception ex)
            {
                log.Error("Error load theme for user: {0}", ex.Message);
            }
        }

        public static void SaveConfig()
        {
            // The whole write runs under lockObject, so two saves cannot interleave. Failures in
            // serialization, Protect or the file write are logged and not rethrown, so callers
            // cannot tell that a save failed.
            lock (lockObject)
            {
                try
                {
                    // Creates a default row if nothing has been loaded yet, so null is never
                    // serialized.
                    if (rowSetting == null)
                        rowSetting = new LocalSetting();

                    // Đảm bảo username luôn chính xác trước khi serialize
                    if (!string.IsNullOrEmpty(CurrentUser.User))
                        rowSetting.User = CurrentUser.User;

                    // ===== Lưu setting vào file JSON riêng biệt =====
                    string json = JsonConvert.SerializeObject(rowSetting, Formatting.Indented);
                    // The file is stored in protected form, which DecryptContent reads back
                    // through its IsMachineProtected branch.
                    string encryptedJson = DbConfiguration.DbCrypto.Protect(json); // Mã hóa theo yêu cầu bảo mật!
                    string filePath = UserSettingFilePath;

                    // Đảm bảo thư mục tồn tại
                    string dir = Path.GetDirectoryName(filePath);
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    File.WriteAllText(filePath, encryptedJson, Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    log.Error("Error save setting user: {0}", ex.Message);
                }
            }
        }

        public static string ZaloDir()
        {
            // Builds the folder by concatenating "\Programs" onto the local application data path,
            // then adds the Zalo subfolder.
            var userFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                                            Environment.SpecialFolderOption.None) + "\\Programs";
            return Path.Combine(userFolder, "Zalo");
        }
        public static string GetFileZalo()
        {
            // Falls back to the default path and saves it whenever the stored path is empty or its
            // file is missing. The default is stored even if that file does not exist either, so
            // each such call repeats the check and the save.
            string fileZalo = Instance.FileZalo;
            if (string.IsNullOrEmpty(fileZalo) || !File.Exists(fileZalo))
            {
                fileZalo = Path.Combine(UserSetting.ZaloDir(), "Zalo.exe");
                // nếu ko có file thì gán lại mặt định
                UserSetting.Instance.FileZalo = fileZalo;
                UserSetting.SaveConfig();
            }
            return fileZalo;
        }
        /// <summary>
        /// An existing entry moves to the front, and a new entry is inserted at the front. The list
        /// is then cut to its first 15, so with 15 entries already stored the last one is dropped.
        /// A single-entry list returns without saving.
        /// </summary>
        public static void AddFavorites(string menu)
        {
            // The local variable shadows the static field and refers to the same object that
            // Instance returns. Moving an existing entry keeps the count, so only a new entry can
            // push the list past 15.
            var rowSetting = UserSetting.Instance;

            if (rowSetting.Favorites == null)
                rowSetting.Favorites = new List<string>();

            // nếu đã tồn tại thì chuyển lên đầu tiên
            if (rowSetting.Favorites.Contains(menu))
            {
                if (rowSetting.Favorites.Count == 1)
                    return;
                rowSetting.Favorites.Remove(menu);
                rowSetting.Favorites.Insert(0, menu);
            }
            else
            {
                rowSetting.Favorites.Insert(0, menu);
            }
            // chỉ lấy 15 mục đầu
            if (rowSetting.Favorites.Count > 15)
            {
                // Copies the first 15 into a new list and refills the same list object, so
                // existing references to Favorites still see the trimmed list.
                var newfavorites = new List<string>();
                for (int i = 0; i < 15; i++)
                {
                    newfavorites.Add(rowSetting.Favorites[i]);
                }
                rowSetting.Favorites.Clear();
                rowSetting.Favorites.AddRange(newfavorites);
            }

            UserSetting.SaveConfig();
        }

        /// <summary>
        /// Each setter here changes one field on the shared row and then saves the whole row.
        /// </summary>
        public static void SetOpenAtStartup(string value)
        {
            var row = Instance;
            row.OpenAtStart = value;
            UserSetting.SaveConfig();
        }

        public static void SetNhanThongBao(bool value)
        {
            var row = Instance;
            row.NhanThongBao = value;
            UserSetting.SaveConfig();
        }
        public static void SetFormMainLegacy(bool value)
        {
            var row = Instance;
            row.FormMainLegacy = value;
            UserSetting.SaveConfig();
        }

        /// <summary>
        /// Changes only ThemeStyle; a stored ThemeColor stays in place and still takes precedence
        /// at the next SetGlobal.
        /// </summary>
        public static void SetThemeStyle(FlatThemeStyle value)
        {
            var row = Instance;
            row.ThemeStyle = value.ToString();
            FlatGlobalLayout.ApplyThemeStyle(value);
            UserSetting.SaveConfig();
        }

        public static void SetThemeColor(string value)
        {
            // Clearing ThemeStyle leaves the color as the only theme source. ParseColor runs
            // before SaveConfig, so if it throws, the new color stays in the row but is not saved.
            var row = Instance;
            row.ThemeColor = value;
            row.ThemeStyle = null; // Xóa style cũ nếu có
            FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(value));
            UserSetting.SaveConfig();
        }
    }
}

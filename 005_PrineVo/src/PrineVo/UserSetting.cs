/*
 * Loads, migrates and persists a single LocalSetting object per process in a JSON file in the
 * application folder, stored either as plain JSON or encrypted. Instance loads it lazily under a
 * lock. LoadSetting tries the JSON file first, then a legacy LiteDB system.db, then defaults, and
 * copies remember-me login data from the legacy XML once. Each setter changes the shared object
 * and calls SaveConfig, which stamps the current user, serializes, protects the text with DbCrypto
 * and rewrites the whole file. Several setters skip the write when the value has not changed.
 */
using TalriRo;
using WelteRex;
using PrineVo.Controls;
using PrineVo.DbConfiguration;
using PrivoLix;
using LiteDB;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace PrineVo
{
    public class UserSetting
    {
        private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// The one cached settings object shared by every method here; it stays null until the
        /// first load. lockObject serializes the lazy load and each save.
        /// </summary>
        private static LocalSetting rowSetting;
        private static readonly object lockObject = new object();
        
        [Obsolete("User settings are now stored in UserSetting.json. Kept for backwards compatibility.")]
        public static LiteDatabase Database => LocalDbs.GetDatabase("system");
        /// <summary>
        /// Prefers UserSetting.json, and uses UserSettings.json only if that file exists and the
        /// first does not. Otherwise it returns the first path even when it is missing, so
        /// SaveConfig creates the file there.
        /// </summary>
        public static string UserSettingFilePath
        {
            get
            {
                var path = Path.Combine(TypeLoader.AppPath, "UserSetting.json");
                if (File.Exists(path)) return path;

                var alt = Path.Combine(TypeLoader.AppPath, "UserSettings.json");
                return File.Exists(alt) ? alt : path;
            }
        }
        /// <summary>
        /// The first check skips the lock once the object is loaded. The second check inside the
        /// lock stops a thread that waited on the lock from loading a second time.
        /// </summary>
        public static LocalSetting Instance
        {
            get
            {
                if (rowSetting != null) 
                {
                    return rowSetting;
                }
                lock (lockObject)
                {
                    if(rowSetting != null)
                    {
                        return rowSetting;
                    }
                    LoadSetting();
                }
                return rowSetting;
            }
        }
        /// <summary>
        /// rowSetting is replaced only when the file yields non-blank JSON. A read, decrypt or
        /// parse failure is logged and handled like a missing file.
        /// </summary>
        public static void LoadSetting()
        {
            bool needsSave = false;
            try
            {
                string path = UserSettingFilePath;
                if (File.Exists(path))
                {
                    string content = File.ReadAllText(path, Encoding.UTF8);
                    string json = DecryptContent(content);
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        rowSetting = JsonConvert.DeserializeObject<LocalSetting>(json);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error load UserSetting from json: {0}", ex.Message);
            }

            // Fallback chain: the JSON file, then a legacy database row, then defaults. needsSave
            // writes the result to JSON, so the legacy search does not run again once a file
            // exists.
            if (rowSetting == null)
            {
                // Try migrating from old system.db
                rowSetting = MigrateFromSystemDb();
                if (rowSetting == null)
                {
                    rowSetting = new LocalSetting();
                }
                needsSave = true;
            }

            // A file holding "Favorites": null would otherwise leave the list null and break
            // AddFavorites callers that expect a list.
            if (rowSetting.Favorites == null)
            {
                rowSetting.Favorites = new List<string>();
            }

            // The flag is false for a fresh LocalSetting and for legacy rows that lack it, so the
            // XML import runs once and the save that follows stores the flag.
            if (!rowSetting.LegacyLoginMigrated)
            {
                MigrateRememberMeFromSettingXml();
                needsSave = true;
            }

            if (needsSave)
            {
                SaveConfig();
            }

            return;
        }

        /// <summary>
        /// The finally block sets the flag even when reading the XML fails, so a broken legacy file
        /// is not retried on every start. A null result leaves the remember-me fields as they were.
        /// </summary>
        private static void MigrateRememberMeFromSettingXml()
        {
            try
            {
                try
                {
                    var legacy = XmlHelper.GetRememberMe();
                    if (legacy != null)
                    {
                        rowSetting.NhoMK = legacy.Remember;
                        rowSetting.UserLocal = legacy.User;
                        rowSetting.PassLocal = legacy.Password;
                    }
                }
                catch (Exception ex)
                {
                    log.Warn("Failed to migrate login settings from Setting.xml: {0}", ex.Message);
                }
            }
            finally
            {
                rowSetting.LegacyLoginMigrated = true;
            }
        }

        /// <summary>
        /// Tries the formats in order: text already wrapped in { } is returned as is, then
        /// machine-protected DbCrypto text, then Decryptor. A Decryptor result counts only if it
        /// differs from the input and starts with "{". If nothing works, the trimmed input is
        /// returned, and the JSON parse in LoadSetting then fails and logs.
        /// </summary>
        private static string DecryptContent(string content)
        {
            if (string.IsNullOrWhiteSpace(content)) return null;
            var trimmed = content.Trim();
            if (trimmed.StartsWith("{") && trimmed.EndsWith("}"))
                return trimmed;

            if (DbCrypto.IsMachineProtected(trimmed))
            {
                // If Unprotect throws, the failure is logged and the Decryptor attempt still runs.
                try { return DbCrypto.Unprotect(trimmed); }
                catch (Exception ex) { log.Warn("DbCrypto.Unprotect failed for UserSetting: {0}", ex.Message); }
            }

            try
            {
                var decrypted = Decryptor.Decrypt(trimmed);
                if (!string.IsNullOrEmpty(decrypted) && decrypted != trimmed && decrypted.TrimStart().StartsWith("{"))
                    return decrypted;
            }
            catch (Exception ex) { log.Warn("Decryptor.Decrypt failed for UserSetting: {0}", ex.Message); }

            return trimmed;
        }

        /// <summary>
        /// Builds an ordered list of candidate system.db files: first the one for the current
        /// database under CacheDir, then every system.db found under CacheDir, newest write first.
        /// Each file is opened read-only in shared mode, and the first file that yields a row wins.
        /// Returns null when no candidate yields a row or an outer error occurs.
        /// </summary>
        private static LocalSetting MigrateFromSystemDb()
        {
            try
            {
                var candidatePaths = new List<string>();

                // 1. Candidate path based on current database
                if (!string.IsNullOrEmpty(WelteRex.DbConfig.Database))
                {
                    string modernLegacyPath = Path.Combine(
                        LocalDbs.CacheDir,
                        WelteRex.DbConfig.Database,
                        "system.db"
                    );
                    if (File.Exists(modernLegacyPath))
                    {
                        candidatePaths.Add(modernLegacyPath);
                    }
                }

                // 2. Search in cache directory (recursive)
                string cacheBaseDir = LocalDbs.CacheDir;
                if (Directory.Exists(cacheBaseDir))
                {
                    try
                    {
                        var systemDbs = Directory.GetFiles(cacheBaseDir, "system.db", SearchOption.AllDirectories)
                            .OrderByDescending(f => {
                                // A file whose timestamp cannot be read sorts as
                                // DateTime.MinValue, so it is tried last.
                                try { return new FileInfo(f).LastWriteTimeUtc; }
                                catch { return DateTime.MinValue; }
                            });
                        foreach (var f in systemDbs)
                        {
                            // The case-insensitive check keeps the current-database file from
                            // being added a second time when the recursive search finds it again.
                            if (!candidatePaths.Contains(f, StringComparer.OrdinalIgnoreCase))
                            {
                                candidatePaths.Add(f);
                            }
                        }
                    }
                    catch (Exception ex) { log.Warn("Failed searching system.db in cache directory: {0}", ex.Message); }
                }

                foreach (var dbPath in candidatePaths)
                {
                    try
                    {
                        var cs = new ConnectionString
                        {
                            Connection = ConnectionType.Shared,
                            Filename = dbPath,
                            ReadOnly = true
                        };

                        using (var db = new LiteDatabase(cs))
                        {
                            var col = db.GetCollection<LocalSetting>("LocalSetting");
                            LocalSetting found = null;
                            
                            // Try matching current CurrentUser.User
                            if (!string.IsNullOrEmpty(CurrentUser.User))
                            {
                                // Within one file, the match order is the current user, then the
                                // remembered user, then any row. The first step is skipped while
                                // CurrentUser.User is empty, for example before login.
                                found = col.Find(x => x.User == CurrentUser.User).FirstOrDefault();
                            }
                            if (found == null)
                            {
                                // Try the user remembered in legacy Setting.xml
                                try
                                {
                                    var remember = XmlHelper.GetRememberMe();
                                    if (remember != null && !string.IsNullOrEmpty(remember.User))
                                    {
                                        // Only the text after the last '|' is used as the user
                                        // key. For example, "shop|admin" looks up "admin", and a
                                        // value with no '|' is used whole.
                                        var parts = remember.User.Split('|');
                                        string user = parts[parts.Length - 1];
                                        found = col.Find(x => x.User == user).FirstOrDefault();
                                    }
                                }
                                catch { }
                            }
                            if (found == null)
                            {
                                // Search entire setting table (handles all saved users in legacy database)
                                found = col.FindAll().FirstOrDefault();
                            }

                            if (found != null)
                            {
                                log.Info("Successfully migrated UserSetting from {0} (User: {1})", dbPath, found.User);
                                return found;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that cannot be opened or queried is logged, and the next
                        // candidate is tried.
                        log.Warn("Failed reading system.db at {0}: {1}", dbPath, ex.Message);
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
        /// Ensures the settings are loaded, then stamps the current user on them in memory only.
        /// Nothing is written until the next SaveConfig, which stamps the user again anyway.
        /// </summary>
        public static void WithUser()
        {
            if (rowSetting == null)
            {
                lock (lockObject)
                {
                    if (rowSetting == null) LoadSetting();
                }
            }
            if (rowSetting != null && !string.IsNullOrEmpty(CurrentUser.User))
            {
                rowSetting.User = CurrentUser.User;
            }
        }
        /// <summary>
        /// Same rule as CurrentUser.SetGlobal: a saved color wins, and ThemeStyle is used only when
        /// the color is empty and the style parses as FlatThemeStyle. Errors are logged, not
        /// thrown.
        /// </summary>
        public static void ApplyThemeForUser(string userId = null)
        {
            try
            {
                var setting = Instance;
                if (setting == null)
                    return;
                if (!string.IsNullOrEmpty(setting.ThemeColor))
                {
                    setting.ThemeColor = SydaraTheme.MigrateThemeHex(setting.ThemeColor);
                    FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(setting.ThemeColor));
                }
                else if (Enum.TryParse<FlatThemeStyle>(setting.ThemeStyle, out FlatThemeStyle themeStyle))
                {
                    FlatGlobalLayout.ApplyThemeStyle(themeStyle);
                }
            }
            catch (Exception ex) { log.Error("Error load theme for user: {0}", ex.Message); }
        }
        /// <summary>
        /// Null stored fields come back as empty strings, so callers can compare without null
        /// checks.
        /// </summary>
        public static RememberMeInfo GetRememberMe()
        {
            var setting = Instance;
            return new RememberMeInfo
            {
                Remember = setting.NhoMK,
                User = setting.UserLocal ?? string.Empty,
                Password = setting.PassLocal ?? string.Empty
            };
        }

        /// <summary>
        /// A null latest is ignored, and a null old always counts as a change. Ordinal comparison
        /// means a change in case alone still saves. Setting LegacyLoginMigrated keeps a later load
        /// from importing the XML over these values.
        /// </summary>
        public static void SaveRememberMe(RememberMeInfo old, RememberMeInfo latest)
        {
            if (latest == null)
                return;

            var changed =
                old == null ||
                old.Remember != latest.Remember ||
                !string.Equals(old.User, latest.User, StringComparison.Ordinal) ||
                !string.Equals(old.Password, latest.Password, StringComparison.Ordinal);
            if (!changed)
                return;

            var setting = Instance;
            setting.NhoMK = latest.Remember;
            setting.UserLocal = latest.User ?? string.Empty;
            setting.PassLocal = latest.Password ?? string.Empty;
            setting.LegacyLoginMigrated = true;
            SaveConfig();
        }

        /// <summary>
        /// Runs under the same lock as the lazy load. If nothing was loaded, defaults are created
        /// and saved. Whatever format the file had before, the output is always DbCrypto-protected,
        /// so a plain JSON file becomes encrypted after the first save. Errors are logged, so
        /// callers never see a failed write.
        /// </summary>
        public static void SaveConfig()
        {
            lock (lockObject)
            {
                try
                {
                    if (rowSetting == null) rowSetting = new LocalSetting();
                    if (!string.IsNullOrEmpty(CurrentUser.User))
                    {
                        rowSetting.User = CurrentUser.User;
                    }
                    string json = JsonConvert.SerializeObject(rowSetting, Formatting.Indented);
                    var encrypted = DbCrypto.Protect(json);
                    string path = UserSettingFilePath;
                    string dir = Path.GetDirectoryName(path);
                    // Creates the folder when it is missing, since File.WriteAllText needs the
                    // directory to exist.
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.WriteAllText(path, encrypted, Encoding.UTF8);
                }
                catch (Exception ex) { log.Error("Error save setting user: {0}", ex.Message); }
            }
        }
        /// <summary>
        /// The result is the local application data folder plus "Programs" and "Zalo".
        /// </summary>
        public static string ZaloDir()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.None) + @"\Programs";
            return Path.Combine(path, "Zalo");
        }
        /// <summary>
        /// When the stored path is empty or points to no file, it is replaced by the default under
        /// ZaloDir and saved. That default is returned without checking that it exists.
        /// </summary>
        public static string GetFileZalo()
        {
            string filepath = Instance.FileZalo;
            if (string.IsNullOrEmpty(filepath) || !File.Exists(filepath))
            {
                filepath = Path.Combine(ZaloDir(), @"Zalo.exe");
                Instance.FileZalo = filepath;
                SaveConfig();
            }
            return filepath;
        }
        /// <summary>
        /// Keeps a most-recent-first list of at most 15 entries. An entry already in the list moves
        /// to the front, so [A,B,C] plus C gives [C,A,B]. If it is the only entry, the method
        /// returns without saving.
        /// </summary>
        public static void AddFavorites(string menu)
        {
            var setting = Instance;
            if (setting.Favorites == null) setting.Favorites = new List<string>();
            if (setting.Favorites.Contains(menu))
            {
                if (setting.Favorites.Count == 1)
                    return;
                setting.Favorites.Remove(menu);
                setting.Favorites.Insert(0, menu);
            }
            else setting.Favorites.Insert(0, menu);
            // The insert can grow the list to 16, and this keeps the first 15, which drops the
            // oldest entry.
            if (setting.Favorites.Count > 15)
            {
                var t = new List<string>();
                for (int i = 0; i < 15; i++)
                    t.Add(setting.Favorites[i]);
                setting.Favorites.Clear();
                setting.Favorites.AddRange(t);
            }
            SaveConfig();
        }

        public static void SetNhanThongBao(bool value)
        {
            var setting = Instance;
            setting.NhanThongBao = value;
            SaveConfig();
        }

        public static void SetFormMainLegacy(bool value)
        {
            var setting = Instance;
            setting.FormMainLegacy = value;
            SaveConfig();
        }

        /// <summary>
        /// Clearing ThemeStyle makes the color win on the next load. The color is applied at once
        /// and saved without the hex migration used at load.
        /// </summary>
        public static void SetThemeColor(string value)
        {
            var setting = Instance;
            setting.ThemeColor = value;
            setting.ThemeStyle = null;
            FlatGlobalLayout.ApplyThemeColor(FlatColors.ParseColor(value));
            SaveConfig();
        }
        public static void SetCultureInfo(string value)
        { 
            var setting = Instance;
            setting.CultureInfo = value;
            SaveConfig();
        }

        /// <summary>Per-user grid chrome: number of leading frozen columns. Returns null when not stored.</summary>
        public static int? GetGridFixedCols(string gridName)
        {
            // A null or empty name never matches, and a name with no stored count returns null
            // rather than 0.
            if (string.IsNullOrEmpty(gridName)) return null;
            var dict = Instance.GridFixedCols;
            if (dict != null && dict.TryGetValue(gridName, out var value)) return value;
            return null;
        }

        /// <summary>Persist frozen-column count for one grid sheet (per user).</summary>
        public static void SetGridFixedCols(string gridName, int count)
        {
            if (string.IsNullOrEmpty(gridName)) return;
            var setting = Instance;
            if (setting.GridFixedCols == null) setting.GridFixedCols = new Dictionary<string, int>();
            if (setting.GridFixedCols.TryGetValue(gridName, out var existing) && existing == count) return;
            // Negative counts are stored as 0, so -2 is saved as 0. An equal stored value skips
            // the write.
            setting.GridFixedCols[gridName] = Math.Max(0, count);
            SaveConfig();
        }

        public static void SetGridRowDensity(string density, int customHeight)
        {
            var setting = Instance;
            // Saves only when the density text or the height differs from what is stored.
            if (string.Equals(setting.GridRowDensity, density, StringComparison.Ordinal) &&
                setting.GridRowHeight == customHeight)
                return;
            setting.GridRowDensity = density;
            setting.GridRowHeight = customHeight;
            SaveConfig();
        }

        public static void SetGridStyleMode(string mode)
        {
            var setting = Instance;
            if (string.Equals(setting.GridStyleMode, mode, StringComparison.Ordinal))
                return;
            setting.GridStyleMode = mode;
            SaveConfig();
        }

        public static void SetShowFlatGridQuickFilter(bool visible)
        {
            var setting = Instance;
            // The stored value is nullable, so a never-set null differs from false, and the first
            // call with false still saves.
            if (setting.ShowFlatGridQuickFilter == visible)
                return;
            setting.ShowFlatGridQuickFilter = visible;
            SaveConfig();
        }

        public static void SetExportItemFolder(string folder)
        {
            var setting = Instance;
            // The case-insensitive comparison means a change only in the folder's letter case is
            // not saved.
            if (string.Equals(setting.ExportItemFolder, folder, StringComparison.OrdinalIgnoreCase))
                return;
            setting.ExportItemFolder = folder;
            SaveConfig();
        }
        public static string GetCultureInfo()
        {
            // An empty or whitespace value falls back to ThamSoHeThong.CultureInfo.
            var vl = Instance.CultureInfo;
            if (!string.IsNullOrWhiteSpace(vl))
                return vl;

            return ThamSoHeThong.CultureInfo;
        }
    }
}

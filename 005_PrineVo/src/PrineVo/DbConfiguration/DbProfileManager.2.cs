using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using NLog;

namespace PrineVo.DbConfiguration
{
    /// <summary>
    /// Quản lý multi-profile DB. Lưu tại DbProfiles.json.
    /// </summary>
    public static class DbProfileManager
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Serialises loading and saving of the shared cache.
        /// </summary>
        private static readonly object fileLock = new object();
        private static DbProfileStoreData _cache;
        private static DbProfileStoreData _unreadFallback;

        /// <summary>
        /// Đường dẫn file DbProfiles.json.
        /// </summary>
        public static string ProfilesFilePath
        {
            get { return Path.Combine(TypeLoader.AppPath, "DbProfiles.json"); }
        }

        /// <summary>
        /// Kiểm tra file DbProfiles.json đã tồn tại hay chưa.
        /// </summary>
        public static bool HasProfilesFile
        {
            get
            {
                try
                {
                    // Any exception while building or probing the path counts as no file.
                    return File.Exists(ProfilesFilePath);
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Tải tất cả profiles từ ổ đĩa (cache-aware).
        /// </summary>
        public static DbProfileStoreData LoadProfiles(bool reload = false)
        {
            lock (fileLock)
            {
                // A cached store is returned as is, so changes on disk are only seen with reload
                // set to true.
                if (_cache != null && !reload)
                {
                    return _cache;
                }

                if (File.Exists(ProfilesFilePath))
                {
                    try
                    {
                        string json = File.ReadAllText(ProfilesFilePath);
                        DbProfileStoreData loaded = JsonConvert.DeserializeObject<DbProfileStoreData>(json);
                        if (loaded != null && loaded.Profiles != null && loaded.Profiles.Count > 0)
                        {
                            foreach (DbProfile prof in loaded.Profiles)
                            {
                                try
                                {
                                    // If decryption throws, the profile is kept with the
                                    // connection string as read from the file. Only this profile
                                    // is skipped, not the load.
                                    prof.ConnectionString = DbCrypto.SmartDecrypt(prof.ConnectionString);
                                    if (!string.IsNullOrEmpty(prof.ConnectionString))
                                    {
                                        prof.ParseConnectionString(prof.ConnectionString);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    logger.Warn("Failed to decrypt profile {0}: {1}", prof.Name, ex.Message);
                                }
                            }
                            // The cache holds decrypted connection strings; only the file holds
                            // protected ones.
                            _cache = loaded;
                            return _cache;
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Error reading DbProfiles.json: {0}", ex.Message);
                        // The file exists but could not be read, so this fallback is not cached
                        // and is never written over the file.
                        _unreadFallback = CreateFallbackStoreFromSettingConfig();
                        return _unreadFallback;
                    }
                }

                // A missing, empty or profile-less file lands here. The fallback is cached but
                // lives only in memory until something calls SaveProfiles.
                _cache = CreateFallbackStoreFromSettingConfig();
                return _cache;
            }
        }

        /// <summary>
        /// Tạo Profile In-Memory từ Setting.config khi DbProfiles.json mất hoặc rỗng.
        /// KHÔNG ghi gì ra đĩa.
        /// </summary>
        public static DbProfileStoreData CreateFallbackStoreFromSettingConfig()
        {
            DbProfileStoreData store = new DbProfileStoreData
            {
                ActiveProfile = "Default",
                Profiles = new List<DbProfile>()
            };

            try
            {
                // 1. Read raw (potentially encrypted) from Setting.config
                string rawSetting = null;
                try
                {
                    string raw = WelteRex.DbConfig.ReadRawSettingFromFile(WelteRex.DbConfig.ConfigFilePath);
                    if (!string.IsNullOrEmpty(raw))
                    {
                        string decrypted = DbCrypto.SmartDecrypt(raw);
                        // A value is accepted only if it decrypts to a recognised plain connection
                        // string. Anything else drops to step 2.
                        if (!string.IsNullOrWhiteSpace(decrypted) && DbCrypto.IsPlainTextConnectionString(decrypted))
                        {
                            rawSetting = decrypted;
                        }
                    }
                }
                catch (Exception readEx)
                {
                    logger.Warn("Failed to read raw setting for fallback profile: {0}", readEx.Message);
                }

                // 2. Fallback to legacy ConnectionString property
                if (string.IsNullOrWhiteSpace(rawSetting) || !DbCrypto.IsPlainTextConnectionString(rawSetting))
                {
                    rawSetting = WelteRex.DbConfig.ConnectionString;
                    if (!string.IsNullOrEmpty(rawSetting))
                    {
                        rawSetting = DbCrypto.SmartDecrypt(rawSetting);
                    }
                }

                // 3. Last resort default
                if (string.IsNullOrWhiteSpace(rawSetting))
                {
                    // Initial Catalog is deliberately left empty in this default.
                    rawSetting = "Data Source=(localdb)\\sydara;Initial Catalog=;Integrated Security=True;";
                }

                DbProfile profile = DbProfile.FromConnectionString("Default", rawSetting);
                store.Profiles.Add(profile);

                logger.Debug("Created in-memory fallback profile from Setting.config (Server: {0}, DB: {1})", profile.Server, profile.Database);
            }
            catch (Exception ex)
            {
                logger.Error("CreateFallbackStoreFromSettingConfig error: {0}", ex.Message);
                // Emergency hardcoded fallback
                DbProfile emergency = new DbProfile("Default")
                {
                    Server = @"(localdb)\sydara",
                    Integrated = true,
                    Mode = "LocalDBMode",
                    ConnectionString = @"Data Source=(localdb)\sydara;Initial Catalog=;Integrated Security=True;"
                };
                store.Profiles.Add(emergency);
            }

            return store;
        }

        /// <summary>
        /// Giữ lại phương thức cũ nhưng không ghi file, chỉ tạo profile in-memory từ Setting.config.
        /// </summary>
        public static DbProfileStoreData MigrateFromCurrentConfig()
        {
            // Writes nothing to disk, exactly like the fallback.
            return CreateFallbackStoreFromSettingConfig();
        }

        /// <summary>
        /// Lưu profiles xuống ổ đĩa (chuỗi kết nối được mã hóa).
        /// </summary>
        public static void SaveProfiles(DbProfileStoreData data = null)
        {
            lock (fileLock)
            {
                if (data != null)
                {
                    _cache = data;
                }

                if (_cache == null)
                {
                    // This path runs only when no data was passed and nothing is cached. The lock
                    // is re-entrant, so the nested LoadProfiles call on the same thread does not
                    // block. If LoadProfiles yields the in-memory fallback for a missing or empty
                    // file, that fallback gets written to disk here.
                    _cache = LoadProfiles(reload: true);
                }

                if (_unreadFallback != null && ReferenceEquals(_cache, _unreadFallback))
                {
                    _cache = null;
                    throw new IOException("DbProfiles.json could not be read; profiles were not saved.");
                }

                SaveProfilesInternal(_cache);
            }
        }

        private static void SaveProfilesInternal(DbProfileStoreData data)
        {
            try
            {
                // The output is written from clones, so the cache keeps plain connection strings
                // while the file gets protected ones. The written value is rebuilt from the
                // profile fields, not copied from ConnectionString.
                DbProfileStoreData outputClone = new DbProfileStoreData
                {
                    ActiveProfile = data.ActiveProfile,
                    Profiles = new List<DbProfile>()
                };

                foreach (DbProfile original in data.Profiles)
                {
                    DbProfile clone = original.Clone();
                    // Mã hóa connection string trước khi ghi đĩa
                    clone.ConnectionString = DbCrypto.Protect(clone.BuildConnectionString());
                    outputClone.Profiles.Add(clone);
                }

                string json = JsonConvert.SerializeObject(outputClone, Newtonsoft.Json.Formatting.Indented);
                File.WriteAllText(ProfilesFilePath, json);
            }
            catch (Exception ex)
            {
                logger.Error("Failed to save DbProfiles.json: {0}", ex.Message);
                // By this point SaveProfiles has already put the new data into _cache, so the
                // cache can be ahead of the file when this throws.
                throw;
            }
        }

        /// <summary>
        /// Lấy tất cả profiles.
        /// </summary>
        public static List<DbProfile> GetAllProfiles()
        {
            DbProfileStoreData data = LoadProfiles();
            // Returns the cached list itself, so changes made to it are seen by every caller and
            // written on the next save.
            return data.Profiles;
        }

        /// <summary>
        /// Lấy profile đang active.
        /// </summary>
        public static DbProfile GetActiveProfile()
        {
            DbProfileStoreData data = LoadProfiles();
            // Names match case-insensitively. When ActiveProfile names no profile, the first one
            // is used; the result is null only for an empty list.
            DbProfile active = data.Profiles.FirstOrDefault(p => string.Equals(p.Name, data.ActiveProfile, StringComparison.OrdinalIgnoreCase));
            return active ?? data.Profiles.FirstOrDefault();
        }

        /// <summary>
        /// Lấy tên profile đang active.
        /// </summary>
        public static string GetActiveProfileName()
        {
            DbProfile active = GetActiveProfile();
            return active != null ? active.Name : null;
        }

        /// <summary>
        /// Đặt profile active theo tên.
        /// </summary>
        public static void SetActiveProfile(string name)
        {
            DbProfileStoreData data = LoadProfiles();
            // An unknown name is ignored and nothing is saved.
            if (data.Profiles.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                data.ActiveProfile = name;
                SaveProfiles(data);
            }
        }

        /// <summary>
        /// Lấy profile theo tên.
        /// </summary>
        public static DbProfile GetProfile(string name)
        {
            DbProfileStoreData data = LoadProfiles();
            return data.Profiles.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Thêm hoặc cập nhật profile.
        /// </summary>
        public static void AddOrUpdateProfile(DbProfile profile)
        {
            if (profile == null || string.IsNullOrWhiteSpace(profile.Name))
            {
                throw new ArgumentException("Tên hồ sơ không hợp lệ");
            }

            DbProfileStoreData data = LoadProfiles();
            DbProfile existing = data.Profiles.FirstOrDefault(p => string.Equals(p.Name, profile.Name, StringComparison.OrdinalIgnoreCase));
            // The existing entry keeps its own Name and any fields not copied here. LastModified
            // becomes now rather than the incoming value.
            if (existing != null)
            {
                existing.Server = profile.Server;
                existing.Database = profile.Database;
                existing.User = profile.User;
                existing.Password = profile.Password;
                existing.MdfFile = profile.MdfFile;
                existing.Mode = profile.Mode;
                existing.Integrated = profile.Integrated;
                existing.ConnectionString = profile.ConnectionString;
                existing.LastModified = DateTime.Now;
                existing.CloudHostUpdatedAt = profile.CloudHostUpdatedAt;
            }
            else
            {
                // Added by reference, so later changes to the caller's object change the cache.
                data.Profiles.Add(profile);
            }

            // Set as active if no active profile or this is the first one
            if (string.IsNullOrWhiteSpace(data.ActiveProfile) || !data.Profiles.Any(p => string.Equals(p.Name, data.ActiveProfile, StringComparison.OrdinalIgnoreCase)))
            {
                data.ActiveProfile = profile.Name;
            }

            SaveProfiles(data);
        }

        /// <summary>
        /// Xóa profile (không cho xóa profile cuối; nếu xóa profile đang active thì chuyển active sang profile đầu tiên).
        /// </summary>
        public static bool DeleteProfile(string name)
        {
            DbProfileStoreData data = LoadProfiles();
            // The last profile is never removed, even when the name does not match any profile.
            if (data.Profiles.Count <= 1)
            {
                return false;
            }

            DbProfile existing = data.Profiles.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (existing != null)
            {
                data.Profiles.Remove(existing);
                if (string.Equals(data.ActiveProfile, name, StringComparison.OrdinalIgnoreCase))
                {
                    // At least one profile remains here because the count was two or more.
                    data.ActiveProfile = data.Profiles[0].Name;
                }
                SaveProfiles(data);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Xuất 1 profile sang file package bảo vệ bằng mật khẩu.
        /// </summary>
        public static void ExportSingleProfile(string profileName, string destinationFilePath, string password)
        {
            if (string.IsNullOrWhiteSpace(password))
            {
                throw new ArgumentException("Mật khẩu bảo vệ hồ sơ khi xuất là bắt buộc.", nameof(password));
            }

            DbProfile source = GetProfile(profileName);
            if (source == null)
            {
                throw new InvalidOperationException("Không tìm thấy hồ sơ '" + profileName + "' để xuất.");
            }

            PortableProfilePackage pkg = new PortableProfilePackage
            {
                Version = "2.0",
                ExportDate = DateTime.Now,
                ExportedFromMachine = Environment.MachineName,
                Profiles = new List<DbProfile>()
            };

            // Clone để mã hóa document đích độc lập với cấu hình hiện tại
            DbProfile clone = source.Clone();
            // Protected with the export password so the package can be opened with that password
            // alone. The cached source stays untouched.
            clone.ConnectionString = DbCrypto.EncryptPortable(clone.BuildConnectionString(), password);
            pkg.Profiles.Add(clone);

            string json = JsonConvert.SerializeObject(pkg, Newtonsoft.Json.Formatting.Indented);
            File.WriteAllText(destinationFilePath, json);
        }

        /// <summary>
        /// Đọc một hoặc nhiều profile từ file Setting.config hoặc sao lưu (PreSetupBackup) mà KHÔNG lưu vào ổ đĩa.
        /// Hỗ trợ nhiều vị trí key tag khác nhau.
        /// </summary>
        public static List<DbProfile> ReadProfilesFromConfigFile(string filePath, string profileName = null)
        {
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException("Không tìm thấy file cấu hình.", filePath);
            }

            List<DbProfile> importedProfiles = new List<DbProfile>();

            // Backup may carry the profile name in the filename: Setting_<profile>.config
            string fileNameNoExt = Path.GetFileNameWithoutExtension(filePath);
            string effectiveProfileName = profileName;

            // The file name is only consulted when the caller gave no name.
            if (string.IsNullOrWhiteSpace(effectiveProfileName) && !string.IsNullOrEmpty(fileNameNoExt))
            {
                if (fileNameNoExt.StartsWith("Setting_", StringComparison.OrdinalIgnoreCase)
                    && fileNameNoExt.Length > 8)
                {
                    // "Setting_" is 8 characters, so "Setting_Sales" gives "Sales". The Length
                    // check keeps the remainder non-empty.
                    effectiveProfileName = fileNameNoExt.Substring(8);
                }
                else if (fileNameNoExt.Equals("Setting", StringComparison.OrdinalIgnoreCase))
                {
                    // Plain "Setting" takes its name from the database in the connection string.
                    effectiveProfileName = null; // → DB name from connection string
                }
                else
                {
                    effectiveProfileName = fileNameNoExt; // fallback: treat non-Setting filename as profile name
                }
            }

            // 1. Parse modern config format with connectionStrings section
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, loading an imported file does not fetch external DTDs or
                // entities it references.
                doc.XmlResolver = null;
                doc.Load(filePath);

                XmlNodeList nodes = doc.SelectNodes("//connectionStrings/add") ?? doc.SelectNodes("//add");
                if (nodes != null)
                {
                    int counter = 1;
                    foreach (XmlNode node in nodes)
                    {
                        var element = node as XmlElement;
                        if (element != null)
                        {
                            // Attribute names are tried in this order, and the first non-empty
                            // value wins.
                            string rawValue = element.GetAttribute("connectionString");
                            if (string.IsNullOrEmpty(rawValue)) rawValue = element.GetAttribute("ConnectionString");
                            if (string.IsNullOrEmpty(rawValue)) rawValue = element.GetAttribute("value");
                            if (string.IsNullOrEmpty(rawValue)) rawValue = element.GetAttribute("Value");

                            if (string.IsNullOrWhiteSpace(rawValue))
                            {
                                continue;
                            }

                            // Entries that do not decrypt to a plain connection string are skipped
                            // without logging.
                            string decrypted = DbCrypto.SmartDecrypt(rawValue.Trim());
                            if (!string.IsNullOrEmpty(decrypted) && DbCrypto.IsPlainTextConnectionString(decrypted))
                            {
                                string pName = effectiveProfileName;
                                if (string.IsNullOrWhiteSpace(pName))
                                {
                                    // The temporary profile exists only to read the database name.
                                    DbProfile temp = DbProfile.FromConnectionString("temp", decrypted);
                                    pName = !string.IsNullOrWhiteSpace(temp.Database) ? temp.Database : "Default";
                                }

                                if (importedProfiles.Any(p => string.Equals(p.Name, pName, StringComparison.OrdinalIgnoreCase)))
                                {
                                    // The counter counts accepted entries plus one. For two
                                    // entries both named "Sales", the first keeps "Sales" and the
                                    // second becomes "Sales_2".
                                    pName = string.Format("{0}_{1}", pName, counter);
                                }

                                DbProfile prof = DbProfile.FromConnectionString(pName, decrypted);
                                importedProfiles.Add(prof);
                                counter++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Warn("Failed to parse XML in {0}: {1}", filePath, ex.Message);
            }

            // 2. Also try legacy raw setting fallback if no profiles found
            if (importedProfiles.Count == 0)
            {
                try
                {
                    string rawValue = WelteRex.DbConfig.ReadRawSettingFromFile(filePath);
                    if (!string.IsNullOrEmpty(rawValue))
                    {
                        string decrypted = DbCrypto.SmartDecrypt(rawValue);
                        if (!string.IsNullOrEmpty(decrypted) && DbCrypto.IsPlainTextConnectionString(decrypted))
                        {
                            string pName = effectiveProfileName;
                            // The "temp" name is replaced below once the database name is known.
                            DbProfile prof = DbProfile.FromConnectionString(pName ?? "temp", decrypted);
                            
                            if (string.IsNullOrWhiteSpace(pName))
                            {
                                pName = !string.IsNullOrWhiteSpace(prof.Database) ? prof.Database : "Default";
                            }
                            prof.Name = pName;
                            importedProfiles.Add(prof);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Warn("Fallback ReadRawSettingFromFile failed: {0}", ex.Message);
                }
            }

            return importedProfiles;
        }

        /// <summary>
        /// Đọc profile từ file Setting.config hoặc Backup mà KHÔNG lưu vào DbProfiles.json ngay lập tức.
        /// Trả về DbProfile đầu tiên tìm thấy.
        /// </summary>
        public static DbProfile ReadProfileFromConfigFile(string filePath, string profileName = null)
        {
            var profiles = ReadProfilesFromConfigFile(filePath, profileName);
            if (profiles == null || profiles.Count == 0)
            {
                throw new InvalidOperationException("Không tìm thấy chuỗi kết nối hợp lệ trong file " + Path.GetFileName(filePath) + ".");
            }
            // Only the first profile is returned; any others in the file are discarded.
            return profiles[0];
        }

        /// <summary>
        /// Tải lại chuỗi kết nối từ Setting.config và cập nhật profile mặc định.
        /// </summary>
        public static DbProfile ReloadFromSettingConfig(string profileName = "Default")
        {
            string configPath = WelteRex.DbConfig.ConfigFilePath;
            if (!File.Exists(configPath))
            {
                throw new FileNotFoundException("Không tìm thấy file Setting.config.", configPath);
            }

            // An explicit profileName is passed, so every entry read gets this name (suffixed on
            // duplicates) and the first one is imported, replacing any same-named profile.
            DbProfile profile = ReadProfileFromConfigFile(configPath, profileName);
            ImportProfile(profile, overwrite: true);
            return profile;
        }

        /// <summary>
        /// Đọc file nhập (Setting.config XML hoặc PortableProfilePackage JSON) và giải mã danh sách profile.
        /// Trả về danh sách profile từ package.
        /// </summary>
        public static List<DbProfile> ReadImportPackage(string sourceFilePath, string password = null)
        {
            if (!File.Exists(sourceFilePath))
            {
                throw new FileNotFoundException("Không tìm thấy file hồ sơ cần nhập.", sourceFilePath);
            }

            // Kiểm tra nếu là file .config hoặc tên file chứa "Setting" thì coi là XML cấu hình Setting gốc
            if (sourceFilePath.EndsWith(".config", StringComparison.OrdinalIgnoreCase) || Path.GetFileName(sourceFilePath).IndexOf("Setting", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // If the config read finds nothing, the file is still tried as a JSON package
                // below.
                var cfgProfiles = ReadProfilesFromConfigFile(sourceFilePath);
                if (cfgProfiles != null && cfgProfiles.Count > 0)
                {
                    return cfgProfiles;
                }
            }

            string json = File.ReadAllText(sourceFilePath);
            // The file is sniffed as XML whatever its name. If it is XML but yields no profiles,
            // it falls through to the JSON parse below.
            if (json.TrimStart().StartsWith("<"))
            {
                var cfgProfiles = ReadProfilesFromConfigFile(sourceFilePath);
                if (cfgProfiles != null && cfgProfiles.Count > 0)
                {
                    return cfgProfiles;
                }
            }

            PortableProfilePackage pkg = JsonConvert.DeserializeObject<PortableProfilePackage>(json);

            if (pkg == null || pkg.Profiles == null || pkg.Profiles.Count == 0)
            {
                throw new InvalidOperationException("File hồ sơ không chứa dữ liệu cấu hình hợp lệ.");
            }

            var resultList = new List<DbProfile>();
            foreach (DbProfile incoming in pkg.Profiles)
            {
                DbProfile imported = incoming.Clone();

                // Giải mã chuỗi kết nối từ document đích
                imported.ConnectionString = DbCrypto.SmartDecrypt(imported.ConnectionString, password);
                
                // Nếu giải mã ra chuỗi rỗng, có thể do file cũ lưu mật khẩu riêng biệt, thử giải mã từng phần
                if (string.IsNullOrEmpty(imported.ConnectionString))
                {
                    if (!string.IsNullOrEmpty(imported.Password))
                    {
                        imported.Password = DbCrypto.SmartDecrypt(imported.Password, password);
                    }
                    if (!string.IsNullOrEmpty(imported.Server))
                    {
                        imported.Server = DbCrypto.SmartDecrypt(imported.Server, password);
                    }
                }
                else
                {
                    // Fields are refreshed from the decrypted string so they agree with it.
                    imported.ParseConnectionString(imported.ConnectionString);
                }

                resultList.Add(imported);
            }

            return resultList;
        }

        /// <summary>
        /// Kiểm tra nhanh file JSON package có chứa hồ sơ bị mã hóa mật khẩu Portable (enc:p: hoặc enc:v2:) hay không.
        /// </summary>
        public static bool IsPackagePasswordProtected(string sourceFilePath)
        {
            if (!File.Exists(sourceFilePath)) return false;
            try
            {
                string json = File.ReadAllText(sourceFilePath);
                if (json.TrimStart().StartsWith("<")) return false;

                PortableProfilePackage pkg = JsonConvert.DeserializeObject<PortableProfilePackage>(json);
                if (pkg != null && pkg.Profiles != null)
                {
                    // Only connection-string prefixes are checked, case-insensitively. One
                    // protected profile is enough to return true.
                    return pkg.Profiles.Any(p => !string.IsNullOrEmpty(p.ConnectionString) && 
                        (p.ConnectionString.StartsWith("enc:p:", StringComparison.OrdinalIgnoreCase) || 
                         p.ConnectionString.StartsWith("enc:v2:", StringComparison.OrdinalIgnoreCase)));
                }
            }
            catch {}
            // Missing files, XML files and JSON that does not parse all report false.
            return false;
        }

        /// <summary>
        /// Nhập profile vào local store.
        /// </summary>
        public static void ImportProfile(DbProfile profile, bool overwrite = true)
        {
            if (profile == null)
            {
                return;
            }

            DbProfileStoreData data = LoadProfiles();
            int index = data.Profiles.FindIndex(p => string.Equals(p.Name, profile.Name, StringComparison.OrdinalIgnoreCase));

            if (index >= 0)
            {
                if (overwrite)
                {
                    // Overwrite replaces the whole object, unlike AddOrUpdateProfile, which copies
                    // fields into the existing entry.
                    data.Profiles[index] = profile;
                }
                else
                {
                    int counter = 1;
                    // Suffixes start at 1 and climb past taken names. With "Sales" and "Sales_1"
                    // present, the import becomes "Sales_2". The caller's object is renamed in
                    // place.
                    string newName = string.Format("{0}_{1}", profile.Name, counter);
                    while (data.Profiles.Any(p => string.Equals(p.Name, newName, StringComparison.OrdinalIgnoreCase)))
                    {
                        counter++;
                        newName = string.Format("{0}_{1}", profile.Name, counter);
                    }
                    profile.Name = newName;
                    data.Profiles.Add(profile);
                }
            }
            else
            {
                data.Profiles.Add(profile);
            }

            // The imported profile becomes active only when no valid active profile exists.
            if (string.IsNullOrWhiteSpace(data.ActiveProfile) || !data.Profiles.Any(p => string.Equals(p.Name, data.ActiveProfile, StringComparison.OrdinalIgnoreCase)))
            {
                data.ActiveProfile = profile.Name;
            }

            SaveProfiles(data);
        }
    }
}

/*
 * Keeps named database connection profiles in a JSON file next to the application and holds them
 * in a static cache guarded by one lock. LoadProfiles fills the cache from the file, decrypting
 * each profile's connection string, or builds a one-profile store from Setting.config when the
 * file is missing or holds no profiles. A fallback built because an existing file failed to read
 * goes into a separate field, and SaveProfiles and RenameProfile compare against it so it is never
 * written over that file. Most mutators load the cached store, change it in place and hand it to
 * SaveProfiles, which writes protected copies; the remaining methods move profiles to and from
 * portable JSON packages and XML .config files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Newtonsoft.Json;
using NLog;
using PrineVo;

namespace PrineVo.DbConfiguration
{
    /// <summary>
    /// Manages persisted DB connection profiles stored in DbProfiles.json.
    /// </summary>
    public static class DbProfileManager
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Serializes LoadProfiles, SaveProfiles and RenameProfile; C# lock is reentrant, so
        /// SaveProfiles and RenameProfile can call LoadProfiles while already holding it without
        /// deadlocking.
        /// </summary>
        private static readonly object fileLock = new object();
        
        // In-memory state mapping
        private static DbProfileStoreData _cache;
        /// <summary>
        /// Holds the store built after an existing DbProfiles.json failed to read; the save paths
        /// test the cache against it by reference to block writing that fallback data over the
        /// unreadable file.
        /// </summary>
        private static DbProfileStoreData _unreadFallback;

        /// <summary>
        /// Recomputed on every access from TypeLoader.AppPath, so it follows any change to that
        /// value.
        /// </summary>
        public static string ProfilesFilePath =>
            Path.Combine(TypeLoader.AppPath, "DbProfiles.json");

        public static bool HasProfilesFile
        {
            get
            {
                // Any exception while building the path or checking it is reported as "no file"
                // rather than thrown.
                try { return File.Exists(ProfilesFilePath); }
                catch { return false; }
            }
        }

        /// <summary>
        /// Loads profiles from DbProfiles.json.
        /// If missing or corrupted, falls back to a store built from Setting.config.
        /// </summary>
        public static DbProfileStoreData LoadProfiles(bool reload = false)
        {
            lock (fileLock)
            {
                // Returns the cached object itself, so callers that edit the returned store change
                // the shared state before any save happens.
                if (_cache != null && !reload)
                    return _cache;

                if (File.Exists(ProfilesFilePath))
                {
                    try
                    {
                        string json = File.ReadAllText(ProfilesFilePath);
                        DbProfileStoreData data = JsonConvert.DeserializeObject<DbProfileStoreData>(json);
                        // A file that deserializes to null or to a store with no profiles is not
                        // treated as an error; control falls through to the fallback below, and
                        // that fallback is cached exactly like a missing file's.
                        if (data != null && data.Profiles != null && data.Profiles.Count > 0)
                        {
                            // Decrypt individual profile connection strings
                            foreach (var profile in data.Profiles)
                            {
                                // Each profile decrypts in its own try, so one bad entry is logged
                                // and kept with its current value while the rest of the store
                                // still loads and is cached.
                                try
                                {
                                    profile.ConnectionString = DbCrypto.SmartDecrypt(profile.ConnectionString);
                                    if (!string.IsNullOrEmpty(profile.ConnectionString))
                                    {
                                        // Only a non-empty decrypted string is parsed back into
                                        // the profile; an empty result leaves the profile's other
                                        // fields as deserialized.
                                        profile.ParseConnectionString(profile.ConnectionString);
                                    }
                                }
                                catch (Exception ex)
                                {
                                    logger.Warn("Failed to decrypt profile {0}: {1}", profile.Name, ex.Message);
                                }
                            }
                            _cache = data;
                            return _cache;
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Error("Error reading DbProfiles.json: {0}", ex.Message);
                        // The file exists but could not be read, so this fallback is not cached
                        // and is never written over the file.
                        _unreadFallback = CreateFallbackStoreFromSettingConfig();
                        // Returned without setting _cache, so the next LoadProfiles call reads the
                        // file again instead of reusing this fallback.
                        return _unreadFallback;
                    }
                }

                // Migration: read from Setting.config and treat as fallback secondary
                _cache = CreateFallbackStoreFromSettingConfig();
                return _cache;
            }
        }

        /// <summary>
        /// Creates an in-memory fallback profile store from Setting.config.
        /// This is used ONLY as a read-time fallback when DbProfiles.json is missing.
        /// NEVER writes to Setting.config or DbProfiles.json — those are user-controlled.
        /// </summary>
        public static DbProfileStoreData CreateFallbackStoreFromSettingConfig()
        {
            // ActiveProfile starts as "Default", the same name every path below gives to the
            // profile it adds, so GetActiveProfile finds it by name.
            DbProfileStoreData store = new DbProfileStoreData
            {
                ActiveProfile = "Default",
                Profiles = new List<DbProfile>()
            };

            try
            {
                // Read raw plain-text connection string but DO NOT save it to file (prevent feedback loop)
                string plainText = null;
                try
                {
                    // First source is the raw entry from the config file; it is used only if,
                    // after SmartDecrypt, it is non-blank and passes IsPlainTextConnectionString.
                    string rawEntry = WelteRex.DbConfig.ReadRawSettingFromFile(WelteRex.DbConfig.ConfigFilePath);
                    if (!string.IsNullOrEmpty(rawEntry))
                    {
                        string decrypted = DbCrypto.SmartDecrypt(rawEntry);
                        if (!string.IsNullOrWhiteSpace(decrypted) && DbCrypto.IsPlainTextConnectionString(decrypted))
                        {
                            plainText = decrypted;
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Warn("Failed to read raw setting for fallback profile: {0}", ex.Message);
                }

                // Second source is DbConfig.ConnectionString, decrypted when non-empty; unlike the
                // first source this result is not re-checked with IsPlainTextConnectionString.
                if (string.IsNullOrWhiteSpace(plainText) || !DbCrypto.IsPlainTextConnectionString(plainText))
                {
                    plainText = WelteRex.DbConfig.ConnectionString;
                    if (!string.IsNullOrEmpty(plainText))
                    {
                        plainText = DbCrypto.SmartDecrypt(plainText);
                    }
                }

                // Last resort is a built-in LocalDB string, so the try path never builds a profile
                // from an empty string.
                if (string.IsNullOrWhiteSpace(plainText))
                {
                    plainText = "Data Source=(localdb)\\sydara;Initial Catalog=;Integrated Security=True;";
                }

                DbProfile def = DbProfile.FromConnectionString("Default", plainText);
                store.Profiles.Add(def);

                logger.Debug("Created in-memory fallback profile from Setting.config (Server: {0}, DB: {1})", def.Server, def.Database);
            }
            catch (Exception ex)
            {
                logger.Error("CreateFallbackStoreFromSettingConfig error: {0}", ex.Message);
                // If anything in the try throws, a hand-built Default profile using the same
                // server as the literal above is added, so the returned store still holds a usable
                // profile.
                DbProfile def = new DbProfile("Default")
                {
                    Server = "(localdb)\\sydara",
                    Integrated = true,
                    Mode = "LocalDBMode",
                    ConnectionString = "Data Source=(localdb)\\sydara;Initial Catalog=;Integrated Security=True;"
                };
                store.Profiles.Add(def);
            }

            return store;
        }

        /// <summary>
        /// Migration: create a profile store from current Setting.config.
        /// This method does not write to DbProfiles.json on its own.
        /// Callers must explicitly call SaveProfiles() if they intend to persist.
        /// </summary>
        public static DbProfileStoreData MigrateFromCurrentConfig()
        {
            // Same result as CreateFallbackStoreFromSettingConfig; persisting it is left to the
            // caller.
            return CreateFallbackStoreFromSettingConfig();
        }

        /// <summary>
        /// Saves all profiles to DbProfiles.json with machine-bound protection.
        /// </summary>
        public static void SaveProfiles(DbProfileStoreData data = null)
        {
            lock (fileLock)
            {
                // A passed store replaces the cache before the write, so the caller's changes
                // become the shared state even if the write then throws.
                if (data != null)
                {
                    _cache = data;
                }

                // With no argument and no cache, the current file contents (or a fallback) are
                // loaded first so there is something to write.
                if (_cache == null)
                {
                    _cache = LoadProfiles(reload: true);
                }

                // Refuses to persist a store that came from a failed read, and clears the cache so
                // the next LoadProfiles goes back to the file. Example: DbProfiles.json is
                // corrupt, LoadProfiles returns the fallback, SetActiveProfile passes it here, and
                // an IOException is thrown with the file untouched.
                if (_unreadFallback != null && ReferenceEquals(_cache, _unreadFallback))
                {
                    _cache = null;
                    throw new IOException("DbProfiles.json could not be read; profiles were not saved.");
                }

                SaveProfilesInternal(_cache);
            }
        }

        /// <summary>
        /// Both callers hold fileLock when calling this.
        /// </summary>
        private static void SaveProfilesInternal(DbProfileStoreData data)
        {
            try
            {
                // Create a deep copy and protect individual connection strings
                DbProfileStoreData protectedStore = new DbProfileStoreData
                {
                    ActiveProfile = data.ActiveProfile,
                    Profiles = new List<DbProfile>()
                };

                foreach (var profile in data.Profiles)
                {
                    // Works on clones so the in-memory cache keeps decrypted strings while only
                    // the file receives protected ones.
                    DbProfile copy = profile.Clone();
                    // Strings already machine-protected are written unchanged; any other is
                    // rebuilt from the profile's fields with BuildConnectionString before
                    // protection, so the stored string comes from the fields rather than the
                    // in-memory ConnectionString text.
                    if (!DbCrypto.IsMachineProtected(copy.ConnectionString))
                    {
                        copy.ConnectionString = DbCrypto.Protect(copy.BuildConnectionString());
                    }
                    protectedStore.Profiles.Add(copy);
                }

                string json = JsonConvert.SerializeObject(protectedStore, Newtonsoft.Json.Formatting.Indented);
                // WriteAllText replaces the whole file with the new JSON.
                File.WriteAllText(ProfilesFilePath, json);

                // DO NOT SYNC BACK TO Setting.config. Setting.config and profiles are independent.
                // Modifying profiles/importing package must not change the user's Setting.config.
            }
            catch (Exception ex)
            {
                logger.Error("Failed to save DbProfiles.json: {0}", ex.Message);
                // Rethrows after logging so the caller sees the failure; when called from
                // SaveProfiles the cache already holds the unsaved data.
                throw;
            }
        }

        public static List<DbProfile> GetAllProfiles()
        {
            // Returns the cached list itself; adding or removing items through it changes the
            // cache without saving.
            var store = LoadProfiles();
            return store.Profiles;
        }

        public static DbProfile GetActiveProfile()
        {
            var store = LoadProfiles();
            // Names match ignoring case; if no profile matches ActiveProfile the first profile is
            // returned, or null when the list is empty.
            var active = store.Profiles.FirstOrDefault(p => 
                string.Equals(p.Name, store.ActiveProfile, StringComparison.OrdinalIgnoreCase));
            
            return active ?? store.Profiles.FirstOrDefault();
        }

        public static string GetActiveProfileName()
        {
            return GetActiveProfile()?.Name;
        }

        public static void SetActiveProfile(string name)
        {
            var store = LoadProfiles();
            // A name that matches no profile is ignored with nothing saved; a match stores the
            // caller's casing as ActiveProfile.
            if (store.Profiles.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                store.ActiveProfile = name;
                SaveProfiles(store);
            }
        }

        public static DbProfile GetProfile(string name)
        {
            var store = LoadProfiles();
            return store.Profiles.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public static void AddOrUpdateProfile(DbProfile profile)
        {
            if (profile == null || string.IsNullOrWhiteSpace(profile.Name))
                throw new ArgumentException("Tên hồ sơ không hợp lệ");

            var store = LoadProfiles();
            var existing = store.Profiles.FirstOrDefault(p => string.Equals(p.Name, profile.Name, StringComparison.OrdinalIgnoreCase));
            
            // An existing profile (matched ignoring case) is updated field by field, so it keeps
            // its own Name casing and the passed object is not stored; LastModified is set to now
            // rather than copied.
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
                store.Profiles.Add(profile);
            }

            // The active profile switches to this one only when none is set or the current name no
            // longer matches any profile.
            if (string.IsNullOrWhiteSpace(store.ActiveProfile) || 
                !store.Profiles.Any(p => string.Equals(p.Name, store.ActiveProfile, StringComparison.OrdinalIgnoreCase)))
            {
                store.ActiveProfile = profile.Name;
            }

            SaveProfiles(store);
        }

        public static bool RenameProfile(string currentName, string newName)
        {
            if (string.IsNullOrWhiteSpace(newName))
                throw new ArgumentException("Tên hồ sơ không được để trống.", nameof(newName));

            newName = newName.Trim();

            // The whole rename runs under the lock so loading, duplicate checking and writing act
            // as one step.
            lock (fileLock)
            {
                var store = LoadProfiles();
                // Same guard as SaveProfiles against writing a fallback from an unreadable file,
                // but the cache is left as is.
                if (_unreadFallback != null && ReferenceEquals(store, _unreadFallback))
                    throw new IOException("DbProfiles.json could not be read; profiles were not saved.");
                DbProfile profile = store.Profiles.FirstOrDefault(p =>
                    string.Equals(p.Name, currentName, StringComparison.OrdinalIgnoreCase));

                if (profile == null)
                    return false;

                // The duplicate check skips the profile being renamed, so changing only the case,
                // such as "prod" to "Prod", is allowed.
                if (store.Profiles.Any(p => p != profile && string.Equals(p.Name, newName, StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException("Hồ sơ '" + newName + "' đã tồn tại. Vui lòng chọn tên khác.");

                // The rename builds a new store with a clone in the original's place and swaps the
                // cache only after SaveProfilesInternal succeeds; if writing throws, the cached
                // store and profile keep the old name.
                DbProfile renamed = profile.Clone();
                renamed.Name = newName;
                renamed.LastModified = DateTime.Now;

                DbProfileStoreData nextStore = new DbProfileStoreData
                {
                    ActiveProfile = string.Equals(store.ActiveProfile, profile.Name, StringComparison.OrdinalIgnoreCase)
                        ? newName
                        : store.ActiveProfile,
                    Profiles = store.Profiles.Select(p => p == profile ? renamed : p).ToList()
                };

                SaveProfilesInternal(nextStore);
                _cache = nextStore;
                return true;
            }
        }

        public static bool DeleteProfile(string name)
        {
            var store = LoadProfiles();
            // Deletion is refused when one or fewer profiles exist, so the store never becomes
            // empty.
            if (store.Profiles.Count <= 1)
                return false;

            var prof = store.Profiles.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
            if (prof != null)
            {
                store.Profiles.Remove(prof);
                if (string.Equals(store.ActiveProfile, name, StringComparison.OrdinalIgnoreCase))
                {
                    // At least one profile remains here because of the count check. Example:
                    // profiles "A" and "B" with "A" active; deleting "A" leaves "B", which becomes
                    // active.
                    store.ActiveProfile = store.Profiles[0].Name;
                }
                SaveProfiles(store);
                return true;
            }
            return false;
        }

        public static void ExportSingleProfile(string profileName, string destinationFilePath, string password)
        {
            if (string.IsNullOrWhiteSpace(password))
                throw new ArgumentException("Mật khẩu bảo vệ hồ sơ khi xuất là bắt buộc.", nameof(password));

            DbProfile profile = GetProfile(profileName);
            if (profile == null)
                throw new InvalidOperationException("Không tìm thấy hồ sơ '" + profileName + "' để xuất.");

            // The package holds one clone whose connection string is rebuilt from its fields and
            // encrypted with the password; the stored profile and DbProfiles.json are not changed.
            PortableProfilePackage pkg = new PortableProfilePackage
            {
                Version = "2.0",
                ExportDate = DateTime.Now,
                ExportedFromMachine = Environment.MachineName,
                Profiles = new List<DbProfile>()
            };

            DbProfile clone = profile.Clone();
            // Encrypt the consolidated connection string using passphrase encryption
            clone.ConnectionString = DbCrypto.EncryptPortable(clone.BuildConnectionString(), password);
            
            pkg.Profiles.Add(clone);

            string json = JsonConvert.SerializeObject(pkg, Newtonsoft.Json.Formatting.Indented);
            // Overwrites any existing file at the destination.
            File.WriteAllText(destinationFilePath, json);
        }

        /// <summary>
        /// Reads a list of profiles from a legacy or new .config file.
        /// Parses connection strings even if they are encrypted.
        /// If the file has no connectionStrings section, falls back to appSettings.
        /// </summary>
        public static List<DbProfile> ReadProfilesFromConfigFile(string filePath, string profileName = null)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException("Không tìm thấy file cấu hình.", filePath);

            List<DbProfile> result = new List<DbProfile>();
            // Name derivation when no profileName is given: "Setting_Prod.config" gives "Prod",
            // "Setting.config" gives null so each profile is named from its database, and
            // "Backup.config" gives "Backup". A file named exactly "Setting_" fails the length
            // check (8 characters) and keeps "Setting_" as its name.
            string extractedProfileName = Path.GetFileNameWithoutExtension(filePath);
            string parsedProfileName = profileName;
            if (string.IsNullOrWhiteSpace(parsedProfileName))
            {
                if (!string.IsNullOrEmpty(extractedProfileName))
                {
                    if (extractedProfileName.StartsWith("Setting_", StringComparison.OrdinalIgnoreCase) && extractedProfileName.Length > 8)
                    {
                        parsedProfileName = extractedProfileName.Substring(8);
                    }
                    else if (extractedProfileName.Equals("Setting", StringComparison.OrdinalIgnoreCase))
                    {
                        parsedProfileName = null;
                    }
                    else
                    {
                        parsedProfileName = extractedProfileName;
                    }
                }
            }

            try
            {
                XmlDocument xDoc = new XmlDocument();
                // A null resolver keeps the loader from fetching external resources such as DTDs
                // referenced by the file.
                xDoc.XmlResolver = null;
                xDoc.Load(filePath);

                XmlNodeList connNodes = xDoc.SelectNodes("//connectionStrings/add") 
                                      ?? xDoc.SelectNodes("//add");

                // Try to read connection strings from connectionStrings section
                if (connNodes != null)
                {
                    int index = 1;
                    // Each add element is tried with four attribute spellings in turn; entries
                    // that don't decrypt to a plain-text connection string are skipped without
                    // advancing index.
                    foreach (XmlNode node in connNodes)
                    {
                        if (node is XmlElement el)
                        {
                            string raw = el.GetAttribute("connectionString");
                            if (string.IsNullOrEmpty(raw)) raw = el.GetAttribute("ConnectionString");
                            if (string.IsNullOrEmpty(raw)) raw = el.GetAttribute("value");
                            if (string.IsNullOrEmpty(raw)) raw = el.GetAttribute("Value");

                            if (string.IsNullOrWhiteSpace(raw))
                                continue;

                            string decrypted = DbCrypto.SmartDecrypt(raw.Trim());
                            if (!string.IsNullOrEmpty(decrypted) && DbCrypto.IsPlainTextConnectionString(decrypted))
                            {
                                string name = parsedProfileName;
                                if (string.IsNullOrWhiteSpace(name))
                                {
                                    var tempProfile = DbProfile.FromConnectionString("temp", decrypted);
                                    // Without a fixed name, the profile is named after its
                                    // Database, or "Default" when that is blank.
                                    name = !string.IsNullOrWhiteSpace(tempProfile.Database) ? tempProfile.Database : "Default";
                                }

                                // A name already used gets the running count of accepted entries
                                // as a suffix, and that suffixed name is not itself re-checked.
                                // Example: parsed name "Prod" and three valid entries give "Prod",
                                // "Prod_2" and "Prod_3".
                                if (result.Any(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)))
                                {
                                    name = $"{name}_{index}";
                                }

                                DbProfile profile = DbProfile.FromConnectionString(name, decrypted);
                                result.Add(profile);
                                index++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An XML failure is only logged; profiles added before it are kept, and the
                // appSettings fallback below runs only when none were added.
                logger.Warn("Failed to parse XML in {0}: {1}", filePath, ex.Message);
            }

            // Fallback: if no connectionStrings both or failed, use standard reader (appSettings)
            if (result.Count == 0)
            {
                try
                {
                    string rawEntry = WelteRex.DbConfig.ReadRawSettingFromFile(filePath);
                    if (!string.IsNullOrEmpty(rawEntry))
                    {
                        string decrypted = DbCrypto.SmartDecrypt(rawEntry);
                        if (!string.IsNullOrEmpty(decrypted) && DbCrypto.IsPlainTextConnectionString(decrypted))
                        {
                            string name = parsedProfileName;
                            // Built under "temp" first when no name is known, so its parsed
                            // Database can supply the name before Name is set.
                            DbProfile profile = DbProfile.FromConnectionString(name ?? "temp", decrypted);
                            if (string.IsNullOrWhiteSpace(name))
                            {
                                name = !string.IsNullOrWhiteSpace(profile.Database) ? profile.Database : "Default";
                            }
                            profile.Name = name;
                            result.Add(profile);
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Warn("Fallback ReadRawSettingFromFile failed: {0}", ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads a single profile from a legacy or new .config file.
        /// </summary>
        public static DbProfile ReadProfileFromConfigFile(string filePath, string profileName = null)
        {
            var list = ReadProfilesFromConfigFile(filePath, profileName);
            if (list == null || list.Count == 0)
                throw new InvalidOperationException("Không tìm thấy chuỗi kết nối hợp lệ trong file " + Path.GetFileName(filePath) + ".");
            
            // Only the first profile is returned; any others read from the file are dropped.
            return list[0];
        }

        /// <summary>
        /// Độc lập hoàn toàn: Đọc lại profile từ Setting.config và LƯU THẲNG VÀO HỒ SƠ (Không ghi đè lại Setting.config).
        /// Sử dụng để đồng bộ/nạp lại hồ sơ từ file cấu hình nguồn.
        /// </summary>
        public static DbProfile ReloadFromSettingConfig(string profileName = "Default")
        {
            string path = WelteRex.DbConfig.ConfigFilePath;
            if (!File.Exists(path))
                throw new FileNotFoundException("Không tìm thấy file Setting.config.", path);

            DbProfile profile = ReadProfileFromConfigFile(path, profileName);
            // Replaces any stored profile with the same name (ignoring case) by this new object
            // and saves; Setting.config itself is only read.
            ImportProfile(profile, overwrite: true);
            
            return profile;
        }

        public static List<DbProfile> ReadImportPackage(string sourceFilePath, string password = null)
        {
            if (!File.Exists(sourceFilePath))
                throw new FileNotFoundException("Không tìm thấy file hồ sơ cần nhập.", sourceFilePath);

            // Attempt 1: If ends in .config or contains "Setting", parse as traditional config XML
            if (sourceFilePath.EndsWith(".config", StringComparison.OrdinalIgnoreCase) || 
                Path.GetFileName(sourceFilePath).IndexOf("Setting", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                var list = ReadProfilesFromConfigFile(sourceFilePath);
                if (list != null && list.Count > 0)
                    return list;
            }

            // Attempt 2: Raw text read, check if it starts with XML tag
            string raw = File.ReadAllText(sourceFilePath);
            if (raw.TrimStart().StartsWith("<"))
            {
                // It's an XML snippet
                var list = ReadProfilesFromConfigFile(sourceFilePath);
                if (list != null && list.Count > 0)
                    return list;
            }

            // Attempt 3: Parse as a JSON package
            PortableProfilePackage pkg = JsonConvert.DeserializeObject<PortableProfilePackage>(raw);
            if (pkg == null || pkg.Profiles == null || pkg.Profiles.Count == 0)
            {
                throw new InvalidOperationException("File hồ sơ không chứa dữ liệu cấu hình hợp lệ.");
            }

            // Decrypt portable package connection strings using password (or unprotect if machine-bound)
            var clonedList = new List<DbProfile>();
            foreach (var profile in pkg.Profiles)
            {
                DbProfile copy = profile.Clone();
                // Each profile is cloned and its string decrypted with the given password, which
                // may be null; the package objects themselves are not changed.
                copy.ConnectionString = DbCrypto.SmartDecrypt(copy.ConnectionString, password);
                
                if (!string.IsNullOrEmpty(copy.ConnectionString))
                {
                    copy.ParseConnectionString(copy.ConnectionString);
                }
                else
                {
                    // When the connection string decrypts to empty, the Password and Server fields
                    // are decrypted individually instead.
                    if (!string.IsNullOrEmpty(copy.Password))
                        copy.Password = DbCrypto.SmartDecrypt(copy.Password, password);
                    if (!string.IsNullOrEmpty(copy.Server))
                        copy.Server = DbCrypto.SmartDecrypt(copy.Server, password);
                }
                clonedList.Add(copy);
            }

            return clonedList;
        }

        /// <summary>
        /// Kiểm tra package có phải là encrypt không
        /// </summary>
        public static bool IsPackagePasswordProtected(string sourceFilePath)
        {
            if (!File.Exists(sourceFilePath)) return false;
            try
            {
                string raw = File.ReadAllText(sourceFilePath);
                
                // XML content returns false before any JSON parsing is attempted.
                if (raw.TrimStart().StartsWith("<"))
                {
                    return false; // Raw XML snippet is NOT password protected portable data
                }

                PortableProfilePackage pkg = JsonConvert.DeserializeObject<PortableProfilePackage>(raw);
                if (pkg != null && pkg.Profiles != null)
                {
                    // True when any profile's connection string carries either prefix; missing
                    // files, parse errors and unprefixed strings all give false.
                    return pkg.Profiles.Any(p => !string.IsNullOrEmpty(p.ConnectionString) &&
                           (p.ConnectionString.StartsWith("enc:p:", StringComparison.OrdinalIgnoreCase) ||
                            p.ConnectionString.StartsWith("enc:v2:", StringComparison.OrdinalIgnoreCase)));
                }
            }
            catch { }
            return false;
        }

        public static void ImportProfile(DbProfile profile, bool overwrite = true)
        {
            if (profile == null) return;
            var store = LoadProfiles();
            
            // Matches ignoring case, so "prod" collides with a stored "Prod".
            int existingIndex = store.Profiles.FindIndex(p => string.Equals(p.Name, profile.Name, StringComparison.OrdinalIgnoreCase));
            if (existingIndex >= 0)
            {
                if (overwrite)
                {
                    // Overwrite replaces the stored object with the passed one, dropping every
                    // field of the old profile.
                    store.Profiles[existingIndex] = profile;
                }
                else
                {
                    // Without overwrite the first free suffix starting at 1 is used. Example:
                    // "Prod" and "Prod_1" exist, so the import becomes "Prod_2"; the passed
                    // profile's Name is changed in place.
                    int postfix = 1;
                    string newName = $"{profile.Name}_{postfix}";
                    while (store.Profiles.Any(p => string.Equals(p.Name, newName, StringComparison.OrdinalIgnoreCase)))
                    {
                        postfix++;
                        newName = $"{profile.Name}_{postfix}";
                    }
                    profile.Name = newName;
                    store.Profiles.Add(profile);
                }
            }
            else
            {
                store.Profiles.Add(profile);
            }

            // Same rule as AddOrUpdateProfile: the imported profile becomes active only when no
            // valid active name exists.
            if (string.IsNullOrWhiteSpace(store.ActiveProfile) || 
                !store.Profiles.Any(p => string.Equals(p.Name, store.ActiveProfile, StringComparison.OrdinalIgnoreCase)))
            {
                store.ActiveProfile = profile.Name;
            }

            SaveProfiles(store);
        }
    }
}

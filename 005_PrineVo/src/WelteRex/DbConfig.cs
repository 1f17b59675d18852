/*
 * Resolves the application's SQL Server connection string once, in the static constructor. It
 * tries the active database profile first, then the "constr" entry in Setting.config, which is
 * decoded through DbCrypto, and finally a built-in localdb string. The string is cached in
 * ConnectionString and _Builder, both shared static state that writers replace under the obj lock.
 * The Server, Database, IsMdf, IsLocal, IsCloud and PrettyServer properties are all derived from
 * Builder. ApplyCloudHostBeforeConnect replaces only the server part, guarded by a timestamp. It
 * persists the change either to the active profile or, through WriteSetting, to Setting.config,
 * and then updates the cache.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Xml;

namespace WelteRex
{

    public class DbConfig
    {
        #region Fields

        public static readonly NLog.Logger log = NLog.LogManager.GetLogger("DbConfig");

        /// <summary>
        /// Lock object shared by Builder's lazy creation and by every place that swaps
        /// ConnectionString and _Builder together.
        /// </summary>
        static object obj = new object();

        private static readonly string KEY;
        private static readonly string CloudHostStampKey;
        private static readonly string DefaultConnString;

        #endregion

        /// <summary>
        /// Ghi log lỗi
        /// </summary>
        public static void LogError(Exception ex)
        {
            log.Error("Error: {1}", ex.Message, ex);
        }
        /// <summary>
        /// Kiểm tra xem file cấu hình có tồn tại hay không
        /// </summary>
        public static bool IsConfigFileExists => File.Exists(ConfigFilePath);

        /// <summary>
        /// Đường dẫn đến file cấu hình (Setting.config)
        /// </summary>
        /// <remarks>Nằm tại thư mục "exe" của ứng dụng</remarks>
        public static string ConfigFilePath => Path.Combine(PrineVo.TypeLoader.AppPath, "Setting.config");

        /// <summary>
        /// Có nên xài file mdf đính kèm hay không
        /// </summary>    
        public static bool ShouldAttach => IsLocal || IsMdf;

        /// <summary>
        /// True when DataSource contains "(localdb)" or starts with "np:". The default string's
        /// DataSource, (localdb)\sydara, therefore counts as an mdf, so ShouldAttach is true when
        /// no setting is found.
        /// </summary>
        public static bool IsMdf
        {
            get
            {
                string server = Builder.DataSource;
                return IsMdfType(server);
            }
        }

        /// <summary>
        /// localdb (using attach file(.mdf)
        /// </summary>
        public static bool IsLocal => Server.StartsWith(".");

        /// <summary>
        /// Chuỗi kết nối cơ sở dữ liệu
        /// </summary>
        /// <remarks>Mặc định sẽ dùng <see cref="DefaultConnString"/></remarks>
        public static string ConnectionString { get; private set; }

        /// <summary>
        /// Database name (no extension)(for backup)
        /// </summary>
        public static string DatabaseNameToBackup
        {
            get
            {
                try
                {
                    // The catalog name wins when it is set. Otherwise the attach file name is used
                    // without its extension, so "Data.mdf" becomes "Data", and an empty attach
                    // file gives an empty name.
                    var builder = Builder;
                    if (!string.IsNullOrEmpty(builder.InitialCatalog))
                        return builder.InitialCatalog;
                    else
                        return Path.GetFileNameWithoutExtension(builder.AttachDBFilename);
                }
                catch (Exception x)
                {
                    LogError(x);
                    return "";
                }
            }

        }

        /// <summary>
        /// Database name(with extension)
        /// </summary>
        public static string Database
        {
            get
            {
                try
                {
                    // Returns the same catalog name as DatabaseNameToBackup when one is set, but
                    // keeps the extension of an attach file, so "Data.mdf" stays "Data.mdf".
                    var builder = Builder;
                    if (!string.IsNullOrEmpty(builder.InitialCatalog))
                        return builder.InitialCatalog;
                    else
                        return Path.GetFileName(builder.AttachDBFilename);
                }
                catch (Exception x)
                {
                    LogError(x);
                    return "";
                }
            }
        }

        /// <summary>
        /// Tên máy chủ SQL (sqlserver)
        /// </summary>
        public static string Server
        {
            get
            {
                try
                {
                    var builder = Builder;

                    // Joins the server and database with a hyphen. For example, the default
                    // string, which has an empty catalog and no attach file, yields
                    // "(localdb)\sydara-".
                    return $"{builder.DataSource}-{Database}";
                }
                catch (Exception x)
                {
                    LogError(x);
                    return "Local";
                }
            }
        }

        /// <summary>
        /// Tên máy chủ SQL cho dễ đọc
        /// </summary>
        public static string PrettyServer
        {
            get
            {
                try
                {
                    // The checks run in this order, so a local or mdf source is always shown as
                    // "(local)" even if its name also matches the cloud test.
                    if (IsMdf || IsLocal)
                        return "(local)/" + Database;
                    else if (IsCloud)
                        return "cloud.sydara" + "/" + Database;
                    else
                        return Builder.DataSource + "/" + Database;
                }
                catch (Exception x)
                {
                    LogError(x);
                    return "(local)/" + Database;
                }
            }
        }

        public static bool IsCloud
        {
            get
            {
                try
                {
                    if (IsLocal || IsMdf)
                        return false;
                    string ds = Builder.DataSource;
                    return ds.Contains("sydara") && !ds.StartsWith("192");
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Tên file mdf (ko có dữ liệu khi ko được nối với file)
        /// </summary>
        public static string MdfFile => Builder.AttachDBFilename;


        /// <summary>
        /// File MDF?
        /// </summary>
        public static bool IsMdfType(string server)
        {
            return server.Contains("(localdb)") || server.StartsWith("np:");//local database
        }



        /// <summary>
        /// Static constructor
        /// </summary>
        static DbConfig()
        {
            // These readonly fields must be assigned before Init runs, because Init reads KEY and
            // DefaultConnString. The log and obj initializers have already run at this point, so
            // LogError works inside Init.
            KEY = "constr";
            CloudHostStampKey = "CloudHostUpdatedAt";
            DefaultConnString = @"Data Source=(localdb)\sydara;Initial Catalog=;Integrated Security = True;";
            Init();

        }

        /// <summary>
        /// Resolution order is: an already cached string, then the active profile, then the raw
        /// setting from the file. If nothing usable is found, DefaultConnString is used. Every path
        /// that resolves a string also rebuilds _Builder from it, so the derived properties agree
        /// with ConnectionString.
        /// </summary>
        private static string Init()
        {
            try
            {
                if (!string.IsNullOrEmpty(ConnectionString))
                {
                    return ConnectionString;
                }
                if (PrineVo.DbConfiguration.DbProfileManager.HasProfilesFile)
                {
                    try
                    {
                        var store = PrineVo.DbConfiguration.DbProfileManager.LoadProfiles();
                        if (store != null && store.Profiles != null && store.Profiles.Count > 0)
                        {
                            // The active profile is matched by name, ignoring case. If no profile
                            // matches, the first profile is used.
                            var activeP = store.Profiles.Find(p => string.Equals(p.Name, store.ActiveProfile, StringComparison.OrdinalIgnoreCase))
                                          ?? store.Profiles[0];
                            if (!string.IsNullOrEmpty(activeP?.ConnectionString))
                            {
                                ConnectionString = activeP.ConnectionString;
                                _Builder = new SqlConnectionStringBuilder(ConnectionString);
                                return ConnectionString;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A profile store that cannot be read is only logged, and resolution falls
                        // through to Setting.config.
                        LogError(ex);
                    }
                }

                string rawFromFile = ReadSetting(KEY);

                if (string.IsNullOrEmpty(rawFromFile))
                {
                    rawFromFile = DefaultConnString;
                }

                string plaintext;
                // Plain-text strings are used as they are. Machine-protected strings are
                // unprotected, and if that fails the raw text is kept. Anything else goes through
                // SmartDecrypt.
                if (PrineVo.DbConfiguration.DbCrypto.IsPlainTextConnectionString(rawFromFile))
                {
                    plaintext = rawFromFile;
                }
                else if (PrineVo.DbConfiguration.DbCrypto.IsMachineProtected(rawFromFile))
                {
                    try
                    {
                        plaintext = PrineVo.DbConfiguration.DbCrypto.Unprotect(rawFromFile);
                    }
                    catch (Exception ex)
                    {
                        LogError(ex);
                        plaintext = rawFromFile;
                    }
                }
                else
                {
                    plaintext = PrineVo.DbConfiguration.DbCrypto.SmartDecrypt(rawFromFile);
                }

                // A decode step that produced nothing usable falls back to the localdb default
                // rather than leaving the cache empty.
                if (string.IsNullOrWhiteSpace(plaintext))
                {
                    plaintext = DefaultConnString;
                }

                ConnectionString = plaintext;
                _Builder = new SqlConnectionStringBuilder(ConnectionString);

                return ConnectionString;
            }
            catch (Exception ex)
            {
                // This catch also covers a resolved string that SqlConnectionStringBuilder rejects
                // as malformed: the default is then cached instead.
                LogError(ex);
                ConnectionString = DefaultConnString;
                _Builder = new SqlConnectionStringBuilder(ConnectionString);
                return DefaultConnString;
            }
        }

        static SqlConnectionStringBuilder _Builder;
        /// <summary>
        /// Uses double-checked locking: the unlocked test skips the lock once a builder exists, and
        /// the second test inside the lock stops two threads from both creating one.
        /// </summary>
        public static SqlConnectionStringBuilder Builder
        {
            get
            {
                if (_Builder == null)
                    lock (obj)
                        if (_Builder == null)
                            _Builder = new SqlConnectionStringBuilder(ConnectionString);
                return _Builder;
            }
        }

        /// <summary>
        /// Hot-swap the live connection string in place when the cloud updates the DB host.
        /// Only replaces the DataSource, so Initial Catalog and Integrated Security are preserved.
        /// With a profiles file the active profile is updated; otherwise Setting.config is rewritten.
        /// </summary>
        /// <param name="host">New DataSource value (host\instance, IP,PORT, etc.).</param>
        /// <param name="updatedAt">Server timestamp from Cloud — used to ignore stale updates.</param>
        /// <returns>True when the call swapped the connection string and persisted it.</returns>
        public static bool ApplyCloudHostBeforeConnect(string host, DateTime updatedAt)
        {
            // A blank host or DateTime.MinValue is rejected, so a missing timestamp can never
            // count as newer.
            if (string.IsNullOrWhiteSpace(host) || updatedAt == DateTime.MinValue) return false;
            try
            {
                if (PrineVo.DbConfiguration.DbProfileManager.HasProfilesFile)
                {
                    var activeProfile = PrineVo.DbConfiguration.DbProfileManager.GetActiveProfile();
                    if (activeProfile == null || string.IsNullOrWhiteSpace(activeProfile.ConnectionString)) return false;

                    // An equal timestamp is also rejected. For example, if 10:00 is stored, an
                    // update stamped 10:00 or 09:59 returns false, while one stamped 10:01 is
                    // applied.
                    if (activeProfile.CloudHostUpdatedAt.HasValue && updatedAt <= activeProfile.CloudHostUpdatedAt.Value)
                        return false;

                    // Only DataSource is replaced, and the builder carries the other keys over.
                    // For example, "Data Source=old;Initial Catalog=Shop" with host "new" becomes
                    // "Data Source=new;Initial Catalog=Shop".
                    var updated = new System.Data.SqlClient.SqlConnectionStringBuilder(activeProfile.ConnectionString);
                    string oldHost = updated.DataSource;
                    string newHost = host.Trim();
                    updated.DataSource = newHost;

                    // The profile is cloned and reparsed before saving, so its parsed fields and
                    // its stamp match the new string. This branch does not write Setting.config.
                    var updatedProfile = activeProfile.Clone();
                    updatedProfile.ConnectionString = updated.ConnectionString;
                    updatedProfile.ParseConnectionString();
                    updatedProfile.CloudHostUpdatedAt = updatedAt;
                    PrineVo.DbConfiguration.DbProfileManager.AddOrUpdateProfile(updatedProfile);

                    // The profile is saved first, and the cache is swapped only afterwards, so a
                    // failed save leaves the running connection unchanged.
                    lock (obj)
                    {
                        ConnectionString = updated.ConnectionString;
                        _Builder = new SqlConnectionStringBuilder(ConnectionString);
                    }
                    log.Info($"Cloud updated profile '{activeProfile.Name}': {oldHost} -> {newHost}, at {updatedAt:o}");
                    return true;
                }

                // Without a profiles file, the stamp is kept in Setting.config under appSettings
                // and is compared by the same not-newer rule.
                var stored = ReadCloudHostUpdatedAt();
                if (stored.HasValue && updatedAt <= stored.Value)
                {
                    return false;
                }

                // The new string is built from the cached connection string, not from the file, so
                // any edit made to the file after startup is not merged.
                var builder = new SqlConnectionStringBuilder(ConnectionString);
                string oldSource = builder.DataSource;
                builder.DataSource = host.Trim();

                // WriteSetting saves the string and the stamp together and refreshes the cache. A
                // false result means neither the file nor the cache changed.
                if (!WriteSetting(builder.ConnectionString, updatedAt))
                    return false;

                log.Info($"Cloud updated: {oldSource} -> {builder.DataSource}, at: {updatedAt:o}");
                return true;
            }
            catch (Exception ex)
            {
                LogError(ex);
                return false;
            }
        }

        /// <summary>
        /// Viết chuỗi kết nối vào tệp cấu hình. See
        /// <see cref="PrineVo.DbConfiguration.DbCrypto"/> for the stored format.
        /// </summary>
        /// <param name="value">Chuỗi kết nối để ghi vào Setting.config</param>
        /// <returns>True nếu ghi thành công, False nếu có lỗi</returns>
        public static bool WriteSetting(string value)
        {
            return WriteSetting(value, null);
        }

        /// <summary>
        /// Reads the last accepted Cloud host timestamp from Setting.config.
        /// Returns null when no stamp is stored yet.
        /// </summary>
        private static DateTime? ReadCloudHostUpdatedAt()
        {
            // A missing file gives the in-memory skeleton, which has no appSettings, so no stamp
            // is found. An unreadable file gives a null document, and the method returns null.
            XmlDocument doc = loadConfigDocument();
            XmlNode appSettings = doc?.SelectSingleNode("//appSettings");
            if (appSettings == null) return null;

            foreach (XmlNode child in appSettings.ChildNodes)
            {
                if (!(child is XmlElement el)) continue;
                if (!string.Equals(el.GetAttribute("key"), CloudHostStampKey, StringComparison.OrdinalIgnoreCase)) continue;
                // Matching entries whose value does not parse are skipped, and the loop continues
                // to the next one. RoundtripKind keeps the DateTimeKind from the "o" format that
                // WriteSetting produces.
                if (DateTime.TryParse(el.GetAttribute("value"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d))
                    return d;
            }
            return null;
        }

        /// <summary>
        /// Writes the connection string to Setting.config under the well-known
        /// <c>constr</c> key and optionally persists the accepted Cloud host stamp
        /// under an <c>appSettings</c> entry so later updates that are not newer are ignored.
        /// </summary>
        private static bool WriteSetting(string value, DateTime? cloudHostUpdatedAt)
        {
            try
            {
                string sCaiDat = KEY;
                string sTuyChon = "connectionString";
                var doc = loadConfigDocument();
                if (doc == null)
                    return false;

                // Looks up the section under either casing. If neither exists, it is created under
                // the root, and the root itself is created first if the document has none.
                var connectionStringsElm = doc.SelectSingleNode("//connectionStrings")
                                          ?? doc.SelectSingleNode("//ConnectionStrings");
                if (connectionStringsElm == null)
                {
                    var root = doc.DocumentElement
                               ?? (XmlElement)doc.AppendChild(doc.CreateElement("configuration"));
                    connectionStringsElm = root.AppendChild(doc.CreateElement("connectionStrings"));
                }

                XmlElement existing = null;
                foreach (XmlNode child in connectionStringsElm.ChildNodes)
                {
                    if (!(child is XmlElement el)) continue;
                    // An entry matches when its name, Name, key or Key attribute equals "constr",
                    // ignoring case. These are the same attributes ReadRawSettingFromFile checks.
                    if (!string.Equals(el.LocalName, "add", StringComparison.OrdinalIgnoreCase)) continue;
                    var nameValue = el.GetAttribute("name");
                    if (string.IsNullOrEmpty(nameValue)) nameValue = el.GetAttribute("Name");
                    if (string.IsNullOrEmpty(nameValue)) nameValue = el.GetAttribute("key");
                    if (string.IsNullOrEmpty(nameValue)) nameValue = el.GetAttribute("Key");
                    if (string.Equals(nameValue, sCaiDat, StringComparison.OrdinalIgnoreCase))
                    {
                        existing = el;
                        break;
                    }
                }

                // Only the file copy is protected. The cache below stores the plain value, so
                // ConnectionString never holds the protected form.
                string stored = PrineVo.DbConfiguration.DbCrypto.Protect(value);

                if (existing != null)
                {
                    existing.SetAttribute(sTuyChon, stored);
                    // Removing the value attribute leaves connectionString as the only copy in the
                    // element, so the reader cannot pick up an old value from it.
                    if (existing.HasAttribute("value"))
                        existing.RemoveAttribute("value");
                }
                else
                {
                    var add = doc.CreateElement("add");
                    add.SetAttribute("name", sCaiDat);
                    add.SetAttribute(sTuyChon, stored);
                    connectionStringsElm.AppendChild(add);
                }
                if (cloudHostUpdatedAt.HasValue)
                {
                    var appSettings = doc.SelectSingleNode("//appSettings")
                                      ?? doc.DocumentElement.AppendChild(doc.CreateElement("appSettings"));
                    XmlElement stampEl = null;
                    foreach (XmlNode child in appSettings.ChildNodes)
                    {
                        if (!(child is XmlElement el)) continue;
                        if (!string.Equals(el.GetAttribute("key"), CloudHostStampKey, StringComparison.OrdinalIgnoreCase)) continue;
                        stampEl = el;
                        break;
                    }
                    if (stampEl == null)
                    {
                        stampEl = doc.CreateElement("add");
                        appSettings.AppendChild(stampEl);
                    }
                    stampEl.SetAttribute("key", CloudHostStampKey);
                    stampEl.SetAttribute("value", cloudHostUpdatedAt.Value.ToString("o", CultureInfo.InvariantCulture));
                }
                // The file is saved before the cache is swapped, so if saving throws, the old
                // string stays live and the method returns false.
                doc.Save(ConfigFilePath);

                lock (obj)
                {
                    ConnectionString = value;
                    _Builder = new SqlConnectionStringBuilder(ConnectionString);
                }

                return true;
            }
            catch (Exception x)
            {
                LogError(x);

                return false;
            }
        }


        /// <summary>
        /// Loads the config document, building a default skeleton in memory if the file
        /// is missing.
        /// </summary>
        private static XmlDocument loadConfigDocument()
        {
            // A missing file yields a skeleton holding the plain default under "constr". The
            // skeleton is only written to disk when WriteSetting saves it. A parse failure is
            // logged and returns null.
            try
            {
                var doc = new XmlDocument();
                var path = ConfigFilePath;
                if (File.Exists(path))
                {
                    doc.Load(path);
                }
                else
                {
                    var root = doc.CreateElement("configuration");
                    var connStrings = doc.CreateElement("connectionStrings");
                    var add = doc.CreateElement("add");
                    add.SetAttribute("name", KEY);
                    add.SetAttribute("connectionString", DefaultConnString);
                    connStrings.AppendChild(add);
                    root.AppendChild(connStrings);
                    doc.AppendChild(root);
                }
                return doc;
            }
            catch (Exception x)
            {
                LogError(x);
                return null;
            }
        }

        /// <summary>
        /// Read a raw <c>add</c> connection setting from an arbitrary config file. Returns the raw
        /// value as it appears in the file or null when not found.
        /// </summary>
        public static string ReadRawSettingFromFile(string filePath, string key = null)
        {
            // key defaults to "constr". The search covers every add element anywhere in the
            // document, appSettings included, and returns the first non-empty connectionString,
            // ConnectionString, value or Value attribute, trimmed and still in its stored,
            // possibly protected, form.
            key = key ?? KEY;
            try
            {
                if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath)) return null;
                var doc = new XmlDocument();
                doc.Load(filePath);
                XmlNodeList nodes = doc.SelectNodes("//add");
                if (nodes != null)
                {
                    foreach (XmlNode node in nodes)
                    {
                        if (!(node is XmlElement elm)) continue;
                        var nameAttr = elm.GetAttribute("name");
                        if (string.IsNullOrEmpty(nameAttr)) nameAttr = elm.GetAttribute("Name");
                        if (string.IsNullOrEmpty(nameAttr)) nameAttr = elm.GetAttribute("key");
                        if (string.IsNullOrEmpty(nameAttr)) nameAttr = elm.GetAttribute("Key");
                        if (!string.Equals(nameAttr, key, StringComparison.OrdinalIgnoreCase)) continue;
                        var raw = elm.GetAttribute("connectionString");
                        if (string.IsNullOrEmpty(raw)) raw = elm.GetAttribute("ConnectionString");
                        if (string.IsNullOrEmpty(raw)) raw = elm.GetAttribute("value");
                        if (string.IsNullOrEmpty(raw)) raw = elm.GetAttribute("Value");
                        if (!string.IsNullOrEmpty(raw)) return raw.Trim();
                    }
                    // Fallback: standard .NET connectionStrings schema.
                    var csRoot = doc.SelectSingleNode("//connectionStrings")
                                 ?? doc.SelectSingleNode("//ConnectionStrings");
                    if (csRoot != null)
                    {
                        foreach (XmlNode child in csRoot.ChildNodes)
                        {
                            if (!(child is XmlElement el)) continue;
                            if (!string.Equals(el.LocalName, "add", StringComparison.OrdinalIgnoreCase)) continue;
                            var cs = el.GetAttribute("connectionString");
                            if (string.IsNullOrEmpty(cs)) cs = el.GetAttribute("ConnectionString");
                            if (string.IsNullOrEmpty(cs)) cs = el.GetAttribute("value");
                            if (string.IsNullOrEmpty(cs)) cs = el.GetAttribute("Value");
                            if (!string.IsNullOrEmpty(cs)) return cs.Trim();
                        }
                    }
                }
            }
            catch (Exception x)
            {
                LogError(x);
            }
            return null;
        }

        /// <summary>
        /// Đọc chuỗi kết nối từ tệp cấu hình
        /// </summary>
        /// <param name="Key">Khoá cần đọc (bỏ qua để lấy giá trị mặc định</param>
        /// <returns>Chuỗi kết nối phục vụ</returns>
        private static string ReadSetting(string Key)
        {
            try
            {
                // An empty or missing entry gives the default string, so Init never receives an
                // empty raw value from this path.
                string raw = ReadRawSettingFromFile(ConfigFilePath, Key);
                if (!string.IsNullOrEmpty(raw)) return raw;
                return DefaultConnString;
            }
            catch (Exception x)
            {
                LogError(x);
                return DefaultConnString;
            }
        }
    }
}

/*
 * Holds the application's SQL Server connection string, stored in the connectionStrings section of
 * Setting.config in the application folder, and derives display and backup names from it. The
 * static constructor runs Init once before any member is used. Init decrypts the stored value or,
 * when it still looks like a plain connection string, keeps it and writes it back encrypted
 * through WriteSetting. Builder parses ConnectionString lazily, and WriteSetting replaces both the
 * stored string and Builder, so the derived properties follow the latest saved value.
 */
using PrivoLix;
using PrineVo;
using NLog;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Xml;

namespace WelteRex
{
    public class DbConfig
    {
        public static readonly Logger log = LogManager.GetLogger("DbConfig");

        private static object obj = new object();
        private static readonly string KEY = "constr";
        /// <summary>
        /// Used when the config holds no value or cannot be read; because it contains "Data
        /// Source", Init treats it as plain text and writes it to the file encrypted.
        /// </summary>
        private static readonly string DefaultConnString = @"Data Source=(localdb)\adaline;Initial Catalog=;Integrated Security = True;";

        private static SqlConnectionStringBuilder _Builder;

        public static void LogError(Exception ex)
        {
            log.Error("Error: {1}", ex.Message, ex);
        }

        public static bool IsConfigFileExists => File.Exists(ConfigFilePath);
        private static string ConfigFilePath => Path.Combine(TypeLoader.AppPath, "Setting.config");

        /// <summary>
        /// Attach applies to local servers and to LocalDB or a named pipe (an attached .mdf).
        /// </summary>
        public static bool ShouldAttach => IsLocal || IsMdf;
        public static bool IsMdf => IsMdfType(Builder.DataSource);
        /// <summary>
        /// Server returns DataSource joined to the database name, so this is true for data sources
        /// such as "." or ".\SQLEXPRESS"; when Server falls back to "Local" it is false.
        /// </summary>
        public static bool IsLocal => Server.StartsWith(".");

        /// <summary>
        /// Get conn string from config, for whatever reason, no need realtime data for connection string.
        /// </summary>
        public static string ConnectionString { get; private set; }

        /// <summary>
        /// For database backups, user can decide to use name of file/catalog for backup name
        /// Need database backup to be accurate
        /// </summary>
        public static string DatabaseNameToBackup
        {
            get
            {
                try
                {
                    var db = DbConfig.Builder;
                    var dbBackup = db.InitialCatalog;
                    if (!string.IsNullOrEmpty(dbBackup))
                    {
                        return dbBackup;
                    }
                    // With no catalog the attached file name without its extension is used, so an
                    // AttachDBFilename ending in shop.mdf yields shop, while Database below keeps
                    // the extension and yields shop.mdf.
                    return System.IO.Path.GetFileNameWithoutExtension(db.AttachDBFilename);
                }
                catch (Exception ex)
                {
                    DbConfig.LogError(ex);
                }
                return "";
            }
        }

        /// <summary>
        /// Get database name (catalog, or attached file name with extension)
        /// </summary>
        public static string Database
        {
            get
            {
                try
                {
                    var db = DbConfig.Builder;
                    var dbBackup = db.InitialCatalog;
                    if (!string.IsNullOrEmpty(dbBackup))
                    {
                        return dbBackup;
                    }
                    return System.IO.Path.GetFileName(db.AttachDBFilename);
                }
                catch (Exception ex)
                {
                    DbConfig.LogError(ex);
                }
                return "";
            }
        }

        /// <summary>
        /// Get data source joined with database name, add to file name to indicate which branch it backups to
        /// Example: "192.168.1.1-evtero.
        /// </summary>
        public static string Server
        {
            get
            {
                try
                {
                    var datasource = DbConfig.Builder;
                    var ds = datasource.DataSource;
                    // With DataSource "." and catalog Sales this returns ".-Sales"; any exception
                    // from Builder yields "Local" instead.
                    return ds + "-" + Database;
                }
                catch (Exception ex)
                {
                    DbConfig.LogError(ex);
                }
                return "Local";
            }
        }

        /// <summary>
        /// Get pretty server name from config, remove localdb for nicer UI
        /// </summary>
        public static string PrettyServer
        {
            get
            {
                try
                {
                    // The checks run in order, so a local or LocalDB source is never shown as
                    // cloud. The fallback below cannot throw, because Database catches its own
                    // exceptions and returns "".
                    if (IsMdf || IsLocal)
                    {
                        return "(local)/" + DbConfig.Database;
                    }
                    else if (IsCloud)
                    {
                        return "cloud.sydara/" + DbConfig.Database;
                    }
                    else
                    {
                        return Builder.DataSource + "/" + DbConfig.Database;
                    }
                }
                catch (Exception ex)
                {
                    DbConfig.LogError(ex);
                }
                return "(local)/" + DbConfig.Database;
            }
        }

        public static bool IsCloud
        {
            get
            {
                try
                {
                    if (IsLocal || IsMdf) return false;
                    var ds = DbConfig.Builder;
                    var server = ds.DataSource;
                    // Servers whose address starts with "192" are treated as LAN and not cloud,
                    // even when they contain "sydara".
                    return server.Contains("sydara") && !server.StartsWith("192");
                }
                catch
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Exist if we're using localdb and attach
        /// </summary>
        public static string MdfFile => Builder.AttachDBFilename;

        public static bool IsMdfType(string server)
        {
            // A null server throws here; IsMdf passes Builder.DataSource, which is an empty string
            // rather than null when no data source is set.
            return server.Contains("(localdb)") || server.StartsWith("np:");
        }

        static DbConfig()
        {
            // Static field initializers, including KEY and DefaultConnString, have already run
            // when this body calls Init, and the string Init returns is discarded.
            Init();
        }

        /// <summary>
        /// Returns early when ConnectionString is already set, so repeated calls do not reread the
        /// file. On an exception the default string is only returned, and ConnectionString keeps
        /// whatever was assigned before the failure.
        /// </summary>
        private static string Init()
        {
            try
            {
                // Only get from value. No need to getValue
                if (!string.IsNullOrEmpty(ConnectionString))
                {
                    return ConnectionString;
                }
                string s = ReadSetting(KEY);
                if (string.IsNullOrEmpty(s))
                {
                    s = DefaultConnString;
                }

                // Keywords decide whether the stored value is encrypted: a value containing any of
                // these three is taken as a plain connection string, and anything else goes to
                // Decryptor.Decrypt.
                if (s.Contains("Data Source") || s.Contains("Initial Catalog") || s.Contains("Integrated Security"))
                {
                    // plain connection string, e.g. the very first run after installation: store it encrypted
                    ConnectionString = s;
                    try
                    {
                        // A failed write is only logged, so ConnectionString still holds the plain
                        // value for this run and the file keeps its previous content.
                        WriteSetting(s);
                    }
                    catch (Exception ex)
                    {
                        LogError(ex);
                    }
                }
                else
                {
                    // standard execution path
                    ConnectionString = Decryptor.Decrypt(s);
                }
                return ConnectionString;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }

            return DefaultConnString;
        }

        /// <summary>
        /// Double-checked creation under obj means concurrent first reads parse ConnectionString
        /// once; the instance is then shared until WriteSetting replaces it.
        /// </summary>
        public static SqlConnectionStringBuilder Builder
        {
            get
            {
                if (_Builder == null)
                {
                    lock (obj)
                    {
                        if (_Builder == null)
                        {
                            _Builder = new SqlConnectionStringBuilder(ConnectionString);
                        }
                    }
                }
                return _Builder;
            }
        }

        /// <summary>
        /// Encrypts value into the add element named constr, creating it under connectionStrings
        /// when absent, then saves the file and updates ConnectionString and Builder. The XPath
        /// //add searches the whole document. A document without connectionStrings, or a null
        /// document, throws a NullReferenceException to the caller; on success it returns true.
        /// </summary>
        public static bool WriteSetting(string value)
        {
            string Key = KEY;
            string AttName = "connectionString";
            XmlDocument doc = loadConfigDocument();

            XmlNode node = doc.SelectSingleNode("//connectionStrings");
            XmlElement e = (XmlElement)node.SelectSingleNode(string.Format("//add[@name='{0}']", Key));
            string encrypted = Decryptor.Encrypt(value);
            if (e != null)
            {
                e.SetAttribute(AttName, encrypted);
            }
            else
            {
                XmlElement add = doc.CreateElement("add");
                add.SetAttribute("name", Key);
                add.SetAttribute(AttName, encrypted);

                node.AppendChild(add);
            }
            doc.Save(ConfigFilePath);
            ConnectionString = value;
            _Builder = new SqlConnectionStringBuilder(ConnectionString);
            return true;
        }

        /// <summary>
        /// When Setting.config is missing, builds an unsaved in-memory default whose add element
        /// stores the default under a value attribute. ReadSetting reads connectionString, so it
        /// gets an empty string, Init falls back to DefaultConnString, and WriteSetting then
        /// creates the file. Load failures are logged and return null.
        /// </summary>
        private static XmlDocument loadConfigDocument()
        {
            try
            {
                var doc = new XmlDocument();
                if (File.Exists(ConfigFilePath))
                    doc.Load(ConfigFilePath);
                else
                {
                    XmlElement configNode = doc.CreateElement("configuration");
                    XmlElement connectionStringNode = doc.CreateElement("connectionStrings");
                    XmlElement addNode = doc.CreateElement("add");
                    addNode.SetAttribute("name", KEY);
                    addNode.SetAttribute("value", DefaultConnString);

                    connectionStringNode.AppendChild(addNode);
                    configNode.AppendChild(connectionStringNode);
                    doc.AppendChild(configNode);
                }    

                return doc;
            }
            catch (Exception e)
            {
                LogError(e);
                return null;
            }
        }

        private static string ReadSetting(string Key)
        {
            try
            {
                XmlDocument doc = loadConfigDocument();
                XmlNode node = doc.SelectSingleNode("//connectionStrings");
                // A missing connectionStrings or add element, or a null document, throws here or
                // on the next line and is caught below, so ReadSetting returns DefaultConnString.
                XmlElement e = (XmlElement)node.SelectSingleNode(string.Format("//add[@name='{0}']", Key));

                var value = e.GetAttribute("connectionString");
                return value;
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
            return DefaultConnString;
        }
    }
}

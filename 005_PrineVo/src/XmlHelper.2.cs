using NLog;
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Static-only store for user settings and remember-me data, backed by Setting.xml next to the
/// executable; the private constructor blocks instances.
/// </summary>
public class XmlHelper
{
    private static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    private static readonly object fileLock = new object();
    private static readonly string PREFIX = "enc_";
    private static readonly string ConfigFile = Path.Combine(Application.StartupPath, "Setting.xml");

    private static XmlDocument document;
    private XmlHelper() { }

    internal static XmlDocument Document
    {
        get
        {
            // The first check runs without the lock so later reads cost nothing; the second check
            // inside the lock keeps two threads from both loading the file.
            if (document != null) return document;

            lock (fileLock)
            {
                if (document == null)
                {
                    document = new XmlDocument();
                    try
                    {
                        // A missing or zero-length file is replaced by a default document, because
                        // Load on an empty file throws.
                        if (File.Exists(ConfigFile) && (new FileInfo(ConfigFile).Length > 0))
                        {
                            document.Load(ConfigFile);
                        }
                        else
                        {
                            // create default config and write it to disk
                            CreateDefaultConfig(document);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any load failure, such as malformed XML, falls back to an empty Settings
                        // root that is written over the file, so unreadable settings are lost
                        // rather than retried.
                        log.Error("ReadXml {0}", e.Message, e);
                        CreateDefaultConfig(document);
                    }
                }
            }
            return document;
        }
    }

    /// <summary>
    /// Resets the document to a declaration plus an empty Settings root and saves it; a failed save
    /// is only logged and the in-memory default is kept.
    /// </summary>
    private static void CreateDefaultConfig(XmlDocument doc)
    {
        try
        {
            // RemoveAll is needed because this also runs after a partial Load, which can leave
            // nodes behind.
            doc.RemoveAll();
            var dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            doc.AppendChild(dec);
            var root = doc.CreateElement("Settings");
            doc.AppendChild(root);
            // save initial doc so file exists (safe because we hold lock when called from Document)
            doc.Save(ConfigFile);
        }
        catch (Exception ex)
        {
            log.Error("CreateDefaultConfig error: {0}", ex.Message, ex);
        }
    }

    /// <summary>
    /// Cache of key to value, filled from the document on first use and updated by both save
    /// methods.
    /// </summary>
    private static Dictionary<string, string> settings = new Dictionary<string, string>();
    private static Dictionary<string, string> GetSettings()
    {
        // An empty cache is re-read on every call, so a file with no settings is parsed again each
        // time.
        if (settings.Count <= 0) settings = ReadAsDictionary();
        return settings;
    }

    /// <summary>
    /// Builds key to value pairs from Setting elements; the keys come from CaiDat and the values
    /// from TuyChon, both trimmed.
    /// </summary>
    private static Dictionary<string, string> ReadAsDictionary()
    {
        var keySettings = new Dictionary<string, string>();
        try
        {
            XmlNodeList settingNodes = Document.SelectNodes("/Settings/Setting");
            foreach (XmlNode settingNode in settingNodes)
            {
                var keyNode = settingNode.SelectSingleNode("CaiDat");
                var valueNode = settingNode.SelectSingleNode("TuyChon");
                // A Setting with no CaiDat is skipped; a missing TuyChon becomes an empty string
                // rather than null.
                if (keyNode == null) continue;
                string key = keyNode.InnerText.Trim();
                string value = valueNode != null ? valueNode.InnerText.Trim() : "";
                // ensure single entry per key (override duplicates)
                keySettings[key] = value;
            }
        }
        catch (Exception ex)
        {
            // On failure the pairs read so far are returned, so the cache can end up partial.
            log.Warn("Failed to read : {0}", ex.Message, ex);
        }

        return keySettings;
    }



    /// <summary>
    /// Reads the remember-me flag, user and password. A password stored with the "enc_" prefix is
    /// decrypted, while a plain non-empty one is flagged for rewriting.
    /// </summary>
    public static RememberMeInfo GetRememberMe()
    {
        try
        {
            var dict = GetSettings();
            var _RememberMe = dict.TryGetValue("NhoMK", out string strRememberMe);
            var _UserLocal = dict.TryGetValue("UserLocal", out string UserLocal);
            var _PassLocal = dict.TryGetValue("PassLocal", out string PassLocal);


            bool needMigrateToDb = false;
            // PassLocal is null when the key is absent; then no decryption and no migration
            // happen.
            if (PassLocal != null)
            {
                if (PassLocal.StartsWith(PREFIX))
                {
                    var f = PassLocal.Substring(PREFIX.Length);
                    // Only the part after "enc_" is decrypted, e.g. "enc_XYZ" passes "XYZ".
                    PassLocal = PrivoLix.Decryptor.Decrypt(f);
                }
                else
                {
                    // An empty plain password does not trigger the rewrite, since there is nothing
                    // to protect.
                    needMigrateToDb = PassLocal.Length > 0;
                }
            }
            // Chuyển kiểu
            var info = new RememberMeInfo()
            {
                Remember = TalriRo.Fields.ToBool(strRememberMe, false),
                User = UserLocal,
                Password = PassLocal
            };
            
            
            // first time upgrade
            if (needMigrateToDb)
            {
                // A blank "old" value guarantees SaveRememberMe sees a change and writes, because
                // info carries the plain password.
                var latest = new RememberMeInfo
                {
                    Remember = false,
                    User = "",
                    Password = ""
                };

                SaveRememberMe(latest, info); // re-save so the stored password gets encrypted
            }
            
            return info;
        }
        catch (Exception ex)
        {
            // Any failure, including a decrypt error, returns empty defaults: Remember false, with
            // User and Password null.
            log.Error("getsetting {0}", ex.Message, ex);
        }

        return new RememberMeInfo();
    }

    /// <summary>
    /// Save if value is new
    /// </summary>
    /// <param name="old"></param>
    /// <param name="latest"></param>
    public static void SaveRememberMe(RememberMeInfo old, RememberMeInfo latest)
    {
        bool isChange = false;
        try
        {
            // The comparison sits in a try so a null old or latest counts as "no change" instead
            // of throwing.
            isChange = old.Remember != latest.Remember || (!string.Equals(old.User, latest.User)) || (!string.Equals(old.Password, latest.Password));
        }
        catch
        {
        }

        if (!isChange) return;

        // The write runs through TalriRo.Utils.Run, and the password is always stored with
        // the "enc_" prefix, even when it is empty.
        TalriRo.Utils.Run(() =>
        {
            // Tạo dictionary thủ công
            var dictionary = new Dictionary<string, string>();
            dictionary["NhoMK"] = latest.Remember.ToString();
            dictionary["UserLocal"] = latest.User;
            dictionary["PassLocal"] = PREFIX + PrivoLix.Decryptor.Encrypt(latest.Password);

            // Gọi phương thức SaveSettings
            SaveSettings(dictionary);
        });
    }

    /// <summary>
    /// Get a value from config
    /// </summary>
    /// <param name="sCaiDat"></param>
    /// <returns></returns>
    public static string GetSettingValue(string sCaiDat)
    {
        // Returns null when the key is absent.
        var dict = GetSettings();
        dict.TryGetValue(sCaiDat, out string ret);
        return ret;
    }
    /// <summary>
    /// Save settings dictionary to XML preserving inner structure and comments.
    /// 
    /// This method adds or updates configuration settings in an XML file while 
    /// preserving the existing structure and comments. It handles both new and 
    /// existing settings appropriately:
    /// 
    /// <list type="bullet">
    /// <item><description>Updates values of existing settings by locating nodes with matching CaiDat text</description></item>
    /// <item><description>For new settings, appends a new Setting element under the Settings root</description></item>
    /// <item><description>Updates the settings dictionary cache</description></item>
    /// </list>
    /// 
    /// The method ensures thread safety using a lock and handles file creation
    /// as needed.
    /// </summary>
    /// <param name="values">Dictionary of setting keys (CaiDat) and their values (TuyChon)</param>
    public static void SaveSettings(Dictionary<string, string> values)
    {
        // The lock covers the in-memory document, the cache and the temp-file swap, so concurrent
        // saves cannot interleave.
        lock (fileLock)
        {
            try
            {
                // ensure document loaded
                if (Document.DocumentElement == null) CreateDefaultConfig(Document);

                // This covers a document whose root element is not Settings: a second top-level
                // element is appended, which makes the document invalid and causes Save to throw
                // into the catch.
                var root = Document.SelectSingleNode("/Settings");
                if (root == null)
                {
                    root = Document.CreateElement("Settings");
                    Document.AppendChild(root);
                }

                foreach (var kv in values)
                {
                    string key = kv.Key;
                    string val = kv.Value;

                    // update cached settings
                    GetSettings()[key] = val;

                    // find existing Setting with matching CaiDat
                    var existing = Document.SelectSingleNode($"/Settings/Setting[CaiDat='{key}']");
                    // Duplicate Setting nodes are left alone; SelectSingleNode updates only the
                    // first match.
                    if (existing == null)
                    {
                        // create new Setting wrapper
                        var newSetting = Document.CreateElement("Setting");

                        var caiDat = Document.CreateElement("CaiDat");
                        caiDat.InnerText = key;
                        newSetting.AppendChild(caiDat);

                        var tuyChon = Document.CreateElement("TuyChon");
                        tuyChon.InnerText = val;
                        newSetting.AppendChild(tuyChon);

                        root.AppendChild(newSetting);
                    }
                    else
                    {
                        var tuyChonNode = existing.SelectSingleNode("TuyChon");
                        if (tuyChonNode == null)
                        {
                            tuyChonNode = Document.CreateElement("TuyChon");
                            existing.AppendChild(tuyChonNode);
                        }
                        tuyChonNode.InnerText = val;
                    }
                }

                // The document is written to a temp file first, so a failed Save leaves the old
                // Setting.xml intact; it is then copied over the original and removed.
                string tmp = ConfigFile + ".tmp";
                Document.Save(tmp);

                // replace original file
                if (File.Exists(tmp))
                {
                    File.Copy(tmp, ConfigFile, true);
                    File.Delete(tmp);
                }
            }
            catch (Exception ex)
            {
                log.Error("savexml {0}", ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// Save single (cai dat, tuy chon) into document in memory and then to xml file
    /// Uses XmlNavigator to append new settings while preserving comments.
    /// </summary>
    /// <param name="sCaiDat">Setting key to save (e.g. "UserLocal" or "NhoMK")</param>
    /// <param name="sTuyChon">Setting value to save</param>
    public static void SaveSettingValue(string sCaiDat, string sTuyChon)
    {
        lock (fileLock)
        {
            try
            {
                var doc = Document;
                if (doc.DocumentElement == null) CreateDefaultConfig(doc);

                // The key is placed in the XPath literal as-is, so a key containing an apostrophe
                // makes the expression invalid and the save is only logged.
                var existed = doc.SelectSingleNode("/Settings/Setting[./CaiDat/text() = '" + sCaiDat + "']");
                if (existed != null)
                {
                    // A matched Setting without a TuyChon child throws a NullReferenceException
                    // here, which is then logged.
                    existed.SelectSingleNode("TuyChon").InnerText = sTuyChon;
                }
                else
                {
                    // update memory document
                    var root = doc.DocumentElement;
                    // AppendChild through the navigator adds the new Setting as the last child of
                    // the root, leaving existing comments in place.
                    using (var writer = root.CreateNavigator().AppendChild())
                    {
                        writer.WriteStartElement("Setting");
                        writer.WriteElementString("CaiDat", sCaiDat);
                        writer.WriteElementString("TuyChon", sTuyChon);
                        writer.WriteEndElement();
                    }
                }

                string tmp = ConfigFile + ".tmp";
                doc.Save(tmp);

                if (File.Exists(tmp))
                {
                    File.Copy(tmp, ConfigFile, true);
                    File.Delete(tmp);
                }

                // update cache
                GetSettings()[sCaiDat] = sTuyChon;
            }
            catch (Exception ex)
            {
                log.Error("savexml {0}", ex.Message, ex);
            }
        }
    }
}

/// <summary>
/// Value holder for the remember-me flag, user name and plain-text password as used in memory.
/// </summary>
public class RememberMeInfo
{
    // Properties
    public bool Remember { get; set; }
    public string User { get; set; }
    public string Password { get; set; }

    // Default constructor
    public RememberMeInfo()
    {
    }
}

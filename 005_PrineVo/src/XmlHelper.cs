/*
 * Keeps user settings in Setting.xml next to the executable. Each setting is a /Settings/Setting
 * element with a CaiDat key and a TuyChon value. The XML document is loaded lazily once and
 * shared; when the file is missing, empty or unreadable it is recreated as a bare Settings root.
 * Reads come from a dictionary cache built from that document. Saves update the document and the
 * cache, then write to a temp file that is copied over Setting.xml, with file access serialized by
 * fileLock. The remember-me password is stored with the "enc_" prefix through Decryptor, and a
 * plain-text password is rewritten in that form the first time it is read.
 */
using PrivoLix;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

/// <summary>
/// Đọc và lưu cài đặt trong tệp XML
/// </summary>
public class XmlHelper
{
    #region Private Members

    private static XmlDocument document;

    private XmlHelper()
    {

    }

    private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
    private static readonly object fileLock = new object();
    private static readonly string PREFIX = "enc_";
    private static readonly string ConfigFile = Path.Combine(
        System.Windows.Forms.Application.StartupPath,
        "Setting.xml"
    );

    #endregion

    #region Public Properties

    /// <summary>
    /// Trả về XML hoặc tạo mới nếu chưa tồn tại
    /// </summary>
    internal static XmlDocument Document
    {
        get
        {
            // Uses double-checked locking, so only one thread loads or creates the shared
            // document.
            if (document != null) return document;

            lock (fileLock)
            {
                if (document == null)
                {
                    document = new XmlDocument();
                    try
                    {
                        // A zero-length file is treated like a missing one, because loading an
                        // empty file would throw.
                        if (File.Exists(ConfigFile)
                            &&
                            new System.IO.FileInfo(ConfigFile).Length > 0
                        )
                        {
                            document.Load(ConfigFile);
                        }
                        else
                        {
                            CreateDefaultConfig(document);
                        }
                    }
                    catch (Exception ex)
                    {
                        // After a load failure, the default config replaces the unreadable file on
                        // disk, so its previous contents are lost.
                        log.Error("ReadXml {0}", ex.Message, ex);
                        //cố gắng phục hồi bằng mặc định
                        CreateDefaultConfig(document);
                    }
                }
            }
            return document;
        }
    }
    #endregion


    /// <summary>
    /// Clears the document, writes an XML declaration and an empty Settings root, and saves this
    /// straight to Setting.xml. Save errors are only logged, so the in-memory document may still
    /// differ from the file.
    /// </summary>
    static void CreateDefaultConfig(XmlDocument doc)
    {
        try
        {
            doc.RemoveAll();
            XmlDeclaration xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            doc.AppendChild(xmldecl);
            XmlElement root = doc.CreateElement("Settings");
            doc.AppendChild(root);
            doc.Save(ConfigFile);
        }
        catch (Exception ex)
        {
            log.Error("CreateDefaultConfig error: {0}", ex.Message, ex);
        }
    }

    private static Dictionary<string, string> settings = new Dictionary<string, string>();

    /// <summary>
    /// The cache is rebuilt whenever it is empty, so a file with no settings is read again on every
    /// call.
    /// </summary>
    private static Dictionary<string, string> GetSettings()
    {
        if (settings.Count <= 0)
        {
            settings = ReadAsDictionary();
        }
        return settings;
    }

    /// <summary>
    /// Entries without CaiDat are skipped, and a missing TuyChon becomes an empty string. Keys and
    /// values are trimmed. A repeated key keeps the last value in document order.
    /// </summary>
    private static Dictionary<string, string> ReadAsDictionary()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        try
        {
            XmlNodeList settingNodes = Document.SelectNodes("/Settings/Setting");
            foreach (XmlNode node in settingNodes)
            {
                var cauDatNode = node.SelectSingleNode("CaiDat");
                var tuyChonNode = node.SelectSingleNode("TuyChon");
                if (cauDatNode == null) continue;
                string key = cauDatNode.InnerText.Trim();
                string value = tuyChonNode != null ? tuyChonNode.InnerText.Trim() : string.Empty;
                dict[key] = value;

            }

        }
        catch (Exception ex)
        {
            log.Warn("Failed to read : {0}", ex.Message, ex);
        }
        return dict;
    }

    public static RememberMeInfo GetRememberMe()
    {
        try
        {
            var settings = GetSettings();
            settings.TryGetValue("NhoMK", out var nhoMkStr);
            settings.TryGetValue("UserLocal", out var user);
            settings.TryGetValue("PassLocal", out var passRaw);

            bool migratePlainText = false;

            // A prefixed value is decrypted after "enc_" is removed. A non-empty value without the
            // prefix is plain text and is marked for migration.
            if (passRaw != null)
            {
                if (passRaw.StartsWith(PREFIX))
                {
                    string base64 = passRaw.Substring(PREFIX.Length);
                    passRaw = Decryptor.Decrypt(base64);
                }
                else
                {
                    migratePlainText = passRaw.Length > 0;
                }
            }
            RememberMeInfo info = new RememberMeInfo
            {
                Remember = TalriRo.Fields.ToBool(nhoMkStr, false),
                User = user,
                Password = passRaw,

            };
            // Passing an all-empty "old" value makes SaveRememberMe see a change in the password,
            // so it re-saves the same data with the password encrypted. The caller still receives
            // the plain password.
            if (migratePlainText)
            {
                RememberMeInfo zero = new RememberMeInfo
                {
                    Remember = false,
                    User = "",
                    Password = "",
                };
                SaveRememberMe(zero, info);
            }
            return info;
        }
        catch (Exception ex)
        {
            log.Error("getsetting {0}", ex.Message, ex);
        }

        // Any failure returns a blank instance with Remember false and null user and password.
        return new RememberMeInfo();
    }

    /// <summary>
    /// Save only if  changed 
    /// </summary>
    /// <param name="old"></param>
    /// <param name="latest"></param>
    public static void SaveRememberMe(RememberMeInfo old, RememberMeInfo latest)
    {
        // If old or latest is null, the comparison throws inside the try, changed stays false, and
        // nothing is saved.
        var changed = false;
        try
        {
            changed =
                     old.Remember != latest.Remember
                     ||
                     !string.Equals(old.User, latest.User)
                     ||
                     !string.Equals(old.Password, latest.Password);
        }
        catch
        {

        }

        if (!changed) return;

        // The work is handed to TalriRo.Utils.Run. All three keys are saved together through
        // SaveSettings, with the password prefixed after encryption so GetRememberMe recognises
        // it.
        TalriRo.Utils.Run(() =>
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            values["NhoMK"] = latest.Remember.ToString();
            values["UserLocal"] = latest.User;
            values["PassLocal"] = PREFIX + Decryptor.Encrypt(latest.Password);
            SaveSettings(values);
        });

    }

    /// <summary>
    /// Lấy tuỳ chọn từ file
    /// </summary>
    /// <param name="sCaiDat"></param>
    /// <returns></returns>
    public static string GetSettingValue(string sCaiDat)
    {
        // Serves the value from the cache, or null when the key is absent.
        var settings = GetSettings();
        settings.TryGetValue(sCaiDat, out var value);
        return value;
    }


    ///<summary>
    ///Lưu nhiều cặp Key - Value vào tệp config.
    ///</summary>
    public static void SaveSettings(Dictionary<string, string> values)
    {
        lock (fileLock)
        {


            try
            {
                // If the shared document has lost its root, it is recreated as an empty Settings
                // root before any settings are added.
                if (Document.DocumentElement == null)
                    CreateDefaultConfig(Document);
                var root = Document.SelectSingleNode("/Settings");
                if (root == null)
                {
                    root = Document.CreateElement("Settings");
                    Document.AppendChild(root);
                }

                foreach (var kvp in values)
                {
                    var key = kvp.Key;
                    var value = kvp.Value;
                    // The cache entry is updated as each pair is processed, before the file is
                    // written.
                    GetSettings()[key] = value;
                    var node = Document.SelectSingleNode($"/Settings/Setting[CaiDat='{key}']");
                    if (node == null)
                    {
                        node = Document.CreateElement("Setting");
                        XmlElement xekey = Document.CreateElement("CaiDat");
                        xekey.InnerText = key;
                        node.AppendChild(xekey);
                        XmlElement xevalu = Document.CreateElement("TuyChon");
                        xevalu.InnerText = value;
                        node.AppendChild(xevalu);
                        root.AppendChild(node);
                    }
                    else
                    {
                        var xe = node.SelectSingleNode("TuyChon");
                        if (xe == null)
                        {
                            xe = Document.CreateElement("TuyChon");
                            node.AppendChild(xe);
                        }
                        xe.InnerText = value;
                    }
                }

                // Saving to a temp file and then copying it over Setting.xml means the real file
                // is only overwritten after a complete save has succeeded.
                string tempFile = ConfigFile + ".tmp";
                Document.Save(tempFile);
                if (File.Exists(tempFile))
                {
                    File.Copy(tempFile, ConfigFile, true);
                    File.Delete(tempFile);
                }
            }
            catch (Exception ex)
            {
                log.Error("savexml {0}", ex.Message, ex);
            }


        }
    }

    /// <summary>
    /// Lưu tuỳ chọn vào file
    /// </summary>
    /// <param name="sCaiDat"></param>
    /// <param name="sTuyChon"></param>
    public static void SaveSettingValue(string sCaiDat, string sTuyChon)
    {
        lock (fileLock)
        {

            try
            {
                XmlDocument document = Document;
                if (document.DocumentElement == null)
                    CreateDefaultConfig(document);

                // The Setting is matched by the exact text of CaiDat. A new Setting is appended to
                // the document root through an XmlWriter.
                XmlNode node = document.SelectSingleNode(
                    "/Settings/Setting[./CaiDat/text() = '" + sCaiDat + "']"
                );
                if (node != null)
                {
                    node.SelectSingleNode("TuyChon").InnerText = sTuyChon;
                }
                else
                {
                    XmlNode newnode = document.DocumentElement;//root
                    using (XmlWriter wtr = newnode.CreateNavigator().AppendChild())
                    {
                        wtr.WriteStartElement("Setting");
                        wtr.WriteElementString("CaiDat", sCaiDat);
                        wtr.WriteElementString("TuyChon", sTuyChon);
                        wtr.WriteEndElement();
                    }
                }

                string tempFile = ConfigFile + ".tmp";
                document.Save(tempFile);
                if (File.Exists(tempFile))
                {
                    File.Copy(tempFile, ConfigFile, true);
                    File.Delete(tempFile);
                }
                // Here the cache is updated only after the file has been written successfully.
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
/// Holds the remember-me values in memory. Password is the decrypted form; only the file copy
/// carries the "enc_" prefix and encryption.
/// </summary>
public class RememberMeInfo
{
    public bool Remember { get; set; }
    public string User { get; set; }
    public string Password { get; set; }
}

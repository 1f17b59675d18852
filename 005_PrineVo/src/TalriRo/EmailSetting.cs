/*
 * Holds SMTP settings and keeps them in conf/email.json under the application path, encoded
 * through ConfigCrypto. The file is a JSON object whose "email" property holds these settings.
 * LoadCurrent also accepts a file whose root object is the settings itself. SaveCurrent merges
 * into the existing object, so other top-level properties survive a save.
 */
using PrineVo;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.IO;

namespace TalriRo
{
    public class EmailSetting
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        public string Host { get; set; }
        public int Port { get; set; }
        public MailProtocol Protocol { get; set; }
        public bool UseDefaultCredentials { get; set; }
        public string From { get; set; }
        public string FromName { get; set; }
        public string To { get; set; }
        public string CC { get; set; } = "";
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Settings count as usable only with a host, a positive port, a sender and a recipient.
        /// Credentials and protocol are not checked.
        /// </summary>
        public static bool IsValid(EmailSetting email)
        {
            return email != null && !string.IsNullOrEmpty(email.Host) && email.Port > 0 && !string.IsNullOrEmpty(email.From) && !string.IsNullOrEmpty(email.To);
        }
        /// <summary>
        /// Đọc từ conf/email.json, key "email" (file đã mã hóa bằng ConfigCrypto)
        /// </summary>
        public static EmailSetting LoadCurrent()
        {
            try
            {
                var path = Path.Combine(PrineVo.TypeLoader.AppPath, "conf", "email.json");
                if (File.Exists(path))
                {
                    var raw = File.ReadAllText(path, System.Text.Encoding.UTF8);
                    var json = ConfigCrypto.DecryptContent(raw);
                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        var obj = JObject.Parse(json);
                        // The nested "email" section is preferred. Otherwise the whole object is
                        // mapped, and properties it lacks keep their defaults.
                        if (obj["email"] != null)
                            return obj["email"].ToObject<EmailSetting>();
                        return obj.ToObject<EmailSetting>();
                    }
                }
            }
            catch (Exception ex)
            {
                log.Warn("LoadCurrent EmailSetting error: {0}", ex.Message);
            }
            // A missing file, blank content, or any read or parse error all give null, which
            // callers must handle.
            return null;
        }

        /// <summary>
        /// Lưu section "email" vào conf/email.json. Merge với nội dung hiện tại nếu có; mã hóa bằng ConfigCrypto trước khi ghi.
        /// </summary>
        public static bool SaveCurrent(EmailSetting setting)
        {
            try
            {
                var path = Path.Combine(PrineVo.TypeLoader.AppPath, "conf", "email.json");
                JObject obj = null;
                if (File.Exists(path))
                {
                    var raw = File.ReadAllText(path, System.Text.Encoding.UTF8);
                    var existingJson = ConfigCrypto.DecryptContent(raw);
                    if (!string.IsNullOrWhiteSpace(existingJson))
                    {
                        // An existing file that cannot be parsed is logged and replaced by a new
                        // object holding only the email section.
                        try { obj = JObject.Parse(existingJson); }
                        catch (Exception ex) { log.Warn("Parse email.json failed, overwrite: {0}", ex.Message); }
                    }
                }
                if (obj == null)
                    obj = new JObject();
                // Only the "email" key is replaced; other keys read from the file are written back
                // unchanged.
                obj["email"] = JObject.FromObject(setting);
                Utils.File.CreateDirectory(Path.GetDirectoryName(path));
                var plainJson = obj.ToString(Newtonsoft.Json.Formatting.Indented);
                File.WriteAllText(path, ConfigCrypto.EncryptContent(plainJson), System.Text.Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                log.Error("SaveCurrent EmailSetting error: {0}", ex.Message, ex);
                return false;
            }
        }
    }
}

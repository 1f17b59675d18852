/*
 * Base class for settings objects that keep themselves in a JSON file. A subclass passes itself as
 * T, sets ConfigFile and supplies Default(). LoadConfig and SaveConfig then read and write that
 * file through ConfigCrypto. Loading never throws: a missing, unreadable or unparsable file yields
 * Default(). OnChanged adds a FileSystemWatcher, so each change to the file reloads it and hands
 * the new instance to the registered callback.
 */
using Dapper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text;

namespace TalriRo
{
    /// <summary>
    /// ConfigLoader: đọc/ghi file cấu hình json, bỏ qua field có JsonIgnore
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ConfigLoader<T> where T : ConfigLoader<T>
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Fallback for every load that finds no file, gets null from OnParse, or throws.
        /// </summary>
        public abstract T Default();
        /// <summary>
        /// Only one callback is held, and a later OnChanged call replaces it. JsonIgnore keeps it
        /// out of the serialized object.
        /// </summary>
        [JsonIgnore]
        private Action<T> OnChange;

        /// <summary>
        /// Subclasses set this path. JsonIgnore keeps it out of the saved JSON, so loading never
        /// overwrites it from the file.
        /// </summary>
        [JsonIgnore]
        public virtual string ConfigFile { get; protected set; }
        [JsonIgnore]
        public virtual bool Exists { get { return File.Exists(this.ConfigFile); } }

        /// <summary>
        /// Đọc JSON, giải mã nếu file được mã hóa bởi ConfigCrypto.EncryptContent.
        /// </summary>
        public virtual T LoadConfig()
        {
            try
            {
                if (!File.Exists(ConfigFile))
                {
                    return Default();
                }
                var raw = File.ReadAllText(ConfigFile, Encoding.UTF8);
                var toParse = ConfigCrypto.DecryptContent(raw);
                // Subclasses can override OnParse for another format. A null result, such as a
                // file holding just "null", falls back to Default().
                T config = OnParse(toParse);
                if (config == null)
                {
                    return Default();
                }
                return config;
            }
            catch (Exception ex)
            {
                // Any exception ends in Default() rather than propagating, including a parse error
                // on text that DecryptContent returned undecoded.
                log.Error("ConfigLoader.LoadConfig error: {0}", ex.Message, ex);
                return Default();
            }
        }
        protected virtual T OnParse(string text)
        {
            return JsonConvert.DeserializeObject<T>(text);
        }
        /// <summary>
        /// These helpers don't touch the config file. Null or empty input gives an empty string,
        /// and invalid input to Base64Decode throws FormatException.
        /// </summary>
        public static string Base64Encode(string s)
        {
            return string.IsNullOrEmpty(s) ? "" : Convert.ToBase64String(Encoding.UTF8.GetBytes(s));
        }
        public static string Base64Decode(string s)
        {
            return string.IsNullOrEmpty(s) ? "" : Encoding.UTF8.GetString(Convert.FromBase64String(s));
        }
        /// <summary>
        /// Lưu JSON đã mã hóa (ConfigCrypto.EncryptContent) vào file.
        /// </summary>
        public virtual bool SaveConfig(T config = null)
        {
            try
            {
                FileInfo fi = new FileInfo(ConfigFile);
                if (!fi.Directory.Exists)
                    Utils.File.CreateDirectory(fi.Directory.FullName);
                // With no argument the loader instance itself is saved, and JsonIgnore members
                // such as ConfigFile and OnChange are skipped.
                var plainJson = JsonConvert.SerializeObject(config ?? this, Newtonsoft.Json.Formatting.Indented);
                var encrypted = ConfigCrypto.EncryptContent(plainJson);
                // The whole file is replaced with the encrypted text. If OnChanged was called for
                // this path, this write also triggers the reload callback.
                File.WriteAllText(ConfigFile, encrypted, Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                log.Error("ConfigLoader.SaveConfig error {0}", ex.Message, ex);
                return false;
            }
        }
        /// <summary>
        /// đăng ký thay đổi file cấu hình để callback nạp lại config
        /// </summary>
        /// <param name="onChange"></param>
        public void OnChanged(Action<T> onChange)
        {

            try
            {

                // The callback is stored before the path check, so it is kept even when no watcher
                // gets created.
                OnChange = onChange;
                if (string.IsNullOrEmpty(ConfigFile))
                {
                    return;
                }


                string dirPath = Path.GetDirectoryName(Path.GetFullPath(ConfigFile));
                if (!string.IsNullOrEmpty(dirPath))
                {
                    if (!Directory.Exists(dirPath))
                        Directory.CreateDirectory(dirPath);
                }
                string fileName = Path.GetFileName(ConfigFile);

                // Only the Changed event is wired below, so renaming or deleting the file does not
                // reload it.
                FileSystemWatcher watcher = new FileSystemWatcher(dirPath, fileName);
                watcher.NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime;
                watcher.Changed += new FileSystemEventHandler(FileWatcher_Changed);
                watcher.EnableRaisingEvents = true;

            }
            catch (Exception ex)
            {
                log.Warn("On change emailConfig error {0}", ex.Message);
            }
        }

        private void FileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Each event reads the file again and hands a new T to the callback. One save can
                // raise several Changed events, so the callback may run more than once.
                OnChange(this.LoadConfig());
            }
            catch (Exception ex)
            {

                log.Error("file watcher emailConfig error {0}", ex.Message, ex);
            }
        }
    }


}

/*
 * Loads and saves a JSON settings object stored as Base64 text that ends in a "$$" marker; plain
 * JSON is also accepted on read. LoadConfig reads ConfigFile, strips the marker, decodes the text
 * and hands it to OnParse. If a file without the marker parses, LoadConfig rewrites it in encoded
 * form through SaveConfig. Any failure falls back to the subclass's Default(), and OnChanged
 * starts a file watcher whose events run LoadConfig again and pass the result to a stored
 * callback.
 */
using Newtonsoft.Json;
using NLog;
using System;
using System.IO;

namespace TalriRo
{

    /// <summary>
    /// file json config
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class ConfigLoader<T> where T : ConfigLoader<T>
    {
        /// <summary>
        /// Callback stored by OnChanged and called with each reloaded config; JsonIgnore keeps it
        /// out of the saved file.
        /// </summary>
        [JsonIgnore]
        Action<T> OnChange;
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Fallback returned whenever reading fails, parsing throws or parsing yields null.
        /// </summary>
        public abstract T Default();

        /// <summary>
        ///  ex: ConfigFile = @"D:\config.json"
        /// </summary>
        [JsonIgnore]
        public virtual String ConfigFile { get; protected set; }

        [JsonIgnore]
        public virtual bool Exists => File.Exists(ConfigFile);

        public virtual T LoadConfig()
        {
            try
            {
                string raw = File.ReadAllText(ConfigFile);
                // Removes every "$$" in the text, not only the trailing marker, before decoding.
                string text = raw.Replace("$$", "");
                string base64Decode = text;
                try
                {
                    // Plain JSON such as {"a":1} is not valid Base64, so decoding throws and the
                    // undecoded text is parsed instead.
                    base64Decode = Base64Decode(text);
                }
                catch (Exception ex)
                {
                    log.Error("EmailConfig text {0}", ex.Message, ex);
                    base64Decode = text;
                }

                var config = OnParse(base64Decode);
                // A file without the marker is rewritten encoded. When this runs from the watcher,
                // that write raises another change, and the second load finds the marker and does
                // not save again.
                if (!raw.EndsWith("$$") && config != null) SaveConfig(config);
                // An empty file decodes to "" and parses to null, so Default() is returned and
                // nothing is saved.
                return config ?? Default();
            }
            catch (Exception ex)
            {
                log.Error("EmailConfig {0}", ex.Message, ex);
                return Default();
            }
        }

        /// <summary>
        /// Subclasses can override this to change deserialization; a null result leads LoadConfig
        /// to Default().
        /// </summary>
        protected virtual T OnParse(string text) => JsonConvert.DeserializeObject<T>(text);

        public static string Base64Encode(String s) => string.IsNullOrEmpty(s) ? "" : Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s));

        public static string Base64Decode(String s) => string.IsNullOrEmpty(s) ? "" : System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(s));


        public virtual bool SaveConfig(T config = null)
        {
            try
            {
                var file = new FileInfo(ConfigFile);
                if (!file.Directory.Exists) Utils.File.CreateDirectory(file.Directory.FullName);
                // With no argument, the instance itself is serialized.
                var text = JsonConvert.SerializeObject(config ?? this);
                File.WriteAllText(ConfigFile, (Base64Encode(text)) + "$$");
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Save emailConfig error {0}", ex.Message, ex);
                return false;
            }
        }

        public void OnChanged(Action<T> onChange)
        {
            try
            {
                this.OnChange = onChange;
                // Watches the config file's directory, filtered to the file's name.
                FileSystemWatcher fileWatcher = new FileSystemWatcher(Path.GetDirectoryName(Path.GetFullPath(this.ConfigFile)), Path.GetFileName(this.ConfigFile));
                fileWatcher.NotifyFilter = NotifyFilters.LastWrite
                                         | NotifyFilters.FileName
                                         | NotifyFilters.DirectoryName
                                         | NotifyFilters.Size
                                         | NotifyFilters.CreationTime;
                // Only Changed events are handled, so each write to the file triggers a reload
                // through FileWatcher_Changed.
                fileWatcher.Changed += this.FileWatcher_Changed;
                fileWatcher.EnableRaisingEvents = true;
            }
            catch (Exception ex)
            {
                log.Error("On change emailConfig error {0}", ex.Message, ex);
            }
        }

        private void FileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // Exceptions from the reload or from the callback are logged rather than thrown.
                this.OnChange(LoadConfig());
            }
            catch (Exception ex)
            {
                log.Error("file watcher emailConfig error {0}", ex.Message, ex);
            }
        }
    }
}

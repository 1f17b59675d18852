/*
 * Checks a remote JSON manifest for a newer build of the running app, downloads the matching zip
 * into an Updates folder and prepares it for install. Check fetches the manifest, picks this app's
 * entry and compares versions. CheckUpdate asks the user, unless forced, then runs DownloadUpdate
 * under a UI block and restarts the process. DownloadUpdate drives the shared AutoUpdater:
 * Download starts a background Downloader, the caller spins until IsCompleted, IsSuccess checks
 * the file and EndCheckUpdate writes the marker file and unzips.
 */
using NLog;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ToolDatabase;

using TalriRo.Check;
using PrineVo;
using static PrineVo.Views;

namespace TalriRo.AutoUpdate
{
    public class AutoUpdateService
    {
        static readonly Logger log = LogManager.GetCurrentClassLogger();

        static string UpdateFolder = "Updates";

        private string CurrentVersion;
        private Downloader downloader;
        /// <summary>
        /// Reports RUNNING before any Download call has created a downloader, so a caller polling
        /// State sees the work as pending rather than finished.
        /// </summary>
        public DownloadState State => downloader == null ? DownloadState.RUNNING : downloader.State;
        /// <summary>
        /// False until Download has been called and its downloader has reached a terminal state;
        /// DownloadUpdate and SilientDownloadUpdate spin on this.
        /// </summary>
        public bool IsCompleted => downloader != null && downloader.IsCompleted;

        private string AppName;

        /// <summary>
        /// Download target is the Updates folder under the executable's startup directory, and
        /// IsSuccess looks for the finished file here.
        /// </summary>
        private string DownloadFolder = Path.Combine(Application.StartupPath, UpdateFolder);

        static AutoUpdateService _AutoUpdater;
        /// <summary>
        /// Created on first access from AppTypes and reused afterwards, so every download shares
        /// one downloader and its state.
        /// </summary>
        public static AutoUpdateService AutoUpdater
        {
            get
            {
                if (_AutoUpdater != null)
                    return _AutoUpdater;
                _AutoUpdater = new AutoUpdateService(AppTypes.Type.ToLower(), AppTypes.Version);
                return _AutoUpdater;
            }
        }

        /// <summary>
        /// With no update it only shows an info message, and with force the question is skipped.
        /// After DownloadUpdate returns, the thread exits and the app restarts whether or not the
        /// download succeeded. Exceptions are logged, not shown.
        /// </summary>
        public static void CheckUpdate(Form form, CheckUpdateResult checkResult, bool force = false)
        {
            try
            {
                if (checkResult.NeedUpdate)
                {
                    if (force)
                    {
                        UIBlock.Block(form, () =>
                        {
                            DownloadUpdate(checkResult);

                            Application.ExitThread();
                            Application.Restart();
                        });
                    }
                    else
                    {
                        // Asks a yes/no question that includes the new version number; any answer
                        // other than Yes leaves the app as it is.
                        var result = Msg.Question("Phiên bản mới [" + checkResult.Version + "], bạn muốn cập nhật phần mềm không?");
                        if (result == DialogResult.Yes)
                        {
                            UIBlock.Block(form, () =>
                            {
                                DownloadUpdate(checkResult);

                                Application.ExitThread();
                                Application.Restart();
                            });
                        }
                    }
                }
                else
                {
                    Msg.Info("Bạn đang sử dụng phiên bản mới nhất của phần mềm.");
                }
            }
            catch (Exception ex)
            {
                log.Error("CheckUpdate {0}", ex.Message, ex);
            }
        }

        /// <summary>
        /// Blocks the calling thread until the single-file download ends. On success the package is
        /// unpacked; otherwise a warning is shown. Passing skipExists false deletes any file
        /// already there and fetches it again.
        /// </summary>
        public static void DownloadUpdate(CheckUpdateResult checkResult)
        {
            var autoUpdater = AutoUpdater;
            autoUpdater.Download(checkResult.Url, checkResult.FileName, false);

            // Spins without sleeping and ends only once the background worker sets a terminal
            // state.
            while (!autoUpdater.IsCompleted) { }

            if (autoUpdater.IsSuccess(checkResult.FileName))
            {
                autoUpdater.EndCheckUpdate(checkResult.FileName);
            }
            else
            {
                Msg.Warning("Không tải được phiên bản cập nhật, vùi lòng liên hệ Sydara để được hỗ trợ.");
            }
        }

        /// <summary>
        /// Same sequence as DownloadUpdate, but a failed download is silently ignored.
        /// </summary>
        public static void SilientDownloadUpdate(CheckUpdateResult checkResult)
        {
            var autoUpdater = AutoUpdater;
            autoUpdater.Download(checkResult.Url, checkResult.FileName, false);

            while (!autoUpdater.IsCompleted) { }

            if (autoUpdater.IsSuccess(checkResult.FileName))
            {
                autoUpdater.EndCheckUpdate(checkResult.FileName);
            }
        }

        /// <summary>
        /// Lower-cases and trims the name and falls back to sales for anything unknown. For
        /// example, " Hotel " becomes hotel, while null or "pos" become sales, so Check always
        /// looks up one of the six manifest keys.
        /// </summary>
        public AutoUpdateService(string app, string fileVersion)
        {
            var appName = (app ?? "").Trim().ToLower();

            var acceptAppName = new List<string>() { "bill", "sales", "kara", "kho", "hotel", "logis" };
            if (!acceptAppName.Contains(appName))
                appName = "sales";

            AppName = appName;
            CurrentVersion = fileVersion;

            DbManager.SetTls();
        }

        /// <summary>
        /// Counts the download as good when the file exists with at least one byte; the content is
        /// not examined.
        /// </summary>
        public bool IsSuccess(string fileName)
        {
            FileInfo info = new FileInfo(
                Path.Combine(DownloadFolder, fileName));

            return info.Exists && info.Length > 0;
        }

        public void EndCheckUpdate(string fileName)
        {
            string filePath = Path.Combine(TypeLoader.AppPath, UpdateFolder, fileName);
            if (File.Exists(UpdateHelper.NeedUpdateFileName))
                File.Delete(UpdateHelper.NeedUpdateFileName);
            File.WriteAllText(UpdateHelper.NeedUpdateFileName, Path.Combine(UpdateFolder, fileName));
            ZipUtils.Unzip(filePath, Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath)));
        }

        RestClient restClient;

        /// <summary>
        /// A network error, empty or unparsable content, or no manifest entry for this app (GetApp
        /// returns null) all end in the catch. The catch reports NeedUpdate false and puts the
        /// exception message in Version.
        /// </summary>
        public CheckUpdateResult Check()
        {
            try
            {
                if (restClient == null)
                {
                    restClient = new RestClient(Checker.UpdateUrl);
                }

                var request = new RestRequest("", Method.GET);
                IRestResponse response = restClient.Get(request);

                UpdateInfo updateInfo = JsonConvert.DeserializeObject<UpdateInfo>(response.Content);
                var app = updateInfo.GetApp(AppName);
                var needUpdate = NeedUpdate(CurrentVersion, app.Version);
                return new CheckUpdateResult
                {
                    NeedUpdate = needUpdate,
                    Version = app.Version,
                    Url = app.Url,
                    FileName = app.GetFileName()
                };
            }
            catch (Exception ex)
            {
                LogManager.GetCurrentClassLogger().Error("Error {0} {1}", ex.Message, ex.StackTrace);
                return new CheckUpdateResult
                {
                    NeedUpdate = false,
                    Version = ex.Message
                };
            }
        }

        /// <summary>
        /// Compares with System.Version, so parts are numeric: 1.2.10 against 1.2.9 gives true, and
        /// equal versions give false. Null or malformed strings throw in the constructor and yield
        /// false.
        /// </summary>
        public static bool NeedUpdate(string oldVersion, string newVersion)
        {
            try
            {
                var vOld = new Version(oldVersion);
                var vNew = new Version(newVersion);
                var needUpdate = vNew != null && vOld != null && vNew.CompareTo(vOld) > 0;
                return needUpdate;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Each call replaces the previous downloader, so State and IsCompleted describe the latest
        /// request. The transfer runs on a thread-pool thread and this method returns at once.
        /// </summary>
        public void Download(string url, string filename, bool skipExists = true)
        {
            List<DownloadFileInfo> l = new List<DownloadFileInfo>
            {
                new DownloadFileInfo
                {
                    Url = url,
                    FileName = Path.Combine(DownloadFolder, filename)
                }
            };

            Utils.File.CreateDirectory(DownloadFolder);
            downloader = new Downloader(l, skipExists);
            downloader.Download();
        }
    }

    /// <summary>
    /// One object per app under its short key, each holding a version and a download URL.
    /// </summary>
    class UpdateInfo
    {
        [JsonProperty("bill")]
        public UpdateAppInfo Bill { get; set; }

        [JsonProperty("kara")]
        public UpdateAppInfo Kara { get; set; }

        [JsonProperty("sales")]
        public UpdateAppInfo Sale { get; set; }

        [JsonProperty("kho")]
        public UpdateAppInfo Kho { get; set; }

        [JsonProperty("hotel")]
        public UpdateAppInfo Hotel { get; set; }

        [JsonProperty("logis")]
        public UpdateAppInfo Logis { get; set; }

        public UpdateAppInfo GetApp(string appName)
        {
            switch (appName)
            {
                case "bill": return Bill;
                case "kara": return Kara;
                case "sales": return Sale;
                case "kho": return Kho;
                case "hotel": return Hotel;
                case "logis": return Logis;
                default:
                    return null;
            }
        }
    }

    class UpdateAppInfo
    {
        [JsonProperty("v")]
        public string Version { get; set; }

        [JsonProperty("u")]
        public string Url { get; set; }

        /// <summary>
        /// Takes the URL's last path segment, falling back to v&lt;Version&gt;.zip. With Version
        /// 1.2, a URL ending in v1.2.zip or a null URL gives v1.2.zip, and one ending in /setup.zip
        /// gives setup.zip. A trailing slash, a last segment of . or .., or characters invalid in
        /// file names also give v1.2.zip.
        /// </summary>
        public string GetFileName()
        {
            var defaultFileName = string.Format("v{0}.zip", Version);
            if (Url != null && Url.EndsWith(defaultFileName))
                return defaultFileName;
            if (Url == null)
                return defaultFileName;
            var x = Url.Split('/');
            if (x.Length == 0)
                return defaultFileName;
            var name = x[x.Length - 1];
            if (string.IsNullOrWhiteSpace(name) || name == "." || name == ".."
                || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return defaultFileName;
            return name;
        }
    }

    /// <summary>
    /// Carries the outcome from Check to the download methods; on failure Url and FileName stay
    /// null.
    /// </summary>
    public class CheckUpdateResult
    {
        public bool NeedUpdate;
        public string Version;
        public string Url;
        public string FileName;
    }
}

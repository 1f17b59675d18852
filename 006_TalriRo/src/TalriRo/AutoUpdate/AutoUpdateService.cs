/*
 * Checks a remote JSON manifest for a newer build of the running app, downloads that build's zip
 * into an Updates folder, then writes a marker file naming it and extracts it. Check fetches the
 * manifest and compares versions. CheckUpdate turns a check result into either a prompt or a
 * forced update, and runs DownloadUpdate under a UI block before restarting the application. One
 * lazily created instance is shared through AutoUpdater, and its downloader field holds the single
 * current download whose IsCompleted the static helpers poll. The expected order is Check, then
 * Download, waiting for completion, then IsSuccess and EndCheckUpdate.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.AutoUpdate;
using static PrineVo.Views;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NLog;
using TalriRo.AutoUpdate;

namespace TalriRo.AutoUpdate
{
    public class AutoUpdateService
    {
        /// <summary>
        /// DownloadFolder joins this with Application.StartupPath, while EndCheckUpdate joins it
        /// with GlobalEnv.BaseDir, so the zip extracted is the one downloaded only when those two
        /// directories are the same.
        /// </summary>
        private static string UpdateFolder = "Updates";
        private string DownloadFolder = Path.Combine(Application.StartupPath, UpdateFolder);

        private string CurrentVersion;
        private string AppName;

        private RestClient restClient;
        private string UpdateLink;
        private Downloader downloader;

        /// <summary>
        /// Mirrors the current downloader once Download has created one; each new Download replaces
        /// it, so State and IsCompleted always follow the latest download.
        /// </summary>
        public DownloadState State => downloader != null ? downloader.State : DownloadState.NORMAl;
        public bool IsCompleted => downloader != null && downloader.IsCompleted;

        private static AutoUpdateService _AutoUpdater;
        /// <summary>
        /// Built on first access from the lowercased AppTypes.Type and AppTypes.Version; if the
        /// constructor throws for an app outside its list, the exception reaches the caller and
        /// nothing is cached, so the next access tries again.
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
        /// Check reports NeedUpdate false when it fails, so a failed check also ends in the "latest
        /// version" message here; force skips the question, and exceptions thrown on this thread
        /// are logged instead of propagated.
        /// </summary>
        public static void CheckUpdate(Form form, CheckUpdateResult checkResult, bool force = false)
        {
            try
            {
                if (checkResult.NeedUpdate)
                {
                    if (force)
                    {
                        // The application exits its thread and restarts after DownloadUpdate
                        // returns, whether or not the download succeeded; on failure
                        // DownloadUpdate has already shown its warning.
                        UIBlock.Block(form, () =>
                        {
                            DownloadUpdate(checkResult);
                            Application.ExitThread();
                            Application.Restart();
                        });
                    }
                    else
                    {
                        // Any answer other than Yes leaves the current version running with
                        // nothing downloaded.
                        var kq = Msg.Question($"Phiên bản mới [{checkResult.Version}], bạn muốn cập nhật phần mềm không?", "");
                        if (kq == DialogResult.Yes)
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
                    Msg.Info("Bạn đang sử dụng phiên bản mới nhất của phần mềm.", "");
                }
            }
            catch (Exception ex)
            {
                Msg.LogError(ex);
            }
        }

        /// <summary>
        /// Starts the download with skipExists false, then spins until the downloader reports
        /// completion, so the calling thread stays busy for the whole download and returns only
        /// once IsCompleted turns true. Success means the file exists with non-zero length, and
        /// only then is the marker written and the zip extracted.
        /// </summary>
        public static void DownloadUpdate(CheckUpdateResult checkResult)
        {
            var updater = AutoUpdater;
            updater.Download(checkResult.Url, checkResult.FileName, false);

            while (!updater.IsCompleted)
            {
            }

            if (updater.IsSuccess(checkResult.FileName))
            {
                updater.EndCheckUpdate(checkResult.FileName);
            }
            else
            {
                Msg.Warning("Không tải được phiên bản cập nhật, vùi lòng liên hệ Sydara để được hỗ trợ.", (Exception)null);
            }
        }

        /// <summary>
        /// Same sequence as DownloadUpdate, but a failed download is ignored silently and no
        /// warning is shown.
        /// </summary>
        public static void SilientDownloadUpdate(CheckUpdateResult checkResult)
        {
            var updater = AutoUpdater;
            updater.Download(checkResult.Url, checkResult.FileName, false);

            while (!updater.IsCompleted)
            {
            }

            if (updater.IsSuccess(checkResult.FileName))
            {
                updater.EndCheckUpdate(checkResult.FileName);
            }
        }

        /// <summary>
        /// The app key must be one of the six names UpdateInfo.GetApp knows, otherwise construction
        /// throws. For the link, FullUpdateUrl comes first and Debug replaces it with
        /// BaseDownloadUrl plus "/update/trial.json", which is never empty, so the trial or paid
        /// choice by Checker.IsTrial applies only outside Debug when FullUpdateUrl is empty.
        /// </summary>
        public AutoUpdateService(string app, string fileVersion)
        {
            var allowApps = new List<string> { "bill", "sales", "kara", "kho", "hotel", "logis" };
            if (!allowApps.Contains(app))
            {
                throw new Exception("Invalid app");
            }
            this.AppName = app;
            this.CurrentVersion = fileVersion;

            var defaultLink = GlobalEnv.Api.FullUpdateUrl;
            if (GlobalEnv.Debug) defaultLink = GlobalEnv.Api.BaseDownloadUrl + "/update/trial.json";
            if (string.IsNullOrEmpty(defaultLink))
                defaultLink = $"{GlobalEnv.Api.BaseDownloadUrl}/{(TalriRo.Check.Checker.IsTrial ? "update/trial.json" : "update/paid.json")}";
            UpdateLink = defaultLink;
            // Runs once per instance, before Check or Download makes any network request.
            GlobalEnv.Network.SetTls();
        }

        /// <summary>
        /// Looks in DownloadFolder, the same path Download wrote to; any file longer than zero
        /// bytes counts as success.
        /// </summary>
        public bool IsSuccess(string fileName)
        {
            FileInfo info = new FileInfo(Path.Combine(DownloadFolder, fileName));
            return info.Exists && info.Length > 0;
        }

        /// <summary>
        /// Removes any earlier marker, writes the relative path, for example "Updates\v2.1.0.zip",
        /// to UpdateHelper.NeedUpdateFileName, then extracts the zip beside itself into a folder
        /// named without the extension, for example "Updates\v2.1.0". The marker is written before
        /// extraction.
        /// </summary>
        public void EndCheckUpdate(string fileName)
        {
            var fullName = Path.Combine(GlobalEnv.BaseDir, UpdateFolder, fileName);

            if (File.Exists(UpdateHelper.NeedUpdateFileName))
            {
                File.Delete(UpdateHelper.NeedUpdateFileName);
            }

            File.WriteAllText(UpdateHelper.NeedUpdateFileName, Path.Combine(UpdateFolder, fileName));

            ZipUtils.Unzip(fullName, Path.Combine(Path.GetDirectoryName(fullName), Path.GetFileNameWithoutExtension(fullName)));
        }

        /// <summary>
        /// The client is created once and reused, so a change to UpdateLink after the first call
        /// has no effect. The empty resource path requests UpdateLink itself. A network error, bad
        /// JSON or an app missing from the manifest (GetApp returns null) all end in the catch,
        /// which returns NeedUpdate false, puts the error message in Version and leaves Url and
        /// FileName null.
        /// </summary>
        public CheckUpdateResult Check()
        {
            try
            {
                if (restClient == null)
                    restClient = new RestClient(UpdateLink);

                var request = new RestRequest("", Method.GET);
                IRestResponse response = restClient.Get(request);
                var info = JsonConvert.DeserializeObject<UpdateInfo>(response.Content);

                var app = info.GetApp(AppName);
                var needUpdate = NeedUpdate(CurrentVersion, app.Version);

                return new CheckUpdateResult
                {
                    NeedUpdate = needUpdate,
                    Version = app.Version,
                    Url = app.Url,
                    FileName = app.GetFileName()
                };
            }
            catch (Exception e)
            {
                LogManager.GetCurrentClassLogger().Error("Error {0} {1}", e.Message, e.StackTrace);
                return new CheckUpdateResult
                {
                    NeedUpdate = false,
                    Version = e.Message
                };
            }
        }

        /// <summary>
        /// Compares the strings as System.Version values, so "1.2.10" is newer than "1.2.9", and
        /// "1.2.0" counts as newer than "1.2" because a missing build part compares below zero. A
        /// null or unparsable string throws inside the try, which makes the result false. The null
        /// checks always pass, since the constructor either returns a value or throws.
        /// </summary>
        public static bool NeedUpdate(string oldVersion, string newVersion)
        {
            try
            {
                var ver = new Version(newVersion);
                var curver = new Version(oldVersion);
                var result = ver != null && curver != null && ver.CompareTo(curver) > 0;
                return result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Wraps the single file in a list with its full path under DownloadFolder and creates the
        /// folder first. The static helpers pass skipExists false, overriding the default of true.
        /// </summary>
        public void Download(string url, string filename, bool skipExists = true)
        {
            var files = new List<DownloadFileInfo>();
            files.Add(new DownloadFileInfo{Url = url, FileName = Path.Combine(DownloadFolder, filename)});
            Utils.File.CreateDirectory(DownloadFolder);

            this.downloader = new Downloader(files, skipExists);
            this.downloader.Download();
        }
    }


    /// <summary>
    /// The JSON keys match the app names accepted by the AutoUpdateService constructor; GetApp
    /// returns null for any other name.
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
            if ("bill".Equals(appName)) return Bill;
            if ("kara".Equals(appName)) return Kara;
            if ("sales".Equals(appName)) return Sale;
            if ("kho".Equals(appName)) return Kho;
            if ("hotel".Equals(appName)) return Hotel;
            if ("logis".Equals(appName)) return Logis;
            return null;
        }
    }

    class UpdateAppInfo
    {
        [JsonProperty("v")]
        public string Version { get; set; }
        [JsonProperty("u")]
        public string Url { get; set; }

        /// <summary>
        /// Prefers the last segment of Url. For example, with Version "2.1.0" and Url
        /// ".../v2.1.0.zip" or a null Url the result is "v2.1.0.zip", while Url ".../latest.zip"
        /// gives "latest.zip".
        /// </summary>
        public string GetFileName()
        {
            var fileName = $"v{Version}.zip";
            if (Url != null && Url.EndsWith(fileName))
            {
                return fileName;
            }
            if (Url == null)
            {
                return fileName;
            }
            var paths = Url.Split('/');
            if (paths.Length == 0)
            {
                return fileName;
            }
            return paths[paths.Length - 1];
        }
    }

    /// <summary>
    /// When Check fails, Version holds the error message instead of a version number.
    /// </summary>
    public class CheckUpdateResult
    {
        public bool NeedUpdate;
        public string Version;
        public string Url;
        public string FileName;
    }

}

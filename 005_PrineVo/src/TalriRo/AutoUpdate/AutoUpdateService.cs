/*
 * Checks a remote endpoint for a newer build of the running app, downloads its zip and stages it
 * so a later start can apply it. Check fetches JSON into UpdateInfo, takes the entry for AppName
 * and compares versions with NeedUpdate. CheckUpdate then asks the user, or skips asking when
 * forced, and DownloadUpdate and SilientDownloadUpdate run Download on the shared AutoUpdater
 * instance, spin until the Downloader reports a terminal state, verify the file and call
 * EndCheckUpdate. The downloader field is the only state shared by Download, State and
 * IsCompleted, and every Download call replaces it.
 */
using NLog;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using TalriRo.Check;
using ToolDatabase;

namespace TalriRo.AutoUpdate
{
    public class AutoUpdateService
    {
        private readonly static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Relative folder name, combined with Application.StartupPath for downloads and with
        /// TypeLoader.AppPath in EndCheckUpdate.
        /// </summary>
        private static string UpdateFolder = "Updates";

        /// <summary>
        /// Absolute folder that Download writes into and IsSuccess looks in.
        /// </summary>
        private string DownloadFolder = Path.Combine(Application.StartupPath, UpdateFolder);


        private string CurrentVersion;

        private string AppName;

        private RestClient restClient;

        /// <summary>
        /// Null until the first Download call, then replaced on every call.
        /// </summary>
        private Downloader downloader;
        /// <summary>
        /// Before any download has started this reports RUNNING, not NORMAl.
        /// </summary>
        public DownloadState State { get
            {
                return downloader == null ? DownloadState.RUNNING : downloader.State;
            } }

        /// <summary>
        /// False until a downloader exists and has left NORMAl and RUNNING, so the wait loops below
        /// end only on SUCCESS, ERROR or CANCEL.
        /// </summary>
        public bool IsCompleted
        {
            get { return downloader != null && downloader.IsCompleted; }
        }

        
        /// <summary>
        /// Created lazily on first read of AutoUpdater, with no locking.
        /// </summary>
        private static AutoUpdateService _AutoUpdater = null;

        /// <summary>
        ///  Initialized with winform type and version.
        /// </summary>
        public static AutoUpdateService AutoUpdater
        {
            get
            {
                if (_AutoUpdater != null) return _AutoUpdater;
                _AutoUpdater = new AutoUpdateService(AppTypes.Type.ToLower(), AppTypes.Version);
                return _AutoUpdater;
            }
        }

        /// <summary>
        /// Normalises the app key to one of the six names UpdateInfo.GetApp knows. Null or unknown
        /// names fall back to "sales": " Hotel " becomes "hotel", "pos" becomes "sales".
        /// </summary>
        public AutoUpdateService(string app, string fileVersion)
        {
            var name = (app ?? "").Trim().ToLower();
            var apps = new System.Collections.Generic.List<string>() { "bill", "sales", "kara", "kho", "hotel", "logis" };

            if (!apps.Contains(name))
            {
                name = "sales";
            }
            AppName = name;
            CurrentVersion = fileVersion;
            // TLS settings are applied before this instance makes any request.
            DbManager.SetTls();
        }

        /// <summary>
        /// Success here means only that the file exists and is non-empty; the downloader's State is
        /// not consulted.
        /// </summary>
        public bool IsSuccess(string fileName)
        {
            FileInfo fileInfo = new FileInfo(Path.Combine(DownloadFolder, fileName));
            if (!fileInfo.Exists || fileInfo.Length <= 0)
                return false;
            return true;
        }

        /// <summary>
        /// Stages a downloaded archive: rewrites the marker file with the relative path
        /// Updates\&lt;fileName&gt;, then extracts the zip into a sibling folder named after it,
        /// e.g. Updates\v1.2.3.zip into Updates\v1.2.3.
        /// </summary>
        public void EndCheckUpdate(string fileName)
       {
            // Built from TypeLoader.AppPath, while IsSuccess looked under Application.StartupPath;
            // the two must name the same folder for the zip to be found.
            string updateSourceFile = Path.Combine(PrineVo.TypeLoader.AppPath, UpdateFolder, fileName);
            //Xoa file danh dau cu
            if (File.Exists(UpdateHelper.NeedUpdateFileName))
            {
                File.Delete(UpdateHelper.NeedUpdateFileName);
            }
            // The marker is written before extraction, so it points at the archive even if Unzip
            // throws.
            File.WriteAllText(UpdateHelper.NeedUpdateFileName, Path.Combine(UpdateFolder, fileName));



            ZipUtils.Unzip(updateSourceFile, Path.Combine(Path.GetDirectoryName(updateSourceFile),Path.GetFileNameWithoutExtension( updateSourceFile)));
        }

        /// <summary>
        /// Any failure is caught and returned as NeedUpdate=false with the exception message in
        /// Version. This covers network or JSON errors, and a missing app entry, where GetApp
        /// returns null and app.Version throws.
        /// </summary>
        public CheckUpdateResult Check()
        {
            try
            {
                // The client is created on the first check and reused by later ones.
                if (restClient == null)
                {
                    restClient = new RestClient(Checker.UpdateUrl);
                }

                var request = new RestRequest("", Method.GET);

                var response = restClient.Get(request);
                var info = JsonConvert.DeserializeObject<UpdateInfo>(response.Content);
                var app = info.GetApp(AppName);
                // NeedUpdate yields false for unparsable versions, so a malformed server version
                // never triggers an update.
                var needUpdate = NeedUpdate(CurrentVersion, app.Version);

                return new CheckUpdateResult() { NeedUpdate = needUpdate, Version = app.Version, Url = app.Url, FileName = app.GetFileName() };
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetCurrentClassLogger().Error("Error {0} {1}", ex.Message, ex.StackTrace);
                return new CheckUpdateResult() { NeedUpdate = false ,Version =ex.Message};
            }
        }


     

        /// <summary>
        /// With NeedUpdate and force it downloads without asking; without force it asks first; with
        /// no update it only shows an info message. After DownloadUpdate the thread exits and the
        /// app restarts whether or not staging succeeded.
        /// </summary>
        public static void CheckUpdate(Form form, CheckUpdateResult checkResult, bool force = false)
        {
            try
            {
                if (checkResult.NeedUpdate)
                {
                    if (force)
                    {
                        // The download and restart run inside UIBlock.Block for this form.
                        PrineVo.UIBlock.Block(form, () =>
                        {
                            //downloadUpdate
                            DownloadUpdate(checkResult);
                            Application.ExitThread();
                            Application.Restart();
                        });
                    }
                    else
                    {
                        var result = PrineVo.Views.Msg.Question("Phiên bản mới [" + checkResult.Version + "], bạn muốn cập nhật phần mềm không?", "");
                        if (result == DialogResult.Yes)
                        {
                            PrineVo.UIBlock.Block(form, () =>
                            {
                                //downloadUpdate
                                DownloadUpdate(checkResult);
                                Application.ExitThread();
                                Application.Restart();
                            });
                        }
                    }
                }
                else
                {
                    PrineVo.Views.Msg.Info("Bạn đang sử dụng phiên bản mới nhất của phần mềm.", "");
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and not rethrown.
                log.Error("CheckUpdate {0}", ex.Message, ex);
            }
        }

        /// <summary>
        /// Blocks the calling thread until the downloader reaches a terminal state, then stages the
        /// file or warns the user.
        /// </summary>
        public static void DownloadUpdate(CheckUpdateResult checkResult)
        {
            var update = AutoUpdater;
            update.Download(checkResult.Url, checkResult.FileName, false);
            // Polls IsCompleted in a tight loop while ProcDownload works on a thread-pool thread.
            while (!update.IsCompleted)
            {

            }
            if (update.IsSuccess(checkResult.FileName))
            {
                update.EndCheckUpdate(checkResult.FileName);
            }
            else
            {
                PrineVo.Views.Msg.Warning("Không tải được phiên bản cập nhật, vùi lòng liên hệ Sydara để được hỗ trợ.", null);
            }
        }

        /// <summary>
        /// Tự động tải phiên bản mới nhất và update khi đóng
        /// </summary>
        /// <param name="checkResult"></param>
        public static void SilientDownloadUpdate(CheckUpdateResult checkResult)
        {
            // Same flow as DownloadUpdate, but a failed download shows nothing and leaves nothing
            // staged.
            var update = AutoUpdater;
            update.Download(checkResult.Url, checkResult.FileName, false);
            while (!update.IsCompleted)
            {

            }
            if (update.IsSuccess(checkResult.FileName))
            {
                update.EndCheckUpdate(checkResult.FileName);
            }
        }

        /// <summary>
        /// Compares dotted versions with System.Version, component by component as numbers:
        /// "1.2.10" against "1.2.9" gives true, equal versions give false. Null, empty or malformed
        /// input throws inside and yields false.
        /// </summary>
        public static bool NeedUpdate(string oldVersion, string newVersion)
        {
            try
            {
                var newVer = new Version(newVersion);
                var oldVer = new Version(oldVersion);

                return newVer != null && oldVer != null && newVer.CompareTo(oldVer) > 0;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Queues one file into DownloadFolder and returns at once. Both callers pass skipExists
        /// false, so an existing file with that name is deleted and fetched again.
        /// </summary>
        public void Download(string url, string filename, bool skipExists = true)
        {
            var list = new List<DownloadFileInfo>() { new DownloadFileInfo() { Url = url, FileName = Path.Combine(DownloadFolder, filename) } };
            Utils.File.CreateDirectory(DownloadFolder);
            downloader = new Downloader(list, skipExists);
            downloader.Download();
        }

    }
}

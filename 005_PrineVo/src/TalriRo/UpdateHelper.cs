/*
 * Handles the self-update handover at startup and checks for new packages. Run exits the
 * application if an updater is already running and no update is pending. Otherwise it stops the
 * updater; if the needupdate marker file exists, it also stops the scheduler and passes the
 * marker's package name to DoUpdate. DoUpdate unzips the package, starts the updater with this
 * process id and exits the application.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using TalriRo.AutoUpdate;
using PrineVo;
using NLog;
using Environment = System.Environment;

namespace TalriRo
{
    public static class UpdateHelper
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        private static string AppSchedulerExe = "AppScheduler.exe";
        private static string OldAutoUpdaterFilename = "AutoUpdater.exe";
        private static string AutoUpdateFileName = "Sydara.Auto.Update.exe";
        /// <summary>
        /// This path is fixed from the working directory when the class initializes. The file holds
        /// the package name, which is resolved against TypeLoader.AppPath.
        /// </summary>
        public static string NeedUpdateFileName = Path.Combine(System.IO.Directory.GetCurrentDirectory(),"needupdate");

        public static void Run()
        {
            // Checks the current updater name first, and the older one only when none is found.
            var processes = Utils.GetProcess(AutoUpdateFileName);
            if (processes.Length == 0)
            {
                processes = Utils.GetProcess(OldAutoUpdaterFilename);
            }

            // With an updater running and no marker file, the application exits without touching
            // the updater.
            if (!File.Exists(NeedUpdateFileName) && processes.Length != 0)
            {
                Application.ExitThread();
                Application.Exit();
                return;
            }
            
            // The older updater is killed only when nothing was killed under the current name.
            var killAutoUpdateCnt = Utils.Kill(AutoUpdateFileName);
            if (killAutoUpdateCnt <= 0)
            {
                Utils.Kill(OldAutoUpdaterFilename);
            }

            if (File.Exists(NeedUpdateFileName))
            {
                KillScheduler();
                DoUpdate(File.ReadAllText(NeedUpdateFileName));
            }
        }

        public static void KillScheduler()
        {
            // Loops until no scheduler process is left, so it keeps going as long as one
            // reappears.
            while (Utils.GetProcess(AppSchedulerExe).Length != 0)
            {
                Utils.Kill(AppSchedulerExe);
            }
        }

        public static void DoCheckUpdate()
        {
            try
            {
                var autoUpdateService = AutoUpdateService.AutoUpdater;
                var res = autoUpdateService.Check();
                if (res.NeedUpdate)
                {
                    autoUpdateService.Download(res.Url, res.FileName);
                    // Busy-polls on the calling thread until the download reports completion.
                    while (!autoUpdateService.IsCompleted)
                    {

                    }
                    if (autoUpdateService.IsSuccess(res.FileName))
                    {
                        autoUpdateService.EndCheckUpdate(res.FileName);
                    }
                    else
                    {
                        logger.Warn("Done download update file, but empty file "+res.FileName);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Error while check update: {0}, {1}", e.Message, e.StackTrace);
            }
        }

         static void DoUpdate(string zipFileName)
        {
            try
            {
                string zipPath = Path.Combine(TypeLoader.AppPath, zipFileName.Replace("\"", "").Trim());
                if (!File.Exists(zipPath))
                {
                    logger.Info("Zip does not exists {0} ", zipFileName);
                    Utils.File.Delete(NeedUpdateFileName);
                }

                //дистрибутив во временную папку
                var tempPath = Path.Combine(Path.GetDirectoryName(zipPath), Path.GetFileNameWithoutExtension(zipPath));
                // Unpacks into a folder next to the zip named after it, for example update.zip
                // into update. An existing folder is reused without extracting again.
                if (!Directory.Exists(tempPath))
                {
                    ZipUtils.Unzip(zipPath, tempPath);
                }

                Process currentProcess = Process.GetCurrentProcess();
                // Updater arguments: this process id, the marker text as read, and the two
                // executable names, joined with spaces.
                var sb = String.Join(" ", new[]
                    {
                        currentProcess.Id.ToString(),
                        zipFileName,
                        "AppManager.exe",
                        "AppScheduler.exe",
                    }
                );

                var updaterFile = Path.Combine(TypeLoader.AppPath, AutoUpdateFileName);
                updaterFile = updaterFile.Replace("\"", "");

                // Starts the current updater by bare file name when it exists in the app folder,
                // and the older name otherwise.
                var info = new ProcessStartInfo
                {
                    FileName = File.Exists(updaterFile) ? AutoUpdateFileName : OldAutoUpdaterFilename,
                    Arguments = sb,
                    UseShellExecute = true
                };
                Process.Start(info);
                Application.Exit();
                Application.ExitThread();
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the application keeps running.
                logger.Error("Error while DoUpdate {0}, {1}", ex.Message, ex.StackTrace,ex);
            }
        }
    }
}

/*
 * Creates database backups by running a SQL Server BACKUP DATABASE command into a local cache .bak
 * file, zipping it into the configured backup folder, deleting the cache file, and then pruning
 * that folder to the configured file count. Three entry points lead to DoBackup. RunInBackground
 * queues a single run on the thread pool, guarded by a static flag, and records it in
 * BackupReport. BackupDatabase runs on the calling thread and turns any failure into false.
 * RunSchedule returns early for a remote or disabled setup, saves LastRun, and tries the backup up
 * to three times.
 */
using TalriRo;
using WelteRex;
using RalnoDex.Cron;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace RalnoDex.AutoBackup
{
    public class BackupService
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();

        /// <summary>1 while a backup started by RunInBackground runs.</summary>
        private static int backgroundRunning;

        /// <summary>
        /// Raised on the worker thread when a backup started by RunInBackground ends, with the
        /// time it was started and the argument it was given ("-manual" for a manual run).
        /// </summary>
        public static event Action<DateTime, string> BackgroundBackupCompleted;

        /// <summary>
        /// Reflects only runs started by RunInBackground, not BackupDatabase or RunSchedule; the
        /// volatile read sees the flag as last written by the worker thread.
        /// </summary>
        public static bool IsBackupRunning()
        {
            return Volatile.Read(ref backgroundRunning) == 1;
        }

        /// <summary>
        /// Runs a backup on a worker thread and records it in BackupReport (Running, then
        /// Success or Error). Does nothing while another background backup runs.
        /// </summary>
        public static void RunInBackground(string argument)
        {
            // Exchange sets the flag and returns its old value in one atomic step, so of two
            // near-simultaneous calls only the one that saw 0 queues work; the flag is set before
            // queuing, not inside the worker.
            if (Interlocked.Exchange(ref backgroundRunning, 1) == 1)
            {
                return;
            }
            // The start time is taken on the caller's thread and handed to
            // BackgroundBackupCompleted together with the original argument.
            var since = DateTime.Now;
            // The comparison ignores case, so "-MANUAL" also counts as manual; any other argument,
            // null included, is recorded as a scheduled run.
            var trigger = string.Equals(argument, "-manual", StringComparison.OrdinalIgnoreCase)
                ? BackupReport.TriggerManual : BackupReport.TriggerSchedule;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                // If BackupReport.Start throws, item stays null and the catch passes null to
                // Complete.
                BackupHistoryItem item = null;
                try
                {
                    item = BackupReport.Start(trigger);
                    var file = DoBackup();
                    BackupReport.Complete(item, BackupStatus.Success, "", file);
                    // Old files are pruned only after the backup has been reported as successful.
                    DeleteOldFile(new BackupConfig().LoadConfig());
                }
                catch (Exception ex)
                {
                    log.Error("Error while background backup database:{0}", ex.Message);
                    BackupReport.Complete(item, BackupStatus.Error, ex.Message);
                }
                finally
                {
                    // The flag is cleared before the event fires, so a handler may call
                    // RunInBackground again and that call will start a new run.
                    Interlocked.Exchange(ref backgroundRunning, 0);
                    try
                    {
                        // Handler exceptions are caught and logged, so they never escape the
                        // thread-pool callback.
                        BackgroundBackupCompleted?.Invoke(since, argument);
                    }
                    catch (Exception ex)
                    {
                        log.Warn("BackgroundBackupCompleted handler error: {0}", ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Never throws. Any failure is logged and reported as false, with a warning dialog only
        /// when showError is set. With a trigger (BackupReport.TriggerManual …) the run is recorded
        /// in BackupReport.
        /// </summary>
        public static bool BackupDatabase(bool showError = false, string backupName = "", string trigger = null)
        {
            log.Info("Running backup database");
            // With no trigger the run is not recorded, and Complete receives a null item.
            var item = trigger == null ? null : BackupReport.Start(trigger);
            try
            {
                var file = DoBackup(backupName);
                BackupReport.Complete(item, BackupStatus.Success, "", file);
                log.Info("Done auto backup database");
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Error while backup database:{0}", ex.Message);
                BackupReport.Complete(item, BackupStatus.Error, ex.Message);
                if (showError)
                {
                    PrineVo.Views.Msg.Warning("Không thể tạo file backup, vui lòng kiểm tra lại đường dẫn sao lưu. Lỗi: \r\n" + ex.Message);
                }
                return false;
            }
        }

        public static void RunSchedule()
        {
            // Scheduled backups are skipped when the database is remote; messages from the remote
            // check are written to the error log.
            var isRemote = ToolDatabase.DbManager.IsRemote(msg => log.Error(msg));
            if (isRemote)
            {
                return;
            }
            var configFile = new BackupConfig();
            var Config = configFile.LoadConfig();

            if (!Config.Enable)
            {
                log.Info("Disabled. reject run backup");
                return;
            }

            var CurrDate = DateTime.Now;
            var cron = CronBuilder.Parse(Config.CronTab);
            var isMatch = false;

            switch (Config.Type)
            {
                case CronType.DAILY:
                    isMatch = cron.hours.Contains(CurrDate.Hour);
                    break;
                case CronType.WEEKLY:
                    isMatch = cron.daysOfWeek.Contains((int)CurrDate.DayOfWeek);
                    break;
                case CronType.MONTHLY:
                    isMatch = cron.daysOfMonth.Contains(CurrDate.Day);
                    break;
                case CronType.DAYSOFWEEK:
                    isMatch = cron.daysOfWeek.Contains((int)CurrDate.DayOfWeek);
                    break;
                case CronType.HOUR:
                default:
                    int timeMatch = -1, minuteMatch = -1;
                    // On the first run LastRun is DateTime.MinValue, so both differences stay -1
                    // and isMatch is true.
                    if (Config.LastRun != DateTime.MinValue)
                    {
                        timeMatch = Math.Abs(CurrDate.Hour - Config.LastRun.Hour);
                        minuteMatch = Math.Abs(CurrDate.Minute - Config.LastRun.Minute);
                    }

                    var cnt = cron.hours.First();
                    var minm = cron.minutes.First();
                    // Differences compare only the hour and minute fields, not dates. For example,
                    // with a first cron hour of 2, LastRun at 9:00 and now 13:00, timeMatch is 4,
                    // and 4 / 2 = 2 >= 2 gives true.
                    isMatch = timeMatch == -1 || minuteMatch == -1 || (cnt > 0 ? (timeMatch / cnt) >= cnt : (minuteMatch / minm) >= minm);
                    break;
            }

            //keep lastrun to control multi backup
            Config.LastRun = CurrDate;
            // LastRun is saved before the backup is attempted, so a run that fails still counts as
            // the last run.
            configFile.SaveConfig(Config);

            int tryCount = 0;
            bool runningError = true;
            // The loop ends after the first success or after the third failure.
            do
            {
                try
                {
                    try
                    {
                        DoBackup();
                    }
                    catch (Exception ex)
                    {
                        // The inner catch logs the failure and rethrows, so the outer catch still
                        // counts it toward tryCount.
                        log.Error("DoBackup {0}", ex.Message, ex);
                        throw;
                    }
                    runningError = false;
                }
                catch (Exception ex)
                {
                    log.Error("Error while auto backup database:{0}", ex.Message);
                    tryCount++;
                }
            } while (tryCount < 3 & runningError);

            // delete old file
            DeleteOldFile(Config);
        }

        /// <summary>
        /// The .bak and .zip names share the database name, backupName and the same timestamp, so
        /// they differ only in folder and extension.
        /// </summary>
        private static string DoBackup(string backupName = "")
        {
            var saveBackup = GetBackupFolder();
            var db_name = DbConfig.Database;
            var db_name_to_backup = DbConfig.DatabaseNameToBackup;

            var localCacheFile = Path.Combine(PrineVo.TypeLoader.AppPath, "LocalCache", db_name_to_backup + "_" + backupName + DateUtils.BackupFileDateTime + ".bak");
            var zipFile = Path.Combine(saveBackup, db_name_to_backup + "_" + backupName + DateUtils.BackupFileDateTime + ".zip");

            // "]" is doubled inside the bracketed identifier and "'" inside the N'' literals,
            // following T-SQL quoting; STATS = 10 reports progress every ten percent.
            var backupString = $@"USE master
                BACKUP DATABASE [{db_name.Replace("]", "]]")}] TO DISK = N'{localCacheFile.Replace("'", "''")}' WITH NOFORMAT, NOINIT, NAME=N'{db_name.Replace("'", "''")}',SKIP, NOREWIND, NOUNLOAD, STATS = 10";
            using (var db = new DbExecutor())
            {
                // CommandTimeout is in seconds: 60 * 60 = 3600, one hour for large databases.
                db.CommandTimeout = 60 * 60;
                db.ExecNonQuery(backupString);
            }

            // If zipping throws, the .bak stays in LocalCache and the exception reaches the
            // caller.
            ZipUtils.ZipFile(zipFile, localCacheFile);
            File.Delete(localCacheFile);
            return zipFile;
        }

        private static String GetBackupFolder()
        {
            var f = new BackupConfig();
            var Config = f.LoadConfig();

            string Destination = Config.Location;
            // Relative "./" locations are resolved against the application path; Replace drops
            // every "./" in the string, so "./backup" becomes AppPath\backup.
            if (Destination.StartsWith("./"))
            {
                Destination = Path.Combine(PrineVo.TypeLoader.AppPath, Destination.Replace("./", ""));
            }
            // The folder is created on every call, so the later zip write does not fail on a
            // missing directory.
            Utils.File.CreateDirectory(Destination);
            return Destination;
        }

        private static void DeleteOldFile(BackupConfig Config)
        {
            string Destination = GetBackupFolder();
            DirectoryInfo info = new DirectoryInfo(Destination);

            // Files are sorted newest first by creation time, and every file in the folder is
            // included, not only backup zips.
            var fileList = info.GetFiles().OrderByDescending(f => f.CreationTime).ToList();
            // With 12 files and MaxFiles 10, idxMin is 2 and the loop deletes indexes 11 and 10,
            // the two oldest; if MaxFiles is at least the file count, nothing is deleted.
            int idxMin = fileList.Count - Config.MaxFiles;
            if (idxMin <= 0) return;

            for (int i = fileList.Count - 1; i >= Config.MaxFiles; --i)
            {
                FileInfo item = fileList[i];
                try
                {
                    File.Delete(item.FullName);
                }
                catch (Exception ex)
                {
                    // A file that cannot be deleted is logged and skipped, and the loop continues
                    // with older files.
                    log.Error("DeleteOldFile {0}", ex.Message, ex);
                }
            }
        }
    }
}

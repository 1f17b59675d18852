/*
 * Brings the application database up to date by running SQL scripts from the app folder through
 * DbUp, at most once per app version. DbUpdate returns early when Skipped is true, meaning
 * DbUp.last already holds the current AppTypeVersion, or when a run is in progress. Otherwise
 * DoUpdate builds an upgrader over MyScriptProvider, runs it and on success writes the version
 * into DbUp.last. DbUpLogger forwards DbUp's log lines to NLog and to the MigrateReporter,
 * advancing the shared CurrentStep counter, and OnDone gets null on success or the failure.
 * MyScriptProvider reads the script names already journaled in SchemaVersions and offers only new
 * .sql files.
 */
using NLog;
using DbUp;
using DbUp.Engine;
using DbUp.Engine.Output;
using DbUp.Engine.Transactions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PrineVo;
using ToolDatabase;

namespace TalriRo.AutoUpdate
{
    /// <summary>
    /// Lop ho tro nang cap Database khi phien ban moi ra
    /// </summary>
   public class DbMigrate
    {
        private readonly static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Holds the last app version whose migration succeeded.
        /// </summary>
        private static string PIDFILE = Path.Combine(System.Windows.Forms.Application.StartupPath, "DbUp.last");

        /// <summary>
        /// Da skip upgrade cho phien ban nay
        /// </summary>
        public static bool Skipped {
            // In debug mode this is always false, so the migration is attempted on every start.
            get
            {
                //Chay lai, trong kich thuoc debug.
                if (CurrentUser.IsDebug)
                {
                    return false;
                }
                try
                {
                    string appTypeVersion = AppTypes.AppTypeVersion;
                    var pidVersion = Utils.File.ReadString(PIDFILE);
                    // Any read failure, such as a missing file, yields false, so a fresh install
                    // runs the migration.
                    return appTypeVersion.Equals(pidVersion);
                }
                catch
                {
                    return false;
                }

            }
        }

        /// <summary>
        /// Bien nay xac dinh dang chay de khong chay lai nhieu lan.
        /// </summary>
        private static bool Updating = false;

        /// <summary>
        /// CurrentStep is advanced once per forwarded log message, not per script, so it can run
        /// past TotalStep, which holds the script count.
        /// </summary>
        private static int CurrentStep = 0;
        private static int TotalStep = 0;

        /// <summary>
        /// Run our specific migrate
        /// </summary>
        /// <returns></returns>
        public static void DbUpdate(MigrateReporter reporter)
        {
            // Returns without calling reporter.OnDone.
            if (Skipped)
            {
                return;
            }
            // A run already in progress also returns silently, without OnDone.
            if (Updating)
            {
                //Da chay
                return;
            }
            try
            {
                //Danh dau dang chay
                Updating = true;

                bool success = DoUpdate(reporter);

                // A failed upgrade is reported with a generic exception, not DbUp's own error.
                reporter.OnDone(success ? null : new System.Exception("Database migration did not complete successfully"));
            }
            catch (System.Exception ex)
            {
                log.Error("Error while run database migration: {0}: {1}", ex.Message, ex.StackTrace);
                reporter.OnDone(ex);
            }
            finally
            {
                //Bỏ chặn chạy.
                Updating = false;
            }
        }

        /// <summary>
        /// Run our specific migrate
        /// </summary>
        /// <returns></returns>
        private static bool DoUpdate(MigrateReporter reporter)
        {
            // Each command may run up to ten minutes; the connection string comes from
            // WelteRex.DbConfig.
            var upgrader = DeployChanges.To
                             .SqlDatabase(WelteRex.DbConfig.ConnectionString)
                             .WithScripts(new MyScriptProvider())
                             .LogTo(new DbUpLogger(reporter))
                             .WithExecutionTimeout(TimeSpan.FromMinutes(10))
                             .Build();
            // Pending scripts are listed first. With none, this returns true without writing
            // DbUp.last, so the next start checks the database again.
            var scripts = upgrader.GetScriptsToExecute();
            if (scripts.Count <= 0)
            {
                return true;
            }
            // Counters are reset so step numbers start from zero on every run.
            TotalStep = scripts.Count;
            CurrentStep = 0;
            var result = upgrader.PerformUpgrade();

            log.Info("End run database migration, success={0}, error: {1}", result.Successful, result.Error);

            //Ghi ma Version DbP đã chạy.
            if (result.Successful)
            {
                try
                {
                    // A write failure is only logged: the migration still counts as successful,
                    // but the next start will check again.
                    File.WriteAllText(PIDFILE, AppTypes.AppTypeVersion);
                }
                catch (System.Exception ex)
                {
                    log.Error("DbMigrate {0}", ex.Message, ex);
                }
            }
            return result.Successful;
        }

        /// <summary>
        /// Adapts DbUp's IUpgradeLog to NLog and to the reporter; each method catches and logs
        /// exceptions thrown by the reporter, so a failing progress callback cannot abort the
        /// upgrade.
        /// </summary>
        internal class DbUpLogger : IUpgradeLog
        {
            private MigrateReporter Reporter;

            private readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

            internal DbUpLogger(MigrateReporter reporter)
            {
                Reporter = reporter;
            }

            public void WriteError(string format, params object[] args)
            {
                log.Error(format, args);
                try
                {
                    // Errors and warnings pass their formatted text to the reporter.
                    Reporter?.OnMigrating(DbMigrate.CurrentStep++, string.Format(format, args));
                }
                catch (Exception ex)
                {
                    log.Warn("Reporter.OnMigrating failed: {0}", ex.Message);
                }
            }

            public void WriteInformation(string format, params object[] args)
            {
                log.Info(format, args);

                try
                {
                    // Information lines advance the step but pass a null message.
                    Reporter?.OnMigrating(DbMigrate.CurrentStep++, null);
                }
                catch (Exception ex)
                {
                    log.Warn("Reporter.OnMigrating failed: {0}", ex.Message);
                }
            }

            public void WriteWarning(string format, params object[] args)
            {
                log.Warn(format, args);
                try
                {
                    Reporter?.OnMigrating(DbMigrate.CurrentStep++, string.Format(format, args));
                }
                catch (Exception ex)
                {
                    log.Warn("Reporter.OnMigrating failed: {0}", ex.Message);
                }
            }

            // dbup-core 6 calls the log under these names.
            public void LogTrace(string format, params object[] args) => log.Trace(format, args);
            /// <summary>
            /// Trace and debug output goes only to NLog and does not advance the step counter.
            /// </summary>
            public void LogDebug(string format, params object[] args) => log.Debug(format, args);
            public void LogInformation(string format, params object[] args) => WriteInformation(format, args);
            public void LogWarning(string format, params object[] args) => WriteWarning(format, args);
            public void LogError(string format, params object[] args) => WriteError(format, args);
            /// <summary>
            /// Logs the exception, then passes the message through WriteError so it also reaches
            /// the reporter.
            /// </summary>
            public void LogError(Exception ex, string format, params object[] args)
            {
                log.Error(ex);
                WriteError(format, args);
            }
        }
    }

    /// <summary>
    /// Reporter that ignores all progress and the final result.
    /// </summary>
    public class NoopMigrateReporter : MigrateReporter
    {
        public override void OnDone(Exception ex)
        {
        }

        public override void OnMigrating(int step, string message)
        {

        }
    }

    /// <summary>
    /// OnMigrating receives the running step counter and a message that is null for information
    /// lines; OnDone receives null on success and the failure otherwise.
    /// </summary>
    public abstract class MigrateReporter
    {
        public abstract void OnMigrating(int step, string message);
        public abstract void OnDone(Exception ex);
    }

    internal class MyScriptProvider : IScriptProvider
    {
        private readonly HashSet<string> ScriptsExecuted = new HashSet<string>();

        internal MyScriptProvider()
        {
            // Loads the names of scripts already recorded in SchemaVersions, DbUp's journal of
            // executed scripts.
            string sSQL = @" SELECT Code=ScriptName FROM SchemaVersions";
            var list = PrineVo.Db.Query<PrineVo.CodeNameItem>(sSQL);
            foreach (var item in list)
            {
                ScriptsExecuted.Add(item.Code);
            }
        }
        
        /// <summary>
        /// Reads scripts relative to the current directory, not StartupPath. The base folder is
        /// "Scripts", or "Scripts_Hotel" when the app is the hotel type and that folder exists.
        /// Scripts_&lt;MaDVCS&gt; follows if present, and each folder is sorted by path, so base
        /// scripts precede custom ones and names like 001_a.sql run before 002_b.sql.
        /// </summary>
        public IEnumerable<SqlScript> GetScripts(IConnectionManager connectionManager)
        {
            var scritpDir = "Scripts";
            //Kiem tra Neu <APP Folder>\Scripts_Hotel ton tai 
            // Lay ra cac cau lenh <APP Folder>\Scripts_Hotel

            string app_path = Directory.GetCurrentDirectory();
            if (AppTypes.IsHotel && Directory.Exists(Path.Combine(app_path, "Scripts_Hotel")))
            {
                scritpDir = "Scripts_Hotel";
            }

            // Ngược lại lấy <APP Folder>\Scripts
            var mainFolder = Path.Combine(app_path, scritpDir);
            // EnumerateFiles throws when the chosen base folder is missing.
            var files = Directory.EnumerateFiles(mainFolder).OrderBy(fileName => fileName);
            var list = new List<SqlScript>();
            foreach (var file in files)
            {
                var filename = Path.GetFileName(file);
                // EndsWith is case-sensitive, so ".SQL" files are ignored; names already in the
                // journal are left out.
                if (file.EndsWith(".sql") && !ScriptsExecuted.Contains(filename))
                {
                    list.Add(SqlScript.FromFile(file));
                }
            }
            //Kiem tra scripts dac thu
            var customFolder = Path.Combine(app_path, "Scripts_" + PrineVo.ThamSoHeThong.MaDVCS);
            if (Directory.Exists(customFolder))
            {
                files = Directory.EnumerateFiles(customFolder).OrderBy(fileName => fileName);
                foreach (var file in files)
                {
                    var filename = Path.GetFileName(file);
                    if (file.EndsWith(".sql") && !ScriptsExecuted.Contains(filename))
                    {
                        list.Add(SqlScript.FromFile(file));
                    }
                }
            }
            return list;
        }
    }
}

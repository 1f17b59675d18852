/*
 * Brings the database schema up to date with DbUp. It runs the .sql files from a Scripts folder,
 * or Scripts_Hotel for hotel builds, followed by a unit-specific Scripts_ folder, skipping any
 * file whose name is already listed in SchemaVersions. DbUpdate skips the whole run when a marker
 * file already holds the current version, and a static Updating flag blocks re-entry. It then
 * calls DoUpdate and reports the outcome through OnMigrateDone. DoUpdate must fill ScriptsExecuted
 * before the engine is built, because MyScriptProvider filters against that set. DbUpLogger
 * forwards DbUp's log lines to NLog and raises OnMigrating with an increasing step number.
 */
using WelteRex;
using PrineVo;
using PrineVo.AutoUpdate;
using static PrineVo.Views;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TalriRo.AutoUpdate
{
    public class DbDownloadFileInfo
    {
        public string Url;

        public string FileName;
        public bool Skipped;
    }

    public class DbMigrate
    {
        private static readonly NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Both events are static and raised with a null sender; OnMigrateDone carries null on
        /// success and the exception on failure.
        /// </summary>
        public static event EventHandler<MigrateStatus> OnMigrating;
        public static event EventHandler<Exception> OnMigrateDone;

        public class MigrateStatus
        {
            public int Step { get; set; }
            public string Script { get; set; }
            public string Error { get; set; }
        }

        /// <summary>
        /// Every log line, of any level, increments CurrentStep, so Step counts log lines rather
        /// than scripts and has no fixed relation to TotalStep.
        /// </summary>
        class DbUpLogger : DbUp.Engine.Output.IUpgradeLog
        {
            public void WriteError(string format, params object[] args)
            {
                logger.Error(format, args);
                OnMigrating?.Invoke(this, new MigrateStatus { Step = CurrentStep++, Error = string.Format(format, args) });
            }

            public void WriteInformation(string format, params object[] args)
            {
                logger.Info(format, args);
                OnMigrating?.Invoke(this, new MigrateStatus { Step = CurrentStep++ });
            }

            public void WriteWarning(string format, params object[] args)
            {
                logger.Warn(format, args);
                OnMigrating?.Invoke(this, new MigrateStatus { Step = CurrentStep++ });
            }
        }

        /// <summary>
        /// Holds the AppTypes.AppTypeVersion of the last fully successful migration.
        /// </summary>
        private static string PIDFILE = Path.Combine(Application.StartupPath, "DbUp.last"); //Version
        /// <summary>
        /// Outside Debug, true only when the marker file's text equals the current version, for
        /// example both "5.1". A missing or unreadable file makes the read throw, which gives false
        /// and lets the migration run.
        /// </summary>
        public static bool Skipped
        {
            get
            {
                if (PrineVo.GlobalEnv.Debug) return false;
                try
                {
                    var version = AppTypes.AppTypeVersion;
                    return version.Equals(Utils.File.ReadString(PIDFILE));
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Static and never cleared here, so names gathered in one run stay for later runs in the
        /// same process.
        /// </summary>
        internal static readonly HashSet<string> ScriptsExecuted = new HashSet<string>();
        private static bool Updating = false;
        private static int CurrentStep = 0;
        private static int TotalStep = 0;
        /// <summary>
        /// Returns early when skipped or already updating, and in that case OnMigrateDone is not
        /// raised. A false result from DoUpdate is turned into an exception, so every failure is
        /// logged once and reaches listeners the same way.
        /// </summary>
        public static void DbUpdate()
        {
            if (Skipped)
            {
                return;
            }
            if (Updating)
            {
                return;
            }

            try
            {
                Updating = true;
                if (!DoUpdate(WelteRex.DbConfig.ConnectionString))
                {
                    throw new Exception("Database migration was not successful");
                }
                OnMigrateDone?.Invoke(null, null);
            }
            catch (Exception ex)
            {
                logger.Error("Error while run database migration: {0}: {1}", ex.Message, ex.StackTrace);
                OnMigrateDone?.Invoke(null, ex);
            }
            finally
            {
                Updating = false;
            }

        }

        /// <summary>
        /// ScriptName is aliased as Code to match the Code property read from each row below.
        /// </summary>
        private static bool DoUpdate(string connString)
        {
            string sql = $" SELECT Code=ScriptName FROM SchemaVersions";
            var dong = Db.Query<PrineVo.CodeNameItem>(sql);
            foreach (var dr in dong)
            {
                ScriptsExecuted.Add(dr.Code);
            }

            var upgradeEngineBuilder =
                DbUp.DeployChanges.To
                    .SqlDatabase(connString)
                    .WithScripts(new MyScriptProvider())
                    .LogTo(new DbUpLogger());

            var upgradeEngine = upgradeEngineBuilder
                .WithExecutionTimeout(TimeSpan.FromMinutes(10))
                .Build();

            // When nothing is pending, the method returns true without writing the marker, so
            // Skipped stays false and this check runs again at the next start.
            var toexecutes = upgradeEngine.GetScriptsToExecute();
            if (toexecutes.Count <= 0)
            {
                return true;
            }

            // Resets the step counter so that the OnMigrating steps for this run start at 0.
            TotalStep = toexecutes.Count;
            CurrentStep = 0;

            // Each script command may run for up to the ten-minute execution timeout set above.
            var operation = upgradeEngine.PerformUpgrade();
            logger.Info("End run database migration, success={0}, error: {1}", operation.Successful, operation.Error);

            // A failure to write the marker is only logged, so the migration still counts as
            // successful and the next start simply runs the check again.
            if (operation.Successful)
            {
                //Save to file
                try { File.WriteAllText(PIDFILE, AppTypes.AppTypeVersion); } catch (Exception ex) { Msg.LogError(ex); }
            }

            return operation.Successful;
        }

    }

    /// <summary>
    /// Scripts are read relative to the current directory, while the marker file uses
    /// Application.StartupPath. The base folder must exist, because Directory.EnumerateFiles throws
    /// on a missing directory.
    /// </summary>
    class MyScriptProvider : DbUp.Engine.IScriptProvider
    {
        public IEnumerable<DbUp.Engine.SqlScript> GetScripts(DbUp.Engine.Transactions.IConnectionManager connectionManager)
        {
            var scriptFolderName = "Scripts";
            var currentPath = Directory.GetCurrentDirectory();
            if (AppTypes.IsHotel && Directory.Exists(Path.Combine(currentPath, "Scripts_Hotel")))
            {
                scriptFolderName = "Scripts_Hotel";
            }

            var baseFolder = Path.Combine(currentPath, scriptFolderName);

            // The files are sorted as strings, so "10_x.sql" comes before "9_x.sql". Numeric order
            // therefore needs zero-padded prefixes.
            var files = Directory.EnumerateFiles(baseFolder).OrderBy(fileName => fileName);
            var toExecutes = new List<DbUp.Engine.SqlScript>();
            foreach (var file in files)
            {
                var fileName = Path.GetFileName(file);
                // Matching uses the bare file name, so a script in either folder counts as already
                // run if any script of that name is recorded.
                bool addNew = file.EndsWith(".sql") && !DbMigrate.ScriptsExecuted.Contains(fileName);
                if (addNew)
                {
                    toExecutes.Add(DbUp.Engine.SqlScript.FromFile(file));
                }
            }

            // Scripts for the unit named by ThamSoHeThong.MaDVCS are appended after every base
            // script, so they always run last whatever their names.
            var scriptFolder2 = Path.Combine(currentPath, "Scripts_" + ThamSoHeThong.MaDVCS);
            if (Directory.Exists(scriptFolder2))
            {
                files = Directory.EnumerateFiles(scriptFolder2).OrderBy(fileName => fileName);
                foreach (var file in files)
                {
                    var fileName = Path.GetFileName(file);
                    bool addNew = file.EndsWith(".sql") && !DbMigrate.ScriptsExecuted.Contains(fileName);
                    if (addNew)
                    {
                        toExecutes.Add(DbUp.Engine.SqlScript.FromFile(file));
                    }
                }
            }

            return toExecutes;
        }
    }
}

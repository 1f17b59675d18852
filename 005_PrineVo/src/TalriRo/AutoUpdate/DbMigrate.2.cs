/*
 * Runs pending SQL migration scripts with DbUp against the configured database, at most once per
 * application version. DbUpdate checks Skipped and a static re-entry flag, then DoUpdate builds
 * the upgrader from MyScriptProvider and DbUpLogger and runs it. Progress and the final outcome go
 * to a MigrateReporter. A successful run writes the version to DbUp.last so later starts skip the
 * work, and every DbUp log line advances the static CurrentStep.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DbUp;
using DbUp.Engine;
using DbUp.Engine.Output;
using DbUp.Engine.Transactions;
using DbUp.Helpers;

using Dapper;
using ToolDatabase;
using System.Windows.Forms;
using System.IO;
using NLog;

using TalriRo.Data;
using PrineVo;

namespace TalriRo.AutoUpdate
{
    public class DbMigrate
    {
        static readonly Logger log = LogManager.GetCurrentClassLogger();
        static string PIDFILE = Path.Combine(Application.StartupPath, "DbUp.last");
        static bool Updating = false;
        static int CurrentStep = 0;
        static int TotalStep = 0;

        /// <summary>
        /// Debug users never skip. Otherwise this is true only when DbUp.last holds exactly the
        /// current AppTypeVersion; a missing or unreadable file gives false, so migrations run.
        /// </summary>
        public static bool Skipped
        {
            get
            {
                if (global::PrineVo.CurrentUser.IsDebug)
                    return false;
                try
                {
                    var lastVersion = AppTypes.AppTypeVersion;
                    return lastVersion.Equals(Utils.File.ReadString(PIDFILE));
                }
                catch
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Calls OnDone with null on success and with an exception otherwise, including when
        /// DoUpdate returns false. When the run is skipped or already in progress, the reporter is
        /// not called at all.
        /// </summary>
        public static void DbUpdate(MigrateReporter reporter)
        {
            if (Skipped)
                return;
            if (Updating)
                return;
            try
            {
                Updating = true;
                if (DoUpdate(reporter))
                    reporter.OnDone(null);
                else
                    reporter.OnDone(new Exception("Database migration did not complete successfully."));
            }
            catch (Exception ex)
            {
                log.Error("Error while run database migration: {0}: {1}", ex.Message, ex.StackTrace);
                reporter.OnDone(ex);
            }
            finally
            {
                // Cleared in finally so that a thrown migration does not leave later calls blocked
                // by the re-entry guard.
                Updating = false;
            }

        }

        private static bool DoUpdate(MigrateReporter reporter)
        {
            // Each script command gets up to ten minutes before it times out.
            var upgrader =
            DeployChanges.To
                .SqlDatabase(WelteRex.DbConfig.ConnectionString)
                .WithScripts(new MyScriptProvider())
                .LogTo(new DbUpLogger(reporter))
                .WithExecutionTimeout(TimeSpan.FromMinutes(10))
                .Build();
            var scripts = upgrader.GetScriptsToExecute();
            // With nothing to run this returns true without writing DbUp.last, so Skipped stays
            // false and the scripts are listed again at the next start.
            if (scripts.Count <= 0)
                return true;

            TotalStep = scripts.Count;
            CurrentStep = 0;

            var result = upgrader.PerformUpgrade();
            log.Info("End run database migration, success={0}, error: {1}",
                 result.Successful, result.Error);
            if (result.Successful)
            {
                try
                {
                    // A failed write is only logged; the migration still counts as successful.
                    File.WriteAllText(PIDFILE, AppTypes.AppTypeVersion);
                }
                catch (Exception ex)
                {
                    log.Error("DbMigrate {0}", ex.Message, ex);
                }
            }
            return result.Successful;
        }

        /// <summary>
        /// Forwards DbUp's log to NLog and to the reporter, and every message at any level advances
        /// CurrentStep by one. After the reset to 0, the first line is reported as step 0 and the
        /// second as step 1.
        /// </summary>
        internal class DbUpLogger : IUpgradeLog
        {
            private MigrateReporter Reporter;
            private readonly Logger log = LogManager.GetCurrentClassLogger();

            internal DbUpLogger(MigrateReporter reporter)
            {
                Reporter = reporter;
            }

            public void WriteError(string format, params object[] args)
            {
                log.Error(format, args);
                Reporter.OnMigrating(CurrentStep++, string.Format(format, args));

            }

            public void WriteInformation(string format, params object[] args)
            {
                log.Info(format, args);
                // Information lines pass a null message, so the reporter sees only the step
                // number.
                Reporter.OnMigrating(CurrentStep++, null);

            }

            public void WriteWarning(string format, params object[] args)
            {
                log.Warn(format, args);
                Reporter.OnMigrating(CurrentStep++, string.Format(format, args));
            }
        }
    }

    /// <summary>
    /// Ignores both callbacks, for callers that need no progress display.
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

    public abstract class MigrateReporter
    {
        public abstract void OnMigrating(int step, string message);
        public abstract void OnDone(Exception ex);
    }

    /// <summary>
    /// Supplies only scripts whose file names are not yet recorded in the SchemaVersions journal
    /// table.
    /// </summary>
    class MyScriptProvider : IScriptProvider
    {
        private readonly HashSet<string> ScriptsExecuted = new HashSet<string>();

        /// <summary>
        /// Reads the executed names once at construction, so this instance never sees names
        /// recorded later.
        /// </summary>
        internal MyScriptProvider()
        {
            string query = " SELECT Code=ScriptName FROM SchemaVersions";
            var res = Db.Query<CodeNameItem>(query);
            foreach (var item in res)
            {
                ScriptsExecuted.Add(item.Code);
            }
        }

        /// <summary>
        /// Main scripts come from Scripts under the current working directory, or from
        /// Scripts_Hotel for hotel builds when that folder exists. Scripts from the folder suffixed
        /// with ThamSoHeThong.MaDVCS are appended after them, and each set is ordered by path. Only
        /// .sql files whose bare file name is not already recorded are kept, so Scripts/001.sql is
        /// skipped when 001.sql is in the journal.
        /// </summary>
        public IEnumerable<SqlScript> GetScripts(IConnectionManager connectionManager)
        {
            string scriptDirectory = "Scripts";
            var dir = Directory.GetCurrentDirectory();
            if (AppTypes.IsHotel && Directory.Exists(Path.Combine(dir, "Scripts_Hotel")))
            {
                scriptDirectory = "Scripts_Hotel";
            }

            var scriptPath = Path.Combine(dir, scriptDirectory);
            var scripts = Directory.EnumerateFiles(scriptPath)
                .OrderBy(fileName => fileName);

            var list = new List<SqlScript>();
            foreach (var script in scripts)
            {
                string scriptName = Path.GetFileName(script);
                if (script.EndsWith(".sql") && !ScriptsExecuted.Contains(scriptName))
                    list.Add(SqlScript.FromFile(script));
            }

            scriptPath = Path.Combine(dir, "Scripts_" + ThamSoHeThong.MaDVCS);
            if (Directory.Exists(scriptPath))
            {
                scripts = Directory.EnumerateFiles(scriptPath)
                    .OrderBy(fileName => fileName);
                foreach (var script in scripts)
                {
                    string scriptName = Path.GetFileName(script);
                    if (script.EndsWith(".sql") && !ScriptsExecuted.Contains(scriptName))
                    {
                        list.Add(SqlScript.FromFile(script));
                    }
                }
            }

            return list;
        }
    }
}

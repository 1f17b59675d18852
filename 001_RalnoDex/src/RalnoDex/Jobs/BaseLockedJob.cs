/*
 * Runs a job under a SQL Server application lock so that only one client executes it at a time,
 * then records that it ran. Execute checks the keys and opens a connection. In shared-schedule
 * mode it first asks JobStore whether the job is due. It then takes an exclusive session-owned
 * lock, calls RunLocked, and releases the lock in a finally block on the same connection.
 * RunLocked checks the schedule again, runs the subclass's ExecuteJob, and records the run in
 * JobStore and in a dbo.Cache row, or only in dbo.Cache. Errors are logged and never thrown out of
 * Execute.
 */
using TalriRo;
using FluentScheduler;
using NLog;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace RalnoDex.Jobs
{
    public abstract class BaseLockedJob : IJob
    {
        protected static readonly Logger log = LogManager.GetLogger("BaseLockedJob");

        protected abstract string LockKey { get; }
        protected abstract void ExecuteJob();
        protected virtual string JobKey
        {
            // By default the schedule key and the lock key are the same name, unless a subclass
            // overrides this.
            get { return LockKey; }
        }
        /// <summary>
        /// When true, JobStore's due time and period limit decide whether the job runs. When false,
        /// only CheckDailyRun and the dbo.Cache date row decide.
        /// </summary>
        internal bool UseSharedSchedule { get; set; }
        protected virtual TimeSpan LockTimeout
        {
            // With a zero timeout, sp_getapplock returns -1 at once if another session holds the
            // lock, so a busy job is skipped rather than waited on.
            get { return TimeSpan.Zero; }
        }
        protected virtual bool CheckDailyRun
        {
            // This is read only when UseSharedSchedule is false.
            get { return false; }
        }

        public void Execute()
        {
            string lockKey = LockKey;
            string jobKey = JobKey;
            // Any non-ASCII character becomes '?' in the ASCII round trip, so the comparison
            // fails. For example, "Khóa" comes back as "Kh?a" and is rejected. The job key is only
            // checked for length.
            if (string.IsNullOrEmpty(lockKey) || lockKey.Length > 60 || Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(lockKey)) != lockKey
                || string.IsNullOrEmpty(jobKey) || jobKey.Length > 60)
            {
                log.Error("Job " + GetType().Name + " needs an ASCII lock key of 1 to 60"
                    + " characters for dbo.Cache.CacheKey");
                return;
            }
            try
            {
                // The applock belongs to this connection's session, so the connection must stay
                // open from acquire to release; disposing it ends the session and drops the lock.
                using (SqlConnection connection = new SqlConnection(WelteRex.DbConfig.ConnectionString))
                {
                    bool acquired;
                    try
                    {
                        connection.Open();
                        if (UseSharedSchedule)
                        {
                            // This check runs before locking so a job that is not due never takes
                            // the lock. RunLocked repeats it because another client may finish the
                            // job in between.
                            if (!JobStore.IsDue(connection, jobKey)) return;
                            JobStore.RunLimitKind limit = JobStore.GetRunLimit(connection, jobKey);
                            if (limit != JobStore.RunLimitKind.AlwaysAvailable && JobStore.HasRunInPeriod(connection, jobKey, limit))
                            {
                                JobStore.DeferAfterLegacyRun(connection, jobKey, limit);
                                log.Info("Job " + GetType().Name + " has already run in this period");
                                return;
                            }
                        }
                        // If the connection, a JobStore call or sp_getapplock fails here, the
                        // error is logged and the job is skipped. No lock was taken, so there is
                        // nothing to release.
                        acquired = TryAcquire(connection, lockKey, LockTimeout);
                    }
                    catch (Exception ex)
                    {
                        log.Error("Job " + GetType().Name + " on " + Environment.MachineName + " failed to acquire lock "
                            + lockKey + ": " + ex.Message, ex);
                        return;
                    }
                    if (!acquired)
                    {
                        log.Warn("Job " + GetType().Name + " skipped on " + Environment.MachineName + ": failed to acquire lock "
                            + lockKey + " because another client holds it");
                        return;
                    }
                    try
                    {
                        RunLocked(connection, lockKey, jobKey);
                    }
                    finally
                    {
                        // If the release itself throws, the outer catch logs it.
                        Release(connection, lockKey);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Error executing job " + GetType().Name + ": " + ex.Message, ex);
            }
        }

        private void RunLocked(SqlConnection connection, string lockKey, string jobKey)
        {
            bool started = false;
            try
            {
                // These are the checks made before locking, repeated now that the lock is held, so
                // the job is not run again when another client already completed it.
                if (UseSharedSchedule && !JobStore.IsDue(connection, jobKey)) return;
                JobStore.RunLimitKind limit = UseSharedSchedule ? JobStore.GetRunLimit(connection, jobKey) : JobStore.RunLimitKind.AlwaysAvailable;
                // In legacy mode with CheckDailyRun false, alreadyRan is always false, so the job
                // runs every time it fires and gets the lock.
                bool alreadyRan = UseSharedSchedule
                    ? limit != JobStore.RunLimitKind.AlwaysAvailable && JobStore.HasRunInPeriod(connection, jobKey, limit)
                    : CheckDailyRun && HasRunToday(lockKey);
                if (alreadyRan)
                {
                    if (UseSharedSchedule) JobStore.DeferAfterLegacyRun(connection, jobKey, limit);
                    log.Info("Job " + GetType().Name + " has already run in this period");
                    return;
                }
                // When TryStart refuses, the method returns with started still false, so no
                // failure is recorded for a run that never began.
                if (UseSharedSchedule && !JobStore.TryStart(connection, jobKey))
                {
                    return;
                }
                // In legacy mode started is also set, but Fail is recorded only when
                // UseSharedSchedule is true.
                started = true;
                log.Info("Starting job " + GetType().Name);
                ExecuteJob();
                if (UseSharedSchedule)
                {
                    JobStore.Complete(connection, jobKey);
                    // In shared mode the JobStore completion has already been recorded, so a
                    // failed dbo.Cache update only logs a warning. In legacy mode the same failure
                    // reaches the catch below and is logged as a job error.
                    try { UpdateLastRunTime(lockKey); }
                    catch (Exception ex) { log.Warn("Failed to update legacy job cache for " + GetType().Name + ": " + ex.Message, ex); }
                }
                else UpdateLastRunTime(lockKey);
                log.Info("Completed job " + GetType().Name);
            }
            catch (Exception ex)
            {
                log.Error("Error executing job " + GetType().Name + ": " + ex.Message, ex);
                if (started && UseSharedSchedule)
                {
                    // A failure while recording the status is caught and logged, so it never
                    // escapes. Execute still releases the lock afterwards.
                    try { JobStore.Fail(connection, jobKey); }
                    catch (Exception statusEx) { log.Error("Failed to record job status for " + GetType().Name, statusEx); }
                }
            }
        }

        private static bool TryAcquire(SqlConnection connection, string key, TimeSpan timeout)
        {
            using (SqlCommand command = connection.CreateCommand())
            {
                // LockOwner 'Session' ties the lock to the connection instead of a transaction, so
                // it lasts across the separate commands run before release.
                command.CommandText = "DECLARE @result int; EXEC @result = sys.sp_getapplock @Resource = @resource, " +
                    "@LockMode = 'Exclusive', @LockOwner = 'Session', @LockTimeout = @timeout, " +
                    "@DbPrincipal = 'public'; SELECT @result;";
                command.Parameters.Add("@resource", SqlDbType.NVarChar, 255).Value = key;
                // checked makes a timeout over int.MaxValue milliseconds, about 24.8 days, throw
                // OverflowException, which Execute logs as a failed acquire.
                command.Parameters.Add("@timeout", SqlDbType.Int).Value = checked((int)timeout.TotalMilliseconds);
                int result = (int)command.ExecuteScalar();
                // A result of 0 means the lock was granted at once and 1 means it was granted
                // after waiting. -1 is a timeout. Any other negative code is an error and throws.
                if (result >= 0) return true;
                if (result == -1) return false;
                throw new InvalidOperationException("sp_getapplock failed for " + key + " with code " + result);
            }
        }

        private static void Release(SqlConnection connection, string key)
        {
            // A closed connection has no session, so there is no lock to release.
            if (connection.State != ConnectionState.Open) return;
            using (SqlCommand command = connection.CreateCommand())
            {
                command.CommandText = "DECLARE @result int; EXEC @result = sys.sp_releaseapplock @Resource = @resource, " +
                    "@LockOwner = 'Session', @DbPrincipal = 'public'; SELECT @result;";
                command.Parameters.Add("@resource", SqlDbType.NVarChar, 255).Value = key;
                int result = (int)command.ExecuteScalar();
                if (result < 0) throw new InvalidOperationException("sp_releaseapplock failed for " + key + " with code " + result);
            }
        }

        protected virtual bool HasRunToday(string lockKey)
        {
            // UpdateLastRunTime maps the lock key the same way, so reads and writes use the same
            // dbo.Cache row.
            string cacheKey = PrineVo.JobDefinition.GetCacheKey(lockKey);
            return HasCacheRunToday(cacheKey);
        }

        private static bool HasCacheRunToday(string cacheKey)
        {
            // Style 112 formats GETDATE() as yyyymmdd, which is compared as a bigint with
            // CacheVersion using the database server's clock. A NULL CacheVersion falls to ELSE 0.
            object result = PrineVo.Db.QueryScalar(
                "SELECT CASE WHEN CacheVersion = CONVERT(bigint, CONVERT(char(8), GETDATE(), 112)) THEN 1 ELSE 0 END FROM dbo.Cache WHERE CacheKey = @CacheKey",
                new object[] { "@CacheKey", SqlDbType.VarChar, cacheKey }
            );
            // No matching row gives null, which counts as never having run.
            return result != null && result != DBNull.Value && Convert.ToInt32(result) == 1;
        }

        /// <summary>
        /// HasRunToday reads the value this writes, so overriding one usually means overriding the
        /// other.
        /// </summary>
        protected virtual void UpdateLastRunTime(string lockKey)
        {
            string cacheKey = PrineVo.JobDefinition.GetCacheKey(lockKey);
            // This runs through PrineVo.Db rather than the locked connection.
            // Update-then-insert creates the row on the first run.
            PrineVo.Db.ExecNonQuery(
                @"DECLARE @today bigint = CONVERT(bigint, CONVERT(char(8), GETDATE(), 112));
UPDATE dbo.Cache SET CacheVersion = @today WHERE CacheKey = @CacheKey;
IF @@ROWCOUNT = 0
    INSERT INTO dbo.Cache (CacheKey, CacheVersion) VALUES (@CacheKey, @today);",
                new object[] { "@CacheKey", SqlDbType.VarChar, cacheKey }
            );
        }
    }
}

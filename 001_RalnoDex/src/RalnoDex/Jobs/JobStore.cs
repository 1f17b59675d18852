/*
 * Keeps job schedules in dbo.sys_JobSchedule, a table held in the database. SeedAndRegister
 * inserts rows for built-in definitions and plugins that lack one. It then registers a dispatcher
 * that, every minute, retries seeding, loads enabled rows whose NextRunUtc has passed, and queues
 * each matching registration in this process through JobManager. The public methods IsDue,
 * TryStart, Complete and Fail check a row, mark it Running and record success or failure with the
 * next run time. HasRunInPeriod and DeferAfterLegacyRun apply Daily and Yearly run limits kept in
 * dbo.Cache.
 */
using TalriRo;
using TalriRo.Check;
using WelteRex;
using PrineVo;
using FluentScheduler;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace RalnoDex.Jobs
{
    internal static class JobStore
    {
        private static readonly Logger log = LogManager.GetLogger("JobStore");
        /// <summary>
        /// Serializes TrySeed so that seeded and seededPlugins always change together.
        /// </summary>
        private static readonly object seedLock = new object();
        private static readonly object scheduledLock = new object();
        /// <summary>
        /// Keys queued or running in this process; entries are removed when the wrapped job
        /// finishes or fails to schedule.
        /// </summary>
        private static readonly HashSet<string> locallyScheduled = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private static bool seeded;
        /// <summary>
        /// Plugin count at the last successful seed; a different current count makes TrySeed seed
        /// again.
        /// </summary>
        private static int seededPlugins;

        /// <summary>
        /// Daily and Yearly pass their names through ToString into the SQL in HasRunInPeriod, so
        /// renaming them changes which CASE branch matches.
        /// </summary>
        internal enum RunLimitKind
        {
            None = 0,
            Daily = 1,
            Yearly = 2,
            // No period limit: the job may run whenever it is due (same meaning as None).
            AlwaysAvailable = None
        }

        /// <summary>
        /// The periodic dispatcher: it reseeds when needed and then queues every due registration;
        /// load errors are logged inside LoadDueRegistrations, so a failed poll just yields no
        /// jobs.
        /// </summary>
        private sealed class SharedJobDispatcher : IJob
        {
            public void Execute()
            {
                TrySeed();
                foreach (JobRegistration registration in LoadDueRegistrations())
                    ScheduleDueJob(registration);
            }
        }

        /// <summary>
        /// Wraps a locked job so its key leaves locallyScheduled in a finally block, which lets a
        /// later poll queue the key again even if the job throws.
        /// </summary>
        private sealed class ScheduledJob : IJob
        {
            private readonly string jobKey;
            private readonly BaseLockedJob job;

            public ScheduledJob(string jobKey, BaseLockedJob job)
            {
                this.jobKey = jobKey;
                this.job = job;
            }

            public void Execute()
            {
                try { job.Execute(); }
                finally { lock (scheduledLock) { locallyScheduled.Remove(jobKey); } }
            }
        }

        /// <summary>
        /// Seeds right away, then queues the dispatcher to run immediately and every minute; the
        /// dispatcher's first TrySeed returns at once if this seed succeeded.
        /// </summary>
        public static void SeedAndRegister(Registry registry)
        {
            TrySeed();
            registry.Schedule(new SharedJobDispatcher())
                .WithName("SeedSharedJobSchedules")
                .ToRunNow()
                .AndEvery(1).Minutes();
        }

        /// <summary>
        /// Collects registrations whose rows are enabled and due and pass the plugin, schedule,
        /// run-limit and period checks. On an exception it logs and returns whatever was collected
        /// before the failure.
        /// </summary>
        private static IList<JobRegistration> LoadDueRegistrations()
        {
            List<JobRegistration> due = new List<JobRegistration>();
            try
            {
                using (var connection = new SqlConnection(DbConfig.ConnectionString))
                {
                    connection.Open();
                    using (var command = new SqlCommand(@"
SELECT JobKey, ScheduleType, ScheduleExpression, RunLimit
FROM dbo.sys_JobSchedule
WHERE IsEnabled = 1 AND (NextRunUtc IS NULL OR NextRunUtc <= SYSUTCDATETIME())", connection))
                    using (var reader = command.ExecuteReader())
                    {
                        // Rows are buffered and the reader closed before the loop because
                        // HasRunInPeriod and DeferAfterLegacyRun send further commands on the same
                        // connection, which a SqlConnection cannot do while a reader is open
                        // unless MARS is enabled.
                        var buffered = new List<Tuple<string, string, string, string>>();
                        while (reader.Read())
                            buffered.Add(Tuple.Create(
                                reader.GetString(0), reader.GetString(1), reader.GetString(2),
                                reader.IsDBNull(3) ? null : reader.GetString(3)));
                        reader.Close();

                        foreach (Tuple<string, string, string, string> row in buffered)
                        {
                            JobRegistration registration = FindRegistration(row.Item1);
                            // Unknown keys and registrations whose CanRunHere is false are skipped
                            // without touching the row, so they stay due and are checked again on
                            // the next poll.
                            if (registration == null || !registration.CanRunHere()) continue;

                            int seconds, month, day;
                            RunLimitKind runLimit;
                            // An unparsable row keeps its NextRunUtc, so this warning repeats
                            // every minute until the row is corrected.
                            if (!TryParseSchedule(row.Item2, row.Item3, out seconds, out month, out day))
                            {
                                log.Warn("Job {0} has an invalid schedule: {1} {2}", row.Item1, row.Item2, row.Item3);
                                continue;
                            }

                            if (!TryParseRunLimit(row.Item4, out runLimit))
                            {
                                log.Warn("Job {0} has an invalid run limit: {1}", row.Item1, row.Item4);
                                continue;
                            }

                            // The previous local scheduler was time-of-day based and could
                            // run the same cache-limited job on every reboot. Preserve one
                            // completed run for the current period, even if the instances
                            // are later started at different wall-clock times.
                            if (runLimit != RunLimitKind.None && HasRunInPeriod(connection, row.Item1, runLimit))
                            {
                                // Moves NextRunUtc to the next local midnight or new year, so a
                                // job already recorded for this period drops out of the due list.
                                DeferAfterLegacyRun(connection, row.Item1, runLimit);
                                continue;
                            }

                            due.Add(registration);
                        }
                    }
                }
            }
            catch (Exception ex) { log.Warn("Could not load due shared jobs: {0}", ex.Message, ex); }
            return due;
        }

        /// <summary>
        /// Built-in registrations are searched first, so they win over a plugin with the same key;
        /// a plugin match gets a new JobRegistration that creates a PluginLockedJob.
        /// </summary>
        private static JobRegistration FindRegistration(string jobKey)
        {
            foreach (JobRegistration registration in JobRegistrations.All)
            {
                if (string.Equals(registration.Definition.Key, jobKey, StringComparison.OrdinalIgnoreCase))
                    return registration;
            }
            foreach (SharedJobPlugin plugin in SharedJobPlugins.All)
            {
                if (string.Equals(plugin.Definition.Key, jobKey, StringComparison.OrdinalIgnoreCase))
                    return new JobRegistration { Definition = plugin.Definition, CreateJob = () => new PluginLockedJob(plugin), CanRunHere = plugin.CanRunHere };
            }
            return null;
        }

        private static void ScheduleDueJob(JobRegistration registration)
        {
            string jobKey = registration.Definition.Key;
            lock (scheduledLock)
            {
                // HashSet.Add returns false when the key is already queued or running here, so a
                // job that stays due while it runs is not stacked on every poll.
                if (!locallyScheduled.Add(jobKey)) return;
            }

            try
            {
                BaseLockedJob job = registration.CreateJob();
                job.UseSharedSchedule = true;
                JobManager.AddJob(new ScheduledJob(jobKey, job),
                    schedule => schedule.WithName(registration.Definition.Name).ToRunNow());
            }
            catch (Exception ex)
            {
                // The key is released so the next poll can retry scheduling.
                lock (scheduledLock) { locallyScheduled.Remove(jobKey); }
                log.Error("Could not schedule due job {0}: {1}", jobKey, ex.Message, ex);
            }
        }

        public static void TrySeed()
        {
            lock (seedLock)
            {
                // seeded is set only after SeedMissing succeeds, so a failure leaves it false and
                // the next call retries.
                // Plugins registered after the first seeding get their rows on the next poll.
                int pluginCount = SharedJobPlugins.All.Count;
                if (seeded && seededPlugins == pluginCount) return;
                try
                {
                    SeedMissing();
                    seeded = true;
                    seededPlugins = pluginCount;
                }
                catch (Exception ex)
                {
                    log.Warn("Could not seed shared job schedules; will retry in one minute: {0}", ex.Message, ex);
                }
            }
        }

        /// <summary>
        /// Reads every existing key and seeds only definitions and plugins without a row; existing
        /// rows are never updated, so changes to a built-in schedule do not reach rows that are
        /// already stored.
        /// </summary>
        private static void SeedMissing()
        {
            using (var connection = new SqlConnection(DbConfig.ConnectionString))
            {
                connection.Open();
                HashSet<string> existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var command = new SqlCommand("SELECT JobKey FROM dbo.sys_JobSchedule", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read()) existing.Add(reader.GetString(0));
                }

                List<JobDefinition> missing = new List<JobDefinition>();
                foreach (JobDefinition definition in JobDefinitions.All)
                {
                    if (!existing.Contains(definition.Key))
                        missing.Add(definition);
                }
                foreach (SharedJobPlugin plugin in SharedJobPlugins.All)
                {
                    if (!existing.Contains(plugin.Definition.Key))
                        missing.Add(plugin.Definition);
                }

                if (missing.Count > 0) SeedMissingBatch(connection, missing);
            }
        }

        /// <summary>
        /// Takes the time from the database rather than this machine, so every instance seeds from
        /// one clock; offsetMinutes is the server's local time minus UTC.
        /// </summary>
        private static void SeedMissingBatch(SqlConnection connection, IList<JobDefinition> missing)
        {
            DateTime nowUtc;
            int offsetMinutes;
            using (var clockCommand = new SqlCommand("SELECT SYSUTCDATETIME(), DATEDIFF(MINUTE, GETUTCDATE(), GETDATE())", connection))
            using (var clockReader = clockCommand.ExecuteReader())
            {
                clockReader.Read();
                nowUtc = clockReader.GetDateTime(0);
                offsetMinutes = clockReader.GetInt32(1);
            }

            StringBuilder values = new StringBuilder();
            using (SqlCommand command = connection.CreateCommand())
            {
                for (int i = 0; i < missing.Count; i++)
                {
                    JobDefinition definition = missing[i];
                    int seconds, month, day;
                    if (!TryParseSchedule(definition.ScheduleType, definition.Expression, out seconds, out month, out day))
                        throw new InvalidOperationException("Invalid built-in schedule for " + definition.Key);

                    // A non-negative InitialDelaySeconds gives a UTC delay from now, e.g. 60 gives
                    // one minute later. Otherwise the next month/day is computed at local midnight
                    // and shifted back to UTC. For example, with month 1, day 1 and an offset of
                    // +420 minutes, local midnight on the next 1 January becomes 17:00 UTC the day
                    // before.
                    DateTime nextRun = definition.InitialDelaySeconds >= 0
                        ? nowUtc.AddSeconds(definition.InitialDelaySeconds)
                        : NextYearlyRun(nowUtc.AddMinutes(offsetMinutes), month, day).AddMinutes(-offsetMinutes);

                    // Builds one VALUES tuple per definition with index-suffixed parameters, e.g.
                    // "(@key0, @type0, @expression0, @limit0, @next0), (@key1, ...)". At five
                    // parameters per row, SQL Server's limit of 2100 parameters per command caps
                    // one batch at 420 definitions.
                    if (i > 0) values.Append(", ");
                    values.Append("(@key").Append(i).Append(", @type").Append(i)
                        .Append(", @expression").Append(i).Append(", @limit").Append(i)
                        .Append(", @next").Append(i).Append(")");
                    command.Parameters.Add("@key" + i, SqlDbType.VarChar, 60).Value = definition.Key;
                    command.Parameters.Add("@type" + i, SqlDbType.VarChar, 20).Value = definition.ScheduleType;
                    command.Parameters.Add("@expression" + i, SqlDbType.NVarChar, 200).Value = definition.Expression;
                    command.Parameters.Add("@limit" + i, SqlDbType.VarChar, 10).Value = definition.RunLimit;
                    command.Parameters.Add("@next" + i, SqlDbType.DateTime2).Value = nextRun;
                }

                // UPDLOCK and HOLDLOCK keep the NOT EXISTS check locked until commit, so
                // concurrent seeders do not both insert the same key. XACT_ABORT makes any error
                // roll back the whole batch.
                command.CommandText = @"
SET XACT_ABORT ON;
BEGIN TRANSACTION;
INSERT INTO dbo.sys_JobSchedule
    (JobKey, ScheduleType, ScheduleExpression, RunLimit, NextRunUtc, IsEnabled, SuccessCount, FailureCount)
SELECT seed.JobKey, seed.ScheduleType, seed.ScheduleExpression, seed.RunLimit, seed.NextRunUtc, 1, 0, 0
FROM (VALUES " + values + @") AS seed(JobKey, ScheduleType, ScheduleExpression, RunLimit, NextRunUtc)
WHERE NOT EXISTS
    (SELECT 1 FROM dbo.sys_JobSchedule WITH (UPDLOCK, HOLDLOCK) WHERE JobKey = seed.JobKey);
COMMIT TRANSACTION;";
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns true only for an existing, enabled row whose NextRunUtc is null or past; a
        /// missing row gives null and therefore false.
        /// </summary>
        public static bool IsDue(SqlConnection connection, string jobKey)
        {
            const string sql = @"
SELECT CASE WHEN IsEnabled = 1 AND (NextRunUtc IS NULL OR NextRunUtc <= SYSUTCDATETIME())
    THEN 1 ELSE 0 END
FROM dbo.sys_JobSchedule WHERE JobKey = @key";
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                object value = command.ExecuteScalar();
                return value != null && value != DBNull.Value && Convert.ToInt32(value) == 1;
            }
        }

        /// <summary>
        /// A missing row or a null or blank RunLimit parses as None; any other unrecognized text
        /// throws instead of returning a default.
        /// </summary>
        public static RunLimitKind GetRunLimit(SqlConnection connection, string jobKey)
        {
            using (var command = new SqlCommand("SELECT RunLimit FROM dbo.sys_JobSchedule WHERE JobKey = @key", connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                object value = command.ExecuteScalar();
                string raw = value == null || value == DBNull.Value ? null : Convert.ToString(value).Trim();
                RunLimitKind runLimit;
                if (TryParseRunLimit(raw, out runLimit)) return runLimit;

                throw new InvalidOperationException("Invalid run limit for " + jobKey + ": " + raw);
            }
        }

        /// <summary>
        /// Daily matches a CacheVersion equal to today's server-local date as a yyyymmdd number
        /// (style 112). Yearly matches either the bare year or any yyyymmdd value inside it: for
        /// year Y, the range is Y*10000 to Y*10000+1231. A missing cache row returns false.
        /// </summary>
        internal static bool HasRunInPeriod(SqlConnection connection, string jobKey, RunLimitKind runLimit)
        {
            const string sql = @"
DECLARE @year bigint = YEAR(GETDATE());
SELECT CASE
    WHEN @limit = 'Daily' AND CacheVersion = CONVERT(bigint, CONVERT(char(8), GETDATE(), 112)) THEN 1
    WHEN @limit = 'Yearly' AND (CacheVersion = @year OR
        CacheVersion BETWEEN @year * 10000 AND @year * 10000 + 1231) THEN 1
    ELSE 0 END
FROM dbo.Cache WHERE CacheKey = @CacheKey";
            using (var command = new SqlCommand(sql, connection))
            {
                // Only the names Daily and Yearly match the SQL literals; None matches neither
                // branch, so the query returns 0.
                command.Parameters.Add("@limit", SqlDbType.VarChar, 10).Value = runLimit.ToString();
                command.Parameters.Add("@CacheKey", SqlDbType.VarChar, 65)
                    .Value = JobDefinition.GetCacheKey(jobKey);
                object value = command.ExecuteScalar();
                return value != null && value != DBNull.Value && Convert.ToInt32(value) == 1;
            }
        }

        /// <summary>
        /// Trims the value and compares case-insensitively; null, empty and "None" all mean no
        /// limit. Unknown text returns false with None as the output.
        /// </summary>
        private static bool TryParseRunLimit(string value, out RunLimitKind runLimit)
        {
            string raw = value == null ? null : value.Trim();
            if (string.IsNullOrEmpty(raw) || string.Equals(raw, "None", StringComparison.OrdinalIgnoreCase))
            { runLimit = RunLimitKind.None; return true; }
            if (string.Equals(raw, "Daily", StringComparison.OrdinalIgnoreCase))
            { runLimit = RunLimitKind.Daily; return true; }
            if (string.Equals(raw, "Yearly", StringComparison.OrdinalIgnoreCase))
            { runLimit = RunLimitKind.Yearly; return true; }

            runLimit = RunLimitKind.None;
            return false;
        }

        /// <summary>
        /// First confirms that the row is enabled and its schedule parses. Then one conditional
        /// UPDATE marks it Running with this machine's identity, and it returns true only when
        /// exactly one row was updated, meaning the row was still enabled and due at that moment.
        /// </summary>
        public static bool TryStart(SqlConnection connection, string jobKey)
        {
            const string selectSql = "SELECT ScheduleType, ScheduleExpression FROM dbo.sys_JobSchedule WHERE JobKey = @key AND IsEnabled = 1";
            using (var command = new SqlCommand(selectSql, connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                using (var reader = command.ExecuteReader())
                {
                    int seconds, month, day;
                    if (!reader.Read() || !TryParseSchedule(reader.GetString(0), reader.GetString(1), out seconds, out month, out day))
                        return false;
                }
            }

            const string updateSql = @"
DECLARE @now datetime2(3) = SYSUTCDATETIME();
UPDATE dbo.sys_JobSchedule
SET LastRunUtc = @now, LastRunFinishedUtc = NULL,
    LastRunClientId = @clientId, LastRunClientName = @clientName, LastRunStatus = 'Running'
WHERE JobKey = @key AND IsEnabled = 1 AND (NextRunUtc IS NULL OR NextRunUtc <= @now);
SELECT @@ROWCOUNT;";
            using (var command = new SqlCommand(updateSql, connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                string clientId = null;
                // A failure to read the machine ID is logged and stored as NULL instead of
                // stopping the run.
                try { clientId = MachineID.ID(); }
                catch (Exception ex) { log.Warn("Could not read machine ID for job {0}: {1}", jobKey, ex.Message); }
                command.Parameters.Add("@clientId", SqlDbType.NVarChar, 32).Value =
                    (object)clientId ?? DBNull.Value;
                command.Parameters.Add("@clientName", SqlDbType.NVarChar, 128).Value = Environment.MachineName;
                return Convert.ToInt32(command.ExecuteScalar()) == 1;
            }
        }

        /// <summary>
        /// Sets NextRunUtc to the next server-local midnight, or the next local new year for
        /// Yearly, converted to UTC with the current offset. Only rows still due are moved, so a
        /// later NextRunUtc is never pulled earlier. Any limit other than Yearly uses the daily
        /// query.
        /// </summary>
        public static void DeferAfterLegacyRun(SqlConnection connection, string jobKey, RunLimitKind runLimit)
        {
            const string dailySql = @"
DECLARE @localMidnight datetime = DATEADD(DAY, DATEDIFF(DAY, 0, GETDATE()) + 1, 0);
DECLARE @offsetMinutes int = DATEDIFF(MINUTE, GETUTCDATE(), GETDATE());
UPDATE dbo.sys_JobSchedule
SET NextRunUtc = DATEADD(MINUTE, -@offsetMinutes, @localMidnight)
WHERE JobKey = @key AND (NextRunUtc IS NULL OR NextRunUtc <= SYSUTCDATETIME());";
            const string yearlySql = @"
DECLARE @localMidnight datetime = DATEADD(YEAR, DATEDIFF(YEAR, 0, GETDATE()) + 1, 0);
DECLARE @offsetMinutes int = DATEDIFF(MINUTE, GETUTCDATE(), GETDATE());
UPDATE dbo.sys_JobSchedule
SET NextRunUtc = DATEADD(MINUTE, -@offsetMinutes, @localMidnight)
WHERE JobKey = @key AND (NextRunUtc IS NULL OR NextRunUtc <= SYSUTCDATETIME());";
            string sql = runLimit == RunLimitKind.Yearly ? yearlySql : dailySql;

            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads and validates the row's schedule, then records success and the next run. It throws
        /// if the row is missing, the schedule does not parse, or the update does not touch exactly
        /// one row.
        /// </summary>
        public static void Complete(SqlConnection connection, string jobKey)
        {
            string type;
            string expression;
            const string scheduleSql = "SELECT ScheduleType, ScheduleExpression FROM dbo.sys_JobSchedule WHERE JobKey = @key";
            using (var command = new SqlCommand(scheduleSql, connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                using (var reader = command.ExecuteReader())
                {
                    if (!reader.Read()) throw new InvalidOperationException("Missing shared schedule for " + jobKey);
                    type = reader.GetString(0);
                    expression = reader.GetString(1);
                }
            }

            int seconds, month, day;
            if (!TryParseSchedule(type, expression, out seconds, out month, out day))
                throw new InvalidOperationException("Invalid shared schedule for " + jobKey);

            const string baseSql = @"
DECLARE @now datetime2(3) = SYSUTCDATETIME();
UPDATE dbo.sys_JobSchedule
SET LastRunFinishedUtc = @now, LastRunStatus = 'Success',
    SuccessCount = SuccessCount + 1, NextRunUtc = DATEADD(SECOND, @seconds, @now)
WHERE JobKey = @key;";
            // @thisYear is this year's month/day at server-local midnight, expressed in UTC; once
            // it has passed, one year is added. For example, month 3, day 15 at offset +420 gives
            // 17:00 UTC on 14 March, or the same time a year later if that has passed.
            const string yearlySql = @"
DECLARE @now datetime2(3) = SYSUTCDATETIME();
DECLARE @localNow datetime = GETDATE();
DECLARE @offsetMinutes int = DATEDIFF(MINUTE, GETUTCDATE(), @localNow);
DECLARE @thisYear datetime2(3) = DATEADD(MINUTE, -@offsetMinutes,
    DATEADD(DAY, @day - 1, DATEADD(MONTH, @month - 1,
        DATEADD(YEAR, DATEDIFF(YEAR, 0, @localNow), 0))));
UPDATE dbo.sys_JobSchedule
SET LastRunFinishedUtc = @now, LastRunStatus = 'Success',
    SuccessCount = SuccessCount + 1,
    NextRunUtc = CASE WHEN @thisYear > @now THEN @thisYear ELSE DATEADD(YEAR, 1, @thisYear) END
WHERE JobKey = @key;";

            // A schedule that parsed and is not Interval can only be Yearly, so the else branch
            // needs no further check.
            string sql = string.Equals(type, "Interval", StringComparison.OrdinalIgnoreCase) ? baseSql : yearlySql;
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                if (string.Equals(type, "Interval", StringComparison.OrdinalIgnoreCase))
                    command.Parameters.Add("@seconds", SqlDbType.Int).Value = seconds;
                else
                {
                    command.Parameters.Add("@month", SqlDbType.Int).Value = month;
                    command.Parameters.Add("@day", SqlDbType.Int).Value = day;
                }
                if (command.ExecuteNonQuery() != 1) throw new InvalidOperationException("Failed to complete shared schedule for " + jobKey);
            }
        }

        /// <summary>
        /// Records a failure and schedules a retry. The default retry is five minutes after this
        /// machine's UTC time, and a valid Yearly row moves instead to its next month/day at local
        /// midnight. The update applies only while LastRunStatus is Running, so calling it on a row
        /// that is not running changes nothing.
        /// </summary>
        public static void Fail(SqlConnection connection, string jobKey)
        {
            string type = null, expression = null;
            const string scheduleSql = "SELECT ScheduleType, ScheduleExpression FROM dbo.sys_JobSchedule WHERE JobKey = @key";
            using (var command = new SqlCommand(scheduleSql, connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                using (var reader = command.ExecuteReader())
                {
                    if (reader.Read())
                    {
                        type = reader.IsDBNull(0) ? null : reader.GetString(0);
                        expression = reader.IsDBNull(1) ? null : reader.GetString(1);
                    }
                }
            }

            DateTime nextRunUtc = DateTime.UtcNow.AddMinutes(5);
            int seconds, month, day;
            if (string.Equals(type, "Yearly", StringComparison.OrdinalIgnoreCase)
                && TryParseSchedule(type, expression, out seconds, out month, out day))
            {
                DateTime localNow = DateTime.Now;
                DateTime nextYearly = NextYearlyRun(localNow, month, day);
                // The offset comes from this machine's local time zone, unlike Complete and the
                // seeding code, which use the database server's clock.
                int offsetMinutes = (int)TimeZoneInfo.Local.GetUtcOffset(localNow).TotalMinutes;
                nextRunUtc = nextYearly.AddMinutes(-offsetMinutes);
            }

            const string sql = @"
UPDATE dbo.sys_JobSchedule
SET LastRunFinishedUtc = SYSUTCDATETIME(), LastRunStatus = 'Failed',
    FailureCount = FailureCount + 1, NextRunUtc = @nextRunUtc
WHERE JobKey = @key AND LastRunStatus = 'Running';";
            using (var command = new SqlCommand(sql, connection))
            {
                command.Parameters.Add("@key", SqlDbType.VarChar, 60).Value = jobKey;
                command.Parameters.Add("@nextRunUtc", SqlDbType.DateTime2).Value = nextRunUtc;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Interval accepts an ISO 8601 duration limited to hours, minutes and seconds, e.g.
        /// "PT1H30M" gives 5400, or the TimeSpan "c" format, e.g. "00:05:00" gives 300. The
        /// interval must be positive, a whole number of seconds and within int range. Yearly needs
        /// exactly "MM-DD", e.g. "03-15" gives month 3, day 15. Day limits use the month lengths of
        /// 2025, so "02-29" is rejected.
        /// </summary>
        private static bool TryParseSchedule(string type, string expression, out int seconds, out int month, out int day)
        {
            seconds = month = day = 0;
            if (string.Equals(type, "Interval", StringComparison.OrdinalIgnoreCase))
            {
                TimeSpan interval;
                if (Regex.IsMatch(expression, @"^PT(?:[0-9]+H)?(?:[0-9]+M)?(?:[0-9]+S)?$"))
                {
                    try { interval = XmlConvert.ToTimeSpan(expression); }
                    catch (Exception) { return false; }
                }
                else if (!TimeSpan.TryParseExact(expression, "c",
                    CultureInfo.InvariantCulture, out interval))
                    return false;

                if (interval <= TimeSpan.Zero || interval.TotalSeconds > int.MaxValue
                    || interval.TotalSeconds != Math.Floor(interval.TotalSeconds)) return false;
                seconds = (int)interval.TotalSeconds;
                return true;
            }

            return string.Equals(type, "Yearly", StringComparison.OrdinalIgnoreCase)
                && expression.Length == 5 && expression[2] == '-'
                && int.TryParse(expression.Substring(0, 2), out month)
                && int.TryParse(expression.Substring(3, 2), out day)
                && month >= 1 && month <= 12 && day >= 1 && day <= DateTime.DaysInMonth(2025, month);
        }

        /// <summary>
        /// Returns midnight on month/day of now's year if that is strictly later than now,
        /// otherwise the same date a year later; a value equal to now also rolls to the next year.
        /// </summary>
        private static DateTime NextYearlyRun(DateTime now, int month, int day)
        {
            DateTime thisYear = new DateTime(now.Year, month, day);
            return thisYear > now ? thisYear : thisYear.AddYears(1);
        }
    }
}

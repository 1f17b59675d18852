/*
 * Starts the background scheduler. It hooks FluentScheduler's failure and completion events to
 * JobStatusStore. Then, in an action handed to TalriRo.Utils.Run, it adds all jobs to one shared
 * Registry, initializes JobManager with it and pushes the schedules to JobStatusStore. Names
 * matched by IsSharedSchedule are kept out of every status record, and each call to Run adds
 * another pair of handlers.
 */
using PrineVo;
using FluentScheduler;
using NLog;
using System;
using System.Linq;

namespace RalnoDex
{
    public static class Tasks
    {
        private static readonly Logger log = LogManager.GetCurrentClassLogger();
        static Registry registry { get; set; } = new Registry();

        public static void Run()
        {
            // Handlers are attached before JobManager.Initialize, so runs that start right after
            // initialization are already recorded. A failed run is stored with no next run time.
            JobManager.JobException += info =>
            {
                log.Error($"[{info.Name}] error: {info.Exception.Message}", info.Exception);
                if (!IsSharedSchedule(info.Name))
                    JobStatusStore.RecordJobEnd(info.Name, null, false);
            };

            JobManager.JobEnd += info =>
            {
                if (!IsSharedSchedule(info.Name))
                    JobStatusStore.RecordJobEnd(info.Name, info.NextRun, true);
            };

            TalriRo.Utils.Run((Action)(() =>
            {
                try
                {
                    // One try covers all registrations: if one throws, the ones after it are
                    // skipped, yet Initialize below still runs with whatever was added.
                    Jobs.CleanUpJob.Schedule(registry);
                    Jobs.EmailJob.Schedule(registry);
                    Jobs.AutoBackupJob.Schedule(registry);
                    Jobs.DownloadImageJob.Schedule(registry);
                    // The scheduler runs in its own process, where the main window's view
                    // provider (PosViewProvider) never registers its plugin jobs.
                    EvteRo.EInvoice.EInvoiceSyncJob.Register();
                    Jobs.JobStore.SeedAndRegister(registry);
                    // Removes login records older than 30 days on each start; errors from this
                    // delete are ignored.
                    try { PrineVo.Db.ExecNonQuery("DELETE FROM sys_UserLogin  WHERE DateLogin < @Time",
                        "@Time", System.Data.SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DateTime.Now.AddDays(-30))); } catch { }
                }
                catch (Exception e) { log.Warn("Error while add schedule job {0}", e.Message, e); }

                JobManager.Initialize(registry);
                JobStatusStore.UpdateSchedules(JobManager.AllSchedules.Where(sc => !IsSharedSchedule(sc.Name)));
            }));
        }

        private static bool IsSharedSchedule(string name)
        {
            // Names match case-insensitively, so "seedsharedjobschedules" also counts as shared.
            return string.Equals(name, "SeedSharedJobSchedules", StringComparison.OrdinalIgnoreCase)
                || PrineVo.JobDefinitions.All.Any(definition => string.Equals(definition.Name, name, StringComparison.OrdinalIgnoreCase))
                || PrineVo.SharedJobPlugins.All.Any(plugin => string.Equals(plugin.Definition.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}

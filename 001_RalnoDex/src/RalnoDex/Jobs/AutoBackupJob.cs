// The scheduler's AutoBackupJob: started by Tasks.Run, scheduled by the settings window
// (AutoBackup.FrmAutoBackup, BackupConfig), runs AutoBackup.BackupService.RunSchedule.
using System;
using FluentScheduler;
using RalnoDex.AutoBackup;
using RalnoDex.Cron;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Checks the backup setting every minute, so a schedule saved in the settings window applies
    /// without restarting the scheduler. HOUR repeats every (hour, minute) of the cron since the last
    /// run; the other types run once at each cron time of day on the days the cron allows, catching
    /// up later that day if the machine was off at that moment.
    /// </summary>
    public class AutoBackupJob : IJob
    {
        public static void Schedule(Registry registry)
        {
            registry.Schedule(new AutoBackupJob()).WithName("AutoBackup")
                .NonReentrant()
                .ToRunNow().AndEvery(1).Minutes().DelayFor(2).Minutes();
        }

        public void Execute()
        {
            BackupConfig config = new BackupConfig().LoadConfig();
            if (config.Enable && IsDue(config, DateTime.Now))
                BackupService.RunSchedule();
        }

        private static bool IsDue(BackupConfig config, DateTime now)
        {
            CronExpression cron = CronBuilder.Parse(config.CronTab);
            if (config.Type == CronType.HOUR)
            {
                TimeSpan every = new TimeSpan(cron.FirstHour, cron.FirstMinute, 0);
                return every > TimeSpan.Zero && now - config.LastRun >= every;
            }

            if (!cron.months.Contains(now.Month) || !cron.daysOfMonth.Contains(now.Day)
                || !cron.daysOfWeek.Contains((int)now.DayOfWeek))
                return false;

            // The latest cron time of day that has come today; due when the last run is older.
            DateTime? slot = null;
            foreach (int hour in cron.hours)
                foreach (int minute in cron.minutes)
                {
                    DateTime at = now.Date.AddHours(hour).AddMinutes(minute);
                    if (at <= now && (slot == null || at > slot.Value)) slot = at;
                }
            return slot.HasValue && config.LastRun < slot.Value;
        }
    }
}

using PrineVo;
using PrineVo.Locks;
using FluentScheduler;
using NLog;
using System;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Base class for scheduled jobs that need locking to prevent concurrent execution
    /// </summary>
    public abstract class BaseLockedJob : IJob
    {
        protected static readonly Logger log = LogManager.GetLogger("BaseLockedJob");
        
        /// <summary>
        /// The lock key used for diagnostics and config storage
        /// </summary>
        protected abstract string LockKey { get; }
        
        /// <summary>
        /// The actual job execution logic
        /// </summary>
        protected abstract void ExecuteJob();
        
        /// <summary>
        /// Lock timeout with default value (can be overridden)
        /// </summary>
        protected virtual TimeSpan LockTimeout => TimeSpan.FromSeconds(5);

        /// <summary>
        /// Whether to check if job has already run today
        /// </summary>
        protected virtual bool CheckDailyRun => true;

        /// <summary>
        /// Executes the job with lock protection and logging
        /// </summary>
        public void Execute()
        {
            // LockKey is read once so the same key is used for the lock, the daily check and the
            // last-run record.
            var lockKey = this.LockKey;
            if (string.IsNullOrEmpty(lockKey))
            {
                log.Error($"Job {GetType().Name} has no lock key defined");
                return;
            }

            // Jobs sharing a lock key exclude each other; a busy lock makes this run skip silently
            // rather than wait past LockTimeout.
            var appLock = AppLock.NewLock(lockKey);
            if (!appLock.Lock(LockTimeout))
            {
                log.Warn($"Cannot acquire lock for {lockKey} - another instance is running");
                return;
            }

            // The lock is released in finally even on an early return or an exception thrown by
            // the job.
            try
            {
                // Check if job has already run today (if enabled)
                if (CheckDailyRun && HasRunToday(lockKey))
                {
                    log.Info($"Job {GetType().Name} has already run today");
                    return;
                }

                log.Info($"Starting job {GetType().Name}");
                
                // Execute the actual job
                ExecuteJob();
                
                // Update last run time
                UpdateLastRunTime(lockKey);
                
                log.Info($"Completed job {GetType().Name}");
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed so a failing job does not stop the
                // scheduler.
                log.Error($"Error executing job {GetType().Name}: {ex.Message}", ex);
            }
            finally
            {
                appLock.Unlock();
            }
        }

        /// <summary>
        /// Checks if the job has already run today
        /// </summary>
        protected virtual bool HasRunToday(string lockKey)
        {
            try
            {
                // The stored value has the form "yyyy-MM-dd HH:mm:ss|user", e.g. "2024-03-05
                // 14:00:00|svc"; only the part before '|' is compared.
                var value = ThamSoHeThong.GetValueDb(lockKey, "");
                if (string.IsNullOrEmpty(value))
                    return false;

                var parts = value.Split('|');
                if (parts.Length == 0)
                    return false;

                var lastRun = parts[0].Trim();
                var lastDateOnly = string.IsNullOrEmpty(lastRun) ? "" : lastRun;

                if (string.IsNullOrEmpty(lastDateOnly))
                    return false;

                // Compared against local time; a value that cannot be parsed counts as "not run
                // today", so the job runs again.
                var lastDate = DateTime.Parse(lastDateOnly);
                return lastDate.Date == DateTime.Now.Date;
            }
            catch (Exception ex)
            {
                log.Warn($"Error checking last run time for {lockKey}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Updates the last run time for the job
        /// </summary>
        protected virtual void UpdateLastRunTime(string lockKey)
        {
            try
            {
                // Environment.UserName never returns null here, so the fallbacks are not reached
                // in practice.
                var username = Environment.UserName ?? Environment.UserDomainName ?? "Unknown";
                var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                var value = $"{timestamp}|{username}";
                // A failed write is only logged, which means the job may run again later the same
                // day.
                ThamSoHeThong.UpdateDb(lockKey, value);
            }
            catch (Exception ex)
            {
                log.Error($"Error updating last run time for {lockKey}: {ex.Message}", ex);
            }
        }
    }
}

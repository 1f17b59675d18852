/*
 * Registers the application's scheduled jobs on one shared FluentScheduler registry, removes old
 * login records, then starts the scheduler. Job failures are logged by job name.
 */
using FluentScheduler;
using System;
using System.Data;
using System.Windows.Forms;

namespace RalnoDex
{
    public static class Tasks
    { 
        static readonly NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();
        static Registry registry = new Registry();
        /// <summary>
        /// Bắt đầu
        /// </summary>
        public static void Run()
        {
            // Exceptions thrown by scheduled jobs reach this handler and are logged with the job
            // name and message.
            JobManager.JobException += (ex) => {
                log.Error($"[{ex.Name}] error: {ex.Exception.Message}", ex.Exception); 
            }; 
                        
            TalriRo.Utils.Run(() =>
            {
                // Jobs are added in order. If one Schedule call throws, the rest are skipped, but
                // Initialize still starts whatever was already registered.
                try
                {
                    RalnoDex.Jobs.CleanUpJob.Schedule(registry);
                    RalnoDex.Jobs.EmailJob.Schedule(registry);
                    RalnoDex.Jobs.TinhGiaVonJob.Schedule(registry);
                    RalnoDex.Jobs.AutoBackupJob.Schedule(registry);
                    RalnoDex.Jobs.KhoaSoJob.Schedule(registry);
                    RalnoDex.Jobs.UpdateS10TSoSach.Schedule(registry);
                    RalnoDex.Jobs.UpdateGiaGanNhat.Schedule(registry);
                    RalnoDex.Jobs.DownloadImageJob.Schedule(registry);
                    try // clear sys_UserLogin
                    {
                      // Deletes login records whose DateLogin is more than 30 days before now.
                      // Failures are ignored so they cannot stop scheduling.
                      PrineVo.Db.ExecNonQuery("DELETE FROM sys_UserLogin  WHERE DateLogin < @Time", "@Time", SqlDbType.NVarChar, TalriRo.DateUtils.SqlValue(DateTime.Now.AddDays(-30)));
                    } catch { }

                }
                catch (Exception e)
                {
                    log.Warn("Error while add schedule job {0}", e.Message, e);
                }

                // Runs after all Schedule calls so every job registered so far is picked up.
                JobManager.Initialize(registry);
            });
        }
    }
}

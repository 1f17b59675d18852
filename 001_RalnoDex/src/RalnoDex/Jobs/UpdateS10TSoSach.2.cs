/*
 * Registers a job on POS installs that runs every 30 minutes after a five-minute delay. Under the
 * BaseLockedJob lock, it runs S10S_Update_MaKySo with @Type 0, and the daily check stops a
 * successful run from repeating the same day.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using FluentScheduler;
using System;
using System.Data;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Job Update S10TSoSach
    /// </summary>
    public class UpdateS10TSoSach : BaseLockedJob
    {
        public static void Schedule(Registry registry)
        {
            if (!AppTypes.IsPos)
                return;

            registry.Schedule(new UpdateS10TSoSach()).WithName("UpdateS10TSoSach")
                .ToRunEvery(30).Minutes().DelayFor(5).Minutes();
        }

        protected override string LockKey => "UpdateS10TSoSach";
        
        // Daily check is enabled for this job
        protected override bool CheckDailyRun => true;
        
        protected override void ExecuteJob()
        {
            if (!AppTypes.IsPos) return;
            Db.ProcNonQuery("S10S_Update_MaKySo", "@Type", SqlDbType.Int, 0);
        }
    }
}

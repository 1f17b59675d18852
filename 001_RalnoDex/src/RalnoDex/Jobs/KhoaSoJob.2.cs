using TalriRo;
using WelteRex;
using PrineVo;
using PrineVo.Locks;
using FluentScheduler;
using NLog;
using System;
using System.Data;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Job auto khóa sổ
    /// </summary>
    public class KhoaSoJob : BaseLockedJob
    {
        public static void Schedule(Registry registry)
        {
            if (AppTypes.IsPos)
            {
                if (ThamSoHeThong.AutoKhoaSo)
                {
                    registry.Schedule(new KhoaSoJob()).WithName("Run Khoa So Auto")
                    .ToRunNow().AndEvery(2).Hours().DelayFor(5).Minutes();
                }
            }
        }

        /// <summary>
        /// This key differs from the job name, so the last-run record lives under
        /// "AutoKhoaSoLastRun".
        /// </summary>
        protected override string LockKey => "AutoKhoaSoLastRun";

        // Daily check is enabled for this job
        protected override bool CheckDailyRun => true;

        /// <summary>
        /// Runs every 2 hours, but the daily check allows only one successful run per day.
        /// </summary>
        protected override void ExecuteJob()
        {
            // The setting is read again here, so disabling it at runtime stops the work even
            // though the job is still scheduled.
            if (!ThamSoHeThong.AutoKhoaSo || !AppTypes.IsPos) return;
            // Closes the books up to yesterday; @Nam and @Thang are taken from the same date
            // as @DenNgay.
            var denNgay = DateTime.Now.AddDays(-1);
            Db.ProcNonQuery("S10S_CapNhatKhoaSoChungTu",
                "@Nam", SqlDbType.Int, denNgay.Year,
                "@DenNgay", DateUtils.SqlValue(denNgay),
                "@Thang", SqlDbType.Int, denNgay.Month,
                "@type", SqlDbType.Int, 1);
        }
    }
}

/*
 * Schedules a job, except when AppTypes.IsPos is true, that runs at registration and then every
 * day, executing the stored procedure S00S_ChuyenSoDu_CNPhaiTra stamped with the current time; it
 * overrides LockKey and CheckDailyRun from BaseLockedJob.
 */
using TalriRo;
using FluentScheduler;
using System;
using System.Data;
using PrineVo;

namespace RalnoDex.Jobs
{
    public class KetChuyenPhaiTraJob : BaseLockedJob
    {
        public static void Schedule(Registry registry)
        {
            if (!AppTypes.IsPos)
            {
                // The 20-minute DelayFor offsets this job from KetChuyenPhaiThuJob's 50-minute
                // one, so the two daily procedures are not started together.
                registry.Schedule(new KetChuyenPhaiTraJob()).WithName("Run KetChuyenPhaiTraJob")
               .ToRunNow().AndEvery(1).Days()
               .DelayFor(20).Minutes();
            }
        }

        protected override string LockKey => "KetChuyenPhaiTraJob";
        protected override bool CheckDailyRun => true; // Job nay bat buoc chay 1 lan ngay

        protected override void ExecuteJob()
        {
            // Only the procedure name differs from KetChuyenPhaiThuJob; @User and @Type are fixed
            // values, and @Ngay is the local time at execution.
            Db.ProcNonQuery("S00S_ChuyenSoDu_CNPhaiTra",
                           "@Ngay", DateUtils.SqlValue(DateTime.Now),
                           "@User", SqlDbType.NVarChar, "ZenviLin",
                           "@Type", SqlDbType.Int, 1);
        }
    }
}

/*
 * Schedules a job, except when AppTypes.IsPos is true, that runs at registration and then every
 * day, executing the stored procedure S00S_ChuyenSoDu_CNPhaiThu stamped with the current time; it
 * overrides LockKey and CheckDailyRun from BaseLockedJob.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;
using FluentScheduler;

namespace RalnoDex.Jobs
{
    public class KetChuyenPhaiThuJob : BaseLockedJob
    {
        public static void Schedule(Registry registry)
        {
            if (!AppTypes.IsPos)
            {
                // The 50-minute DelayFor offsets this job from KetChuyenPhaiTraJob's 20-minute
                // one, so the two daily procedures are not started together.
                registry.Schedule(new KetChuyenPhaiThuJob()).WithName("Run KetChuyenPhaiThuJob")
               .ToRunNow().AndEvery(1).Days()
               .DelayFor(50).Minutes();
            }
        }

        protected override string LockKey => "KetChuyenPhaiThuJob";
        protected override bool CheckDailyRun => true; // Job nay bat buoc chay 1 lan ngay

        protected override void ExecuteJob()
        {
            // Only the procedure name differs from KetChuyenPhaiTraJob; @User and @Type are fixed
            // values, and @Ngay is the local time at execution.
            Db.ProcNonQuery("S00S_ChuyenSoDu_CNPhaiThu",
                           "@Ngay", DateUtils.SqlValue(DateTime.Now),
                           "@User", SqlDbType.NVarChar, "ZenviLin",
                           "@Type", SqlDbType.Int, 1);
        }
    }
}

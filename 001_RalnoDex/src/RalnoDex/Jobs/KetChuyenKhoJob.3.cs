/*
 * Registers a job that fires once at midnight on April 1 of the current year. Under the
 * BaseLockedJob lock and daily check, it calls S00S_ChuyenSoDu_Kho with today's date, user
 * "System" and type 1.
 */
using TalriRo;
using WelteRex;
using PrineVo;
using FastReport;
using FluentScheduler;
using System;
using System.Data;

namespace RalnoDex.Jobs
{
    /// <summary>
    /// Job kết chuyển số dư kho
    /// </summary>
    public class KetChuyenKhoJob : BaseLockedJob
    {
        public static void Schedule(Registry registry)
        {
            registry.Schedule(new KetChuyenKhoJob()).WithName("Run AutoKetChuyenKho")
                .ToRunOnceAt(new DateTime(DateTime.Now.Year, 4, 1));
        }

        protected override string LockKey => "AutoKetChuyenKho";

        protected override void ExecuteJob()
        {
            // Registration isn't limited to POS, so this check makes non-POS installs do nothing.
            if (!AppTypes.IsPos) return;
            Db.ProcNonQuery("S00S_ChuyenSoDu_Kho",
                    "@Ngay", DateUtils.SqlValue(DateTime.Now),
                    "@User", SqlDbType.NVarChar, "System",
                    "@Type", SqlDbType.Int, 1);
        }
    }
}

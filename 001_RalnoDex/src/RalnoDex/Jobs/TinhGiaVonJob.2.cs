/*
 * Registers a job that runs every two hours, starting three minutes after registration. Under the
 * BaseLockedJob lock and daily check, it runs a stored procedure in a transaction for the current
 * year and month.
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
    /// Job tính giá vốn
    /// </summary>
    public class TinhGiaVonJob : BaseLockedJob
    {
        public static void Schedule(Registry registry)
        {
            registry.Schedule(new TinhGiaVonJob()).WithName("RunTinhGiaVon")
                .ToRunEvery(2).Hours().DelayFor(3).Minutes();
        }

        /// <summary>
        /// The base class stores the last run time under this key. With CheckDailyRun true, a
        /// successful run is not repeated the same day, but a run that throws leaves no timestamp,
        /// so the next two-hour trigger tries again.
        /// </summary>
        protected override string LockKey => "AutoLastTinhGiaVon";
        
        // Daily check is enabled for this job
        protected override bool CheckDailyRun => true;

        /// <summary>
        /// POS installs call S00S_TinhGiaVon_Full through ExecTran with empty item and group
        /// filters and the current user. Others call S00S_TinhGiaVon through ExecTranError with an
        /// empty item filter. Both pass the current month as start and end, so a run in March sends
        /// 3 for both.
        /// </summary>
        protected override void ExecuteJob()
        {
            if (AppTypes.IsPos)
            {
                Db.ExecTran((db) =>
                {
                    db.ExecProc_NonQuery("S00S_TinhGiaVon_Full",
                               "@Nam", SqlDbType.Int, DateTime.Now.Year,
                               "@TuThang", SqlDbType.Int, DateTime.Now.Month,
                               "@DenThang", SqlDbType.Int, DateTime.Now.Month,
                               "@MaHang", SqlDbType.NVarChar, "",
                               "@NhomHang", SqlDbType.NVarChar, "",
                               "@User", SqlDbType.NVarChar, CurrentUser.User
                              );
                });
            }
            else
            {
                Db.ExecTranError((db) =>
                {
                    db.ExecProc_NonQuery("S00S_TinhGiaVon",
                               "@Nam", SqlDbType.Int, DateTime.Now.Year,
                               "@TuThang", SqlDbType.Int, DateTime.Now.Month,
                               "@DenThang", SqlDbType.Int, DateTime.Now.Month,
                               "@MaHang", SqlDbType.NVarChar, ""
                               );
                });
            }
        }
    }
}

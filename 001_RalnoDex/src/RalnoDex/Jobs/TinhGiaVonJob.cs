/*
 * Locked daily job that runs a cost calculation for the current month. POS builds call
 * S00S_TinhGiaVon_Full inside Db.ExecTran with the current user, and other builds call
 * S00S_TinhGiaVon inside Db.ExecTranError.
 */
using TalriRo;
using PrineVo;
using System;
using System.Data;

namespace RalnoDex.Jobs
{
    public class TinhGiaVonJob : BaseLockedJob
    {
        protected override string LockKey => JobDefinitions.TinhGiaVon.Key;

        protected override bool CheckDailyRun => true;

        protected override void ExecuteJob()
        {
            if(AppTypes.IsPos)
            {
                Db.ExecTran(db => {
                    // TuThang and DenThang both take the current month, so a run in March passes
                    // the current year as Nam with months 3 to 3. MaHang and NhomHang are empty
                    // strings.
                    db.ExecProc_NonQuery("S00S_TinhGiaVon_Full",
                             "@Nam", SqlDbType.Int, DateTime.Now.Year,
                             "@TuThang", SqlDbType.Int, DateTime.Now.Month,
                             "@DenThang", SqlDbType.Int, DateTime.Now.Month,
                             "@MaHang", SqlDbType.NVarChar, "",
                             "@NhomHang", SqlDbType.NVarChar, "",
                             "@User", SqlDbType.NVarChar,CurrentUser.User);
                });
            }
            else
            {
                Db.ExecTranError(db => {
                    db.ExecProc_NonQuery("S00S_TinhGiaVon",
                             "@Nam", SqlDbType.Int, DateTime.Now.Year,
                             "@TuThang", SqlDbType.Int, DateTime.Now.Month,
                             "@DenThang", SqlDbType.Int, DateTime.Now.Month,
                             "@MaHang", SqlDbType.NVarChar, "");
                });
            }
        }
    }
}

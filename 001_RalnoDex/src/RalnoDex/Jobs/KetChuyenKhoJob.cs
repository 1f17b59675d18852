/*
 * Locked job that, on POS builds only, runs the stored procedure S00S_ChuyenSoDu_Kho with the
 * current time, the user name System and type 1.
 */
using TalriRo;
using PrineVo;
using PrineVo.Module.YCPhanDoi;
using FluentScheduler;
using System;
using System.Data;

namespace RalnoDex.Jobs
{
    public class KetChuyenKhoJob : BaseLockedJob
    {
        protected override string LockKey => JobDefinitions.KetChuyenKho.Key;

        protected override void ExecuteJob()
        {
            if (!AppTypes.IsPos) return;

            Db.ProcNonQuery("S00S_ChuyenSoDu_Kho",
                     "@Ngay", DateUtils.SqlValue(DateTime.Now),
                     "@User", SqlDbType.NVarChar, "System",
                     "@Type", SqlDbType.Int, 1);
        }
    }
}

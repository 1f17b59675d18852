/*
 * Locked job that, on POS builds only, calls the stored procedure S10S_Update_MaKySo with @Type
 * set to 0.
 */
using System;
using System.Data;
using TalriRo;
using PrineVo;

namespace RalnoDex.Jobs
{
    public class UpdateS10TSoSach : BaseLockedJob
    {
        protected override string LockKey => JobDefinitions.S10TSoSach.Key;

        protected override void ExecuteJob()
        {
            if (!AppTypes.IsPos) return;

            Db.ProcNonQuery("S10S_Update_MaKySo", "@Type", SqlDbType.Int, 0);
        }
    }
}
